/*
 * Named single-bit masks for a 64-bit ulong, with the Lock set laid out in eight-bit groups: data
 * reads, data writes, session encryption slots, session decryption slots, RSA CRT operations and
 * ECB operations. Each constant is 1UL shifted by its bit index, so a combination is built with
 * bitwise OR and tested with AND. Bits named RESERVED fill the gaps inside a group and carry no
 * meaning of their own here. ALL gathers every non-reserved bit into one value.
 */
namespace IxleNex.XLight.Date
{
    public static class XLightDateMask
    {
        public static class Lock
        {
            /// <summary>
            /// B0 to B6 give seven read bits, the same count as XLightConst.NUMBER_OF_BANKS. Bit 7
            /// is reserved, so the writes start on the next byte at bit 8.
            /// </summary>
            public const ulong READ_DATA_B0 = 1UL << 0;
            public const ulong READ_DATA_B1 = 1UL << 1;
            public const ulong READ_DATA_B2 = 1UL << 2;
            public const ulong READ_DATA_B3 = 1UL << 3;
            public const ulong READ_DATA_B4 = 1UL << 4;
            public const ulong READ_DATA_B5 = 1UL << 5;
            public const ulong READ_DATA_B6 = 1UL << 6;
            public const ulong RESERVED_7 = 1UL << 7;

            public const ulong WRITE_DATA_B0 = 1UL << 8;
            public const ulong WRITE_DATA_B1 = 1UL << 9;
            public const ulong WRITE_DATA_B2 = 1UL << 10;
            public const ulong WRITE_DATA_B3 = 1UL << 11;
            public const ulong WRITE_DATA_B4 = 1UL << 12;
            public const ulong WRITE_DATA_B5 = 1UL << 13;
            public const ulong WRITE_DATA_B6 = 1UL << 14;
            public const ulong RESERVED_15 = 1UL << 15;

            /// <summary>
            /// There are eight encryption bits, indexes 0 to 7, the same count as
            /// XLightConst.SESSION_NUMBER_OF_KEYS. Decryption follows in the same index order at
            /// bits 24 to 31.
            /// </summary>
            public const ulong SESSION_CRYPT_0 = 1UL << 16;
            public const ulong SESSION_CRYPT_1 = 1UL << 17;
            public const ulong SESSION_CRYPT_2 = 1UL << 18;
            public const ulong SESSION_CRYPT_3 = 1UL << 19;
            public const ulong SESSION_CRYPT_4 = 1UL << 20;
            public const ulong SESSION_CRYPT_5 = 1UL << 21;
            public const ulong SESSION_CRYPT_6 = 1UL << 22;
            public const ulong SESSION_CRYPT_7 = 1UL << 23;

            public const ulong SESSION_DECRYPT_0 = 1UL << 24;
            public const ulong SESSION_DECRYPT_1 = 1UL << 25;
            public const ulong SESSION_DECRYPT_2 = 1UL << 26;
            public const ulong SESSION_DECRYPT_3 = 1UL << 27;
            public const ulong SESSION_DECRYPT_4 = 1UL << 28;
            public const ulong SESSION_DECRYPT_5 = 1UL << 29;
            public const ulong SESSION_DECRYPT_6 = 1UL << 30;
            public const ulong SESSION_DECRYPT_7 = 1UL << 31;

            public const ulong RSA_CRT_SET_KEY_512 = 1UL << 32;
            public const ulong RSA_CRT_SET_KEY_1024 = 1UL << 33;
            public const ulong RSA_CRT_DECRYPT_512 = 1UL << 34;
            public const ulong RSA_CRT_DECRYPT_1024 = 1UL << 35;
            public const ulong RESERVED_36 = 1UL << 36;
            public const ulong RESERVED_37 = 1UL << 37;
            public const ulong RESERVED_38 = 1UL << 38;
            public const ulong RESERVED_39 = 1UL << 39;

            public const ulong CRYPT_ECB = 1UL << 40;
            public const ulong DECRYPT_ECB = 1UL << 41;
            public const ulong CHALLENGE_ECB = 1UL << 42;
            public const ulong RESERVED_43 = 1UL << 43;
            public const ulong RESERVED_44 = 1UL << 44;
            public const ulong RESERVED_45 = 1UL << 45;
            public const ulong RESERVED_46 = 1UL << 46;
            public const ulong RESERVED_47 = 1UL << 47;

            /// <summary>
            /// This is the OR of all named non-reserved bits: 0x7F (bits 0-6) | 0x7F00 (8-14) |
            /// 0xFFFF0000 (16-31) | 0xF00000000 (32-35) | 0x70000000000 (40-42) = 0x70FFFFF7F7F.
            /// The literal is written by hand, so adding or retiring a bit means updating it too.
            /// </summary>
            public const ulong ALL = 0x70FFFFF7F7FUL;
        }
    }
}
