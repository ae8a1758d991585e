/*
 * Runs a TWAIN scan session tied to a parent window. The constructor opens the data source
 * manager, and a non-null memory manager afterwards marks the session as open. EnableScan opens a
 * source, applies its settings as capabilities, enables it and installs the controller as a
 * Windows Forms message filter, starting a message loop if none runs. Each window message is
 * passed to the source; a transfer-ready event pulls every pending image and raises the image
 * events, and any ending event removes the filter, closes the source and raises ScanningFinished.
 * Close, Dispose and the finalizer all free the message buffer and close the manager.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using Vallalia.Drawing.TiffLib;

namespace Vallalia.Kanzlei.Scan.Twain
{
	/// <summary>
	/// MarshalByRefObject lets callers use it across application domains; IMessageFilter lets
	/// PreFilterMessage see the thread's messages while a scan is enabled.
	/// </summary>
	internal sealed class InternalTwainController : MarshalByRefObject, IMessageFilter, IDisposable
	{
		private readonly Identity appIdentity;
		private readonly IntPtr parentHandle;
		/// <summary>
		/// Set only when opening the manager succeeds and cleared by Close, so it doubles as the
		/// open flag behind IsOpen and CheckIsOpen.
		/// </summary>
		private TwainMemManager memManager;

		internal InternalTwainController(IntPtr parentHandle)
		{
			if (parentHandle == IntPtr.Zero || !NativeMethods.IsWindow(parentHandle))
				throw new ArgumentException("Das angegebene Fensterhandle ist ungültig.", nameof(parentHandle));

			this.parentHandle = parentHandle;
			appIdentity = new Identity
			{
				Version = {
					MajorNum = 1, 
					MinorNum = 2,
					Language = 6,
					Country = 49,
					Info = "vallalia software AG",
				},
				ProtocolMajor = 1,
				ProtocolMinor = 9,
				SupportedGroups = 0x20000003,
				Manufacturer = "vallalia software AG",
				ProductFamily = "vallalia.orga",
				ProductName = "vallalia.scan",
			};

			// If the open fails, memManager stays null: the object exists, IsOpen is false, and
			// later calls throw through CheckIsOpen.
			ReturnCodes rc = DsmNativeMethods.DataSourceManagerParent(appIdentity, IntPtr.Zero, DataGroup.Control, DataArgument.Parent, Messages.OpenDSM, ref this.parentHandle);
			Trace.TraceInformation("OpenDataSourceManager: {0} / {1}", rc, GetConditionCode());

			if (rc == ReturnCodes.Success)
				memManager = TwainMemManager.FromIdentity(appIdentity);
		}

		~InternalTwainController()
		{
			// Goes through Close, which returns at once if the manager was never opened or is
			// already closed.
			Dispose(false);
		}

		public override object InitializeLifetimeService()
		{
			return null; // damit niemals eine Lebensdauer festgelegt wird, siehe http://msdn.microsoft.com/de-de/library/system.marshalbyrefobject.initializelifetimeservice.aspx
		}

		internal Identity Identity
		{
			get
			{
				return appIdentity;
			}
		}

		internal bool IsOpen
		{
			get
			{
				return memManager != null;
			}
		}

		/// <summary>
		/// memManager is cleared before the native call, so a second Close returns Success without
		/// touching native code. The local handle copy exists because the call takes it by ref and
		/// the field is readonly.
		/// </summary>
		internal ReturnCodes Close()
		{
			if (!IsOpen)
				return ReturnCodes.Success;
			source?.Close();
			memManager = null;
			if (eventMsg.WindowsMessagePointer != IntPtr.Zero)
			{
				Marshal.FreeHGlobal(eventMsg.WindowsMessagePointer);
				eventMsg.WindowsMessagePointer = IntPtr.Zero;
			}
			IntPtr handle = parentHandle;

			return DsmNativeMethods.DataSourceManagerParent(appIdentity, IntPtr.Zero, DataGroup.Control, DataArgument.Parent, Messages.CloseDSM, ref handle);
		}
		
		internal ConditionCodes GetConditionCode()
		{
			TW_STATUS status = new TW_STATUS();

			ReturnCodes rc = DsmNativeMethods.DataSourceGetStatus(appIdentity, null, DataGroup.Control, DataArgument.Status, Messages.Get, ref status);
			if (rc == ReturnCodes.Success)
				return status.ConditionCode;
			Trace.TraceWarning("Error getting ConditionCode from Source Manager: {0}", rc);
			// A failed status query is traced and reported as Success, so callers cannot tell it
			// from a clean state.
			return ConditionCodes.Success;
		}

		
		/// <summary>
		/// Walks the manager's list with GetFirst, then GetNext, until a non-Success code. Without
		/// checkCaps a source is kept if its identity declares the image data group; with checkCaps
		/// it must open and have its capabilities read. An exception for one source is traced and
		/// the walk continues.
		/// </summary>
		public List<TwainSource> GetSources(bool checkCaps)
		{
			CheckIsOpen();
			Trace.WriteLine($"Begin Reading Twain Sources");
			bool twainWiaBridgeEnabled = Settings.IsTwainWiaBridgeEnabled;

			List<TwainSource> found = new List<TwainSource>();

			Identity app = new Identity();

			ReturnCodes rc = Twain32.GetDataSource(appIdentity, Messages.GetFirst, app);
			while (rc == ReturnCodes.Success)
			{
				Trace.WriteLine($"Begin Reading Twain Source: {app.ProductName}");

				Trace.WriteLine($"Driver version: {app.Version}");
				// Sources whose product name starts with "WIA" are skipped unless the bridge
				// setting allows them.
				if (twainWiaBridgeEnabled || !app.ProductName.StartsWith("WIA")) {
					try
					{
						using (TwainSource ds = new TwainSource(app))
						{
							if (!checkCaps)
							{
								if (ds.Identity.DataGroups.HasFlag(DataGroup.Image))
									found.Add(ds);
							}
							else
							{
								if (ds.Open(Identity, memManager))
								{
									ds.UpdateCapabilities();
									found.Add(ds);
								}
							}
						}
					}
					catch (Exception ex)
					{
						Trace.TraceWarning($"Error reading Twain Source {app.ProductName}: {ex}");
					}
				}
				else {
					Trace.WriteLine("Twain Source " + app.ProductName + " ignored.");
				}



				Trace.WriteLine($"End Reading Twain Source: {app.ProductName}");
				// A fresh Identity for each call, so the one handed to the previous TwainSource is
				// not filled again.
				app = new Identity();
				rc = Twain32.GetDataSource(appIdentity, Messages.GetNext, app);
			}
			Trace.WriteLine($"End Reading Twain Sources");
			return found;
		}

		public string[] GetSourceNames()
		{
			return GetSources(false).Select(x => x.DisplayValue).ToArray();
		}

		private void CheckIsOpen()
		{
			if (!IsOpen)
				throw new InvalidOperationException("Der Datenquellenmanager ist nicht geöffnet.");
		}


		/// <summary>
		/// Returns null when the manager reports no default or the source cannot be opened.
		/// </summary>
		internal TwainSource GetDefaultSource()
		{
			CheckIsOpen();

			Identity app = new Identity();
			ReturnCodes rc = Twain32.GetDataSource(appIdentity, Messages.GetDefault, app);

			if (rc == ReturnCodes.Success)
			{
				using (TwainSource defaultSource = new TwainSource(app))
				{
					if (defaultSource.Open(Identity, memManager))
					{
						defaultSource.UpdateCapabilities();
						return defaultSource;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Requires an opened source; every value comes from the source's own properties. Duplex is
		/// set only inside the feeder branch, so a source without a feeder never gets it.
		/// </summary>
		internal void SetDataSourceInformation(TwainSource src)
		{
			src.CheckIsOpened();
			src.Reset();

			// Falls unterstützt: Fortschrittsanzeige
			src.SetCapabilityValue(Capabilities.CAP_INDICATORS, true);

			if (src.HasFeeder)
			{
				//WICHTIG: Immer zuerst den Einzug anschalten, da sonst u.A. Duplex nicht funktioniert!!!
				src.SetCapabilityValue(Capabilities.CAP_FEEDERENABLED, src.FeederEnabled);

				src.SetCapabilityValue(Capabilities.CAP_AUTOSCAN, true);

				src.SetCapabilityValue(Capabilities.CAP_AUTOFEED, true);

				if (src.HasDuplex)
					// Duplexerkennung
					src.SetCapabilityValue(Capabilities.CAP_DUPLEXENABLED, src.DuplexEnabled);
			}

			// Maßeinheit Zoll
			src.SetCapabilityValue(Capabilities.ICAP_UNITS, Unit.Inches);

			// Farbe oder Graustufen
			switch (src.ColorFormat)
			{
				case Farbformat.Graustufen:
					src.SetCapabilityValue(Capabilities.ICAP_PIXELTYPE, PixelType.Gray);
					src.SetCapabilityValue(Capabilities.ICAP_BITDEPTH, (ushort)8);
					break;
				case Farbformat.Farbe:
					src.SetCapabilityValue(Capabilities.ICAP_PIXELTYPE, PixelType.RGB);
					src.SetCapabilityValue(Capabilities.ICAP_BITDEPTH, (ushort)24);
					break;
				// Any format other than grayscale or color falls back to 1-bit black and white.
				default:
					src.SetCapabilityValue(Capabilities.ICAP_PIXELTYPE, PixelType.BlackWhite);
					src.SetCapabilityValue(Capabilities.ICAP_BITDEPTH, (ushort)1);
					break;
			}

			// Auflösung
			src.SetCapabilityValue(Capabilities.ICAP_XRESOLUTION, (float)src.Dpi);
			src.SetCapabilityValue(Capabilities.ICAP_YRESOLUTION, (float)src.Dpi);

			//Helligkeit
			src.SetBrightness();
			// Papierformat A4
			src.SetSizeA4();

			if (src.HasAutoDeskew)
				//Automatische Ausrichtung des Bildinhaltes
				src.SetCapabilityValue(Capabilities.ICAP_AUTOMATICDESKEW, src.AutoDeskew);

			if (src.HasAutoRotate)
				//Automatische Rotation
				src.SetCapabilityValue(Capabilities.ICAP_AUTOMATICROTATE, src.AutoRotate);
		}


		/// <summary>
		/// Returns false if the source cannot be opened or enabled; after a failed Enable the
		/// source is closed and the filter removed. With no running message loop, Application.Run
		/// blocks here until RemoveMessageFilter calls ExitThread when the scan ends.
		/// </summary>
		public bool EnableScan(TwainSource src)
		{
			CheckIsOpen();
			if (!src.IsOpen && !src.Open(Identity, memManager))
				return false;

			// Must be set before messages arrive, since PassMessage and PreFilterMessage use
			// source.
			source = src;
			InitMessageHandler();
			AddMessageFilter();
			SetDataSourceInformation(source);


			if (!source.Enable(parentHandle))
			{
				src.Close();
				RemoveMessageFilter();
				return false;
			}

			if (!Application.MessageLoop)
			{
				try
				{
					ownMessageLoop = true;
					Application.Run();
				}
				catch (Exception ex)
				{
					Trace.TraceError(ex.ToString());
				}
			}
			return true;
		}

		/// <summary>
		/// Frees any earlier buffer and allocates one unmanaged block the size of WindowsMsg;
		/// PassMessage copies each message into it and Close frees it.
		/// </summary>
		private void InitMessageHandler()
		{
			if (eventMsg.WindowsMessagePointer != IntPtr.Zero)
				Marshal.FreeHGlobal(eventMsg.WindowsMessagePointer);
			eventMsg = new EventMessage
			{
				WindowsMessagePointer = Marshal.AllocHGlobal(Marshal.SizeOf(winMsg))
			};
			Trace.TraceInformation($"InitMessageHandler WindowsMessagePointer: {eventMsg.WindowsMessagePointer}");
			winMsg = new WindowsMsg();
		}

		private bool _isFiltering;
		private WindowsMsg winMsg;
		private EventMessage eventMsg;

		internal void RemoveMessageFilter()
		{
			Trace.TraceInformation($">>>>>>>>> Filter = {_isFiltering} # RemoveMessageFilter");
			// The _isFiltering check makes repeated calls harmless, e.g. after a failed Enable and
			// again from PreFilterMessage.
			if (!_isFiltering)
				return;
			Application.RemoveMessageFilter(this);
			if (ownMessageLoop)
			{
				ownMessageLoop = false;
				Application.ExitThread();
			}
			_isFiltering = false;
		}

		private void AddMessageFilter()
		{
			if (_isFiltering)
				return;
			Trace.TraceInformation("InitMessageHandler AddMessageFilter");
			_isFiltering = true;
			Trace.TraceInformation($"Got messageloop: {Application.MessageLoop}");
			Application.AddMessageFilter(this);
		}

		/// <summary>
		/// Returns Null when the manager is closed or the source does not claim the message; the
		/// source's code is the result only when the return code is DSEvent.
		/// </summary>
		private Messages PassMessage(Message m)
		{

			Messages result = Messages.Null;

			if (!IsOpen)
				return result;

			int pos = NativeMethods.GetMessagePos();
			winMsg.hwnd = m.HWnd;
			winMsg.lParam = m.LParam;
			winMsg.wParam = m.WParam;
			winMsg.time = NativeMethods.GetMessageTime();
			winMsg.message = m.Msg;
			// GetMessagePos packs x in the low 16 bits and y in the high 16; the short casts keep
			// negative coordinates, e.g. 0x00C8FFF6 gives x = -10, y = 200.
			winMsg.pt_x = (short)pos;
			winMsg.pt_y = (short)(pos >> 16);

			Marshal.StructureToPtr(winMsg, eventMsg.WindowsMessagePointer, false);
			// Cleared so that no code left from an earlier message is read.
			eventMsg.Message = 0;
			ReturnCodes rc = Twain32.ProcessMessage(appIdentity, source.Identity, ref eventMsg);
			Trace.TraceInformation($"PassMessage ProcessMessage: {rc}");
			if (rc != ReturnCodes.DSEvent)
				return result;
			
				result = (Messages)eventMsg.Message;

			Trace.TraceInformation($"PassMessage Message: {result}");

			return result;
		}

		/// <summary>
		/// Returning true consumes the message. Transfer-ready, close-request and close-OK all end
		/// the session; on transfer-ready the images are pulled first, while the source is still
		/// open. Other codes let the message pass.
		/// </summary>
		bool IMessageFilter.PreFilterMessage(ref Message m)
		{
			bool cancelMsg = false;

			Messages msg = PassMessage(m);
			Trace.TraceInformation($"PreFilterMessage: {m} {msg}");

			switch (msg)
			{
				case Messages.XFerReady:
					TransferPictures();
					RemoveMessageFilter();
					source.Close();
					OnScanningFinished();
					cancelMsg = true;
					break;

				case Messages.CloseDSReq:
					RemoveMessageFilter();
					source.Close();
					OnScanningFinished();
					cancelMsg = true;
					break;

				case Messages.CloseDSOK:
					RemoveMessageFilter();
					source.Close();
					OnScanningFinished();
					cancelMsg = true;
					break;

				case Messages.DeviceEvent:
					break;
			}

			return cancelMsg;
		}

		/// <summary>
		/// Native transfer: for each image it reads the image info, fetches a DIB handle, turns it
		/// into a bitmap, saves it, then ends the pending transfer. The list for ImagesScanned is
		/// built only if that event has subscribers.
		/// </summary>
		private void TransferPictures()
		{			
			var successfulScanned = ImagesScanned == null ? null : new List<Image>();
			int counter = 0;
			PendingXfers pendingXfer = new PendingXfers();
			ImageInfo imgInfo = new ImageInfo();
			do
			{
				// Reset each pass: if a native call fails, Count stays 0 and, since continue in a
				// do-while jumps to the condition, the loop ends.
				pendingXfer.Count = 0;
				IntPtr ptr;
				ReturnCodes rc = Twain32.GetImageInfo(appIdentity, source.Identity, ref imgInfo);
				Trace.TraceInformation($"TransferPictures GetImageInfo: {rc} / {source.GetConditionCode()}");
				if (rc != ReturnCodes.Success)
					continue;
				
				rc = Twain32.GetImageNativeXfer(appIdentity, source.Identity, out ptr);
				Trace.TraceInformation($"TransferPictures GetImageNativeXfer: {rc}");
				if (rc == ReturnCodes.XferDone)
				{
					using (var bitmap = ImageHelper.BitmapFormDibHandle(ptr, memManager))
					{
						string imgPath;
						Image img;
						if (Settings.IsLibTiffDisabled)
						{
							img = ImageManager.SetAndSaveImage(bitmap, imgInfo, out imgPath);
						}
						else
						{
							imgPath = ScanTempFileManager.GetTempFilePath();
							// The JPEG quality for the TIFF is derived from the picture quality
							// and the Dpi, and the image is then reloaded from that file.
							ImageManager.CreateTiff(bitmap, imgPath, source.PictureQuality.ToJpegQuality(source.Dpi));
							img = Image.FromFile(imgPath);
						}
						if (img != null)
						{
							counter++;
							successfulScanned?.Add(img);
							OnImageScanned(img, imgPath);
						}
					}
					// Fills pendingXfer.Count with the transfers still waiting; a nonzero count
					// repeats the loop for the next page.
					rc = Twain32.EndPendingXfer(appIdentity, source.Identity, pendingXfer);
					if(rc == ReturnCodes.Success)
						Trace.TraceInformation($"EndPendingXfer succeded. Remaining Transfers: {pendingXfer.Count}, End of Job: {pendingXfer.EOJ}");
					else
						Trace.TraceWarning($"EndPendingXfer failed: {rc} / {GetConditionCode()}.");
				}
				
			} while (pendingXfer.Count != 0);

			Trace.TraceInformation($"<<###### Scan result #######>> {counter} Dokument/e gescannt.");
			if (successfulScanned?.Count > 0)
				OnImagesScanned(successfulScanned);
		}

		[Obsolete("Dies muss abgeschafft werden, verurscacht OutOfMemoryException bei vielen Bilder.")]
		public event EventHandler<ImagesScannedEventArgs> ImagesScanned;
		public event EventHandler<ImageScannedEventArgs> ImageScanned;
		public event EventHandler ScanningFinished;

		private bool ownMessageLoop;
		TwainSource source;

		[Obsolete("Dies muss abgeschafft werden, verurscacht OutOfMemoryException bei vielen Bilder.")]
		private void OnImagesScanned(List<Image> images)
		{
			if (ImagesScanned == null) return;
			try
			{
				ImagesScanned(this, new ImagesScannedEventArgs(images));
			}
			catch (Exception ex)
			{
				Trace.TraceError(ex.Message);
			}
		}

		/// <summary>
		/// Handler exceptions are traced and swallowed, so a failing subscriber cannot break the
		/// filter during a scan.
		/// </summary>
		private void OnImageScanned(Image image, string imgPath)
		{
			try
			{
				ImageScanned?.Invoke(this, new ImageScannedEventArgs(image, imgPath));
			}
			catch (Exception ex)
			{
				Trace.TraceError(ex.Message);
			}
		}

		private void OnScanningFinished()
		{
			if (ScanningFinished == null) return;
			try
			{
				ScanningFinished(this, new EventArgs());
			}
			catch (Exception ex)
			{
				Trace.TraceError(ex.Message);
			}
		}

		/// <summary>
		/// Both paths only call Close; disposing is unused, so the finalizer and Dispose behave the
		/// same.
		/// </summary>
		void Dispose(bool disposing)
		{
			Close();
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
