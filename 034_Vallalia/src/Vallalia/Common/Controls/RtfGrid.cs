using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using Vallalia.ComponentModel;

namespace Vallalia.Common.Controls
{
    using Vallalia.Interop;

    /// <summary>
    /// Stellt Rtf-Texte in Zellen dar.
    /// </summary>
    [ToolboxBitmap(typeof(C1FlexGrid), "C1FlexGrid.png")]
    [Description("Stellt Rtf-Texte in Zellen dar.")]
    public class RtfGrid : ProfessionalFlexGrid
    {
        /// <summary>
        /// Created on first use and kept as a hidden child; it only renders or measures cells and
        /// is never shown.
        /// </summary>
        private PrintableRichTextBox drawingRtfBox;
        /// <summary>
        /// Separate hidden, read-only box that receives a forwarded click so its own link detection
        /// can raise LinkClicked.
        /// </summary>
        private PrintableRichTextBox editingRtfBox;
        private bool detectUrls;



        /// <summary>
        /// Initialisiert eine neuen Instanz der <see cref="RtfGrid"/>-Klasse.
        /// </summary>
        public RtfGrid()
        {
            // The grid must owner-draw, or OnOwnerDrawCell would never run for the RTF cells.
            base.DrawMode = DrawModeEnum.OwnerDraw; detectUrls = true;
        }



        /// <summary>
        /// Wird ausgelöst, wenn in eine Rtf-Spalte ein Hyperlink angeklickt wird.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        [Category("Behavior")]
        [Description("Wird ausgelöst, wenn in eine Rtf-Spalte ein Hyperlink angeklickt wird.")]
        public event LinkClickedEventHandler LinkClicked;



        /// <summary>
        /// Gibt an, ob URL's automatisch erkannt und formatiert werden.
        /// </summary>
        [DefaultValue(true)]
        [Category("Behavior")]
        [Description("Gibt an, ob URL's automatisch erkannt und formatiert werden.")]
        public bool DetectUrls
        {
            get
            {
                return detectUrls;
            }
            set
            {
                // The editing box only exists once a link click has needed it; before that, the
                // value is picked up when the box is created.
                detectUrls = value; if (this.editingRtfBox != null)
                {
                    EditingRtfBox.DetectUrls = value;
                }
            }
        }

        /// <summary>
        /// Der Zeichenmodus ist fest auf OwnerDraw eingestellt und kann nicht geändert werden.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DefaultValue(DrawModeEnum.OwnerDraw)]
        public override DrawModeEnum DrawMode
        {
            get
            {
                return base.DrawMode;
            }
            // Ignored on purpose, so the owner-draw mode set in the constructor cannot be switched
            // off.
            set
            {
            }
        }



        #region C1FlexGrid-Overriden

        /// <summary>
        /// Ruft die Methode der Basisklasse auf.
        /// </summary>
        /// <param name="e">
        /// Ein <see cref="C1.Win.C1FlexGrid.OwnerDrawCellEventArgs"/>-Objekt, das die auszuführende Aktion beschreibt,
        /// einschlennlich der Zelle, die gezeichnet wird.
        /// </param>
        protected override void OnOwnerDrawCell(OwnerDrawCellEventArgs e)
        {
            // Only string columns are treated as RTF; everything else goes straight to the base
            // drawing.
            Column column = this.Cols[e.Col];
            if (column.DataType == typeof(string))
            {
                Row row = this.Rows[e.Row];
                // Bound rows supply content through DataSource; unbound rows may carry it in
                // UserData instead.
                IRtfContentProvider rowData = (row.DataSource as IRtfContentProvider);
                if (rowData == null)
                {
                    rowData = row.UserData as IRtfContentProvider;
                }

                if (rowData != null && rowData.IsRtfFormat(column.Name))
                {
                    PrintableRichTextBox rtfBox = this.DrawingRtfBox;
                    // One box is shared across all cells, so the previous cell's text and colours
                    // must be reset first.
                    rtfBox.ResetText();
                    CellStyle style = e.Style; rtfBox.Font = style.Font;
                    rtfBox.ForeColor = style.ForeColor; rtfBox.BackColor = style.BackColor;
                    try
                    {
                        // Uses the provider's RTF when it has some, otherwise the cell text, with
                        // a header added. The plain text goes back to e.Text so measuring and
                        // other code see text without markup.
                        string rtf; rtfBox.Rtf = Vallalia.Text.Rtf.AddRtfHeader(rowData.TryGetContent(column.Name, out rtf) ? rtf : e.Text);
                        e.Text = rtfBox.Text;
                    }
                    catch (ArgumentException)
                    {
                        // Text that is not valid RTF is shown as plain text rather than failing
                        // the paint.
                        rtfBox.Text = e.Text;
                    }
                    if (!e.Measuring)
                    {
                        // Only background and border come from the grid; the content is rendered
                        // by the box, and Handled stops the grid drawing the text a second time.
                        e.DrawCell(DrawCellFlags.Background | DrawCellFlags.Border);
                        Rectangle area = e.Bounds;
                        Margins margins = GetMargins(style.Margins, this.Styles.Normal.Margins);
                        // Shrinks the bounds by the larger of the cell margins and the Normal
                        // margins, plus a pixel, e.g. margins of 2 each side on a 100-wide cell
                        // give x+3 and a width of 94.
                        area.X += margins.Left + 1; area.Y += margins.Top; area.Width -= margins.Left + margins.Right + 2; area.Height -= margins.Top + margins.Bottom + 2;
                        rtfBox.Width = area.Width; rtfBox.Render(area, e.Graphics); e.Handled = true;
                    }
                }
            }
            base.OnOwnerDrawCell(e);
        }

        /// <summary>
        /// Ruft die Methode der Basisklasse auf.
        /// </summary>
        /// <param name="g">
        /// Ein <see cref="System.Drawing.Graphics"/>-Objekt, das zur Bestimmung der Zeilenhöhe verwendet wird.
        /// </param>
        /// <param name="row1">
        /// Die erste Zeile.
        /// </param>
        /// <param name="col1">
        /// Die erste Spalte.
        /// </param>
        /// <param name="row2">
        /// Die zweite Zeile.
        /// </param>
        /// <param name="col2">
        /// Die zweite Spalte.
        /// </param>
        /// <param name="extra">
        /// Das Mehraufkommen.
        /// </param>
        /// <param name="flags">
        /// Eine bitweise Kombination von Werten der <see cref="C1.Win.C1FlexGrid.AutoSizeFlags"/>-Aufzählung, die
        /// die auszuführende Aktion angeben.
        /// </param>
        protected override void AutoSizeRows(Graphics g, int row1, int col1, int row2, int col2, int extra, AutoSizeFlags flags)
        {
            // Each row is sized on its own; rows without a provider keep the grid's normal sizing.
            for (int r = row1; r <= row2; ++r)
            {
                Row row = this.Rows[r];
                IRtfContentProvider rowData = (row.DataSource as IRtfContentProvider);
                if (rowData == null)
                {
                    rowData = row.UserData as IRtfContentProvider;
                }

                int height = -1;
                if (rowData != null)
                {
                    for (int c = col1; c <= col2; ++c)
                    {
                        Column column = this.Cols[c]; string rtf;
                        if (column.DataType == typeof(string) && rowData.TryGetContent(column.Name, out rtf))
                        {
                            CellStyle style = this.GetCellStyleDisplay(r, column.Index); PrintableRichTextBox rtfBox = this.DrawingRtfBox;
                            rtfBox.Clear(); rtfBox.Font = style.Font; Margins margins = GetMargins(style.Margins, this.Styles.Normal.Margins);
                            // The measuring width matches the area available for drawing, so
                            // wrapping and therefore height agree with what is painted.
                            rtfBox.Width = column.WidthDisplay - margins.Left - margins.Right - 2;

                            // Umwandeln
                            try { rtfBox.Rtf = Vallalia.Text.Rtf.AddRtfHeader(rtf); }
                            catch (ArgumentException) { rtfBox.Text = rtf; }

                            // The row gets the tallest RTF cell plus margins, extra and 2 pixels,
                            // e.g. content 40 with margins 2 and 2 and extra 0 gives 46.
                            int nSize = rtfBox.RequestedSize.Height + margins.Top + margins.Bottom + extra + 2;
                            if (nSize > height)
                            {
                                height = nSize;
                            }
                        }
                        else
                        {
                            // Non-RTF cells are sized by the base grid; the tallest of these and
                            // the RTF cells is kept.
                            base.AutoSizeRows(g, r, c, r, c, extra, flags); height = Math.Max(height, this.Rows[r].HeightDisplay); continue;
                        }
                    }
                }
                if (height > 0)
                {
                    if (height < this.Rows.DefaultSize)
                    {
                        // A height of -1 hands the row back to the default height rather than
                        // making it smaller than the default.
                        height = -1;
                    }
                    // A MaxSize of 0 or less means there is no upper limit.
                    int maxSize = this.Rows.MaxSize; if (maxSize > 0 && height > maxSize)
                    {
                        height = maxSize;
                    }
                    row = this.Rows[r]; row.Height = height;
                }
                else
                {
                    // Rows with no RTF content are sized entirely by the base grid.
                    base.AutoSizeRows(g, r, col1, r, col2, extra, flags);
                }
            }
        }

        /// <summary>
        /// Ruft die Methode der Basisklasse auf.
        /// </summary>
        /// <param name="e">
        /// Ein <see cref="System.Windows.Forms.MouseEventArgs"/>, das die auszuführende Aktion beschreibt.
        /// </param>
        protected override void OnMouseClick(MouseEventArgs e)
        {
            // The click is checked only when there is a listener, URL detection is on, the left
            // button was used and the current row is below the fixed rows.
            if (this.LinkClicked != null && this.detectUrls && e.Button == MouseButtons.Left && this.Row > (this.Rows.Fixed - 1))
            {
                Row row = this.Rows[this.Row];
                Column column = this.Cols[this.Col];
                if (column.DataType == typeof(string))
                {
                    IRtfContentProvider rowData = (row.DataSource as IRtfContentProvider); string rtf;
                    if (rowData == null)
                    {
                        rowData = row.UserData as IRtfContentProvider;
                    }
                    if (rowData != null && rowData.TryGetContent(column.Name, out rtf))
                    {
                        PrintableRichTextBox rtfBox = this.EditingRtfBox; CellStyle style = this.GetCellStyleDisplay(row.Index, column.Index); rtfBox.Font = style.Font;
                        Rectangle cellRect = this.GetCellRect(row.Index, column.Index, false);
                        // The hidden box is laid over the cell so the click position lines up with
                        // the rendered text.
                        rtfBox.SetBounds(cellRect.Left + 1, cellRect.Top + 1, cellRect.Width - 3, cellRect.Height - 3, BoundsSpecified.All);
                        rtfBox.ResetText();
                        // Umwandeln
                        try { rtfBox.Rtf = Vallalia.Text.Rtf.AddRtfHeader(rtf); }
                        catch (ArgumentException) { rtfBox.Text = rtf; }
                        // Packs the cell-relative x into the low word and y into the high word, as
                        // WM_LBUTTONDOWN expects, e.g. x=10, y=5 gives 0x0005000A.
                        IntPtr lParam = new IntPtr((e.X - cellRect.X) + ((e.Y - cellRect.Y) << 16));
                        // The grid releases mouse capture so the box handles the synthetic click,
                        // then takes capture and focus back.
                        this.Capture = false;
                        // A wParam of 1 marks the left button as down.
                        NativeMethods.SendMessage(new HandleRef(rtfBox, rtfBox.Handle), NativeMethods.WM_LBUTTONDOWN, new IntPtr(1), lParam);
                        this.Capture = true; this.Focus(); return;
                    }
                }
            }
            base.OnMouseClick(e);
        }



        /// <summary>
        /// Löst das <see cref="LinkClicked"/>-Event aus.
        /// </summary>
        /// <param name="e">
        /// Eine <see cref="LinkClickedEventArgs"/>, die die auszuführende Aktion beschreibt.
        /// </param>
        protected virtual void OnLinkClicked(LinkClickedEventArgs e)
        {
            if (this.LinkClicked != null)
            {
                this.LinkClicked(this, e);
            }
        }

        #endregion

        #region Hilfsmethoden

        /// <summary>
        /// Takes the larger value on each side, so a cell style can widen the Normal margins but
        /// never narrow them.
        /// </summary>
        private static Margins GetMargins(Margins a, Margins b)
        {
            return new Margins(Math.Max(a.Left, b.Left), Math.Max(a.Right, b.Right), Math.Max(a.Top, b.Top), Math.Max(a.Bottom, b.Bottom));
        }

        #endregion

        #region Lazy Init

        private PrintableRichTextBox DrawingRtfBox
        {
            get
            {
                if (this.drawingRtfBox == null)
                {
                    this.drawingRtfBox = new PrintableRichTextBox()
                    {
                        BorderStyle = System.Windows.Forms.BorderStyle.None, ScrollBars = RichTextBoxScrollBars.Vertical, Visible = false
                    };

                    this.Controls.Add(this.drawingRtfBox);
                }
                return (this.drawingRtfBox);
            }
        }

        private PrintableRichTextBox EditingRtfBox
        {
            get
            {
                if (this.editingRtfBox == null)
                {
                    this.editingRtfBox = new PrintableRichTextBox()
                    {
                        BorderStyle = System.Windows.Forms.BorderStyle.None, ScrollBars = RichTextBoxScrollBars.Vertical, DetectUrls = this.detectUrls
                    };

                    this.editingRtfBox.LinkClicked += new LinkClickedEventHandler(OnRtfBoxLinkClicked);
                    this.editingRtfBox.RichTextShortcutsEnabled = false; this.editingRtfBox.ReadOnly = true; this.editingRtfBox.Visible = false;

                    this.Controls.Add(this.editingRtfBox);
                }
                return (this.editingRtfBox);
            }
        }

        #endregion

        #region Ereignismethoden

        /// <summary>
        /// Wird ausgelöst, wenn in die Rtf-Box ein Hyperlings geklickt wird.
        /// </summary>
        /// <param name="sender">
        /// Die Quelle des Ereignisses.
        /// </param>
        /// <param name="e">
        /// Die LinkClickedEventArgs, die die Ereignisdaten enthalten.
        /// </param>
        private void OnRtfBoxLinkClicked(object sender, LinkClickedEventArgs e)
        {
            // Raised later through the message loop so handlers run after the synthetic click has
            // finished inside the box.
            this.BeginInvoke(new LinkClickedEventHandler(this.FireLinkClicked), null, e);
        }

        /// <summary>
        /// Löst das LinkClicked-Event aus.
        /// </summary>
        /// <param name="unused">
        /// Wird nicht verwendet.
        /// </param>
        /// <param name="e">
        /// Die LinkClickedEventArgs, die die Ereignisdaten enthalten.
        /// </param>
        private void FireLinkClicked(object unused, LinkClickedEventArgs e)
        {
            OnLinkClicked(e);
        }

        #endregion
    }
}
