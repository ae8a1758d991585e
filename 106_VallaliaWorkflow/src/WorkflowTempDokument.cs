/*
 * Wraps a file on disk as a read-only document record that can be kept temporarily and later read
 * or serialized. FromFile checks that the file exists and is within the size limit, optionally
 * copies it to a temp file, and opens a held read handle. The constructor then copies the file's
 * name, date and size into the base properties. GetContentStream serves the bytes from the held
 * file when there is one, otherwise from the buffered content. The serialization hooks decide
 * whether a copy carries the bytes or only the path to reopen, and Dispose releases the handle.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Runtime.Serialization;
using Vallalia.ComponentModel;
using Vallalia.Kanzlei;

namespace Vallalia.Workflow
{
    /// <summary>
    /// Dokument, das im <see cref="ProzessEditModel"/> temporär gespeichert
    /// wird bzw. von dort bearbeitet werden kann.
    /// </summary>
    [Serializable]
    public sealed class WorkflowTempDokument : DokBase, IDisposable
    {
        /// <summary>
        /// Maximale Dateigröße für Workflow-Dokumente
        /// </summary>
        public const int MaxFileSize = 12328960;

        private byte[] content;
        private string fileName;
        private readonly bool autoDelete;

        [NonSerialized]
        private FileStream file;

        private WorkflowTempDokument(FileStream file, DateTime lastWriteTime, string fileName, bool autoDelete)
        {
            this.file = file;
            // Stores the path actually opened, which is the temp copy when one was made, while
            // Dateiname below keeps only the file part of the caller's original path.
            this.fileName = file.Name;
            this.autoDelete = autoDelete;
            base.DateiDatum = lastWriteTime;
            base.Dateiname = Path.GetFileName(fileName);
            // The int cast holds because FromFile rejects files larger than MaxFileSize.
            base.Groesse = (int)file.Length;
        }

        /// <summary>
        /// Erstellt ein <see cref="WorkflowTempDokument"/>-Objekt aus einer existierenden Datei
        /// </summary>
        /// <param name="fileName">Der vollständige Pfad zur Datei</param>
        /// <param name="createCopy">Erstellt zuerst eine Kopie der Datei und verwendet die Kopie.</param>
        /// <param name="autoDelete">Löscht die Datei im Dateisystem anschließend.</param>
        public static WorkflowTempDokument FromFile(string fileName, bool createCopy, bool autoDelete)
        {
            var fi = new FileInfo(fileName);
            if (!fi.Exists) throw new FileNotFoundException("Die Datei wurde nicht gefunden.", fileName);
            if (fi.Length > MaxFileSize)
            {
                throw new NotSupportedException("Es werden Dateien mit einer maximalen Größe von " +
                    FileSizeConverter.ConvertToString(MaxFileSize) + " unterstützt.\r\n" +
                    "Die Datei " + fileName + " hat eine Größe von " + FileSizeConverter.ConvertToString(fi.Length) + ".");
            }

            // Read before copying, so the document shows the original's write time rather than the
            // copy's.
            var lwt = fi.LastWriteTime;
            string tempFileName = null;
            if (createCopy)
            {
                tempFileName = Path.GetTempFileName();
                System.IO.File.Copy(fileName, tempFileName, true);
                // A temp copy belongs to this object, so it is always deleted when the stream
                // closes, whatever the caller passed.
                autoDelete = true;
            }

            FileStream file = new FileStream(tempFileName ?? fileName,
                FileMode.Open, FileAccess.Read, FileShare.Read, 8192,
                autoDelete ? FileOptions.DeleteOnClose : FileOptions.None);

            return new WorkflowTempDokument(file, lwt, fileName, autoDelete);
        }

        [ReadOnly(true)]
        public override long Id => default;

        /// <summary>
        /// The setters here and below discard writes, so the values assigned to the base in the
        /// constructor stay fixed.
        /// </summary>
        [ReadOnly(true)]
        public override string Dateiname { get => base.Dateiname; set { } }

        [ReadOnly(true)]
        public override DokumentHerkunft Herkunft => DokumentHerkunft.SystemDokument;

        [ReadOnly(true)]
        public override DateTime DateiDatum { get => base.DateiDatum; set { } }

        [ReadOnly(true)]
        public override int Groesse { get => base.Groesse; set { } }

        /// <summary>
        /// Gibt einen Stream zurück, der den Inhalt des Dokuments beinhaltet
        /// </summary>
        public Stream GetContentStream()
        {
            // Opens a second, independent stream so each caller gets its own position.
            // FileShare.Delete lets it coexist with a held handle opened with DeleteOnClose.
            if (file != null)
            {
                // Das liest die Datei ohne lästige IOExceptions, wenn die
                // Datei zufällig gerade in einem anderen Prozess geöffnet ist
                return new FileStream(file.Name, FileMode.Open, FileAccess.Read,
                    FileShare.Read | FileShare.Delete);
            }

            EnsureContent();
            // Reached when no file handle is held and no bytes were buffered, for example after
            // Dispose.
            if (content == null) throw new InvalidOperationException("Der Inhalt der Datei wurde noch nicht eingelesen.");
            return new MemoryStream(content, false);
        }

        [OnSerializing]
        private void OnSerializing(StreamingContext context)
        {
            // Combines every context state that leaves the current process or is persisted.
            const StreamingContextStates inProcess = StreamingContextStates.CrossProcess |
                StreamingContextStates.CrossMachine | StreamingContextStates.File |
                StreamingContextStates.Persistence | StreamingContextStates.Remoting;

            if ((context.State & inProcess) != 0)
            {
                // nicht aus dem gleichen Prozess heraus serialisiert
                EnsureContent();
                // Clearing the path makes the deserialized copy skip reopening the file and serve
                // its bytes from content instead.
                fileName = null;
            }
        }

        [OnDeserialized]
        private void OnDeserialized(StreamingContext context)
        {
            // An in-process copy still has the path and reopens the same file with the same
            // auto-delete setting.
            if (!string.IsNullOrEmpty(fileName))
            {
                try
                {
                    this.file = new FileStream(fileName, FileMode.Open, FileAccess.Read,
                        FileShare.Read, 8192, autoDelete ? FileOptions.DeleteOnClose : FileOptions.None);
                }
                catch (IOException)
                {
                    // bereits in Verwendung - die Datei dann nur lesend öffnen
                    this.file = new FileStream(fileName, FileMode.Open, FileAccess.Read,
                        FileShare.Read | FileShare.Delete, 8192, FileOptions.None);
                }
            }
        }

        private void EnsureContent()
        {
            if (this.content == null && file != null)
            {
                // Refreshes Groesse from the file's current length before reading.
                int len = base.Groesse = (int)file.Length;
                byte[] buf = new byte[len];
                // A single Read call must return the whole file; a shorter result throws instead
                // of buffering partial bytes.
                if (file.Read(buf, 0, len) != len)
                {
                    throw new IOException("Die Datei " + file.Name + " konnte nicht vollständig eingelesen werden.");
                }
                this.content = buf;
            }
        }

        public void Dispose()
        {
            if (file != null)
            {
                // With DeleteOnClose, closing this handle also removes the file from disk.
                file.Dispose();
                file = null;
            }
        }
    }
}
