using System.Collections.Generic;
using Vallalia.Stamm;

namespace Vallalia.Bilanz.Auswertung.Afa
{
    /// <summary>
    /// Anlagennachweis der ersten Auswertung (nicht im ersten Commit; aus seinen Aufrufern
    /// geschrieben): Einstellungen, Zeiträume und Schrift-Offset, die die AfA-Positionen beim
    /// Zeichnen lesen. Aufbau wie die Bilanzauswertung daneben.
    /// </summary>
    public class AfaAuswertung
    {
        private readonly AuswertungsEinstellungen einstellungen;
        private List<Zeitraum> zeitraeume = new List<Zeitraum>();
        private AuswertungPositionStyle defaultStyle;
        private int offset;

        public AfaAuswertung(AuswertungsEinstellungen einstellungen)
        {
            this.einstellungen = einstellungen;
        }

        public AuswertungsEinstellungen Einstellungen
        {
            get { return this.einstellungen; }
        }

        /// <summary>
        /// Die Zeiträume der Auswertung; der erste ist der aktuelle, der zweite das Vorjahr.
        /// </summary>
        public List<Zeitraum> Zeitraeume
        {
            get { return this.zeitraeume; }
            internal set { this.zeitraeume = value; }
        }

        /// <summary>
        /// Default-Stil; gespeichert wird er mit Größe 10, die Abweichung steht in <see cref="Offset"/>.
        /// </summary>
        public AuswertungPositionStyle DefaultStyle
        {
            get { return this.defaultStyle; }
            set
            {
                this.offset = (int)(value.Size - 10f);
                this.defaultStyle = new AuswertungPositionStyle(value.FamilyName, 10f, value.FontStyle);
            }
        }

        public int Offset
        {
            get { return this.offset; }
        }

        /// <summary>Der aktuelle Zeitraum (der erste), sonst null.</summary>
        internal Zeitraum GetAktuellZeitraum()
        {
            return this.zeitraeume.Count > 0 ? this.zeitraeume[0] : null;
        }

        /// <summary>Der Zeitraum des Vorjahres (der zweite), sonst null.</summary>
        internal Zeitraum GetVorjahrZeitraum()
        {
            return this.zeitraeume.Count > 1 ? this.zeitraeume[1] : null;
        }
    }
}
