/*
 * Modal dialog that collects the foreign-currency details of a booking: the document date, a
 * debtor or creditor as counter account, the country taken from that account, the foreign amount,
 * the conversion rate and the euro amount. The nested Fremdwaehrung object held in Selected is the
 * model; CreateBindings wires the text boxes to bindingSource, and OnShown makes Selected its data
 * source. Leave handlers reformat amounts and dates, resolve typed account numbers through
 * maskeManagement.Management and load the account's country on demand. ueberBn_Click validates and
 * closes with OK, and keineBn_Click clears the foreign-currency values but keeps the euro amount.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Vallalia.Common;
using Vallalia.Common.Controls;
using DrariRia;

namespace Vallalia.Rechnungswesen.Maske
{
  internal class FremdwaehrungForm : Form
  {
    #region Datentypen

    /// <summary>
    /// Binding model adding the document date, country and counter account to the base booking
    /// values.
    /// </summary>
    internal sealed class Fremdwaehrung : BuchungFremdwaehrung
    {
      private DateTime belegdatum;
      private Land fremdwaehrungLand;
      private Konto gKonto;

      public Fremdwaehrung() { }

      public Fremdwaehrung(decimal fremdwaehrungBetrag, decimal fremdwaehrungKurs, decimal betrag)
        : base(fremdwaehrungBetrag, fremdwaehrungKurs, betrag)
      { }

      public Fremdwaehrung(DateTime belegdatum, decimal fremdwaehrungBetrag, Land fremdwaehrungLand, decimal fremdwaehrungKurs, decimal betrag, Konto gKonto)
        : this(fremdwaehrungBetrag, fremdwaehrungKurs, betrag)
      {
        this.belegdatum = belegdatum;
        this.fremdwaehrungLand = fremdwaehrungLand;
        this.gKonto = gKonto;
      }

      [TypeConverter(typeof(ComponentModel.DateConverter))]
      public DateTime Belegdatum { get { return belegdatum; } set { if (belegdatum != value) { belegdatum = value; OnPropertyChanged("Belegdatum"); } } }
      public Land FremdwaehrungLand { get { return fremdwaehrungLand; } set { fremdwaehrungLand = value; OnPropertyChanged("FremdwaehrungLand"); } }
      /// <summary>
      /// Assigning an account also overwrites the country: a Personenkonto contributes its loaded
      /// CurrentDaten.Land, and any other account or null sets it to null. Callers therefore run
      /// CheckLoadLand first so the land is already present.
      /// </summary>
      public Konto GKonto { get { return gKonto; } set { gKonto = value; FremdwaehrungLand = (gKonto as Personenkonto)?.CurrentDaten.Land; OnPropertyChanged("GKonto"); } }
    }

    #endregion

    /// <summary>
    /// Supplies the fiscal year used for date checks, the account and country lookups, and the
    /// configured selection key.
    /// </summary>
    private BuchungMaskeBaseManagement maskeManagement;
    private Fremdwaehrung fremdwaehrung;

    private IContainer components;
    private ExtendedTextBoxControl fremdwaehrungBetragTxt;
    private Label fremdwaehrungBetragLb;
    private Label fremdwaehrungLandLb;
    private Label fremdwaehrungKursLb;
    private ExtendedTextBoxControl fremdwaehrungKursTxt;
    private Divider divider1;
    private Label betragLb;
    private ExtendedTextBoxControl betragTxt;
    private Button abbrBn;
    private Button ueberBn;
    private BindingSource bindingSource;
    private Label belegdatumLb;
    private ExtendedTextBoxControl belegdatumTxt;
    private Button keineBn;
    private CheckBox autoBerChk;
    private Button fremdwaehrungKursBn;
    private Button gKontoBn;
    private Label gKontoLb;
    private ExtendedTextBoxControl gKontoTxt;
    private ExtendedTextBoxControl fremdwaehrungLandTxt;
    private ExtendedTextBoxControl gKontoBezTxt;
    private Label gKontoBezLb;
    private ErrorProvider errorProvider;

    public FremdwaehrungForm(BuchungMaskeBaseManagement maskeManagement)
    {
      this.InitializeComponent();
      // CreateBindings uses controls that InitializeComponent creates, so it must run second.
      this.CreateBindings();
      this.Font = SystemFonts.MessageBoxFont;
      this.CancelButton = abbrBn;
      this.maskeManagement = maskeManagement;
      this.Selected = new Fremdwaehrung();
    }

    /// <summary>
    /// A null assignment is replaced by an empty instance, so the handlers can use Selected without
    /// null checks.
    /// </summary>
    public Fremdwaehrung Selected { get { return fremdwaehrung; } set { fremdwaehrung = value ?? new Fremdwaehrung(); } }

    protected override void OnShown(EventArgs e)
    {
      base.OnShown(e);

      // Setting Checked fires autoBerChk_CheckedChanged, which writes the same value back to the
      // model.
      this.autoBerChk.Checked = this.Selected.AutoBerechnung;
      this.CheckLoadLand(this.Selected.GKonto);
      // Copies the account's country when the model has none yet, for example for an account
      // assigned before its land was loaded.
      if (this.Selected.FremdwaehrungLand == null && this.Selected.GKonto != null)
      {
        if (this.Selected.GKonto is Personenkonto debitorKreditor && debitorKreditor.CurrentDaten.Land != null)
        {
          this.Selected.FremdwaehrungLand = debitorKreditor.CurrentDaten.Land;
        }
      }
      this.DisplayKonto();
      // The data source is set only after the model has been completed, so the bound boxes show
      // the final values.
      this.bindingSource.DataSource = this.Selected;

      // Focus goes to the first required field still empty, in the order date, account, foreign
      // amount, rate, and otherwise to the date.
      if (this.Selected.Belegdatum == DateTime.MinValue)
      {
        this.belegdatumTxt.Focus();
        this.belegdatumTxt.SelectAll();
      }
      else if (this.Selected.GKonto == null)
      {
        this.gKontoTxt.Focus();
        this.gKontoTxt.SelectAll();
      }
      else if (this.Selected.FremdwaehrungBetrag == decimal.Zero)
      {
        this.fremdwaehrungBetragTxt.Focus();
        this.fremdwaehrungBetragTxt.SelectAll();
      }
      else if (this.Selected.FremdwaehrungKurs == decimal.Zero)
      {
        this.fremdwaehrungKursTxt.Focus();
        this.fremdwaehrungKursTxt.SelectAll();
      }
      else
      {
        this.belegdatumTxt.Focus();
        this.belegdatumTxt.SelectAll();
      }
    }

    private void CreateBindings()
    {
      ((System.ComponentModel.ISupportInitialize)this.bindingSource).BeginInit();

      // With OnValidation the model is written when a box validates, which happens after its Leave
      // handler has reformatted the text. Only the date uses formatting, which goes through the
      // DateConverter on Belegdatum.
      _ = this.belegdatumTxt.DataBindings.Add("Text", this.bindingSource, "Belegdatum", true, DataSourceUpdateMode.OnValidation);
      _ = this.fremdwaehrungBetragTxt.DataBindings.Add("Text", this.bindingSource, "FremdwaehrungBetrag", false, DataSourceUpdateMode.OnValidation);
      _ = this.fremdwaehrungKursTxt.DataBindings.Add("Text", this.bindingSource, "FremdwaehrungKurs", false, DataSourceUpdateMode.OnValidation);
      _ = this.betragTxt.DataBindings.Add("Text", this.bindingSource, "Betrag", false, DataSourceUpdateMode.OnValidation);
      // The country box is read-only and refreshes on each PropertyChanged; a null country shows
      // as an empty string.
      _ = this.fremdwaehrungLandTxt.DataBindings.Add("Text", this.bindingSource, "FremdwaehrungLand", false, DataSourceUpdateMode.OnPropertyChanged, string.Empty);

      ((System.ComponentModel.ISupportInitialize)this.bindingSource).EndInit();
    }

    private void fremdwaehrungLandCb_SelectionChangeCommitted(object sender, EventArgs e)
    {
      // Moving focus away and back makes the sender leave and validate, which commits its value to
      // the binding.
      this.fremdwaehrungBetragTxt.Focus();
      ((Control)sender).Focus();
    }

    private void abbrBn_Click(object sender, EventArgs e)
    {
      this.Close();
    }

    private void ueberBn_Click(object sender, EventArgs e)
    {
      // Earlier error icons are removed first, so only the problems found in this run are marked.
      this.errorProvider.SetError(this.belegdatumTxt, string.Empty);
      this.errorProvider.SetError(this.gKontoTxt, string.Empty);
      this.errorProvider.SetError(this.fremdwaehrungBetragTxt, string.Empty);
      this.errorProvider.SetError(this.fremdwaehrungKursTxt, string.Empty);
      var msgs = new List<string>();

      // Datum überprüfen
      if (this.Selected.Belegdatum < this.maskeManagement.Wirtschaftsjahr.Beginndatum || this.Selected.Belegdatum > this.maskeManagement.Wirtschaftsjahr.Endedatum)
      {
        var msg = string.Format("Belegdatum passt nicht zum Wirtschaftsjahr ({0:dd.MM.yyyy} - {1:dd.MM.yyyy})", this.maskeManagement.Wirtschaftsjahr.Beginndatum, this.maskeManagement.Wirtschaftsjahr.Endedatum);
        msgs.Add(msg);
        this.errorProvider.SetError(this.belegdatumTxt, msg);
      }

      // G-Konto überprüfen
      if (!(this.Selected.GKonto is Personenkonto))
      {
        var msg = "Keinen Debitor/Kreditor als G-Konto ausgewählt";
        msgs.Add(msg);
        this.errorProvider.SetError(this.gKontoTxt, msg);
      }
      else if (this.Selected.FremdwaehrungLand == null)
      {
        var msg = "Bei dem ausgewähltem Personenkonto wurde kein Land in den Stammdaten hinterlegt";
        msgs.Add(msg);
        this.errorProvider.SetError(this.gKontoTxt, msg);
      }

      // Betrag überprüfen
      if (this.Selected.FremdwaehrungBetrag == decimal.Zero)
      {
        var msg = "Keinen Fremdwährungsbetrag angegeben";
        msgs.Add(msg);
        this.errorProvider.SetError(this.fremdwaehrungBetragTxt, msg);
      }

      // Kurs überprüfen
      if (this.Selected.FremdwaehrungKurs == decimal.Zero)
      {
        var msg = "Keinen Umrechnungskurs angegeben";
        msgs.Add(msg);
        this.errorProvider.SetError(this.fremdwaehrungKursTxt, msg);
      }
      else if (this.Selected.FremdwaehrungLand != null && string.Equals(this.Selected.FremdwaehrungLand.Waehrung, "EUR", StringComparison.OrdinalIgnoreCase) && this.Selected.FremdwaehrungKurs != decimal.One)
      {
        var msg = "Für ein Euro Land muss der Umrechnungskurs 1 sein";
        msgs.Add(msg);
        this.errorProvider.SetError(this.fremdwaehrungKursTxt, msg);
      }

      // Wechselkurs überprüfen, ob Ausgabebetrag (Euro) zu Eingabebetrag (Fremdwährung) passt
      if (msgs.Count == 0)
      {
        // The helper starts with the entered rate and euro amount; a mismatch can only be reported
        // if assigning FremdwaehrungBetrag below changes its Betrag. This message gets no error
        // icon.
        var targetFremdwaehrung = new Fremdwaehrung(decimal.Zero, this.Selected.FremdwaehrungKurs, this.Selected.Betrag);
        // Das Ausgabe-Euro-Betrag errechnen
        targetFremdwaehrung.FremdwaehrungBetrag = this.Selected.FremdwaehrungBetrag;
        // Ist der neue Euro-Betrag ungleich zum bereits zugewiesenen Betrag?
        if (targetFremdwaehrung.Betrag != this.Selected.Betrag)
        {
          msgs.Add(string.Format("Der eingegebene Euro Betrag {0:N2}\r\nweicht vom errechnetem ({1:N2}) ab.", this.Selected.Betrag, targetFremdwaehrung.Betrag));
        }
      }

      if (msgs.Count > 0)
      {
        var temp = string.Empty;
        foreach (var msg in msgs)
        {
          // Each message becomes its own line prefixed with "- ".
          temp = Vallalia.Common.Strings.AppendText(temp, Environment.NewLine) + "- " + msg;
        }
        _ = MessageBox.Show(this, "Bitte überprüfen Sie nochmal die Angaben:\r\n\r\n" + temp, "Angaben überprüfen", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
      }
      else
      {
        this.DialogResult = DialogResult.OK;
        this.Close();
      }
    }

    private void keineBn_Click(object sender, EventArgs e)
    {
      // The euro amount is saved before the reset and restored afterwards, so zeroing the foreign
      // values cannot change what leaves the dialog.
      var betrag = this.Selected.Betrag;
      // Detaching the binding first stops the boxes from showing or pushing back the values
      // cleared below.
      this.bindingSource.DataSource = typeof(Fremdwaehrung);
      this.Selected.FremdwaehrungKurs = decimal.Zero;
      this.Selected.FremdwaehrungBetrag = decimal.Zero;
      this.Selected.FremdwaehrungLand = null;
      this.Selected.Betrag = betrag;
      this.DialogResult = DialogResult.OK;
      this.Close();
    }

    private void txts_Enter(object sender, EventArgs e)
    {
      var txt = (TextBox)sender;

      // For editing, amounts become whole hundredths: with a comma as decimal separator, "12,50"
      // becomes "1250".
      if (txt == this.betragTxt || txt == this.fremdwaehrungBetragTxt)
      {
        if (decimal.TryParse(txt.Text, out var d)) { txt.Text = (d * 100M).ToString("0"); }
      }
      else if (txt == this.belegdatumTxt)
      {
        // Every accepted date format is rewritten to eight digits, day, month and four-digit year,
        // for editing.
        if (DateTime.TryParseExact(txt.Text, new[] { "ddMMyy", "ddMMyyyy", "dd.MM.yy", "dd.MM.yyyy" }, null, DateTimeStyles.None, out var date)) { txt.Text = date.ToString("ddMMyyyy"); }
      }
      txt.SelectAll();
    }

    private void txts_MouseDownFirst(object sender, EventArgs e)
    {
      ((TextBox)sender).SelectAll();
    }

    private void txts_Leave(object sender, EventArgs e)
    {
      var txt = (TextBox)sender;

      if (txt == this.betragTxt || txt == this.fremdwaehrungBetragTxt)
      {
        decimal d = default;
        // An empty text keeps d at zero and then shows as zero; text that fails to parse is left
        // unchanged.
        if (string.IsNullOrEmpty(txt.Text) || decimal.TryParse(txt.Text, out d))
        {
          // Digits without a comma are read as hundredths, so "1250" becomes 12,50, while "12,5"
          // keeps its value and becomes 12,50.
          if (!txt.Text.Contains(","))
          {
            txt.Text = (d / 100M).ToString("N2");
          }
          else
          {
            txt.Text = d.ToString("N2");
          }
        }
      }
      else if (txt == this.fremdwaehrungKursTxt)
      {
        // An empty rate is written as 0, so the binding gets a number and validation reports the
        // missing rate.
        if (string.IsNullOrEmpty(txt.Text)) { txt.Text = "0"; return; }
      }
      else if (txt == this.belegdatumTxt)
      {
        if (DateTime.TryParseExact(txt.Text, new[] { "ddMMyy", "ddMMyyyy", "dd.MM.yy", "dd.MM.yyyy" }, null, DateTimeStyles.None, out var date))
        {
          // Dates are parsed with the current culture and shown with dots; unparsable text stays
          // as typed.
          txt.Text = date.ToString("dd.MM.yyyy");
        }
      }
      else if (txt == this.gKontoTxt)
      {
        // An empty box or "0" removes the counter account.
        if (string.IsNullOrEmpty(this.gKontoTxt.Text) || this.gKontoTxt.Text == "0")
        {
          this.Selected.GKonto = null;
          this.DisplayKonto();
          return;
        }

        // If the text resolves to no account id, or the account cannot be loaded, the previous
        // account stays and DisplayKonto writes its number back into the box.
        var id = this.maskeManagement.Management.FindIdKonto(this.gKontoTxt.Text, false);
        if (id > 0)
        {
          if (this.maskeManagement.Management.CheckLoadKonten(new[] { id }, false).TryGetValue(id, out var konto))
          {
            // The land is loaded before the assignment because the GKonto setter reads it to set
            // the country.
            this.CheckLoadLand(konto);
            this.Selected.GKonto = konto;
          }
        }
        this.DisplayKonto();
      }
    }

    private void txts_KeyPress(object sender, KeyPressEventArgs e)
    {
      // Return acts like Tab and moves to the next control; marking it handled suppresses the
      // key's default behaviour.
      if (e.KeyChar == '\r') { this.ProcessTabKey(true); e.Handled = true; }
    }

    private void CheckLoadLand(Konto gk)
    {
      var personenkonto = gk as Personenkonto;

      if (personenkonto == null)
      {
        return;
      }

      // A country is loaded only when the account has a country id and no loaded Land yet.
      if (personenkonto.CurrentDaten.LandId != 0L && personenkonto.CurrentDaten.Land == null)
      {
        if (this.maskeManagement.Management.CheckLoadLaender(new[] { personenkonto.CurrentDaten.LandId }).TryGetValue(personenkonto.CurrentDaten.LandId, out var land))
        {
          // The Changed flag is saved and restored, so attaching the loaded country does not count
          // as an edit of the account's data.
          var changed = personenkonto.CurrentDaten.Changed;
          personenkonto.CurrentDaten.Land = land;
          personenkonto.CurrentDaten.Changed = changed;
        }
      }
    }

    /// <summary>
    /// The account boxes are not bound, so this method refreshes them after each account change.
    /// </summary>
    private void DisplayKonto()
    {
      if (this.Selected.GKonto == null)
      {
        this.gKontoTxt.Text = string.Empty;
        this.gKontoBezTxt.Text = string.Empty;
        return;
      }
      this.gKontoTxt.Text = this.maskeManagement.Management.GetDisplayKonto(this.Selected.GKonto.Id, false);
      this.gKontoBezTxt.Text = this.Selected.GKonto.BezeichnungFibu;
    }

    private void autoBerChk_CheckedChanged(object sender, EventArgs e)
    {
      this.Selected.AutoBerechnung = this.autoBerChk.Checked;
    }

    private void fremdwaehrungKursBn_Click(object sender, EventArgs e)
    {
      // A rate can only be picked for a known non-euro country, because the rate dialog takes its
      // currency code.
      if (this.Selected.FremdwaehrungLand == null)
      {
        _ = MessageBox.Show(this, "Bitte wählen Sie zuerst ein Land aus damit ihnen die passenden Umrechnungskurse angeboten werden können.", "Land auswählen", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        return;
      }
      if (string.Equals(this.Selected.FremdwaehrungLand.Waehrung, "EUR", StringComparison.OrdinalIgnoreCase))
      {
        _ = MessageBox.Show(this, "Für ein Euro Land kann kein Umrechnungskurs ausgewählt werden.", "Euro Land ausgewählt", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        return;
      }

      // The rate dialog receives the document date along with the currency; the rate is taken only
      // when it closes with OK.
      using (var frm = new FremdwaehrungKurseForm(this.maskeManagement.Management, this.Selected.FremdwaehrungLand.Waehrung, this.Selected.Belegdatum))
      {
        if (frm.ShowDialog(this) == DialogResult.OK)
        {
          this.Selected.FremdwaehrungKurs = frm.Selected;
          // After a picked rate, focus moves on to the next control.
          this.ProcessTabKey(true);
        }
      }
    }

    private void fremdwaehrungKursTxt_KeyDown(object sender, KeyEventArgs e)
    {
      // The configured selection key opens the rate dialog as if its button were clicked.
      if (e.KeyData == this.maskeManagement.Keys.Selection)
      {
        this.fremdwaehrungKursBn.Focus();
        this.fremdwaehrungKursBn.PerformClick();
      }
    }

    private void gKontoBn_Click(object sender, EventArgs e)
    {
      var personenkonto = this.Selected.GKonto as Personenkonto;
      // The current account is preselected only when it is a Personenkonto; otherwise 0 is passed.
      var selKontoId = personenkonto == null ? 0L : personenkonto.Id;
      var gruppeId = 0L;
      // The account dialog offers only debtors and creditors.
      if (this.maskeManagement.ShowDialogKonten(null, false, new[] { KontenTypen.Debitor, KontenTypen.Kreditor }, ref selKontoId, ref gruppeId))
      {
        // A returned id of 0, or one that cannot be loaded, clears the counter account.
        if (selKontoId == 0L || !this.maskeManagement.Management.CheckLoadKonten(new[] { selKontoId }, false).TryGetValue(selKontoId, out var temp))
        {
          this.Selected.GKonto = null;
        }
        else
        {
          this.CheckLoadLand(temp);
          this.Selected.GKonto = temp;
        }
        this.DisplayKonto();
        this.ProcessTabKey(true);
      }
    }

    private void gKontoTxt_KeyDown(object sender, KeyEventArgs e)
    {
      // The configured selection key opens the account dialog as if its button were clicked.
      if (e.KeyData == this.maskeManagement.Keys.Selection)
      {
        this.gKontoBn.Focus();
        this.gKontoBn.PerformClick();
      }
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        // Referenzen aufheben!
        this.maskeManagement = null;
        this.fremdwaehrung = null;
      }
      if (disposing && this.components != null) { this.components.Dispose(); }

      base.Dispose(disposing);
    }

    /// <summary>
    /// TabIndex sets the keyboard order from the date through account, amount and rate to the
    /// buttons. The country and description boxes are read-only and skipped by Tab, and the account
    /// box has no Enter handler, so its text is not reformatted on entry.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new Container();
      this.fremdwaehrungBetragTxt = new ExtendedTextBoxControl();
      this.fremdwaehrungBetragLb = new Label();
      this.fremdwaehrungLandLb = new Label();
      this.fremdwaehrungKursLb = new Label();
      this.fremdwaehrungKursTxt = new ExtendedTextBoxControl();
      this.divider1 = new Divider();
      this.betragLb = new Label();
      this.betragTxt = new ExtendedTextBoxControl();
      this.abbrBn = new Button();
      this.ueberBn = new Button();
      this.bindingSource = new BindingSource(this.components);
      this.belegdatumLb = new Label();
      this.belegdatumTxt = new ExtendedTextBoxControl();
      this.keineBn = new Button();
      this.autoBerChk = new CheckBox();
      this.fremdwaehrungKursBn = new Button();
      this.gKontoBn = new Button();
      this.gKontoLb = new Label();
      this.gKontoTxt = new ExtendedTextBoxControl();
      this.fremdwaehrungLandTxt = new ExtendedTextBoxControl();
      this.gKontoBezTxt = new ExtendedTextBoxControl();
      this.gKontoBezLb = new Label();
      this.errorProvider = new ErrorProvider(this.components);
      ((ISupportInitialize)this.bindingSource).BeginInit();
      ((ISupportInitialize)this.errorProvider).BeginInit();
      this.SuspendLayout();
      //
      // fremdwaehrungBetragTxt
      //
      this.fremdwaehrungBetragTxt.AutoCompleteMode = AutoCompleteMode.Suggest;
      this.errorProvider.SetIconAlignment(this.fremdwaehrungBetragTxt, ErrorIconAlignment.MiddleLeft);
      this.fremdwaehrungBetragTxt.InfoText = null;
      this.fremdwaehrungBetragTxt.Location = new Point(158, 139);
      this.fremdwaehrungBetragTxt.Name = "fremdwaehrungBetragTxt";
      this.fremdwaehrungBetragTxt.Size = new Size(199, 20);
      this.fremdwaehrungBetragTxt.TabIndex = 13;
      this.fremdwaehrungBetragTxt.MouseDownFirst += new EventHandler(this.txts_MouseDownFirst);
      this.fremdwaehrungBetragTxt.Enter += new EventHandler(this.txts_Enter);
      this.fremdwaehrungBetragTxt.KeyPress += new KeyPressEventHandler(this.txts_KeyPress);
      this.fremdwaehrungBetragTxt.Leave += new EventHandler(this.txts_Leave);
      //
      // fremdwaehrungBetragLb
      //
      this.fremdwaehrungBetragLb.AutoSize = true;
      this.fremdwaehrungBetragLb.Location = new Point(12, 142);
      this.fremdwaehrungBetragLb.Name = "fremdwaehrungBetragLb";
      this.fremdwaehrungBetragLb.Size = new Size(112, 13);
      this.fremdwaehrungBetragLb.TabIndex = 12;
      this.fremdwaehrungBetragLb.Text = "Fremdwährungsbetrag";
      //
      // fremdwaehrungLandLb
      //
      this.fremdwaehrungLandLb.AutoSize = true;
      this.fremdwaehrungLandLb.Location = new Point(12, 116);
      this.fremdwaehrungLandLb.Name = "fremdwaehrungLandLb";
      this.fremdwaehrungLandLb.Size = new Size(124, 13);
      this.fremdwaehrungLandLb.TabIndex = 8;
      this.fremdwaehrungLandLb.Text = "G-Konto Rechnungsland";
      //
      // fremdwaehrungKursLb
      //
      this.fremdwaehrungKursLb.AutoSize = true;
      this.fremdwaehrungKursLb.Location = new Point(12, 170);
      this.fremdwaehrungKursLb.Name = "fremdwaehrungKursLb";
      this.fremdwaehrungKursLb.Size = new Size(140, 13);
      this.fremdwaehrungKursLb.TabIndex = 14;
      this.fremdwaehrungKursLb.Text = "Umrechnungskurs zum Euro";
      //
      // fremdwaehrungKursTxt
      //
      this.errorProvider.SetIconAlignment(this.fremdwaehrungKursTxt, ErrorIconAlignment.MiddleLeft);
      this.fremdwaehrungKursTxt.InfoText = null;
      this.fremdwaehrungKursTxt.Location = new Point(158, 167);
      this.fremdwaehrungKursTxt.Name = "fremdwaehrungKursTxt";
      this.fremdwaehrungKursTxt.Size = new Size(163, 20);
      this.fremdwaehrungKursTxt.TabIndex = 15;
      this.fremdwaehrungKursTxt.MouseDownFirst += new EventHandler(this.txts_MouseDownFirst);
      this.fremdwaehrungKursTxt.Enter += new EventHandler(this.txts_Enter);
      this.fremdwaehrungKursTxt.KeyDown += new KeyEventHandler(this.fremdwaehrungKursTxt_KeyDown);
      this.fremdwaehrungKursTxt.KeyPress += new KeyPressEventHandler(this.txts_KeyPress);
      this.fremdwaehrungKursTxt.Leave += new EventHandler(this.txts_Leave);
      //
      // divider1
      //
      this.divider1.Location = new Point(12, 193);
      this.divider1.Name = "divider1";
      this.divider1.Size = new Size(345, 1);
      this.divider1.TabIndex = 0;
      //
      // betragLb
      //
      this.betragLb.AutoSize = true;
      this.betragLb.Location = new Point(12, 203);
      this.betragLb.Name = "betragLb";
      this.betragLb.Size = new Size(63, 13);
      this.betragLb.TabIndex = 18;
      this.betragLb.Text = "Euro Betrag";
      //
      // betragTxt
      //
      this.errorProvider.SetIconAlignment(this.betragTxt, ErrorIconAlignment.MiddleLeft);
      this.betragTxt.InfoText = null;
      this.betragTxt.Location = new Point(158, 200);
      this.betragTxt.Name = "betragTxt";
      this.betragTxt.Size = new Size(199, 20);
      this.betragTxt.TabIndex = 19;
      this.betragTxt.MouseDownFirst += new EventHandler(this.txts_MouseDownFirst);
      this.betragTxt.Enter += new EventHandler(this.txts_Enter);
      this.betragTxt.KeyPress += new KeyPressEventHandler(this.txts_KeyPress);
      this.betragTxt.Leave += new EventHandler(this.txts_Leave);
      //
      // abbrBn
      //
      this.abbrBn.Location = new Point(282, 232);
      this.abbrBn.Name = "abbrBn";
      this.abbrBn.Size = new Size(75, 23);
      this.abbrBn.TabIndex = 22;
      this.abbrBn.Text = "Abbrechen";
      this.abbrBn.UseVisualStyleBackColor = true;
      this.abbrBn.Click += new EventHandler(this.abbrBn_Click);
      //
      // ueberBn
      //
      this.ueberBn.Location = new Point(184, 232);
      this.ueberBn.Name = "ueberBn";
      this.ueberBn.Size = new Size(92, 23);
      this.ueberBn.TabIndex = 20;
      this.ueberBn.Text = "Übernehmen";
      this.ueberBn.UseVisualStyleBackColor = true;
      this.ueberBn.Click += new EventHandler(this.ueberBn_Click);
      //
      // bindingSource
      //
      this.bindingSource.DataSource = typeof(Fremdwaehrung);
      //
      // belegdatumLb
      //
      this.belegdatumLb.AutoSize = true;
      this.belegdatumLb.Location = new Point(12, 38);
      this.belegdatumLb.Name = "belegdatumLb";
      this.belegdatumLb.Size = new Size(63, 13);
      this.belegdatumLb.TabIndex = 1;
      this.belegdatumLb.Text = "Belegdatum";
      //
      // belegdatumTxt
      //
      this.errorProvider.SetIconAlignment(this.belegdatumTxt, ErrorIconAlignment.MiddleLeft);
      this.belegdatumTxt.InfoText = null;
      this.belegdatumTxt.Location = new Point(158, 35);
      this.belegdatumTxt.Name = "belegdatumTxt";
      this.belegdatumTxt.Size = new Size(199, 20);
      this.belegdatumTxt.TabIndex = 2;
      this.belegdatumTxt.MouseDownFirst += new EventHandler(this.txts_MouseDownFirst);
      this.belegdatumTxt.Enter += new EventHandler(this.txts_Enter);
      this.belegdatumTxt.KeyPress += new KeyPressEventHandler(this.txts_KeyPress);
      this.belegdatumTxt.Leave += new EventHandler(this.txts_Leave);
      //
      // keineBn
      //
      this.keineBn.Location = new Point(12, 232);
      this.keineBn.Name = "keineBn";
      this.keineBn.Size = new Size(92, 23);
      this.keineBn.TabIndex = 21;
      this.keineBn.Text = "Keine FW";
      this.keineBn.UseVisualStyleBackColor = true;
      this.keineBn.Click += new EventHandler(this.keineBn_Click);
      //
      // autoBerChk
      //
      this.autoBerChk.AutoSize = true;
      this.autoBerChk.Checked = true;
      this.autoBerChk.CheckState = CheckState.Checked;
      this.autoBerChk.Location = new Point(158, 12);
      this.autoBerChk.Name = "autoBerChk";
      this.autoBerChk.Size = new Size(185, 17);
      this.autoBerChk.TabIndex = 0;
      this.autoBerChk.Text = "automatische Betragsberechnung";
      this.autoBerChk.UseVisualStyleBackColor = true;
      this.autoBerChk.CheckedChanged += new EventHandler(this.autoBerChk_CheckedChanged);
      //
      // fremdwaehrungKursBn
      //
      this.fremdwaehrungKursBn.Location = new Point(327, 165);
      this.fremdwaehrungKursBn.Name = "fremdwaehrungKursBn";
      this.fremdwaehrungKursBn.Size = new Size(30, 23);
      this.fremdwaehrungKursBn.TabIndex = 16;
      this.fremdwaehrungKursBn.Text = "...";
      this.fremdwaehrungKursBn.UseVisualStyleBackColor = true;
      this.fremdwaehrungKursBn.Click += new EventHandler(this.fremdwaehrungKursBn_Click);
      //
      // gKontoBn
      //
      this.gKontoBn.Location = new Point(327, 59);
      this.gKontoBn.Name = "gKontoBn";
      this.gKontoBn.Size = new Size(30, 23);
      this.gKontoBn.TabIndex = 5;
      this.gKontoBn.Text = "...";
      this.gKontoBn.UseVisualStyleBackColor = true;
      this.gKontoBn.Click += new EventHandler(this.gKontoBn_Click);
      //
      // gKontoLb
      //
      this.gKontoLb.AutoSize = true;
      this.gKontoLb.Location = new Point(12, 64);
      this.gKontoLb.Name = "gKontoLb";
      this.gKontoLb.Size = new Size(46, 13);
      this.gKontoLb.TabIndex = 3;
      this.gKontoLb.Text = "G-Konto";
      //
      // gKontoTxt
      //
      this.errorProvider.SetIconAlignment(this.gKontoTxt, ErrorIconAlignment.MiddleLeft);
      this.gKontoTxt.InfoText = null;
      this.gKontoTxt.Location = new Point(158, 61);
      this.gKontoTxt.Name = "gKontoTxt";
      this.gKontoTxt.Size = new Size(163, 20);
      this.gKontoTxt.TabIndex = 4;
      this.gKontoTxt.KeyDown += new KeyEventHandler(this.gKontoTxt_KeyDown);
      this.gKontoTxt.KeyPress += new KeyPressEventHandler(this.txts_KeyPress);
      this.gKontoTxt.Leave += new EventHandler(this.txts_Leave);
      //
      // fremdwaehrungLandTxt
      //
      this.fremdwaehrungLandTxt.AutoCompleteMode = AutoCompleteMode.Suggest;
      this.errorProvider.SetIconAlignment(this.fremdwaehrungLandTxt, ErrorIconAlignment.MiddleLeft);
      this.fremdwaehrungLandTxt.InfoText = null;
      this.fremdwaehrungLandTxt.Location = new Point(158, 113);
      this.fremdwaehrungLandTxt.Name = "fremdwaehrungLandTxt";
      this.fremdwaehrungLandTxt.ReadOnly = true;
      this.fremdwaehrungLandTxt.Size = new Size(199, 20);
      this.fremdwaehrungLandTxt.TabIndex = 9;
      this.fremdwaehrungLandTxt.TabStop = false;
      this.fremdwaehrungLandTxt.KeyPress += new KeyPressEventHandler(this.txts_KeyPress);
      //
      // gKontoBezTxt
      //
      this.gKontoBezTxt.AutoCompleteMode = AutoCompleteMode.Suggest;
      this.errorProvider.SetIconAlignment(this.gKontoBezTxt, ErrorIconAlignment.MiddleLeft);
      this.gKontoBezTxt.InfoText = null;
      this.gKontoBezTxt.Location = new Point(158, 87);
      this.gKontoBezTxt.Name = "gKontoBezTxt";
      this.gKontoBezTxt.ReadOnly = true;
      this.gKontoBezTxt.Size = new Size(199, 20);
      this.gKontoBezTxt.TabIndex = 7;
      this.gKontoBezTxt.TabStop = false;
      this.gKontoBezTxt.KeyPress += new KeyPressEventHandler(this.txts_KeyPress);
      //
      // gKontoBezLb
      //
      this.gKontoBezLb.AutoSize = true;
      this.gKontoBezLb.Location = new Point(12, 90);
      this.gKontoBezLb.Name = "gKontoBezLb";
      this.gKontoBezLb.Size = new Size(111, 13);
      this.gKontoBezLb.TabIndex = 6;
      this.gKontoBezLb.Text = "G-Konto Bezeichnung";
      //
      // errorProvider
      //
      this.errorProvider.ContainerControl = this;
      //
      // FremdwaehrungForm
      //
      this.AutoScaleDimensions = new SizeF(6F, 13F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.ClientSize = new Size(369, 266);
      this.Controls.Add(this.gKontoBezTxt);
      this.Controls.Add(this.gKontoBezLb);
      this.Controls.Add(this.fremdwaehrungLandTxt);
      this.Controls.Add(this.gKontoBn);
      this.Controls.Add(this.gKontoLb);
      this.Controls.Add(this.gKontoTxt);
      this.Controls.Add(this.fremdwaehrungKursBn);
      this.Controls.Add(this.autoBerChk);
      this.Controls.Add(this.keineBn);
      this.Controls.Add(this.belegdatumLb);
      this.Controls.Add(this.belegdatumTxt);
      this.Controls.Add(this.ueberBn);
      this.Controls.Add(this.abbrBn);
      this.Controls.Add(this.betragLb);
      this.Controls.Add(this.betragTxt);
      this.Controls.Add(this.divider1);
      this.Controls.Add(this.fremdwaehrungKursLb);
      this.Controls.Add(this.fremdwaehrungKursTxt);
      this.Controls.Add(this.fremdwaehrungLandLb);
      this.Controls.Add(this.fremdwaehrungBetragLb);
      this.Controls.Add(this.fremdwaehrungBetragTxt);
      this.FormBorderStyle = FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "FremdwaehrungForm";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.StartPosition = FormStartPosition.CenterParent;
      this.Text = "Fremdwährungsbuchung";
      ((ISupportInitialize)this.bindingSource).EndInit();
      ((ISupportInitialize)this.errorProvider).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();
    }
  }
}
