/*
 * Looks up the city names for a postal code in a country. The first request for a country reads a
 * tab-separated file named after Land.Kennung under laufwerk and the PLZ data folder, and the
 * result is kept for the process lifetime keyed by Land.ISOCode2.
 */
using System;
using System.Collections.Generic;
using System.IO;
using DrariRia;

namespace vallalia.workflow3online.Models
{
    [Obsolete]
    internal static class PlzManager
    {
        private const string DatenFolderPath = @"WINHMD\DATEN\PLZ";

        private static Dictionary<string, Dictionary<string, List<string>>> _plzCache;

        public static List<string> GetCities(string laufwerk, Land land, string plz)
        {
            if (land == null)
            {
                return null;
            }

            if (_plzCache == null)
            {
                _plzCache = new Dictionary<string, Dictionary<string, List<string>>>();
            }

            // A missing file still caches an empty map, so the file is not looked for again and
            // every code for that country returns null.
            if (!_plzCache.TryGetValue(land.ISOCode2, out var item))
            {
                item = new Dictionary<string, List<string>>();
                var path = Path.Combine(Path.Combine(laufwerk, DatenFolderPath), land.Kennung + ".txt");
                if (File.Exists(path))
                {
                    foreach (string line in File.ReadAllLines(path))
                    {
                        var l = line.Split('\t');
                        // Column 1 holds the postal code and column 2 the city; shorter lines are
                        // skipped, and several cities for one code collect in file order.
                        if (l.Length >= 3)
                        {
                            var p = l[1];
                            var g = l[2];
                            if (land.ISOCode2 == "FR")
                            {
                                // French codes keep only their first five characters, so "750010"
                                // files under "75001".
                                p = p.Substring(0, 5);
                            }

                            if (item.TryGetValue(p, out var list))
                            {
                                list.Add(g);
                            }
                            else
                            {
                                item.Add(p, new List<string> { g });
                            }
                        }
                    }
                }

                _plzCache.Add(land.ISOCode2, item);
            }

            // An unknown code returns null rather than an empty list.
            return !item.TryGetValue(plz, out var l1) ? null : l1;
        }
    }
}
