/*
 * Byte sizes and counts for the device API. Several are derived from others, so changing a base
 * value moves them too: KEY_SIZE and DISK_PASSWORD_SIZE follow PASSWORD_SIZE (32), and
 * DEVICE_EXT_MAX is DEVICE_MAX + 1 = 17.
 */
namespace IxleNex.XLight
{
    public static class XLightConst
    {
        public const int LABEL_SIZE = 64;
        public const int PASSWORD_SIZE = 32;
        public const int KEY_SIZE = PASSWORD_SIZE;
        public const int BANK_SIZE = 64;
        public const int NUMBER_OF_BANKS = 7;
        public const int LOCKED_BANK_DATA_LENGTH = 48;
        public const int LOCKED_TRANSFER_DATA = 80;
        public const int CIPHERTEXT_SIZE = 16;

        public const int DEVICE_MAX = 16;
        public const int SESSION_NUMBER_OF_KEYS = 8;
        
        public const int DEVICE_EXT_MAX = DEVICE_MAX + 1;

        // XLightEx consts
        public const int RSA_512_BIT_SIZE = 512;
        public const int RSA_512_WRAPPED_KEY_SIZE = 144;
        public const int RSA_512_PUB_KEY_SIZE = 68;
        public const int RSA_512_PRIV_KEY_SIZE = 132;

        /// <summary>
        /// The bit length divided by 8 gives the byte count: 512 / 8 = 64 bytes, for plaintext and
        /// ciphertext alike.
        /// </summary>
        public const int RSA_512_PLAINTEXT_SIZE = RSA_512_BIT_SIZE / 8;
        public const int RSA_512_CIPHERTEXT_SIZE = RSA_512_BIT_SIZE / 8;

        public const int RSA_1024_BIT_SIZE = 1024;
        public const int RSA_1024_WRAPPED_KEY_SIZE = 272;
        public const int RSA_1024_PUB_KEY_SIZE = 132;
        public const int RSA_1024_PRIV_KEY_SIZE = 260;

        /// <summary>
        /// Here 1024 / 8 = 128 bytes for each.
        /// </summary>
        public const int RSA_1024_PLAINTEXT_SIZE = RSA_1024_BIT_SIZE / 8;
        public const int RSA_1024_CIPHERTEXT_SIZE = RSA_1024_BIT_SIZE / 8;

        public const int DISK_PASSWORD_SIZE = PASSWORD_SIZE;
        /// <summary>
        /// This has the same value, 4, as DEFINES.XLT_COUNTERS_NUM in the XNodus namespace, but the
        /// two are set separately.
        /// </summary>
        public const int COUNTERS_NUM = 4;
        public const int MODULE_SET_KEY_CMD_LEN = 272;
    }
}
