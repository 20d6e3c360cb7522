/*
 * Managed mirrors of native structures for interop marshaling, laid out sequentially (the C#
 * default for structs), with fixed-size inline buffers declared through MarshalAs ByValArray. A
 * newly created struct has null array fields, so its init or Init method must run before it is
 * marshaled. Structs that nest another struct call that inner struct's initializer instead.
 */
using System;
using System.Runtime.InteropServices;

namespace IxleNex.XNodus
{
    internal struct IN_XND_INFO
    {
        public UInt32 set_values_mask;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16, ArraySubType = UnmanagedType.U1)]
        public byte[] sn;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8, ArraySubType = UnmanagedType.U1)]
        public byte[] architecture;
        public UInt32 firmware_rel;
        public UInt32 device_status;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64, ArraySubType = UnmanagedType.U1)]
        public byte[] label;
        public UInt32 feature_mask;
        public UInt32 xnodus_key_type;
        public UInt32 xnodus_key_len;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1028, ArraySubType = UnmanagedType.U1)]
        public byte[] xnodus_key;
        public UInt32 admin_key_type;
        public UInt32 admin_key_len;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1028, ArraySubType = UnmanagedType.U1)]
        public byte[] admin_key;
        [MarshalAs(UnmanagedType.Struct)]
        public IN_XND_NET_PARAM net_param;
        public UInt32 oxy_max_num_licenses;
        public UInt32 oxy_dongle_license_expiration_time;
        public UInt32 oxy_max_num_users;
        public UInt32 oxy_users_license_expiration_time;
        public UInt32 assigned_licenses;
        public UInt32 users_num;
        public UInt32 running_session_num;
        public UInt32 xnodus_time;
        public UInt32 remote_counter;
        public UInt32 orc;

        /// <summary>
        /// Allocates each array at exactly its SizeConst length (16, 8, 64, 1028 and 1028) so the
        /// managed fields match the fixed buffers of the native layout. The nested net_param is not
        /// touched here.
        /// </summary>
        public void init()
        {
            sn = new byte[16];
            architecture = new byte[8];
            label = new byte[64];
            xnodus_key = new byte[1028];
            admin_key = new byte[1028];
        }
    }
    internal struct IN_REMOTE_SBL_RESP
    {
        [MarshalAs(UnmanagedType.Struct)]
        public IN_REMOTE_SBL_CMD issued_cmd;
        public Int32 status;    // Status value returned by the command

        /// <summary>
        /// Only the nested issued_cmd needs setting up; status is a plain value.
        /// </summary>
        public void init()
        {
            issued_cmd.init();
        }
    }

    internal struct IN_XND_USER_FIND2
    {
        public UInt32 xnd_reserved;
        public UInt32 find_status;
        public UInt32 num_items;		/*The number of items pointed by buffer*/
        public UInt32 read_so_far;	/*The number of items actually read*/
        /// <summary>
        /// Fixed 1024-byte inline buffer, sized by init.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1024, ArraySubType = UnmanagedType.U1)]
        public byte[] user_names;

        public void init()
        {
            user_names = new byte[1024];
        }
    }
    internal struct IN_XND_USER_FIND_IDX2
    {
        public UInt32 xnd_reserved;
        public UInt32 find_status;
        public UInt32 num_items;		/*The number of items pointed by buffer*/
        public UInt32 read_so_far;	/*The number of items actually read*/
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1152, ArraySubType = UnmanagedType.U1)]
        public byte[] idx_plus_user_names;

        public void init()
        {
            idx_plus_user_names = new byte[1152];
        }
    }

    internal struct IN_XND_LOG_LIST
    {
        public UInt32 xnd_reserved;
        public UInt32 find_status;
        public UInt32 num_items;       /*The number of items pointed by buffer*/
        public UInt32 read_so_far;     /*The number of items actually read*/
        public UInt32 mask;
        public UInt32 ret_mask;
        public UInt32 block_len;
        public UInt32 whole_data_len;
        /// <summary>
        /// Private, so only code inside this struct can reach it; Init sizes it to its 1500-byte
        /// inline length.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1500, ArraySubType = UnmanagedType.U1)]
        private byte[] whole_data;

        public void Init()
        {
            whole_data = new byte[1500];
        }
    }

    // timer & counters
    internal struct IN_XLT_TIMER_COUNTER_INFO_BIS
    {
        public UInt32 type;
        public UInt32 rfu;
        public IN_XLT_TC_INFO_BIS tc;

        public void Init()
        {
            tc.Init();
        }
    }

    // date
    internal struct IN_XLT_D_INFO_BIS
    {
        /// <summary>
        /// Opaque block of 18 32-bit words (72 bytes inline); Init sizes the array to match.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 18, ArraySubType = UnmanagedType.U4)]
        public UInt32[] dummy;

        public void Init()
        {
            dummy = new UInt32[18];
        }
    }
    internal struct IN_XLT_DATE_INFO
    {
        public UInt32 type;
        public UInt32 rfu;
        public IN_XLT_D_INFO d;

        /// <summary>
        /// Calls the nested d field's Init; type and rfu are plain values that need no setup.
        /// </summary>
        public void Init()
        {
            d.Init();
        }
    }
}
