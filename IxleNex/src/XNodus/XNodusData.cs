/*
 * Holds the public data types that carry device information, network settings, user names, user
 * records and log entries between callers and the native IN_ structs. XND_USER_NAME and
 * XND_USER_INFO convert in both directions through SetTheStruct and CreateFromStruct, copying or
 * cloning arrays so that a record never shares an array with a struct. On the way in, lengths are
 * checked or clipped to the struct field sizes. XND_LOG_DATA is built only from a native struct.
 * The two interfaces carry no members; they only type the iteration state.
 */
using System;

namespace IxleNex.XNodus
{
    /// <summary>
    /// An IPv4 address as the driver reports it; s_addr keeps the driver's byte order.
    /// </summary>
    public class XND_IN_ADDR
    {
        /// <summary>
        /// Stored exactly as given; nothing here converts byte order.
        /// </summary>
        internal readonly uint m_s_addr;

        public XND_IN_ADDR(uint s_addr)
        {
            m_s_addr = s_addr;
        }

        public uint s_addr { get { return m_s_addr; } }
    }

    /// <summary>
    /// Pairs an address with a port. Only in_addr has a public getter, so outside this assembly the
    /// port can be read only through m_port.
    /// </summary>
    public class XND_SOCK_ADDR
    {
        internal readonly XND_IN_ADDR m_in_addr;
        internal readonly ushort m_port;

        public XND_SOCK_ADDR(XND_IN_ADDR in_addr, ushort port)
        {
            m_in_addr = in_addr;
            m_port = port;
        }

        public XND_IN_ADDR in_addr { get { return m_in_addr; } }
    }

    /// <summary>
    /// Immutable: every property is get-only and set once in the constructor.
    /// </summary>
    public class XND_NET_PARAM
    {
        /// <summary>
        /// Nothing is checked, so any of the addresses may be null.
        /// </summary>
        public XND_NET_PARAM(bool dhcp_active, XND_IN_ADDR ip_address, XND_IN_ADDR subnet_mask, XND_IN_ADDR gateway,
                             XND_IN_ADDR dns1, XND_IN_ADDR dns2, ushort port)
        {
            this.dhcp_active = dhcp_active;
            this.ip_address = ip_address;
            this.subnet_mask = subnet_mask;
            this.gateway = gateway;
            this.dns1 = dns1;
            this.dns2 = dns2;
            this.port = port;
        }

        public bool dhcp_active { get; }
        public XND_IN_ADDR ip_address { get; }
        public XND_IN_ADDR subnet_mask { get; }
        public XND_IN_ADDR gateway { get; }
        public XND_IN_ADDR dns1 { get; }
        public XND_IN_ADDR dns2 { get; }
        public ushort port { get; }
    }

    /// <summary>
    /// What IXNodus.GetInfo reads from an XNodus device; the keys are cut to their real length.
    /// </summary>
    public class XND_INFO
    {
        public uint set_values_mask { get; set; }
        public byte[] sn { get; set; }
        public byte[] architecture { get; set; }
        public uint firmware_rel { get; set; }
        public uint device_status { get; set; }
        public byte[] label { get; set; }
        public uint feature_mask { get; set; }
        public uint xnodus_key_type { get; set; }
        public byte[] xnodus_key { get; set; }
        public uint admin_key_type { get; set; }
        public byte[] admin_key { get; set; }
        public XND_NET_PARAM net_param { get; set; }
        public uint oxy_max_num_licenses { get; set; }
        public uint oxy_dongle_license_expiration_time { get; set; }
        public uint oxy_max_num_users { get; set; }
        public uint oxy_users_license_expiration_time { get; set; }
        public uint assigned_licenses { get; set; }
        public uint users_num { get; set; }
        public uint running_session_num { get; set; }
        public uint xnodus_time { get; set; }
        public uint remote_counter { get; set; }
        public uint orc { get; set; }
    }

    /// <summary>
    /// A user name of up to XND_USER_NAME_LEN (32) bytes, kept zero-padded to that length.
    /// </summary>
    public class XND_USER_NAME
    {
        /// <summary>
        /// After construction this array is always exactly XND_USER_NAME_LEN bytes, zero-padded.
        /// </summary>
        internal readonly byte[] m_user_name;

        /// <summary>
        /// For example, a 5-byte name is stored as 32 bytes with 27 trailing zeros. A 33-byte name
        /// or a null name throws INVALID_ARGUMENT.
        /// </summary>
        public XND_USER_NAME(byte[] user_name)
        {
            if (user_name == null || user_name.Length > DEFINES.XND_USER_NAME_LEN)
                throw new XndXltException(XNodusError.INVALID_ARGUMENT);
            m_user_name = Utils.createByteArrayCopyFixedSize(user_name, DEFINES.XND_USER_NAME_LEN);
        }

        /// <summary>
        /// A null name (an optional name left out) gives an all-zero struct.
        /// </summary>
        internal static IN_XND_USER_NAME GetAsStruct(XND_USER_NAME user_name)
        {
            IN_XND_USER_NAME in_name = new IN_XND_USER_NAME();
            in_name.init();
            if (user_name != null)
                user_name.SetTheStruct(ref in_name);
            return in_name;
        }

        internal void SetTheStruct(ref IN_XND_USER_NAME in_name)
        {
            in_name.init();
            // Copies as many bytes as the struct field holds from the 32-byte m_user_name, so a
            // struct field longer than 32 bytes would make Array.Copy throw.
            Array.Copy(m_user_name, in_name.user_name, in_name.user_name.Length);
        }

        internal static XND_USER_NAME CreateFromStruct(ref IN_XND_USER_NAME in_name)
        {
            // Goes through the constructor, so the struct's array is copied and the same length
            // check applies.
            return new XND_USER_NAME(in_name.user_name);
        }
    }

    /// <summary>
    /// A user record. set_values_mask tells UpdateUser which fields to send; user_name must be
    /// 32 bytes and the module arrays hold XND_MAX_NUM_MODULES (64) entries.
    /// </summary>
    public class XND_USER_INFO
    {
        public uint set_values_mask { get; set; }
        public uint user_type { get; set; }
        public byte[] user_name { get; set; }
        public uint num_licenses { get; set; }
        public uint max_instances { get; set; }
        public uint current_licenses { get; set; }
        public uint license_expiration_time { get; set; }
        public uint[] num_licenses_for_module { get; set; }
        public uint[] module_license_expiration_time { get; set; }
        public uint xlight_index { get; set; }
        public ulong permission_mask { get; set; }
        public uint key_type { get; set; }
        public byte[] key { get; set; }

        /// <summary>
        /// Leaves every array null; SetTheStruct skips null arrays, so those fields keep their init
        /// values.
        /// </summary>
        public XND_USER_INFO()
        {
        }

        /// <summary>
        /// A copy whose arrays are not shared with other.
        /// </summary>
        public XND_USER_INFO(XND_USER_INFO other)
        {
            // A null source gives an empty record instead of an exception.
            if (other == null)
                return;
            set_values_mask = other.set_values_mask;
            user_type = other.user_type;
            user_name = Utils.createByteArrayCopy(other.user_name);
            num_licenses = other.num_licenses;
            max_instances = other.max_instances;
            current_licenses = other.current_licenses;
            license_expiration_time = other.license_expiration_time;
            // The arrays are cloned so that later edits to either record do not reach the other.
            num_licenses_for_module = other.num_licenses_for_module == null ? null : (uint[])other.num_licenses_for_module.Clone();
            module_license_expiration_time = other.module_license_expiration_time == null ? null : (uint[])other.module_license_expiration_time.Clone();
            xlight_index = other.xlight_index;
            permission_mask = other.permission_mask;
            key_type = other.key_type;
            key = Utils.createByteArrayCopy(other.key);
        }

        /// <summary>
        /// Fills the struct from this record; arrays are copied up to the native field length.
        /// </summary>
        internal void SetTheStruct(ref IN_XND_USER_INFO in_info)
        {
            // Calling init first means every field skipped below still holds init's value.
            in_info.init();
            in_info.set_values_mask = set_values_mask;
            in_info.user_type = user_type;
            if (user_name != null)
                Array.Copy(user_name, in_info.user_name, Math.Min(user_name.Length, in_info.user_name.Length));
            in_info.num_licenses = num_licenses;
            in_info.max_instances = max_instances;
            in_info.current_licenses = current_licenses;
            in_info.license_expiration_time = license_expiration_time;
            if (num_licenses_for_module != null)
                Array.Copy(num_licenses_for_module, in_info.num_licenses_for_module, Math.Min(num_licenses_for_module.Length, in_info.num_licenses_for_module.Length));
            if (module_license_expiration_time != null)
                Array.Copy(module_license_expiration_time, in_info.module_license_expiration_time, Math.Min(module_license_expiration_time.Length, in_info.module_license_expiration_time.Length));
            in_info.xlight_index = xlight_index;
            in_info.permission_mask = permission_mask;
            in_info.key_type = key_type;
            if (key != null)
            {
                // Unlike the other arrays, an oversized key is rejected with INVALID_ARGUMENT
                // instead of being cut.
                if (key.Length > in_info.key.Length)
                    throw new XndXltException(XNodusError.INVALID_ARGUMENT);
                // key_len records the real length, so a 16-byte key sends key_len 16; a null key
                // leaves key_len at its init value.
                in_info.key_len = (uint)key.Length;
                Array.Copy(key, in_info.key, key.Length);
            }
        }

        internal static XND_USER_INFO CreateFromStruct(ref IN_XND_USER_INFO in_info)
        {
            // The key is cut to key_len, capped at XNODUS_MAX_KEY_SIZE; if that exceeds the
            // struct's key array, the extra bytes are zeros.
            return new XND_USER_INFO()
            {
                set_values_mask = in_info.set_values_mask,
                user_type = in_info.user_type,
                user_name = Utils.createByteArrayCopy(in_info.user_name),
                num_licenses = in_info.num_licenses,
                max_instances = in_info.max_instances,
                current_licenses = in_info.current_licenses,
                license_expiration_time = in_info.license_expiration_time,
                num_licenses_for_module = in_info.num_licenses_for_module == null ? null : (uint[])in_info.num_licenses_for_module.Clone(),
                module_license_expiration_time = in_info.module_license_expiration_time == null ? null : (uint[])in_info.module_license_expiration_time.Clone(),
                xlight_index = in_info.xlight_index,
                permission_mask = in_info.permission_mask,
                key_type = in_info.key_type,
                key = Utils.createByteArrayCopyFixedSize(in_info.key, (int)Math.Min(in_info.key_len, (uint)DEFINES.XNODUS_MAX_KEY_SIZE)),
            };
        }
    }

    /// <summary>
    /// One audit log entry from IXNodus.GetLogListNext.
    /// </summary>
    public class XND_LOG_DATA
    {
        /// <summary>
        /// Internal, so a log entry is only ever built from a native struct.
        /// </summary>
        internal XND_LOG_DATA(IN_XND_LOG_DATA in_data)
        {
            id_hash = Utils.createByteArrayCopy(in_data.id_hash);
            // data_len is capped at XN_SS_RESP_GETLOG_LOGDATA_MAX_LEN before cutting, whereas
            // id_hash is copied whole.
            data = Utils.createByteArrayCopyFixedSize(in_data.data, (int)Math.Min(in_data.data_len, (uint)DEFINES.XN_SS_RESP_GETLOG_LOGDATA_MAX_LEN));
        }

        public byte[] id_hash { get; }
        public byte[] data { get; }
    }

    /// <summary>
    /// Iteration state handed out by IXNodus.GetUserListStart; only GetUserListNext reads it.
    /// </summary>
    public interface IXND_USER_FIND
    {
    }

    /// <summary>
    /// Iteration state handed out by IXNodus.GetLogListStart; only GetLogListNext reads it.
    /// </summary>
    public interface IXND_LOG_LIST
    {
    }
}
