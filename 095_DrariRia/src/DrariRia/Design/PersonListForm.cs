/*
 * Shows persons in a list on the left and the selected person in an edit control on the right, and
 * can also act as a selection dialog whose choice is read from the Person property. Init reads an
 * optional key date from the text box, loads the edit control and then the list over one shared
 * connection, and skips reloading while the date is unchanged. Add, edit, convert, closing and
 * (with editing allowed) take-over first pass through PersonSaveCheck, which offers to save and
 * then writes saved persons back into the list's binding list. Edits are gated by CheckPermission
 * against the authenticated account, and list status goes either to StatusChanged subscribers or
 * to the form's own label and progress bar.
 */
using Vallalia;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Vallalia.Data;
using Vallalia.ComponentModel;
using Vallalia.Common;
using Vallalia.Common.Controls;
using Vallalia.Security;
using System.Data.Common;
using System.Globalization;
using Vallalia.ComponentModel.Design;
using DrariRia.Controls.Edit;
using DrariRia.Controls;
using static Vallalia.Data.VallaliaDbUtils;

namespace DrariRia.Design
{
    internal class PersonListForm : PositionedForm, IStammChildForm, ISupportCancel, INotifyStatusChanged, ISupportDebug
    {
        /// <summary>
        /// Gets the personen particular flags.
        /// </summary>
        /// <value>The personen particular.</value>
        private PersonExtendedTypes personenTypen;

        /// <summary>
        /// Passed to every connection, manager pool, manager and authentication lookup in this
        /// form; the constructor rejects null and empty values.
        /// </summary>
        private readonly string laufwerk;

        /// <summary>
        /// Id to preselect when the form is shown; only values above zero are used, so zero means
        /// no preselection.
        /// </summary>
        private readonly long selectedPerson;

        /// <summary>
        /// Decides the settings subkey, whether a double-click starts editing or returns the
        /// person, whether a selection change loads the edit control, and whether take-over asks to
        /// save first.
        /// </summary>
        private readonly bool allowEdit;

        /// <summary>
        /// Only read by SettingsSubKeyName, where it takes precedence over allowEdit.
        /// </summary>
        private readonly bool mdiChild;

        /// <summary>
        /// Result for the caller: set by take-over and by double-click without editing, and set to
        /// null by the none button, all of which close with DialogResult.OK.
        /// </summary>
        private PersonExtended person;

        /// <summary>
        /// Assigned as the form's Site in the constructor and disposed and set to null in Dispose.
        /// </summary>
        private BaseObjectDesignerHost designerHost;

        /// <summary>
        /// False until Init has completed a load; Reload clears it so the next Init loads even when
        /// the key date is unchanged.
        /// </summary>
        private bool secondRun = false;

        /// <summary>
        /// Key date of the last completed load, null when none was entered; Init compares it with
        /// the current text so re-entering the same date does not reload.
        /// </summary>
        private DateTime? lastStichtag = null;

        /// <summary>
        /// A prepared person that PersonAddNat or PersonAddJur uses instead of a fresh object when
        /// its type matches, clearing the field so it is used only once.
        /// </summary>
        private Person newPerson;

        /// <summary>
        /// Caches the IsPersonMandant result per person id; entries are only added, so each id is
        /// queried once for the form's lifetime.
        /// </summary>
        private readonly Dictionary<long, bool> _isPersonMandant;

        /// <summary>
        /// Owns the context menu strip and is disposed in Dispose together with it.
        /// </summary>
        private IContainer components;
        private Button uebernehmenBn;
        private Button abbrBn;
        private Button Keine;
        private PersonenControl personenControl;
        private SplitContainer splitContainer;
        private ToolStripEx toolStrip;
        private EditPersonControl editPersonControl;
        private Panel panel1;
        private Panel stichtagPanel;
        private Label label1;
        private TextBox stichtagTxt;
        private ToolStripDropDownButton addPersonStripBn;
        private ToolStripMenuItem addPersonNatStripBn;
        private ToolStripMenuItem addPersonJurStripBn;
        private ToolStripButton savePersonStripBn;
        private ToolStripButton editPersonStripBn;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton editCancelPersonStripBn;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripButton removePersonStripBn;
        private Panel auswButtonPanel;
        private ContextMenuStrip contextMenuStrip;
        private ToolStripMenuItem neuePersonAnlegenToolStripMenuItem;
        private ToolStripMenuItem natürlichePersonToolStripMenuItem;
        private ToolStripMenuItem juristischePersonToolStripMenuItem;
        private ToolStripMenuItem personBearbeitenToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripMenuItem personEntfernenToolStripMenuItem;
        private ToolStripMenuItem convertPersonToolStripMenuItem;
        /// <summary>
        /// Shown and advanced by PersonenControl_StatusChanged only while no one subscribes to
        /// StatusChanged.
        /// </summary>
        private ProgressBar progressBar;
        /// <summary>
        /// Visible only while StatusChanged has no subscribers; CheckStatusStrip toggles it
        /// whenever a handler is added or removed.
        /// </summary>
        private Label statusLabel;
        private ComboBox personTypeComboBox;

        /// <summary>
        /// Written from the calls in Editor.ShowDialogPersonen/ShowMdiPersonen, like PersonForm's constructor: the designer
        /// host carries the validators (the extra ones included) before the controls are created.
        /// </summary>
        /// <param name="allowSelect">guess: shows the take-over and cancel buttons.</param>
        /// <param name="allowKeine">guess: shows the "none" button.</param>
        /// <param name="alternativTitle">guess (the callers pass null): a title instead of the designer's, as in PersonForm.</param>
        public PersonListForm(string laufwerk, PersonExtendedTypes personenTypen, bool allowEdit, bool allowSelect, bool allowKeine, bool mdiChild,
            long selectedPerson, IEnumerable<IBaseObjectValidator> extraValidators, string alternativTitle)
        {
            // An empty string is rejected the same way as null, with ArgumentNullException.
            if (string.IsNullOrEmpty(laufwerk))
                throw new ArgumentNullException("laufwerk");

            this.designerHost = new BaseObjectDesignerHost(this, laufwerk);
            if (extraValidators != null)
            {
                foreach (IBaseObjectValidator extraValidator in extraValidators)
                    this.designerHost.ValidatorService.AddValidator(extraValidator);
            }
            this.Site = this.designerHost;

            this.InitializeComponent();
            // Set after InitializeComponent so it replaces the designer font, which child controls
            // inherit unless they set their own.
            this.Font = SystemFonts.MessageBoxFont;
            this.laufwerk = laufwerk;
            this.personenTypen = personenTypen;
            this.allowEdit = allowEdit;
            this.mdiChild = mdiChild;
            this.selectedPerson = selectedPerson;
            this._isPersonMandant = new Dictionary<long, bool>();

            // The status label and progress bar sit in this panel too, so without selection they
            // are hidden along with the buttons.
            this.auswButtonPanel.Visible = allowSelect;
            this.Keine.Visible = allowKeine;
            // Null or empty keeps the designer title "Kontakte / Personen".
            if (!string.IsNullOrEmpty(alternativTitle))
                this.Text = alternativTitle;
        }

        /// <summary>
        /// Gets the currently selected <see cref="Person"/>.
        /// </summary>
        /// <value>
        /// The person.
        /// </value>
        public PersonExtended Person
        {
            get { return person; }
        }

        /// <summary>
        /// True whenever a key date is entered; PersonStartEdit applies it so records opened at a
        /// key date stay read-only, and uses it to disable the date box only while editing without
        /// a date.
        /// </summary>
        private bool ReadOnly
        {
            get
            {
                return !string.IsNullOrEmpty(stichtagTxt.Text);
            }
        }

        /// <summary>
        /// Gets the subkey name used.
        /// </summary>
        /// <value>The name of the subkey.</value>
        protected internal override string SettingsSubKeyName
        {
            // mdiChild is checked first, so an MDI child gets "MDIList" even with editing allowed;
            // otherwise the edit flag picks "Edit" or "List".
            get
            {
                if (this.mdiChild)
                    return "MDIList";
                if (!this.allowEdit)
                    return "List";
                return "Edit";
            }
        }

        /// <summary>
        /// Raises the <see cref="E:Shown"></see> event.
        /// </summary>
        /// <param name="e">An <see cref="T:System.EventArgs"></see> that contains the event data.</param>
        protected override void OnShown(EventArgs e)
        {
            // Loading runs synchronously on the UI thread, so the form is painted first and the
            // user sees it behind the wait cursor.
            base.OnShown(e);

            // UI aufbauen lassen
            this.Refresh();

            #region AppStat

            // Any failure during start-up is shown and closes the form, so the caller gets no
            // half-loaded window.
            try
            {
                // nur im Einzelplatzmodus

                if (AuthContext.Mode == AuthenticationMode.Singleuser)
                {
                    IAccount account = AuthContext.GetAuthenticatedUser(this.laufwerk, true);

                    // Without an authenticated account in single-user mode this returns before
                    // preselection and Init, leaving the list empty.
                    if (account == null)
                        return;

                    AppStatWriter.Collect(this.laufwerk, 2300518, account.SBNummer, 1);
                }

                #region Person vormerken

                // merken für das Suchen nach der ID im Binding List (SelectPersonIdIfLoaded),
                // falls eine ID schon übergeben wurde.

                if (this.selectedPerson > 0)
                {
                    // Runs before Init so the id is known when Display fills the list.
                    personenControl.SelectPersonIdIfLoaded(this.selectedPerson);

                }

                #endregion

                // secondRun is still false here, so this first call always loads.
                Init();

            }
            catch (Exception ex)
            {
                ExceptionHandler.Show(this, ex);
                this.Close();
            }

            #endregion
        }

        /// <summary>
        /// Prüft vor dem Schliessen des Formulars, ob die Unternehmen gespeichert werden sollen.
        /// </summary>
        /// <param name="e">The <see cref="CancelEventArgs"/> instance containing the event data.</param>
        protected override void OnClosing(CancelEventArgs e)
        {
            // Base handlers run first; the save check only runs if none of them cancelled.
            base.OnClosing(e);

            if (!e.Cancel)
            {
                // A cancelled save prompt, missing permission or a failed save keeps the form
                // open.
                if (!PersonSaveCheck(true))
                {
                    e.Cancel = true;
                }
            }
        }


        private void Init()
        {
            // Init expects StichtagTxt_Validated to have normalised the text to dd.MM.yyyy, since
            // ParseExact accepts only that pattern and throws FormatException otherwise.
            DateTime? stichtag = null;

            // Stichtag wenn dann einlesen
            if (!string.IsNullOrEmpty(stichtagTxt.Text))
                stichtag = DateTime.ParseExact(stichtagTxt.Text, "dd.MM.yyyy", CultureInfo.InvariantCulture);

            // Loads on the first run and whenever the date differs from the last load; for
            // example, changing from no date to 01.01.2020 reloads, while validating 01.01.2020
            // again does nothing.
            if (!this.secondRun || (stichtag != this.lastStichtag))
            {
                #region initalisieren

                try
                {
                    // The finally block restores the cursor even when loading throws; exceptions
                    // still reach the caller, which shows them.
                    this.Cursor = Cursors.WaitCursor;

                    // aktuell selektierten Kontakt merken
                    long selectedId = personenControl.SelectedPersonId;

                    using (VallaliaDbConnection connection = MainManager.GetConnection(this.laufwerk))
                    {
                        /* die config für das Personen und für das Person-Bearbeiten - Control MUSS als erstes initialisiert werden,
                         * da die Rechteprüfung über den Stichtag läuft, sonst wird es unnötig oft gezogen       */
                        this.Refresh();
                        // Receives null when no date is entered, while the list below gets
                        // DateTime.MinValue for the same case.
                        this.editPersonControl.Init(this.laufwerk, stichtag, connection);
                        this.Refresh();

                        {
                            this.personenControl.Display(this.laufwerk, connection, stichtag.GetValueOrDefault(DateTime.MinValue), this.personenTypen);
                            
                            // selectedId was read before Display rebuilt the list, so the previous
                            // selection is restored; zero means nothing was selected.
                            if (selectedId > 0)
                            {
                                personenControl.SelectedPersonId = selectedId;
                            }
                        }
                    }

                    // Updated only after both controls loaded, so a failed load leaves the old
                    // state and the next Init tries again.
                    this.secondRun = true;
                    this.lastStichtag = stichtag;
                }
                finally
                {
                    this.Cursor = Cursors.Default;
                }

                #endregion

            }
        }

        /// <summary>
        /// While the list is loading, the button only stops the load; the form otherwise closes
        /// through OnClosing and its save check.
        /// </summary>
        private void AbbrBn_Click(object sender, EventArgs e)
        {
            // Resetting DialogResult keeps a modal form open, so the user can choose again after
            // the load stops.
            if (personenControl.IsBusy)
            {
                // abbruch durch user, dialogresult unterdrücken
                this.DialogResult = DialogResult.None;
                
                // thread abbrechen

                personenControl.Cancel();

                return;
            }
            else
            {
                Close();
            }

        }

        /// <summary>
        /// Commits or discards a pending edit, then returns the list selection as the result.
        /// </summary>
        private void UebernehmenBn_Click(object sender, EventArgs e)
        {
            if (allowEdit)
            {
                // prüfen, ob PERSON in Bearbeitung ist
                if (!PersonSaveCheck(true))
                    return;
            }

            // Read after the save check because a save moves the selection to the saved person, so
            // that person is what is returned.
            person = personenControl.SelectedPerson;

            if (person == null)
            {
                MessageBox.Show(this, "Bitte wählen Sie eine Person aus.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            // Close runs OnClosing again, but by now nothing is in edit, so its save check passes
            // without a prompt.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// Returns OK with a null person, which callers can tell apart from a cancelled dialog.
        /// </summary>
        private void Keine_Click(object sender, EventArgs e)
        {
            person = null;
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        #region Dispose

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();

            // The field is set to null so a second Dispose call does not dispose the host again.
            if (disposing && designerHost != null)
            {
                designerHost.Dispose();
                designerHost = null;
            }

            base.Dispose(disposing);
        }

        #endregion

        #region IStammChildForm

        /// <summary>
        /// Gets a value indicating whether this instance has tool strip.
        /// </summary>
        /// <value><c>true</c> if this instance has tool strip; otherwise, <c>false</c>.</value>
        public bool HasToolStrip
        {
            get { return true; }
        }

        /// <summary>
        /// Gets the tool strip.
        /// </summary>
        /// <value>The tool strip.</value>
        public ToolStrip ToolStrip
        {
            get { return toolStrip; }
        }

        /// <summary>
        /// Erzwingt das Neuladen der Daten (F5)
        /// </summary>
        public void Reload()
        {
            // Clearing the flag forces Init to load even though the key date stays the same.
            this.secondRun = false;

            Init();
        }

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.Control.KeyUp" /> event.
        /// </summary>
        /// <param name="e">A <see cref="T:System.Windows.Forms.KeyEventArgs" /> that contains the event data.</param>
        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);

            // As an MDI child the form does not react to F5 itself; KeyPreview lets it see the key
            // from focused child controls.
            if ((!this.IsMdiChild) && e.KeyData == Keys.F5)
            {
                Reload();
            }
        }

        /// <summary>
        /// Custom accessors store handlers in the private event and then update the status label's
        /// visibility.
        /// </summary>
        public event StatusChangedEventHandler StatusChanged
        {
            add 
            { 
                statusChanged += value;
                CheckStatusStrip();
            }
            remove 
            { 
                statusChanged -= value;
                CheckStatusStrip();
            }

        }

        /// <summary>
        /// Backing event; PersonenControl_StatusChanged forwards to it when it has handlers instead
        /// of updating the form's own controls.
        /// </summary>
        private event StatusChangedEventHandler statusChanged;
        
        private void CheckStatusStrip()
        {
            // The label is shown only when nobody else displays the status.
            statusLabel.Visible = statusChanged == null;
        }

        #endregion

        #region Person convert

        /// <summary>
        /// Converts the selected person between natural and juristic after a confirmation, then
        /// reloads the list when the converter or an error calls for it.
        /// </summary>
        private void ConvertCurrentPerson()
        {
            // A pending edit must be resolved first, so the conversion works on saved data.
            if (!this.PersonSaveCheck(true))
                return;

            // Person auswählen
            PersonExtended selectedPerson = personenControl.SelectedPerson;
            if (selectedPerson == null)
                return;

            // Stays false when the user declines or a foreign key or in-use error is reported,
            // leaving the list as it is.
            bool reload = false;

            try
            {
                switch (selectedPerson.PersonenTyp)
                {
                    // Both confirmation prompts default to No through Button2, so pressing Enter
                    // does not convert.
                    case PersonExtendedTypes.Natuerliche:
                        if (MessageBox.Show(this, string.Format(Vallalia.Properties.Resources.ConvertNat2JurWarning, selectedPerson.Name1, selectedPerson.Vorname1),
                            "Person umwandeln", MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) != DialogResult.Yes)
                            return;

                        // The converter's return value decides whether the list is reloaded.
                        reload = PersonConverter.NatuerlichToJuristisch(laufwerk, selectedPerson.PersonId);
                        break;

                    case PersonExtendedTypes.Juristische:
                        if (MessageBox.Show(this, string.Format(Vallalia.Properties.Resources.ConvertJur2NatWarning, selectedPerson.Name1),
                            "Person umwandeln", MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) != DialogResult.Yes)
                            return;

                        reload = PersonConverter.JuristischToNatuerlich(laufwerk, selectedPerson.PersonId);
                        break;

                    default:
                        MessageBox.Show(this, string.Format("Personen vom Typ {0} können nicht umgewandelt werden.", selectedPerson.PersonenTyp),
                            "Person umwandeln", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                }
            }
            catch (DbException ex)
            {
                // A foreign key violation means existing data refers to the person; the message is
                // shown and nothing is reloaded.
                if (ex.IsForeignKeyViolationException())
                {
                    MessageBox.Show(this, "Die Person kann nicht umgewandelt werden, da bereits Nutzdaten vorhanden sind.",
                        "Person bereits verwendet.", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                else
                {
                    // Other database errors are shown and still trigger a reload so the list
                    // matches the database again.
                    ExceptionHandler.Show(this, ex);
                    reload = true;
                }

            }
            catch (BaseObjectUsedException ex)
            {
                // Shows only the exception message, without a reload.
                MessageBox.Show(this, ex.Message, "Person umwandeln", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            catch (Exception ex)
            {
                ExceptionHandler.Show(this, ex);
                reload = true;
            }

            if (reload)
                Reload();
        }

        #endregion

        #region Person Editing

        /// <summary>
        /// A writable edit control means a person is being edited; null means nothing is pending.
        /// </summary>
        private Person PersonInEdit()
        {
            if (editPersonControl.ReadOnly)
                return null;

            return editPersonControl.Person;
        }

        /// <summary>
        /// Returns true when the caller may go on, meaning nothing was in edit, the user discarded
        /// it, or it was saved; with askForSave false, as from the save button, it saves without
        /// asking.
        /// </summary>
        private bool PersonSaveCheck(bool askForSave)
        {
            // Kontrolle vom Feldbearbeitung der Person.
            editPersonControl.FocusCheck();

            // Person in der Bearbeitung ist vorhanden?
            Person currentEditPerson = PersonInEdit();

            // Nothing in edit, so the caller proceeds without any prompt or permission check.
            if (currentEditPerson == null)
                return true;

            // Without permission the edit stays open and the caller's action is refused.
            if (!CheckPermission())
            {
                return false;
            }

            if (askForSave)
            {
                Activate();
                // Yes falls through to the save below, No discards through PersonEndEdit, and
                // Cancel returns false.
                DialogResult dResult = MessageBox.Show(this,
                    "Möchten Sie die Änderungen speichern?",
                    "Änderungen speichern?", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);

                if (dResult == DialogResult.Cancel)
                    return false;
                else if (dResult == DialogResult.No)
                {
                    PersonEndEdit();
                    return true;
                }
            }

            // nach Änderung speichern
            try
            {
                // When Save returns false the method reaches the final return false and the edit
                // stays open.
                if (editPersonControl.Save())
                {
                    // Suchfilter aufheben

                    personenControl.BindList.RemoveFilter();

                    // neue Person in der Liste auch aktualisieren
                    // ist sie in der Liste? (oben mit der ID)

                    var personenList = new Dictionary<long, Person>(editPersonControl.ChangedPersonen);

                    // The edited person overrides any entry with the same id from ChangedPersonen;
                    // for example, editing id 7 while 7 and 12 changed gives the edited 7 and 12,
                    // each updated once.
                    if (!personenList.ContainsKey(currentEditPerson.Id))
                        personenList.Add(currentEditPerson.Id, currentEditPerson);
                    else
                        personenList[currentEditPerson.Id] = currentEditPerson;

                    foreach (var person in personenList.Values)
                    {
                        PersonExtended existedPerson = null;

                        // Linear search of the binding list by PersonId for each changed person.
                        foreach (PersonExtended ePerson in personenControl.BindList)
                        {
                            if (ePerson.PersonId == person.Id)
                            {
                                existedPerson = ePerson;
                                break;
                            }
                        }

                        // gefunden?
                        if (existedPerson == null)
                        {
                            // passende Unternehmen ist _nicht_ in der Liste, neu hinzufügen
                            personenControl.BindList.Add(new PersonExtended(person));
                        }
                        else
                        {
                            // Namen wurden geändert - Anzeige muss aktualisiert werden

                            PersonExtended exPerson = new PersonExtended(person);

                            // Insert comes before Remove so the new wrapper takes the old
                            // position; for example, with the old entry at 3, the new one goes to
                            // 3, the old one moves to 4 and is removed by reference.
                            int index = personenControl.BindList.IndexOf(existedPerson);

                            personenControl.BindList.Insert(index, exPerson);
                            personenControl.BindList.Remove(existedPerson);
                        }
                    }

                    // Filter aktualisieren

                    personenControl.SetFilter();

                    // markiere die Person in der BindList
                    personenControl.SelectedPersonId = currentEditPerson.Id;

                    // Returns the edit control to a read-only view of the now selected person.
                    PersonEndEdit();
                    return true;
                }
            }
            catch (Exception ex)
            {
                // Errors are shown and false stops the caller's action, leaving the edit open.
                ExceptionHandler.Show(this, ex);
                return false;
            }

            return false;
        }

        /// <summary>
        /// Checks the account's EditPersonen privilege both globally (company 0) and for the active
        /// company, and shows its own message on refusal.
        /// </summary>
        private bool CheckPermission()
        {
            IAccount account = AuthContext.GetAuthenticatedUser(this.laufwerk, true);
            if (account == null)
            {
                return false;
            }

            bool hasGlobalPrivilege = account.CheckPermission(CentralPrivilege.EditPersonen, 0, 0, 0);
            bool hasFirmaPrivilege = account.CheckPermission(CentralPrivilege.EditPersonen, account.ActiveFirmaId, 0, 0);

            Firma firma = account.ActiveFirma as Firma;

            // Without an active company no edit is allowed at all.
            if (firma == null)
            {
                MessageBox.Show(this, "Es sind keine Firmen vorhanden. Bearbeitung nicht möglich.", "Kontakt/Person bearbeiten", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            // Decided from the list selection, not from the person in the edit control.
            PersonExtended person = personenControl.SelectedPerson;

            // Only true when every part of the chain exists and the person has no active company,
            // which needs the global privilege; a missing selection or company list falls to the
            // company privilege branch.
            if (person?.Person?.Firmen?.ContainsAktive == false)
            {
                if (!hasGlobalPrivilege)
                {
                    UserAgent.ShowAccessDenied(this, "Sie dürfen keine globale (für alle Firmen sichtbare) Kontakte/Personen bearbeiten.");
                    return false;
                }
            }
            else if (!hasFirmaPrivilege)
            {
                UserAgent.ShowAccessDenied(this, CentralPrivilege.EditPersonen.GetAccessDeniedMessage(firma.Bezeichnung));
                return false;
            }

            return true;
        }

        /// <summary>
        /// Resolves pending edits and permission, then opens a new natural person in the edit
        /// control without a connection.
        /// </summary>
        private void PersonAddNat()
        {
            // prüfen, ob PERSON in Bearbeitung ist
            if (!this.PersonSaveCheck(true))
                return;

            if (!CheckPermission())
            {
                return;
            }

            // This local shadows the newPerson field.
            Person newPerson;

            // falls im Dialog die Person erstellt wurde

            if (this.newPerson is NatuerlichePerson)
            {
                newPerson = this.newPerson;
                this.newPerson = null;
            }
            else
            {
                newPerson = new NatuerlichePerson();

                using (ManagerPool pool = new ManagerPool(laufwerk))
                {
                    // A freshly created person goes through SetStandardFirmenfreigabe before
                    // editing; a prepared one from the field does not.
                    pool.GetManager<PersonManager>().SetStandardFirmenfreigabe(newPerson);
                }
            }

            try
            {
                // A failure in the edit control is shown and leaves the form as it was.
                PersonStartEdit(newPerson, null);
            }
            catch (Exception ex)
            {
                ExceptionHandler.Show(this, ex);
            }

        }

        /// <summary>
        /// Same sequence as PersonAddNat, for juristic persons.
        /// </summary>
        private void PersonAddJur()
        {
            // prüfen, ob PERSON in Bearbeitung ist
            if (!this.PersonSaveCheck(true))
                return;

            if (!CheckPermission())
            {
                return;
            }

            Person newPerson;

            // falls im Dialog die Person erstellt wurde

            if (this.newPerson is JuristischePerson)
            {
                newPerson = this.newPerson;
                this.newPerson = null;
            }
            else
            {
                newPerson = new JuristischePerson();

                using (ManagerPool pool = new ManagerPool(laufwerk))
                {
                    pool.GetManager<PersonManager>().SetStandardFirmenfreigabe(newPerson);
                }
            }

            try
            {
                PersonStartEdit(newPerson, null);
            }
            catch (Exception ex)
            {
                ExceptionHandler.Show(this, ex);
            }

        }

        /// <summary>
        /// Loads the full record of the selected person through the manager for its type and opens
        /// it in the edit control.
        /// </summary>
        private void PersonStartEdit()
        {
            // Returns before any prompt when nothing is selected.
            if (personenControl.SelectedPerson == null)
                return;

            // prüfen, ob PERSON in Bearbeitung ist
            if (!this.PersonSaveCheck(true))
                return;

            if (!CheckPermission())
            {
                return;
            }

            // eine Person ausgewaehlt?
            try
            {
                // Kontrolle
                if (personenControl.SelectedPerson == null)
                    return;

                // Read again after the save prompt, because a save can move the selection to the
                // saved person.
                long personID = personenControl.SelectedPerson.PersonId;
                Person person = null;

                // ManagerPool öffnen
                using (ManagerPool pool = new ManagerPool(laufwerk))
                {
                    // Natürliche Person

                    if (personenControl.SelectedPerson.Person is NatuerlichePerson)
                    {
                        NatuerlichePersonManager manager = pool.GetManager<NatuerlichePersonManager>();

                        if (this.editPersonControl.StichtagInit != null)
                            person = (editPersonControl.StichtagInit == null) ? manager.LoadFull<NatuerlichePerson>(personID) : manager.LoadFull<NatuerlichePerson>(personID, editPersonControl.StichtagInit.Value);
                        else
                            person = manager.LoadFull<NatuerlichePerson>(personID);
                    }

                    // Juristische Person

                    else if (personenControl.SelectedPerson.Person is JuristischePerson)
                    {
                        JuristischePersonManager manager = pool.GetManager<JuristischePersonManager>();

                        if (this.editPersonControl.StichtagInit != null)
                            person = (editPersonControl.StichtagInit == null) ? manager.LoadFull<JuristischePerson>(personID) : manager.LoadFull<JuristischePerson>(personID, editPersonControl.StichtagInit.Value);
                        else
                            person = manager.LoadFull<JuristischePerson>(personID);
                    }

                    // Personengesellschaft

                    else if (personenControl.SelectedPerson.Person is Personengesellschaft)
                    {
                        PersonengesellschaftManager manager = pool.GetManager<PersonengesellschaftManager>();

                        if (this.editPersonControl.StichtagInit != null)
                        {
                            person = (editPersonControl.StichtagInit == null) ? manager.LoadFull<Personengesellschaft>(personID) : manager.LoadFull<Personengesellschaft>(personID, editPersonControl.StichtagInit.Value);
                        }
                        else
                        {
                            person = manager.LoadFull<Personengesellschaft>(personID);
                        }
                    }

                    // Passed while the pool is still open so the edit control can use its
                    // connection; for any other type person stays null and the edit control gets
                    // null.
                    PersonStartEdit(person, pool.Connection);
                }

            }
            catch (Exception ex)
            {
                ExceptionHandler.Show(this, ex);
            }
        }

        /// <summary>
        /// Puts a given person into the edit control and applies the key date's read-only state.
        /// </summary>
        private void PersonStartEdit(Person person, VallaliaDbConnection connection)
        {
            // vorsichtshalber zurücksetzen
            editPersonControl.SetPerson(null, null);

            // Cleared with null first, then set, so no state from the previous person remains.
            editPersonControl.SetPerson(person, connection);
            editPersonControl.ReadOnly = ReadOnly;
            // Without a key date the date box is disabled during editing, so the date cannot
            // change under a writable record.
            stichtagTxt.Enabled = ReadOnly;
        }

        /// <summary>
        /// Discards a pending edit without saving and shows the selected list entry read-only
        /// again.
        /// </summary>
        private void PersonEndEdit()
        {
            if (PersonInEdit() != null)
            {
                try
                {
                    // richtig landen oder nur Unternehmen neu zuordnen ?
                    editPersonControl.SetPerson(personenControl.SelectedPerson?.Person, null);
                    // Read-only marks the end of editing for PersonInEdit, and the date box is
                    // enabled again.
                    editPersonControl.ReadOnly = true;
                    stichtagTxt.Enabled = true;
                }
                catch (Exception ex)
                {
                    ExceptionHandler.Show(this, ex);
                }
            }
        }

        /// <summary>
        /// Deletes the selected person after a permission check, an in-use check and a
        /// confirmation.
        /// </summary>
        private void PersonRemove()
        {
            if (!CheckPermission())
            {
                return;
            }

            // prüfen, ob PERSON in Bearbeitung ist
            if (PersonInEdit() != null)
            {
                // Unlike other actions, removal does not offer to save; the user must finish the
                // edit first.
                MessageBox.Show(this,
                    "Es befindet sich zur Zeit eine Person in Bearbeitung.\r\nBitte beenden Sie zuerst die Bearbeitung", "Person in Bearbeitung",
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // eine Person ausgewaehlt?
            PersonExtended selectedPerson = personenControl.SelectedPerson;

            if (selectedPerson == null)
                return;

            try
            {
                #region Personen überprüfung

                string message;

                // prüfen, ob Person verwendet wird
                using (var manager = new PersonManager(this.laufwerk))
                {
                    // The message filled by PersonInUse is shown with a note that deletion is not
                    // possible, and nothing is deleted.
                    if (manager.PersonInUse(selectedPerson.PersonId, out message))
                    {
                        message += Environment.NewLine + Environment.NewLine + "Das Löschen der Person ist nicht möglich.";

                        MessageBox.Show(this, message, "Überprüfung der Person",
                            MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        return;
                    }
                }

                #endregion

                // The prompt shows the person through its string conversion.
                if (MessageBox.Show(this, string.Format("Möchten Sie '{0}' löschen?", selectedPerson.Person), "Person löschen?", MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    // Dispatches to the manager for the concrete type; other types delete nothing,
                    // but the list is still reset.
                    if (selectedPerson.Person is NatuerlichePerson)
                    {
                        using (var manager = new NatuerlichePersonManager(this.laufwerk))
                        {
                            manager.RemoveExisting((NatuerlichePerson)selectedPerson.Person);
                        }
                    }

                    else if (selectedPerson.Person is JuristischePerson)
                    {
                        using (var manager = new JuristischePersonManager(this.laufwerk))
                        {
                            manager.RemoveExisting((JuristischePerson)selectedPerson.Person);
                        }
                    }

                    else if (selectedPerson.Person is Personengesellschaft)
                    {
                        using (var manager = new PersonengesellschaftManager(this.laufwerk))
                        {
                            manager.RemoveExisting((Personengesellschaft)selectedPerson.Person);
                        }
                    }

                    personenControl.ResetList();
                }

            }
            catch (Exception ex)
            {
                ExceptionHandler.Show(this, ex);
            }
        }

        #endregion

        #region Tool Strip Handling

        /// <summary>
        /// Rebuilt on each opening from personenTypen; for example, flags Natuerliche | Juristische
        /// show both items, while Natuerliche alone shows only "Person".
        /// </summary>
        private void AddPersonStripBn_DropDownOpening(object sender, EventArgs e)
        {
            addPersonNatStripBn.Visible = false;
            addPersonJurStripBn.Visible = false;

            if ((personenTypen & PersonExtendedTypes.Natuerliche) == PersonExtendedTypes.Natuerliche)
                addPersonNatStripBn.Visible = true;

            if ((personenTypen & PersonExtendedTypes.Juristische) == PersonExtendedTypes.Juristische)
                addPersonJurStripBn.Visible = true;
        }

        private void AddPersonNatStripBn_Click(object sender, EventArgs e)
        {
            PersonAddNat();
        }

        private void AddPersonJurStripBn_Click(object sender, EventArgs e)
        {
            PersonAddJur();
        }

        private void EditPersonStripBn_Click(object sender, EventArgs e)
        {
            PersonStartEdit();
        }

        private void EditCancelPersonStripBn_Click(object sender, EventArgs e)
        {
            PersonEndEdit();
        }

        private void SavePersonStripBn_Click(object sender, EventArgs e)
        {
            // askForSave false saves directly without the Yes/No/Cancel prompt.
            PersonSaveCheck(false);
        }

        private void RemovePersonStripBn_Click(object sender, EventArgs e)
        {
            PersonRemove();
        }

        private void ConvertPersonToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ConvertCurrentPerson();
        }

        #endregion

        #region Context Menu Handling

        /// <summary>
        /// Sets the convert item's visibility, text and enabled state for the current selection
        /// each time the menu opens.
        /// </summary>
        private void ContextMenuStrip_Opening(object sender, CancelEventArgs e)
        {
            // Hidden by default, so with no selection it stays hidden.
            convertPersonToolStripMenuItem.Visible = false;
            PersonExtended selectedPerson = personenControl.SelectedPerson;
            if (selectedPerson == null)
            {
                convertPersonToolStripMenuItem.Text = "Umwandeln in...";
                convertPersonToolStripMenuItem.Enabled = false;
                return;
            }

            // Persons for whom IsPersonMandant is true never get the convert item; the lookup is
            // cached per id.
            convertPersonToolStripMenuItem.Visible = !IsPersonMandant(selectedPerson.PersonId);

            // Natural persons can become juristic and juristic persons natural; other types get a
            // disabled item.
            switch (selectedPerson.PersonenTyp)
            {
                case PersonExtendedTypes.Natuerliche:
                    convertPersonToolStripMenuItem.Text = "Umwandeln in Unternehmen...";
                    convertPersonToolStripMenuItem.Enabled = true;
                    break;

                case PersonExtendedTypes.Juristische:
                    convertPersonToolStripMenuItem.Text = "Umwandeln in Person...";
                    convertPersonToolStripMenuItem.Enabled = true;
                    break;

                default:
                    convertPersonToolStripMenuItem.Text = "Umwandeln in...";
                    convertPersonToolStripMenuItem.Enabled = false;
                    return;
            }
        }

        /// <summary>
        /// Returns the cached value when present; otherwise asks PersonManager once and stores the
        /// answer, so opening the menu twice on one id queries the database once.
        /// </summary>
        private bool IsPersonMandant(long personId)
        {
            bool value;

            if (_isPersonMandant.TryGetValue(personId, out value))
                return value;

            using (var pool = new ManagerPool(laufwerk))
            {
                value = pool.GetManager<PersonManager>().IsPersonMandant(personId);

                _isPersonMandant.Add(personId, value);

                return value;
            }
        }

        #endregion

        #region Stichtag

        private void StichtagTxt_Validated(object sender, EventArgs e)
        {
            // Datum einlesen (Format dd.MM.yyyy wird erwartet)

            if (!string.IsNullOrEmpty(this.stichtagTxt.Text))
            {
                DateTime tmp;

                // Accepts three patterns with the current culture; for example, "31122023" and
                // "311223" both become "31.12.2023".
                if (DateTime.TryParseExact(stichtagTxt.Text, new[] { "dd.MM.yyyy", "ddMMyyyy", "ddMMyy" }, null, DateTimeStyles.None, out tmp))
                {
                    // Normalised so ReadOnly and Init's ParseExact see one format; unparseable
                    // text is cleared, which means no key date.
                    stichtagTxt.Text = tmp.ToString("dd.MM.yyyy");
                }
                else
                    stichtagTxt.Text = string.Empty;

            }

            try
            {
                // Runs on every validation, but Init only loads when the date differs from the
                // last load, so clearing a set date reloads without one.
                Init();
            }
            catch (Exception ex)
            {
                ExceptionHandler.Show(this, ex);
            }
        }

        private void StichtagTxt_KeyUp(object sender, KeyEventArgs e)
        {
            // Enter moves focus on, which validates the box and so applies the date through Init.
            if (e.KeyCode == Keys.Return)
                this.SelectNextControl(stichtagTxt, true, true, true, true);
        }

        #endregion

        #region DoubleClick

        /// <summary>
        /// Left double-click starts editing when editing is allowed; otherwise it returns the
        /// person under the mouse.
        /// </summary>
        private void PersonenControl_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // double click = auswählen

            if (e.Button == MouseButtons.Left)
            {
                // direkt im Edit-Mode starten

                if (this.allowEdit)
                {
                    this.PersonStartEdit();
                    return;
                }

                // MousePerson is the entry under the pointer; double-clicking outside a row gives
                // null and leaves the dialog open.
                person = personenControl.MousePerson;
                if (person != null)
                {
                    DialogResult = DialogResult.OK;
                    Close();
                }
            }
        }

        /// <summary>
        /// Shows the new selection read-only, but only when editing is allowed and nothing is
        /// pending, so a running edit is not replaced.
        /// </summary>
        private void PersonenControl_SelectionChanged(object sender, EventArgs e)
        {
            try
            {
                if (allowEdit && PersonInEdit() == null)
                {
                    // laufende Editierung entfernen
                    editPersonControl.SetPerson(personenControl.SelectedPerson?.Person, null);
                    editPersonControl.ReadOnly = true; 
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.Show(this, ex);
            }
        }

        /// <summary>
        /// Forwards status to StatusChanged subscribers, or shows it locally when there are none.
        /// </summary>
        private void PersonenControl_StatusChanged(object sender, StatusChangedEventArgs e)
        {
            if (this.statusChanged != null)
            {
                this.statusChanged(this, e);
            }
            else
            {
                if (e != null)
                {
                    // Text is updated only when given, so progress-only events keep the last
                    // message.
                    if (e.StatusText != null)
                    {
                        this.statusLabel.Text = e.StatusText;
                    }

                    switch (e.PercentComplete)
                    {
                        // -2 ends loading: the bar and label are hidden and the selection buttons
                        // are enabled again.
                        case -2:
                            this.progressBar.Visible = false; 
                            Keine.Enabled = true;
                            uebernehmenBn.Enabled = true;
                            this.statusLabel.Visible = false;
                            break;

                        // -1 leaves the bar and buttons unchanged; only the text above may change.
                        case -1:
                            break;

                        // Other values set the bar; for example, 40 shows 40 and, on the first
                        // such event, disables the selection buttons until -2 arrives.
                        default:
                            this.progressBar.Value = e.PercentComplete;

                            if(!this.progressBar.Visible)
                            {
                                this.progressBar.Visible = true;
                                Keine.Enabled = false;
                                uebernehmenBn.Enabled = false;
                            }
                            break;
                    }
                }
            }
        }

        private void PersonTypeComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The selected item is cast to the type flags, so the list replaces the previous type
            // filter.
            this.personenTypen = (PersonExtendedTypes)((ComboBox)sender).SelectedItem;

            // Reload loads even though the key date is unchanged.
            this.Reload();
        }

        #endregion

        #region KeyDown

        /// <summary>
        /// Reacts only to exactly Ctrl+Alt+H; other modifier combinations return.
        /// </summary>
        private void PersonListForm_KeyDown(object sender, KeyEventArgs e)
        {
            // Ctrl + Alt + H

            if (e.KeyData != (Keys.H | Keys.Control | Keys.Alt))
                return;

            // Marked handled before the checks, so the keys are consumed even without a selection.
            e.Handled = true;

            // hat der Anwender Personen markiert?

            if (this.personenControl.SelectedPerson == null)
                return;

            // ist das Hotline-flag doch gesetzt oder muss der User erst irgendein Passwort eingeben?

            if (HotlineMode.ShowPasswordInput(this))
            {
                // After HotlineMode.ShowPasswordInput returns true, the convert item becomes
                // visible and the edit control enters Hotlinemodus.
                convertPersonToolStripMenuItem.Visible = true;
                editPersonControl.Hotlinemodus(true);
            }
        }

        #endregion

        #region ISupportCancel

        /// <summary>
        /// Busy and cancel state come from the list control's load.
        /// </summary>
        public bool IsBusy
        {
            get { return personenControl.IsBusy; }
        }

        public void Cancel()
        {
            personenControl.Cancel();
        }

        /// <summary>
        /// Opens the underlying Person of the selection in Editor.Edit, passing "Id"; without a
        /// selection nothing happens and errors are shown.
        /// </summary>
        void ISupportDebug.EnterDebugMode()
        {
            var person = personenControl.SelectedPerson?.Person;

            if (person == null)
                return;

            try
            {
                Editor.Edit(this, this.laufwerk, person, "Id");
            }
            catch (Exception ex)
            {
                ExceptionHandler.Show(this, ex);
            }
        }
        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.uebernehmenBn = new System.Windows.Forms.Button();
            this.abbrBn = new System.Windows.Forms.Button();
            this.Keine = new System.Windows.Forms.Button();
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.personenControl = new DrariRia.Controls.PersonenControl();
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.neuePersonAnlegenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.natürlichePersonToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.juristischePersonToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.personBearbeitenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.convertPersonToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.personEntfernenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.stichtagPanel = new System.Windows.Forms.Panel();
            this.stichtagTxt = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.personTypeComboBox = new System.Windows.Forms.ComboBox();
            this.editPersonControl = new DrariRia.Controls.Edit.EditPersonControl();
            this.toolStrip = new Vallalia.Common.Controls.ToolStripEx();
            this.addPersonStripBn = new System.Windows.Forms.ToolStripDropDownButton();
            this.addPersonNatStripBn = new System.Windows.Forms.ToolStripMenuItem();
            this.addPersonJurStripBn = new System.Windows.Forms.ToolStripMenuItem();
            this.editPersonStripBn = new System.Windows.Forms.ToolStripButton();
            this.editCancelPersonStripBn = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.savePersonStripBn = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.removePersonStripBn = new System.Windows.Forms.ToolStripButton();
            this.panel1 = new System.Windows.Forms.Panel();
            this.auswButtonPanel = new System.Windows.Forms.Panel();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.statusLabel = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).BeginInit();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.contextMenuStrip.SuspendLayout();
            this.stichtagPanel.SuspendLayout();
            this.toolStrip.SuspendLayout();
            this.panel1.SuspendLayout();
            this.auswButtonPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // uebernehmenBn
            // 
            this.uebernehmenBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.uebernehmenBn.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.uebernehmenBn.Location = new System.Drawing.Point(796, 5);
            this.uebernehmenBn.Name = "uebernehmenBn";
            this.uebernehmenBn.Size = new System.Drawing.Size(78, 23);
            this.uebernehmenBn.TabIndex = 0;
            this.uebernehmenBn.Text = "Übernehmen";
            this.uebernehmenBn.UseVisualStyleBackColor = true;
            this.uebernehmenBn.Click += new System.EventHandler(this.UebernehmenBn_Click);
            // 
            // abbrBn
            // 
            this.abbrBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.abbrBn.Location = new System.Drawing.Point(880, 5);
            this.abbrBn.Name = "abbrBn";
            this.abbrBn.Size = new System.Drawing.Size(78, 23);
            this.abbrBn.TabIndex = 1;
            this.abbrBn.Text = "Abbrechen";
            this.abbrBn.UseVisualStyleBackColor = true;
            this.abbrBn.Click += new System.EventHandler(this.AbbrBn_Click);
            // 
            // Keine
            // 
            this.Keine.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.Keine.Location = new System.Drawing.Point(712, 5);
            this.Keine.Name = "Keine";
            this.Keine.Size = new System.Drawing.Size(78, 23);
            this.Keine.TabIndex = 2;
            this.Keine.Text = "Keine";
            this.Keine.UseVisualStyleBackColor = true;
            this.Keine.Click += new System.EventHandler(this.Keine_Click);
            // 
            // splitContainer
            // 
            this.splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer.Location = new System.Drawing.Point(0, 25);
            this.splitContainer.Name = "splitContainer";
            // 
            // splitContainer.Panel1
            // 
            this.splitContainer.Panel1.Controls.Add(this.personenControl);
            this.splitContainer.Panel1.Controls.Add(this.stichtagPanel);
            // 
            // splitContainer.Panel2
            // 
            this.splitContainer.Panel2.Controls.Add(this.editPersonControl);
            this.splitContainer.Size = new System.Drawing.Size(970, 469);
            this.splitContainer.SplitterDistance = 519;
            this.splitContainer.TabIndex = 4;
            // 
            // personenControl
            // 
            this.personenControl.ContextMenuStrip = this.contextMenuStrip;
            this.personenControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.personenControl.Location = new System.Drawing.Point(0, 26);
            this.personenControl.Name = "personenControl";
            this.personenControl.Size = new System.Drawing.Size(519, 443);
            this.personenControl.TabIndex = 0;
            this.personenControl.SelectionChanged += new System.EventHandler(this.PersonenControl_SelectionChanged);
            this.personenControl.StatusChanged += new Vallalia.ComponentModel.StatusChangedEventHandler(this.PersonenControl_StatusChanged);
            this.personenControl.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.PersonenControl_MouseDoubleClick);
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.neuePersonAnlegenToolStripMenuItem,
            this.personBearbeitenToolStripMenuItem,
            this.convertPersonToolStripMenuItem,
            this.toolStripSeparator3,
            this.personEntfernenToolStripMenuItem});
            this.contextMenuStrip.Name = "contextMenuStrip";
            this.contextMenuStrip.Size = new System.Drawing.Size(187, 98);
            this.contextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.ContextMenuStrip_Opening);
            // 
            // neuePersonAnlegenToolStripMenuItem
            // 
            this.neuePersonAnlegenToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.natürlichePersonToolStripMenuItem,
            this.juristischePersonToolStripMenuItem});
            this.neuePersonAnlegenToolStripMenuItem.Image = Vallalia.Properties.Resources.NewDocument;
            this.neuePersonAnlegenToolStripMenuItem.Name = "neuePersonAnlegenToolStripMenuItem";
            this.neuePersonAnlegenToolStripMenuItem.Size = new System.Drawing.Size(186, 22);
            this.neuePersonAnlegenToolStripMenuItem.Text = "Neue Person anlegen";
            // 
            // natürlichePersonToolStripMenuItem
            // 
            this.natürlichePersonToolStripMenuItem.Name = "natürlichePersonToolStripMenuItem";
            this.natürlichePersonToolStripMenuItem.Size = new System.Drawing.Size(168, 22);
            this.natürlichePersonToolStripMenuItem.Text = "Person";
            this.natürlichePersonToolStripMenuItem.Click += new System.EventHandler(this.AddPersonNatStripBn_Click);
            // 
            // juristischePersonToolStripMenuItem
            // 
            this.juristischePersonToolStripMenuItem.Name = "juristischePersonToolStripMenuItem";
            this.juristischePersonToolStripMenuItem.Size = new System.Drawing.Size(168, 22);
            this.juristischePersonToolStripMenuItem.Text = "Unternehmen";
            this.juristischePersonToolStripMenuItem.Click += new System.EventHandler(this.AddPersonJurStripBn_Click);
            // 
            // personBearbeitenToolStripMenuItem
            // 
            this.personBearbeitenToolStripMenuItem.Image = Vallalia.Properties.Resources.doc_edit;
            this.personBearbeitenToolStripMenuItem.Name = "personBearbeitenToolStripMenuItem";
            this.personBearbeitenToolStripMenuItem.Size = new System.Drawing.Size(186, 22);
            this.personBearbeitenToolStripMenuItem.Text = "Person bearbeiten";
            this.personBearbeitenToolStripMenuItem.Click += new System.EventHandler(this.EditPersonStripBn_Click);
            // 
            // convertPersonToolStripMenuItem
            // 
            this.convertPersonToolStripMenuItem.Enabled = false;
            this.convertPersonToolStripMenuItem.Image = Vallalia.Properties.Resources.ConvertPerson;
            this.convertPersonToolStripMenuItem.Name = "convertPersonToolStripMenuItem";
            this.convertPersonToolStripMenuItem.Size = new System.Drawing.Size(186, 22);
            this.convertPersonToolStripMenuItem.Text = "Umwandeln in...";
            this.convertPersonToolStripMenuItem.Visible = false;
            this.convertPersonToolStripMenuItem.Click += new System.EventHandler(this.ConvertPersonToolStripMenuItem_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(183, 6);
            // 
            // personEntfernenToolStripMenuItem
            // 
            this.personEntfernenToolStripMenuItem.Image = Vallalia.Properties.Resources.Delete;
            this.personEntfernenToolStripMenuItem.Name = "personEntfernenToolStripMenuItem";
            this.personEntfernenToolStripMenuItem.Size = new System.Drawing.Size(186, 22);
            this.personEntfernenToolStripMenuItem.Text = "Person entfernen";
            this.personEntfernenToolStripMenuItem.Click += new System.EventHandler(this.RemovePersonStripBn_Click);
            // 
            // stichtagPanel
            // 
            this.stichtagPanel.Controls.Add(this.stichtagTxt);
            this.stichtagPanel.Controls.Add(this.label1);
            this.stichtagPanel.Controls.Add(this.personTypeComboBox);
            this.stichtagPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.stichtagPanel.Location = new System.Drawing.Point(0, 0);
            this.stichtagPanel.Name = "stichtagPanel";
            this.stichtagPanel.Size = new System.Drawing.Size(519, 26);
            this.stichtagPanel.TabIndex = 1;
            // 
            // stichtagTxt
            // 
            this.stichtagTxt.Location = new System.Drawing.Point(64, 3);
            this.stichtagTxt.Name = "stichtagTxt";
            this.stichtagTxt.Size = new System.Drawing.Size(112, 20);
            this.stichtagTxt.TabIndex = 0;
            this.stichtagTxt.KeyUp += new System.Windows.Forms.KeyEventHandler(this.StichtagTxt_KeyUp);
            this.stichtagTxt.Validated += new System.EventHandler(this.StichtagTxt_Validated);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 6);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(46, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Stichtag";
            // 
            // personTypeComboBox
            // 
            this.personTypeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.personTypeComboBox.FormattingEnabled = true;
            this.personTypeComboBox.Location = new System.Drawing.Point(182, 3);
            this.personTypeComboBox.Name = "personTypeComboBox";
            this.personTypeComboBox.Size = new System.Drawing.Size(153, 21);
            this.personTypeComboBox.TabIndex = 2;
            // 
            // editPersonControl
            // 
            this.editPersonControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.editPersonControl.KeyActionEnterLikeTab = true;
            this.editPersonControl.Location = new System.Drawing.Point(0, 0);
            this.editPersonControl.Name = "editPersonControl";
            this.editPersonControl.ReadOnly = true;
            this.editPersonControl.Size = new System.Drawing.Size(447, 469);
            this.editPersonControl.TabIndex = 0;
            // 
            // toolStrip
            // 
            this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addPersonStripBn,
            this.editPersonStripBn,
            this.editCancelPersonStripBn,
            this.toolStripSeparator1,
            this.savePersonStripBn,
            this.toolStripSeparator2,
            this.removePersonStripBn});
            this.toolStrip.Location = new System.Drawing.Point(0, 0);
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.Size = new System.Drawing.Size(970, 25);
            this.toolStrip.TabIndex = 5;
            this.toolStrip.Text = "toolStrip1";
            // 
            // addPersonStripBn
            // 
            this.addPersonStripBn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.addPersonStripBn.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addPersonNatStripBn,
            this.addPersonJurStripBn});
            this.addPersonStripBn.Image = Vallalia.Properties.Resources.NewDocument;
            this.addPersonStripBn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.addPersonStripBn.Name = "addPersonStripBn";
            this.addPersonStripBn.Size = new System.Drawing.Size(29, 22);
            this.addPersonStripBn.Text = "Neue Natürliche oder Juristische Person anlegen";
            this.addPersonStripBn.DropDownOpening += new System.EventHandler(this.AddPersonStripBn_DropDownOpening);
            // 
            // addPersonNatStripBn
            // 
            this.addPersonNatStripBn.Name = "addPersonNatStripBn";
            this.addPersonNatStripBn.Size = new System.Drawing.Size(147, 22);
            this.addPersonNatStripBn.Text = "Person";
            this.addPersonNatStripBn.Click += new System.EventHandler(this.AddPersonNatStripBn_Click);
            // 
            // addPersonJurStripBn
            // 
            this.addPersonJurStripBn.Name = "addPersonJurStripBn";
            this.addPersonJurStripBn.Size = new System.Drawing.Size(147, 22);
            this.addPersonJurStripBn.Text = "Unternehmen";
            this.addPersonJurStripBn.Click += new System.EventHandler(this.AddPersonJurStripBn_Click);
            // 
            // editPersonStripBn
            // 
            this.editPersonStripBn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.editPersonStripBn.Image = Vallalia.Properties.Resources.doc_edit;
            this.editPersonStripBn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.editPersonStripBn.Name = "editPersonStripBn";
            this.editPersonStripBn.Size = new System.Drawing.Size(23, 22);
            this.editPersonStripBn.Text = "Kontakt bearbeiten";
            this.editPersonStripBn.Click += new System.EventHandler(this.EditPersonStripBn_Click);
            // 
            // editCancelPersonStripBn
            // 
            this.editCancelPersonStripBn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.editCancelPersonStripBn.Image = Vallalia.Properties.Resources.doc_editCancel;
            this.editCancelPersonStripBn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.editCancelPersonStripBn.Name = "editCancelPersonStripBn";
            this.editCancelPersonStripBn.Size = new System.Drawing.Size(23, 22);
            this.editCancelPersonStripBn.Text = "Die aktuelle Bearbeitung abbrechen";
            this.editCancelPersonStripBn.Click += new System.EventHandler(this.EditCancelPersonStripBn_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // savePersonStripBn
            // 
            this.savePersonStripBn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.savePersonStripBn.Image = Vallalia.Properties.Resources.doc_save;
            this.savePersonStripBn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.savePersonStripBn.Name = "savePersonStripBn";
            this.savePersonStripBn.Size = new System.Drawing.Size(23, 22);
            this.savePersonStripBn.Text = "Änderungen speichern";
            this.savePersonStripBn.Click += new System.EventHandler(this.SavePersonStripBn_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // removePersonStripBn
            // 
            this.removePersonStripBn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.removePersonStripBn.Image = Vallalia.Properties.Resources.Delete;
            this.removePersonStripBn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.removePersonStripBn.Name = "removePersonStripBn";
            this.removePersonStripBn.Size = new System.Drawing.Size(23, 22);
            this.removePersonStripBn.Text = "Ausgewählten Kontakt löschen";
            this.removePersonStripBn.Click += new System.EventHandler(this.RemovePersonStripBn_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.splitContainer);
            this.panel1.Controls.Add(this.toolStrip);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(970, 494);
            this.panel1.TabIndex = 6;
            // 
            // auswButtonPanel
            // 
            this.auswButtonPanel.Controls.Add(this.progressBar);
            this.auswButtonPanel.Controls.Add(this.statusLabel);
            this.auswButtonPanel.Controls.Add(this.abbrBn);
            this.auswButtonPanel.Controls.Add(this.uebernehmenBn);
            this.auswButtonPanel.Controls.Add(this.Keine);
            this.auswButtonPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.auswButtonPanel.Location = new System.Drawing.Point(0, 494);
            this.auswButtonPanel.Name = "auswButtonPanel";
            this.auswButtonPanel.Size = new System.Drawing.Size(970, 40);
            this.auswButtonPanel.TabIndex = 7;
            // 
            // progressBar
            // 
            this.progressBar.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.progressBar.Location = new System.Drawing.Point(544, 5);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(162, 23);
            this.progressBar.TabIndex = 4;
            this.progressBar.Visible = false;
            // 
            // statusLabel
            // 
            this.statusLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.statusLabel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.statusLabel.Location = new System.Drawing.Point(12, 5);
            this.statusLabel.Name = "statusLabel";
            this.statusLabel.Size = new System.Drawing.Size(694, 23);
            this.statusLabel.TabIndex = 3;
            this.statusLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.statusLabel.UseMnemonic = false;
            // 
            // PersonListForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(970, 534);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.auswButtonPanel);
            this.InitializeSize = true;
            this.KeyPreview = true;
            this.Name = "PersonListForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Kontakte / Personen";
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.PersonListForm_KeyDown);
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).EndInit();
            this.splitContainer.ResumeLayout(false);
            this.contextMenuStrip.ResumeLayout(false);
            this.stichtagPanel.ResumeLayout(false);
            this.stichtagPanel.PerformLayout();
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.auswButtonPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
