/*
 * Generates file previews through OLE and the Windows shell, and raises PreviewComplete on the
 * context that created the component. StartCreatePreview first asks IsPreviewAvailabe whether the
 * file's OLE class reports a thumbnail aspect. If it does, it starts one STA background thread per
 * file name and records the job in runningJobs, so a second request for the same name is ignored
 * while the first runs. ThreadWorker links to the file in a temporary compound storage, reads back
 * a metafile picture, and posts FireDone through the captured AsyncOperation, then cleans up and
 * removes the job. Dispose signals cancelEvent, which the COM message filter checks while it
 * retries rejected calls. The static ExtractPreview and HasPreviewHandler are separate synchronous
 * helpers: one returns a shell thumbnail bitmap, the other does a cached registry lookup.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using Vallalia.Interop;
using System.Threading;
using System.Diagnostics;
using System.Drawing.Imaging;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Drawing;
using Microsoft.Win32;
using System.ComponentModel.Design;
using Vallalia;

namespace Vallalia.Win32
{
    /// <summary>
    /// Class that allows us to extract previews of files.
    /// </summary>
    [DefaultEvent("PreviewComplete")]
    internal class OlePreviewExtractor : Component 
    {

        #region Inner types

        /// <summary>
        /// State handed from StartCreatePreview to ThreadWorker and then to FireDone. Only Image
        /// changes after construction, and the worker sets it before posting the job back.
        /// </summary>
        [Serializable]
        private class PreviewJob
        {
            private readonly bool deleteFile;
            private readonly string fileName;
            private Metafile image;
            /// <summary>
            /// The thread object is excluded from serialization, so a deserialized job carries only
            /// the file name, the delete flag and the image.
            /// </summary>
            [NonSerialized]
            private readonly Thread thread;
            
            internal PreviewJob(string fileName, bool deleteFile, Thread thread)
            {
                this.fileName = fileName;
                this.deleteFile = deleteFile;
                this.thread = thread;
            }

            public string FileName
            {
                get { return fileName; }
            }

            public bool DeleteFile
            {
                get { return deleteFile; }
            }

            public Thread Thread
            {
                get { return thread; }
            }

            public Metafile Image
            {
                get { return image; }
                set { image = value; }
            }
        }

        /// <summary>
        /// Installs itself as the thread's COM message filter for its lifetime, so that calls
        /// rejected by the OLE server are retried until a timeout or cancellation. It is meant to
        /// be used in a using block on the thread that created it, because the constructor and
        /// Dispose register and restore the filter for that thread.
        /// </summary>
        private class ComMessageFilter : IMessageFilter, IDisposable
        {
            private IMessageFilter oldFilter;
            private int timeout;
            private bool disposed = false;
            private System.Threading.WaitHandle cancelEvent;

            internal ComMessageFilter(int retryTimeOut, WaitHandle cancelEvent)
            {
                timeout = retryTimeOut;
                this.cancelEvent = cancelEvent;
                // The filter that was registered before is kept so Dispose can put it back.
                NativeMethods.CoRegisterMessageFilter(this, out oldFilter);
            }

            ~ComMessageFilter()
            {
                Dispose(false);
            }

            #region IMessageFilter Members

            /// <summary>
            /// Every incoming call gets the constant 1, whatever its type or caller.
            /// </summary>
            int IMessageFilter.HandleInComingCall(UInt32 dwCallType, IntPtr htaskCaller, UInt32 dwTickCount, INTERFACEINFO[] lpInterfaceInfo)
            {
                return 1;
            }

            /// <summary>
            /// Follows the COM retry protocol: -1 cancels the rejected call, and a value of 100 or
            /// more asks COM to retry after that many milliseconds.
            /// </summary>
            int IMessageFilter.RetryRejectedCall(IntPtr htaskCallee, UInt32 dwTickCount, UInt32 dwRejectType)
            {
                if (this.disposed)
                    return -1;

                // dwTickCount is the time elapsed since the call was first rejected. With the
                // 30000 used by ThreadWorker, a server that keeps rejecting calls for more than 30
                // seconds ends the call.
                if (dwTickCount > timeout)
                {
                    Trace.TraceInformation("Com task {0} timed out after {1} milliseconds.", htaskCallee, dwTickCount);
                    return -1;
                }

                if (cancelEvent != null && cancelEvent.WaitOne(0, false))
                {
                    Trace.TraceInformation("Com task {0} aborted by caller.", htaskCallee);
                    return -1;
                }
                
                // Neither timed out nor cancelled, so COM waits 100 ms and tries again.
                return 100;
            }

            int IMessageFilter.MessagePending(IntPtr htaskCallee, UInt32 dwTickCount, UInt32 dwPendingType)
            {
                return 1;
            }

            #endregion

            /// <summary>
            /// The disposed flag makes the restore happen at most once, whether it comes from
            /// Dispose or the finalizer. After that, RetryRejectedCall cancels any call still
            /// retrying.
            /// </summary>
            private void Dispose(bool disposing)
            {
                if (!disposed)
                {
                    IMessageFilter previous;
                    NativeMethods.CoRegisterMessageFilter(oldFilter, out previous);
                    disposed = true;
                }
            }

            #region IDisposable Members

            void IDisposable.Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }

            #endregion
        }

        #endregion

        #region Constructors

        /// <summary>
        /// syncRoot guards the static extension cache, which all instances share.
        /// </summary>
        static OlePreviewExtractor()
        {
            syncRoot = new object();
        }

        /// <summary>
        /// Default constructor that ensures initialization and sets some default values.
        /// </summary>
        public OlePreviewExtractor() : this(null)
        {
        }

        /// <summary>
        /// Constructor that ensures initialization and adds the component to the given container.
        /// </summary>
        public OlePreviewExtractor(System.ComponentModel.IContainer container)
        {
            // CreateOperation captures the current SynchronizationContext. Constructing the
            // component on a UI thread therefore makes PreviewComplete fire on that thread, even
            // though the work runs on background threads.
            asyncOp = AsyncOperationManager.CreateOperation(null);
            cancelEvent = new ManualResetEvent(false);
            // Keys ignore case, so "C:\A.doc" and "c:\a.doc" count as the same running job.
            runningJobs = new Dictionary<string,PreviewJob>(StringComparer.OrdinalIgnoreCase);
                
            if (container != null)
            {
                container.Add(this);
            }
        }

        #endregion 

        #region Methods

        //Start generating the preview of the file, Multiple background thread can generate previews
        //simultaneously. This method is not threadsafe per se.
        public bool StartCreatePreview(string filename, bool deleteFile)
        {
            // A file with no OLE thumbnail support is rejected at once. If the caller handed over
            // ownership through deleteFile, the file is deleted here, because no worker will run
            // to delete it later.
            if (!IsPreviewAvailabe(filename))
            {
                if (deleteFile)
                {
                    System.IO.File.Delete(filename);
                }
                
                return false;
            }

            PreviewJob job;
            Thread thread;
            lock (runningJobs)
            {
                //Preview generation already busy.
                if (runningJobs.TryGetValue(filename, out job))
                {
                    // The running job keeps its own deleteFile setting, and the flag passed with
                    // this duplicate request is not used.
                    return true;
                }
                // OLE linking needs a single-threaded apartment. Making it a background thread
                // means a pending preview does not keep the process alive.
                thread = new Thread(ThreadWorker);
                thread.SetApartmentState(ApartmentState.STA);
                thread.IsBackground = true;
                thread.Name = "OLE Preview " + filename;
                job = new PreviewJob(filename, deleteFile, thread);
                runningJobs.Add(filename, job);
            }
            // The thread is started outside the lock. The job is already registered, so a
            // concurrent request for the same file sees it and returns.
            thread.Start(job);
            return true;
        }

        /// <summary>
        /// Walks the shell namespace: it parses the directory relative to the desktop, binds to
        /// that folder, parses the file name within it, and binds to the file's IExtractImage. It
        /// asks for a 1000x1000 image and returns it as a Bitmap, or null if any step throws.
        /// </summary>
        public static Bitmap ExtractPreview(string filename)
        {
            string directory = System.IO.Path.GetDirectoryName(filename);
            string file = System.IO.Path.GetFileName(filename);
            IShellFolder desktop;
            NativeMethods.SHGetDesktopFolder(out desktop);
            IntPtr conv = IntPtr.Zero;
            IntPtr fileConv = IntPtr.Zero;
            IShellFolder dir = null;

            try
            {
                // The PIDL written to conv is allocated with the COM task allocator and is freed
                // in the finally block.
                desktop.ParseDisplayName(IntPtr.Zero, IntPtr.Zero, directory, IntPtr.Zero, out conv, IntPtr.Zero);
                Guid dirProxy = NativeMethods.IIDIShellFolder;
                object dirProxyObject;
                Marshal.ThrowExceptionForHR(desktop.BindToObject(conv, IntPtr.Zero, ref dirProxy, out dirProxyObject));
                
                dir = dirProxyObject as IShellFolder;
                dir.ParseDisplayName(IntPtr.Zero, IntPtr.Zero, file, IntPtr.Zero, out fileConv, IntPtr.Zero);
                Guid imageProxy = NativeMethods.IIDIExtractImage;
                object imageProxyObject;
                Marshal.ThrowExceptionForHR(dir.BindToObject(fileConv, IntPtr.Zero, ref imageProxy, out imageProxyObject));
                
                var image = imageProxyObject as IExtractImage;
                
                StringBuilder location = new StringBuilder(1024);
                int priority = 0;
                SIZE size = default(SIZE); 
                // The size requested from the extractor; the bitmap it returns may differ.
                size.cx = 1000;
                size.cy = 1000;
                
                int flags = 0;
                image.GetLocation(location, 1024, ref priority, ref size, 32, ref flags);
                IntPtr bitmap;
                image.Extract(out bitmap);
                // FromHbitmap copies the pixels into a managed Bitmap, so the GDI bitmap can be
                // deleted straight away without affecting the result.
                var result = Image.FromHbitmap(bitmap);
                NativeMethods.DeleteObject(bitmap);

                Marshal.ReleaseComObject(image);
                Marshal.ReleaseComObject(imageProxyObject);
                return result;
            }
            catch (Exception)
            {
                // A failed parse, bind or cast ends up here, so callers must treat null as "no
                // preview".
                return null;
            }
            finally
            {
                // Runs on success and failure alike, freeing whichever PIDLs and folder objects
                // were actually obtained before any failure.
                if (conv != IntPtr.Zero)
                {
                    Marshal.FreeCoTaskMem(conv);
                }
                if (fileConv != IntPtr.Zero)
                {
                    Marshal.FreeCoTaskMem(fileConv);
                }
                if (dir != null)
                {
                    Marshal.ReleaseComObject(dir);
                }
                Marshal.ReleaseComObject(desktop);
            }
        }

        /// <summary>
        /// GetClassFile resolves the file's OLE CLSID, and 0 means success. A successful
        /// OleRegGetMiscStatus query for the thumbnail aspect counts as "available"; the status
        /// flags it returns are not examined.
        /// </summary>
        public static bool IsPreviewAvailabe(string fileName)
        {
            Guid clsid;
            if (NativeMethods.GetClassFile(fileName, out clsid) == 0)
            {
                OLEMISC status;

                if (NativeMethods.OleRegGetMiscStatus(ref clsid, System.Runtime.InteropServices.ComTypes.DVASPECT.DVASPECT_THUMBNAIL, out status) == 0)
                {
                    return true;


                }
                return false;
            }
            return false;
        }

        /// <summary>
        /// Guid.Empty from the lookup means no handler. That covers a null or empty name, a name
        /// with no extension, an unregistered extension, and the listed extensions with no
        /// fallback.
        /// </summary>
        public static bool HasPreviewHandler(string filename)
        {
            return GetPreviewHandlerCLSID(filename) != Guid.Empty;
        }

        /// <summary>
        /// Raises the <see cref="E:PreviewComplete"/> event.
        /// </summary>
        /// <param name="fileName">The file name.</param>
        /// <param name="preview">The preview.</param>
        protected virtual void OnPreviewComplete(string fileName, Metafile preview)
        {
            // Wraps the file name and metafile in event arguments so overrides of the other
            // overload see the same data.
            OnPreviewComplete(new PreviewCompleteEventArgs(fileName, preview));
        }
        
        /// <summary>
        /// Raises the <see cref="E:PreviewComplete"/> event.
        /// </summary>
        /// <param name="e">The event arguments.</param>
        protected virtual void OnPreviewComplete(PreviewCompleteEventArgs e)
        {
            if (PreviewComplete != null)
            {
                PreviewComplete(this, e);
            }
        }

        /// <summary>
        /// Releases the unmanaged resources used by the <see cref="T:System.ComponentModel.Component" /> and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // Signalling cancelEvent makes running workers' message filters stop retrying, and a
            // worker returns early if it sees the signal after linking. After OperationCompleted,
            // a worker's Post throws InvalidOperationException, which ThreadWorker catches.
            base.Dispose(disposing);
            if (disposing)
            {
                cancelEvent.Set();
                asyncOp.OperationCompleted();
            }
        }

        /// <summary>
        /// Gets the preview handler CLSID for a specific file.
        /// </summary>
        /// <param name="filename">The filename.</param>
        /// <returns></returns>
        private static Guid GetPreviewHandlerCLSID(string filename)
        {
            // Looks up the extension's preview handler CLSID, first in a process-wide cache and
            // then in the registry, with hard-coded fallbacks. Each result is cached per extension
            // ignoring case, even when it is Guid.Empty, so the registry is read at most once per
            // extension.
            Guid result = Guid.Empty;

            if (string.IsNullOrEmpty(filename))
            {
                return result;
            }

            string extension = Path.GetExtension(filename);
            
            if (string.IsNullOrEmpty(extension))
            {
                return result;
            }
            
            lock (syncRoot)
            {
                bool found = false;

                // The cache is created lazily on first use. A brand-new cache cannot contain the
                // key, so the lookup is skipped and found stays false.
                if (previewHandlerCLSIDs == null)
                {
                    previewHandlerCLSIDs = new Dictionary<string, Guid>(StringComparer.OrdinalIgnoreCase);
                }
                else
                {
                    found = previewHandlerCLSIDs.TryGetValue(extension, out result);

                }
                
                if (!found)
                {
                    // Reads the default value of HKEY_CLASSES_ROOT\<extension>\ShellEx\{preview
                    // handler IID}. The B format puts the GUID in braces, which is how these
                    // registry keys are named.
                    using (RegistryKey key = Registry.ClassesRoot.OpenSubKey(string.Format(@"{0}\ShellEx\{1:B}", extension, NativeMethods.IIDIPreviewHandler)))
                    {
                            if (key != null)
		                    {
			                    string clsid = key.GetValue(string.Empty) as string;
    			
			                    if (!string.IsNullOrEmpty(clsid))
			                    {
				                    result = new Guid(clsid);
			                    }
		                    }
                    }
                    if (result == Guid.Empty)
                    {
                        // Used only when the registry gave nothing. For example, ".HTML" with no
                        // ShellEx key becomes ".html", maps to WindowsMailHtml2, and is cached so
                        // a later ".html" lookup hits it. The first group of extensions
                        // deliberately stays Empty.
                        switch (extension.ToLower())
                        {
                            case ".rtf":
                            case ".hrg":
                            case ".mhn":
                            case ".wav":
                            case ".mp3":
                            case ".avi":
                            case ".mpg":
                            case ".mpeg":
                            case ".txt":
                            case ".log":
                            case ".csv":
                            case ".sql":
                            case ".cmd":
                            case ".reg":
                            case ".xml":
                                break;
                            case ".htm":
                            case ".html":
                                result = PreviewHandler.WindowsMailHtml2;
                                break;
                            case ".msg":
                                result = PreviewHandler.WindowsMAPIPreview;
                                break;
                            case ".eml":
                                result = PreviewHandler.WindowsMailMime2;
                                break;
                        }

                    }
                    // Add cannot collide here: this runs only when the key was not found, and the
                    // lock prevents another thread from adding it in between.
                    previewHandlerCLSIDs.Add(extension, result);
                }

            }
            return result;
        }

        /// <summary>
        /// Background thread that will generate the emf preview and call FireDone when done.
        /// </summary>
        /// <param name="state">The preview job.</param>
        private void ThreadWorker(object state)
        {
            // Runs on the job's STA thread. It initializes OLE, creates a temporary docfile, links
            // to the file asking for a cached metafile picture, and turns the returned handle into
            // a Metafile. It then posts the result back. Failures and cancellation raise no event,
            // but the finally block always releases COM objects, deletes temporary files and
            // removes the job.
            PreviewJob job = (PreviewJob)state;
            Stopwatch watch = Stopwatch.StartNew();
            IStorage iStorage = null;
            System.Runtime.InteropServices.ComTypes.IDataObject previewData = null;
            // GetTempFileName creates an empty file. StgCreateStorageEx below then creates the
            // compound storage at that path with the CREATE flag.
            string tempStorage = Path.GetTempFileName();
            
            // Paired with OleUninitialize in the finally block, which runs after the COM objects
            // have been released.
            NativeMethods.OleInitialize(IntPtr.Zero);
            
            try
            {
                Guid iid = NativeMethods.IIDIStorage;
                int hresult = NativeMethods.StgCreateStorageEx(tempStorage,
                                                                    STGMFlags.CREATE | STGMFlags.READWRITE | STGMFlags.SHARE_EXCLUSIVE,
                                                                    STGFMT.DOCFILE, 0, IntPtr.Zero, IntPtr.Zero,
                                                                    ref iid, out iStorage);
                Marshal.ThrowExceptionForHR(hresult);

                System.Runtime.InteropServices.ComTypes.FORMATETC format = new System.Runtime.InteropServices.ComTypes.FORMATETC();
                // Requests the content aspect as a METAFILEPICT carried in an MFPICT medium;
                // lindex -1 means the whole content. The same structure is passed to
                // OleCreateLinkToFile, so this is the format the link caches, and to GetData.
                format.cfFormat = (short)System.Windows.Forms.DataFormats.GetFormat(System.Windows.Forms.DataFormats.MetafilePict).Id;
                format.dwAspect = System.Runtime.InteropServices.ComTypes.DVASPECT.DVASPECT_CONTENT;
                format.lindex = -1;
                format.tymed = System.Runtime.InteropServices.ComTypes.TYMED.TYMED_MFPICT;
                iid = NativeMethods.IIDIDataObject;
                Metafile image;

                // The filter is active only while the OLE calls run, so retries are limited to 30
                // seconds and end early once Dispose signals cancelEvent.
                using (ComMessageFilter filter = new ComMessageFilter(30000, cancelEvent))
                {
                    hresult = NativeMethods.OleCreateLinkToFile(job.FileName, ref iid, OLERENDER.FORMAT, ref format, IntPtr.Zero, iStorage, out previewData);

                    // Cancellation is checked before the HRESULT, so a link that failed because it
                    // was cancelled is logged as an abort and not thrown.
                    if (cancelEvent.WaitOne(0, false))
                    {
                        Trace.TraceInformation("Ole Preview Thread aborted.");
                        return;
                    }

                    Marshal.ThrowExceptionForHR(hresult);

                    System.Runtime.InteropServices.ComTypes.STGMEDIUM medium;
                    // The medium's union member is a global memory handle to a METAFILEPICT
                    // structure, which is why it is locked below before being read.
                    previewData.GetData(ref format, out medium);

                    //Lock handle for unsafe pointer(global lock)
                    IntPtr ptr = NativeMethods.GlobalLock(new System.Runtime.InteropServices.HandleRef(this, medium.unionmember));
                    try
                    {
                        METAFILEPICT pict = new METAFILEPICT();
                        Marshal.PtrToStructure(ptr, pict);
                        // The Metafile is built from the hMF handle in the structure. Unlock and
                        // ReleaseStgMedium always run, even if this throws.
                        image = new Metafile(pict.hMF, (WmfPlaceableFileHeader)null);
                        Trace.TraceInformation("Created preview of {2} with dimension :{0}x{1} in {3} ms.", image.Width, image.Height, job.FileName, watch.ElapsedMilliseconds);
                    }
                    finally
                    {
                        NativeMethods.GlobalUnlock(new System.Runtime.InteropServices.HandleRef(this, medium.unionmember));
                        NativeMethods.ReleaseStgMedium(ref medium);
                    }
                }

                job.Image = image;
                try
                {
                    // Post queues FireDone on the context captured at construction. The event
                    // handler therefore never runs on this worker thread.
                    asyncOp.Post(FireDone, job);
                }
                catch (InvalidOperationException)
                {
                    //don't care if container was released. This is the only place where we
                    //go from a thread different from the one we were created on.
                }
            }
            catch (ThreadAbortException)
            {
                Trace.TraceInformation("Ole preview thread aborted.");
            }
            catch (Exception)
            {
            }
            finally
            {
                // Cleanup is ordered: the COM objects are released before OleUninitialize, then
                // the temporary storage and, if requested, the source file are deleted. Last, the
                // job is removed so the same file name can be queued again.
                if (previewData != null)
                {
                    Marshal.FinalReleaseComObject(previewData);
                }
                if (iStorage != null)
                {
                    Marshal.FinalReleaseComObject(iStorage);
                }
                NativeMethods.OleUninitialize();
                previewData = null;
                iStorage = null;

                Vallalia.IO.Path.TryDeleteFile(tempStorage);
                if (job.DeleteFile)
                {
                    Vallalia.IO.Path.TryDeleteFile(job.FileName, true);
                }
                // runningJobs is shared with StartCreatePreview, so removal takes the same lock.
                lock (this.runningJobs)
                {
                    this.runningJobs.Remove(job.FileName);
                }
            }
        }

        /// <summary>
        /// Callback that finished the preview operation.
        /// </summary>
        /// <param name="state">The finished preview job.</param>
        private void FireDone(object state)
        {
            // Runs on the creating context with the job that ThreadWorker filled in. Image is
            // always set, because Post happens only after a successful extraction.
            PreviewJob job = (PreviewJob)state;
            OnPreviewComplete(job.FileName, job.Image);
        }

        #endregion

        #region Data members
        
        /// <summary>
        /// Created once per instance and completed in Dispose, after which posting from workers
        /// fails.
        /// </summary>
        private AsyncOperation asyncOp;
        private static readonly object syncRoot;
        /// <summary>
        /// Cache shared by all instances, mapping extension to CLSID; it is null until the first
        /// lookup.
        /// </summary>
        private static Dictionary<string, Guid> previewHandlerCLSIDs;
        /// <summary>
        /// Shared by every job of this instance. Only Set is called in this class, so once
        /// signalled it stays signalled for all later jobs.
        /// </summary>
        private ManualResetEvent cancelEvent;
        /// <summary>
        /// Jobs currently in progress, keyed by file name and locked on itself whenever it is read
        /// or changed.
        /// </summary>
        private readonly Dictionary<string,PreviewJob> runningJobs;

        #endregion

        #region Events

        /// <summary>
        /// Raised only for previews that succeed; files that fail or are cancelled produce no
        /// notification.
        /// </summary>
        public event EventHandler<PreviewCompleteEventArgs> PreviewComplete;

        #endregion
    }

    #region PreviewClass

    /// <summary>
    /// Represents the arguments for the PreviewComplete event.
    /// </summary>
    [Serializable]
    public class PreviewCompleteEventArgs : EventArgs
    {
        #region fields
        /// <summary>
        /// Both values come from the worker's job, and both properties are settable, so handlers
        /// can replace them.
        /// </summary>
        private string fileName;
        private Metafile preview;
        #endregion

        #region Constructors
        public PreviewCompleteEventArgs(string fileName, Metafile preview)
        {
            this.fileName = fileName;
            this.preview = preview;
        }
        #endregion

        #region Properties
        public Metafile Preview
        {
            get { return preview; }
            set { preview = value; }
        }

        public string FileName
        {
            get { return fileName; }
            set { fileName = value; }
        }
        #endregion
    }
    #endregion
}
