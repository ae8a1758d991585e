using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Windows.Forms;
using Vallalia.Common;
using Vallalia.Interop;
using NativePoint = Vallalia.Interop.NativePoint;
using IDataObject = System.Runtime.InteropServices.ComTypes.IDataObject;

namespace Vallalia.Win32
{
	/// <summary>
	/// Uses Windows' IDragSourceHelper to provide drag images for OLE drag and drop operations. <see cref="Available"/> will be false on Windows 2000.
	/// </summary>
	[DefaultProperty("Available")]
	public sealed class DragDropHelper : IDisposable
	{
		[StructLayout(LayoutKind.Sequential)]
		internal struct Win32Size
		{
			public int cx;
			public int cy;

			public Win32Size(int width, int height)
			{
				this.cx = width;
				this.cy = height;
			}
		}
		/// <summary>
		/// Layout must match the native SHDRAGIMAGE exactly, since it is marshalled by reference to
		/// the shell.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		internal struct SHDRAGIMAGE
		{
			/// <summary>
			/// Size of the drag image. Can be a different size than the bitmap itself causing scaling.
			/// </summary>
			public Win32Size sizeDragImage;
			/// <summary>
			/// Position of the cursor, relative to the bitmap. If the cursor is above the bitmap, the Y value is negative.
			/// </summary>
			public NativePoint ptOffset;
			/// <summary>
			/// Bitmap to use
			/// </summary>
			public IntPtr hbmpDragImage;
			/// <summary>
			/// COLORREF value of the bitmap's background that should be transparent
			/// </summary>
			public int crColorKey;
		}

		[ComImport,
		Guid("DE5BF786-477A-11D2-839D-00C04FD918D0"),
		InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
		internal interface IDragSourceHelper
		{
			/// <summary>
			/// Member order must match the native vtable. Reordering these declarations calls the
			/// wrong native method.
			/// </summary>
			void InitializeFromBitmap([In, MarshalAs(UnmanagedType.Struct)] ref SHDRAGIMAGE dragImage, [In, MarshalAs(UnmanagedType.Interface)] IDataObject dataObject);

			void InitializeFromWindow(
				[In] IntPtr hwnd,
				[In] ref NativePoint pt,
				[In, MarshalAs(UnmanagedType.Interface)] IDataObject dataObject);
		}

		[ComImport,
		Guid("83E07D0D-0C5F-4163-BF1A-60B274051E40"),
		InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
		internal interface IDragSourceHelper2
		{
			void InitializeFromBitmap([In, MarshalAs(UnmanagedType.Struct)] ref SHDRAGIMAGE dragImage, [In, MarshalAs(UnmanagedType.Interface)] IDataObject dataObject);

			void InitializeFromWindow(
				[In] IntPtr hwnd,
				[In] ref NativePoint pt,
				[In, MarshalAs(UnmanagedType.Interface)] IDataObject dataObject);

			void SetFlags([In] Int32 dwFlags);
		}

		[ComImport,
		Guid("4657278B-411B-11D2-839A-00C04FD918D0"),
		InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
		internal interface IDropTargetHelper
		{
			void DragEnter([In] IntPtr hwndTarget, [In, MarshalAs(UnmanagedType.Interface)] IDataObject dataObject, [In] ref NativePoint pt, [In] Int32 effect);

			void DragLeave();

			void DragOver([In] ref NativePoint pt, [In] Int32 effect);

			void Drop([In, MarshalAs(UnmanagedType.Interface)] IDataObject dataObject, [In] ref NativePoint pt, [In] Int32 effect);

			void Show([In] Boolean show);
		}

		private static readonly Guid DragDropHelperCLSID = new Guid("4657278A-411B-11d2-839A-00C04FD918D0");

		private IDragSourceHelper dragSourceHelper;
		private IDragSourceHelper2 dragSourceHelper2;
		private IDropTargetHelper dropTargetHelper;
		private Object shell;
		private readonly bool available;

		/// <summary>
		/// Creates a new instance of the DragDropHelper
		/// </summary>
		public DragDropHelper()
		{
			var type = Type.GetTypeFromCLSID(DragDropHelperCLSID);
			try
			{
				// Activation throws COMException on systems without the shell drag-drop helper.
				// The instance then stays usable but every call returns false.
				shell = Activator.CreateInstance(type);
				available = true;

				// Each interface cast can yield null independently. Each method checks only the
				// helper it calls.
				dropTargetHelper = shell as IDropTargetHelper;
				dragSourceHelper = shell as IDragSourceHelper;
				dragSourceHelper2 = shell as IDragSourceHelper2;
			}
			catch (COMException ex)
			{
				Trace.TraceWarning("DragDropHelper not available: {0}", ex);
			}
		}

		/// <summary>
		/// Gets whether the <see cref="DragDropHelper"/> is available
		/// </summary>
		public Boolean Available
		{
			get { return available; }
		}

		/// <summary>
		/// Notifies the system that the drag entered the target window
		/// </summary>
		public Boolean DragEnter(IWin32Window target, DragEventArgs drgevent)
		{
			if (target == null) throw new ArgumentNullException("target");
			if (drgevent == null) throw new ArgumentNullException("drgevent");

			CheckDisposed();

			if (dropTargetHelper == null) return false;

			// WinForms DataObject implements the COM IDataObject. Data of any other kind gets no
			// drag image, and false is returned.
			var dataObject = drgevent.Data as IDataObject;
			if (dataObject != null)
			{
				var pt = new NativePoint(drgevent.X, drgevent.Y);
				try
				{
					// Effect is passed as its raw flag value, and the client-supplied X and Y are
					// forwarded unchanged as the cursor position.
					dropTargetHelper.DragEnter(target.Handle, dataObject, ref pt, (Int32)drgevent.Effect);
					return true;
				}
				catch (COMException ex)
				{
					Trace.TraceWarning("IDropTargetHelper.DragEnter: {0}", ex);
				}
			}
			return false;
		}

		/// <summary>
		/// Notifies the system that the drag left the window
		/// </summary>
		public Boolean DragLeave()
		{
			CheckDisposed();

			if (dropTargetHelper == null) return false;

			try
			{
				dropTargetHelper.DragLeave();
				return true;
			}
			catch (COMException ex)
			{
				Trace.TraceWarning("IDropTargetHelper.DragLeave: {0}", ex);
			}
			return false;
		}

		/// <summary>
		/// Notifies the system that the drag is moving over the window
		/// </summary>
		public Boolean DragOver(DragEventArgs drgevent)
		{
			if (drgevent == null) throw new ArgumentNullException("drgevent");

			CheckDisposed();

			if (dropTargetHelper == null) return false;

			try
			{
				var pt = new NativePoint(drgevent.X, drgevent.Y);
				dropTargetHelper.DragOver(ref pt, (Int32)drgevent.Effect);
				return true;
			}
			catch (COMException ex)
			{
				Trace.TraceWarning("IDropTargetHelper.DragOver: {0}", ex);
			}
			return false;
		}

		/// <summary>
		/// Notifies the system that the drag is dropped onto the window
		/// </summary>
		public Boolean Drop(DragEventArgs drgevent)
		{
			if (drgevent == null) throw new ArgumentNullException("drgevent");

			CheckDisposed();

			if (dropTargetHelper == null) return false;

			var dataObject = drgevent.Data as IDataObject;
			if (dataObject != null)
			{
				var pt = new NativePoint(drgevent.X, drgevent.Y);
				try
				{
					dropTargetHelper.Drop(dataObject, ref pt, (Int32)drgevent.Effect);
					return true;
				}
				catch (COMException ex)
				{
					Trace.TraceWarning("IDropTargetHelper.Drop: {0}", ex);
				}
			}
			return false;
		}

		/// <summary>
		/// Notifies the system that the drag image should be hidden or shown
		/// </summary>
		/// <param name="show">True to show the drag image, false to hide it</param>
		public Boolean Show(Boolean show)
		{
			CheckDisposed();
			if (dropTargetHelper == null) return false;
			try
			{
				// The image has to be hidden before painting the target window during a drag, and
				// shown again afterwards, or stale image pixels remain.
				dropTargetHelper.Show(show);
				return true;
			}
			catch (COMException)
			{
				return false;
			}
		}

		/// <summary>
		/// Sets the drag image to be displayed while the data object is dragged.
		/// </summary>
		/// <param name="dataObject">The data object being dragged</param>
		/// <param name="image">The bitmap to display</param>
		/// <param name="cursorOffset">The offset from the upper-left corner of the bitmap where the user grabbed the image. For example, a value of (10, 20) specifies 10 pixels to the right and 20 pixels down from the upper-left corner of the image.</param>
		/// <param name="backgroundColor">The color of the bitmap's background that should be transparent</param>
		/// <remarks>You can use <see cref="P:Available"/> to find out whether the image can be displayed on the user's system.</remarks>
		public Boolean SetDragImage(
			IDataObject dataObject,
			Bitmap image,
			Point cursorOffset,
			Color backgroundColor)
		{
			if (dataObject == null) throw new ArgumentNullException("dataObject");
			if (image == null) throw new ArgumentNullException("image");

			CheckDisposed();

			if (dragSourceHelper == null) return false;

			var dragImage = new SHDRAGIMAGE
			{
				sizeDragImage = new Win32Size(image.Width, image.Height),
				ptOffset = new NativePoint(cursorOffset.X, cursorOffset.Y),
				crColorKey = ColorTranslator.ToWin32(backgroundColor),
				hbmpDragImage = image.GetHbitmap(backgroundColor)
			};

			try
			{
				dragSourceHelper.InitializeFromBitmap(ref dragImage, dataObject);
				return true;
			}
			catch (Exception ex)
			{
				Trace.TraceWarning("IDragSourceHelper.SetDragImage: {0}", ex);

				// The shell takes ownership of the bitmap only when InitializeFromBitmap succeeds.
				// On failure the GDI handle from GetHbitmap would leak unless it is deleted here.
				NativeMethods.DeleteObject(dragImage.hbmpDragImage);
			}
			return false;
		}

		/// <summary>
		/// Releases all resources used by this <see cref="DragDropHelper"/>. Call <see cref="Dispose"/> when you are finished using the <see cref="DragDropHelper"/>.
		/// </summary>
		public void Dispose()
		{
			// Only a successfully created COM object is released. FinalReleaseComObject drops
			// every runtime reference so the shell object is freed now rather than at
			// finalization.
			if (available && shell != null)
			{
				Marshal.FinalReleaseComObject(shell);
				shell = null;
			}
		}

		/// <summary>
		/// Disposal can only be detected when the helper was available. Otherwise shell is always
		/// null, and calls simply return false instead of throwing.
		/// </summary>
		private void CheckDisposed()
		{
			if (available)
			{
				if (shell == null) throw new ObjectDisposedException(GetType().Name);
			}
		}
	}
}
