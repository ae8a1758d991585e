/*
 * Event handlers and helpers for the loan editor control, all working on the loan held in the
 * control's darlehen field and reading or writing it through the laufwerk connection. Validation
 * resets every tab icon and then marks with the "Error" image each tab whose part of the loan
 * reports an error. Four cache-backed loaders fetch annuity and repayment collections, both actual
 * and planned, showing a wait cursor while they load. Picker buttons open selector dialogs and
 * copy the choice back into the loan, and Kontoblatt buttons start an external ledger program for
 * the chosen account. Handlers for the interest-interval grid add and remove rows, hide rows
 * flagged as deleted, and convert dates in both directions with empty text standing for an open
 * start or end.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using System.IO;

using C1.Win.C1FlexGrid;

using Vallalia;
using Vallalia.Annuitaet;
using Vallalia.BusinessObjects;
using Vallalia.BusinessObjects.MandantenManagement;
using Vallalia.Common.Controls;
using Vallalia.Common.Controls.Buttons;
using Vallalia.Common.Controls.DataGrid;
using Vallalia.Common.Controls.DataGrid.ImageColumn;
using Vallalia.Common.Controls.Events;
using Vallalia.Common.Controls.TextboxControls;
using Vallalia.Config;
using Vallalia.DALC;
using Vallalia.DALC.MandantenManagement;
using Vallalia.Rechnungswesen;
using Vallalia.Rechnungswesen.Buchen;
using Vallalia.Stamm;
using DrariRia.Controls.Edit;
using Vallalia.UI;

namespace DrariRia.Controls.Edit
{
    public partial class EditMdBestandDarlehenControl : UserControl
    {
        /// <summary>
        /// Returns true when at least one part of the loan reports an error, which is the opposite
        /// sense of a usual "is valid" flag. With no loan loaded it returns false, and the tab
        /// icons are left as they were.
        /// </summary>
        public bool DataValidating()
        {
            if (darlehen == null)
                return false;

            bool hasErrors = false;

            // All tab icons are cleared first, so a tab whose error has since been fixed loses its
            // "Error" image on this pass.
            allgemeinTabPage.ImageKey = string.Empty;
            zinsintervallTabPage.ImageKey = string.Empty;
            ratentilgungTabPage.ImageKey = string.Empty;
            sondertilgungTabPage.ImageKey = string.Empty;
            sicherheitTabPage.ImageKey = string.Empty;
            erfassungskorrekturTabPage.ImageKey = string.Empty;
            kostenstellenTabPage.ImageKey = string.Empty;

            // ErrorWithoutCollections covers the loan's own fields; each child collection below is
            // checked on its own, and its error is shown on the tab that edits it.
            if (!string.IsNullOrEmpty(darlehen.ErrorWithoutCollections))
            {
                allgemeinTabPage.ImageKey = "Error";
                hasErrors = true;
            }

            if (!string.IsNullOrEmpty(darlehen.Zinsintervall.Error))
            {
                zinsintervallTabPage.ImageKey = "Error";
                hasErrors = true;
            }

            if (!string.IsNullOrEmpty(darlehen.Sondertilgung.Error))
            {
                sondertilgungTabPage.ImageKey = "Error";
                hasErrors = true;
            }

            if (!string.IsNullOrEmpty(darlehen.Sicherheiten.Error))
            {
                sicherheitTabPage.ImageKey = "Error";
                hasErrors = true;
            }

            if (!string.IsNullOrEmpty(darlehen.Erfassungskorrekturen.Error))
            {
                erfassungskorrekturTabPage.ImageKey = "Error";
                hasErrors = true;
            }

            if (!string.IsNullOrEmpty(darlehen.Kostenstellen.Error))
            {
                kostenstellenTabPage.ImageKey = "Error";
                hasErrors = true;
            }

            return hasErrors;
        }


        /// <summary>
        /// Keyed cache of annuity schedules: with a cached entry and reload false no load happens;
        /// with reload true the entry is loaded again and replaced; with no entry the collection is
        /// loaded once and added.
        /// </summary>
        private AnnuitaetendarlehenCollection GetAnnuitaetendarlehenCollection(MdBestandDarlehen darlehen, bool reload)
        {
            this.UseWaitCursor = true;
            this.Cursor = Cursors.WaitCursor;
            // A wait cursor is shown during the load; the reset also runs when the manager throws.
            try
            {
            AnnuitaetendarlehenCollection darlehenCollection = null;
            // TryGetValue avoids a second lookup, and Add below is only reached when the key is
            // missing, so it cannot fail on a duplicate key.
            if (annuitaetendarlehenCache.TryGetValue(darlehen, out darlehenCollection))
            {
                if (reload)
                {
                    darlehenCollection = AnnuitaetendarlehenManager.LoadAnnuitaetendarlehenCollection(this.darlehen, laufwerk);
                    annuitaetendarlehenCache[darlehen] = darlehenCollection;
                }
                // The cursor is reset here on the early return and again in the finally block;
                // both set the same values.
                Cursor = Cursors.Default;
                this.UseWaitCursor = false;
                return darlehenCollection;
            }
            AnnuitaetendarlehenCollection darlehenCollection2 = AnnuitaetendarlehenManager.LoadAnnuitaetendarlehenCollection(this.darlehen, laufwerk);
            annuitaetendarlehenCache.Add(darlehen, darlehenCollection2);
            Cursor = Cursors.Default;
            this.UseWaitCursor = false;
            return darlehenCollection2;
            }
            finally
            {
                Cursor = Cursors.Default;
                this.UseWaitCursor = false;
            }
        }
        /// <summary>
        /// Same cache pattern as the annuity loader, for Tilgungsdarlehen schedules held in
        /// tilgungsdarlehenCache; reload true forces a fresh load that replaces the cached entry.
        /// </summary>
        private TilgungsdarlehenCollection GetTilgungsdarlehenCollection(MdBestandDarlehen mdBestandDarlehen, bool reload)
        {
            this.UseWaitCursor = true;
            this.Cursor = Cursors.WaitCursor;
            try
            {
            TilgungsdarlehenCollection darlehenCollection = null;
            // The lookup and the load both use the control's darlehen field.
            if (tilgungsdarlehenCache.TryGetValue(darlehen, out darlehenCollection))
            {
                if (reload)
                {
                    darlehenCollection = TilgungsdarlehenManager.LoadTilgungsdarlehenCollection(darlehen, laufwerk);
                    tilgungsdarlehenCache[darlehen] = darlehenCollection;
                }
                Cursor = Cursors.Default;
                this.UseWaitCursor = false;
                return darlehenCollection;
            }
            TilgungsdarlehenCollection darlehenCollection2 = TilgungsdarlehenManager.LoadTilgungsdarlehenCollection(darlehen, laufwerk);
            tilgungsdarlehenCache.Add(darlehen, darlehenCollection2);
            Cursor = Cursors.Default;
            this.UseWaitCursor = false;
            return darlehenCollection2;
            }
            finally
            {
                Cursor = Cursors.Default;
                this.UseWaitCursor = false;
            }
        }
        /// <summary>
        /// Planning counterpart of the annuity loader, with its own
        /// planungAnnuitaetendarlehenCache, so actual and planned schedules for the same loan are
        /// cached apart.
        /// </summary>
        private AnnuitaetendarlehenCollection GetPlanungAnnuitaetendarlehenCollection(MdBestandDarlehen darlehen, bool reload)
        {
            this.UseWaitCursor = true;
            this.Cursor = Cursors.WaitCursor;
            try
            {
            AnnuitaetendarlehenCollection darlehenCollection = null;
            if (planungAnnuitaetendarlehenCache.TryGetValue(darlehen, out darlehenCollection))
            {
                if (reload)
                {
                    darlehenCollection = AnnuitaetendarlehenManager.LoadPlanungAnnuitaetendarlehenCollection(this.darlehen, laufwerk);
                    planungAnnuitaetendarlehenCache[darlehen] = darlehenCollection;
                }
                Cursor = Cursors.Default;
                this.UseWaitCursor = false;
                return darlehenCollection;
            }
            AnnuitaetendarlehenCollection darlehenCollection2 = AnnuitaetendarlehenManager.LoadPlanungAnnuitaetendarlehenCollection(this.darlehen, laufwerk);
            planungAnnuitaetendarlehenCache.Add(darlehen, darlehenCollection2);
            Cursor = Cursors.Default;
            this.UseWaitCursor = false;
            return darlehenCollection2;
            }
            finally
            {
                Cursor = Cursors.Default;
                this.UseWaitCursor = false;
            }
        }
        /// <summary>
        /// Planning counterpart of the Tilgungsdarlehen loader, cached in
        /// planungTilgungsdarlehenCache and keyed by the control's darlehen field.
        /// </summary>
        private TilgungsdarlehenCollection GetPlanungTilgungsdarlehenCollection(MdBestandDarlehen mdBestandDarlehen, bool reload)
        {
            this.UseWaitCursor = true;
            this.Cursor = Cursors.WaitCursor;
            try
            {
            TilgungsdarlehenCollection darlehenCollection = null;
            if (planungTilgungsdarlehenCache.TryGetValue(darlehen, out darlehenCollection))
            {
                if (reload)
                {
                    darlehenCollection = TilgungsdarlehenManager.LoadPlanungTilgungsdarlehenCollection(darlehen, laufwerk);
                    planungTilgungsdarlehenCache[darlehen] = darlehenCollection;
                }
                Cursor = Cursors.Default;
                this.UseWaitCursor = false;
                return darlehenCollection;
            }
            TilgungsdarlehenCollection darlehenCollection2 = TilgungsdarlehenManager.LoadPlanungTilgungsdarlehenCollection(darlehen, laufwerk);
            planungTilgungsdarlehenCache.Add(darlehen, darlehenCollection2);
            Cursor = Cursors.Default;
            this.UseWaitCursor = false;
            return darlehenCollection2;
            }
            finally
            {
                Cursor = Cursors.Default;
                this.UseWaitCursor = false;
            }
        }

        /// <summary>
        /// The chart of accounts is loaded before the null checks, so a year whose Kontenplan is
        /// not yet loaded is not reported as having none.
        /// </summary>
        private void selKontoButton_Click(object sender, EventArgs e)
        {
            Wirtschaftsjahr wj = darlehen.Mandant.AktuellesWirtschaftsjahrFiBu;
            if (wj != null && !wj.KontenplanLoaded)
            {
                using (WirtschaftsjahrManager manager = new WirtschaftsjahrManager(laufwerk))
                {
                    manager.LoadKontenplan(wj, false);
                }
            }
            if (wj == null)
            {
                MessageBox.Show(this, "Es existiert kein aktuelles Wirtschaftsjahr.", "Kein Wirtschaftsjahr",
                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            if (wj.Kontenplan == null)
            {
                MessageBox.Show(this, "Kein Kontenplan hinterlegt.", "Kein Kontenplan",
                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            // With KontenbezugAusVp only the account number is stored, taken from the accounts of
            // the mandant numbered VbMandantennummer; otherwise a Sachkonto object from the
            // current year's chart is stored.
            if (darlehen.KontenbezugAusVp)
            {
                Konten konten = KontenManager.GetKontenMandant(laufwerk, (uint)darlehen.VbMandantennummer);
                Vallalia.Stamm.Konto konto = KontoAuswahl.GetKonto(konten);
                if (konto != null)
                    darlehen.DarlehenskontoVp = (long)konto.Nummer;
            }
            else
            {
                // The current loan account is passed in as the preselected entry; only the first
                // entry of the returned list is used.
                List<Sachkonto> selKonten = new List<Sachkonto>();
                if (darlehen.Darlehenskonto != null)
                    selKonten.Add(darlehen.Darlehenskonto);
                if (Selector.ShowDialogSachkonten(this, laufwerk, darlehen.MandantId, false, true, wj.Kontenplan.Nummer, null, ref selKonten))
                {
                    if (selKonten != null && selKonten.Count > 0)
                        darlehen.Darlehenskonto = selKonten[0];
                }
            }
            // SetKonten runs after either branch, including when a dialog was cancelled and
            // nothing changed.
            SetKonten();
        }
        /// <summary>
        /// Only a null result counts as "no cost centres"; an empty dictionary still opens the
        /// selector. The selection is written only when the dialog returns true.
        /// </summary>
        private void selKostenstelleButton_Click(object sender, EventArgs e)
        {
            SortedDictionary<long, Vallalia.Rechnungswesen.Kostenstelle> kostenstellen = null;
            using (KostenstelleManager manager = new KostenstelleManager(laufwerk))
            {
                kostenstellen = manager.LoadKostenstellenMandant(darlehen.MandantId);
            }
            if (kostenstellen == null)
            {
                MessageBox.Show(this, "Für diesen Mandanten existieren noch keine Kostenstellen.",
                    "Keine Kostenstellen vorhanden", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            Vallalia.Rechnungswesen.Kostenstelle selectedKostenstelle = null;
            if (Selector.ShowDialogKostenstelleKostentraeger(this, laufwerk, kostenstellen.Values, false,
                ref selectedKostenstelle, null))
            {
                darlehen.Kostenstelle = selectedKostenstelle;
            }
        }
        /// <summary>
        /// The pool is disposed right after the Sachbearbeiter collection is read from it, and the
        /// collection is used after that.
        /// </summary>
        private void selSbButton_Click(object sender, EventArgs e)
        {
            SachbearbeiterCollection sachbearbeiter = null;
            using (ManagerPool pool = new ManagerPool(laufwerk))
            {
                sachbearbeiter = pool.Sachbearbeiter;
            }
            Sachbearbeiter sb = null;
            // With no responsible clerk set, sb stays null and the dialog opens with nothing
            // preselected.
            if (darlehen.Zustaendig != null)
            {
                sb = sachbearbeiter.FindWithNummer(darlehen.Zustaendig.SBNummer);
            }
            if (DrariRia.SachbearbeiterSelector.ShowDialog(this,
                "Sachbearbeiter Auswahl", sachbearbeiter, ref sb))
            {
                darlehen.Zustaendig = sb;
            }
        }

        /// <summary>
        /// The sum of special repayments is computed again after the maximum field has been
        /// validated.
        /// </summary>
        private void textBoxsumMaxSondertilgungTextBox_Validated(object sender, EventArgs e)
        {
            SetSumSondertilgung();
        }

        /// <summary>
        /// Raising on Validated rather than on each keystroke means subscribers see the name once
        /// the user leaves the box.
        /// </summary>
        private void bezeichnungTextBox_Validated(object sender, EventArgs e)
        {
            OnBezeichnungChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Raises BezeichnungChanged when there are subscribers; derived controls can override it
        /// to react first.
        /// </summary>
        protected virtual void OnBezeichnungChanged(EventArgs e)
        {
            if (BezeichnungChanged != null)
                BezeichnungChanged(this, e);
        }
        /// <summary>
        /// A security with Id 0 has no stored record yet and is removed from the collection; one
        /// with an Id stays in the collection and is only flagged Geloescht.
        /// </summary>
        private void removeBestandToolStripButton_Click(object sender, EventArgs e)
        {
            MdBestandSicherheit sicherheit = SelectedSicherheit;
            if (sicherheit != null)
            {
                if (sicherheit.Id == 0L)
                {
                    darlehen.Sicherheiten.Remove(sicherheit);
                }
                else
                {
                    sicherheit.Geloescht = true;
                }
            }
        }

        /// <summary>
        /// The selector is limited to MdBestandart.Grundstueck, and the result is written only when
        /// it really is an MdBestandGrundstueck, so another MdBestandBase returned by the dialog is
        /// ignored.
        /// </summary>
        private void grundstueckSelButton_Click(object sender, EventArgs e)
        {
            MdBestandSicherheit sicherheit = SelectedSicherheit;
            if (sicherheit != null)
            {
                MdBestandBase grundstueck = sicherheit.Grundstueck;
                if (Selector.ShowDialogMandantenbestand(this, laufwerk, darlehen.MandantId,
                        new List<MdBestandart>() { MdBestandart.Grundstueck }, ref grundstueck, "Auswahl Grundstück"))
                {
                    if (grundstueck is MdBestandGrundstueck)
                    {
                        sicherheit.Grundstueck = (MdBestandGrundstueck)grundstueck;
                    }
                }
            }
        }
        /// <summary>
        /// The mortgage picker does the same as the land picker: it opens the Grundstueck selector
        /// and sets the security's Grundstueck.
        /// </summary>
        private void hypothekSelButton_Click(object sender, EventArgs e)
        {
            MdBestandSicherheit sicherheit = SelectedSicherheit;
            if (sicherheit != null)
            {
                MdBestandBase grundstueck = sicherheit.Grundstueck;
                if (Selector.ShowDialogMandantenbestand(this, laufwerk, darlehen.MandantId,
                        new List<MdBestandart>() { MdBestandart.Grundstueck }, ref grundstueck, "Auswahl Grundstück"))
                {
                    if (grundstueck is MdBestandGrundstueck)
                    {
                        sicherheit.Grundstueck = (MdBestandGrundstueck)grundstueck;
                    }
                }
            }
        }
        /// <summary>
        /// The chosen institution is stored with "as Bank", so a selection that is not a Bank sets
        /// the Festgeld bank to null.
        /// </summary>
        private void festgeldBankSelButton_Click(object sender, EventArgs e)
        {
            MdBestandSicherheit sicherheit = SelectedSicherheit;
            if (sicherheit != null)
            {
                OeffEinrichtung bank = sicherheit.FestgeldBankverbindung.Bank;
                if (Selector.ShowDialogOeffEinrichtungen(this, laufwerk,
                    OeffEinrichtungExtendedTypes.Bank, ref bank))
                {
                    sicherheit.FestgeldBankverbindung.Bank = bank as Bank;
                }
            }
        }
        /// <summary>
        /// The person picker offers all person types; the current guarantor is preselected and is
        /// replaced only when the dialog returns true.
        /// </summary>
        private void buergschaftPersonSelButton_Click(object sender, EventArgs e)
        {
            MdBestandSicherheit sicherheit = SelectedSicherheit;
            if (sicherheit != null)
            {
                Person buergschaftPerson = sicherheit.BuergschaftPerson;
                if (Selector.ShowDialogPersonen(this, laufwerk, PersonExtendedTypes.AllePersonen,
                    false, ref buergschaftPerson))
                {
                    sicherheit.BuergschaftPerson = buergschaftPerson;
                }
            }
        }
        /// <summary>
        /// DateTime.MaxValue.Date is the marker for an open-ended date and is shown as empty. For
        /// example, 31.12.9999 formats as an empty field, while 31.12.2030 is left to the normal
        /// formatting.
        /// </summary>
        private void bindingDate_Format(object sender, ConvertEventArgs e)
        {
            if (e.Value is DateTime)
            {
                var tmpDate = ((DateTime)e.Value).Date;
                if (tmpDate == DateTime.MaxValue.Date)
                {
                    e.Value = null;
                }
            }
        }

        /// <summary>
        /// F4 toggles the term unit: Monate becomes Jahre, and Jahre or any other value becomes
        /// Monate.
        /// </summary>
        private void laufzeitTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F4)
            {
                if (darlehen != null)
                {
                    if (darlehen.Laufzeitart == MdBestandLaufzeitart.Monate)
                    {
                        darlehen.Laufzeitart = MdBestandLaufzeitart.Jahre;
                    }
                    else
                    {
                        darlehen.Laufzeitart = MdBestandLaufzeitart.Monate;
                    }
                }
            }
        }

        /// <summary>
        /// Tab contents are filled when the tab is shown; the false arguments ask for the cached
        /// data, and the ReloadData handlers further down pass true to force a fresh load.
        /// </summary>
        private void tabControl_Selected(object sender, TabControlEventArgs e)
        {
            if (e.TabPage == sicherheitTabPage)
            {
                SetSicherheit(SelectedSicherheit);
            }
            else if (e.TabPage == erfassungenTabPage)
            {
                DisplayErfassungen(false);
            }
            else if (e.TabPage == ratentilgungTabPage)
            {
                DisplayRatenTilgung();
            }
            else if (e.TabPage == planungsuebersichtTabPage)
            {
                DisplayPlanung(false);
            }
            else if (e.TabPage == sondertilgungTabPage)
            {
                SetSumSondertilgung();
            }
        }

        private void annuitaetComboBox_SelectionChangeCommitted(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Like the loan-account picker, this one loads the chart of accounts first, so an
        /// unloaded Kontenplan is not reported as missing.
        /// </summary>
        private void zinskontoSelButton_Click(object sender, EventArgs e)
        {
            // The chart of accounts is loaded first, as in the loan-account picker; without a
            // business year or a chart the user gets a message and nothing changes.
            Wirtschaftsjahr wj = darlehen.Mandant.AktuellesWirtschaftsjahrFiBu;
            if (wj != null && !wj.KontenplanLoaded)
            {
                using (WirtschaftsjahrManager manager = new WirtschaftsjahrManager(laufwerk))
                {
                    manager.LoadKontenplan(wj, false);
                }
            }
            if (wj == null)
            {
                MessageBox.Show(this, "Es existiert kein aktuelles Wirtschaftsjahr.", "Kein Wirtschaftsjahr",
                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            if (wj.Kontenplan == null)
            {
                MessageBox.Show(this, "Kein Kontenplan hinterlegt.", "Kein Kontenplan",
                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            // As with the loan account, the VP path stores only the account number in ZinskontoVp,
            // while the other path stores a Sachkonto in Zinskonto.
            if (darlehen.KontenbezugAusVp)
            {
                Konten konten = KontenManager.GetKontenMandant(laufwerk, (uint)darlehen.VbMandantennummer);
                Vallalia.Stamm.Konto konto = KontoAuswahl.GetKonto(konten);
                if (konto != null)
                    darlehen.ZinskontoVp = (long)konto.Nummer;
            }
            else
            {
                List<Sachkonto> selKonten = new List<Sachkonto>();
                if (darlehen.Zinskonto != null)
                    selKonten.Add(darlehen.Zinskonto);
                if (Selector.ShowDialogSachkonten(this, laufwerk, darlehen.MandantId, false, true,
                    wj.Kontenplan.Nummer, null, ref selKonten))
                {
                    if (selKonten != null && selKonten.Count > 0)
                        darlehen.Zinskonto = selKonten[0];
                }
            }
            SetKonten();
        }

        /// <summary>
        /// A reload requested by the entries control forces DisplayErfassungen to bypass its cache.
        /// </summary>
        private void mdBestandDarlehenErfassungenControl_ReloadData(object sender, EventArgs e)
        {
            DisplayErfassungen(true);
        }

        /// <summary>
        /// A reload requested by the planning control forces DisplayPlanung to bypass its cache.
        /// </summary>
        private void planungControl_ReloadData(object sender, EventArgs e)
        {
            DisplayPlanung(true);
        }

        /// <summary>
        /// The main part of the split button opens the picker for whichever kind of source is
        /// already set, with a person taking precedence over a bank and a bank over a Gemeinde.
        /// With none set, the menu opens below the button so the user can pick a kind.
        /// </summary>
        private void zugangVonSplitButton_ButtonClick(object sender, EventArgs e)
        {
            if (darlehen.ZugangVon != null)
            {
                zugangVonPersonToolStripMenuItem.PerformClick();
            }
            else if (darlehen.ZugangVonOeffEinrichtung != null
                && darlehen.ZugangVonOeffEinrichtung is Bank)
            {
                zugangVonBankToolStripMenuItem.PerformClick();
            }
            else if (darlehen.ZugangVonOeffEinrichtung != null
                && darlehen.ZugangVonOeffEinrichtung is Gemeinde)
            {
                zugangVonGemeindeToolStripMenuItem.PerformClick();
            }
            else
            {
                zugangVonContextMenuStrip.Show(zugangVonSplitButton, new Point(
                    zugangVonSplitButton.DisplayRectangle.Left,
                    zugangVonSplitButton.DisplayRectangle.Bottom));
            }
        }

        /// <summary>
        /// Person and institution exclude each other: choosing a person clears
        /// ZugangVonOeffEinrichtung.
        /// </summary>
        private void zugangVonPersonToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Person zugangVon = darlehen.ZugangVon;
            if (Selector.ShowDialogPersonen(this, laufwerk, PersonExtendedTypes.AllePersonen,
                false, ref zugangVon))
            {
                darlehen.ZugangVon = zugangVon;
                darlehen.ZugangVonOeffEinrichtung = null;
            }
        }
        /// <summary>
        /// Choosing a bank clears the person; a selection that is not a Bank is stored as null.
        /// </summary>
        private void zugangVonBankToolStripMenuItem_Click(object sender, EventArgs e)
        {
            OeffEinrichtung bank = darlehen.ZugangVonOeffEinrichtung;
            if (Selector.ShowDialogOeffEinrichtungen(this, laufwerk, OeffEinrichtungExtendedTypes.Bank, ref bank))
            {
                darlehen.ZugangVonOeffEinrichtung = bank as Bank;
                darlehen.ZugangVon = null;
            }
        }

        /// <summary>
        /// Choosing a Gemeinde clears the person; a selection that is not a Gemeinde is stored as
        /// null.
        /// </summary>
        private void zugangVonGemeindeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            OeffEinrichtung bank = darlehen.ZugangVonOeffEinrichtung;
            if (Selector.ShowDialogOeffEinrichtungen(this, laufwerk, OeffEinrichtungExtendedTypes.Gemeinde, ref bank))
            {
                darlehen.ZugangVonOeffEinrichtung = bank as Gemeinde;
                darlehen.ZugangVon = null;
            }
        }

        private void ktoblattKontoButton_Click(object sender, EventArgs e)
        {
            StartKontoblatt(Kontoblatt.Konto);
        }

        private void ktoblattZinsButton_Click(object sender, EventArgs e)
        {
            StartKontoblatt(Kontoblatt.Zins);
        }


        /// <summary>
        /// Checks its preconditions in order (a VbMandantennummer other than 0, an account for the
        /// requested kind, a current business year) and stops with a message at the first one that
        /// fails.
        /// </summary>
        private void StartKontoblatt(Kontoblatt kb)
        {
            if (darlehen.VbMandantennummer == 0)
            {
                MessageBox.Show(this, "Keine Access-Mandant für" +
                    " den Aufruf vom Kontoblatt gefunden.",
                    "Access-Mandant", MessageBoxButtons.OK,
                    MessageBoxIcon.Asterisk);
                return;
            }
            if (kb == Kontoblatt.Konto)
            {
                // Whether an account counts as present depends on the source: a Sachkonto object
                // when KontenbezugAusVp is false, otherwise a number greater than 0.
                if ((!darlehen.KontenbezugAusVp && darlehen.Darlehenskonto == null)
                    || (darlehen.KontenbezugAusVp && darlehen.DarlehenskontoVp <= 0))
                {
                    MessageBox.Show(this, "Keine Darlehenskonto hinterlegt.",
                        "Kein Darlehenskonto", MessageBoxButtons.OK,
                        MessageBoxIcon.Asterisk);
                    return;
                }
            }
            if (kb == Kontoblatt.Zins)
            {
                if ((!darlehen.KontenbezugAusVp && darlehen.Zinskonto == null)
                    || (darlehen.KontenbezugAusVp && darlehen.ZinskontoVp <= 0))
                {
                    MessageBox.Show(this, "Keine Zinskonto hinterlegt.",
                        "Kein Zinskonto", MessageBoxButtons.OK,
                        MessageBoxIcon.Asterisk);
                    return;
                }
            }

            if (darlehen.Mandant.AktuellesWirtschaftsjahrFiBu == null)
            {
                MessageBox.Show(this, "Keine aktuelles Wirtschaftsjahr hinterlegt.",
                    "Kein Wirtschaftsjahr hinterlegt", MessageBoxButtons.OK,
                    MessageBoxIcon.Asterisk);
                return;
            }

            // Only the Sachkonto path needs account assignments and the chart loaded, because
            // GetKontonummer maps the account to the current year's chart number below.
            if (!darlehen.KontenbezugAusVp)
            {
                using (ManagerPool pool = new ManagerPool(laufwerk))
                {
                    if (darlehen.Darlehenskonto != null && !darlehen.Darlehenskonto.KontenzuordnungLoaded)
                    {
                        pool.GetManager<SachkontenManager>().LoadKontenzuordnungen(
                            new List<Sachkonto>() { darlehen.Darlehenskonto }, false);
                    }
                    if (darlehen.Zinskonto != null && !darlehen.Zinskonto.KontenzuordnungLoaded)
                    {
                        pool.GetManager<SachkontenManager>().LoadKontenzuordnungen(
                            new List<Sachkonto>() { darlehen.Zinskonto }, false);
                    }
                    if (darlehen.Mandant.AktuellesWirtschaftsjahrFiBu != null
                        && !darlehen.Mandant.AktuellesWirtschaftsjahrFiBu.KontenplanLoaded)
                    {
                        pool.GetManager<WirtschaftsjahrManager>().LoadKontenplan
                            (darlehen.Mandant.AktuellesWirtschaftsjahrFiBu, false);
                    }
                }
            }
            // Example: with KontenbezugAusVp and DarlehenskontoVp 1800 the number is "1800"; on
            // the Sachkonto path it is whatever GetKontonummer returns for the current chart,
            // possibly empty.
            string kontonummer = string.Empty;
            if (kb == Kontoblatt.Konto)
            {
                if (darlehen.KontenbezugAusVp)
                {
                    kontonummer = darlehen.DarlehenskontoVp.ToString();
                }
                else
                {
                    kontonummer = darlehen.Darlehenskonto.GetKontonummer(darlehen.Mandant.AktuellesWirtschaftsjahrFiBu.Kontenplan.Nummer);
                }
            }
            else if (kb == Kontoblatt.Zins)
            {
                if (darlehen.KontenbezugAusVp)
                {
                    kontonummer = darlehen.ZinskontoVp.ToString();
                }
                else
                {
                    kontonummer = darlehen.Zinskonto.GetKontonummer(darlehen.Mandant.AktuellesWirtschaftsjahrFiBu.Kontenplan.Nummer);
                }
            }

            // An empty result means the account has no number in the current chart, and the
            // program is not started.
            if (string.IsNullOrEmpty(kontonummer))
            {
                MessageBox.Show(this, "Kein passendes Konto für Kontenplan " + darlehen.Mandant.AktuellesWirtschaftsjahrFiBu.Kontenplan.Nummer + " gefunden.",
                    "Kein Darlehenkonto", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            string asp = "0";
            // Example: VbMandantennummer 12 and account "1800" give "/M:12 /K:1800 /BA:1 /ASP:0".
            string arguments = string.Format("/M:{0} /K:{1} /BA:{2} /ASP:{3}", darlehen.VbMandantennummer, kontonummer, 1, asp);
            // The program is started from the local assembly directory only when the file exists;
            // otherwise the call does nothing and shows no message.
            string path = Path.Combine(Winmenue.LocalAssemblyDir, "vallalia.fibu.kontenmanager.exe");
            if (File.Exists(path))
                Process.Start(new ProcessStartInfo(path, arguments)
                {
                    UseShellExecute = false
                });
        }


        /// <summary>
        /// A pending cell edit is committed before the add, then the grid row bound to the new
        /// interval is found and editing starts in its Datum-ab column. If no row matches, nothing
        /// is edited.
        /// </summary>
        private void addZeitintervallToolStripButton_Click(object sender, EventArgs e)
        {
            zinsintervallGrid.FinishEditing();
            MdBestandZinsintervall zinsintervall = darlehen.Zinsintervall.AddZinsintervall();
            foreach (Row row in zinsintervallGrid.Rows)
            {
                MdBestandZinsintervall zins = row.DataSource as MdBestandZinsintervall;
                if (zins != null)
                {
                    if (zins == zinsintervall)
                    {
                        zinsintervallGrid.StartEditing(row.Index, colZiDatumAb);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// A pending edit is committed first so that Current is up to date. As with securities, an
        /// unsaved interval (Id 0) is removed, and a stored one is only flagged Geloescht.
        /// </summary>
        private void removeZeitintervallToolStripButton_Click(object sender, EventArgs e)
        {
            zinsintervallGrid.FinishEditing();
            MdBestandZinsintervall zinsintervall = zinsintervallBindingSource.Current as MdBestandZinsintervall;
            if (zinsintervall != null)
            {
                if (zinsintervall.Id == 0L)
                {
                    darlehen.Zinsintervall.Remove(zinsintervall);
                }
                else
                {
                    zinsintervall.Geloescht = true;
                }
            }
        }
        /// <summary>
        /// Rows of intervals flagged Geloescht are hidden with height 0 instead of being taken out
        /// of the bound list; every other row gets -1, the grid's default height, so a row shows
        /// again once its flag is cleared.
        /// </summary>
        private void zinsintervallGrid_AfterDataRefresh(object sender, ListChangedEventArgs e)
        {
            if (e.ListChangedType == ListChangedType.ItemChanged
                || e.ListChangedType == ListChangedType.ItemAdded
                || e.ListChangedType == ListChangedType.ItemDeleted
                || e.ListChangedType == ListChangedType.Reset)
            {
                foreach (Row row in zinsintervallGrid.Rows)
                {
                    MdBestandZinsintervall zins = row.DataSource as MdBestandZinsintervall;
                    if (zins != null)
                    {
                        if (zins.Geloescht)
                        {
                            row.Height = 0;
                        }
                        else
                        {
                            row.Height = -1;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Any interval that CheckZeitraumsluecke reports as having a gap to its neighbours gets an
        /// error text, which the grid shows on that row.
        /// </summary>
        private void zinsintervallGrid_GetRowErrorInfo(object sender, C1.Win.C1FlexGrid.GetErrorInfoEventArgs e)
        {
            var row = zinsintervallGrid.Rows[e.Row];
            MdBestandZinsintervall zins = row.DataSource as MdBestandZinsintervall;
            if (zins != null)
            {
                if (darlehen.Zinsintervall.CheckZeitraumsluecke(zins))
                {
                    e.ErrorText = "Zu diesem Zinsintervall besteht eine Zeitraumslücke.";
                }
            }
        }

        /// <summary>
        /// Turns typed text into interval dates. Empty text stores the open markers:
        /// DateTime.MinValue.Date for Datum ab and DateTime.MaxValue.Date for Datum bis.
        /// </summary>
        private void zinsintervallGrid_SetUnboundValue(object sender, C1.Win.C1FlexGrid.UnboundValueEventArgs e)
        {
            if (e.Row > -1)
            {
                if (e.Col == colZiDatumAb || e.Col == colZiDatumBis)
                {
                    string val = e.Value.ToString();
                    var row = zinsintervallGrid.Rows[e.Row];
                    MdBestandZinsintervall zins = row.DataSource as MdBestandZinsintervall;
                    if (e.Col == colZiDatumBis && zins != null && string.IsNullOrEmpty(val))
                    {
                        // Endlos Datum wird nicht in der Ansicht des FlexGrids angezeigt.
                        zins.DatumBis = DateTime.MaxValue.Date;
                        return;
                    }
                    else if (e.Col == colZiDatumAb && zins != null && string.IsNullOrEmpty(val))
                    {
                        zins.DatumAb = DateTime.MinValue.Date;
                        return;
                    }

                    DateTime date;
                    // Input is digits only, as "ddMMyy" or "ddMMyyyy" in the current culture. For
                    // example "150324" and "15032024" both give 15.03.2024; text that fails to
                    // parse leaves the interval unchanged.
                    if (zins != null && DateTime.TryParseExact(val, new string[] { "ddMMyy", "ddMMyyyy" }, null,
                        DateTimeStyles.None, out date))
                    {
                        if (e.Col == colZiDatumAb)
                        {
                            zins.DatumAb = date;
                        }
                        else if (e.Col == colZiDatumBis)
                        {
                            // A parsed Datum bis equal to DateTime.MinValue is stored as
                            // DateTime.MaxValue.
                            if (date == DateTime.MinValue)
                            {
                                date = DateTime.MaxValue;
                            }
                            zins.DatumBis = date;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Shows dates as "dd.MM.yyyy", for example 15.03.2024. The open markers (MinValue.Date for
        /// ab, MaxValue.Date for bis) leave the value unset, so those cells appear empty and
        /// round-trip with the empty-text case of the setter.
        /// </summary>
        private void zinsintervallGrid_GetUnboundValue(object sender, C1.Win.C1FlexGrid.UnboundValueEventArgs e)
        {
            if (e.Row > -1)
            {
                if (e.Col == colZiDatumAb || e.Col == colZiDatumBis)
                {
                    var row = zinsintervallGrid.Rows[e.Row];
                    MdBestandZinsintervall zins = row.DataSource as MdBestandZinsintervall;
                    if (zins != null)
                    {
                        if (e.Col == colZiDatumAb && zins.DatumAb != DateTime.MinValue.Date)
                        {
                            e.Value = zins.DatumAb.ToString("dd.MM.yyyy");
                        }
                        else if (e.Col == colZiDatumBis && zins.DatumBis != DateTime.MaxValue.Date)
                        {
                            e.Value = zins.DatumBis.ToString("dd.MM.yyyy");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Each menu entry carries the kind of security it creates; the "Keine" entry adds nothing.
        /// </summary>
        private void addSicherheitToolStripDropDownButton_Click(object sender, EventArgs e)
        {
            SicherheitToolStripMenuItem menuItem = sender as SicherheitToolStripMenuItem;
            if (menuItem != null)
            {
                if (menuItem.ArtSicherheit != MdBestandArtSicherheit.Keine)
                {
                    AddNewSicherheit(menuItem.ArtSicherheit);
                }
            }
        }
        /// <summary>
        /// The new security is added to the loan's collection first and then selected, so the
        /// editor shows it at once.
        /// </summary>
        private void AddNewSicherheit(MdBestandArtSicherheit art)
        {
            SelectSicherheite(darlehen.Sicherheiten.AddNewSicherheit(art));
        }
    }

}
