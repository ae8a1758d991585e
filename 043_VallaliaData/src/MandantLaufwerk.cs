using System;
using System.IO;

namespace Vallalia.Data
{
    /// <summary>
    /// Ein Mandant mit seinem Laufwerks-Buchstaben.
    /// </summary>
    internal class MandantLaufwerk
    {
        private string homeDir;

        internal MandantLaufwerk(int nummer, string laufwerk)
        {
            if (nummer < 1)
                throw new ArgumentException("Ungültige Mandantennummer " + nummer.ToString(), "nummer");

            Nummer = nummer;
            // Only the first character is kept, so "D:" and "D" both give the drive letter "D";
            // null or empty leaves Laufwerk null.
            if (!string.IsNullOrEmpty(laufwerk))
                Laufwerk = laufwerk.Substring(0, 1);
        }

        /// <summary>
        /// Zugehörige Mandantennummer.
        /// </summary>
        public int Nummer { get; private set; }

        /// <summary>
        /// Zum Mandant gehöriger Laufwerks-Buchstabe.
        /// </summary>
        public string Laufwerk { get; private set; }

        /// <summary>
        /// Zeigt an, ob Laufwerk und Mandant ausgefüllt sind.
        /// </summary>
        public bool IsValid
        {
            get { return Nummer > 0 && !string.IsNullOrEmpty(Laufwerk); }
        }

        /// <summary>
        /// Home-Verzeichnis des Mandanten.
        /// </summary>
        public string HomeDir
        {
            get
            {
                if (homeDir == null)
                {
                    // The result is cached, and an empty string stands for no drive so that the
                    // null check still means "not computed yet".
                    if (string.IsNullOrEmpty(Laufwerk))
                        homeDir = string.Empty;
                    else
                        homeDir = Path.Combine(Path.GetPathRoot(Laufwerk + Path.VolumeSeparatorChar + Path.DirectorySeparatorChar), "daten\\" + this.Nummer.ToString("00000000"));
                }
                return homeDir;
            }
        }
    }
}
