/*
 * Loads the display, zoom and page-setup settings of the active worksheet and workbook window from
 * a SpreadsheetGear WorkbookView into a tabbed dialog, and writes them back when OK is clicked.
 * The Load handler and the OK handler each take the view's lock while they read or write. Values
 * the user edits stay in the controls until OK: the gridline colour is held only as the colour
 * button's BackColor. Margins are shown in centimetres but stored in inches, so both handlers
 * convert between the two units.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using SpreadsheetGear.Windows.Forms;
using SpreadsheetGear.Drawing.Printing;


namespace Vallalia.Kanzlei.Excel
{
    internal partial class Seitenansicht : Form
    {
        /// <summary>
        /// Supplied by the caller and used for every read and write. The form does not create or
        /// dispose it.
        /// </summary>
        private WorkbookView workbookView;

        public
        Seitenansicht(WorkbookView workbookView)
        {
            // Must run first, because the controls it creates are used by the following lines.
            this.InitializeComponent();
            this.Font = SystemFonts.MessageBoxFont;

            this.workbookView = workbookView;
            // These strings are looked up against PaperSize.ToString() in the Load handler and
            // parsed back with Enum.Parse in buttonOK_Click. Each one must therefore match an enum
            // member name, ignoring case. They are added here, before Load runs, so that lookup
            // can find them.
            this.comboBoxPapierformat.Items.Add("A3");
            this.comboBoxPapierformat.Items.Add("A4");
            this.comboBoxPapierformat.Items.Add("A5");
            this.comboBoxPapierformat.Items.Add("B4");
            this.comboBoxPapierformat.Items.Add("B5");
        }

        private void
        TabellenblattAnpassen_Load(
            object sender,
            EventArgs e)
        {
            // Holds the workbook lock while the form reads window and page-setup values. It is
            // released at the end of this method.
            this.workbookView.GetLock();

            this.formelnEinblenden.Checked = this.workbookView.ActiveWorksheetWindowInfo.DisplayFormulas;
            this.nullWerteEinblenden.Checked = this.workbookView.ActiveWorksheetWindowInfo.DisplayZeros;
            this.gliederungssymboleEinblenden.Checked = this.workbookView.ActiveWorksheetWindowInfo.DisplayOutline;
            this.ueberschriftenEinblenden.Checked = this.workbookView.ActiveWorksheetWindowInfo.DisplayHeadings;
            this.gitternetzlinienEinblenden.Checked = this.workbookView.ActiveWorksheetWindowInfo.DisplayGridlines;

            // A colour index of -1 is shown as a Transparent button. buttonOK_Click maps
            // Transparent back to -1, so this pair round-trips the setting without choosing a
            // concrete colour.
            if (this.workbookView.ActiveWorksheetWindowInfo.GridlineColorIndex == -1)
                this.gitternetzlinieFarbe.BackColor = Color.Transparent;
            else
                this.gitternetzlinieFarbe.BackColor = SpreadsheetGear.Drawing.Color.GetDrawingColor(this.workbookView.ActiveWorksheetWindowInfo.GridlineColor);

            // Only the four preset values select a preset button. Any other zoom, such as 150,
            // selects the custom button and is copied into definierterZoom. That value must lie
            // within the Minimum 10 and Maximum 400 set in the designer, since NumericUpDown
            // rejects values outside its range.
            switch (this.workbookView.ActiveWorksheetWindowInfo.Zoom)
            {
                case 200:
                    this.radioButton200.Checked = true;
                    break;
                case 100:
                    this.radioButton100.Checked = true;
                    break;
                case 75:
                    this.radioButton75.Checked = true;
                    break;
                case 50:
                    this.radioButton50.Checked = true;
                    break;
                default:
                    this.radioButtonCustom.Checked = true;
                    this.definierterZoom.Value = this.workbookView.ActiveWorksheetWindowInfo.Zoom;
                    break;
            }

            this.blattregisterAnzeigen.Checked = this.workbookView.ActiveWorkbookWindowInfo.DisplayWorkbookTabs;
            this.hScrollbarAnzeigen.Checked = this.workbookView.ActiveWorkbookWindowInfo.DisplayHorizontalScrollBar;
            this.vScrollbarAnzeigen.Checked = this.workbookView.ActiveWorkbookWindowInfo.DisplayVerticalScrollBar;

            this.druckbereich.Text = this.workbookView.ActiveWorksheet.PageSetup.PrintArea;

            // A screen Graphics object is created only to supply DpiX to ConvertUnits. The using
            // block disposes it.
            using (Graphics g = Graphics.FromHwnd(IntPtr.Zero))
            {
                // Converts the stored inch value to centimetres. For example, 0.75 in becomes
                // 1.905 cm, which the control shows as 1.9 because DecimalPlaces is 1.
                this.numericUpDownRandOben.Value = (decimal)C1.C1Preview.Utils.ConvertUnits(this.workbookView.ActiveWorksheet.PageSetup.TopMargin, C1.C1Preview.UnitTypeEnum.Inch, C1.C1Preview.UnitTypeEnum.Cm, 0, g.DpiX);
                this.numericUpDownRandLinks.Value = (decimal)C1.C1Preview.Utils.ConvertUnits(this.workbookView.ActiveWorksheet.PageSetup.LeftMargin, C1.C1Preview.UnitTypeEnum.Inch, C1.C1Preview.UnitTypeEnum.Cm, 0, g.DpiX);
                this.numericUpDownRandRechts.Value = (decimal)C1.C1Preview.Utils.ConvertUnits(this.workbookView.ActiveWorksheet.PageSetup.RightMargin, C1.C1Preview.UnitTypeEnum.Inch, C1.C1Preview.UnitTypeEnum.Cm, 0, g.DpiX);
                this.numericUpDownRandUnten.Value = (decimal)C1.C1Preview.Utils.ConvertUnits(this.workbookView.ActiveWorksheet.PageSetup.BottomMargin, C1.C1Preview.UnitTypeEnum.Inch, C1.C1Preview.UnitTypeEnum.Cm, 0, g.DpiX);
                this.numericUpDownKopfzeile.Value = (decimal)C1.C1Preview.Utils.ConvertUnits(this.workbookView.ActiveWorksheet.PageSetup.HeaderMargin, C1.C1Preview.UnitTypeEnum.Inch, C1.C1Preview.UnitTypeEnum.Cm, 0, g.DpiX);
                this.numericUpDownFußzeile.Value = (decimal)C1.C1Preview.Utils.ConvertUnits(this.workbookView.ActiveWorksheet.PageSetup.FooterMargin, C1.C1Preview.UnitTypeEnum.Inch, C1.C1Preview.UnitTypeEnum.Cm, 0, g.DpiX);
            }

            this.textBoxKopfzeileLinks.Text = this.workbookView.ActiveWorksheet.PageSetup.LeftHeader;
            this.textBoxKopfzeileMitte.Text = this.workbookView.ActiveWorksheet.PageSetup.CenterHeader;
            this.textBoxKopfzeileRechts.Text = this.workbookView.ActiveWorksheet.PageSetup.RightHeader;

            this.textBoxFußzeileLinks.Text = this.workbookView.ActiveWorksheet.PageSetup.LeftFooter;
            this.textBoxFußzeileMitte.Text = this.workbookView.ActiveWorksheet.PageSetup.CenterFooter;
            this.textBoxFußzeileRechts.Text = this.workbookView.ActiveWorksheet.PageSetup.RightFooter;

            // The item order "Querformat", "Hochformat" must match the underlying integer values
            // of the orientation enum. The same cast is reversed in buttonOK_Click.
            this.comboBoxOrientierung.SelectedIndex = (int)this.workbookView.ActiveWorksheet.PageSetup.Orientation;
            // If the sheet's paper size is not one of the five listed names, IndexOf returns -1
            // and nothing is selected. The next check then falls back to A4.
            this.comboBoxPapierformat.SelectedIndex = this.comboBoxPapierformat.Items.IndexOf(this.workbookView.ActiveWorksheet.PageSetup.PaperSize.ToString());
            if (this.comboBoxPapierformat.SelectedItem == null)
                this.comboBoxPapierformat.SelectedItem = "A4";


            this.workbookView.ReleaseLock();
        }

        private void gitternetzlinieFarbe_Click(object sender, EventArgs e)
        {
            // The chosen colour goes only onto the button's BackColor and reaches the worksheet
            // only when OK is clicked. If the selector returns false, the button keeps its
            // previous colour.
            Color c = this.gitternetzlinieFarbe.BackColor;
            if (Vallalia.Drawing.Design.ColorSelector.ShowDialog(this, ref c))
                this.gitternetzlinieFarbe.BackColor = c;
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // The lock is released in the finally block, which also runs on the early return after
            // an invalid print area.
            this.workbookView.GetLock();

            try
            {
                try
                {
                    // The print area is applied first, so a rejected range leaves all other
                    // settings unchanged.
                    this.workbookView.ActiveWorksheet.PageSetup.PrintArea = this.druckbereich.Text;
                }
                catch
                {
                    MessageBox.Show(this, "Druckbereich ist nicht gültig!", "Druckbereich", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    // Clears both the sheet's print area and the text box, so the next OK click
                    // starts from an empty range.
                    this.workbookView.ActiveWorksheet.PageSetup.PrintArea = string.Empty;
                    this.druckbereich.Text = string.Empty;
                    // buttonOK carries DialogResult.OK. Resetting it to None keeps the dialog open
                    // so the user can correct the input.
                    this.DialogResult = DialogResult.None;
                    return;
                }

                this.workbookView.ActiveWorkbookWindowInfo.DisplayWorkbookTabs = this.blattregisterAnzeigen.Checked;
                this.workbookView.ActiveWorkbookWindowInfo.DisplayHorizontalScrollBar = this.hScrollbarAnzeigen.Checked;
                this.workbookView.ActiveWorkbookWindowInfo.DisplayVerticalScrollBar = this.vScrollbarAnzeigen.Checked;
                this.workbookView.ActiveWorksheetWindowInfo.DisplayFormulas = this.formelnEinblenden.Checked;
                this.workbookView.ActiveWorksheetWindowInfo.DisplayZeros = this.nullWerteEinblenden.Checked;
                this.workbookView.ActiveWorksheetWindowInfo.DisplayOutline = this.gliederungssymboleEinblenden.Checked;
                this.workbookView.ActiveWorksheetWindowInfo.DisplayHeadings = this.ueberschriftenEinblenden.Checked;
                this.workbookView.ActiveWorksheetWindowInfo.DisplayGridlines = this.gitternetzlinienEinblenden.Checked;

                // Transparent is the marker set by the Load handler for colour index -1. Any other
                // button colour is converted and stored as an explicit gridline colour.
                if (this.gitternetzlinieFarbe.BackColor == Color.Transparent)
                    this.workbookView.ActiveWorksheetWindowInfo.GridlineColorIndex = -1;
                else
                    this.workbookView.ActiveWorksheetWindowInfo.GridlineColor = SpreadsheetGear.Drawing.Color.GetSpreadsheetGearColor(this.gitternetzlinieFarbe.BackColor);

                // The radio buttons are checked in order. If none is checked, the sheet's zoom is
                // left as it was. The custom value is truncated to int, and the control's one-unit
                // increment keeps it whole in normal use.
                if (this.radioButton200.Checked)
                    this.workbookView.ActiveWorksheetWindowInfo.Zoom = 200;
                else if (this.radioButton100.Checked)
                    this.workbookView.ActiveWorksheetWindowInfo.Zoom = 100;
                else if (this.radioButton75.Checked)
                    this.workbookView.ActiveWorksheetWindowInfo.Zoom = 75;
                else if (this.radioButton50.Checked)
                    this.workbookView.ActiveWorksheetWindowInfo.Zoom = 50;
                else if (this.radioButtonCustom.Checked)
                    this.workbookView.ActiveWorksheetWindowInfo.Zoom = (int)this.definierterZoom.Value;

                using (Graphics g = Graphics.FromHwnd(IntPtr.Zero))
                {
                    // Converts centimetres back to inches. For example, 2.5 cm becomes about 0.984
                    // in, so a value loaded and saved without change can differ slightly from the
                    // original after rounding to one decimal place.
                    this.workbookView.ActiveWorksheet.PageSetup.TopMargin = C1.C1Preview.Utils.ConvertUnits((double)this.numericUpDownRandOben.Value, C1.C1Preview.UnitTypeEnum.Cm, C1.C1Preview.UnitTypeEnum.Inch, 0, g.DpiX);
                    this.workbookView.ActiveWorksheet.PageSetup.LeftMargin = C1.C1Preview.Utils.ConvertUnits((double)this.numericUpDownRandLinks.Value, C1.C1Preview.UnitTypeEnum.Cm, C1.C1Preview.UnitTypeEnum.Inch, 0, g.DpiX);
                    this.workbookView.ActiveWorksheet.PageSetup.RightMargin = C1.C1Preview.Utils.ConvertUnits((double)this.numericUpDownRandRechts.Value, C1.C1Preview.UnitTypeEnum.Cm, C1.C1Preview.UnitTypeEnum.Inch, 0, g.DpiX);
                    this.workbookView.ActiveWorksheet.PageSetup.BottomMargin = C1.C1Preview.Utils.ConvertUnits((double)this.numericUpDownRandUnten.Value, C1.C1Preview.UnitTypeEnum.Cm, C1.C1Preview.UnitTypeEnum.Inch, 0, g.DpiX);
                    this.workbookView.ActiveWorksheet.PageSetup.HeaderMargin = C1.C1Preview.Utils.ConvertUnits((double)this.numericUpDownKopfzeile.Value, C1.C1Preview.UnitTypeEnum.Cm, C1.C1Preview.UnitTypeEnum.Inch, 0, g.DpiX);
                    this.workbookView.ActiveWorksheet.PageSetup.FooterMargin = C1.C1Preview.Utils.ConvertUnits((double)this.numericUpDownFußzeile.Value, C1.C1Preview.UnitTypeEnum.Cm, C1.C1Preview.UnitTypeEnum.Inch, 0, g.DpiX);
                }

                this.workbookView.ActiveWorksheet.PageSetup.LeftHeader = this.textBoxKopfzeileLinks.Text;
                this.workbookView.ActiveWorksheet.PageSetup.CenterHeader = this.textBoxKopfzeileMitte.Text;
                this.workbookView.ActiveWorksheet.PageSetup.RightHeader = this.textBoxKopfzeileRechts.Text;

                this.workbookView.ActiveWorksheet.PageSetup.LeftFooter = this.textBoxFußzeileLinks.Text;
                this.workbookView.ActiveWorksheet.PageSetup.CenterFooter = this.textBoxFußzeileMitte.Text;
                this.workbookView.ActiveWorksheet.PageSetup.RightFooter = this.textBoxFußzeileRechts.Text;

                // Parses the selected name, such as "A4", back into the PaperSize enum, ignoring
                // case. SelectedItem is set by the Load handler, which falls back to A4 when
                // needed.
                this.workbookView.ActiveWorksheet.PageSetup.PaperSize = (SpreadsheetGear.PaperSize)Enum.Parse(typeof(SpreadsheetGear.PaperSize), this.comboBoxPapierformat.SelectedItem.ToString(), true);
                this.workbookView.ActiveWorksheet.PageSetup.Orientation = (SpreadsheetGear.PageOrientation)this.comboBoxOrientierung.SelectedIndex;
            }
            finally
            {
                // Runs on every exit from the try block, including the early return and any
                // exception thrown by the setters above.
                this.workbookView.ReleaseLock();
            }
        }
    }
}
