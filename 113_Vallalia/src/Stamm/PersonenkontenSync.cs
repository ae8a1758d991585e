/*
 * Copies debtor and creditor accounts from an Access mandant database into PostgreSQL, and copies
 * a single PostgreSQL account back into Access. The three AccessToPostgre overloads hand off to
 * one another: the first reads the mandant's chart-of-accounts number, the second loads the Access
 * debtor and creditor lists and the bank table, and the third does the mapping. That third
 * overload syncs cost centres, loads the PostgreSQL accounts that already exist by number, and
 * copies the fields account by account into objects it keeps in memory. It then adds SEPA mandate
 * data and countries, saves the accounts, and runs a second save for group and consolidation
 * links, because those links need the ids that the first save produces. PostgreToAccess runs the
 * other way: it loads the referenced data, finds or creates the Access account, copies the fields
 * and saves it through the debtor or creditor path.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Vallalia;
using Vallalia.Data;
using Vallalia.Rechnungswesen;
using DrariRia;
using Newtonsoft.Json;

namespace Vallalia.Stamm
{
    /// <summary>
    /// Erlaubt das Synchronisieren der Personenkontendaten von der AccessDatenbank zur der PostgreSQL Datenbank synchronisiert.
    /// </summary>
    public static class PersonenkontenSync
    {
        /// <summary>
        /// Synchronisiert die Personenkontendaten aus der Accessdatenbank in die PostgreSQL Datenbank.
        /// </summary>
        /// <param name="managerPool">Der ManagerPool für den Zugriff auf den PostgreSQL Server.</param>
        /// <param name="conPool">Der ConnectionPool für den Zugriff auf die AccessDatenbanken.</param>
        /// <param name="mandantPgId">Die Datenbasis des Mandanten im PostgreSQL Server.</param>
        /// <param name="mandantVbNr">Die Mandantennummer der AccessDatenbank.</param>
        /// <param name="syncKonten">Die Nummern der zu synchronisierenden Konten.</param>
        /// <returns>true, falls Konten gespeichert oder Konzern- bzw. Konsolidierungskonten hinterlegt wurden.</returns>
        public static bool AccessToPostgre(ManagerPool managerPool, VallaliaConnectionPool conPool, long mandantPgId, int mandantVbNr, IEnumerable<long> syncKonten)
        {
            // These checks run before the cast to uint below; a negative mandant number would
            // otherwise wrap to a large unsigned value.
            if (managerPool == null)
                throw new ArgumentNullException(nameof(managerPool));
            if (conPool == null)
                throw new ArgumentNullException(nameof(conPool));
            if (mandantPgId <= 0)
                throw new ArgumentException("Ungültige Mandanten-Id angegeben.", nameof(mandantPgId));
            if (mandantVbNr <= 0)
                throw new ArgumentException("Ungültige Mandantennummer angegeben.", nameof(mandantVbNr));
            if (syncKonten == null)
                throw new ArgumentNullException(nameof(syncKonten));

            // Reads the mandant through the connection returned by conPool.GetOrg(0), only to take
            // its Kontenrahmen, which becomes the kontenplaNr of the next overload.
            var mand = MandantenManager.LoadMandant<MandantBase>(conPool.GetOrg(0), (uint)mandantVbNr);

            return AccessToPostgre(managerPool, conPool, mandantPgId, mandantVbNr, mand.Rechnungswesen.Kontenrahmen, syncKonten);
        }

        /// <summary>
        /// Synchronisiert die Personenkontendaten aus der Accessdatenbank in die PostgreSQL Datenbank.
        /// </summary>
        /// <param name="managerPool">Der ManagerPool für den Zugriff auf den PostgreSQL Server.</param>
        /// <param name="conPool">Der ConnectionPool für den Zugriff auf die AccessDatenbanken.</param>
        /// <param name="mandantPgId">Die Datenbasis des Mandanten im PostgreSQL Server.</param>
        /// <param name="mandantVbNr">Die Mandantennummer der AccessDatenbank.</param>
        /// <param name="kontenplaNr">Die verwendete zu synchronisierender Kontenplan.</param>
        /// <param name="syncKonten">Die Nummern der zu synchronisierenden Konten.</param>
        /// <returns>true, falls Konten gespeichert oder Konzern- bzw. Konsolidierungskonten hinterlegt wurden.</returns>
        public static bool AccessToPostgre(ManagerPool managerPool, VallaliaConnectionPool conPool, long mandantPgId, int mandantVbNr, long kontenplaNr, IEnumerable<long> syncKonten)
        {
            // This overload has no argument checks of its own, so the Access reads and the bank
            // load happen before the checks in the third overload run.
            var vbDebitoren = PersKontenManager.GetDebitoren(conPool.GetMand((uint)mandantVbNr));
            var vbKreditoren = PersKontenManager.GetKreditoren(conPool.GetMand((uint)mandantVbNr));

            // Banks keyed by BLZ; CreateUpdateBankverbindung uses them to turn an Access bank code
            // into a PostgreSQL bank id.
            var banken = LoadBanken(managerPool);

            return AccessToPostgre(managerPool, conPool, mandantPgId, mandantVbNr, kontenplaNr, syncKonten, vbDebitoren, vbKreditoren, banken);
        }

        /// <summary>
        /// Synchronisiert die Personenkontendaten aus der Accessdatenbank in die PostgreSQL Datenbank.
        /// </summary>
        /// <param name="managerPool">Der ManagerPool für den Zugriff auf den PostgreSQL Server.</param>
        /// <param name="conPool">Der ConnectionPool für den Zugriff auf die AccessDatenbanken.</param>
        /// <param name="mandantPgId">Die Datenbasis des Mandanten im PostgreSQL Server.</param>
        /// <param name="mandantVbNr">Die Mandantennummer der AccessDatenbank.</param>
        /// <param name="kontenplaNr">Die verwendete zu synchronisierender Kontenplan.</param>
        /// <param name="syncKonten">Die Nummern der zu synchronisierenden Konten.</param>
        /// <param name="vbDebitoren">Debitoren der Access-Datenbank.</param>
        /// <param name="vbKreditoren">Kreditoren der Access-Datenbank.</param>
        /// <param name="banken">Banken für Zuweisung.</param>
        /// <returns>true, falls Konten gespeichert oder Konzern- bzw. Konsolidierungskonten hinterlegt wurden.</returns>
        [CLSCompliant(false)]
        public static bool AccessToPostgre(
            ManagerPool managerPool,
            VallaliaConnectionPool conPool,
            long mandantPgId,
            int mandantVbNr,
            long kontenplaNr,
            IEnumerable<long> syncKonten,
            PersKonten vbDebitoren,
            PersKonten vbKreditoren,
            Dictionary<uint, DrariRia.Bank> banken)
        {
            if (managerPool == null)
                throw new ArgumentNullException(nameof(managerPool));
            if (conPool == null)
                throw new ArgumentNullException(nameof(conPool));
            if (mandantPgId <= 0)
                throw new ArgumentException("Ungültige Mandanten-Id angegeben.", nameof(mandantPgId));
            if (mandantVbNr <= 0)
                throw new ArgumentException("Ungültige Mandantennummer angegeben.", nameof(mandantVbNr));
            if (syncKonten == null)
                throw new ArgumentNullException(nameof(syncKonten));
            // An empty number list returns false before anything is read or written, and that
            // includes the cost-centre sync.
            if (!syncKonten.Any())
                return false;
            // Runs before the cost centres are loaded further down, so that load reflects whatever
            // this sync writes; the debtor cost-centre lookup works on that loaded set.
            KostenstellenTraegerSync.AccessToPostgre(managerPool, conPool, mandantPgId, mandantVbNr);
            // Holds the PostgreSQL ids of the requested numbers that already exist. When there are
            // none, an empty collection takes the place of a database load, and every account is
            // then created new.
            var pgKonten = LoadSyncKontenExistingIds(managerPool, mandantPgId, syncKonten);
            var pgSecKonten = (pgKonten.Count == 0) ? new Personenkonten<Personenkonto>() : managerPool.GetManager<PersonenkontenManager>().LoadPersonenkonten<Personenkonten<Personenkonto>, Personenkonto>(mandantPgId, ArchivKennzeichnen.None, pgKonten);
            var echtzeitDefFibuId = managerPool.GetManager<SachkontenManager>().FindKontoIdWithFunction(mandantPgId, Kontenfunktionen.DebitoreinzelStandard, kontenplaNr, ArchivKennzeichnen.None);
            var jahresuWAuswFibuId = managerPool.GetManager<SachkontenManager>().FindKontoIdWithFunction(mandantPgId, Kontenfunktionen.Jahresueberschuss, kontenplaNr, ArchivKennzeichnen.None);
            // Maps each Sachkonto id to its numbers, one per chart of accounts, as pairs of chart
            // number and account number.
            var ktnMapping = managerPool.GetManager<SachkontenManager>().LoadKontenzuordnungMandant(mandantPgId);
            var kostenstellen = managerPool.GetManager<KostenstelleManager>().LoadKostenstellenMandant(mandantPgId);

            // Inverts that mapping to account number -> Sachkonto id, for the selected chart only.
            // For example, with kontenplaNr 3, {17: {(3,"1400")}, 22: {(3,"1400"),(4,"1200")}}
            // gives {"1400": 17}, because the first id enumerated for a number wins.
            var sachKontenMapping = new Dictionary<string, long>();
            foreach (var kontenId in ktnMapping.Keys)
            {
                foreach (var nummer in ktnMapping[kontenId])
                {
                    if (nummer.Key != kontenplaNr)
                        continue;

                    if (!sachKontenMapping.ContainsKey(nummer.Value))
                        sachKontenMapping.Add(nummer.Value, kontenId);
                }
            }

            var pkManager = managerPool.GetManager<PersonenkontodatenManager>();

            // debitoren gets only debtors that have DebitorDaten, for the SEPA mandate step.
            // alleKonten gets every mapped account, for the country step. zuSpeichernList holds
            // the accounts that are saved.
            var debitoren = new List<(PersKonto VbPk, Personenkonto PgPk)>();
            var alleKonten = new List<(PersKonto VbPk, Personenkonto PgPk)>();
            var zuSpeichernList = new List<Personenkonto>();
            foreach (var kontoNr in syncKonten)
            {
                // Each number is looked up as a debtor first and then as a creditor, so a debtor
                // wins when both share a number. Numbers missing from Access are skipped entirely.
                var vbPk = vbDebitoren.GetPersKonto((ulong)kontoNr) ?? vbKreditoren.GetPersKonto((ulong)kontoNr);
                if (vbPk == null)
                    continue;

                // Existing accounts are matched by their number as a string. A new one is created
                // as Debitor or Kreditor according to the Access type, and gets an initial data
                // record dated DateTime.MinValue.
                var pgPk = pgSecKonten.FindKontoByIdxNr(kontoNr.ToString());
                if (pgPk == null)
                {
                    pgPk = vbPk.Typ == PersKontenTyp.Debitor ? (Personenkonto)new Debitor() : new Kreditor();
                    pgPk.AddDaten(DateTime.MinValue);
                }

                // These header fields are set even when CurrentDaten is null. Such an account is
                // not added to any list below, though, so it is neither saved nor given mandates
                // or a country.
                pgPk.Kontenart = vbPk.Typ == PersKontenTyp.Debitor ? Kontenarten.Debitor : Kontenarten.Kreditor;
                pgPk.Nummer = kontoNr.ToString();
                pgPk.MandantId = mandantPgId;
                pgPk.AnzeigeOpos = vbPk.OposFreigabe;
                pgPk.IDNummer = vbPk.IdNummer;
                pgPk.Konteninfo = vbPk.Konteninfo;
                pgPk.BeginnKonto = vbPk.BeginnKonto;
                pgPk.EndeKonto = vbPk.EndeKonto;

                if (pgPk.CurrentDaten != null)
                {
                    pgPk.CurrentDaten.BezeichnungFibu = vbPk.Bezeichnung;
                    pgPk.CurrentDaten.Abstimmen = vbPk.IsAbstimmen;

                    // The Access collective account number is resolved through the inverted chart
                    // mapping. A zero number and a number missing from the mapping both store 0.
                    if (vbPk.Sammelkonto > 0)
                    {
                        if (sachKontenMapping.TryGetValue(vbPk.Sammelkonto.ToString(), out var mappedSkId))
                            pgPk.CurrentDaten.SammelKontoId = mappedSkId;
                        else
                            pgPk.CurrentDaten.SammelKontoId = 0;    // Dieser Fall sollte generell nicht eintreten
                    }
                    else
                        pgPk.CurrentDaten.SammelKontoId = 0;

                    // Same resolution for the Sachkonto: a number without a mapping, or zero,
                    // stores 0.
                    if (vbPk.Sachkonto > 0)
                    {
                        if (sachKontenMapping.TryGetValue(vbPk.Sachkonto.ToString(), out var mappedSkId))
                            pgPk.CurrentDaten.SachkontoId = mappedSkId;
                        else
                            pgPk.CurrentDaten.SachkontoId = 0;
                    }
                    else
                        pgPk.CurrentDaten.SachkontoId = 0;

                    // Interpolation turns Selektion into a string, and a null value becomes an
                    // empty string.
                    pgPk.CurrentDaten.Selektion = $"{vbPk.Selektion}";

                    // The day counts are narrowed to short; the skonto rates are copied unchanged.
                    pgPk.CurrentDaten.Nettotage = (short)vbPk.Nettotage;
                    pgPk.CurrentDaten.Skontotage1 = (short)vbPk.TageSkonto1;
                    pgPk.CurrentDaten.Skontosatz1 = vbPk.ProzentSkonto1;
                    pgPk.CurrentDaten.Skontotage2 = (short)vbPk.TageSkonto2;
                    pgPk.CurrentDaten.Skontosatz2 = vbPk.ProzentSkonto2;
                    pgPk.CurrentDaten.Skontotage3 = (short)vbPk.TageSkonto3;
                    pgPk.CurrentDaten.Skontosatz3 = vbPk.ProzentSkonto3;
                    pgPk.CurrentDaten.Skontotage4 = (short)vbPk.TageSkonto4;
                    pgPk.CurrentDaten.Skontosatz4 = vbPk.ProzentSkonto4;
                    pgPk.CurrentDaten.Skontotage5 = (short)vbPk.TageSkonto5;
                    pgPk.CurrentDaten.Skontosatz5 = vbPk.ProzentSkonto5;

                    // Only accounts that already exist in PostgreSQL (Id > 0) have stored bank
                    // connections. Loading them first lets the helper below update those objects,
                    // rather than create new ones next to them.
                    if (pgPk.Id > 0)
                    {
                        pkManager.LoadBankverbindung1(pgPk.CurrentDaten, true);
                        pkManager.LoadBankverbindung2(pgPk.CurrentDaten, true);
                        pkManager.LoadBankverbindung3(pgPk.CurrentDaten, true);
                        pkManager.LoadBankverbindung4(pgPk.CurrentDaten, true);
                        pkManager.LoadBankverbindung5(pgPk.CurrentDaten, true);
                    }

                    // A property cannot be passed by ref, so each connection is copied to a local,
                    // created or cleared by the helper, and written back. For example, Access BLZ
                    // 0 with an empty IBAN clears an existing connection1 and leaves a null one
                    // null.
                    var bv1 = pgPk.CurrentDaten.Bankverbindung1;
                    CreateUpdateBankverbindung(ref bv1, (uint)vbPk.Bankleitzahl1, vbPk.Kontonummer1.ToString(), vbPk.IBAN1, banken);
                    pgPk.CurrentDaten.Bankverbindung1 = bv1;

                    var bv2 = pgPk.CurrentDaten.Bankverbindung2;
                    CreateUpdateBankverbindung(ref bv2, (uint)vbPk.Bankleitzahl2, vbPk.Kontonummer2.ToString(), vbPk.IBAN2, banken);
                    pgPk.CurrentDaten.Bankverbindung2 = bv2;

                    var bv3 = pgPk.CurrentDaten.Bankverbindung3;
                    CreateUpdateBankverbindung(ref bv3, (uint)vbPk.Bankleitzahl3, vbPk.Kontonummer3.ToString(), vbPk.IBAN3, banken);
                    pgPk.CurrentDaten.Bankverbindung3 = bv3;

                    var bv4 = pgPk.CurrentDaten.Bankverbindung4;
                    CreateUpdateBankverbindung(ref bv4, (uint)vbPk.Bankleitzahl4, vbPk.Kontonummer4.ToString(), vbPk.IBAN4, banken);
                    pgPk.CurrentDaten.Bankverbindung4 = bv4;

                    var bv5 = pgPk.CurrentDaten.Bankverbindung5;
                    CreateUpdateBankverbindung(ref bv5, (uint)vbPk.Bankleitzahl5, vbPk.Kontonummer5.ToString(), vbPk.IBAN5, banken);
                    pgPk.CurrentDaten.Bankverbindung5 = bv5;

                    // Creditor-only data. The payment method is changed only when Access says
                    // cheque, and any other Access value keeps the existing PostgreSQL method. The
                    // tax number is overwritten only when Access has a non-empty one.
                    if (vbPk.Typ == PersKontenTyp.Kreditor && vbPk.KreditorDaten != null)
                    {
                        pgPk.Kundennummer = vbPk.KreditorDaten.Kundennummer;
                        pgPk.CurrentDaten.IstBevorzugteZahlung = vbPk.KreditorDaten.BevorzugteZahlung;
                        pgPk.Zahlungssperre = vbPk.KreditorDaten.Zahlungssperre;
                        if (vbPk.KreditorDaten.ZahlArt == ZahlungsArten.Scheck)
                            pgPk.CurrentDaten.Zahlungsart = Zahlungskennzeichen.Scheck;
                        if (!String.IsNullOrEmpty(vbPk.KreditorDaten.Steuernummer))
                            pgPk.Steuernummer = vbPk.KreditorDaten.Steuernummer;
                    }
                    else if (vbPk.Typ == PersKontenTyp.Debitor && vbPk.DebitorDaten != null)
                    {
                        pgPk.Kundennummer = vbPk.DebitorDaten.Kundennummer;
                        pgPk.CurrentDaten.MhngOhneGebuehr = vbPk.DebitorDaten.Mahngebuehren;
                        pgPk.CurrentDaten.MhngOhneZinsen = vbPk.DebitorDaten.Zinsbelastung;
                        pgPk.CurrentDaten.IsFactoring = vbPk.DebitorDaten.FactoringTeilnahme;
                        pgPk.CurrentDaten.Obligonummer = vbPk.DebitorDaten.ObligoNummer;
                        // Maps the Access direct-debit settings onto the PostgreSQL enum. No
                        // collection gives Keine, Access type 0 gives BasisLastschrift, and
                        // Abbuchung gives FirmenLastschrift; any other Access value stays Keine.
                        // SetMandantsRefenzen later derives the SEPA sequence type from this
                        // value.
                        Vallalia.LastschriftArten lArt = Vallalia.LastschriftArten.Keine;
                        if (!vbPk.DebitorDaten.EinzugAbbuchung)
                            lArt = Vallalia.LastschriftArten.Keine;
                        else if ((int)vbPk.DebitorDaten.LastschriftArt == 0)
                            lArt = Vallalia.LastschriftArten.BasisLastschrift;
                        else if (vbPk.DebitorDaten.LastschriftArt == LastschriftArten.Abbuchung)
                            lArt = Vallalia.LastschriftArten.FirmenLastschrift;
                        pgPk.CurrentDaten.LastschriftArt = lArt;
                        // The dunning block is true only when the Access dunning letter setting is
                        // exactly Mahnsperre.
                        pgPk.CurrentDaten.Mahnsperre = vbPk.DebitorDaten.Mahnbrief == Mahnbrief.Mahnsperre;
                        // Cleared first, then set to the first loaded cost centre whose number
                        // equals the Access number. No match, or Access number 0, leaves it null.
                        pgPk.CurrentDaten.Solmerex = null;
                        if (vbPk.DebitorDaten.KostenstellenNummer > 0)
                        {
                            foreach (var solmerex in kostenstellen.Values)
                            {
                                if (solmerex.Nummer==vbPk.DebitorDaten.KostenstellenNummer)
                                {
                                    pgPk.CurrentDaten.Solmerex = solmerex;
                                    break;
                                }
                            }
                        }
                        // Only debtors with DebitorDaten are queued, which matters because
                        // SetMandantsRefenzen reads vbPk.DebitorDaten without a null check.
                        debitoren.Add((vbPk, pgPk));
                    }
                    // Only accounts with CurrentDaten get here, so only they are saved and take
                    // part in the later steps.
                    alleKonten.Add((vbPk, pgPk));
                    zuSpeichernList.Add(pgPk);
                }
            }
            // Mandates and countries are applied to the in-memory objects before the save, so the
            // same SavePersonenkonten call stores them. After the save,
            // SetKonzernKonsoAbhaengigkeiten is evaluated first in the returned ||, so it always
            // runs; the result is true when it saved links or when any account was saved here.
            SetMandantsRefenzen(managerPool, conPool, mandantVbNr, debitoren);
            SetLaender(managerPool, conPool, mandantVbNr, alleKonten);
            if (zuSpeichernList.Count > 0)
                managerPool.GetManager<PersonenkontenManager>().SavePersonenkonten(zuSpeichernList);

            //Zur Sicherheit immer alle, da der Nummernkreis ggf geändert würde.
            return SetKonzernKonsoAbhaengigkeiten(mandantPgId, syncKonten, vbDebitoren, vbKreditoren, zuSpeichernList, managerPool) || zuSpeichernList.Count > 0;
        }

        /// <summary>
        /// LoadNummernMandant gives id/number pairs for debtors and creditors. These are grouped by
        /// number, and the first id per number is kept, with debtors enumerated first. For example,
        /// debtor (5,"10000") and creditor (9,"10000") map "10000" to 5.
        /// </summary>
        private static List<long> LoadSyncKontenExistingIds(ManagerPool managerPool, long mandantPgId, IEnumerable<long> syncKonten)
        {
            Dictionary<string, long> nrsWithId = managerPool.GetManager<PersonenkontenManager>().LoadNummernMandant(mandantPgId, KontenTypen.Debitor)
                .Union(managerPool.GetManager<PersonenkontenManager>().LoadNummernMandant(mandantPgId, KontenTypen.Kreditor))
                .GroupBy(x => x.Value, x => x.Key)
                .ToDictionary(x => x.Key, x => x.First(), StringComparer.OrdinalIgnoreCase);

            // Each requested number becomes its id or 0, then zeros and repeats are dropped. For
            // example, [10000, 70001, 10000] with 70001 unknown gives [5].
            return syncKonten.Select(x => nrsWithId.TryGetValue(x.ToString(), out var i) ? i : 0).Where(x => x != 0).Distinct().ToList();
        }

        private static void SetMandantsRefenzen(ManagerPool managerPool, VallaliaConnectionPool conPool, int mandantVbNr, List<(PersKonto, Personenkonto)> debitoren)
        {
            // Returning here when there are no debtors also avoids reading the Access mandate
            // table.
            if (debitoren.Count == 0)
                return;

            // Per Access account number, then per debit IBAN (case-insensitive), holds the mandate
            // data with the newest signature date.
            var bankenLastschr = LoadBankenLastschriften(conPool.GetMand((uint)mandantVbNr));

            foreach (var dt in debitoren)
            {
                var vbPk = dt.Item1;
                var pgPk = dt.Item2;

                // For existing accounts, the first non-null of the five connections counts as the
                // default connection, and it receives the account's own Access mandate reference
                // at the end. New accounts keep null, so only the table-driven step applies to
                // them.
                DrariRia.Bankverbindung pgStdBv = null;
                if (pgPk.Id > 0)
                {
                    var allBv = new[] { pgPk.CurrentDaten.Bankverbindung1, pgPk.CurrentDaten.Bankverbindung2, pgPk.CurrentDaten.Bankverbindung3, pgPk.CurrentDaten.Bankverbindung4, pgPk.CurrentDaten.Bankverbindung5 };
                    foreach (var bv in allBv)
                    {
                        if (bv == null)
                            continue;

                        pgStdBv = bv;
                        break;
                    }

                    // Loads the mandate object when only its id is known, so the checks and
                    // assignments below see the stored mandate.
                    if (pgStdBv != null && pgStdBv.Id > 0 && pgStdBv.StandardSepaMandatId > 0 && pgStdBv.StandardSepaMandat == null)
                    {
                        managerPool.GetManager<BankverbindungManager>().LoadStandardSepaMandat(pgStdBv, true);
                    }
                }

                // For each connection with an IBAN that has a matching table row, the reference is
                // filled in only when the connection has none yet; existing references are never
                // overwritten here. Dates are copied only when they are later than the OLE
                // Automation zero date, so normalised MinValue dates are skipped.
                if (bankenLastschr.TryGetValue(vbPk.Nummer, out var bankenEntries))
                {
                    var allBv = new[] { pgPk.CurrentDaten.Bankverbindung1, pgPk.CurrentDaten.Bankverbindung2, pgPk.CurrentDaten.Bankverbindung3, pgPk.CurrentDaten.Bankverbindung4, pgPk.CurrentDaten.Bankverbindung5 };
                    foreach (var pgBv in allBv)
                    {
                        if (pgBv == null || String.IsNullOrEmpty(pgBv.IBAN))
                            continue;

                        if (bankenEntries.TryGetValue(pgBv.IBAN, out var refData) && !String.IsNullOrEmpty(refData.MandatsRef))
                        {
                            if (pgBv.Id > 0 && pgBv.StandardSepaMandatId > 0 && pgBv.StandardSepaMandat == null)
                            {
                                managerPool.GetManager<BankverbindungManager>().LoadStandardSepaMandat(pgBv, true);
                            }

                            if (String.IsNullOrEmpty(pgBv.GetMandatsReferenz()))
                            {
                                pgBv.SetMandatsReferenz(refData.MandatsRef);
                                if (refData.Signaturdatum > DateTime.FromOADate(0))
                                    pgBv.SetDatumSignatur(refData.Signaturdatum);
                                if (pgBv.StandardSepaMandat != null)
                                {
                                    if (refData.DatumEsleLast > DateTime.FromOADate(0))
                                        pgBv.StandardSepaMandat.DatumErsteLastschrift = refData.DatumEsleLast;
                                    if (refData.DatumLetzteLast > DateTime.FromOADate(0))
                                        pgBv.StandardSepaMandat.DatumLetzteLastschrift = refData.DatumLetzteLast;
                                    if (refData.Mandatsende > DateTime.FromOADate(0))
                                        pgBv.StandardSepaMandat.DatumEndeMandat = refData.Mandatsende;
                                }

                                // A default connection that has just received a table reference
                                // drops out of the fallback below, so its new reference is not
                                // replaced by the account-level one.
                                if (pgBv == pgStdBv)
                                    pgStdBv = null;
                            }
                        }
                    }
                }

                // Fallback for the default connection: it takes the Access account's reference,
                // with null becoming empty, whenever Access has one or a mandate object exists. So
                // an existing mandate gets an empty reference when Access has none. The sequence
                // type follows the LastschriftArt set in the main loop: Basis gives "CORE", Firmen
                // gives "B2B", and anything else gives null.
                if (pgStdBv != null)
                {
                    if (!String.IsNullOrEmpty(vbPk.DebitorDaten.MandatsReferenz) || pgStdBv.StandardSepaMandat != null)
                    {
                        pgStdBv.SetMandatsReferenz(vbPk.DebitorDaten.MandatsReferenz ?? String.Empty);
                        if (vbPk.DebitorDaten.DatumSignatur > DateTime.FromOADate(0))
                            pgStdBv.SetDatumSignatur(vbPk.DebitorDaten.DatumSignatur);
                        if (pgStdBv.StandardSepaMandat != null)
                        {
                            switch (pgPk.CurrentDaten.LastschriftArt)
                            {
                                case Vallalia.LastschriftArten.BasisLastschrift:
                                    pgStdBv.StandardSepaMandat.SequenceType = "CORE";
                                    break;
                                case Vallalia.LastschriftArten.FirmenLastschrift:
                                    pgStdBv.StandardSepaMandat.SequenceType = "B2B";
                                    break;
                                default:
                                    pgStdBv.StandardSepaMandat.SequenceType = null;
                                    break;
                            }
                        }
                    }
                }
            }
        }

        private static void SetLaender(ManagerPool managerPool, VallaliaConnectionPool conPool, int mandantVbNr, List<(PersKonto, Personenkonto)> konten)
        {
            // Returns before any country or address data is loaded when there is nothing to
            // update.
            if (konten.Count == 0)
                return;

            // Countries that are not deleted, keyed by ISO alpha-2 code (case-insensitive); the
            // first country per code wins.
            var laenderList = new Dictionary<string, DrariRia.Land>(StringComparer.OrdinalIgnoreCase);
            foreach (var land in managerPool.GetManager<LandManager>().LoadList(Array.Empty<long>()).Values)
            {
                if (land.Geloescht)
                    continue;
                if (laenderList.ContainsKey(land.ISOCode2))
                    continue;
                laenderList.Add(land.ISOCode2, land);
            }

            var kontenLaender = LoadKontenLaender(conPool.GetMand((uint)mandantVbNr));

            foreach (var kt in konten)
            {
                var vbPk = kt.Item1;
                var pgPk = kt.Item2;

                // A country code on the Access account takes precedence. If it cannot be resolved,
                // FindLandId gives 0 and that 0 is stored.
                if (!String.IsNullOrEmpty(vbPk.Land))
                {
                    pgPk.CurrentDaten.LandId = FindLandId(vbPk.Land, laenderList);
                    continue;
                }

                // Otherwise the country comes through the address code: the address's country is
                // used when set, or else a postal code of exactly five characters after trimming
                // gives "DE". If neither holds, LandId keeps its previous value.
                if (!String.IsNullOrEmpty(vbPk.Adresscode) && kontenLaender.TryGetValue(vbPk.Adresscode, out var adrPlLand))
                {
                    if (!String.IsNullOrEmpty(adrPlLand.Item2))
                    {
                        pgPk.CurrentDaten.LandId = FindLandId(adrPlLand.Item2, laenderList);
                    }
                    else if (!String.IsNullOrEmpty(adrPlLand.Item1) && adrPlLand.Item1.Trim().Length == 5)
                    {
                        pgPk.CurrentDaten.LandId = FindLandId("DE", laenderList);
                    }
                }
            }
        }

        /// <summary>
        /// Trims the code and expands a few short codes to alpha-2 before the lookup, for example "
        /// usa " becomes "US" and "a" becomes "AT". Codes that are not found give 0.
        /// </summary>
        private static long FindLandId(string kz, Dictionary<string, DrariRia.Land> laenderList)
        {
            kz = (kz ?? String.Empty).Trim();
            if (String.Equals(kz, "D", StringComparison.OrdinalIgnoreCase))
                kz = "DE";
            else if (String.Equals(kz, "F", StringComparison.OrdinalIgnoreCase))
                kz = "FR";
            else if (String.Equals(kz, "B", StringComparison.OrdinalIgnoreCase))
                kz = "BE";
            else if (String.Equals(kz, "I", StringComparison.OrdinalIgnoreCase))
                kz = "IT";
            else if (String.Equals(kz, "A", StringComparison.OrdinalIgnoreCase))
                kz = "AT";
            else if (String.Equals(kz, "USA", StringComparison.OrdinalIgnoreCase))
                kz = "US";
            laenderList.TryGetValue(kz, out var l);
            if(l == null) return 0;
            return l.Id;
        }

        private static bool SetKonzernKonsoAbhaengigkeiten(long mandantPgId, IEnumerable<long> syncKonten, PersKonten vbDebitoren, PersKonten vbKreditoren, List<Personenkonto> savedList, ManagerPool managerPool)
        {
            // Runs after the main save, so the numbers of newly created accounts already resolve
            // to ids.
            var konzernList = new List<Personenkonto>();
            Dictionary<string, long> nrsWithId = null;   // Nummer->KontoId
            foreach (var kontoNr in syncKonten)
            {
                var vbPk = vbDebitoren.GetPersKonto((ulong)kontoNr) ?? vbKreditoren.GetPersKonto((ulong)kontoNr);
                if (vbPk == null)
                    continue;

                // Only accounts with a group or consolidation number need links. An account also
                // has to be in savedList from this run; otherwise it is skipped.
                if (vbPk.Konzern == 0 && vbPk.Konsolidierungskonto == 0)
                    continue;

                var pgPk = savedList.FirstOrDefault(x => $"{vbPk.Nummer}" == x.Nummer);
                if (pgPk == null)
                    continue;

                // The number -> id map is loaded lazily, only once an account actually needs it,
                // and it is built the same way as in LoadSyncKontenExistingIds.
                if (nrsWithId == null)
                {
                    nrsWithId = managerPool.GetManager<PersonenkontenManager>().LoadNummernMandant(mandantPgId, KontenTypen.Debitor)
                        .Union(managerPool.GetManager<PersonenkontenManager>().LoadNummernMandant(mandantPgId, KontenTypen.Kreditor))
                        .GroupBy(x => x.Value, x => x.Key)
                        .ToDictionary(x => x.Key, x => x.First(), StringComparer.OrdinalIgnoreCase);
                }

                // TryGetValue leaves the out value 0 when a number is unknown, so an unresolved
                // link stores 0. A consolidation account equal to the account's own number is not
                // linked to itself.
                long vbKonzernKontoId = 0;
                if (vbPk.Konzern > 0)
                    nrsWithId.TryGetValue(vbPk.Konzern.ToString(), out vbKonzernKontoId);
                long vbKonsoKontoId = 0;
                if (vbPk.Konsolidierungskonto > 0 && vbPk.Nummer != vbPk.Konsolidierungskonto)
                    nrsWithId.TryGetValue(vbPk.Konsolidierungskonto.ToString(), out vbKonsoKontoId);

                pgPk.CurrentDaten.KonzernId = vbKonzernKontoId;
                pgPk.CurrentDaten.KonsoKontoId = vbKonsoKontoId;
                konzernList.Add(pgPk);
            }
            // The linked accounts are saved a second time; the return value reports whether that
            // happened.
            if (konzernList.Count > 0)
                managerPool.GetManager<PersonenkontenManager>().SavePersonenkonten(konzernList);
            return konzernList.Count > 0;
        }

        private static void CreateUpdateBankverbindung(ref DrariRia.Bankverbindung bv, uint vbBlz, string vbKtoNr, string vbIban, Dictionary<uint, DrariRia.Bank> banken)
        {
            // Counts as bank data when the BLZ is > 0 together with an account number, or when
            // there is an IBAN. A connection is then created if needed, and its bank id, account
            // number and IBAN are overwritten; a BLZ with no known bank stores bank id 0.
            if ((vbBlz > 0 && !String.IsNullOrEmpty(vbKtoNr)) || !String.IsNullOrEmpty(vbIban))
            {
                if (bv == null)
                    bv = new DrariRia.Bankverbindung();
                banken.TryGetValue(vbBlz, out var b);
                bv.BankId = b?.Id ?? 0;
                bv.Kontonummer = vbKtoNr;
                bv.IBAN = vbIban;
            }
            else
            {
                // With no Access data, an existing connection is emptied rather than removed, and
                // a null connection stays null, so no empty connection gets created.
                if (bv != null)
                {
                    bv.BankId = 0;
                    if (!String.IsNullOrEmpty(bv.Kontonummer))
                        bv.Kontonummer = String.Empty;
                    if (!String.IsNullOrEmpty(bv.IBAN))
                        bv.IBAN = String.Empty;
                }
            }
        }

        /// <summary>
        /// Liefert eine Liste der Banken.
        /// </summary>
        /// <param name="pool">Der ManagerPool für die PostgreSQL Datenbanken.</param>
        /// <returns>Liste der Banken.</returns>
        [CLSCompliant(false)]
        public static Dictionary<uint, DrariRia.Bank> LoadBanken(ManagerPool pool)
        {
            // Deleted banks are skipped, and for duplicate BLZ values the first bank enumerated
            // wins. The BLZ is cast to uint to match the Access bank codes.
            if (pool == null)
                throw new ArgumentNullException(nameof(pool));

            var bankenAll = pool.GetManager<BankManager>().LoadList(Array.Empty<long>());
            var banken = new Dictionary<uint, DrariRia.Bank>(bankenAll.Count);
            foreach (var b in bankenAll.Values)
            {
                if (b.Geloescht)
                    continue;
                if (banken.ContainsKey((uint)b.BLZ))
                    continue;
                banken.Add((uint)b.BLZ, b);
            }
            return banken;
        }

        private static Dictionary<ulong, Dictionary<string, (DateTime DatumEsleLast, DateTime DatumLetzteLast, DateTime Signaturdatum, string MandatsRef, DateTime Mandatsende)>> LoadBankenLastschriften(VallaliaDbConnection mandCon)
        {
            var result = new Dictionary<ulong, Dictionary<string, (DateTime DatumEsleLast, DateTime DatumLetzteLast, DateTime Signaturdatum, string MandatsRef, DateTime Mandatsende)>>();

            // A mandant database without this table yields an empty map, so only the account-level
            // references apply.
            if (!VallaliaDbUtils.IsTableInDatabase(mandCon, "bankenlastschriften"))
                return result;

            // Reads only debtor rows that have at least one direct-debit date.
            const string SQL = @"SELECT personenkonto, ibanbelastung, datumerstelast, datumletztelast, datumsignatur, mandatsreferenz, mandatsende FROM bankenlastschriften WHERE pkart=""D"" AND (datumletztelast IS NOT NULL OR datumerstelast IS NOT NULL)";

            using (var reader = mandCon.ExecuteReader(SQL))
            {
                while (reader.Read())
                {
                    long pn = reader.GetLong("personenkonto");
                    string ibanBelastung = reader.GetString("ibanbelastung");
                    // Rows without an account number, a debit IBAN, a signature date or a
                    // reference are dropped, because a mandate cannot be assigned without them.
                    if (pn <= 0 || String.IsNullOrEmpty(ibanBelastung))
                        continue;

                    // An OLE Automation zero date is normalised to DateTime.MinValue, so later ">
                    // FromOADate(0)" checks treat it as missing.
                    var signaturdatum = reader.GetDateTime("datumsignatur");
                    if (signaturdatum == DateTime.FromOADate(0))
                        signaturdatum = DateTime.MinValue;
                    var mandatsRef = reader.GetString("mandatsreferenz");
                    if (signaturdatum == DateTime.MinValue || String.IsNullOrEmpty(mandatsRef))
                        continue;

                    var datumEsleLast = reader.GetDateTime("datumerstelast");
                    if (datumEsleLast == DateTime.FromOADate(0))
                        datumEsleLast = DateTime.MinValue;
                    var datumLetzteLast = reader.GetDateTime("datumletztelast");
                    if (datumLetzteLast == DateTime.FromOADate(0))
                        datumLetzteLast = DateTime.MinValue;
                    var mandatsende = reader.GetDateTime("mandatsende");
                    if (mandatsende == DateTime.FromOADate(0))
                        mandatsende = DateTime.MinValue;

                    // For the same account and IBAN, the row with the later signature date
                    // replaces the earlier one. For example, rows signed S1 < S2 keep S2's data.
                    if (!result.TryGetValue((ulong)pn, out var ibans))
                        result.Add((ulong)pn, ibans = new Dictionary<string, (DateTime DatumEsleLast, DateTime DatumLetzteLast, DateTime Signaturdatum, string MandatsRef, DateTime Mandatsende)>(StringComparer.OrdinalIgnoreCase));
                    if (!ibans.TryGetValue(ibanBelastung, out var refData))
                        ibans.Add(ibanBelastung, (datumEsleLast, datumLetzteLast, signaturdatum, mandatsRef, mandatsende));
                    else if (signaturdatum > refData.Signaturdatum)
                        ibans[ibanBelastung] = (datumEsleLast, datumLetzteLast, signaturdatum, mandatsRef, mandatsende);
                }
            }
            return result;
        }

        private static Dictionary<string, (string Postleitzahl, string Land)> LoadKontenLaender(VallaliaDbConnection con)
        {
            Dictionary<string, (string Postleitzahl, string Land)> result = new Dictionary<string, (string Postleitzahl, string Land)>(StringComparer.OrdinalIgnoreCase);
            // Without an address table the map stays empty, and only the country codes stored on
            // the accounts are used.
            if (!VallaliaDbUtils.IsTableInDatabase(con, "Adressen"))
                return result;

            const string SQL = @"SELECT Adresscode, Postleitzahl, Land FROM adressen";

            using (var reader = con.ExecuteReader(SQL))
            {
                while (reader.Read())
                {
                    string adrCode = reader.GetString("Adresscode");
                    // Address codes compare case-insensitively, and only the first row per code is
                    // kept.
                    if (!result.ContainsKey(adrCode))
                    {
                        var postleitzahl = reader.GetString("Postleitzahl");
                        var land = reader.GetString("Land");
                        result.Add(adrCode, (postleitzahl, land));
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Überträgt die Einstellungen des Personenkontos in die Zugehörige Access Konten.
        /// </summary>
        /// <param name="pool">Für den Zugriff auf die PostgreSQL Datenbank.</param>
        /// <param name="mandRew">Für den Zugriff auf das Rechnungswesen der Mandantendatenbank.</param>
        /// <param name="pgPk">Das zu überreichende Personenkonnto.</param>
        /// <param name="kontenplanNr">Der zu verwendende Kontenplan.</param>
        /// <param name="sachkonten">Die Liste der zugehörigen Standardsachkonten.</param>
        /// <returns>Das Access Zugehörige Konto.</returns>
        public static PersKonto PostgreToAccess(ManagerPool pool, VallaliaDbConnection mandRew, Personenkonto pgPk, long kontenplanNr, IEnumerable<Sachkonto> sachkonten)
        {
            if (pool == null)
                throw new ArgumentNullException(nameof(pool), "ManagerPool übergabe fehlt.");
            if (mandRew == null)
                throw new ArgumentNullException(nameof(mandRew), "Übergabe mandrew fehlt.");
            if (pgPk == null)
                throw new ArgumentNullException(nameof(pgPk), "Kein Personenkonto angegeben.");

            // A number that fails to parse leaves pkNr at 0. Both 0 and numbers above
            // Int32.MaxValue return null without writing; for example "3000000000" returns null.
            UInt64.TryParse(pgPk.Nummer, out var pkNr);
            if (pkNr > 2147483647)
                return null;
            if (pkNr == 0)
                return null;

            // Loads the referenced accounts, bank connections and country first, because the copy
            // below reads SammelKonto, the bank connections and Land.
            CheckLoadPersonenkontoProperties(pool, pgPk, sachkonten);

            PersKonto vbPk;
            // The Access loader is chosen by Typ, while the type written back comes from
            // Kontenart. An unknown Typ throws before anything is saved.
            if (pgPk.Typ == KontenTypen.Debitor)
                vbPk = PersKontenManager.GetDebitor<PersKonto>(mandRew, pkNr);
            else if (pgPk.Typ == KontenTypen.Kreditor)
                vbPk = PersKontenManager.GetKreditor<PersKonto>(mandRew, pkNr);
            else
                throw new InvalidOperationException("Kontentyp unbekannt.");

            // An account that is not in Access yet is created new with the parsed number.
            if (vbPk == null)
                vbPk = new PersKonto((ulong)pkNr);

            vbPk.Typ = pgPk.Kontenart == Kontenarten.Debitor ? PersKontenTyp.Debitor : PersKontenTyp.Kreditor;
            vbPk.OposFreigabe = pgPk.AnzeigeOpos;
            vbPk.IdNummer = pgPk.IDNummer;

            if (pgPk.CurrentDaten != null)
            {
                vbPk.Bezeichnung = pgPk.CurrentDaten.BezeichnungFibu;

                // The collective account is overwritten only when its number in the given chart
                // parses as uint; otherwise the Access value is kept.
                if (pgPk.CurrentDaten.SammelKonto != null && UInt32.TryParse(pgPk.CurrentDaten.SammelKonto.GetKontonummer(kontenplanNr), out var skNr))
                    vbPk.Sammelkonto = skNr;
                if (pgPk.CurrentDaten.Land != null)
                    vbPk.Land = pgPk.CurrentDaten.Land.ISOCode2;

                SetAccessSkonto(pgPk, vbPk);
                SetAccessBanken(pgPk, vbPk);

                // For creditors, the payment method is set only to cheque and never reset from it.
                // For debtors, DebitorDaten is only made to exist.
                if (pgPk.Kontenart == Kontenarten.Kreditor)
                {
                    if (vbPk.KreditorDaten == null)
                        vbPk.KreditorDaten = new KreditorDaten();

                    vbPk.KreditorDaten.Zahlungssperre = pgPk.Zahlungssperre;
                    if (pgPk.CurrentDaten.Zahlungsart == Zahlungskennzeichen.Scheck)
                        vbPk.KreditorDaten.ZahlArt = ZahlungsArten.Scheck;
                    vbPk.KreditorDaten.Steuernummer = pgPk.Steuernummer;
                    vbPk.KreditorDaten.BevorzugteZahlung = pgPk.CurrentDaten.IstBevorzugteZahlung;
                }
                else if (pgPk.Kontenart == Kontenarten.Debitor)
                {
                    if (vbPk.DebitorDaten == null)
                        vbPk.DebitorDaten = new DebitorDaten();
                }
            }

            // Saved through the debtor or creditor path, according to the type set above.
            if (vbPk.Typ == PersKontenTyp.Debitor)
            {
                PersKontenManager.SaveDebitor(mandRew, vbPk);
                return vbPk;
            }
            else if (vbPk.Typ == PersKontenTyp.Kreditor)
            {
                PersKontenManager.SaveKreditor(mandRew, vbPk);
                return vbPk;
            }
            else
            {
                return null;
            }
        }

        private static void SetAccessSkonto(Personenkonto pgPk, PersKonto vbPk)
        {
            // Copies the payment terms back: net days plus five pairs of skonto days and rates.
            if (pgPk.CurrentDaten == null)
                return;

            vbPk.Nettotage = pgPk.CurrentDaten.Nettotage;
            vbPk.TageSkonto1 = pgPk.CurrentDaten.Skontotage1;
            vbPk.ProzentSkonto1 = pgPk.CurrentDaten.Skontosatz1;
            vbPk.TageSkonto2 = pgPk.CurrentDaten.Skontotage2;
            vbPk.ProzentSkonto2 = pgPk.CurrentDaten.Skontosatz2;
            vbPk.TageSkonto3 = pgPk.CurrentDaten.Skontotage3;
            vbPk.ProzentSkonto3 = pgPk.CurrentDaten.Skontosatz3;
            vbPk.TageSkonto4 = pgPk.CurrentDaten.Skontotage4;
            vbPk.ProzentSkonto4 = pgPk.CurrentDaten.Skontosatz4;
            vbPk.TageSkonto5 = pgPk.CurrentDaten.Skontotage5;
            vbPk.ProzentSkonto5 = pgPk.CurrentDaten.Skontosatz5;
        }

        /// <summary>
        /// A null PostgreSQL connection leaves the matching Access slot untouched, so Access data
        /// is not cleared here.
        /// </summary>
        private static void SetAccessBanken(Personenkonto pgPk, PersKonto vbPk)
        {
            if (pgPk.CurrentDaten == null)
                return;

            if (pgPk.CurrentDaten.Bankverbindung1 != null)
            {
                // TryParse yields 0 for text that is not numeric or does not fit an int. For
                // example, an account number containing letters is stored as 0, while the IBAN is
                // copied as it is.
                Int32.TryParse(pgPk.CurrentDaten.Bankverbindung1.BankBLZ, out int blz);
                vbPk.Bankleitzahl1 = blz;
                Int32.TryParse(pgPk.CurrentDaten.Bankverbindung1.Kontonummer, out int ktoNr);
                vbPk.Kontonummer1 = ktoNr;
                vbPk.IBAN1 = pgPk.CurrentDaten.Bankverbindung1.IBAN;
            }
            if (pgPk.CurrentDaten.Bankverbindung2 != null)
            {
                Int32.TryParse(pgPk.CurrentDaten.Bankverbindung2.BankBLZ, out int blz);
                vbPk.Bankleitzahl2 = blz;
                Int32.TryParse(pgPk.CurrentDaten.Bankverbindung2.Kontonummer, out int ktoNr);
                vbPk.Kontonummer2 = ktoNr;
                vbPk.IBAN2 = pgPk.CurrentDaten.Bankverbindung2.IBAN;
            }
            if (pgPk.CurrentDaten.Bankverbindung3 != null)
            {
                Int32.TryParse(pgPk.CurrentDaten.Bankverbindung3.BankBLZ, out int blz);
                vbPk.Bankleitzahl3 = blz;
                Int32.TryParse(pgPk.CurrentDaten.Bankverbindung3.Kontonummer, out int ktoNr);
                vbPk.Kontonummer3 = ktoNr;
                vbPk.IBAN3 = pgPk.CurrentDaten.Bankverbindung3.IBAN;
            }
            if (pgPk.CurrentDaten.Bankverbindung4 != null)
            {
                Int32.TryParse(pgPk.CurrentDaten.Bankverbindung4.BankBLZ, out int blz);
                vbPk.Bankleitzahl4 = blz;
                Int32.TryParse(pgPk.CurrentDaten.Bankverbindung4.Kontonummer, out int ktoNr);
                vbPk.Kontonummer4 = ktoNr;
                vbPk.IBAN4 = pgPk.CurrentDaten.Bankverbindung4.IBAN;
            }
            if (pgPk.CurrentDaten.Bankverbindung5 != null)
            {
                Int32.TryParse(pgPk.CurrentDaten.Bankverbindung5.BankBLZ, out int blz);
                vbPk.Bankleitzahl5 = blz;
                Int32.TryParse(pgPk.CurrentDaten.Bankverbindung5.Kontonummer, out int ktoNr);
                vbPk.Kontonummer5 = ktoNr;
                vbPk.IBAN5 = pgPk.CurrentDaten.Bankverbindung5.IBAN;
            }
        }

        private static void CheckLoadPersonenkontoProperties(ManagerPool pool, Personenkonto pgPk, IEnumerable<Sachkonto> sachkonten)
        {
            // The account is wrapped in a one-element array because both loaders take a
            // collection.
            pool.GetManager<PersonenkontenManager>().LoadPersonenkontodatenReferencedKonten(new Personenkonto[] { pgPk }, sachkonten);
            pool.GetManager<PersonenkontenManager>().LoadPersonenkontodatenBankverbindungen(new Personenkonto[] { pgPk });

            PersonenkontodatenManager pkDatManager = pool.GetManager<PersonenkontodatenManager>();

            if (pgPk.CurrentDaten != null)
            {
                // The country is loaded only when it is not loaded yet, so a country already on
                // the object is not reloaded.
                if (!pgPk.CurrentDaten.LandLoaded)
                    pkDatManager.LoadLand(pgPk.CurrentDaten, true);
            }
        }
    }
}
