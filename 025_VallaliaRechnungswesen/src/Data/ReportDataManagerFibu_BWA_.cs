/*
 * Builds the BWA (business evaluation) report tables for the accounting report, optionally split
 * by Kostenstellen and Kostenträger. Calculate picks the split mode from the settings, gets the
 * booked cost-centre and cost-carrier ids from CheckKostenstellenTraeger, and calls the private
 * Calculate once per id combination. Each call first has CheckCalcColumns fill the shared
 * zeitraeume map (report column to CalcZeitraum), cloning columns per id in the Chefauswertung
 * modes. It then loads master data and the Gliederung, computes the position values and hands them
 * to Assign, which writes one table. DoRaster runs once at the end, after all tables exist.
 */
using Vallalia.ComponentModel;
using Vallalia.Rechnungswesen.Design;
using DrariRia;
using System;
using System.Collections.Generic;
using System.Linq;
using static Vallalia.Rechnungswesen.GliederungCalculator;
using rcCol = Vallalia.Rechnungswesen.Design.ReportColumnType;

namespace Vallalia.Rechnungswesen.Data
{
    public partial class ReportDataManager
    {
        public sealed partial class FibuBwa : ExtendedDataManager
        {
            /// <summary>
            /// Chooses how many sub-calculations run and with which id lists, according to
            /// KostenstellenHandling, then finishes with one DoRaster call over all resulting
            /// tables.
            /// </summary>
            internal void Calculate()
            {
                // Without a Gliederung nothing can be calculated, so only an info table is
                // produced and DoRaster is skipped.
                if (settingsFibu.ListeBwa.GliederungId == 0)
                {
                    SetInfoTable("Keine BWA-Gliederung angegeben.");
                    return;
                }

                List<long> kostenstellenIds, kostentraegerIds;
                // CheckKostenstellenTraeger returns false only for the Gesamt mode, and then both
                // out lists are null, so one calculation runs without any id filter.
                // SummenKostenstellen likewise makes a single call, but passes both lists
                // together.
                if (!CheckKostenstellenTraeger(out kostenstellenIds, out kostentraegerIds))
                    Calculate(kostenstellenIds, kostentraegerIds);
                else if (settingsFibu.ListeBwa.KostenstellenHandling == ReportSettingsFibu.BwaListeKostenstellenHandling.SummenKostenstellen)
                    Calculate(kostenstellenIds, kostentraegerIds);
                else if (settingsFibu.ListeBwa.KostenstellenHandling == ReportSettingsFibu.BwaListeKostenstellenHandling.ChefauswertungGetrennt || settingsFibu.ListeBwa.KostenstellenHandling == ReportSettingsFibu.BwaListeKostenstellenHandling.ChefauswertungZusamm) {
                    // In the Chefauswertung modes, cost carriers and cost centres get separate
                    // calls. For example, Ktr [3] and Kst [1, 2] lead to Calculate(null, [3])
                    // followed by Calculate([1, 2], null); an empty or null list skips its call.
                    if (kostentraegerIds != null && kostentraegerIds.Count() > 0)
                    {
                        Calculate(null, kostentraegerIds);
                    }

                    if (kostenstellenIds != null && kostenstellenIds.Count() > 0)
                    {
                        Calculate(kostenstellenIds, null);

                    }
                } else if (settingsFibu.ListeBwa.KostenstellenHandling == ReportSettingsFibu.BwaListeKostenstellenHandling.EinzelKostenstellen)
                {
                    // Holds the first table present after the first pass, so it can be removed
                    // once the second pass has produced its tables.
                    ReportTable tableToUse = null;
                    // The whole set of single-id calculations runs twice. Once the second pass has
                    // run, every table from the first pass has been removed, so only the tables
                    // added by the second pass stay in the list.
                    for (int i = 1; i <= 2; i++) {

                        if(kostentraegerIds != null && kostentraegerIds.Count() > 0)
                        {
                            foreach (long l in kostentraegerIds)
                            {
                                // For each cost carrier, one table covers the carrier alone,
                                // followed by one table per cost centre combined with that
                                // carrier. For example, Ktr [3, 4] and Kst [1] give the calls
                                // (null,[3]), ([1],[3]), (null,[4]) and ([1],[4]).
                                Calculate(null, new List<long> { l });
                                foreach (var ll in kostenstellenIds ?? new List<long>())
                                {
                                    Calculate(new List<long> { ll }, new List<long> { l });
                                }
                            }
                        }
                        else if(kostenstellenIds != null && kostenstellenIds.Count() > 0)
                        {
                            foreach (long ll in kostenstellenIds ?? new List<long>())
                            {
                                Calculate( new List<long> { ll }, null);
                            }
                        }

                        // After the first pass, a list without tables means nothing was printable,
                        // so the second pass is skipped.
                        if (i == 1)
                        {
                            if (TableList.Tables.Count == 0)
                                break;

                            // All tables except the first are dropped here; the first one is
                            // dropped after the second pass. Removal goes through a separate list
                            // because TableList.Tables is being enumerated.
                            var tIdsToRemove = new List<ReportTable>();
                            foreach (var t in TableList.Tables)
                            {
                                if (tableToUse == null)
                                {
                                    tableToUse = t;
                                    continue;
                                }
                                tIdsToRemove.Add(t);
                            }
                            TableList.RemoveTables(tIdsToRemove);
                        }
                    }
                    if (tableToUse != null)
                        TableList.RemoveTables(new[] { tableToUse });

                }


                // Raster formatting is applied once, after every calculation above has added its
                // table.
                DoRaster(false);
            }

            /// <summary>
            /// Returns false, with both lists null, only for the Gesamt mode; otherwise it returns
            /// true. Each list then holds only ids that have bookings in the relevant fiscal years,
            /// sorted by their Nummer. The Kostentraeger list stays null when no Kostentraeger
            /// range is set, and either list may be empty.
            /// </summary>
            private bool CheckKostenstellenTraeger(out List<long> kostenstellenIds, out List<long> kostentraegerIds)
            {
                kostenstellenIds = null;
                kostentraegerIds = null;

                if (settingsFibu.ListeBwa.KostenstellenHandling == ReportSettingsFibu.BwaListeKostenstellenHandling.Gesamt)
                    return false;

                // The current fiscal year is always included. Further years are added for every
                // day covered by a time-range column of the report.
                var wjIds = new List<long> { TableList.Wirtschaftsjahr.Id };
                foreach (var c in reportFibu.Columns)
                {
                    TimeRange zeitraum;
                    if (!reportFibu.IsZeitraumColumn(c.Type))
                        continue;

                    if (!DataManager.GetZeitraum(TableList, c, out zeitraum))
                        continue;
                    // Every day of the range is checked, so fiscal years lying completely between
                    // the start and end dates are added as well.
                    for (var d = zeitraum.Beginn; d <= zeitraum.Ende; d = d.AddDays(1))
                    {
                        var w = TableList.Mandant.FindWirtschaftsjahr(d);
                        if (w == null)
                            continue;
                        if (!wjIds.Contains(w.Id))
                            wjIds.Add(w.Id);
                    }
                }

                // Maps each booked cost-centre id to the cost-carrier ids booked with it, merged
                // over all collected fiscal years without duplicate entries.
                var solmerexKtrBebucht = new Dictionary<long, List<long>>();
                foreach (long wj in wjIds)
                {
                    var dict = DataManager.Pool.GetManager<BuchungBilanzManager>().LoadBebuchteKostenstellenTraeger(TableList.Mandant.Id, wj);

                    foreach (long ksId in dict.Keys)
                    {
                        List<long> list;
                        if (!solmerexKtrBebucht.TryGetValue(ksId, out list))
                            solmerexKtrBebucht.Add(ksId, list = new List<long>());
                        foreach (var solmerex in dict[ksId])
                        {
                            if (list.Contains(solmerex))
                                continue;
                            list.Add(solmerex);
                        }
                    }
                }
                // With no Kostenstelle range set, every booked cost centre is used. Otherwise only
                // ids in the range that also have bookings are kept.
                if (string.IsNullOrEmpty(settingsFibu.ListeBwa.Kostenstelle))
                    kostenstellenIds = solmerexKtrBebucht.Keys.ToList();
                else
                {
                    var ksts = DataManager.GetFromBereichKostenstelle(TableList, settingsFibu.ListeBwa.Kostenstelle);
                    kostenstellenIds = ksts.Values.Select(x => x.Id).Distinct().Where(x => solmerexKtrBebucht.ContainsKey(x)).ToList();
                }

                // A Kostentraeger range is taken into account only when it is set. Its ids are
                // matched against every carrier booked under any cost centre.
                if (!string.IsNullOrEmpty(settingsFibu.ListeBwa.Kostentraeger))
                {
                    var ktrsBebucht = solmerexKtrBebucht.Values.SelectMany(x => x).Distinct().ToList();
                    var ksts = DataManager.GetFromBereichKostentraeger(TableList.Mandant.Id, settingsFibu.ListeBwa.Kostentraeger);
                    kostentraegerIds = ksts.Values.Select(x => x.Id).Distinct().Where(x => ktrsBebucht.Contains(x)).ToList();
                }

                // The ids are ordered by the Nummer of their loaded master record. Ids without a
                // record sort after those with one, and two such ids compare as equal.
                if (kostenstellenIds?.Count > 0)
                {
                    var ksts = DataManager.CheckLoadKostenstellen(TableList.Mandant.Id);
                    kostenstellenIds.Sort((x, y) =>
                    {
                        var b1 = ksts.TryGetValue(x, out var solmerex1);
                        var b2 = ksts.TryGetValue(y, out var solmerex2);
                        if (b1 && b2)
                            return solmerex1.Nummer.CompareTo(solmerex2.Nummer);
                        if (b1)
                            return -1;
                        if (b2)
                            return 1;
                        return 0;
                    });
                }

                if (kostentraegerIds?.Count > 0)
                {
                    var ksts = DataManager.CheckLoadKostentraeger(TableList.Mandant.Id);
                    kostentraegerIds.Sort((x, y) =>
                    {
                        var b1 = ksts.TryGetValue(x, out var solmerex1);
                        var b2 = ksts.TryGetValue(y, out var solmerex2);
                        if (b1 && b2)
                            return solmerex1.Nummer.CompareTo(solmerex2.Nummer);
                        if (b1)
                            return -1;
                        if (b2)
                            return 1;
                        return 0;
                    });
                }

                return true;
            }

            /// <summary>
            /// Runs one BWA calculation for the given id lists, which are null when no filter of
            /// that kind applies, and appends at most one table. It returns without a table when no
            /// time-range column exists or no position is printable, and it throws if the
            /// Gliederung cannot be loaded.
            /// </summary>
            private void Calculate(List<long> kostenstellenIds, List<long> kostentraegerIds)
            {
                // These fields are shared with the rest of the class and are rebuilt for every
                // sub-calculation. Without clearing, ranges from the previous id combination would
                // be computed again.
                this.zeitraeume.Clear();
                this.positionenVisibility.Clear();

                // Fills zeitraeume as a side effect. The returned list holds only distinct
                // CalcZeitraum values and is what the Gliederung calculation evaluates.
                var calcZeitraeume = CheckCalcColumns(kostenstellenIds, kostentraegerIds);
                if (this.zeitraeume.Count == 0)
                    return;


                DataManager.OnStatusChanged(new StatusChangedEventArgs("Sachkonten werden geladen...", -3));
                DataManager.CheckLoadSachkonten(TableList.Mandant.Id, TableList.Stichtag);

                DataManager.OnStatusChanged(new StatusChangedEventArgs("BWA Gliederung wird geladen ...", -3));
                var calc = DataManager.CheckLoadGliederung(TableList.Mandant.Id, settingsFibu.ListeBwa.GliederungId, TableList.Stichtag, false, TableList.LanguageCulture);
                if (calc == null)
                    throw new ArgumentException("BWA Gliederung mit der Id " + settingsFibu.ListeBwa.GliederungId + " konnte nicht geladen werden.");
                // Debtor and creditor master data is needed only when the Gliederung takes
                // personal accounts into account.
                if (!calc.IgnorePersonenkonten)
                {
                    DataManager.OnStatusChanged(new StatusChangedEventArgs("Debitoren werden geladen...", -3));
                    DataManager.CheckLoadDebitoren(TableList.Mandant.Id, TableList.Stichtag);
                    DataManager.OnStatusChanged(new StatusChangedEventArgs("Kreditoren werden geladen...", -3));
                    DataManager.CheckLoadKreditoren(TableList.Mandant.Id, TableList.Stichtag);
                }

                Gliederungswerte wertePos;
                // The report setting overrides UseVerdichtungskonto only for this calculation. The
                // finally block restores the loaded object's previous value, even if
                // GetPositionswerte throws.
                var b1 = calc.UseVerdichtungskonto;
                calc.UseVerdichtungskonto = settingsFibu.ListeBwa.UseVerdichtungskonto;
                try
                {
                    DataManager.OnStatusChanged(new StatusChangedEventArgs("Gliederung wird berechnet ...", -3));
                    wertePos = calc.GetPositionswerte(DataManager.Pool, DataManager.PoolVb, TableList.Stichtag, calcZeitraeume, TableList.Wirtschaftsjahr.Kontenplan.Nummer);
                }
                finally
                {
                    calc.UseVerdichtungskonto = b1;
                }

                // Only checks whether at least one printable position exists. Without one, no
                // table is created for this id combination.
                bool ok = false;
                foreach (var posw in GetPrintablePositions(wertePos, true))
                {
                    ok = true;
                }
                if (!ok)
                    return;


                var specialText = string.Empty;

                // The table header lists the number and name of every cost carrier and cost centre
                // in the filter, one kind per line, carriers first.
                if (kostentraegerIds?.Count > 0)
                {
                    specialText = Common.Strings.AppendText(specialText, Environment.NewLine) + "Kostenträger: " + string.Join(", ", DataManager.CheckLoadKostentraeger(TableList.Mandant.Id).Values.Where(x => kostentraegerIds.Contains(x.Id)).Select(x => x.Nummer + " " + x.Bezeichnung));
                }

                if (kostenstellenIds?.Count > 0)
                {
                    specialText = Common.Strings.AppendText(specialText, Environment.NewLine) + "Kostenstellen: " + string.Join(", ", DataManager.CheckLoadKostenstellen(TableList.Mandant.Id).Values.Where(x => kostenstellenIds.Contains(x.Id)).Select(x => x.Nummer + " " + x.Bezeichnung));
                }

                DataManager.OnStatusChanged(new StatusChangedEventArgs("Werte werden aufbereitet...", -3));
                Assign(wertePos, specialText);
            }

            /// <summary>
            /// Maps report columns to the ranges that are calculated. In the Chefauswertung modes
            /// it clones time-range and calculation columns once per id plus once for the total,
            /// rewrites formulas to point at the clones and removes the source columns. In the
            /// other modes zeitraeume is keyed by the original columns and no column is added or
            /// removed.
            /// </summary>
            private List<CalcZeitraum> CheckCalcColumns(List<long> kostenstellenIds, List<long> kostentraegerIds)
            {
                var dict = new List<(ReportColumn rcSource, long? Id, ReportColumn rcTarget)>();

                // Dict with Ids to use. Only one "null" entry if calcs should be summed up
                var solmerexIds = new List<(long Id, bool IsKtr)>();
                // Cost carriers come before cost centres, and each id is tagged with its kind so
                // ChefClone and the ranges use the matching filter.
                solmerexIds.AddRange((kostentraegerIds ?? new List<long>()).Select(x => (x, true)));
                solmerexIds.AddRange((kostenstellenIds ?? new List<long>()).Select(x => (x, false)));
                var ids = solmerexIds.Select(x => (Id: new long?(x.Id), IsKtr: x.Item2)).ToList();


                // Adds a copy of the column at the end of the report and marks its title and every
                // title translation either with "(Gesamt)" for the total entry or with the Nummer
                // of the matching cost centre or carrier. If the id is not found, the copied title
                // stays unchanged.
                ReportColumn ChefClone(long? Id, bool IsKtr, ReportColumn col)
                {
                    var newCol = reportFibu.AddColumn(col.Type);
                    newCol.Assign(col);

                    if (!Id.HasValue)
                    {
                        newCol.Title = newCol.Title + Environment.NewLine + "(Gesamt)";
                        foreach(var l in newCol.TitleLanguages.Keys.ToList())
                            newCol.TitleLanguages[l] = newCol.TitleLanguages[l] + Environment.NewLine + "(Gesamt)";
                    }
                    else
                    {
                        // The out variable solmerex is shared by both TryGetValue calls. The
                        // short-circuit ensures that only the lookup which matches IsKtr is
                        // evaluated.
                        if ((!IsKtr && DataManager.CheckLoadKostenstellen(TableList.Mandant.Id).TryGetValue(Id.Value, out var solmerex)) ||
                            (IsKtr && DataManager.CheckLoadKostentraeger(TableList.Mandant.Id).TryGetValue(Id.Value, out solmerex)))
                        {
                            newCol.Title = $"{newCol.Title}{Environment.NewLine}({solmerex.Nummer})";
                            foreach (var l in newCol.TitleLanguages.Keys.ToList())
                                newCol.TitleLanguages[l] = $"{newCol.TitleLanguages[l]}{Environment.NewLine}({solmerex.Nummer})";
                        }
                    }

                    return newCol;
                }

                // The null entry stands for the total across all ids of both lists, so in the
                // Chefauswertung modes it always comes last.
                if (settingsFibu.ListeBwa.KostenstellenHandling == ReportSettingsFibu.BwaListeKostenstellenHandling.ChefauswertungZusamm || settingsFibu.ListeBwa.KostenstellenHandling == ReportSettingsFibu.BwaListeKostenstellenHandling.ChefauswertungGetrennt)
                {
                    ids.Add((null, false));
                }

                // A snapshot of the columns is iterated, because ChefClone adds columns to
                // reportFibu while the loops run.
                var reportColumns = reportFibu.Columns.ToList();
                var kontenwertArt = KontenwertArt.Jahrumsatz;
                var dictZeiträume = new Dictionary<CalcZeitraum, object>();
                // ChefauswertungZusamm groups by id: all columns for the first id, then all
                // columns for the next, and so on. ChefauswertungGetrennt in the else branch
                // groups by column, with each column followed by its copies for every id.
                if(settingsFibu.ListeBwa.KostenstellenHandling == ReportSettingsFibu.BwaListeKostenstellenHandling.ChefauswertungZusamm)
                {
                    foreach (var (Id, IsKtr) in ids)
                    {
                        foreach (var col in reportColumns)
                        {
                            // Columns without a resolvable time range get no CalcZeitraum.
                            // Calculation columns are still cloned so their formulas can be
                            // redirected; any other such column is left as it is.
                            if (!reportFibu.IsZeitraumColumn(col.Type) || !DataManager.GetZeitraum(TableList, col, out var zRange))
                            {
                                if(col.Type == rcCol.Calculation)
                                {
                                    var calcCol = ChefClone(Id, IsKtr, col);
                                    dict.Add((col, Id, calcCol));
                                }
                                continue;
                            }
                            // The column type chooses which account value is read. Types not
                            // listed fall back to Bilanzkonto, the same value as PosWert.
                            var kontenwert = Kontenwert.Bilanzkonto;
                            if (col.Type == rcCol.PosWert)
                                kontenwert = Kontenwert.Bilanzkonto;
                            else if (col.Type == rcCol.Saldo)
                                kontenwert = Kontenwert.SaldoMitEB;
                            else if (col.Type == rcCol.Eb)
                                kontenwert = Kontenwert.EB;
                            else if (col.Type == rcCol.JvzSoll)
                                kontenwert = Kontenwert.JvzSoll;
                            else if (col.Type == rcCol.JvzHaben)
                                kontenwert = Kontenwert.JvzHaben;

                            var rc = ChefClone(Id, IsKtr, col);
                            // A range for a single id filters on that id only, leaving the other
                            // kind null. The total entry instead receives both complete lists.
                            var z = new CalcZeitraum(zRange.Beginn, zRange.Ende, kontenwertArt, kontenwert);
                            if(!Id.HasValue)
                            {
                                z.KostenstellenIds = kostenstellenIds;
                                z.KostentraegerIds = kostentraegerIds;
                            }
                            else
                            {
                                z.KostenstellenIds = IsKtr ? null : new[] { Id.Value };
                                z.KostentraegerIds = IsKtr ? new[] { Id.Value } : null;
                            }

                            z.KostenstellenTraegerJahresuebergreifend = settingsFibu.ListeBwa.KostenstelleTraegerKumulationVorjahre;

                            // Several columns can yield equal ranges. The dictionary keeps each
                            // range once by its key equality, so each is passed to the calculation
                            // only once.
                            zeitraeume.Add(rc, z);
                            if (!dictZeiträume.ContainsKey(z))
                                dictZeiträume.Add(z, null);
                            dict.Add((col, Id, rc));
                        }
                    }
                }
                else
                {
                    // In the modes that do not clone, each time-range column maps directly to one
                    // range that carries both id lists unchanged.
                    foreach (var col in reportColumns)
                    {
                        if (reportFibu.IsZeitraumColumn(col.Type) && DataManager.GetZeitraum(TableList, col, out var zr))
                        {
                            var kontenwert = Kontenwert.Bilanzkonto;
                            if (col.Type == rcCol.PosWert)
                                kontenwert = Kontenwert.Bilanzkonto;
                            else if (col.Type == rcCol.Saldo)
                                kontenwert = Kontenwert.SaldoMitEB;
                            else if (col.Type == rcCol.Eb)
                                kontenwert = Kontenwert.EB;
                            else if (col.Type == rcCol.JvzSoll)
                                kontenwert = Kontenwert.JvzSoll;
                            else if (col.Type == rcCol.JvzHaben)
                                kontenwert = Kontenwert.JvzHaben;

                            if (settingsFibu.ListeBwa.KostenstellenHandling == ReportSettingsFibu.BwaListeKostenstellenHandling.ChefauswertungGetrennt)
                            {
                                foreach (var (Id, IsKtr) in ids)
                                {
                                    var rc = ChefClone(Id, IsKtr, col);
                                    var z = new CalcZeitraum(zr.Beginn, zr.Ende, kontenwertArt, kontenwert);
                                    if (!Id.HasValue)
                                    {
                                        z.KostenstellenIds = kostenstellenIds;
                                        z.KostentraegerIds = kostentraegerIds;
                                    }
                                    else
                                    {
                                        z.KostenstellenIds = IsKtr ? null : new[] { Id.Value };
                                        z.KostentraegerIds = IsKtr ? new[] { Id.Value } : null;
                                    }

                                    z.KostenstellenTraegerJahresuebergreifend = settingsFibu.ListeBwa.KostenstelleTraegerKumulationVorjahre;


                                    zeitraeume.Add(rc, z);
                                    if (!dictZeiträume.ContainsKey(z))
                                        dictZeiträume.Add(z, null);
                                    dict.Add((col, Id, rc));
                                }
                            }
                            else
                            {
                                var z = new CalcZeitraum(zr.Beginn, zr.Ende, kontenwertArt, kontenwert);
                                z.KostenstellenIds = kostenstellenIds;
                                z.KostentraegerIds = kostentraegerIds;
                                z.KostenstellenTraegerJahresuebergreifend = settingsFibu.ListeBwa.KostenstelleTraegerKumulationVorjahre;
                                zeitraeume.Add(col, z);
                                if (!dictZeiträume.ContainsKey(z))
                                    dictZeiträume.Add(z, null);
                            }
                        }
                        else if (col.Type == rcCol.Calculation && settingsFibu.ListeBwa.KostenstellenHandling == ReportSettingsFibu.BwaListeKostenstellenHandling.ChefauswertungGetrennt)
                        {
                            // Calculation columns get one copy per id, so their formulas can refer
                            // to the copies that belong to the same id.
                            foreach (var (Id, IsKtr) in ids)
                            {
                                var rc = ChefClone(Id, IsKtr, col);
                                dict.Add((col, Id, rc));
                            }
                        }
                    }
                }

                // Replace Formulas
                foreach (var (rcCurr, Id, rCurr) in dict)
                {
                    // For every cloned column with a formula, each reference {OrderNr} to a source
                    // column is replaced by the OrderNr of that source's clone for the same id.
                    // For example, if column 1 was cloned for id 5 as column 10, the id-5 copy of
                    // "{1}*2" becomes "{10}*2".
                    if (string.IsNullOrEmpty(rCurr.Formula.Formula))
                        continue;
                    foreach (var rcCheck in reportFibu.Columns)
                    {
                        // A default tuple means the checked column was not cloned for this id, so
                        // references to it stay untouched.
                        var rt = dict.FirstOrDefault(x => x.rcSource == rcCheck && x.Id == Id);
                        if (rt.rcTarget == null)
                            continue;
                            
                        rCurr.Formula.Formula = rCurr.Formula.Formula.Replace("{" + rcCheck.OrderNr + "}", "{" + rt.rcTarget.OrderNr + "}");
                    }
                }

                // Remove unused columns
                foreach (var c in dict.Select(x => x.rcSource).Distinct())
                    reportFibu.RemoveColumn(c);

                // The distinct ranges are returned in the order they were first added.
                return dictZeiträume.Keys.ToList();
            }

            /// <summary>
            /// Writes one table: each printable position gets its configured blank lines before and
            /// after, a value row and, when MitKonten is set, rows for its accounts followed by one
            /// blank row.
            /// </summary>
            private void Assign(Gliederungswerte positionenNode, string specialTableHeaderText)
            {
                var table = CreateTable(specialTableHeaderText);

                Positionwert positionRef = null;
                foreach (var posw in GetPrintablePositions(positionenNode, false))
                {
                    // Blank lines before a position are added only once the table already has rows
                    // beyond its header rows, so a table never starts with empty rows.
                    posw.Position.CurrentDaten.GetLeerzeilen(out var zeilenVorher, out var zeilenNachher);

                    bool showBorders = true;
                    // Borders are drawn only when no blank line separates this position from the
                    // previous one, on either side.
                    if (table.Rows.Count > table.RowHeaders.Count)
                    {
                        for (int i = 1; i <= zeilenVorher; i++)
                            table.AddRowEmpty();

                        showBorders = zeilenVorher == 0;
                    }

                    if (showBorders && positionRef != null)
                    {
                        positionRef.Position.CurrentDaten.GetLeerzeilen(out int _, out int zeilenNachherRef);
                        showBorders = zeilenNachherRef == 0;
                    }

                    var row = table.AddRow();
                    SetPositionBorders(row, posw, showBorders);
                    SetCellValue(row, posw);

                    // When a position has no printable accounts, no account rows and no closing
                    // blank row are added.
                    if (settingsFibu.ListeBwa.MitKonten)
                    {
                        var wertePos = new List<WertBase>(GetPrintableKonten(posw));
                        if (wertePos.Count > 0)
                        {
                            foreach (var childPosw in wertePos)
                            {
                                var cRow = table.AddRow();
                                SetCellValue(cRow, childPosw);
                            }
                            table.AddRowEmpty();
                        }
                    }

                    for (int i = 1; i <= zeilenNachher; i++)
                        table.AddRowEmpty();

                    // Columns are resized after each position, so the widths always reflect every
                    // row added so far.
                    AutoSizeColumns();

                    // Remembered so the next position can check the blank lines this one puts
                    // after itself.
                    positionRef = posw;
                }
            }
        }
    }
}
