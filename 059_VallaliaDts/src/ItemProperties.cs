/*
 * Classifies files for a transfer area and builds its folder paths. A file's type is read from its
 * extension, or else sniffed from its content. The type is then mapped to a category and to a MIME
 * string. The class also decides whether that type may be stored in a given category, with
 * office-style types allowed only when the constructor flag permits. The folder paths hang off a
 * settable working directory: dts, then upload, download or archive beneath it, and then a
 * category folder. The typical order is GetItemTypFormFile, then GetCategoryFromItemTyp and
 * ItemAllowedINCategory, and finally GetCategoryUploadPath or GetCategoryDownloadPath. WorkingDir
 * must be set before any path member is read.
 */
#region

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Text;
using C1.C1Zip;
using Vallalia.Portal.Connection;
using ItemTypeEnum = Vallalia.Kanzlei.DTS.ItemTypeEnum;

#pragma warning disable CS1591

#endregion

namespace Vallalia.Dts
{
	internal class ItemProperties
	{
		/// <summary>
		/// Fixed folder segments. The path properties join them as WorkingDir\dts, and then upload,
		/// download or archiv below that.
		/// </summary>
		private const string dtsdir = "dts";
		private const string dtsuploaddir = "upload";
		private const string dtsdownloaddir = "download";
		private const string archivdir = "archiv";

		/// <summary>
		/// Read only by ItemAllowedINCategory, where it decides whether types in the
		/// IsOfficeDocumentTypes set are accepted in the categories that check it.
		/// </summary>
		private readonly bool officeDocsAllowed;
		private readonly string hauptmandantNr;

		readonly List<string> untermandanten;

		string _workingdir;

		 

		/// <summary>
		/// Fails fast on bad input. An empty hauptmandantNr also throws ArgumentNullException, not
		/// only a null one. The list is stored by reference, so later changes the caller makes to
		/// it are seen through this field.
		/// </summary>
		internal ItemProperties(string hauptmandantNr,List<string> untermandanten, bool officeDocsAllowed)
		{
			if (string.IsNullOrEmpty(hauptmandantNr))
				throw new ArgumentNullException(nameof(hauptmandantNr));
			if (untermandanten == null)
				throw new ArgumentNullException(nameof(untermandanten));

			this.hauptmandantNr = hauptmandantNr;
			this.untermandanten = untermandanten;
			this.officeDocsAllowed = officeDocsAllowed;
		}

		/// <summary>
		/// Maps a category to its folder name. The kontoauszug folder is spelled "kontoauszüge",
		/// with an umlaut, unlike the enum name. Unknown and any other value give an empty string,
		/// and Path.Combine then returns the bare upload or download directory.
		/// </summary>
		public string GetCategoryPath(DtsCategoryEnum Category)
		{
			switch (Category)
			{
				case DtsCategoryEnum.rechnungswesen:
					return "rechnungswesen";
				case DtsCategoryEnum.kontoauszug:
					return "kontoauszüge";
				case DtsCategoryEnum.dtaus:
					return "dtaus";
				case DtsCategoryEnum.import_files:
					return "import_files";
				case DtsCategoryEnum.steuerbescheide:
					return "steuerbescheide";
				case DtsCategoryEnum.kanzlei_doc:
					return "kanzlei_doc";
				case DtsCategoryEnum.lohngehalt:
					return "lohngehalt";

				default:
					return "";
			}
		}

		public string GetCategoryUploadPath(DtsCategoryEnum Category)
		{
			return Path.Combine(UploadDir, GetCategoryPath(Category));
		}

		public string GetCategoryDownloadPath(DtsCategoryEnum category)
		{
			return Path.Combine(DownloadDir, GetCategoryPath(category));
		}


        /// <summary>
        /// Calculate the resp. DtsCategory for the given <paramref name="typ"/>.
        /// </summary>
        /// <param name="typ">The item type to evaluate.</param>
        /// <returns>The resp. <see cref="DtsCategoryEnum"/>.</returns>
		public  DtsCategoryEnum GetCategoryFromItemTyp(ItemTypeEnum typ)
		{
		    // Only dtaus, import_files, kontoauszug, kanzlei_doc and unknown can come out of this
		    // switch. rechnungswesen, steuerbescheide and lohngehalt are never returned, even
		    // though they have folders. Types not listed here, such as mdb and Unknown, fall
		    // through to unknown.
		    switch (typ)
		    {
		        // DTAUS has no body and falls through to the xml case, so both map to dtaus.
		        case ItemTypeEnum.DTAUS:

		        // XML-Datei
		        case ItemTypeEnum.xml:
		            return DtsCategoryEnum.dtaus;

		        case ItemTypeEnum.FBASC:
		        case ItemTypeEnum.NESY:
		        case ItemTypeEnum.Steuerberaterexport:
		        case ItemTypeEnum.txt:
                    return DtsCategoryEnum.import_files;
		        
                case ItemTypeEnum.Kontoauszugsdateien:
		            return DtsCategoryEnum.kontoauszug;

		        case ItemTypeEnum.gif:
		        case ItemTypeEnum.jpg:
		        case ItemTypeEnum.bmp:
		        case ItemTypeEnum.png:
		        case ItemTypeEnum.tif:
		        case ItemTypeEnum.tiff:
		        case ItemTypeEnum.pdf:
		        case ItemTypeEnum.doc:
		        case ItemTypeEnum.xls:
		        case ItemTypeEnum.ppt:
		        case ItemTypeEnum.rtf:
		        case ItemTypeEnum.csv:
		        case ItemTypeEnum.rar:
		        case ItemTypeEnum.tar:
		        case ItemTypeEnum.SevenZip:
		        case ItemTypeEnum.zip:
		        case ItemTypeEnum.docx:
		        case ItemTypeEnum.docm:
		        case ItemTypeEnum.xlsm:
		        case ItemTypeEnum.xlsx:
		        case ItemTypeEnum.pptx:
		        case ItemTypeEnum.pps:
		        case ItemTypeEnum.ppsm:
		        case ItemTypeEnum.pptm:
		        case ItemTypeEnum.odt:
		        case ItemTypeEnum.ods:
		        case ItemTypeEnum.odp:
		        case ItemTypeEnum.dat:
		        case ItemTypeEnum.xps:
					return DtsCategoryEnum.kanzlei_doc;
		    }
		    return DtsCategoryEnum.unknown;
		}

        public string GetFileTypFromItemTyp(ItemTypeEnum typ)
        {
            // Only images and pdf get a specific MIME string. Both tif and tiff give "image/tiff".
            // Office, archive, text and the special import types all get
            // "application/octet-stream".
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
        
        public ItemTypeEnum GetItemTypFormFile(string file)
		{
			// Created up front, but its Length is only read in the content-sniffing branch. It
			// throws there if the file does not exist.
			FileInfo dateiInfo = new FileInfo(file);
			// Lowercased, so ".PDF" matches the pdf case. A known extension decides the type
			// without the content being opened. Only the last extension counts, so "a.tar.gz"
			// yields ".gz" and goes on to content sniffing.
			string extension = Path.GetExtension(file).ToLower();

		    switch (extension)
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
		        case ".xls":
		            return ItemTypeEnum.xls;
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
		        case ".docx":
		            return ItemTypeEnum.docx;
		        case ".docm":
		            return ItemTypeEnum.docm;
		        case ".xlsm":
		            return ItemTypeEnum.xlsm;
		        case ".xlsx":
		            return ItemTypeEnum.xlsx;
		        case ".pptx":
		            return ItemTypeEnum.pptx;
		        case ".pps":
		            return ItemTypeEnum.pps;
		        case ".ppsm":
		            return ItemTypeEnum.ppsm;
		        case ".pptm":
		            return ItemTypeEnum.pptm;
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
		            // Compares the extension as written, not the lowercased one. Files with
		            // exactly ".msg" skip the zip probe and go straight to text sniffing.
		            if (Path.GetExtension(file) != ".msg")
		            {
		                // Once a file is in zip format, the outcome is settled here and text
		                // sniffing never runs. The result is Steuerberaterexport only when the
		                // archive holds exactly one entry named rew.mdb, compared ignoring case.
		                // Any other zip, or any error while opening it (which is written to
		                // Trace), gives Unknown.
		                if (C1ZipFile.IsZipFile(file))
		                {
		                    try
		                    {
		                        using (var outlook = new C1ZipFile())
		                        {
		                            outlook.Open(file);
		                            if (outlook.Entries.Count == 1)
		                            {
		                                if (string.Equals("rew.mdb", outlook.Entries[0].FileName,
		                                    StringComparison.CurrentCultureIgnoreCase))
		                                    return ItemTypeEnum.Steuerberaterexport;
		                            }
		                        }
		                    }
		                    catch (Exception e)
		                    {
		                        Trace.TraceError(e.ToString());
		                        return ItemTypeEnum.Unknown;
		                    }

		                    return ItemTypeEnum.Unknown;
		                }
		            }

		            // Files of 1572864 bytes or more are not sniffed and end as Unknown.
		            if (dateiInfo.Length < 1572864)
		            {
		                string TxtDatei;

		                try
		                {
		                    // The whole file is read once with Encoding.Default, and any read
		                    // error gives Unknown. The checks below run in a fixed order, and the
		                    // first match wins.
		                    TxtDatei = File.ReadAllText(file, Encoding.Default);
		                }
		                catch
		                {
		                    return ItemTypeEnum.Unknown;
		                }

		                if (TxtDatei.StartsWith("0128A"))
		                {
		                    return ItemTypeEnum.DTAUS;
		                }

		                // Length above 79 ensures that index 79 exists. Example: an 80-character
		                // text with 'y' at index 64 or at index 79 is NESY. This check runs before
		                // the ":20:" test, so a file that matches both is NESY.
		                if (TxtDatei.Length > 79)
		                {
		                    if (TxtDatei.Substring(64, 1) == "y" || TxtDatei.Substring(79, 1) == "y")
		                    {
		                        return ItemTypeEnum.NESY;
		                    }
		                }

		                // One occurrence of ":20:" anywhere in the text is enough.
		                if (TxtDatei.Contains(":20:"))
		                {
		                    return ItemTypeEnum.Kontoauszugsdateien;
		                }

		                // Splits the whole text on ';', not line by line, so field 19 is counted
		                // across line breaks. With 20 or more pieces the decision is final: index
		                // 19, with quotes stripped, equal to S, D or K gives FBASC, and anything
		                // else gives Unknown. The fixed-width check below is then skipped.
		                string[] Zeilen = TxtDatei.Split(';');

		                if (Zeilen.Length > 19)
		                {
		                    // receive type character from field "art"
		                    var detail = Zeilen[19]?.Replace("\"", "");
		                    if (detail == "S" || detail == "D" || detail == "K")
		                    {
		                        return ItemTypeEnum.FBASC;
		                    }

		                    return ItemTypeEnum.Unknown;
		                }


		                // Fixed-width fallback: the file is read again as lines, and only a
		                // leading run of 345-character lines is counted. Example: five such lines
		                // followed by a shorter one stop the loop and give Unknown. A sixth
		                // consecutive 345-character line returns FBASC right away.
		                int Length345 = 0;

		                string[] Zeilen2 = File.ReadAllLines(file);

		                foreach (string t in Zeilen2)
		                {
		                    if (t.Length == 345)
		                    {
		                        Length345++;
		                        if (Length345 > 5)
		                        {
		                            return ItemTypeEnum.FBASC;
		                        }
		                    }
		                    else
		                    {
		                        break;
		                    }
		                }
		            }

		            return ItemTypeEnum.Unknown;
		    }
		}


		/// <summary>
		/// Returns true for office, archive, txt, csv, xml and dat types. Images, pdf, mdb and the
		/// special import types DTAUS, FBASC, NESY, Kontoauszugsdateien and Steuerberaterexport
		/// return false, so officeDocsAllowed never blocks them.
		/// </summary>
		internal bool IsOfficeDocumentTypes(ItemTypeEnum type)
		{
			switch (type)
			{
				case ItemTypeEnum.doc:
				case ItemTypeEnum.xls:
				case ItemTypeEnum.ppt:
				case ItemTypeEnum.rtf:
				case ItemTypeEnum.txt:
				case ItemTypeEnum.csv:
				case ItemTypeEnum.rar:
				case ItemTypeEnum.tar:
				case ItemTypeEnum.SevenZip:
				case ItemTypeEnum.zip:
				case ItemTypeEnum.xml:
				case ItemTypeEnum.docx:
				case ItemTypeEnum.docm:
				case ItemTypeEnum.xlsm:
				case ItemTypeEnum.xlsx:
				case ItemTypeEnum.pptx:
				case ItemTypeEnum.pps:
				case ItemTypeEnum.ppsm:
				case ItemTypeEnum.pptm:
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
        /// Determine if the given <paramref name="typ"/> is allowed for the <paramref name="cat"/>egory.
        /// </summary>
        /// <param name="typ">The <see cref="ItemTypeEnum"/> to evaluate.</param>
        /// <param name="cat">The <see cref="DtsCategoryEnum"/> to evaluate.</param>
        /// <returns>True if allowed.</returns>
		public bool ItemAllowedINCategory(ItemTypeEnum typ, DtsCategoryEnum cat)
		{
			// officeDocsAllowed is consulted only in the kanzlei_doc, steuerbescheide, lohngehalt
			// and unknown branches. In dtaus (xml), import_files (txt, csv, zip, dat) and
			// kontoauszug (txt), these types are accepted whatever the flag says.
			switch (cat)
			{
				case DtsCategoryEnum.dtaus:

					switch (typ)
					{
						case ItemTypeEnum.DTAUS:
						case ItemTypeEnum.xml:
							return true;
					}

					return false;

				case DtsCategoryEnum.import_files:

					switch (typ)
					{
						case ItemTypeEnum.DTAUS:
						case ItemTypeEnum.FBASC:
						case ItemTypeEnum.NESY:
						case ItemTypeEnum.Steuerberaterexport:
						case ItemTypeEnum.txt:
						case ItemTypeEnum.csv:
						case ItemTypeEnum.zip:
						case ItemTypeEnum.dat:
							return true;
					}
					return false;

				case DtsCategoryEnum.kontoauszug:

					switch (typ)
					{
						case ItemTypeEnum.Kontoauszugsdateien:
						case ItemTypeEnum.txt:
							return true;
					}

					return false;

				case DtsCategoryEnum.rechnungswesen:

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
					}

					return false;

				case DtsCategoryEnum.kanzlei_doc:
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
						case ItemTypeEnum.xls:
						case ItemTypeEnum.ppt:
						case ItemTypeEnum.rtf:
						case ItemTypeEnum.txt:
						case ItemTypeEnum.csv:
						case ItemTypeEnum.rar:
						case ItemTypeEnum.tar:
						case ItemTypeEnum.SevenZip:
						case ItemTypeEnum.zip:
						case ItemTypeEnum.xml:
						case ItemTypeEnum.docx:
						case ItemTypeEnum.docm:
						case ItemTypeEnum.xlsm:
						case ItemTypeEnum.xlsx:
						case ItemTypeEnum.pptx:
						case ItemTypeEnum.pps:
						case ItemTypeEnum.ppsm:
						case ItemTypeEnum.pptm:
						case ItemTypeEnum.odt:
						case ItemTypeEnum.ods:
						case ItemTypeEnum.odp:
						case ItemTypeEnum.dat:
						case ItemTypeEnum.xps:
							// Example: with officeDocsAllowed false, docx gives false, while png
							// fails IsOfficeDocumentTypes and so gives true.
							if (IsOfficeDocumentTypes(typ))
							{
								if (!officeDocsAllowed)
									return false;
							}
							return true;
					}

					return false;

			    case DtsCategoryEnum.steuerbescheide:
			    case DtsCategoryEnum.lohngehalt:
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

			            // Both types are in the office set, so the check always applies here. They
			            // are accepted only when officeDocsAllowed is true.
			            case ItemTypeEnum.xls:
			            case ItemTypeEnum.xlsx:                        
			                if (IsOfficeDocumentTypes(typ))
			                {
			                    if (!officeDocsAllowed)
			                        return false;
			                }
			                return true;
			        }
			        return false;

			    // txt, csv and zip return true before any office check, although they are office
			    // types. Every other listed type goes through the flag check. mdb and Unknown are
			    // not listed and give false.
			    case DtsCategoryEnum.unknown:
			        switch (typ)
			        {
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
			            case ItemTypeEnum.xls:
			            case ItemTypeEnum.ppt:
			            case ItemTypeEnum.rtf:
			            case ItemTypeEnum.rar:
			            case ItemTypeEnum.tar:
			            case ItemTypeEnum.SevenZip:
			            case ItemTypeEnum.xml:
			            case ItemTypeEnum.docx:
			            case ItemTypeEnum.docm:
			            case ItemTypeEnum.xlsm:
			            case ItemTypeEnum.xlsx:
			            case ItemTypeEnum.pptx:
			            case ItemTypeEnum.pps:
			            case ItemTypeEnum.ppsm:
			            case ItemTypeEnum.pptm:
			            case ItemTypeEnum.odt:
			            case ItemTypeEnum.ods:
			            case ItemTypeEnum.odp:
			            case ItemTypeEnum.dat:
			            case ItemTypeEnum.xps:
			                if (IsOfficeDocumentTypes(typ))
			                {
			                    if (!officeDocsAllowed)
			                        return false;
			                }
			                return true;
			        }
			        return false;
			}

		    // Reached for any category value that has no case above.
		    return false;
		}

	    /// <summary>
	    /// The path properties are recomputed on every read from _workingdir, so changing
	    /// WorkingDir moves all of them. If WorkingDir was never set, Path.Combine gets null and
	    /// throws ArgumentNullException.
	    /// </summary>
	    public string UploadDir => Path.Combine(DTSDir, dtsuploaddir);

	    public string DownloadDir => Path.Combine(DTSDir, dtsdownloaddir);

	    public string DTSDir => Path.Combine(_workingdir, dtsdir);

	    public string WorkingDir { get { return _workingdir; } set { _workingdir = value; } }

		/// <summary>
		/// The archive folder sits beside upload and download under the dts folder, and it has no
		/// category subfolders here.
		/// </summary>
		public string ArchivDir => Path.Combine(DTSDir, archivdir);
	}
}
#pragma warning restore CS1591
