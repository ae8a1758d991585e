using Vallalia;
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Vallalia.BusinessObjects;
using Vallalia.DALC;
using Vallalia.Data;
using Vallalia.Steuern;
using Vallalia.Validators;

namespace DrariRia.Controls.Edit {

    /// <summary>
    /// Steuerelement für Eingabe der Steuerpflicht in die Stammdaten
    /// </summary>
    [DesignerCategory("UserControl")]
    [Description("Steuerelement für Eingabe der Steuerpflicht in die Stammdaten")]
    internal partial class EditSteuerpflichtControl : EditBaseControl {

        /// <summary>
        /// Das Ereignis wird ausgelöst wenn an der Steuerpflicht Änderungen vorgenommen wurden
        /// </summary>
        [Description("Das Ereignis wird ausgelöst wenn an der Steuerpflicht Änderungen vorgenommen wurden")]
        public event EventHandler SteuerpflichtChanged;

        /// <summary>
        /// Stored in StNr in place of a number when a new tax number is requested.
        /// </summary>
        private const string neubeantragung = "neu";

        private Vallalia.Steuern.Steuerpflicht steuerpflicht;

        private bool changingBinding = false;

        private bool allowCreatePerson = false;

        /// <summary>
        /// EditSteuerpflicht Steuerelement
        /// </summary>
        public EditSteuerpflichtControl() {
            InitializeComponent();
            CreateBindings();
        }

        /// <summary>
        /// Die zu bearbeitende Steurpflicht
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Vallalia.Steuern.Steuerpflicht Steuerpflicht {
            get { return steuerpflicht; }
        }

        /// <summary>
        /// ob bei Auswahl einer Person (z.B.: Ehegatte auch neue Personen angelegt werden dürfen)
        /// </summary>
        [DefaultValue(false)]
        [Description("ob bei Auswahl einer Person (z.B.: Ehegatte auch neue Personen angelegt werden dürfen)")]
        public bool AllowCreatePerson {
            get { return allowCreatePerson; }
            set { allowCreatePerson = value; }
        }

        private void CreateBindings() {
            // Binding to the type lets the bindings exist before any Steuerpflicht is assigned.
            bindingSource.DataSource = typeof(Steuerpflicht);
            bindingSource.BeginInit();

            // OnPropertyChanged writes every keystroke to StNr, so the checkbox follows the text
            // while typing.
            Binding b = steuernummerTxt.DataBindings.Add("Text", bindingSource, "StNr", false, DataSourceUpdateMode.OnPropertyChanged);
            b.Format += new ConvertEventHandler(stNrBinding_Format);
            b.Parse += new ConvertEventHandler(stNrBinding_Parse);

            finanzamtTxt.DataBindings.Add("Text", bindingSource, "FA", false, DataSourceUpdateMode.OnPropertyChanged);

            finSbNameTxt.DataBindings.Add("Text", bindingSource, "FinSbName", false, DataSourceUpdateMode.OnPropertyChanged);
            finSbTelTxt.DataBindings.Add("Text", bindingSource, "FinSbTel", false, DataSourceUpdateMode.OnPropertyChanged);
            gemeindeTxt.DataBindings.Add("Text", bindingSource, "Gemeinde", false, DataSourceUpdateMode.OnPropertyChanged);
            kassenzeichenTxt.DataBindings.Add("Text", bindingSource, "Kassenzeichen", false, DataSourceUpdateMode.OnPropertyChanged);
            grosskundeChk.DataBindings.Add("Checked", bindingSource, "Grosskunde", false, DataSourceUpdateMode.OnPropertyChanged);

            bindingSource.EndInit();
        }

        /// <summary>
        /// Setzt die zu bearbeitende Steuerpflicht
        /// </summary>
        /// <param name="stPflicht">Die zu bearbeitende Steuerpflicht</param>
        /// <param name="connection"></param>
        public void SetSteuerpflicht(Vallalia.Steuern.Steuerpflicht stPflicht, VallaliaDbConnection connection) {
            //Nur wenn die Steuerpflicht wirklich angepasst wurde
            if (!ReferenceEquals(steuerpflicht, stPflicht)) {
                // Passing the instance that is already shown does nothing, so the Changed flag and
                // the error icons survive repeated calls.
                steuerpflicht = stPflicht;

                ClearErrors();
                LoadSteuerpflichtsdaten(connection);
                SetBindings();
                if (steuerpflicht != null) {
                    // The three private tax types hide the business panel and show the
                    // Vollmachtsdatenbank markers. All other types do the opposite. For null,
                    // visibility is left as it was.
                    if (steuerpflicht.Steuerart == Steuerarten.PrivatA || steuerpflicht.Steuerart == Steuerarten.PrivatB || steuerpflicht.Steuerart == Steuerarten.PrivatC) {
                        unternehmenPanel.Visible = false;
                        vdbFinanzamtPictureBox.Visible = true;
                        vdbStNrPictureBox.Visible = true;
                    } else {
                        unternehmenPanel.Visible = true;
                        vdbFinanzamtPictureBox.Visible = false;
                        vdbStNrPictureBox.Visible = false;
                    }
                }
                // Reset after loading and binding, so that switching to another object does not
                // count as a user edit.
                Changed = false;
                // Shows the error icons for the newly shown object. This may also store the tax
                // number in its formatted form.
                ValidSettings();
            }
        }

        private void LoadSteuerpflichtsdaten(VallaliaDbConnection connection) {
            //Überprüfen ob weitere Daten in die aktuelle Steuerpflicht geladen werden müssen
            if (steuerpflicht != null && steuerpflicht.Id > 0) {
                //Prüfen ob FA und Gemeinde noch geladen werden müssen
                bool loadFA = !steuerpflicht.FALoaded && steuerpflicht.FAId > 0;
                // Only saved records (Id > 0) whose reference is set but not yet loaded are
                // fetched from the database.
                bool loadGemeinde = !steuerpflicht.GemeindeLoaded && steuerpflicht.GemeindeId > 0;

                if (loadFA || loadGemeinde) {
                    using (var manPool = new ManagerPool(Laufwerk, connection)) {
                        var manager = manPool.GetManager<SteuerpflichtManager>();
                        // With a key date, the array overloads load the data as of that date.
                        // Otherwise the single-object overloads are used.
                        if (StichtagInit != null) {
                            if (loadFA) {
                                manager.LoadFA(new Vallalia.Steuern.Steuerpflicht[] { steuerpflicht }, StichtagInit.Value);
                            }

                            if (loadGemeinde) {
                                manager.LoadGemeinde(new Vallalia.Steuern.Steuerpflicht[] { steuerpflicht }, StichtagInit.Value);
                            }
                        } else {
                            if (loadFA) {
                                manager.LoadFA(steuerpflicht, false);
                            }

                            if (loadGemeinde) {
                                manager.LoadGemeinde(steuerpflicht, false);
                            }
                        }
                    }
                }
            }
        }

        private void SetBindings() {
            // While set, bindingSource_CurrentItemChanged ignores the switch to another object, so
            // loading does not mark the control as changed or raise SteuerpflichtChanged.
            changingBinding = true;
            // Binding back to the type first detaches the bindings from the previous object. For
            // null, the texts and the checkboxes are then cleared by hand.
            bindingSource.DataSource = typeof(Steuerpflicht);
            if (steuerpflicht == null) {
                steuernummerTxt.Text = string.Empty;
                finanzamtTxt.Text = string.Empty;
                gemeindeTxt.Text = string.Empty;
                kassenzeichenTxt.Text = string.Empty;
                finSbNameTxt.Text = string.Empty;
                finSbTelTxt.Text = string.Empty;
                grosskundeChk.Checked = false;
                neuChk.Checked = false;
            } else {
                bindingSource.DataSource = steuerpflicht;
                StyleDeletedBindingFields();
            }
            changingBinding = false;
        }

        private void ClearErrors() {
            if (steuerpflicht != null) {
                ClearInvalidBindingErrorsEx(errorProvider, steuerpflicht);
            }
            errorProvider.SetError(steuernummerTxt, null);
        }

        /// <summary>
        /// Überprüft ob alle Eingaben korrekt sind
        /// </summary>
        /// <returns>TRUE - ok</returns>
        public bool ValidSettings() {
            if (steuerpflicht != null) {
                ClearErrors();

                // Returns before any field check, and ClearErrors has already run, so a ZM record
                // without a tax number shows no error icons at all.
                if (steuerpflicht.Steuerart == Vallalia.Steuerarten.ZM && string.IsNullOrWhiteSpace(steuerpflicht.StNr))
                    return false;

                // The && short-circuits, so when the tax number fails, the other bound fields are
                // not checked and get no error icons. ValidateSteuerNummer may also rewrite StNr
                // before that check.
                return ValidateSteuerNummer() && !InvalidBindingFieldsEx(errorProvider, steuerpflicht);
            } else
                return false;
        }

        /// <summary>
        /// Überprüft, ob die Steuerpflicht vollständig und korrekt ausgefüllt ist
        /// </summary>
        /// <returns></returns>
        private bool ValidateSteuerNummer() {
            // The tax office number is needed to convert the input, so nothing can be checked
            // without it.
            if (steuerpflicht?.FA == null) {
                // Kann nicht validiert werden - Finanzamt fehlt.
                return false;
            }

            // Bei ZM ohne Steuernummer keine weiteren Prüfungen vornehmen
            if (steuerpflicht.Steuerart == Vallalia.Steuerarten.ZM && string.IsNullOrWhiteSpace(steuerpflicht.StNr)) {
                errorProvider.SetError(steuernummerTxt, null);
                return false;
            }

            // A null or empty number fails without an error icon.
            if (string.IsNullOrEmpty(steuerpflicht.StNr)) return false;

            // Überprüfung auf "neue" Steuernummer.
            if (SteuernummerValidator.IsNewSteuernummer(steuerpflicht.StNr)) {
                // Any input that IsNewSteuernummer accepts is stored as the single marker value,
                // which the checkbox handlers compare against case-insensitively.
                steuerpflicht.StNr = neubeantragung;
                errorProvider.SetError(steuernummerTxt, null);
                return true;
            }

            try {
                string steuernummer, fehler;
                // Angegebene Steuernummer in Elsterformat ermitteln
                if (SteuernummerValidator.GetElsterSteuernummer(steuerpflicht.FA.Nummer, steuerpflicht.StNr, out steuernummer, out fehler)) {
                    // erkannte Steuernummer formatiert abspeichern
                    steuerpflicht.StNr = SteuernummerValidator.FormatSteuerNummer(steuernummer);
                    errorProvider.SetError(steuernummerTxt, null);
                    return true;
                } else {
                    errorProvider.SetError(steuernummerTxt, fehler);
                    return false;
                }
            }
            catch (Exception ex) {
                // Validator exceptions become an error icon instead of escaping from the Validated
                // event.
                errorProvider.SetError(steuernummerTxt, ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Handles Finanzamt Button click
        /// </summary>
        /// <param name="sender">sender of the event</param>
        /// <param name="e">event arguments</param>
        private void finanzamtBn_Click(object sender, EventArgs e) {
            if (steuerpflicht != null) {
                OeffEinrichtung fa = steuerpflicht.FA;
                if (Selector.ShowDialogOeffEinrichtungen(this, Laufwerk, OeffEinrichtungExtendedTypes.Finanzamt, ref fa)) {
                    // Revalidates because the number check depends on the tax office's Nummer. The
                    // cast gives null if the selection is not a Finanzamt.
                    steuerpflicht.FA = fa as Finanzamt;
                    ValidateSteuerNummer();
                }
            }
        }

        /// <summary>
        /// Handles Gemeinde Button click
        /// </summary>
        /// <param name="sender">sender of the event</param>
        /// <param name="e">event arguments</param>
        private void gemeindeBn_Click(object sender, EventArgs e) {
            if (steuerpflicht != null) {
                OeffEinrichtung gemeinde = steuerpflicht.Gemeinde;
                if (Selector.ShowDialogOeffEinrichtungen(this, Laufwerk, OeffEinrichtungExtendedTypes.Gemeinde, ref gemeinde)) {
                    // The tax number check does not use the municipality, so no revalidation
                    // follows.
                    steuerpflicht.Gemeinde = gemeinde as Gemeinde;
                }
            }
        }

        /// <summary>
        /// Validates Steuernummer textbox when focus is lost
        /// </summary>
        /// <param name="sender">sender of the event</param>
        /// <param name="e">event arguments</param>
        private void steuernummerTxt_Validated(object sender, EventArgs e) {
            ValidateSteuerNummer();
        }

        /// <summary>
        /// Handles neu Checkbox checked changed event
        /// </summary>
        /// <param name="sender">sender of the event</param>
        /// <param name="e">event arguments</param>
        private void neuChk_CheckedChanged(object sender, EventArgs e) {
            if (steuerpflicht != null) {
                if (neuChk.Checked) {
                    // wird "neu" überschrieben!
                    steuerpflicht.StNr = EditSteuerpflichtControl.neubeantragung;
                } else {
                    // Clears the number only while it still holds the marker. The Format and Parse
                    // handlers uncheck the box as soon as the text differs from "neu", and that
                    // must not erase a real number the user has just typed.
                    if (string.Equals(steuerpflicht.StNr, EditSteuerpflichtControl.neubeantragung, StringComparison.OrdinalIgnoreCase)) {
                        steuerpflicht.StNr = string.Empty;
                    }
                }
            }
        }

        /// <summary>
        /// Handles CurrtentItemChanged event of the binding source
        /// </summary>
        /// <param name="sender">sender of the event</param>
        /// <param name="e">event arguments</param>
        private void bindingSource_CurrentItemChanged(object sender, EventArgs e) {
            if (steuerpflicht != null && !changingBinding) {
                Changed = true;
                OnSteuerpflichtChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Handles Steuernummer textbox binding format conversion 
        /// </summary>
        /// <param name="sender">sender of the event</param>
        /// <param name="e">event arguments</param>
        private void stNrBinding_Format(object sender, ConvertEventArgs e) {
            if (steuerpflicht == null) return;

            // prüfen, ob im Datenfeld "neu" drinsteht
            neuChk.Checked = string.Equals(steuerpflicht.StNr, EditSteuerpflichtControl.neubeantragung, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Handles Steuernummer textbox binding parse conversion
        /// </summary>
        /// <param name="sender">sender of the event</param>
        /// <param name="e">event arguments</param>
        private void stNrBinding_Parse(object sender, ConvertEventArgs e) {
            if (steuerpflicht == null) return;

            // Syncs the checkbox with the typed text before it is written back. Typing "neu"
            // checks the box, and its handler stores the same marker.
            if (e.Value is string) {
                neuChk.Checked = string.Equals((string)e.Value, EditSteuerpflichtControl.neubeantragung, StringComparison.OrdinalIgnoreCase);
            }
        }

        /// <summary>
        /// Löst das SteuerpflichtChanged Ereignis aus
        /// </summary>
        /// <param name="e">Die Ereignisdaten</param>
        protected virtual void OnSteuerpflichtChanged(EventArgs e) {
            if (SteuerpflichtChanged != null) {
                SteuerpflichtChanged(this, e);
            }
        }
    }
}
