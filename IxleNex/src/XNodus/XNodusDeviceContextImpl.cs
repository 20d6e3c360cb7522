/*
 * Wraps one native device-context handle and exposes it through the IXNodusDeviceContext, IXNodus
 * and IXLight interfaces by forwarding calls to delegates held in NativeCall. The constructors and
 * CreateWithXLightLocate get that handle from one of several native create or locate calls. They
 * throw XndXltException with the native status when the handle comes back null or invalid. Acquire
 * and ModuleDeviceContextCreate wrap further handles in new instances through the protected
 * constructor. Most instance methods first call DisposedTest, then check fixed buffer lengths,
 * then call native code, and turn any status other than XND_XLT_OK into an XndXltException.
 * Outputs whose size is not known in advance use two calls: one with a null buffer that only
 * reports the length, then one with a buffer of that length; user and log enumerations keep native
 * cursor structs inside small nested classes between their Start and Next calls.
 */
using System;
using System.Threading;

namespace IxleNex.XNodus {
/// <summary>
/// Implements IXNodusDeviceContext interface.
/// Do not use it directly.
/// <para>
/// <see cref="NXldBase.CreateXNodusDeviceContext (string,string,string,string,uint,uint,uint)"/>
/// </para>
/// <para>
/// <see cref="NXldBase.CreateXNodusDeviceContext (IXNodusNetData,string,string,IXNodusKeyData,uint,uint)"/>
/// </para>
/// <para>
/// <see cref="NXldBase.CreateXNodusDeviceContext (IXNodusNetData,IXNodusKeyData,XND_USER_NAME,IXNodusKeyData,uint,uint)"/>
/// </para>
/// <para>
/// <see cref="NXldBase.CreateXNodusDeviceContext (string,string,string,string,uint,uint,uint,uint)"/>
/// </para>
/// <para>
/// <see cref="NXldBase.CreateXNodusDeviceContext(uint,byte[],uint)"/>
/// </para>
/// <para>
/// <see cref="NXldBase.CreateXNodusDeviceContextWithXLightLocate(byte[])"/>
/// </para>
/// <para>
/// <see cref="NXldBase.CreateXNodusDeviceContext(IXNodusDeviceContextData,uint,uint)"/>
/// </para>
/// </summary>
internal class XNodusDeviceContextImpl: IXNodusDeviceContext, IXNodus, IXLight {
    
    /// <summary>
    /// Handler for native device context data in xnodus_xlt.
    /// When un-managed code returns a pointer m_XnodusDeviceContext handler is created.
    /// When this is released the allocated native memory is released with it.
    /// </summary>
    protected readonly SafeHandleDeviceContext m_XnodusDeviceContext;

    /// <summary>
    /// Status codes compared against native return values. Zero is success. NOT_FOUND makes
    /// CreateWithXLightLocate return null instead of throwing, and USER_FIND_STOP and END_OF_LOG
    /// end the user and log enumerations with a null result. PARAM_ERROR, CLASS_INTERNAL_ERROR,
    /// DEVCTX_ACQUIRE_ERROR and DEVCTX_DISPOSED are raised by this class itself when its own
    /// managed-side checks fail, so callers see them without any native call having run.
    /// </summary>
    private const int XND_XLT_OK                    = 0;
    private const int XND_XLT_NOT_FOUND             = -1;
    private const int XND_XLT_PARAM_ERROR           = -2;
    private const int XND_XLT_CLASS_INTERNAL_ERROR  = -3;
    private const int XND_XLT_DEVCTX_ACQUIRE_ERROR  = -5;
    private const int XND_XLT_DEVCTX_DISPOSED       = -2500;
    private const int XND_XLT_USER_FIND_STOP        = -7107;
    private const int XND_XLT_END_OF_LOG            = -11216;

    /// <summary>
    /// Constants used by CompileInUserInfo. A user_type equal to the stateless value lets user_name
    /// be null. Bit 128 of the mask decides whether key_type and key are copied. CreateUser passes
    /// 255 as the mask, and 255 &amp; 128 = 128 is non-zero, so a create request always carries the
    /// key fields, while UpdateUser uses whatever mask the caller set.
    /// </summary>
    private const uint XND_USERTYPE_STATELESS       = 1;
    private const uint XND_KEYTYPE_NONE             = 0;
    private const uint USER_INFO_FIELD_KEY          = 128;
    private const uint USER_INFO_FIELDS_FOR_CREATE  = 255;

    /// <summary>
    /// Mode values that VolatileEncrypt and VolatileDecrypt compare against to pick a minimum IV
    /// length. Mode 1 requires an IV of at least 16 bytes and mode 3 at least 12 bytes. Any other
    /// mode value is passed to native code with the IV unchecked, and a null IV is accepted in
    /// every mode.
    /// </summary>
    private const uint XLT_MOODE_CTR                = 1;
    private const uint XLT_MOODE_GCM                = 3;
    private const int XLT_CTR_IVEC_LEN              = 16;
    private const int XLT_GCM_IVEC_LEN              = 12;

    /// <summary>
    /// Byte sizes used both to validate arguments and to allocate output buffers. Keys and
    /// passwords are 32 bytes, labels 64, banks 64 and blocks 16. The locked-bank helpers expect a
    /// payload of XLT_BANK_LEN - XLT_META_LEN = 64 - 16 = 48 bytes and produce or consume transfer
    /// buffers of 80 bytes.
    /// </summary>
    private const int XLT_KEY_LEN                   = 32;
    private const int XLT_LABEL_LEN                 = 64;
    private const int XLT_BANK_LEN                  = 64;
    private const int XLT_META_LEN                  = 16;
    private const int XLT_BANK_TRANSFER_LEN         = 80;
    private const int XLT_BLOCK_LEN                 = 16;

    /// <summary>
    /// Buffer sizes for RSA keys, chosen by bit size in rsa_generate_key and by private key length
    /// in the wrap methods. A 1024-bit key gives a 260-byte private part, which wraps to 272, and a
    /// 132-byte public part. A 512-bit key gives a 132-byte private part, which wraps to 144, and a
    /// 68-byte public part. The value 132 appears for both the 1024-bit public part and the 512-bit
    /// private part.
    /// </summary>
    private const int XLT_RSA_1024_PRIV_LEN         = 260;
    private const int XLT_RSA_1024_PUB_LEN          = 132;
    private const int XLT_RSA_512_PRIV_LEN          = 132;
    private const int XLT_RSA_512_PUB_LEN           = 68;
    private const int XLT_RSA_1024_PRIV_WRAP_LEN    = 272;
    private const int XLT_RSA_512_PRIV_WRAP_LEN     = 144;

    /// <summary>
    /// Layout of the flat uint buffer filled by date_manage_get_log_records. Each record takes 5
    /// consecutive uints, and the DLOG_* indices pick fields within a record. The cap of 100000
    /// entries bounds the buffer at 500000 uints.
    /// </summary>
    private const uint DLOG_MAX_ENTRIES             = 100000;
    private const int DLOG_ITEMS_PER_RECORD         = 5;
    private const int DLOG_DATE                     = 0;
    private const int DLOG_OPERATION                = 1;
    private const int DLOG_STATUS                   = 2;
    private const int DLOG_TIME                     = 3;
    private const int DLOG_ADDITIONAL_INFO          = 4;

    /// <summary>
    /// Values of the type field returned by the native timer/counter retrieve call.
    /// timer_counters_retrieve switches on them to decide how to read the union of dummy words, and
    /// throws PARAM_ERROR for the unknown value 0 or for anything unlisted.
    /// </summary>
    private const int XLT_TC_UNKNOWN					=	0;	/*<  No content type detected. */
    private const int XLT_TC_WRITE_COUNTER_CMD				=	1;	/*<  Content is XCLT_XLT_COUNTER_DATA. */
    private const int XLT_TC_WRITE_TIMER_CMD				=	2;	/*<  Content is XCLT_XLT_TIMER_DATA. */
    private const int XLT_TC_ADD_TIMER_VALUE_CMD			=	3;	/*<  Content is XCLT_XLT_TIMER_ADD_CMD. */
    private const int XLT_TC_READ_COUNTERS_DATA			=	4;	/*<  Content is XCLT_READ_COUNTER_DATA. */
    private const int XLT_TC_READ_TIMER_DATA				=	5;	/*<  Content is XCLT_READ_TIMER_DATA. */

    /// <summary>
    /// Values of the type field returned by the native date retrieve call. date_enc_retrieve
    /// switches on them to choose which date object to build from the dummy words; the unknown
    /// value 0 and anything unlisted throw PARAM_ERROR.
    /// </summary>
    private const int XLT_DATE_TYPE_UNKNOWN				=	0;  /*<  No content type detected. */
    private const int XLT_DATE_TYPE_SET_EXPIRATION_CMD	=	1;	/*<  Content is IN_XLT_DATE_SET_EXPIRATION_CMD. */
    private const int XLT_DATE_TYPE_SIGNED_DATE_CMD		=	2;	/*<  Content is XLT_DATE_SIGNED_DATE_CMD. */
    private const int XLT_DATE_TYPE_DATA				=	3;	/*<  Content is XLT_DATE_DATA. */
    private const int XLT_DATE_TYPE_CHALLENGE			=	4;  /*<  Content is XLT_DATE_CHALLENGE. */

    /// <summary>
    /// Returns the shared static environment handle held by NativeCall. Every create path passes it
    /// to native code except the constructor that takes IXNodusDeviceContextData.
    /// </summary>
    protected static SafeHandleEnv GetEnv() {
        return NativeCall.m_env;
    }

    /// <summary>
    /// Throws with XND_XLT_DEVCTX_DISPOSED (-2500) once the handle is closed or invalid. Methods
    /// call it before touching the handle, so use after Dispose or ModuleDeviceContextRelease fails
    /// with that code instead of passing a dead handle to native code.
    /// </summary>
    protected void DisposedTest () {
    	if ( m_XnodusDeviceContext.IsClosed || m_XnodusDeviceContext.IsInvalid ) {
    		throw new XndXltException(XND_XLT_DEVCTX_DISPOSED);
    	}
    }

    // Must be locked in order to prevent leak of memory in Acquire/Dispose

    private readonly Object m_lock = new Object();

    /// <summary>
    /// Disposes the SafeHandle under m_lock. Acquire tests and clones the handle under the same
    /// lock, so a handle cannot be disposed between Acquire's disposed check and its native clone
    /// call.
    /// </summary>
    public void Dispose() {
        lock (m_lock) { m_XnodusDeviceContext.Dispose(); }
    }

	/// <summary>
	/// Wraps a handle that the caller has already obtained and checked. Acquire,
	/// CreateWithXLightLocate and ModuleDeviceContextCreate use it after rejecting null or invalid
	/// handles; this constructor does no validation of its own.
	/// </summary>
	protected XNodusDeviceContextImpl( SafeHandleDeviceContext _XnodusDeviceContext ) {
		m_XnodusDeviceContext = _XnodusDeviceContext;
	}
	
	#pragma warning disable 618

    /// <summary>
    /// Creates a context from address and key text. Each string is converted by
    /// Utils.StringToByteAddZeroTermExceptionOnEncoding into a byte array, then passed with the
    /// flags, keep-alive and receive timeout to the native create call. The native call reports
    /// failure through error_status.
    /// </summary>
    public XNodusDeviceContextImpl (string addr_port, 
                                  string xnodus_key_blob,  
                                  string opt_user_data_blob, 
                                  string opt_user_data_wrap_key_string, 
                                  uint opt_flags, 
                                  uint opt_keep_alive_sec,
                                  uint opt_recv_to_msec)
    {

        byte[] addr_port_str            = Utils.StringToByteAddZeroTermExceptionOnEncoding (addr_port);
        byte[] xnodus_key_blob_str      = Utils.StringToByteAddZeroTermExceptionOnEncoding (xnodus_key_blob);
        byte[] user_data_str            = Utils.StringToByteAddZeroTermExceptionOnEncoding (opt_user_data_blob);
        byte[] user_data_wrap_key_str   = Utils.StringToByteAddZeroTermExceptionOnEncoding (opt_user_data_wrap_key_string);
        int error_status = 0;
        SafeHandleDeviceContext dev_ctx = NativeCall.m_xnd_xlt_devctx_xnodus_create.Invoke (XNodusDeviceContextImpl.GetEnv(),
                                                  addr_port_str,
                                                  xnodus_key_blob_str,
                                                  user_data_str, 
                                                  user_data_wrap_key_str, 
                                                  opt_flags, 
                                                  opt_keep_alive_sec,
                                                  opt_recv_to_msec,
                                                  ref error_status);
        // A null or invalid handle means creation failed. The native status is rethrown, and
        // because the constructor throws, no object exists that would later need disposing.
        if (dev_ctx == null || dev_ctx.IsInvalid) {
        	throw new XndXltException(error_status);
        }

        m_XnodusDeviceContext = dev_ctx;
    }
  	
  	
    /// <summary>
    /// Creates a context from network and wrap-key objects. These are turned into native pointers
    /// by their AcquireFrom helpers, and the key blob and user data strings are converted to byte
    /// arrays as in the string constructor.
    /// </summary>
    public XNodusDeviceContextImpl (IXNodusNetData  xnd_net_data,
                                 string xnodus_key_blob,
                                 string opt_user_data_blob,
                                 IXNodusKeyData opt_user_data_wrap_key,
                                 uint opt_flags, 
                                 uint opt_keep_alive_sec)
    {
    	
    	// Both pointers start as IntPtr.Zero so the finally block can run its release calls even
    	// if an AcquireFrom call or the string conversion throws part way through.
    	IntPtr xnd_net_data_ptr = IntPtr.Zero;
    	IntPtr opt_user_data_wrap_key_ptr = IntPtr.Zero;
    	try {
	    	xnd_net_data_ptr = XNodusNetDataImpl.AcquireFrom( xnd_net_data );
	    	opt_user_data_wrap_key_ptr = XNodusKeyDataImpl.AcquireFrom( opt_user_data_wrap_key );
	        byte[] xnodus_key_blob_str      = Utils.StringToByteAddZeroTermExceptionOnEncoding (xnodus_key_blob);
	        byte[] user_data_str            = Utils.StringToByteAddZeroTermExceptionOnEncoding (opt_user_data_blob);
	        int error_status = 0;
	        SafeHandleDeviceContext dev_ctx = NativeCall.
	        				m_xnd_xlt_devctx_xnodus_create2.Invoke (XNodusDeviceContextImpl.GetEnv(),
	                                                  xnd_net_data_ptr,
	                                                  xnodus_key_blob_str,
	                                                  user_data_str, 
				                                      opt_user_data_wrap_key_ptr, 
				                                      opt_flags, 
				                                      opt_keep_alive_sec,
				                                      ref error_status);
	        if (dev_ctx == null || dev_ctx.IsInvalid) {
	        	throw new XndXltException(error_status);
	        }
	        m_XnodusDeviceContext = dev_ctx;
	    }
	    finally {
	    	// The finally block runs whether creation succeeded or threw, so pointers acquired
	    	// above are released in both cases. The new handle in m_XnodusDeviceContext does not
	    	// depend on these temporary pointers staying alive.
	    	XNodusNetDataImpl.ReleaseNetData( xnd_net_data_ptr );
	    	XNodusKeyDataImpl.ReleaseKeyData( opt_user_data_wrap_key_ptr );
	    }
    }
                                 	
	/// <summary>
	/// Same shape as the previous constructor, but the device key comes as IXNodusKeyData and the
	/// user is identified by an XND_USER_NAME. The user name is marshalled as a struct passed by
	/// ref, and three pointers are acquired and later released in the finally block.
	/// </summary>
	public XNodusDeviceContextImpl (IXNodusNetData  xnd_net_data,
                                 IXNodusKeyData xnodus_key_data,
                                 XND_USER_NAME opt_user_name,
                                 IXNodusKeyData opt_user_key_data,
                                 uint opt_flags, 
                                 uint opt_keep_alive_sec)
    {

    	IntPtr xnd_net_data_ptr = IntPtr.Zero;
    	IntPtr xnodus_key_data_ptr = IntPtr.Zero;
    	IntPtr opt_user_key_data_ptr = IntPtr.Zero;
    	try {
	    	xnd_net_data_ptr = XNodusNetDataImpl.AcquireFrom( xnd_net_data );
	    	xnodus_key_data_ptr = XNodusKeyDataImpl.AcquireFrom( xnodus_key_data );
	    	opt_user_key_data_ptr = XNodusKeyDataImpl.AcquireFrom( opt_user_key_data );
	        // XND_USER_NAME.GetAsStruct returns a value that is cast to IN_XND_USER_NAME, the
	        // layout the native create call takes by ref.
	        IN_XND_USER_NAME in_name_struct = (IN_XND_USER_NAME) XND_USER_NAME.GetAsStruct (opt_user_name);
	        int error_status = 0;
	        SafeHandleDeviceContext dev_ctx = NativeCall.
	        				m_xnd_xlt_devctx_xnodus_create3.Invoke (XNodusDeviceContextImpl.GetEnv(),
	                                                  xnd_net_data_ptr,
	                                                  xnodus_key_data_ptr,
	                                                  ref in_name_struct, 
				                                      opt_user_key_data_ptr, 
				                                      opt_flags, 
				                                      opt_keep_alive_sec,
				                                      ref error_status);
	        if (dev_ctx == null || dev_ctx.IsInvalid) {
	        	throw new XndXltException(error_status);
	        }
	        m_XnodusDeviceContext = dev_ctx;
	    }
	    finally {
	    	XNodusNetDataImpl.ReleaseNetData( xnd_net_data_ptr );
	    	XNodusKeyDataImpl.ReleaseKeyData( opt_user_key_data_ptr );
	    	XNodusKeyDataImpl.ReleaseKeyData( xnodus_key_data_ptr );
	    }

    }
                              	
    /// <summary>
    /// Same as the first string-based constructor plus opt_net_protocol. It uses the fourth native
    /// create entry point, which takes the protocol between the flags and the keep-alive value.
    /// </summary>
    public XNodusDeviceContextImpl (string addr_port, 
                                  string xnodus_key_blob,  
                                  string opt_user_data_blob, 
                                  string opt_user_data_wrap_key_string, 
                                  uint opt_flags,
                                  uint opt_net_protocol,
                                  uint opt_keep_alive_sec,
                                  uint opt_recv_to_msec)
    {

        byte[] addr_port_str            = Utils.StringToByteAddZeroTermExceptionOnEncoding (addr_port);
        byte[] xnodus_key_blob_str      = Utils.StringToByteAddZeroTermExceptionOnEncoding (xnodus_key_blob);
        byte[] user_data_str            = Utils.StringToByteAddZeroTermExceptionOnEncoding (opt_user_data_blob);
        byte[] user_data_wrap_key_str   = Utils.StringToByteAddZeroTermExceptionOnEncoding (opt_user_data_wrap_key_string);
        int error_status = 0;
        SafeHandleDeviceContext dev_ctx = NativeCall.
        					m_xnd_xlt_devctx_xnodus_create4.Invoke (
        								  XNodusDeviceContextImpl.GetEnv(),
                                          addr_port_str,
                                          xnodus_key_blob_str,
                                          user_data_str, 
                                          user_data_wrap_key_str, 
                                          opt_flags, 
                                          opt_net_protocol,
                                          opt_keep_alive_sec,
                                          opt_recv_to_msec,
                                          ref error_status);
        if (dev_ctx == null || dev_ctx.IsInvalid) {
        	throw new XndXltException(error_status);
        }

        m_XnodusDeviceContext = dev_ctx;

    }

    /// <summary>
    /// Creates an XLight context for a device index. The optional password must be null or exactly
    /// 32 bytes; any other length throws PARAM_ERROR before native code is reached.
    /// </summary>
    public XNodusDeviceContextImpl (uint device, byte [] opt_password, uint opt_flags) {
        int error_status = 0;
        if (opt_password != null && opt_password.Length != XLT_KEY_LEN) {
            throw new XndXltException (XND_XLT_PARAM_ERROR); 
        }
        SafeHandleDeviceContext dev_ctx = NativeCall.
        		m_xnd_xlt_devctx_xlight_create.Invoke (XNodusDeviceContextImpl.GetEnv() ,
                                               device, 
                                               opt_password, 
                                               opt_flags, 
                                               ref error_status);
        if (dev_ctx == null || dev_ctx.IsInvalid) {
        	throw new XndXltException(error_status);
        }

        m_XnodusDeviceContext = dev_ctx;

    }
    
    /// <summary>
    /// Looks up a device by its 64-byte label. Unlike the constructors, it returns null instead of
    /// throwing when the native status is NOT_FOUND, so callers must check for null.
    /// </summary>
    public static XNodusDeviceContextImpl CreateWithXLightLocate (byte [] label ) {
        int error_status = 0;
        if (label == null || label.Length != XLT_LABEL_LEN) {
            throw new XndXltException (XND_XLT_PARAM_ERROR); 
        }
        SafeHandleDeviceContext dev_ctx = NativeCall.m_xnd_xlt_locate.Invoke (XNodusDeviceContextImpl.GetEnv(),
        										label,
        										ref error_status );
        if (dev_ctx == null || dev_ctx.IsInvalid) {
        	// Only NOT_FOUND is treated as "no device"; any other failing status is thrown with
        	// its native value.
        	if(error_status == XND_XLT_NOT_FOUND) {
        		return null;
        	}
        	throw new XndXltException(error_status);
        }
       	
        return new XNodusDeviceContextImpl (dev_ctx);
    }

    /// <summary>
    /// Converts the label with Utils.StringToByte to the 64-byte label size. If that conversion
    /// yields null, the byte overload's null check throws PARAM_ERROR.
    /// </summary>
    public static XNodusDeviceContextImpl CreateWithXLightLocate (string label ) {
		return CreateWithXLightLocate(Utils.StringToByte (label, XLT_LABEL_LEN));
    }


    /// <summary>
    /// Creates a context from an IXNodusDeviceContextData object whose native pointer is acquired
    /// here and released in finally. This native create call takes no environment handle.
    /// </summary>
    public XNodusDeviceContextImpl (IXNodusDeviceContextData devctx_data, uint device, uint opt_flags) {
    	IntPtr devctx_data_ptr = IntPtr.Zero;
    	try {
	        devctx_data_ptr = XNodusDeviceContextDataImpl.AcquireFrom (devctx_data);
	        int error_status = 0;
	        SafeHandleDeviceContext dev_ctx = NativeCall.
	        		m_xnd_xlt_devctx_create.Invoke (devctx_data_ptr,
	                                            device, opt_flags, 
	                                            ref error_status);
	        if (dev_ctx == null || dev_ctx.IsInvalid) {
	        	throw new XndXltException(error_status);
	        }
	        m_XnodusDeviceContext = dev_ctx;
	    }
	    finally {
	    	XNodusDeviceContextDataImpl.ReleaseDeviceContextData(devctx_data_ptr);
	    }
    }

    /// <summary>
    /// Clones this context into an independent instance that owns its own handle. The disposed test
    /// and the native clone happen under m_lock so Dispose cannot close the handle between them.
    /// </summary>
    public IXNodusDeviceContext Acquire() {
    	SafeHandleDeviceContext xnd_clone;
    	lock (m_lock) {
    		DisposedTest();
    		xnd_clone = NativeCall.m_xnd_xlt_devctx_acquire.Invoke (m_XnodusDeviceContext);
    	}
    	// The clone call returns no status, so a failed clone is reported with the class's own
    	// DEVCTX_ACQUIRE_ERROR code.
    	if (xnd_clone == null || xnd_clone.IsInvalid) {
    		throw new XndXltException (XND_XLT_DEVCTX_ACQUIRE_ERROR);
    	}
        return new XNodusDeviceContextImpl (xnd_clone);
    }

    /// <summary>
    /// Returns the device index straight from native code; there is no status code, so errors
    /// cannot be distinguished here.
    /// </summary>
    public uint GetDeviceIndex () {
        DisposedTest();
        return NativeCall.m_xnd_xlt_devctx_get_device_index.Invoke (m_XnodusDeviceContext);
    }
    
    
    /// <summary>
    /// Opens a session with no wrap key or password by passing a null array to the byte overload.
    /// </summary>
    public void SessionOpen () { 
        SessionOpen ((byte []) null); 
    }

    /// <summary>
    /// The key or password must be null or exactly 32 bytes. Any native status other than OK is
    /// thrown.
    /// </summary>
    public void SessionOpen (byte [] wrap_key_or_password) { 
        DisposedTest();
        if (wrap_key_or_password != null && wrap_key_or_password.Length != XLT_KEY_LEN) {
            throw new XndXltException (XND_XLT_PARAM_ERROR);
        }

        int err = NativeCall.m_xnd_xlt_session_open.Invoke (m_XnodusDeviceContext,
                    wrap_key_or_password);
        if (err != XND_XLT_OK) {
            throw new XndXltException (err);
        }
    }

    /// <summary>
    /// Text form of the wrap key, converted to a byte array and sent to a separate native
    /// session-open entry point.
    /// </summary>
    public void SessionOpen (string wrap_key_string) {
    	DisposedTest();
        byte[] wrap_key_str = Utils.StringToByteAddZeroTermExceptionOnEncoding (wrap_key_string);
        int err = NativeCall.m_xnd_xlt_session_open2.Invoke (m_XnodusDeviceContext, wrap_key_str);
        if (err != XND_XLT_OK) {
            throw new XndXltException (err);
        }
    }
    
    /// <summary>
    /// DisposedTest sits inside the try, so if it throws, the finally block releases a key pointer
    /// that is still IntPtr.Zero.
    /// </summary>
    public void SessionOpen (IXNodusKeyData key_data) {
    	IntPtr key_data_ptr = IntPtr.Zero;
    	try {
	    	DisposedTest();
	    	key_data_ptr = XNodusKeyDataImpl.AcquireFrom (key_data);
	        int err = NativeCall.m_xnd_xlt_session_open3.Invoke (m_XnodusDeviceContext, key_data_ptr);
	        if (err != XND_XLT_OK) {
	            throw new XndXltException (err);
	        }
	    }
	    finally {
	    	XNodusKeyDataImpl.ReleaseKeyData (key_data_ptr);
	    }
    }

    /// <summary>
    /// Closes the session; a non-OK native status is thrown. The handle itself stays open until
    /// Dispose.
    /// </summary>
    public void SessionClose () { 
        DisposedTest();
        int err = NativeCall.m_xnd_xlt_session_close.Invoke (m_XnodusDeviceContext);
        if (err != XND_XLT_OK) {
            throw new XndXltException (err);
        }
    }

    /// <summary>
    /// Refreshes the session. This is the only thing it does, and a non-OK status is thrown like
    /// any other.
    /// </summary>
    public void SessionKeepAlive () { 
        DisposedTest();
        int err = NativeCall.m_xnd_xlt_session_keep_alive.Invoke (m_XnodusDeviceContext);
        if (err != XND_XLT_OK) {
            throw new XndXltException (err);
        }
    }

    // *****  Mandatory Common Functions  ***** 

    public uint GetDeviceContextType () { 
        // Returns the native context type directly; there is no status to check.
        DisposedTest();
        return NativeCall.m_xnd_xlt_get_devctx_type.Invoke (m_XnodusDeviceContext); 
    }

    /// <summary>
    /// Converts the native integer result to bool: any non-zero value means a session is open.
    /// </summary>
    public bool IsSessionOpen () { 
        DisposedTest();
        return (NativeCall.m_xnd_xlt_is_session_open.Invoke (m_XnodusDeviceContext) != 0); 
    }

    // *****  Module Functions  *****
  
    public IXNodusDeviceContext ModuleDeviceContextCreate (uint module_index) { 
        // Creates a module context from this one. The new handle gets its own instance, and
        // disposing either instance does not dispose the other's SafeHandle. Unlike Acquire, this
        // path takes no lock.
        DisposedTest();
        int err = 0;
        SafeHandleDeviceContext xnd_clone;
        xnd_clone = NativeCall.m_xnd_module_devctx_create.Invoke (m_XnodusDeviceContext, module_index, ref err);
    	if (xnd_clone == null || xnd_clone.IsInvalid) {
    		throw new XndXltException (err);
    	}
   
        return new XNodusDeviceContextImpl (xnd_clone);
    }

    /// <summary>
    /// Releasing a module context is the same as disposing this instance; later calls fail in
    /// DisposedTest.
    /// </summary>
    public void ModuleDeviceContextRelease () {
        Dispose ();
    }

    public uint ModuleGetIndex () { 
        DisposedTest();
        return NativeCall.m_xnd_module_get_index.Invoke (m_XnodusDeviceContext); 
    }

    /// <summary>
    /// Gets the response to a challenge in two native calls. The first passes a null buffer of
    /// length 0 only to learn response_len. A reported length of 0 is treated as PARAM_ERROR before
    /// anything is allocated.
    /// </summary>
    public byte [] ModuleChallenge (uint key_type, byte [] challenge, uint module) { 
        DisposedTest();
        uint challenge_len = (uint) ((challenge == null) ? 0 : challenge.Length);
        uint response_len = 0, result_len = 0;

        int err = NativeCall.m_xnd_xlt_module_challenge.Invoke (m_XnodusDeviceContext, 
                                                    key_type, 
                                                    challenge, 
                                                    challenge_len,  
                                                    module, 
                                                    null, 
                                                    0,            	/* response_buffer == NULL, response_len == 0 */
                                                    ref response_len);

        if (response_len == 0) {
        	throw new XndXltException (XND_XLT_PARAM_ERROR);
        }
        
        // The buffer is sized exactly to the length from the sizing call; the second call fills
        // it, and only that call's status is thrown.
        byte [] response = new byte [response_len];

        err = NativeCall.m_xnd_xlt_module_challenge.Invoke (m_XnodusDeviceContext, 
                                                          key_type, 
                                                          challenge, 
                                                          challenge_len,  
                                                          module, 
                                                          response,   /* response_buffer */
                                                          response_len, /* response_len */
                                                          ref result_len);
        if (err != XND_XLT_OK) {
            throw new XndXltException (err);
        }

        return response; 
    }

    /// <summary>
    /// Passes key, challenge and verify_buffer as inputs with lengths taken from the arrays, where
    /// null becomes 0. Nothing is returned; the result is only the native status, and non-OK
    /// throws.
    /// </summary>
    public void NeverUseModuleVerify (uint key_type, byte [] key, 
                                   byte [] challenge, uint module, byte [] verify_buffer) {
        DisposedTest();
        uint key_len        =  (uint) ((key == null) ? 0 : key.Length);
        uint challenge_len  =  (uint) ((challenge == null) ? 0 : challenge.Length);
        uint verify_len     =  (uint) ((verify_buffer == null) ? 0 : verify_buffer.Length); 

        int err = NativeCall.m_xnd_xlt_never_use_module_verify.Invoke (m_XnodusDeviceContext, 
                                                          key_type, key, key_len, 
                                                          challenge, challenge_len, 
                                                          module, verify_buffer, verify_len);

        if (err != XND_XLT_OK) {
            throw new XndXltException (err);
        }
    }


    // *****  Xnodus Specific Functions  ***** 


    public XND_INFO GetInfo () { 
        // Reads device information into an IN_XND_INFO struct prepared by init() and copies it
        // into a managed XND_INFO. The scalar fields are assigned one by one, the keys are copied
        // as arrays and the network block is rebuilt as an XND_NET_PARAM.
        DisposedTest();
    	IN_XND_INFO out_struct = new IN_XND_INFO();
    	out_struct.init();
        int err = NativeCall.m_xnd_get_info.Invoke (m_XnodusDeviceContext, ref out_struct);
   	    if (err != XND_XLT_OK) {
   	        throw new XndXltException (err);
        }
    	// The two keys are copied through Utils.createByteArrayCopyFixedSize using the
    	// native-reported xnodus_key_len and admin_key_len, so the managed arrays reflect those
    	// lengths rather than the struct's fixed field size.
    	XND_INFO xnd_info = new XND_INFO () {
    		set_values_mask	= out_struct.set_values_mask,			 
    		sn		= out_struct.sn, 
    		architecture  	= out_struct.architecture, 
    		firmware_rel	= out_struct.firmware_rel, 
    		device_status   = out_struct.device_status ,
   			label		= out_struct.label, 
   			feature_mask  = out_struct.feature_mask, 
    		xnodus_key_type = out_struct.xnodus_key_type, 
    		xnodus_key = Utils.createByteArrayCopyFixedSize(out_struct.xnodus_key, (int)(out_struct.xnodus_key_len)),
    		admin_key_type =  out_struct.admin_key_type,
    		admin_key = Utils.createByteArrayCopyFixedSize(out_struct.admin_key, (int)(out_struct.admin_key_len))
        };
        // Each raw address field from the native network block is wrapped in an XND_IN_ADDR before
        // the network parameter object is built.
        XND_IN_ADDR ip_address = new XND_IN_ADDR(out_struct.net_param.ip_address);
        XND_IN_ADDR subnet_mask = new XND_IN_ADDR(out_struct.net_param.subnet_mask);
        XND_IN_ADDR gateway = new XND_IN_ADDR(out_struct.net_param.gateway);
        XND_IN_ADDR dns1 = new XND_IN_ADDR(out_struct.net_param.dns1);
        XND_IN_ADDR dns2 = new XND_IN_ADDR(out_struct.net_param.dns2);
        // The native dhcp_active field is an integer; 0 becomes false and any other value becomes
        // true. The port is copied unchanged.
        XND_NET_PARAM net_param = new XND_NET_PARAM((out_struct.net_param.dhcp_active == 0 ? false : true),
        												   ip_address, 
        												   subnet_mask,
        												   gateway,
        												   dns1,
        												   dns2,
        												   out_struct.net_param.port);
        xnd_info.net_param = net_param;
        xnd_info.oxy_max_num_licenses = out_struct.oxy_max_num_licenses;
        xnd_info.oxy_dongle_license_expiration_time = out_struct.oxy_dongle_license_expiration_time;
        xnd_info.oxy_max_num_users = out_struct.oxy_max_num_users;
        xnd_info.oxy_users_license_expiration_time = out_struct.oxy_users_license_expiration_time;
        xnd_info.assigned_licenses = out_struct.assigned_licenses;
        xnd_info.users_num = out_struct.users_num;
        xnd_info.running_session_num = out_struct.running_session_num;
        xnd_info.xnodus_time = out_struct.xnodus_time;
        xnd_info.remote_counter = out_struct.remote_counter;
        xnd_info.orc = out_struct.orc;
        return xnd_info;
    }

    /// <summary>
    /// Initializes the device. label must be null or 64 bytes and service_key null or 32 bytes. The
    /// admin and xnodus key lengths are taken from the arrays, with null becoming 0, so those keys
    /// have no fixed size check here.
    /// </summary>
    public void InitDevice (byte [] label, byte [] service_key, 
                            uint admin_key_type, byte [] admin_key, 
                            uint xnodus_key_type, byte [] xnodus_key) { 
        DisposedTest();
        if (label != null && label.Length != XLT_LABEL_LEN) {
            throw new XndXltException (XND_XLT_PARAM_ERROR);
        }
        if (service_key != null && service_key.Length != XLT_KEY_LEN) {
            throw new XndXltException (XND_XLT_PARAM_ERROR);
        }

        uint admin_key_len   = (uint) ((admin_key == null) ? 0 : admin_key.Length);
        uint xnodus_key_len  = (uint) ((xnodus_key == null) ? 0 : xnodus_key.Length);

        int err = NativeCall.m_xnd_init_device.Invoke (m_XnodusDeviceContext, 
                                           label, service_key, 
                                           admin_key_type, admin_key, admin_key_len, 
                                           xnodus_key_type, xnodus_key, xnodus_key_len);
        if (err != XND_XLT_OK) {
            throw new XndXltException (err);
        }
    }
    
    /// <summary>
    /// Sends a single native virginize command with no arguments; a non-OK status is thrown.
    /// </summary>
    public void Virginize () { 
        DisposedTest();
        int err = NativeCall.m_xnd_virginize.Invoke (m_XnodusDeviceContext);
        if (err != XND_XLT_OK) {
            throw new XndXltException (err);
        }
    }

    /// <summary>
    /// Copies an XND_NET_PARAM into the native struct. A null argument throws PARAM_ERROR. Each
    /// address member is dereferenced for its s_addr, so all five must be non-null or a
    /// NullReferenceException is raised before native code runs.
    /// </summary>
    public void SetNetworkParam (XND_NET_PARAM net_param) { 
        DisposedTest();
    	IN_XND_NET_PARAM in_net_params = new IN_XND_NET_PARAM();
    	if (net_param == null) {
    		throw new XndXltException (XND_XLT_PARAM_ERROR);
    	}
    	// The bool is encoded as 1 or 0, matching how GetInfo decodes the same field on the way
    	// back.
    	in_net_params.dhcp_active 		= net_param.dhcp_active ? (uint)1 : (uint)0 ;
    	in_net_params.ip_address 		= net_param.ip_address.s_addr;
    	in_net_params.subnet_mask 		= net_param.subnet_mask.s_addr;
    	in_net_params.gateway 			= net_param.gateway.s_addr;
    	in_net_params.dns1 				= net_param.dns1.s_addr;
    	in_net_params.dns2 				= net_param.dns2.s_addr;
    	in_net_params.port 				= net_param.port;
    	// The padding field is set to zero so the struct sent to native code has no leftover value
    	// there.
    	in_net_params._unused 			= 0 ;
    	
        int err = NativeCall.m_xnd_set_network_param.Invoke (m_XnodusDeviceContext, ref in_net_params);
        if (err != XND_XLT_OK) {
            throw new XndXltException (err);
        }
    }

    /// <summary>
    /// Passes the two masks unchanged to native code; their meaning is defined there, and this
    /// method only turns a non-OK status into an exception.
    /// </summary>
    public void SetVisibleInfo (uint out_mask, uint in_mask) { 
        DisposedTest();
        int err = NativeCall.m_xnd_set_visible_info.Invoke (m_XnodusDeviceContext, out_mask, in_mask);
        if (err != XND_XLT_OK) {
            throw new XndXltException (err);
        }
    }

    /// <summary>
    /// Holds the native user-search cursor between GetUserListStart and GetUserListNext. The struct
    /// is a field so it can be passed by ref and advanced in place by each Next call.
    /// </summary>
    internal class XND_USER_FIND_IMPL : IXND_USER_FIND {
    	public IN_XND_USER_FIND_IDX2 user_find;
    	public XND_USER_FIND_IMPL () {
    		user_find = new IN_XND_USER_FIND_IDX2 ();
    	   	user_find.init();
    	}
    	

    }
    /// <summary>
    /// Initializes the cursor through the native call and hands it back as an opaque IXND_USER_FIND
    /// for later Next calls.
    /// </summary>
    public IXND_USER_FIND GetUserListStart () { 
        DisposedTest();
    	XND_USER_FIND_IMPL out_find = new XND_USER_FIND_IMPL ();
        int err = NativeCall.m_xnd_reserved3.Invoke(m_XnodusDeviceContext, ref out_find.user_find);
            	
        if (err != XND_XLT_OK) {
            throw new XndXltException (err);
        }
        return out_find;
    }

    /// <summary>
    /// Returns the next user name, or null when native code reports USER_FIND_STOP, and writes that
    /// user's index to user_index. A null finder throws PARAM_ERROR.
    /// </summary>
    public XND_USER_NAME GetUserListNext (IXND_USER_FIND xnd_find, out uint user_index) { 
        DisposedTest();
        if (xnd_find == null) {
            throw new XndXltException (XND_XLT_PARAM_ERROR);
        }
        XND_USER_FIND_IMPL xnd_find_impl = null;
        // Objects created by GetUserListStart pass this type check; finders of other types throw
        // PARAM_ERROR instead of being cast.
        if (xnd_find.GetType().IsAssignableFrom (typeof (XND_USER_FIND_IMPL))) {
            xnd_find_impl = (XND_USER_FIND_IMPL) xnd_find;
        } 
        else {
            throw new XndXltException (XND_XLT_PARAM_ERROR);
        }

    	IN_XND_USER_NAME out_struct = new IN_XND_USER_NAME();
    	out_struct.init();
    	// user_index is an out parameter that is also passed by ref to native code, so it must be
    	// assigned before the call.
    	user_index = 0;
        
        int err = NativeCall.m_xnd_reserved4.Invoke (ref xnd_find_impl.user_find, 
                                     m_XnodusDeviceContext, ref out_struct, ref user_index);
        // USER_FIND_STOP is the normal end of the search and is mapped to a null result; any other
        // non-OK status is thrown.
        if (err == XND_XLT_USER_FIND_STOP) {
        	// find process has ended.
        	return null;
        }
        if (err != XND_XLT_OK) {
            throw new XndXltException (err);
        }
        
        return XND_USER_NAME.CreateFromStruct(ref out_struct);
    }
    
    /// <summary>
    /// Convenience overload that discards the user index.
    /// </summary>
    public XND_USER_NAME GetUserListNext (IXND_USER_FIND xnd_find) {
    	uint dummy;
    	return GetUserListNext(xnd_find, out dummy);
    }

    /// <summary>
    /// Fetches one user's record by name into an initialized native struct and converts it with
    /// XND_USER_INFO.CreateFromStruct.
    /// </summary>
    public XND_USER_INFO GetUserInfo (XND_USER_NAME user_name) { 
        DisposedTest();
        IN_XND_USER_NAME name_struct = (IN_XND_USER_NAME) XND_USER_NAME.GetAsStruct(user_name);
        IN_XND_USER_INFO return_struct = new IN_XND_USER_INFO ();
        return_struct.init();
        
        int err = NativeCall.m_xnd_get_user_info.Invoke (m_XnodusDeviceContext, 
                                        ref name_struct, ref return_struct);
        if (err != XND_XLT_OK) {
            throw new XndXltException (err);
        }

        XND_USER_INFO user_info = XND_USER_INFO.CreateFromStruct (ref return_struct);

        return user_info;
    }

    /// <summary>
    /// Same as GetUserInfo but for the user the current session belongs to, so no name is passed.
    /// </summary>
    public XND_USER_INFO GetCurrentUserInfo () { 
        DisposedTest();
        IN_XND_USER_INFO return_struct = new IN_XND_USER_INFO ();
        return_struct.init();

        int err = NativeCall.m_xnd_get_current_user_info.Invoke (m_XnodusDeviceContext, ref return_struct);
        if (err != XND_XLT_OK) {
            throw new XndXltException (err);
        }

        XND_USER_INFO user_info = XND_USER_INFO.CreateFromStruct (ref return_struct);
        return user_info;
    }

    /// <summary>
    /// Builds the native user record for CreateUser and UpdateUser from a managed XND_USER_INFO.
    /// valid_mask becomes set_values_mask, and bit 128 of it controls whether key_type, key and
    /// key_len are filled; otherwise they keep the values from init().
    /// </summary>
    private static IN_XND_USER_INFO CompileInUserInfo (uint valid_mask, XND_USER_INFO user_info) {
    	IN_XND_USER_INFO in_user_info = new IN_XND_USER_INFO();
    	in_user_info.init();
		in_user_info.user_type = user_info.user_type;
    	byte [] param_name = user_info.user_name;
    	// A null user_name is allowed only for the stateless user type (1); any other type without
    	// a name throws PARAM_ERROR.
    	if (param_name  == null && in_user_info.user_type != XND_USERTYPE_STATELESS) {
        	throw new XndXltException (XND_XLT_PARAM_ERROR);
    	}
		if (param_name != null) {
			// Array.Copy copies exactly the length of the native name field, so a non-null
			// user_name must be at least that long or Array.Copy throws.
			Array.Copy (param_name, in_user_info.user_name, in_user_info.user_name.Length);
		}
		
	
            	// The mask is stored first because the key section below reads it back from the
            	// struct.
            	in_user_info.set_values_mask = valid_mask;
		  in_user_info.num_licenses = user_info.num_licenses;
		  in_user_info.max_instances = user_info.max_instances;
		  in_user_info.current_licenses = user_info.current_licenses;
		  in_user_info.license_expiration_time = user_info.license_expiration_time;
		  // The per-module arrays are optional. When present, each is copied for the full length
		  // of the matching native field, so it must be at least that long.
		  uint[] num_licenses_for_module = user_info.num_licenses_for_module;
		  if(num_licenses_for_module != null) {	Array.Copy(num_licenses_for_module, in_user_info.num_licenses_for_module,
		       in_user_info.num_licenses_for_module.Length); 
		  }
		  // The same local variable is reused for the module expiration array; it is again copied
		  // only when non-null.
		  num_licenses_for_module = user_info.module_license_expiration_time;
		  if(num_licenses_for_module != null) {
		Array.Copy(num_licenses_for_module, in_user_info.module_license_expiration_time,
		 in_user_info.module_license_expiration_time.Length); }
		  in_user_info.xlight_index = user_info.xlight_index;
		  in_user_info._unused = 0;
		  in_user_info.permission_mask = user_info.permission_mask;
		  // Example: CreateUser passes 255, so 255 & 128 = 128 and the key is copied. An
		  // UpdateUser mask of 1 gives 1 & 128 = 0, and the key fields stay as init() left them.
		  if ((in_user_info.set_values_mask & USER_INFO_FIELD_KEY) != 0) {
		            in_user_info.key_type = user_info.key_type;
		            param_name = user_info.key;
			    if (param_name == null) {
			    	// With the key bit set, a null key is accepted only together with key type
			    	// NONE (0); any other type without key bytes throws PARAM_ERROR.
			    	if (in_user_info.key_type != XND_KEYTYPE_NONE) {
			    		throw new XndXltException(XND_XLT_PARAM_ERROR);
			    	}
			    }
			    else {
			    	// Keys longer than the fixed native key field throw PARAM_ERROR. Shorter keys
			    	// are copied into the start of the field, and key_len records how many bytes
			    	// are meaningful.
			    	if(param_name.Length > in_user_info.key.Length) {
			    		throw new XndXltException(XND_XLT_PARAM_ERROR);
			    	}
			    	in_user_info.key_len = (uint) param_name.Length;
			    	Array.Copy (param_name, in_user_info.key, param_name.Length);
			    }
		  }
	          // Like _unused above, the second padding field is zeroed before the struct goes to
	          // native code.
	          in_user_info._unused2 = 0;
		return in_user_info;
    }


    /// <summary>
    /// Creates a user with the fixed create mask, so every field group, including the key, is taken
    /// from user_info. A null argument throws PARAM_ERROR.
    /// </summary>
    public void CreateUser (XND_USER_INFO user_info) { 
		DisposedTest();
        if (user_info == null ) {
            throw new XndXltException (XND_XLT_PARAM_ERROR);
        }

        IN_XND_USER_INFO in_user_info = CompileInUserInfo(USER_INFO_FIELDS_FOR_CREATE, user_info);
        int err = NativeCall.m_xnd_create_user.Invoke (m_XnodusDeviceContext, 
                                        ref in_user_info  ); 
        if (err != XND_XLT_OK) {
            throw new XndXltException (err);
        }
    }

    /// <summary>
    /// Updates a user using the caller's own set_values_mask, so only the fields flagged there are
    /// marked as set; the key is included only if bit 128 is set.
    /// </summary>
    public void UpdateUser (XND_USER_INFO user_info) { 
		DisposedTest();
        if (user_info == null ) {
            throw new XndXltException (XND_XLT_PARAM_ERROR);
        }
        IN_XND_USER_INFO in_user_info = CompileInUserInfo(user_info.set_values_mask, user_info);
        int err = NativeCall.m_xnd_update_user.Invoke (m_XnodusDeviceContext, 
                                        ref in_user_info);    
        if (err != XND_XLT_OK) {
            throw new XndXltException (err);
        }
    }

    /// <summary>
    /// Deletes the named user; the name goes to native code as a struct by ref.
    /// </summary>
    public void DeleteUser (XND_USER_NAME user_name) { 
		DisposedTest();
        IN_XND_USER_NAME name_struct = (IN_XND_USER_NAME) XND_USER_NAME.GetAsStruct(user_name);
		int err = NativeCall.m_xnd_delete_user.Invoke (m_XnodusDeviceContext, ref name_struct);
        if (err != XND_XLT_OK) {
            throw new XndXltException (err);
        }
    }
    
    /// <summary>
    /// Sets a new key for the named user. The key length comes from the array, with null becoming
    /// 0, and is passed alongside the key type.
    /// </summary>
    public void ChangeUserKey(XND_USER_NAME user_name, uint key_type, byte[] key) { 
		DisposedTest();
        IN_XND_USER_NAME name_struct = (IN_XND_USER_NAME) XND_USER_NAME.GetAsStruct(user_name);
	    uint key_len =  (uint) ((key == null) ? 0 : key.Length);
		int err = NativeCall.m_xnd_change_user_key.Invoke (m_XnodusDeviceContext, ref name_struct, key_type, key, key_len);
        if (err != XND_XLT_OK) {
            throw new XndXltException (err);
        }
    }



    /// <summary>
    /// Issues the native start-SBL command locally. RemoteCmdStartSBL builds the same request as
    /// encrypted bytes instead.
    /// </summary>
    public void StartSBL () { 
        DisposedTest();
        int err = NativeCall.m_xnd_start_sbl.Invoke (m_XnodusDeviceContext);
        if (err != XND_XLT_OK) {
            throw new XndXltException (err);
        }
    }

    /// <summary>
    /// Closes every session through a single native call; this instance's handle stays valid
    /// afterwards.
    /// </summary>
    public void CloseAllSessions () { 
        DisposedTest();
        int err = NativeCall.m_xnd_close_all_sessions.Invoke (m_XnodusDeviceContext);
        if (err != XND_XLT_OK) {
            throw new XndXltException (err);
        }
    }

    /// <summary>
    /// Virginizes the XLight at the given index through this context.
    /// </summary>
    public void VirginizeXlight (uint xlight_index) { 
        DisposedTest();
        int err = NativeCall.m_xnd_virginize_xlight.Invoke (m_XnodusDeviceContext, xlight_index);
        if (err != XND_XLT_OK) {
            throw new XndXltException (err);
        }
    }

    /// <summary>
    /// Stores a key of the given type; the length comes from the array, with null becoming 0, and
    /// is not checked here.
    /// </summary>
    public void NonVolatileKeySet (uint key_type, byte [] key) { 
        DisposedTest();
    	uint key_len 		=   (uint) ((key == null) ? 0 : key.Length);

        int err = NativeCall.m_xnd_non_volatile_key_set.Invoke (m_XnodusDeviceContext, key_type, key, key_len);
        if (err != XND_XLT_OK) {
            throw new XndXltException (err);
        }
    }

    /// <summary>
    /// The ciphertext buffer is allocated with the plaintext's length, so the output is as long as
    /// the input. A null plaintext gives an empty result when native code accepts a zero length.
    /// </summary>
    public byte [] NonVolatileEncrypt (uint key_type, byte [] plaintext) {
        DisposedTest();
        uint data_len 	=   (uint) ((plaintext == null) ? 0 : plaintext.Length);
        byte [] ciphertext = new byte [data_len];

        int err = NativeCall.m_xnd_non_volatile_encrypt.Invoke (m_XnodusDeviceContext, key_type, plaintext, data_len, ciphertext);
        if (err != XND_XLT_OK) {
            throw new XndXltException (err);
        }
        return ciphertext;
    }

    /// <summary>
    /// Mirror of NonVolatileEncrypt: the plaintext buffer has the ciphertext's length.
    /// </summary>
    public byte [] NonVolatileDecrypt (uint key_type, byte [] ciphertext) { 
        DisposedTest();
        uint data_len	=   (uint) ((ciphertext == null) ? 0 : ciphertext.Length);
        byte [] plaintext = new byte [data_len];

        int err = NativeCall.m_xnd_non_volatile_decrypt.Invoke (m_XnodusDeviceContext, key_type, ciphertext, data_len, plaintext);
        if (err != XND_XLT_OK) {
            throw new XndXltException (err);
        }
        return plaintext;
    }

    /// <summary>
    /// Sets a 64-bit permission mask for the named user.
    /// </summary>
    public void SetPermissionMask (XND_USER_NAME user_name, ulong mask) {
        DisposedTest();
    	IN_XND_USER_NAME name_struct = (IN_XND_USER_NAME) XND_USER_NAME.GetAsStruct(user_name);
        int err = NativeCall.m_xnd_set_permission_mask.Invoke (m_XnodusDeviceContext, ref name_struct, mask);
        if (err != XND_XLT_OK) {
            throw new XndXltException (err);
        }
    }


    /// <summary>
    /// Always returns a 32-byte buffer, whatever the length of the key. The service key is passed
    /// without a length check.
    /// </summary>
    public byte [] VolatileKeyWrap (byte [] key, byte [] service_key) {
        DisposedTest();
        byte [] wrapped_key = new byte[ XLT_KEY_LEN ];
        uint key_len 	= (uint) ((key == null) ? 0 : key.Length);
        int err = NativeCall.m_xnd_volatile_key_wrap.Invoke (m_XnodusDeviceContext, key, key_len, service_key, wrapped_key);
        if (err != XND_XLT_OK) {
            throw new XndXltException (err);
        }
        return wrapped_key;
    }


    /// <summary>
    /// Loads a wrapped key produced by VolatileKeyWrap. It is passed as is, with no length check.
    /// </summary>
    public void VolatileKeySet (byte [] wrapped_key) { 
        DisposedTest();
        int err = NativeCall.m_xnd_volatile_key_set.Invoke (m_XnodusDeviceContext, wrapped_key);
        if (err != XND_XLT_OK) {
            throw new XndXltException (err);
        }
    }

    /// <summary>
    /// Encrypts with the volatile key. The IV is checked only for modes 1 and 3, where it must be
    /// at least 16 or 12 bytes respectively when given. The ciphertext length is learned from a
    /// sizing call with a null buffer, then a second call fills a buffer of that length.
    /// </summary>
    public byte [] VolatileEncrypt (uint key_byte_len, 
                                 uint mode_of_operation, byte [] plaintext, 
                                 byte [] opt_ini_vect, uint gcm_aad_len) {
        DisposedTest();
        if (mode_of_operation == XLT_MOODE_CTR) {
            if (opt_ini_vect != null && opt_ini_vect.Length < XLT_CTR_IVEC_LEN) {
                throw new XndXltException (XND_XLT_PARAM_ERROR);
            }
        }
        else if (mode_of_operation == XLT_MOODE_GCM) {
            if (opt_ini_vect != null && opt_ini_vect.Length < XLT_GCM_IVEC_LEN) {
                throw new XndXltException (XND_XLT_PARAM_ERROR);
            }
        }

        uint plaintext_len 	=   (uint) ((plaintext == null) ? 0 : plaintext.Length);
        uint cyphertext_len = 0;
        // The status of the sizing call is not checked; only the second call's status decides
        // whether to throw.
        NativeCall.m_xnd_volatile_encrypt.Invoke (m_XnodusDeviceContext, key_byte_len, mode_of_operation, plaintext, plaintext_len, opt_ini_vect, gcm_aad_len, null, 0, ref cyphertext_len);
        byte [] ciphertext = new byte [cyphertext_len];
        int err = NativeCall.m_xnd_volatile_encrypt.Invoke (m_XnodusDeviceContext, key_byte_len, mode_of_operation, 
                                             plaintext, plaintext_len, opt_ini_vect, gcm_aad_len, 
                                             ciphertext, (uint) ciphertext.Length, 
                                             ref cyphertext_len);
        if (err != XND_XLT_OK) {
            throw new XndXltException (err);
        }
        // After a successful call, a reported length that differs from the allocated buffer throws
        // CLASS_INTERNAL_ERROR instead of returning a partly filled array.
        if (cyphertext_len != ciphertext.Length) {
        	throw new XndXltException (XND_XLT_CLASS_INTERNAL_ERROR);
        }
        return ciphertext;
    }

    /// <summary>
    /// Same flow as VolatileEncrypt in reverse: the same IV checks, a sizing call, a filling call,
    /// then a length check that throws CLASS_INTERNAL_ERROR on mismatch.
    /// </summary>
    public byte [] VolatileDecrypt (uint key_byte_len, 
                                 uint mode_of_operation, byte [] ciphertext,
                                 byte [] opt_ini_vect, uint gcm_aad_len) { 
        DisposedTest();
        if (mode_of_operation == XLT_MOODE_CTR) {
            if (opt_ini_vect != null && opt_ini_vect.Length < XLT_CTR_IVEC_LEN) {
                throw new XndXltException (XND_XLT_PARAM_ERROR);
            }
        }
        else if (mode_of_operation == XLT_MOODE_GCM) {
            if (opt_ini_vect != null && opt_ini_vect.Length < XLT_GCM_IVEC_LEN) {
                throw new XndXltException (XND_XLT_PARAM_ERROR);
            }
        }

        uint ciphertext_len 	=   (uint) ((ciphertext == null) ? 0 : ciphertext.Length);
        uint plaintext_len = 0;
        NativeCall.m_xnd_volatile_decrypt.Invoke (m_XnodusDeviceContext, key_byte_len, mode_of_operation, ciphertext, ciphertext_len, opt_ini_vect, gcm_aad_len, null, 0, ref plaintext_len);
        byte [] plaintext = new byte [plaintext_len];
        int err = NativeCall.m_xnd_volatile_decrypt.Invoke (m_XnodusDeviceContext, key_byte_len, mode_of_operation, 
                                             ciphertext, ciphertext_len, opt_ini_vect, gcm_aad_len, 
                                             plaintext, (uint) plaintext.Length, ref plaintext_len);
        if (err != XND_XLT_OK) {
            throw new XndXltException (err);
        }
        if (plaintext_len != plaintext.Length) {
        	throw new XndXltException (XND_XLT_CLASS_INTERNAL_ERROR);
        }

       return plaintext;
    }

    /// <summary>
    /// Prepares a session-check message from key data, a counter and random bytes. This native call
    /// does not receive the device handle. It uses the size-then-fill pattern, and the key pointer
    /// is released in finally even when DisposedTest throws first.
    /// </summary>
    public byte [] NeverUseSessionCheckPrepare (IXNodusKeyData key, uint counter_value, byte [] random_data) { 
    	IntPtr key_data_ptr = IntPtr.Zero;
    	try {
	    	DisposedTest();
	    	key_data_ptr = XNodusKeyDataImpl.AcquireFrom (key);
	        uint data_len           =   (uint) ((random_data == null) ? 0 : random_data.Length);
	        uint cyphertext_len = 0;
	        NativeCall.m_xnd_never_use_session_check_prepare.Invoke 
	                                (key_data_ptr, counter_value, random_data, data_len, 
	                                 null, 0, ref cyphertext_len);
	        byte [] ciphertext = new byte [cyphertext_len];
	        int err = NativeCall.m_xnd_never_use_session_check_prepare.Invoke 
	                                (key_data_ptr, counter_value, random_data, data_len, 
	                                 ciphertext, (uint) ciphertext.Length, ref cyphertext_len);
	        if (err != XND_XLT_OK) {
	            throw new XndXltException (err);
	        }
	        if (cyphertext_len != ciphertext.Length) {
	            throw new XndXltException (XND_XLT_CLASS_INTERNAL_ERROR);
	        }
	        return ciphertext;
        }
        finally {
        	XNodusKeyDataImpl.ReleaseKeyData (key_data_ptr);
        }
    }


    /// <summary>
    /// Sends an encrypted session-check message and returns the device's response. The
    /// size-then-fill pattern is used, and the reported length must match the buffer or
    /// CLASS_INTERNAL_ERROR is thrown.
    /// </summary>
    public byte [] StartSessionCheck (uint key_type, byte [] enc_msg) { 
        DisposedTest();
        uint cyphertext_len       =   (uint) ((enc_msg == null) ? 0 : enc_msg.Length);
        uint result_len = 0;

	    NativeCall.m_xnd_start_session_check.Invoke 
                                (m_XnodusDeviceContext, key_type, enc_msg, cyphertext_len, 
                                 null, 0, ref result_len);

        byte [] response = new byte [result_len];
        int err = NativeCall.m_xnd_start_session_check.Invoke 
                                (m_XnodusDeviceContext, key_type, enc_msg, cyphertext_len, 
                                 response, (uint) response.Length, ref result_len);

        if (err != XND_XLT_OK) {
            throw new XndXltException (err);
        }
        if (result_len != response.Length) {
            throw new XndXltException (XND_XLT_CLASS_INTERNAL_ERROR);
        }
        return response;
    }
   
    
    /// <summary>
    /// Next step after StartSessionCheck, with identical buffer handling and length check but a
    /// different native entry point.
    /// </summary>
    public byte [] ContinueSessionCheck (uint key_type, byte [] enc_msg) { 
        DisposedTest();
        uint cyphertext_len       =   (uint) ((enc_msg == null) ? 0 : enc_msg.Length);
        uint result_len = 0;
        NativeCall.m_xnd_continue_session_check.Invoke 
                                (m_XnodusDeviceContext, key_type, enc_msg, cyphertext_len, 
                                 null, 0, ref result_len);
        byte [] response = new byte [result_len];
        int err = NativeCall.m_xnd_continue_session_check.Invoke 
                                (m_XnodusDeviceContext, key_type, enc_msg, cyphertext_len, 
                                 response, (uint) response.Length, ref result_len);
        if (err != XND_XLT_OK) {
            throw new XndXltException (err);
        }
        if (result_len != response.Length) {
            throw new XndXltException (XND_XLT_CLASS_INTERNAL_ERROR);
        }
        return response;
    }

    /// <summary>
    /// Fills a new array of exactly len bytes from native code; a len of 0 gives an empty array.
    /// </summary>
    public byte [] GetTrueRandom (uint len) { 
        DisposedTest();
        byte [] buf = new byte [len];
        int err = NativeCall.m_xnd_get_true_random.Invoke (m_XnodusDeviceContext, buf, len);
        if (err != XND_XLT_OK) {
            throw new XndXltException (err);
        }

        return buf;
    }

    /// <summary>
    /// Converts the command object to its native struct and gets the encrypted remote command bytes
    /// with the size-then-fill pattern. The reported length must equal the buffer length. A null
    /// command throws PARAM_ERROR.
    /// </summary>
    public byte [] RemoteCmdStartSBL (REMOTE_SBL_CMD remote_sbl_cmd) { 
        DisposedTest();
        if (remote_sbl_cmd == null) { 
        	throw new XndXltException(XND_XLT_PARAM_ERROR); 
        }
        IN_REMOTE_SBL_CMD sbl_cmd_param = remote_sbl_cmd.GetAsStruct();
        uint res_len = 0;
        NativeCall.m_xnd_remote_cmd_start_sbl.Invoke 
                                (m_XnodusDeviceContext, ref sbl_cmd_param, 
                                 null, 0, ref res_len);
        byte [] remote_cmd_response = new byte [res_len];
        int err = NativeCall.m_xnd_remote_cmd_start_sbl.Invoke 
                                (m_XnodusDeviceContext, ref sbl_cmd_param, 
                                 remote_cmd_response, (uint) remote_cmd_response.Length, 
                                 ref res_len);
        if (err != XND_XLT_OK) {
            throw new XndXltException (err);
        }
        if (res_len != remote_cmd_response.Length) {
            throw new XndXltException (XND_XLT_CLASS_INTERNAL_ERROR);
        }
        return remote_cmd_response;
    }

    /// <summary>
    /// Decodes an encrypted response into an initialized native struct and converts it with
    /// REMOTE_SBL_RESP.CreateFromStruct. A null array is passed with length 0.
    /// </summary>
    public REMOTE_SBL_RESP RemoteRespStartSBL (byte [] enc_resp) { 
        DisposedTest();
    	IN_REMOTE_SBL_RESP sbl_resp = new IN_REMOTE_SBL_RESP();
    	sbl_resp.init();
    	uint len = (uint) ((enc_resp == null) ? 0 : enc_resp.Length);
        int err = NativeCall.m_xnd_remote_resp_start_sbl.Invoke 
                                (m_XnodusDeviceContext, enc_resp, len, ref sbl_resp);
        if (err != XND_XLT_OK) {
            throw new XndXltException (err);
        }
        return REMOTE_SBL_RESP.CreateFromStruct (ref sbl_resp); 
    }

    /// <summary>
    /// Builds encrypted non-volatile key-set command bytes the same way RemoteCmdStartSBL does:
    /// struct conversion, sizing call, filling call and a length check.
    /// </summary>
    public byte [] RemoteCmdNonVolatileKeySet (REMOTE_NON_VOLATILE_KEY_SET_CMD remote_cmd) { 
        DisposedTest();
        if (remote_cmd == null) { 
        	throw new XndXltException(XND_XLT_PARAM_ERROR); 
        }
        IN_REMOTE_NON_VOLATILE_KEY_SET_CMD set_cmd = remote_cmd.GetAsStruct();
        uint res_len = 0;
        NativeCall.m_xnd_remote_cmd_non_volatile_key_set.Invoke 
                                (m_XnodusDeviceContext, ref set_cmd, 
                                 null, 0, ref res_len);
        byte [] remote_cmd_response = new byte [res_len];
        int err = NativeCall.m_xnd_remote_cmd_non_volatile_key_set.Invoke 
                                (m_XnodusDeviceContext, ref set_cmd, 
                                 remote_cmd_response, (uint) remote_cmd_response.Length, 
                                 ref res_len);
        if (err != XND_XLT_OK) {
            throw new XndXltException (err);
        }
        if (res_len != remote_cmd_response.Length) {
            throw new XndXltException (XND_XLT_CLASS_INTERNAL_ERROR);
        }
        return remote_cmd_response;
    }

    /// <summary>
    /// Decodes the response to a remote non-volatile key-set command into its managed response
    /// type.
    /// </summary>
    public REMOTE_NON_VOLATILE_KEY_SET_RESP RemoteRespNonVolatileKeySet (byte [] enc_resp) { 
        DisposedTest();
    	IN_REMOTE_NON_VOLATILE_KEY_SET_RESP set_resp = new IN_REMOTE_NON_VOLATILE_KEY_SET_RESP();
    	set_resp.init();
    	uint len = (uint) ((enc_resp == null) ? 0 : enc_resp.Length);
        int err = NativeCall.m_xnd_remote_resp_non_volatile_key_set.Invoke 
                                (m_XnodusDeviceContext, enc_resp, len, ref set_resp);
        if (err != XND_XLT_OK) {
            throw new XndXltException (err);
        }
        return REMOTE_NON_VOLATILE_KEY_SET_RESP.CreateFromStruct (ref set_resp); 
    }

    /// <summary>
    /// Builds encrypted update-user command bytes with the same struct, sizing, filling and
    /// length-check steps as the other RemoteCmd methods.
    /// </summary>
    public byte [] RemoteCmdUpdateUser (REMOTE_UPDATE_USER_CMD remote_cmd) { 
        DisposedTest();
        if (remote_cmd == null) { 
        	throw new XndXltException(XND_XLT_PARAM_ERROR); 
        }
        IN_REMOTE_UPDATE_USER_CMD upd_cmd = remote_cmd.GetAsStruct();
        uint res_len = 0;
        NativeCall.m_xnd_remote_cmd_update_user.Invoke 
                                (m_XnodusDeviceContext, ref upd_cmd, 
                                 null, 0, ref res_len);
        byte [] remote_cmd_response = new byte [res_len];
        int err = NativeCall.m_xnd_remote_cmd_update_user.Invoke 
                                (m_XnodusDeviceContext, ref upd_cmd, 
                                 remote_cmd_response, (uint) remote_cmd_response.Length, 
                                 ref res_len);
        if (err != XND_XLT_OK) {
            throw new XndXltException (err);
        }
        if (res_len != remote_cmd_response.Length) {
            throw new XndXltException (XND_XLT_CLASS_INTERNAL_ERROR);
        }
        return remote_cmd_response;
    }

    /// <summary>
    /// Decodes the response to a remote update-user command; a non-OK status is thrown before the
    /// struct is converted.
    /// </summary>
    public REMOTE_UPDATE_USER_RESP RemoteRespUpdateUser (byte [] enc_resp) { 
        DisposedTest();
    	IN_REMOTE_UPDATE_USER_RESP upd_resp = new IN_REMOTE_UPDATE_USER_RESP();
    	upd_resp.init();
    	uint len = (uint) ((enc_resp == null) ? 0 : enc_resp.Length);
        int err = NativeCall.m_xnd_remote_resp_update_user.Invoke 
                                (m_XnodusDeviceContext, enc_resp, len, ref upd_resp);
        if (err != XND_XLT_OK) {
            throw new XndXltException (err);
        }
        return REMOTE_UPDATE_USER_RESP.CreateFromStruct (ref upd_resp); 
    }

    /// <summary>
    /// Builds encrypted delete-user command bytes with the shared RemoteCmd pattern; a null command
    /// throws PARAM_ERROR.
    /// </summary>
    public byte [] RemoteCmdDeleteUser (REMOTE_DELETE_USER_CMD remote_cmd) { 
        DisposedTest();
        if (remote_cmd == null) { 
        	throw new XndXltException(XND_XLT_PARAM_ERROR); 
        }
        IN_REMOTE_DELETE_USER_CMD del_cmd = remote_cmd.GetAsStruct();
        uint res_len = 0;
        NativeCall.m_xnd_remote_cmd_delete_user.Invoke 
                                (m_XnodusDeviceContext, ref del_cmd, 
                                 null, 0, ref res_len);
        byte [] remote_cmd_response = new byte [res_len];
        int err = NativeCall.m_xnd_remote_cmd_delete_user.Invoke 
                                (m_XnodusDeviceContext, ref del_cmd, 
                                 remote_cmd_response, (uint) remote_cmd_response.Length, 
                                 ref res_len);
        if (err != XND_XLT_OK) {
            throw new XndXltException (err);
        }
        if (res_len != remote_cmd_response.Length) {
            throw new XndXltException (XND_XLT_CLASS_INTERNAL_ERROR);
        }
        return remote_cmd_response;
    }

    /// <summary>
    /// Decodes the response to a remote delete-user command into REMOTE_DELETE_USER_RESP.
    /// </summary>
    public REMOTE_DELETE_USER_RESP RemoteRespDeleteUser (byte [] enc_resp) { 
        DisposedTest();
    	IN_REMOTE_DELETE_USER_RESP del_resp = new IN_REMOTE_DELETE_USER_RESP();
    	del_resp.init();
    	uint len = (uint) ((enc_resp == null) ? 0 : enc_resp.Length);
        int err = NativeCall.m_xnd_remote_resp_delete_user.Invoke 
                                (m_XnodusDeviceContext, enc_resp, len, ref del_resp);
        if (err != XND_XLT_OK) {
            throw new XndXltException (err);
        }
        return REMOTE_DELETE_USER_RESP.CreateFromStruct (ref del_resp); 
    }

    /// <summary>
    /// Sends raw bytes and waits up to recv_timeout_ms. Native code returns an unmanaged buffer and
    /// its length rather than filling a managed array. The bytes are copied out and the native
    /// buffer is freed in finally.
    /// </summary>
    public byte [] ApplyRemoteCommand (byte [] send_buf, uint recv_timeout_ms, out int ret_status) { 
    IntPtr recv_buf = IntPtr.Zero;
    try {
        DisposedTest();

        int error_status = 0;
        uint send_buf_len = (uint) ((send_buf == null) ? 0 : send_buf.Length);
        uint recv_buf_len = 0;
    	recv_buf = NativeCall.m_xnd_apply_remote_command.Invoke 
        					(m_XnodusDeviceContext, 
                             send_buf, send_buf_len, 
                             recv_timeout_ms,
                             ref recv_buf_len, 
                             ref error_status);       
    	// A zero pointer signals failure, and the native error_status is thrown; ret_status is
    	// assigned only on the success path.
    	if (recv_buf == IntPtr.Zero) {
            throw new XndXltException (error_status);
    	}
    	// On success the native status is still passed back through ret_status, so callers can
    	// inspect it alongside the data.
    	ret_status = error_status;
       	byte [] recv_buf_bytes = new byte [recv_buf_len];
       	// The received bytes are copied into managed memory before the finally block frees the
       	// native buffer, so the returned array stays valid after the free.
       	System.Runtime.InteropServices.Marshal.Copy (recv_buf, recv_buf_bytes, 0, (int) recv_buf_len);
       	return recv_buf_bytes;
     }
     finally {
     	// The free runs only for a non-zero pointer, so both the failure path and a DisposedTest
     	// exception skip it.
     	if (recv_buf != IntPtr.Zero) {
			NativeCall.m_xnd_free_IntPtr.Invoke(recv_buf);
		}
     }
    }

    /// <summary>
    /// Holds the native log cursor between GetLogListStart and GetLogListNext; it is a field so
    /// each Next call advances it by ref.
    /// </summary>
    internal class XND_LOG_LIST_IMPL : IXND_LOG_LIST {
    	public IN_XND_LOG_LIST log_list;
    	public XND_LOG_LIST_IMPL () {
    		log_list = new IN_XND_LOG_LIST ();
    		log_list.Init();
    	}
    }
    /// <summary>
    /// Starts a log listing filtered by mask and returns the cursor as an opaque IXND_LOG_LIST.
    /// </summary>
    public IXND_LOG_LIST GetLogListStart (uint mask) { 
        DisposedTest();
    	XND_LOG_LIST_IMPL out_list = new XND_LOG_LIST_IMPL ();
        int err = NativeCall.m_xnd_reserved5.Invoke (m_XnodusDeviceContext, mask, ref out_list.log_list);
        if (err != XND_XLT_OK) {
            throw new XndXltException (err);
        }
        return out_list;
    }
    
    /// <summary>
    /// Returns the next log entry, or null at END_OF_LOG. The argument must come from
    /// GetLogListStart, otherwise PARAM_ERROR is thrown.
    /// </summary>
    public XND_LOG_DATA GetLogListNext (IXND_LOG_LIST xnd_log) { 
        DisposedTest();
    	// This check accepts XND_LOG_LIST_IMPL and subclasses of it, so the cast on the next line
    	// cannot fail.
    	if (xnd_log == null || ! typeof (XND_LOG_LIST_IMPL).IsAssignableFrom (xnd_log.GetType()) ) {
            throw new XndXltException (XND_XLT_PARAM_ERROR);
    	}
    	XND_LOG_LIST_IMPL log_list = (XND_LOG_LIST_IMPL) xnd_log;
    	IN_XND_LOG_DATA out_data = new IN_XND_LOG_DATA();
		out_data.Init ();
		
        int err = NativeCall.m_xnd_get_log_list_next.Invoke(m_XnodusDeviceContext, 
                                        ref log_list.log_list, ref out_data);               	
        if (err != XND_XLT_OK) {
        	// END_OF_LOG is the normal end of the listing and becomes null; any other non-OK
        	// status is thrown.
        	if (err == XND_XLT_END_OF_LOG) {
        		return null;
        	}
            throw new XndXltException (err);
        }
        
        return new XND_LOG_DATA (out_data);
    }
    
    // *****  Xlight Mode Functions  ***** 


    public void get_info (out uint version, out uint model, out uint flags, out uint serial, out byte [] label) {
        // The out values are zeroed and a 64-byte label buffer is allocated before the call,
        // because native code writes through refs and into that buffer.
        DisposedTest();
        version = 0;
        model = 0;
        flags = 0;
        serial = 0; 
        label = new byte [XLT_LABEL_LEN];
        int err = NativeCall.m_xnd_xlt_getinfo.Invoke (m_XnodusDeviceContext, ref version, ref model, ref flags, ref serial, label);
        if (err != XND_XLT_OK) {
            throw new XndXltException (err);
        }
    }

    /// <summary>
    /// Same as the byte form, but the 64-byte label is turned into text with
    /// Utils.GetPrintableStringFromArray.
    /// </summary>
    public void get_info (out uint version, out uint model, out uint flags, out uint serial, out string label) { 
        byte [] label_ba;
        get_info (out version, out model, out flags, out serial, out label_ba);
        label = Utils.GetPrintableStringFromArray (label_ba);
    }


    /// <summary>
    /// Sets up the XLight. label is required and must be 64 bytes; password, dongle_key and cr_key
    /// may each be null but must otherwise be exactly 32 bytes.
    /// </summary>
    public void setup (byte [] label, byte [] password, byte [] dongle_key, byte [] cr_key) { 
        DisposedTest();
        if (label == null || label.Length != XLT_LABEL_LEN) { 
            throw new XndXltException (XND_XLT_PARAM_ERROR );
        }
        if (password != null && password.Length != XLT_KEY_LEN) { 
            throw new XndXltException (XND_XLT_PARAM_ERROR );
        }
        if (dongle_key != null && dongle_key.Length != XLT_KEY_LEN) { 
            throw new XndXltException (XND_XLT_PARAM_ERROR );
        }
        if (cr_key != null && cr_key.Length != XLT_KEY_LEN) { 
            throw new XndXltException (XND_XLT_PARAM_ERROR );
        }
        int err = NativeCall.m_xnd_xlt_setup.Invoke (m_XnodusDeviceContext, label, password, dongle_key, cr_key);
        if (err != XND_XLT_OK) {
            throw new XndXltException (err);
        }
    }

    /// <summary>
    /// The text label and password are converted to fixed 64- and 32-byte arrays. A null conversion
    /// result throws PARAM_ERROR, so this overload cannot pass a null password the way the byte
    /// overload can.
    /// </summary>
    public void setup (string label, string password, byte [] dongle_key, byte [] cr_key) { 
        byte []  label_ba       = Utils.StringToByte (label,    XLT_LABEL_LEN );
        byte []  password_ba    = Utils.StringToByte (password, XLT_KEY_LEN );

        if (label_ba == null || password_ba == null) {
        	throw new XndXltException (XND_XLT_PARAM_ERROR);
        }
        setup (label_ba, password_ba, dongle_key, cr_key);
    }

    /// <summary>
    /// Writes one bank. data must be exactly 64 bytes and the password null or 32 bytes.
    /// </summary>
    public void write (byte [] password, uint bank, byte [] data) { 
        DisposedTest();
        if (password != null && password.Length != XLT_KEY_LEN) { 
            throw new XndXltException (XND_XLT_PARAM_ERROR );
        }
        if (data == null || data.Length != XLT_BANK_LEN) { 
            throw new XndXltException (XND_XLT_PARAM_ERROR );
        }
        int err = NativeCall.m_xnd_xlt_write.Invoke (m_XnodusDeviceContext, password, bank, data);
        if (err != XND_XLT_OK) {
            throw new XndXltException (err);
        }
    }

    /// <summary>
    /// Text-password form of write; a password that converts to null is rejected with PARAM_ERROR.
    /// </summary>
    public void write (string password, uint bank, byte [] data) { 
        byte []  password_ba    = Utils.StringToByte (password, XLT_KEY_LEN );

        if (password_ba == null) {
        	throw new XndXltException (XND_XLT_PARAM_ERROR);
        }
        write (password_ba, bank, data);
    }

    /// <summary>
    /// Reads one 64-byte bank. The output buffer is allocated before the password check, but a bad
    /// password length still throws before native code runs.
    /// </summary>
    public byte [] read (byte [] password, uint bank) { 
        DisposedTest();
        byte [] buffer = new byte [ XLT_BANK_LEN ];
        if (password != null && password.Length != XLT_KEY_LEN) { 
            throw new XndXltException (XND_XLT_PARAM_ERROR );
        }
        int err = NativeCall.m_xnd_xlt_read.Invoke (m_XnodusDeviceContext, password, bank, buffer);
        if (err != XND_XLT_OK) {
            throw new XndXltException (err);
        }
        return buffer;
    } 

    /// <summary>
    /// Text-password form of read; the password is converted to the fixed 32-byte length first.
    /// </summary>
    public byte [] read (string password, uint bank) { 
        byte []  password_ba    = Utils.StringToByte (password, XLT_KEY_LEN );

        if (password_ba == null) {
        	throw new XndXltException (XND_XLT_PARAM_ERROR);
        }
       return read (password_ba, bank);
    } 

    /// <summary>
    /// Freezes a bank with an optional 32-byte password.
    /// </summary>
    public void bank_freeze (byte [] password, uint bank) { 
        DisposedTest();
        if (password != null && password.Length != XLT_KEY_LEN) { 
            throw new XndXltException (XND_XLT_PARAM_ERROR );
        }
        int err = NativeCall.m_xnd_xlt_bank_freeze.Invoke (m_XnodusDeviceContext, password, bank);
        if (err != XND_XLT_OK) {
            throw new XndXltException (err);
        }
    } 

    /// <summary>
    /// Text-password form of bank_freeze, with the same null-conversion rejection as the other text
    /// overloads.
    /// </summary>
    public void bank_freeze (string password, uint bank) { 
        byte []  password_ba    = Utils.StringToByte (password, XLT_KEY_LEN );

        if (password_ba == null) {
        	throw new XndXltException (XND_XLT_PARAM_ERROR);
        }
        bank_freeze (password_ba, bank);
    } 

    /// <summary>
    /// Encrypts exactly one 16-byte block on the device; any other length throws PARAM_ERROR.
    /// </summary>
    public byte [] encrypt (byte [] plaintext) { 
        DisposedTest();
        if (plaintext == null || plaintext.Length != XLT_BLOCK_LEN) { 
            throw new XndXltException (XND_XLT_PARAM_ERROR );
        }
        byte [] ciphertext = new byte [ XLT_BLOCK_LEN ];
        int err = NativeCall.m_xnd_xlt_encrypt.Invoke (m_XnodusDeviceContext, plaintext, ciphertext);
        if (err != XND_XLT_OK) {
            throw new XndXltException (err);
        }
        return ciphertext;
    }

    /// <summary>
    /// Decrypts exactly one 16-byte block on the device.
    /// </summary>
    public byte [] decrypt (byte [] ciphertext) { 
        DisposedTest();
        if (ciphertext == null || ciphertext.Length != XLT_BLOCK_LEN) { 
            throw new XndXltException (XND_XLT_PARAM_ERROR );
        }
        byte [] plaintext = new byte [ XLT_BLOCK_LEN ];
        int err = NativeCall.m_xnd_xlt_decrypt.Invoke (m_XnodusDeviceContext, ciphertext, plaintext);
        if (err != XND_XLT_OK) {
            throw new XndXltException (err);
        }
        return plaintext;
    }



    /// <summary>
    /// Sends a 16-byte challenge and returns a 16-byte response.
    /// </summary>
    public byte [] challenge (byte [] challenge) { 
        DisposedTest();
        if (challenge == null || challenge.Length != XLT_BLOCK_LEN) { 
            throw new XndXltException (XND_XLT_PARAM_ERROR );
        }
        byte [] response = new byte [ XLT_BLOCK_LEN ];
        int err = NativeCall.m_xnd_xlt_challenge.Invoke (m_XnodusDeviceContext, challenge, response);
        if (err != XND_XLT_OK) {
            throw new XndXltException (err);
        }
        return response;
    }

    /// <summary>
    /// Locks a bank under a group number with an optional 32-byte password.
    /// </summary>
    public void bank_lock (byte [] password, uint bank, uint group_number) { 
        DisposedTest();
        if (password != null && password.Length != XLT_KEY_LEN) { 
            throw new XndXltException (XND_XLT_PARAM_ERROR );
        }
        int err = NativeCall.m_xnd_xlt_bank_lock.Invoke (m_XnodusDeviceContext, password, bank, group_number);
        if (err != XND_XLT_OK) {
            throw new XndXltException (err);
        }
    }

    /// <summary>
    /// Text-password form of bank_lock.
    /// </summary>
    public void bank_lock (string password, uint bank, uint group_number) { 
        byte []  password_ba    = Utils.StringToByte (password, XLT_KEY_LEN );

        if (password_ba == null) {
        	throw new XndXltException (XND_XLT_PARAM_ERROR);
        }
        bank_lock (password_ba, bank, group_number);
    }

    /// <summary>
    /// Writes a locked bank from an 80-byte transfer buffer, such as one produced by
    /// set_write_locked_serial_check or set_write_locked_group_check.
    /// </summary>
    public void write_locked (uint bank, byte [] transfer_data) { 
        DisposedTest();
        if (transfer_data == null || transfer_data.Length != XLT_BANK_TRANSFER_LEN) { 
            throw new XndXltException (XND_XLT_PARAM_ERROR );
        }
        int err = NativeCall.m_xnd_xlt_write_locked.Invoke (m_XnodusDeviceContext, bank, transfer_data);
        if (err != XND_XLT_OK) {
            throw new XndXltException (err);
        }
    }

    /// <summary>
    /// Reads a locked bank as an 80-byte transfer buffer; decrypt_locked_data can turn it back into
    /// 64 bytes.
    /// </summary>
    public byte [] read_locked (uint bank) { 
        DisposedTest();
        byte [] transfer_data = new byte [ XLT_BANK_TRANSFER_LEN ];
        int err = NativeCall.m_xnd_xlt_read_locked.Invoke (m_XnodusDeviceContext, bank, transfer_data);
        if (err != XND_XLT_OK) {
            throw new XndXltException (err);
        }
        return transfer_data;
    }

    /// <summary>
    /// Builds an 80-byte transfer buffer from a 48-byte payload (64 - 16), the target bank, a new
    /// counter, a serial number and a 32-byte dongle key. The buffer can then be applied with
    /// write_locked.
    /// </summary>
    public byte [] set_write_locked_serial_check (byte [] data, uint bank, uint new_counter, uint serial,  byte [] dongle_key) { 
        DisposedTest();
        if (data == null || data.Length != XLT_BANK_LEN - XLT_META_LEN ) { 
            throw new XndXltException (XND_XLT_PARAM_ERROR );
        }
        if (dongle_key == null || dongle_key.Length != XLT_KEY_LEN ) { 
            throw new XndXltException (XND_XLT_PARAM_ERROR );
        }
        byte [] transfer_data = new byte [ XLT_BANK_TRANSFER_LEN ];
        int err = NativeCall.m_xnd_xlt_set_write_locked_serial_check.Invoke (m_XnodusDeviceContext, 
        	data,  bank, new_counter, serial,  dongle_key, transfer_data);
        if (err != XND_XLT_OK) {
            throw new XndXltException (err);
        }
        return transfer_data;
    }

    /// <summary>
    /// Same as the serial-check version, but the group number is passed in place of the serial.
    /// </summary>
    public byte [] set_write_locked_group_check (byte [] data, uint bank, uint new_counter, uint group_number,  byte [] dongle_key) { 
        DisposedTest();
        if (data == null || data.Length != XLT_BANK_LEN - XLT_META_LEN ) { 
            throw new XndXltException (XND_XLT_PARAM_ERROR );
        }
        if (dongle_key == null || dongle_key.Length != XLT_KEY_LEN ) { 
            throw new XndXltException (XND_XLT_PARAM_ERROR );
        }
        byte [] transfer_data = new byte [ XLT_BANK_TRANSFER_LEN ];
        int err = NativeCall.m_xnd_xlt_set_write_locked_group_check.Invoke (m_XnodusDeviceContext, 
        	data,  bank, new_counter, group_number,  dongle_key, transfer_data);
        if (err != XND_XLT_OK) {
            throw new XndXltException (err);
        }
        return transfer_data;
    }

    /// <summary>
    /// Turns an 80-byte transfer buffer back into a 64-byte bank image using a 32-byte dongle key.
    /// </summary>
    public byte [] decrypt_locked_data (byte [] encrypted_data, byte [] dongle_key) { 
        DisposedTest();
        if (encrypted_data == null || encrypted_data.Length != XLT_BANK_TRANSFER_LEN ) { 
            throw new XndXltException (XND_XLT_PARAM_ERROR );
        }
        if (dongle_key == null || dongle_key.Length != XLT_KEY_LEN ) { 
            throw new XndXltException (XND_XLT_PARAM_ERROR );
        }
        byte [] data = new byte [ XLT_BANK_LEN ];
        int err = NativeCall.m_xnd_xlt_decrypt_locked_data.Invoke (m_XnodusDeviceContext, 
        	encrypted_data, dongle_key, data);
        if (err != XND_XLT_OK) {
            throw new XndXltException (err);
        }
        return data;
    }

    /// <summary>
    /// Reads bank, counter, serial and group from a 64-byte bank image, then returns its first 48
    /// bytes (64 - 16) as the payload.
    /// </summary>
    public byte [] get_info_from_locked_bank (byte [] data, out uint bank, out uint counter, out uint serial, out uint group_number ) { 
        DisposedTest();
        if (data == null || data.Length != XLT_BANK_LEN) { 
            throw new XndXltException (XND_XLT_PARAM_ERROR );
        }
        bank = 0; counter = 0; serial = 0; group_number = 0;
        int err = NativeCall.m_xnd_xlt_get_info_from_locked_bank.Invoke ( 
        	m_XnodusDeviceContext, data,  ref bank, ref counter, ref serial, ref group_number);
        if (err != XND_XLT_OK) {
            throw new XndXltException (err);
        }
        // The payload is the leading 48 bytes of the input; the trailing 16 bytes are not copied
        // into the returned array.
        byte [] plain_data = new byte [ XLT_BANK_LEN - XLT_META_LEN ];
        Array.Copy (data, plain_data, plain_data.Length);
        return plain_data;
    }

    // *****  Xlight Chip Mode Functions  ***** 

    public void virg_demo () { 
        // Single native call with no arguments; a non-OK status is thrown.
        DisposedTest();
        int err = NativeCall.m_xnd_xlt_virg_demo.Invoke (m_XnodusDeviceContext);
        if (err != XND_XLT_OK) {
            throw new XndXltException (err);
        }
    }

    /// <summary>
    /// Second lock variant with the same argument rules as bank_lock but its own native entry
    /// point.
    /// </summary>
    public void bank_lock2 (byte [] password, uint bank, uint group_number) { 
        DisposedTest();
        if (password != null && password.Length != XLT_KEY_LEN) { 
            throw new XndXltException (XND_XLT_PARAM_ERROR );
        }
        int err = NativeCall.m_xnd_xlt_bank_lock2.Invoke (m_XnodusDeviceContext, password, bank, group_number);
        if (err != XND_XLT_OK) {
            throw new XndXltException (err);
        }
    }

    /// <summary>
    /// Text-password form of bank_lock2.
    /// </summary>
    public void bank_lock2 (string password, uint bank, uint group_number) { 
        byte []  password_ba    = Utils.StringToByte (password, XLT_KEY_LEN );

        if (password_ba == null) {
        	throw new XndXltException (XND_XLT_PARAM_ERROR);
        }
        bank_lock2 (password_ba, bank, group_number);
    }

    /// <summary>
    /// Counterpart of set_write_locked_serial_check for the second lock variant: the same 48-byte
    /// payload, 32-byte key and 80-byte output.
    /// </summary>
    public byte [] set_write_locked2_serial_check (byte [] data, uint bank, uint new_counter, uint serial,  byte [] dongle_key) { 
        DisposedTest();
        if (data == null || data.Length != XLT_BANK_LEN - XLT_META_LEN ) { 
            throw new XndXltException (XND_XLT_PARAM_ERROR );
        }
        if (dongle_key == null || dongle_key.Length != XLT_KEY_LEN ) { 
            throw new XndXltException (XND_XLT_PARAM_ERROR );
        }
        byte [] transfer_data = new byte [ XLT_BANK_TRANSFER_LEN ];
        int err = NativeCall.m_xnd_xlt_set_write_locked2_serial_check.Invoke (m_XnodusDeviceContext, 
        	data,  bank, new_counter, serial,  dongle_key, transfer_data);
        if (err != XND_XLT_OK) {
            throw new XndXltException (err);
        }
        return transfer_data;
    }

    /// <summary>
    /// Counterpart of set_write_locked_group_check for the second lock variant.
    /// </summary>
    public byte [] set_write_locked2_group_check (byte [] data, uint bank, uint new_counter, uint group_number,  byte [] dongle_key) { 
        DisposedTest();
        if (data == null || data.Length != XLT_BANK_LEN - XLT_META_LEN ) { 
            throw new XndXltException (XND_XLT_PARAM_ERROR );
        }
        if (dongle_key == null || dongle_key.Length != XLT_KEY_LEN ) { 
            throw new XndXltException (XND_XLT_PARAM_ERROR );
        }
        byte [] transfer_data = new byte [ XLT_BANK_TRANSFER_LEN ];
        int err = NativeCall.m_xnd_xlt_set_write_locked2_group_check.Invoke (m_XnodusDeviceContext, 
        	data,  bank, new_counter, group_number,  dongle_key, transfer_data);
        if (err != XND_XLT_OK) {
            throw new XndXltException (err);
        }
        return transfer_data;
    }

    /// <summary>
    /// Counterpart of decrypt_locked_data for the second lock variant: 80 bytes in, 64 bytes out.
    /// </summary>
    public byte [] decrypt_locked2_data (byte [] encrypted_data, byte [] dongle_key) { 
        DisposedTest();
        if (encrypted_data == null || encrypted_data.Length != XLT_BANK_TRANSFER_LEN ) { 
            throw new XndXltException (XND_XLT_PARAM_ERROR );
        }
        if (dongle_key == null || dongle_key.Length != XLT_KEY_LEN ) { 
            throw new XndXltException (XND_XLT_PARAM_ERROR );
        }
        byte [] data = new byte [ XLT_BANK_LEN ];
        int err = NativeCall.m_xnd_xlt_decrypt_locked2_data.Invoke (m_XnodusDeviceContext, 
        	encrypted_data, dongle_key, data);
        if (err != XND_XLT_OK) {
            throw new XndXltException (err);
        }
        return data;
    }


    /// <summary>
    /// Loads a 32-byte wrapped key into the slot key_index; session_wrap_key produces such keys.
    /// </summary>
    public void session_set_key (uint key_index, byte [] wrapped_key) { 
        DisposedTest();
        if (wrapped_key == null || wrapped_key.Length != XLT_KEY_LEN) { 
            throw new XndXltException (XND_XLT_PARAM_ERROR );
        }
        int err = NativeCall.m_xnd_xlt_session_set_key.Invoke (m_XnodusDeviceContext, key_index, wrapped_key);
        if (err != XND_XLT_OK) {
            throw new XndXltException (err);
        }
    }

    /// <summary>
    /// Encrypts one 16-byte block with the session key in slot key_index.
    /// </summary>
    public byte [] session_encrypt (uint key_index, byte [] plaintext) { 
        DisposedTest();
        if (plaintext == null || plaintext.Length != XLT_BLOCK_LEN) { 
            throw new XndXltException (XND_XLT_PARAM_ERROR );
        }
        byte [] ciphertext = new byte [ XLT_BLOCK_LEN ];
        int err = NativeCall.m_xnd_xlt_session_encrypt.Invoke (m_XnodusDeviceContext, key_index, 
                                    plaintext, ciphertext);
        if (err != XND_XLT_OK) {
            throw new XndXltException (err);
        }
        return ciphertext;
    }

    /// <summary>
    /// Decrypts one 16-byte block with the session key in slot key_index.
    /// </summary>
    public byte [] session_decrypt (uint key_index, byte [] ciphertext) { 
        DisposedTest();
        if (ciphertext == null || ciphertext.Length != XLT_BLOCK_LEN) { 
            throw new XndXltException (XND_XLT_PARAM_ERROR );
        }
        byte [] plaintext = new byte [ XLT_BLOCK_LEN ];
        int err = NativeCall.m_xnd_xlt_session_decrypt.Invoke (m_XnodusDeviceContext, key_index, 
                                    ciphertext, plaintext);
        if (err != XND_XLT_OK) {
            throw new XndXltException (err);
        }
        return plaintext;
    }

    /// <summary>
    /// Wraps a 32-byte session key with a 32-byte dongle key into a 32-byte result, suitable for
    /// session_set_key.
    /// </summary>
    public byte [] session_wrap_key (byte [] session_key, byte [] dongle_key) { 
        DisposedTest();
        if (dongle_key == null || dongle_key.Length != XLT_KEY_LEN) { 
            throw new XndXltException (XND_XLT_PARAM_ERROR );
        }
        if (session_key == null || session_key.Length != XLT_KEY_LEN) { 
            throw new XndXltException (XND_XLT_PARAM_ERROR );
        }
        byte [] wrapped_key = new byte [ XLT_KEY_LEN ];
        int err = NativeCall.m_xnd_xlt_session_wrap_key.Invoke (m_XnodusDeviceContext, 
                                    session_key, dongle_key, wrapped_key);
        if (err != XND_XLT_OK) {
            throw new XndXltException (err);
        }
        return wrapped_key;
    }

    /// <summary>
    /// Only 1024 and 512 bits are accepted. Output buffers are allocated at the exact sizes for
    /// that bit size, for example 260 and 132 bytes for 1024. Other sizes throw before the out
    /// parameters are assigned.
    /// </summary>
    public void rsa_generate_key (uint bit_size, out byte [] private_key, out byte [] public_key) {
        DisposedTest();
        
        if (bit_size == 1024) {
        	private_key 	= new byte [ XLT_RSA_1024_PRIV_LEN ];
        	public_key 		= new byte [ XLT_RSA_1024_PUB_LEN  ];
        }
        else if (bit_size == 512) {
        	private_key 	= new byte [ XLT_RSA_512_PRIV_LEN ];
        	public_key 		= new byte [ XLT_RSA_512_PUB_LEN  ];
        }
        else {
            throw new XndXltException (XND_XLT_PARAM_ERROR); 
        }

        uint private_len = 0;
        uint public_len = 0;
        int err = NativeCall.m_xnd_xlt_rsa_generate_key.Invoke (m_XnodusDeviceContext, bit_size, 
                                    private_key, (uint) private_key.Length, ref private_len, 
                                    public_key, (uint) public_key.Length, ref public_len );
        if (err != XND_XLT_OK) {
            throw new XndXltException (err);
        }
        // Native code reports how many bytes it wrote; if either count differs from the allocated
        // size, PARAM_ERROR is thrown.
        if (private_len != private_key.Length || public_len != public_key.Length) {
            throw new XndXltException (XND_XLT_PARAM_ERROR); 
        }
    }

    /// <summary>
    /// Wraps an RSA private key with a 32-byte dongle key. The key size is inferred from the
    /// private key length, and the output buffer is sized to the matching wrapped length.
    /// </summary>
    public byte [] rsa_wrap_privkey (byte [] private_key, byte [] dongle_key) { 
        DisposedTest();
        if (dongle_key == null || dongle_key.Length != XLT_KEY_LEN) { 
            throw new XndXltException (XND_XLT_PARAM_ERROR ); 
        }
        if (private_key == null) { 
            throw new XndXltException (XND_XLT_PARAM_ERROR ); 
        }
        bool big_key;
        // Example: a 260-byte key is treated as 1024-bit and gets a 272-byte output; a 132-byte
        // key is treated as 512-bit and gets 144 bytes; any other length throws PARAM_ERROR.
        if (private_key.Length == XLT_RSA_1024_PRIV_LEN) {
        	big_key = true;
        }
        else if (private_key.Length == XLT_RSA_512_PRIV_LEN) {
        	big_key = false;
        }
        else {
            throw new XndXltException (XND_XLT_PARAM_ERROR ); 
        }
        
        byte [] wrapped_key;
        
        if (big_key) {
        	wrapped_key = new byte [ XLT_RSA_1024_PRIV_WRAP_LEN ];
        }
        else {
        	wrapped_key = new byte [ XLT_RSA_512_PRIV_WRAP_LEN ];
        }
        
        int err = NativeCall.m_xnd_xlt_rsa_wrap_privkey.Invoke (m_XnodusDeviceContext, 
                                    private_key, (uint) private_key.Length,  dongle_key, 
                                    wrapped_key, (uint) wrapped_key.Length);
        if (err != XND_XLT_OK) {
            throw new XndXltException (err);
        }
        return wrapped_key;
    }


    /// <summary>
    /// Same as rsa_wrap_privkey, plus a serial number sent to native code with the key; the sizes
    /// are inferred in the same way.
    /// </summary>
    public byte [] rsa_wrap_privkey_sn (byte [] private_key, byte [] dongle_key, uint sn) { 
        DisposedTest();
        if (dongle_key == null || dongle_key.Length != XLT_KEY_LEN) { 
            throw new XndXltException (XND_XLT_PARAM_ERROR ); 
        }
        if (private_key == null) { 
            throw new XndXltException (XND_XLT_PARAM_ERROR ); 
        }
        bool big_key;
        if (private_key.Length == XLT_RSA_1024_PRIV_LEN) {
        	big_key = true;
        }
        else if (private_key.Length == XLT_RSA_512_PRIV_LEN) {
        	big_key = false;
        }
        else {
            throw new XndXltException (XND_XLT_PARAM_ERROR ); 
        }
        
        byte [] wrapped_key;
        
        if (big_key) {
        	wrapped_key = new byte [ XLT_RSA_1024_PRIV_WRAP_LEN ];
        }
        else {
        	wrapped_key = new byte [ XLT_RSA_512_PRIV_WRAP_LEN ];
        }
        
        int err = NativeCall.m_xnd_xlt_rsa_wrap_privkey_sn.Invoke (m_XnodusDeviceContext, 
                                    private_key, (uint) private_key.Length,  dongle_key, sn, 
                                    wrapped_key, (uint) wrapped_key.Length);
        if (err != XND_XLT_OK) {
            throw new XndXltException (err);
        }
        return wrapped_key;
    }

    /// <summary>
    /// Loads a wrapped private key of any non-null length; the length is taken from the array and
    /// not checked here.
    /// </summary>
    public void rsa_set_privkey (byte [] wrapped_key) { 
        DisposedTest();
        if (wrapped_key == null) { 
            throw new XndXltException (XND_XLT_PARAM_ERROR ); 
        }
        int err = NativeCall.m_xnd_xlt_rsa_set_privkey.Invoke (m_XnodusDeviceContext, wrapped_key, (uint) wrapped_key.Length);
        if (err != XND_XLT_OK) {
            throw new XndXltException (err);
        }
    }
    
    /// <summary>
    /// The ciphertext buffer is sized to the plaintext length, and both inputs must be non-null.
    /// </summary>
    public byte [] never_use_this_rsa_encrypt (byte [] public_key, byte [] plaintext) { 
        DisposedTest();
        if (public_key == null || plaintext == null) { 
            throw new XndXltException (XND_XLT_PARAM_ERROR ); 
        }
        byte [] ciphertext = new byte [ plaintext.Length ];
        int err = NativeCall.m_xnd_xlt_never_use_this_rsa_encrypt.Invoke (m_XnodusDeviceContext, 
        				public_key, (uint) public_key.Length, 
                        plaintext, (uint) plaintext.Length, ciphertext);
        if (err != XND_XLT_OK) {
            throw new XndXltException (err);
        }
        return ciphertext;
    }
    
    /// <summary>
    /// The plaintext buffer is sized to the ciphertext length; the private key is passed with its
    /// own length.
    /// </summary>
    public byte [] never_use_this_rsa_sw_decrypt (byte [] private_key, byte [] ciphertext) { 
        DisposedTest();
        if (private_key == null || ciphertext == null) { 
            throw new XndXltException (XND_XLT_PARAM_ERROR ); 
        }
        byte [] plaintext = new byte [ ciphertext.Length ];
        int err = NativeCall.m_xnd_xlt_never_use_this_rsa_sw_decrypt.Invoke (m_XnodusDeviceContext, 
                        private_key, (uint) private_key.Length,
                        ciphertext, (uint) ciphertext.Length, plaintext);
        if (err != XND_XLT_OK) {
            throw new XndXltException (err);
        }
        return plaintext;
    }
    
    /// <summary>
    /// Decrypts with the private key held on the device, for example one loaded by rsa_set_privkey;
    /// the output buffer has the ciphertext's length.
    /// </summary>
    public byte [] rsa_decrypt (byte [] ciphertext) { 
        DisposedTest();
        if (ciphertext == null) { 
            throw new XndXltException (XND_XLT_PARAM_ERROR ); 
        }
        byte [] plaintext = new byte [ ciphertext.Length ];
        int err = NativeCall.m_xnd_xlt_rsa_decrypt.Invoke (m_XnodusDeviceContext, 
                        ciphertext, (uint) ciphertext.Length, plaintext);
        if (err != XND_XLT_OK) {
            throw new XndXltException (err);
        }
        return plaintext;
    }


    // *****  Storage Mode Functions  ***** 


    public void storage_get_mem_size (out uint mem_size_in_blocks, out uint enc_mem_size_in_blocks) { 
        // Both out sizes are zeroed before native code writes them through refs.
        DisposedTest();
        mem_size_in_blocks = 0;
        enc_mem_size_in_blocks = 0;
        int err = NativeCall.m_xnd_xlt_storage_get_mem_size.Invoke (m_XnodusDeviceContext, 
                ref mem_size_in_blocks, ref enc_mem_size_in_blocks);
        if (err != XND_XLT_OK) {
            throw new XndXltException (err);
        }
    }

    /// <summary>
    /// Configures storage with a locked size in blocks; both the dongle key and the disk password
    /// must be exactly 32 bytes.
    /// </summary>
    public void storage_set (uint locked_mem_size_in_blocks, byte [] dongle_key, byte [] disk_password) { 
        DisposedTest();
        if (dongle_key == null || dongle_key.Length != XLT_KEY_LEN ) { 
            throw new XndXltException (XND_XLT_PARAM_ERROR ); 
        }
        if (disk_password == null || disk_password.Length != XLT_KEY_LEN ) { 
            throw new XndXltException (XND_XLT_PARAM_ERROR ); 
        }
        int err = NativeCall.m_xnd_xlt_storage_set.Invoke (m_XnodusDeviceContext, 
                                locked_mem_size_in_blocks, dongle_key, disk_password);
        if (err != XND_XLT_OK) {
            throw new XndXltException (err);
        }
    }

    /// <summary>
    /// Unlocks storage with a 32-byte disk password.
    /// </summary>
    public void storage_unlock (byte [] disk_password) {
        DisposedTest();
        if (disk_password == null || disk_password.Length != XLT_KEY_LEN ) { 
            throw new XndXltException (XND_XLT_PARAM_ERROR ); 
        }
        int err = NativeCall.m_xnd_xlt_storage_unlock.Invoke (m_XnodusDeviceContext, disk_password);
        if (err != XND_XLT_OK) {
            throw new XndXltException (err);
        }
    }
    
    /// <summary>
    /// Read-only variant of storage_unlock with the same 32-byte password rule.
    /// </summary>
    public void storage_unlock_ro (byte [] disk_password) { 
        DisposedTest();
        if (disk_password == null || disk_password.Length != XLT_KEY_LEN ) { 
            throw new XndXltException (XND_XLT_PARAM_ERROR ); 
        }
        int err = NativeCall.m_xnd_xlt_storage_unlock_ro.Invoke (m_XnodusDeviceContext, disk_password);
        if (err != XND_XLT_OK) {
            throw new XndXltException (err);
        }
    }

    /// <summary>
    /// Locks storage again with the same 32-byte password rule.
    /// </summary>
    public void storage_lock (byte [] disk_password) { 
        DisposedTest();
        if (disk_password == null || disk_password.Length != XLT_KEY_LEN ) { 
            throw new XndXltException (XND_XLT_PARAM_ERROR ); 
        }
        int err = NativeCall.m_xnd_xlt_storage_lock.Invoke (m_XnodusDeviceContext, disk_password);
        if (err != XND_XLT_OK) {
            throw new XndXltException (err);
        }
    }

    // *****  Counters & Timer Functions  ***** 

    public uint update_get_counter (uint counter, uint subtract_value) { 
        // Passes the counter id and subtract value to native code and returns the count written
        // back through a ref; non-OK throws.
        DisposedTest();
        uint count = 0;
        int err = NativeCall.m_xnd_xlt_update_get_counter.Invoke (m_XnodusDeviceContext, counter, subtract_value, ref count);
        if (err != XND_XLT_OK) {
            throw new XndXltException (err);
        }
        return count;
    }

    /// <summary>
    /// Returns the timer value written back by native code; non-OK throws.
    /// </summary>
    public uint get_timer () { 
        DisposedTest();
        uint timer = 0;
        int err = NativeCall.m_xnd_xlt_get_timer.Invoke (m_XnodusDeviceContext, ref timer);
        if (err != XND_XLT_OK) {
            throw new XndXltException (err);
        }
        return timer;
    }
    
    /// <summary>
    /// Builds an encrypted timer or counter command with a 32-byte dongle key. The runtime type of
    /// tcdata selects one of three native builders, and each uses a sizing call followed by a
    /// filling call. Only the filling call's status is checked.
    /// </summary>
    public byte [] generate_tc_settings (IxleNex.XLight.TimerAndCounters.XLightTCItem tcdata, byte [] dongle_key) { 
        DisposedTest();
        int err = XND_XLT_OK;
        byte [] res_buffer = null;
        uint res_buffer_len = 0;
        if (tcdata == null || dongle_key == null || dongle_key.Length != XLT_KEY_LEN)  { 
            throw new XndXltException (XND_XLT_PARAM_ERROR ); 
        }
        // Timer command: its fields are copied into IN_XLT_TIMER_DATA before the two native calls.
        if (typeof (IxleNex.XLight.TimerAndCounters.XLightTimerCmd).IsAssignableFrom (tcdata.GetType())) {
        	IxleNex.XLight.TimerAndCounters.XLightTimerCmd tc_timer = (IxleNex.XLight.TimerAndCounters.XLightTimerCmd) tcdata;
        	IN_XLT_TIMER_DATA _xlt_timer_data = new IN_XLT_TIMER_DATA();
        	_xlt_timer_data.functions_to_lock_mask 	= tc_timer.functions_to_lock_mask;
        	_xlt_timer_data.timer_value_minutes 	= tc_timer.timer_value_minutes;
        	_xlt_timer_data.idle_time_minutes 		= tc_timer.idle_time_minutes;
        	_xlt_timer_data.cmd_counter 			= tc_timer.cmd_counter;
        	_xlt_timer_data.serial_number 			= tc_timer.serial_number;
       	    NativeCall.m_xnd_xlt_generate_timer_settings.Invoke (m_XnodusDeviceContext, ref _xlt_timer_data, dongle_key, 
                                                null, 0, ref res_buffer_len);
            res_buffer = new byte [ res_buffer_len ];
            err = NativeCall.m_xnd_xlt_generate_timer_settings.Invoke (m_XnodusDeviceContext, ref _xlt_timer_data, dongle_key, 
                                                res_buffer, (uint) res_buffer.Length,  ref res_buffer_len);
        }
        else if (typeof (IxleNex.XLight.TimerAndCounters.XLightCounterCmd).IsAssignableFrom (tcdata.GetType())) {
        	// Counter command: the local reuses the name _xlt_timer_data but holds
        	// IN_XLT_COUNTER_DATA with the trigger mask, lock mask, counter id and value.
        	IxleNex.XLight.TimerAndCounters.XLightCounterCmd tc_counters = (IxleNex.XLight.TimerAndCounters.XLightCounterCmd) tcdata;
        	IN_XLT_COUNTER_DATA _xlt_timer_data = new IN_XLT_COUNTER_DATA();
        	_xlt_timer_data.trigger_functions_mask 	= tc_counters.trigger_functions_mask;
        	_xlt_timer_data.functions_to_lock_mask 	= tc_counters.functions_to_lock_mask;
        	_xlt_timer_data.counter_id 				= tc_counters.counter_id;
        	_xlt_timer_data.counter_value 			= tc_counters.counter_value;
        	_xlt_timer_data.cmd_counter 			= tc_counters.cmd_counter;
        	_xlt_timer_data.serial_number 			= tc_counters.serial_number;
       	    NativeCall.m_xnd_xlt_generate_counter_settings.Invoke (m_XnodusDeviceContext, ref _xlt_timer_data, dongle_key, 
                                                null, 0, ref res_buffer_len);
            res_buffer = new byte [ res_buffer_len ];
            err = NativeCall.m_xnd_xlt_generate_counter_settings.Invoke (m_XnodusDeviceContext, ref _xlt_timer_data, dongle_key, 
                                                res_buffer, (uint) res_buffer.Length,  ref res_buffer_len);
        }
        else if (typeof (IxleNex.XLight.TimerAndCounters.XLightTimerAddValueCmd).IsAssignableFrom (tcdata.GetType())) {
        	// Timer add-value command: only the minutes to add, the command counter and the serial
        	// number are sent.
        	IxleNex.XLight.TimerAndCounters.XLightTimerAddValueCmd tc_timer_add_value = (IxleNex.XLight.TimerAndCounters.XLightTimerAddValueCmd) tcdata;
        	IN_XLT_TIMER_ADD_CMD _xlt_timer_add_data = new IN_XLT_TIMER_ADD_CMD();
        	_xlt_timer_add_data.timer_value_minutes_to_add 	= tc_timer_add_value.timer_value_minutes_to_add;
        	_xlt_timer_add_data.cmd_counter 				= tc_timer_add_value.cmd_counter;
        	_xlt_timer_add_data.serial_number 				= tc_timer_add_value.serial_number;
       	    NativeCall.m_xnd_xlt_generate_timer_add_settings.Invoke (m_XnodusDeviceContext, ref _xlt_timer_add_data, dongle_key, 
                                                null, 0, ref res_buffer_len);
            res_buffer = new byte [ res_buffer_len ];
            err = NativeCall.m_xnd_xlt_generate_timer_add_settings.Invoke (m_XnodusDeviceContext, ref _xlt_timer_add_data, dongle_key, 
                                                res_buffer, (uint) res_buffer.Length,  ref res_buffer_len);
        } 
        else {  
            // Any other XLightTCItem subtype throws PARAM_ERROR, so a new command type needs its
            // own branch here.
            throw new XndXltException (XND_XLT_PARAM_ERROR ); 
        }
        // err holds the status of whichever filling call ran. It starts at XND_XLT_OK, which is
        // overwritten in every branch that reaches this check.
        if (err != XND_XLT_OK) {
            throw new XndXltException (err);
        }
        return res_buffer;
    }
    
    /// <summary>
    /// Applies an encrypted timer or counter command, such as the output of generate_tc_settings;
    /// it must be non-null.
    /// </summary>
    public void enc_apply_timer_counter (byte [] enc_cmd) { 
        DisposedTest();
        if (enc_cmd == null)  { 
            throw new XndXltException (XND_XLT_PARAM_ERROR );
        }
        int err = NativeCall.m_xnd_xlt_enc_apply_timer_counter.Invoke (m_XnodusDeviceContext, enc_cmd, (uint) enc_cmd.Length);
        if (err != XND_XLT_OK) {
            throw new XndXltException (err);
        }
    }

    /// <summary>
    /// Reads the counters as encrypted bytes using a sizing call and a filling call;
    /// timer_counters_retrieve can decode the result.
    /// </summary>
    public byte [] enc_read_counters () { 
        DisposedTest();
        uint buffer_len = 0;
        NativeCall.m_xnd_xlt_enc_read_counters.Invoke (m_XnodusDeviceContext, null, 0, ref buffer_len);
        byte [] buffer = new byte [ buffer_len ];
        int err = NativeCall.m_xnd_xlt_enc_read_counters.Invoke (m_XnodusDeviceContext, buffer, (uint) buffer.Length, ref buffer_len);
        if (err != XND_XLT_OK) {
            throw new XndXltException (err);
        }
        return buffer;
    }

    /// <summary>
    /// Reads the timer as encrypted bytes in the same way as enc_read_counters.
    /// </summary>
    public byte [] enc_read_timer () { 
        DisposedTest();
        uint buffer_len = 0;
        NativeCall.m_xnd_xlt_enc_read_timer.Invoke (m_XnodusDeviceContext, null, 0, ref buffer_len);
        byte [] buffer = new byte [ buffer_len ];
        int err = NativeCall.m_xnd_xlt_enc_read_timer.Invoke (m_XnodusDeviceContext, buffer, (uint) buffer.Length, ref buffer_len);
        if (err != XND_XLT_OK) {
            throw new XndXltException (err);
        }
        return buffer;
    }

    /// <summary>
    /// Decrypts timer/counter data with a 32-byte dongle key into a native struct whose type field
    /// says how to read its dummy word array. The words are then rebuilt into the matching XLight
    /// object and wrapped in an XLightTimerCounterInfo.
    /// </summary>
    public IxleNex.XLight.TimerAndCounters.XLightTimerCounterInfo timer_counters_retrieve (byte [] enc_data, byte [] dongle_key) { 
        DisposedTest();
        if (enc_data == null || dongle_key == null || dongle_key.Length != XLT_KEY_LEN ) {
            throw new XndXltException (XND_XLT_PARAM_ERROR );
        }
        IN_XLT_TIMER_COUNTER_INFO_BIS tc = new IN_XLT_TIMER_COUNTER_INFO_BIS();
        tc.Init();
        int err = NativeCall.m_xnd_xlt_timer_counters_retrieve.Invoke (m_XnodusDeviceContext,
                                enc_data, (uint) enc_data.Length, dongle_key, ref tc);
        if (err != XND_XLT_OK) {
            throw new XndXltException (err);
        }
        IxleNex.XLight.TimerAndCounters.XLightTimerCounterInfo tc_info;
        IxleNex.XLight.TimerAndCounters.XLightTCItem tc_item;
		switch (tc.type) {
			case XLT_TC_WRITE_COUNTER_CMD:
            // Counter command layout: words 1 and 0 combine into the first ulong and words 3 and 2
            // into the second; words 4 to 7 are passed as they are.
            tc_item = new IxleNex.XLight.TimerAndCounters.XLightCounterCmd (
                    Utils.MakeULong (tc.tc.dummy[1], tc.tc.dummy[0]),
                    Utils.MakeULong (tc.tc.dummy[3], tc.tc.dummy[2]),
                    tc.tc.dummy[4],
                    tc.tc.dummy[5],
                    tc.tc.dummy[6],
                    tc.tc.dummy[7]  );
            tc_info = new IxleNex.XLight.TimerAndCounters.XLightTimerCounterInfo (tc_item);
			break;
			
			// Timer command layout: words 1 and 0 combine into a ulong, and words 2 to 5 follow.
			case XLT_TC_WRITE_TIMER_CMD:
            tc_item = new IxleNex.XLight.TimerAndCounters.XLightTimerCmd (
                    Utils.MakeULong (tc.tc.dummy[1], tc.tc.dummy[0]),
                    tc.tc.dummy[2],
                    tc.tc.dummy[3],
                    tc.tc.dummy[4],
                    tc.tc.dummy[5]);
            tc_info = new IxleNex.XLight.TimerAndCounters.XLightTimerCounterInfo (tc_item);
	        break;

			// Timer add-value layout: three plain words taken in order 0, 1, 2.
			case XLT_TC_ADD_TIMER_VALUE_CMD:
            tc_item = new IxleNex.XLight.TimerAndCounters.XLightTimerAddValueCmd(
                    tc.tc.dummy[0],
                    tc.tc.dummy[1],
                    tc.tc.dummy[2]);
            tc_info = new IxleNex.XLight.TimerAndCounters.XLightTimerCounterInfo (tc_item);
            break;

			// Counter data holds 4 records of 8 words each. Example: record i = 2 starts at j = 16
			// and reads words 16 to 23, combining 17/16 and 19/18 into ulongs.
			case XLT_TC_READ_COUNTERS_DATA:
			IxleNex.XLight.TimerAndCounters.XLightTCItem [] tc_item_array = new IxleNex.XLight.TimerAndCounters.XLightTCItem [ 4 ];
			for (int i = 0; i < 4; i++) {
				int j = i*8;
				tc_item = new IxleNex.XLight.TimerAndCounters.XLightCounterData (
                    Utils.MakeULong (tc.tc.dummy[j+1], tc.tc.dummy[j+0]),
                    Utils.MakeULong (tc.tc.dummy[j+3], tc.tc.dummy[j+2]),
                    tc.tc.dummy[j+4],
                    tc.tc.dummy[j+5],
                    tc.tc.dummy[j+6],
                    tc.tc.dummy[j+7]);
                tc_item_array [ i ] = tc_item;
            }
            tc_info = new IxleNex.XLight.TimerAndCounters.XLightTimerCounterInfo (tc_item_array);
			break;

			// Timer data uses the same first six words as the timer command but builds an
			// XLightTimerData.
			case XLT_TC_READ_TIMER_DATA:
            tc_item = new IxleNex.XLight.TimerAndCounters.XLightTimerData (
                    Utils.MakeULong (tc.tc.dummy[1], tc.tc.dummy[0]),
                    tc.tc.dummy[2],
                    tc.tc.dummy[3],
                    tc.tc.dummy[4],
                    tc.tc.dummy[5]);
            tc_info = new IxleNex.XLight.TimerAndCounters.XLightTimerCounterInfo (tc_item);
           	break;
			
			// Unknown or unexpected types throw PARAM_ERROR, so nothing partially decoded is
			// returned.
			default:
            throw new XndXltException (XND_XLT_PARAM_ERROR);
		}
		
        return tc_info;
    }

    // *****  Date Functions  ***** 

    public byte [] enc_read_date () { 
        // Reads the device date as encrypted bytes using a sizing call and then a filling call.
        DisposedTest();
        uint buffer_len = 0;
        NativeCall.m_xnd_xlt_enc_read_date.Invoke (m_XnodusDeviceContext, null, 0, ref buffer_len);
        byte [] buffer = new byte [ buffer_len ];
        int err = NativeCall.m_xnd_xlt_enc_read_date.Invoke (m_XnodusDeviceContext, buffer, (uint) buffer.Length, ref buffer_len);
        if (err != XND_XLT_OK) {
            throw new XndXltException (err);
        }
        return buffer;
    }

    /// <summary>
    /// Reads the date state into a native struct and copies its sixteen fields, in order, into an
    /// XLightDateData.
    /// </summary>
    public IxleNex.XLight.Date.XLightDateData read_date () { 
        DisposedTest();
        IN_XLT_DATE_DATA date = new IN_XLT_DATE_DATA();
        int err = NativeCall.m_xnd_xlt_read_date.Invoke (m_XnodusDeviceContext, ref date);
        if (err != XND_XLT_OK) {
            throw new XndXltException (err);
        }
        return new IxleNex.XLight.Date.XLightDateData (date.functions_to_lock_mask,  
                date.expiration_time,  
                date.device_time,  
                date.max_time_between_updates,  
                date.max_time_between_signed_updates,  
                date.next_signed_update_time,  
                date.challenge_expiration_time,  
                date.max_update_date_error, 
                date.update_date_error,  
                date.max_missing_update_date_error,  
                date.missing_update_date_error,  
                date.max_missing_update_signed_date_error,  
                date.missing_update_signed_date_error,  
                date.stop_reason,  
                date.cmd_counter, 
                date.serial_number
            );
    }

    /// <summary>
    /// Sets the device date to the given time value.
    /// </summary>
    public void set_date (uint time) { 
        DisposedTest();
        int err = NativeCall.m_xnd_xlt_set_date.Invoke (m_XnodusDeviceContext, time);
        if (err != XND_XLT_OK) {
            throw new XndXltException (err);
        }
    }

    /// <summary>
    /// Fetches a date challenge using a sizing call and then a filling call;
    /// generate_signed_date_cmd takes a 16-byte challenge.
    /// </summary>
    public byte [] date_get_challenge () { 
        DisposedTest();
        uint buffer_len = 0;
        NativeCall.m_xnd_xlt_date_get_challenge.Invoke (m_XnodusDeviceContext, null, 0, ref buffer_len);
        byte [] buffer = new byte [ buffer_len ];
        int err = NativeCall.m_xnd_xlt_date_get_challenge.Invoke (m_XnodusDeviceContext, buffer, (uint) buffer.Length, ref buffer_len);
        if (err != XND_XLT_OK) {
            throw new XndXltException (err);
        }
        return buffer;
    }

    /// <summary>
    /// Copies the expiration command fields into the native struct, then gets the encrypted command
    /// with a sizing call and a filling call. Both cmd and a 32-byte dongle key are required.
    /// </summary>
    public byte [] generate_date_expiration_cmd (IxleNex.XLight.Date.XLightDateSetExpirationCmd cmd, 
                                        byte [] dongle_key) {
        DisposedTest();
        if (cmd == null || dongle_key == null || dongle_key.Length != XLT_KEY_LEN) { 
            throw new XndXltException (XND_XLT_PARAM_ERROR); 
        }
        IN_XLT_DATE_SET_EXPIRATION_CMD cmd_temp = new IN_XLT_DATE_SET_EXPIRATION_CMD();
        cmd_temp.functions_to_lock_mask 		= cmd.functions_to_lock_mask;
        cmd_temp.expiration_time = cmd.expiration_time;
        cmd_temp.current_time = cmd.current_time;
        cmd_temp.max_time_between_updates = cmd.max_time_between_updates;
        cmd_temp.max_time_between_signed_updates = cmd.max_time_between_signed_updates;
        cmd_temp.challenge_expiration_time = cmd.challenge_expiration_time;
        cmd_temp.max_update_date_error = cmd.max_update_date_error; 
        cmd_temp.max_missing_update_date_error = cmd.max_missing_update_date_error; 
        cmd_temp.max_missing_update_signed_date_error = cmd.max_missing_update_signed_date_error;
        cmd_temp.cmd_counter = cmd.cmd_counter; 
        cmd_temp.serial_number = cmd.serial_number;
        
        // Only the filling call's status is checked; the sizing call serves only to set
        // buffer_len.
        uint buffer_len = 0;
        NativeCall.m_xnd_xlt_generate_date_expiration_cmd.Invoke (m_XnodusDeviceContext, ref cmd_temp, 
                                                dongle_key, null, 0, ref buffer_len);
        byte [] buffer = new byte [ buffer_len ];
        int err = NativeCall.m_xnd_xlt_generate_date_expiration_cmd.Invoke (m_XnodusDeviceContext, 
        							ref cmd_temp, dongle_key,
                                    buffer, (uint) buffer.Length, ref buffer_len);
        if (err != XND_XLT_OK) {
            throw new XndXltException (err);
        }
        return buffer;
    }

    /// <summary>
    /// Builds a signed date command for a time value from a 16-byte challenge and a 32-byte dongle
    /// key, using a sizing call and a filling call.
    /// </summary>
    public byte [] generate_signed_date_cmd (uint time, byte [] challenge, byte [] dongle_key) { 

        DisposedTest();
        if (challenge == null || challenge.Length != XLT_BLOCK_LEN || 
                dongle_key == null || dongle_key.Length != XLT_KEY_LEN) { 
            throw new XndXltException (XND_XLT_PARAM_ERROR); 
        }
        uint buffer_len = 0;
        NativeCall.m_xnd_xlt_generate_signed_date_cmd.Invoke (m_XnodusDeviceContext, time, 
                                        challenge, (uint) challenge.Length, dongle_key, 
                                        null, 0, ref buffer_len);
        byte [] buffer = new byte [ buffer_len ];
        int err = NativeCall.m_xnd_xlt_generate_signed_date_cmd.Invoke (m_XnodusDeviceContext, time, 
                                        challenge,  (uint) challenge.Length,  dongle_key,
                                        buffer, (uint) buffer.Length, ref buffer_len);
        if (err != XND_XLT_OK) {
            throw new XndXltException (err);
        }
        return buffer;
    }

    /// <summary>
    /// Applies an encrypted date command, such as one from generate_date_expiration_cmd or
    /// generate_signed_date_cmd.
    /// </summary>
    public void apply_date_enc_cmd (byte [] enc_cmd) { 
        DisposedTest();
        if (enc_cmd == null) { 
            throw new XndXltException (XND_XLT_PARAM_ERROR); 
        }
        int err = NativeCall.m_xnd_xlt_apply_date_enc_cmd.Invoke (m_XnodusDeviceContext, enc_cmd, (uint) enc_cmd.Length);
        if (err != XND_XLT_OK) {
            throw new XndXltException (err);
        }
    }
    
    /// <summary>
    /// Decrypts date data with a 32-byte dongle key and rebuilds it from the struct's dummy words
    /// according to its type field, in the same way as timer_counters_retrieve.
    /// </summary>
    public IxleNex.XLight.Date.XLightDateInfo date_enc_retrieve (byte [] enc_data, byte [] dongle_key) { 
        DisposedTest();
        if (enc_data == null || dongle_key == null || dongle_key.Length != XLT_KEY_LEN) {
            throw new XndXltException (XND_XLT_PARAM_ERROR);
        }
        IN_XLT_DATE_INFO_BIS info = new IN_XLT_DATE_INFO_BIS();
        info.Init();
        int err = NativeCall.m_xnd_xlt_date_enc_retrieve.Invoke (m_XnodusDeviceContext,
                                    enc_data, (uint) enc_data.Length, dongle_key, ref info);
        if (err != XND_XLT_OK) {
            throw new XndXltException (err);
        }
        IxleNex.XLight.Date.XLightDateInfo info_local;
        switch (info.type) {
            case XLT_DATE_TYPE_SET_EXPIRATION_CMD:
                info_local = new IxleNex.XLight.Date.XLightDateInfo (new IxleNex.XLight.Date.XLightDateSetExpirationCmd (
                    Utils.MakeULong (info.d.dummy[1], info.d.dummy[0]),  
                     info.d.dummy[2],  
                     info.d.dummy[3],  
                     info.d.dummy[4],  
                     info.d.dummy[5],  
                     info.d.dummy[6],  
                     info.d.dummy[7], 
                     info.d.dummy[8],  
                     info.d.dummy[9],  
                     info.d.dummy[10],  
                     info.d.dummy[11]  ));
            break;
            case XLT_DATE_TYPE_SIGNED_DATE_CMD:
                // Signed date command: words 0 to 3 are written into a 16-byte challenge at byte
                // offsets 0, 4, 8 and 12 by Utils.uti_lten32_write, and word 4 is the second
                // argument.
                byte [] challenge = new byte [16];
                Utils.uti_lten32_write (challenge,  0,  info.d.dummy[0]);
                Utils.uti_lten32_write (challenge,  4,  info.d.dummy[1]);
                Utils.uti_lten32_write (challenge,  8,  info.d.dummy[2]);
                Utils.uti_lten32_write (challenge, 12,  info.d.dummy[3]);
                info_local = new IxleNex.XLight.Date.XLightDateInfo (new IxleNex.XLight.Date.XLightDateSignedDateCmd (challenge, info.d.dummy[4]));
            break;
            case XLT_DATE_TYPE_DATA:
                info_local = new IxleNex.XLight.Date.XLightDateInfo (new IxleNex.XLight.Date.XLightDateData (
                        Utils.MakeULong (info.d.dummy[1], info.d.dummy[0]),  
                         info.d.dummy[2],  
                         info.d.dummy[3],  
                         info.d.dummy[4],  
                         info.d.dummy[5],  
                         info.d.dummy[6],  
                         info.d.dummy[7], 
                         info.d.dummy[8],  
                         info.d.dummy[9],  
                         info.d.dummy[10],  
                         info.d.dummy[11],  
                         info.d.dummy[12],  
                         info.d.dummy[13],  
                         info.d.dummy[14],  
                         info.d.dummy[15],  
                         info.d.dummy[16]  ));
            break;
            case XLT_DATE_TYPE_CHALLENGE:
                // Challenge type: words 0 and 1 are the leading arguments, and words 2 to 5 are
                // written into the 16-byte challenge at offsets 0, 4, 8 and 12.
                challenge = new byte [16];
                Utils.uti_lten32_write (challenge,  0,  info.d.dummy[2]);
                Utils.uti_lten32_write (challenge,  4,  info.d.dummy[3]);
                Utils.uti_lten32_write (challenge,  8,  info.d.dummy[4]);
                Utils.uti_lten32_write (challenge, 12,  info.d.dummy[5]);
                info_local = new IxleNex.XLight.Date.XLightDateInfo (new IxleNex.XLight.Date.XLightDateChallenge (info.d.dummy[0], info.d.dummy[1], challenge));
            break;
            // An unknown type and any unlisted value both throw PARAM_ERROR.
            case XLT_DATE_TYPE_UNKNOWN:
            default:
            	throw new XndXltException (XND_XLT_PARAM_ERROR);
            }
        return info_local;
    }

    /// <summary>
    /// Sends a management command. args is converted to bytes only when non-null, otherwise null is
    /// passed.
    /// </summary>
    public void date_manage (uint cmd, uint device, uint options, string args, byte [] label) { 
        DisposedTest();
        // Only labels shorter than 64 bytes are rejected here, so a longer label is accepted,
        // unlike the exact-length checks elsewhere; a null label is also allowed.
        if (label != null && label.Length < XLT_LABEL_LEN) {
            throw new XndXltException (XND_XLT_PARAM_ERROR );
        }
        byte [] args_temp = null;
        if (args != null) {
            args_temp = Utils.StringToByteAddZeroTermExceptionOnEncoding (args);
        }
        int err = NativeCall.m_xnd_xlt_date_manage.Invoke (m_XnodusDeviceContext, cmd, device, options, args_temp, label);
        if (err != XND_XLT_OK) {
            throw new XndXltException (err);
        }
    }

    /// <summary>
    /// Returns the number of log records native code reports; non-OK throws.
    /// </summary>
    public uint date_manage_get_num_log_records () { 
        DisposedTest();
        uint num_records = 0;
        int err = NativeCall.m_xnd_xlt_date_manage_get_num_log_records.Invoke (m_XnodusDeviceContext, ref num_records);
        if (err != XND_XLT_OK) {
            throw new XndXltException (err);
        }
        return num_records;
    }

    /// <summary>
    /// Fetches up to num_entries records starting at starting_index into a flat uint buffer of 5
    /// values per record. Only the count native code reports back is turned into XLightDateLog
    /// objects.
    /// </summary>
    public IxleNex.XLight.Date.XLightDateLog [] date_manage_get_log_records (uint starting_index, uint num_entries) { 
        DisposedTest();
        // num_entries must be between 1 and 100000, which bounds the buffer at 500000 uints.
        if (num_entries > DLOG_MAX_ENTRIES || num_entries == 0) {
            throw new XndXltException (XND_XLT_PARAM_ERROR );
        }
        uint returned_num_entries = 0;
        uint [] buffer = new uint[num_entries * DLOG_ITEMS_PER_RECORD];
        int err = NativeCall.m_xnd_xlt_date_manage_get_log_records.Invoke (m_XnodusDeviceContext, starting_index, num_entries, 
                        buffer, ref returned_num_entries);
        if (err != XND_XLT_OK) {
            throw new XndXltException (err);
        }
        // The result array is sized by returned_num_entries, so fewer records than requested
        // produce a shorter array; the rest of the buffer is ignored.
        IxleNex.XLight.Date.XLightDateLog [] log_data_array = new IxleNex.XLight.Date.XLightDateLog [ returned_num_entries ];
        for (int i = 0; i < log_data_array.Length; i++) {
            // Example: record i = 3 reads date from buffer[15], operation from [16], status from
            // [17], time from [18] and additional info from [19]. Operation and status are cast to
            // int.
            log_data_array [ i ] = new IxleNex.XLight.Date.XLightDateLog (
            		buffer [i * DLOG_ITEMS_PER_RECORD + DLOG_DATE],
 	                (int) buffer [i * DLOG_ITEMS_PER_RECORD + DLOG_OPERATION], 
                    (int) buffer [i * DLOG_ITEMS_PER_RECORD + DLOG_STATUS],
                    buffer [i * DLOG_ITEMS_PER_RECORD + DLOG_TIME],
                    buffer [i * DLOG_ITEMS_PER_RECORD + DLOG_ADDITIONAL_INFO]);
        }
        return log_data_array;
    }

    /// <summary>
    /// Reports success as a bool instead of throwing for native failures; only a password of a
    /// length other than 32 bytes throws. The already_open value written by native code is not
    /// returned to the caller.
    /// </summary>
    public bool c_open_session (byte [] password) { 
        DisposedTest();
        if (password != null && password.Length != XLT_KEY_LEN) {
            throw new XndXltException (XND_XLT_PARAM_ERROR);
        }
        uint already_open = 0;
        int err = NativeCall.m_xnd_xlt_c_open_session.Invoke (m_XnodusDeviceContext, password, ref already_open);
        return (err == XND_XLT_OK);
    }

    /// <summary>
    /// Closes the session opened by c_open_session; unlike the open call, a non-OK status is
    /// thrown.
    /// </summary>
    public void c_close_session () { 
        DisposedTest();
        int err = NativeCall.m_xnd_xlt_c_close_session.Invoke (m_XnodusDeviceContext);
        if (err != XND_XLT_OK) {
            throw new XndXltException (err);
        }
    }
    
    // *****  Chip Mode Functions  ***** 

    public byte [] config_modules_cmd_wrap (ulong modules_mask, byte [] dongle_key, 
                                                          uint counter, uint opt_sn) { 
        // Builds an encrypted module configuration command for modules_mask with a counter and an
        // optional serial, using a sizing call and a filling call. dongle_key may be null but must
        // otherwise be 32 bytes.
        DisposedTest();
        if (dongle_key != null && dongle_key.Length != XLT_KEY_LEN) {
            throw new XndXltException (XND_XLT_PARAM_ERROR);
        }

        uint buffer_len = 0;
        NativeCall.m_xnd_xlt_config_modules_cmd_wrap.Invoke (m_XnodusDeviceContext, modules_mask, dongle_key, counter, opt_sn, null, 0, ref buffer_len);
        byte [] buffer = new byte [ buffer_len ];
        int err = NativeCall.m_xnd_xlt_config_modules_cmd_wrap.Invoke (m_XnodusDeviceContext, modules_mask, dongle_key, counter, opt_sn, buffer, (uint) buffer.Length, ref buffer_len);
        if (err != XND_XLT_OK) {
            throw new XndXltException (err);
        }
        return buffer;
    }

    /// <summary>
    /// Applies a command from config_modules_cmd_wrap; a null command is passed with length 0, and
    /// native code decides the outcome.
    /// </summary>
    public void config_modules_apply (byte [] cmd) { 
        DisposedTest();
        uint cmd_len = (uint) ((cmd == null) ? 0 : cmd.Length);
        int err = NativeCall.m_xnd_xlt_config_modules_apply.Invoke (m_XnodusDeviceContext, cmd, cmd_len);
        if (err != XND_XLT_OK) {
            throw new XndXltException (err);
        }
    }

    /// <summary>
    /// Builds an encrypted command that sets a module key, with the key length taken from the
    /// array, using a sizing call and a filling call; the dongle_key rules are the same as in
    /// config_modules_cmd_wrap.
    /// </summary>
    public byte [] set_modules_key_cmd_wrap (uint key_type, byte [] key, byte [] dongle_key, uint opt_sn) { 
        DisposedTest();
        if (dongle_key != null && dongle_key.Length != XLT_KEY_LEN) {
            throw new XndXltException (XND_XLT_PARAM_ERROR);
        }
        uint key_len = (uint) ((key == null) ? 0 : key.Length);

        uint buffer_len = 0;
        NativeCall.m_xnd_xlt_set_modules_key_cmd_wrap.Invoke (m_XnodusDeviceContext, key_type, key, key_len, dongle_key, opt_sn, null, 0, ref buffer_len);
        byte [] buffer = new byte [ buffer_len ];
        int err = NativeCall.m_xnd_xlt_set_modules_key_cmd_wrap.Invoke (m_XnodusDeviceContext, key_type, key, key_len, dongle_key, opt_sn, buffer, (uint) buffer.Length, ref buffer_len);
        if (err != XND_XLT_OK) {
            throw new XndXltException (err);
        }
        return buffer;
    }

    /// <summary>
    /// Applies a command from set_modules_key_cmd_wrap; a null command is passed with length 0.
    /// </summary>
    public void set_modules_key_apply (byte [] cmd) { 
        DisposedTest();
        uint cmd_len = (uint) ((cmd == null) ? 0 : cmd.Length);
        int err = NativeCall.m_xnd_xlt_set_modules_key_apply.Invoke (m_XnodusDeviceContext, cmd, cmd_len);
        if (err != XND_XLT_OK) {
            throw new XndXltException (err);
        }
    }

	#pragma warning restore 618
}
}
