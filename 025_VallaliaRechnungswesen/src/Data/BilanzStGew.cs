/*
 * Builds the report of the tax profit determination from XBRL values. Calculate resets its state,
 * loads the accounts and the taxonomy Gliederung, and asks an EBilanzManager for the tax profit
 * Gliederung and its values. Assign then walks the value tree, where AddRow recurses through the
 * Bilanz and GuV nodes and filters out empty positions. Each kept position gets one row plus a
 * blank row, with SetCellValue filling its columns and SetCellBezeichnung indenting its label by
 * depth. The table is created on the first row, so Assign adds no table when no row is written.
 */
namespace Vallalia.Rechnungswesen.Data
{
	using System;
	using System.Collections.Generic;
	using System.Drawing;
	using System.Linq;
	using Vallalia.BusinessObjects;
	using Vallalia.ComponentModel;
	using Vallalia.Rechnungswesen.Design;
	using Vallalia.Rechnungswesen.Findlayouts;
	using Vallalia.Rechnungswesen.Xbrl;

	partial class ReportDataManager
	{
		/// <summary>
        /// DataManager to calculate the Bilanz.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public sealed partial class BilanzStGew : ExtendedDataManager
		{
            private Vallalia.Rechnungswesen.Design.ReportBilanz reportBilanz = null;
            private ReportSettingsBilanz settingsBilanz = null;
            private XbrlValues values = null;
            private XbrlPositionen positionen = null;
            /// <summary>
            /// Value columns of type PosWert and EBilanzWert; their first entries decide whether a
            /// position counts as having a value.
            /// </summary>
            private List<ReportColumn> columnsKtoWert = null;
            private List<ReportColumn> columnsEBilWert = null;
            private Dictionary<int, uint> positionEbeneWidths = null;
            /// <summary>
            /// Rows at depth 0 and 1 get bold labels.
            /// </summary>
            private const int specialLvlBefore = 2;
			private GliederungCalculator gcTaxo;

            internal BilanzStGew(ReportDataManager dataManager, ReportTableList tableList, Vallalia.Rechnungswesen.Design.ReportBilanz reportBilanz, ReportSettingsBilanz settingsBilanz)
				: base(dataManager, tableList)
			{
				this.reportBilanz = reportBilanz;
				this.settingsBilanz = settingsBilanz;
				columnsKtoWert = new List<ReportColumn>();
                columnsEBilWert = new List<ReportColumn>();
				positionEbeneWidths = new Dictionary<int, uint>();
			}

			/// <summary>
			/// Selects the value set to load: EÜR when profit is determined under Para4Abs3,
			/// otherwise Bilanz.
			/// </summary>
			private Vallalia.BuchungBilanzTypen BilanzTyp
			{
				get
				{
					if (TableList.Wirtschaftsjahr.Gewinnermittlung == RechtsformGewinnermittlung.Para4Abs3)
						return Vallalia.BuchungBilanzTypen.StG_EÜR;
					return Vallalia.BuchungBilanzTypen.StG_Bilanz;
				}
			}

			/// <summary>
			/// Liefert den Report.
			/// </summary>
			internal void Calculate()
			{
				// Clears the results of any previous run first, so an early return below leaves no
				// values or positions from an earlier run.
				columnsKtoWert.Clear();
				columnsEBilWert.Clear();
				positionEbeneWidths.Clear();
				values = null;
				positionen = null;
				gcTaxo = null;
				// Without a taxonomy on the fiscal year, Calculate writes nothing.
				if (TableList.Wirtschaftsjahr.GliederungTaxonomieId == 0L)
					return;

				foreach (ReportColumn column in reportBilanz.Columns)
				{
					if (column.Type == ReportColumnType.PosWert)
						columnsKtoWert.Add(column);
					else if (column.Type == ReportColumnType.EBilanzWert)
						columnsEBilWert.Add(column);
				}

				DataManager.OnStatusChanged(new StatusChangedEventArgs("Sachkonten werden geladen...", StatusChangedEventArgs.DontChangeProgess));
				DataManager.CheckLoadSachkonten(TableList.Mandant.Id, TableList.Stichtag);
				DataManager.OnStatusChanged(new StatusChangedEventArgs("Debitoren werden geladen...", StatusChangedEventArgs.DontChangeProgess));
				DataManager.CheckLoadDebitoren(TableList.Mandant.Id, TableList.Stichtag);
				DataManager.OnStatusChanged(new StatusChangedEventArgs("Kreditoren werden geladen...", StatusChangedEventArgs.DontChangeProgess));
				DataManager.CheckLoadKreditoren(TableList.Mandant.Id, TableList.Stichtag);
				DataManager.OnStatusChanged(new StatusChangedEventArgs("Gliederung wird geladen ...", StatusChangedEventArgs.DontChangeProgess));
				// A taxonomy Gliederung that fails to load throws, whereas a missing tax profit
				// Gliederung or missing values below end the run without an error.
				gcTaxo = DataManager.CheckLoadGliederung(TableList.Mandant.Id, TableList.Wirtschaftsjahr.GliederungTaxonomieId, TableList.Stichtag, false, TableList.LanguageCulture);
				if (gcTaxo == null)
					throw new ArgumentException("Gliederung mit der Id " + TableList.Wirtschaftsjahr.GliederungTaxonomieId.ToString() + " konnte nicht geladen werden.");

				GliederungCalculator gcStGew = null;
				DataManager.OnStatusChanged(new StatusChangedEventArgs("Lädt steuerliche Gewinnermittlung...", StatusChangedEventArgs.DontChangeProgess));
                // The manager is used only to find the Gliederung and load the values, and it is
                // disposed before any row is built.
                using (EBilanzManager eMgr = new EBilanzManager(DataManager, TableList.Mandant, TableList.Wirtschaftsjahr.GliederungTaxonomieId, TableList.LanguageCulture))
                {
                    long idGliederungSky = eMgr.GetStGewGliederung(TableList.Wirtschaftsjahr);
                    if (idGliederungSky == 0L)
                        return;
                    gcStGew = DataManager.CheckLoadGliederung(TableList.Mandant.Id, idGliederungSky, TableList.Stichtag, false, TableList.LanguageCulture);
                    if (gcStGew == null)
                        return;
                    XBRLNames names = XBRLNames.GetXbrlNames(DataManager.Laufwerk, TableList.Wirtschaftsjahr.EBilanzVersion);
                    values = eMgr.LoadValues(TableList.Stichtag, BilanzTyp, names);
                }

                if (values == null)
                    return;
				// Positions are matched against the tax profit Gliederung, not the taxonomy one,
				// and are initialized from the pool only when not yet initialized.
				positionen = new XbrlPositionen(values.XbrlNames, gcStGew.Gliederung);
				if (!positionen.IsInitialized)
					positionen.Init(DataManager.Pool);

				DataManager.OnStatusChanged(new StatusChangedEventArgs("Werte werden aufbereitet...", StatusChangedEventArgs.DontChangeProgess));
				// All rows are added first; DoRaster then runs on the finished tables.
				Assign();    // assign the calculated data
				DoRaster(false);
			}

			/// <summary>
			/// Starts each top-level value at depth 0 and shares one table reference, so all rows
			/// go into the table created for the first row.
			/// </summary>
			private void Assign()
			{
                ReportTable curTable = null;
                foreach (XbrlValues.XbrlValue xvPos in values.Values)
                    AddRow(xvPos, 0, ref curTable);
                AutoSizeColumns();
			}

			/// <summary>
			/// Adds the row for xv and, recursively, its children one level deeper. Returns false
			/// when xv itself is skipped, and true whenever its own row is written, regardless of
			/// its children.
			/// </summary>
			private bool AddRow(XbrlValues.XbrlValue xv, int lvl, ref ReportTable table)
            {
				// Only elements of the Bilanz and GuV sections produce rows.
				if (xv.Xbrl.SectionType != XBRLSections.Bilanz
                    && xv.Xbrl.SectionType != XBRLSections.Bilanz
                    && xv.Xbrl.SectionType != XBRLSections.GewinnUndVerlustrechnung)
                    return false;
                if (!XbrlValuesManager.ValidElement(values, xv.Xbrl))
                    return false;
                // The two special GuV nodes get no row themselves; the values of their 03
                // counterparts are added in their place at the same depth. The result is true if
                // any of those produced a row.
                if (xv.Xbrl.SectionType == XBRLSections.GewinnUndVerlustrechnung)
				{
					// Unterscheiden der Kategorien für StG Positionen!
					// die Kategorien stecken doch in den GuV-Knoten, nicht in den Positionen. Ich brauche also die Kategorie-Knoten
					XBRLName nameBesType = null;
					if (xv.Xbrl == xv.Xbrl.NamesList.GetXbrlKeyStGewBes(XbrlKeyStGewBes.ErbschaftsteuerlicheBuchwerte))
						nameBesType = xv.Xbrl.NamesList.GetXbrlKeyStGewBes(XbrlKeyStGewBes.ErbschaftsteuerlicheBuchwerte03);
					else if (xv.Xbrl == xv.Xbrl.NamesList.GetXbrlKeyStGewBes(XbrlKeyStGewBes.BesondereBuchwerte))
						nameBesType = xv.Xbrl.NamesList.GetXbrlKeyStGewBes(XbrlKeyStGewBes.BesondereBuchwerte03);
					if (nameBesType != null)
					{
						bool bRowAdded = false;
						foreach (XbrlValues.XbrlValue xvType in values.FindValues(nameBesType))
						{
							bRowAdded = AddRow(xvType, lvl, ref table) || bRowAdded;
						}
						return bRowAdded;
					}
				}
				XbrlPosition position = positionen.FindPosition(xv.Xbrl);				

				// Gucken, ob überhaupt ein Wert vorhanden!
				if (settingsBilanz.ListeStGew.HideEmptyPositions)
				{
					// Two kinds of position are kept regardless of value: the non-technical start
					// of the GuV, and a technical GuV node with a non-technical GuV descendant.
					// Every other position is dropped when neither the first PosWert column nor
					// the first EBilanzWert column yields a value, both evaluated with InTEuro
					// false.
					if (!(xv.Xbrl.SectionType == XBRLSections.GewinnUndVerlustrechnung
						&& (xv.Xbrl.Bereich != GliederungBereich.Technisch 
							&& xv.Xbrl.NamesList.IsBeginnGuv(xv.Xbrl)
							|| xv.Xbrl.Bereich == GliederungBereich.Technisch
							&& IsStGewBesBilGuvStrang(xv)
							)
						)
						)
				    {
					    if (!(columnsKtoWert.Count > 0 && GetCalcValue(xv, position, columnsKtoWert[0], false, out string valueDisplay, out object valueOriginal)))
						    if (!(columnsEBilWert.Count > 0 && GetCalcValue(xv, position, columnsEBilWert[0], false, out valueDisplay, out valueOriginal)))
						     return false;
				    }
				}
				if (table == null)
                    table = CreateTable();
                // Each position takes one row followed by an empty spacer row.
                ReportTableRow row = table.AddRowEmpty();
                SetCellValue(row, xv, position, lvl);
                table.AddRowEmpty();

				bool bAdded = false;
                foreach (XbrlValues.XbrlValue xvChild in xv.ChildValues)
					bAdded = AddRow(xvChild, lvl + 1, ref table) || bAdded;

				return true;
            }

			/// <summary>
			/// True for a non-technical GuV node. For a technical GuV node, true if some chain of
			/// GuV descendants reaches a non-technical one: technical → technical → non-technical
			/// yields true, while a technical node whose whole subtree is technical yields false.
			/// </summary>
			private bool IsStGewBesBilGuvStrang(XbrlValues.XbrlValue xv)
			{
				// Den Zweig zurückgeben mit dem Pfad für BesBilG GuV - wenn in dem Strang eine technische Position ist.
				// denn die wird besonders dargestellt.
				if (xv.Xbrl.SectionType != XBRLSections.GewinnUndVerlustrechnung)
					return false;
				if (xv.Xbrl.Bereich != GliederungBereich.Technisch)
					return true;
				foreach(XbrlValues.XbrlValue xvChild in xv.ChildValues)
					if(IsStGewBesBilGuvStrang(xvChild))
						return true;
				return false;
			}
            /// <summary>
            /// Only the first table restyles its caption header rows: top aligned, regular font, no
            /// left, right or top border. Their bottom border is kept only for value-like columns.
            /// Later tables are added from the last existing table.
            /// </summary>
            private ReportTable CreateTable()
			{
				ReportTable table;
				if (TableList.Tables.Count == 0)
				{
                    table = TableList.AddTable();

					foreach (ReportTableRow row in table.RowHeaders)
					{
						if (row.IsHeaderCaption)
						{
							foreach (ReportTableColumn column in table.Columns)
							{
								ReportTableCell cell = table.GetCell(row, column);
								cell.AlignmentVert = ReportAlignmentVert.Top;
								cell.FontStyle = FontStyle.Regular;
								cell.BorderLeft = 0;
								cell.BorderRight = 0;
								cell.BorderTop = 0;
								if (!columnsKtoWert.Contains(column.ReportColumn) && !columnsEBilWert.Contains(column.ReportColumn)
                                    && column.ReportColumn.Type != ReportColumnType.Hinweistext
                                    && column.ReportColumn.Type != ReportColumnType.Calculation
                                    && !(column.ReportColumn.Type == ReportColumnType.FixText && column.ReportColumn.FixText.DisplayLikeValueColumn))
									cell.BorderBottom = 0;
							}
						}
					}

					DataManager.CalculateColumnTitles(table);
				}
				else
					table = TableList.AddTable(TableList.Tables[TableList.Tables.Count - 1]);
				return table;
			}
            private void SetCellValue(ReportTableRow row, XbrlValues.XbrlValue xv, XbrlPosition position, int lvl)
            {

                // Levels 0 and 1 are bold and deeper levels regular; the style is applied only to
                // the Bezeichnung2 cell.
                FontStyle cellFontStyle = lvl < specialLvlBefore ? FontStyle.Bold : FontStyle.Regular;
                foreach (ReportTableColumn column in row.Table.Columns)
                {
					// Any column for which GetCalcValue yields a value is filled from it and skips
					// the type-specific handling below.
					if (GetCalcValue(xv, position, column.ReportColumn, TableList.InTEuro, out string valueDisplay, out object valueOriginal))
					{
						ReportTableCell outerCell = row.Table.GetCell(row, column);
						outerCell.Value = DataManager.CheckCuttingText(outerCell, valueDisplay);
						continue;
					}

					if (column.ReportColumn.Type == ReportColumnType.Hinweistext)
                    {
						row.Table.GetCell(row, column).Value = xv.Footnote; // this version keeps the note of a value as its Footnote
					}
                    else if (column.ReportColumn.Type == ReportColumnType.Bezeichnung2)
                    {
                        ReportTableCell outerCell = row.Table.GetCell(row, column);
						outerCell.FontStyle = cellFontStyle;
                        string nr = string.Empty;
                        string bez = position.Xbrl.Bezeichnung;
						// The label is indented by an empty number column four units wide per
						// level, so depth 2 gives width 8; at depth 0 the label is written into
						// the cell directly.
						uint nrWidth = (uint)lvl * 4;
						SetCellBezeichnung(outerCell, nr, bez, true, nrWidth);
                    }
                    else if (column.ReportColumn.Type == ReportColumnType.Calculation)
                    {
                        ReportTableCell outerCell = row.Table.GetCell(row, column);
                        if (Formula(row.Table, column, TableList.InTEuro, xv, position, out valueDisplay, out valueOriginal))
                        {
                            outerCell.Value = DataManager.CheckCuttingText(outerCell, valueDisplay);
                        }
                    }
					else if (column.ReportColumn.Type == ReportColumnType.FixText)
					{
						ReportTableCell outerCell = row.Table.GetCell(row, column);
						// A FixText shown like a value column appears only on rows where the first
						// PosWert or, failing that, the first EBilanzWert column has a value; any
						// other FixText always appears.
						if (!column.ReportColumn.FixText.DisplayLikeValueColumn)
							outerCell.Value = DataManager.CheckCuttingText(outerCell, column.ReportColumn.FixText.GetText(TableList.LanguageCulture));
						else if (columnsKtoWert.Count > 0 && GetCalcValue(xv, position, columnsKtoWert[0], false, out valueDisplay, out valueOriginal))
							outerCell.Value = DataManager.CheckCuttingText(outerCell, column.ReportColumn.FixText.GetText(TableList.LanguageCulture));
						else if (columnsEBilWert.Count > 0 && GetCalcValue(xv, position, columnsEBilWert[0], false, out valueDisplay, out valueOriginal))
							outerCell.Value = DataManager.CheckCuttingText(outerCell, column.ReportColumn.FixText.GetText(TableList.LanguageCulture));
					}
				}
			}
            /// <summary>
            /// Writes bez into the cell. With neither a number nor a width it writes the text
            /// directly and returns false. Otherwise it builds a two-column inner table, with a
            /// right-aligned number column of fixed width nrWidth and a label column stretched to
            /// the page, and returns true.
            /// </summary>
            private bool SetCellBezeichnung(ReportTableCell outerCell, string nr, string bez, bool checkCutting, uint nrWidth)
            {
                if (nrWidth == 0 && string.IsNullOrEmpty(nr))
                {
                    outerCell.Value = checkCutting ? DataManager.CheckCuttingText(outerCell, bez) : bez;
					return false;
                }

                outerCell.InnerTable = new ReportTable(outerCell);
				outerCell.InnerTable.ClearColumns();
				outerCell.InnerTable.RemoveRows(outerCell.InnerTable.RowHeaders);
                ReportTableRow newRow = outerCell.InnerTable.AddRowEmpty();
				ReportTableColumn columnNr = outerCell.InnerTable.InsertColumn(0);

                columnNr.Assign(outerCell.Column);
                columnNr.ExpandWidth = ReportExpands.None;
                columnNr.Width = nrWidth;
				columnNr.AlignmentHorz = ReportAlignmentHorz.Right;

                ReportTableColumn columnBez = outerCell.InnerTable.InsertColumn(1);
                columnBez.Assign(outerCell.Column);
                columnBez.ExpandWidth = ReportExpands.Page;
                columnBez.Width = 5;

				ReportTableCell cellNr = outerCell.InnerTable.GetCell(newRow, columnNr);
				ReportTableCell cellBez = outerCell.InnerTable.GetCell(newRow, columnBez);

				cellNr.Assign(outerCell, true, false);
                cellBez.Assign(outerCell, true, true);

                outerCell.InnerTable.AutoSizeExpandablePageColumns();

                // Appending "" turns null texts into empty strings; only a non-empty part receives
                // the outer cell's Userdata.
                nr = nr + "";
                bez = bez + "";

				cellNr.Value = nr;
                if (!string.IsNullOrEmpty(nr))
                    cellNr.Userdata = outerCell.Userdata;
				cellBez.Value = checkCutting ? DataManager.CheckCuttingText(cellBez, bez) : bez;
                if (!string.IsNullOrEmpty(bez))
                    cellBez.Userdata = outerCell.Userdata;

                return true;
            }
		}
	}
}
