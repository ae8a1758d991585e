using System;
using System.Diagnostics;
using System.IO;
using Vallalia.IO;
using Path = System.IO.Path;

namespace Vallalia.Data
{
    /// <summary>
    /// Ein Vorgangsbereich aus der Tabelle VorgangsBereiche der zentralen Datenbank: sein zentrales Laufwerk und
    /// das Zugriffslaufwerk, auf dem seine Vorgangsdatenbanken liegen.
    /// </summary>
    [DebuggerDisplay("{Nummer} {Name} {Laufwerk}")]
    public class Vorgangsbereich
    {
        private string zentralesLaufwerk;
        private string laufwerk;

        internal Vorgangsbereich(int nummer, string name, string zentralesLaufwerk, string laufwerk)
        {
            if (nummer < 1)
                throw new ArgumentException("Ungültige Bereichsnummer " + nummer, nameof(nummer));
            Nummer = nummer;
            Name = name;
            this.zentralesLaufwerk = zentralesLaufwerk;
            this.laufwerk = laufwerk;
        }

        /// <summary>
        /// Die Bereichsnummer.
        /// </summary>
        public int Nummer { get; private set; }

        /// <summary>
        /// Die Bezeichnung des Bereichs.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Das zentrale Laufwerk des Bereichs (z. B. "W:\"), oder null.
        /// </summary>
        public string ZentralesLaufwerk
        {
            get { return zentralesLaufwerk; }
        }

        /// <summary>
        /// Das Zugriffslaufwerk des Bereichs (z. B. "K:\"), oder null.
        /// </summary>
        public string Laufwerk
        {
            get { return laufwerk; }
        }

        /// <summary>
        /// Zeigt an, ob ein Zugriffslaufwerk hinterlegt ist.
        /// </summary>
        public bool Complete
        {
            get { return !string.IsNullOrEmpty(laufwerk) && !string.IsNullOrEmpty(zentralesLaufwerk); }
        }

        /// <summary>
        /// Zeigt an, ob das Verzeichnis der Vorgangsdatenbanken erreichbar ist.
        /// </summary>
        public bool Available
        {
            get { return Complete && Directory.Exists(Bereichspfad); }
        }

        /// <summary>
        /// Das Verzeichnis der zentralen Datenbanken des Bereichs (winhmd\daten\vallalia auf dem zentralen Laufwerk).
        /// </summary>
        public string ZentralerPfad
        {
            get { return string.IsNullOrEmpty(zentralesLaufwerk) ? null : Path.Combine(zentralesLaufwerk, "winhmd", "daten", "vallalia"); }
        }

        /// <summary>
        /// Das Verzeichnis der Vorgangsdatenbanken (winhmd\daten\vorgang auf dem Zugriffslaufwerk).
        /// </summary>
        public string Bereichspfad
        {
            get { return string.IsNullOrEmpty(laufwerk) ? null : Path.Combine(laufwerk, "winhmd", "daten", "vorgang"); }
        }

        /// <summary>
        /// Die Laufwerkszuordnung, mit der die Laufwerke aufgelöst wurden, oder null.
        /// </summary>
        public DriveMappingCollection Mappings { get; private set; }

        /// <summary>
        /// Ersetzt die Laufwerksbuchstaben durch die Pfade, die ihnen in <paramref name="mappings"/> zugeordnet sind.
        /// </summary>
        public void ResolveDrives(DriveMappingCollection mappings)
        {
            Mappings = mappings ?? throw new ArgumentNullException(nameof(mappings));
            zentralesLaufwerk = Resolve(mappings, zentralesLaufwerk);
            laufwerk = Resolve(mappings, laufwerk);
        }

        private static string Resolve(DriveMappingCollection mappings, string drive)
        {
            if (string.IsNullOrEmpty(drive) || !char.IsLetter(drive[0]))
                return drive;
            string resolved = mappings.GetResolvedPath(char.ToUpperInvariant(drive[0]), out string unc);
            return !string.IsNullOrEmpty(resolved) ? resolved : (unc ?? drive);
        }
    }
}
