/*
 * Drives the TWAIN data source manager through Twain32 calls. The constructor fills in the
 * application identity and opens the manager; sources can then be listed, probed for feeder,
 * duplex and UI capability, configured and enabled for a scan. Scanning is message-driven:
 * EnableScan opens the source, allocates a native message buffer and installs this object as an
 * application message filter, and PassMessage then hands each Windows message to TWAIN. When TWAIN
 * reports a transfer-ready or close request, PreFilterMessage transfers images, removes the
 * filter, closes the source and raises ScanningFinished. The scanned source is held in one field
 * that EnableScan, PassMessage and TransferPictures share.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using Vallalia.Kanzlei.Scan;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;

namespace Vallalia.Kanzlei.Scan.Twain
{
    /// <summary>
    /// This is the internal management level.
    /// </summary>
    internal class InternalTwainController : IMessageFilter, IDisposable
    {
        /// <summary>
        /// Application identity sent with every Twain32 call. The manager assigns its Id on open,
        /// and Close sets it back to 0.
        /// </summary>
        private Identity identity;
        /// <summary>
        /// Owner window handle, used when opening or closing the manager and as ParentHandle of the
        /// source's user interface.
        /// </summary>
        private IntPtr parentHandle;
        /// <summary>
        /// Set by Open only when the manager returned Success and assigned a non-zero Id.
        /// GetSources, GetDefaultSource and PassMessage check it.
        /// </summary>
        private bool isOpen;
        /// <summary>
        /// Set after the constructor's Open call whatever that call returned; EnableScan requires
        /// it.
        /// </summary>
        private bool isInitialized;
        /// <summary>
        /// Keeps the message filter from being added twice or removed when it is not installed.
        /// </summary>
        private bool isFiltering;
        /// <summary>
        /// Managed copy of the native message, refilled for each message in PassMessage and
        /// marshaled into the unmanaged buffer.
        /// </summary>
        private WindowsMsg winMsg;
        /// <summary>
        /// Carries the pointer to the unmanaged message buffer to TWAIN and brings back the TWAIN
        /// message code.
        /// </summary>
        private EventMessage eventMsg;
        /// <summary>
        /// Source of the current scan, set by EnableScan and read by PassMessage, PreFilterMessage
        /// and TransferPictures.
        /// </summary>
        private TwainSource source;

        #region "Events"

        internal event EventHandler<ImagesScannedEventArgs> ImagesScanned;
        internal event EventHandler<ImageScannedEventArgs> ImageScanned;
        internal event EventHandler ScanningFinished;
        #endregion

        internal InternalTwainController(IWin32Window owner)
        {
            if (owner == null)
            {
                throw new ArgumentNullException("owner", "OwnerWindow cannot be null");
            }

            this.identity = new Identity();
            this.identity.Id = 0;
            this.identity.Version.MajorNum = 1;
            this.identity.Version.MinorNum = 1;
            this.identity.Version.Language = 6;
            this.identity.Version.Country = 49;
            this.identity.Version.Info = "vallalia software ag";
            this.identity.ProtocolMajor = 1;
            this.identity.ProtocolMinor = 9;
            // Bit flags combined with OR to announce both the image and the control data groups.
            this.identity.SupportedGroups = (int)(DataGroups.Image | DataGroups.Control);
            this.identity.Manufacturer = "vallalia software ag";
            this.identity.ProductFamily = "vallalia software ag";
            this.identity.ProductName = "vallalia.twain";

            this.parentHandle = owner.Handle;

            // A failed open is not thrown here: isOpen stays false, and GetSources or
            // GetDefaultSource throw TwainException later.
            this.Initialize();
        }

        private void Initialize()
        {
            this.Open();

            this.isInitialized = true;
        }

        #region "Properties"

        internal Identity Identity
        {
            get { return identity; }
        }

        internal bool IsOpen
        {
            get { return this.isOpen; }
        }

        #endregion

        /// <summary>
        /// Opens the DataSourceManager.
        /// </summary>
        internal ReturnCodes Open()
        {
            // Copied into a local because the native call takes the handle by ref.
            IntPtr hwnd = parentHandle;
            ReturnCodes rc = Twain32.OpenDataSourceManager(identity, ref hwnd);

            // Both conditions are needed, so Success with an Id left at 0 keeps isOpen false.
            if (rc == ReturnCodes.Success && identity.Id != 0)
            {
                isOpen = true;
            }

            return rc;
        }

        /// <summary>
        /// Closes the DataSourceManager
        /// </summary>
        internal ReturnCodes Close()
        {
            IntPtr hwnd = parentHandle;
            ReturnCodes rc = ReturnCodes.Success;

            if (this.IsOpen)
            {
                rc = Twain32.CloseDataSourceManager(this.identity, ref hwnd);
            }

            // The Id is reset even when the manager was never opened.
            identity.Id = 0;

            return rc;
        }

        /// <summary>
        /// Search for DataSources
        /// </summary>
        internal List<TwainSource> GetSources(Boolean checkCaps)
        {
            if (!isOpen)
            {
                throw new TwainException("DataSourceManager not Open");
            }

            System.Diagnostics.Trace.WriteLine(String.Format("Begin Reading Twain Sources"));

            List<TwainSource> sources = new List<TwainSource>();
            ReturnCodes rc = ReturnCodes.EndOfList;

            Identity srcIdentity = new Identity();
            // GetFirst starts the enumeration; the loop runs while the manager returns Success and
            // ends at EndOfList or any other code.
            rc = Twain32.GetDataSource(this.identity, Messages.GetFirst, srcIdentity);

            while (rc == ReturnCodes.Success)
            {
                System.Diagnostics.Trace.WriteLine(String.Format("Begin Reading Twain Source: {0}", srcIdentity.ProductName));

                //No WIA if registry key not set
                object o = Microsoft.Win32.Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\vallalia\\", "TwainWIA", 0);
                // Registry.GetValue returns null when the key is missing and the default 0 when
                // the value is missing, so only a DWORD equal to 1 allows WIA; a string "1" fails
                // the int test.
                bool wiaAllowed = o is int && Convert.ToInt32(o) == 1;


                // Sources whose product name starts with "WIA" (case-sensitive) are skipped unless
                // the registry value allows them.
                if (!srcIdentity.ProductName.StartsWith("WIA") || wiaAllowed)
                {

                    TwainSource oSource = new TwainSource(srcIdentity);

                    // Without checkCaps, each unfiltered source is added unopened. With checkCaps,
                    // only sources that open are added, after their capabilities are read; that
                    // read also closes them.
                    if (!checkCaps)
                    {
                        sources.Add(oSource);
                    }
                    else
                    {
                        ReturnCodes rcSrc = this.OpenSource(oSource);
                        System.Diagnostics.Trace.WriteLine(String.Format("Scanner Response: {0}", rcSrc));
                        if (rcSrc == ReturnCodes.Success)
                        {
                            this.ReadDataSourceInformation(oSource);
                            sources.Add(oSource);
                        }
                    }
                }

                System.Diagnostics.Trace.WriteLine(String.Format("End Reading Twain Source: {0}", srcIdentity.ProductName));
                srcIdentity = new Identity();
                rc = Twain32.GetDataSource(this.identity, Messages.GetNext, srcIdentity);
            }

            System.Diagnostics.Trace.WriteLine(String.Format("End Reading Twain Sources"));


            return sources;
        }

        /// <summary>
        /// Search for source marked as default
        /// </summary>
        internal TwainSource GetDefaultSource()
        {
            if (!this.isOpen)
            {
                throw new TwainException("DataSourceManager not Open");
            }

            Identity srcIdentity = new Identity();
            ReturnCodes rc = Twain32.GetDataSource(this.identity, Twain.Messages.GetDefault, srcIdentity);

            TwainSource src = null;

            if (rc == ReturnCodes.Success)
            {
                src = new TwainSource(srcIdentity);
            }

            // ReadDataSourceInformation opens the default source and closes it again.
            if (src != null)
                ReadDataSourceInformation(src);

            return src;
        }

        /// <summary>
        /// Read src capabilities
        /// </summary>
        /// <param name="src"></param>
        internal void ReadDataSourceInformation(TwainSource src)
        {
            ReturnCodes rc = ReturnCodes.Success;
            // Opens the source only if needed. The CloseSource call at the end runs in every case
            // and does nothing if the source is not open.
            if (!src.IsOpen)
                rc = this.OpenSource(src);
            if (rc == ReturnCodes.Success)
            {
                bool feeder = false, duplex = false, uicontrollable = false;
                Capability cap;
                IntPtr ptrCap;
                cap = new Capability(Capabilities.FeederEnabled);
                rc = Twain32.GetCapability(this.identity, src.Identity, cap);
                if (rc == ReturnCodes.Success)
                {
                    ptrCap = UnsafeNativeMethods.GlobalLock(cap.Handle);
                    // The value is read as a 16-bit value at offset 2 of the locked container,
                    // after the 16-bit item type field; 1 means true.
                    feeder = Marshal.ReadInt16(ptrCap, 2) == 1;
                    UnsafeNativeMethods.GlobalUnlock(cap.Handle);
                }

                cap = new Capability(Capabilities.DuplexEnabled);
                rc = Twain32.GetCapability(this.identity, src.Identity, cap);
                if (rc == ReturnCodes.Success)
                {
                    ptrCap = UnsafeNativeMethods.GlobalLock(cap.Handle);
                    duplex = Marshal.ReadInt16(ptrCap, 2) == 1;
                    UnsafeNativeMethods.GlobalUnlock(cap.Handle);
                }

                cap = new Capability(Capabilities.UIControllable);
                rc = Twain32.GetCapability(this.identity, src.Identity, cap);
                if (rc == ReturnCodes.Success)
                {
                    ptrCap = UnsafeNativeMethods.GlobalLock(cap.Handle);
                    uicontrollable = Marshal.ReadInt16(ptrCap, 2) == 1;
                    UnsafeNativeMethods.GlobalUnlock(cap.Handle);
                }

                // Hardware is probed by trying to set values: HasFeeder if enabling the feeder is
                // accepted, HasFlatbed if disabling it is accepted, HasDuplex if enabling duplex
                // is accepted. The next two calls write back the values read above, so a feeder
                // read as 0 goes 1, 0, then 0 again.
                src.HasFeeder = Twain32.SetCapability(this.identity, src.Identity, new Capability(Capabilities.FeederEnabled,ItemTypes.Bool, 1)) == ReturnCodes.Success;
                src.HasFlatbed = Twain32.SetCapability(this.identity, src.Identity, new Capability(Capabilities.FeederEnabled, ItemTypes.Bool, 0)) == ReturnCodes.Success;
                src.HasDuplex = Twain32.SetCapability(this.identity, src.Identity, new Capability(Capabilities.DuplexEnabled, ItemTypes.Bool, 1)) == ReturnCodes.Success;
                Twain32.SetCapability(this.identity, src.Identity, new Capability(Capabilities.FeederEnabled, ItemTypes.Bool, (short)(feeder ? 1 : 0)));
                Twain32.SetCapability(this.identity, src.Identity, new Capability(Capabilities.DuplexEnabled, ItemTypes.Bool, (short)(duplex ? 1 : 0)));
                
                // A capability whose read failed keeps the default false.
                src.FeederEnabled = feeder;
                src.DuplexEnabled = duplex;
                src.UIControllable = uicontrollable;
            }
            rc = this.CloseSource(src);
        }

        internal ReturnCodes SetDataSourceInformation(TwainSource src)
        {
            // Only the last SetCapability result (the page frame) is returned; earlier failures
            // are only traced. If the open fails, its code is returned and nothing is set.
            ReturnCodes rc = ReturnCodes.Success;
            if (!src.IsOpen)
                rc = this.OpenSource(src);
            if (rc == ReturnCodes.Success)
            {
                rc = Twain32.SetCapability(this.identity, src.Identity, new Capability(Capabilities.FeederEnabled, ItemTypes.Bool, (short)(src.FeederEnabled ? 1 : 0)));
                Trace.TraceInformation("SetDataSourceInformation FeederEnabled: {0}", rc);
                // Auto feed, auto scan and duplex are set only when the feeder is used; for
                // flatbed scans the duplex setting is left as the device has it.
                if (src.FeederEnabled)
                {
                    rc = Twain32.SetCapability(this.identity, src.Identity, new Capability(Capabilities.AutoFeed, ItemTypes.Bool, 1));
                    Trace.TraceInformation("SetDataSourceInformation AutoFeed: {0}", rc);
                    rc = Twain32.SetCapability(this.identity, src.Identity, new Capability(Capabilities.AutoScan, ItemTypes.Bool, 1));
                    Trace.TraceInformation("SetDataSourceInformation AutoScan: {0}", rc);
                    rc = Twain32.SetCapability(this.identity, src.Identity, new Capability(Capabilities.DuplexEnabled, ItemTypes.Bool, (short)(src.DuplexEnabled ? 1 : 0)));
                    Trace.TraceInformation("SetDataSourceInformation DuplexEnabled: {0}", rc);
                }

                // Units must be set to inches before the resolution and the frame, because those
                // values are read in that unit. Farbformat follows the TWAIN pixel types (BW, Gray, RGB).
                rc = Twain32.SetCapability(this.identity, src.Identity, new Capability(Capabilities.Units, ItemTypes.UInt16, (short)Unit.Inches));
                Trace.TraceInformation("SetDataSourceInformation Units: {0}", rc);
                rc = Twain32.SetCapability(this.identity, src.Identity, new Capability(Capabilities.PixelType, ItemTypes.UInt16, (short)src.ColorFormat));
                Trace.TraceInformation("SetDataSourceInformation PixelType: {0}", rc);
                rc = Twain32.SetCapability(this.identity, src.Identity, new Capability(Capabilities.XResolution, ItemTypes.Fix32, src.Dpi));
                Trace.TraceInformation("SetDataSourceInformation XResolution: {0}", rc);
                rc = Twain32.SetCapability(this.identity, src.Identity, new Capability(Capabilities.YResolution, ItemTypes.Fix32, src.Dpi));
                Trace.TraceInformation("SetDataSourceInformation YResolution: {0}", rc);
                rc = Twain32.SetCapability(this.identity, src.Identity, new Capability(Capabilities.Compression, ItemTypes.UInt16, (short)Compression.Group4));
                Trace.TraceInformation("SetDataSourceInformation Compression: {0}", rc);
                // Sign is flipped when InvertBrightness is set, e.g. Brightness 20 is sent as -20.
                rc = Twain32.SetCapability(this.identity, src.Identity, new Capability(Capabilities.Brightness, ItemTypes.Fix32, (short)(src.InvertBrightness ? -src.Brightness : src.Brightness)));
                Trace.TraceInformation("SetDataSourceInformation Brightness: {0}", rc);

                //Seite A4
                rc = Twain32.SetCapability(this.identity, src.Identity, new Capability(new RectangleF(0, 0, 8.27f, 11.69f)));
                Trace.TraceInformation("SetDataSourceInformation RectangleF: {0}", rc);
            }

            return rc;
        }
        /// <summary>
        /// Opens the DataSource.
        /// </summary>
        private ReturnCodes OpenSource(TwainSource src)
        {
            ReturnCodes rc = Twain32.OpenDataSource(this.identity, src.Identity);

            if (rc == ReturnCodes.Success)
            {
                // IsOpen is only set on success, so CloseSource and EnableSource skip a source
                // that failed to open.
                src.IsOpen = true;
            }

            return rc;
        }

        /// <summary>
        /// Closes the DataSource.
        /// </summary>
        private ReturnCodes CloseSource(TwainSource src)
        {
            ReturnCodes rc = ReturnCodes.Success;
            if (src.IsOpen)
            {
                // The TWAIN state order requires the source to be disabled before it is closed. If
                // the close fails, IsOpen stays true.
                rc = Twain32.DisableDataSource(this.identity, src.Identity, new UserInterface());
                Trace.TraceInformation("CloseSource DisableDataSource: {0}", rc);
                rc = Twain32.CloseDataSource(this.identity, src.Identity);
                Trace.TraceInformation("CloseSource CloseDataSource: {0}", rc);
                if (rc == ReturnCodes.Success)
                {
                    src.IsOpen = false;
                }
            }

            return rc;
        }

        private ReturnCodes EnableSource(TwainSource src)
        {
            // Failure is returned without a TWAIN call if the source is not open.
            ReturnCodes rc = ReturnCodes.Failure;
            if (src.IsOpen)
            {
                UserInterface guif = new UserInterface();
                guif.ModalUserInterface = 1;
                // The source's own user interface is shown only when the source does not report
                // UIControllable; it is always modal, with the owner window as parent.
                guif.ShowUserInterface = (short)(src.UIControllable?0:1);
                guif.ParentHandle = this.parentHandle;
                rc = Twain32.EnableDataSource(this.identity, src.Identity, guif);
                Trace.TraceInformation("EnableSource EnableDataSource: {0}", rc);
            }
            return rc;
        }

        internal ReturnCodes EnableScan(TwainSource src)
        {
            if (!this.isInitialized)
            {
                throw new TwainException("Not Initialized!");
            }

            ReturnCodes rc = ReturnCodes.Failure;
            // Stored before the open attempt, so after a failed open the field still points at
            // this source.
            this.source = src;

            rc = OpenSource(this.source);
            Trace.TraceInformation("OpenSource: {0}", rc);

            if (rc == ReturnCodes.Success)
            {
                // The buffer and the filter are in place before capabilities are set and the
                // source is enabled, so messages sent once the source is enabled already reach
                // PassMessage.
                InitMessageHandler();
                AddMessageFilter();
                SetDataSourceInformation(this.source);
                rc = EnableSource(this.source);
            }
            else
                CloseSource(this.source);
            return rc;
        }

        private void InitMessageHandler()
        {
            //Allocating corresponding memory structures
            // The buffer of an earlier scan is freed before a new one is allocated.
            if (this.eventMsg.WindowsMessagePointer != IntPtr.Zero)
                Marshal.FreeHGlobal(this.eventMsg.WindowsMessagePointer);
            // A new EventMessage also resets Message to 0.
            this.eventMsg = new EventMessage();
            // Unmanaged buffer for the native message structure that TWAIN reads.
            this.eventMsg.WindowsMessagePointer = Marshal.AllocHGlobal(Marshal.SizeOf(this.winMsg));

            Trace.TraceInformation("InitMessageHandler WindowsMessagePointer: {0}", this.eventMsg.WindowsMessagePointer);

            this.winMsg = default(WindowsMsg);
        }

        #region IMessageFilter
        /// <summary>
        /// Removes the message filter from the message pump of the application to stop data source event processing.
        /// </summary>
        private void RemoveMessageFilter()
        {
            if (this.isFiltering)
            {
                Application.RemoveMessageFilter(this);
                isFiltering = false;
            }
        }

        private void AddMessageFilter()
        {
            if (!this.isFiltering)
            {
                Trace.TraceInformation("InitMessageHandler AddMessageFilter");
                // The flag is set before registering, so a repeated call cannot register this
                // object again.
                this.isFiltering = true;
                Application.AddMessageFilter(this);
            }
        }
        /// <summary>
        /// Converts Windows messages to EventMessage and process it by calling the ProcessMessage method of TWAIN.
        /// </summary>
        private Messages PassMessage(System.Windows.Forms.Message m)
        {
            Messages message = Messages.Null;
            // While the manager is not open, every message yields Messages.Null and is dispatched
            // normally.
            if (this.isOpen)
            {
                //Converting Windows messages
                Int32 wParam = UnsafeNativeMethods.GetMessagePos();
                this.winMsg.hwnd = m.HWnd;
                this.winMsg.lParam = m.LParam;
                this.winMsg.wParam = m.WParam;
                this.winMsg.time = UnsafeNativeMethods.GetMessageTime();
                this.winMsg.message = m.Msg;
                this.winMsg.pt_x = (short)(wParam);
                this.winMsg.pt_y = (short)(wParam >> 16);

                //Write message into the pointer reserved earlier
                Marshal.StructureToPtr(this.winMsg, this.eventMsg.WindowsMessagePointer, false);

                //Reset message, so TWAIN doesn't think it can reuse it
                this.eventMsg.Message = 0;

                ReturnCodes rc = Twain32.ProcessMessage(this.identity, this.source.Identity, ref this.eventMsg);
                Trace.TraceInformation("PassMessage ProcessMessage: {0}", rc);
                // DSEvent means the message belonged to the source, and Message then holds the
                // TWAIN code. Any other result returns Null, and the message goes on to the
                // window.
                if (rc == ReturnCodes.DSEvent)
                {
                    message = (Messages)this.eventMsg.Message;
                    Trace.TraceInformation("PassMessage Message: {0}", message);
                }
            }
            return message;
        }

        /// <summary>
        /// Filters out a message before it is dispatched.
        /// </summary>
        public bool PreFilterMessage(ref System.Windows.Forms.Message m)
        {
            // True only for the three TWAIN codes handled below, which stops the message from
            // being dispatched; all other messages pass through.
            bool pass = false;
            switch (this.PassMessage(m))
            {
                case Messages.XFerReady: //The source is ready to transfer the image natively so transfer the pictures
                    // Each of the three cases ends the same way: filter removed, source disabled
                    // and closed, ScanningFinished raised. Only XFerReady transfers images first.
                    TransferPictures();
                    RemoveMessageFilter();
                    CloseSource(source);
                    OnScanningFinished();
                    pass = true;
                    break;
                case Messages.CloseDSReq: //The source is ready to close down
                    RemoveMessageFilter();
                    CloseSource(source);
                    OnScanningFinished();
                    pass = true;
                    break;
                case Messages.CloseDSOK:
                    RemoveMessageFilter();
                    CloseSource(source);
                    OnScanningFinished();
                    pass = true;
                    break;
            }
            return pass;
        }
        #endregion

        private void TransferPictures()
        {
            List<Image> images = new List<Image>();
            IntPtr imgHandle = IntPtr.Zero;
            PendingXfers pxfr = new PendingXfers();
            ImageInfo imgInfo = new ImageInfo();

            do
            {
                // Count is reset on each pass, so a failed GetImageInfo or transfer ends the loop.
                // EndPendingXfer writes the number of pages still waiting, so a three-page feeder
                // batch gives 2, 1, then 0.
                pxfr.Count = 0;

                ReturnCodes rc = Twain32.GetImageInfo(identity, source.Identity, ref imgInfo);
                Trace.TraceInformation("TransferPictures GetImageInfo: {0}", rc);
                if (rc == ReturnCodes.Success)
                {
                    rc = Twain32.GetImageNativeXfer(this.identity, source.Identity, ref imgHandle);
                    Trace.TraceInformation("TransferPictures GetImageNativeXfer: {0}", rc);
                    // grant of memory handle was successful ?
                    if (rc == ReturnCodes.XferDone)
                    {
                        rc = Twain32.EndPendingXfer(identity, source.Identity, pxfr);
                        Trace.TraceInformation("TransferPictures EndPendingXfer: {0}", rc);
                        // The native DIB handle is turned into a Bitmap, cloned, and the
                        // intermediate bitmap disposed; only the clone is passed on.
                        Bitmap bmp = GDIPlus.BitmapFromDIB(imgHandle);
                        if (bmp != null)
                        {
                            Image img = ImageManager.CloneImage(bmp);
                            bmp.Dispose();
                            bmp = null;
                            if (img != null)
                            {
                                images.Add(img);
                                // ImageScanned fires for each page during the loop. ImagesScanned
                                // fires once afterwards with all pages, and only if at least one
                                // image was produced.
                                OnImageScanned(img);
                            }
                        }
                    }
                }

            } while (pxfr != null && pxfr.Count != 0);
            if (images.Count > 0)
                OnImagesScanned(images);
        }

        protected virtual void OnImagesScanned(List<Image> images)
        {
            if (this.ImagesScanned != null)
            {
                try
                {
                    // Subscriber exceptions are swallowed so that a failing handler cannot break
                    // image transfer or message filtering; this also applies to the two raisers
                    // below.
                    this.ImagesScanned(this, new ImagesScannedEventArgs(images));
                }
                catch
                {
                }
            }
        }

        protected virtual void OnImageScanned(Image image)
        {
            if (this.ImageScanned != null)
            {
                try
                {
                    this.ImageScanned(this, new ImageScannedEventArgs(image));
                }
                catch
                {
                }
            }
        }

        protected virtual void OnScanningFinished()
        {
            if (this.ScanningFinished != null)
            {
                try
                {
                    this.ScanningFinished(this, new EventArgs());
                }
                catch
                {
                }
            }
        }

        #region IDisposable

        public void Dispose()
        {
            // Closes the data source manager through Close.
            this.Close();
        }

        #endregion
    }
}
