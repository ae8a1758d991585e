/*
 * Event data holding the saved BuchungBilanz entries and the MitAnlagWizard flag, both fixed when
 * constructed.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Vallalia.Rechnungswesen.Maske
{
    public class BuchungMaskeSavedEventArgs : EventArgs
    {
        public BuchungMaskeSavedEventArgs(IEnumerable<BuchungBilanz> buchungen, bool mitAnlagWizard)
        {
            if (buchungen == null)
                throw new ArgumentNullException("buchungen");

            // ToList snapshots the input once; AsReadOnly stops handlers from adding or removing
            // entries.
            Buchungen = buchungen.ToList().AsReadOnly();
            MitAnlagWizard = mitAnlagWizard;
        }

        public ReadOnlyCollection<BuchungBilanz> Buchungen { get; }

        public bool MitAnlagWizard { get; }
    }
}
