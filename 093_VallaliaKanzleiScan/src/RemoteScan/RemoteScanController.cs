/*
 * Client of the remote-desktop virtual channel named hmdsc. The constructor opens it, asks the far
 * side for its protocol version and creates a RemoteScanControllerV1 or V0 as controllerBase. That
 * object then serves source listing, scanning and the three scan events. A failed handshake does
 * not throw; it leaves controllerBase null, and every forwarding member then does nothing or
 * returns an empty list. Source listing also needs a passing licence check, and Dispose closes the
 * channel and disposes controllerBase.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using Vallalia.Common;

using Vallalia.RemoteScan;

namespace Vallalia.Kanzlei.Scan.RemoteScan
{
    public class RemoteScanController : IDisposable
    {
        /// <summary>
        /// Native channel handle, IntPtr.Zero when none is open; the same handle is passed into
        /// controllerBase.
        /// </summary>
        IntPtr channelPtr;
        IWin32Window owner;
        RemoteScanControllerBase controllerBase;

        public RemoteScanController(IWin32Window owner)
        {
            ExtendedTrace.WriteLine("Kontruktor");

            this.channelPtr = IntPtr.Zero;
            this.owner = owner;
            Initialize();
        }

        /// <summary>
        /// Initialize
        /// </summary>
        private void Initialize()
        {
            ExtendedTrace.WriteLine("Initialisiere RemoteScanner");
            OpenChannel();
        }

        /// <summary>
        /// open an channnel <br />
        /// </summary>
        /// <returns>is successfull</returns>
        public bool OpenChannel()
        {
            ExtendedTrace.WriteLine("Try to open Channel '" + "hmdsc" + "'");

            // Reopening first closes the old handle and disposes the old controllerBase. Handlers
            // subscribed through this class stay on that disposed object and are not moved to the
            // new one.
            if (channelPtr != IntPtr.Zero)
                CloseChannel();
            if (controllerBase != null)
            {
                controllerBase.Dispose();
                controllerBase = null;
            }

            channelPtr = Wts32Api.OpenChannel("hmdsc");
            if (channelPtr == IntPtr.Zero)
            {
                // Win32Exception without arguments takes the last Win32 error, so the trace shows
                // why the open failed.
                ExtendedTrace.WriteLine(new Win32Exception());
                return false;
            }

            ExtendedTrace.WriteLine("VirtualChannel Open");

            Wts32Api.ClearChannel(channelPtr);

            ExtendedTrace.WriteLine("VirtualChannel Client Version ermitelln.");
            if (!Wts32Api.WriteToChannel(channelPtr, new Command(CommandType.ClientVersion)))
            {
                ExtendedTrace.WriteLine(new Win32Exception());
                // On this and the following failures the handle stays open while controllerBase is
                // null; Dispose or the next OpenChannel closes it.
                return false;
            }
            
            ExtendedTrace.WriteLine("Warte auf Protocol Version.");
            IMessage message = Wts32Api.ReadFromChannel(channelPtr, 5000);
            
            // Anything but a Command, including a null result from the read, counts as no answer.
            Command cmdMessage = message as Command;
            if (cmdMessage == null)
            {
                ExtendedTrace.WriteLine("Keine Antwort auf die Anfrage.");
                return false;
            }
            
            // V1 gets the V1 controller; V0 and every other value, including versions unknown
            // here, fall back to V0.
            switch (cmdMessage.Version)
            {
                case ProtocolVersion.V1:
                    controllerBase = new RemoteScanControllerV1(owner, channelPtr);
                    break;
                case ProtocolVersion.V0:
                default:
                    controllerBase = new RemoteScanControllerV0(owner, channelPtr);
                    break;
            }
            return true;
        }
        public void CloseChannel()
        {
            ExtendedTrace.WriteLine("Close VirtualChannel");

            // The handle is reset after closing, so a second call does nothing.
            if (channelPtr == IntPtr.Zero) return;

            // The field is cleared before the native close, so even when the close fails and
            // throws, Dispose will not try the same handle again.
            IntPtr closingPtr = channelPtr;
            channelPtr = IntPtr.Zero;
            if (!UnsafeNativeMethods.WTSVirtualChannelClose(closingPtr))
                throw new Win32Exception();
        }

        /// <summary>
        /// get the sources which find in the other pc and return the user selection
        /// </summary>
        /// <returns></returns>
        public List<RemoteSource> GetSources()
        {
            // An empty list means either no handshake or a failed licence check; callers cannot
            // tell which.
            if (controllerBase == null)
                return new List<RemoteSource>();

            if (!CheckLizenz())
                return new List<RemoteSource>();

            return controllerBase.GetRemoteSources();
        }

        public static List<RemoteSource> GetSources(IWin32Window owner)
        {
            // The controller is disposed, closing the channel, before the caller sees the list.
            // Scanning one of the returned sources needs a controller that is still open.
            using (RemoteScanController src = new RemoteScanController(owner))
            {
                return src.GetSources();
            }
        }

        /// <summary>
        /// Only LizenzInOrdnung passes; an exception during the check is traced and counts as a
        /// failure.
        /// </summary>
        private bool CheckLizenz()
        {
            bool retValue = true;
            ExtendedTrace.WriteLine("Check Lizenz for Direct.Scan");

            VallaliaLizenzEnum lizenzEnum = VallaliaLizenzEnum.LizenzInOrdnung;
            try
            {
                lizenzEnum = VallaliaLizenz.CheckLizenz(5300, 110);
            }
            catch (Exception innerEx)
            {
                ExtendedTrace.WriteLine(string.Format("Error while checking Lizenz: {0}", innerEx.ToString()));
                return false;
            }

            if (lizenzEnum != VallaliaLizenzEnum.LizenzInOrdnung)
            {
                ExtendedTrace.WriteLine(string.Format("Lizenz '{0}' nicht in Ordnung für Direct.Scan", lizenzEnum));
                retValue = false;
            }
            ExtendedTrace.WriteLine("Lizenz Ok");

            return retValue;
        }

        internal void Scan(RemoteSource remoteSource)
        {
            if (controllerBase != null)
                controllerBase.Scan(remoteSource);
        }
        public void Dispose()
        {
            System.Diagnostics.Trace.WriteLine("Dispose");

            if (channelPtr != IntPtr.Zero)
                CloseChannel();
            
            if (controllerBase != null)
                controllerBase.Dispose();
        }

        #region Events
        public event EventHandler<ImagesScannedEventArgs> ImagesScanned
        {
            add
            {
                // Add and remove go to the controllerBase present at that moment. With none, the
                // handler is dropped silently, so subscribe after a successful open.
                if (controllerBase != null)
                    controllerBase.ImagesScanned += value;
            }
            remove
            {
                if (controllerBase != null)
                    controllerBase.ImagesScanned -= value;
            }
        }
        public event EventHandler<ImageScannedEventArgs> ImageScanned
        {
            add
            {
                if (controllerBase != null)
                    controllerBase.ImageScanned += value;
            }
            remove
            {
                if (controllerBase != null)
                    controllerBase.ImageScanned -= value;
            }
        }
        public event EventHandler ScanningFinished
        {
            add
            {
                if (controllerBase != null)
                    controllerBase.ScanningFinished += value;
            }
            remove
            {
                if (controllerBase != null)
                    controllerBase.ScanningFinished -= value;
            }
        }
        #endregion
    }
}
