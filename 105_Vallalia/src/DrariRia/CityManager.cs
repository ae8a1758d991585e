/*
 * Reads one country's tab-separated postal code file from the PLZ subfolder of the given directory
 * and groups place names by postal code, with keys compared case-insensitively. If the file is
 * missing or unreadable, it logs a trace warning and returns an empty dictionary instead of
 * throwing.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Vallalia.IO;
using Path = System.IO.Path;

namespace DrariRia
{
   public static class CityManager
   {
      public static Dictionary<string, List<string>> LoadCities(string winhmdDaten, string isoCode2)
      {
         if(string.IsNullOrEmpty(isoCode2))
         {
            throw new ArgumentException("Kein Ländercode angegeben.", nameof(isoCode2));
         }

         var cities = new Dictionary<string, List<string>>(StringComparer.OrdinalIgnoreCase);
         string file = Path.Combine(Path.Combine(winhmdDaten, "PLZ"), isoCode2 + ".txt");

         if (!System.IO.File.Exists(file) || !Vallalia.IO.Path.CheckReadAccess(file))
         {
            Trace.TraceWarning("Die Datei {0} für das Land {1} wurde nicht gefunden oder kann nicht gelesen werden.", file, isoCode2);
            return cities;
         }

         string line;
         // For "FR" in any letter case, each postal code is cut to its first five characters
         // before grouping, so a value such as "75001 CEDEX" is stored under "75001".
         bool fixPLZ = StringComparer.OrdinalIgnoreCase.Equals(isoCode2, "FR");

         using(var reader = System.IO.File.OpenText(file))
         {
            while((line = reader.ReadLine()) is not null)
            {
               string[] split = line.Split('\t');

               // Lines with fewer than three tab-separated columns are skipped without notice, and
               // any columns after the third are ignored.
               if(split.Length >= 3) // 0 = Land, 1 = PLZ, 2 = Ort
               {
                  string plz = split[1];
                  string ort = split[2];

                  if (fixPLZ)
                  {
                     plz = plz.Substring(0, 5);
                  }

                  // A postal code that appears again adds its place to the existing list, so one
                  // code can map to several places and repeated names are kept.
                  if(cities.TryGetValue(plz, out List<string> orte))
                  {
                     orte.Add(ort);
                  }
                  else
                  {
                     cities.Add(plz, [ort]);
                  }
               }
            }
         }

         return cities;
      }
   }
}
