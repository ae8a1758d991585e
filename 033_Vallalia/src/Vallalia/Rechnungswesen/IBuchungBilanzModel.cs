/*
 * Booking model that also lists, per account Id, unsaved OPOS payment plans and paid OPOS entries
 * with their booking Ids.
 */
using System.Collections.Generic;

namespace Vallalia.Rechnungswesen
{
    public interface IBuchungBilanzModel : IBuchungBase
    {
        IList<OposZahlungsplan> GetUnsavedOposZahlungsPlaeneForKonto(long kontoId);
        IEnumerable<(long BuchungId, BuchungZusatzinfoOpos BuchungZusatzinfoOpos)> GetPayedOposForKonto(long kontoId);
    }
}
