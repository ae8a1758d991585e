/*
 * Binds a single Kontakt to the combo box, text boxes and check boxes through one BindingSource
 * and tracks whether the user has edited it. SetKontakt is the way in: it unhooks the previous
 * object, clears its error marks, rebinds to the new one and resets Changed, with the
 * changingBinding flag keeping that rebind from counting as an edit. While an object is bound, its
 * PropertyChanged events drive the rest: a change to Standard raises KontaktStandardChanged, and a
 * change to Art shows the Rundschreiben row only for e-mail contacts.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Vallalia;
using Vallalia.Common.Controls;
using Vallalia.DALC;
using Vallalia.Connector;
using Vallalia.BusinessObjects;
using Vallalia.Rechnungswesen;

namespace DrariRia.Controls.Edit
{
    /// <summary>
    /// Steuerelement für die Eingabe von Kontakte
    /// </summary>
    [DesignerCategory("UserControl"), Description("Steuerelement für Eingabe der Kommunikationsdaten in die Stammdaten")]
    public partial class EditKontaktControl : EditBaseControl
    {
        private Kontakt kontakt;
        /// <summary>
        /// True only while SetBindings swaps the data source, so the CurrentItemChanged events
        /// fired by that swap do not set Changed.
        /// </summary>
        private bool changingBinding;

        /// <summary>
        /// Sinnlos, aber fest eingebackene Säule des Design-Time-Designers...
        /// </summary>
        public EditKontaktControl()
        {
            InitializeComponent();
            // Must follow InitializeComponent, because the bindings attach to controls created
            // there.
            CreateBindings();
            artCb.DataSource = Enum.GetValues(typeof(Kontaktarten));
        }

        /// <summary>
        /// aktuelle Instanz der Kommunikationsdaten
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Kontakt Kontakt
        {
            get { return kontakt; }
        }

        /// <summary>
        /// Das Ereignis wird ausgelöst wenn sich der Wert des Feldes Standard ändert
        /// </summary>
        [Description("Das Ereignis wird ausgelöst wenn sich der Wert des Feldes Standard ändert")]
        public event EventHandler KontaktStandardChanged;

        /// <summary>
        /// ob die Kontaktart angezeigt werden soll / zur Auswahl steht
        /// </summary>
        [Description("ob die Kontaktart angezeigt werden soll / zur Auswahl steht")]
        public bool VisibleArt
        {
            get { return artPanel.Visible; }
            set { artPanel.Visible = value; }
        }

        private void CreateBindings()
        {
            // Binding to the type first lets the bindings be built before any Kontakt exists; the
            // source still knows Kontakt's properties.
            bindingSource.DataSource = typeof(Kontakt);
            bindingSource.BeginInit();
            // OnPropertyChanged writes each edit straight into the bound Kontakt, which in turn
            // raises its PropertyChanged and the source's CurrentItemChanged.
            artCb.DataBindings.Add("SelectedItem", bindingSource, "Art", false, DataSourceUpdateMode.OnPropertyChanged);
            nummerTxt.DataBindings.Add("Text", bindingSource, "Nummer", false, DataSourceUpdateMode.OnPropertyChanged);
            bemerkungTxt.DataBindings.Add("Text", bindingSource, "Bemerkung", false, DataSourceUpdateMode.OnPropertyChanged);
            privatChk.DataBindings.Add("Checked", bindingSource, "Privat", false, DataSourceUpdateMode.OnPropertyChanged);
            standardChk.DataBindings.Add("Checked", bindingSource, "Standard", false, DataSourceUpdateMode.OnPropertyChanged);
            rundschreibenCheckBox.DataBindings.Add("Checked", bindingSource, "Rundschreiben", false, DataSourceUpdateMode.OnPropertyChanged);
            bindingSource.EndInit();
        }

        /// <summary>
        /// Setzt das Kontakt des Steuerelements
        /// </summary>
        /// <param name="kon"></param>
        /// <param name="connection"></param>
        public void SetKontakt(Kontakt kon, Vallalia.Data.VallaliaDbConnection connection)
        {
            // Passing the already bound instance does nothing, so its Changed state and error
            // marks stay as they are.
            if (kontakt != kon)
            {
                if (kontakt != null) kontakt.PropertyChanged -= kontakt_PropertyChanged;
                // Runs before the field is replaced, because the errors to clear belong to the old
                // object.
                ClearErrors();
                kontakt = kon;
                SetBindings();
                // Visibility is set here from the new object because the Art handler is not
                // attached yet; a null Kontakt hides the row.
                rundschreibenLabel.Visible = kon != null && kon.Art == Kontaktarten.EMail;
                rundschreibenCheckBox.Visible = kon != null && kon.Art == Kontaktarten.EMail;
                Changed = false;
                // Attached last, so the rebinding above raises no Standard or Art reactions.
                if (kontakt != null) kontakt.PropertyChanged += kontakt_PropertyChanged;
            }
        }

        private void ClearErrors()
        {
            if (kontakt != null)
                ClearInvalidBindingErrorsEx(errorProvider, kontakt);
        }

        private void SetBindings()
        {
            changingBinding = true;
            bindingSource.DataSource = typeof(Kontakt);
            // Emptying the text boxes means that with a null Kontakt the fields show nothing
            // instead of the previous object's values.
            nummerTxt.Text = string.Empty;
            bemerkungTxt.Text = string.Empty;
            if (kontakt != null)
                bindingSource.DataSource = kontakt;
            changingBinding = false;
        }

        /// <summary>
        /// Prüft, ob alle Felder so gefüllt sind, dass der Kontakt erstellt werden kann
        /// </summary>
        /// <returns></returns>
        public bool ValidSettings()
        {
            // Without a bound object the result is false and the error marks are left untouched.
            if (kontakt == null) return false;
            // Old marks are removed first so only the current check's errors remain shown.
            ClearErrors();
            return !InvalidBindingFieldsEx(errorProvider, kontakt);
        }

        private void artCb_SelectionChangeCommitted(object sender, EventArgs e)
        {
            nummerTxt.Focus();
            artCb.Focus();
        }

        internal void FocusFirstField()
        {
            artCb.Focus();
        }

        private void kontakt_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (string.Equals("Standard", e.PropertyName, StringComparison.Ordinal))
            {
                OnKontaktStandardChanged(EventArgs.Empty);
            }
            if (string.Equals("Art", e.PropertyName, StringComparison.Ordinal))
            {
                // With no bound object the null-conditional comparison is false, which hides the
                // row.
                rundschreibenLabel.Visible = kontakt?.Art == Kontaktarten.EMail;
                rundschreibenCheckBox.Visible = kontakt?.Art == Kontaktarten.EMail;
            }
        }

        private void bindingSource_CurrentItemChanged(object sender, EventArgs e)
        {
            // Edits count only when an object is bound and no rebind is in progress.
            if (kontakt != null && !changingBinding)
                Changed = true;
        }

        /// <summary>
        /// Synchrone Ereignisauslösung des Ereignisses KontaktStandardChanged, erbende Klassen, sollten diese Methode im Zweifelsfall aufrufen, diese löst das Ereignis nach einer Fehlerüberprüfung aus
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnKontaktStandardChanged(EventArgs e)
        {
            // Copying the delegate to a local means a handler removed between the null check and
            // the call cannot cause a null reference.
            var control = this.KontaktStandardChanged;
            control?.Invoke(this, e);
        }
    }
}
