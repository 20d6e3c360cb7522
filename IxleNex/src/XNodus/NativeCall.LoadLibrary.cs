/*
 * Loads a native module from a given path and binds its exported entry points to typed managed
 * delegates held in static fields of NativeCall. LoadLibrary works in three strict phases: look up
 * every export by name into a local pointer, test all of those pointers in one condition, and only
 * then turn each pointer into a delegate and raise m_ref_valid. The state it shares with the rest
 * of the partial class is m_pDll (the module handle), m_ref_valid, and the m_ delegate fields. A
 * missing module or any missing export yields -1, and a finally block then frees whatever module
 * this call loaded.
 */
using System;
using System.Runtime.InteropServices;

namespace IxleNex.XNodus
{
	static partial class NativeCall
	{
		/// <summary>
		/// Load library and resolve all exported functions.
		/// </summary>
		private static int LoadLibrary(string pathname)
		{
			// retval is both the result and the signal the finally block reads. It stays 0 on the
			// success path and becomes -1 on either failure, so any early return must set it
			// first, or the module would be kept loaded.
			int retval = 0;
			// Clearing the handle first means that from here on m_pDll holds either zero or a
			// module obtained by this call. The cleanup at the end relies on that.
			m_pDll = IntPtr.Zero;
			// The flag is dropped before any work is done, so it reads false while loading is
			// under way and after every failure. It is raised again only at the very end, once
			// every delegate field has been assigned.
			m_ref_valid = false;

			// There is no catch. Exceptions from the native helpers or from delegate creation
			// reach the caller unchanged, while the finally below still runs on every exit,
			// including both early returns.
			try
			{
				// The path is passed to the native loader exactly as given. A zero handle is the
				// only failure signal the code looks at, so no reason for a failed load is
				// reported beyond the -1 result.
				m_pDll = NativeMethods.LoadLibrary(pathname);
				// Example: a path naming a file that does not exist gives a zero handle. This
				// branch sets retval to -1, and the finally block sees m_pDll still zero and skips
				// FreeLibrary.
				if (m_pDll == IntPtr.Zero)
				{
					// The same -1 is used further down for a missing export, so callers cannot
					// tell from the return value alone whether the module or one of its entry
					// points was absent.
					retval = -1;
					// Returning here skips every lookup. None of the m_ delegate fields is touched
					// by this call, and m_ref_valid stays false.
					return retval;
				}

				// Resolve all exported functions.
				IntPtr fn_xlt_getinfo = NativeMethods.GetProcAddress(m_pDll, "xlt_getinfo");
				// Each lookup asks the loaded module for one export by its exact name and stores
				// the raw address in a local. Nothing is checked yet, so a missing name just
				// leaves a zero here and the remaining lookups still run.
				IntPtr fn_xlt_setup = NativeMethods.GetProcAddress(m_pDll, "xlt_setup");
				IntPtr fn_xlt_locate = NativeMethods.GetProcAddress(m_pDll, "xlt_locate");
				IntPtr fn_xlt_write = NativeMethods.GetProcAddress(m_pDll, "xlt_write");
				IntPtr fn_xlt_read = NativeMethods.GetProcAddress(m_pDll, "xlt_read");
				// The lookups, the big condition and the delegate assignments below are written in
				// matching sequence, which makes the three long lists easy to compare side by
				// side. The sequence itself has no effect on the outcome, since every pointer is
				// gathered before any is tested.
				IntPtr fn_xlt_bank_freeze = NativeMethods.GetProcAddress(m_pDll, "xlt_bank_freeze");
				IntPtr fn_xlt_encrypt = NativeMethods.GetProcAddress(m_pDll, "xlt_encrypt");
				IntPtr fn_xlt_decrypt = NativeMethods.GetProcAddress(m_pDll, "xlt_decrypt");
				IntPtr fn_xlt_challenge = NativeMethods.GetProcAddress(m_pDll, "xlt_challenge");
				// Adding an entry point takes matching edits in three places in this method: a
				// lookup in this section, a term in the condition, and a delegate creation. It
				// also needs a delegate type and an m_ field of that type. Leaving out the
				// condition term would let a zero address reach delegate creation.
				IntPtr fn_xlt_bank_lock = NativeMethods.GetProcAddress(m_pDll, "xlt_bank_lock");
				IntPtr fn_xlt_write_locked = NativeMethods.GetProcAddress(m_pDll, "xlt_write_locked");
				IntPtr fn_xlt_read_locked = NativeMethods.GetProcAddress(m_pDll, "xlt_read_locked");
				// The locked and locked2 families, with their serial and group checks, are looked
				// up as separate exports. A module that publishes only one generation of these
				// calls fails the whole load, because every name here is tested in the condition
				// below.
				IntPtr fn_xlt_set_write_locked_serial_check = NativeMethods.GetProcAddress(m_pDll, "xlt_set_write_locked_serial_check");
				IntPtr fn_xlt_set_write_locked_group_check = NativeMethods.GetProcAddress(m_pDll, "xlt_set_write_locked_group_check");
				IntPtr fn_xlt_decrypt_locked_data = NativeMethods.GetProcAddress(m_pDll, "xlt_decrypt_locked_data");
				IntPtr fn_xlt_get_info_from_locked_bank = NativeMethods.GetProcAddress(m_pDll, "xlt_get_info_from_locked_bank");
				// Like every other name in these lists, this one is required. No export is
				// optional, so the module must publish the complete set for LoadLibrary to return
				// 0.
				IntPtr fn_xlt_virg_demo = NativeMethods.GetProcAddress(m_pDll, "xlt_virg_demo");
				// xlt_bank_lock2 and the other names ending in 2 are unrelated to their unnumbered
				// neighbours as far as this code is concerned. Each gets its own pointer, its own
				// test and its own delegate type.
				IntPtr fn_xlt_bank_lock2 = NativeMethods.GetProcAddress(m_pDll, "xlt_bank_lock2");
				IntPtr fn_xlt_set_write_locked2_serial_check = NativeMethods.GetProcAddress(m_pDll, "xlt_set_write_locked2_serial_check");
				IntPtr fn_xlt_set_write_locked2_group_check = NativeMethods.GetProcAddress(m_pDll, "xlt_set_write_locked2_group_check");
				IntPtr fn_xlt_decrypt_locked2_data = NativeMethods.GetProcAddress(m_pDll, "xlt_decrypt_locked2_data");

				// The blank line above only groups the source. xlt_init and xlt_close are resolved
				// and tested exactly like the entries before them. This method never invokes them
				// or any other export; it only binds them, so any native start-up or shutdown is
				// left to whoever calls the delegates.
				IntPtr fn_xlt_init = NativeMethods.GetProcAddress(m_pDll, "xlt_init");
				IntPtr fn_xlt_close = NativeMethods.GetProcAddress(m_pDll, "xlt_close");
				// The session key, encrypt, decrypt and wrap exports are gathered here as plain
				// addresses. Their parameter layouts live only in the delegate types they are
				// later cast to, so nothing in this section can detect a signature change in the
				// module.
				IntPtr fn_xlt_session_set_key = NativeMethods.GetProcAddress(m_pDll, "xlt_session_set_key");
				IntPtr fn_xlt_session_encrypt = NativeMethods.GetProcAddress(m_pDll, "xlt_session_encrypt");
				IntPtr fn_xlt_session_decrypt = NativeMethods.GetProcAddress(m_pDll, "xlt_session_decrypt");
				IntPtr fn_xlt_session_wrap_key = NativeMethods.GetProcAddress(m_pDll, "xlt_session_wrap_key");
				// The RSA key generation, wrapping and private-key setting entries follow. Their
				// order here carries no meaning beyond keeping the lists aligned.
				IntPtr fn_xlt_rsa_generate_key = NativeMethods.GetProcAddress(m_pDll, "xlt_rsa_generate_key");
				IntPtr fn_xlt_rsa_wrap_privkey = NativeMethods.GetProcAddress(m_pDll, "xlt_rsa_wrap_privkey");
				IntPtr fn_xlt_rsa_wrap_privkey_sn = NativeMethods.GetProcAddress(m_pDll, "xlt_rsa_wrap_privkey_sn");
				IntPtr fn_xlt_rsa_set_privkey = NativeMethods.GetProcAddress(m_pDll, "xlt_rsa_set_privkey");
				// Entries whose names say never_use are resolved, tested and bound exactly like
				// the rest. This method gives them no special handling, and a module missing them
				// is rejected like any other.
				IntPtr fn_xlt_never_use_this_rsa_encrypt = NativeMethods.GetProcAddress(m_pDll, "xlt_never_use_this_rsa_encrypt");
				IntPtr fn_xlt_never_use_this_rsa_sw_decrypt = NativeMethods.GetProcAddress(m_pDll, "xlt_never_use_this_rsa_sw_decrypt");
				IntPtr fn_xlt_rsa_decrypt = NativeMethods.GetProcAddress(m_pDll, "xlt_rsa_decrypt");
				// The five xlt_storage exports are looked up next. Read-only and read-write unlock
				// are distinct names, so both must be present.
				IntPtr fn_xlt_storage_get_mem_size = NativeMethods.GetProcAddress(m_pDll, "xlt_storage_get_mem_size");
				IntPtr fn_xlt_storage_set = NativeMethods.GetProcAddress(m_pDll, "xlt_storage_set");
				IntPtr fn_xlt_storage_unlock = NativeMethods.GetProcAddress(m_pDll, "xlt_storage_unlock");
				IntPtr fn_xlt_storage_unlock_ro = NativeMethods.GetProcAddress(m_pDll, "xlt_storage_unlock_ro");
				IntPtr fn_xlt_storage_lock = NativeMethods.GetProcAddress(m_pDll, "xlt_storage_lock");
				// The counter and timer exports come next, including the separate settings
				// generators and the enc_ readers. Each is its own address and each is required.
				IntPtr fn_xlt_update_get_counter = NativeMethods.GetProcAddress(m_pDll, "xlt_update_get_counter");
				IntPtr fn_xlt_get_timer = NativeMethods.GetProcAddress(m_pDll, "xlt_get_timer");
				IntPtr fn_xlt_generate_counter_settings = NativeMethods.GetProcAddress(m_pDll, "xlt_generate_counter_settings");
				IntPtr fn_xlt_generate_timer_settings = NativeMethods.GetProcAddress(m_pDll, "xlt_generate_timer_settings");
				IntPtr fn_xlt_generate_timer_add_settings = NativeMethods.GetProcAddress(m_pDll, "xlt_generate_timer_add_settings");
				IntPtr fn_xlt_enc_apply_timer_counter = NativeMethods.GetProcAddress(m_pDll, "xlt_enc_apply_timer_counter");
				IntPtr fn_xlt_enc_read_counters = NativeMethods.GetProcAddress(m_pDll, "xlt_enc_read_counters");
				IntPtr fn_xlt_enc_read_timer = NativeMethods.GetProcAddress(m_pDll, "xlt_enc_read_timer");
				IntPtr fn_xlt_timer_counters_retrieve = NativeMethods.GetProcAddress(m_pDll, "xlt_timer_counters_retrieve");
				// The date-related exports follow. Both the enc_ and plain read_date forms are
				// looked up, and each is treated as independent.
				IntPtr fn_xlt_enc_read_date = NativeMethods.GetProcAddress(m_pDll, "xlt_enc_read_date");
				IntPtr fn_xlt_read_date = NativeMethods.GetProcAddress(m_pDll, "xlt_read_date");
				IntPtr fn_xlt_set_date = NativeMethods.GetProcAddress(m_pDll, "xlt_set_date");
				IntPtr fn_xlt_date_get_challenge = NativeMethods.GetProcAddress(m_pDll, "xlt_date_get_challenge");
				IntPtr fn_xlt_generate_date_expiration_cmd = NativeMethods.GetProcAddress(m_pDll, "xlt_generate_date_expiration_cmd");
				IntPtr fn_xlt_generate_signed_date_cmd = NativeMethods.GetProcAddress(m_pDll, "xlt_generate_signed_date_cmd");
				IntPtr fn_xlt_apply_date_enc_cmd = NativeMethods.GetProcAddress(m_pDll, "xlt_apply_date_enc_cmd");
				IntPtr fn_xlt_date_enc_retrieve = NativeMethods.GetProcAddress(m_pDll, "xlt_date_enc_retrieve");
				// xlt_date_manage and its two log-record helpers close the xlt_ group. From here
				// the condition and delegate lists switch to the xnd_ names in the same sequence.
				IntPtr fn_xlt_date_manage = NativeMethods.GetProcAddress(m_pDll, "xlt_date_manage");
				IntPtr fn_xlt_date_manage_get_num_log_records = NativeMethods.GetProcAddress(m_pDll, "xlt_date_manage_get_num_log_records");
				IntPtr fn_xlt_date_manage_get_log_records = NativeMethods.GetProcAddress(m_pDll, "xlt_date_manage_get_log_records");

				// From here the names carry the xnd_ prefix. They come from the same handle as the
				// xlt_ entries above, so both sets must live in one module and are accepted or
				// rejected together.
				IntPtr fn_xnd_xlt_init = NativeMethods.GetProcAddress(m_pDll, "xnd_xlt_init");
				IntPtr fn_xnd_xlt_env_create = NativeMethods.GetProcAddress(m_pDll, "xnd_xlt_env_create");
				IntPtr fn_xnd_xlt_env_release = NativeMethods.GetProcAddress(m_pDll, "xnd_xlt_env_release");
				// The device_find entries are looked up as independent exports. Any required
				// calling sequence between create, next, stop and finalize belongs to the native
				// side and is not enforced here.
				IntPtr fn_xnd_device_find_create = NativeMethods.GetProcAddress(m_pDll, "xnd_device_find_create");
				IntPtr fn_xnd_device_find_create2 = NativeMethods.GetProcAddress(m_pDll, "xnd_device_find_create2");
				IntPtr fn_xnd_device_find_next = NativeMethods.GetProcAddress(m_pDll, "xnd_device_find_next");
				IntPtr fn_xnd_device_find_stop = NativeMethods.GetProcAddress(m_pDll, "xnd_device_find_stop");
				IntPtr fn_xnd_device_find_finalize = NativeMethods.GetProcAddress(m_pDll, "xnd_device_find_finalize");
				// The net_data constructors are resolved next, one export per way of building the
				// data. Each gets its own delegate field, so callers pick the constructor by field
				// rather than by a parameter.
				IntPtr fn_xnd_net_data_create_from_addr_port = NativeMethods.GetProcAddress(m_pDll, "xnd_net_data_create_from_addr_port");
				IntPtr fn_xnd_net_data_create_resolving_addr_port = NativeMethods.GetProcAddress(m_pDll, "xnd_net_data_create_resolving_addr_port");
				IntPtr fn_xnd_net_data_create_local_search = NativeMethods.GetProcAddress(m_pDll, "xnd_net_data_create_local_search");
				IntPtr fn_xnd_net_data_create_resolving_local_search = NativeMethods.GetProcAddress(m_pDll, "xnd_net_data_create_resolving_local_search");
				IntPtr fn_xnd_net_data_create_from_sock_addr = NativeMethods.GetProcAddress(m_pDll, "xnd_net_data_create_from_sock_addr");
				// Acquire and release pairs for net_data, and later for keydata and devctx, are
				// resolved here. This method keeps no reference counts itself; it only makes both
				// halves of each pair available.
				IntPtr fn_xnd_net_data_acquire = NativeMethods.GetProcAddress(m_pDll, "xnd_net_data_acquire");
				IntPtr fn_xnd_net_data_release = NativeMethods.GetProcAddress(m_pDll, "xnd_net_data_release");
				IntPtr fn_xnd_net_data_get_addr = NativeMethods.GetProcAddress(m_pDll, "xnd_net_data_get_addr");
				IntPtr fn_xnd_net_data_to_bytes_alloc = NativeMethods.GetProcAddress(m_pDll, "xnd_net_data_to_bytes_alloc");
				IntPtr fn_xnd_net_data_from_bytes_create = NativeMethods.GetProcAddress(m_pDll, "xnd_net_data_from_bytes_create");
				// The keydata constructors start here, including the numbered keyblob variant. As
				// elsewhere, a numbered name is a separate export rather than an overload.
				IntPtr fn_xnd_keydata_from_keyblob_create = NativeMethods.GetProcAddress(m_pDll, "xnd_keydata_from_keyblob_create");
				IntPtr fn_xnd_keydata_from_keyblob_create2 = NativeMethods.GetProcAddress(m_pDll, "xnd_keydata_from_keyblob_create2");
				IntPtr fn_xnd_keydata_rsa_xlt_priv_key_create = NativeMethods.GetProcAddress(m_pDll, "xnd_keydata_rsa_xlt_priv_key_create");
				IntPtr fn_xnd_keydata_rsa_pqe_priv_key_create = NativeMethods.GetProcAddress(m_pDll, "xnd_keydata_rsa_pqe_priv_key_create");
				IntPtr fn_xnd_keydata_rsa_priv_key_is_correct = NativeMethods.GetProcAddress(m_pDll, "xnd_keydata_rsa_priv_key_is_correct");
				IntPtr fn_xnd_keydata_rsa_pub_key_from_priv_create = NativeMethods.GetProcAddress(m_pDll, "xnd_keydata_rsa_pub_key_from_priv_create");
				IntPtr fn_xnd_keydata_rsa_pub_key_create = NativeMethods.GetProcAddress(m_pDll, "xnd_keydata_rsa_pub_key_create");
				IntPtr fn_xnd_keydata_aes_key_create = NativeMethods.GetProcAddress(m_pDll, "xnd_keydata_aes_key_create");
				IntPtr fn_xnd_keydata_create_from_wrapstring = NativeMethods.GetProcAddress(m_pDll, "xnd_keydata_create_from_wrapstring");
				// The keydata acquire, release and type queries are ordinary required exports.
				// Resolving them does not create or touch any keydata object.
				IntPtr fn_xnd_keydata_acquire = NativeMethods.GetProcAddress(m_pDll, "xnd_keydata_acquire");
				IntPtr fn_xnd_keydata_release = NativeMethods.GetProcAddress(m_pDll, "xnd_keydata_release");
				IntPtr fn_xnd_keydata_get_type = NativeMethods.GetProcAddress(m_pDll, "xnd_keydata_get_type");
				IntPtr fn_xnd_keydata_get_info_type = NativeMethods.GetProcAddress(m_pDll, "xnd_keydata_get_info_type");
				IntPtr fn_xnd_keydata_create_from_keyinfo = NativeMethods.GetProcAddress(m_pDll, "xnd_keydata_create_from_keyinfo");
				IntPtr fn_xnd_keydata_get_as_aes_key = NativeMethods.GetProcAddress(m_pDll, "xnd_keydata_get_as_aes_key");
				IntPtr fn_xnd_keydata_get_as_formatted_rsa_pub_key = NativeMethods.GetProcAddress(m_pDll, "xnd_keydata_get_as_formatted_rsa_pub_key");
				IntPtr fn_xnd_keydata_get_as_formatted_rsa_pqe_priv_key = NativeMethods.GetProcAddress(m_pDll, "xnd_keydata_get_as_formatted_rsa_pqe_priv_key");
				IntPtr fn_xnd_keydata_get_as_formatted_rsa_xlt_priv_key = NativeMethods.GetProcAddress(m_pDll, "xnd_keydata_get_as_formatted_rsa_xlt_priv_key");
				// The length queries and the formatted-key getters are looked up next. How their
				// output buffers are sized is decided by the delegate signatures and the native
				// code, not here.
				IntPtr fn_xnd_keydata_get_rsa_mod_byte_len = NativeMethods.GetProcAddress(m_pDll, "xnd_keydata_get_rsa_mod_byte_len");
				IntPtr fn_xnd_keydata_get_key_len = NativeMethods.GetProcAddress(m_pDll, "xnd_keydata_get_key_len");
				IntPtr fn_xnd_keydata_get_as_formatted_key = NativeMethods.GetProcAddress(m_pDll, "xnd_keydata_get_as_formatted_key");
				IntPtr fn_xnd_keydata_allocget_as_blob = NativeMethods.GetProcAddress(m_pDll, "xnd_keydata_allocget_as_blob");
				IntPtr fn_xnd_keydata_rsa_generate_private_create = NativeMethods.GetProcAddress(m_pDll, "xnd_keydata_rsa_generate_private_create");
				// The seven xnd_rsa_get_*_leb getters are each looked up by exact name. Their
				// suffix is part of the export name and is matched as written.
				IntPtr fn_xnd_rsa_get_modulus_leb = NativeMethods.GetProcAddress(m_pDll, "xnd_rsa_get_modulus_leb");
				IntPtr fn_xnd_rsa_get_pub_exp_leb = NativeMethods.GetProcAddress(m_pDll, "xnd_rsa_get_pub_exp_leb");
				IntPtr fn_xnd_rsa_get_p_leb = NativeMethods.GetProcAddress(m_pDll, "xnd_rsa_get_p_leb");
				IntPtr fn_xnd_rsa_get_q_leb = NativeMethods.GetProcAddress(m_pDll, "xnd_rsa_get_q_leb");
				IntPtr fn_xnd_rsa_get_dp_leb = NativeMethods.GetProcAddress(m_pDll, "xnd_rsa_get_dp_leb");
				IntPtr fn_xnd_rsa_get_dq_leb = NativeMethods.GetProcAddress(m_pDll, "xnd_rsa_get_dq_leb");
				IntPtr fn_xnd_rsa_get_qinv_leb = NativeMethods.GetProcAddress(m_pDll, "xnd_rsa_get_qinv_leb");
				// The two conversion exports between the leb form and a bignum string are
				// independent lookups. One present without the other still fails the load.
				IntPtr fn_xnd_rsa_convert_leb_to_bignum_string = NativeMethods.GetProcAddress(m_pDll, "xnd_rsa_convert_leb_to_bignum_string");
				IntPtr fn_xnd_rsa_convert_bignum_string_to_leb = NativeMethods.GetProcAddress(m_pDll, "xnd_rsa_convert_bignum_string_to_leb");
				IntPtr fn_xnd_keydata_rsa_priv_key_create_from_pqe_leb = NativeMethods.GetProcAddress(m_pDll, "xnd_keydata_rsa_priv_key_create_from_pqe_leb");
				IntPtr fn_xnd_keydata_rsa_pub_key_create_from_me_leb = NativeMethods.GetProcAddress(m_pDll, "xnd_keydata_rsa_pub_key_create_from_me_leb");
				// The raw encrypt, decrypt and mod-key exports finish the RSA section. Each must
				// resolve to a non-zero address for the module to be accepted.
				IntPtr fn_xnd_rsa_raw_encrypt_leb = NativeMethods.GetProcAddress(m_pDll, "xnd_rsa_raw_encrypt_leb");
				IntPtr fn_xnd_rsa_raw_decrypt_leb = NativeMethods.GetProcAddress(m_pDll, "xnd_rsa_raw_decrypt_leb");
				IntPtr fn_xnd_rsa_calc_mod_key_leb = NativeMethods.GetProcAddress(m_pDll, "xnd_rsa_calc_mod_key_leb");
				// xnd_free is the first of two lookups of this same export.
				IntPtr fn_xnd_free = NativeMethods.GetProcAddress(m_pDll, "xnd_free");
				// This second lookup of "xnd_free" goes into a differently named local, so both
				// locals hold the same address. Later they are bound to two delegate types,
				// xnd_free and xnd_free_IntPtr, giving two managed signatures over one native
				// function. This is the one line where the local's name does not match the export
				// string.
				IntPtr fn_xnd_free_IntPtr = NativeMethods.GetProcAddress(m_pDll, "xnd_free");
				// The keydata serialisation pair is resolved next. Like the net_data and devctx
				// pairs, the to-bytes and from-bytes halves are separate exports.
				IntPtr fn_xnd_keydata_to_bytes_alloc = NativeMethods.GetProcAddress(m_pDll, "xnd_keydata_to_bytes_alloc");
				IntPtr fn_xnd_keydata_from_bytes_create = NativeMethods.GetProcAddress(m_pDll, "xnd_keydata_from_bytes_create");
				// xnd_rand is looked up alongside the other helpers. It is also required even
				// though xnd_get_true_random is a separate export further down.
				IntPtr fn_xnd_rand = NativeMethods.GetProcAddress(m_pDll, "xnd_rand");
				// The three user-data blob helpers are resolved next. Each must exist for the load
				// to succeed.
				IntPtr fn_xnd_allocget_user_data = NativeMethods.GetProcAddress(m_pDll, "xnd_allocget_user_data");
				IntPtr fn_xnd_get_user_name_from_user_data_blob = NativeMethods.GetProcAddress(m_pDll, "xnd_get_user_name_from_user_data_blob");
				IntPtr fn_xnd_create_keydata_from_user_data_blob = NativeMethods.GetProcAddress(m_pDll, "xnd_create_keydata_from_user_data_blob");

				// The devctx_data section starts here, with create, release and acquire. They are
				// resolved from the same handle as everything above.
				IntPtr fn_xnd_xlt_devctx_data_create = NativeMethods.GetProcAddress(m_pDll, "xnd_xlt_devctx_data_create");
				IntPtr fn_xnd_xlt_devctx_data_release = NativeMethods.GetProcAddress(m_pDll, "xnd_xlt_devctx_data_release");
				IntPtr fn_xnd_xlt_devctx_data_acquire = NativeMethods.GetProcAddress(m_pDll, "xnd_xlt_devctx_data_acquire");
				IntPtr fn_xnd_xlt_add_xnodus_to_devctx_data = NativeMethods.GetProcAddress(m_pDll, "xnd_xlt_add_xnodus_to_devctx_data");
				// add_xnodus_to_devctx_data2 through 4 are distinct exports with their own
				// delegate types. A module that exports only the unnumbered form is rejected by
				// the condition below.
				IntPtr fn_xnd_xlt_add_xnodus_to_devctx_data2 = NativeMethods.GetProcAddress(m_pDll, "xnd_xlt_add_xnodus_to_devctx_data2");
				IntPtr fn_xnd_xlt_add_xnodus_to_devctx_data3 = NativeMethods.GetProcAddress(m_pDll, "xnd_xlt_add_xnodus_to_devctx_data3");
				IntPtr fn_xnd_xlt_add_xnodus_to_devctx_data4 = NativeMethods.GetProcAddress(m_pDll, "xnd_xlt_add_xnodus_to_devctx_data4");
				IntPtr fn_xnd_xlt_add_xlight_to_devctx_data = NativeMethods.GetProcAddress(m_pDll, "xnd_xlt_add_xlight_to_devctx_data");
				IntPtr fn_xnd_xlt_devctx_data_to_bytes_alloc = NativeMethods.GetProcAddress(m_pDll, "xnd_xlt_devctx_data_to_bytes_alloc");
				IntPtr fn_xnd_xlt_devctx_data_from_bytes_create = NativeMethods.GetProcAddress(m_pDll, "xnd_xlt_devctx_data_from_bytes_create");
				// The devctx xnodus constructors repeat the same numbered pattern, 2, 3 and 4.
				// Each numbered form is required.
				IntPtr fn_xnd_xlt_devctx_xnodus_create = NativeMethods.GetProcAddress(m_pDll, "xnd_xlt_devctx_xnodus_create");
				IntPtr fn_xnd_xlt_devctx_xnodus_create2 = NativeMethods.GetProcAddress(m_pDll, "xnd_xlt_devctx_xnodus_create2");
				IntPtr fn_xnd_xlt_devctx_xnodus_create3 = NativeMethods.GetProcAddress(m_pDll, "xnd_xlt_devctx_xnodus_create3");
				IntPtr fn_xnd_xlt_devctx_xnodus_create4 = NativeMethods.GetProcAddress(m_pDll, "xnd_xlt_devctx_xnodus_create4");
				IntPtr fn_xnd_xlt_devctx_xlight_create = NativeMethods.GetProcAddress(m_pDll, "xnd_xlt_devctx_xlight_create");
				// The generic devctx create, release, acquire and device-index exports are
				// resolved here. They are separate from the xnodus- and xlight-specific
				// constructors above.
				IntPtr fn_xnd_xlt_devctx_create = NativeMethods.GetProcAddress(m_pDll, "xnd_xlt_devctx_create");
				IntPtr fn_xnd_xlt_devctx_release = NativeMethods.GetProcAddress(m_pDll, "xnd_xlt_devctx_release");
				IntPtr fn_xnd_xlt_devctx_acquire = NativeMethods.GetProcAddress(m_pDll, "xnd_xlt_devctx_acquire");
				IntPtr fn_xnd_xlt_devctx_get_device_index = NativeMethods.GetProcAddress(m_pDll, "xnd_xlt_devctx_get_device_index");
				// Three session_open variants plus close, keep-alive and two status queries are
				// looked up. Which variant a caller uses is chosen later by picking a delegate
				// field.
				IntPtr fn_xnd_xlt_session_open = NativeMethods.GetProcAddress(m_pDll, "xnd_xlt_session_open");
				IntPtr fn_xnd_xlt_session_open2 = NativeMethods.GetProcAddress(m_pDll, "xnd_xlt_session_open2");
				IntPtr fn_xnd_xlt_session_open3 = NativeMethods.GetProcAddress(m_pDll, "xnd_xlt_session_open3");
				IntPtr fn_xnd_xlt_session_close = NativeMethods.GetProcAddress(m_pDll, "xnd_xlt_session_close");
				IntPtr fn_xnd_xlt_session_keep_alive = NativeMethods.GetProcAddress(m_pDll, "xnd_xlt_session_keep_alive");
				IntPtr fn_xnd_xlt_get_devctx_type = NativeMethods.GetProcAddress(m_pDll, "xnd_xlt_get_devctx_type");
				IntPtr fn_xnd_xlt_is_session_open = NativeMethods.GetProcAddress(m_pDll, "xnd_xlt_is_session_open");
				// The module devctx entries are resolved here. They are independent of the
				// xnd_xlt_devctx ones above.
				IntPtr fn_xnd_module_devctx_create = NativeMethods.GetProcAddress(m_pDll, "xnd_module_devctx_create");
				IntPtr fn_xnd_module_devctx_release = NativeMethods.GetProcAddress(m_pDll, "xnd_module_devctx_release");
				IntPtr fn_xnd_module_get_index = NativeMethods.GetProcAddress(m_pDll, "xnd_module_get_index");
				// Device-level operations such as get_info, init_device, virginize and the network
				// and visible-info setters are resolved here. Resolving them performs none of
				// those operations.
				IntPtr fn_xnd_get_info = NativeMethods.GetProcAddress(m_pDll, "xnd_get_info");
				IntPtr fn_xnd_init_device = NativeMethods.GetProcAddress(m_pDll, "xnd_init_device");
				IntPtr fn_xnd_virginize = NativeMethods.GetProcAddress(m_pDll, "xnd_virginize");
				IntPtr fn_xnd_set_network_param = NativeMethods.GetProcAddress(m_pDll, "xnd_set_network_param");
				IntPtr fn_xnd_set_visible_info = NativeMethods.GetProcAddress(m_pDll, "xnd_set_visible_info");
				// User-list start, next and finalize are resolved here, with xnd_reserved1 placed
				// between them in the source. The placement has no effect on the result.
				IntPtr fn_xnd_get_user_list_start = NativeMethods.GetProcAddress(m_pDll, "xnd_get_user_list_start");
				// The reserved exports are required like the rest. A module must publish
				// xnd_reserved1 through xnd_reserved5 and the two xnd_xlt_reserved names for this
				// method to succeed.
				IntPtr fn_xnd_reserved1 = NativeMethods.GetProcAddress(m_pDll, "xnd_reserved1");
				IntPtr fn_xnd_get_user_list_next = NativeMethods.GetProcAddress(m_pDll, "xnd_get_user_list_next");
				IntPtr fn_xnd_get_user_list_finalize = NativeMethods.GetProcAddress(m_pDll, "xnd_get_user_list_finalize");
				IntPtr fn_xnd_reserved2 = NativeMethods.GetProcAddress(m_pDll, "xnd_reserved2");
				IntPtr fn_xnd_reserved3 = NativeMethods.GetProcAddress(m_pDll, "xnd_reserved3");
				IntPtr fn_xnd_reserved4 = NativeMethods.GetProcAddress(m_pDll, "xnd_reserved4");
				// The user-management exports are looked up next: info, current info, create,
				// update, delete and change key. Each has a matching m_ field assigned later.
				IntPtr fn_xnd_get_user_info = NativeMethods.GetProcAddress(m_pDll, "xnd_get_user_info");
				IntPtr fn_xnd_get_current_user_info = NativeMethods.GetProcAddress(m_pDll, "xnd_get_current_user_info");
				IntPtr fn_xnd_create_user = NativeMethods.GetProcAddress(m_pDll, "xnd_create_user");
				IntPtr fn_xnd_update_user = NativeMethods.GetProcAddress(m_pDll, "xnd_update_user");
				IntPtr fn_xnd_delete_user = NativeMethods.GetProcAddress(m_pDll, "xnd_delete_user");
				IntPtr fn_xnd_change_user_key = NativeMethods.GetProcAddress(m_pDll, "xnd_change_user_key");
				// xnd_start_sbl and xnd_close_all_sessions are resolved as ordinary addresses.
				// Nothing in this method starts or closes anything.
				IntPtr fn_xnd_start_sbl = NativeMethods.GetProcAddress(m_pDll, "xnd_start_sbl");
				IntPtr fn_xnd_close_all_sessions = NativeMethods.GetProcAddress(m_pDll, "xnd_close_all_sessions");
				IntPtr fn_xnd_virginize_xlight = NativeMethods.GetProcAddress(m_pDll, "xnd_virginize_xlight");
				// The non_volatile key and cipher exports, then the permission-mask setter, are
				// resolved here. Each is tested individually in the condition.
				IntPtr fn_xnd_non_volatile_key_set = NativeMethods.GetProcAddress(m_pDll, "xnd_non_volatile_key_set");
				IntPtr fn_xnd_non_volatile_encrypt = NativeMethods.GetProcAddress(m_pDll, "xnd_non_volatile_encrypt");
				IntPtr fn_xnd_non_volatile_decrypt = NativeMethods.GetProcAddress(m_pDll, "xnd_non_volatile_decrypt");
				IntPtr fn_xnd_set_permission_mask = NativeMethods.GetProcAddress(m_pDll, "xnd_set_permission_mask");
				// The volatile counterparts follow: wrap, set, encrypt and decrypt. They are
				// separate exports from the non_volatile ones above.
				IntPtr fn_xnd_volatile_key_wrap = NativeMethods.GetProcAddress(m_pDll, "xnd_volatile_key_wrap");
				IntPtr fn_xnd_volatile_key_set = NativeMethods.GetProcAddress(m_pDll, "xnd_volatile_key_set");
				IntPtr fn_xnd_volatile_encrypt = NativeMethods.GetProcAddress(m_pDll, "xnd_volatile_encrypt");
				IntPtr fn_xnd_volatile_decrypt = NativeMethods.GetProcAddress(m_pDll, "xnd_volatile_decrypt");
				// The session-check prepare, start and continue entries are looked up
				// independently. Any ordering between them is up to the native side.
				IntPtr fn_xnd_never_use_session_check_prepare = NativeMethods.GetProcAddress(m_pDll, "xnd_never_use_session_check_prepare");
				IntPtr fn_xnd_start_session_check = NativeMethods.GetProcAddress(m_pDll, "xnd_start_session_check");
				IntPtr fn_xnd_continue_session_check = NativeMethods.GetProcAddress(m_pDll, "xnd_continue_session_check");
				// xnd_get_true_random is resolved here, separately from xnd_rand above.
				IntPtr fn_xnd_get_true_random = NativeMethods.GetProcAddress(m_pDll, "xnd_get_true_random");
				// The remote command and response exports for start_sbl, then
				// apply_remote_command, are required like every other name.
				IntPtr fn_xnd_remote_cmd_start_sbl = NativeMethods.GetProcAddress(m_pDll, "xnd_remote_cmd_start_sbl");
				IntPtr fn_xnd_remote_resp_start_sbl = NativeMethods.GetProcAddress(m_pDll, "xnd_remote_resp_start_sbl");
				IntPtr fn_xnd_apply_remote_command = NativeMethods.GetProcAddress(m_pDll, "xnd_apply_remote_command");
				// From here many names repeat an xlt_ entry from the first block with an xnd_
				// prefix, for example xnd_xlt_write beside xlt_write. They are separate exports
				// bound to separate fields, and both members of each such pair must exist.
				IntPtr fn_xnd_xlt_locate = NativeMethods.GetProcAddress(m_pDll, "xnd_xlt_locate");
				IntPtr fn_xnd_xlt_getinfo = NativeMethods.GetProcAddress(m_pDll, "xnd_xlt_getinfo");
				IntPtr fn_xnd_xlt_setup = NativeMethods.GetProcAddress(m_pDll, "xnd_xlt_setup");
				IntPtr fn_xnd_xlt_write = NativeMethods.GetProcAddress(m_pDll, "xnd_xlt_write");
				IntPtr fn_xnd_xlt_read = NativeMethods.GetProcAddress(m_pDll, "xnd_xlt_read");
				IntPtr fn_xnd_xlt_bank_lock = NativeMethods.GetProcAddress(m_pDll, "xnd_xlt_bank_lock");
				IntPtr fn_xnd_xlt_bank_lock2 = NativeMethods.GetProcAddress(m_pDll, "xnd_xlt_bank_lock2");
				IntPtr fn_xnd_xlt_bank_freeze = NativeMethods.GetProcAddress(m_pDll, "xnd_xlt_bank_freeze");
				IntPtr fn_xnd_xlt_encrypt = NativeMethods.GetProcAddress(m_pDll, "xnd_xlt_encrypt");
				IntPtr fn_xnd_xlt_decrypt = NativeMethods.GetProcAddress(m_pDll, "xnd_xlt_decrypt");
				IntPtr fn_xnd_xlt_challenge = NativeMethods.GetProcAddress(m_pDll, "xnd_xlt_challenge");
				// The xnd_xlt session and RSA exports mirror the earlier xlt_ session and RSA
				// names, including the never_use entries. Each is resolved by its own full name.
				IntPtr fn_xnd_xlt_session_set_key = NativeMethods.GetProcAddress(m_pDll, "xnd_xlt_session_set_key");
				IntPtr fn_xnd_xlt_session_encrypt = NativeMethods.GetProcAddress(m_pDll, "xnd_xlt_session_encrypt");
				IntPtr fn_xnd_xlt_session_decrypt = NativeMethods.GetProcAddress(m_pDll, "xnd_xlt_session_decrypt");
				IntPtr fn_xnd_xlt_session_wrap_key = NativeMethods.GetProcAddress(m_pDll, "xnd_xlt_session_wrap_key");
				IntPtr fn_xnd_xlt_rsa_generate_key = NativeMethods.GetProcAddress(m_pDll, "xnd_xlt_rsa_generate_key");
				IntPtr fn_xnd_xlt_rsa_wrap_privkey = NativeMethods.GetProcAddress(m_pDll, "xnd_xlt_rsa_wrap_privkey");
				IntPtr fn_xnd_xlt_rsa_wrap_privkey_sn = NativeMethods.GetProcAddress(m_pDll, "xnd_xlt_rsa_wrap_privkey_sn");
				IntPtr fn_xnd_xlt_rsa_set_privkey = NativeMethods.GetProcAddress(m_pDll, "xnd_xlt_rsa_set_privkey");
				IntPtr fn_xnd_xlt_never_use_this_rsa_encrypt = NativeMethods.GetProcAddress(m_pDll, "xnd_xlt_never_use_this_rsa_encrypt");
				IntPtr fn_xnd_xlt_never_use_this_rsa_sw_decrypt = NativeMethods.GetProcAddress(m_pDll, "xnd_xlt_never_use_this_rsa_sw_decrypt");
				IntPtr fn_xnd_xlt_rsa_decrypt = NativeMethods.GetProcAddress(m_pDll, "xnd_xlt_rsa_decrypt");
				// The xnd_xlt locked and locked2 exports mirror the earlier xlt_ set. Here the
				// locked2 checks are listed directly after the locked ones.
				IntPtr fn_xnd_xlt_write_locked = NativeMethods.GetProcAddress(m_pDll, "xnd_xlt_write_locked");
				IntPtr fn_xnd_xlt_read_locked = NativeMethods.GetProcAddress(m_pDll, "xnd_xlt_read_locked");
				IntPtr fn_xnd_xlt_set_write_locked_serial_check = NativeMethods.GetProcAddress(m_pDll, "xnd_xlt_set_write_locked_serial_check");
				IntPtr fn_xnd_xlt_set_write_locked_group_check = NativeMethods.GetProcAddress(m_pDll, "xnd_xlt_set_write_locked_group_check");
				IntPtr fn_xnd_xlt_set_write_locked2_serial_check = NativeMethods.GetProcAddress(m_pDll, "xnd_xlt_set_write_locked2_serial_check");
				IntPtr fn_xnd_xlt_set_write_locked2_group_check = NativeMethods.GetProcAddress(m_pDll, "xnd_xlt_set_write_locked2_group_check");
				IntPtr fn_xnd_xlt_decrypt_locked_data = NativeMethods.GetProcAddress(m_pDll, "xnd_xlt_decrypt_locked_data");
				IntPtr fn_xnd_xlt_decrypt_locked2_data = NativeMethods.GetProcAddress(m_pDll, "xnd_xlt_decrypt_locked2_data");
				IntPtr fn_xnd_xlt_get_info_from_locked_bank = NativeMethods.GetProcAddress(m_pDll, "xnd_xlt_get_info_from_locked_bank");
				IntPtr fn_xnd_xlt_virg_demo = NativeMethods.GetProcAddress(m_pDll, "xnd_xlt_virg_demo");
				// xnd_xlt_setserial has no xlt_ counterpart in the first block. It is resolved and
				// required all the same.
				IntPtr fn_xnd_xlt_setserial = NativeMethods.GetProcAddress(m_pDll, "xnd_xlt_setserial");
				IntPtr fn_xnd_xlt_storage_get_mem_size = NativeMethods.GetProcAddress(m_pDll, "xnd_xlt_storage_get_mem_size");
				IntPtr fn_xnd_xlt_storage_set = NativeMethods.GetProcAddress(m_pDll, "xnd_xlt_storage_set");
				IntPtr fn_xnd_xlt_storage_unlock = NativeMethods.GetProcAddress(m_pDll, "xnd_xlt_storage_unlock");
				IntPtr fn_xnd_xlt_storage_unlock_ro = NativeMethods.GetProcAddress(m_pDll, "xnd_xlt_storage_unlock_ro");
				IntPtr fn_xnd_xlt_storage_lock = NativeMethods.GetProcAddress(m_pDll, "xnd_xlt_storage_lock");
				// xnd_xlt_reserved and xnd_xlt_reserved2 are required here just like the
				// xnd_reserved names.
				IntPtr fn_xnd_xlt_reserved = NativeMethods.GetProcAddress(m_pDll, "xnd_xlt_reserved");
				IntPtr fn_xnd_xlt_reserved2 = NativeMethods.GetProcAddress(m_pDll, "xnd_xlt_reserved2");
				// The xlightsd switch and device-name exports also have no xlt_ counterpart. A
				// module lacking either one is rejected.
				IntPtr fn_xnd_xlt_xlightsd_switch_to_nondemo = NativeMethods.GetProcAddress(m_pDll, "xnd_xlt_xlightsd_switch_to_nondemo");
				IntPtr fn_xnd_xlt_get_device_name = NativeMethods.GetProcAddress(m_pDll, "xnd_xlt_get_device_name");
				// The xnd_xlt counter and timer exports are resolved here. Within this group they
				// are written in a slightly different order than in the xlt_ block, which does not
				// matter because every lookup is independent.
				IntPtr fn_xnd_xlt_update_get_counter = NativeMethods.GetProcAddress(m_pDll, "xnd_xlt_update_get_counter");
				IntPtr fn_xnd_xlt_get_timer = NativeMethods.GetProcAddress(m_pDll, "xnd_xlt_get_timer");
				IntPtr fn_xnd_xlt_generate_counter_settings = NativeMethods.GetProcAddress(m_pDll, "xnd_xlt_generate_counter_settings");
				IntPtr fn_xnd_xlt_enc_apply_timer_counter = NativeMethods.GetProcAddress(m_pDll, "xnd_xlt_enc_apply_timer_counter");
				IntPtr fn_xnd_xlt_enc_read_counters = NativeMethods.GetProcAddress(m_pDll, "xnd_xlt_enc_read_counters");
				IntPtr fn_xnd_xlt_generate_timer_settings = NativeMethods.GetProcAddress(m_pDll, "xnd_xlt_generate_timer_settings");
				IntPtr fn_xnd_xlt_generate_timer_add_settings = NativeMethods.GetProcAddress(m_pDll, "xnd_xlt_generate_timer_add_settings");
				IntPtr fn_xnd_xlt_enc_read_timer = NativeMethods.GetProcAddress(m_pDll, "xnd_xlt_enc_read_timer");
				IntPtr fn_xnd_xlt_timer_counters_retrieve = NativeMethods.GetProcAddress(m_pDll, "xnd_xlt_timer_counters_retrieve");
				// The xnd_xlt date exports mirror the xlt_ date group, down to the log-record
				// helpers.
				IntPtr fn_xnd_xlt_enc_read_date = NativeMethods.GetProcAddress(m_pDll, "xnd_xlt_enc_read_date");
				IntPtr fn_xnd_xlt_read_date = NativeMethods.GetProcAddress(m_pDll, "xnd_xlt_read_date");
				IntPtr fn_xnd_xlt_set_date = NativeMethods.GetProcAddress(m_pDll, "xnd_xlt_set_date");
				IntPtr fn_xnd_xlt_date_get_challenge = NativeMethods.GetProcAddress(m_pDll, "xnd_xlt_date_get_challenge");
				IntPtr fn_xnd_xlt_generate_date_expiration_cmd = NativeMethods.GetProcAddress(m_pDll, "xnd_xlt_generate_date_expiration_cmd");
				IntPtr fn_xnd_xlt_generate_signed_date_cmd = NativeMethods.GetProcAddress(m_pDll, "xnd_xlt_generate_signed_date_cmd");
				IntPtr fn_xnd_xlt_apply_date_enc_cmd = NativeMethods.GetProcAddress(m_pDll, "xnd_xlt_apply_date_enc_cmd");
				IntPtr fn_xnd_xlt_date_enc_retrieve = NativeMethods.GetProcAddress(m_pDll, "xnd_xlt_date_enc_retrieve");
				IntPtr fn_xnd_xlt_date_manage = NativeMethods.GetProcAddress(m_pDll, "xnd_xlt_date_manage");
				IntPtr fn_xnd_xlt_date_manage_get_num_log_records = NativeMethods.GetProcAddress(m_pDll, "xnd_xlt_date_manage_get_num_log_records");
				IntPtr fn_xnd_xlt_date_manage_get_log_records = NativeMethods.GetProcAddress(m_pDll, "xnd_xlt_date_manage_get_log_records");
				// The c_open_session and c_close_session exports and the module-configuration wrap
				// and apply pairs appear only under the xnd_xlt prefix.
				IntPtr fn_xnd_xlt_c_open_session = NativeMethods.GetProcAddress(m_pDll, "xnd_xlt_c_open_session");
				IntPtr fn_xnd_xlt_c_close_session = NativeMethods.GetProcAddress(m_pDll, "xnd_xlt_c_close_session");
				IntPtr fn_xnd_xlt_config_modules_cmd_wrap = NativeMethods.GetProcAddress(m_pDll, "xnd_xlt_config_modules_cmd_wrap");
				IntPtr fn_xnd_xlt_config_modules_apply = NativeMethods.GetProcAddress(m_pDll, "xnd_xlt_config_modules_apply");
				IntPtr fn_xnd_xlt_set_modules_key_cmd_wrap = NativeMethods.GetProcAddress(m_pDll, "xnd_xlt_set_modules_key_cmd_wrap");
				IntPtr fn_xnd_xlt_set_modules_key_apply = NativeMethods.GetProcAddress(m_pDll, "xnd_xlt_set_modules_key_apply");
				// The module challenge and the never_use module-verify entry are resolved the same
				// way as any other name.
				IntPtr fn_xnd_xlt_module_challenge = NativeMethods.GetProcAddress(m_pDll, "xnd_xlt_module_challenge");
				IntPtr fn_xnd_xlt_never_use_module_verify = NativeMethods.GetProcAddress(m_pDll, "xnd_xlt_never_use_module_verify");
				// xnd_reserved5 and xnd_get_log_list_next are resolved here, away from the earlier
				// reserved entries.
				IntPtr fn_xnd_reserved5 = NativeMethods.GetProcAddress(m_pDll, "xnd_reserved5");
				IntPtr fn_xnd_get_log_list_next = NativeMethods.GetProcAddress(m_pDll, "xnd_get_log_list_next");
				// The remote cmd and resp pairs for non_volatile key set, update user and delete
				// user are the last lookups. After the final one returns, every local holds either
				// an address or zero.
				IntPtr fn_xnd_remote_cmd_non_volatile_key_set = NativeMethods.GetProcAddress(m_pDll, "xnd_remote_cmd_non_volatile_key_set");
				IntPtr fn_xnd_remote_resp_non_volatile_key_set = NativeMethods.GetProcAddress(m_pDll, "xnd_remote_resp_non_volatile_key_set");
				IntPtr fn_xnd_remote_cmd_update_user = NativeMethods.GetProcAddress(m_pDll, "xnd_remote_cmd_update_user");
				IntPtr fn_xnd_remote_resp_update_user = NativeMethods.GetProcAddress(m_pDll, "xnd_remote_resp_update_user");
				IntPtr fn_xnd_remote_cmd_delete_user = NativeMethods.GetProcAddress(m_pDll, "xnd_remote_cmd_delete_user");
				IntPtr fn_xnd_remote_resp_delete_user = NativeMethods.GetProcAddress(m_pDll, "xnd_remote_resp_delete_user");


				// This one condition tests every local, so the module is accepted only if it
				// exports the complete set. The || chain stops at the first zero, which is
				// harmless because the outcome is the same whichever name is missing. Example: a
				// module that lacks only xnd_reserved5 leaves that one local zero, the test is
				// true, and no delegate is created.
				if (fn_xlt_getinfo == IntPtr.Zero ||
					fn_xlt_setup == IntPtr.Zero ||
					fn_xlt_locate == IntPtr.Zero ||
					fn_xlt_write == IntPtr.Zero ||
					fn_xlt_read == IntPtr.Zero ||
					fn_xlt_bank_freeze == IntPtr.Zero ||
					fn_xlt_encrypt == IntPtr.Zero ||
					fn_xlt_decrypt == IntPtr.Zero ||
					fn_xlt_challenge == IntPtr.Zero ||
					fn_xlt_bank_lock == IntPtr.Zero ||
					fn_xlt_write_locked == IntPtr.Zero ||
					fn_xlt_read_locked == IntPtr.Zero ||
					fn_xlt_set_write_locked_serial_check == IntPtr.Zero ||
					fn_xlt_set_write_locked_group_check == IntPtr.Zero ||
					fn_xlt_decrypt_locked_data == IntPtr.Zero ||
					fn_xlt_get_info_from_locked_bank == IntPtr.Zero ||
					fn_xlt_virg_demo == IntPtr.Zero ||
					fn_xlt_bank_lock2 == IntPtr.Zero ||
					fn_xlt_set_write_locked2_serial_check == IntPtr.Zero ||
					fn_xlt_set_write_locked2_group_check == IntPtr.Zero ||
					fn_xlt_decrypt_locked2_data == IntPtr.Zero ||
					fn_xlt_init == IntPtr.Zero ||
					fn_xlt_close == IntPtr.Zero ||
					fn_xlt_session_set_key == IntPtr.Zero ||
					fn_xlt_session_encrypt == IntPtr.Zero ||
					fn_xlt_session_decrypt == IntPtr.Zero ||
					fn_xlt_session_wrap_key == IntPtr.Zero ||
					fn_xlt_rsa_generate_key == IntPtr.Zero ||
					fn_xlt_rsa_wrap_privkey == IntPtr.Zero ||
					fn_xlt_rsa_wrap_privkey_sn == IntPtr.Zero ||
					fn_xlt_rsa_set_privkey == IntPtr.Zero ||
					fn_xlt_never_use_this_rsa_encrypt == IntPtr.Zero ||
					fn_xlt_never_use_this_rsa_sw_decrypt == IntPtr.Zero ||
					fn_xlt_rsa_decrypt == IntPtr.Zero ||
					fn_xlt_storage_get_mem_size == IntPtr.Zero ||
					fn_xlt_storage_set == IntPtr.Zero ||
					fn_xlt_storage_unlock == IntPtr.Zero ||
					fn_xlt_storage_unlock_ro == IntPtr.Zero ||
					fn_xlt_storage_lock == IntPtr.Zero ||
					fn_xlt_update_get_counter == IntPtr.Zero ||
					fn_xlt_get_timer == IntPtr.Zero ||
					fn_xlt_generate_counter_settings == IntPtr.Zero ||
					fn_xlt_generate_timer_settings == IntPtr.Zero ||
					fn_xlt_generate_timer_add_settings == IntPtr.Zero ||
					fn_xlt_enc_apply_timer_counter == IntPtr.Zero ||
					fn_xlt_enc_read_counters == IntPtr.Zero ||
					fn_xlt_enc_read_timer == IntPtr.Zero ||
					fn_xlt_timer_counters_retrieve == IntPtr.Zero ||
					fn_xlt_enc_read_date == IntPtr.Zero ||
					fn_xlt_read_date == IntPtr.Zero ||
					fn_xlt_set_date == IntPtr.Zero ||
					fn_xlt_date_get_challenge == IntPtr.Zero ||
					fn_xlt_generate_date_expiration_cmd == IntPtr.Zero ||
					fn_xlt_generate_signed_date_cmd == IntPtr.Zero ||
					fn_xlt_apply_date_enc_cmd == IntPtr.Zero ||
					fn_xlt_date_enc_retrieve == IntPtr.Zero ||
					fn_xlt_date_manage == IntPtr.Zero ||
					fn_xlt_date_manage_get_num_log_records == IntPtr.Zero ||
					fn_xlt_date_manage_get_log_records == IntPtr.Zero ||
					fn_xnd_xlt_init == IntPtr.Zero ||
					fn_xnd_xlt_env_create == IntPtr.Zero ||
					fn_xnd_xlt_env_release == IntPtr.Zero ||
					fn_xnd_device_find_create == IntPtr.Zero ||
					fn_xnd_device_find_create2 == IntPtr.Zero ||
					fn_xnd_device_find_next == IntPtr.Zero ||
					fn_xnd_device_find_stop == IntPtr.Zero ||
					fn_xnd_device_find_finalize == IntPtr.Zero ||
					fn_xnd_net_data_create_from_addr_port == IntPtr.Zero ||
					fn_xnd_net_data_create_resolving_addr_port == IntPtr.Zero ||
					fn_xnd_net_data_create_local_search == IntPtr.Zero ||
					fn_xnd_net_data_create_resolving_local_search == IntPtr.Zero ||
					fn_xnd_net_data_create_from_sock_addr == IntPtr.Zero ||
					fn_xnd_net_data_acquire == IntPtr.Zero ||
					fn_xnd_net_data_release == IntPtr.Zero ||
					fn_xnd_net_data_get_addr == IntPtr.Zero ||
					fn_xnd_net_data_to_bytes_alloc == IntPtr.Zero ||
					fn_xnd_net_data_from_bytes_create == IntPtr.Zero ||
					fn_xnd_keydata_from_keyblob_create == IntPtr.Zero ||
					fn_xnd_keydata_from_keyblob_create2 == IntPtr.Zero ||
					fn_xnd_keydata_rsa_xlt_priv_key_create == IntPtr.Zero ||
					fn_xnd_keydata_rsa_pqe_priv_key_create == IntPtr.Zero ||
					fn_xnd_keydata_rsa_priv_key_is_correct == IntPtr.Zero ||
					fn_xnd_keydata_rsa_pub_key_from_priv_create == IntPtr.Zero ||
					fn_xnd_keydata_rsa_pub_key_create == IntPtr.Zero ||
					fn_xnd_keydata_aes_key_create == IntPtr.Zero ||
					fn_xnd_keydata_create_from_wrapstring == IntPtr.Zero ||
					fn_xnd_keydata_acquire == IntPtr.Zero ||
					fn_xnd_keydata_release == IntPtr.Zero ||
					fn_xnd_keydata_get_type == IntPtr.Zero ||
					fn_xnd_keydata_get_info_type == IntPtr.Zero ||
					fn_xnd_keydata_create_from_keyinfo == IntPtr.Zero ||
					fn_xnd_keydata_get_as_aes_key == IntPtr.Zero ||
					fn_xnd_keydata_get_as_formatted_rsa_pub_key == IntPtr.Zero ||
					fn_xnd_keydata_get_as_formatted_rsa_pqe_priv_key == IntPtr.Zero ||
					fn_xnd_keydata_get_as_formatted_rsa_xlt_priv_key == IntPtr.Zero ||
					fn_xnd_keydata_get_rsa_mod_byte_len == IntPtr.Zero ||
					fn_xnd_keydata_get_key_len == IntPtr.Zero ||
					fn_xnd_keydata_get_as_formatted_key == IntPtr.Zero ||
					fn_xnd_keydata_allocget_as_blob == IntPtr.Zero ||
					fn_xnd_keydata_rsa_generate_private_create == IntPtr.Zero ||
					fn_xnd_rsa_get_modulus_leb == IntPtr.Zero ||
					fn_xnd_rsa_get_pub_exp_leb == IntPtr.Zero ||
					fn_xnd_rsa_get_p_leb == IntPtr.Zero ||
					fn_xnd_rsa_get_q_leb == IntPtr.Zero ||
					fn_xnd_rsa_get_dp_leb == IntPtr.Zero ||
					fn_xnd_rsa_get_dq_leb == IntPtr.Zero ||
					fn_xnd_rsa_get_qinv_leb == IntPtr.Zero ||
					fn_xnd_rsa_convert_leb_to_bignum_string == IntPtr.Zero ||
					fn_xnd_rsa_convert_bignum_string_to_leb == IntPtr.Zero ||
					fn_xnd_keydata_rsa_priv_key_create_from_pqe_leb == IntPtr.Zero ||
					fn_xnd_keydata_rsa_pub_key_create_from_me_leb == IntPtr.Zero ||
					fn_xnd_rsa_raw_encrypt_leb == IntPtr.Zero ||
					fn_xnd_rsa_raw_decrypt_leb == IntPtr.Zero ||
					fn_xnd_rsa_calc_mod_key_leb == IntPtr.Zero ||
					fn_xnd_free == IntPtr.Zero ||
					fn_xnd_free_IntPtr == IntPtr.Zero ||
					fn_xnd_keydata_to_bytes_alloc == IntPtr.Zero ||
					fn_xnd_keydata_from_bytes_create == IntPtr.Zero ||
					fn_xnd_rand == IntPtr.Zero ||
					fn_xnd_allocget_user_data == IntPtr.Zero ||
					fn_xnd_get_user_name_from_user_data_blob == IntPtr.Zero ||
					fn_xnd_create_keydata_from_user_data_blob == IntPtr.Zero ||
					fn_xnd_xlt_devctx_data_create == IntPtr.Zero ||
					fn_xnd_xlt_devctx_data_release == IntPtr.Zero ||
					fn_xnd_xlt_devctx_data_acquire == IntPtr.Zero ||
					fn_xnd_xlt_add_xnodus_to_devctx_data == IntPtr.Zero ||
					fn_xnd_xlt_add_xnodus_to_devctx_data2 == IntPtr.Zero ||
					fn_xnd_xlt_add_xnodus_to_devctx_data3 == IntPtr.Zero ||
					fn_xnd_xlt_add_xnodus_to_devctx_data4 == IntPtr.Zero ||
					fn_xnd_xlt_add_xlight_to_devctx_data == IntPtr.Zero ||
					fn_xnd_xlt_devctx_data_to_bytes_alloc == IntPtr.Zero ||
					fn_xnd_xlt_devctx_data_from_bytes_create == IntPtr.Zero ||
					fn_xnd_xlt_devctx_xnodus_create == IntPtr.Zero ||
					fn_xnd_xlt_devctx_xnodus_create2 == IntPtr.Zero ||
					fn_xnd_xlt_devctx_xnodus_create3 == IntPtr.Zero ||
					fn_xnd_xlt_devctx_xnodus_create4 == IntPtr.Zero ||
					fn_xnd_xlt_devctx_xlight_create == IntPtr.Zero ||
					fn_xnd_xlt_devctx_create == IntPtr.Zero ||
					fn_xnd_xlt_devctx_release == IntPtr.Zero ||
					fn_xnd_xlt_devctx_acquire == IntPtr.Zero ||
					fn_xnd_xlt_devctx_get_device_index == IntPtr.Zero ||
					fn_xnd_xlt_session_open == IntPtr.Zero ||
					fn_xnd_xlt_session_open2 == IntPtr.Zero ||
					fn_xnd_xlt_session_open3 == IntPtr.Zero ||
					fn_xnd_xlt_session_close == IntPtr.Zero ||
					fn_xnd_xlt_session_keep_alive == IntPtr.Zero ||
					fn_xnd_xlt_get_devctx_type == IntPtr.Zero ||
					fn_xnd_xlt_is_session_open == IntPtr.Zero ||
					fn_xnd_module_devctx_create == IntPtr.Zero ||
					fn_xnd_module_devctx_release == IntPtr.Zero ||
					fn_xnd_module_get_index == IntPtr.Zero ||
					fn_xnd_get_info == IntPtr.Zero ||
					fn_xnd_init_device == IntPtr.Zero ||
					fn_xnd_virginize == IntPtr.Zero ||
					fn_xnd_set_network_param == IntPtr.Zero ||
					fn_xnd_set_visible_info == IntPtr.Zero ||
					fn_xnd_get_user_list_start == IntPtr.Zero ||
					fn_xnd_reserved1 == IntPtr.Zero ||
					fn_xnd_get_user_list_next == IntPtr.Zero ||
					fn_xnd_get_user_list_finalize == IntPtr.Zero ||
					fn_xnd_reserved2 == IntPtr.Zero ||
					fn_xnd_reserved3 == IntPtr.Zero ||
					fn_xnd_reserved4 == IntPtr.Zero ||
					fn_xnd_get_user_info == IntPtr.Zero ||
					fn_xnd_get_current_user_info == IntPtr.Zero ||
					fn_xnd_create_user == IntPtr.Zero ||
					fn_xnd_update_user == IntPtr.Zero ||
					fn_xnd_delete_user == IntPtr.Zero ||
					fn_xnd_change_user_key == IntPtr.Zero ||
					fn_xnd_start_sbl == IntPtr.Zero ||
					fn_xnd_close_all_sessions == IntPtr.Zero ||
					fn_xnd_virginize_xlight == IntPtr.Zero ||
					fn_xnd_non_volatile_key_set == IntPtr.Zero ||
					fn_xnd_non_volatile_encrypt == IntPtr.Zero ||
					fn_xnd_non_volatile_decrypt == IntPtr.Zero ||
					fn_xnd_set_permission_mask == IntPtr.Zero ||
					fn_xnd_volatile_key_wrap == IntPtr.Zero ||
					fn_xnd_volatile_key_set == IntPtr.Zero ||
					fn_xnd_volatile_encrypt == IntPtr.Zero ||
					fn_xnd_volatile_decrypt == IntPtr.Zero ||
					fn_xnd_never_use_session_check_prepare == IntPtr.Zero ||
					fn_xnd_start_session_check == IntPtr.Zero ||
					fn_xnd_continue_session_check == IntPtr.Zero ||
					fn_xnd_get_true_random == IntPtr.Zero ||
					fn_xnd_remote_cmd_start_sbl == IntPtr.Zero ||
					fn_xnd_remote_resp_start_sbl == IntPtr.Zero ||
					fn_xnd_apply_remote_command == IntPtr.Zero ||
					fn_xnd_xlt_locate == IntPtr.Zero ||
					fn_xnd_xlt_getinfo == IntPtr.Zero ||
					fn_xnd_xlt_setup == IntPtr.Zero ||
					fn_xnd_xlt_write == IntPtr.Zero ||
					fn_xnd_xlt_read == IntPtr.Zero ||
					fn_xnd_xlt_bank_lock == IntPtr.Zero ||
					fn_xnd_xlt_bank_lock2 == IntPtr.Zero ||
					fn_xnd_xlt_bank_freeze == IntPtr.Zero ||
					fn_xnd_xlt_encrypt == IntPtr.Zero ||
					fn_xnd_xlt_decrypt == IntPtr.Zero ||
					fn_xnd_xlt_challenge == IntPtr.Zero ||
					fn_xnd_xlt_session_set_key == IntPtr.Zero ||
					fn_xnd_xlt_session_encrypt == IntPtr.Zero ||
					fn_xnd_xlt_session_decrypt == IntPtr.Zero ||
					fn_xnd_xlt_session_wrap_key == IntPtr.Zero ||
					fn_xnd_xlt_rsa_generate_key == IntPtr.Zero ||
					fn_xnd_xlt_rsa_wrap_privkey == IntPtr.Zero ||
					fn_xnd_xlt_rsa_wrap_privkey_sn == IntPtr.Zero ||
					fn_xnd_xlt_rsa_set_privkey == IntPtr.Zero ||
					fn_xnd_xlt_never_use_this_rsa_encrypt == IntPtr.Zero ||
					fn_xnd_xlt_never_use_this_rsa_sw_decrypt == IntPtr.Zero ||
					fn_xnd_xlt_rsa_decrypt == IntPtr.Zero ||
					fn_xnd_xlt_write_locked == IntPtr.Zero ||
					fn_xnd_xlt_read_locked == IntPtr.Zero ||
					fn_xnd_xlt_set_write_locked_serial_check == IntPtr.Zero ||
					fn_xnd_xlt_set_write_locked_group_check == IntPtr.Zero ||
					fn_xnd_xlt_set_write_locked2_serial_check == IntPtr.Zero ||
					fn_xnd_xlt_set_write_locked2_group_check == IntPtr.Zero ||
					fn_xnd_xlt_decrypt_locked_data == IntPtr.Zero ||
					fn_xnd_xlt_decrypt_locked2_data == IntPtr.Zero ||
					fn_xnd_xlt_get_info_from_locked_bank == IntPtr.Zero ||
					fn_xnd_xlt_virg_demo == IntPtr.Zero ||
					fn_xnd_xlt_setserial == IntPtr.Zero ||
					fn_xnd_xlt_storage_get_mem_size == IntPtr.Zero ||
					fn_xnd_xlt_storage_set == IntPtr.Zero ||
					fn_xnd_xlt_storage_unlock == IntPtr.Zero ||
					fn_xnd_xlt_storage_unlock_ro == IntPtr.Zero ||
					fn_xnd_xlt_storage_lock == IntPtr.Zero ||
					fn_xnd_xlt_reserved == IntPtr.Zero ||
					fn_xnd_xlt_reserved2 == IntPtr.Zero ||
					fn_xnd_xlt_xlightsd_switch_to_nondemo == IntPtr.Zero ||
					fn_xnd_xlt_get_device_name == IntPtr.Zero ||
					fn_xnd_xlt_update_get_counter == IntPtr.Zero ||
					fn_xnd_xlt_get_timer == IntPtr.Zero ||
					fn_xnd_xlt_generate_counter_settings == IntPtr.Zero ||
					fn_xnd_xlt_enc_apply_timer_counter == IntPtr.Zero ||
					fn_xnd_xlt_enc_read_counters == IntPtr.Zero ||
					fn_xnd_xlt_generate_timer_settings == IntPtr.Zero ||
					fn_xnd_xlt_generate_timer_add_settings == IntPtr.Zero ||
					fn_xnd_xlt_enc_read_timer == IntPtr.Zero ||
					fn_xnd_xlt_timer_counters_retrieve == IntPtr.Zero ||
					fn_xnd_xlt_enc_read_date == IntPtr.Zero ||
					fn_xnd_xlt_read_date == IntPtr.Zero ||
					fn_xnd_xlt_set_date == IntPtr.Zero ||
					fn_xnd_xlt_date_get_challenge == IntPtr.Zero ||
					fn_xnd_xlt_generate_date_expiration_cmd == IntPtr.Zero ||
					fn_xnd_xlt_generate_signed_date_cmd == IntPtr.Zero ||
					fn_xnd_xlt_apply_date_enc_cmd == IntPtr.Zero ||
					fn_xnd_xlt_date_enc_retrieve == IntPtr.Zero ||
					fn_xnd_xlt_date_manage == IntPtr.Zero ||
					fn_xnd_xlt_date_manage_get_num_log_records == IntPtr.Zero ||
					fn_xnd_xlt_date_manage_get_log_records == IntPtr.Zero ||
					fn_xnd_xlt_c_open_session == IntPtr.Zero ||
					fn_xnd_xlt_c_close_session == IntPtr.Zero ||
					fn_xnd_xlt_config_modules_cmd_wrap == IntPtr.Zero ||
					fn_xnd_xlt_config_modules_apply == IntPtr.Zero ||
					fn_xnd_xlt_set_modules_key_cmd_wrap == IntPtr.Zero ||
					fn_xnd_xlt_set_modules_key_apply == IntPtr.Zero ||
					fn_xnd_xlt_module_challenge == IntPtr.Zero ||
					fn_xnd_xlt_never_use_module_verify == IntPtr.Zero ||
					fn_xnd_reserved5 == IntPtr.Zero ||
					fn_xnd_get_log_list_next == IntPtr.Zero ||
					fn_xnd_remote_cmd_non_volatile_key_set == IntPtr.Zero ||
					fn_xnd_remote_resp_non_volatile_key_set == IntPtr.Zero ||
					fn_xnd_remote_cmd_update_user == IntPtr.Zero ||
					fn_xnd_remote_resp_update_user == IntPtr.Zero ||
					fn_xnd_remote_cmd_delete_user == IntPtr.Zero ||
					fn_xnd_remote_resp_delete_user == IntPtr.Zero)
				{
					// As with a failed load, only -1 comes back. The name of the missing export is
					// not recorded anywhere, so finding it means checking the module's exports
					// against the lists above.
					retval = -1;
					// This return leaves the loaded module in m_pDll. The finally block, reading
					// the -1 just set, frees it and clears the handle. m_ref_valid stays false,
					// and this call has assigned no m_ field.
					return retval;
				}

				// Every pointer is known to be non-zero here, which GetDelegateForFunctionPointer
				// needs. It wraps the address in an instance of the requested delegate type, so
				// the cast back to that type succeeds. The parameter marshaling and calling
				// convention come from each delegate type's declaration and are not checked
				// against the native function, so a mismatch only shows up when the delegate is
				// called. Note that this first delegate is stored in m_getinfo.
				m_getinfo = (xlt_getinfo)Marshal.GetDelegateForFunctionPointer(fn_xlt_getinfo, typeof(xlt_getinfo));
				// Apart from the line above, each field is m_ plus the export name, which makes it
				// easy to check a binding against its lookup.
				m_xlt_setup = (xlt_setup)Marshal.GetDelegateForFunctionPointer(fn_xlt_setup, typeof(xlt_setup));
				m_xlt_locate = (xlt_locate)Marshal.GetDelegateForFunctionPointer(fn_xlt_locate, typeof(xlt_locate));
				m_xlt_write = (xlt_write)Marshal.GetDelegateForFunctionPointer(fn_xlt_write, typeof(xlt_write));
				m_xlt_read = (xlt_read)Marshal.GetDelegateForFunctionPointer(fn_xlt_read, typeof(xlt_read));
				m_xlt_bank_freeze = (xlt_bank_freeze)Marshal.GetDelegateForFunctionPointer(fn_xlt_bank_freeze, typeof(xlt_bank_freeze));
				m_xlt_encrypt = (xlt_encrypt)Marshal.GetDelegateForFunctionPointer(fn_xlt_encrypt, typeof(xlt_encrypt));
				m_xlt_decrypt = (xlt_decrypt)Marshal.GetDelegateForFunctionPointer(fn_xlt_decrypt, typeof(xlt_decrypt));
				m_xlt_challenge = (xlt_challenge)Marshal.GetDelegateForFunctionPointer(fn_xlt_challenge, typeof(xlt_challenge));
				m_xlt_bank_lock = (xlt_bank_lock)Marshal.GetDelegateForFunctionPointer(fn_xlt_bank_lock, typeof(xlt_bank_lock));
				m_xlt_write_locked = (xlt_write_locked)Marshal.GetDelegateForFunctionPointer(fn_xlt_write_locked, typeof(xlt_write_locked));
				m_xlt_read_locked = (xlt_read_locked)Marshal.GetDelegateForFunctionPointer(fn_xlt_read_locked, typeof(xlt_read_locked));
				m_xlt_set_write_locked_serial_check = (xlt_set_write_locked_serial_check)Marshal.GetDelegateForFunctionPointer(fn_xlt_set_write_locked_serial_check, typeof(xlt_set_write_locked_serial_check));
				m_xlt_set_write_locked_group_check = (xlt_set_write_locked_group_check)Marshal.GetDelegateForFunctionPointer(fn_xlt_set_write_locked_group_check, typeof(xlt_set_write_locked_group_check));
				// Each assignment replaces whatever delegate the field held before. Fields are
				// written one by one in this order, so if a creation throws partway through, the
				// earlier fields already hold new delegates while m_ref_valid is still false.
				m_xlt_decrypt_locked_data = (xlt_decrypt_locked_data)Marshal.GetDelegateForFunctionPointer(fn_xlt_decrypt_locked_data, typeof(xlt_decrypt_locked_data));
				m_xlt_get_info_from_locked_bank = (xlt_get_info_from_locked_bank)Marshal.GetDelegateForFunctionPointer(fn_xlt_get_info_from_locked_bank, typeof(xlt_get_info_from_locked_bank));
				m_xlt_virg_demo = (xlt_virg_demo)Marshal.GetDelegateForFunctionPointer(fn_xlt_virg_demo, typeof(xlt_virg_demo));
				m_xlt_bank_lock2 = (xlt_bank_lock2)Marshal.GetDelegateForFunctionPointer(fn_xlt_bank_lock2, typeof(xlt_bank_lock2));
				m_xlt_set_write_locked2_serial_check = (xlt_set_write_locked2_serial_check)Marshal.GetDelegateForFunctionPointer(fn_xlt_set_write_locked2_serial_check, typeof(xlt_set_write_locked2_serial_check));
				m_xlt_set_write_locked2_group_check = (xlt_set_write_locked2_group_check)Marshal.GetDelegateForFunctionPointer(fn_xlt_set_write_locked2_group_check, typeof(xlt_set_write_locked2_group_check));
				m_xlt_decrypt_locked2_data = (xlt_decrypt_locked2_data)Marshal.GetDelegateForFunctionPointer(fn_xlt_decrypt_locked2_data, typeof(xlt_decrypt_locked2_data));
				// The xlt_init and xlt_close delegates are bound here like any other field.
				// Binding does not call them.
				m_xlt_init = (xlt_init)Marshal.GetDelegateForFunctionPointer(fn_xlt_init, typeof(xlt_init));
				m_xlt_close = (xlt_close)Marshal.GetDelegateForFunctionPointer(fn_xlt_close, typeof(xlt_close));
				m_xlt_session_set_key = (xlt_session_set_key)Marshal.GetDelegateForFunctionPointer(fn_xlt_session_set_key, typeof(xlt_session_set_key));
				m_xlt_session_encrypt = (xlt_session_encrypt)Marshal.GetDelegateForFunctionPointer(fn_xlt_session_encrypt, typeof(xlt_session_encrypt));
				m_xlt_session_decrypt = (xlt_session_decrypt)Marshal.GetDelegateForFunctionPointer(fn_xlt_session_decrypt, typeof(xlt_session_decrypt));
				m_xlt_session_wrap_key = (xlt_session_wrap_key)Marshal.GetDelegateForFunctionPointer(fn_xlt_session_wrap_key, typeof(xlt_session_wrap_key));
				m_xlt_rsa_generate_key = (xlt_rsa_generate_key)Marshal.GetDelegateForFunctionPointer(fn_xlt_rsa_generate_key, typeof(xlt_rsa_generate_key));
				m_xlt_rsa_wrap_privkey = (xlt_rsa_wrap_privkey)Marshal.GetDelegateForFunctionPointer(fn_xlt_rsa_wrap_privkey, typeof(xlt_rsa_wrap_privkey));
				m_xlt_rsa_wrap_privkey_sn = (xlt_rsa_wrap_privkey_sn)Marshal.GetDelegateForFunctionPointer(fn_xlt_rsa_wrap_privkey_sn, typeof(xlt_rsa_wrap_privkey_sn));
				m_xlt_rsa_set_privkey = (xlt_rsa_set_privkey)Marshal.GetDelegateForFunctionPointer(fn_xlt_rsa_set_privkey, typeof(xlt_rsa_set_privkey));
				m_xlt_never_use_this_rsa_encrypt = (xlt_never_use_this_rsa_encrypt)Marshal.GetDelegateForFunctionPointer(fn_xlt_never_use_this_rsa_encrypt, typeof(xlt_never_use_this_rsa_encrypt));
				m_xlt_never_use_this_rsa_sw_decrypt = (xlt_never_use_this_rsa_sw_decrypt)Marshal.GetDelegateForFunctionPointer(fn_xlt_never_use_this_rsa_sw_decrypt, typeof(xlt_never_use_this_rsa_sw_decrypt));
				m_xlt_rsa_decrypt = (xlt_rsa_decrypt)Marshal.GetDelegateForFunctionPointer(fn_xlt_rsa_decrypt, typeof(xlt_rsa_decrypt));
				m_xlt_storage_get_mem_size = (xlt_storage_get_mem_size)Marshal.GetDelegateForFunctionPointer(fn_xlt_storage_get_mem_size, typeof(xlt_storage_get_mem_size));
				m_xlt_storage_set = (xlt_storage_set)Marshal.GetDelegateForFunctionPointer(fn_xlt_storage_set, typeof(xlt_storage_set));
				m_xlt_storage_unlock = (xlt_storage_unlock)Marshal.GetDelegateForFunctionPointer(fn_xlt_storage_unlock, typeof(xlt_storage_unlock));
				m_xlt_storage_unlock_ro = (xlt_storage_unlock_ro)Marshal.GetDelegateForFunctionPointer(fn_xlt_storage_unlock_ro, typeof(xlt_storage_unlock_ro));
				m_xlt_storage_lock = (xlt_storage_lock)Marshal.GetDelegateForFunctionPointer(fn_xlt_storage_lock, typeof(xlt_storage_lock));
				m_xlt_update_get_counter = (xlt_update_get_counter)Marshal.GetDelegateForFunctionPointer(fn_xlt_update_get_counter, typeof(xlt_update_get_counter));
				m_xlt_get_timer = (xlt_get_timer)Marshal.GetDelegateForFunctionPointer(fn_xlt_get_timer, typeof(xlt_get_timer));
				m_xlt_generate_counter_settings = (xlt_generate_counter_settings)Marshal.GetDelegateForFunctionPointer(fn_xlt_generate_counter_settings, typeof(xlt_generate_counter_settings));
				m_xlt_generate_timer_settings = (xlt_generate_timer_settings)Marshal.GetDelegateForFunctionPointer(fn_xlt_generate_timer_settings, typeof(xlt_generate_timer_settings));
				m_xlt_generate_timer_add_settings = (xlt_generate_timer_add_settings)Marshal.GetDelegateForFunctionPointer(fn_xlt_generate_timer_add_settings, typeof(xlt_generate_timer_add_settings));
				m_xlt_enc_apply_timer_counter = (xlt_enc_apply_timer_counter)Marshal.GetDelegateForFunctionPointer(fn_xlt_enc_apply_timer_counter, typeof(xlt_enc_apply_timer_counter));
				m_xlt_enc_read_counters = (xlt_enc_read_counters)Marshal.GetDelegateForFunctionPointer(fn_xlt_enc_read_counters, typeof(xlt_enc_read_counters));
				m_xlt_enc_read_timer = (xlt_enc_read_timer)Marshal.GetDelegateForFunctionPointer(fn_xlt_enc_read_timer, typeof(xlt_enc_read_timer));
				m_xlt_timer_counters_retrieve = (xlt_timer_counters_retrieve)Marshal.GetDelegateForFunctionPointer(fn_xlt_timer_counters_retrieve, typeof(xlt_timer_counters_retrieve));
				m_xlt_enc_read_date = (xlt_enc_read_date)Marshal.GetDelegateForFunctionPointer(fn_xlt_enc_read_date, typeof(xlt_enc_read_date));
				m_xlt_read_date = (xlt_read_date)Marshal.GetDelegateForFunctionPointer(fn_xlt_read_date, typeof(xlt_read_date));
				m_xlt_set_date = (xlt_set_date)Marshal.GetDelegateForFunctionPointer(fn_xlt_set_date, typeof(xlt_set_date));
				m_xlt_date_get_challenge = (xlt_date_get_challenge)Marshal.GetDelegateForFunctionPointer(fn_xlt_date_get_challenge, typeof(xlt_date_get_challenge));
				m_xlt_generate_date_expiration_cmd = (xlt_generate_date_expiration_cmd)Marshal.GetDelegateForFunctionPointer(fn_xlt_generate_date_expiration_cmd, typeof(xlt_generate_date_expiration_cmd));
				m_xlt_generate_signed_date_cmd = (xlt_generate_signed_date_cmd)Marshal.GetDelegateForFunctionPointer(fn_xlt_generate_signed_date_cmd, typeof(xlt_generate_signed_date_cmd));
				m_xlt_apply_date_enc_cmd = (xlt_apply_date_enc_cmd)Marshal.GetDelegateForFunctionPointer(fn_xlt_apply_date_enc_cmd, typeof(xlt_apply_date_enc_cmd));
				m_xlt_date_enc_retrieve = (xlt_date_enc_retrieve)Marshal.GetDelegateForFunctionPointer(fn_xlt_date_enc_retrieve, typeof(xlt_date_enc_retrieve));
				m_xlt_date_manage = (xlt_date_manage)Marshal.GetDelegateForFunctionPointer(fn_xlt_date_manage, typeof(xlt_date_manage));
				m_xlt_date_manage_get_num_log_records = (xlt_date_manage_get_num_log_records)Marshal.GetDelegateForFunctionPointer(fn_xlt_date_manage_get_num_log_records, typeof(xlt_date_manage_get_num_log_records));
				m_xlt_date_manage_get_log_records = (xlt_date_manage_get_log_records)Marshal.GetDelegateForFunctionPointer(fn_xlt_date_manage_get_log_records, typeof(xlt_date_manage_get_log_records));
				// The xnd_ bindings start here and use the same handle-derived addresses. Every
				// delegate in this method points into the single module held in m_pDll.
				m_xnd_xlt_init = (xnd_xlt_init)Marshal.GetDelegateForFunctionPointer(fn_xnd_xlt_init, typeof(xnd_xlt_init));
				m_xnd_xlt_env_create = (xnd_xlt_env_create)Marshal.GetDelegateForFunctionPointer(fn_xnd_xlt_env_create, typeof(xnd_xlt_env_create));
				m_xnd_xlt_env_release = (xnd_xlt_env_release)Marshal.GetDelegateForFunctionPointer(fn_xnd_xlt_env_release, typeof(xnd_xlt_env_release));
				m_xnd_device_find_create = (xnd_device_find_create)Marshal.GetDelegateForFunctionPointer(fn_xnd_device_find_create, typeof(xnd_device_find_create));
				m_xnd_device_find_create2 = (xnd_device_find_create2)Marshal.GetDelegateForFunctionPointer(fn_xnd_device_find_create2, typeof(xnd_device_find_create2));
				m_xnd_device_find_next = (xnd_device_find_next)Marshal.GetDelegateForFunctionPointer(fn_xnd_device_find_next, typeof(xnd_device_find_next));
				m_xnd_device_find_stop = (xnd_device_find_stop)Marshal.GetDelegateForFunctionPointer(fn_xnd_device_find_stop, typeof(xnd_device_find_stop));
				m_xnd_device_find_finalize = (xnd_device_find_finalize)Marshal.GetDelegateForFunctionPointer(fn_xnd_device_find_finalize, typeof(xnd_device_find_finalize));
				m_xnd_net_data_create_from_addr_port = (xnd_net_data_create_from_addr_port)Marshal.GetDelegateForFunctionPointer(fn_xnd_net_data_create_from_addr_port, typeof(xnd_net_data_create_from_addr_port));
				m_xnd_net_data_create_resolving_addr_port = (xnd_net_data_create_resolving_addr_port)Marshal.GetDelegateForFunctionPointer(fn_xnd_net_data_create_resolving_addr_port, typeof(xnd_net_data_create_resolving_addr_port));
				m_xnd_net_data_create_local_search = (xnd_net_data_create_local_search)Marshal.GetDelegateForFunctionPointer(fn_xnd_net_data_create_local_search, typeof(xnd_net_data_create_local_search));
				m_xnd_net_data_create_resolving_local_search = (xnd_net_data_create_resolving_local_search)Marshal.GetDelegateForFunctionPointer(fn_xnd_net_data_create_resolving_local_search, typeof(xnd_net_data_create_resolving_local_search));
				m_xnd_net_data_create_from_sock_addr = (xnd_net_data_create_from_sock_addr)Marshal.GetDelegateForFunctionPointer(fn_xnd_net_data_create_from_sock_addr, typeof(xnd_net_data_create_from_sock_addr));
				m_xnd_net_data_acquire = (xnd_net_data_acquire)Marshal.GetDelegateForFunctionPointer(fn_xnd_net_data_acquire, typeof(xnd_net_data_acquire));
				m_xnd_net_data_release = (xnd_net_data_release)Marshal.GetDelegateForFunctionPointer(fn_xnd_net_data_release, typeof(xnd_net_data_release));
				m_xnd_net_data_get_addr = (xnd_net_data_get_addr)Marshal.GetDelegateForFunctionPointer(fn_xnd_net_data_get_addr, typeof(xnd_net_data_get_addr));
				m_xnd_net_data_to_bytes_alloc = (xnd_net_data_to_bytes_alloc)Marshal.GetDelegateForFunctionPointer(fn_xnd_net_data_to_bytes_alloc, typeof(xnd_net_data_to_bytes_alloc));
				m_xnd_net_data_from_bytes_create = (xnd_net_data_from_bytes_create)Marshal.GetDelegateForFunctionPointer(fn_xnd_net_data_from_bytes_create, typeof(xnd_net_data_from_bytes_create));
				// The keydata constructor delegates are bound next, each to its own type, so
				// callers choose a constructor by field.
				m_xnd_keydata_from_keyblob_create = (xnd_keydata_from_keyblob_create)Marshal.GetDelegateForFunctionPointer(fn_xnd_keydata_from_keyblob_create, typeof(xnd_keydata_from_keyblob_create));
				m_xnd_keydata_from_keyblob_create2 = (xnd_keydata_from_keyblob_create2)Marshal.GetDelegateForFunctionPointer(fn_xnd_keydata_from_keyblob_create2, typeof(xnd_keydata_from_keyblob_create2));
				m_xnd_keydata_rsa_xlt_priv_key_create = (xnd_keydata_rsa_xlt_priv_key_create)Marshal.GetDelegateForFunctionPointer(fn_xnd_keydata_rsa_xlt_priv_key_create, typeof(xnd_keydata_rsa_xlt_priv_key_create));
				m_xnd_keydata_rsa_pqe_priv_key_create = (xnd_keydata_rsa_pqe_priv_key_create)Marshal.GetDelegateForFunctionPointer(fn_xnd_keydata_rsa_pqe_priv_key_create, typeof(xnd_keydata_rsa_pqe_priv_key_create));
				m_xnd_keydata_rsa_priv_key_is_correct = (xnd_keydata_rsa_priv_key_is_correct)Marshal.GetDelegateForFunctionPointer(fn_xnd_keydata_rsa_priv_key_is_correct, typeof(xnd_keydata_rsa_priv_key_is_correct));
				m_xnd_keydata_rsa_pub_key_from_priv_create = (xnd_keydata_rsa_pub_key_from_priv_create)Marshal.GetDelegateForFunctionPointer(fn_xnd_keydata_rsa_pub_key_from_priv_create, typeof(xnd_keydata_rsa_pub_key_from_priv_create));
				m_xnd_keydata_rsa_pub_key_create = (xnd_keydata_rsa_pub_key_create)Marshal.GetDelegateForFunctionPointer(fn_xnd_keydata_rsa_pub_key_create, typeof(xnd_keydata_rsa_pub_key_create));
				m_xnd_keydata_aes_key_create = (xnd_keydata_aes_key_create)Marshal.GetDelegateForFunctionPointer(fn_xnd_keydata_aes_key_create, typeof(xnd_keydata_aes_key_create));
				m_xnd_keydata_create_from_wrapstring = (xnd_keydata_create_from_wrapstring)Marshal.GetDelegateForFunctionPointer(fn_xnd_keydata_create_from_wrapstring, typeof(xnd_keydata_create_from_wrapstring));
				m_xnd_keydata_acquire = (xnd_keydata_acquire)Marshal.GetDelegateForFunctionPointer(fn_xnd_keydata_acquire, typeof(xnd_keydata_acquire));
				m_xnd_keydata_release = (xnd_keydata_release)Marshal.GetDelegateForFunctionPointer(fn_xnd_keydata_release, typeof(xnd_keydata_release));
				m_xnd_keydata_get_type = (xnd_keydata_get_type)Marshal.GetDelegateForFunctionPointer(fn_xnd_keydata_get_type, typeof(xnd_keydata_get_type));
				m_xnd_keydata_get_info_type = (xnd_keydata_get_info_type)Marshal.GetDelegateForFunctionPointer(fn_xnd_keydata_get_info_type, typeof(xnd_keydata_get_info_type));
				m_xnd_keydata_create_from_keyinfo = (xnd_keydata_create_from_keyinfo)Marshal.GetDelegateForFunctionPointer(fn_xnd_keydata_create_from_keyinfo, typeof(xnd_keydata_create_from_keyinfo));
				m_xnd_keydata_get_as_aes_key = (xnd_keydata_get_as_aes_key)Marshal.GetDelegateForFunctionPointer(fn_xnd_keydata_get_as_aes_key, typeof(xnd_keydata_get_as_aes_key));
				m_xnd_keydata_get_as_formatted_rsa_pub_key = (xnd_keydata_get_as_formatted_rsa_pub_key)Marshal.GetDelegateForFunctionPointer(fn_xnd_keydata_get_as_formatted_rsa_pub_key, typeof(xnd_keydata_get_as_formatted_rsa_pub_key));
				m_xnd_keydata_get_as_formatted_rsa_pqe_priv_key = (xnd_keydata_get_as_formatted_rsa_pqe_priv_key)Marshal.GetDelegateForFunctionPointer(fn_xnd_keydata_get_as_formatted_rsa_pqe_priv_key, typeof(xnd_keydata_get_as_formatted_rsa_pqe_priv_key));
				m_xnd_keydata_get_as_formatted_rsa_xlt_priv_key = (xnd_keydata_get_as_formatted_rsa_xlt_priv_key)Marshal.GetDelegateForFunctionPointer(fn_xnd_keydata_get_as_formatted_rsa_xlt_priv_key, typeof(xnd_keydata_get_as_formatted_rsa_xlt_priv_key));
				m_xnd_keydata_get_rsa_mod_byte_len = (xnd_keydata_get_rsa_mod_byte_len)Marshal.GetDelegateForFunctionPointer(fn_xnd_keydata_get_rsa_mod_byte_len, typeof(xnd_keydata_get_rsa_mod_byte_len));
				m_xnd_keydata_get_key_len = (xnd_keydata_get_key_len)Marshal.GetDelegateForFunctionPointer(fn_xnd_keydata_get_key_len, typeof(xnd_keydata_get_key_len));
				m_xnd_keydata_get_as_formatted_key = (xnd_keydata_get_as_formatted_key)Marshal.GetDelegateForFunctionPointer(fn_xnd_keydata_get_as_formatted_key, typeof(xnd_keydata_get_as_formatted_key));
				m_xnd_keydata_allocget_as_blob = (xnd_keydata_allocget_as_blob)Marshal.GetDelegateForFunctionPointer(fn_xnd_keydata_allocget_as_blob, typeof(xnd_keydata_allocget_as_blob));
				m_xnd_keydata_rsa_generate_private_create = (xnd_keydata_rsa_generate_private_create)Marshal.GetDelegateForFunctionPointer(fn_xnd_keydata_rsa_generate_private_create, typeof(xnd_keydata_rsa_generate_private_create));
				// The RSA leb getters are bound in the same order they were looked up, each to its
				// own delegate type.
				m_xnd_rsa_get_modulus_leb = (xnd_rsa_get_modulus_leb)Marshal.GetDelegateForFunctionPointer(fn_xnd_rsa_get_modulus_leb, typeof(xnd_rsa_get_modulus_leb));
				m_xnd_rsa_get_pub_exp_leb = (xnd_rsa_get_pub_exp_leb)Marshal.GetDelegateForFunctionPointer(fn_xnd_rsa_get_pub_exp_leb, typeof(xnd_rsa_get_pub_exp_leb));
				m_xnd_rsa_get_p_leb = (xnd_rsa_get_p_leb)Marshal.GetDelegateForFunctionPointer(fn_xnd_rsa_get_p_leb, typeof(xnd_rsa_get_p_leb));
				m_xnd_rsa_get_q_leb = (xnd_rsa_get_q_leb)Marshal.GetDelegateForFunctionPointer(fn_xnd_rsa_get_q_leb, typeof(xnd_rsa_get_q_leb));
				m_xnd_rsa_get_dp_leb = (xnd_rsa_get_dp_leb)Marshal.GetDelegateForFunctionPointer(fn_xnd_rsa_get_dp_leb, typeof(xnd_rsa_get_dp_leb));
				m_xnd_rsa_get_dq_leb = (xnd_rsa_get_dq_leb)Marshal.GetDelegateForFunctionPointer(fn_xnd_rsa_get_dq_leb, typeof(xnd_rsa_get_dq_leb));
				m_xnd_rsa_get_qinv_leb = (xnd_rsa_get_qinv_leb)Marshal.GetDelegateForFunctionPointer(fn_xnd_rsa_get_qinv_leb, typeof(xnd_rsa_get_qinv_leb));
				m_xnd_rsa_convert_leb_to_bignum_string = (xnd_rsa_convert_leb_to_bignum_string)Marshal.GetDelegateForFunctionPointer(fn_xnd_rsa_convert_leb_to_bignum_string, typeof(xnd_rsa_convert_leb_to_bignum_string));
				m_xnd_rsa_convert_bignum_string_to_leb = (xnd_rsa_convert_bignum_string_to_leb)Marshal.GetDelegateForFunctionPointer(fn_xnd_rsa_convert_bignum_string_to_leb, typeof(xnd_rsa_convert_bignum_string_to_leb));
				m_xnd_keydata_rsa_priv_key_create_from_pqe_leb = (xnd_keydata_rsa_priv_key_create_from_pqe_leb)Marshal.GetDelegateForFunctionPointer(fn_xnd_keydata_rsa_priv_key_create_from_pqe_leb, typeof(xnd_keydata_rsa_priv_key_create_from_pqe_leb));
				m_xnd_keydata_rsa_pub_key_create_from_me_leb = (xnd_keydata_rsa_pub_key_create_from_me_leb)Marshal.GetDelegateForFunctionPointer(fn_xnd_keydata_rsa_pub_key_create_from_me_leb, typeof(xnd_keydata_rsa_pub_key_create_from_me_leb));
				m_xnd_rsa_raw_encrypt_leb = (xnd_rsa_raw_encrypt_leb)Marshal.GetDelegateForFunctionPointer(fn_xnd_rsa_raw_encrypt_leb, typeof(xnd_rsa_raw_encrypt_leb));
				m_xnd_rsa_raw_decrypt_leb = (xnd_rsa_raw_decrypt_leb)Marshal.GetDelegateForFunctionPointer(fn_xnd_rsa_raw_decrypt_leb, typeof(xnd_rsa_raw_decrypt_leb));
				m_xnd_rsa_calc_mod_key_leb = (xnd_rsa_calc_mod_key_leb)Marshal.GetDelegateForFunctionPointer(fn_xnd_rsa_calc_mod_key_leb, typeof(xnd_rsa_calc_mod_key_leb));
				// m_xnd_free is bound from the first xnd_free lookup.
				m_xnd_free = (xnd_free)Marshal.GetDelegateForFunctionPointer(fn_xnd_free, typeof(xnd_free));
				// m_xnd_free_IntPtr is built from the second xnd_free lookup, so it reaches the
				// same native code as m_xnd_free through a different delegate type.
				m_xnd_free_IntPtr = (xnd_free_IntPtr)Marshal.GetDelegateForFunctionPointer(fn_xnd_free_IntPtr, typeof(xnd_free_IntPtr));
				m_xnd_keydata_to_bytes_alloc = (xnd_keydata_to_bytes_alloc)Marshal.GetDelegateForFunctionPointer(fn_xnd_keydata_to_bytes_alloc, typeof(xnd_keydata_to_bytes_alloc));
				m_xnd_keydata_from_bytes_create = (xnd_keydata_from_bytes_create)Marshal.GetDelegateForFunctionPointer(fn_xnd_keydata_from_bytes_create, typeof(xnd_keydata_from_bytes_create));
				m_xnd_rand = (xnd_rand)Marshal.GetDelegateForFunctionPointer(fn_xnd_rand, typeof(xnd_rand));
				m_xnd_allocget_user_data = (xnd_allocget_user_data)Marshal.GetDelegateForFunctionPointer(fn_xnd_allocget_user_data, typeof(xnd_allocget_user_data));
				m_xnd_get_user_name_from_user_data_blob = (xnd_get_user_name_from_user_data_blob)Marshal.GetDelegateForFunctionPointer(fn_xnd_get_user_name_from_user_data_blob, typeof(xnd_get_user_name_from_user_data_blob));
				m_xnd_create_keydata_from_user_data_blob = (xnd_create_keydata_from_user_data_blob)Marshal.GetDelegateForFunctionPointer(fn_xnd_create_keydata_from_user_data_blob, typeof(xnd_create_keydata_from_user_data_blob));
				// The devctx_data delegates, including the numbered add_xnodus variants, are
				// assigned here. Each numbered form keeps its own field.
				m_xnd_xlt_devctx_data_create = (xnd_xlt_devctx_data_create)Marshal.GetDelegateForFunctionPointer(fn_xnd_xlt_devctx_data_create, typeof(xnd_xlt_devctx_data_create));
				m_xnd_xlt_devctx_data_release = (xnd_xlt_devctx_data_release)Marshal.GetDelegateForFunctionPointer(fn_xnd_xlt_devctx_data_release, typeof(xnd_xlt_devctx_data_release));
				m_xnd_xlt_devctx_data_acquire = (xnd_xlt_devctx_data_acquire)Marshal.GetDelegateForFunctionPointer(fn_xnd_xlt_devctx_data_acquire, typeof(xnd_xlt_devctx_data_acquire));
				m_xnd_xlt_add_xnodus_to_devctx_data = (xnd_xlt_add_xnodus_to_devctx_data)Marshal.GetDelegateForFunctionPointer(fn_xnd_xlt_add_xnodus_to_devctx_data, typeof(xnd_xlt_add_xnodus_to_devctx_data));
				m_xnd_xlt_add_xnodus_to_devctx_data2 = (xnd_xlt_add_xnodus_to_devctx_data2)Marshal.GetDelegateForFunctionPointer(fn_xnd_xlt_add_xnodus_to_devctx_data2, typeof(xnd_xlt_add_xnodus_to_devctx_data2));
				m_xnd_xlt_add_xnodus_to_devctx_data3 = (xnd_xlt_add_xnodus_to_devctx_data3)Marshal.GetDelegateForFunctionPointer(fn_xnd_xlt_add_xnodus_to_devctx_data3, typeof(xnd_xlt_add_xnodus_to_devctx_data3));
				m_xnd_xlt_add_xnodus_to_devctx_data4 = (xnd_xlt_add_xnodus_to_devctx_data4)Marshal.GetDelegateForFunctionPointer(fn_xnd_xlt_add_xnodus_to_devctx_data4, typeof(xnd_xlt_add_xnodus_to_devctx_data4));
				m_xnd_xlt_add_xlight_to_devctx_data = (xnd_xlt_add_xlight_to_devctx_data)Marshal.GetDelegateForFunctionPointer(fn_xnd_xlt_add_xlight_to_devctx_data, typeof(xnd_xlt_add_xlight_to_devctx_data));
				m_xnd_xlt_devctx_data_to_bytes_alloc = (xnd_xlt_devctx_data_to_bytes_alloc)Marshal.GetDelegateForFunctionPointer(fn_xnd_xlt_devctx_data_to_bytes_alloc, typeof(xnd_xlt_devctx_data_to_bytes_alloc));
				m_xnd_xlt_devctx_data_from_bytes_create = (xnd_xlt_devctx_data_from_bytes_create)Marshal.GetDelegateForFunctionPointer(fn_xnd_xlt_devctx_data_from_bytes_create, typeof(xnd_xlt_devctx_data_from_bytes_create));
				m_xnd_xlt_devctx_xnodus_create = (xnd_xlt_devctx_xnodus_create)Marshal.GetDelegateForFunctionPointer(fn_xnd_xlt_devctx_xnodus_create, typeof(xnd_xlt_devctx_xnodus_create));
				m_xnd_xlt_devctx_xnodus_create2 = (xnd_xlt_devctx_xnodus_create2)Marshal.GetDelegateForFunctionPointer(fn_xnd_xlt_devctx_xnodus_create2, typeof(xnd_xlt_devctx_xnodus_create2));
				m_xnd_xlt_devctx_xnodus_create3 = (xnd_xlt_devctx_xnodus_create3)Marshal.GetDelegateForFunctionPointer(fn_xnd_xlt_devctx_xnodus_create3, typeof(xnd_xlt_devctx_xnodus_create3));
				m_xnd_xlt_devctx_xnodus_create4 = (xnd_xlt_devctx_xnodus_create4)Marshal.GetDelegateForFunctionPointer(fn_xnd_xlt_devctx_xnodus_create4, typeof(xnd_xlt_devctx_xnodus_create4));
				m_xnd_xlt_devctx_xlight_create = (xnd_xlt_devctx_xlight_create)Marshal.GetDelegateForFunctionPointer(fn_xnd_xlt_devctx_xlight_create, typeof(xnd_xlt_devctx_xlight_create));
				m_xnd_xlt_devctx_create = (xnd_xlt_devctx_create)Marshal.GetDelegateForFunctionPointer(fn_xnd_xlt_devctx_create, typeof(xnd_xlt_devctx_create));
				m_xnd_xlt_devctx_release = (xnd_xlt_devctx_release)Marshal.GetDelegateForFunctionPointer(fn_xnd_xlt_devctx_release, typeof(xnd_xlt_devctx_release));
				m_xnd_xlt_devctx_acquire = (xnd_xlt_devctx_acquire)Marshal.GetDelegateForFunctionPointer(fn_xnd_xlt_devctx_acquire, typeof(xnd_xlt_devctx_acquire));
				m_xnd_xlt_devctx_get_device_index = (xnd_xlt_devctx_get_device_index)Marshal.GetDelegateForFunctionPointer(fn_xnd_xlt_devctx_get_device_index, typeof(xnd_xlt_devctx_get_device_index));
				// The three session_open delegates are stored in separate fields, so a caller
				// chooses a variant by choosing the field.
				m_xnd_xlt_session_open = (xnd_xlt_session_open)Marshal.GetDelegateForFunctionPointer(fn_xnd_xlt_session_open, typeof(xnd_xlt_session_open));
				m_xnd_xlt_session_open2 = (xnd_xlt_session_open2)Marshal.GetDelegateForFunctionPointer(fn_xnd_xlt_session_open2, typeof(xnd_xlt_session_open2));
				m_xnd_xlt_session_open3 = (xnd_xlt_session_open3)Marshal.GetDelegateForFunctionPointer(fn_xnd_xlt_session_open3, typeof(xnd_xlt_session_open3));
				m_xnd_xlt_session_close = (xnd_xlt_session_close)Marshal.GetDelegateForFunctionPointer(fn_xnd_xlt_session_close, typeof(xnd_xlt_session_close));
				m_xnd_xlt_session_keep_alive = (xnd_xlt_session_keep_alive)Marshal.GetDelegateForFunctionPointer(fn_xnd_xlt_session_keep_alive, typeof(xnd_xlt_session_keep_alive));
				m_xnd_xlt_get_devctx_type = (xnd_xlt_get_devctx_type)Marshal.GetDelegateForFunctionPointer(fn_xnd_xlt_get_devctx_type, typeof(xnd_xlt_get_devctx_type));
				m_xnd_xlt_is_session_open = (xnd_xlt_is_session_open)Marshal.GetDelegateForFunctionPointer(fn_xnd_xlt_is_session_open, typeof(xnd_xlt_is_session_open));
				m_xnd_module_devctx_create = (xnd_module_devctx_create)Marshal.GetDelegateForFunctionPointer(fn_xnd_module_devctx_create, typeof(xnd_module_devctx_create));
				m_xnd_module_devctx_release = (xnd_module_devctx_release)Marshal.GetDelegateForFunctionPointer(fn_xnd_module_devctx_release, typeof(xnd_module_devctx_release));
				m_xnd_module_get_index = (xnd_module_get_index)Marshal.GetDelegateForFunctionPointer(fn_xnd_module_get_index, typeof(xnd_module_get_index));
				m_xnd_get_info = (xnd_get_info)Marshal.GetDelegateForFunctionPointer(fn_xnd_get_info, typeof(xnd_get_info));
				m_xnd_init_device = (xnd_init_device)Marshal.GetDelegateForFunctionPointer(fn_xnd_init_device, typeof(xnd_init_device));
				m_xnd_virginize = (xnd_virginize)Marshal.GetDelegateForFunctionPointer(fn_xnd_virginize, typeof(xnd_virginize));
				m_xnd_set_network_param = (xnd_set_network_param)Marshal.GetDelegateForFunctionPointer(fn_xnd_set_network_param, typeof(xnd_set_network_param));
				m_xnd_set_visible_info = (xnd_set_visible_info)Marshal.GetDelegateForFunctionPointer(fn_xnd_set_visible_info, typeof(xnd_set_visible_info));
				m_xnd_get_user_list_start = (xnd_get_user_list_start)Marshal.GetDelegateForFunctionPointer(fn_xnd_get_user_list_start, typeof(xnd_get_user_list_start));
				// The reserved entries get delegate fields too, even though nothing in this method
				// calls them.
				m_xnd_reserved1 = (xnd_reserved1)Marshal.GetDelegateForFunctionPointer(fn_xnd_reserved1, typeof(xnd_reserved1));
				m_xnd_get_user_list_next = (xnd_get_user_list_next)Marshal.GetDelegateForFunctionPointer(fn_xnd_get_user_list_next, typeof(xnd_get_user_list_next));
				m_xnd_get_user_list_finalize = (xnd_get_user_list_finalize)Marshal.GetDelegateForFunctionPointer(fn_xnd_get_user_list_finalize, typeof(xnd_get_user_list_finalize));
				m_xnd_reserved2 = (xnd_reserved2)Marshal.GetDelegateForFunctionPointer(fn_xnd_reserved2, typeof(xnd_reserved2));
				m_xnd_reserved3 = (xnd_reserved3)Marshal.GetDelegateForFunctionPointer(fn_xnd_reserved3, typeof(xnd_reserved3));
				m_xnd_reserved4 = (xnd_reserved4)Marshal.GetDelegateForFunctionPointer(fn_xnd_reserved4, typeof(xnd_reserved4));
				m_xnd_get_user_info = (xnd_get_user_info)Marshal.GetDelegateForFunctionPointer(fn_xnd_get_user_info, typeof(xnd_get_user_info));
				m_xnd_get_current_user_info = (xnd_get_current_user_info)Marshal.GetDelegateForFunctionPointer(fn_xnd_get_current_user_info, typeof(xnd_get_current_user_info));
				m_xnd_create_user = (xnd_create_user)Marshal.GetDelegateForFunctionPointer(fn_xnd_create_user, typeof(xnd_create_user));
				m_xnd_update_user = (xnd_update_user)Marshal.GetDelegateForFunctionPointer(fn_xnd_update_user, typeof(xnd_update_user));
				m_xnd_delete_user = (xnd_delete_user)Marshal.GetDelegateForFunctionPointer(fn_xnd_delete_user, typeof(xnd_delete_user));
				m_xnd_change_user_key = (xnd_change_user_key)Marshal.GetDelegateForFunctionPointer(fn_xnd_change_user_key, typeof(xnd_change_user_key));
				m_xnd_start_sbl = (xnd_start_sbl)Marshal.GetDelegateForFunctionPointer(fn_xnd_start_sbl, typeof(xnd_start_sbl));
				m_xnd_close_all_sessions = (xnd_close_all_sessions)Marshal.GetDelegateForFunctionPointer(fn_xnd_close_all_sessions, typeof(xnd_close_all_sessions));
				m_xnd_virginize_xlight = (xnd_virginize_xlight)Marshal.GetDelegateForFunctionPointer(fn_xnd_virginize_xlight, typeof(xnd_virginize_xlight));
				// The non_volatile and volatile delegates are bound here, matching the lookups in
				// the same order.
				m_xnd_non_volatile_key_set = (xnd_non_volatile_key_set)Marshal.GetDelegateForFunctionPointer(fn_xnd_non_volatile_key_set, typeof(xnd_non_volatile_key_set));
				m_xnd_non_volatile_encrypt = (xnd_non_volatile_encrypt)Marshal.GetDelegateForFunctionPointer(fn_xnd_non_volatile_encrypt, typeof(xnd_non_volatile_encrypt));
				m_xnd_non_volatile_decrypt = (xnd_non_volatile_decrypt)Marshal.GetDelegateForFunctionPointer(fn_xnd_non_volatile_decrypt, typeof(xnd_non_volatile_decrypt));
				m_xnd_set_permission_mask = (xnd_set_permission_mask)Marshal.GetDelegateForFunctionPointer(fn_xnd_set_permission_mask, typeof(xnd_set_permission_mask));
				m_xnd_volatile_key_wrap = (xnd_volatile_key_wrap)Marshal.GetDelegateForFunctionPointer(fn_xnd_volatile_key_wrap, typeof(xnd_volatile_key_wrap));
				m_xnd_volatile_key_set = (xnd_volatile_key_set)Marshal.GetDelegateForFunctionPointer(fn_xnd_volatile_key_set, typeof(xnd_volatile_key_set));
				m_xnd_volatile_encrypt = (xnd_volatile_encrypt)Marshal.GetDelegateForFunctionPointer(fn_xnd_volatile_encrypt, typeof(xnd_volatile_encrypt));
				m_xnd_volatile_decrypt = (xnd_volatile_decrypt)Marshal.GetDelegateForFunctionPointer(fn_xnd_volatile_decrypt, typeof(xnd_volatile_decrypt));
				m_xnd_never_use_session_check_prepare = (xnd_never_use_session_check_prepare)Marshal.GetDelegateForFunctionPointer(fn_xnd_never_use_session_check_prepare, typeof(xnd_never_use_session_check_prepare));
				m_xnd_start_session_check = (xnd_start_session_check)Marshal.GetDelegateForFunctionPointer(fn_xnd_start_session_check, typeof(xnd_start_session_check));
				m_xnd_continue_session_check = (xnd_continue_session_check)Marshal.GetDelegateForFunctionPointer(fn_xnd_continue_session_check, typeof(xnd_continue_session_check));
				m_xnd_get_true_random = (xnd_get_true_random)Marshal.GetDelegateForFunctionPointer(fn_xnd_get_true_random, typeof(xnd_get_true_random));
				m_xnd_remote_cmd_start_sbl = (xnd_remote_cmd_start_sbl)Marshal.GetDelegateForFunctionPointer(fn_xnd_remote_cmd_start_sbl, typeof(xnd_remote_cmd_start_sbl));
				m_xnd_remote_resp_start_sbl = (xnd_remote_resp_start_sbl)Marshal.GetDelegateForFunctionPointer(fn_xnd_remote_resp_start_sbl, typeof(xnd_remote_resp_start_sbl));
				m_xnd_apply_remote_command = (xnd_apply_remote_command)Marshal.GetDelegateForFunctionPointer(fn_xnd_apply_remote_command, typeof(xnd_apply_remote_command));
				// The xnd_xlt_ mirrors of the xlt_ functions are bound into their own m_xnd_xlt_
				// fields. The xlt_ fields above are not shared with them.
				m_xnd_xlt_locate = (xnd_xlt_locate)Marshal.GetDelegateForFunctionPointer(fn_xnd_xlt_locate, typeof(xnd_xlt_locate));
				m_xnd_xlt_getinfo = (xnd_xlt_getinfo)Marshal.GetDelegateForFunctionPointer(fn_xnd_xlt_getinfo, typeof(xnd_xlt_getinfo));
				m_xnd_xlt_setup = (xnd_xlt_setup)Marshal.GetDelegateForFunctionPointer(fn_xnd_xlt_setup, typeof(xnd_xlt_setup));
				m_xnd_xlt_write = (xnd_xlt_write)Marshal.GetDelegateForFunctionPointer(fn_xnd_xlt_write, typeof(xnd_xlt_write));
				m_xnd_xlt_read = (xnd_xlt_read)Marshal.GetDelegateForFunctionPointer(fn_xnd_xlt_read, typeof(xnd_xlt_read));
				m_xnd_xlt_bank_lock = (xnd_xlt_bank_lock)Marshal.GetDelegateForFunctionPointer(fn_xnd_xlt_bank_lock, typeof(xnd_xlt_bank_lock));
				m_xnd_xlt_bank_lock2 = (xnd_xlt_bank_lock2)Marshal.GetDelegateForFunctionPointer(fn_xnd_xlt_bank_lock2, typeof(xnd_xlt_bank_lock2));
				m_xnd_xlt_bank_freeze = (xnd_xlt_bank_freeze)Marshal.GetDelegateForFunctionPointer(fn_xnd_xlt_bank_freeze, typeof(xnd_xlt_bank_freeze));
				m_xnd_xlt_encrypt = (xnd_xlt_encrypt)Marshal.GetDelegateForFunctionPointer(fn_xnd_xlt_encrypt, typeof(xnd_xlt_encrypt));
				m_xnd_xlt_decrypt = (xnd_xlt_decrypt)Marshal.GetDelegateForFunctionPointer(fn_xnd_xlt_decrypt, typeof(xnd_xlt_decrypt));
				m_xnd_xlt_challenge = (xnd_xlt_challenge)Marshal.GetDelegateForFunctionPointer(fn_xnd_xlt_challenge, typeof(xnd_xlt_challenge));
				m_xnd_xlt_session_set_key = (xnd_xlt_session_set_key)Marshal.GetDelegateForFunctionPointer(fn_xnd_xlt_session_set_key, typeof(xnd_xlt_session_set_key));
				m_xnd_xlt_session_encrypt = (xnd_xlt_session_encrypt)Marshal.GetDelegateForFunctionPointer(fn_xnd_xlt_session_encrypt, typeof(xnd_xlt_session_encrypt));
				m_xnd_xlt_session_decrypt = (xnd_xlt_session_decrypt)Marshal.GetDelegateForFunctionPointer(fn_xnd_xlt_session_decrypt, typeof(xnd_xlt_session_decrypt));
				m_xnd_xlt_session_wrap_key = (xnd_xlt_session_wrap_key)Marshal.GetDelegateForFunctionPointer(fn_xnd_xlt_session_wrap_key, typeof(xnd_xlt_session_wrap_key));
				m_xnd_xlt_rsa_generate_key = (xnd_xlt_rsa_generate_key)Marshal.GetDelegateForFunctionPointer(fn_xnd_xlt_rsa_generate_key, typeof(xnd_xlt_rsa_generate_key));
				m_xnd_xlt_rsa_wrap_privkey = (xnd_xlt_rsa_wrap_privkey)Marshal.GetDelegateForFunctionPointer(fn_xnd_xlt_rsa_wrap_privkey, typeof(xnd_xlt_rsa_wrap_privkey));
				m_xnd_xlt_rsa_wrap_privkey_sn = (xnd_xlt_rsa_wrap_privkey_sn)Marshal.GetDelegateForFunctionPointer(fn_xnd_xlt_rsa_wrap_privkey_sn, typeof(xnd_xlt_rsa_wrap_privkey_sn));
				m_xnd_xlt_rsa_set_privkey = (xnd_xlt_rsa_set_privkey)Marshal.GetDelegateForFunctionPointer(fn_xnd_xlt_rsa_set_privkey, typeof(xnd_xlt_rsa_set_privkey));
				m_xnd_xlt_never_use_this_rsa_encrypt = (xnd_xlt_never_use_this_rsa_encrypt)Marshal.GetDelegateForFunctionPointer(fn_xnd_xlt_never_use_this_rsa_encrypt, typeof(xnd_xlt_never_use_this_rsa_encrypt));
				m_xnd_xlt_never_use_this_rsa_sw_decrypt = (xnd_xlt_never_use_this_rsa_sw_decrypt)Marshal.GetDelegateForFunctionPointer(fn_xnd_xlt_never_use_this_rsa_sw_decrypt, typeof(xnd_xlt_never_use_this_rsa_sw_decrypt));
				m_xnd_xlt_rsa_decrypt = (xnd_xlt_rsa_decrypt)Marshal.GetDelegateForFunctionPointer(fn_xnd_xlt_rsa_decrypt, typeof(xnd_xlt_rsa_decrypt));
				// The locked and locked2 delegates for the xnd_xlt family are assigned here.
				m_xnd_xlt_write_locked = (xnd_xlt_write_locked)Marshal.GetDelegateForFunctionPointer(fn_xnd_xlt_write_locked, typeof(xnd_xlt_write_locked));
				m_xnd_xlt_read_locked = (xnd_xlt_read_locked)Marshal.GetDelegateForFunctionPointer(fn_xnd_xlt_read_locked, typeof(xnd_xlt_read_locked));
				m_xnd_xlt_set_write_locked_serial_check = (xnd_xlt_set_write_locked_serial_check)Marshal.GetDelegateForFunctionPointer(fn_xnd_xlt_set_write_locked_serial_check, typeof(xnd_xlt_set_write_locked_serial_check));
				m_xnd_xlt_set_write_locked_group_check = (xnd_xlt_set_write_locked_group_check)Marshal.GetDelegateForFunctionPointer(fn_xnd_xlt_set_write_locked_group_check, typeof(xnd_xlt_set_write_locked_group_check));
				m_xnd_xlt_set_write_locked2_serial_check = (xnd_xlt_set_write_locked2_serial_check)Marshal.GetDelegateForFunctionPointer(fn_xnd_xlt_set_write_locked2_serial_check, typeof(xnd_xlt_set_write_locked2_serial_check));
				m_xnd_xlt_set_write_locked2_group_check = (xnd_xlt_set_write_locked2_group_check)Marshal.GetDelegateForFunctionPointer(fn_xnd_xlt_set_write_locked2_group_check, typeof(xnd_xlt_set_write_locked2_group_check));
				m_xnd_xlt_decrypt_locked_data = (xnd_xlt_decrypt_locked_data)Marshal.GetDelegateForFunctionPointer(fn_xnd_xlt_decrypt_locked_data, typeof(xnd_xlt_decrypt_locked_data));
				m_xnd_xlt_decrypt_locked2_data = (xnd_xlt_decrypt_locked2_data)Marshal.GetDelegateForFunctionPointer(fn_xnd_xlt_decrypt_locked2_data, typeof(xnd_xlt_decrypt_locked2_data));
				m_xnd_xlt_get_info_from_locked_bank = (xnd_xlt_get_info_from_locked_bank)Marshal.GetDelegateForFunctionPointer(fn_xnd_xlt_get_info_from_locked_bank, typeof(xnd_xlt_get_info_from_locked_bank));
				m_xnd_xlt_virg_demo = (xnd_xlt_virg_demo)Marshal.GetDelegateForFunctionPointer(fn_xnd_xlt_virg_demo, typeof(xnd_xlt_virg_demo));
				m_xnd_xlt_setserial = (xnd_xlt_setserial)Marshal.GetDelegateForFunctionPointer(fn_xnd_xlt_setserial, typeof(xnd_xlt_setserial));
				m_xnd_xlt_storage_get_mem_size = (xnd_xlt_storage_get_mem_size)Marshal.GetDelegateForFunctionPointer(fn_xnd_xlt_storage_get_mem_size, typeof(xnd_xlt_storage_get_mem_size));
				m_xnd_xlt_storage_set = (xnd_xlt_storage_set)Marshal.GetDelegateForFunctionPointer(fn_xnd_xlt_storage_set, typeof(xnd_xlt_storage_set));
				m_xnd_xlt_storage_unlock = (xnd_xlt_storage_unlock)Marshal.GetDelegateForFunctionPointer(fn_xnd_xlt_storage_unlock, typeof(xnd_xlt_storage_unlock));
				m_xnd_xlt_storage_unlock_ro = (xnd_xlt_storage_unlock_ro)Marshal.GetDelegateForFunctionPointer(fn_xnd_xlt_storage_unlock_ro, typeof(xnd_xlt_storage_unlock_ro));
				m_xnd_xlt_storage_lock = (xnd_xlt_storage_lock)Marshal.GetDelegateForFunctionPointer(fn_xnd_xlt_storage_lock, typeof(xnd_xlt_storage_lock));
				m_xnd_xlt_reserved = (xnd_xlt_reserved)Marshal.GetDelegateForFunctionPointer(fn_xnd_xlt_reserved, typeof(xnd_xlt_reserved));
				m_xnd_xlt_reserved2 = (xnd_xlt_reserved2)Marshal.GetDelegateForFunctionPointer(fn_xnd_xlt_reserved2, typeof(xnd_xlt_reserved2));
				m_xnd_xlt_xlightsd_switch_to_nondemo = (xnd_xlt_xlightsd_switch_to_nondemo)Marshal.GetDelegateForFunctionPointer(fn_xnd_xlt_xlightsd_switch_to_nondemo, typeof(xnd_xlt_xlightsd_switch_to_nondemo));
				m_xnd_xlt_get_device_name = (xnd_xlt_get_device_name)Marshal.GetDelegateForFunctionPointer(fn_xnd_xlt_get_device_name, typeof(xnd_xlt_get_device_name));
				// The xnd_xlt counter and timer delegates follow the xnd_xlt lookup order, not the
				// xlt_ block's order.
				m_xnd_xlt_update_get_counter = (xnd_xlt_update_get_counter)Marshal.GetDelegateForFunctionPointer(fn_xnd_xlt_update_get_counter, typeof(xnd_xlt_update_get_counter));
				m_xnd_xlt_get_timer = (xnd_xlt_get_timer)Marshal.GetDelegateForFunctionPointer(fn_xnd_xlt_get_timer, typeof(xnd_xlt_get_timer));
				m_xnd_xlt_generate_counter_settings = (xnd_xlt_generate_counter_settings)Marshal.GetDelegateForFunctionPointer(fn_xnd_xlt_generate_counter_settings, typeof(xnd_xlt_generate_counter_settings));
				m_xnd_xlt_enc_apply_timer_counter = (xnd_xlt_enc_apply_timer_counter)Marshal.GetDelegateForFunctionPointer(fn_xnd_xlt_enc_apply_timer_counter, typeof(xnd_xlt_enc_apply_timer_counter));
				m_xnd_xlt_enc_read_counters = (xnd_xlt_enc_read_counters)Marshal.GetDelegateForFunctionPointer(fn_xnd_xlt_enc_read_counters, typeof(xnd_xlt_enc_read_counters));
				m_xnd_xlt_generate_timer_settings = (xnd_xlt_generate_timer_settings)Marshal.GetDelegateForFunctionPointer(fn_xnd_xlt_generate_timer_settings, typeof(xnd_xlt_generate_timer_settings));
				m_xnd_xlt_generate_timer_add_settings = (xnd_xlt_generate_timer_add_settings)Marshal.GetDelegateForFunctionPointer(fn_xnd_xlt_generate_timer_add_settings, typeof(xnd_xlt_generate_timer_add_settings));
				m_xnd_xlt_enc_read_timer = (xnd_xlt_enc_read_timer)Marshal.GetDelegateForFunctionPointer(fn_xnd_xlt_enc_read_timer, typeof(xnd_xlt_enc_read_timer));
				m_xnd_xlt_timer_counters_retrieve = (xnd_xlt_timer_counters_retrieve)Marshal.GetDelegateForFunctionPointer(fn_xnd_xlt_timer_counters_retrieve, typeof(xnd_xlt_timer_counters_retrieve));
				m_xnd_xlt_enc_read_date = (xnd_xlt_enc_read_date)Marshal.GetDelegateForFunctionPointer(fn_xnd_xlt_enc_read_date, typeof(xnd_xlt_enc_read_date));
				m_xnd_xlt_read_date = (xnd_xlt_read_date)Marshal.GetDelegateForFunctionPointer(fn_xnd_xlt_read_date, typeof(xnd_xlt_read_date));
				m_xnd_xlt_set_date = (xnd_xlt_set_date)Marshal.GetDelegateForFunctionPointer(fn_xnd_xlt_set_date, typeof(xnd_xlt_set_date));
				m_xnd_xlt_date_get_challenge = (xnd_xlt_date_get_challenge)Marshal.GetDelegateForFunctionPointer(fn_xnd_xlt_date_get_challenge, typeof(xnd_xlt_date_get_challenge));
				m_xnd_xlt_generate_date_expiration_cmd = (xnd_xlt_generate_date_expiration_cmd)Marshal.GetDelegateForFunctionPointer(fn_xnd_xlt_generate_date_expiration_cmd, typeof(xnd_xlt_generate_date_expiration_cmd));
				m_xnd_xlt_generate_signed_date_cmd = (xnd_xlt_generate_signed_date_cmd)Marshal.GetDelegateForFunctionPointer(fn_xnd_xlt_generate_signed_date_cmd, typeof(xnd_xlt_generate_signed_date_cmd));
				m_xnd_xlt_apply_date_enc_cmd = (xnd_xlt_apply_date_enc_cmd)Marshal.GetDelegateForFunctionPointer(fn_xnd_xlt_apply_date_enc_cmd, typeof(xnd_xlt_apply_date_enc_cmd));
				m_xnd_xlt_date_enc_retrieve = (xnd_xlt_date_enc_retrieve)Marshal.GetDelegateForFunctionPointer(fn_xnd_xlt_date_enc_retrieve, typeof(xnd_xlt_date_enc_retrieve));
				m_xnd_xlt_date_manage = (xnd_xlt_date_manage)Marshal.GetDelegateForFunctionPointer(fn_xnd_xlt_date_manage, typeof(xnd_xlt_date_manage));
				m_xnd_xlt_date_manage_get_num_log_records = (xnd_xlt_date_manage_get_num_log_records)Marshal.GetDelegateForFunctionPointer(fn_xnd_xlt_date_manage_get_num_log_records, typeof(xnd_xlt_date_manage_get_num_log_records));
				m_xnd_xlt_date_manage_get_log_records = (xnd_xlt_date_manage_get_log_records)Marshal.GetDelegateForFunctionPointer(fn_xnd_xlt_date_manage_get_log_records, typeof(xnd_xlt_date_manage_get_log_records));
				// The c_ session and module-configuration delegates exist only in the xnd_xlt
				// family.
				m_xnd_xlt_c_open_session = (xnd_xlt_c_open_session)Marshal.GetDelegateForFunctionPointer(fn_xnd_xlt_c_open_session, typeof(xnd_xlt_c_open_session));
				m_xnd_xlt_c_close_session = (xnd_xlt_c_close_session)Marshal.GetDelegateForFunctionPointer(fn_xnd_xlt_c_close_session, typeof(xnd_xlt_c_close_session));
				m_xnd_xlt_config_modules_cmd_wrap = (xnd_xlt_config_modules_cmd_wrap)Marshal.GetDelegateForFunctionPointer(fn_xnd_xlt_config_modules_cmd_wrap, typeof(xnd_xlt_config_modules_cmd_wrap));
				m_xnd_xlt_config_modules_apply = (xnd_xlt_config_modules_apply)Marshal.GetDelegateForFunctionPointer(fn_xnd_xlt_config_modules_apply, typeof(xnd_xlt_config_modules_apply));
				m_xnd_xlt_set_modules_key_cmd_wrap = (xnd_xlt_set_modules_key_cmd_wrap)Marshal.GetDelegateForFunctionPointer(fn_xnd_xlt_set_modules_key_cmd_wrap, typeof(xnd_xlt_set_modules_key_cmd_wrap));
				m_xnd_xlt_set_modules_key_apply = (xnd_xlt_set_modules_key_apply)Marshal.GetDelegateForFunctionPointer(fn_xnd_xlt_set_modules_key_apply, typeof(xnd_xlt_set_modules_key_apply));
				m_xnd_xlt_module_challenge = (xnd_xlt_module_challenge)Marshal.GetDelegateForFunctionPointer(fn_xnd_xlt_module_challenge, typeof(xnd_xlt_module_challenge));
				m_xnd_xlt_never_use_module_verify = (xnd_xlt_never_use_module_verify)Marshal.GetDelegateForFunctionPointer(fn_xnd_xlt_never_use_module_verify, typeof(xnd_xlt_never_use_module_verify));
				// Each delegate stays reachable through its static field, which keeps the managed
				// wrapper alive. The native code it points to, however, stays valid only while
				// m_pDll remains loaded.
				m_xnd_reserved5 = (xnd_reserved5)Marshal.GetDelegateForFunctionPointer(fn_xnd_reserved5, typeof(xnd_reserved5));
				m_xnd_get_log_list_next = (xnd_get_log_list_next)Marshal.GetDelegateForFunctionPointer(fn_xnd_get_log_list_next, typeof(xnd_get_log_list_next));
				m_xnd_remote_cmd_non_volatile_key_set = (xnd_remote_cmd_non_volatile_key_set)Marshal.GetDelegateForFunctionPointer(fn_xnd_remote_cmd_non_volatile_key_set, typeof(xnd_remote_cmd_non_volatile_key_set));
				m_xnd_remote_resp_non_volatile_key_set = (xnd_remote_resp_non_volatile_key_set)Marshal.GetDelegateForFunctionPointer(fn_xnd_remote_resp_non_volatile_key_set, typeof(xnd_remote_resp_non_volatile_key_set));
				m_xnd_remote_cmd_update_user = (xnd_remote_cmd_update_user)Marshal.GetDelegateForFunctionPointer(fn_xnd_remote_cmd_update_user, typeof(xnd_remote_cmd_update_user));
				m_xnd_remote_resp_update_user = (xnd_remote_resp_update_user)Marshal.GetDelegateForFunctionPointer(fn_xnd_remote_resp_update_user, typeof(xnd_remote_resp_update_user));
				m_xnd_remote_cmd_delete_user = (xnd_remote_cmd_delete_user)Marshal.GetDelegateForFunctionPointer(fn_xnd_remote_cmd_delete_user, typeof(xnd_remote_cmd_delete_user));
				// This is the last binding. Reaching the next line means every field in both
				// families now holds a delegate created by this call.
				m_xnd_remote_resp_delete_user = (xnd_remote_resp_delete_user)Marshal.GetDelegateForFunctionPointer(fn_xnd_remote_resp_delete_user, typeof(xnd_remote_resp_delete_user));

				// The flag is raised only after the last field is assigned. If any delegate
				// creation above throws, the exception leaves through the finally and the flag
				// stays false.
				m_ref_valid = true;
				// retval is still 0 here, so the finally block keeps the module loaded. The bound
				// delegates point into it and would become unusable if it were freed.
				return retval;
			}
			finally
			{
				// Zero means success, so the module and every delegate bound from it are kept.
				// Both -1 paths reach this point with a nonzero value.
				if (retval != 0)
				{
					// After a failed load the handle is zero and there is nothing to free. After a
					// missing export it holds the module loaded at the start of this call.
					if (m_pDll != IntPtr.Zero)
					{
						// Unloading here is what a missing export leads to. No delegate was
						// created from this module in this call, so keeping it would hold it with
						// nothing bound to it.
						NativeMethods.FreeLibrary(m_pDll);
						// Clearing the handle after freeing stops later code from treating a
						// released module as still loaded.
						m_pDll = IntPtr.Zero;
					}
				}
			}
		}
	}

} // namespace IxleNex.XNodus
