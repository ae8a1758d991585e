/*
 * Read-only booking type and dates that date-based booking searches read, plus UStVAPreferredDate.
 */
using System;

namespace Vallalia.Rechnungswesen
{
    public interface IBuchungSearchDate
    {
        BuchungBilanzTypen Typ { get; }
        DateTime Belegdatum { get; }
        DateTime Periodendatum { get; }
        DateTime Leistungsdatum { get; }
        DateTime Rechnungseingang { get; }
        BuchungUStVAPreferredDate UStVAPreferredDate { get; }
    }
}
