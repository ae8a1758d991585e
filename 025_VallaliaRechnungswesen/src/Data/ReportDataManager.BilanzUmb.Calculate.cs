/*
 * Builds the transfer-posting list of a balance report as report tables. Calculate loads bookings
 * once per distinct column time range, flattening split bookings into their parts, and records for
 * each column which booking ids fall in its range. It then loads account master data, lets
 * GetBuchungen filter and sort the bookings by the list settings, and lets Assign write one row
 * per report booking, filling a column only where that column's data holds the booking. Formula
 * evaluates calculation columns from the same per-column data, and CreateTable decides whether a
 * new table gets column titles calculated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vallalia.Rechnungswesen.Design;

namespace Vallalia.Rechnungswesen.Data
{
    public partial class ReportDataManager 
    { //-BilanzUmb

        public sealed partial class BilanzUmb : ExtendedDataManager
        {
            /// <summary>
            /// Order matters: bookings are loaded and grouped first, master data only once
            /// something was found, then filtering, row building and finally DoRaster. It returns
            /// early without creating tables when nothing is loaded or nothing passes the filters.
            /// </summary>
            internal void Calculate()
            {
                // An account filter, if set, is resolved to account ids up front so the loader can
                // restrict bookings to those keys; with no filter konten stays null and
                // konten?.Keys passes null to the loader.
                Dictionary<long, IKontoSimple> konten = null;
                string filter = (settingsBilanz.ListeUmb.Konto + "").Trim();
                if (!string.IsNullOrEmpty(filter))
                {
                    DataManager.OnStatusChanged(new Vallalia.ComponentModel.StatusChangedEventArgs("Konten werden geladen...", -3));
                    konten = DataManager.GetFromBereichKonten(this.TableList, new KontenTypen[0], filter);
                }
                
                DataManager.OnStatusChanged(new Vallalia.ComponentModel.StatusChangedEventArgs("Umbuchungen werden geladen...", -3));

                // Cache of loaded bookings per time range, so several columns sharing a range
                // cause only one load.
                Dictionary<TimeRange, Dictionary<long, BuchungBilanz>> buchungswerteTimeRanges = new Dictionary<TimeRange, Dictionary<long, BuchungBilanz>>();

                // Every booking or partial booking found in any column, keyed by id; this is the
                // set GetBuchungen filters.
                Dictionary<long, BuchungBilanzBase> buchungenAll = new Dictionary<long, BuchungBilanzBase>();
                // For each column, the bookings lying in that column's range; Assign leaves a cell
                // empty and Formula uses 0 when a booking is missing here.
                Dictionary<ReportColumn, Dictionary<long, BuchungBilanzBase>> columnValues = new Dictionary<ReportColumn, Dictionary<long, BuchungBilanzBase>>();

                using (BuchungBilanzManager bmanarg = new BuchungBilanzManager(DataManager.Pool))
                {
                    // Runs on each load request and narrows it by the list settings; the search
                    // text is handed over as a regex pattern built by ReweRegex.
                    EventHandler<BuchungBilanzManager.BeforeLoadBuchungswerteEventArgs> evh = delegate (object xsender, BuchungBilanzManager.BeforeLoadBuchungswerteEventArgs xargs)
                    {
                        // NummerVon and NummerBis narrow the load only when positive; GetBuchungen
                        // checks the same range again using main booking numbers.
                        if (settingsBilanz.ListeUmb.NummerVon > 0)
                            xargs.ListeBuchungStartNr = settingsBilanz.ListeUmb.NummerVon;
                        if (settingsBilanz.ListeUmb.NummerBis > 0)
                            xargs.ListeBuchungEndNr = settingsBilanz.ListeUmb.NummerBis;

                        //text von eingefügte Regex ändern
                        if (!string.IsNullOrEmpty(settingsBilanz.ListeUmb.SearchInText))
                        {
                            xargs.ListeBuchungSearchText = ReweRegex.GetSearchRegexPattern(settingsBilanz.ListeUmb.SearchInText);
                            xargs.ListeBuchungSearchTextIsRegexPattern = true;
                        }
                    };
                    // Detaching in the finally block removes the handler even if a load throws.
                    bmanarg.BeforeLoadBuchungswerte += evh;

                    try
                    {
                        foreach (Design.ReportColumn column in reportBilanz.Columns)
                        {
                            // Only columns showing booking values need data; calculation and
                            // fixed-text columns are skipped here.
                            if (this.IsColumnBuchungValue(column.Type))
                            {
                                //überprüft, ob die Spalten einen Zeitraum haben
                                TimeRange colTimeRange;
                                // A column without its own period falls back to the range from the
                                // fiscal year's start to the report date.
                                if (!DataManager.GetZeitraum(TableList, column, out colTimeRange))
                                {
                                    colTimeRange = new TimeRange(TableList.Wirtschaftsjahr.Beginndatum, TableList.Stichtag);
                                }

                                // zu kucken, ob diese Datenbasis (gruppiert nach timerange) schon geladen wurde
                                Dictionary<long, BuchungBilanz> buchungswerte;
                                if (!buchungswerteTimeRanges.TryGetValue(colTimeRange, out buchungswerte))
                                {
                                    //gibt es nicht , dann dieses initialisieren
                                    BuchungswertKennzeichen[] wkzs = new BuchungswertKennzeichen[] { BuchungswertKennzeichen.UMB };
                                    // Buchungsart picks the booking marks to load: EbJvz loads
                                    // Anlage and EBR, BP loads BP, and any other value loads UMB.
                                    switch (settingsBilanz.ListeUmb.Buchungsart)
                                    {
                                        case ReportSettingsBilanz.UmbListeBuchungsarten.EbJvz:
                                            wkzs = new BuchungswertKennzeichen[] { BuchungswertKennzeichen.Anlage, BuchungswertKennzeichen.EBR };
                                            break;
                                        case ReportSettingsBilanz.UmbListeBuchungsarten.BP:
                                            wkzs = new BuchungswertKennzeichen[] { BuchungswertKennzeichen.BP };
                                            break;

                                        default:
                                            wkzs = new BuchungswertKennzeichen[] { BuchungswertKennzeichen.UMB };
                                            break;
                                    }
                                    buchungswerte = bmanarg.LoadBuchungenBilanz(TableList.Mandant.Id, colTimeRange.Beginn, colTimeRange.Ende, settingsBilanz.WertHerkunft, wkzs,true, false, konten?.Keys);
                                    buchungswerteTimeRanges.Add(colTimeRange, buchungswerte);

                                }

                                // A column whose range yields no bookings gets no entry in
                                // columnValues.
                                if (buchungswerte.Count > 0)
                                {
                                    //schreibe alle gefundenen BuchungBilanzBase in treant, damit kann man später die Buchung holen
                                    Dictionary<long, BuchungBilanzBase> buchWerteDict = new Dictionary<long, BuchungBilanzBase>();
                                    columnValues.Add(column, buchWerteDict);
                                    foreach (BuchungBilanz buch in buchungswerte.Values)
                                    {
                                        //wenn teilbuchzähler = 0 / buch -> buchungswerte
                                        if (buch.Teilbuchungen.Count == 0)
                                        {
                                            if (!buchWerteDict.ContainsKey(buch.Id))
                                                buchWerteDict.Add(buch.Id, buch);

                                            if (!buchungenAll.ContainsKey(buch.Id))
                                                buchungenAll.Add(buch.Id, buch);
                                        }
                                        else
                                        {
                                            foreach (BuchungBilanzTeil teil in buch.Teilbuchungen)
                                            {
                                                if (!buchWerteDict.ContainsKey(teil.Id))
                                                    buchWerteDict.Add(teil.Id, teil);
                                                if (!buchungenAll.ContainsKey(teil.Id))
                                                    buchungenAll.Add(teil.Id, teil);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    finally
                    {
                        bmanarg.BeforeLoadBuchungswerte -= evh;
                    }
                }

                //keine Daten -> raus aus dem Verfahren
                if (buchungenAll.Count == 0)
                    return;

                // Master data for Sachkonten, Debitoren and Kreditoren of the Mandant at the
                // report date is loaded only after bookings were found, and before any booking
                // value is read by the filtering, sorting and row building below.
                DataManager.OnStatusChanged(new Vallalia.ComponentModel.StatusChangedEventArgs("Sachkonten werden geladen...", -3));
                DataManager.CheckLoadSachkonten(this.TableList.Mandant.Id, this.TableList.Stichtag);
                DataManager.OnStatusChanged(new Vallalia.ComponentModel.StatusChangedEventArgs("Debitoren werden geladen...", -3));
                DataManager.CheckLoadDebitoren(this.TableList.Mandant.Id, this.TableList.Stichtag);
                DataManager.OnStatusChanged(new Vallalia.ComponentModel.StatusChangedEventArgs("Kreditoren werden geladen...", -3));
                DataManager.CheckLoadKreditoren(this.TableList.Mandant.Id, this.TableList.Stichtag);

                DataManager.OnStatusChanged(new Vallalia.ComponentModel.StatusChangedEventArgs("Werte werden aufbereitet...", -3));

                // Filtering can remove every booking; then no table is created and DoRaster is not
                // reached.
                List<IBuchung> buchungen = GetBuchungen(buchungenAll);
                if (buchungen.Count == 0)
                    return;

                Assign(buchungen, columnValues);

                DoRaster(false);
            }

            /// <summary>
            /// Applies the list settings to every collected booking and returns the survivors
            /// sorted; a setting that is empty after trimming disables its filter. A booking must
            /// pass every active filter in turn: number range, account, tax key, cost centre, cost
            /// unit, document number and text.
            /// </summary>
            List<IBuchung> GetBuchungen(Dictionary<long, BuchungBilanzBase> buchungenAll)
            {
                string filter;

                Dictionary<long, IKontoSimple> konten = null;
                // The account filter is resolved again from the same setting as in Calculate, this
                // time to check each booking's accounts.
                filter = (settingsBilanz.ListeUmb.Konto + "").Trim();
                if (!string.IsNullOrEmpty(filter))
                {
                    konten = DataManager.GetFromBereichKonten(this.TableList, new KontenTypen[0], filter);
                }

                Dictionary<long, Steuerschluessel> steuerschluessel = null;
                filter = (settingsBilanz.ListeUmb.Steuerschluessel + "").Trim();
                if (!string.IsNullOrEmpty(filter))
                {
                    steuerschluessel = DataManager.GetFromBereichSteuerschluessel(this.TableList, filter);
                }

                Dictionary<long, Kostenstelle> kostenstellen = null;
                filter = (settingsBilanz.ListeUmb.Kostenstelle + "").Trim();
                if (!string.IsNullOrEmpty(filter))
                {
                    kostenstellen = DataManager.GetFromBereichKostenstelle(this.TableList, filter);
                    // Besides filtering, the chosen cost centre numbers are appended to
                    // TableList.KostenstellenNrs; cost units below are appended to
                    // KostentraegerNrs the same way.
                    this.TableList.KostenstellenNrs.AddRange(kostenstellen.Values.Select(x => x.Nummer));
                }

                Dictionary<long, Kostenstelle> kostentraeger = null;
                filter = (settingsBilanz.ListeUmb.Kostentraeger + "").Trim();
                if (!string.IsNullOrEmpty(filter))
                {
                    kostentraeger = DataManager.GetFromBereichKostentraeger(this.TableList.Mandant.Id, filter);
                    this.TableList.KostentraegerNrs.AddRange(kostentraeger.Values.Select(x => x.Nummer));
                }

                System.Text.RegularExpressions.Regex regBelegnr = null;
                if (!string.IsNullOrEmpty(settingsBilanz.ListeUmb.SearchInBelegNr1))
                {
                    regBelegnr = ReweRegex.GetSearchRegex(settingsBilanz.ListeUmb.SearchInBelegNr1);
                }

                System.Text.RegularExpressions.Regex regText = null;
                if (!string.IsNullOrEmpty(settingsBilanz.ListeUmb.SearchInText))
                {
                    regText = ReweRegex.GetSearchRegex(settingsBilanz.ListeUmb.SearchInText);
                }

                List<IBuchung> buchungenfiltered = new List<IBuchung>();
                foreach (BuchungBilanzBase buch in buchungenAll.Values)
                {
                    var bwert = (IBuchung)buch;

                    //R-Pos.Nr.von
                    if (settingsBilanz.ListeUmb.NummerVon > 0)
                    {
                        // Partial bookings are compared by their main booking's number, others by
                        // their own. Example: with NummerVon 20, a part numbered 25 of main
                        // booking 17 is dropped, since 17 < 20.
                        if ((buch?.HauptBuchung?.Nummer ?? buch.Nummer) < settingsBilanz.ListeUmb.NummerVon)
                            continue;
                    }
                    //R-Pos.Nr. bis
                    if (settingsBilanz.ListeUmb.NummerBis > 0)
                    {
                        if ((buch?.HauptBuchung?.Nummer ?? buch.Nummer) > settingsBilanz.ListeUmb.NummerBis)
                            continue;
                    }

                    // sieht, ob menüangewähltes Konto mit einem der BuchungskontoIds übereinstimmt
                    if (konten != null)
                    {
                        // A booking passes if its account, contra account, either collective
                        // account, or the account of any additional amount is in the filter.
                        if (!(konten.ContainsKey(bwert.GKontoId) ||
                            konten.ContainsKey(bwert.KontoId) ||
                            konten.ContainsKey(buch.SammelGKontoId) ||
                            konten.ContainsKey(buch.SammelKontoId)))
                        {
                            //wenn der Wert nicht in konten, dann muss man weiter überprüfen, 
                            //es konnten mehrere UIds sein daher Enumeration
                            bool contains = true;
                            // contains stays true when no additional amount's account matches
                            // either; then the booking is skipped.
                            foreach (var item in bwert.ZusatzBetraege.GetZusaetze())
                            {
                                if (konten.ContainsKey(item.KontoId))
                                {
                                    contains = false;
                                    break;
                                }
                            }

                            if (contains)
                                continue;
                        }
                    }

                    // sucht von aufgerufene(ausgewählten) liste (Steuerschlüsseln)
                    //-> passt Id von <=> Id aus menu angegeben
                    if (steuerschluessel != null)
                    {
                        // A booking passes if its own tax key is chosen, or else if the tax key of
                        // its SkontoRichtig additional amount, or of EmpfSonstige when that is
                        // absent, is chosen; with neither amount present it is skipped.
                        if (!steuerschluessel.ContainsKey(bwert.SteuerschluesselId))
                        {
                            BuchungBilanzZusatzBetr zusatz = bwert.ZusatzBetraege[BuchungBilZusatzBetraege.SkontoRichtig] ?? bwert.ZusatzBetraege[BuchungBilZusatzBetraege.EmpfSonstige];

                            if (zusatz == null || !steuerschluessel.ContainsKey(zusatz.SteuerschluesselId))
                                continue;
                        }
                    }

                    //von Id
                    if (kostenstellen != null)
                    {
                        // Cost centre and cost unit filters compare only the booking's own ids,
                        // not those of additional amounts.
                        if (!kostenstellen.ContainsKey(bwert.KostenstelleId))
                            continue;
                    }

                    //von Id
                    if (kostentraeger != null)
                    {
                        if (!kostentraeger.ContainsKey(bwert.KostentraegerId))
                            continue;
                    }

                    // von Reg angegeben -> menuangewählte mit Ausdruck verglichen ob treffend
                    if (regBelegnr != null)
                    {
                        // Appending an empty string turns a null field into empty text, so a
                        // missing value is matched as empty.
                        if (!regBelegnr.IsMatch(bwert.Belegnummer + ""))
                            continue;
                    }

                    // von Reg angegeben -> menu mit Ausdruck verglichen
                    if (regText != null)
                    {
                        // The same search text already narrowed the load as a pattern; here it is
                        // checked on each booking's Zusatztext.
                        if (!regText.IsMatch(bwert.Zusatztext + ""))
                            continue;
                    }

                    buchungenfiltered.Add(bwert);
                }

                var tablelistarg = this.TableList;

                // Sort keys are cached per booking so GetBuchungValue runs once per booking rather
                // than once per comparison.
                Dictionary<IBuchung, IComparable> sortValues = new Dictionary<IBuchung, IComparable>();

                buchungenfiltered.Sort(delegate (IBuchung x, IBuchung y)
                {
                    //desc abfrage, getauscht falls true
                    if (settingsBilanz.ListeUmb.SortDesc)
                    {
                        // Swapping the arguments reverses the whole order for SortDesc, including
                        // where missing sort keys land.
                        IBuchung temp = x;
                        x = y;
                        y = temp;
                    }

                    //cast als Buchung
                    BuchungBilanzBase buchX = x as BuchungBilanzBase;
                    BuchungBilanzBase buchY = y as BuchungBilanzBase;

                    IComparable compXV;
                    IComparable compYV;

                    if (settingsBilanz.ListeUmb.SortColumn == ReportColumnType.Umbuchungsnummer)
                    {
                        int result;
                        // By transfer number, parts sort with their main booking and then by their
                        // own number. Example: parts 5 and 3 of main booking 12 compare 12 = 12,
                        // then 3 < 5, so part 3 comes first.
                        result = (buchX.HauptBuchung?.Nummer ?? buchX.Nummer).CompareTo(buchY.HauptBuchung?.Nummer ?? buchY.Nummer);
                        if (result == 0)
                        {
                            result = buchX.Nummer.CompareTo(buchY.Nummer);
                        }

                        return result;
                    }

                    //wenn nicht im sortValue dann Buchungen Values, 
                    //dann formatieren. (wenn im sortvalue dann compX )
                    if (!sortValues.TryGetValue(x, out compXV))
                    {
                        string value;
                        object compValue;

                        // A failed lookup leaves the key null, and the null is cached too.
                        if (DataManager.GetBuchungValue(tablelistarg, ReportBuchung.CreateBuchung(x), settingsBilanz.ListeUmb.SortColumn, false, out value, out compValue))
                        {
                            if (settingsBilanz.ListeUmb.SortColumn == ReportColumnType.KontoNr ||
                                settingsBilanz.ListeUmb.SortColumn == ReportColumnType.GKontoNr)
                            {
                                // Account numbers compare as TextNumberComparable; the flag asks
                                // for numeric comparison only when the fiscal year's Kontenplan
                                // exists and is of type Haupt.
                                compXV = new Vallalia.Rechnungswesen.TextNumberComparable(value, /* compare as numbers: */
                                    TableList.Wirtschaftsjahr.Kontenplan != null &&
                                    TableList.Wirtschaftsjahr.Kontenplan.Typ == KontenplanTypen.Haupt
                                    );
                            }
                            else
                            {
                                // For other columns the raw value is used if it implements
                                // IComparable, otherwise the key is null.
                                compXV = compValue as IComparable;
                            }

                        }

                        //in dictionary meißtens mit buchung als schlüssel adden
                        sortValues.Add(x, compXV);
                    }

                    if (!sortValues.TryGetValue(y, out compYV))
                    {
                        string value;
                        object compValue;
                        if (DataManager.GetBuchungValue(tablelistarg, ReportBuchung.CreateBuchung(y), settingsBilanz.ListeUmb.SortColumn, false, out value, out compValue))
                        {
                            if (settingsBilanz.ListeUmb.SortColumn == ReportColumnType.KontoNr ||
                                settingsBilanz.ListeUmb.SortColumn == ReportColumnType.GKontoNr)
                            {
                                compYV = new Vallalia.Rechnungswesen.TextNumberComparable(value, /* compare as numbers: */
                                    TableList.Wirtschaftsjahr.Kontenplan != null &&
                                    TableList.Wirtschaftsjahr.Kontenplan.Typ == KontenplanTypen.Haupt
                                    );
                            }
                            else
                            {
                                compYV = compValue as IComparable;
                            }
                        }
                        sortValues.Add(y, compYV);
                    }

                    // Missing keys sort after present ones and two missing keys are equal; under
                    // SortDesc the swap puts missing keys first.
                    if (compXV == null && compYV == null)
                    {
                        return 0;
                    }
                    else if (compXV != null && compYV == null)
                    {
                        return -1;
                    }
                    else if (compXV == null && compYV != null)
                    {
                        return 1;
                    }
                    else
                    {
                        return compXV.CompareTo(compYV);
                    }
                });

                return buchungenfiltered;
            }


            /// <summary>
            /// Turns each filtered booking into one or more report bookings, built from the booking
            /// and its additional amounts, and writes one row for each in the sorted order.
            /// </summary>
            void Assign(List<IBuchung> buchungen, Dictionary<ReportColumn, Dictionary<long, BuchungBilanzBase>> columnValues)
            {
                ReportTable table = CreateTable();

                foreach (IBuchung buchungArg in buchungen)
                { 
                    var buchungBilanzBase = buchungArg as BuchungBilanzBase;

                    List<ReportBuchung> reportBuchungen = new List<ReportBuchung>(ReportBuchung.CreateBuchungen(buchungBilanzBase, buchungArg.ZusatzBetraege));
                    foreach (ReportBuchung reportBuchung in reportBuchungen)
                    {
                        // A split is only considered once the table holds more than 4000 rows and
                        // the data manager does not ask for one table; from then on the check
                        // repeats before every row until IsTableSplitFavorable, with twice the
                        // default row height, agrees and a fresh table starts.
                        if (!DataManager.IfPossibleGenerateOneTable && table.Rows.Count > 4000)
                        {
                            AutoSizeColumns();

                            if (IsTableSplitFavorable(table, DefaultRowHeight * 2))
                            {
                                //neue Tabelle
                                table = CreateTable();
                            }
                        }

                        ReportTableRow row = table.AddRow();
                        foreach (ReportTableColumn column in table.Columns)
                        {
                            ReportTableCell cell = table.GetCell(row, column);

                            if (this.IsColumnBuchungValue(column.ReportColumn.Type))
                            {
                                Dictionary<long, BuchungBilanzBase> buchWDict;
                                // A booking-value cell stays empty unless this column's data
                                // contains the booking, that is, the booking lies in the column's
                                // range. Example: a booking dated in May fills a January to
                                // December column but not a January to March column on the same
                                // row.
                                if (columnValues.TryGetValue(column.ReportColumn, out buchWDict) && buchWDict.ContainsKey(buchungBilanzBase.Id))
                                {
                                    string value;
                                    object valueReport;

                                    // The list's InTEuro flag is passed through so the value is
                                    // read in the list's amount setting.
                                    if (DataManager.GetBuchungValue(this.TableList, reportBuchung, column.ReportColumn.Type, this.TableList.InTEuro, out value, out valueReport))
                                    {
                                        //bei scrollentable kürzt der TextView das auf andere kopierte
                                        //wiedergegeben value-> CheckCutting hilft das verhindern.
                                        cell.Value = DataManager.CheckCuttingText(cell, value);
                                    }

                                    if (column.ReportColumn.Type == ReportColumnType.KontoNr || column.ReportColumn.Type == ReportColumnType.KontoBez)
                                    {
                                        // Account columns also carry the account object as
                                        // Userdata; GetKontoId(false) serves the account columns
                                        // and GetKontoId(true) the contra-account columns.
                                        cell.Userdata = DataManager.GetKonto(this.TableList, reportBuchung.GetKontoId(false));
                                    }
                                    else if (column.ReportColumn.Type == ReportColumnType.GKontoNr || column.ReportColumn.Type == ReportColumnType.GKontoBez)
                                    {
                                        cell.Userdata = DataManager.GetKonto(this.TableList, reportBuchung.GetKontoId(true));
                                    }
                                }
                            }
                            else if (column.ReportColumn.Type == ReportColumnType.Calculation)
                            {
                                string value;
                                object valueReport;
                                // A calculation cell gets a value only when the formula evaluates;
                                // otherwise it stays empty.
                                if (Formula(table, column, this.TableList.InTEuro, reportBuchung, columnValues, out value, out valueReport))
                                {
                                    cell.Value = DataManager.CheckCuttingText(cell, value);
                                }
                            }
                            else if (column.ReportColumn.Type == ReportColumnType.FixText && !string.IsNullOrEmpty(column.ReportColumn.FixText.GetText(TableList.LanguageCulture)))
                            {
                                // Fixed-text columns repeat the text in the list's language on
                                // every row; an empty text leaves the cell empty.
                                cell.Value = DataManager.CheckCuttingText(cell, column.ReportColumn.FixText.GetText(TableList.LanguageCulture));
                            }
                        }
                    }
                }

                // Sizes columns after every row is written, also when no split check ever ran.
                AutoSizeColumns();
            }

            /// <summary>
            /// The first table gets its column titles calculated; each later table is created by
            /// passing the current last table to AddTable.
            /// </summary>
            ReportTable CreateTable()
            {
                ReportTable table;
                if (TableList.Tables.Count == 0)
                {
                    table = TableList.AddTable();
                    DataManager.CalculateColumnTitles(table);
                }
                else
                {
                    table = TableList.AddTable(TableList.Tables[TableList.Tables.Count - 1]);
                }
                return table;
            }

            /// <summary>
            /// Lists the column types whose content is read from a booking through GetBuchungValue;
            /// Calculate loads data only for these and Assign fills them per booking. Calculation
            /// and FixText are not among them and are handled separately.
            /// </summary>
            bool IsColumnBuchungValue(Design.ReportColumnType col)
            {
                return col == Vallalia.Rechnungswesen.Design.ReportColumnType.Umbuchungsnummer ||
                    col == Vallalia.Rechnungswesen.Design.ReportColumnType.KontoNr ||
                    col == Vallalia.Rechnungswesen.Design.ReportColumnType.KontoBez ||
                    col == Vallalia.Rechnungswesen.Design.ReportColumnType.GKontoNr ||
                    col == Vallalia.Rechnungswesen.Design.ReportColumnType.GKontoBez ||
                    col == Vallalia.Rechnungswesen.Design.ReportColumnType.Belegdatum ||
                    col == Vallalia.Rechnungswesen.Design.ReportColumnType.Belegnummer ||
                    col == Vallalia.Rechnungswesen.Design.ReportColumnType.Belegnummer2 ||
                    col == Vallalia.Rechnungswesen.Design.ReportColumnType.KzSollHaben ||
                    col == Vallalia.Rechnungswesen.Design.ReportColumnType.Betrag ||
                    col == Vallalia.Rechnungswesen.Design.ReportColumnType.Erfassungstext ||
                    col == Vallalia.Rechnungswesen.Design.ReportColumnType.Steuerschluessel ||
                    col == Vallalia.Rechnungswesen.Design.ReportColumnType.Skonto ||
                    col == Vallalia.Rechnungswesen.Design.ReportColumnType.SteuerschluesselSkonto ||
                    col == Vallalia.Rechnungswesen.Design.ReportColumnType.Kostenstelle ||
                    col == Vallalia.Rechnungswesen.Design.ReportColumnType.Kostentraeger ||
                    col == Vallalia.Rechnungswesen.Design.ReportColumnType.Vorsteuer ||
                    col == Vallalia.Rechnungswesen.Design.ReportColumnType.Umsatzsteuer ||
                    col == Vallalia.Rechnungswesen.Design.ReportColumnType.Faelligkeitsdatum ||
                    col == Vallalia.Rechnungswesen.Design.ReportColumnType.Periode;
            }

            /// <summary>
            /// Evaluates a calculation column for one report booking; returns false with both
            /// outputs null when the column is not a calculation or its formula is blank.
            /// </summary>
            bool Formula(ReportTable table, ReportTableColumn column, bool inTEuro, ReportBuchung buchung, Dictionary<ReportColumn, Dictionary<long, BuchungBilanzBase>> columnValues, out string valueDisplay, out object valueOriginal)
            {
                string formula = (column.ReportColumn.Formula.Formula + "").Trim();
                if (column.ReportColumn.Type != ReportColumnType.Calculation || string.IsNullOrEmpty(formula))
                {
                    valueDisplay = null;
                    valueOriginal = null;

                    return false;
                }

                // Called by the parser for each referenced column: an unknown column yields an
                // error text, while a column without data, a booking outside that column's range
                // or a failed lookup yields 0; otherwise the displayed value is parsed as a
                // decimal.
                Converter<ReportColumn, string> GetFormulaValueCallback = delegate (ReportColumn item)
                {
                    ReportTableColumn reportColumn = table.FindColumn(item);
                    if (reportColumn == null)
                    {
                        return "!Unbekannte Spaltenangabe!";
                    }

                    Dictionary<long, BuchungBilanzBase> buchWDict;

                    if (!columnValues.TryGetValue(reportColumn.ReportColumn, out buchWDict))
                    {
                        return "0";
                    }
                    if (!buchWDict.ContainsKey(buchung.Buchung.Id))
                    {
                        return "0";
                    }

                    string value;
                    object valueReport;
                    if (!DataManager.GetBuchungValue(table.ParentList, buchung, reportColumn.ReportColumn.Type, inTEuro, out value, out valueReport))
                    {
                        return "0";
                    }

                    decimal valueDecimal;
                    // TryParse uses the current culture and leaves 0 when the text is not a
                    // number, so a non-numeric column counts as 0.
                    decimal.TryParse(value, out valueDecimal);
                    return valueDecimal.ToString();
                };

                // References in the formula are replaced with the callback values before
                // GetFormulaValue evaluates the result.
                formula = ReportFormulaParser.ParseFormula(table.ParentList.Report, formula, GetFormulaValueCallback);

                return DataManager.GetFormulaValue(formula, out valueDisplay, out valueOriginal);
            }

            /// <summary>
            /// When disposing, the report design and settings references are released before the
            /// base class cleans up.
            /// </summary>
            protected override void Dispose(bool disposing)
            {
                if (disposing)
                {
                    this.reportBilanz = null;
                    this.settingsBilanz = null;
                }

                base.Dispose(disposing);
            }

        } // -BilanzUmb

    }
}
