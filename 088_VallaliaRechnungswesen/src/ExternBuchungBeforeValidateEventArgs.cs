using System;
using System.Collections.Generic;
using Vallalia.AuthLib;
using Vallalia.BusinessObjects.Buchhaltung;
using Vallalia.Rechnungswesen.Lib;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// EventArgs für das BeforeValidate-Events
    /// </summary>
    public sealed class ExternBuchungBeforeValidateEventArgs : EventArgs
    {
        /// <summary>
        /// Initialisiert eine neue Instanz der ExternBuchungBeforeValidateEventArgs-Klasse
        /// </summary>
        /// <param name="buchungen">Die Buchungen.</param>
        /// <param name="usedKonten">Die benutzten Konten.</param>
        /// <param name="buchungsfehler">Mögliche Fehler beim prüfen der Buchungen.</param>
        public ExternBuchungBeforeValidateEventArgs(Dictionary<ExternBuchungArgs, List<ExternBuchung>> buchungen, Dictionary<long, Konto> usedKonten,
                                                    Dictionary<ExternBuchungArgs, List<string>> buchungsfehler)
        {
            // No null checks here, unlike the finished event args; any of the three dictionaries
            // may arrive as null and handlers must allow for that.
            Buchungen = buchungen;
            // UsedKonten is keyed by a long; handlers look accounts up by that key rather than by
            // position.
            UsedKonten = usedKonten;
            // The caller's error map is stored by reference, so errors a handler adds here are
            // visible to the caller after the event returns.
            Buchungsfehler = buchungsfehler;
        }

        /// <summary>
        /// Gibt die Buchungen zurück.
        /// </summary>
        public Dictionary<ExternBuchungArgs, List<ExternBuchung>> Buchungen { get; }

        /// <summary>
        /// Gibt die Konten zurück.
        /// </summary>
        public Dictionary<long, Konto> UsedKonten { get; }

        /// <summary>
        /// Verwaltet nach ExternBuchungArgs gruppierte Fehler aus der Buchungsprüfung.
        /// </summary>
        public Dictionary<ExternBuchungArgs, List<string>> Buchungsfehler { get; }

        /// <summary>
        /// Gibt an ob die UstID / StID überprüft werden soll.
        /// </summary>
        /// <value>true wenn ja, andernfalls false.</value>
        public bool CheckUStIdSts { get; set; }
    }
}
