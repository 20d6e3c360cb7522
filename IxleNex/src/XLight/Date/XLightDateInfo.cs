/*
 * Immutable value holders for date settings, date state, challenges and signed-date commands, all
 * derived from the empty marker base XLightDateItem, plus a log-entry record. XLightDateInfo wraps
 * one such item and works out its kind once, in the constructor, from the item's runtime type. It
 * exposes that kind as a Type code and through typed accessors that return null when the kind does
 * not match. Every field is readonly and set only in a constructor. The two classes holding byte
 * arrays copy them both on the way in and on the way out, so no caller shares the stored buffer.
 */
using System;

namespace IxleNex.XLight.Date
{
    // ABSTRACT DATE ITEM

    public abstract class XLightDateItem
    {
    }

    // DATE ITEMS

    public class XLightDateData : XLightDateItem
    {
        /// <summary>
        /// Codes for the stop_reason value of XLightDateData. Each occupies its own bit (1, 2, 4,
        /// 8), so a combined value splits cleanly with bitwise AND; for example, 6 yields
        /// UPDATE_MAX_ERROR and NORMAL_UPDATE_TIME_OUT_MAX_ERROR.
        /// </summary>
        public static class StopReason
        {
            public const int DATE_EXPIRATION = 1;
            public const int UPDATE_MAX_ERROR = 2;
            public const int NORMAL_UPDATE_TIME_OUT_MAX_ERROR = 4;
            public const int SIGNED_UPDATE_TIME_OUT_MAX_ERROR = 8;
        }

        /// <summary>
        /// Takes every value exactly as given, with no range or consistency checks;
        /// update_date_error, for instance, is not compared against max_update_date_error here. The
        /// snapshot cannot change afterwards.
        /// </summary>
        public XLightDateData(UInt64 functions_to_lock_mask,
            UInt32 expiration_time, UInt32 device_time,
            UInt32 max_time_between_updates,
            UInt32 max_time_between_signed_updates, UInt32 next_signed_update_time,
            UInt32 challenge_expiration_time,
            UInt32 max_update_date_error, UInt32 update_date_error,
            UInt32 max_missing_update_date_error, UInt32 missing_update_date_error,
            UInt32 max_missing_update_signed_date_error, UInt32 missing_update_signed_date_error,
            UInt32 stop_reason, UInt32 cmd_counter, UInt32 serial_number)
        {
            m_functions_to_lock_mask = functions_to_lock_mask;
            m_expiration_time = expiration_time;
            m_device_time = device_time;
            m_max_time_between_updates = max_time_between_updates;
            m_max_time_between_signed_updates = max_time_between_signed_updates;
            m_next_signed_update_time = next_signed_update_time;
            m_challenge_expiration_time = challenge_expiration_time;
            m_max_update_date_error = max_update_date_error;
            m_update_date_error = update_date_error;
            m_max_missing_update_date_error = max_missing_update_date_error;
            m_missing_update_date_error = missing_update_date_error;
            m_max_missing_update_signed_date_error = max_missing_update_signed_date_error;
            m_missing_update_signed_date_error = missing_update_signed_date_error;
            m_stop_reason = stop_reason;
            m_cmd_counter = cmd_counter;
            m_serial_number = serial_number;
        }


        /// <summary>
        /// functions_to_lock_mask is the only 64-bit value; all the time, error and counter values
        /// are 32-bit unsigned.
        /// </summary>
        public UInt64 functions_to_lock_mask
        {
            get
            {
                return m_functions_to_lock_mask;
            }
        }
        public UInt32 expiration_time
        {
            get
            {
                return m_expiration_time;
            }
        }
        public UInt32 device_time
        {
            get
            {
                return m_device_time;
            }
        }
        public UInt32 max_time_between_updates
        {
            get
            {
                return m_max_time_between_updates;
            }
        }
        public UInt32 max_time_between_signed_updates
        {
            get
            {
                return m_max_time_between_signed_updates;
            }
        }
        public UInt32 next_signed_update_time
        {
            get
            {
                return m_next_signed_update_time;
            }
        }
        public UInt32 challenge_expiration_time
        {
            get
            {
                return m_challenge_expiration_time;
            }
        }
        public UInt32 max_update_date_error
        {
            get
            {
                return m_max_update_date_error;
            }
        }
        public UInt32 update_date_error
        {
            get
            {
                return m_update_date_error;
            }
        }
        public UInt32 max_missing_update_date_error
        {
            get
            {
                return m_max_missing_update_date_error;
            }
        }
        public UInt32 missing_update_date_error
        {
            get
            {
                return m_missing_update_date_error;
            }
        }
        public UInt32 max_missing_update_signed_date_error
        {
            get
            {
                return m_max_missing_update_signed_date_error;
            }
        }
        public UInt32 missing_update_signed_date_error
        {
            get
            {
                return m_missing_update_signed_date_error;
            }
        }
        /// <summary>
        /// Raw UInt32 as passed in. The int constants of StopReason compare against it directly,
        /// because non-negative int constants convert implicitly to UInt32.
        /// </summary>
        public UInt32 stop_reason
        {
            get
            {
                return m_stop_reason;
            }
        }
        public UInt32 cmd_counter
        {
            get
            {
                return m_cmd_counter;
            }
        }
        public UInt32 serial_number
        {
            get
            {
                return m_serial_number;
            }
        }

        private readonly UInt64 m_functions_to_lock_mask;
        private readonly UInt32 m_expiration_time;
        private readonly UInt32 m_device_time;
        private readonly UInt32 m_max_time_between_updates;
        private readonly UInt32 m_max_time_between_signed_updates;
        private readonly UInt32 m_next_signed_update_time;
        private readonly UInt32 m_challenge_expiration_time;
        private readonly UInt32 m_max_update_date_error;
        private readonly UInt32 m_update_date_error;
        private readonly UInt32 m_max_missing_update_date_error;
        private readonly UInt32 m_missing_update_date_error;
        private readonly UInt32 m_max_missing_update_signed_date_error;
        private readonly UInt32 m_missing_update_signed_date_error;
        private readonly UInt32 m_stop_reason;
        private readonly UInt32 m_cmd_counter;
        private readonly UInt32 m_serial_number;
    }

    /// <summary>
    /// Holds a serial number, a reserved word and a challenge of fixed length, all immutable.
    /// </summary>
    public class XLightDateChallenge : XLightDateItem
    {
        /// <summary>
        /// Fixed challenge length. The constructor pads or truncates input to it, so challenge
        /// always returns exactly this many bytes.
        /// </summary>
        public const int DATE_CHALLENGE_SIZE = 16;

        public XLightDateChallenge(UInt32 serial_number,
            UInt32 reserved, Byte[] challenge)
        {
            m_serial_number = serial_number;
            m_reserved = reserved;
            m_challenge = new Byte[DATE_CHALLENGE_SIZE];
            // Copies at most DATE_CHALLENGE_SIZE bytes. A 10-byte input fills bytes 0-9 and leaves
            // 10-15 at the zero they got from allocation; a 20-byte input keeps only its first 16.
            // A null input throws here when Length is read.
            int len = (challenge.Length < m_challenge.Length) ? challenge.Length : m_challenge.Length;
            Array.Copy(challenge, 0, m_challenge, 0, len);
        }

        public UInt32 serial_number
        {
            get
            {
                return m_serial_number;
            }
        }
        public UInt32 reserved
        {
            get
            {
                return m_reserved;
            }
        }
        /// <summary>
        /// Builds a fresh copy on each call, so changing the returned array never alters the stored
        /// challenge. Two reads give equal content in different arrays.
        /// </summary>
        public Byte[] challenge
        {
            get
            {
                Byte[] dummy = new Byte[m_challenge.Length];
                Array.Copy(m_challenge, 0, dummy, 0, m_challenge.Length);
                return dummy;
            }
        }

        private readonly UInt32 m_serial_number;
        private readonly UInt32 m_reserved;
        private readonly Byte[] m_challenge;
    }

    /// <summary>
    /// Carries the same limits (the max_* values), lock mask and counters as XLightDateData. It has
    /// none of the current error counts, the stop reason or the next signed update time, and it
    /// takes current_time where XLightDateData has device_time.
    /// </summary>
    public class XLightDateSetExpirationCmd : XLightDateItem
    {
        public XLightDateSetExpirationCmd(UInt64 functions_to_lock_mask,
            UInt32 expiration_time, UInt32 current_time,
            UInt32 max_time_between_updates, UInt32 max_time_between_signed_updates,
            UInt32 challenge_expiration_time,
            UInt32 max_update_date_error,
            UInt32 max_missing_update_date_error, UInt32 max_missing_update_signed_date_error,
            UInt32 cmd_counter, UInt32 serial_number)
        {
            m_functions_to_lock_mask = functions_to_lock_mask;
            m_expiration_time = expiration_time;
            m_current_time = current_time;
            m_max_time_between_updates = max_time_between_updates;
            m_max_time_between_signed_updates = max_time_between_signed_updates;
            m_challenge_expiration_time = challenge_expiration_time;
            m_max_update_date_error = max_update_date_error;
            m_max_missing_update_date_error = max_missing_update_date_error;
            m_max_missing_update_signed_date_error = max_missing_update_signed_date_error;
            m_cmd_counter = cmd_counter;
            m_serial_number = serial_number;
        }

        public UInt64 functions_to_lock_mask
        {
            get
            {
                return m_functions_to_lock_mask;
            }
        }
        public UInt32 expiration_time
        {
            get
            {
                return m_expiration_time;
            }
        }
        public UInt32 current_time
        {
            get
            {
                return m_current_time;
            }
        }
        public UInt32 max_time_between_updates
        {
            get
            {
                return m_max_time_between_updates;
            }
        }
        public UInt32 max_time_between_signed_updates
        {
            get
            {
                return m_max_time_between_signed_updates;
            }
        }
        public UInt32 challenge_expiration_time
        {
            get
            {
                return m_challenge_expiration_time;
            }
        }
        public UInt32 max_update_date_error
        {
            get
            {
                return m_max_update_date_error;
            }
        }
        public UInt32 max_missing_update_date_error
        {
            get
            {
                return m_max_missing_update_date_error;
            }
        }
        public UInt32 max_missing_update_signed_date_error
        {
            get
            {
                return m_max_missing_update_signed_date_error;
            }
        }
        public UInt32 cmd_counter
        {
            get
            {
                return m_cmd_counter;
            }
        }
        public UInt32 serial_number
        {
            get
            {
                return m_serial_number;
            }
        }

        private readonly UInt64 m_functions_to_lock_mask;
        private readonly UInt32 m_expiration_time;
        private readonly UInt32 m_current_time;
        private readonly UInt32 m_max_time_between_updates;
        private readonly UInt32 m_max_time_between_signed_updates;
        private readonly UInt32 m_challenge_expiration_time;
        private readonly UInt32 m_max_update_date_error;
        private readonly UInt32 m_max_missing_update_date_error;
        private readonly UInt32 m_max_missing_update_signed_date_error;
        private readonly UInt32 m_cmd_counter;
        private readonly UInt32 m_serial_number;
    }

    /// <summary>
    /// Pairs a time value with a challenge of fixed length, copied the same way as in
    /// XLightDateChallenge.
    /// </summary>
    public class XLightDateSignedDateCmd : XLightDateItem
    {
        /// <summary>
        /// Same value as XLightDateChallenge.DATE_CHALLENGE_SIZE but declared separately, so
        /// changing one does not change the other.
        /// </summary>
        public const int DATE_CHALLENGE_SIZE = 16;

        public XLightDateSignedDateCmd(Byte[] challenge, UInt32 time)
        {
            m_time = time;
            m_challenge = new Byte[DATE_CHALLENGE_SIZE];
            // Same pad-or-truncate copy as XLightDateChallenge: shorter input is zero-filled up to
            // 16 bytes, longer input is cut, and a null input throws.
            int len = (challenge.Length < m_challenge.Length) ? challenge.Length : m_challenge.Length;
            Array.Copy(challenge, 0, m_challenge, 0, len);
        }

        public UInt32 time
        {
            get
            {
                return m_time;
            }
        }
        /// <summary>
        /// Copy per read, as in XLightDateChallenge.
        /// </summary>
        public Byte[] challenge
        {
            get
            {
                Byte[] dummy = new Byte[m_challenge.Length];
                Array.Copy(m_challenge, 0, dummy, 0, m_challenge.Length);
                return dummy;
            }
        }

        private readonly UInt32 m_time;
        private readonly Byte[] m_challenge;
    }

    /// <summary>
    /// Tagged wrapper around one XLightDateItem. The kind is fixed at construction, and the GetAs
    /// accessors use it to choose between a cast and null.
    /// </summary>
    public class XLightDateInfo
    {
        // TYPE DEFINITION
        const int TYPE_UNKNOWN = 0;
        /// <summary>
        /// Each public code mirrors its private TYPE_ value one to one, covering 0 to 4; Type
        /// returns one of them.
        /// </summary>
        public const int UNKNOWN = TYPE_UNKNOWN;
        const int TYPE_SET_EXPIRATION_CMD = 1;
        public const int SET_EXPIRATION_CMD = TYPE_SET_EXPIRATION_CMD;
        const int TYPE_SIGNED_DATE_CMD = 2;
        public const int SIGNED_DATE_CMD = TYPE_SIGNED_DATE_CMD;
        const int TYPE_DATE_DATA = 3;
        public const int DATE_DATA = TYPE_DATE_DATA;
        const int TYPE_CHALLENGE_DATA = 4;
        public const int CHALLENGE_DATA = TYPE_CHALLENGE_DATA;

        /// <summary>
        /// Tests the runtime type against each item class in turn and returns the first match. All
        /// four classes derive directly from XLightDateItem and not from each other, so at most one
        /// test passes, and a subclass of any of them is classified as that class. Inside,
        /// data.GetType() resolves to object.GetType, not to this overload, which takes a
        /// parameter. Any other XLightDateItem subclass falls through to TYPE_UNKNOWN.
        /// </summary>
        private int GetType(XLightDateItem data)
        {
            if (typeof(XLightDateSetExpirationCmd).IsAssignableFrom(data.GetType()))
                return TYPE_SET_EXPIRATION_CMD;

            if (typeof(XLightDateSignedDateCmd).IsAssignableFrom(data.GetType()))
                return TYPE_SIGNED_DATE_CMD;

            if (typeof(XLightDateData).IsAssignableFrom(data.GetType()))
                return TYPE_DATE_DATA;

            if (typeof(XLightDateChallenge).IsAssignableFrom(data.GetType()))
                return TYPE_CHALLENGE_DATA;

            return TYPE_UNKNOWN;
        }


        /// <summary>
        /// A null item is handled here because GetType would throw on data.GetType(); it gets
        /// TYPE_UNKNOWN. The item is stored even when its kind is unknown, so GetInfoObject still
        /// returns it.
        /// </summary>
        public XLightDateInfo(XLightDateItem data)
        {
            if (data == null)
                m_type = TYPE_UNKNOWN;
            else
                m_type = GetType(data);

            m_data = data;
        }


        public int Type
        {
            get
            {
                return m_type;
            }
        }

        public XLightDateItem GetInfoObject()
        {
            return m_data;
        }
        /// <summary>
        /// The cast cannot fail, because m_type was computed from the runtime type of this same
        /// m_data and neither field can change. Any other kind, including UNKNOWN, gives null
        /// rather than an exception.
        /// </summary>
        public XLightDateSetExpirationCmd GetAsSetExpirationCmd()
        {
            if (m_type == TYPE_SET_EXPIRATION_CMD)
                return (XLightDateSetExpirationCmd)(m_data);
            else
                return null;
        }
        public XLightDateSignedDateCmd GetAsSignedDateCmd()
        {
            if (m_type == TYPE_SIGNED_DATE_CMD)
                return (XLightDateSignedDateCmd)(m_data);
            else
                return null;
        }
        /// <summary>
        /// Same pattern: the stored item when Type is DATE_DATA, otherwise null.
        /// </summary>
        public XLightDateData GetAsDateData()
        {
            if (m_type == TYPE_DATE_DATA)
                return (XLightDateData)(m_data);
            else
                return null;
        }
        public XLightDateChallenge GetAsChallengeData()
        {
            if (m_type == TYPE_CHALLENGE_DATA)
                return (XLightDateChallenge)(m_data);
            else
                return null;
        }

        private readonly int m_type;
        private readonly XLightDateItem m_data;
    }

    /// <summary>
    /// Immutable log record holding a time, an action code from XLightLogActions, a signed status,
    /// an index and a log counter, all stored as given.
    /// </summary>
    public class XLightDateLog
    {
        /// <summary>
        /// Action codes for the action field, 1 to 4. Unlike StopReason, these are sequential
        /// values rather than bits, so they are matched by equality.
        /// </summary>
        public static class XLightLogActions
        {
            public const int LOG_ACTION_GET_DATE_INFO = 0x01;
            public const int LOG_ACTION_SIGNED_TIME = 0x02;
            public const int LOG_ACTION_NTP_TIME = 0x03;
            public const int LOG_ACTION_LOCAL_TIME = 0x04;
        }

        /// <summary>
        /// action and status are signed Int32 while the other values are unsigned, matching the int
        /// constants in XLightLogActions.
        /// </summary>
        public XLightDateLog(UInt32 time, Int32 action, Int32 status, UInt32 device_index, UInt32 log_counter)
        {
            m_time = time;
            m_action = action;
            m_status = status;
            m_device_index = device_index;
            m_log_counter = log_counter;
        }

        public UInt32 time
        {
            get
            {
                return m_time;
            }
        }
        public Int32 action
        {
            get
            {
                return m_action;
            }
        }
        public Int32 status
        {
            get
            {
                return m_status;
            }
        }
        public UInt32 device_index
        {
            get
            {
                return m_device_index;
            }
        }
        public UInt32 log_counter
        {
            get
            {
                return m_log_counter;
            }
        }

        private readonly UInt32 m_time;
        private readonly Int32 m_action;
        private readonly Int32 m_status;
        private readonly UInt32 m_device_index;
        private readonly UInt32 m_log_counter;
    }
}
