/*
 * Reads a semicolon-separated table from a fixed path under the given root into HandbuchID
 * entries. Columns 0 to 2 of each row hold the id, the line type and the description. From column
 * 3 on, the first line gives one Kontenplan number per column. In each later row, an "x" in such a
 * column marks that Kontenplan as valid for the entry.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Vallalia.Stamm.Gliederungen.UI
{
    internal class Handbuch
    {
        internal static string FileName(string vallaliaLw)
        {
            // For a root of C:\V this gives C:\V\winhmd\daten\kan\bwa_textids.csv.
            return Path.Combine(Path.Combine(Path.Combine(Path.Combine(vallaliaLw, "winhmd"), "daten"), "kan"), "bwa_textids.csv");
        }

        internal static List<HandbuchID> GetHandbuchTextIds(string vallaliaLw)
        {
            List<HandbuchID> ret = new List<HandbuchID>();

            string fileName = FileName(vallaliaLw);
            if (!File.Exists(fileName))
            {
                // The message names only the file, not the full path.
                throw new FileNotFoundException(string.Format(@"Handbuchdatei '{0}' nicht gefunden!", Path.GetFileName(fileName)));
            }

            int iRow = 0;
            // Maps a column index from the first line to the Kontenplan number in that column, so
            // later rows can look up their "x" marks by position.
            Dictionary<int, uint> validKontenPlaene = new Dictionary<int, uint>();
            using (StreamReader sr = new StreamReader(fileName, Encoding.Default))
            {
                string line;
                while ((line = sr.ReadLine()) != null)
                {
                    string[] lineParts = line.Split(';');
                    // Lines without a semicolon are skipped but still advance iRow.
                    if (lineParts.GetLength(0) > 1)
                    {
                        if (iRow == 0)
                        {
                            for (int i = 3; i < lineParts.GetLength(0); i++)
                            {
                                // uint.Parse throws a FormatException if a header cell from column
                                // 3 on is not a number, and that ends the whole read.
                                validKontenPlaene.Add(i, uint.Parse(lineParts[i].Trim()));
                            }
                        }
                        else
                        {
                            uint tmp;
                            // Rows whose first field is not an unsigned number, such as blank or
                            // comment rows, are skipped.
                            if (uint.TryParse(lineParts[0].Trim(), out tmp))
                            {
                                HandbuchID hi = new HandbuchID(tmp, lineParts[1].Trim(), lineParts[2]);
                                for (int i = 3; i < lineParts.GetLength(0); i++)
                                {
                                    // With the header "id;typ;text;100;200", the row
                                    // "5;S;Umsatz;x;" gives TextID 5 with Kontenplaene [100]. The
                                    // "x" match ignores case.
                                    if (string.Equals(lineParts[i].Trim(), "x", StringComparison.CurrentCultureIgnoreCase))
                                    {
                                        hi.ValidKontenplaene.Add(validKontenPlaene[i]);
                                    }
                                }
                                ret.Add(hi);
                            }
                        }
                    }
                    iRow++;
                }
            }

            return ret;
        }
    }
}
