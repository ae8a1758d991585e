/*
 * Two controllers talk to a remote scanning service over a virtual channel handle that the caller
 * supplies: they list its scanners and then receive scanned pages. Both follow the same exchange.
 * For discovery they send ServiceAvailible, expect ServiceIsAvailible, send SendSources and read a
 * ScannerList. For a scan they send a ScanCommand, expect SendImages, then read ScanImage messages
 * until SendImagesFinished arrives. V0 writes messages without a header and only traces errors. V1
 * adds the header, waits longer for the first scan reply and shows a message box on communication
 * errors. Each decoded page raises ImageScanned; afterwards the collected list goes out through
 * ImagesScanned, followed by ScanningFinished.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;
using Vallalia.RemoteScan;

namespace Vallalia.Kanzlei.Scan.RemoteScan
{
    /// <summary>
    /// Keeps the channel handle and owner window for the subclasses and raises the three scan
    /// events. It neither opens nor closes the channel.
    /// </summary>
    internal abstract class RemoteScanControllerBase : IDisposable
    {
        IntPtr channelPtr;
        IWin32Window owner;

        /// <summary>
        /// Both implementations here return an empty list, never null, when the service does not
        /// answer or answers with the wrong message.
        /// </summary>
        public abstract List<RemoteSource> GetRemoteSources();

        /// <summary>
        /// Scan runs synchronously: it blocks on channel reads and raises its events on the calling
        /// thread before it returns.
        /// </summary>
        public abstract void Scan(RemoteSource remoteSource);
        public abstract void Dispose();

        protected RemoteScanControllerBase(IWin32Window owner, IntPtr channelPtr)
        {
            ExtendedTrace.WriteLine("ctor()");
            this.channelPtr = channelPtr;
            this.owner = owner;
        }

        protected IntPtr Channel
        {
            get { return channelPtr; }
        }

        protected IWin32Window ParentWindow
        {
            get { return owner; }
        }

        public event EventHandler<ImagesScannedEventArgs> ImagesScanned;
        public event EventHandler<ImageScannedEventArgs> ImageScanned;
        public event EventHandler ScanningFinished;

        /// <summary>
        /// Handlers receive the same list instance that the controller filled. The controller does
        /// not dispose the images in it.
        /// </summary>
        protected virtual void OnImagesScanned(List<Image> images)
        {
            if (ImagesScanned != null)
            {
                ImagesScanned(this, new ImagesScannedEventArgs(images));
            }
        }

        protected virtual void OnImageScanned(Image image)
        {
            if (ImageScanned != null)
            {
                ImageScanned(this, new ImageScannedEventArgs(image));
            }
        }

        protected virtual void OnScanningFinished()
        {
            if (ScanningFinished != null)
            {
                ScanningFinished(this, new EventArgs());
            }
        }

    }

    /// <summary>
    /// Protocol V0: messages go out without a header, and the scan loop ends on
    /// SendImagesFinished or on a failed read.
    /// </summary>
    class RemoteScanControllerV0 : RemoteScanControllerBase
    {
        public RemoteScanControllerV0(IWin32Window owner, IntPtr channelPtr)
            : base(owner, channelPtr)
        {
            ExtendedTrace.WriteLine("ctor()");
        }

        /// <summary>
        /// Replaced at the start of every Scan, so each scan passes a new list to ImagesScanned.
        /// </summary>
        List<Image> images;

        public override List<RemoteSource> GetRemoteSources()
        {
            List<RemoteSource> sources = new List<RemoteSource>();

            ExtendedTrace.WriteLine("Get local Scanners");
            ExtendedTrace.WriteLine("Write ServiceAvailible to VirtualChannel");
            // The overload without a flag sends the message without a header, which is the V0 wire
            // format.
            if (!Wts32Api.WriteToChannel(Channel,
                new Command(CommandType.ServiceAvailible)))
            {
                ExtendedTrace.WriteLine(new Win32Exception());
                return sources;
            }

            ExtendedTrace.WriteLine("Wait 5sec. for answer...");
            // Waits up to 5000 ms. A null result covers a timeout as well as any read or header
            // failure inside ReadFromChannel.
            IMessage response = Wts32Api.ReadFromChannel(Channel, 5000);
            if (response == null)
            {
                ExtendedTrace.WriteLine("Service not availible");
                return sources;
            }

            ExtendedTrace.WriteLine(string.Format("Response: {0}", response.DataType));
            if (response.DataType != DataType.Command)
                return sources;

            Command comm = (Command)response;


            ExtendedTrace.WriteLine(string.Format("Command: {0}", comm.CommandType));
            if (comm.CommandType != CommandType.ServiceIsAvailible)
                return sources;

            ExtendedTrace.WriteLine("Send Command GetSources to VirtualChannel");
            if (!Wts32Api.WriteToChannel(Channel, new Command(CommandType.SendSources))) return sources;

            ExtendedTrace.WriteLine("Read Sources from VirtualChannel");
            // UInt32.MaxValue is the WTS infinite wait, so this call can block until the service
            // replies. Only the first chunk gets that wait; later chunks fall under the 1000 ms
            // limit set inside ReadFromChannel.
            response = Wts32Api.ReadFromChannel(Channel, UInt32.MaxValue);
            if (response == null)
            {
                ExtendedTrace.WriteLine("Wrong response from Service");
                return sources;
            }

            ExtendedTrace.WriteLine(string.Format("Response: {0}", response.DataType));
            if (response.DataType != DataType.ScannerList) return sources;

            ScannerList scanSources = (ScannerList)response;

            ExtendedTrace.WriteLine(string.Format("Get {0} RemoteSources", scanSources.Sources.Count));
            foreach (ScannerSource src in scanSources.Sources)
            {
                sources.Add(new RemoteSource(src, ProtocolVersion.V0));
            }
            return sources;
        }

        public override void Scan(RemoteSource remoteSource)
        {
            images = new List<Image>();

            ExtendedTrace.WriteLine(string.Format("Scanning on Device: {0}({1})", remoteSource.DisplayValue, remoteSource.Source.ScannerGuid));
            // Any failure before the read loop returns without raising an event, so listeners get
            // neither ImagesScanned nor ScanningFinished.
            if (!Wts32Api.WriteToChannel(Channel, new ScanCommand(remoteSource.Source)))
            {
                ExtendedTrace.WriteLine(new Win32Exception());
                return;
            }

            ExtendedTrace.WriteLine("Reading Response from VirtualChannel");
            IMessage response = Wts32Api.ReadFromChannel(Channel, 5000);
            if (response == null)
            {
                ExtendedTrace.WriteLine("Reading Timeouted");
                return;
            }

            ExtendedTrace.WriteLine(string.Format("Respone: {0}", response.DataType));
            if (response.DataType != DataType.Command)
            {
                Trace.WriteLine("Wrong Response");
                return;
            }

            Command comm = (Command)response;

            ExtendedTrace.WriteLine(string.Format("Command: {0}", comm.CommandType));
            if (comm.CommandType != CommandType.SendImages)
            {
                Trace.WriteLine("Wrong Command");
                return;
            }

            ExtendedTrace.WriteLine("Begin reading from VirtualChannel");

            // The loop ends on SendImagesFinished or on a failed read. Other commands and unknown
            // data types are skipped, and reading continues.
            bool ReadFinished = false;
            DateTime startTime = DateTime.Now;
            do
            {
                response = Wts32Api.ReadFromChannel(Channel, UInt32.MaxValue);
                // A failed read is logged and ends the loop; the images received so far are still
                // delivered.
                if (response == null)
                {
                    ExtendedTrace.WriteLine("No Message read from VirtualChannel");
                    break;
                }

                ExtendedTrace.WriteLine(string.Format("Respone: {0}", response.DataType));
                switch (response.DataType)
                {
                    case DataType.Command:
                        comm = (Command)response;
                        ExtendedTrace.WriteLine(string.Format("Command: {0}", comm.CommandType));
                        if (comm.CommandType == CommandType.SendImagesFinished)
                            ReadFinished = true;
                        break;
                    case DataType.ScanImage:
                        ScanImage scanImg = (ScanImage)response;
                        ExtendedTrace.WriteLine(string.Format("Image size: {0}", scanImg.Image.Length));
                        MemoryStream ms = new MemoryStream(scanImg.Image);
                        {
                            // The MemoryStream stays open, since GDI+ images usually need their
                            // stream for as long as they live.
                            Image img = Image.FromStream(ms);
                            // ImageScanned fires for each page as it arrives, before the page is
                            // added to the list. Handlers get the same Image object that later
                            // appears in the ImagesScanned list.
                            OnImageScanned(img);
                            images.Add(img);
                        }
                        break;
                    default:
                        break;

                }
            }
            while (!ReadFinished);
            // ImagesScanned is raised even when the list is empty, and ScanningFinished always
            // follows it.
            OnImagesScanned(images);
            OnScanningFinished();
            ExtendedTrace.WriteLine("Reading End");
        }

        /// <summary>
        /// Only writes a trace line. The channel handle and the scanned images stay with their
        /// owners.
        /// </summary>
        public override void Dispose()
        {
            ExtendedTrace.WriteLine("Free Data");
        }

    }

    /// <summary>
    /// Protocol V1: every message goes out with the header added by ComHelper.GetHeaderData.
    /// Communication errors are shown to the user in a message box owned by ParentWindow.
    /// </summary>
    class RemoteScanControllerV1 : RemoteScanControllerBase
    {
        public RemoteScanControllerV1(IWin32Window owner, IntPtr channelPtr)
            : base(owner, channelPtr)
        {
            ExtendedTrace.WriteLine("ctor");

        }

        List<Image> images;

        public override List<RemoteSource> GetRemoteSources()
        {
            List<RemoteSource> sources = new List<RemoteSource>();

            ExtendedTrace.WriteLine("Get local Scanners");
            ExtendedTrace.WriteLine("Write ServiceAvailible to VirtualChannel");
            if (!Wts32Api.WriteToChannel(Channel,
                new Command(CommandType.ServiceAvailible), true))
            {
                ExtendedTrace.WriteLine(new Win32Exception());
                return sources;
            }

            ExtendedTrace.WriteLine("Wait 5sec. for answer...");
            // The as cast turns both a missing answer and a message of another type into null, so
            // one check covers a timeout and a wrong reply.
            Command comm = Wts32Api.ReadFromChannel(Channel, 5000) as Command;
            if (comm == null || comm.CommandType != CommandType.ServiceIsAvailible)
            {
                ExtendedTrace.WriteLine("Service not availible");
                return sources;
            }

            ExtendedTrace.WriteLine("Send Command GetSources to VirtualChannel");
            if (!Wts32Api.WriteToChannel(Channel, new Command(CommandType.SendSources), true)) return sources;

            ExtendedTrace.WriteLine("Read Sources from VirtualChannel");
            // Like V0, this call waits without limit for the first chunk. A reply that is not a
            // ScannerList produces an empty list.
            ScannerList scanSources = Wts32Api.ReadFromChannel(Channel, UInt32.MaxValue) as ScannerList;
            if (scanSources == null)
            {
                ExtendedTrace.WriteLine("Wrong or no response from Service");
                return sources;
            }

            ExtendedTrace.WriteLine(string.Format("Get {0} RemoteSources", scanSources.Sources.Count));
            foreach (ScannerSource src in scanSources.Sources)
            {
                sources.Add(new RemoteSource(src, ProtocolVersion.V1));
            }
            return sources;
        }

        public override void Scan(RemoteSource remoteSource)
        {
            images = new List<Image>();

            ExtendedTrace.WriteLine(string.Format("Scanning on Device: {0}({1})", remoteSource.DisplayValue, remoteSource.Source.ScannerGuid));
            if (!Wts32Api.WriteToChannel(Channel, new ScanCommand(remoteSource.Source), true))
            {
                ExtendedTrace.WriteLine(new Win32Exception());
                return;
            }

            ExtendedTrace.WriteLine("Reading Response from VirtualChannel");
            // The first reply to a scan may take up to 10000 ms, twice the V0 wait. On failure
            // ScanningFinished is still raised, but ImagesScanned is not.
            Command comm = Wts32Api.ReadFromChannel(Channel, 10000) as Command;
            if (comm == null || comm.CommandType != CommandType.SendImages)
            {
                System.Windows.Forms.MessageBox.Show(ParentWindow, "Fehler bei der Kommunikation mit der Gegenstelle. Der Vorgang konnte nicht abgeschlossen werden!",
                    "Verbindungsprobleme", MessageBoxButtons.OK, MessageBoxIcon.Error); 
                
                OnScanningFinished();
                return;
            }

            ExtendedTrace.WriteLine("Begin reading from VirtualChannel");

            bool ReadFinished = false;
            do
            {
                IMessage response = Wts32Api.ReadFromChannel(Channel, UInt32.MaxValue);
                if (response == null)
                {
                    System.Windows.Forms.MessageBox.Show(ParentWindow, "Fehler bei der Kommunikation mit der Gegenstelle. Der Vorgang konnte nicht abgeschlossen werden!",
                        "Verbindungsprobleme", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    // As in V0, a failed read ends the loop; the images received so far are still
                    // delivered.
                    break;
                }

                ExtendedTrace.WriteLine(string.Format("Respone: {0}", response.DataType));
                switch (response.DataType)
                {
                    case DataType.Command:
                        comm = (Command)response;
                        ExtendedTrace.WriteLine(string.Format("Command: {0}", comm.CommandType));
                        if (comm.CommandType == CommandType.SendImagesFinished)
                            ReadFinished = true;
                        break;
                    
                    case DataType.ScanImage:
                        ScanImage scanImg = (ScanImage)response;
                        ExtendedTrace.WriteLine(string.Format("Image size: {0}", scanImg.Image.Length));
                        MemoryStream ms = new MemoryStream(scanImg.Image);
                        {
                            Image img = Image.FromStream(ms);
                            OnImageScanned(img);
                            images.Add(img);
                        }
                        break;
                    default:
                        // Unlike V0, an unexpected data type ends the loop after the error
                        // message. The pages received so far are still delivered below.
                        System.Windows.Forms.MessageBox.Show(ParentWindow, "Fehler bei der Kommunikation mit der Gegenstelle. Der Vorgang konnte nicht abgeschlossen werden!",
                            "Verbindungsprobleme", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        ReadFinished = true;
                        break;

                }
            }
            while (!ReadFinished);
            OnImagesScanned(images);
            OnScanningFinished();
            ExtendedTrace.WriteLine("Reading End");
        }

        public override void Dispose()
        {
            ExtendedTrace.WriteLine("Free Data");
        }


    }
}
