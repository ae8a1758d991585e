using System;

namespace Vallalia.Rechnungswesen.Kostenstellen
{
    /// <summary>
    /// Stellt eine Kostenstelleninformation für die Datenbank dar.
    /// </summary>
    [Serializable]
    public class SolmerexTabelle : KostenstellenTabelle, ISolmerexBaseQuelleZiel
    {
        #region Konstruktor

        /// <summary>
        /// Initialisiert eine neue Instanz der SolmerexTabelle Klasse.
        /// </summary>
        public SolmerexTabelle()
        {
        }

        #endregion

        #region Propertys

        /// <summary>
        /// Holt oder setzt die Nummer des Zielkontos.
        /// </summary>
        public string DisplayZielKontoNr{ get; set; }

        /// <summary>
        /// Holt oder setzt die Nummer des Quellkontos.
        /// </summary>
        public string DisplayQuelleKontoNr{ get; set; }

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
    }
}
