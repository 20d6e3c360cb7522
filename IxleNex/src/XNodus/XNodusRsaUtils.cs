/*
 * Static RSA helpers built on XNodusKeyDataImpl and the same native library. Key generation and
 * the two factories that build keys from components follow the key data factory pattern: create a
 * native handle, serialize it, copy to managed bytes, free both. The component getters, the bignum
 * string conversions and CalcModKeyLEB use two calls, first asking the library for the needed
 * length with a null buffer, then filling an array of that size. Raw encrypt and decrypt skip that
 * probe and size the output to the input. Each IXNodusKeyData argument is turned into a temporary
 * handle by AcquireFrom and released in finally.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace IxleNex.XNodus
{
    public class XNodusRsaUtils
    {
        /// <summary>
        /// Generates a new RSA private key of key_bit_length bits. The bit length is passed on
        /// unchecked, leaving range checks to the library.
        /// </summary>
        static public XNodusKeyDataImpl GeneratePrivateKey(uint key_bit_length, bool safe)
        {
            IntPtr key_data = IntPtr.Zero; 
            IntPtr key_data_blob = IntPtr.Zero;
            try
            {
                int ret = 0;
                uint key_blob_len = 0;
                // The native call takes the flag as an unsigned number: true becomes 1 and false
                // becomes 0.
                uint sa = safe ? (uint) 1 : (uint) 0;
                key_data = NativeCall.m_xnd_keydata_rsa_generate_private_create(NativeCall.m_env, key_bit_length, sa, ref ret);
                if (key_data == IntPtr.Zero)
                    throw new XndXltException(ret);

                // Serializing and copying here keep the generated key only as managed bytes. The
                // native handle is released in finally whether or not this step succeeds.
                key_data_blob = NativeCall.m_xnd_keydata_to_bytes_alloc(key_data, ref key_blob_len);
                if (key_data_blob == IntPtr.Zero)
                    throw new XndXltException((int)ResultCodes.XND_ERR_NULLARG);
                byte[] serialized = new byte[key_blob_len];
                Marshal.Copy(key_data_blob, serialized, 0, (int)key_blob_len);
                
                return new XNodusKeyDataImpl(serialized);
            }
            finally
            {
                if (key_data_blob != IntPtr.Zero)
                    NativeCall.m_xnd_free_IntPtr(key_data_blob);
                // ReleaseKeyData is an internal static of XNodusKeyDataImpl. It skips a zero
                // handle, which covers the case where the generate call failed.
                XNodusKeyDataImpl.ReleaseKeyData(key_data);
            }
        }

        /// <summary>
        /// Reads the modulus from key data accepted by AcquireFrom. The first call passes a null
        /// buffer only to learn the size, and its return code is not checked; a size of 0 throws
        /// XND_ERR_ARG. The second call fills a buffer of exactly that size, and its return code
        /// decides success.
        /// </summary>
        static public byte[] GetModulus_LEB(IXNodusKeyData key_data)
        {
            IntPtr key_impl = IntPtr.Zero;
            try
            {
                int ret = 0;
                uint mod_len = 0;
                key_impl = XNodusKeyDataImpl.AcquireFrom(key_data);

                // probe for length
                ret = NativeCall.m_xnd_rsa_get_modulus_leb(key_impl, null, 0, ref mod_len);
                if (mod_len == 0)
                    throw new XndXltException((int)ResultCodes.XND_ERR_ARG);

                byte[] mod_byte = new byte[mod_len];
                ret = NativeCall.m_xnd_rsa_get_modulus_leb(key_impl, mod_byte, (uint)mod_byte.Length, ref mod_len);
                if (ret != (int)ResultCodes.XND_ERR_SUCCESS)
                    throw new XndXltException(ret);

                return mod_byte;
            }
            finally
            {
                // Releases only the temporary copy. The caller's key_data object keeps its bytes
                // and stays usable.
                XNodusKeyDataImpl.ReleaseKeyData(key_impl);
            }
        }

        /// <summary>
        /// Same probe-then-fill pattern as GetModulus_LEB, here for the public exponent. The
        /// returned array has the probed size.
        /// </summary>
        static public byte[] GetPubExp_LEB(IXNodusKeyData key_data)
        {
            IntPtr key_impl = IntPtr.Zero;
            try
            {
                int ret = 0;
                uint pub_exp_len = 0;
                key_impl = XNodusKeyDataImpl.AcquireFrom(key_data);

                // probe for length
                ret = NativeCall.m_xnd_rsa_get_pub_exp_leb(key_impl, null, 0, ref pub_exp_len);
                if (pub_exp_len == 0)
                    throw new XndXltException((int)ResultCodes.XND_ERR_ARG);

                byte[] pub_exp_byte = new byte[pub_exp_len];
                ret = NativeCall.m_xnd_rsa_get_pub_exp_leb(key_impl, pub_exp_byte, (uint)pub_exp_byte.Length, ref pub_exp_len);
                if (ret != (int)ResultCodes.XND_ERR_SUCCESS)
                    throw new XndXltException(ret);

                return pub_exp_byte;
            }
            finally
            {
                XNodusKeyDataImpl.ReleaseKeyData(key_impl);
            }
        }

        /// <summary>
        /// Same probe-then-fill pattern, here for p. A null key_data reaches the library as
        /// IntPtr.Zero.
        /// </summary>
        static public byte[] GetP_LEB(IXNodusKeyData key_data)
        {
            IntPtr key_impl = IntPtr.Zero;
            try
            {
                int ret = 0;
                uint p_len = 0;
                key_impl = XNodusKeyDataImpl.AcquireFrom(key_data);

                // probe for length
                ret = NativeCall.m_xnd_rsa_get_p_leb(key_impl, null, 0, ref p_len);
                if (p_len == 0)
                    throw new XndXltException((int)ResultCodes.XND_ERR_ARG);

                byte[] p_byte = new byte[p_len];
                ret = NativeCall.m_xnd_rsa_get_p_leb(key_impl, p_byte, (uint)p_byte.Length, ref p_len);
                if (ret != (int)ResultCodes.XND_ERR_SUCCESS)
                    throw new XndXltException(ret);

                return p_byte;
            }
            finally
            {
                XNodusKeyDataImpl.ReleaseKeyData(key_impl);
            }
        }

        /// <summary>
        /// Same probe-then-fill pattern, here for q. The temporary handle is released even when the
        /// probe throws.
        /// </summary>
        static public byte[] GetQ_LEB(IXNodusKeyData key_data)
        {
            IntPtr key_impl = IntPtr.Zero;
            try
            {
                int ret = 0;
                uint q_len = 0;
                key_impl = XNodusKeyDataImpl.AcquireFrom(key_data);

                // probe for length
                ret = NativeCall.m_xnd_rsa_get_q_leb(key_impl, null, 0, ref q_len);
                if (q_len == 0)
                    throw new XndXltException((int)ResultCodes.XND_ERR_ARG);

                byte[] q_byte = new byte[q_len];
                ret = NativeCall.m_xnd_rsa_get_q_leb(key_impl, q_byte, (uint)q_byte.Length, ref q_len);
                if (ret != (int)ResultCodes.XND_ERR_SUCCESS)
                    throw new XndXltException(ret);

                return q_byte;
            }
            finally
            {
                XNodusKeyDataImpl.ReleaseKeyData(key_impl);
            }
        }

        /// <summary>
        /// Same probe-then-fill pattern, here for dp. Only a size of 0 from the probe or a failing
        /// second call throws.
        /// </summary>
        static public byte[] GetDP_LEB(IXNodusKeyData key_data)
        {
            IntPtr key_impl = IntPtr.Zero;
            try
            {
                int ret = 0;
                uint dp_len = 0;
                key_impl = XNodusKeyDataImpl.AcquireFrom(key_data);

                // probe for length
                ret = NativeCall.m_xnd_rsa_get_dp_leb(key_impl, null, 0, ref dp_len);
                if (dp_len == 0)
                    throw new XndXltException((int)ResultCodes.XND_ERR_ARG);

                byte[] dp_byte = new byte[dp_len];
                ret = NativeCall.m_xnd_rsa_get_dp_leb(key_impl, dp_byte, (uint)dp_byte.Length, ref dp_len);
                if (ret != (int)ResultCodes.XND_ERR_SUCCESS)
                    throw new XndXltException(ret);

                return dp_byte;
            }
            finally
            {
                XNodusKeyDataImpl.ReleaseKeyData(key_impl);
            }
        }

        /// <summary>
        /// Same probe-then-fill pattern, here for dq.
        /// </summary>
        static public byte[] GetDQ_LEB(IXNodusKeyData key_data)
        {
            IntPtr key_impl = IntPtr.Zero;
            try
            {
                int ret = 0;
                uint dq_len = 0;
                key_impl = XNodusKeyDataImpl.AcquireFrom(key_data);

                // probe for length
                ret = NativeCall.m_xnd_rsa_get_dq_leb(key_impl, null, 0, ref dq_len);
                if (dq_len == 0)
                    throw new XndXltException((int)ResultCodes.XND_ERR_ARG);

                byte[] dq_byte = new byte[dq_len];
                ret = NativeCall.m_xnd_rsa_get_dq_leb(key_impl, dq_byte, (uint)dq_byte.Length, ref dq_len);
                if (ret != (int)ResultCodes.XND_ERR_SUCCESS)
                    throw new XndXltException(ret);

                return dq_byte;
            }
            finally
            {
                XNodusKeyDataImpl.ReleaseKeyData(key_impl);
            }
        }

        /// <summary>
        /// Same probe-then-fill pattern, here for qinv.
        /// </summary>
        static public byte[] GetQInv_LEB(IXNodusKeyData key_data)
        {
            IntPtr key_impl = IntPtr.Zero;
            try
            {
                int ret = 0;
                uint qinv_len = 0;
                key_impl = XNodusKeyDataImpl.AcquireFrom(key_data);

                // probe for length
                ret = NativeCall.m_xnd_rsa_get_qinv_leb(key_impl, null, 0, ref qinv_len);
                if (qinv_len == 0)
                    throw new XndXltException((int)ResultCodes.XND_ERR_ARG);

                byte[] qinv_byte = new byte[qinv_len];
                ret = NativeCall.m_xnd_rsa_get_qinv_leb(key_impl, qinv_byte, (uint)qinv_byte.Length, ref qinv_len);
                if (ret != (int)ResultCodes.XND_ERR_SUCCESS)
                    throw new XndXltException(ret);

                return qinv_byte;
            }
            finally
            {
                XNodusKeyDataImpl.ReleaseKeyData(key_impl);
            }
        }

        /// <summary>
        /// Converts a byte buffer to the library's bignum text form. The first call learns
        /// needed_len and the second fills a buffer of that size. The last byte of that buffer is
        /// left out of the returned ASCII string; for example, needed_len 6 gives a 6-byte buffer
        /// and a 5-character string. A null buffer is passed as null with length 0.
        /// </summary>
        static public string ConvertLEBToBignumString(byte[] num_buffer)
        {
            int ret = 0;
            uint buf_len = 0;
            uint needed_len = 0;
            if (num_buffer != null)
                buf_len = (uint)num_buffer.Length;

            ret = NativeCall.m_xnd_rsa_convert_leb_to_bignum_string(NativeCall.m_env, num_buffer, buf_len, null, 0, ref needed_len);
            if (needed_len == 0)
                throw new XndXltException((int)ResultCodes.XND_ERR_ARG);

            byte[] bignum_str = new byte [needed_len];

            ret = NativeCall.m_xnd_rsa_convert_leb_to_bignum_string(NativeCall.m_env, num_buffer, buf_len, bignum_str, (uint)bignum_str.Length, ref needed_len);
            if (ret != (int) ResultCodes.XND_ERR_SUCCESS)
                throw new XndXltException(ret);

            // bignum_str.Length is at least 1 here because a needed_len of 0 was rejected above,
            // so this length cannot go negative.
            byte[] final_bignum_str = new byte[bignum_str.Length - 1];
            Array.Copy(bignum_str, final_bignum_str, final_bignum_str.Length);
            return new ASCIIEncoding().GetString(final_bignum_str);
        }

        /// <summary>
        /// Converts in the opposite direction. Utils turns the string into bytes, the library
        /// reports the needed size, and the returned array has exactly that size with nothing
        /// trimmed.
        /// </summary>
        static public byte[] ConvertBignumStringToLEB(string str_num)
        {
            int ret = 0;
            uint needed_len = 0;
            byte[] bignum_data = Utils.StringToByteAddZeroTermExceptionOnEncoding(str_num);

            ret = NativeCall.m_xnd_rsa_convert_bignum_string_to_leb(NativeCall.m_env, bignum_data, null, 0, ref needed_len);
            if (needed_len == 0)
                throw new XndXltException((int)ResultCodes.XND_ERR_ARG);

            byte[] num_buffer = new byte[needed_len];
            ret = NativeCall.m_xnd_rsa_convert_bignum_string_to_leb(NativeCall.m_env, bignum_data, num_buffer, (uint)num_buffer.Length, ref needed_len);
            if (ret != (int)ResultCodes.XND_ERR_SUCCESS)
                throw new XndXltException(ret);

            return num_buffer;
        }

        /// <summary>
        /// Builds a private key from p, q and e byte arrays. Each null array is passed as null with
        /// length 0, so the library decides whether a missing part is an error.
        /// </summary>
        static public XNodusKeyDataImpl PrivKeyCreateFromPQE_LEB(byte[] p, byte[] q, byte[] e)
        {
            IntPtr key_data = IntPtr.Zero;
            IntPtr key_data_blob = IntPtr.Zero;
            try
            {
                int ret = 0;
                uint key_blob_len = 0;
                // Lengths are taken per array, so the three inputs may differ in size.
                uint p_len = p == null ? (uint) 0 : (uint) p.Length;
                uint q_len = q == null ? (uint) 0 : (uint) q.Length;
                uint e_len = e == null ? (uint) 0 : (uint) e.Length;

                key_data = NativeCall.m_xnd_keydata_rsa_priv_key_create_from_pqe_leb(NativeCall.m_env, p, p_len, q, q_len, e, e_len, ref ret);
                if (key_data == IntPtr.Zero)
                    throw new XndXltException(ret);

                key_data_blob = NativeCall.m_xnd_keydata_to_bytes_alloc(key_data, ref key_blob_len);
                if (key_data_blob == IntPtr.Zero)
                    throw new XndXltException((int)ResultCodes.XND_ERR_NULLARG);
                byte[] serialized = new byte[key_blob_len];
                Marshal.Copy(key_data_blob, serialized, 0, (int)key_blob_len);

                return new XNodusKeyDataImpl(serialized);
            }
            finally
            {
                if (key_data_blob != IntPtr.Zero)
                    NativeCall.m_xnd_free_IntPtr(key_data_blob);
                XNodusKeyDataImpl.ReleaseKeyData(key_data);
            }        
        }

        /// <summary>
        /// Builds a public key from modulus and exponent arrays. It uses the same null-to-length-0
        /// handling as PrivKeyCreateFromPQE_LEB and the same serialize, copy and free sequence.
        /// </summary>
        static public XNodusKeyDataImpl PubKeyCreateFromME_LEB(byte[] modulus, byte[] e)
        {
            IntPtr key_data = IntPtr.Zero;
            IntPtr key_data_blob = IntPtr.Zero;
            try
            {
                int ret = 0;
                uint key_blob_len = 0;
                uint modulus_len = modulus == null ? (uint)0 : (uint) modulus.Length;
                uint e_len = e == null ? (uint)0 : (uint)e.Length;

                key_data = NativeCall.m_xnd_keydata_rsa_pub_key_create_from_me_leb(NativeCall.m_env, modulus, modulus_len, e, e_len, ref ret);
                if (key_data == IntPtr.Zero)
                    throw new XndXltException(ret);

                key_data_blob = NativeCall.m_xnd_keydata_to_bytes_alloc(key_data, ref key_blob_len);
                if (key_data_blob == IntPtr.Zero)
                    throw new XndXltException((int)ResultCodes.XND_ERR_NULLARG);
                byte[] serialized = new byte[key_blob_len];
                Marshal.Copy(key_data_blob, serialized, 0, (int)key_blob_len);

                return new XNodusKeyDataImpl(serialized);
            }
            finally
            {
                if (key_data_blob != IntPtr.Zero)
                    NativeCall.m_xnd_free_IntPtr(key_data_blob);
                XNodusKeyDataImpl.ReleaseKeyData(key_data);
            }
        }

        /// <summary>
        /// Raw encryption with no length probe: the output array has the same length as the input,
        /// so a 256-byte input gives a 256-byte result. A null plaintext passes null for both
        /// buffers with length 0 and, if the library reports success, returns null.
        /// </summary>
        static public byte[] RawEncryptLEB(IXNodusKeyData key_data, byte[] plaintext)
        {
            IntPtr key_impl = IntPtr.Zero;
            int ret = 0;
            try
            {
                key_impl = XNodusKeyDataImpl.AcquireFrom(key_data);

                uint bgn_len = 0;
                byte[] ciphertext = null;
                
                if (plaintext != null)
                {
                    bgn_len = (uint)plaintext.Length;
                    ciphertext = new byte[bgn_len];
                }

                // Only the input length is passed. The output array was allocated with that same
                // length just above.
                ret = NativeCall.m_xnd_rsa_raw_encrypt_leb(key_impl, plaintext, bgn_len, ciphertext);
                if (ret != (int) ResultCodes.XND_ERR_SUCCESS)
                    throw new XndXltException(ret);

                return ciphertext;
            }
            finally
            {
                XNodusKeyDataImpl.ReleaseKeyData(key_impl);
            }
        }

        /// <summary>
        /// Mirrors RawEncryptLEB using the decrypt call. The output length equals the ciphertext
        /// length, and a null input gives a null output if the library reports success.
        /// </summary>
        static public byte[] RawDecryptLEB(IXNodusKeyData key_data, byte[] ciphertext)
        {
            IntPtr key_impl = IntPtr.Zero;
            int ret = 0;
            try
            {
                key_impl = XNodusKeyDataImpl.AcquireFrom(key_data);

                uint bgn_len = 0;
                byte[] plaintext = null;
                
                if (ciphertext != null)
                {
                    bgn_len = (uint)ciphertext.Length;
                    plaintext = new byte[bgn_len];
                }

                ret = NativeCall.m_xnd_rsa_raw_decrypt_leb(key_impl, ciphertext, bgn_len, plaintext);
                if (ret != (int) ResultCodes.XND_ERR_SUCCESS)
                    throw new XndXltException(ret);

                return plaintext;
            }
            finally
            {
                XNodusKeyDataImpl.ReleaseKeyData(key_impl);
            }
        }

        /// <summary>
        /// Uses the probe-then-fill pattern with the key and the input bytes. The probe's return
        /// code is ignored and only a size of 0 throws there; the second call's code decides
        /// success. A null value is passed as null with length 0.
        /// </summary>
        static public byte[] CalcModKeyLEB(IXNodusKeyData key_data, byte[] value)
        {
            IntPtr key_impl = IntPtr.Zero;
            int ret = 0;
            try
            {
                key_impl = XNodusKeyDataImpl.AcquireFrom(key_data);

                uint needed_len = 0;
                uint val_len = value == null ? (uint) 0 : (uint) value.Length;
                
                // probe for length
                NativeCall.m_xnd_rsa_calc_mod_key_leb(key_impl, value, val_len, null, 0, ref needed_len);
                if (needed_len == 0)
                    throw new XndXltException((int)ResultCodes.XND_ERR_ARG);

                byte[] key_buffer = new byte[needed_len];
                ret = NativeCall.m_xnd_rsa_calc_mod_key_leb(key_impl, value, val_len, key_buffer, (uint) key_buffer.Length, ref needed_len);
                if (ret != (int) ResultCodes.XND_ERR_SUCCESS)
                    throw new XndXltException(ret);

                return key_buffer;
            }
            finally
            {
                XNodusKeyDataImpl.ReleaseKeyData(key_impl);
            }
        }
    }
}
