/*
 * Sets up the static state of the partial NativeCall class once, before the class is first used.
 * It stores two 32-byte literal arrays and points every m_-prefixed delegate field listed here at
 * the dummy_ method with the same suffix. It then calls CheckAndLoadLibrary, stores the result of
 * InitEnv in m_env, and builds a Finalizer from m_pDll and Cleanup. The order matters: every field
 * holds its dummy before loading begins, and m_env and finalizer are assigned only after loading
 * returns. Any exception thrown here surfaces as a TypeInitializationException when NativeCall is
 * first accessed, and the runtime does not run the constructor again.
 */
using System;

namespace IxleNex.XNodus {
    internal static partial class NativeCall {
        /// <summary>
        /// The runtime runs a static constructor at most once per application domain, before any
        /// static member is touched, and blocks other threads that reach the type during that first
        /// run. Everything below therefore happens exactly once.
        /// </summary>
        static NativeCall() {
            // SHA256_XNODUS_DLL holds 32 bytes, the length of a SHA-256 digest. The bytes are
            // written here as literals and are not computed from any file in this constructor.
            SHA256_XNODUS_DLL = new byte[] {
                249, 225, 72, 60, 151, 179, 124, 101, 76, 129, 43, 7, 139, 254, 45, 200,
                136, 132, 213, 100, 160, 25, 244, 40, 220, 211, 94, 165, 20, 81, 169, 204
            };
            // The second 32-byte array is separate from the first. Both are set before
            // CheckAndLoadLibrary runs at the end, so any code reached from that call sees them
            // filled.
            SHA256_XNODUS32_DLL = new byte[] {
                162, 134, 56, 90, 34, 69, 125, 185, 179, 115, 106, 40, 2, 37, 153, 79,
                246, 248, 117, 94, 217, 139, 203, 206, 223, 197, 121, 148, 191, 31, 145, 252
            };

            // From here through the remote_resp_delete_user entry, each m_ field receives the
            // dummy_ method with the same suffix through a method-group conversion. Because this
            // happens before CheckAndLoadLibrary, no field is null when loading starts. A field
            // that nothing reassigns later still holds its dummy, so a call through it reaches
            // that method instead of throwing a NullReferenceException.
            m_xnd_xlt_init = dummy_xnd_xlt_init;
            m_xnd_xlt_env_create = dummy_xnd_xlt_env_create;
            m_xnd_xlt_env_release = dummy_xnd_xlt_env_release;
            m_xnd_device_find_create = dummy_xnd_device_find_create;
            // Numbered variants such as find_create2 have their own fields and their own dummies.
            // Assigning one of them leaves the other unchanged.
            m_xnd_device_find_create2 = dummy_xnd_device_find_create2;
            m_xnd_device_find_next = dummy_xnd_device_find_next;
            m_xnd_device_find_stop = dummy_xnd_device_find_stop;
            m_xnd_device_find_finalize = dummy_xnd_device_find_finalize;
            // The net_data creators each get a separate field, whether they take an address and
            // port, a local search or a socket address, so each one can be bound on its own.
            m_xnd_net_data_create_from_addr_port = dummy_xnd_net_data_create_from_addr_port;
            m_xnd_net_data_create_resolving_addr_port = dummy_xnd_net_data_create_resolving_addr_port;
            m_xnd_net_data_create_local_search = dummy_xnd_net_data_create_local_search;
            m_xnd_net_data_create_resolving_local_search = dummy_xnd_net_data_create_resolving_local_search;
            m_xnd_net_data_create_from_sock_addr = dummy_xnd_net_data_create_from_sock_addr;
            m_xnd_net_data_acquire = dummy_xnd_net_data_acquire;
            m_xnd_net_data_release = dummy_xnd_net_data_release;
            m_xnd_net_data_get_addr = dummy_xnd_net_data_get_addr;
            m_xnd_net_data_to_bytes_alloc = dummy_xnd_net_data_to_bytes_alloc;
            m_xnd_net_data_from_bytes_create = dummy_xnd_net_data_from_bytes_create;
            // The keydata group follows the same one-field-one-dummy rule, including the create2
            // variant and the acquire and release pair.
            m_xnd_keydata_from_keyblob_create = dummy_xnd_keydata_from_keyblob_create;
            m_xnd_keydata_from_keyblob_create2 = dummy_xnd_keydata_from_keyblob_create2;
            m_xnd_keydata_rsa_xlt_priv_key_create = dummy_xnd_keydata_rsa_xlt_priv_key_create;
            m_xnd_keydata_rsa_pqe_priv_key_create = dummy_xnd_keydata_rsa_pqe_priv_key_create;
            m_xnd_keydata_rsa_priv_key_is_correct = dummy_xnd_keydata_rsa_priv_key_is_correct;
            m_xnd_keydata_rsa_pub_key_from_priv_create = dummy_xnd_keydata_rsa_pub_key_from_priv_create;
            m_xnd_keydata_rsa_pub_key_create = dummy_xnd_keydata_rsa_pub_key_create;
            m_xnd_keydata_aes_key_create = dummy_xnd_keydata_aes_key_create;
            m_xnd_keydata_create_from_wrapstring = dummy_xnd_keydata_create_from_wrapstring;
            m_xnd_keydata_acquire = dummy_xnd_keydata_acquire;
            m_xnd_keydata_release = dummy_xnd_keydata_release;
            m_xnd_keydata_get_type = dummy_xnd_keydata_get_type;
            m_xnd_keydata_get_info_type = dummy_xnd_keydata_get_info_type;
            m_xnd_keydata_create_from_keyinfo = dummy_xnd_keydata_create_from_keyinfo;
            m_xnd_keydata_get_as_aes_key = dummy_xnd_keydata_get_as_aes_key;
            m_xnd_keydata_get_as_formatted_rsa_pub_key = dummy_xnd_keydata_get_as_formatted_rsa_pub_key;
            m_xnd_keydata_get_as_formatted_rsa_pqe_priv_key = dummy_xnd_keydata_get_as_formatted_rsa_pqe_priv_key;
            m_xnd_keydata_get_as_formatted_rsa_xlt_priv_key = dummy_xnd_keydata_get_as_formatted_rsa_xlt_priv_key;
            m_xnd_keydata_get_rsa_mod_byte_len = dummy_xnd_keydata_get_rsa_mod_byte_len;
            m_xnd_keydata_get_key_len = dummy_xnd_keydata_get_key_len;
            m_xnd_keydata_get_as_formatted_key = dummy_xnd_keydata_get_as_formatted_key;
            m_xnd_keydata_allocget_as_blob = dummy_xnd_keydata_allocget_as_blob;
            m_xnd_keydata_rsa_generate_private_create = dummy_xnd_keydata_rsa_generate_private_create;
            // The _leb entries for RSA components and conversions are another group of fields, and
            // like the rest none of them is left null.
            m_xnd_rsa_get_modulus_leb = dummy_xnd_rsa_get_modulus_leb;
            m_xnd_rsa_get_pub_exp_leb = dummy_xnd_rsa_get_pub_exp_leb;
            m_xnd_rsa_get_p_leb = dummy_xnd_rsa_get_p_leb;
            m_xnd_rsa_get_q_leb = dummy_xnd_rsa_get_q_leb;
            m_xnd_rsa_get_dp_leb = dummy_xnd_rsa_get_dp_leb;
            m_xnd_rsa_get_dq_leb = dummy_xnd_rsa_get_dq_leb;
            m_xnd_rsa_get_qinv_leb = dummy_xnd_rsa_get_qinv_leb;
            m_xnd_rsa_convert_leb_to_bignum_string = dummy_xnd_rsa_convert_leb_to_bignum_string;
            m_xnd_rsa_convert_bignum_string_to_leb = dummy_xnd_rsa_convert_bignum_string_to_leb;
            m_xnd_keydata_rsa_priv_key_create_from_pqe_leb = dummy_xnd_keydata_rsa_priv_key_create_from_pqe_leb;
            m_xnd_keydata_rsa_pub_key_create_from_me_leb = dummy_xnd_keydata_rsa_pub_key_create_from_me_leb;
            m_xnd_rsa_raw_encrypt_leb = dummy_xnd_rsa_raw_encrypt_leb;
            m_xnd_rsa_raw_decrypt_leb = dummy_xnd_rsa_raw_decrypt_leb;
            m_xnd_rsa_calc_mod_key_leb = dummy_xnd_rsa_calc_mod_key_leb;
            // m_xnd_free and m_xnd_free_IntPtr are two distinct fields with two distinct dummies,
            // so replacing one does not affect the other.
            m_xnd_free = dummy_xnd_free;
            m_xnd_free_IntPtr = dummy_xnd_free_IntPtr;
            m_xnd_keydata_to_bytes_alloc = dummy_xnd_keydata_to_bytes_alloc;
            m_xnd_keydata_from_bytes_create = dummy_xnd_keydata_from_bytes_create;
            m_xnd_rand = dummy_xnd_rand;
            m_xnd_allocget_user_data = dummy_xnd_allocget_user_data;
            m_xnd_get_user_name_from_user_data_blob = dummy_xnd_get_user_name_from_user_data_blob;
            m_xnd_create_keydata_from_user_data_blob = dummy_xnd_create_keydata_from_user_data_blob;
            // The four add_xnodus_to_devctx_data variants and the four devctx_xnodus_create
            // variants each get their own field in turn.
            m_xnd_xlt_devctx_data_create = dummy_xnd_xlt_devctx_data_create;
            m_xnd_xlt_devctx_data_release = dummy_xnd_xlt_devctx_data_release;
            m_xnd_xlt_devctx_data_acquire = dummy_xnd_xlt_devctx_data_acquire;
            m_xnd_xlt_add_xnodus_to_devctx_data = dummy_xnd_xlt_add_xnodus_to_devctx_data;
            m_xnd_xlt_add_xnodus_to_devctx_data2 = dummy_xnd_xlt_add_xnodus_to_devctx_data2;
            m_xnd_xlt_add_xnodus_to_devctx_data3 = dummy_xnd_xlt_add_xnodus_to_devctx_data3;
            m_xnd_xlt_add_xnodus_to_devctx_data4 = dummy_xnd_xlt_add_xnodus_to_devctx_data4;
            m_xnd_xlt_add_xlight_to_devctx_data = dummy_xnd_xlt_add_xlight_to_devctx_data;
            m_xnd_xlt_devctx_data_to_bytes_alloc = dummy_xnd_xlt_devctx_data_to_bytes_alloc;
            m_xnd_xlt_devctx_data_from_bytes_create = dummy_xnd_xlt_devctx_data_from_bytes_create;
            m_xnd_xlt_devctx_xnodus_create = dummy_xnd_xlt_devctx_xnodus_create;
            m_xnd_xlt_devctx_xnodus_create2 = dummy_xnd_xlt_devctx_xnodus_create2;
            m_xnd_xlt_devctx_xnodus_create3 = dummy_xnd_xlt_devctx_xnodus_create3;
            m_xnd_xlt_devctx_xnodus_create4 = dummy_xnd_xlt_devctx_xnodus_create4;
            m_xnd_xlt_devctx_xlight_create = dummy_xnd_xlt_devctx_xlight_create;
            m_xnd_xlt_devctx_create = dummy_xnd_xlt_devctx_create;
            m_xnd_xlt_devctx_release = dummy_xnd_xlt_devctx_release;
            m_xnd_xlt_devctx_acquire = dummy_xnd_xlt_devctx_acquire;
            m_xnd_xlt_devctx_get_device_index = dummy_xnd_xlt_devctx_get_device_index;
            // session_open, session_open2 and session_open3 are separate fields, each with its own
            // dummy.
            m_xnd_xlt_session_open = dummy_xnd_xlt_session_open;
            m_xnd_xlt_session_open2 = dummy_xnd_xlt_session_open2;
            m_xnd_xlt_session_open3 = dummy_xnd_xlt_session_open3;
            m_xnd_xlt_session_close = dummy_xnd_xlt_session_close;
            m_xnd_xlt_session_keep_alive = dummy_xnd_xlt_session_keep_alive;
            m_xnd_xlt_get_devctx_type = dummy_xnd_xlt_get_devctx_type;
            m_xnd_xlt_is_session_open = dummy_xnd_xlt_is_session_open;
            m_xnd_module_devctx_create = dummy_xnd_module_devctx_create;
            m_xnd_module_devctx_release = dummy_xnd_module_devctx_release;
            m_xnd_module_get_index = dummy_xnd_module_get_index;
            m_xnd_get_info = dummy_xnd_get_info;
            m_xnd_init_device = dummy_xnd_init_device;
            m_xnd_virginize = dummy_xnd_virginize;
            m_xnd_set_network_param = dummy_xnd_set_network_param;
            m_xnd_set_visible_info = dummy_xnd_set_visible_info;
            m_xnd_get_user_list_start = dummy_xnd_get_user_list_start;
            // Fields whose names contain reserved are assigned just like every other field, so
            // even these never start out null.
            m_xnd_reserved1 = dummy_xnd_reserved1;
            m_xnd_get_user_list_next = dummy_xnd_get_user_list_next;
            m_xnd_get_user_list_finalize = dummy_xnd_get_user_list_finalize;
            m_xnd_reserved2 = dummy_xnd_reserved2;
            m_xnd_reserved3 = dummy_xnd_reserved3;
            m_xnd_reserved4 = dummy_xnd_reserved4;
            m_xnd_get_user_info = dummy_xnd_get_user_info;
            m_xnd_get_current_user_info = dummy_xnd_get_current_user_info;
            m_xnd_create_user = dummy_xnd_create_user;
            m_xnd_update_user = dummy_xnd_update_user;
            m_xnd_delete_user = dummy_xnd_delete_user;
            m_xnd_change_user_key = dummy_xnd_change_user_key;
            m_xnd_start_sbl = dummy_xnd_start_sbl;
            m_xnd_close_all_sessions = dummy_xnd_close_all_sessions;
            m_xnd_virginize_xlight = dummy_xnd_virginize_xlight;
            m_xnd_non_volatile_key_set = dummy_xnd_non_volatile_key_set;
            m_xnd_non_volatile_encrypt = dummy_xnd_non_volatile_encrypt;
            m_xnd_non_volatile_decrypt = dummy_xnd_non_volatile_decrypt;
            m_xnd_set_permission_mask = dummy_xnd_set_permission_mask;
            m_xnd_volatile_key_wrap = dummy_xnd_volatile_key_wrap;
            m_xnd_volatile_key_set = dummy_xnd_volatile_key_set;
            m_xnd_volatile_encrypt = dummy_xnd_volatile_encrypt;
            m_xnd_volatile_decrypt = dummy_xnd_volatile_decrypt;
            // Entries whose names contain never_use are also given dummies here, which keeps the
            // rule that every listed field holds a delegate once this block finishes.
            m_xnd_never_use_session_check_prepare = dummy_xnd_never_use_session_check_prepare;
            m_xnd_start_session_check = dummy_xnd_start_session_check;
            m_xnd_continue_session_check = dummy_xnd_continue_session_check;
            m_xnd_get_true_random = dummy_xnd_get_true_random;
            // Each remote_cmd entry and its matching remote_resp entry are two separate fields
            // with two separate dummies.
            m_xnd_remote_cmd_start_sbl = dummy_xnd_remote_cmd_start_sbl;
            m_xnd_remote_resp_start_sbl = dummy_xnd_remote_resp_start_sbl;
            m_xnd_apply_remote_command = dummy_xnd_apply_remote_command;
            m_xnd_xlt_locate = dummy_xnd_xlt_locate;
            m_xnd_xlt_getinfo = dummy_xnd_xlt_getinfo;
            m_xnd_xlt_setup = dummy_xnd_xlt_setup;
            m_xnd_xlt_write = dummy_xnd_xlt_write;
            m_xnd_xlt_read = dummy_xnd_xlt_read;
            m_xnd_xlt_bank_lock = dummy_xnd_xlt_bank_lock;
            m_xnd_xlt_bank_lock2 = dummy_xnd_xlt_bank_lock2;
            m_xnd_xlt_bank_freeze = dummy_xnd_xlt_bank_freeze;
            m_xnd_xlt_encrypt = dummy_xnd_xlt_encrypt;
            m_xnd_xlt_decrypt = dummy_xnd_xlt_decrypt;
            m_xnd_xlt_challenge = dummy_xnd_xlt_challenge;
            m_xnd_xlt_session_set_key = dummy_xnd_xlt_session_set_key;
            m_xnd_xlt_session_encrypt = dummy_xnd_xlt_session_encrypt;
            m_xnd_xlt_session_decrypt = dummy_xnd_xlt_session_decrypt;
            m_xnd_xlt_session_wrap_key = dummy_xnd_xlt_session_wrap_key;
            // The RSA entries starting with xlt, including wrap_privkey_sn and the two
            // never_use_this entries, each receive their dummy the same way.
            m_xnd_xlt_rsa_generate_key = dummy_xnd_xlt_rsa_generate_key;
            m_xnd_xlt_rsa_wrap_privkey = dummy_xnd_xlt_rsa_wrap_privkey;
            m_xnd_xlt_rsa_wrap_privkey_sn = dummy_xnd_xlt_rsa_wrap_privkey_sn;
            m_xnd_xlt_rsa_set_privkey = dummy_xnd_xlt_rsa_set_privkey;
            m_xnd_xlt_never_use_this_rsa_encrypt = dummy_xnd_xlt_never_use_this_rsa_encrypt;
            m_xnd_xlt_never_use_this_rsa_sw_decrypt = dummy_xnd_xlt_never_use_this_rsa_sw_decrypt;
            m_xnd_xlt_rsa_decrypt = dummy_xnd_xlt_rsa_decrypt;
            m_xnd_xlt_write_locked = dummy_xnd_xlt_write_locked;
            m_xnd_xlt_read_locked = dummy_xnd_xlt_read_locked;
            m_xnd_xlt_set_write_locked_serial_check = dummy_xnd_xlt_set_write_locked_serial_check;
            m_xnd_xlt_set_write_locked_group_check = dummy_xnd_xlt_set_write_locked_group_check;
            m_xnd_xlt_set_write_locked2_serial_check = dummy_xnd_xlt_set_write_locked2_serial_check;
            m_xnd_xlt_set_write_locked2_group_check = dummy_xnd_xlt_set_write_locked2_group_check;
            m_xnd_xlt_decrypt_locked_data = dummy_xnd_xlt_decrypt_locked_data;
            m_xnd_xlt_decrypt_locked2_data = dummy_xnd_xlt_decrypt_locked2_data;
            m_xnd_xlt_get_info_from_locked_bank = dummy_xnd_xlt_get_info_from_locked_bank;
            m_xnd_xlt_virg_demo = dummy_xnd_xlt_virg_demo;
            m_xnd_xlt_setserial = dummy_xnd_xlt_setserial;
            // The storage entries, set, unlock, unlock_ro and lock, are bound one by one, so each
            // can be reassigned on its own.
            m_xnd_xlt_storage_get_mem_size = dummy_xnd_xlt_storage_get_mem_size;
            m_xnd_xlt_storage_set = dummy_xnd_xlt_storage_set;
            m_xnd_xlt_storage_unlock = dummy_xnd_xlt_storage_unlock;
            m_xnd_xlt_storage_unlock_ro = dummy_xnd_xlt_storage_unlock_ro;
            m_xnd_xlt_storage_lock = dummy_xnd_xlt_storage_lock;
            m_xnd_xlt_reserved = dummy_xnd_xlt_reserved;
            m_xnd_xlt_reserved2 = dummy_xnd_xlt_reserved2;
            m_xnd_xlt_xlightsd_switch_to_nondemo = dummy_xnd_xlt_xlightsd_switch_to_nondemo;
            m_xnd_xlt_get_device_name = dummy_xnd_xlt_get_device_name;
            m_xnd_xlt_update_get_counter = dummy_xnd_xlt_update_get_counter;
            m_xnd_xlt_get_timer = dummy_xnd_xlt_get_timer;
            m_xnd_xlt_generate_counter_settings = dummy_xnd_xlt_generate_counter_settings;
            m_xnd_xlt_enc_apply_timer_counter = dummy_xnd_xlt_enc_apply_timer_counter;
            m_xnd_xlt_enc_read_counters = dummy_xnd_xlt_enc_read_counters;
            m_xnd_xlt_generate_timer_settings = dummy_xnd_xlt_generate_timer_settings;
            m_xnd_xlt_generate_timer_add_settings = dummy_xnd_xlt_generate_timer_add_settings;
            m_xnd_xlt_enc_read_timer = dummy_xnd_xlt_enc_read_timer;
            m_xnd_xlt_timer_counters_retrieve = dummy_xnd_xlt_timer_counters_retrieve;
            // The date entries, from enc_read_date through the log-record getters, follow the same
            // pattern of one dummy per field.
            m_xnd_xlt_enc_read_date = dummy_xnd_xlt_enc_read_date;
            m_xnd_xlt_read_date = dummy_xnd_xlt_read_date;
            m_xnd_xlt_set_date = dummy_xnd_xlt_set_date;
            m_xnd_xlt_date_get_challenge = dummy_xnd_xlt_date_get_challenge;
            m_xnd_xlt_generate_date_expiration_cmd = dummy_xnd_xlt_generate_date_expiration_cmd;
            m_xnd_xlt_generate_signed_date_cmd = dummy_xnd_xlt_generate_signed_date_cmd;
            m_xnd_xlt_apply_date_enc_cmd = dummy_xnd_xlt_apply_date_enc_cmd;
            m_xnd_xlt_date_enc_retrieve = dummy_xnd_xlt_date_enc_retrieve;
            m_xnd_xlt_date_manage = dummy_xnd_xlt_date_manage;
            m_xnd_xlt_date_manage_get_num_log_records = dummy_xnd_xlt_date_manage_get_num_log_records;
            m_xnd_xlt_date_manage_get_log_records = dummy_xnd_xlt_date_manage_get_log_records;
            // c_open_session and c_close_session are separate fields from session_open and
            // session_close above, and each has its own dummy.
            m_xnd_xlt_c_open_session = dummy_xnd_xlt_c_open_session;
            m_xnd_xlt_c_close_session = dummy_xnd_xlt_c_close_session;
            m_xnd_xlt_config_modules_cmd_wrap = dummy_xnd_xlt_config_modules_cmd_wrap;
            m_xnd_xlt_config_modules_apply = dummy_xnd_xlt_config_modules_apply;
            m_xnd_xlt_set_modules_key_cmd_wrap = dummy_xnd_xlt_set_modules_key_cmd_wrap;
            m_xnd_xlt_set_modules_key_apply = dummy_xnd_xlt_set_modules_key_apply;
            m_xnd_xlt_module_challenge = dummy_xnd_xlt_module_challenge;
            m_xnd_xlt_never_use_module_verify = dummy_xnd_xlt_never_use_module_verify;
            // reserved5 sits between the xlt module entries and the log and remote entries, and is
            // assigned like all the others.
            m_xnd_reserved5 = dummy_xnd_reserved5;
            m_xnd_get_log_list_next = dummy_xnd_get_log_list_next;
            m_xnd_remote_cmd_non_volatile_key_set = dummy_xnd_remote_cmd_non_volatile_key_set;
            m_xnd_remote_resp_non_volatile_key_set = dummy_xnd_remote_resp_non_volatile_key_set;
            m_xnd_remote_cmd_update_user = dummy_xnd_remote_cmd_update_user;
            m_xnd_remote_resp_update_user = dummy_xnd_remote_resp_update_user;
            m_xnd_remote_cmd_delete_user = dummy_xnd_remote_cmd_delete_user;
            // This is the last dummy assignment. A new m_ field added to the class needs its own
            // line in this block; otherwise, as a static reference field, it starts as null and a
            // call through it throws until something assigns it.
            m_xnd_remote_resp_delete_user = dummy_xnd_remote_resp_delete_user;

            // This runs only after every field holds its dummy and both byte arrays are set. If it
            // throws, the constructor stops here, m_env and finalizer are never assigned, and the
            // type fails to initialize.
            CheckAndLoadLibrary();
            // InitEnv is called only after the load step has returned, and its result stays in
            // m_env for the life of the type. Since the static constructor runs once, InitEnv is
            // reached once from here.
            m_env = InitEnv();
            // The Finalizer receives m_pDll as CheckAndLoadLibrary left it, along with a delegate
            // to Cleanup, which takes an int. Storing the object in a static field keeps it
            // reachable for as long as the type stays loaded, so the garbage collector does not
            // reclaim it while NativeCall is in use.
            finalizer = new Finalizer(m_pDll, new Action<int>(Cleanup));
        }
    }
}
