/*
 * Reads the formatting of the spreadsheet view's current selection into tabbed controls, lets the
 * user edit number format, alignment, font, borders and fill, and writes the settings back when OK
 * is clicked. OnLoad and buttonOK_Click both work on workbookView.RangeSelection between GetLock
 * and ReleaseLock. Number formats are parsed with two regular expressions on load and rebuilt as
 * strings on OK. The selected category decides which number controls are enabled and which preset
 * formats appear. Border edits go into seven Rahmen objects that the border list is bound to, and
 * only entries flagged as changed are written back; fill and font colours live in the colour
 * buttons' BackColor until OK.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using SpreadsheetGear;
using SpreadsheetGear.Windows.Forms;
using System.Text.RegularExpressions;
using System.Drawing;
using Vallalia.Drawing.Design;

namespace Vallalia.Kanzlei.Excel
{
    /// <summary>
    /// Dialog form whose own state is the control values, the preset format lists and the border
    /// entries; everything else is read from and written to the view passed to the constructor.
    /// </summary>
    internal class ZellenFormatieren : Form
    {
        /// <summary>
        /// The view whose RangeSelection is read in OnLoad and written in buttonOK_Click; each
        /// access happens inside GetLock/ReleaseLock.
        /// </summary>
        private WorkbookView workbookView;
        /// <summary>
        /// Format string built in buttonOK_Click. OnLoad declares a local of the same name, so only
        /// the category handler and the OK handler write this field.
        /// </summary>
        private String numberFormat;
        /// <summary>
        /// Border entries in a fixed order. Each of the first six entries at position i maps to
        /// BordersIndex (i + 2). The last entry stands for the whole outer border.
        /// </summary>
        private List<Rahmen> alleRahmen;

        private System.ComponentModel.IContainer components = null;
        private TabControl einstellungen;
        private TabPage tabPage1;
        private GroupBox groupBox1;
        private ComboBox ausrichtung_horizontal;
        private Label label1;
        private GroupBox groupBox2;
        private CheckBox zellen_verbinden;
        private CheckBox zeilenumbruch;
        private ComboBox ausrichtung_vertikal;
        private Label label2;
        private Button buttonAbbrechen;
        private TabPage tabPage2;
        private GroupBox groupBox3;
        private GroupBox groupBoxRahmenLinie;
        private Button rahmenFarbe;
        private ComboBox linie_art;
        private Label label3;
        private Label label4;
        private ListBox rahmen;
        private TabPage tabPage3;
        private Label label5;
        private ComboBox musterformat;
        private Label label7;
        private Button musterfarbe;
        private Label label6;
        private Button hintergrundfarbe;
        private GroupBox groupBox5;
        private TabPage tabPage4;
        private TabPage tabPage5;
        private GroupBox groupBoxEinstellungen;
        private ListBox typ;
        private Label label10;
        private TextBox symbol;
        private Label label9;
        private CheckBox trennzeichen;
        private NumericUpDown dezimalstellen;
        private Label label8;
        private GroupBox groupBox6;
        private ListBox kategorie;
        private CheckBox negativ_ohne_vorzeichen;
        private CheckBox negativ_rot;
        private GroupBox groupBox9;
        private ListBox schriftart;
        private GroupBox groupBox8;
        private Label label13;
        private ListBox schriftschnnitt;
        private Label label12;
        private CheckBox durchgestrichen;
        private Label label15;
        private Button schriftfarbe;
        private CheckBox unterstrichen;
        private NumericUpDown schriftgrad;
        private Button buttonOK;

        /// <summary>
        /// Preset date formats offered in typ for the Datum category; the backslash makes the
        /// following dot a literal character in the format.
        /// </summary>
        private List<string> datum_typ = new List<string>();
        /// <summary>
        /// Preset time formats offered in typ for the Uhrzeit category.
        /// </summary>
        private List<string> uhrzeit_typ = new List<string>();

        public ZellenFormatieren(WorkbookView workbookView)
            : base()
        {
            InitializeComponent();

            // Replaces the designer font with the system message-box font for the form and for
            // child controls that inherit it.
            this.Font = SystemFonts.MessageBoxFont;

            this.workbookView = workbookView;
            datum_typ.Add(@"d\.mm\.yyyy");
            datum_typ.Add(@"dddd, dd\. mmmm yyyy");
            datum_typ.Add(@"d\.m");
            datum_typ.Add(@"d\.m\.yy");
            datum_typ.Add(@"d\.m\.yyyy");
            datum_typ.Add(@"d\.mm\.yy");
            datum_typ.Add(@"dd\.mm\.yy");
            datum_typ.Add(@"d\. mmm\.");
            datum_typ.Add(@"d\. mmm yy");
            datum_typ.Add(@"d\. mmm\. yy");
            datum_typ.Add(@"d\. mmm\. yyyy");
            datum_typ.Add(@"d\. mmmm yyyy");
            datum_typ.Add(@"mmm\. yy");
            datum_typ.Add(@"mmmm yy");

            uhrzeit_typ.Add(@"h:mm");
            uhrzeit_typ.Add(@"h:mm:ss");
            uhrzeit_typ.Add(@"hh:mm\.s");

            // The order of these entries matters, because OnLoad and buttonOK_Click turn the
            // position into a BordersIndex.
            alleRahmen = new List<Rahmen>(7);
            alleRahmen.Add(new Rahmen("Unten"));
            alleRahmen.Add(new Rahmen("Links"));
            alleRahmen.Add(new Rahmen("Rechts"));
            alleRahmen.Add(new Rahmen("Oben"));
            alleRahmen.Add(new Rahmen("Innen horizontal"));
            alleRahmen.Add(new Rahmen("Innen vertikal"));
            // Must stay the last entry. OnLoad finds it by its text, but buttonOK_Click takes it
            // as rahmen.Items[Count - 1].
            alleRahmen.Add(new Rahmen("Außen"));
        }

        /// <summary>
        /// Copies the selection's current formatting into the controls before the form is shown.
        /// Step order matters where one control's change handler fills another control.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Installed font families are listed outside the workbook lock. schriftart must be
            // filled before schriftart.SelectedItem is set further down, or the current font name
            // cannot be selected.
            using (System.Drawing.Text.InstalledFontCollection fonts = new System.Drawing.Text.InstalledFontCollection())
            {
                foreach (System.Drawing.FontFamily ff in fonts.Families)
                {
                    schriftart.Items.Add(ff.Name);
                }
            }

            // Every read of RangeSelection below happens between GetLock and the ReleaseLock in
            // finally, so the view is released even if a read throws.
            workbookView.GetLock();
            try
            {
            // Local variable that shadows the field of the same name; it only feeds the parsing
            // below.
            String numberFormat = workbookView.RangeSelection.NumberFormat;

            switch (workbookView.RangeSelection.NumberFormatType)
            {
                // Plain numbers and currency both open as Währung, so a number format is shown
                // through the currency controls.
                case NumberFormatType.Number:
                case NumberFormatType.Currency:
                    kategorie.SelectedItem = "Währung";
                    // Example: for "#.##0,00 €", NumberFormatDec gives 2 and NumberFormatSymbol
                    // gives " €" with its leading space. dezimalstellen accepts 0 to 10.
                    dezimalstellen.Value = NumberFormatDec(numberFormat);
                    symbol.Text = NumberFormatSymbol(numberFormat);
                    // The thousands separator is recognised only by the literal "#.##" that
                    // buttonOK_Click puts in front.
                    if (numberFormat.Contains("#.##"))
                    {
                        trennzeichen.Checked = true;
                    }
                    else
                    {
                        trennzeichen.Checked = false;
                    }

                    // A semicolon means a separate negative section exists. In that case "Red"
                    // anywhere turns on negativ_rot, and the absence of any minus sign turns on
                    // negativ_ohne_vorzeichen. Example: "#.##0,00 €;[Red]#.##0,00 €" checks both
                    // boxes.
                    if (!numberFormat.Contains(";"))
                    {
                        negativ_ohne_vorzeichen.Checked = false;
                        negativ_rot.Checked = false;
                    }
                    else
                    {
                        if (numberFormat.Contains("Red"))
                        {
                            negativ_rot.Checked = true;
                        }
                        if (!numberFormat.Contains("-"))
                        {
                            negativ_ohne_vorzeichen.Checked = true;
                        }
                    }

                    break;
                case NumberFormatType.DateTime:
                    // Setting kategorie first fires kategorie_SelectedIndexChanged, which fills
                    // typ with the date presets. Only then can typ select the current format, and
                    // it matches only when the string equals a preset exactly.
                    kategorie.SelectedItem = "Datum";
                    typ.SelectedItem = numberFormat;

                    break;
                case NumberFormatType.Time:
                    kategorie.SelectedItem = "Uhrzeit";
                    typ.SelectedItem = numberFormat;

                    break;
                // Percent reuses NumberFormatDec: "0,00%" yields 2.
                case NumberFormatType.Percent:
                    kategorie.SelectedItem = "Prozent";
                    dezimalstellen.Value = NumberFormatDec(numberFormat);

                    break;
                default:
                    // Any other format type is shown as Standard; the dialog does not keep the
                    // original format string.
                    kategorie.SelectedItem = "Standard";
                    break;
            }

            // The alignment value is used directly as the combo index, so the four entries
            // Standard, Links, Zentriert and Rechts must follow the enum's numeric order. Fill and
            // every later value fall back to index 0.
            if (workbookView.RangeSelection.HorizontalAlignment < HAlign.Fill)
            {
                ausrichtung_horizontal.SelectedIndex = (int)workbookView.RangeSelection.HorizontalAlignment;
            }
            else
            {
                ausrichtung_horizontal.SelectedIndex = 0;
            }

            // Same index mapping for the three vertical entries; Justify and every later value
            // fall back to index 0.
            if (workbookView.RangeSelection.VerticalAlignment < VAlign.Justify)
            {
                ausrichtung_vertikal.SelectedIndex = (int)workbookView.RangeSelection.VerticalAlignment;
            }
            else
            {
                ausrichtung_vertikal.SelectedIndex = 0;
            }

            zellen_verbinden.Checked = workbookView.RangeSelection.MergeCells;
            zeilenumbruch.Checked = workbookView.RangeSelection.WrapText;

            // Fill colours are kept only as the buttons' BackColor, and buttonOK_Click converts
            // them back.
            hintergrundfarbe.BackColor = SpreadsheetGear.Drawing.Color.GetDrawingColor(workbookView.RangeSelection.Interior.Color);
            musterfarbe.BackColor = SpreadsheetGear.Drawing.Color.GetDrawingColor(workbookView.RangeSelection.Interior.PatternColor);
            // The pattern enum value is used as the musterformat index, so the nineteen list
            // entries must follow the enum's order.
            musterformat.SelectedIndex = (int)workbookView.RangeSelection.Interior.Pattern;

            // Selects the font only if its name is among the installed families added above.
            schriftart.SelectedItem = workbookView.RangeSelection.Font.Name;

            // Index mapping: 0 plain, 1 italic, 2 bold, 3 bold italic. It matches
            // schriftschnnitt's items and the switch in buttonOK_Click.
            if (workbookView.RangeSelection.Font.Italic && workbookView.RangeSelection.Font.Bold)
            {
                schriftschnnitt.SelectedIndex = 3;
            }
            else if (workbookView.RangeSelection.Font.Italic)
            {
                schriftschnnitt.SelectedIndex = 1;
            }
            else if (workbookView.RangeSelection.Font.Bold)
            {
                schriftschnnitt.SelectedIndex = 2;
            }
            else
            {
                schriftschnnitt.SelectedIndex = 0;
            }

            // schriftgrad runs from its minimum of 1 to the NumericUpDown default maximum of 100.
            // The Value setter throws outside that range, and the finally still releases the lock.
            schriftgrad.Value = (decimal)workbookView.RangeSelection.Font.Size;
            schriftfarbe.BackColor = SpreadsheetGear.Drawing.Color.GetDrawingColor(workbookView.RangeSelection.Font.Color);

            // Only a single underline counts as checked. On OK an unchecked box writes None, so
            // any other underline style becomes None.
            if (workbookView.RangeSelection.Font.Underline == UnderlineStyle.Single)
            {
                unterstrichen.Checked = true;
            }
            else
            {
                unterstrichen.Checked = false;
            }

            durchgestrichen.Checked = workbookView.RangeSelection.Font.Strikethrough;

            // The Außen entry takes the combined Borders values, and every other entry i reads
            // Borders[(BordersIndex)(i + 2)]. Example: Links at i = 1 reads index 3.
            for (int i = 0; i < alleRahmen.Count; i++)
            {
                if (alleRahmen[i].ToString() == "Außen")
                {
                    alleRahmen[i]._style = workbookView.RangeSelection.Borders.LineStyle;
                    alleRahmen[i]._weight = workbookView.RangeSelection.Borders.Weight;
                    alleRahmen[i]._color = SpreadsheetGear.Drawing.Color.GetDrawingColor(workbookView.RangeSelection.Borders.Color);
                }
                else
                {
                    alleRahmen[i]._style = workbookView.RangeSelection.Borders[(BordersIndex)(i + 2)].LineStyle;
                    alleRahmen[i]._weight = workbookView.RangeSelection.Borders[(BordersIndex)(i + 2)].Weight;
                    alleRahmen[i]._color = SpreadsheetGear.Drawing.Color.GetDrawingColor(workbookView.RangeSelection.Borders[(BordersIndex)(i + 2)].Color);
                }
            }

            // After binding, rahmen.SelectedItem is the same Rahmen object as the entry in
            // alleRahmen, so edits made through the list change alleRahmen directly.
            rahmen.DataSource = alleRahmen;
            }
            finally
            {
            workbookView.ReleaseLock();
            }
            
        }

        /// <summary>
        /// Counts decimal places as the zeros in the first match of a comma followed by zeros;
        /// Substring(1) drops the comma. "0,000%" gives 3, and a format without ",0" gives 0. For a
        /// two-section format the positive section decides.
        /// </summary>
        int NumberFormatDec(String numberFormat)
        {
            Match match = Regex.Match(numberFormat, @",0+");

            if (match.Success)
            {
                return match.ToString().Substring(1).Length;
            }
            return 0;
        }

        /// <summary>
        /// Returns the run of letters, $, € and spaces at the very end of the whole string, or an
        /// empty string. "0,00 $" gives " $", and a format ending in a digit or a percent sign
        /// gives an empty string. With a negative section, the symbol after that section is what
        /// gets read.
        /// </summary>
        String NumberFormatSymbol(String numberFormat)
        {
            Match match = Regex.Match(numberFormat, "[a-zA-Z$€ ]+$");

            if (match.Success)
            {
                return match.ToString();
            }
            return String.Empty;
        }

        /// <summary>
        /// Disables all number controls and empties typ, then enables what the chosen category
        /// uses. Cases follow kategorie's item order: 0 Standard, 1 Währung, 2 Datum, 3 Uhrzeit, 4
        /// Prozent. With no selection (-1), everything stays disabled.
        /// </summary>
        private void kategorie_SelectedIndexChanged(object sender, EventArgs e)
        {
            dezimalstellen.Enabled = false;
            trennzeichen.Enabled = false;
            negativ_rot.Enabled = false;
            negativ_ohne_vorzeichen.Enabled = false;
            symbol.Enabled = false;

            // Clearing also removes any typ selection, so OnLoad has to set typ after it sets
            // kategorie.
            typ.Items.Clear();

            int i = kategorie.SelectedIndex;
            switch (i)
            {
                case (0):
                    // buttonOK_Click recomputes the field, so this value is overwritten there.
                    this.numberFormat = String.Empty;
                    break;
                case (1):
                    dezimalstellen.Enabled = true;
                    trennzeichen.Enabled = true;
                    symbol.Enabled = true;
                    negativ_rot.Enabled = true;
                    negativ_ohne_vorzeichen.Enabled = true;

                    break;
                case (2):
                    foreach (string datei in datum_typ)
                    {
                        typ.Items.Add(datei);
                    }
                    break;
                case (3):
                    foreach (string zeit in uhrzeit_typ)
                    {
                        typ.Items.Add(zeit);
                    }
                    break;
                case (4):
                    dezimalstellen.Enabled = true;
                    break;
            }
        }

        /// <summary>
        /// Copies the chosen border entry's line kind and colour into linie_art and rahmenFarbe.
        /// </summary>
        private void rahmen_SelectedIndexChanged(object sender, EventArgs e)
        {
            Rahmen aktiverRahmen = rahmen.SelectedItem as Rahmen;

            // The line handler is detached while linie_art is set from the entry. Otherwise the
            // change would flag the entry as changed, and choosing Doppel would overwrite its
            // weight.
            linie_art.SelectedIndexChanged -= linie_art_SelectedIndexChanged;
            if (aktiverRahmen._style == LineStyle.None)
            {
                linie_art.SelectedIndex = 0;
            }
            else if (aktiverRahmen._style == LineStyle.Continuous)
            {
                // Continuous lines are mapped by weight. Other weights, and styles other than
                // None, Continuous and Double, leave linie_art at its previous index.
                switch (aktiverRahmen._weight)
                {
                    case (BorderWeight.Thin):
                        linie_art.SelectedIndex = 1;
                        break;
                    case (BorderWeight.Medium):
                        linie_art.SelectedIndex = 2;
                        break;
                    case (BorderWeight.Thick):
                        linie_art.SelectedIndex = 3;
                        break;
                }
            }
            else if (aktiverRahmen._style == LineStyle.Double)
            {
                linie_art.SelectedIndex = 4;
            }
            linie_art.SelectedIndexChanged += linie_art_SelectedIndexChanged;
            rahmenFarbe.BackColor = aktiverRahmen._color;
        }

        /// <summary>
        /// Stores the chosen line kind in the selected entry and flags it so buttonOK_Click applies
        /// it. Keine keeps the previous weight, and Doppel stores Double with a Thick weight.
        /// </summary>
        private void linie_art_SelectedIndexChanged(object sender, EventArgs e)
        {
            Rahmen aktiverRahmen = rahmen.SelectedItem as Rahmen;
            switch (linie_art.SelectedIndex)
            {
                case (0):
                    aktiverRahmen._style = LineStyle.None;
                    break;
                case (1):
                    aktiverRahmen._style = LineStyle.Continuous;
                    aktiverRahmen._weight = BorderWeight.Thin;
                    break;
                case (2):
                    aktiverRahmen._style = LineStyle.Continuous;
                    aktiverRahmen._weight = BorderWeight.Medium;
                    break;
                case (3):
                    aktiverRahmen._style = LineStyle.Continuous;
                    aktiverRahmen._weight = BorderWeight.Thick;
                    break;
                case (4):
                    aktiverRahmen._style = LineStyle.Double;
                    aktiverRahmen._weight = BorderWeight.Thick;
                    break;
            }
            aktiverRahmen._changed = true;
            rahmenFarbe.BackColor = aktiverRahmen._color;
        }

        /// <summary>
        /// Opens the colour selector with the current button colour. On a true result, the button
        /// and the selected border entry take the new colour and the entry is flagged as changed.
        /// </summary>
        private void rahmenFarbe_Click(object sender, EventArgs e)
        {
            Rahmen aktiverRahmen = rahmen.SelectedItem as Rahmen;

            Color color = rahmenFarbe.BackColor;

            if (ColorSelector.ShowDialog(this, ref color))
            {
                rahmenFarbe.BackColor = color;

                aktiverRahmen._color = color;

                aktiverRahmen._changed = true;
            }
        }
        /// <summary>
        /// The button's BackColor is the only place the chosen fill colour is kept until OK.
        /// </summary>
        private void hintergrundfarbe_Click(object sender, EventArgs e)
        {
            Color color = hintergrundfarbe.BackColor;

            if (ColorSelector.ShowDialog(this, ref color))
            {
                hintergrundfarbe.BackColor = color;
            }
        }

        /// <summary>
        /// The pattern colour is likewise kept only in this button's BackColor.
        /// </summary>
        private void musterfarbe_Click(object sender, EventArgs e)
        {
            Color color = musterfarbe.BackColor;

            if (ColorSelector.ShowDialog(this, ref color))
            {
                musterfarbe.BackColor = color;
            }
        }
        /// <summary>
        /// The font colour is likewise kept only in this button's BackColor until buttonOK_Click
        /// reads it.
        /// </summary>
        private void schriftFarbe_Click(object sender, EventArgs e)
        {
            Color color = schriftfarbe.BackColor;

            if (ColorSelector.ShowDialog(this, ref color))
            {
                schriftfarbe.BackColor = color;
            }
        }

        /// <summary>
        /// buttonOK carries DialogResult.OK, so the form closes after this handler unless
        /// DialogResult is set back to None. Both catch blocks do that, which leaves the dialog
        /// open.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            // Writes happen under the view lock, which finally releases even after a caught error.
            // Settings are written one after another, so an error leaves the earlier ones applied.
            workbookView.GetLock();
            try
            {
                // The number format is written only when a category is selected.
                if (kategorie.SelectedIndex != -1)
                {
                    // The format starts from the integer digit "0". The code uses '.' to group
                    // thousands and ',' before decimals, as NumberFormatDec expects.
                    numberFormat = "0";
                    int kategorieIndex = kategorie.SelectedIndex;
                    switch (kategorieIndex)
                    {
                        case (0):
                            numberFormat = String.Empty;
                            break;
                        case (1):
                            // Example with separator on, 2 decimals, red negatives with sign and
                            // symbol " €": "0" becomes "#.##0", then "#.##0,00". teil becomes
                            // ";[Red]-#.##0,00", and the result is "#.##0,00 €;[Red]-#.##0,00 €".
                            if (trennzeichen.Checked)
                            {
                                numberFormat = numberFormat.Insert(0, "#.##");
                            }
                            for (int i = 1; i <= dezimalstellen.Value; i++)
                            {
                                if (i == 1)
                                {
                                    numberFormat += ",0";
                                }
                                else
                                {
                                    numberFormat += "0";
                                }
                            }
                            // teil is taken before the symbol is appended, so each section gets
                            // the symbol once. teil stays empty unless a negative option is
                            // checked, which gives a single-section format.
                            String teil = String.Empty;
                            if (negativ_rot.Checked)
                            {
                                if (negativ_ohne_vorzeichen.Checked)
                                {
                                    teil = ";[Red]" + numberFormat;
                                }
                                else
                                {
                                    teil = ";[Red]-" + numberFormat;
                                }
                            }
                            else if (negativ_ohne_vorzeichen.Checked)
                            {
                                teil = ";" + numberFormat;
                            }
                            numberFormat += symbol.Text;
                            if (!String.IsNullOrEmpty(teil))
                            {
                                numberFormat += teil + symbol.Text;
                            }
                            break;
                        case (2):
                            // kategorie_SelectedIndexChanged filled typ for this category, so
                            // Items[0] exists when nothing is selected.
                            if (typ.SelectedItem != null)
                            {
                                numberFormat = typ.SelectedItem.ToString();
                            }
                            else
                            {
                                numberFormat = typ.Items[0].ToString();
                            }
                            break;
                        case (3):
                            if (typ.SelectedItem != null)
                            {
                                numberFormat = typ.SelectedItem.ToString();
                            }
                            else
                            {
                                numberFormat = typ.Items[0].ToString();
                            }
                            break;
                        case (4):
                            // Percent: 1 decimal gives "0,0%" and 0 decimals give "0%"; no
                            // separator or symbol is added.
                            for (int i = 1; i <= dezimalstellen.Value; i++)
                            {
                                if (i == 1)
                                {
                                    numberFormat += ",0";
                                }
                                else
                                {
                                    numberFormat += "0";
                                }
                            }
                            numberFormat += "%";
                            break;
                    }
                    workbookView.RangeSelection.NumberFormat = numberFormat;
                }

                // The combo indexes are cast back to the enums using the same ordering that OnLoad
                // relied on.
                workbookView.RangeSelection.HorizontalAlignment = (HAlign)ausrichtung_horizontal.SelectedIndex;
                workbookView.RangeSelection.VerticalAlignment = (VAlign)ausrichtung_vertikal.SelectedIndex;
                workbookView.RangeSelection.WrapText = zeilenumbruch.Checked;
                workbookView.RangeSelection.MergeCells = zellen_verbinden.Checked;

                // With no font selected the name is left unchanged. A schriftschnnitt index of -1
                // matches no case below and leaves bold and italic as they are.
                if (schriftart.SelectedItem != null)
                {
                    workbookView.RangeSelection.Font.Name = schriftart.SelectedItem.ToString();
                }

                int wert = schriftschnnitt.SelectedIndex;
                switch (wert)
                {
                    case (0):
                        workbookView.RangeSelection.Font.Italic = false;
                        workbookView.RangeSelection.Font.Bold = false;
                        break;
                    case (1):
                        workbookView.RangeSelection.Font.Italic = true;
                        workbookView.RangeSelection.Font.Bold = false;
                        break;
                    case (2):
                        workbookView.RangeSelection.Font.Italic = false;
                        workbookView.RangeSelection.Font.Bold = true;
                        break;
                    case (3):
                        workbookView.RangeSelection.Font.Italic = true;
                        workbookView.RangeSelection.Font.Bold = true;
                        break;
                }

                workbookView.RangeSelection.Font.Size = (double)schriftgrad.Value;
                workbookView.RangeSelection.Font.Color = SpreadsheetGear.Drawing.Color.GetSpreadsheetGearColor(schriftfarbe.BackColor);
                workbookView.RangeSelection.Font.Strikethrough = durchgestrichen.Checked;
                if (unterstrichen.Checked)
                {
                    workbookView.RangeSelection.Font.Underline = UnderlineStyle.Single;
                }
                else
                {
                    workbookView.RangeSelection.Font.Underline = UnderlineStyle.None;
                }

                // The last list item is the Außen entry. When it was changed, it is applied to the
                // whole Borders set and no single-edge edits are written.
                Rahmen rahmenAussen = rahmen.Items[rahmen.Items.Count - 1] as Rahmen;
                if (rahmenAussen._changed)
                {
                    if (rahmenAussen._style == LineStyle.None)
                    {
                        workbookView.RangeSelection.Borders.LineStyle = LineStyle.None;
                    }
                    else
                    {
                        workbookView.RangeSelection.Borders.LineStyle = rahmenAussen._style;
                        workbookView.RangeSelection.Borders.Weight = rahmenAussen._weight;
                        workbookView.RangeSelection.Borders.Color = SpreadsheetGear.Drawing.Color.GetSpreadsheetGearColor(rahmenAussen._color);
                    }
                }
                else
                {
                    // Otherwise each changed entry is written to Borders[(BordersIndex)(i + 2)],
                    // the index OnLoad read it from. The Außen entry is unchanged on this path and
                    // is skipped. A None style writes only the line style; other styles also write
                    // weight and colour.
                    for (int i = 0; i < rahmen.Items.Count; i++)
                    {
                        if (alleRahmen[i]._changed)
                        {
                            if (alleRahmen[i]._style == LineStyle.None)
                            {
                                workbookView.RangeSelection.Borders[(BordersIndex)(i + 2)].LineStyle = LineStyle.None;
                            }
                            else
                            {
                                workbookView.RangeSelection.Borders[(BordersIndex)(i + 2)].LineStyle = alleRahmen[i]._style;
                                workbookView.RangeSelection.Borders[(BordersIndex)(i + 2)].Weight = alleRahmen[i]._weight;
                                workbookView.RangeSelection.Borders[(BordersIndex)(i + 2)].Color = SpreadsheetGear.Drawing.Color.GetSpreadsheetGearColor(alleRahmen[i]._color);
                            }
                        }
                    }
                }

                // Fill colour, pattern colour and pattern are written every time, whether or not
                // they were edited.
                workbookView.RangeSelection.Interior.Color = SpreadsheetGear.Drawing.Color.GetSpreadsheetGearColor(hintergrundfarbe.BackColor);
                workbookView.RangeSelection.Interior.PatternColor = SpreadsheetGear.Drawing.Color.GetSpreadsheetGearColor(musterfarbe.BackColor);
                workbookView.RangeSelection.Interior.Pattern = (Pattern)musterformat.SelectedIndex;
            }
            catch (ArgumentException)
            {
                // Every ArgumentException from the try block ends up here and is reported as an
                // unsupported currency symbol; the symbol text is then cleared.
                MessageBox.Show(this, "Währungssymbol wird nicht unterstützt.", "Einstellungen speichern", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                this.DialogResult = DialogResult.None;
                symbol.Text = String.Empty;

            }
            catch (Exception ex)
            {
                // Any other error keeps the dialog open and is passed to the shared exception
                // handler.
                this.DialogResult = DialogResult.None;
                Vallalia.Common.ExceptionHandler.Show(this, ex);
            }
            finally
            {
                workbookView.ReleaseLock();
            }
        }

        /// <summary>
        /// Disposes the designer component container when disposing; the base form disposes the
        /// child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the tabs and controls. Elsewhere the code relies on the item order of kategorie,
        /// linie_art, schriftschnnitt and musterformat by index. dezimalstellen is limited to 0–10
        /// and starts at 2, and schriftgrad has a minimum of 1. OK and Abbrechen carry DialogResult
        /// values, and Abbrechen is the CancelButton.
        /// </summary>
        private void InitializeComponent()
        {
            this.einstellungen = new TabControl();
            this.tabPage4 = new TabPage();
            this.groupBoxEinstellungen = new GroupBox();
            this.negativ_ohne_vorzeichen = new CheckBox();
            this.negativ_rot = new CheckBox();
            this.typ = new ListBox();
            this.label10 = new Label();
            this.symbol = new TextBox();
            this.label9 = new Label();
            this.trennzeichen = new CheckBox();
            this.dezimalstellen = new NumericUpDown();
            this.label8 = new Label();
            this.groupBox6 = new GroupBox();
            this.kategorie = new ListBox();
            this.tabPage1 = new TabPage();
            this.groupBox2 = new GroupBox();
            this.zellen_verbinden = new CheckBox();
            this.zeilenumbruch = new CheckBox();
            this.groupBox1 = new GroupBox();
            this.ausrichtung_vertikal = new ComboBox();
            this.label2 = new Label();
            this.ausrichtung_horizontal = new ComboBox();
            this.label1 = new Label();
            this.tabPage5 = new TabPage();
            this.groupBox8 = new GroupBox();
            this.schriftgrad = new NumericUpDown();
            this.unterstrichen = new CheckBox();
            this.durchgestrichen = new CheckBox();
            this.label15 = new Label();
            this.schriftfarbe = new Button();
            this.label13 = new Label();
            this.schriftschnnitt = new ListBox();
            this.label12 = new Label();
            this.groupBox9 = new GroupBox();
            this.schriftart = new ListBox();
            this.tabPage2 = new TabPage();
            this.groupBoxRahmenLinie = new GroupBox();
            this.label4 = new Label();
            this.rahmenFarbe = new Button();
            this.linie_art = new ComboBox();
            this.label3 = new Label();
            this.groupBox3 = new GroupBox();
            this.rahmen = new ListBox();
            this.tabPage3 = new TabPage();
            this.groupBox5 = new GroupBox();
            this.label7 = new Label();
            this.musterformat = new ComboBox();
            this.label6 = new Label();
            this.label5 = new Label();
            this.hintergrundfarbe = new Button();
            this.musterfarbe = new Button();
            this.buttonAbbrechen = new Button();
            this.buttonOK = new Button();
            this.einstellungen.SuspendLayout();
            this.tabPage4.SuspendLayout();
            this.groupBoxEinstellungen.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dezimalstellen)).BeginInit();
            this.groupBox6.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.tabPage5.SuspendLayout();
            this.groupBox8.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.schriftgrad)).BeginInit();
            this.groupBox9.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.groupBoxRahmenLinie.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.tabPage3.SuspendLayout();
            this.groupBox5.SuspendLayout();
            this.SuspendLayout();
            // 
            // einstellungen
            // 
            this.einstellungen.AccessibleName = "";
            this.einstellungen.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.einstellungen.Controls.Add(this.tabPage4);
            this.einstellungen.Controls.Add(this.tabPage1);
            this.einstellungen.Controls.Add(this.tabPage5);
            this.einstellungen.Controls.Add(this.tabPage2);
            this.einstellungen.Controls.Add(this.tabPage3);
            this.einstellungen.Location = new Point(9, 9);
            this.einstellungen.Margin = new Padding(0);
            this.einstellungen.Name = "einstellungen";
            this.einstellungen.SelectedIndex = 0;
            this.einstellungen.Size = new Size(416, 335);
            this.einstellungen.TabIndex = 0;
            // 
            // tabPage4
            // 
            this.tabPage4.Controls.Add(this.groupBoxEinstellungen);
            this.tabPage4.Controls.Add(this.groupBox6);
            this.tabPage4.Location = new Point(4, 22);
            this.tabPage4.Name = "tabPage4";
            this.tabPage4.Padding = new Padding(3);
            this.tabPage4.Size = new Size(408, 309);
            this.tabPage4.TabIndex = 3;
            this.tabPage4.Text = "Zahlen";
            this.tabPage4.UseVisualStyleBackColor = true;
            // 
            // groupBoxEinstellungen
            // 
            this.groupBoxEinstellungen.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.groupBoxEinstellungen.Controls.Add(this.negativ_ohne_vorzeichen);
            this.groupBoxEinstellungen.Controls.Add(this.negativ_rot);
            this.groupBoxEinstellungen.Controls.Add(this.typ);
            this.groupBoxEinstellungen.Controls.Add(this.label10);
            this.groupBoxEinstellungen.Controls.Add(this.symbol);
            this.groupBoxEinstellungen.Controls.Add(this.label9);
            this.groupBoxEinstellungen.Controls.Add(this.trennzeichen);
            this.groupBoxEinstellungen.Controls.Add(this.dezimalstellen);
            this.groupBoxEinstellungen.Controls.Add(this.label8);
            this.groupBoxEinstellungen.Location = new Point(181, 6);
            this.groupBoxEinstellungen.Name = "groupBoxEinstellungen";
            this.groupBoxEinstellungen.Size = new Size(221, 297);
            this.groupBoxEinstellungen.TabIndex = 1;
            this.groupBoxEinstellungen.TabStop = false;
            this.groupBoxEinstellungen.Text = "Einstellungen";
            // 
            // negativ_ohne_vorzeichen
            // 
            this.negativ_ohne_vorzeichen.AutoSize = true;
            this.negativ_ohne_vorzeichen.Location = new Point(6, 91);
            this.negativ_ohne_vorzeichen.Name = "negativ_ohne_vorzeichen";
            this.negativ_ohne_vorzeichen.Size = new Size(188, 17);
            this.negativ_ohne_vorzeichen.TabIndex = 4;
            this.negativ_ohne_vorzeichen.Text = "Negative Zahlen ohne Vorzeichen";
            this.negativ_ohne_vorzeichen.UseVisualStyleBackColor = true;
            // 
            // negativ_rot
            // 
            this.negativ_rot.AutoSize = true;
            this.negativ_rot.Location = new Point(6, 68);
            this.negativ_rot.Name = "negativ_rot";
            this.negativ_rot.Size = new Size(120, 17);
            this.negativ_rot.TabIndex = 3;
            this.negativ_rot.Text = "Negative Zahlen rot";
            this.negativ_rot.UseVisualStyleBackColor = true;
            // 
            // typ
            // 
            this.typ.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.typ.FormattingEnabled = true;
            this.typ.IntegralHeight = false;
            this.typ.Location = new Point(6, 162);
            this.typ.Name = "typ";
            this.typ.Size = new Size(209, 129);
            this.typ.TabIndex = 8;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new Point(3, 146);
            this.label10.Name = "label10";
            this.label10.Size = new Size(28, 13);
            this.label10.TabIndex = 7;
            this.label10.Text = "Typ;";
            // 
            // symbol
            // 
            this.symbol.Location = new Point(170, 114);
            this.symbol.Name = "symbol";
            this.symbol.Size = new Size(45, 20);
            this.symbol.TabIndex = 6;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new Point(3, 117);
            this.label9.Name = "label9";
            this.label9.Size = new Size(91, 13);
            this.label9.TabIndex = 5;
            this.label9.Text = "Währungssymbol:";
            // 
            // trennzeichen
            // 
            this.trennzeichen.AutoSize = true;
            this.trennzeichen.Location = new Point(6, 45);
            this.trennzeichen.Name = "trennzeichen";
            this.trennzeichen.Size = new Size(183, 17);
            this.trennzeichen.TabIndex = 2;
            this.trennzeichen.Text = "1000er-Trennzeichen verwenden";
            this.trennzeichen.UseVisualStyleBackColor = true;
            // 
            // dezimalstellen
            // 
            this.dezimalstellen.Location = new Point(170, 19);
            this.dezimalstellen.Maximum = new decimal(10);
            this.dezimalstellen.Name = "dezimalstellen";
            this.dezimalstellen.Size = new Size(45, 20);
            this.dezimalstellen.TabIndex = 1;
            this.dezimalstellen.Value = new decimal(2);
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new Point(3, 21);
            this.label8.Name = "label8";
            this.label8.Size = new Size(77, 13);
            this.label8.TabIndex = 0;
            this.label8.Text = "Dezimalstellen:";
            // 
            // groupBox6
            // 
            this.groupBox6.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            this.groupBox6.Controls.Add(this.kategorie);
            this.groupBox6.Location = new Point(6, 6);
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.Size = new Size(169, 297);
            this.groupBox6.TabIndex = 0;
            this.groupBox6.TabStop = false;
            this.groupBox6.Text = "Kategorie";
            // 
            // kategorie
            // 
            this.kategorie.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            this.kategorie.FormattingEnabled = true;
            this.kategorie.IntegralHeight = false;
            this.kategorie.Items.AddRange(new object[] {
            "Standard",
            "Währung",
            "Datum",
            "Uhrzeit",
            "Prozent"});
            this.kategorie.Location = new Point(6, 19);
            this.kategorie.Name = "kategorie";
            this.kategorie.Size = new Size(157, 272);
            this.kategorie.TabIndex = 0;
            this.kategorie.SelectedIndexChanged += new EventHandler(this.kategorie_SelectedIndexChanged);
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.groupBox2);
            this.tabPage1.Controls.Add(this.groupBox1);
            this.tabPage1.Location = new Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new Padding(3);
            this.tabPage1.Size = new Size(408, 309);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Ausrichtung";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // groupBox2
            // 
            this.groupBox2.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.groupBox2.Controls.Add(this.zellen_verbinden);
            this.groupBox2.Controls.Add(this.zeilenumbruch);
            this.groupBox2.Location = new Point(6, 113);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new Size(396, 42);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Textsteuerung";
            // 
            // zellen_verbinden
            // 
            this.zellen_verbinden.AutoSize = true;
            this.zellen_verbinden.Location = new Point(108, 19);
            this.zellen_verbinden.Name = "zellen_verbinden";
            this.zellen_verbinden.Size = new Size(105, 17);
            this.zellen_verbinden.TabIndex = 1;
            this.zellen_verbinden.Text = "Zellen verbinden";
            this.zellen_verbinden.UseVisualStyleBackColor = true;
            // 
            // zeilenumbruch
            // 
            this.zeilenumbruch.AutoSize = true;
            this.zeilenumbruch.Location = new Point(6, 19);
            this.zeilenumbruch.Name = "zeilenumbruch";
            this.zeilenumbruch.Size = new Size(96, 17);
            this.zeilenumbruch.TabIndex = 0;
            this.zeilenumbruch.Text = "Zeilenumbruch";
            this.zeilenumbruch.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.groupBox1.Controls.Add(this.ausrichtung_vertikal);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.ausrichtung_horizontal);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Location = new Point(6, 6);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(396, 101);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Textausrichtung";
            // 
            // ausrichtung_vertikal
            // 
            this.ausrichtung_vertikal.DropDownStyle = ComboBoxStyle.DropDownList;
            this.ausrichtung_vertikal.FormattingEnabled = true;
            this.ausrichtung_vertikal.Items.AddRange(new object[] {
            "Oben",
            "Zentrieren",
            "Unten"});
            this.ausrichtung_vertikal.Location = new Point(6, 72);
            this.ausrichtung_vertikal.Name = "ausrichtung_vertikal";
            this.ausrichtung_vertikal.Size = new Size(150, 21);
            this.ausrichtung_vertikal.TabIndex = 3;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(3, 56);
            this.label2.Name = "label2";
            this.label2.Size = new Size(45, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Vertikal:";
            // 
            // ausrichtung_horizontal
            // 
            this.ausrichtung_horizontal.DropDownStyle = ComboBoxStyle.DropDownList;
            this.ausrichtung_horizontal.FormattingEnabled = true;
            this.ausrichtung_horizontal.Items.AddRange(new object[] {
            "Standard",
            "Links",
            "Zentriert",
            "Rechts"});
            this.ausrichtung_horizontal.Location = new Point(6, 32);
            this.ausrichtung_horizontal.Name = "ausrichtung_horizontal";
            this.ausrichtung_horizontal.Size = new Size(150, 21);
            this.ausrichtung_horizontal.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(3, 16);
            this.label1.Name = "label1";
            this.label1.Size = new Size(57, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Horizontal:";
            // 
            // tabPage5
            // 
            this.tabPage5.Controls.Add(this.groupBox8);
            this.tabPage5.Controls.Add(this.groupBox9);
            this.tabPage5.Location = new Point(4, 22);
            this.tabPage5.Name = "tabPage5";
            this.tabPage5.Padding = new Padding(3);
            this.tabPage5.Size = new Size(408, 309);
            this.tabPage5.TabIndex = 4;
            this.tabPage5.Text = "Schrift";
            this.tabPage5.UseVisualStyleBackColor = true;
            // 
            // groupBox8
            // 
            this.groupBox8.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.groupBox8.Controls.Add(this.schriftgrad);
            this.groupBox8.Controls.Add(this.unterstrichen);
            this.groupBox8.Controls.Add(this.durchgestrichen);
            this.groupBox8.Controls.Add(this.label15);
            this.groupBox8.Controls.Add(this.schriftfarbe);
            this.groupBox8.Controls.Add(this.label13);
            this.groupBox8.Controls.Add(this.schriftschnnitt);
            this.groupBox8.Controls.Add(this.label12);
            this.groupBox8.Location = new Point(212, 6);
            this.groupBox8.Name = "groupBox8";
            this.groupBox8.Size = new Size(190, 194);
            this.groupBox8.TabIndex = 1;
            this.groupBox8.TabStop = false;
            this.groupBox8.Text = "Einstellungen";
            // 
            // schriftgrad
            // 
            this.schriftgrad.Location = new Point(139, 95);
            this.schriftgrad.Minimum = new decimal(1);
            this.schriftgrad.Name = "schriftgrad";
            this.schriftgrad.Size = new Size(45, 20);
            this.schriftgrad.TabIndex = 3;
            this.schriftgrad.Value = new decimal(1);
            // 
            // unterstrichen
            // 
            this.unterstrichen.AutoSize = true;
            this.unterstrichen.Location = new Point(6, 150);
            this.unterstrichen.Name = "unterstrichen";
            this.unterstrichen.Size = new Size(89, 17);
            this.unterstrichen.TabIndex = 6;
            this.unterstrichen.Text = "Unterstrichen";
            this.unterstrichen.UseVisualStyleBackColor = true;
            // 
            // durchgestrichen
            // 
            this.durchgestrichen.AutoSize = true;
            this.durchgestrichen.Location = new Point(6, 173);
            this.durchgestrichen.Name = "durchgestrichen";
            this.durchgestrichen.Size = new Size(104, 17);
            this.durchgestrichen.TabIndex = 7;
            this.durchgestrichen.Text = "Durchgestrichen";
            this.durchgestrichen.UseVisualStyleBackColor = true;
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new Point(3, 126);
            this.label15.Name = "label15";
            this.label15.Size = new Size(37, 13);
            this.label15.TabIndex = 4;
            this.label15.Text = "Farbe:";
            // 
            // schriftfarbe
            // 
            this.schriftfarbe.FlatStyle = FlatStyle.System;
            this.schriftfarbe.Location = new Point(139, 121);
            this.schriftfarbe.Name = "schriftfarbe";
            this.schriftfarbe.Size = new Size(45, 23);
            this.schriftfarbe.TabIndex = 5;
            this.schriftfarbe.UseVisualStyleBackColor = true;
            this.schriftfarbe.Click += new EventHandler(this.schriftFarbe_Click);
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new Point(3, 97);
            this.label13.Name = "label13";
            this.label13.Size = new Size(61, 13);
            this.label13.TabIndex = 2;
            this.label13.Text = "Schriftgrad:";
            // 
            // schriftschnnitt
            // 
            this.schriftschnnitt.FormattingEnabled = true;
            this.schriftschnnitt.Items.AddRange(new object[] {
            "Standard",
            "Kursiv",
            "Fett",
            "Fett Kursiv"});
            this.schriftschnnitt.Location = new Point(6, 32);
            this.schriftschnnitt.Name = "schriftschnnitt";
            this.schriftschnnitt.Size = new Size(178, 56);
            this.schriftschnnitt.TabIndex = 1;
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new Point(3, 16);
            this.label12.Name = "label12";
            this.label12.Size = new Size(71, 13);
            this.label12.TabIndex = 0;
            this.label12.Text = "Schriftschnitt:";
            // 
            // groupBox9
            // 
            this.groupBox9.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.groupBox9.Controls.Add(this.schriftart);
            this.groupBox9.Location = new Point(6, 6);
            this.groupBox9.Name = "groupBox9";
            this.groupBox9.Size = new Size(200, 297);
            this.groupBox9.TabIndex = 0;
            this.groupBox9.TabStop = false;
            this.groupBox9.Text = "Schriftart";
            // 
            // schriftart
            // 
            this.schriftart.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.schriftart.FormattingEnabled = true;
            this.schriftart.IntegralHeight = false;
            this.schriftart.Location = new Point(6, 19);
            this.schriftart.Name = "schriftart";
            this.schriftart.Size = new Size(188, 272);
            this.schriftart.TabIndex = 0;
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.groupBoxRahmenLinie);
            this.tabPage2.Controls.Add(this.groupBox3);
            this.tabPage2.Location = new Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new Padding(3);
            this.tabPage2.Size = new Size(408, 309);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "Rahmen";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // groupBoxRahmenLinie
            // 
            this.groupBoxRahmenLinie.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.groupBoxRahmenLinie.Controls.Add(this.label4);
            this.groupBoxRahmenLinie.Controls.Add(this.rahmenFarbe);
            this.groupBoxRahmenLinie.Controls.Add(this.linie_art);
            this.groupBoxRahmenLinie.Controls.Add(this.label3);
            this.groupBoxRahmenLinie.Location = new Point(6, 134);
            this.groupBoxRahmenLinie.Name = "groupBoxRahmenLinie";
            this.groupBoxRahmenLinie.Size = new Size(396, 88);
            this.groupBoxRahmenLinie.TabIndex = 1;
            this.groupBoxRahmenLinie.TabStop = false;
            this.groupBoxRahmenLinie.Text = "Linien";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new Point(3, 64);
            this.label4.Name = "label4";
            this.label4.Size = new Size(37, 13);
            this.label4.TabIndex = 2;
            this.label4.Text = "Farbe:";
            // 
            // rahmenFarbe
            // 
            this.rahmenFarbe.BackColor = Color.Transparent;
            this.rahmenFarbe.Location = new Point(111, 59);
            this.rahmenFarbe.Name = "rahmenFarbe";
            this.rahmenFarbe.Size = new Size(45, 23);
            this.rahmenFarbe.TabIndex = 3;
            this.rahmenFarbe.UseVisualStyleBackColor = false;
            this.rahmenFarbe.Click += new EventHandler(this.rahmenFarbe_Click);
            // 
            // linie_art
            // 
            this.linie_art.DropDownStyle = ComboBoxStyle.DropDownList;
            this.linie_art.FormattingEnabled = true;
            this.linie_art.Items.AddRange(new object[] {
            "Keine",
            "Dünn",
            "Mittel",
            "Dick",
            "Doppel"});
            this.linie_art.Location = new Point(6, 32);
            this.linie_art.Name = "linie_art";
            this.linie_art.Size = new Size(150, 21);
            this.linie_art.TabIndex = 1;
            this.linie_art.SelectedIndexChanged += new EventHandler(this.linie_art_SelectedIndexChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new Point(3, 16);
            this.label3.Name = "label3";
            this.label3.Size = new Size(23, 13);
            this.label3.TabIndex = 0;
            this.label3.Text = "Art:";
            // 
            // groupBox3
            // 
            this.groupBox3.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.groupBox3.Controls.Add(this.rahmen);
            this.groupBox3.Location = new Point(6, 6);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new Size(396, 122);
            this.groupBox3.TabIndex = 0;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Rahmen";
            // 
            // rahmen
            // 
            this.rahmen.FormattingEnabled = true;
            this.rahmen.IntegralHeight = false;
            this.rahmen.Location = new Point(6, 19);
            this.rahmen.Name = "rahmen";
            this.rahmen.Size = new Size(150, 97);
            this.rahmen.TabIndex = 0;
            this.rahmen.SelectedIndexChanged += new EventHandler(this.rahmen_SelectedIndexChanged);
            // 
            // tabPage3
            // 
            this.tabPage3.Controls.Add(this.groupBox5);
            this.tabPage3.Location = new Point(4, 22);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Padding = new Padding(3);
            this.tabPage3.Size = new Size(408, 309);
            this.tabPage3.TabIndex = 2;
            this.tabPage3.Text = "Ausfüllen";
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // groupBox5
            // 
            this.groupBox5.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.groupBox5.Controls.Add(this.label7);
            this.groupBox5.Controls.Add(this.musterformat);
            this.groupBox5.Controls.Add(this.label6);
            this.groupBox5.Controls.Add(this.label5);
            this.groupBox5.Controls.Add(this.hintergrundfarbe);
            this.groupBox5.Controls.Add(this.musterfarbe);
            this.groupBox5.Location = new Point(6, 6);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Size = new Size(396, 124);
            this.groupBox5.TabIndex = 0;
            this.groupBox5.TabStop = false;
            this.groupBox5.Text = "Hintergrund";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new Point(3, 80);
            this.label7.Name = "label7";
            this.label7.Size = new Size(71, 13);
            this.label7.TabIndex = 4;
            this.label7.Text = "Musterformat:";
            // 
            // musterformat
            // 
            this.musterformat.DropDownStyle = ComboBoxStyle.DropDownList;
            this.musterformat.FormattingEnabled = true;
            this.musterformat.Items.AddRange(new object[] {
            "Kein",
            "Voll",
            "50% Grau",
            "75% Grau",
            "25% Grau",
            "Horizontal Gestreift",
            "Vertikal Gestreift",
            "Umgekehrt diagonal Gestreift",
            "Diagonal Gestreift",
            "Diagonal Kariert",
            "Dick Diagonal Kariert",
            "Dünn Horizontal Gestreift",
            "Dünn Vertikal Gestreift",
            "Dünn Umgekehrt diagonal Gestreift",
            "Dünn Diagonal Gestreift",
            "Dünn Horizontal Kariert",
            "Dünn Diagonal Kariert",
            "16% Grau",
            "8% Grau"});
            this.musterformat.Location = new Point(6, 96);
            this.musterformat.Name = "musterformat";
            this.musterformat.Size = new Size(150, 21);
            this.musterformat.TabIndex = 5;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new Point(3, 53);
            this.label6.Name = "label6";
            this.label6.Size = new Size(66, 13);
            this.label6.TabIndex = 2;
            this.label6.Text = "Musterfarbe:";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new Point(3, 24);
            this.label5.Name = "label5";
            this.label5.Size = new Size(89, 13);
            this.label5.TabIndex = 0;
            this.label5.Text = "Hintergrundfarbe:";
            // 
            // hintergrundfarbe
            // 
            this.hintergrundfarbe.Location = new Point(111, 19);
            this.hintergrundfarbe.Name = "hintergrundfarbe";
            this.hintergrundfarbe.Size = new Size(45, 23);
            this.hintergrundfarbe.TabIndex = 1;
            this.hintergrundfarbe.UseVisualStyleBackColor = true;
            this.hintergrundfarbe.Click += new EventHandler(this.hintergrundfarbe_Click);
            // 
            // musterfarbe
            // 
            this.musterfarbe.Location = new Point(111, 48);
            this.musterfarbe.Name = "musterfarbe";
            this.musterfarbe.Size = new Size(45, 23);
            this.musterfarbe.TabIndex = 3;
            this.musterfarbe.UseVisualStyleBackColor = true;
            this.musterfarbe.Click += new EventHandler(this.musterfarbe_Click);
            // 
            // buttonAbbrechen
            // 
            this.buttonAbbrechen.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonAbbrechen.DialogResult = DialogResult.Cancel;
            this.buttonAbbrechen.Location = new Point(347, 347);
            this.buttonAbbrechen.Name = "buttonAbbrechen";
            this.buttonAbbrechen.Size = new Size(75, 23);
            this.buttonAbbrechen.TabIndex = 2;
            this.buttonAbbrechen.Text = "Abbrechen";
            this.buttonAbbrechen.UseVisualStyleBackColor = true;
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonOK.DialogResult = DialogResult.OK;
            this.buttonOK.Location = new Point(266, 347);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new Size(75, 23);
            this.buttonOK.TabIndex = 1;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new EventHandler(this.buttonOK_Click);
            // 
            // ZellenFormatieren
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.buttonAbbrechen;
            this.ClientSize = new Size(434, 382);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonAbbrechen);
            this.Controls.Add(this.einstellungen);
            this.MaximizeBox = false;
            this.MinimumSize = new Size(450, 420);
            this.Name = "ZellenFormatieren";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Zellen formatieren";
            this.einstellungen.ResumeLayout(false);
            this.tabPage4.ResumeLayout(false);
            this.groupBoxEinstellungen.ResumeLayout(false);
            this.groupBoxEinstellungen.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dezimalstellen)).EndInit();
            this.groupBox6.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.tabPage5.ResumeLayout(false);
            this.groupBox8.ResumeLayout(false);
            this.groupBox8.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.schriftgrad)).EndInit();
            this.groupBox9.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.groupBoxRahmenLinie.ResumeLayout(false);
            this.groupBoxRahmenLinie.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.tabPage3.ResumeLayout(false);
            this.groupBox5.ResumeLayout(false);
            this.groupBox5.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
