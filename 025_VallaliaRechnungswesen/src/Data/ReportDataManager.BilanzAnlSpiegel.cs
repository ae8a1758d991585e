/*
 * Builds the asset-schedule report from a Bilanzgliederung. Calculate first clears all per-run
 * dictionaries. If no Gliederung is set it writes an info table; otherwise it collects the
 * Mandanten, consolidated or not. For each value column it builds one CalcZeitraum per Mandant,
 * loads accounts and the Gliederung, and computes its values once for all distinct periods. It
 * then hands the printable positions to Assign, adds a global sum, then either adds a footnote or
 * hides the AfaKzAbwWerte columns, and finally sizes the columns and draws the raster.
 */
using System;
using System.Collections.Generic;
using Vallalia.Anlag.Lib;
using Vallalia.ComponentModel;
using Vallalia.Rechnungswesen.Design;
using DrariRia;

namespace Vallalia.Rechnungswesen.Data
{
    public partial class ReportDataManager
    {
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public sealed partial class BilanzAnlSpiegel : ExtendedDataManager
        {
            private Vallalia.Rechnungswesen.Design.ReportBilanz reportBilanz;
            private ReportSettingsBilanz settingsBilanz;
            /// <summary>
            /// Per report column, the periods to evaluate, with one entry per Mandant in the order
            /// of pMandInfos.
            /// </summary>
            private readonly Dictionary<ReportColumn, List<GliederungCalculator.CalcZeitraum>> zeitraeume;
            private readonly Dictionary<ReportTableRow, Dictionary<ReportColumn, List<Decimal>>> uebertrag;
            private readonly Dictionary<GliederungCalculator.Positionwert, bool> positionSums;
            private readonly Dictionary<GliederungCalculator.Positionwert, uint> positionEbeneWidths;
            private readonly Dictionary<Vallalia.Rechnungswesen.GliederungCalculator.WertBase, KeyValuePair<int, int>> asChildInfos;
            private readonly Dictionary<GliederungCalculator.Positionkontenwert, List<AfaWgKonto>> kontoAfaKonten;
            /// <summary>
            /// Twice the height of a regular 'X' in the table font, measured on each Calculate run.
            /// </summary>
            private uint uebertragHeight;
            /// <summary>
            /// Twice the width of a bold 'X' in the report's font, measured on each Calculate run.
            /// </summary>
            private uint defaultPosNrWidth;
            /// <summary>
            /// Reset to false by Calculate and read after Assign and AddGlobalSum to choose between
            /// the footnote and hiding the AfaKzAbwWerte columns.
            /// </summary>
            private bool existsAbwBilanzwerte;

            internal BilanzAnlSpiegel(
                ReportDataManager dataManager,
                ReportTableList tableList,
                Vallalia.Rechnungswesen.Design.ReportBilanz reportBilanz,
                ReportSettingsBilanz settingsBilanz)
                : base(dataManager, tableList)
            {
                this.reportBilanz = reportBilanz;
                this.settingsBilanz = settingsBilanz;
                this.zeitraeume = new Dictionary<ReportColumn, List<GliederungCalculator.CalcZeitraum>>();
                this.uebertrag = new Dictionary<ReportTableRow, Dictionary<ReportColumn, List<Decimal>>>();
                this.positionSums = new Dictionary<GliederungCalculator.Positionwert, bool>();
                this.positionEbeneWidths = new Dictionary<GliederungCalculator.Positionwert, uint>();
                this.asChildInfos = new Dictionary<GliederungCalculator.WertBase, KeyValuePair<int, int>>();
                this.kontoAfaKonten = new Dictionary<GliederungCalculator.Positionkontenwert, List<AfaWgKonto>>();
            }

            internal void Calculate()
            {
                this.existsAbwBilanzwerte = false;
                this.zeitraeume.Clear();
                this.uebertrag.Clear();
                this.positionSums.Clear();
                this.positionEbeneWidths.Clear();
                this.asChildInfos.Clear();
                this.kontoAfaKonten.Clear();
                // A GliederungId of 0 means none is configured; the report then holds only the
                // info text.
                if (this.settingsBilanz.ListeAnlSpiegel.GliederungId == 0L)
                {
                    this.SetInfoTable("Keine Bilanzgliederung angegeben.");
                }
                else
                {
                    KontenwertArt kontenwertArt = KontenwertArt.Saldosumme;
                    // The value type is EaBilanz for EinAusgangsBilanz settings and Saldosumme for
                    // every other source.
                    if (this.settingsBilanz.WertHerkunft == BuchungBilanzTypen.EinAusgangsBilanz)
                        kontenwertArt = KontenwertArt.EaBilanz;
                    //Zusätzlich zu dem sich hier localen Mandanten werden im Konsolidierungsfall noch andere Mandanten (Töchter-Mandanten) mit Salden versorgt.
                    //Dadurch ist folgender Eintrag im localen Mandanten hinzuzufügen.
                    var pMandInfos = new Dictionary<long, DrariRia.Mandant>();
                    pMandInfos.Add(this.TableList.Mandant.Id, this.TableList.Mandant);
                    // Consolidation happens only when the list setting asks for it and the
                    // report's Mandant is a Hauptbetrieb.
                    var konsolidieren = this.settingsBilanz.ListeAnlSpiegel.Konsolidiert && this.TableList.Mandant.IsHauptbetrieb;
                    if (konsolidieren)
                    {
                        //Die anderen Konsolidierungs-Mandanten einmalig ermitteln (der im Hinblick auf Zeiträume nicht mehr aktuelle Mandant soll aber auch enthalten sein.
                        foreach (var kons in GliederungCalculator.LoadKonsolidierungsMandanten(this.DataManager.Pool, this.TableList.Mandant.Id, this.TableList.Stichtag).Values)
                        {
                            // Skips Mandanten already in the dictionary, including the local one,
                            // so Add cannot throw on a duplicate key.
                            if (pMandInfos.ContainsKey(kons.Id))
                                continue;
                            var kMand = this.DataManager.CheckLoadMandant(kons.Id);
                            pMandInfos.Add(kons.Id, kMand);
                        }
                    }
                    var zvDictionary = new Dictionary<GliederungCalculator.CalcZeitraum, object>();
                    foreach (var column in this.reportBilanz.Columns)
                    {
                        // Only columns with calculated values or AfaKzAbwWerte need periods; all
                        // others are skipped.
                        if (!this.IsColumnCalcValue(column) && column.Type != ReportColumnType.AfaKzAbwWerte)
                            continue;
                        ReportDataManager.TimeRange timeRange;
                        if (DataManager.GetZeitraum(TableList, column, out timeRange))
                        {
                            var kontenwert = GliederungCalculator.Kontenwert.None;
                            // Saldo, AfaKzAbwWerte and WG-account columns use SaldoMitEB, Eb uses
                            // EB, and any other column keeps None.
                            if (column.Type == ReportColumnType.Saldo || column.Type == ReportColumnType.AfaKzAbwWerte)
                                kontenwert = GliederungCalculator.Kontenwert.SaldoMitEB;
                            else if (column.Type == ReportColumnType.Eb)
                                kontenwert = GliederungCalculator.Kontenwert.EB;
                            else if (this.IsWgKontoCalcValue(column.Type))
                                kontenwert = GliederungCalculator.Kontenwert.SaldoMitEB;

                            var pzs = new List<GliederungCalculator.CalcZeitraum>();
                            foreach (var mand in pMandInfos.Values)
                            {
                                GliederungCalculator.CalcZeitraum pz;
                                // The local Mandant uses the short constructor, while each other
                                // Mandant's period also carries its id and number.
                                if (mand.Id == this.TableList.Mandant.Id)
                                    pz = new GliederungCalculator.CalcZeitraum(timeRange.Beginn, timeRange.Ende, kontenwertArt, kontenwert);
                                else
                                    pz = new GliederungCalculator.CalcZeitraum(timeRange.Beginn, timeRange.Ende, kontenwertArt, mand.Id, mand.Nummer, kontenwert, true);
                                pzs.Add(pz);
                                // The dictionary works as a set under CalcZeitraum's equality, so
                                // a period shared by several columns is passed to
                                // GetPositionswerte only once.
                                if (!zvDictionary.ContainsKey(pz))
                                    zvDictionary.Add(pz, null);
                            }
                            this.zeitraeume.Add(column, pzs);
                        }
                    }
                    // If no column produced a period, the method returns without building any
                    // table.
                    if (this.zeitraeume.Count == 0)
                        return;
                    this.uebertragHeight = (uint)this.DataManager.GetLetterSize(this.TableList.Settings.FontName, this.TableList.Settings.FontSize, System.Drawing.FontStyle.Regular, 'X').Height;
                    this.uebertragHeight *= 2U;
                    this.DataManager.OnStatusChanged(new StatusChangedEventArgs("Sachkonten werden geladen...", -3));
                    this.DataManager.CheckLoadSachkonten(this.TableList.Mandant.Id, this.TableList.Stichtag);
                    this.DataManager.OnStatusChanged(new StatusChangedEventArgs("Debitoren werden geladen...", -3));
                    this.DataManager.CheckLoadDebitoren(this.TableList.Mandant.Id, this.TableList.Stichtag);
                    this.DataManager.OnStatusChanged(new StatusChangedEventArgs("Kreditoren werden geladen...", -3));
                    this.DataManager.CheckLoadKreditoren(this.TableList.Mandant.Id, this.TableList.Stichtag);
                    this.DataManager.OnStatusChanged(new StatusChangedEventArgs("Gliederung wird geladen ...", -3));
                    GliederungCalculator gliederungCalculator1 = this.DataManager.CheckLoadGliederung(this.TableList.Mandant.Id, this.settingsBilanz.ListeAnlSpiegel.GliederungId, this.TableList.Stichtag, true, this.TableList.LanguageCulture);
                    if (gliederungCalculator1 == null)
                        throw new ArgumentException("Gliederung mit der Id " + this.settingsBilanz.ListeAnlSpiegel.GliederungId + " konnte nicht geladen werden.");
                    bool useVerdichtungskonto = gliederungCalculator1.UseVerdichtungskonto;
                    // The setting is changed only for this run, and the finally block restores the
                    // previous value even if the calculation throws.
                    gliederungCalculator1.UseVerdichtungskonto = this.settingsBilanz.ListeAnlSpiegel.UseVerdichtungskonto;
                    GliederungCalculator.Gliederungswerte gliederungswerte;
                    try
                    {
                        this.DataManager.OnStatusChanged(new StatusChangedEventArgs("Gliederung wird berechnet ...", -3));
                        gliederungswerte = gliederungCalculator1.GetPositionswerte(this.DataManager.Pool, this.DataManager.PoolVb, this.TableList.Stichtag, new List<GliederungCalculator.CalcZeitraum>(zvDictionary.Keys), TableList.Wirtschaftsjahr.Kontenplan.Nummer, konsolidieren ? GliederungCalculator.GliederungswerteListenTypen.Konsolidiert : GliederungCalculator.GliederungswerteListenTypen.Aktuell);
                    }
                    finally
                    {
                        gliederungCalculator1.UseVerdichtungskonto = useVerdichtungskonto;
                    }
                    var sizePosNr = this.DataManager.GetLetterSize(this.settingsBilanz.FontName, this.settingsBilanz.FontSize, System.Drawing.FontStyle.Bold, 'X');
                    //Default posNrWidth wird aus 2 Leerzeichen berechnet.
                    this.defaultPosNrWidth = (uint)(sizePosNr.Width * 2.0f);
                    var hatWerte = false;
                    // A quick check stops at the first printable position before the full list is
                    // built.
                    foreach (var pw in this.GetPrintablePositions(gliederungswerte))
                    {
                        hatWerte = true;
                        break;
                    }
                    if (!hatWerte)
                        return;
                    this.DataManager.OnStatusChanged(new StatusChangedEventArgs("Werte werden aufbereitet...", -3));
                    var poss = new List<GliederungCalculator.Positionwert>(this.GetPrintablePositions(gliederungswerte));
                    if (poss.Count == 0)
                        return;
                    this.Assign(gliederungswerte, poss);
                    // Assign leaves its output in the last table, which receives the global sum
                    // and the footnote.
                    var table = this.TableList.Tables[this.TableList.Tables.Count - 1];
                    this.AddGlobalSum(table);
                    if (this.existsAbwBilanzwerte)
                    {
                        table.AddRowEmpty();
                        var footer2Row = table.AddRowEmpty();
                        var footerCell2 = table.GetCell(footer2Row, table.Columns[0]);
                        this.SetCellBezeichnung(footerCell2, string.Empty, "*) AfA-Werte stimmen nicht mit den Bilanz-Werten überein!", false, 0U);
                    }
                    else
                    {
                        // Without deviating values, the AfaKzAbwWerte columns are hidden in every
                        // table, not just the last one.
                        foreach (var afterTable in this.TableList.Tables)
                        {
                            foreach (var column in afterTable.Columns)
                            {
                                if (column.ReportColumn.Type == ReportColumnType.AfaKzAbwWerte)
                                    column.Visible = false;
                            }
                        }
                    }
                    // Column sizing and the raster come last so that they see every row and every
                    // column's visibility.
                    this.AutoSizeColumns();
                    this.DoRaster(false);
                }
            }
        }
    }
}
