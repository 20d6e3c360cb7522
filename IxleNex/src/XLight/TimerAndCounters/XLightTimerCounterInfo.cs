/*
 * Immutable holders for timer and counter values and commands, all derived from the empty marker
 * base XLightTCItem, plus XLightTimerCounterInfo, which wraps one item or an array of items of a
 * single kind. Both wrapper constructors route through Init, which validates the input, copies it
 * into the wrapper's own array and fixes a Type code from the first element's runtime type. If
 * validation fails, the stored array is null, Type is UNKNOWN and every GetAs accessor returns
 * null. The accessors for commands and timer data return only the first element, while
 * GetAsCountersData returns all of them.
 */
using System;

namespace IxleNex.XLight.TimerAndCounters
{
    // ABSTRACT TIMER & COUNTERS ITEM

    public abstract class XLightTCItem
    {
    }

    // TIMER ITEMS

    public class XLightTimerData : XLightTCItem
    {
        public XLightTimerData(UInt64 functions_to_lock_mask, UInt32 timer_value_minutes,
            UInt32 idle_time_minutes,
            UInt32 cmd_counter, UInt32 serial_number)
        {
            m_functions_to_lock_mask = functions_to_lock_mask;
            m_timer_value_minutes = timer_value_minutes;
            m_idle_time_minutes = idle_time_minutes;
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
        public UInt32 timer_value_minutes
        {
            get
            {
                return m_timer_value_minutes;
            }
        }
        public UInt32 idle_time_minutes
        {
            get
            {
                return m_idle_time_minutes;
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
        private readonly UInt32 m_timer_value_minutes;
        private readonly UInt32 m_idle_time_minutes;
        private readonly UInt32 m_cmd_counter;
        private readonly UInt32 m_serial_number;
    }


    /// <summary>
    /// Same fields as XLightTimerData, with uint in place of UInt32, which is the same type. The
    /// two differ only in class, which is what XLightTimerCounterInfo uses to choose
    /// WRITE_TIMER_CMD rather than READ_TIMER_DATA.
    /// </summary>
    public class XLightTimerCmd : XLightTCItem
    {
        public XLightTimerCmd(UInt64 functions_to_lock_mask, uint timer_value_minutes, uint idle_time_minutes,
            uint cmd_counter, uint serial_number)
        {
            m_functions_to_lock_mask = functions_to_lock_mask;
            m_timer_value_minutes = timer_value_minutes;
            m_idle_time_minutes = idle_time_minutes;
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
        public uint timer_value_minutes
        {
            get
            {
                return m_timer_value_minutes;
            }
        }
        public uint idle_time_minutes
        {
            get
            {
                return m_idle_time_minutes;
            }
        }
        public uint cmd_counter
        {
            get
            {
                return m_cmd_counter;
            }
        }
        public uint serial_number
        {
            get
            {
                return m_serial_number;
            }
        }

        private readonly UInt64 m_functions_to_lock_mask;
        private readonly uint m_timer_value_minutes;
        private readonly uint m_idle_time_minutes;
        private readonly uint m_cmd_counter;
        private readonly uint m_serial_number;
    }

    /// <summary>
    /// Carries only the minutes to add plus the command counter and serial number; no lock mask is
    /// included.
    /// </summary>
    public class XLightTimerAddValueCmd : XLightTCItem
    {
        public XLightTimerAddValueCmd(uint timer_value_minutes_to_add,
            uint cmd_counter, uint serial_number)
        {
            m_timer_value_minutes_to_add = timer_value_minutes_to_add;
            m_cmd_counter = cmd_counter;
            m_serial_number = serial_number;
        }

        public uint timer_value_minutes_to_add
        {
            get
            {
                return m_timer_value_minutes_to_add;
            }
        }
        public uint cmd_counter
        {
            get
            {
                return m_cmd_counter;
            }
        }
        public uint serial_number
        {
            get
            {
                return m_serial_number;
            }
        }

        private readonly uint m_timer_value_minutes_to_add;
        private readonly uint m_cmd_counter;
        private readonly uint m_serial_number;
    }


    // COUNTER ITEMS

    public class XLightCounterData : XLightTCItem
    {
        public XLightCounterData(UInt64 trigger_functions_mask, UInt64 functions_to_lock_mask,
            uint counter_id, uint counter_value,
            uint cmd_counter, uint serial_number)
        {
            m_trigger_functions_mask = trigger_functions_mask;
            m_functions_to_lock_mask = functions_to_lock_mask;
            m_counter_id = counter_id;
            m_counter_value = counter_value;
            m_cmd_counter = cmd_counter;
            m_serial_number = serial_number;
        }

        public UInt64 trigger_functions_mask
        {
            get
            {
                return m_trigger_functions_mask;
            }
        }
        public UInt64 functions_to_lock_mask
        {
            get
            {
                return m_functions_to_lock_mask;
            }
        }
        public uint counter_id
        {
            get
            {
                return m_counter_id;
            }
        }
        public uint counter_value
        {
            get
            {
                return m_counter_value;
            }
        }
        public uint cmd_counter
        {
            get
            {
                return m_cmd_counter;
            }
        }
        public uint serial_number
        {
            get
            {
                return m_serial_number;
            }
        }

        private readonly UInt64 m_trigger_functions_mask;
        private readonly UInt64 m_functions_to_lock_mask;
        private readonly uint m_counter_id;
        private readonly uint m_counter_value;
        private readonly uint m_cmd_counter;
        private readonly uint m_serial_number;
    }

    /// <summary>
    /// Identical field for field to XLightCounterData. As with the timer pair, only the class tells
    /// a write command apart from read data.
    /// </summary>
    public class XLightCounterCmd : XLightTCItem
    {
        public XLightCounterCmd(UInt64 trigger_functions_mask, UInt64 functions_to_lock_mask,
            uint counter_id, uint counter_value,
            uint cmd_counter, uint serial_number)
        {
            m_trigger_functions_mask = trigger_functions_mask;
            m_functions_to_lock_mask = functions_to_lock_mask;
            m_counter_id = counter_id;
            m_counter_value = counter_value;
            m_cmd_counter = cmd_counter;
            m_serial_number = serial_number;
        }

        public UInt64 trigger_functions_mask
        {
            get
            {
                return m_trigger_functions_mask;
            }
        }
        public UInt64 functions_to_lock_mask
        {
            get
            {
                return m_functions_to_lock_mask;
            }
        }
        public uint counter_id
        {
            get
            {
                return m_counter_id;
            }
        }
        public uint counter_value
        {
            get
            {
                return m_counter_value;
            }
        }
        public uint cmd_counter
        {
            get
            {
                return m_cmd_counter;
            }
        }
        public uint serial_number
        {
            get
            {
                return m_serial_number;
            }
        }

        private readonly UInt64 m_trigger_functions_mask;
        private readonly UInt64 m_functions_to_lock_mask;
        private readonly uint m_counter_id;
        private readonly uint m_counter_value;
        private readonly uint m_cmd_counter;
        private readonly uint m_serial_number;
    }

    public class XLightTimerCounterInfo
    {
        // TYPE DEFINITION
        const int TYPE_UNKNOWN = 0;
        public const int UNKNOWN = TYPE_UNKNOWN;
        const int TYPE_WRITE_COUNTER_CMD = 1;
        public const int WRITE_COUNTER_CMD = TYPE_WRITE_COUNTER_CMD;
        const int TYPE_WRITE_TIMER_CMD = 2;
        public const int WRITE_TIMER_CMD = TYPE_WRITE_TIMER_CMD;
        const int TYPE_ADD_TIMER_VALUE_CMD = 3;
        public const int ADD_TIMER_VALUE_CMD = TYPE_ADD_TIMER_VALUE_CMD;
        const int TYPE_READ_COUNTERS_DATA = 4;
        public const int READ_COUNTERS_DATA = TYPE_READ_COUNTERS_DATA;
        const int TYPE_READ_TIMER_DATA = 5;
        public const int READ_TIMER_DATA = TYPE_READ_TIMER_DATA;

        /// <summary>
        /// Writes the two readonly fields through out parameters, which C# allows only while a
        /// constructor is running, so Init must stay called from constructors. Both outputs are
        /// reset first, so every early return leaves null and TYPE_UNKNOWN.
        /// </summary>
        private void Init(XLightTCItem[] data, out XLightTCItem[] m_data, out int m_type)
        {
            m_data = null;
            m_type = TYPE_UNKNOWN;

            // Null, empty or null-first input is rejected outright, since data[0] is the reference
            // type for the checks below.
            if ((data == null) || (data.Length == 0) || (data[0] == null))
                return;

            // Each later element must be non-null and of data[0]'s runtime type or a subclass of
            // it; the test runs in one direction only. For example, [CounterData, CounterData]
            // passes, while [CounterData, TimerData] returns with nothing stored; a single bad
            // element rejects the whole array.
            for (int i = 1; i < data.Length; i++)
            {
                if (data[i] == null)
                    return;

                if (!data[0].GetType().IsAssignableFrom(data[i].GetType()))
                    return;
            }

            // Shallow copy: a new array holding the same item references, so later changes to the
            // caller's array slots do not reach the wrapper.
            m_data = new XLightTCItem[data.Length];
            for (int i = 0; i < data.Length; i++) m_data[i] = data[i];

            // Only data[0] decides the type. The five classes are siblings under XLightTCItem, so
            // at most one branch matches. Any other XLightTCItem subclass still gets its array
            // copied, but Type stays UNKNOWN.
            if (typeof(XLightCounterCmd).IsAssignableFrom(data[0].GetType()))
                m_type = TYPE_WRITE_COUNTER_CMD;
            else if (typeof(XLightTimerCmd).IsAssignableFrom(data[0].GetType()))
                m_type = TYPE_WRITE_TIMER_CMD;
            else if (typeof(XLightTimerAddValueCmd).IsAssignableFrom(data[0].GetType()))
                m_type = TYPE_ADD_TIMER_VALUE_CMD;
            else if (typeof(XLightTimerData).IsAssignableFrom(data[0].GetType()))
                m_type = TYPE_READ_TIMER_DATA;
            else if (typeof(XLightCounterData).IsAssignableFrom(data[0].GetType()))
                m_type = TYPE_READ_COUNTERS_DATA;
        }

        /// <summary>
        /// Wraps the single item in a one-element array and runs the same validation. A null item
        /// fails Init's data[0] == null check, giving UNKNOWN with a null array.
        /// </summary>
        public XLightTimerCounterInfo(XLightTCItem data)
        {
            if (data == null)
                m_type = TYPE_UNKNOWN;

            XLightTCItem[] l_data = new XLightTCItem[1];
            l_data[0] = data;

            Init(l_data, out m_data, out m_type);
        }

        /// <summary>
        /// The caller's array is validated and copied, never stored itself.
        /// </summary>
        public XLightTimerCounterInfo(XLightTCItem[] data)
        {
            Init(data, out m_data, out m_type);
        }


        public int Type
        {
            get
            {
                return m_type;
            }
        }

        /// <summary>
        /// Returns the array that Init built, which is null whenever validation failed.
        /// </summary>
        public XLightTCItem[] GetInfoObject()
        {
            return m_data;
        }
        /// <summary>
        /// Returns only m_data[0], even when several commands were passed. The cast holds because
        /// Init checked every element against data[0]'s type.
        /// </summary>
        public XLightCounterCmd GetAsCounterCmd()
        {
            if (m_type == TYPE_WRITE_COUNTER_CMD)
                return (XLightCounterCmd)(m_data[0]);
            else
                return null;
        }
        public XLightTimerCmd GetAsTimerCmd()
        {
            if (m_type == TYPE_WRITE_TIMER_CMD)
                return (XLightTimerCmd)(m_data[0]);
            else
                return null;
        }
        public XLightTimerAddValueCmd GetAsTimerAddValueCmd()
        {
            if (m_type == TYPE_ADD_TIMER_VALUE_CMD)
                return (XLightTimerAddValueCmd)(m_data[0]);
            else
                return null;
        }
        /// <summary>
        /// Like the other single-item accessors, this returns only the first element.
        /// </summary>
        public XLightTimerData GetAsTimerData()
        {
            if (m_type == TYPE_READ_TIMER_DATA)
                return (XLightTimerData)(m_data[0]);
            else
                return null;
        }
        /// <summary>
        /// The only accessor that returns every element. It builds a new XLightCounterData array of
        /// the same length and casts each item; Init guaranteed that each one matches the first
        /// element's type. For example, three stored counters give a three-element array, and any
        /// other Type gives null.
        /// </summary>
        public XLightCounterData[] GetAsCountersData()
        {
            if (m_type == TYPE_READ_COUNTERS_DATA)
            {
                XLightCounterData[] dummy = new XLightCounterData[m_data.Length];
                for (int i = 0; i < dummy.Length; i++) dummy[i] = (XLightCounterData)(m_data[i]);
                return dummy;
            }
            else
                return null;
        }

        private readonly int m_type;
        private readonly XLightTCItem[] m_data;
    }
}
