/*
 * Shows the XBRL names loaded for a drive and E-Bilanz version as a collapsible tree grid, grouped
 * under bold category rows, and lets the user accept one name, choose none, or cancel. The
 * constructor resolves column indices and creates styles. OnShown fills the grid, collapses it and
 * preselects the initial name. Every accept path asks the optional delegate, which can keep the
 * dialog open, and leaves the result in SelectedName. A header context menu filters rows by one
 * flag column, and Enter in the search box steps through matches, wrapping to the top.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using C1.Win.C1FlexGrid;

using Vallalia.ComponentModel;
using Vallalia.Rechnungswesen.Xbrl;

namespace Vallalia.Stamm
{
	internal class XBRLNameAuswahlForm : Common.PositionedForm
	{
		private readonly string laufwerk;
		private readonly EBilanzVersionen version;
		/// <summary>
		/// Looked up once in OnShown through TryGetXbrl to preselect the matching row.
		/// </summary>
		private readonly string firstSelectedXbrl;
		/// <summary>
		/// Each entry is compared with both Name and Path of every loaded name; a null argument
		/// becomes an empty list.
		/// </summary>
		private readonly List<string> firstHighlightedXbrls;
		/// <summary>
		/// May be null, in which case every accept action closes the dialog with OK.
		/// </summary>
		private XBRLNameSelector.XbrlActionDelegate xbrlActionDelegate;
		private readonly CellStyle styleCategory;
		private readonly CellStyle styleHighlighted;

		/// <summary>
		/// Looked up by column name, so these names must match the columns defined in the
		/// designer's ColumnInfo resource.
		/// </summary>
		private readonly int colBezeichnung;
		private readonly int colRequired;
		private readonly int colRequiredAccount;
		private readonly int colRequiredSum;
		private readonly int colRequiredCalculated;
		private readonly int colNotPermittedForSteuerlich;
		private readonly int colFallbackPosition;
		/// <summary>
		/// -1 means no filter; otherwise it holds one of the six flag columns, and only rows with
		/// an X in it stay visible.
		/// </summary>
		private int filterColumn = -1;
		/// <summary>
		/// Keeps its value when the delegate rejects an accept, so after Abbrechen it can still be
		/// non-null; callers should check DialogResult first.
		/// </summary>
		private XBRLName selectedName;

		private IContainer components;
		private Button abbrBn;
		private Button ueberBn;
		private Button keineBn;
		private C1FlexGrid xbrlGrid;
		private Label searchLb;
		private TextBox searchTxt;
		private ContextMenuStrip contextMenuStrip;
		private ToolStripMenuItem filterStripMenu;

		public XBRLNameAuswahlForm(string laufwerk, EBilanzVersionen version, bool allowKeine, string selectedXbrl, IEnumerable<string> highlightedXbrls, XBRLNameSelector.XbrlActionDelegate xbrlActionDelegate)
		{
			InitializeComponent();
			this.Font = System.Drawing.SystemFonts.MessageBoxFont;
			// Escape closes through abbrBn without setting DialogResult.
			this.CancelButton = this.abbrBn;

			// Spaltenindizes ermitteln
			this.colBezeichnung = xbrlGrid.Cols["Bezeichnung"].Index;
			this.colRequired = xbrlGrid.Cols["Required"].Index;
			this.colRequiredAccount = xbrlGrid.Cols["RequiredAccount"].Index;
			this.colRequiredSum = xbrlGrid.Cols["RequiredSum"].Index;
			this.colRequiredCalculated = xbrlGrid.Cols["RequiredCalculated"].Index;
			this.colNotPermittedForSteuerlich = xbrlGrid.Cols["NotPermittedForSteuerlich"].Index;
			this.colFallbackPosition = xbrlGrid.Cols["FallbackPosition"].Index;

			// Grid-Spaltenköpfe
			xbrlGrid.Cols[this.colRequired].StyleFixedNew.TextDirection = TextDirectionEnum.Up;
			xbrlGrid.Cols[this.colRequired].Caption = "Mussfeld";
			xbrlGrid.Cols[this.colRequiredAccount].StyleFixedNew.TextDirection = TextDirectionEnum.Up;
			xbrlGrid.Cols[this.colRequiredAccount].Caption = "Kontennachweis" + Environment.NewLine + "erwünscht";
			xbrlGrid.Cols[this.colRequiredSum].StyleFixedNew.TextDirection = TextDirectionEnum.Up;
			xbrlGrid.Cols[this.colRequiredSum].Caption = "Summen-" + Environment.NewLine + "mussfeld";
			xbrlGrid.Cols[this.colRequiredCalculated].StyleFixedNew.TextDirection = TextDirectionEnum.Up;
			xbrlGrid.Cols[this.colRequiredCalculated].Caption = "Rechnerisch notw.," + Environment.NewLine + "soweit erwünscht";
			xbrlGrid.Cols[this.colNotPermittedForSteuerlich].StyleFixedNew.TextDirection = TextDirectionEnum.Up;
			xbrlGrid.Cols[this.colNotPermittedForSteuerlich].Caption = "steuerlich unzul.";
			xbrlGrid.Cols[this.colFallbackPosition].StyleFixedNew.TextDirection = TextDirectionEnum.Up;
			xbrlGrid.Cols[this.colFallbackPosition].Caption = "Auffangposition";
			// Runs after the rotated, multi-line captions are set, so the header row grows to fit
			// the vertical text.
			xbrlGrid.AutoSizeRow(0);

			// Grid-Spaltenbreiten
			xbrlGrid.AutoSizeCol(this.colRequiredAccount);
			xbrlGrid.AutoSizeCol(this.colRequiredSum);
			xbrlGrid.AutoSizeCol(this.colRequiredCalculated);

			// Grid-Styles
			this.styleCategory = xbrlGrid.Styles.Add("StyleCategory", xbrlGrid.Styles.Normal);
			this.styleCategory.Font = new System.Drawing.Font(this.styleCategory.Font, System.Drawing.FontStyle.Bold);
			this.styleHighlighted = xbrlGrid.Styles.Add("StyleHighlighted", xbrlGrid.Styles.Normal);
			this.styleHighlighted.ForeColor = System.Drawing.Color.Blue;

			this.laufwerk = laufwerk;
			this.version = version;
			this.firstSelectedXbrl = selectedXbrl;
			this.firstHighlightedXbrls = new List<string>(highlightedXbrls ?? new string[0]);
			this.xbrlActionDelegate = xbrlActionDelegate;

			this.keineBn.Visible = allowKeine;

			this.Text = "E-Bilanz Auswahl (" + new DescriptiveEnumConverter(typeof(EBilanzVersionen)).ConvertToString(version) + ")";
		}

		public XBRLName SelectedName
		{
			get { return this.selectedName; }
		}

		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);

			try
			{
				// Grid füllen
				xbrlGrid.Redraw = false;
				DescriptiveEnumConverter conv = new DescriptiveEnumConverter(typeof(XBRLCategoryTypes));
				XBRLNames xbrlNames = XBRLNames.GetXbrlNames(this.laufwerk, this.version);
				// Starts empty, so the first name always opens a category row.
				string category = string.Empty;
				foreach (XBRLName xbrlName in xbrlNames)
				{
					// A header row is added whenever the category differs from the previous
					// name's, so names must arrive grouped; a category that shows up again later
					// gets a second header.
					if (!string.Equals(category, xbrlName.CategoryType.ToString(), StringComparison.OrdinalIgnoreCase))
					{
						// Category rows get no UserData, which keeps them out of accept, search
						// and filter.
						Row r = xbrlGrid.Rows.Add();
						r.IsNode = true;
						r.Style = this.styleCategory;
						r[this.colBezeichnung] = conv.ConvertToString(xbrlName.CategoryType);
						category = xbrlName.CategoryType.ToString();
					}

					Row row = xbrlGrid.Rows.Add();
					row.IsNode = true;
					// Offset by one so names with Ebene 0 sit directly under the category rows,
					// which are given no level.
					row.Node.Level = xbrlName.Ebene + 1;
					row.UserData = xbrlName;
					if (firstHighlightedXbrls.Contains(xbrlName.Name) || firstHighlightedXbrls.Contains(xbrlName.Path))
					{
						row.Style = this.styleHighlighted;
					}

					row[this.colBezeichnung] = xbrlName.Bezeichnung;
					// RequiredAccount sets both this column and the Kontennachweis column.
					row[this.colRequired] = (xbrlName.Required == XBRLRequirements.Required || xbrlName.Required == XBRLRequirements.RequiredAccount) ? "X" : string.Empty;
					row[this.colRequiredAccount] = (xbrlName.Required == XBRLRequirements.RequiredAccount) ? "X" : string.Empty;
					row[this.colRequiredSum] = (xbrlName.Required == XBRLRequirements.RequiredSum) ? "X" : string.Empty;
					row[this.colRequiredCalculated] = (xbrlName.Required == XBRLRequirements.RequiredCalculated) ? "X" : string.Empty;
					// Example: a name with Required == RequiredSum and the Steuerlich flag set
					// shows X only in Summenmussfeld and steuerlich unzul.
					row[this.colNotPermittedForSteuerlich] = ((xbrlName.NotPermittedFor & XBRLNotPermittedForFlags.Steuerlich) != 0) ? "X" : string.Empty;
					row[this.colFallbackPosition] = xbrlName.FallbackPosition ? "X" : string.Empty;
				}

				// Alle zuklappen
				for (int i = xbrlGrid.Rows.Count - 1; i >= 0; i--)
				{
					if (xbrlGrid.Rows[i].IsNode)
					{
						xbrlGrid.Rows[i].Node.Collapsed = true;
					}
				}
				xbrlGrid.Redraw = true;

				// Ausgewählten XBRL-Namen suchen
				XBRLName selXbrlName;
				// Rows are matched by reference, so this relies on the grid holding the same
				// instances that TryGetXbrl returns.
				if (!string.IsNullOrEmpty(this.firstSelectedXbrl) && xbrlNames.TryGetXbrl(this.firstSelectedXbrl, out selXbrlName))
				{
					foreach (Row row in xbrlGrid.Rows)
					{
						if (row.UserData == (object) selXbrlName)
						{
							if (!row.IsNode)
							{
								xbrlGrid.Select(row.Index, xbrlGrid.Col, true);
								break;
							}
							else
							{
								// EnsureVisible expands the collapsed ancestors before the node is
								// selected.
								row.Node.EnsureVisible();
								row.Node.Select();
								break;
							}
						}
					}
				}

				AdjustSize();
			}
			catch (Exception ex)
			{
				// Any load error is shown and the dialog closes right away.
				Common.ExceptionHandler.Show(this, ex);
				this.Close();
			}
		}

		protected override void OnClosing(CancelEventArgs e)
		{
			base.OnClosing(e);
		}

		private void AdjustSize()
		{
			// Gives Bezeichnung the client width left after all other columns, never less than
			// 200. Example: client 568 and others 300 gives 268; others 400 would leave 168, so
			// 200 is used.
			int width = 0;
			foreach (Column column in xbrlGrid.Cols)
			{
				if (column.Index != this.colBezeichnung)
				{
					width += column.WidthDisplay;
				}
			}

			if ((xbrlGrid.ClientRectangle.Width - width) >= 200)
			{
				xbrlGrid.Cols[this.colBezeichnung].WidthDisplay = xbrlGrid.ClientRectangle.Width - width;
			}
			else
			{
				xbrlGrid.Cols[this.colBezeichnung].WidthDisplay = 200;
			}
		}

		private void abbrBn_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		private void ueberBn_Click(object sender, EventArgs e)
		{
			// Row is -1 with no selection, and category rows have no XBRLName, so both cases
			// produce null.
			this.selectedName = (xbrlGrid.Row < 0) ? null : xbrlGrid.Rows[xbrlGrid.Row].UserData as XBRLName;
			if (this.selectedName == null)
			{
				System.Windows.Forms.MessageBox.Show(this, "Keine XBRL-Definition ausgewählt.", "Keine XBRL-Definition ausgewählt", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
			}
			else
			{
				XBRLNameSelector.XbrlActionResult result = XBRLNameSelector.XbrlActionResult.OK;
				if (this.xbrlActionDelegate != null)
				{
					// The delegate receives Name, not Path; any result other than OK leaves the
					// dialog open.
					result = this.xbrlActionDelegate(this.selectedName.Name, XBRLNameSelector.XbrlAction.ResumeClicked);
				}

				if (result == XBRLNameSelector.XbrlActionResult.OK)
				{
					this.DialogResult = DialogResult.OK;
					this.Close();
				}
			}
		}

		private void xbrlGrid_DoubleClick(object sender, EventArgs e)
		{
			this.selectedName = (xbrlGrid.Row < 0) ? null : xbrlGrid.Rows[xbrlGrid.Row].UserData as XBRLName;
			if (this.selectedName == null)
			{
				return;
			}

			XBRLNameSelector.XbrlActionResult result = XBRLNameSelector.XbrlActionResult.OK;
			if (this.xbrlActionDelegate != null)
			{
				result = this.xbrlActionDelegate(this.selectedName.Name, XBRLNameSelector.XbrlAction.DoubleClicked);
			}

			if (result == XBRLNameSelector.XbrlActionResult.OK)
			{
				this.DialogResult = DialogResult.OK;
				this.Close();
			}
		}

		private void keineBn_Click(object sender, EventArgs e)
		{
			this.selectedName = null;
			XBRLNameSelector.XbrlActionResult result = XBRLNameSelector.XbrlActionResult.OK;
			if (this.xbrlActionDelegate != null)
			{
				// Passes null as the name; on OK the dialog closes with OK and a null
				// SelectedName, which tells it apart from cancelling.
				result = this.xbrlActionDelegate(null, XBRLNameSelector.XbrlAction.NoneClicked);
			}

			if (result == XBRLNameSelector.XbrlActionResult.OK)
			{
				this.DialogResult = DialogResult.OK;
				this.Close();
			}
		}

		private void searchTxt_KeyUp(object sender, KeyEventArgs e)
		{
			// Searching only runs on Return with non-empty text.
			if (e.KeyCode == Keys.Return && !string.IsNullOrEmpty(this.searchTxt.Text))
			{
				// Suche ab aktueller Position
				int tryPos = xbrlGrid.Row + 1;
				// Two passes: the first scans from after the current row to the end, the second
				// from row 0. Example: current row 10 and the only match at row 5, so pass one
				// finds nothing and pass two stops at 5.
				for (int i = 0; i <= 1; i++)
				{
					while (tryPos < xbrlGrid.Rows.Count)
					{
						XBRLName name = xbrlGrid.Rows[tryPos].UserData as XBRLName;
						if (name != null)
						{
							// Bezeichnung matches as a substring, NameOriginal only as a whole
							// string, both ignoring case.
							if (name.Bezeichnung.IndexOf(this.searchTxt.Text, StringComparison.OrdinalIgnoreCase) > -1 || string.Equals(name.NameOriginal, this.searchTxt.Text, StringComparison.OrdinalIgnoreCase))
							{
								xbrlGrid.Rows[tryPos].Node.EnsureVisible();
								xbrlGrid.Rows[tryPos].Node.Select();
								return;
							}
						}

						tryPos++;
					}

					// Suche ab Beginn
					tryPos = 0;
				}
			}
		}

		private void xbrlGrid_SizeChanged(object sender, EventArgs e)
		{
			AdjustSize();
		}

		private void CheckRowFilter()
		{
			// Restored at the end, so a caller that already turned Redraw off keeps it off.
			bool redraw = xbrlGrid.Redraw;
			if (xbrlGrid.Redraw)
			{
				xbrlGrid.Redraw = false;
			}

			foreach (Row row in xbrlGrid.Rows)
			{
				if (row.UserData is XBRLName)
				{
					if (this.filterColumn < 0)
					{
						// Height -1 returns the row to its default size; height 0 hides it.
						row.Height = -1;
					}
					else
					{
						// Filter nach x-Spalte
						if (!string.Equals(row[this.filterColumn] + "", "x", StringComparison.OrdinalIgnoreCase))
						{
							row.Height = 0;
						}
						else
						{
							// Knoten aufklappen, falls verborgen
							row.Height = -1;
							// Only the parent and grandparent are checked and unhidden if the
							// filter hid them earlier, since parents come before their children in
							// the loop.
							if (row.IsNode && row.Node.Level > 0)
							{
								row.Node.EnsureVisible();
								Node parent = row.Node.GetNode(NodeTypeEnum.Parent);
								if (parent != null && parent.Row.Height == 0)
								{
									parent.Row.Height = -1;
									parent.EnsureVisible();
									if (parent.Level > 0)
									{
										parent = parent.GetNode(NodeTypeEnum.Parent);
										if (parent != null && parent.Row.Height == 0)
										{
											parent.Row.Height = -1;
											parent.EnsureVisible();
										}
									}
								}
							}
						}
					}
				}
			}

			if (this.filterColumn < 0)
			{
				// Row heights are recalculated only when the filter is cleared.
				xbrlGrid.AutoSizeRows();
			}

			if (xbrlGrid.Redraw != redraw)
			{
				xbrlGrid.Redraw = redraw;
			}
		}

		private void contextMenuStrip_Opening(object sender, CancelEventArgs e)
		{
			// Cancelled by default; the menu only opens over a header cell of one of the six flag
			// columns.
			e.Cancel = true;

			int row = xbrlGrid.MouseRow;
			int col = xbrlGrid.MouseCol;
			if (row < 0 || col < 0 || row >= xbrlGrid.Rows.Fixed)
			{
				return;
			}

			if (col == this.colRequired || col == this.colRequiredAccount || col == this.colRequiredSum || col == this.colRequiredCalculated ||
				col == this.colNotPermittedForSteuerlich || col == this.colFallbackPosition)
			{
				this.filterStripMenu.Checked = this.filterColumn == col;
				// The column is stored in Tag for filterStripMenu_Click to read.
				this.filterStripMenu.Tag = col;
				e.Cancel = false;
			}
		}

		private void filterStripMenu_Click(object sender, EventArgs e)
		{
			// ursprünglichen Filter zurücksetzen
			if (this.filterColumn > -1)
			{
				xbrlGrid.Cols[this.filterColumn].StyleFixedNew.Clear(StyleElementFlags.Font);
			}

			// neuen Filter setzen
			this.filterColumn = this.filterStripMenu.Checked ? (int) this.filterStripMenu.Tag : -1;
			if (this.filterColumn > -1)
			{
				// The bold header marks the active filter column.
				xbrlGrid.Cols[this.filterColumn].StyleFixedNew.Font = new System.Drawing.Font(xbrlGrid.Cols[this.filterColumn].StyleFixedNew.Font, System.Drawing.FontStyle.Bold);
			}

			CheckRowFilter();
			AdjustSize();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Column and style definitions come from the ColumnInfo and StyleInfo resources, which
		/// hold the column names that the constructor looks up.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(XBRLNameAuswahlForm));
			this.abbrBn = new System.Windows.Forms.Button();
			this.ueberBn = new System.Windows.Forms.Button();
			this.keineBn = new System.Windows.Forms.Button();
			this.xbrlGrid = new C1.Win.C1FlexGrid.C1FlexGrid();
			this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.filterStripMenu = new System.Windows.Forms.ToolStripMenuItem();
			this.searchLb = new System.Windows.Forms.Label();
			this.searchTxt = new System.Windows.Forms.TextBox();
			((System.ComponentModel.ISupportInitialize) (this.xbrlGrid)).BeginInit();
			this.contextMenuStrip.SuspendLayout();
			this.SuspendLayout();
			// 
			// abbrBn
			// 
			this.abbrBn.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.abbrBn.Location = new System.Drawing.Point(505, 231);
			this.abbrBn.Name = "abbrBn";
			this.abbrBn.Size = new System.Drawing.Size(75, 23);
			this.abbrBn.TabIndex = 0;
			this.abbrBn.Text = "Abbrechen";
			this.abbrBn.UseVisualStyleBackColor = true;
			this.abbrBn.Click += new System.EventHandler(this.abbrBn_Click);
			// 
			// ueberBn
			// 
			this.ueberBn.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.ueberBn.Location = new System.Drawing.Point(414, 231);
			this.ueberBn.Name = "ueberBn";
			this.ueberBn.Size = new System.Drawing.Size(85, 23);
			this.ueberBn.TabIndex = 1;
			this.ueberBn.Text = "Übernehmen";
			this.ueberBn.UseVisualStyleBackColor = true;
			this.ueberBn.Click += new System.EventHandler(this.ueberBn_Click);
			// 
			// keineBn
			// 
			this.keineBn.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.keineBn.Location = new System.Drawing.Point(306, 231);
			this.keineBn.Name = "keineBn";
			this.keineBn.Size = new System.Drawing.Size(75, 23);
			this.keineBn.TabIndex = 2;
			this.keineBn.Text = "Keiner";
			this.keineBn.UseVisualStyleBackColor = true;
			this.keineBn.Click += new System.EventHandler(this.keineBn_Click);
			// 
			// xbrlGrid
			// 
			this.xbrlGrid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
			this.xbrlGrid.AllowEditing = false;
			this.xbrlGrid.Anchor = ((System.Windows.Forms.AnchorStyles) ((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.xbrlGrid.AutoGenerateColumns = false;
			this.xbrlGrid.AutoResize = false;
			this.xbrlGrid.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.XpThemes;
			this.xbrlGrid.ColumnInfo = resources.GetString("xbrlGrid.ColumnInfo");
			this.xbrlGrid.ContextMenuStrip = this.contextMenuStrip;
			this.xbrlGrid.Location = new System.Drawing.Point(12, 12);
			this.xbrlGrid.Name = "xbrlGrid";
			this.xbrlGrid.Rows.Count = 1;
			this.xbrlGrid.Rows.DefaultSize = 17;
			this.xbrlGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
			this.xbrlGrid.Size = new System.Drawing.Size(568, 213);
			this.xbrlGrid.StyleInfo = resources.GetString("xbrlGrid.StyleInfo");
			this.xbrlGrid.TabIndex = 3;
			this.xbrlGrid.Tree.Column = 0;
			this.xbrlGrid.Tree.Style = C1.Win.C1FlexGrid.TreeStyleFlags.Complete;
			this.xbrlGrid.SizeChanged += new System.EventHandler(this.xbrlGrid_SizeChanged);
			this.xbrlGrid.DoubleClick += new System.EventHandler(this.xbrlGrid_DoubleClick);
			// 
			// contextMenuStrip
			// 
			this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.filterStripMenu});
			this.contextMenuStrip.Name = "contextMenuStrip";
			this.contextMenuStrip.Size = new System.Drawing.Size(175, 48);
			this.contextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip_Opening);
			// 
			// filterStripMenu
			// 
			this.filterStripMenu.CheckOnClick = true;
			this.filterStripMenu.Name = "filterStripMenu";
			this.filterStripMenu.Size = new System.Drawing.Size(174, 22);
			this.filterStripMenu.Text = "Filtern nach Spalte";
			this.filterStripMenu.Click += new System.EventHandler(this.filterStripMenu_Click);
			// 
			// searchLb
			// 
			this.searchLb.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.searchLb.AutoSize = true;
			this.searchLb.Location = new System.Drawing.Point(12, 236);
			this.searchLb.Name = "searchLb";
			this.searchLb.Size = new System.Drawing.Size(44, 13);
			this.searchLb.TabIndex = 4;
			this.searchLb.Text = "Suchen";
			// 
			// searchTxt
			// 
			this.searchTxt.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.searchTxt.Location = new System.Drawing.Point(62, 233);
			this.searchTxt.Name = "searchTxt";
			this.searchTxt.Size = new System.Drawing.Size(165, 20);
			this.searchTxt.TabIndex = 5;
			this.searchTxt.KeyUp += new System.Windows.Forms.KeyEventHandler(this.searchTxt_KeyUp);
			// 
			// XBRLNameAuswahlForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(592, 266);
			this.Controls.Add(this.searchTxt);
			this.Controls.Add(this.searchLb);
			this.Controls.Add(this.xbrlGrid);
			this.Controls.Add(this.keineBn);
			this.Controls.Add(this.ueberBn);
			this.Controls.Add(this.abbrBn);
			this.MinimumSize = new System.Drawing.Size(600, 300);
			this.Name = "XBRLNameAuswahlForm";
			this.ShowIcon = false;
			this.Text = "XBRL Auswahl";
			((System.ComponentModel.ISupportInitialize) (this.xbrlGrid)).EndInit();
			this.contextMenuStrip.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
