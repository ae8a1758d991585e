/*
 * Defines the base for controllers that scan from remote sources. A subclass lists sources in
 * GetRemoteSources and scans one in Scan, then reports results by raising events through the
 * protected On* helpers. The constructor stores the web-service channel pointer and wraps the
 * parent window handle. Both stay read-only for the object's lifetime and are shared with
 * subclasses. Dispose and the finalizer both funnel into the overridable Dispose(bool).
 */
using Vallalia.Interop;
using Vallalia.Kanzlei.DirektMandat.Client;
using Vallalia.Kanzlei.EasyScan.Common;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace Vallalia.Kanzlei.Scan.RemoteScan
{
    internal abstract class RemoteScanControllerBase : IDisposable
    {
        #region #ctor, Destructor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="windowHandle">Window-Handle des Parent-Window</param>
        /// <param name="channelPtr"></param>
        protected RemoteScanControllerBase(IntPtr windowHandle, IntPtr channelPtr)
        {
            Trace.TraceInformation("ctor()");
            this.channelPtr = channelPtr;
            // Wraps the raw handle once, so subclasses get it as the IWin32Window exposed by
            // ParentWindow.
            parentWindow = NativeAppWindow.FromHandle(windowHandle);
        }

        ~RemoteScanControllerBase()
        {
            // Passes false, so an override must not touch managed members on this path, because
            // they may already be finalized.
            Dispose(false);
        }

        #endregion #ctor, Destructor

        #region Web-Service Channel

        private readonly IntPtr channelPtr;

        /// <summary>
        /// Handle auf den aktuellen WebService.
        /// </summary>
        protected IntPtr Channel => channelPtr;

        #endregion Web-Service Channel

        #region Parent Window

        private readonly IWin32Window parentWindow;

        /// <summary>
        /// Window-Handle des Parent-Window
        /// </summary>
        protected IWin32Window ParentWindow => parentWindow;

        #endregion Parent Window

        #region Events

        [Obsolete("Dies muss abgeschafft werden, verurscacht OutOfMemoryException bei vielen Bilder.")]
        public event EventHandler<ImagesScannedEventArgs> ImagesScanned;

        public event EventHandler<ImageScannedEventArgs> ImageScanned;

        public event EventHandler ScanningFinished;

        // ReSharper disable once VirtualMemberNeverOverridden.Global
        [Obsolete("Dies muss abgeschafft werden, verurscacht OutOfMemoryException bei vielen Bilder.")]
        protected virtual void OnImagesScanned(List<Image> images)
        {
            ImagesScanned?.Invoke(this, new ImagesScannedEventArgs(images));
        }

        // ReSharper disable once VirtualMemberNeverOverridden.Global
        protected virtual void OnImageScanned(Image image, string imgPath)
        {
            // Raises one event per image with its file path, and does nothing when no handler is
            // attached.
            ImageScanned?.Invoke(this, new ImageScannedEventArgs(image, imgPath));
        }

        // ReSharper disable once VirtualMemberNeverOverridden.Global
        protected virtual void OnScanningFinished()
        {
            ScanningFinished?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Lets a subclass check for a subscriber before it collects the whole image list that
        /// OnImagesScanned needs.
        /// </summary>
        protected bool GotImagesScannedEventHandler => ImagesScanned != null;

        #endregion Events

        #region abstract Methods

        public abstract List<RemoteSource> GetRemoteSources();

        public abstract void Scan(RemoteSource remoteSource);

        #endregion abstract Methods

        #region IDisposable

        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Both Dispose() and the finalizer end here, and the flag tells an override which path
        /// called it.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
        }

        #endregion IDisposable
    }
}
