/*
 * A user control that edits one Betriebsstaette through betriebsstaetteBindingSource; its text
 * boxes and check boxes bind to properties of that object, and errorProvider shows that object's
 * errors. Init stores the drive string that every dialog and ManagerPool below receives. Edit then
 * either binds an object and enables the control, or rebinds to the bare type and disables it. The
 * menu and button handlers let the user create, select or edit the company or the Gemeinde, then
 * reload the company data and refresh the bound item. ValidateData reports the state of the bound
 * object.
 */
#region NameSpaces

using System;
using System.Windows.Forms;
using System.ComponentModel;
using Vallalia;
using Vallalia.Common;
using DrariRia.MDI;

#endregion

namespace DrariRia.Controls.Edit
{
    internal sealed partial class EditBetriebsstaetteControl : UserControl
    {
        public EditBetriebsstaetteControl()
        {
            this.InitializeComponent();

            // BackColor
            this.BackColor = VallaliaColorTable.StammBackColor;

            // disable - wird aktiviert wenn Person mit Stammdaten gefüllt wurde
            this.Enabled = false;
        }

        #region Fields

        /// <summary>
        /// Drive string from Init; it stays null until Init runs, and the handlers pass it on
        /// unchecked.
        /// </summary>
        private string _laufwerk;

        #endregion

        #region Properties

        private Betriebsstaette CurrentEditBetriebsstaette
        {
            // Yields null while the source holds only the type, as after Edit with null, so every
            // handler returns early in that case.
            get { return this.betriebsstaetteBindingSource.DataSource as Betriebsstaette; }
        }

        #endregion

        #region Public Methods

        public void Init(string laufwerk)
        {
            // An empty string is rejected like null, with the same exception.
            if (String.IsNullOrEmpty(laufwerk))
                throw new ArgumentNullException("laufwerk");
            _laufwerk = laufwerk;
        }

        public void Edit(string laufwerk, Betriebsstaette betriebsstaette)
        {
            if (betriebsstaette != null)
            {
                this.Enabled = true;
                this.betriebsstaetteBindingSource.DataSource = betriebsstaette;
            }
            else
            {
                // Resetting DataSource to the type keeps the bindings' column layout but drops the
                // previous object.
                this.betriebsstaetteBindingSource.DataSource = typeof(Betriebsstaette);
                this.Enabled = false;
            }
        }

        #endregion

        #region Internal Methods

        internal bool ValidateData()
        {
            Betriebsstaette cc = this.CurrentEditBetriebsstaette;
            // With nothing bound there is nothing to check, so the data counts as valid.
            if (cc == null)
                return true;

            return String.IsNullOrEmpty(cc.Error);
        }

        #endregion

        #region EventHandlers

        private void resetBetriebsstaetteBindingSource_Validated(object sender, EventArgs e)
        {
            // The two date text boxes bind without OnPropertyChanged, so they write on validation;
            // resetting afterwards makes every bound control re-read the object.
            this.betriebsstaetteBindingSource.ResetBindings(false);
        }

        public void FocusOnGueltigAb()
        {
            this.gueltigAbTextBox.Focus();
        }

        private void createUnternehmenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Betriebsstaette cc = this.CurrentEditBetriebsstaette;
            if (cc == null)
                return;
            // A null result means nothing was created, and the company stays as it was.
            JuristischePerson person = PersonEditor.CreateBetriebsstaetteKontakt(this, _laufwerk, "Allgemein", null, DateTime.MinValue);
            if (person != null)
            {
                cc.Unternehmen = person;
                this.LoadUnternehmenAnschrift(cc);
            }
        }

        private void selectUnternehmenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Betriebsstaette cc = this.CurrentEditBetriebsstaette;
            if (cc == null)
                return;
            Person person = null;
            // The company is replaced only when the dialog returns true and a person was chosen;
            // the cast assumes the selector returned a JuristischePerson.
            if (Selector.ShowDialogPersonen(this, _laufwerk, PersonExtendedTypes.JuristischePerson, false, false, ref person) && person != null)
            {
                cc.Unternehmen = (JuristischePerson)person;
                this.LoadUnternehmenAnschrift(cc);
            }
        }

        private void contextMenuStrip_Opening(object sender, CancelEventArgs e)
        {
            Betriebsstaette cc = this.CurrentEditBetriebsstaette;
            if (cc == null)
                return;
            // With nothing bound, the item keeps whatever enabled state it had before.
            this.editUnternehmenToolStripMenuItem.Enabled = (cc.Unternehmen != null);
        }

        private void editUnternehmenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Betriebsstaette cc = this.CurrentEditBetriebsstaette;
            if (cc == null)
                return;
            // Unternehmen is not checked here because the Opening handler disables this item when
            // it is null.
            Editor.ShowDialogPerson(this, _laufwerk, cc.Unternehmen.Id, DateTime.Now);
            this.LoadUnternehmenAnschrift(cc);
        }

        private void LoadUnternehmenAnschrift(Betriebsstaette betriebsstaette)
        {
            // The pool is disposed before ResetCurrentItem, which then makes the read-only company
            // and Gemeinde boxes show the reloaded data.
            using (ManagerPool pool = new ManagerPool(_laufwerk))
            {
                pool.GetManager<BetriebsstaetteBaseManager>().LoadUnternehmen(betriebsstaette.Base, true);
                pool.GetManager<JuristischePersonManager>().LoadAnschriftUntern(betriebsstaette.Base.Unternehmen, true);
                // The Gemeinde is loaded only when the company has an address with an Eigenschaft.
                if (betriebsstaette.Base.Unternehmen.AnschriftUntern?.Eigenschaft != null)
                {
                    pool.GetManager<AnschriftManager>().LoadGemeinde(betriebsstaette.Base.Unternehmen.AnschriftUntern.Eigenschaft, true);
                }
            }
            betriebsstaetteBindingSource.ResetCurrentItem();
        }

        private void editGemeindeButton_Click(object sender, EventArgs e)
        {
            Betriebsstaette cc = this.CurrentEditBetriebsstaette;
            if (cc == null)
                return;

            if (cc.Unternehmen == null)
            {
                #region Fehlermeldung (Message Box)

                MessageBox.Show(
                    this,
                    "Bitte legen Sie zuerst ein Unternehmenskontakt mit Unternehmensanschrift (inkl. Gemeinde) an.",
                    "Kein Unternehmen hinterlegt",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Asterisk);

                #endregion

                return;
            }

            // The prompt appears only while Gemeinde is null; if the user declines, or the address
            // dialog still leaves it null, the check below ends the method.
            if (cc.Gemeinde == null && MessageBox.Show(
                    this,
                    @"Die Gemeinde/Hebesätze können erst bearbeitet werden, wenn Sie ein Unternehmen inklusive Unternehmensanschrift/Gemeinde hinterlegt haben." + Environment.NewLine + Environment.NewLine + @"Möchten Sie eine Anschrift/Gemeinde für den Unternehmenskontakt hinterlegen?",
                    "Unternehmensanschrift/Gemeinde fehlt",
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question) == DialogResult.Yes)

            {
                Person unternehmen = cc.Unternehmen;
                Editor.ShowDialogPerson(this, _laufwerk, ref unternehmen, "Anschriften");
                this.LoadUnternehmenAnschrift(cc);
            }
            if (cc.Gemeinde == null)
                return;

            OeffEinrichtung oeffeinrichtung = cc.Gemeinde;
            // The Gemeinde is replaced only when the dialog returns true; the cast assumes the
            // edited object is a Gemeinde.
            if (Editor.ShowDialogOeffEinrichtung(this, _laufwerk, ref oeffeinrichtung))
                cc.Gemeinde = (Gemeinde)oeffeinrichtung;
        }

        #endregion
    }
}
