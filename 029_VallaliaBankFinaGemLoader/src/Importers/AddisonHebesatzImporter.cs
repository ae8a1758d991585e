/*
 * Reads a headerless CSV of municipalities and their yearly trade-tax rates into two in-memory
 * maps keyed by municipality number, then merges them into dictionaries owned by the caller.
 * ReadImportFile must run first, and it can run several times to layer files. Each run fills
 * _gemeinden with address data and _hebesaetze with rates per year. AddMissingHebesaetze then adds
 * unknown municipalities, fills blank address fields of known ones, and inserts or overwrites the
 * Gewerbe rates. GetBundesLand derives the two-digit BundeslandNr from the raw number text and the
 * postal code.
 */
using System;
using System.Collections.Generic;
using System.IO;

using Vallalia.Common.OsTools.Io;

namespace Vallalia.BankFinaGem.Loader.Importers
{
    public sealed class AddisonHebesatzImporter
    {
        /// <summary>
        /// Rates read per municipality number: the inner key is the calendar year and the value is
        /// the rate (1 to 999). The map survives across ReadImportFile calls when overwriting is
        /// allowed.
        /// </summary>
        private readonly IDictionary<long , IDictionary<int , int>> _hebesaetze = new Dictionary<long , IDictionary<int , int>>();
        /// <summary>
        /// Address data per municipality number, taken from the first row seen for that number. It
        /// is never cleared, so it accumulates over every ReadImportFile call.
        /// </summary>
        private readonly IDictionary<long , GemeindeAdresse> _gemeinden = new Dictionary<long , GemeindeAdresse>();

        public AddisonHebesatzImporter()
        {
        }

        /// <summary>
        /// Stops at the first row that raises InvalidOperationException and returns false with that
        /// exception's message; rows read before it stay in the maps. Argument errors and
        /// NotSupportedException from GetBundesLand are not caught and propagate to the caller.
        /// With allowOverwrite false the rate map starts empty and a repeated number is an error.
        /// With allowOverwrite true, later rows and files replace rates year by year.
        /// </summary>
        public bool ReadImportFile(string importPath, bool allowOverwrite, out string message)
        {
            if (importPath == null)
            {
                throw new ArgumentNullException("importPath");
            }
            if (!File.Exists(importPath))
            {
                throw new ArgumentException("Keine gültige Datei ausgewählt: " + importPath);
            }

            // Only the rate map is reset; _gemeinden keeps its earlier entries.
            if (!allowOverwrite)
            {
                _hebesaetze.Clear ();
            }

            var csvReader = new CsvReader(importPath);
            csvReader.HasHeader = false;
            csvReader.ReadStrict = true;

            int row = 0;
            foreach (var rowValues in csvReader.GetContent())
            {
                // Only the first row is checked for at least 38 columns; the rate loop below reads
                // from column 18 onward.
                if (++row == 1 && (rowValues.Length < 38))
                {
                    throw new InvalidOperationException(string.Format("Ungültige Länge des ersten Datensatzes: {0}", rowValues.Length));
                }
                try
                {
                    if (string.IsNullOrWhiteSpace(rowValues [0]))
                    {
                        throw new InvalidOperationException(string.Format("Es muss eine Gemeindenummer angegeben sein. (Zeile {0})", row));
                    }
                    long ags;
                    // Accepts 7 to 10 digit numbers that fit an unsigned 32-bit value; a leading zero is lost in
                    // parsing, so GetBundesLand receives the raw text instead.
                    if (!long.TryParse (rowValues [0], out ags) || (ags < 1000000) || (ags >= 17000000000) || (ags > uint.MaxValue))
                    {
                        throw new InvalidOperationException(string.Format("Es muss eine gültige Gemeindenummer ({0}) angegeben sein. (Zeile {1})", rowValues [0], row));
                    }

                    System.Collections.Generic.IDictionary<int , int> hebesaetze;
                    // A number counts as already seen only if an earlier row gave it at least one
                    // valid rate, because rows without rates never reach _hebesaetze.
                    if (_hebesaetze.ContainsKey (ags))
                    {
                        if (!allowOverwrite)
                        {
                            throw new InvalidOperationException(string.Format("Die Gemeindenummer {0} ist bereits in der Auflistung enthalten. (Zeile {1})", ags, row));
                        }
                    }
                    else
                    {
                        // Column 1 is the name, column 7 the postal code and column 8 the place;
                        // GemeindeNamePLZ and OrtPLZ both receive the same postal code.
                        string gemeindeName = rowValues [1];
                        string plzUndOrt = rowValues [7];
                        string ort = rowValues [8];
                        // Restores leading zeros lost in a numeric export, e.g. "1067" becomes
                        // "01067"; longer or blank values stay as they are.
                        if (!string.IsNullOrWhiteSpace (plzUndOrt) && (plzUndOrt.Length < 5))
                        {
                            plzUndOrt = plzUndOrt.PadLeft (5 , '0');
                        }

                        // An earlier file may already have registered this number, in which case
                        // the address from that first file is kept.
                        if (!_gemeinden.ContainsKey (ags))
                        {
                            _gemeinden.Add (ags, new GemeindeAdresse
                            {
                                Ags = (uint)ags
                                , Bezeichnung = gemeindeName
                                , GemeindeNamePLZ = plzUndOrt
                                , OrtPLZ = plzUndOrt
                                , GemeindeOrt = ort
                                , BundeslandNr = GetBundesLand (rowValues [0] , plzUndOrt)
                                , GemeindeName = gemeindeName
                            });
                        }
                    }

                    hebesaetze = new Dictionary<int , int>();
                    // Column 18 + i holds the rate for year 2000 + i, e.g. column 20 gives year
                    // 2002. Blank, non-numeric, zero, negative and values of 1000 or more are
                    // skipped, so some years can be missing.
                    for (int i = 0; i<rowValues.Length - 18; i++)
                    {
                        var rowVal = rowValues [18 + i];
                        int hebesatz;
                        if (!string.IsNullOrWhiteSpace (rowVal) && int.TryParse (rowVal , out hebesatz) && ((hebesatz > 0) && (hebesatz < 1000)))
                        {
                            hebesaetze.Add (2000 + i , hebesatz);
                        }
                    }
                    if (hebesaetze.Count > 0)
                    {
                        System.Collections.Generic.IDictionary<int , int> addisonHebesaetze;
                        // A first entry stores the new year map as it is. Otherwise each year's
                        // rate replaces or extends the existing one, and years absent from this
                        // row stay untouched.
                        if (!_hebesaetze.TryGetValue (ags , out addisonHebesaetze))
                        {
                            _hebesaetze.Add (ags , hebesaetze);
                        }
                        else
                        {
                            foreach (var kvp in hebesaetze)
                            {
                                if (addisonHebesaetze.ContainsKey (kvp.Key))
                                {
                                    addisonHebesaetze [kvp.Key] = kvp.Value;
                                }
                                else
                                {
                                    addisonHebesaetze.Add (kvp);
                                }
                            }
                        }
                    }
                }
                catch (InvalidOperationException ex)
                {
                    message = ex.Message;
                    return false;
                }
            }

            message = null;
            return true;
        }

        private static string GetBundesLand(string ags, string gemPlz)
        {
            if (string.IsNullOrWhiteSpace(gemPlz))
            {
                return "00";
            }
            while (gemPlz.Length < 5)
            {
                gemPlz = "0" + gemPlz;
            }
            // When both the postal code and the number text start with zero, the input is rejected
            // before any rule is tried.
            if (gemPlz.StartsWith("0") && ags.StartsWith("0")) { throw new NotSupportedException("ungültige Parameter: " + ags + ", " + gemPlz + "!"); }
            if (gemPlz.StartsWith("5") && ags.StartsWith("7")) { return "07"; }
            if (gemPlz.StartsWith("6") && ags.StartsWith("7")) { return "07"; }
            if (gemPlz.StartsWith("7") && ags.StartsWith("7")) { return "07"; }
            if (gemPlz.StartsWith("7") && ags.StartsWith("8")) { return "08"; }
            if (gemPlz.StartsWith("1") && ags.StartsWith("3")) { return "03"; }
            if (gemPlz.StartsWith("2") && ags.StartsWith("3")) { return "03"; }
            if (gemPlz.StartsWith("2") && ags.StartsWith("03")) { return "03"; }
            if (gemPlz.StartsWith("3") && ags.StartsWith("3")) { return "03"; }
            if (gemPlz.StartsWith("4") && ags.StartsWith("3")) { return "03"; }
            if (gemPlz.StartsWith("2") && ags.StartsWith("4")) { return "04"; }
            if (gemPlz.StartsWith("3") && ags.StartsWith("5")) { return "05"; }
            if (gemPlz.StartsWith("4") && ags.StartsWith("5")) { return "05"; }
            if (gemPlz.StartsWith("5") && ags.StartsWith("5")) { return "05"; }
            if (gemPlz.StartsWith("3") && ags.StartsWith("6")) { return "06"; }
            if (gemPlz.StartsWith("5") && ags.StartsWith("6")) { return "06"; }
            if (gemPlz.StartsWith("6") && ags.StartsWith("6")) { return "06"; }
            if (gemPlz.StartsWith("6") && ags.StartsWith("8")) { return "08"; }
            if (gemPlz.StartsWith("8") && ags.StartsWith("8")) { return "08"; }
            if (gemPlz.StartsWith("9") && ags.StartsWith("8")) { return "08"; }
            if (gemPlz.StartsWith("6") && ags.StartsWith("9")) { return "09"; }
            if (gemPlz.StartsWith("8") && ags.StartsWith("9")) { return "09"; }
            if (gemPlz.StartsWith("9") && ags.StartsWith("9")) { return "09"; }
            if (gemPlz.StartsWith("6") && ags.StartsWith("10")) { return "10"; }
            if (gemPlz.StartsWith("2") && ags.StartsWith("13")) { return "13"; }
            if (gemPlz.StartsWith("2") && ags.StartsWith("1")) { return "01"; }
            if (gemPlz.StartsWith("2") && ags.StartsWith("01")) { return "01"; }
            if (gemPlz.StartsWith("2") && ags.StartsWith("2")) { return "02"; }
            if (gemPlz.StartsWith("2") && ags.StartsWith("02")) { return "02"; }
            if (gemPlz.StartsWith("0") && ags.StartsWith("12")) { return "12"; }
            if (gemPlz.StartsWith("1") && ags.StartsWith("12")) { return "12"; }
            if (gemPlz.StartsWith("1") && ags.StartsWith("13")) { return "13"; }
            if (gemPlz.StartsWith("3") && ags.StartsWith("15")) { return "15"; }
            if (gemPlz.StartsWith("0") && ags.StartsWith("14")) { return "14"; }
            if (gemPlz.StartsWith("0") && ags.StartsWith("15")) { return "15"; }
            if (gemPlz.StartsWith("1") && ags.StartsWith("15")) { return "15"; }
            if (gemPlz.StartsWith("9") && ags.StartsWith("16")) { return "16"; }
            if (gemPlz.StartsWith("0") && ags.StartsWith("16")) { return "16"; }
            if (gemPlz.StartsWith("3") && ags.StartsWith("16")) { return "16"; }
            if (gemPlz.StartsWith("1") && ags.StartsWith("11")) { return "11"; }
            throw new NotSupportedException("ungültige Parameter: " + ags + ", " + gemPlz + "!");
        }


        /// <summary>
        /// Merges what ReadImportFile collected into the caller's dictionaries, modifying them
        /// along with the GemeindeAdresse and GemeindeHebesatz objects they hold. Does nothing when
        /// no rates were read, even if addresses were.
        /// </summary>
        public void AddMissingHebesaetze(
            Dictionary<uint , GemeindeAdresse> gemeinden
            , Dictionary<uint , GemeindeHebesaetze> hebesaetze)
        {
            if (gemeinden == null)
            {
                throw new ArgumentNullException("gemeinden");
            }
            if (hebesaetze == null)
            {
                throw new ArgumentNullException("hebesaetze");
            }

            if (_hebesaetze.Count == 0)
            {
                return;
            }
            foreach (var kvp in _gemeinden)
            {
                // Addresses without a postal code are neither added nor used to fill gaps. A newly
                // added entry shares the GemeindeAdresse object held in _gemeinden.
                if (!string.IsNullOrEmpty(kvp.Value.GemeindeNamePLZ))
                {
                    GemeindeAdresse gemeindeAdresse;
                    if (!gemeinden.TryGetValue (kvp.Value.Ags , out gemeindeAdresse))
                    {
                        gemeinden.Add (kvp.Value.Ags , kvp.Value);
                    }
                    else
                    {
                        // Existing values are kept and only a blank name, OrtPLZ or GemeindeOrt is
                        // filled in. GemeindeNamePLZ and BundeslandNr of an existing entry are
                        // left alone.
                        if (string.IsNullOrWhiteSpace(gemeindeAdresse.GemeindeName))
                        {
                            gemeindeAdresse.GemeindeName = kvp.Value.GemeindeName;
                        }
                        if (string.IsNullOrWhiteSpace(gemeindeAdresse.OrtPLZ))
                        {
                            gemeindeAdresse.OrtPLZ = kvp.Value.OrtPLZ;
                        }
                        if (string.IsNullOrWhiteSpace(gemeindeAdresse.GemeindeOrt))
                        {
                            gemeindeAdresse.GemeindeOrt = kvp.Value.GemeindeOrt;
                        }
                    }
                }
            }
            foreach (var kvp in _hebesaetze)
            {
                // Gives every read number an empty rate container first, so the next loop, which
                // walks the caller's dictionary, also reaches numbers the caller did not have.
                if (!hebesaetze.ContainsKey ((uint)kvp.Key))
                {
                    hebesaetze.Add ((uint)kvp.Key , new GemeindeHebesaetze());
                }
            }
            foreach (var kvp in hebesaetze)
            {
                System.Collections.Generic.IDictionary<int , int> addisonHebesaetze;
                // The uint key is cast to long to look up the long-keyed map.
                if (_hebesaetze.TryGetValue ((long)kvp.Key , out addisonHebesaetze))
                {
                    foreach (var addison in addisonHebesaetze)
                    {
                        // Each year becomes a rate valid from 1 January of that year, e.g. key
                        // 2015 becomes 2015-01-01.
                        var hebesatz = new GemeindeHebesatz
                        {
                            Ags = kvp.Key
                            , GueltigAbSet = new DateTime (addison.Key , 1 , 1)
                            , HebesatzGewerbe = (uint)addison.Value
                        };
                        // ContainsSatz decides whether a matching entry is already present; if so,
                        // the stored entry from GetHebesatz is updated instead of adding a new
                        // one.
                        if (!kvp.Value.ContainsSatz (hebesatz))
                        {
                            kvp.Value.AddHebesatz (hebesatz);
                        }
                        else
                        {
                            var bzstHebesatz = kvp.Value.GetHebesatz (hebesatz);
                            if (bzstHebesatz == null)
                            {
                                throw new ApplicationException("Der Schlüssel sollte vorhanden sein!");
                            }

                            // A differing value is written to the console with the number, year,
                            // old rate and new rate, and is then overwritten by the read rate;
                            // equal values are left untouched.
                            if (bzstHebesatz.HebesatzGewerbe != hebesatz.HebesatzGewerbe)
                            {
                                //ags, jahr, gewerbe-Bund, gewerbe-addison bzw. bzst
                                System.Console.WriteLine(string.Format(
                                    "Hebesatz Gewerbe {0}, {1} - BZST: {2}, Addison: {3}"
                                    , hebesatz.Ags , hebesatz.GueltigAbGet.Year , bzstHebesatz.HebesatzGewerbe , hebesatz.HebesatzGewerbe
                                ));
                                bzstHebesatz.HebesatzGewerbe = hebesatz.HebesatzGewerbe;
                            }
                        }
                    }
                }
            }
        }
    }
}
