/*
 * Sequential interop layouts for timer, counter, date, network and socket-address data. Field
 * order fixes the native byte layout, so reordering, adding or retyping a field shifts every later
 * offset. Structs that start with a ulong mask hold it at offset 0, followed by 4-byte fields. For
 * example, IN_XLT_TIMER_DATA is 8 + 4 × 4 = 24 bytes and IN_XLT_COUNTER_DATA is 8 + 8 + 4 × 4 = 32
 * bytes.
 */
using System;
using System.Runtime.InteropServices;

namespace IxleNex.XNodus
{
    [StructLayout(LayoutKind.Sequential)]
    internal struct IN_XLT_TIMER_ADD_CMD
    {
        public uint timer_value_minutes_to_add;
        public uint cmd_counter;
        public uint serial_number;
    };

    [StructLayout(LayoutKind.Sequential)]
    internal struct IN_XLT_TIMER_DATA
    {
        /// <summary>
        /// The ulong width matches the 64-bit Lock mask constants such as XLightTCMask.Lock.ALL.
        /// </summary>
        public ulong functions_to_lock_mask;
        public uint timer_value_minutes;
        public uint idle_time_minutes;
        public uint cmd_counter;
        public uint serial_number;
    };

    [StructLayout(LayoutKind.Sequential)]
    internal struct IN_XLT_COUNTER_DATA
    {
        /// <summary>
        /// This has the same width as the XLightTCMask.Trigger values, whose ALL uses bit 48.
        /// </summary>
        public ulong trigger_functions_mask;

        public ulong functions_to_lock_mask;

        public uint counter_id;

        public uint counter_value;

        public uint cmd_counter;

        public uint serial_number;
    }

    [StructLayout(LayoutKind.Sequential)]
    internal struct IN_XLT_DATE_SET_EXPIRATION_CMD
    {
        public ulong functions_to_lock_mask;
        public uint expiration_time;
        public uint current_time;
        public uint max_time_between_updates;
        public uint max_time_between_signed_updates;
        public uint challenge_expiration_time;
        public uint max_update_date_error;
        public uint max_missing_update_date_error;
        public uint max_missing_update_signed_date_error;
        public uint cmd_counter;
        public uint serial_number;
    }

    [StructLayout(LayoutKind.Sequential)]
    internal struct IN_XLT_DATE_CHALLENGE
    {
        public uint serial_number;
        public uint reserved;
        /// <summary>
        /// The four 32-bit challenge words total 16 bytes, the value of
        /// DEFINES.XLT_DATE_CHALLENGE_SIZE. IN_XLT_DATE_SIGNED_DATE_CMD carries the same four words
        /// ahead of time.
        /// </summary>
        public uint cha_0;
        public uint cha_1;
        public uint cha_2;
        public uint cha_3;
    }

    [StructLayout(LayoutKind.Sequential)]
    internal struct IN_XLT_DATE_SIGNED_DATE_CMD
    {
        public uint cha_0;
        public uint cha_1;
        public uint cha_2;
        public uint cha_3;
        public uint time;
    }

    [StructLayout(LayoutKind.Sequential)]
    internal struct IN_XLT_DATE_DATA
    {
        public ulong functions_to_lock_mask;
        public uint expiration_time;
        public uint device_time;
        public uint max_time_between_updates;
        public uint max_time_between_signed_updates;
        public uint next_signed_update_time;
        public uint challenge_expiration_time;
        public uint max_update_date_error;
        public uint update_date_error;
        public uint max_missing_update_date_error;
        public uint missing_update_date_error;
        public uint max_missing_update_signed_date_error;
        public uint missing_update_signed_date_error;
        public uint stop_reason;
        public uint cmd_counter;
        public uint serial_number;
    }

    [StructLayout(LayoutKind.Sequential)]
    internal struct IN_XLT_DATE_LOG
    {
        public uint time;
        /// <summary>
        /// action and status are signed, unlike the other fields in this struct.
        /// </summary>
        public Int32 action;
        public Int32 status;
        public uint device_index;
        public uint log_counter;
    }

    [StructLayout(LayoutKind.Sequential)]
    internal struct IN_XND_NET_PARAM
    {
        /// <summary>
        /// Six 4-byte fields and two 2-byte fields give 24 + 4 = 28 bytes, with _unused filling the
        /// two bytes after port.
        /// </summary>
        public uint dhcp_active;
        public uint ip_address;
        public uint subnet_mask;
        public uint gateway;
        public uint dns1;
        public uint dns2;
        public ushort port;

        public ushort _unused;
    }

    /// <summary>
    /// The layout is 4 + 2 + 2 = 8 bytes. XNodusNetDataImpl writes 0 to _unused when it builds one
    /// and ignores the field when it reads one back.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct IN_XND_SOCK_ADDR
    {
        public uint ipaddr;
        public ushort port;
        public ushort _unused;
    }
}
