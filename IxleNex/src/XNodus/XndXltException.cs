using System;

namespace IxleNex.XNodus
{
    /// <summary>
    /// Thrown by the xnd_ layer with the native or managed status code (see XNodusError and
    /// XLightError); -99 (MISSING_NATIVE_DLL) means the native driver is not loaded.
    /// </summary>
    public class XndXltException : Exception
    {
        private readonly int m_status;

        public XndXltException(int status)
            : base("XNodus/XLight error " + status)
        {
            m_status = status;
        }

        /// <summary>
        /// The status code the failing call reported.
        /// </summary>
        public int Status { get { return m_status; } }
    }

    /// <summary>
    /// Managed result codes of the key and RSA helpers. Success is the native XND_XLT_OK (0); a bad
    /// or missing argument is XNodusError.INVALID_ARGUMENT.
    /// </summary>
    public enum ResultCodes
    {
        XND_ERR_SUCCESS = XNodusError.SUCCESS,
        XND_ERR_ARG = XNodusError.INVALID_ARGUMENT,
        XND_ERR_NULLARG = XNodusError.INVALID_ARGUMENT,
    }
}
