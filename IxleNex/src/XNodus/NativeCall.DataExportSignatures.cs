/*
 * Declares managed delegate types that match native StdCall function signatures, so delegates of
 * these types can be created from native function pointers with
 * Marshal.GetDelegateForFunctionPointer. Many calls take an environment handle (SafeHandleEnv) or
 * a device-context handle (SafeHandleDeviceContext) as their first argument. Others work on raw
 * IntPtr objects for network data, device-context data and key data. A common buffer shape recurs:
 * a caller-owned array, its capacity, and a ref uint through which the native side reports a
 * length. Factory calls return a handle or pointer and report their int status through a ref int
 * parameter instead.
 */
using System;
using System.Runtime.InteropServices;

namespace IxleNex.XNodus
{
    internal static partial class NativeCall
{

        /// <summary>
        /// The result is a raw IntPtr, not a SafeHandle, so nothing on the managed side releases it
        /// automatically; xnd_net_data_release, the matching call in this group, also takes a raw
        /// IntPtr. StdCall, as on every delegate here, only changes the convention on 32-bit x86;
        /// on x64 there is a single convention and the attribute has no effect.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate IntPtr xnd_net_data_acquire(IntPtr ctx);

        
        /// <summary>
        /// The int status is written through p_status because the return slot holds the pointer.
        /// addr_port is a blittable byte[], so it is pinned and only its address crosses; no length
        /// argument accompanies it, unlike the 40-byte addr_port declared on the devctx xnodus
        /// calls further down.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate IntPtr xnd_net_data_create_from_addr_port(SafeHandleEnv env, byte[] addr_port, uint  protocol_type, uint recv_to_msec, ref int p_status);

        
        /// <summary>
        /// The [In] ref passes the struct by address; for a non-blittable layout, [In] stops the
        /// marshaler from copying changes back after the call, while a blittable struct is simply
        /// pinned.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate IntPtr xnd_net_data_create_from_sock_addr(SafeHandleEnv env, [In] ref IN_XND_SOCK_ADDR sock_addr, uint  protocol_type, uint recv_to_msec, ref int p_status);

        
        /// <summary>
        /// Shares the protocol_type, recv_to_msec and p_status tail of the address-based creators,
        /// and adds a port, a label byte[] with no length, and its own search_timeout_msec, so two
        /// separate millisecond timeouts are passed.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate IntPtr xnd_net_data_create_local_search(SafeHandleEnv env, ushort port, byte[] label, uint search_timeout_msec, uint  protocol_type, uint recv_to_msec, ref int p_status);

        
        /// <summary>
        /// Same parameter list as xnd_net_data_create_from_addr_port, but delegate types are
        /// distinct, so a delegate of one type cannot be assigned to the other; only the function
        /// pointer it is bound to tells them apart.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate IntPtr xnd_net_data_create_resolving_addr_port(SafeHandleEnv env, byte[] addr_port, uint  protocol_type, uint recv_to_msec, ref int p_status);

        
        /// <summary>
        /// Matches xnd_net_data_create_local_search parameter for parameter, in the same way as the
        /// pair above.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate IntPtr xnd_net_data_create_resolving_local_search(SafeHandleEnv env, ushort port, byte[] label, uint search_timeout_msec, uint  protocol_type, uint recv_to_msec, ref int p_status);

        
        /// <summary>
        /// Unlike the other creators in this group there is no p_status, so the returned IntPtr is
        /// the only result. data_len should not exceed data.Length: only the pinned array's address
        /// crosses, and nothing here checks the two against each other.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate IntPtr xnd_net_data_from_bytes_create(SafeHandleEnv env, byte[] data, uint data_len);

        
        /// <summary>
        /// The plain ref, with no [In], means any marshaled copy of IN_XND_SOCK_ADDR is copied
        /// back, so the caller sees what the native side fills in; the int result is the status.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_net_data_get_addr(IntPtr ctx, ref IN_XND_SOCK_ADDR sock_addr);

        
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_net_data_release(IntPtr ctx);

        
        /// <summary>
        /// The returned IntPtr points at unmanaged memory holding p_len bytes. The marshaler
        /// neither copies nor frees it, so the caller must copy the bytes out, for example with
        /// Marshal.Copy into a new byte[p_len].
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate IntPtr xnd_net_data_to_bytes_alloc(IntPtr ctx, ref uint p_len);

        
        /// <summary>
        /// enc_msg is the output array with enc_msg_size as its capacity, and p_enc_msg_len comes
        /// back with a length. random_data is marked [In], while enc_msg has no attribute but is
        /// still a pinned blittable array, so native writes land directly in the caller's array.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_never_use_session_check_prepare(IntPtr key, uint counter_value, [In] byte[] random_data, uint  random_data_len, byte[] enc_msg, uint  enc_msg_size, ref uint p_enc_msg_len);


        /// <summary>
        /// plaintext is declared [Out] with SizeConst = 32 and has no capacity argument, so the
        /// caller's output array needs room for 32 bytes; key_type is a plain uint passed by value.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_non_volatile_decrypt(
              SafeHandleDeviceContext dev_ctx
            , uint  key_type
            , [In] [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1, SizeParamIndex = 2)] byte[] ciphertext
            , uint ciphertext_len
            , [Out] [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1, SizeConst = 32)] byte[] plaintext);

        /// <summary>
        /// Same layout as xnd_non_volatile_decrypt with the roles swapped: plaintext goes in with
        /// its length, and ciphertext comes back in a buffer declared as 32 bytes with no capacity
        /// argument.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_non_volatile_encrypt(
              SafeHandleDeviceContext dev_ctx
            , uint  key_type
            , [In] [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1, SizeParamIndex = 2)] byte[] plaintext
            , uint plaintext_len
            , [Out] [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1, SizeConst = 32)] byte[] ciphertext);

        /// <summary>
        /// There is no output buffer, so only the int status comes back; key_len travels separately
        /// from the key array.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_non_volatile_key_set(
              SafeHandleDeviceContext dev_ctx
            , uint  key_type
            , [In] [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1, SizeParamIndex = 2)] byte[] key
            , uint key_len);


        /// <summary>
        /// Here SizeParamIndex = 2 points at buffer_len, the third parameter counting from zero, so
        /// the declared array size and the explicit length agree. [In] [Out] marks a two-way
        /// buffer, and because a byte[] is pinned the bytes are written straight into the caller's
        /// array; a 16-byte array goes with buffer_len 16.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_rand(SafeHandleEnv env
            , [In] [Out] [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1, SizeParamIndex = 2)] byte[] buffer
            , uint  buffer_len);

        /// <summary>
        /// The command struct goes in by ref. The result is written into enc_cmd, whose capacity is
        /// enc_cmd_size, and its length comes back in p_enc_cmd_len; all four xnd_remote_cmd_*
        /// delegates share this tail.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_remote_cmd_delete_user(SafeHandleDeviceContext dev_ctx, ref IN_REMOTE_DELETE_USER_CMD cmd, byte[] enc_cmd, uint  enc_cmd_size, ref uint p_enc_cmd_len);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_remote_cmd_non_volatile_key_set(SafeHandleDeviceContext dev_ctx, ref IN_REMOTE_NON_VOLATILE_KEY_SET_CMD cmd, byte[] enc_cmd, uint  enc_cmd_size, ref uint p_enc_cmd_len);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_remote_cmd_start_sbl(SafeHandleDeviceContext dev_ctx, ref IN_REMOTE_SBL_CMD remote_sbl_cmd, byte[] enc_cmd, uint  enc_cmd_size, ref uint p_enc_cmd_len);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_remote_cmd_update_user(SafeHandleDeviceContext dev_ctx, ref IN_REMOTE_UPDATE_USER_CMD cmd, byte[] enc_cmd, uint  enc_cmd_size, ref uint p_enc_cmd_len);

        /// <summary>
        /// This is the response-side counterpart: an enc_resp array of enc_resp_len bytes goes in,
        /// and the result is written into the ref IN_REMOTE_DELETE_USER_RESP. The other three
        /// xnd_remote_resp_* delegates follow the same shape.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_remote_resp_delete_user(SafeHandleDeviceContext dev_ctx, byte[] enc_resp, uint  enc_resp_len, ref IN_REMOTE_DELETE_USER_RESP p_resp);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_remote_resp_non_volatile_key_set(SafeHandleDeviceContext dev_ctx, byte[] enc_resp, uint  enc_resp_len, ref IN_REMOTE_NON_VOLATILE_KEY_SET_RESP p_resp);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_remote_resp_start_sbl(SafeHandleDeviceContext dev_ctx, byte[] enc_resp, uint  enc_resp_len, ref IN_REMOTE_SBL_RESP p_resp);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_remote_resp_update_user(SafeHandleDeviceContext dev_ctx, byte[] enc_resp, uint  enc_resp_len, ref IN_REMOTE_UPDATE_USER_RESP p_resp);

        /// <summary>
        /// IN_XND_USER_FIND2 is a plain ref without [In], so changes the native side makes to it
        /// are visible to the caller after the call.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_reserved1(SafeHandleDeviceContext dev_ctx, ref IN_XND_USER_FIND2 xnd_user_find);

        /// <summary>
        /// Takes the same IN_XND_USER_FIND2, now marked [In], and places it before the device
        /// context; StdCall arguments match by position only, so this order must stay as declared.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_reserved2([In] ref IN_XND_USER_FIND2 xnd_find, SafeHandleDeviceContext dev_ctx, ref IN_XND_USER_NAME user_name);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_reserved3(SafeHandleDeviceContext dev_ctx, ref IN_XND_USER_FIND_IDX2 xnd_user_find);

        /// <summary>
        /// Follows the shape of xnd_reserved2, using IN_XND_USER_FIND_IDX2 in place of
        /// IN_XND_USER_FIND2 and adding a ref uint p_user_index output.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_reserved4([In] ref IN_XND_USER_FIND_IDX2 xnd_find, SafeHandleDeviceContext dev_ctx, ref IN_XND_USER_NAME user_name, ref uint p_user_index);

        /// <summary>
        /// mask is a uint passed by value; log_list is filled through the ref.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_reserved5(SafeHandleDeviceContext dev_ctx, uint mask, ref IN_XND_LOG_LIST log_list);

        /// <summary>
        /// Unlike the xnd_rsa_get_*_leb delegates, this one also takes an input value array with
        /// its length; ret_value is [Out], with ret_value_size as its capacity and p_ret_value_len
        /// for the reported length.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_rsa_calc_mod_key_leb(IntPtr key_data, byte[] value, uint  value_len, [Out] byte[] ret_value, uint  ret_value_size, ref uint p_ret_value_len);

        /// <summary>
        /// str_num travels with no length argument, so only its pinned address reaches the native
        /// side; buffer follows the capacity and reported-length convention.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_rsa_convert_bignum_string_to_leb(SafeHandleEnv env, byte[] str_num, [Out] byte[] buffer, uint  buffer_size, ref uint p_buffer_len);

        /// <summary>
        /// Mirrors xnd_rsa_convert_bignum_string_to_leb: a byte buffer with an explicit length goes
        /// in, and str comes out with a capacity and a reported length.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_rsa_convert_leb_to_bignum_string(SafeHandleEnv env, byte[] num_buffer, uint  num_buffer_len, [Out] byte[] str, uint  str_size, ref uint p_str_len);

        /// <summary>
        /// All seven xnd_rsa_get_*_leb delegates (dp, dq, modulus, p, pub_exp, q, qinv) share this
        /// exact signature: key_data as a raw IntPtr, an [Out] buffer, its capacity, and a ref
        /// length.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_rsa_get_dp_leb(IntPtr key_data, [Out] byte[] buffer, uint  buffer_size, ref uint p_buffer_len);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_rsa_get_dq_leb(IntPtr key_data, [Out] byte[] buffer, uint  buffer_size, ref uint p_buffer_len);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_rsa_get_modulus_leb(IntPtr key_data, [Out] byte[] buffer, uint  buffer_size, ref uint p_buffer_len);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_rsa_get_p_leb(IntPtr key_data, [Out] byte[] buffer, uint  buffer_size, ref uint p_buffer_len);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_rsa_get_pub_exp_leb(IntPtr key_data, [Out] byte[] buffer, uint  buffer_size, ref uint p_buffer_len);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_rsa_get_q_leb(IntPtr key_data, [Out] byte[] buffer, uint  buffer_size, ref uint p_buffer_len);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_rsa_get_qinv_leb(IntPtr key_data, [Out] byte[] buffer, uint  buffer_size, ref uint p_buffer_len);

        /// <summary>
        /// ret_plaintext has neither a capacity argument nor a returned length, so the caller must
        /// size it without help from the signature; xnd_rsa_raw_encrypt_leb below has the same
        /// shape.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_rsa_raw_decrypt_leb(IntPtr key_data, byte[] ciphertext, uint  ciphertext_len, byte[] ret_plaintext);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_rsa_raw_encrypt_leb(IntPtr key_data, byte[] plaintext, uint  plaintext_len, byte[] ciphertext);


        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_set_network_param(SafeHandleDeviceContext dev_ctx, ref IN_XND_NET_PARAM net_param);

        /// <summary>
        /// mask is a 64-bit ulong here, unlike the uint masks elsewhere in this file; a uint
        /// argument widens to it implicitly, and all 8 bytes are passed.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_set_permission_mask(SafeHandleDeviceContext dev_ctx, ref IN_XND_USER_NAME user_name, ulong  mask);

        /// <summary>
        /// out_mask and in_mask are two separate uint values passed by value; only the int status
        /// comes back.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_set_visible_info(SafeHandleDeviceContext dev_ctx, uint  out_mask, uint  in_mask);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_start_sbl(SafeHandleDeviceContext dev_ctx);

        /// <summary>
        /// enc_msg is [In] and dec_msg is [Out]; dec_msg_size is the capacity of dec_msg, and
        /// p_dec_msg_len brings back the produced length.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_start_session_check(SafeHandleDeviceContext dev_ctx, uint key_type, [In] byte[] enc_msg, uint  enc_msg_len, [Out] byte[] dec_msg, uint  dec_msg_size, ref uint p_dec_msg_len);


        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_update_user(SafeHandleDeviceContext dev_ctx, ref IN_XND_USER_INFO p_uinfo);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_virginize(SafeHandleDeviceContext dev_ctx);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_virginize_xlight(SafeHandleDeviceContext dev_ctx, uint  xlight_index);

        /// <summary>
        /// There are ten positional parameters: key_byte_len, mode_of_operation, the input with its
        /// length, iv_16, gcm_aad_len, then the output with its capacity and a ref length. iv_16
        /// has no length or size attribute, so only its address crosses.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_volatile_decrypt(SafeHandleDeviceContext dev_ctx, uint  key_byte_len, uint  mode_of_operation, byte[] ciphertext, uint  ciphertext_len, [In] byte[] iv_16, uint  gcm_aad_len, [Out] byte[] plaintext, uint  plaintext_size, ref uint p_plaintext_len);


        /// <summary>
        /// Same ten-parameter layout as xnd_volatile_decrypt with plaintext and ciphertext swapped,
        /// so argument order must be kept exactly when switching between the two.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_volatile_encrypt(SafeHandleDeviceContext dev_ctx, uint  key_byte_len, uint  mode_of_operation, byte[] plaintext, uint  plaintext_len, [In] byte[] iv_16, uint  gcm_aad_len, [Out] byte[] ciphertext, uint  ciphertext_size, ref uint p_ciphertext_len);


        /// <summary>
        /// wrapped_key is declared as a 48-byte array through SizeConst and has no length argument.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_volatile_key_set(SafeHandleDeviceContext dev_ctx, [In] [MarshalAs(UnmanagedType.LPArray, SizeConst = 48)] byte[] wrapped_key);

        /// <summary>
        /// key and wrapped_key_32 are declared as 48 bytes and service_key as 32; key_len is passed
        /// separately from the fixed declared size of key.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_volatile_key_wrap(SafeHandleDeviceContext dev_ctx, [In] [MarshalAs(UnmanagedType.LPArray, SizeConst = 48)] byte[] key, uint  key_len, [In] [MarshalAs(UnmanagedType.LPArray, SizeConst = 32)] byte[] service_key, [Out] [MarshalAs(UnmanagedType.LPArray, SizeConst = 48)] byte[] wrapped_key_32);


        /// <summary>
        /// password is declared as 32 bytes, matching the password declarations on the bank and
        /// xlight calls below.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_xlt_add_xlight_to_devctx_data(IntPtr devctx_data, [In] [MarshalAs(UnmanagedType.LPArray, SizeConst = 32)] byte[] password);

        /// <summary>
        /// Fixed declared sizes are addr_port 40, xnodus_key_blob 512, user_data_blob 64 and
        /// user_data_wrap_key_string 128 bytes. keep_alive_sec and recv_to_msec use different
        /// units, so a 5-second value is 5 for the first and 5000 for the second.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_xlt_add_xnodus_to_devctx_data(IntPtr devctx_data, [In] [MarshalAs(UnmanagedType.LPArray, SizeConst = 40)] byte[] addr_port, [In] [MarshalAs(UnmanagedType.LPArray, SizeConst = 512)] byte[] xnodus_key_blob, [In] [MarshalAs(UnmanagedType.LPArray, SizeConst = 64)] byte[] user_data_blob, [In] [MarshalAs(UnmanagedType.LPArray, SizeConst = 128)] byte[] user_data_wrap_key_string, uint  keep_alive_sec, uint  recv_to_msec);

        /// <summary>
        /// Variant 2 replaces addr_port with an xnd_net_data IntPtr and the wrap key string with a
        /// user_data_wrap_key IntPtr, and has no recv_to_msec parameter.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_xlt_add_xnodus_to_devctx_data2(IntPtr devctx_data, IntPtr xnd_net_data, [In] [MarshalAs(UnmanagedType.LPArray, SizeConst = 512)] byte[] xnodus_key_blob, [In] [MarshalAs(UnmanagedType.LPArray, SizeConst = 64)] byte[] user_data_blob, IntPtr user_data_wrap_key, uint  keep_alive_sec);

        /// <summary>
        /// Variant 3 passes the key material as IntPtrs (xnodus_key_data, user_key_data) together
        /// with a ref IN_XND_USER_NAME, and has no fixed-size blobs.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_xlt_add_xnodus_to_devctx_data3(IntPtr devctx_data, IntPtr xnd_net_data, IntPtr xnodus_key_data, ref IN_XND_USER_NAME user_name, IntPtr user_key_data, uint  keep_alive_sec);


        /// <summary>
        /// Variant 4 matches the first variant except that net_protocol is inserted before
        /// keep_alive_sec; because arguments match by position, calling with the first variant's
        /// order would shift every later value.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_xlt_add_xnodus_to_devctx_data4(IntPtr devctx_data, [In] [MarshalAs(UnmanagedType.LPArray, SizeConst = 40)] byte[] addr_port, [In] [MarshalAs(UnmanagedType.LPArray, SizeConst = 512)] byte[] xnodus_key_blob, [In] [MarshalAs(UnmanagedType.LPArray, SizeConst = 64)] byte[] user_data_blob, [In] [MarshalAs(UnmanagedType.LPArray, SizeConst = 128)] byte[] user_data_wrap_key_string, uint  net_protocol, uint  keep_alive_sec, uint  recv_to_msec);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_xlt_apply_date_enc_cmd(SafeHandleDeviceContext xnd_xlt_context, byte[] enc_cmd, uint  enc_cmd_len);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_xlt_bank_freeze(
            SafeHandleDeviceContext xnd_xlt_context, 
            [In] [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1, SizeConst = 32 )] byte[] password,
            uint  bank);

        /// <summary>
        /// xnd_xlt_bank_lock2 below has an identical signature; a 32-byte password, a bank number
        /// and a group_number.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_xlt_bank_lock(
            SafeHandleDeviceContext xnd_xlt_context,
            [In] [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1, SizeConst = 32)] byte[] password, 
            uint bank,
            uint group_number);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_xlt_bank_lock2(
            SafeHandleDeviceContext xnd_xlt_context,
            [In] [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1, SizeConst = 32)] byte[] password,
            uint bank,
            uint group_number);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_xlt_c_close_session(SafeHandleDeviceContext xnd_xlt_context);

        /// <summary>
        /// This password has no size attribute, unlike the 32-byte passwords elsewhere;
        /// p_already_open is a ref uint written by the native side.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_xlt_c_open_session(SafeHandleDeviceContext xnd_xlt_context, byte[] password, ref uint p_already_open);

        /// <summary>
        /// challenge and response carry no length or size attributes, so the caller must size both
        /// arrays without help from the signature.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_xlt_challenge(
            SafeHandleDeviceContext xnd_xlt_context
            , [In] byte[] challenge
            , [Out] byte[] response);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_xlt_config_modules_apply(SafeHandleDeviceContext xnd_xlt_context, byte[] cmd, uint  cmd_len);

        /// <summary>
        /// modules_mask is a 64-bit ulong. cmd is the output array, with cmd_size as its capacity
        /// and p_cmd_len for the reported length; dongle_key has no length argument.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_xlt_config_modules_cmd_wrap(SafeHandleDeviceContext xnd_xlt_context, ulong  modules_mask, byte[] dongle_key, uint  counter, uint  opt_sn, 
            [In] [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1, SizeParamIndex = 4)] byte[] cmd,
            uint  cmd_size, ref uint p_cmd_len);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_xlt_date_enc_retrieve(SafeHandleDeviceContext xnd_xlt_context, byte[] enc_data, uint  enc_data_len, byte[] dongle_key, ref IN_XLT_DATE_INFO_BIS retrieved_data);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_xlt_date_get_challenge(SafeHandleDeviceContext xnd_xlt_context, [Out] byte[] enc_challenge, uint  enc_challenge_size, ref uint p_enc_challenge_len);

        /// <summary>
        /// args and label have no length arguments; label is marked [In], while args has no
        /// attribute and is passed as a pinned array.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_xlt_date_manage(SafeHandleDeviceContext xnd_xlt_context, uint  cmd, uint  device, uint  options, byte[] args, [In] byte[] label);

        /// <summary>
        /// date_log is an [Out] uint[] that should hold at least num_entries elements, and
        /// p_num_entries_retrieved reports how many were filled. Together with
        /// xnd_xlt_date_manage_get_num_log_records, records can be read in pages, e.g.
        /// starting_index 0 with num_entries 50, then 50 with 50.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_xlt_date_manage_get_log_records(SafeHandleDeviceContext xnd_xlt_context, uint  starting_index, uint  num_entries, [Out, MarshalAs(UnmanagedType.LPArray)] uint[] date_log, ref uint p_num_entries_retrieved);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_xlt_date_manage_get_num_log_records(SafeHandleDeviceContext xnd_xlt_context, ref uint p_num_entries);

        /// <summary>
        /// Both arrays are declared as 32 bytes; xnd_xlt_encrypt further down uses the same fixed
        /// in/out layout.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_xlt_decrypt(SafeHandleDeviceContext xnd_xlt_context, 
              [In] [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1, SizeConst = 32)] byte[] ciphertext
            , [Out] [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1, SizeConst = 32)] byte[] plaintext);

        /// <summary>
        /// None of the three arrays has a length argument, so each must be sized for what the
        /// native side reads or writes; xnd_xlt_decrypt_locked_data below has the same shape.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_xlt_decrypt_locked2_data(SafeHandleDeviceContext xnd_xlt_context, [In] byte[] encrypted_data, [In] byte[] dongle_key, [Out] byte[] data);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_xlt_decrypt_locked_data(SafeHandleDeviceContext xnd_xlt_context, [In] byte[] encrypted_data, [In] byte[] dongle_key, [Out] byte[] data);

        /// <summary>
        /// Because the return type is SafeHandleDeviceContext, the marshaler creates a new
        /// SafeHandle instance around the returned pointer. It is a separate object from dev_ctx,
        /// so each one needs its own disposal.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate SafeHandleDeviceContext xnd_xlt_devctx_acquire(SafeHandleDeviceContext dev_ctx);

        /// <summary>
        /// Builds a SafeHandleDeviceContext from a raw devctx_data IntPtr, with device and flags as
        /// plain uints and the status written through p_status.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate SafeHandleDeviceContext xnd_xlt_devctx_create(IntPtr devctx_data, uint  device, uint  flags, ref int p_status);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate IntPtr xnd_xlt_devctx_data_acquire(IntPtr devctx_data);

        /// <summary>
        /// Returns a raw IntPtr, unlike xnd_xlt_devctx_create, which returns a SafeHandle.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate IntPtr xnd_xlt_devctx_data_create(SafeHandleEnv env);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate IntPtr xnd_xlt_devctx_data_from_bytes_create(SafeHandleEnv env, byte[] data, uint  data_len);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_xlt_devctx_data_release(IntPtr devctx_data);

        /// <summary>
        /// As with xnd_net_data_to_bytes_alloc, the result is unmanaged memory of p_len bytes that
        /// the marshaler does not copy or free.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate IntPtr xnd_xlt_devctx_data_to_bytes_alloc(IntPtr device_context_data, ref uint p_len);

        /// <summary>
        /// The index comes back directly as a uint, with no separate status value.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate uint xnd_xlt_devctx_get_device_index(SafeHandleDeviceContext dev_ctx);

        /// <summary>
        /// Takes a raw IntPtr rather than a SafeHandleDeviceContext, so a caller holding the
        /// SafeHandle must supply its underlying pointer.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_xlt_devctx_release(IntPtr dev_ctx);

        /// <summary>
        /// Creates a device context directly from env, a device number and a 32-byte password, with
        /// flags and a p_status output.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate SafeHandleDeviceContext xnd_xlt_devctx_xlight_create(SafeHandleEnv env, uint  device, [In] [MarshalAs(UnmanagedType.LPArray, SizeConst = 32)] byte[] password, uint flags, ref int p_status);

        /// <summary>
        /// Takes the same fixed-size blobs as xnd_xlt_add_xnodus_to_devctx_data but starts from
        /// env, adds flags, and returns the device context as a SafeHandleDeviceContext with its
        /// status in p_status.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate SafeHandleDeviceContext xnd_xlt_devctx_xnodus_create(SafeHandleEnv env, [In] [MarshalAs(UnmanagedType.LPArray, SizeConst = 40)] byte[] addr_port, [In] [MarshalAs(UnmanagedType.LPArray, SizeConst = 512)] byte[] xnodus_key_blob, [In] [MarshalAs(UnmanagedType.LPArray, SizeConst = 64)] byte[] user_data_blob, [In] [MarshalAs(UnmanagedType.LPArray, SizeConst = 128)] byte[] user_data_wrap_key_string, uint  flags, uint  keep_alive_sec, uint  recv_to_msec, ref int p_status);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate SafeHandleDeviceContext xnd_xlt_devctx_xnodus_create2(SafeHandleEnv env, IntPtr xnd_net_data, [In] [MarshalAs(UnmanagedType.LPArray, SizeConst = 512)] byte[] xnodus_key_blob, [In] [MarshalAs(UnmanagedType.LPArray, SizeConst = 64)] byte[] user_data_blob, IntPtr user_data_wrap_key, uint  flags, uint  keep_alive_sec, ref int p_status);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)] 
        public delegate SafeHandleDeviceContext xnd_xlt_devctx_xnodus_create3(SafeHandleEnv env, IntPtr xnd_net_data, IntPtr xnodus_key_data, ref IN_XND_USER_NAME user_name, IntPtr user_key_data, uint  flags, uint  keep_alive_sec, ref int p_status);

        /// <summary>
        /// Like the fourth add variant, net_protocol sits between flags and keep_alive_sec, so the
        /// positional order differs from the first create variant.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate SafeHandleDeviceContext xnd_xlt_devctx_xnodus_create4(SafeHandleEnv env, [In] [MarshalAs(UnmanagedType.LPArray, SizeConst = 40)] byte[] addr_port, [In] [MarshalAs(UnmanagedType.LPArray, SizeConst = 512)] byte[] xnodus_key_blob, [In] [MarshalAs(UnmanagedType.LPArray, SizeConst = 64)] byte[] user_data_blob, [In] [MarshalAs(UnmanagedType.LPArray, SizeConst = 128)] byte[] user_data_wrap_key_string, uint  flags, uint  net_protocol, uint  keep_alive_sec, uint  recv_to_msec, ref int p_status);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_xlt_enc_apply_timer_counter(SafeHandleDeviceContext xnd_xlt_context, byte[] enc_cmd, uint  enc_cmd_len);

        /// <summary>
        /// enc_data is marked [Out] here, while the read_date and read_timer delegates below share
        /// the layout but leave enc_data without an attribute; as pinned byte arrays, all three
        /// still receive native writes directly.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_xlt_enc_read_counters(SafeHandleDeviceContext xnd_xlt_context, [Out] byte[] enc_data, uint  enc_data_size, ref uint p_enc_data_len);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_xlt_enc_read_date(SafeHandleDeviceContext xnd_xlt_context, byte[] enc_data, uint  enc_data_size, ref uint p_enc_data_len);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_xlt_enc_read_timer(SafeHandleDeviceContext xnd_xlt_context, byte[] enc_data, uint  enc_data_size, ref uint p_enc_data_len);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_xlt_encrypt(SafeHandleDeviceContext xnd_xlt_context, 
              [In] [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1, SizeConst = 32)] byte[] plaintext
            , [Out] [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1, SizeConst = 32)] byte[] ciphertext);

        /// <summary>
        /// Takes no parameters; the environment comes back wrapped in a SafeHandleEnv.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate SafeHandleEnv xnd_xlt_env_create();

        /// <summary>
        /// Takes a raw IntPtr, not the SafeHandleEnv that xnd_xlt_env_create returns.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_xlt_env_release(IntPtr env);

        /// <summary>
        /// counter_cmd is an [In] ref, so no changes are copied back; dongle_key has no length, and
        /// the output follows the capacity and reported-length convention.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_xlt_generate_counter_settings(SafeHandleDeviceContext xnd_xlt_context, [In] ref IN_XLT_COUNTER_DATA counter_cmd, byte[] dongle_key, byte[] enc_cmd, uint  enc_cmd_size, ref uint p_enc_cmd_len);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_xlt_generate_date_expiration_cmd(SafeHandleDeviceContext xnd_xlt_context, [In] ref IN_XLT_DATE_SET_EXPIRATION_CMD cmd, byte[] dongle_key, [Out] byte[] enc_cmd, uint  enc_cmd_size, ref uint p_enc_cmd_len);

        /// <summary>
        /// time is a uint passed by value; challenge is paired with challenge_len, and enc_cmd
        /// follows the capacity and reported-length convention.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_xlt_generate_signed_date_cmd(SafeHandleDeviceContext xnd_xlt_context, uint  time, [In] byte[] challenge, uint  challenge_len, byte[] dongle_key, [Out] byte[] enc_cmd, uint  enc_cmd_size, ref uint p_enc_cmd_len);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_xlt_generate_timer_add_settings(SafeHandleDeviceContext xnd_xlt_context, ref IN_XLT_TIMER_ADD_CMD timer_add_cmd, byte[] dongle_key, byte[] enc_cmd, uint  enc_cmd_size, ref uint p_enc_cmd_len);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_xlt_generate_timer_settings(SafeHandleDeviceContext xnd_xlt_context, [In] ref IN_XLT_TIMER_DATA timer_cmd, byte[] dongle_key, byte[] enc_cmd, uint  enc_cmd_size, ref uint p_enc_cmd_len);

        /// <summary>
        /// The type comes back directly as a uint, with no status value.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate uint xnd_xlt_get_devctx_type(SafeHandleDeviceContext dev_ctx);

        /// <summary>
        /// device_name has a capacity argument, but no length is returned.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_xlt_get_device_name(SafeHandleDeviceContext xnd_xlt_context, [Out] byte[] device_name, uint  device_name_size);

        /// <summary>
        /// data is declared as 320 bytes; four ref uint outputs, pbank, pcounter, pserial and
        /// pgroup_number, are filled by the native side.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_xlt_get_info_from_locked_bank(SafeHandleDeviceContext xnd_xlt_context, [In] [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1, SizeConst = 320)] byte[] data, ref uint pbank, ref uint pcounter, ref uint pserial, ref uint pgroup_number);

        }
}
