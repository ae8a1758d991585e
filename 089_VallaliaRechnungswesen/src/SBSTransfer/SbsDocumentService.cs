/*
 * Reads a fixed-width bookings export into a list of SbsDocumentItemModel, one item per non-blank
 * line. ReadFile picks the record layout from the file name and gets the field table and expected
 * line length from GetExportInfos. It then passes each line to ReadLine, which cuts fields out by
 * their (position, length) pairs and converts them. Amounts and quantities are stored in
 * hundredths and divided by 100, and the document date is parsed as ddMMyy. A line of the wrong
 * length or an unparsable numeric field throws and ends the whole read, so the caller gets either
 * every line or none.
 */
using Vallalia.Common;
using Vallalia.Interfaces;
using Vallalia.BusinessObjects;
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

namespace Vallalia.Rechnungswesen.SBSTransfer
{
    public static class SbsDocumentService
    {
        /// <summary>
        /// UnKnow is only the starting value in ReadFile; GetExportInfos throws for it, so it must
        /// never reach the field lookup.
        /// </summary>
        private enum ExportVersion
        {
            UnKnow = 0,
            VersionA = 1,
            VersionC = 2,
        }

        /// <summary>
        /// Keys of the coordinate table; Version C has no entries for STORNO, STSG, OPNR, STSK,
        /// STSS, TEXT2, VZS or SKONTODM, so any of these read in ReadLine needs a ContainsKey check
        /// first, as TEXT2 has.
        /// </summary>
        private enum ExportFields
        {
            Unknow = 0, // muss auf 0 stehen!!!
            JAHR,
            MONAT,
            VZ,
            BETRAG,
            STORNO,
            STSG,
            GEGEN,
            DATUM,
            BELEG,
            OPNR,
            STSK,
            KONTO,
            STSS,
            TEXT1,
            TEXT2,
            VZS,
            SKONTODM,
            SOLMEREX, // Feldlänge 12 (bei C: 16) Kostenstelle
            KTR, // Feldlänge 12 (bei C: 16) Kostenträger
            BAB,
            VZM,
            MENGE,
            WAEHR,
            RESERVE,
        }

        /// <summary>
        /// Requires a non-empty path and a non-null encoding; when alternativeBelegNummer is
        /// non-null it replaces the document number on every item. Items come back in file order.
        /// </summary>
        public static List<SbsDocumentItemModel> ReadFile(string file, Encoding encoding, string alternativeBelegNummer)
        {
            if (string.IsNullOrEmpty(file))
                throw new ArgumentException("Keine Datei angebegeben.", nameof(file));

            if (encoding == null)
                throw new ArgumentNullException(nameof(encoding));

            var version = ExportVersion.UnKnow;

            // The version comes from the start of the file name, so the check only matches when
            // the file name begins with LWC or LOWC (any case). Every other name is read
            // as version A, and then every non-blank line must be 200 characters long.
            var fileName = Path.GetFileName(file);
            if ((fileName.Length >= 3 && string.Equals(fileName.Substring(0, 3), "LWC", StringComparison.OrdinalIgnoreCase)) ||
                (fileName.Length >= 4 && string.Equals(fileName.Substring(0, 4), "LOWC", StringComparison.OrdinalIgnoreCase)))
                version = ExportVersion.VersionC;
            else
                version = ExportVersion.VersionA;

            // Both outputs come from the one detected version, so the length check and the field
            // slicing always use the same layout.
            GetExportInfos(version, out var fieldCoordinates, out var lineLength);

            var list = new List<SbsDocumentItemModel>();

            using (var sr = new StreamReader(file, encoding))
            {
                // ReadLine returns null at end of stream, which fails the type pattern and ends
                // the loop; line breaks are already stripped from line.
                while (sr.ReadLine() is string line)
                {
                    // Blank or whitespace-only lines, such as a trailing empty line, are skipped
                    // before the length check and produce no item.
                    if (string.IsNullOrWhiteSpace(line))
                        continue;

                    // Length is counted in decoded characters, so a wrong encoding can change it
                    // and make a valid file fail here.
                    if (line.Length != lineLength)
                        throw new InvalidOperationException("Die Länge der Zeile passt nicht zur Formatdefinition");

                    list.Add(ReadLine(line, alternativeBelegNummer, fieldCoordinates));
                }
            }

            return list;
        }

        private static SbsDocumentItemModel ReadLine(string line, string alternativeBelegNummer, Dictionary<ExportFields, (int position, int length)> fieldCoordinates)
        {
            var item = new SbsDocumentItemModel();

            // long.Parse accepts surrounding spaces but throws FormatException on an all-blank or
            // non-numeric field, which aborts ReadFile.
            item.KontoNr = long.Parse(line.Substring(fieldCoordinates[ExportFields.KONTO].position, fieldCoordinates[ExportFields.KONTO].length));
            item.GegenKontoNr = long.Parse(line.Substring(fieldCoordinates[ExportFields.GEGEN].position, fieldCoordinates[ExportFields.GEGEN].length));
            // The field holds cents: "000012345" parses to 12345 and becomes 123.45.
            item.Betrag = decimal.Parse(line.Substring(fieldCoordinates[ExportFields.BETRAG].position, fieldCoordinates[ExportFields.BETRAG].length)) / 100;
            // Only the exact text "1" means Haben; "0", a blank or any other character gives Soll.
            item.SollHaben = line.Substring(fieldCoordinates[ExportFields.VZ].position, fieldCoordinates[ExportFields.VZ].length) == "1" ? SollHabenKennzeichen.Haben : SollHabenKennzeichen.Soll;
            // The file value is prefixed with a zero and kept untrimmed, so BELEG "1234567"
            // becomes "01234567".
            item.BelegNummer = alternativeBelegNummer != null ? alternativeBelegNummer : "0" + line.Substring(fieldCoordinates[ExportFields.BELEG].position, fieldCoordinates[ExportFields.BELEG].length);
            // Up to 16 digits in Version C, which still fits in a long.
            item.KostenStelleNr = long.Parse(line.Substring(fieldCoordinates[ExportFields.SOLMEREX].position, fieldCoordinates[ExportFields.SOLMEREX].length));
            item.KostenTraegerNr = long.Parse(line.Substring(fieldCoordinates[ExportFields.KTR].position, fieldCoordinates[ExportFields.KTR].length));
            item.Menge = decimal.Parse(line.Substring(fieldCoordinates[ExportFields.MENGE].position, fieldCoordinates[ExportFields.MENGE].length)) / 100;
            // An unparsable date does not throw; it yields DateTime.MinValue.
            item.BelegDatum = FormatBelegDatum(line.Substring(fieldCoordinates[ExportFields.DATUM].position, fieldCoordinates[ExportFields.DATUM].length));
            item.BuchungText = line.Substring(fieldCoordinates[ExportFields.TEXT1].position, fieldCoordinates[ExportFields.TEXT1].length).Trim();

            // Only the Version A layout defines TEXT2.
            if (fieldCoordinates.ContainsKey(ExportFields.TEXT2))
            {
                var text2 = line.Substring(fieldCoordinates[ExportFields.TEXT2].position, fieldCoordinates[ExportFields.TEXT2].length).Trim();

                // A blank second text is ignored; otherwise it is added to the first text after a
                // line break.
                if (!string.IsNullOrWhiteSpace(text2))
                    item.BuchungText = Strings.AppendText(item.BuchungText, Environment.NewLine) + text2;
            }

            var waehr = line.Substring(fieldCoordinates[ExportFields.WAEHR].position, fieldCoordinates[ExportFields.WAEHR].length);
            // A non-Euro line is still returned; it only gets a message in ErrorDefaultText for
            // later handling.
            if (waehr != "E")
                item.ErrorDefaultText = Strings.AppendText(item.ErrorDefaultText, Environment.NewLine) + "Datensatz ist nicht als Euro geschlüsselt.";

            return item;
        }

        /// <summary>
        /// The TryParseExact result is ignored, so "150321" gives 15 March 2021 while "000000" or
        /// blanks give DateTime.MinValue. A null provider means the current culture, whose calendar
        /// decides the century of the two-digit year.
        /// </summary>
        private static DateTime FormatBelegDatum(string unformattedDate)
        {
            DateTime result;
            DateTime.TryParseExact(unformattedDate, "ddMMyy", null, System.Globalization.DateTimeStyles.None, out result);
            return result;
        }


        /// <summary>
        /// Builds a new table on each call; position is the zero-based start index used with
        /// Substring.
        /// </summary>
        private static void GetExportInfos(ExportVersion version, out Dictionary<ExportFields, (int position, int length)> fieldCoordinates, out int lineLength)
        {
            switch (version)
            {
                case ExportVersion.VersionA:

                    lineLength = 200;

                    fieldCoordinates = new Dictionary<ExportFields, (int position, int length)>();
                    fieldCoordinates.Add(ExportFields.JAHR, (0, 2));
                    fieldCoordinates.Add(ExportFields.MONAT, (2, 2));
                    fieldCoordinates.Add(ExportFields.VZ, (4, 1));
                    fieldCoordinates.Add(ExportFields.BETRAG, (5, 9));
                    fieldCoordinates.Add(ExportFields.STORNO, (14, 1));
                    fieldCoordinates.Add(ExportFields.STSG, (15, 1));
                    fieldCoordinates.Add(ExportFields.GEGEN, (16, 9));
                    fieldCoordinates.Add(ExportFields.DATUM, (25, 6));
                    fieldCoordinates.Add(ExportFields.BELEG, (31, 7));
                    fieldCoordinates.Add(ExportFields.OPNR, (38, 7));
                    fieldCoordinates.Add(ExportFields.STSK, (45, 1));
                    fieldCoordinates.Add(ExportFields.KONTO, (46, 9));
                    fieldCoordinates.Add(ExportFields.STSS, (55, 1));
                    fieldCoordinates.Add(ExportFields.TEXT1, (56, 20));
                    fieldCoordinates.Add(ExportFields.TEXT2, (76, 20));
                    fieldCoordinates.Add(ExportFields.VZS, (96, 1));
                    fieldCoordinates.Add(ExportFields.SKONTODM, (97, 6));
                    fieldCoordinates.Add(ExportFields.SOLMEREX, (103, 12));
                    fieldCoordinates.Add(ExportFields.KTR, (115, 12));
                    fieldCoordinates.Add(ExportFields.BAB, (127, 3));
                    fieldCoordinates.Add(ExportFields.VZM, (130, 1));
                    fieldCoordinates.Add(ExportFields.MENGE, (131, 6));
                    fieldCoordinates.Add(ExportFields.WAEHR, (137, 1));
                    // RESERVE ends at 138 + 62 = 200, matching lineLength, so every Version A
                    // field lies inside a checked line.
                    fieldCoordinates.Add(ExportFields.RESERVE, (138, 62));
                    return;
                case ExportVersion.VersionC:

                    lineLength = 250;

                    fieldCoordinates = new Dictionary<ExportFields, (int position, int length)>();
                    fieldCoordinates.Add(ExportFields.JAHR, (0, 2));
                    fieldCoordinates.Add(ExportFields.MONAT, (2, 2));
                    fieldCoordinates.Add(ExportFields.VZ, (4, 1));
                    fieldCoordinates.Add(ExportFields.BETRAG, (5, 9));
                    fieldCoordinates.Add(ExportFields.GEGEN, (14, 9));
                    fieldCoordinates.Add(ExportFields.DATUM, (23, 6));
                    fieldCoordinates.Add(ExportFields.BELEG, (29, 7));
                    fieldCoordinates.Add(ExportFields.KONTO, (36, 9));
                    fieldCoordinates.Add(ExportFields.TEXT1, (45, 25));
                    fieldCoordinates.Add(ExportFields.SOLMEREX, (70, 16));
                    fieldCoordinates.Add(ExportFields.KTR, (86, 16));
                    fieldCoordinates.Add(ExportFields.BAB, (102, 9));
                    fieldCoordinates.Add(ExportFields.VZM, (111, 1));
                    fieldCoordinates.Add(ExportFields.MENGE, (112, 6));
                    fieldCoordinates.Add(ExportFields.WAEHR, (118, 1));
                    // Version C drops the storno, tax and second-text fields and widens SOLMEREX/KTR to
                    // 16. Its fields still end exactly at 250.
                    fieldCoordinates.Add(ExportFields.RESERVE, (119, 131));
                    return;

                // Reached only if a caller passes the initial value; ReadFile always sets A or C
                // first.
                case ExportVersion.UnKnow:
                    throw new ArgumentException("Keine Version angegeben.", nameof(version));
                default:
                    throw new ArgumentException($"Version {version} noch unbehandelt.", nameof(version));
            }
        }
    }
}
