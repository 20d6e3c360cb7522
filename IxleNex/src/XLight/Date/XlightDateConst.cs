/*
 * Integer command codes 1 to 11 for date management, and uint option flags for a date thread in
 * which each option is a separate bit, so options combine with bitwise OR.
 */
namespace IxleNex.XLight.Date
{
    public static class DateManageCmd
    {
        public const int AUTO_START = 1;
        public const int AUTO_STOP = 2;
        public const int DO_SET_TIME = 3;
        public const int DO_SET_TIME_ASYNC = 4;
        public const int DO_SET_TIME_RESULT = 5;
        public const int CLEAN_STATE = 6;
        public const int SET_IDLE_TIME_SEC = 7;
        public const int MAKE_LOGS = 8;
        public const int CLEAN_LOG = 9;
        public const int LOG_ONLY_ERROR = 10;
        public const int LOG_SET_QUEUE_LEN = 11;
    }

    /// <summary>
    /// Bits 0-2 and bits 6-8 form two parallel sets of local, internet and signed-internet choices,
    /// offset by six bits (0x01 to 0x40, 0x02 to 0x80, 0x04 to 0x100). Bit 9 stands alone.
    /// </summary>
    public static class ThreadOption
    {
        public const uint XLT_DATE_OPT_USE_LOCAL_TIME = 0x01;
        public const uint XLT_DATE_OPT_USE_INTERNET_TIME = 0x02;
        public const uint XLT_DATE_OPT_USE_INTERNET_SIGNED_TIME = 0x04;
        public const uint XLT_DATE_OPT_IMMEDIATELY_USE_LOCAL_TIME = 0x40;
        public const uint XLT_DATE_OPT_IMMEDIATELY_USE_INTERNET_TIME = 0x80;
        public const uint XLT_DATE_OPT_IMMEDIATELY_USE_INTERNET_SIGNED_TIME = 0x100;
        public const uint XLT_DATE_OPT_USE_INTERNET_TIME_FOR_SCHEDULING_TASKS = 0x200;
    }
}
