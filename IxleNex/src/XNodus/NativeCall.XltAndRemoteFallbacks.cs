/*
 * Placeholder methods that each throw XndXltException with code -99 instead of returning a status.
 * They share their parameter shapes with the native date, module, session, log and remote user or
 * key calls. InitEnv creates an environment only when the class flag m_ref_valid is set and yields
 * null otherwise. Cleanup disposes the stored m_env. Nop does nothing.
 */
using System.Runtime.ConstrainedExecution;
using System.Runtime.CompilerServices;

namespace IxleNex.XNodus
{
    internal static partial class NativeCall
    {
        #region hack_declaration region
        /// <summary>
        /// Every method in this region throws before any statement that could return or write an
        /// argument. The int return is therefore never produced, and the caller sees the exception
        /// with code -99 in place of a status value.
        /// </summary>
        private static int dummy_xnd_xlt_date_get_challenge(SafeHandleDeviceContext xnd_xlt_context, byte[] enc_challenge, uint enc_challenge_size, ref uint p_enc_challenge_len)
        {
            throw new XndXltException(-99);
        }

        /// <summary>
        /// Neither cmd nor p_enc_cmd_len is written, so after catching the exception a caller still
        /// holds the values it passed in, and enc_cmd keeps its prior bytes.
        /// </summary>
        private static int dummy_xnd_xlt_generate_date_expiration_cmd(SafeHandleDeviceContext xnd_xlt_context, ref IN_XLT_DATE_SET_EXPIRATION_CMD cmd, byte[] dongle_key, byte[] enc_cmd, uint enc_cmd_size, ref uint p_enc_cmd_len)
        {
            throw new XndXltException(-99);
        }

        private static int dummy_xnd_xlt_generate_signed_date_cmd(SafeHandleDeviceContext xnd_xlt_context, uint time, byte[] challenge, uint challenge_len, byte[] dongle_key, byte[] enc_cmd, uint enc_cmd_size, ref uint p_enc_cmd_len)
        {
            throw new XndXltException(-99);
        }

        private static int dummy_xnd_xlt_apply_date_enc_cmd(SafeHandleDeviceContext xnd_xlt_context, byte[] enc_cmd, uint enc_cmd_len)
        {
            throw new XndXltException(-99);
        }

        /// <summary>
        /// retrieved_data is passed by ref but left exactly as the caller supplied it, because the
        /// throw comes first.
        /// </summary>
        private static int dummy_xnd_xlt_date_enc_retrieve(SafeHandleDeviceContext xnd_xlt_context, byte[] enc_data, uint enc_data_len, byte[] dongle_key, ref IN_XLT_DATE_INFO_BIS retrieved_data)
        {
            throw new XndXltException(-99);
        }

        private static int dummy_xnd_xlt_date_manage(SafeHandleDeviceContext xnd_xlt_context, uint cmd, uint device, uint options, byte[] args, byte[] label)
        {
            throw new XndXltException(-99);
        }

        /// <summary>
        /// p_num_entries keeps the caller's value, so code that sizes a buffer from it after
        /// catching the exception uses its own starting count.
        /// </summary>
        private static int dummy_xnd_xlt_date_manage_get_num_log_records(SafeHandleDeviceContext xnd_xlt_context, ref uint p_num_entries)
        {
            throw new XndXltException(-99);
        }

        /// <summary>
        /// date_log is never filled and p_num_entries_retrieved never set, so no partial log
        /// records reach the caller's array.
        /// </summary>
        private static int dummy_xnd_xlt_date_manage_get_log_records(SafeHandleDeviceContext xnd_xlt_context, uint starting_index, uint num_entries, uint[] date_log, ref uint p_num_entries_retrieved)
        {
            throw new XndXltException(-99);
        }

        /// <summary>
        /// p_already_open is not written, so it cannot signal an open session. The close method
        /// below throws the same way, so neither call changes session state.
        /// </summary>
        private static int dummy_xnd_xlt_c_open_session(SafeHandleDeviceContext xnd_xlt_context, byte[] password, ref uint p_already_open)
        {
            throw new XndXltException(-99);
        }

        private static int dummy_xnd_xlt_c_close_session(SafeHandleDeviceContext xnd_xlt_context)
        {
            throw new XndXltException(-99);
        }

        private static int dummy_xnd_xlt_config_modules_cmd_wrap(SafeHandleDeviceContext xnd_xlt_context, ulong modules_mask, byte[] dongle_key, uint counter, uint opt_sn, byte[] cmd, uint cmd_size, ref uint p_cmd_len)
        {
            throw new XndXltException(-99);
        }

        private static int dummy_xnd_xlt_config_modules_apply(SafeHandleDeviceContext xnd_xlt_context, byte[] cmd, uint cmd_len)
        {
            throw new XndXltException(-99);
        }

        private static int dummy_xnd_xlt_set_modules_key_cmd_wrap(SafeHandleDeviceContext xnd_xlt_context, uint key_type, byte[] key, uint key_len, byte[] dongle_key, uint opt_sn, byte[] cmd, uint cmd_size, ref uint p_cmd_len)
        {
            throw new XndXltException(-99);
        }

        private static int dummy_xnd_xlt_set_modules_key_apply(SafeHandleDeviceContext xnd_xlt_context, byte[] cmd, uint cmd_len)
        {
            throw new XndXltException(-99);
        }

        private static int dummy_xnd_xlt_module_challenge(SafeHandleDeviceContext xnd_xlt_context, uint key_type, byte[] challenge, uint challenge_len, uint module, byte[] verify_buffer, uint verify_buffer_size, ref uint p_verify_buffer_len)
        {
            throw new XndXltException(-99);
        }

        private static int dummy_xnd_xlt_never_use_module_verify(SafeHandleDeviceContext xnd_xlt_context, uint key_type, byte[] key, uint key_len, byte[] challenge, uint challenge_len, uint module, byte[] verify_buffer, uint verify_buffer_len)
        {
            throw new XndXltException(-99);
        }
        /// <summary>
        /// The ref log_list is untouched, and the following next-entry method throws too, so no log
        /// entry can be read through this pair.
        /// </summary>
        private static int dummy_xnd_reserved5(SafeHandleDeviceContext dev_ctx, uint mask, ref IN_XND_LOG_LIST log_list)
        {
            throw new XndXltException(-99);
        }

        private static int dummy_xnd_get_log_list_next(SafeHandleDeviceContext dev_ctx, ref IN_XND_LOG_LIST xnd_log, ref IN_XND_LOG_DATA p_log_data)
        {
            throw new XndXltException(-99);
        }

        /// <summary>
        /// Each remote cmd/resp pair here throws on both sides. No encrypted command is built, and
        /// no response struct is filled.
        /// </summary>
        private static int dummy_xnd_remote_cmd_non_volatile_key_set(SafeHandleDeviceContext dev_ctx, ref IN_REMOTE_NON_VOLATILE_KEY_SET_CMD cmd, byte[] enc_cmd, uint enc_cmd_size, ref uint p_enc_cmd_len)
        {
            throw new XndXltException(-99);
        }

        private static int dummy_xnd_remote_resp_non_volatile_key_set(SafeHandleDeviceContext dev_ctx, byte[] enc_resp, uint enc_resp_len, ref IN_REMOTE_NON_VOLATILE_KEY_SET_RESP p_resp)
        {
            throw new XndXltException(-99);
        }

        private static int dummy_xnd_remote_cmd_update_user(SafeHandleDeviceContext dev_ctx, ref IN_REMOTE_UPDATE_USER_CMD cmd, byte[] enc_cmd, uint enc_cmd_size, ref uint p_enc_cmd_len)
        {
            throw new XndXltException(-99);
        }

        private static int dummy_xnd_remote_resp_update_user(SafeHandleDeviceContext dev_ctx, byte[] enc_resp, uint enc_resp_len, ref IN_REMOTE_UPDATE_USER_RESP p_resp)
        {
            throw new XndXltException(-99);
        }

        private static int dummy_xnd_remote_cmd_delete_user(SafeHandleDeviceContext dev_ctx, ref IN_REMOTE_DELETE_USER_CMD cmd, byte[] enc_cmd, uint enc_cmd_size, ref uint p_enc_cmd_len)
        {
            throw new XndXltException(-99);
        }

        private static int dummy_xnd_remote_resp_delete_user(SafeHandleDeviceContext dev_ctx, byte[] enc_resp, uint enc_resp_len, ref IN_REMOTE_DELETE_USER_RESP p_resp)
        {
            throw new XndXltException(-99);
        }
        #endregion hack_declaration region

        /// <summary>
        /// When m_ref_valid is false this returns null without calling the creator, so callers must
        /// accept a null environment. Otherwise the value from m_xnd_xlt_env_create is returned as
        /// is.
        /// </summary>
        private static SafeHandleEnv InitEnv()
        {
            if (!m_ref_valid)
                return null;

            return m_xnd_xlt_env_create();
        }

        /// <summary>
        /// fake_arg plays no part in the body. The only effect is disposing m_env, which requires
        /// m_env to be non-null when this runs.
        /// </summary>
        private static void Cleanup(int fake_arg)
        {
            m_env.Dispose();
        }

        /// <summary>
        /// The empty body makes a call a no-op: it returns immediately with no state read or
        /// changed.
        /// </summary>
        public static void Nop()
        {
            ;
        }
    }
}
