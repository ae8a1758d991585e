/*
 * A WinForms user control edits a single Gesellschafter. SetGesellschafter points
 * datenBindingSource at the object, which fills the bound fields (number, person, legal form,
 * register entry). The tax numbers and the entry and exit dates are written by hand in
 * DisplayUnboundData and read back in the Validating handlers. SetHauptmandant has to run before
 * the account, capital and Feststellung buttons or entry-date validation are used, because those
 * read _mandant without a null check. The Changed property combines the dirty state of the
 * Gesellschafter and of its Kapital entries. The nested DisplayKapital wraps one dated capital
 * entry for binding and keeps the validity ranges of all entries back to back.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using Vallalia;
using Vallalia.ComponentModel;
using Vallalia.Data;
using DrariRia.Design;

namespace DrariRia.Controls.Edit;

[DesignerCategory("UserControl")]
internal class EditGesellschafterControl : EditBaseControl
{
    /// <summary>
    /// Each combo box gets the full list of enum values as its items, so the SelectedItem bindings
    /// to Rechtsform and Registerart can match the enum value stored on the Gesellschafter.
    /// </summary>
    public EditGesellschafterControl()
    {
        InitializeComponent();
        // Bindings are created after InitializeComponent because they need the controls and
        // datenBindingSource to exist.
        CreateBindings();

        rechtsformCb.DataSource = Enum.GetValues(typeof(GesellschafterRechtsform));
        registerartCb.DataSource = Enum.GetValues(typeof(Registerart));
    }


    /// <summary>
    /// Stays null until SetGesellschafter is called; the UI handlers that check it return early
    /// while it is null.
    /// </summary>
    internal Gesellschafter gesellschafter;

    /// <summary>
    /// Set only through SetHauptmandant; RechtsformCheck tolerates null, but the Konten handler and
    /// entry-date validation dereference it.
    /// </summary>
    private Mandant _mandant = null!;

    /// <summary>
    /// Raised only when the capital dialog closes with OK.
    /// </summary>
    [Description("Das Ereignis wird aufgerufen wenn Änderungen am Kapital des Gesellschafters vorgenommen wurden")]
    public event EventHandler? KapitalChanged = null;

    /// <summary>
    /// Ist der von EditBase implementierte eigenständige Text. 
    /// Da der EditForm verwendet wird, muss dieser Text ausgeblendet werden.
    /// </summary>
    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public override string? Text
    {
        // Shows the person of the Gesellschafter, or a placeholder while none is set; the setter
        // discards any value.
        get
        {
            if (gesellschafter == null)
                return "Keinen Gesellschafter zum Bearbeiten gesetzt";
            else
                return $"{gesellschafter.Person}";
        }
        set { }
    }

    public override bool Changed
    {
        // Returns true for a new record (Id 0), a modified record, or any Kapital entry that is
        // new, changed, or has a changed Eigenschaft. For example, a stored, unchanged
        // Gesellschafter with Id 5 and one capital entry whose Eigenschaft was edited returns
        // true. With no Gesellschafter it returns false.
        get
        {
            if (gesellschafter == null) return false;
            if (gesellschafter.Changed || gesellschafter.Id == 0) return true;
            foreach (var kapital in gesellschafter.Kapital)
            {
                if (kapital.Id == 0 || kapital.Changed || kapital.Eigenschaft.Changed) return true;
            }
            return false;
        }
        set
        {
            // Changed has no effect
        }
    }

    /// <summary>
    /// Gibt den aktuell bearbeiteten Gesellschafter zurück
    /// </summary>
    public Gesellschafter Gesellschafter
    {
        get
        {
            return gesellschafter;
        }
    }

    private void CreateBindings()
    {

        // Setting the type first lets the bindings resolve property names before any instance is
        // attached.
        datenBindingSource.DataSource = typeof(Gesellschafter);
        ((System.ComponentModel.ISupportInitialize)(datenBindingSource)).BeginInit();

        // With OnPropertyChanged, every change in the control is written to the Gesellschafter
        // right away, not only when focus leaves.
        nummerTxt.DataBindings.Add("Text", datenBindingSource, "Nummer", true, DataSourceUpdateMode.OnPropertyChanged);
        personInfoLabel.DataBindings.Add("Text", datenBindingSource, "Person", true, DataSourceUpdateMode.OnPropertyChanged);

        // Formatting is off, so the selected enum value object is passed through unchanged in both
        // directions.
        rechtsformCb.DataBindings.Add("SelectedItem", datenBindingSource, "Rechtsform", false, DataSourceUpdateMode.OnPropertyChanged);
        registerartCb.DataBindings.Add("SelectedItem", datenBindingSource, "Registerart", false, DataSourceUpdateMode.OnPropertyChanged);

        // The register entry is written back only when the text box validates, unlike the other
        // bound fields.
        registereintragungTxt.DataBindings.Add("Text", datenBindingSource, "Registereintragung", true, DataSourceUpdateMode.OnValidation);

        ((System.ComponentModel.ISupportInitialize)(datenBindingSource)).EndInit();
    }

   

    /// <summary>
    /// In read-only mode the call is ignored and the Konten button keeps its current state.
    /// </summary>
    internal void EnabledKontoSelection(bool enable)
    {
        if (!ReadOnly)
        {
            gesellschafterKontenBn.Enabled = enable;
        }
    }

    public override void Init(string? laufwerk, DateTime? stichtag, VallaliaDbConnection? connection)
    {
        base.Init(laufwerk, stichtag, connection);
    }

    internal void SetHauptmandant(Mandant mandant)
    {
        _mandant = mandant;
    }

    /// <summary>
    /// Does nothing until a Mandant is set. A Kapitalgesellschaft hides the Feststellung panels.
    /// Any other legal form, or a missing one (the null-conditional comparison is then false),
    /// shows them.
    /// </summary>
    internal void RechtsformCheck()
    {
        if (_mandant == null) return;

        //Wenn der Mandant eine Kapitalgesellschaft ist, wird der Feststellungserklärungsbereich ausgeblendet

        if (_mandant.Rechtsform?.Rechtsform?.Art == RechtsformArten.Kapitalgesellschaft)
        {
            werteFSTPanel.Visible = false;
            gesellschafternummerPanel.Visible = false;
        }
        else
        {
            werteFSTPanel.Visible = true;
            gesellschafternummerPanel.Visible = true;
        }
    }

    /// <summary>
    /// Passing null points the binding source back at the type, so the bound controls stop showing
    /// the previous record's values.
    /// </summary>
    public void SetGesellschafter(Gesellschafter gesell)
    {
        gesellschafter = gesell;
        datenBindingSource.DataSource = gesellschafter ?? (object)typeof(Gesellschafter);
        DisplayUnboundData();
    }

    /// <summary>
    /// The tax number is read for StichtagInit, or for today when no reference date was given at
    /// Init.
    /// </summary>
    private void DisplayUnboundData()
    {
        if (gesellschafter == null)
        {
            steuerNrInfoLb.Text = string.Empty;
            steuerIdInfoLb.Text = string.Empty;
            DisplayDates();
        }
        else
        {
            steuerNrInfoLb.Text = gesellschafter.GetSteuerNr(StichtagInit ?? DateTime.Today);
            steuerIdInfoLb.Text = gesellschafter.SteuerIDNr;

            DisplayDates();
        }
    }

    /// <summary>
    /// MinValue and MaxValue, either exact or as their date part, count as "no date" and show as
    /// empty text. The Validating handlers store these values for empty input, so an empty field
    /// round-trips. Real dates are shown as dd.MM.yyyy.
    /// </summary>
    private void DisplayDates()
    {
        if (gesellschafter == null)
        {
            datenAustrittsdatumTxt.Text = string.Empty;
            datenEintrittsdatumTxt.Text = string.Empty;
        }
        else
        {
            if (gesellschafter.Eintrittsdatum == DateTime.MaxValue.Date || gesellschafter.Eintrittsdatum == DateTime.MaxValue || gesellschafter.Eintrittsdatum == DateTime.MinValue.Date || gesellschafter.Eintrittsdatum == DateTime.MinValue)
            {
                datenEintrittsdatumTxt.Text = string.Empty;
            }
            else
            {
                datenEintrittsdatumTxt.Text = gesellschafter.Eintrittsdatum.ToString("dd.MM.yyyy");
            }
            if (gesellschafter.Austrittsdatum == DateTime.MaxValue.Date || gesellschafter.Austrittsdatum == DateTime.MaxValue || gesellschafter.Austrittsdatum == DateTime.MinValue.Date || gesellschafter.Austrittsdatum == DateTime.MinValue)
            {
                datenAustrittsdatumTxt.Text = string.Empty;
            }
            else
            {
                datenAustrittsdatumTxt.Text = gesellschafter.Austrittsdatum.ToString("dd.MM.yyyy");
            }
        }
    }

    #region Kapital

    /// <summary>
    /// ResetBindings(false) re-reads all bound values without rebuilding the property metadata.
    /// </summary>
    internal void ResetKapital()
    {
        datenBindingSource.ResetBindings(false);
    }

    /// <summary>
    /// Focus briefly moves to the entry-date field and then back to the combo box, which puts the
    /// combo box through a focus change and the validation that goes with it.
    /// </summary>
    private void cbs_SelectionChangeCommitted(object sender, EventArgs e)
    {
        datenEintrittsdatumTxt.Focus();
        ((Control)sender).Focus();
    }

    #endregion

    // reset errors
    private void ResetFocus()
    {
        // Moving focus to the next control makes the currently active control validate. Restoring
        // ActiveControl afterwards leaves the user where they were.
        Control ctrl = this.ActiveControl;
        SelectNextControl(ctrl, true, true, true, true);
        this.ActiveControl = ctrl;
    }

    internal bool Errors
    {
        get
        {
            // The forced validation has to run first, so that pending input in the focused date
            // field has set or cleared its error. Any non-empty error text on either date field
            // counts as an error. This includes the predecessor warning from entry-date
            // validation, which does not cancel.
            ResetFocus();
            return !string.IsNullOrEmpty(errorProvider.GetError(datenEintrittsdatumTxt) + errorProvider.GetError(datenAustrittsdatumTxt));
        }
    }


    /// <summary>
    /// Allows subclasses to implement code when the read only mode changes
    /// </summary>
    protected override void OnReadOnlyChanged(EventArgs e)
    {
        base.OnReadOnlyChanged(e);
    }

    protected virtual void OnKapitalChanged(EventArgs e)
    {
        KapitalChanged?.Invoke(this, e);
    }

    #region Datenevents

    /// <summary>
    /// Opens the person editor on the current person. If the editor returns true, tax obligations
    /// are loaded when missing: for StichtagInit if set, otherwise through the single-person
    /// overload.
    /// </summary>
    private void personBn_Click(object sender, EventArgs e)
    {
        if (gesellschafter == null) return;

        Person person = gesellschafter.Person;
        if (PersonEditor.Edit(this, Laufwerk, ref person, "Allgemein"))
        {

            if (!person.SteuerpflichtenLoaded)
            {
                using (var manager = new PersonManager(Laufwerk))
                {
                    if (StichtagInit != null)
                    {
                        manager.LoadSteuerpflichten(new Person[] { person }, StichtagInit.Value);
                    }
                    else
                    {
                        manager.LoadSteuerpflichten(person);
                    }
                }
            }
            // Changed is saved and restored around the Person assignment, so editing the person's
            // own data does not mark the Gesellschafter as modified.
            var changed = gesellschafter.Changed;
            gesellschafter.Person = person;
            gesellschafter.Changed = changed; // reset changed
            DisplayUnboundData();
        }
    }

    /// <summary>
    /// Lets the user pick a natural person or a company. Unlike personBn_Click, Changed is not
    /// restored afterwards, so the new person counts like any other edit.
    /// </summary>
    private void personSelectBn_Click(object sender, EventArgs e)
    {
        if (gesellschafter == null) return;

        Person person = gesellschafter.Person;
        if (Selector.ShowDialogPersonen(this, Laufwerk, PersonExtendedTypes.NatPerson | PersonExtendedTypes.Unternehmen, false, false, ref person))
        {

            if (!person.SteuerpflichtenLoaded)
            {
                using (var manager = new PersonManager(Laufwerk))
                {
                    if (StichtagInit != null)
                    {
                        manager.LoadSteuerpflichten(new Person[] { person }, StichtagInit.Value);
                    }
                    else
                    {
                        manager.LoadSteuerpflichten(person);
                    }
                }
            }

            gesellschafter.Person = person;
            DisplayUnboundData();
        }
    }

    /// <summary>
    /// A Gesellschafter with Id 0 is not stored yet, so the whole Mandant is saved first. Then the
    /// checks run in order: current fiscal year, chart of accounts, legal form at the fiscal-year
    /// end date (Kapitalgesellschaft other than GmbHCoKG needs no accounts), and Haftungsart. The
    /// first check that fails shows a message and ends the handler.
    /// </summary>
    private void gesellschafterKontenBn_Click(object sender, EventArgs e)
    {
        if (gesellschafter == null) return;
        if (gesellschafter.Id == 0)
        {
            using (var manager = new MandantManager(Laufwerk))
            {
                manager.SaveMandant(_mandant);
            }
        }

        if (_mandant.AktuellesWirtschaftsjahr == null)
        {
            MessageBox.Show(this, $"Für den aktuellen Mandant existiert kein aktuelles Wirtschaftsjahr. Legen Sie ein aktuelles Wirtschaftsjahr an.", "Fehlendes aktuelles Wirtschaftsjahr", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            return;
        }
        if (_mandant.AktuellesWirtschaftsjahr!.Kontenplan == null)
        {
            MessageBox.Show(this, $"Für das aktuelle Wirtschaftsjahr ist kein Kontenplan hinterlegt. Hinterlegen Sie im aktuellen Wirtschaftsjahr einen Kontenplan.", "Fehlender Kontenplan", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            return;
        }

        var rf = _mandant.FindRechtsform(_mandant.AktuellesWirtschaftsjahr!.Endedatum);
        if (rf?.Rechtsform != null)
        {
            if (rf.Rechtsform.Art == RechtsformArten.Kapitalgesellschaft && rf.Rechtsform.RF != Rechtsformen.GmbHCoKG)
            {
                MessageBox.Show(this, $"Bei einer Kapitalgesellschaft wird keine Kontenzuordnung für die Gesellschafter benötig.", "Keine Kontenzuordnung nötig", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
        }

        if (gesellschafter.HaftendArt == GesellschafterHaftungsart.None) //haftungsart muss gesetzt sein
        {
            MessageBox.Show(this, $"Für den Gesellschafter {gesellschafter.Person} wurde noch keine Haftungsart festgelegt. Bitte legen Sie diese zuerst fest.", "Keine Haftungsart angegeben", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            return;
        }
        using (var frm = new GesellschafterKontenNewForm(gesellschafter, _mandant, Laufwerk))
        {
            // Anything other than OK reloads the accounts from storage, which discards edits made
            // in the dialog. The bindings are refreshed either way.
            if (frm.ShowDialog(this) != DialogResult.OK)
            {
                using (var manager = new GesellschafterManager(Laufwerk))
                {
                    manager.LoadGesellschafterKonten(gesellschafter);
                }
            }
            datenBindingSource.ResetBindings(false);
        }
    }

    /// <summary>
    /// Button.PerformClick does nothing when the button cannot be selected, for example while it is
    /// disabled or hidden.
    /// </summary>
    internal void OpenSelectedGesellschafterKapital()
    {
        gesellschafterKapitalBn.PerformClick();
    }

    /// <summary>
    /// Success is passed on through OnKapitalChanged, so listeners can refresh the capital display.
    /// </summary>
    private void gesellschafterKapitalBn_Click(object sender, EventArgs e)
    {
        using (var frm = new GesellschafterKapitalForm(gesellschafter, _mandant, Laufwerk))
        {
            if (frm.ShowDialog(this) == DialogResult.OK)
            {
                OnKapitalChanged(EventArgs.Empty);
            }
        }
    }

    /// <summary>
    /// The dialog's result is not evaluated.
    /// </summary>
    private void feststellungserkBn_Click(object sender, EventArgs e)
    {
        using (var frm = new GesellschafterFestErkForm(Laufwerk, gesellschafter, _mandant))
        {
            frm.ShowDialog(this);
        }
    }

    #endregion

    #region Validating

    /// <summary>
    /// errorProvider.Clear removes the errors of every control, not just this field. Empty input
    /// stores MaxValue.Date, which means "no exit". Parse failures and dates before the entry date
    /// cancel validation, so focus stays in the field.
    /// </summary>
    private void datenAustrittsdatumTxt_Validating(object sender, CancelEventArgs e)
    {
        errorProvider.Clear();

        errorProvider.SetIconAlignment(this.datenAustrittsdatumTxt, ErrorIconAlignment.MiddleLeft);

        if (gesellschafter == null) return;

        if (string.IsNullOrEmpty(datenAustrittsdatumTxt.Text))
        {
            gesellschafter.Austrittsdatum = DateTime.MaxValue.Date;
        }
        else
        {

            // The format provider is null, so the current culture is used. Two-digit years follow
            // the calendar's century rule. For example, "310124", "31012024" and "31.01.24" all
            // parse as 31 January 2024, while "3101" matches no format and gives "Falsche
            // Eingabe".
            if (DateTime.TryParseExact(datenAustrittsdatumTxt.Text, new string[] { "ddMMyy", "ddMMyyyy", "dd.MM.yy", "dd.MM.yyyy" }, null, DateTimeStyles.None, out DateTime value))
            {
                if (value < gesellschafter.Eintrittsdatum)
                {
                    errorProvider.SetError(this.datenAustrittsdatumTxt, "Das Austrittsdatum darf nicht vor dem Eintrittsdatum liegen");
                    e.Cancel = true;
                    return;
                }
                else
                {
                    gesellschafter.Austrittsdatum = value;
                }
            }
            else
            {
                errorProvider.SetError(this.datenAustrittsdatumTxt, "Falsche Eingabe");
                e.Cancel = true;
                return;
            }
            // Reached only on success; it rewrites the input in the display format, e.g. "310124"
            // becomes "31.01.2024".
            datenAustrittsdatumTxt.Text = value.ToString("dd.MM.yyyy");
        }
    }

    /// <summary>
    /// Empty input stores MinValue.Date, which means "no entry date". A date after the exit date is
    /// rejected. Because an empty exit is stored as MaxValue.Date, any entry date passes that check
    /// while no exit is set.
    /// </summary>
    private void datenEintrittsdatumTxt_Validating(object sender, CancelEventArgs e)
    {
        errorProvider.Clear();

        errorProvider.SetIconAlignment(this.datenEintrittsdatumTxt, ErrorIconAlignment.MiddleLeft);

        if (gesellschafter != null)
        {
            if (string.IsNullOrEmpty(datenEintrittsdatumTxt.Text))
            {
                gesellschafter.Eintrittsdatum = DateTime.MinValue.Date;
            }
            else
            {
                if (DateTime.TryParseExact(datenEintrittsdatumTxt.Text, new string[] { "ddMMyy", "ddMMyyyy", "dd.MM.yy", "dd.MM.yyyy" }, null, DateTimeStyles.None, out DateTime value))
                {
                    if (value > gesellschafter.Austrittsdatum)
                    {
                        errorProvider.SetError(this.datenEintrittsdatumTxt, "Das Austrittsdatum darf nicht vor dem Eintrittsdatum liegen");
                        e.Cancel = true;
                        return;
                    }
                    else
                    {
                        int nummer = gesellschafter.Nummer;

                        Gesellschafter? ges;

                        // Walks down from the Gesellschafter's own number to the nearest lower
                        // number that returns a Gesellschafter. With Nummer 4, a missing 3 and an
                        // existing 2, ges is number 2. With Nummer 1, only number 0 is looked up.
                        do
                        {
                            ges = _mandant.GetGesellschafter(--nummer);
                        } while (nummer >= 1 && ges == null);

                        // An earlier entry than the predecessor only sets an error text.
                        // Validation is not cancelled, and the date is still stored on the next
                        // line.
                        if (ges != null && value < ges.Eintrittsdatum)
                        {
                            errorProvider.SetError(this.datenEintrittsdatumTxt, $"Das Eintrittdatum vom Gesellschafter >{gesellschafter.Nummer} - {gesellschafter}<, liegt vor dem Eintrittsdatum vom Gesellschafter >{ges.Nummer} - {ges}<.");
                        }

                        gesellschafter.Eintrittsdatum = value;
                    }
                }
                else
                {
                    errorProvider.SetError(this.datenEintrittsdatumTxt, "Falsche Eingabe");
                    e.Cancel = true;
                    return;
                }
                datenEintrittsdatumTxt.Text = value.ToString("dd.MM.yyyy");
            }
        }
    }

    #endregion

    #region Designer

    /// <summary>
    /// The designer's components container owns errorProvider, toolTip1 and datenBindingSource, and
    /// is disposed in Dispose.
    /// </summary>
    private IContainer components = null!;
    private EditBaseControl editDatenControl = null!;
    private TextBox datenEintrittsdatumTxt = null!;
    private Label datenAustrittsdatumLb = null!;
    private TextBox datenAustrittsdatumTxt = null!;
    private Label datenEintrittsdatumLb = null!;
    private BindingSource datenBindingSource = null!;
    private ErrorProvider errorProvider = null!;
    private Button personBn = null!;
    private Label personLb = null!;
    private Button gesellschafterKontenBn = null!;
    private Label gesellschafterKontenLb = null!;
    private Button gesellschafterKapitalBn = null!;
    private Label label3 = null!;
    private Button feststellungserkBn = null!;
    private Label feststellungserkLb = null!;
    private ToolTip toolTip1 = null!;
    private Label steuerNrLb = null!;
    private Label steuerIDNrLb = null!;
    private Label rechtsformLb = null!;
    private ComboBox rechtsformCb = null!;
    private Button personSelectBn = null!;
    private Label personInfoLabel = null!;
    private Label steuerNrInfoLb = null!;
    private Label steuerIdInfoLb = null!;
    private Panel sonstPanel = null!;
    private Panel steuerNrPanel = null!;
    private Panel steuerIdPanel = null!;
    private Panel personPanel = null!;
    private Panel werteFSTPanel = null!;
    private ComboBox registerartCb = null!;
    private Label registerartLb = null!;
    private TextBox registereintragungTxt = null!;
    private Label registereintragungLb = null!;
    private Panel gesellschafternummerPanel = null!;
    private TextBox nummerTxt = null!;
    private Label nummerLabel = null!;

    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// The Top-docked panels stack in reverse of the order they are added. The number panel, added
    /// last, sits at y 0, and sonstPanel sits below steuerNrPanel. werteFSTPanel is not docked and
    /// keeps its fixed position at y 302, at the bottom.
    /// </summary>
    private void InitializeComponent()
    {
        this.components = new Container();
        this.datenBindingSource = new BindingSource(this.components);
        this.editDatenControl = new EditBaseControl();
        this.werteFSTPanel = new Panel();
        this.feststellungserkBn = new Button();
        this.feststellungserkLb = new Label();
        this.sonstPanel = new Panel();
        this.registereintragungTxt = new TextBox();
        this.registereintragungLb = new Label();
        this.registerartCb = new ComboBox();
        this.registerartLb = new Label();
        this.gesellschafterKapitalBn = new Button();
        this.label3 = new Label();
        this.gesellschafterKontenBn = new Button();
        this.gesellschafterKontenLb = new Label();
        this.rechtsformCb = new ComboBox();
        this.rechtsformLb = new Label();
        this.datenAustrittsdatumTxt = new TextBox();
        this.datenAustrittsdatumLb = new Label();
        this.datenEintrittsdatumTxt = new TextBox();
        this.datenEintrittsdatumLb = new Label();
        this.steuerNrPanel = new Panel();
        this.steuerNrInfoLb = new Label();
        this.steuerNrLb = new Label();
        this.steuerIdPanel = new Panel();
        this.steuerIDNrLb = new Label();
        this.steuerIdInfoLb = new Label();
        this.personPanel = new Panel();
        this.personSelectBn = new Button();
        this.personLb = new Label();
        this.personBn = new Button();
        this.personInfoLabel = new Label();
        this.gesellschafternummerPanel = new Panel();
        this.nummerTxt = new TextBox();
        this.nummerLabel = new Label();
        this.errorProvider = new ErrorProvider(this.components);
        this.toolTip1 = new ToolTip(this.components);
        ((ISupportInitialize)(this.datenBindingSource)).BeginInit();
        this.editDatenControl.SuspendLayout();
        this.werteFSTPanel.SuspendLayout();
        this.sonstPanel.SuspendLayout();
        this.steuerNrPanel.SuspendLayout();
        this.steuerIdPanel.SuspendLayout();
        this.personPanel.SuspendLayout();
        this.gesellschafternummerPanel.SuspendLayout();
        ((ISupportInitialize)(this.errorProvider)).BeginInit();
        this.SuspendLayout();
        // 
        // datenBindingSource
        // 
        this.datenBindingSource.DataSource = typeof(Gesellschafter);
        // 
        // editDatenControl
        // 
        this.editDatenControl.Controls.Add(this.werteFSTPanel);
        this.editDatenControl.Controls.Add(this.sonstPanel);
        this.editDatenControl.Controls.Add(this.steuerNrPanel);
        this.editDatenControl.Controls.Add(this.steuerIdPanel);
        this.editDatenControl.Controls.Add(this.personPanel);
        this.editDatenControl.Controls.Add(this.gesellschafternummerPanel);
        this.editDatenControl.Dock = DockStyle.Top;
        this.editDatenControl.Headline = false;
        this.editDatenControl.Location = new System.Drawing.Point(0, 0);
        this.editDatenControl.Name = "editDatenControl";
        this.editDatenControl.Size = new System.Drawing.Size(359, 332);
        this.editDatenControl.TabIndex = 0;
        this.editDatenControl.Text = "editBaseControl1";
        // 
        // werteFSTPanel
        // 
        this.werteFSTPanel.Controls.Add(this.feststellungserkBn);
        this.werteFSTPanel.Controls.Add(this.feststellungserkLb);
        this.werteFSTPanel.Location = new System.Drawing.Point(0, 302);
        this.werteFSTPanel.Name = "werteFSTPanel";
        this.werteFSTPanel.Size = new System.Drawing.Size(359, 28);
        this.werteFSTPanel.TabIndex = 5;
        // 
        // feststellungserkBn
        // 
        this.feststellungserkBn.Location = new System.Drawing.Point(189, 3);
        this.feststellungserkBn.Name = "feststellungserkBn";
        this.feststellungserkBn.Size = new System.Drawing.Size(30, 23);
        this.feststellungserkBn.TabIndex = 1;
        this.feststellungserkBn.Text = "...";
        this.feststellungserkBn.UseVisualStyleBackColor = true;
        this.feststellungserkBn.Click += new EventHandler(this.feststellungserkBn_Click);
        // 
        // feststellungserkLb
        // 
        this.feststellungserkLb.AutoSize = true;
        this.feststellungserkLb.Location = new System.Drawing.Point(3, 8);
        this.feststellungserkLb.Name = "feststellungserkLb";
        this.feststellungserkLb.Size = new System.Drawing.Size(176, 13);
        this.feststellungserkLb.TabIndex = 0;
        this.feststellungserkLb.Text = "Werte für die Feststellungserklärung";
        // 
        // sonstPanel
        // 
        this.sonstPanel.Controls.Add(this.registereintragungTxt);
        this.sonstPanel.Controls.Add(this.registereintragungLb);
        this.sonstPanel.Controls.Add(this.registerartCb);
        this.sonstPanel.Controls.Add(this.registerartLb);
        this.sonstPanel.Controls.Add(this.gesellschafterKapitalBn);
        this.sonstPanel.Controls.Add(this.label3);
        this.sonstPanel.Controls.Add(this.gesellschafterKontenBn);
        this.sonstPanel.Controls.Add(this.gesellschafterKontenLb);
        this.sonstPanel.Controls.Add(this.rechtsformCb);
        this.sonstPanel.Controls.Add(this.rechtsformLb);
        this.sonstPanel.Controls.Add(this.datenAustrittsdatumTxt);
        this.sonstPanel.Controls.Add(this.datenAustrittsdatumLb);
        this.sonstPanel.Controls.Add(this.datenEintrittsdatumTxt);
        this.sonstPanel.Controls.Add(this.datenEintrittsdatumLb);
        this.sonstPanel.Dock = DockStyle.Top;
        this.sonstPanel.Location = new System.Drawing.Point(0, 112);
        this.sonstPanel.Name = "sonstPanel";
        this.sonstPanel.Size = new System.Drawing.Size(359, 190);
        this.sonstPanel.TabIndex = 4;
        // 
        // registereintragungTxt
        // 
        this.errorProvider.SetIconAlignment(this.registereintragungTxt, ErrorIconAlignment.MiddleLeft);
        this.registereintragungTxt.Location = new System.Drawing.Point(189, 110);
        this.registereintragungTxt.Name = "registereintragungTxt";
        this.registereintragungTxt.Size = new System.Drawing.Size(148, 20);
        this.registereintragungTxt.TabIndex = 9;
        // 
        // registereintragungLb
        // 
        this.registereintragungLb.AutoSize = true;
        this.registereintragungLb.Location = new System.Drawing.Point(3, 113);
        this.registereintragungLb.Name = "registereintragungLb";
        this.registereintragungLb.Size = new System.Drawing.Size(113, 13);
        this.registereintragungLb.TabIndex = 8;
        this.registereintragungLb.Text = "Registereintragung am";
        // 
        // registerartCb
        // 
        this.registerartCb.DropDownStyle = ComboBoxStyle.DropDownList;
        this.registerartCb.FormattingEnabled = true;
        this.registerartCb.Location = new System.Drawing.Point(189, 83);
        this.registerartCb.Name = "registerartCb";
        this.registerartCb.Size = new System.Drawing.Size(148, 21);
        this.registerartCb.TabIndex = 7;
        this.registerartCb.SelectionChangeCommitted += new EventHandler(this.cbs_SelectionChangeCommitted);
        // 
        // registerartLb
        // 
        this.registerartLb.AutoSize = true;
        this.registerartLb.Location = new System.Drawing.Point(3, 86);
        this.registerartLb.Name = "registerartLb";
        this.registerartLb.Size = new System.Drawing.Size(46, 13);
        this.registerartLb.TabIndex = 6;
        this.registerartLb.Text = "Register";
        // 
        // gesellschafterKapitalBn
        // 
        this.gesellschafterKapitalBn.Location = new System.Drawing.Point(189, 165);
        this.gesellschafterKapitalBn.Name = "gesellschafterKapitalBn";
        this.gesellschafterKapitalBn.Size = new System.Drawing.Size(30, 23);
        this.gesellschafterKapitalBn.TabIndex = 13;
        this.gesellschafterKapitalBn.Text = "...";
        this.gesellschafterKapitalBn.UseVisualStyleBackColor = true;
        this.gesellschafterKapitalBn.Click += new EventHandler(this.gesellschafterKapitalBn_Click);
        // 
        // label3
        // 
        this.label3.AutoSize = true;
        this.label3.Location = new System.Drawing.Point(3, 170);
        this.label3.Name = "label3";
        this.label3.Size = new System.Drawing.Size(39, 13);
        this.label3.TabIndex = 12;
        this.label3.Text = "Kapital";
        // 
        // gesellschafterKontenBn
        // 
        this.gesellschafterKontenBn.Location = new System.Drawing.Point(189, 136);
        this.gesellschafterKontenBn.Name = "gesellschafterKontenBn";
        this.gesellschafterKontenBn.Size = new System.Drawing.Size(30, 23);
        this.gesellschafterKontenBn.TabIndex = 11;
        this.gesellschafterKontenBn.Text = "...";
        this.gesellschafterKontenBn.UseVisualStyleBackColor = true;
        this.gesellschafterKontenBn.Click += new EventHandler(this.gesellschafterKontenBn_Click);
        // 
        // gesellschafterKontenLb
        // 
        this.gesellschafterKontenLb.AutoSize = true;
        this.gesellschafterKontenLb.Location = new System.Drawing.Point(3, 141);
        this.gesellschafterKontenLb.Name = "gesellschafterKontenLb";
        this.gesellschafterKontenLb.Size = new System.Drawing.Size(41, 13);
        this.gesellschafterKontenLb.TabIndex = 10;
        this.gesellschafterKontenLb.Text = "Konten";
        // 
        // rechtsformCb
        // 
        this.rechtsformCb.DropDownStyle = ComboBoxStyle.DropDownList;
        this.rechtsformCb.FormattingEnabled = true;
        this.rechtsformCb.Location = new System.Drawing.Point(189, 56);
        this.rechtsformCb.Name = "rechtsformCb";
        this.rechtsformCb.Size = new System.Drawing.Size(148, 21);
        this.rechtsformCb.TabIndex = 5;
        this.rechtsformCb.SelectionChangeCommitted += new EventHandler(this.cbs_SelectionChangeCommitted);
        // 
        // rechtsformLb
        // 
        this.rechtsformLb.AutoSize = true;
        this.rechtsformLb.Location = new System.Drawing.Point(3, 59);
        this.rechtsformLb.Name = "rechtsformLb";
        this.rechtsformLb.Size = new System.Drawing.Size(61, 13);
        this.rechtsformLb.TabIndex = 4;
        this.rechtsformLb.Text = "Rechtsform";
        // 
        // datenAustrittsdatumTxt
        // 
        this.errorProvider.SetIconAlignment(this.datenAustrittsdatumTxt, ErrorIconAlignment.MiddleLeft);
        this.datenAustrittsdatumTxt.Location = new System.Drawing.Point(189, 30);
        this.datenAustrittsdatumTxt.Name = "datenAustrittsdatumTxt";
        this.datenAustrittsdatumTxt.Size = new System.Drawing.Size(148, 20);
        this.datenAustrittsdatumTxt.TabIndex = 3;
        this.datenAustrittsdatumTxt.Validating += new CancelEventHandler(this.datenAustrittsdatumTxt_Validating);
        // 
        // datenAustrittsdatumLb
        // 
        this.datenAustrittsdatumLb.AutoSize = true;
        this.datenAustrittsdatumLb.Location = new System.Drawing.Point(3, 33);
        this.datenAustrittsdatumLb.Name = "datenAustrittsdatumLb";
        this.datenAustrittsdatumLb.Size = new System.Drawing.Size(73, 13);
        this.datenAustrittsdatumLb.TabIndex = 2;
        this.datenAustrittsdatumLb.Text = "Austrittsdatum";
        // 
        // datenEintrittsdatumTxt
        // 
        this.errorProvider.SetIconAlignment(this.datenEintrittsdatumTxt, ErrorIconAlignment.MiddleLeft);
        this.datenEintrittsdatumTxt.Location = new System.Drawing.Point(189, 4);
        this.datenEintrittsdatumTxt.Name = "datenEintrittsdatumTxt";
        this.datenEintrittsdatumTxt.Size = new System.Drawing.Size(148, 20);
        this.datenEintrittsdatumTxt.TabIndex = 1;
        this.datenEintrittsdatumTxt.Validating += new CancelEventHandler(this.datenEintrittsdatumTxt_Validating);
        // 
        // datenEintrittsdatumLb
        // 
        this.datenEintrittsdatumLb.AutoSize = true;
        this.datenEintrittsdatumLb.Location = new System.Drawing.Point(3, 7);
        this.datenEintrittsdatumLb.Name = "datenEintrittsdatumLb";
        this.datenEintrittsdatumLb.Size = new System.Drawing.Size(70, 13);
        this.datenEintrittsdatumLb.TabIndex = 0;
        this.datenEintrittsdatumLb.Text = "Eintrittsdatum";
        // 
        // steuerNrPanel
        // 
        this.steuerNrPanel.Controls.Add(this.steuerNrInfoLb);
        this.steuerNrPanel.Controls.Add(this.steuerNrLb);
        this.steuerNrPanel.Dock = DockStyle.Top;
        this.steuerNrPanel.Location = new System.Drawing.Point(0, 84);
        this.steuerNrPanel.Name = "steuerNrPanel";
        this.steuerNrPanel.Size = new System.Drawing.Size(359, 28);
        this.steuerNrPanel.TabIndex = 3;
        // 
        // steuerNrInfoLb
        // 
        this.steuerNrInfoLb.AutoSize = true;
        this.steuerNrInfoLb.Location = new System.Drawing.Point(186, 8);
        this.steuerNrInfoLb.Name = "steuerNrInfoLb";
        this.steuerNrInfoLb.Size = new System.Drawing.Size(76, 13);
        this.steuerNrInfoLb.TabIndex = 1;
        this.steuerNrInfoLb.Text = "                       ";
        // 
        // steuerNrLb
        // 
        this.steuerNrLb.AutoSize = true;
        this.steuerNrLb.Location = new System.Drawing.Point(3, 8);
        this.steuerNrLb.Name = "steuerNrLb";
        this.steuerNrLb.Size = new System.Drawing.Size(75, 13);
        this.steuerNrLb.TabIndex = 0;
        this.steuerNrLb.Text = "Steuernummer";
        // 
        // steuerIdPanel
        // 
        this.steuerIdPanel.Controls.Add(this.steuerIDNrLb);
        this.steuerIdPanel.Controls.Add(this.steuerIdInfoLb);
        this.steuerIdPanel.Dock = DockStyle.Top;
        this.steuerIdPanel.Location = new System.Drawing.Point(0, 56);
        this.steuerIdPanel.Name = "steuerIdPanel";
        this.steuerIdPanel.Size = new System.Drawing.Size(359, 28);
        this.steuerIdPanel.TabIndex = 2;
        // 
        // steuerIDNrLb
        // 
        this.steuerIDNrLb.AutoSize = true;
        this.steuerIDNrLb.Location = new System.Drawing.Point(3, 8);
        this.steuerIDNrLb.Name = "steuerIDNrLb";
        this.steuerIDNrLb.Size = new System.Drawing.Size(139, 13);
        this.steuerIDNrLb.TabIndex = 0;
        this.steuerIDNrLb.Text = "Steueridentifikationsnummer";
        // 
        // steuerIdInfoLb
        // 
        this.steuerIdInfoLb.AutoSize = true;
        this.steuerIdInfoLb.Location = new System.Drawing.Point(186, 8);
        this.steuerIdInfoLb.Name = "steuerIdInfoLb";
        this.steuerIdInfoLb.Size = new System.Drawing.Size(70, 13);
        this.steuerIdInfoLb.TabIndex = 1;
        this.steuerIdInfoLb.Text = "                     ";
        // 
        // personPanel
        // 
        this.personPanel.Controls.Add(this.personSelectBn);
        this.personPanel.Controls.Add(this.personLb);
        this.personPanel.Controls.Add(this.personBn);
        this.personPanel.Controls.Add(this.personInfoLabel);
        this.personPanel.Dock = DockStyle.Top;
        this.personPanel.Location = new System.Drawing.Point(0, 28);
        this.personPanel.Name = "personPanel";
        this.personPanel.Size = new System.Drawing.Size(359, 28);
        this.personPanel.TabIndex = 1;
        // 
        // personSelectBn
        // 
        this.personSelectBn.Location = new System.Drawing.Point(189, 3);
        this.personSelectBn.Name = "personSelectBn";
        this.personSelectBn.Size = new System.Drawing.Size(30, 23);
        this.personSelectBn.TabIndex = 1;
        this.personSelectBn.Text = "...";
        this.toolTip1.SetToolTip(this.personSelectBn, "Auswahl Kontakt / Person");
        this.personSelectBn.UseVisualStyleBackColor = true;
        this.personSelectBn.Click += new EventHandler(this.personSelectBn_Click);
        // 
        // personLb
        // 
        this.personLb.AutoSize = true;
        this.personLb.Location = new System.Drawing.Point(3, 7);
        this.personLb.Name = "personLb";
        this.personLb.Size = new System.Drawing.Size(88, 13);
        this.personLb.TabIndex = 0;
        this.personLb.Text = "Kontakt / Person";
        // 
        // personBn
        // 
        this.personBn.Location = new System.Drawing.Point(225, 3);
        this.personBn.Name = "personBn";
        this.personBn.Size = new System.Drawing.Size(30, 23);
        this.personBn.TabIndex = 2;
        this.personBn.Text = "...";
        this.toolTip1.SetToolTip(this.personBn, "Anzeige des ausgewählten Kontakt / Person");
        this.personBn.UseVisualStyleBackColor = true;
        this.personBn.Click += new EventHandler(this.personBn_Click);
        // 
        // personInfoLabel
        // 
        this.personInfoLabel.AutoSize = true;
        this.personInfoLabel.Location = new System.Drawing.Point(261, 8);
        this.personInfoLabel.Name = "personInfoLabel";
        this.personInfoLabel.Size = new System.Drawing.Size(0, 13);
        this.personInfoLabel.TabIndex = 3;
        // 
        // gesellschafternummerPanel
        // 
        this.gesellschafternummerPanel.Controls.Add(this.nummerTxt);
        this.gesellschafternummerPanel.Controls.Add(this.nummerLabel);
        this.gesellschafternummerPanel.Dock = DockStyle.Top;
        this.gesellschafternummerPanel.Location = new System.Drawing.Point(0, 0);
        this.gesellschafternummerPanel.Name = "gesellschafternummerPanel";
        this.gesellschafternummerPanel.Size = new System.Drawing.Size(359, 28);
        this.gesellschafternummerPanel.TabIndex = 0;
        // 
        // nummerTxt
        // 
        this.errorProvider.SetIconAlignment(this.nummerTxt, ErrorIconAlignment.MiddleLeft);
        this.nummerTxt.Location = new System.Drawing.Point(189, 4);
        this.nummerTxt.Name = "nummerTxt";
        this.nummerTxt.Size = new System.Drawing.Size(66, 20);
        this.nummerTxt.TabIndex = 3;
        // 
        // nummerLabel
        // 
        this.nummerLabel.AutoSize = true;
        this.nummerLabel.Location = new System.Drawing.Point(3, 7);
        this.nummerLabel.Name = "nummerLabel";
        this.nummerLabel.Size = new System.Drawing.Size(166, 13);
        this.nummerLabel.TabIndex = 2;
        this.nummerLabel.Text = "lfd. Nr. aus Feststellungserklärung";
        // 
        // errorProvider
        // 
        this.errorProvider.ContainerControl = this;
        // 
        // EditGesellschafterControl
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = AutoScaleMode.Font;
        this.Controls.Add(this.editDatenControl);
        this.Headline = false;
        this.Name = "EditGesellschafterControl";
        this.Size = new System.Drawing.Size(359, 372);
        ((ISupportInitialize)(this.datenBindingSource)).EndInit();
        this.editDatenControl.ResumeLayout(false);
        this.werteFSTPanel.ResumeLayout(false);
        this.werteFSTPanel.PerformLayout();
        this.sonstPanel.ResumeLayout(false);
        this.sonstPanel.PerformLayout();
        this.steuerNrPanel.ResumeLayout(false);
        this.steuerNrPanel.PerformLayout();
        this.steuerIdPanel.ResumeLayout(false);
        this.steuerIdPanel.PerformLayout();
        this.personPanel.ResumeLayout(false);
        this.personPanel.PerformLayout();
        this.gesellschafternummerPanel.ResumeLayout(false);
        this.gesellschafternummerPanel.PerformLayout();
        ((ISupportInitialize)(this.errorProvider)).EndInit();
        this.ResumeLayout(false);
    }

    #endregion

    #region Kapital Bindings

    /// <summary>
    /// Wraps one dated capital entry of a Gesellschafter for binding. Getters and setters work
    /// directly on the wrapped StichtagZuordnung and its Eigenschaft. Every real change raises
    /// PropertyChanged, so a bound grid shows it.
    /// </summary>
    private sealed class DisplayKapital(Gesellschafter gesellschafter, StichtagZuordnung<GesellschafterKapital> kapital) : INotifyPropertyChanged, IComparable<DisplayKapital>
    {
        private readonly Gesellschafter _gesellschafter = gesellschafter;
        private readonly StichtagZuordnung<GesellschafterKapital> _kapital = kapital;

        [TypeConverter(typeof(DateConverter))]
        public DateTime GueltigAb
        {
            get
            {
                return _kapital.GueltigAb;
            }
            set
            {
                // The range is recomputed and the event raised only when the value actually
                // differs.
                if (_kapital.GueltigAb != value)
                {
                    _kapital.GueltigAb = value;
                    // Changing one start date can shift the sort order, so the end dates of all
                    // live entries are rebuilt.
                    AssignGueltigkeiten();
                    OnPropertyChanged(nameof(GueltigAb));
                }
            }
        }

        /// <summary>
        /// AssignGueltigkeiten rebuilds GueltigBis for every non-deleted entry, so a value set here
        /// on such an entry becomes the day before the next start date, or MaxValue for the last
        /// entry.
        /// </summary>
        [TypeConverter(typeof(DateConverter))]
        public DateTime GueltigBis
        {
            get
            {
                return _kapital.GueltigBis;
            }
            set
            {
                if (_kapital.GueltigBis != value)
                {
                    _kapital.GueltigBis = value;
                    AssignGueltigkeiten();
                    OnPropertyChanged(nameof(GueltigBis));
                }
            }
        }

        public decimal EingezahltesKapital
        {
            get
            {
                return _kapital.Eigenschaft.EingezahltesKapital;
            }
            set
            {
                if (_kapital.Eigenschaft.EingezahltesKapital != value)
                {
                    _kapital.Eigenschaft.EingezahltesKapital = value;
                    OnPropertyChanged(nameof(EingezahltesKapital));
                }
            }
        }

        /// <summary>
        /// Fixed amount and percentage exclude each other. A non-zero amount sets the percentage to
        /// 0 through its property. That setter sees 0 and does not clear the amount again, which
        /// stops the recursion. For example, setting 1000 while the percentage is 0.25 leaves 1000
        /// and 0.
        /// </summary>
        public decimal GewinnverteilungVorab
        {
            get
            {
                return _kapital.Eigenschaft.GewinnverteilungVorab;
            }
            set
            {
                if (_kapital.Eigenschaft.GewinnverteilungVorab != value)
                {
                    _kapital.Eigenschaft.GewinnverteilungVorab = value;
                    if (value != 0) GewinnverteilungVorabProzent = 0;
                    OnPropertyChanged(nameof(GewinnverteilungVorab));
                    OnPropertyChanged(nameof(GewinnverteilungVorabDisplay));
                }
            }
        }

        /// <summary>
        /// Mirror of GewinnverteilungVorab: a non-zero percentage clears the fixed amount. Both
        /// change events fire, so the display column refreshes.
        /// </summary>
        public decimal GewinnverteilungVorabProzent
        {
            get
            {
                return _kapital.Eigenschaft.GewinnverteilungVorabProzent;
            }
            set
            {
                if (_kapital.Eigenschaft.GewinnverteilungVorabProzent != value)
                {
                    _kapital.Eigenschaft.GewinnverteilungVorabProzent = value;
                    if (value != 0) GewinnverteilungVorab = 0;
                    OnPropertyChanged(nameof(GewinnverteilungVorabProzent));
                    OnPropertyChanged(nameof(GewinnverteilungVorabDisplay));
                }
            }
        }

        /// <summary>
        /// The amount wins over the percentage. The percentage is stored as a fraction, so 0.125
        /// shows as 12.5000 % with the current culture's separators. With both values 0 the text is
        /// empty.
        /// </summary>
        public string GewinnverteilungVorabDisplay
        {
            get
            {
                if (GewinnverteilungVorab != 0)
                    return GewinnverteilungVorab.ToString("N2") + " EUR";
                else if (GewinnverteilungVorabProzent != 0)
                    return (GewinnverteilungVorabProzent * 100).ToString("N4") + " %";
                else
                    return string.Empty;
            }
        }

        /// <summary>
        /// Same exclusion as the Vorab pair: a non-zero amount clears GewinnverteilungProzent, and
        /// the zero guard ends the mutual calls.
        /// </summary>
        public decimal Gewinnverteilung
        {
            get
            {
                return _kapital.Eigenschaft.Gewinnverteilung;
            }
            set
            {
                if (_kapital.Eigenschaft.Gewinnverteilung != value)
                {
                    _kapital.Eigenschaft.Gewinnverteilung = value;
                    if (value != 0) GewinnverteilungProzent = 0;
                    OnPropertyChanged(nameof(Gewinnverteilung));
                    OnPropertyChanged(nameof(GewinnverteilungDisplay));
                }
            }
        }

        public decimal GewinnverteilungProzent
        {
            get
            {
                return _kapital.Eigenschaft.GewinnverteilungProzent;
            }
            set
            {
                if (_kapital.Eigenschaft.GewinnverteilungProzent != value)
                {
                    _kapital.Eigenschaft.GewinnverteilungProzent = value;
                    if (value != 0) Gewinnverteilung = 0;
                    OnPropertyChanged(nameof(GewinnverteilungProzent));
                    OnPropertyChanged(nameof(GewinnverteilungDisplay));
                }
            }
        }

        /// <summary>
        /// The amount wins. The percentage fraction is multiplied by 100 with four decimals, and
        /// zero for both values gives an empty string.
        /// </summary>
        public string GewinnverteilungDisplay
        {
            get
            {
                if (Gewinnverteilung != 0)
                    return Gewinnverteilung.ToString("N2") + " EUR";
                else if (GewinnverteilungProzent != 0)
                    return (GewinnverteilungProzent * 100).ToString("N4") + " %";
                else
                    return string.Empty;
            }
        }

        /// <summary>
        /// A stored entry (Id above 0) is only flagged Geloescht and stays in the list. A new entry
        /// is removed from the Gesellschafter's list directly.
        /// </summary>
        internal void RemoveKapital()
        {
            if (_kapital.Id > 0)
                _kapital.Geloescht = true;
            else
                _ = _gesellschafter.Kapital.Remove(_kapital);
        }

        private List<StichtagZuordnung<GesellschafterKapital>> GetSortedKapitale()
        {
            // Entries that are deleted at either level, the assignment or its Eigenschaft, are
            // left out. They keep whatever end date they had.
            var list = _gesellschafter.Kapital.FindAll(item => !item.Geloescht && !item.Eigenschaft.Geloescht);
            list.Sort((x, y) => x.GueltigAb.CompareTo(y.GueltigAb));
            return list;
        }

        /// <summary>
        /// Each live entry ends the day before the next one starts, and the last one gets MaxValue.
        /// For example, starts on 01.01.2020 and 01.07.2021 give the first entry an end of
        /// 30.06.2021. With equal start dates, the entry sorted first ends one day before its own
        /// start.
        /// </summary>
        private void AssignGueltigkeiten()
        {
            List<StichtagZuordnung<GesellschafterKapital>> list = GetSortedKapitale();

            for (int i = 0; i < list.Count; i++)
            {
                if (i + 1 < list.Count)
                    list[i].GueltigBis = list[i + 1].GueltigAb.AddDays(-1);
                else
                    list[i].GueltigBis = DateTime.MaxValue;
            }
        }

        public event PropertyChangedEventHandler? PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public int CompareTo(DisplayKapital other)
        {
            // Orders by start date and breaks ties by end date.
            int compare = GueltigAb.CompareTo(other.GueltigAb);
            if (compare == 0)
                compare = GueltigBis.CompareTo(other.GueltigBis);
            return compare;
        }
    }

    #endregion
}
