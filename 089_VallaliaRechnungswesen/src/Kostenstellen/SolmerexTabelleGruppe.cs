using System;

using Vallalia.Data;

namespace Vallalia.Rechnungswesen.Kostenstellen
{
    /// <summary>
    /// Stellt eine Kostenstellengruppe für das Suchfenster dar.
    /// </summary>
    [Serializable]
    public class SolmerexTabelleGruppe : KostenstellenTabelleGruppe, ISearchResult
    {
        #region Konstruktor

        /// <summary>
        /// Initialisiert eine neue Instanz der SolmerexTabelleGruppe Klasse.
        /// </summary>
        public SolmerexTabelleGruppe()
        {
        }

        #endregion

        #region Propertys

        /// <summary>
        /// Holt oder setzt die Anzahl, wie oft das Element in Benutzung ist.
        /// </summary>
        public int? AnzahlVerwendung { get; set; }

        /// <summary>
        /// Holt die Nummer die auf der Oberfläche angezeigt wird.
        /// </summary>
        public string Number { get { return Nummer.ToString(); } }

        /// <summary>
        /// Holt den Namen der auf der Oberfläche angezeigt wird.
        /// </summary>
        public string Name { get { return Bezeichnung; } }

        #endregion
    }
}
