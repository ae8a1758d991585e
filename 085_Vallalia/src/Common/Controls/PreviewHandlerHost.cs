using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Security.Permissions;
using System.Windows.Forms;
using Vallalia.Win32;
using Vallalia.Common;

namespace Vallalia.Common.Controls
{
	/// <summary>
	/// Represents a <see cref="Control"/> host that can be used to host a PreviewHandler in a
	/// Windows Forms UserControl.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Advanced)]
	internal class PreviewHandlerHost : Control
	{
		/// <summary>
		/// Holds the handler currently shown. At most one is alive, and every path that replaces or
		/// drops it goes through Clear, so the previous one is disposed first.
		/// </summary>
		private PreviewHandler activeHandler = null;

		/// <summary>
		/// Initializes a new instance of the <see cref="PreviewHandlerHost"/> class.
		/// </summary>
		public PreviewHandlerHost() {
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PreviewHandlerHost"/> class setting the parent
		/// <paramref name="container"/>. 
		/// </summary>
		/// <param name="container">The parent of this object.</param>
		/// <exception cref="ArgumentNullException">
		/// The <paramref name="container"/> is <see langword="null"/>.
		/// </exception>
		public PreviewHandlerHost(IContainer container) : this()
		{
			if (container == null) {
				throw new ArgumentNullException("container");
			}

			container.Add(this);
		}

		/// <summary>
		/// Loads the file with the preview handler that has been checked in the registry.
		/// </summary>
		/// <param name="fileName">Name of the file.</param>
		/// <param name="deleteFile">if set to <c>true</c> the file will be deleted when the handler will be disposed.</param>
		/// <param name="format">The format.</param>
		/// <exception cref="COMException">An error in the <see cref="PreviewHandler"/>.</exception>
		/// <remarks>Because the PreviewHandler requires that the handling data is a <see cref="FileStream"/>.
		/// This method allows the file may only be deleted if the preview handling is completed.</remarks>
		public bool LoadFile(string fileName, bool deleteFile, PreviewHandler.KnownFileFormat format) {
			return LoadFile(fileName, deleteFile, null, format);
		}

		/// <summary>
		/// Loads the file with the preview handler that has been checked in the registry.
		/// <param name="fileName">Name of the file.</param>
		/// <param name="deleteFile">if set to <c>true</c> the file will be deleted when the handler will be disposed.</param>
		/// <param name="stream">The stream.</param>
		/// <param name="format">The format.</param>
		/// <exception cref="COMException">An error in the <see cref="PreviewHandler"/>.</exception>
		/// <remarks>Because the PreviewHandler requires that the handling data is a <see cref="FileStream"/>.
		/// This method allows the file may only be deleted if the preview handling is completed.</remarks>
		/// </summary>
		public bool LoadFile(string fileName, bool deleteFile, System.IO.Stream stream, PreviewHandler.KnownFileFormat format)
		{
			// The old preview is disposed before anything else. Any early return or failed load
			// therefore leaves the host empty, not showing the previous file.
			Clear();
			
			string extension = System.IO.Path.GetExtension(fileName);
			// Handlers are looked up by extension, so a name without one is rejected before any
			// handler is created.
			if (string.IsNullOrEmpty(extension)) {
				return false;
			}
			
			Guid clsid = PreviewHandler.GetPreviewHandlerCLSID(extension);
			PreviewHandler handler = clsid == Guid.Empty ? null : PreviewHandler.FromCLSID(clsid);
			// The fallback is tried only when no registered handler could be created and the
			// caller named a concrete format. Unknown has no known handler to try.
			if (handler == null && format != PreviewHandler.KnownFileFormat.Unknown) {
				Guid knownClsid = PreviewHandler.GetKnownHandlerCLSID(format);
				// The fallback is skipped if it would retry the same CLSID that just failed, or if
				// the format maps to no handler.
				if (knownClsid != clsid && knownClsid != Guid.Empty) {
					Trace.TraceInformation("Trying alternate known handler {0} for {1} files.",
					           knownClsid, extension);
					
					handler = PreviewHandler.FromCLSID(knownClsid);
					
					// remember the known handler as default for the extension, except for XML files
					if (handler != null && !string.Equals(extension, ".xml", StringComparison.OrdinalIgnoreCase)) {
						PreviewHandler.InternalSetHandlerCLSID(extension, knownClsid);
					}
				}
			}
			
			if (handler != null) {
				// The whole load runs inside the FocusManager scope built from the owning form.
				// That scope is disposed when the block ends, also when Update throws.
				using (new FocusManager(this.FindForm())) {
					if (handler.Initialize(fileName, deleteFile, stream)) {
						// SetParent and Update run only after Initialize accepted the file.
						handler.SetParent(this);
						
						try {
							handler.Update();
							// The handler is stored only after Update succeeded, so Clear and the
							// resize and focus overrides never see a half-started handler.
							activeHandler = handler;
							return true;
						}
						catch (Exception ex) {
							Trace.TraceError("Preview Handler {0} {1} caused an error in {2}\r\n{3}",
							                clsid, handler.FriendlyName, "Update", ex.Message);
							// A failed handler was never stored in activeHandler, so it is
							// disposed here rather than by Clear.
							handler.Dispose();
						}
					}
					else {
						handler.Dispose();
					}
				}
			}

			return false;
		}


		/// <summary>
		/// Clears this instance.
		/// </summary>
		public void Clear() {
			if (activeHandler != null) {
				activeHandler.Dispose();
				activeHandler = null;
			}
		}

		/// <summary>
		/// Resizes the active preview handler to the client area.
		/// </summary>
		/// <param name="e">A <see cref="T:System.EventArgs"/> that contains the event data.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);

			if (activeHandler != null) {
				try {
					// Errors are logged and the handler is dropped, so a failing handler does not
					// throw out of every later resize.
					activeHandler.SetRect(ClientRectangle);
				}
				catch (Exception ex) {
					TraceHandlerError("SetRect", ex);
				}
			}
		}
		
		protected override void Dispose(bool disposing)
		{
			// The handler is released before the base control tears down the window it was
			// parented to.
			Clear();
			base.Dispose(disposing);
		}
		
		/// <summary>
		/// Passes the focus to the active preview handler.
		/// </summary>
		/// <param name="e">A <see cref="T:System.EventArgs"/> that contains the event data.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);

			if (activeHandler != null) {
				try {
					activeHandler.SetFocus();
				}
				catch (Exception ex) {
					TraceHandlerError("SetFocus", ex);
				}
			}
		}

		/// <summary>
		/// Releases the active preview handler.
		/// </summary>
		/// <param name="e">A <see cref="T:System.EventArgs"/> that contains the event data.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override void OnHandleDestroyed(EventArgs e)
		{
			// Released before the base handling runs.
			Clear();
			base.OnHandleDestroyed(e);
		}
		
		/// <summary>
		/// Call only while activeHandler is set, because its CLSID and name are read. The handler
		/// is then cleared, so any handler error ends the preview.
		/// </summary>
		private void TraceHandlerError(string methodName, Exception error) {
			Trace.TraceError("Preview Handler {0} {1} caused an error in {2}\r\n{3}",
			                activeHandler.CLSID, activeHandler.FriendlyName, methodName, error.Message);
			Clear();
		}
	}
}
