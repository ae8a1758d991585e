/*
 * Handles commercial-balance depreciation postings when an asset's start of depreciation changes.
 * It saves and deletes the asset's dependent records. The handler looks up the accounting period
 * of the start month and picks direct or calculatory postings. It books missing monthly
 * depreciation through a shared BuchenExtern instance, reverses postings dated before the new
 * start and recalculates the rest as corrections; the instance is disposed at the end. The save
 * helpers share one pattern: a record with Id 0 is inserted, a changed record is updated and a
 * record flagged Geloescht is removed. Deleting an asset removes its dependent records and
 * postings before the asset itself and its list entry on the account card.
 */
using Vallalia.AuthLib;
using Vallalia.BusinessObjects;
using Vallalia.Common;
using Vallalia.Connector;
using Vallalia.DALC;
using Vallalia.Interop.Fibu;
using Vallalia.Kanzlei;
using Vallalia.Rechnungswesen;
using DrariRia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Vallalia.Anlag.Lib
{
    public partial class AfaPositionenManager : WgPositionManager
    {
        /// <summary>
        /// Identifiers held as public static Guid fields, each built once from its literal when the
        /// class is first initialised.
        /// </summary>
        public static Guid AnlageNGuid = new Guid("256B485C-7474-400c-9A97-CD18ACE85AF9");
        public static Guid AnlageVVGuid = new Guid("27A28773-70B7-4d6c-B051-C336A8F9B184");

        /// <summary>
        /// More fixed Guid identifiers, built the same way as the two above.
        /// </summary>
        public static Guid Steuerpflichtiger = new Guid("0F8E2DB3-24FF-48e3-B7F0-C1A6F5EB97CC");
        public static Guid Ehepartner = new Guid("99A37290-51BB-4d91-AAF6-86B688F7F17F");
        public static Guid AnlageG = new Guid("1C256BE4-2700-4312-B728-9A3654CD4500");
        public static Guid AnlageL = new Guid("92D16CC6-F445-42F7-8B69-79D055FE57C2");
        public static Guid AnlageS = new Guid("53CABAEC-6493-44F8-9CBB-F611A5EE963C");

        /// <summary>
        /// Kalk.AfA Konten aus AfA Einstellungen auslesen und als out Parameter übergeben.
        /// </summary>
        /// <param name="wg">Wirtschaftsgut</param>
        /// <param name="gkNr">Kalk.AfA Gegenkonto Anlagevermögen aus Einstellungen</param>
        /// <param name="kNr">Kalk.AfA Gegenkonto Aufwand aus Einstellungen</param>
        private static void SetKalkAfaKonten(AfaWirtschaftsgut wg, out ulong gkNr, out ulong kNr)
        {
            // The counter account gets KontoKalkAfA and the account gets KontoKalkAV.
            // HandleBeginnAfaChangedHb passes its own gkNr and konto here, so both replace the
            // card's account and the counter account it was called with.
            gkNr = wg.StammMandant.AfaAccessMandant.Mand.Anlagenbuchhaltung.KontoKalkAfA;
            kNr = wg.StammMandant.AfaAccessMandant.Mand.Anlagenbuchhaltung.KontoKalkAV;
        }

        /// <summary>
        /// Resolves both calculatory accounts as Sachkonto objects by the client's stored ids,
        /// rather than reading account numbers from the asset's settings.
        /// </summary>
        private static void SetKalkAfaKontenPg(AfaMandant mandant, out Sachkonto gkonto, out Sachkonto konto)
        {
            // The counter account is looked up by KZKalkulatorischeAfAId and the account by
            // KZGegenkontoAnlagevermoegenId.
            gkonto = mandant.Sachkonten.FindKontoById(mandant.KZKalkulatorischeAfAId);
            konto = mandant.Sachkonten.FindKontoById(mandant.KZGegenkontoAnlagevermoegenId);
        }

        /// <summary>
        /// Handler for modified corrections in period of beginning of depreciation
        /// </summary>
        /// <param name="positionen">AfaWg position-collection</param>
        /// <param name="wg">Wirtschaftsgut</param>
        /// <param name="k">Accountingcard</param>
        /// <param name="param">Call-Parameter</param>
        /// <param name="gkNr">Counter account</param>
        /// <param name="fehler">Error array</param>
        /// <param name="zrNr">Year count</param>
        /// <param name="betrag">Amount</param>
        /// <param name="gebucht">Is booked flag</param>
        private void HandleBeginnAfaChangedHb(AfaWgPositionCollection positionen, AfaWirtschaftsgut wg, AfaWgKonto k, ref string param, ulong gkNr, ref string[] fehler, ref int zrNr, ref double betrag, ref bool gebucht)
        {
            // Manager used to save posting numbers, soft-delete month postings and remove reversed
            // postings.
            AfaBuchungManager afaBm = GetManager<AfaBuchungManager>();

            // Copy of the asset's commercial-balance postings, filled once here; the final loop
            // walks this copy, not the live collection that booking below may extend.
            var changeCol = new AfaBuchungHbCollection(wg.StammMandant, wg);
            changeCol.AddRange(wg.BuchungHbCollection);
            // One BuchenExtern instance is created on demand by CreateBuchenInstanz, shared by
            // every posting sent in this call and disposed in the finally block.
            BuchenExtern instanz = null;
            short buchenExternPos = 1;
            // ziel becomes true when depreciation was moved earlier or an intra-year annual
            // posting exists; when true, the final loop skips recalculating postings on or after
            // the start.
            var ziel = false;
            // Defaults: direct posting on the account card's number; both may switch to
            // calculatory accounts below.
            var kontoart = AfaWgBuchungsart.AfAHandelsbilanzDirekt;
            var konto = (ulong) k.Kontonummer;
            int erfNr = 0;

            // The try/finally ensures the external booking instance is disposed even when a
            // posting error throws.
            try
            {

            // Smallest possible AfaDate 
            var afaDate = new DateTime(wg.BeginnAbschreibung.Year, wg.BeginnAbschreibung.Month, DateTime.DaysInMonth(wg.BeginnAbschreibung.Year, wg.BeginnAbschreibung.Month));

            // afaDate above is the last day of the start month; a start on the 15th of a 30-day
            // month gives the 30th. The period holding that day drives all lookups.
            var zeitraum = wg.StammMandant.ZeitraumCollection.GetZeitraumByDate(afaDate);

            if (zeitraum == null)
            {
                // Without a period nothing is booked, gebucht stays as the caller passed it and no
                // booking instance exists yet.
                return;
            }

            // First of all check if assignment has annual depreciation, posted to fixed asset or expense account
            var afaBuchungJahr = wg.BuchungHbCollection.FindJahresAbschreibungsbuchung(zeitraum.Ende, Buchungsarten.BE);

            // If no annual posting of origin BE ends the period, one of origin BA is tried next.
            if (afaBuchungJahr == null)
            {
                afaBuchungJahr = wg.BuchungHbCollection.FindJahresAbschreibungsbuchung(zeitraum.Ende, Buchungsarten.BA);
            }

            if (afaBuchungJahr == null)
            {
                // The last fallback is a dummy annual posting for the period end.
                afaBuchungJahr = wg.BuchungHbCollection.FindDummyJahresAbschreibungsbuchung(zeitraum.Ende);
            }

            // Has committed from beginning on midmonthwise GWG, than assign annual depreciation 
            if (wg.CheckIsGwgMonat(BetrachtungBilanz.Handelsbilanz) && afaBuchungJahr == null)
            {
                // For an asset depreciated month by month as a low-value item, an intra-year
                // annual posting of origin BE is taken from the period bounds when none was found.
                afaBuchungJahr = wg.UnterjaehreigeJahresAbschreibungHb(zeitraum.Beginn, zeitraum.Ende, Buchungsarten.BE);
            }

            // Monthly postings are created only when the annual posting has origin BE; otherwise
            // control goes straight to the loop over existing postings.
            if (afaBuchungJahr != null && afaBuchungJahr.Buchungsherkunft == Buchungsarten.BE)
            {
                // When accounting is directly, then may be accounting might be on Calculation account or Fixed asset account
                var afaBuchung = wg.FindBuchungHb(afaDate, afaDate, AfaWgBuchungsart.AfAHandelsbilanzDirekt);

                // Without a direct posting on afaDate, a calculatory one is tried. If found, that
                // kind and its accounts are used. If neither exists, the client setting
                // ExportToFibuArtDirekt is checked, then ExportToFibuArtKalk. If neither is set,
                // the direct default stays.
                if (afaBuchung == null)
                {
                    afaBuchung = wg.FindBuchungHb(afaDate, afaDate, AfaWgBuchungsart.AfAHandelsbilanzKalk);

                    if (afaBuchung != null)
                    {
                        kontoart = AfaWgBuchungsart.AfAHandelsbilanzKalk;
                        // Overwrites the gkNr parameter and the local konto with the calculatory
                        // accounts from the asset's settings.
                        SetKalkAfaKonten(wg, out gkNr, out konto);
                    }
                    else if (wg.StammMandant.WerteSpeicherCollection.GetWertByType(AfaWerteSpeicherWerteTyp.ExportToFibuArtDirekt).WertBool)
                    {
                        kontoart = AfaWgBuchungsart.AfAHandelsbilanzDirekt;
                    }
                    else if (wg.StammMandant.WerteSpeicherCollection.GetWertByType(AfaWerteSpeicherWerteTyp.ExportToFibuArtKalk).WertBool)
                    {
                        kontoart = AfaWgBuchungsart.AfAHandelsbilanzKalk;
                        SetKalkAfaKonten(wg, out gkNr, out konto);
                    }
                }

                // A month-wise low-value asset is checked month by month across the whole period;
                // any other asset is booked forward from the start month in the else branch.
                if (wg.CheckIsGwgMonat(BetrachtungBilanz.Handelsbilanz))
                {
                    // Midmonthwise GWG: check every month of the period
                    foreach (AfaMonat monat in zeitraum.AfaMonate)
                    {
                        // Search for an booking on this date
                        afaBuchung = wg.FindBuchungHb(monat.Ende, monat.Ende, AfaWgBuchungsart.AfAHandelsbilanzDirekt);

                        // The same direct, calculatory and setting order as above picks the
                        // posting kind for each month. A kind or account switched in one month is
                        // not reset before the next.
                        if (afaBuchung == null)
                        {
                            afaBuchung = wg.FindBuchungHb(monat.Ende, monat.Ende, AfaWgBuchungsart.AfAHandelsbilanzKalk);

                            if (afaBuchung != null)
                            {
                                kontoart = AfaWgBuchungsart.AfAHandelsbilanzKalk;
                                SetKalkAfaKonten(wg, out gkNr, out konto);
                            }
                            else if (wg.StammMandant.WerteSpeicherCollection.GetWertByType(AfaWerteSpeicherWerteTyp.ExportToFibuArtDirekt).WertBool)
                            {
                                kontoart = AfaWgBuchungsart.AfAHandelsbilanzDirekt;
                            }
                            else if (wg.StammMandant.WerteSpeicherCollection.GetWertByType(AfaWerteSpeicherWerteTyp.ExportToFibuArtKalk).WertBool)
                            {
                                kontoart = AfaWgBuchungsart.AfAHandelsbilanzKalk;
                                SetKalkAfaKonten(wg, out gkNr, out konto);
                            }
                        }

                        // A month that no longer needs depreciation keeps its posting but flags it
                        // Geloescht and saves it; nothing is sent to the ledger for it here.
                        if (afaBuchung != null && !wg.CheckIsAbzuschreibenHb(monat.Ende))
                        {
                            afaBuchung.Geloescht = true;
                            afaBm.UpdateExisting(afaBuchung);
                        }

                        // A month that must be depreciated but has no posting yet gets a new one;
                        // it is dated monat.Ende, the end of that month.
                        if (afaBuchung == null && wg.CheckIsAbzuschreibenHb(monat.Ende))
                        {
                            // ziel records whether an intra-year BE annual posting exists. It is
                            // stored on the new posting and, when true, also stops the correction
                            // step in the final loop.
                            ziel = wg.BuchungHbCollection.FindUnterJaehrigeJahresAbschreibungsbuchung(zeitraum.Beginn, zeitraum.Ende, Buchungsarten.BE, wg) != null;

                            // Request for one month's depreciation dated at the month end, in the
                            // period containing that date, as a commercial-balance posting of
                            // origin BE.
                            var buchung = new AfaAccessFibuBuchung
                            {
                                AfaWgBuchungsart = kontoart,
                                Datum = monat.Ende,
                                ZrNr = wg.StammMandant.ZeitraumCollection.GetZrNrByDate(monat.Ende),
                                BuchungHbSb = BetrachtungBilanz.Handelsbilanz,
                                BuchungsArt = Buchungsarten.BE,
                                BeginnAbschreibungVorverlegt = ziel
                            };

                            // The calculator records the posting on the asset; it is then read
                            // back by its date and kind to get the amount and booking date.
                            AfaCalculator.BuchenAbschreibung(Pool, wg.StammMandant, positionen, wg, buchung);

                            var abschreibung = wg.FindBuchungHb(buchung.Datum, buchung.Datum, kontoart);

                            // If the read-back finds nothing, no ledger posting is sent, but
                            // gebucht is still set below.
                            if (abschreibung != null)
                            {
                                if (wg.StammMandant.AfaAccessMandant.HasKostenstellen)
                                {
                                    // Builds space-separated key=value pairs. The amount uses
                                    // "0.00" in the current culture, so 125.5 gives
                                    // "betrag=125,50" under German settings. The date uses the
                                    // culture's short format while the text uses dd.MM.yyyy.
                                    // KeinSteuerbilanzWert is 1 when the current period is
                                    // IsBilmog. Cost centre and cost unit are added only when the
                                    // client has cost centres.
                                    param = "betrag=" + abschreibung.AfaLaufend.ToString("0.00") + " sh=H" + " sts=99 konto=" + konto + " gegenkonto=" + gkNr + " solmerex=" + wg.VbKostenstellenNr + " ktr=" + wg.VbKostentraegerNr + " datum=" + abschreibung.Buchungsdatum.ToShortDateString() + " text='" + "AfA " + abschreibung.Buchungsdatum.ToString("dd.MM.yyyy") + "'" + " KeinSteuerbilanzWert=" + (wg.StammMandant.AktuellerAfaZeitraum.IsBilmog ? 1 : 0) + " ";
                                }
                                else
                                {
                                    // Same parameter string without the cost centre and cost unit
                                    // keys.
                                    param = "betrag=" + abschreibung.AfaLaufend.ToString("0.00") + " sh=H" + " sts=99 konto=" + konto + " gegenkonto=" + gkNr + " datum=" + abschreibung.Buchungsdatum.ToShortDateString() + " text='" + "AfA " + abschreibung.Buchungsdatum.ToString("dd.MM.yyyy") + "'" + " KeinSteuerbilanzWert=" + (wg.StammMandant.AktuellerAfaZeitraum.IsBilmog ? 1 : 0) + " ";
                                }

                                // instanz, buchenExternPos and zrNr go by ref, so their state
                                // carries across every posting of this call. The period passed is
                                // the posting's own.
                                BuchenInstanzCreator.CreateBuchenInstanz(Pool, ref buchenExternPos, ref instanz, Buchungsarten.BE, abschreibung.ZeitraumNummer, ref zrNr, wg.StammMandant);

                                // A missing instance aborts with an exception; the finally block
                                // still runs.
                                if (instanz == null)
                                {
                                    throw new Exception("Es konnte keine Instanz von BuchenExtern erstellt werden");
                                }

                                // Buchen returns the entry number of the new posting and fills
                                // fehler; any non-null entry in fehler aborts the whole operation
                                // with an exception carrying the first non-null entry, so postings already
                                // sent earlier in this call stay in the ledger.
                                erfNr = instanz.Buchen(param, 90, ref fehler);
                                // An array holding only null entries counts as success; sFehler
                                // only detects whether any entry is non-null.
                                if (fehler.Length != 0)
                                {
                                    var sFehler = string.Empty;
                                    for (var i = 0; i < fehler.Length; i++)
                                    {
                                        if (fehler[i] != null)
                                        {
                                            sFehler = sFehler + fehler[i].ToString() + Environment.NewLine;
                                        }
                                    }
                                    if (!string.IsNullOrEmpty(sFehler))
                                    {
                                        throw new Exception(fehler.First(f => f != null).ToString());
                                    }
                                }

                                // A positive entry number is stored on the posting and saved; zero
                                // or less leaves the posting without one.
                                if (erfNr > 0)
                                {
                                    abschreibung.Erfassungsnummer = erfNr;

                                    afaBm.UpdateExisting(abschreibung);
                                }
                            }
                            // Set for every month that needed a posting, whether or not the
                            // read-back found one.
                            gebucht = true;
                        }
                    }
                }
                else
                {
                    // Depreciation begins earlier: book every month up to the first existing posting
                    while (afaBuchung == null && !wg.CheckIsVollabgangOderEntnahmeVorDatum(afaDate, BetrachtungBilanz.Handelsbilanz))
                    {
                        // Books from the start month forward until a month already has a direct or
                        // calculatory posting, or a full disposal or withdrawal happens before
                        // that date. With the start in March and the first existing posting in
                        // June, March, April and May are booked.
                        ziel = true;

                        // Always marked as moved earlier in this branch, unlike the month-wise
                        // branch which derives it.
                        var buchung = new AfaAccessFibuBuchung
                        {
                            AfaWgBuchungsart = kontoart,
                            Datum = afaDate,
                            ZrNr = wg.StammMandant.ZeitraumCollection.GetZrNrByDate(afaDate),
                            BuchungHbSb = BetrachtungBilanz.Handelsbilanz,
                            BuchungsArt = Buchungsarten.BE,
                            BeginnAbschreibungVorverlegt = true
                        };

                        // Recorded by the calculator, then read back by date and the posting kind
                        // chosen before the loop.
                        AfaCalculator.BuchenAbschreibung(Pool, wg.StammMandant, positionen, wg, buchung);

                        var abschreibung = wg.FindBuchungHb(buchung.Datum, buchung.Datum, kontoart);

                        if (abschreibung != null)
                        {
                            if (wg.StammMandant.AfaAccessMandant.HasKostenstellen)
                            {
                                // Parameter string built as in the month-wise branch, with cost
                                // centre and cost unit.
                                param = "betrag=" + abschreibung.AfaLaufend.ToString("0.00") + " sh=H" + " sts=99 konto=" + konto + " gegenkonto=" + gkNr + " solmerex=" + wg.VbKostenstellenNr + " ktr=" + wg.VbKostentraegerNr + " datum=" + abschreibung.Buchungsdatum.ToShortDateString() + " text='" + "AfA " + abschreibung.Buchungsdatum.ToString("dd.MM.yyyy") + "'" + " KeinSteuerbilanzWert=" + (wg.StammMandant.AktuellerAfaZeitraum.IsBilmog ? 1 : 0) + " ";
                            }
                            else
                            {
                                // Same parameter string without the cost centre and cost unit
                                // keys.
                                param = "betrag=" + abschreibung.AfaLaufend.ToString("0.00") + " sh=H" + " sts=99 konto=" + konto + " gegenkonto=" + gkNr + " datum=" + abschreibung.Buchungsdatum.ToShortDateString() + " text='" + "AfA " + abschreibung.Buchungsdatum.ToString("dd.MM.yyyy") + "'" + " KeinSteuerbilanzWert=" + (wg.StammMandant.AktuellerAfaZeitraum.IsBilmog ? 1 : 0) + " ";
                            }

                            // Reuses the shared instance state, passing the period of this
                            // posting.
                            BuchenInstanzCreator.CreateBuchenInstanz(Pool, ref buchenExternPos, ref instanz, Buchungsarten.BE, abschreibung.ZeitraumNummer, ref zrNr, wg.StammMandant);

                            if (instanz == null)
                            {
                                throw new Exception("Es konnte keine Instanz von BuchenExtern erstellt werden");
                            }

                            // Errors are handled as above: the first non-null entry in fehler is
                            // thrown.
                            erfNr = instanz.Buchen(param, 90, ref fehler);
                            if (fehler.Length != 0)
                            {
                                var sFehler = string.Empty;
                                for (var i = 0; i < fehler.Length; i++)
                                {
                                    if (fehler[i] != null)
                                    {
                                        sFehler = sFehler + fehler[i].ToString() + Environment.NewLine;
                                    }
                                }
                                if (!string.IsNullOrEmpty(sFehler))
                                {
                                    throw new Exception(fehler.First(f => f != null).ToString());
                                }
                            }

                            // Only a positive entry number is written back to the posting.
                            if (erfNr > 0)
                            {
                                abschreibung.Erfassungsnummer = erfNr;

                                afaBm.UpdateExisting(abschreibung);
                            }
                        }
                        gebucht = true;

                        // Moves one month on, then resets to the month's last day, because
                        // AddMonths keeps the day. The 30th of April becomes the 30th of May, then
                        // the 31st of May.
                        afaDate = afaDate.AddMonths(1);
                        afaDate = new DateTime(afaDate.Year, afaDate.Month, DateTime.DaysInMonth(afaDate.Year, afaDate.Month));

                        // The kind is not re-chosen inside the loop; it only ends when the next
                        // month has a posting of either kind.
                        afaBuchung = wg.FindBuchungHb(afaDate, afaDate, AfaWgBuchungsart.AfAHandelsbilanzDirekt) ?? wg.FindBuchungHb(afaDate, afaDate, AfaWgBuchungsart.AfAHandelsbilanzKalk);
                    }
                }
            }

            // Go through the existing posting changes
            foreach (var acHb in changeCol)
            {
                // we are looking for kalk.or direct depreciation postings
                if (acHb.AfaBuchungsart != AfaWgBuchungsart.AfAHandelsbilanzKalk && acHb.AfaBuchungsart != AfaWgBuchungsart.AfAHandelsbilanzDirekt)
                {
                    // Only direct and calculatory depreciation postings are reversed or
                    // recalculated; every other kind is skipped.
                    continue;
                }

                // Postings before the beginning of depreciation are reversed
                if (acHb.Buchungsdatum < wg.BeginnAbschreibung)
                {
                    // The booked amount is negated for the reversal: 200 becomes -200, -200
                    // becomes 200 and 0 stays 0. betrag is by ref, so the caller sees the value of
                    // the last reversal.
                    betrag = (double)acHb.AfaGebucht;

                    betrag = betrag > 0 ? -betrag : Math.Abs(betrag);

                    if (wg.StammMandant.AfaAccessMandant.HasKostenstellen)
                    {
                        // The reversal uses the card's account number, not the local konto, and
                        // whatever gkNr the earlier steps left. Its text begins "Storno:" followed
                        // by the asset name.
                        param = "betrag=" + betrag.ToString("0.00") + " sh=H" + " sts=99 konto=" + k.Kontonummer + " gegenkonto=" + gkNr + " solmerex=" + wg.VbKostenstellenNr + " ktr=" + wg.VbKostentraegerNr + " datum=" + acHb.Buchungsdatum.ToShortDateString() + " text='" + "Storno: " + wg.Bezeichnung + " AfA " + acHb.Buchungsdatum.ToString("dd.MM.yyyy") + "'" + " KeinSteuerbilanzWert=" + (wg.StammMandant.AktuellerAfaZeitraum.IsBilmog ? 1 : 0) + " ";
                    }
                    else
                    {
                        param = "betrag=" + betrag.ToString("0.00") + " sh=H" + " sts=99 konto=" + k.Kontonummer + " gegenkonto=" + gkNr + " datum=" + acHb.Buchungsdatum.ToShortDateString() + " text='" + "Storno: " + wg.Bezeichnung + " AfA " + acHb.Buchungsdatum.ToString("dd.MM.yyyy") + "'" + " KeinSteuerbilanzWert=" + (wg.StammMandant.AktuellerAfaZeitraum.IsBilmog ? 1 : 0) + " ";
                    }

                    // The instance is requested for the reversed posting's own period.
                    BuchenInstanzCreator.CreateBuchenInstanz(Pool, ref buchenExternPos, ref instanz, Buchungsarten.BE, acHb.ZeitraumNummer, ref zrNr, wg.StammMandant);

                    if (instanz == null)
                    {
                        throw new Exception("Es konnte keine Instanz von BuchenExtern erstellt werden");
                    }

                    // The returned entry number is not kept; errors throw before the posting
                    // record is removed.
                    instanz.Buchen(param, 90, ref fehler);
                    if (fehler.Length != 0)
                    {
                        var sFehler = string.Empty;
                        for (var i = 0; i < fehler.Length; i++)
                        {
                            if (fehler[i] != null)
                            {
                                sFehler = sFehler + fehler[i].ToString() + Environment.NewLine;
                            }
                        }
                        if (!string.IsNullOrEmpty(sFehler))
                        {
                            throw new Exception(fehler.First(f => f != null).ToString());
                        }
                    }

                    // Removed only after the ledger accepted the reversal without errors.
                    afaBm.RemoveExisting(acHb);

                    gebucht = true;
                }
                else if ((acHb.Buchungsdatum >= wg.BeginnAbschreibung) && (!ziel))
                {
                    // A posting on or after the start is recalculated as a correction only when
                    // nothing was moved earlier. It keeps its entry number, kind, origin and
                    // period.
                    var buchung = new AfaAccessFibuBuchung
                    {
                        Erfassungsnummer = acHb.Erfassungsnummer,
                        AfaWgBuchungsart = acHb.AfaBuchungsart,
                        BuchungsArt = acHb.Buchungsherkunft,
                        ZrNr = (uint)acHb.ZeitraumNummer,
                        IsKorrektur = true,
                        Datum = acHb.Buchungsdatum,
                        BuchungHbSb = BetrachtungBilanz.Handelsbilanz
                    };

                    // Correction goes through the calculator only; no ledger string is sent for it
                    // here.
                    AfaCalculator.BuchenAbschreibung(Pool, wg.StammMandant, positionen, wg, buchung);

                    gebucht = true;
                }
            }

            }
            finally
            {
                // Disposes the shared instance on every path, including early return and
                // exceptions.
                if (instanz != null)
                {
                    instanz.Dispose();
                }
            }
        }

        /// <summary>
        /// Saves one document link of an asset; progress and cancel delegates are not used.
        /// </summary>
        private void SaveDokument(AfaWirtschaftsgut wg, AfaWgDokument dok, ProgressChangedDelegate SetProgress, CancelDelegate CancellationPending)
        {

            // Documents tied to a balance posting are left untouched.
            if (dok.BuchungBilanzId > 0) return;

            // Only new or changed documents are written.
            if (dok.Changed || dok.Id == 0)
            {
                var dokManager = GetManager<DokumentManager>();
                var wgDokManager = GetManager<WgDokumentManager>();
                if (dok.Geloescht)
                {
                    // A document never saved needs no removal; for a saved one the link is removed
                    // before the document itself.
                    if (dok.Id != 0)
                    {
                        wgDokManager.RemoveExisting(dok);
                        dokManager.RemoveExisting(dok.Dokument);
                    }
                }
                else
                {
                    dok.Wirtschaftsgut = wg;
                    // On an asset transfer the document is matched by its Guid to an existing
                    // stored document and linked by id only, instead of creating a new one.
                    if (dok.Dokument != null && (wg.IsFirmenUebergabeWgTransfer || wg.WgTransfer))
                    {
                        var dokId = dokManager.GetDokumentId(dok.Dokument.DokumentGuid);
                        dok.Dokument = null;
                        dok.DokumentId = dokId;
                    }
                    else if (dok.Id == 0)
                    {
                        // A new link without transfer creates the document record from the file
                        // name, stamped with the current time.
                        dok.Dokument = dokManager.CreateDokument(dok.FullFileName, DateTime.Now, DokumentHerkunft.AfaAnlage);
                    }

                    // Insert for a new link, update otherwise.
                    if (dok.Id == 0)
                    {
                        wgDokManager.InsertNew(dok);
                    }
                    else
                    {
                        wgDokManager.UpdateExisting(dok);
                    }
                }
            }
        }

        /// <summary>
        /// A changed vehicle record is inserted when its Id is 0 and updated otherwise.
        /// </summary>
        private void SaveKfzDaten(AfaWirtschaftsgut wg, ProgressChangedDelegate setProgress, CancelDelegate cancellationPending)
        {
            if (wg.KfzDaten != null && wg.KfzDaten.Changed)
            {
                setProgress?.Invoke("Kfz-Daten werden gespeichert...", -3);

                var kfzDatenManager = GetManager<WgKfzDatenManager>();

                if (wg.KfzDaten.Id == 0)
                {
                    kfzDatenManager.InsertNew(wg.KfzDaten);
                }
                else
                {
                    kfzDatenManager.UpdateExisting(wg.KfzDaten);
                }
            }
            else if (wg.KfzDatenId == 0)
            {
                // An unchanged record with no stored id is dropped from the asset rather than
                // saved.
                wg.KfzDaten = null;
            }
        }

        /// <summary>
        /// The address is handled first, then the property record is inserted or updated; an
        /// unchanged record with no stored id is dropped.
        /// </summary>
        private void SaveGrundstuecksDaten(AfaWirtschaftsgut wg, ProgressChangedDelegate setProgress, CancelDelegate cancellationPending)
        {
            if (wg.GrStueckDaten != null && wg.GrStueckDaten.Changed)
            {
                setProgress?.Invoke("Grundstücksdaten werden gespeichert...", -3);
                var grStueckDatenManager = GetManager<WgGrStueckDatenManager>();

                if (wg.GrStueckDaten.Anschrift != null)
                {
                    // While the asset has a property address, a new or changed one is saved
                    // through the manager matching its runtime type. Any type other than a street
                    // address is cast to a post-box address.
                    if (wg.ExistsGrAdresse)
                    {
                        if (wg.GrStueckDaten.Anschrift.Id == 0 || wg.GrStueckDaten.Anschrift.Changed)
                        {
                            if (wg.GrStueckDaten.Anschrift is StrassenAnschrift)
                            {
                                var adMan = GetManager<StrassenAnschriftManager>();
                                if (wg.GrStueckDaten.Anschrift.Id == 0)
                                    adMan.InsertNew((StrassenAnschrift)wg.GrStueckDaten.Anschrift);
                                else
                                    adMan.UpdateExisting((StrassenAnschrift)wg.GrStueckDaten.Anschrift);
                            }
                            else
                            {
                                var pfAdMan = GetManager<PostfachAnschriftManager>();
                                if (wg.GrStueckDaten.Anschrift.Id == 0)
                                    pfAdMan.InsertNew((PostfachAnschrift)wg.GrStueckDaten.Anschrift);
                                else
                                    pfAdMan.UpdateExisting((PostfachAnschrift)wg.GrStueckDaten.Anschrift);
                            }
                        }
                    }
                    else if (wg.GrStueckDaten.Anschrift.Changed && !wg.ExistsGrAdresse)
                    {
                        // If the address is no longer present but its object changed, it is
                        // flagged deleted and removed through the manager of its type.
                        if (wg.GrStueckDaten.Anschrift is StrassenAnschrift)
                        {
                            var adMan = GetManager<StrassenAnschriftManager>();
                            wg.GrStueckDaten.Anschrift.Geloescht = true;
                            adMan.RemoveExisting((StrassenAnschrift)wg.GrStueckDaten.Anschrift);
                        }
                        else
                        {
                            var pfAdMan = GetManager<PostfachAnschriftManager>();
                            wg.GrStueckDaten.Anschrift.Geloescht = true;
                            pfAdMan.RemoveExisting((PostfachAnschrift)wg.GrStueckDaten.Anschrift);
                        }
                    }
                }

                // Saved after the address, whether or not an address exists.
                if (wg.GrStueckDaten.Id == 0)
                {
                    grStueckDatenManager.InsertNew(wg.GrStueckDaten);
                }
                else
                {
                    grStueckDatenManager.UpdateExisting(wg.GrStueckDaten);
                }
            }
            else if (wg.GrStueckDatenId == 0)
            {
                wg.GrStueckDaten = null;
            }
        }

        /// <summary>
        /// Same flow as the property data, with the building address always handled as a street
        /// address.
        /// </summary>
        private void SaveGebaeudeDaten(AfaWirtschaftsgut wg, ProgressChangedDelegate setProgress, CancelDelegate cancellationPending)
        {
            if (wg.GebDaten != null && wg.GebDaten.Changed)
            {
                setProgress?.Invoke("Gebäudedaten werden gespeichert...", -3);

                var grGebDatenManager = GetManager<WgGebDatenManager>();

                if (wg.GebDaten.Anschrift != null)
                {
                    if (wg.ExistsGebAdresse)
                    {
                        // A new address is inserted and a changed one is updated only while the
                        // asset has a building address.
                        if (wg.GebDaten.Anschrift.Id == 0 || wg.GebDaten.Anschrift.Changed)
                        {
                            var adMan = GetManager<StrassenAnschriftManager>();
                            if (wg.GebDaten.Anschrift.Id == 0)
                                adMan.InsertNew(wg.GebDaten.Anschrift);
                            else
                                adMan.UpdateExisting(wg.GebDaten.Anschrift);
                        }
                    }
                    else if (wg.GebDaten.Anschrift.Changed && !wg.ExistsGebAdresse)
                    {
                        // A changed address no longer present on the asset is flagged deleted and
                        // removed.
                        var adMan = GetManager<StrassenAnschriftManager>();
                        wg.GebDaten.Anschrift.Geloescht = true;
                        adMan.RemoveExisting(wg.GebDaten.Anschrift);
                    }
                }

                if (wg.GebDaten.Id == 0)
                {
                    grGebDatenManager.InsertNew(wg.GebDaten);
                }
                else
                {
                    grGebDatenManager.UpdateExisting(wg.GebDaten);
                }
            }
            else if (wg.GebDatenId == 0)
            {
                wg.GebDaten = null;
            }
        }

        /// <summary>
        /// Reports progress before the loop, so it is shown even when nothing changed.
        /// </summary>
        private void SaveFoerdermittel(AfaWirtschaftsgut wg, ProgressChangedDelegate setProgress, CancelDelegate cancellationPending)
        {
            setProgress?.Invoke("Fördermitteldaten werden gespeichert...", -3);
            foreach (AfaAfaWgFoerdermittel fm in wg.FoerdermittelCollection)
            {
                if (fm.Changed || fm.Id == 0)
                {
                    var fmManager = GetManager<AfaAfaWgFoerdermittelManager>();

                    // A deleted entry is removed only if it was stored; an unsaved deleted entry
                    // is skipped.
                    if (fm.Geloescht)
                    {
                        if (fm.Id != 0)
                        {
                            fmManager.RemoveExisting(fm);
                        }
                    }
                    else
                    {
                        if (fm.Id == 0)
                        {
                            // New entries are linked to the asset and its client before insertion;
                            // updates keep their existing links.
                            fm.Wirtschaftsgut = wg;
                            fm.Mandant = wg.StammMandant;
                            fmManager.InsertNew(fm);
                        }
                        else
                        {
                            fmManager.UpdateExisting(fm);
                        }
                    }
                }
            }
        }

        private void SaveWgFremdkapitalzinsen(AfaWirtschaftsgut wg, ProgressChangedDelegate setProgress, CancelDelegate cancellationPending)
        {
            var fkzManager = GetManager<AfaAfaWgFremdkapitalzinsenManager>();
            // Saving is left to the interest manager, which gets the asset's collection and both
            // delegates.
            fkzManager.SaveWgFremdkapitalzinsen(wg.WgFremdkapitalZinsenCol, setProgress, cancellationPending);
        }

        /// <summary>
        /// Does nothing for an unsaved asset. Otherwise it removes each dependent record by id when
        /// its id is non-zero. It then removes every commercial and tax balance posting and
        /// qualifying documents, then the asset and its list entry on the account card.
        /// </summary>
        private void DeleteWirtschaftsgut(AfaWgKonto k, AfaWirtschaftsgut wg, ProgressChangedDelegate SetProgress, CancelDelegate CancellationPending)
        {
            if (wg.Id != 0)
            {
                var wgManager = GetManager<WirtschaftsgutManager>();
                var gebDatenManager = GetManager<WgGebDatenManager>();
                var grStueckDatenManager = GetManager<WgGrStueckDatenManager>();
                var kfzDatenManager = GetManager<WgKfzDatenManager>();
                var foerdermittelDatenManager = GetManager<WgFoerdermittelDatenManager>();
                var dokManager = GetManager<DokumentManager>();
                var wgDokManager = GetManager<WgDokumentManager>();
                var hbManager = GetManager<AfaBuchungManager>();
                var sbManager = GetManager<AfaBuchungEStGManager>();
                var changesManager = GetManager<AfaWirtschaftsgutChangesManager>();
                var wgKontoManager = GetManager<WgKontoManager>();

                if (wg.GebDatenId != 0)
                {
                    gebDatenManager.RemoveExisting(wg.GebDatenId);
                }

                if (wg.GrStueckDatenId != 0)
                {
                    grStueckDatenManager.RemoveExisting(wg.GrStueckDatenId);
                }

                if (wg.KfzDatenId != 0)
                {
                    kfzDatenManager.RemoveExisting(wg.KfzDatenId);
                }


                if (wg.FoerdermittelDatenId != 0)
                {
                    foerdermittelDatenManager.RemoveExisting(wg.FoerdermittelDatenId);
                }

                foreach (var hb in wg.BuchungenHb)
                {
                    hbManager.RemoveExisting(hb);
                }

                foreach (var sb in wg.BuchungenSb)
                {
                    sbManager.RemoveExisting(sb);
                }

                foreach (var attachment in wg.Dokumente)
                {
                    var dok = attachment as AfaWgDokument;
                    // A document link is removed only if it is an AfaWgDokument marked changed, is
                    // stored and the asset is flagged deleted. Other attachments stay.
                    if ((dok != null && dok.Changed) || attachment.Id == 0)
                    {
                        if (wg.Geloescht && attachment.Id != 0)
                        {
                            wgDokManager.RemoveExisting(dok);
                        }
                    }
                }

                wgManager.RemoveExisting(wg);

                // The list entry is found through the card's reference-date assignment for this
                // asset, after the asset itself has been removed.
                wgKontoManager.RemoveWgListe(k.FindStichtagzuordnung(wg).Id);
            }
        }
    }
}
