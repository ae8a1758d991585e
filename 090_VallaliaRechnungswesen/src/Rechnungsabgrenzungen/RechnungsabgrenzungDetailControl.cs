/*
 * Edits the accrual-specific fields of a booking inside a booking mask: interval, total and
 * first-year month counts, rounding, execution day, RA account and group. DisplayBuchung binds the
 * control to a BuchungMaskeBaseManagement whose Buchung must be a RechnungsabgrenzungBilanz. It
 * loads the group list and the active and passive accrual accounts into two dictionaries, then
 * writes the booking's values into the controls. The public getters read the controls back, and
 * the count and account getters also validate and rewrite their text boxes. Leave events, interval
 * changes and the mask's SetData event re-run these checks so the counts and the account stay
 * consistent with the booking, while key handling moves focus and raises JumpForward or
 * JumpBackward at either end.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Vallalia.ComponentModel;
using Vallalia.Rechnungswesen.Maske;
using static Vallalia.Rechnungswesen.Maske.BuchungMaskeControlsManagement;
using DrariRia.UI.Models;
using DrariRia.UI.Views.Starters;

namespace Vallalia.Rechnungswesen.Rechnungsabgrenzungen
{
    public class RechnungsabgrenzungDetailControl : UserControl, IOutsideUserControl, System.Windows.Interop.IWin32Window
    {
        /// <summary>
        /// Mask currently shown; its SetData event is subscribed only while it is held here and is
        /// released on rebinding and in Dispose.
        /// </summary>
        private BuchungMaskeBaseManagement currentMaskeManagement;
        private RechnungsabgrenzungBilanz currentRechnungsabgrenzung;
        /// <summary>
        /// Becomes true once the user types in anzahlBeginnTextBox and is reset by DisplayBuchung;
        /// while false on a new booking, CheckAnzahlBeginn replaces the value with the computed
        /// maximum.
        /// </summary>
        private bool customAnzahlBeginn;
        /// <summary>
        /// Accounts keyed by Id, filled in DisplayBuchung and extended when the selection dialog
        /// returns an account that was not loaded yet; both dictionaries stay empty until
        /// DisplayBuchung runs.
        /// </summary>
        private readonly Dictionary<long, SachkontoSimple> aktivKonten;
        private readonly Dictionary<long, SachkontoSimple> passivKonten;
        private IContainer components;
        private ComboBox intervallComboBox;
        private Label intervallLabel;
        private Label ausfuehrungLabel;
        private ComboBox ausfuehrungComboBox;
        private Label gruppeLabel;
        private ToolTip infoToolTip;
        private ExtendedTextBoxControl anzahlGesamtTextBox;
        private ExtendedTextBoxControl anzahlBeginnTextBox;
        private Label label5;
        private ComboBox rundungComboBox;
        private Label label6;
        private ComboBox gruppeComboBox;
        private Label label7;
        private ExtendedTextBoxControl raKontoTextBox;

        [Description("Das Ereignis wirklich ausgelöst wenn Sprung Vorwärts Taste beim letzten Feld gedrückt wurde (zurück zur Maske und mit nächstem Feld weiter springen)")]
        public event EventHandler JumpForward;

        [Description("Das Ereignis wirklich ausgelöst wenn Sprung Zurück Taste beim ersten Feld gedrückt wurde (zurück zur Maske zum letzten Feld)")]
        public event EventHandler JumpBackward;

        /// <summary>
        /// Each combo box is bound to KeyValuePair lists with ValueMember "Key", so SelectedValue
        /// yields the enum value while DisplayMember shows the descriptive text.
        /// </summary>
        public RechnungsabgrenzungDetailControl()
        {
            InitializeComponent();

            //initialize comboBoxes
            var descriptiveEnumConverter = new DescriptiveEnumConverter(typeof(DauerbuchungIntervall));
            // Only monthly and quarterly intervals are offered, even if the enum has more members.
            var allowedIntervalle = new List<KeyValuePair<DauerbuchungIntervall, string>>
            {
                new KeyValuePair<DauerbuchungIntervall, string>(DauerbuchungIntervall.Monatlich, descriptiveEnumConverter.ConvertToString(DauerbuchungIntervall.Monatlich)),
                new KeyValuePair<DauerbuchungIntervall, string>(DauerbuchungIntervall.Vierteljaehrlich, descriptiveEnumConverter.ConvertToString(DauerbuchungIntervall.Vierteljaehrlich))
            };
            intervallComboBox.DataSource = allowedIntervalle;
            intervallComboBox.ValueMember = "Key";
            intervallComboBox.DisplayMember = "Value";

            descriptiveEnumConverter = new DescriptiveEnumConverter(typeof(RechnungsabgrenzungRundung));
            List<KeyValuePair<RechnungsabgrenzungRundung, string>> allowedRundung = new List<KeyValuePair<RechnungsabgrenzungRundung, string>>();
            // Every value of the rounding enum is offered, in Enum.GetValues order.
            foreach (RechnungsabgrenzungRundung rundung in Enum.GetValues(typeof(RechnungsabgrenzungRundung)))
            {
                allowedRundung.Add(new KeyValuePair<RechnungsabgrenzungRundung, string>(rundung, descriptiveEnumConverter.ConvertToString(rundung)));
            }
            rundungComboBox.DataSource = allowedRundung;
            rundungComboBox.ValueMember = "Key";
            rundungComboBox.DisplayMember = "Value";

            descriptiveEnumConverter = new DescriptiveEnumConverter(typeof(DauerbuchungAusfuehrungstag));
            // Only the two execution days listed here are selectable.
            var allowedAusfuehrungstage = new List<KeyValuePair<DauerbuchungAusfuehrungstag, string>>
            {
                new KeyValuePair<DauerbuchungAusfuehrungstag, string>(DauerbuchungAusfuehrungstag.Intervallbeginn, descriptiveEnumConverter.ConvertToString(DauerbuchungAusfuehrungstag.Intervallbeginn)),
                new KeyValuePair<DauerbuchungAusfuehrungstag, string>(DauerbuchungAusfuehrungstag.Monatsmitte, descriptiveEnumConverter.ConvertToString(DauerbuchungAusfuehrungstag.Monatsmitte))
            };
            ausfuehrungComboBox.DataSource = allowedAusfuehrungstage;
            ausfuehrungComboBox.ValueMember = "Key";
            ausfuehrungComboBox.DisplayMember = "Value";

            // set colors
            anzahlGesamtTextBox.BackColor = anzahlBeginnTextBox.BackColor = BuchungUtils.GetTypBackColor(BuchungBilanzTypen.Rechnungsabgrenzung);

            aktivKonten = new Dictionary<long, SachkontoSimple>();
            passivKonten = new Dictionary<long, SachkontoSimple>();
        }

        /// <summary>
        /// Throws ArgumentNullException for a null mask and ArgumentException when its Buchung is
        /// not a RechnungsabgrenzungBilanz, before any state changes.
        /// </summary>
        public void DisplayBuchung(IEnumerable<string> gruppen, BuchungMaskeBaseManagement maskeManagement)
        {
            if (maskeManagement == null)
            {
                throw new ArgumentNullException(nameof(maskeManagement));
            }

            if (!(maskeManagement.Buchung is RechnungsabgrenzungBilanz rechnungsabgrenzung))
            {
                throw new ArgumentException("Es wurde keine Rechnungsabgrenzung im Verwaltungsobjekt angegeben.", nameof(maskeManagement));
            }

            // Detaches from the previous mask so a rebound control no longer reacts to that mask's
            // field changes.
            if (currentMaskeManagement != null)
            {
                currentMaskeManagement.SetData -= currentMaskeManagement_SetData;
            }

            currentMaskeManagement = maskeManagement;
            currentMaskeManagement.SetData += currentMaskeManagement_SetData;
            currentRechnungsabgrenzung = rechnungsabgrenzung;
            // Cleared before CheckAnzahlBeginn runs below, so a new booking receives the computed
            // default first-year count.
            customAnzahlBeginn = false;

            //display gruppen
            if (gruppen != null)
            {
                // Copied and sorted by culture-sensitive string comparison; a null group list
                // yields an empty list.
                var gruppenList = new List<string>(gruppen);
                gruppenList.Sort((i1, i2) => i1.CompareTo(i2));
                gruppeComboBox.DataSource = gruppenList;
            }
            else
            {
                gruppeComboBox.DataSource = new List<string>();
            }

            //display sachkonten
            aktivKonten.Clear();
            // Dictionary.Add throws if the same account Id is returned twice.
            foreach (SachkontoSimple item in currentMaskeManagement.Management.GetSachkonten(Kontenfunktionen.Aktive_Rechnugnsabgrenzung))
            {
                aktivKonten.Add(item.Id, item);
            }
            passivKonten.Clear();
            foreach (SachkontoSimple item in currentMaskeManagement.Management.GetSachkonten(Kontenfunktionen.Passive_Rechnungsabgrenzung))
            {
                passivKonten.Add(item.Id, item);
            }

            //display values
            Intervall = currentRechnungsabgrenzung.Intervall;
            Ausfuehrungstag = currentRechnungsabgrenzung.Ausfuehrungstag;
            Gruppe = currentRechnungsabgrenzung.Gruppe;
            Rundung = currentRechnungsabgrenzung.Rundung;
            // The total count must be written before CheckAnzahlBeginn, which reads AnzahlGesamt
            // as its upper bound.
            CheckAnzahlGesamt(currentRechnungsabgrenzung.AnzahlGesamt);
            CheckAnzahlBeginn(currentRechnungsabgrenzung.AnzahlBeginn);
            CheckRAKonto(currentRechnungsabgrenzung.RAKontoId);
        }

        public DauerbuchungIntervall Intervall
        {
            // SelectedValue holds the Key of the bound pair, so the cast yields the enum value
            // directly.
            get { return (DauerbuchungIntervall)intervallComboBox.SelectedValue; }
            private set { intervallComboBox.SelectedValue = value; }
        }

        /// <summary>
        /// Reading this reparses and rewrites the text box, so a blank or zero entry becomes 12.
        /// </summary>
        public short AnzahlGesamt
        {
            get { return CheckAnzahlGesamt(); }
        }

        public short AnzahlBeginn
        {
            get { return CheckAnzahlBeginn(); }
        }

        public DauerbuchungAusfuehrungstag Ausfuehrungstag
        {
            get { return (DauerbuchungAusfuehrungstag)ausfuehrungComboBox.SelectedValue; }
            private set { ausfuehrungComboBox.SelectedValue = value; }
        }

        public string Gruppe
        {
            // gruppeComboBox is not a drop-down list, so the text may be a group that is not in
            // the list.
            get { return gruppeComboBox.Text; }
            private set { gruppeComboBox.Text = value; }
        }

        public RechnungsabgrenzungRundung Rundung
        {
            get { return (RechnungsabgrenzungRundung)rundungComboBox.SelectedValue; }
            private set { rundungComboBox.SelectedValue = value; }
        }

        public long RAKontoId
        {
            get { return CheckRAKonto(); }
        }

        /// <summary>
        /// Uses setValue when given, otherwise parses the text box; a failed parse leaves 0, and 0
        /// turns into the default of 12. Examples: "abc", "" or "40000" (too large for short) all
        /// give 12, while "6" gives 6. The result is written back to the box.
        /// </summary>
        private short CheckAnzahlGesamt(short? setValue = null)
        {
            short value;

            if (setValue.HasValue)
            {
                value = setValue.Value;
            }
            else
            {
                Int16.TryParse(anzahlGesamtTextBox.Text, out value);
            }

            if (value == 0)
            {
                value = 12;
            }

            anzahlGesamtTextBox.Text = value.ToString();
            return value;
        }

        /// <summary>
        /// Takes setValue or the parsed text, then, once a booking is bound, caps it at the smaller
        /// of AnzahlGesamt and the number of monthly intervals GetIntervalle returns for the fiscal
        /// year and Belegdatum. Example: total 12 and 5 intervals give a cap of 5; a typed 8
        /// becomes 5, and a typed 3 stays 3 unless the booking is new and the user has not edited
        /// the box, in which case it becomes 5.
        /// </summary>
        private short CheckAnzahlBeginn(short? setValue = null)
        {
            short value;

            if (setValue.HasValue)
            {
                value = setValue.Value;
            }
            else
            {
                Int16.TryParse(anzahlBeginnTextBox.Text, out value);
            }

            if (currentMaskeManagement != null && currentRechnungsabgrenzung != null)
            {
                // Reading AnzahlGesamt also normalises the total box before it serves as the cap.
                short maxValue = AnzahlGesamt;

                // The interval count is always computed with the monthly interval, whatever
                // Intervall is selected.
                short countOfIntervals = (short)RechnungsabgrenzungBilanz.GetIntervalle(currentMaskeManagement.Wirtschaftsjahr,
                                                                                        DauerbuchungIntervall.Monatlich,
                                                                                        currentRechnungsabgrenzung.Belegdatum, DateTime.MinValue)
                                                                         .Count();
                if (countOfIntervals < maxValue)
                {
                    maxValue = countOfIntervals;
                }

                if (((currentRechnungsabgrenzung.RechnungsabgrenzungId == 0) && !customAnzahlBeginn) ||
                    (value > maxValue))
                {
                    value = maxValue;
                }
            }

            anzahlBeginnTextBox.Text = value.ToString();
            return value;
        }

        /// <summary>
        /// CheckKontenForRechnungsabgrenzung decides whether an RA account applies and whether it
        /// is active or passive. The account is then chosen by the given Id, otherwise by matching
        /// the typed DisplayNummer, otherwise as the first account of the matching dictionary. If
        /// no account applies or the dictionary is empty, the box is cleared and 0 is returned.
        /// </summary>
        private long CheckRAKonto(long? setValue = null)
        {
            SachkontoSimple result = null;
            bool isRAKontoKnown;
            bool isRAKontoAktiv;

            if (RechnungsabgrenzungBilanz.CheckKontenForRechnungsabgrenzung(currentRechnungsabgrenzung, out isRAKontoKnown, out isRAKontoAktiv))
            {
                if (isRAKontoAktiv)
                {
                    if (setValue.HasValue)
                    {
                        aktivKonten.TryGetValue(setValue.Value, out result);
                    }
                    else if (!String.IsNullOrEmpty(raKontoTextBox.Text))
                    {
                        result = aktivKonten.Values.FirstOrDefault(i => (i.DisplayNummer == raKontoTextBox.Text));
                    }

                    if ((result == null) && (aktivKonten.Count > 0))
                    {
                        // Falls back to the dictionary's first entry, so an unknown Id or typed
                        // number is replaced rather than kept.
                        result = aktivKonten.Values.First();
                    }
                }
                else
                {
                    if (setValue.HasValue)
                    {
                        passivKonten.TryGetValue(setValue.Value, out result);
                    }
                    else if (!String.IsNullOrEmpty(raKontoTextBox.Text))
                    {
                        result = passivKonten.Values.FirstOrDefault(i => (i.DisplayNummer == raKontoTextBox.Text));
                    }

                    if ((result == null) && (passivKonten.Count > 0))
                    {
                        result = passivKonten.Values.First();
                    }
                }
            }

            raKontoTextBox.Text = result != null ? result.DisplayNummer : String.Empty;
            return (result != null) ? result.Id : 0;
        }

        /// <summary>
        /// Return or SprungVor moves to the next field, except in gruppeComboBox (the last field),
        /// where it raises JumpForward. The two backward keys move back, except in
        /// intervallComboBox (the first field), where they raise JumpBackward. The selection key in
        /// the RA box opens the account dialog, and any other key in the first-year box marks that
        /// value as user-set.
        /// </summary>
        private void controls_KeyDown(object sender, KeyEventArgs e)
        {
            if (currentRechnungsabgrenzung == null)
            {
                return;
            }

            if ((e.KeyCode == Keys.Return) || (e.KeyCode == currentMaskeManagement.Keys.SprungVor))
            {
                if (sender == gruppeComboBox)
                {
                    OnJumpForward(EventArgs.Empty);
                }
                else
                {
                    ProcessTabKey(true);
                }
                // Marks the key as consumed so the focused control does not process Return or the
                // jump key itself.
                e.Handled = true;
                e.SuppressKeyPress = true;
            }
            else if ((e.KeyCode == currentMaskeManagement.Keys.SprungZurueck) || (e.KeyCode == currentMaskeManagement.Keys.SprungZurueck2))
            {
                if (sender == intervallComboBox)
                {
                    OnJumpBackward(EventArgs.Empty);
                }
                else
                {
                    ProcessTabKey(false);
                }
                e.Handled = true;
                e.SuppressKeyPress = true;
            }
            else if (e.KeyCode == currentMaskeManagement.Keys.Selection)
            {
                bool isRAKontoKnown;
                bool isRAKontoAktiv;
                if ((sender == raKontoTextBox) && RechnungsabgrenzungBilanz.CheckKontenForRechnungsabgrenzung(currentRechnungsabgrenzung, out isRAKontoKnown, out isRAKontoAktiv))
                {
                    // The dialog preselects the current account (reading RAKontoId re-validates
                    // the box) and is filtered to the active or passive accrual function.
                    KontoSearchResult result = KontoDialogStarter.SelectSachkontoDialog(this, currentMaskeManagement.Mandant.Id, currentMaskeManagement.Wirtschaftsjahr, false, new SachkontenDialogOptions()
                    {
                        SelectedId = RAKontoId,
                        KontenFunktion = isRAKontoAktiv ? Kontenfunktionen.Aktive_Rechnugnsabgrenzung : Kontenfunktionen.Passive_Rechnungsabgrenzung
                    });
                    if (result != null)
                    {
                        Dictionary<long, SachkontoSimple> values = isRAKontoAktiv ? aktivKonten : passivKonten;
                        // If the chosen account was not preloaded, it is loaded and added, but
                        // only when it is a Sachkonto; otherwise sachkonto stays null and
                        // CheckRAKonto falls back to the typed text or the first account.
                        if (!values.TryGetValue(result.Id, out SachkontoSimple sachkonto))
                        {
                            Konto konto;
                            currentMaskeManagement.Management.CheckLoadKonten(new[] { result.Id }, false).TryGetValue(result.Id, out konto);
                            if (konto is Sachkonto s)
                            {
                                sachkonto = SachkontoSimple.CreateSimple(s, currentMaskeManagement.Wirtschaftsjahr.Kontenplan.Nummer);
                                values.Add(result.Id, sachkonto);
                            }
                        }

                        CheckRAKonto(sachkonto?.Id);
                    }

                    e.Handled = true;
                    e.SuppressKeyPress = true;
                }
            }
            else
            {
                if (sender == anzahlBeginnTextBox)
                {
                    // Any further key, including editing keys, counts as a user edit; the value is
                    // then kept for new bookings but is still capped.
                    customAnzahlBeginn = true;
                }
            }
        }

        /// <summary>
        /// Selects the whole text on the first click so typing replaces the value.
        /// </summary>
        private void controls_MouseDownFirst(object sender, EventArgs e)
        {
            if (sender is TextBox tb)
            {
                tb.SelectAll();
            }
        }

        private void intervallComboBox_SelectionChangeCommitted(object sender, EventArgs e)
        {
            // A quarterly interval forces the mid-month execution day; afterwards the first-year
            // count is capped again.
            if (Intervall == DauerbuchungIntervall.Vierteljaehrlich)
            {
                Ausfuehrungstag = DauerbuchungAusfuehrungstag.Monatsmitte;
            }

            CheckAnzahlBeginn();
        }

        private void anzahlGesamtTextBox_Leave(object sender, EventArgs e)
        {
            // The total is normalised first because it bounds the first-year count.
            CheckAnzahlGesamt();
            CheckAnzahlBeginn();
        }

        private void anzahlBeginnTextBox_Leave(object sender, EventArgs e)
        {
            CheckAnzahlBeginn();
        }

        private void raKontoTextBox_Leave(object sender, EventArgs e)
        {
            CheckRAKonto();
        }

        /// <summary>
        /// Reacts to changes of mask fields: a new total re-caps the first-year count, and changes
        /// of Belegdatum, GKonto or Konto re-run the account check against the current booking.
        /// </summary>
        private void currentMaskeManagement_SetData(object sender, BuchungMaskeSetEventArgs e)
        {
            if (currentRechnungsabgrenzung == null)
            {
                return;
            }

            if (e.Entry == BuchungMaskeControlFields.AnzahlGesamt)
            {
                CheckAnzahlBeginn();
                return;
            }

            if (e.Entry == BuchungMaskeControlFields.Belegdatum || e.Entry == BuchungMaskeControlFields.GKonto || e.Entry == BuchungMaskeControlFields.Konto)
            {
                CheckRAKonto();
            }
        }

        #region IOutsideUserControl Member

        /// <summary>
        /// These match the fields where controls_KeyDown raises JumpBackward and JumpForward;
        /// CanJumpIn follows Visible so a hidden control is skipped.
        /// </summary>
        Control IOutsideUserControl.FirstField => intervallComboBox;

        Control IOutsideUserControl.LastField => gruppeComboBox;

        bool IOutsideUserControl.CanJumpIn => Visible;

        #endregion

        #region Event Wrappers

        /// <summary>
        /// Virtual so derived controls can intercept the jump before handlers run.
        /// </summary>
        public virtual void OnJumpForward(EventArgs e)
        {
            JumpForward?.Invoke(this, e);
        }

        public virtual void OnJumpBackward(EventArgs e)
        {
            JumpBackward?.Invoke(this, e);
        }

        #endregion

        /// <summary>
        /// Unsubscribing from SetData keeps the mask's event from holding a reference to this
        /// disposed control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && currentMaskeManagement != null)
            {
                currentMaskeManagement.SetData -= currentMaskeManagement_SetData;
                currentMaskeManagement = null;
            }

            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// The designer layout; the TabIndex order intervall, total, first-year, rounding,
        /// execution day, RA account and group defines the traversal that ProcessTabKey follows in
        /// controls_KeyDown.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.intervallComboBox = new System.Windows.Forms.ComboBox();
            this.intervallLabel = new System.Windows.Forms.Label();
            this.ausfuehrungLabel = new System.Windows.Forms.Label();
            this.ausfuehrungComboBox = new System.Windows.Forms.ComboBox();
            this.gruppeLabel = new System.Windows.Forms.Label();
            this.infoToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.label5 = new System.Windows.Forms.Label();
            this.rundungComboBox = new System.Windows.Forms.ComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.gruppeComboBox = new System.Windows.Forms.ComboBox();
            this.label7 = new System.Windows.Forms.Label();
            this.raKontoTextBox = new Vallalia.Rechnungswesen.ExtendedTextBoxControl();
            this.anzahlBeginnTextBox = new Vallalia.Rechnungswesen.ExtendedTextBoxControl();
            this.anzahlGesamtTextBox = new Vallalia.Rechnungswesen.ExtendedTextBoxControl();
            this.SuspendLayout();
            // 
            // intervallComboBox
            // 
            this.intervallComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.intervallComboBox.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.intervallComboBox.Location = new System.Drawing.Point(3, 19);
            this.intervallComboBox.Name = "intervallComboBox";
            this.intervallComboBox.Size = new System.Drawing.Size(100, 21);
            this.intervallComboBox.TabIndex = 1;
            this.intervallComboBox.SelectionChangeCommitted += new System.EventHandler(this.intervallComboBox_SelectionChangeCommitted);
            this.intervallComboBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.controls_KeyDown);
            // 
            // intervallLabel
            // 
            this.intervallLabel.AutoEllipsis = true;
            this.intervallLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.intervallLabel.Location = new System.Drawing.Point(0, 3);
            this.intervallLabel.Margin = new System.Windows.Forms.Padding(3, 3, 0, 0);
            this.intervallLabel.Name = "intervallLabel";
            this.intervallLabel.Size = new System.Drawing.Size(201, 13);
            this.intervallLabel.TabIndex = 0;
            this.intervallLabel.Text = "Intervall, Monate (gesamt/davon im 1.WJ)";
            // 
            // ausfuehrungLabel
            // 
            this.ausfuehrungLabel.AutoSize = true;
            this.ausfuehrungLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ausfuehrungLabel.Location = new System.Drawing.Point(340, 3);
            this.ausfuehrungLabel.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.ausfuehrungLabel.Name = "ausfuehrungLabel";
            this.ausfuehrungLabel.Size = new System.Drawing.Size(95, 13);
            this.ausfuehrungLabel.TabIndex = 7;
            this.ausfuehrungLabel.Text = "Ausführungstag";
            // 
            // ausfuehrungComboBox
            // 
            this.ausfuehrungComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ausfuehrungComboBox.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.ausfuehrungComboBox.Location = new System.Drawing.Point(343, 19);
            this.ausfuehrungComboBox.Name = "ausfuehrungComboBox";
            this.ausfuehrungComboBox.Size = new System.Drawing.Size(100, 21);
            this.ausfuehrungComboBox.TabIndex = 8;
            this.ausfuehrungComboBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.controls_KeyDown);
            // 
            // gruppeLabel
            // 
            this.gruppeLabel.AutoSize = true;
            this.gruppeLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gruppeLabel.Location = new System.Drawing.Point(512, 3);
            this.gruppeLabel.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.gruppeLabel.Name = "gruppeLabel";
            this.gruppeLabel.Size = new System.Drawing.Size(48, 13);
            this.gruppeLabel.TabIndex = 11;
            this.gruppeLabel.Text = "Gruppe";
            // 
            // infoToolTip
            // 
            this.infoToolTip.AutomaticDelay = 300;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(149, 22);
            this.label5.Margin = new System.Windows.Forms.Padding(0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(12, 13);
            this.label5.TabIndex = 3;
            this.label5.Text = "/";
            // 
            // rundungComboBox
            // 
            this.rundungComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.rundungComboBox.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.rundungComboBox.Location = new System.Drawing.Point(207, 19);
            this.rundungComboBox.Name = "rundungComboBox";
            this.rundungComboBox.Size = new System.Drawing.Size(130, 21);
            this.rundungComboBox.TabIndex = 6;
            this.rundungComboBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.controls_KeyDown);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label6.Location = new System.Drawing.Point(204, 3);
            this.label6.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(58, 13);
            this.label6.TabIndex = 5;
            this.label6.Text = "Rundung";
            // 
            // gruppeComboBox
            // 
            this.gruppeComboBox.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.gruppeComboBox.Location = new System.Drawing.Point(515, 19);
            this.gruppeComboBox.Name = "gruppeComboBox";
            this.gruppeComboBox.Size = new System.Drawing.Size(120, 21);
            this.gruppeComboBox.TabIndex = 12;
            this.gruppeComboBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.controls_KeyDown);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label7.Location = new System.Drawing.Point(446, 3);
            this.label7.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(61, 13);
            this.label7.TabIndex = 9;
            this.label7.Text = "RA-Konto";
            // 
            // raKontoTextBox
            // 
            this.raKontoTextBox.InfoText = null;
            this.raKontoTextBox.Location = new System.Drawing.Point(449, 19);
            this.raKontoTextBox.Name = "raKontoTextBox";
            this.raKontoTextBox.Size = new System.Drawing.Size(60, 20);
            this.raKontoTextBox.TabIndex = 10;
            this.raKontoTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.raKontoTextBox.MouseDownFirst += new System.EventHandler(this.controls_MouseDownFirst);
            this.raKontoTextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.controls_KeyDown);
            this.raKontoTextBox.Leave += new System.EventHandler(this.raKontoTextBox_Leave);
            // 
            // anzahlBeginnTextBox
            // 
            this.anzahlBeginnTextBox.InfoText = null;
            this.anzahlBeginnTextBox.Location = new System.Drawing.Point(161, 19);
            this.anzahlBeginnTextBox.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
            this.anzahlBeginnTextBox.Name = "anzahlBeginnTextBox";
            this.anzahlBeginnTextBox.Size = new System.Drawing.Size(40, 20);
            this.anzahlBeginnTextBox.TabIndex = 4;
            this.anzahlBeginnTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.anzahlBeginnTextBox.MouseDownFirst += new System.EventHandler(this.controls_MouseDownFirst);
            this.anzahlBeginnTextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.controls_KeyDown);
            this.anzahlBeginnTextBox.Leave += new System.EventHandler(this.anzahlBeginnTextBox_Leave);
            // 
            // anzahlGesamtTextBox
            // 
            this.anzahlGesamtTextBox.InfoText = null;
            this.anzahlGesamtTextBox.Location = new System.Drawing.Point(109, 19);
            this.anzahlGesamtTextBox.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
            this.anzahlGesamtTextBox.Name = "anzahlGesamtTextBox";
            this.anzahlGesamtTextBox.Size = new System.Drawing.Size(40, 20);
            this.anzahlGesamtTextBox.TabIndex = 2;
            this.anzahlGesamtTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.anzahlGesamtTextBox.MouseDownFirst += new System.EventHandler(this.controls_MouseDownFirst);
            this.anzahlGesamtTextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.controls_KeyDown);
            this.anzahlGesamtTextBox.Leave += new System.EventHandler(this.anzahlGesamtTextBox_Leave);
            // 
            // RechnungsabgrenzungDetailControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.raKontoTextBox);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.gruppeComboBox);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.rundungComboBox);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.anzahlBeginnTextBox);
            this.Controls.Add(this.anzahlGesamtTextBox);
            this.Controls.Add(this.gruppeLabel);
            this.Controls.Add(this.ausfuehrungComboBox);
            this.Controls.Add(this.ausfuehrungLabel);
            this.Controls.Add(this.intervallLabel);
            this.Controls.Add(this.intervallComboBox);
            this.Name = "RechnungsabgrenzungDetailControl";
            this.Size = new System.Drawing.Size(638, 43);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
