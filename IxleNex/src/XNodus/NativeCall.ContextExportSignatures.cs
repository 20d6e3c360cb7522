/*
 * Declares the StdCall delegate types that the native xnd_xlt_ exports are bound to, one per
 * export, so that managed code can call them through function pointers. The environment handle
 * from init's setup goes into locate, which returns the SafeHandleDeviceContext that every later
 * delegate takes as its first argument. Fixed-size blocks are marshalled as byte arrays with a
 * SizeConst. Variable-size buffers travel with explicit capacity and length arguments, and several
 * calls report the written length back through a ref parameter. Most delegates return an int
 * status; is_session_open returns a flag instead.
 */
using System;
using System.Runtime.InteropServices;

namespace IxleNex.XNodus
{
    internal static partial class NativeCall
    {
        // Context-based twins of the xlt_ exports (NativeCall.ExportSignatures.cs): the device index of the xlt_
        // prototype becomes the device context. Each signature matches its dummy_ method, and the
        // fixed SizeConst values are the block sizes the callers in XNodusDeviceContextImpl pass.

        /// <summary>
        /// xlt_init() twin; the four arguments are zero-terminated strings, any of them may be null.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_xlt_init([In] [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1)] byte[] addr_port, [In] [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1)] byte[] xnodus_key_blob, [In] [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1)] byte[] user_data_blob, [In] [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1)] byte[] user_data_wrap_key_string);

        /// <summary>
        /// label is one fixed 64-byte block. The status comes back through p_status.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate SafeHandleDeviceContext xnd_xlt_locate(SafeHandleEnv env, [In] [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1, SizeConst = 64)] byte[] label, ref int p_status);

        /// <summary>
        /// The four ref UInt32 values are filled by the native side. Because a byte array is passed
        /// as a pointer to its data, label must be allocated with at least 64 bytes before the
        /// call, or the native write runs past it.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_xlt_getinfo(SafeHandleDeviceContext xnd_xlt_context, ref UInt32 pversion, ref UInt32 pmodel, ref UInt32 pflags, ref UInt32 pserial, [Out] [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1, SizeConst = 64)] byte[] label);

        /// <summary>
        /// All five blocks are inputs: a 64-byte label followed by three 32-byte blocks (password,
        /// dongle_key, cr_key). Each array must be at least that long, because only a pointer
        /// crosses over.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_xlt_setup(SafeHandleDeviceContext xnd_xlt_context, [In] [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1, SizeConst = 64)] byte[] label, [In] [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1, SizeConst = 32)] byte[] password, [In] [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1, SizeConst = 32)] byte[] dongle_key, [In] [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1, SizeConst = 32)] byte[] cr_key);

        /// <summary>
        /// bank selects the block to write. The 32-byte password is checked natively, and the
        /// 64-byte data array is read but not copied back.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_xlt_write(SafeHandleDeviceContext xnd_xlt_context, [In] [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1, SizeConst = 32)] byte[] password, UInt32 bank, [In] [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1, SizeConst = 64)] byte[] data);

        /// <summary>
        /// This has the same layout as xnd_xlt_write, except that data is an output: the caller
        /// supplies a 64-byte array and the native side fills it for the chosen bank.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_xlt_read(SafeHandleDeviceContext xnd_xlt_context, [In] [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1, SizeConst = 32)] byte[] password, UInt32 bank, [Out] [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1, SizeConst = 64)] byte[] data);

        /// <summary>
        /// The context and a single 32-byte block; the caller decides whether that block holds a
        /// wrap key or a password.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_xlt_session_open(SafeHandleDeviceContext dev_ctx, [In] [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1, SizeConst = 32)] byte[] wrap_key_or_password);

        /// <summary>
        /// wrap_key_string is a zero-terminated string.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_xlt_session_open2(SafeHandleDeviceContext dev_ctx, [In] [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1)] byte[] wrap_key_string);

        /// <summary>
        /// The key goes in as a raw IntPtr rather than a marshalled array, so the caller owns that
        /// native memory and must keep it valid for the whole call.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_xlt_session_open3(SafeHandleDeviceContext dev_ctx, IntPtr wrap_key);

        /// <summary>
        /// Only the context crosses; the status tells whether the close succeeded.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_xlt_session_close(SafeHandleDeviceContext dev_ctx);

        /// <summary>
        /// Takes nothing but the context and returns a status.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_xlt_session_keep_alive(SafeHandleDeviceContext dev_ctx);

        /// <summary>
        /// This returns a bool as an int (nonzero = open), not a status.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate Int32 xnd_xlt_is_session_open(SafeHandleDeviceContext dev_ctx);

        /// <summary>
        /// key_index chooses the slot that the 32-byte wrapped_key is loaded into. The same index
        /// is what session_encrypt and session_decrypt take.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_xlt_session_set_key(SafeHandleDeviceContext xnd_xlt_context, UInt32 key_index, [In] [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1, SizeConst = 32)] byte[] wrapped_key);

        /// <summary>
        /// Processes exactly one 16-byte block with the key in slot key_index. Both arrays must
        /// hold at least 16 bytes, and ciphertext receives the result.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_xlt_session_encrypt(SafeHandleDeviceContext xnd_xlt_context, UInt32 key_index, [In] [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1, SizeConst = 16)] byte[] plaintext, [Out] [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1, SizeConst = 16)] byte[] ciphertext);

        /// <summary>
        /// This mirrors session_encrypt with the roles swapped: 16 bytes of ciphertext in, 16 bytes
        /// of plaintext written into the caller's array.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_xlt_session_decrypt(SafeHandleDeviceContext xnd_xlt_context, UInt32 key_index, [In] [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1, SizeConst = 16)] byte[] ciphertext, [Out] [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1, SizeConst = 16)] byte[] plaintext);

        /// <summary>
        /// Three 32-byte blocks: key and dongle_key are read, and wrapped_key, which must be
        /// preallocated at 32 bytes, receives the output.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_xlt_session_wrap_key(SafeHandleDeviceContext xnd_xlt_context, [In] [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1, SizeConst = 32)] byte[] key, [In] [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1, SizeConst = 32)] byte[] dongle_key, [Out] [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1, SizeConst = 32)] byte[] wrapped_key);

        /// <summary>
        /// Neither output array has a SizeConst, so private_key_size and public_key_size tell the
        /// native side how much room each array has. The p_*_len refs come back with the number of
        /// bytes actually written, so callers should use only that prefix of each array.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_xlt_rsa_generate_key(SafeHandleDeviceContext xnd_xlt_context, UInt32 bit_size, [Out] [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1)] byte[] private_key, UInt32 private_key_size, ref UInt32 p_private_key_len, [Out] [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1)] byte[] public_key, UInt32 public_key_size, ref UInt32 p_public_key_len);

        /// <summary>
        /// private_key carries its own length in private_key_length. wrapped_key_len is the
        /// capacity of the output array, and no written length is returned.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_xlt_rsa_wrap_privkey(SafeHandleDeviceContext xnd_xlt_context, [In] [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1)] byte[] private_key, UInt32 private_key_length, [In] [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1, SizeConst = 32)] byte[] dongle_key, [Out] [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1)] byte[] wrapped_key, UInt32 wrapped_key_len);

        /// <summary>
        /// This is the same as rsa_wrap_privkey, with an extra serial number sn placed between
        /// dongle_key and the output buffer.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_xlt_rsa_wrap_privkey_sn(SafeHandleDeviceContext xnd_xlt_context, [In] [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1)] byte[] private_key, UInt32 private_key_length, [In] [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1, SizeConst = 32)] byte[] dongle_key, UInt32 sn, [Out] [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1)] byte[] wrapped_key, UInt32 wrapped_key_len);

        /// <summary>
        /// Takes a wrapped private key and its byte length.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_xlt_rsa_set_privkey(SafeHandleDeviceContext xnd_xlt_context, [In] [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1)] byte[] wrapped_key, UInt32 wrapped_key_length);

        /// <summary>
        /// One length argument covers both plaintext and ciphertext, so the ciphertext array must
        /// be at least plaintext_ciphertext_length bytes; the public key is passed with its own
        /// length.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_xlt_never_use_this_rsa_encrypt(SafeHandleDeviceContext xnd_xlt_context, [In] [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1)] byte[] public_key, UInt32 public_key_len, [In] [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1)] byte[] plaintext, UInt32 plaintext_ciphertext_length, [Out] [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1)] byte[] ciphertext);

        /// <summary>
        /// As with the encrypt delegate above, a single length covers input and output, here with a
        /// private key and its length instead of a public key.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_xlt_never_use_this_rsa_sw_decrypt(SafeHandleDeviceContext xnd_xlt_context, [In] [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1)] byte[] private_key, UInt32 private_key_len, [In] [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1)] byte[] ciphertext, UInt32 ciphertext_plaintext_length, [Out] [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1)] byte[] plaintext);

        /// <summary>
        /// No key argument is passed, only the context, the ciphertext, one shared length and the
        /// plaintext output buffer.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_xlt_rsa_decrypt(SafeHandleDeviceContext xnd_xlt_context, [In] [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1)] byte[] ciphertext, UInt32 ciphertext_plaintext_length, [Out] [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1)] byte[] plaintext);

        /// <summary>
        /// The data block here is 80 bytes, larger than the 64-byte blocks of xnd_xlt_write, and no
        /// password argument is taken.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_xlt_write_locked(SafeHandleDeviceContext xnd_xlt_context, UInt32 bank, [In] [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1, SizeConst = 80)] byte[] data);

        /// <summary>
        /// The 80-byte output counterpart of write_locked for the given bank.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_xlt_read_locked(SafeHandleDeviceContext xnd_xlt_context, UInt32 bank, [Out] [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1, SizeConst = 80)] byte[] data);

        /// <summary>
        /// Turns 48 bytes of input data into an 80-byte output, which is the block size
        /// write_locked takes. bank, new_counter and serial are passed by value, and dongle_key is
        /// a 32-byte input.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_xlt_set_write_locked_serial_check(SafeHandleDeviceContext xnd_xlt_context, [In] [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1, SizeConst = 48)] byte[] data, UInt32 bank, UInt32 new_counter, UInt32 serial, [In] [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1, SizeConst = 32)] byte[] dongle_key, [Out] [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1, SizeConst = 80)] byte[] encryted_data);

        /// <summary>
        /// Its marshalling signature is identical to set_write_locked_serial_check.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_xlt_set_write_locked2_serial_check(SafeHandleDeviceContext xnd_xlt_context, [In] [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1, SizeConst = 48)] byte[] data, UInt32 bank, UInt32 new_counter, UInt32 serial, [In] [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1, SizeConst = 32)] byte[] dongle_key, [Out] [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1, SizeConst = 80)] byte[] encryted_data);

        /// <summary>
        /// This has the same layout as the serial-check variant, with group_number in place of
        /// serial.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_xlt_set_write_locked_group_check(SafeHandleDeviceContext xnd_xlt_context, [In] [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1, SizeConst = 48)] byte[] data, UInt32 bank, UInt32 new_counter, UInt32 group_number, [In] [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1, SizeConst = 32)] byte[] dongle_key, [Out] [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1, SizeConst = 80)] byte[] encryted_data);

        /// <summary>
        /// Its marshalling signature is identical to set_write_locked_group_check.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_xlt_set_write_locked2_group_check(SafeHandleDeviceContext xnd_xlt_context, [In] [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1, SizeConst = 48)] byte[] data, UInt32 bank, UInt32 new_counter, UInt32 group_number, [In] [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1, SizeConst = 32)] byte[] dongle_key, [Out] [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1, SizeConst = 80)] byte[] encryted_data);

        /// <summary>
        /// Only the context is passed.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_xlt_virg_demo(SafeHandleDeviceContext xnd_xlt_context);

        /// <summary>
        /// The new serial number is passed by value.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_xlt_setserial(SafeHandleDeviceContext xnd_xlt_context, UInt32 sn);

        /// <summary>
        /// Both sizes come back through refs, counted in blocks rather than bytes.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_xlt_storage_get_mem_size(SafeHandleDeviceContext xnd_xlt_context, ref UInt32 p_mem_size_in_blocks, ref UInt32 p_enc_mem_size_in_blocks);

        /// <summary>
        /// locked_mem_size_in_blocks is given in blocks, like the values storage_get_mem_size
        /// reports. Both keys are 32-byte inputs.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_xlt_storage_set(SafeHandleDeviceContext xnd_xlt_context, UInt32 locked_mem_size_in_blocks, [In] [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1, SizeConst = 32)] byte[] dongle_key, [In] [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1, SizeConst = 32)] byte[] disk_password);

        /// <summary>
        /// Takes only the 32-byte disk_password.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_xlt_storage_unlock(SafeHandleDeviceContext xnd_xlt_context, [In] [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1, SizeConst = 32)] byte[] disk_password);

        /// <summary>
        /// Has the same shape as storage_unlock.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_xlt_storage_unlock_ro(SafeHandleDeviceContext xnd_xlt_context, [In] [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1, SizeConst = 32)] byte[] disk_password);

        /// <summary>
        /// Also takes only the 32-byte disk_password.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_xlt_storage_lock(SafeHandleDeviceContext xnd_xlt_context, [In] [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1, SizeConst = 32)] byte[] disk_password);

        /// <summary>
        /// Raw command bytes with their length, and a response array whose capacity is
        /// direct_resp_size. No response length is returned, so only the status shows how the call
        /// went.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_xlt_reserved(SafeHandleDeviceContext xnd_xlt_context, [In] [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1)] byte[] direct_cmd, UInt32 direct_cmd_len, [Out] [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1)] byte[] direct_resp, UInt32 direct_resp_size);

        /// <summary>
        /// This extends the reserved call with a 32-byte dongle_key and a serial ahead of the
        /// command bytes. The response buffer again carries a capacity but no returned length.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_xlt_reserved2(SafeHandleDeviceContext xnd_xlt_context, [In] [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1, SizeConst = 32)] byte[] dongle_key, UInt32 serial, [In] [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1)] byte[] oxy_pre_cmd, UInt32 oxy_pre_cmd_len, [Out] [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1)] byte[] direct_resp, UInt32 direct_resp_size);

        /// <summary>
        /// Only the context is passed.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_xlt_xlightsd_switch_to_nondemo(SafeHandleDeviceContext xnd_xlt_context);

        /// <summary>
        /// counter selects the counter and sub_value is the amount passed with it. p_new_value
        /// receives the value the native side reports back.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_xlt_update_get_counter(SafeHandleDeviceContext xnd_xlt_context, UInt32 counter, UInt32 sub_value, ref UInt32 p_new_value);

        /// <summary>
        /// The timer value comes back through p_value.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_xlt_get_timer(SafeHandleDeviceContext xnd_xlt_context, ref UInt32 p_value);

        /// <summary>
        /// enc_data has no MarshalAs, so it uses the default C-style array marshalling with its
        /// length in enc_data_len. The struct is passed by ref and filled by the native call.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_xlt_timer_counters_retrieve(SafeHandleDeviceContext xnd_xlt_context, [In] byte[] enc_data, UInt32 enc_data_len, [In] [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1, SizeConst = 32)] byte[] dongle_key, ref IN_XLT_TIMER_COUNTER_INFO_BIS retrieved_data);

        /// <summary>
        /// The date struct is passed by ref for the native side to fill.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_xlt_read_date(SafeHandleDeviceContext xnd_xlt_context, ref IN_XLT_DATE_DATA date_info);

        /// <summary>
        /// The time goes in as a single UInt32.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_xlt_set_date(SafeHandleDeviceContext xnd_xlt_context, UInt32 time);

        /// <summary>
        /// Called once with a null cmd to get the length, then again with a buffer of that length.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_xlt_set_modules_key_cmd_wrap(SafeHandleDeviceContext xnd_xlt_context, uint key_type, [In] [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1)] byte[] key, uint key_len, [In] [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1, SizeConst = 32)] byte[] dongle_key, uint opt_sn, [Out] [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1)] byte[] cmd, uint cmd_size, ref uint p_cmd_len);

        /// <summary>
        /// cmd and cmd_len are the buffer and length produced by set_modules_key_cmd_wrap's second
        /// call.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_xlt_set_modules_key_apply(SafeHandleDeviceContext xnd_xlt_context, [In] byte[] cmd, uint cmd_len);

        /// <summary>
        /// Like set_modules_key_cmd_wrap, a null verify_buffer asks for the needed length only.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_xlt_module_challenge(SafeHandleDeviceContext xnd_xlt_context, uint key_type, [In] [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1)] byte[] challenge, uint challenge_len, uint module, [Out] [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1)] byte[] verify_buffer, uint verify_buffer_size, ref uint p_verify_buffer_len);

        /// <summary>
        /// Every array is an input and each carries its own length. verify_buffer takes the form
        /// that module_challenge produces.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int xnd_xlt_never_use_module_verify(SafeHandleDeviceContext xnd_xlt_context, uint key_type, [In] [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1)] byte[] key, uint key_len, [In] [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1)] byte[] challenge, uint challenge_len, uint module, [In] [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1)] byte[] verify_buffer, uint verify_buffer_len);
    }
}
