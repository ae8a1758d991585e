/*
 * Synchronises cost centres (Kostenstellen), cost units (Kostentraeger) and their groups in both
 * directions between the Rechnungswesen model, loaded and saved through KostenstelleManager from
 * the ManagerPool, and the mandant database opened through VallaliaConnectionPool. Each direction
 * first loads every record set from both sides. It then merges the source values into target
 * objects in memory, matching records by number and creating target records for numbers that are
 * missing. Each merge helper reports whether anything differs, and only then does a single
 * transaction write the results. On the Access side, cost centre groups and cost unit groups share
 * one group collection.
 */
using System;
using System.Collections.Generic;
using Vallalia.Data;
using SolmerexGr = Vallalia.Stamm.KostenstellenGruppe;
using Solmerex = Vallalia.Stamm.Kostenstelle;
using Ktr = global::Vallalia.Stamm.Kostentraeger;
using PgSolmerex = Vallalia.Rechnungswesen.Kostenstelle;
using PgSolmerexGr = Vallalia.Rechnungswesen.Kostenstellengruppe;

namespace Vallalia.Stamm
{
    public static class KostenstellenTraegerSync
    {
        /// <summary>
        /// Copies the Rechnungswesen records of mandant id mandantPgId into the database of mandant
        /// number mandantVbNr. Both ids must be positive. The connection obtained from conPool is
        /// used for loading, merging and the transaction, and it is not disposed here.
        /// </summary>
        [ReadWriteDbAccess]
        public static void PostgreToAccess(ManagerPool managerPool, VallaliaConnectionPool conPool, long mandantPgId, int mandantVbNr)
        {
            if (managerPool is null)
            {
                throw new ArgumentNullException(nameof(managerPool));
            }
            if (conPool is null)
            {
                throw new ArgumentNullException(nameof(conPool));
            }
            if (mandantPgId <= 0)
            {
                throw new ArgumentException("Ungültige Mandanten-Id angegeben.", nameof(mandantPgId));
            }
            if (mandantVbNr <= 0)
            {
                throw new ArgumentException("Ungültige Mandantennummer angegeben.", nameof(mandantVbNr));
            }

            VallaliaDbConnection con = conPool.GetMand((uint)mandantVbNr, true);
            Vallalia.Rechnungswesen.KostenstelleManager rewSolmerexManager = managerPool.GetManager<Vallalia.Rechnungswesen.KostenstelleManager>();
            // The Rechnungswesen collections are re-keyed by Id because their records reference a
            // group by KostenstellengruppeId. Dictionary.Add throws ArgumentException if two
            // entries share an Id.
            Dictionary<long, PgSolmerexGr> pgSolmerexGrById = new Dictionary<long, PgSolmerexGr>();
            foreach (PgSolmerexGr item in rewSolmerexManager.LoadKostenstellengruppenMandant(mandantPgId).Values)
            {
                pgSolmerexGrById.Add(item.Id, item);
            }
            Dictionary<long, PgSolmerexGr> pgKtrGrById = new Dictionary<long, PgSolmerexGr>();
            foreach (PgSolmerexGr item in rewSolmerexManager.LoadKostentraegergruppenMandant(mandantPgId).Values)
            {
                pgKtrGrById.Add(item.Id, item);
            }
            Dictionary<long, PgSolmerex> pgSolmerexById = new Dictionary<long, PgSolmerex>();
            foreach (PgSolmerex item in rewSolmerexManager.LoadKostenstellenMandant(mandantPgId).Values)
            {
                pgSolmerexById.Add(item.Id, item);
            }
            Dictionary<long, PgSolmerex> pgKtrById = new Dictionary<long, PgSolmerex>();
            foreach (PgSolmerex item in rewSolmerexManager.LoadKostentraegerMandant(mandantPgId).Values)
            {
                pgKtrById.Add(item.Id, item);
            }

            // Access records are keyed by number, which is the match key between the two sides. A
            // duplicate number in the Access data makes Add throw before anything is written.
            Dictionary<int, SolmerexGr> vbSolmerexGrByNr = new Dictionary<int, SolmerexGr>();
            foreach (SolmerexGr item in KostenstellenManager.LoadKostenstellenGruppen(con))
            {
                vbSolmerexGrByNr.Add(item.Nummer, item);
            }
            Dictionary<int, Solmerex> vbSolmerexByNr = new Dictionary<int, Solmerex>();
            foreach (Solmerex item in KostenstellenManager.LoadKostenstellen(con))
            {
                vbSolmerexByNr.Add(item.Nummer, item);
            }
            Dictionary<int, Ktr> vbKtrByNr = new Dictionary<int, Ktr>();
            foreach (Ktr item in KostentraegerManager.LoadKostentraeger(con))
            {
                vbKtrByNr.Add(item.Kostentraegernummer, item);
            }

            // Both merges run before any write and may add new entries to the Access dictionaries.
            // The one vbSolmerexGrByNr collects groups created by either merge.
            bool changedSolmerex = PostgreToAccessKostenstelle(pgSolmerexGrById, vbSolmerexGrByNr, pgSolmerexById, vbSolmerexByNr);
            bool changedKtr = PostgreToAccessKostentraeger(pgKtrGrById, vbSolmerexGrByNr, pgKtrById, vbKtrByNr);
            // When neither merge reported a change, nothing is written and no transaction is
            // opened.
            if (changedSolmerex || changedKtr)
            {
                using (VallaliaDbTransaction? transaction = con.StartTransaction())
                {
                    // Groups are saved before the records that reference them through Gruppe. In
                    // every loop, only entries whose Changed flag is set are written.
                    foreach (var item in vbSolmerexGrByNr.Values)
                    {
                        if (item.Changed)
                        {
                            KostenstellenManager.SaveKostenstellengruppe(con, item);
                        }
                    }
                    foreach (var item in vbSolmerexByNr.Values)
                    {
                        if (item.Changed)
                        {
                            KostenstellenManager.SaveKostenstelle(con, item);
                        }
                    }
                    foreach (var item in vbKtrByNr.Values)
                    {
                        if (item.Changed)
                        {
                            KostentraegerManager.SaveKostentraeger(con, item);

                        }
                    }
                    // Commit runs only if StartTransaction returned a transaction object, and it
                    // is skipped when any save before it throws.
                    transaction?.Commit();
                }
            }
        }

        /// <summary>
        /// Merges each Rechnungswesen cost centre into the Access cost centre with the same number,
        /// creating and registering one when the number is missing. Access cost centres with no
        /// Rechnungswesen counterpart are left untouched. Returns true when at least one merged
        /// record ends with Changed set.
        /// </summary>
        private static bool PostgreToAccessKostenstelle(IDictionary<long, PgSolmerexGr> pgSolmerexGrById, IDictionary<int, SolmerexGr> vbGrByNr, IDictionary<long, PgSolmerex> pgSolmerexById, IDictionary<int, Solmerex> vbSolmerexByNr)
        {
            bool changed = false;
            foreach (var item in pgSolmerexById.Values)
            {
                // Nummer is long on the Rechnungswesen side and is narrowed to int for the Access
                // key.
                if (!vbSolmerexByNr.TryGetValue((int)item.Nummer, out Solmerex? access))
                {
                    access = new Solmerex();
                    vbSolmerexByNr.Add((int)item.Nummer, access);
                }
                // These assignments go through the Kostenstelle setters, and the resulting Changed
                // flag decides whether PostgreToAccess saves the record.
                access.Nummer = (int)item.Nummer;
                access.Bezeichnung = item.Bezeichnung;
                access.Fremdbezeichnung = item.BezeichnungFremd;
                access.Buchungssperre = item.Buchungssperre;
                access.Jahreswechsel = item.Jahresuebergreifend;
                access.Selektion = item.Selektion;
                // A DateTime.MinValue begin keeps the Access date only when that date equals
                // NullDate.Value, so the two forms of an empty date are not treated as a
                // difference. Every other combination copies item.BeginnSolmerex, including
                // MinValue over a real Access date.
                access.BeginnKostenstelle = item.BeginnSolmerex == DateTime.MinValue && access.BeginnKostenstelle == NullDate.Value ? access.BeginnKostenstelle : item.BeginnSolmerex;
                access.EndeKostenstelle = item.EndeSolmerex == DateTime.MinValue && access.EndeKostenstelle == NullDate.Value ? access.EndeKostenstelle : item.EndeSolmerex;
                // A begin later than the end is repaired by moving the end to
                // DateTime.MaxValue.Date, the last representable day. The check runs after both
                // dates are assigned, so it also catches values that were just copied.
                if (access.BeginnKostenstelle > access.EndeKostenstelle)
                {
                    access.EndeKostenstelle = DateTime.MaxValue.Date;
                }

                // A group id of 0, or an id not among the loaded Rechnungswesen groups, sets the
                // Access group to 0. Otherwise the Access group with the same number is used, or
                // created and registered so later records with that number reuse it.
                if (item.KostenstellengruppeId != 0 && pgSolmerexGrById.TryGetValue(item.KostenstellengruppeId, out PgSolmerexGr? pgGr))
                {
                    if (!vbGrByNr.TryGetValue((int)pgGr.Nummer, out SolmerexGr? vbGr))
                    {
                        vbGr = new SolmerexGr { Nummer = (int)pgGr.Nummer, Bezeichnung = pgGr.Bezeichnung };
                        vbGrByNr.Add((int)pgGr.Nummer, vbGr);
                    }
                    access.Gruppe = vbGr.Nummer;
                }
                else
                {
                    access.Gruppe = 0;
                }

                // The flag accumulates across records, so one flagged record is enough for the
                // caller to open the save transaction.
                changed = changed || access.Changed;
            }
            return changed;
        }

        /// <summary>
        /// Performs the same merge as PostgreToAccessKostenstelle, but for cost units. Groups are
        /// resolved against pgKtrGrById, while new groups still go into the shared Access group
        /// dictionary. The number is written to Kostentraegernummer.
        /// </summary>
        private static bool PostgreToAccessKostentraeger(IDictionary<long, PgSolmerexGr> pgKtrGrById, IDictionary<int, SolmerexGr> vbGrByNr, IDictionary<long, PgSolmerex> pgKtrById, IDictionary<int, Ktr> vbKtrByNr)
        {
            bool changed = false;
            foreach (var item in pgKtrById.Values)
            {
                if (!vbKtrByNr.TryGetValue((int)item.Nummer, out var access))
                {
                    access = new Ktr();
                    vbKtrByNr.Add((int)item.Nummer, access);
                }
                // Kostentraeger setters set Changed only when the new value differs. An existing
                // record whose fields all match therefore stays unflagged and is not saved.
                access.Kostentraegernummer = (int)item.Nummer;
                access.Bezeichnung = item.Bezeichnung;
                access.Fremdbezeichnung = item.BezeichnungFremd;
                access.Buchungssperre = item.Buchungssperre;
                access.Jahreswechsel = item.Jahresuebergreifend;
                access.Selektion = item.Selektion;
                // Example: the Rechnungswesen begin is DateTime.MinValue and the Access begin
                // equals NullDate.Value, so the Access value is kept and nothing is flagged. If
                // the Access begin holds any other date, MinValue is copied over it and Changed is
                // set.
                access.BeginnKostentraeger = item.BeginnSolmerex == DateTime.MinValue && access.BeginnKostentraeger == NullDate.Value ? access.BeginnKostentraeger : item.BeginnSolmerex;
                access.EndeKostentraeger = item.EndeSolmerex == DateTime.MinValue && access.EndeKostentraeger == NullDate.Value ? access.EndeKostentraeger : item.EndeSolmerex;
                if (access.BeginnKostentraeger > access.EndeKostentraeger)
                {
                    access.EndeKostentraeger = DateTime.MaxValue.Date;
                }

                // For cost units the group id is also read from KostenstellengruppeId, but it is
                // looked up among the cost unit groups.
                if (item.KostenstellengruppeId != 0 && pgKtrGrById.TryGetValue(item.KostenstellengruppeId, out PgSolmerexGr? pgGr))
                {
                    if (!vbGrByNr.TryGetValue((int)pgGr.Nummer, out SolmerexGr? vbGr))
                    {
                        vbGr = new SolmerexGr { Nummer = (int)pgGr.Nummer, Bezeichnung = pgGr.Bezeichnung };
                        vbGrByNr.Add((int)pgGr.Nummer, vbGr);
                    }
                    access.Gruppe = vbGr.Nummer;
                }
                else
                {
                    access.Gruppe = 0;
                }

                changed = changed || access.Changed;
            }
            return changed;
        }

        /// <summary>
        /// Runs the reverse direction: Access cost centres, cost units and groups of mandant number
        /// mandantVbNr are merged into the Rechnungswesen data of mandant id mandantPgId and saved
        /// through KostenstelleManager. The argument checks match those of PostgreToAccess.
        /// </summary>
        public static void AccessToPostgre(ManagerPool managerPool, VallaliaConnectionPool conPool, long mandantPgId, int mandantVbNr)
        {
            if (managerPool is null)
            {
                throw new ArgumentNullException(nameof(managerPool));
            }
            if (conPool is null)
            {
                throw new ArgumentNullException(nameof(conPool));
            }
            if (mandantPgId <= 0)
            {
                throw new ArgumentException("Ungültige Mandanten-Id angegeben.", nameof(mandantPgId));
            }
            if (mandantVbNr <= 0)
            {
                throw new ArgumentException("Ungültige Mandantennummer angegeben.", nameof(mandantVbNr));
            }

            Vallalia.Rechnungswesen.KostenstelleManager rewSolmerexManager = managerPool.GetManager<Vallalia.Rechnungswesen.KostenstelleManager>();

            // Here the Rechnungswesen collections are used as loaded. The helpers look them up by
            // Access number and add new entries to these same SortedDictionary instances, so the
            // save loops below include those entries.
            var ksGruppeByNr = rewSolmerexManager.LoadKostenstellengruppenMandant(mandantPgId);
            var ktGruppeByNr = rewSolmerexManager.LoadKostentraegergruppenMandant(mandantPgId);
            var ksDictByNr = rewSolmerexManager.LoadKostenstellenMandant(mandantPgId);
            var ktDictByNr = rewSolmerexManager.LoadKostentraegerMandant(mandantPgId);

            // Each Access load asks the pool for the mandant connection again. The one Access
            // group list serves both cost centre and cost unit group lookups.
            var vbSolmerexGroups = KostenstellenManager.LoadKostenstellenGruppen(conPool.GetMand((uint)mandantVbNr));
            var vbSolmerexList = KostenstellenManager.LoadKostenstellen(conPool.GetMand((uint)mandantVbNr));
            var vbKtrList = KostentraegerManager.LoadKostentraeger(conPool.GetMand((uint)mandantVbNr));

            bool changedSolmerex = AccessToPostgreKostenstelle(mandantPgId, ksGruppeByNr, vbSolmerexGroups, ksDictByNr, vbSolmerexList);
            bool changedKtr = AccessToPostgreKostentraeger(mandantPgId, ktGruppeByNr, vbSolmerexGroups, ktDictByNr, vbKtrList);
            if (changedSolmerex || changedKtr)
            {
                // Unlike the other direction, every entry of all four collections is passed to the
                // save methods whatever its Changed flag; only the combined result of the merges
                // gates this block.
                using (var transc = managerPool.StartTransaction())
                {
                    foreach (var item in ksGruppeByNr.Values)
                    {
                        rewSolmerexManager.SaveGruppe(item);
                    }
                    foreach (var item in ktGruppeByNr.Values)
                    {
                        rewSolmerexManager.SaveGruppe(item);
                    }
                    foreach (var item in ksDictByNr.Values)
                    {
                        rewSolmerexManager.SaveKostenstelleTraeger(item);
                    }
                    foreach (var item in ktDictByNr.Values)
                    {
                        rewSolmerexManager.SaveKostenstelleTraeger(item);
                    }
                    transc?.Commit();
                }
            }
        }

        /// <summary>
        /// Copies every Access cost centre with a positive number onto the Rechnungswesen cost
        /// centre with that number, creating one with IstKtr false when it is missing. Returns true
        /// if any processed item is Changed or has Id 0.
        /// </summary>
        private static bool AccessToPostgreKostenstelle(long mandantPgId, SortedDictionary<long, PgSolmerexGr> ksGruppeByNr, List<SolmerexGr> vbksgruppen, SortedDictionary<long, PgSolmerex> ksDictByNr, List<Solmerex> vbksList)
        {
            bool changed = false;
            foreach (Solmerex access in vbksList)
            {
                if (access.Nummer > 0)
                {
                    // A missing number leaves item null, and the next check replaces it with a new
                    // object.
                    ksDictByNr.TryGetValue(access.Nummer, out PgSolmerex? item);
                    if (item is null)
                    {
                        item = new PgSolmerex();
                    }
                    item.MandantId = mandantPgId;
                    item.IstKtr = false;
                    item.Nummer = access.Nummer;
                    item.Bezeichnung = access.Bezeichnung;
                    item.BezeichnungFremd = access.Fremdbezeichnung;
                    item.Buchungssperre = access.Buchungssperre;
                    item.Jahresuebergreifend = access.Jahreswechsel;
                    item.BeginnSolmerex = access.BeginnKostenstelle;
                    item.EndeSolmerex = access.EndeKostenstelle;
                    item.Selektion = access.Selektion;
                    // Applies the same end date repair as the other direction: a begin after the
                    // end moves the end to DateTime.MaxValue.Date.
                    if (item.BeginnSolmerex > item.EndeSolmerex)
                    {
                        item.EndeSolmerex = DateTime.MaxValue.Date;
                    }

                    // A group number already present in ksGruppeByNr is reused. Otherwise the
                    // Access group with that number is copied into a new Rechnungswesen group and
                    // added to ksGruppeByNr for later items. If the Access list lacks the number
                    // as well, the item's group stays as it was.
                    if (access.Gruppe != 0)
                    {
                        if (ksGruppeByNr.TryGetValue(access.Gruppe, out PgSolmerexGr? existingGruppe))
                        {
                            // changedId is computed before the assignment and written back
                            // afterwards, replacing whatever the Kostenstellengruppe setter does
                            // to Changed. Example: an unchanged item with KostenstellengruppeId 7
                            // and an existingGruppe.Id of 7 yields false; a KostenstellengruppeId
                            // of 0 yields true.
                            bool changedId = item.Changed || item.KostenstellengruppeId == 0 || item.KostenstellengruppeId != existingGruppe.Id;
                            item.Kostenstellengruppe = existingGruppe;
                            item.Changed = changedId;
                        }
                        else
                        {
                            SolmerexGr? solmerexGrp = AccessToPostgreFindGruppe(vbksgruppen, access.Gruppe);
                            if (solmerexGrp != null)
                            {
                                PgSolmerexGr solmerexGruppe = new PgSolmerexGr
                                {
                                    MandantId = mandantPgId,
                                    IstKtr = false,
                                    Nummer = solmerexGrp.Nummer,
                                    Bezeichnung = solmerexGrp.Bezeichnung
                                };
                                item.Kostenstellengruppe = solmerexGruppe;
                                ksGruppeByNr.Add(solmerexGruppe.Nummer, solmerexGruppe);
                            }
                        }
                    }
                    else
                    {
                        // Access group 0 clears only the group id; the Kostenstellengruppe
                        // reference is not touched here.
                        item.KostenstellengruppeId = 0;
                    }
                    // New items are registered by number so the save loop in AccessToPostgre
                    // reaches them.
                    if (!ksDictByNr.ContainsKey(item.Nummer))
                    {
                        ksDictByNr.Add(item.Nummer, item);
                    }
                    // An Id of 0 also counts as a change, so newly created items trigger the save
                    // even when their Changed flag is false.
                    changed = changed || item.Changed || item.Id == 0;
                }
            }
            return changed;
        }

        /// <summary>
        /// Cost unit counterpart of AccessToPostgreKostenstelle. It sets IstKtr to true, matches on
        /// Kostentraegernummer, and resolves groups against ktGruppeByNr and the same Access group
        /// list.
        /// </summary>
        private static bool AccessToPostgreKostentraeger(long mandantPgId, SortedDictionary<long, PgSolmerexGr> ktGruppeByNr, List<SolmerexGr> vbktgruppen, SortedDictionary<long, PgSolmerex> ktDictByNr, List<Ktr> vbktList)
        {
            bool changed = false;
            foreach (Ktr access in vbktList)
            {
                if (access.Kostentraegernummer > 0)
                {
                    ktDictByNr.TryGetValue(access.Kostentraegernummer, out PgSolmerex? item);
                    if (item is null)
                    {
                        item = new PgSolmerex();
                    }
                    item.MandantId = mandantPgId;
                    item.IstKtr = true;
                    item.Nummer = access.Kostentraegernummer;
                    item.Bezeichnung = access.Bezeichnung;
                    item.Buchungssperre = access.Buchungssperre;
                    item.BezeichnungFremd = access.Fremdbezeichnung;
                    item.Jahresuebergreifend = access.Jahreswechsel;
                    item.BeginnSolmerex = access.BeginnKostentraeger;
                    item.EndeSolmerex = access.EndeKostentraeger;
                    item.Selektion = access.Selektion;
                    if (item.BeginnSolmerex > item.EndeSolmerex)
                    {
                        item.EndeSolmerex = DateTime.MaxValue.Date;
                    }

                    if (access.Gruppe != 0)
                    {
                        if (ktGruppeByNr.TryGetValue(access.Gruppe, out PgSolmerexGr? existingGruppe))
                        {
                            // As with cost centres, the group assignment counts as a change only
                            // for an item that is already changed, has no group id, or points to a
                            // different group id.
                            bool changedId = item.Changed || item.KostenstellengruppeId == 0 || item.KostenstellengruppeId != existingGruppe.Id;
                            item.Kostenstellengruppe = existingGruppe;
                            item.Changed = changedId;
                        }
                        else
                        {
                            SolmerexGr? solmerexGrp = AccessToPostgreFindGruppe(vbktgruppen, access.Gruppe);
                            if (solmerexGrp != null)
                            {
                                PgSolmerexGr solmerexGruppe = new PgSolmerexGr
                                {
                                    MandantId = mandantPgId,
                                    IstKtr = true,
                                    Nummer = solmerexGrp.Nummer,
                                    Bezeichnung = solmerexGrp.Bezeichnung
                                };
                                item.Kostenstellengruppe = solmerexGruppe;
                                ktGruppeByNr.Add(solmerexGruppe.Nummer, solmerexGruppe);
                            }
                        }
                    }
                    else
                    {
                        item.KostenstellengruppeId = 0;
                    }
                    if (!ktDictByNr.ContainsKey(item.Nummer))
                    {
                        ktDictByNr.Add(item.Nummer, item);
                    }
                    changed = changed || item.Changed || item.Id == 0;
                }
            }
            return changed;
        }

        /// <summary>
        /// Searches linearly and returns the first Access group with the given number, or null when
        /// none has it. If the list holds duplicate numbers, the earliest one is returned.
        /// </summary>
        private static SolmerexGr? AccessToPostgreFindGruppe(List<SolmerexGr> vbksgruppen, int nummer)
        {
            foreach (var grp in vbksgruppen)
            {
                if (grp.Nummer == nummer)
                {
                    return grp;
                }
            }
            return null;
        }
    }
}
