using static Vallalia.Rechnungswesen.GliederungCalculator;
using System;
using System.Collections.Generic;

namespace Vallalia.Bilanz.Auswertung2.Afa
{
    /// <summary>
    /// Die Struktur der Anlagennachweiserstellung ist analog zur in der D.NET existierenden 
    /// Bilanzauswertung, die für die Ausgabe von Bilanzen und GuVs benutzt wird. Dadurch 
    /// ist auch der Funktionsaufruf des C1-Reporting-Dienstes annähernd gleich. Besonderheiten
    /// der des Anlagennachweises sind unter anderem die Möglichkeit, einer AfA-Position 
    /// mehrere Kontenrahmenbereiche (= Bilanzbereiche) zuzuordnen sowie die Hervorhebung von
    /// Berichtswichtigungen zu treffen.
    /// </summary>
    internal class AfaAuswertung
    {
        /// <summary>
        /// Referenz auf die Stammliste der AfaAuswertungPositionen.
        /// </summary>
        private readonly List<AfaAuswertungPosition> afaAuswertungPositionen;
        /// <summary>
        /// Default value until the Stichtag is set internally.
        /// </summary>
        private DateTime stichtag = new DateTime();
        private List<CalcZeitraum> zeitraeume;
        private readonly AuswertungsEinstellungen einstellungen;
        private int offset;
        private AuswertungPositionStyle defaultStyle;

        /// <summary>
        /// Initialisiert ein neues Objekt vom Typ <see cref="AfaAuswertung"/>.
        /// </summary>
        public AfaAuswertung(AuswertungsEinstellungen einstellungen)
        {
            this.einstellungen = einstellungen;
            this.afaAuswertungPositionen = new List<AfaAuswertungPosition>();
        }

        /// <summary>
        /// Gibt die Stammliste der AfaAuswertungPositionen zurück. Änderungen an der Liste wirken 
        /// sich dabei auf alle AfaAuswertungPositionen in den Kindlisten aus.
        /// </summary>
        public List<AfaAuswertungPosition> AfaAuswertungPositionen
        {
            get
            {
                return this.afaAuswertungPositionen;
            }
        }

        /// <summary>
        /// Gibt den Stichtag des Anlagennachweises Anhand des Bilanzstichtag ermittelt.
        /// </summary>
        public DateTime Stichtag
        {
            get
            {
                return this.stichtag;
            }
            internal set
            {
                this.stichtag = value;
            }
        }

        /// <summary>
        /// Gibt die Zeiträume für die der AfA-Auswertung erfolgt zurück.
        /// </summary>
        public List<CalcZeitraum> Zeitraeume
        {
            get
            {
                return this.zeitraeume;
            }
            internal set
            {
                this.zeitraeume = value;
            }
        }
        public AuswertungsEinstellungen Einstellungen
        {
            get
            {
                return einstellungen;
            }
        }

        /// <summary>
        /// Ändert den übergeordneneten AfaAuswertungPosition einer AfaAuswertungPosition in null,
        /// fügt diese einem neuen Verweis in der Stammliste der AfaAuswertungPositionen hinzu.
        /// </summary>
        /// <param name="pos">Die AfaAuswertungPosition die ergänzt werden soll.</param>
        public void AddAfaAuswertungPosition(AfaAuswertungPosition pos)
        {
            pos.Parent = null;
            this.afaAuswertungPositionen.Add(pos);
        }
        /// <summary>
        /// Fügt die AfaAuswertungPositionen des angegebenen Bereichs am Ende der Stammliste
        /// der AfaAuswertungPositionen hinzu.
        /// </summary>
        /// <param name="positionen">Der AfaAuswertungPositionen des angegebenen Bereichs.</param>
        public void AddAfaAuswertungPositionRange(IEnumerable<AfaAuswertungPosition> positionen)
        {
            foreach (AfaAuswertungPosition pos in positionen)
            {
                this.AddAfaAuswertungPosition(pos);
            }
        }

        /// <summary>
        /// Ändert den übergeordneneten AfaAuswertungPosition einer AfaAuswertungPosition in null,
        /// löscht diese aus der Stammliste der AfaAuswertungPositionen.
        /// </summary>
        /// <param name="pos">Die AfaAuswertungPosition die gelöscht werden soll.</param>
        public void RemoveAfaAuswertungPosition(AfaAuswertungPosition pos)
        {
            pos.Parent = null;
            if (this.afaAuswertungPositionen.Contains(pos))
            {
                this.afaAuswertungPositionen.Remove(pos);
            }
        }

        /// <summary>
        /// Gibt eine Liste zurück, welche alle AfaAuswertungPositionen unabhängig von der Position
        /// enthält. Die zurückgegebene Liste ist nicht mit der Stammliste verknüpft.
        /// </summary>
        /// <returns>Gibt eine Liste mit AfaAuswertungPositionen zurück,
        /// welche alle AfaAuswertungPositionen unabhängig von der Position enthält.</returns>

        public List<AfaAuswertungPosition> GetFlatList()
        {
            List<AfaAuswertungPosition> position = new List<AfaAuswertungPosition>();
            foreach (AfaAuswertungPosition pos in this.afaAuswertungPositionen)
            {
                position.Add(pos);
                position.AddRange(pos.GetFlatList());
            }
            return position;
        }
        internal int GetMaxWerteWidth(AuswertungsEinstellungen einstellungen)
        {
            int maxWidth = 0;
            foreach (var v in AfaAuswertungPositionen)
            {
                int width = v.GetMaxWerteWidth(einstellungen);
                if (width > maxWidth) { maxWidth = width; }
            }
            //additionals Space added for longest text!
            return maxWidth + 3;
        }

        internal int GetMaxNumWidth(AuswertungsEinstellungen einstellungen)
        {
            int maxWidth = 0;
            foreach (var v in AfaAuswertungPositionen)
            {
                int width = v.GetMaxNumWidth(einstellungen);
                if (width > maxWidth) { maxWidth = width; }
            }
            return maxWidth + 2;
        }

        internal CalcZeitraum GetAktuellZeitraum()
        {
            // Index 0 is the current period and index 1 the prior year; a missing one yields a
            // default CalcZeitraum. Zeitraeume must be set first.
            if (Zeitraeume.Count > 0)
            {
                return Zeitraeume[0];
            }
            else
            {
                return new CalcZeitraum();
            }
        }

        internal CalcZeitraum GetVorjahrZeitraum()
        {
            if (Zeitraeume.Count > 1)
            {
                return Zeitraeume[1];
            }
            else
            {
                return new CalcZeitraum();
            }
        }

        internal int GetMaxKontoNumWidth()
        {
            int maxWidth = 0;
            foreach (AfaAuswertungPosition pos in this.afaAuswertungPositionen)
            {
                int width = pos.GetMaxKontoNumWidth();
                if (width > maxWidth) { maxWidth = width; }
            }
            return maxWidth + 2;
        }

        public AuswertungPositionStyle DefaultStyle
        {
            get { return this.defaultStyle; }
            set
            {
                // The style is normalised to 10 pt and the difference is kept as Offset; for
                // example 12 pt gives an offset of 2 with a 10 pt base font. A fractional part is
                // truncated.
                this.offset = (int)(value.Size - 10.0F);
                this.defaultStyle = new AuswertungPositionStyle(value.FamilyName, 10.0F, value.FontStyle);
            }
        }

        public int Offset
        {
            get { return this.offset; }
        }
        internal int GetMaxLevel()
        {
            int maxLevel = 0;
            foreach (var v in afaAuswertungPositionen)
            {
                int level = v.GetMaxLevel(0);

                if (level > maxLevel) { maxLevel = level; }
            }
            return maxLevel;
        }
    }

}
