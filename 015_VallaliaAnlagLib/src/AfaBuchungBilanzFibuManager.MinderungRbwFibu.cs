/*
 * Posts reductions of residual book value from an asset's commercial (Hb) and tax (Sb) bookings as
 * BuchungBilanz balance postings, and reworks fibu postings when an asset's bookings change. For
 * each reduction booking in the month with a positive AbgangRestbuchwert, the two
 * BuchenMinderungRBWFibu methods resolve a counter account through AfaBuchungBilanzFibuHelper.
 * They then reuse a matching posting from the caller's afaBuchungenBilanzBase dictionary or create
 * a new one, run Berechnung, save it, update the source booking and link the two with an Erfassung
 * record. afaBuchungenBilanzBase is shared state keyed by posting Id: entries are removed once
 * they have been handled, so later passes no longer see them. CheckUpdateFibuSb first removes
 * postings of a deleted Abgang through RemoveAbgangRbwFibuSb. It then finds an annual depreciation
 * booking, possibly in a later period, and dispatches each Sb booking of the asset to the matching
 * UpdateNach… method.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;


using Vallalia.Common;

using Vallalia.DALC;
using Vallalia.DALC.QueryFilters;

using Vallalia.Framework;

using Vallalia.Rechnungswesen;

using DrariRia;
using DrariRia.Enums;

namespace Vallalia.Anlag.Lib
{
    public partial class AfaBuchungBilanzFibuManager : BuchungBilanzManager
    {
        #region Hb

        /// <summary>
        /// Buchung BeginnaberofaHb in Bilanz/FIBU
        /// </summary>
        private void HandleBeginnDirektAbschreibungChangedHb(
            AfaWgPositionCollection positionen,
            AfaMandant mandant,
            AfaMonat monat,
            Dictionary<long, BuchungBilanz> afaBuchungenBilanzBase,
            AfaAfaBuchungManager buchMgr,
            AfaWirtschaftsgutManager wgMgr,
            AfaWgKonto konto,
            Sachkonto gegenkonto,
            AfaWirtschaftsgut wg,
            Steuerschluessel sts99,
            BuchungBilanzManager buchBilMgr)
        {
            // Only buchMgr, konto and wg are checked here; mandant, wgMgr, positionen, buchBilMgr
            // and wg.AnschaffungsbuchungHb are dereferenced below, so callers must pass them
            // non-null.
            if (buchMgr == null)
            {
                throw new ArgumentNullException("buchMgr");
            }
            if (konto == null)
            {
                throw new ArgumentNullException("konto");
            }
            if (wg == null)
            {
                throw new ArgumentNullException("wg");
            }

            // Nothing is rebooked, and the asset is not refreshed, unless the Hb acquisition
            // booking is dated inside the client's current fiscal year.
            if (AfaZeitraum.IsDatuminZeitraum(mandant.AktuellesWirtschaftsjahr, wg.AnschaffungsbuchungHb.Buchungsdatum))
            {
                // foreach evaluates wg.BuchungHbCollection once, so reassigning wg inside the loop
                // does not change which bookings are visited; later reads such as
                // wg.BeginnAbschreibung do use the reloaded instance.
                foreach (AfaBuchung buch in wg.BuchungHbCollection)
                {
                    // A booking deleted in the asset is reported to the calculator as deleted in
                    // fibu, with its period number cast to uint for ZrNr. A deleted Abschreibung
                    // dated before the depreciation start also passes the next check and is
                    // processed twice.
                    if (buch.Geloescht)
                    {
                        
                        AfaAccessFibuBuchung fibuBuch = new AfaAccessFibuBuchung()
                        {
                            Erfassungsnummer = buch.Erfassungsnummer,
                            AfaWgBuchungsart = buch.AfaBuchungsart,
                            BuchungsArt = buch.Buchungsherkunft,
                            ZrNr = (uint) buch.ZeitraumNummer,
                            InFibuGeloescht = true,
                            Datum = buch.Buchungsdatum,
                            BuchungHbSb = BetrachtungBilanz.Handelsbilanz
                        };

                        // Load the WG with all constraints 
                        wg = wgMgr.LoadWirtschaftsgut(buch.WirtschaftsgutId);
                        // Each freshly loaded instance is given the current client before it is
                        // handed to the calculator together with the same mandant.
                        wg.StammMandant = mandant;

                        // Runs through the shared Pool, so the calculator sees the same data
                        // context as this manager.
                        AfaCalculator.BuchenAbschreibung(Pool, mandant, positionen, wg, fibuBuch);
                    }

                    // Save Afa-Gebucht Undone
                    if (buch.AfaBuchungsart == AfaWgBuchungsart.Abschreibung && buch.Buchungsdatum < wg.BeginnAbschreibung)
                    {
                        // Attention Afa may have been destroyed by MANY other functions (vollabgang,...)
                        AfaAccessFibuBuchung fibuBuch = new AfaAccessFibuBuchung()
                        {
                            Erfassungsnummer = buch.Erfassungsnummer,
                            AfaWgBuchungsart = buch.AfaBuchungsart,
                            BuchungsArt = buch.Buchungsherkunft,
                            InFibuGeloescht = true,
                            Datum = buch.Buchungsdatum,
                            BuchungHbSb = BetrachtungBilanz.Handelsbilanz
                        };

                        // Load the WG with all constraints 
                        wg = wgMgr.LoadWirtschaftsgut(buch.WirtschaftsgutId);
                        // The second block builds its fibu booking without ZrNr, unlike the block
                        // above, and again reloads the asset from the booking's WirtschaftsgutId.
                        wg.StammMandant = mandant;

                        // The depreciation posted before the new start is undone in the calculator
                        // first; the balance posting for buch.AfaGebucht is built only afterwards.
                        AfaCalculator.BuchenAbschreibung(Pool, mandant, positionen, wg, fibuBuch);

                        // CreateAfaFibuBuchungBilanz receives afaBuchungenBilanzBase so it can
                        // pick an existing posting from it; the debit account is
                        // konto.PgSachkonto, the credit account is the passed gegenkonto and the
                        // text carries the month end.
                        BuchungBilanz fibuBuchung = CreateAfaFibuBuchungBilanz(afaBuchungenBilanzBase, buch.AfaGebucht,
                                                                               monat, gegenkonto, konto.PgSachkonto,
                                                                               wg.Kostenstelle, mandant, sts99,
                                                                               "AfA " + monat.Ende.ToString("dd.MM.yyyy"));

                        // Save the buchung for update
                        if (buchBilMgr.Berechnung(fibuBuchung, monat.Ende) ==
                            BerechnungResults.None)
                        {
                            // Save the AfA and check flags
                            if (fibuBuchung.Id == 0 || fibuBuchung.Changed)
                            {
                                // Undelete buchung
                                if (fibuBuchung.Id != 0 && fibuBuchung.Geloescht)
                                {
                                    // Clearing the flag locally and calling Undelete keeps the
                                    // in-memory object and the stored row in step before the save
                                    // below.
                                    fibuBuchung.Geloescht = false;
                                    buchMgr.Undelete(fibuBuchung.Id);
                                }

                                // Saved only when Berechnung reports no problem and the posting is
                                // new (Id 0) or changed; otherwise the stored state is left as is.
                                buchBilMgr.SaveBuchungBilanz(fibuBuchung);
                                // Runs after the save, so removal uses the Id the posting has
                                // then; later passes over the shared dictionary will not treat it
                                // as unhandled.
                                afaBuchungenBilanzBase.Remove(fibuBuchung.Id);
                            }
                        }

                        // Runs whether or not the posting was saved, so the fibu link is set even
                        // when Berechnung returned a result other than None.
                        SetBuchungBilanzFibu(BetrachtungBilanz.Handelsbilanz, fibuBuchung, monat, konto);
                    }
                }

                // Called once after the loop with the last wg instance, which may be a reloaded
                // one.
                wgMgr.RefreshWirtschaftsgut(wg, mandant);
            }
        }

        /// <summary>
        /// Sb variant: wg.GetMinderungsBuchungenRbwSb supplies the reductions, WirtschaftsgutSbId
        /// links a posting to the asset, and the EStG managers update and link the source bookings.
        /// </summary>
        private void BuchenMinderungRBWFibuSb(AfaMandant mandant, AfaWgPositionCollection positionen, Steuerschluessel sts99, AfaMonat m, AfaWgKonto k, AfaWirtschaftsgut wg, Dictionary<long, BuchungBilanz> afaBuchungenBilanzBase, ProgressChangedDelegate SetProgress, CancelDelegate CancellationPending)
        {
            // AfaBuchungEStG/AfaBuchungFibu von Wirtschaftsgut holen
            // AfaBuchungEStG/AfaBuchungFibu in BuchungBilanz initialisieren
            // Gegenkonten aus (Init-Afa-Buchung)/Delete-Afa-Buchung holen
            // Typ Gegenkonto = Ruecklage/Abschreibung/Endkonto holen

            Sachkonto abgangGegenkonto = null;
            // Without a tax key nothing is posted and no source booking is updated.
            if (sts99 == null)
            {
                return;
            }

            // Collects postings that need a follow-up calculation; it is not cleared between
            // reduction bookings, so each CheckDoCalculation call below receives every entry
            // gathered so far in this method.
            List<BuchungBilanz> buchungBilanzCalcations = new List<BuchungBilanz>();
            AfaBuchungEStGManager buchmgr = GetManager<AfaBuchungEStGManager>();
            AfaAfaBuchEStgErfassungManager afaerf = GetManager<AfaAfaBuchEStgErfassungManager>();

            // Only reductions dated between m.Start and m.Ende are read through the shared Pool.
            foreach (AfaBuchungEStG abgangsBuch in wg.GetMinderungsBuchungenRbwSb(Pool, m.Start, m.Ende))
            {
                // Zero or negative residual values produce no posting, and the source booking is
                // not updated for them.
                if (abgangsBuch.AbgangRestbuchwert <= 0)
                {
                    continue;
                }

                // Antongangskonto + AfaGegenkonto
                abgangGegenkonto = AfaBuchungBilanzFibuHelper.GetAbgangGegenkontoSb(Pool, abgangsBuch, k,
                                                                                             positionen, mandant,
                                                                                             m.MonatsZeitraum, wg,
                                                                                             SetProgress,
                                                                                             CancellationPending);
                // A missing counter account ends the whole method, not just this booking; postings
                // made for earlier reductions in the loop stay saved.
                if (abgangGegenkonto == null)
                {
                    return;
                }

                // Matches are only collected here and removed after the loop, because removing
                // from a Dictionary while enumerating it throws InvalidOperationException.
                List<BuchungBilanz> tobeDeleted = null;

                // We always create a new Buchungsatz. However we have to look for
                // Opening Account Balance. These must be removed in any case
                BuchungBilanz buchungBilanzAfa = null;

                // Scans every existing posting for one of code j on this asset that touches both
                // the counter account and the asset account's PgSachkonto, on either side.
                foreach (KeyValuePair<long, BuchungBilanz> bb in afaBuchungenBilanzBase)
                {
                    if (
                        bb.Value.Buchungscode == Buchungscodes.j &&
                        bb.Value.WirtschaftsgutSbId == wg.Id)
                    {
                        // Account matching ignores direction: a posting with the two accounts
                        // swapped still qualifies, and its Konto and GKonto are then overwritten
                        // below.
                        if (bb.Value.KontoId == abgangGegenkonto.Id ||
                            bb.Value.GKontoId == abgangGegenkonto.Id)
                        {
                            if (
                                bb.Value.KontoId == k.PgSachkonto.Id ||
                                bb.Value.GKontoId == k.PgSachkonto.Id)
                            {
                                // If several postings match, each one is rewritten and removed
                                // from the dictionary, and the last match seen is the one kept in
                                // buchungBilanzAfa.
                                buchungBilanzAfa = bb.Value;
                                buchungBilanzAfa.Belegdatum = m.Ende;
                                buchungBilanzAfa.Betrag = abgangsBuch.AbgangRestbuchwert;
                                buchungBilanzAfa.BetragTyp = BuchungswertKennzeichen.Unbekannt;
                                buchungBilanzAfa.Buchungscode = Buchungscodes.j;
                                buchungBilanzAfa.GKonto = abgangGegenkonto;
                                buchungBilanzAfa.Konto = k.PgSachkonto;
                                buchungBilanzAfa.Mandant = mandant;
                                // AbschlussBilanz must be non-null here; a value of exactly two
                                // characters gives SbExport false, and any other length gives
                                // true.
                                buchungBilanzAfa.SbExport = !(m.MonatsZeitraum.BasisWirtschaftsjahr.AbschlussBilanz.Length ==
                                                              2); // Export SB only for not calendar-years
                                // Direction is fixed to VON_Haben_AN_Soll for every reduction; the
                                // amount is the residual book value of the reduction booking.
                                buchungBilanzAfa.SollHaben = SollHabenKennzeichen.VON_Haben_AN_Soll;
                                buchungBilanzAfa.Steuerschluessel = sts99;
                                buchungBilanzAfa.Typ = BuchungBilanzTypen.Steuerbilanz;
                                buchungBilanzAfa.Ueberleitungsart = BuchungUeberleitungsarten.Buchung;
                                buchungBilanzAfa.Wirtschaftsjahr = m.MonatsZeitraum.BasisWirtschaftsjahr;
                                buchungBilanzAfa.Zusatztext = "Abgang RBW " + m.Ende.ToString("dd.MM.yyyy");

                                // Only a posting that passes Berechnung with None and is new or
                                // changed is queued for follow-up calculation; it is still saved
                                // further down either way.
                                if (Berechnung(buchungBilanzAfa, m.Ende) ==
                                    BerechnungResults.None)
                                {
                                    // Save the AfA and check flags
                                    if (buchungBilanzAfa.Id == 0 ||
                                        buchungBilanzAfa.Changed)
                                    {
                                        // Undelete buchung
                                        if (buchungBilanzAfa.Id != 0 && buchungBilanzAfa.Geloescht)
                                        {
                                            buchungBilanzAfa.Geloescht = false;
                                            Undelete(buchungBilanzAfa.Id);
                                        }

                                        // A reused posting that was marked deleted has been
                                        // undeleted just above, before it is queued.
                                        buchungBilanzCalcations.Add(buchungBilanzAfa);
                                    }
                                }

                                if (tobeDeleted == null)
                                {
                                    tobeDeleted = new List<BuchungBilanz>();
                                }

                                // Every match is removed from the shared dictionary, even one
                                // whose Berechnung failed, so it is not handled again as a
                                // leftover.
                                tobeDeleted.Add(bb.Value);
                            }
                        }
                    }
                }

                // Cleanup the old entries
                if (tobeDeleted != null)
                {
                    // Removal by Id relies on the dictionary being keyed by each posting's Id.
                    foreach (BuchungBilanz bb in tobeDeleted)
                    {
                        afaBuchungenBilanzBase.Remove(bb.Id);
                    }
                }

                // When no existing posting matched, a new one is built with the same values plus
                // Quelle Anlag; its Id is 0, so the undelete branch below cannot apply on this
                // path.
                if (buchungBilanzAfa == null)
                {
                    buchungBilanzAfa = new BuchungBilanz
                                           {
                                               Quelle = Buchungsquellen.Anlag,
                                               Belegdatum = m.Ende,
                                               Betrag = abgangsBuch.AbgangRestbuchwert,
                                               BetragTyp = BuchungswertKennzeichen.Unbekannt,
                                               Buchungscode = Buchungscodes.j,
                                               GKonto = abgangGegenkonto,
                                               Konto = k.PgSachkonto,
                                               Mandant = mandant,
                                               SbExport = !(m.MonatsZeitraum.BasisWirtschaftsjahr.AbschlussBilanz.Length ==
                                                            2), // Export SB only for not calendar-years
                                               SollHaben = SollHabenKennzeichen.VON_Haben_AN_Soll,
                                               Steuerschluessel = sts99,
                                               Typ = BuchungBilanzTypen.Steuerbilanz,
                                               Ueberleitungsart = BuchungUeberleitungsarten.Buchung,
                                               Wirtschaftsjahr = m.MonatsZeitraum.BasisWirtschaftsjahr,
                                               Zusatztext = "Abgang RBW " + m.Ende.ToString("dd.MM.yyyy")
                                           };

                    // The asset link is set outside the initializer and is what the scan above
                    // matches on in later runs.
                    buchungBilanzAfa.WirtschaftsgutSbId = wg.Id;

                    if (Berechnung(buchungBilanzAfa, m.Ende) ==
                        BerechnungResults.None)
                    {
                        // Save the AfA and check flags
                        if (buchungBilanzAfa.Id == 0 ||
                            buchungBilanzAfa.Changed)
                        {
                            // Undelete buchung
                            if (buchungBilanzAfa.Id != 0 && buchungBilanzAfa.Geloescht)
                            {
                                buchungBilanzAfa.Geloescht = false;
                                Undelete(buchungBilanzAfa.Id);
                            }

                            buchungBilanzCalcations.Add(buchungBilanzAfa);
                        }
                    }
                }

                // Saved here even when Berechnung did not return None; CalculationActions.None
                // defers calculation to CheckDoCalculation.
                SaveBuchungBilanz(new[] { buchungBilanzAfa }, CalculationActions.None);

                // EStG Buchung Updaten
                buchmgr.UpdateExisting(abgangsBuch);

                // Gebuchte zuweisen
                AfaAfaBuchEStgErfassung erf = new AfaAfaBuchEStgErfassung()
                                                  {
                                                      AfaBuchungEStG = abgangsBuch,
                                                      Buchungsherkunft = Buchungsarten.AfA,
                                                      BuchungBilanzBase = buchungBilanzAfa
                                                  };
                // Links the updated source booking to the balance posting as an AfA entry;
                // RemoveAbgangRbwFibuSb later finds postings through these links.
                afaerf.InsertNew(erf);

                if (buchungBilanzCalcations.Count > 0)
                {
                    // Skipped while nothing has been queued; once the list holds entries, every
                    // later iteration passes it again.
                    CheckDoCalculation(buchungBilanzCalcations, CalculationActions.None);
                }
            }
        }

        /// <summary>
        /// Buchungen ja nach wirtschaftsgutart
        /// </summary>
        private void BuchenMinderungRBWFibuHb(AfaMandant mandant, AfaWgPositionCollection positionen, Steuerschluessel sts99, AfaMonat m, AfaWgKonto k, AfaWirtschaftsgut wg, Dictionary<long, BuchungBilanz> afaBuchungenBilanzBase, ProgressChangedDelegate SetProgress, CancelDelegate CancellationPending)
        {
            // AfaBuchungHb von Wirtschaftsgut holen
            // AfaBuchungHb in BuchungBilanz initialisieren
            // Gegenkonten aus (Init-Afa-Buchung)/Delete-Afa-Buchung holen
            // Typ Gegenkonto = Ruecklage/Abschreibung/Endkonto holen
            
            Sachkonto abgangGegenkonto = null;
            // Hb variant with the same flow as the Sb method, but reading
            // wg.GetMinderungsBuchungenRbwHb, matching on WirtschaftsgutHbId and using the Hb
            // booking and Erfassung managers. Without a tax key nothing is posted.
            if (sts99 == null)
            {
                return;
            }

            // Accumulates across reduction bookings exactly as in the Sb method.
            List<BuchungBilanz> buchungBilanzCalcations = new List<BuchungBilanz>();
            AfaBuchungManager buchmgr = GetManager<AfaBuchungManager>();
            AfaAfaBuchErfassungManager afaerf = GetManager<AfaAfaBuchErfassungManager>();

            foreach (AfaBuchung abgangsBuch in wg.GetMinderungsBuchungenRbwHb(Pool, m.Start, m.Ende))
            {
                // Skips reductions without a positive residual value.
                if (abgangsBuch.AbgangRestbuchwert <= 0)
                {
                    continue;
                }

                // Abgangskonto + AfaGegenkonto
                abgangGegenkonto = AfaBuchungBilanzFibuHelper.GetAbgangGegenkontoHb(Pool, abgangsBuch, k,
                                                                                             positionen, mandant,
                                                                                             m.MonatsZeitraum, wg,
                                                                                             SetProgress,
                                                                                             CancellationPending);
                // Returning here also skips every later reduction in the month.
                if (abgangGegenkonto == null)
                {
                    return;
                }

                // Collected matches are removed only after the dictionary scan, since the
                // Dictionary cannot be modified while it is being enumerated.
                List<BuchungBilanz> tobeDeleted = null;

                // We always create a new Buchungsatz. However we have to look for
                // Opening Account Balance. These must be removed in any case
                BuchungBilanz buchungBilanzAfa = null;

                // Accepts a posting of code j on this asset whose Konto or GKonto is the counter
                // account, and whose Konto or GKonto is the asset account.
                foreach (KeyValuePair<long, BuchungBilanz> bb in afaBuchungenBilanzBase)
                {
                    if (
                        bb.Value.Buchungscode == Buchungscodes.j &&
                        bb.Value.WirtschaftsgutHbId == wg.Id)
                    {
                        if (bb.Value.KontoId == abgangGegenkonto.Id ||
                            bb.Value.GKontoId == abgangGegenkonto.Id)
                        {
                            if (
                                bb.Value.KontoId == k.PgSachkonto.Id ||
                                bb.Value.GKontoId == k.PgSachkonto.Id)
                            {
                                // The last matching posting wins; all matches end up in
                                // tobeDeleted.
                                buchungBilanzAfa = bb.Value;
                                buchungBilanzAfa.Belegdatum = m.Ende;
                                buchungBilanzAfa.Betrag = abgangsBuch.AbgangRestbuchwert;
                                buchungBilanzAfa.BetragTyp = BuchungswertKennzeichen.Unbekannt;
                                buchungBilanzAfa.Buchungscode = Buchungscodes.j;
                                buchungBilanzAfa.GKonto = abgangGegenkonto;
                                buchungBilanzAfa.Konto = k.PgSachkonto;
                                buchungBilanzAfa.Mandant = mandant;
                                buchungBilanzAfa.SbExport = !(m.MonatsZeitraum.BasisWirtschaftsjahr.AbschlussBilanz.Length ==
                                                              2); // Export SB only for not calendar-years
                                buchungBilanzAfa.SollHaben = SollHabenKennzeichen.VON_Haben_AN_Soll;
                                buchungBilanzAfa.Steuerschluessel = sts99;
                                buchungBilanzAfa.Typ = BuchungBilanzTypen.Steuerbilanz;
                                buchungBilanzAfa.Ueberleitungsart = BuchungUeberleitungsarten.Buchung;
                                buchungBilanzAfa.Wirtschaftsjahr = m.MonatsZeitraum.BasisWirtschaftsjahr;
                                buchungBilanzAfa.Zusatztext = "Abgang RBW " + m.Ende.ToString("dd.MM.yyyy");

                                // The follow-up queue only gets postings that pass Berechnung and
                                // are new or changed.
                                if (Berechnung(buchungBilanzAfa, m.Ende) ==
                                    BerechnungResults.None)
                                {
                                    // Save the AfA and check flags
                                    if (buchungBilanzAfa.Id == 0 ||
                                        buchungBilanzAfa.Changed)
                                    {
                                        // Undelete buchung
                                        if (buchungBilanzAfa.Id != 0 && buchungBilanzAfa.Geloescht)
                                        {
                                            buchungBilanzAfa.Geloescht = false;
                                            Undelete(buchungBilanzAfa.Id);
                                        }

                                        buchungBilanzCalcations.Add(buchungBilanzAfa);
                                    }
                                }

                                if (tobeDeleted == null)
                                {
                                    tobeDeleted = new List<BuchungBilanz>();
                                }

                                // Added whatever Berechnung returned, so the entry leaves the
                                // dictionary in every case.
                                tobeDeleted.Add(bb.Value);
                            }
                        }
                    }
                }

                // Cleanup the old entries
                if (tobeDeleted != null)
                {
                    // Removes the handled postings by Id after the enumeration has finished.
                    foreach (BuchungBilanz bb in tobeDeleted)
                    {
                        afaBuchungenBilanzBase.Remove(bb.Id);
                    }
                }

                // Creates a fresh posting when the scan found none; it carries Quelle Anlag.
                if (buchungBilanzAfa == null)
                {
                    buchungBilanzAfa = new BuchungBilanz
                    {
                        Quelle = Buchungsquellen.Anlag,
                        Belegdatum = m.Ende,
                        Betrag = abgangsBuch.AbgangRestbuchwert,
                        BetragTyp = BuchungswertKennzeichen.Unbekannt,
                        Buchungscode = Buchungscodes.j,
                        GKonto = abgangGegenkonto,
                        Konto = k.PgSachkonto,
                        Mandant = mandant,
                        SbExport = !(m.MonatsZeitraum.BasisWirtschaftsjahr.AbschlussBilanz.Length ==
                                                              2), // Export SB only for not calendar-years
                        SollHaben = SollHabenKennzeichen.VON_Haben_AN_Soll,
                        Steuerschluessel = sts99,
                        Typ = BuchungBilanzTypen.Steuerbilanz,
                        Ueberleitungsart = BuchungUeberleitungsarten.Buchung,
                        Wirtschaftsjahr = m.MonatsZeitraum.BasisWirtschaftsjahr,
                        Zusatztext = "Abgang RBW " + m.Ende.ToString("dd.MM.yyyy")
                    };

                    // WirtschaftsgutHbId set here is what the Hb scan matches in later runs.
                    buchungBilanzAfa.WirtschaftsgutHbId = wg.Id;

                    if (Berechnung(buchungBilanzAfa, m.Ende) ==
                        BerechnungResults.None)
                    {
                        // Save the AfA and check flags
                        if (buchungBilanzAfa.Id == 0 ||
                            buchungBilanzAfa.Changed)
                        {
                            // Undelete buchung
                            if (buchungBilanzAfa.Id != 0 && buchungBilanzAfa.Geloescht)
                            {
                                buchungBilanzAfa.Geloescht = false;
                                Undelete(buchungBilanzAfa.Id);
                            }

                            buchungBilanzCalcations.Add(buchungBilanzAfa);
                        }
                    }
                }

                // The save happens regardless of the Berechnung outcome.
                SaveBuchungBilanz(new[] { buchungBilanzAfa }, CalculationActions.None);

                // AFA Buchung Updaten        
                buchmgr.UpdateExisting(abgangsBuch);

                // Gebuchte zuweisen
                AfaAfaBuchErfassung erf = new AfaAfaBuchErfassung()
                {
                    AfaBuchung = abgangsBuch,
                    Buchungsherkunft = Buchungsarten.AfA,
                    BuchungBilanzBase = buchungBilanzAfa
                };
                // Links the Hb booking to its balance posting as an AfA entry.
                afaerf.InsertNew(erf);

                if (buchungBilanzCalcations.Count > 0)
                {
                    // Runs with the accumulated list after each reduction booking.
                    CheckDoCalculation(buchungBilanzCalcations, CalculationActions.None);
                }
            }
        }
        #endregion Hb

        #region Sb/Fibu
        // Um die withFibu-Buchung zu nutzen, muss die Fibu-Bilanzbuchung
        // Bezug nehmen zu der Afa-Buchung (in der Fibu-Schnittstelle als
        // ReferenzID gespeichert)
        // Danach kann die Buchung wieder leicht disabled werden etc.

        internal bool CheckUpdateFibuSb(AfaMandant mandant, AfaWirtschaftsgut wg, AfaAccessFibuBuchung fibuBuchung, AfaWgPositionCollection positionen, AfaZeitraum zr, Steuerschluessel sts99)
        {
            // Returns false without touching anything in EStG mode or when no period is given.
            if (mandant.IsEStModus)
            {
                return false;
            }

            // ZeitraumNummer wurde noch nicht gesetzt...
            if (zr == null)
            {
                return false;
            }

            // Works only when the asset needs a tax fibu correction from its depreciation start,
            // or when the incoming booking is a deleted Abgang or NegativAfA; all other cases
            // return false.
            if (wg.NeedsFibuKorrekturSb(wg.BeginnAbschreibung) ||
                ((fibuBuchung.AfaWgBuchungsart == AfaWgBuchungsart.Abgang ||
                  fibuBuchung.AfaWgBuchungsart == AfaWgBuchungsart.NegativAfA) && fibuBuchung.InFibuGeloescht))
            {
                #region Wenn keine Position (oder gleich KR) Abgang muessen wir non-conventional vorgehen

                // Verarbeitung von dermassen inkorrekten Faellen:
                // Einfachste Funktion: Betrag der Pos. wird 0 gesetzt

                if (zr != null && !zr.SperrKzFibu)
                {
                    // Remove the possible AbgangRw Buchung / Jahresabschluss that was created. Carefull:
                    // this function is also called for AFA buchungen. Therefore if this buchung was deleted
                    // (AfaWgBuchungsart.Abgang), we need to remove the old abgang RW booking
                    bool res = false;

                    // Hat Auswirkung auf JEDE andere Fibu-Buchung im selben Jahr!
                    res = RemoveAbgangRbwFibuSb(mandant, fibuBuchung);

                    // First lookup is the annual AfA booking at the end of period zr; the
                    // fallbacks below try an intra-year annual booking over the period and then
                    // the booking at the month end of the fibu booking.
                    AfaBuchungEStG abschreibungsBuchung =
                        wg.BuchungSbCollection.FindJahresAbschreibungsbuchung(zr.Ende,
                                                                              Buchungsarten.AfA);
                    if (abschreibungsBuchung == null)
                    {
                        abschreibungsBuchung = wg.UnterjaehreigeJahresAbschreibungSb(zr.Beginn, zr.Ende,
                                                                                     Buchungsarten.AfA);
                    }

                    if (abschreibungsBuchung == null)
                    {
                        // The date is the last day of the fibu booking's month; for a date in
                        // February of a non-leap year, DaysInMonth gives 28.
                        abschreibungsBuchung =
                            wg.AbschreibungSb(
                                new DateTime(fibuBuchung.Datum.Year, fibuBuchung.Datum.Month,
                                             DateTime.DaysInMonth(fibuBuchung.Datum.Year, fibuBuchung.Datum.Month)),
                                Buchungsarten.AfA);
                    }

                    // Go forward to the next period(s) until a Jahresabschreibungsbuchung is found
                    while (abschreibungsBuchung == null)
                    {
                        // Moves to the period that contains the day after the current period's
                        // end, repeating until a booking is found or no period follows.
                        zr = mandant.ZeitraumCollection.GetZeitraumByDate(zr.Ende.AddDays(1));

                        if (zr == null)
                        {
                            // With no further period the loop ends with no booking, and the method
                            // returns false at the end.
                            break;
                        }
                        
                        // Reload if necessary
                        abschreibungsBuchung = wg.BuchungSbCollection.FindJahresAbschreibungsbuchung(zr.Ende, Buchungsarten.AfA);

                        if (abschreibungsBuchung == null)
                        {
                            abschreibungsBuchung = wg.UnterjaehreigeJahresAbschreibungSb(zr.Beginn, zr.Ende, Buchungsarten.AfA);
                        }

                        // This check follows the lookup, so a locked period ends the method with
                        // res even when a booking was just found in it.
                        if (zr.SperrKzFibu)
                        {
                            return res;
                        }
                    }

                    if (abschreibungsBuchung != null)
                    {
                        AfaPositionenManager posMgr = GetManager<AfaPositionenManager>();
                        AfaBuchungEStGManager buchManager = GetManager<AfaBuchungEStGManager>();
                        AfaAfaBuchEStgErfassungManager buchungBilanzErfassung = GetManager<AfaAfaBuchEStgErfassungManager>();

                        // Without an account for the asset in the positions, no position can be
                        // reset and the result so far is returned.
                        AfaWgKonto konto = positionen.FindWirtschaftsgutKonto(wg.Id);
                        if (konto == null)
                        {
                            return res;
                        }

                        // Gegenkonto of the direct-afa is the AfAVSonder of the position now (instead of an Erloeskonto)
                        AfaWgPosition position = positionen.FindPosition(konto.Kontonummer);
                        // GetGegenkontoDirekteAfa supplies the counter account used by
                        // UpdateNachAbschreibungSb; a null result returns res.
                        Sachkonto gkonto = GetGegenkontoDirekteAfa(mandant, konto, positionen);

                        if (gkonto == null)
                        {
                            return res;
                        }

                        // res is overwritten by each update call, so the value returned reflects
                        // the last update made in this loop, or the removal result if none ran.
                        foreach (AfaBuchungEStG buch in wg.BuchungSbCollection)
                        {
                            // There might be more than Direct-Afa - Konto: so just set them to 0!
                            // In the year where Abschreibung is deleted, the abschreibungen are not processed
                            if ((buch.AfaBuchungsart == AfaWgBuchungsart.Abschreibung ||
                                 buch.AfaBuchungsart == AfaWgBuchungsart.Direktabschreibung) &&
                                fibuBuchung.AfaWgBuchungsart != AfaWgBuchungsart.Abschreibung &&
                                fibuBuchung.AfaWgBuchungsart != AfaWgBuchungsart.Direktabschreibung)
                            {
                                // oder Durchschnitts-Methode aber nach Abgang ...
                                if(wg.AnschaffungsbuchungSb.AfaBuchungsart == AfaWgBuchungsart.Wiederherstellung)
                                {
                                    // When the Sb acquisition booking is a Wiederherstellung,
                                    // depreciation is updated without the disposal check below.
                                    res = UpdateNachAbschreibungSb(mandant, gkonto, buchManager, konto, buch, wg, sts99);
                                    continue;
                                }

                                // No Afa-Prozessing after Vollabgang or Entnahme, unless Abgang is done in the month of the Abschreibung
                                if (wg.CheckIsVollabgangOderEntnahmeVorDatum(buch.Buchungsdatum,
                                                                             BetrachtungBilanz.HandelsSteueBilanz))
                                {
                                    // After a full disposal or withdrawal before the booking date,
                                    // the booking is skipped unless an Abgang or NegativAfA exists
                                    // between the first day of the annual booking's month and its
                                    // date.
                                    if (!wg.CheckHasBuchung(new DateTime(abschreibungsBuchung.Buchungsdatum.Year, abschreibungsBuchung.Buchungsdatum.Month, 1),
                                                                       abschreibungsBuchung.Buchungsdatum, AfaWgBuchungsart.Abgang) &&
                                       !wg.CheckHasBuchung(new DateTime(abschreibungsBuchung.Buchungsdatum.Year, abschreibungsBuchung.Buchungsdatum.Month, 1),
                                                          abschreibungsBuchung.Buchungsdatum, AfaWgBuchungsart.NegativAfA))
                                    {
                                        continue;
                                    }
                                }

                                if (gkonto == null)
                                {
                                    continue;
                                }
                                
                                // Updates the depreciation booking against the direct-AfA counter
                                // account.
                                res = UpdateNachAbschreibungSb(mandant, gkonto, buchManager, konto, buch, wg, sts99);
                            }
                            else if (buch.AfaBuchungsart == AfaWgBuchungsart.Abgang ||
                                     buch.AfaBuchungsart == AfaWgBuchungsart.NegativAfA)
                            {
                                // Disposal bookings reset the position only when the fibu booking
                                // is dated on or after them.
                                if (fibuBuchung.Datum >= buch.Buchungsdatum)
                                {
                                    // Reset the Position
                                    res = UpdateNachVollabgangSb(mandant, positionen, buchManager, buchungBilanzErfassung, konto, buch, wg, sts99);
                                }
                            }
                            else if (buch.AfaBuchungsart == AfaWgBuchungsart.WiederherstellungAfa)
                            {
                                // A re-creation booking is handled only when the fibu booking
                                // carries an UmbuchungQuellWirtschaftsgut whose Id equals this
                                // asset's Id.
                                if (fibuBuchung.Datum >= buch.Buchungsdatum)
                                {
                                    // Reset the Position
                                    if (fibuBuchung.UmbuchungQuellWirtschaftsgut != null && fibuBuchung.UmbuchungQuellWirtschaftsgut.Id == wg.Id)
                                    {
                                        // The current Wg. is the destination
                                        res = UpdateNachUmbuchungSb(mandant, positionen, buchManager, buchungBilanzErfassung, konto, buch, wg, sts99);
                                    }
                                }
                            }
                            else if (buch.AfaBuchungsart == AfaWgBuchungsart.Teilabgang)
                            {
                                // A partial disposal is passed together with the fibu booking
                                // itself, so UpdateNachTeilabgangSb can use its data.
                                if (fibuBuchung.Datum >= buch.Buchungsdatum)
                                {
                                    // Reset the Position
                                    res = UpdateNachTeilabgangSb(mandant, positionen, buchManager, buchungBilanzErfassung, konto, buch, fibuBuchung, sts99, wg);
                                }
                            }
                            else if (buch.AfaBuchungsart == AfaWgBuchungsart.Abschreibung &&
                                     wg.CheckIsGwgMonat(BetrachtungBilanz.Steuerbilanz) && buch.Geloescht &&
                                     fibuBuchung.BeginnAbschreibungVorverlegt)
                            {
                                // Removes the deleted depreciation of a low-value asset in its
                                // single month, when the depreciation start was moved earlier.
                                res = RemoveAbschreibungenGwg1MonatSb(mandant, buch);
                            }
                        }

                        // Returned directly once an annual booking was found; the final false is
                        // used only when none was found.
                        return res;
                    }
                }
                #endregion
            }

            return false;
        }

        /// <summary>
        /// Returns true only when at least one linked balance posting of a deleted Abgang was
        /// loaded and removed.
        /// </summary>
        private bool RemoveAbgangRbwFibuSb(AfaMandant mand, AfaAccessFibuBuchung fibuBuchung)
        {
            bool res = false;

            // A fibu booking without a tax booking Id has nothing to look up.
            if (fibuBuchung.BuchungsSbId == 0)
            {
                return false;
            }

            // Only a deleted Abgang qualifies; for every other booking kind this returns false.
            if (fibuBuchung.InFibuGeloescht && fibuBuchung.AfaWgBuchungsart == AfaWgBuchungsart.Abgang)
            {
                // The tax booking is loaded in full by Id; if it no longer exists there is nothing
                // to remove.
                AfaBuchungEStG dbBuch = GetManager<AfaBuchungEStGManager>().LoadFull<AfaBuchungEStG>(fibuBuchung.BuchungsSbId);
                if (dbBuch == null)
                {
                    return false;
                }

                // If the interface is already dead
                List<AfaAfaBuchEStgErfassung> afaBuchErfassungColl =
                    new List<AfaAfaBuchEStgErfassung>(GetManager<AfaAfaBuchEStgErfassungManager>().LoadBuchungsSbrfassung<AfaAfaBuchEStgErfassung>(new long[] { dbBuch.Id }, true));
                // No Erfassung link means no balance posting was created for this booking, so
                // false is returned.
                if (afaBuchErfassungColl.Count == 0)
                {
                    // Must check since this may be the called situation as well
                    return false;
                }

                foreach (AfaAfaBuchEStgErfassung fb in afaBuchErfassungColl)
                {
                    // A link whose posting cannot be loaded is skipped and does not set res.
                    BuchungBilanz buchung = LoadBuchungBilanz(fb.BuchungBilanzBaseId);
                    if (buchung != null)
                    {
                        // Removes every posting linked to the booking, not just the first one
                        // found.
                        RemoveBuchungBilanz(buchung);
                        res = true;
                    }
                }
            }

            // false when no linked posting could be loaded.
            return res;
        }

        #endregion Sb/Fibu
    }
}
