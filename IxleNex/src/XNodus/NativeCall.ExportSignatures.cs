using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Cryptography;

namespace IxleNex.XNodus
{
    static partial class NativeCall
    {
        /////////////////////////////////////////
        //  Define the signatures of the exported functions here ////

        // typedef unsigned __stdcall XDLL_API xlt_apply_date_enc_cmd(unsigned device, const unsigned char* enc_cmd, unsigned enc_cmd_len);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xlt_apply_date_enc_cmd(uint device, IntPtr enc_cmd, uint enc_cmd_len);
        // typedef unsigned __stdcall XDLL_API xlt_bank_freeze(unsigned device, const unsigned char password[XLT_VIRG_PASSWORD_LEN], unsigned bank);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xlt_bank_freeze(uint device, IntPtr password, uint bank);
        // typedef unsigned __stdcall XDLL_API xlt_bank_lock(unsigned device, const unsigned char password[XLT_VIRG_PASSWORD_LEN], unsigned bank, unsigned group_number);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xlt_bank_lock(uint device, IntPtr password, uint bank, uint group_number);
        // typedef unsigned __stdcall XDLL_API xlt_bank_lock2(unsigned device, const unsigned char password[XLT_VIRG_PASSWORD_LEN], unsigned bank, unsigned group_number);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xlt_bank_lock2(uint device, IntPtr password, uint bank, uint group_number);
        // typedef unsigned __stdcall XDLL_API xlt_challenge(unsigned device, const unsigned char* challenge, unsigned char* response);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xlt_challenge(uint device, IntPtr challenge, IntPtr response);
        // typedef XDLL_API xlt_close();
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate void xlt_close();
        // typedef unsigned __stdcall XDLL_API xlt_date_enc_retrieve(const unsigned char* enc_data, unsigned enc_data_len, const unsigned char* dongle_key, unsigned char* retrieved_data);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xlt_date_enc_retrieve(IntPtr enc_data, uint enc_data_len, IntPtr dongle_key, IntPtr retrieved_data);
        // typedef unsigned __stdcall XDLL_API xlt_date_get_challenge(unsigned device, unsigned char* enc_challenge, unsigned enc_challenge_size, unsigned* p_enc_challenge_len);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xlt_date_get_challenge(uint device, IntPtr enc_challenge, uint enc_challenge_size, IntPtr p_enc_challenge_len);
        // typedef unsigned __stdcall XDLL_API xlt_date_manage(unsigned cmd, unsigned device, unsigned options, const unsigned char* args, const unsigned char* label);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xlt_date_manage(uint cmd, uint device, uint options, IntPtr args, IntPtr label);
        // typedef unsigned __stdcall XDLL_API xlt_date_manage_get_log_records(unsigned starting_index, unsigned num_entries, unsigned char* date_log, unsigned* p_num_entries_retrieved);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xlt_date_manage_get_log_records(uint starting_index, uint num_entries, IntPtr date_log, IntPtr p_num_entries_retrieved);
        // typedef unsigned __stdcall XDLL_API xlt_date_manage_get_num_log_records(unsigned* p_num_entries);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xlt_date_manage_get_num_log_records(IntPtr p_num_entries);
        // typedef unsigned __stdcall XDLL_API xlt_decrypt(unsigned device, const unsigned char ciphertext[XLT_CIPHERTEXT_LEN], unsigned char plaintext[XLT_PLAINTEXT_LEN]);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xlt_decrypt(uint device, IntPtr ciphertext, IntPtr plaintext);
        // typedef unsigned __stdcall XDLL_API xlt_decrypt_locked2_data(const unsigned char* encrypted_data, const unsigned char* dongle_key, unsigned char* data);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xlt_decrypt_locked2_data(IntPtr encrypted_data, IntPtr dongle_key, IntPtr data);
        // typedef unsigned __stdcall XDLL_API xlt_decrypt_locked_data(const unsigned char* encrypted_data, const unsigned char* dongle_key, unsigned char* data);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xlt_decrypt_locked_data(IntPtr encrypted_data, IntPtr dongle_key, IntPtr data);
        // typedef unsigned __stdcall XDLL_API xlt_enc_apply_timer_counter(unsigned device, const unsigned char* enc_cmd, unsigned enc_cmd_len);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xlt_enc_apply_timer_counter(uint device, IntPtr enc_cmd, uint enc_cmd_len);
        // typedef unsigned __stdcall XDLL_API xlt_enc_read_counters(unsigned device, unsigned char* enc_data, unsigned enc_data_size, unsigned* p_enc_data_len);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xlt_enc_read_counters(uint device, IntPtr enc_data, uint enc_data_size, IntPtr p_enc_data_len);
        // typedef unsigned __stdcall XDLL_API xlt_enc_read_date(unsigned device, unsigned char* enc_data, unsigned enc_data_size, unsigned* p_enc_data_len);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xlt_enc_read_date(uint device, IntPtr enc_data, uint enc_data_size, IntPtr p_enc_data_len);
        // typedef unsigned __stdcall XDLL_API xlt_enc_read_timer(unsigned device, unsigned char* enc_data, unsigned enc_data_size, unsigned* p_enc_data_len);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xlt_enc_read_timer(uint device, IntPtr enc_data, uint enc_data_size, IntPtr p_enc_data_len);
        // typedef unsigned __stdcall XDLL_API xlt_encrypt(unsigned device, const unsigned char plaintext[XLT_PLAINTEXT_LEN], unsigned char ciphertext[XLT_CIPHERTEXT_LEN]);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xlt_encrypt(uint device, IntPtr plaintext, IntPtr ciphertext);
        // typedef unsigned __stdcall XDLL_API xlt_generate_counter_settings(const unsigned char* counter_data, const unsigned char* dongle_key, unsigned char* enc_cmd, unsigned enc_cmd_size, unsigned* p_enc_cmd_len);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xlt_generate_counter_settings(IntPtr counter_data, IntPtr dongle_key, IntPtr enc_cmd, uint enc_cmd_size, IntPtr p_enc_cmd_len);
        // typedef unsigned __stdcall XDLL_API xlt_generate_date_expiration_cmd(const unsigned char* cmd, const unsigned char* dongle_key, unsigned char* enc_cmd, unsigned enc_cmd_size, unsigned* p_enc_cmd_len);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xlt_generate_date_expiration_cmd(IntPtr cmd, IntPtr dongle_key, IntPtr enc_cmd, uint enc_cmd_size, IntPtr p_enc_cmd_len);
        // typedef unsigned __stdcall XDLL_API xlt_generate_signed_date_cmd(unsigned time, const unsigned char* challenge, unsigned challenge_len, const unsigned char* dongle_key, unsigned char* enc_cmd, unsigned enc_cmd_size, unsigned* p_enc_cmd_len);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xlt_generate_signed_date_cmd(uint time, IntPtr challenge, uint challenge_len, IntPtr dongle_key, IntPtr enc_cmd, uint enc_cmd_size, IntPtr p_enc_cmd_len);
        // typedef unsigned __stdcall XDLL_API xlt_generate_timer_add_settings(const unsigned char* timer_add_cmd, const unsigned char* dongle_key, unsigned char* enc_cmd, unsigned enc_cmd_size, unsigned* p_enc_cmd_len);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xlt_generate_timer_add_settings(IntPtr timer_add_cmd, IntPtr dongle_key, IntPtr enc_cmd, uint enc_cmd_size, IntPtr p_enc_cmd_len);
        // typedef unsigned __stdcall XDLL_API xlt_generate_timer_settings(const unsigned char* timer_data, const unsigned char* dongle_key, unsigned char* enc_cmd, unsigned enc_cmd_size, unsigned* p_enc_cmd_len);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xlt_generate_timer_settings(IntPtr timer_data, IntPtr dongle_key, IntPtr enc_cmd, uint enc_cmd_size, IntPtr p_enc_cmd_len);
        // typedef unsigned __stdcall XDLL_API xlt_get_info_from_locked_bank(const unsigned char* data, unsigned* pbank, unsigned* pcounter, unsigned char pserial[7], unsigned* pgroup_number);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xlt_get_info_from_locked_bank(IntPtr data, IntPtr pbank, IntPtr pcounter, IntPtr pserial, IntPtr pgroup_number);
        // typedef unsigned __stdcall XDLL_API xlt_get_timer(unsigned device, unsigned* p_value);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xlt_get_timer(uint device, IntPtr p_value);
        // typedef unsigned __stdcall XDLL_API xlt_getinfo(unsigned device, unsigned char version[4], unsigned mri, unsigned char flags[4], unsigned char serial[8], unsigned char label[XLT_LABEL_MAX_LEN + 1]);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xlt_getinfo(uint device, IntPtr version, IntPtr model, IntPtr flags, IntPtr serial, IntPtr label);
        // typedef unsigned __stdcall XDLL_API xlt_init();
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xlt_init();
        // typedef unsigned __stdcall XDLL_API xlt_locate(const unsigned char label[XLT_LABEL_MAX_LEN + 1]);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xlt_locate(IntPtr label);
        // typedef unsigned __stdcall XDLL_API xlt_never_use_this_rsa_encrypt(const unsigned char* public_key, unsigned public_key_len, unsigned char* plaintext, unsigned plaintext_ciphertext_length, unsigned char* ciphertext);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xlt_never_use_this_rsa_encrypt(IntPtr public_key, uint public_key_len, IntPtr plaintext, uint plaintext_ciphertext_length, IntPtr ciphertext);
        // typedef unsigned __stdcall XDLL_API xlt_never_use_this_rsa_sw_decrypt(const unsigned char* private_key, unsigned private_key_len, unsigned char* ciphertext, unsigned ciphertext_plaintext_length, unsigned char* plaintext);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xlt_never_use_this_rsa_sw_decrypt(IntPtr private_key, uint private_key_len, IntPtr ciphertext, uint ciphertext_plaintext_length, IntPtr plaintext);
        // typedef unsigned __stdcall XDLL_API xlt_read(unsigned device, const unsigned char password[XLT_VIRG_PASSWORD_LEN], unsigned bank, unsigned char data[XLT_VIRG_DATA_LEN]);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xlt_read(uint device, IntPtr password, uint bank, IntPtr data);
        //  typedef unsigned __stdcall XDLL_API xlt_read_date(unsigned device, unsigned char* date_info);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xlt_read_date(uint device, IntPtr date_info);
        //typedef unsigned __stdcall XDLL_API xlt_read_locked(unsigned device, unsigned bank, unsigned char data[XLT_VIRG_DATA_LEN]);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xlt_read_locked(uint device, uint bank, IntPtr data);
        // typedef unsigned __stdcall XDLL_API xlt_rsa_decrypt(unsigned device, const unsigned char* ciphertext, unsigned ciphertext_plaintext_length, unsigned char* plaintext);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xlt_rsa_decrypt(uint device, IntPtr ciphertext, uint ciphertext_plaintext_length, IntPtr plaintext);
        // typedef unsigned __stdcall XDLL_API xlt_rsa_generate_key(unsigned bit_size, unsigned char* private_key, unsigned private_key_size, unsigned* p_private_key_len, unsigned char* public_key, unsigned public_key_size, unsigned* p_public_key_len);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xlt_rsa_generate_key(uint bit_size, IntPtr private_key, uint private_key_size, IntPtr p_private_key_len, IntPtr public_key, uint public_key_size, IntPtr p_public_key_len);
        // typedef unsigned __stdcall XDLL_API xlt_rsa_set_privkey(unsigned device, const unsigned char* wrapped_key, unsigned wrapped_key_length);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xlt_rsa_set_privkey(uint device, IntPtr wrapped_key, uint wrapped_key_length);
        // typedef unsigned __stdcall XDLL_API xlt_rsa_wrap_privkey(const unsigned char* private_key, unsigned private_key_length, const unsigned char* dongle_key, unsigned char* wrapped_key, unsigned wrapped_key_len);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xlt_rsa_wrap_privkey(IntPtr private_key, uint private_key_length, IntPtr dongle_key, IntPtr wrapped_key, uint wrapped_key_len);
        // typedef unsigned __stdcall XDLL_API xlt_rsa_wrap_privkey_sn(const unsigned char* private_key, unsigned private_key_length, const unsigned char* dongle_key, unsigned sn, unsigned char* wrapped_key, unsigned wrapped_key_len);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xlt_rsa_wrap_privkey_sn(IntPtr private_key, uint private_key_length, IntPtr dongle_key, uint sn, IntPtr wrapped_key, uint wrapped_key_len);
        // typedef unsigned __stdcall XDLL_API xlt_session_decrypt(unsigned device, unsigned key_index, const unsigned char* ciphertext, unsigned char* plaintext);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xlt_session_decrypt(uint device, uint key_index, IntPtr ciphertext, IntPtr plaintext);
        // typedef unsigned __stdcall XDLL_API xlt_session_encrypt(unsigned device, unsigned key_index, const unsigned char* plaintext, unsigned char* ciphertext);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xlt_session_encrypt(uint device, uint key_index, IntPtr plaintext, IntPtr ciphertext);
        // typedef unsigned __stdcall XDLL_API xlt_session_set_key(unsigned device, unsigned key_index, const unsigned char* wrapped_key);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xlt_session_set_key(uint device, uint key_index, IntPtr wrapped_key);
        // typedef unsigned __stdcall XDLL_API xlt_session_wrap_key(const unsigned char key[XLT_SESSION_KEY_LEN], const unsigned char* dongle_key, unsigned char wrapped_key[XLT_WRAPPED_KEY_LEN]);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xlt_session_wrap_key(IntPtr key, IntPtr dongle_key, IntPtr wrapped_key);
        // typedef unsigned __stdcall XDLL_API xlt_set_date(unsigned device, unsigned time);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xlt_set_date(uint device, uint time);
        // typedef unsigned __stdcall XDLL_API xlt_set_write_locked2_group_check(const unsigned char* data, unsigned bank, unsigned new_counter, unsigned group_number, const unsigned char dongle_key[XLT_DONGLE_KEY_LEN], unsigned char* transfer_data);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xlt_set_write_locked2_group_check(IntPtr data, uint bank, uint new_counter, uint group_number, IntPtr dongle_key, IntPtr transfer_data);
        // typedef unsigned __stdcall XDLL_API xlt_set_write_locked2_serial_check(const unsigned char* data, unsigned bank, unsigned new_counter, unsigned serial, const unsigned char dongle_key[XLT_DONGLE_KEY_LEN], unsigned char* transfer_data);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xlt_set_write_locked2_serial_check(IntPtr data, uint bank, uint new_counter, uint serial, IntPtr dongle_key, IntPtr transfer_data);
        // typedef unsigned __stdcall XDLL_API xlt_set_write_locked_group_check(const unsigned char* data, unsigned bank, unsigned new_counter, unsigned group_number, const unsigned char dongle_key[XLT_DONGLE_KEY_LEN], unsigned char* encryted_data);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xlt_set_write_locked_group_check(IntPtr data, uint bank, uint new_counter, uint group_number, IntPtr dongle_key, IntPtr encryted_data);
        // typedef unsigned __stdcall XDLL_API xlt_set_write_locked_serial_check(const unsigned char* data, unsigned bank, unsigned new_counter, unsigned serial, const unsigned char dongle_key[XLT_DONGLE_KEY_LEN], unsigned char* encryted_data);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xlt_set_write_locked_serial_check(IntPtr data, uint bank, uint new_counter, uint serial, IntPtr dongle_key, IntPtr encryted_data);
        // typedef unsigned __stdcall XDLL_API xlt_setup(unsigned device, const unsigned char label[XLT_LABEL_MAX_LEN + 1], const unsigned char* password, const unsigned char dongle_key[XLT_DONGLE_KEY_LEN], const unsigned char cr_key[XLT_CR_KEY_LEN]);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xlt_setup(uint device, IntPtr label, IntPtr password, IntPtr dongle_key, IntPtr cr_key);
        // typedef unsigned __stdcall XDLL_API xlt_storage_get_mem_size(unsigned device, unsigned* p_mem_size_in_blocks, unsigned* p_enc_mem_size_in_blocks);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xlt_storage_get_mem_size(uint device, IntPtr p_mem_size_in_blocks, IntPtr p_enc_mem_size_in_blocks);
        // typedef unsigned __stdcall XDLL_API xlt_storage_lock(unsigned device, const unsigned char password[XLT_VIRG_PASSWORD_LEN]);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xlt_storage_lock(uint device, IntPtr password);
        // typedef unsigned __stdcall XDLL_API xlt_storage_set(unsigned device, unsigned locked_mem_size_in_blocks, const unsigned char* dongle_key, const unsigned char password[XLT_VIRG_PASSWORD_LEN]);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xlt_storage_set(uint device, uint locked_mem_size_in_blocks, IntPtr dongle_key, IntPtr password);
        // typedef unsigned __stdcall XDLL_API xlt_storage_unlock(unsigned device, const unsigned char password[XLT_VIRG_PASSWORD_LEN]);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xlt_storage_unlock(uint device, IntPtr password);
        // typedef unsigned __stdcall XDLL_API xlt_storage_unlock_ro(unsigned device, const unsigned char password[XLT_VIRG_PASSWORD_LEN]);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xlt_storage_unlock_ro(uint device, IntPtr password);
        // typedef unsigned __stdcall XDLL_API xlt_timer_counters_retrieve(const unsigned char* enc_data, unsigned enc_data_len, const unsigned char* dongle_key, unsigned char* retrieved_data);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xlt_timer_counters_retrieve(IntPtr enc_data, uint enc_data_len, IntPtr dongle_key, IntPtr retrieved_data);
        // typedef unsigned __stdcall XDLL_API xlt_update_get_counter(unsigned device, unsigned counter, unsigned sub_value, unsigned* p_new_value);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xlt_update_get_counter(uint device, uint counter, uint sub_value, IntPtr p_new_value);
        // typedef unsigned __stdcall XDLL_API xlt_virg_demo(unsigned device);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xlt_virg_demo(uint device);
        // typedef unsigned __stdcall XDLL_API xlt_write(unsigned device, const unsigned char password[XLT_VIRG_PASSWORD_LEN], unsigned bank, const unsigned char data[XLT_VIRG_DATA_LEN]);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xlt_write(uint device, IntPtr password, uint bank, IntPtr data);
        // typedef unsigned __stdcall XDLL_API xlt_write_locked(unsigned device, unsigned bank, const unsigned char data[XLT_VIRG_DATA_LEN]);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xlt_write_locked(uint device, uint bank, IntPtr data);

        // [XNDAPI] xnd_allocget_user_data
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate IntPtr xnd_allocget_user_data(SafeHandleEnv env, IntPtr key_data, ref IN_XND_USER_NAME user_name, IntPtr wrap_key, ref int p_status);
        // [XNDAPI] xnd_apply_remote_command
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate IntPtr xnd_apply_remote_command(SafeHandleDeviceContext dev_ctx, byte[] send_buf, uint send_len, uint recv_timeout_ms, ref uint p_recv_len, ref int p_ret_status);
        // [XNDAPI] xnd_change_user_key
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_change_user_key(SafeHandleDeviceContext dev_ctx, ref IN_XND_USER_NAME user_name, uint key_type, byte[] key, uint key_len);
        // [XNDAPI] xnd_close_all_sessions
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_close_all_sessions(SafeHandleDeviceContext dev_ctx);
        // [XNDAPI] xnd_continue_session_check
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_continue_session_check(SafeHandleDeviceContext dev_ctx, uint key_type, byte[] enc_msg, uint enc_msg_len, byte[] dec_msg, uint dec_msg_size, ref uint p_dec_msg_len);
        // [XNDAPI] xnd_create_keydata_from_user_data_blob
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate IntPtr xnd_create_keydata_from_user_data_blob(SafeHandleEnv env, byte[] user_data, IntPtr wrap_key, ref int p_status);
        // [XNDAPI] xnd_create_user
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_create_user(SafeHandleDeviceContext dev_ctx, ref IN_XND_USER_INFO p_uinfo);
        // [XNDAPI] xnd_delete_user
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_delete_user(SafeHandleDeviceContext dev_ctx, ref IN_XND_USER_NAME user_name);
        // [XNDAPI] xnd_device_find_create
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate SafeHandleDeviceFind xnd_device_find_create(SafeHandleEnv env, uint remember_found_devices, ushort port, byte[] label, ref int p_status);
        // [XNDAPI] xnd_device_find_create2
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate SafeHandleDeviceFind xnd_device_find_create2(SafeHandleEnv env, uint remember_found_devices, uint hint_subnet, uint hint_subnet_mask, ushort opt_port, byte[] opt_label, ref int p_status);
        // [XNDAPI] xnd_device_find_finalize
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate void xnd_device_find_finalize(IntPtr ctx);
        // [XNDAPI] xnd_device_find_next
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_device_find_next(SafeHandleDeviceFind ctx, uint timeout_msec, ref uint sock_addr);
        // [XNDAPI] xnd_device_find_stop
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate void xnd_device_find_stop(SafeHandleDeviceFind ctx);
        // [XNDAPI] xnd_free
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate void xnd_free(byte[] p);
        // [XNDAPI] xnd_free
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate void xnd_free_IntPtr(IntPtr p);
        // [XNDAPI] xnd_get_current_user_info
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_get_current_user_info(SafeHandleDeviceContext dev_ctx, ref IN_XND_USER_INFO p_uinfo);
        // [XNDAPI] xnd_get_info
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_get_info(SafeHandleDeviceContext dev_ctx, ref IN_XND_INFO p_xnd_info);
        // [XNDAPI] xnd_get_log_list_next
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_get_log_list_next(SafeHandleDeviceContext dev_ctx, ref IN_XND_LOG_LIST xnd_log, ref IN_XND_LOG_DATA p_log_data);
        // [XNDAPI] xnd_get_true_random
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_get_true_random(SafeHandleDeviceContext dev_ctx, byte[] random, uint len);
        // [XNDAPI] xnd_get_user_info
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_get_user_info(SafeHandleDeviceContext dev_ctx, ref IN_XND_USER_NAME user_name, ref IN_XND_USER_INFO p_uinfo);
        // [XNDAPI] xnd_get_user_list_finalize
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_get_user_list_finalize(IntPtr xnd_find);
        // [XNDAPI] xnd_get_user_list_next
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_get_user_list_next(IntPtr xnd_find, ref IN_XND_USER_NAME user_name);
        // [XNDAPI] xnd_get_user_list_start
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate IntPtr xnd_get_user_list_start(SafeHandleDeviceContext dev_ctx);
        // [XNDAPI] xnd_get_user_name_from_user_data_blob
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_get_user_name_from_user_data_blob(SafeHandleEnv env, byte[] user_data, IntPtr wrap_key, ref IN_XND_USER_NAME user_name);
        // [XNDAPI] xnd_init_device
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_init_device(SafeHandleDeviceContext dev_ctx, byte[] label, byte[] service_key, uint admin_key_type, byte[] admin_key, uint admin_key_len, uint xnodus_key_type, byte[] xnodus_key, uint xnodus_key_len);
        // [XNDAPI] xnd_keydata_acquire
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate IntPtr xnd_keydata_acquire(IntPtr key_data);
        // [XNDAPI] xnd_keydata_aes_key_create
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate IntPtr xnd_keydata_aes_key_create(SafeHandleEnv env, byte[] key, ref int p_status);
        // [XNDAPI] xnd_keydata_allocget_as_blob
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate IntPtr xnd_keydata_allocget_as_blob(IntPtr key_data, IntPtr wrap_key, ref int p_status);
        // [XNDAPI] xnd_keydata_create_from_keyinfo
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate IntPtr xnd_keydata_create_from_keyinfo(SafeHandleEnv env, uint info_key_type, byte[] key, uint key_len, ref int p_status);
        // [XNDAPI] xnd_keydata_create_from_wrapstring
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate IntPtr xnd_keydata_create_from_wrapstring(SafeHandleEnv env, byte[] wrap_key_string, ref int p_status);
        // [XNDAPI] xnd_keydata_from_bytes_create
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate IntPtr xnd_keydata_from_bytes_create(byte[] data, uint data_len);
        // [XNDAPI] xnd_keydata_from_keyblob_create
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate IntPtr xnd_keydata_from_keyblob_create(SafeHandleEnv env, byte[] key_blob_data, byte[] wrap_key_string, ref int p_status);
        // [XNDAPI] xnd_keydata_from_keyblob_create2
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate IntPtr xnd_keydata_from_keyblob_create2(SafeHandleEnv env, byte[] key_blob_data, IntPtr wrap_key, ref int p_status);
        // [XNDAPI] xnd_keydata_get_as_aes_key
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_keydata_get_as_aes_key(IntPtr key_data, byte[] key, uint key_size, ref uint p_key_len);
        // [XNDAPI] xnd_keydata_get_as_formatted_key
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_keydata_get_as_formatted_key(IntPtr key_data, byte[] key, uint key_size, ref uint p_key_len);
        // [XNDAPI] xnd_keydata_get_as_formatted_rsa_pqe_priv_key
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_keydata_get_as_formatted_rsa_pqe_priv_key(IntPtr key_data, byte[] key, uint key_size, ref uint p_key_len);
        // [XNDAPI] xnd_keydata_get_as_formatted_rsa_pub_key
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_keydata_get_as_formatted_rsa_pub_key(IntPtr key_data, byte[] key, uint key_size, ref uint p_key_len);
        // [XNDAPI] xnd_keydata_get_as_formatted_rsa_xlt_priv_key
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_keydata_get_as_formatted_rsa_xlt_priv_key(IntPtr key_data, byte[] key, uint key_size, ref uint p_key_len);
        // [XNDAPI] xnd_keydata_get_info_type
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate uint xnd_keydata_get_info_type(IntPtr key_data);
        // [XNDAPI] xnd_keydata_get_key_len
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_keydata_get_key_len(IntPtr key_data);
        // [XNDAPI] xnd_keydata_get_rsa_mod_byte_len
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_keydata_get_rsa_mod_byte_len(IntPtr key_data);
        // [XNDAPI] xnd_keydata_get_type
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate uint xnd_keydata_get_type(IntPtr key_data);
        // [XNDAPI] xnd_keydata_release
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_keydata_release(IntPtr key_data);
        // [XNDAPI] xnd_keydata_rsa_generate_private_create
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate IntPtr xnd_keydata_rsa_generate_private_create(SafeHandleEnv env, uint key_bit_length, uint safe, ref int p_status);
        // [XNDAPI] xnd_keydata_rsa_pqe_priv_key_create
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate IntPtr xnd_keydata_rsa_pqe_priv_key_create(SafeHandleEnv env, byte[] priv_key, uint priv_key_len, ref int p_status);
        // [XNDAPI] xnd_keydata_rsa_priv_key_create_from_pqe_leb
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate IntPtr xnd_keydata_rsa_priv_key_create_from_pqe_leb(SafeHandleEnv env, byte[] p, uint p_len, byte[] q, uint q_len, byte[] e, uint e_len, ref int p_status);
        // [XNDAPI] xnd_keydata_rsa_priv_key_is_correct
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_keydata_rsa_priv_key_is_correct(IntPtr key_data);
        // [XNDAPI] xnd_keydata_rsa_pub_key_create
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate IntPtr xnd_keydata_rsa_pub_key_create(SafeHandleEnv env, byte[] pub_key, uint pub_key_len, ref int p_status);
        // [XNDAPI] xnd_keydata_rsa_pub_key_create_from_me_leb
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate IntPtr xnd_keydata_rsa_pub_key_create_from_me_leb(SafeHandleEnv env, byte[] modulus, uint modulus_len, byte[] e, uint e_len, ref int p_status);
        // [XNDAPI] xnd_keydata_rsa_pub_key_from_priv_create
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate IntPtr xnd_keydata_rsa_pub_key_from_priv_create(IntPtr key_data, ref int p_status);
        // [XNDAPI] xnd_keydata_rsa_xlt_priv_key_create
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate IntPtr xnd_keydata_rsa_xlt_priv_key_create(SafeHandleEnv env, byte[] priv_key, uint priv_key_len, ref int p_status);
        // [XNDAPI] xnd_keydata_to_bytes_alloc
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate IntPtr xnd_keydata_to_bytes_alloc(IntPtr ctx, ref uint p_len);
        // [XNDAPI] xnd_module_devctx_create
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate SafeHandleDeviceContext xnd_module_devctx_create(SafeHandleDeviceContext dev_ctx, uint module_index, ref int p_status);
        // [XNDAPI] xnd_module_devctx_release
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_module_devctx_release(SafeHandleDeviceContext dev_ctx);
        // [XNDAPI] xnd_module_get_index
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate uint xnd_module_get_index(SafeHandleDeviceContext dev_ctx);

        /// <summary>
        /// Compares two byte arrays by content. Two nulls are equal. A null and a non-null array
        /// are never equal. Arrays of different length are never equal.
        /// </summary>
        static bool ArrayEquals(byte[] a, byte[] b)
        {
            // Reference equality here is true only when both arguments are null.
            if ((a == null) || (b == null))
                return a == b;
            if (a.Length != b.Length)
                return false;
            // Stops at the first byte that differs.
            for (int i = 0; i < a.Length; i++)
                if (a[i] != b[i])
                    return false;
            return true;
        }

        /// <summary>
        /// Returns an open read stream positioned after the hashed content when the file exists and
        /// its SHA-256 equals expected_sha256_hash. It returns null when the file is missing, when
        /// the hash differs, or when any exception occurs, for example an access or sharing failure
        /// on open. A non-null result must be released with ReleaseFile.
        /// </summary>
        static FileStream AcquireCheckFile(string pathname, byte[] expected_sha256_hash)
        {
            // Set on every failure path where a stream may already be open, so the finally block
            // knows to dispose it.
            bool bErr = false;
            FileStream fileStream = null;
            try
            {
                // acquire the SHA256
                SHA256 sha256 = SHA256.Create();
                // Open file
                FileInfo fi = new FileInfo(pathname);
                if (!fi.Exists)
                    return null;
                // This stream stays open past the hash and goes back to the caller on success.
                // Holding it is what keeps the file from being rewritten before it is loaded, so
                // it must not be wrapped in a using block here.
                fileStream = fi.OpenRead();
                // ComputeHash reads from the current position to the end, so the position is
                // pinned to the start to make sure the whole file is hashed.
                fileStream.Position = 0;
                byte[] hash = sha256.ComputeHash(fileStream);
                // SHA-256 yields 32 bytes, so an expected hash of any other length never matches.
                if (!ArrayEquals(hash, expected_sha256_hash))
                {
                    bErr = true;
                    return null;
                }
                else
                    return fileStream;
            }
            catch (System.Exception)
            {
                // Any exception is reported as null rather than thrown, so a caller cannot tell an
                // I/O error from a hash mismatch.
                bErr = true;
                return null;
            }
            finally
            {
                // Dispose only on the failure paths. On success the caller owns the stream and
                // must pass it to ReleaseFile. When the file is missing, fileStream is still null
                // and there is nothing to dispose.
                if (bErr && (fileStream != null))
                    fileStream.Dispose();
            }
        }

        /// <summary>
        /// Accepts null, so it can be called with whatever AcquireCheckFile returned.
        /// </summary>
        static void ReleaseFile(FileStream fileStream)
        {
            if (fileStream != null)
                fileStream.Dispose();    
        }

        /// <summary>
        /// Loads the native library at pathname only if its SHA-256 matches expected_sha256. It
        /// returns -1 when the file is missing, unreadable or mismatched, and otherwise whatever
        /// LoadLibrary returns.
        /// </summary>
        static int CheckAndLoadLibrary(string pathname, byte[] expected_sha256)
        {
            FileStream fileStream = AcquireCheckFile(pathname, expected_sha256);
            if (fileStream == null)
            {
                // A failed check always leaves the reference marked invalid, even if an earlier
                // load had succeeded.
                m_ref_valid = false;
                return -1;
            }
            int ret = LoadLibrary(pathname);
            // Release the stream only after LoadLibrary returns. FileInfo.OpenRead opens with
            // FileShare.Read, so while the stream is held no other handle can open the file for
            // writing, and the bytes just hashed are the bytes that get loaded. Moving this
            // release above the load would let the file change between the check and the load.
            ReleaseFile(fileStream);
            return ret;
        }

        /// <summary>
        /// Default load path, from the directory containing this assembly. It returns -1 on a
        /// failed hash check, or otherwise the load result.
        /// </summary>
        static int CheckAndLoadLibrary()
        {
            // The library is looked for beside this assembly, not in the current directory, so the
            // result does not depend on where the process was started from.
            string path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            string pathname;
            byte[] expected_sha256;
            // IntPtr.Size is 4 in a 32-bit process, including one running on 64-bit Windows, so
            // the library chosen follows the bitness of the process and not of the OS. A process
            // of the wrong bitness could not load the other library anyway.
            if (IntPtr.Size == 4) // 32 bits - the sizeof(void*)
            {
                pathname = Path.Combine(path, NATIVEDLL32NAME);
                // Each library file is paired with its own expected hash. Swapping either the name
                // or the hash alone makes every check fail.
                expected_sha256 = SHA256_XNODUS32_DLL;
            }
            else
            {
                pathname = Path.Combine(path, NATIVEDLL64NAME);
                // The 64-bit file name and the hash constant must be updated together whenever the
                // driver library is replaced.
                expected_sha256 = SHA256_XNODUS_DLL;
            }
            return CheckAndLoadLibrary(pathname, expected_sha256);
        }

        /// <summary>
        /// Unloads the native library if one is loaded and always marks the reference invalid. It
        /// always returns 0.
        /// </summary>
        static int FreeLibrary()
        {
            // Calling this again is harmless, because the handle is zeroed after the first release
            // and is never freed twice.
            if (m_pDll != IntPtr.Zero)
            {
                NativeMethods.FreeLibrary(m_pDll);
                // Cleared so that a later load or FreeLibrary call does not act on a released
                // module handle.
                m_pDll = IntPtr.Zero;
            }
            m_ref_valid = false;
            return 0;
        }

        /// <summary>
        /// Reports the flag that FreeLibrary and a failed hash check set to false. Callers should
        /// consult this rather than the load result, which SetNativeDllPathName discards.
        /// </summary>
        static public bool IsRefValid()
        {
            return m_ref_valid;
        }

        /// <summary>
        /// Loads the driver library from a caller-chosen directory in place of the one beside this
        /// assembly. The file name is still chosen by process bitness and checked against the same
        /// hash. A null or empty directory leaves only the bare file name, which FileInfo resolves
        /// against the process's current directory.
        /// </summary>
        static public void SetNativeDllPathName(string pathname)
        {
            byte[] expected_sha256 = null;
            // An empty prefix means the name appended below is used as a relative path.
            if ((pathname == null) || (pathname.Length == 0))
                pathname = "";
            else
            {
                // Makes sure the file name is appended as a child of the directory. For example,
                // "C:\drv" becomes "C:\drv\" and then "C:\drv\" followed by the library name. A
                // directory that already ends in a backslash is left as it is.
                if (pathname[pathname.Length - 1] != '\\')
                    pathname += "\\";
            }
            // This is the same bitness selection as in the parameterless CheckAndLoadLibrary, so a
            // custom directory must hold the library that matches the running process.
            if (IntPtr.Size == 4) // 32 bits - the sizeof(void*)
            {
                pathname += NATIVEDLL32NAME;
                expected_sha256 = SHA256_XNODUS32_DLL;
            }
            else
            {
                pathname += NATIVEDLL64NAME;
                expected_sha256 = SHA256_XNODUS_DLL;
            }
            // Unload the current module before loading the new one. Any delegate taken from
            // exports of the old module must not be called after this point. If the check below
            // fails, no module is loaded at all and IsRefValid reports false.
            FreeLibrary();
            // The return code is dropped here, so callers learn of a failed hash check or load
            // only through IsRefValid.
            CheckAndLoadLibrary(pathname, expected_sha256);
        }
    }
}
