/*
 * Renumbers general-ledger accounts of a business year in its chart of accounts, using the
 * KonvertKontenplan table in the vb client's database to map source-plan account numbers to target
 * numbers. The private NeedConvertBetweenVbAndPg checks the preconditions and collects (account
 * id, target plan, target number) triples. The public overload only reports whether that list is
 * non-empty. ConvertBetweenVbAndPg builds the same list, checks each target number against the
 * database again and saves all changed accounts in one batch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vallalia.Data;
using Vallalia.Stamm;
using DrariRia;

namespace Vallalia.Rechnungswesen
{
    public static class ConvertKontenplanManager
    {
        public static bool NeedConvertBetweenVbAndPg(ManagerPool managerPool, VallaliaConnectionPool conPool, Vallalia.Stamm.Mandant mandantVb, Wirtschaftsjahr wirtschaftsjahrPg)
        {
            return NeedConvertBetweenVbAndPg(managerPool, conPool, mandantVb, wirtschaftsjahrPg, out var ktoIdsToSet);
        }

        /// <summary>
        /// Returns false with an empty list when there is no plan, when the plan differs from the
        /// vb client's Kontenrahmen, when the table is absent, or when the mapping names no source
        /// plan or several.
        /// </summary>
        private static bool NeedConvertBetweenVbAndPg(ManagerPool managerPool, VallaliaConnectionPool conPool, Vallalia.Stamm.Mandant mandantVb, Wirtschaftsjahr wirtschaftsjahrPg, out List<(long ktoId, Kontenplan planZiel, long ktoNrZiel)> ktoIdsToSet)
	    {
            if (managerPool == null) throw new ArgumentNullException(nameof(managerPool));
            if (conPool == null) throw new ArgumentNullException(nameof(conPool));
            if (mandantVb == null) throw new ArgumentNullException(nameof(mandantVb));
            if (wirtschaftsjahrPg == null) throw new ArgumentNullException(nameof(wirtschaftsjahrPg));

            // The plan is loaded on demand here, which mutates the passed business year.
            if (wirtschaftsjahrPg.KontenplanId > 0 && wirtschaftsjahrPg.Kontenplan == null) managerPool.GetManager<WirtschaftsjahrManager>().LoadKontenplan(wirtschaftsjahrPg);
            if (wirtschaftsjahrPg.Kontenplan == null)
            {
                ktoIdsToSet = new List<(long ktoId, Kontenplan planZiel, long ktoNrZiel)>();
                return false;
            }

            // The conversion applies only when the year's plan is the vb client's Kontenrahmen,
            // the same number the mapping rows are filtered by as their target plan.
            if (wirtschaftsjahrPg.Kontenplan.Nummer != mandantVb.Rechnungswesen.Kontenrahmen)
            {
                ktoIdsToSet = new List<(long ktoId, Kontenplan planZiel, long ktoNrZiel)>();
                return false;
            }

            // Not every vb client database has the mapping table, so its absence means nothing to
            // convert.
            if (!VallaliaDbUtils.IsTableInDatabase(conPool.GetMand(mandantVb.Nummer), "KonvertKontenplan"))
            {
                ktoIdsToSet = new List<(long ktoId, Kontenplan planZiel, long ktoNrZiel)>();
                return false;
            }

            // Konvertierprofil (alle Kontenplankombis als Ziel-Plan in Profil define)
            List<(long PlanNrQuelle, long KtoNrQuelle, long KtoNrZiel)> konvKtoList = new List<(long PlanNrQuelle, long KtoNrQuelle, long KtoNrZiel)>();
            using (var reader = VallaliaDataConnector.ExecuteReader(conPool.GetMand(mandantVb.Nummer), "SELECT kontenplanquelle, kontoquelle, kontozielmandant FROM KonvertKontenplan WHERE kontenplanziel = " + mandantVb.Rechnungswesen.Kontenrahmen))
            {
                while (reader.Read()) konvKtoList.Add((VallaliaSQLValues.GetLong(reader, "kontenplanquelle"), VallaliaSQLValues.GetLong(reader, "kontoquelle"), VallaliaSQLValues.GetLong(reader, "kontozielmandant")));
            }
            
            // gibt es pro Aktuellem Kontenplan genau einen Quell-Plan
            if (konvKtoList.Count == 0)
            {
                ktoIdsToSet = new List<(long ktoId, Kontenplan planZiel, long ktoNrZiel)>();
                return false;
            }
            
            if (konvKtoList.Select(x => x.PlanNrQuelle).Distinct().Count() > 1)
            {
                ktoIdsToSet = new List<(long ktoId, Kontenplan planZiel, long ktoNrZiel)>();
                return false;
            }

            // alle Kontenplankombis einlesen
            var alleDbKtoPlanKombis = managerPool.GetManager<SachkontenManager>().LoadKontenzuordnungMandant(wirtschaftsjahrPg.MandantId);
            ktoIdsToSet = new List<(long ktoId, Kontenplan planZiel, long ktoNrZiel)>();

            foreach (var konvKto in konvKtoList)
            {
                var (planNrQuelle, ktoNrQuelle, ktoNrZiel) = (konvKto.PlanNrQuelle, konvKto.KtoNrQuelle, konvKto.KtoNrZiel);
                {
                    Kontenplan planZiel = wirtschaftsjahrPg.Kontenplan;

                    long ktoIdToUse = 0;
                    foreach (long ktoIdCheck in alleDbKtoPlanKombis.Keys)
                    {
                        // When the account has no entry for the source plan, FirstOrDefault yields
                        // a pair with key 0 and null value, so the key comparison below separates
                        // real entries from that default.
                        KeyValuePair<long, string> kontenplan = alleDbKtoPlanKombis[ktoIdCheck].FirstOrDefault(x => x.Key == planNrQuelle);
                        // Numbers are compared as text, so source account 1200 matches "1200" but
                        // not "01200".
                        if (kontenplan.Key == planNrQuelle && kontenplan.Value == ktoNrQuelle.ToString())
                        {
                            KeyValuePair<long, string> kontenplanZiel = alleDbKtoPlanKombis[ktoIdCheck].FirstOrDefault(x => x.Key == planZiel.Nummer);
                            // A missing, empty or "0" number in the target plan counts as
                            // unassigned; accounts that already carry a real target number are
                            // left alone.
                            if (kontenplanZiel.Key != planZiel.Nummer || string.IsNullOrEmpty(kontenplanZiel.Value) || kontenplanZiel.Value == "0")
                            {
                                // Die Ziel-Kontonummer darf im Ziel-Plan noch in keinem Sachkonto verwendet werden.
                                if (alleDbKtoPlanKombis.Any(x => x.Value.Any(y => y.Key == planZiel.Nummer && y.Value == ktoNrZiel.ToString()))) continue;

                                {
                                    // Example: row (source plan 1, account 1200, target 1800). An
                                    // account whose plan-1 entry is "1200" and has no target-plan
                                    // number is recorded as (its id, year plan, 1800), unless some
                                    // account already uses "1800" in the target plan.
                                    ktoIdToUse = ktoIdCheck;
                                    ktoIdsToSet.Add((ktoIdCheck, planZiel, ktoNrZiel));
                                }
                            }
                        }
                    }
                    // The last matched account is dropped from the lookup so later mapping rows
                    // cannot pick it again; if nothing matched, ktoIdToUse is still 0 and the
                    // removal targets key 0.
                    alleDbKtoPlanKombis.Remove(ktoIdToUse);
                }
            }

            return ktoIdsToSet.Count > 0;
        }

        public static bool ConvertBetweenVbAndPg(ManagerPool managerPool, VallaliaConnectionPool conPool, Vallalia.Stamm.Mandant mandantVb, Wirtschaftsjahr wirtschaftsjahrPg)
        {
            if (!NeedConvertBetweenVbAndPg(managerPool, conPool, mandantVb, wirtschaftsjahrPg, out var ktoIdsToSet)) return false;

            // Accounts are fetched by the collected ids, and their plan assignments are loaded
            // before any number is changed.
            var ktos = managerPool.GetManager<SachkontenManager>().LoadSachkonten(ktoIdsToSet.Select(x => x.ktoId));
            if (ktos.Count == 0) return false;

            managerPool.GetManager<SachkontenManager>().LoadKontenzuordnungen(ktos.Values);

            List<Sachkonto> toSet = new List<Sachkonto>();
            foreach (var ktoIdSet in ktoIdsToSet)
            {
                long ktoId = ktoIdSet.ktoId;
                Kontenplan planZiel = ktoIdSet.planZiel;
                long ktoNrZiel = ktoIdSet.ktoNrZiel;

                if (!ktos.TryGetValue(ktoId, out var dbKonto)) continue; // kann nicht passieren
                // The collection step only checked the in-memory snapshot, so each target number
                // is checked against the database again before it is set.
                if (managerPool.GetManager<SachkontenManager>().ExistsSachkontoKontonummer(dbKonto, planZiel.Id, ktoNrZiel.ToString())) continue; // darf nicht, sonst gibt's eine Exception
                dbKonto.SetKontonummer(planZiel, ktoNrZiel.ToString());
                // The Kontonummer flag is added to the account's DisconnectedProperties, keeping
                // any flags already set.
                dbKonto.DisconnectedProperties |= DisconnectedSachkontoProperties.Kontonummer;
                toSet.Add(dbKonto);
            }

            // True only when at least one account was renumbered and saved.
            if (toSet.Count > 0)
            {
                managerPool.GetManager<SachkontenManager>().SaveSachkonten(toSet);
                return true;
            }
            else
            {
                return false;
            }   
        }
    }
}
