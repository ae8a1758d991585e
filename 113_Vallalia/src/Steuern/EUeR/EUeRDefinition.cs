using System;
using Vallalia.Data;
using Vallalia.Data.DAL;
using System.Data.OleDb;

namespace Vallalia.Steuern.EUeR
{
    /// <summary>
    /// Elster-Definition des EUeR-Betriebs
    /// </summary>
    public sealed class EUeRDefinition
    {
        /// <summary>
        /// ID für den Betrieb
        /// </summary>
        public int BetriebsID { get; set; }
        /// <summary>
        /// Spalte im Tabellenblatt EUeR
        /// </summary>
        public int ColEUeR { get; set; }
        /// <summary>
        /// Bezeichnung
        /// </summary>
        public String Bezeichnung { get; set; }
        /// <summary>
        /// Nummer des Mandanten in der Stammdatenbank
        /// </summary>
        [CLSCompliant(false)]
        public uint MandantNr { get; set; }
        /// <summary>
        /// Nummer des Fibu-Mandanten
        /// </summary>
        [CLSCompliant(false)]
        public uint FibuMandantNr { get; set; }
        /// <summary>
        /// Veranlagungsjahr
        /// </summary>
        [CLSCompliant(false)]
        public ushort Jahr { get; set; }
    }
}
