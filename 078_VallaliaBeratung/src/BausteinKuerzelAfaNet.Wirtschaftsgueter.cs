/*
 * Selects the fixed assets, IAB entries and asset accounts that a report building block lists in
 * its AfA net view, and turns per-asset depreciation rows into formatted strings.
 * GetWirtschaftsgueter gathers candidate assets from income-tax areas or from accounts, with the
 * accounts chosen through GetWgKonten. It then filters them by cost center, bookings, IAB year,
 * period and a herkunft mode, and may fold low-value assets into one aggregate entry. GetIabXWg
 * applies a smaller set of IAB modes to IAB entries. Both methods resolve the block period for the
 * key date through GetZeitraeume. GetAfaNetValue gets its rows by raising an event on the block.
 */
using System;
using System.Collections.Generic;

using Vallalia.DALC.Lib;
using Vallalia.Systemdaten;
using Vallalia.BusinessObjects;
using Vallalia.Anlag.Lib;
using Vallalia.Beratung.CalcGlobals;
using Vallalia.Signatur;
using Vallalia.Bilanz;
using Vallalia.Bilanz.Data;
using Vallalia.Stamm;
using Vallalia.Beratung.Objects;
using Vallalia.Beratung.Filter;

namespace Vallalia.Beratung
{
    partial class BausteinKuerzelAfaNet : BausteinKuerzelBase
    {
        #region AfaNetWg
        /// <summary>
        /// Builds the candidate list first and filters it in one pass. The result keeps candidate
        /// order, which outside the income-tax mode is ascending account-number order. When
        /// zeitraum is null, every mode whose name starts with Zeitraum, and ZugewiesenAktuellesWJ,
        /// adds nothing, while the other modes compare against stichtag only. Child assets reach
        /// the mode switch only for WgMitIAB and AlleIabOhneWjHinzurechnung.
        /// </summary>
        private List<AfaWirtschaftsgut> GetWirtschaftsgueter(Baustein baustein, ArgumentNameCollection arguments, AfaWgPositionCollection posCollection, 
            KontenwertArt wertArt, AfaNetWgHerkunft herkunft, DateTime stichtag, BausteinFilterAfaNet filter)
        {
            List<AfaWirtschaftsgut> wirtschaftsgueter = new List<AfaWirtschaftsgut>();
            BausteinZeitraum zeitraum = null;
            List<AfaWirtschaftsgut> wgListe = new List<AfaWirtschaftsgut>();
            // Hold the first GWG and the first pool GWG met while filtering. Each one becomes the
            // single entry that stands for its group.
            AfaWirtschaftsgut verdichtungGwg = null;
            AfaWirtschaftsgut verdichtungGwgPool = null;
            // In income-tax mode, candidates come only from the EST areas whose position GUID
            // matches the filter, and account selection is not used.
            if (filter.FilterEnabled && filter.IsEinkommensteuer)
            {
                // The period here is the calendar year of stichtag, not a block period. Example:
                // stichtag 15 June 2024 gives 1 January to 31 December 2024.
                zeitraum = new BausteinZeitraum( new Zeitraum( 0, new DateTime( stichtag.Year, 1, 1 ), new DateTime( stichtag.Year, 12, 31 ) ) );
                foreach( AfaWgEstBereich estBereich in posCollection.AfaWgEstBereiche )
                {
                    if( estBereich.EStPosGuid == filter.EstPositionsGuid )
                    {
                        // Each matching area contributes its assets for the filter's tax type.
                        foreach( AfaWirtschaftsgut wg in estBereich.GetWirtschaftsgueter( filter.Steuerart ) )
                        {
                            wgListe.Add( wg );
                        }
                    }
                }
            }
            else
            {
                // GetZeitraumByDate may give no period for stichtag. The checks further down test
                // zeitraum for null before use.
                zeitraum = GetZeitraeume(baustein).GetZeitraumByDate(stichtag);
                // Keyed by account number, so the assets below are gathered in ascending account
                // order.
                SortedDictionary<int, AfaWgKonto> konten = new SortedDictionary<int,AfaWgKonto>();
                if( herkunft == AfaNetWgHerkunft.Selection )
                {          
                    // Selection mode takes only the accounts chosen by the block's account
                    // arguments. Passing wertArt == KontenwertArt.BilanzST tells GetWgKonten to
                    // look them up with the tax balance structure.
                    foreach( AfaWgKonto wgKto in this.GetWgKonten( baustein, arguments, posCollection, AfaNetKtoHerkunft.Selection, wertArt == KontenwertArt.BilanzST ) )
                    {
                        konten.Add( wgKto.Kontonummer, wgKto );
                    }
                }
                else
                {
                    // Every other herkunft starts from all accounts of the position collection.
                    // The first account with a given number is kept, and later duplicates are only
                    // traced.
                    foreach( AfaWgKonto wgKto in posCollection.Konten )
                    {
                        if(!konten.ContainsKey(wgKto.Kontonummer))
                            konten.Add( wgKto.Kontonummer, wgKto );
                        else
                            System.Diagnostics.Trace.WriteLine( "vallalia.anlag Baustein: Kontenauflistung, " + wgKto.Kontonummer + " bereits enthalten." );
                    }                               
                }

                foreach( AfaWgKonto wgKto in konten.Values )
                {
                    foreach( AfaWirtschaftsgut wg in wgKto.Wirtschaftsgueter )
                    {
                        // With the filter enabled, only assets whose number is in the filter's
                        // list pass. With it disabled, every asset of the accounts passes.
                        if( !filter.FilterEnabled || filter.Wirtschaftsgutnummern.Contains( wg.Nummer ) )
                        {
                            wgListe.Add( wg );
                        }
                    }
                }
            }

            // Only Bilanz reads the commercial balance side. BilanzST and every other value read
            // the tax side for the GWG, disposal and existence checks below.
            BetrachtungBilanz betrachtungBilanz = wertArt == KontenwertArt.Bilanz ? BetrachtungBilanz.Handelsbilanz : BetrachtungBilanz.Steuerbilanz;

            foreach (AfaWirtschaftsgut wg in wgListe)
            {
                int kostenstellenNummer = wg.Kostenstelle != null ? (int)wg.Kostenstelle.Nummer : wg.VbKostenstellenNr; // in einem VVB ist der Kostenstellenleaf nicht gemappt, daher die Kostenstellennummer ohne Kostenstellen-Objekt darstellen
                // A null or empty cost-center list on the block means no restriction. Otherwise
                // assets outside the listed numbers are skipped before any other check, including
                // aggregation.
                if (baustein.Kostenstellen != null &&
                    baustein.Kostenstellen.Count > 0)
                {
                    if (!baustein.Kostenstellen.Contains(kostenstellenNummer))
                        continue;
                }
                // imVermDat is the date every mode below compares. For a normal asset it is the
                // acquisition date without time of day.
                DateTime anschDat, imVermDat, imVermDatAfa;
                if (!wg.IsTemporaeresWg)
                {
                    anschDat = wg.Anschaffungsdatum.Date;
                    imVermDat = anschDat;
                }
                else
                {
                    // A temporary asset has no acquisition date, so it is dated at the last day of
                    // the period's end month in its IAB year, or at the end of its IAB year when
                    // there is no period. Example: an IAB year of 2024 with a
                    // period ending in February gives 29 February 2024.
                    imVermDat = zeitraum != null
                        ? new DateTime(wg.IABDatumJahr, zeitraum.Ende.Month, DateTime.DaysInMonth(wg.IABDatumJahr, zeitraum.Ende.Month))
                        : new DateTime(wg.IABDatumJahr, 12, 31);
                }
                // Computed for every asset from its IAB year and the period's end month, and
                // MinValue without a period. Only the ZeitraumMitIAB mode reads it. Example: IAB
                // year 2023 and a period ending in December give 31 December 2023.
                imVermDatAfa = zeitraum != null
                    ? new DateTime(wg.IABDatumJahr, zeitraum.Ende.Month, DateTime.DaysInMonth(wg.IABDatumJahr, zeitraum.Ende.Month))
                    : DateTime.MinValue;
                // Drops normal, non-parent assets that have no bookings on the chosen balance
                // side, or that are old stock without acquisition costs on that side. Parents and
                // temporary assets skip this test, and wertArt values other than Bilanz and
                // BilanzST never drop an asset here.
                if (!wg.IsTemporaeresWg)
                {
                    if (!wg.IsParent)
                    {
                        if (wertArt == KontenwertArt.Bilanz && (wg.BuchungenHbCount == 0 || wg.AltbestandOhneAhkHb))
                            continue;
                        if (wertArt == KontenwertArt.BilanzST && (wg.BuchungenSbCount == 0 || wg.AltbestandOhneAhkSb))
                            continue;
                    }
                }
                // VERDICHTUNG
                if (filter.VerdichteGwg && wg.CheckIsGwg(betrachtungBilanz))
                {
                    // The GWG test runs before the pool test, so with both enabled an asset that
                    // counts as both is folded into the GWG entry. The first such asset is itself
                    // flagged and renamed to Verdichtung, changing that object, and every later
                    // GWG is left out. Aggregated assets skip the period, IAB and herkunft checks
                    // below.
                    if (verdichtungGwg == null)
                    {
                        verdichtungGwg = wg;
                        verdichtungGwg.IsVerdichtetGwg = true;
                        verdichtungGwg.Bezeichnung = "Verdichtung";
                        wirtschaftsgueter.Add(verdichtungGwg);
                    }
                }
                else if (filter.VerdichteGwgPool && wg.CheckIsPoolGwg(betrachtungBilanz))
                {
                    // Pool aggregation works the same way with its own representative, so at most
                    // one pool entry and one GWG entry are added.
                    if (verdichtungGwgPool == null)
                    {
                        verdichtungGwgPool = wg;
                        verdichtungGwgPool.IsVerdichtetGwg = true;
                        verdichtungGwgPool.Bezeichnung = "Verdichtung";
                        wirtschaftsgueter.Add(verdichtungGwgPool);
                    }
                }
                else
                {
                    // IAB_HINZU_RUECK ist/nicht IAB
                    if (herkunft != AfaNetWgHerkunft.WgMitIAB &&
                        wg.HasParent &&
                        herkunft != AfaNetWgHerkunft.AlleIabOhneWjHinzurechnung) // wenn wg.HasParent = true, dann wird es sowieso angezeigt
                        continue;

                    // X-IAB assets are limited through their IAB collection by the filter's AfA
                    // period. All other assets are limited by the filter's IAB year, where zero or
                    // less means no limit. Example: IabGebildetFuer 2023 drops an asset whose IAB
                    // year is 2024.
                    if (wg.IsWgXiab) // X-Iab hat abweichenden Beginn (FID6655)
                    {
                        if (filter.IabGebildetFuerAfazeitraum != null && !wg.IabXwgCollection.ExistsAfaAfaWirtschaftsgutAfaIabGebildetInZeitraum(filter.IabGebildetFuerAfazeitraum))
                            continue;
                    }
                    else
                    {
                        if (filter.IabGebildetFuer > 0 && filter.IabGebildetFuer != wg.IABDatumJahr)
                            continue;
                    }

                    // Within a period, this drops assets fully disposed or withdrawn before its
                    // start, assets marked Freigestellt, and assets the balance side does not show
                    // as existing between its start and end. Without a period, both tests are
                    // skipped.
                    if (zeitraum != null && (wg.CheckIsVollabgangOderEntnahmeVorDatum(zeitraum.Beginn, betrachtungBilanz) || wg.IsFreigestellt))
                        continue;

                    if (zeitraum != null && !wg.IsExisting(zeitraum.Beginn, zeitraum.Ende, betrachtungBilanz))
                    {
                        continue;
                    }

                    // Each mode adds an asset at most once, except AlleMitFoerderung. An asset
                    // matching no condition, or a herkunft without a case, is not added.
                    switch (herkunft)
                    {
                        case AfaNetWgHerkunft.Alle:
                        case AfaNetWgHerkunft.Selection:
                            // Temporary assets are compared by year only, since their date comes
                            // from the period's end month; normal assets are compared by full
                            // date. Example: stichtag 30 June 2024 keeps a temporary asset dated
                            // 31 December 2024 but drops a normal asset acquired 1 July 2024.
                            if (
                                    (
                                    wg.IsTemporaeresWg    
                                        && imVermDat.Year <= stichtag.Year
                                    )
                                ||  (
                                    !wg.IsTemporaeresWg && 
                                        imVermDat.Date <= stichtag.Date
                                    ) 
                                )
                                wirtschaftsgueter.Add(wg);
                            break;
                        // Only normal assets without IAB acquired on or before stichtag pass;
                        // temporary assets never do.
                        case AfaNetWgHerkunft.WgOhneIAB:
                            if (!wg.IsTemporaeresWg && !wg.IAB && imVermDat.Date <= stichtag.Date)
                                wirtschaftsgueter.Add(wg);
                            break;
                        // Normal IAB assets are compared by their IAB date instead of the
                        // acquisition date. An asset acquired after stichtag still passes when its
                        // IAB date is on or before stichtag.
                        case AfaNetWgHerkunft.WgMitIAB:
                            if (
                                (
                                    wg.IsTemporaeresWg && imVermDat.Year <= stichtag.Year
                                )
                            || 
                                (
                                !wg.IsTemporaeresWg && wg.IAB && wg.IABDatum <= stichtag.Date
                                )
                            )
                                wirtschaftsgueter.Add(wg);
                            break;
                        // SbGleichHb and SbUngleichHb split the normal assets dated on or before
                        // stichtag by the SgGleichHb flag. Temporary assets pass neither mode.
                        case AfaNetWgHerkunft.SbGleichHb:
                            if (!wg.IsTemporaeresWg && wg.SgGleichHb && imVermDat.Date <= stichtag.Date)
                                wirtschaftsgueter.Add(wg);
                            break;
                        case AfaNetWgHerkunft.SbUngleichHb:
                            if (!wg.IsTemporaeresWg && !wg.SgGleichHb && imVermDat.Date <= stichtag.Date)
                                wirtschaftsgueter.Add(wg);
                            break;
                        // Period modes test imVermDat inclusively against the period. For a
                        // temporary asset, that date is the last day of the end month in its IAB
                        // year.
                        case AfaNetWgHerkunft.ZeitraumAlle:
                            if (zeitraum != null && zeitraum.Beginn.Date <= imVermDat && imVermDat <= zeitraum.Ende.Date)
                                wirtschaftsgueter.Add(wg);
                            break;
                        // ABT15997 Wg mit IAB behandeln wie ZeitraumAlle im Baustein Anlagenverzeichnis (DMS19039)
                        case AfaNetWgHerkunft.ZeitraumMitIAB:
                            // Passes the date test when either imVermDat or imVermDatAfa falls in
                            // the period. The asset is then added only if it is temporary, or if
                            // it is a normal IAB asset acquired after the period end. Example:
                            // period 2024, IAB year 2024, acquired 10 March 2025. imVermDat misses
                            // the period, imVermDatAfa is 31 December 2024 and hits it, and the
                            // late acquisition adds the asset.
                            if ((zeitraum != null && zeitraum.Beginn.Date <= imVermDat && imVermDat <= zeitraum.Ende.Date)
                            || (imVermDatAfa != DateTime.MinValue && zeitraum != null && zeitraum.Beginn.Date <= imVermDatAfa && imVermDatAfa <= zeitraum.Ende.Date))
                            {
                                if ((!wg.IsTemporaeresWg
                                    && ( (wg.IAB && zeitraum != null && wg.Anschaffungsdatum > zeitraum.Ende.Date)))
                                        || wg.IsTemporaeresWg)
                                wirtschaftsgueter.Add(wg);
                            }
                            break;
                        // Only normal, non-IAB assets acquired within the period pass.
                        case AfaNetWgHerkunft.ZeitraumOhneIAB:
                            if (zeitraum != null && zeitraum.Beginn.Date <= imVermDat && imVermDat <= zeitraum.Ende.Date)
                            {
                                if (!wg.IsTemporaeresWg
                                    && !wg.IAB)
                                wirtschaftsgueter.Add(wg);
                            }
                                break;
                        // An IAB asset counts by acquisition year and any other asset by date, so
                        // an IAB asset acquired later in stichtag's year still qualifies. The
                        // Sonder-AfA permission comes from the current AfA type of the tax side
                        // for BilanzST and of the commercial side otherwise. A missing AfA type
                        // excludes the asset.
                        case AfaNetWgHerkunft.WgSAfaErlaubt:
                            if (!wg.IsTemporaeresWg
                                && ( (wg.IAB && imVermDat.Year <= stichtag.Year)
                                    || imVermDat.Date <= stichtag.Date ))
                            {
                                if (wertArt == KontenwertArt.BilanzST)
                                {
                                    if (wg.AktuelleAfaArtSb != null && wg.AktuelleAfaArtSb.SonderAfaErlaubt)
                                        wirtschaftsgueter.Add(wg);
                                }
                                else
                                {
                                    if (wg.AktuelleAfaArtHb != null && wg.AktuelleAfaArtHb.SonderAfaErlaubt)
                                        wirtschaftsgueter.Add(wg);
                                }
                            }
                            break;
                        // Same Sonder-AfA test, limited to normal assets acquired within the
                        // period.
                        case AfaNetWgHerkunft.ZeitraumSAfaErlaubt:
                            if (!wg.IsTemporaeresWg
                                && zeitraum != null && zeitraum.Beginn.Date <= imVermDat && imVermDat <= zeitraum.Ende.Date)
                            {
                                if (wertArt == KontenwertArt.BilanzST)
                                {
                                    if (wg.AktuelleAfaArtSb != null && wg.AktuelleAfaArtSb.SonderAfaErlaubt)
                                        wirtschaftsgueter.Add(wg);
                                }
                                else
                                {
                                    if (wg.AktuelleAfaArtHb != null && wg.AktuelleAfaArtHb.SonderAfaErlaubt)
                                        wirtschaftsgueter.Add(wg);
                                }
                            }
                            break;
                        // A date on or before stichtag always lies in a year no later, so both
                        // branches reduce to the same date test. In effect, every normal asset
                        // acquired on or before stichtag passes, with or without IAB.
                        case AfaNetWgHerkunft.AlleOhneGebildeteIAB:
                            if (!wg.IsTemporaeresWg 
                                && ((wg.IAB && imVermDat.Year <= stichtag.Year) && imVermDat.Date <= stichtag.Date
                                || ((!wg.IAB && imVermDat.Date <= stichtag.Date))))
                                wirtschaftsgueter.Add(wg);
                            break;
                        // Every normal asset acquired within the period passes, with or without
                        // IAB.
                        case AfaNetWgHerkunft.ZeitraumAlleOhneGebildeteIAB:
                            if (!wg.IsTemporaeresWg 
                                && (zeitraum != null && zeitraum.Beginn.Date <= imVermDat && imVermDat <= zeitraum.Ende.Date))
                                wirtschaftsgueter.Add(wg);
                            break;
                        case AfaNetWgHerkunft.AlleIabOhneWjHinzurechnung:   // ignoriert Neuanschaffungen in diesem Wj
                            // An X-IAB asset acquired after the period end is added once if any of
                            // its IAB entries is fully reversed after the period end; an entry
                            // without a reversal date does not count. X-IAB assets never reach the
                            // general test below.
                            if (wg.IsWgXiab)
                            {
                                if (zeitraum != null && wg.Anschaffungsdatum > zeitraum.Ende)
                                {
                                    foreach( AfaAfaWirtschaftsgutAfaIab iab in wg.IabXwgCollection )
                                    {
                                        if( iab.DatumVollRgm != null && iab.DatumVollRgm.Value > zeitraum.Ende )
                                        {
                                            wirtschaftsgueter.Add( wg );
                                            break;
                                        }
                                    }
                                }
                                break;
                            }
                            // Other assets need IAB and a full-reversal year that is zero or after
                            // stichtag's year. Temporary ones are compared by year; normal ones
                            // pass only when acquired after stichtag. Example: with stichtag 31
                            // December 2024 and acquisition on 5 May 2025, reversal year 2025
                            // passes and 2024 does not.
                            if (wg.IAB &&
                                    (
                                        (
                                        wg.IsTemporaeresWg && imVermDat.Year <= stichtag.Year
                                            && (wg.IABJahrVollRGM == 0 || wg.IABJahrVollRGM > stichtag.Year)       // **ABT15208 '==0': Formerfassung von 2013 in 2012
                                        )
                                    ||
                                        (
                                        !wg.IsTemporaeresWg && imVermDat > stichtag && (wg.IABJahrVollRGM == 0 || wg.IABJahrVollRGM > stichtag.Year)
                                        )
                                    )
                                )
                                wirtschaftsgueter.Add(wg);
                            break;
                        case AfaNetWgHerkunft.ZeitraumAlleIabOhneWjHinzurechnung:   // ignoriert Neuanschaffungen in diesem Wj
                            // Only temporary assets whose derived date lies in the period pass.
                            // Example: a period ending December 2024 keeps IAB year 2024 (31
                            // December 2024) and drops IAB year 2023.
                            if (wg.IsTemporaeresWg
                                    && zeitraum != null && zeitraum.Beginn.Date <= imVermDat && imVermDat <= zeitraum.Ende.Date)
                                wirtschaftsgueter.Add(wg);
                            break;
                        case AfaNetWgHerkunft.ZeitraumNeu:
                            // Normal assets acquired in the period pass only if they also have a
                            // Zugang_AHK or Zugang_all booking within it.
                            if (!wg.IsTemporaeresWg
                                && (zeitraum != null && zeitraum.Beginn.Date <= wg.Anschaffungsdatum.Date && wg.Anschaffungsdatum.Date <= zeitraum.Ende.Date)
                                && (wg.CheckHasBuchung(zeitraum.Beginn, zeitraum.Ende, Vallalia.Rechnungswesen.AfaWgBuchungsart.Zugang_AHK)
                                    || wg.CheckHasBuchung( zeitraum.Beginn, zeitraum.Ende, Vallalia.Rechnungswesen.AfaWgBuchungsart.Zugang_all ) ) )
                                wirtschaftsgueter.Add(wg);
                            break;
                        case AfaNetWgHerkunft.ZeitraumVollabgang:
                            // Assets already dropped above as disposed or withdrawn before the
                            // period start never reach this test.
                            if (zeitraum != null && wg.IsAbgang(zeitraum.Beginn, zeitraum.Ende, betrachtungBilanz))
                                wirtschaftsgueter.Add(wg);
                            break;
                        case AfaNetWgHerkunft.AlleOhneTemporaere:
                            // Compares the acquisition year only, so a normal asset acquired in
                            // December of stichtag's year passes even when stichtag is in June.
                            if (!wg.IsTemporaeresWg
                                && wg.Anschaffungsdatum.Year <= stichtag.Year)
                                wirtschaftsgueter.Add(wg);
                            break;
                        case AfaNetWgHerkunft.ZugewiesenAktuellesWJ:
                            // The nested else belongs to the inner if, so both branches need a
                            // period and an acquisition date in it. A pool parent using
                            // PoolAnschaffung is not added itself. Instead, each of its IAB or
                            // X-IAB children acquired in the period is added.
                            if (zeitraum != null && zeitraum.Beginn.Date <= wg.Anschaffungsdatum.Date && wg.Anschaffungsdatum.Date <= zeitraum.Ende.Date)
                                if (wg.IAB || wg.IsWgXiab)
                                    wirtschaftsgueter.Add(wg);
                                else if (wg.IsParent && wg.GwgBerechnungsMethode == GwgPoolBerechnungsMethode.PoolAnschaffung) // Pool im aktuellen Wj mit X-IAB anzeigen wie überführen (FID6626)
                                {
                                    foreach (AfaWirtschaftsgut wgChild in wg.Wirtschaftsgueter)
                                    {
                                        if ((wgChild.IAB || wgChild.IsWgXiab) && zeitraum != null && zeitraum.Beginn.Date <= wgChild.Anschaffungsdatum.Date && wgChild.Anschaffungsdatum.Date <= zeitraum.Ende.Date)
                                            wirtschaftsgueter.Add(wgChild);
                                    }
                                }
                            break;
                        case AfaNetWgHerkunft.IabHinzuRueck:
                            // X-IAB assets always pass. Other assets need IAB plus either a full
                            // reversal or non-temporary status, so a temporary IAB asset passes
                            // only once it is fully reversed.
                            if (wg.IsWgXiab)
                            {
                                wirtschaftsgueter.Add(wg);
                                break;
                            }
                            if (wg.IAB && (wg.IsVollstaendigRgmIab || !wg.IsTemporaeresWg))
                                wirtschaftsgueter.Add(wg);
                            break;
                        case AfaNetWgHerkunft.AlleMitFoerderung:
                            // The asset is added once per entry in its grant collection. An asset
                            // without entries is dropped, and one with two entries appears twice.
                            // Acquisition is compared by year only.
                            if (wg.Anschaffungsdatum.Year <= stichtag.Year)
                            {
                                foreach (AfaAfaWgFoerdermittel foerdermittel in wg.FoerdermittelCollection)
                                {
                                    wirtschaftsgueter.Add(wg);
                                }
                            }
                            break;
                        default:
                            break;
                    }
                }
            }

            return wirtschaftsgueter;
        }

        /// <summary>
        /// Returns IAB entries rather than assets, in collection order, for the same herkunft
        /// values as GetWirtschaftsgueter. Only its IAB modes act, and any herkunft rejected by
        /// IsIabHerkunft yields an empty list.
        /// </summary>
        private List<AfaAfaWirtschaftsgutAfaIab> GetIabXWg(Baustein baustein, ArgumentNameCollection arguments, AfaWgPositionCollection posCollection, 
            KontenwertArt wertArt, AfaNetWgHerkunft herkunft, DateTime stichtag, BausteinFilterAfaNet filter)
        {
            List<AfaAfaWirtschaftsgutAfaIab> iabListe = new List<AfaAfaWirtschaftsgutAfaIab>();
            BausteinZeitraum zeitraum = null;
            List<AfaAfaWirtschaftsgutAfaIab> iabItemListe = new List<AfaAfaWirtschaftsgutAfaIab>();

            // In the income-tax filter mode zeitraum stays null, so the ZeitraumMitIAB case adds
            // nothing, and the AlleIabOhneWjHinzurechnung case skips fully reversed entries.
            if (!(filter.FilterEnabled && filter.IsEinkommensteuer))
            {
                zeitraum = GetZeitraeume( baustein ).GetZeitraumByDate( stichtag );
            }

            // With the filter enabled, only entries whose IabId is in the filter's list are kept.
            // With it disabled, all entries of the position collection are kept.
            foreach (AfaAfaWirtschaftsgutAfaIab iabWg in posCollection.IabCollection)
            {
                if (!filter.FilterEnabled || (filter.IabIds.Contains(iabWg.IabId)))
                {
                    iabItemListe.Add(iabWg);
                }
            }

            foreach (AfaAfaWirtschaftsgutAfaIab iabWg in iabItemListe)
            {
                // An entry passes the AfA period filter only when its formation period contains
                // the start date of the filter period.
                if (filter.IabGebildetFuerAfazeitraum != null && !AfaZeitraum.IsDatuminZeitraum(iabWg.AfaIab.GebildetInZeitraum, filter.IabGebildetFuerAfazeitraum.Beginn))
                    continue;

                // This check does not depend on the entry, and iabListe is still empty when the
                // first entry reaches it. So a non-IAB herkunft always returns an empty list.
                if (!IsIabHerkunft(herkunft))
                {
                    return iabListe;
                }

                switch (herkunft)
                {
                    case AfaNetWgHerkunft.ZeitraumMitIAB:// treat as ZeitraumAlle
                        // Keeps entries whose formation period ends within the block period. A
                        // listed entry with the same IabId and a non-null AfaIab blocks later
                        // ones, so each IabId appears once.
                        if (zeitraum != null && zeitraum.Beginn.Date <= iabWg.GebildetInZeitraumEnde && iabWg.GebildetInZeitraumEnde <= zeitraum.Ende.Date)
                            if (!iabListe.Exists(
                                    delegate(AfaAfaWirtschaftsgutAfaIab find)
                                    {
                                        return 
                                            find.AfaIab != null && find.IabId == iabWg.IabId;
                                    }
                                ))
                            iabListe.Add(iabWg);
                        break;
                    case AfaNetWgHerkunft.AlleIabOhneWjHinzurechnung:

                        // Keeps entries with no assigned asset that were formed before stichtag
                        // and are not fully reversed. Also keeps fully reversed entries whose
                        // reversal date lies after the period end; a null reversal date makes that
                        // second test false.
                        if (
                            (
                                    !iabWg.HasWirtschaftsgut && iabWg.AfaIab.GebildetInZeitraum.Beginn < stichtag && !iabWg.IsVollstRgm
                            )
                            || (iabWg.IsVollstRgm && zeitraum != null && iabWg.DatumVollRgm > zeitraum.Ende))
                            iabListe.Add(iabWg);
                        break;
                    case AfaNetWgHerkunft.IabHinzuRueck:
                        // Entries with a full or a partial reversal are kept. IAB modes without a
                        // case here add nothing.
                        if (iabWg.IsVollstRgm || iabWg.IsTeilwRgm)
                            iabListe.Add(iabWg);
                        break;
                }               
            }

           return iabListe;
        }

        /// <summary>
        /// Returns the accounts of the position collection that hold at least one asset, once per
        /// account number and in ascending number order. The first account with a number is kept;
        /// later ones are traced and ignored.
        /// </summary>
        private List<AfaWgKonto> GetWgKonten( Baustein baustein, ArgumentNameCollection arguments, AfaWgPositionCollection posCollection, AfaNetKtoHerkunft ktoHerkunft,
            bool? forSteuerbilanz ) // ABT17676
        {
            List<AfaWgKonto> modelKtoCollection = new List<AfaWgKonto>( );
            SortedDictionary<int, AfaWgKonto> ktoItemListe = new SortedDictionary<int, AfaWgKonto>( );
            foreach( AfaWgKonto wgKto in posCollection.Konten )
            {
                if( wgKto.CountWirtschaftsgueter > 0 )
                    if( !ktoItemListe.ContainsKey( wgKto.Kontonummer ) )// ABT17148: Kontensumme doppelt
                        ktoItemListe.Add( wgKto.Kontonummer, wgKto );
                    else
                        System.Diagnostics.Trace.WriteLine( "vallalia.anlag Baustein: Kontenauflistung, " + wgKto.Kontonummer + " bereits enthalten." );
            }

            List<BausteinKonto> internalCol = new List<BausteinKonto>( );

            // Only non-Alle modes read the block's account definition. Missing KontenFindung or
            // KontenDefinition arguments become empty strings, and forSteuerbilanz is handed to
            // GetStdBilanzGliederung for the structure used in the lookup.
            if( ktoHerkunft != AfaNetKtoHerkunft.Alle )
            {
                string kontenFindung = arguments[ ArgumentenNamen.KontenFindung ] != null ? arguments[ ArgumentenNamen.KontenFindung ].Text : string.Empty;
                string kontenDefinition = arguments[ ArgumentenNamen.KontenDefinition ] != null ? arguments[ ArgumentenNamen.KontenDefinition ].Text : string.Empty;
                int stdBilanzGliederung = baustein.GetStdBilanzGliederung( baustein.BausteinAdresse, Typ, forSteuerbilanz ); // ABT17148

                internalCol = Baustein.GetKonten( baustein, baustein.BausteinAdresse, kontenFindung, kontenDefinition, stdBilanzGliederung );
            }

            foreach( AfaWgKonto wgKto in ktoItemListe.Values )
            {
                switch( ktoHerkunft )
                {
                    case AfaNetKtoHerkunft.Alle:
                        modelKtoCollection.Add( wgKto );
                        break;
                    case AfaNetKtoHerkunft.Selection:
                        // Matches the account number as text, so account 4711 is kept when the
                        // block lists AKNr 4711 but not 04711. Any other ktoHerkunft adds no
                        // account.
                        if( internalCol.Exists( delegate( BausteinKonto find ) { return find.AKNr == wgKto.Kontonummer.ToString(); } ) )
                            modelKtoCollection.Add( wgKto );
                        break;
                    default:
                        break;
                }
            }

            return modelKtoCollection;
        }

        /// <summary>
        /// Raises the block's NeedAfaNetWg event, then reads e.WgAbschreibungen after the call
        /// returns. Produces one string per row, in row order, for the value chosen by the Nummer
        /// argument.
        /// </summary>
        private List<string> GetAfaNetValue(Baustein baustein, ArgumentNameCollection arguments)
        {
            List<string> koValues = new List<string>();

            NeedAfaNetWgEventArgs e = new NeedAfaNetWgEventArgs();
            baustein.OnNeedAfaNetWg(e);

            // A missing Nummer argument gives zero, which is cast to AfaNetWerte like any other
            // number. A value without a case falls to the default branch.
            AfaNetWerte whatValue = (AfaNetWerte)(arguments[ArgumentenNamen.Nummer] != null ? arguments[ArgumentenNamen.Nummer].Zahl : decimal.Zero);
            switch (whatValue)
            {
                case AfaNetWerte.AfaLfd:
                    foreach (BerichtWgAbschreibungData data in e.WgAbschreibungen)
                        koValues.Add(Baustein.FormattedValue(arguments, data.AfaLfd));
                    break;
                case AfaNetWerte.BuchwertBeginnWj:
                    foreach (BerichtWgAbschreibungData data in e.WgAbschreibungen)
                        koValues.Add(Baustein.FormattedValue(arguments, data.BuchwertBeginnWj));
                    break;
                case AfaNetWerte.BuchwertEndeWj:
                    foreach (BerichtWgAbschreibungData data in e.WgAbschreibungen)
                        koValues.Add(Baustein.FormattedValue(arguments, data.BuchwertEndeWj));
                    break;
                case AfaNetWerte.WgAnschaffungsdatum:
                    foreach (BerichtWgAbschreibungData data in e.WgAbschreibungen)
                        koValues.Add(Baustein.FormattedValue(arguments, data.WgAnschaffungsdatum));
                    break;
                case AfaNetWerte.WgBezeichnung:
                    // The description is added as it stands, while every other value goes through
                    // Baustein.FormattedValue with the block's arguments.
                    foreach (BerichtWgAbschreibungData data in e.WgAbschreibungen)
                        koValues.Add(data.WgBezeichnung);
                    break;
                case AfaNetWerte.AHK:
                    foreach (BerichtWgAbschreibungData data in e.WgAbschreibungen)
                        koValues.Add(Baustein.FormattedValue(arguments, data.AHK));
                    break;
                default:
                    // hier wird leerer String als ignorierender Platzhalter verwendet
                    koValues.Add(string.Empty);
                    break;
            }

            return koValues;
        }
        #endregion
    }
}
