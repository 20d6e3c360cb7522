/*
 * Wraps key material held by a native library so that managed code keeps only a serialized byte
 * copy of it. Every static factory creates a native key handle and has the library serialize it
 * into a buffer the library allocates. The factory copies that buffer into a managed array, frees
 * both native objects in a finally block, and returns a new instance. Every instance query works
 * the other way: AcquireKeyData rebuilds a native handle from the stored bytes, the query runs on
 * it, and ReleaseKeyData drops it, so no native handle outlives a single call. AcquireFrom lets
 * other code turn an IXNodusKeyData argument into such a temporary handle, which that code must
 * then pass to ReleaseKeyData.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace IxleNex.XNodus
{
    public class XNodusKeyDataImpl : IXNodusKeyData
    {
        /// <summary>
        /// This array is the only state. Every native handle that the instance methods use is
        /// rebuilt from these bytes, so no handle is cached between calls.
        /// </summary>
        private readonly byte[] m_serialized;

        /// <summary>
        /// The array is stored by reference, not copied. Each factory here passes a freshly
        /// allocated array, so nothing else holds it.
        /// </summary>
        internal XNodusKeyDataImpl(byte[] serialized)
        {
            m_serialized = serialized;
        }

        /// <summary>
        /// Creates a fresh native handle from the serialized bytes on every call. The caller owns
        /// the handle and must hand it to ReleaseKeyData, normally from a finally block as every
        /// method here does. If the library returns a zero handle, this throws an XndXltException
        /// with XND_ERR_NULLARG instead of returning it.
        /// </summary>
        internal IntPtr AcquireKeyData()
        {
            IntPtr key_data = NativeCall.m_xnd_keydata_from_bytes_create(m_serialized, (uint) m_serialized.Length);
            if (key_data == IntPtr.Zero)
                throw new XndXltException((int) ResultCodes.XND_ERR_NULLARG);

            return key_data;
        }

        /// <summary>
        /// Does nothing for IntPtr.Zero. This lets finally blocks release handles that were never
        /// acquired because an earlier step threw.
        /// </summary>
        internal static void ReleaseKeyData(IntPtr key_data)
        {
            if (key_data != IntPtr.Zero)
                NativeCall.m_xnd_keydata_release(key_data);
        }

        /// <summary>
        /// Converts an optional interface argument into a temporary native handle that the caller
        /// must release. A null argument yields IntPtr.Zero, which callers pass to the native call
        /// unchanged.
        /// </summary>
        static internal IntPtr AcquireFrom(IXNodusKeyData key_data)
        {
            if (key_data != null)
            {
                XNodusKeyDataImpl impl_data = null;
                // This asks whether the runtime type can hold an XNodusKeyDataImpl. Since this
                // class derives directly from object, only an object whose runtime type is exactly
                // XNodusKeyDataImpl passes. Any other IXNodusKeyData implementation, a subclass
                // included, gets XND_ERR_ARG.
                if (key_data.GetType().IsAssignableFrom(typeof(XNodusKeyDataImpl)))
                    impl_data = (XNodusKeyDataImpl) key_data;
                else
                    throw new XndXltException((int) ResultCodes.XND_ERR_ARG);

                return impl_data.AcquireKeyData();
            }

            return IntPtr.Zero;
        }

        /// <summary>
        /// Imports a key blob string, optionally unwrapped with a key given as a string, and
        /// returns it as a serialized instance. Both strings are converted to byte arrays by Utils
        /// before the native call. When creation fails, the native code left in ret becomes the
        /// exception.
        /// </summary>
        static public XNodusKeyDataImpl FromBlobCreate(string key_blob_data, string opt_wrap_key_string)
        {
            IntPtr key_data = IntPtr.Zero;
            IntPtr key_data_blob = IntPtr.Zero;

            try
            {
                int ret = 0;
                uint key_blob_len = 0;
                byte[] key_blob_bytes = Utils.StringToByteAddZeroTermExceptionOnEncoding(key_blob_data);
                byte[] wrap_key_bytes = Utils.StringToByteAddZeroTermExceptionOnEncoding(opt_wrap_key_string);

                // The library fills ret only as the failure reason. Success is judged by the
                // returned handle, not by ret.
                key_data = NativeCall.m_xnd_keydata_from_keyblob_create(NativeCall.m_env, key_blob_bytes,
                        wrap_key_bytes, ref ret);
                if (key_data == IntPtr.Zero)
                    throw new XndXltException(ret);

                // The library reports the serialized size through key_blob_len and returns a
                // buffer it allocated. That buffer must go back through m_xnd_free_IntPtr, which
                // the finally block does.
                key_data_blob = NativeCall.m_xnd_keydata_to_bytes_alloc(key_data, ref key_blob_len);
                if (key_data_blob == IntPtr.Zero)
                    throw new XndXltException((int)ResultCodes.XND_ERR_NULLARG);
                // Copying into a managed array lets both native objects be freed before the
                // instance is returned, so the instance never refers to native memory.
                byte[] serialized = new byte[key_blob_len];
                Marshal.Copy(key_data_blob, serialized, 0, (int)key_blob_len);

                return new XNodusKeyDataImpl(serialized);
            }
            finally
            {
                // Runs on success and on every throw. The buffer is freed before the handle, and
                // any pointer still zero because its step never ran is skipped.
                if (key_data_blob != IntPtr.Zero)
                    NativeCall.m_xnd_free_IntPtr(key_data_blob);
                ReleaseKeyData(key_data);
            }
        }

        /// <summary>
        /// Works like the string overload, except the wrapping key is another key data object. That
        /// object is turned into its own temporary native handle, which is released together with
        /// the created key.
        /// </summary>
        static public XNodusKeyDataImpl FromBlobCreate(string key_blob_data, IXNodusKeyData opt_wrap_key)
        {
            IntPtr key_data = IntPtr.Zero;
            IntPtr key_data_blob = IntPtr.Zero;
            IntPtr opt_wrap_key_impl = IntPtr.Zero;
            try
            {
                int ret = 0;
                uint key_blob_len = 0;
                byte[] key_blob_bytes = Utils.StringToByteAddZeroTermExceptionOnEncoding(key_blob_data);
                opt_wrap_key_impl = AcquireFrom(opt_wrap_key);

                key_data = NativeCall.m_xnd_keydata_from_keyblob_create2(NativeCall.m_env, key_blob_bytes,
                        opt_wrap_key_impl, ref ret);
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
                ReleaseKeyData(key_data);
                // Releasing this temporary handle leaves opt_wrap_key usable, because that object
                // holds only bytes and a new handle is built from them on every acquire.
                ReleaseKeyData(opt_wrap_key_impl);
            }
        }

        /// <summary>
        /// Builds key data from private key bytes through the library's xlt private key
        /// constructor. A null array is passed as null with length 0, leaving the decision to the
        /// library.
        /// </summary>
        static public XNodusKeyDataImpl RsaXltPrivKeyCreate(byte[] priv_key)
        {
            IntPtr key_data = IntPtr.Zero;
            IntPtr key_data_blob = IntPtr.Zero;
            try
            {
                int ret = 0;
                uint key_blob_len = 0;
                // key_blob_len first carries the input length, then is reused to receive the
                // serialized length from m_xnd_keydata_to_bytes_alloc.
                if (priv_key != null)
                    key_blob_len = (uint)priv_key.Length;

                key_data = NativeCall.m_xnd_keydata_rsa_xlt_priv_key_create(NativeCall.m_env, priv_key, key_blob_len, ref ret);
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
                ReleaseKeyData(key_data);
            }
        }

        /// <summary>
        /// Same flow as RsaXltPrivKeyCreate, but through the library's PQE private key constructor.
        /// Null input again becomes null with length 0.
        /// </summary>
        static public XNodusKeyDataImpl RsaPQEPrivKeyCreate(byte[] priv_key)
        {
            IntPtr key_data = IntPtr.Zero;
            IntPtr key_data_blob = IntPtr.Zero;
            try
            {
                int ret = 0;
                uint key_blob_len = 0;
                if (priv_key != null)
                    key_blob_len = (uint)priv_key.Length;

                key_data = NativeCall.m_xnd_keydata_rsa_pqe_priv_key_create(NativeCall.m_env, priv_key, key_blob_len, ref ret);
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
                ReleaseKeyData(key_data);
            }
        }

        /// <summary>
        /// Returns false for any non-success code from the library instead of throwing. Only
        /// rebuilding the native handle can throw here.
        /// </summary>
        public bool RSAPrivKeyIsCorrect()
        {
            IntPtr key_data = IntPtr.Zero;
            try
            {
                key_data = AcquireKeyData();

                int ret = NativeCall.m_xnd_keydata_rsa_priv_key_is_correct(key_data);
                return ret == (int) ResultCodes.XND_ERR_SUCCESS ? true : false;
            }
            finally
            {
                ReleaseKeyData(key_data);
            }
        }

        /// <summary>
        /// Derives public key data from the given private key data. The input is copied into a
        /// temporary handle (null becomes IntPtr.Zero). Both that handle and the derived one are
        /// released here, so the caller's key_data is left unchanged.
        /// </summary>
        static public XNodusKeyDataImpl RsaPubKeyFromPrivKeyCreate(IXNodusKeyData key_data)
        {
            IntPtr key_data_result = IntPtr.Zero;
            IntPtr key_data_blob = IntPtr.Zero;
            IntPtr key_data_impl = IntPtr.Zero;
            try
            {
                int ret = 0;
                uint key_blob_len = 0;

                key_data_impl = AcquireFrom(key_data);

                key_data_result = NativeCall.m_xnd_keydata_rsa_pub_key_from_priv_create(key_data_impl, ref ret);
                if (key_data_result == IntPtr.Zero)
                    throw new XndXltException(ret);

                key_data_blob = NativeCall.m_xnd_keydata_to_bytes_alloc(key_data_result, ref key_blob_len);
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
                ReleaseKeyData(key_data_result);
                ReleaseKeyData(key_data_impl);
            }
        }

        /// <summary>
        /// Same create, serialize, copy and free flow as the private key factories, fed with public
        /// key bytes. A null array is sent as null with length 0.
        /// </summary>
        static public XNodusKeyDataImpl RsaPubKeyCreate(byte[] pub_key)
        {
            IntPtr key_data = IntPtr.Zero;
            IntPtr key_data_blob = IntPtr.Zero;
            try
            {
                int ret = 0;
                uint key_blob_len = 0;
                if (pub_key != null)
                    key_blob_len = (uint)pub_key.Length;

                key_data = NativeCall.m_xnd_keydata_rsa_pub_key_create(NativeCall.m_env, pub_key, key_blob_len, ref ret);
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
                ReleaseKeyData(key_data);
            }
        }

        /// <summary>
        /// Creates AES key data from exactly 32 bytes (256 / 8). Any other non-null length throws
        /// XND_ERR_ARG before the library is called; for example, a 16-byte key throws here. A null
        /// array skips the check and is passed on as null.
        /// </summary>
        static public XNodusKeyDataImpl AesKeyCreate(byte[] key)
        {
            IntPtr key_data = IntPtr.Zero;
            IntPtr key_data_blob = IntPtr.Zero;
            try
            {
                int ret = 0;
                uint key_blob_len = 0;
                if (key != null)
                {
                    if (key.Length != 256 / 8)
                        throw new XndXltException((int)ResultCodes.XND_ERR_ARG);
                    // Only the array itself goes to the native call. This length value is
                    // overwritten by the serialized length further down.
                    key_blob_len = (uint)key.Length;
                }

                key_data = NativeCall.m_xnd_keydata_aes_key_create(NativeCall.m_env, key, ref ret);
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
                ReleaseKeyData(key_data);
            }
        }

        /// <summary>
        /// Builds key data from a wrap string, which Utils converts to bytes. A zero handle from
        /// the library throws with the code left in ret.
        /// </summary>
        static public XNodusKeyDataImpl CreateFromWrapString(string wrap_key_string)
        {
            IntPtr key_data = IntPtr.Zero;
            IntPtr key_data_blob = IntPtr.Zero;
            try
            {
                int ret = 0;
                uint key_blob_len = 0;
                byte[] wrap_key_string_bytes = Utils.StringToByteAddZeroTermExceptionOnEncoding(wrap_key_string);

                key_data = NativeCall.m_xnd_keydata_create_from_wrapstring(NativeCall.m_env, wrap_key_string_bytes, ref ret);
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
                ReleaseKeyData(key_data);
            }
        }

        /// <summary>
        /// Builds key data from a caller-chosen info type number and key bytes. The type value is
        /// passed through untouched, so its meaning and validation are left to the library.
        /// </summary>
        static public XNodusKeyDataImpl CreateFromKeyInfo(uint info_key_type, byte[] key)
        {
            IntPtr key_data = IntPtr.Zero;
            IntPtr key_data_blob = IntPtr.Zero;
            try
            {
                int ret = 0;
                uint key_blob_len = 0;
                if (key != null)
                    key_blob_len = (uint)key.Length;

                key_data = NativeCall.m_xnd_keydata_create_from_keyinfo(NativeCall.m_env, info_key_type, key, key_blob_len, ref ret);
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
                ReleaseKeyData(key_data);
            }
        }

        /// <summary>
        /// Each getter rebuilds and releases a native handle, so calling several getters in a row
        /// repeats that work each time. The key type comes back exactly as the library reports it,
        /// with no error check.
        /// </summary>
        public uint GetKeyType()
        {
            IntPtr key_data = IntPtr.Zero;
            try
            {
                key_data = AcquireKeyData();

                return NativeCall.m_xnd_keydata_get_type(key_data);
            }
            finally
            {
                ReleaseKeyData(key_data);
            }
        }

        /// <summary>
        /// Same pattern as GetKeyType. The info type the library reports is returned without any
        /// check.
        /// </summary>
        public uint GetInfoType()
        {
            IntPtr key_data = IntPtr.Zero;
            try
            {
                key_data = AcquireKeyData();

                return NativeCall.m_xnd_keydata_get_info_type(key_data);
            }
            finally
            {
                ReleaseKeyData(key_data);
            }
        }

        /// <summary>
        /// Returns a new 32-byte array filled by the library. The length the library writes to
        /// aes_key_bytes_len is not used to trim it, so the result is always 32 bytes long. Only a
        /// non-success code throws.
        /// </summary>
        public byte[] GetAsAesKey()
        {
            IntPtr key_data = IntPtr.Zero;
            try
            {
                int ret;
                uint aes_key_bytes_len = 0;
                byte[] aes_key_bytes = new byte[256 / 8];

                key_data= AcquireKeyData();

                ret = NativeCall.m_xnd_keydata_get_as_aes_key(key_data, aes_key_bytes, (uint)aes_key_bytes.Length, ref aes_key_bytes_len);
                if (ret != (int)ResultCodes.XND_ERR_SUCCESS)
                    throw new XndXltException(ret);

                return aes_key_bytes;
            }
            finally
            {
                ReleaseKeyData(key_data);
            }
        }

        /// <summary>
        /// Uses two calls. The first passes a null buffer only to learn the length, and its return
        /// code is ignored. A reported length of 0 counts as failure and throws XND_ERR_ARG.
        /// </summary>
        public byte[] GetAsFormattedRsaPubKey()
        {
            IntPtr key_data = IntPtr.Zero;
            try
            {
                int ret;
                uint formatted_rsa_pubkey_len = 0;

                key_data = AcquireKeyData();

                // probe for length
                NativeCall.m_xnd_keydata_get_as_formatted_rsa_pub_key(key_data, null, 0, ref formatted_rsa_pubkey_len);
                if (formatted_rsa_pubkey_len == 0)
                    throw new XndXltException((int)ResultCodes.XND_ERR_ARG);

                // For example, if the probe reports 10, a 10-byte array is allocated and passed
                // with its length. The second call's return code decides success, and the whole
                // allocated array is returned, whatever length the library writes back.
                byte[] formatted_rsa_pubkey = new byte[formatted_rsa_pubkey_len];
                ret = NativeCall.m_xnd_keydata_get_as_formatted_rsa_pub_key(key_data, formatted_rsa_pubkey,
                            (uint) formatted_rsa_pubkey.Length, ref formatted_rsa_pubkey_len);
                if (ret != (int)ResultCodes.XND_ERR_SUCCESS)
                    throw new XndXltException(ret);

                return formatted_rsa_pubkey;
            }
            finally
            {
                ReleaseKeyData(key_data);
            }
        }

        /// <summary>
        /// Same probe-then-fill pattern as GetAsFormattedRsaPubKey, here for the PQE private key
        /// form.
        /// </summary>
        public byte[] GetAsFormattedRsaPQEPrivKey()
        {
            IntPtr key_data = IntPtr.Zero;
            try
            {
                int ret;
                uint formatted_rsa_priv_key_len = 0;

                key_data = AcquireKeyData();

                // probe for length
                NativeCall.m_xnd_keydata_get_as_formatted_rsa_pqe_priv_key(key_data, null, 0, ref formatted_rsa_priv_key_len);
                if (formatted_rsa_priv_key_len == 0)
                    throw new XndXltException((int)ResultCodes.XND_ERR_ARG);

                byte[] formatted_rsa_priv_key = new byte[formatted_rsa_priv_key_len];
                ret = NativeCall.m_xnd_keydata_get_as_formatted_rsa_pqe_priv_key(key_data, formatted_rsa_priv_key,
                            (uint) formatted_rsa_priv_key.Length, ref formatted_rsa_priv_key_len);
                if (ret != (int)ResultCodes.XND_ERR_SUCCESS)
                    throw new XndXltException(ret);

                return formatted_rsa_priv_key;
            }
            finally
            {
                ReleaseKeyData(key_data);
            }
        }

        /// <summary>
        /// Same probe-then-fill pattern, here for the xlt private key form. The probe's return code
        /// is again ignored, and only a length of 0 throws.
        /// </summary>
        public byte[] GetAsFormattedRsaXltPrivKey()
        {
            IntPtr key_data = IntPtr.Zero;
            try
            {
                int ret;
                uint formatted_rsa_priv_key_len = 0;

                key_data = AcquireKeyData();

                // probe for length
                NativeCall.m_xnd_keydata_get_as_formatted_rsa_xlt_priv_key(key_data, null, 0, ref formatted_rsa_priv_key_len);
                if (formatted_rsa_priv_key_len == 0)
                    throw new XndXltException((int)ResultCodes.XND_ERR_ARG);

                byte[] formatted_rsa_priv_key = new byte[formatted_rsa_priv_key_len];
                ret = NativeCall.m_xnd_keydata_get_as_formatted_rsa_xlt_priv_key(key_data, formatted_rsa_priv_key,
                            (uint) formatted_rsa_priv_key.Length, ref formatted_rsa_priv_key_len);
                if (ret != (int)ResultCodes.XND_ERR_SUCCESS)
                    throw new XndXltException(ret);

                return formatted_rsa_priv_key;
            }
            finally
            {
                ReleaseKeyData(key_data);
            }
        }

        /// <summary>
        /// The native call returns one int that carries both outcomes. A negative value is an error
        /// code and is thrown; anything else is the length. For example, -3 throws
        /// XndXltException(-3), while 256 is returned as 256u.
        /// </summary>
        public uint GetRsaModByteLen()
        {
            IntPtr key_data = IntPtr.Zero;
            int ret = 0;

            try
            {
                key_data = AcquireKeyData();

                ret = NativeCall.m_xnd_keydata_get_rsa_mod_byte_len(key_data);
                if (ret < 0)
                    throw new XndXltException(ret);

                return (uint)ret;
            }
            finally
            {
                ReleaseKeyData(key_data);
            }
        }

        /// <summary>
        /// Same sign convention as GetRsaModByteLen: a negative value is thrown as an error code,
        /// and zero or a positive value is returned as the length.
        /// </summary>
        public uint GetKeyLen()
        {
            IntPtr key_data = IntPtr.Zero;
            int ret = 0;

            try
            {
                key_data = AcquireKeyData();

                ret = NativeCall.m_xnd_keydata_get_key_len(key_data);
                if (ret < 0)
                    throw new XndXltException(ret);

                return (uint)ret;
            }
            finally
            {
                ReleaseKeyData(key_data);
            }
        }

        /// <summary>
        /// Same probe-then-fill pattern as the formatted RSA getters, through the library's general
        /// formatting call.
        /// </summary>
        public byte[] GetAsFormattedKey()
        {
            IntPtr key_data = IntPtr.Zero;
            try
            {
                int ret;
                uint formatted_key_len = 0;

                key_data = AcquireKeyData();

                // probe for length
                NativeCall.m_xnd_keydata_get_as_formatted_key(key_data, null, 0, ref formatted_key_len);
                if (formatted_key_len == 0)
                    throw new XndXltException((int)ResultCodes.XND_ERR_ARG);

                byte[] formatted_key = new byte[formatted_key_len];
                ret = NativeCall.m_xnd_keydata_get_as_formatted_key(key_data, formatted_key,
                            (uint) formatted_key.Length, ref formatted_key_len);
                if (ret != (int)ResultCodes.XND_ERR_SUCCESS)
                    throw new XndXltException(ret);

                return formatted_key;
            }
            finally
            {
                ReleaseKeyData(key_data);
            }
        }
        
        /// <summary>
        /// Exports the key as a text blob, optionally wrapped by another key object. A null
        /// opt_wrap_key is sent to the library as IntPtr.Zero. The wrapping handle is acquired
        /// before this key's own handle.
        /// </summary>
        public string GetAsBlob(IXNodusKeyData opt_wrap_key)
        {
            IntPtr key_data = IntPtr.Zero;
            IntPtr key_data_blob = IntPtr.Zero;
            IntPtr opt_wrap_key_impl = IntPtr.Zero;
            try
            {
                int ret = 0;

                opt_wrap_key_impl = AcquireFrom(opt_wrap_key);
                key_data = AcquireKeyData();

                // Unlike the factories, this judges success by ret, not by the returned pointer.
                // The text length comes from Utils.GetIntPtrZeroTermStringLen, and the bytes are
                // decoded as ASCII, which turns any byte above 127 into '?'.
                key_data_blob = NativeCall.m_xnd_keydata_allocget_as_blob(key_data, opt_wrap_key_impl, ref ret);
                if (ret != (int)ResultCodes.XND_ERR_SUCCESS)
                    throw new XndXltException(ret);

                int data_len = Utils.GetIntPtrZeroTermStringLen(key_data_blob);
                byte[] blob_data = new byte[data_len];
                Marshal.Copy(key_data_blob, blob_data, 0, data_len);
                return new ASCIIEncoding().GetString(blob_data);
            }
            finally
            {
                ReleaseKeyData(key_data);
                ReleaseKeyData(opt_wrap_key_impl);
                // The blob buffer is freed last, after both handles. If ret signalled failure but
                // a buffer was still returned, it is freed here as well.
                if (key_data_blob != IntPtr.Zero)
                    NativeCall.m_xnd_free_IntPtr(key_data_blob);
            }
        }
    }
}
