using System;

namespace Vallalia.Interop
{
    /// <summary>
    /// Contains flags that are used to provide details about a new object that is to be created.
    /// </summary>
    [Flags] 
    internal enum CLSCTX 
    {
		/// <summary>
		/// The code that creates and manages objects of this class is a DLL that runs in the same process as the caller of the function specifying the class context.
		/// </summary>
		INPROC_SERVER = 0x1,
		/// <summary>
		/// Indicates that the in-process handler code for the object is loaded.
		/// </summary>
		INPROC_HANDLER = 0x2,
		/// <summary>
		/// The EXE code that creates and manages objects of this class is loaded in a separate process space.
		/// </summary>
		LOCAL_SERVER =	0x4,
		/// <summary>
		/// A 16-bit in-process server context.
		/// </summary>
		INPROC_SERVER16	= 0x8,
		/// <summary>
		/// A remote machine context.
		/// </summary>
		REMOTE_SERVER	= 0x10,
		/// <summary>
		/// A 16-bit in-process handler context.
		/// </summary>
		INPROC_HANDLER16 = 0x20,
		/// <summary>
		/// Reserved.
		/// </summary>
		RESERVED1 = 0x40,
		/// <summary>
		/// Reserved.
		/// </summary>
		RESERVED2 = 0x80,
		/// <summary>
		/// Reserved.
		/// </summary>
		RESERVED3 = 0x100,
		/// <summary>
		/// Reserved.
		/// </summary>
		RESERVED4 = 0x200,
		/// <summary>
		/// Specifies that any class object used in the activation will not be downloaded from the Active Directory if it is not available locally.
		/// </summary>
		NO_CODE_DOWNLOAD = 0x400,
		/// <summary>
		/// Reserved.
		/// </summary>
		RESERVED5 = 0x800,
		/// <summary>
		/// Specifies that marshaling code should not be downloaded from the Active Directory if it is not available locally.
		/// </summary>
		NO_CUSTOM_MARSHAL = 0x1000,
		/// <summary>
		/// Specifies that the activation may download code from the directory service or the Internet.
		/// </summary>
		ENABLE_CODE_DOWNLOAD = 0x2000,
		/// <summary>
		/// Specifies that activation failures are not logged.
		/// </summary>
		NO_FAILURE_LOG = 0x4000,
		/// <summary>
		/// Disables activate-as-activator activations for this activation only. This flag cannot be combined with CLSCTX_ENABLE_AAA.
		/// </summary>
		DISABLE_AAA = 0x8000,
		/// <summary>
		/// Enables activate-as-activator activations for this activation only. This flag cannot be combined with CLSCTX_DISABLE_AAA.
		/// </summary>
		ENABLE_AAA = 0x10000,
		/// <summary>
		/// Begins the activation from the default context of the current apartment.
		/// </summary>
		FROM_DEFAULT_CONTEXT = 0x20000,
		/// <summary>
		/// Must be set with CLSCTX_LOCAL_SERVER. Forces the server to be launched 32-bit on 64-bit systems. Do not use this flag with CLSCTX_ACTIVATE_64_BIT_SERVER.
		/// </summary>
		ACTIVATE_32_BIT_SERVER = 0x40000,
		/// <summary>
		/// Must be set with CLSCTX_LOCAL_SERVER. Forces the server to be launched 64-bit on 64-bit systems. Do not use this flag with CLSCTX_ACTIVATE_32_BIT_SERVER.
		/// </summary>
		ACTIVATE_64_BIT_SERVER = 0x80000,
		/// <summary>
		/// Uses the caller's thread token for the activation (cloaking).
		/// </summary>
		ENABLE_CLOAKING = 0x100000,
        /// <summary>
        /// Bitmask
        /// </summary>
        PS_DLL = unchecked((int)0x80000000)
    }
}
