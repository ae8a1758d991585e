/*
 * Packs the files of the given item containers, plus a generated document.xml that describes them,
 * into package.zip inside a fresh temporary folder, and returns that zip's path for the upload
 * dialog. The folder is wiped whenever a new package is built, and the dialog deletes it after a
 * successful transfer, so the returned path is valid only until then.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using vallalia.TorderelTransfer;
using Vallalia.Kanzlei.DTS;

namespace Vallalia.Kanzlei.DTS.Torderel {
    internal static class Zipper {
        private const string TorderelTransferDirectory = "TorderelTransfer";
        private const string TorderelZipFileName = "package.zip";

        // erstellt eine ZIP-Datei, die Dokumente, die über die Schnittstelle hochgeladen werden können
        internal static string CreateUploadZip(int torderelBeraternummer, int torderelMandantennummer, IEnumerable<ItemContainer> itemContainers) {
            var documents = new List<Document>();
            var files = new Collection<string>();

            foreach (var itemContainer in itemContainers) {
                foreach (var item in itemContainer.ItemList) {
                    // Each item yields one Document entry holding just its file name, while its
                    // full path goes into the list of files to pack; two items with the same file
                    // name produce two entries with that name.
                    documents.Add(new Document(DocumentType.Default, Process.Add, Guid.Empty, new Collection<Extension>() { new Extension(Path.GetFileName(item.Filename), ExtensionType.Document) }));
                    files.Add(item.Filename);
                }
            }

            var tempDir = GetTorderelTransferPath();
            var documentXmlFileName = Path.Combine(tempDir, "document.xml");
            // The XML is written to disk first so that it can be packed alongside the documents.
            XmlWriter.Write(new Archive(torderelBeraternummer, torderelMandantennummer, new Collection<string>() { "Vallalia", "DTS" }, documents, "DTS-Dokumente"), documentXmlFileName, "vallalia - DTS", null);

            files.Add(documentXmlFileName);
            var zipFileName = Path.Combine(tempDir, TorderelZipFileName);
            Zip.CreatePackage(zipFileName, files);
            // Once packed, the standalone XML is removed, leaving only the zip in the folder.
            File.Delete(documentXmlFileName);

            return zipFileName;
        }

        private static string GetTorderelTransferPath() {
            var tempDir = Path.Combine(Path.GetTempPath(), TorderelTransferDirectory);
            // A folder left over from an earlier run is deleted with all its contents first, so
            // old files do not end up next to the new package.
            if (Directory.Exists(tempDir)) RemoveDateTransferTempDirectory();
            Directory.CreateDirectory(tempDir);
            return tempDir;
        }

        internal static void RemoveDateTransferTempDirectory() {
            // Recursive delete; Directory.Delete throws DirectoryNotFoundException if the folder
            // is already gone.
            Directory.Delete(Path.Combine(Path.GetTempPath(), TorderelTransferDirectory), true);
        }
    }
}
