using System;

using Vallalia;

namespace Vallalia.Rechnungswesen.Kostenstellen
{
    /// <summary>
    /// Stellt eine Kostenstellenbuchung für die Datenbank dar.
    /// </summary>
    [Serializable]
    public class SolmerexBuchung : KostenstellenBuchung, ISolmerexBaseQuelleZiel
    {
        #region Konstruktor

        /// <summary>
        /// Initialisiert eine neue Instanz der SolmerexBuchung Klasse.
        /// </summary>
        public SolmerexBuchung()
            : base()
        {
        }

        #endregion

        #region Propertys

        /// <summary>
        /// Holt die Buchungsart in Kurzform.
        /// </summary>
        public string DisplayBuchungsartKurz
        {
            // Recomputed from Buchungsart on every read, so it never goes stale the way the
            // settable Display properties can.
            get { return GetBuchungsartKurz(Buchungsart); }
        }

        /// <summary>
        /// Holt oder setzt die Nummer des Zielkontos.
        /// </summary>
        public string DisplayZielKontoNr { get; set; }

        /// <summary>
        /// Holt oder setzt die Nummer des Quellkontos.
        /// </summary>
        public string DisplayQuelleKontoNr { get; set; }

        /// <summary>
        /// Holt oder setzt die Nummer der Zielkostenstelle.
        /// </summary>
        public string DisplayZielSolmeRexNr { get; set; }

        /// <summary>
        /// Holt oder setzt die Nummer der Quellkostenstelle.
        /// </summary>
        public string DisplayQuelleSolmeRexNr { get; set; }

        /// <summary>
        /// Holt oder setzt die Nummer des Zielkostenträgers.
        /// </summary>
        public string DisplayZielKTrNr { get; set; }

        /// <summary>
        /// Holt oder setzt die Nummer des Quellkostenträgers.
        /// </summary>
        public string DisplayQuelleKTrNr { get; set; }

        #endregion

        #region Methoden

        /// <summary>
        /// Holt die Buchungsart in Kurzform.
        /// </summary>
        /// <param name="art">Die Buchungsart, für die die Kurzform geholt wird.</param>
        public static string GetBuchungsartKurz(Vallalia.KostenstellenBuchungArt art)
        {
            // Each known kind maps to a single letter so a list column stays narrow.
            switch (art)
            {
                case KostenstellenBuchungArt.Verrechnung: return "V";
                case KostenstellenBuchungArt.Mittelumlage: return "M";
                case KostenstellenBuchungArt.TinT: return "T";
                case KostenstellenBuchungArt.Aufschlag: return "A";

                // Any value not listed, including a kind added to the enum later, shows as "!"
                // rather than throwing.
                default: return "!";
            }
        }

        #endregion
    }
}
