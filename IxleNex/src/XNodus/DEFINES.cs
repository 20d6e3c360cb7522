/*
 * Internal size and count limits for XNodus calls. XNODUS_LABEL_SIZE (64) is the exact length
 * XNodusNetDataImpl requires of a non-null search label. XNODUS_MAX_KEY_SIZE equals
 * XND_RSA_4096_PRIV_KEY_SIZE, both 1028.
 */
using System;

namespace IxleNex.XNodus
{
    internal static class DEFINES
    {
        public const Int32 XND_USER_NAME_LEN = 32;
        public const Int32 XNODUS_LABEL_SIZE = 64;
        public const Int32 XNODUS_MAX_KEY_SIZE = 1028;
        public const Int32 XND_MAX_NUM_MODULES = 64;

        public const Int32 IN_XND_USER_FIND2_NAMES_SIZE = 1024;
        public const Int32 IN_XND_USER_FIND_IDX2_NAMES_IDX_SIZE = 1152;

        public const Int32 XLT_COUNTERS_NUM = 4;
        public const Int32 XLT_DATE_CHALLENGE_SIZE = 16;

        public const Int32 XN_SS_RESP_GETLOG_LOGDATA_MAX_LEN = 1500;
        public const Int32 XND_LOG_ID_HASH_LEN = 4;
        public const Int32 XND_RSA_4096_PRIV_KEY_SIZE = 1028;
    }
}
