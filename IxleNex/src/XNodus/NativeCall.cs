/*
 * Holds the process-wide binding state for a native library: two library file names, byte arrays
 * named for their SHA-256 digests, a module pointer, a validity flag, and one public static
 * delegate field per native entry point. The entry points form an xlt_ family and an xnd_ family,
 * and most xnd_ calls take an environment, device-find, net-data, keydata or devctx handle.
 * Nothing in this part of the partial class assigns any of these fields, so every delegate stays
 * null until other code sets it. The private dummy_ methods are named after entry points, accept
 * native-style arguments, and do nothing but throw XndXltException with code -99.
 */
using System;
using System.Security.Cryptography;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using Microsoft.Win32.SafeHandles;
using System.Runtime.Versioning;

namespace IxleNex.XNodus
{
    internal static partial class NativeCall
    {
        /// <summary>
        /// Named for SHA-256 digests of the two library files, and a SHA-256 digest is 32 bytes.
        /// Neither array is readonly or initialized here, so both are null until assigned, and
        /// indexing one before then throws NullReferenceException.
        /// </summary>
        private static Byte[] SHA256_XNODUS_DLL;
        private static Byte[] SHA256_XNODUS32_DLL;

        /// <summary>
        /// Bare file names with no directory part, so where the file is found depends on whatever
        /// loads it. As const fields, their values are copied into each use site in the assembly at
        /// build time.
        /// </summary>
        private const string NATIVEDLL64NAME = "xnodus.dll";
        private const string NATIVEDLL32NAME = "xnodus32.dll";
        
        /// <summary>
        /// IntPtr.Zero until assigned. Because it is a plain IntPtr rather than a SafeHandle,
        /// nothing releases what it points to automatically.
        /// </summary>
        private static IntPtr m_pDll;
        /// <summary>
        /// Defaults to false, and like every field here it is a single value shared by all threads.
        /// </summary>
        private static bool m_ref_valid;

        /// <summary>
        /// Starts the xlt_ family. This field is named m_getinfo, not m_xlt_getinfo, so a search on
        /// the m_xlt_ prefix misses it; its xnd_ counterpart is m_xnd_xlt_getinfo. Every delegate
        /// field is public, static and writable by any code in the assembly, and invoking one while
        /// it is still null throws NullReferenceException.
        /// </summary>
        public static xlt_getinfo m_getinfo;
        public static xlt_setup m_xlt_setup;
        public static xlt_locate m_xlt_locate;
        public static xlt_write m_xlt_write;
        public static xlt_read m_xlt_read;
        public static xlt_bank_freeze m_xlt_bank_freeze;
        public static xlt_encrypt m_xlt_encrypt;
        public static xlt_decrypt m_xlt_decrypt;
        public static xlt_challenge m_xlt_challenge;

        /// <summary>
        /// Each field in this group has an xnd_xlt_ counterpart of the same name further down
        /// (m_xnd_xlt_bank_lock, m_xnd_xlt_write_locked through m_xnd_xlt_virg_demo), so the two
        /// families can be matched name by name.
        /// </summary>
        public static xlt_bank_lock m_xlt_bank_lock;
        public static xlt_write_locked m_xlt_write_locked;
        public static xlt_read_locked m_xlt_read_locked;
        public static xlt_set_write_locked_serial_check m_xlt_set_write_locked_serial_check;
        public static xlt_set_write_locked_group_check m_xlt_set_write_locked_group_check;
        public static xlt_decrypt_locked_data m_xlt_decrypt_locked_data;
        public static xlt_get_info_from_locked_bank m_xlt_get_info_from_locked_bank;
        public static xlt_virg_demo m_xlt_virg_demo;

        /// <summary>
        /// The 2-suffixed lock calls are declared alongside the plain ones above, not in their
        /// place, so both variants can be bound and called. Their counterparts are
        /// m_xnd_xlt_bank_lock2 and the locked2 fields that follow it.
        /// </summary>
        public static xlt_bank_lock2 m_xlt_bank_lock2;
        public static xlt_set_write_locked2_serial_check m_xlt_set_write_locked2_serial_check;
        public static xlt_set_write_locked2_group_check m_xlt_set_write_locked2_group_check;
        public static xlt_decrypt_locked2_data m_xlt_decrypt_locked2_data;

        /// <summary>
        /// Only the init call has an xnd_ counterpart, m_xnd_xlt_init; no m_xnd_xlt_close field is
        /// declared.
        /// </summary>
        public static xlt_init m_xlt_init;
        public static xlt_close m_xlt_close;

        /// <summary>
        /// These four match m_xnd_xlt_session_set_key through m_xnd_xlt_session_wrap_key in the
        /// same order.
        /// </summary>
        public static xlt_session_set_key m_xlt_session_set_key;
        public static xlt_session_encrypt m_xlt_session_encrypt;
        public static xlt_session_decrypt m_xlt_session_decrypt;
        public static xlt_session_wrap_key m_xlt_session_wrap_key;

        /// <summary>
        /// The xlt_ RSA group. Its wrap_privkey_sn member is declared apart from it, after the date
        /// fields, while the xnd_ counterpart m_xnd_xlt_rsa_wrap_privkey_sn sits directly after
        /// m_xnd_xlt_rsa_wrap_privkey.
        /// </summary>
        public static xlt_rsa_generate_key m_xlt_rsa_generate_key;
        public static xlt_rsa_wrap_privkey m_xlt_rsa_wrap_privkey;
        public static xlt_rsa_set_privkey m_xlt_rsa_set_privkey;
        public static xlt_never_use_this_rsa_encrypt m_xlt_never_use_this_rsa_encrypt;
        public static xlt_never_use_this_rsa_sw_decrypt m_xlt_never_use_this_rsa_sw_decrypt;
        public static xlt_rsa_decrypt m_xlt_rsa_decrypt;

        /// <summary>
        /// The storage calls and the update counter match m_xnd_xlt_storage_get_mem_size through
        /// m_xnd_xlt_storage_lock and m_xnd_xlt_update_get_counter.
        /// </summary>
        public static xlt_storage_get_mem_size m_xlt_storage_get_mem_size;
        public static xlt_storage_set m_xlt_storage_set;
        public static xlt_storage_unlock m_xlt_storage_unlock;
        public static xlt_storage_unlock_ro m_xlt_storage_unlock_ro;
        public static xlt_storage_lock m_xlt_storage_lock;
        public static xlt_update_get_counter m_xlt_update_get_counter;

        /// <summary>
        /// The xnd_xlt_ counterparts of these timer and counter fields are declared in a different
        /// order: counter settings, apply and read-counters come before the timer settings. Use the
        /// names, not the positions, to pair them.
        /// </summary>
        public static xlt_get_timer m_xlt_get_timer;
        public static xlt_generate_counter_settings m_xlt_generate_counter_settings;
        public static xlt_generate_timer_settings m_xlt_generate_timer_settings;
        public static xlt_generate_timer_add_settings m_xlt_generate_timer_add_settings;
        public static xlt_enc_apply_timer_counter m_xlt_enc_apply_timer_counter;
        public static xlt_enc_read_counters m_xlt_enc_read_counters;
        public static xlt_enc_read_timer m_xlt_enc_read_timer;
        public static xlt_timer_counters_retrieve m_xlt_timer_counters_retrieve;

        /// <summary>
        /// Read-date pair, matched by m_xnd_xlt_enc_read_date and m_xnd_xlt_read_date.
        /// </summary>
        public static xlt_enc_read_date m_xlt_enc_read_date;
        public static xlt_read_date m_xlt_read_date;


        /// <summary>
        /// The date set, challenge, command and management fields here and below match
        /// m_xnd_xlt_set_date through m_xnd_xlt_date_manage_get_log_records one for one.
        /// </summary>
        public static xlt_set_date m_xlt_set_date;
        public static xlt_date_get_challenge m_xlt_date_get_challenge;
        public static xlt_generate_date_expiration_cmd m_xlt_generate_date_expiration_cmd;
        public static xlt_generate_signed_date_cmd m_xlt_generate_signed_date_cmd;
        public static xlt_apply_date_enc_cmd m_xlt_apply_date_enc_cmd;
        public static xlt_date_enc_retrieve m_xlt_date_enc_retrieve;

        public static xlt_date_manage m_xlt_date_manage;
        public static xlt_date_manage_get_num_log_records m_xlt_date_manage_get_num_log_records;
        public static xlt_date_manage_get_log_records m_xlt_date_manage_get_log_records;

        /// <summary>
        /// Declared apart from the RSA group above.
        /// </summary>
        public static xlt_rsa_wrap_privkey_sn m_xlt_rsa_wrap_privkey_sn;
        
        /// <summary>
        /// Starts the xnd_ family. Going by the dummy signatures below, env_create returns a
        /// SafeHandleEnv while env_release takes a raw IntPtr.
        /// </summary>
        public static xnd_xlt_init m_xnd_xlt_init;
        public static xnd_xlt_env_create m_xnd_xlt_env_create;
        public static xnd_xlt_env_release m_xnd_xlt_env_release;

        /// <summary>
        /// Both create calls return a SafeHandleDeviceFind and report status through a ref int.
        /// create2 adds a subnet hint and mask and makes port and label optional. next and stop
        /// take the wrapper, while finalize takes a raw IntPtr.
        /// </summary>
        public static xnd_device_find_create m_xnd_device_find_create;
        public static xnd_device_find_create2 m_xnd_device_find_create2;
        public static xnd_device_find_next m_xnd_device_find_next;
        public static xnd_device_find_stop m_xnd_device_find_stop;
        public static xnd_device_find_finalize m_xnd_device_find_finalize;

        /// <summary>
        /// Going by the dummies, these net_data creators return a raw IntPtr rather than a
        /// SafeHandle, so nothing releases the result automatically. They differ in their inputs:
        /// an address/port byte array, with or without resolving; a local search by port and label
        /// with a search timeout, with or without resolving; or a socket address struct.
        /// </summary>
        public static xnd_net_data_create_from_addr_port m_xnd_net_data_create_from_addr_port;
        public static xnd_net_data_create_resolving_addr_port m_xnd_net_data_create_resolving_addr_port;
        public static xnd_net_data_create_local_search m_xnd_net_data_create_local_search;
        public static xnd_net_data_create_resolving_local_search m_xnd_net_data_create_resolving_local_search;
        public static xnd_net_data_create_from_sock_addr m_xnd_net_data_create_from_sock_addr;
        /// <summary>
        /// acquire returns an IntPtr, and release returns an int status. Release is the only call
        /// in this group that gives a net_data context back.
        /// </summary>
        public static xnd_net_data_acquire m_xnd_net_data_acquire;
        public static xnd_net_data_release m_xnd_net_data_release;
        public static xnd_net_data_get_addr m_xnd_net_data_get_addr;
        /// <summary>
        /// to_bytes_alloc returns a pointer and reports the byte count through a ref uint.
        /// from_bytes_create takes the bytes together with an explicit length, and it has no status
        /// parameter, unlike the other creators.
        /// </summary>
        public static xnd_net_data_to_bytes_alloc m_xnd_net_data_to_bytes_alloc;
        public static xnd_net_data_from_bytes_create m_xnd_net_data_from_bytes_create;

        /// <summary>
        /// The two keyblob creators differ only in the wrap key: the first takes it as a byte
        /// string, the second as a raw IntPtr.
        /// </summary>
        public static xnd_keydata_from_keyblob_create m_xnd_keydata_from_keyblob_create;
        public static xnd_keydata_from_keyblob_create2 m_xnd_keydata_from_keyblob_create2;

        /// <summary>
        /// The private-key creators take the key bytes plus an explicit length. is_correct takes a
        /// keydata IntPtr and returns an int.
        /// </summary>
        public static xnd_keydata_rsa_xlt_priv_key_create m_xnd_keydata_rsa_xlt_priv_key_create;
        public static xnd_keydata_rsa_pqe_priv_key_create m_xnd_keydata_rsa_pqe_priv_key_create;
        public static xnd_keydata_rsa_priv_key_is_correct m_xnd_keydata_rsa_priv_key_is_correct;

        /// <summary>
        /// The from_priv variant works from an existing keydata and takes no environment. The plain
        /// pub_key_create builds a key from bytes within an environment.
        /// </summary>
        public static xnd_keydata_rsa_pub_key_from_priv_create m_xnd_keydata_rsa_pub_key_from_priv_create;
        public static xnd_keydata_rsa_pub_key_create m_xnd_keydata_rsa_pub_key_create;

        /// <summary>
        /// Going by its dummy, it takes the key bytes with no separate length argument.
        /// </summary>
        public static xnd_keydata_aes_key_create m_xnd_keydata_aes_key_create;

        public static xnd_keydata_create_from_wrapstring m_xnd_keydata_create_from_wrapstring;

        /// <summary>
        /// acquire and release are the only reference calls for keydata. get_type and get_info_type
        /// return uint.
        /// </summary>
        public static xnd_keydata_acquire m_xnd_keydata_acquire;
        public static xnd_keydata_release m_xnd_keydata_release;
        public static xnd_keydata_get_type m_xnd_keydata_get_type;
        public static xnd_keydata_get_info_type m_xnd_keydata_get_info_type;
        public static xnd_keydata_create_from_keyinfo m_xnd_keydata_create_from_keyinfo;
        public static xnd_keydata_get_as_aes_key m_xnd_keydata_get_as_aes_key;
        public static xnd_keydata_get_as_formatted_rsa_pub_key m_xnd_keydata_get_as_formatted_rsa_pub_key;
        public static xnd_keydata_get_as_formatted_rsa_pqe_priv_key m_xnd_keydata_get_as_formatted_rsa_pqe_priv_key;
        public static xnd_keydata_get_as_formatted_rsa_xlt_priv_key m_xnd_keydata_get_as_formatted_rsa_xlt_priv_key;
        /// <summary>
        /// The mod byte length and key length getters sit among the formatting calls.
        /// </summary>
        public static xnd_keydata_get_rsa_mod_byte_len m_xnd_keydata_get_rsa_mod_byte_len;
        public static xnd_keydata_get_key_len m_xnd_keydata_get_key_len;
        public static xnd_keydata_get_as_formatted_key m_xnd_keydata_get_as_formatted_key;
        public static xnd_keydata_allocget_as_blob m_xnd_keydata_allocget_as_blob;

        /// <summary>
        /// The only keydata creator in this class whose name says it generates.
        /// </summary>
        public static xnd_keydata_rsa_generate_private_create m_xnd_keydata_rsa_generate_private_create;

        /// <summary>
        /// The _leb getters each return one named RSA component separately. The two convert fields
        /// translate between the _leb form and a bignum string.
        /// </summary>
        public static xnd_rsa_get_modulus_leb m_xnd_rsa_get_modulus_leb;
        public static xnd_rsa_get_pub_exp_leb m_xnd_rsa_get_pub_exp_leb;
        public static xnd_rsa_get_p_leb m_xnd_rsa_get_p_leb;
        public static xnd_rsa_get_q_leb m_xnd_rsa_get_q_leb;
        public static xnd_rsa_get_dp_leb m_xnd_rsa_get_dp_leb;
        public static xnd_rsa_get_dq_leb m_xnd_rsa_get_dq_leb;
        public static xnd_rsa_get_qinv_leb m_xnd_rsa_get_qinv_leb;
        public static xnd_rsa_convert_leb_to_bignum_string m_xnd_rsa_convert_leb_to_bignum_string;
        public static xnd_rsa_convert_bignum_string_to_leb m_xnd_rsa_convert_bignum_string_to_leb;
        /// <summary>
        /// Build keys from _leb components. The raw encrypt, decrypt and calc_mod_key calls below
        /// work on the same form.
        /// </summary>
        public static xnd_keydata_rsa_priv_key_create_from_pqe_leb m_xnd_keydata_rsa_priv_key_create_from_pqe_leb;
        public static xnd_keydata_rsa_pub_key_create_from_me_leb m_xnd_keydata_rsa_pub_key_create_from_me_leb;
        public static xnd_rsa_raw_encrypt_leb m_xnd_rsa_raw_encrypt_leb;
        public static xnd_rsa_raw_decrypt_leb m_xnd_rsa_raw_decrypt_leb;
        public static xnd_rsa_calc_mod_key_leb m_xnd_rsa_calc_mod_key_leb;

        /// <summary>
        /// Two fields with different delegate types. Because the delegate type decides how
        /// arguments are marshalled, the choice of field determines what a caller can pass.
        /// </summary>
        public static xnd_free m_xnd_free;
        public static xnd_free_IntPtr m_xnd_free_IntPtr;

        /// <summary>
        /// Keydata serialization pair, named like the net_data and devctx_data to_bytes/from_bytes
        /// pairs.
        /// </summary>
        public static xnd_keydata_to_bytes_alloc m_xnd_keydata_to_bytes_alloc;
        public static xnd_keydata_from_bytes_create m_xnd_keydata_from_bytes_create;

        public static xnd_rand m_xnd_rand;

        /// <summary>
        /// User-data blob access: fetch the blob, then read a user name or build a keydata from it.
        /// </summary>
        public static xnd_allocget_user_data m_xnd_allocget_user_data;
        public static xnd_get_user_name_from_user_data_blob m_xnd_get_user_name_from_user_data_blob;
        public static xnd_create_keydata_from_user_data_blob m_xnd_create_keydata_from_user_data_blob;

        /// <summary>
        /// devctx_data lifecycle. Here release is declared before acquire, the reverse of the
        /// net_data and keydata groups.
        /// </summary>
        public static xnd_xlt_devctx_data_create m_xnd_xlt_devctx_data_create;
        public static xnd_xlt_devctx_data_release m_xnd_xlt_devctx_data_release; 
        public static xnd_xlt_devctx_data_acquire m_xnd_xlt_devctx_data_acquire;

        /// <summary>
        /// Four numbered xnodus variants and one xlight variant; the devctx create calls below
        /// repeat that same four-plus-one pattern.
        /// </summary>
        public static xnd_xlt_add_xnodus_to_devctx_data m_xnd_xlt_add_xnodus_to_devctx_data;
        public static xnd_xlt_add_xnodus_to_devctx_data2 m_xnd_xlt_add_xnodus_to_devctx_data2;
        public static xnd_xlt_add_xnodus_to_devctx_data3 m_xnd_xlt_add_xnodus_to_devctx_data3;
        public static xnd_xlt_add_xnodus_to_devctx_data4 m_xnd_xlt_add_xnodus_to_devctx_data4;

        public static xnd_xlt_add_xlight_to_devctx_data m_xnd_xlt_add_xlight_to_devctx_data;

        public static xnd_xlt_devctx_data_to_bytes_alloc m_xnd_xlt_devctx_data_to_bytes_alloc;
        public static xnd_xlt_devctx_data_from_bytes_create m_xnd_xlt_devctx_data_from_bytes_create;

        public static xnd_xlt_devctx_xnodus_create m_xnd_xlt_devctx_xnodus_create;
        public static xnd_xlt_devctx_xnodus_create2 m_xnd_xlt_devctx_xnodus_create2;
        public static xnd_xlt_devctx_xnodus_create3 m_xnd_xlt_devctx_xnodus_create3;
        public static xnd_xlt_devctx_xnodus_create4 m_xnd_xlt_devctx_xnodus_create4;

        public static xnd_xlt_devctx_xlight_create m_xnd_xlt_devctx_xlight_create;

        /// <summary>
        /// Generic devctx lifecycle, plus the device-index getter below.
        /// </summary>
        public static xnd_xlt_devctx_create m_xnd_xlt_devctx_create;
        public static xnd_xlt_devctx_release m_xnd_xlt_devctx_release;
        public static xnd_xlt_devctx_acquire m_xnd_xlt_devctx_acquire;

        public static xnd_xlt_devctx_get_device_index m_xnd_xlt_devctx_get_device_index;

        /// <summary>
        /// Three numbered open variants share one close and one keep_alive.
        /// </summary>
        public static xnd_xlt_session_open m_xnd_xlt_session_open;
        public static xnd_xlt_session_open2 m_xnd_xlt_session_open2;
        public static xnd_xlt_session_open3 m_xnd_xlt_session_open3;

        public static xnd_xlt_session_close m_xnd_xlt_session_close;
        public static xnd_xlt_session_keep_alive m_xnd_xlt_session_keep_alive;

        public static xnd_xlt_get_devctx_type m_xnd_xlt_get_devctx_type;
        public static xnd_xlt_is_session_open m_xnd_xlt_is_session_open;

        /// <summary>
        /// Module devctx create, release and index.
        /// </summary>
        public static xnd_module_devctx_create m_xnd_module_devctx_create;
        public static xnd_module_devctx_release m_xnd_module_devctx_release;
        public static xnd_module_get_index m_xnd_module_get_index;

        /// <summary>
        /// Device and user management calls. The reserved fields mixed in among them are ordinary
        /// delegate fields like the rest.
        /// </summary>
        public static xnd_get_info m_xnd_get_info;
        public static xnd_init_device m_xnd_init_device;
        public static xnd_virginize m_xnd_virginize;
        public static xnd_set_network_param m_xnd_set_network_param;
        public static xnd_set_visible_info m_xnd_set_visible_info;
        public static xnd_get_user_list_start m_xnd_get_user_list_start;
        public static xnd_reserved1 m_xnd_reserved1;
        public static xnd_get_user_list_next m_xnd_get_user_list_next;
        public static xnd_get_user_list_finalize m_xnd_get_user_list_finalize;
        public static xnd_reserved2 m_xnd_reserved2;
        public static xnd_reserved3 m_xnd_reserved3;
        public static xnd_reserved4 m_xnd_reserved4;
        public static xnd_get_user_info m_xnd_get_user_info;
        public static xnd_get_current_user_info m_xnd_get_current_user_info;
        public static xnd_create_user m_xnd_create_user;
        public static xnd_update_user m_xnd_update_user;
        public static xnd_delete_user m_xnd_delete_user;
        public static xnd_change_user_key m_xnd_change_user_key;
        public static xnd_start_sbl m_xnd_start_sbl;
        public static xnd_close_all_sessions m_xnd_close_all_sessions;
        public static xnd_virginize_xlight m_xnd_virginize_xlight;
        public static xnd_non_volatile_key_set m_xnd_non_volatile_key_set;
        public static xnd_non_volatile_encrypt m_xnd_non_volatile_encrypt;
        public static xnd_non_volatile_decrypt m_xnd_non_volatile_decrypt;
        public static xnd_set_permission_mask m_xnd_set_permission_mask;
        public static xnd_volatile_key_wrap m_xnd_volatile_key_wrap;
        public static xnd_volatile_key_set m_xnd_volatile_key_set;
        public static xnd_volatile_encrypt m_xnd_volatile_encrypt;
        public static xnd_volatile_decrypt m_xnd_volatile_decrypt;
        /// <summary>
        /// The start and continue session-check fields, together with the prepare field above them,
        /// form one named sequence.
        /// </summary>
        public static xnd_never_use_session_check_prepare m_xnd_never_use_session_check_prepare;
        public static xnd_start_session_check m_xnd_start_session_check;
        public static xnd_continue_session_check m_xnd_continue_session_check;
        public static xnd_get_true_random m_xnd_get_true_random;
        /// <summary>
        /// Remote start_sbl, declared as a cmd/resp pair like the remote groups at the end.
        /// </summary>
        public static xnd_remote_cmd_start_sbl m_xnd_remote_cmd_start_sbl;
        public static xnd_remote_resp_start_sbl m_xnd_remote_resp_start_sbl;
        public static xnd_apply_remote_command m_xnd_apply_remote_command;
        /// <summary>
        /// The xnd_xlt_ mirror of the xlt_ family begins here. It also declares setserial,
        /// xlightsd_switch_to_nondemo, get_device_name and the reserved fields, none of which has
        /// an xlt_ counterpart.
        /// </summary>
        public static xnd_xlt_locate m_xnd_xlt_locate;
        public static xnd_xlt_getinfo m_xnd_xlt_getinfo;
        public static xnd_xlt_setup m_xnd_xlt_setup;
        public static xnd_xlt_write m_xnd_xlt_write;
        public static xnd_xlt_read m_xnd_xlt_read;
        public static xnd_xlt_bank_lock m_xnd_xlt_bank_lock;
        public static xnd_xlt_bank_lock2 m_xnd_xlt_bank_lock2;
        public static xnd_xlt_bank_freeze m_xnd_xlt_bank_freeze;
        public static xnd_xlt_encrypt m_xnd_xlt_encrypt;
        public static xnd_xlt_decrypt m_xnd_xlt_decrypt;
        public static xnd_xlt_challenge m_xnd_xlt_challenge;
        public static xnd_xlt_session_set_key m_xnd_xlt_session_set_key;
        public static xnd_xlt_session_encrypt m_xnd_xlt_session_encrypt;
        public static xnd_xlt_session_decrypt m_xnd_xlt_session_decrypt;
        public static xnd_xlt_session_wrap_key m_xnd_xlt_session_wrap_key;
        public static xnd_xlt_rsa_generate_key m_xnd_xlt_rsa_generate_key;
        public static xnd_xlt_rsa_wrap_privkey m_xnd_xlt_rsa_wrap_privkey;
        public static xnd_xlt_rsa_wrap_privkey_sn m_xnd_xlt_rsa_wrap_privkey_sn;
        public static xnd_xlt_rsa_set_privkey m_xnd_xlt_rsa_set_privkey;
        public static xnd_xlt_never_use_this_rsa_encrypt m_xnd_xlt_never_use_this_rsa_encrypt;
        public static xnd_xlt_never_use_this_rsa_sw_decrypt m_xnd_xlt_never_use_this_rsa_sw_decrypt;
        public static xnd_xlt_rsa_decrypt m_xnd_xlt_rsa_decrypt;
        public static xnd_xlt_write_locked m_xnd_xlt_write_locked;
        public static xnd_xlt_read_locked m_xnd_xlt_read_locked;
        public static xnd_xlt_set_write_locked_serial_check m_xnd_xlt_set_write_locked_serial_check;
        public static xnd_xlt_set_write_locked_group_check m_xnd_xlt_set_write_locked_group_check;
        public static xnd_xlt_set_write_locked2_serial_check m_xnd_xlt_set_write_locked2_serial_check;
        public static xnd_xlt_set_write_locked2_group_check m_xnd_xlt_set_write_locked2_group_check;
        public static xnd_xlt_decrypt_locked_data m_xnd_xlt_decrypt_locked_data;
        public static xnd_xlt_decrypt_locked2_data m_xnd_xlt_decrypt_locked2_data;
        public static xnd_xlt_get_info_from_locked_bank m_xnd_xlt_get_info_from_locked_bank;
        public static xnd_xlt_virg_demo m_xnd_xlt_virg_demo;
        public static xnd_xlt_setserial m_xnd_xlt_setserial;
        public static xnd_xlt_storage_get_mem_size m_xnd_xlt_storage_get_mem_size;
        public static xnd_xlt_storage_set m_xnd_xlt_storage_set;
        public static xnd_xlt_storage_unlock m_xnd_xlt_storage_unlock;
        public static xnd_xlt_storage_unlock_ro m_xnd_xlt_storage_unlock_ro;
        public static xnd_xlt_storage_lock m_xnd_xlt_storage_lock;
        public static xnd_xlt_reserved m_xnd_xlt_reserved;
        public static xnd_xlt_reserved2 m_xnd_xlt_reserved2;
        public static xnd_xlt_xlightsd_switch_to_nondemo m_xnd_xlt_xlightsd_switch_to_nondemo;
        public static xnd_xlt_get_device_name m_xnd_xlt_get_device_name;

        public static xnd_xlt_update_get_counter m_xnd_xlt_update_get_counter;
        public static xnd_xlt_get_timer m_xnd_xlt_get_timer;

        public static xnd_xlt_generate_counter_settings m_xnd_xlt_generate_counter_settings;
        public static xnd_xlt_enc_apply_timer_counter m_xnd_xlt_enc_apply_timer_counter;
        public static xnd_xlt_enc_read_counters m_xnd_xlt_enc_read_counters;

        public static xnd_xlt_generate_timer_settings m_xnd_xlt_generate_timer_settings;
        public static xnd_xlt_generate_timer_add_settings m_xnd_xlt_generate_timer_add_settings;
        public static xnd_xlt_enc_read_timer m_xnd_xlt_enc_read_timer;
        public static xnd_xlt_timer_counters_retrieve m_xnd_xlt_timer_counters_retrieve;

        public static xnd_xlt_enc_read_date m_xnd_xlt_enc_read_date;
        public static xnd_xlt_read_date m_xnd_xlt_read_date;

        public static xnd_xlt_set_date m_xnd_xlt_set_date;
        public static xnd_xlt_date_get_challenge m_xnd_xlt_date_get_challenge;
        public static xnd_xlt_generate_date_expiration_cmd m_xnd_xlt_generate_date_expiration_cmd;
        public static xnd_xlt_generate_signed_date_cmd m_xnd_xlt_generate_signed_date_cmd;
        public static xnd_xlt_apply_date_enc_cmd m_xnd_xlt_apply_date_enc_cmd;
        public static xnd_xlt_date_enc_retrieve m_xnd_xlt_date_enc_retrieve;

        public static xnd_xlt_date_manage m_xnd_xlt_date_manage;
        public static xnd_xlt_date_manage_get_num_log_records m_xnd_xlt_date_manage_get_num_log_records;
        public static xnd_xlt_date_manage_get_log_records m_xnd_xlt_date_manage_get_log_records;
        /// <summary>
        /// Session open/close and module configuration fields with no xlt_ counterpart. The config
        /// and key calls each come as a cmd_wrap/apply pair.
        /// </summary>
        public static xnd_xlt_c_open_session m_xnd_xlt_c_open_session;
        public static xnd_xlt_c_close_session m_xnd_xlt_c_close_session;
        public static xnd_xlt_config_modules_cmd_wrap m_xnd_xlt_config_modules_cmd_wrap;
        public static xnd_xlt_config_modules_apply m_xnd_xlt_config_modules_apply;
        public static xnd_xlt_set_modules_key_cmd_wrap m_xnd_xlt_set_modules_key_cmd_wrap;
        public static xnd_xlt_set_modules_key_apply m_xnd_xlt_set_modules_key_apply;
        public static xnd_xlt_module_challenge m_xnd_xlt_module_challenge;
        public static xnd_xlt_never_use_module_verify m_xnd_xlt_never_use_module_verify;
        public static xnd_reserved5 m_xnd_reserved5;

        /// <summary>
        /// The only log-list field declared in this class.
        /// </summary>
        public static xnd_get_log_list_next m_xnd_get_log_list_next;

        /// <summary>
        /// Remote command fields come in cmd/resp pairs, one pair per operation.
        /// </summary>
        public static xnd_remote_cmd_non_volatile_key_set m_xnd_remote_cmd_non_volatile_key_set;
        public static xnd_remote_resp_non_volatile_key_set m_xnd_remote_resp_non_volatile_key_set;
        public static xnd_remote_cmd_update_user m_xnd_remote_cmd_update_user;
        public static xnd_remote_resp_update_user m_xnd_remote_resp_update_user;
        public static xnd_remote_cmd_delete_user m_xnd_remote_cmd_delete_user;
        public static xnd_remote_resp_delete_user m_xnd_remote_resp_delete_user;

        /// <summary>
        /// With no access modifier this field is private. Being static readonly, it can be set only
        /// by an initializer or the static constructor, and it keeps its object reachable for as
        /// long as the class is loaded.
        /// </summary>
        static readonly Finalizer finalizer;

        /// <summary>
        /// Public and static readonly: only an initializer or the static constructor can set the
        /// reference, but readonly does not freeze the object it refers to. Every caller shares
        /// this one instance.
        /// </summary>
        public static readonly SafeHandleEnv m_env;

        /// <summary>
        /// Every dummy_ method throws XndXltException(-99) on entry, so none returns its declared
        /// type or writes to its ref parameters. All of them use the same code, so the code alone
        /// does not show which one was reached; the stack trace does.
        /// </summary>
        private static int dummy_xnd_xlt_init(Byte[] addr_port, Byte[] xnodus_key_blob, Byte[] user_data_blob, Byte[] user_data_wrap_key_string)
        {
            throw new XndXltException(-99);
        }
        /// <summary>
        /// Declared to return SafeHandleEnv, but no handle is ever created because the throw comes
        /// first.
        /// </summary>
        private static SafeHandleEnv dummy_xnd_xlt_env_create()
        {
            throw new XndXltException(-99);
        }
        /// <summary>
        /// Takes a raw IntPtr, matching the release shape noted for the env group.
        /// </summary>
        private static int dummy_xnd_xlt_env_release(IntPtr env)
        {
            throw new XndXltException(-99);
        }

        /// <summary>
        /// p_status is left exactly as the caller passed it, because the throw happens before any
        /// assignment.
        /// </summary>
        private static SafeHandleDeviceFind dummy_xnd_device_find_create(SafeHandleEnv env, uint remember_found_devices, ushort port, Byte[] label, ref int p_status)
        {
            throw new XndXltException(-99);
        }
        private static SafeHandleDeviceFind dummy_xnd_device_find_create2(SafeHandleEnv env, uint remember_found_devices, uint hint_subnet, uint hint_subnet_mask, ushort opt_port, Byte[] opt_label, ref int p_status)
        {
            throw new XndXltException(-99);
        }
        /// <summary>
        /// sock_addr is not written and no wait happens; the throw is immediate regardless of
        /// timeout_msec.
        /// </summary>
        private static int dummy_xnd_device_find_next(SafeHandleDeviceFind ctx, uint timeout_msec, ref uint sock_addr)
        {
            throw new XndXltException(-99);
        }
        /// <summary>
        /// A void method that still throws, so even a stop request raises XndXltException.
        /// </summary>
        private static void dummy_xnd_device_find_stop(SafeHandleDeviceFind ctx)
        {
            throw new XndXltException(-99);
        }
        /// <summary>
        /// Takes a raw IntPtr rather than the SafeHandleDeviceFind wrapper and throws like the
        /// others.
        /// </summary>
        private static void dummy_xnd_device_find_finalize(IntPtr ctx)
        {
            throw new XndXltException(-99);
        }
        /// <summary>
        /// The IntPtr-returning dummies never return IntPtr.Zero, so a caller that checks for a
        /// zero result sees the exception instead.
        /// </summary>
        private static IntPtr dummy_xnd_net_data_create_from_addr_port(SafeHandleEnv env, Byte[] addr_port, uint protocol_type, uint recv_to_msec, ref int p_status)
        {
            throw new XndXltException(-99);
        }
        private static IntPtr dummy_xnd_net_data_create_resolving_addr_port(SafeHandleEnv env, Byte[] addr_port, uint protocol_type, uint recv_to_msec, ref int p_status)
        {
            throw new XndXltException(-99);
        }
        private static IntPtr dummy_xnd_net_data_create_local_search(SafeHandleEnv env, ushort port, Byte[] label, uint search_timeout_msec, uint protocol_type, uint recv_to_msec, ref int p_status)
        {
            throw new XndXltException(-99);
        }
        private static IntPtr dummy_xnd_net_data_create_resolving_local_search(SafeHandleEnv env, ushort port, Byte[] label, uint search_timeout_msec, uint protocol_type, uint recv_to_msec, ref int p_status)
        {
            throw new XndXltException(-99);
        }
        /// <summary>
        /// The socket address struct is passed by reference but never read or changed.
        /// </summary>
        private static IntPtr dummy_xnd_net_data_create_from_sock_addr(SafeHandleEnv env, ref IN_XND_SOCK_ADDR sock_addr, uint protocol_type, uint recv_to_msec, ref int p_status)
        {
            throw new XndXltException(-99);
        }
        private static IntPtr dummy_xnd_net_data_acquire(IntPtr ctx)
        {
            throw new XndXltException(-99);
        }
        private static int dummy_xnd_net_data_release(IntPtr ctx)
        {
            throw new XndXltException(-99);
        }
        private static int dummy_xnd_net_data_get_addr(IntPtr ctx, ref IN_XND_SOCK_ADDR sock_addr)
        {
            throw new XndXltException(-99);
        }
        /// <summary>
        /// p_len is left unchanged because nothing runs before the throw.
        /// </summary>
        private static IntPtr dummy_xnd_net_data_to_bytes_alloc(IntPtr ctx, ref uint p_len)
        {
            throw new XndXltException(-99);
        }
        /// <summary>
        /// The only creator dummy here without a ref int p_status.
        /// </summary>
        private static IntPtr dummy_xnd_net_data_from_bytes_create(SafeHandleEnv env, Byte[] data, uint data_len)
        {
            throw new XndXltException(-99);
        }
        /// <summary>
        /// Differs from the create2 dummy below only in how the wrap key is passed.
        /// </summary>
        private static IntPtr dummy_xnd_keydata_from_keyblob_create(SafeHandleEnv env, Byte[] key_blob_data, Byte[] wrap_key_string, ref int p_status)
        {
            throw new XndXltException(-99);
        }
        private static IntPtr dummy_xnd_keydata_from_keyblob_create2(SafeHandleEnv env, Byte[] key_blob_data, IntPtr wrap_key, ref int p_status)
        {
            throw new XndXltException(-99);
        }
        private static IntPtr dummy_xnd_keydata_rsa_xlt_priv_key_create(SafeHandleEnv env, Byte[] priv_key, uint priv_key_len, ref int p_status)
        {
            throw new XndXltException(-99);
        }
        private static IntPtr dummy_xnd_keydata_rsa_pqe_priv_key_create(SafeHandleEnv env, Byte[] priv_key, uint priv_key_len, ref int p_status)
        {
            throw new XndXltException(-99);
        }
        /// <summary>
        /// Returns int by declaration, but an exception comes back instead of any result.
        /// </summary>
        private static int dummy_xnd_keydata_rsa_priv_key_is_correct(IntPtr key_data)
        {
            throw new XndXltException(-99);
        }
        private static IntPtr dummy_xnd_keydata_rsa_pub_key_from_priv_create(IntPtr key_data, ref int p_status)
        {
            throw new XndXltException(-99);
        }
        private static IntPtr dummy_xnd_keydata_rsa_pub_key_create(SafeHandleEnv env, Byte[] pub_key, uint pub_key_len, ref int p_status)
        {
            throw new XndXltException(-99);
        }
        private static IntPtr dummy_xnd_keydata_aes_key_create(SafeHandleEnv env, Byte[] key, ref int p_status)
        {
            throw new XndXltException(-99);
        }
        private static IntPtr dummy_xnd_keydata_create_from_wrapstring(SafeHandleEnv env, Byte[] wrap_key_string, ref int p_status)
        {
            throw new XndXltException(-99);
        }
        private static IntPtr dummy_xnd_keydata_acquire(IntPtr key_data)
        {
            throw new XndXltException(-99);
        }
        private static int dummy_xnd_keydata_release(IntPtr key_data)
        {
            throw new XndXltException(-99);
        }
        /// <summary>
        /// The uint-returning getters throw like the rest, so no type value is produced.
        /// </summary>
        private static uint dummy_xnd_keydata_get_type(IntPtr key_data)
        {
            throw new XndXltException(-99);
        }
        /// <summary>
        /// The last dummy declared here, with the same shape as get_type.
        /// </summary>
        private static uint dummy_xnd_keydata_get_info_type(IntPtr key_data)
        {
            throw new XndXltException(-99);
        }
    }
}
