using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Vallalia;

namespace Vallalia.Rechnungswesen.DiFin
{
    /// <summary>
    /// Eine Routingtabelle ist eine Liste mit Routingeinträgen,
    /// welche zu einem Zeitpunkt gültig sind.
    /// </summary>
    [Serializable]
    public sealed class RoutingTable
    {

        /// <summary>
        /// Initialisiert eine neue Instanz mit Angabe welche Einträge die Routingtabelle enthält.
        /// </summary>
        /// <param name="isTest">Gibt an ob die Routingtabelle für eine Test- oder Produktionsbetrieb ist.</param>
        /// <param name="entities">Einträge der Liste.</param>
        public RoutingTable(bool isTest, IEnumerable<RoutingEntity> entities)
        {
            if (entities == null)
                throw new ArgumentNullException("entities");

            // The entries are copied into a new list, so later changes to the passed sequence do
            // not affect this table, and callers cannot change the table through Entities.
            IsTest = isTest;
            Entities = new System.Collections.ObjectModel.ReadOnlyCollection<RoutingEntity>(entities.ToList());
        }

        /// <summary>
        /// Gibt an ob die Routingtabelle für einen Test- oder Produktionsversand ist.
        /// </summary>
        public bool IsTest { get; }


        /// <summary>
        /// Einträge in der Routingtabelle.
        /// </summary>
        public System.Collections.ObjectModel.ReadOnlyCollection<RoutingEntity> Entities { get; }

        /// <summary>
        /// Sucht einen Eintrag anhand der BLZ und BIC. 
        /// Wird dabei kein Eintrag gefunden, wird nur über die BLZ gesucht.
        /// </summary>
        /// <param name="bankBLZ">Bankleitzahl</param>
        /// <param name="bankBIC">Biccode</param>
        /// <returns>Eintrag der die Bankdaten enthält, wenn kein Eintrag gefunden wurde, ist der Rückgabewert null.</returns>
        public RoutingEntity SearchBank(string bankBLZ, string bankBIC)
        {
            // A matching BIC is preferred. If no entry has both values, the first entry with the
            // same BLZ is used, so a missing or differing BIC still finds the bank. Returns null
            // if neither search matches.
            return
                Entities.FirstOrDefault(x => x.BLZ == bankBLZ && x.BIC == bankBIC)
                ?? Entities.FirstOrDefault(x => x.BLZ == bankBLZ);
        }
    }

}
