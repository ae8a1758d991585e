using System;
using Vallalia.Data;
using Vallalia.Data.DAL;

namespace Vallalia.Steuern.EUeR
{
    /// <summary>
    /// Daten eines Mandanten in der EUeR-Verwaltung
    /// </summary>
    public class EUeRMandant
    {
        /// <summary>
        /// Nummer des Mandanten in der Stammdatenbank
        /// </summary>
        [CLSCompliant(false)]
        public uint Nummer { get; set; }

        /// <summary>
        /// Bezeichnung
        /// </summary>
        public string Bezeichnung { get; set; }
    }
} // namespace Vallalia.Steuern.EUeR
