/*
 * Turns year-end depreciation data for one asset account into balance-sheet bookings for either
 * the commercial (HB) or tax (SB) view. KontoSAfa turns per-account special depreciation amounts
 * into Sonder-AfA bookings. CreateJAAbschreibung picks the assets to depreciate and books each one
 * through AfaCalculator. BuchenMinderungRBWSb posts residual book value disposals as
 * reclassification bookings. A set of small iterators selects the assets for the chosen view.
 * KontoSAfa and BuchenMinderungRBWSb share the dictionary afaBuchungenBilanzBase, keyed by booking
 * id: an existing booking is taken out of it once it has been matched and handled, so what is left
 * afterwards are the entries no run touched.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Vallalia.ApplicationServices;
using Vallalia.Common;
using Vallalia.Common.BusinessObjects;
using Vallalia.Common.ComponentModel;
using Vallalia.Common.Controls;
using Vallalia.Common.Dal;
using Vallalia.Common.ExceptionManagement;
using Vallalia.Common.Localization;
using Vallalia.Configuration;
using Vallalia.ConfigurationDALC;
using Vallalia.Data.SqlClient;
using Vallalia.DBInterface;
using Vallalia.Rechnungswesen;
using Vallalia.Rechnungswesen.ControlsReport;
using Vallalia.Rechnungswesen.Db;
using Vallalia.Rechnungswesen.Java;
using Vallalia.Rechnungswesen.Java.Xsd;
using Vallalia.Rechnungswesen.LagerBestandLib;
using Vallalia.Rechnungswesen.Reporting;
using Vallalia.Rechnungswesen.VbControls;
using Vallalia.Rechnungswesen.VermoegensZuwachs;
using Vallalia.Reporting.Shared;
using DrariRia;
using DrariRia.Reporting;
using DrariRia.Vb;
using DrariRia.Master;


namespace Vallalia.Anlag.Lib
{
    public partial class AfaBuchungBilanzManager : BuchungBilanzManager
    {
        /// <summary>
        /// Builds one Soll/Haben booking per account with a non-zero special depreciation amount,
        /// posted against gkontoSafa. An existing booking from dictKontoSafaBuchungen is reused so
        /// it is updated rather than duplicated. It returns only the bookings that were actually
        /// saved, and it passes out the sum of all non-zero amounts.
        /// </summary>
        private List<BuchungBilanz> KontoSAfa(AfaMandant mandant, Steuerschluessel sts99, AfaZeitraum zr, BetrachtungBilanz betrachtung, Sachkonto gkontoSafa, Dictionary<AfaWgKonto, Decimal> kontoSafaBetraege, Dictionary<Int64, BuchungBilanz> afaBuchungenBilanzBase, Dictionary<AfaWgKonto, BuchungBilanz> dictKontoSafaBuchungen, out Decimal betragSafa)
        {
            BuchungBilanzManager managerNeu = GetManager<BuchungBilanzManager>();
            BuchungBilanz b = null;
            List<BuchungBilanz> lstGespeicherteBuchungen = new List<BuchungBilanz>();
            // The out parameter must be assigned before the loop, so an empty or all-zero
            // dictionary yields 0 and an empty list.
            betragSafa = 0;
            foreach (KeyValuePair<AfaWgKonto, Decimal> kvp in kontoSafaBetraege)
            {
                // Zero amounts create no booking and do not take part in the total or in
                // SetBuchungBilanz.
                if (kvp.Value == 0)
                {
                    continue;
                }
                // TryGetValue resets b to null when the key is missing, so the check below does
                // not carry over the booking from the previous iteration.
                dictKontoSafaBuchungen.TryGetValue(kvp.Key, out b);
                if (b == null)
                {
                    b = new BuchungBilanz();
                    b.Quelle = Buchungsquellen.Wirtschaftsgüter;
                }

                b.Belegdatum = zr.Ende;
                b.Betrag = kvp.Value;
                b.BetragTyp = BuchungswertKennzeichen.Soll;
                b.Buchungscode = Buchungscodes.SonderAfa;
                b.GKontoId = gkontoSafa.Id;
                b.KontoId = kvp.Key.PgSachkonto.Id;
                b.MandantId = mandant.Id;
                // Export to the tax side is on unless the business year has exactly two closing
                // types; with one type, say [Steuerbilanz], SbExport is true and Typ takes that
                // single type, while with two types SbExport is false and Typ falls back to
                // Bilanz.
                b.SbExport = (zr.BasisWirtschaftsjahr.AbschlussBilanz.Length != 2);
                b.SollHaben = SollHabenKennzeichen.Haben;
                b.SteuerschluesselId = sts99.Id;
                if (betrachtung == BetrachtungBilanz.Steuerbilanz)
                {
                    b.Typ = zr.BasisWirtschaftsjahr.AbschlussBilanz.Length == 1 ? zr.BasisWirtschaftsjahr.AbschlussBilanz[0] : BuchungBilanzTypen.Bilanz;
                    b.Ueberleitungsart = BuchungUeberleitungsarten.StSb;
                }
                else
                {
                    b.Typ = BuchungBilanzTypen.Handelsbilanz;
                    b.Ueberleitungsart = BuchungUeberleitungsarten.Hb;
                }
                b.WirtschaftsjahrId = zr.BasisWirtschaftsjahr.Id;
                b.Zusatztext = "Sonder-AfA " + zr.Ende.ToString("dd.MM.yyyy");
                // Only a booking that passes Berechnung without result flags is persisted and
                // taken out of the base dictionary; a failing one still counts towards betragSafa
                // and is still handed to SetBuchungBilanz.
                if (managerNeu.Berechnung(b, zr.Ende) == BuchungBilanzManager.BerechnungResults.None)
                {
                    // New bookings (Id 0) and changed ones are saved; unchanged existing ones are
                    // left alone but still count as handled.
                    if (b.Id == 0 || b.Changed)
                    {
                        // A reused booking may be soft-deleted, so it is undeleted before saving
                        // to keep the id instead of creating a new record.
                        if (b.Id != 0 && b.Geloescht)
                        {//primärschlüssel vorhanden ist datensatz gelöscht setze geloescht auf false update datensatz per UpdateAll() 
                            b.Geloescht = false;
                            managerNeu.Undelete(b.Id);
                        }
                        managerNeu.SaveBuchungBilanz(new[] { b });
                        lstGespeicherteBuchungen.Add(b);
                    }
                    // Removing the id marks this existing booking as accounted for in this run.
                    afaBuchungenBilanzBase.Remove(b.Id);
                }
                betragSafa += kvp.Value;
                SetBuchungBilanz(Pool, betrachtung, b, zr, kvp.Key, true);
            }
            return lstGespeicherteBuchungen;
        }
        /// <summary>
        /// Rebuilds the year-end depreciation of every asset on account k for the view betrachtung
        /// and the period zr. wgs is replaced by the assets selected, and in the tax view iabs
        /// collects the IABs formed. Each asset gets one AfaAccessFibuBuchung template that
        /// AfaCalculator books, after which the in-memory bookings of the asset are reloaded from
        /// the database.
        /// </summary>
        private void CreateJAAbschreibung(AfaMandant mandant, AfaWgPositionCollection positionen, ref List<AfaWirtschaftsgut> wgs, ref List<AfaWirtschaftsgut> iabs, Buchungsarten herkunft, BetrachtungBilanz betrachtung, AfaZeitraum zr, AfaWgKonto k, ProgressChangedDelegate progressChanged, CancelDelegate cancel)
        {
            var cancelled = false;
            // Polls cancel before reporting, so the message is still shown, and then aborts the
            // whole run with OperationCanceledException; nothing here catches it.
            void pp(string text, int progress)
            {
                var cnt = cancel();
                cancelled = cnt;
                progressChanged(text, progress);
                if (cancelled)
                {
                    throw new OperationCanceledException();
                }
            }

            AfaAfaBuchungEstManager managerSteuer = GetManager<AfaAfaBuchungEstManager>();
            AfaAfaBuchungManager managerAfaNeu = GetManager<AfaAfaBuchungManager>();
            // Clear empties the list object the caller passed in; for HB or SB the reference is
            // then replaced, and for any other view wgs stays that emptied list, so nothing is
            // depreciated.
            wgs.Clear();
            if (betrachtung == BetrachtungBilanz.Handelsbilanz)
            {
                wgs = new List<AfaWirtschaftsgut>(k.GetAbzuschreibendeWgHandelsrecht(zr));
            }
            else if (betrachtung == BetrachtungBilanz.Steuerbilanz)
            {
                wgs = new List<AfaWirtschaftsgut>(k.GetAbzuschreibendeWgSteuerrecht(zr));
                // iabs accumulates across calls: a null list is created, an existing one is
                // appended to, so a caller looping over several accounts gets the IABs of all of
                // them.
                if (iabs == null)
                {
                    iabs = new List<AfaWirtschaftsgut>(k.GetGebildeteIabs(zr));
                }
                else
                {
                    iabs.AddRange(k.GetGebildeteIabs(zr));
                }
            }
            var msg = string.Empty;
            if ((wgs != null) && (wgs.Count > 0))
            {
                var prog = 0;
                pp("Abschreibungen generieren.......", 0);
                var i = 0;
                foreach (var awg in wgs)
                {
                    var afab = new AfaAccessFibuBuchung();
                    afab.AfaWgBuchungsart = AfaWgBuchungsart.Abschreibung;
                    afab.Datum = zr.Ende.Date;
                    // The period number comes from the asset's own master client, looked up by the
                    // end date of zr.
                    afab.ZrNr = awg.StammMandant.ZeitraumCollection.GetZrNrByDate(zr.Ende.Date);
                    afab.BuchungHbSb = betrachtung;
                    afab.BuchungsArt = herkunft;

                    //für den fall dass nach der letzten abschluss buchung 
                    //noch komplett das anlage jahr ist wird im WG zeitfenster 
                    //buchung vergangenes jahr, HB die dummy afa vom vergangenen jahr gelöscht
                    //damit der wert auf null definiert wird.
                    if (herkunft == Buchungsarten.Handelsbilanz)
                    {
                        // The dummy removal and the correction lookup follow herkunft, while the
                        // reload further down follows betrachtung, so the two parameters are
                        // evaluated independently.
                        managerAfaNeu.RemoveDummyAfaBuchung(zr, awg);

                        var ab = awg.AbschreibungHb(zr.Ende, herkunft);
                        // If the asset already has a depreciation booking at the period end, the
                        // new one takes its entry number and is flagged as a correction, so that
                        // booking is replaced rather than added again.
                        if ((ab != null) && (ab.AfaBuchungsart == AfaWgBuchungsart.Abschreibung))
                        {
                            afab.Erfassungsnummer = ab.Erfassungsnummer;
                            afab.IsKorrektur = true;
                        }
                    }
                    else if (herkunft == Buchungsarten.Steuerbilanz)
                    {
                        managerSteuer.RemoveDummyAfaBuchung(zr, awg);
                        var ab1 = awg.AbschreibungSb(zr.Ende, herkunft);
                        if ((ab1 != null) && (ab1.AfaBuchungsart == AfaWgBuchungsart.Abschreibung))
                        {
                            afab.Erfassungsnummer = ab1.Erfassungsnummer;
                            afab.IsKorrektur = true;
                        }
                    }

                    // Pools with children are booked either per child (Methode1) or as one summed
                    // parent (Methode2); for a pool with any other method no depreciation is
                    // booked in this loop.
                    if (awg.IsParent && (awg.ChildsCount > 0))
                    {
                        if (awg.GwgBerechnungsMethode == GwgPoolBerechnungsMethode.Methode1)
                        {//childs einzellen
                            // The same afab template is passed for every child, so each child
                            // booking shares the period data and any correction entry number found
                            // for the parent.
                            foreach (var wgc in awg.Wirtschaftsgueter)
                            {
                                AfaCalculator.BuchenAbschreibung(Pool, mandant, positionen, wgc, afab);
                                if (betrachtung == BetrachtungBilanz.Handelsbilanz)
                                {
                                    // Reloading the bookings after each posting keeps the asset's
                                    // in-memory history consistent with what was just written.
                                    wgc.RefreshAfaBuchungenHb(AfaLoader.LoadAfaBuchungen(Pool, wgc.Id).Values);
                                }
                                else if (betrachtung == BetrachtungBilanz.Steuerbilanz)
                                {
                                    wgc.RefreshAfaBuchungenSb(AfaLoader.LoadAfaBuchungenSB(Pool, wgc.Id).Values);
                                }
                            }
                        }
                        else if (awg.GwgBerechnungsMethode == GwgPoolBerechnungsMethode.Methode2)
                        {//pool summiert
                            AfaCalculator.BuchenAbschreibung(Pool, mandant, positionen, awg, afab);
                            if (betrachtung == BetrachtungBilanz.Handelsbilanz)
                            {
                                awg.RefreshAfaBuchungenHb(AfaLoader.LoadAfaBuchungen(Pool, awg.Id).Values);
                            }
                            else if (betrachtung == BetrachtungBilanz.Steuerbilanz)
                            {
                                awg.RefreshAfaBuchungenSb(AfaLoader.LoadAfaBuchungenSB(Pool, awg.Id).Values);
                            }
                        }
                    }
                    else
                    {
                        AfaCalculator.BuchenAbschreibung(Pool, mandant, positionen, awg, afab);
                        if (betrachtung == BetrachtungBilanz.Handelsbilanz)
                        {
                            awg.RefreshAfaBuchungenHb(AfaLoader.LoadAfaBuchungen(Pool, awg.Id).Values);
                        }
                        else if (betrachtung == BetrachtungBilanz.Steuerbilanz)
                        {
                            awg.RefreshAfaBuchungenSb(AfaLoader.LoadAfaBuchungenSB(Pool, awg.Id).Values);
                        }
                    }

                    i++;
                    msg = String.Format("Schreibe Wirtschaftsgut {0}-{1} ab", awg.Nummer, awg.Bezeichnung);
                    // Integer division: with 3 assets the step is 100/3 = 33, so progress runs 33,
                    // 66, 99 before the final 100; with more than 100 assets the step is 0 until
                    // the closing report.
                    prog = (100 / wgs.Count) * i;
                    pp(msg, prog);

                }
                pp("Abschreibungen generiert.....", 100);
            }
        }
        /// <summary>
        /// Returns the fully depreciated assets of account k at the period end for the given view;
        /// the incoming list comes back unchanged only for a view that is neither HB nor SB.
        /// </summary>
        private List<AfaWirtschaftsgut> GetAbgeschriebeneWgs(List<AfaWirtschaftsgut> wgs, BetrachtungBilanz betrachtung, AfaZeitraum zr, AfaWgKonto k)
        {
            if (betrachtung == BetrachtungBilanz.Handelsbilanz)
            {
                wgs = new List<AfaWirtschaftsgut>(k.GetAbgeschriebeneWgHandelsrecht(zr.Ende));
            }
            else if (betrachtung == BetrachtungBilanz.Steuerbilanz)
            {
                wgs = new List<AfaWirtschaftsgut>(k.GetAbgeschriebeneWgSteuerrecht(zr.Ende));
            }
            return wgs;
        }
        /// <summary>
        /// A lazy iterator that yields the disposals of the period with residual book value and
        /// without depreciation, taken from the law matching the view; any other view yields
        /// nothing.
        /// </summary>
        private IEnumerable<AfaWirtschaftsgut> GetWgsAbgangRbwKeineAfa(BetrachtungBilanz betrachtung, AfaZeitraum zr, AfaWgKonto k)
        {
            if (betrachtung == BetrachtungBilanz.Handelsbilanz)
            {
                foreach (var awg in k.GetWgsAbgangRbwKeineAfaHandelsrecht(zr.Beginn, zr.Ende))
                {
                    yield return awg;
                }
            }
            else if (betrachtung == BetrachtungBilanz.Steuerbilanz)
            {
                foreach (var awg in k.GetWgsAbgangRbwKeineAfaSteuerrecht(zr.Beginn, zr.Ende))
                {
                    yield return awg;
                }
            }
        }
        /// <summary>
        /// Yields, lazily, the period disposals whose residual book value was fully reclassified,
        /// for the HB or SB view; any other view yields nothing.
        /// </summary>
        private IEnumerable<AfaWirtschaftsgut> GetWgsAbgangRbwVollUmgebucht(BetrachtungBilanz betrachtung, AfaZeitraum zr, AfaWgKonto k)
        {
            if (betrachtung == BetrachtungBilanz.Handelsbilanz)
            {
                foreach (var awg in k.GetWgsAbgangRbwVollUmgebuchtHandelsrecht(zr.Beginn, zr.Ende))
                {
                    yield return awg;
                }
            }
            else if (betrachtung == BetrachtungBilanz.Steuerbilanz)
            {
                foreach (var awg in k.GetWgsAbgangRbwVollUmgebuchtSteuerrecht(zr.Beginn, zr.Ende))
                {
                    yield return awg;
                }
            }
        }
        /// <summary>
        /// Lazily yields the depreciated assets with an IAB-related cost reduction between the
        /// start and the end of the period.
        /// </summary>
        private IEnumerable<AfaWirtschaftsgut> GetAbgreschriebeneWgsMitAHKMinderungIAB(AfaZeitraum zr, AfaWgKonto k)
        {
            foreach (var awg in k.GetAbgeschriebeneWgsMitAHKMinderungIab(zr.Beginn, zr.Ende))
            {
                yield return awg;
            }
        }
        /// <summary>
        /// Yields the same set as the previous iterator, since it calls the same query with the
        /// same bounds.
        /// </summary>
        private IEnumerable<AfaWirtschaftsgut> GetBeginnAfaMitAHKMinderungIAB(AfaZeitraum zr, AfaWgKonto k)
        {
            foreach (var awg in k.GetAbgeschriebeneWgsMitAHKMinderungIab(zr.Beginn, zr.Ende))
            {
                yield return awg;
            }
        }
        /// <summary>
        /// Lazily yields the assets whose IAB was fully reversed as of the period end.
        /// </summary>
        private IEnumerable<AfaWirtschaftsgut> GetVollstaendigRueckgaengiggemachteIAB(AfaZeitraum zr, AfaWgKonto k)
        {
            foreach (var awg in k.GetVollstaendigRueckgaengiggemachteIab(zr.Ende))
            {
                yield return awg;
            }
        }
        /// <summary>
        /// Sums the IAB cost reductions booked before the period start. If the period start lies
        /// outside the acquisition period and the manual reduction amount is zero or smaller than
        /// IabHinzurechnungsbetrag, that sum is replaced by IabHinzurechnungsbetrag. Example:
        /// reductions of 500 before the start and 200 inside the period give 500; outside the
        /// acquisition period, with manual 0 and an addition amount of 1000, the result is 1000.
        /// </summary>
        private static Decimal GetGebuchterHinzurechnungsbetrag(AfaZeitraum zr, AfaWirtschaftsgut wgchild)
        {
            Decimal ret;
            ret = 0;
            foreach (var a in wgchild.AHKMinderungenIAB)
            {
                if (a.Buchungsdatum < zr.Beginn)
                {
                    ret += a.AHKAbzugsbetrag;
                }
            }
            // This check does not depend on any reduction, so it is made once after the sum.
            if (!AfaZeitraum.IsDatuminZeitraum(wgchild.Anschaffungszeitraum, zr.Beginn))
            {
                if ((wgchild.IABMinderungsbetragManuell == 0) ||
                    (wgchild.IABMinderungsbetragManuell < wgchild.IabHinzurechnungsbetrag))
                {
                    ret = wgchild.IabHinzurechnungsbetrag;
                }
            }
            return ret;
        }
        private IEnumerable<AfaWirtschaftsgut> GetWgsAbgangRbwLaterAfaBeginn(BetrachtungBilanz betrachtung, AfaZeitraum zr, AfaWgKonto k)
        {
            if (betrachtung == BetrachtungBilanz.Handelsbilanz)
            {
                foreach (var awg in k.GetWgsAbgangRbwBeginnAfaLaterHandelsrecht(zr.Beginn, zr.Ende))
                {
                    yield return awg;
                }
            }
            else if (betrachtung == BetrachtungBilanz.Steuerbilanz)
            {
                foreach (var awg in k.GetWgsAbgangRbwBeginnAfaLaterSteuerrecht(zr.Beginn, zr.Ende))
                {
                    yield return awg;
                }
            }
        }
        /// <summary>
        /// Fills in a missing cost centre or cost unit from the client's lookup tables, using the
        /// number stored on the asset, and writes the asset back, resetting Changed so the update
        /// is not seen again as a pending edit.
        /// </summary>
        private void CheckWgKostenstellenKostenTraeger(AfaMandant mandant, IEnumerable<AfaWirtschaftsgut> wgs)
        {
            foreach (AfaWirtschaftsgut awg in wgs)
            {
                if ((awg.Kostenstelle == null) && (awg.VbKostenstellenNr != 0))
                {
                    AfaKostenstelle k = null;
                    // The cost centre is stored only when the number is found; an unknown number
                    // leaves the asset untouched.
                    if (mandant.Kostenstellen.TryGetValue(awg.VbKostenstellenNr, out k))
                    {
                        awg.Kostenstelle = k;
                        GetManager<AfaWirtschaftsgutManager>().UpdateExisting(awg);
                        awg.Changed = false;
                    }
                }
                if ((awg.Kostentraeger == null) && (awg.VbKostentraegerNr != 0))
                {
                    AfaKostenstelle k = null;
                    if (mandant.Kostentraeger.TryGetValue(awg.VbKostentraegerNr, out k))
                    {
                        awg.Kostentraeger = k;
                    }
                    // For the cost unit the asset is written back whether or not the lookup
                    // matched.
                    GetManager<AfaWirtschaftsgutManager>().UpdateExisting(awg);
                    awg.Changed = false;
                }
            }
        }
        /// <summary>
        /// For each period disposal of asset wg with a positive residual book value, posts a
        /// tax-view reclassification between the asset account of k and the disposal counter
        /// account, reusing a matching booking from afaBuchungenBilanzBase when one exists. Without
        /// a tax key nothing is posted.
        /// </summary>
        private void BuchenMinderungRBWSb(AfaMandant mandant, AfaWgPositionCollection positionen, Steuerschluessel sts99, AfaZeitraum zr, AfaWgKonto k, AfaWirtschaftsgut wg, Dictionary<Int64, BuchungBilanz> afaBuchungenBilanzBase, List<BuchungBilanz> lstGespeicherteBuchungen, ProgressChangedDelegate SetProgress, CancelDelegate CancellationPending)
        {
            Sachkonto gk = null;
            if (sts99 == null)
            {
                return;
            }
            // Collects only those bookings that passed Berechnung and were new or changed; they
            // are handed over to lstGespeicherteBuchungen for each disposal.
            List<BuchungBilanz> lstZuLoeschendeAfaBuchungenBilanz = new List<BuchungBilanz>();
            AfaBuchungEStGManager managerSb = GetManager<AfaBuchungEStGManager>();
            BuchungBilanzManager managerNeu = GetManager<BuchungBilanzManager>();
            foreach (var afaSb in wg.GetMinderungsBuchungenRbwSb(Pool, zr.Beginn, zr.Ende))
            {
                if (afaSb.AbgangRestbuchwert <= 0)
                {
                    // Abgang  == 0 Kommt nicht bei Sonder AfA
                    // Abgang < 0 Kommt nicht bei Sonder AfA
                    continue;
                }

                // The counter account depends on the disposal, the account and the asset, and the
                // lookup receives the progress and cancel callbacks.
                gk = AfaBuchungBilanzFibuHelper.GetAbgangGegenkontoSb(Pool, afaSb, k, positionen, mandant, zr, wg, SetProgress, CancellationPending);
                if (gk == null)
                {
                    // A disposal with no counter account is skipped; the other disposals are
                    // still posted.
                    continue;//keine gegenkonto zugewiesen
                }
                List<BuchungBilanz> keep = null;
                BuchungBilanz b = null;
                // ReSharper disable once LoopCanBeConvertedToQuery
                foreach (var kvp in afaBuchungenBilanzBase)
                {
                    //wenn sollhaben = soll/haben nicht belangvoll
                    //wenn konten HB Konto = sb Konto belangvoll
                    if ((kvp.Value.Buchungscode == Buchungscodes.Umbuchung)
                        && ((kvp.Value.KontoId == gk.Id) || (kvp.Value.GKontoId == gk.Id)))
                    {
                        // A reclassification matches when both the counter account and the asset
                        // account appear on either side, because the debit/credit orientation is
                        // not taken into account.
                        if ((kvp.Value.KontoId == k.PgSachkonto.Id) || (kvp.Value.GKontoId == k.PgSachkonto.Id))
                        {
                            b = kvp.Value;
                            b.Belegdatum = zr.Ende;
                            b.Betrag = afaSb.AbgangRestbuchwert;
                            b.BetragTyp = BuchungswertKennzeichen.Soll;
                            b.Buchungscode = Buchungscodes.Umbuchung;
                            b.GKonto = gk;
                            b.Konto = k.PgSachkonto;
                            b.Mandant = mandant;
                            b.SbExport = (zr.BasisWirtschaftsjahr.AbschlussBilanz.Length != 2);
                            b.SollHaben = SollHabenKennzeichen.Haben;
                            b.Steuerschluessel = sts99;
                            b.Typ = (zr.BasisWirtschaftsjahr.AbschlussBilanz.Length == 1) ? zr.BasisWirtschaftsjahr.AbschlussBilanz[0] : BuchungBilanzTypen.Bilanz;
                            b.Ueberleitungsart = BuchungUeberleitungsarten.StSb;
                            b.Wirtschaftsjahr = zr.BasisWirtschaftsjahr;
                            b.Zusatztext = "Abgang RBW " + zr.Ende.ToString("dd.MM.yyyy");
                            if (managerNeu.Berechnung(b, zr.Ende) == BuchungBilanzManager.BerechnungResults.None)
                            {
                                if (b.Id == 0 || b.Changed)
                                {
                                    if (b.Id != 0 && b.Geloescht)
                                    {//primärschlüssel vorhanden ist wenn datensatz gelöscht setze geloescht auf false 
                                        b.Geloescht = false;
                                        managerNeu.Undelete(b.Id);
                                    }
                                    lstZuLoeschendeAfaBuchungenBilanz.Add(b);
                                }
                            }
                            if (keep == null)
                            {
                                keep = new List<BuchungBilanz>();
                            }
                            keep.Add(kvp.Value);
                            // Only the first match is taken, so keep never holds more than one
                            // booking.
                            break;
                        }
                    }
                }
                if (keep != null)
                {
                    foreach (var kp in keep)
                    {
                        // Removal happens after the loop because changing a Dictionary while
                        // enumerating it throws InvalidOperationException.
                        afaBuchungenBilanzBase.Remove(kp.Id);
                    }
                }
                // b is still null only when no existing reclassification matched, so a fresh
                // booking with the same field values is built.
                if (b == null)
                {
                    b = new BuchungBilanz();
                    b.Quelle = Buchungsquellen.Wirtschaftsgüter;
                    b.Belegdatum = zr.Ende;
                    b.Betrag = afaSb.AbgangRestbuchwert;
                    b.BetragTyp = BuchungswertKennzeichen.Soll;
                    b.Buchungscode = Buchungscodes.Umbuchung;
                    b.GKonto = gk;
                    b.Konto = k.PgSachkonto;
                    b.Mandant = mandant;
                    b.SbExport = (zr.BasisWirtschaftsjahr.AbschlussBilanz.Length != 2);
                    b.SollHaben = SollHabenKennzeichen.Haben;
                    b.Steuerschluessel = sts99;
                    b.Typ = (zr.BasisWirtschaftsjahr.AbschlussBilanz.Length == 1) ? zr.BasisWirtschaftsjahr.AbschlussBilanz[0] : BuchungBilanzTypen.Bilanz;
                    b.Ueberleitungsart = BuchungUeberleitungsarten.StSb;
                    b.Wirtschaftsjahr = zr.BasisWirtschaftsjahr;
                    b.Zusatztext = "Abgang RBW " + zr.Ende.ToString("dd.MM.yyyy");
                    if (managerNeu.Berechnung(b, zr.Ende) == BuchungBilanzManager.BerechnungResults.None)
                    {
                        if (b.Id == 0 || b.Changed)
                        {
                            if (b.Id != 0 && b.Geloescht)
                            {//primärschlüssel vorhanden ist wenn datensatz gelöscht setze geloescht auf false 
                                b.Geloescht = false;
                                managerNeu.Undelete(b.Id);
                            }
                            lstZuLoeschendeAfaBuchungenBilanz.Add(b);
                        }
                    }
                }
                // This save runs for every disposal that reached this point, including a booking
                // whose Berechnung reported a result; such a booking is just not added to the
                // returned list.
                managerNeu.SaveBuchungBilanz(new[] { b });
                // The disposal record itself is written back after its booking is saved.
                managerSb.UpdateExisting(afaSb);
                // The list is cleared after each disposal, so each collected booking is added once.
                lstGespeicherteBuchungen.AddRange(lstZuLoeschendeAfaBuchungenBilanz);
                lstZuLoeschendeAfaBuchungenBilanz.Clear();
            }
        }
    }
}
