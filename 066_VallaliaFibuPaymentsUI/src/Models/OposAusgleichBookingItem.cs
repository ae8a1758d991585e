/*
 * Groups split-booking entries that share one key: the account id of the entry's OPOS document,
 * plus cost centre, cost unit, tax key and UstVa13B value. The constructor takes the key from its
 * first entry. TryAddBooking accepts a later entry only when every part of the key matches
 * exactly, so a caller can offer an entry to each existing group and start a new group when all of
 * them refuse it.
 */
#nullable disable
using System;
using System.Collections.Generic;
using Vallalia.Rechnungswesen;

namespace Vallalia.Fibu.Payments.UI.Models
{
    internal sealed class OposAusgleichBookingItem
    {
        private readonly IList<BuchungZusatzinfoOposAufteilung> _items = new List<BuchungZusatzinfoOposAufteilung>();

        public OposAusgleichBookingItem(BuchungZusatzinfoOposAufteilung item)
        {
            if (item is null)
            {
                throw new ArgumentNullException(nameof(item));
            }

            OposId = item.OposZahlungsplan.OposBeleg.KontoId;
            // Null ids become 0 here and in TryAddBooking, so an entry with no cost centre and one
            // with cost centre 0 land in the same group.
            KostenstelleId = item.KostenstelleId ?? 0;
            KostentraegerId = item.KostentraegerId ?? 0;
            SteuerschluesselId = item.SteuerschluesselId ?? 0;
            UstVa13B = item.UstVa13B;

            _items.Add(item);
        }

        public long OposId { get; set; }

        public long KostenstelleId { get; set; }

        public long KostentraegerId { get; set; }

        public short UstVa13B { get; set; }

        public long SteuerschluesselId { get; set; }

        public IEnumerable<BuchungZusatzinfoOposAufteilung> GetOposAufteilungen() => _items;

        public bool TryAddBooking(BuchungZusatzinfoOposAufteilung item)
        {
            // The key properties have public setters, so changing one after construction changes
            // which later entries match.
            if (OposId != item.OposZahlungsplan.OposBeleg.KontoId)
            {
                return false;
            }

            if (KostenstelleId != (item.KostenstelleId ?? 0))
            {
                return false;
            }

            if (KostentraegerId != (item.KostentraegerId ?? 0))
            {
                return false;
            }

            if (SteuerschluesselId != (item.SteuerschluesselId ?? 0))
            {
                return false;
            }

            if (UstVa13B != item.UstVa13B)
            {
                return false;
            }

            _items.Add(item);
            return true;
        }
    }
}
