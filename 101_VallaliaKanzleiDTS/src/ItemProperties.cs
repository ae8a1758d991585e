/*
 * Classifies files for the DTS exchange and maps them to category folders. GetItemTypFormFile
 * derives an ItemTypeEnum from a file's extension or, failing that, from its content.
 * GetCategoryFromItemTyp proposes a DTSCategoryEnum for that type, ItemAllowedINCategory checks a
 * type against a chosen category, and GetFileTypFromItemTyp gives a MIME type for it. Folder paths
 * are built with Path.Combine from WorkingDir, which callers must set before reading any path
 * property or calling the path methods, because the constructor leaves it null. The
 * officeDocsAllowed flag given at construction is the only instance state that changes a
 * classification result.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Vallalia.Kanzlei.Scan.Portal.Connection;
using System.IO;
using C1.C1Zip;

namespace Vallalia.Kanzlei.DTS
{
    internal class ItemProperties
    {
        /// <summary>
        /// Fixed folder names below the working directory: dts holds the upload, download and
        /// archiv subfolders.
        /// </summary>
        private const string dtsdir = "dts";
        private const string dtsuploaddir = "upload";
        private const string dtsdownloaddir = "download";
        private const string archivdir = "archiv";
        /// <summary>
        /// When false, ItemAllowedINCategory rejects every type that IsOfficeDocumentTypes flags,
        /// but only in the categories that run that check.
        /// </summary>
        private readonly bool officeDocsAllowed;
        private readonly string hauptmandantNr;
        private readonly List<string> untermandanten;

        /// <summary>
        /// Root of all derived paths; null until WorkingDir is assigned.
        /// </summary>
        private string _workingdir;

        internal ItemProperties(string hauptmandantNr, List<string> untermandanten, bool officeDocsAllowed)
        {
            // An empty string is rejected as well as null, both with ArgumentNullException.
            if (string.IsNullOrEmpty(hauptmandantNr))
                throw new ArgumentNullException("hauptmandantNr");
            if (untermandanten == null)
                throw new ArgumentNullException("untermandanten");

            this.hauptmandantNr = hauptmandantNr;
            // The list reference itself is stored, so later changes the caller makes to that list
            // are visible through this field.
            this.untermandanten = untermandanten;
            this.officeDocsAllowed = officeDocsAllowed;
        }

        #region public


        /// <summary>
        /// Maps a category to its folder name below the upload or download directory. Sonstige and
        /// any other unlisted value give an empty string.
        /// </summary>
        public string GetCategoryPath(DTSCategoryEnum Category)
        {
            switch (Category)
            {
                case DTSCategoryEnum.DTAUS:
                    return "dtaus";
                case DTSCategoryEnum.FIBU:
                    return "import_files";
                case DTSCategoryEnum.Kanzleimitteilung:
                    return "kanzlei_doc";
                case DTSCategoryEnum.Kontoauszug:
                    return "kontoauszüge";
                case DTSCategoryEnum.Lohndaten:
                    return "lohngehalt";
                case DTSCategoryEnum.Rechnungswesen:
                    return "rechnungswesen";
                case DTSCategoryEnum.Steuerbescheider:
                    return "steuerbescheide";
                default:
                    return "";

            }
        }

        /// <summary>
        /// Gibt den Upload Pfad für eine Kategorie zurück
        /// </summary>
        /// <param name="Category"></param>
        /// <returns></returns>
        public string GetCategoryUploadPath(DTSCategoryEnum Category)
        {
            return Path.Combine(UploadDir, GetCategoryPath(Category));
        }

        /// <summary>
        /// Gibt den DownloadPfad an
        /// </summary>
        /// <param name="category"></param>
        /// <returns></returns>
        public string GetCategoryDownloadPath(DTSCategoryEnum category)
        {
            // Same composition as the upload path, but under dts\download.
            return Path.Combine(DownloadDir, GetCategoryPath(category));
        }


        /// <summary>
        /// Prüft, ob ein dateityp in die eingegebene DTSKategorie kommen kann.
        /// </summary>
        /// <param name="typ">der zu prüfende Typ</param>
        /// <param name="cat">die Kategorie zu der der Typ passen soll</param>
        /// <returns></returns>
        public bool ItemAllowedINCategory(ItemTypeEnum typ, DTSCategoryEnum cat)
        {
            // Each category has its own whitelist, and any type not listed returns false. Only
            // Kanzleimitteilung and Sonstige also consult officeDocsAllowed.
            switch (cat)
            {
                case DTSCategoryEnum.DTAUS:
                    // xml is accepted here because GetCategoryFromItemTyp also sends xml to DTAUS.
                    if (typ == ItemTypeEnum.DTAUS || typ == ItemTypeEnum.xml)
                        return true;
                    else
                        return false;
                case DTSCategoryEnum.FIBU:
                    switch (typ)
                    {
                        case ItemTypeEnum.DTAUS:
                        case ItemTypeEnum.FBASC:
                        case ItemTypeEnum.NESY:
                        case ItemTypeEnum.Steuerberaterexport:
                        case ItemTypeEnum.txt:
                        case ItemTypeEnum.csv:
                        case ItemTypeEnum.zip:
                            return true;
                        default:
                            return false;
                    }
                case DTSCategoryEnum.Kontoauszug:
                    if (typ == ItemTypeEnum.Kontoauszugsdateien)
                        return true;
                    else
                        return false;
                case DTSCategoryEnum.Rechnungswesen:
                    switch (typ)
                    {
                        case ItemTypeEnum.gif:
                        case ItemTypeEnum.jpg:
                        case ItemTypeEnum.bmp:
                        case ItemTypeEnum.png:
                        case ItemTypeEnum.tif:
                        case ItemTypeEnum.tiff:
                        case ItemTypeEnum.pdf:
                            return true;
                        default:
                            return false;
                    }
                case DTSCategoryEnum.Kanzleimitteilung:
                    switch (typ)
                    {
                        case ItemTypeEnum.gif:
                        case ItemTypeEnum.jpg:
                        case ItemTypeEnum.bmp:
                        case ItemTypeEnum.png:
                        case ItemTypeEnum.tif:
                        case ItemTypeEnum.tiff:
                        case ItemTypeEnum.pdf:
                        case ItemTypeEnum.doc:
                        case ItemTypeEnum.docx:
                        case ItemTypeEnum.xls:
                        case ItemTypeEnum.xlsx:
                        case ItemTypeEnum.rtf:
                        case ItemTypeEnum.txt:
                        case ItemTypeEnum.csv:
                        case ItemTypeEnum.rar:
                        case ItemTypeEnum.tar:
                        case ItemTypeEnum.SevenZip:
                        case ItemTypeEnum.zip:
                        case ItemTypeEnum.xml:
                        case ItemTypeEnum.docm:
                        case ItemTypeEnum.xlsm:
                        case ItemTypeEnum.pptx:
                        case ItemTypeEnum.pptm:
                        case ItemTypeEnum.ppt:
                        case ItemTypeEnum.pps:
                        case ItemTypeEnum.ppsm:
                        case ItemTypeEnum.odt:
                        case ItemTypeEnum.ods:
                        case ItemTypeEnum.odp:
                        case ItemTypeEnum.dat:
                        case ItemTypeEnum.xps:
                            // Images and pdf pass regardless of the flag. txt, csv, zip, xml and
                            // the archive and office formats pass only when officeDocsAllowed is
                            // true, because IsOfficeDocumentTypes flags them.
                            if (IsOfficeDocumentTypes(typ) && !officeDocsAllowed)
                                return false;
                            return true;

                        default:
                            return false;
                    }
                case DTSCategoryEnum.Steuerbescheider:
                    switch (typ)
                    {
                        case ItemTypeEnum.gif:
                        case ItemTypeEnum.jpg:
                        case ItemTypeEnum.bmp:
                        case ItemTypeEnum.png:
                        case ItemTypeEnum.tif:
                        case ItemTypeEnum.tiff:
                        case ItemTypeEnum.pdf:
                            return true;
                        default:
                            return false;
                    }
                case DTSCategoryEnum.Lohndaten:
                    switch (typ)
                    {
                        case ItemTypeEnum.gif:
                        case ItemTypeEnum.jpg:
                        case ItemTypeEnum.bmp:
                        case ItemTypeEnum.png:
                        case ItemTypeEnum.tif:
                        case ItemTypeEnum.tiff:
                        case ItemTypeEnum.pdf:
                            return true;
                        default:
                            return false;
                    }

                case DTSCategoryEnum.Sonstige:
                    switch (typ)
                    {
                        // These three return true before the office check runs, so here they are
                        // accepted even when officeDocsAllowed is false, unlike in
                        // Kanzleimitteilung.
                        case ItemTypeEnum.txt:
                        case ItemTypeEnum.csv:
                        case ItemTypeEnum.zip:
                            return true;
                        case ItemTypeEnum.gif:
                        case ItemTypeEnum.jpg:
                        case ItemTypeEnum.bmp:
                        case ItemTypeEnum.png:
                        case ItemTypeEnum.tif:
                        case ItemTypeEnum.tiff:
                        case ItemTypeEnum.pdf:
                        case ItemTypeEnum.DTAUS:
                        case ItemTypeEnum.FBASC:
                        case ItemTypeEnum.NESY:
                        case ItemTypeEnum.Kontoauszugsdateien:
                        case ItemTypeEnum.Steuerberaterexport:
                        case ItemTypeEnum.doc:
                        case ItemTypeEnum.docx:
                        case ItemTypeEnum.xls:
                        case ItemTypeEnum.xlsx:
                        case ItemTypeEnum.rtf:
                        case ItemTypeEnum.rar:
                        case ItemTypeEnum.tar:
                        case ItemTypeEnum.SevenZip:
                        case ItemTypeEnum.xml:
                        case ItemTypeEnum.docm:
                        case ItemTypeEnum.xlsm:
                        case ItemTypeEnum.pptx:
                        case ItemTypeEnum.pptm:
                        case ItemTypeEnum.ppt:
                        case ItemTypeEnum.pps:
                        case ItemTypeEnum.ppsm:
                        case ItemTypeEnum.odt:
                        case ItemTypeEnum.ods:
                        case ItemTypeEnum.odp:
                        case ItemTypeEnum.dat:                        
                        case ItemTypeEnum.xps:
                            // Example: with officeDocsAllowed false, docx is rejected here while
                            // DTAUS and pdf pass, since IsOfficeDocumentTypes does not flag them.
                            if (IsOfficeDocumentTypes(typ) && !officeDocsAllowed)
                                return false;
                            return true;
                        default:
                            return false;
                    }
                default:
                    return false;
            }
        }

        /// <summary>
        /// Decides which types fall under the officeDocsAllowed restriction. Besides
        /// word-processing, spreadsheet and presentation formats, it also covers plain text, csv,
        /// xml, dat, xps and the rar, tar, 7z and zip archives. Images, pdf and the accounting
        /// types are not included.
        /// </summary>
        internal bool IsOfficeDocumentTypes(ItemTypeEnum type)
        {
            switch (type)
            {

                case ItemTypeEnum.doc:
                case ItemTypeEnum.docx:
                case ItemTypeEnum.xls:
                case ItemTypeEnum.xlsx:
                case ItemTypeEnum.rtf:
                case ItemTypeEnum.txt:
                case ItemTypeEnum.csv:
                case ItemTypeEnum.rar:
                case ItemTypeEnum.tar:
                case ItemTypeEnum.SevenZip:
                case ItemTypeEnum.zip:
                case ItemTypeEnum.xml:
                case ItemTypeEnum.docm:
                case ItemTypeEnum.xlsm:
                case ItemTypeEnum.pptx:
                case ItemTypeEnum.pptm:
                case ItemTypeEnum.ppt:
                case ItemTypeEnum.pps:
                case ItemTypeEnum.ppsm:
                case ItemTypeEnum.odt:
                case ItemTypeEnum.ods:
                case ItemTypeEnum.odp:
                case ItemTypeEnum.dat:                
                case ItemTypeEnum.xps:
                    return true;
                default:
                    return false;

            }
        }

        /// <summary>
        /// Gibt den Typ einer Datei zurück, ohne die Datei zu verschieben o.ä.
        /// </summary>
        /// <param name="file">die zu prüfende Datei</param>
        /// <returns></returns>
        public ItemTypeEnum GetItemTypFormFile(string file)
        {
            FileInfo f = new FileInfo(file);
            // The extension is lower-cased, so ".PDF" matches ".pdf". A file with no extension
            // gets an empty string and falls to the content checks in the default branch.
            switch (Path.GetExtension(file).ToLower())
            {
                case ".gif":
                    return ItemTypeEnum.gif;
                case ".jpg":
                    return ItemTypeEnum.jpg;
                case ".bmp":
                    return ItemTypeEnum.bmp;
                case ".png":
                    return ItemTypeEnum.png;
                case ".tif":
                    return ItemTypeEnum.tif;
                case ".tiff":
                    return ItemTypeEnum.tiff;
                case ".pdf":
                    return ItemTypeEnum.pdf;
                case ".doc":
                    return ItemTypeEnum.doc;
                case ".docx":
                    return ItemTypeEnum.docx;
                case ".xls":
                    return ItemTypeEnum.xls;
                case ".xlsx":
                    return ItemTypeEnum.xlsx;
                case ".ppt":
                    return ItemTypeEnum.ppt;
                case ".sta":
                    return ItemTypeEnum.Kontoauszugsdateien;
                case ".rtf":
                    return ItemTypeEnum.rtf;
                case ".mdb":
                    return ItemTypeEnum.mdb;
                case ".txt":
                    return ItemTypeEnum.txt;
                case ".csv":
                    return ItemTypeEnum.csv;
                case ".rar":
                    return ItemTypeEnum.rar;
                case ".tar":
                    return ItemTypeEnum.tar;
                case ".7z":
                    return ItemTypeEnum.SevenZip;
                case ".zip":
                    return ItemTypeEnum.zip;
                case ".xml":
                    return ItemTypeEnum.xml;
                case ".docm":
                    return ItemTypeEnum.docm;
                case ".xlsm":
                    return ItemTypeEnum.xlsm;
                case ".pptx":
                    return ItemTypeEnum.pptx;
                case ".pptm":
                    return ItemTypeEnum.pptm;
                case ".pps":
                    return ItemTypeEnum.pps;
                case ".ppsm":
                    return ItemTypeEnum.ppsm;
                case ".odt":
                    return ItemTypeEnum.odt;
                case ".ods":
                    return ItemTypeEnum.ods;
                case ".odp":
                    return ItemTypeEnum.odp;
                case ".dat":
                    return ItemTypeEnum.dat;
                case ".xps":
                    return ItemTypeEnum.xps;
                default:
                    // Content sniffing applies only when the extension is not in the list above. A
                    // zip archive detected here by its content is Steuerberaterexport only when it
                    // holds exactly one entry named rew.mdb, compared case-insensitively. Every
                    // other zip archive is Unknown, and the text checks below are skipped.
                    if (C1.C1Zip.C1ZipFile.IsZipFile(file))
                    {
                        // The using block disposes the archive on both return paths.
                        using (C1ZipFile zip = new C1ZipFile())
                        {
                            zip.Open(file);
                            if (zip.Entries.Count == 1 && string.Equals("rew.mdb", zip.Entries[0].FileName, StringComparison.CurrentCultureIgnoreCase))
                                return ItemTypeEnum.Steuerberaterexport;
                        }
                        return ItemTypeEnum.Unknown;

                    }

                    // Files of 1572864 bytes or more are not read into memory and count as
                    // Unknown.
                    if (f.Length >= 1572864L)
                        return ItemTypeEnum.Unknown;

                    string text;

                    try
                    {
                        // Any read failure, such as a missing or locked file, yields Unknown
                        // instead of an exception.
                        text = File.ReadAllText(file, Encoding.Default);
                    }
                    catch
                    {
                        return ItemTypeEnum.Unknown;
                    }

                    // The checks run in a fixed order and the first match wins. A file that starts
                    // with this marker is DTAUS even if it would also satisfy a later test.
                    if (text.StartsWith("0128A"))
                        return ItemTypeEnum.DTAUS;
                    // The length guard keeps both Substring calls in range: index 79 needs at
                    // least 80 characters. A 'y' at index 64 or 79 marks NESY.
                    if (text.Length > 79)
                        if (text.Substring(64, 1) == "y" || text.Substring(79, 1) == "y")
                            return ItemTypeEnum.NESY;

                    // Any occurrence of this token anywhere in the text is enough for
                    // Kontoauszugsdateien.
                    if (text.Contains(":20:"))
                        return ItemTypeEnum.Kontoauszugsdateien;

                    // The split runs over the whole text rather than per line. Line breaks
                    // therefore stay inside fields, and fields keep counting across lines.
                    var line = text.Split(';');
                    if (line.Length > 19)
                    {
                        // Once there are at least 20 fields, the decision is final: the field at
                        // index 19 must be exactly S, D or K for FBASC, otherwise Unknown. The
                        // fixed-length test below is not reached.
                        if (line[19] == "S" || line[19] == "D" || line[19] == "K")
                            return ItemTypeEnum.FBASC;
                        return ItemTypeEnum.Unknown;
                    }

                    var fbasCounter = 0;
                    // This second read sits outside the try block, so an I/O exception here
                    // reaches the caller.
                    var lines = File.ReadAllLines(file);
                    for (int index = 0; index < lines.Length; index++)
                    {
                        // Only a run of lines from the start of the file counts. The first line
                        // whose length is not exactly 345 ends the scan.
                        if (lines[index].Length != 345)
                            break;
                        fbasCounter++;
                        // Example: six leading lines of 345 characters return FBASC at index 5,
                        // while exactly five such lines followed by the end of the file fall
                        // through to Unknown.
                        if (fbasCounter > 5)
                            return ItemTypeEnum.FBASC;
                    }
                    // Leaves the switch, so every unmatched content check ends in Unknown.
                    break;
            }
            return ItemTypeEnum.Unknown;
        }

        /// <summary>
        /// Bestimmt die DTS Kategorie anhand des Dateityps
        /// </summary>
        /// <param name="typ">Dateityp</param>
        /// <returns></returns>
        public DTSCategoryEnum GetCategoryFromItemTyp(ItemTypeEnum typ)
        {
            // Proposes a default category for a detected type. txt goes to FIBU while csv goes to
            // Kanzleimitteilung, and mdb, Unknown and any other unlisted type go to Sonstige. The
            // proposal ignores officeDocsAllowed, so ItemAllowedINCategory can still reject an
            // office type for the category returned here.
            switch (typ)
            {
                case ItemTypeEnum.DTAUS:
                case ItemTypeEnum.xml:
                    return DTSCategoryEnum.DTAUS;
                case ItemTypeEnum.FBASC:
                case ItemTypeEnum.NESY:
                case ItemTypeEnum.Steuerberaterexport:
                case ItemTypeEnum.txt:
                    return DTSCategoryEnum.FIBU;
                case ItemTypeEnum.Kontoauszugsdateien:
                    return DTSCategoryEnum.Kontoauszug;
                case ItemTypeEnum.gif:
                case ItemTypeEnum.jpg:
                case ItemTypeEnum.bmp:
                case ItemTypeEnum.png:
                case ItemTypeEnum.tif:
                case ItemTypeEnum.tiff:
                case ItemTypeEnum.pdf:
                case ItemTypeEnum.doc:
                case ItemTypeEnum.docx:
                case ItemTypeEnum.xls:
                case ItemTypeEnum.xlsx:
                case ItemTypeEnum.rtf:
                case ItemTypeEnum.csv:
                case ItemTypeEnum.rar:
                case ItemTypeEnum.tar:
                case ItemTypeEnum.SevenZip:
                case ItemTypeEnum.zip:
                case ItemTypeEnum.docm:
                case ItemTypeEnum.xlsm:
                case ItemTypeEnum.pptx:
                case ItemTypeEnum.pptm:
                case ItemTypeEnum.ppt:
                case ItemTypeEnum.pps:
                case ItemTypeEnum.ppsm:
                case ItemTypeEnum.odt:
                case ItemTypeEnum.ods:
                case ItemTypeEnum.odp:                
                case ItemTypeEnum.dat:
                case ItemTypeEnum.xps:
                    return DTSCategoryEnum.Kanzleimitteilung;
                default:
                    return DTSCategoryEnum.Sonstige;
            }


        }

        /// <summary>
        /// Gibt den Datetityp passend zum DTS dateityp zurück.
        /// </summary>
        /// <param name="typ"></param>
        /// <returns></returns>
        public string GetFileTypFromItemTyp(ItemTypeEnum typ)
        {
            // Only images and pdf get a specific MIME type. Office, archive, text and accounting
            // types all fall back to the generic binary type.
            switch (typ)
            {
                case ItemTypeEnum.bmp:
                    return "image/bmp";
                case ItemTypeEnum.gif:
                    return "image/gif";
                case ItemTypeEnum.jpg:
                    return "image/jpeg";
                case ItemTypeEnum.pdf:
                    return "application/pdf";
                case ItemTypeEnum.png:
                    return "image/png";
                case ItemTypeEnum.tif:
                    return "image/tiff";
                case ItemTypeEnum.tiff:
                    return "image/tiff";
                default:
                    return "application/octet-stream";
            }
        }
        #endregion

        #region properties

        /// <summary>
        /// Gibt den Upload Verzeichnis zurück
        /// </summary>
        public string UploadDir
        {
            get { return Path.Combine(DTSDir, dtsuploaddir); }
        }

        /// <summary>
        /// Gibt den Download Pfad zurück.
        /// </summary>
        public string DownloadDir
        {
            get { return Path.Combine(DTSDir, dtsdownloaddir); }
        }

        /// <summary>
        /// Gibt das DTS verzeichnis zurück.
        /// </summary>
        public string DTSDir
        {
            // Every path property depends on this one. With WorkingDir still null, Path.Combine
            // throws ArgumentNullException.
            get { return Path.Combine(_workingdir, dtsdir); }
        }

        /// <summary>
        /// Das Arbeitverzeichnis
        /// </summary>
        public string WorkingDir
        {
            get
            {
                return _workingdir;
            }
            set
            {
                // No validation happens here. The value is used as given by every path built
                // afterwards, since each path property recomputes from it on every read.
                _workingdir = value;
            }
        }

        public string ArchivDir
        {
            // Sits beside upload and download, as "C:\work\dts\archiv" for WorkingDir "C:\work".
            get { return Path.Combine(DTSDir, archivdir); }
        }
        #endregion
    }
}
