/*
 * Wraps a failure message around an optional inner exception. The Win32 helpers attach a
 * Win32Exception built from an error code, which is read from the thread's last Win32 error when
 * no code is given.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace EasyLightStudio
{
    class APIException : Exception
    {
        public APIException(string message)
            : base(message)
        {
        }
        public APIException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        public static APIException Win32(string message)
        {
            int errorCode = Marshal.GetLastWin32Error();
            return Win32(message, errorCode);
        }
        public static APIException Win32(string message, int errorCode)
        {
            return new APIException(message,
                new Win32Exception(errorCode));
        }
    }
}
