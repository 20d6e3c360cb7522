using System;

namespace IxleNex.XNodus
{
    /// <summary>
    /// The public way to a device context: each method hands back the context the matching
    /// XNodusDeviceContextImpl constructor makes. The context also implements IXNodus and IXLight,
    /// so callers cast it to the API of the device they opened. Without the native driver every
    /// method throws XndXltException(-99).
    /// </summary>
    public static class NXldBase
    {
        /// <summary>
        /// An XNodus device at addr_port ("host:port"), with its key blob and optional user data.
        /// </summary>
        public static IXNodusDeviceContext CreateXNodusDeviceContext(string addr_port, string xnodus_key_blob, string opt_user_data_blob,
                                                                     string opt_user_data_wrap_key_string, uint opt_flags,
                                                                     uint opt_keep_alive_sec, uint opt_recv_to_msec)
        {
            return new XNodusDeviceContextImpl(addr_port, xnodus_key_blob, opt_user_data_blob, opt_user_data_wrap_key_string,
                                               opt_flags, opt_keep_alive_sec, opt_recv_to_msec);
        }

        public static IXNodusDeviceContext CreateXNodusDeviceContext(IXNodusNetData xnd_net_data, string xnodus_key_blob, string opt_user_data_blob,
                                                                     IXNodusKeyData opt_user_data_wrap_key, uint opt_flags, uint opt_keep_alive_sec)
        {
            return new XNodusDeviceContextImpl(xnd_net_data, xnodus_key_blob, opt_user_data_blob, opt_user_data_wrap_key,
                                               opt_flags, opt_keep_alive_sec);
        }

        public static IXNodusDeviceContext CreateXNodusDeviceContext(IXNodusNetData xnd_net_data, IXNodusKeyData xnodus_key_data, XND_USER_NAME opt_user_name,
                                                                     IXNodusKeyData opt_user_key_data, uint opt_flags, uint opt_keep_alive_sec)
        {
            return new XNodusDeviceContextImpl(xnd_net_data, xnodus_key_data, opt_user_name, opt_user_key_data,
                                               opt_flags, opt_keep_alive_sec);
        }

        /// <summary>
        /// As the first overload, with the network protocol chosen by opt_net_protocol.
        /// </summary>
        public static IXNodusDeviceContext CreateXNodusDeviceContext(string addr_port, string xnodus_key_blob, string opt_user_data_blob,
                                                                     string opt_user_data_wrap_key_string, uint opt_flags, uint opt_net_protocol,
                                                                     uint opt_keep_alive_sec, uint opt_recv_to_msec)
        {
            return new XNodusDeviceContextImpl(addr_port, xnodus_key_blob, opt_user_data_blob, opt_user_data_wrap_key_string,
                                               opt_flags, opt_net_protocol, opt_keep_alive_sec, opt_recv_to_msec);
        }

        /// <summary>
        /// A local XLight by device index, with an optional 32-byte password.
        /// </summary>
        public static IXNodusDeviceContext CreateXNodusDeviceContext(uint device, byte[] opt_password, uint opt_flags)
        {
            return new XNodusDeviceContextImpl(device, opt_password, opt_flags);
        }

        /// <summary>
        /// The local XLight whose label matches the 64-byte label, or null when none does.
        /// </summary>
        public static IXNodusDeviceContext CreateXNodusDeviceContextWithXLightLocate(byte[] label)
        {
            return XNodusDeviceContextImpl.CreateWithXLightLocate(label);
        }

        public static IXNodusDeviceContext CreateXNodusDeviceContext(IXNodusDeviceContextData devctx_data, uint device, uint opt_flags)
        {
            return new XNodusDeviceContextImpl(devctx_data, device, opt_flags);
        }
    }
}
