using System;
using System.Runtime.InteropServices;
using System.Text;

using IxleNex.XNodus;

namespace IxleNex.XLight
{
    /// <summary>
    /// contains various managing function for the XLight Site Lock
    /// </summary>
    public static class XLight
    {
        /// <summary>
        /// Runs the library-reference check once, when the class is first touched, so the native
        /// module is probably loaded before any wrapper runs. Every public method still checks
        /// again on its own.
        /// </summary>
        static XLight()
        {
            NativeCall.IsRefValid();
        }

        /* timer command macros */
        private const int TIMER_FUNCTION_TO_LOCK_MASK_ADDR = 0;				/*!< A bit mask that specifies which XLight functions should be locked when the timer expires. One bit for each function. When a bit is set on, it means the function is locked */
        private const int TIMER_TIMER_VALUE_MINUTES = 8;			/*!< The timer value (in minutes) */
        private const int TIMER_IDLE_TIME_MINUTES = 12;				/*!< The idle timer value (in minutes). When idle time is on (not 0) this indicates when the device is not used for 'idle time minutes' it will raise a lock flag */
        private const int TIMER_CMD_COUNTER = 16;				/*!< Internal state counter */
        private const int TIMER_SERIAL_NUMBER = 20;				/*!< Internal serial number */
        private const int TIMER_DATA_LEN = 24;					/*!< Internal data length constant */

        /* counter command macros */
        private const int COUNTER_TRIGGER_FUNCTION_MASK_ADDR = 0;			/*!< A bit mask that specifies which XLight functions should cause the specified counter to be decreased by 1. One bit for each. 
																 *	When bit is set to 1 it means the function is trigger-able */
        private const int COUNTER_FUNCTION_TO_LOCK_MASK_ADDR = 8;			/*!< A bit mask that specifies which XLight functions should be locked when the specified counter reach zero. One bit for each function. 
																 *	When a bit is set on, it means the function is locked */
        private const int COUNTER_COUNTER_ID_ADDR = 16;				/*!< The counter id (0 to 3) */
        private const int COUNTER_COUNTER_VALUE_ADDR = 20;			/*!< The initial counter value  */
        private const int COUNTER_CMD_COUNTER_ADDR = 24;			/*!< Internal state counter */
        private const int COUNTER_SERIAL_NUMBER_ADDR = 28;			/*!< Internal serial number */
        private const int COUNTER_DATA_LEN = 32;				/*!< Internal data length constant */

        /* timer-add-command-value macros */
        private const int TIMER_ADD_CMD_TIMER_VALUE_MINUTES_TO_ADD_ADDR = 0;		/*!< Timer value to add (in minutes) */
        private const int TIMER_ADD_CMD_CMD_COUNTER_ADDR = 4;			/*!< Internal state counter */
        private const int TIMER_ADD_CMD_SERIAL_NUMBER_ADDR = 8;			/*!< Internal serial number */
        private const int TIMER_ADD_CMD_LEN = 12;				/*!< Internal data length constant */

        /* generic timer and counter structure macros */
        private const int GENERIC_TC_CMD_ADDR = 0;			/*!< The timer and counters command type */
        private const int GENERIC_TC_RFU_ADDR = 4;			/*!< Reserved For Future Use */
        private const int GENERIC_TC_TC = 8;				/*!< Address where the timer or counter data structure begins. A cast is needed to get one of the timer or counters structures using this field and the GENERIC_TIMER_COUNTERS_CMD_CMD field */
        private const int GENERIC_TC_LEN = 136;				/*!< Internal data length constant */

        /* timer and counter macros for sending a command to a device */
        private const int XLT_GENERATE_COUNTER_SETTINGS_CMD_ENC_SIZE = 60;			/*!< The size of the counter command argument */
        private const int XLT_GENERATE_TIMER_SETTINGS_CMD_ENC_SIZE = 44;			/*!< The size of the timer command argument */
        private const int XLT_GENERATE_TIMER_ADD_SETTINGS_CMD_ENC_SIZE = 44;		/*!< The size of the timer add timer argument */
        private const int XLT_ENC_READ_COUNTERS_DATA_SIZE = 156;				/*!< Dirty flag, internal counter, 4 counter entries, return code, encrypted cmd counter and encrypted serial */
        private const int XLT_ENC_READ_TIMER_DATA_SIZE = 44;					/*!< Dirty flag, internal counter, timer entry, return code, encrypted cmd counter and encrypted serial */

        /* The possible values of the timer and counters command type  */
        private const int XLT_TC_UNKNOWN = 0;				/*!< undefined type */
        private const int XLT_TC_WRITE_COUNTER_CMD = 1;		/*!< a command to the counters */
        private const int XLT_TC_WRITE_TIMER_CMD = 2;		/*!< a command to the timer */
        private const int XLT_TC_ADD_TIMER_VALUE_CMD = 3;	/*!< a command to add timer value to the timer */
        private const int XLT_TC_READ_COUNTERS_DATA = 4;	/*!< retrieved information about the counters. After successfully retrieving this information this value is returned in the XLightTimerCounterInfo::cmd_type field */
        private const int XLT_TC_READ_TIMER_DATA = 5;		/*!< retrieved information about the timer. After successfully retrieving this information this value is returned in the XLightTimerCounterInfo::cmd_type field */
        private const int XLT_COUNTERS_NUM = 4;				/*!< How many counters are there in the device */

        /* date macros for sending the set site lock command */
        private const int XLT_DATE_SET_EXPIRATION_CMD_FUNCTIONS_TO_LOCK_MASK_ADDR = 0;			/*!< A bit mask that specifies which XLight functions should be locked when the timer and counters command is applied and the counters conditions are met. */
        private const int XLT_DATE_SET_EXPIRATION_CMD_EXPIRATION_TIME_ADDR = 8;					/*!< The expiration time in seconds since January 1st 1970 */
        private const int XLT_DATE_SET_EXPIRATION_CMD_CURRENT_TIME_ADDR = 12;					/*!< The current time in seconds since January 1st 1970 */
        private const int XLT_DATE_SET_EXPIRATION_CMD_MAX_TIME_BETWEEN_UPDATES_ADDR = 16;		/*!< The maximum time in seconds between date updates */
        private const int XLT_DATE_SET_EXPIRATION_CMD_MAX_TIME_BETWEEN_SIGNED_UPDATES_ADDR = 20;/*!< The maximum time in seconds between signed date updates  */
        private const int XLT_DATE_SET_EXPIRATION_CMD_CHALLENGE_EXPIRATION_TIME_ADDR = 24;		/*!< The maximum time in seconds until the challenge expires */
        private const int XLT_DATE_SET_EXPIRATION_CMD_MAX_UPDATE_DATE_ERROR_ADDR = 28;			/*!< The maximum allowed difference between the current expiration command current time and the last expiration command current time (to prevent replay attacks) */
        private const int XLT_DATE_SET_EXPIRATION_CMD_MAX_MISSING_UPDATE_DATE_ERROR_ADDR = 32;	/*!< The maximum allowed difference between the current time and the last expiration command current time if the current time is stuck at the same value (to prevent freeze attacks). */
        private const int XLT_DATE_SET_EXPIRATION_CMD_MAX_MISSING_UPDATE_SIGNED_DATE_ERROR_ADDR = 36;/*!< Similar parameter in expiration command called maxMissingUpdateDateError. The maximum allowed difference between the current time and the last signed date command current time if the current time is stuck at the same value (to prevent freeze attacks) */
        private const int XLT_DATE_SET_EXPIRATION_CMD_CMD_COUNTER_ADDR = 40;					/*!< The current command counter */
        private const int XLT_DATE_SET_EXPIRATION_CMD_SERIAL_NUMBER_ADDR = 44;					/*!< The current command serial number */
        private const int XLT_DATE_SET_EXPIRATION_CMD_STRUCT_SIZE = 48;							/*!< internal structure size */

        /* examine macros for get information functios for XLight Site Lock on device (these macro are the same for both set expiration command and signed command) */
        private const int XLT_DATE_DATA_FUNCTIONS_TO_LOCK_MASK_ADDR = 0;					/*!< A bit mask that specifies which XLight functions are locked when the expiration date has come. When a bit is set on, it means it the function is locked */
        private const int XLT_DATE_DATA_EXPIRATION_TIME_ADDR = 8;						/*!< The expiration time set by the latest date expiration date command in seconds since January 1st 1970 */
        private const int XLT_DATE_DATA_DEVICE_TIME_ADDR = 12;							/*!< The current device time, which is an internal counter that continuously increases by one (is in seconds) */
        private const int XLT_DATE_DATA_MAX_TIME_BETWEEN_UPDATES_ADDR = 16;				/*!< The maximum time in seconds between date updates */
        private const int XLT_DATE_DATA_MAX_TIME_BETWEEN_SIGNED_UPDATES_ADDR = 20;		/*!< The maximum time in seconds between signed date updates */
        private const int XLT_DATE_DATA_NEXT_SIGNED_UPDATE_TIME_ADDR = 24;				/*!< The last signed update time in seconds since January 1st 1970 */
        private const int XLT_DATE_DATA_CHALLENGE_EXPIRATION_TIME_ADDR = 28;			/*!< The maximum time in seconds until the challenge expires */
        private const int XLT_DATE_DATA_MAX_UPDATE_DATE_ERROR_ADDR = 32;				/*!< The maximum allowed difference between the expiration command current times (to prevent replay attacks) */
        private const int XLT_DATE_DATA_UPDATE_DATE_ERROR_ADDR = 36;					/*!< The current difference between expiration command current time of the latest date expiration date command and the date expiration date command before the latest */
        private const int XLT_DATE_DATA_MAX_MISSING_UPDATE_DATE_ERROR_ADDR = 40;		/*!< The maximum allowed difference between the current device time and the expiration command current time of the latest date expiration date command if the device time is stuck at the same value (to prevent freeze attacks). */
        private const int XLT_DATE_DATA_MISSING_UPDATE_DATE_ERROR_ADDR = 44;			/*!< The current difference between the current device time and the expiration command current time of the latest date expiration date command (to prevent freeze attacks) */
        private const int XLT_DATE_DATA_MAX_MISSING_UPDATE_SIGNED_DATE_ERROR_ADDR = 48;/*!< The maximum allowed difference between the current device time and the next signed date command current time if the current device time is stuck at the same value (to prevent freeze attacks). */
        private const int XLT_DATE_DATA_MISSING_UPDATE_SIGNED_DATE_ERROR_ADDR = 52;		/*!< The current difference between the device time and the signed date command current time of the latest signed date command (to prevent freeze attacks) */
        private const int XLT_DATE_DATA_STOP_REASON_ADDR = 56;							/*!< Possible values of reason to stop return the site lock mode of the device are “Expired”, “Freeze”, and “Replay” */
        private const int XLT_DATE_DATA_CMD_COUNTER_ADDR = 60;							/*!< The date command counter of the latest successfully applied Date command */
        private const int XLT_DATE_DATA_SERIAL_NUMBER_ADDR = 64;						/*!< The date command serial number of the latest successfully applied Date command */
        private const int XLT_DATE_DATA_STRUCT_SIZE = 68;								/*!< The structure size */

        /* date challenge  */
        private const int XLT_DATE_CHALLENGE_SIZE = 16; /**!< size of the challenge used in the date command*/
        private const int XLT_DATE_CHALLENGE_SERIAL_NUMBER_ADDR = 0;		/*!< the command serial number */
        private const int XLT_DATE_CHALLENGE_RESERVED_ADDR = 4;				/*!< 4 bytes reserved */
        private const int XLT_DATE_CHALLENGE_CHALLENGE_ADDR = 8;			/*!< 16-byte challenge */
        private const int XLT_DATE_CHALLENGE_STRUCT_SIZE = 24;			/*!< internal structure size */

        /* signed date cmd */
        private const int XLT_DATE_SIGNED_CMD_CHALLENGE_ADDR = 0;	/*!< The challenge, which should match the challenge in the device, otherwise a challenge error will raise. */
        private const int XLT_DATE_SIGNED_CMD_TIME_ADDR = 16;		/*!< The current time  */
        private const int XLT_DATE_SIGNED_CMD_STRUCT_SIZE = 20;		/*!< internal structure size */

        /* arguments and retrieve macros for set and get date information - generic structure */
        private const int XLT_DATE_INFO_TYPE_ADDR = 0;						/*!< The date information type holds one of the XLT_DATE_TYPE_* macros */
        private const int XLT_DATE_INFO_RFU_ADDR = 4;						/*!< Reserved for future use */
        private const int XLT_DATE_INFO_D = 8;								/*!< Pointer to the set/get date information */
        private const int XLT_DATE_INFO_STRUCT_SIZE = 80;					/*!< The structure size */

        /* arguments and retrieve macros for set and get date information - specific date command */
        private const int XLT_DATE_ENC_EXP_CMD_SIZE = 76;					/*!< The size of the set site lock (date) command structure */
        private const int XLT_DATE_SIG_UPD_CMD_SIZE = 44;					/*!< The size of the signed date command */
        private const int XLT_DATE_ENC_CHALLENGE_SIZE = 44;					/*!< The size of the challenge returned by the date_manage() function. The challenge can be fetched using the date_manage() function, which returns an encrypted buffer. The encrypted buffer address and size are stored in this macro. The challenge can be processed and decrypted by the client application and sent back to the customer. */
        private const int XLT_DATE_READ_ENC_DATA_SIZE = 76;					/*!< The size of the retrieved information structure field. Retrieved information is encrypted. */
        private const int XLT_DATE_READ_DATA_SIZE = 76;						/*!< The size of the retrieved information structure field. Retrieved information is not encrypted. */

        /* the various date information types */
        private const int XLT_DATE_TYPE_UNKNOWN = 0;						/*!< undefined type */
        private const int XLT_DATE_TYPE_SET_EXPIRATION_CMD = 1;				/*!< set site lock (date) command*/
        private const int XLT_DATE_TYPE_SIGNED_DATE_CMD = 2;				/*!< signed date command*/
        private const int XLT_DATE_TYPE_DATA = 3;							/*!< retrieved information */
        private const int XLT_DATE_TYPE_CHALLENGE = 4;						/*!< challenge */

        /* log macros */
        private const int XLT_DATE_LOG_TIME_ADDR = 0;						/*!< the log 32 bit time (seconds since January 1st 1970) */
        private const int XLT_DATE_LOG_ACTION_ADDR = 4;						/*!< the action (0 – status, 1 – set expiration command, 2 – signed command) */
        private const int XLT_DATE_LOG_STATUS_ADDR = 8;						/*!< the status (currently either OK or date expired) */
        private const int XLT_DATE_LOG_DEVICE_INDEX_ADDR = 12;				/*!< the power side device index */
        private const int XLT_DATE_LOG_LOG_COUNTER_ADDR = 16;				/*!< an internal log counter */
        private const int XLT_DATE_LOG_STRUCT_SIZE = 20;					/*!< internal structure size */


        /// <summary>
        /// pathname may be one of the following: <br/>
        /// 1. a full name including the path and the file name <br/>
        /// 2. path to the folder containing the native module (dynamic library), current title name is appended for its name. <code> adding ext (.dll or .so) </code> For example, for <code> /mypath/xlight </code> this function will search for mypath/xlight.dll or mypath/xlight.so<br/>
        /// 3. path to the folder containing the native module (dynamic library), the native module name is determined for each platform automatically. <br/>
        /// 4. NULL - only the auto platform name is provided<br/>
        /// <br/>
        /// if the requested dynamic link library cannot be found, the function will throw an exception.
        /// Please notice the Java API normally will return when it can not load the dynamic link library in non-recoverable errors, therefore it is recommended to call this function only once at the beginning.
        /// </summary>
        /// <param name="pathname">path name refer to the description</param>
        public static void SetNativeDllPathName(string pathname)
        {
            NativeCall.SetNativeDllPathName(pathname);
        }

        /// <summary>
        /// This function fetches the XLight part version number, part number (model), flags, serial number and 16 byte label.
        /// </summary>
        /// <param name="device">device id (index starts from 0)</param>
        /// <param name="version">the device version</param>
        /// <param name="model">the device model (part number)</param>
        /// <param name="flags">flags field</param>
        /// <param name="serial">the device serial number</param>
        /// <param name="label">the device label</param>
        /// <returns>0 on successful operation, otherwise an error code</returns>
        public static int get_info(uint device, out uint version, out uint model, out uint flags, out uint serial, out byte[] label)
        {
            version = 0;
            model = 0;
            flags = 0;
            serial = 0;
            label = null;

            if (!NativeCall.IsRefValid())
            {
                return -99;
            }

            uint[] m_version = new uint[1];
            uint[] m_model = new uint[1];
            uint[] m_flags = new uint[1];
            uint[] m_serial = new uint[1];

            // The label buffer length comes from XLT_DATE_DATA_SERIAL_NUMBER_ADDR (64), not from a
            // literal. Every label, bank-data and decrypted-data size in this class uses the same
            // constant, so changing it changes all of them.
            label = new byte[XLT_DATE_DATA_SERIAL_NUMBER_ADDR];

            // Each buffer is pinned so the garbage collector cannot move it while native code
            // writes through the raw pointer. The one-element uint arrays act as the native out
            // parameters.
            GCHandle gch_version = GCHandle.Alloc(m_version, GCHandleType.Pinned);
            IntPtr v_version = gch_version.AddrOfPinnedObject();

            GCHandle gch_model = GCHandle.Alloc(m_model, GCHandleType.Pinned);
            IntPtr v_model = gch_model.AddrOfPinnedObject();

            GCHandle gch_flags = GCHandle.Alloc(m_flags, GCHandleType.Pinned);
            IntPtr v_flags = gch_flags.AddrOfPinnedObject();

            GCHandle gch_serial = GCHandle.Alloc(m_serial, GCHandleType.Pinned);
            IntPtr v_serial = gch_serial.AddrOfPinnedObject();

            GCHandle gch_label = GCHandle.Alloc(label, GCHandleType.Pinned);
            IntPtr v_label = gch_label.AddrOfPinnedObject();

            int ret = NativeCall.m_getinfo(device, v_version, v_model, v_flags, v_serial, v_label);

            gch_version.Free();
            gch_model.Free();
            gch_flags.Free();
            gch_serial.Free();
            gch_label.Free();

            // The out values are copied only on success. On failure they stay 0, while label still
            // holds the allocated 64-byte buffer.
            if (ret == 0)
            {
                version = m_version[0];
                model = m_model[0];
                flags = m_flags[0];
                serial = m_serial[0];
            }

            return ret;
        }

        /// <summary>
        /// This function fetches the XLight part version number, part number (model), flags, serial number and 16 byte label.
        /// </summary>
        /// <param name="device">device id (index starts from 0)</param>
        /// <param name="version">the device version</param>
        /// <param name="model">the device model (part number)</param>
        /// <param name="flags">flags field</param>
        /// <param name="serial">the device serial number</param>
        /// <param name="label">the device label</param>
        /// <returns>0 on successful operation, otherwise an error code</returns>
        public static int get_info(uint device, out uint version, out uint model, out uint flags, out uint serial, out string label)
        {
            int ret;
            byte[] t_label;

            //
            // call the main function 
            //
            ret = get_info(device, out version, out model, out flags, out serial, out t_label);
            if (ret != 0)
            {
                label = "";
                return ret;
            }

            //
            // find the actual string, within valid range between 32 and 126
            //
            int cnt = t_label.Length;
            bool isTruncated = false;
            for (int i = 0; i < t_label.Length; i++)
            {
                // Any non-zero byte after the terminator rejects the whole label. For example,
                // "AB\0\0" gives "AB", but "A\0B" returns -2.
                if (t_label[i] != 0 && cnt < i)
                {
                    isTruncated = true;
                    break;
                }

                if (t_label[i] == 0)
                {
                    if (i < cnt) cnt = i;
                }
                else
                {
                    // Only printable bytes from 32 to 127 are allowed before the terminator.
                    // Anything else returns -2 and an empty string, never a partial label.
                    if (t_label[i] < 32 || t_label[i] >= 128)
                    {
                        isTruncated = true;
                        break;
                    }
                }
            }
            // A rejected label returns -2 even though the native call itself succeeded. The
            // numeric out values have already been filled in by the byte overload.
            if (isTruncated == true)
            {
                label = "";
                return -2;
            }

            //
            // create a string
            //
            byte[] t_data = new byte[cnt];
            Array.Copy(t_label, 0, t_data, 0, cnt);
            ASCIIEncoding m_ascii = new ASCIIEncoding();
            label = m_ascii.GetString(t_data);

            return ret;
        }

        /// <summary>
        /// This function sets (initializes) a new Control Layer dongle and displays a setup window to customer if needed. The function is wrapped.
        /// </summary>
        /// <param name="device">device id (index starts from 0)</param>
        /// <param name="label">16 byte label</param>
        /// <param name="password">user password for password dialog</param>
        /// <param name="dongle_key">32-byte device key</param>
        /// <param name="cr_key">32-byte reset key</param>
        /// <returns>0 on successful operation, otherwise an error code</returns>
        public static int setup(uint device, byte[] label, byte[] password, byte[] dongle_key, byte[] cr_key)
        {
            if (!NativeCall.IsRefValid())
            {
                return -99;
            }

            //
            // basic check
            //
            if (label == null || label.Length != (XLT_DATE_DATA_SERIAL_NUMBER_ADDR))
            {
                return -2;
            }
            if (password != null && password.Length != 32)
            {
                return -2;
            }
            if (dongle_key != null && dongle_key.Length != 32)
            {
                return -2;
            }
            if (cr_key != null && cr_key.Length != 32)
            {
                return -2;
            }

            //
            // unmanaged arguments
            //
            GCHandle gch_label = GCHandle.Alloc(label, GCHandleType.Pinned);
            IntPtr p_label = gch_label.AddrOfPinnedObject();

            GCHandle gch_password = GCHandle.Alloc(password, GCHandleType.Pinned);
            IntPtr p_password = gch_password.AddrOfPinnedObject();

            GCHandle gch_dkey = GCHandle.Alloc(dongle_key, GCHandleType.Pinned);
            IntPtr p_dkey = gch_dkey.AddrOfPinnedObject();

            GCHandle gch_crkey = GCHandle.Alloc(cr_key, GCHandleType.Pinned);
            IntPtr p_crkey = gch_crkey.AddrOfPinnedObject();

            int ret = NativeCall.m_xlt_setup(device, p_label, p_password, p_dkey, p_crkey);

            gch_label.Free();
            gch_password.Free();
            gch_dkey.Free();
            gch_crkey.Free();

            return ret;
        }

        /// <summary>
        /// This function sets (initializes) a new Control Layer dongle and displays a setup window to customer if needed. The function is wrapped.
        /// </summary>
        /// <param name="device">device id (index starts from 0)</param>
        /// <param name="label">16 byte label</param>
        /// <param name="password">user password for password dialog</param>
        /// <param name="dongle_key">32-byte device key</param>
        /// <param name="cr_key">32-byte reset key</param>
        /// <returns>0 on successful operation, otherwise an error code</returns>
        public static int setup(uint device, string label, string password, byte[] dongle_key, byte[] cr_key)
        {
            //
            // basic check
            //
            byte[] t_label = Utils.StringToByte(label, XLT_DATE_DATA_SERIAL_NUMBER_ADDR);
            byte[] t_password = Utils.StringToByte(password, 32);

            if (t_label == null || t_password == null)
            {
                return -2;
            }

            return setup(device, t_label, t_password, dongle_key, cr_key);
        }

        /// <summary>
        /// This function tries to locate device by a give 16-byte label. The function is wrapped. <br/>
        /// call this function to find which device is containing the given label. <br/>
        /// </summary>
        /// <param name="label">the label to search for (16 bytes). given as an array of bytes</param>
        /// <returns>the device index with matching label or -1 if no device found with this label</returns>
        public static int locate(byte[] label)
        {
            if (!NativeCall.IsRefValid())
            {
                return -99;
            }

            //
            // basic check
            //
            if (label == null || label.Length != (XLT_DATE_DATA_SERIAL_NUMBER_ADDR))
            {
                return -2;
            }

            //
            // unmanaged arguments
            //
            GCHandle gch_label = GCHandle.Alloc(label, GCHandleType.Pinned);
            IntPtr p_label = gch_label.AddrOfPinnedObject();

            int ret = NativeCall.m_xlt_locate(p_label);

            gch_label.Free();

            return ret;
        }

        /// <summary>
        /// This function tries to locate device by a give 16-byte label. The function is wrapped. <br/>
        /// call this function to find which device is containing the given label. <br/>
        /// </summary>
        /// <param name="label">the label to search for (16 bytes). given as a string</param>
        /// <returns>the device index with matching label or -1 if no device found with this label</returns>
        public static int locate(string label)
        {
            byte[] t_label = Utils.StringToByte(label, XLT_DATE_DATA_SERIAL_NUMBER_ADDR);
            if (t_label == null)
            {
                return -2;
            }
            return locate(t_label);
        }

        /// <summary>
        /// This function writes 16-byte data to one of the banks in the XLight Bank Lock feature. The function is wrapped. <br/>
        /// after setting the bank_lock() the bank areas will no longer be writable (using this function) unless the designed password is used <br/>
        /// </summary>
        /// <param name="device">device id (index starts from 0)</param>
        /// <param name="password">32-byte password</param>
        /// <param name="bank">selected bank (0 – 250 are reserved for general use. Banks 251 – 4294967295 are reserved for Bank Lock feature)</param>
        /// <param name="data">16-byte data to be written</param>
        /// <returns>0 on successful operation, otherwise an error code</returns>
        public static int write(uint device, byte[] password, uint bank, byte[] data)
        {
            if (!NativeCall.IsRefValid())
            {
                return -99;
            }

            //
            // basic check
            //
            if (password != null && password.Length != 32)
            {
                return -2;
            }
            // The bank data must be exactly 64 bytes. The password may be null, but otherwise it
            // must be 32 bytes.
            if (data == null || data.Length != (XLT_DATE_DATA_SERIAL_NUMBER_ADDR))
            {
                return -2;
            }

            //
            // unmanaged arguments
            //
            GCHandle gch_password = GCHandle.Alloc(password, GCHandleType.Pinned);
            IntPtr p_password = gch_password.AddrOfPinnedObject();

            GCHandle gch_data = GCHandle.Alloc(data, GCHandleType.Pinned);
            IntPtr p_data = gch_data.AddrOfPinnedObject();

            int ret = NativeCall.m_xlt_write(device, p_password, bank, p_data);

            gch_password.Free();
            gch_data.Free();

            return ret;
        }

        /// <summary>
        /// This function writes 16-byte data to one of the banks in the XLight Bank Lock feature. The function is wrapped. <br/>
        /// after setting the bank_lock() the bank areas will no longer be writable (using this function) unless the designed password is used <br/>
        /// </summary>
        /// <param name="device">device id (index starts from 0)</param>
        /// <param name="password">32-byte password</param>
        /// <param name="bank">selected bank (0 – 250 are reserved for general use. Banks 251 – 4294967295 are reserved for Bank Lock feature)</param>
        /// <param name="data">16-byte data to be written</param>
        /// <returns>0 on successful operation, otherwise an error code</returns>
        public static int write(uint device, string password, uint bank, byte[] data)
        {
            byte[] t_password = Utils.StringToByte(password, 32);
            if (t_password == null)
            {
                return -2;
            }
            return write(device, t_password, bank, data);
        }

        /// <summary>
        /// This function reads 16-byte data from one of the banks in the XLight Bank Lock feature. The function is wrapped. <br/>
        /// Call this function to read data from one of the banks in the XLight Bank Lock feature. <br/>
        /// The bank lock bank areas will no longer be readable (using this function) unless the designed password is used <br/>
        /// </summary>
        /// <param name="device">device id (index starts from 0)</param>
        /// <param name="password">32-byte password</param>
        /// <param name="bank">selected bank (0 – 250 are reserved for general use. Banks 251 – 4294967295 are reserved for Bank Lock feature)</param>
        /// <param name="data">16-byte data that will be the return value of this function</param>
        /// <returns>0 on successful operation, otherwise an error code</returns>
        public static int read(uint device, byte[] password, uint bank, out byte[] data)
        {
            // The output buffer is created before any check, so callers always get a non-null
            // 64-byte array, even when -99 or -2 is returned.
            data = new byte[XLT_DATE_DATA_SERIAL_NUMBER_ADDR];

            if (!NativeCall.IsRefValid())
            {
                return -99;
            }

            //
            // basic check
            //
            if (password != null && password.Length != 32)
            {
                return -2;
            }

            //
            // unmanaged arguments
            //
            GCHandle gch_password = GCHandle.Alloc(password, GCHandleType.Pinned);
            IntPtr p_password = gch_password.AddrOfPinnedObject();

            GCHandle gch_data = GCHandle.Alloc(data, GCHandleType.Pinned);
            IntPtr p_data = gch_data.AddrOfPinnedObject();

            int ret = NativeCall.m_xlt_read(device, p_password, bank, p_data);

            gch_password.Free();
            gch_data.Free();

            return ret;
        }

        /// <summary>
        /// This function reads 16-byte data from one of the banks in the XLight Bank Lock feature. The function is wrapped. <br/>
        /// Call this function to read data from one of the banks in the XLight Bank Lock feature. <br/>
        /// The bank lock bank areas will no longer be readable (using this function) unless the designed password is used <br/>
        /// </summary>
        /// <param name="device">device id (index starts from 0)</param>
        /// <param name="password">32-byte password</param>
        /// <param name="bank">selected bank (0 – 250 are reserved for general use. Banks 251 – 4294967295 are reserved for Bank Lock feature)</param>
        /// <param name="data">16-byte data that will be the return value of this function</param>
        /// <returns>0 on successful operation, otherwise an error code</returns>
        public static int read(uint device, string password, uint bank, out byte[] data)
        {
            byte[] t_password = Utils.StringToByte(password, 32);
            if (t_password == null)
            {
                // Keeps the same contract as the byte overload: data is never null, even when the
                // password string cannot be converted.
                data = new byte[XLT_DATE_DATA_SERIAL_NUMBER_ADDR];
                return -2;
            }
            return read(device, t_password, bank, out data);
        }

        /// <summary>
        /// This function HARD LOCKS bank areas. The function is wrapped. <br/>
        /// Call this function to make sure bank lock bank areas will no longer be writable even using the correct password. <br/>
        /// This function can be use to overwrite the LockGroup bits field (thus freezing the current lock groups bitmask). <br/>
        /// The bank area(s) designated by the <code> bank </code> argument that have been hard locked. <br/>
        /// </summary>
        /// <param name="device">device id (index starts from 0)</param>
        /// <param name="password">32-byte password</param>
        /// <param name="bank">selected bank (0 – 250 are reserved for general use. Banks 251 - 2^32-1 are reserved for Bank Lock feature). </param>
        /// <returns>0 on successful operation, otherwise an error code</returns>
        public static int bank_freeze(uint device, byte[] password, uint bank)
        {
            if (!NativeCall.IsRefValid())
            {
                return -99;
            }

            //
            // basic check
            //
            if (password != null && password.Length != 32)
            {
                return -2;
            }

            //
            // unmanaged arguments
            //
            GCHandle gch_password = GCHandle.Alloc(password, GCHandleType.Pinned);
            IntPtr p_password = gch_password.AddrOfPinnedObject();

            int ret = NativeCall.m_xlt_bank_freeze(device, p_password, bank);

            gch_password.Free();

            return ret;
        }

        /// <summary>
        /// This function HARD LOCKS bank areas. The function is wrapped. <br/>
        /// Call this function to make sure bank lock bank areas will no longer be writable even using the correct password. <br/>
        /// This function can be use to overwrite the LockGroup bits field (thus freezing the current lock groups bitmask). <br/>
        /// The bank area(s) designated by the <code> bank </code> argument that have been hard locked. <br/>
        /// </summary>
        /// <param name="device">device id (index starts from 0)</param>
        /// <param name="password">32-byte password</param>
        /// <param name="bank">selected bank (0 – 250 are reserved for general use. Banks 251 - 2^32-1 are reserved for Bank Lock feature). </param>
        /// <returns>0 on successful operation, otherwise an error code</returns>
        public static int bank_freeze(uint device, string password, uint bank)
        {
            byte[] t_password = Utils.StringToByte(password, 32);
            if (t_password == null)
            {
                return -2;
            }
            return bank_freeze(device, t_password, bank);
        }

        /// <summary>
        /// Identical to <code> xnd_encrypt() </code> but does not return the key handling error (for internal usage)Call this function to encrypt data using a dongle hardware internal key. The function is wrapped
        /// </summary>
        /// <param name="device">device id (index starts from 0)</param>
        /// <param name="plaintext">the length of this array should be exactly 16</param>
        /// <param name="ciphertext">the ciphertext will be the return value of this function</param>
        /// <returns>0 on successful operation, otherwise an error code</returns>
        public static int encrypt(uint device, byte[] plaintext, out byte[] ciphertext)
        {
            // ciphertext stays null only on -99 or -2. Once validation passes it is a 16-byte
            // array, even if the native call then fails.
            ciphertext = null;

            if (!NativeCall.IsRefValid())
            {
                return -99;
            }

            //
            // basic check
            //
            if (plaintext == null || plaintext.Length != 16)
            {
                return -2;
            }

            ciphertext = new byte[16];

            //
            // unmanaged arguments
            //
            GCHandle gch_plaintext = GCHandle.Alloc(plaintext, GCHandleType.Pinned);
            IntPtr p_plaintext = gch_plaintext.AddrOfPinnedObject();

            GCHandle gch_ciphertext = GCHandle.Alloc(ciphertext, GCHandleType.Pinned);
            IntPtr p_ciphertext = gch_ciphertext.AddrOfPinnedObject();

            int ret = NativeCall.m_xlt_encrypt(device, p_plaintext, p_ciphertext);

            gch_plaintext.Free();
            gch_ciphertext.Free();

            return ret;
        }

        /// <summary>
        /// Call this function to decrypt data using a dongle hardware internal key. The function is wrapped.
        /// </summary>
        /// <param name="device">device id (index starts from 0)</param>
        /// <param name="ciphertext">the length of this array should be exactly 16</param>
        /// <param name="plaintext">the plaintext will be the return value of this function</param>
        /// <returns>0 on successful operation, otherwise an error code</returns>
        public static int decrypt(uint device, byte[] ciphertext, out byte[] plaintext)
        {
            // plaintext is null only for -99 or -2. After validation it is always a 16-byte
            // buffer.
            plaintext = null;

            if (!NativeCall.IsRefValid())
            {
                return -99;
            }

            //
            // basic check
            //
            if (ciphertext == null || ciphertext.Length != 16)
            {
                return -2;
            }

            plaintext = new byte[16];

            //
            // unmanaged arguments
            //
            GCHandle gch_ciphertext = GCHandle.Alloc(ciphertext, GCHandleType.Pinned);
            IntPtr p_ciphertext = gch_ciphertext.AddrOfPinnedObject();

            GCHandle gch_plaintext = GCHandle.Alloc(plaintext, GCHandleType.Pinned);
            IntPtr p_plaintext = gch_plaintext.AddrOfPinnedObject();

            int ret = NativeCall.m_xlt_decrypt(device, p_ciphertext, p_plaintext);

            gch_ciphertext.Free();
            gch_plaintext.Free();

            return ret;
        }

        /// <summary>
        /// Call this function to challenge data using a dongle hardware internal key. The function is wrapped. <br/>
        /// This function can be used as an alternative to calling <code> xnd_encrypt() </code> 2nd time with the same argument. <br/>
        /// The response value from this function on a challenge argument equals to the ciphertext value from an encrypt() function when called with the equivalent plaintext argument (in lower 16 bytes). <br/>
        /// (i.e. in particular the response values will never be the whole key)  <br/>
        /// Response values never repeat, but change with each challenge and between devices. <br/>
        /// The function will return a corresponding error code in case the challenge is corrupted. <br/>
        /// </summary>
        /// <param name="device">device id (index starts from 0)</param>
        /// <param name="challenge">the length of this array should be exactly 16 (upper 16 bytes are considered 0)</param>
        /// <param name="response">the response will be the return value of this function</param>
        /// <returns>0 on successful operation, otherwise an error code</returns>
        public static int challenge(uint device, byte[] challenge, out byte[] response)
        {
            response = null;

            if (!NativeCall.IsRefValid())
            {
                return -99;
            }

            //
            // basic check
            //
            if (challenge == null || challenge.Length != 16)
            {
                return -2;
            }

            response = new byte[16];

            //
            // unmanaged arguments
            //
            GCHandle gch_challenge = GCHandle.Alloc(challenge, GCHandleType.Pinned);
            IntPtr p_challenge = gch_challenge.AddrOfPinnedObject();

            GCHandle gch_response = GCHandle.Alloc(response, GCHandleType.Pinned);
            IntPtr p_response = gch_response.AddrOfPinnedObject();

            int ret = NativeCall.m_xlt_challenge(device, p_challenge, p_response);

            gch_challenge.Free();
            gch_response.Free();

            return ret;
        }

        /// <summary>
        /// This function lock one of the banks in the XLight Bank Lock feature. The function is wrapped. <br/>
        /// Call this function to lock one of the banks (areas) in the bank lock bank space. <br/>
        /// After that bank lock bank position 'bank' will no longer be readable or writable unless the designed password and lock_group_bits parameters are used. <br/>
        /// At most 252 locked banks can be stored simultaneously. <br/>
        /// </summary>
        /// <param name="device">device id (index starts from 0)</param>
        /// <param name="password">32-byte password</param>
        /// <param name="bank">selected bank (0 – 250 are reserved for general use. Banks 251 – 4294967295 are reserved for Bank Lock feature)</param>
        /// <param name="group_number">the group number, from 0 to 31</param>
        /// <returns>0 on successful operation, otherwise an error code</returns>
        public static int bank_lock(uint device, byte[] password, uint bank, uint group_number)
        {
            if (!NativeCall.IsRefValid())
            {
                return -99;
            }

            //
            // basic check
            //
            if (password != null && password.Length != 32)
            {
                return -2;
            }

            //
            // unmanaged arguments
            //
            GCHandle gch_password = GCHandle.Alloc(password, GCHandleType.Pinned);
            IntPtr p_password = gch_password.AddrOfPinnedObject();

            int ret = NativeCall.m_xlt_bank_lock(device, p_password, bank, group_number);

            gch_password.Free();

            return ret;
        }

        /// <summary>
        /// This function lock one of the banks in the XLight Bank Lock feature. The function is wrapped. <br/>
        /// Call this function to lock one of the banks (areas) in the bank lock bank space. <br/>
        /// After that bank lock bank position 'bank' will no longer be readable or writable unless the designed password and lock_group_bits parameters are used. <br/>
        /// At most 252 locked banks can be stored simultaneously. <br/>
        /// </summary>
        /// <param name="device">device id (index starts from 0)</param>
        /// <param name="password">32-byte password</param>
        /// <param name="bank">selected bank (0 – 250 are reserved for general use. Banks 251 – 4294967295 are reserved for Bank Lock feature)</param>
        /// <param name="group_number">the group number, from 0 to 31</param>
        /// <returns>0 on successful operation, otherwise an error code</returns>
        public static int bank_lock(uint device, string password, uint bank, uint group_number)
        {
            byte[] t_password = Utils.StringToByte(password, 32);
            if (t_password == null)
            {
                return -2;
            }
            return bank_lock(device, t_password, bank, group_number);
        }

        /// <summary>
        /// Call this function to write user data and encrypt it to a locked bank. The function is wrapped. <br/>
        /// If the bank lock is indeed locked the user will not be able to read or write with the regular <code> xnd_write </code> and <code> xnd_read </code> functions <br/>
        /// </summary>
        /// <param name="device">device id (index starts from 0)</param>
        /// <param name="bank">bank number, from 251 to 2^33-1</param>
        /// <param name="transfer_data">transfer data</param>
        /// <returns>0 on successful operation, otherwise an error code</returns>
        public static int write_locked(uint device, uint bank, byte[] transfer_data)
        {
            if (!NativeCall.IsRefValid())
            {
                return -99;
            }

            //
            // basic check
            //
            if (transfer_data == null || transfer_data.Length != XLT_DATE_INFO_STRUCT_SIZE)
            {
                return -2;
            }

            //
            // unmanaged arguments
            //
            GCHandle gch_data = GCHandle.Alloc(transfer_data, GCHandleType.Pinned);
            IntPtr p_data = gch_data.AddrOfPinnedObject();

            int ret = NativeCall.m_xlt_write_locked(device, bank, p_data);

            gch_data.Free();

            return ret;
        }

        /// <summary>
        /// Call this function to read user data and encrypt it to a locked bank. The function is wrapped. <br/>
        /// If the bank lock is indeed locked the user will not be able to read or write with the regular <code> xnd_write </code> and <code> xnd_read </code> functions <br/>
        /// </summary>
        /// <param name="device">device id (index starts from 0)</param>
        /// <param name="bank">ank number, from 251 to 2^33-1</param>
        /// <param name="transfer_data">transfer data to be retrieved</param>
        /// <returns>0 on successful operation, otherwise an error code</returns>
        public static int read_locked(uint device, uint bank, out byte[] transfer_data)
        {
            // The 80-byte output is allocated before the library check, so it is non-null even on
            // -99.
            transfer_data = new byte[XLT_DATE_INFO_STRUCT_SIZE];

            if (!NativeCall.IsRefValid())
            {
                return -99;
            }

            //
            // unmanaged arguments
            //
            GCHandle gch_data = GCHandle.Alloc(transfer_data, GCHandleType.Pinned);
            IntPtr p_data = gch_data.AddrOfPinnedObject();

            int ret = NativeCall.m_xlt_read_locked(device, bank, p_data);

            gch_data.Free();

            return ret;
        }

        /// <summary>
        /// Call this function to set a new write_locked counter and serial number for <code> xnd_write_locked </code>. The function is wrapped. <br/>
        /// Use this function to set a new counter value that will be included in every subsequent call to <code> xnd_write_locked </code> <br/>
        /// Use this function to set a new serial number that will be included in every subsequent call to <code> xnd_write_locked </code>  <br/>
        /// <b>Note:</b> messages will be rejected if their <code> counter </code> and <code> serial </code> are not both <b>higher</b> than the previous message. <br/>
        /// </summary>
        /// <param name="data">48-byte data (not including checksum). If there are more than these 48 bytes the rest of them will be ignored. If checksum bytes are supplied the function will also check that they are valid.</param>
        /// <param name="bank">ank number</param>
        /// <param name="new_counter">new write counter</param>
        /// <param name="serial">the serial value to be included in the return encrypted data</param>
        /// <param name="dongle_key">dongle hardware internal 32-byte key. Can be retrieved from the <code> xnd_setup() </code> function</param>
        /// <param name="transfer_data">transfer data to be retrieved</param>
        /// <returns>0 on successful operation, otherwise an error code</returns>
        public static int set_write_locked_serial_check(byte[] data, uint bank, uint new_counter, uint serial, byte[] dongle_key, out byte[] transfer_data)
        {
            // transfer_data is allocated first, so it is a zeroed 80-byte array on every early
            // return.
            transfer_data = new byte[XLT_DATE_INFO_STRUCT_SIZE];

            if (!NativeCall.IsRefValid())
            {
                return -99;
            }

            //
            // basic check
            //
            if (data == null || data.Length != 48)
            {
                return -2;
            }
            if (dongle_key == null || dongle_key.Length != 32)
            {
                return -2;
            }

            //
            // unmanaged arguments
            //
            GCHandle gch_data = GCHandle.Alloc(data, GCHandleType.Pinned);
            IntPtr p_data = gch_data.AddrOfPinnedObject();

            GCHandle gch_dkey = GCHandle.Alloc(dongle_key, GCHandleType.Pinned);
            IntPtr p_dkey = gch_dkey.AddrOfPinnedObject();

            GCHandle gch_transfer_data = GCHandle.Alloc(transfer_data, GCHandleType.Pinned);
            IntPtr p_transfer_data = gch_transfer_data.AddrOfPinnedObject();

            int ret = NativeCall.m_xlt_set_write_locked_serial_check(p_data, bank, new_counter, serial, p_dkey, p_transfer_data);

            gch_data.Free();
            gch_dkey.Free();
            gch_transfer_data.Free();

            return ret;
        }

        /// <summary>
        /// Call this function to set a new io_locked counter and group number for <code> xnd_write_locked </code>. The function is wrapped.
        /// </summary>
        /// <param name="data">48-byte data (not including checksum). If there are more than these 48 bytes the rest of them will be ignored. If checksum bytes are supplied the function will also check that they are valid.</param>
        /// <param name="bank">ank number</param>
        /// <param name="new_counter">new write counter</param>
        /// <param name="group_number">the group number to be included in the return encrypted data</param>
        /// <param name="dongle_key">dongle hardware internal 32-byte key. Can be retrieved from the <code> xnd_setup() </code> function</param>
        /// <param name="transfer_data">transfer data to be retrieved</param>
        /// <returns>0 on successful operation, otherwise an error code</returns>
        public static int set_write_locked_group_check(byte[] data, uint bank, uint new_counter, uint group_number, byte[] dongle_key, out byte[] transfer_data)
        {
            transfer_data = new byte[XLT_DATE_INFO_STRUCT_SIZE];

            if (!NativeCall.IsRefValid())
            {
                return -99;
            }

            //
            // basic check
            //
            if (data == null || data.Length != 48)
            {
                return -2;
            }
            if (dongle_key == null || dongle_key.Length != 32)
            {
                return -2;
            }

            //
            // unmanaged arguments
            //
            GCHandle gch_data = GCHandle.Alloc(data, GCHandleType.Pinned);
            IntPtr p_data = gch_data.AddrOfPinnedObject();

            GCHandle gch_dkey = GCHandle.Alloc(dongle_key, GCHandleType.Pinned);
            IntPtr p_dkey = gch_dkey.AddrOfPinnedObject();

            GCHandle gch_transfer_data = GCHandle.Alloc(transfer_data, GCHandleType.Pinned);
            IntPtr p_transfer_data = gch_transfer_data.AddrOfPinnedObject();

            int ret = NativeCall.m_xlt_set_write_locked_group_check(p_data, bank, new_counter, group_number, p_dkey, p_transfer_data);

            gch_data.Free();
            gch_dkey.Free();
            gch_transfer_data.Free();

            return ret;
        }

        /// <summary>
        /// Call this function to decrypt/authenticate data encrypted using <code> xnd_write_locked </code>. The function is wrapped. <br/>
        /// This function will return with ‘invalid user data’ if the signature is incorrect or if bank being an argument in the <code> xnd_write_locked </code> function is not the same as the bank in the <code> xnd_read_locked </code> function. <br/>
        /// </summary>
        /// <param name="transfer_data">transfer data encrypted by a prior call to <code> xnd_write_locked </code>. <br/>Setting its value to <code> null </code> will cause the function to return with  <code> XLD_ERR_INVALID_USER_DATA </code></param>
        /// <param name="dongle_key">dongle hardware internal 32-byte key. Can be retrieved from the <code> xnd_setup() </code> function</param>
        /// <param name="data">data to be decrypted</param>
        /// <returns>0 on successful operation, otherwise an error code</returns>
        public static int decrypt_locked_data(byte[] transfer_data, byte[] dongle_key, out byte[] data)
        {
            // The decrypted output is a 64-byte buffer, allocated up front so it is never null.
            data = new byte[XLT_DATE_DATA_SERIAL_NUMBER_ADDR];

            if (!NativeCall.IsRefValid())
            {
                return -99;
            }

            //
            // basic check
            //
            if (transfer_data == null || transfer_data.Length != XLT_DATE_INFO_STRUCT_SIZE)
            {
                return -2;
            }
            if (dongle_key == null || dongle_key.Length != 32)
            {
                return -2;
            }

            //
            // unmanaged arguments
            //
            GCHandle gch_data = GCHandle.Alloc(transfer_data, GCHandleType.Pinned);
            IntPtr p_data = gch_data.AddrOfPinnedObject();

            GCHandle gch_dkey = GCHandle.Alloc(dongle_key, GCHandleType.Pinned);
            IntPtr p_dkey = gch_dkey.AddrOfPinnedObject();

            GCHandle gch_out_data = GCHandle.Alloc(data, GCHandleType.Pinned);
            IntPtr p_out_data = gch_out_data.AddrOfPinnedObject();

            int ret = NativeCall.m_xlt_decrypt_locked_data(p_data, p_dkey, p_out_data);

            gch_data.Free();
            gch_dkey.Free();
            gch_out_data.Free();

            return ret;
        }

        /// <summary>
        /// Call this function to retrieve the bank and counter from transfer data encrypted with <code> xnd_write_locked </code>. The function is wrapped. <br/>
        /// </summary>
        /// <param name="data">raw data encrypted by a prior call to <code> xnd_write_locked </code>.</param>
        /// <param name="bank">the bank within data</param>
        /// <param name="counter">the counter within data</param>
        /// <param name="serial">the serial within data</param>
        /// <param name="group_number">the group number within data</param>
        /// <param name="locked_data">the local data within data</param>
        /// <returns>0 on successful operation, otherwise an error code</returns>
        public static int get_info_from_locked_bank(byte[] data, out uint bank, out uint counter, out uint serial, out uint group_number, out byte[] locked_data)
        {
            locked_data = new byte[48];
            bank = 0;
            counter = 0;
            serial = 0;
            group_number = 0;

            if (!NativeCall.IsRefValid())
            {
                return -99;
            }

            //
            // basic check
            //
            if (data == null || data.Length != XLT_DATE_DATA_SERIAL_NUMBER_ADDR)
            {
                return -2;
            }

            uint[] t_bank = new uint[1];
            uint[] t_counter = new uint[1];
            uint[] t_serial = new uint[1];
            uint[] t_group_number = new uint[1];

            //
            // unmanaged arguments
            //
            GCHandle gch_data = GCHandle.Alloc(data, GCHandleType.Pinned);
            IntPtr p_data = gch_data.AddrOfPinnedObject();

            GCHandle gch_bank = GCHandle.Alloc(t_bank, GCHandleType.Pinned);
            IntPtr p_bank = gch_bank.AddrOfPinnedObject();

            GCHandle gch_counter = GCHandle.Alloc(t_counter, GCHandleType.Pinned);
            IntPtr p_counter = gch_counter.AddrOfPinnedObject();

            GCHandle gch_serial = GCHandle.Alloc(t_serial, GCHandleType.Pinned);
            IntPtr p_serial = gch_serial.AddrOfPinnedObject();

            GCHandle gch_group_number = GCHandle.Alloc(t_group_number, GCHandleType.Pinned);
            IntPtr p_group_number = gch_group_number.AddrOfPinnedObject();

            int ret = NativeCall.m_xlt_get_info_from_locked_bank(p_data, p_bank, p_counter, p_serial, p_group_number);

            gch_data.Free();
            gch_bank.Free();
            gch_counter.Free();
            gch_serial.Free();
            gch_group_number.Free();

            // On success, the first 48 bytes of the input are copied unchanged into locked_data.
            // On failure, locked_data stays a zeroed 48-byte array and the numbers stay 0.
            if (ret == 0)
            {
                Array.Copy(data, locked_data, locked_data.Length);
                bank = t_bank[0];
                counter = t_counter[0];
                serial = t_serial[0];
                group_number = t_group_number[0];
            }

            return ret;
        }

        /// <summary>
        /// Call this function to make a demo compatability to the virgin state dew non DRM non Date variant of the products
        /// </summary>
        /// <param name="device">device id (index starts from 0)</param>
        /// <returns>0 on successful operation, otherwise an error code</returns>
        public static int virg_demo(uint device)
        {
            if (!NativeCall.IsRefValid())
            {
                return -99;
            }

            return NativeCall.m_xlt_virg_demo(device);
        }

        /// <summary>
        /// This function lock one of the banks in the XLight Bank Lock 2 feature. The function is wrapped. <br/>
        /// Call this function to lock one of the banks (areas) in the bank lock 2 bank space. <br/>
        /// After that bank lock 2 bank position 'bank' will no longer be readable or writable unless the designed password and lock_group_bits parameters are used. <br/>
        /// At most 64 locked banks can be stored simultaneously. <br/>
        /// </summary>
        /// <param name="device">device id (index starts from 0)</param>
        /// <param name="password">32-byte password</param>
        /// <param name="bank">selected bank (0 – 250 are reserved for general use. Banks 251 – 4294967295 are reserved for Bank Lock feature)</param>
        /// <param name="group_number">the group number, from 0 to 31</param>
        /// <returns>0 on successful operation, otherwise an error code</returns>
        public static int bank_lock2(uint device, byte[] password, uint bank, uint group_number)
        {
            if (!NativeCall.IsRefValid())
            {
                return -99;
            }

            //
            // basic check
            //
            if (password != null && password.Length != 32)
            {
                return -2;
            }

            //
            // unmanaged arguments
            //
            GCHandle gch_password = GCHandle.Alloc(password, GCHandleType.Pinned);
            IntPtr p_password = gch_password.AddrOfPinnedObject();

            int ret = NativeCall.m_xlt_bank_lock2(device, p_password, bank, group_number);

            gch_password.Free();

            return ret;
        }

        /// <summary>
        /// This function lock one of the banks in the XLight Bank Lock 2 feature. The function is wrapped. <br/>
        /// Call this function to lock one of the banks (areas) in the bank lock 2 bank space. <br/>
        /// After that bank lock 2 bank position 'bank' will no longer be readable or writable unless the designed password and lock_group_bits parameters are used. <br/>
        /// At most 64 locked banks can be stored simultaneously. <br/>
        /// </summary>
        /// <param name="device">device id (index starts from 0)</param>
        /// <param name="password">32-byte password</param>
        /// <param name="bank">selected bank (0 – 250 are reserved for general use. Banks 251 – 4294967295 are reserved for Bank Lock feature)</param>
        /// <param name="group_number">the group number, from 0 to 31</param>
        /// <returns>0 on successful operation, otherwise an error code</returns>
        public static int bank_lock2(uint device, string password, uint bank, uint group_number)
        {
            byte[] t_password = Utils.StringToByte(password, 32);
            if (t_password == null)
            {
                return -2;
            }
            return bank_lock2(device, t_password, bank, group_number);
        }

        /// <summary>
        /// Call this function to set a new write_locked2 counter and serial number for <code> xnd_write_locked2 </code>. The function is wrapped. <br/>
        /// Use this function to set a new counter value that will be included in every subsequent call to <code> xnd_write_locked2 </code> <br/>
        /// Use this function to set a new serial number that will be included in every subsequent call to <code> xnd_write_locked2 </code>  <br/>
        /// <b>Note:</b> messages will be rejected if their <code> counter </code> and <code> serial </code> are not both <b>higher</b> than the previous message. <br/>
        /// </summary>
        /// <param name="data">48-byte data (not including checksum). If there are more than these 48 bytes the rest of them will be ignored. If checksum bytes are supplied the function will also check that they are valid.</param>
        /// <param name="bank">ank number</param>
        /// <param name="new_counter">new write counter</param>
        /// <param name="serial">the serial value to be included in the return encrypted data</param>
        /// <param name="dongle_key">dongle hardware internal 32-byte key. Can be retrieved from the <code> xnd_setup() </code> function</param>
        /// <param name="transfer_data">transfer data to be retrieved</param>
        /// <returns>0 on successful operation, otherwise an error code</returns>
        public static int set_write_locked2_serial_check(byte[] data, uint bank, uint new_counter, uint serial, byte[] dongle_key, out byte[] transfer_data)
        {
            // Same layout as the bank-lock 1 variant: an 80-byte transfer buffer and a 48-byte
            // payload.
            transfer_data = new byte[XLT_DATE_INFO_STRUCT_SIZE];

            if (!NativeCall.IsRefValid())
            {
                return -99;
            }

            //
            // basic check
            //
            if (data == null || data.Length != 48)
            {
                return -2;
            }
            if (dongle_key == null || dongle_key.Length != 32)
            {
                return -2;
            }

            //
            // unmanaged arguments
            //
            GCHandle gch_data = GCHandle.Alloc(data, GCHandleType.Pinned);
            IntPtr p_data = gch_data.AddrOfPinnedObject();

            GCHandle gch_dkey = GCHandle.Alloc(dongle_key, GCHandleType.Pinned);
            IntPtr p_dkey = gch_dkey.AddrOfPinnedObject();

            GCHandle gch_transfer_data = GCHandle.Alloc(transfer_data, GCHandleType.Pinned);
            IntPtr p_transfer_data = gch_transfer_data.AddrOfPinnedObject();

            int ret = NativeCall.m_xlt_set_write_locked2_serial_check(p_data, bank, new_counter, serial, p_dkey, p_transfer_data);

            gch_data.Free();
            gch_dkey.Free();
            gch_transfer_data.Free();

            return ret;
        }

        /// <summary>
        /// Call this function to set a new write_locked2 counter and group_number for <code> xnd_write_locked2 </code>. The function is wrapped. <br/>
        /// Use this function to set a new counter value that will be included in every subsequent call to <code> xnd_write_locked2 </code> <br/>
        /// Use this function to set a new group_number value that will be included in every subsequent call to <code> xnd_write_locked2 </code>  <br/>
        /// <b>Note:</b> messages will be rejected if their <code> counter </code>  is not <b>higher</b> than the previous message. <br/>
        /// </summary>
        /// <param name="data">48-byte data (not including checksum). If there are more than these 48 bytes the rest of them will be ignored. If checksum bytes are supplied the function will also check that they are valid.</param>
        /// <param name="bank">ank number</param>
        /// <param name="new_counter">new write counter</param>
        /// <param name="group_number">the group number to be included in the return encrypted data</param>
        /// <param name="dongle_key">dongle hardware internal 32-byte key. Can be retrieved from the <code> xnd_setup() </code> function</param>
        /// <param name="transfer_data">transfer data to be retrieved</param>
        /// <returns>0 on successful operation, otherwise an error code</returns>
        public static int set_write_locked2_group_check(byte[] data, uint bank, uint new_counter, uint group_number, byte[] dongle_key, out byte[] transfer_data)
        {
            transfer_data = new byte[XLT_DATE_INFO_STRUCT_SIZE];

            if (!NativeCall.IsRefValid())
            {
                return -99;
            }

            //
            // basic check
            //
            if (data == null || data.Length != 48)
            {
                return -2;
            }
            if (dongle_key == null || dongle_key.Length != 32)
            {
                return -2;
            }

            //
            // unmanaged arguments
            //
            GCHandle gch_data = GCHandle.Alloc(data, GCHandleType.Pinned);
            IntPtr p_data = gch_data.AddrOfPinnedObject();

            GCHandle gch_dkey = GCHandle.Alloc(dongle_key, GCHandleType.Pinned);
            IntPtr p_dkey = gch_dkey.AddrOfPinnedObject();

            GCHandle gch_transfer_data = GCHandle.Alloc(transfer_data, GCHandleType.Pinned);
            IntPtr p_transfer_data = gch_transfer_data.AddrOfPinnedObject();

            int ret = NativeCall.m_xlt_set_write_locked2_group_check(p_data, bank, new_counter, group_number, p_dkey, p_transfer_data);

            gch_data.Free();
            gch_dkey.Free();
            gch_transfer_data.Free();

            return ret;
        }

        /// <summary>
        /// Call this function to decrypt/authenticate data encrypted using <code> xnd_write_locked2 </code>. The function is wrapped. <br/>
        /// This function will return with ‘invalid user data’ if the signature is incorrect or if bank being an argument in the <code> xnd_write_locked2 </code> function is not the same as the bank in the <code> xnd_read_locked2 </code> function. <br/>
        /// </summary>
        /// <param name="transfer_data">transfer data encrypted by a prior call to <code> xnd_write_locked2 </code>. <br/>Setting its value to <code> null </code> will cause the function to return with  <code> XLD_ERR_INVALID_USER_DATA </code></param>
        /// <param name="dongle_key">dongle hardware internal 32-byte key. Can be retrieved from the <code> xnd_setup() </code> function</param>
        /// <param name="data">data to be decrypted</param>
        /// <returns>0 on successful operation, otherwise an error code</returns>
        public static int decrypt_locked2_data(byte[] transfer_data, byte[] dongle_key, out byte[] data)
        {
            // A 64-byte decrypted output, non-null on every return path.
            data = new byte[XLT_DATE_DATA_SERIAL_NUMBER_ADDR];

            if (!NativeCall.IsRefValid())
            {
                return -99;
            }

            //
            // basic check
            //
            if (transfer_data == null || transfer_data.Length != XLT_DATE_INFO_STRUCT_SIZE)
            {
                return -2;
            }
            if (dongle_key == null || dongle_key.Length != 32)
            {
                return -2;
            }

            //
            // unmanaged arguments
            //
            GCHandle gch_data = GCHandle.Alloc(transfer_data, GCHandleType.Pinned);
            IntPtr p_data = gch_data.AddrOfPinnedObject();

            GCHandle gch_dkey = GCHandle.Alloc(dongle_key, GCHandleType.Pinned);
            IntPtr p_dkey = gch_dkey.AddrOfPinnedObject();

            GCHandle gch_out_data = GCHandle.Alloc(data, GCHandleType.Pinned);
            IntPtr p_out_data = gch_out_data.AddrOfPinnedObject();

            int ret = NativeCall.m_xlt_decrypt_locked2_data(p_data, p_dkey, p_out_data);

            gch_data.Free();
            gch_dkey.Free();
            gch_out_data.Free();

            return ret;
        }

        /// <summary>
        /// This function sets 32-byte AES session key inside the device, to be used later by the session_encrypt and session_decrypt API functions. <br/>
        /// </summary>
        /// <param name="device">device id (index starts from 0)</param>
        /// <param name="key_index">session key index. Valid values are 0 - 7</param>
        /// <param name="wrapped_key">the session key wrapped with <code> session_wrap_key() </code> API function</param>
        /// <returns>0 on successful operation, otherwise an error code</returns>
        public static int session_set_key(uint device, uint key_index, byte[] wrapped_key)
        {
            if (!NativeCall.IsRefValid())
            {
                return -99;
            }

            //
            // basic check
            //
            if (wrapped_key == null || wrapped_key.Length != 32)
            {
                return -2;
            }

            //
            // unmanaged arguments
            //
            GCHandle gch_wrapped_key = GCHandle.Alloc(wrapped_key, GCHandleType.Pinned);
            IntPtr p_wrapped_key = gch_wrapped_key.AddrOfPinnedObject();

            int ret = NativeCall.m_xlt_session_set_key(device, key_index, p_wrapped_key);

            gch_wrapped_key.Free();

            return ret;
        }

        /// <summary>
        /// This function encrypts a 16-byte plaintext block using a 32-byte session key. <br/>
        /// Before calling this function, the session key needs to be installed using session_set_key API. <br/>
        /// </summary>
        /// <param name="device">device id (index starts from 0)</param>
        /// <param name="key_index">session key index. Valid values are 0 - 7</param>
        /// <param name="plaintext">16-byte plaintext block to be encrypted</param>
        /// <param name="ciphertext">the ciphertext will be the return value of this function</param>
        /// <returns>0 on successful operation, otherwise an error code</returns>
        public static int session_encrypt(uint device, uint key_index, byte[] plaintext, out byte[] ciphertext)
        {
            ciphertext = null;

            if (!NativeCall.IsRefValid())
            {
                return -99;
            }

            //
            // basic check
            //
            if (plaintext == null || plaintext.Length != 16)
            {
                return -2;
            }

            ciphertext = new byte[16];

            //
            // unmanaged arguments
            //
            GCHandle gch_plaintext = GCHandle.Alloc(plaintext, GCHandleType.Pinned);
            IntPtr p_plaintext = gch_plaintext.AddrOfPinnedObject();

            GCHandle gch_ciphertext = GCHandle.Alloc(ciphertext, GCHandleType.Pinned);
            IntPtr p_ciphertext = gch_ciphertext.AddrOfPinnedObject();

            int ret = NativeCall.m_xlt_session_encrypt(device, key_index, p_plaintext, p_ciphertext);

            gch_plaintext.Free();
            gch_ciphertext.Free();

            return ret;
        }

        /// <summary>
        /// This function decrypts a 16-byte plaintext block using a 32-byte session key. <br/>
        /// Before calling this function, the session key needs to be installed using session_set_key API. <br/>
        /// </summary>
        /// <param name="device">device id (index starts from 0)</param>
        /// <param name="key_index">session key index. Valid values are 0 - 7</param>
        /// <param name="ciphertext">16-byte ciphertext block to be decrypted</param>
        /// <param name="plaintext">the plaintext will be the return value of this function</param>
        /// <returns>0 on successful operation, otherwise an error code</returns>
        public static int session_decrypt(uint device, uint key_index, byte[] ciphertext, out byte[] plaintext)
        {
            plaintext = null;

            if (!NativeCall.IsRefValid())
            {
                return -99;
            }

            //
            // basic check
            //
            if (ciphertext == null || ciphertext.Length != 16)
            {
                return -2;
            }

            plaintext = new byte[16];

            //
            // unmanaged arguments
            //
            GCHandle gch_ciphertext = GCHandle.Alloc(ciphertext, GCHandleType.Pinned);
            IntPtr p_ciphertext = gch_ciphertext.AddrOfPinnedObject();

            GCHandle gch_plaintext = GCHandle.Alloc(plaintext, GCHandleType.Pinned);
            IntPtr p_plaintext = gch_plaintext.AddrOfPinnedObject();

            int ret = NativeCall.m_xlt_session_decrypt(device, key_index, p_ciphertext, p_plaintext);

            gch_ciphertext.Free();
            gch_plaintext.Free();

            return ret;
        }

        /// <summary>
        /// This function wraps a 32-byte AES session key using a 32-byte wrapping key. <br/>
        /// Wrapping key is the device key retrieved with <code> xnd_setup() </code> API function. <br/>
        /// When encrypting a session key with this function, the wrapped session key has to be distributed to clients separately (and securely), <br/>
        /// so that it can be installed with <code> session_set_key() </code> API function. <br/>
        /// </summary>
        /// <param name="session_key">32-byte session key</param>
        /// <param name="dongle_key">wrapping key</param>
        /// <param name="wrapped_key">the wrapped key will be the return value of this function</param>
        /// <returns>0 on successful operation, otherwise an error code</returns>
        public static int session_wrap_key(byte[] session_key, byte[] dongle_key, out byte[] wrapped_key)
        {
            wrapped_key = null;

            if (!NativeCall.IsRefValid())
            {
                return -99;
            }

            //
            // basic check
            //
            if (dongle_key == null || dongle_key.Length != 32)
            {
                return -2;
            }
            if (session_key == null || session_key.Length != 32)
            {
                return -2;
            }

            // Wrapping keeps the size at 32 bytes, so the output can be passed straight to
            // session_set_key.
            wrapped_key = new byte[32];

            //
            // unmanaged arguments
            //
            GCHandle gch_dongle_key = GCHandle.Alloc(dongle_key, GCHandleType.Pinned);
            IntPtr p_dkey = gch_dongle_key.AddrOfPinnedObject();

            GCHandle gch_session_key = GCHandle.Alloc(session_key, GCHandleType.Pinned);
            IntPtr p_session_key = gch_session_key.AddrOfPinnedObject();

            GCHandle gch_wrapped_key = GCHandle.Alloc(wrapped_key, GCHandleType.Pinned);
            IntPtr p_wrapped_key = gch_wrapped_key.AddrOfPinnedObject();

            int ret = NativeCall.m_xlt_session_wrap_key(p_session_key, p_dkey, p_wrapped_key);

            gch_dongle_key.Free();
            gch_session_key.Free();
            gch_wrapped_key.Free();

            return ret;
        }

        /// <summary>
        /// This function generates an RSA key-pair (1024 or 512 bits size). <br/>
        /// After generating a RSA key,  <br/>
        /// the private key and public key need to be protected. <br/>
        /// The private key can be wrapped with <code> rsa_wrap_privkey() </code> API to protect it. <br/>
        /// Typically the public key of the pair is released to the public, <br/>
        /// and the wrapped private key of the pair is placed within the device (using <code> rsa_set_privkey() </code> API). <br/>
        /// Device side code can then decrypt a session key that has been encrypted by the public key, and use this session key to protect data sent from device to the customer. <br/>
        /// </summary>
        /// <param name="bit_size">RSA key size in bits. Valid values are 1024 and 512</param>
        /// <param name="private_key">generated private RSA key, in a binary blob format. Length is 260 bytes (1024-bit key), or 132 bytes (512-bit key)</param>
        /// <param name="public_key">generated public RSA key, in a binary blob format. Length is 132 bytes (1024-bit key), or 68 bytes (512-bit key)</param>
        /// <returns>0 on successful operation, otherwise an error code</returns>
        public static int rsa_generate_key(uint bit_size, out byte[] private_key, out byte[] public_key)
        {
            private_key = null;
            public_key = null;

            if (!NativeCall.IsRefValid())
            {
                return -99;
            }

            // The buffer sizes are fixed by bit size: 1024 gives 260 and 132 bytes, 512 gives 132
            // and 68. Any other bit size returns -2 before the native call.
            if (bit_size == 1024)
            {
                private_key = new byte[260];
                public_key = new byte[132];
            }
            else if (bit_size == 512)
            {
                private_key = new byte[132];
                public_key = new byte[68];
            }
            else
            {
                return -2;
            }

            int ret;
            uint[] private_key_size = new uint[1];
            uint[] public_key_size = new uint[1];

            GCHandle gch_private_key = GCHandle.Alloc(private_key, GCHandleType.Pinned);
            IntPtr p_private_key = gch_private_key.AddrOfPinnedObject();

            GCHandle gch_public_key = GCHandle.Alloc(public_key, GCHandleType.Pinned);
            IntPtr p_public_key = gch_public_key.AddrOfPinnedObject();

            GCHandle gch_private_key_size = GCHandle.Alloc(private_key_size, GCHandleType.Pinned);
            IntPtr p_private_key_size = gch_private_key_size.AddrOfPinnedObject();

            GCHandle gch_public_key_size = GCHandle.Alloc(public_key_size, GCHandleType.Pinned);
            IntPtr p_public_key_size = gch_public_key_size.AddrOfPinnedObject();

            // The capacities are passed in, and the native side reports the sizes it actually
            // wrote through the pinned uint cells.
            ret = NativeCall.m_xlt_rsa_generate_key(bit_size, p_private_key, (uint)private_key.Length, p_private_key_size, p_public_key, (uint)public_key.Length, p_public_key_size);

            gch_private_key.Free();
            gch_public_key.Free();
            gch_private_key_size.Free();
            gch_public_key_size.Free();

            // A successful call whose reported sizes differ from the expected blob sizes is turned
            // into -2. This keeps rsa_wrap_privkey's length-based key detection valid.
            if (ret == 0)
            {
                if (private_key_size[0] != private_key.Length)
                {
                    ret = -2;
                }
                if (public_key_size[0] != public_key.Length)
                {
                    ret = -2;
                }
            }

            // On any failure both keys are nulled, so callers never see a half-written blob.
            if (ret != 0)
            {
                private_key = null;
                public_key = null;
            }

            return ret;
        }

        /// <summary>
        /// This function wraps the RSA private key for safe storage outside the device. <br/>
        /// </summary>
        /// <param name="private_key">RSA private key, in a binary blob format. Obtained with <code> rsa_generate_key() </code> API function.</param>
        /// <param name="dongle_key">wrapping key, obtained with <code> xnd_setup() </code> API function.</param>
        /// <param name="wrapped_key">the function will emit wrapped private key</param>
        /// <returns>0 on successful operation, otherwise an error code</returns>
        public static int rsa_wrap_privkey(byte[] private_key, byte[] dongle_key, out byte[] wrapped_key)
        {
            wrapped_key = null;

            if (!NativeCall.IsRefValid())
            {
                return -99;
            }

            //
            // basic check
            //
            if (dongle_key == null || dongle_key.Length != 32)
            {
                return -2;
            }

            if (private_key == null)
            {
                return -2;
            }

            bool key_1024;

            // The key size is inferred from the blob length alone. 260 means 1024-bit and 132
            // means 512-bit, which match rsa_generate_key's buffers.
            if (private_key.Length == 260)
            {
                key_1024 = true;
            }
            else if (private_key.Length == 132)
            {
                key_1024 = false;
            }
            else
            {
                return -2;
            }

            // The wrapped output is always 12 bytes longer than the private blob: 260 becomes 272
            // and 132 becomes 144.
            if (key_1024 == true)
            {
                wrapped_key = new byte[272];
            }
            else
            {
                wrapped_key = new byte[144];
            }

            GCHandle gch_dongle_key = GCHandle.Alloc(dongle_key, GCHandleType.Pinned);
            IntPtr p_dkey = gch_dongle_key.AddrOfPinnedObject();

            GCHandle gch_private_key = GCHandle.Alloc(private_key, GCHandleType.Pinned);
            IntPtr p_private_key = gch_private_key.AddrOfPinnedObject();

            GCHandle gch_wrapped_key = GCHandle.Alloc(wrapped_key, GCHandleType.Pinned);
            IntPtr p_wrapped_key = gch_wrapped_key.AddrOfPinnedObject();

            int ret = NativeCall.m_xlt_rsa_wrap_privkey(p_private_key, (uint)private_key.Length, p_dkey, p_wrapped_key, (uint)wrapped_key.Length);

            gch_dongle_key.Free();
            gch_private_key.Free();
            gch_wrapped_key.Free();


            return ret;
        }

        /// <summary>
        /// This function wraps the RSA private key for safe storage outside the device with explicit serial number input. <br/>
        /// </summary>
        /// <param name="private_key">RSA private key, in a binary blob format. Obtained with <code> rsa_generate_key() </code> API function.</param>
        /// <param name="dongle_key">wrapping key, obtained with <code> xnd_setup() </code> API function.</param>
        /// <param name="sn">serial number</param>
        /// <param name="wrapped_key">the function will emit wrapped private key</param>
        /// <returns>0 on successful operation, otherwise an error code</returns>
        public static int rsa_wrap_privkey_sn(byte[] private_key, byte[] dongle_key, uint sn, out byte[] wrapped_key)
        {
            wrapped_key = null;

            if (!NativeCall.IsRefValid())
            {
                return -99;
            }

            //
            // basic check
            //
            if (dongle_key == null || dongle_key.Length != 32)
            {
                return -2;
            }

            if (private_key == null)
            {
                return -2;
            }

            bool key_1024;

            // Uses the same length-based size rule as rsa_wrap_privkey. Only the serial number
            // argument differs.
            if (private_key.Length == 260)
            {
                key_1024 = true;
            }
            else if (private_key.Length == 132)
            {
                key_1024 = false;
            }
            else
            {
                return -2;
            }

            if (key_1024 == true)
            {
                wrapped_key = new byte[272];
            }
            else
            {
                wrapped_key = new byte[144];
            }

            GCHandle gch_dongle_key = GCHandle.Alloc(dongle_key, GCHandleType.Pinned);
            IntPtr p_dkey = gch_dongle_key.AddrOfPinnedObject();

            GCHandle gch_private_key = GCHandle.Alloc(private_key, GCHandleType.Pinned);
            IntPtr p_private_key = gch_private_key.AddrOfPinnedObject();

            GCHandle gch_wrapped_key = GCHandle.Alloc(wrapped_key, GCHandleType.Pinned);
            IntPtr p_wrapped_key = gch_wrapped_key.AddrOfPinnedObject();

            int ret = NativeCall.m_xlt_rsa_wrap_privkey_sn(p_private_key, (uint)private_key.Length, p_dkey, sn, p_wrapped_key, (uint)wrapped_key.Length);

            gch_dongle_key.Free();
            gch_private_key.Free();
            gch_wrapped_key.Free();


            return ret;
        }

        /// <summary>
        /// This function sets the wrapped RSA private key into the device. <br/>
        /// </summary>
        /// <param name="device">device id (index starts from 0)</param>
        /// <param name="wrapped_key">wrapped RSA private key, obtained with <code> rsa_wrap_privkey() </code> API function.</param>
        /// <returns>0 on successful operation, otherwise an error code</returns>
        public static int rsa_set_privkey(uint device, byte[] wrapped_key)
        {
            if (!NativeCall.IsRefValid())
            {
                return -99;
            }

            //
            // basic check
            //
            if (wrapped_key == null)
            {
                return -2;
            }

            GCHandle gch_wrapped_key = GCHandle.Alloc(wrapped_key, GCHandleType.Pinned);
            IntPtr p_wrapped_key = gch_wrapped_key.AddrOfPinnedObject();

            // No length check is made here. The byte count is passed so the native side can tell
            // the 272-byte and 144-byte wraps apart.
            int ret = NativeCall.m_xlt_rsa_set_privkey(device, p_wrapped_key, (uint)wrapped_key.Length);

            gch_wrapped_key.Free();

            return ret;
        }

        /// <summary>
        /// use this function at your own risk. <br/>
        /// </summary>
        /// <param name="public_key">public RSA key, in a binary blob format. Obtained with <code> rsa_generate_key() </code> API function</param>
        /// <param name="plaintext">data to be encrypted</param>
        /// <param name="ciphertext">the function will emit encrypted data</param>
        /// <returns>0 on successful operation, otherwise an error code</returns>
        public static int never_use_this_rsa_encrypt(byte[] public_key, byte[] plaintext, out byte[] ciphertext)
        {
            ciphertext = null;

            if (!NativeCall.IsRefValid())
            {
                return -99;
            }

            //
            // basic check
            //
            if (public_key == null || plaintext == null)
            {
                return -2;
            }

            // The output is sized to the input length. On failure it is set back to null.
            ciphertext = new byte[plaintext.Length];

            GCHandle gch_public_key = GCHandle.Alloc(public_key, GCHandleType.Pinned);
            IntPtr p_public_key = gch_public_key.AddrOfPinnedObject();

            GCHandle gch_plaintext = GCHandle.Alloc(plaintext, GCHandleType.Pinned);
            IntPtr p_plaintext = gch_plaintext.AddrOfPinnedObject();

            GCHandle gch_ciphertext = GCHandle.Alloc(ciphertext, GCHandleType.Pinned);
            IntPtr p_ciphertext = gch_ciphertext.AddrOfPinnedObject();

            int ret = NativeCall.m_xlt_never_use_this_rsa_encrypt(p_public_key, (uint)public_key.Length, p_plaintext, (uint)plaintext.Length, p_ciphertext);

            gch_public_key.Free();
            gch_plaintext.Free();
            gch_ciphertext.Free();

            if (ret != 0)
            {
                ciphertext = null;
            }

            return ret;
        }

        /// <summary>
        /// use this function at your own risk.
        /// </summary>
        /// <param name="private_key">private RSA key, in a binary blob format. Obtained with <code> rsa_generate_key() </code> API function</param>
        /// <param name="ciphertext">data to be decrypted</param>
        /// <param name="plaintext">the function will emit decrypted data</param>
        /// <returns>0 on successful operation, otherwise an error code</returns>
        public static int never_use_this_rsa_sw_decrypt(byte[] private_key, byte[] ciphertext, out byte[] plaintext)
        {
            plaintext = null;

            if (!NativeCall.IsRefValid())
            {
                return -99;
            }

            //
            // basic check
            //
            if (private_key == null || ciphertext == null)
            {
                return -2;
            }

            // The output buffer is the same length as the ciphertext and is nulled on error.
            plaintext = new byte[ciphertext.Length];

            GCHandle gch_private_key = GCHandle.Alloc(private_key, GCHandleType.Pinned);
            IntPtr p_private_key = gch_private_key.AddrOfPinnedObject();

            GCHandle gch_ciphertext = GCHandle.Alloc(ciphertext, GCHandleType.Pinned);
            IntPtr p_ciphertext = gch_ciphertext.AddrOfPinnedObject();

            GCHandle gch_plaintext = GCHandle.Alloc(plaintext, GCHandleType.Pinned);
            IntPtr p_plaintext = gch_plaintext.AddrOfPinnedObject();

            int ret = NativeCall.m_xlt_never_use_this_rsa_sw_decrypt(p_private_key, (uint)private_key.Length, p_ciphertext, (uint)ciphertext.Length, p_plaintext);

            gch_private_key.Free();
            gch_ciphertext.Free();
            gch_plaintext.Free();

            if (ret != 0)
            {
                plaintext = null;
            }

            return ret;
        }

        /// <summary>
        /// This function decrypts an encrypted RSA block using previously installed RSA private key. <br/>
        /// Before calling this function, the wrapped private key has to be installed using <code> rsa_set_privkey() </code> API function. <br/>
        /// When this function returns error, the output data is undefined and should be ignored. <br/>
        /// The decrypted data buffer needs to be the same size as the encryption key size (length of private key divided by 8).<br/>
        /// </summary>
        /// <param name="device">device id (index starts from 0)</param>
        /// <param name="ciphertext">an encrypted buffer</param>
        /// <param name="plaintext">the function will emit decrypted data</param>
        /// <returns>0 on successful operation, otherwise an error code</returns>
        public static int rsa_decrypt(uint device, byte[] ciphertext, out byte[] plaintext)
        {
            plaintext = null;

            if (!NativeCall.IsRefValid())
            {
                return -99;
            }

            //
            // basic check
            //
            if (ciphertext == null)
            {
                return -2;
            }

            // The plaintext buffer is the ciphertext's length. It is discarded on error because
            // its contents are then undefined.
            plaintext = new byte[ciphertext.Length];

            GCHandle gch_ciphertext = GCHandle.Alloc(ciphertext, GCHandleType.Pinned);
            IntPtr p_ciphertext = gch_ciphertext.AddrOfPinnedObject();

            GCHandle gch_plaintext = GCHandle.Alloc(plaintext, GCHandleType.Pinned);
            IntPtr p_plaintext = gch_plaintext.AddrOfPinnedObject();

            int ret = NativeCall.m_xlt_rsa_decrypt(device, p_ciphertext, (uint)ciphertext.Length, p_plaintext);

            gch_ciphertext.Free();
            gch_plaintext.Free();

            if (ret != 0)
            {
                plaintext = null;
            }

            return ret;
        }

        /// <summary>
        /// software init
        /// </summary>
        /// <returns>0 on successful operation, otherwise an error code</returns>
        public static int init()
        {
            if (!NativeCall.IsRefValid())
            {
                return -99;
            }

            return NativeCall.m_xlt_init();
        }

        /// <summary>
        /// software XNodus init function
        /// </summary>
        /// <param name="addr_port">standard XNodus host port specification</param>
        /// <param name="xnodus_key_blob">the XNodus key blob. If value o null function will try to obtain it using other means</param>
        /// <param name="opt_user_data_blob">the user data (optional). if value o null function will try to obtain it using other means</param>
        /// <param name="opt_user_data_wrap_key_string">the decryption key for the user data. if NULL is provided function will try to obtain it using other means</param>
        /// <returns>0 on successful operation, otherwise an error code</returns>
        public static int xnd_xlt_init(string addr_port, string xnodus_key_blob, string opt_user_data_blob, string opt_user_data_wrap_key_string)
        {
            if (!NativeCall.IsRefValid())
            {
                return -99;
            }

            // Each string gets an extra terminating zero byte for the native side. A null string
            // is handed to the conversion as is.
            byte[] t_addr_port = Utils.StringToByteAddZeroTerm(addr_port);
            byte[] t_xnodus_key_blob = Utils.StringToByteAddZeroTerm(xnodus_key_blob);
            byte[] t_opt_user_data_blob = Utils.StringToByteAddZeroTerm(opt_user_data_blob);
            byte[] t_opt_user_data_wrap_key_string = Utils.StringToByteAddZeroTerm(opt_user_data_wrap_key_string);

            return NativeCall.m_xnd_xlt_init(t_addr_port, t_xnodus_key_blob, t_opt_user_data_blob, t_opt_user_data_wrap_key_string);
        }

        /// <summary>
        /// This function frees all resources associated with the library. <br/>
        /// 
        /// <br/><br/><b>Notice:</b><br/>
        /// return value was removed, in fact it was never used in previous version.
        /// </summary>
        public static void close()
        {
            // Does nothing when the library reference is invalid, so calling close is harmless if
            // loading failed.
            if (NativeCall.IsRefValid())
            {
                NativeCall.m_xlt_close();
            }
        }

        /// <summary>
        /// This function reads information regarding the encrypted storage partition total size. <br/>
        /// The result is measured in blocks, where each block is 32 KiloBytes. <br/>
        /// </summary>
        /// <param name="device">device id (index starts from 0)</param>
        /// <param name="mem_size_in_blocks">the disk size. This value is in blocks of 32 KB</param>
        /// <param name="enc_mem_size_in_blocks">this size refers to the encrypted partition in the disk that contains the non-encrypted LDisk image</param>
        /// <returns>0 on successful operation, otherwise an error code</returns>
        public static int storage_get_mem_size(uint device, out uint mem_size_in_blocks, out uint enc_mem_size_in_blocks)
        {
            mem_size_in_blocks = 0;
            enc_mem_size_in_blocks = 0;

            if (!NativeCall.IsRefValid())
            {
                return -99;
            }

            uint[] t_mem_size_in_blocks = new uint[1];
            uint[] t_enc_mem_size_in_blocks = new uint[1];

            GCHandle gch_mem_size_in_blocks = GCHandle.Alloc(t_mem_size_in_blocks, GCHandleType.Pinned);
            IntPtr p_mem_size_in_blocks = gch_mem_size_in_blocks.AddrOfPinnedObject();

            GCHandle gch_enc_mem_size_in_blocks = GCHandle.Alloc(t_enc_mem_size_in_blocks, GCHandleType.Pinned);
            IntPtr p_enc_mem_size_in_blocks = gch_enc_mem_size_in_blocks.AddrOfPinnedObject();

            int ret = NativeCall.m_xlt_storage_get_mem_size(device, p_mem_size_in_blocks, p_enc_mem_size_in_blocks);

            // The results are copied while the buffers are still pinned, and only on success.
            // Otherwise both outputs stay 0.
            if (ret == 0)
            {
                mem_size_in_blocks = t_mem_size_in_blocks[0];
                enc_mem_size_in_blocks = t_enc_mem_size_in_blocks[0];
            }

            gch_mem_size_in_blocks.Free();
            gch_enc_mem_size_in_blocks.Free();

            return ret;
        }

        /// <summary>
        /// This function sets the encrypted partition size. <br/>
        /// The result is measured in blocks, where each block is 32 KiloBytes. <br/>
        /// </summary>
        /// <param name="device">device id (index starts from 0)</param>
        /// <param name="locked_mem_size_in_blocks">the encrypted partition size. This value is in blocks of 32 KB</param>
        /// <param name="dongle_key">the encryption key to encrypt the user data. 32-byte digest. If NULL function will use the pin to decrypt this value</param>
        /// <param name="disk_password">32-byte disk password</param>
        /// <returns>0 on successful operation, otherwise an error code</returns>
        public static int storage_set(uint device, uint locked_mem_size_in_blocks, byte[] dongle_key, byte[] disk_password)
        {
            if (!NativeCall.IsRefValid())
            {
                return -99;
            }

            //
            // basic check
            //
            if (dongle_key == null || dongle_key.Length != 32)
            {
                return -2;
            }
            if (disk_password == null || disk_password.Length != 32)
            {
                return -2;
            }

            GCHandle gch_dongle_key = GCHandle.Alloc(dongle_key, GCHandleType.Pinned);
            IntPtr p_dkey = gch_dongle_key.AddrOfPinnedObject();

            GCHandle gch_disk_password = GCHandle.Alloc(disk_password, GCHandleType.Pinned);
            IntPtr p_disk_password = gch_disk_password.AddrOfPinnedObject();

            int ret = NativeCall.m_xlt_storage_set(device, locked_mem_size_in_blocks, p_dkey, p_disk_password);

            gch_dongle_key.Free();
            gch_disk_password.Free();

            return ret;
        }

        /// <summary>
        /// This function unlocks the encrypted partition data and grants rw access to the encrypted partition. <br/>
        /// </summary>
        /// <param name="device">device id (index starts from 0)</param>
        /// <param name="disk_password">32-byte disk password</param>
        /// <returns>0 on successful operation, otherwise an error code</returns>
        public static int storage_unlock(uint device, byte[] disk_password)
        {
            if (!NativeCall.IsRefValid())
            {
                return -99;
            }

            //
            // basic check
            //
            if (disk_password == null || disk_password.Length != 32)
            {
                return -2;
            }

            GCHandle gch_disk_password = GCHandle.Alloc(disk_password, GCHandleType.Pinned);
            IntPtr p_disk_password = gch_disk_password.AddrOfPinnedObject();

            int ret = NativeCall.m_xlt_storage_unlock(device, p_disk_password);

            gch_disk_password.Free();

            return ret;
        }

        /// <summary>
        /// This function unlocks the encrypted partition data and grants ro access to the encrypted partition.
        /// </summary>
        /// <param name="device">device id (index starts from 0)</param>
        /// <param name="disk_password">32-byte disk password</param>
        /// <returns>0 on successful operation, otherwise an error code</returns>
        public static int storage_unlock_ro(uint device, byte[] disk_password)
        {
            if (!NativeCall.IsRefValid())
            {
                return -99;
            }

            //
            // basic check
            //
            if (disk_password == null || disk_password.Length != 32)
            {
                return -2;
            }

            GCHandle gch_disk_password = GCHandle.Alloc(disk_password, GCHandleType.Pinned);
            IntPtr p_disk_password = gch_disk_password.AddrOfPinnedObject();

            int ret = NativeCall.m_xlt_storage_unlock_ro(device, p_disk_password);

            gch_disk_password.Free();

            return ret;
        }

        /// <summary>
        /// This function locks the encrypted partition partition data and denies any win32 LDisk.exe application access to the encrypted partition.
        /// </summary>
        /// <param name="device">device id (index starts from 0)</param>
        /// <param name="disk_password">32-byte disk password</param>
        /// <returns>0 on successful operation, otherwise an error code</returns>
        public static int storage_lock(uint device, byte[] disk_password)
        {
            if (!NativeCall.IsRefValid())
            {
                return -99;
            }

            //
            // basic check
            //
            if (disk_password == null || disk_password.Length != 32)
            {
                return -2;
            }

            GCHandle gch_disk_password = GCHandle.Alloc(disk_password, GCHandleType.Pinned);
            IntPtr p_disk_password = gch_disk_password.AddrOfPinnedObject();

            int ret = NativeCall.m_xlt_storage_lock(device, p_disk_password);

            gch_disk_password.Free();

            return ret;
        }

        /// <summary>
        /// This function takes the current counter value and subtract a specified value (subtract_value). If the outcome value is lower than 0 it returns 0 in new_value. This is an atomic operation that has no side effects. <br/>
        /// </summary>
        /// <param name="device">device id (index starts from 0)</param>
        /// <param name="counter">selected counter (ranging from zero to XLT_COUNTERS_NUM-1)</param>
        /// <param name="subtract_value">the amount that is going to be subtract from the selected counter value</param>
        /// <param name="new_value">the new counter value (after the subtract operation is applied), this is the return value of the function</param>
        /// <returns>0 on successful operation, otherwise an error code</returns>
        public static int update_get_counter(uint device, uint counter, uint subtract_value, out uint new_value)
        {
            // new_value stays 0 on any failure. The counter index is expected to be 0 to 3
            // (XLT_COUNTERS_NUM - 1).
            new_value = 0;

            if (!NativeCall.IsRefValid())
            {
                return -99;
            }

            uint[] new_val = new uint[1];

            GCHandle gch_new_value = GCHandle.Alloc(new_val, GCHandleType.Pinned);
            IntPtr p_new_value = gch_new_value.AddrOfPinnedObject();

            int ret = NativeCall.m_xlt_update_get_counter(device, counter, subtract_value, p_new_value);

            gch_new_value.Free();

            if (ret == 0)
            {
                new_value = new_val[0];
            }

            return ret;
        }

        /// <summary>
        /// This function gets the current timer value. <br/>
        /// </summary>
        /// <param name="device">device id (index starts from 0)</param>
        /// <param name="timer_value">the timer value in minutes</param>
        /// <returns>0 on successful operation, otherwise an error code</returns>
        public static int get_timer(uint device, out uint timer_value)
        {
            timer_value = 0;

            if (!NativeCall.IsRefValid())
            {
                return -99;
            }

            uint[] t_timer_value = new uint[1];

            GCHandle gch_t_timer_value = GCHandle.Alloc(t_timer_value, GCHandleType.Pinned);
            IntPtr p_t_timer_value = gch_t_timer_value.AddrOfPinnedObject();

            int ret = NativeCall.m_xlt_get_timer(device, p_t_timer_value);

            gch_t_timer_value.Free();

            if (ret == 0)
            {
                timer_value = t_timer_value[0];
            }

            return ret;
        }

        /// <summary>
        /// This function generates an encrypted timer and counters command
        /// </summary>
        /// <param name="tcdata">a timer or a counters command</param>
        /// <param name="dongle_key">32-byte device key</param>
        /// <param name="enc_cmd">encrypted timer and counters command buffer</param>
        /// <returns>0 on successful operation, otherwise an error code</returns>
        public static int generate_tc_settings(TimerAndCounters.XLightTCItem tcdata, byte[] dongle_key, out byte[] enc_cmd)
        {
            int ret = 0;
            int cmd_type = 0;
            enc_cmd = null;
            byte[] cmd = null;
            uint[] new_cmd_size = new uint[1];

            if (!NativeCall.IsRefValid())
            {
                return -99;
            }

            // A null command or a key that is not 32 bytes is rejected before any buffer is built.
            if (tcdata == null || dongle_key == null || dongle_key.Length != 32)
            {
                return -2;
            }

            // The branches match with IsAssignableFrom, so a type deriving from more than one of
            // these command classes takes the first branch that fits. Reordering the branches
            // changes which layout is written.
            if (typeof(TimerAndCounters.XLightTimerCmd).IsAssignableFrom(tcdata.GetType()))
            {
                // 24 bytes matches TIMER_DATA_LEN: an 8-byte mask followed by four 32-bit fields
                // at offsets 8, 12, 16 and 20, all little-endian.
                cmd = new byte[24];
                TimerAndCounters.XLightTimerCmd data = (TimerAndCounters.XLightTimerCmd)tcdata;
                Utils.uti_lten64_write(cmd, TIMER_FUNCTION_TO_LOCK_MASK_ADDR, data.functions_to_lock_mask);
                Utils.uti_lten32_write(cmd, TIMER_TIMER_VALUE_MINUTES, data.timer_value_minutes);
                Utils.uti_lten32_write(cmd, TIMER_IDLE_TIME_MINUTES, data.idle_time_minutes);
                Utils.uti_lten32_write(cmd, TIMER_CMD_COUNTER, data.cmd_counter);
                Utils.uti_lten32_write(cmd, TIMER_SERIAL_NUMBER, data.serial_number);

                // The encrypted output buffers are fixed: 44 bytes for timer and timer-add
                // commands, 60 for counter commands.
                enc_cmd = new byte[XLT_GENERATE_TIMER_SETTINGS_CMD_ENC_SIZE];
                cmd_type = XLT_TC_WRITE_TIMER_CMD;
            }
            else if (typeof(TimerAndCounters.XLightCounterCmd).IsAssignableFrom(tcdata.GetType()))
            {
                // 32 bytes: two 8-byte masks, then the id, value, command counter and serial
                // number at offsets 16, 20, 24 and 28.
                cmd = new byte[COUNTER_DATA_LEN];
                TimerAndCounters.XLightCounterCmd data = (TimerAndCounters.XLightCounterCmd)tcdata;
                Utils.uti_lten64_write(cmd, COUNTER_TRIGGER_FUNCTION_MASK_ADDR, data.trigger_functions_mask);
                Utils.uti_lten64_write(cmd, COUNTER_FUNCTION_TO_LOCK_MASK_ADDR, data.functions_to_lock_mask);
                Utils.uti_lten32_write(cmd, COUNTER_COUNTER_ID_ADDR, data.counter_id);
                Utils.uti_lten32_write(cmd, COUNTER_COUNTER_VALUE_ADDR, data.counter_value);
                Utils.uti_lten32_write(cmd, COUNTER_CMD_COUNTER_ADDR, data.cmd_counter);
                Utils.uti_lten32_write(cmd, COUNTER_SERIAL_NUMBER_ADDR, data.serial_number);

                enc_cmd = new byte[XLT_GENERATE_COUNTER_SETTINGS_CMD_ENC_SIZE];
                cmd_type = XLT_TC_WRITE_COUNTER_CMD;
            }
            else if (typeof(TimerAndCounters.XLightTimerAddValueCmd).IsAssignableFrom(tcdata.GetType()))
            {
                // 12 bytes: minutes to add, command counter and serial number, each a 32-bit
                // little-endian value.
                cmd = new byte[TIMER_ADD_CMD_LEN];
                TimerAndCounters.XLightTimerAddValueCmd data = (TimerAndCounters.XLightTimerAddValueCmd)tcdata;
                Utils.uti_lten32_write(cmd, TIMER_ADD_CMD_TIMER_VALUE_MINUTES_TO_ADD_ADDR, data.timer_value_minutes_to_add);
                Utils.uti_lten32_write(cmd, TIMER_ADD_CMD_CMD_COUNTER_ADDR, data.cmd_counter);
                Utils.uti_lten32_write(cmd, TIMER_ADD_CMD_SERIAL_NUMBER_ADDR, data.serial_number);

                enc_cmd = new byte[XLT_GENERATE_TIMER_ADD_SETTINGS_CMD_ENC_SIZE];
                cmd_type = XLT_TC_ADD_TIMER_VALUE_CMD;
            }
            else
            {
                return -2;
            }

            GCHandle gch_cmd = GCHandle.Alloc(cmd, GCHandleType.Pinned);
            IntPtr p_cmd = gch_cmd.AddrOfPinnedObject();

            GCHandle gch_dongle_key = GCHandle.Alloc(dongle_key, GCHandleType.Pinned);
            IntPtr p_dkey = gch_dongle_key.AddrOfPinnedObject();

            GCHandle gch_enc_cmd = GCHandle.Alloc(enc_cmd, GCHandleType.Pinned);
            IntPtr p_enc_cmd = gch_enc_cmd.AddrOfPinnedObject();

            GCHandle gch_new_cmd_size = GCHandle.Alloc(new_cmd_size, GCHandleType.Pinned);
            IntPtr p_new_cmd_size = gch_new_cmd_size.AddrOfPinnedObject();

            // cmd_type only chooses the native entry point. The final else can only be the
            // add-timer case, because every other type has already returned -2.
            if (cmd_type == XLT_TC_WRITE_TIMER_CMD)
            {
                ret = NativeCall.m_xlt_generate_timer_settings(p_cmd, p_dkey, p_enc_cmd, (uint)enc_cmd.Length, p_new_cmd_size);
            }
            else if (cmd_type == XLT_TC_WRITE_COUNTER_CMD)
            {
                ret = NativeCall.m_xlt_generate_counter_settings(p_cmd, p_dkey, p_enc_cmd, (uint)enc_cmd.Length, p_new_cmd_size);
            }
            else //timer add command
            {
                ret = NativeCall.m_xlt_generate_timer_add_settings(p_cmd, p_dkey, p_enc_cmd, (uint)enc_cmd.Length, p_new_cmd_size);
            }

            gch_cmd.Free();
            gch_dongle_key.Free();
            gch_enc_cmd.Free();
            gch_new_cmd_size.Free();

            return ret;
        }

        /// <summary>
        /// This function applies an encrypted timer and counters command to the device. It works the same for timer and counters. <br/>
        /// Encrypted timer and counters command buffers length is 44 and 60 accordingly.  <br/>
        /// When the command is successfully applied the readback functions return the encrypted command as is (44 and 60 bytes accordingly). <br/>
        /// This function wraps the <code> xnd_enc_apply_timer_counter() </code> function.
        /// </summary>
        /// <param name="device">device id (index starts from 0)</param>
        /// <param name="enc_cmd">encrypted timer or counters command buffer</param>
        /// <returns>0 on successful operation, otherwise an error code</returns>
        public static int enc_apply_timer_counter(uint device, byte[] enc_cmd)
        {
            if (!NativeCall.IsRefValid())
            {
                return -99;
            }

            //
            // basic check
            //
            if (enc_cmd == null)
            {
                return -2;
            }

            GCHandle gch_enc_cmd = GCHandle.Alloc(enc_cmd, GCHandleType.Pinned);
            IntPtr p_enc_cmd = gch_enc_cmd.AddrOfPinnedObject();

            // The buffer length is passed as given. The native side tells 44-byte timer commands
            // and 60-byte counter commands apart by this size.
            int ret = NativeCall.m_xlt_enc_apply_timer_counter(device, p_enc_cmd, (uint)enc_cmd.Length);

            gch_enc_cmd.Free();

            return ret;
        }

        /// <summary>
        /// This function provides an encrypted representation of a dongle's current counters data. <br/>
        /// After successful read it should contain return value of 0 and the status should be XLT_TC_READ_COUNTERS_DATA. <br/>
        /// This function wraps the <code> xnd_enc_read_counters() </code> function. <br/>
        /// </summary>
        /// <param name="device">device id (index starts from 0)</param>
        /// <param name="enc_data">encrypted counters data buffer</param>
        /// <returns>0 on successful operation, otherwise an error code</returns>
        public static int enc_read_counters(uint device, out byte[] enc_data)
        {
            if (!NativeCall.IsRefValid())
            {
                enc_data = null;
                return -99;
            }

            // The encrypted readback sizes are fixed: 156 bytes for counters and 44 for the timer.
            // The size reported by the native side is not returned to the caller.
            enc_data = new byte[XLT_ENC_READ_COUNTERS_DATA_SIZE];
            uint[] enc_data_size = new uint[1];

            GCHandle gch_enc_data = GCHandle.Alloc(enc_data, GCHandleType.Pinned);
            IntPtr p_enc_data = gch_enc_data.AddrOfPinnedObject();

            GCHandle gch_enc_data_size = GCHandle.Alloc(enc_data_size, GCHandleType.Pinned);
            IntPtr p_enc_data_size = gch_enc_data_size.AddrOfPinnedObject();

            int ret = NativeCall.m_xlt_enc_read_counters(device, p_enc_data, (uint)enc_data.Length, p_enc_data_size);

            gch_enc_data.Free();
            gch_enc_data_size.Free();

            return ret;
        }

        /// <summary>
        /// This function provides an encrypted representation of a dongle's current timer data. <br/>
        /// After successful read it should contain return value of 0 and the status should be XLT_TC_READ_TIMER_DATA. <br/>
        /// This function wraps the <code> xnd_enc_read_timer() </code> function. <br/>
        /// </summary>
        /// <param name="device">device id (index starts from 0)</param>
        /// <param name="enc_data">encrypted timer data buffer</param>
        /// <returns>0 on successful operation, otherwise an error code</returns>
        public static int enc_read_timer(uint device, out byte[] enc_data)
        {
            if (!NativeCall.IsRefValid())
            {
                enc_data = null;
                return -99;
            }

            enc_data = new byte[XLT_ENC_READ_TIMER_DATA_SIZE];
            uint[] enc_data_size = new uint[1];

            GCHandle gch_enc_data = GCHandle.Alloc(enc_data, GCHandleType.Pinned);
            IntPtr p_enc_data = gch_enc_data.AddrOfPinnedObject();

            GCHandle gch_enc_data_size = GCHandle.Alloc(enc_data_size, GCHandleType.Pinned);
            IntPtr p_enc_data_size = gch_enc_data_size.AddrOfPinnedObject();

            int ret = NativeCall.m_xlt_enc_read_timer(device, p_enc_data, (uint)enc_data.Length, p_enc_data_size);

            gch_enc_data.Free();
            gch_enc_data_size.Free();

            return ret;
        }

        /// <summary>
        /// This function decrypt the encrypted timer and counters data fetched from the device to its plain structure form.
        /// </summary>
        /// <param name="enc_data">encrypted representation of a dongle's current timer or counters data</param>
        /// <param name="dongle_key">32-byte device key</param>
        /// <param name="retrieved_data">the retrieved information</param>
        /// <returns>0 on successful operation, otherwise an error code</returns>
        public static int timer_counters_retrieve(byte[] enc_data, byte[] dongle_key, out TimerAndCounters.XLightTimerCounterInfo retrieved_data)
        {
            retrieved_data = null;

            if (!NativeCall.IsRefValid())
            {
                return -99;
            }

            if (enc_data == null || dongle_key == null || dongle_key.Length != 32)
            {
                return -2;
            }

            int ret;
            // The plain result always fills a 136-byte generic structure, whichever type the
            // native side decodes.
            byte[] data = new byte[GENERIC_TC_LEN];

            GCHandle gch_enc_data = GCHandle.Alloc(enc_data, GCHandleType.Pinned);
            IntPtr p_enc_data = gch_enc_data.AddrOfPinnedObject();

            GCHandle gch_dongle_key = GCHandle.Alloc(dongle_key, GCHandleType.Pinned);
            IntPtr p_dongle_key = gch_dongle_key.AddrOfPinnedObject();

            GCHandle gch_data = GCHandle.Alloc(data, GCHandleType.Pinned);
            IntPtr p_data = gch_data.AddrOfPinnedObject();

            ret = NativeCall.m_xlt_timer_counters_retrieve(p_enc_data, (uint)enc_data.Length, p_dongle_key, p_data);

            gch_enc_data.Free();
            gch_dongle_key.Free();
            gch_data.Free();

            if (ret != 0)
            {
                return ret;
            }

            // The first 32-bit field is the command type. The matching structure starts at byte
            // offset GENERIC_TC_TC (8). An unknown type leaves retrieved_data null and returns -2,
            // even though decryption succeeded.
            switch (Utils.uti_lten32_read(data, GENERIC_TC_CMD_ADDR))
            {
                case XLT_TC_WRITE_COUNTER_CMD:
                    TimerAndCounters.XLightTCItem t_data = new TimerAndCounters.XLightCounterCmd(Utils.uti_lten64_read(data, GENERIC_TC_TC + COUNTER_TRIGGER_FUNCTION_MASK_ADDR),
                        Utils.uti_lten64_read(data, GENERIC_TC_TC + COUNTER_FUNCTION_TO_LOCK_MASK_ADDR),
                        Utils.uti_lten32_read(data, GENERIC_TC_TC + COUNTER_COUNTER_ID_ADDR),
                        Utils.uti_lten32_read(data, GENERIC_TC_TC + COUNTER_COUNTER_VALUE_ADDR),
                        Utils.uti_lten32_read(data, GENERIC_TC_TC + COUNTER_CMD_COUNTER_ADDR),
                        Utils.uti_lten32_read(data, GENERIC_TC_TC + COUNTER_SERIAL_NUMBER_ADDR));
                    retrieved_data = new TimerAndCounters.XLightTimerCounterInfo(t_data);
                    break;
                case XLT_TC_WRITE_TIMER_CMD:
                    t_data = new TimerAndCounters.XLightTimerCmd(Utils.uti_lten64_read(data, GENERIC_TC_TC + TIMER_FUNCTION_TO_LOCK_MASK_ADDR),
                        Utils.uti_lten32_read(data, GENERIC_TC_TC + TIMER_TIMER_VALUE_MINUTES),
                        Utils.uti_lten32_read(data, GENERIC_TC_TC + TIMER_IDLE_TIME_MINUTES),
                        Utils.uti_lten32_read(data, GENERIC_TC_TC + TIMER_CMD_COUNTER),
                        Utils.uti_lten32_read(data, GENERIC_TC_TC + TIMER_SERIAL_NUMBER));
                    retrieved_data = new TimerAndCounters.XLightTimerCounterInfo(t_data);
                    break;
                case XLT_TC_ADD_TIMER_VALUE_CMD:
                    t_data = new TimerAndCounters.XLightTimerAddValueCmd(Utils.uti_lten32_read(data, GENERIC_TC_TC + TIMER_ADD_CMD_TIMER_VALUE_MINUTES_TO_ADD_ADDR),
                        Utils.uti_lten32_read(data, GENERIC_TC_TC + TIMER_ADD_CMD_CMD_COUNTER_ADDR),
                        Utils.uti_lten32_read(data, GENERIC_TC_TC + TIMER_ADD_CMD_SERIAL_NUMBER_ADDR));
                    retrieved_data = new TimerAndCounters.XLightTimerCounterInfo(t_data);
                    break;
                case XLT_TC_READ_COUNTERS_DATA:
                    TimerAndCounters.XLightTCItem[] t_data_arr = new TimerAndCounters.XLightTCItem[XLT_COUNTERS_NUM];
                    for (uint i = 0; i < XLT_COUNTERS_NUM; i++)
                    {
                        // The four counters sit back to back with a stride of 32 bytes, which
                        // equals COUNTER_DATA_LEN. For example, the value of counter 2 is at 8 +
                        // 20 + 2*32 = 92. The last counter ends at 8 + 4*32 = 136, which is
                        // GENERIC_TC_LEN, so the buffer fits exactly.
                        t_data = new TimerAndCounters.XLightCounterData(Utils.uti_lten64_read(data, (int)(GENERIC_TC_TC + COUNTER_TRIGGER_FUNCTION_MASK_ADDR + i * 32)),
                            Utils.uti_lten64_read(data, (int)(GENERIC_TC_TC + COUNTER_FUNCTION_TO_LOCK_MASK_ADDR + i * 32)),
                            Utils.uti_lten32_read(data, (int)(GENERIC_TC_TC + COUNTER_COUNTER_ID_ADDR + i * 32)),
                            Utils.uti_lten32_read(data, (int)(GENERIC_TC_TC + COUNTER_COUNTER_VALUE_ADDR + i * 32)),
                            Utils.uti_lten32_read(data, (int)(GENERIC_TC_TC + COUNTER_CMD_COUNTER_ADDR + i * 32)),
                            Utils.uti_lten32_read(data, (int)(GENERIC_TC_TC + COUNTER_SERIAL_NUMBER_ADDR + i * 32)));
                        t_data_arr[i] = t_data;
                    }
                    retrieved_data = new TimerAndCounters.XLightTimerCounterInfo(t_data_arr);
                    break;
                case XLT_TC_READ_TIMER_DATA:
                    t_data = new TimerAndCounters.XLightTimerData(Utils.uti_lten64_read(data, GENERIC_TC_TC + TIMER_FUNCTION_TO_LOCK_MASK_ADDR),
                        Utils.uti_lten32_read(data, GENERIC_TC_TC + TIMER_TIMER_VALUE_MINUTES),
                        Utils.uti_lten32_read(data, GENERIC_TC_TC + TIMER_IDLE_TIME_MINUTES),
                        Utils.uti_lten32_read(data, GENERIC_TC_TC + TIMER_CMD_COUNTER),
                        Utils.uti_lten32_read(data, GENERIC_TC_TC + TIMER_SERIAL_NUMBER));
                    retrieved_data = new TimerAndCounters.XLightTimerCounterInfo(t_data);
                    break;
                default:
                    ret = -2;
                    break;
            }

            return ret;
        }

        /// <summary>
        /// This function provides an encrypted representation of a dongle's current state. <br/>
        /// After successful read it should contain return value of 0 and the status should be XLT_DATE_TYPE_DATA. <br/>
        /// This function wraps the <code>xnd_enc_read_date() </code> function. <br/>
        /// </summary>
        /// <param name="device">device id (index starts from 0)</param>
        /// <param name="enc_data">encrypted data buffer</param>
        /// <returns>0 on successful operation, otherwise an error code</returns>
        public static int enc_read_date(uint device, out byte[] enc_data)
        {
            if (!NativeCall.IsRefValid())
            {
                enc_data = null;
                return -99;
            }

            enc_data = new byte[XLT_DATE_READ_ENC_DATA_SIZE];
            uint[] enc_data_size = new uint[1];

            GCHandle gch_enc_data = GCHandle.Alloc(enc_data, GCHandleType.Pinned);
            IntPtr p_enc_data = gch_enc_data.AddrOfPinnedObject();

            GCHandle gch_enc_data_size = GCHandle.Alloc(enc_data_size, GCHandleType.Pinned);
            IntPtr p_enc_data_size = gch_enc_data_size.AddrOfPinnedObject();

            int ret = NativeCall.m_xlt_enc_read_date(device, p_enc_data, (uint)enc_data.Length, p_enc_data_size);

            gch_enc_data.Free();
            gch_enc_data_size.Free();

            return ret;
        }

        /// <summary>
        /// This function provides access to an unencrypted representation of a dongle's current state.
        /// </summary>
        /// <param name="device">device id (index starts from 0)</param>
        /// <param name="date_data">the retrieved information</param>
        /// <returns>0 on successful operation, otherwise an error code</returns>
        public static int read_date(uint device, out Date.XLightDateData date_data)
        {
            date_data = null;

            if (!NativeCall.IsRefValid())
            {
                return -99;
            }

            int ret;
            // A 68-byte plain date structure. Each field is read at its XLT_DATE_DATA_* offset
            // with no generic header in front.
            byte[] data = new byte[XLT_DATE_DATA_STRUCT_SIZE];

            GCHandle gch_data = GCHandle.Alloc(data, GCHandleType.Pinned);
            IntPtr p_data = gch_data.AddrOfPinnedObject();

            ret = NativeCall.m_xlt_read_date(device, p_data);

            gch_data.Free();

            if (ret != 0)
            {
                return ret;
            }

            date_data = new Date.XLightDateData(Utils.uti_lten64_read(data, XLT_DATE_DATA_FUNCTIONS_TO_LOCK_MASK_ADDR),
                Utils.uti_lten32_read(data, XLT_DATE_DATA_EXPIRATION_TIME_ADDR),
                Utils.uti_lten32_read(data, XLT_DATE_DATA_DEVICE_TIME_ADDR),
                Utils.uti_lten32_read(data, XLT_DATE_DATA_MAX_TIME_BETWEEN_UPDATES_ADDR),
                Utils.uti_lten32_read(data, XLT_DATE_DATA_MAX_TIME_BETWEEN_SIGNED_UPDATES_ADDR),
                Utils.uti_lten32_read(data, XLT_DATE_DATA_NEXT_SIGNED_UPDATE_TIME_ADDR),
                Utils.uti_lten32_read(data, XLT_DATE_DATA_CHALLENGE_EXPIRATION_TIME_ADDR),
                Utils.uti_lten32_read(data, XLT_DATE_DATA_MAX_UPDATE_DATE_ERROR_ADDR),
                Utils.uti_lten32_read(data, XLT_DATE_DATA_UPDATE_DATE_ERROR_ADDR),
                Utils.uti_lten32_read(data, XLT_DATE_DATA_MAX_MISSING_UPDATE_DATE_ERROR_ADDR),
                Utils.uti_lten32_read(data, XLT_DATE_DATA_MISSING_UPDATE_DATE_ERROR_ADDR),
                Utils.uti_lten32_read(data, XLT_DATE_DATA_MAX_MISSING_UPDATE_SIGNED_DATE_ERROR_ADDR),
                Utils.uti_lten32_read(data, XLT_DATE_DATA_MISSING_UPDATE_SIGNED_DATE_ERROR_ADDR),
                Utils.uti_lten32_read(data, XLT_DATE_DATA_STOP_REASON_ADDR),
                Utils.uti_lten32_read(data, XLT_DATE_DATA_CMD_COUNTER_ADDR),
                Utils.uti_lten32_read(data, XLT_DATE_DATA_SERIAL_NUMBER_ADDR));

            return ret;
        }

        /// <summary>
        /// This function set the date to device date. <br/>
        /// </summary>
        /// <param name="device">device id (index starts from 0)</param>
        /// <param name="time">the time in seconds since January 1st 1970</param>
        /// <returns>0 on successful operation, otherwise an error code</returns>
        public static int set_date(uint device, uint time)
        {
            if (!NativeCall.IsRefValid())
            {
                return -99;
            }

            int ret = NativeCall.m_xlt_set_date(device, time);

            return ret;
        }

        /// <summary>
        /// This function gets an encrypted challenge. It is used for managing
        /// functionalities using server infrastructure in case of using internet connection.
        /// </summary>
        /// <param name="device">device id (index starts from 0)</param>
        /// <param name="enc_challenge">encrypted challenge buffer</param>
        /// <returns>0 on successful operation, otherwise an error code</returns>
        public static int date_get_challenge(uint device, out byte[] enc_challenge)
        {
            if (!NativeCall.IsRefValid())
            {
                enc_challenge = null;
                return -99;
            }


            // The encrypted challenge is always 44 bytes. Pass it to date_enc_retrieve to get the
            // 16-byte challenge that generate_signed_date_cmd needs.
            enc_challenge = new byte[XLT_DATE_ENC_CHALLENGE_SIZE];
            uint[] enc_data_size = new uint[1];

            GCHandle gch_enc_challenge = GCHandle.Alloc(enc_challenge, GCHandleType.Pinned);
            IntPtr p_enc_challenge = gch_enc_challenge.AddrOfPinnedObject();

            GCHandle gch_enc_data_size = GCHandle.Alloc(enc_data_size, GCHandleType.Pinned);
            IntPtr p_enc_data_size = gch_enc_data_size.AddrOfPinnedObject();

            int ret = NativeCall.m_xlt_date_get_challenge(device, p_enc_challenge, (uint)enc_challenge.Length, p_enc_data_size);

            gch_enc_challenge.Free();
            gch_enc_data_size.Free();

            return ret;
        }

        /// <summary>
        /// This function generates an encrypted date expiration command.
        /// </summary>
        /// <param name="cmd">a date expiration command</param>
        /// <param name="dongle_key">32-byte device key</param>
        /// <param name="enc_cmd">encrypted date expiration command buffer</param>
        /// <returns>0 on successful operation, otherwise an error code</returns>
        public static int generate_date_expiration_cmd(Date.XLightDateSetExpirationCmd cmd, byte[] dongle_key, out byte[] enc_cmd)
        {
            enc_cmd = null;

            if (!NativeCall.IsRefValid())
            {
                return -99;
            }

            if (cmd == null || dongle_key == null || dongle_key.Length != 32)
            {
                return -2;
            }

            uint[] new_cmd_size = new uint[1];
            // The encrypted expiration command is 76 bytes, built from the 48-byte plain layout
            // below.
            enc_cmd = new byte[XLT_DATE_ENC_EXP_CMD_SIZE];

            byte[] data = new byte[XLT_DATE_SET_EXPIRATION_CMD_STRUCT_SIZE];

            // The mask is 64 bits at offset 0. Offsets 8 to 44 each hold one 32-bit little-endian
            // field in the order the constants list them.
            Utils.uti_lten64_write(data, XLT_DATE_SET_EXPIRATION_CMD_FUNCTIONS_TO_LOCK_MASK_ADDR, cmd.functions_to_lock_mask);
            Utils.uti_lten32_write(data, XLT_DATE_SET_EXPIRATION_CMD_EXPIRATION_TIME_ADDR, cmd.expiration_time);
            Utils.uti_lten32_write(data, XLT_DATE_SET_EXPIRATION_CMD_CURRENT_TIME_ADDR, cmd.current_time);
            Utils.uti_lten32_write(data, XLT_DATE_SET_EXPIRATION_CMD_MAX_TIME_BETWEEN_UPDATES_ADDR, cmd.max_time_between_updates);
            Utils.uti_lten32_write(data, XLT_DATE_SET_EXPIRATION_CMD_MAX_TIME_BETWEEN_SIGNED_UPDATES_ADDR, cmd.max_time_between_signed_updates);
            Utils.uti_lten32_write(data, XLT_DATE_SET_EXPIRATION_CMD_CHALLENGE_EXPIRATION_TIME_ADDR, cmd.challenge_expiration_time);
            Utils.uti_lten32_write(data, XLT_DATE_SET_EXPIRATION_CMD_MAX_UPDATE_DATE_ERROR_ADDR, cmd.max_update_date_error);
            Utils.uti_lten32_write(data, XLT_DATE_SET_EXPIRATION_CMD_MAX_MISSING_UPDATE_DATE_ERROR_ADDR, cmd.max_missing_update_date_error);
            Utils.uti_lten32_write(data, XLT_DATE_SET_EXPIRATION_CMD_MAX_MISSING_UPDATE_SIGNED_DATE_ERROR_ADDR, cmd.max_missing_update_signed_date_error);
            Utils.uti_lten32_write(data, XLT_DATE_SET_EXPIRATION_CMD_CMD_COUNTER_ADDR, cmd.cmd_counter);
            Utils.uti_lten32_write(data, XLT_DATE_SET_EXPIRATION_CMD_SERIAL_NUMBER_ADDR, cmd.serial_number);

            GCHandle gch_enc_cmd = GCHandle.Alloc(enc_cmd, GCHandleType.Pinned);
            IntPtr p_enc_cmd = gch_enc_cmd.AddrOfPinnedObject();

            GCHandle gch_data = GCHandle.Alloc(data, GCHandleType.Pinned);
            IntPtr p_data = gch_data.AddrOfPinnedObject();

            GCHandle gch_dongle_key = GCHandle.Alloc(dongle_key, GCHandleType.Pinned);
            IntPtr p_dkey = gch_dongle_key.AddrOfPinnedObject();

            GCHandle gch_new_cmd_size = GCHandle.Alloc(new_cmd_size, GCHandleType.Pinned);
            IntPtr p_new_cmd_size = gch_new_cmd_size.AddrOfPinnedObject();

            int ret = NativeCall.m_xlt_generate_date_expiration_cmd(p_data, p_dkey, p_enc_cmd, (uint)enc_cmd.Length, p_new_cmd_size);

            gch_enc_cmd.Free();
            gch_data.Free();
            gch_dongle_key.Free();
            gch_new_cmd_size.Free();

            return ret;
        }

        /// <summary>
        /// This function generates an encrypted signed command
        /// </summary>
        /// <param name="time">time in seconds since January 1st 1970</param>
        /// <param name="challenge">16-byte challenge (which can be fetched with an additional function)</param>
        /// <param name="dongle_key">32-byte device key</param>
        /// <param name="enc_cmd">encrypted signed command buffer</param>
        /// <returns>0 on successful operation, otherwise an error code</returns>
        public static int generate_signed_date_cmd(uint time, byte[] challenge, byte[] dongle_key, out byte[] enc_cmd)
        {
            enc_cmd = null;

            if (!NativeCall.IsRefValid())
            {
                return -99;
            }

            // The challenge must be exactly 16 bytes and the key exactly 32 bytes. The signed
            // command output is 44 bytes.
            if (challenge == null || challenge.Length != 16 || dongle_key == null || dongle_key.Length != 32)
            {
                return -2;
            }

            uint[] new_cmd_size = new uint[1];
            enc_cmd = new byte[XLT_DATE_SIG_UPD_CMD_SIZE];

            GCHandle gch_enc_cmd = GCHandle.Alloc(enc_cmd, GCHandleType.Pinned);
            IntPtr p_enc_cmd = gch_enc_cmd.AddrOfPinnedObject();

            GCHandle gch_challenge = GCHandle.Alloc(challenge, GCHandleType.Pinned);
            IntPtr p_challenge = gch_challenge.AddrOfPinnedObject();

            GCHandle gch_dongle_key = GCHandle.Alloc(dongle_key, GCHandleType.Pinned);
            IntPtr p_dkey = gch_dongle_key.AddrOfPinnedObject();

            GCHandle gch_new_cmd_size = GCHandle.Alloc(new_cmd_size, GCHandleType.Pinned);
            IntPtr p_new_cmd_size = gch_new_cmd_size.AddrOfPinnedObject();

            int ret = NativeCall.m_xlt_generate_signed_date_cmd(time, p_challenge, (uint)challenge.Length, p_dkey, p_enc_cmd, (uint)enc_cmd.Length, p_new_cmd_size);

            gch_enc_cmd.Free();
            gch_challenge.Free();
            gch_dongle_key.Free();
            gch_new_cmd_size.Free();

            return ret;
        }

        /// <summary>
        /// This function applies an encrypted date command to the device. It works the same for signed and expiration date. <br/>
        /// Encrypted signed date command and encrypted exp date commands are 40 and 76 bytes accordingly.   <br/>
        /// This function wraps the <code> xnd_apply_date_enc_cmd() </code> function. <br/>
        /// </summary>
        /// <param name="device">device id (index starts from 0)</param>
        /// <param name="enc_cmd">encrypted timer or counters command buffer</param>
        /// <returns>0 on successful operation, otherwise an error code</returns>
        public static int apply_date_enc_cmd(uint device, byte[] enc_cmd)
        {
            if (!NativeCall.IsRefValid())
            {
                return -99;
            }

            //
            // basic check
            //
            if (enc_cmd == null)
            {
                return -2;
            }

            GCHandle gch_enc_cmd = GCHandle.Alloc(enc_cmd, GCHandleType.Pinned);
            IntPtr p_enc_cmd = gch_enc_cmd.AddrOfPinnedObject();

            // The length tells the native side which of the two date command kinds it has been
            // given.
            int ret = NativeCall.m_xlt_apply_date_enc_cmd(device, p_enc_cmd, (uint)enc_cmd.Length);

            gch_enc_cmd.Free();

            return ret;
        }

        /// <summary>
        /// This function decrypt the encrypted date data fetched from the device to its plain structure form.
        /// </summary>
        /// <param name="enc_data">encrypted representation of a dongle's current date data</param>
        /// <param name="dongle_key">32-byte device key</param>
        /// <param name="retrieved_data">plain structure format of the retrieved data</param>
        /// <returns>0 on successful operation, otherwise an error code</returns>
        public static int date_enc_retrieve(byte[] enc_data, byte[] dongle_key, out Date.XLightDateInfo retrieved_data)
        {
            retrieved_data = null;

            if (!NativeCall.IsRefValid())
            {
                return -99;
            }

            if (enc_data == null || dongle_key == null || dongle_key.Length != 32)
            {
                return -2;
            }

            int ret;
            // The decrypted output is the 80-byte generic date structure: an 8-byte header, then
            // up to 72 bytes of typed data.
            byte[] data = new byte[XLT_DATE_INFO_STRUCT_SIZE];

            GCHandle gch_enc_data = GCHandle.Alloc(enc_data, GCHandleType.Pinned);
            IntPtr p_enc_data = gch_enc_data.AddrOfPinnedObject();

            GCHandle gch_dongle_key = GCHandle.Alloc(dongle_key, GCHandleType.Pinned);
            IntPtr p_dongle_key = gch_dongle_key.AddrOfPinnedObject();

            GCHandle gch_data = GCHandle.Alloc(data, GCHandleType.Pinned);
            IntPtr p_data = gch_data.AddrOfPinnedObject();

            ret = NativeCall.m_xlt_date_enc_retrieve(p_enc_data, (uint)enc_data.Length, p_dongle_key, p_data);

            gch_enc_data.Free();
            gch_dongle_key.Free();
            gch_data.Free();

            if (ret != 0)
            {
                return ret;
            }

            // The first 32-bit field names the date structure type, and its body starts at
            // XLT_DATE_INFO_D (8). An unknown type returns -2 and leaves retrieved_data null.
            switch (Utils.uti_lten32_read(data, XLT_DATE_INFO_TYPE_ADDR))
            {
                case XLT_DATE_TYPE_SET_EXPIRATION_CMD:
                    Date.XLightDateItem t_data = new Date.XLightDateSetExpirationCmd(Utils.uti_lten64_read(data, (XLT_DATE_INFO_D + XLT_DATE_SET_EXPIRATION_CMD_FUNCTIONS_TO_LOCK_MASK_ADDR)),
                        Utils.uti_lten32_read(data, (XLT_DATE_INFO_D + XLT_DATE_SET_EXPIRATION_CMD_EXPIRATION_TIME_ADDR)),
                        Utils.uti_lten32_read(data, (XLT_DATE_INFO_D + XLT_DATE_SET_EXPIRATION_CMD_CURRENT_TIME_ADDR)),
                        Utils.uti_lten32_read(data, (XLT_DATE_INFO_D + XLT_DATE_SET_EXPIRATION_CMD_MAX_TIME_BETWEEN_UPDATES_ADDR)),
                        Utils.uti_lten32_read(data, (XLT_DATE_INFO_D + XLT_DATE_SET_EXPIRATION_CMD_MAX_TIME_BETWEEN_SIGNED_UPDATES_ADDR)),
                        Utils.uti_lten32_read(data, (XLT_DATE_INFO_D + XLT_DATE_SET_EXPIRATION_CMD_CHALLENGE_EXPIRATION_TIME_ADDR)),
                        Utils.uti_lten32_read(data, (XLT_DATE_INFO_D + XLT_DATE_SET_EXPIRATION_CMD_MAX_UPDATE_DATE_ERROR_ADDR)),
                        Utils.uti_lten32_read(data, (XLT_DATE_INFO_D + XLT_DATE_SET_EXPIRATION_CMD_MAX_MISSING_UPDATE_DATE_ERROR_ADDR)),
                        Utils.uti_lten32_read(data, (XLT_DATE_INFO_D + XLT_DATE_SET_EXPIRATION_CMD_MAX_MISSING_UPDATE_SIGNED_DATE_ERROR_ADDR)),
                        Utils.uti_lten32_read(data, (XLT_DATE_INFO_D + XLT_DATE_SET_EXPIRATION_CMD_CMD_COUNTER_ADDR)),
                        Utils.uti_lten32_read(data, (XLT_DATE_INFO_D + XLT_DATE_SET_EXPIRATION_CMD_SERIAL_NUMBER_ADDR)));
                    retrieved_data = new Date.XLightDateInfo(t_data);
                    break;
                case XLT_DATE_TYPE_SIGNED_DATE_CMD:
                    // The 16-byte challenge is copied from offset 8 (XLT_DATE_INFO_D + 0).
                    byte[] challenge = new byte[16];
                    Array.Copy(data, (XLT_DATE_INFO_D + XLT_DATE_SIGNED_CMD_CHALLENGE_ADDR), challenge, 0, challenge.Length);
                    t_data = new Date.XLightDateSignedDateCmd(challenge, Utils.uti_lten32_read(data, XLT_DATE_INFO_D + XLT_DATE_SIGNED_CMD_TIME_ADDR));
                    retrieved_data = new Date.XLightDateInfo(t_data);
                    break;
                case XLT_DATE_TYPE_DATA:
                    t_data = new Date.XLightDateData(Utils.uti_lten64_read(data, (XLT_DATE_INFO_D + XLT_DATE_DATA_FUNCTIONS_TO_LOCK_MASK_ADDR)),
                        Utils.uti_lten32_read(data, (XLT_DATE_INFO_D + XLT_DATE_DATA_EXPIRATION_TIME_ADDR)),
                        Utils.uti_lten32_read(data, (XLT_DATE_INFO_D + XLT_DATE_DATA_DEVICE_TIME_ADDR)),
                        Utils.uti_lten32_read(data, (XLT_DATE_INFO_D + XLT_DATE_DATA_MAX_TIME_BETWEEN_UPDATES_ADDR)),
                        Utils.uti_lten32_read(data, (XLT_DATE_INFO_D + XLT_DATE_DATA_MAX_TIME_BETWEEN_SIGNED_UPDATES_ADDR)),
                        Utils.uti_lten32_read(data, (XLT_DATE_INFO_D + XLT_DATE_DATA_NEXT_SIGNED_UPDATE_TIME_ADDR)),
                        Utils.uti_lten32_read(data, (XLT_DATE_INFO_D + XLT_DATE_DATA_CHALLENGE_EXPIRATION_TIME_ADDR)),
                        Utils.uti_lten32_read(data, (XLT_DATE_INFO_D + XLT_DATE_DATA_MAX_UPDATE_DATE_ERROR_ADDR)),
                        Utils.uti_lten32_read(data, (XLT_DATE_INFO_D + XLT_DATE_DATA_UPDATE_DATE_ERROR_ADDR)),
                        Utils.uti_lten32_read(data, (XLT_DATE_INFO_D + XLT_DATE_DATA_MAX_MISSING_UPDATE_DATE_ERROR_ADDR)),
                        Utils.uti_lten32_read(data, (XLT_DATE_INFO_D + XLT_DATE_DATA_MISSING_UPDATE_DATE_ERROR_ADDR)),
                        Utils.uti_lten32_read(data, (XLT_DATE_INFO_D + XLT_DATE_DATA_MAX_MISSING_UPDATE_SIGNED_DATE_ERROR_ADDR)),
                        Utils.uti_lten32_read(data, (XLT_DATE_INFO_D + XLT_DATE_DATA_MISSING_UPDATE_SIGNED_DATE_ERROR_ADDR)),
                        Utils.uti_lten32_read(data, (XLT_DATE_INFO_D + XLT_DATE_DATA_STOP_REASON_ADDR)),
                        Utils.uti_lten32_read(data, (XLT_DATE_INFO_D + XLT_DATE_DATA_CMD_COUNTER_ADDR)),
                        Utils.uti_lten32_read(data, (XLT_DATE_INFO_D + XLT_DATE_DATA_SERIAL_NUMBER_ADDR)));
                    retrieved_data = new Date.XLightDateInfo(t_data);
                    break;
                case XLT_DATE_TYPE_CHALLENGE:
                    challenge = new byte[16];
                    // The challenge bytes start at offset 8 + 8 = 16. The serial number and the
                    // reserved word are read from offsets 8 and 12.
                    Array.Copy(data, (XLT_DATE_INFO_D + XLT_DATE_CHALLENGE_CHALLENGE_ADDR), challenge, 0, challenge.Length);
                    t_data = new Date.XLightDateChallenge(Utils.uti_lten32_read(data, (XLT_DATE_INFO_D + XLT_DATE_CHALLENGE_SERIAL_NUMBER_ADDR)),
                        Utils.uti_lten32_read(data, (XLT_DATE_INFO_D + XLT_DATE_CHALLENGE_RESERVED_ADDR)), challenge);
                    retrieved_data = new Date.XLightDateInfo(t_data);
                    break;
                default:
                    ret = -2;
                    break;
            }

            return ret;
        }

        /// <summary>
        /// This function is used for managing functionalities using server infrastructure. <br/>
        /// </summary>
        /// <param name="cmd">site lock managing function type. should be one of the following:
        /// XLT_MANAGE_FUNC_SET_EXPIRATION<br/>
        /// XLT_MANAGE_FUNC_CLEAR<br/>
        /// XLT_MANAGE_FUNC_STATUS<br/>
        /// XLT_MANAGE_FUNC_SIGNED<br/>
        /// XLT_MANAGE_FUNC_GET_CHALLENGE<br/>
        /// XLT_MANAGE_FUNC_GET_LOG_ENTRIES<br/>
        /// XLT_MANAGE_FUNC_SET_BACKDATE<br/>
        /// XLT_MANAGE_FUNC_SET_POWER_DOWN_BACKDATE
        /// </param>
        /// <param name="device">device id (index starts from 0)</param>
        /// <param name="options">manage options<br/>
        /// XLT_MANAGE_OPTIONS_FORCE_DEMO<br/>
        /// XLT_MANAGE_OPTIONS_SAVE_TO_CRL<br/>
        /// XLT_MANAGE_OPTIONS_HIDE_KEY<br/>
        /// XLT_MANAGE_OPTIONS_HIDE_ALL_BUTTONS<br/>
        /// XLT_MANAGE_OPTIONS_HIDE_KEY_PREVIEW<br/>
        /// XLT_MANAGE_OPTIONS_HIDE_WINDOW_TITLE
        /// </param>
        /// <param name="args">
        /// 1. set command<br/>
        /// 2. clear command<br/>
        /// 3. get status<br/>
        /// 4. signed command<br/>
        /// 5. get challenge<br/>
        /// 6. get log entires - a table expressed as string<br/>
        /// 7. set backdate - input backdate days<br/>
        /// 8. set power down backdate - input backdate days
        /// </param>
        /// <param name="label">Select the device that has this label with ‘cmd’ parameter. Typically should always be LID_DEVICE_DEFAULT</param>
        /// <returns>0 on successful operation, otherwise an error code</returns>
        public static int date_manage(uint cmd, uint device, uint options, string args, byte[] label)
        {
            if (!NativeCall.IsRefValid())
            {
                return -99;
            }

            // A default GCHandle reports IsAllocated as false, so only the handles actually
            // created below are freed.
            byte[] t_args = null;
            GCHandle[] gch_args = new GCHandle[2];
            IntPtr p_args = IntPtr.Zero;
            IntPtr p_label = IntPtr.Zero;

            // A null label is allowed and passed as a zero pointer. A non-null label must be at
            // least 64 bytes, and longer ones are accepted.
            if (label != null && label.Length < XLT_DATE_DATA_SERIAL_NUMBER_ADDR)
            {
                return -2;
            }

            if (args != null)
            {
                // args is converted with one byte more than its character count, which leaves room
                // for a terminator. A null args becomes a zero pointer.
                t_args = Utils.StringToByte(args, args.Length + 1);

                gch_args[0] = GCHandle.Alloc(t_args, GCHandleType.Pinned);
                p_args = gch_args[0].AddrOfPinnedObject();
            }

            if (label != null)
            {
                gch_args[1] = GCHandle.Alloc(label, GCHandleType.Pinned);
                p_label = gch_args[1].AddrOfPinnedObject();
            }

            int ret = NativeCall.m_xlt_date_manage(cmd, device, options, p_args, p_label);

            if (gch_args[0].IsAllocated)
            {
                gch_args[0].Free();
            }

            if (gch_args[1].IsAllocated)
            {
                gch_args[1].Free();
            }

            return ret;
        }

        /// <summary>
        /// This function gets num log records
        /// </summary>
        /// <param name="num_entries">number of log entries, the return value of this function</param>
        /// <returns>0 on successful operation, otherwise an error code</returns>
        public static int date_manage_get_num_log_records(out uint num_entries)
        {
            num_entries = 0;

            if (!NativeCall.IsRefValid())
            {
                return -99;
            }

            uint[] my_num_entries = new uint[1];

            GCHandle gch_my_num_entries = GCHandle.Alloc(my_num_entries, GCHandleType.Pinned);
            IntPtr p_my_num_entries = gch_my_num_entries.AddrOfPinnedObject();

            int ret = NativeCall.m_xlt_date_manage_get_num_log_records(p_my_num_entries);

            gch_my_num_entries.Free();

            // The count is copied even when the native call fails, so it may be 0 or stale on a
            // non-zero return.
            num_entries = my_num_entries[0];

            return ret;
        }

        /// <summary>
        /// This function gets log records
        /// </summary>
        /// <param name="starting_index">from where the log entries will be read</param>
        /// <param name="num_entries">how many entries should be read</param>
        /// <param name="date_log">logs, this is the return value of this function</param>
        /// <returns>0 on successful operation, otherwise an error code</returns>
        public static int date_manage_get_log_records(uint starting_index, uint num_entries, out Date.XLightDateLog[] date_log)
        {
            date_log = null;

            if (!NativeCall.IsRefValid())
            {
                return -99;
            }

            // The request is limited to 1 to 100000 entries. At 20 bytes per record, that caps the
            // buffer at 2,000,000 bytes.
            if (num_entries == 0 || num_entries > 100000)
            {
                return -2;
            }

            int ret;
            uint[] my_num_entries = new uint[1];

            GCHandle gch_my_num_entries = GCHandle.Alloc(my_num_entries, GCHandleType.Pinned);
            IntPtr p_my_num_entries = gch_my_num_entries.AddrOfPinnedObject();

            byte[] t_date_log = new byte[XLT_DATE_LOG_STRUCT_SIZE * num_entries];

            GCHandle gch_date_log = GCHandle.Alloc(t_date_log, GCHandleType.Pinned);
            IntPtr p_date_log = gch_date_log.AddrOfPinnedObject();

            ret = NativeCall.m_xlt_date_manage_get_log_records(starting_index, num_entries, p_date_log, p_my_num_entries);

            gch_date_log.Free();
            gch_my_num_entries.Free();

            if (ret != 0)
            {
                return ret;
            }

            // The result array is sized by the number of entries the native side reports, not the
            // number requested. Record i starts at byte 20*i, so record 3 begins at 60.
            date_log = new Date.XLightDateLog[my_num_entries[0]];
            for (int i = 0; i < date_log.Length; i++)
            {
                date_log[i] = new Date.XLightDateLog(Utils.uti_lten32_read(t_date_log, (int)(XLT_DATE_LOG_STRUCT_SIZE * i + XLT_DATE_LOG_TIME_ADDR)),
                    (int)(Utils.uti_lten32_read(t_date_log, (int)(XLT_DATE_LOG_STRUCT_SIZE * i + XLT_DATE_LOG_ACTION_ADDR))),
                    (int)(Utils.uti_lten32_read(t_date_log, (int)(XLT_DATE_LOG_STRUCT_SIZE * i + XLT_DATE_LOG_STATUS_ADDR))),
                    Utils.uti_lten32_read(t_date_log, (int)(XLT_DATE_LOG_STRUCT_SIZE * i + XLT_DATE_LOG_DEVICE_INDEX_ADDR)),
                    Utils.uti_lten32_read(t_date_log, (int)(XLT_DATE_LOG_STRUCT_SIZE * i + XLT_DATE_LOG_LOG_COUNTER_ADDR)));
            }

            return ret;
        }
    }
}
