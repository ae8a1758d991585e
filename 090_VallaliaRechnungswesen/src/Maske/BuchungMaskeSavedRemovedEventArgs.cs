/*
 * Event data that carries fixed snapshots of the saved and removed BuchungBilanz entries together
 * with two flags that are stored unchanged.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Vallalia.Rechnungswesen.Maske
{
    public class BuchungMaskeSavedRemovedEventArgs : EventArgs
    {
        public BuchungMaskeSavedRemovedEventArgs( IEnumerable<BuchungBilanz> savedBuchungen, IEnumerable<BuchungBilanz> removedBuchungen, bool mitAnlagWizard, bool newBuchung )
        {
            // Each sequence must be non-null, but it may be empty.
            if( savedBuchungen == null )
                throw new ArgumentNullException( "savedBuchungen" );
            // ToList copies the entries once, so later changes to the caller's sequence do not
            // reach handlers, and AsReadOnly stops handlers from editing the list.
            SavedBuchungen = savedBuchungen?.ToList()?.AsReadOnly();

            if( removedBuchungen == null )
                throw new ArgumentNullException( "removedBuchungen" );
            RemovedBuchungen = removedBuchungen?.ToList()?.AsReadOnly();

            MitAnlagWizard = mitAnlagWizard;
            NewBuchung = newBuchung;
        }

        public ReadOnlyCollection<BuchungBilanz> SavedBuchungen { get; }
        public ReadOnlyCollection<BuchungBilanz> RemovedBuchungen { get; }

        public bool MitAnlagWizard { get; }
        public bool NewBuchung { get; }
    }
}
