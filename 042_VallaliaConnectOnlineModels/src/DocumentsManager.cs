/*
 * Builds and clears the in-memory document lists from folders on disk, and moves documents between
 * folders. ReadWorkspaceDirectories and LoadDocuments fill a Documents object's incoming and
 * outgoing invoice lists, and ReadWorkspaceDirectories also fills one list per container. The two
 * archive methods move listed files into a new archive subfolder, append a line to archiv.dat, and
 * clear the lists they emptied. MoveFilesTo moves files from one container to another and updates
 * both containers. The AllowedExtension overloads decide which files count as documents.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Vallalia.ConnectOnline.Models
{
    internal class DocumentsManager
    {
        #region ReadWorskspaceDirectories

        /// <summary>
        /// Liest das Rechnungseingangs- und das RechnungsausgangsVerzeichnis ein
        /// </summary>
        internal static void ReadWorkspaceDirectories(Documents documents)
        {
            // Each list is cleared before it is refilled, so calling this again replaces the lists
            // rather than adding duplicates.
            documents.Rechnungseingang.Clear();
            // Unlike the container folders below, this folder and the outgoing one are not created
            // here; DirectoryInfo.GetFiles throws DirectoryNotFoundException if either is missing.
            var di = new DirectoryInfo(Path.Combine(Settings.TorderelWorkdir, "Rechnungseingang"));
            foreach (var fi in di.GetFiles())
            {
                documents.Rechnungseingang.Add(new Document(fi));
            }
            documents.Rechnungsausgang.Clear();
            var di2 = new DirectoryInfo(Path.Combine(Settings.TorderelWorkdir, "Rechnungsausgang"));
            foreach (var fi in di2.GetFiles())
            {
                documents.Rechnungsausgang.Add(new Document(fi));
            }

            foreach (var dc in documents.Container)
            {
                dc.Documents.Clear();

                // Each container has its own subfolder named after it under the accounting root,
                // and it is created on first use, so an empty or new container still reads cleanly
                // as zero files.
                var accountingDirectory = Path.Combine(Settings.TorderelAccountingDocuments, dc.Name);
                if (!Directory.Exists(accountingDirectory))
                {
                    Directory.CreateDirectory(accountingDirectory);
                }

                var di3 = new DirectoryInfo(accountingDirectory);
                foreach (var fi in di3.GetFiles())
                {
                    dc.Documents.Add(new Document(fi));
                }
            }
        }

        #endregion ReadWorskspaceDirectories

        #region LoadDocuments

        /// <summary>
        /// Fills only the incoming and outgoing lists, from the given path rather than from the
        /// settings; containers are left as the Documents constructor sets them up.
        /// </summary>
        internal static Documents LoadDocuments(int datevberaternummer, int datevmandatennummer, string datevpath, Action<int, object> reportProgress)
        {
            var documents = new Documents(datevberaternummer, datevmandatennummer);

            // The message is passed with -2 instead of a percentage; the final call reports 100
            // once both folders have been read.
            reportProgress.Invoke(-2, "Rechnungseingang-Verzeichnis wird eingelesen...");
            var di = new DirectoryInfo(Path.Combine(datevpath, "Rechnungseingang"));
            foreach (var fi in di.GetFiles())
            {
                documents.Rechnungseingang.Add(new Document(fi));
            }

            reportProgress.Invoke(-2, "Rechnungsausgang-Verzeichnis wird eingelesen...");
            var di2 = new DirectoryInfo(Path.Combine(datevpath, "Rechnungsausgang"));
            foreach (var fi in di2.GetFiles())
            {
                documents.Rechnungsausgang.Add(new Document(fi));
            }

            reportProgress.Invoke(100, "Verzeichnise eingelesen");

            return documents;
        }

        #endregion LoadDocuments

        #region ArchiveDocuments

        /// <summary>
        /// Archiviert die Belege
        /// </summary>
        /// <param name="documents">Belege</param>
        /// <param name="archivPath">Pfad zur Archivierung</param>
        internal static void ArchiveDxsoDocuments(Dxso dxso, Documents documents, string archivPath)
        {
            if (!Directory.Exists(archivPath))
                Directory.CreateDirectory(archivPath);

            // The job id names the archive set folder. A null id becomes "", so Path.Combine
            // returns archivPath itself and the files land directly in the archive root.
            string archivSet = Path.Combine(archivPath, dxso.DxsoJobId ?? "");
            if (!Directory.Exists(archivSet))
                Directory.CreateDirectory(archivSet);

            var archivRechnungseingang = Path.Combine(archivSet, "Rechnungseingang");
            // The subfolder is only created when there is something to put in it, so jobs without
            // outgoing or incoming documents leave no empty folders.
            if (documents.Rechnungseingang.Count > 0 && !Directory.Exists(archivRechnungseingang))
                Directory.CreateDirectory(archivRechnungseingang);

            var archivRechnungsausgang = Path.Combine(archivSet, "Rechnungsausgang");
            if (documents.Rechnungsausgang.Count > 0 && !Directory.Exists(archivRechnungsausgang))
                Directory.CreateDirectory(archivRechnungsausgang);

            foreach (Document document in documents.Rechnungseingang)
            {
                document.Move(archivRechnungseingang + "\\" + Path.GetFileName(document.FullName));
            }

            foreach (Document document in documents.Rechnungsausgang)
            {
                document.Move(archivRechnungsausgang + "\\" + Path.GetFileName(document.FullName));
            }

            // archiv.dat in the archive root keeps one line per archive run in the form
            // "jobId;timestamp".
            string archivFile = Path.Combine(archivPath, "archiv.dat");
            if (File.Exists(archivFile))
            {
                using (StreamWriter sw = File.AppendText(archivFile))
                {
                    sw.WriteLine("{0};{1}", dxso.DxsoJobId, DateTime.Now);
                }
            }
            else
            {
                using (StreamWriter sw = File.CreateText(archivFile))
                {
                    sw.WriteLine("{0};{1}", dxso.DxsoJobId, DateTime.Now);
                }
            }

            // The lists are cleared only after every move and the log entry succeeded; if a move
            // throws, the lists still hold all documents, including those already moved.
            documents.Rechnungseingang.Clear();
            documents.Rechnungsausgang.Clear();
        }

        internal static void ArchiveAccountingDocuments(Documents documents, string archivPath)
        {
            if (!Directory.Exists(archivPath))
                Directory.CreateDirectory(archivPath);

            // Each run gets its own folder named by the current time to the second, such as
            // "yyyyMMdd_HHmmss"; two runs within the same second share a folder.
            var folder = string.Format("{0:yyyyMMdd_HHmmss}", DateTime.Now);
            string archivSet = Path.Combine(archivPath, folder);
            if (!Directory.Exists(archivSet))
            {
                Directory.CreateDirectory(archivSet);
            }

            foreach (var dc in documents.Container)
            {
                // Empty containers are skipped, so no empty subfolder is created for them.
                if (dc.Documents.Count == 0)
                {
                    continue;
                }

                string accounting = Path.Combine(archivSet, dc.Name);
                if (dc.Documents.Count > 0 && !Directory.Exists(accounting))
                {
                    Directory.CreateDirectory(accounting);
                }

                foreach (Document document in dc.Documents)
                {
                    document.Move(accounting + "\\" + Path.GetFileName(document.FullName));
                }

                // Each container is cleared right after its own files are moved, so a failure in a
                // later container leaves the earlier ones already emptied.
                dc.Documents.Clear();
            }

            string archivFile = Path.Combine(archivPath, "archiv.dat");
            if (File.Exists(archivFile))
            {
                using (StreamWriter sw = File.AppendText(archivFile))
                {
                    // Logs the timestamp folder name rather than a job id, in the same
                    // "name;timestamp" form as the job archive.
                    sw.WriteLine("{0};{1}", folder, DateTime.Now);
                }
            }
            else
            {
                using (StreamWriter sw = File.CreateText(archivFile))
                {
                    sw.WriteLine("{0};{1}", folder, DateTime.Now);
                }
            }
        }

        #endregion ArchiveDocuments

        #region AllowedExtension

        /// <summary>
        /// FileInfo.Extension is "" for a file without an extension, which falls through to false.
        /// </summary>
        internal static bool AllowedExtension(FileInfo fi)
        {
            return PrivateAllowedExtension(fi.Extension);
        }

        internal static bool AllowedExtension(string filepath)
        {
            // Path.GetExtension returns null only for a null path, and "" for a path without an
            // extension; both give false.
            var extension = Path.GetExtension(filepath);
            if (extension == null)
                return false;

            return PrivateAllowedExtension(extension);
        }

        private static bool PrivateAllowedExtension(string extension)
        {
            // The comparison ignores case, so ".PDF" and ".Tif" are accepted; only .tif, .tiff and
            // .pdf pass.
            switch (extension.ToLower())
            {
                case ".tif":
                case ".tiff":
                case ".pdf":
                    return true;

                default:
                    return false;
            }
        }

        #endregion AllowedExtension

        /// <summary>
        /// Moves each file into toDc's folder under the accounting root, adds a new entry for it to
        /// toDc, and removes moved entries from fromDc.
        /// </summary>
        public static void MoveFilesTo(List<Document> documents, DocumentContainer fromDc, DocumentContainer toDc)
        {
            var moved = new List<Document>();
            try
            {
                foreach (var document in documents)
                {
                    string destinationFile = Path.Combine(Settings.TorderelAccountingDocuments, toDc.Name, document.Name);
                    if (File.Exists(destinationFile))
                    {
                        // On a name clash the file gets a time prefix down to hundredths of a
                        // second, such as "yyyyMMdd_HHmmss_ff_name.pdf", rather than overwriting
                        // the existing file.
                        destinationFile = Path.Combine(Settings.TorderelAccountingDocuments, toDc.Name, string.Format("{0:yyyyMMdd_HHmmss_ff}_{1}", DateTime.Now, document.Name));
                    }
                    File.Move(document.FullName, destinationFile);
                    moved.Add(document);
                    // The new entry is built from the destination path, since the file may have
                    // been renamed on collision.
                    toDc.Documents.Add(new Document(new FileInfo(destinationFile)));
                }
            }
            finally
            {
                // Removal from the source list happens after the moves and covers only the
                // documents actually moved, so a failed move leaves the rest listed.
                fromDc.Documents.RemoveAll(moved);
            }
        }
    }
}
