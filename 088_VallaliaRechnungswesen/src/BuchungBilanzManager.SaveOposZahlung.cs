/*
 * Builds open-item payment entries (OposBuchungBeleg) for one booking, and after a save keeps the
 * VAT-return (UStVA) reduction and correction records in step with the saved or removed bookings.
 * SaveBuchungOposZahlung reuses matching entries from the caller's existingBuchungOpose list and
 * removes them from it, so the caller is left with the unused ones. It returns only new or changed
 * entries and may add accounts to the shared konten dictionary. The two UStVAFirst methods walk
 * each main booking with its partial bookings, gather ids to delete and items to save, then delete
 * in one batch before saving. UStVASecond groups bookings by client, year and delete flag and
 * hands each group to an overload.
 */
using Vallalia.ComponentModel;
using Vallalia.Fibu.Voranmeldung.Models;
using Vallalia.Portal.Communicator.Objects;
using Vallalia.Rechnungswesen.Buchen;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Enthält Funktionen, die auf Buchungen Bilanz bzw. auf Buchungen erweiterter Art - BuchungBilanz-Basis - arbeiten.
    /// </summary>
    public partial class BuchungBilanzManager : BuchungBilanzBaseManager, INotifyStatusChanged
    {
        /// <summary>
        /// Verarbeitung der OPOS einer einzelnen Buchung.
        /// Dabei ist es möglich, daß keine Buchung erstellt wird, wenn das Objekt NICHT geändert wurde und es bereits in der Datenbank existiert.
        /// </summary>
        /// <param name="useZuw">zu verarbeitende Buchungszeilen</param>
        /// <param name="buchung">zu verarbeitende Buchung</param>
        /// <param name="existingBuchungOpose">vorhandene, nach der Verarbeitung nicht verwendete Buchungsposten</param>
        /// <param name="konten">ggf. neue verwendete Konten</param>
        /// <param name="newBuchungen">Liste die von aussen mitgegeben wurde, um bestimmen zu können ob die Buchung neu ist</param>
        private List<OposBuchungBeleg> SaveBuchungOposZahlung(BuchungKontenzuweisungen useZuw, BuchungBilanzBase buchung,
            List<OposBuchungBeleg> existingBuchungOpose, Dictionary<long, Konto> konten, HashSet<BuchungBilanzBase> newBuchungen)
        {
            // Receives only entries that are new (Id 0) or changed and that carry a document
            // number or a payment plan. A stored entry that matches and is unchanged is neither
            // returned nor left in existingBuchungOpose.
            List<OposBuchungBeleg> addOpos = new List<OposBuchungBeleg>();

            // Payment items are only built for a payment on the account or on the contra account;
            // an assignment of invoices only returns an empty list.
            bool doIt = ((useZuw & (BuchungKontenzuweisungen.KontoZahlung | BuchungKontenzuweisungen.GKontoZahlung)) != 0);
            
            // When the booking does not implement IBuchung, iBuchung is null. The explicit item
            // list is then skipped, and the generic branch builds the entry without any of the
            // ZusatzInfo values.
            IBuchung iBuchung = buchung as IBuchung;

            // Both values are used only when a fresh OposBuchungBeleg is created. Reused entries
            // keep their stored Zahlungssperre flag and remark.
            bool markAsBezahlt = false;
            string opoInfo = null;
            // Applies only to bookings the caller listed in newBuchungen as new, and only when
            // their ZusatzInfo has Zahlungsperre set to true.
            if (newBuchungen != null && newBuchungen.Contains(buchung) && iBuchung != null)
            {
                if (iBuchung.ZusatzInfo?.Zahlungsperre == true)
                {
                    markAsBezahlt = true;
                    // The remark is set only for these two portal sources. Other sources get the
                    // paid flag without a remark.
                    if (buchung.Quelle == Buchungsquellen.PortalRechnungBuecher || buchung.Quelle == Buchungsquellen.PortalReisekostenabrechnung)
                    {
                        opoInfo = "Im Workflow-Dokument als bezahlt gekennzeichnet.";
                    }
                }
            }


            // Used as the initial selection for new entries. It is overwritten later only when
            // SelektionOpos is non-null, and that later overwrite also applies to reused entries.
            string selektion = iBuchung?.ZusatzInfo?.SelektionOpos;
            // When the booking carries an explicit list of open items, each list item yields one
            // payment entry with its own amounts. Otherwise the else branch derives a single entry
            // from the booking's own lines.
            if (doIt && iBuchung != null && iBuchung.ZusatzInfo.OposListCount > 0)
            {
                long ktoId = 0;
                // The contra account wins when both payment flags are set. For example,
                // KontoZahlung|GKontoZahlung uses GKontoId.
                if ((useZuw & BuchungKontenzuweisungen.GKontoZahlung) != 0)
                {
                    ktoId = buchung.GKontoId;
                }
                else
                {
                    ktoId = buchung.KontoId;
                }

                foreach (BuchungZusatzinfoOpos opos in iBuchung.ZusatzInfo.OposList)
                {
                    // A missing document number is filled from the payment plan's receipt. This
                    // write changes the list item itself.
                    if (string.IsNullOrEmpty(opos.Belegnummer))
                    {
                        opos.Belegnummer = opos.Zahlungsplan?.OposBeleg?.Belegnummer;
                    }

                    // Each item needs a document number or a payment plan id. One item lacking
                    // both aborts the whole call, so entries already collected are not returned.
                    if (string.IsNullOrEmpty(opos.Belegnummer) && opos.ZahlungsplanId == 0)
                    {
                        throw new System.InvalidOperationException("Es wurde für das Anlegen des Opos keine Belegnummer angegeben.");
                    }

                    OposBuchungBeleg ob = null;

                    // Matching uses the plan id when it is positive, and otherwise the document
                    // number compared case-insensitively. In both cases the entry must be on the
                    // same account and have a non-zero Zahlungsbetrag, so entries with a payment
                    // amount of zero are never matched here.
                    if (opos.ZahlungsplanId > 0)
                    {
                        ob = existingBuchungOpose.Find((OposBuchungBeleg x) => { return x.KontoId == ktoId && x.OposZahlungsplanId == opos.ZahlungsplanId && x.Zahlungsbetrag != 0; });
                    }
                    else if (!string.IsNullOrEmpty(opos.Belegnummer))
                    {
                        ob = existingBuchungOpose.Find((OposBuchungBeleg x) => { return x.KontoId == ktoId && string.Equals(x.Belegnummer, opos.Belegnummer, StringComparison.OrdinalIgnoreCase) && x.Zahlungsbetrag != 0; });
                    }

                    if (ob != null)
                    {
                        // Taking the match out of the list marks it as used, so a later item in
                        // OposList cannot claim the same entry. Whatever remains in the list
                        // afterwards is no longer backed by this booking.
                        existingBuchungOpose.Remove(ob);
                    }
                    else
                    {
                        // Bemerkung and IsZahlungssperre are set only here, so they apply only to
                        // entries created in this call.
                        ob = new OposBuchungBeleg();
                        ob.KontoId = ktoId;
                        ob.OposZahlungsplanId = opos.ZahlungsplanId;
                        ob.Belegnummer = opos.Belegnummer;
                        ob.Quelle = buchung.Quelle;
                        ob.Buchung = buchung;
                        ob.Bemerkung = opoInfo;
                        ob.IsZahlungssperre = markAsBezahlt;
                        ob.Selektion = selektion;
                    }


                    // These assignments run for both reused and new entries. Each `??` keeps the
                    // entry's current value when ZusatzInfo leaves that field null, so an unset
                    // field never clears a stored one.
                    ob.MandantId = buchung.MandantId;
                    ob.KontoId = ktoId;
                    ob.Buchung = buchung;
                    ob.Belegdatum = buchung.Belegdatum;
                    ob.Belegnummer = opos.Belegnummer;
                    ob.Zahlungsbetrag = opos.Zahlungsbetrag;
                    ob.Skontobetrag = opos.Skontobetrag;
                    ob.IsMahnsperre = iBuchung.ZusatzInfo.Mahnsperre ?? ob.IsMahnsperre;
                    ob.AbwBankverbindungId = iBuchung.ZusatzInfo.AbwBankverbindungId ?? ob.AbwBankverbindungId;
                    ob.AbwSepaMandatId = iBuchung.ZusatzInfo.AbwSepaMandatid ?? ob.AbwSepaMandatId;
                    ob.Lastschriftart = iBuchung.ZusatzInfo.Lastschriftart ?? ob.Lastschriftart;
                    ob.SkontoMaxBetrag = iBuchung.ZusatzInfo.MaxSkontobetrag ?? ob.SkontoMaxBetrag;
                    ob.SkontoZiel = iBuchung.ZusatzInfo.MaxSkontodatum ?? ob.SkontoZiel;
                    ob.Quelle = buchung.Quelle;
                    ob.Selektion = iBuchung.ZusatzInfo.SelektionOpos ?? ob.Selektion;
                    // A loaded plan object is attached as a whole. Otherwise only its id is
                    // written, which may also be zero for items identified by document number.
                    if (opos.Zahlungsplan != null)
                    {
                        ob.OposZahlungsplan = opos.Zahlungsplan;
                    }
                    else
                    {
                        ob.OposZahlungsplanId = opos.ZahlungsplanId;
                    }

                    // The same identifier check as the exception above repeats here. This is
                    // because the document number may have been copied from the plan, and the plan
                    // object may be set even when the id is zero.
                    if (ob.Id == 0 || ob.Changed)
                    {
                        if (!string.IsNullOrEmpty(ob.Belegnummer) || ob.OposZahlungsplanId > 0 || ob.OposZahlungsplan != null)
                        {
                            addOpos.Add(ob);
                        }
                    }
                }
            }
            else if (doIt)
            {
                // Generic path: the booking's own document number identifies the entry. Because
                // the contra account is checked first, only the contra-account entry is built when
                // both flags are set.
                OposBuchungBeleg ob = null;
                if ((useZuw & BuchungKontenzuweisungen.GKontoZahlung) != 0)
                {
                    ob = existingBuchungOpose.Find((OposBuchungBeleg x) =>
                      { return x.KontoId == buchung.GKontoId && string.Equals(x.Belegnummer, buchung.Belegnummer, StringComparison.OrdinalIgnoreCase) && x.Zahlungsbetrag != 0; });

                    if (ob != null)
                    {
                        existingBuchungOpose.Remove(ob);
                    }
                    else
                    {
                        ob = new OposBuchungBeleg();
                        ob.KontoId = buchung.GKontoId;
                        ob.Belegnummer = buchung.Belegnummer;
                        ob.Quelle = buchung.Quelle;
                        ob.Buchung = buchung;
                        ob.Bemerkung = opoInfo;
                        ob.IsZahlungssperre = markAsBezahlt;
                        ob.Selektion = selektion;
                    }

                    // Registering the account lets the caller see every account used, and lets the
                    // lookup below find it without a cache load.
                    if (buchung.GKonto != null && !konten.ContainsKey(buchung.GKonto.Id))
                    {
                        konten.Add(buchung.GKonto.Id, buchung.GKonto);
                    }
                }
                else if ((useZuw & BuchungKontenzuweisungen.KontoZahlung) != 0)
                {
                    // Same matching as the contra-account branch but on KontoId. Only entries with
                    // a non-zero payment amount are considered.
                    ob = existingBuchungOpose.Find((OposBuchungBeleg x) =>
                      { return x.KontoId == buchung.KontoId && string.Equals(x.Belegnummer, buchung.Belegnummer, StringComparison.OrdinalIgnoreCase) && x.Zahlungsbetrag != 0; });

                    //Der Id bezieht sich auf den vorhanden Opo-Eintrag aus der Datenbank
                    if (ob != null)
                    {
                        existingBuchungOpose.Remove(ob);
                    }
                    else
                    {
                        ob = new OposBuchungBeleg();
                        ob.KontoId = buchung.KontoId;
                        ob.Belegnummer = buchung.Belegnummer;
                        ob.Quelle = buchung.Quelle;
                        ob.Buchung = buchung;
                        ob.Bemerkung = opoInfo;
                        ob.IsZahlungssperre = markAsBezahlt;
                        ob.Selektion = selektion;
                    }

                    // Same registration as for the contra account, keyed by the account id.
                    if (buchung.Konto != null && !konten.ContainsKey(buchung.Konto.Id))
                    {
                        konten.Add(buchung.Konto.Id, buchung.Konto);
                    }
                }

                if (ob != null)
                {
                    // The net is taken over the separated lines that touch the entry's account:
                    // Soll counts positive and Haben negative. For example, Haben 119 and Soll 19
                    // on that account give -100.
                    decimal sumBetrag = 0;

                    //Hauptbuchung muss auch enthalten sein, wenn der Betrag auf dem OPOS-Konto liegt
                    foreach (BuchungBilanzSeperated buchungTl in BuchungBilanzSeperatedHelper.CreateBuchungenSeparat(buchung, false))
                    {
                        if (buchungTl.KontoId == ob.KontoId)
                        {
                            sumBetrag += buchungTl.SollHaben == SollHabenKennzeichen.Soll ? buchungTl.Betrag : -buchungTl.Betrag;
                        }
                    }

                    Konto konto;
                    // konten is checked first, then the cache. The result is stored under the id
                    // for later calls that share the dictionary.
                    if (!konten.TryGetValue(ob.KontoId, out konto))
                    {
                        konto = CacheLoadKonto(ob.KontoId);
                        konten.Add(ob.KontoId, konto);
                    }
                    // An account id unknown to both konten and the cache aborts processing with
                    // its id in the message.
                    if (konto == null)
                    {
                        throw new System.InvalidOperationException("Konto mit der Id " + ob.KontoId + " unbekannt");
                    }

                    // Client, number and date always follow the booking, even on reused entries.
                    ob.MandantId = buchung.MandantId;
                    ob.Belegnummer = buchung.Belegnummer;
                    ob.Belegdatum = buchung.Belegdatum;

                    // Only bank, mandate, direct-debit type and selection are taken over here.
                    // Dunning block and discount fields are not touched in this branch.
                    if (iBuchung != null)
                    {
                        ob.AbwBankverbindungId = iBuchung.ZusatzInfo.AbwBankverbindungId ?? ob.AbwBankverbindungId;
                        ob.AbwSepaMandatId = iBuchung.ZusatzInfo.AbwSepaMandatid ?? ob.AbwSepaMandatId;

                        ob.Lastschriftart = iBuchung.ZusatzInfo.Lastschriftart ?? ob.Lastschriftart;

                        ob.Selektion = iBuchung.ZusatzInfo.SelektionOpos ?? ob.Selektion;
                    }

                    if (konto.Typ == KontenTypen.Sachkonto || konto.Typ == KontenTypen.Debitor)
                    {
                        // Sign rule: a payment is the negated net on general ledger and debtor
                        // accounts (Haben 119 gives 119) and the net itself on creditor accounts, so
                        // that it settles the invoice amounts, which carry the opposite signs.
                        ob.Zahlungsbetrag = -sumBetrag;
                    }
                    else if (konto.Typ == KontenTypen.Kreditor)
                    {
                        // Example on a creditor account: Soll 50 and Haben 20 give a net of 30,
                        // and Zahlungsbetrag becomes 30.
                        ob.Zahlungsbetrag = sumBetrag;
                    }
                    else
                    {
                        // Any account type other than general ledger, debtor or creditor aborts
                        // the call.
                        throw new System.InvalidOperationException("Unbekannter Kontentyp für das Konto mit der Id " + ob.KontoId);
                    }

                    if (ob.Id == 0 || ob.Changed)
                    {
                        // Rechnungsbetrag is not set in this method. It comes from the reused
                        // entry, or from the default of a new one.
                        if (ob.Rechnungsbetrag != 0 || ob.Zahlungsbetrag != 0 || ob.Skontobetrag != 0)
                        {
                            if (!string.IsNullOrEmpty(ob.Belegnummer) || ob.OposZahlungsplanId > 0 || ob.OposZahlungsplan != null)
                            {
                                addOpos.Add(ob);
                            }
                        }
                        else if (ob.Id > 0)
                        {
                            // A stored entry whose amounts are now all zero goes back into
                            // existingBuchungOpose, so the caller handles it like an unused entry.
                            // A new entry with all-zero amounts is simply dropped.
                            existingBuchungOpose.Add(ob);
                        }
                    }
                }
            }

            // The list is empty when neither payment flag is set in useZuw.
            return addOpos;
        }

        /// <summary>
        /// Aufruf aus Save(...) für UStVA Variante 1.
        /// </summary>
        /// <param name="buchungen">Liste der gespeicherten Buchungen</param>
        /// <param name="removingBuchungen">Gibt an, ob die Buchungen entfernt (oder als Storno-Buchungen gespeichert) wurden.</param>
        private void UStVAFirst_SaveBuchungUStVAMinderungen(IEnumerable<BuchungBilanz> buchungen, bool removingBuchungen)
        {
            // Only a null sequence throws. An empty sequence does nothing.
            if (buchungen == null)
            {
                throw new ArgumentNullException(nameof(buchungen));
            }

            UStVAMinderungenManager ustvaMinderungenMngr = GetManager<UStVAMinderungenManager>();

            // Keyed by client and year of the UStVA date. The value is true when the accounting
            // module is active for the client today and the second UStVA variant is not active for
            // that year. It is computed once per key per call.
            Dictionary<(long, int), bool> useUStVAMinderungCache = new Dictionary<(long, int), bool>();
            
            HashSet<long> deleteIds = new HashSet<long>();
            List<BuchungBilanzBase> addUStVAMinderung = new List<BuchungBilanzBase>();

            foreach (BuchungBilanz buchung in buchungen)
            {
                // Only Finanzbuchhaltung bookings have reductions handled here. All other types
                // are skipped with their partial bookings.
                if (buchung.Typ != BuchungBilanzTypen.Finanzbuchhaltung)
                {
                    continue;
                }

                DateTime wert = BuchungBilanz.GetDatumBuchungUStVAWert(buchung, out bool isZeitraumSet);

                if (!useUStVAMinderungCache.TryGetValue((buchung.MandantId, wert.Year), out bool useUStVAMinderung))
                {
                    // The assignment inside Add both stores the flag and sets the local used just
                    // below.
                    useUStVAMinderungCache.Add((buchung.MandantId, wert.Year), useUStVAMinderung = VallaliaFibuAktivChecker.IsActive(Pool, buchung.MandantId, DateTime.Today) && !Pool.GetManager<UStVASecondManager>().IsActiveUStVASecond(buchung.MandantId, (short)wert.Year));
                }

                if (!useUStVAMinderung)
                {
                    continue;
                }

                // When removing, reductions of the main booking and every stored partial booking
                // are deleted. The loop then ends with continue, so removed bookings never reach
                // the save list.
                if (removingBuchungen)
                {
                    foreach (var item in new BuchungBilanzBase[] { buchung }.Union(buchung.TeilbuchungenAll))
                    {
                        // Items with Id 0 were never stored, so there is nothing to delete or save
                        // for them.
                        if (item.Id == 0)
                        {
                            continue;
                        }
                        // Deletion is requested when the reduction was not loaded, since its
                        // presence is unknown, or when it was loaded and exists.
                        if (item is IBuchung ibuchung)
                        {
                            //Die Minderung muss snur gelöscht werden, wenn eine vorhanden ist.
                            //Das Standard Verhalten kann in FiboEinstellungen.DoLazyLoadIfNull konfiguriert werden
                            if (ibuchung.UStVAMinderungLoaded == false || ibuchung.UStVAMinderung != null)
                            {
                                deleteIds.Add(item.Id);
                            }
                        }
                    }

                    continue;
                }

                foreach (var item in new BuchungBilanzBase[] { buchung }.Union(buchung.TeilbuchungenAll))
                {
                    if (item.Id == 0)
                    {
                        continue;
                    }
                    if (item is IBuchung ibuchung)
                    {
                        // While saving, a deleted item only has its reduction deleted. A live item
                        // is queued for saving only when IsUStVAMinderungStorno is set.
                        if (item.Geloescht)
                        {
                            //Die Minderung muss snur gelöscht werden, wenn eine vorhanden ist.
                            //Das Standard Verhalten kann in FiboEinstellungen.DoLazyLoadIfNull konfiguriert werden
                            if (ibuchung.UStVAMinderungLoaded == false || ibuchung.UStVAMinderung != null)
                            {
                                deleteIds.Add(item.Id);
                            }
                        }
                        else if (ibuchung.ZusatzInfo.IsUStVAMinderungStorno != null)
                        {
                            addUStVAMinderung.Add(item);
                        }
                    }
                }
            }

            // All deletions go out in one batch before any save.
            if (deleteIds.Count > 0)
            {
                ustvaMinderungenMngr.LoeschenUStVAMinderungen(deleteIds);
            }

            // Nothing to save after the deletions, so the method ends here.
            if (addUStVAMinderung.Count == 0)
            {
                return;
            }

            //UStVA-Minderungen speichern (ggf. aktualisieren)
            foreach (BuchungBilanzBase buchung in addUStVAMinderung)
            {
                if (buchung is IBuchung buchungInterface)
                {
                    // The first three tuple values are passed through unchanged.
                    ustvaMinderungenMngr.SpeichernUStVAMinderung(buchung, buchungInterface.ZusatzInfo.IsUStVAMinderungStorno.Item1, buchungInterface.ZusatzInfo.IsUStVAMinderungStorno.Item2, buchungInterface.ZusatzInfo.IsUStVAMinderungStorno.Item3);
                }
            }
        }

        /// <summary>
        /// Aufruf aus Save(...) für UStVA Korrekturen.
        /// </summary>
        /// <param name="buchungen">Liste der gespeicherten Buchungen</param>
        /// <param name="removingBuchungen">Gibt an, ob die Buchungen entfernt (oder als Storno-Buchungen gespeichert) wurden.</param>
        private void UStVAFirst_SaveBuchungUStVAKorrekturn(IEnumerable<BuchungBilanz> buchungen, bool removingBuchungen)
        {
            // Only a null sequence throws. An empty sequence does nothing.
            if (buchungen == null)
            {
                throw new ArgumentNullException(nameof(buchungen));
            }

            UStVAAbgabeManager ustvaAbgabeMngr = GetManager<UStVAAbgabeManager>();

            Dictionary<(long, int), bool> useUStVAMinderungCache = new Dictionary<(long, int), bool>();
            
            HashSet<long> deleteIds = new HashSet<long>();
            // Groups bookings by client, year and a delete flag. The flag later picks Minderung or
            // Mehrung for auto-split corrections and for the business year's default status.
            Dictionary<(long, int, bool), Dictionary<long, BuchungBilanzBase>> letzteUStVAAbgabeCache = new Dictionary<(long, int, bool), Dictionary<long, BuchungBilanzBase>>();

            foreach (BuchungBilanz buchung in buchungen)
            {
                if (buchung.Typ != BuchungBilanzTypen.Finanzbuchhaltung)
                {
                    continue;
                }
                // When removing, auto-split corrections and reduction-storno bookings are skipped
                // entirely, with no deletion and no correction.
                if (buchung.Quelle == Buchungsquellen.UstVAKorrekturAutoSplit && removingBuchungen)
                {
                    continue;
                }
                if (buchung is IBuchung iBuchung && iBuchung.ZusatzInfo.IsUStVAMinderungStorno != null && removingBuchungen)
                {
                    continue;
                }

                DateTime wert = BuchungBilanz.GetDatumBuchungUStVAWert(buchung, out bool isZeitraumSet);

                // Same activity check and cache as in the reduction method. It is rebuilt on each
                // call.
                if (!useUStVAMinderungCache.TryGetValue((buchung.MandantId, wert.Year), out bool useUStVAMinderung))
                {
                    useUStVAMinderungCache.Add((buchung.MandantId, wert.Year), useUStVAMinderung = VallaliaFibuAktivChecker.IsActive(Pool, buchung.MandantId, DateTime.Today) && !Pool.GetManager<UStVASecondManager>().IsActiveUStVASecond(buchung.MandantId, (short)wert.Year));
                }

                if (!useUStVAMinderung)
                {
                    continue;
                }

                // Collects a partial booking for a correction. It is skipped when marked to
                // ignore, or when removing with period 0 (`&&` binds tighter than `||`). It is
                // also skipped when its UStVA date comes from a set period, or when its status is
                // not relevant.
                void HandleBuchungTl(BuchungBilanzTeil buchungTl, bool elementSetForDelete)
                {
                    if (buchungTl.ZusatzInfo.IgnoreUStVAKorrektur || buchungTl.UStVAZeitraum == 0 && removingBuchungen)
                    {
                        return;
                    }

                    DateTime wertTl = BuchungBilanz.GetDatumBuchungUStVAWert(buchungTl, out bool isZeitraumSetTl);
                    if (isZeitraumSetTl)
                    {
                        return;
                    }

                    if (!ustvaAbgabeMngr.IsBuchungRelevantKorrektur(buchungTl.UStVAKorrekturStatus))
                    {
                        return;
                    }

                    if (!letzteUStVAAbgabeCache.TryGetValue((buchungTl.MandantId, wertTl.Year, elementSetForDelete), out Dictionary<long, BuchungBilanzBase> dictBuchungen))
                    {
                        letzteUStVAAbgabeCache.Add((buchungTl.MandantId, wertTl.Year, elementSetForDelete), dictBuchungen = new Dictionary<long, BuchungBilanzBase>());
                    }

                    // Each id may appear only once per group. Dictionary.Add throws
                    // ArgumentException on a repeat.
                    dictBuchungen.Add(buchungTl.Id, buchungTl);
                }

                // The main booking itself is collected only when it has no partial bookings in
                // Teilbuchungen. It uses removingBuchungen as its delete flag.
                if (!(buchung.ZusatzInfo.IgnoreUStVAKorrektur || buchung.UStVAZeitraum == 0 && removingBuchungen) && buchung.Teilbuchungen.Count == 0)
                {
                    DateTime wertHb = BuchungBilanz.GetDatumBuchungUStVAWert(buchung, out bool isZeitraumSetHb);
                    if (!isZeitraumSetHb && ustvaAbgabeMngr.IsBuchungRelevantKorrektur(buchung.UStVAKorrekturStatus))
                    {
                        if (!letzteUStVAAbgabeCache.TryGetValue((buchung.MandantId, wertHb.Year, removingBuchungen), out Dictionary<long, BuchungBilanzBase> dictBuchungen))
                        {
                            letzteUStVAAbgabeCache.Add((buchung.MandantId, wertHb.Year, removingBuchungen), dictBuchungen = new Dictionary<long, BuchungBilanzBase>());
                        }

                        dictBuchungen.Add(buchung.Id, buchung);
                    }
                }

                //Teilbuchungen ggf. für das Löschen setzen
                //Es wird hier geprüft, da im Teilbuchungsperiode-Feld ggf. auch Werte von 1-4 stehen können
                //welche bereits in einer UStVA-Erklärung enthalten sind (die nur in tblUStVAAbgabe für diese Teilperioden abgelegt wurden)
                //und die daher gelöscht werden müssen
                foreach (BuchungBilanzTeil buchungTl in buchung.TeilbuchungenAll)
                {
                    if (buchungTl.Id == 0)
                    {
                        continue;
                    }

                    // While saving, a deleted partial booking with period 0 is only deleted.
                    // Deleted partial bookings that have a period are passed on with the delete
                    // flag set.
                    if (!removingBuchungen && buchungTl.Geloescht && buchungTl.UStVAZeitraum == 0)
                    {
                        deleteIds.Add(buchungTl.Id);
                        continue;
                    }

                    HandleBuchungTl(buchungTl, removingBuchungen || buchungTl.Geloescht);
                }

                // When removing, every stored item with period 0 is deleted. Items with a period
                // were collected above as reductions, because HandleBuchungTl skips period 0 in
                // this case.
                if (removingBuchungen)
                {
                    foreach (var item in new BuchungBilanzBase[] { buchung }.Union(buchung.TeilbuchungenAll))
                    {
                        if (item.Id > 0 && item.UStVAZeitraum == 0)
                        {
                            deleteIds.Add(item.Id);
                        }
                    }
                }
            }

            //UStVA-Korrektur löschen
            if (deleteIds.Count > 0)
            {
                // Deletions run before any correction is saved.
                ustvaAbgabeMngr.LoeschenUStVAKorrektur(deleteIds);
            }

            //UStVA-Korrektur speichern/aktualisieren
            if (letzteUStVAAbgabeCache.Count == 0)
            {
                return;
            }
            // For each group, the last submitted UStVA period of that client and year is taken as
            // an absolute value and converted to a date. When the conversion fails, the whole
            // group is skipped.
            foreach ((long, int, bool) key in letzteUStVAAbgabeCache.Keys)
            {
                if (letzteUStVAAbgabeCache[key].Count == 0)
                {
                    continue;
                }

                if (!UStVAKorrekturen.ConvertUStVAZeitraumToDate(Math.Abs(ustvaAbgabeMngr.GetLetzteUStVAAbgabe(key.Item1, key.Item2)), out DateTime letzteAbgabe))
                {
                    continue;
                }

                foreach (BuchungBilanzBase buchung in letzteUStVAAbgabeCache[key].Values)
                {
                    DateTime wert = BuchungBilanz.GetDatumBuchungUStVAWert(buchung, out bool isZeitraumSet);
                    // Only bookings dated on or before the last submission get a correction.
                    // Bookings with a set period are skipped as well.
                    if (wert > letzteAbgabe || isZeitraumSet)
                    {
                        continue;
                    }

                    // Auto-split corrections take their status from the group's delete flag: true
                    // gives KorrekturMinderung, false gives KorrekturMehrung.
                    if (buchung.Quelle == Buchungsquellen.UstVAKorrekturAutoSplit)
                    {
                        ustvaAbgabeMngr.SpeichernUStVAKorrektur(buchung, BuchungBilanzSeperatedHelper.CreateBuchungenSeparat(buchung, false), null, null,
                            key.Item3 ?
                               UStVAKorrektur.KorrekturMinderung
                             : UStVAKorrektur.KorrekturMehrung);
                    }
                    else if (buchung is IBuchung iBuchung && iBuchung.ZusatzInfo.IsUStVAMinderungStorno != null)
                    {
                        //BuchungBilanz.UStVAZeitraum ist nicht set auf den UStVA Zeitraum der tatsächlichen Minderung!,
                        //daher Zeitraum von iBuchung.ZusatzInfo.IsUStVAMinderungStorno verwenden
                        DateTime wertMinderung;
                        // The return value of the conversion is not checked, and wertMinderung is
                        // passed on as the method set it.
                        UStVAKorrekturen.ConvertUStVAZeitraumToDate(iBuchung.ZusatzInfo.IsUStVAMinderungStorno.Item4, out wertMinderung);

                        ustvaAbgabeMngr.SpeichernUStVAKorrektur(buchung, BuchungBilanzSeperatedHelper.CreateBuchungenSeparat(buchung, false), null, null, buchung.UStVAKorrekturStatus, iBuchung.ZusatzInfo.IsUStVAMinderungStorno.Item4, wertMinderung);
                    }
                    else if (buchung is ExternBuchung || buchung.HauptBuchung is ExternBuchung)
                    {
                        // External bookings, or partial bookings of an external main booking, keep
                        // their own correction status.
                        ustvaAbgabeMngr.SpeichernUStVAKorrektur(buchung, BuchungBilanzSeperatedHelper.CreateBuchungenSeparat(buchung, false), null, null,
                            buchung.UStVAKorrekturStatus);
                    }
                    else
                    {
                        // Every other booking gets the business year's default status for the
                        // delete flag. The year is loaded from the cache when it is not attached.
                        DrariRia.Wirtschaftsjahr wjr = buchung.Wirtschaftsjahr ?? CacheLoadWirtschaftsjahr(buchung.WirtschaftsjahrId);
                        ustvaAbgabeMngr.SpeichernUStVAKorrektur(buchung, BuchungBilanzSeperatedHelper.CreateBuchungenSeparat(buchung, false), null, null,
                            wjr.GetUStVAKorrekturStandard(key.Item3));
                    }
                }
            }
        }

        /// <summary>
        /// Aufruf aus Save(...) für UStVA Variante 2.
        /// </summary>
        /// <param name="buchungen">Liste der gespeicherten Buchungen</param>
        /// <param name="removingBuchungen">Gibt an, ob die Buchungen entfernt (oder als Storno-Buchungen gespeichert) wurden.</param>
        /// <param name="newBuchungen">Liste die von aussen mitgegeben wurde, um bestimmen zu können ob die Buchung neu ist</param>
        private void UStVASecond_SaveBuchungUStVASecond(IEnumerable<BuchungBilanz> buchungen, bool removingBuchungen, HashSet<BuchungBilanzBase> newBuchungen)
        {
            // Only a null sequence throws. An empty sequence returns at the count check below.
            if (buchungen == null)
            {
                throw new ArgumentNullException(nameof(buchungen));
            }

            // Groups by client, UStVA year as short, and delete flag. Unlike the first-variant
            // methods, every main booking enters, whatever its type or Id.
            Dictionary<(long, short, bool), Dictionary<long, BuchungBilanzBase>> cacheBuchungen = new Dictionary<(long, short, bool), Dictionary<long, BuchungBilanzBase>>();

            foreach (BuchungBilanz buchung in buchungen)
            {
                DateTime wert = BuchungBilanz.GetDatumBuchungUStVAWert(buchung, out bool isZeitraumSet);

                // The main booking always goes into the group whose delete flag is
                // removingBuchungen.
                if (!cacheBuchungen.TryGetValue((buchung.MandantId, (short)wert.Year, removingBuchungen), out Dictionary<long, BuchungBilanzBase> dictBuchungen))
                {
                    cacheBuchungen.Add((buchung.MandantId, (short)wert.Year, removingBuchungen), dictBuchungen = new Dictionary<long, BuchungBilanzBase>());
                }

                //Hauptbuchung in Dictionary aufnehmen
                dictBuchungen.Add(buchung.Id, buchung);

                //Teilbuchungen ggf. in Dictionary aufnehmen
                //Es wird hier geprüft, da im Teilbuchungsperiode-Feld ggf. auch Werte von 1-4 stehen können
                //welche bereits in einer UStVA-Erklärung enthalten sind (die nur in tblUStVAAbgabe für diese Teilperioden abgelegt wurden)
                //und die daher gelöscht werden müssen
                foreach (BuchungBilanzTeil buchungTl in buchung.TeilbuchungenAll)
                {
                    if (buchungTl.Id == 0)
                    {
                        continue;
                    }

                    // wert and isZeitraumSet are reused. A partial booking may land in a different
                    // year group than its main booking, and a deleted one goes to the delete-flag
                    // group even while saving.
                    wert = BuchungBilanz.GetDatumBuchungUStVAWert(buchungTl, out isZeitraumSet);
                    if (!cacheBuchungen.TryGetValue((buchungTl.MandantId, (short)wert.Year, removingBuchungen || buchungTl.Geloescht), out dictBuchungen))
                    {
                        cacheBuchungen.Add((buchungTl.MandantId, (short)wert.Year, removingBuchungen || buchungTl.Geloescht), dictBuchungen = new Dictionary<long, BuchungBilanzBase>());
                    }

                    dictBuchungen.Add(buchungTl.Id, buchungTl);
                }
            }

            // No groups means there is nothing to hand on.
            if (cacheBuchungen.Count == 0)
            {
                return;
            }

            // One overload call per group, with the group's bookings and delete flag and the
            // caller's newBuchungen.
            foreach ((long, short, bool) key in cacheBuchungen.Keys)
            {
                //festhalten, daß für den gegebenen Mandanten und das gegebene
                //UStVA-Jahr die Abgabe 2 verwendet wird, was beim Jahrestausch zu pruefen ist
                UStVASecond_SaveBuchungUStVASecond(key.Item1, key.Item2, cacheBuchungen[key], key.Item3, newBuchungen);
            }
        }
    }
}
