/*
 * Converts file-type icons from a FileIconCache into frozen WPF ImageSource objects and caches
 * them by extension. GetIcon checks the dictionary under its lock, draws any missing icon on the
 * caller's dispatcher, then stores the result under the lock again. Dispose clears the dictionary
 * and disposes the FileIconCache.
 */
using Vallalia.Win32;
using System;
using System.Collections.Generic;
using System.Windows.Threading;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Windows.Media.Imaging;
using System.Windows.Media;

namespace Vallalia.Rechnungswesen
{
	public sealed class WpfImageIconManager : IDisposable
	{
		private readonly FileIconCache fileIconCache;

		private readonly Dictionary<String, ImageSource> generatedImages;

		public WpfImageIconManager(Boolean useLargeIcons)
		{
			this.fileIconCache = new FileIconCache();
			this.fileIconCache.UseLargeIcons = useLargeIcons;

			// Keys ignore case, so ".PDF" and ".pdf" share one entry.
			this.generatedImages = new Dictionary<String, ImageSource>(StringComparer.OrdinalIgnoreCase);
		}

		public ImageSource GetIcon(Dispatcher dispatcher, String extension)
		{
			ImageSource icon;

			lock (this.generatedImages)
			{
				if (this.generatedImages.TryGetValue(extension, out icon))
					return icon;
			}

				WriteableBitmap bms = null;

				// Icon drawing runs on the given dispatcher's thread without holding the lock.
				dispatcher.Invoke(() =>
				{
					var icon2 = this.fileIconCache.GetIcon(extension);

					if (icon2 != null)
					{
						using (var copyOfIcon = new Bitmap(icon2.Width, icon2.Height))
						{
							using (var graphics = Graphics.FromImage(copyOfIcon))
							{
								// The white background flattens transparency, since the copy is
								// later read as 32bpp RGB without alpha.
								graphics.Clear(System.Drawing.Color.White);

								graphics.SmoothingMode = SmoothingMode.AntiAlias;

								graphics.DrawImage(icon2, new Rectangle(0, 0, copyOfIcon.Width, copyOfIcon.Height), new Rectangle(0, 0, icon2.Width, icon2.Height), GraphicsUnit.Pixel);
								graphics.Flush();
							}

							var rect = new Rectangle(0, 0, copyOfIcon.Width, copyOfIcon.Height);
							var bmpData = copyOfIcon.LockBits(rect, ImageLockMode.ReadWrite, System.Drawing.Imaging.PixelFormat.Format32bppRgb);
							// Stride bytes per row; a 16x16 icon at 4 bytes per pixel has stride
							// 64, so 1024 bytes are copied.
							var size = (bmpData.Stride * copyOfIcon.Height);

							bms = new WriteableBitmap(copyOfIcon.Width, copyOfIcon.Height, copyOfIcon.HorizontalResolution, copyOfIcon.VerticalResolution, PixelFormats.Bgr32, null);

							bms.WritePixels(new System.Windows.Int32Rect(0, 0, copyOfIcon.Width, copyOfIcon.Height), bmpData.Scan0, size, bmpData.Stride);

							copyOfIcon.UnlockBits(bmpData);

							// A frozen bitmap can be used from threads other than the
							// dispatcher's.
							bms.Freeze();
						}
					}
				});

				lock (this.generatedImages)
				{
					ImageSource existing;
					// Another caller may have stored this extension meanwhile; its image wins, so
					// Add never meets a duplicate key.
					if (this.generatedImages.TryGetValue(extension, out existing))
						return existing;

					// If no icon was found, bms stays null and null is cached, so later calls
					// return null without drawing again.
					icon = bms;
					this.generatedImages.Add(extension, icon);
				}

				return icon;
		}

		public void Dispose()
		{
			this.generatedImages.Clear();
			this.fileIconCache.Dispose();
		}
	}
}
