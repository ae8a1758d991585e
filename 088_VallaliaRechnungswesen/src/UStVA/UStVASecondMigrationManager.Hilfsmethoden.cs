/*
 * Helper part of the migration manager that splits a client's non-deleted fiscal years into
 * year-by-year date ranges, maps form codes to tax rates, classifies short fiscal years and
 * postings, raises status events and releases resources on disposal. GetZeitraeume builds on
 * GetJahre: each fiscal year is cut into ranges, and the ranges are grouped by the year of their
 * start date. Dispose disposes the manager pool only when this instance owns it, then clears the
 * cached collections and calls ReleaseLocks.
 */
using Vallalia.BusinessObjects.Enumerations;
using Vallalia.ComponentModel;
using Vallalia.Fibu.Voranmeldung.Models;
using Vallalia.Rechnungswesen.MwStUmlegung;
using DrariRia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Vallalia.Rechnungswesen.UStVA
{
    public partial class UStVASecondMigrationManager : IDisposable, INotifyStatusChanged
    {
        #region Hilfsmethoden

        /// <summary>
        /// Fiscal years are loaded on demand first. Example: July 2020 to June 2021 with abJahr
        /// 2020 gives key 2020 with July to December and key 2021 with January to June. Ranges from
        /// several fiscal years that start in the same year share one list, kept in Beginndatum
        /// order, and the keys come out sorted.
        /// </summary>
        private SortedDictionary<int, List<(Wirtschaftsjahr wj, DateTime vonDatum, DateTime bisDatum)>> GetZeitraeume(Mandant m, int abJahr)
        {
            {
                if (!m.WirtschaftsjahreLoaded)
                    this.Pool.GetManager<MandantManager>().LoadWirtschaftsjahre(m);
                return new SortedDictionary<int, List<(Wirtschaftsjahr wj, DateTime vonDatum, DateTime bisDatum)>>(m.Wirtschaftsjahre
                    .Where(x => !x.Geloescht)
                    .OrderBy(x => x.Beginndatum)
                    .SelectMany(x => GetJahre(x, abJahr).Select(y => (wj: x, vonDatum: y.Item1, bisDatum: y.Item2)))
                    .GroupBy(x => x.vonDatum.Year, x => x)
                    .ToDictionary(x => x.Key, x => x.ToList()));
            }
        }

        private static decimal GetSteuersatz(UStVaKennziffer kennziffer)
        {
            if (kennziffer == null)
                throw new ArgumentNullException("kennziffer");
            // Any code not in either list, including unknown ones, yields 0.
            if (kennziffer.Kennziffer == 81 || kennziffer.Kennziffer == 89 || kennziffer.Kennziffer == 94
                || kennziffer.Kennziffer == 96)
                // 19%
                return 19M;
            else if (kennziffer.Kennziffer == 86 || kennziffer.Kennziffer == 93)
                // 7%
                return 7M;
            else
                return 0M;
        }

        private static bool IsRumpfWirtschaftsjahr(Wirtschaftsjahr wirtschaftsjahr)
        {
            if (wirtschaftsjahr == null)
                throw new ArgumentNullException("wirtschaftsjahr");

            // Sorting makes the result independent of whether Beginndatum or Endedatum is the
            // earlier date.
            var dates = new List<DateTime>() { wirtschaftsjahr.Beginndatum, wirtschaftsjahr.Endedatum };
            dates.Sort(DateTime.Compare);
            var monate = 1;
            // Example: 1 January to 31 December stops at monate 11, because start plus 12 months
            // is past the end, so the year is not short. Ending on 30 November stops at 10, which
            // counts as short.
            while (dates[0].AddMonths(monate + 1).CompareTo(dates[1]) <= 0)
            {
                monate++;
            }
            if (monate < 11)
                return true;
            return false;
        }

        private static bool IstNachbuchung(BuchungBilanzSeperated buchung)
        {
            if (buchung == null)
                return false;
            // Only a KorrekturZaehler of exactly 0 counts; a null posting gives false.
            return buchung.KorrekturZaehler == 0;

        }
        private static List<(DateTime, DateTime)> GetJahre(Wirtschaftsjahr wj, int abJahr)
        {
            if (wj == null)
                throw new ArgumentNullException(nameof(wj));

            var monate = wj.GetMonate();
            var result = new List<(DateTime, DateTime)>();
            // Months starting before abJahr are skipped. Otherwise the inner loop extends the
            // range up to the last month or up to the month before one whose end lies in another
            // year.
            for (var i = 0; i < monate.Count; i++)
            {
                var vonMonat = monate[i].Item1;
                if (vonMonat.Year < abJahr)
                    continue;
                for (var j = i; j < monate.Count; j++)
                {
                    if (j == (monate.Count - 1) || monate[j + 1].Item2.Year != vonMonat.Year)
                    {
                        result.Add((vonMonat, monate[j].Item2));
                        // Setting i to j makes the outer i++ resume at the first month of the next
                        // year, so no month goes into two ranges.
                        i = j;
                        break;
                    }
                }
            }
            return result;
        }

        #endregion Hilfsmethoden

        #region Events

        /// <summary>
        /// Keeps the subscriber delegates out of the serialized state of the manager.
        /// </summary>
        [field: NonSerialized]
        public event StatusChangedEventHandler StatusChanged;

        protected virtual void OnStatusChanged(StatusChangedEventArgs e)
        {
            StatusChanged?.Invoke(this, e);
        }

        #endregion Events

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The ownership flag is reset, so a second Dispose call does not dispose the pool
                // again.
                if (this.ownManagerPool && this.managerPool != null)
                {
                    this.managerPool.Dispose();
                    this.ownManagerPool = false;
                }
                this.managerPool = null;

                this.u2Creator?.Dispose();
                this.u2Creator = null;

                this.ustvaLibRefHelper?.Dispose();
                this.ustvaLibRefHelper = null;
                this.konsolidierung = null;
                this.mandanten = null;
                this.zeilenUStVA = null;
                this.zeilenZM = null;
                this.kontenzuordnungUStVA = null;
                this.kontenzuordnungSimple = null;
                this.ustvaRhythmen = null;
                this.naechsteMonatUStVA = null;
                this.steuerschluessel = null;
                this.konten = null;
                this.mandantenArchivKonten = null;

                ReleaseLocks();
            }
        }

        /// <summary>
        /// Error is the first member, so it is the value an unassigned variable of this type holds.
        /// </summary>
        private enum UStVAAbgabeUses
        {
            Error,
            Use, //Anlegen
            Ignore, //Ignorieren
        }
        #endregion  // IDisposable Members
    }
}
