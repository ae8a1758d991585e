using System;
using System.IO;

namespace Vallalia.Data.Properties
{
    /// <summary>
    /// Die eingebetteten Dateien des Connectors.
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// Eine leere Access-Datenbank, die <see cref="VallaliaDbUtils.CreateDatabase(string)"/> kopiert. Sie wird als
        /// eingebettete Ressource "EmptyMDB.mdb" erwartet.
        /// </summary>
        internal static byte[] EmptyMDB
        {
            get
            {
                using (Stream s = typeof(Resources).Assembly.GetManifestResourceStream("Vallalia.Data.Resources.EmptyMDB.mdb"))
                {
                    if (s == null)
                        throw new NotSupportedException("Die leere Access-Datenbank ist in dieser Ausgabe nicht enthalten; Datenbanken werden auf den Datenbankserver umgeleitet.");
                    var data = new byte[s.Length];
                    s.Read(data, 0, data.Length);
                    return data;
                }
            }
        }
    }
}
