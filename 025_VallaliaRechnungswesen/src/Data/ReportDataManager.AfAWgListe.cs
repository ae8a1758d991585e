/*
 * Builds the rows of a fixed-asset depreciation list for a report. GetWirtschaftsgueter takes each
 * asset and its group sum helper from GetWirtschaftsgueterAnalyzeSumHelper. It then drops assets
 * by balance type, low-value (GWG) compaction, IAB, text search, cost centre, cost unit and the
 * chosen asset source, and keeps each accepted asset once through a dictionary.
 * SortWirtschaftsgueter orders the list by group key, asset number and client number. Assign
 * writes the list into a ReportTable, adding group sums whenever the sum helper changes, a grand
 * total, remark rows and table splits. All three read the shared settingsAfA, reportAfA and
 * TableList state.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Vallalia.Rechnungswesen.Data
{
    public partial class ReportDataManager : IDisposable, Vallalia.ComponentModel.INotifyStatusChanged
    {
        /// <summary>
        /// AfA-Wirtschaftsgüter Werte
        /// </summary>
        public sealed partial class AfAWgListe : ExtendedDataManager
        {
            /// <summary>
            /// Returns the assets to list, each paired with its group's sum helper. Compacted GWG
            /// entries come first, followed by the entries that passed every filter. If no balance
            /// view can be derived for the fiscal year, the result is empty. Each asset is tested
            /// against the time ranges in turn and is kept for the first range under which the
            /// selected source accepts it.
            /// </summary>
            private List<KeyValuePair<Vallalia.Anlag.Lib.AfaWirtschaftsgut, SumHelper>> GetWirtschaftsgueter(DrariRia.Mandant mandant, Vallalia.Anlag.Lib.AfaWgPositionCollection posCollection)
            {
                // Both are filled by the analyzer. Only the keys of timeRangeList are used below,
                // as the periods an asset is checked against.
                List<KeyValuePair<Vallalia.Anlag.Lib.AfaWirtschaftsgut, SumHelper>> wirtschaftsgueter;
                Dictionary<TimeRange, object> timeRangeList;
                GetWirtschaftsgueterAnalyzeSumHelper(mandant, posCollection, out wirtschaftsgueter, out timeRangeList);

                // result receives the compacted entries as they are found and all of tmpResult at
                // the end. Because tmpResult is keyed by asset, each accepted asset appears once
                // and the time range loop can stop early.
                List<KeyValuePair<Vallalia.Anlag.Lib.AfaWirtschaftsgut, SumHelper>> result = new List<KeyValuePair<Vallalia.Anlag.Lib.AfaWirtschaftsgut, SumHelper>>();
                Dictionary<Vallalia.Anlag.Lib.AfaWirtschaftsgut, SumHelper> tmpResult = new Dictionary<Vallalia.Anlag.Lib.AfaWirtschaftsgut, SumHelper>();
                // The first asset matched as a GWG, or as a pool GWG, becomes the single
                // representative row for all of its kind; later matches of that kind are not
                // added.
                Vallalia.Anlag.Lib.AfaWirtschaftsgut verdichtetGwgWirtschaftsgut = null;
                Vallalia.Anlag.Lib.AfaWirtschaftsgut verdichtetGwgPoolGwgWirtschaftsgut = null;

                // The balance view derived from fiscal year and value origin drives the GWG checks
                // and the existence and disposal tests below. A null value means no asset is
                // added.
                Vallalia.Anlag.Lib.BetrachtungBilanz? betrachtung = ReportDataManager.GetAfaBetrachtung(TableList.Wirtschaftsjahr, settingsAfA.WertHerkunft);

                // Entries are processed in the analyzer's order, which decides which GWG becomes
                // the compacted representative.
                foreach (KeyValuePair<Vallalia.Anlag.Lib.AfaWirtschaftsgut, SumHelper> kvp in wirtschaftsgueter)
                {
                    if (betrachtung != null)
                    {
                        Vallalia.Anlag.Lib.AfaWirtschaftsgut wg = kvp.Key;
                        SumHelper sumHelper = kvp.Value;

                        // Temporary assets and parent assets bypass these checks. For other
                        // assets, a tax balance listing drops those with no HB bookings or flagged
                        // as old stock without HB acquisition costs. A special tax balance listing
                        // does the same with the SB counterparts.
                        if (!wg.IsTemporaeresWg && !wg.IsParent)
                        {
                            if (settingsAfA.WertHerkunft == Vallalia.BuchungBilanzTypen.Steuerbilanz)
                            {
                                if (wg.BuchungenHbCount == 0)
                                    continue;
                                else if (wg.AltbestandOhneAhkHb)
                                    continue;
                            }
                            else if (settingsAfA.WertHerkunft == Vallalia.BuchungBilanzTypen.Steuersonderbilanz
                                && (wg.BuchungenSbCount == 0 || wg.AltbestandOhneAhkSb))
                                continue;
                        }

                        // The compaction tests run before the IAB, search and cost filters, so
                        // compacted GWGs are not subject to those filters. The representative's
                        // sum helper stands for the whole compacted row.
                        if (settingsAfA.ListeWg.VerdichtetGWG && wg.CheckIsGwg(betrachtung.Value))
                        {
                            if (verdichtetGwgWirtschaftsgut == null)
                            {
                                // The asset object itself is flagged and renamed, so the change is
                                // visible wherever this instance is used. Assign leaves the number
                                // column blank for it.
                                verdichtetGwgWirtschaftsgut = wg;
                                verdichtetGwgWirtschaftsgut.IsVerdichtetGwg = true;
                                verdichtetGwgWirtschaftsgut.Bezeichnung = "Verdichtung";
                                result.Add(new KeyValuePair<Vallalia.Anlag.Lib.AfaWirtschaftsgut, SumHelper>(verdichtetGwgWirtschaftsgut, sumHelper));
                            }
                        }
                        else if (settingsAfA.ListeWg.VerdichtetGWGPool && wg.CheckIsPoolGwg(betrachtung.Value))
                        {
                            if (verdichtetGwgPoolGwgWirtschaftsgut == null)
                            {
                                verdichtetGwgPoolGwgWirtschaftsgut = wg;
                                verdichtetGwgPoolGwgWirtschaftsgut.IsVerdichtetGwg = true;
                                verdichtetGwgPoolGwgWirtschaftsgut.Bezeichnung = "Verdichtung";
                                result.Add(new KeyValuePair<Vallalia.Anlag.Lib.AfaWirtschaftsgut, SumHelper>(verdichtetGwgPoolGwgWirtschaftsgut, sumHelper));
                            }
                        }
                        else if (reportAfA.WgSource == Vallalia.Rechnungswesen.Design.ReportAfAWgSources.WgMitIAB ||
                                 !wg.HasParent || reportAfA.WgSource == Vallalia.Rechnungswesen.Design.ReportAfAWgSources.AlleIabOhneWjHinzurechnung)
                        {
                            // With an IAB evaluation and a positive target year, only assets whose
                            // IAB year equals that year remain. A zero or negative year disables
                            // this filter.
                            if (!reportAfA.IabAuswertung || settingsAfA.ListeWg.IabGebildetFuer <= 0 || wg.IABDatumJahr == settingsAfA.ListeWg.IabGebildetFuer)
                            {
                                // Both text filters are skipped when their search text is empty. A
                                // null name or search name is matched as an empty string.
                                if (string.IsNullOrEmpty(settingsAfA.ListeWg.SearchInBezeichnung) ||
                                    ReweRegex.GetSearchRegex(settingsAfA.ListeWg.SearchInBezeichnung).IsMatch(wg.Bezeichnung ?? string.Empty))
                                {
                                    if (string.IsNullOrEmpty(settingsAfA.ListeWg.SearchInSuchname) ||
                                        ReweRegex.GetSearchRegex(settingsAfA.ListeWg.SearchInSuchname).IsMatch(wg.Suchname ?? string.Empty))
                                    {
                                        // An asset stays if its cost centre id is in the
                                        // configured range, or if its VB cost centre number is
                                        // positive and equals the number of a centre in the range.
                                        // A VB number of zero combined with a non-matching id
                                        // excludes it.
                                        if (!string.IsNullOrEmpty(settingsAfA.ListeWg.Kostenstelle))
                                        {
                                            // The range is looked up again for every asset that
                                            // reaches this point.
                                            Dictionary<long, Kostenstelle> kostenstellen = DataManager.GetFromBereichKostenstelle(TableList, settingsAfA.ListeWg.Kostenstelle);
                                            if (!kostenstellen.ContainsKey(wg.KostenstelleId) &&
                                                (wg.VbKostenstellenNr == 0 || (wg.VbKostenstellenNr > 0 && !(kostenstellen.Values.Any(x => x.Nummer == wg.VbKostenstellenNr))))
                                                )
                                                continue;
                                            // The numbers of the range are appended to TableList
                                            // for each asset that passes.
                                            TableList.KostenstellenNrs.AddRange(kostenstellen.Values.Select(x => x.Nummer));
                                        }

                                        // Same rule as for cost centres, with the cost unit range
                                        // looked up by client id.
                                        if (!string.IsNullOrEmpty(settingsAfA.ListeWg.Kostentraeger))
                                        {
                                            Dictionary<long, Kostenstelle> kostentraeger = DataManager.GetFromBereichKostentraeger(mandant.Id, settingsAfA.ListeWg.Kostentraeger);
                                            if (!kostentraeger.ContainsKey(wg.KostentraegerId) &&
                                                (wg.VbKostentraegerNr == 0 || (wg.VbKostentraegerNr > 0 && !(kostentraeger.Values.Any(x => x.Nummer == wg.VbKostentraegerNr))))
                                                )
                                                continue;
                                            TableList.KostentraegerNrs.AddRange(kostentraeger.Values.Select(x => x.Nummer));
                                        }

                                        // Inside the switch, continue moves on to the next time
                                        // range. Once an asset has been added, the check at the
                                        // top of the next pass leaves the loop, so the first
                                        // matching range decides.
                                        foreach (TimeRange tr in timeRangeList.Keys)
                                        {
                                            // tmpResult.Add would throw on a repeated key, so an
                                            // asset accepted by an earlier range is not tested
                                            // again.
                                            if (tmpResult.ContainsKey(wg))
                                                break;

                                            // Only assets that are not fully disposed or withdrawn
                                            // before the range starts, not released, and existing
                                            // within the range are tested against the source.
                                            if (!wg.CheckIsVollabgangOderEntnahmeVorDatum(tr.Beginn, betrachtung.Value) && !wg.IsFreigestellt &&
                                                wg.IsExisting(tr.Beginn, tr.Ende, betrachtung.Value))
                                            {
                                                // Temporary assets get a synthetic acquisition date
                                                // in their IAB year, taking the month of the range
                                                // end. If the range ends on the last day of a month,
                                                // the day becomes that month's last day in the IAB
                                                // year. For example, a range ending on 28 February
                                                // maps to 29 February when the IAB year is a leap
                                                // year. Otherwise the day is copied unchanged.
                                                DateTime anschaffungsdatum = wg.Anschaffungsdatum.Date;
                                                if (wg.IsTemporaeresWg)
                                                {
                                                    if (tr.Ende.Day == DateTime.DaysInMonth(tr.Ende.Year, tr.Ende.Month))
                                                    {
                                                        anschaffungsdatum = new DateTime(wg.IABDatumJahr, tr.Ende.Month, DateTime.DaysInMonth(wg.IABDatumJahr, tr.Ende.Month));
                                                    }
                                                    else
                                                    {
                                                        anschaffungsdatum = new DateTime(wg.IABDatumJahr, tr.Ende.Month, tr.Ende.Day);
                                                    }
                                                }

                                                // Always the last day of the range end's month,
                                                // taken in the IAB year.
                                                DateTime iABDatum = new DateTime(wg.IABDatumJahr, tr.Ende.Month, DateTime.DaysInMonth(wg.IABDatumJahr, tr.Ende.Month));

                                                // Empty blocks mark accepted cases and the final
                                                // else rejects. A source not listed here adds
                                                // nothing.
                                                switch (reportAfA.WgSource)
                                                {
                                                    // All and Selection accept a temporary asset whose
                                                    // synthetic year is at most the reporting year, and
                                                    // a regular asset acquired on or before the
                                                    // reporting date.
                                                    case Vallalia.Rechnungswesen.Design.ReportAfAWgSources.Alle:
                                                    case Vallalia.Rechnungswesen.Design.ReportAfAWgSources.Selection:
                                                        if (wg.IsTemporaeresWg && anschaffungsdatum.Year <= TableList.Stichtag.Year)
                                                        { }
                                                        else if (!wg.IsTemporaeresWg && anschaffungsdatum.Date <= TableList.Stichtag.Date)
                                                        { }
                                                        else
                                                        {
                                                            continue;
                                                        }
                                                        // After the asset is added, continue moves to the
                                                        // next range, where the check above ends the loop.
                                                        tmpResult.Add(wg, sumHelper);
                                                        continue;
                                                    // Only regular assets without an IAB that were
                                                    // acquired by the reporting date.
                                                    case Vallalia.Rechnungswesen.Design.ReportAfAWgSources.WgOhneIAB:
                                                        if (!wg.IsTemporaeresWg && !wg.IAB &&
                                                            anschaffungsdatum.Date <= TableList.Stichtag.Date)
                                                        { }
                                                        else
                                                        {
                                                            continue;
                                                        }
                                                        tmpResult.Add(wg, sumHelper);
                                                        continue;
                                                    // Temporary assets are accepted by year, as for All.
                                                    // Regular assets need an IAB whose date is on or
                                                    // before the reporting date.
                                                    case Vallalia.Rechnungswesen.Design.ReportAfAWgSources.WgMitIAB:
                                                        if (wg.IsTemporaeresWg && anschaffungsdatum.Year <= TableList.Stichtag.Year)
                                                        { }
                                                        else if (!wg.IsTemporaeresWg && wg.IAB &&
                                                            wg.IABDatum <= TableList.Stichtag.Date)
                                                        { }
                                                        else
                                                        {
                                                            continue;
                                                        }
                                                        tmpResult.Add(wg, sumHelper);
                                                        continue;
                                                    // Regular assets with the SB-equals-HB flag set,
                                                    // acquired by the reporting date. SbUngleichHb below
                                                    // requires the flag to be clear.
                                                    case Vallalia.Rechnungswesen.Design.ReportAfAWgSources.SbGleichHb:
                                                        if (!wg.IsTemporaeresWg && wg.SgGleichHb &&
                                                            anschaffungsdatum.Date <= TableList.Stichtag.Date)
                                                        { }
                                                        else
                                                        {
                                                            continue;
                                                        }
                                                        tmpResult.Add(wg, sumHelper);
                                                        continue;
                                                    case Vallalia.Rechnungswesen.Design.ReportAfAWgSources.SbUngleichHb:
                                                        if (!wg.IsTemporaeresWg && !wg.SgGleichHb &&
                                                            anschaffungsdatum.Date <= TableList.Stichtag.Date)
                                                        { }
                                                        else
                                                        {
                                                            continue;
                                                        }
                                                        tmpResult.Add(wg, sumHelper);
                                                        continue;
                                                    // Accepts any asset whose acquisition date lies
                                                    // within the range, both ends included. Temporary
                                                    // assets are judged by their synthetic date.
                                                    case Vallalia.Rechnungswesen.Design.ReportAfAWgSources.ZeitraumAlle:
                                                        if (tr.Beginn.Date <= anschaffungsdatum && anschaffungsdatum <= tr.Ende.Date)
                                                        { }
                                                        else
                                                        {
                                                            continue;
                                                        }
                                                        tmpResult.Add(wg, sumHelper);
                                                        continue;
                                                    // Accepts when either the acquisition date or the
                                                    // IAB month-end date falls within the range.
                                                    case Vallalia.Rechnungswesen.Design.ReportAfAWgSources.ZeitraumMitIAB:
                                                        if (tr.Beginn.Date <= anschaffungsdatum && anschaffungsdatum <= tr.Ende.Date)
                                                        { }
                                                        else if (iABDatum != DateTime.MinValue && tr.Beginn.Date <= iABDatum && iABDatum <= tr.Ende.Date)
                                                        { }
                                                        else
                                                        {
                                                            continue;
                                                        }

                                                        // A regular asset must also have an IAB and an
                                                        // acquisition date after the range end. It therefore
                                                        // counts only while its IAB is formed but the asset
                                                        // is not yet acquired in that range. Temporary
                                                        // assets are added directly.
                                                        if (!wg.IsTemporaeresWg)
                                                        {
                                                            if (!wg.IAB)
                                                                continue;
                                                            else if (wg.Anschaffungsdatum <= tr.Ende.Date)
                                                                continue;
                                                        }
                                                        tmpResult.Add(wg, sumHelper);
                                                        continue;
                                                    // Regular assets without an IAB that were acquired
                                                    // within the range.
                                                    case Vallalia.Rechnungswesen.Design.ReportAfAWgSources.ZeitraumOhneIAB:
                                                        if (tr.Beginn.Date <= anschaffungsdatum &&
                                                            anschaffungsdatum <= tr.Ende.Date && !wg.IsTemporaeresWg && !wg.IAB)
                                                        { }
                                                        else
                                                        {
                                                            continue;
                                                        }
                                                        tmpResult.Add(wg, sumHelper);
                                                        continue;
                                                    // Regular assets with an IAB pass by acquisition
                                                    // year; others pass by acquisition date, both
                                                    // against the reporting date. Then the current
                                                    // depreciation type of the listed balance (SB for
                                                    // the special tax balance, HB otherwise) must exist
                                                    // and allow special depreciation.
                                                    case Vallalia.Rechnungswesen.Design.ReportAfAWgSources.WgSAfaErlaubt:
                                                        if (wg.IsTemporaeresWg)
                                                            continue;

                                                        if (wg.IAB && anschaffungsdatum.Year <= TableList.Stichtag.Year)
                                                        { }
                                                        else if (anschaffungsdatum.Date <= TableList.Stichtag.Date)
                                                        { }
                                                        else
                                                        {
                                                            continue;
                                                        }

                                                        // The balance view chosen for the listing decides
                                                        // which depreciation type is checked.
                                                        if (settingsAfA.WertHerkunft == Vallalia.BuchungBilanzTypen.Steuersonderbilanz)
                                                        {
                                                            if (wg.AktuelleAfaArtSb == null || !wg.AktuelleAfaArtSb.SonderAfaErlaubt)
                                                                continue;

                                                            tmpResult.Add(wg, sumHelper);
                                                        }
                                                        else
                                                        {
                                                            if (wg.AktuelleAfaArtHb == null || !wg.AktuelleAfaArtHb.SonderAfaErlaubt)
                                                                continue;

                                                            tmpResult.Add(wg, sumHelper);
                                                        }
                                                        continue;
                                                    // Same depreciation type test as WgSAfaErlaubt, but
                                                    // the acquisition date must lie inside the range.
                                                    case Vallalia.Rechnungswesen.Design.ReportAfAWgSources.ZeitraumSAfaErlaubt:
                                                        if (wg.IsTemporaeresWg)
                                                            continue;

                                                        if (tr.Beginn.Date <= anschaffungsdatum && anschaffungsdatum <= tr.Ende.Date)
                                                        { }
                                                        else
                                                        {
                                                            continue;
                                                        }

                                                        if (settingsAfA.WertHerkunft == Vallalia.BuchungBilanzTypen.Steuersonderbilanz)
                                                        {
                                                            if (wg.AktuelleAfaArtSb == null || !wg.AktuelleAfaArtSb.SonderAfaErlaubt)
                                                                continue;

                                                            tmpResult.Add(wg, sumHelper);
                                                        }
                                                        else
                                                        {
                                                            if (wg.AktuelleAfaArtHb == null || !wg.AktuelleAfaArtHb.SonderAfaErlaubt)
                                                                continue;

                                                            tmpResult.Add(wg, sumHelper);
                                                        }
                                                        continue;
                                                    // Both branches apply the same date test. Any
                                                    // regular asset acquired on or before the range end
                                                    // is therefore accepted, with or without an IAB.
                                                    case Vallalia.Rechnungswesen.Design.ReportAfAWgSources.AlleOhneGebildeteIAB:
                                                        if (wg.IsTemporaeresWg)
                                                        {
                                                            continue;
                                                        }
                                                        else if (wg.IAB && anschaffungsdatum <= tr.Ende.Date)
                                                        { }
                                                        else if (!wg.IAB && anschaffungsdatum <= tr.Ende.Date)
                                                        { }
                                                        else
                                                        {
                                                            continue;
                                                        }
                                                        tmpResult.Add(wg, sumHelper);
                                                        continue;
                                                    // Regular assets acquired within the range.
                                                    case Vallalia.Rechnungswesen.Design.ReportAfAWgSources.ZeitraumAlleOhneGebildeteIAB:
                                                        if (wg.IsTemporaeresWg)
                                                        {
                                                            continue;
                                                        }
                                                        else if (tr.Beginn.Date <= anschaffungsdatum && anschaffungsdatum <= tr.Ende.Date)
                                                        { }
                                                        else
                                                        {
                                                            continue;
                                                        }
                                                        tmpResult.Add(wg, sumHelper);
                                                        continue;
                                                    // Requires an IAB. A temporary asset passes when its
                                                    // synthetic year is at most the reporting year; a
                                                    // regular asset passes when it was acquired after
                                                    // the reporting date. In both cases the
                                                    // full-reversal year must be zero or later than the
                                                    // reporting year.
                                                    case Vallalia.Rechnungswesen.Design.ReportAfAWgSources.AlleIabOhneWjHinzurechnung:
                                                        if (!wg.IAB)
                                                            continue;
                                                        else if (wg.IsTemporaeresWg && anschaffungsdatum.Year <= TableList.Stichtag.Year && (wg.IABJahrVollRGM == 0 || wg.IABJahrVollRGM > TableList.Stichtag.Year))
                                                        { }
                                                        else if (!wg.IsTemporaeresWg && anschaffungsdatum > TableList.Stichtag && (wg.IABJahrVollRGM == 0 || (wg.IABJahrVollRGM != 0 && wg.IABJahrVollRGM > TableList.Stichtag.Year)))
                                                        { }
                                                        else
                                                        {
                                                            continue;
                                                        }
                                                        tmpResult.Add(wg, sumHelper);
                                                        continue;
                                                    // Only temporary assets whose synthetic date lies
                                                    // within the range.
                                                    case Vallalia.Rechnungswesen.Design.ReportAfAWgSources.ZeitraumAlleIabOhneWjHinzurechnung:
                                                        if (!wg.IsTemporaeresWg)
                                                            continue;
                                                        else if (tr.Beginn.Date <= anschaffungsdatum && anschaffungsdatum <= tr.Ende.Date)
                                                        { }
                                                        else
                                                        {
                                                            continue;
                                                        }
                                                        tmpResult.Add(wg, sumHelper);
                                                        continue;
                                                    // Regular assets acquired within the range that also
                                                    // carry an acquisition or addition booking within
                                                    // it.
                                                    case Vallalia.Rechnungswesen.Design.ReportAfAWgSources.ZeitraumNeu:
                                                        if (wg.IsTemporaeresWg)
                                                        {
                                                            continue;
                                                        }
                                                        if (tr.Beginn.Date <= wg.Anschaffungsdatum.Date && wg.Anschaffungsdatum.Date <= tr.Ende.Date && (wg.CheckHasBuchung(tr.Beginn, tr.Ende, Vallalia.Rechnungswesen.AfaWgBuchungsart.Anschaffung) || wg.CheckHasBuchung(tr.Beginn, tr.Ende, Vallalia.Rechnungswesen.AfaWgBuchungsart.Zugang /* guess: the current-year acquisition is an addition here */)))
                                                        {
                                                        }
                                                        else
                                                        {
                                                            continue;
                                                        }
                                                        tmpResult.Add(wg, sumHelper);
                                                        continue;
                                                    // Accepts assets that the library reports as
                                                    // disposed within the range for the balance view.
                                                    case Vallalia.Rechnungswesen.Design.ReportAfAWgSources.ZeitraumVollabgang:
                                                        if (!wg.IsAbgang(tr.Beginn, tr.Ende, betrachtung.Value))
                                                            continue;
                                                        tmpResult.Add(wg, sumHelper);
                                                        continue;
                                                    // Regular assets acquired in or before the reporting
                                                    // year, judged by the real acquisition date.
                                                    case Vallalia.Rechnungswesen.Design.ReportAfAWgSources.AlleOhneTemporaere:
                                                        if (wg.IsTemporaeresWg)
                                                            continue;
                                                        else if (wg.Anschaffungsdatum.Year <= TableList.Stichtag.Year)
                                                        { }
                                                        else
                                                            continue;
                                                        tmpResult.Add(wg, sumHelper);
                                                        continue;
                                                    // Applies to assets acquired within the range. An
                                                    // IAB asset is added itself. A pool parent using the
                                                    // pool method is not listed; instead each of its IAB
                                                    // children acquired in the range is added with the
                                                    // parent's sum helper. Other assets are dropped.
                                                    case Vallalia.Rechnungswesen.Design.ReportAfAWgSources.ZugewiesenAktuellesWJ:
                                                        if (tr.Beginn.Date <= wg.Anschaffungsdatum.Date && wg.Anschaffungsdatum.Date <= tr.Ende.Date)
                                                        { }
                                                        else
                                                        {
                                                            continue;
                                                        }
                                                        if (wg.IAB)
                                                        {
                                                            tmpResult.Add(wg, sumHelper);
                                                        }
                                                        else if (wg.IsParent && wg.GwgBerechnungsMethode == Vallalia.Anlag.Lib.GwgPoolBerechnungsMethode.Poolverfahren)
                                                        {
                                                            foreach (Vallalia.Anlag.Lib.AfaWirtschaftsgut childWg in wg.Wirtschaftsgueter)
                                                            {
                                                                if (childWg.IAB)
                                                                {
                                                                    if (tr.Beginn.Date <= childWg.Anschaffungsdatum.Date &&
                                                                        childWg.Anschaffungsdatum.Date <= tr.Ende.Date)
                                                                        tmpResult.Add(childWg, sumHelper);
                                                                }
                                                            }
                                                        }
                                                        continue;
                                                    // Requires an IAB, plus either a completely reversed
                                                    // IAB or a regular asset. A temporary asset whose
                                                    // reversal is incomplete is dropped.
                                                    case Vallalia.Rechnungswesen.Design.ReportAfAWgSources.IabHinzuRueck:
                                                        if (!wg.IAB || !(wg.IsVollstaendigRgmIab || !wg.IsTemporaeresWg))
                                                            continue;
                                                        tmpResult.Add(wg, sumHelper);
                                                        continue;
                                                    // Assets acquired by the reporting year that have at
                                                    // least one subsidy entry.
                                                    case Vallalia.Rechnungswesen.Design.ReportAfAWgSources.AlleMitFoerderung:
                                                        if (wg.Anschaffungsdatum.Year <= TableList.Stichtag.Year)
                                                        {
                                                            if (wg.FoerdermittelCollection.Count > 0)
                                                                tmpResult.Add(wg, sumHelper);
                                                        }
                                                        continue;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // Compacted entries stay ahead of the filtered ones here; the final order comes
                // from SortWirtschaftsgueter.
                result.AddRange(tmpResult);

                return result;
            }

            /// <summary>
            /// Sorts the list in place. Unless the grouping shows assets only, entries are ordered
            /// first by their group's comparer value, which brings entries sharing a group key next
            /// to each other, as Assign expects.
            /// </summary>
            private void SortWirtschaftsgueter(List<KeyValuePair<Vallalia.Anlag.Lib.AfaWirtschaftsgut, SumHelper>> wirtschaftsgueter)
            {
                // Caches one comparable per sum helper, so each comparer value is wrapped once
                // instead of on every comparison.
                Dictionary<SumHelper, TextNumberComparable> wgSumComparers = new Dictionary<SumHelper, TextNumberComparable>();

                wirtschaftsgueter.Sort((x, y) =>
                {
                    if (settingsAfA.ListeWg.Gruppierung != ReportSettingsAfA.WgListeGruppierung.NurWirtschaftsgueter)
                    {
                        TextNumberComparable xComparer;
                        if (!wgSumComparers.TryGetValue(x.Value, out xComparer))
                            wgSumComparers.Add(x.Value, xComparer = new TextNumberComparable(x.Value.ComparerValue, true));

                        TextNumberComparable yComparer;
                        if (!wgSumComparers.TryGetValue(y.Value, out yComparer))
                            wgSumComparers.Add(y.Value, yComparer = new TextNumberComparable(y.Value.ComparerValue, true));

                        if (xComparer != null && yComparer == null)
                            return -1;
                        else if (xComparer == null && yComparer != null)
                            return 1;
                        else if (xComparer != null && yComparer != null)
                        {
                            int compResult1 = xComparer.CompareTo(yComparer);
                            if (compResult1 != 0)
                                return compResult1;
                        }
                    }

                    // Ties on the group key, or no grouping at all, fall back to asset number and
                    // then client number. Equal asset numbers from different clients therefore
                    // keep a defined order.
                    int compResult = x.Key.Nummer.CompareTo(y.Key.Nummer);
                    if (compResult != 0)
                        return compResult;

                    return x.Value.MandantNr.CompareTo(y.Value.MandantNr);
                });
            }

            /// <summary>
            /// Writes the sorted entries into the table. Values come from GetWgValue or, for
            /// number, name, calculation and fixed text columns, from the entry itself. Summable
            /// values accumulate both per group and in total. A group sum row is written each time
            /// the sum helper changes and after the last entry. A grand total follows when the ESt
            /// settings are invalid, and outer borders are drawn at the end. With runForColumnWidth
            /// set, auto sizing and table splitting inside the loop are skipped.
            /// </summary>
            private void Assign(ReportTable table, List<KeyValuePair<Vallalia.Anlag.Lib.AfaWirtschaftsgut, SumHelper>> wirtschaftsgueter, Dictionary<Vallalia.Rechnungswesen.Design.ReportColumn, Dictionary<Vallalia.Anlag.Lib.AfaWirtschaftsgut, AfaBerichtsbuchung>> columnValues, bool runForColumnWidth)
            {
                // sumValues holds the current group's totals and is cleared after each group sum.
                // totalSumValues runs over the whole list for the grand total.
                Dictionary<Vallalia.Rechnungswesen.Design.ReportColumn, decimal> sumValues = new Dictionary<Vallalia.Rechnungswesen.Design.ReportColumn, decimal>();
                Dictionary<Vallalia.Rechnungswesen.Design.ReportColumn, decimal> totalSumValues = new Dictionary<Vallalia.Rechnungswesen.Design.ReportColumn, decimal>();
                // When grouped only by accounts or only by cost centres, no per-asset rows are
                // written. Values are still summed, so only the sum rows appear.
                bool showSumLine = settingsAfA.ListeWg.Gruppierung != ReportSettingsAfA.WgListeGruppierung.NurKonten && settingsAfA.ListeWg.Gruppierung != ReportSettingsAfA.WgListeGruppierung.NurKostenstellen;

                SumHelper lastSumHelper = null;
                foreach (KeyValuePair<Vallalia.Anlag.Lib.AfaWirtschaftsgut, SumHelper> kvp in wirtschaftsgueter)
                {
                    // A group's sum is written before the first entry of the next group, which
                    // requires entries of one group to be adjacent. For example, helpers A, A, B
                    // produce rows A1, A2, sum A, B1, and B's sum is written after the loop.
                    if (settingsAfA.ListeWg.Gruppierung != ReportSettingsAfA.WgListeGruppierung.NurWirtschaftsgueter)
                    {
                        if (lastSumHelper != null && lastSumHelper != kvp.Value)
                        {
                            AssignSum(table, sumValues, lastSumHelper, false, showSumLine, false, showSumLine);
                            sumValues.Clear();
                            if (!runForColumnWidth)
                            {
                                AutoSizeColumns();
                            }
                        }
                        lastSumHelper = kvp.Value;
                    }

                    // When the report may span several tables, the current table is checked
                    // against IsTableToLarge with three default row heights added. If it is too
                    // large, outer borders and a bottom line are drawn and a new table from
                    // CreateTable takes the following rows. Group totals carry over into the new
                    // table.
                    if (!DataManager.IfPossibleGenerateOneTable && !runForColumnWidth)
                    {
                        AutoSizeColumns();
                        if (IsTableToLarge(table, (int)DefaultRowHeight * 3))
                        {
                            ReportTableRow lastRow = table.Rows[table.Rows.Count - 1];
                            foreach (ReportTableRow row in table.Rows)
                            {
                                DesignBorderVertikal(row, table.Columns[0], true, false);
                                DesignBorderVertikal(row, table.Columns[table.Columns.Count - 1], false, true);
                            }
                            foreach (ReportTableColumn col in table.Columns)
                            {
                                DesignBorderVertikal(lastRow, col, false, false);
                                table.GetCell(lastRow, col).BorderBottom = 1;
                            }
                            table = CreateTable();
                        }
                    }

                    // Without sum lines, tableRow and every cell stay null, so values are computed
                    // and summed but not written.
                    ReportTableRow tableRow = null;
                    if (showSumLine)
                    {
                        tableRow = table.AddRow();
                    }
                    foreach (ReportTableColumn col in table.Columns)
                    {
                        ReportTableCell cell = null;
                        if (tableRow != null)
                            cell = table.GetCell(tableRow, col);

                        string value;
                        object columnValue;
                        // GetWgValue returns false for columns it does not handle; those fall
                        // through to the special column types below.
                        if (GetWgValue(kvp.Key, col.ReportColumn, TableList.InTEuro, columnValues, out value, out columnValue))
                        {
                            if (cell != null)
                                cell.Value = value;

                            // Sum columns add the displayed text parsed as a decimal. Text that
                            // fails to parse counts as zero, because TryParse leaves d at zero.
                            if (col.ReportColumn.Type.IsSumCol)
                            {
                                decimal d;
                                decimal.TryParse(value, out d);
                                if (!sumValues.ContainsKey(col.ReportColumn))
                                    sumValues.Add(col.ReportColumn, d);
                                else
                                    sumValues[col.ReportColumn] += d;

                                if (!totalSumValues.ContainsKey(col.ReportColumn))
                                    totalSumValues.Add(col.ReportColumn, d);
                                else
                                    totalSumValues[col.ReportColumn] += d;
                            }

                        }
                        else
                        {
                            // The compacted GWG row leaves its number blank.
                            if (col.ReportColumn.Type == Vallalia.Rechnungswesen.Design.ReportColumnType.Nummer2)
                            {
                                if (!kvp.Key.IsVerdichtetGwg && cell != null)
                                    cell.Value = kvp.Key.Nummer.ToString();
                            }
                            else if (col.ReportColumn.Type == Vallalia.Rechnungswesen.Design.ReportColumnType.Bezeichnung2)
                            {
                                if (cell != null)
                                {
                                    // Only when grouping shows assets alone is the group's
                                    // additional text appended to the name.
                                    if (settingsAfA.ListeWg.Gruppierung == ReportSettingsAfA.WgListeGruppierung.NurWirtschaftsgueter)
                                    {
                                        cell.Value = GetDisplayableBezeichnung(cell, kvp.Key.Bezeichnung, kvp.Value.GetBezeichnungZusatz());
                                    }
                                    else
                                    {
                                        cell.Value = DataManager.CheckCuttingText(cell, kvp.Key.Bezeichnung);
                                    }
                                }
                            }
                            else if (col.ReportColumn.Type == Vallalia.Rechnungswesen.Design.ReportColumnType.Calculation)
                            {
                                // Calculation columns are summed only when their formula allows
                                // it, using the same parse rule as sum columns.
                                if (Formula(table, col, TableList.InTEuro, kvp.Key, columnValues, out value, out columnValue))
                                {
                                    if (cell != null)
                                        cell.Value = DataManager.CheckCuttingText(cell, value);

                                    if (col.ReportColumn.Formula.IsSumAllowed)
                                    {
                                        decimal d;
                                        decimal.TryParse(value, out d);
                                        if (!sumValues.ContainsKey(col.ReportColumn))
                                            sumValues.Add(col.ReportColumn, d);
                                        else
                                            sumValues[col.ReportColumn] += d;

                                        if (!totalSumValues.ContainsKey(col.ReportColumn))
                                            totalSumValues.Add(col.ReportColumn, d);
                                        else
                                            totalSumValues[col.ReportColumn] += d;
                                    }
                                }
                            }
                            else if (col.ReportColumn.Type == Vallalia.Rechnungswesen.Design.ReportColumnType.FixText)
                            {
                                // Fixed text columns show the text for the report language, but
                                // only when that text is not empty.
                                if (!string.IsNullOrEmpty(col.ReportColumn.FixText.GetText(TableList.LanguageCulture)) && cell != null)
                                    cell.Value = DataManager.CheckCuttingText(cell, col.ReportColumn.FixText.GetText(TableList.LanguageCulture));
                            }
                        }

                        if (tableRow != null)
                            DesignBorderVertikal(tableRow, col, false, false);
                    }

                    if (showSumLine)
                    {
                        // An asset remark gets its own italic, uncut row. It starts at the name
                        // column, or at the first visible column if there is no name column. Its
                        // span is the column count minus the start index minus one, so eight
                        // columns with a start index of 2 give 8 − 2 − 1 = 5.
                        if (settingsAfA.ListeWg.ShowZusatztext && !string.IsNullOrEmpty(kvp.Key.WgBemerkung))
                        {
                            ReportTableColumn colSpanCol = table.Columns.FirstOrDefault(x => x.ReportColumn.Type == Vallalia.Rechnungswesen.Design.ReportColumnType.Bezeichnung2);
                            if (colSpanCol == null)
                                colSpanCol = table.Columns.FirstOrDefault(x => x.Visible);

                            ReportTableColumn col = colSpanCol;
                            tableRow = table.AddRow();
                            ReportTableCell cell = table.GetCell(tableRow, col);
                            cell.ColSpan = table.Columns.Count - col.Index - 1;
                            cell.CutText = false;
                            cell.BorderRight = 1;
                            cell.FontStyle = System.Drawing.FontStyle.Italic;
                            cell.Value = kvp.Key.WgBemerkung;
                        }
                    }
                }
                // The loop writes a group sum only when the helper changes, so the last group's
                // sum is written here. The fifth argument is false here, whereas the in-loop call
                // passes showSumLine.
                if (lastSumHelper != null && sumValues.Count > 0)
                {
                    AssignSum(table, sumValues, lastSumHelper, false, false, false, showSumLine);
                    sumValues.Clear();
                }

                // The grand total over all entries is added only when the ESt settings are not
                // valid.
                if (!settingsAfA.ESt.IsValid)
                {
                    AssignSum(table, totalSumValues, null, true, false, true, true);
                }

                // Final layout draws vertical outer borders on the first and last column of every
                // row and a bottom border on the last row, which may be a sum row. Columns are
                // sized again once these rows are in place.
                AutoSizeColumns();
                ReportTableRow lastRow1 = table.Rows[table.Rows.Count - 1];
                foreach (ReportTableRow row in table.Rows)
                {
                    DesignBorderVertikal(row, table.Columns[0], true, false);
                    DesignBorderVertikal(row, table.Columns[table.Columns.Count - 1], false, true);
                }
                foreach (ReportTableColumn col in table.Columns)
                {
                    table.GetCell(lastRow1, col).BorderBottom = 1;
                }

                AutoSizeColumns();
            }
        }
    }
}
