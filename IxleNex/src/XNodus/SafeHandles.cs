using System;
using System.Runtime.ConstrainedExecution;
using Microsoft.Win32.SafeHandles;

namespace IxleNex.XNodus
{
    /// <summary>
    /// The native environment made by xnd_xlt_env_create. The marshaller builds it through the
    /// parameterless constructor; ReleaseHandle hands the raw pointer back to xnd_xlt_env_release.
    /// </summary>
    internal sealed class SafeHandleEnv : SafeHandleZeroOrMinusOneIsInvalid
    {
        public SafeHandleEnv() : base(true)
        {
        }

        [ReliabilityContract(Consistency.WillNotCorruptState, Cer.MayFail)]
        protected override bool ReleaseHandle()
        {
            return NativeCall.m_xnd_xlt_env_release(handle) == XNodusError.SUCCESS;
        }
    }

    /// <summary>
    /// A device context from locate, the devctx create calls, devctx_acquire or
    /// module_devctx_create. Acquire adds a native reference, so a release that leaves other
    /// references in place (RELEASE_STILL_REFERENCED) has still released this one.
    /// </summary>
    internal sealed class SafeHandleDeviceContext : SafeHandleZeroOrMinusOneIsInvalid
    {
        public SafeHandleDeviceContext() : base(true)
        {
        }

        [ReliabilityContract(Consistency.WillNotCorruptState, Cer.MayFail)]
        protected override bool ReleaseHandle()
        {
            int err = NativeCall.m_xnd_xlt_devctx_release(handle);
            return err == XNodusError.SUCCESS || err == XNodusError.RELEASE_STILL_REFERENCED;
        }
    }

    /// <summary>
    /// A device search from xnd_device_find_create/create2. Finalize returns nothing, so the
    /// release always counts as done.
    /// </summary>
    internal sealed class SafeHandleDeviceFind : SafeHandleZeroOrMinusOneIsInvalid
    {
        public SafeHandleDeviceFind() : base(true)
        {
        }

        [ReliabilityContract(Consistency.WillNotCorruptState, Cer.MayFail)]
        protected override bool ReleaseHandle()
        {
            NativeCall.m_xnd_device_find_finalize(handle);
            return true;
        }
    }
}
