using System;

namespace Vallalia.BankFinaGem.Loader
{
    /// <summary>
    /// Common fields of municipality records. Ags is the key value used when rate records are
    /// stored.
    /// </summary>
    [Serializable]
    public class GemeindeBasis
    {
        /// <summary>
        /// Schlüssel mit maximaler Länge von 2 Zeichen für Länderangabe nach BfF-Code.
        /// </summary>
        private string land;

        /// <summary>
        /// Amtlicher Gemeindensschlüssel (AGS) - Primary Key
        /// </summary>
        private uint ags;

        private uint changedags;

        /// <summary>
        /// Bezeichnung der Gemeinde
        /// </summary>
        private string bezeichnung;
        /// <summary>
        /// in Hessen verwendet.
        /// </summary>
        private string reg12;

        /// <summary>
        /// Einwohner
        /// </summary>
        private string einwohner;

        /// <summary>
        /// Schlüssel mit maximaler Länge von 2 Zeichen für Länderangabe nach BfF-Code.
        /// </summary>
        public string Land
        {
            get { return land ?? string.Empty; }
            // Leading zeros are removed only while the value is longer than two characters. For
            // example, "003" becomes "03" and "0007" becomes "07", while "01" stays as it is.
            set
            {
                // Null becomes an empty string, so the length check in the loop never sees null.
                land = value?.Trim() ?? string.Empty;
                while (land.Length > 2)
                {
                    if (land.StartsWith("0"))
                        land = land.Substring(1);
                    else
                        break;
                }
            }
        }

        /// <summary>
        /// Amtlicher Gemeindensschlüssel (AGS) - Primary Key
        /// </summary>
        public uint Ags
        {
            get { return ags; }
            set { ags = value; }
        }

        /// <summary>
        /// changed AGS (used by BanFina)
        /// </summary>
        public uint ChangedAgs
        {
            get { return changedags; }
            set { changedags = value; }
        }

        /// <summary>
        /// Bezeichnung der Gemeinde
        /// </summary>
        public string Bezeichnung
        {
            get { return bezeichnung ?? string.Empty; }
            set { bezeichnung = value?.Trim(); }
        }

        /// <summary>
        /// in Hessen verwendet.
        /// </summary>
        public string Reg12
        {
            get { return reg12 ?? string.Empty; }
            set { reg12 = value?.Trim() ?? string.Empty; }
        }

        /// <summary>
        /// Einwohner in der Gemeinde
        /// </summary>
        public string Einwohner
        {
            get { return einwohner ?? string.Empty; }
            set { einwohner = value?.Trim() ?? string.Empty; }
        }


        /// <summary>
        /// Boolean, ob er aus der Excel-Datei tatsaechlich importiert wurde.
        /// </summary>
        [NonSerialized] private bool wurdeImportiert = false;

        /// <summary>
        /// Property, ob der Datensatz aus der Exceldatei tatsaechlich importiert wurde.
        /// </summary>
        public bool WurdeImportiert
        {
            get { return wurdeImportiert; }
            set { wurdeImportiert = value; }
        }
    }
}
