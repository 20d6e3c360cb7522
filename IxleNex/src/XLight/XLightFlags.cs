/*
 * Int flag bits for device state: a setup bit at 4, frozen and locked bits for each bank, and a
 * flag-type bit at 23. Values combine with OR.
 */
namespace IxleNex.XLight
{
    public static class XLightFlags
    {
        public const int SETUP = 1 << 4;
        /// <summary>
        /// Frozen bits run 8-14 for banks 0-6 and locked bits run 16-22 for the same banks, so
        /// LOCKED_BANKn equals FROZEN_BANKn shifted left by 8.
        /// </summary>
        public const int FROZEN_BANK0 = 1 << 8;
        public const int FROZEN_BANK1 = 1 << 9;
        public const int FROZEN_BANK2 = 1 << 10;
        public const int FROZEN_BANK3 = 1 << 11;
        public const int FROZEN_BANK4 = 1 << 12;
        public const int FROZEN_BANK5 = 1 << 13;
        public const int FROZEN_BANK6 = 1 << 14;
        public const int LOCKED_BANK0 = 1 << 16;
        public const int LOCKED_BANK1 = 1 << 17;
        public const int LOCKED_BANK2 = 1 << 18;
        public const int LOCKED_BANK3 = 1 << 19;
        public const int LOCKED_BANK4 = 1 << 20;
        public const int LOCKED_BANK5 = 1 << 21;
        public const int LOCKED_BANK6 = 1 << 22;

        public const int FLAG_TYPE_LOCK = 1 << 23;  /* type of flags:
                                                    	1 = FLAG_TYPE_LOCK 
                                                        0 = FLAG_TYPE_UNLOCK*/
    }
}
