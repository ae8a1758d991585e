/*
 * Serves the VL.DSC channel. A DsGetSourceRequest enumerates scanners, gives each a fresh Guid
 * stored in dictScanner, and replies with each scanner's capabilities and settings. A
 * DsScanRequest finds the scanner by that Guid, applies the requested settings, sends a started
 * reply and runs acquisition on a new STA thread. That thread runs a message loop on a HiddenForm
 * whose ScanController sends each scanned image file and then the finish reply. The finish handler
 * closes the form, which ends the loop and the thread.
 */
using Vallalia.Drawing;
using Vallalia.Kanzlei.Scan;
using Vallalia.Net.Messages;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

namespace Vallalia.Net
{
    [Guid("B50D7EAF-1A71-40A1-A054-7D2CA28CAF9E")]
    public class DirectScanClientChannel : ClientVirtualChannel
    {
        #region Private Felder

        /// <summary>
        /// Keys are generated by each listing, and each listing clears the dictionary, so only
        /// Guids from the latest listing resolve.
        /// </summary>
        private Dictionary<Guid, IScanSource> dictScanner;

        #endregion

        #region Konstruktor
        public DirectScanClientChannel() : base("VL.DSC", ChannelOption.CHANNEL_OPTION_ENCRYPT_RDP | ChannelOption.CHANNEL_OPTION_PRI_MED | ChannelOption.CHANNEL_OPTION_COMPRESS | ChannelOption.CHANNEL_OPTION_REMOTE_CONTROL_PERSISTENT) { }
        #endregion

        #region Overrides of ClientVirtualChannel

        protected override void ProcessRequestCore(VirtualChannelRequestMessage request)
        {
            if (request is DsGetSourceRequest gsRq)
            {
                ProcessScannerListRequest(gsRq);
            }
            else if(request is DsScanRequest scRq)
            {
                ProcessScanRequest(scRq);
            }
        }

        #endregion

        #region Methods

        private void ProcessScannerListRequest(DsGetSourceRequest request)
        {
            Trace.TraceInformation("Get Available Scanner");
            // The reply is created before the try block so the finally block always sends it.
            // After a failure it carries whatever sources were added before the exception,
            // possibly none.
            DsScannerSourcesReply rp = new DsScannerSourcesReply(request.Id);
            try
            {
                if (this.dictScanner == null)
                    this.dictScanner = new Dictionary<Guid, IScanSource>();
                else
                    dictScanner.Clear();

                List<IScanSource> scanners = new List<IScanSource>();

                // The hidden form supplies the window handle passed to GetSources and is disposed
                // once enumeration returns.
                using (HiddenForm f = new HiddenForm(null))
                {
                    scanners.AddRange(ScanController.GetSources(f.Handle,true));
                }

                foreach (var s in scanners)
                {
                    // A new Guid is issued on every listing, so the same device gets a different
                    // Guid each time.
                    Guid g = Guid.NewGuid();
                    Trace.TraceInformation("Scanner {0}(Erteilte Guid: {1})", s.DisplayValue, g);
                    rp.AddSource(new ScannerSource(g, s.DisplayValue, 
                                                        s.HasFeeder, 
                                                        s.HasDuplex, 
                                                        s.HasFlatbed, 
                                                        s.FeederEnabled, 
                                                        s.DuplexEnabled, 
                                                        s.UseCommonDialog, 
                                                        s.HasAutoRotate, 
                                                        s.AutoRotate, 
                                                        s.HasAutoDeskew, 
                                                        s.AutoDeskew, 
                                                        s.HasBrightness, 
                                                        s.InvertBrightness, 
                                                        (int)s.Brightness,
                                                        (int)s.ColorFormat, 
                                                        s.Dpi, 
                                                        (int)s.PictureQuality));
                    dictScanner.Add(g, s);
                }

            }
            catch(Exception ex)
            {
                Trace.TraceError("{0}: {1}", "ProcessScannerListRequest", ex);
            }
            finally
            {
                this.SendReply(rp);
            }
        }

        private void ProcessScanRequest(DsScanRequest scanRequest)
        {
            var s = scanRequest.Source;
            Trace.WriteLine(string.Format("Start Scan on: {0}", s.DisplayValue));

            // An unknown Guid, or a scan before any listing, gets only a finished reply, with no
            // started reply before it.
            if(this.dictScanner == null || !this.dictScanner.TryGetValue(s.ScannerGuid, out var scan))
            {
                Trace.TraceError("Scanner {0} not found.", s.ScannerGuid);
                this.SendReply(new DsScanFinishedReply(scanRequest.Id));
                return;
            }
            
            // Brightness settings are applied only when the scanner reports it supports
            // brightness.
            if(scan.HasBrightness)
            {
                scan.Brightness = s.Brightness; // die Helligkeitsstufe (-2 bis 2) als Zahl, wie das gebaute IScanSource (093) sie nimmt
                scan.InvertBrightness = s.InvertBrightness;
            }
            // These casts reverse the int conversions used when the settings were sent in the
            // listing reply.
            scan.PictureQuality = (PictureQuality)s.PictureQuality;
            scan.DuplexEnabled = s.DuplexEnabled;
            scan.FeederEnabled = s.FeederEnabled;
            scan.Dpi = s.Dpi;
            scan.ColorFormat = (Farbformat)s.ColorFormat;

            // The started reply is sent before the thread starts, so it goes out before any image
            // or finished reply for this request.
            this.SendReply(new DsScanStartedReply(scanRequest.Id));
            Thread th = new Thread(AquireThread);
            // SetApartmentState must be called before Start, and the Windows Forms message loop
            // run on this thread needs a single-threaded apartment.
            th.SetApartmentState(ApartmentState.STA);
            // Thread.Start takes a single object, so the scanner and request Id are packed into an
            // array that AquireThread unpacks in the same order.
            th.Start(new object[] { scan, scanRequest.Id });
        }
        private void AquireThread(object obj)
        {
            object[] param = (object[])obj;
            IScanSource scanner = (IScanSource)param[0];
            int reqId = (int)param[1];
            using (HiddenForm frm = new HiddenForm(scanner))
            {
                // Only the saved file is sent, so the in-memory image is disposed first. The file
                // is deleted after its bytes are sent; if reading or sending throws, the error is
                // logged and deletion is skipped.
                frm.ScanController.ImageScanned += (s, e) =>
                {
                    try
                    {
                        e.Image?.Dispose();
                        this.SendReply(new DsScannedImageReply(File.ReadAllBytes(e.Path),reqId));
                        Vallalia.IO.Path.TryDeleteFile(e.Path);
                    }
                    catch(Exception ex)
                    {
                        Trace.TraceError("Fehler beim Senden des gescannten Bildes: {0}", ex);
                    }
                };
                frm.ScanController.ScanningFinished += (s, e) =>
                {
                    this.SendReply(new DsScanFinishedReply(reqId));
                    // BeginInvoke queues Close on the form's thread, so the form closes after this
                    // handler returns. Application.Run then returns and the using block disposes
                    // the form.
                    frm.BeginInvoke(new MethodInvoker(frm.Close));

                };
                Application.Run(frm);
            }
        }

        #endregion
    }
}
