using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.ConstrainedExecution;

using Vallalia.Common;
using Vallalia.Interop;

namespace Vallalia.Win32
{
	/// <summary>
	/// Schaltet Wow64-FileSystem-Redirection ab.
	/// </summary>
	public sealed class Wow64FsRedirector : CriticalFinalizerObject, IDisposable
	{
		/// <summary>
		/// Redirection applies only to a 32-bit process on 64-bit Windows. Anywhere else the
		/// constructor does nothing and Dispose has nothing to revert.
		/// </summary>
		static readonly bool isNeeded = IntPtr.Size == 4 && Vallalia.Common.Win32.Is64BitOS;

		/// <summary>
		/// This is the opaque value returned by the disable call. Only this value may be handed
		/// back to the revert call.
		/// </summary>
		readonly IntPtr oldValue;
		bool disabled;

		/// <summary>
		/// Schaltet die Wow64-FileSystem-Weiterleitung ab. 
		/// </summary>
		public Wow64FsRedirector()
		{
			// Failure is traced, not thrown, so the guarded code still runs with redirection left
			// on. A missing entry point is ignored silently. Redirection is per thread, so create
			// and dispose on the same thread.
			try {
				if (isNeeded) {
					disabled = NativeMethods.Wow64DisableWow64FsRedirection(ref oldValue);
					if (!disabled) {
						throw new Win32Exception();
					}
				}
			} catch (EntryPointNotFoundException) {
			} catch (Exception ex) {
				Trace.TraceError("Wow64FsRedirection konnte nicht abgeschaltet werden: {0}", ex.Message);
			}
		}

		~Wow64FsRedirector()
		{
			Dispose(false);
		}

		/// <summary>
		/// Schaltet die Wow64-FileSystem-Weiterleitung wieder ein. 
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		void Dispose(bool disposing)
		{
			if (disabled) {
				bool reverted = NativeMethods.Wow64RevertWow64FsRedirection(oldValue);
				// This is cleared before the result is checked, so a failed revert is not tried
				// again by a later Dispose or by the finalizer.
				disabled = false;
				if (!reverted) {
					throw new Win32Exception();
				}
			}
		}
	}

	/// <summary>
	/// <see cref="FileIconCache"/> ist eine Komponente, die die Symbole eines Dateityps ermittelt
	/// und zwischenspeichert.
	/// </summary>
	[ToolboxBitmap(typeof(FileIconCache), "FileIconCache.bmp")]
	[Description("Ermittelt die Shell-Icons für Dateitypen.")]
	[DesignerCategory("Code")]
	public class FileIconCache : Component
	{
		bool useLargeIcons;
		Dictionary<string, Bitmap> icons;

		/// <summary>
		/// Initialisiert eine neue Instanz von <see cref="FileIconCache"/>.
		/// </summary>
		public FileIconCache()
		{
		}

		/// <summary>
		/// Initialisiert eine neue Instanz von <see cref="FileIconCache"/>.
		/// </summary>
		/// <param name="container"></param>
		public FileIconCache(System.ComponentModel.IContainer container)
			: this()
		{
			if (container != null) {
				container.Add(this);
			}
		}

		/// <summary>
		/// Wenn <see langword="true"/>, wird die Größe 32x32 statt 16x16 verwendet.
		/// </summary>
		[DefaultValue(false)]
		[Description("true, um große Symbole (32x32) zu verwenden oder false für kleine Symbole (16x16).")]
		public bool UseLargeIcons
		{
			get { return useLargeIcons; }
			set {
				// Cached bitmaps have the old size, so a real change empties the cache. Setting
				// the same value keeps it.
				if (useLargeIcons != value) {
					useLargeIcons = value;
					DisposeImages();
				}
			}
		}

		/// <summary>
		/// Gibt das Symbol für eine Datei-Erweiterung zurück.
		/// </summary>
		/// <param name="extension">Erweiterung, wahlweise mit oder ohne Punkt.</param>
		/// <returns>Symbol oder <see langword="null"/>.</returns>
		public Bitmap GetIcon(string extension)
		{
			// Null, "" and "." all end up empty and get the generic document icon without using
			// the cache. ".txt" and "txt" share one entry.
			if (extension == null) {
				extension = string.Empty;
			} else if (extension.StartsWith(".")) {
				extension = extension.Substring(1);
			}

			if (string.IsNullOrEmpty(extension)) {
				return useLargeIcons ? VallaliaFileIconsLarge.GenericDocument : VallaliaFileIconsSmall.GenericDocument;
			}

			Bitmap bitmap;

			if (icons == null) {
				// The cache is created on the first lookup. Keys ignore case, so "PDF" and "pdf"
				// share an entry.
				icons = new Dictionary<string, Bitmap>(StringComparer.OrdinalIgnoreCase);
			} else {
				if (icons.TryGetValue(extension, out bitmap)) {
					return bitmap;
				}
			}

			// The product's own formats take precedence over whatever the shell has registered for
			// them.
			bitmap = GetVallaliaFileIcon(extension.ToLowerInvariant(), useLargeIcons);

			if (bitmap == null) {
				bitmap = Vallalia.Common.Win32.GetAssociatedIcon(extension, useLargeIcons);
			}

			// A null result is cached as well, so the shell is asked only once about an extension
			// without an icon.
			icons[extension] = bitmap;
			return bitmap;
		}

		/// <summary>
		/// Gibt das Symbol für eine Datei-Erweiterung zurück.
		/// </summary>
		/// <param name="extension">Erweiterung, wahlweise mit oder ohne Punkt.</param>
		/// <param name="large">Wenn true, wird ein 32x32-Symbol zurückgegeben.</param>
		/// <returns>Symbol.</returns>
		public static Bitmap GetIcon(string extension, bool large)
		{
			// Unlike the instance method, this caches nothing and falls back to the generic
			// document icon when no other icon is found.
			if (extension != null && extension.StartsWith(".")) {
				extension = extension.Substring(1);
			}

			if (string.IsNullOrEmpty(extension)) {
				return large ? VallaliaFileIconsLarge.GenericDocument : VallaliaFileIconsSmall.GenericDocument;
			}

			Bitmap bitmap = GetVallaliaFileIcon(extension.ToLowerInvariant(), large);

			if (bitmap == null) {
				bitmap = Vallalia.Common.Win32.GetAssociatedIcon(extension, large);
			}

			if (bitmap != null) {
				return bitmap;
			}

			return large ? VallaliaFileIconsLarge.GenericDocument : VallaliaFileIconsSmall.GenericDocument;
		}

		/// <summary>
		/// Expects a lower-case extension without a dot. Returns null for anything that is not a
		/// product format.
		/// </summary>
		static Bitmap GetVallaliaFileIcon(string extension, bool useLargeIcons)
		{
			switch (extension) {
				case "htdx":
				case "htv":
				case "xmhn":
				case "mhn":
				case "hrg":
				case "mib":
					return useLargeIcons ? VallaliaFileIconsLarge.VallaliaDoc : VallaliaFileIconsSmall.VallaliaDoc;

				case "htf":
					return useLargeIcons ? VallaliaFileIconsLarge.Mail : VallaliaFileIconsSmall.Mail;

				case "hci":
					return useLargeIcons ? VallaliaFileIconsLarge.Hci : VallaliaFileIconsSmall.Hci;

				default:
					break;
			}

			return null;
		}

		/// <summary>
		/// Gibt die Anzahl im Cache enthaltenen Symbolbitmaps zurück.
		/// </summary>
		[Browsable(false)]
		public int CacheSize
		{
			get {
				return icons == null ? 0 : icons.Count;
			}
		}

		/// <summary>
		/// Gibt verwaltete und nicht verwaltete Ressourcen frei.
		/// </summary>
		/// <param name="disposing">true, um verwaltete und nicht verwaltete Ressourcen zu entsorgen. 
		/// false, um nur nicht verwaltete Ressourcen freizugeben.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing) {
				DisposeImages();
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// This is called when the icon size changes and on Dispose. Every bitmap handed out from
		/// the cache is disposed with it.
		/// </summary>
		void DisposeImages()
		{
			if (icons != null) {
				foreach (Bitmap bmp in icons.Values) {
					if (bmp != null) {
						bmp.Dispose();
					}
				}

				icons.Clear();
			}
		}
	}
}
