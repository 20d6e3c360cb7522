using System;
using System.Runtime.InteropServices;

namespace IxleNex.XNodus
{
    /// <summary>
    /// A user name as the driver takes it: one fixed block of XND_USER_NAME_LEN (32) bytes, zero
    /// padded.
    /// </summary>
    internal struct IN_XND_USER_NAME
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = DEFINES.XND_USER_NAME_LEN, ArraySubType = UnmanagedType.U1)]
        public byte[] user_name;

        public void init()
        {
            user_name = new byte[DEFINES.XND_USER_NAME_LEN];
        }
    }

    /// <summary>
    /// One user record. The field order is inferred from the callers; the padding fields keep permission_mask (a ulong) and the end of the
    /// struct on 8-byte boundaries; key_len counts the meaningful bytes of key.
    /// </summary>
    internal struct IN_XND_USER_INFO
    {
        public UInt32 set_values_mask;
        public UInt32 user_type;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = DEFINES.XND_USER_NAME_LEN, ArraySubType = UnmanagedType.U1)]
        public byte[] user_name;
        public UInt32 num_licenses;
        public UInt32 max_instances;
        public UInt32 current_licenses;
        public UInt32 license_expiration_time;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = DEFINES.XND_MAX_NUM_MODULES, ArraySubType = UnmanagedType.U4)]
        public UInt32[] num_licenses_for_module;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = DEFINES.XND_MAX_NUM_MODULES, ArraySubType = UnmanagedType.U4)]
        public UInt32[] module_license_expiration_time;
        public UInt32 xlight_index;
        public UInt32 _unused;
        public UInt64 permission_mask;
        public UInt32 key_type;
        public UInt32 key_len;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = DEFINES.XNODUS_MAX_KEY_SIZE, ArraySubType = UnmanagedType.U1)]
        public byte[] key;
        public UInt32 _unused2;

        public void init()
        {
            user_name = new byte[DEFINES.XND_USER_NAME_LEN];
            num_licenses_for_module = new UInt32[DEFINES.XND_MAX_NUM_MODULES];
            module_license_expiration_time = new UInt32[DEFINES.XND_MAX_NUM_MODULES];
            key = new byte[DEFINES.XNODUS_MAX_KEY_SIZE];
        }
    }

    /// <summary>
    /// Laid out like IN_REMOTE_NON_VOLATILE_KEY_SET_CMD without the key: a 4-byte serial fragment
    /// and the destination counter.
    /// </summary>
    internal struct IN_REMOTE_SBL_CMD
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4, ArraySubType = UnmanagedType.U1)]
        public byte[] destination_serial_part;
        public UInt32 destination_counter;

        public void init()
        {
            destination_serial_part = new byte[4];
        }
    }

    internal struct IN_REMOTE_DELETE_USER_CMD
    {
        [MarshalAs(UnmanagedType.Struct)]
        public IN_XND_USER_NAME user_name;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4, ArraySubType = UnmanagedType.U1)]
        public byte[] destination_serial_part;
        public UInt32 destination_counter;

        public void init()
        {
            user_name.init();
            destination_serial_part = new byte[4];
        }
    }

    /// <summary>
    /// One audit log entry. The layout is taken from the sizes in DEFINES (no other source
    /// gives it): an id hash of XND_LOG_ID_HASH_LEN bytes, then up to
    /// XN_SS_RESP_GETLOG_LOGDATA_MAX_LEN bytes of data, data_len of them meaningful.
    /// </summary>
    internal struct IN_XND_LOG_DATA
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = DEFINES.XND_LOG_ID_HASH_LEN, ArraySubType = UnmanagedType.U1)]
        public byte[] id_hash;
        public UInt32 data_len;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = DEFINES.XN_SS_RESP_GETLOG_LOGDATA_MAX_LEN, ArraySubType = UnmanagedType.U1)]
        public byte[] data;

        public void Init()
        {
            id_hash = new byte[DEFINES.XND_LOG_ID_HASH_LEN];
            data = new byte[DEFINES.XN_SS_RESP_GETLOG_LOGDATA_MAX_LEN];
        }
    }

    // timer & counters
    internal struct IN_XLT_TC_INFO_BIS
    {
        /// <summary>
        /// Raw space of 32 32-bit words, 128 bytes; with type and rfu of the outer struct this
        /// makes the 136-byte timer/counter info.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32, ArraySubType = UnmanagedType.U4)]
        public UInt32[] dummy;

        public void Init()
        {
            dummy = new UInt32[32];
        }
    }

    // date
    internal struct IN_XLT_D_INFO
    {
        /// <summary>
        /// Raw space of 18 32-bit words, 72 bytes, as in IN_XLT_D_INFO_BIS.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 18, ArraySubType = UnmanagedType.U4)]
        public UInt32[] dummy;

        public void Init()
        {
            dummy = new UInt32[18];
        }
    }
}
