/*
 * Inserts page number fields into an InternalTextControl. The public entry ShowUserDialog requires
 * the input position to be in a header or footer. It adds a field there that starts at 1 in Arabic
 * numbers and lets the library's page number dialog edit it. The form itself can only be built
 * through its private constructor. It lists every NumberFormat with a sample in a combo box, and
 * on OK it builds a PageNumberField from the chosen format and numbering option and adds it to the
 * control's text fields.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using TXTextControl;

namespace Vallalia.Kanzlei.Text.Tx20.Dialogs
{
    internal partial class SeitenZahlen : Form
    {
        /// <summary>
        /// Obsolete with error set to true makes any call to this constructor fail to compile.
        /// </summary>
        [Obsolete("Erstmal ausgeschaltet, soll mal Testweise über eigenes TXT Dialog laufen", true)]
        private SeitenZahlen(InternalTextControl textControl)
        {
            InitializeComponent();

            Font = SystemFonts.MessageBoxFont;
            this.textControl = textControl;

            // Fills the combo box after InitializeComponent, once cmbFormat exists.
            InitializeCombobox();
        }

        private void InitializeCombobox()
        {
            var lst = new List<KeyValuePair<NumberFormat, string>>();

            // Get all formattings of NumberFormat
            foreach (var val in Enum.GetValues(typeof(NumberFormat)))
            {
                string sample;

                // Set an example of each numbering
                switch ((NumberFormat) val)
                {
                    case NumberFormat.ArabicNumbers:
                        sample = "1,2,3, ...";
                        break;
                    case NumberFormat.CapitalLetters:
                        sample = "A,B,C, ...";
                        break;
                    case NumberFormat.Letters:
                        sample = "a,b,c, ...";
                        break;
                    case NumberFormat.CapitalRomanNumbers:
                        sample = "I,II,III, ...";
                        break;
                    case NumberFormat.RomanNumbers:
                        sample = "i,ii,iii, ...";
                        break;
                    default:
                        // Formats without a listed sample still appear in the list, with an empty
                        // display text.
                        sample = "";
                        break;
                }

                var kp = new KeyValuePair<NumberFormat, string>((NumberFormat) val, sample);
                lst.Add(kp);
            }

            // Set combobox datasource
            cmbFormat.DataSource = lst;
            // The combo box shows the sample text, and SelectedValue returns the NumberFormat key;
            // Arabic numbers are preselected.
            cmbFormat.DisplayMember = "Value";
            cmbFormat.ValueMember = "Key";
            cmbFormat.SelectedValue = NumberFormat.ArabicNumbers;
        }

        private void CreateNummerierung()
        {
            var pagenum = new PageNumberField();

            pagenum.ShowActivated = true;
            pagenum.DoubledInputPosition = true;
            pagenum.NumberFormat = (NumberFormat) cmbFormat.SelectedValue;

            // Numbering choice: show the page count, take a start number between 1 and 5000 from
            // the spin box, or set StartNumber to 0 when the continue option is chosen.
            if (rbAnzahl.Checked)
                pagenum.ShowNumberOfPages = true;
            else if (rbBeginnen.Checked)
                pagenum.StartNumber = (int) nummeric.Value;
            else
                pagenum.StartNumber = 0;

            textControl.TextFields.Add(pagenum);
        }

        /// <summary>
        /// Zeigt den UserDialog von TXT an
        /// </summary>
        public static void ShowUserDialog(IWin32Window owner, InternalTextControl textcontrol)
        {
            // GetItem gives the text part that holds the input position; anything other than a
            // HeaderFooter ends with a message and no field is added.
            if (!(textcontrol.TextParts.GetItem() is HeaderFooter hf))
            {
                MessageBox.Show(owner, "Seitenzahlen können nur in Kopf- oder Fußzeilen eingefügt werden.", "Keine Kopf- oder Fußzeile aktiv.", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // Starts at 1 in Arabic numbers. The field is added to the header or footer first,
            // then the library's own page number dialog edits it; on cancel it is removed again.
            var seitennummerierung = new PageNumberField(1, NumberFormat.ArabicNumbers);

            // These are the same display settings that CreateNummerierung applies.
            seitennummerierung.ShowActivated = true;
            seitennummerierung.DoubledInputPosition = true;

            hf.PageNumberFields.Add(seitennummerierung);
            if (seitennummerierung.PageNumberDialog() == TXTextControl.Selection.DialogResult.Cancelled)
                hf.PageNumberFields.Remove(seitennummerierung);
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            errorProvider.Clear();

            // SelectedIndex is -1 only when nothing is selected; the error icon then sits to the
            // left of the combo box and the dialog stays open.
            if (cmbFormat.SelectedIndex == -1)
            {
                errorProvider.SetError(cmbFormat, "Bitte wählen Sie eine Formatierung.");
                return;
            }

            CreateNummerierung();
            // Closes the modal form after the field has been added.
            DialogResult = DialogResult.OK;
        }
    }
}
