using System;
using System.Runtime.InteropServices;
using System.Text;

namespace IxleNex.XNodus
{
    /// <summary>
    /// Managed helpers shared by XLight and the XNodus classes: string/byte conversions, array
    /// copies and little-endian packing. None of them calls the native driver.
    /// </summary>
    internal static class Utils
    {
        /// <summary>
        /// Returns exactly size bytes: the ASCII of s, zero-padded. Returns null when s is null,
        /// longer than size, or holds a character outside ASCII.
        /// </summary>
        public static byte[] StringToByte(string s, int size)
        {
            if (s == null || s.Length > size)
                return null;
            byte[] res = new byte[size];
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] > 127)
                    return null;
                res[i] = (byte)s[i];
            }
            return res;
        }

        /// <summary>
        /// The ASCII of s followed by a zero byte; null stays null. Characters outside ASCII
        /// become '?'.
        /// </summary>
        public static byte[] StringToByteAddZeroTerm(string s)
        {
            if (s == null)
                return null;
            byte[] res = new byte[s.Length + 1];
            Encoding.ASCII.GetBytes(s, 0, s.Length, res, 0);
            return res;
        }

        /// <summary>
        /// As StringToByteAddZeroTerm, but throws (EncoderFallbackException) on a character
        /// outside ASCII instead of replacing it.
        /// </summary>
        public static byte[] StringToByteAddZeroTermExceptionOnEncoding(string s)
        {
            if (s == null)
                return null;
            Encoding ascii = Encoding.GetEncoding("us-ascii", EncoderFallback.ExceptionFallback, DecoderFallback.ExceptionFallback);
            byte[] res = new byte[s.Length + 1];
            ascii.GetBytes(s, 0, s.Length, res, 0);
            return res;
        }

        public static byte[] createByteArrayCopy(byte[] src)
        {
            return src == null ? null : (byte[])src.Clone();
        }

        /// <summary>
        /// A new n-byte array holding the first min(src.Length, n) bytes of src; null stays null.
        /// </summary>
        public static byte[] createByteArrayCopyFixedSize(byte[] src, int n)
        {
            if (src == null)
                return null;
            byte[] res = new byte[n];
            Array.Copy(src, res, Math.Min(src.Length, n));
            return res;
        }

        /// <summary>
        /// The bytes up to the first zero as a string, by the rule of XLight.get_info: only
        /// printable bytes 32-127 before the terminator and nothing but zeros after it, otherwise
        /// "".
        /// </summary>
        public static string GetPrintableStringFromArray(byte[] data)
        {
            if (data == null)
                return "";
            int cnt = Array.IndexOf(data, (byte)0);
            if (cnt < 0)
                cnt = data.Length;
            for (int i = 0; i < data.Length; i++)
            {
                if (i < cnt ? (data[i] < 32 || data[i] >= 128) : data[i] != 0)
                    return "";
            }
            return Encoding.ASCII.GetString(data, 0, cnt);
        }

        /// <summary>
        /// strlen of a zero-terminated string in native memory.
        /// </summary>
        public static int GetIntPtrZeroTermStringLen(IntPtr p)
        {
            int len = 0;
            while (Marshal.ReadByte(p, len) != 0)
                len++;
            return len;
        }

        public static ulong MakeULong(uint hi, uint lo)
        {
            return ((ulong)hi << 32) | lo;
        }

        public static void uti_lten32_write(byte[] buf, int off, uint value)
        {
            for (int i = 0; i < 4; i++)
                buf[off + i] = (byte)(value >> (8 * i));
        }

        public static void uti_lten64_write(byte[] buf, int off, ulong value)
        {
            for (int i = 0; i < 8; i++)
                buf[off + i] = (byte)(value >> (8 * i));
        }

        public static uint uti_lten32_read(byte[] buf, int off)
        {
            return (uint)(buf[off] | buf[off + 1] << 8 | buf[off + 2] << 16 | buf[off + 3] << 24);
        }

        public static ulong uti_lten64_read(byte[] buf, int off)
        {
            return MakeULong(uti_lten32_read(buf, off + 4), uti_lten32_read(buf, off));
        }
    }
}
