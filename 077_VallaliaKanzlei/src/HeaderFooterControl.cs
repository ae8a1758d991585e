/*
 * Implements a WinForms user control that edits one header or footer: up to three rich-text boxes
 * side by side, a top panel for name, box layout, separator line and target programs, and a
 * formatting toolbar. Display loads a HeaderFooter, or its language variant when LanguageCulture
 * is set, into the controls while the two current-object fields are null, then sets them. The
 * change handlers therefore only write user edits back once loading is finished, and they raise
 * HeaderFooterChanged. Init must be called first, because it creates the nested FormBausteine.
 * That tool window detects and edits text modules in the three boxes and supplies the target box
 * for the Insert menu.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Security.Permissions;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using Vallalia.Beratung;
using Vallalia.Beratung.Editable;
using Vallalia.Common;
using Vallalia.ComponentModel;
using Vallalia.Common.Controls;
using DrariRia;
using Vallalia.Rechnungswesen;
using Vallalia.Security;

namespace Vallalia.Kanzlei
{
	/// <summary>
	/// The control owns the layout of the left, middle and right panels and the edited
	/// HeaderFooter. The nested FormBausteine reaches into its private rich boxes to attach module
	/// detection.
	/// </summary>
	[DescriptionAttribute("Steuerlement für die Anzeige (oder Einrichtung) von Kopf-/Fußzeilen")]
	public class HeaderFooterControl : UserControl
	{
		/// <summary>
		/// Object being edited. It is null while Display fills the controls, and every change
		/// handler returns early in that state.
		/// </summary>
		HeaderFooter currentHeaderFooter = null;
		/// <summary>
		/// Target of text and image edits. It is either currentHeaderFooter itself or the language
		/// variant returned by GetLanguage for languageCulture.
		/// </summary>
		IHeaderFooter currentHeaderFooterLanguage = null;

		/// <summary>
		/// Central drive path passed to Init. Later it is used to look up the usable cultures for
		/// the language dialog.
		/// </summary>
		string laufwerk = null;

		/// <summary>
		/// Result of the license check in Init. Only this flag decides whether the language panel
		/// is visible.
		/// </summary>
		bool lizenzVallalia = false;

		/// <summary>
		/// Created in Init and disposed in Dispose. The Bausteine menu handlers and the Insert menu
		/// handlers dereference it directly.
		/// </summary>
		FormBausteine bausteineForm = null;

		/// <summary>
		/// Null means the base texts of the HeaderFooter are edited rather than a language variant.
		/// </summary>
		CultureInfo languageCulture = null;

		[DescriptionAttribute("Das Ereignis wird ausgelöst wenn eine Änderungen an der Kopf-/Fußzeile vorgenommen wurde")]
		public event EventHandler HeaderFooterChanged;

		[DescriptionAttribute("Das Ereignis wird ausgelöst wenn der Wert der ReadOnly Eigenschaft geändert wurde")]
		public event EventHandler ReadOnlyChanged;

		/// <summary>
		/// Floor for RequestedHeightRtf. RefreshBoxes also uses it as the width cap for side panels
		/// when they are hidden.
		/// </summary>
		const int maxRtfHeight = 50;

		public HeaderFooterControl()
		{
			InitializeComponent();
			// The box-layout combo lists every HeaderFooterBoxes value. Clear below selects one
			// through Display, so the DataSource has to be set first.
			boxesCb.DataSource = Enum.GetValues(typeof(HeaderFooterBoxes));
			// Starts the control with a fresh default object, so currentHeaderFooter is non-null
			// even before a caller uses Display.
			Clear();

			DescriptiveEnumConverter converter = new DescriptiveEnumConverter(typeof(HeaderFooterProgramms));
			// Drops the single row the designer created, so that the grid holds exactly one row
			// per enum value.
			programmsGrid.Rows.Count = 0;
			foreach (HeaderFooterProgramms hfp in Enum.GetValues(typeof(HeaderFooterProgramms)))
			{
				Row r = programmsGrid.Rows.Add();
				// The enum value kept in UserData is what DisplayProgramms and
				// programmsGrid_AfterEdit read back. Column 0 holds the tick box and column 1 the
				// label.
				r.UserData = hfp;
				r[0] = false;
				if (hfp == HeaderFooterProgramms.All)
				{
					r[1] = "Alle Programme";
					// The All row gets its own black border, which sets it apart from the
					// single-program rows.
					r.StyleNew.Border.Color = Color.Black;
				}
				else
				{
					// The other rows show the descriptive text that the converter derives for each
					// enum value.
					r[1] = converter.ConvertToString(hfp);
				}
			}
		}

		[BrowsableAttribute(false)]
		public int RequestedHeightRtf
		{
			get
			{
				// Takes the tallest requested content height among the visible boxes only. A
				// hidden side box does not count, even if its text is long.
				int iRequestedHeight = 0;

				if (leftPanel.Visible)
				{
					if (leftRich.RequestedSize.Height > iRequestedHeight)
					{
						iRequestedHeight = leftRich.RequestedSize.Height;
					}
				}
				if (middlePanel.Visible)
				{
					if (middleRich.RequestedSize.Height > iRequestedHeight)
					{
						iRequestedHeight = middleRich.RequestedSize.Height;
					}
				}
				if (rightPanel.Visible)
				{
					if (rightRich.RequestedSize.Height > iRequestedHeight)
					{
						iRequestedHeight = rightRich.RequestedSize.Height;
					}
				}
				// The result is never below 50. For example, visible boxes requesting 30 and 72
				// give 72, and boxes that all request 30 give 50.
				return Math.Max(maxRtfHeight, iRequestedHeight);
			}
		}

		[BrowsableAttribute(false)]
		public int RequestedHeight
		{
			get
			{
				// Total height is the box height plus everything stacked above boxesPanel (top
				// panel and toolbar) plus 8 pixels of margin.
				return this.RequestedHeightRtf + boxesPanel.Top + 8;
			}
		}

		public HeaderFooter CurrentHeaderFooter
		{
			get
			{
				return currentHeaderFooter;
			}
		}

		IHeaderFooter CurrentHeaderFooterLanguage
		{
			get
			{
				return currentHeaderFooterLanguage;
			}
		}

		public CultureInfo LanguageCulture
		{
			get
			{
				return this.languageCulture;
			}
			set
			{
				if (this.languageCulture != value)
				{
					// The object is captured before the field changes because Display reads
					// LanguageCulture to choose which variant to load.
					var bak = this.CurrentHeaderFooter;
					this.languageCulture = value;
					if (bak != null)
					{
						// Reloads the same object, so the boxes now show the texts and images of
						// the new language.
						this.Display(bak);
					}
					// The culture name is passed to all three boxes as InfoText. An empty string
					// is used for the base language.
					this.leftRich.InfoText = this.middleRich.InfoText = this.rightRich.InfoText = this.languageCulture?.DisplayName ?? string.Empty;
					this.languageCultureBn.Text = "Sprache: " + (this.languageCulture?.DisplayName ?? "Standard");
					this.Refresh();
					// Switching language counts as a change, so listeners are notified even though
					// the object's data was not edited.
					this.OnHeaderFooterChanged(EventArgs.Empty);
				}
			}
		}

		[DescriptionAttribute("Bestimmt ob die Kopf-/ Fußzeilen bearbeiten werden können")]
		[DefaultValueAttribute(false)]
		public bool ReadOnly
		{
			get
			{
				// The left box stands for all three, because the setter below always assigns the
				// same value to each.
				return leftRich.ReadOnly;
			}
			set
			{
				// Read-only also disables the splitters and hides the toolbar and the whole top
				// panel. After that, only the boxes themselves remain visible.
				leftRich.ReadOnly = value;
				middleRich.ReadOnly = value;
				rightRich.ReadOnly = value;
				leftSplitter.Enabled = !value;
				rightSplitter.Enabled = !value;
				formatToolStrip.Visible = !value;
				topPanel.Visible = !value;
				// FormBausteine listens to this event to switch its module detection on or off.
				OnReadOnlyChanged(EventArgs.Empty);
			}
		}

		[DescriptionAttribute("Zoomfaktor")]
		[DefaultValueAttribute(1.0f)]
		public float ZoomFactor
		{
			get
			{
				// Reads the zoom of the left box only, because the setter keeps all three boxes
				// equal.
				return leftRich.ZoomFactor;
			}
			set
			{
				leftRich.ZoomFactor = value;
				middleRich.ZoomFactor = value;
				rightRich.ZoomFactor = value;
			}
		}

		RichTextBox CurrentRichTextBox
		{
			get
			{
				// Returns whichever box has keyboard focus, or null. The toolbar commands act on
				// this box and do nothing when it is null.
				if (leftRich.Focused) return leftRich;
				if (middleRich.Focused) return middleRich;
				if (rightRich.Focused) return rightRich;
				return null;
			}
		}

		public void Init(string laufwerk)
		{
			if (String.IsNullOrEmpty(laufwerk))
				throw new ArgumentException("Kein zentrallaufwerk angegeben.", "laufwerk");

			// Loads the module abbreviations for the drive and delegates to the two-argument Init.
			Init(laufwerk, HeaderFooterManagement.GetKuerzelHeaderFooter(laufwerk));
		}

		/// <summary>
		/// Must run before any Bausteine menu action, because those use bausteineForm without a
		/// null check. The language panel is shown only with a Vallalia license.
		/// </summary>
		public void Init(string laufwerk, BausteinKuerzelCollection kuerzel)
		{
			if (String.IsNullOrEmpty(laufwerk))
				throw new ArgumentException("Kein zentrallaufwerk angegeben.", "laufwerk");

			if (kuerzel == null)
				throw new ArgumentNullException("kuerzel");

			this.laufwerk = laufwerk;

			// The license check comes before FormBausteine is built. Calling Init again replaces
			// bausteineForm without disposing the previous instance.
			this.lizenzVallalia = VallaliaLizenz.IstVallaliaKanzleiLizenz(laufwerk);
			this.bausteineForm = new FormBausteine(laufwerk, this, kuerzel);
			this.languageCulturePanel.Visible = this.lizenzVallalia;
		}

		public void Clear()
		{
			// Resetting the language comes first, so that Display below loads the base texts of
			// the new object.
			LanguageCulture = null;
			HeaderFooter hf = new HeaderFooter();
			// Each cleared state gets a new random key, so two Clear calls never produce the same
			// Kenner.
			hf.Kenner = Guid.NewGuid();
			hf.BoxTyp = HeaderFooterBoxes.One;
            // Default side widths are 30% of the control width each. RefreshBoxes applies them
            // when the layout has three boxes or two.
            hf.WidthBoxLeft = new decimal(0.3);
            hf.WidthBoxRight = new decimal(0.3);
            hf.BlackLine = false;
			hf.BlackLineWidth = 1;
			Display(hf);
		}

		public void Display(HeaderFooter hf)
		{
			if (hf == null)
				throw new ArgumentNullException("hf");

			// With a language set, text and images come from the variant returned by
			// GetLanguage(culture, true). Name, layout, line and programs always come from the
			// base object hf.
			IHeaderFooter hfl = this.LanguageCulture != null ? hf.GetLanguage(this.LanguageCulture, true) : hf;
			IHeaderFooter ihf = hfl;
			
			// soll verhindern, daß Methoden bei dem Setzen der Properties angestoßen werden
			this.Refresh();
			// Every change handler returns at once while these fields are null. Filling the text
			// box, combo, check box and grid below therefore neither writes back into the object
			// nor raises HeaderFooterChanged.
			currentHeaderFooter = null;
			currentHeaderFooterLanguage = null;

			bezeichnungTxt.Text = hf.Bezeichnung;
			boxesCb.SelectedItem = hf.BoxTyp;
			
			blackLineChk.Checked = hf.BlackLine;
			// Widths outside 1 to 9 are shown as 1. For example, 0 and 12 both display 1, while 4
			// displays 4.
			blackLineWidthTxt.Text = (hf.BlackLineWidth > 0 && hf.BlackLineWidth <= 9 ? hf.BlackLineWidth : 1).ToString();
			blackLineColorBn.BackColor = this.GetBlackLineColor(hf);

			// The zoom is saved before the boxes are cleared and new RTF is loaded into them.
			float fold = ZoomFactor;
			leftRich.Clear();
			middleRich.Clear();
			rightRich.Clear();

			string left = ihf.RtfLeft;
			// Empty or null RTF leaves the freshly cleared box empty instead of assigning it.
			if (!String.IsNullOrEmpty(left))
			{
				leftRich.Rtf = left;
			}
			string middle = ihf.RtfMiddle;
			if (!String.IsNullOrEmpty(middle))
			{
				middleRich.Rtf = middle;
			}
			string right = ihf.RtfRight;
			if (!String.IsNullOrEmpty(right))
			{
				rightRich.Rtf = right;
			}
			// Going through 1.0 first makes the second assignment a real change. The saved zoom is
			// then applied again to the content just loaded.
			if (fold != 1.0f)
			{
				ZoomFactor = 1.0f;
				ZoomFactor = fold;
			}

            this.Refresh();

			// Passing true applies the default alignment to empty boxes and focuses the first box.
			RefreshBoxes(hf, true);
			RefreshImages(ihf);
			DisplayProgramms(hf);

			// The fields are set only after all controls are filled, which re-enables the change
			// handlers.
			currentHeaderFooter = hf;
			currentHeaderFooterLanguage = ihf;

			this.Refresh();
		}

		// Breite immer Max(MinSize, Proz*Width)
		// wenn resetAlignmentAndFocus dann
		// eventuell Default-Formatierung und Fokus setzen
		void RefreshBoxes(HeaderFooter hf, bool resetAlignmentAndFocus)
		{
			// Panel widths come from the stored fractions times the control width, with at least
			// 10 pixels. For example, a fraction of 0.3 at width 629 gives (int)188.7 = 188, and
			// 0.01 gives max(10, 6.29) = 10.
			switch (hf.BoxTyp)
			{
				case HeaderFooterBoxes.Three:
					{
						leftSplitter.Visible = true;
						leftPanel.Visible = true;
						leftPanel.Width = (int)Math.Max(10, hf.WidthBoxLeft * this.Width);

						// Default alignment is only applied to empty boxes, so text that is
						// already formatted keeps its alignment. The three-box layout aligns left,
						// centre and right.
						if (resetAlignmentAndFocus && string.IsNullOrEmpty(leftRich.Text))
						{
							leftRich.SelectAll();
							if (leftRich.SelectionAlignment != HorizontalAlignment.Left)
							{
								leftRich.SelectionAlignment = HorizontalAlignment.Left;
							}
						}

						middlePanel.Visible = true;

						if (resetAlignmentAndFocus && string.IsNullOrEmpty(middleRich.Text))
						{
							middleRich.SelectAll();
							if (middleRich.SelectionAlignment != HorizontalAlignment.Center)
							{
								middleRich.SelectionAlignment = HorizontalAlignment.Center;
							}
						}

						rightSplitter.Visible = true;
						rightPanel.Visible = true;
						rightPanel.Width = (int)Math.Max(10, hf.WidthBoxRight * this.Width);

						if (resetAlignmentAndFocus && string.IsNullOrEmpty(rightRich.Text))
						{
							rightRich.SelectAll();
							if (rightRich.SelectionAlignment != HorizontalAlignment.Right)
							{
								rightRich.SelectionAlignment = HorizontalAlignment.Right;
							}
						}

						// The focus moves to the first visible box only on a full reset. Resizes
						// and splitter moves pass false, so they keep the user's caret.
						if (resetAlignmentAndFocus)
						{
							leftRich.Focus();
						}
					}
					break;
				case HeaderFooterBoxes.One:
					{
						leftSplitter.Visible = false;
						leftPanel.Visible = false;
						// The hidden side panel keeps a width of at most maxRtfHeight pixels.
						if (leftPanel.Width > maxRtfHeight)
						{
							leftPanel.Width = maxRtfHeight;
						}
						// The one-box layout shows only the middle box, centred.
						middlePanel.Visible = true;

						if (resetAlignmentAndFocus && string.IsNullOrEmpty(middleRich.Text))
						{
							middleRich.SelectAll();
							if (middleRich.SelectionAlignment != HorizontalAlignment.Center)
							{
								middleRich.SelectionAlignment = HorizontalAlignment.Center;
							}
						}

						rightSplitter.Visible = false;
						rightPanel.Visible = false;
						if (rightPanel.Width > maxRtfHeight)
						{
							rightPanel.Width = maxRtfHeight;
						}
						if (resetAlignmentAndFocus)
						{
							middleRich.Focus();
						}
					}
					break;
				// The two-box layout uses the left box aligned left and the middle box aligned
				// right.
				case HeaderFooterBoxes.Two:
					{
						leftSplitter.Visible = true;
						leftPanel.Visible = true;
						leftPanel.Width = (int)Math.Max(10, hf.WidthBoxLeft * this.Width);

						if (resetAlignmentAndFocus && string.IsNullOrEmpty(leftRich.Text))
						{
							leftRich.SelectAll();
							if (leftRich.SelectionAlignment != HorizontalAlignment.Left)
							{
								leftRich.SelectionAlignment = HorizontalAlignment.Left;
							}
						}

						middlePanel.Visible = true;

						if (resetAlignmentAndFocus && string.IsNullOrEmpty(middleRich.Text))
						{
							middleRich.SelectAll();
							if (middleRich.SelectionAlignment != HorizontalAlignment.Right)
							{
								middleRich.SelectionAlignment = HorizontalAlignment.Right;
							}
						}

						rightSplitter.Visible = false;
						rightPanel.Visible = false;
						if (rightPanel.Width > maxRtfHeight)
						{
							rightPanel.Width = maxRtfHeight;
						}

						if (resetAlignmentAndFocus)
						{
							leftRich.Focus();
						}
					}
					break;
			}
			// Forces a repaint after the panel visibility and widths have changed.
			this.Refresh();
		}

		void RefreshImages(IHeaderFooter ihf)
		{
			// Each box's images are removed and then re-added from the supplied header or footer.
			// Images therefore always match the displayed variant rather than accumulating.
			leftRich.ClearImages();
			foreach (HeaderFooterImage imageInfo in ihf.GetImagesLeft())
			{
				leftRich.AddImage(imageInfo.FileName, imageInfo.LocationPercentage, imageInfo.WithPrintDpiFromImage);
			}
			middleRich.ClearImages();
			foreach (HeaderFooterImage imageInfo in ihf.GetImagesMiddle())
			{
				middleRich.AddImage(imageInfo.FileName, imageInfo.LocationPercentage, imageInfo.WithPrintDpiFromImage);
			}
			rightRich.ClearImages();
			foreach (HeaderFooterImage imageInfo in ihf.GetImagesRight())
			{
				rightRich.AddImage(imageInfo.FileName, imageInfo.LocationPercentage, imageInfo.WithPrintDpiFromImage);
			}
			// Zoom is checked again once the images are in place in all three boxes.
			leftRich.CheckZooming();
			middleRich.CheckZooming();
			rightRich.CheckZooming();
		}

		void UpdateToolBar()
		{
			// With no box focused, all style, alignment and bullet buttons show unchecked and
			// undo/redo are disabled.
			RichTextBox box = CurrentRichTextBox;

			// SelectionFont can be null when the selection mixes fonts, and then the style buttons
			// show unchecked.
			var font = box?.SelectionFont;
			boldToolStripButton.Checked = (font != null && font.Bold);
			italicToolStripButton.Checked = (font != null && font.Italic);
			underlineToolStripButton.Checked = (font != null && font.Underline);

			leftAlignedToolStripButton.Checked = (box != null && box.SelectionAlignment == HorizontalAlignment.Left);
			centeredToolStripButton.Checked = (box != null && box.SelectionAlignment == HorizontalAlignment.Center);
			rightAlignedToolStripButton.Checked = (box != null && box.SelectionAlignment == HorizontalAlignment.Right);

			bulletedListToolStripButton.Checked = (box != null && box.SelectionBullet);

			EnableUndoRedo();
		}

		void EnableUndoRedo()
		{
			RichTextBox box = CurrentRichTextBox;
			undoToolStripButton.Enabled = (box != null && box.CanUndo);
			redoToolStripButton.Enabled = (box != null && box.CanRedo);

			// Tooltips are reset to the fixed texts each time the undo/redo state is refreshed.
			undoToolStripButton.ToolTipText = "Rückgängig";
			redoToolStripButton.ToolTipText = "Wiederherstellen";
		}

		void Indent(int amount)
		{
			if (CurrentRichTextBox != null)
			{
				// Changes the indent of the selection in the focused box. The toolbar buttons pass
				// 10 and -10 pixels.
				CurrentRichTextBox.SelectionIndent += amount;
			}
		}

		void SetFontStyle(FontStyle style, bool on)
		{
			if (CurrentRichTextBox != null)
			{
				FontStyle fs;
				Font font = CurrentRichTextBox.SelectionFont;
				if (font != null)
				{
					fs = font.Style;
				}
				else
				{
					fs = FontStyle.Regular;
				}
				FontStyle newFS;
				// Turning on ORs the style in. Turning off ORs and then XORs it out. For example,
				// Bold|Italic with Bold turned off gives (Bold|Italic)^Bold = Italic.
				newFS = (on == true ? fs | style : (fs | style) ^ style);
				if (fs != newFS)
				{
					// With a mixed selection (null font) the box's own font becomes the base for
					// the new style.
					CurrentRichTextBox.SelectionFont = new Font(font ?? CurrentRichTextBox.Font, newFS);
					UpdateToolBar();
				}
			}
		}

		[SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			// Shortcuts only apply while a rich box is focused. Ctrl+F and Ctrl+K act as
			// alternatives to Ctrl+B and Ctrl+I.
			if (CurrentRichTextBox != null)
			{
				switch (keyData)
				{
					case Keys.B | Keys.Control:
					case Keys.F | Keys.Control:
						// PerformClick toggles the CheckOnClick button first, so
						// OnFontStyleButtonClick sees the new checked state.
						boldToolStripButton.PerformClick();
						return true;
					case Keys.I | Keys.Control:
					case Keys.K | Keys.Control:
						italicToolStripButton.PerformClick();
						return true;
					case Keys.U | Keys.Control:
						underlineToolStripButton.PerformClick();
						return true;
				}
			}
			return base.ProcessCmdKey(ref msg, keyData);
		}

		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged(e);
			if (currentHeaderFooter == null)
				return;
			// Widths are stored as fractions, so a resize recomputes the pixel widths. Alignment
			// and focus are left untouched.
			RefreshBoxes(currentHeaderFooter, false);
		}

		private void splitters_SplitterMoved(object sender, SplitterEventArgs e)
		{
			if (currentHeaderFooter == null)
				return;
			if (sender == leftSplitter)
			{
				// Stores the new width as a fraction of the box area. For example, 189 / 629 ≈
				// 0.3005. RefreshBoxes then applies the 10-pixel minimum.
				currentHeaderFooter.WidthBoxLeft = (decimal)leftPanel.Width / (decimal)boxesPanel.Width;
				RefreshBoxes(currentHeaderFooter, false);
				this.OnHeaderFooterChanged(EventArgs.Empty);
			}
			else if (sender == rightSplitter)
			{
				currentHeaderFooter.WidthBoxRight = (decimal)rightPanel.Width / (decimal)boxesPanel.Width;
				RefreshBoxes(currentHeaderFooter, false);
				this.OnHeaderFooterChanged(EventArgs.Empty);
			}
		}

		private void bezeichnungTxt_TextChanged(object sender, EventArgs e)
		{
			if (currentHeaderFooter == null)
				return;
			currentHeaderFooter.Bezeichnung = bezeichnungTxt.Text;
			this.OnHeaderFooterChanged(EventArgs.Empty);
		}

		private void boxesCb_SelectionChangeCommitted(object sender, EventArgs e)
		{
			// Moves focus on to the next control once the user commits a choice, then returns
			// focus to the combo.
			ProcessTabKey(true);
			boxesCb.Focus();
		}

		private void boxesCb_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (currentHeaderFooter == null)
				return;
			// Ignores the transient states while DataSource is bound or has no selection.
			if (!(boxesCb.SelectedItem is HeaderFooterBoxes))
				return;
			currentHeaderFooter.BoxTyp = (HeaderFooterBoxes)boxesCb.SelectedItem;
			// A layout change resets alignment and focus, so boxes that become visible get their
			// default alignment.
			RefreshBoxes(currentHeaderFooter, true);
			this.OnHeaderFooterChanged(EventArgs.Empty);
		}

		private void blackLineChk_CheckedChanged(object sender, EventArgs e)
		{
			if (currentHeaderFooter == null)
				return;
			currentHeaderFooter.BlackLine = blackLineChk.Checked;
			this.OnHeaderFooterChanged(EventArgs.Empty);
		}

		private void blackLineWidthTxt_TextChanged(object sender, EventArgs e)
		{
			if (currentHeaderFooter == null)
				return;
			int iWidth;
			// A value that does not parse, or lies outside 1 to 9, is replaced by 1 in both the
			// text box and the object. Setting Text here runs this handler again with the valid
			// value.
			if (!(int.TryParse(blackLineWidthTxt.Text, out iWidth)) | iWidth <= 0 | iWidth > 9)
			{
				iWidth = 1;
				blackLineWidthTxt.Text = iWidth.ToString();
			}
			currentHeaderFooter.BlackLineWidth = iWidth;
			this.OnHeaderFooterChanged(EventArgs.Empty);
		}

		private void DisplayProgramms(HeaderFooter hf)
		{
			// A row is ticked when its flag overlaps hf.Programms. When the whole value equals
			// All, the All row is ticked as well.
			foreach (Row r in programmsGrid.Rows)
			{
				if (r.UserData is HeaderFooterProgramms)
				{
					// alle?
					if ((HeaderFooterProgramms)r.UserData == HeaderFooterProgramms.All && hf.Programms == HeaderFooterProgramms.All)
					{
						r[0] = true;
					}
					else
					{
						r[0] = ((hf.Programms & (HeaderFooterProgramms)r.UserData) != 0);
					}
				}
			}
		}

		private void programmsGrid_AfterEdit(object sender, RowColEventArgs e)
		{
			if (currentHeaderFooter == null)
				return;
			// Edits on header cells or outside the grid have negative indices and are ignored.
			if (e.Row < 0 || e.Col < 0)
				return;
			if (!(programmsGrid.Rows[e.Row].UserData is HeaderFooterProgramms))
				return;
			if (!(programmsGrid.Rows[e.Row][0] is bool))
				return;
			// Ticking All assigns All. Ticking another row ORs its flag in.
			if ((bool)programmsGrid.Rows[e.Row][0])
			{
				if ((HeaderFooterProgramms)programmsGrid.Rows[e.Row].UserData == HeaderFooterProgramms.All)
				{
					currentHeaderFooter.Programms = HeaderFooterProgramms.All;
				}
				else
				{
					currentHeaderFooter.Programms |= (HeaderFooterProgramms)programmsGrid.Rows[e.Row].UserData;
				}
			}
			else
			{
				// Unticking a row clears its bits, so unticking All clears every bit contained in
				// All.
				currentHeaderFooter.Programms &= ~((HeaderFooterProgramms)programmsGrid.Rows[e.Row].UserData);
			}
			// Redraws every row, because changing one flag can change the tick on the All row and
			// vice versa.
			this.DisplayProgramms(currentHeaderFooter);
			this.OnHeaderFooterChanged(EventArgs.Empty);
		}

		private void languageCultureAddBn_Click(object sender, EventArgs e)
		{
			if (this.ReadOnly || currentHeaderFooter == null)
				return;

			// Offers all neutral cultures. The variant is created on the object before the editor
			// switches to it.
			using (var dlg = new CultureInfoDialog(Gliederung.GetCulturesNeutral().Values, null, false))
			{
				if (dlg.ShowDialog(this) == DialogResult.OK)
				{
					this.currentHeaderFooter.GetLanguage(dlg.Selected, true);
					// Setting the property reloads the display with the new variant and raises
					// HeaderFooterChanged.
					this.LanguageCulture = dlg.Selected;
				}
			}
		}

		private void languageCultureDeleteBn_Click(object sender, EventArgs e)
		{
			if (this.ReadOnly || currentHeaderFooter == null)
				return;

			var ci = this.LanguageCulture;
			if (ci == null)
			{
				MessageBox.Show(this, "Keine Sprache zum entfernen aus der Kopf-/Fußzeile ausgewählt.", "Keine Sprache gesetzt", MessageBoxButtons.OK,
								MessageBoxIcon.Asterisk);
				return;
			}

			if (MessageBox.Show(this, "Möchten Sie die Sprache " + ci.DisplayName + " aus der Kopf-/Fußzeile entfernen?", "Sprache entfernen?",
								MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
			{
				// The editor returns to the base texts before the variant is removed, so
				// currentHeaderFooterLanguage never points at a removed language.
				this.LanguageCulture = null;
				this.currentHeaderFooter.RemoveLanguage(ci);
			}
		}

		private void languageCultureBn_Click(object sender, EventArgs e)
		{
			if (this.currentHeaderFooter == null)
				return;

			var usedLanguages = new List<string>();
			// Gathers the culture names already stored on the object, which GetCulturesUsable uses
			// together with the drive.
			foreach (var item in this.currentHeaderFooter.GetAllLanguages())
			{
				usedLanguages.Add(item.CultureName);
			}

			var ciUsable = GliederungCalculator.GetCulturesUsable(this.laufwerk, usedLanguages);
			if (ciUsable.Count == 0)
			{
				MessageBox.Show(this, "Es sind für die Kopf-/Fußzeile keine Sprachen hinterlegt.", "Keine Sprachen hinterlegt", MessageBoxButtons.OK,
								MessageBoxIcon.Asterisk);
				return;
			}
			// The current language is preselected in the dialog. Choosing a culture only switches
			// the edited variant through the LanguageCulture setter.
			using (var dlg = new CultureInfoDialog(ciUsable.Values, this.LanguageCulture, true))
			{
				if (dlg.ShowDialog(this) == DialogResult.OK)
				{
					this.LanguageCulture = dlg.Selected;
				}
			}
		}

		private void blackLineColorBn_Click(object sender, EventArgs e)
		{
			if (currentHeaderFooter == null)
				return;

			using (var cd = new ColorDialog())
			{
				cd.Color = this.GetBlackLineColor(this.currentHeaderFooter);
				if (cd.ShowDialog(this) == DialogResult.OK)
				{
					// Black is stored as 0, which GetBlackLineColor maps back to Color.Black. Any
					// other colour is stored as its ARGB value.
					var i = cd.Color.ToArgb() == Color.Black.ToArgb() ? 0 : cd.Color.ToArgb();
					if (this.currentHeaderFooter.BlackLineColor != i)
					{
						this.currentHeaderFooter.BlackLineColor = i;

						this.blackLineColorBn.BackColor = this.GetBlackLineColor(this.currentHeaderFooter);
						// Nothing is written or raised when the chosen colour equals the stored
						// one.
						this.RefreshBoxes(this.currentHeaderFooter, false);

						this.OnHeaderFooterChanged(EventArgs.Empty);
					}
				}
			}
		}

		private Color GetBlackLineColor(HeaderFooter hf)
		{
			if (hf != null)
			{
				// 0 is the default marker. A stored 0 yields Color.Black even though black's ARGB
				// value is not 0.
				if (hf.BlackLineColor != 0)
				{
					return Color.FromArgb(hf.BlackLineColor);
				}
			}
			return Color.Black;
		}

		private void undoToolStripButton_Click(object sender, EventArgs e)
		{
			if (CurrentRichTextBox != null)
			{
				CurrentRichTextBox.Undo();
			}
		}

		private void redoToolStripButton_Click(object sender, EventArgs e)
		{
			if (CurrentRichTextBox != null)
			{
				CurrentRichTextBox.Redo();
			}
		}

		// Zwischenablage
		private void cutToolStripButton_Click(object sender, EventArgs e)
		{
			if (CurrentRichTextBox != null)
			{
				CurrentRichTextBox.Cut();
			}
		}

		private void copyToolStripButton_Click(object sender, EventArgs e)
		{
			if (CurrentRichTextBox != null)
			{
				CurrentRichTextBox.Copy();
			}
		}

		private void pasteToolStripButton_Click(object sender, EventArgs e)
		{
			if (CurrentRichTextBox != null)
			{
				CurrentRichTextBox.Paste();
			}
		}

		// Schriftarten
		private void fontStripBn_Click(object sender, EventArgs e)
		{
			if (CurrentRichTextBox != null)
			{
				// The dialog starts from the selection's font, or from the box font when the
				// selection mixes fonts.
				Font font = CurrentRichTextBox.SelectionFont ?? CurrentRichTextBox.Font;
				using (FontDialog fd = new FontDialog())
				{
					fd.Font = font;
					if (fd.ShowDialog(this) == DialogResult.OK)
					{
						CurrentRichTextBox.SelectionFont = fd.Font;
						UpdateToolBar();
					}
				}
			}
		}

		private void OnFontStyleButtonClick(object sender, EventArgs e)
		{
			// The designer stores the FontStyle in each style button's Tag. Because of
			// CheckOnClick, Checked already holds the state requested by this click.
			ToolStripButton bn = (ToolStripButton)sender;
			SetFontStyle((FontStyle)bn.Tag, bn.Checked);
			UpdateToolBar();
		}

		private void OnAlignmentButtonClick(object sender, EventArgs e)
		{
			ToolStripButton bn = (ToolStripButton)sender;
			// Only a click that checks the button changes the text. A click that unchecks it
			// leaves the alignment as it is.
			if (bn.Checked == true)
			{
				if (CurrentRichTextBox != null)
				{
					CurrentRichTextBox.SelectionAlignment = (HorizontalAlignment)bn.Tag;
				}
				UpdateToolBar();
			}
		}

		// Aufzählung und Einzug
		private void bulletedListToolStripButton_Click(object sender, EventArgs e)
		{
			if (CurrentRichTextBox != null)
			{
				// The button's toggled checked state becomes the bullet setting of the selection.
				CurrentRichTextBox.SelectionBullet = bulletedListToolStripButton.Checked;
			}
		}

		private void unindentToolStripButton_Click(object sender, EventArgs e)
		{
			Indent(-10);
		}

		private void indentToolStripButton_Click(object sender, EventArgs e)
		{
			Indent(10);
		}

		private void bausteineStripBn_DropDownOpening(object sender, EventArgs e)
		{
			// Syncs the menu tick with the form's state before the drop-down shows.
			bausteineDisablelStripMenu.Checked = bausteineForm.DisabledBausteine;
		}

		private void bausteineShowStripMenu_Click(object sender, EventArgs e)
		{
			if (bausteineForm.Visible == false)
			{
				// The tool window is shown owned by this control's form. If it is already visible,
				// it is only brought to the front.
				bausteineForm.Show(this);
			}
			else
			{
				bausteineForm.BringToFront();
			}
		}

		private void bausteineDisablelStripMenu_Click(object sender, EventArgs e)
		{
			bausteineForm.DisabledBausteine = bausteineDisablelStripMenu.Checked;
		}

		private void insertPageNoStripMenu_Click(object sender, EventArgs e)
		{
			// The Insert commands use the form's target box, which falls back to the last focused
			// box.
			RichTextBoxExtImages box = bausteineForm.CurrentRichTextBox;
			if (box == null)
				return;

			// The abbreviation is wrapped in # characters, which marks it as a placeholder in the
			// text.
			box.SelectedText = "#" + BausteinKuerzelTyp.PageNo.Kuerzel + "#";
		}

		private void insertPageCountStripMenu_Click(object sender, EventArgs e)
		{
			RichTextBoxExtImages box = bausteineForm.CurrentRichTextBox;
			if (box == null)
				return;

			box.SelectedText = "#" + BausteinKuerzelTyp.PageCount.Kuerzel + "#";
		}

		private void insertImageStripBn_Click(object sender, EventArgs e)
		{
			RichTextBoxExtImages box = bausteineForm.CurrentRichTextBox;
			if (box == null)
				return;

			// Inserting images is allowed only in Stand mode (the classic desktop logon). In other modes a message is shown.
			if (AuthContext.Mode != AuthenticationMode.ClassicSachbearbeiter)
			{
				MessageBox.Show(this, "Im ASP-Modus ist der Aufruf nicht zulässig.", "Aufruf nicht zulässig", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return;
			}

			using (var od = new OpenFileDialog())
			{
				od.Filter = "Alle Bilddateien (*.bmp;*.tif;*.tiff;*.jpg;*.jpeg;*.png;*.gif)|*.bmp;*.tif;*.tiff;*.jpg;*.jpeg;*.png;*.gif|" +
							"Bitmap (*.bmp)|*.bmp|TIFF (*.tif;*.tiff)|*.tif;*.tiff|" +
							"JPEG (*.jpg;*.jpeg)|*.jpg;*.jpeg|PNG (*.png)|*.png|GIF (*.gif)|*.gif";
				if (od.ShowDialog(this) == DialogResult.OK)
				{
					var res = MessageBox.Show(this, "Soll die Druckauflösung des Bildes verwendet werden?", "Druckauflösung verwenden?",
											   MessageBoxButtons.YesNo, MessageBoxIcon.Question);
					bool bWithDpiFromImage = res == DialogResult.Yes;
					// The image goes into the target box at an empty location. The box's
					// ImagesChanged event then copies the image list into the object.
					box.AddImage(od.FileName, PointF.Empty, bWithDpiFromImage);
				}
			}
		}

		private void richs_SelectionChanged(object sender, EventArgs e)
		{
			UpdateToolBar();
		}

		#region Text -& Images changed events

		private void richs_TextChanged(object sender, EventArgs e)
		{
			if (currentHeaderFooterLanguage == null)
				return;
			RichTextBoxExtImages richTextBox = sender as RichTextBoxExtImages;
			if (richTextBox == null)
				return;

			this.EnableUndoRedo();

			// A box with no visible text stores an empty string rather than the RTF that an empty
			// box still produces.
			var rtf = string.IsNullOrEmpty(richTextBox.Text) ? string.Empty : richTextBox.Rtf;
			// The text goes to the matching slot of the current variant. A sender that is not one
			// of the three boxes changes nothing.
			if (richTextBox == leftRich)
			{
				currentHeaderFooterLanguage.RtfLeft = rtf;
				this.OnHeaderFooterChanged(EventArgs.Empty);
			}
			else if (richTextBox == middleRich)
			{
				currentHeaderFooterLanguage.RtfMiddle = rtf;
				this.OnHeaderFooterChanged(EventArgs.Empty);
			}
			else if (richTextBox == rightRich)
			{
				currentHeaderFooterLanguage.RtfRight = rtf;
				this.OnHeaderFooterChanged(EventArgs.Empty);
			}
		}

		private void richs_ImagesChanged(object sender, EventArgs e)
		{
			if (currentHeaderFooterLanguage == null)
				return;

			RichTextBoxExtImages richTextBox = sender as RichTextBoxExtImages;
			if (richTextBox == null)
				return;

			// Rebuilds the whole image list of the box from its current images and replaces the
			// stored list for that slot.
			List<HeaderFooterImage> images = new List<HeaderFooterImage>();
			foreach (RichTextBoxExtImages.ImageExtended richTextBoxImage in richTextBox.Images)
			{
				HeaderFooterImage imageInfo = new HeaderFooterImage(richTextBoxImage.LocationPercentage, richTextBoxImage.FileName);
				imageInfo.WithPrintDpiFromImage = richTextBoxImage.WithPrintDpiFromImage;
				images.Add(imageInfo);
			}
			if (richTextBox == leftRich)
			{
				currentHeaderFooterLanguage.SetImagesLeft(images);
				this.OnHeaderFooterChanged(EventArgs.Empty);
			}
			else if (richTextBox == middleRich)
			{
				currentHeaderFooterLanguage.SetImagesMiddle(images);
				this.OnHeaderFooterChanged(EventArgs.Empty);
			}
			else if (richTextBox == rightRich)
			{
				currentHeaderFooterLanguage.SetImagesRight(images);
				this.OnHeaderFooterChanged(EventArgs.Empty);
			}
		}

		#endregion

		#region Events

		protected virtual void OnHeaderFooterChanged(EventArgs e)
		{
			// The event is raised synchronously on the UI thread, once per edit.
			if (HeaderFooterChanged != null)
			{
				HeaderFooterChanged(this, e);
			}
		}

		protected virtual void OnReadOnlyChanged(EventArgs e)
		{
			if (ReadOnlyChanged != null)
			{
				ReadOnlyChanged(this, e);
			}
		}

		#endregion

		#region Disposing

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// The tool window was created in Init and is disposed here together with this
				// control.
				if (bausteineForm != null)
				{
					if (bausteineForm.IsDisposed == false)
					{
						bausteineForm.Dispose();
					}
					bausteineForm = null;
				}
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#endregion

		#region Component Designer generated code

		private System.ComponentModel.IContainer components = null;
		private RichTextBoxExtImages leftRich;
		private VisualStylePanel leftPanel;
		private VisualStylePanel rightPanel;
		private RichTextBoxExtImages rightRich;
		private VisualStylePanel middlePanel;
		private RichTextBoxExtImages middleRich;
		private ToolStripEx formatToolStrip;
		private ToolStripButton undoToolStripButton;
		private ToolStripButton redoToolStripButton;
		private ToolStripSeparator saveToolStripSeparator;
		private ToolStripButton cutToolStripButton;
		private ToolStripButton copyToolStripButton;
		private ToolStripButton pasteToolStripButton;
		private ToolStripSeparator clipboardToolStripSeparator;
		private ToolStripButton boldToolStripButton;
		private ToolStripButton italicToolStripButton;
		private ToolStripButton underlineToolStripButton;
		private ToolStripSeparator fontToolStripSeparator;
		private ToolStripButton leftAlignedToolStripButton;
		private ToolStripButton centeredToolStripButton;
		private ToolStripButton rightAlignedToolStripButton;
		private ToolStripSeparator alignToolStripSeparator;
		private ToolStripButton bulletedListToolStripButton;
		private ToolStripButton unindentToolStripButton;
		private ToolStripButton indentToolStripButton;
		private Splitter rightSplitter;
		private Splitter leftSplitter;
		private Panel boxesPanel;
		private Panel topPanel;
		private Label boxesLb;
		private ComboBox boxesCb;
		private CheckBox blackLineChk;
		private ToolStripSeparator toolStripSeparator1;
		private ToolStripDropDownButton bausteineStripBn;
		private ToolStripMenuItem bausteineShowStripMenu;
		private ToolStripMenuItem bausteineDisablelStripMenu;
		private Label bezeichnungLb;
		private TextBox bezeichnungTxt;
		private ToolStripButton insertImageStripBn;
		private ToolStripSeparator toolStripSeparator2;
		private ToolStripDropDownButton insertStripBn;
		private ToolStripMenuItem insertPageNoStripMenu;
		private ToolStripMenuItem insertPageCountStripMenu;
		private ToolStripSeparator toolStripSeparator3;
		private ToolStripButton fontStripBn;
		private Label programmsLb;
		private ProfessionalFlexGrid programmsGrid;
		private TextBox blackLineWidthTxt;
		private Label label1;
		private VisualStylePanel languageCulturePanel;
		private Button languageCultureAddBn;
		private Button languageCultureBn;
		private Button languageCultureDeleteBn;
		private Button blackLineColorBn;

		/// <summary>
		/// Designer layout. All three rich boxes share the TextChanged, ImagesChanged and
		/// SelectionChanged handlers, and both splitters share splitters_SplitterMoved. The style
		/// and alignment buttons carry their FontStyle or HorizontalAlignment in Tag for the shared
		/// click handlers.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HeaderFooterControl));
			this.leftRich = new RichTextBoxExtImages();
			this.leftPanel = new VisualStylePanel();
			this.rightPanel = new VisualStylePanel();
			this.rightRich = new RichTextBoxExtImages();
			this.middlePanel = new VisualStylePanel();
			this.middleRich = new RichTextBoxExtImages();
			this.formatToolStrip = new ToolStripEx();
			this.undoToolStripButton = new ToolStripButton();
			this.redoToolStripButton = new ToolStripButton();
			this.saveToolStripSeparator = new ToolStripSeparator();
			this.cutToolStripButton = new ToolStripButton();
			this.copyToolStripButton = new ToolStripButton();
			this.pasteToolStripButton = new ToolStripButton();
			this.clipboardToolStripSeparator = new ToolStripSeparator();
			this.fontStripBn = new ToolStripButton();
			this.boldToolStripButton = new ToolStripButton();
			this.italicToolStripButton = new ToolStripButton();
			this.underlineToolStripButton = new ToolStripButton();
			this.fontToolStripSeparator = new ToolStripSeparator();
			this.leftAlignedToolStripButton = new ToolStripButton();
			this.centeredToolStripButton = new ToolStripButton();
			this.rightAlignedToolStripButton = new ToolStripButton();
			this.alignToolStripSeparator = new ToolStripSeparator();
			this.bulletedListToolStripButton = new ToolStripButton();
			this.unindentToolStripButton = new ToolStripButton();
			this.indentToolStripButton = new ToolStripButton();
			this.toolStripSeparator1 = new ToolStripSeparator();
			this.insertStripBn = new ToolStripDropDownButton();
			this.insertPageNoStripMenu = new ToolStripMenuItem();
			this.insertPageCountStripMenu = new ToolStripMenuItem();
			this.toolStripSeparator3 = new ToolStripSeparator();
			this.insertImageStripBn = new ToolStripButton();
			this.toolStripSeparator2 = new ToolStripSeparator();
			this.bausteineStripBn = new ToolStripDropDownButton();
			this.bausteineShowStripMenu = new ToolStripMenuItem();
			this.bausteineDisablelStripMenu = new ToolStripMenuItem();
			this.rightSplitter = new Splitter();
			this.leftSplitter = new Splitter();
			this.boxesPanel = new Panel();
			this.topPanel = new Panel();
			this.blackLineColorBn = new Button();
			this.languageCulturePanel = new VisualStylePanel();
			this.languageCultureDeleteBn = new Button();
			this.languageCultureAddBn = new Button();
			this.languageCultureBn = new Button();
			this.label1 = new Label();
			this.blackLineWidthTxt = new TextBox();
			this.programmsLb = new Label();
			this.programmsGrid = new ProfessionalFlexGrid();
			this.bezeichnungLb = new Label();
			this.bezeichnungTxt = new TextBox();
			this.blackLineChk = new CheckBox();
			this.boxesLb = new Label();
			this.boxesCb = new ComboBox();
			this.leftPanel.SuspendLayout();
			this.rightPanel.SuspendLayout();
			this.middlePanel.SuspendLayout();
			this.formatToolStrip.SuspendLayout();
			this.boxesPanel.SuspendLayout();
			this.topPanel.SuspendLayout();
			this.languageCulturePanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.programmsGrid)).BeginInit();
			this.SuspendLayout();
			// 
			// leftRich
			// 
			this.leftRich.BorderStyle = BorderStyle.None;
			this.leftRich.DetectUrls = false;
			this.leftRich.Dock = DockStyle.Fill;
			this.leftRich.Font = new Font("Arial", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.leftRich.InfoText = null;
			this.leftRich.Location = new Point(4, 4);
			this.leftRich.Name = "leftRich";
			this.leftRich.Size = new Size(192, 37);
			this.leftRich.TabIndex = 0;
			this.leftRich.Text = "";
			this.leftRich.ImagesChanged += new EventHandler(this.richs_ImagesChanged);
			this.leftRich.SelectionChanged += new EventHandler(this.richs_SelectionChanged);
			this.leftRich.TextChanged += new EventHandler(this.richs_TextChanged);
			// 
			// leftPanel
			// 
			this.leftPanel.BorderStyle = BorderStyle.FixedSingle;
			this.leftPanel.Controls.Add(this.leftRich);
			this.leftPanel.Dock = DockStyle.Left;
			this.leftPanel.Location = new Point(0, 0);
			this.leftPanel.Name = "leftPanel";
			this.leftPanel.Padding = new Padding(3);
			this.leftPanel.Size = new Size(200, 45);
			this.leftPanel.TabIndex = 1;
			// 
			// rightPanel
			// 
			this.rightPanel.BorderStyle = BorderStyle.FixedSingle;
			this.rightPanel.Controls.Add(this.rightRich);
			this.rightPanel.Dock = DockStyle.Right;
			this.rightPanel.Location = new Point(429, 0);
			this.rightPanel.Name = "rightPanel";
			this.rightPanel.Padding = new Padding(3);
			this.rightPanel.Size = new Size(200, 45);
			this.rightPanel.TabIndex = 2;
			// 
			// rightRich
			// 
			this.rightRich.BorderStyle = BorderStyle.None;
			this.rightRich.DetectUrls = false;
			this.rightRich.Dock = DockStyle.Fill;
			this.rightRich.Font = new Font("Arial", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.rightRich.InfoText = null;
			this.rightRich.Location = new Point(4, 4);
			this.rightRich.Name = "rightRich";
			this.rightRich.Size = new Size(192, 37);
			this.rightRich.TabIndex = 0;
			this.rightRich.Text = "";
			this.rightRich.ImagesChanged += new EventHandler(this.richs_ImagesChanged);
			this.rightRich.SelectionChanged += new EventHandler(this.richs_SelectionChanged);
			this.rightRich.TextChanged += new EventHandler(this.richs_TextChanged);
			// 
			// middlePanel
			// 
			this.middlePanel.BorderStyle = BorderStyle.FixedSingle;
			this.middlePanel.Controls.Add(this.middleRich);
			this.middlePanel.Dock = DockStyle.Fill;
			this.middlePanel.Location = new Point(200, 0);
			this.middlePanel.Name = "middlePanel";
			this.middlePanel.Padding = new Padding(3);
			this.middlePanel.Size = new Size(229, 45);
			this.middlePanel.TabIndex = 3;
			// 
			// middleRich
			// 
			this.middleRich.BorderStyle = BorderStyle.None;
			this.middleRich.DetectUrls = false;
			this.middleRich.Dock = DockStyle.Fill;
			this.middleRich.Font = new Font("Arial", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.middleRich.InfoText = null;
			this.middleRich.Location = new Point(4, 4);
			this.middleRich.Name = "middleRich";
			this.middleRich.Size = new Size(221, 37);
			this.middleRich.TabIndex = 0;
			this.middleRich.Text = "";
			this.middleRich.ImagesChanged += new EventHandler(this.richs_ImagesChanged);
			this.middleRich.SelectionChanged += new EventHandler(this.richs_SelectionChanged);
			this.middleRich.TextChanged += new EventHandler(this.richs_TextChanged);
			// 
			// formatToolStrip
			// 
			this.formatToolStrip.CanOverflow = false;
			this.formatToolStrip.GripStyle = ToolStripGripStyle.Hidden;
			this.formatToolStrip.Items.AddRange(new ToolStripItem[] {
				this.undoToolStripButton,
				this.redoToolStripButton,
				this.saveToolStripSeparator,
				this.cutToolStripButton,
				this.copyToolStripButton,
				this.pasteToolStripButton,
				this.clipboardToolStripSeparator,
				this.fontStripBn,
				this.boldToolStripButton,
				this.italicToolStripButton,
				this.underlineToolStripButton,
				this.fontToolStripSeparator,
				this.leftAlignedToolStripButton,
				this.centeredToolStripButton,
				this.rightAlignedToolStripButton,
				this.alignToolStripSeparator,
				this.bulletedListToolStripButton,
				this.unindentToolStripButton,
				this.indentToolStripButton,
				this.toolStripSeparator1,
				this.insertStripBn,
				this.toolStripSeparator2,
				this.bausteineStripBn});
			this.formatToolStrip.Location = new Point(0, 111);
			this.formatToolStrip.Name = "formatToolStrip";
			this.formatToolStrip.Padding = new Padding(0, 1, 0, 1);
			this.formatToolStrip.Size = new Size(629, 25);
			this.formatToolStrip.TabIndex = 1;
			this.formatToolStrip.TabStop = true;
			// 
			// undoToolStripButton
			// 
			this.undoToolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this.undoToolStripButton.Enabled = false;
			this.undoToolStripButton.Image = global::Vallalia.Kanzlei.Properties.Resources.Edit_Undo;
			this.undoToolStripButton.ImageTransparentColor = Color.Magenta;
			this.undoToolStripButton.Name = "undoToolStripButton";
			this.undoToolStripButton.Size = new Size(23, 20);
			this.undoToolStripButton.Text = "Rückgängig";
			this.undoToolStripButton.Click += new EventHandler(this.undoToolStripButton_Click);
			// 
			// redoToolStripButton
			// 
			this.redoToolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this.redoToolStripButton.Enabled = false;
			this.redoToolStripButton.Image = global::Vallalia.Kanzlei.Properties.Resources.Edit_Redo;
			this.redoToolStripButton.ImageTransparentColor = Color.Magenta;
			this.redoToolStripButton.Name = "redoToolStripButton";
			this.redoToolStripButton.Size = new Size(23, 20);
			this.redoToolStripButton.Text = "Wiederherstellen";
			this.redoToolStripButton.Click += new EventHandler(this.redoToolStripButton_Click);
			// 
			// saveToolStripSeparator
			// 
			this.saveToolStripSeparator.Name = "saveToolStripSeparator";
			this.saveToolStripSeparator.Size = new Size(6, 23);
			// 
			// cutToolStripButton
			// 
			this.cutToolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this.cutToolStripButton.Image = global::Vallalia.Kanzlei.Properties.Resources.cut;
			this.cutToolStripButton.ImageTransparentColor = Color.Magenta;
			this.cutToolStripButton.Name = "cutToolStripButton";
			this.cutToolStripButton.Size = new Size(23, 20);
			this.cutToolStripButton.Text = "Ausschneiden";
			this.cutToolStripButton.Click += new EventHandler(this.cutToolStripButton_Click);
			// 
			// copyToolStripButton
			// 
			this.copyToolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this.copyToolStripButton.Image = global::Vallalia.Kanzlei.Properties.Resources.Copy;
			this.copyToolStripButton.ImageTransparentColor = Color.Magenta;
			this.copyToolStripButton.Name = "copyToolStripButton";
			this.copyToolStripButton.Size = new Size(23, 20);
			this.copyToolStripButton.Text = "Kopieren";
			this.copyToolStripButton.Click += new EventHandler(this.copyToolStripButton_Click);
			// 
			// pasteToolStripButton
			// 
			this.pasteToolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this.pasteToolStripButton.Image = global::Vallalia.Kanzlei.Properties.Resources.Paste;
			this.pasteToolStripButton.ImageTransparentColor = Color.Magenta;
			this.pasteToolStripButton.Name = "pasteToolStripButton";
			this.pasteToolStripButton.Size = new Size(23, 20);
			this.pasteToolStripButton.Text = "Einfügen";
			this.pasteToolStripButton.Click += new EventHandler(this.pasteToolStripButton_Click);
			// 
			// clipboardToolStripSeparator
			// 
			this.clipboardToolStripSeparator.Name = "clipboardToolStripSeparator";
			this.clipboardToolStripSeparator.Size = new Size(6, 23);
			// 
			// fontStripBn
			// 
			this.fontStripBn.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this.fontStripBn.Image = global::Vallalia.Kanzlei.Properties.Resources.font;
			this.fontStripBn.ImageTransparentColor = Color.Magenta;
			this.fontStripBn.Name = "fontStripBn";
			this.fontStripBn.Size = new Size(23, 20);
			this.fontStripBn.Text = "Schriftart";
			this.fontStripBn.Click += new EventHandler(this.fontStripBn_Click);
			// 
			// boldToolStripButton
			// 
			this.boldToolStripButton.CheckOnClick = true;
			this.boldToolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this.boldToolStripButton.Image = global::Vallalia.Kanzlei.Properties.Resources.Fett;
			this.boldToolStripButton.ImageTransparentColor = Color.Magenta;
			this.boldToolStripButton.Name = "boldToolStripButton";
			this.boldToolStripButton.Size = new Size(23, 20);
			this.boldToolStripButton.Tag = FontStyle.Bold;
			this.boldToolStripButton.Text = "&Fett";
			this.boldToolStripButton.Click += new EventHandler(this.OnFontStyleButtonClick);
			// 
			// italicToolStripButton
			// 
			this.italicToolStripButton.CheckOnClick = true;
			this.italicToolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this.italicToolStripButton.Image = global::Vallalia.Kanzlei.Properties.Resources.Kursiv;
			this.italicToolStripButton.ImageTransparentColor = Color.Magenta;
			this.italicToolStripButton.Name = "italicToolStripButton";
			this.italicToolStripButton.Size = new Size(23, 20);
			this.italicToolStripButton.Tag = FontStyle.Italic;
			this.italicToolStripButton.Text = "&Kursiv";
			this.italicToolStripButton.Click += new EventHandler(this.OnFontStyleButtonClick);
			// 
			// underlineToolStripButton
			// 
			this.underlineToolStripButton.CheckOnClick = true;
			this.underlineToolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this.underlineToolStripButton.Image = global::Vallalia.Kanzlei.Properties.Resources.Underline;
			this.underlineToolStripButton.ImageTransparentColor = Color.Magenta;
			this.underlineToolStripButton.Name = "underlineToolStripButton";
			this.underlineToolStripButton.Size = new Size(23, 20);
			this.underlineToolStripButton.Tag = FontStyle.Underline;
			this.underlineToolStripButton.Text = "&Unterstrichen";
			this.underlineToolStripButton.Click += new EventHandler(this.OnFontStyleButtonClick);
			// 
			// fontToolStripSeparator
			// 
			this.fontToolStripSeparator.Name = "fontToolStripSeparator";
			this.fontToolStripSeparator.Size = new Size(6, 23);
			// 
			// leftAlignedToolStripButton
			// 
			this.leftAlignedToolStripButton.CheckOnClick = true;
			this.leftAlignedToolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this.leftAlignedToolStripButton.Image = global::Vallalia.Kanzlei.Properties.Resources.AlignTableCellMiddleLeftJustHS;
			this.leftAlignedToolStripButton.ImageTransparentColor = Color.Magenta;
			this.leftAlignedToolStripButton.Name = "leftAlignedToolStripButton";
			this.leftAlignedToolStripButton.Size = new Size(23, 20);
			this.leftAlignedToolStripButton.Tag = HorizontalAlignment.Left;
			this.leftAlignedToolStripButton.Text = "Linksbündig";
			this.leftAlignedToolStripButton.Click += new EventHandler(this.OnAlignmentButtonClick);
			// 
			// centeredToolStripButton
			// 
			this.centeredToolStripButton.CheckOnClick = true;
			this.centeredToolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this.centeredToolStripButton.Image = global::Vallalia.Kanzlei.Properties.Resources.AlignTableCellMiddleCenterHS;
			this.centeredToolStripButton.ImageTransparentColor = Color.Magenta;
			this.centeredToolStripButton.Name = "centeredToolStripButton";
			this.centeredToolStripButton.Size = new Size(23, 20);
			this.centeredToolStripButton.Tag = HorizontalAlignment.Center;
			this.centeredToolStripButton.Text = "Zentriert";
			this.centeredToolStripButton.Click += new EventHandler(this.OnAlignmentButtonClick);
			// 
			// rightAlignedToolStripButton
			// 
			this.rightAlignedToolStripButton.CheckOnClick = true;
			this.rightAlignedToolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this.rightAlignedToolStripButton.Image = global::Vallalia.Kanzlei.Properties.Resources.AlignTableCellMiddleRightHS;
			this.rightAlignedToolStripButton.ImageTransparentColor = Color.Magenta;
			this.rightAlignedToolStripButton.Name = "rightAlignedToolStripButton";
			this.rightAlignedToolStripButton.Size = new Size(23, 20);
			this.rightAlignedToolStripButton.Tag = HorizontalAlignment.Right;
			this.rightAlignedToolStripButton.Text = "Rechtsbündig";
			this.rightAlignedToolStripButton.Click += new EventHandler(this.OnAlignmentButtonClick);
			// 
			// alignToolStripSeparator
			// 
			this.alignToolStripSeparator.Name = "alignToolStripSeparator";
			this.alignToolStripSeparator.Size = new Size(6, 23);
			// 
			// bulletedListToolStripButton
			// 
			this.bulletedListToolStripButton.CheckOnClick = true;
			this.bulletedListToolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this.bulletedListToolStripButton.Image = global::Vallalia.Kanzlei.Properties.Resources.text_list_bullets;
			this.bulletedListToolStripButton.ImageTransparentColor = Color.Magenta;
			this.bulletedListToolStripButton.Name = "bulletedListToolStripButton";
			this.bulletedListToolStripButton.Size = new Size(23, 20);
			this.bulletedListToolStripButton.Text = "Aufzählung";
			this.bulletedListToolStripButton.Click += new EventHandler(this.bulletedListToolStripButton_Click);
			// 
			// unindentToolStripButton
			// 
			this.unindentToolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this.unindentToolStripButton.Image = global::Vallalia.Kanzlei.Properties.Resources.OutdentHS;
			this.unindentToolStripButton.ImageTransparentColor = Color.Magenta;
			this.unindentToolStripButton.Name = "unindentToolStripButton";
			this.unindentToolStripButton.Size = new Size(23, 20);
			this.unindentToolStripButton.Text = "Einzug verkleinern";
			this.unindentToolStripButton.Click += new EventHandler(this.unindentToolStripButton_Click);
			// 
			// indentToolStripButton
			// 
			this.indentToolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this.indentToolStripButton.Image = global::Vallalia.Kanzlei.Properties.Resources.IndentHS;
			this.indentToolStripButton.ImageTransparentColor = Color.Magenta;
			this.indentToolStripButton.Name = "indentToolStripButton";
			this.indentToolStripButton.Size = new Size(23, 20);
			this.indentToolStripButton.Text = "Einzug vergrößern";
			this.indentToolStripButton.Click += new EventHandler(this.indentToolStripButton_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new Size(6, 23);
			// 
			// insertStripBn
			// 
			this.insertStripBn.DisplayStyle = ToolStripItemDisplayStyle.Text;
			this.insertStripBn.DropDownItems.AddRange(new ToolStripItem[] {
				this.insertPageNoStripMenu,
				this.insertPageCountStripMenu,
				this.toolStripSeparator3,
				this.insertImageStripBn});
			this.insertStripBn.Image = ((Image)(resources.GetObject("insertStripBn.Image")));
			this.insertStripBn.ImageTransparentColor = Color.Magenta;
			this.insertStripBn.Name = "insertStripBn";
			this.insertStripBn.Size = new Size(67, 20);
			this.insertStripBn.Text = "Einfügen";
			// 
			// insertPageNoStripMenu
			// 
			this.insertPageNoStripMenu.Name = "insertPageNoStripMenu";
			this.insertPageNoStripMenu.Size = new Size(152, 22);
			this.insertPageNoStripMenu.Text = "Seitennummer";
			this.insertPageNoStripMenu.Click += new EventHandler(this.insertPageNoStripMenu_Click);
			// 
			// insertPageCountStripMenu
			// 
			this.insertPageCountStripMenu.Name = "insertPageCountStripMenu";
			this.insertPageCountStripMenu.Size = new Size(152, 22);
			this.insertPageCountStripMenu.Text = "Seitenanzahl";
			this.insertPageCountStripMenu.Click += new EventHandler(this.insertPageCountStripMenu_Click);
			// 
			// toolStripSeparator3
			// 
			this.toolStripSeparator3.Name = "toolStripSeparator3";
			this.toolStripSeparator3.Size = new Size(149, 6);
			// 
			// insertImageStripBn
			// 
			this.insertImageStripBn.DisplayStyle = ToolStripItemDisplayStyle.Text;
			this.insertImageStripBn.Image = ((Image)(resources.GetObject("insertImageStripBn.Image")));
			this.insertImageStripBn.ImageTransparentColor = Color.Magenta;
			this.insertImageStripBn.Name = "insertImageStripBn";
			this.insertImageStripBn.Size = new Size(81, 19);
			this.insertImageStripBn.Text = "Bild einfügen";
			this.insertImageStripBn.Click += new EventHandler(this.insertImageStripBn_Click);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new Size(6, 23);
			// 
			// bausteineStripBn
			// 
			this.bausteineStripBn.DisplayStyle = ToolStripItemDisplayStyle.Text;
			this.bausteineStripBn.DropDownItems.AddRange(new ToolStripItem[] {
				this.bausteineShowStripMenu,
				this.bausteineDisablelStripMenu});
			this.bausteineStripBn.Image = ((Image)(resources.GetObject("bausteineStripBn.Image")));
			this.bausteineStripBn.ImageTransparentColor = Color.Magenta;
			this.bausteineStripBn.Name = "bausteineStripBn";
			this.bausteineStripBn.Size = new Size(71, 20);
			this.bausteineStripBn.Text = "Bausteine";
			this.bausteineStripBn.DropDownOpening += new EventHandler(this.bausteineStripBn_DropDownOpening);
			// 
			// bausteineShowStripMenu
			// 
			this.bausteineShowStripMenu.Name = "bausteineShowStripMenu";
			this.bausteineShowStripMenu.Size = new Size(241, 22);
			this.bausteineShowStripMenu.Text = "Bausteine aufrufen";
			this.bausteineShowStripMenu.Click += new EventHandler(this.bausteineShowStripMenu_Click);
			// 
			// bausteineDisablelStripMenu
			// 
			this.bausteineDisablelStripMenu.CheckOnClick = true;
			this.bausteineDisablelStripMenu.Name = "bausteineDisablelStripMenu";
			this.bausteineDisablelStripMenu.Size = new Size(241, 22);
			this.bausteineDisablelStripMenu.Text = "Bausteinerkennung ausschalten";
			this.bausteineDisablelStripMenu.Click += new EventHandler(this.bausteineDisablelStripMenu_Click);
			// 
			// rightSplitter
			// 
			this.rightSplitter.Dock = DockStyle.Right;
			this.rightSplitter.Location = new Point(426, 0);
			this.rightSplitter.Name = "rightSplitter";
			this.rightSplitter.Size = new Size(3, 45);
			this.rightSplitter.TabIndex = 3;
			this.rightSplitter.TabStop = false;
			this.rightSplitter.SplitterMoved += new SplitterEventHandler(this.splitters_SplitterMoved);
			// 
			// leftSplitter
			// 
			this.leftSplitter.Location = new Point(200, 0);
			this.leftSplitter.Name = "leftSplitter";
			this.leftSplitter.Size = new Size(3, 45);
			this.leftSplitter.TabIndex = 2;
			this.leftSplitter.TabStop = false;
			this.leftSplitter.SplitterMoved += new SplitterEventHandler(this.splitters_SplitterMoved);
			// 
			// boxesPanel
			// 
			this.boxesPanel.Controls.Add(this.leftSplitter);
			this.boxesPanel.Controls.Add(this.rightSplitter);
			this.boxesPanel.Controls.Add(this.middlePanel);
			this.boxesPanel.Controls.Add(this.rightPanel);
			this.boxesPanel.Controls.Add(this.leftPanel);
			this.boxesPanel.Dock = DockStyle.Fill;
			this.boxesPanel.Location = new Point(0, 136);
			this.boxesPanel.Name = "boxesPanel";
			this.boxesPanel.Size = new Size(629, 45);
			this.boxesPanel.TabIndex = 2;
			// 
			// topPanel
			// 
			this.topPanel.Controls.Add(this.blackLineColorBn);
			this.topPanel.Controls.Add(this.languageCulturePanel);
			this.topPanel.Controls.Add(this.label1);
			this.topPanel.Controls.Add(this.blackLineWidthTxt);
			this.topPanel.Controls.Add(this.programmsLb);
			this.topPanel.Controls.Add(this.programmsGrid);
			this.topPanel.Controls.Add(this.bezeichnungLb);
			this.topPanel.Controls.Add(this.bezeichnungTxt);
			this.topPanel.Controls.Add(this.blackLineChk);
			this.topPanel.Controls.Add(this.boxesLb);
			this.topPanel.Controls.Add(this.boxesCb);
			this.topPanel.Dock = DockStyle.Top;
			this.topPanel.Location = new Point(0, 0);
			this.topPanel.Name = "topPanel";
			this.topPanel.Size = new Size(629, 111);
			this.topPanel.TabIndex = 0;
			// 
			// blackLineColorBn
			// 
			this.blackLineColorBn.BackColor = Color.Black;
			this.blackLineColorBn.Location = new Point(121, 79);
			this.blackLineColorBn.Name = "blackLineColorBn";
			this.blackLineColorBn.Size = new Size(30, 23);
			this.blackLineColorBn.TabIndex = 17;
			this.blackLineColorBn.UseVisualStyleBackColor = false;
			this.blackLineColorBn.Click += new EventHandler(this.blackLineColorBn_Click);
			// 
			// languageCulturePanel
			// 
			this.languageCulturePanel.BorderStyle = BorderStyle.FixedSingle;
			this.languageCulturePanel.Controls.Add(this.languageCultureDeleteBn);
			this.languageCulturePanel.Controls.Add(this.languageCultureAddBn);
			this.languageCulturePanel.Controls.Add(this.languageCultureBn);
			this.languageCulturePanel.Location = new Point(157, 78);
			this.languageCulturePanel.Name = "languageCulturePanel";
			this.languageCulturePanel.Size = new Size(210, 30);
			this.languageCulturePanel.TabIndex = 16;
			// 
			// languageCultureDeleteBn
			// 
			this.languageCultureDeleteBn.Image = global::Vallalia.Kanzlei.Properties.Resources.DeleteHS;
			this.languageCultureDeleteBn.Location = new Point(174, 3);
			this.languageCultureDeleteBn.Name = "languageCultureDeleteBn";
			this.languageCultureDeleteBn.Size = new Size(30, 23);
			this.languageCultureDeleteBn.TabIndex = 2;
			this.languageCultureDeleteBn.UseVisualStyleBackColor = true;
			this.languageCultureDeleteBn.Click += new EventHandler(this.languageCultureDeleteBn_Click);
			// 
			// languageCultureAddBn
			// 
			this.languageCultureAddBn.Image = global::Vallalia.Kanzlei.Properties.Resources.NewDocument;
			this.languageCultureAddBn.Location = new Point(138, 3);
			this.languageCultureAddBn.Name = "languageCultureAddBn";
			this.languageCultureAddBn.Size = new Size(30, 23);
			this.languageCultureAddBn.TabIndex = 1;
			this.languageCultureAddBn.UseVisualStyleBackColor = true;
			this.languageCultureAddBn.Click += new EventHandler(this.languageCultureAddBn_Click);
			// 
			// languageCultureBn
			// 
			this.languageCultureBn.Location = new Point(3, 3);
			this.languageCultureBn.Name = "languageCultureBn";
			this.languageCultureBn.Size = new Size(129, 23);
			this.languageCultureBn.TabIndex = 0;
			this.languageCultureBn.Text = "Sprache: Standard";
			this.languageCultureBn.UseVisualStyleBackColor = true;
			this.languageCultureBn.Click += new EventHandler(this.languageCultureBn_Click);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new Point(3, 84);
			this.label1.Name = "label1";
			this.label1.Size = new Size(64, 13);
			this.label1.TabIndex = 8;
			this.label1.Text = "Linienstärke";
			// 
			// blackLineWidthTxt
			// 
			this.blackLineWidthTxt.Location = new Point(78, 81);
			this.blackLineWidthTxt.MaxLength = 1;
			this.blackLineWidthTxt.Name = "blackLineWidthTxt";
			this.blackLineWidthTxt.Size = new Size(37, 20);
			this.blackLineWidthTxt.TabIndex = 5;
			this.blackLineWidthTxt.TextChanged += new EventHandler(this.blackLineWidthTxt_TextChanged);
			// 
			// programmsLb
			// 
			this.programmsLb.AutoSize = true;
			this.programmsLb.Location = new Point(286, 6);
			this.programmsLb.Name = "programmsLb";
			this.programmsLb.Size = new Size(81, 13);
			this.programmsLb.TabIndex = 6;
			this.programmsLb.Text = "Freigegeben für";
			// 
			// programmsGrid
			// 
			this.programmsGrid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.programmsGrid.ColumnInfo = "2,0,0,0,0,85,Columns:0{Width:25;Style:\"DataType:System.Boolean;TextAlign:LeftCenter;ImageAlign:CenterCenter;\";}\t1{Width:50;AllowEditing:False;}\t";
			this.programmsGrid.DrawMode = DrawModeEnum.OwnerDraw;
			this.programmsGrid.ExtendLastCol = true;
			this.programmsGrid.Location = new Point(373, 3);
			this.programmsGrid.Name = "programmsGrid";
			this.programmsGrid.Rows.Count = 1;
			this.programmsGrid.Rows.DefaultSize = 17;
			this.programmsGrid.Rows.Fixed = 0;
			this.programmsGrid.Size = new Size(252, 105);
			this.programmsGrid.StyleInfo = resources.GetString("programmsGrid.StyleInfo");
			this.programmsGrid.TabIndex = 7;
			this.programmsGrid.AfterEdit += new RowColEventHandler(this.programmsGrid_AfterEdit);
			// 
			// bezeichnungLb
			// 
			this.bezeichnungLb.AutoSize = true;
			this.bezeichnungLb.Location = new Point(3, 6);
			this.bezeichnungLb.Name = "bezeichnungLb";
			this.bezeichnungLb.Size = new Size(69, 13);
			this.bezeichnungLb.TabIndex = 0;
			this.bezeichnungLb.Text = "Bezeichnung";
			// 
			// bezeichnungTxt
			// 
			this.bezeichnungTxt.Location = new Point(78, 3);
			this.bezeichnungTxt.MaxLength = 100;
			this.bezeichnungTxt.Name = "bezeichnungTxt";
			this.bezeichnungTxt.Size = new Size(155, 20);
			this.bezeichnungTxt.TabIndex = 1;
			this.bezeichnungTxt.TextChanged += new EventHandler(this.bezeichnungTxt_TextChanged);
			// 
			// blackLineChk
			// 
			this.blackLineChk.AutoSize = true;
			this.blackLineChk.Location = new Point(78, 58);
			this.blackLineChk.Name = "blackLineChk";
			this.blackLineChk.Size = new Size(89, 17);
			this.blackLineChk.TabIndex = 4;
			this.blackLineChk.Text = "Mit Trennlinie";
			this.blackLineChk.UseVisualStyleBackColor = true;
			this.blackLineChk.CheckedChanged += new EventHandler(this.blackLineChk_CheckedChanged);
			// 
			// boxesLb
			// 
			this.boxesLb.AutoSize = true;
			this.boxesLb.Location = new Point(3, 32);
			this.boxesLb.Name = "boxesLb";
			this.boxesLb.Size = new Size(60, 13);
			this.boxesLb.TabIndex = 2;
			this.boxesLb.Text = "Darstellung";
			// 
			// boxesCb
			// 
			this.boxesCb.DropDownStyle = ComboBoxStyle.DropDownList;
			this.boxesCb.FormattingEnabled = true;
			this.boxesCb.Location = new Point(78, 29);
			this.boxesCb.Name = "boxesCb";
			this.boxesCb.Size = new Size(155, 21);
			this.boxesCb.TabIndex = 3;
			this.boxesCb.SelectedIndexChanged += new EventHandler(this.boxesCb_SelectedIndexChanged);
			this.boxesCb.SelectionChangeCommitted += new EventHandler(this.boxesCb_SelectionChangeCommitted);
			// 
			// HeaderFooterControl
			// 
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(this.boxesPanel);
			this.Controls.Add(this.formatToolStrip);
			this.Controls.Add(this.topPanel);
			this.Name = "HeaderFooterControl";
			this.Size = new Size(629, 181);
			this.leftPanel.ResumeLayout(false);
			this.rightPanel.ResumeLayout(false);
			this.middlePanel.ResumeLayout(false);
			this.formatToolStrip.ResumeLayout(false);
			this.formatToolStrip.PerformLayout();
			this.boxesPanel.ResumeLayout(false);
			this.topPanel.ResumeLayout(false);
			this.topPanel.PerformLayout();
			this.languageCulturePanel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.programmsGrid)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		#region Form Bausteine

		/// <summary>
		/// Tool window listing the text modules for headers and footers. It keeps one detection
		/// object per rich box of the owning control and follows which box the user is editing, so
		/// modules are inserted into or edited in that box. Closing by the user only hides it;
		/// disposing it is left to HeaderFooterControl.Dispose.
		/// </summary>
		sealed class FormBausteine : PositionedForm
		{
			string laufwerk = null;

			HeaderFooterControl headerFooterControl = null;

			BausteinKuerzelCollection kuerzel = null;
			/// <summary>
			/// Keys are the three rich boxes of the owning control. CurrentRichTextBox looks up
			/// targets only among these keys.
			/// </summary>
			Dictionary<RichTextBoxExtImages, BausteinKuerzelDetection> bausteinDetections = null;

			BausteinSelectionControl bausteinSelectionControl = null;

			bool disabledBausteine = false;
			/// <summary>
			/// Needed because the boxes lose focus once the user clicks into this window. The
			/// Insert commands then still have a target.
			/// </summary>
			RichTextBoxExtImages lastFocusedRich = null;

			internal FormBausteine(string laufwerk, HeaderFooterControl headerFooterControl, BausteinKuerzelCollection kuerzel)
			{
				this.laufwerk = laufwerk;
				this.kuerzel = kuerzel;

				this.headerFooterControl = headerFooterControl;
				// Read-only on the owning control also disables module detection and the selection
				// list.
				this.headerFooterControl.ReadOnlyChanged += new EventHandler(headerFooterControl_ReadOnlyChanged);

				this.Font = SystemFonts.MessageBoxFont;

				this.ShowInTaskbar = false;
				this.ShowIcon = false;
				this.Text = "Kopf- /Fußzeilen Bausteine";
				this.Size = new Size(300, 600);
				this.MinimumSize = new Size(200, 400);
				this.StartPosition = FormStartPosition.CenterParent;
				this.MinimizeBox = false;
				this.MaximizeBox = false;

				// Kontrolle
				bausteinSelectionControl = new BausteinSelectionControl();
				bausteinSelectionControl.DisplayBausteine(laufwerk, TextTyp.HeaderFooter, kuerzel);
				bausteinSelectionControl.BausteinEdit += new EventHandler(bausteinSelectionControl_BausteinEdit);
				bausteinSelectionControl.DoubleClick += new EventHandler(bausteinSelectionControl_DoubleClick);
				Controls.Add(bausteinSelectionControl);
				bausteinSelectionControl.Dock = DockStyle.Fill;

				// Erkennung
				bausteinDetections = new Dictionary<RichTextBoxExtImages, BausteinKuerzelDetection>();
				// One detection per box, each built from the same drive and abbreviations as the
				// module list.
				bausteinDetections.Add(headerFooterControl.leftRich, BausteinKuerzelDetection.GetDetectionRtfBox(laufwerk, headerFooterControl.leftRich, kuerzel));
				bausteinDetections.Add(headerFooterControl.middleRich, BausteinKuerzelDetection.GetDetectionRtfBox(laufwerk, headerFooterControl.middleRich, kuerzel));
				bausteinDetections.Add(headerFooterControl.rightRich, BausteinKuerzelDetection.GetDetectionRtfBox(laufwerk, headerFooterControl.rightRich, kuerzel));

				foreach (RichTextBoxExtImages richTextBox in bausteinDetections.Keys)
				{
					richTextBox.GotFocus += new EventHandler(richTextBoxes_GotFocus);
					bausteinDetections[richTextBox].SelectionChanged += new EventHandler(bausteinDetections_SelectionChanged);
				}

				// Applies the starting enabled state before the window is first shown.
				CheckSetDisabling();
			}

			public bool DisabledBausteine
			{
				get
				{
					return disabledBausteine;
				}
				set
				{
					// Only a real change re-applies the enabled state.
					if (disabledBausteine != value)
					{
						disabledBausteine = value;
						CheckSetDisabling();
					}
				}
			}

			internal RichTextBoxExtImages CurrentRichTextBox
			{
				get
				{
					foreach (RichTextBoxExtImages box in bausteinDetections.Keys)
					{
						if (box.Focused)
							return box;
					}
					// Prefers a focused box. Otherwise it falls back to the box focused last, and
					// returns null if none has been focused yet.
					if (lastFocusedRich != null && bausteinDetections.ContainsKey(lastFocusedRich))
					{
						return lastFocusedRich;
					}
					return null;
				}
			}

			BausteinKuerzelDetection CurrentDetection
			{
				get
				{
					var box = this.CurrentRichTextBox;
					if (box != null)
					{
						return bausteinDetections[box];
					}
					return null;
				}
			}

			protected override void OnFormClosing(FormClosingEventArgs e)
			{
				base.OnFormClosing(e);
				if (e.Cancel == false && e.CloseReason == CloseReason.UserClosing)
				{
					// A user close is turned into Hide, so the same instance and its detections
					// survive. Other close reasons proceed normally.
					e.Cancel = true;
					this.Hide();
				}
			}

			void headerFooterControl_ReadOnlyChanged(object sender, EventArgs e)
			{
				CheckSetDisabling();
			}

			void richTextBoxes_GotFocus(object sender, EventArgs e)
			{
				// Records the box and lets its detection check whether the caret sits on a module.
				lastFocusedRich = sender as RichTextBoxExtImages;
				var bkd = CurrentDetection;
				if (bkd == null)
					return;

				bkd.CheckSelectBaustein();
			}

			void CheckSetDisabling()
			{
				// Detection runs only when the control is editable and the user has not turned
				// module recognition off.
				bool bEnabled = !headerFooterControl.ReadOnly && !DisabledBausteine;

				foreach (BausteinKuerzelDetection bkd in bausteinDetections.Values)
				{
					bkd.Enabled = bEnabled;
				}

				bausteinSelectionControl.Enabled = bEnabled;
			}

			void bausteinSelectionControl_BausteinEdit(object sender, EventArgs e)
			{
				if (headerFooterControl == null || headerFooterControl.ReadOnly)
					return;
				var bkd = CurrentDetection;
				if (bkd == null)
					return;
				var be = bausteinSelectionControl.BausteinInEdit;

				// Replaces the text only when the detection currently has a module selected in the
				// box.
				if (bkd.IsBausteinSelected() && be != null)
				{
					bkd.ReplaceText(be.GetBausteinString());
				}
			}

			void bausteinSelectionControl_DoubleClick(object sender, EventArgs e)
			{
				if (headerFooterControl == null || headerFooterControl.ReadOnly)
					return;
				var bkd = CurrentDetection;
				if (bkd == null)
					return;
				var be = bausteinSelectionControl.BausteinSelectedEdit;

				if (be != null)
				{
					// Focus returns to the target box before the replacement, and the module is
					// checked again afterwards.
					this.CurrentRichTextBox.Focus();
					bkd.ReplaceText(be.GetBausteinString());
					// evtl. nochmal selektieren
					bkd.CheckSelectBaustein();
				}
			}

			void bausteinDetections_SelectionChanged(object sender, EventArgs e)
			{
				if (headerFooterControl == null || headerFooterControl.ReadOnly)
					return;
				var bkd = sender as BausteinKuerzelDetection;
				if (bkd == null)
					return;
				// A valid selected module is loaded into the editor. Otherwise the editor is
				// cleared.
				if (bkd.Selected.IsValid)
				{
					bausteinSelectionControl.BausteinInEdit = BausteinEditableBase.GetEditableBaustein(bkd.Selected, laufwerk);
				}
				else
				{
					bausteinSelectionControl.BausteinInEdit = null;
				}
			}

			protected override void Dispose(bool disposing)
			{
				if (disposing)
				{
					if (bausteinSelectionControl != null)
					{
						// Handlers are removed with new delegates for the same target and method,
						// which delegate equality matches.
						bausteinSelectionControl.BausteinEdit -= new EventHandler(bausteinSelectionControl_BausteinEdit);
						bausteinSelectionControl.DoubleClick -= new EventHandler(bausteinSelectionControl_DoubleClick);
						bausteinSelectionControl.Dispose();
						bausteinSelectionControl = null;
					}

					foreach (RichTextBoxExtImages richTextBox in bausteinDetections.Keys)
					{
						richTextBox.GotFocus -= new EventHandler(richTextBoxes_GotFocus);
						bausteinDetections[richTextBox].SelectionChanged -= new EventHandler(bausteinDetections_SelectionChanged);
						bausteinDetections[richTextBox].Dispose();
					}
					bausteinDetections.Clear();

					// Detaches from the owning control's event so that the control no longer calls
					// into this disposed form.
					this.headerFooterControl.ReadOnlyChanged -= new EventHandler(headerFooterControl_ReadOnlyChanged);
					this.headerFooterControl = null;
					this.kuerzel = null;
					this.lastFocusedRich = null;
				}
				base.Dispose(disposing);
			}
		} 
		#endregion
	}
}
