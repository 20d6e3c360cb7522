/*
 * Declares private static methods inside the internal partial NativeCall class, with parameter
 * lists covering key data, RSA values, device context data, sessions, users, non-volatile and
 * volatile keys, remote commands, and token banks, storage, counters, timers and dates. Every body
 * is the same single statement: it throws XndXltException constructed with -99, and it reads none
 * of its arguments. Because the throw comes first, no ref parameter is assigned, no caller buffer
 * is filled, and no IntPtr or SafeHandleDeviceContext is returned. The methods keep no state and
 * share none, so the order of calls changes nothing, and each call fails the same way.
 */
using System;

namespace IxleNex.XNodus
{
    static internal partial class NativeCall
    {
        /// <summary>
        /// Throws before p_status is touched, so after the exception p_status keeps the value the
        /// caller passed in. key and key_len are not read, so a null key array ends the same way as
        /// a filled one.
        /// </summary>
        static IntPtr dummy_xnd_keydata_create_from_keyinfo(SafeHandleEnv env, uint info_key_type, byte[] key, uint key_len, ref int p_status)
        {
            // Every method here passes the same -99, so the exception's code alone does not tell
            // which of them was reached; only the call site can.
            throw new XndXltException(-99); 
        }

        /// <summary>
        /// p_key_len is not written and no Int32 is returned, because control always leaves through
        /// the throw.
        /// </summary>
        static Int32 dummy_xnd_keydata_get_as_aes_key(IntPtr key_data, byte[] key, uint key_size, ref uint p_key_len)
        {
            throw new XndXltException(-99); 
        }

        /// <summary>
        /// IntPtr.Zero and a live key_data give the same result, since the pointer is never checked
        /// or dereferenced.
        /// </summary>
        static Int32 dummy_xnd_keydata_get_as_formatted_rsa_pub_key(IntPtr key_data, byte[] key, uint key_size, ref uint p_key_len)
        {
            throw new XndXltException(-99); 
        }

        /// <summary>
        /// A key_size of zero, or a key array shorter than key_size, leads to the same exception as
        /// valid arguments, because no argument check runs before the throw.
        /// </summary>
        static Int32 dummy_xnd_keydata_get_as_formatted_rsa_pqe_priv_key(IntPtr key_data, byte[] key, uint key_size, ref uint p_key_len)
        {
            throw new XndXltException(-99); 
        }

        static Int32 dummy_xnd_keydata_get_as_formatted_rsa_xlt_priv_key(IntPtr key_data, byte[] key, uint key_size, ref uint p_key_len)
        {
            throw new XndXltException(-99); 
        }

        /// <summary>
        /// The Int32 return exists only in the signature, so a caller expecting a byte count never
        /// receives one.
        /// </summary>
        static Int32 dummy_xnd_keydata_get_rsa_mod_byte_len(IntPtr key_data)
        {
            throw new XndXltException(-99); 
        }

        static Int32 dummy_xnd_keydata_get_key_len(IntPtr key_data)
        {
            throw new XndXltException(-99); 
        }

        static Int32 dummy_xnd_keydata_get_as_formatted_key(IntPtr key_data, byte[] key, uint key_size, ref uint p_key_len)
        {
            throw new XndXltException(-99); 
        }

        /// <summary>
        /// wrap_key is not inspected, so IntPtr.Zero makes no difference. No memory is allocated
        /// here, so nothing comes back that would need releasing.
        /// </summary>
        static IntPtr dummy_xnd_keydata_allocget_as_blob(IntPtr key_data, IntPtr wrap_key, ref int p_status)
        {
            throw new XndXltException(-99); 
        }

        /// <summary>
        /// key_bit_length and safe are not range-checked. A bit length of 0, or one far above any
        /// usual RSA size, reaches the same throw, and no key data pointer comes back.
        /// </summary>
        static IntPtr dummy_xnd_keydata_rsa_generate_private_create(SafeHandleEnv env, uint key_bit_length, uint safe, ref int p_status)
        {
            throw new XndXltException(-99); 
        }

        /// <summary>
        /// The seven get_*_leb methods from here down to qinv all take key_data, a buffer, its size
        /// and a ref length. None of them copies bytes into buffer or sets p_buffer_len.
        /// </summary>
        static Int32 dummy_xnd_rsa_get_modulus_leb(IntPtr key_data, byte[] buffer, uint buffer_size, ref uint p_buffer_len)
        {
            throw new XndXltException(-99); 
        }

        static Int32 dummy_xnd_rsa_get_pub_exp_leb(IntPtr key_data, byte[] buffer, uint buffer_size, ref uint p_buffer_len)
        {
            throw new XndXltException(-99); 
        }

        static Int32 dummy_xnd_rsa_get_p_leb(IntPtr key_data, byte[] buffer, uint buffer_size, ref uint p_buffer_len)
        {
            throw new XndXltException(-99); 
        }

        static Int32 dummy_xnd_rsa_get_q_leb(IntPtr key_data, byte[] buffer, uint buffer_size, ref uint p_buffer_len)
        {
            throw new XndXltException(-99); 
        }

        static Int32 dummy_xnd_rsa_get_dp_leb(IntPtr key_data, byte[] buffer, uint buffer_size, ref uint p_buffer_len)
        {
            throw new XndXltException(-99); 
        }

        static Int32 dummy_xnd_rsa_get_dq_leb(IntPtr key_data, byte[] buffer, uint buffer_size, ref uint p_buffer_len)
        {
            throw new XndXltException(-99); 
        }

        /// <summary>
        /// Last of the component getters: like the six before it, it leaves the caller's buffer
        /// exactly as it was passed.
        /// </summary>
        static Int32 dummy_xnd_rsa_get_qinv_leb(IntPtr key_data, byte[] buffer, uint buffer_size, ref uint p_buffer_len)
        {
            throw new XndXltException(-99); 
        }

        /// <summary>
        /// str is not filled and p_str_len is not set. A num_buffer_len larger than
        /// num_buffer.Length is not detected before the throw.
        /// </summary>
        static Int32 dummy_xnd_rsa_convert_leb_to_bignum_string(SafeHandleEnv env, byte[] num_buffer, uint num_buffer_len, byte[] str, uint str_size, ref uint p_str_len)
        {
            throw new XndXltException(-99); 
        }

        /// <summary>
        /// str_num is not read at all, and buffer and p_buffer_len stay as passed.
        /// </summary>
        static Int32 dummy_xnd_rsa_convert_bignum_string_to_leb(SafeHandleEnv env, byte[] str_num, byte[] buffer, uint buffer_size, ref uint p_buffer_len)
        {
            throw new XndXltException(-99); 
        }

        /// <summary>
        /// p, q and e each come with their own length, but no length is compared with its array.
        /// The throw comes first, so p_status is left unchanged and no key data pointer is
        /// returned.
        /// </summary>
        static IntPtr dummy_xnd_keydata_rsa_priv_key_create_from_pqe_leb(SafeHandleEnv env, byte[] p, uint p_len, byte[] q, uint q_len, byte[] e, uint e_len, ref int p_status)
        {
            throw new XndXltException(-99); 
        }

        /// <summary>
        /// Like the private-key creator above, it throws before p_status is assigned, whatever
        /// modulus and e hold.
        /// </summary>
        static IntPtr dummy_xnd_keydata_rsa_pub_key_create_from_me_leb(SafeHandleEnv env, byte[] modulus, uint modulus_len, byte[] e, uint e_len, ref int p_status)
        {
            throw new XndXltException(-99); 
        }

        //leb encryption
        static Int32 dummy_xnd_rsa_raw_encrypt_leb(IntPtr key_data, byte[] plaintext, uint plaintext_len, byte[] ciphertext)
        {
            // Nothing is written into ciphertext, whose size is not passed, and plaintext_len is
            // not compared with plaintext.Length before the throw.
            throw new XndXltException(-99); 
        }

        static Int32 dummy_xnd_rsa_raw_decrypt_leb(IntPtr key_data, byte[] ciphertext, uint ciphertext_len, byte[] ret_plaintext)
        {
            // ret_plaintext stays untouched and ciphertext_len is ignored, matching the encrypt
            // method above.
            throw new XndXltException(-99); 
        }

        static Int32 dummy_xnd_rsa_calc_mod_key_leb(IntPtr key_data, byte[] value, uint value_len, byte[] ret_value, uint ret_value_size, ref uint p_ret_value_len)
        {
            // ret_value_size and p_ret_value_len are not used, so even a zero-size ret_value
            // yields the exception rather than any status code.
            throw new XndXltException(-99); 
        }


        //Xnodus ------------------------------------------------
        //Destructors
        static void dummy_xnd_free(byte[] p)
        {
            // Returns void yet still throws. If it is called from a finally block, this exception
            // replaces any exception already in flight.
            throw new XndXltException(-99); 
        }

        /// <summary>
        /// p is not used, so IntPtr.Zero and a live pointer end the same way.
        /// </summary>
        static void dummy_xnd_free_IntPtr(IntPtr p)
        {
            throw new XndXltException(-99); 
        }

        static IntPtr dummy_xnd_keydata_to_bytes_alloc(IntPtr ctx, ref uint p_len)
        {
            // ctx is not serialized, and p_len keeps its incoming value. No buffer is allocated,
            // so there is nothing for a caller to release.
            throw new XndXltException(-99); 
        }

        static IntPtr dummy_xnd_keydata_from_bytes_create(byte[] data, uint data_len)
        {
            // An empty data array, or a data_len of 0, throws the same exception as any other
            // input.
            throw new XndXltException(-99); 
        }

        static Int32 dummy_xnd_rand(SafeHandleEnv env, byte[] buffer, uint buffer_len)
        {
            // buffer is not filled, so after the exception its contents are whatever they were
            // before the call. A buffer_len of 0 is not handled as a special case.
            throw new XndXltException(-99); 
        }

        static IntPtr dummy_xnd_allocget_user_data(SafeHandleEnv env, IntPtr key_data, ref IN_XND_USER_NAME user_name, IntPtr wrap_key, ref int p_status)
        {
            // user_name is passed by ref but not written. env, key_data and wrap_key are not read,
            // and p_status is left as passed.
            throw new XndXltException(-99); 
        }

        static Int32 dummy_xnd_get_user_name_from_user_data_blob(SafeHandleEnv env, byte[] user_data, IntPtr wrap_key, ref IN_XND_USER_NAME user_name)
        {
            // user_name stays as the caller set it, and user_data is not parsed.
            throw new XndXltException(-99); 
        }

        static IntPtr dummy_xnd_create_keydata_from_user_data_blob(SafeHandleEnv env, byte[] user_data, IntPtr wrap_key, ref int p_status)
        {
            throw new XndXltException(-99); 
        }

        static IntPtr dummy_xnd_xlt_devctx_data_create(SafeHandleEnv env)
        {
            // Takes only env and returns IntPtr, but no device context data is built and no
            // pointer is returned.
            throw new XndXltException(-99); 
        }

        static Int32 dummy_xnd_xlt_devctx_data_release(IntPtr devctx_data)
        {
            // Neither release nor acquire below changes any count. Both throw before looking at
            // devctx_data.
            throw new XndXltException(-99); 
        }

        static IntPtr dummy_xnd_xlt_devctx_data_acquire(IntPtr devctx_data)
        {
            throw new XndXltException(-99); 
        }

        static Int32 dummy_xnd_xlt_add_xnodus_to_devctx_data(IntPtr devctx_data, byte[] addr_port, byte[] xnodus_key_blob, byte[] user_data_blob, byte[] user_data_wrap_key_string, UInt32 keep_alive_sec, UInt32 recv_to_msec)
        {
            // The four add_xnodus_to_devctx_data variants differ in how they take address, keys
            // and user data (byte arrays, IntPtr data, or a ref IN_XND_USER_NAME) and in their
            // timeout or protocol values. All four reject every input by throwing.
            throw new XndXltException(-99); 
        }

        static Int32 dummy_xnd_xlt_add_xnodus_to_devctx_data2(IntPtr devctx_data, IntPtr xnd_net_data, byte[] xnodus_key_blob, byte[] user_data_blob, IntPtr user_data_wrap_key, UInt32 keep_alive_sec)
        {
            throw new XndXltException(-99); 
        }

        static Int32 dummy_xnd_xlt_add_xnodus_to_devctx_data3(IntPtr devctx_data, IntPtr xnd_net_data, IntPtr xnodus_key_data, ref IN_XND_USER_NAME user_name, IntPtr user_key_data, UInt32 keep_alive_sec)
        {
            // user_name is passed by ref here and is not modified. A keep_alive_sec of 0 is not
            // treated differently.
            throw new XndXltException(-99); 
        }

        static Int32 dummy_xnd_xlt_add_xnodus_to_devctx_data4(IntPtr devctx_data, byte[] addr_port, byte[] xnodus_key_blob, byte[] user_data_blob, byte[] user_data_wrap_key_string, UInt32 net_protocol, UInt32 keep_alive_sec, UInt32 recv_to_msec)
        {
            // net_protocol is the one argument this variant adds over the first, and it is not
            // validated.
            throw new XndXltException(-99); 
        }

        static Int32 dummy_xnd_xlt_add_xlight_to_devctx_data(IntPtr devctx_data, byte[] password)
        {
            // password is not compared or stored. A null password throws the same XndXltException,
            // not an ArgumentNullException.
            throw new XndXltException(-99); 
        }


        static IntPtr dummy_xnd_xlt_devctx_data_to_bytes_alloc(IntPtr device_context_data, ref UInt32 p_len)
        {
            // p_len is a ref UInt32 that this method never assigns, and no serialized bytes are
            // produced.
            throw new XndXltException(-99); 
        }

        static IntPtr dummy_xnd_xlt_devctx_data_from_bytes_create(SafeHandleEnv env, byte[] data, UInt32 data_len)
        {
            // Unlike the key data counterpart, this one also takes env. data_len is not checked
            // against data.Length.
            throw new XndXltException(-99); 
        }


        static SafeHandleDeviceContext dummy_xnd_xlt_devctx_xnodus_create(SafeHandleEnv env, byte[] addr_port, byte[] xnodus_key_blob, byte[] user_data_blob, byte[] user_data_wrap_key_string, UInt32 flags, UInt32 keep_alive_sec, UInt32 recv_to_msec, ref int p_status)
        {
            // The create methods from here through dummy_xnd_xlt_devctx_create declare
            // SafeHandleDeviceContext as their return type, yet none constructs one. The caller
            // gets no handle, so there is nothing to dispose, and p_status keeps its incoming
            // value.
            throw new XndXltException(-99); 
        }

        static SafeHandleDeviceContext dummy_xnd_xlt_devctx_xnodus_create2(SafeHandleEnv env, IntPtr xnd_net_data, byte[] xnodus_key_blob, byte[] user_data_blob, IntPtr user_data_wrap_key, UInt32 flags, UInt32 keep_alive_sec, ref int p_status)
        {
            throw new XndXltException(-99); 
        }

        static SafeHandleDeviceContext dummy_xnd_xlt_devctx_xnodus_create3(SafeHandleEnv env, IntPtr xnd_net_data, IntPtr xnodus_key_data, ref IN_XND_USER_NAME user_name, IntPtr user_key_data, UInt32 flags, UInt32 keep_alive_sec, ref int p_status)
        {
            // flags and keep_alive_sec are not decoded, so any bit pattern in flags leads to the
            // same exception.
            throw new XndXltException(-99); 
        }

        static SafeHandleDeviceContext dummy_xnd_xlt_devctx_xnodus_create4(SafeHandleEnv env, byte[] addr_port, byte[] xnodus_key_blob, byte[] user_data_blob, byte[] user_data_wrap_key_string, UInt32 flags, UInt32 net_protocol, UInt32 keep_alive_sec, UInt32 recv_to_msec, ref int p_status)
        {
            throw new XndXltException(-99); 
        }

        static SafeHandleDeviceContext dummy_xnd_xlt_devctx_xlight_create(SafeHandleEnv env, UInt32 device, byte[] password, UInt32 flags, ref int p_status)
        {
            // device is not range-checked, so 0 and UInt32.MaxValue behave alike. password is not
            // read.
            throw new XndXltException(-99); 
        }

        static SafeHandleDeviceContext dummy_xnd_xlt_devctx_create(IntPtr devctx_data, UInt32 device, UInt32 flags, ref int p_status)
        {
            // Takes devctx_data instead of env, but devctx_data is never read, so passing
            // IntPtr.Zero does not change the outcome.
            throw new XndXltException(-99); 
        }


        static Int32 dummy_xnd_xlt_devctx_release(IntPtr dev_ctx)
        {
            // Release takes a raw IntPtr, while acquire below takes a SafeHandleDeviceContext.
            // Neither touches its argument.
            throw new XndXltException(-99); 
        }

        static SafeHandleDeviceContext dummy_xnd_xlt_devctx_acquire(SafeHandleDeviceContext dev_ctx)
        {
            // Throws before returning, so the caller receives neither the same handle nor a new
            // one.
            throw new XndXltException(-99); 
        }

        static UInt32 dummy_xnd_xlt_devctx_get_device_index(SafeHandleDeviceContext dev_ctx)
        {
            // No index is ever returned, so a caller cannot get 0 or any other UInt32 from here.
            throw new XndXltException(-99); 
        }

        static Int32 dummy_xnd_xlt_session_open(SafeHandleDeviceContext dev_ctx, byte[] wrap_key_or_password)
        {
            // The three session_open methods take the key as a byte array, a byte array string, or
            // an IntPtr. In each, the key argument is not read, so it is neither checked nor kept.
            throw new XndXltException(-99); 
        }

        static Int32 dummy_xnd_xlt_session_open2(SafeHandleDeviceContext dev_ctx, byte[] wrap_key_string)
        {
            throw new XndXltException(-99); 
        }

        static Int32 dummy_xnd_xlt_session_open3(SafeHandleDeviceContext dev_ctx, IntPtr wrap_key)
        {
            throw new XndXltException(-99); 
        }

        static Int32 dummy_xnd_xlt_session_close(SafeHandleDeviceContext dev_ctx)
        {
            // Close and keep-alive throw as well, and the device handle is not inspected.
            throw new XndXltException(-99); 
        }

        static Int32 dummy_xnd_xlt_session_keep_alive(SafeHandleDeviceContext dev_ctx)
        {
            throw new XndXltException(-99); 
        }

        static UInt32 dummy_xnd_xlt_get_devctx_type(SafeHandleDeviceContext dev_ctx)
        {
            throw new XndXltException(-99); 
        }

        static Int32 dummy_xnd_xlt_is_session_open(SafeHandleDeviceContext dev_ctx)
        {
            // Returns Int32 rather than bool, but since it throws, neither a zero nor a nonzero
            // answer is ever produced.
            throw new XndXltException(-99); 
        }

        static SafeHandleDeviceContext dummy_xnd_module_devctx_create(SafeHandleDeviceContext dev_ctx, UInt32 module_index, ref int p_status)
        {
            // module_index is not compared with any count, and no new SafeHandleDeviceContext is
            // made from dev_ctx.
            throw new XndXltException(-99); 
        }

        static Int32 dummy_xnd_module_devctx_release(SafeHandleDeviceContext dev_ctx)
        {
            throw new XndXltException(-99); 
        }

        static UInt32 dummy_xnd_module_get_index(SafeHandleDeviceContext dev_ctx)
        {
            throw new XndXltException(-99); 
        }


        static Int32 dummy_xnd_get_info(SafeHandleDeviceContext dev_ctx, ref IN_XND_INFO p_xnd_info)
        {
            // p_xnd_info is a ref struct left untouched, so its fields hold whatever the caller
            // put in them.
            throw new XndXltException(-99); 
        }

        static Int32 dummy_xnd_init_device(SafeHandleDeviceContext dev_ctx, byte[] label, byte[] service_key, UInt32 admin_key_type, byte[] admin_key, UInt32 admin_key_len, UInt32 xnodus_key_type, byte[] xnodus_key, UInt32 xnodus_key_len)
        {
            // None of the nine arguments is examined. label, service_key and both key arrays may
            // be null, or may not match their length values, and the same exception follows.
            throw new XndXltException(-99); 
        }

        static Int32 dummy_xnd_virginize(SafeHandleDeviceContext dev_ctx)
        {
            // No device state is changed, because the call fails before dev_ctx is looked at.
            throw new XndXltException(-99); 
        }

        static Int32 dummy_xnd_set_network_param(SafeHandleDeviceContext dev_ctx, ref IN_XND_NET_PARAM net_param)
        {
            // net_param is passed by ref but is neither read nor written.
            throw new XndXltException(-99); 
        }

        static Int32 dummy_xnd_set_visible_info(SafeHandleDeviceContext dev_ctx, UInt32 out_mask, UInt32 in_mask)
        {
            // out_mask and in_mask are not validated, so any bit values throw alike.
            throw new XndXltException(-99); 
        }

        static IntPtr dummy_xnd_get_user_list_start(SafeHandleDeviceContext dev_ctx)
        {
            // start returns no find pointer, and next and finalize below throw without reading
            // xnd_find, so the three form no working sequence.
            throw new XndXltException(-99); 
        }

        static Int32 dummy_xnd_reserved1(SafeHandleDeviceContext dev_ctx, ref IN_XND_USER_FIND2 xnd_user_find)
        {
            // The reserved methods take IN_XND_USER_FIND2 or IN_XND_USER_FIND_IDX2 by ref and
            // leave those structs and user_name untouched.
            throw new XndXltException(-99); 
        }

        static Int32 dummy_xnd_get_user_list_next(IntPtr xnd_find, ref IN_XND_USER_NAME user_name)
        {
            throw new XndXltException(-99); 
        }

        static Int32 dummy_xnd_get_user_list_finalize(IntPtr xnd_find)
        {
            throw new XndXltException(-99); 
        }

        static Int32 dummy_xnd_reserved2(ref IN_XND_USER_FIND2 xnd_find, SafeHandleDeviceContext dev_ctx, ref IN_XND_USER_NAME user_name)
        {
            throw new XndXltException(-99); 
        }

        static Int32 dummy_xnd_reserved3(SafeHandleDeviceContext dev_ctx, ref IN_XND_USER_FIND_IDX2 xnd_user_find)
        {
            throw new XndXltException(-99); 
        }

        static Int32 dummy_xnd_reserved4(ref IN_XND_USER_FIND_IDX2 xnd_find, SafeHandleDeviceContext dev_ctx, ref IN_XND_USER_NAME user_name, ref UInt32 p_user_index)
        {
            // p_user_index keeps its incoming value.
            throw new XndXltException(-99); 
        }

        static Int32 dummy_xnd_get_user_info(SafeHandleDeviceContext dev_ctx, ref IN_XND_USER_NAME user_name, ref IN_XND_USER_INFO p_uinfo)
        {
            // Both user info getters leave p_uinfo as passed, and this one also ignores user_name.
            throw new XndXltException(-99); 
        }

        static Int32 dummy_xnd_get_current_user_info(SafeHandleDeviceContext dev_ctx, ref IN_XND_USER_INFO p_uinfo)
        {
            throw new XndXltException(-99); 
        }

        static Int32 dummy_xnd_create_user(SafeHandleDeviceContext dev_ctx, ref IN_XND_USER_INFO p_uinfo)
        {
            // Create, update and delete below do not read p_uinfo or user_name.
            throw new XndXltException(-99); 
        }

        static Int32 dummy_xnd_update_user(SafeHandleDeviceContext dev_ctx, ref IN_XND_USER_INFO p_uinfo)
        {
            throw new XndXltException(-99); 
        }

        static Int32 dummy_xnd_delete_user(SafeHandleDeviceContext dev_ctx, ref IN_XND_USER_NAME user_name)
        {
            throw new XndXltException(-99); 
        }

        static Int32 dummy_xnd_change_user_key(SafeHandleDeviceContext dev_ctx, ref IN_XND_USER_NAME user_name, UInt32 key_type, byte[] key, UInt32 key_len)
        {
            // key_len is not compared with key.Length, and key_type is not checked against any set
            // of values.
            throw new XndXltException(-99); 
        }

        static Int32 dummy_xnd_start_sbl(SafeHandleDeviceContext dev_ctx)
        {
            throw new XndXltException(-99); 
        }

        static Int32 dummy_xnd_close_all_sessions(SafeHandleDeviceContext dev_ctx)
        {
            throw new XndXltException(-99); 
        }

        static Int32 dummy_xnd_virginize_xlight(SafeHandleDeviceContext dev_ctx, UInt32 xlight_index)
        {
            // xlight_index is not range-checked.
            throw new XndXltException(-99); 
        }

        static Int32 dummy_xnd_non_volatile_key_set(SafeHandleDeviceContext dev_ctx, UInt32 key_type, byte[] key, UInt32 key_len)
        {
            // Set stores nothing, and the encrypt and decrypt methods below leave ciphertext and
            // plaintext as passed.
            throw new XndXltException(-99); 
        }

        static Int32 dummy_xnd_non_volatile_encrypt(SafeHandleDeviceContext dev_ctx, UInt32 key_type, byte[] plaintext, UInt32 plaintext_len, byte[] ciphertext)
        {
            throw new XndXltException(-99); 
        }

        static Int32 dummy_xnd_non_volatile_decrypt(SafeHandleDeviceContext dev_ctx, UInt32 key_type, byte[] ciphertext, UInt32 ciphertext_len, byte[] plaintext)
        {
            throw new XndXltException(-99); 
        }

        static Int32 dummy_xnd_set_permission_mask(SafeHandleDeviceContext dev_ctx, ref IN_XND_USER_NAME user_name, UInt64 mask)
        {
            // mask is a UInt64 that is not validated, so every bit pattern throws the same way.
            throw new XndXltException(-99); 
        }

        static Int32 dummy_xnd_volatile_key_wrap(SafeHandleDeviceContext dev_ctx, byte[] key, UInt32 key_len, byte[] service_key, byte[] wrapped_key_32)
        {
            // wrapped_key_32 is not filled, whatever its length, and key_len is not checked.
            throw new XndXltException(-99); 
        }

        static Int32 dummy_xnd_volatile_key_set(SafeHandleDeviceContext dev_ctx, byte[] wrapped_key)
        {
            throw new XndXltException(-99); 
        }

        static Int32 dummy_xnd_volatile_encrypt(SafeHandleDeviceContext dev_ctx, UInt32 key_byte_len, UInt32 mode_of_operation, byte[] plaintext, UInt32 plaintext_len, byte[] iv_16, UInt32 gcm_aad_len, byte[] ciphertext, UInt32 ciphertext_size, ref UInt32 p_ciphertext_len)
        {
            // The volatile encrypt and decrypt pair take key_byte_len, mode_of_operation, an iv_16
            // array and gcm_aad_len. None of these is validated, the output buffers stay
            // unchanged, and the ref length is not written.
            throw new XndXltException(-99); 
        }

        static Int32 dummy_xnd_volatile_decrypt(SafeHandleDeviceContext dev_ctx, UInt32 key_byte_len, UInt32 mode_of_operation, byte[] ciphertext, UInt32 ciphertext_len, byte[] iv_16, UInt32 gcm_aad_len, byte[] plaintext, UInt32 plaintext_size, ref UInt32 p_plaintext_len)
        {
            throw new XndXltException(-99); 
        }

        static Int32 dummy_xnd_never_use_session_check_prepare(IntPtr key, UInt32 counter_value, byte[] random_data, UInt32 random_data_len, byte[] enc_msg, UInt32 enc_msg_size, ref UInt32 p_enc_msg_len)
        {
            // Unlike its neighbours, this method takes a raw IntPtr key instead of a device
            // handle, but it too throws before counter_value or random_data is used.
            throw new XndXltException(-99); 
        }

        static Int32 dummy_xnd_start_session_check(SafeHandleDeviceContext dev_ctx, UInt32 key_type, byte[] enc_msg, UInt32 enc_msg_len, byte[] dec_msg, UInt32 dec_msg_size, ref UInt32 p_dec_msg_len)
        {
            // Start and continue share one signature, and both leave dec_msg and p_dec_msg_len
            // unchanged.
            throw new XndXltException(-99); 
        }

        static Int32 dummy_xnd_continue_session_check(SafeHandleDeviceContext dev_ctx, UInt32 key_type, byte[] enc_msg, UInt32 enc_msg_len, byte[] dec_msg, UInt32 dec_msg_size, ref UInt32 p_dec_msg_len)
        {
            throw new XndXltException(-99); 
        }

        static Int32 dummy_xnd_get_true_random(SafeHandleDeviceContext dev_ctx, byte[] random, UInt32 len)
        {
            // random is not filled, and a len of 0 is not handled as a special case.
            throw new XndXltException(-99); 
        }

        static Int32 dummy_xnd_remote_cmd_start_sbl(SafeHandleDeviceContext dev_ctx, ref IN_REMOTE_SBL_CMD remote_sbl_cmd, byte[] enc_cmd, UInt32 enc_cmd_size, ref UInt32 p_enc_cmd_len)
        {
            // remote_sbl_cmd is not read, and enc_cmd and p_enc_cmd_len stay as passed.
            throw new XndXltException(-99); 
        }

        static Int32 dummy_xnd_remote_resp_start_sbl(SafeHandleDeviceContext dev_ctx, byte[] enc_resp, UInt32 enc_resp_len, ref IN_REMOTE_SBL_RESP p_resp)
        {
            // p_resp is not written, and enc_resp is not read.
            throw new XndXltException(-99); 
        }

        static IntPtr dummy_xnd_apply_remote_command(SafeHandleDeviceContext dev_ctx, byte[] send_buf, UInt32 send_len, UInt32 recv_timeout_ms, ref UInt32 p_recv_len, ref int p_ret_status)
        {
            // Neither p_recv_len nor p_ret_status is set, and no receive buffer is allocated, so
            // there is nothing to free afterward.
            throw new XndXltException(-99); 
        }

        //Everything below is for XLight Token, for legacy reason
        //XLT



        static SafeHandleDeviceContext dummy_xnd_xlt_locate(SafeHandleEnv env, byte[] label, ref int p_status)
        {
            // label is not matched against anything. No SafeHandleDeviceContext is returned, and
            // p_status is left as passed.
            throw new XndXltException(-99); 
        }

        static Int32 dummy_xnd_xlt_getinfo(SafeHandleDeviceContext xnd_xlt_context, ref UInt32 pversion, ref UInt32 pmodel, ref UInt32 pflags, ref UInt32 pserial, byte[] label)
        {
            // The four UInt32 refs and label stay unchanged, so a caller reading pversion or
            // pserial after catching the exception sees its own initial values.
            throw new XndXltException(-99); 
        }

        static Int32 dummy_xnd_xlt_setup(SafeHandleDeviceContext xnd_xlt_context, byte[] label, byte[] password, byte[] dongle_key, byte[] cr_key)
        {
            // label, password and both keys are not read.
            throw new XndXltException(-99); 
        }

        static Int32 dummy_xnd_xlt_write(SafeHandleDeviceContext xnd_xlt_context, byte[] password, UInt32 bank, byte[] data)
        {
            // bank is not range-checked. Write and read both throw before data is touched, so read
            // leaves data unchanged.
            throw new XndXltException(-99); 
        }

        static Int32 dummy_xnd_xlt_read(SafeHandleDeviceContext xnd_xlt_context, byte[] password, UInt32 bank, byte[] data)
        {
            throw new XndXltException(-99); 
        }

        static Int32 dummy_xnd_xlt_bank_lock(SafeHandleDeviceContext xnd_xlt_context, byte[] password, UInt32 bank, UInt32 group_number)
        {
            // Both bank_lock variants take the same parameters and behave the same here, and
            // group_number is not checked.
            throw new XndXltException(-99); 
        }

        static Int32 dummy_xnd_xlt_bank_lock2(SafeHandleDeviceContext xnd_xlt_context, byte[] password, UInt32 bank, UInt32 group_number)
        {
            throw new XndXltException(-99); 
        }

        static Int32 dummy_xnd_xlt_bank_freeze(SafeHandleDeviceContext xnd_xlt_context, byte[] password, UInt32 bank)
        {
            throw new XndXltException(-99); 
        }

        static Int32 dummy_xnd_xlt_encrypt(SafeHandleDeviceContext xnd_xlt_context, byte[] plaintext, byte[] ciphertext)
        {
            // Neither plaintext nor ciphertext has a length argument, and nothing is copied
            // between them.
            throw new XndXltException(-99); 
        }

        static Int32 dummy_xnd_xlt_decrypt(SafeHandleDeviceContext xnd_xlt_context, byte[] ciphertext, byte[] plaintext)
        {
            throw new XndXltException(-99); 
        }

        static Int32 dummy_xnd_xlt_challenge(SafeHandleDeviceContext xnd_xlt_context, byte[] challenge, byte[] response)
        {
            // response is not filled from challenge.
            throw new XndXltException(-99); 
        }

        static Int32 dummy_xnd_xlt_session_set_key(SafeHandleDeviceContext xnd_xlt_context, UInt32 key_index, byte[] wrapped_key)
        {
            // key_index is not range-checked in set_key, session_encrypt or session_decrypt, and
            // no wrapped key is kept between calls, so set_key has no effect on the later two.
            throw new XndXltException(-99); 
        }

        static Int32 dummy_xnd_xlt_session_encrypt(SafeHandleDeviceContext xnd_xlt_context, UInt32 key_index, byte[] plaintext, byte[] ciphertext)
        {
            throw new XndXltException(-99); 
        }

        static Int32 dummy_xnd_xlt_session_decrypt(SafeHandleDeviceContext xnd_xlt_context, UInt32 key_index, byte[] ciphertext, byte[] plaintext)
        {
            throw new XndXltException(-99); 
        }

        static Int32 dummy_xnd_xlt_session_wrap_key(SafeHandleDeviceContext xnd_xlt_context, byte[] key, byte[] dongle_key, byte[] wrapped_key)
        {
            // wrapped_key is not written.
            throw new XndXltException(-99); 
        }

        //RSA
        static Int32 dummy_xnd_xlt_rsa_generate_key(SafeHandleDeviceContext xnd_xlt_context, UInt32 bit_size, byte[] private_key, UInt32 private_key_size, ref UInt32 p_private_key_len, byte[] public_key, UInt32 public_key_size, ref UInt32 p_public_key_len)
        {
            // Both the private_key and public_key buffers stay unchanged, both ref lengths keep
            // their incoming values, and bit_size is not validated.
            throw new XndXltException(-99); 
        }

        static Int32 dummy_xnd_xlt_rsa_wrap_privkey(SafeHandleDeviceContext xnd_xlt_context, byte[] private_key, UInt32 private_key_length, byte[] dongle_key, byte[] wrapped_key, UInt32 wrapped_key_len)
        {
            // In this method and the _sn variant below, wrapped_key_len is a plain UInt32, not a
            // ref, and wrapped_key is left unchanged.
            throw new XndXltException(-99); 
        }

        static Int32 dummy_xnd_xlt_rsa_wrap_privkey_sn(SafeHandleDeviceContext xnd_xlt_context, byte[] private_key, UInt32 private_key_length, byte[] dongle_key, UInt32 sn, byte[] wrapped_key, UInt32 wrapped_key_len)
        {
            throw new XndXltException(-99); 
        }

        static Int32 dummy_xnd_xlt_rsa_set_privkey(SafeHandleDeviceContext xnd_xlt_context, byte[] wrapped_key, UInt32 wrapped_key_length)
        {
            throw new XndXltException(-99); 
        }

        static Int32 dummy_xnd_xlt_never_use_this_rsa_encrypt(SafeHandleDeviceContext xnd_xlt_context, byte[] public_key, UInt32 public_key_len, byte[] plaintext, UInt32 plaintext_ciphertext_length, byte[] ciphertext)
        {
            // The key array is not read, so its contents play no role in the exception, and
            // ciphertext stays as passed.
            throw new XndXltException(-99); 
        }

        static Int32 dummy_xnd_xlt_never_use_this_rsa_sw_decrypt(SafeHandleDeviceContext xnd_xlt_context, byte[] private_key, UInt32 private_key_len, byte[] ciphertext, UInt32 ciphertext_plaintext_length, byte[] plaintext)
        {
            throw new XndXltException(-99); 
        }

        static Int32 dummy_xnd_xlt_rsa_decrypt(SafeHandleDeviceContext xnd_xlt_context, byte[] ciphertext, UInt32 ciphertext_plaintext_length, byte[] plaintext)
        {
            throw new XndXltException(-99); 
        }




        static Int32 dummy_xnd_xlt_write_locked(SafeHandleDeviceContext xnd_xlt_context, UInt32 bank, byte[] data)
        {
            // Unlike the plain read and write pair above, these locked versions take no password.
            // bank and data are ignored.
            throw new XndXltException(-99); 
        }

        static Int32 dummy_xnd_xlt_read_locked(SafeHandleDeviceContext xnd_xlt_context, UInt32 bank, byte[] data)
        {
            throw new XndXltException(-99); 
        }

        static Int32 dummy_xnd_xlt_set_write_locked_serial_check(SafeHandleDeviceContext xnd_xlt_context, byte[] data, UInt32 bank, UInt32 new_counter, UInt32 serial, byte[] dongle_key, byte[] encryted_data)
        {
            // The four set_write_locked methods differ only in serial versus group_number and in
            // the 2 suffix. encryted_data is not filled, and new_counter is not compared with
            // anything.
            throw new XndXltException(-99); 
        }

        static Int32 dummy_xnd_xlt_set_write_locked_group_check(SafeHandleDeviceContext xnd_xlt_context, byte[] data, UInt32 bank, UInt32 new_counter, UInt32 group_number, byte[] dongle_key, byte[] encryted_data)
        {
            throw new XndXltException(-99); 
        }

        static Int32 dummy_xnd_xlt_set_write_locked2_serial_check(SafeHandleDeviceContext xnd_xlt_context, byte[] data, UInt32 bank, UInt32 new_counter, UInt32 serial, byte[] dongle_key, byte[] encryted_data)
        {
            throw new XndXltException(-99); 
        }

        static Int32 dummy_xnd_xlt_set_write_locked2_group_check(SafeHandleDeviceContext xnd_xlt_context, byte[] data, UInt32 bank, UInt32 new_counter, UInt32 group_number, byte[] dongle_key, byte[] encryted_data)
        {
            throw new XndXltException(-99); 
        }

        static Int32 dummy_xnd_xlt_decrypt_locked_data(SafeHandleDeviceContext xnd_xlt_context, byte[] encrypted_data, byte[] dongle_key, byte[] data)
        {
            // Neither locked data decrypt method writes to data.
            throw new XndXltException(-99); 
        }

        static Int32 dummy_xnd_xlt_decrypt_locked2_data(SafeHandleDeviceContext xnd_xlt_context, byte[] encrypted_data, byte[] dongle_key, byte[] data)
        {
            throw new XndXltException(-99); 
        }

        static Int32 dummy_xnd_xlt_get_info_from_locked_bank(SafeHandleDeviceContext xnd_xlt_context, byte[] data, ref UInt32 pbank, ref UInt32 pcounter, ref UInt32 pserial, ref UInt32 pgroup_number)
        {
            // All four ref outputs keep their incoming values.
            throw new XndXltException(-99); 
        }

        static Int32 dummy_xnd_xlt_virg_demo(SafeHandleDeviceContext xnd_xlt_context)
        {
            throw new XndXltException(-99); 
        }

        static Int32 dummy_xnd_xlt_setserial(SafeHandleDeviceContext xnd_xlt_context, UInt32 sn)
        {
            // sn is not range-checked.
            throw new XndXltException(-99); 
        }

        static Int32 dummy_xnd_xlt_storage_get_mem_size(SafeHandleDeviceContext xnd_xlt_context, ref UInt32 p_mem_size_in_blocks, ref UInt32 p_enc_mem_size_in_blocks)
        {
            // Both block counts stay as passed, so a caller gets no memory size back.
            throw new XndXltException(-99); 
        }

        static Int32 dummy_xnd_xlt_storage_set(SafeHandleDeviceContext xnd_xlt_context, UInt32 locked_mem_size_in_blocks, byte[] dongle_key, byte[] disk_password)
        {
            // locked_mem_size_in_blocks is not compared with any size, and disk_password is not
            // read.
            throw new XndXltException(-99); 
        }

        static Int32 dummy_xnd_xlt_storage_unlock(SafeHandleDeviceContext xnd_xlt_context, byte[] disk_password)
        {
            // Unlock, read-only unlock and lock all ignore disk_password.
            throw new XndXltException(-99); 
        }

        static Int32 dummy_xnd_xlt_storage_unlock_ro(SafeHandleDeviceContext xnd_xlt_context, byte[] disk_password)
        {
            throw new XndXltException(-99); 
        }

        static Int32 dummy_xnd_xlt_storage_lock(SafeHandleDeviceContext xnd_xlt_context, byte[] disk_password)
        {
            throw new XndXltException(-99); 
        }

        static Int32 dummy_xnd_xlt_reserved(SafeHandleDeviceContext xnd_xlt_context, byte[] direct_cmd, UInt32 direct_cmd_len, byte[] direct_resp, UInt32 direct_resp_size)
        {
            // direct_resp is not filled, and neither direct_cmd_len nor oxy_pre_cmd_len is checked
            // against its array.
            throw new XndXltException(-99); 
        }

        static Int32 dummy_xnd_xlt_reserved2(SafeHandleDeviceContext xnd_xlt_context, byte[] dongle_key, UInt32 serial, byte[] oxy_pre_cmd, UInt32 oxy_pre_cmd_len, byte[] direct_resp, UInt32 direct_resp_size)
        {
            throw new XndXltException(-99); 
        }

        static Int32 dummy_xnd_xlt_xlightsd_switch_to_nondemo(SafeHandleDeviceContext xnd_xlt_context)
        {
            throw new XndXltException(-99); 
        }

        static Int32 dummy_xnd_xlt_get_device_name(SafeHandleDeviceContext xnd_xlt_context, byte[] device_name, UInt32 device_name_size)
        {
            // device_name is not written, whatever device_name_size says.
            throw new XndXltException(-99); 
        }

        static Int32 dummy_xnd_xlt_update_get_counter(SafeHandleDeviceContext xnd_xlt_context, UInt32 counter, UInt32 sub_value, ref UInt32 p_new_value)
        {
            // sub_value is not used, and p_new_value keeps its incoming value.
            throw new XndXltException(-99); 
        }

        static Int32 dummy_xnd_xlt_get_timer(SafeHandleDeviceContext xnd_xlt_context, ref UInt32 p_value)
        {
            throw new XndXltException(-99); 
        }

        static Int32 dummy_xnd_xlt_generate_counter_settings(SafeHandleDeviceContext xnd_xlt_context, ref IN_XLT_COUNTER_DATA counter_cmd, byte[] dongle_key, byte[] enc_cmd, UInt32 enc_cmd_size, ref UInt32 p_enc_cmd_len)
        {
            // The generate_*_settings methods read neither the ref command struct nor dongle_key,
            // and they leave enc_cmd and p_enc_cmd_len unchanged.
            throw new XndXltException(-99); 
        }

        static Int32 dummy_xnd_xlt_enc_apply_timer_counter(SafeHandleDeviceContext xnd_xlt_context, byte[] enc_cmd, UInt32 enc_cmd_len)
        {
            // enc_cmd is not read.
            throw new XndXltException(-99); 
        }

        static Int32 dummy_xnd_xlt_enc_read_counters(SafeHandleDeviceContext xnd_xlt_context, byte[] enc_data, UInt32 enc_data_size, ref UInt32 p_enc_data_len)
        {
            // The enc_read methods leave enc_data and p_enc_data_len as passed.
            throw new XndXltException(-99); 
        }

        static Int32 dummy_xnd_xlt_generate_timer_settings(SafeHandleDeviceContext xnd_xlt_context, ref IN_XLT_TIMER_DATA timer_cmd, byte[] dongle_key, byte[] enc_cmd, UInt32 enc_cmd_size, ref UInt32 p_enc_cmd_len)
        {
            throw new XndXltException(-99); 
        }

        static Int32 dummy_xnd_xlt_generate_timer_add_settings(SafeHandleDeviceContext xnd_xlt_context, ref IN_XLT_TIMER_ADD_CMD timer_add_cmd, byte[] dongle_key, byte[] enc_cmd, UInt32 enc_cmd_size, ref UInt32 p_enc_cmd_len)
        {
            throw new XndXltException(-99); 
        }

        static Int32 dummy_xnd_xlt_enc_read_timer(SafeHandleDeviceContext xnd_xlt_context, byte[] enc_data, UInt32 enc_data_size, ref UInt32 p_enc_data_len)
        {
            throw new XndXltException(-99); 
        }

        static Int32 dummy_xnd_xlt_timer_counters_retrieve(SafeHandleDeviceContext xnd_xlt_context, byte[] enc_data, UInt32 enc_data_len, byte[] dongle_key, ref IN_XLT_TIMER_COUNTER_INFO_BIS retrieved_data)
        {
            // retrieved_data, an IN_XLT_TIMER_COUNTER_INFO_BIS, is not filled.
            throw new XndXltException(-99); 
        }

        static Int32 dummy_xnd_xlt_enc_read_date(SafeHandleDeviceContext xnd_xlt_context, byte[] enc_data, UInt32 enc_data_size, ref UInt32 p_enc_data_len)
        {
            throw new XndXltException(-99); 
        }

        static Int32 dummy_xnd_xlt_read_date(SafeHandleDeviceContext xnd_xlt_context, ref IN_XLT_DATE_DATA date_info)
        {
            // date_info stays as passed.
            throw new XndXltException(-99); 
        }

        static Int32 dummy_xnd_xlt_set_date(SafeHandleDeviceContext xnd_xlt_context, UInt32 time)
        {
            // time is not range-checked, and this last method fails the same way as the first.
            throw new XndXltException(-99); 
        }
    }
}
