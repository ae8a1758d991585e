using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using Vallalia.BusinessObjects;
using Vallalia.Common.Controls;
using C1.Win.C1FlexGrid;



namespace Vallalia.Rechnungswesen.KKE
{
	/// <summary>
	/// Steuerelement für die Eigenkapitalkontenentwicklung der Gesellschafter
	/// </summary>
	[Description("Steuerelement für die Eigenkapitalkontenentwicklung der Gesellschafter")]
	internal class KKEEigenkapitalControl : UserControl
	{
		/// <summary>
		/// Das Ereignis wird ausgelöst wenn eine Eigenkapitalkontenentwicklung selektiert wurde
		/// </summary>
		[Description("Das Ereignis wird ausgelöst wenn eine Eigenkapitalkontenentwicklung selektiert wurde")]
		public event EventHandler SelectionChanged;
		/// <summary>
		/// Das Ereignis wird ausgelöst wenn ein Nutzer eine Betragseingabe tätigte
		/// </summary>
		[Description("Das Ereignis wird ausgelöst wenn ein Nutzer eine Betragseingabe tätigte")]
		public event EventHandler UserEdit;

		/// <summary>
		/// Objekt dessen Eigenkapitalentwicklungen gerade angezeigt werden
		/// </summary>
		private KKEMandant mandant;

		/// <summary>
		/// Bild zur Anzeige für nutzereditierte Beträge
		/// </summary>
		private Image imageUserEdit;

		/// <summary>
		/// Bild zur Anzeige für Betragswerte aus den Stammdaten
		/// </summary>
		private Image imageImportStammdatenEur;

		// Bezeichnung des Stildefinitionsnamen für das visuelle Hervorheben eines Mandantendatensatz
		private readonly string styleMandant = "StyleMandant";

		// Bezeichnung des Stildefinitionsnamen für das visuelle Hervorheben eines Gesellschafterdatensatz
		private readonly string styleGesellschafter = "StyleGesellschafter";

		// Bezeichnung des Stildefinitionsnamen für das visuelle Editieren für Beträge im Grid
		private readonly string styleEditable = "StyleEditable";

		// Bezeichnung der Spalte mit dem Anzeigenamen der Enwicklungsposition
		private const string colBezeichnung = "Bezeichnung";

		// Bezeichnung der Spalte der Endbestandsberechnung
		private const string colEndbestand = "Endbestand";

		// Bezeichnung der Spalte für Anfangsbestände
		private const string colAnfangsbestand = "Anfangsbestand";

		// Bezeichnung der Spalte für den Betrag Einlagen
		private const string colEinlagen = "Einlagen";

		// Bezeichnung der Spalte für den Betrag Entnahmen
		private const string colEntnahmen = "Entnahmen";

		// Bezeichnung der Spalte für den Betrag Kapitalaenderung-Uebertragung-Para6bEStG-Ruecklage
		private const string colKapitalAenderungUebertragungPara6bEStGRuecklage = "KapitalAenderungUebertragungPara6bEStGRuecklage";

		// Bezeichnung der Spalte für den Betrag Ergebnisanteil
		private const string colErgebnisanteil = "Ergebnisanteil";

		// Bezeichnung der Spalte für den Betrag Umbuchungen auf andere Kapitalkonten
		private const string colUmbuchungenAufAndereKapitalkonten = "UmbuchungenAufAndereKapitalkonten";

		// Bezeichnung der Spalte für den Betrag Kapitalkontenanpassungen Finanzverwaltung
		private const string colAndereKapitalkontenanpassungen = "AndereKapitalkontenanpassungen";
		private IContainer components;
		private ProfessionalFlexGrid sharedGrid;
		private SplitContainer splitContainer;
		private ProfessionalFlexGrid spreadGrid;

		/// <summary>
		/// Erzeugt ein neues Steuerelement zur Darstellung einer Kontoentwicklung
		/// </summary>
		public KKEEigenkapitalControl()
		{
			this.InitializeComponent();
			this.imageUserEdit = Vallalia.Rechnungswesen.Images.stift;
			this.imageImportStammdatenEur = Vallalia.Rechnungswesen.Images.si_eur_blau;
            splitContainer.ForeColor = Color.Black;
            splitContainer.BackColor = Color.White;

            //create styles
            this.sharedGrid.Styles.Frozen.DefinedElements &= ~StyleElementFlags.ForeColor;		//no custom fore colors in header
			this.sharedGrid.Styles.Frozen.DefinedElements &= ~StyleElementFlags.BackColor;		//no custom back colors in header
			this.sharedGrid.Styles.Normal.Border.Style = C1.Win.C1FlexGrid.BorderStyleEnum.Dotted;
			this.sharedGrid.Styles.Normal.ForeColor = Color.Black;
			this.sharedGrid.Styles.Normal.BackColor = Color.WhiteSmoke;
			this.sharedGrid.Styles.EmptyArea.BackColor = Color.White;
			this.sharedGrid.Tree.Style = TreeStyleFlags.Symbols;
			this.sharedGrid.Tree.Indent = 16;

			this.spreadGrid.Styles.Frozen.DefinedElements &= ~StyleElementFlags.ForeColor;			//no custom fore colors in header
			this.spreadGrid.Styles.Frozen.DefinedElements &= ~StyleElementFlags.BackColor;			//no custom back colors in header
			this.spreadGrid.Styles.Normal.Border.Style = C1.Win.C1FlexGrid.BorderStyleEnum.Dotted;
			this.spreadGrid.Styles.Normal.ForeColor = Color.Black;
			this.spreadGrid.Styles.Normal.BackColor = Color.WhiteSmoke;
			this.spreadGrid.Styles.EmptyArea.BackColor = Color.White;
			this.spreadGrid.Tree.Style = TreeStyleFlags.None;
			this.spreadGrid.Tree.Indent = 16;

			//setup spread grid
			this.spreadGrid.Rows.Count = 0;
			// The lower grid has no header row; the column captions appear only in the upper grid.
			this.spreadGrid.Rows.Fixed = 0;

			// The lower grid copies the upper grid's columns index by index, so it must run after
			// InitializeComponent has loaded ColumnInfo. Width syncing, scroll syncing and the
			// name lookups in GetData all assume both grids share the same column order and names.
			this.spreadGrid.Cols.Count = this.sharedGrid.Cols.Count;
			this.spreadGrid.Cols.Frozen = this.sharedGrid.Cols.Frozen;

			for (int index = 0; index < this.sharedGrid.Cols.Count; index++)
			{
				Column col1 = this.sharedGrid.Cols[index];
				Column col2 = this.spreadGrid.Cols[index];

				col2.Name = col1.Name;
				col2.AllowEditing = col1.AllowEditing;
				col2.Width = col1.Width;
				col2.DataType = col1.DataType;
				col2.Format = col1.Format;
				col2.TextAlign = col1.TextAlign;
				col2.TextAlignFixed = col1.TextAlignFixed;

				// Wrapping is enabled only for the upper grid's header, the only grid with a fixed
				// row; AutoSizeRow(0) afterwards fits its height to the wrapped text.
				col1.StyleFixedNew.WordWrap = true;

			}

			C1FlexGrid[] grids = new C1FlexGrid[] { this.sharedGrid, this.spreadGrid };

			foreach (C1FlexGrid grid in grids)
			{
				// Each grid gets its own copies of the named styles derived from its Normal style,
				// so both grids can look them up by the same names.
				grid.Styles.Add(styleMandant, grid.Styles.Normal).Font = new Font(grid.Styles.Normal.Font, FontStyle.Underline | FontStyle.Bold);
				grid.Styles.Add(styleGesellschafter, grid.Styles.Normal).Font = new Font(grid.Styles.Normal.Font, FontStyle.Bold);
				grid.Styles.Add(styleEditable, grid.Styles.Normal).BackColor = Color.White;
			}

			this.sharedGrid.AutoSizeRow(0);
		}

		/// <summary>
		/// Ruft das gerade dargestellte Mandantenobjekt ab.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public KKEMandant Mandant
		{
			get { return this.mandant; }
		}

		/// <summary>
		/// Gibt die gerade selektierte Kontoklasse zurück
		/// </summary>
		internal KKEWertEigenkapital CurrentEigenkapital
		{
			get
			{
				// Returns null when neither grid has focus, when no row is selected, or when the
				// row is a header or spacer without UserData.
				if (this.sharedGrid.Focused)
				{
					if (this.sharedGrid.Row < 0)
						return null;

					DisplayEigenkapital display = this.sharedGrid.Rows[this.sharedGrid.Row].UserData as DisplayEigenkapital;
					if (display == null)
						return null;

					return display.Wertentwicklung;
				}

				if (this.spreadGrid.Focused)
				{
					if (this.spreadGrid.Row < 0)
						return null;

					DisplayEigenkapital display = this.spreadGrid.Rows[this.spreadGrid.Row].UserData as DisplayEigenkapital;
					if (display == null)
						return null;

					return display.Wertentwicklung;
				}

				return null;
			}
		}

		/// <summary>
		/// Ruft die ausgewählte Spalte ab
		/// </summary>
		internal KKEEntwicklungsarten SelectedColumn
		{
			get
			{
				return this.GetArt(this.sharedGrid.Cols[this.sharedGrid.Col].Name);
			}
		}

		/// <summary>
		/// OnFontChanged
		/// </summary>
		/// <param name="e"></param>
		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged(e);

			C1FlexGrid[] grids = new C1FlexGrid[] { this.sharedGrid, this.spreadGrid };

			foreach (C1FlexGrid grid in grids)
			{
				if (grid.IsDisposed == false)
				{
                    // Only styles with their own font are updated. They take the new font family
                    // but keep their size and style, so bold and underline survive.
                    foreach (CellStyle style in grid.Styles)
					    if ((style.DefinedElements & StyleElementFlags.Font) != 0)
						    if (this.Font.Name != style.Font.Name)
							    style.Font = new Font(this.Font.Name, style.Font.Size, style.Font.Style);
				}
			}

			// The header is re-fitted to the new font only when the upper grid still has its
			// single fixed row.
			if (this.sharedGrid.IsDisposed == false)
				if (this.sharedGrid.Rows.Fixed == 1) 
					this.sharedGrid.AutoSizeRow(0);
		}

		/// <summary>
		/// Löschte den Datensatz
		/// </summary>
		public void Clear()
		{
			foreach (Row gridrow in this.sharedGrid.Rows)
				if (gridrow.UserData is DisplayEigenkapital)
					((DisplayEigenkapital)gridrow.UserData).Detach();
			foreach (Row gridrow in this.spreadGrid.Rows)
				if (gridrow.UserData is DisplayEigenkapital)
					((DisplayEigenkapital)gridrow.UserData).Detach();

			// Fixed rows are kept: the header in the upper grid and none in the lower grid.
			this.sharedGrid.Rows.Count = this.sharedGrid.Rows.Fixed;
			this.spreadGrid.Rows.Count = this.spreadGrid.Rows.Fixed;
			this.mandant = null;
		}

		/// <summary>
		/// Lässt den Datensatz anzeigen
		/// </summary>
		public void Display(KKEMandant mandant)
		{
			if (mandant == null) throw new ArgumentNullException("mandant");

			// The old rows are removed before the new company is stored and both grids are
			// rebuilt. The upper grid is built before the lower one.
			this.Clear();

			this.mandant = mandant;
			this.DisplayShared();
			this.DisplaySpread();
		}

		/// <summary>
		/// Lässt die Strukturdaten in der Shared-Zeilentabelle anzeigen
		/// </summary>
		private void DisplayShared()
		{
			this.sharedGrid.Redraw = false;

			// With a font size of 12 the formula gives 12 × 1.333 + 6 = 22.
			const int fontsize = 22;	// Formel Höhe = Schriftgröße * 1,33333333333333 + 6
			const int emptysize = 3;

			DisplayEigenkapital display;
			Row row;

			display = new DisplayEigenkapital(this.mandant, "Gesamtergebnis verteilt");

			row = this.sharedGrid.Rows.Add();
			row.AllowEditing = false;
			row.IsNode = true;
			row.Node.Level = 0;
			row.Height = emptysize;
			row.Style = this.spreadGrid.Styles.EmptyArea;

			row = this.sharedGrid.Rows.Add();
			row.AllowEditing = false;
			row.UserData = display;
			row.IsNode = true;
			row.Node.Level = 0;
			row.Style = this.sharedGrid.Styles[styleMandant];
			 
			row = this.sharedGrid.Rows.Add();
			row.AllowEditing = false;
			row.IsNode = true;
			row.Node.Level = 0;
			row.Height = emptysize;
			row.Style = this.spreadGrid.Styles.EmptyArea;

			// Freezes the first rows so the spacer, company-total row and spacer stay visible
			// while the partner rows scroll. This relies on the single header row: the closing
			// spacer sits at index 3, and a frozen count of 3 covers indices 1 to 3. Adding rows
			// above this point or changing Rows.Fixed shifts the count.
			this.sharedGrid.Rows.Frozen = row.Index;

			foreach (KKEWertContainerGesellschafter current in this.mandant.Gesellschafter)
			{
				display = new DisplayEigenkapital(current, current.Name);

				Row rowGesellschafter = this.sharedGrid.Rows.Add();
				rowGesellschafter.AllowEditing = false;
				rowGesellschafter.UserData = display;
				rowGesellschafter.IsNode = true;
				rowGesellschafter.Node.Level = 0;
				rowGesellschafter.Height = fontsize;
				rowGesellschafter.Style = this.sharedGrid.Styles[styleGesellschafter];

				foreach (KKEWertEigenkapital value in current.AllEntwicklungEigenkapital())
				{
					display = new DisplayEigenkapital(current, value, value.Kontenart.Bezeichnung);

					row = this.sharedGrid.Rows.Add();
					// Cells get the editable background only where both the account row and its
					// column allow editing.
					row.AllowEditing = value.IsEditable;
					row.UserData = display;
					row.IsNode = true;
					row.Node.Level = 1;
					row.Height = fontsize;

					if (row.AllowEditing)
					{
						foreach (Column col in this.sharedGrid.Cols)
							if (col.AllowEditing)
								this.sharedGrid.SetCellStyle(row.Index, col.Index, this.sharedGrid.Styles[styleEditable]);
					}
				}

				// Collapsing happens only after the account rows exist. Until then the node has no
				// children to hide, so each partner starts folded with only its total row visible.
				rowGesellschafter.Node.Collapsed = true;

				// The spacer is a level-0 node so it ends the partner's child group. At level 1 it
				// would be hidden together with the accounts when the partner is collapsed.
				row = this.sharedGrid.Rows.Add();
				row.AllowEditing = false;
				row.IsNode = true;
				row.Node.Level = 0;
				row.Height = emptysize;
				row.Style = this.spreadGrid.Styles.EmptyArea;

			}

			this.sharedGrid.Redraw = true;
			// Redraw is switched back on first, so clearing the row selection (row −1) goes
			// through the normal AfterSelChange handling.
			this.sharedGrid.Select(-1, this.sharedGrid.Col);
		}

		/// <summary>
		/// Lässt die Strukturdaten in der Spread-Zeilentabelle anzeigen
		/// </summary>
		private void DisplaySpread()
		{
            

			this.spreadGrid.Redraw = false;

			const int fontsize = 22;	// Formel Höhe = Schriftgröße * 1,33333333333333 + 6
			const int emptysize = 3;

			DisplayEigenkapital display;

			// The undistributed total uses the account-row constructor with no partner, so its
			// Mandant and Gesellschafter are both null.
			display = new DisplayEigenkapital(null, this.mandant.Unverteilt.SummeEigenkapital, "Gesamtergebnis unverteilt");

			Row rowempty1 = this.spreadGrid.Rows.Add();
			rowempty1.AllowEditing = false;
			rowempty1.Height = emptysize;
			rowempty1.Style = this.spreadGrid.Styles.EmptyArea;

			Row row = this.spreadGrid.Rows.Add();
			row.AllowEditing = false;
			row.UserData = display;
			row.Height = fontsize;
			row.Style = this.spreadGrid.Styles[styleMandant];

			Row rowempty2 = this.spreadGrid.Rows.Add();
			rowempty2.AllowEditing = false;
			rowempty2.Height = emptysize;
			rowempty2.Style = this.spreadGrid.Styles.EmptyArea;

			foreach (KKEWertEigenkapital value in this.mandant.Unverteilt.AllEntwicklungEigenkapital())
			{
				display = new DisplayEigenkapital(null, value, value.Kontenart.Bezeichnung);

				row = this.spreadGrid.Rows.Add();
				row.AllowEditing = false;
				row.UserData = display;
				row.Height = fontsize;
			}

			this.spreadGrid.Redraw = true;
			this.spreadGrid.Select(-1, this.spreadGrid.Col);

			// With 1 to 10 rows, the splitter is moved so the lower panel just fits all rows plus
			// a 25 px margin. For example, spacers of 3 + 3 px, a 22 px total row and 4 accounts
			// at 22 px give 116. In a 403 px control with the grid at Top 0, that is 403 − (116 +
			// 0 + 25) = 262. An empty grid, 11 or more rows, or a non-positive result leave the
			// splitter unchanged.
			if (this.spreadGrid.Rows.Count > 0 && this.spreadGrid.Rows.Count < 11)
			{
				int height = 0;
				foreach (Row gridrow in this.spreadGrid.Rows)
					height = height + gridrow.HeightDisplay;

				height = this.Height - (height + this.spreadGrid.Top + 25);

				if (height > 0)
					this.splitContainer.SplitterDistance = height;
			}
		}

		/// <summary>
		/// Wird aufgerufen wenn die aktuelle selektierte Zeile im ersten grid geändert wurden.
		/// </summary>
		private void sharedGrid_AfterSelChange(object sender, RangeEventArgs e)
		{
			// During a rebuild Redraw is false, so rows added by DisplayShared raise no
			// SelectionChanged. Afterwards, only a change of the top row raises it; moving between
			// columns in the same row does not.
			if (this.sharedGrid.Redraw)
			{
				if (e.NewRange.TopRow != e.OldRange.TopRow) 
					this.OnSelectionChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Wird aufgerufen wenn die aktuelle selektierte Zeile im zweiten grid geändert wurden.
		/// </summary>
		private void spreadGrid_AfterSelChange(object sender, RangeEventArgs e)
		{
			if (this.spreadGrid.Redraw)
			{
				if (e.NewRange.TopRow != e.OldRange.TopRow) 
					this.OnSelectionChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Wird aufgerufen wenn der Fokus auf das Tabnellenelement erhalten wurde.
		/// </summary>
		private void sharedGrid_Enter(object sender, EventArgs e)
		{
			this.OnSelectionChanged(EventArgs.Empty);
		}

		/// <summary>
		/// Wird aufgerufen wenn der Fokus auf das Tabnellenelement erhalten wurde.
		/// </summary>
		private void spreadGrid_Enter(object sender, EventArgs e) 
		{
			this.OnSelectionChanged(EventArgs.Empty);
		}

		/// <summary>
		/// sharedGrid - MouseDown
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void sharedGrid_MouseDown(object sender, MouseEventArgs e) 
		{
			// A right click focuses the grid first, because CurrentEigenkapital reads only from
			// the focused grid.
			if (this.sharedGrid.Focused == false && e.Button == MouseButtons.Right)
				this.sharedGrid.Focus();

			if (this.sharedGrid.ReselectWithRightMouse && e.Button == MouseButtons.Right)
			{
				int col = this.sharedGrid.MouseCol;
				// Moves the current column to the right-clicked column, but only when it is
				// outside the fixed columns and the selection spans a single column.
				// SelectedColumn then reports the clicked amount column.
				if (col > this.sharedGrid.Cols.Fixed - 1 && this.sharedGrid.Col != col && this.sharedGrid.ColSel == this.sharedGrid.Col)
					this.sharedGrid.Col = col;
			}
		}

		/// <summary>
		/// spreadGrid - MouseDown
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void spreadGrid_MouseDown(object sender, MouseEventArgs e)
		{
			if (this.spreadGrid.Focused == false && e.Button == MouseButtons.Right)
				this.spreadGrid.Focus();
		}

		/// <summary>
		/// sharedGrid - DoubleClick
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void sharedGrid_DoubleClick(object sender, EventArgs e)
		{
			int row = this.sharedGrid.MouseRow;
			int col = this.sharedGrid.MouseCol;

			if (row < 0 || col < 0) return;

			Row gridrow = this.sharedGrid.Rows[row];
			// Only level-0 rows toggle. Spacers and the company row are also level 0 but have no
			// children, so toggling them shows no change.
			if (gridrow.IsNode && gridrow.Node.Level == 0)
				gridrow.Node.Collapsed = !gridrow.Node.Collapsed;
		}

		/// <summary>
		/// Wird aufgerufen wenn eine Spalte im ersten Grid verändert wurde.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void sharedGrid_AfterResizeColumn(object sender, RowColEventArgs e)
		{
			// Copies the displayed width so the lower grid's column stays aligned with the resized
			// upper column.
			this.spreadGrid.Cols[e.Col].Width = this.sharedGrid.Cols[e.Col].WidthDisplay;
		}

		/// <summary>
		/// Wird aufgerufen wenn ein Scrollen im zweiten Grid stattfand.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void spreadGrid_AfterScroll(object sender, RangeEventArgs e)
		{
			// Only the horizontal offset is copied. The upper grid has only a vertical scrollbar,
			// so horizontal scrolling is driven from the lower grid while the upper grid keeps its
			// own vertical position.
			this.sharedGrid.ScrollPosition = new Point(this.spreadGrid.ScrollPosition.X, this.sharedGrid.ScrollPosition.Y);
		}

		/// <summary>
		/// Wird aufgerufen bevor eine Editierung einer Zeile stattfinden soll.
		/// </summary>
		private void sharedGrid_BeforeEdit(object sender, RowColEventArgs e)
		{
			if (e.Row < 0 || e.Col < 0) return;

			DisplayEigenkapital display = this.sharedGrid.Rows[e.Row].UserData as DisplayEigenkapital;
			if (display == null) return;

			object data;
			string formatted;
			bool userEdit;
			bool importStammdatenBetrag;

            // Cells hold no values of their own because the text comes from OwnerDrawCell. The raw
            // amount is written into the cell just before editing so the editor opens with the
            // current number instead of an empty field.
            if (this.GetData(display, this.sharedGrid.Cols[e.Col].Name, out data, out formatted, out userEdit, out importStammdatenBetrag))
				this.sharedGrid.SetData(e.Row, e.Col, data);
		}

		/// <summary>
		/// Wird aufgerufen wenn ein Datensatz geändert wurde
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void sharedGrid_AfterEdit(object sender, RowColEventArgs e)
		{
			if (e.Row < 0 || e.Col < 0) return;

			DisplayEigenkapital display = this.sharedGrid.Rows[e.Row].UserData as DisplayEigenkapital;
			if (display == null) return;

			// Both grids are repainted after a successful change because total and undistributed
			// rows read their values from the model while drawing.
			if (this.SetData(display, this.sharedGrid.Cols[e.Col].Name, this.sharedGrid.GetData(e.Row, e.Col)))
			{
				this.sharedGrid.Invalidate();
				this.spreadGrid.Invalidate();
			}

		}

		/// <summary>
		/// Wird aufgerufen wenn auf das spreadgrid gezeichnet werden soll
		/// </summary>
		private void spreadGrid_OwnerDrawCell(object sender, OwnerDrawCellEventArgs e)
		{
			C1FlexGrid grid = (C1FlexGrid)sender;

			if (e.Row < 0 || e.Col < 0) return;

			DisplayEigenkapital display = grid.Rows[e.Row].UserData as DisplayEigenkapital;
			if (display == null) return;

			object data;
			string formatted;
			bool userEdit;
			bool importStammdatenBetrag;

            if (this.GetData(display, grid.Cols[e.Col].Name, out data, out formatted, out userEdit, out importStammdatenBetrag))
			{
				e.Text = formatted;

				// The master-data icon takes precedence over the user-edit icon when both flags
				// are set.
				if (importStammdatenBetrag)
					e.Image = this.imageImportStammdatenEur;
				else if (userEdit)
					e.Image = this.imageUserEdit;
			}

			// Text and image must be assigned before DrawCell, and the border is drawn after it so
			// the cell background does not cover the lines.
			e.DrawCell();
			this.DrawBorder(grid, e, display);
		}

		/// <summary>
		/// Wird aufgerufen wenn auf das grid gezeichnet werden soll
		/// </summary>
		private void sharedGrid_OwnerDrawCell(object sender, OwnerDrawCellEventArgs e)
		{
			C1FlexGrid grid = (C1FlexGrid)sender;

			if (e.Row < 0 || e.Col < 0) return;

			DisplayEigenkapital display = grid.Rows[e.Row].UserData as DisplayEigenkapital;
			if (display == null) return;

			object data;
			string formatted;
			bool userEdit;
			bool importStammdatenBetrag;

            if (this.GetData(display, grid.Cols[e.Col].Name, out data, out formatted, out userEdit, out importStammdatenBetrag))
			{
				e.Text = formatted;

				if (importStammdatenBetrag)
					e.Image = this.imageImportStammdatenEur;
				else if (userEdit)
					e.Image = this.imageUserEdit;

			}

			e.DrawCell();
			this.DrawBorder(grid, e, display);
		}

		/// <summary>
		/// Zeichnet die Ränder um den Endbetrag
		/// </summary>
		/// <param name="grid"></param>
		/// <param name="e"></param>
		/// <param name="current"></param>
		private void DrawBorder(C1FlexGrid grid, OwnerDrawCellEventArgs e, DisplayEigenkapital current)
		{
			Color border = Color.DarkGray;

			int leftGap = 1;
			int bottomGap = 1;
			int marginTop = 0;
			int lineWidth = 1;

			DisplayEigenkapital prev = null;
			// Searches upward for the nearest visible row. Rows hidden by a collapsed node are
			// skipped, so a collapsed partner row is boxed on its own. Row 0 is never taken as the
			// neighbour.
			for (int row = e.Row - 1; row > 0; row--)
				if (grid.Rows[row].Visible)
				{
					prev = grid.Rows[row].UserData as DisplayEigenkapital;
					break;
				}

			DisplayEigenkapital next = null;
			for (int row = e.Row + 1; row < grid.Rows.Count; row++)
				if (grid.Rows[row].Visible)
				{
					next = grid.Rows[row].UserData as DisplayEigenkapital;
					break;
				}
	
			bool hasTop = false;
			bool hasBottom = false;

			// A box edge is drawn wherever the visible neighbour belongs to another partner or has
			// no DisplayEigenkapital, such as a spacer. Rows with a null Gesellschafter (company
			// and undistributed rows) therefore group with each other and not with partner rows.
			if (prev == null || prev.Gesellschafter != current.Gesellschafter)
			{
				hasTop = true;
				using (Pen pen = new Pen(border))
				{
					Point start = new Point((e.Col != 0) ? e.Bounds.X : e.Bounds.X + leftGap, e.Bounds.Y + marginTop);
					Point end = new Point((e.Col != grid.Cols.Count - 1) ? e.Bounds.Right : e.Bounds.Right - bottomGap, e.Bounds.Y + marginTop);

					e.Graphics.DrawLine(pen, start, end);
				}
			}

			if (next == null || next.Gesellschafter != current.Gesellschafter)
			{
				hasBottom = true;
				using (Pen pen = new Pen(border))
				{
					Point start = new Point((e.Col != 0) ? e.Bounds.X : e.Bounds.X + leftGap, e.Bounds.Bottom - lineWidth);
					Point end = new Point((e.Col != grid.Cols.Count - 1) ? e.Bounds.Right : e.Bounds.Right - bottomGap, e.Bounds.Bottom - lineWidth);

					e.Graphics.DrawLine(pen, start, end);
				}
			}

			// Side lines are drawn only in the first and last column. They are inset by 1 px at
			// the outer edges, and they start or end at the top or bottom line when one was drawn.
			if (e.Col == 0)
			{
				using (Pen pen = new Pen(border))
				{
					Point start = new Point(e.Bounds.X + leftGap, !hasTop ? e.Bounds.Y : e.Bounds.Y + marginTop);
					Point end = new Point(e.Bounds.X + leftGap, !hasBottom ? e.Bounds.Bottom : e.Bounds.Bottom - lineWidth);

					e.Graphics.DrawLine(pen, start, end);
				}
			}

			if (e.Col == grid.Cols.Count - 1)
			{
				using (Pen pen = new Pen(border))
				{
					Point start = new Point(e.Bounds.Right - bottomGap, !hasTop ? e.Bounds.Y : e.Bounds.Y + marginTop);
					Point end = new Point(e.Bounds.Right - bottomGap, !hasBottom ? e.Bounds.Bottom : e.Bounds.Bottom - lineWidth);

					e.Graphics.DrawLine(pen, start, end);
				}
			}
		}
	
		/// <summary>
		/// Ermittelt den Datenwert einer Anzeigezeile
		/// </summary>
		/// <param name="de"></param>
		/// <param name="propertyName"></param>
		/// <param name="data"></param>
		/// <param name="formatted"></param>
		/// <param name="userEdit"></param>
		/// <param name="importStammdatenBetrag"></param>
		/// <returns></returns>
		private bool GetData(DisplayEigenkapital de, string propertyName, out object data, out string formatted, out bool userEdit, out bool importStammdatenBetrag)
		{
			// Amount columns are tried first. If GetValue returns false, the lookup falls through
			// to the label and end-balance columns. Unknown columns return false and the cell is
			// drawn with the grid's own content.
			KKEEntwicklungsarten art = this.GetArt(propertyName);

			decimal? value;
			if (art != KKEEntwicklungsarten.None && de.Wertentwicklung.GetValue(art, out value))
			{
				data = value;
				// "N2" formats with the current culture and two decimals. For example, 1234.5
				// becomes "1,234.50" in en-US and "1.234,50" in de-DE.
				formatted = (value == null) ? string.Empty : value.Value.ToString("N2");

				// UserChanges and BetraegeAusStammdaten are bit sets of amount types; a cell is
				// marked when its own bit is set.
				userEdit = (de.Wertentwicklung.UserChanges & art) != KKEEntwicklungsarten.None;

				importStammdatenBetrag = (de.Wertentwicklung.BetraegeAusStammdaten & art) != KKEEntwicklungsarten.None;

				return true;
			}
			else if (propertyName == colBezeichnung)
			{
				data = de.Bezeichnung;
				formatted = de.Bezeichnung;

				userEdit = false;

				importStammdatenBetrag = false;

				return true;
			}
			else if (propertyName == colEndbestand)
			{
				data = de.Endbestand;
				formatted = (de.Endbestand == null) ? string.Empty : de.Endbestand.Value.ToString("N2");

				userEdit = false;

				importStammdatenBetrag = false;

				return true;
			}



			// False tells callers to leave the cell text and image untouched.
			data = null;
			formatted = null;
			userEdit = false;

			importStammdatenBetrag = false;
			return false;
		}

		/// <summary>
		/// Editiert einen Datenwert in einer Anzeigezeile
		/// </summary>
		/// <param name="de"></param>
		/// <param name="propertyName"></param>
		/// <param name="data"></param>
		/// <returns></returns>
		private bool SetData(DisplayEigenkapital de, string propertyName, object data)
		{
			decimal? value = null;

			// Accepts a boxed decimal, a nullable decimal, or text parsed with the current culture
			// after trimming. Any other type is treated like an empty entry.
			if (data is decimal)
				value = new decimal?((decimal)data);
			else if (data is decimal?)
				value = (decimal?)data;
			else if (data is string)
			{
				decimal betrag;
				if (decimal.TryParse(((string)data).Trim(), out betrag))
					value = new decimal?(betrag);
			}

			KKEEntwicklungsarten art = GetArt(propertyName);

			// Columns without an amount type, such as Bezeichnung and Endbestand, are never
			// written and do not raise UserEdit.
			if (art == KKEEntwicklungsarten.None)
				return false;

			// An empty or unparsable entry yields null. Instead of storing null, the amount is
			// recalculated through RecalcValue. The stored amount is treated as changed and
			// UserEdit is raised either way.
			if (value == null)
			{
				de.Wertentwicklung.RecalcValue(art);
				de.Wertentwicklung.BetraegeAusStammdaten &= ~art;	//Entferne Markierung, dass Betrag aus Stammdaten stammt, da Nutzer einen Wert in das Feld eintrug
				this.OnUserEdit(EventArgs.Empty);
				return true;
			}
			else if (value != null && de.Wertentwicklung.SetValue(art, value))
			{
				de.Wertentwicklung.BetraegeAusStammdaten &= ~art;	//Entferne Markierung, dass Betrag aus Stammdaten stammt, da Nutzer einen Wert in das Feld eintrug
				this.OnUserEdit(EventArgs.Empty);
				return true;
			}

			return false;
		}

		/// <summary>
		/// Wandelt ein Spaltenname in eine Entwicklungsart um
		/// </summary>
		/// <param name="propertyName"></param>
		/// <returns></returns>
		private KKEEntwicklungsarten GetArt(string propertyName)
		{
			// The cases must match the column names loaded from ColumnInfo. A renamed column
			// silently maps to None and becomes neither displayable as an amount nor editable.
			switch (propertyName)
			{
				case colAnfangsbestand: return KKEEntwicklungsarten.Anfangsbestand;

				case colEinlagen: return KKEEntwicklungsarten.EinlagenErhoehung;
				case colEntnahmen: return KKEEntwicklungsarten.EntnahmenVerminderung;
				case colKapitalAenderungUebertragungPara6bEStGRuecklage: return KKEEntwicklungsarten.KapitalAenderungUebertragungPara6bEStGRuecklage;
				case colErgebnisanteil: return KKEEntwicklungsarten.Ergebnisanteil;
				case colUmbuchungenAufAndereKapitalkonten: return KKEEntwicklungsarten.UmbuchungenAufAndereKapitalkonten;
				case colAndereKapitalkontenanpassungen: return KKEEntwicklungsarten.AndereKapitalkontenanpassungen;
			
				default:
					return KKEEntwicklungsarten.None;
			}
		}

		/// <summary>
		/// Löst das Ereignis SelectionChanged aus
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnSelectionChanged(EventArgs e)
		{
			if (this.SelectionChanged != null)
				this.SelectionChanged(this, e);
		}

		/// <summary>
		/// Löst das Ereignis UserEdit aus
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnUserEdit(EventArgs e)
		{
			if (this.UserEdit != null)
				this.UserEdit(this, e);
		}

		/// <summary>
		/// Gibt die verwendeten Ressourcen frei
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
				this.Clear();

			if (disposing && this.components != null)
				this.components.Dispose();

			base.Dispose(disposing);
		}

		/// <summary>
		/// Erstellt die Steuerelemente des Designers
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(KKEEigenkapitalControl));
			this.sharedGrid = new ProfessionalFlexGrid();
			this.splitContainer = new SplitContainer();
			this.spreadGrid = new ProfessionalFlexGrid();
			((ISupportInitialize)this.sharedGrid).BeginInit();
			this.splitContainer.Panel1.SuspendLayout();
			this.splitContainer.Panel2.SuspendLayout();
			this.splitContainer.SuspendLayout();
			((ISupportInitialize)this.spreadGrid).BeginInit();
			this.SuspendLayout();
			// 
			// sharedGrid
			// 
			this.sharedGrid.AllowDragging = AllowDraggingEnum.None;
			this.sharedGrid.AllowMerging = AllowMergingEnum.Free;
			this.sharedGrid.AllowSorting = AllowSortingEnum.None;
			this.sharedGrid.AutoGenerateColumns = false;
			this.sharedGrid.AutoResize = false;
			this.sharedGrid.BorderStyle = global::C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.None;
			this.sharedGrid.ColumnInfo = resources.GetString("sharedGrid.ColumnInfo");
			this.sharedGrid.Dock = DockStyle.Fill;
			this.sharedGrid.DrawMode = DrawModeEnum.OwnerDraw;
			this.sharedGrid.HighLight = HighLightEnum.Never;
			this.sharedGrid.Location = new Point(0, 0);
			this.sharedGrid.Name = "sharedGrid";
			this.sharedGrid.ReselectWithRightMouse = true;
			this.sharedGrid.Rows.Count = 1;
			this.sharedGrid.Rows.DefaultSize = 17;
			this.sharedGrid.Rows.MinSize = 2;
			this.sharedGrid.ScrollBars = ScrollBars.Vertical;
			this.sharedGrid.SelectionMode = SelectionModeEnum.Row;
			this.sharedGrid.ShowButtons = ShowButtonsEnum.WhenEditing;
			this.sharedGrid.Size = new Size(1042, 336);
			this.sharedGrid.StyleInfo = resources.GetString("sharedGrid.StyleInfo");
			this.sharedGrid.TabIndex = 0;
			this.sharedGrid.Tree.Column = 0;
			this.sharedGrid.Tree.Style = TreeStyleFlags.CompleteLeaf;
			this.sharedGrid.AfterResizeColumn += new RowColEventHandler(this.sharedGrid_AfterResizeColumn);
			this.sharedGrid.AfterSelChange += new RangeEventHandler(this.sharedGrid_AfterSelChange);
			this.sharedGrid.BeforeEdit += new RowColEventHandler(this.sharedGrid_BeforeEdit);
			this.sharedGrid.AfterEdit += new RowColEventHandler(this.sharedGrid_AfterEdit);
			this.sharedGrid.OwnerDrawCell += new OwnerDrawCellEventHandler(this.sharedGrid_OwnerDrawCell);
			this.sharedGrid.DoubleClick += new EventHandler(this.sharedGrid_DoubleClick);
			this.sharedGrid.Enter += new EventHandler(this.sharedGrid_Enter);
			this.sharedGrid.MouseDown += new MouseEventHandler(this.sharedGrid_MouseDown);
			// 
			// splitContainer
			// 
			this.splitContainer.Dock = DockStyle.Fill;
			this.splitContainer.FixedPanel = FixedPanel.Panel2;
			this.splitContainer.Location = new Point(0, 0);
			this.splitContainer.Name = "splitContainer";
			this.splitContainer.Orientation = Orientation.Horizontal;
			this.splitContainer.Panel1.Controls.Add(this.sharedGrid);
			this.splitContainer.Panel2.Controls.Add(this.spreadGrid);
			this.splitContainer.Size = new Size(1042, 403);
			this.splitContainer.SplitterDistance = 336;
			this.splitContainer.SplitterWidth = 3;
			this.splitContainer.TabIndex = 1;
			// 
			// spreadGrid
			// 
			this.spreadGrid.AllowDragging = AllowDraggingEnum.None;
			this.spreadGrid.AllowEditing = false;
			this.spreadGrid.AllowMerging = AllowMergingEnum.FixedOnly;
			this.spreadGrid.AllowSorting = AllowSortingEnum.None;
			this.spreadGrid.AutoGenerateColumns = false;
			this.spreadGrid.AutoResize = false;
			this.spreadGrid.BorderStyle = global::C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.None;
			this.spreadGrid.ColumnInfo = "0,0,0,0,0,85,Columns:";
			this.spreadGrid.Dock = DockStyle.Fill;
			this.spreadGrid.DrawMode = DrawModeEnum.OwnerDraw;
			this.spreadGrid.HighLight = HighLightEnum.Never;
			this.spreadGrid.Location = new Point(0, 0);
			this.spreadGrid.Name = "spreadGrid";
			this.spreadGrid.ReselectWithRightMouse = true;
			this.spreadGrid.Rows.Count = 0;
			this.spreadGrid.Rows.DefaultSize = 17;
			this.spreadGrid.Rows.Fixed = 0;
			this.spreadGrid.Rows.MinSize = 2;
			this.spreadGrid.SelectionMode = SelectionModeEnum.Row;
			this.spreadGrid.ShowButtons = ShowButtonsEnum.WhenEditing;
			this.spreadGrid.Size = new Size(1042, 64);
			this.spreadGrid.StyleInfo = resources.GetString("spreadGrid.StyleInfo");
			this.spreadGrid.TabIndex = 3;
			this.spreadGrid.Tree.Column = 0;
			this.spreadGrid.Tree.Style = TreeStyleFlags.CompleteLeaf;
			this.spreadGrid.AfterScroll += new RangeEventHandler(this.spreadGrid_AfterScroll);
			this.spreadGrid.AfterSelChange += new RangeEventHandler(this.spreadGrid_AfterSelChange);
			this.spreadGrid.OwnerDrawCell += new OwnerDrawCellEventHandler(this.spreadGrid_OwnerDrawCell);
			this.spreadGrid.Enter += new EventHandler(this.spreadGrid_Enter);
			this.spreadGrid.MouseDown += new MouseEventHandler(this.spreadGrid_MouseDown);
			// 
			// KKEEigenkapitalControl
			// 
			this.AutoScaleDimensions = new SizeF(6f, 13f);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(this.splitContainer);
			this.Name = "KKEEigenkapitalControl";
			this.Size = new Size(1042, 403);
			((ISupportInitialize)this.sharedGrid).EndInit();
			this.splitContainer.Panel1.ResumeLayout(false);
			this.splitContainer.Panel2.ResumeLayout(false);
			this.splitContainer.ResumeLayout(false);
			((ISupportInitialize)this.spreadGrid).EndInit();
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Repräsentiert einen Eigenkapitalnode
		/// </summary>
		private sealed class DisplayEigenkapital : INotifyPropertyChanged
		{

			/// <summary>
			/// Objekt der Mandantendaten
			/// </summary>
			private readonly KKEMandant mandant;

			/// <summary>
			/// Objekt der Gesellschafterdatens
			/// </summary>
			private readonly KKEWertContainerGesellschafter gesellschafter;

			/// <summary>
			/// Objekt der Kapitalkontenwerte
			/// </summary>
			private readonly KKEWertEigenkapital wertentwicklung;

			/// <summary>
			/// Repräsentierter Anzeigename
			/// </summary>
			private readonly string bezeichnung;

			/// <summary>
			/// Konstruktor für die Zeile für Mandanten
			/// </summary>
			/// <param name="mandant"></param>
			/// <param name="bezeichnung"></param>
			internal DisplayEigenkapital(KKEMandant mandant, string bezeichnung)
			{
				if (mandant == null) throw new ArgumentNullException("mandant");

				this.mandant = mandant;
				// The company row shows the company-wide sum; Gesellschafter stays null, which
				// places it in the same border group as other rows without a partner.
				this.wertentwicklung = mandant.SummeEigenkapital;
				this.wertentwicklung.PropertyChanged += new PropertyChangedEventHandler(wertentwicklung_PropertyChanged);
				this.bezeichnung = bezeichnung;
			}

			/// <summary>
			/// Konstruktor für die Zeile für Gesellschafter
			/// </summary>
			/// <param name="gesellschafter"></param>
			/// <param name="bezeichnung"></param>
			internal DisplayEigenkapital(KKEWertContainerGesellschafter gesellschafter, string bezeichnung)
			{
				if (gesellschafter == null) throw new ArgumentNullException("gesellschafter");

				this.gesellschafter = gesellschafter;
				this.wertentwicklung = gesellschafter.SummeEigenkapital;
				this.wertentwicklung.PropertyChanged += new PropertyChangedEventHandler(wertentwicklung_PropertyChanged);
				this.bezeichnung = bezeichnung;
			}

			/// <summary>
			/// Konstruktor für die Zeile für Konten
			/// </summary>
			/// <param name="gesellschafter"></param>
			/// <param name="wertentwicklung"></param>
			/// <param name="bezeichnung"></param>
			internal DisplayEigenkapital(KKEWertContainerGesellschafter gesellschafter, KKEWertEigenkapital wertentwicklung, string bezeichnung)
			{
				if (wertentwicklung == null) throw new ArgumentNullException("wertentwicklung");

				// The partner may be null here, for the undistributed rows of the lower grid.
				this.gesellschafter = gesellschafter;
				this.wertentwicklung = wertentwicklung;
				this.wertentwicklung.PropertyChanged += new PropertyChangedEventHandler(wertentwicklung_PropertyChanged);
				this.bezeichnung = bezeichnung;
			}

			/// <summary>
			/// Ruft die Bezeichnung des Wertes ab
			/// </summary>
			public string Bezeichnung
			{
				get { return this.bezeichnung; }
			}

			/// <summary>
			/// Ruft die Klasse des Mandanten ab
			/// </summary>
			public KKEMandant Mandant
			{
				get { return this.mandant; }
			}

			/// <summary>
			/// Ruft die Klasse des Gesellschafters ab
			/// </summary>
			public KKEWertContainerGesellschafter Gesellschafter
			{
				get { return this.gesellschafter; }
			}

			/// <summary>
			/// Ruft die Klasse der Kapitalkontenwerte ab
			/// </summary>
			public KKEWertEigenkapital Wertentwicklung
			{
				get { return this.wertentwicklung; }
			}

			/// <summary>
			/// Ruft den Endbestand ab
			/// </summary>
			public decimal? Endbestand
			{
				get { return this.wertentwicklung.Endbestand; }
			}

			/// <summary>
			/// Wird aufgerufen wenn sich eine Eigenkapitaleigenschaft ändert
			/// </summary>
			private void wertentwicklung_PropertyChanged(object sender, PropertyChangedEventArgs e)
			{
				this.OnPropertyChanged(e.PropertyName);
			}

			/// <summary>
			/// Wird ausgelöst wenn sich die Eigenschaft eines Wertkontos ändert
			/// </summary>
			public event PropertyChangedEventHandler PropertyChanged;

			/// <summary>
			/// Löst das Ereignis PropertyChanged aus
			/// </summary>
			/// <param name="propertyName"></param>
			private void OnPropertyChanged(string propertyName)
			{
				if (this.PropertyChanged != null)
					this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}

			/// <summary>
			/// Meldet die Zeile vom Ereignis der Kapitalkontenwerte ab
			/// </summary>
			internal void Detach()
			{
				this.wertentwicklung.PropertyChanged -= new PropertyChangedEventHandler(wertentwicklung_PropertyChanged);
			}

		}
	}
}
