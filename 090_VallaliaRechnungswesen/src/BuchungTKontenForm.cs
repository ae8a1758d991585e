/*
 * Shows, in a modal print preview, how one posting moves the balances of the affected accounts,
 * drawn as T-accounts. ShowDialog builds the form through the private constructor, which runs the
 * designer setup and then DisplayTKonten. DisplayTKonten discards any earlier preview document and
 * has CreateDocument build a new one. CreateDocument sets an A4 portrait page with a repeating
 * header, then passes the accounts two at a time to CreateTkLine, which draws a label column
 * followed by one bordered table per account. Escape closes the form.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using C1.C1Preview;
using Vallalia.Common;

namespace Vallalia.Rechnungswesen
{
	public class BuchungTKontenForm : Form
	{
		#region fields
		private C1.Win.C1Preview.C1PrintPreviewControl previewControl;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		#endregion

		#region ctor/dtor
		public BuchungTKontenForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			Font = SystemFonts.MessageBoxFont;

			//
			// Globale Einstellungen ohne Bezug auf ein konkretes Dokument
			//
			previewControl.ToolBars.File.Save.Visible = false;  // Konvertierung in eigenem Format
			previewControl.ToolBars.File.Open.Visible = false;  // Dokument muss immer durch VALLALIA erstellt werden
			previewControl.NavigationPanelVisible = false; 

			Text = "Buchungsverlauf";
		}
		/// <summary>
		/// Chains to the default constructor so the designer setup and toolbar settings exist
		/// before the document is built; only ShowDialog calls it.
		/// </summary>
		private BuchungTKontenForm(BuchungTKonten buchungTKonten) : this()
		{
			DisplayTKonten(buchungTKonten);
		}
		#endregion

		#region ue: KeyUp
		/// <summary>
		/// Escape closes the form only when no earlier handler has set Handled; KeyPreview, set in
		/// InitializeComponent, lets the form see the key even while the preview control has focus.
		/// </summary>
		protected override void OnKeyUp(KeyEventArgs e)
		{
			base.OnKeyUp(e);
			if (!e.Handled)
			{
				if (e.KeyCode == Keys.Escape)
				{	
					Close();
				}
			}
		}
		#endregion

		#region private methods
		#region DisplayTKonten
		/// <summary>
		/// A null argument resets the title and removes the old document without building a new
		/// one.
		/// </summary>
		public void DisplayTKonten(BuchungTKonten buchungTKonten)
		{
			if (buchungTKonten != null)
			{
				Text = "Buchungsverlauf zu Buchung " + buchungTKonten.Buchung.Nummer;
			}
			else
			{
				Text = "Buchungsverlauf";
			}

			// The flag is static and shared by every C1PrintDocument, so its old value is saved
			// here and restored in finally, even when building throws.
			bool usePrinter = C1PrintDocument.UsePrinterForDefaultPageSettings;
			C1PrintDocument.UsePrinterForDefaultPageSettings = false;

			try
			{		
				// evtl. Rest vom alten Document entfernen
				var doc = previewControl.Document as C1.C1Preview.C1PrintDocument;
				if (doc != null)
				{
					previewControl.Document = null;
					// A document that is still generating is only detached from the control; it is
					// neither cleared nor disposed.
					if (!doc.IsGenerating)
					{
						doc.Clear();
						doc.Dispose();
					}
				}

				//
				// z.B. bei Aufruf aus dem Designer neues Dokument erzeugen
				//
				if (buchungTKonten != null)
				{
					previewControl.Document = CreateDocument(buchungTKonten);
					if (!previewControl.PreviewPane.Busy)
					{
						// wird der Dialog angezeigt, bevor die Generierung der Preview fertig ist,
						// wird dieses Settings nicht Ã¼bernommen
						previewControl.PreviewPane.ZoomFactor = 1;
					}
				}
			}
			catch (Exception ex)
			{
				// Any failure while clearing or building is shown to the user with this form as
				// owner, instead of being rethrown.
				ExceptionHandler.Show(this, ex);
			}
			finally
			{
				C1PrintDocument.UsePrinterForDefaultPageSettings = usePrinter;
			}
		}
		#endregion

		/// <summary>
		/// Builds the whole report in memory; DisplayTKonten assigns it to the preview control,
		/// which then renders it.
		/// </summary>
		private static C1PrintDocument CreateDocument(BuchungTKonten buchungTKonten)
		{
			// Berichtsdokument erzeugen 
			C1PrintDocument report = new C1PrintDocument();
			report.TagOpenParen = "#:";
			report.TagCloseParen = ":#";
			report.Style.FontName = "Arial";
			report.Style.FontSize = 9;

			// Seiteneinrichtung
			report.PageLayouts.Default.PageSettings.PaperKind = System.Drawing.Printing.PaperKind.A4;
			report.PageLayouts.Default.PageSettings.Landscape = false;
			report.PageLayouts.Default.PageSettings.TopMargin = new Unit(20, UnitTypeEnum.Mm);
			report.PageLayouts.Default.PageSettings.BottomMargin = new Unit(20, UnitTypeEnum.Mm);
			report.PageLayouts.Default.PageSettings.LeftMargin = new Unit(20, UnitTypeEnum.Mm);
			report.PageLayouts.Default.PageSettings.RightMargin = new Unit(20, UnitTypeEnum.Mm);

			// Kopfbereich
			RenderTable th = new RenderTable();
			// Row 0 spans both columns as the title; rows 1 and 3 hold a single space as spacers;
			// row 2 puts the client on the left and today's date, in the current culture's short
			// format, on the right.
			th.Cells[0, 0].Text = buchungTKonten.Buchung.Typ + " Buchungsverlauf zur Buchung " + buchungTKonten.Buchung.Nummer;
			th.Cells[0, 0].Style.FontBold = true;
			th.Cells[0, 0].Style.FontSize = 10;
			th.Cells[0, 0].Style.TextAlignHorz = AlignHorzEnum.Center;
			th.Cells[0, 0].SpanCols = 2;
			th.Cells[1, 0].Text = " ";
			th.Cells[2, 0].Text = "Mandant: " + buchungTKonten.MandantNr + " " + buchungTKonten.MandantBez;
			th.Cells[2, 0].Style.FontBold = true;
			th.Cells[2, 0].Style.TextAlignHorz = AlignHorzEnum.Left;
			th.Cells[2, 1].Text = "Datum: " + DateTime.Today.ToString("d");
			th.Cells[2, 1].Style.FontBold = true;
			th.Cells[2, 1].Style.TextAlignHorz = AlignHorzEnum.Right;
			th.Cells[3, 0].Text = " ";
			// As page header the table is repeated on every page rather than appearing once in the
			// body.
			report.PageLayout.PageHeader = th;

			// Buchungsverlauf
			for (int i = 0; i < buchungTKonten.TKonten.Count; i++)
			{
				// Accounts are grouped in pairs: with 5 accounts, i=0 draws 0 and 1, the extra i++
				// plus the loop step move to 2, which draws 2 and 3, and i=4 draws 4 alone. Each
				// group after the first is preceded by a blank line; an empty list leaves the body
				// empty.
				if (i > 0)
				{
					report.Body.Children.Add(new RenderText(" "));
				}
				if (i + 1 < buchungTKonten.TKonten.Count)
				{
					report.Body.Children.Add(CreateTkLine(new []{ buchungTKonten.TKonten[i], buchungTKonten.TKonten[i+1] }));
					i++;
				}
				else
				{
					report.Body.Children.Add(CreateTkLine(new[] { buchungTKonten.TKonten[i] }));
				}
			}
			return report;
		}

		/// <summary>
		/// Returns one block: an optional table of posting notes above a single-row table whose
		/// cells are the label column, 1mm spacers and the account tables.
		/// </summary>
		private static RenderObject CreateTkLine(BuchungTKonten.TKonto[] tks)
		{
			if (tks == null) throw new ArgumentNullException(nameof(tks));

			Color colorBookings = System.Drawing.Color.DarkMagenta;
			Color colorBorders = System.Drawing.Color.Gray;

			RenderArea area = new RenderArea();

			// Evtl. Kommentarkopf
			if (tks.Any(x => !String.IsNullOrEmpty(x.BuchungInfo)))
			{
				RenderTable comments = new RenderTable();
				#region Kommentarkopf
				comments.SplitVertBehavior = SplitBehaviorEnum.Never;
				foreach (var comment in tks.Select(x => x.BuchungInfo))
				{
					// Writing to the cell at the current row count appends a new row, so each note
					// lands below the previous one.
					int rowNr = comments.Rows.Count;
					comments.Cells[rowNr, 0].Text = comment;
				}
				comments.Cells[comments.Rows.Count, 0].Text = " ";
				#endregion 
				area.Children.Add(comments);
			}

			#region add columns
			RenderTable columnContainer = new RenderTable();
			columnContainer.Height = Unit.Auto;
			columnContainer.Width = Unit.Auto;
			columnContainer.SplitVertBehavior = SplitBehaviorEnum.Never;

			#region Saldo
			// Rows 0 to 3 are blank so that the labels in rows 4 to 6 line up with the balance and
			// movement rows of the account tables.
			RenderTable saldo = new RenderTable();
			saldo.Height = Unit.Auto;
			saldo.Width = Unit.Auto;
			saldo.Style.Borders.All = new LineDef(colorBorders);
			saldo.Style.Padding.All = new Unit("1mm");

			saldo.Cols[0].Width = new Unit("21mm");
			saldo.Cells[0, 0].Text = " ";
			saldo.Cells[0, 0].Style.FontBold = true;
			saldo.Cells[0, 0].Style.FontUnderline = true;
			saldo.Cells[0, 0].SpanCols = 2;
			saldo.Cells[1, 0].Text = " ";
			saldo.Cells[2, 0].Text = " ";
			saldo.Cells[3, 0].Text = " ";
			saldo.Cells[3, 0].Style.FontBold = true;
			saldo.Cells[4, 0].Text = "Saldo vorher";
			saldo.Cells[5, 0].Text = "Bewegung";
			saldo.Cells[6, 0].Text = "Saldo nachher";

			columnContainer.Cells[0, 0].RenderObject = saldo;
			// Indexing at the current column count appends a column; here it becomes the 1mm gap
			// after the label column.
			columnContainer.Cols[columnContainer.Cols.Count].Width = new Unit("1mm");
			#endregion Saldo

			for (int i = 0; i < tks.Length; i++)
			{
				var tk = tks[i];

				// An account with id 0, no title and neither movement is skipped, whatever its
				// balances are.
				if (tk.KontoId == 0 && String.IsNullOrEmpty(tk.Title))
				{
					if (!tk.BewegungHaben.HasValue && !tk.BewegungSoll.HasValue)
					{
						continue;
					}
				}

				#region T-Konto Columns
				RenderTable t = new RenderTable();
				t.Height = Unit.Auto;
				t.Width = Unit.Auto;
				t.Style.Borders.All = new LineDef(colorBorders);
				t.Style.Padding.All = new Unit("1mm");

				t.Cols[0].Width = new Unit("34mm");
				t.Cols[1].Width = new Unit("34mm");
				t.Cells[0, 0].Text = !String.IsNullOrEmpty(tk.Title) ? tk.Title : " ";
				t.Cells[0, 0].Style.FontBold = true;
				t.Cells[0, 0].Style.FontUnderline = true;
				t.Cells[0, 0].Style.TextAlignHorz = AlignHorzEnum.Left;
				t.Cells[0, 0].SpanCols = 2;
				t.Cells[1, 0].Text = tk.KontoNr + " " + tk.KontoBez;
				t.Cells[1, 0].Style.WordWrap = false;
				t.Cells[1, 0].Style.TextAlignHorz = AlignHorzEnum.Left;
				t.Cells[1, 0].SpanCols = 2;
				t.Cells[2, 0].Text = " ";
				t.Cells[3, 0].Text = "Soll";
				t.Cells[3, 0].Style.FontBold = true;
				t.Cells[3, 0].Style.Borders.Bottom = new LineDef(Color.Black);
				t.Cells[3, 0].Style.TextAlignHorz = AlignHorzEnum.Left;
				t.Cells[3, 1].Text = "Haben";
				t.Cells[3, 1].Style.FontBold = true;
				t.Cells[3, 1].Style.Borders.Bottom = new LineDef(Color.Black);
				t.Cells[3, 1].Style.TextAlignHorz = AlignHorzEnum.Right;
				// A balance of zero or more goes to Soll, with zero left blank; a negative one
				// goes to Haben negated, so -150.5 shows as 150.50 under Haben.
				if (tk.SaldoOhneBewegung >= 0)
				{
					t.Cells[4, 0].Text = tk.SaldoOhneBewegung != 0 ? tk.SaldoOhneBewegung.ToString("N2") : " ";
					t.Cells[4, 0].Style.TextAlignHorz = AlignHorzEnum.Right;
				}
				else
				{
					t.Cells[4, 1].Text = (-tk.SaldoOhneBewegung).ToString("N2");
					t.Cells[4, 1].Style.TextAlignHorz = AlignHorzEnum.Right;
				}
				// The right border of column 0 draws the vertical line of the T in every value
				// row, whichever side holds the number.
				t.Cells[4, 0].Style.Borders.Right = new LineDef(Color.Black);
				// Soll is checked first, so when both movements have values only Soll is shown; a
				// zero movement prints blank.
				if (tk.BewegungSoll.HasValue)
				{
					t.Cells[5, 0].Text = tk.BewegungSoll.Value != 0 ? tk.BewegungSoll.Value.ToString("N2") : " ";
					t.Cells[5, 0].Style.TextColor = colorBookings;
					t.Cells[5, 0].Style.TextAlignHorz = AlignHorzEnum.Right;
				}
				else if (tk.BewegungHaben.HasValue)
				{
					t.Cells[5, 1].Text = tk.BewegungHaben.Value != 0 ? tk.BewegungHaben.Value.ToString("N2") : " ";
					t.Cells[5, 1].Style.TextColor = colorBookings;
					t.Cells[5, 1].Style.TextAlignHorz = AlignHorzEnum.Right;
				}
				else
				{
					t.Cells[5, 0].Text = " ";
				}
				t.Cells[5, 0].Style.Borders.Right = new LineDef(Color.Black);
				if (tk.SaldoMitBewegung >= 0)
				{
					t.Cells[6, 0].Text = tk.SaldoMitBewegung != 0 ? tk.SaldoMitBewegung.ToString("N2") : " ";
					t.Cells[6, 0].Style.TextAlignHorz = AlignHorzEnum.Right;
				}
				else
				{
					t.Cells[6, 1].Text = (-tk.SaldoMitBewegung).ToString("N2");
					t.Cells[6, 1].Style.TextAlignHorz = AlignHorzEnum.Right;
				}
				t.Cells[6, 0].Style.Borders.Right = new LineDef(Color.Black);

				// Each drawn account takes the next free column of the single row.
				columnContainer.Cells[0, columnContainer.Cols.Count].RenderObject = t;
				// A 1mm gap follows every account except the one at the last index.
				if (i < tks.Length - 1)
				{
					columnContainer.Cols[columnContainer.Cols.Count].Width = new Unit("1mm");
				}
				#endregion T-Konto Columns
			}
			#endregion add columns

			area.Children.Add(columnContainer);

			return area;
		}

		/// <summary>
		/// Throws on null; the using block disposes the form once the modal dialog closes.
		/// </summary>
		public static void ShowDialog(IWin32Window owner, BuchungTKonten buchungTKonten)
		{
			if (buchungTKonten == null) throw new ArgumentNullException(nameof(buchungTKonten));

			using (var frm = new BuchungTKontenForm(buchungTKonten))
			{
				frm.ShowDialog(owner);
			}
		}
		#endregion

		#region overrides
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Only the designer container is disposed here; the base call handles the controls
			// added to the form.
			if (disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		#endregion

		#region InitializeComponent
		/// <summary>
		/// Designer layout: the preview control fills the client area, and the form opens centred
		/// on its parent, without icon or taskbar entry.
		/// </summary>
		private void InitializeComponent()
		{
            this.previewControl = new C1.Win.C1Preview.C1PrintPreviewControl();
            ((System.ComponentModel.ISupportInitialize)(this.previewControl.PreviewPane)).BeginInit();
            this.previewControl.SuspendLayout();
            this.SuspendLayout();
            // 
            // previewControl
            // 
            this.previewControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.previewControl.Location = new System.Drawing.Point(0, 0);
            this.previewControl.Name = "previewControl";
            this.previewControl.PreviewOutlineView.Location = new System.Drawing.Point(0, 0);
            this.previewControl.PreviewOutlineView.Name = "OutlineView";
            this.previewControl.PreviewOutlineView.Size = new System.Drawing.Size(121, 97);
            this.previewControl.PreviewOutlineView.TabIndex = 0;
            this.previewControl.PreviewPane.IntegrateExternalTools = true;
            this.previewControl.PreviewPane.TabIndex = 0;
            this.previewControl.PreviewTextSearchPanel.Location = new System.Drawing.Point(530, 0);
            this.previewControl.PreviewTextSearchPanel.Name = "PreviewTextSearchPanel";
            this.previewControl.PreviewTextSearchPanel.Size = new System.Drawing.Size(150, 150);
            this.previewControl.PreviewTextSearchPanel.TabIndex = 0;
            this.previewControl.PreviewThumbnailView.Location = new System.Drawing.Point(0, 0);
            this.previewControl.PreviewThumbnailView.Name = "ThumbnailView";
            this.previewControl.PreviewThumbnailView.Size = new System.Drawing.Size(128, 260);
            this.previewControl.PreviewThumbnailView.TabIndex = 0;
            this.previewControl.PreviewThumbnailView.ThumbnailSize = new System.Drawing.Size(96, 96);
            this.previewControl.PreviewThumbnailView.UseImageAsThumbnail = false;
            this.previewControl.Size = new System.Drawing.Size(684, 462);
            this.previewControl.TabIndex = 1;
            this.previewControl.Text = "label1";
            this.previewControl.ToolBars.File.Open.Name = "btnFileOpen";
            this.previewControl.ToolBars.File.Open.Size = new System.Drawing.Size(16, 22);
            this.previewControl.ToolBars.File.PageSetup.Name = "btnPageSetup";
            this.previewControl.ToolBars.File.PageSetup.Size = new System.Drawing.Size(23, 22);
            this.previewControl.ToolBars.File.Print.Name = "btnPrint";
            this.previewControl.ToolBars.File.Print.Size = new System.Drawing.Size(23, 22);
            this.previewControl.ToolBars.File.Reflow.Name = "btnReflow";
            this.previewControl.ToolBars.File.Reflow.Size = new System.Drawing.Size(23, 22);
            this.previewControl.ToolBars.File.Save.Name = "btnFileSave";
            this.previewControl.ToolBars.File.Save.Size = new System.Drawing.Size(23, 22);
            this.previewControl.ToolBars.Navigation.GoFirst.Name = "btnGoFirst";
            this.previewControl.ToolBars.Navigation.GoFirst.Size = new System.Drawing.Size(23, 22);
            this.previewControl.ToolBars.Navigation.GoLast.Name = "btnGoLast";
            this.previewControl.ToolBars.Navigation.GoLast.Size = new System.Drawing.Size(23, 22);
            this.previewControl.ToolBars.Navigation.GoNext.Name = "btnGoNext";
            this.previewControl.ToolBars.Navigation.GoNext.Size = new System.Drawing.Size(23, 22);
            this.previewControl.ToolBars.Navigation.GoPrev.Name = "btnGoPrev";
            this.previewControl.ToolBars.Navigation.GoPrev.Size = new System.Drawing.Size(23, 22);
            this.previewControl.ToolBars.Navigation.HistoryNext.Name = "btnHistoryNext";
            this.previewControl.ToolBars.Navigation.HistoryNext.Size = new System.Drawing.Size(16, 22);
            this.previewControl.ToolBars.Navigation.HistoryPrev.Name = "btnHistoryPrev";
            this.previewControl.ToolBars.Navigation.HistoryPrev.Size = new System.Drawing.Size(16, 22);
            this.previewControl.ToolBars.Navigation.LblOfPages.Name = "lblOfPages";
            this.previewControl.ToolBars.Navigation.LblOfPages.Size = new System.Drawing.Size(0, 22);
            this.previewControl.ToolBars.Navigation.LblPage.Name = "lblPage";
            this.previewControl.ToolBars.Navigation.LblPage.Size = new System.Drawing.Size(0, 22);
            this.previewControl.ToolBars.Page.Continuous.Name = "btnPageContinuous";
            this.previewControl.ToolBars.Page.Continuous.Size = new System.Drawing.Size(23, 22);
            this.previewControl.ToolBars.Page.Facing.Name = "btnPageFacing";
            this.previewControl.ToolBars.Page.Facing.Size = new System.Drawing.Size(23, 22);
            this.previewControl.ToolBars.Page.FacingContinuous.Name = "btnPageFacingContinuous";
            this.previewControl.ToolBars.Page.FacingContinuous.Size = new System.Drawing.Size(23, 22);
            this.previewControl.ToolBars.Page.Single.Name = "btnPageSingle";
            this.previewControl.ToolBars.Page.Single.Size = new System.Drawing.Size(23, 22);
            this.previewControl.ToolBars.Text.Find.Name = "btnFind";
            this.previewControl.ToolBars.Text.Find.Size = new System.Drawing.Size(23, 22);
            this.previewControl.ToolBars.Text.Hand.Name = "btnHandTool";
            this.previewControl.ToolBars.Text.Hand.Size = new System.Drawing.Size(23, 22);
            this.previewControl.ToolBars.Text.SelectText.Name = "btnSelectTextTool";
            this.previewControl.ToolBars.Text.SelectText.Size = new System.Drawing.Size(23, 22);
            this.previewControl.ToolBars.Zoom.ZoomIn.Name = "btnZoomIn";
            this.previewControl.ToolBars.Zoom.ZoomIn.Size = new System.Drawing.Size(23, 22);
            this.previewControl.ToolBars.Zoom.ZoomInTool.Name = "itemZoomInTool";
            this.previewControl.ToolBars.Zoom.ZoomInTool.Size = new System.Drawing.Size(67, 22);
            this.previewControl.ToolBars.Zoom.ZoomOut.Name = "btnZoomOut";
            this.previewControl.ToolBars.Zoom.ZoomOut.Size = new System.Drawing.Size(23, 22);
            this.previewControl.ToolBars.Zoom.ZoomOutTool.Name = "itemZoomOutTool";
            this.previewControl.ToolBars.Zoom.ZoomOutTool.Size = new System.Drawing.Size(67, 22);
            this.previewControl.ToolBars.Zoom.ZoomTool.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.previewControl.ToolBars.Zoom.ZoomInTool,
            this.previewControl.ToolBars.Zoom.ZoomOutTool});
            this.previewControl.ToolBars.Zoom.ZoomTool.Name = "btnZoomTool";
            this.previewControl.ToolBars.Zoom.ZoomTool.Size = new System.Drawing.Size(16, 22);
            // 
            // BuchungTKontenForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(684, 462);
            this.Controls.Add(this.previewControl);
            this.KeyPreview = true;
            this.Name = "BuchungTKontenForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Buchungsverlauf";
            ((System.ComponentModel.ISupportInitialize)(this.previewControl.PreviewPane)).EndInit();
            this.previewControl.ResumeLayout(false);
            this.previewControl.PerformLayout();
            this.ResumeLayout(false);

		}
		#endregion
	}
}
