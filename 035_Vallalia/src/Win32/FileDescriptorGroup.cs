/*
 * A WinForms DataObject that also answers COM IDataObject calls, so it can serve drag-and-drop and
 * clipboard transfers of shell virtual files. Callers Add FileDescriptor items; on request GetData
 * builds a FILEGROUPDESCRIPTOR block in global memory and hands each file's content out as an
 * IStream, recording every COM pointer and stream it gives away. When the drop target writes the
 * performed effect back through SetData, all recorded pointers and streams are released and the
 * ReleaseCore hook runs. The descriptor list and those records are guarded by syncRoot. The class
 * also works as a small service container.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Security.Permissions;
using System.Windows.Forms;
using Vallalia.Interop;
using IDataObject = System.Runtime.InteropServices.ComTypes.IDataObject;

namespace Vallalia.Win32
{
    /// <summary>
    /// Represents a data object
    /// that contains one or more <see cref="FileDescriptor"/> instances.
    /// </summary>
    public class FileDescriptorGroup : DataObject, IDataObject, IDisposable, IServiceProvider, IServiceContainer
    {
        /// <summary>
        /// HRESULT that SetData raises for formats it does not accept; unchecked because 0x80004001
        /// is larger than int.MaxValue.
        /// </summary>
        private const int E_NOTIMPL = unchecked((int)0x80004001);

        private readonly Guid id;
        /// <summary>
        /// Created by the first Add, so it is null until then; Count, CreateDescriptor and
        /// FileContents requests index into it in the same order.
        /// </summary>
        private List<FileDescriptor> fileDescriptors;
        private DragDropEffects preferredDropEffect;
        private DragDropEffects performedDropEffect;
        /// <summary>
        /// COM pointers handed to callers through FileContents; each holds a reference that
        /// ReleaseComObjects gives back with Marshal.Release.
        /// </summary>
        private List<IntPtr> interfacePtr;
        /// <summary>
        /// Stream wrappers created for FileContents requests; disposed only when ReleaseComObjects
        /// runs with alsoStreams set.
        /// </summary>
        private List<IDisposable> streams;
        /// <summary>
        /// Last DropDescription received through SetData; GetData for that format fails with
        /// DV_E_FORMATETC while it is null.
        /// </summary>
        private DropDescription dropDescription;
        /// <summary>
        /// Service instances by type; also caches objects produced by the callbacks below.
        /// </summary>
        private Dictionary<Type, object> services;
        private Dictionary<Type, ServiceCreatorCallback> callbacks;
        /// <summary>
        /// Lock shared by Add, the format queries, GetData, SetData and the release of COM objects.
        /// </summary>
        private readonly object syncRoot = new object();

        /// <summary>
        /// Initializes a new instance of the <see cref="FileDescriptorGroup"/> class.
        /// </summary>
        public FileDescriptorGroup()
        {
            id = Guid.NewGuid();
        }

        /// <summary>
        /// Releases the unmanaged resources used by the <see cref="FileDescriptorGroup"/>.
        /// </summary>
        ~FileDescriptorGroup()
        {
            Dispose(false);
        }

        /// <summary>
        /// Gets the number of <see cref="FileDescriptor"/> instances contained in this group.
        /// </summary>
        /// <value>The number of <see cref="FileDescriptor"/> instances; may be zero.</value>
        public int Count
        {
            // Zero before the first Add, because the list does not exist yet.
            get { return fileDescriptors == null ? 0 : fileDescriptors.Count; }
        }

        /// <summary>
        /// Gets the globally unique identifier for this object.
        /// </summary>
        /// <value>The <see cref="Guid"/> that identifies this object.</value>
        public Guid Id
        {
            get { return this.id; }
        }

        /// <summary>
        /// Gets or sets the preferred drop <see cref="System.Windows.Forms.DragDropEffects">effect</see>.
        /// </summary>
        [DefaultValue(DragDropEffects.None)]
        public DragDropEffects PreferredDropEffect
        {
            get { return preferredDropEffect; }
            set { preferredDropEffect = value; }
        }

        /// <summary>
        /// Gets the drop <see cref="System.Windows.Forms.DragDropEffects">effect</see> that was performed.
        /// </summary>
        /// <value>A <see cref="System.Windows.Forms.DragDropEffects"/> value, or <see cref="DragDropEffects.None"/> if no drop occurred yet.</value>
        public DragDropEffects PerformedDropEffect
        {
            get { return performedDropEffect; }
            private set
            {
                // Every assignment, even one that repeats the current value, goes on to release
                // all handed-out pointers and streams and then calls ReleaseCore.
                if (performedDropEffect != value)
                {
                    performedDropEffect = value;
                }

                // release everything
                ReleaseComObjects(true);

                ReleaseCore();
            }
        }

        /// <summary>
        /// Determines whether or not this <see cref="FileDescriptorGroup">file group</see>
        /// is currently on the Windows Clipboard.
        /// </summary>
        /// <value>
        /// <see langword="true"/> if it is on the Clipboard; otherwise, <see langword="false"/>.
        /// </value>
        public bool IsOnClipboard
        {
            // OleIsCurrentClipboard returns S_OK only while this object is the data object
            // currently set on the clipboard.
            get { return NativeMethods.OleIsCurrentClipboard(this) == NativeMethods.S_OK; }
        }

        /// <summary>
        /// Adds the specified <see cref="FileDescriptor"/> to this group.
        /// </summary>
        /// <param name="fileDescriptor">The <see cref="FileDescriptor"/>; cannot be <see langword="null"/>.</param>
        /// <exception cref="ArgumentNullException"><paramref name="fileDescriptor"/> is <see langword="null"/>.</exception>
        public void Add(FileDescriptor fileDescriptor)
        {
            if (fileDescriptor == null)
            {
                throw new ArgumentNullException("fileDescriptor");
            }

            // The lazy creation and the Add are done under the lock so a concurrent GetData never
            // sees a half-built list.
            lock (syncRoot)
            {
                if (fileDescriptors == null)
                {
                    fileDescriptors = new List<FileDescriptor>();
                }

                fileDescriptors.Add(fileDescriptor);
            }
        }

        /// <summary>
        /// Gets a list of <see cref="FileDescriptor"/> instances contained in this object.
        /// </summary>
        protected List<FileDescriptor> Descriptors
        {
            // May return null when nothing was added yet.
            get { return fileDescriptors; }
        }

        /// <summary>
        /// Returns a list of all formats that data stored in this <see cref="DataObject"/> is
        /// in or can be converted to.
        /// </summary>
        /// <returns>An array of type <c>string</c> that represents the supported formats.</returns>
        public override string[] GetFormats()
        {
            lock (syncRoot)
            {
                // Base formats come first; the two virtual-file formats are only offered when at
                // least one descriptor exists, while both drop-effect names are always offered.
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

        /// <summary>
        /// Returns a value indicating whether data stored in this <see cref="DataObject"/> is in, or can be converted to, the specified format.
        /// </summary>
        /// <param name="format">The format for which to check.</param>
        /// <returns>
        /// <see langword="true"/> if data stored in this <see cref="DataObject"/> is in, or can be converted to, the specified format; otherwise, <see langword="false"/>.
        /// </returns>
        public override bool GetDataPresent(string format)
        {
            // Data stored in the base DataObject under the same name answers first.
            if (base.GetDataPresent(format))
            {
                return true;
            }

            if (format == "FileGroupDescriptorW"
                || format == "FileContents")
            {
                return Count > 0;
            }

            if (format == "Preferred DropEffect"
                || format == "Performed DropEffect")
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Answers whether GetData would succeed for the clipboard format id: file formats need at
        /// least one descriptor, drop-effect formats always succeed, anything else is asked of the
        /// base with auto-conversion enabled.
        /// </summary>
        int IDataObject.QueryGetData(ref FORMATETC format)
        {
            lock (this.syncRoot)
            {
                var formatName = DataFormats.GetFormat(format.cfFormat).Name;

                if (format.cfFormat == ClipboardHelper.FileDescriptorFormat
                    || format.cfFormat == ClipboardHelper.FileContentsFormat)
                {
                    return Count == 0 ? NativeMethods.DV_E_FORMATETC : NativeMethods.S_OK;
                }

                if (format.cfFormat == ClipboardHelper.PreferredDropEffectFormat
                    || format.cfFormat == ClipboardHelper.PerformedDropEffectFormat)
                {
                    return NativeMethods.S_OK;
                }

                return base.GetDataPresent(formatName, true) ? NativeMethods.S_OK : NativeMethods.DV_E_FORMATETC;
            }
        }

        /// <summary>
        /// Fills the medium for the requested clipboard format. The caller receives ownership of
        /// any HGLOBAL placed in the medium; IStream pointers are also recorded here so they can be
        /// released after the drop.
        /// </summary>
        void IDataObject.GetData(ref FORMATETC format, out STGMEDIUM medium)
        {
            lock (syncRoot)
            {
                // init
                medium = new STGMEDIUM();

                var formatName = DataFormats.GetFormat(format.cfFormat).Name;

                // The preferred effect is sent as a 4-byte integer in a new HGLOBAL.
                if (format.cfFormat == ClipboardHelper.PreferredDropEffectFormat)
                {
                    CheckMedium(format.tymed, TYMED.TYMED_HGLOBAL);

                    medium.tymed = TYMED.TYMED_HGLOBAL;
                    IntToMedium(ref medium, (int)preferredDropEffect);
                }
                else if (format.cfFormat == ClipboardHelper.FileDescriptorFormat && Count > 0)
                {
                    // With no descriptors this branch is skipped and a FileGroupDescriptorW
                    // request reaches the default handler below.
                    CheckMedium(format.tymed, TYMED.TYMED_HGLOBAL);

                    medium.tymed = TYMED.TYMED_HGLOBAL;
                    medium.unionmember = CreateDescriptor();
                }
                else if (format.cfFormat == ClipboardHelper.FileContentsFormat)
                {
                    // lindex selects the file; with 3 descriptors, lindex 0 to 2 are valid and 3
                    // or -1 fail with DV_E_LINDEX. With no descriptors every index fails.
                    if (format.lindex < 0 || format.lindex >= Count)
                    {
                        Marshal.ThrowExceptionForHR(NativeMethods.DV_E_LINDEX);
                    }

                    CheckMedium(format.tymed, TYMED.TYMED_ISTREAM);
                    FileDescriptor fileDescriptor = fileDescriptors[format.lindex];

                    medium.tymed = TYMED.TYMED_ISTREAM;

                    // A stream that already implements IStream is handed out as it is; any other
                    // stream is wrapped in a ComStream.
                    Stream stream = fileDescriptor.GetStream();
                    IStream iStream = stream as IStream;
                    if (iStream == null)
                    {
                        iStream = new ComStream(stream, true);
                    }

                    // The interface pointer carries a reference of its own; recording it together
                    // with the wrapper lets ReleaseComObjects release and dispose both later.
                    medium.unionmember = Marshal.GetComInterfaceForObject(iStream, typeof(IStream));

                    this.AddObject(iStream as IDisposable, medium.unionmember);
                }
                else if (format.cfFormat == ClipboardHelper.PerformedDropEffectFormat)
                {
                    // Sent as a 4-byte HGLOBAL; DragDropEffects.None is sent as 0 when no drop has
                    // been reported yet.
                    IntToMedium(ref medium, (int)performedDropEffect);
                }
                else if (format.cfFormat == ClipboardHelper.DropDescriptionFormat)
                {
                    if (dropDescription != null)
                    {
                        DescriptionToMedium(ref medium, dropDescription);
                    }
                    else
                    {
                        Marshal.ThrowExceptionForHR(NativeMethods.DV_E_FORMATETC);
                    }
                }
                else
                {
                    // default handler
                    try
                    {
                        // An HGLOBAL request gets a small moveable block that GetDataHere can
                        // grow; any other requested tymed is passed on as it is.
                        if ((format.tymed & TYMED.TYMED_HGLOBAL) != 0)
                        {
                            medium.tymed = TYMED.TYMED_HGLOBAL;
                            medium.unionmember = NativeMethods.GlobalAlloc(2, 1);
                            if (medium.unionmember == IntPtr.Zero)
                            {
                                Marshal.ThrowExceptionForHR(NativeMethods.E_OUTOFMEMORY);
                            }
                        }
                        else
                        {
                            medium.tymed = format.tymed;
                        }
                        ((IDataObject)this).GetDataHere(ref format, ref medium);
                    }
                    catch (Exception)
                    {
                        // Frees a block allocated above before the exception leaves, so the caller
                        // is not handed a medium that nobody frees; throw keeps the original
                        // exception.
                        if (medium.tymed == TYMED.TYMED_HGLOBAL && medium.unionmember != IntPtr.Zero)
                        {
                            NativeMethods.GlobalFree(new HandleRef(this, medium.unionmember));
                            medium.unionmember = IntPtr.Zero;
                        }
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// Receives values a drop target or shell helper writes into the data object. When release
        /// is true this method owns the medium and frees it after reading.
        /// </summary>
        void IDataObject.SetData(ref FORMATETC formatIn, ref STGMEDIUM medium, bool release)
        {
            lock (syncRoot)
            {
                var formatName = DataFormats.GetFormat(formatIn.cfFormat).Name;

                if (formatIn.cfFormat == ClipboardHelper.PerformedDropEffectFormat)
                {
                    CheckMedium(medium.tymed, TYMED.TYMED_HGLOBAL);

                    // The first four bytes of the block hold the effect; a null or unlockable
                    // handle reads as 0.
                    int val = GetIntFromHGlobal(medium.unionmember);

                    // Stored in the base first so later base lookups see the reported value, then
                    // the property setter releases everything handed out.
                    base.SetData(formatName, val);
                    this.PerformedDropEffect = (DragDropEffects)val;

                    if (release)
                    {
                        NativeMethods.ReleaseStgMedium(ref medium);
                    }
                }
                else if (string.Equals(formatName, "Logical Performed DropEffect", StringComparison.OrdinalIgnoreCase))
                {
                    // Matched by its registered name, case-insensitively, and handled like the
                    // performed effect.
                    CheckMedium(medium.tymed, TYMED.TYMED_HGLOBAL);

                    int val = GetIntFromHGlobal(medium.unionmember);

                    base.SetData("Logical Performed DropEffect", val);
                    this.PerformedDropEffect = (DragDropEffects)val;

                    if (release)
                    {
                        NativeMethods.ReleaseStgMedium(ref medium);
                    }
                }
                else if (formatIn.cfFormat == ClipboardHelper.DropDescriptionFormat)
                {
                    CheckMedium(medium.tymed, TYMED.TYMED_HGLOBAL);
                    // Null when the handle is null or cannot be locked; the medium is still
                    // released if release is set.
                    dropDescription = GetDropDescription(medium.unionmember);
                    if (release)
                    {
                        NativeMethods.ReleaseStgMedium(ref medium);
                    }
                    if (dropDescription != null)
                    {
                        return;
                    }
                }
                else
                {
                    // TargetCLSID is accepted and discarded, so the writer does not get an error
                    // for it.
                    if (string.Equals(formatName, "TargetCLSID", StringComparison.OrdinalIgnoreCase))
                    {
                        CheckMedium(medium.tymed, TYMED.TYMED_HGLOBAL);
                        if (release)
                        {
                            NativeMethods.ReleaseStgMedium(ref medium);
                        }
                        return;
                    }

                    // Every other format is refused with E_NOTIMPL.
                    Marshal.ThrowExceptionForHR(E_NOTIMPL);
                }
            }
        }

        /// <summary>
        /// Records a handed-out stream and its interface pointer; a null stream (an IStream that is
        /// not IDisposable) or a zero pointer is skipped.
        /// </summary>
        private void AddObject(IDisposable stream, IntPtr intPtr)
        {
            // init
            if (interfacePtr == null)
            {
                interfacePtr = new List<IntPtr>();
            }

            if (streams == null)
            {
                streams = new List<IDisposable>();
            }

            // track
            if (stream != null)
            {
                streams.Add(stream);
            }

            if (intPtr != IntPtr.Zero)
            {
                interfacePtr.Add(intPtr);
            }
        }

        /// <summary>
        /// Bitmask test: requested HGLOBAL|ISTREAM against supported ISTREAM passes, while a
        /// request for TYMED_FILE alone against HGLOBAL fails with DV_E_TYMED.
        /// </summary>
        private static void CheckMedium(TYMED requested, TYMED supported)
        {
            if ((requested & supported) == TYMED.TYMED_NULL)
            {
                Marshal.ThrowExceptionForHR(NativeMethods.DV_E_TYMED);
            }
        }

        /// <summary>
        /// Builds a FILEGROUPDESCRIPTOR in moveable global memory: a 4-byte count followed by one
        /// FILEDESCRIPTOR per item, in list order, so each index matches the lindex used for
        /// FileContents.
        /// </summary>
        private IntPtr CreateDescriptor()
        {
            // Gives derived classes a chance to fill in descriptor data before it is read.
            InitializeDescriptors();

            // create FILEGROUPDESCRIPTOR
            int fileDescriptorSize = Marshal.SizeOf(typeof(FILEDESCRIPTOR));
            // For 3 descriptors the block is 4 + 3 * sizeof(FILEDESCRIPTOR) bytes.
            IntPtr hglobal = NativeMethods.GlobalAlloc(2, 4 + (fileDescriptorSize * fileDescriptors.Count));
            if (hglobal == IntPtr.Zero)
            {
                throw new OutOfMemoryException();
            }
            try
            {
                IntPtr handle = NativeMethods.GlobalLock(new HandleRef(this, hglobal));
                if (handle == IntPtr.Zero)
                {
                    throw new Win32Exception();
                }

                Marshal.WriteInt32(handle, fileDescriptors.Count);

                IntPtr descriptorPtr = new IntPtr(handle.ToInt64() + 4L);
                // If any descriptor reports a negative size, every entry is written with
                // sizesKnown false, not only that one.
                bool sizesKnown = true;
                foreach (FileDescriptor descriptor in fileDescriptors)
                {
                    if (descriptor.Size < 0)
                    {
                        sizesKnown = false;
                        break;
                    }
                }
                foreach (FileDescriptor descriptor in fileDescriptors)
                {
                    // false because the fresh block holds no earlier structure to free.
                    Marshal.StructureToPtr(descriptor.CreateDescriptor(sizesKnown), descriptorPtr, false);
                    descriptorPtr = new IntPtr(descriptorPtr.ToInt64() + fileDescriptorSize);
                }
                NativeMethods.GlobalUnlock(new HandleRef(this, hglobal));
                IntPtr result = hglobal;
                // Clearing the local hands ownership to the caller; the finally block frees the
                // block only when an exception left before this point.
                hglobal = IntPtr.Zero;
                return result;
            }
            finally
            {
                if (hglobal != IntPtr.Zero)
                {
                    NativeMethods.GlobalFree(new HandleRef(this, hglobal));
                }
            }
        }

        /// <summary>
        /// Called to initialize descriptor objects,
        /// prior to the <see cref="DataObject"/> being serialized
        /// and sent to the target process.
        /// </summary>
        protected virtual void InitializeDescriptors()
        {
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing,
        /// or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            // The finalizer is no longer needed once everything has been released here.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing"><see langword="true"/> to release both managed and unmanaged
        /// resources; <see langword="false"/> to release only unmanaged resources.</param>
        protected virtual void Dispose(bool disposing)
        {
            // Interface pointers are released on both paths; streams and services are managed
            // objects and are only disposed when disposing is true.
            this.ReleaseComObjects(disposing);

            // remove descriptors
            lock (syncRoot)
            {
                if (fileDescriptors != null)
                {
                    // The list is emptied but the FileDescriptor objects themselves are not
                    // disposed here.
                    fileDescriptors.Clear();
                }
            }

            if (disposing)
            {
                DisposeServices();
            }
        }

        /// <summary>
        /// Hook run after each assignment of PerformedDropEffect, once pointers and streams were
        /// released; empty in this class.
        /// </summary>
        protected virtual void ReleaseCore()
        {
        }

        /// <summary>
        /// Gives back the references held by handed-out interface pointers and, when alsoStreams is
        /// set, disposes the recorded streams.
        /// </summary>
        private void ReleaseComObjects(bool alsoStreams)
        {
            lock (syncRoot)
            {
                // release COM interfaces we exposed
                int releaseCount = 0;
                int closeCount = 0;
                if (interfacePtr != null)
                {
                    foreach (IntPtr intPtr in interfacePtr)
                    {
                        Marshal.Release(intPtr);
                        releaseCount++;
                    }
                    // Clearing the lists means a second call does not release the same pointer
                    // again.
                    interfacePtr.Clear();
                }

                // dispose streams
                if (alsoStreams && streams != null)
                {
                    foreach (IDisposable stream in streams)
                    {
                        stream.Dispose();
                        closeCount++;
                    }
                    streams.Clear();
                }
            }
        }

        /// <summary>
        /// Reads the first four bytes of an HGLOBAL as an Int32 in machine byte order; the bytes 01
        /// 00 00 00 give 1 on a little-endian machine.
        /// </summary>
        private static int GetIntFromHGlobal(IntPtr hglobal)
        {
            if (hglobal == IntPtr.Zero)
            {
                Trace.TraceError("STGMEDIUM.unionmember is NULL.");
                // Returning 0 makes the caller's cast yield DragDropEffects.None.
                return 0;
            }

            HandleRef hRef = new HandleRef(null, hglobal);
            IntPtr bytePtr = NativeMethods.GlobalLock(hRef);

            if (bytePtr != IntPtr.Zero)
            {
                byte[] data = new byte[4];
                Marshal.Copy(bytePtr, data, 0, 4);
                NativeMethods.GlobalUnlock(hRef);

                return BitConverter.ToInt32(data, 0);
            }

            Trace.TraceError("Can't lock STGMEDIUM.unionmember: {0}", new Win32Exception().Message);

            return 0;
        }

        /// <summary>
        /// Copies a DropDescription structure out of an HGLOBAL; returns null when the handle is
        /// null or cannot be locked.
        /// </summary>
        private static DropDescription GetDropDescription(IntPtr hglobal)
        {
            if (hglobal == IntPtr.Zero)
            {
                Trace.TraceError("STGMEDIUM.unionmember is NULL.");
                return null;
            }

            HandleRef hRef = new HandleRef(null, hglobal);
            IntPtr bytePtr = NativeMethods.GlobalLock(hRef);

            if (bytePtr != IntPtr.Zero)
            {
                DropDescription data = (DropDescription)Marshal.PtrToStructure(bytePtr, typeof(DropDescription));
                NativeMethods.GlobalUnlock(hRef);

                return data;
            }

            Trace.TraceError("Can't lock STGMEDIUM.unionmember: {0}", new Win32Exception().Message);

            return null;
        }
        /// <summary>
        /// Writes the value as four bytes in machine byte order, so 1 becomes 01 00 00 00 on a
        /// little-endian machine.
        /// </summary>
        private static void IntToMedium(ref STGMEDIUM medium, int value)
        {
            BytesToMedium(ref medium, BitConverter.GetBytes(value));
        }

        /// <summary>
        /// Allocates a new moveable block sized to the array and copies it in; the handle is stored
        /// in the medium, and whoever receives the medium owns it.
        /// </summary>
        private static void BytesToMedium(ref STGMEDIUM medium, byte[] value)
        {
            medium.tymed = TYMED.TYMED_HGLOBAL;
            medium.unionmember = NativeMethods.GlobalAlloc(2, value.Length);

            if (medium.unionmember == IntPtr.Zero)
            {
                Marshal.ThrowExceptionForHR(NativeMethods.E_OUTOFMEMORY);
            }

            IntPtr bytePtr = NativeMethods.GlobalLock(new HandleRef(null, medium.unionmember));

            if (bytePtr == IntPtr.Zero)
            {
                Marshal.ThrowExceptionForHR(NativeMethods.E_OUTOFMEMORY);
            }

            Marshal.Copy(value, 0, bytePtr, value.Length);
            NativeMethods.GlobalUnlock(new HandleRef(null, medium.unionmember));
        }

        /// <summary>
        /// Same pattern as BytesToMedium, but the block is sized to DropDescription and filled by
        /// marshalling the structure.
        /// </summary>
        private static void DescriptionToMedium(ref STGMEDIUM medium, DropDescription dropDescription)
        {
            medium.tymed = TYMED.TYMED_HGLOBAL;
            medium.unionmember = NativeMethods.GlobalAlloc(2, Marshal.SizeOf(typeof(DropDescription)));

            if (medium.unionmember == IntPtr.Zero)
            {
                Marshal.ThrowExceptionForHR(NativeMethods.E_OUTOFMEMORY);
            }

            IntPtr bytePtr = NativeMethods.GlobalLock(new HandleRef(null, medium.unionmember));

            if (bytePtr == IntPtr.Zero)
            {
                Marshal.ThrowExceptionForHR(NativeMethods.E_OUTOFMEMORY);
            }

            Marshal.StructureToPtr(dropDescription, bytePtr, false);
            NativeMethods.GlobalUnlock(new HandleRef(null, medium.unionmember));
        }



        /// <summary>
        /// Registered instances are checked first, then callbacks; a non-null callback result is
        /// stored as an instance, so the callback runs only until it produces an object.
        /// </summary>
        public virtual object GetService(Type serviceType)
        {
            if (serviceType == null)
            {
                throw new ArgumentNullException("servicetype");
            }

            object service;
            if (services != null && services.TryGetValue(serviceType, out service))
            {
                return service;
            }

            ServiceCreatorCallback callback;
            if (callbacks != null && callbacks.TryGetValue(serviceType, out callback))
            {
                service = callback(this, serviceType);
                if (service != null)
                {
                    AddService(serviceType, service);
                }

                // A null result is returned as it is and not cached, so the callback is tried
                // again on the next request.
                return service;
            }

            return null;
        }

        /// <summary>
        /// A second registration for the same type replaces the first rather than throwing from
        /// Dictionary.Add.
        /// </summary>
        public void AddService(Type serviceType, ServiceCreatorCallback callback, bool promote)
        {
            if (serviceType == null)
            {
                throw new ArgumentNullException("serviceType");
            }

            if (callback == null)
            {
                throw new ArgumentNullException("callback");
            }

            if (callbacks == null)
            {
                callbacks = new Dictionary<Type, ServiceCreatorCallback>();
            }
            else
            {
                callbacks.Remove(serviceType);
            }

            callbacks.Add(serviceType, callback);
        }

        public void AddService(Type serviceType, ServiceCreatorCallback callback)
        {
            AddService(serviceType, callback, true);
        }

        /// <summary>
        /// Replaces any instance already registered for the type; a callback for the same type
        /// stays registered but is no longer reached while the instance exists.
        /// </summary>
        public void AddService(Type serviceType, object serviceInstance, bool promote)
        {
            if (serviceType == null)
            {
                throw new ArgumentNullException("serviceType");
            }

            if (serviceInstance == null)
            {
                throw new ArgumentNullException("serviceInstance");
            }

            if (services == null)
            {
                services = new Dictionary<Type, object>();
            }
            else
            {
                services.Remove(serviceType);
            }

            services.Add(serviceType, serviceInstance);
        }

        public void AddService(Type serviceType, object serviceInstance)
        {
            AddService(serviceType, serviceInstance, true);
        }

        /// <summary>
        /// Removes both the registered instance and the callback for the type.
        /// </summary>
        public void RemoveService(Type serviceType, bool promote)
        {
            if (serviceType == null)
            {
                throw new ArgumentNullException("serviceType");
            }

            // Types that were never registered are ignored.
            if (services != null)
            {
                services.Remove(serviceType);
            }
            if (callbacks != null)
            {
                callbacks.Remove(serviceType);
            }
        }

        public void RemoveService(Type serviceType)
        {
            RemoveService(serviceType, true);
        }

        /// <summary>
        /// Disposes only stored instances, including ones cached from callbacks; the callbacks
        /// themselves stay registered.
        /// </summary>
        private void DisposeServices()
        {
            if (services != null)
            {
                foreach (object service in services.Values)
                {
                    IDisposable disposable = service as IDisposable;
                    if (disposable != null)
                    {
                        disposable.Dispose();
                    }
                }

                services.Clear();
            }
        }
    }
}
