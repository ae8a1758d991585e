/*
 * Drives a remote scan over a terminal-services virtual channel in three steps: a handshake, a
 * source listing, and a scan whose pages arrive as encoded image messages. Each step writes a
 * request with Wts32Api.WriteToChannel and then blocks on ReadFromChannel for a typed reply. Scan
 * keeps the decoded pages in the images field and reports them through the base class's per-page,
 * batch and finished notifications.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using Vallalia.Net.Messages;

namespace Vallalia.Kanzlei.Scan.RemoteScan
{
    internal class RemoteScanControllerV0 : RemoteScanControllerBase
    {
        /// <summary>
        /// Pages decoded by the latest Scan call; each scan assigns a new list, so lists handed out
        /// earlier through OnImagesScanned are not cleared.
        /// </summary>
        private List<Image> images;

        /// <summary>
        /// Takes the handle from the owner window and otherwise behaves like the handle-based
        /// constructor.
        /// </summary>
        public RemoteScanControllerV0(IWin32Window owner, IntPtr channelPtr)
            : base(owner.Handle, channelPtr)
        {
            Trace.TraceInformation("ctor()");
        }

        public RemoteScanControllerV0(IntPtr windowHandle, IntPtr channelPtr)
            : base(windowHandle, channelPtr)
        {
            Trace.TraceInformation("ctor()");
        }

        /// <summary>
        /// Returns an empty list, never null, after a failed write, a missing or wrong handshake
        /// reply, or a wrong sources reply; only the handshake is limited to 5000 ms, while the
        /// sources read passes uint.MaxValue as timeout.
        /// </summary>
        public override List<RemoteSource> GetRemoteSources()
        {
            List<RemoteSource> result = new List<RemoteSource>();
            Trace.TraceInformation("Get local Scanners");
            Trace.TraceInformation("Write ServiceAvailible to VirtualChannel");
            if (!Wts32Api.WriteToChannel(Channel, new ClientInfoRequestMessage()))
            {
                Trace.TraceError("On writing in the VirtualChannel Exception: {0}", new Win32Exception());
                return result;
            }
            Trace.TraceInformation("Wait 5sec. for answer...");
            VirtualChannelReplyMessage msg = Wts32Api.ReadFromChannel(Channel, 5000u);
            // A null result and any other message type both count as no service here.
            if (!(msg is ClientInfoReplyMessage))
            {
                Trace.TraceError("Service not available");
                return result;
            }
            Trace.TraceInformation("Service not available");
            Trace.TraceInformation("Send Command GetSources to VirtualChannel");
            if (!Wts32Api.WriteToChannel(Channel, new DsGetSourceRequest()))
            {
                return result;
            }
            Trace.TraceInformation("Read Sources from VirtualChannel");
            // The as-cast turns both a failed read and an unexpected message type into null.
            DsScannerSourcesReply sources = Wts32Api.ReadFromChannel(Channel, uint.MaxValue) as DsScannerSourcesReply;
            if (sources == null)
            {
                Trace.TraceError("Wrong response from Service");
                return result;
            }
            Trace.TraceInformation(string.Format("Response: {0}", sources.GetType()));
            Trace.TraceInformation(string.Format("Get {0} RemoteSources", sources.Sources.Count));
            // Each ScannerSource is wrapped one-to-one, keeping the service's order.
            foreach (ScannerSource source in sources.Sources)
            {
                result.Add(new RemoteSource(source));
            }
            return result;
        }

        /// <summary>
        /// Returns early without raising any event if the request cannot be written or no
        /// DsScanStartedReply arrives within 5000 ms; once the loop starts, the batch and finished
        /// events are raised even after a failed read.
        /// </summary>
        public override void Scan(RemoteSource remoteSource)
        {
            images = new List<Image>();
            Trace.TraceInformation(string.Format("Scanning on Device: {0}({1})", remoteSource.DisplayValue, remoteSource.Source.ScannerGuid));
            if (!Wts32Api.WriteToChannel(Channel, new DsScanRequest(remoteSource.Source)))
            {
                Trace.TraceError("Exception while write to VirtualChannel");
                return;
            }
            Trace.TraceInformation("Reading Response from VirtualChannel");
            if (!(Wts32Api.ReadFromChannel(Channel, 5000u) is DsScanStartedReply))
            {
                Trace.TraceError("Reading timed out or wrong message received.");
                return;
            }
            Trace.TraceInformation("ScanStartedReply received");
            Trace.TraceInformation("Begin reading from VirtualChannel");

            bool finished = false;

            // A DsScanFinishedReply or a failed read ends the loop (the pages received so far are
            // still delivered); unrelated message types are skipped and reading continues.
            do
            {
                // Page reads pass uint.MaxValue as timeout, unlike the 5000 ms allowed for the
                // start reply.
                VirtualChannelReplyMessage msg = Wts32Api.ReadFromChannel(Channel, uint.MaxValue);

                if (msg == null)
                {
                    Trace.TraceError("No Message read from VirtualChannel");
                    break;
                }

                Trace.TraceInformation(string.Format("Respone: {0}", msg.GetType()));

                if (msg is DsScanFinishedReply)
                {
                    Trace.TraceInformation("ScanFinishedReply received");
                    finished = true;
                }

                // The image check runs whatever the finish check found; the finish flag only stops
                // the loop after this pass.
                DsScannedImageReply reply = msg as DsScannedImageReply;

                if (reply != null)
                {
                    Trace.TraceInformation("Image size: {0}", reply.Image.Length);

                    // The stream stays open for the image's lifetime, as GDI+ reads from it lazily.
                    MemoryStream stream = new MemoryStream(reply.Image);
                    {
                        Image image = Image.FromStream(stream);
                        // Each page is announced as soon as it is decoded, then kept for the batch
                        // event after the loop.
                        OnImageScanned(image, null);
                        images.Add(image);
                    }
                }
            }
            while (!finished);

            // Listeners receive the full page list first, then the finished notification.
            OnImagesScanned(images);
            OnScanningFinished();
            Trace.TraceInformation("Reading End");
        }

        /// <summary>
        /// Only writes a trace entry; the decoded images stay with whoever received them through
        /// the events.
        /// </summary>
        public override void Dispose()
        {
            Trace.TraceInformation("Free Data");
        }
    }
}
