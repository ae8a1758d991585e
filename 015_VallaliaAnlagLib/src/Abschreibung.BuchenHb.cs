/*
 * Posts a finance booking into the commercial-balance (HB) history of one asset and then
 * reconciles that history with the finance ledger. BuchenHB opens the client database when needed
 * and removes a booking that a correction replaces. It keeps a copy of the last booking up to the
 * finance date as the temporary basis, lets CreateAfaBuchung and UpdateAnlagBuchungen build and
 * update the asset bookings, and then reconciles with the ledger. That reconciliation goes either
 * through CheckUpdateFibuHb, which uses a BuchenExtern instance, or through
 * AfaBuchungBilanzFibuManager when the period's finance mask is active. For a Methode2 pool
 * parent, KumulierePoolGwgParentHb sums the children into the parent and reconciles the parent the
 * same way. All these methods share the class fields fibuBuchung, wg, afaMandant and sts99, and
 * the ...Sb helpers mirror the HB ones for the tax-law booking types.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using Vallalia.Common.DlgEx;
using Vallalia.Messaging;
using Vallalia.BusinessObjects.Common;
using Vallalia.BusinessObjects;
using Vallalia.BusinessObjects.Common.Querying;
using Vallalia.ApplicationServices.Local;
using Vallalia.ApplicationServices.Tasking;
using Vallalia.ApplicationServices;
using Vallalia.DALC;
using Vallalia.DALC.SqlServices;
using Vallalia.Data;
using VallaliaSecAgent;
using C1.Win.C1FlexGrid;
using DrariRia;
using DrariRia.Models;
using Vallalia.Rechnungswesen;
using vallalia.anlag.lib;
using vallalia.rechnungswesen.lib;
using Vallalia.COM.Interop.OpenManagement;
using Vallalia.COM.Interop.Fibu;
using Vallalia.COM.Interop;
using Vallalia.Interop.Fibu;
using System.Collections;
using Vallalia.Common.Controls.Reports;
using Vallalia.Common.Controls.VallaliaControls;

namespace Vallalia.Anlag.Lib
{
    internal partial class Abschreibung
    {
        /// <summary>
        /// Diese Methode erstellt ein Buchungsobjekt der Basisklasse als
        /// Kopie der übergebenen HB-Buchung
        /// </summary>
        private AfaBuchung GetBasisbuchungHb(AfaBuchung afaBuchung, AfaWirtschaftsgut wg)
        {
            // Builds a new object and carries over only the properties named here, so assigning a
            // property on the copy does not change the source booking. Any property not listed,
            // such as Geloescht, keeps whatever the constructor gives it.
            return new AfaBuchung
            {
                Id = afaBuchung.Id,
                Abgang = afaBuchung.Abgang,
                AbgangRestbuchwert = afaBuchung.AbgangRestbuchwert,
                Abschreibungsart = afaBuchung.Abschreibungsart,
                AendBetriebsprueferAHK = afaBuchung.AendBetriebsprueferAHK,
                AendBetriebsprueferRN = afaBuchung.AendBetriebsprueferRN,
                AfaAbgaengeWj = afaBuchung.AfaAbgaengeWj,
                AfaBeginnWj = afaBuchung.AfaBeginnWj,
                AfaBuchungsart = afaBuchung.AfaBuchungsart,
                AfaEndeWj = afaBuchung.AfaEndeWj,
                AfaGebucht = afaBuchung.AfaGebucht,
                AfaKum = afaBuchung.AfaKum,
                AfaLaufend = afaBuchung.AfaLaufend,
                AHK = afaBuchung.AHK,
                AHKAbzugsbetrag = afaBuchung.AHKAbzugsbetrag,
                AHKAlternativ = afaBuchung.AHKAlternativ,
                AHKUrspruenglich = afaBuchung.AHKUrspruenglich,
                AnzahlKorrektur = afaBuchung.AnzahlKorrektur,
                AufwandErtrag = afaBuchung.AufwandErtrag,
                AusserPlanAfA = afaBuchung.AusserPlanAfA,
                Buchungsdatum = afaBuchung.Buchungsdatum,
                Buchungsherkunft = afaBuchung.Buchungsherkunft,
                Buchungstext = afaBuchung.Buchungstext,
                BuchwertAktuell = afaBuchung.BuchwertAktuell,
                Changed = afaBuchung.Changed,
                DegAbschreibungsSatz = afaBuchung.DegAbschreibungsSatz,
                Erfassungsnummer = afaBuchung.Erfassungsnummer,
                Gesamtleistung = afaBuchung.Gesamtleistung,
                IAB = afaBuchung.IAB,
                IABBetragRGM = afaBuchung.IABBetragRGM,
                IABGrundRGM = afaBuchung.IABGrundRGM,
                Jahresleistung = afaBuchung.Jahresleistung,
                KorrekturBilMoG = afaBuchung.KorrekturBilMoG,
                MonateRestnutzung = afaBuchung.MonateRestnutzung,
                RestbuchwertBeginnWj = afaBuchung.RestbuchwertBeginnWj,
                RestbuchwertEndeW = afaBuchung.RestbuchwertEndeW,
                Restleistung = afaBuchung.Restleistung,
                SAfaKum = afaBuchung.SAfaKum,
                SAfaLfd = afaBuchung.SAfaLfd,
                SonderafaGebucht = afaBuchung.SonderafaGebucht,
                SonderafaGesamt = afaBuchung.SonderafaGesamt,
                SonderafaRest = afaBuchung.SonderafaRest,
                SonderafaStichtag = afaBuchung.SonderafaStichtag,
                SonderAfaZuschreibung = afaBuchung.SonderAfaZuschreibung,
                TeilwertAktMonat = afaBuchung.TeilwertAktMonat,
                Umbuchung = afaBuchung.Umbuchung,
                Wirtschaftsgut = afaBuchung.Wirtschaftsgut,
                WirtschaftsgutChange = afaBuchung.WirtschaftsgutChange,
                ZeitraumNummer = afaBuchung.ZeitraumNummer,
                Zugang = afaBuchung.Zugang,
                ZuschreibungenWj = afaBuchung.ZuschreibungenWj,
            };
        }

        /// <summary>
        /// Diese Methode erstellt ein Buchungsobjekt der Basisklasse als
        /// Kopie der übergebenen Steuerbuchung
        /// </summary>
        private AfaBuchungEStG GetBasisbuchungSb(AfaBuchungEStG afaBuchung, AfaWirtschaftsgut wg)
        {
            // Works like the HB copy, but also carries over WirtschaftsgutId and ZeitraumEst,
            // which exist on the tax-law booking type.
            return new AfaBuchungEStG
            {
                Id = afaBuchung.Id,
                Abgang = afaBuchung.Abgang,
                AbgangRestbuchwert = afaBuchung.AbgangRestbuchwert,
                Abschreibungsart = afaBuchung.Abschreibungsart,
                AendBetriebsprueferAHK = afaBuchung.AendBetriebsprueferAHK,
                AendBetriebsprueferRN = afaBuchung.AendBetriebsprueferRN,
                AfaAbgaengeWj = afaBuchung.AfaAbgaengeWj,
                AfaBeginnWj = afaBuchung.AfaBeginnWj,
                AfaBuchungsart = afaBuchung.AfaBuchungsart,
                AfaEndeWj = afaBuchung.AfaEndeWj,
                AfaGebucht = afaBuchung.AfaGebucht,
                AfaKum = afaBuchung.AfaKum,
                AfaLaufend = afaBuchung.AfaLaufend,
                AHK = afaBuchung.AHK,
                AHKAbzugsbetrag = afaBuchung.AHKAbzugsbetrag,
                AHKAlternativ = afaBuchung.AHKAlternativ,
                AHKUrspruenglich = afaBuchung.AHKUrspruenglich,
                AnzahlKorrektur = afaBuchung.AnzahlKorrektur,
                AufwandErtrag = afaBuchung.AufwandErtrag,
                AusserPlanAfA = afaBuchung.AusserPlanAfA,
                Buchungsdatum = afaBuchung.Buchungsdatum,
                Buchungsherkunft = afaBuchung.Buchungsherkunft,
                Buchungstext = afaBuchung.Buchungstext,
                BuchwertAktuell = afaBuchung.BuchwertAktuell,
                Changed = afaBuchung.Changed,
                DegAbschreibungsSatz = afaBuchung.DegAbschreibungsSatz,
                Erfassungsnummer = afaBuchung.Erfassungsnummer,
                Gesamtleistung = afaBuchung.Gesamtleistung,
                IAB = afaBuchung.IAB,
                IABBetragRGM = afaBuchung.IABBetragRGM,
                IABGrundRGM = afaBuchung.IABGrundRGM,
                Jahresleistung = afaBuchung.Jahresleistung,
                KorrekturBilMoG = afaBuchung.KorrekturBilMoG,
                MonateRestnutzung = afaBuchung.MonateRestnutzung,
                RestbuchwertBeginnWj = afaBuchung.RestbuchwertBeginnWj,
                RestbuchwertEndeW = afaBuchung.RestbuchwertEndeW,
                Restleistung = afaBuchung.Restleistung,
                SAfaKum = afaBuchung.SAfaKum,
                SAfaLfd = afaBuchung.SAfaLfd,
                SonderafaGebucht = afaBuchung.SonderafaGebucht,
                SonderafaGesamt = afaBuchung.SonderafaGesamt,
                SonderafaRest = afaBuchung.SonderafaRest,
                SonderafaStichtag = afaBuchung.SonderafaStichtag,
                SonderAfaZuschreibung = afaBuchung.SonderAfaZuschreibung,
                TeilwertAktMonat = afaBuchung.TeilwertAktMonat,
                Umbuchung = afaBuchung.Umbuchung,
                Wirtschaftsgut = afaBuchung.Wirtschaftsgut,
                WirtschaftsgutChange = afaBuchung.WirtschaftsgutChange,
                WirtschaftsgutId = afaBuchung.WirtschaftsgutId,
                ZeitraumNummer = afaBuchung.ZeitraumNummer,
                ZeitraumEst = afaBuchung.ZeitraumEst,
                Zugang = afaBuchung.Zugang,
                ZuschreibungenWj = afaBuchung.ZuschreibungenWj,
            };
        }

        /// <summary>
        /// Counts calendar months from von to bis and ignores the day of the month. From month 11
        /// of one year to month 2 of the next year gives 12·1 + 2 − 11 = 3. Two dates in the same
        /// month give 0, even from the 1st to the 31st. The result is negative when bis lies before
        /// von.
        /// </summary>
        private static int GetAbzuschreibendeMonate(DateTime von, DateTime bis)
        {
            return 12 * (bis.Year - von.Year) + bis.Month - von.Month;
        }

        /// <summary>
        /// Diese Methode berechnet die Summe der regulären AfA-Buchungen für Handelsbuchungen
        /// in der Zeit von - bis
        /// </summary>
        private decimal GetPlanAbschreibungenHb(IEnumerable<AfaBuchung> buchungen, DateTime von, DateTime bis)
        {
            // Both date bounds are inclusive, and only bookings whose Id is 0 are summed, so any
            // booking that carries an Id is left out. Of those, only the three depreciation kinds
            // count. For example, an in-range Abschreibung with AfaLaufend 100 and an in-range
            // Zugang with 50 give 100.
            decimal ret = 0M;
            foreach (AfaBuchung bu in buchungen)
            {
                if (bu.Buchungsdatum >= von && bu.Buchungsdatum <= bis && bu.Id == 0)
                {
                    if (bu.AfaBuchungsart == AfaWgBuchungsart.Abschreibung ||
                        bu.AfaBuchungsart == AfaWgBuchungsart.Sonder1MonatAbschreibung ||
                        bu.AfaBuchungsart == AfaWgBuchungsart.KalkulatorischeAfA)
                    {
                        ret += bu.AfaLaufend;
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Diese Methode berechnet die Summe der regulären AfA-Buchungen für Steuerbuchungen
        /// in der Zeit von - bis
        /// </summary>
        private decimal GetPlanAbschreibungenSb(IEnumerable<AfaBuchungEStG> buchungen, DateTime von, DateTime bis)
        {
            // Uses the same filter and sum as GetPlanAbschreibungenHb, applied to the tax-law
            // bookings: inclusive dates, Id 0 only, and the three depreciation kinds.
            decimal ret = 0M;
            foreach (AfaBuchungEStG bu in buchungen)
            {
                if (bu.Buchungsdatum >= von && bu.Buchungsdatum <= bis && bu.Id == 0)
                {
                    if (bu.AfaBuchungsart == AfaWgBuchungsart.Abschreibung ||
                        bu.AfaBuchungsart == AfaWgBuchungsart.Sonder1MonatAbschreibung ||
                        bu.AfaBuchungsart == AfaWgBuchungsart.KalkulatorischeAfA)
                    {
                        ret += bu.AfaLaufend;
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Opens a writable connection to the database of afaMandant.Nummer for the duration of one
        /// posting and disposes it afterwards. The actual work is done by the overload that takes
        /// the connection.
        /// </summary>
        [ReadWriteDbAccess]
        internal void BuchenHB(ManagerPool pool, AfaWgPositionCollection positionen)
        {
            using (VallaliaDbConnection conMand = new VallaliaDbConnection(pool.Laufwerk, VallaliaDbTypEnum.VallaliaDb, (uint)afaMandant.Nummer, false))
            {
                BuchenHB(conMand, pool, positionen);
            }
        }

        /// <summary>
        /// Bucht die Fibu-Buchung in die Handelsbilanz des Wirtschaftsguts: die Anlagebuchung entsteht nach der Buchungsart
        /// der Fibu-Buchung auf der letzten Buchung bis zu ihrem Datum, wird mit ihren Folgebuchungen gespeichert und mit
        /// der Fibu abgeglichen; gehört das Wirtschaftsgut zu einem Pool-/GWG-Sammelposten, wird dieser neu kumuliert.
        /// </summary>
        [ReadWriteDbAccess]
        internal void BuchenHB(VallaliaDbConnection conMand, ManagerPool pool, AfaWgPositionCollection positionen)
        {
            // The target period comes from the finance booking date. The acquisition period falls
            // back to that same period when the asset has no HB acquisition booking yet.
            AfaZeitraum zr = afaMandant.ZeitraumCollection.GetZeitraumByDate(fibuBuchung.Datum);
            AfaBuchung anschaffung = wg.AnschaffungsbuchungHb;
            AfaZeitraum anschaffungZr = anschaffung == null ? zr : afaMandant.ZeitraumCollection.GetZeitraumByDate(anschaffung.Buchungsdatum);
            AfaAfaBuchungManager buchMgr = pool.GetManager<AfaAfaBuchungManager>();

            // Eine Korrektur (IsKorrektur mit der Erfassungsnummer der gebuchten Anlagebuchung) ersetzt diese Buchung,
            // statt eine zweite daneben zu stellen; wie die Korrektur eines Vollabgangs ohne Gültigkeit.
            AfaBuchung korrigiert = fibuBuchung.IsKorrektur ? wg.BuchungHbCollection.FindAfaBuchung((int)fibuBuchung.Erfassungsnummer, fibuBuchung.BuchungsArt) : null;
            // The replaced booking is flagged, removed through the manager and dropped from the
            // in-memory collection before the basis is chosen. Without this, LetzteBuchungHb could
            // still return the replaced booking as the basis for its own correction.
            if (korrigiert != null)
            {
                korrigiert.Geloescht = true;
                buchMgr.RemoveExisting(korrigiert);
                wg.RefreshAfaBuchungenHb(wg.BuchungHbCollection.Cast<AfaBuchung>().Where(b => b != korrigiert).ToList());
            }

            // The basis is the last HB booking up to the finance date. Its property copy is kept
            // in TemporaereBasisbuchungHb, and that field is null when the asset has no such
            // booking. CreateAfaBuchung receives the uncopied basis.
            AfaBuchung basis = wg.LetzteBuchungHb(fibuBuchung.Datum);
            wg.TemporaereBasisbuchungHb = basis == null ? null : GetBasisbuchungHb(basis, wg);
            // Der Zugang eines Wirtschaftsguts ohne Buchung ist seine Anschaffung (Neu), die die erste Buchung anlegt.
            if (fibuBuchung.AfaWgBuchungsart == AfaWgBuchungsart.Zugang && wg.BuchungHbCollection.Count == 0)
                fibuBuchung.AfaWgBuchungsart = AfaWgBuchungsart.AnschaffungOhneAfa;

            // The rewrite of Zugang to AnschaffungOhneAfa above has already been applied to
            // fibuBuchung when this call runs.
            CreateAfaBuchung(basis, zr, anschaffungZr, anschaffung);

            // Runs after the booking is created, with the same target and acquisition periods and
            // the same AfaAfaBuchungManager.
            UpdateAnlagBuchungen(wg, zr, anschaffungZr, buchMgr);

            // ba starts at 1 and is passed by reference through the ledger step and the pool
            // accumulation, so any value those calls set carries into the parent's posting.
            short ba = 1;
            bool fibuMaske = zr.FibuMaskeAktiv;
            // The external ledger path needs an access client, a connection and an inactive
            // finance mask. An active mask uses the manager path instead. When the mask is
            // inactive and either the access client or the connection is missing, no ledger step
            // runs at all.
            if (afaMandant.AfaAccessMandant != null && conMand != null && !fibuMaske)
            {
                CheckUpdateFibuHb(pool, conMand, wg, positionen, zr, ref ba);
            }
            else if (fibuMaske)
            {
                // The manager path needs sts99, so a missing value stops the posting with an
                // exception after the asset bookings have already been updated.
                if (sts99 == null)
                    throw new Exception("StS99 konnte nicht gefunden werden.");
                pool.GetManager<AfaBuchungBilanzFibuManager>().CheckUpdateFibuHb(afaMandant, wg, fibuBuchung, positionen, zr, sts99);
            }

            // Only assets with a parent pool or GWG asset go on to the accumulation step, and its
            // bool result is not used here.
            if (wg.AfaParentWg != null)
            {
                KumulierePoolGwgParentHb(pool, conMand, positionen, zr, anschaffungZr, ref ba, buchMgr, fibuMaske);
            }
        }

        /// <summary>
        /// Acts only on parents computed with Methode2 and returns false for every other method. It
        /// rebuilds the parent's HB acquisition booking as the sum over all children, saves it,
        /// updates the parent's follow-up bookings and reconciles the parent with the ledger. The
        /// result is whatever that ledger step returns, or false when no ledger path applies.
        /// </summary>
        private bool KumulierePoolGwgParentHb(ManagerPool pool, VallaliaDbConnection mandCon, AfaWgPositionCollection positionen, AfaZeitraum zr, AfaZeitraum anschaffungZr, ref short ba, AfaAfaBuchungManager buchMgr, bool fibuMaske)
        {
            AfaWirtschaftsgutManager wirtschaftsgutMgr = pool.GetManager<AfaWirtschaftsgutManager>();
            if (wg.AfaParentWg.GwgBerechnungsMethode == GwgPoolBerechnungsMethode.Methode2)
            {
                AfaBuchung parentBuchung = wg.AfaParentWg.AnschaffungsbuchungHb;
                // The loop below only adds onto parentBuchung, so whatever ResetBuchung leaves in
                // it is the starting point of each sum.
                buchMgr.ResetBuchung(parentBuchung);
                // Alle Wirtschaftsgüter im Poolwirtschaftsgut für den Abschreibungszeitraum MIT BUCHUNGEN laden
                foreach (AfaWirtschaftsgut childWg in wg.AfaParentWg.Wirtschaftsgueter)
                {
                    // Each child takes the parent's StammMandant and has its HB bookings reloaded
                    // by its own Id before they are summed.
                    childWg.StammMandant = wg.AfaParentWg.StammMandant;
                    childWg.RefreshAfaBuchungenHb(buchMgr.LoadBuchungen<AfaBuchung>(new long[] { childWg.Id }, false));
                    foreach (AfaBuchung bu in childWg.BuchungHbCollection)
                    {
                        // Acquisition-like bookings add every listed amount to the parent. For
                        // example, two children with AHK 300 and 500 leave the parent at AHK 800.
                        // SonderafaStichtag is assigned rather than added, so the value of the
                        // last matching booking in loop order wins.
                        if (bu.AfaBuchungsart == AfaWgBuchungsart.Anschaffung ||
                            bu.AfaBuchungsart == AfaWgBuchungsart.Zugangskorrektur ||
                            bu.AfaBuchungsart == AfaWgBuchungsart.AbschreibungAnfangswert ||
                            bu.AfaBuchungsart == AfaWgBuchungsart.NachtraeglicheAnschaffungskosten ||
                            bu.AfaBuchungsart == AfaWgBuchungsart.UmbuchungZugang)
                        {
                            parentBuchung.AfaBeginnWj += bu.AfaBeginnWj;
                            parentBuchung.AfaEndeWj += bu.AfaEndeWj;
                            parentBuchung.AHK += bu.AHK;
                            parentBuchung.AHKAbzugsbetrag += bu.AHKAbzugsbetrag;
                            parentBuchung.AHKAlternativ += bu.AHKAlternativ;
                            parentBuchung.AHKUrspruenglich += bu.AHKUrspruenglich;
                            parentBuchung.AusserPlanAfA += bu.AusserPlanAfA;
                            parentBuchung.BuchwertAktuell += bu.BuchwertAktuell;
                            parentBuchung.IAB += bu.IAB;
                            parentBuchung.IABBetragRGM += bu.IABBetragRGM;
                            parentBuchung.KorrekturBilMoG += bu.KorrekturBilMoG;
                            parentBuchung.RestbuchwertBeginnWj += bu.RestbuchwertBeginnWj;
                            parentBuchung.RestbuchwertEndeW += bu.RestbuchwertEndeW;
                            parentBuchung.Restleistung += bu.Restleistung;
                            parentBuchung.SAfaKum += bu.SAfaKum;
                            parentBuchung.SonderafaGebucht += bu.SonderafaGebucht;
                            parentBuchung.SonderafaGesamt += bu.SonderafaGesamt;
                            parentBuchung.SonderafaRest += bu.SonderafaRest;
                            parentBuchung.SonderafaStichtag = bu.SonderafaStichtag;
                            parentBuchung.Zugang += bu.Zugang;
                            parentBuchung.ZuschreibungenWj += bu.ZuschreibungenWj;
                            parentBuchung.Umbuchung += bu.Umbuchung;
                        }
                        else if (bu.AfaBuchungsart == AfaWgBuchungsart.Zugang ||
                                 bu.AfaBuchungsart == AfaWgBuchungsart.GruendungLiebhaberei)
                        {
                            parentBuchung.Zugang += bu.Zugang;
                            parentBuchung.BuchwertAktuell += bu.Zugang;
                            parentBuchung.AHK += bu.Zugang;
                        }
                    }
                }
                // The summed parent booking is saved before the parent's follow-up bookings are
                // updated, and both happen before the parent is reconciled with the ledger.
                buchMgr.UpdateExisting(parentBuchung);
                UpdateAnlagBuchungen(wg.AfaParentWg, zr, anschaffungZr, buchMgr);
                // Fibuübernahme des Poolzugangs
                #region CheckUpdateFibuHb fuer Parent
                if (afaMandant.AfaAccessMandant != null && mandCon != null && !fibuMaske)
                    return CheckUpdateFibuHb(pool, mandCon, wg.AfaParentWg, positionen, zr, ref ba);
                else if (fibuMaske)
                {
                    // Uses the same conditions as the ledger step in BuchenHB, applied to the
                    // parent asset. When neither branch applies, the method falls through and
                    // returns false.
                    if (sts99 == null)
                        throw new Exception("StS99 konnte nicht gefunden werden.");
                    return pool.GetManager<AfaBuchungBilanzFibuManager>().CheckUpdateFibuHb(afaMandant, wg.AfaParentWg, fibuBuchung, positionen, zr, sts99);
                }
                #endregion
            }
            return false;
        }

        /// <summary>
        /// Reconciles the asset's HB bookings with the external ledger through BuchenExtern. It
        /// acts only when the asset needs a ledger correction from its depreciation start, or when
        /// the finance booking is a disposal or transfer that was deleted in the ledger. It also
        /// needs a target period that is locked neither for finance nor for depreciation. It
        /// returns true when anything was posted or removed.
        /// </summary>
        private bool CheckUpdateFibuHb(ManagerPool pool, VallaliaDbConnection conMandWrite, AfaWirtschaftsgut wg, AfaWgPositionCollection positionen, AfaZeitraum zr, ref short ba)
        {
            if (wg.NeedsFibuKorrekturHb(wg.BeginnAbschreibung) ||
                ((fibuBuchung.AfaWgBuchungsart == AfaWgBuchungsart.Abgang ||
                  fibuBuchung.AfaWgBuchungsart == AfaWgBuchungsart.Umbuchung ||
                  fibuBuchung.AfaWgBuchungsart == AfaWgBuchungsart.UmbuchungAbgang) &&
                 fibuBuchung.InFibuGeloescht))
            {
                // A missing period or either lock flag ends the method with false before anything
                // is touched in the ledger.
                if (zr != null && !zr.SperrKzFibu && !zr.SperrKzAfA)
                {
                    bool ret = false;
                    bool changed = false;
                    // Ledger entries of a disposal that was deleted there are removed first, and
                    // that result seeds both ret and changed.
                    ret = RemoveAbgangRbwFibuHb(pool, afaMandant);
                    changed = ret;
                    // The annual depreciation booking is looked up in this order: the booking at
                    // the period end, then an in-year one inside the period, then one at the month
                    // end of the finance date. For a date in February of a leap year, DaysInMonth
                    // yields day 29.
                    AfaBuchung _afaBuchung = wg.BuchungHbCollection.FindJahresAbschreibungsbuchung(zr.Ende, Buchungsarten.Haupt);
                    if (_afaBuchung == null)
                        _afaBuchung = wg.UnterjaehreigeJahresAbschreibungHb(zr.Beginn, zr.Ende, Buchungsarten.Haupt);
                    if (_afaBuchung == null)
                    {
                        _afaBuchung = wg.AbschreibungHb(
                               new DateTime(fibuBuchung.Datum.Year, fibuBuchung.Datum.Month, DateTime.DaysInMonth(fibuBuchung.Datum.Year, fibuBuchung.Datum.Month)),
                               Buchungsarten.Haupt);
                    }
                    // When nothing is found, the search moves to the period that starts the day
                    // after the current one ends. It stops when no further period exists. A period
                    // locked for finance or depreciation ends the method with the current ret, and
                    // the lock is checked after the lookup, so a booking found in a locked period
                    // is not used.
                    while (_afaBuchung == null)
                    {
                        zr = afaMandant.ZeitraumCollection.GetZeitraumByDate(zr.Ende.AddDays(1));
                        if (zr == null)
                            break;
                        _afaBuchung = wg.BuchungHbCollection.FindJahresAbschreibungsbuchung(zr.Ende, Buchungsarten.Haupt);
                        if (_afaBuchung == null)
                            _afaBuchung = wg.UnterjaehreigeJahresAbschreibungHb(zr.Beginn, zr.Ende, Buchungsarten.Haupt);
                        if (zr.SperrKzFibu || zr.SperrKzAfA)
                            return ret;
                    }
                    // The loop leaves _afaBuchung null only when it ran out of periods, and in
                    // that case the method returns false below.
                    if (_afaBuchung != null)
                    {
                        int zrNr = 0;
                        BuchenExtern buchen = null;
                        string fehler = string.Empty;
                        string[] fehlerArray = new string[]{};
                        // This value is only a starting value, because SetGegenkontoHb replaces it
                        // before it is used.
                        ulong gkNr = afaMandant.AfaAccessMandant.Mand.Anlagenbuchhaltung.KontoAfA;

                        AfaPositionenManager posMgr = pool.GetManager<AfaPositionenManager>();
                        AfaBuchungManager buchMgr = pool.GetManager<AfaBuchungManager>();
                        AfaAfaBuchErfassungManager erfBuchMgr = pool.GetManager<AfaAfaBuchErfassungManager>();

                        // AfA-Konto (Standort) ermitteln
                        AfaWgKonto ak = positionen.FindWirtschaftsgutKonto(wg.Id);
                        // An asset without an account in positionen cannot be posted, so the
                        // method stops with the result of the disposal removal.
                        if (ak == null)
                            return ret;
                        AfaWgPosition p = positionen.FindPosition((long)ak.Kontonummer);
                        gkNr = SetGegenkontoHb((_afaBuchung as AfaBuchung), ak, p);

                        // A counter account of 0 means no account could be determined, so nothing
                        // is posted.
                        if (gkNr == 0)
                            return ret;

                        // zrNr starts at 0 and is set by reference in the posting helpers, so the
                        // period check below only begins once a BuchenExtern instance has been
                        // created. buchen is created on first use by a helper and shared by every
                        // later posting in this loop.
                        foreach (AfaBuchung b in wg.BuchungHbCollection)
                        {
                            #region Abschreibungen
                            if (zrNr > 0)
                            {
                                // When a booking falls into a different ledger period than the one
                                // the instance was opened for, the annual booking is looked up
                                // again for that period. ret is then forced to true, and the loop
                                // ends if that period has no annual booking.
                                zr = afaMandant.ZeitraumCollection.GetVbZeitraumByDate(b.Buchungsdatum);
                                if (zr.Nummer != zrNr)
                                {
                                    _afaBuchung = wg.BuchungHbCollection.FindJahresAbschreibungsbuchung(zr.Ende, Buchungsarten.Haupt);
                                    if (_afaBuchung == null)
                                        _afaBuchung = wg.UnterjaehreigeJahresAbschreibungHb(zr.Beginn, zr.Ende, Buchungsarten.Haupt);
                                    ret = true;
                                    changed = ret;
                                    if (_afaBuchung == null)
                                        break;
                                }
                            }
                            // Depreciation bookings are only handled here when the finance booking
                            // itself is not a depreciation. Every path inside this branch ends
                            // with continue, so such bookings never reach the regions below.
                            if (b.AfaBuchungsart == AfaWgBuchungsart.Abschreibung ||
                                b.AfaBuchungsart == AfaWgBuchungsart.KalkulatorischeAfA)
                            {
                                if (fibuBuchung.AfaWgBuchungsart != AfaWgBuchungsart.Abschreibung &&
                                    fibuBuchung.AfaWgBuchungsart != AfaWgBuchungsart.KalkulatorischeAfA)
                                {
                                    /* Anfangswert */
                                    if (wg.AnschaffungsbuchungHb.AfaBuchungsart == AfaWgBuchungsart.AbschreibungAnfangswert)
                                    {
                                        // Assets that start from an opening value post every
                                        // depreciation booking. If neither this posting nor an
                                        // earlier step changed anything, ret becomes true only for
                                        // a disposal that was deleted in the ledger.
                                        changed = UpdateNachAbschreibungHb(pool, wg, ref ba, ref zrNr, ref buchen, ref fehlerArray, gkNr, buchMgr, ak, b);
                                        // Same as ret || changed: once any posting reports a
                                        // change, ret stays true for the rest of the loop.
                                        ret = !ret ? changed : ret;
                                        if (ret)
                                            continue;
                                        ret = fibuBuchung.InFibuGeloescht && fibuBuchung.AfaWgBuchungsart == AfaWgBuchungsart.Abgang;
                                        continue;
                                    }

                                    // Bei an das Jahresende abgegebenen Wirtschaftsgütern soll keine neue Buchung angelegt werden
                                    if (wg.CheckIsVollabgangOderEntnahmeVorDatum(b.Buchungsdatum, BetrachtungBilanz.HandelsSteueBilanz) &&
                                        !wg.CheckHasBuchung(
                                        new DateTime(_afaBuchung.Buchungsdatum.Year, _afaBuchung.Buchungsdatum.Month, 01),
                                        _afaBuchung.Buchungsdatum,
                                        AfaWgBuchungsart.Abgang) &&
                                        !wg.CheckHasBuchung(
                                        new DateTime(_afaBuchung.Buchungsdatum.Year, _afaBuchung.Buchungsdatum.Month, 01),
                                        _afaBuchung.Buchungsdatum,
                                        AfaWgBuchungsart.UmbuchungAbgang) &&
                                        !wg.CheckHasBuchung(
                                        new DateTime(_afaBuchung.Buchungsdatum.Year, _afaBuchung.Buchungsdatum.Month, 01),
                                        _afaBuchung.Buchungsdatum,
                                        AfaWgBuchungsart.Umbuchung))
                                    {
                                        // A booking is skipped when the asset was fully disposed
                                        // of or withdrawn before the booking's date, but only if
                                        // no Abgang, UmbuchungAbgang or Umbuchung lies between the
                                        // first day of _afaBuchung's month and its date.
                                        continue;
                                    }

                                    // Abschreibungen
                                    gkNr = SetGegenkontoHb(b, ak, p);
                                    // The counter account is determined per booking, because a
                                    // KalkulatorischeAfA booking uses a different account than a
                                    // regular depreciation.
                                    if (gkNr <= 0)
                                        continue;
                                    changed = UpdateNachAbschreibungHb(pool, wg, ref ba, ref zrNr, ref buchen, ref fehlerArray, gkNr, buchMgr, ak, b);
                                    ret = !ret ? changed : ret;
                                    continue;
                                }
                            }
                            #endregion

                            #region Vollabgaenge
                            // Full disposals are posted only when they are dated on or before the
                            // finance booking's date. A later one falls through to the regions
                            // below, which it does not match.
                            if (b.AfaBuchungsart == AfaWgBuchungsart.Abgang ||
                                b.AfaBuchungsart == AfaWgBuchungsart.UmbuchungAbgang)
                            {
                                if (fibuBuchung.Datum >= b.Buchungsdatum)
                                {
                                    changed = UpdateNachVollabgangHb(pool, conMandWrite, positionen, wg, ref ba, ref zrNr, ref buchen, ref fehlerArray, ref gkNr, buchMgr, erfBuchMgr, ak, b);
                                    ret = !ret ? changed : ret;
                                    continue;
                                }
                            }
                            #endregion

                            #region Umbuchungen
                            // A transfer is posted only when this asset is the source asset of the
                            // finance booking. Otherwise it is skipped without any posting.
                            if (b.AfaBuchungsart == AfaWgBuchungsart.Umbuchung &&
                                fibuBuchung.Datum >= b.Buchungsdatum)
                            {
                                if (fibuBuchung.UmbuchungQuellWirtschaftsgut != null && fibuBuchung.UmbuchungQuellWirtschaftsgut.Id == wg.Id)
                                {
                                    changed = UpdateNachUmbuchungHb(pool, conMandWrite, positionen, wg, ref ba, ref zrNr, ref buchen, ref fehlerArray, ref gkNr, buchMgr, erfBuchMgr, ak, b);
                                    ret = !ret ? changed : ret;
                                }
                                continue;
                            }
                            #endregion

                            #region Teilabgaenge
                            // Partial disposals are posted only up to the finance date.
                            // UpdateNachTeilabgangHb also skips those that already have a capture
                            // record.
                            if (b.AfaBuchungsart == AfaWgBuchungsart.Lieferung)
                            {
                                if (fibuBuchung.Datum >= b.Buchungsdatum)
                                {
                                    changed = UpdateNachTeilabgangHb(pool, conMandWrite, positionen, ref ba, ref zrNr, ref buchen, ref fehlerArray, ref gkNr, buchMgr, erfBuchMgr, ak, b);
                                    ret = !ret ? changed : ret;
                                }
                                continue;
                            }
                            #endregion

                            #region 1MonatgenauigkeitRemove
                            // Because of the continue in the depreciation region, a depreciation
                            // booking reaches this point only when the finance booking is itself a
                            // depreciation. Flagged monthly-GWG depreciation bookings are then
                            // deleted from the ledger when the depreciation start was moved
                            // earlier.
                            if (b.AfaBuchungsart == AfaWgBuchungsart.Abschreibung &&
                                wg.CheckIsGwgMonat(BetrachtungBilanz.Handelsbilanz) &&
                                b.Geloescht &&
                                fibuBuchung.BeginnAbschreibungVorverlegt)
                            {
                                changed = RemoveAbschreibungenGwg1MonatHb(pool, ref ba, ref zrNr, ref buchen, ref fehlerArray, (b as AfaBuchung));
                                ret = !ret ? changed : ret;
                            }
                            #endregion
                        }
                        // The BuchenExtern instance is shared through all helpers in the loop, so
                        // it is disposed once here after the last posting.
                        if (buchen != null)
                            buchen.Dispose();

                        return ret;
                    }
                }
            }
            // Reached when no correction was needed, or when the period is missing or locked, or
            // when no annual booking was found in any later period.
            return false;
        }

        /// <summary>
        /// Creates the BuchenExtern instance on first use, or reuses the existing one for the
        /// booking's origin and period, and returns the result of deleting the ledger entry stored
        /// under the booking's capture number.
        /// </summary>
        private bool RemoveAbschreibungenGwg1MonatHb(ManagerPool pool, ref short ba, ref int zrNr, ref BuchenExtern buchen, ref string[] fehler, AfaBuchung b)
        {
            BuchenInstanzCreator.CreateBuchenInstanz(pool,
                ref ba,
                ref buchen,
                b.Buchungsherkunft,
                b.ZeitraumNummer,
                ref zrNr, afaMandant);
            return buchen.Loeschen(b.Erfassungsnummer);
        }

        /// <summary>
        /// Does the same as RemoveAbschreibungenGwg1MonatHb for a tax-law booking, using its
        /// origin, period and capture number.
        /// </summary>
        private bool RemoveAbschreibungenGwg1MonatSb(ManagerPool pool, ref short ba, ref int zrNr, ref BuchenExtern buchen, ref string[] fehler, AfaBuchungEStG b)
        {
            BuchenInstanzCreator.CreateBuchenInstanz(pool,
                ref ba,
                ref buchen,
                b.Buchungsherkunft,
                b.ZeitraumNummer,
                ref zrNr, afaMandant);
            return buchen.Loeschen(b.Erfassungsnummer);
        }

        /// <summary>
        /// Deletes the ledger entries of an HB disposal that was deleted in the ledger. It acts
        /// only for a stored booking id, only for InFibuGeloescht, and only for an Abgang. It loads
        /// the booking and every capture record for it, and returns false whenever one of these
        /// steps finds nothing.
        /// </summary>
        private bool RemoveAbgangRbwFibuHb(ManagerPool pool, AfaMandant mand)
        {
            bool ret = false;
            if (fibuBuchung.BuchungsId == 0 || fibuBuchung.InFibuGeloescht == false || fibuBuchung.AfaWgBuchungsart != AfaWgBuchungsart.Abgang)
                return ret;
            AfaBuchung _afaBuchung = pool.GetManager<AfaBuchungManager>().LoadFull<AfaBuchung>(fibuBuchung.BuchungsId);
            if (_afaBuchung == null)
                return ret;
            List<AfaAfaBuchErfassung> erfList = new List<AfaAfaBuchErfassung>(
                pool.GetManager<AfaAfaBuchErfassungManager>().LoadBuchungsHbErfassung<AfaAfaBuchErfassung>(new long[] { _afaBuchung.Id }, true));
            if (erfList.Count == 0)
                return ret;
            // The starting ba follows the booking's origin: Korrektur gives 3, Ergaenzung 4 and
            // Bilanz 5, and any other origin keeps 1.
            short ba = 1;
            if (_afaBuchung.Buchungsherkunft == Buchungsarten.Korrektur)
                ba = 3;
            if (_afaBuchung.Buchungsherkunft == Buchungsarten.Bilanz)
                ba = 5;
            if (_afaBuchung.Buchungsherkunft == Buchungsarten.Ergaenzung)
                ba = 4;
            BuchenExtern buchExt = null;
            // zrNr starts at the booking's own period and is passed by reference to
            // CreateBuchenInstanz together with each record's origin and period.
            int zrNr = _afaBuchung.ZeitraumNummer;
            foreach (AfaAfaBuchErfassung erfB in erfList)
            {
                BuchenInstanzCreator.CreateBuchenInstanz(pool, ref ba, ref buchExt, erfB.Buchungsherkunft, erfB.Zeitraumnummer, ref zrNr, mand);
                if (buchExt != null)
                {
                    // ret is set to true after the call whatever Loeschen returns, so it means at
                    // least one deletion was attempted.
                    buchExt.Loeschen((int)erfB.Erfassungsnummer);
                    ret = true;
                }
            }
            if (buchExt != null)
                buchExt.Dispose();
            return ret;
        }
        /// <summary>
        /// Diese Methode soll das Entfernen des Abgangs bzw. der Abgangsbuchung 
        /// in der SB aus dem Fibu-System ausloesen
        /// </summary>
        private bool RemoveAbgangRbwFibuSb(ManagerPool pool, AfaMandant mand)
        {
            // Mirrors RemoveAbgangRbwFibuHb for the tax-law booking. It is keyed by BuchungsSbId
            // and uses the EStG booking and capture managers, with the same origin-to-ba mapping.
            bool ret = false;
            if (fibuBuchung.BuchungsSbId == 0 || fibuBuchung.InFibuGeloescht == false || fibuBuchung.AfaWgBuchungsart != AfaWgBuchungsart.Abgang)
                return ret;
            AfaBuchungEStG _afaBuchung = pool.GetManager<AfaBuchungEStGManager>().LoadFull<AfaBuchungEStG>(fibuBuchung.BuchungsSbId);
            if (_afaBuchung == null)
                return ret;
            // Hole die Erfassungsdaten zu den Abgangsbuchungen aus der Datei AfaBuchErfassung
            List<AfaAfaBuchEStgErfassung> erfList = new List<AfaAfaBuchEStgErfassung>(
                pool.GetManager<AfaAfaBuchEStgErfassungManager>().LoadBuchungsSbrfassung<AfaAfaBuchEStgErfassung>(new long[] { _afaBuchung.Id }, true));
            if (erfList.Count == 0)
                return ret;
            short ba = 1;
            if (_afaBuchung.Buchungsherkunft == Buchungsarten.Korrektur)
                ba = 3;
            if (_afaBuchung.Buchungsherkunft == Buchungsarten.Bilanz)
                ba = 5;
            if (_afaBuchung.Buchungsherkunft == Buchungsarten.Ergaenzung)
                ba = 4;
            BuchenExtern buchExt = null;
            int zrNr = _afaBuchung.ZeitraumNummer;
            foreach (AfaAfaBuchEStgErfassung erfB in erfList)
            {
                BuchenInstanzCreator.CreateBuchenInstanz(pool, ref ba, ref buchExt, erfB.Buchungsherkunft, erfB.Zeitraumnummer, ref zrNr, mand);
                if (buchExt != null)
                {
                    buchExt.Loeschen((int)erfB.Erfassungsnummer);
                    ret = true;
                }
            }
            if (buchExt != null)
                buchExt.Dispose();
            return ret;
        }

        /// <summary>
        /// Diese Methode bestimmt das Gegenkonto für eine HB-Buchung
        /// </summary>
        private ulong SetGegenkontoHb(AfaBuchung buchung, AfaWgKonto k, AfaWgPosition pos)
        {
            // Precedence is as follows: KalkulatorischeAfA always uses the imputed depreciation
            // account. Otherwise the asset account's KontolfdAfa is used when it is non-zero, and
            // failing that the client's GWG or general depreciation account, depending on the
            // position type. For example, a GWG position whose Sachkonto has KontolfdAfa 0 yields
            // KontoGWG.
            ulong gkNr = 0;
            // Kalk. AfA
            if (buchung.AfaBuchungsart == AfaWgBuchungsart.KalkulatorischeAfA)
                gkNr = afaMandant.AfaAccessMandant.Mand.Anlagenbuchhaltung.KontoKalkAfA;
            // GWG
            else if (pos.PositionsTyp == AfaPositionsTyp.GWG)
            {
                if (k.Sachkonto != null && k.Sachkonto.KontolfdAfa != 0)
                    gkNr = k.Sachkonto.KontolfdAfa;
                if (gkNr == 0)
                    gkNr = afaMandant.AfaAccessMandant.Mand.Anlagenbuchhaltung.KontoGWG;
            }
            else
            {
                if (k.Sachkonto != null && k.Sachkonto.KontolfdAfa != 0)
                    gkNr = k.Sachkonto.KontolfdAfa;
                if (gkNr == 0)
                    gkNr = afaMandant.AfaAccessMandant.Mand.Anlagenbuchhaltung.KontoAfA;
            }
            return gkNr;
        }

        /// <summary>
        /// Diese Methode bestimmt das Gegenkonto für eine Steuerbuchung
        /// </summary>
        private ulong SetGegenkontoSb(AfaBuchungEStG buchung, AfaWgKonto k, AfaWgPosition pos)
        {
            // Applies the same precedence as SetGegenkontoHb to a tax-law booking: imputed
            // account, then the asset account's KontolfdAfa, then the client's GWG or depreciation
            // account.
            ulong gkNr = 0;
            // Kalk. AfA
            if (buchung.AfaBuchungsart == AfaWgBuchungsart.KalkulatorischeAfA)
                gkNr = afaMandant.AfaAccessMandant.Mand.Anlagenbuchhaltung.KontoKalkAfA;
            // GWG
            else if (pos.PositionsTyp == AfaPositionsTyp.GWG)
            {
                if (k.Sachkonto != null && k.Sachkonto.KontolfdAfa != 0)
                    gkNr = k.Sachkonto.KontolfdAfa;
                if (gkNr == 0)
                    gkNr = afaMandant.AfaAccessMandant.Mand.Anlagenbuchhaltung.KontoGWG;
            }
            else
            {
                if (k.Sachkonto != null && k.Sachkonto.KontolfdAfa != 0)
                    gkNr = k.Sachkonto.KontolfdAfa;
                if (gkNr == 0)
                    gkNr = afaMandant.AfaAccessMandant.Mand.Anlagenbuchhaltung.KontoAfA;
            }
            return gkNr;
        }

        /// <summary>
        /// Posts the residual book value of a partial disposal (Lieferung) to the ledger, but not
        /// when the finance booking was deleted there. It runs only when the booking has no capture
        /// record yet. Because it writes such a record after posting, a later call for the same
        /// booking skips it instead of posting twice. It returns true once the posting and its
        /// record are done.
        /// </summary>
        [ReadWriteDbAccess]
        private bool UpdateNachTeilabgangHb(ManagerPool pool, VallaliaDbConnection conMandWrite, AfaWgPositionCollection positionen, ref short ba, ref int zrNr, ref BuchenExtern buchen, ref string[] fehler, ref ulong gkNr, AfaBuchungManager buchMgr, AfaAfaBuchErfassungManager erfBuchMgr, AfaWgKonto k, AfaBuchung b)
        {
            if (b.AfaBuchungsart != AfaWgBuchungsart.Lieferung) return false;
            if (fibuBuchung.InFibuGeloescht) return false;
            bool ret = false;
            string buchungstext = string.Empty;
            using (VallaliaDbConnection conArchivRead = new VallaliaDbConnection(pool.Laufwerk, VallaliaDbTypEnum.ArchivDb, true))
            {
                List<AfaAfaBuchErfassung> erfList = new List<AfaAfaBuchErfassung>(
                    erfBuchMgr.LoadBuchungsHbErfassung<AfaAfaBuchErfassung>(new long[] { b.Id }, false)
                );
                if (erfList.Count == 0)
                {
                    // The counter account comes from PruefenArchivUebernahme. Its bool argument
                    // compares AufwandErtrag with the residual book value rounded to two places,
                    // so 120.456 rounds to 120.46, and an AufwandErtrag of 120.46 passes true.
                    gkNr = AfaCalculator.PruefenArchivUebernahme(pool.Laufwerk, afaMandant, positionen, conMandWrite, conArchivRead, k, (b.AufwandErtrag >= Math.Round(b.AbgangRestbuchwert, 2)), wg);
                    BuchenInstanzCreator.CreateBuchenInstanz(
                        pool,
                        ref ba,
                        ref buchen,
                        b.Buchungsherkunft,
                        b.ZeitraumNummer,
                        ref zrNr,afaMandant);
                    if (buchen != null)
                    {
                        // Builds the command text for BuchenExtern as space-separated key=value
                        // pairs. The amount is formatted with two decimals and the text value is
                        // enclosed in single quotes. If no instance could be created, the method
                        // returns false without posting.
                        buchungstext = "betrag=" +
                            b.AbgangRestbuchwert.ToString("0.00") +
                            " sh=H" +
                            " sts=99" +
                            " konto=" + k.Kontonummer.ToString() +
                            " gegenkonto=" + gkNr.ToString() +
                            " solmerex=" + wg.VbKostenstellenNr.ToString() +
                            " ktr=" + wg.VbKostentraegerNr.ToString() +
                            " datum=" + b.Buchungsdatum.ToShortDateString() +
                            " text='" + "Abgang RBW " + wg.Bezeichnung + "' " +
                            "KeinSteuerbilanzWert=1 ";
                    }
                    else
                        return ret;
                    // Buchen returns the ledger's capture number, and that number is stored on the
                    // record below. fehler receives the error texts, which are written to the
                    // trace.
                    int erg = buchen.Buchen(buchungstext, (short)90, ref fehler);
                    Trace.TraceInformation("vallalia.anlag UpdateNachTeilabgangHb Kostenstelle: {0} Konto: {1} Betrag: {2} Datum: {3} Fehler: {4}",
                        0,
                        k.Kontonummer,
                        b.AbgangRestbuchwert.ToString("0.00"),
                        b.Buchungsdatum.ToShortDateString(),
                        AfaCalculator.GetErrorStringFromArray(fehler)
                        );
                    // Erfassung Buchungsdaten
                    AfaAfaBuchErfassung abe = new AfaAfaBuchErfassung();
                    // The record links the HB booking to its ledger entry under the returned
                    // capture number and period. This is the record that the erfList check above
                    // and RemoveAbgangRbwFibuHb read back.
                    abe.AfaBuchung = b;
                    abe.Buchungsherkunft = b.Buchungsherkunft;
                    abe.Erfassungsnummer = erg;
                    abe.Zeitraumnummer = b.ZeitraumNummer;
                    erfBuchMgr.InsertNew(abe);
                    ret = true;

                }
            }
            // The result is true once a partial disposal has been posted and its entry recorded,
            // so the caller counts it as a change.
            return ret;
        }
    }
}
