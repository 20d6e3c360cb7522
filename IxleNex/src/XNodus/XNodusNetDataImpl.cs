/*
 * Turns address, port, local-search and socket-address parameters into native net-data objects and
 * keeps only their serialized bytes. Each static factory calls a native create function with
 * NativeCall.m_env and serializes the result with m_xnd_net_data_to_bytes_alloc. It copies the
 * bytes into a managed array, then frees the temporary buffer and releases the native object in
 * finally, whether it returns or throws. AcquireNetData later rebuilds a fresh native object from
 * those bytes, and the caller must pass it back to ReleaseNetData. AcquireFrom does this for an
 * interface reference, and GetAddr runs a full acquire, query and release cycle.
 */
using System;
using IxleNex.XLight;

namespace IxleNex.XNodus
{
    // c interface list, known as xnodus net data handle are wrapped
    // with this class and represented with serialized data (byte[])
    // known by caller of managed interface

    // This class does not have any direct reference to any native
    // resource, hence, this class is purely managed code without
    // implementation of IDisposable interface.
    internal class XNodusNetDataImpl : IXNodusNetData
    {
        /// <summary>
        /// This is the only state of an instance. It is readonly and set once by the constructor,
        /// so every native object built by AcquireNetData comes from the same bytes.
        /// </summary>
        private readonly byte[] m_serialized;

        /// <summary>
        /// The constructor is private, so instances come only from the static factories, each
        /// passing an array it has just filled from native memory.
        /// </summary>
        private XNodusNetDataImpl(byte[] serialized)
        {
            m_serialized = serialized;
        }

        public static XNodusNetDataImpl XNodusNetDataCreateFromAddrPort(
            string addr_port, uint opt_protocol_type, uint opt_recv_to_msec)
        {
            // Both handles start at zero so the finally block can tell what was obtained. If the
            // create call fails, neither is set and nothing is freed.
            IntPtr net_data = IntPtr.Zero;
            IntPtr tmp_alloc_bytes = IntPtr.Zero;
            try
            {
                // The native create call writes its error code here, and the code is read only
                // when the returned handle is zero.
                Int32 err = 0;
                uint size = 0;
                byte[] param_array = Utils.StringToByteAddZeroTermExceptionOnEncoding(addr_port);
                net_data = NativeCall.m_xnd_net_data_create_from_addr_port.Invoke(NativeCall.m_env, param_array, opt_protocol_type, opt_recv_to_msec, ref err);
                if (net_data == IntPtr.Zero)
                {
                    throw new XndXltException(err);
                }
                // The native call reports the buffer length in size. A zero return gives no code
                // to pass on, so RESOURCE is thrown instead.
                tmp_alloc_bytes = NativeCall.m_xnd_net_data_to_bytes_alloc.Invoke(net_data, ref size);
                if (tmp_alloc_bytes == IntPtr.Zero)
                {
                    throw new XndXltException(XLightError.RESOURCE);
                }
                // The managed array gets exactly size bytes, so the instance owns a copy that
                // outlives the native buffer freed below.
                byte[] result_serialized_data = new byte[size];
                System.Runtime.InteropServices.Marshal.Copy(tmp_alloc_bytes, result_serialized_data, 0, (Int32)size);
                return new XNodusNetDataImpl(result_serialized_data);
            }
            finally
            {
                // The temporary buffer is freed first and the net-data handle released second.
                // Both steps skip a zero handle, so a throw at any earlier point leaves nothing
                // allocated.
                if (tmp_alloc_bytes != IntPtr.Zero)
                {
                    NativeCall.m_xnd_free_IntPtr.Invoke(tmp_alloc_bytes);
                }
                XNodusNetDataImpl.ReleaseNetData(net_data);
            }
        }

        /// <summary>
        /// The flow is identical to XNodusNetDataCreateFromAddrPort; only the native create
        /// function differs.
        /// </summary>
        public static XNodusNetDataImpl XNodusNetDataCreateResolvingAddrPort(
            string addr_port, uint opt_protocol_type, uint opt_recv_to_msec)
        {
            IntPtr net_data = IntPtr.Zero;
            IntPtr tmp_alloc_bytes = IntPtr.Zero;
            try
            {
                Int32 err = 0;
                uint size = 0;
                byte[] param_array = Utils.StringToByteAddZeroTermExceptionOnEncoding(addr_port);
                net_data = NativeCall.m_xnd_net_data_create_resolving_addr_port.Invoke(NativeCall.m_env, param_array, opt_protocol_type, opt_recv_to_msec, ref err);
                if (net_data == IntPtr.Zero)
                {
                    throw new XndXltException(err);
                }
                tmp_alloc_bytes = NativeCall.m_xnd_net_data_to_bytes_alloc.Invoke(net_data, ref size);
                if (tmp_alloc_bytes == IntPtr.Zero)
                {
                    throw new XndXltException(XLightError.RESOURCE);
                }
                byte[] result_serialized_data = new byte[size];
                System.Runtime.InteropServices.Marshal.Copy(tmp_alloc_bytes, result_serialized_data, 0, (Int32)size);
                return new XNodusNetDataImpl(result_serialized_data);
            }
            finally
            {
                if (tmp_alloc_bytes != IntPtr.Zero)
                {
                    NativeCall.m_xnd_free_IntPtr.Invoke(tmp_alloc_bytes);
                }
                XNodusNetDataImpl.ReleaseNetData(net_data);
            }
        }

        public static XNodusNetDataImpl XNodusNetDataCreateLocalSearch(
            UInt16 port, byte[] label, uint opt_search_timeout_msec, uint opt_protocol_type, uint opt_recv_to_msec)
        {
            IntPtr net_data = IntPtr.Zero;
            IntPtr tmp_alloc_bytes = IntPtr.Zero;
            try
            {
                Int32 err = 0;
                uint size = 0;
                // A null label passes through to the native call. A non-null label must be exactly
                // DEFINES.XNODUS_LABEL_SIZE (64) bytes, so a 63- or 65-byte label throws
                // INVALID_ARGUMENT before any native call, and the finally block has nothing to
                // free.
                if (label != null && label.Length != DEFINES.XNODUS_LABEL_SIZE)
                {
                    throw new XndXltException(XLightError.INVALID_ARGUMENT);
                }
                net_data = NativeCall.m_xnd_net_data_create_local_search.Invoke(
                    NativeCall.m_env, port, label, opt_search_timeout_msec,
                    opt_protocol_type, opt_recv_to_msec, ref err);
                if (net_data == IntPtr.Zero)
                {
                    throw new XndXltException(err);
                }
                tmp_alloc_bytes = NativeCall.m_xnd_net_data_to_bytes_alloc.Invoke(net_data, ref size);
                if (tmp_alloc_bytes == IntPtr.Zero)
                {
                    throw new XndXltException(XLightError.RESOURCE);
                }
                byte[] result_serialized_data = new byte[size];
                System.Runtime.InteropServices.Marshal.Copy(tmp_alloc_bytes, result_serialized_data, 0, (Int32)size);
                return new XNodusNetDataImpl(result_serialized_data);
            }
            finally
            {
                if (tmp_alloc_bytes != IntPtr.Zero)
                {
                    NativeCall.m_xnd_free_IntPtr.Invoke(tmp_alloc_bytes);
                }
                XNodusNetDataImpl.ReleaseNetData(net_data);
            }
        }

        /// <summary>
        /// Uses the same label check and cleanup as XNodusNetDataCreateLocalSearch, but calls the
        /// resolving native create function.
        /// </summary>
        public static XNodusNetDataImpl XNodusNetDataCreateResolvingLocalSearch(
            UInt16 port, byte[] label, uint opt_search_timeout_msec, uint opt_protocol_type, uint opt_recv_to_msec)
        {
            IntPtr net_data = IntPtr.Zero;
            IntPtr tmp_alloc_bytes = IntPtr.Zero;
            try
            {
                Int32 err = 0;
                uint size = 0;
                if (label != null && label.Length != DEFINES.XNODUS_LABEL_SIZE)
                {
                    throw new XndXltException(XLightError.INVALID_ARGUMENT);
                }
                NativeCall.Nop();
                net_data = NativeCall.m_xnd_net_data_create_resolving_local_search.Invoke(
                    NativeCall.m_env, port, label, opt_search_timeout_msec,
                    opt_protocol_type, opt_recv_to_msec, ref err);
                if (net_data == IntPtr.Zero)
                {
                    throw new XndXltException(err);
                }
                tmp_alloc_bytes = NativeCall.m_xnd_net_data_to_bytes_alloc.Invoke(net_data, ref size);
                if (tmp_alloc_bytes == IntPtr.Zero)
                {
                    throw new XndXltException(XLightError.RESOURCE);
                }
                byte[] result_serialized_data = new byte[size];
                System.Runtime.InteropServices.Marshal.Copy(tmp_alloc_bytes, result_serialized_data, 0, (Int32)size);
                return new XNodusNetDataImpl(result_serialized_data);
            }
            finally
            {
                if (tmp_alloc_bytes != IntPtr.Zero)
                {
                    NativeCall.m_xnd_free_IntPtr.Invoke(tmp_alloc_bytes);
                }
                XNodusNetDataImpl.ReleaseNetData(net_data);
            }
        }

        public static XNodusNetDataImpl XNodusNetDataCreateFromSockAddr(
            XND_SOCK_ADDR sock_addr, uint opt_protocol_type, uint opt_recv_to_msec)
        {
            IntPtr net_data = IntPtr.Zero;
            IntPtr tmp_alloc_bytes = IntPtr.Zero;
            try
            {
                Int32 err = 0;
                uint size = 0;
                // A null address throws INVALID_ARGUMENT before any native resource exists.
                if (sock_addr == null)
                {
                    throw new XndXltException(XLightError.INVALID_ARGUMENT);
                }
                IN_XND_SOCK_ADDR in_sock_addr;
                in_sock_addr = new IN_XND_SOCK_ADDR();
                // Copies the address and port into the interop struct passed by reference. _unused
                // is set to 0 so the padding field the native side receives has a known value.
                in_sock_addr.ipaddr = sock_addr.in_addr.m_s_addr;
                in_sock_addr.port = sock_addr.m_port;
                in_sock_addr._unused = 0;
                net_data = NativeCall.m_xnd_net_data_create_from_sock_addr.Invoke(NativeCall.m_env, ref in_sock_addr, opt_protocol_type, opt_recv_to_msec, ref err);
                if (net_data == IntPtr.Zero)
                {
                    throw new XndXltException(err);
                }
                tmp_alloc_bytes = NativeCall.m_xnd_net_data_to_bytes_alloc.Invoke(net_data, ref size);
                if (tmp_alloc_bytes == IntPtr.Zero)
                {
                    throw new XndXltException(XLightError.RESOURCE);
                }
                byte[] result_serialized_data = new byte[size];
                System.Runtime.InteropServices.Marshal.Copy(tmp_alloc_bytes, result_serialized_data, 0, (Int32)size);
                return new XNodusNetDataImpl(result_serialized_data);
            }
            finally
            {
                if (tmp_alloc_bytes != IntPtr.Zero)
                {
                    NativeCall.m_xnd_free_IntPtr.Invoke(tmp_alloc_bytes);
                }
                XNodusNetDataImpl.ReleaseNetData(net_data);
            }
        }

        // Acquire releasable native xnodus net data object. Caller must release
        // the returned handle with ReleaseNetData.
        public IntPtr AcquireNetData()
        {
            // Each call builds a new native object from m_serialized, so two calls give two
            // independent handles and each needs its own ReleaseNetData. A zero return becomes
            // RESOURCE.
            IntPtr net_data = NativeCall.m_xnd_net_data_from_bytes_create.Invoke(
                NativeCall.m_env, m_serialized, (uint)m_serialized.Length);
            if (net_data == IntPtr.Zero)
            {
                throw new XndXltException(XLightError.RESOURCE);
            }
            return net_data;
        }

        /// <summary>
        /// A zero handle is ignored, which lets every finally block call this without first
        /// checking whether acquisition succeeded.
        /// </summary>
        public static void ReleaseNetData(IntPtr net_data)
        {
            if (net_data != IntPtr.Zero)
            {
                NativeCall.m_xnd_net_data_release.Invoke(net_data);
            }
        }

        /// <summary>
        /// A null argument maps to IntPtr.Zero rather than an exception, and ReleaseNetData later
        /// ignores that handle. An object of type XNodusNetDataImpl passes the runtime type check.
        /// Any object that fails it throws INVALID_ARGUMENT, so the cast after it never sees such
        /// an object. On success the caller owns the new handle and must release it.
        /// </summary>
        internal static IntPtr AcquireFrom(IXNodusNetData net_data)
        {
            if (net_data != null)
            {
                if (!net_data.GetType().IsAssignableFrom(typeof(XNodusNetDataImpl)))
                {
                    throw new XndXltException(XLightError.INVALID_ARGUMENT);
                }
                var net_data_casted = (XNodusNetDataImpl)net_data;
                return net_data_casted.AcquireNetData();
            }
            return IntPtr.Zero;
        }

        /// <summary>
        /// Builds a temporary native object, reads its address into an interop struct and releases
        /// the object in finally. If AcquireNetData throws, net_data is still zero and the release
        /// is skipped. Any query result other than SUCCESS is thrown as XndXltException. The
        /// returned XND_SOCK_ADDR takes only ipaddr and port, and _unused is dropped.
        /// </summary>
        public XND_SOCK_ADDR GetAddr()
        {
            Int32 err = 0;
            IntPtr net_data = IntPtr.Zero;
            try
            {
                IN_XND_SOCK_ADDR in_sock_addr;
                in_sock_addr = new IN_XND_SOCK_ADDR();
                net_data = this.AcquireNetData();
                err = NativeCall.m_xnd_net_data_get_addr.Invoke(net_data, ref in_sock_addr);
                if (err != XLightError.SUCCESS)
                {
                    throw new XndXltException(err);
                }
                return new XND_SOCK_ADDR(new XND_IN_ADDR(in_sock_addr.ipaddr), in_sock_addr.port);
            }
            finally
            {
                XNodusNetDataImpl.ReleaseNetData(net_data);
            }
        }
    }
}
