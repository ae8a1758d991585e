/*
 * Builds the profit-distribution list of a balance report: one row per Gesellschafter and a bold
 * sum row. Each row has an amount column for each distribution component and a total column.
 * Assign first adds the report columns to reportBilanz: a name column, then nine Saldo columns,
 * each preceded by a hidden spacer column. Unless UnbewegteSpalten is set, it hides component
 * columns that no Gesellschafter uses, then fills a table from CreateTable row by row. Any page
 * width left over is finally shared out over spacer columns to widen the gaps. GewManagerExtended
 * routes a GewManager's loading of accounts and structure through the owning ReportDataManager.
 */
using System;
using Vallalia.ComponentModel;
using System.Collections.Generic;
using System.Linq;
using Vallalia.Datalayer;
using Vallalia.Rechnungswesen.Gew;
using Vallalia.Anlag.Lib;
using Vallalia.Rechnungswesen.Design;
using Vallalia.Korrespondenz;
using Vallalia.Korrespondenz.Bausteine;
using Vallalia.Connector;
using vallaliaR = Vallalia.AuswertungenLib.Properties.Resources;
using Vallalia.Languages;
using System.Drawing;
using Vallalia.BusinessObjects;

namespace Vallalia.Rechnungswesen.Data
{
    public partial class ReportDataManager : IDisposable, INotifyStatusChanged
    {
        public sealed partial class BilanzErgebnisverwendung : ExtendedDataManager
        {
            /// <summary>
            /// GewManager whose account and structure loading goes through the ReportDataManager's
            /// CheckLoad methods instead of the base class's own loading; it takes the base pool
            /// from that same data manager.
            /// </summary>
            private sealed class GewManagerExtended : GewManager
            {
                ReportDataManager dataManager;
                System.Globalization.CultureInfo languageCulture;
                /// <summary>
                /// Both references are released again in Dispose, so the instance must not load
                /// anything after being disposed.
                /// </summary>
                internal GewManagerExtended(ReportDataManager dataManager, System.Globalization.CultureInfo languageCulture)
                    : base(dataManager.Pool)
                {
                    this.dataManager = dataManager;
                    this.languageCulture = languageCulture;
                }

                /// <summary>
                /// Delegates to the data manager with the same client id and key date, so the
                /// GewManager and the report read accounts through the same call.
                /// </summary>
                protected override Sachkonten LoadSachkonten(long mandantid, DateTime stichtag)
                {
                    return dataManager.CheckLoadSachkonten(mandantid, stichtag);
                }

                /// <summary>
                /// The passed sachkonten is ignored; only the client id, structure id, key date and
                /// the culture from the constructor reach the data manager, with false passed as a
                /// fixed argument.
                /// </summary>
                protected override GliederungCalculator LoadGliederung(Stammdaten.Mandant mandant, Sachkonten sachkonten
                    , long gliederungId, DateTime stichtag)
                {
                    return dataManager.CheckLoadGliederung(mandant.Id, gliederungId, stichtag, false, languageCulture);
                }

                /// <summary>
                /// Drops the references only on explicit disposal and always lets the base class
                /// finish its own cleanup.
                /// </summary>
                protected override void Dispose(bool disposing)
                {
                    if (disposing)
                    {
                        dataManager = null;
                        languageCulture = null;
                    }
                    base.Dispose(disposing);
                }
            }

            /// <summary>
            /// Fills the report for one client: column setup, optional hiding of unused components,
            /// one table row per Gesellschafter plus the sum, then spreading of spare width.
            /// </summary>
            private void Assign(GewMandant mandant)
            {
                // Name column; it widens to its text and is excluded from the border and header
                // styling below.
                Design.ReportColumn rpColName = reportBilanz.AddColumn(Design.ReportColumnType.Bezeichnung2);
                rpColName.ExpandWidth = ReportExpands.CellText;

                // Spacer columns are kept in emptyCols so the width pass at the end can find them
                // among the table columns.
                var firstEmptyCol = AddEmptyColumn();

                var emptyCols = new List<Design.ReportColumn>();
                emptyCols.Add(firstEmptyCol);

                // Titles hold \r\n so the column headers break over several lines.
                var saldoTaetig = AddSaldoColumn("Tätigkeits-\r\nvergütung");
                emptyCols.Add(AddEmptyColumn());

                var saldoTantieme = AddSaldoColumn("Tantieme");
                emptyCols.Add(AddEmptyColumn());

                var saldoDarlehen = AddSaldoColumn("Darlehens-\r\nverzinsung");
                emptyCols.Add(AddEmptyColumn());

                var saldoGebrauch = AddSaldoColumn("Gebrauchs-\r\nüberlassung");
                emptyCols.Add(AddEmptyColumn());

                var saldoSonstig = AddSaldoColumn("Sonstige\r\nVergütung");
                emptyCols.Add(AddEmptyColumn());

                var saldoRestverteilung = AddSaldoColumn("Restverteilung");
                emptyCols.Add(AddEmptyColumn());

                var saldoRuecklV = AddSaldoColumn("Anteile an der\r\nRücklagen-\r\nveränderung");
                emptyCols.Add(AddEmptyColumn());

                var saldoRestJahresBilg = AddSaldoColumn("Anteil am\r\nrestlichen\r\nJahres- bzw.\r\nBilanzergebnis");
                emptyCols.Add(AddEmptyColumn());

                // The total column has no spacer after it, so there are nine spacer columns for
                // nine amount columns.
                var saldoAnteil = AddSaldoColumn("Ergebnisanteil\r\ngesamt");

                // Starts from all eight component columns and removes each one for which any
                // Gesellschafter has a non-zero value. Whatever remains is zero for everyone and
                // gets hidden. The total column is never hidden.
                if (!settingsBilanz.ListeErgebnisverwendung.UnbewegteSpalten)
                {
                    var toHide = new List<Design.ReportColumn> { saldoTaetig, saldoTantieme, saldoDarlehen, saldoGebrauch, saldoSonstig, saldoRestverteilung, saldoRuecklV, saldoRestJahresBilg };
                    foreach (var v in mandant.Gesellschafter)
                    {
                        // Every Gesellschafter entry is read as Gewinnverteilung except
                        // Restverteilung, which GewVerteilung already provides.
                        if (((Gewinnverteilung)v).Taetigkeitsverguetung != decimal.Zero)
                            toHide.Remove(saldoTaetig);
                        if (((Gewinnverteilung)v).Tantieme != decimal.Zero)
                            toHide.Remove(saldoTantieme);
                        if (((Gewinnverteilung)v).Darlehensverzinsung != decimal.Zero)
                            toHide.Remove(saldoDarlehen);
                        if (((Gewinnverteilung)v).Gebrauchsueberlassung != decimal.Zero)
                            toHide.Remove(saldoGebrauch);
                        if (((Gewinnverteilung)v).SonstigeVerguetung != decimal.Zero)
                            toHide.Remove(saldoSonstig);
                        if (v.Restverteilung != decimal.Zero)
                            toHide.Remove(saldoRestverteilung);
                        if (((Gewinnverteilung)v).AnteileAnRuecklVeraend != decimal.Zero)
                            toHide.Remove(saldoRuecklV);
                        if (((Gewinnverteilung)v).AnteilAmRestlJahresBilanzErg != decimal.Zero)
                            toHide.Remove(saldoRestJahresBilg);
                    }
                    foreach (var v in toHide)
                        v.Hidden = true;
                }

                // The first spacer column is passed so CreateTable can leave it out of the header
                // borders.
                var tb = CreateTable(firstEmptyCol);

                // Copy of the Gesellschafter list with the sum appended last, so the sum row
                // always closes the table. The client's own list is left unchanged.
                var mandVals = new List<GewVerteilung>(mandant.Gesellschafter);
                mandVals.Add(mandant.Summe);
                foreach (var g in mandVals)
                {
                    ReportTableRow row1, row2, row0;
                    // The sum row is framed by two small spacer rows: the one above carries a top
                    // border and the one below a double bottom border. Other Gesellschafter get a
                    // single row.
                    if (g == mandant.Summe)
                    {
                        row2 = tb.AddRowEmpty();
                        row1 = tb.AddRow();
                        row0 = tb.AddRowEmpty();
                    }
                    else
                    {
                        row1 = tb.AddRow();
                        row0 = null;
                        row2 = null;
                    }
                    // Blank row after every entry, including after the sum block.
                    tb.AddRowEmpty();

                    foreach (ReportTableColumn col in tb.Columns)
                    {
                        ReportTableCell cell;
                        if (row2 != null)
                        {
                            cell = tb.GetCell(row2, col);
                            cell.Value = "  ";
                            cell.FontSize = 4;
                            // Name and first spacer columns get no rule, so the lines run only
                            // under the amount area.
                            if (col.ReportColumn != rpColName && col.ReportColumn != firstEmptyCol)
                                cell.BorderTop = 1;
                        }

                        if (row0 != null)
                        {
                            cell = tb.GetCell(row0, col);
                            cell.Value = "  ";
                            cell.FontSize = 4;
                            if (col.ReportColumn != rpColName && col.ReportColumn != firstEmptyCol)
                            {
                                cell.BorderBottom = 1;
                                cell.BorderBottomDoubleLine = true;
                            }
                        }

                        // Cells in spacer columns match no branch below and keep no value; only
                        // the bold style of the sum row is set on them.
                        cell = tb.GetCell(row1, col);
                        if (g == mandant.Summe)
                            cell.FontStyle = System.Drawing.FontStyle.Bold;

                        if (col.ReportColumn == rpColName)
                        {
                            if (g == mandant.Summe)
                                cell.Value = "Summe";
                            else
                                cell.Value = ((Gewinnverteilung)g).Gesellschafter.Person != null
                                    ? ((Gewinnverteilung)g).Gesellschafter.Person.GetFullName()
                                    : ((Gewinnverteilung)g).Gesellschafter.Nummer.ToString();
                            cell.FontStyle = System.Drawing.FontStyle.Bold;
                        }
                        else if (col.ReportColumn == saldoTaetig)
                        {
                            // With InTEuro every amount is divided by 1000 before N2 formatting;
                            // for example, 12345.6 is shown as 12.35 (digits grouped per the
                            // current culture).
                            cell.Value = (((Gewinnverteilung)g).Taetigkeitsverguetung / (TableList.InTEuro ? 1000 : 1)).ToString("N2");
                        }
                        else if (col.ReportColumn == saldoTantieme)
                        {
                            cell.Value = (((Gewinnverteilung)g).Tantieme / (TableList.InTEuro ? 1000 : 1)).ToString("N2");
                        }
                        else if (col.ReportColumn == saldoDarlehen)
                        {
                            cell.Value = (((Gewinnverteilung)g).Darlehensverzinsung / (TableList.InTEuro ? 1000 : 1)).ToString("N2");
                        }
                        else if (col.ReportColumn == saldoGebrauch)
                        {
                            cell.Value = (((Gewinnverteilung)g).Gebrauchsueberlassung / (TableList.InTEuro ? 1000 : 1)).ToString("N2");
                        }
                        else if (col.ReportColumn == saldoSonstig)
                        {
                            cell.Value = (((Gewinnverteilung)g).SonstigeVerguetung / (TableList.InTEuro ? 1000 : 1)).ToString("N2");
                        }
                        else if (col.ReportColumn == saldoRestverteilung)
                        {
                            cell.Value = (g.Restverteilung / (TableList.InTEuro ? 1000 : 1)).ToString("N2");
                        }
                        else if (col.ReportColumn == saldoRuecklV)
                        {
                            cell.Value = (((Gewinnverteilung)g).AnteileAnRuecklVeraend / (TableList.InTEuro ? 1000 : 1)).ToString("N2");
                        }
                        else if (col.ReportColumn == saldoRestJahresBilg)
                        {
                            cell.Value = (((Gewinnverteilung)g).AnteilAmRestlJahresBilanzErg / (TableList.InTEuro ? 1000 : 1)).ToString("N2");
                        }
                        else if (col.ReportColumn == saldoAnteil)
                        {
                            cell.Value = (g.ErgebnisanteilGesamt / (TableList.InTEuro ? 1000 : 1)).ToString("N2");
                        }
                    }
                    // Runs once per added entry, so the widths reflect all rows written so far.
                    AutoSizeColumns();
                }

                // Sums the widths of the visible columns of the first table only; that result is
                // then used for every table in the loop below.
                var spaceWidth = (uint)0;
                foreach (ReportTableColumn col in TableList.Tables[0].Columns)
                {
                    if (col.Visible)
                        spaceWidth += col.Width;
                }
                var pageWidth = (uint)this.GetUseablePageSize(this.TableList.Tables[0], 0).Width;
                // Spare width in unsigned arithmetic, clamped to 0 when the columns already fill
                // or exceed the page.
                spaceWidth = pageWidth > spaceWidth ? pageWidth - spaceWidth : 0;

                if (spaceWidth > 0)
                {
                    var letter = DataManager.GetLetterSize(settingsBilanz.FontName, 4, System.Drawing.FontStyle.Regular, ' ');
                    // Minimum gap: twice the width of a space at font size 4, the same size as the
                    // spacer rows.
                    var w = (uint)Math.Ceiling(letter.Width * 2);
                    foreach (ReportTable t in this.TableList.Tables)
                    {
                        var visLetters = new List<ReportTableColumn>(emptyCols.Count);

                        var nextVisible = false;
                        // Picks one spacer per gap. After a spacer is taken, later columns are
                        // skipped until a visible column appears. So when Tantieme is hidden, the
                        // spacers before and after it collapse into one gap.
                        foreach (ReportTableColumn c in t.Columns)
                        {
                            if (!nextVisible && emptyCols.Contains(c.ReportColumn))
                            {
                                visLetters.Add(c);
                                nextVisible = true;
                            }
                            else
                            {
                                if (c.Visible)
                                    nextVisible = false;
                            }
                        }

                        // Even split over the chosen gaps; for example, 300 spare units over 6
                        // gaps gives 50 each.
                        var smallW = spaceWidth / (uint)visLetters.Count;
                        // Gaps narrower than the minimum are not shown at all, so the spacers stay
                        // hidden rather than becoming too thin.
                        if (smallW >= w)
                        {
                            foreach (ReportTableColumn c in visLetters)
                            {
                                c.Visible = true;
                                c.Width = smallW;
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Amount column of type Saldo, 20 wide, widening to its text; CreateTable puts the
            /// EUR/TEUR unit under each such column.
            /// </summary>
            Design.ReportColumn AddSaldoColumn(string title)
            {
                Design.ReportColumn col = reportBilanz.AddColumn(Design.ReportColumnType.Saldo);
                col.ExpandWidth = ReportExpands.CellText;
                col.Title = title;
                col.Width = 20;
                return col;
            }

            /// <summary>
            /// Spacer column: fixed text, fixed width and hidden, until the width pass in Assign
            /// makes it visible.
            /// </summary>
            Design.ReportColumn AddEmptyColumn()
            {
                Design.ReportColumn col = reportBilanz.AddColumn(Design.ReportColumnType.FixText);
                col.ExpandWidth = ReportExpands.None;
                col.Hidden = true;
                return col;
            }

            /// <summary>
            /// Returns a new table for the report's column layout. Later calls base the new table
            /// on the last one in the list, so the header styling is only done once.
            /// </summary>
            ReportTable CreateTable(Design.ReportColumn firstEmptyColumn)
            {
                ReportTable tb;
                if (this.TableList.Tables.Count > 0)
                {
                    tb = this.TableList.AddTable(this.TableList.Tables[this.TableList.Tables.Count - 1]);
                }
                else
                {
                    // Header row 1 gets a bottom rule and bottom alignment on every column except
                    // the name and first spacer; Saldo columns also get the unit, TEUR when
                    // InTEuro is set, otherwise EUR.
                    tb = this.TableList.AddTable(3, 0);
                    foreach (ReportTableColumn col in tb.Columns)
                    {
                        ReportTableCell cell = tb.GetCell(tb.RowHeaders[1], col);
                        if (col.ReportColumn != firstEmptyColumn
                            && col.ReportColumn.Type != Design.ReportColumnType.Bezeichnung2)
                        {
                            col.AlignmentVert = ReportAlignmentVert.Bottom;
                            cell.BorderBottom = 1;
                            
                            if (col.ReportColumn.Type == Design.ReportColumnType.Saldo)
                            {
                                cell.Value = (this.TableList.InTEuro ? "T" : "") + "EUR";
                            }
                        }

                        // Header row 0 is reset to plain top-aligned text with no borders on every
                        // column.
                        cell = tb.GetCell(tb.RowHeaders[0], col);
                        cell.AlignmentVert = ReportAlignmentVert.Top;
                        cell.FontStyle = FontStyle.Regular;
                        cell.BorderLeft = cell.BorderRight = cell.BorderBottom = cell.BorderTop = 0;
                    }

                    // Runs after the header cells are styled; this is the only call in this file
                    // that supplies column titles.
                    DataManager.CalculateColumnTitles(tb);
                }

                return tb;
            }
        }
    }
}
