/*
 * Converts remote command requests and their responses between immutable managed objects and the
 * IN_* structs handed to native code. It also keeps a device context as a serialized byte array
 * that native calls rebuild, change and serialize again. Each command class fills its struct
 * through SetTheStruct, which calls init() before writing any field. Each response class reuses
 * its command's SetTheStruct for the nested issued_cmd field. CreateFromStruct works in the other
 * direction: it builds the command from struct fields and wraps it with the status.
 * XNodusDeviceContextDataImpl stores only the serialized bytes, so every operation creates a
 * temporary native context, applies one native call, serializes the result back into m_serialized,
 * and frees the native memory in a finally block.
 */
namespace IxleNex.XNodus
{
    using System;
    using System.Runtime.InteropServices;
    using System.Reflection;

    /// <summary>
    /// Immutable command addressed by a destination serial part and a counter. The array getter
    /// goes through Utils.createByteArrayCopy instead of returning the field.
    /// </summary>
    public class REMOTE_SBL_CMD
    {
        internal readonly byte[] m_destination_serial_part;
        internal readonly uint m_destination_counter;

        public REMOTE_SBL_CMD(byte[] destination_serial_part, uint destination_counter)
        {
            // Size 4 is passed for the serial part here and in every other command constructor in
            // this file.
            m_destination_serial_part = Utils.createByteArrayCopyFixedSize(destination_serial_part, 4);
            m_destination_counter = destination_counter;
        }
        
        public byte[] destination_serial_part { get { return Utils.createByteArrayCopy(m_destination_serial_part); } }
        public uint destination_counter { get { return m_destination_counter; } }


        /// <summary>
        /// Starts from a new struct and lets SetTheStruct fill it. REMOTE_SBL_RESP calls
        /// SetTheStruct directly to fill its nested issued_cmd in place.
        /// </summary>
        internal IN_REMOTE_SBL_CMD GetAsStruct()
        {
            IN_REMOTE_SBL_CMD inc = new IN_REMOTE_SBL_CMD();
            SetTheStruct(ref inc);
            return inc;
        }

        /// <summary>
        /// init() runs before any field is written, so it cannot undo those writes. Any field left
        /// unwritten keeps the value init() gave it.
        /// </summary>
        internal void SetTheStruct(ref IN_REMOTE_SBL_CMD in_remote_sbl_cmd)
        {
            in_remote_sbl_cmd.init();
            in_remote_sbl_cmd.destination_counter = m_destination_counter;
            if (m_destination_serial_part != null)
            {
                // The copy count is the struct array's length, not the stored array's length.
                // m_destination_serial_part must be at least that long, or Array.Copy throws
                // ArgumentException. When the field is null, the struct keeps the serial part that
                // init() left.
                Array.Copy(m_destination_serial_part, in_remote_sbl_cmd.destination_serial_part, in_remote_sbl_cmd.destination_serial_part.Length);
            }
        }

        /// <summary>
        /// Reads the struct's serial array and counter and passes them to the public constructor,
        /// which runs the array through its fixed-size helper.
        /// </summary>
        internal static REMOTE_SBL_CMD CreateFromStruct(ref IN_REMOTE_SBL_CMD in_remote_sbl)
        {
            REMOTE_SBL_CMD rsbl = new REMOTE_SBL_CMD(in_remote_sbl.destination_serial_part, in_remote_sbl.destination_counter);
            return rsbl;
        }


    }


    /// <summary>
    /// Pairs the issued command with the integer status returned for it. Unlike the other response
    /// classes in this file, its constructor is public, so callers can build one directly.
    /// </summary>
    public class REMOTE_SBL_RESP
    {
        internal readonly REMOTE_SBL_CMD m_issued_cmd;
        internal readonly int m_status;


        public REMOTE_SBL_RESP(REMOTE_SBL_CMD issued_cmd, int status)
        {
            m_issued_cmd = issued_cmd;
            m_status = status;
        }

        public REMOTE_SBL_CMD issued_cmd { get { return m_issued_cmd; } }
        public int status { get { return m_status; } }



        /// <summary>
        /// init() prepares the response struct before anything else is written. When m_issued_cmd
        /// is null, the nested command stays as init() left it, and only status is set.
        /// </summary>
        internal IN_REMOTE_SBL_RESP GetAsStruct()
        {
            IN_REMOTE_SBL_RESP inc = new IN_REMOTE_SBL_RESP();
            inc.init();

            if(m_issued_cmd != null)
            {
                // The nested field is passed by ref, so SetTheStruct writes into inc.issued_cmd
                // itself, calling init() on it again before filling it.
                m_issued_cmd.SetTheStruct(ref inc.issued_cmd);
            }

            inc.status = m_status;

            return inc;
        }


        /// <summary>
        /// Always rebuilds a command from the nested struct, so a response created here never has a
        /// null issued_cmd, even if the one that produced the struct had none.
        /// </summary>
        internal static REMOTE_SBL_RESP CreateFromStruct(ref IN_REMOTE_SBL_RESP in_remote_sbl)
        {
            REMOTE_SBL_CMD sbl_cmd = REMOTE_SBL_CMD.CreateFromStruct(ref in_remote_sbl.issued_cmd);
            REMOTE_SBL_RESP sbl_resp = new REMOTE_SBL_RESP(sbl_cmd,in_remote_sbl.status);
            return sbl_resp;
        }

    }


    /// <summary>
    /// Command that sets a key of a given key_type on a destination. The key has variable length,
    /// which the struct represents as a key array plus key_len.
    /// </summary>
    public class REMOTE_NON_VOLATILE_KEY_SET_CMD
    {
        internal readonly uint m_key_type;
        internal readonly byte[] m_key;
        internal readonly byte[] m_destination_serial_part;
        internal readonly uint m_destination_counter;

        public REMOTE_NON_VOLATILE_KEY_SET_CMD(uint key_type, byte[] key, byte[] destination_serial_part, uint destination_counter)
        {
            m_key_type = key_type;
            // The key goes through Utils.createByteArrayCopy with no size limit. Whether it fits
            // the struct is checked only later, in SetTheStruct.
            m_key = Utils.createByteArrayCopy(key);
            m_destination_serial_part = Utils.createByteArrayCopyFixedSize(destination_serial_part, 4);
            m_destination_counter = destination_counter;
        }
        
        public uint key_type { get { return m_key_type; } }
        public byte[] key { get { return Utils.createByteArrayCopy(m_key); } }
        public byte[] destination_serial_part { get { return Utils.createByteArrayCopy(m_destination_serial_part); } }
        public uint destination_counter { get { return m_destination_counter; } }


        internal IN_REMOTE_NON_VOLATILE_KEY_SET_CMD GetAsStruct()
        {
            IN_REMOTE_NON_VOLATILE_KEY_SET_CMD inc = new IN_REMOTE_NON_VOLATILE_KEY_SET_CMD();
            SetTheStruct(ref inc);
            return inc;
        }

        internal void SetTheStruct(ref IN_REMOTE_NON_VOLATILE_KEY_SET_CMD in_remote_non_volatile_key_set_cmd)
        {
            in_remote_non_volatile_key_set_cmd.init();
            in_remote_non_volatile_key_set_cmd.destination_counter = m_destination_counter;
            if (m_destination_serial_part != null)
            {
                Array.Copy(m_destination_serial_part, in_remote_non_volatile_key_set_cmd.destination_serial_part, in_remote_non_volatile_key_set_cmd.destination_serial_part.Length);
            }

            // The key is copied only when it is non-null and no longer than the struct's key
            // array; otherwise key_len becomes 0 and no key bytes are copied. Example: with a key
            // array of length n, a key of n bytes gives key_len n, but a key of n+1 bytes gives
            // key_len 0 with no exception.
            if(m_key != null && m_key.Length <= in_remote_non_volatile_key_set_cmd.key.Length)
            {
                Array.Copy(m_key, in_remote_non_volatile_key_set_cmd.key, m_key.Length);
                in_remote_non_volatile_key_set_cmd.key_len = (uint)m_key.Length;
            }
            else
            {
                in_remote_non_volatile_key_set_cmd.key_len = 0;
            }

            // key_type is written in every case, including when the key was rejected and key_len
            // is 0.
            in_remote_non_volatile_key_set_cmd.key_type = m_key_type;
        }

        internal static REMOTE_NON_VOLATILE_KEY_SET_CMD CreateFromStruct(ref IN_REMOTE_NON_VOLATILE_KEY_SET_CMD in_remote_cmd)
        {
            // Takes only the first key_len bytes of the struct's key array, so unused space is not
            // carried into the object. If key_len is larger than that array, Array.Copy throws
            // ArgumentException.
            byte[] key = new byte[in_remote_cmd.key_len];
            Array.Copy(in_remote_cmd.key, key, key.Length);
            return new REMOTE_NON_VOLATILE_KEY_SET_CMD(in_remote_cmd.key_type, key, in_remote_cmd.destination_serial_part, in_remote_cmd.destination_counter);
        }


    }


    /// <summary>
    /// Same shape as the SBL response, but the constructor is private, so instances come only from
    /// this class's CreateFromStruct.
    /// </summary>
    public class REMOTE_NON_VOLATILE_KEY_SET_RESP
    {
        internal readonly REMOTE_NON_VOLATILE_KEY_SET_CMD m_issued_cmd;
        internal readonly int m_status;


        private REMOTE_NON_VOLATILE_KEY_SET_RESP(REMOTE_NON_VOLATILE_KEY_SET_CMD issued_cmd, int status)
        {
            m_issued_cmd = issued_cmd;
            m_status = status;
        }

        public REMOTE_NON_VOLATILE_KEY_SET_CMD issued_cmd { get { return m_issued_cmd; } }
        public int status { get { return m_status; } }



        /// <summary>
        /// Same init-then-fill order as the other responses: the nested command is written only
        /// when one exists, and status is written last.
        /// </summary>
        internal IN_REMOTE_NON_VOLATILE_KEY_SET_RESP GetAsStruct()
        {
            IN_REMOTE_NON_VOLATILE_KEY_SET_RESP inc = new IN_REMOTE_NON_VOLATILE_KEY_SET_RESP();
            inc.init();

            if (m_issued_cmd != null)
            {
                m_issued_cmd.SetTheStruct(ref inc.issued_cmd);
            }

            inc.status = m_status;

            return inc;
        }


        /// <summary>
        /// The nested command goes through REMOTE_NON_VOLATILE_KEY_SET_CMD.CreateFromStruct, so its
        /// key is cut to the struct's key_len as shown there.
        /// </summary>
        internal static REMOTE_NON_VOLATILE_KEY_SET_RESP CreateFromStruct(ref IN_REMOTE_NON_VOLATILE_KEY_SET_RESP in_remote_sbl)
        {
            return new REMOTE_NON_VOLATILE_KEY_SET_RESP(REMOTE_NON_VOLATILE_KEY_SET_CMD.CreateFromStruct(ref in_remote_sbl.issued_cmd),
                                                        in_remote_sbl.status
                                                        );
        }

    }






    /// <summary>
    /// Carries a user record and an is_update flag for a destination. The flag is a bool here and a
    /// uint in the struct.
    /// </summary>
    public class REMOTE_UPDATE_USER_CMD
    {
        internal readonly bool m_is_update;
        internal readonly XND_USER_INFO m_user_info;
        internal readonly byte[] m_destination_serial_part;
        internal readonly uint m_destination_counter;

        public REMOTE_UPDATE_USER_CMD(bool is_update, XND_USER_INFO user_info,
                                      byte[] destination_serial_part, uint destination_counter)
        {
            m_is_update = is_update;
            // The argument is wrapped in a new XND_USER_INFO, and the user_info getter builds
            // another new one from the field, so the object returned to callers is never
            // m_user_info itself.
            m_user_info = new XND_USER_INFO(user_info);
            m_destination_serial_part = Utils.createByteArrayCopyFixedSize(destination_serial_part, 4); ;
            m_destination_counter = destination_counter;
        }
        
        public bool is_update { get { return m_is_update; } }
        public XND_USER_INFO user_info { get { return new XND_USER_INFO(m_user_info); } }
        public byte[] destination_serial_part { get { return Utils.createByteArrayCopy(m_destination_serial_part); } }
        public uint destination_counter { get { return m_destination_counter; } }


        internal IN_REMOTE_UPDATE_USER_CMD GetAsStruct()
        {
            IN_REMOTE_UPDATE_USER_CMD inc = new IN_REMOTE_UPDATE_USER_CMD();
            SetTheStruct(ref inc);
            return inc;
        }

        internal void SetTheStruct(ref IN_REMOTE_UPDATE_USER_CMD in_remote_update_user_cmd)
        {
            in_remote_update_user_cmd.init();
            in_remote_update_user_cmd.destination_counter = m_destination_counter;
            if (m_destination_serial_part != null)
            {
                Array.Copy(m_destination_serial_part, in_remote_update_user_cmd.destination_serial_part, in_remote_update_user_cmd.destination_serial_part.Length);
            }

            // Maps true to 1 and false to 0 for the struct's uint field.
            in_remote_update_user_cmd.is_update = (uint)(m_is_update?1:0);
            // When m_user_info is null, the struct's user_info keeps what init() set. Otherwise
            // the user record writes itself into the nested field by ref.
            if(m_user_info != null)
            {
                m_user_info.SetTheStruct(ref in_remote_update_user_cmd.user_info);
            }
            
        }

        internal static REMOTE_UPDATE_USER_CMD CreateFromStruct(ref IN_REMOTE_UPDATE_USER_CMD in_remote_cmd)
        {
            // The user info is rebuilt from the nested struct first, and the constructor then
            // wraps it in another new XND_USER_INFO.
            XND_USER_INFO before = XND_USER_INFO.CreateFromStruct(ref in_remote_cmd.user_info);
            // Any non-zero is_update reads back as true. For example, a struct value of 2 becomes
            // true here and is written back as 1 by SetTheStruct.
            return new REMOTE_UPDATE_USER_CMD(in_remote_cmd.is_update==0?false:true,before, in_remote_cmd.destination_serial_part, in_remote_cmd.destination_counter);
        }


    }


    /// <summary>
    /// Response for the user command. The constructor is private, so instances come only from
    /// CreateFromStruct, which always builds the nested command.
    /// </summary>
    public class REMOTE_UPDATE_USER_RESP
    {
        internal readonly REMOTE_UPDATE_USER_CMD m_issued_cmd;
        internal readonly int m_status;


        private REMOTE_UPDATE_USER_RESP(REMOTE_UPDATE_USER_CMD issued_cmd, int status)
        {
            m_issued_cmd = issued_cmd;
            m_status = status;
        }

        public REMOTE_UPDATE_USER_CMD issued_cmd { get { return m_issued_cmd; } }
        public int status { get { return m_status; } }



        internal IN_REMOTE_UPDATE_USER_RESP GetAsStruct()
        {
            IN_REMOTE_UPDATE_USER_RESP inc = new IN_REMOTE_UPDATE_USER_RESP();
            inc.init();

            if (m_issued_cmd != null)
            {
                m_issued_cmd.SetTheStruct(ref inc.issued_cmd);
            }

            inc.status = m_status;

            return inc;
        }


        internal static REMOTE_UPDATE_USER_RESP CreateFromStruct(ref IN_REMOTE_UPDATE_USER_RESP in_remote_sbl)
        {
            return new REMOTE_UPDATE_USER_RESP(REMOTE_UPDATE_USER_CMD.CreateFromStruct(ref in_remote_sbl.issued_cmd),
                                                        in_remote_sbl.status
                                                        );
        }

    }

    /// <summary>
    /// Command naming a user for a destination, addressed by the same serial part and counter as
    /// the other commands.
    /// </summary>
    public class REMOTE_DELETE_USER_CMD
    {
        internal readonly XND_USER_NAME m_user_name;
        internal readonly byte[] m_destination_serial_part;
        internal readonly uint m_destination_counter;

        public REMOTE_DELETE_USER_CMD(XND_USER_NAME user_name,
                                      byte[] destination_serial_part, uint destination_counter)
        {
            // Unlike the byte arrays, user_name is stored as passed, and its getter returns the
            // field directly.
            m_user_name = user_name;
            m_destination_serial_part = Utils.createByteArrayCopyFixedSize(destination_serial_part, 4); ;
            m_destination_counter = destination_counter;
        }

        public XND_USER_NAME user_name { get { return m_user_name; } }
        public byte[] destination_serial_part { get { return Utils.createByteArrayCopy(m_destination_serial_part); } }
        public uint destination_counter { get { return m_destination_counter; } }


        internal IN_REMOTE_DELETE_USER_CMD GetAsStruct()
        {
            IN_REMOTE_DELETE_USER_CMD inc = new IN_REMOTE_DELETE_USER_CMD();
            SetTheStruct(ref inc);
            return inc;
        }

        internal void SetTheStruct(ref IN_REMOTE_DELETE_USER_CMD in_remote_delete_user_cmd)
        {
            in_remote_delete_user_cmd.init();
            in_remote_delete_user_cmd.destination_counter = m_destination_counter;
            if (m_destination_serial_part != null)
            {
                Array.Copy(m_destination_serial_part, in_remote_delete_user_cmd.destination_serial_part, in_remote_delete_user_cmd.destination_serial_part.Length);
            }

            // After the addressing fields are set, the user name writes itself into the nested
            // struct field by ref.
            m_user_name.SetTheStruct(ref in_remote_delete_user_cmd.user_name);
        }

        internal static REMOTE_DELETE_USER_CMD CreateFromStruct(ref IN_REMOTE_DELETE_USER_CMD in_remote_cmd)
        {
            // The user name is rebuilt from the nested struct through
            // XND_USER_NAME.CreateFromStruct before the constructor stores it.
            return new REMOTE_DELETE_USER_CMD(XND_USER_NAME.CreateFromStruct(ref in_remote_cmd.user_name), in_remote_cmd.destination_serial_part, in_remote_cmd.destination_counter);
        }


    }


    /// <summary>
    /// Response for the user-name command. The constructor is private, so instances come only from
    /// CreateFromStruct.
    /// </summary>
    public class REMOTE_DELETE_USER_RESP
    {
        internal readonly REMOTE_DELETE_USER_CMD m_issued_cmd;
        internal readonly int m_status;


        private REMOTE_DELETE_USER_RESP(REMOTE_DELETE_USER_CMD issued_cmd, int status)
        {
            m_issued_cmd = issued_cmd;
            m_status = status;
        }

        public REMOTE_DELETE_USER_CMD issued_cmd { get { return m_issued_cmd; } }
        public int status { get { return m_status; } }



        internal IN_REMOTE_DELETE_USER_RESP GetAsStruct()
        {
            IN_REMOTE_DELETE_USER_RESP inc = new IN_REMOTE_DELETE_USER_RESP();
            inc.init();

            if (m_issued_cmd != null)
            {
                m_issued_cmd.SetTheStruct(ref inc.issued_cmd);
            }

            inc.status = m_status;

            return inc;
        }


        internal static REMOTE_DELETE_USER_RESP CreateFromStruct(ref IN_REMOTE_DELETE_USER_RESP in_remote_sbl)
        {
            return new REMOTE_DELETE_USER_RESP(REMOTE_DELETE_USER_CMD.CreateFromStruct(ref in_remote_sbl.issued_cmd),
                                                        in_remote_sbl.status
                                                        );
        }

    }

    /// <summary>
    /// The only state is m_serialized; a native context exists only while one method runs. Every
    /// AddXNodus and AddXLight follows the same order: acquire a context from the bytes, make one
    /// native call, serialize into a native buffer, copy that buffer into a new managed array, then
    /// free the buffer and release the context in finally.
    /// </summary>
    internal class XNodusDeviceContextDataImpl : IXNodusDeviceContextData
    {
        /// <summary>
        /// The constructor always assigns this field, so AcquireDeviceContextData reads its Length
        /// without a null check. It is replaced only after both the native change and the new
        /// serialization succeed.
        /// </summary>
        byte[] m_serialized;
        /// <summary>
        /// Builds a new native context from m_serialized on every call. The caller owns the
        /// returned handle and must pass it to ReleaseDeviceContextData. A zero result raises
        /// XndXltException with code -5.
        /// </summary>
        internal IntPtr AcquireDeviceContextData()
        {
            IntPtr rv = NativeCall.m_xnd_xlt_devctx_data_from_bytes_create(NativeCall.m_env, m_serialized, (uint)m_serialized.Length);
            if (rv == IntPtr.Zero)
                throw new XndXltException(-5);
            return rv;
        }

        /// <summary>
        /// Ignores IntPtr.Zero, so finally blocks can call it unconditionally, even when
        /// acquisition threw before the handle was assigned.
        /// </summary>
        internal static void ReleaseDeviceContextData(IntPtr devctx_data)
        {
            if (devctx_data != IntPtr.Zero)
                NativeCall.m_xnd_xlt_devctx_data_release(devctx_data);
        }

        /// <summary>
        /// Turns the public interface into a native handle for other native calls. Null yields
        /// IntPtr.Zero; an instance of this class yields a new context the caller must release; any
        /// other implementation throws XndXltException with code -2.
        /// </summary>
        internal static IntPtr AcquireFrom(IXNodusDeviceContextData devctx_data)
        {
            if (devctx_data != null)
            {
                XNodusDeviceContextDataImpl ctx_data_impl = null;
                // IsAssignableFrom on the runtime type is true only when that type is exactly
                // XNodusDeviceContextDataImpl. An instance of a subclass would fail the test and
                // get code -2.
                if (devctx_data.GetType().IsAssignableFrom(typeof(XNodusDeviceContextDataImpl)))
                    ctx_data_impl = (XNodusDeviceContextDataImpl)devctx_data;
                else
                    throw new XndXltException(-2);

                return ctx_data_impl.AcquireDeviceContextData();
            }
            return IntPtr.Zero;

        }

        /// <summary>
        /// Seeds m_serialized with the serialized form of a newly created native context, so a new
        /// instance already holds valid bytes for later acquisitions.
        /// </summary>
        internal XNodusDeviceContextDataImpl()
        {

            IntPtr ctx_data = IntPtr.Zero;
            IntPtr for_serialization = IntPtr.Zero;
            try
            {
               

                UInt32 serializedLength = 0;

                ctx_data = NativeCall.m_xnd_xlt_devctx_data_create(NativeCall.m_env);
                if (ctx_data == IntPtr.Zero)
                    throw new XndXltException(-5);

                // to_bytes_alloc writes the byte count into serializedLength and returns a native
                // buffer. That buffer is released through m_xnd_free_IntPtr in the finally block.
                for_serialization = NativeCall.m_xnd_xlt_devctx_data_to_bytes_alloc(ctx_data,ref serializedLength);
                if (for_serialization == IntPtr.Zero)
                    throw new XndXltException(-5);
                m_serialized = new byte[serializedLength];
                Marshal.Copy(for_serialization, m_serialized, 0, (int)serializedLength);
               

            }
            finally
            {
                // Both native objects are released in every outcome. Because the handles start as
                // IntPtr.Zero, a failure part-way frees only what was actually created.
                if (for_serialization != IntPtr.Zero)
                    NativeCall.m_xnd_free_IntPtr(for_serialization);

                ReleaseDeviceContextData(ctx_data);
            }


        }

        /// <summary>
        /// Adds an XNodus entry described by strings. If the native call returns non-zero, the
        /// exception is thrown before m_serialized is replaced, so the object keeps its previous
        /// contents.
        /// </summary>
        public void AddXNodus(String addr_port,
                              String xnodus_key_blob,
                              String opt_user_data_blob,
                              String opt_user_data_wrap_key_string,
                              UInt32 opt_keep_alive_sec,
                              UInt32 opt_recv_to_msec
                             )
        {

            IntPtr ctx_data = IntPtr.Zero;
            IntPtr for_serialization = IntPtr.Zero;
            try
            {
                
                UInt32 serializedLength = 0;
                Int32 ret = 0;

                ctx_data = AcquireDeviceContextData();

         
                // The strings are converted to zero-terminated byte arrays after the context is
                // acquired. If a conversion throws, the finally block still releases the context.
                byte[] b_addr_port = Utils.StringToByteAddZeroTermExceptionOnEncoding(addr_port);
                byte[] b_xnodus_key_blob = Utils.StringToByteAddZeroTermExceptionOnEncoding(xnodus_key_blob);

                
                byte[] b_opt_user_data_blob = Utils.StringToByteAddZeroTermExceptionOnEncoding(opt_user_data_blob);
                byte[] b_opt_user_data_wrap_key_string = Utils.StringToByteAddZeroTermExceptionOnEncoding(opt_user_data_wrap_key_string);

                ret = NativeCall.m_xnd_xlt_add_xnodus_to_devctx_data(ctx_data,
                                                                     b_addr_port,
                                                                     b_xnodus_key_blob,
                                                                     b_opt_user_data_blob,
                                                                     b_opt_user_data_wrap_key_string,
                                                                     opt_keep_alive_sec,
                                                                     opt_recv_to_msec);
                // The native return code is passed unchanged into XndXltException.
                if (ret != 0)
                    throw new XndXltException(ret);

                for_serialization = NativeCall.m_xnd_xlt_devctx_data_to_bytes_alloc(ctx_data, ref serializedLength);
                if (for_serialization == IntPtr.Zero)
                    throw new XndXltException(-5);

                m_serialized = new byte[serializedLength];
                Marshal.Copy(for_serialization, m_serialized, 0, (int)serializedLength);


            }
            finally
            {
                if (for_serialization != IntPtr.Zero)
                    NativeCall.m_xnd_free_IntPtr(for_serialization);

                ReleaseDeviceContextData(ctx_data);
            }



        }

        /// <summary>
        /// Variant that takes network and key objects instead of strings. Each object becomes its
        /// own native handle through the matching AcquireFrom, and every handle is released in
        /// finally whether or not the native call succeeded.
        /// </summary>
        public void AddXNodus(IXNodusNetData net_data,
                              String xnodus_key_blob,
                              String opt_user_data_blob,
                              IXNodusKeyData opt_user_data_wrap_key,
                              UInt32 opt_keep_alive_sec
                             )
        {

            IntPtr ctx_data = IntPtr.Zero;
            IntPtr for_serialization = IntPtr.Zero;
            // Each handle starts as IntPtr.Zero, so the finally block can pass every one to its
            // release helper even when an earlier acquisition threw.
            IntPtr out_net_data = IntPtr.Zero;
            IntPtr opt_wrap_pwd = IntPtr.Zero;
            try
            {
               
                UInt32 serializedLength = 0;
                Int32 ret = 0;

                ctx_data = AcquireDeviceContextData();
                out_net_data = XNodusNetDataImpl.AcquireFrom(net_data);
                opt_wrap_pwd = XNodusKeyDataImpl.AcquireFrom(opt_user_data_wrap_key);

        
                byte[] b_xnodus_key_blob = Utils.StringToByteAddZeroTermExceptionOnEncoding(xnodus_key_blob);
                
                byte[] b_opt_user_data_blob = Utils.StringToByteAddZeroTermExceptionOnEncoding(opt_user_data_blob);

                // The net data and wrap key go in as native handles, while the key blob and user
                // data blob go in as zero-terminated byte arrays.
                ret = NativeCall.m_xnd_xlt_add_xnodus_to_devctx_data2(ctx_data,
                                                                     out_net_data,
                                                                     b_xnodus_key_blob,
                                                                     b_opt_user_data_blob,
                                                                     opt_wrap_pwd,
                                                                     opt_keep_alive_sec);
                if (ret != 0)
                    throw new XndXltException(ret);

                for_serialization = NativeCall.m_xnd_xlt_devctx_data_to_bytes_alloc(ctx_data, ref serializedLength);
                if (for_serialization == IntPtr.Zero)
                    throw new XndXltException(-5);

                m_serialized = new byte[serializedLength];
                Marshal.Copy(for_serialization, m_serialized, 0, (int)serializedLength);


            }
            finally
            {
                if (for_serialization != IntPtr.Zero)
                    NativeCall.m_xnd_free_IntPtr(for_serialization);

                ReleaseDeviceContextData(ctx_data);
                XNodusNetDataImpl.ReleaseNetData(out_net_data);
                XNodusKeyDataImpl.ReleaseKeyData(opt_wrap_pwd);
            }



        }




        /// <summary>
        /// Variant in which the XNodus key and the optional user key are both key objects and the
        /// user name is a struct. Four native handles are acquired here and all four are released
        /// in finally.
        /// </summary>
        public void AddXNodus(IXNodusNetData xnd_net_data,
                              IXNodusKeyData xnodus_key_data,
                              XND_USER_NAME opt_user_name,
                              IXNodusKeyData opt_user_key_data,
                              UInt32 opt_keep_alive_sec
                             )
        {

            IntPtr ctx_data = IntPtr.Zero;
            IntPtr for_serialization = IntPtr.Zero;
            IntPtr out_net_data = IntPtr.Zero;
            IntPtr in_xnodus_key_data = IntPtr.Zero;
            IntPtr opt_user_pwd = IntPtr.Zero;
            try
            {

                UInt32 serializedLength = 0;
                Int32 ret = 0;

                ctx_data = AcquireDeviceContextData();
                out_net_data = XNodusNetDataImpl.AcquireFrom(xnd_net_data);
                in_xnodus_key_data = XNodusKeyDataImpl.AcquireFrom(xnodus_key_data);
                opt_user_pwd = XNodusKeyDataImpl.AcquireFrom(opt_user_key_data);



                // The user name is converted by the static XND_USER_NAME.GetAsStruct, which
                // receives opt_user_name as passed. The resulting struct is handed to the native
                // call by ref.
                IN_XND_USER_NAME opt_user_name_ptr = XND_USER_NAME.GetAsStruct(opt_user_name);

                ret = NativeCall.m_xnd_xlt_add_xnodus_to_devctx_data3(ctx_data,
                                                                     out_net_data,
                                                                     in_xnodus_key_data,
                                                                     ref opt_user_name_ptr,
                                                                     opt_user_pwd,
                                                                     opt_keep_alive_sec);
                if (ret != 0)
                    throw new XndXltException(ret);

                for_serialization = NativeCall.m_xnd_xlt_devctx_data_to_bytes_alloc(ctx_data, ref serializedLength);
                if (for_serialization == IntPtr.Zero)
                    throw new XndXltException(-5);

                m_serialized = new byte[serializedLength];
                Marshal.Copy(for_serialization, m_serialized, 0, (int)serializedLength);


            }
            finally
            {
                if (for_serialization != IntPtr.Zero)
                    NativeCall.m_xnd_free_IntPtr(for_serialization);

                // Release order differs from acquisition order, but each handle is released by its
                // own call regardless of the others.
                ReleaseDeviceContextData(ctx_data);
                XNodusNetDataImpl.ReleaseNetData(out_net_data);
                XNodusKeyDataImpl.ReleaseKeyData(opt_user_pwd);
                XNodusKeyDataImpl.ReleaseKeyData(in_xnodus_key_data);
            }



        }


        /// <summary>
        /// Same as the first string overload plus opt_net_protocol, which is forwarded unchanged to
        /// the fourth native add function.
        /// </summary>
        public void AddXNodus(String addr_port,
                              String xnodus_key_blob,
                              String opt_user_data_blob,
                              String opt_user_data_wrap_key_string,
                              UInt32 opt_net_protocol,
                              UInt32 opt_keep_alive_sec,
                              UInt32 opt_recv_to_msec
                             )
        {

            IntPtr ctx_data = IntPtr.Zero;
            IntPtr for_serialization = IntPtr.Zero;
            try
            {


                UInt32 serializedLength = 0;
                Int32 ret = 0;


                ctx_data = AcquireDeviceContextData();


                byte[] b_addr_port = Utils.StringToByteAddZeroTermExceptionOnEncoding(addr_port);
                byte[] b_xnodus_key_blob = Utils.StringToByteAddZeroTermExceptionOnEncoding(xnodus_key_blob);


                byte[] b_opt_user_data_blob = Utils.StringToByteAddZeroTermExceptionOnEncoding(opt_user_data_blob);
                byte[] b_opt_user_data_wrap_key_string = Utils.StringToByteAddZeroTermExceptionOnEncoding(opt_user_data_wrap_key_string);

                ret = NativeCall.m_xnd_xlt_add_xnodus_to_devctx_data4(ctx_data,
                                                                     b_addr_port,
                                                                     b_xnodus_key_blob,
                                                                     b_opt_user_data_blob,
                                                                     b_opt_user_data_wrap_key_string,
                                                                     opt_net_protocol,
                                                                     opt_keep_alive_sec,
                                                                     opt_recv_to_msec);
                if (ret != 0)
                    throw new XndXltException(ret);

                for_serialization = NativeCall.m_xnd_xlt_devctx_data_to_bytes_alloc(ctx_data, ref serializedLength);
                if (for_serialization == IntPtr.Zero)
                    throw new XndXltException(-5);

                m_serialized = new byte[serializedLength];
                Marshal.Copy(for_serialization, m_serialized, 0, (int)serializedLength);


            }
            finally
            {
                if (for_serialization != IntPtr.Zero)
                    NativeCall.m_xnd_free_IntPtr(for_serialization);

                ReleaseDeviceContextData(ctx_data);
            }



        }

        /// <summary>
        /// Adds an XLight entry, optionally with a password byte array, using the same acquire,
        /// change, serialize and release cycle.
        /// </summary>
        public void AddXLight(byte[] opt_password)
        {

            IntPtr ctx_data = IntPtr.Zero;
            IntPtr for_serialization = IntPtr.Zero;
            try
            {

                UInt32 serializedLength = 0;
                Int32 ret = 0;


                // The password must be null or exactly 32 bytes. The check runs before the context
                // is acquired, so a 16-byte array throws XndXltException with code -2 without any
                // native call, and m_serialized stays unchanged.
                if(opt_password!= null && opt_password.Length != 32)
                    throw new XndXltException(-2);

                ctx_data = AcquireDeviceContextData();



                // A null opt_password is passed through, so the native function receives a null
                // pointer for it.
                ret = NativeCall.m_xnd_xlt_add_xlight_to_devctx_data(ctx_data,
                                                                     opt_password);
                if (ret != 0)
                    throw new XndXltException(ret);

                for_serialization = NativeCall.m_xnd_xlt_devctx_data_to_bytes_alloc(ctx_data, ref serializedLength);
                if (for_serialization == IntPtr.Zero)
                    throw new XndXltException(-5);

                // The new bytes replace the old ones, so every later acquisition rebuilds a
                // context that includes the XLight entry.
                m_serialized = new byte[serializedLength];
                Marshal.Copy(for_serialization, m_serialized, 0, (int)serializedLength);


            }
            finally
            {
                if (for_serialization != IntPtr.Zero)
                    NativeCall.m_xnd_free_IntPtr(for_serialization);

                ReleaseDeviceContextData(ctx_data);
            }



        }


    }
}
