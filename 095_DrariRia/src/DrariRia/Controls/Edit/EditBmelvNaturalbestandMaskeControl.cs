using System;
using System.Linq;
using System.Windows.Forms;
using Vallalia.Common.Controls;
using Vallalia.ComponentModel;
using Vallalia.Rechnungswesen;
using Vallalia.Stamm.Bestand;

namespace DrariRia.Controls.Edit
{
    /// <summary>
    /// Entry mask for the stock bookings (animals) of a BMELV code. Written from its caller
    /// <see cref="EditBmelvNaturalbestandControl"/>: new bookings go into the code's bookings, and they are saved
    /// with its Save (BmelvManager.Save).
    /// </summary>
    public class EditBmelvNaturalbestandMaskeControl : UserControl
    {
        private long _mandantId;
        private BmelvBestand _bestand;
        private Wirtschaftsjahr _wirtschaftsjahr;
        private BindingListView<KontoBestandTiere> _buchungen;

        private Label labelCode;
        private ToolStrip toolStrip;
        private ToolStripButton buttonNeu;
        private ToolStripButton buttonLoeschen;
        private ProfessionalFlexGrid gridBuchungen;
        private BindingSource bindingSourceBuchungen;

        public EditBmelvNaturalbestandMaskeControl()
        {
            this.InitializeComponent();
            this.BackColor = Vallalia.Common.VallaliaColorTable.StammBackColor;
        }

        /// <summary>Shows the bookings of the main group's code <paramref name="bestand"/>.</summary>
        public void Display(long mandantId, BmelvHauptgruppe hauptgruppe, BmelvBestand bestand, Wirtschaftsjahr wirtschaftsjahr)
        {
            _mandantId = mandantId;
            _bestand = bestand;
            _wirtschaftsjahr = wirtschaftsjahr;
            this.labelCode.Text = bestand == null ? string.Empty : string.Format("{0}: {1} {2}", hauptgruppe, bestand.UgCode, bestand.UgBezeichnung);
            this.RefreshBuchungen();
        }

        private void RefreshBuchungen()
        {
            _buchungen = _bestand == null ? new BindingListView<KontoBestandTiere>() : _bestand.GetBuchungenTiere();
            BmelvManager.RecalcTiereAnfangsbestand(_buchungen);
            this.bindingSourceBuchungen.DataSource = new BindingListView<KontoBestandTiere>(_buchungen.Where(b => !b.Geloescht).OrderBy(b => b.Buchungsdatum).ToList());
            this.buttonNeu.Enabled = _bestand != null;
            this.buttonLoeschen.Enabled = _bestand != null;
        }

        private void buttonNeu_Click(object sender, EventArgs e)
        {
            if (_bestand == null)
                return;
            // A new booking falls on the end of the business year (without a business year: today); one date per code.
            DateTime datum = _wirtschaftsjahr != null ? _wirtschaftsjahr.Endedatum.Date : DateTime.Today;
            if (BmelvManager.GetBuchungsdatumCoutAllrdyExists(datum, _bestand.Buchungen) > 0)
            {
                MessageBox.Show(this, string.Format("Zum {0:d} gibt es schon eine Buchung.", datum), "Bestandserfassung",
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            KontoBestandTiere buchung = new KontoBestandTiere();
            buchung.MandantId = _mandantId;
            buchung.Code = _bestand.UgCode;
            buchung.Buchungsdatum = datum;
            _bestand.Buchungen.Add(buchung);
            this.RefreshBuchungen();
        }

        private void buttonLoeschen_Click(object sender, EventArgs e)
        {
            KontoBestandTiere buchung = this.bindingSourceBuchungen.Current as KontoBestandTiere;
            if (buchung == null)
                return;
            if (buchung.IsNew)
                _bestand.Buchungen.Remove(buchung);
            else
                buchung.Geloescht = true;
            this.RefreshBuchungen();
        }

        private void gridBuchungen_AfterEdit(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
        {
            // A changed quantity shifts the opening stocks of the later bookings.
            BmelvManager.RecalcTiereAnfangsbestand(_buchungen);
            this.gridBuchungen.Invalidate();
        }

        private void InitializeComponent()
        {
            this.labelCode = new Label();
            this.toolStrip = new ToolStrip();
            this.buttonNeu = new ToolStripButton();
            this.buttonLoeschen = new ToolStripButton();
            this.gridBuchungen = new ProfessionalFlexGrid();
            this.bindingSourceBuchungen = new BindingSource();
            this.SuspendLayout();
            this.labelCode.Dock = DockStyle.Top;
            this.labelCode.Height = 22;
            this.labelCode.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.buttonNeu.Text = "Neue Buchung";
            this.buttonNeu.Click += new EventHandler(this.buttonNeu_Click);
            this.buttonLoeschen.Text = "Buchung löschen";
            this.buttonLoeschen.Click += new EventHandler(this.buttonLoeschen_Click);
            this.toolStrip.Items.AddRange(new ToolStripItem[] { this.buttonNeu, this.buttonLoeschen });
            this.toolStrip.Dock = DockStyle.Top;
            this.toolStrip.GripStyle = ToolStripGripStyle.Hidden;
            this.gridBuchungen.AutoGenerateColumns = false;
            this.gridBuchungen.ColumnInfo = "10,0,0,0,0,85,Columns:0{Name:\"Buchungsdatum\";Caption:\"Datum\";}\t1{Name:\"CalcAnfangsbestand\";Caption:\"Anfangsbestand\";AllowEditing:False;}\t"
                + "2{Name:\"Zukauf\";Caption:\"Zukauf\";}\t3{Name:\"Geburt\";Caption:\"Geburt\";}\t4{Name:\"VersetzungZugang\";Caption:\"Versetzung Zugang\";}\t"
                + "5{Name:\"VersetzungAbgang\";Caption:\"Versetzung Abgang\";}\t6{Name:\"Verkauf\";Caption:\"Verkauf\";}\t7{Name:\"Verluste\";Caption:\"Verluste\";}\t"
                + "8{Name:\"Naturalentnahme\";Caption:\"Naturalentnahme\";}\t9{Name:\"CalcEndbestand\";Caption:\"Endbestand\";AllowEditing:False;}\t";
            this.gridBuchungen.DataSource = this.bindingSourceBuchungen;
            this.gridBuchungen.Dock = DockStyle.Fill;
            this.gridBuchungen.Name = "gridBuchungen";
            this.gridBuchungen.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.gridBuchungen_AfterEdit);
            this.Controls.Add(this.gridBuchungen);
            this.Controls.Add(this.toolStrip);
            this.Controls.Add(this.labelCode);
            this.Name = "EditBmelvNaturalbestandMaskeControl";
            this.Size = new System.Drawing.Size(700, 507);
            this.ResumeLayout(false);
        }
    }
}
