/*
 * Reads an exported table file: the path must exist, end in .bmexz (case ignored) and be a zip
 * archive. The "Tacho Values" entry is parsed by TachoIO.ReadString, and an optional "PDF" entry
 * is copied as raw bytes, both into an ImportedTabelle. BMEXZFile separately parses the timestamp
 * encoded in an export file name and reports through IsValid whether the name fits that pattern.
 */
using C1.C1Zip;
using Vallalia.Beratung.Tacho.Import;
using System;
using System.IO;
using System.Text.RegularExpressions;


namespace Vallalia.Beratung.Tacho.Import
{
    [System.Diagnostics.DebuggerDisplay("{ExportDateTime} - {ExportFile}")]
    public struct BMEXZFile
    {
        private readonly DateTime exportDateTime;
        private readonly string exportFile;
        private readonly bool isValid;

        /// <summary>
        /// Accepts only a base name of "bm_" followed by exactly 14 digits, read as year, month,
        /// day, hour, minute and second, with nothing before or after; the directory and extension
        /// are dropped first. Any other name leaves ExportDateTime at DateTime.MinValue and IsValid
        /// false.
        /// </summary>
        public BMEXZFile(string exportFile)
        {
            this.exportFile = exportFile;
            string patternPrefix = @"bm_";
            string patternZiffer = @"(?'Jahr'[0-9]{4})";
            string patternMonat = @"(?'Monat'[0-9]{2})";
            string patternTag = @"(?'Tag'[0-9]{2})";
            string patternStunde = @"(?'Stunde'[0-9]{2})";
            string patternMinute = @"(?'Minute'[0-9]{2})";
            string patternSekunde = @"(?'Sekunde'[0-9]{2})";
            Match m = Regex.Match(Path.GetFileNameWithoutExtension(exportFile), @"^" + patternPrefix + patternZiffer + patternMonat + patternTag + patternStunde + patternMinute + patternSekunde + "$");
            // All six groups are mandatory in the pattern, so they succeed together exactly when
            // the whole match does.
            if (m.Groups["Jahr"].Success && m.Groups["Monat"].Success && m.Groups["Tag"].Success && m.Groups["Stunde"].Success && m.Groups["Minute"].Success && m.Groups["Sekunde"].Success)
            {
                // Digits that match but form no real date or time, such as month 13 or hour 25,
                // make this DateTime constructor throw ArgumentOutOfRangeException instead of
                // yielding IsValid false.
                exportDateTime = new DateTime(Convert.ToInt32(m.Groups["Jahr"].Value), Convert.ToInt32(m.Groups["Monat"].Value), Convert.ToInt32(m.Groups["Tag"].Value), Convert.ToInt32(m.Groups["Stunde"].Value), Convert.ToInt32(m.Groups["Minute"].Value), Convert.ToInt32(m.Groups["Sekunde"].Value));
                isValid = true;
            }
            else
            {
                exportDateTime = DateTime.MinValue;
                isValid = false;
            }
        }

        public DateTime ExportDateTime
        {
            get { return exportDateTime; }
        }

        public string ExportFile
        {
            get { return exportFile; }
        }

        public bool IsValid
        {
            get { return isValid; }
        }
    }

  internal static class Importer
  {
        #region Internal Felder
        internal const string ZipExt = ".bmexz";
        internal const string EntryValues = "Tacho Values";
        internal const string EntryPDF = "PDF";
        #endregion Internal Felder

        #region Oeffentliche Methoden 

        /// <summary>
        /// Checks run in a fixed order, so the first failure decides the exception: a missing file
        /// gives FileNotFoundException, and a wrong extension or a non-zip file gives
        /// ArgumentException.
        /// </summary>
        public static ImportedTabelle StartImport(string fileName)
        {
            ImportedTabelle tabelleValues = new ImportedTabelle();

            if (!File.Exists(fileName))
            {
                throw new FileNotFoundException("Exportierte BeratungsManager Tabelle konnte nicht importiert werden, Datei nicht gefunden.", fileName);
            }
            if (String.Compare(Path.GetExtension(fileName), ZipExt, true) != 0)
            {
                throw new System.ArgumentException("Die ausgewählte Datei ist keine exportierte BeratungsManager Datei.");
            }
            if (!C1ZipFile.IsZipFile(fileName))
                throw new System.ArgumentException("Exportierte Datei ist fehlerhaft."); 
            using (C1ZipFile fileEntries = new C1ZipFile())
            {
                fileEntries.Open(fileName);
                // The values entry is mandatory; without it the import fails even if a PDF entry
                // exists.
                if (fileEntries.Entries[EntryValues] == null)
                    throw new System.ArgumentException("Eintrittspunkt nicht gefunden, Exportdatei ist fehlerhaft");
                // Encrypted entries are skipped without error, so TachoWerte then keeps whatever
                // value the new ImportedTabelle starts with.
                if (!fileEntries.Entries[EntryValues].IsEncrypted)
                {
                    using (StreamReader sr = new StreamReader(fileEntries.Entries[EntryValues].OpenReader()))
                    {
                        tabelleValues.TachoWerte = TachoIO.ReadString(sr.ReadToEnd());
                    }
                }

                if (fileEntries.Entries[EntryPDF] != null)
                {
                    if (!fileEntries.Entries[EntryPDF].IsEncrypted)
                    {
                        using (BinaryReader sw = new BinaryReader(fileEntries.Entries[EntryPDF].OpenReader()))
                        {
                            // Requests the uncompressed size recorded for the entry as the byte
                            // count.
                            tabelleValues.PDF = sw.ReadBytes(fileEntries.Entries[EntryPDF].SizeUncompressed);
                        }
                    }
                } 
                return tabelleValues;
            }
        }


        #endregion
    }
}
