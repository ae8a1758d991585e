/*
 * Carries bookings from a source bookkeeping store, reached through a per-Mandant connection and
 * its psqlid table, into BuchungBilanz records and keeps the psqlid rows in step. The public
 * Import runs every step inside a Mandant transaction and a second transaction from
 * StartTransaction: it removes deletable bookings, saves importable ones, handles
 * Gewinnverbuchungen in both phases, flags error assignments, recalculates account values, checks
 * AfA bookings and renumbers the affected years. ImportDeletable and ImportImportable report their
 * psqlid ids to ImportUpdatePsqlIdStatus, which writes them in batches. The other private helpers
 * fill lazily cached lookups held on ImportSettings, so one settings object carries state across
 * calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Transactions;

using Vallalia.ComponentModel;
using Vallalia.Data;
using Vallalia.Data.Connector;
using Vallalia.Rechnungswesen.Buchen;
using Vallalia.Stamm;
using Vallalia.Util;
using DrariRia;

[module: System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1020:AvoidNamespacesWithFewTypes", Scope = "namespace", Target = "Vallalia.Rechnungswesen")]
namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Wird für das Buchhaltungsvorprogramm verwendet.
    /// </summary>
	public sealed partial class AccessBuchungManager : BuchungBilanzManager
    {
        #region Methoden
		/// <summary>
		/// Makes sure the cost centre and cost unit caches on settings are loaded and hold the
		/// given numbers. A number of zero or less is skipped. A number missing from the cache is
		/// checked in the database, and a placeholder entry is saved only if
		/// ExistsKostenstelleTraeger returns zero or less.
		/// </summary>
		private void CheckLoadImportKostenstellenTraeger(VallaliaConnectionPool conPool, ImportSettings settings, int kostenstelleNr,
            int kostentraegerNr)
        {
            // The sync runs before the first load, so the dictionaries loaded just below already
            // contain the synced rows; once both caches are set, later calls skip it.
            if(settings.PgKostenstellen == null || settings.PgKostentraeger == null)
                Stamm.KostenstellenTraegerSync.AccessToPostgre(Pool, conPool, settings.PgMandantId, settings.VbMandantNr);
            if(settings.PgKostenstellen == null)
                settings.PgKostenstellen = this.GetManager<KostenstelleManager>().LoadKostenstellenMandant(settings.PgMandant.Id);
            if(settings.PgKostentraeger == null)
                settings.PgKostentraeger = this.GetManager<KostenstelleManager>().LoadKostentraegerMandant(settings.PgMandant.Id);
            if(kostenstelleNr > 0 && !settings.PgKostenstellen.ContainsKey(kostenstelleNr))
            {
                if(this.GetManager<KostenstelleManager>().ExistsKostenstelleTraeger(kostenstelleNr, false, settings.PgMandant.Id) <= 0)
                {
                    Kostenstelle kostenstelle = new Kostenstelle();
                    kostenstelle.IstKtr = false;
                    kostenstelle.MandantId = settings.PgMandantId;
                    kostenstelle.Nummer = kostenstelleNr;
                    kostenstelle.Bezeichnung = "Übernahme Kostenstelle";
                    this.GetManager<KostenstelleManager>().SaveKostenstelleTraeger(kostenstelle);
                }
                // The whole dictionary is reloaded even when the row already existed in the
                // database, so a later call with the same number finds it through ContainsKey and
                // makes no database round trip.
                settings.PgKostenstellen = this.GetManager<KostenstelleManager>().LoadKostenstellenMandant(settings.PgMandant.Id);
            }
            if(kostentraegerNr > 0 && !settings.PgKostentraeger.ContainsKey(kostentraegerNr))
            {
                if(this.GetManager<KostenstelleManager>().ExistsKostenstelleTraeger(kostentraegerNr, true, settings.PgMandant.Id) <= 0)
                {
                    Kostenstelle kostenstelle = new Kostenstelle();
                    kostenstelle.IstKtr = true;
                    kostenstelle.MandantId = settings.PgMandantId;
                    kostenstelle.Nummer = kostentraegerNr;
                    kostenstelle.Bezeichnung = "Übernahme Kostenträger";
                    this.GetManager<KostenstelleManager>().SaveKostenstelleTraeger(kostenstelle);
                }
                // Same refresh as for Kostenstellen, here for the Kostenträger cache.
                settings.PgKostentraeger = this.GetManager<KostenstelleManager>().LoadKostentraegerMandant(settings.PgMandant.Id);
            }
        }

        /// <summary>
        /// Loads full Debitor and Kreditor objects for many account numbers with one batch call per
        /// type. PgDebitoren and PgKreditoren are dereferenced and must be set. Example: {0, 10001,
        /// 10001, 70001} drops the 0 and the duplicate; if 10001 is a Debitor and 70001 a Kreditor,
        /// two groups with one id each are loaded.
        /// </summary>
        private static void PreloadImportKonten(ManagerPool mp, ImportSettings settings, IEnumerable<int> kontenNrs)
        {
            if(kontenNrs == null) throw new ArgumentNullException("kontenNrs");
            Dictionary<KontenTypen, List<PersonenkontoSimple>> dicLoadKonten =
                kontenNrs.Where(x => x != 0).Distinct()
                    .Select(x =>
                    {
                        // The number is looked up as a string index, first among Debitoren and
                        // then among Kreditoren; numbers found in neither give null and are
                        // dropped by OfType.
                        var ret = settings.PgDebitoren.FindKontoByIdxNr(x.ToString());
                        if(ret == null)
                            ret = settings.PgKreditoren.FindKontoByIdxNr(x.ToString());
                        return ret;
                    }).OfType<PersonenkontoSimple>()
                    .Where(x => (settings.PgDebitorenFat == null || !settings.PgDebitorenFat.ContainsKey(x.Id)) &&
                                (settings.PgKreditorenFat == null || !settings.PgKreditorenFat.ContainsKey(x.Id)))
                    .GroupBy(x => x.Typ, x => x).ToDictionary(x => x.Key, x => x.ToList());
            if(dicLoadKonten.TryGetValue(KontenTypen.Debitor, out List<PersonenkontoSimple> deb))
            {
                if(settings.PgDebitorenFat == null) settings.PgDebitorenFat = new Dictionary<long, Debitor>();
                foreach(var d in mp.GetManager<PersonenkontenManager>().LoadPersonenkonten<Debitoren, Debitor>(deb.Select(x => x.Id)))
                {
                    // The ContainsKey check keeps Add from throwing if the loader returns an id
                    // twice or the id is already cached.
                    if(!settings.PgDebitorenFat.ContainsKey(d.Id)) settings.PgDebitorenFat.Add(d.Id, d);
                }
            }
            if(dicLoadKonten.TryGetValue(KontenTypen.Kreditor, out List<PersonenkontoSimple> kred))
            {
                if(settings.PgKreditorenFat == null) settings.PgKreditorenFat = new Dictionary<long, Kreditor>();
                foreach(var k in mp.GetManager<PersonenkontenManager>().LoadPersonenkonten<Kreditoren, Kreditor>(kred.Select(x => x.Id)))
                {
                    if(!settings.PgKreditorenFat.ContainsKey(k.Id)) settings.PgKreditorenFat.Add(k.Id, k);
                }
            }
        }

        /// <summary>
        /// Maps a source account number to a target Konto. It returns Unidentified when the number
        /// is unknown in the source lookups, MissingKonten when it is known there but has no target
        /// account, and None with konto set on success. checkKtoNr receives kontoNr on every path.
        /// </summary>
        private static ImportExportWarnings TryGetImportKonto(ManagerPool mp, ImportSettings settings, long kontoNr, out long checkKtoNr, out Konto konto, out string warningText)
        {
            if(mp == null) throw new ArgumentNullException("mp");
            if(settings == null) throw new ArgumentNullException("settings");
            checkKtoNr = 0;
            konto = null;
            warningText = null;
            bool isSachk = false, isDeb = false, isKred = false;
            // The assignments sit inside a short-circuit chain, so the first lookup that matches
            // wins and the later flags stay false; a number in both VbKonten and VbDebitoren is
            // treated as a Sachkonto.
            if(!(isSachk = settings.VbKonten.ContainsKey((int)kontoNr)) &&
               !(isDeb = settings.VbDebitoren.ContainsKey((int)kontoNr)) &&
               !(isKred = settings.VbKreditoren.ContainsKey((int)kontoNr)))
            {
                checkKtoNr = kontoNr;
                warningText = "Das Konto " + kontoNr + " wurde im Vorprogramm nicht gefunden.";
                return ImportExportWarnings.Unidentified;
            }
            if(isSachk)
            {
                checkKtoNr = kontoNr;
                // Sachkonten are found through the Kontenrahmen of the source Mandant, with the
                // number passed as a string.
                konto = settings.PgSachkonten.FindKontoByPlan(settings.VbMandant.Rechnungswesen.Kontenrahmen, kontoNr.ToString());
                if(konto == null)
                {
                    long ktoNr = checkKtoNr == 0 ? kontoNr : checkKtoNr;
                    warningText = "Das Sachkonto " + ktoNr + " konnte in den neuen Stammdaten nicht gefunden werden.";
                    return ImportExportWarnings.MissingKonten;
                }
            }
            else if(isDeb)
            {
                checkKtoNr = kontoNr;
                IKontoSimple kto = settings.PgDebitoren.FindKontoByIdxNr(kontoNr.ToString());
                if (kto == null) konto = null;
                else
                {
                    if(settings.PgDebitorenFat == null) settings.PgDebitorenFat = new Dictionary<long, Debitor>();
                    // A Debitor is loaded once per id and cached; a null load result is stored
                    // too, so later calls for that id get null from the cache without reloading
                    // and end in MissingKonten.
                    if(!settings.PgDebitorenFat.TryGetValue(kto.Id, out var deb))
                        settings.PgDebitorenFat.Add(kto.Id, deb = mp.GetManager<PersonenkontenManager>().LoadPersonenkonto<Debitor>(kto.Id));
                    konto = deb;
                }
                if(konto == null)
                {
                    long ktoNr = checkKtoNr == 0 ? kontoNr : checkKtoNr;
                    warningText = "Der Debitor " + ktoNr + " konnte in den neuen Stammdaten nicht gefunden werden.";
                    return ImportExportWarnings.MissingKonten;
                }
            }
            else if(isKred)
            {
                checkKtoNr = kontoNr;
                IKontoSimple kto = settings.PgKreditoren.FindKontoByIdxNr(kontoNr.ToString());
                if (kto == null) konto = null;
                else
                {
                    if(settings.PgKreditorenFat == null) settings.PgKreditorenFat = new Dictionary<long, Kreditor>();
                    // Same lazy load and cache as for Debitoren, on the Kreditor cache.
                    if(!settings.PgKreditorenFat.TryGetValue(kto.Id, out var deb))
                        settings.PgKreditorenFat.Add(kto.Id, deb = mp.GetManager<PersonenkontenManager>().LoadPersonenkonto<Kreditor>(kto.Id));
                    konto = deb;
                }
                if(konto == null)
                {
                    long ktoNr = checkKtoNr == 0 ? kontoNr : checkKtoNr;
                    warningText = "Der Kreditor " + ktoNr + " konnte in den neuen Stammdaten nicht gefunden werden.";
                    return ImportExportWarnings.MissingKonten;
                }
            }
            if(konto == null)
            {
                long ktoNr = checkKtoNr == 0 ? kontoNr : checkKtoNr;
                warningText = "Für das Konto " + ktoNr + " konnte in den neuen Stammdaten kein passendes Konto gefunden werden.";
                return ImportExportWarnings.Unidentified;
            }
            return ImportExportWarnings.None;
        }

        /// <summary>
        /// Convenience overload that opens its own connection pool on Laufwerk and disposes it once
        /// the import has finished or thrown.
        /// </summary>
        public void Import(ImportDatas import)
        {
            if (import == null) throw new System.ArgumentNullException("import");
            // An import carrying an abort error is rejected before any connection is opened.
            if(import.ErrorAbort != ImportExportWarnings.None)
                throw new System.ArgumentException("Das übergebene Importobjekt beinhaltet einen Abbruchfehler.", "import");

            using (var conPool = new VallaliaConnectionPool(Laufwerk))
            {
                Import(conPool, import);
            }
        }

        /// <summary>
        /// Runs the whole import inside two transactions. Both Commit calls come only after every
        /// step has run, so an exception in any step skips them. The import object is marked as
        /// done only after the commits, and a second call with the same object then throws
        /// InvalidOperationException.
        /// </summary>
        [ReadWriteDbAccess]
        public void Import(VallaliaConnectionPool conPool, ImportDatas import)
        {
            if(conPool == null) throw new ArgumentNullException("conPool");
            if (import == null) throw new ArgumentNullException("import");
            if(import.ErrorAbort != ImportExportWarnings.None)
                throw new System.ArgumentException("Das übergebene Importobjekt beinhaltet einen Abbruchfehler.", "import");
			if(import.IsImportedExported)
				throw new System.InvalidOperationException("Die Daten wurden bereits importiert.");
            LoadPsqlIds(conPool, import.Settings);
            // The Mandant connection is taken from the pool by the source Mandant number; all
            // psqlid statements below run on it.
            VallaliaDbConnection mandCon = conPool.GetMand(import.Settings.VbMandant.Nummer, true);
            using(VallaliaDbTransaction trMand = mandCon.StartTransaction())
            using(VallaliaDbTransaction trAccess = StartTransaction())
            {
                // changedBuchungen gathers every removed and saved booking so the recalculation
                // step covers both; gewinnverbucht keeps only the profit postings for the
                // Bilanzergebnis step.
                List<BuchungBilanz> changedBuchungen = new List<BuchungBilanz>();
                List<BuchungBilanz> gewinnverbucht = new List<BuchungBilanz>();

                // Buchungen löschen
                OnStatusChanged(new StatusChangedEventArgs("Entfernt die ungültigen Buchungen laut Vorprogramm...", -2));
                // Deleted bookings also lose their psqlid rows here, since the action is Delete.
                changedBuchungen.AddRange(ImportDeletable(mandCon, import.GetDeletable(), ImportPgSqlIdDbAction.Delete));
                var gewinnverb = import.GetGewinnverbuchungen(true);
                if (gewinnverb.Count > 0)
                {
                    // Gewinnverbuchungen returned for the removal phase are removed directly and
                    // tracked in both lists.
                    this.RemoveBuchungBilanz(gewinnverb);
                    changedBuchungen.AddRange(gewinnverb);
                    gewinnverbucht.AddRange(gewinnverb);
                }

                // Buchungen speichern
                OnStatusChanged(new StatusChangedEventArgs("Übernimmt die Buchungen aus dem Vorprogramm...", -2));
                changedBuchungen.AddRange(ImportImportable(mandCon, import));
                gewinnverb = import.GetGewinnverbuchungen(false);
                if (gewinnverb.Count > 0)
                {
                    // After the importable bookings are saved, the Gewinnverbuchungen for the save
                    // phase are stored and tracked the same way.
                    this.SaveBuchungBilanz(gewinnverb);
                    changedBuchungen.AddRange(gewinnverb);
                    gewinnverbucht.AddRange(gewinnverb);
                }

                // temporär erfasste Buchungen löschen
                OnStatusChanged(new StatusChangedEventArgs("Entfernt die temp. erfassten Buchungen laut Vorprogramm...", -2));
                // These bookings are removed but their psqlid rows are only set to Imported, not
                // deleted; the returned list is discarded, so they do not take part in the
                // recalculation.
                ImportDeletable(mandCon, import.GetDeletableAfterImport(), ImportPgSqlIdDbAction.Update);

                // Fehlerzuordnungen setzen
                OnStatusChanged(new StatusChangedEventArgs("Setzt Fehlerzuordnungen...", -2));
                if(import.ErrorZuordnungen.Count > 0)
                {
                    List<int> ids = new List<int>();
                    foreach (var pqlObj in import.ErrorZuordnungen)
                    {
                        ids.Add(pqlObj.Id);
                    }
                    // Every assignment that failed is marked HasError in one batched update.
                    ImportUpdatePsqlIdStatus(mandCon, ids, ImportPgSqlIdDbAction.Update, PsqlIdStatus.HasError);
                }

                // Kontenwerte und Spalten setzen
                if(changedBuchungen.Count > 0)
                {
                    // With the setting off, no extra action is passed. With it on, every enum
                    // value except None, Saldo and AutoGewinn is combined; for an enum of None,
                    // Saldo, AutoGewinn, X and Y the result is X | Y.
                    CalculationActions a = CalculationActions.None;
                    if(import.Settings.IgnoreCalculationKontenwerteAndAutoGewinn)
                    {
                        foreach(CalculationActions ca in Enum.GetValues(typeof(CalculationActions)))
                        {
                            switch(ca)
                            {
                                case CalculationActions.None:
                                    break;
                                case CalculationActions.Saldo:
                                    break;
                                case CalculationActions.AutoGewinn:
                                    break;
                                default:
                                    a |= ca;
                                    break;
                            }
                        }
                    }
                    OnStatusChanged(new StatusChangedEventArgs("Kontenwerte werden gesetzt...", -2));
                    CheckDoCalculation(changedBuchungen, a);
                }
                // The Bilanzergebnis is recalculated only when profit postings were removed or
                // saved above.
                if(gewinnverbucht.Count > 0)
                {
                    OnStatusChanged(new StatusChangedEventArgs("Bilanzergebnis wird gesetzt...", -2));
                    CalculateBilanzergebnisErgebnisverteilung(import.Settings.PgMandant.Id, gewinnverbucht);
                }

                // AfA Import prüfen und und zusätzliche benötigte Buchungen (Abschreibung bzw. Anschaffung) hinzufügen
                OnStatusChanged(new StatusChangedEventArgs("AfA Buchungen werden geprüft...", -2));
                // Runs after all bookings are in place, using the source-to-target assignments of
                // the import.
                CheckImportAfaBuchungen(import.Settings, import.GetAccessPostgreZuordnung());

                // Buchungsnummerierung prüfen und gegebenenfalls korrigieren
                OnStatusChanged(new StatusChangedEventArgs("Buchungsnummerierung wird geprüft...", -2));
                // Collects the distinct Wirtschaftsjahr ids for the current year and its Vorjahre;
                // the Contains check drops duplicates.
                List<long> wijahr = new List<long>();
                foreach (var wj in GetWirtschaftsjahre(import.Settings,
                    import.Settings.WirtschaftsjahrId, import.Settings.Vorjahre))
                {
                    if(!wijahr.Contains(wj.Key.Id)) wijahr.Add(wj.Key.Id);
                }
                if(wijahr.Count > 0)
                {
                    // Renumbering runs separately for single and combined bookings, passing the
                    // Info and Storno Kennzeichen each time.
                    ReOrderBuchungen(import.Settings.PgMandantId, BuchungBilanzTypen.Einzel, wijahr,
                        new[] { BuchungswertKennzeichen.Info, BuchungswertKennzeichen.Storno });
                    ReOrderBuchungen(import.Settings.PgMandantId, BuchungBilanzTypen.Zusammen, wijahr,
                        new[] { BuchungswertKennzeichen.Info, BuchungswertKennzeichen.Storno });
                }

                // Transaktionen ausführen
                if(trMand != null) trMand.Commit();
                // The Mandant transaction is committed before the second one.
                if(trAccess != null) trAccess.Commit();
            }
            import.IsImportedExported = true;
            // Sends the final status with no text and -1, after the -2 updates sent during the
            // steps.
            OnStatusChanged(new StatusChangedEventArgs(null, -1));
        }

        /// <summary>
        /// Removes the given bookings and applies psqlidAction to their psqlid rows: Delete removes
        /// the rows, Update sets them to Imported. An empty dictionary returns an empty list and
        /// touches neither the bookings nor the database.
        /// </summary>
        private List<BuchungBilanz> ImportDeletable(VallaliaDbConnection mandCon, IDictionary<BuchungBilanz, PsqlIdObject> deletable,
            ImportPgSqlIdDbAction psqlIdAction)
        {
            if(mandCon == null) throw new System.ArgumentNullException("mandCon");
            if(deletable == null) throw new System.ArgumentNullException("deletable");
            List<BuchungBilanz> changedBuchungen = new List<BuchungBilanz>();
            if (deletable.Count > 0)
            {
                List<int> del_psqlIdListIds = new List<int>();
                List<BuchungBilanz> del_psqlListBuchungen = new List<BuchungBilanz>();
                foreach (KeyValuePair<BuchungBilanz, PsqlIdObject> kvp in deletable)
                {
                    del_psqlListBuchungen.Add(kvp.Key);
                    del_psqlIdListIds.Add(kvp.Value.Id);
                }

                // The flag is set on every booking before RemoveBuchungBilanz runs, so the removal
                // sees it for each of them.
                del_psqlListBuchungen.ForEach(x => x.ZusatzInfo.IgnoreOnDeleteDocumentsToPool = true);
                RemoveBuchungBilanz(del_psqlListBuchungen);
                ImportUpdatePsqlIdStatus(mandCon, del_psqlIdListIds, psqlIdAction,
                    PsqlIdStatus.Imported);
                changedBuchungen.AddRange(del_psqlListBuchungen);
            }
            return changedBuchungen;
        }

        /// <summary>
        /// Saves importable bookings and records them in psqlid. Example: booking 0 with psqlid 17
        /// goes to the insert/update list and row 17 gets the new booking id; booking 5 with psqlid
        /// 0 gets a new row; booking 5 with psqlid 17 only gets the batched status update.
        /// </summary>
        private List<BuchungBilanz> ImportImportable(VallaliaDbConnection mandCon, ImportDatas import)
        {
            if(mandCon == null) throw new System.ArgumentNullException("mandCon");
            if(import == null) throw new System.ArgumentNullException("import");
            List<BuchungBilanz> changedBuchungen = new List<BuchungBilanz>();
            var importable = import.GetImportable();
            // Runs even with nothing to import when processed assignments exist, so their status
            // is still set.
            if(importable.Count > 0 || import.ProcessedZuordnungen.Count > 0)
            {
                List<int> imp_psqlIdListIds = new List<int>();
                if(importable.Count > 0)
                {
                    List<KeyValuePair<BuchungBilanz, PsqlIdObject>> imp_psqlListInsertUpdate = new List<KeyValuePair<BuchungBilanz, PsqlIdObject>>();
                    List<BuchungBilanz> imp_psqlListBuchunen = new List<BuchungBilanz>();
                    foreach (KeyValuePair<BuchungBilanz, PsqlIdObject> kvp in importable)
                    {
                        imp_psqlListBuchunen.Add( kvp.Key);
                        if(kvp.Key.Id == 0 || kvp.Value.Id == 0)
                        {
                            // A booking marked Geloescht gets no psqlid insert or update, but it
                            // is still passed to the save below.
                            if(!kvp.Key.Geloescht) imp_psqlListInsertUpdate.Add(kvp);
                        }
                        else
                        {
                            imp_psqlIdListIds.Add(kvp.Value.Id);
                        }
                    }

                    SaveBuchungBilanz(imp_psqlListBuchunen); // Id soll gesetzt werden !!!!!
                    SaveSondermeldungenMOSS(imp_psqlListBuchunen);
                    var com_kom = Pool.GetManager<GliederungKontoKommentarManager>();
                    // Comments only exist on BuchungBilanzImport instances; a comment with Id 0 is
                    // inserted, a changed one is updated, and Changed is reset in every case so a
                    // repeated pass does not write it again.
                    foreach (KeyValuePair<BuchungBilanz, PsqlIdObject> kvp in importable)
                    {
                        var coms = ((kvp.Key as BuchungBilanzImport)?.ImportKommentare);
                        if(coms != null)
                        {
                            foreach(var com in coms)
                            {
                                if(com.Id == 0)
                                    com_kom.InsertNew(com);
                                else if(com.Changed)
                                    com_kom.UpdateExisting(com);
                                com.Changed = false;
                            }
                        }
                    }

                    // This loop must follow the save, because both statements write bb.Id into the
                    // psqlid column.
                    foreach(KeyValuePair<BuchungBilanz, PsqlIdObject> kvp in imp_psqlListInsertUpdate)
                    {
                        BuchungBilanz bb = kvp.Key;
                        PsqlIdObject pqlObj = kvp.Value;
                        if(pqlObj.Id == 0)
                        {
                            // A new psqlid row stores Zeitraum, Buchungsart, Erfassung, the saved
                            // booking id, the Imported status and the current time.
                            string sql = @"INSERT INTO psqlid(zeitraum, buchungsart, erfassung, psqlid, [status], psqldatum) " +
                                "VALUES(" + pqlObj.Zeitraum + ", " + (int)pqlObj.Buchungsart + ", " + pqlObj.Erfassung + ", " +
                                bb.Id + ", " + (int)PsqlIdStatus.Imported + ", NOW())";
                            VallaliaDataConnector.ExecuteNonQuery(mandCon, sql);
                        }
                        else
                        {
                            // An existing psqlid row is relinked to the booking id set by the save
                            // and marked Imported.
                            VallaliaDataConnector.ExecuteNonQuery(mandCon, "UPDATE psqlid SET [status] = " + (int)PsqlIdStatus.Imported + ", " +
                                "psqlid = " + bb.Id + ", psqldatum = NOW() WHERE [id] = " + pqlObj.Id);
                        }
                    }
                    changedBuchungen.AddRange(imp_psqlListBuchunen);
                }
                if(import.ProcessedZuordnungen.Count > 0)
                {
                    foreach(var pqlObj in import.ProcessedZuordnungen)
                    {
                        // Processed assignments join the same id list as the fully linked
                        // bookings, so one batched update covers both.
                        imp_psqlIdListIds.Add(pqlObj.Id);
                    }
                }
                ImportUpdatePsqlIdStatus(mandCon, imp_psqlIdListIds, ImportPgSqlIdDbAction.Update,
                    PsqlIdStatus.Imported);
            }
            return changedBuchungen;
        }
        #endregion

        #region Import PSQLID Hilfsmethoden
        /// <summary>
        /// Writes psqlid changes in batches of up to 501 ids, flushing once a batch exceeds 500.
        /// Example: 1200 ids give statements with 501, 501 and 198 ids. Delete ignores status, and
        /// any other action value writes nothing.
        /// </summary>
        private static void ImportUpdatePsqlIdStatus(VallaliaDbConnection mandCon, List<int> psqlIdListIds,
            ImportPgSqlIdDbAction psqlIdAction, PsqlIdStatus status)
        {
            if (psqlIdAction == ImportPgSqlIdDbAction.Delete)
            {
                List<int> listWithMax = new List<int>();
                foreach(var id in psqlIdListIds)
                {
                    listWithMax.Add(id);
                    if(listWithMax.Count > 500)
                    {
                        // The ids are joined into the IN list by VallaliaDbUtils for the
                        // connection's server type.
                        VallaliaDataConnector.ExecuteNonQuery(mandCon, "DELETE FROM psqlid WHERE [id] IN(" +
                            VallaliaDbUtils.JoinCollection(listWithMax, mandCon.ServerType) + ")");
                        listWithMax.Clear();
                    }
                }
                if(listWithMax.Count > 0)
                {
                    VallaliaDataConnector.ExecuteNonQuery(mandCon, "DELETE FROM psqlid WHERE [id] IN(" +
                        VallaliaDbUtils.JoinCollection(listWithMax, mandCon.ServerType) + ")");
                }
            }
            else if(psqlIdAction == ImportPgSqlIdDbAction.Update)
            {
                List<int> listWithMax = new List<int>();
                foreach(var id in psqlIdListIds)
                {
                    listWithMax.Add(id);
                    if(listWithMax.Count > 500)
                    {
                        // Each batch sets the given status and stamps psqldatum with the current
                        // time.
                        VallaliaDataConnector.ExecuteNonQuery(mandCon, "UPDATE psqlid SET [status] = " + (int)status + ", " +
                            "psqldatum = NOW() WHERE [id] IN(" + VallaliaDbUtils.JoinCollection(listWithMax, mandCon.ServerType) + ")");
                        listWithMax.Clear();
                    }
                }
                if(listWithMax.Count > 0)
                {
                    VallaliaDataConnector.ExecuteNonQuery(mandCon, "UPDATE psqlid SET [status] = " + (int)status + ", " +
                            "psqldatum = NOW() WHERE [id] IN(" + VallaliaDbUtils.JoinCollection(listWithMax, mandCon.ServerType) + ")");
                }
            }
        }
		#endregion
	}
}
