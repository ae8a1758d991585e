using System;
using System.Drawing;
using System.Windows.Forms;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Diese Forms zeigt die Erstellungsdetails von Buchungen an.
    /// </summary>
    public partial class BuchungdetailForm : Form
    {
        /// <summary>
        /// Private so it is reached only through ShowDialog, which rejects a null detail.
        /// </summary>
        private BuchungdetailForm(Buchungdetail detail)
        {
            InitializeComponent();
            this.Font = SystemFonts.MessageBoxFont;
            this.Icon = Images.PropertiesIcon;

            // Makes Escape close the dialog like the OK button.
            this.CancelButton = okBn;

            this.Text = "Erstellungsdetail zu Buchung " + detail.Nummer;
            this.erstelltVonFirmaTxt.Text = detail.ErstelltVonFirma;
            this.erstelltAmTxt.Text = detail.ErstelltAm.ToString();
            this.erstelltVonTxt.Text = detail.ErstelltVon;
            // DateTime.MinValue means the booking was never changed, so the box stays empty.
            this.geaendertAmTxt.Text = detail.GeaendertAm != DateTime.MinValue ? detail.GeaendertAm.ToString() : string.Empty;
            this.geaendertVonTxt.Text = detail.GeaendertVon;
            this.erstelltDurchTxt.Text = detail.ErstelltDurch;
        }

        private void okBn_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Zeigt die <see cref="BuchungdetailForm"/> als Dialog an.
        /// </summary>
        /// <param name="owner">die Forms welche den Dialog auslöste kann als Owner mitgegeben werden.</param>
        /// <param name="detail">die zu visualisierenden Buchungdetails.</param>
        public static void ShowDialog(IWin32Window owner, Buchungdetail detail)
        {
            if (detail == null)
            {
                throw new ArgumentNullException("detail");
            }

            // ShowDialog does not dispose the form on close, so the using block disposes it.
            using (BuchungdetailForm dialog = new BuchungdetailForm(detail))
            {
                dialog.ShowDialog(owner);
            }
        }
    }
}
