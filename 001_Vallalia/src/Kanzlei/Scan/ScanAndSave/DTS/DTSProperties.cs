/*
 * Builds the folder layout under a given working directory and sorts files into item types and
 * categories for it. The working directory and an office-documents flag are fixed at construction;
 * every path property is derived from the directory on each access without touching the disk, and
 * CheckFolders is what actually creates the upload and download trees. GetItemTypFormFile
 * classifies a file by its extension or, for unknown extensions, by reading its content.
 * ItemAllowedInCategory then decides whether that type may sit in a category, and
 * GetCategoryFromItemTyp and GetFileTypFromItemTyp map a type to a default category and a MIME
 * string. GetUnsortedCount combines these to count acceptable files lying loose in the upload
 * folder.
 */
using Vallalia.Kanzlei.Scan.Portal.Connection;
using System;
using System.Linq;
using System.Text;
using System.IO;


namespace Vallalia.Kanzlei.Scan.ScanAndSave.DTS
{
    class DTSProperties
    {
        /// <summary>
        /// Folder names joined onto the working directory: dts sits directly under it, while
        /// upload, download and archiv sit under dts.
        /// </summary>
        private const string dtsdir = "dts";
        private const string dtsuploaddir = "upload";
        private const string dtsdownloaddir = "download";
        private const string archivdir = "archiv";

        /// <summary>
        /// Assigned only in the constructor; every path property below is computed from it.
        /// </summary>
        private string workingdir;
        /// <summary>
        /// Only consulted for KanzleiDoc in ItemAllowedInCategory, where it gates the types
        /// IsOfficeDocumentTypes reports.
        /// </summary>
        private readonly bool dtsofficedocsAllowed;

        public DTSProperties(string workingdir, bool dtsofficedocsAllowed)
        {

            // Null or empty is rejected before the existence check; the string passed to
            // ArgumentException is the message text, not a parameter name.
            if (string.IsNullOrEmpty(workingdir))
                throw new ArgumentException("workingdir");

            // Existence is checked once here; if the directory disappears later, the path
            // properties still return paths under it.
            if (!Directory.Exists(workingdir))
                throw new ArgumentException("workingdir");

            this.workingdir = workingdir;
            this.dtsofficedocsAllowed = dtsofficedocsAllowed;
        }

        public bool DtsOfficeDocumentsAllowed
        {
            get
            {
                return dtsofficedocsAllowed;
            }
        }

        public string UploadDir
        {
            get
            {
                return Path.Combine(DTSDir, dtsuploaddir);
            }
        }

        public string DownloadDir {
            get {
                return Path.Combine(DTSDir, dtsdownloaddir);
            }
        }

        public string DTSDir
        {
            get
            {
                // Base for UploadDir, DownloadDir and ArchivDir; each call recombines the strings
                // without checking whether the folder exists.
                return Path.Combine(workingdir, dtsdir);
            }
        }

        public string WorkingDir
        {
            get
            {
                return workingdir;
            }
        }

        public string ArchivDir
        {
            get
            {
                // CheckFolders does not create this folder.
                return Path.Combine(DTSDir, archivdir);
            }
        }

        public string GetCategoryPath(DTSCategoryEnum Category)
        {
            // Unsortiert, and any value not listed, has no subfolder name and falls to the empty
            // string.
            switch (Category)
            {

                case DTSCategoryEnum.Auswertungen:
                    return "dtaus";
                case DTSCategoryEnum.Bankdaten:
                    return "import_files";
                case DTSCategoryEnum.KanzleiDoc:
                    return "kanzlei_doc";
                case DTSCategoryEnum.Kontoauszuege:
                    return "kontoauszuege";
                case DTSCategoryEnum.Lohn:
                    return "lohngehalt";
                case DTSCategoryEnum.Rechnungswesen:
                    return "rechnungswesen";
                case DTSCategoryEnum.Steuerbescheide:
                    return "steuerbescheide";
                default:
                    // Path.Combine with an empty second part returns the first part unchanged, so
                    // the Unsortiert upload path is UploadDir itself; GetUnsortedCount relies on
                    // this.
                    return "";
            }
        }

        public string GetCategoryUploadPath(DTSCategoryEnum Category)
        {
            return Path.Combine(UploadDir, GetCategoryPath(Category));
        }

        public string GetCategoryDownloadPath(DTSCategoryEnum Category)
        {
            return Path.Combine(DownloadDir, GetCategoryPath(Category));
        }

        public bool ItemAllowedInCategory(ItemTypEnum typ, DTSCategoryEnum cat)
        {
            // Unbekannt and MDB appear in no list below, so they are refused in every category; a
            // category value not handled here is also refused.
            switch (cat)
            {
                case DTSCategoryEnum.Auswertungen:
                    {
                        if (typ == ItemTypEnum.DTAUS || typ == ItemTypEnum.XML)
                        {
                            return true;
                        }
                        return false;
                    }
                case DTSCategoryEnum.Bankdaten:
                    {
                        // TXT is accepted here as well as in KanzleiDoc and Unsortiert.
                        if (typ == ItemTypEnum.DTAUS || typ == ItemTypEnum.TORDEREL9998 || typ == ItemTypEnum.BLZPLZ || typ == ItemTypEnum.REW || typ == ItemTypEnum.TXT)
                        {
                            return true;
                        }
                        return false;
                    }
                case DTSCategoryEnum.Kontoauszuege:
                    {
                        if (typ == ItemTypEnum.MT940 )
                        {
                            return true;
                        }
                        return false;
                    }
                case DTSCategoryEnum.Rechnungswesen:
                    {
                        // Rechnungswesen, Lohn and Steuerbescheide all accept the same seven image
                        // and PDF types and nothing else.
                        if (typ == ItemTypEnum.BMP || typ == ItemTypEnum.GIF || typ == ItemTypEnum.JPG || typ == ItemTypEnum.PDF || typ == ItemTypEnum.PNG || typ == ItemTypEnum.TIF || typ == ItemTypEnum.TIFF)
                        {
                            return true;
                        }
                        return false;
                    }
                case DTSCategoryEnum.KanzleiDoc:
                    {
                        switch (typ)
                        {
                            case ItemTypEnum.BMP:
                            case ItemTypEnum.GIF:
                            case ItemTypEnum.JPG:
                            case ItemTypEnum.PDF:
                            case ItemTypEnum.PNG:
                            case ItemTypEnum.TIF:
                            case ItemTypEnum.TIFF:
                            case ItemTypEnum.DOC:
                            case ItemTypEnum.XLS:
                            case ItemTypEnum.PPT:
                            case ItemTypEnum.RTF:
                            case ItemTypEnum.TXT:
                            case ItemTypEnum.CSV:
                            case ItemTypEnum.RAR:
                            case ItemTypEnum.UMSUMMEN:
                            case ItemTypEnum.X7Z:
                            case ItemTypEnum.ZIP:
                            case ItemTypEnum.XML:
                            case ItemTypEnum.DOCX:
                            case ItemTypEnum.DOCM:
                            case ItemTypEnum.XLSM:
                            case ItemTypEnum.XLSX:
                            case ItemTypEnum.PPTX:
                            case ItemTypEnum.PPS:
                            case ItemTypEnum.PPSM:
                            case ItemTypEnum.PPTM:
                            case ItemTypEnum.ODT:
                            case ItemTypEnum.ODS:
                            case ItemTypEnum.ODP:
                            case ItemTypEnum.TORDEREL_NAMEN:
                            case ItemTypEnum.XPS:
                                // With the flag off, KanzleiDoc accepts only BMP, GIF, JPG, PDF,
                                // PNG, TIF and TIFF; for example DOCX returns false there, while
                                // with the flag on it returns true.
                                if (IsOfficeDocumentTypes(typ) && ! dtsofficedocsAllowed)
                                {
                                    return false;
                                }
                                return true;
                            default:
                                return false;
                        }
                    }
                case DTSCategoryEnum.Lohn:
                    {
                        if (typ == ItemTypEnum.BMP || typ == ItemTypEnum.GIF || typ == ItemTypEnum.JPG || typ == ItemTypEnum.PDF || typ == ItemTypEnum.PNG || typ == ItemTypEnum.TIF || typ == ItemTypEnum.TIFF)
                        {
                            return true;
                        }
                        return false;
                    }
                case DTSCategoryEnum.Steuerbescheide:
                    {
                        if (typ == ItemTypEnum.BMP || typ == ItemTypEnum.GIF || typ == ItemTypEnum.JPG || typ == ItemTypEnum.PDF || typ == ItemTypEnum.PNG || typ == ItemTypEnum.TIF || typ == ItemTypEnum.TIFF)
                        {
                            return true;
                        }
                        return false;
                    }
                case DTSCategoryEnum.Unsortiert:
                    {
                        // Unsortiert accepts the KanzleiDoc list plus the bank and statement
                        // types, and does not consult the office-documents flag.
                        switch (typ)
                        {
                            case ItemTypEnum.BMP:
                            case ItemTypEnum.GIF:
                            case ItemTypEnum.JPG:
                            case ItemTypEnum.PDF:
                            case ItemTypEnum.PNG:
                            case ItemTypEnum.TIF:
                            case ItemTypEnum.TIFF:
                            case ItemTypEnum.DTAUS:
                            case ItemTypEnum.TORDEREL9998:
                            case ItemTypEnum.BLZPLZ:
                            case ItemTypEnum.MT940:
                            case ItemTypEnum.REW:
                            case ItemTypEnum.DOC:
                            case ItemTypEnum.XLS:
                            case ItemTypEnum.PPT:
                            case ItemTypEnum.RTF:
                            case ItemTypEnum.TXT:
                            case ItemTypEnum.CSV:
                            case ItemTypEnum.RAR:
                            case ItemTypEnum.UMSUMMEN:
                            case ItemTypEnum.X7Z:
                            case ItemTypEnum.ZIP:
                            case ItemTypEnum.XML:
                            case ItemTypEnum.DOCX:
                            case ItemTypEnum.DOCM:
                            case ItemTypEnum.XLSM:
                            case ItemTypEnum.XLSX:
                            case ItemTypEnum.PPTX:
                            case ItemTypEnum.PPS:
                            case ItemTypEnum.PPSM:
                            case ItemTypEnum.PPTM:
                            case ItemTypEnum.ODT:
                            case ItemTypEnum.ODS:
                            case ItemTypEnum.ODP:
                            case ItemTypEnum.TORDEREL_NAMEN:
                            case ItemTypEnum.XPS:
                                return true;
                            default:
                                return false;
                        }
                    }
                default:
                    return false;
            }
        }

        /// <summary>
        /// The name says office documents, but the set also holds text, CSV, XML, archives and
        /// TORDEREL_NAMEN. It is every type KanzleiDoc accepts apart from the images and PDF.
        /// </summary>
        internal bool IsOfficeDocumentTypes(ItemTypEnum typ)
        {
            // Called only from the KanzleiDoc branch of ItemAllowedInCategory.
            switch (typ) {
                case ItemTypEnum.DOC:
                case ItemTypEnum.XLS:
                case ItemTypEnum.PPT:
                case ItemTypEnum.RTF:
                case ItemTypEnum.TXT:
                case ItemTypEnum.CSV:
                case ItemTypEnum.RAR:
                case ItemTypEnum.UMSUMMEN:
                case ItemTypEnum.X7Z:
                case ItemTypEnum.ZIP:
                case ItemTypEnum.XML:
                case ItemTypEnum.DOCX:
                case ItemTypEnum.DOCM:
                case ItemTypEnum.XLSM:
                case ItemTypEnum.XLSX:
                case ItemTypEnum.PPTX:
                case ItemTypEnum.PPS:
                case ItemTypEnum.PPSM:
                case ItemTypEnum.PPTM:
                case ItemTypEnum.ODT:
                case ItemTypEnum.ODS:
                case ItemTypEnum.ODP:
                case ItemTypEnum.TORDEREL_NAMEN:
                case ItemTypEnum.XPS:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// wird verwendet beim Laden aller Dateien im Upload Ordner
        /// </summary>
        public ItemTypEnum GetItemTypFormFile(string file)
        {
            // The FileInfo is only used for its Length in the content-sniffing branch.
            FileInfo fi = new FileInfo(file);
            // Lowercasing makes the extension match case-insensitive, so ".PDF" maps to PDF; a
            // file without extension yields an empty string and goes to the default branch.
            string ext = Path.GetExtension(file).ToLower();
            switch (ext)
            {
                // Reached only for extensions not listed below, because C# matches case labels
                // regardless of their order; a file named .zip returns ZIP directly and is never
                // opened.
                default:
                    if (C1.C1Zip.C1ZipFile.IsZipFile(file))
                    {
                        using(C1.C1Zip.C1ZipFile zip = new C1.C1Zip.C1ZipFile())
                        {
                            zip.Open(file);
                            // Only an archive whose single entry is rew.mdb, compared
                            // case-insensitively, becomes REW; any other archive leaves the switch
                            // through the break and ends as Unbekannt.
                            if (zip.Entries.Count == 1 && string.Equals("rew.mdb", zip.Entries[0].FileName, StringComparison.CurrentCultureIgnoreCase))
                            {
                                return ItemTypEnum.REW;
                            }
                        }
                    }
                    else if (fi.Length < (1024 * 1536)) //max. 1,5 MB DfÜ-Datei
                    {
                        string txt;
                        try
                        {
                            // The whole file is read as one string in the system default encoding.
                            txt = File.ReadAllText(file, Encoding.Default);

                        }
                        catch (Exception)
                        {
                            return ItemTypEnum.Unbekannt;
                        }
                        // The content tests run in fixed order and the first match wins, so text
                        // starting with this prefix is DTAUS even if it also contains ":20:".
                        if (txt.StartsWith("0128A"))
                        {
                            return ItemTypEnum.DTAUS;
                        }
                        // The length test keeps both Substring calls in range, since index 79 is
                        // the highest read; the characters are taken from the whole text, not from
                        // one line.
                        if (txt.Length > 79  && (txt.Substring(64, 1) == "y" || txt.Substring(79, 1) == "y")) 
                        {
                            return ItemTypEnum.BLZPLZ;
                        }
                        if (txt.Contains(":20:"))
                        {
                            return ItemTypEnum.MT940;
                        }
                        // The split runs over the whole text with line breaks left inside fields,
                        // so fields are counted across lines.
                        var sarr = txt.Split(new char[] { ';' });
                        // More than 19 parts means at least 19 semicolons; then only the twentieth
                        // field decides, and the line-length test below is never reached.
                        if (sarr.Length > 19)
                        {
                            switch (sarr[19])
                            {
                                case "S":
                                case "D":
                                case "K":
                                    return ItemTypEnum.TORDEREL9998;
                                default:
                                    return ItemTypEnum.Unbekannt;
                            }
                        }
                        // Counts lines of exactly 345 characters seen so far.
                        var dtac = 0;

                        // Every line must be exactly 345 characters long, and the result is
                        // TORDEREL9998 at the sixth such line. An empty file, or one with fewer than
                        // six lines that all have 345 characters, leaves the loop and returns
                        // Unbekannt. Exceptions from ReadAllLines here are not caught.
                        for (var i = 0; i < File.ReadAllLines(file).Length; i++)
                        {
                            var x = File.ReadAllLines(file)[i];

                            if (x.Length == 345 )
                            {
                                dtac++;
                                if (dtac > 5)
                                {
                                    return ItemTypEnum.TORDEREL9998;
                                }
                            }
                            else
                            {
                                return ItemTypEnum.Unbekannt;
                            }

                        }
                    }

                    // Falls through to Unbekannt for unmatched archives, oversized files and a
                    // line loop that ends early.
                    break;
                case ".gif":
                    return ItemTypEnum.GIF;
                case ".jpg":
                case ".jpeg":
                    return ItemTypEnum.JPG;
                case ".bmp":
                    return ItemTypEnum.BMP;
                case ".png":
                    return ItemTypEnum.PNG;
                case ".tif":
                    return ItemTypEnum.TIF;
                case ".tiff":
                    return ItemTypEnum.TIFF;
                case ".pdf":
                    return ItemTypEnum.PDF;
                case ".doc":
                    return ItemTypEnum.DOC;
                case ".xls":
                    return ItemTypEnum.XLS;
                case ".ppt":
                    return ItemTypEnum.PPT;
                case ".sta":
                    // Files with this extension are taken as MT940 without looking at their
                    // content.
                    return ItemTypEnum.MT940;
                case ".rtf":
                    return ItemTypEnum.RTF;
                case ".mdb":
                    // MDB is accepted by no category in ItemAllowedInCategory, so such files are
                    // never counted by GetUnsortedCount.
                    return ItemTypEnum.MDB;
                case ".txt":
                    return ItemTypEnum.TXT;
                case ".csv":
                    return ItemTypEnum.CSV;
                case ".rar":
                    return ItemTypEnum.RAR;
                case ".7z":
                    return ItemTypEnum.X7Z;
                case ".zip":
                    return ItemTypEnum.ZIP;
                case ".xml":
                    return ItemTypEnum.XML;

                case ".docx":
                    return ItemTypEnum.DOCX;
                case ".docm":
                    return ItemTypEnum.DOCM;
                case ".xlsm":
                    return ItemTypEnum.XLSM;
                case ".xlsx":
                    return ItemTypEnum.XLSX;
                case ".pptx":
                    return ItemTypEnum.PPTX;
                case ".pps":
                    return ItemTypEnum.PPS;
                case ".ppsm":
                    return ItemTypEnum.PPSM;
                case ".pptm":
                    return ItemTypEnum.PPTM;
                case ".odt":
                    return ItemTypEnum.ODT;
                case ".ods":
                    return ItemTypEnum.ODS;
                case ".odp":
                    return ItemTypEnum.ODP;
                case ".dat":
                    // Files with this extension are mapped by name alone, without a content check.
                    return ItemTypEnum.TORDEREL_NAMEN;
                case ".xps":
                    return ItemTypEnum.XPS;
            }


            return ItemTypEnum.Unbekannt;
        }

        public DTSCategoryEnum GetCategoryFromItemTyp(ItemTypEnum typ)
        {
            // Only the bank and statement types get a specific category; everything else,
            // including images, XML and Unbekannt, maps to Unsortiert, so Rechnungswesen,
            // KanzleiDoc, Lohn and Steuerbescheide are never returned.
            switch (typ)
            {
                case ItemTypEnum.DTAUS:
                    return DTSCategoryEnum.Auswertungen;
                case ItemTypEnum.TORDEREL9998:
                case ItemTypEnum.BLZPLZ:
                case ItemTypEnum.REW:
                case ItemTypEnum.TXT:
                    return DTSCategoryEnum.Bankdaten;
                case ItemTypEnum.MT940:
                    return DTSCategoryEnum.Kontoauszuege;
                default:
                    return DTSCategoryEnum.Unsortiert;

            }


        }
        /// <summary>
        /// liefert den mime-type zum entsprechenden Dateityp zurück
        /// </summary>
        public string GetFileTypFromItemTyp(Portal.Connection.ItemTypEnum typ)
        {

            // TIF and TIFF share one MIME string; every type other than the five image types and
            // PDF, office formats included, gets application/octet-stream.
            switch (typ)
            {
                case Portal.Connection.ItemTypEnum.BMP:
                    return "image/bmp";
                case Portal.Connection.ItemTypEnum.GIF:
                    return "image/gif";
                case Portal.Connection.ItemTypEnum.JPG:
                    return "image/jpg";
                case Portal.Connection.ItemTypEnum.PDF:
                    return "application/pdf";
                case Portal.Connection.ItemTypEnum.PNG:
                    return "image/png";
                case Portal.Connection.ItemTypEnum.TIF:
                    return "image/tiff";
                case Portal.Connection.ItemTypEnum.TIFF:
                    return "image/tiff";
                default:
                    return "application/octet-stream";
            }
        }

        /// <summary>
        /// erstellt die Verzeichnisstruktur.
        /// </summary>
        public void CheckFolders()
        {
            // Directory.CreateDirectory also creates missing parent folders, so each call stands
            // on its own if the working directory still exists.
            if (!Directory.Exists(DTSDir)) Directory.CreateDirectory(DTSDir);
            if (!Directory.Exists(DownloadDir)) Directory.CreateDirectory(DownloadDir);
            if (!Directory.Exists(UploadDir)) Directory.CreateDirectory(UploadDir);


            // The loop steps through the numeric enum values from Rechnungswesen to Lohn, so which
            // categories get a folder depends on how DTSCategoryEnum is numbered; a value mapped
            // to the empty string just resolves to UploadDir again.
            for (var i = DTSCategoryEnum.Rechnungswesen; i <= DTSCategoryEnum.Lohn; i++)
            {
                if (!Directory.Exists(GetCategoryUploadPath(i)))
                    Directory.CreateDirectory(GetCategoryUploadPath(i));
            }


            // Same range for the download side; ArchivDir is left out of both loops.
            for (var i = DTSCategoryEnum.Rechnungswesen; i <= DTSCategoryEnum.Lohn; i++)
            {
                if (!Directory.Exists(GetCategoryDownloadPath(i)))
                    Directory.CreateDirectory(GetCategoryDownloadPath(i));
            }
        }
        /// <summary>
        /// liefert die Anzahl der unsortierten Dokumente, wie es im Upload Verzeichnis liegt.
        /// </summary>
        public int GetUnsortedCount() {
            int counter = 0;
            var cat = DTSCategoryEnum.Unsortiert;
            // Because Unsortiert maps to the empty string, this is UploadDir itself.
            var udir = GetCategoryUploadPath(cat);
            if (Directory.Exists(udir))
            {
                string[] files = null;

                try
                {
                    // Only top-level files are returned, so files already in category subfolders
                    // are not counted.
                    files = Directory.GetFiles(udir);
                }
                catch
                {
                }

                // A failure while listing the folder was swallowed above and yields a count of
                // zero.
                if (files == null)
                    return counter;

                foreach (var f in files)
                {


                    // For unknown extensions this may open and read the file, and exceptions
                    // thrown there are not caught here.
                    var typ = GetItemTypFormFile(f);
                    // Files classified as Unbekannt or MDB are skipped, so the result can be
                    // smaller than the number of files in the folder.
                    if (ItemAllowedInCategory(typ, cat))
                        counter++;


                }



            }
            return counter;
        }
    }
}
