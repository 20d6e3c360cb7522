/*
 * Minimum firmware version for each feature on the basic model, as 16-bit numbers compared by
 * value. Since 0x210 equals 0x0210, the order 0x0101 < 0x0200 < 0x210 < 0x240 holds despite the
 * mixed digit counts. SD_MEM uses 0xFFFF, the top of the 16-bit range.
 */
namespace IxleNex.XLight
{
    public static class XLightFeaturesInVersionXlightBasic
    {
        public const int LOCK2_AVAILABLE_MIN_VERSION = 0x0101;
        public const int RSA_AVAILABLE_MIN_VERSION = 0x0200;
        public const int SESSION_KEY_AVAILABLE_MIN_VERSION = 0x0200;
        public const int SD_MEM_AVAILABLE_MIN_VERSION = 0xFFFF;

        public const int TIMER_AVAILABLE_MIN_VERSION = 0x210;
        public const int DATE_AVAILABLE_MIN_VERSION = 0x220;
        public const int SESSION_AVAILABLE_MIN_VERSION = 0x230;
        public const int RSA_BOUND_TO_SN_MIN_VERSION = 0x240;
        public const int TRAP_MIN_VERSION = 0x240;
    }
}
