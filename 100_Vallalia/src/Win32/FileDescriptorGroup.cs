/*
 * Offers a list of file descriptors to Windows drag-and-drop and clipboard transfers, adding the
 * "FileGroupDescriptorW", "FileContents" and drop-effect formats to the data the WinForms
 * DataObject already holds. A COM target asks QueryGetData and then GetData: the descriptor format
 * is built into one movable global block, and each "FileContents" request for an index wraps that
 * descriptor's stream in an IStream whose pointer and wrapper are kept until release. When the
 * target reports a performed or logical performed effect through SetData, the kept pointers and
 * streams are released and ReleaseCore runs. A syncRoot lock guards the descriptor list and the
 * kept COM objects, and a small service container disposes its instances on Dispose.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Windows.Forms;
using Vallalia.Interop;
using IDataObject = System.Runtime.InteropServices.ComTypes.IDataObject;
using STATSTG = System.Runtime.InteropServices.ComTypes.STATSTG;

namespace Vallalia.Win32
{
	/// <summary>
	/// Listing the COM IDataObject again lets the explicit QueryGetData, GetData and SetData below
	/// take those calls over from the base DataObject, while its other interface members keep the
	/// base behavior.
	/// </summary>
	public class FileDescriptorGroup : DataObject, IServiceContainer, IDataObject, IDisposable
	{
		#region IServiceContainer

		/// <summary>
		/// Service instances by type; both dictionaries are created on first registration, so
		/// either may still be null.
		/// </summary>
		private Dictionary<Type, object> services;
		private Dictionary<Type, ServiceCreatorCallback> callbacks;

		/// <summary>
		/// An instance registered for the type wins over a callback; a non-null callback result is
		/// cached as an instance, so the callback runs again only while it keeps returning null.
		/// </summary>
		public virtual object GetService(Type serviceType)
		{
			if (serviceType == null)
				throw new ArgumentNullException("servicetype");
			object service;
			if (services != null && services.TryGetValue(serviceType, out service))
				return service;
			ServiceCreatorCallback callback;
			if (callbacks != null && callbacks.TryGetValue(serviceType, out callback))
			{
				service = callback(this, serviceType);
				if (service != null)
					AddService(serviceType, service);
				return service;
			}
			return null;
		}

		/// <summary>
		/// Registering again for the same type replaces the earlier callback, but an instance
		/// already cached for that type still takes precedence in GetService.
		/// </summary>
		public void AddService(Type serviceType, ServiceCreatorCallback callback, bool promote)
		{
			if (serviceType == null)
				throw new ArgumentNullException("serviceType");
			if (callback == null)
				throw new ArgumentNullException("callback");

			if (callbacks == null)
				callbacks = new Dictionary<Type, ServiceCreatorCallback>();
			else
				callbacks.Remove(serviceType);
			callbacks.Add(serviceType, callback);
		}

		public void AddService(Type serviceType, ServiceCreatorCallback callback)
		{
			this.AddService(serviceType, callback, true);
		}

		/// <summary>
		/// Replaces any earlier instance for the type; it is disposed with the others only if still
		/// registered when the group is disposed.
		/// </summary>
		public void AddService(Type serviceType, object serviceInstance, bool promote)
		{
			if (serviceType == null)
				throw new ArgumentNullException("serviceType");
			if (serviceInstance == null)
				throw new ArgumentNullException("serviceInstance");

			if (services == null)
				services = new Dictionary<Type, object>();
			else
				services.Remove(serviceType);
			services.Add(serviceType, serviceInstance);
		}

		public void AddService(Type serviceType, object serviceInstance)
		{
			AddService(serviceType, serviceInstance, true);
		}

		/// <summary>
		/// Drops both the instance and the callback, so a later GetService for the type returns
		/// null until something is registered again.
		/// </summary>
		public void RemoveService(Type serviceType, bool promote)
		{
			if (serviceType == null)
				throw new ArgumentNullException("serviceType");
			if (services != null)
				services.Remove(serviceType);
			if (callbacks != null)
				callbacks.Remove(serviceType);
		}

		public void RemoveService(Type serviceType)
		{
			RemoveService(serviceType, true);
		}

		/// <summary>
		/// Instances created through callbacks were cached in services, so they are disposed here
		/// too; callbacks are left in place.
		/// </summary>
		private void DisposeServices()
		{
			if (services != null)
			{
				foreach (object service in services.Values)
				{
					IDisposable disposer = service as IDisposable;
					if (disposer != null)
						disposer.Dispose();
				}

				services.Clear();
			}
		}
		#endregion

		/// <summary>
		/// Blocks allocated with this flag are movable, so each use must GlobalLock the handle to
		/// get a pointer and unlock it afterwards.
		/// </summary>
		private const int GMEM_MOVEABLE = 2;
		/// <summary>
		/// E_NOTIMPL, thrown by SetData for any format it does not accept.
		/// </summary>
		private const int E_NOTIMPL = unchecked((int)0x80004001);

		private readonly Guid id = Guid.NewGuid();
		private readonly object syncRoot = new object();

		private List<FileDescriptor> fileDescriptors;
		private DragDropEffects preferredDropEffect;
		private DragDropEffects performedDropEffect;
		/// <summary>
		/// COM interface pointers handed to targets in GetData; each holds a reference that
		/// ReleaseComObjects gives back with Marshal.Release.
		/// </summary>
		private List<IntPtr> interfacePtr;
		/// <summary>
		/// Disposable stream wrappers behind those pointers, disposed only when ReleaseComObjects
		/// is asked to include streams.
		/// </summary>
		private List<IDisposable> streams;

		public FileDescriptorGroup()
		{
		}

		/// <summary>
		/// The finalizer path releases interface pointers and clears the list but leaves the
		/// streams and services alone.
		/// </summary>
		~FileDescriptorGroup()
		{
			Dispose(false);
		}

		public int Count
		{
			get
			{
				if (fileDescriptors == null)
					return 0;
				return fileDescriptors.Count;
			}
		}

		public Guid Id
		{
			get { return id; }
		}

		[System.ComponentModel.DefaultValue(DragDropEffects.None)]
		public DragDropEffects PreferredDropEffect
		{
			get { return preferredDropEffect; }
			set { preferredDropEffect = value; }
		}

		public DragDropEffects PerformedDropEffect
		{
			get { return performedDropEffect; }
			// Every assignment, even with an unchanged value, releases all kept pointers and
			// streams and then calls ReleaseCore, so the target's report ends the lifetime of the
			// content streams.
			private set
			{
				if (performedDropEffect != value)
				{
					performedDropEffect = value;
				}
				ReleaseComObjects(true);
				ReleaseCore();
			}
		}

		private DropDescription dropDescription;

		public bool IsOnClipboard
		{
			// OleIsCurrentClipboard returns S_OK, which is zero, when this object is the one on
			// the clipboard.
			get { return NativeMethods.OleIsCurrentClipboard(this) == 0; }
		}

		/// <summary>
		/// The list is created lazily under the lock; duplicates are kept, and each entry becomes
		/// its own "FileContents" index.
		/// </summary>
		public void Add(FileDescriptor fileDescriptor)
		{
			if (fileDescriptor == null)
				throw new ArgumentNullException("fileDescriptor");
			lock (syncRoot)
			{
				if (fileDescriptors == null)
					fileDescriptors = new List<FileDescriptor>();
				fileDescriptors.Add(fileDescriptor);
			}
		}

		protected List<FileDescriptor> Descriptors
		{
			get { return fileDescriptors; }
		}

		/// <summary>
		/// The descriptor and contents formats appear only with at least one descriptor; both
		/// drop-effect names are always listed.
		/// </summary>
		public override string[] GetFormats()
		{
			lock (syncRoot)
			{
				List<string> formats = new List<string>(base.GetFormats());
				if (Count > 0)
				{
					formats.Add("FileGroupDescriptorW");
					formats.Add("FileContents");
				}
				formats.Add("Preferred DropEffect");
				formats.Add("Performed DropEffect");
				return formats.ToArray();
			}
		}

		public override bool GetDataPresent(string format)
		{
			if (base.GetDataPresent(format)) return true;
			if (format == "FileGroupDescriptorW" || format == "FileContents")
				return (Count > 0) ? true : false;
			if (format == "Preferred DropEffect" || format == "Performed DropEffect")
				return true;
			return false;
		}

		#region IDataObject

		/// <summary>
		/// Registered clipboard ids are tested before the base data, so with no descriptors
		/// "FileContents" gives DV_E_FORMATETC even if the base holds something under that name.
		/// </summary>
		int IDataObject.QueryGetData(ref FORMATETC format)
		{
			lock (syncRoot)
			{
				string formatName = DataFormats.GetFormat(format.cfFormat).Name;

				if (format.cfFormat == ClipboardHelper.FileDescriptorFormat || format.cfFormat == ClipboardHelper.FileContentsFormat)
					return (Count > 0) ? NativeMethods.S_OK : NativeMethods.DV_E_FORMATETC;
				if (format.cfFormat == ClipboardHelper.PreferredDropEffectFormat || format.cfFormat == ClipboardHelper.PerformedDropEffectFormat)
					return NativeMethods.S_OK;
				if (this.GetDataPresent(formatName, true))
					return NativeMethods.S_OK;
				return NativeMethods.DV_E_FORMATETC;
			}
		}

		/// <summary>
		/// Each branch fills a fresh medium whose memory or interface reference then belongs to the
		/// caller.
		/// </summary>
		void IDataObject.GetData(ref FORMATETC format, out STGMEDIUM medium)
		{
			lock (syncRoot)
			{
				medium = new STGMEDIUM();

				string formatName = DataFormats.GetFormat(format.cfFormat).Name;

				if (format.cfFormat == ClipboardHelper.PreferredDropEffectFormat)
				{
					CheckMedium(format.tymed, TYMED.TYMED_HGLOBAL);
					medium.tymed = TYMED.TYMED_HGLOBAL;
					IntToMedium(ref medium, (int)this.preferredDropEffect);
				}
				else if (format.cfFormat == ClipboardHelper.FileDescriptorFormat && Count > 0)
				{
					CheckMedium(format.tymed, TYMED.TYMED_HGLOBAL);
					medium.tymed = TYMED.TYMED_HGLOBAL;
					medium.unionmember = CreateDescriptor();
				}
				else if (format.cfFormat == ClipboardHelper.FileContentsFormat)
				{
					// The index must name an existing descriptor: with three descriptors, lindex 0
					// to 2 pass and 3 fails with DV_E_LINDEX.
					if (format.lindex < 0 || format.lindex >= Count) Marshal.ThrowExceptionForHR(NativeMethods.DV_E_LINDEX);
					CheckMedium(format.tymed, TYMED.TYMED_ISTREAM);
					FileDescriptor descriptor = fileDescriptors[format.lindex];
					medium.tymed = TYMED.TYMED_ISTREAM;
					Stream stream = descriptor.GetStream();
					IStream comStream = stream as IStream;
					// A stream that is not already an IStream is wrapped in ComStream before being
					// handed out.
					if (comStream == null) comStream = new ComStream(stream, true);
					medium.unionmember = Marshal.GetComInterfaceForObject(comStream, typeof(IStream));
					// GetComInterfaceForObject adds a reference, so the pointer and wrapper are
					// kept here until a drop-effect report or Dispose releases them.
					AddObject(comStream as IDisposable, medium.unionmember);
				}
				else if (format.cfFormat == ClipboardHelper.PerformedDropEffectFormat)
				{
					IntToMedium(ref medium, (int)this.performedDropEffect);
				}
				else if (format.cfFormat == ClipboardHelper.DropDescriptionFormat)
				{
					if (dropDescription != null)
						DescriptionToMedium(ref medium, dropDescription);
					else
						Marshal.ThrowExceptionForHR(NativeMethods.DV_E_FORMATETC);
				}
				else
				{
					// Any other format goes to GetDataHere with the caller's medium type, which
					// serves whatever the base DataObject stores.
					medium.tymed = format.tymed;
					((IDataObject)this).GetDataHere(ref format, ref medium);
				}
			}
		}

		void IDataObject.SetData(ref FORMATETC formatIn, ref STGMEDIUM medium, bool release)
		{
			lock (syncRoot)
			{
				string formatName = DataFormats.GetFormat(formatIn.cfFormat).Name;

				if (formatIn.cfFormat == ClipboardHelper.PerformedDropEffectFormat)
				{
					CheckMedium(medium.tymed, TYMED.TYMED_HGLOBAL);
					int value = GetIntFromHGlobal(medium.unionmember);
					// The value is also stored in the base data so later reads by format name see
					// it; the following assignment then triggers the release of the content
					// streams.
					base.SetData(formatName, value);
					this.PerformedDropEffect = (DragDropEffects)value;
					// The medium is freed only when the caller passed ownership with release set.
					if (release) NativeMethods.ReleaseStgMedium(ref medium);
				}
				else if (string.Equals(formatName, "Logical Performed DropEffect", StringComparison.OrdinalIgnoreCase))
				{
					CheckMedium(medium.tymed, TYMED.TYMED_HGLOBAL);
					int value = GetIntFromHGlobal(medium.unionmember);
					base.SetData("Logical Performed DropEffect", value);
					this.PerformedDropEffect = (DragDropEffects)value;
					if (release) NativeMethods.ReleaseStgMedium(ref medium);
				}
				else if (formatIn.cfFormat == ClipboardHelper.DropDescriptionFormat)
				{
					CheckMedium(medium.tymed, TYMED.TYMED_HGLOBAL);
					// A block that cannot be read yields null, after which GetData for the
					// description format throws DV_E_FORMATETC.
					dropDescription = GetDropDescription(medium.unionmember);
					if (release) NativeMethods.ReleaseStgMedium(ref medium);
				}
				else if (string.Equals(formatName, "TargetCLSID", StringComparison.OrdinalIgnoreCase))
				{
					// TargetCLSID is accepted so the call succeeds, but its content is discarded.
					CheckMedium(medium.tymed, TYMED.TYMED_HGLOBAL);
					if (release) NativeMethods.ReleaseStgMedium(ref medium);
				}
				else Marshal.ThrowExceptionForHR(E_NOTIMPL);
			}
		}

		/// <summary>
		/// Null wrappers and zero pointers are skipped, so only real references are released later.
		/// </summary>
		private void AddObject(IDisposable stream, IntPtr intPtr)
		{
			if (interfacePtr == null) interfacePtr = new List<IntPtr>();
			if (streams == null) streams = new List<IDisposable>();
			if (stream != null) streams.Add(stream);
			if (intPtr != IntPtr.Zero) interfacePtr.Add(intPtr);
		}

		/// <summary>
		/// The test is bitwise: a request for HGLOBAL or ISTREAM passes when ISTREAM is supported,
		/// while HGLOBAL alone fails with DV_E_TYMED.
		/// </summary>
		private static void CheckMedium(TYMED requested, TYMED supported)
		{
			if ((requested & supported) == 0)
				Marshal.ThrowExceptionForHR(NativeMethods.DV_E_TYMED);
		}

		/// <summary>
		/// Lays out a four-byte count followed by one FILEDESCRIPTOR per entry; with two entries
		/// the block is 4 plus twice the structure size.
		/// </summary>
		private IntPtr CreateDescriptor()
		{
			// Runs before the size is computed, so a subclass can fill or change the list here.
			InitializeDescriptors();

			int cbSize = Marshal.SizeOf(typeof(FILEDESCRIPTOR));

			IntPtr hglobal = NativeMethods.GlobalAlloc(GMEM_MOVEABLE,
				4 + cbSize * fileDescriptors.Count);
			if (hglobal == IntPtr.Zero) throw new OutOfMemoryException();

			try
			{
				IntPtr ptr = NativeMethods.GlobalLock(new HandleRef(this, hglobal));
				if (ptr == IntPtr.Zero)
					throw new System.ComponentModel.Win32Exception();

				Marshal.WriteInt32(ptr, fileDescriptors.Count);
				IntPtr offset = new IntPtr(ptr.ToInt64() + 4);

				// Determine, if the data should be included
				bool shouldIncludeProgressUI = true;
				// One descriptor with a negative size turns the progress flag off for every
				// descriptor in the group.
				foreach (FileDescriptor descriptor in fileDescriptors)
				{
					if (descriptor.Size < 0)
					{
						shouldIncludeProgressUI = false;
						break;
					}
				}

				// Fill structure
				foreach (FileDescriptor descriptor in fileDescriptors)
				{
					Marshal.StructureToPtr(descriptor.CreateDescriptor(shouldIncludeProgressUI), offset, false);
					offset = new IntPtr(offset.ToInt64() + cbSize);
				}

				NativeMethods.GlobalUnlock(new HandleRef(this, hglobal));
				IntPtr ptrRet = hglobal;
				// Zeroing the handle stops the finally block from freeing it; ownership passes to
				// the medium.
				hglobal = IntPtr.Zero;
				return ptrRet;
			}
			finally
			{
				if (hglobal != IntPtr.Zero)
					NativeMethods.GlobalFree(new HandleRef(this, hglobal));
			}
		}

		/// <summary>
		/// Hook for subclasses to supply descriptors just before the group descriptor is built.
		/// </summary>
		protected virtual void InitializeDescriptors() { }

		#region IDisposable

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// COM objects are released first, then descriptors cleared under the lock; services are
		/// disposed only on an explicit Dispose.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			ReleaseComObjects(disposing);

			lock (syncRoot)
			{
				if (fileDescriptors != null)
					fileDescriptors.Clear();
			}

			if (disposing) DisposeServices();
		}

		/// <summary>
		/// Hook called after each drop-effect report has released the kept COM objects.
		/// </summary>
		protected virtual void ReleaseCore() { }
		#endregion

		private void ReleaseComObjects(bool alsoStreams)
		{
			lock (syncRoot)
			{
				int count = 0;
				int countStreams = 0;
				if (interfacePtr != null)
				{
					foreach (IntPtr ptr in interfacePtr)
					{
						Marshal.Release(ptr);
						count++;
					}
					interfacePtr.Clear();
				}
				// Streams are disposed only when asked, so the finalizer path does not touch
				// managed wrappers.
				if (alsoStreams && streams != null)
				{
					foreach (IDisposable stream in streams)
					{
						stream.Dispose();
						countStreams++;
					}
					streams.Clear();
				}
			}
		}
		#endregion

		/// <summary>
		/// Reads the first four bytes in machine byte order; a null or unlockable handle is traced
		/// and gives 0, which is DragDropEffects.None.
		/// </summary>
		private static int GetIntFromHGlobal(IntPtr hglobal)
		{
			if (hglobal == IntPtr.Zero)
			{
				Trace.TraceError("STGMEDIUM.unionmember is NULL.");
				return 0;
			}

			HandleRef href = new HandleRef(null, hglobal);
			IntPtr ptr = NativeMethods.GlobalLock(href);
			if (ptr != IntPtr.Zero)
			{
				byte[] buffer = new byte[4];
				Marshal.Copy(ptr, buffer, 0, 4);
				NativeMethods.GlobalUnlock(href);
				return BitConverter.ToInt32(buffer, 0);
			}
			else
			{
				Trace.TraceError("Can't lock STGMEDIUM.unionmember: {0}",
					new System.ComponentModel.Win32Exception().Message);
				return 0;
			}
		}

		/// <summary>
		/// Copies the structure out of the block, so the result stays valid after unlocking;
		/// failures are traced and return null.
		/// </summary>
		private static DropDescription GetDropDescription(IntPtr hglobal)
		{
			if (hglobal == IntPtr.Zero)
			{
				Trace.TraceError("STGMEDIUM.unionmember is NULL.");
				return null;
			}

			HandleRef href = new HandleRef(null, hglobal);
			IntPtr ptr = NativeMethods.GlobalLock(href);
			if (ptr != IntPtr.Zero)
			{
				DropDescription dropDescription = (DropDescription)Marshal.PtrToStructure(ptr, typeof(DropDescription));
				NativeMethods.GlobalUnlock(href);
				return dropDescription;
			}
			else
			{
				Trace.TraceError("Can't lock STGMEDIUM.unionmember: {0}",
					new System.ComponentModel.Win32Exception().Message);
				return null;
			}
		}

		private static void IntToMedium(ref STGMEDIUM medium, int value)
		{
			BytesToMedium(ref medium, BitConverter.GetBytes(value));
		}

		/// <summary>
		/// The block is left allocated and owned by whoever receives the medium.
		/// </summary>
		private static void BytesToMedium(ref STGMEDIUM medium, byte[] value)
		{
			medium.tymed = TYMED.TYMED_HGLOBAL;
			medium.unionmember = NativeMethods.GlobalAlloc(GMEM_MOVEABLE, value.Length);
			if (medium.unionmember == NativeMethods.NULL) Marshal.ThrowExceptionForHR(NativeMethods.E_OUTOFMEMORY);

			IntPtr ptr = NativeMethods.GlobalLock(new HandleRef(null, medium.unionmember));
			if (ptr == NativeMethods.NULL) Marshal.ThrowExceptionForHR(NativeMethods.E_OUTOFMEMORY);

			Marshal.Copy(value, 0, ptr, value.Length);
			NativeMethods.GlobalUnlock(new HandleRef(null, medium.unionmember));
		}

		/// <summary>
		/// Allocates exactly one structure's size and marshals the description into it.
		/// </summary>
		private static void DescriptionToMedium(ref STGMEDIUM medium, DropDescription dropDescription)
		{
			medium.tymed = TYMED.TYMED_HGLOBAL;
			medium.unionmember = NativeMethods.GlobalAlloc(GMEM_MOVEABLE,
				Marshal.SizeOf(typeof(DropDescription)));
			if (medium.unionmember == NativeMethods.NULL) Marshal.ThrowExceptionForHR(NativeMethods.E_OUTOFMEMORY);

			IntPtr ptr = NativeMethods.GlobalLock(new HandleRef(null, medium.unionmember));
			if (ptr == NativeMethods.NULL) Marshal.ThrowExceptionForHR(NativeMethods.E_OUTOFMEMORY);

			Marshal.StructureToPtr(dropDescription, ptr, false);
			NativeMethods.GlobalUnlock(new HandleRef(null, medium.unionmember));
		}
	}
}
