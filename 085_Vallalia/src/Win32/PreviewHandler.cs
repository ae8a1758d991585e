/*
 * Wraps a Windows shell preview handler COM object so a Windows Forms host can show a file preview
 * inside its own window. The static FromCLSID creates the handler, out of process first and in
 * process as a fallback. The static GetPreviewHandlerCLSID maps a file extension to a CLSID
 * through a cached dictionary, the registry and a built-in table of known formats. A caller then
 * runs Initialize with a file or stream, SetParent to give the handler a window, Update to render,
 * and CleanUp or Dispose to unload and release it. For out-of-process handlers, calls made while
 * the thread is handling a sent message are posted to the creating synchronization context instead
 * of run at once.
 */
namespace Vallalia.Win32 {
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    using System.IO;
    using System.Diagnostics;
    using System.Text;
    using System.Windows.Forms;
    using System.Xml;
    using System.Collections.Generic;
    using Vallalia.IO;
    using Vallalia.Interop;

    /// <summary>
    /// The debugger shows the friendly name read from the registry, or the bare CLSID when none was
    /// found. Instances are only made through the private constructor, which FromCLSID calls once a
    /// COM object has been created and queried for its interfaces.
    /// </summary>
    [ DebuggerDisplay("{friendlyName}") ]
    class PreviewHandler: MarshalByRefObject, IDisposable
    {
        /// <summary>
        /// STANDARD PREVIEW HANDLERS available in (english) Windows Vista or higher:
        /// get{CLSID}/FriendlyName/FileTypes:
        /// {BFD468D2-D0A0-4bdc-878C-E69C2F5B435D}: (never used on my system) Windows Mail (HTML) .htm .html .mht
        /// {b9815375-5d7f-4ce2-9245-c9d4da436930}: (never used on my system) Windows Mail (MIME) .eml
        /// {92dbad9f-5025-49b0-9078-2d78f935e341}: (never used on my system) Windows Mail (MIME) .eml .nws
        /// {8a7cae0e-5951-49cb-bf20-ab3fa1e44b01}: Windows Font Previewer .ttf .ttc .otf
        /// {031EE060-67BC-460d-8847-E4A7C5E45A27}: Windows Media Player Preview Handler .avi .wav .snd .au .mid .rmi .mp3 .m3u .ra .aif .aifc .aiff .m4a .mp4 .wma .wmv .mpg .mpeg .asf .asx .wmx .asr .wvx .wax .m1v .mpv2 .mpa .mpe .vob .otf
        /// {53BEDF0B-4E5B-4183-8DC9-B844344FA104}: Windows MAPI Preview .msg
        /// {49400A7C-81A8-4F52-8CCE-D54739EE87EC},{DC6EFB56-9CFA-464D-8880-44885D7DC193}: (never used on my system) Adobe PDF Preview Handler .pdf 
        /// {00020827-0000-0000-C000-000000000046}: Microsoft Office Excel Register::\\HKEY_CLASSES_ROOT\.xls,.xlt,.xla\ShellEx\{8895b1c6-b41f-4c1c-a562-0d564250836f} .xls .xlt .xla
        /// {00029C31-0000-0000-C000-000000000046}: 32Bit InprocServer32 OFFICEXX => OFFICEMSEXCEL.DLL (30,66,0,9724)
        /// {85862EDA-F507-4d5b-ACA9-BB2C34A85682}: XPS preview handler .xps
        /// {65235197-874B-4A07-BDC5-E65EA825B718}: PowerPoint handler .ppt .pps .pptx .ppsx
        /// {84F66100-FF7C-4fb4-B0C0-02CD7FB668FE}: Word preview handler .doc.dot .docx .wiki .dotx
        /// UNINSTALLED PREVIEW HANDLERS:
        /// {28478CCE-B299-441C-9B32-98874028A695}
        /// {42042206-2D85-11D3-8CFF-005004838597}
        /// </summary>
        internal static readonly Guid AdobePDFPreviewHandler = new Guid("49400A7C-81A8-4F52-8CCE-D54739EE87EC");
        /// <summary>
        /// The two Adobe CLSIDs are checked in FromCLSID to skip the in-process attempt. The
        /// others, apart from those not listed in GetKnownHandlerCLSID, are returned there as
        /// fallbacks for extensions with no registered handler.
        /// </summary>
        internal static readonly Guid AdobeVistaPDFPreviewHandler = new Guid("DC6EFB56-9CFA-464D-8880-44885D7DC193");
        internal static readonly Guid WindowsFontPreviewer = new Guid("8a7cae0e-5951-49cb-bf20-ab3fa1e44b01");
        internal static readonly Guid WindowsMediaPlayerPreviewer = new Guid("031EE060-67BC-460d-8847-E4A7C5E45A27");
        internal static readonly Guid WindowsMAPIPreview = new Guid("53BEDF0B-4E5B-4183-8DC9-B844344FA104");
        internal static readonly Guid WindowsMailHtml1 = new Guid("BFD468D2-D0A0-4bdc-878C-E69C2F5B435D");
        internal static readonly Guid WindowsMailHtml2 = new Guid("f8b8412b-dea3-4130-b36c-5e8be73106ac");
        internal static readonly Guid WindowsMailMime1 = new Guid("92dbad9f-5025-49b0-9078-2d78f935e341");
        internal static readonly Guid WindowsMailMime2 = new Guid("b9815375-5d7f-4ce2-9245-c9d4da436930");
        internal static readonly Guid OfficeWord = new Guid("84F66100-FF7C-4fb4-B0C0-02CD7FB668FE");
        internal static readonly Guid XPSRichPreview = new Guid("85862EDA-F507-4d5b-ACA9-BB2C34A85682");
        internal static readonly Guid Excel = new Guid("00020827-0000-0000-C000-000000000046");
        internal static readonly Guid PowerPoint = new Guid("65235197-874B-4A07-BDC5-E65EA825B718");

        /// <summary>
        /// Read from the registry in FromCLSID, or the CLSID text when the registry has no name; it
        /// is used in every trace message.
        /// </summary>
        private readonly string friendlyName;
        private readonly Guid clsid;
        /// <summary>
        /// Not readonly because Dispose releases the COM object and sets this to null; every public
        /// method checks it for null first.
        /// </summary>
        private IPreviewHandler handler;
        /// <summary>
        /// The four initialization interfaces are obtained by casting the same COM object as the
        /// handler; any of them may be null, but CreateInstance never hands back a handler where
        /// all four are null.
        /// </summary>
        private readonly IInitializeWithStream initWithStream;
        private readonly IInitializeWithFile initWithFile;
        private readonly IInitializeWithItem initWithItem;
        private readonly IPersistFile persistFile;
        /// <summary>
        /// Created only for out-of-process handlers; while non-null it lets calls be posted back to
        /// the synchronization context that was current when the handler was created.
        /// </summary>
        private AsyncOperation asyncOperation;
        /// <summary>
        /// Set only when one of the Initialize paths succeeds; Update renders nothing until it is
        /// true.
        /// </summary>
        private bool initialized = false;
        /// <summary>
        /// These four fields belong to the current Initialize call and are released by CleanUp: the
        /// stream wrapper is disposed, the shell item released and the file deleted when deleteFile
        /// was passed.
        /// </summary>
        private ComStream comStream;
        private IShellItem shellItem;
        private string fileName;
        private bool deleteFile;

        /// <summary>
        /// Managed layout of the COM LICINFO structure; cbLicInfo is filled with the structure's
        /// own size before the structure is handed to GetLicInfo, as that call expects.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private sealed class TagLICINFO
        {
            [MarshalAs(UnmanagedType.U4)]
            public int cbLicInfo = Marshal.SizeOf(typeof(TagLICINFO));
            public int fRuntimeAvailable;
            public int fLicVerified;
        }

        /// <summary>
        /// Declaration of the standard COM IClassFactory2 interface. With an IUnknown-based
        /// interface the order of the methods below fixes the vtable slots, so they must stay in
        /// this order.
        /// </summary>
        [ ComImport,
          InterfaceType(ComInterfaceType.InterfaceIsIUnknown),
          Guid("B196B28F-BAB4-101A-B69C-00AA00341D07") ]
        private interface IClassFactory2 {
            void CreateInstance(
                [In, MarshalAs(UnmanagedType.Interface)] object unused,
                [In] ref Guid refiid,
                [Out, MarshalAs(UnmanagedType.LPArray)] object[] ppunk
                );
            
            void LockServer(
                int fLock);
            
            void GetLicInfo(
                [Out] TagLICINFO licInfo);
            
            void RequestLicKey(
                [In, MarshalAs(UnmanagedType.U4)] int dwReserved,
                [Out, MarshalAs(UnmanagedType.LPArray)] string[] pBstrKey);
            
            void CreateInstanceLic(
                [In, MarshalAs(UnmanagedType.Interface)] object pUnkOuter,
                [In, MarshalAs(UnmanagedType.Interface)] object pUnkReserved,
                [In] ref Guid riid,
                [In, MarshalAs(UnmanagedType.BStr)] string bstrKey,
                [Out, MarshalAs(UnmanagedType.Interface)] out object ppVal);
        }

        // ReSharper disable once InconsistentNaming
        [DllImport("ole32.dll", ExactSpelling = true, PreserveSig = false)]
        private static extern
        IClassFactory2 CoGetClassObject(
            [In] ref Guid clsid,
            int dwContext,
            int serverInfo,
            [In] ref Guid refiid);

        // ReSharper disable once InconsistentNaming
        [DllImport("ole32.dll", ExactSpelling = true, PreserveSig = false)]
        [return: MarshalAs(UnmanagedType.Interface)]
        private static extern
        object CoCreateInstance(
            [In] ref Guid clsid,
            [MarshalAs(UnmanagedType.Interface)] object punkOuter,
            int context,
            [In] ref Guid iid);
        
        /// <summary>
        /// Stores the interfaces obtained in CreateInstance; isLocalServer decides whether calls
        /// may later be posted back to the creating context.
        /// </summary>
        private PreviewHandler(Guid clsid, string friendlyName, bool isLocalServer, IPreviewHandler handler,
            IInitializeWithStream iws, IInitializeWithFile iwf, IInitializeWithItem iwi,
            IPersistFile ipf)
        {
            this.clsid = clsid;
            this.friendlyName = friendlyName;
            this.handler = handler;
            this.initWithStream = iws;
            this.initWithFile = iwf;
            this.initWithItem = iwi;
            this.persistFile = ipf;
            if (isLocalServer)
            {
                // create an async-operation to execute cleanup after out-of-process server processing.
                asyncOperation = AsyncOperationManager.CreateOperation(this);
            }
            
            Trace.TraceInformation("Created preview handler {0} with CLSID {1} as {2}.", 
                friendlyName, clsid.ToString("B"), isLocalServer ? "LOCAL_SERVER" : "INPROC_SERVER");
        }

        /// <summary>
        /// The finalizer passes false, but Dispose(bool) does the same work for both values, so an
        /// undisposed wrapper still unloads and releases its COM object.
        /// </summary>
        ~PreviewHandler() { Dispose(false); }

        /// <summary>
        /// True when the handler can take an IStream, letting callers pass data that is not in a
        /// file.
        /// </summary>
        public bool SupportsStreams { get { return initWithStream != null;} }

        /// <summary>
        /// Tries the handler's initialization interfaces in a fixed order: file path, IPersistFile,
        /// stream, then shell item; it returns true at the first success. Earlier resources are
        /// handed to CleanUp first, since a handler is reused across files.
        /// </summary>
        internal bool Initialize(string fileName, bool deleteFile, Stream stream)
        {
            CleanUp();
            initialized = false;
            this.fileName = fileName;
            this.deleteFile = deleteFile;

            // A failure here is only logged, and control falls through to the next way of
            // initializing.
            if (initWithFile != null) {
                try 
                {
                    initWithFile.Initialize(fileName, STGMFlags.DIRECT);
                    initialized = true;
                    return true;
                }
                catch (Exception ex)
                {
                    Trace.TraceError(
                        "Initialize with file on handler {0} failed: {1}",
                        friendlyName, ex.Message);
                }
            }

            if (persistFile != null) 
            {
                try
                {
                    persistFile.Load(fileName, 0);
                    initialized = true;
                    return true;
                }
                catch (COMException comEx)
                {
                    // This one HRESULT from Load ends the whole attempt with false, without trying
                    // the stream or item paths. Other COM errors from Load fall through to the
                    // next path without a log entry.
                    if (comEx.ErrorCode == unchecked((int)0x80004004))
                    {
                        return false;
                    }
                }
                catch (Exception ex)
                {
                    Trace.TraceError(
                        "Initialize with IPersistFile on handler {0} failed: {1}",
                        friendlyName, ex.Message);
                }
            }

            // The stream path is taken when a stream was given, or when the handler has no item
            // interface to fall back on. Example: a handler with stream and item support and a
            // null stream skips this block and uses InitWithItem; pass a stream and it is used
            // here instead.
            if (initWithStream != null && (stream != null || initWithItem == null)) {
                try 
                {
                    if (stream == null)
                    {
                        // FileShare.Delete lets the file be deleted while the handler still holds
                        // it open, which DeleteTempFile may do during CleanUp.
                        stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read | FileShare.Delete);
                    }
                    // The wrapper is kept in comStream so CleanUp can dispose it after Unload; it
                    // is created around either the caller's stream or the file opened just above.
                    comStream = new ComStream(stream, true);

                    initWithStream.Initialize(comStream, STGMFlags.DIRECT);
                    initialized = true;
                    return true;
                }
                catch (Exception ex)
                {
                    Trace.TraceError("Initialize with stream on handler {0} failed: {1}",
                        friendlyName, ex.Message);
                }

                // Once this branch is entered, a failed stream attempt returns false and the item
                // path is not tried.
                return false;
            }

            if (initWithItem != null)
            {
                return InitWithItem(fileName);
            }
            
            return false;
        }

        /// <summary>
        /// Builds a shell item for the path and passes it to IInitializeWithItem.
        /// SHILCreateFromPath produces an item ID list, SHCreateShellItem wraps it, and the ID list
        /// is then freed with the COM task allocator.
        /// </summary>
        private bool InitWithItem(string fileName)
        {
            try
            {
                uint attrs = 0;
                IntPtr pItem;
                NativeMethods.SHILCreateFromPath(fileName, out pItem, ref attrs);

                NativeMethods.SHCreateShellItem(IntPtr.Zero, IntPtr.Zero, pItem, out shellItem);
                Marshal.FreeCoTaskMem(pItem);

                // Initialize on this interface returns an HRESULT rather than throwing, so
                // ThrowExceptionForHR turns a failure code into an exception that the catch below
                // logs before returning false.
                Marshal.ThrowExceptionForHR(initWithItem.Initialize(shellItem, STGMFlags.DIRECT));

                initialized = true;
                return true;
            }
            catch (Exception ex)
            {
                Trace.TraceError("Initialize with item on handler {0} failed: {1}",
                    friendlyName, ex.Message);
            }


            return false;
        }

        /// <summary>
        /// Unloads the current file from the handler and frees what Initialize allocated, in this
        /// order: Unload, dispose the stream wrapper, release the shell item, delete the temporary
        /// file. The handler object itself stays alive for the next Initialize.
        /// </summary>
        public void CleanUp()
        {
            // For an out-of-process handler called while this thread is inside a sent message, the
            // whole method reposts itself and returns; the posted call checks InSendMessage again
            // when it runs from the message loop.
            if (handler != null && asyncOperation != null && NativeMethods.InSendMessage())
            {
                // must call Unload() asynchronously after processing
                Trace.TraceInformation("CleanUp of PreviewHandler {0} delayed.", friendlyName);
                asyncOperation.Post(delegate { CleanUp(); },
                                    null);
                return;
            }

            try
            {
                if (handler != null)
                {
                    // Errors from Unload are logged and swallowed so that the stream, shell item
                    // and temporary file below are still released.
                    handler.Unload();
                }
            }
            catch (Exception ex)
            {
                Trace.TraceWarning("Unloading {0} handler {1} caused an error: {2}",
                                   initialized ? "initialized" : "uninitialized", friendlyName, ex.Message);
            }

            if (comStream != null)
            {
                comStream.Dispose();
                comStream = null;
            }

            if (shellItem != null)
            {
                Marshal.FinalReleaseComObject(shellItem);
                shellItem = null;
            }

            DeleteTempFile();
        }

        /// <summary>
        /// Hands the control's window handle and client area to the handler through SetWindow, so
        /// the preview is drawn inside that control.
        /// </summary>
        public void SetParent(Control control) 
        {
            if (handler == null) return;

            if (asyncOperation != null && NativeMethods.InSendMessage())
            {
                // must call SetWindow() asynchronously after processing
                Trace.TraceInformation("SetParent of PreviewHandler {0} delayed.", friendlyName);
                // The control is passed as the posted state and cast back when the delegate runs;
                // its handle and client rectangle are only read at that later time.
                asyncOperation.Post((object ctl) => SetParent((Control)ctl),
                                    control);
                return;
            }

            // RECT is built from ClientRectangle, so the preview fills the control's client area
            // in the control's own coordinates.
            RECT r = new RECT(control.ClientRectangle);
            handler.SetWindow(control.Handle, ref r);
        }

        /// <summary>
        /// Same as the Control overload, for hosts that only have a raw window handle; the handle
        /// and rectangle are captured in the posted closure instead of passed as state.
        /// </summary>
        public void SetParent(IntPtr handle, Rectangle clientRectangle)
        {
            if (handler == null) return;

            if (asyncOperation != null && NativeMethods.InSendMessage())
            {
                // must call SetWindow() asynchronously after processing
                Trace.TraceInformation("SetParent of PreviewHandler {0} delayed.", friendlyName);
                asyncOperation.Post((x) => SetParent(handle, clientRectangle),
                                    null);
                return;
            }

            RECT r = new RECT(clientRectangle);
            handler.SetWindow(handle, ref r);
        }

        /// <summary>
        /// Tells the handler its area has changed size; it has to be called after SetParent, when
        /// the host window is resized.
        /// </summary>
        public void SetRect(Rectangle clientRectangle)
        {
            if (handler == null) return;

            if (asyncOperation != null && NativeMethods.InSendMessage())
            {
                // must call SetRect() asynchronously after processing
                Trace.TraceInformation("SetRect of PreviewHandler {0} delayed.", friendlyName);
                asyncOperation.Post((object x) => SetRect((Rectangle)x),
                                    clientRectangle);
                return;
            }

            RECT r = new RECT(clientRectangle);
            handler.SetRect(ref r);
        }

        /// <summary>
        /// Asks the handler to render the loaded file with DoPreview; it does nothing until
        /// Initialize has succeeded and while the handler is null.
        /// </summary>
        public void Update()
        {
            if (initialized && handler != null)
            {
                if (asyncOperation != null && NativeMethods.InSendMessage())
                {
                    // must call DoPreview() asynchronously after processing
                    Trace.TraceInformation("Update of PreviewHandler {0} delayed.", friendlyName);
                    asyncOperation.Post((o) => Update(),
                                        null);
                    return;
                }

                handler.DoPreview(); 
            }
        }

        /// <summary>
        /// Returns true only when SetFocus ran at once and succeeded. A deferred call returns false
        /// even though focus is set later, and a COM error is logged and also gives false.
        /// </summary>
        internal bool SetFocus()
        {
            if (handler == null)
                return false;

            try
            {
                if (asyncOperation != null && NativeMethods.InSendMessage())
                {
                    // must call SetFocus() asynchronously after processing
                    Trace.TraceInformation("SetFocus of PreviewHandler {0} delayed.", friendlyName);
                    asyncOperation.Post((object x) => SetFocus(),
                                        null);
                    return false;
                }


                handler.SetFocus();
                return true;
            }
            catch (COMException ex)
            {
                // Visual Basic Application don't have focus ... if the Visual Basic Handler gets the focus.
                Trace.TraceWarning("Error setting focus on handler {0}: {1}", friendlyName, ex.Message);
                return false;
            }

        }

        /// <summary>
        /// The CLSID the handler was created from; FriendlyName below holds the registry name or,
        /// failing that, the CLSID text.
        /// </summary>
        internal Guid CLSID { get { return clsid; }}

        internal string FriendlyName
        {
            get {
                return friendlyName;
            }
        }

        /// <summary>
        /// Deletes the file only when Initialize was told it is a temporary file. fileName is
        /// cleared afterwards, so a second CleanUp does not try to delete it again.
        /// </summary>
        private void DeleteTempFile()
        {
            if (deleteFile && !String.IsNullOrEmpty(fileName)) 
            {
                Vallalia.IO.Path.TryDeleteFile(fileName, true);
                fileName = null;
            }
        }
    
        /// <summary>
        /// Disposes and suppresses the finalizer; for an out-of-process handler inside a sent
        /// message the actual release may happen later, from the posted call.
        /// </summary>
        public void Dispose() 
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Both the finalizer and Dispose end here. When the work is deferred it is reposted with
        /// the same disposing value, and asyncOperation stays alive so the posted call can still
        /// run.
        /// </summary>
        protected virtual void Dispose(bool disposing)
          { 
            if (handler != null && asyncOperation != null && NativeMethods.InSendMessage())
            {
                // must release the handler asynchronously after processing
                asyncOperation.Post(delegate { Dispose(disposing); }, null);
                return;
            }

            // CleanUp must run before the handler is released, because it calls Unload on the
            // handler.
            CleanUp();
            try 
            {
                if (handler != null)
                {
                    // FinalReleaseComObject drops all runtime references to the COM object at
                    // once, which lets an out-of-process server shut down instead of waiting for
                    // garbage collection.
                    Marshal.FinalReleaseComObject(handler);
                    handler = null;
                }
            }
            catch (Exception ex)
            {
                Trace.TraceWarning("Releasing handler {0} caused an error: {1}", friendlyName, ex.Message);
            } 
            finally
            {
                // Set in finally as well, so a failed release still leaves the wrapper in the
                // null-handler state that every other method checks for.
                handler = null;
            }

            if (asyncOperation != null)
            {
                // OperationCompleted ends the captured operation; clearing the field afterwards
                // makes any later call run directly rather than post to a finished operation.
                asyncOperation.OperationCompleted();
                asyncOperation = null;
            }
        }


        /// <summary>
        /// Preview handlers need Windows NT 6.0 or later; this is computed once in the static
        /// constructor.
        /// </summary>
        public static bool Available { get { return isVistaOrLater; } }

        /// <summary>
        /// Guards previewHandlerCLSIDs, which GetPreviewHandlerCLSID and InternalSetHandlerCLSID
        /// read and write from any thread.
        /// </summary>
        private static readonly System.Object syncRoot = new System.Object();
        private static readonly bool isVistaOrLater;

        private const string PreviewHandlerKeyName =
           @"SOFTWARE\Microsoft\Windows\CurrentVersion\PreviewHandlers";

        /// <summary>
        /// Cache from file extension to handler CLSID, with ordinal case-insensitive keys;
        /// Guid.Empty entries record that no handler was found. It stays null until the first
        /// lookup.
        /// </summary>
        private static Dictionary<string, Guid> previewHandlerCLSIDs;
        
        /// <summary>
        /// Computes the OS check and writes the list of registered preview handlers to the trace
        /// log once per process; no handler is created here.
        /// </summary>
        static PreviewHandler()
        {
            OperatingSystem os = Environment.OSVersion;
            if(os.Platform == PlatformID.Win32NT) {
                // NT major version 6 is Vista, so for example 6.1 or 10.0 give true, while 5.1
                // gives false.
                isVistaOrLater = os.Version.Major >= 6;
            } else {
                isVistaOrLater = false;
            }

            using(Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(PreviewHandlerKeyName))
            if (key != null) 
            {
                EnumPreviewHandler(key);
            }
        }

        /// <summary>
        /// Creates a wrapper for the handler with the given CLSID, or returns null when no usable
        /// COM object can be created. A missing registry name only affects the friendly name and
        /// does not stop creation.
        /// </summary>
        internal static PreviewHandler FromCLSID(Guid clsid)
        {
            string friendlyName = null;
            try 
            {
                using(Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(PreviewHandlerKeyName))
                if (key == null)
                {
                    Trace.TraceWarning("No preview handlers found in the registry.");
                }
                else
                {
                    // Value names under the PreviewHandlers key are CLSIDs in braces, so the
                    // lookup uses the "B" format; the value data is the display name.
                    friendlyName = key.GetValue(clsid.ToString("B")) as string;
                    if (String.IsNullOrEmpty(friendlyName))
                    {
                        Trace.TraceWarning("Preview handler {0} not registered.", clsid.ToString("B"));
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.TraceError("Error getting name of preview handler {0} from the registry: {1}",
                                 clsid.ToString("B"), ex.Message);
            }

            if (String.IsNullOrEmpty(friendlyName))
            {
                // The default Guid format has no braces, for example
                // 8a7cae0e-5951-49cb-bf20-ab3fa1e44b01.
                friendlyName = clsid.ToString();
            }

            IInitializeWithFile iwf;
            IInitializeWithStream iws;
            IInitializeWithItem iwi;
            IPersistFile ipf;

            IPreviewHandler handler;
            try
            {
                // Out-of-process activation is tried first; only COMException is caught inside
                // CreateInstance, so the two exception types below reach this method.
                handler = CreateInstance(clsid, CLSCTX.LOCAL_SERVER, 
                    out iwf, out iws, out iwi, out ipf);
            } 
            catch (BadImageFormatException)
            {
                // The retry asks for a server of the other bitness: a 64-bit process (IntPtr.Size
                // 8) requests a 32-bit server, and a 32-bit process requests a 64-bit one. An
                // exception from the retry is not caught here.
                if (IntPtr.Size == 8)
                {
                    handler = CreateInstance(clsid, CLSCTX.LOCAL_SERVER|CLSCTX.ACTIVATE_32_BIT_SERVER,
                                    out iwf, out iws, out iwi, out ipf);
                }
                else
                {
                    handler = CreateInstance(clsid, CLSCTX.LOCAL_SERVER|CLSCTX.ACTIVATE_64_BIT_SERVER,
                                    out iwf, out iws, out iwi, out ipf);
                }
            } 
            catch (FileNotFoundException)
            {
                if (IntPtr.Size == 8)
                {
                    handler = CreateInstance(clsid, CLSCTX.LOCAL_SERVER|CLSCTX.ACTIVATE_32_BIT_SERVER,
                                    out iwf, out iws, out iwi, out ipf);
                }
                else
                {
                    handler = CreateInstance(clsid, CLSCTX.LOCAL_SERVER | CLSCTX.ACTIVATE_64_BIT_SERVER,
                                    out iwf, out iws, out iwi, out ipf);
                }
            }
            if (handler != null)
            {
                return new PreviewHandler(clsid, friendlyName, true, handler, iws, iwf, iwi, ipf);
            }

            // When out-of-process creation gave null, the Adobe PDF handlers are not loaded into
            // this process, and null is returned.
            if (clsid == AdobeVistaPDFPreviewHandler || clsid == AdobePDFPreviewHandler)
            {
                Trace.TraceWarning("Not trying Adobe Preview Handler {0} as INPROC_SERVER", clsid);
                return null;
            }

            // In-process fallback; isLocalServer is false for this wrapper, so no AsyncOperation
            // is created and all calls run directly.
            handler = CreateInstance(clsid, CLSCTX.INPROC_SERVER,
                                    out iwf, out iws, out iwi, out ipf);

            if (handler != null)
            {
                return new PreviewHandler(clsid, friendlyName, false, handler, iws, iwf, iwi, ipf); 
            }
            return null;
        }

        /// <summary>
        /// Creates the COM object with the given context flags and casts it to IPreviewHandler and
        /// the four initialization interfaces. It returns null, after logging, on a COM error, a
        /// missing IPreviewHandler, or none of the four interfaces.
        /// </summary>
        private static IPreviewHandler CreateInstance(Guid clsid, CLSCTX flags, 
            out IInitializeWithFile iwf,
            out IInitializeWithStream iws,
            out IInitializeWithItem iwi,
            out IPersistFile ipf)
        {
            iwf = null;
            iws = null;
            iwi = null;
            ipf = null;
            Guid iidIPreviewHandler = typeof(IPreviewHandler).GUID;
            IPreviewHandler handler;

            object comObject = null;
            try
            {
                // The object is requested through the IPreviewHandler IID, so a class that does
                // not support that interface normally fails here with a COMException.
                comObject = NativeMethods.CoCreateInstance(ref clsid, null, flags, ref iidIPreviewHandler);

                handler = comObject as IPreviewHandler;
                
                if (handler == null)
                {
                    Trace.TraceError("Preview handler {0} does not implement IPreviewHandler.", clsid.ToString("B"));
                    return null;
                }

                iws = comObject as IInitializeWithStream;
                iwf = comObject as IInitializeWithFile;
                iwi = comObject as IInitializeWithItem;
                ipf = comObject as IPersistFile;

                if (iwf == null && iws == null && iwi == null && ipf == null) {
                    Trace.TraceError("Preview handler {0} implements none of the interfaces IInitializeWithStream, IInitializeWithFile, IInitializeWithItem and IPersistFile.", clsid.ToString("B"));
                    return null;
                }

                // assign comObject not to null, break here
                comObject = null;
                return handler;
            }
            catch (COMException ex)
            {
                Trace.TraceError("Can't create instance of preview handler with CLSID {0} flags {1}: HR: {2:X}, {3}",
                    clsid, flags, ex.ErrorCode, ex.Message);
                return null;
            }
            finally
            {
                if (comObject != null)
                {
                    Marshal.FinalReleaseComObject(comObject);
                }
            }
        }

        /// <summary>
        /// Returns the preview handler CLSID for an extension such as ".docx", or Guid.Empty when
        /// there is none. Results, including Guid.Empty, are cached, so the registry is read only
        /// once per extension regardless of case.
        /// </summary>
        internal static Guid GetPreviewHandlerCLSID(string ext)
        {
            Guid clsid = Guid.Empty;
            lock(syncRoot)
            {
                // must use lock, since we're using a static dictionary.
                if (previewHandlerCLSIDs == null)
                {
                    // On the first call the new dictionary is empty, so the TryGetValue lookup is
                    // skipped.
                    previewHandlerCLSIDs = new Dictionary<string, Guid>(StringComparer.OrdinalIgnoreCase);
                }
                else if (previewHandlerCLSIDs.TryGetValue(ext, out clsid))
                {
                    return clsid;
                }

                // get handler CLSID from registry
                string keyName = String.Format(@"{0}\ShellEx\{1:B}", ext, NativeMethods.IIDIPreviewHandler);
                using (
                    Microsoft.Win32.RegistryKey key =
                        Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(keyName))
                {
                    if (key != null)
                    {
                        
                        // almost always empty:  no preview handler
                        string clsIdStr = key.GetValue(String.Empty) as string;
                        if (!String.IsNullOrEmpty(clsIdStr))
                        {
                            // A malformed CLSID string makes the Guid constructor throw, and the
                            // exception leaves this method with nothing cached for the extension.
                            clsid = new Guid(clsIdStr);
                        }
                    }
                }

                if (clsid == Guid.Empty)
                {
                    // fallback1: maybe a program id is registered for the file type?
                    using (Microsoft.Win32.RegistryKey key =
                            Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(ext))
                    {
                        if (key != null)
                        {
                            // The default value of the extension key is the program ID, for
                            // example .doc pointing at a Word program ID; its own ShellEx key is
                            // then checked in the same way.
                            string progId = key.GetValue(null) as string;
                            if (!String.IsNullOrEmpty(progId))
                            {
                                keyName = String.Format(@"{0}\ShellEx\{1:B}", progId, NativeMethods.IIDIPreviewHandler);
                                using (
                                    Microsoft.Win32.RegistryKey keyClsId =
                                        Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(keyName))
                                {
                                    if (keyClsId != null)
                                    {
                                        // almost always empty:  no preview handler
                                        string clsIdStr = keyClsId.GetValue(String.Empty) as string;
                                        if (!String.IsNullOrEmpty(clsIdStr))
                                        {
                                            clsid = new Guid(clsIdStr);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                if (clsid == Guid.Empty)
                {
                    Trace.TraceInformation("No preview handler registered for file type {0}.", ext);

                    // With nothing registered, the extension is mapped to a KnownFileFormat and
                    // then to a built-in CLSID. Example: ".eml" gives Eml and then
                    // WindowsMailMime2, while ".png" gives Picture and so Guid.Empty.
                    KnownFileFormat fileType = GetFileType(ext);

                    clsid = GetKnownHandlerCLSID(fileType);
                    if (clsid != Guid.Empty)
                    {
                        Trace.TraceInformation("Trying known handler {0} for file type {1}", clsid, ext);
                    }
                }
                else
                {
                    Trace.TraceInformation("Found preview handler for {0}: {1} ", ext, clsid);
                }

                // Add cannot hit a duplicate key, since an existing entry would have returned
                // earlier inside the same lock.
                previewHandlerCLSIDs.Add(ext, clsid);
            }
            return clsid;
        }

        /// <summary>
        /// Overwrites or adds the cached CLSID for an extension; it has no effect before the first
        /// GetPreviewHandlerCLSID call, while the cache is still null.
        /// </summary>
        internal static void InternalSetHandlerCLSID(string ext, Guid clsid)
        {
            lock (syncRoot)
            {
                // must use lock, since we're using a static dictionary.
                if (previewHandlerCLSIDs != null)
                {
                    previewHandlerCLSIDs[ext] = clsid;
                }
            }
        }


        /// <summary>
        /// Classifies a file by its extension, and for existing .xml files also by an Office
        /// processing instruction near the start of the file. A null or empty name gives Unknown.
        /// </summary>
        public static KnownFileFormat GetFileType(string fileName)
        {
            if (String.IsNullOrEmpty(fileName))
                return KnownFileFormat.Unknown;

            string extension;
            // A string that starts with a dot and is longer than three characters is taken as the
            // extension itself, for example ".docx"; anything else goes through Path.GetExtension,
            // so "report.DOCX" gives ".DOCX" and then ".docx".
            if (fileName.StartsWith(".") && fileName.Length > 3)
            {
                extension = fileName;
            }
            else
            {
                extension = System.IO.Path.GetExtension(fileName);
            }

            string ext = extension.ToLower();
            switch (ext)
            {
                case ".rtf":
                case ".hrg":
                case ".mhn":
                    return KnownFileFormat.RichText;
                case ".txt":
                case ".log":
                case ".csv":
                case ".sql":
                case ".cmd":
                case ".reg":
                case ".readme":
                case ".udl":
                case ".ini":
                case ".nfo":
                case ".idl":
                case ".hci":
                case ".php":
                case ".cfg":
                    return KnownFileFormat.PlainText;
                case ".htm":
                case ".html":
                case ".htf":
                    return KnownFileFormat.Html;
                case ".xml":
                    // When only an extension was given or the file does not exist, the content
                    // cannot be checked and plain Xml is returned.
                    if (fileName == extension || !File.Exists(fileName))
                    {
                        return KnownFileFormat.Xml;
                    }

                    try
                    {
                        using (XmlReader reader = XmlReader.Create(fileName))
                        {
                            int linesRead = 0;
                            while (reader.Read())
                            {
                                if (reader.NodeType == XmlNodeType.ProcessingInstruction)
                                {
                                    if (String.Equals(reader.LocalName, "mso-application"))
                                    {
                                        string value = reader.Value;
                                        if (String.IsNullOrEmpty(value))
                                            break;

                                        // The program ID must start at index 7 or later, the
                                        // length of "progid="; for example, in
                                        // progid="Word.Document" the name starts at index 8, so
                                        // the file counts as WordXml.
                                        if (value.IndexOf("Word.Document", StringComparison.OrdinalIgnoreCase) >= 
                                            ("progid=".Length))
                                        {
                                            return KnownFileFormat.WordXml;
                                        }

                                        if (value.IndexOf("Excel.Sheet", StringComparison.OrdinalIgnoreCase) >= 
                                            ("progid=".Length))
                                        {
                                            return KnownFileFormat.ExcelXml;
                                        }

                                        if (value.IndexOf("PowerPoint.Show", StringComparison.OrdinalIgnoreCase) >=
                                            ("progid=".Length))
                                        {
                                            return KnownFileFormat.PowerPointXml;
                                        }

                                        // Only the first mso-application instruction is examined;
                                        // any other program ID ends the scan with plain Xml.
                                        break;
                                    }
                                }

                                // The counter counts XML nodes, not text lines; the scan stops
                                // after the eleventh node, so an Office instruction further down
                                // is not found.
                                if (++linesRead > 10)
                                {
                                    break;
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // A read or parse error only logs a warning, and the file is then treated
                        // as plain Xml.
                        Trace.TraceWarning("Konnte Office-Format in XML nicht prüfen: {0}", ex);
                    }

                    return KnownFileFormat.Xml;
                case ".msg":
                    return KnownFileFormat.MapiMsg;
                case ".eml":
                    return KnownFileFormat.Eml;
                case ".pdf":
                    return KnownFileFormat.Pdf;
                case ".dot":
                case ".doc":
                case ".docx":
                    return KnownFileFormat.Word;
                case ".xls":
                case ".xlt":
                case ".xla":
                    return KnownFileFormat.Excel;
                case ".odt":
                case ".ott":
                case ".sxw":
                case ".stw":
                    return KnownFileFormat.OpenOffice;
                case ".png":
                case ".gif":
                case ".tiff":
                case ".tif":
                case ".emf":
                case ".wmf":
                case ".bmp":
                case ".jpg":
                case ".jpeg":
                case ".ico":
                    return KnownFileFormat.Picture;
                case ".htv":
                case ".htdx":
                case ".xmhn":
                case ".hdk":
                    return KnownFileFormat.VallaliaTextDocument;
                case ".xps":
                    return KnownFileFormat.Xps;
                default:
                    return KnownFileFormat.Unknown;
            }
        }

        /// <summary>
        /// Maps a file format to a built-in handler CLSID for extensions with no registered
        /// handler; any format without a case here, such as Picture or Excel, gives Guid.Empty.
        /// </summary>
        public static Guid GetKnownHandlerCLSID(KnownFileFormat format)
        {
            switch (format)
            {
                case KnownFileFormat.PlainText:
                case KnownFileFormat.Html:
                case KnownFileFormat.RichText:
                    return WindowsMailHtml2;
                case KnownFileFormat.Eml:
                    return WindowsMailMime2;
                case KnownFileFormat.Pdf:
                    return AdobeVistaPDFPreviewHandler;
                case KnownFileFormat.Word:
                case KnownFileFormat.WordXml:
                    return OfficeWord;
                case KnownFileFormat.Xps:
                    return PreviewHandler.XPSRichPreview;
                case KnownFileFormat.MapiMsg:
                    return WindowsMAPIPreview;
            }
            return Guid.Empty;
        }

        /// <summary>
        /// Result of GetFileType; the Xml, WordXml, ExcelXml and PowerPointXml values come from
        /// looking at the file contents, not only the extension.
        /// </summary>
        [System.Serializable]
        public enum KnownFileFormat
        {
            Unknown,
            PlainText,
            RichText,
            Html,
            MapiMsg,
            Eml,
            Pdf,
            Xml,
            Word,
            OpenOffice,
            Excel,
            Picture,
            Xps,
            VallaliaTextDocument,
            WordXml,
            ExcelXml,
            PowerPointXml,
        }

        /// <summary>
        /// Writes one trace entry that lists every value under the PreviewHandlers key with its
        /// description and any server paths found under HKEY_CLASSES_ROOT\CLSID; only the log uses
        /// this list.
        /// </summary>
        private static void EnumPreviewHandler(Microsoft.Win32.RegistryKey key)
        {
            string[] names = key.GetValueNames();
            if (names.Length == 0)
            {
                Trace.TraceInformation("No Preview Handlers registered.");
                return;
            }

            StringBuilder msg = new StringBuilder();
            msg.AppendLine("Registered Preview Handlers:");
            foreach(string name in names)
            {
                string description = key.GetValue(name) as string;
                string localServer, inprocServer;
                TryGetServer(name, out localServer, out inprocServer);
                msg.AppendFormat("{0}: {1}", name, description);
                if (!string.IsNullOrEmpty(inprocServer))
                {
                    msg.AppendFormat(" InprocServer32: {0}", inprocServer);
                }
                if (!string.IsNullOrEmpty(localServer))
                {
                    msg.AppendFormat(" LocalServer32: {0}", localServer);
                }

                msg.AppendLine();
            }

            Trace.TraceInformation(msg.ToString());
            // Flushed at once, since this runs from the static constructor, before any listener
            // may have written anything else.
            Trace.Flush();
        }

        /// <summary>
        /// Reads the default values of the LocalServer32 and InprocServer32 subkeys of the CLSID's
        /// class key; it returns false only when the class key itself is missing, and either out
        /// value may be null.
        /// </summary>
        private static bool TryGetServer(string clsid, out string localServer, out string inprocServer)
        {
            localServer = null;
            inprocServer = null;
            using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(@"CLSID\" + clsid))
            {
                if (key != null)
                {
                    using (Microsoft.Win32.RegistryKey k = key.OpenSubKey("LocalServer32"))
                    {
                        if (k != null)
                        {
                            localServer = k.GetValue(null) as string;
                        }
                    }
                    using (Microsoft.Win32.RegistryKey k = key.OpenSubKey("InprocServer32"))
                    {
                        if (k != null)
                        {
                            inprocServer = k.GetValue(null) as string;
                        }
                    }
                    return true;
                }
            }
            return false;
        }
    }
}
