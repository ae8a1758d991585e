/*
 * Loads asset accounts (AfaWgKonto) of a client (Mandant): either all of them, or the one tied to
 * a given ledger account (Sachkonto). It can also fill a loaded account with its assets and their
 * depreciation bookings. Accounts are found through nested subqueries that lead from wgposition
 * via wgpositionwgkonten to wgkontowgliste, keyed by mandantid. LoadKonto runs the full path: it
 * looks up the account, attaches the ledger account and the chart of accounts, then loads the
 * assigned assets in one batch and their bookings asset by asset.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Vallalia.Rechnungswesen;
using Vallalia.Data;

namespace Vallalia.Anlag.Lib
{
    public class AfaWgKontoManager : WgKontoManager
    {
        public AfaWgKontoManager(string laufwerk) : base(laufwerk)
        {

        }
        public AfaWgKontoManager(ManagerPool pool) : base(pool)
        {
        }

        #region WgKonto

        /// <summary>
        /// Lazy iterator; the query runs when enumeration starts. It returns only accounts
        /// reachable from the client's positions, and deleted ones only when includeDeleted is
        /// true.
        /// </summary>
        public IEnumerable<T> LoadAfaWgKonten<T>(long mandId, bool includeDeleted) where T : AfaWgKonto, new()
        {
            string sql = "SELECT " + StandardFieldList + " FROM " + StandardFromList + " WHERE Id in ( select wgkontoid from wgkontowgliste where wgkontoid in ( select wgkontenid from wgpositionwgkonten where wgpositionid in (select id from wgposition where mandantid= " + mandId.ToString() + ")))";
            if (!includeDeleted)
            {
                sql += " AND geloescht = false";
            }

            using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(Connection, CommandBehavior.Default, sql))
            {
                while (reader.Read())
                {
                    T konto = new T();

                    konto.BeginInit();
                    LoadFromReader(reader, konto);
                    konto.EndInit();

                    yield return konto;
                }
            }
        }

        /// <summary>
        /// Returns the account for the given ledger account within the client's positions, or null
        /// when no row matches. With several matches, the first row read is returned.
        /// </summary>
        public AfaWgKonto LoadAfaWgKonto(long mandId, long sachkontoId)
        {
            string sql = "SELECT " + StandardFieldList + " FROM " + StandardFromList +
                        " WHERE sachkontoid = " + sachkontoId.ToString() +
                        " and Id in ( select wgkontoid from wgkontowgliste where wgkontoid in ( select wgkontenid from wgpositionwgkonten where wgpositionid in (select id from wgposition where mandantid= " + mandId.ToString() + ")))";
            using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(Connection, CommandBehavior.SingleRow, sql))
            {
                while (reader.Read())
                {
                    AfaWgKonto konto = new AfaWgKonto();

                    konto.BeginInit();
                    LoadFromReader(reader, konto);
                    konto.EndInit();

                    return konto;
                }
            }

            return null;
        }

        /// <summary>
        /// Both arguments are required. A missing account raises a plain Exception rather than
        /// returning null, so callers get either a loaded account or an error.
        /// </summary>
        public AfaWgKonto LoadKonto(Vallalia.Rechnungswesen.Sachkonto sachkonto, AfaMandant mandant)
        {
            if (sachkonto == null)
            {
                throw new ArgumentNullException("sachkonto");
            }
            if (mandant == null)
            {
                throw new ArgumentNullException("mandant");
            }

            AfaWgKonto konto = LoadAfaWgKonto(mandant.Id, sachkonto.Id);
            if (konto == null)
            {
                throw new Exception("Konto konnte nicht geladen werden");
            }

            konto.PgSachkonto = sachkonto;
            // The chart of accounts comes from the base fiscal year of the current fiscal year. It
            // is set only when that year exists, the client has at least one ledger account, and
            // both the base year and its chart are present; otherwise PgKontenplan keeps its
            // previous value.
            if (mandant.AktuellesWirtschaftsjahr != null && mandant.Sachkonten != null && mandant.Sachkonten.Count > 0)
            {
                // The casts to object force reference null checks, bypassing any == operator these
                // types may define.
                if ((object)mandant.AktuellesWirtschaftsjahr.BasisWirtschaftsjahr != null && (object)mandant.AktuellesWirtschaftsjahr.BasisWirtschaftsjahr.Kontenplan != null)
                {
                    konto.PgKontenplan = mandant.AktuellesWirtschaftsjahr.BasisWirtschaftsjahr.Kontenplan;
                }
            }

            LoadKontenWirtschaftsgueterBuchungen(konto, mandant);

            return konto;
        }

        /// <summary>
        /// A null account is ignored. Assignments are read for the account's id as of DateTime.Now,
        /// so the result depends on when the method runs.
        /// </summary>
        private void LoadKontenWirtschaftsgueterBuchungen(AfaWgKonto konto, AfaMandant mandant)
        {
            if (konto == null)
            {
                return;
            }

            Dictionary<long, StichtagZuordnungCollection<AfaWirtschaftsgut>> dic = LoadZuordnungCollection<AfaWirtschaftsgut>(new long[] { konto.Id }, DateTime.Now, false,
                                                                                                "wgkonto", "wgliste", false, System.Threading.CancellationToken.None);
            AfaWirtschaftsgutManager wManager = GetManager<AfaWirtschaftsgutManager>();
            AfaAfaBuchungEstManager buchungManagerEst = GetManager<AfaAfaBuchungEstManager>();
            AfaAfaBuchungManager buchungManagerHb = GetManager<AfaAfaBuchungManager>();
            
            List<long> listWirtschaftsgutIds = new List<long>();

            foreach (StichtagZuordnungCollection<AfaWirtschaftsgut> coll in dic.Values)
            {
                foreach (StichtagZuordnung<AfaWirtschaftsgut> item in coll)
                {
                    listWirtschaftsgutIds.Add(item.EigenschaftId);
                }
            }

            // All referenced assets are loaded in one call, but the booking queries below still
            // run twice per asset.
            if (listWirtschaftsgutIds.Count > 0)
            {
                Dictionary<long, AfaWirtschaftsgut> wgDic = wManager.LoadList<AfaWirtschaftsgut>(listWirtschaftsgutIds, null, false);

                AfaWirtschaftsgut wg = null;

                foreach (KeyValuePair<long, StichtagZuordnungCollection<AfaWirtschaftsgut>> item in dic)
                {
                    foreach (var entry in item.Value)
                    {
                        if (wgDic.TryGetValue(entry.EigenschaftId, out wg))
                        {
                            // Deleted assets, and assignment ids that the batch load did not
                            // return, are skipped.
                            if (wg.Geloescht == false)
                            {
                                // Bookings are loaded per asset: AfaBuchungEStG entries through
                                // the Est manager and AfaBuchung entries through the other booking
                                // manager.
                                wg.AddRangeAfaBuchungSb(buchungManagerEst.LoadBuchungen<Rechnungswesen.AfaBuchungEStG>(new long[] { wg.Id }, false));
                                wg.AddRangeAfaBuchungHb(buchungManagerHb.LoadBuchungen<AfaBuchung>(new long[] { wg.Id }, false));
                                
                                wg.StammMandant = mandant;
                                
                                konto.AddAfaWg(wg);
                                // Resets Changed after each AddAfaWg, so loading is not reported
                                // as an edit of the account.
                                konto.Changed = false;
                            }
                        }
                    }
                }
            }
        }

        #endregion



    }
}
