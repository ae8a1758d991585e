/*
 * Runs WIA scans and enumerates WIA scanners. Scan either hands off to ScanWithDialog for the
 * system image dialog or scans directly through the managed scanner wrapper. Both paths turn each
 * returned file into an image via ImageManager, choosing between SetAndSaveImage and CreateTiff by
 * Settings.IsLibTiffDisabled, and report each page through ImageScanned, then ScanningFinished,
 * then ImagesScanned. GetSources builds the WIASource list, and SetDeviceProperties and
 * SetItemProperties write document-handling, resolution, A4 extent, brightness and deskew settings
 * onto a device or item.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using BmImageProcessing;
using Vallalia.Drawing.TiffLib;
using Vallalia.Interop.Wia;
using Vallalia.Kanzlei.Scan;
using Primary.Wia;
using Image = System.Drawing.Image;
using WiaItemFlag = Vallalia.Interop.Wia.WiaItemFlag;

namespace Vallalia.Kanzlei.Scan.WIA
{
	internal class WIAController
	{
		[Obsolete("Dies muss abgeschafft werden, verursacht OutOfMemoryException bei vielen Bilder.")]
		internal event EventHandler<ImagesScannedEventArgs> ImagesScanned;
		internal event EventHandler<ImageScannedEventArgs> ImageScanned;
		internal event EventHandler ScanningFinished;

		/// <summary>
		/// Declared async void, so callers cannot await it; ScanningFinished signals completion,
		/// but the early returns for a missing scanner, a failed scan or no files raise no events
		/// at all.
		/// </summary>
		internal async void Scan(WIASource source)
		{
			WIASourceIO.LatestSource = source;
			List<Image> scannedImages = null;
			// The list is created only if ImagesScanned has a subscriber when the scan starts, so
			// images are collected only in that case.
			if (ImagesScanned != null) scannedImages = new List<Image>();

			// ScanWithDialog raises its own ImageScanned, ScanningFinished and ImagesScanned
			// events, so this path returns without raising them here.
			if (source.UseCommonDialog)
			{
				ScanWithDialog(source, new IntPtr(ManagedWIA.WindowHandle));
				return;
			}

			ManagedWIA.Common.WiaSourceType sourceType;
			// The feeder is used only when the device has one and it is enabled; every other
			// combination falls back to the flatbed.
			if (source.HasFeeder && source.FeederEnabled) sourceType = ManagedWIA.Common.WiaSourceType.Feeder;
			else sourceType = ManagedWIA.Common.WiaSourceType.Flatbed;

			using (var scanner = ManagedWIA.Scanner.FindScanner(source.DeviceId))
			{
				if (scanner == null) return;

				List<ManagedWIA.ImageFile> imageFiles;
				try
				{
					imageFiles = await scanner.ScanAsync(sourceType: sourceType);
				}
				catch (Exception ex)
				{
					Trace.TraceError("WIA2ManagedScan: {0}", ex);
					return;
				}

				if (imageFiles == null || imageFiles.Count == 0) return;

				for (int i = 0; i < imageFiles.Count; i++)
				{
					var fileType = imageFiles[i].GetFileExtension();
					// Extensions are matched case-insensitively via ToLower; files with any
					// extension not listed here are skipped without an event.
					switch (fileType.ToLower())
					{
						case ".tif":
						case ".tiff":
							if (Settings.IsLibTiffDisabled)
							{
								var bitmap = (Bitmap)Image.FromFile(imageFiles[i].FileName);

								Image image;
								string path;
								try
								{
									// When blank-page suppression is on and the page is blank, the
									// event is still raised, with both image and path null.
									if (Settings.SuppressBlankImages && bitmap.IsBlankPage(source.PictureQuality))
									{
										image = null;
										path = null;
									}
									else
									{
										image = ImageManager.SetAndSaveImage(bitmap, source, out path);
										scannedImages?.Add(image);
									}
								}
								catch (Win32Exception ex)
								{
									// On a Win32Exception the image is null and the exception text
									// is passed in the path argument of the event.
									image = null;
									path = ex.ToString();
								}
								OnImageScanned(image, path);
							}
							else
							{
								// Only the first page of the returned TIFF is used; if it has no
								// pages, nothing is reported for this file.
								var sourcePath = new TiffImageFile(imageFiles[i].FileName).Pages.FirstOrDefault()?.FileName;
								if (sourcePath != null)
								{
									var destPath = ScanTempFileManager.GetTempFilePath();
									// Writes a new temporary TIFF whose JPEG quality is derived
									// from PictureQuality and the source Dpi.
									ImageManager.CreateTiff(destPath, source.PictureQuality.ToJpegQuality(source.Dpi), sourcePath);

									try
									{
										Image image;
										// The blank check runs on the original page, and destPath
										// is reported even when the image is suppressed as null.
										if (Settings.SuppressBlankImages && BmImageProcessing.ImageExtensions.IsBlankPage((Bitmap)Bitmap.FromFile(sourcePath), source.PictureQuality))
										{
											image = null;
										}
										else
										{
											image = Image.FromFile(destPath);
											scannedImages?.Add(image);
										}

										OnImageScanned(image, destPath);
									}
									catch (Win32Exception ex)
									{
										OnImageScanned(null, ex.ToString());
									}
								}
							}
							break;
						case ".bmp":
						case ".png":
						case ".gif":
						case ".jpeg":
						case ".jpg":
							{
								Image image;
								string jpegPath;
								// Same blank-check, save and error handling as the TIFF branch
								// with LibTiff disabled.
								var bitmap = (Bitmap)Image.FromFile(imageFiles[i].FileName);
								try
								{
									if (Settings.SuppressBlankImages && bitmap.IsBlankPage(source.PictureQuality))
									{
										image = null;
										jpegPath = null;
									}
									else
									{
										image = ImageManager.SetAndSaveImage(bitmap, source, out jpegPath);
										scannedImages?.Add(image);
									}
								}
								catch (Win32Exception ex)
								{
									image = null;
									jpegPath = ex.ToString();
								}

								OnImageScanned(image, jpegPath);
								break;
							}
					}
				}
			}

			// ScanningFinished is raised before ImagesScanned, which fires only when at least one
			// image was collected.
			OnScanningFinished();
			if (scannedImages?.Count > 0) OnImagesScanned(scannedImages);
		}

		internal void ScanWithDialog(WIASource source, IntPtr windowHandle)
		{
			List<Image> scannedImages = ImagesScanned == null ? null : new List<Image>();
			// Creates the COM class with this CLSID and casts it to IWiaDevMgr2; if the cast
			// fails, nothing is scanned but ScanningFinished is still raised.
			var type = Type.GetTypeFromCLSID(new Guid("B6C292BC-7C88-41ee-8B54-8EC92617E599"));
			int imageCount = 0;
			string[] paths = null;
			using (ComObjectExtensions.Wrap(Activator.CreateInstance(type) as IWiaDevMgr2, out var devManager))
			{
				if (devManager != null)
				{
					var imagePtr = IntPtr.Zero;
					try
					{
						// Shows the device dialog, which saves scans into the temp folder with the
						// given file name and returns the path count and a path array; the
						// returned item is wrapped only so it is released.
						using (ComObjectExtensions.Wrap<IWiaItem2>(devManager.GetImageDlg(0, source.DeviceId, windowHandle, Path.GetTempPath(), "hmdscan", ref imageCount, out imagePtr), out _))
						{

						}
					}
					catch (Exception ex)
					{
						Trace.TraceError("### WIA2NativScan -> GetImageDlg: {0}", ex);
					}
					finally
					{
						// Runs in finally so paths already returned are read and freed even if the
						// dialog call threw.
						if (imagePtr != IntPtr.Zero && imageCount > 0)
						{
							paths = new string[imageCount];
							for (int k = 0; k < imageCount; k++)
							{
								// The array holds one BSTR pointer per file; entry k sits at byte
								// offset k times the pointer size, e.g. offset 16 for k = 2 in a
								// 64-bit process, and each string is freed after copying.
								var stringPtr = Marshal.ReadIntPtr(imagePtr, k * IntPtr.Size);
								paths[k] = Marshal.PtrToStringBSTR(stringPtr);
								Marshal.FreeBSTR(stringPtr);
							}

							Marshal.FreeCoTaskMem(imagePtr);
						}
					}
				}
			}

			var pathLength = paths?.Length ?? 0;
			if (pathLength > 0)
			{
				for (int i = 0; i < imageCount; i++)
				{
					string sourcePath = paths[i];
					if (!string.IsNullOrEmpty(sourcePath))
					{
						try
						{
							using (var image = Image.FromFile(sourcePath))
							{
								// Every page of a multi-page file is selected in turn and saved as
								// a separate image.
								for (int j = 0; j < image.GetFrameCount(FrameDimension.Page); j++)
								{
									image.SelectActiveFrame(FrameDimension.Page, j);
									Image scannedImage;
									string destPath;
									if (Settings.IsLibTiffDisabled)
									{
										scannedImage = ImageManager.SetAndSaveImage((Bitmap)image, source, out destPath);
									}
									else
									{
										destPath = ScanTempFileManager.GetTempFilePath();
										// The JPEG quality here uses the image's horizontal
										// resolution instead of the source Dpi.
										ImageManager.CreateTiff((Bitmap)image, destPath, source.PictureQuality.ToJpegQuality((int)image.HorizontalResolution));
										scannedImage = Image.FromFile(destPath);
									}

									// This path applies no blank-page suppression; every page is
									// reported.
									OnImageScanned(scannedImage, destPath);
									scannedImages?.Add(scannedImage);
								}
							}
						}
						catch (Exception ex)
						{
							Trace.TraceError(ex.Message);
						}
						finally
						{
							// The dialog's file is deleted whether or not processing succeeded;
							// the using block has already released the image loaded from it.
							File.Delete(sourcePath);
						}
					}
				}
			}

			OnScanningFinished();
			if (scannedImages?.Count > 0) OnImagesScanned(scannedImages);
		}

		/// <summary>
		/// Creates a profile named DirectScan for the device only when the ScanProfileManager
		/// reports none exists.
		/// </summary>
		internal void CheckDefaultProfile(WIASource wiaSource)
		{
			using (var profileManager = new ScanProfileManager())
			{
				if (!profileManager.ProfileExists("DirectScan", wiaSource.DeviceId))
				{
					profileManager.CreateVallaliaProfil(wiaSource);
				}
			}
		}

		[Obsolete("Dies muss abgeschafft werden, verursacht OutOfMemoryException bei vielen Bilder.")]
		protected virtual void OnImagesScanned(List<Image> images)
		{
			ImagesScanned?.Invoke(this, new ImagesScannedEventArgs(images));
		}
		/// <summary>
		/// Each raiser uses a null-conditional invoke, so raising with no subscribers does nothing.
		/// </summary>
		protected virtual void OnImageScanned(Image image, string path)
		{
			ImageScanned?.Invoke(this, new ImageScannedEventArgs(image, path));
		}
		protected virtual void OnScanningFinished()
		{
			ScanningFinished?.Invoke(this, new EventArgs());
		}

		/// <summary>
		/// Returns one entry per scanner, plus a second common-dialog entry when the OS major
		/// version is 6 or higher; failures are traced, never thrown, and yield a partial or empty
		/// list.
		/// </summary>
		public static List<WIASource> GetSources()
		{
			Trace.WriteLine(string.Format("Begin Reading WIA Sources"));
			var sources = new List<WIASource>();
			try
			{
				// Each COM object is wrapped so it is released when its using block ends.
				using (ComObjectExtensions.Wrap(new DeviceManagerClass(), out var deviceManager))
				{
					using (ComObjectExtensions.Wrap(deviceManager.DeviceInfos, out var deviceInfos))
					{
						// This early return skips the closing trace and GC.Collect below.
						if (deviceInfos == null) return sources;

						foreach (DeviceInfo item in deviceInfos)
						{
							using (ComObjectExtensions.Wrap(item, out var info))
							{
								try
								{
									if (info.Type == WiaDeviceType.ScannerDeviceType)
									{
										Trace.WriteLine(string.Format("Begin Reading WIA Source: {0}", info.DeviceID));

										using (ComObjectExtensions.Wrap(info.Connect(), out var device))
										{
											var source = WIASource.FromDevice(device, false);
											Trace.WriteLine(string.Format("Source: {0}", source.DisplayValue));
											sources.Add(source);
											if (Environment.OSVersion.Version.Major >= 6)
											{
												var commonDialogSource = WIASource.FromDevice(device, true);
												Trace.WriteLine(string.Format("Source: {0}", commonDialogSource.DisplayValue));
												sources.Add(commonDialogSource);
											}
											Trace.WriteLine(string.Format("End Reading WIA Source: {0}", info.DeviceID));
										}
									}
								}
								catch (Exception ex)
								{
									// A failure on one device is traced and enumeration continues
									// with the next.
									Trace.TraceWarning("WIA-Gerät {0} konnte nicht abgefragt werden: {1}", info.DeviceID, ex);
								}
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				Trace.TraceWarning("Fehler bei der Auflistung der WIA-Geräte: {0}", ex);
			}
			Trace.WriteLine(string.Format("End Reading WIA Sources"));
			GC.Collect();
			return sources;
		}

		internal static void SetDeviceProperties(WIASource source, IDevice device)
		{
			try
			{
				// Sets the page count to 1, then builds the handling selection; duplex is added
				// only together with the feeder, so DuplexEnabled is ignored on the flatbed.
				device.SetPropertyValue(DevicePropertyId.DPS_Pages, 1, true);
				HandlingSelectEnum value = HandlingSelectEnum.None;
				if (source.FeederEnabled)
				{
					value |= HandlingSelectEnum.UseSheetFeeder;
					if (source.DuplexEnabled)
						value |= HandlingSelectEnum.UseDuplexUnit;
				}
				else
				{
					value |= HandlingSelectEnum.UseFlatbed;
				}
				device.SetDocumentHandlingSelect(value);
			}
			catch (Exception ex)
			{
				// Any failure is traced and swallowed, leaving the device partly configured.
				Trace.TraceError(ex.Message);
			}
		}
		internal static void SetItemProperties(WIASource source, Item item)
		{
			int intent;
			// Graustufen maps to intent 2, Farbe to 1, and every other format to 4.
			switch (source.ColorFormat)
			{
				case Farbformat.Graustufen:
					intent = 2;
					break;
				case Farbformat.Farbe:
					intent = 1;
					break;
				default:
					intent = 4;
					break;
			}

			item.SetItemProperty(WiaProperty.IPS_CUR_INTENT, intent, true);
			item.SetItemProperty(WiaProperty.IPS_XRES, source.Dpi, true);
			item.SetItemProperty(WiaProperty.IPS_YRES, source.Dpi, true);
			item.SetItemProperty(WiaProperty.IPS_XPOS, 0, true);
			item.SetItemProperty(WiaProperty.IPS_YPOS, 0, true);
			// A4 size in pixels is dpi times centimetres divided by 2.54: at 300 dpi, 21 cm gives
			// 2480.31, rounded to 2480, and 29.7 cm gives 3507.87, rounded to 3508.
			int width = (int)Math.Round(source.Dpi * 21.0 / 2.54, 0, MidpointRounding.AwayFromZero);
			int height = (int)Math.Round(source.Dpi * 29.7 / 2.54, 0, MidpointRounding.AwayFromZero);

			item.SetItemProperty(WiaProperty.IPS_XEXTENT, width, true, true);
			item.SetItemProperty(WiaProperty.IPS_YEXTENT, height, true, true);

			if (source.HasBrightness && source.Brightness != 0)
			{
				// Written only for a nonzero level; the level is scaled by 25 and negated when
				// InvertBrightness is set, e.g. level 2 inverted gives -50.
				item.SetItemProperty(WiaProperty.IPS_BRIGHTNESS, 25 * (source.InvertBrightness ? -1 : 1) * (int)source.Brightness, true, true);
			}

			if (source.HasAutoDeskew)
			{
				item.SetItemProperty(WiaProperty.IPS_AUTO_DESKEW, 1, source.AutoDeskew, true);
			}
		}
	}

	internal static partial class WiaExtensions
	{
		/// <summary>
		/// Each getter passes a default value, None or the type's default, to GetPropertyValue
		/// along with the property id.
		/// </summary>
		internal static CapabilitiesEnum GetCapabilities(this IDevice device) => device.GetPropertyValue(DevicePropertyId.DPS_DOCUMENT_HANDLING_CAPABILITIES, CapabilitiesEnum.None);
		internal static DocumentHandlingStatus GetDocumentHandlingStatus(this IDevice device) => device.GetPropertyValue(DevicePropertyId.DPS_DOCUMENT_HANDLING_STATUS, default(DocumentHandlingStatus));

		internal static HandlingSelectEnum GetDocumentHandlingSelect(this IDevice wiaDevice) => wiaDevice.GetPropertyValue(DevicePropertyId.DPS_DOCUMENT_HANDLING_SELECT, HandlingSelectEnum.None);
		internal static void SetDocumentHandlingSelect(this IDevice device, HandlingSelectEnum value) => device.SetPropertyValue(DevicePropertyId.DPS_DOCUMENT_HANDLING_SELECT, value, true);


		/// <summary>
		/// This property is read by its name string rather than by a property id.
		/// </summary>
		internal static WiaItemFlag GetFlags(this IItem item) => item.GetPropertyValue("Item Flags", default(WiaItemFlag));
	}
}
