/*
 * The same feature list for the SD model, mostly 0x0100 or 0x0105. TIMER, DATE, RSA_BOUND_TO_SN
 * and TRAP use 0xFFFF, the largest 16-bit value, so only a version value of at least 0xFFFF
 * reaches them.
 */
namespace IxleNex.XLight
{
    public static class XLightFeaturesInVersionXlightSD
    {
        public const int LOCK2_AVAILABLE_MIN_VERSION = 0x0100;
        public const int RSA_AVAILABLE_MIN_VERSION = 0x0100;
        public const int SESSION_KEY_AVAILABLE_MIN_VERSION = 0x0100;
        public const int SD_MEM_AVAILABLE_MIN_VERSION = 0x0100;

        public const int TIMER_AVAILABLE_MIN_VERSION = 0xFFFF;
        public const int DATE_AVAILABLE_MIN_VERSION = 0xFFFF;
        public const int SESSION_AVAILABLE_MIN_VERSION = 0x0105;
        public const int RSA_BOUND_TO_SN_MIN_VERSION = 0xFFFF;
        public const int TRAP_MIN_VERSION = 0xFFFF;
    }
}
