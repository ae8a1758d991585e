/*
 * Wraps the Windows clipboard and OLE data objects for three jobs: putting a hyperlink on the
 * clipboard as plain text plus CF_HTML, extracting files described by
 * FileGroupDescriptorW/FileContents into a directory, and forwarding clipboard-change
 * notifications. Clipboard format ids are registered on first use and cached in static fields that
 * all threads share. Extraction reads the descriptor block, then asks the data object for each
 * item's contents by index and hands the returned medium to a storage, stream or global-memory
 * writer. SaveFilesWithUI runs that extraction on an STA worker and shows a status dialog only
 * when the copy takes longer than two seconds.
 */
using Vallalia.Common;
using Vallalia.Interop;
using Vallalia.IO;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Web;
using System.Windows.Forms;
using System.Diagnostics;

namespace Vallalia.Win32
{
    /// <summary>
    /// Static helper; all state is either the cached format ids below, guarded by syncRoot, or the
    /// per-thread viewer window at the end of the class.
    /// </summary>
    public static class ClipboardHelper
    {
        /// <summary>
        /// Cached registered clipboard format id; 0 means not yet looked up, which is why each
        /// property below tests for 0 before registering.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static short fileDescriptorFormat;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static short fileContentFormat;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static short preferredDropEffectFormat;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static short performedDropEffectFormat;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static short dropDescriptionFormat;

        /// <summary>
        /// Single lock shared by all five lazy format properties, so first-time registration of
        /// different formats is serialized too.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] 
        private static readonly object syncRoot = new object();

        /// <summary>
        /// Registered name of the descriptor format; the wide-character variant, so
        /// FILEDESCRIPTOR.cFileName is read as a Unicode string.
        /// </summary>
        public static readonly string CFSTR_FILEDESCRIPTOR = "FileGroupDescriptorW";
        /// <summary>
        /// Registered name of the format that delivers the bytes of one described file per lindex.
        /// </summary>
        public static readonly string CFSTR_FILECONTENTS = "FileContents";

        /// <summary>
        /// Prüft, ob im <see cref="Clipboard"/> Dateibeschreibungen liegen
        /// </summary>
        /// <returns>Die Zwischenablage enthält Dateibeschreibungen</returns>
        public static bool ContainsFileDescriptor()
        {
            // Goes through the WinForms Clipboard, so it has to be called on an STA thread; only
            // checks presence and reads no descriptors.
            return Clipboard.ContainsData(CFSTR_FILEDESCRIPTOR);
        }

        /// <summary>
        /// Liefert das Format für Dateibeschreibungen
        /// </summary>
        /// <seealso cref="CFSTR_FILEDESCRIPTOR"/>
        public static short FileDescriptorFormat
        {
            get
            {
                // Double-checked lazy init: the outer test skips the lock once cached, the inner
                // test stops a second thread from registering again after waiting on the lock.
                if (fileDescriptorFormat == 0)
                {
                    lock (syncRoot)
                    {
                        if (fileDescriptorFormat == 0)
                        {
                            // DataFormats.GetFormat registers the name with Windows if needed and
                            // returns its id; the cast to short matches FORMATETC.cfFormat, which
                            // the extraction code assigns it to.
                            fileDescriptorFormat = (short)DataFormats.GetFormat(CFSTR_FILEDESCRIPTOR).Id;
                        }
                    }
                }
                return fileDescriptorFormat;
            }
        }

        /// <summary>
        /// Gets the file contents format.
        /// </summary>
        /// <seealso cref="CFSTR_FILECONTENTS"/>
        public static short FileContentsFormat
        {
            get
            {
                // Same double-checked pattern as FileDescriptorFormat, caching the id used for
                // per-file content requests in SaveFiles.
                if (fileContentFormat == 0)
                {
                    lock (syncRoot)
                    {
                        if (fileContentFormat == 0)
                        {
                            fileContentFormat = (short)DataFormats.GetFormat(CFSTR_FILECONTENTS).Id;
                        }
                    }
                }
                return fileContentFormat;
            }
        }

        /// <summary>
        /// Gets the bevorzugter Drop-Effekt des Quellobjektes.
        /// </summary>
        /// <value>The preferred drop effect format.</value>
        public static short PreferredDropEffectFormat
        {
            get
            {
                // Same lazy pattern; the id is only cached here, and no code in this class reads
                // or writes data in this format.
                if (preferredDropEffectFormat == 0)
                {
                    lock (syncRoot)
                    {
                        if (preferredDropEffectFormat == 0)
                        {
                            preferredDropEffectFormat = (short)DataFormats.GetFormat("Preferred DropEffect").Id;
                        }
                    }
                }
                return preferredDropEffectFormat;
            }
        }

        /// <summary>
        /// Gets the ausgeführter Drop-Effekt des Quellobjektes, falls der Drop-Effekt <see cref="DragDropEffects.Move"/> ist.
        /// Der Wert muss vom Empfänger gesetzt werden.
        /// </summary>
        /// <value>The performed drop effect format.</value>
        public static short PerformedDropEffectFormat
        {
            get
            {
                // Same lazy pattern for the format through which the receiver reports the effect
                // it actually performed.
                if (performedDropEffectFormat == 0)
                {
                    lock (syncRoot)
                    {
                        if (performedDropEffectFormat == 0)
                        {
                            performedDropEffectFormat = (short)DataFormats.GetFormat("Performed DropEffect").Id;
                        }
                    }
                }
                return performedDropEffectFormat;
            }
        }

        /// <summary>
        /// Gets the drop description.
        /// </summary>
        /// <value>The drop description format.</value>
        /// <seealso href="http://msdn.microsoft.com/en-us/library/aa969353.aspx">Drag Tips</seealso> 
        public static short DropDescriptionFormat
        {
            get
            {
                // Same lazy pattern for the drag-image description format; it is cached and
                // exposed but not used by the rest of this class.
                if (dropDescriptionFormat == 0)
                {
                    lock (syncRoot)
                    {
                        if (dropDescriptionFormat == 0)
                        {
                            dropDescriptionFormat = (short)DataFormats.GetFormat("DropDescription").Id;
                        }
                    }
                }
                return dropDescriptionFormat;
            }
        }

        #region CopyLinkToClipboard
               
        /// <summary>
        /// Kopiert den angegebenen Link mit Linktext in die Zwischenablage
        /// </summary>
        /// <param name="url">Link</param>
        /// <param name="linktext">Linktext</param>
        public static void CopyLinkToClipboard(string url, string linktext)
        {
            // An empty linktext is allowed and replaced by the URL below; only the URL itself is
            // mandatory.
            if (string.IsNullOrEmpty(url))
            {
                throw new ArgumentException("Keine URL übergeben.", "url");
            }
             
            // Builds the CF_HTML clipboard layout: a text header with byte offsets, then an HTML
            // document whose fragment markers surround the link.
            StringBuilder htmlBuf = new StringBuilder();
            // Each placeholder is exactly eight characters, as long as the D8 numbers that replace
            // it, so the replacements never shift any offset measured before them.
            htmlBuf.Append("Version:0.9\r\nStartHTML:<<<<<<<1\r\nEndHTML:<<<<<<<2\r\nStartFragment:<<<<<<<3\r\nEndFragment:<<<<<<<4\r\n");
            // The header is pure ASCII, so this character count equals its byte count:
            // 13+20+18+24+22 gives 97, which is written as 00000097.
            int startHtml = htmlBuf.Length;
            htmlBuf.Append("<HTML>\r\n<BODY>\r\n<!--StartFragment-->\r\n"); // \r\n is important, EndFragment must be on new line
            // Offset right after the StartFragment comment; the 38 characters of HTML, BODY and
            // comment lines put it at 97+38=135.
            int startFragment = htmlBuf.Length;
            // The link text is HTML-encoded, and with no link text the URL is shown as the text as
            // well.
            htmlBuf.Append(string.Format("<a href={0}>{1}</a>", url, string.IsNullOrEmpty(linktext) ? url : HttpUtility.HtmlEncode(linktext)));
            // Measured in UTF-8 bytes before the closing tags are appended, so EndFragment points
            // just past the anchor even when the text holds multi-byte characters.
            int endFragment = Encoding.UTF8.GetByteCount(htmlBuf.ToString());
            htmlBuf.Append("\r\n<!--EndFragment-->\r\n</BODY>\r\n</HTML>");

            htmlBuf.Replace("<<<<<<<1", startHtml.ToString("D8"));
            // Taken after the whole document is built, so EndHTML is the total UTF-8 byte length
            // including the header.
            htmlBuf.Replace("<<<<<<<2", Encoding.UTF8.GetByteCount(htmlBuf.ToString()).ToString("D8"));
            htmlBuf.Replace("<<<<<<<3", startFragment.ToString("D8"));
            htmlBuf.Replace("<<<<<<<4", endFragment.ToString("D8"));
            string clipHtml = htmlBuf.ToString();

            // One data object carries both formats, so a paste target picks the plain URL or the
            // rich link, whichever it supports.
            DataObject obj = new DataObject();
            obj.SetText(url);
            obj.SetText(clipHtml, TextDataFormat.Html);
            // Replaces the whole clipboard content; like the other WinForms Clipboard calls it
            // needs an STA thread.
            Clipboard.SetDataObject(obj);
        }

        #endregion

        /// <summary>
        /// Löscht den aktuellen Inhalt der Zwischenablage und 
        /// entfernt bearbeitete Dateien aus dem Datenobjekt.
        /// </summary>
        public static void ClearDataObject()
        {
            // Passing null to OleSetClipboard releases the data object currently on the clipboard
            // and empties it.
            NativeMethods.OleSetClipboard(null);
        }
         
        /// <summary>
        /// Gibt alle im Datenobjekt enthaltenen Dateinamen aus
        /// </summary>
        /// <param name="dataObject">Datenobjekt aus der Zwischenablage (<see cref="Clipboard.GetDataObject"/>)</param>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public static string[] GetFileNamesFromDescriptorGroup(System.Windows.Forms.IDataObject dataObject)
        {
            if (dataObject == null)
            {
                throw new ArgumentNullException("dataObject");
            }

            // WinForms data objects that also implement the COM interface are passed on; any other
            // implementation yields an empty array instead of an error.
            System.Runtime.InteropServices.ComTypes.IDataObject comDtaObject = dataObject as System.Runtime.InteropServices.ComTypes.IDataObject;
            return comDtaObject == null ? new string[0] : GetFileNamesFromDescriptorGroup(comDtaObject);
        }

        /// <summary>
        /// Gibt die Dateinamen der im Datenobjekt enthaltenen Dateien aus
        /// </summary>
        /// <param name="dataObject">Datenobjekt aus der Zwischenablage (<see cref="Clipboard.GetDataObject"/>)</param>
        public static string[] GetFileNamesFromDescriptorGroup(System.Runtime.InteropServices.ComTypes.IDataObject dataObject)
        {
            // Returns an empty list whenever the descriptor format is missing or unreadable, so
            // this yields an empty array in those cases.
            List<FILEDESCRIPTOR> fileDescriptors = GetFileDescriptors(dataObject);

            // Names come straight from the descriptors, unfiltered, in descriptor order; invalid
            // path characters are only removed when SaveFiles writes the files.
            string[] s = new string[fileDescriptors.Count];
            for (int i = 0; i < fileDescriptors.Count; i++)
            {
                s[i] = fileDescriptors[i].cFileName;
            }
            return s;
        }

        /// <summary>
        /// Shortcut that extracts from the current clipboard into path without progress reporting;
        /// like the other clipboard accesses it must run on an STA thread.
        /// </summary>
        public static SortedList<string, string> SaveFiles(string path)
        {

            System.Runtime.InteropServices.ComTypes.IDataObject d = Clipboard.GetDataObject() as System.Runtime.InteropServices.ComTypes.IDataObject;
            if (d != null)
            {
                return SaveFiles(path, d, null); 
            }

            // A clipboard object without the COM interface gives an empty result rather than an
            // exception.
            return new SortedList<string, string>();                 
         }
        
        /// <summary>
        /// Schreibt alle im Datenobjekt enthaltenen Dateien auf die lokale Platte.
        /// </summary>
        /// <param name="path">Angabe des Sicherungsverzeichnisses. 
        /// Ist <c>null</c> oder string.Empty, wird das temporäre Verzeichnis verwendet.</param>
        /// <param name="dataObject">Das Datenobjekt.</param>
        /// <param name="setProgress">Fortschrittsdelegate.</param>
        /// <returns>
        /// Ein <see cref="SortedList&lt;string, string&gt;"/> Objekt,
        /// mit Key==Dateiname auf der lokalen Platte(temporäres Verzeichnis),
        /// Value==Originaldateiname.
        /// </returns>
        public static SortedList<string, string> SaveFiles(string path, System.Runtime.InteropServices.ComTypes.IDataObject dataObject, ProgressChangedDelegate setProgress)
        {
            if (dataObject == null)
            {
                throw new ArgumentNullException("dataObject");
            }

            // Null or empty path falls back to the user's temp directory.
            if (string.IsNullOrEmpty(path))
            {
                path = System.IO.Path.GetTempPath();
            }
            
            // Keys are local file names compared case-insensitively in the current culture, so Add
            // throws if two created names differ only in case.
            var files = new SortedList<string, string>(StringComparer.CurrentCultureIgnoreCase);
            FORMATETC fe = new FORMATETC();

            // Asks for the whole FILEGROUPDESCRIPTOR in global memory; lindex -1 requests the
            // complete data rather than one item.
            fe.tymed = TYMED.TYMED_HGLOBAL;
            fe.cfFormat = FileDescriptorFormat;
            fe.dwAspect = DVASPECT.DVASPECT_CONTENT;
            fe.lindex = -1;

            STGMEDIUM stgm;

            try
            {
                // A data object without the descriptor format throws here; that case is logged and
                // gives an empty list instead of an error.
                dataObject.GetData(ref fe, out stgm);
            }
            catch (COMException ex)
            {
                Trace.TraceWarning("Can't get FILEDESCRIPTOR: {0}", ex.Message);
                return files;
            }
            
            try
            {
                // A null global handle skips all processing but still reaches the finally that
                // releases the medium and reports the end of progress.
                if (stgm.unionmember != IntPtr.Zero)
                {
                        // Locking gives a pointer to the block: a 32-bit item count followed by
                        // count FILEDESCRIPTOR structures packed back to back.
                        IntPtr ptrFileDesc = NativeMethods.GlobalLock(new HandleRef(stgm, stgm.unionmember));
                        if (ptrFileDesc == IntPtr.Zero)
                        {
                            throw new Win32Exception();
                        }
                        try
                        {
                            // The count is only used to report progress and bound the loop; a
                            // count of 0 writes nothing and returns an empty list.
                            int count = Marshal.ReadInt32(ptrFileDesc);
                            // The first report passes -3 instead of a percentage together with the
                            // count message.
                            if (setProgress != null)
                            {
                                setProgress(Strings.SingularPlural("{0} {1} {2} kopiert...",
                                    count,
                                    "Keine", "Eine",
                                    "Datei", "Dateien",
                                    "wird", "werden"),
                                    -3);
                            }
                            //next Comes the Items of FILEDESCRIPTOR[]
                            ptrFileDesc = new IntPtr(ptrFileDesc.ToInt64() + 4);
                            // Content requests reuse one FORMATETC and only change lindex per
                            // item; the tymed mask accepts any of the three media this method can
                            // write.
                            FORMATETC fc = new FORMATETC();
                            fc.cfFormat = FileContentsFormat;
                            fc.tymed = TYMED.TYMED_HGLOBAL | TYMED.TYMED_ISTORAGE | TYMED.TYMED_ISTREAM;
                            fc.dwAspect = DVASPECT.DVASPECT_CONTENT;
                            // Stride used to advance the pointer from one descriptor to the next.
                            int fdMemSize = Marshal.SizeOf(typeof(FILEDESCRIPTOR));
                            for (int i = 0; i < count; i++)
                            {
                                try
                                {
                                    // The pointer advances before the content request, so a
                                    // failure on this item does not misalign the reading of the
                                    // next descriptor.
                                    FILEDESCRIPTOR fd = (FILEDESCRIPTOR)Marshal.PtrToStructure(ptrFileDesc, typeof(FILEDESCRIPTOR));
                                    ptrFileDesc = new IntPtr(ptrFileDesc.ToInt64() + fdMemSize);
                                    fc.lindex = i;
                                    STGMEDIUM file;
                                    // lindex selects the item at the same position as the
                                    // descriptor just read; the medium returned must be released,
                                    // which the finally below does.
                                    dataObject.GetData(ref fc, out file);
                                    try
                                    {
                                        string fileName = fd.cFileName;

                                        // Each continue below still passes through the finally, so
                                        // the content medium of a skipped item is released as
                                        // well.
                                        if (string.IsNullOrEmpty(fileName))
                                        {
                                            Trace.TraceWarning("Kein Dateiname in FILEDESCRIPTOR.");
                                            continue;
                                        }

                                        //Ungültige Zeichen aus Dateinamen entfernen und ggf. Warnung in Trace ausgeben
                                        string filteredFileName = Vallalia.IO.Path.FilterFileName(fileName, true);
                                        // Filtering only changes the name used on disk; the
                                        // dictionary value keeps the filtered name, not the
                                        // descriptor's original one.
                                        if (filteredFileName != fileName)
                                        {
                                            if (string.IsNullOrEmpty(filteredFileName))
                                            {
                                                Trace.TraceWarning("Dateiname '{0}' in FILEDESCRIPTOR enthält nur ungültige Zeichen.", fileName);
                                                continue;
                                            }

                                            Trace.TraceWarning("Dateiname '{0}' in FILEDESCRIPTOR enthält ungültige Zeichen, die ausgefiltert wurden. Es wird '{1}' als Dateiname verwendet.", fileName, filteredFileName);
                                            fileName = filteredFileName;
                                        }

                                        // Percentage before writing the item: with count 4, item
                                        // i=1 reports 100.0*1/4 = 25.
                                        if (setProgress != null)
                                        {
                                            setProgress(fd.cFileName + " wird kopiert...", (int)(100.0 * i / count));
                                        }

                                        // Dispatches on the medium type the data object actually
                                        // returned, which can be any of the types requested in the
                                        // tymed mask.
                                        if (file.tymed == TYMED.TYMED_ISTORAGE)
                                        {
                                            if (string.IsNullOrEmpty(fileName))
                                            {
                                                Trace.TraceWarning("Kein Dateiname in FILEDESCRIPTOR.");
                                                continue;
                                            }

                                            // The temp name is built from the filtered name's base
                                            // and extension inside path; the storage is written as
                                            // a compound file.
                                            string tempName = Vallalia.IO.Path.CreateTempFileName(path, System.IO.Path.GetFileNameWithoutExtension(fileName), System.IO.Path.GetExtension(fileName));
                                            SaveFromStorage(file.unionmember, tempName);
                                            files.Add(tempName, fileName);
                                        }
                                        else if (file.tymed == TYMED.TYMED_ISTREAM)
                                        {
                                            // Streams are copied in 64 KB blocks by
                                            // SaveFromStream.
                                            string tempName = Vallalia.IO.Path.CreateTempFileName(path, System.IO.Path.GetFileNameWithoutExtension(fileName), System.IO.Path.GetExtension(fileName));
                                            SaveFromStream(file.unionmember, tempName);
                                            files.Add(tempName, fileName);
                                        }

                                        //Outlook 2000 or Windows Explorer(IDataObject->IStream) use the TYMED_HGLOBAL
                                        else if (file.tymed == TYMED.TYMED_HGLOBAL)
                                        {
                                            if (string.IsNullOrEmpty(fileName))
                                            {
                                                Trace.TraceWarning("Kein Dateiname in FILEDESCRIPTOR.");
                                                continue;
                                            }

                                            // A missing FILESIZE flag or a non-zero high size word
                                            // means the size cannot be taken from the descriptor,
                                            // so the block is read as a stream instead.
                                            if ((fd.dwFlags & FileDescriptorFlags.FILESIZE) != FileDescriptorFlags.FILESIZE ||
                                                    fd.nFileSizeHigh != 0)
                                            {
                                                //size is unknown or too big 
                                                //create stream on HGlobal

                                                IStream istream = NativeMethods.CreateStreamOnHGlobal(file.unionmember, false);
                                                // The stream is created with delete-on-release
                                                // false, so releasing it leaves the global handle
                                                // owned by the medium, which ReleaseStgMedium frees
                                                // below.
                                                string tempName;
                                                try
                                                {
                                                    tempName = Vallalia.IO.Path.CreateTempFileName(path, System.IO.Path.GetFileNameWithoutExtension(fileName), System.IO.Path.GetExtension(fileName));
                                                    SaveFromStream(istream, tempName);
                                                }
                                                finally
                                                {
                                                    // Only the wrapper is released here; the file entry
                                                    // is added after the release so a failed save adds
                                                    // nothing.
                                                    if (Marshal.IsComObject(istream))
                                                    {
                                                        Marshal.ReleaseComObject(istream);
                                                    }
                                                }
                                                files.Add(tempName, fileName); 
                                                continue;
                                                
                                            }
                                            // Casting an unsigned low word above int.MaxValue,
                                            // such as 3000000000, yields a negative length, which
                                            // SaveFromHGlobal replaces with the available block
                                            // size.
                                            int size = (int)fd.nFileSizeLow;
                                            string name = Vallalia.IO.Path.CreateTempFileName(path, System.IO.Path.GetFileNameWithoutExtension(fileName), System.IO.Path.GetExtension(fileName));
                                            SaveFromHGlobal(file.unionmember, size, name);
                                            files.Add(name, fileName);
                                        }
                                        else
                                        {
                                            // Any other medium type raises an exception built from
                                            // DV_E_TYMED; the inner finally still releases the
                                            // medium.
                                            Marshal.ThrowExceptionForHR(NativeMethods.DV_E_TYMED);
                                        }
                                    }
                                    finally
                                    {
                                        // Releases whatever the data object handed out for this
                                        // item, whichever branch ran or skipped.
                                        NativeMethods.ReleaseStgMedium(ref file);
                                    }
                                }
                                catch (COMException ex)
                                {
                                    // Only COM errors are caught per item: the item index is
                                    // logged and the loop goes on; other exceptions, such as
                                    // Win32Exception or IO errors, leave the method.
                                    Trace.TraceWarning("Datei {0} konnte nicht gespeichert werden: {1}", i, ex.Message);
                                }
                            }
                        }
                        finally
                        {
                            // Unlocks the descriptor block before the outer finally releases it;
                            // both run even when an item throws a non-COM exception.
                            NativeMethods.GlobalUnlock(new HandleRef(stgm, stgm.unionmember));
                        }
                     }
                return files;
            }
            finally
            {
                // Runs on every exit after GetData succeeded, including exceptions, so the
                // descriptor medium is always released here.
                NativeMethods.ReleaseStgMedium(ref stgm);
                if (setProgress != null)
                {
                    // The closing report passes -2 with an empty text, after success or failure
                    // alike.
                    setProgress(string.Empty, -2);
                }
            }             
        }
        
        /// <summary>
        /// Schreibt alle im Datenobjekt enthaltenen Dateien auf die lokale Platte.
        /// Während des Kopierens wird ein Statusdialog angezeigt.
        /// </summary>
        /// <param name="parent">The parent.</param>
        public static SortedList<string, string> SaveFilesWithUI(System.Windows.Forms.IWin32Window parent)
        {
            // Null path and data object mean the temp directory and the current clipboard, read on
            // the worker thread.
            return SaveFilesWithUI(null, null, parent);            
        }

        /// <summary>
        /// Schreibt alle im Datenobjekt enthaltenen Dateien auf die lokale Platte.
        /// Während des Kopierens wird ein Statusdialog angezeigt.
        /// </summary>
        /// <param name="path">Angabe des Sicherungsverzeichnisses. 
        /// Ist <c>null</c> oder string.Empty, wird das temporäre Verzeichnis verwendet.</param>
        /// <param name="dataObject">Das Datenobjekt.</param>
        /// <param name="parent">Der übergeordnete Dialog.</param>
        public static SortedList<string, string> SaveFilesWithUI(string path, System.Runtime.InteropServices.ComTypes.IDataObject dataObject, System.Windows.Forms.IWin32Window parent)
        {
           
            // Written by the worker thread and read here only after the done event signals
            // completion.
            SortedList<string, string> list = null;
            // Progress and dialog closing must reach the UI thread; when there is no WinForms
            // context, a new one is created on this thread instead.
            System.Threading.SynchronizationContext syncCtx = System.Threading.SynchronizationContext.Current as
                    WindowsFormsSynchronizationContext;
            if (syncCtx == null)
            {
                System.Diagnostics.Trace.TraceInformation("No current synchronization context or not WindowsFormsSynchronizationContext. Creating new.");
                syncCtx = new WindowsFormsSynchronizationContext();
            }

            // The done event tells this thread the worker finished; it is disposed at the end of
            // this block, which is why the worker checks abortFlag before touching it.
            using (var doneEvent = new ManualResetEvent(false))
            {
                using (var dlg = new ClipboardStatusDialog())
                {
                    Exception error = null;
                    // Set by this thread only when the user closes the dialog before the copy
                    // ends; it stops the worker's finally from using the disposed event and
                    // dialog.
                    bool abortFlag = false;
                    // Worker body: errors are stored in error and rethrown on the calling thread
                    // after the wait, so callers see them as if thrown by this method.
                    var threadProc = new ParameterizedThreadStart(delegate(object state)
                        {
                            try
                            {
                                // Clipboard and OLE data objects need OLE initialized on this
                                // thread, which also runs in the STA apartment set below.
                                Application.OleRequired();
                                System.Runtime.InteropServices.ComTypes.IDataObject dO;
                                
                                // A null state means no data object was passed, so the worker
                                // reads the clipboard itself on its own STA thread.
                                if (state == null)
                                {
                                    dO = Clipboard.GetDataObject() as System.Runtime.InteropServices.ComTypes.IDataObject;
                                }
                                else
                                {
                                    dO = state as System.Runtime.InteropServices.ComTypes.IDataObject;
                                }

                                // Each progress report is posted to the UI context as an object
                                // array of text and percentage for the dialog.
                                list = ClipboardHelper.SaveFiles(path, dO,
                                    (text, percent) => syncCtx.Post(dlg.OnProgress, new object[] { text, percent }));
                            }
                            catch (ThreadAbortException)
                            {
                                //can happen if application shuts down while copying
                            }
                            catch (Exception ex)
                            {
                                error = ex;
                            }
                            finally
                            {
                                // The event is set before the close is posted, so by the time the
                                // dialog returns after a normal finish the check below already
                                // sees it signalled.
                                if (!abortFlag)
                                {
                                    doneEvent.Set();
                                    syncCtx.Post(unused => dlg.Close(), null);
                                }
                            }
                        });

                    var th = new Thread(threadProc);
                    // STA is required for OLE clipboard access; background so the thread does not
                    // keep the process alive.
                    th.SetApartmentState(ApartmentState.STA);
                    th.IsBackground = true;
                    th.Start(dataObject);

                    // Short copies finish within 2000 ms and return without the dialog ever
                    // appearing.
                    if (!doneEvent.WaitOne(2000, false))
                    {
                        dlg.ShowDialog(parent);

                        //if copying is done, do nothing
                        if (!doneEvent.WaitOne(0, false))
                        {
                            // ShowDialog returned while the copy is still running, meaning the
                            // user closed the dialog: the worker is aborted and null is returned.
                            abortFlag = true;
                            //copy aborted by user
                            th.Abort();
                            return null;
                        }
                    }

                    // Errors caught on the worker, including the ArgumentNullException from
                    // SaveFiles when no COM data object was available, surface here.
                    if (error != null)
                    {
                        throw error;
                    }
                }
            }
            //return list (only filenames)
            return list;            
        }
        
        /// <summary>
        /// Liefert eine Liste der Dateibeschreibungen aus dem <see cref="System.Runtime.InteropServices.ComTypes.IDataObject"/>.
        /// </summary>
        /// <param name="dataObject"><see cref="System.Runtime.InteropServices.ComTypes.IDataObject"/> mit Dateibeschreibungen im FILEGROUPDESCRIPTOR-Format.</param>
        /// <returns>Ein <see cref="List&lt;FILEDESCRIPTOR&gt;"/> Objekt mit den Dateibeschreibungen.</returns>
        internal static List<FILEDESCRIPTOR> GetFileDescriptors(System.Runtime.InteropServices.ComTypes.IDataObject dataObject)
        {
            // Fills an empty list that is returned as is whenever the descriptor cannot be read,
            // so callers never get null.
            List<FILEDESCRIPTOR> list = new List<FILEDESCRIPTOR>();
            FORMATETC fe = new FORMATETC();
            fe.tymed = TYMED.TYMED_HGLOBAL;
            fe.cfFormat = FileDescriptorFormat;
            fe.dwAspect = DVASPECT.DVASPECT_CONTENT;
            // Same request as in SaveFiles: the whole descriptor block in global memory, lindex
            // -1.
            fe.lindex = -1;

            STGMEDIUM stgm;

            try
            {
                dataObject.GetData(ref fe, out stgm);
            }
            catch (COMException)
            {
                return list;
            }
            try
            {
                // Unlike SaveFiles, a null handle, lock failure or GetData error only logs and
                // returns the empty list without throwing.
                if (stgm.unionmember == IntPtr.Zero)
                {
                    Trace.TraceWarning("STGMEDIUM.unionmember is NULL.");
                    return list;
                }
                IntPtr ptrFileDesc = NativeMethods.GlobalLock(new HandleRef(stgm, stgm.unionmember));
                if (ptrFileDesc == IntPtr.Zero)
                {
                    Trace.TraceWarning("Can't lock STGMEDIUM.unionmember: {0}", new Win32Exception().Message);
                    return list;
                }
                try
                {
                    int count = Marshal.ReadInt32(ptrFileDesc);
                    // A count of zero or less leaves the list empty.
                    if (count > 0)
                    {
                        //next comes the Items of FILEDESCRIPTOR[]
                        ptrFileDesc = new IntPtr(ptrFileDesc.ToInt64() + 4);
                        int fdMemSize = Marshal.SizeOf(typeof(FILEDESCRIPTOR));
                        for (int i = 0; i < count; i++)
                        {
                            // Each structure is copied into managed memory, so the list stays
                            // valid after the block is unlocked and released.
                            FILEDESCRIPTOR fd = (FILEDESCRIPTOR)Marshal.PtrToStructure(ptrFileDesc, typeof(FILEDESCRIPTOR));
                            list.Add(fd);
                            //offset to next FILEDESCRIPTOR
                            ptrFileDesc = new IntPtr(ptrFileDesc.ToInt64() + fdMemSize);
                        }
                    }
                }
                finally
                {
                    NativeMethods.GlobalUnlock(new HandleRef(stgm, stgm.unionmember));
                }
            }
            finally
            {
                NativeMethods.ReleaseStgMedium(ref stgm);
            }
            return list;
        }

        /// <summary>
        /// Nur für Testzwecke.
        /// </summary>
        /// <param name="dataObject"></param>
        [Conditional("DEBUG")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static void DebugDataObject(System.Windows.Forms.IDataObject dataObject)
        {
            // Every exception is caught and written to the trace; because of the Conditional
            // attribute, calls are removed from callers built without DEBUG.
            try
            {
                string[] formats = dataObject.GetFormats();
                Trace.WriteLine("Dataformats on clipboard:");
                Trace.Indent();
                foreach (string s in formats)
                {
                    Trace.WriteLine(s);
                }
                Trace.Unindent();
                Trace.WriteLine(string.Format("GetDataPresent(NativeMethods.CFSTR_FILEDESCRIPTORW): {0}",
                    dataObject.GetDataPresent(CFSTR_FILEDESCRIPTOR)));

                System.Runtime.InteropServices.ComTypes.IDataObject com = dataObject as System.Runtime.InteropServices.ComTypes.IDataObject;
                // Lists the descriptor names and flags only for data objects that also implement
                // the COM interface.
                if (com != null)
                {
                    List<FILEDESCRIPTOR> li = GetFileDescriptors(com);
                    Trace.WriteLine(string.Format("FILEDESCRIPTOR count: {0}", li.Count));
                    Trace.Indent();
                    foreach (FILEDESCRIPTOR fd in li)
                    {
                        Trace.WriteLine(string.Format("{0} {1}", fd.cFileName, fd.dwFlags));
                    }
                    Trace.Unindent();
                }
                else
                {
                    Trace.WriteLine("Given DataObject does not implement System.Runtime.InteropServices.ComTypes.IDataObject");
                }
                Trace.WriteLine("############## End clipboard formats #################");
            }
            catch (Exception ex)
            {
                Trace.WriteLine(string.Format("Error getting clipboard formats: {0}", ex));
            }
        }

        /// <summary>
        /// Schreibt ein IStorage Objekt in eine Datei
        /// </summary>
        private static void SaveFromStorage(IntPtr istorage, string fileName)
        {
            // Wraps the raw interface pointer from the medium in a runtime callable wrapper for
            // this call.
            IStorage fileStorage = (IStorage)Marshal.GetTypedObjectForIUnknown(istorage, typeof(IStorage));
            try
            {
                Guid guidIStorage = typeof(IStorage).GUID;
                IStorage tempStorage;
                // Creates a new compound file at fileName, overwriting an existing one, with
                // exclusive access; a failing HRESULT throws before any copy.
                Marshal.ThrowExceptionForHR(NativeMethods.StgCreateStorageEx(fileName, STGMFlags.CREATE | STGMFlags.READWRITE | STGMFlags.SHARE_EXCLUSIVE,
                    STGFMT.DOCFILE, 0, IntPtr.Zero, IntPtr.Zero, ref guidIStorage, out tempStorage));
                try
                {
                    // Copies all elements of the source storage, none excluded, into the new file;
                    // Commit flushes them to disk before the wrapper is released.
                    fileStorage.CopyTo(0, null, IntPtr.Zero, tempStorage);
                    tempStorage.Commit(0);
                }
                finally
                {
                    // Both wrappers are released in nested finally blocks, so they are freed even
                    // when creating, copying or committing fails.
                    Marshal.ReleaseComObject(tempStorage);
                }
            }
            finally
            {
                Marshal.ReleaseComObject(fileStorage);
            }
        }

        /// <summary>
        /// Schreibt einen IStream in eine Datei
        /// </summary>
        private static void SaveFromStream(IntPtr istream, string fileName)
        {
            // Wraps the stream pointer from the medium and reuses the IStream overload for the
            // copy.
            IStream sourceStream = (IStream)Marshal.GetTypedObjectForIUnknown(istream, typeof(IStream));
            try
            {
                SaveFromStream(sourceStream, fileName);
            }
            finally
            {
                // Releases only the wrapper made here; the medium itself is released by the caller
                // through ReleaseStgMedium.
                if (Marshal.IsComObject(sourceStream))
                {
                    Marshal.ReleaseComObject(sourceStream);
                }
            }
        }

        /// <summary>
        /// Schreibt einen IStream in eine Datei
        /// </summary>
        private static void SaveFromStream(IStream stream, string fileName)
        {
            // One block size for both the read buffer and the FileStream buffer.
            const int bufferSize = 64 * 1024; //64Kb
            //create file to write to           
            byte[] buffer = new byte[bufferSize];
            // Unmanaged 4-byte slot where IStream.Read stores how many bytes it actually read.
            IntPtr pcbWritten = Marshal.AllocHGlobal(4);
            try
            {
                // FileMode.Create overwrites an existing file; other processes may read it while
                // it is written.
                using (var fileStream = new FileStream(fileName, FileMode.Create, FileAccess.Write, FileShare.Read, bufferSize))
                {
                    int written;
                    do
                    {
                        // Reads up to 64 KB; the byte count lands in the unmanaged slot, read back
                        // on the next line.
                        stream.Read(buffer, buffer.Length, pcbWritten);
                        written = Marshal.ReadInt32(pcbWritten);
                        fileStream.Write(buffer, 0, written);
                    } while (written >= bufferSize);
                }
            }
            finally
            {
                Marshal.FreeHGlobal(pcbWritten);
            }
        }

        /// <summary>
        /// Schreibt einen HGLOBAL Handle in eine Datei 
        /// </summary>
        private static void SaveFromHGlobal(IntPtr memHandle, int length, string fileName)
        {
            // A null handle raises an exception built from DV_E_TYMED before any file is created.
            if (memHandle == IntPtr.Zero)
            {
                Marshal.ThrowExceptionForHR(NativeMethods.DV_E_TYMED);
            }

            // The real block size bounds the write, so a descriptor size larger than the memory
            // cannot read past the block.
            long available = GetHGlobalSize(memHandle);
            if (length < 0 || length > available)
            {
                // A negative or too large length is replaced by the block size, capped at
                // int.MaxValue for the WriteFile length.
                length = (int)Math.Min(available, int.MaxValue);
            }
    
            // Locking gives the address of the bytes; the handle is not owned here and is only
            // unlocked, never freed.
            IntPtr pStructData = NativeMethods.GlobalLock(new HandleRef(null, memHandle));
            if (pStructData == IntPtr.Zero)
            {
                throw new Win32Exception();
            }
            try
            {
                int nwritten;

                using (var fileStream = new FileStream(fileName, FileMode.Create, FileAccess.Write, FileShare.Read))
                {
                    // Writes directly from the locked memory into the file's OS handle, bypassing
                    // the FileStream buffer; nothing goes through the stream itself.
                    if (!NativeMethods.WriteFile(fileStream.SafeFileHandle, pStructData, length,
                        out nwritten, IntPtr.Zero))
                    {
                        throw new Win32Exception();
                    }
                }
            }
            finally
            {
                // Unlocks even when creating the file or writing fails.
                NativeMethods.GlobalUnlock(new HandleRef(null, memHandle));
            }
        }

        /// <summary>
        /// Liefert die Größe des HGLOBAL Speicherblocks
        /// </summary>
        private static long GetHGlobalSize(IntPtr memHandle)
        {
            // The temporary stream does not delete the handle on release, so measuring the size
            // leaves the memory with its owner.
            IStream istream = NativeMethods.CreateStreamOnHGlobal(memHandle, false);
            try
            {
                System.Runtime.InteropServices.ComTypes.STATSTG stat;
                istream.Stat(out stat, 1);
                // cbSize is the stream's size, which is the size of the global block rather than
                // the length of meaningful data in it.
                return stat.cbSize;
            }
            finally
            {
                if (Marshal.IsComObject(istream))
                {
                    Marshal.ReleaseComObject(istream);
                }
            }
        }
                
        /// <summary>
        /// One viewer per thread: callbacks must be registered and unregistered on the same thread,
        /// since another thread sees its own, possibly null, field.
        /// </summary>
        [ThreadStatic]
        private static ClipboardViewerWindow clipboardViewer;

        /// <summary>
        /// Registriert einen Clipboardchanged Callback
        /// </summary>
        /// <param name="callback">Callback</param>
        public static void RegisterClipboardNotification(ClipboardChangedCallback callback)
        {
            if (callback == null)
            {
                throw new ArgumentNullException("callback");
            }

            // The viewer window is created on the first registration on this thread and reused for
            // later ones.
            if (clipboardViewer == null)
            {
                clipboardViewer = new ClipboardViewerWindow();
            }

            // Adding the same callback twice subscribes it twice, so it then needs two
            // unregistrations.
            clipboardViewer.ClipboardChanged += callback;
        }

        /// <summary>
        /// Entfernt einen Clipboardchanged Callback
        /// </summary>
        /// <param name="callback">Callback</param>
        public static void UnregisterClipboardNotification(ClipboardChangedCallback callback)
        {
            if (callback == null)
            {
                throw new ArgumentNullException("callback");
            }

            // Unregistering on a thread that has no viewer silently does nothing.
            if (clipboardViewer == null)
            {
                return;
            }

            clipboardViewer.ClipboardChanged -= callback;

            // Once the last callback is gone the window is disposed and the field cleared, so a
            // later registration creates a new one.
            if (!clipboardViewer.HasCallbacks)
            {
                clipboardViewer.Dispose();
                clipboardViewer = null;
            }
        }
    }
}
