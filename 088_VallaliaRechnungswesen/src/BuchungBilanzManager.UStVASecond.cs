/*
 * Keeps second-stage UStVA records, the OPOS and Skonto classification of a posting's two
 * accounts, and the deletion of balance postings in step. Every public RemoveBuchungBilanz
 * overload ends in one private method. That method gathers account ids and fiscal year-months for
 * a later recalculation, and marks postings and their partial postings deleted inside one
 * transaction. It then runs the dependent updates, among them removing unreported UStVA-second
 * records through RemoveBuchungUStVASecond, before recalculating, removing linked multi postings
 * and committing. UStVASecond_SaveBuchungUStVASecond compares each posting's freshly built
 * UStVA-second record with its last stored one and writes cancellations or corrections.
 * GetKontenZuweisungOpos and GetKontenZuweisungSkonto return flags, trying the accounts in the
 * posting's order and then swapped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vallalia;
using Vallalia.BusinessObjects;
using Vallalia.BusinessObjects.Batch;
using Vallalia.ComponentModel;
using Vallalia.DALC;
using Vallalia.Rechnungswesen;
using Vallalia.Rechnungswesen.Abstimmung;
using Vallalia.Rechnungswesen.Batch;
using Vallalia.Rechnungswesen.Cloning;
using Vallalia.Rechnungswesen.Cloning.Generated;
using Vallalia.Rechnungswesen.Intrastat;
using Vallalia.Rechnungswesen.Messaging;
using Vallalia.Rechnungswesen.Opos;
using Vallalia.Rechnungswesen.Rueckstellungen;
using Vallalia.Rechnungswesen.TransferObjects;
using Vallalia.Rechnungswesen.Ueberlaufsteuer;
using DrariRia;
using System.Threading;
using System.ComponentModel;
using System.Data.Common;
namespace Vallalia.Rechnungswesen
{
	public partial class BuchungBilanzManager : BuchungBilanzBaseManager, INotifyStatusChanged
	{
        /// <summary>
        /// Neue Buchungen, Änderungen an Buchungen erfassen und die UStVA-Buchungen
        /// ggf. aktualisieren (stornieren, neu anlegen).
        /// Bei entfernten Buchungen die vorhandenen UStVA-Buchungen stornieren.
        /// </summary>
        private void UStVASecond_SaveBuchungUStVASecond(long mandId, short year, Dictionary<long, BuchungBilanzBase> buchungen, bool removingBuchungen, HashSet<BuchungBilanzBase> newBuchungen)
        {
            if (buchungen == null) throw new ArgumentNullException("buchungen");

            // Only bookkeeping postings with an offset account are handled. Everything else leaves
            // without touching the database.
            buchungen = buchungen.Values.Where(x => x.Typ == BuchungBilanzTypen.Finanzbuchhaltung).Where(x => x.GKontoId != 0).ToDictionary(x => x.Id, x => x);
            // From here on buchungen is the filtered copy built by ToDictionary; the caller's
            // dictionary is left unchanged, and every later lookup by id only sees the filtered
            // postings.
            if (buchungen.Count == 0) return;

            // prüfung nur wirken, wenn für das Jahr die Sondermeldungen aktiv sind!
            if (!this.Pool.GetManager<UStVASecondManager>().IsActiveUStVASecond(mandId, year)) return;

            // Per posting id, the ids of its Konto and GKonto that are Sachkonten; the IsSachkonto
            // handler fills it lazily, so each posting's two accounts are checked at most once per
            // call.
            Dictionary<long, HashSet<long>> isSachkonto = new Dictionary<long, HashSet<long>>();

            UStVASecondBuchungManager ust2m = this.GetManager<UStVASecondBuchungManager>();

            // These two caches are handed to UStVAFirstBuchung_SetErgaenzungszeitraum and shared
            // across every posting in this call, one keyed by (MandMVAINr, Year) and one by
            // posting id.
            Dictionary<(long MandMVAINr, int Year), UStVASecondMeldung> lastMeldsYear = new Dictionary<(long MandMVAINr, int Year), UStVASecondMeldung>();
            Dictionary<long, UStVASecondMeldung> lastMeldsBuch = new Dictionary<long, UStVASecondMeldung>();

            // Only postings passing IsRelevantToUStVASecond have their last stored record looked
            // up; the others still get a new record built in the loop but find no old one.
            HashSet<long> buchIdsForExisting = buchungen
                .Values
                .Where(IsRelevantToUStVASecond)
                .Select(x => x.Id)
                .ToHashSet();

            // Starts empty, so the database call is skipped when no posting is relevant and the
            // TryGetValue in the loop simply misses.
            Dictionary<long, UStVASecondBuchung> oldUst2s = new Dictionary<long, UStVASecondBuchung>();
            if (buchIdsForExisting.Any())
                oldUst2s = ust2m.LoadLastUStVABuchungen(buchIdsForExisting);

            // The creator is disposed when the loop ends; its IsSachkonto event is answered from
            // the local cache rather than by the creator itself.
            using (var creator = new UStVASecondBuchungCreator(this.Pool))
            {
                creator.IsSachkonto += delegate (object sender, UStVASecondBuchungCreator.IsSachkontoEventArgs eargs)
                {
                    HashSet<long> set;
                    if (!isSachkonto.TryGetValue(eargs.BuchId, out set))
                    {
                        set = new HashSet<long>();
                        isSachkonto.Add(eargs.BuchId, set);
                        // Precondition: the creator only asks about posting ids in the filtered
                        // dictionary; any other id makes this indexer throw KeyNotFoundException.
                        BuchungBilanzBase buch = buchungen[eargs.BuchId];
                        // A zero account id means that side of the posting is empty and is not
                        // looked up.
                        if (buch.KontoId != 0)
                        {
                            if (IsSachkonto(buch.Konto))
                                set.Add(buch.KontoId);
                        }
                        if (buch.GKontoId != 0)
                        {
                            if (IsSachkonto(buch.GKonto))
                                set.Add(buch.GKontoId);
                        }
                    }

                    // True only if the asked account is one of the posting's own two accounts and
                    // a Sachkonto; any other account id gives false.
                    eargs.IsSachkonto = set.Contains(eargs.KontoId);
                };

                // Each posting ends in one of three ways: its old record is cancelled, a new or
                // corrected record is saved after cancelling the old one, or nothing is written
                // because the data are unchanged.
                foreach (BuchungBilanzBase buch in buchungen.Values)
                {
                    // Decides whether the entry is reported in the next period; postings from
                    // Warenwirtschaft always are, whatever their correction status.
                    bool nextZeitraum = UStVASecondBuchung.IsNaechsteZeitraum(buch.UStVAKorrekturStatus);
                    if (buch.Quelle == Buchungsquellen.Warenwirtschaft)
                        nextZeitraum = true;

                    UStVASecondBuchung oldUst2 = null;
                    // TryGetValue leaves oldUst2 null for postings without a stored record.
                    oldUst2s.TryGetValue(buch.Id, out oldUst2);
                    // A null result means the posting no longer produces UStVA-second data.
                    UStVASecondBuchung newUst2 = creator.CreateFrom(buch);

                    // Taken for every posting when the whole call is a removal, and otherwise when
                    // a stored record exists but no new one can be built.
                    if (removingBuchungen || (oldUst2 != null && newUst2 == null))
                    {
                        // gelöschte Buchung, alte Ust berichtigen
                        if (oldUst2 != null && oldUst2.Korrekturstatus != UStVASecondKorrekturstatuse.Storno)
                        {
                            // Turns the old record into an unreported Storno; with increaseZaehler
                            // false its counter stays as it is.
                            oldUst2.NegateAndToUnreported(UStVASecondKorrekturstatuse.Storno, setIds0: true, setVAMonatJahr0: true, increaseZaehler: false);
                            oldUst2.AbgabeNaechsteZeitraum = nextZeitraum;
                            // Old and new argument are the same record here, because there is no
                            // replacement.
                            UStVAFirstBuchung_SetErgaenzungszeitraum(lastMeldsYear, lastMeldsBuch, mandId, year, oldUst2, oldUst2);
                            ust2m.SaveUStVABuchung(oldUst2);
                        }
                    }
                    else if (newUst2 != null)
                    {
                        newUst2.AbgabeNaechsteZeitraum = nextZeitraum;
                        if (oldUst2 != null)
                        {
                            // Korrekturvermerke mitnehmen
                            newUst2.UStVAMinderungKz = oldUst2.UStVAMinderungKz;
                            newUst2.UStVAMinderungFuer = oldUst2.UStVAMinderungFuer;
                            newUst2.UStVAMinderungStornobuchungId = oldUst2.UStVAMinderungStornobuchungId;
                        }
                        // Applied before the comparison below, so whatever this sets on newUst2 is
                        // already in place when it is compared with oldUst2.
                        UStVAFirstBuchung_SetErgaenzungszeitraum(lastMeldsYear, lastMeldsBuch, mandId, year, newUst2, oldUst2);

                        // A record is saved when none was stored, when the stored one is already a
                        // Storno, or when the UStVA data differ; an equal record is dropped
                        // without any write.
                        if (oldUst2 == null || oldUst2.Korrekturstatus == UStVASecondKorrekturstatuse.Storno || !UStVASecondBuchung.EqualUStVADaten(newUst2, oldUst2, false))
                        {
                            // neue Buchung oder geänderte Buchung
                            if (oldUst2 != null) // alte Ust berichtigen
                            {
                                // A stored Storno is not cancelled a second time; only its counter
                                // is carried forward.
                                if (oldUst2.Korrekturstatus != UStVASecondKorrekturstatuse.Storno)
                                {
                                    oldUst2.NegateAndToUnreported(UStVASecondKorrekturstatuse.Storno, setIds0: true, setVAMonatJahr0: true, increaseZaehler: false);
                                    oldUst2.AbgabeNaechsteZeitraum = nextZeitraum;
                                    // Unlike the removal branch, the Ergänzungszeitraum for the
                                    // cancellation is set only when it goes into the next period.
                                    if (nextZeitraum)
                                        UStVAFirstBuchung_SetErgaenzungszeitraum(lastMeldsYear, lastMeldsBuch, mandId, year, oldUst2, oldUst2);
                                    ust2m.SaveUStVABuchung(oldUst2);
                                }

                                // Example: a stored record with Zaehler 2 yields a correction with
                                // Zaehler 3 and status Aenderung, also when the stored one was a
                                // Storno.
                                newUst2.Zaehler = oldUst2.Zaehler + 1;
                                newUst2.Korrekturstatus = UStVASecondKorrekturstatuse.Aenderung;
                            }
                            // Saved after the old record's cancellation, so a change writes both
                            // entries in that order.
                            ust2m.SaveUStVABuchung(newUst2);
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Deletes the stored UStVA-second records of the given postings, except for postings that
        /// already appear in a Meldung, whose records stay.
        /// </summary>
        private void RemoveBuchungUStVASecond(IEnumerable<BuchungBilanzBase> removedbuchungen, CancellationToken cancellationToken)
        {
            if (removedbuchungen == null) throw new ArgumentNullException("removedbuchungen");
            // An empty sequence leaves before any database call.
            if (!removedbuchungen.Any()) return;

            // Duplicates are dropped first so no id is sent twice; the list is then consumed from
            // the front batch by batch.
            List<BuchungBilanzBase> remainingBuchungen = removedbuchungen.Distinct().ToList();
            do
            {
                cancellationToken.ThrowIfCancellationRequested();
                // Batches hold at most 100,000 postings; 250,000 postings run as 100,000, 100,000
                // and 50,000.
                int count = Math.Min(remainingBuchungen.Count, 100_000);
                var currentBatch = remainingBuchungen.GetRange(0, count).Select(x => x.Id).ToList();
                remainingBuchungen.RemoveRange(0, count);
                HashSet<long> isInMeld = GetManager<UStVASecondMeldungBuchungManager>().IsBuchungInMeldungen(currentBatch, cancellationToken);
                // Ids already contained in a Meldung are taken out, so their UStVA-second records
                // are never deleted here.
                currentBatch.RemoveAll(x => isInMeld.Contains(x));
                // continue in a do-while jumps to the loop condition, so the remaining batches
                // still run.
                if (currentBatch.Count == 0) continue;

                cancellationToken.ThrowIfCancellationRequested();
                // Loads a list of records per posting id; the flattened lists are removed together
                // in one call.
                Dictionary<long, List<UStVASecondBuchung>> oldOsss = GetManager<UStVASecondBuchungManager>().LoadListUStVABuchungen(currentBatch, cancellationToken);

                cancellationToken.ThrowIfCancellationRequested();
                GetManager<UStVASecondBuchungManager>().RemoveUStVABuchungen(oldOsss.Values.SelectMany(x => x));
            }
            while (remainingBuchungen.Count > 0);
        }

        /// <summary>
        /// Gets the KontenZuweisung for Opos
        /// </summary>
        /// <param name="buchung">the buchung</param>
        /// <returns>the KontenZuweisung for opos</returns>
        public BuchungKontenzuweisungen GetKontenZuweisungOpos(BuchungBilanzBase buchung, bool oposEb)
        {
            // Both a posting and its Wirtschaftsjahr id are required, because the fiscal year
            // decides which account kinds are kept under OPOS.
            if (buchung == null) throw new ArgumentNullException("buchung");
            if (buchung.WirtschaftsjahrId == 0) throw new ArgumentException("Bei der Buchung wurde kein Wirtschaftsjahr angegeben.", "buchung");

            // The fiscal year loaded on the posting is used when present; otherwise it comes from
            // the cache by id.
            Wirtschaftsjahr wj = buchung.Wirtschaftsjahr ?? CacheLoadWirtschaftsjahr(buchung.WirtschaftsjahrId);

            // Classifies the ordered pair konten[0], konten[1] as flags; it expects exactly two
            // entries, and a null entry makes both casts for that side null, so that side adds
            // nothing.
            BuchungKontenzuweisungen checkOpos(Konto[] konten)
            {
                var result = BuchungKontenzuweisungen.None;
                var prsKto1 = konten[0] as Personenkonto;
                var prsKto2 = konten[1] as Personenkonto;

                var sachKto1 = konten[0] as Sachkonto;
                var sachKto2 = konten[1] as Sachkonto;

                // A personal account counts only when it is shown in OPOS and the fiscal year
                // keeps OPOS for its kind, debtors or creditors.
                bool isPerson1 = prsKto1 != null && prsKto1.AnzeigeOpos &&
                    ((prsKto1.Typ == KontenTypen.Debitor && wj.OposDebitoren) || (prsKto1.Typ == KontenTypen.Kreditor && wj.OposKreditoren));
                bool isPerson2 = prsKto2 != null && prsKto2.AnzeigeOpos &&
                    ((prsKto2.Typ == KontenTypen.Debitor && wj.OposDebitoren) || (prsKto2.Typ == KontenTypen.Kreditor && wj.OposKreditoren));

                // Sachkonten with one of these four functions are treated apart: they only add
                // flags when oposEb is set.
                bool isSKontoWhich1 = sachKto1 != null && (sachKto1.Funktion == Kontenfunktionen.EBKonto || sachKto1.Funktion == Kontenfunktionen.VorlaeufigesEBKonto
                    || sachKto1.Funktion == Kontenfunktionen.BestandskontoOhneUVA || sachKto1.Funktion == Kontenfunktionen.Wechselkonto);
                bool isSKontoWhich2 = sachKto2 != null && (sachKto2.Funktion == Kontenfunktionen.EBKonto || sachKto2.Funktion == Kontenfunktionen.VorlaeufigesEBKonto
                    || sachKto2.Funktion == Kontenfunktionen.BestandskontoOhneUVA || sachKto2.Funktion == Kontenfunktionen.Wechselkonto);

                // Personal account first: with a Sachkonto second, the Sachkonto is flagged as
                // money or plain account; with a personal account second, the flags depend on
                // whether the two kinds differ.
                if (prsKto1 != null)
                {
                    if (sachKto2 != null)
                    {
                        if (isPerson1)
                        {
                            if (!isSKontoWhich2)
                            {
                                if (sachKto2.IsGeldkonto)
                                { result |= BuchungKontenzuweisungen.Geldkonto; }
                                else
                                { result |= BuchungKontenzuweisungen.Sachkonto; }
                            }
                            else if (oposEb)
                            {
                                result |= BuchungKontenzuweisungen.Sachkonto;
                            }
                        }
                        // Independently of the person check, a second Sachkonto under OPOS adds
                        // OposKonto.
                        if (sachKto2.AnzeigeOpos && wj.OposSachkonten && (!isSKontoWhich2 || oposEb))
                        { result |= BuchungKontenzuweisungen.OposKonto; }
                    }
                    else if (prsKto2 != null)
                    {
                        // Debtor against creditor: each side adds its flag on its own person
                        // check.
                        if (prsKto1.Typ != prsKto2.Typ)
                        {
                            if (isPerson2) result |= BuchungKontenzuweisungen.KreditOpos;
                            if (isPerson1) result |= BuchungKontenzuweisungen.Sachkonto;
                        }
                        else if ((prsKto1.Typ == prsKto2.Typ) &&
                            ((prsKto1.Typ == KontenTypen.Debitor && wj.OposDebitoren) ||
                            (prsKto1.Typ == KontenTypen.Kreditor && wj.OposKreditoren)))
                        {
                            // Same kind: flags are only set when the fiscal year keeps OPOS for
                            // that kind.
                            if (isPerson2) result |= BuchungKontenzuweisungen.KreditOpos;
                            if (isPerson1) result |= BuchungKontenzuweisungen.Sachkonto;
                        }
                    }
                }
                else if (sachKto1 != null)
                {
                    // Two Sachkonten: each side is judged by the other side's OPOS setting, so
                    // both directions can add flags in one call.
                    if (sachKto2 != null)
                    {
                        // Second account under OPOS: the first account is flagged KreditOpos when
                        // it holds money, otherwise OposKonto.
                        if (sachKto2.AnzeigeOpos && wj.OposSachkonten)
                        {
                            if (!isSKontoWhich1)
                            {
                                if (sachKto1.IsGeldkonto)
                                { result |= BuchungKontenzuweisungen.KreditOpos; }
                                else
                                { result |= BuchungKontenzuweisungen.OposKonto; }
                            }
                            else if (oposEb)
                            {
                                result |= BuchungKontenzuweisungen.OposKonto;
                            }
                        }
                        // First account under OPOS: the second account is flagged Geldkonto when
                        // it holds money, otherwise Sachkonto.
                        if (sachKto1.AnzeigeOpos && wj.OposSachkonten)
                        {
                            if (!isSKontoWhich2)
                            {
                                if (sachKto2.IsGeldkonto)
                                { result |= BuchungKontenzuweisungen.Geldkonto; }
                                else
                                { result |= BuchungKontenzuweisungen.Sachkonto; }
                            }
                            else if (oposEb)
                            {
                                result |= BuchungKontenzuweisungen.Sachkonto;
                            }
                        }
                    }
                }
                // A Sachkonto first with a personal account second, or no usable first account,
                // gives None.
                return result;
            }

            // Accounts already loaded on the posting are preferred; otherwise they come from the
            // cache by id.
            Konto konto = buchung.Konto ?? this.CacheLoadKonto(buchung.KontoId);
            Konto gKonto = buchung.GKonto ?? this.CacheLoadKonto(buchung.GKontoId);

            BuchungKontenzuweisungen kontenZuweisung = BuchungKontenzuweisungen.None;
            // The posting's own order is tried first and wins when it yields any flag.
            BuchungKontenzuweisungen opos = checkOpos(new Konto[] { konto, gKonto });
            if (opos != BuchungKontenzuweisungen.None)
            { kontenZuweisung = opos; }
            else
            {
                // Otherwise the order is swapped and each flag is mapped to its partner (Sachkonto
                // and OposKonto, Geldkonto and KreditOpos), so the flags still describe the
                // posting's own sides. Example: Konto is a money Sachkonto, not shown in OPOS and
                // without any of the four special functions, and GKonto is an OPOS debtor in a
                // year with debtor OPOS; the first call gives None, and the swapped call gives
                // Geldkonto, which becomes KreditOpos.
                opos = checkOpos(new Konto[] { gKonto, konto });
                if ((opos & BuchungKontenzuweisungen.Sachkonto) != 0) kontenZuweisung |= BuchungKontenzuweisungen.OposKonto;
                if ((opos & BuchungKontenzuweisungen.Geldkonto) != 0) kontenZuweisung |= BuchungKontenzuweisungen.KreditOpos;
                if ((opos & BuchungKontenzuweisungen.OposKonto) != 0) kontenZuweisung |= BuchungKontenzuweisungen.Sachkonto;
                if ((opos & BuchungKontenzuweisungen.KreditOpos) != 0) kontenZuweisung |= BuchungKontenzuweisungen.Geldkonto;
            }

            return kontenZuweisung;
        }

        /// <summary>
        /// Same shape as GetKontenZuweisungOpos, with every OPOS condition reversed, so the flags
        /// mark sides that are not kept under OPOS.
        /// </summary>
        public BuchungKontenzuweisungen GetKontenZuweisungSkonto(BuchungBilanzBase buchung, bool oposEb)
        {
            if (buchung == null) throw new ArgumentNullException("buchung");
            if (buchung.WirtschaftsjahrId == 0) throw new ArgumentException("Bei der Buchung wurde kein Wirtschaftsjahr angegeben.", "buchung");

            Wirtschaftsjahr wj = buchung.Wirtschaftsjahr ?? CacheLoadWirtschaftsjahr(buchung.WirtschaftsjahrId);

            BuchungKontenzuweisungen checkOpos(Konto[] konten)
            {
                var result = BuchungKontenzuweisungen.None;
                var prsKto1 = konten[0] as Personenkonto;
                var prsKto2 = konten[1] as Personenkonto;

                var sachKto1 = konten[0] as Sachkonto;
                var sachKto2 = konten[1] as Sachkonto;

                // Here a personal account counts when it is hidden from OPOS or when the fiscal
                // year keeps no OPOS for its kind.
                bool isPerson1 = prsKto1 != null && (!prsKto1.AnzeigeOpos ||
                    ((prsKto1.Typ == KontenTypen.Debitor && !wj.OposDebitoren) || (prsKto1.Typ == KontenTypen.Kreditor && !wj.OposKreditoren)));
                bool isPerson2 = prsKto2 != null && (!prsKto2.AnzeigeOpos ||
                    ((prsKto2.Typ == KontenTypen.Debitor && !wj.OposDebitoren) || (prsKto2.Typ == KontenTypen.Kreditor && !wj.OposKreditoren)));

                bool isSKontoWhich1 = sachKto1 != null && (sachKto1.Funktion == Kontenfunktionen.EBKonto || sachKto1.Funktion == Kontenfunktionen.VorlaeufigesEBKonto
                    || sachKto1.Funktion == Kontenfunktionen.BestandskontoOhneUVA || sachKto1.Funktion == Kontenfunktionen.Wechselkonto);
                bool isSKontoWhich2 = sachKto2 != null && (sachKto2.Funktion == Kontenfunktionen.EBKonto || sachKto2.Funktion == Kontenfunktionen.VorlaeufigesEBKonto
                    || sachKto2.Funktion == Kontenfunktionen.BestandskontoOhneUVA || sachKto2.Funktion == Kontenfunktionen.Wechselkonto);

                if (prsKto1 != null)
                {
                    if (sachKto2 != null)
                    {
                        if (isPerson1)
                        {
                            if (!isSKontoWhich2)
                            {
                                if (sachKto2.IsGeldkonto)
                                { result |= BuchungKontenzuweisungen.Geldkonto; }
                                else
                                { result |= BuchungKontenzuweisungen.Sachkonto; }
                            }
                            else if (oposEb)
                            {
                                result |= BuchungKontenzuweisungen.Sachkonto;
                            }
                        }
                        // OposKonto is added when the second Sachkonto is outside OPOS, either
                        // hidden from it or because the year keeps no Sachkonten OPOS.
                        if ((!sachKto2.AnzeigeOpos || !wj.OposSachkonten) && (!isSKontoWhich2 || oposEb))
                        { result |= BuchungKontenzuweisungen.OposKonto; }
                    }
                    else if (prsKto2 != null)
                    {
                        if (prsKto1.Typ != prsKto2.Typ)
                        {
                            if (isPerson2) result |= BuchungKontenzuweisungen.KreditOpos;
                            if (isPerson1) result |= BuchungKontenzuweisungen.Sachkonto;
                        }
                        else if ((prsKto1.Typ == prsKto2.Typ) &&
                            ((prsKto1.Typ == KontenTypen.Debitor && !wj.OposDebitoren) ||
                            (prsKto1.Typ == KontenTypen.Kreditor && !wj.OposKreditoren)))
                        {
                            // Same kind: flags are only set when the fiscal year keeps no OPOS for
                            // that kind.
                            if (isPerson2) result |= BuchungKontenzuweisungen.KreditOpos;
                            if (isPerson1) result |= BuchungKontenzuweisungen.Sachkonto;
                        }
                    }
                }
                else if (sachKto1 != null)
                {
                    if (sachKto2 != null)
                    {
                        // Reversed check: the first account is classified when the second one is
                        // outside OPOS.
                        if (!sachKto2.AnzeigeOpos || !wj.OposSachkonten)
                        {
                            if (!isSKontoWhich1)
                            {
                                if (sachKto1.IsGeldkonto)
                                { result |= BuchungKontenzuweisungen.KreditOpos; }
                                else
                                { result |= BuchungKontenzuweisungen.OposKonto; }
                            }
                            else if (oposEb)
                            {
                                result |= BuchungKontenzuweisungen.OposKonto;
                            }
                        }
                        if (!sachKto1.AnzeigeOpos || !wj.OposSachkonten)
                        {
                            if (!isSKontoWhich2)
                            {
                                if (sachKto2.IsGeldkonto)
                                { result |= BuchungKontenzuweisungen.Geldkonto; }
                                else
                                { result |= BuchungKontenzuweisungen.Sachkonto; }
                            }
                            else if (oposEb)
                            {
                                result |= BuchungKontenzuweisungen.Sachkonto;
                            }
                        }
                    }
                }
                return result;
            }

            Konto konto = buchung.Konto ?? this.CacheLoadKonto(buchung.KontoId);
            Konto gKonto = buchung.GKonto ?? this.CacheLoadKonto(buchung.GKontoId);

            BuchungKontenzuweisungen kontenZuweisung = BuchungKontenzuweisungen.None;
            // Same two-pass order and mirrored flag mapping as in GetKontenZuweisungOpos.
            BuchungKontenzuweisungen skonto = checkOpos(new Konto[] { konto, gKonto });
            if (skonto != BuchungKontenzuweisungen.None)
            { kontenZuweisung = skonto; }
            else
            {
                skonto = checkOpos(new Konto[] { gKonto, konto });
                if ((skonto & BuchungKontenzuweisungen.Sachkonto) != 0) kontenZuweisung |= BuchungKontenzuweisungen.OposKonto;
                if ((skonto & BuchungKontenzuweisungen.Geldkonto) != 0) kontenZuweisung |= BuchungKontenzuweisungen.KreditOpos;
                if ((skonto & BuchungKontenzuweisungen.OposKonto) != 0) kontenZuweisung |= BuchungKontenzuweisungen.Sachkonto;
                if ((skonto & BuchungKontenzuweisungen.KreditOpos) != 0) kontenZuweisung |= BuchungKontenzuweisungen.Geldkonto;
            }

            return kontenZuweisung;
        }


		/// <summary>
		/// Wraps a single posting; null is rejected here, so the array never holds null.
		/// </summary>
		public void RemoveBuchungBilanz(BuchungBilanz buchung)
		{
			if (buchung == null) throw new ArgumentNullException("buchung");

			RemoveBuchungBilanz(new BuchungBilanz[] { buchung });
		}

		public void RemoveBuchungBilanz(IEnumerable<BuchungBilanz> buchungen)
		{
			if (buchungen == null) { throw new ArgumentNullException("buchungen"); }
			// By default the postings are not treated as freshly loaded.
			RemoveBuchungBilanz(buchungen, false);
		}

		public void RemoveBuchungBilanz(IEnumerable<BuchungBilanz> buchungen, bool freshLoadedBuchungen)
		{
			if (buchungen == null) { throw new ArgumentNullException("buchungen"); }
			// Default recalculation covers automatic profit, account values and Umbuchungen, plus
			// ReOrderHbSb.
			RemoveBuchungBilanz(buchungen, CalculationActions.CalcAutoGewinn | CalculationActions.CalcKontenwerte | CalculationActions.CalcUmbuchungen | CalculationActions.ReOrderHbSb, freshLoadedBuchungen);
		}

		/// <summary>
		/// Hidden from editor completion lists; this overload keeps freshLoadedBuchungen false.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void RemoveBuchungBilanz(IEnumerable<BuchungBilanz> buchungen, CalculationActions calcAction)
		{
			RemoveBuchungBilanz(buchungen, calcAction, false);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void RemoveBuchungBilanz(IEnumerable<BuchungBilanz> buchungen, CalculationActions calcAction, bool freshLoadedBuchungen)
		{
			// Every public path also removes linked multi postings and cannot be cancelled.
			RemoveBuchungBilanz(freshLoadedBuchungen, buchungen, calcAction, true, CancellationToken.None);
		}

		private void RemoveBuchungBilanz(bool freshLoadedBuchungen, IEnumerable<BuchungBilanz> buchungen,
			CalculationActions calcAction, bool checkRemoveMultis, CancellationToken cancellationToken)
		{
			// Trims the reload below to what the recalculation needs: documents, comments, multi
			// ids and Wirtschaftsgut ids are not loaded.
			void beforeLoad(object osender, BeforeLoadBuchungswerteEventArgs eargs)
			{
				eargs.LoadHasDokumente = false;
				eargs.LoadHasKommentare = false;
				eargs.LoadMultiBuchungVerrechnungIds = false;
				eargs.LoadWirtschaftsgutIds = false;
			}

			if (buchungen == null) throw new ArgumentNullException("buchungen");

			// Distinct account ids and fiscal year-months touched by the postings; they are
			// gathered before anything is marked deleted and handed to CheckDoCalculation
			// afterwards.
			List<long> allKontenIds = new List<long>();
			HashSet<KontenwertManager.WjYearMonth> wjYears = new HashSet<KontenwertManager.WjYearMonth>();
			if (calcAction != CalculationActions.None)
			{
				// The sequence is copied here, but later steps enumerate buchungen again, so a
				// lazy sequence is evaluated once more each time.
				List<BuchungBilanz> _buchungen = new List<BuchungBilanz>(buchungen);
				// Between 1 and 199 postings are reloaded from the database by id; 200 or more are
				// only read when the caller marks them freshly loaded, otherwise both lists stay
				// empty.
				if (_buchungen.Count > 0 && _buchungen.Count < 200)
				{
					try
					{
						// The handler is attached only for this load and removed in finally, even
						// when the load throws.
						this.BeforeLoadBuchungswerte += beforeLoad;
						foreach (var buch in this.LoadBuchungenBilanz<BuchungBilanz>(Array.ConvertAll(_buchungen.ToArray(), x => x.Id)).Values)
						{
							foreach (long dummy in buch.GetAllKontenIds())
							{
								if (!allKontenIds.Contains(dummy)) allKontenIds.Add(dummy);
							}
							foreach (var dummy in KontenwertManager.WjYearMonth.GetKontenwertYearMonth(buch, true))
							{
								if (!wjYears.Contains(dummy)) wjYears.Add(dummy);
							}
						}
					}
					finally
					{
						this.BeforeLoadBuchungswerte -= beforeLoad;
					}
				}
				else if (freshLoadedBuchungen)
				{
					foreach (var buch in _buchungen)
					{
						foreach (long dummy in buch.GetAllKontenIds())
						{
							if (!allKontenIds.Contains(dummy)) allKontenIds.Add(dummy);
						}
						foreach (var dummy in KontenwertManager.WjYearMonth.GetKontenwertYearMonth(buch, true))
						{
							if (!wjYears.Contains(dummy)) wjYears.Add(dummy);
						}
					}
				}
			}

			// Checked before the transaction opens, so a cancellation here writes nothing.
			cancellationToken.ThrowIfCancellationRequested();
			List<BuchungMulti> multiBuchungVerrechnungIds = new List<BuchungMulti>();
			// A cancellation thrown inside this block leaves the using without reaching Commit.
			using (DbTransaction transaction = this.StartTransaction())
			{
				foreach (BuchungBilanz buchung in buchungen)
				{
					cancellationToken.ThrowIfCancellationRequested();
					// Postings with Id 0 were never stored and are skipped.
					if (buchung.Id != 0)
					{
						foreach (BuchungBilanzTeil teilbuchung in buchung.TeilbuchungenAll)
						{
							// Only stored partial postings are marked deleted, and before their
							// parent posting.
							if (teilbuchung.Id > 0)
							{
								teilbuchung.Geloescht = true;
								base.UpdateExisting(teilbuchung);
							}
						}

						buchung.Geloescht = true;
						base.UpdateExisting(buchung);
						// A stored multi posting that is not yet deleted is collected and removed
						// after the recalculation.
						if (checkRemoveMultis && buchung.MultiBuchungVerrechnung != null && buchung.MultiBuchungVerrechnung.Id > 0 && !buchung.MultiBuchungVerrechnung.Geloescht)
							multiBuchungVerrechnungIds.Add(buchung.MultiBuchungVerrechnung);
					}
				}

				// Dependent data follow in a fixed order inside the same transaction, with a
				// cancellation check between the steps.
				RemoveBuchungAbstimmkennzeichen(buchungen, true);
				cancellationToken.ThrowIfCancellationRequested();
				RemoveBuchungBilanzDoDokumentenpool(buchungen);
				cancellationToken.ThrowIfCancellationRequested();
				UStVAFirst_SaveBuchungUStVAMinderungen(buchungen, true);
				cancellationToken.ThrowIfCancellationRequested();
				UStVAFirst_SaveBuchungUStVAKorrekturn(buchungen, true);
				cancellationToken.ThrowIfCancellationRequested();
				UStVASecond_SaveBuchungUStVASecond(buchungen, removingBuchungen: true, newBuchungen: null);
				cancellationToken.ThrowIfCancellationRequested();
				SaveBuchungSondermeldungenOSS(buchungen, removingBuchungen: true, newBuchungen: null);
				cancellationToken.ThrowIfCancellationRequested();
				SaveBuchungOpos(buchungen, removingBuchungen: true, newBuchungen: null, cancellationToken);
				cancellationToken.ThrowIfCancellationRequested();
				SaveBuchungSteuerabgrenzungsbuchungverbund(buchungen, removingBuchungen: true, cancellationToken);
				cancellationToken.ThrowIfCancellationRequested();

				// Passes the postings together with all their partial postings; Union drops
				// duplicates, and records of entries already in a Meldung are kept.
				RemoveBuchungUStVASecond(buchungen.OfType<BuchungBilanzBase>().Union(buchungen.SelectMany(x => x.TeilbuchungenAll)), cancellationToken);
				cancellationToken.ThrowIfCancellationRequested();

				if (calcAction != CalculationActions.None)
				{
					// Uses the account ids and year-months collected before the deletion.
					CheckDoCalculation(buchungen, calcAction, allKontenIds, wjYears);
				}

				cancellationToken.ThrowIfCancellationRequested();
				if (multiBuchungVerrechnungIds.Count > 0)
				{
					RemoveMultiBuchungen(multiBuchungVerrechnungIds, false, cancellationToken);
				}
				// Registers the deleted postings with the message controller before the commit.
				ReweMessageController.RegisterMessageBuchungen(this.Pool, ReweMessageType.BuchungenDeleted, buchungen);

				// Null-conditional: when StartTransaction returned null, nothing is committed
				// here.
				transaction?.Commit();
			}
		}
    }
}
