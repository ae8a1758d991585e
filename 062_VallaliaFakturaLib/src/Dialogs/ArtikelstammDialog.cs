/*
 * Lets a user browse articles and article groups and edit them by switching among three pages of
 * one hidden-tabs control: the search list, the article editor and the group editor. Events from
 * the list control first pass a permission check, then select an editor page and load the item
 * into it. Back buttons ask whether to save unsaved changes, or else restore them, before
 * returning to the list. Saving validates the input, checks that the number is free for the
 * current Mandant, stores the item through a repository, reloads the editor with the stored result
 * and refreshes the list.
 */
using Vallalia.Data;
using Vallalia.Data.Faktura.Repositories;
using Vallalia.Data.Faktura.Statics;
using Vallalia.FakturaLib.EventArgs;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Vallalia.FakturaLib.Dialogs
{
    internal sealed partial class ArtikelstammDialog : Vallalia.Common.PositionedForm
    {
        /// <summary>
        /// Shared with all three child controls. It supplies the user rights, the Mandant id used
        /// in the number checks, and help display.
        /// </summary>
        private readonly RuntimeEnvironment _runtimeEnvironment;

        public ArtikelstammDialog(RuntimeEnvironment runtimeEnvironment)
        {
            InitializeComponent();
            // Replaces the designer font after InitializeComponent. Child controls that inherit
            // the form font follow it.
            Font = SystemFonts.MessageBoxFont;

            _runtimeEnvironment = runtimeEnvironment;

            // Each child control receives the environment here, before the Display and Edit calls
            // that come later from OnShown and the event handlers.
            artikelListControl.Initialize(_runtimeEnvironment);
            editArtikelControl.Initialize(_runtimeEnvironment);
            editArtikelgruppeControl.Initialize(_runtimeEnvironment);
        }

        protected override void OnShown(System.EventArgs e)
        {
            base.OnShown(e);

            // The dialog always starts on the search page when shown, then loads the list
            // contents.
            artikelHiddenTabsTabControl.SelectedTab = artikelsearchTabPage;
            artikelListControl.Display();
        }

        /// <summary>
        /// Returns true when the user holds the article-edit right. Otherwise it shows an
        /// information box and returns false, and callers then return without leaving the current
        /// page. Article groups are guarded by this same right.
        /// </summary>
        private bool CheckEditArtikelPrivilege()
        {
            if (_runtimeEnvironment.Benutzerrechte.ArtikelBearbeiten)
            {
                return true;
            }
            else
            {
                MessageBox.Show(this, "Sie verfügen nicht über ausreichend Berechtigungen um Artikel neu anzulegen oder zu bearbeiten.",
                                "Berechtigung", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
        }

        private void backArtikelToolStripButton_Click(object sender, System.EventArgs e)
        {
            // A null Artikel counts as unchanged, so the handler goes straight back to the search
            // page.
            if (editArtikelControl.Artikel?.Changed ?? false)
            {
                if (MessageBox.Show(this, "Möchten Sie den Artikel speichern?", "Artikel", MessageBoxButtons.YesNo,
                                    MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    // A failed save stays on the editor; validation, duplicate-number and
                    // exception failures have each already shown a message.
                    if (!SaveArtikel())
                    {
                        return;
                    }
                }
                else
                {
                    // Declining to save discards the edits by restoring the article before the
                    // page is left.
                    editArtikelControl.RestoreArtikel();
                }
            }

            artikelHiddenTabsTabControl.SelectedTab = artikelsearchTabPage;
        }

        private void artikelListControl_ConfirmSelection(object sender, System.EventArgs e)
        {
            if (!CheckEditArtikelPrivilege())
            {
                return;
            }

            // The page is switched first, then the selected list entry is loaded into the editor.
            artikelHiddenTabsTabControl.SelectedTab = editArtikelTabPage;
            editArtikelControl.Edit(artikelListControl.SelectedArtikelBase);
        }

        private void artikelListControl_AddNewArtikel(object sender, ArtikelgruppeEventArgs e)
        {
            if (!CheckEditArtikelPrivilege())
            {
                return;
            }

            artikelHiddenTabsTabControl.SelectedTab = editArtikelTabPage;
            // A new article starts as ArtikelArt.Einheit and receives the group carried by the
            // event.
            editArtikelControl.CreateNew(e.Artikelgruppe, ArtikelArt.Einheit);
        }

        private void artikelListControl_CopyArtikel(object sender, ArtikelEventArgs e)
        {
            if (!CheckEditArtikelPrivilege())
            {
                return;
            }

            artikelHiddenTabsTabControl.SelectedTab = editArtikelTabPage;
            // The editor works on a copy from CopyManager, not on the listed article itself.
            editArtikelControl.Edit(CopyManager.Copy(e.Artikel));
        }

        private void artikelListControl_EditArtikel(object sender, ArtikelEventArgs e)
        {
            if (!CheckEditArtikelPrivilege())
            {
                return;
            }

            artikelHiddenTabsTabControl.SelectedTab = editArtikelTabPage;
            editArtikelControl.Edit(e.Artikel);
        }

        private void saveArtikelToolStripButton_Click(object sender, System.EventArgs e)
        {
            SaveArtikel();
        }

        /// <summary>
        /// Returns true only when validation, the number check and the save all pass; the back
        /// handler relies on this to decide whether to leave the page.
        /// </summary>
        private bool SaveArtikel()
        {
            var artikel = editArtikelControl.Artikel;
            var ap = artikel as Vallalia.Data.Faktura.Models.PreisartikelBase;
            // ap is null for articles that are not PreisartikelBase. The ?. then yields null, and
            // IsNullOrEmpty(null) is true, so the price check passes for them.
            if (!string.IsNullOrEmpty(((System.ComponentModel.IDataErrorInfo)artikel).Error) || !string.IsNullOrEmpty(ap?.Artikelpreise.Error))
            {
                MessageBox.Show(this, "Überprüfen Sie Ihre Angaben.", "Fehlende Angaben",
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            try
            {
                // Each repository instance is disposed right after its single call, so the number
                // check and the save use separate instances.
                using (var artikelRepository = DataFactoryRegistrar.ResolveRepository<IArtikelRepository>())
                {
                    if (!artikelRepository.IsArtikelnummerVerfuegbar(artikel, ((BaseObject)_runtimeEnvironment.Mandant).Id))
                    {
                        MessageBox.Show(this, "Die Artikelnummer ist bereits vergeben.",
                                        "Artikelnummer", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;
                    }
                }
                Vallalia.Data.Faktura.Models.ArtikelBase savedArtikel;
                using (var artikelRepository = DataFactoryRegistrar.ResolveRepository<IArtikelRepository>())
                {
                    savedArtikel = artikelRepository.SaveArtikel(artikel);
                }

                // The editor is reloaded with the object the repository returned, replacing the
                // edited instance. The list is refreshed so it shows the saved state.
                editArtikelControl.Edit(savedArtikel);
                artikelListControl.Display();
            }
            catch (Exception exception)
            {
                // Exceptions from resolving or calling the repository are shown to the user and
                // reported to the caller as a failed save.
                ExceptionHelper.ShowError(this, exception);
                return false;
            }

            return true;
        }

        private void ArtikelstammDialog_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            // Opens help topic "1013" only if no earlier handler has already marked the request
            // handled.
            if (!hlpevent.Handled)
            {
                _runtimeEnvironment?.ShowHelp(this, HelpNavigator.TopicId, "1013");
            }
        }

        private void backArtikelgruppeToolStripButton_Click(object sender, System.EventArgs e)
        {
            if (editArtikelgruppeControl.Artikelgruppe?.Changed ?? false)
            {
                if (MessageBox.Show(this, "Möchten Sie die Artikelgruppe speichern?",
                                    "Artikelgruppe", MessageBoxButtons.YesNo,
                                    MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    if (!SaveArtikelgruppe())
                    {
                        return;
                    }
                }
                else
                {
                    editArtikelgruppeControl.RestoreArtikelgruppe();
                }
            }
            else if (editArtikelgruppeControl.UntergruppenChanged)
            {
                // With no unsaved changes to the group itself, the list is still refreshed when
                // the editor reports changed subgroups. The save path refreshes on its own, and
                // the restore path does not refresh.
                artikelListControl.Display();
            }

            artikelHiddenTabsTabControl.SelectedTab = artikelsearchTabPage;
        }

        private bool SaveArtikelgruppe()
        {
            var artikelgruppe = editArtikelgruppeControl.Artikelgruppe;
            // With no group loaded, the method returns false without showing a message.
            if (artikelgruppe == null)
            {
                return false;
            }

            if (!string.IsNullOrEmpty(((System.ComponentModel.IDataErrorInfo)artikelgruppe).Error))
            {
                MessageBox.Show(this, "Überprüfen Sie Ihre Angaben.", "Fehlende Angaben",
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            try
            {
                using (var artikelRepository = DataFactoryRegistrar.ResolveRepository<IArtikelRepository>())
                {
                    // Both the availability check and the save work on the group's DbData rather
                    // than on the wrapper object.
                    if (!artikelRepository.IsArtikelgruppennummerVerfuegbar(artikelgruppe.DbData, ((BaseObject)_runtimeEnvironment.Mandant).Id))
                    {
                        MessageBox.Show(this, "Die Artikelnummer ist bereits vergeben.",
                                        "Artikelnummer", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;
                    }
                }
                using (var artikelRepository = DataFactoryRegistrar.ResolveRepository<IArtikelRepository>())
                {
                    DrariRia.FakturaArtikelgruppeBase remoteDbData = artikelRepository.SaveArtikelgruppe(artikelgruppe.DbData);
                    // The wrapper now points at the data the repository returned, so the same
                    // group object is kept and reloaded into the editor below.
                    artikelgruppe.UpdateDbDataReference(remoteDbData);
                }

                editArtikelgruppeControl.Edit(artikelgruppe);
                artikelListControl.Display();
            }
            catch (Exception exception)
            {
                ExceptionHelper.ShowError(this, exception);
                return false;
            }

            return true;
        }

        private void artikelListControl_EditArtikelgruppe(object sender, ArtikelgruppeEventArgs e)
        {
            if (!CheckEditArtikelPrivilege())
            {
                return;
            }

            artikelHiddenTabsTabControl.SelectedTab = editArtikelgruppeTabPage;
            editArtikelgruppeControl.Edit(e.Artikelgruppe);
        }

        private void artikelListControl_AddNewArtikelgruppe(object sender, ArtikelgruppeEventArgs e)
        {
            if (!CheckEditArtikelPrivilege())
            {
                return;
            }

            artikelHiddenTabsTabControl.SelectedTab = editArtikelgruppeTabPage;
            editArtikelgruppeControl.CreateNew(e.Artikelgruppe);
        }

        private void saveArtikelgruppeToolStripButton_Click(object sender, System.EventArgs e)
        {
            SaveArtikelgruppe();
        }
    }
}
