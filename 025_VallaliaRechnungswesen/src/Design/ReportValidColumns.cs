using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reflection;

namespace Vallalia.Rechnungswesen.Design
{
    /// <summary>
    /// Die Spaltentypen der Auswertungsarten. Ein Spaltentyp, dessen Name mit dem Kürzel eines
    /// Fachgebiets beginnt (Afa, Solmerex, Opos, Rap, Hue), gehört zu den Auswertungen dieses
    /// Gebiets; alle übrigen Spaltentypen sind in jeder Auswertung erlaubt.
    /// </summary>
    internal static class ReportValidColumns
    {
        internal static readonly string[] Families = { "Afa", "Solmerex", "Opos", "Mahnzaehler", "FaelligkeitsdatumTage", "Rap", "Hue" };

        /// <summary>
        /// Alle gültigen Spaltentypen ohne Kürzel und die der angegebenen Gebiete, nach Nummer.
        /// </summary>
        internal static ReadOnlyCollection<ReportColumnType> Get(params string[] allowedFamilies)
        {
            List<ReportColumnType> result = new List<ReportColumnType>();
            foreach (FieldInfo field in typeof(ReportColumnType).GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (field.FieldType != typeof(ReportColumnType))
                {
                    continue;
                }
                ReportColumnType type = (ReportColumnType)field.GetValue(null);
                if (!type.IsValid || result.Contains(type))
                {
                    continue;
                }
                string family = Array.Find(Families, f => field.Name.StartsWith(f, StringComparison.Ordinal));
                if (family == null || Array.IndexOf(allowedFamilies, family) >= 0)
                {
                    result.Add(type);
                }
            }
            result.Sort((a, b) => a.Nummer.CompareTo(b.Nummer));
            return result.AsReadOnly();
        }

        /// <summary>Liest die Unterart und "in TEuro" aus den Separat-Einstellungen.</summary>
        internal static void Parse(string settings, out int subType, out bool inTEuro)
        {
            subType = 0;
            inTEuro = false;
            if (string.IsNullOrEmpty(settings))
            {
                return;
            }
            string[] parts = settings.Split(new string[] { ReportUtils.SmallIsolator }, StringSplitOptions.None);
            int.TryParse(parts[0], out subType);
            inTEuro = parts.Length > 1 && parts[1].Trim() == "1";
        }

        /// <summary>Erstellt die Separat-Einstellungen aus Unterart und "in TEuro".</summary>
        internal static string Create(int subType, bool inTEuro)
        {
            return subType + ReportUtils.SmallIsolator + (inTEuro ? "1" : "0");
        }
    }
}
