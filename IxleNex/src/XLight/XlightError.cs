/*
 * Integer result codes in which SUCCESS is 0 and every other constant is negative, so a result
 * below zero is one of the failures. The codes are grouped by area: general, lock, RSA, timer and
 * counter, date, date manager, NTP and HTTP time sources, session, RSA serial number, and two
 * .NET-side codes at the end. The sequence skips values between groups, for example -33 to -39 and
 * -44 to -51, so the codes do not form a contiguous range. XNodusNetDataImpl builds
 * XndXltException from these values, both from native return codes and from constants such as
 * RESOURCE and INVALID_ARGUMENT.
 */
namespace IxleNex.XLight
{
    public static class XLightError
    {
        public const int SUCCESS = 0;
        public const int NOT_FOUND = -1;
        public const int INVALID_ARGUMENT = -2;
        public const int INVALID_STATE = -3;
        public const int TRANSMIT = -4;
        public const int RESOURCE = -5;
        public const int WRONG_PSWD = -6;
        public const int MISSING_DATA = -7;
        public const int FROZEN = -8;

        /// <summary>
        /// The lock codes -9 to -12 follow FROZEN at -8 with no gap.
        /// </summary>
        public const int LOCKED = -9;
        public const int LOCKED_BAD_SERIAL = -10;
        public const int LOCKED_BAD_COUNTER = -11;
        public const int LOCKED_BAD_GROUP = -12;

        public const int ERROR_RSA_MAN = -13;
        public const int ERROR_ENC_DISK_NOT_EXIST = -14;
        public const int ERROR_STOPPED = -15;

        public const int TC_BAD_SERIAL = -16;
        public const int TC_BAD_FORMAT = -17;
        public const int TC_BAD_CMD_COUNTER = -18;
        public const int TC_BAD_VALUE = -19;

        public const int DATE_BAD_SERIAL = -20;
        public const int DATE_BAD_FORMAT = -21;
        public const int DATE_BAD_CMD_COUNTER = -22;
        public const int DATE_BAD_VALUE = -23;
        public const int DATE_STOPPED = -24;
        public const int DATE_NOT_CONFIGURED = -25;
        public const int DATE_BAD_CHALLENGE = -26;
        public const int DATE_CHALLENGE_TIME_OUT = -27;
        public const int DATE_UNUSED_SIGNED_TIME = -28;
        public const int RSA_INTERNAL_ERROR = -29;
        public const int DATEMAN_EXPIRED = -30;
        public const int DATEMAN_TIME_SOURCE_UNAVAILABLE = -31;
        public const int DATEMAN_INTERRUPTED = -32;
        /// <summary>
        /// The date-manager state codes restart at -40 after the gap that follows -32.
        /// </summary>
        public const int DATEMAN_IS_RUNNING = -40;
        public const int DATEMAN_NOT_RUNNING = -41;
        public const int DATEMAN_NOT_SUPPORTED = -42;
        public const int DATEMAN_PENDING = -43;
        /// <summary>
        /// NTP uses -52 to -55 and HTTP uses -60 to -66, as separate runs with gaps between them.
        /// </summary>
        public const int DATEMAN_NTP_UNAVAILABLE = -52;
        public const int DATEMAN_NTP_INCONSISTENT = -53;
        public const int DATEMAN_NTP_INTERNAL_ERROR = -54;
        public const int DATEMAN_NTP_LOW_TIME_QUALITY = -55;
        public const int DATEMAN_HTTP_INTERNAL_ERROR = -60;
        public const int DATEMAN_HTTP_GENERIC_ERROR = -61;
        public const int DATEMAN_HTTP_INVALID_URL = -62;
        public const int DATEMAN_HTTP_CANNOT_CONNECT = -63;
        public const int DATEMAN_HTTP_CONNECTION_ERROR = -64;
        public const int DATEMAN_HTTP_TIMEOUT = -65;
        public const int DATEMAN_HTTP_MISSING_DATA = -66;

        public const int SESSION_NO_ACTIVE_SESSION = -70;
        public const int SESSION_INVALID_SESSION = -71;
        public const int SESSION_UNEXPECTEDLY_CLOSED = -72;
        public const int SESSION_NO_ACTIVE_SW_SESSION = -73;

        public const int RSA_WRONG_SN = -80;

        //.NET specific errors
        public const int MISSING_NATIVE_DLL = -99;
        /// <summary>
        /// This is the lowest value in the list.
        /// </summary>
        public const int UNKNOWN = -100;
    }
}
