using System;
using System.Runtime.InteropServices;
using IxleNex.XLight.TimerAndCounters;
using IxleNex.XLight.Date;

namespace IxleNex.XNodus
{
	#region INTERFACES AND CLASSES

	/// <summary>
	/// Data as Key (handle it this way allows for user invisible extensions)
	/// </summary>
	public interface IXNodusKeyData
	{
		/// <summary>
		/// Key type and info type are separate values; GetKeyType is compared against key type
		/// constants such as XNodusKeyDataType.
		/// </summary>
		uint GetKeyType();
		uint GetInfoType();
	}

	/// <summary>Net Data as Address</summary>
	public interface IXNodusNetData
	{
		XND_SOCK_ADDR GetAddr();
	}

	/// <summary>Device Base interface</summary>
	public interface IXNodusDevCtxBase : IDisposable
	{
		// Get device index (index if the device that originated the event, e.g. Watch Dog)
		uint GetDeviceIndex();

		// Open session (this mimics an XLight behavior, on XNodus it is a no-op)
		void SessionOpen();

		// and with security wrapper (this mimics an XLight behavior, on XNodus it is a no-op)
		void SessionOpen(byte[] wrap_key_or_password);
		void SessionOpen(string wrap_key_string);
		void SessionOpen(IXNodusKeyData wrap_key);

		// Close session (this mimics an XLight behavior, on XNodus it is a no-op)
		void SessionClose();

		// Send a keep alive (this mimics an XLight behavior, on XNodus it is a no-op)
		void SessionKeepAlive();

		// Acquire a device instance (this allow multiple access to the same device instance)
		IXNodusDeviceContext Acquire();

		// Get the device type
		uint GetDeviceContextType();

		// Determine if connection is open
		bool IsSessionOpen();

		// Device Modules API
		IXNodusDeviceContext ModuleDeviceContextCreate(uint module_index);
		void ModuleDeviceContextRelease();
		uint ModuleGetIndex();

		// Get X different crypto modules from the device (X is the order of RSA key type)
		byte[] ModuleChallenge(uint key_type, byte[] challenge, uint module);

		// Verify License
		void NeverUseModuleVerify(uint key_type, byte[] key, byte[] challenge, uint module, byte[] verify_buffer);
	}

	/// <summary>Network Data: Binary Blob or Server Name and protocol</summary>
	public interface IXNodusDeviceContextData
	{
		// Add an XNodus device based on IP:PORT, Network encoded key, or user Wrap key
		void AddXNodus(
			string addr_port,
			string xnodus_key_blob,
			string opt_user_data_blob,
			string opt_user_data_wrap_key_string,
			uint opt_keep_alive_sec,
			uint opt_recv_to_msec);

		void AddXNodus(
			IXNodusNetData xnd_net_data,
			string xnodus_key_blob,
			string opt_user_data_blob,
			IXNodusKeyData opt_user_data_wrap_key,
			uint opt_keep_alive_sec);

		void AddXNodus(
			IXNodusNetData xnd_net_data,
			IXNodusKeyData xnodus_key_data,
			XND_USER_NAME opt_user_name,
			IXNodusKeyData opt_user_key_data,
			uint opt_keep_alive_sec);

		void AddXNodus(
			string addr_port,
			string xnodus_key_blob,
			string opt_user_data_blob,
			string opt_user_data_wrap_key_string,
			uint opt_net_protocol,
			uint opt_keep_alive_sec,
			uint opt_recv_to_msec
		);

		// Add an XLight with a password given by the host
		void AddXLight(byte[] password);
	}

	/// <summary>Security Device Context. No Session Open means that the context must be open somewhere else first (important for multithread and multiprocess support on the same device)</summary>
	public interface IXNodusDeviceContext : IXNodusDevCtxBase { }

	/// <summary>XNodus device API</summary>
	public interface IXNodus : IXNodusDevCtxBase
	{
		// Get device info
		XND_INFO GetInfo();

		// Init a virgin device (it will generate a reset device and an intinitialized device)
		void InitDevice(byte[] label, byte[] service_key, uint admin_key_type, byte[] admin_key, uint xnodus_key_type, byte[] xnodus_key);

		// Virginize an initialized device
		void Virginize();

		// Set Network configuration
		void SetNetworkParam(XND_NET_PARAM net_param);

		// Set visible Info (report mask)
		void SetVisibleInfo(uint out_mask, uint in_mask);

		// Start user list iterator and get the first user name
		IXND_USER_FIND GetUserListStart();

		// User list iterator
		XND_USER_NAME GetUserListNext(IXND_USER_FIND xnd_find);
		/// <summary>
		/// This overload also returns the index of the user just read, through user_index.
		/// </summary>
		XND_USER_NAME GetUserListNext(IXND_USER_FIND xnd_find, out uint user_index);

		// Get info about a user
		XND_USER_INFO GetUserInfo(XND_USER_NAME user_name);

		// Get info about this user
		XND_USER_INFO GetCurrentUserInfo();

		// Create a new user
		void CreateUser(XND_USER_INFO user_info);

		// Update user
		void UpdateUser(XND_USER_INFO user_info);

		// Delete user
		void DeleteUser(XND_USER_NAME user_name);

		// Change user key (user or admin)
		void ChangeUserKey(XND_USER_NAME user_name, uint key_type, byte[] key);

		// Start secure boot loader (without secure boot the device will not work properly and is vulnerable)
		void StartSBL();

		// Close all other sessions except for the ym
		void CloseAllSessions();

		// Virginize an XLight
		void VirginizeXlight(uint xlight_index);

		// Write key
		void NonVolatileKeySet(uint key_type, byte[] key);

		// Encrypt with disk key
		byte[] NonVolatileEncrypt(uint key_type, byte[] plaintext);

		// Decrypt with disk key
		byte[] NonVolatileDecrypt(uint key_type, byte[] ciphertext);

		// Set Permission mask
		void SetPermissionMask(XND_USER_NAME user_name, ulong mask);

		// Wrap the key with Service key of any length
		byte[] VolatileKeyWrap(byte[] key, byte[] service_key);

		// Set key in session key storage
		void VolatileKeySet(byte[] wrapped_key);

		// Encrypt with AES with volatile memory key
		byte[] VolatileEncrypt(uint key_byte_len, uint mode_of_operation, byte[] plaintext, byte[] opt_ini_vect, uint gcm_aad_len);

		// Decrypt with AES with volatile memory key
		byte[] VolatileDecrypt(uint key_byte_len, uint mode_of_operation, byte[] ciphertext, byte[] opt_ini_vect, uint gcm_aad_len);

		// User session (key transfer protocol and mutual authentication)
		// Returns an AES session key wrapped with the user key.
		// The unwrapped key can be fed to an AES context.
		// The counter value is a rewind protection and must be increased by 1 for consecutive calls.
		// The random_data is usually 32 bytes long (AES key len)
		byte[] NeverUseSessionCheckPrepare(IXNodusKeyData key, uint counter_value, byte[] random_data);

		// Session Start Message
		byte[] StartSessionCheck(uint key_type, byte[] enc_msg);

		// Session Continuation Message
		byte[] ContinueSessionCheck(uint key_type, byte[] enc_msg);

		// True random data generation
		byte[] GetTrueRandom(uint len);

		// Remote command (Start SBL without directly accessing the device - Remote Secure Boot Loader)
		byte[] RemoteCmdStartSBL(REMOTE_SBL_CMD remote_sbl_cmd);

		// Decrypt Remote response (Start SBL without directly accessing the device - Remote Secure Boot Loader)
		REMOTE_SBL_RESP RemoteRespStartSBL(byte[] enc_resp);

		// Remote command to set Non Volatile Key without accessing the device
		byte[] RemoteCmdNonVolatileKeySet(REMOTE_NON_VOLATILE_KEY_SET_CMD remote_cmd);

		// Decrypt Remote response (Non Volatile Key Set remote command)
		REMOTE_NON_VOLATILE_KEY_SET_RESP RemoteRespNonVolatileKeySet(byte[] enc_resp);

		// Remote command to update user credentials without accessing the device
		byte[] RemoteCmdUpdateUser(REMOTE_UPDATE_USER_CMD remote_cmd);

		// Remote response to update user credentials RemoteCmdUpdateUser(...)
		REMOTE_UPDATE_USER_RESP RemoteRespUpdateUser(byte[] enc_resp);

		// Remote command to delete user without accessing the device
		byte[] RemoteCmdDeleteUser(REMOTE_DELETE_USER_CMD remote_cmd);

		// Remote response to remote delete user
		REMOTE_DELETE_USER_RESP RemoteRespDeleteUser(byte[] enc_resp);

		// Send a remote command without bothering with HTTP and waiting mechanism
		byte[] ApplyRemoteCommand(byte[] send_buf, uint recv_timeout_ms, out int ret_status);

		// Get audit log cursor
		IXND_LOG_LIST GetLogListStart(uint mask);
		/// <summary>
		/// This takes the cursor returned by GetLogListStart and reads entries one at a time from
		/// it.
		/// </summary>
		XND_LOG_DATA GetLogListNext(IXND_LOG_LIST xnd_log);
	}

	/// <summary>XLight Device class</summary>
	public interface IXLight : IXNodusDevCtxBase
	{
		// Label and other info
		void get_info(out uint version, out uint model, out uint flags,  out uint serial, out byte[] label);
		/// <summary>
		/// Same query as the byte[] overload, with the label returned as a string.
		/// </summary>
		void get_info(out uint version, out uint model, out uint flags,  out uint serial, out string label);

		// Setup an uninitialized device (params are actually disk params)
		void setup(byte[] label, byte[] password, byte[] dongle_key,  byte[] cr_key);
		/// <summary>
		/// Same setup as the byte[] overload, with label and password given as strings.
		/// </summary>
		void setup(string label, string password, byte[] dongle_key,  byte[] cr_key);

		// Secure Key Backup / Escrow
		// ---------------------------------------------
		// Write a bank, you need a Bank key
		void write(byte[] password, uint bank, byte[] data);
		void write(string password, uint bank, byte[] data);

		// Read a bank, you must have a bank key
		byte[] read(byte[] password, uint bank);
		byte[] read(string password, uint bank);

		// bank freeze forvever, requires the key of the bank
		void bank_freeze(byte[] password, uint bank);
		void bank_freeze(string password, uint bank);

		// Key Wrap Mechanism (Cryptograchic Resources Module) encrypt via HSM (you can lock it for decryption to a quorum for group commit attestation purposes)
		byte[] encrypt(byte[] plaintext);

		// Key Wrap Mechanism (Cryptograchic Resources Module) decrypt via HSM
		byte[] decrypt(byte[] ciphertext);

		// Validate possession of the XLight by RSA challenge
		byte[] challenge(byte[] challenge);

		// Secure Key Transfer and Escrow with group quorum key
		// Lock a bank and make it movable to another XLight
		void bank_lock(byte[] password, uint bank, uint group_number);
		void bank_lock(string password, uint bank, uint group_number);

		// Write locked bank
		void write_locked(uint bank, byte[] transfer_data);

		// Read locked bank
		byte[] read_locked(uint bank);

		// Set write locked bank for specified XLight (serial)
		byte[] set_write_locked_serial_check(byte[] data, uint bank, uint new_counter, uint serial, byte[] dongle_key);

		// Set write locked bank for specified XLight Group
		byte[] set_write_locked_group_check(byte[] data, uint bank, uint new_counter, uint group_number, byte[] dongle_key);

		// Test if the locked message can be decrypted
		byte[] decrypt_locked_data(byte[] transfer_data, byte[] dongle_key);

		// Get data and serial number and group number (valid if the serial number is right)
		byte[] get_info_from_locked_bank(byte[] data, out uint bank, out uint counter, out uint serial, out uint group_number);

		// Virginize an XLight
		void virg_demo();

		// Lock a bank and make it movable to another XLight (quorum as well)
		void bank_lock2(byte[] password, uint bank, uint group_number);
		void bank_lock2(string password, uint bank, uint group_number);

		// Set write locked 2 bank for specified XLight (serial)
		byte[] set_write_locked2_serial_check(byte[] data, uint bank, uint new_counter, uint serial, byte[] dongle_key);

		// Set write locked 2 bank for specified XLight Group
		byte[] set_write_locked2_group_check(byte[] data, uint bank, uint new_counter, uint group_number, byte[] dongle_key);

		// Test if the locked message can be decrypted
		byte[] decrypt_locked2_data(byte[] transfer_data, byte[] dongle_key);

		// AES session operations (this abstraction allows for protecting the key from network and tampering e.g. man in the middle)
		void session_set_key(uint key_index, byte[] wrapped_key);

		// Session Key Encryption with AES ECB
		byte[] session_encrypt(uint key_index, byte[] plaintext);

		// Session Key Decryption with AES ECB
		byte[] session_decrypt(uint key_index, byte[] ciphertext);

		// Wrap a session key with dongle key for session_set_key mechanism
		byte[] session_wrap_key(byte[] session_key, byte[] dongle_key);

		// XLight RSA Session Layer
		// ---------------------------------------------
		// Generate RSA keys
		void rsa_generate_key(uint bit_size, out byte[] private_key, out byte[] public_key);

		// Wrap the RSA private key into dongle key for rsa_set_privkey mechanism
		byte[] rsa_wrap_privkey(byte[] private_key, byte[] dongle_key);

		// Wrap the RSA private key into dongle key for rsa_set_privkey mechanism (secure wrap with SN an obfuscation)
		byte[] rsa_wrap_privkey_sn(byte[] private_key, byte[] dongle_key, uint sn);

		// Set RSA private key
		void rsa_set_privkey(byte[] wrapped_key);

		// RSA session encryption in software
		byte[] never_use_this_rsa_encrypt(byte[] public_key, byte[] plaintext);

		// RSA session decryption in software
		byte[] never_use_this_rsa_sw_decrypt(byte[] private_key, byte[] ciphertext);

		// RSA session decryption in hardware
		byte[] rsa_decrypt(byte[] ciphertext);

		// XLight Disk layer
		// ---------------------------------------------
		// Get disk memory size
		void storage_get_mem_size(out uint mem_size_in_blocks, out uint enc_mem_size_in_blocks);

		// Activate encrypted storage
		void storage_set(uint locked_mem_size_in_blocks, byte[] dongle_key, byte[] disk_password);

		// Unlock storage admin mode
		void storage_unlock(byte[] disk_password);

		// Unlock storage rw or r mode (usera mode can only write if the timer is off)
		void storage_unlock_ro(byte[] disk_password);

		// Lock storage
		void storage_lock(byte[] disk_password);

		// XLight Timer and Counter
		// ---------------------------------------------
		// Update a counter (calculator)
		uint update_get_counter(uint counter, uint subtract_value);

		// Get timer (it is only volatile (when is battery present it work even when removed from powerline)
		uint get_timer();

		// Generate timer and counter settings command
		byte[] generate_tc_settings(XLightTCItem tcdata, byte[] dongle_key);

		// Call timer counter set command
		void enc_apply_timer_counter(byte[] enc_cmd);

		// Encapsulation of counter command execution currently doesn't require encryption / launch
		byte[] enc_read_counters();

		// Encapsulation of timer command execution currently doesn't require encryption / launch
		byte[] enc_read_timer();

		// Retrieve timer/counters info
		XLightTimerCounterInfo timer_counters_retrieve(byte[] enc_data, byte[] dongle_key);

		// Date Commands
		byte[] enc_read_date();
		XLightDateData read_date();
		void set_date(uint time);
		byte[] date_get_challenge();
		byte[] generate_date_expiration_cmd(XLightDateSetExpirationCmd cmd, byte[] dongle_key);
		byte[] generate_signed_date_cmd(uint time, byte[] challenge, byte[] dongle_key);
		void apply_date_enc_cmd(byte[] enc_cmd);
		XLightDateInfo date_enc_retrieve(byte[] enc_data, byte[] dongle_key);

		// Date Manage
		void date_manage(uint cmd, uint device, uint options, string args, byte[] label);
		uint date_manage_get_num_log_records();
		XLightDateLog[] date_manage_get_log_records(uint starting_index, uint num_entries);

		/// <summary>
		/// Unlike SessionOpen, this returns a bool to report success instead of having no result.
		/// </summary>
		bool c_open_session(byte[] password);
		void c_close_session();

		/// <summary>
		/// modules_mask holds one bit per module, up to MAX_NUM_MODULES = 64.
		/// </summary>
		byte[] config_modules_cmd_wrap(UInt64 modules_mask, byte[] dongle_key, uint unix_time, uint opt_sn);

		void config_modules_apply(byte[] enc_cmd);

		/// <summary>
		/// This builds a wrapped command, and set_modules_key_apply applies it; the same pattern of
		/// building a command, then applying it, is used for timers, dates and module config.
		/// </summary>
		byte[] set_modules_key_cmd_wrap(
			uint key_type,
			byte[] key,
			byte[] dongle_key,
			uint opt_sn);

		void set_modules_key_apply(byte[] enc_cmd);
	}

	#endregion

	#region MAPPING ENUMERATOR

	/// <summary> IxleNex Network and Logical XLight XNodus Connection error codes </summary> 
	public static class XNodusError
	{
		/// <summary>
		/// Success is 0 and failures are negative; RELEASE_STILL_REFERENCED is the one positive
		/// code, so a caller testing for failure with "less than zero" will not treat it as an
		/// error.
		/// </summary>
		public const Int32 SUCCESS = 0;
		public const Int32 NOT_FOUND = -1;
		public const Int32 INVALID_ARGUMENT = -2; // e.g. NULL pointer passed into oxy_xlight_create_container(...)
		public const Int32 INVALID_STATE = -3; // e.g. attempt to control XLight device before its context is open with oxy_xlight_open_session(...)
		public const Int32 TRANSMIT = -4; // USB channel Tx (HID write/read) channel failure
		public const Int32 RESOURCE = -5; // Resource unavailable (memory allocation)
		/// <summary>
		/// This code is produced on the managed side when the native library cannot be found, so it
		/// can occur before any device is touched.
		/// </summary>
		public const Int32 MISSING_NATIVE_DLL = -99; // Native Library not possible to find
		public const Int32 UNKNOWN = -100;
		/// <summary>
		/// A positive status means a release left other references in place; it is meant to stay
		/// internal rather than be thrown.
		/// </summary>
		public const Int32 RELEASE_STILL_REFERENCED = 1; // Not returned as exception, for internal uses only
		/// <summary>
		/// Codes are grouped in ranges by origin: -2000s device discovery and authentication,
		/// -2200s network, -3000s device, -7000s users, -11000s sessions and licences, -15000s
		/// modules.
		/// </summary>
		public const Int32 FIND_NO_MORE_DEVICES = -2000;
		public const Int32 FIND_NOT_FOUND_YET = -2001;
		public const Int32 AU_AUTH_USER_NOT_FOUND = -2040;
		public const Int32 AU_AUTH_PROTOCOL_ERROR = -2041;
		public const Int32 AU_SESSION_TEMPORARY_UNAVAILABLE = -2042;
		public const Int32 AU_SESSION_NOT_FOUND = -2043;
		public const Int32 AU_SESSION_SRV_ERROR = -2044;
		public const Int32 AU_SESSION_INVALID_KEY = -2045;
		public const Int32 AU_SESSION_ALREADY_RUNNING = -2046;
		public const Int32 AU_AUTH_XNODUS_SERIAL_NOT_FOUND = -2047;
		public const Int32 AU_MISSING_KEY = -2048;
		public const Int32 NET_OPEN_LL_FAILURE = -2200;
		public const Int32 NET_CONNECT_LL_FAILURE = -2201;
		public const Int32 NET_CONNECT_LL_TIMEOUT = -2202;
		public const Int32 NET_SEND_FAILURE = -2203;
		public const Int32 NET_RECV_FAILURE = -2204;
		public const Int32 NET_RECV_BAD_FORMAT = -2205;
		public const Int32 CONNECTION_ABORTED = -2206;
		public const Int32 NET_DNS_FAILURE = -2210;
		public const Int32 INVALID_SUBNET_MASK = -2211;
		public const Int32 UNKNOWN_TARGET = -2212;
		public const Int32 DISPOSED = -2500;
		public const Int32 XND_DEV_BASE_ERR = -3000;
		public const Int32 DEV_INVALID_ARGUMENT = -3001;
		public const Int32 DEV_INVALID_COMMAND = -3002;
		public const Int32 DEV_INVALID_COMMAND_SIGNATURE = -3003;
		public const Int32 DEV_INVALID_SEQUENCE_NUMBER = -3004;
		public const Int32 DEV_INVALID_DESTINATION = -3005;
		public const Int32 DEV_INVALID_KEY_TYPE = -3006;
		public const Int32 DEV_INVALID_DEVICE_STATUS = -3007;
		public const Int32 DEV_RESET_IN_PROGRESS = -3008;
		public const Int32 DEV_DEVICE_IS_EXPIRED = -3009;
		public const Int32 DEV_INVALID_COMMAND_COUNTER = -3010;
		public const Int32 DEV_INVALID_SERIAL_NUMBER = -3011;
		public const Int32 DEV_INVALID_XLIGHT_INSTANCE = -3012;
		public const Int32 RSA_INTERNAL_ERROR = -3013;
		public const Int32 RSA_KEY_ABSENT = -3014;
		public const Int32 RSA_INVALID_KEY_LEN = -3015;
		public const Int32 AES_INVALID_KEY_LEN = -3016;
		public const Int32 AES_KEY_ABSENT = -3017;
		public const Int32 DEV_INTERNAL_ERROR = -3255;
		public const Int32 DEV_USER_INVALID_TYPE = -7099;
		public const Int32 DEV_USER_INVALID_XLT_INDEX = -7100;
		public const Int32 DEV_USER_NAME_ALREADY_EXIST = -7101;
		public const Int32 DEV_USER_NO_MORE_SESSIONS_AVAILABLE = -7102;
		public const Int32 DEV_USER_NO_SESSION_TO_CLOSE = -7103;
		public const Int32 DEV_USER_NO_MORE_MODULES_AVAILABLE = -7104;
		public const Int32 DEV_USER_EXPIRED = -7105;
		public const Int32 DEV_USER_NOT_PRESENT = -7106;
		public const Int32 DEV_USER_NO_MORE_USER_AVAILABLE = -7107;
		public const Int32 DEV_USER_INVALID_NAME = -7108;
		public const Int32 DEV_USER_ACCESS_DENIED = -7110;
		public const Int32 DEV_USER_OXY_LICENSES_EXPIRED = -7112;
		/// <summary>
		/// DEV_SESSION_NO_MORE_SESSIONS_AVAILABLE (-11193) and
		/// DEV_SESSION_NO_MORE_SESSION_AVAILABLE (-11210) are separate codes with near-identical
		/// names; match on the value, not the name.
		/// </summary>
		public const Int32 DEV_SESSION_NO_MORE_SESSIONS_AVAILABLE = -11193;
		public const Int32 DEV_SESSION_INVALID_SESSION_ID = -11196;
		public const Int32 DEV_SESSION_INVALID_SESSION_STATUS = -11197;
		public const Int32 DEV_SESSION_INVALID_CHALLENGE = -11198;
		public const Int32 DEV_SESSION_INVALID_SIGNATURE = -11199;
		public const Int32 DEV_SESSION_TIMEOUT_EXPIRED = -11200;
		public const Int32 DEV_SESSION_NOT_ENOUGH_LICENSES_AVAILABLE = -11201;
		/// <summary>
		/// This range is not in numeric order, e.g. NO_MORE_SESSION_AVAILABLE is -11210 while
		/// VK_INVALID_ALGO_TYPE below is -11202; pick new values by checking all existing ones, not
		/// only the neighbours.
		/// </summary>
		public const Int32 DEV_SESSION_NO_MORE_SESSION_AVAILABLE = -11210;
		public const Int32 DEV_SESSION_VK_INVALID_ALGO_TYPE = -11202;
		public const Int32 DEV_SESSION_VK_INVALID_KEY_LEN = -11204;
		public const Int32 DEV_SESSION_VK_INVALID_DATA_LEN = -11205;
		public const Int32 DEV_SESSION_VK_INVALID_HEADER_SIZE = -11206;
		public const Int32 DEV_SESSION_INVALID_CHECK_COUNTER = -11207;
		public const Int32 DEV_SESSION_VK_INVALID_SIGNATURE = -11217;
		public const Int32 DEV_MODULE_ALREADY_OPENED = -15291;
		public const Int32 DEV_MODULE_INVALID_INDEX = -15292;
		public const Int32 DEV_MODULE_NO_FREE_MODULE = -15293;
		public const Int32 DEV_MODULE_EXPIRED = -15295;
		/// <summary>
		/// These licence codes share the -112xx range with the session codes above, so range checks
		/// alone cannot separate sessions from licences.
		/// </summary>
		public const Int32 DEV_LICENSE_MULTI_INSTANCE_INTERNAL_ERROR = -11208;
		public const Int32 DEV_LICENSE_MULTI_INSTANCE_NO_SESSION_TO_CLOSE = -11209;
		public const Int32 DEV_LICENSE_MULTI_INSTANCE_INVALID_CLIENT = -11212;
		public const Int32 DEV_LICENSE_MULTI_INSTANCE_INVALID_RND = -11213;
		public const Int32 DEV_LICENSE_MULTI_INSTANCE_NO_SESSION_AVAILABLE = -11214;
		public const Int32 DEV_LICENSE_LICENSE_INVALID_INSTANCE_QUANTITY = -11215;
		public const Int32 DEV_LICENSE_LOG_END = -11216;
	}

	public static class XNdXltModuleChallengeMaxLen
	{
		/// <summary>
		/// Each RSA limit is the modulus size in bytes minus 2, e.g. 4096 / 8 - 2 = 510 bytes of
		/// challenge for RSA4096 and 2048 / 8 - 2 = 254 for RSA2048.
		/// </summary>
		public const uint RSA4096 = 4096 / 8 - 2;
		public const uint RSA2048 = 2048 / 8 - 2;
		public const uint RSA1024 = 1024 / 8 - 2;
		public const uint RSA512 = 512 / 8 - 2;
		/// <summary>
		/// The AES limit is a fixed 15 bytes and does not follow the modulus formula used by the
		/// RSA entries above.
		/// </summary>
		public const uint AES = 15;
	}

	#endregion

	#region MAPPING TYPES

	/// <summary>
	///   Xnodus key data type
	/// </summary>
	public static class XNodusKeyDataType
	{
		/// <summary>
		/// These values overlap numerically with XND_KEY_TYPE (AES = 1 in both), but from 2 upward
		/// they differ: here 2 is any RSA public key, in XND_KEY_TYPE it is RSA_512_PUB, so the two
		/// sets must not be mixed.
		/// </summary>
		public const uint XND_KD_KEY_TYPE_NO_KEY = 0;
		public const uint XND_KD_KEY_TYPE_AES = 1;
		public const uint XND_KD_KEY_TYPE_RSA_PUB = 2;
		public const uint XND_KD_KEY_TYPE_RSA_PRIV = 3;
	}

	public static class XNodusDeviceContextType
	{
		public const uint UNKNOWN = 0;
		public const uint XLIGHT = 1;
		public const uint XNODUS = 2;
	}

	public static class XndXltDeviceContextFlags
	{
		/// <summary>
		/// Each flag is a distinct power of two, so flags are combined with bitwise OR and tested
		/// with bitwise AND; a new flag needs the next free bit, 32.
		/// </summary>
		public const uint AUTO_OPEN = 1;
		public const uint MANUAL_KEEP_ALIVE = 2;
		public const uint AUTO_REOPEN_SESSION = 4;
		public const uint MULTI_INSTANCE = 8;
		public const uint XND_XLT_DEVCTX_FLAG_XLIGHT_NO_AUTO_CLOSE_SESSION = 16;
	}

	public static class XNodusConst
	{
		public const uint LABEL_SIZE = 64;
		public const uint PASSWORD_SIZE = 32;
		public const uint KEY_SIZE = 32;
		/// <summary>
		/// MAX_NUM_MODULES is 64, matching the 64 bits of the UInt64 modules_mask taken by
		/// config_modules_cmd_wrap, one bit per module.
		/// </summary>
		public const uint MAX_NUM_MODULES = 64;
		/// <summary>
		/// This base index is 16, so device indexes at or above it belong to a different numbering
		/// range than those below it.
		/// </summary>
		public const uint XNODUS_DEVICE_BASE_INDEX = 0x10;
		/// <summary>
		/// The default port 15678 fits the UInt16 type used for TCP and UDP ports, unlike the uint
		/// used by the other constants here.
		/// </summary>
		public const UInt16 XND_DEFAULT_PORT = 15678;
	}

	public static class XND_KEY_TYPE
	{
		/// <summary>
		/// UNKNOWN is the all-ones 32-bit value, so it cannot collide with NO_KEY or any of the
		/// defined key types from 1 to 13.
		/// </summary>
		public const uint UNKNOWN = 0xFFFFFFFF;
		public const uint NO_KEY = 0;
		public const uint AES = 1;
		public const uint RSA_512_PUB = 2;
		public const uint RSA_1024_PUB = 3;
		public const uint RSA_2048_PUB = 4;
		public const uint RSA_4096_PUB = 5;
		public const uint RSA_512_PRIV = 6;
		public const uint RSA_1024_PRIV = 7;
		public const uint RSA_2048_PRIV = 8;
		public const uint RSA_4096_PRIV = 9;
		/// <summary>
		/// The _EXT private key types continue the numbering after the plain private types, so each
		/// size group sits four values apart, e.g. RSA_2048_PUB = 4, RSA_2048_PRIV = 8,
		/// RSA_2048_PRIV_EXT = 12.
		/// </summary>
		public const uint RSA_512_PRIV_EXT = 10;
		public const uint RSA_1024_PRIV_EXT = 11;
		public const uint RSA_2048_PRIV_EXT = 12;
		public const uint RSA_4096_PRIV_EXT = 13;

		// Any parameter passed with this value will be left unchanged
		public const uint LEFT_UNCHANGED = 0;
	}

	public static class XND_ENCRYPTION_MODE
	{
		public const uint ECB = 0;
		public const uint CBC = 1;
		public const uint IGE = 2;
		public const uint GCM = 3;
	}

	#endregion

	/// <summary>
	/// These imports load the native driver library at run time and resolve its entry points by
	/// name; every handle from LoadLibrary must be passed to FreeLibrary once when no longer
	/// needed.
	/// </summary>
	internal static class NativeMethods
	{
		/// <summary>
		/// LoadLibrary returns IntPtr.Zero on failure, which has to be checked before the handle is
		/// passed to GetProcAddress.
		/// </summary>
		[DllImport("kernel32.dll")]
		public static extern IntPtr LoadLibrary(string dllToLoad);

		/// <summary>
		/// GetProcAddress returns IntPtr.Zero when the name is not exported, and the name must
		/// match the native export exactly.
		/// </summary>
		[DllImport("kernel32.dll")]
		public static extern IntPtr GetProcAddress(IntPtr hModule, string procedureName);

		/// <summary>
		/// A function pointer taken from GetProcAddress must not be called after FreeLibrary has
		/// unloaded the module that owns it.
		/// </summary>
		[DllImport("kernel32.dll")]
		public static extern bool FreeLibrary(IntPtr hModule);
	}

}
