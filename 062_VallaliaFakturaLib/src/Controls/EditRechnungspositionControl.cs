/*
 * Edits one invoice line by binding a Rechnungsposition to the designer's BindingSource.
 * Initialize must run first, because it supplies the RuntimeEnvironment whose mandant id is used
 * for article lookups and for the autocomplete loader. Edit swaps the bound object, sets the
 * Einzelpreis format and adjusts which fields can be edited for the article's Art, then focuses
 * the article number box. An article is chosen either by typing its number, which validation
 * resolves through the repository, or by pressing F5 to open a selection dialog; both paths
 * reassign Artikel and rerun SetControlsForArtikelart. The + key and Esc in the edit fields raise
 * SubmitRechnungsposition and CancelRechnungspositionEdit for the host to handle.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using Vallalia.Data;
using Vallalia.Data.Faktura.Models;
using Vallalia.Data.Faktura.Repositories;
using Vallalia.FakturaLib.Component;
using Vallalia.FakturaLib.Dialogs;
using Vallalia.FakturaLib.EventArgs;
using Vallalia.FakturaLib.Models;

namespace Vallalia.FakturaLib.Controls
{
    internal partial class EditRechnungspositionControl : UserControl
    {
        /// <summary>
        /// The line being edited; stays null until Edit receives an object, and the F5 and
        /// validation handlers return early while it is null.
        /// </summary>
        private Rechnungsposition _rechnungsposition;
        /// <summary>
        /// Set by Initialize; the F5 dialog and FindArtikel both read it, so Initialize must run
        /// before any article is looked up.
        /// </summary>
        private RuntimeEnvironment _runtimeEnvironment;
        private bool _readonly;
        /// <summary>
        /// Created in Initialize and started by DoSearch; its TaskCompleted event refills the
        /// suggestion list.
        /// </summary>
        private AutoCompleteLoader _autoCompleteLoader;

        public EditRechnungspositionControl()
        {
            InitializeComponent();
        }

        #region Properties

        public Rechnungsposition RechnungspositionInEdit
        {
            get { return this._rechnungsposition; }
        }

        /// <summary>
        /// Setting false unlocks all six inputs, including Menge and Einzelpreis for a text
        /// article, until SetControlsForArtikelart runs again, for example on the next Edit.
        /// </summary>
        public bool ReadOnly
        {
            get { return this._readonly; }
            set
            {
                this._readonly = value;
                this.autoCompleteTextBox.ReadOnly = this._readonly;
                this.mengeTextBox.ReadOnly = this._readonly;
                this.einzelpreisTextBox.ReadOnly = this._readonly;
                this.rabattTextBox.ReadOnly = this._readonly;
                this.bezeichnungTextBox.ReadOnly = this._readonly;
                this.mengenbezExtendedTextBox.ReadOnly = this._readonly;
                this.leistungsdatumVonDateTimePicker.Enabled = !this._readonly;
                this.leistungsdatumBisDateTimePicker.Enabled = !this._readonly;
            }
        }

        #endregion

        /// <summary>
        /// Initialisiert das Control für die Benutzung
        /// </summary>
        public void Initialize(RuntimeEnvironment runtimeEnvironment)
        {
            // A null environment throws here, before any loader is created.
            this._runtimeEnvironment = runtimeEnvironment ?? throw new ArgumentNullException(nameof(runtimeEnvironment));

            this._autoCompleteLoader = new AutoCompleteLoader(this._runtimeEnvironment.Mandant.Id);
            this._autoCompleteLoader.TaskCompleted += this.autoCompleteLoader_TaskCompleted;
        }

        #region Helper

        /// <summary>
        /// Replaces the suggestions with the loaded entries, but calls Trigger only while the box
        /// still has focus, so a result that arrives after the user has moved on does not act on
        /// another field.
        /// </summary>
        private void autoCompleteLoader_TaskCompleted(object sender, AutoCompleteAsyncCompletedEventArgs e)
        {
            this.autoCompleteTextBox.Items.Clear();
            this.autoCompleteTextBox.Items.AddRange(e.Entries);

            if (this.autoCompleteTextBox.Focused == true)
            {
                this.autoCompleteTextBox.Trigger();
            }
        }

        /// <summary>
        /// Bearbeiten einer Rechnungsposition
        /// </summary>
        public void Edit(Rechnungsposition rechnungsposition)
        {
            _rechnungsposition = rechnungsposition;
            // Runs before rebinding so the new position is shown with its article's decimal
            // places; for a null position or a non-price article the previous format string stays
            // in place.
            SetEinzelpreisFormat();

            if (_rechnungsposition != null)
            {
                rechnungspositionBindingSource.DataSource = _rechnungsposition;
            }
            else
            {
                // Binding to the type clears the fields while keeping the column schema the
                // bindings need.
                rechnungspositionBindingSource.DataSource = typeof(Rechnungsposition);
            }

            SetControlsForArtikelart();

            this.autoCompleteTextBox.Focus();
        }

        /// <summary>
        /// For example, NachkommastellenPreis 3 gives "C3", so an Einzelpreis of 1.5 is shown as
        /// currency with three decimal places.
        /// </summary>
        private void SetEinzelpreisFormat()
        {
            if (_rechnungsposition != null)
            {
                if (_rechnungsposition.Artikel is PreisartikelBase art)
                {
                    foreach (Binding m in this.einzelpreisTextBox.DataBindings)
                    {
                        m.FormatString = $"C{art.NachkommastellenPreis}";
                    }
                }
            }
        }

        private void SetMengenLabel()
        {
            // Replaces the label only when the article has a Mengenbezeichnung object, using its
            // Bezeichnung; otherwise the current text is kept.
            this.mengeLabel.Text = this._rechnungsposition?.Artikel?.DbData?.Mengenbezeichnung != null ? this._rechnungsposition?.Artikel?.DbData?.Mengenbezeichnung.Bezeichnung : this.mengeLabel.Text;
        }

        private void SetControlsForArtikelart()
        {
            // In read-only mode nothing is unlocked, so the state set by the ReadOnly setter wins.
            if (ReadOnly)
            {
                return;
            }

            if (_rechnungsposition?.Artikel?.Art == ArtikelArt.Text) // guess: the text article (Fremdartikel in another version): no quantity or price, only a name
            {
                this.autoCompleteTextBox.ReadOnly = false;
                this.mengeTextBox.ReadOnly = true;
                this.einzelpreisTextBox.ReadOnly = true;
                this.rabattTextBox.ReadOnly = true;
                this.bezeichnungTextBox.ReadOnly = false;
            }
            else
            {
                this.autoCompleteTextBox.ReadOnly = false;
                this.mengeTextBox.ReadOnly = false;
                this.einzelpreisTextBox.ReadOnly = false;
                this.rabattTextBox.ReadOnly = false;
                this.bezeichnungTextBox.ReadOnly = false;
            }

            // Time articles enter the quantity as a time; every other Art enters it as a decimal.
            if (_rechnungsposition?.Artikel?.Art == ArtikelArt.Zeit)
            {
                this.mengeLabel.Text = "Zeit";
                this.mengeTextBox.Input = ExtendedTextBox.InputType.Time;
            }
            else
            {
                this.mengeLabel.Text = "Menge";
                this.mengeTextBox.Input = ExtendedTextBox.InputType.Decimal;
            }

            // This runs last, so an article's Mengenbezeichnung replaces the "Zeit"/"Menge" text
            // set above. Without one, the text set above stays.
            SetMengenLabel();
        }

        #endregion

        private void artikelnummerTextBox_KeyF5KeyDown(object sender, System.EventArgs e)
        {
            if (_rechnungsposition == null)
            {
                return;
            }

            // On a final invoice (Endgueltig true) F5 cannot change the article; a missing
            // RechnungsBase counts as not final.
            if (_rechnungsposition.DbData.RechnungsBase?.Endgueltig == true)
            {
                return;
            }

            // The typed text becomes the dialog's search term.
            var term = this.autoCompleteTextBox.Text;

            using (var frm = new ArtikelSelectionDialog(this._runtimeEnvironment, term))
            {
                if (frm.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }

                // Für alle Felder müssen wir die Eigenschaften laden
                ArtikelBase selectedArtikel;
                using (var rep = DataFactoryRegistrar.ResolveRepository<IArtikelRepository>())
                {
                    selectedArtikel = rep.LoadRequiredProperties(frm.SelectedArtikel);
                }

                this._rechnungsposition.Artikel = selectedArtikel;
            }

            SetControlsForArtikelart();

            // Focus moves to the first field that can still be edited: Bezeichnung for text
            // articles, because their Menge is read-only.
            if (this._rechnungsposition.Artikel?.Art == ArtikelArt.Text) // guess: as above
            {
                bezeichnungTextBox.Focus();
            }
            else
            {
                mengeTextBox.Focus();
            }
        }

        private void artikelnummerTextBox_Validating(object sender, CancelEventArgs e)
        {
            if (_rechnungsposition == null)
            {
                return;
            }

            // Any sender that is not a TextBox is ignored.
            var artikelnummerTextBox = sender as TextBox;
            if (artikelnummerTextBox == null)
            {
                return;
            }

            // An empty number passes validation and leaves the current Artikel unchanged.
            if (string.IsNullOrEmpty(artikelnummerTextBox.Text) == true)
            {
                return;
            }

            // An unchanged number skips the repository lookup and only reapplies the price format.
            if (this._rechnungsposition.Artikel != null && _rechnungsposition.Artikel.Nummer == artikelnummerTextBox.Text)
            {
                SetEinzelpreisFormat();
                return;
            }

            try
            {
                ArtikelBase selectedArtikel;
                using (var rep = DataFactoryRegistrar.ResolveRepository<IArtikelRepository>())
                {
                    selectedArtikel = rep.FindArtikel(artikelnummerTextBox.Text, this._runtimeEnvironment.Mandant.Id);
                }

                if (selectedArtikel != null)
                {
                    this._rechnungsposition.Artikel = selectedArtikel;

                    SetControlsForArtikelart();
                }
                else
                {
                    // An unknown number cancels validation, which keeps focus in the article box.
                    e.Cancel = true;
                }
            }
            catch (Exception ex)
            {
                // A lookup error is shown to the user and also cancels, so focus stays in the box.
                ExceptionHelper.ShowError(this, ex);

                e.Cancel = true;
            }

            // Reached after both a successful and a cancelled lookup, so the format always follows
            // the article currently on the position.
            SetEinzelpreisFormat();
        }

        private void keyDown_KeyAddKeyDown(object sender, System.EventArgs e)
        {
            OnSubmitRechnungsposition();
        }

        private void keyEsc_KeyEscKeyDown(object sender, System.EventArgs e)
        {
            OnCancelRechnungspositionEdit();
        }

        protected virtual void OnSubmitRechnungsposition()
        {
            // Raised by the + key from any bound edit field; the host decides whether to store the
            // line.
            SubmitRechnungsposition?.Invoke(this, System.EventArgs.Empty);
        }

        [Description("Wird gefeuert, wenn die Rechnungsposition endgültig bearbeitet wurde (sobald die +-Taste gedrückt wird).")]
        public event EventHandler SubmitRechnungsposition;

        protected virtual void OnCancelRechnungspositionEdit()
        {
            CancelRechnungspositionEdit?.Invoke(this, System.EventArgs.Empty);
        }

        [Description("Wird gefeuert, wenn die Bearbeitung abgebrochen werden soll (Bspw. durch drücken der ESC-Taste in einem Bearbeitungscontrol).")]
        public event EventHandler CancelRechnungspositionEdit;

        /// <summary>
        /// Shared by the Menge and Mengenbezeichnung boxes: ResetBindings(false) re-reads every
        /// bound value, without changing the schema, so the read-only amount fields show what the
        /// object now holds.
        /// </summary>
        private void mengeTextBox_Leave(object sender, System.EventArgs e)
        {
            rechnungspositionBindingSource.ResetBindings(false);
        }

        private void autoCompleteTextBox_DoSearch(object sender, System.EventArgs e)
        {
            // The list is cleared at once; empty text starts no load, so the list stays empty.
            this.autoCompleteTextBox.Items.Clear();
            if (string.IsNullOrEmpty(this.autoCompleteTextBox.Text) == false)
            {
                this._autoCompleteLoader.Start(this.autoCompleteTextBox.Text);
            }
        }
    }
}
