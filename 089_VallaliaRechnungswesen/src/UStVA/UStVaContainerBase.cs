/*
 * Static helpers for bookings and their part bookings: copying temporary GUIDs between two loaded
 * copies of the same booking by matching Ids, finding bookings or parts again by those GUIDs, and
 * computing a booking's reporting period as year*100+month. The period calculation first asks the
 * private rhythm lookup for the rhythm valid in the booking's month, but only uses it when the
 * booking carries no stored period of its own.
 */
using System;
using System.Collections.Generic;

namespace Vallalia.Rechnungswesen.UStVA
{
    [Serializable]
    public abstract class UStVaContainerBase
    {
        /// <summary>
        /// The internal constructor lets only types in this assembly derive from the class; all
        /// behaviour is static.
        /// </summary>
        internal UStVaContainerBase() { }

        /// <summary>
        /// Copies TemporaryGuid from buchungFrom onto buchungSet, and onto each part of buchungSet
        /// whose nonzero Id matches a part of buchungFrom. Parts without a match keep their current
        /// guid.
        /// </summary>
        public static void TransferGuids(BuchungBilanz buchungSet, BuchungBilanz buchungFrom)
        {
            if (buchungSet == null)
            {
                throw new ArgumentNullException(nameof(buchungSet));
            }

            if (buchungFrom == null)
            {
                throw new ArgumentNullException(nameof(buchungFrom));
            }

            // A booking with Id 0, or with an Id different from buchungFrom, is left unchanged,
            // parts included.
            if (buchungSet.Id == 0L)
            {
                return;
            }

            if (buchungSet.Id != buchungFrom.Id)
            {
                return;
            }
            buchungSet.TemporaryGuid = buchungFrom.TemporaryGuid;

            var teilList = new List<BuchungBilanzTeil>(buchungFrom.TeilbuchungenAll);
            foreach (BuchungBilanzTeil btSet in buchungSet.TeilbuchungenAll)
            {
                if (btSet.Id == 0L)
                {
                    continue;
                }

                BuchungBilanzTeil bt = teilList.Find(x => x.Id == btSet.Id);
                if (bt != null)
                {
                    btSet.TemporaryGuid = bt.TemporaryGuid;
                }
            }
        }

        /// <summary>
        /// Lazy iterator: the null check on buchungen only runs when enumeration starts, and guids
        /// is enumerated again for each booking. A guid equal to the booking's own guid yields the
        /// booking; otherwise the first part with that guid is yielded. Repeated guids therefore
        /// yield repeated pairs.
        /// </summary>
        public static IEnumerable<KeyValuePair<Guid, BuchungBilanzBase>> GetBuchungenByGuids(IEnumerable<BuchungBilanz> buchungen, IEnumerable<Guid> guids)
        {
            if (buchungen == null)
            {
                throw new ArgumentNullException(nameof(buchungen));
            }

            foreach (BuchungBilanz buchung in buchungen)
            {
                var teilList = new List<BuchungBilanzTeil>(buchung.TeilbuchungenAll);
                // Only parts that are both deleted and still at Id 0 are skipped; deleted parts
                // with a stored Id can still be returned.
                teilList.RemoveAll(x => x.Geloescht && x.Id == 0L);
                foreach (Guid g in guids)
                {
                    if (buchung.TemporaryGuid == g)
                    {
                        yield return new KeyValuePair<Guid, BuchungBilanzBase>(buchung.TemporaryGuid, buchung);
                    }
                    else
                    {
                        BuchungBilanzTeil bt = teilList.Find(x => x.TemporaryGuid == g);
                        if (bt != null)
                        {
                            yield return new KeyValuePair<Guid, BuchungBilanzBase>(bt.TemporaryGuid, bt);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Uses the stored UStVAZeitraum with its sign dropped when it is nonzero, so a stored -P
        /// gives P. Otherwise it builds year*100+month from Belegdatum, moving the month to its
        /// quarter end under a quarterly rhythm. For example, May of year Y under Quartal gives
        /// Y*100+6.
        /// </summary>
        public static int GetUStVAZeitraum(SortedDictionary<int, UStVARhythmus> ustvaRhytmusliste, BuchungBilanzBase buchung)
        {
            if (ustvaRhytmusliste == null)
            {
                throw new ArgumentNullException(nameof(ustvaRhytmusliste));
            }

            if (buchung == null)
            {
                throw new ArgumentNullException(nameof(buchung));
            }

            UStVARhythmus zmRhytmus = GetAktuellenUStVAZMRhytmus(ustvaRhytmusliste, buchung.Belegdatum.Month, buchung.Belegdatum.Year);

            int ZR = 0;
            if (buchung.UStVAZeitraum != 0)
            {
                ZR = Math.Abs(buchung.UStVAZeitraum);
            }
            else
            {
                int month = buchung.Belegdatum.Month;
                if (zmRhytmus == Vallalia.UStVARhythmus.Quartal)
                {
                    if (month >= 1 && month <= 3) { month = 3; }
                    else if (month >= 4 && month <= 6) { month = 6; }
                    else if (month >= 7 && month <= 9) { month = 9; }
                    else if (month >= 10 && month <= 12) { month = 12; }
                }

                ZR = buchung.Belegdatum.Year * 100 + month;
            }
            return ZR;
        }

        /// <summary>
        /// Walks the keys in ascending order and keeps the value of the last key not later than
        /// jahr*100+monat, so the latest rhythm starting at or before that month wins. It returns
        /// Undefined when the list is empty or every key is later.
        /// </summary>
        private static UStVARhythmus GetAktuellenUStVAZMRhytmus(SortedDictionary<int, UStVARhythmus> rhytmusListe, int monat, int jahr)
        {
            UStVARhythmus rhytmus = UStVARhythmus.Undefined;

            // Clamps monat into 1..12 so the comparison value stays a valid yyyymm within jahr.
            if (monat < 1)
            {
                monat = 1;
            }
            else if (monat > 12)
            {
                monat = 12;
            }

            foreach (KeyValuePair<int, UStVARhythmus> vaU in rhytmusListe)
            {
                if (vaU.Key <= (jahr * 100) + monat)
                {
                    rhytmus = vaU.Value;
                }
            }
            return rhytmus;
        }
    } // class
} // ns
