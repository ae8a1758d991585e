/*
 * Main booking whose split bookings are exposed read-only and changed only through the create,
 * remove and clear methods.
 */
using System.Collections.ObjectModel;

namespace Vallalia.Rechnungswesen
{
    public interface IHauptBuchung : IBuchung
    {
        ReadOnlyCollection<BuchungBilanzTeil> Teilbuchungen { get; }
        BuchungBilanzTeil CreateTeilbuchung();
        bool RemoveTeilbuchung(BuchungBilanzTeil teilu);
        void ClearTeilbuchungen();
    }
}
