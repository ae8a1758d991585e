/*
 * Turns the depreciation of asset accounts into general-ledger postings, month by month up to an
 * entry month, for either the commercial or the tax balance sheet. GenerateAfaFibuSolmeRex chooses
 * a debit and credit account for each account: from GetGegenkontoDirekteAfa and the account's own
 * ledger account for direct depreciation, or from GetKontenKalkAfa for imputed depreciation. A
 * Create...SolmeRex call then fills two sum dictionaries, and CreateAfaFibuBuchungBilanz turns
 * each non-zero sum into a posting. It reuses an existing posting from afaBuchungenBilanzBase
 * where one is found. Postings that pass the Berechnung check and are new or changed are saved and
 * collected. Each non-zero sum also sets the posting's balance view and runs the book-value
 * reduction for the account's assets.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using Vallalia.Rechnungswesen;
using DrariRia;

namespace Vallalia.Anlag.Lib
{
    public partial class AfaBuchungBilanzFibuManager:BuchungBilanzManager
    {
        /// <summary>
        /// Only months whose end is on or before mEingabe's end are posted. bilmog selects the
        /// commercial (HB) or tax (Sb) path, and direkt selects direct or imputed depreciation
        /// accounts. A null lstGespeicherteBuchungen is replaced by a local list, so the caller
        /// then receives none of the saved postings. Cancellation is noticed only between accounts,
        /// so the account in progress always finishes.
        /// </summary>
        private void GenerateAfaFibuSolmeRex(AfaMandant mandant, AfaWgPositionCollection positionen, AfaMonat mEingabe ,bool bilmog, bool direkt, Dictionary<long, BuchungBilanz> afaBuchungenBilanzBase, BuchungBilanzManager buchBilMgr, Steuerschluessel sts99, List<BuchungBilanz> lstGespeicherteBuchungen, Vallalia.Common.ProgressChangedDelegate progressChanged, Vallalia.Common.CancelDelegate cancel)
        {
            bool cancelled = false;
            // Wraps the caller's progress callback so every progress report also polls the cancel
            // delegate. The result lands in the captured cancelled flag, which the loops below
            // check before each account.
            Vallalia.Common.ProgressChangedDelegate pc = delegate(string statusText, int percentComplete)
            {
                if (progressChanged != null)
                    progressChanged(statusText, percentComplete);
                if (cancel != null)
                    cancelled = cancel();
            };
            cancelled = false;
            // The list is filled after every successful save below and is never cleared here, so
            // it collects postings across all months and accounts.
            if (lstGespeicherteBuchungen == null)
            {
                lstGespeicherteBuchungen = new List<BuchungBilanz>();
            }
            // Both dictionaries use these comparers for key equality, so keys that the comparers
            // treat as equal add to a single sum.
            AfaBuchungBilanzFibuHelper.KostenstellenComparer aKC = new AfaBuchungBilanzFibuHelper.KostenstellenComparer();
            AfaBuchungBilanzFibuHelper.AfaKontoComparer aKo = new AfaBuchungBilanzFibuHelper.AfaKontoComparer();
            // Sums per cost center, each posted with that cost center attached. They are filled by
            // the Create...SolmeRex call and are valid only for the current account and month.
            Dictionary<Kostenstelle, decimal> kostenKontoJahreswert = new Dictionary<Kostenstelle, decimal>(aKC);
            // Sums per depreciation account, posted without a cost center.
            Dictionary<AfaWgKonto, decimal> KontoJahreswert = new Dictionary<AfaWgKonto, decimal>(aKo);
            // konto and konteninhalte persist across all months and accounts, unlike the two sum
            // dictionaries, which are cleared for each account. konteninhalte is passed by ref, so
            // the Create...SolmeRex call may replace it.
            Dictionary<AfaWgKonto, BuchungBilanz> konto = new Dictionary<AfaWgKonto, BuchungBilanz>(aKo);
            Dictionary<long, AfaWirtschaftsgutCollection> konteninhalte = new Dictionary<long, AfaWirtschaftsgutCollection>();
            // awMgr is only passed on to the Create...SolmeRex calls.
            AfaWirtschaftsgutManager awMgr = Pool.GetManager<AfaWirtschaftsgutManager>();
            // sKyKon becomes each posting's GKonto and sKySoll its Konto. With imputed
            // depreciation both are set once before the month loop. With direct depreciation both
            // are set again for every account.
            Sachkonto sKyKon = null;
            Sachkonto sKySoll = null;
            // The commercial and the tax branches differ only in the manager type, the
            // Create...SolmeRex method, the BetrachtungBilanz value and the book-value reduction
            // method. A change to one branch has to be mirrored in the other.
            if (bilmog)
            {
                // This manager is used only for Undelete when a reused posting was flagged as
                // deleted.
                AfaAfaBuchungManager aaMgr = Pool.GetManager<AfaAfaBuchungManager>();
                // The imputed method needs both accounts from the client master data. The check
                // fails when either one is missing.
                if (!direkt)
                {
                    // The exception is thrown before any month is processed, so a missing
                    // master-data account produces no postings at all.
                    GetKontenKalkAfa(mandant, out sKyKon, out sKySoll);
                    if (sKyKon == null || sKySoll == null)
                    {
                        throw new Exception("Bitte legen Sie Konto und Gegenkonto für die kalkulatorische Abschreibung im Mandantenstamm/Anlagenbuchhaltung fest");
                    }
                }
                // The break below stops at the first month that ends after mEingabe. Any month
                // listed after that one is not visited. Example: with mEingabe as the third month,
                // the first three months are posted and the fourth ends the loop.
                foreach (AfaMonat aMonat in mandant.AktuellerAfaZeitraum.AfaMonate)
                {
                    if (aMonat.Ende <= mEingabe.Ende)
                    {
                        // Each account in positionen is handled separately for the current month.
                        foreach (AfaWgKonto aKonten in positionen.Konten)
                        {
                            // cancelled only changes when pc is invoked, which happens inside the
                            // Create...SolmeRex and BuchenMinderung calls. On cancel the method
                            // returns at once, and nothing here undoes postings that were already
                            // saved.
                            if (cancelled)
                            {
                                return;
                            }
                            // Clearing both dictionaries keeps each account's sums separate.
                            // Without it, the sums of one account would be posted again under the
                            // next account.
                            kostenKontoJahreswert.Clear();
                            KontoJahreswert.Clear();
                            if (direkt)
                            {
                                // If GetGegenkontoDirekteAfa returns null, this account gets no
                                // posting and no book-value reduction for this month.
                                sKyKon = GetGegenkontoDirekteAfa(mandant, aKonten, positionen);
                                // The posting is made on the Haben side of the asset's own ledger
                                // account, with the depreciation account as the counter account.
                                sKySoll = aKonten.PgSachkonto;
                                if (sKyKon != null)
                                {
                                    // The loops below read only what this call leaves in
                                    // kostenKontoJahreswert, KontoJahreswert and konteninhalte.
                                    // The HB booking type is used for direct depreciation.
                                    CreateAfaFibuHbSolmeRex(AfaWgBuchungsart.HB, positionen, mandant, aKonten, sKyKon, aMonat, aaMgr, awMgr, ref konteninhalte, kostenKontoJahreswert, KontoJahreswert, afaBuchungenBilanzBase, konto, sts99, buchBilMgr, pc, cancel);
                                    #region Kostenstelle sb FibuBuchung
                                    // Each cost-center sum becomes its own posting with that
                                    // Kostenstelle.
                                    foreach (var kvkost in kostenKontoJahreswert)
                                    {
                                        // A zero sum creates no posting and triggers no book-value
                                        // reduction.
                                        if (kvkost.Value != 0M)
                                        {
                                            // The booking text is "AfA " followed by the month end
                                            // in dd.MM.yyyy format.
                                            BuchungBilanz aBuchBil = CreateAfaFibuBuchungBilanz(afaBuchungenBilanzBase, kvkost.Value, aMonat, sKyKon, sKySoll, kvkost.Key, mandant, sts99, "AfA " + aMonat.Ende.ToString("dd.MM.yyyy"));
                                            // Only a Berechnung result of 0 allows the save. With
                                            // any other result the posting stays unsaved, but
                                            // SetBuchungBilanzFibu and the reductions below still
                                            // run.
                                            if (buchBilMgr.Berechnung(aBuchBil, aMonat.Ende) == 0)
                                            {
                                                // A new posting (Id 0) or a changed one is saved. An
                                                // unchanged existing posting is neither saved,
                                                // collected nor removed from afaBuchungenBilanzBase.
                                                if (aBuchBil.Id == 0 || aBuchBil.Changed)
                                                {
                                                    // A reused posting flagged as deleted is restored
                                                    // before saving. The flag is cleared in memory and
                                                    // the record is undeleted through aaMgr.
                                                    if (aBuchBil.Id != 0 && aBuchBil.Geloescht)
                                                    {
                                                        aBuchBil.Geloescht = false;
                                                        aaMgr.Undelete(aBuchBil.Id);
                                                    }
                                                    // After the save, the posting is added to the result
                                                    // list and its entry, keyed by the Id it then has,
                                                    // is removed from afaBuchungenBilanzBase.
                                                    buchBilMgr.SaveBuchungBilanz(new BuchungBilanz[] { aBuchBil }, 0);
                                                    lstGespeicherteBuchungen.Add(aBuchBil);
                                                    afaBuchungenBilanzBase.Remove(aBuchBil.Id);
                                                }
                                            }
                                            // Runs for every non-zero sum, whether or not the
                                            // posting was saved, and tags it with the commercial
                                            // balance view.
                                            SetBuchungBilanzFibu(BetrachtungBilanz.Handelsbilanz, aBuchBil, aMonat, aKonten);
                                            AfaWirtschaftsgutCollection wgInhalt = null;
                                            // Reduces the book value of each asset that
                                            // konteninhalte lists for this account. Nothing
                                            // happens if the Create...SolmeRex call left no entry
                                            // for aKonten.Id.
                                            if (konteninhalte.TryGetValue(aKonten.Id, out wgInhalt))
                                            {
                                                foreach (var aWg in wgInhalt)
                                                {
                                                    // This runs inside the loop over sums, so an asset
                                                    // is processed once per non-zero sum. Example: two
                                                    // non-zero cost-center sums plus one non-zero
                                                    // account sum pass each asset of the account three
                                                    // times.
                                                    BuchenMinderungRBWFibuHb(mandant, positionen, sts99, aMonat, aKonten, aWg, afaBuchungenBilanzBase, pc, cancel);
                                                }
                                            }
                                        }
                                    }
                                    #endregion
                                    #region Konto HB FibuBuchung
                                    // Account-level sums. The dictionary key itself is not used in
                                    // the posting, which always uses the accounts chosen for
                                    // aKonten.
                                    foreach (var daten in KontoJahreswert)
                                    {
                                        if (daten.Value != 0M)
                                        {
                                            // A null Kostenstelle sets the posting with no cost
                                            // center. The rest of the block matches the
                                            // cost-center block above.
                                            BuchungBilanz aBuchBil = CreateAfaFibuBuchungBilanz(afaBuchungenBilanzBase, daten.Value, aMonat, sKyKon, sKySoll, null, mandant, sts99, "AfA " + aMonat.Ende.ToString("dd.MM.yyyy"));
                                            if (buchBilMgr.Berechnung(aBuchBil, aMonat.Ende) == 0)
                                            {
                                                if (aBuchBil.Id == 0 || aBuchBil.Changed)
                                                {
                                                    if (aBuchBil.Id != 0 && aBuchBil.Geloescht)
                                                    {
                                                        aBuchBil.Geloescht = false;
                                                        aaMgr.Undelete(aBuchBil.Id);
                                                    }
                                                    buchBilMgr.SaveBuchungBilanz(new BuchungBilanz[] { aBuchBil }, 0);
                                                    lstGespeicherteBuchungen.Add(aBuchBil);
                                                    afaBuchungenBilanzBase.Remove(aBuchBil.Id);
                                                }
                                            }
                                            SetBuchungBilanzFibu(BetrachtungBilanz.Handelsbilanz, aBuchBil, aMonat, aKonten);
                                            AfaWirtschaftsgutCollection wgInhalt = null;
                                            if (konteninhalte.TryGetValue(aKonten.Id, out wgInhalt))
                                            {
                                                foreach (var aWg in wgInhalt)
                                                {
                                                    BuchenMinderungRBWFibuHb(mandant, positionen, sts99, aMonat, aKonten, aWg, afaBuchungenBilanzBase, pc, cancel);
                                                }
                                            }
                                        }
                                    }
                                    #endregion
                                }
                            }
                            else
                            {
                                // For imputed depreciation, every account posts to the same
                                // master-data account pair, using the BWA booking type. No null
                                // check is needed because the exception above guaranteed both
                                // accounts exist.
                                CreateAfaFibuHbSolmeRex(AfaWgBuchungsart.BWA, positionen, mandant, aKonten, sKyKon, aMonat, aaMgr, awMgr, ref konteninhalte, kostenKontoJahreswert, KontoJahreswert, afaBuchungenBilanzBase, konto, sts99, buchBilMgr, pc, cancel);
                                #region Kostenstelle sb FibuBuchung
                                // Same steps as the cost-center block in the direct case: skip
                                // zero sums, check with Berechnung, save if new or changed, set
                                // the view, then reduce book values.
                                foreach (var kvkost in kostenKontoJahreswert)
                                {
                                    if (kvkost.Value != 0M)
                                    {
                                        BuchungBilanz aBuchBil = CreateAfaFibuBuchungBilanz(afaBuchungenBilanzBase, kvkost.Value, aMonat, sKyKon, sKySoll, kvkost.Key, mandant, sts99, "AfA " + aMonat.Ende.ToString("dd.MM.yyyy"));
                                        if (buchBilMgr.Berechnung(aBuchBil, aMonat.Ende) == 0)
                                        {
                                            if (aBuchBil.Id == 0 || aBuchBil.Changed)
                                            {
                                                if (aBuchBil.Id != 0 && aBuchBil.Geloescht)
                                                {
                                                    aBuchBil.Geloescht = false;
                                                    aaMgr.Undelete(aBuchBil.Id);
                                                }
                                                buchBilMgr.SaveBuchungBilanz(new BuchungBilanz[] { aBuchBil }, 0);
                                                lstGespeicherteBuchungen.Add(aBuchBil);
                                                afaBuchungenBilanzBase.Remove(aBuchBil.Id);
                                            }
                                        }
                                        SetBuchungBilanzFibu(BetrachtungBilanz.Handelsbilanz, aBuchBil, aMonat, aKonten);
                                        AfaWirtschaftsgutCollection wgInhalt = null;
                                        if (konteninhalte.TryGetValue(aKonten.Id, out wgInhalt))
                                        {
                                            foreach (var aWg in wgInhalt)
                                            {
                                                BuchenMinderungRBWFibuHb(mandant, positionen, sts99, aMonat, aKonten, aWg, afaBuchungenBilanzBase, pc, cancel);
                                            }
                                        }
                                    }
                                }
                                #endregion
                                #region Konto HB FibuBuchung
                                // Same account-level posting as in the direct case, but with the
                                // master-data account pair.
                                foreach (var daten in KontoJahreswert)
                                {
                                    if (daten.Value != 0M)
                                    {
                                        BuchungBilanz aBuchBil = CreateAfaFibuBuchungBilanz(afaBuchungenBilanzBase, daten.Value, aMonat, sKyKon, sKySoll, null, mandant, sts99, "AfA " + aMonat.Ende.ToString("dd.MM.yyyy"));
                                        if (buchBilMgr.Berechnung(aBuchBil, aMonat.Ende) == 0)
                                        {
                                            if (aBuchBil.Id == 0 || aBuchBil.Changed)
                                            {
                                                if (aBuchBil.Id != 0 && aBuchBil.Geloescht)
                                                {
                                                    aBuchBil.Geloescht = false;
                                                    aaMgr.Undelete(aBuchBil.Id);
                                                }
                                                buchBilMgr.SaveBuchungBilanz(new BuchungBilanz[] { aBuchBil }, 0);
                                                lstGespeicherteBuchungen.Add(aBuchBil);
                                                afaBuchungenBilanzBase.Remove(aBuchBil.Id);
                                            }
                                        }
                                        SetBuchungBilanzFibu(BetrachtungBilanz.Handelsbilanz, aBuchBil, aMonat, aKonten);
                                        AfaWirtschaftsgutCollection wgInhalt = null;
                                        if (konteninhalte.TryGetValue(aKonten.Id, out wgInhalt))
                                        {
                                            foreach (var aWg in wgInhalt)
                                            {
                                                BuchenMinderungRBWFibuHb(mandant, positionen, sts99, aMonat, aKonten, aWg, afaBuchungenBilanzBase, pc, cancel);
                                            }
                                        }
                                    }
                                }
                                #endregion
                            }


                        }
                    }
                    else
                    {
                        // Reached at the first month that ends after mEingabe.
                        break;
                    }
                }
            }
            else
            {
                // In this branch, Undelete uses the tax manager.
                AfaAfaBuchungEstManager aaMgr = Pool.GetManager<AfaAfaBuchungEstManager>();
                if (!direkt)
                {
                    // Same master-data requirement and exception as in the commercial branch.
                    GetKontenKalkAfa(mandant, out sKyKon, out sKySoll);
                    if (sKyKon == null || sKySoll == null)
                    {
                        throw new Exception("Bitte legen Sie Konto und Gegenkonto für die kalkulatorische Abschreibung im Mandantenstamm/Anlagenbuchhaltung fest");
                    }
                }
                // Same month bound and early break as in the commercial branch.
                foreach (AfaMonat aMonat in mandant.AktuellerAfaZeitraum.AfaMonate)
                {
                    if (aMonat.Ende <= mEingabe.Ende)
                    {
                        foreach (AfaWgKonto aKonten in positionen.Konten)
                        {
                            // Cancellation is checked before each account, as in the commercial
                            // branch.
                            if (cancelled)
                            {
                                return;
                            }
                            // Sums are reset for each account, as above.
                            kostenKontoJahreswert.Clear();
                            KontoJahreswert.Clear();


                            if (direkt)
                            {
                                // The direct counter account is chosen the same way as in the
                                // commercial branch, and a null result skips the account.
                                sKyKon = GetGegenkontoDirekteAfa(mandant, aKonten, positionen);
                                sKySoll = aKonten.PgSachkonto;
                                if (sKyKon != null)
                                {
                                    // Uses the HB booking type even in the tax branch. Only
                                    // CreateAfaFibuSbSolmeRex and the Steuerbilanz view differ from the
                                    // commercial branch.
                                    CreateAfaFibuSbSolmeRex(AfaWgBuchungsart.HB, positionen, mandant, aKonten, sKyKon, aMonat, aaMgr, awMgr, ref konteninhalte, kostenKontoJahreswert, KontoJahreswert, afaBuchungenBilanzBase, konto, sts99, buchBilMgr, pc, cancel);
                                    #region Kostenstelle sb FibuBuchung
                                    foreach (var kvkost in kostenKontoJahreswert)
                                    {
                                        if (kvkost.Value != 0M)
                                        {
                                            // Posting creation, the Berechnung check and saving
                                            // are the same as in the commercial branch.
                                            BuchungBilanz aBuchBil = CreateAfaFibuBuchungBilanz(afaBuchungenBilanzBase, kvkost.Value, aMonat, sKyKon, sKySoll, kvkost.Key, mandant, sts99, "AfA " + aMonat.Ende.ToString("dd.MM.yyyy"));
                                            if (buchBilMgr.Berechnung(aBuchBil, aMonat.Ende) == 0)
                                            {
                                                if (aBuchBil.Id == 0 || aBuchBil.Changed)
                                                {
                                                    if (aBuchBil.Id != 0 && aBuchBil.Geloescht)
                                                    {
                                                        aBuchBil.Geloescht = false;
                                                        aaMgr.Undelete(aBuchBil.Id);
                                                    }
                                                    buchBilMgr.SaveBuchungBilanz(new BuchungBilanz[] { aBuchBil }, 0);
                                                    lstGespeicherteBuchungen.Add(aBuchBil);
                                                    afaBuchungenBilanzBase.Remove(aBuchBil.Id);
                                                }
                                            }
                                            // Only the Steuerbilanz view distinguishes these
                                            // postings from the commercial ones.
                                            SetBuchungBilanzFibu(BetrachtungBilanz.Steuerbilanz, aBuchBil, aMonat, aKonten);
                                            AfaWirtschaftsgutCollection wgInhalt = null;
                                            if (konteninhalte.TryGetValue(aKonten.Id, out wgInhalt))
                                            {
                                                foreach (var aWg in wgInhalt)
                                                {
                                                    // Book values are reduced with the tax variant, once
                                                    // per asset for each non-zero sum.
                                                    BuchenMinderungRBWFibuSb(mandant, positionen, sts99, aMonat, aKonten, aWg, afaBuchungenBilanzBase, pc, cancel);
                                                }
                                            }
                                        }
                                    }
                                    #endregion
                                    #region Konto HB FibuBuchung
                                    foreach (var daten in KontoJahreswert)
                                    {
                                        if (daten.Value != 0M)
                                        {
                                            // Account-level postings for the tax view, without a
                                            // cost center.
                                            BuchungBilanz aBuchBil = CreateAfaFibuBuchungBilanz(afaBuchungenBilanzBase, daten.Value, aMonat, sKyKon, sKySoll, null, mandant, sts99, "AfA " + aMonat.Ende.ToString("dd.MM.yyyy"));
                                            if (buchBilMgr.Berechnung(aBuchBil, aMonat.Ende) == 0)
                                            {
                                                if (aBuchBil.Id == 0 || aBuchBil.Changed)
                                                {
                                                    if (aBuchBil.Id != 0 && aBuchBil.Geloescht)
                                                    {
                                                        aBuchBil.Geloescht = false;
                                                        aaMgr.Undelete(aBuchBil.Id);
                                                    }
                                                    buchBilMgr.SaveBuchungBilanz(new BuchungBilanz[] { aBuchBil }, 0);
                                                    lstGespeicherteBuchungen.Add(aBuchBil);
                                                    afaBuchungenBilanzBase.Remove(aBuchBil.Id);
                                                }
                                            }
                                            SetBuchungBilanzFibu(BetrachtungBilanz.Steuerbilanz, aBuchBil, aMonat, aKonten);
                                            AfaWirtschaftsgutCollection wgInhalt = null;
                                            if (konteninhalte.TryGetValue(aKonten.Id, out wgInhalt))
                                            {
                                                foreach (var aWg in wgInhalt)
                                                {
                                                    BuchenMinderungRBWFibuSb(mandant, positionen, sts99, aMonat, aKonten, aWg, afaBuchungenBilanzBase, pc, cancel);
                                                }
                                            }
                                        }
                                    }
                                    #endregion
                                }
                            }
                            else
                            {
                                // For imputed tax depreciation, the BWA booking type is passed,
                                // matching the commercial imputed branch.
                                CreateAfaFibuSbSolmeRex(AfaWgBuchungsart.BWA, positionen, mandant, aKonten, sKyKon, aMonat, aaMgr, awMgr, ref konteninhalte, kostenKontoJahreswert, KontoJahreswert, afaBuchungenBilanzBase, konto, sts99, buchBilMgr, pc, cancel);
                                #region Kostenstelle sb FibuBuchung
                                foreach (var kvkost in kostenKontoJahreswert)
                                {
                                    if (kvkost.Value != 0M)
                                    {
                                        BuchungBilanz aBuchBil = CreateAfaFibuBuchungBilanz(afaBuchungenBilanzBase, kvkost.Value, aMonat, sKyKon, sKySoll, kvkost.Key, mandant, sts99, "AfA " + aMonat.Ende.ToString("dd.MM.yyyy"));
                                        if (buchBilMgr.Berechnung(aBuchBil, aMonat.Ende) == 0)
                                        {
                                            if (aBuchBil.Id == 0 || aBuchBil.Changed)
                                            {
                                                if (aBuchBil.Id != 0 && aBuchBil.Geloescht)
                                                {
                                                    aBuchBil.Geloescht = false;
                                                    aaMgr.Undelete(aBuchBil.Id);
                                                }
                                                buchBilMgr.SaveBuchungBilanz(new BuchungBilanz[] { aBuchBil }, 0);
                                                lstGespeicherteBuchungen.Add(aBuchBil);
                                                afaBuchungenBilanzBase.Remove(aBuchBil.Id);
                                            }
                                        }
                                        // Tags the posting with the tax balance view.
                                        SetBuchungBilanzFibu(BetrachtungBilanz.Steuerbilanz, aBuchBil, aMonat, aKonten);
                                        AfaWirtschaftsgutCollection wgInhalt = null;
                                        if (konteninhalte.TryGetValue(aKonten.Id, out wgInhalt))
                                        {
                                            foreach (var aWg in wgInhalt)
                                            {
                                                // Tax book-value reduction for each asset of the
                                                // account.
                                                BuchenMinderungRBWFibuSb(mandant, positionen, sts99, aMonat, aKonten, aWg, afaBuchungenBilanzBase, pc, cancel);
                                            }
                                        }
                                    }
                                }
                                #endregion
                                #region Konto HB FibuBuchung
                                foreach (var daten in KontoJahreswert)
                                {
                                    if (daten.Value != 0M)
                                    {
                                        // The last posting block for the tax path, with no cost
                                        // center and the master-data account pair.
                                        BuchungBilanz aBuchBil = CreateAfaFibuBuchungBilanz(afaBuchungenBilanzBase, daten.Value, aMonat, sKyKon, sKySoll, null, mandant, sts99, "AfA " + aMonat.Ende.ToString("dd.MM.yyyy"));
                                        if (buchBilMgr.Berechnung(aBuchBil, aMonat.Ende) == 0)
                                        {
                                            if (aBuchBil.Id == 0 || aBuchBil.Changed)
                                            {
                                                if (aBuchBil.Id != 0 && aBuchBil.Geloescht)
                                                {
                                                    aBuchBil.Geloescht = false;
                                                    aaMgr.Undelete(aBuchBil.Id);
                                                }
                                                buchBilMgr.SaveBuchungBilanz(new BuchungBilanz[] { aBuchBil }, 0);
                                                lstGespeicherteBuchungen.Add(aBuchBil);
                                                afaBuchungenBilanzBase.Remove(aBuchBil.Id);
                                            }
                                        }
                                        SetBuchungBilanzFibu(BetrachtungBilanz.Steuerbilanz, aBuchBil, aMonat, aKonten);
                                        AfaWirtschaftsgutCollection wgInhalt = null;
                                        if (konteninhalte.TryGetValue(aKonten.Id, out wgInhalt))
                                        {
                                            foreach (var aWg in wgInhalt)
                                            {
                                                BuchenMinderungRBWFibuSb(mandant, positionen, sts99, aMonat, aKonten, aWg, afaBuchungenBilanzBase, pc, cancel);
                                            }
                                        }
                                    }
                                }
                                #endregion
                            }
                        }
                    }
                    else
                    {
                        // Stops the tax path at the first month past mEingabe.
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Finds the depreciation account to post against for one asset account. The result is null
        /// if the account has no ledger account or no position in positionen refers to that ledger
        /// account. Precedence from lowest to highest is: the client's running-depreciation
        /// account, then the client's low-value-asset account for GWG positions, then an account
        /// set on the ledger account itself. Example: a GWG position whose ledger account has
        /// KontoLfdAfAId 0 gets the low-value-asset account. With KontoLfdAfAId 17, it gets account
        /// 17 instead.
        /// </summary>
        private Sachkonto GetGegenkontoDirekteAfa(AfaMandant mandant, AfaWgKonto konto, AfaWgPositionCollection positionen)
        {
            AfaWgPosition pos = null;
            // The default is looked up before the null checks, but it is returned only if neither
            // override applies.
            Sachkonto gKonto = mandant.Sachkonten.FindKontoById(mandant.KZLaufendeAfAId);
            if (konto.PgSachkonto == null)
            {
                return null;
            }
            // The position is found through the ledger account's Id, so only the first match that
            // FindPositionPerSachkontoId returns decides the GWG rule.
            pos = positionen.FindPositionPerSachkontoId(konto.PgSachkonto.Id);
            if (pos == null)
            {
                return null;
            }
            // GWG positions replace the default with the client's low-value-asset account.
            if (pos.PositionsTyp == AfaPositionsTyp.GWG)
            {
                gKonto = mandant.Sachkonten.FindKontoById(mandant.KZAfAGwGId);
            }
            // An Id greater than 0 on the ledger account's current data overrides both earlier
            // choices, including the GWG one. It is loaded through the cached account load.
            if (konto.PgSachkonto.CurrentDaten.KontoLfdAfAId > 0)
            {
                gKonto = GetManager<AfaBuchungBilanzManager>().CacheLoadKonto(mandant, konto.PgSachkonto.CurrentDaten.KontoLfdAfAId);
            }
            return gKonto;
        }

        /// <summary>
        /// Reads the two imputed-depreciation accounts from the client's master data. Either one is
        /// null if its Id is not found in mandant.Sachkonten. The caller throws in that case.
        /// </summary>
        private void GetKontenKalkAfa(AfaMandant mandant, out Sachkonto gkonto, out Sachkonto konto)
        {
            // gkonto becomes the posting's GKonto, the account for imputed depreciation.
            gkonto = mandant.Sachkonten.FindKontoById(mandant.KZKalkulatorischeAfAId);
            // konto becomes the posting's Konto, the counter account for fixed assets.
            konto = mandant.Sachkonten.FindKontoById(mandant.KZGegenkontoAnlagevermoegenId);
        }


        /// <summary>
        /// Builds or refreshes one posting from a sum for month m. An existing posting from
        /// afaBuchungenBilanzBase is reused, keeping its Id, source and deleted flag. Every other
        /// field set below is overwritten, so the posting always reflects the current amount,
        /// month, accounts and cost center. Nothing is saved here, and the caller decides whether
        /// to save.
        /// </summary>
        private BuchungBilanz CreateAfaFibuBuchungBilanz(Dictionary<long, BuchungBilanz> afaBuchungenBilanzBase, decimal kontobetrag, AfaMonat m, Sachkonto gkonto, Sachkonto konto, Kostenstelle solmerex, AfaMandant mandant, Steuerschluessel sts99, string erfassungstext)
        {
            BuchungBilanz aBuchBil = null;
            // With a null dictionary, a new posting is created on every call.
            if (afaBuchungenBilanzBase != null)
            {
                // konto must not be null here, or this throws when afaBuchungenBilanzBase is set.
                // The imputed method requires both accounts, so it never passes null here.
                afaBuchungenBilanzBase.TryGetValue(konto.Id, out aBuchBil);
            }
            // No stored posting exists for this key, so a new one is created.
            if (aBuchBil == null)
            {
                aBuchBil = new BuchungBilanz();
                // The source is set only for new postings. A reused posting keeps the source it
                // already had.
                aBuchBil.Quelle = Buchungsquellen.AfA360;
            }
            // The document date is the month end, the same date Berechnung checks against in the
            // caller.
            aBuchBil.Belegdatum = m.Ende;
            // The sum is stored as given, in client currency. A negative sum stays negative on the
            // Haben side.
            aBuchBil.Betrag = kontobetrag;
            aBuchBil.BetragTyp = BuchungswertKennzeichen.Mandantenwaehrung;
            aBuchBil.Buchungscode = Buchungscodes.Normal;
            aBuchBil.GKonto = gkonto;
            aBuchBil.Konto = konto;
            // A null solmerex (the account-level sums) clears any cost center left on a reused
            // posting.
            aBuchBil.Kostenstelle = solmerex;
            aBuchBil.Mandant = mandant;
            // SbExport depends only on the length of AbschlussBilanz in the month's base fiscal
            // year. It is true for every length except 2.
            aBuchBil.SbExport = (m.MonatsZeitraum.BasisWirtschaftsjahr.AbschlussBilanz.Length!=2);
            // Always Haben: konto is credited and gkonto is the counter account.
            aBuchBil.SollHaben = SollHabenKennzeichen.Haben;
            aBuchBil.Steuerschluessel = sts99;
            // A bookkeeping posting, the type the journal and the account values read.
            aBuchBil.Typ = BuchungBilanzTypen.Finanzbuchhaltung;
            // Always set to the "Nicht" transfer type, for both new and reused postings.
            aBuchBil.Ueberleitungsart = BuchungUeberleitungsarten.Nicht;
            // The fiscal year is taken from the month, so every posting for month m belongs to m's
            // base fiscal year.
            aBuchBil.Wirtschaftsjahr = m.MonatsZeitraum.BasisWirtschaftsjahr;
            // The caller passes "AfA " plus the month end in dd.MM.yyyy format.
            aBuchBil.Zusatztext = erfassungstext;
            return aBuchBil;

        }
    }
}
