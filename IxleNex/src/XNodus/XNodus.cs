/*
 * Declares value types laid out for passing to native code through interop, each pairing
 * fixed-length byte arrays with MarshalAs sizes, plus a callback holder driven by a finalizer.
 * Every command or response struct has an init method that allocates its arrays at the declared
 * SizeConst lengths and cascades into nested structs, so callers should run it before the struct
 * is marshaled. Response structs carry the command they answer, followed by a status integer.
 * Finalizer stores a pointer and a callback and fires the callback only when garbage collection
 * finalizes it.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace IxleNex.XNodus
{
    #region Structs
    internal struct IN_XLT_DATE_INFO_BIS
    {
        public uint type;
        public uint rfu;
        public IN_XLT_D_INFO_BIS d;

        public void Init()
        {
            d.Init();
        }
    }

    internal struct IN_REMOTE_NON_VOLATILE_KEY_SET_CMD
    {
        public uint key_type;
        public uint key_len;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1028, ArraySubType = UnmanagedType.U1)]
        public byte[] key;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4, ArraySubType = UnmanagedType.U1)]
        public byte[] destination_serial_part;
        public uint destination_counter;
        public void init()
        {
            // Allocates exactly the SizeConst lengths, 1028 and 4, so the managed arrays match the
            // fixed native buffers.
            key = new byte[1028];
            destination_serial_part = new byte[4];
        }
    }

    internal struct IN_REMOTE_NON_VOLATILE_KEY_SET_RESP
    {
        [MarshalAs(UnmanagedType.Struct)]
        public IN_REMOTE_NON_VOLATILE_KEY_SET_CMD issued_cmd;
        public int status;
        public void init()
        {
            // Delegates to the embedded command so that its arrays are allocated too.
            issued_cmd.init();
        }
    }

    internal struct IN_REMOTE_UPDATE_USER_CMD
    {
        public uint is_update;
        public uint _unused;
        [MarshalAs(UnmanagedType.Struct)]
        public IN_XND_USER_INFO user_info;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4, ArraySubType = UnmanagedType.U1)]
        public byte[] destination_serial_part;
        public uint destination_counter;
        public void init()
        {
            user_info.init();
            destination_serial_part = new byte[4];
        }
    }

    internal struct IN_REMOTE_UPDATE_USER_RESP
    {
        [MarshalAs(UnmanagedType.Struct)]
        public IN_REMOTE_UPDATE_USER_CMD issued_cmd;
        public int status;
        private uint _unused;
        public void init()
        {
            issued_cmd.init();
        }
    }

    internal struct IN_REMOTE_DELETE_USER_RESP
    {
        [MarshalAs(UnmanagedType.Struct)]
        public IN_REMOTE_DELETE_USER_CMD issued_cmd;
        public int status;
        public void init()
        {
            issued_cmd.init();
        }
    }
    #endregion

    internal sealed class Finalizer
    {
        private IntPtr m_pDll;
        private Action<int> m_action;

        public Finalizer(IntPtr ptr, Action<int> action)
        {
            m_action = action;
            m_pDll = ptr;
        }
        ~Finalizer()
        {
            // Both checks guard the callback: a zero pointer or a missing action makes
            // finalization do nothing. The stored pointer itself is never released here.
            if (m_pDll != IntPtr.Zero && m_action != null)
            {
                m_action(0);
            }
        }
    }
}
