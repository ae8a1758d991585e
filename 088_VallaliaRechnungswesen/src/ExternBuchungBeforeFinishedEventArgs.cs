using System;
using System.Collections.Generic;
using Vallalia.AuthLib;
using Vallalia.BusinessObjects.Buchhaltung;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// EventArgs für das BeforeFinished-Event
    /// </summary>
    public sealed class ExternBuchungBeforeFinishedEventArgs : EventArgs
    {
        private ExternBuchungBeforeFinishedEventArgs()
        {
            // Both maps start empty so that whichever public constructor runs, the dictionary it
            // does not receive is never null; a handler can iterate Buchungen or Dokumente without
            // a null check.
            Buchungen = new Dictionary<ExternBuchungArgs, List<ExternBuchung>>();
            Dokumente = new Dictionary<ExternBuchungArgs, ExternTransferDokument>();
        }

        /// <summary>
        /// Initialisiert eine neue Instanz der ExternBuchungBeforeFinishedEventArgs-Klasse
        /// </summary>
        /// <param name="onlyCheck">true Prüfung durchgeführt, false Buchung durchführen.</param>
        /// <param name="buchungen">Die Buchungen.</param>
        /// <param name="buchungsfehler">Mögliche Fehler beim prüfen der Buchungen.</param>
        /// <exception cref="ArgumentNullException">If any required parameter is missing.</exception>
        public ExternBuchungBeforeFinishedEventArgs(bool onlyCheck, Dictionary<ExternBuchungArgs, List<ExternBuchung>> buchungen,
                                                    Dictionary<ExternBuchungArgs, List<string>> buchungsfehler)
            : this()
        {
            // OnlyCheck has no setter, so it is fixed for the lifetime of the event args.
            OnlyCheck = onlyCheck;
            // Replaces the empty dictionary set by the private constructor; the caller's instance
            // is kept by reference, so a handler that edits it changes the caller's data too.
            Buchungen = buchungen ?? throw new ArgumentNullException("buchungen");
            // Errors are keyed by the same ExternBuchungArgs as the postings or documents, so a
            // key may appear in one map and not the other.
            Buchungsfehler = buchungsfehler ?? throw new ArgumentNullException("buchungsfehler");
        }

        /// <summary>
        /// Initialisiert eine neue Instanz der ExternBuchungBeforeFinishedEventArgs-Klasse
        /// </summary>
        /// <param name="onlyCheck">true Prüfung durchgeführt, false Buchung durchführen.</param>
        /// <param name="dokumente">Die Dokumente.</param>
        /// <param name="buchungsfehler">Mögliche Fehler beim prüfen der Buchungen.</param>
        /// <exception cref="ArgumentNullException">If any required parameter is missing.</exception>
        public ExternBuchungBeforeFinishedEventArgs(bool onlyCheck, Dictionary<ExternBuchungArgs, ExternTransferDokument> dokumente,
                                                    Dictionary<ExternBuchungArgs, List<string>> buchungsfehler)
            : this()
        {
            OnlyCheck = onlyCheck;
            // Only Dokumente is taken from the caller here; Buchungen stays as the empty
            // dictionary from the private constructor.
            Dokumente = dokumente ?? throw new ArgumentNullException("dokumente");
            Buchungsfehler = buchungsfehler ?? throw new ArgumentNullException("buchungsfehler");
        }

        /// <summary>
        /// Gibt an ob die Buchung nur geprüft wird.
        /// </summary>
        /// <value>true wenn nur geprüft wird, andernfalls false.</value>
        public bool OnlyCheck { get; }

        /// <summary>
        /// Verwaltet nach ExternBuchungArgs gruppierte Buchungen.
        /// </summary>
        public Dictionary<ExternBuchungArgs, List<ExternBuchung>> Buchungen { get; }

        /// <summary>
        /// Verwaltet nach ExternBuchungArgs gruppierte Belege.
        /// </summary>
        public Dictionary<ExternBuchungArgs, ExternTransferDokument> Dokumente { get; }

        /// <summary>
        /// Verwaltet nach ExternBuchungArgs gruppierte Fehler aus der Buchungsprüfung.
        /// </summary>
        public Dictionary<ExternBuchungArgs, List<string>> Buchungsfehler { get; }
    }
}
