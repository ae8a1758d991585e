/*
 * Lays out a balance sheet and income statement as T-accounts. Each pair of areas (Aktiva/Passiva,
 * Ertrag/Aufwand) is rendered by two BilanzGlied instances on half-size pages, and their tables
 * are placed side by side as inner tables of two-column outer tables. Calculate prepares the
 * halved settings and columns, and MergeTables copies the rows and moves carry-forward rows into a
 * separate bottom row. GlobalSumPositions brings both final sum rows onto the same page and row,
 * and ImageBuchhalter fills the shorter side's empty space with a drawn Z-shaped line.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Linq;
using System.Security.Cryptography;
using C1.C1Preview;
using C1.C1Zip;
using Vallalia.ComponentModel;
using Vallalia.Language;
using Vallalia.Languages;
using Vallalia.Rechnungswesen.Design;
using System.Windows.Forms;
using System.Drawing.Printing;
using Vallalia.Anlag.Lib;
using Vallalia.Interfaces;
using Vallalia.Rechnungswesen;
using Vallalia.Rechnungswesen.AnlagBewegungstypenOrParam;
using Size=System.Drawing.Size;
using Vallalia.Rechnungswesen.SteuerlicheEinstellungen;
using Vallalia.Connector;
using Vallalia.DALCconstants;
using Vallalia.DALCconstants.Enums;
using C1.C1Preview.RenderingSystems;
using Vallalia.Korrespondenz;
using Vallalia.Korrespondenz.Bausteine;
using Vallalia.Rechnungswesen.Declarations;
using Vallalia.Rechnungswesen.RoleManagement;

namespace Vallalia.Rechnungswesen.Data
{
	public partial class ReportDataManager : IDisposable ,  INotifyStatusChanged
	{
		/// <summary>
		/// Builds its tables from inner BilanzGlied results. reportColA and reportColB are the left
		/// and right outer columns, both expanding to page width.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed class BilanzTKonten:ExtendedDataManager
		{
			private ReportBilanz reportBilanz;
			private ReportSettingsBilanz settingsBilanz;
			private ReportColumn reportColA;
			private ReportColumn reportColB;

			internal BilanzTKonten(ReportDataManager dataManager, ReportTableList tableList, ReportBilanz reportBilanz, ReportSettingsBilanz settingsBilanz)
				:base(dataManager, tableList)
			{
				// The report is cloned because Calculate halves and later doubles the widths of
				// its page-expanding columns and prefixes its titles with a line break.
				this.reportBilanz = (ReportBilanz)reportBilanz.Clone();
				this.settingsBilanz = settingsBilanz;
				reportColA = new ReportColumn();
				reportColA.ExpandWidth = ReportExpands.Page;
				reportColB = new ReportColumn();
				reportColB.ExpandWidth = ReportExpands.Page;
			}

			internal void Calculate()
			{
				List<ReportSettingsBilanz.BilanzBereiche[]> list = new List<ReportSettingsBilanz.BilanzBereiche[]>();
				// Selecting Aktiva or Passiva alone still yields the full Aktiva/Passiva pair, and
				// likewise for Ertrag/Aufwand. With neither selected nothing is produced, and a
				// missing Gliederung only writes an info table.
				if ((settingsBilanz.ListeGlied.Bereiche & ReportSettingsBilanz.BilanzBereiche.Aktiva) != 0 || (settingsBilanz.ListeGlied.Bereiche & ReportSettingsBilanz.BilanzBereiche.Passiva) != 0)
					list.Add(new ReportSettingsBilanz.BilanzBereiche[] { ReportSettingsBilanz.BilanzBereiche.Aktiva, ReportSettingsBilanz.BilanzBereiche.Passiva });
				if ((settingsBilanz.ListeGlied.Bereiche & ReportSettingsBilanz.BilanzBereiche.Ertrag) != 0 || (settingsBilanz.ListeGlied.Bereiche & ReportSettingsBilanz.BilanzBereiche.Aufwand) != 0)
					list.Add(new ReportSettingsBilanz.BilanzBereiche[] { ReportSettingsBilanz.BilanzBereiche.Ertrag, ReportSettingsBilanz.BilanzBereiche.Aufwand });
				if (list.Count == 0) return;
				if (settingsBilanz.ListeGlied.GliederungId == 0)
				{
					SetInfoTable("Keine Bilanzgliederung angegeben.");
					return;
				}
				// Each side gets half the page. In landscape the height is halved and the usable
				// column width is taken from that halved height. In portrait the width is halved.
				// In both cases the other dimension loses two letter heights of an X.
				ReportSettingsBilanz settingsBilanzM = (ReportSettingsBilanz)settingsBilanz.Clone();
				settingsBilanzM.PaperKind = PaperKind.Custom;
				uint columnTableWidth;
				if (settingsBilanzM.Landscape)
				{
					settingsBilanzM.PageHeight /= 2;
					settingsBilanzM.PageWidth -= (int)(this.DataManager.GetLetterSize(TableList.Settings.FontName, TableList.Settings.FontSize, FontStyle.Regular, 'X').Height * 2);
					columnTableWidth = (uint)(settingsBilanzM.PageHeight - settingsBilanzM.MarginLeft - settingsBilanzM.MarginRight);
				}
				else
				{
					settingsBilanzM.PageWidth /= 2;
					settingsBilanzM.PageHeight -= (int)(this.DataManager.GetLetterSize(TableList.Settings.FontName, TableList.Settings.FontSize, FontStyle.Regular, 'X').Height * 2);
					columnTableWidth = (uint)(settingsBilanzM.PageWidth - settingsBilanzM.MarginLeft - settingsBilanzM.MarginRight);
				}
				foreach (ReportColumn item in reportBilanz.Columns)
				{
					// Page-expanding columns are halved for the half-width inner reports and
					// doubled back after the merge loop.
					if (item.ExpandWidth == ReportExpands.Page) item.Width /= 2;
				}
				// Each outer column gets half of the modified page width; for example, 105 becomes
				// 52 through unsigned integer division.
				reportColA.Width = (uint)settingsBilanzM.PageWidth / 2;
				reportColB.Width = (uint)settingsBilanzM.PageWidth / 2;
				foreach (ReportColumn item in reportBilanz.Columns)
				{
					if (!string.IsNullOrEmpty(item.Title)) 
					{
						// Prefixes a line break to each non-empty title and, if present, to its
						// text for the current language.
						item.Title = "\r\n" + item.Title;
						string titleCult;
						if (TableList.LanguageCulture != null && item.TitleLanguages.TryGetValue(TableList.LanguageCulture.Name, out titleCult) && !string.IsNullOrEmpty(titleCult))
						{
							item.TitleLanguages[TableList.LanguageCulture.Name] = "\r\n" + titleCult;
						}
					}
				}
			
				foreach (ReportSettingsBilanz.BilanzBereiche[] bereiche in list)
				{
					// Side A gets the first area of the pair and side B the second, each with its
					// own table list so the two BilanzGlied runs produce separate tables. A pair
					// where both sides produce no tables is skipped.
					ReportSettingsBilanz settingsBilanzA = (ReportSettingsBilanz)settingsBilanzM.Clone();
					settingsBilanzA.ListeGlied.Bereiche = bereiche[0];
					ReportSettingsBilanz settingsBilanzB = (ReportSettingsBilanz)settingsBilanzM.Clone();
					settingsBilanzB.ListeGlied.Bereiche = bereiche[1];
					ReportTableList tableListA = new ReportTableList(reportBilanz, settingsBilanzA, TableList.Mandant, TableList.Wirtschaftsjahr, TableList.Stichtag, TableList.LanguageCulture);
					ReportTableList tableListB = new ReportTableList(reportBilanz, settingsBilanzB, TableList.Mandant, TableList.Wirtschaftsjahr, TableList.Stichtag, TableList.LanguageCulture);
					using (BilanzGlied bilA = new BilanzGlied(this.DataManager, tableListA, reportBilanz, settingsBilanzA))
					{
						using (BilanzGlied bilB = new BilanzGlied(this.DataManager, tableListB, reportBilanz, settingsBilanzB))
						{
							bilA.Calculate();
							bilB.Calculate();
							if (tableListA.Tables.Count == 0 && tableListB.Tables.Count == 0) continue;
							MergeTables(bilA, tableListA, bilB, tableListB, columnTableWidth);
						}
					}
				}
				foreach (ReportColumn item in reportBilanz.Columns)
				{
					if (item.ExpandWidth == ReportExpands.Page) item.Width *= 2;
				}
				DoRaster(false);
			}

			public override void DoRaster(bool ignoreSettings)
			{
			}

			/// <summary>
			/// Outer table i holds table i of side A in column 0 and table i of side B in column 1,
			/// both inside row 0. Header and footer ids come from side A when it has that table,
			/// otherwise from side B. A base table's last row is treated as a carry-forward row if
			/// any cell matches the carry-forward text, ignoring case. Such a row goes into a
			/// separate outer row, created once per outer table, so both sides' carry rows line up
			/// at the bottom. The first AbschlussSummeBilanzA and AbschlussSummeBilanzP rows found
			/// are remembered for GlobalSumPositions.
			/// </summary>
			private void MergeTables(BilanzGlied bilA, ReportTableList tlA, BilanzGlied bilB, ReportTableList tlB, uint columnTableWidth)
			{
				ReportTableRow rowSumA = null;
				ReportTableRow rowSumB = null;
				int max = Math.Max(tlA.Tables.Count, tlB.Tables.Count);
				// Outer tables added by earlier area pairs have indices below this value and are
				// left out of the final border pass.
				int firstOuterTable = this.TableList.Tables.Count;
				for (int i = 0; i < max; i++)
				{
					ReportTable outerTable = this.TableList.AddTable();
					if (tlA.Tables.Count > i)
					{
						this.TableList.AddAlternateHeaderFooter(outerTable, true, tlA.GetHeaderFooterId(tlA.Tables[i], true));
						this.TableList.AddAlternateHeaderFooter(outerTable, false, tlA.GetHeaderFooterId(tlA.Tables[i], false));
					}
					else if (tlB.Tables.Count > i)
					{
						this.TableList.AddAlternateHeaderFooter(outerTable, true, tlB.GetHeaderFooterId(tlB.Tables[i], true));
						this.TableList.AddAlternateHeaderFooter(outerTable, false, tlB.GetHeaderFooterId(tlB.Tables[i], false));
					}
					
					outerTable.ClearColumns();
					outerTable.RemoveRows(outerTable.RowHeaders);
					outerTable.InsertColumn(reportColA, 0);
					outerTable.InsertColumn(reportColB, 1);
					ReportTableRow outerRow = outerTable.AddRowEmpty();
					ReportTableRow outerRowSum = null;
					ReportTable[] tables = new[] { tlA.Tables.Count > i ? tlA.Tables[i] : null, tlB.Tables.Count > i ? tlB.Tables[i] : null };
					foreach (int tableNo in new[] { 0, 1 })
					{
						ReportTable baseTable = tables[tableNo];
						if (baseTable == null) continue;
						ReportTableCell outerCell = outerTable.GetCell(outerRow, outerTable.Columns[tableNo]);
						CreateInnerTable(outerCell, baseTable);
						foreach (ReportTableRow row2 in baseTable.Rows)
						{
							// Header rows are skipped because CreateInnerTable already copied
							// them.
							if (row2.Index < baseTable.RowHeaders.Count) continue;
							ReportTableRow irow;
							if (row2.Index < baseTable.Rows.Count - 1)
							{
								// Body rows keep their row index in the inner table: an existing
								// row at that index is reused, otherwise a row is appended.
								irow = outerCell.InnerTable.Rows.Count <= row2.Index ? outerCell.InnerTable.AddRowEmpty() : outerCell.InnerTable.Rows[row2.Index];
							}
							else
							{
								bool isUeb = false;
								foreach (ReportTableColumn column in baseTable.Columns)
								{
									ReportTableCell cell = baseTable.GetCell(row2, column);
									if (String.Equals("" + cell.Value, GetTextUebertrag(TableList.LanguageCulture), StringComparison.OrdinalIgnoreCase))
									{
										isUeb = true;
										break;
									}
								}
								if (!isUeb)
								{
									irow = outerCell.InnerTable.AddRowEmpty();
								}
								else
								{
									if (outerRowSum == null) outerRowSum = outerTable.AddRowEmpty();
									outerCell = outerTable.GetCell(outerRowSum, outerTable.Columns[tableNo]);
									CreateInnerTable(outerCell, baseTable);
									outerCell.InnerTable.RemoveRows(outerCell.InnerTable.RowHeaders);
									irow = outerCell.InnerTable.AddRowEmpty();
								}
							}
							foreach (ReportTableColumn column in baseTable.Columns)
							{
								ReportTableColumn icol = outerCell.InnerTable.Columns[column.Index];
								ReportTableCell cell = baseTable.GetCell(row2, column);
								ReportTableCell icell = outerCell.InnerTable.GetCell(irow, icol);
								icell.Assign(cell);
								if (rowSumA == null || rowSumB == null)
								{
									if (icell.Userdata is GliederungPositionstyp)
									{
										GliederungPositionstyp pt = (GliederungPositionstyp)icell.Userdata;
										if (rowSumA == null && pt == GliederungPositionstyp.AbschlussSummeBilanzA)
										{
											rowSumA = icell.Row; continue;
										}
										if (rowSumB == null && pt == GliederungPositionstyp.AbschlussSummeBilanzP)
										{
											rowSumB = icell.Row; continue;
										}
									}
								}
							}
						}
					}
				}
				GlobalSumPositions(bilA, rowSumA, bilB, rowSumB);
				AutoSizeColumns();
				foreach (ReportTable outerTable in this.TableList.Tables)
				{
					if (outerTable.Index < firstOuterTable) continue;
					ReportTableColumn col;
					// Inserting at 1 and then at 2 places two 1-wide columns between the sides.
					// The top border on row 0 and the right border on column 1 draw the bar and
					// stem of the T.
					col = outerTable.InsertColumn(1); col.Width = 1;
					col = outerTable.InsertColumn(2); col.Width = 1;
					foreach (ReportTableRow outerRow in outerTable.Rows)
					{
						foreach (ReportTableColumn outerColumn in outerTable.Columns)
						{
							ReportTableCell outerCell = outerTable.GetCell(outerRow, outerColumn);
							if (outerRow.Index == 0) outerCell.BorderTop = 1;
							if (outerColumn.Index == 1) outerCell.BorderRight = 1;
						}
					}
					outerTable.AutoSizeExpandablePageColumns();
				}
			}

			/// <summary>
			/// Does nothing unless both final sum rows were found. When they lie in different outer
			/// tables, the earlier side's sum block is moved to the page of the later one. Every
			/// outer table from the earlier to the later one gets carry-forward rows on that side
			/// showing the earlier sum, and each page except the last gets a sum row in outer row 1
			/// with a top border. Finally, both sum rows are moved into one new outer row so they
			/// sit level.
			/// </summary>
			private void GlobalSumPositions(BilanzGlied bilA, ReportTableRow rowSumA, BilanzGlied bilB, ReportTableRow rowSumB)
			{
				if (rowSumA == null || rowSumB == null) return;
				int indA = rowSumA.Table.OuterCell.Table.Index;
				int indB = rowSumB.Table.OuterCell.Table.Index;
				ReportTableRow outerRowSum;
				if (indA != indB)
				{
					// outerCell belongs to the later sum row, and oc2 is the cell beside it on the
					// other side; oc2 receives the moved sum rows.
					ReportTableCell outerCell = (indA < indB ? rowSumB : rowSumA).Table.OuterCell;
					ReportTableRow baseRowSum = indA < indB ? rowSumA : rowSumB;
					ReportTableCell oc2 = outerCell.Table.GetCell(outerCell.Row, outerCell.Column.Index == 0 ? outerCell.Table.Columns[1] : outerCell.Table.Columns[0]); //second column on the other side
					int colIdx = oc2.Column.Index;
					Dictionary<ReportTableRow, bool> innerSumRows = new Dictionary<ReportTableRow, bool>(); //value == true -> sum row else empty row
					BilanzGlied bil = indA < indB ? bilA : bilB;
					int maxInd = Math.Max(indA, indB);
					int minInd = Math.Min(indA, indB);
					// innerSumRows accumulates across iterations, so every carry and sum row
					// collected so far is filled again with the same values on each pass.
					for (int i = minInd; i <= maxInd; i++)
					{
						ReportTable outerTable = oc2.Table.ParentList.Tables[i];
						ReportTableCell oc = outerTable.GetCell(outerTable.Rows[0], outerTable.Columns[colIdx]);
						if (oc.InnerTable == null)
						{
							CreateInnerTable(oc, baseRowSum.Table);
							oc.InnerTable.AddRowEmpty();
						}
						// Pages after the first start with a carry-forward row followed by an
						// empty row.
						if (i != minInd)
						{
							innerSumRows.Add(oc.InnerTable.AddRowEmpty(), false);
							oc.InnerTable.AddRowEmpty();
						}
						// Since minInd is less than maxInd here, this holds for every page except
						// the last, whose sum comes from the moved base rows.
						if (i == minInd || i != maxInd)
						{
							ReportTableRow r;
							if (oc.Table.Rows.Count <= 1) r = oc.Table.AddRowEmpty();
							else r = oc.Table.Rows[1];
							ReportTableCell ocs = oc.Table.GetCell(r, oc.Column);
							CreateInnerTable(ocs, baseRowSum.Table);
							ocs.InnerTable.RemoveRows(ocs.InnerTable.RowHeaders);
							innerSumRows.Add(ocs.InnerTable.AddRowEmpty(), true);
						}
						foreach (ReportTableRow innerRowSum in innerSumRows.Keys)
						{
							foreach (ReportTableColumn innerColumns in innerRowSum.Table.Columns)
							{
								// Bezeichnung2 columns get the carry-forward text. Columns the
								// BilanzGlied treats as carry columns get the value of the same
								// column in the base sum row.
								if (innerColumns.ReportColumn.Type == ReportColumnType.Bezeichnung2) 
								{
									innerRowSum.Table.GetCell(innerRowSum, innerColumns).Value = GetTextUebertrag(TableList.LanguageCulture); 
								}
								else if (bil.IsUebtragColumn(innerColumns.ReportColumn, null))
								{
									ReportTableCell innerRowSumCol = innerRowSum.Table.GetCell(innerRowSum, innerColumns);
									innerRowSumCol.Value = baseRowSum.Table.GetCell(baseRowSum, baseRowSum.Table.Columns[innerColumns.Index]).Value;
									if (innerSumRows[innerRowSum]) innerRowSumCol.BorderTop = 1;
								}
							}
						}
					}
					// The base sum row and all rows below it are copied into oc2, and rowSumA or
					// rowSumB is pointed at the copies so the final step uses them.
					for (int i = baseRowSum.Index; i < baseRowSum.Table.Rows.Count; i++)
					{
						ReportTableRow irow = oc2.InnerTable.AddRowEmpty();
						foreach (ReportTableColumn column in baseRowSum.Table.Columns)
						{
							ReportTableCell cell = baseRowSum.Table.GetCell(baseRowSum.Table.Rows[i], column);
							ReportTableCell icell = oc2.InnerTable.GetCell(irow, oc2.InnerTable.Columns[column.Index]);
							icell.Assign(cell);
							if (icell.Row.IsHeaderCaption) { icell.BorderTop = 0; icell.BorderBottom = 0; };
							if (icell.Userdata is GliederungPositionstyp)
							{
								GliederungPositionstyp pt = (GliederungPositionstyp)icell.Userdata;
								if (pt == GliederungPositionstyp.AbschlussSummeBilanzA)
								{
									rowSumA = icell.Row; continue;
								}
								if (pt == GliederungPositionstyp.AbschlussSummeBilanzP)
								{
									rowSumB = icell.Row; continue;
								}
							}
						}
					}
					// Removal runs from the end so the indices of rows not yet visited stay valid.
					for (int i = baseRowSum.Table.Rows.Count - 1; i >= baseRowSum.Index; i--)
					{
						if (!innerSumRows.ContainsKey(baseRowSum.Table.Rows[i])) baseRowSum.Table.RemoveRow(baseRowSum.Table.Rows[i]);
					}
				}
				// Each sum row is copied into its own side's column of a new row appended to the
				// outer table holding rowSumA, then removed from its inner table.
				outerRowSum = rowSumA.Table.OuterCell.Table.AddRowEmpty();
				foreach (ReportTableRow baseRowSum in new[] { rowSumA, rowSumB })
				{
					ReportTableCell outerCell = outerRowSum.Table.GetCell(outerRowSum, baseRowSum.Table.OuterCell.Column);
					CreateInnerTable(outerCell, baseRowSum.Table);
					outerCell.InnerTable.RemoveRows(outerCell.InnerTable.RowHeaders);
					ReportTableRow irow = outerCell.InnerTable.AddRowEmpty();
					foreach (ReportTableColumn column in baseRowSum.Table.Columns)
					{
						ReportTableCell cell = baseRowSum.Table.GetCell(baseRowSum, column);
						ReportTableCell icell = irow.Table.GetCell(irow, irow.Table.Columns[column.Index]);
						icell.Assign(cell);
					}
					baseRowSum.Table.RemoveRow(baseRowSum);
				}
				ImageBuchhalter(bilA, bilB, outerRowSum);
			}

			/// <summary>
			/// Compares the heights of the two inner tables in the row above the sum row, each
			/// reduced by the sum row's height. If one side is shorter by more than two bold X
			/// letter heights, a bitmap covering the gap is placed bottom-left in the shorter cell.
			/// For example, heights 120 and 80 with a margin of 10 give a difference of 40 and an
			/// image 30 high on side B, before conversion to pixels.
			/// </summary>
			private void ImageBuchhalter(BilanzGlied bilA, BilanzGlied bilB, ReportTableRow outerSumRow)
			{
				ReportTableRow outerPrevRow = outerSumRow.Table.Rows[outerSumRow.Index - 1];
				ReportTableCell outerCellA = outerPrevRow.Table.GetCell(outerPrevRow, outerPrevRow.Table.Columns[0]);
				ReportTableCell outerCellB = outerPrevRow.Table.GetCell(outerPrevRow, outerPrevRow.Table.Columns[1]);
				if (outerCellA.InnerTable == null || outerCellB.InnerTable == null) return;
				int margin = (int)this.DataManager.GetLetterSize(TableList.Settings.FontName, TableList.Settings.FontSize, FontStyle.Bold, 'X').Height * 2;
				int heightDiff = 0;
				int heightA = (int)GetTableHeight(outerCellA.InnerTable) - (int)GetRowHeight(outerSumRow);
				int heightB = (int)GetTableHeight(outerCellB.InnerTable) - (int)GetRowHeight(outerSumRow);
				ReportTableCell outerCell = null;
				if (heightA - heightB > margin)
				{
					heightDiff = heightA - heightB;
					outerCell = outerCellB;
				}
				else if (heightB - heightA > margin)
				{
					heightDiff = heightB - heightA;
					outerCell = outerCellA;
				}
				else
				{
					return;
				}
				// The image width is the sum of the visible inner column widths, converted from
				// millimetres to pixels.
				int outerWidth = 0;
				foreach (ReportTableColumn col in outerCell.InnerTable.Columns)
				{
					if (!col.Visible) continue;
					outerWidth += (int)col.Width;
				}
				outerWidth = ReportUtils.ConvertMmToPx(outerWidth, DataManager.Dpi);
				int width = outerWidth;
				int height = ReportUtils.ConvertMmToPx(heightDiff - margin, DataManager.Dpi);
				if (width <= 0 || height <= 0) return;
				// The horizontal end segments are 20 mm long, shortened to 10 mm and then 5 mm
				// when two of them would not fit the width.
				int a = ReportUtils.ConvertMmToPx(20, DataManager.Dpi);
				if (a * 2 > width) a = ReportUtils.ConvertMmToPx(10, DataManager.Dpi);
				if (a * 2 > width) a = ReportUtils.ConvertMmToPx(5, DataManager.Dpi);
				Bitmap bmp = new Bitmap(width, height);
				bmp.SetResolution(DataManager.Dpi, DataManager.Dpi);
				using (Graphics g = Graphics.FromImage(bmp))
				{
					using (SolidBrush brush = new SolidBrush(Color.Black))
					{
						using (Pen pen = new Pen(Color.Black, ReportUtils.ConvertMmToPx(1, DataManager.Dpi) * 0.1f))
						{
							g.Clear(Color.White);
							// The line runs 5 pixels above the bottom from the left edge for
							// length a, rises diagonally to 5 pixels below the top at width minus
							// a, then continues to the right edge.
							Point p0 = new Point(0, height - 5);
							Point p1 = new Point(a, height - 5);
							g.DrawLine(pen, p0, p1);
							p0 = new Point(outerWidth - a, 5);
							g.DrawLine(pen, p1, p0);
							p1 = new Point(outerWidth, 5);
							g.DrawLine(pen, p0, p1);
							g.Flush();
						}
					}
				}
				outerCell.Image = bmp;
				outerCell.ImageAlignmentHort = ReportAlignmentHorz.Left;
				outerCell.ImageAlignmentVert = ReportAlignmentVert.Bottom;
			}

			/// <summary>
			/// Builds an inner table in outerCell with the base table's header row count and
			/// caption row index, using 0 when there is no caption. It copies every column and that
			/// column's header cells, clearing the top and bottom borders of the copied cells. The
			/// loop stops at the first non-header row, so header rows are expected to come first.
			/// </summary>
			private void CreateInnerTable(ReportTableCell outerCell, ReportTable baseTable)
			{
				outerCell.InnerTable = new ReportTable(outerCell, baseTable.RowHeaders.Count, baseTable.RowHeaderCaption != null ? baseTable.RowHeaderCaption.Index : 0);
				outerCell.InnerTable.ClearColumns();
				foreach (ReportTableColumn column in baseTable.Columns)
				{
					ReportTableColumn icol = outerCell.InnerTable.InsertColumn(column.ReportColumn, column.Index);
					icol.Assign(column);
					foreach (ReportTableRow row in baseTable.Rows)
					{
						if (row.Index >= outerCell.InnerTable.RowHeaders.Count) break;
						ReportTableRow irow = outerCell.InnerTable.RowHeaders[row.Index];
						ReportTableCell icell = baseTable.GetCell(row, column);
						ReportTableCell icell2 = outerCell.InnerTable.GetCell(irow, icol);
						icell2.Assign(icell);
						icell2.BorderTop = 0; icell2.BorderBottom = 0;
					}
				}
			}

			/// <summary>
			/// Only the two outer columns are reported for expansion checks; inner table columns
			/// are not included, whatever checkInnerTables is.
			/// </summary>
			protected override IEnumerable<ReportColumn> GetExpandableCheckColumns(bool checkInnerTables)
			{
				yield return reportColA;
				yield return reportColB;
			}

			protected override void Dispose(bool disposing)
			{
				if (disposing)
				{
					reportBilanz = null;
					settingsBilanz = null;
				}
				base.Dispose(disposing);
			}
		}
	}
}
