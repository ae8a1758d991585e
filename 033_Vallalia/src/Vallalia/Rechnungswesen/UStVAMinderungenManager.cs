using System;
using System.Collections.Generic;
using System.Linq;
using Vallalia.Data;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Verwaltet die Minderungen der Umsatzsteuer-Voranmeldung zu den Buchungen (<see cref="UStVAMinderungen"/>; eine je Buchung).
    /// </summary>
    /// <remarks>Aus den Aufrufern abgeleitet (BuchungBilanzManager).</remarks>
    public class UStVAMinderungenManager : ManagerBase<UStVAMinderungen>
    {
        public UStVAMinderungenManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public UStVAMinderungenManager(ManagerPool pool)
            : base(pool)
        {
        }

        public UStVAMinderungenManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }

        /// <summary>
        /// Speichert die Minderung der Buchung (legt sie an oder ändert die vorhandene). Zeitraum und Veranlagungsjahr kommen
        /// aus der Buchung (UStVA-Zeitraum und Jahr des UStVA-Wertdatums).
        /// </summary>
        /// <param name="buchung">Die gespeicherte Buchung.</param>
        /// <param name="kennziffer">Die Kennziffer der Minderung.</param>
        /// <param name="minderungFuer">Wofür gemindert wird.</param>
        /// <param name="stornierteBuchungId">Die Id der stornierten Buchung; 0 ohne.</param>
        public void SpeichernUStVAMinderung(BuchungBilanzBase buchung, int kennziffer, UStVAMinderungKonten minderungFuer, long stornierteBuchungId)
        {
            if (buchung == null)
                throw new ArgumentNullException(nameof(buchung));
            if (buchung.Id == 0)
                throw new ArgumentException("Die Buchung ist nicht gespeichert.", nameof(buchung));
            UStVAMinderungen minderung = LoadWhere("buchungid = @BuchungId", buchung.Id).Values.OrderBy(m => m.Id).FirstOrDefault()
                ?? new UStVAMinderungen { BuchungId = buchung.Id };
            minderung.Kennziffer = kennziffer;
            minderung.MinderungFuer = minderungFuer;
            minderung.StornoBuchungId = stornierteBuchungId;
            minderung.Zeitraum = buchung.UStVAZeitraum;
            if (buchung is IBuchungSearchDate datum)
                minderung.Veranlagungsjahr = BuchungBilanz.GetDatumBuchungUStVAWert(datum, out _).Year;
            Save(minderung);
        }

        /// <summary>Löscht die Minderungen der Buchungen mit den Ids.</summary>
        public void LoeschenUStVAMinderungen(IEnumerable<long> buchungIds)
        {
            long[] ids = buchungIds?.Distinct().ToArray() ?? new long[0];
            for (int start = 0; start < ids.Length; start += 1000)
            {
                long[] block = ids.Skip(start).Take(1000).ToArray();
                foreach (UStVAMinderungen minderung in LoadWhere("buchungid IN (" + SachkontenManager.Placeholders("b", block.Length) + ")",
                    block.Cast<object>().ToArray()).Values)
                {
                    RemoveExisting(minderung);
                }
            }
        }
    }
}
