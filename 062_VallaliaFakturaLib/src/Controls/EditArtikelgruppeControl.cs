/*
 * Provides the editor for one article group, used through Initialize first and then either Edit or
 * CreateNew, since every display and creation step reads the runtime environment. The number and
 * description fields on the first tab are data-bound through the binding source, while the four
 * revenue-account and tax-key text boxes on the accounting tab are read-only and are filled by the
 * two Display methods whenever an account changes. Account selection goes through an external
 * selection dialog and can optionally push the chosen account down to all subgroups, saving them
 * immediately through the article repository.
 */
using System;
using System.Windows;
using System.Windows.Forms;
using Vallalia.Data;
using Vallalia.Data.Faktura.Models;
using Vallalia.Data.Faktura.Models.Extensions;
using Vallalia.Data.Faktura.Repositories;
using Vallalia.Rechnungswesen;
using DrariRia;
using DrariRia.UI.Models;
using DrariRia.UI.Views.Starters;

namespace Vallalia.FakturaLib.Controls
{
    using EventArgs = System.EventArgs;
    public partial class EditArtikelgruppeControl : UserControl
    {
        /// <summary>
        /// Working instance that the binding source and all buttons modify; for Edit it is a copy,
        /// so the caller's object stays untouched until the caller decides otherwise.
        /// </summary>
        private Artikelgruppe _artikelgruppe;
        /// <summary>
        /// The caller's original instance from Edit, kept so RestoreArtikelgruppe can hand it back;
        /// CreateNew does not set it.
        /// </summary>
        private Artikelgruppe _backupArtikelgruppe;
        private RuntimeEnvironment _runtimeEnvironment;

        public EditArtikelgruppeControl()
        {
            InitializeComponent();
        }

        public Artikelgruppe Artikelgruppe
        {
            get { return _artikelgruppe; }
        }

        /// <summary>
        /// Set only after subgroup updates were sent to the repository; Edit resets it to false,
        /// CreateNew leaves it unchanged.
        /// </summary>
        internal bool UntergruppenChanged { get; private set; }

        public void Initialize(
            RuntimeEnvironment runtimeEnvironment)
        {
            _runtimeEnvironment = runtimeEnvironment ?? throw new ArgumentNullException(nameof(runtimeEnvironment));
        }

        public void Edit(Artikelgruppe artikelgruppe)
        {
            // The original is stored as backup and only its copy is edited, so cancelling can
            // discard changes by restoring the backup.
            _backupArtikelgruppe = artikelgruppe ?? throw new ArgumentNullException(nameof(artikelgruppe));

            _artikelgruppe = artikelgruppe.Copy();
            UntergruppenChanged = false;

            // Rebinding replaces the previous group in the bound number and description fields;
            // account fields are not bound and need the two Display calls.
            artikelgruppeBindingSource.DataSource = _artikelgruppe;
            DisplaySachkonten();
            DisplaySteuerschluessel();
        }

        public void CreateNew(Artikelgruppe artikelgruppe)
        {
            // The new group gets the current mandant's id and the passed group as parent; a null
            // argument creates a top-level group.
            _artikelgruppe = new Artikelgruppe(
                new FakturaArtikelgruppeBase() { MandantId = _runtimeEnvironment.Mandant.Id },
                null,
                artikelgruppe);

            if (artikelgruppe != null)
            {
                // The new group is attached to the parent's children right away, so the parent's
                // collection holds it before anything is saved.
                artikelgruppe.Childs.Add(_artikelgruppe);
            }
            artikelgruppeBindingSource.DataSource = _artikelgruppe;
            DisplaySachkonten();
            DisplaySteuerschluessel();
        }

        /// <summary>
        /// Makes the Artikelgruppe property return the original instance again; it does nothing
        /// when no Edit call has set a backup.
        /// </summary>
        public void RestoreArtikelgruppe()
        {
            if (_backupArtikelgruppe != null)
            {
                _artikelgruppe = _backupArtikelgruppe;
            }
        }

        private void DisplaySachkonten()
        {
            // The account plan number for today determines which account number GetKontonummer
            // shows for each account.
            long kpNummer = _runtimeEnvironment.GetKontenplannummer(DateTime.Now);

            erloeskontoTextBox.Text = GetSachkontenText(
                _artikelgruppe.DbData.ErloeskontoInlandId, kpNummer);
            erloeskontoEuTextBox.Text = GetSachkontenText(
                _artikelgruppe.DbData.ErloeskontoEGId, kpNummer);
            erloeskontoAuslandTextBox.Text = GetSachkontenText(
                _artikelgruppe.DbData.ErloeskontoAuslandId, kpNummer);
            erloeskontoDreizehnbTextBox.Text = GetSachkontenText(
                _artikelgruppe.DbData.ErloeskontoDreizehnBId, kpNummer);
        }

        /// <summary>
        /// An id of 0 means no account assigned and yields an empty box; an id whose lookup returns
        /// null yields null.
        /// </summary>
        private string GetSachkontenText(long sachkontoId, long kontenplannr)
        {
            if (sachkontoId == 0)
            {
                return string.Empty;
            }
            Sachkonto sachkonto = _runtimeEnvironment.GetSachkonto(sachkontoId);
            return sachkonto?.GetKontonummer(kontenplannr);
        }

        private void DisplaySteuerschluessel()
        {
            steuerschluesselInlandTextBox.Text = GetSteuerschluesselText(
                _artikelgruppe.DbData.ErloeskontoInlandId, DateTime.Now);
            steuerschluesselEuTextBox.Text = GetSteuerschluesselText(
                _artikelgruppe.DbData.ErloeskontoEGId, DateTime.Now);
            steuerschluesselAuslandTextBox.Text = GetSteuerschluesselText(
                _artikelgruppe.DbData.ErloeskontoAuslandId, DateTime.Now);
            steuerschluesselDreizehnbTextBox.Text = GetSteuerschluesselText(
                _artikelgruppe.DbData.ErloeskontoDreizehnBId, DateTime.Now);
        }

        /// <summary>
        /// The tax key is read from the account's current data, not from the group's own
        /// SteuerschluesselId, and its plan-specific data is resolved for the given date and that
        /// date's plan id.
        /// </summary>
        private string GetSteuerschluesselText(
            long sachkontoId, DateTime stichtag)
        {
            if (sachkontoId == 0)
            {
                return string.Empty;
            }

            Sachkonto kontoStamm = _runtimeEnvironment.GetSachkonto(sachkontoId);
            Steuerschluessel steuerschluessel = null;
            // If the account or its current data is null, the lifted comparison is false and no
            // tax key is loaded.
            if (kontoStamm?.CurrentDaten?.SteuerschluesselId > 0) 
            {
                steuerschluessel = _runtimeEnvironment.GetSteuerschluessel(
                    kontoStamm.CurrentDaten.SteuerschluesselId);
            }

            var sStammDaten =
                steuerschluessel?.FindDatenWithPlanId(
                    stichtag, _runtimeEnvironment.GetKontenplanId(stichtag));

            if (sStammDaten != null)
            {
                // Shown as number and description separated by a space; any missing step along the
                // way ends in an empty string.
                return $"{steuerschluessel.Nummer} {sStammDaten.Bezeichnung}";
            }

            return string.Empty;
        }

        /// <summary>
        /// Maps the account type to the current id so the dialog can preselect it; 0 preselects
        /// nothing.
        /// </summary>
        private void StartSachkontenSelection(Erloeskontotyp edit)
        {
            long selectId = 0;
            switch (edit)
            {
                case Erloeskontotyp.Inland:
                    selectId = _artikelgruppe.DbData.ErloeskontoInlandId;
                    break;
                case Erloeskontotyp.Eu:
                    selectId = _artikelgruppe.DbData.ErloeskontoEGId;
                    break;
                case Erloeskontotyp.Ausland:
                    selectId = _artikelgruppe.DbData.ErloeskontoAuslandId;
                    break;
                case Erloeskontotyp.DreizehnB:
                    selectId = _artikelgruppe.DbData.ErloeskontoDreizehnBId;
                    break;
            }

            // The dialog is owned by the parent form's owner window when one exists, otherwise it
            // opens without an owner.
            System.Windows.Interop.IWin32Window owner = ParentForm?.Owner != null ? new Vallalia.Common.Ui.Utils.WindowWrapper(ParentForm.Owner.Handle) : null;
            long mandantId = _runtimeEnvironment.Mandant.Id;
            Wirtschaftsjahr wj = _runtimeEnvironment.Mandant.FindWirtschaftsjahr(DateTime.Now);
            const bool onlyFakturaRelevant = false;
            var dialogOptions = new SachkontenDialogOptions
            {
                SelectedId = selectId,
                OnlyFakturaRelevant = onlyFakturaRelevant,
                Stichtag = DateTime.Today,
                AllowArchivKontoSelection = true
            };

            // Archived accounts may be chosen and the list is not restricted to billing-relevant
            // accounts; a null result means the user cancelled and nothing changes.
            KontoSearchResult searchResult = KontoDialogStarter.SelectSachkontoDialog(
                owner, mandantId, wj, onlyFakturaRelevant, dialogOptions);

            if (searchResult == null) return;

            Sachkonto sachkonto = _runtimeEnvironment.GetSachkonto(searchResult.Id);

            // automatische Finanzamtschlüsselzuweisung
            if (edit == Erloeskontotyp.Inland)
            {
                // Only the domestic account also copies its tax key onto the group itself.
                _artikelgruppe.DbData.SteuerschluesselId = 
                    sachkonto.CurrentDaten.SteuerschluesselId;
            }
            switch (edit)
            {
                case Erloeskontotyp.Inland:
                    _artikelgruppe.DbData.ErloeskontoInland = sachkonto;
                    break;
                case Erloeskontotyp.Eu:
                    _artikelgruppe.DbData.ErloeskontoEG = sachkonto;
                    break;
                case Erloeskontotyp.Ausland:
                    _artikelgruppe.DbData.ErloeskontoAusland = sachkonto;
                    break;
                case Erloeskontotyp.DreizehnB:
                    _artikelgruppe.DbData.ErloeskontoDreizehnB = sachkonto;
                    break;
            }

            // Both displays are refreshed because the tax-key boxes depend on the accounts just
            // assigned.
            DisplaySachkonten();
            DisplaySteuerschluessel();

            // Propagation is only offered when the group has subgroups, and only the groups
            // returned by SetErloeskonto are saved.
            if (_artikelgruppe.Childs.Count > 0)
            {
                if (System.Windows.Forms.MessageBox.Show(this,
                        @"Ein Erlöskonto hat sich geändert, möchten Sie dieses auch für die Untergruppen setzen?",
                        @"Erlöskontenänderung", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    var updateArtikelgruppen =
                        new System.Collections.Generic.List<FakturaArtikelgruppeBase>(
                            _artikelgruppe.SetErloeskonto(sachkonto.Id, edit));

                    if (updateArtikelgruppen.Count > 0)
                    {
                        try
                        {
                            // Set before the repository call, so it stays true even when the
                            // update throws and the error is only shown.
                            UntergruppenChanged = true;

                            using (var repository =
                                DataFactoryRegistrar.ResolveRepository<IArtikelRepository>())
                            {
                                // The repository is disposed right after this single batch update.
                                repository.FakturaArtikelgruppeBaseUpdateExisting(updateArtikelgruppen);
                            }
                        }
                        catch (Exception ex)
                        {
                            ExceptionHelper.ShowError(this, ex);
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Each select button starts the shared selection with its account type.
        /// </summary>
        private void erloeskontoSelButton_Click(object sender, EventArgs e)
        {
            StartSachkontenSelection(Erloeskontotyp.Inland);
        }

        private void erloeskontoEuButton_Click(object sender, EventArgs e)
        {
            StartSachkontenSelection(Erloeskontotyp.Eu);
        }

        private void erloeskontoAuslandButton_Click(object sender, EventArgs e)
        {
            StartSachkontenSelection(Erloeskontotyp.Ausland);
        }

        private void erloeskontoDreizehnbButton_Click(object sender, EventArgs e)
        {
            StartSachkontenSelection(Erloeskontotyp.DreizehnB);
        }

        /// <summary>
        /// Clearing removes both the id and the account reference and refreshes the boxes; unlike
        /// selection, it does not change SteuerschluesselId or touch subgroups.
        /// </summary>
        private void remErloeskontoSelButton_Click(object sender, EventArgs e)
        {
            _artikelgruppe.DbData.ErloeskontoInlandId = 0;
            _artikelgruppe.DbData.ErloeskontoInland = null;
            DisplaySachkonten();
            DisplaySteuerschluessel();
        }

        private void remErloeskontoEuButton_Click(object sender, EventArgs e)
        {
            _artikelgruppe.DbData.ErloeskontoEGId = 0;
            _artikelgruppe.DbData.ErloeskontoEG = null;
            DisplaySachkonten();
            DisplaySteuerschluessel();
        }

        private void remErloeskontoAuslandButton_Click(object sender, EventArgs e)
        {
            _artikelgruppe.DbData.ErloeskontoAuslandId = 0;
            _artikelgruppe.DbData.ErloeskontoAusland = null;
            DisplaySachkonten();
            DisplaySteuerschluessel();
        }

        private void remErloeskontoDreizehnbButton_Click(object sender, EventArgs e)
        {
            _artikelgruppe.DbData.ErloeskontoDreizehnBId = 0;
            _artikelgruppe.DbData.ErloeskontoDreizehnB = null;
            DisplaySachkonten();
            DisplaySteuerschluessel();
        }
    }
}
