/*
 * Handles the buttons, binding-source events and format callbacks of the client edit control,
 * where the client object is held in the field mandant. Most handlers open a modal dialog or
 * editor, write the result back into mandant or one of its child objects, and then call
 * ShowInfoFields and sometimes CheckButtonsAndCaptions to refresh the control. Several handlers
 * save and restore the Changed flag around an assignment so that swapping in an edited instance
 * does not mark the object as modified. Dispose releases the lock and bindings before the designer
 * components.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Vallalia;
using Vallalia.Common;
using Vallalia.ComponentModel;
using Vallalia.Connector;
using Vallalia.Data;
using Vallalia.Rechnungswesen;
using Vallalia.Rechnungswesen.Buchen;
using Vallalia.Korrespondenz;
using Vallalia.Stamm;
using DrariRia.Controls.Edit;
using DrariRia.Design;
using DrariRia.Update;
using DrariRia;

namespace DrariRia.Controls.Edit
{
    public partial class EditMandantControl : EditBaseControl
    {
        #region EventHandler

        private void gotoPersonBn_Click(object sender, System.EventArgs e)
        {
            Person person;
            // The bank connections are saved through a short-lived pool before the person editor
            // opens, and the pool is disposed before the editor runs.
            using (ManagerPool pool = new ManagerPool(Laufwerk))
            {
                SaveBankverbindungen(pool);
            }
            person = mandant.Person;
            if (PersonEditor.Edit(this, Laufwerk, ref person, "Allgemein", null))
            {
                bool oldChanged = mandant.Changed;

                mandant.Person = person;

                // Restores the flag read before the assignment, so putting back the edited person
                // does not mark the client as changed.
                mandant.Changed = oldChanged;

                // Rebinds the bank connections control to the person instance that came back from
                // the editor.
                editPersonBankverbindungenControl.SetPerson(mandant.Person, null, mandant);

                JuristischePerson juristischePerson = mandant.Person as JuristischePerson;
                if (juristischePerson != null)
                {
                    foreach (Betriebsstaette betriebsstaette in mandant.Betriebsstaetten)
                    {
                        // Only sites whose company id matches the client's person are pointed at
                        // the edited legal-person instance; the site's prior Changed value is read
                        // first and written back to Base afterwards.
                        if (betriebsstaette.Base.UnternehmenId == mandant.PersonId)
                        {
                            bool bsOldChanged = betriebsstaette.Changed;
                            betriebsstaette.Unternehmen = juristischePerson;
                            betriebsstaette.Base.Changed = bsOldChanged;
                        }
                    }
                }
            }
            ShowInfoFields();
        }

        private void erweiterteFirmBn_Click(object sender, System.EventArgs e)
        {
            using (ErweiterteFirmenangabenForm dialog = new ErweiterteFirmenangabenForm())
            {
                dialog.Init(mandant, fusion, Laufwerk);
                
                // The dialog result is not checked, so the fusion from the dialog is judged only
                // by its own state.
                dialog.ShowDialog();
                if(dialog.Fusion != null)
                {
                    // A fusion is taken over if it is new (Id 0) and names a merger partner, or if
                    // it already exists (Id > 0); a new fusion with FusionMit null leaves the
                    // field fusion as it was.
                    if((dialog.Fusion != null && dialog.Fusion.Id == 0 && dialog.Fusion.FusionMit != null) ||
                        dialog.Fusion.Id > 0)
                    {
                        fusion = dialog.Fusion;
                    }
                }
            }

            ShowInfoFields();
            CheckButtonsAndCaptions();
        }

        private void sitzderGesellschaftBn_Click(object sender, System.EventArgs e)
        {
            using (SitzDerGesellschaftEditForm sdgEditForm = new SitzDerGesellschaftEditForm(Laufwerk))
            {
                // The dialog works on a clone, so cancelling leaves the stored address untouched.
                Anschrift clone = (mandant.SitzderGesellschaft != null ? (Anschrift)mandant.SitzderGesellschaft.Clone() : null);
                sdgEditForm.Init(clone);
                if (sdgEditForm.ShowDialog() == DialogResult.OK)
                {
                    // The address is written back in two cases: the user removed an existing
                    // address (dialog returns null), or the returned address reports Changed. An
                    // unchanged address is not reassigned.
                    if ((mandant.SitzderGesellschaft != null && sdgEditForm.Anschrift == null) ||
                        (sdgEditForm.Anschrift != null && sdgEditForm.Anschrift.Changed))
                    {
                        mandant.SitzderGesellschaft = sdgEditForm.Anschrift;
                    }
                }
            }
            ShowInfoFields();
        }

        private void personBn_Click(object sender, System.EventArgs e)
        {
            if (mandant == null)
            {
                return;
            }

            Person person = mandant.Person;

            // Stays 0 for any client type other than the three handled below, so the selector gets
            // no person-type filter value.
            PersonExtendedTypes persontype = 0;
            switch (mandant.Typ)
            {
                case MandantTyp.Person:
                    persontype = PersonExtendedTypes.NatuerlichePerson;
                    break;
                case MandantTyp.Unternehmen:
                case MandantTyp.Einzelunternehmen:
                    persontype = PersonExtendedTypes.JuristischePerson;
                    break;
            }

            // The selector updates person by reference; the client is only changed if it returns
            // true.
            if (Selector.ShowDialogPersonen(this, Laufwerk, persontype, false, false, ref person))
            {
                mandant.Person = person;
            }

            ShowInfoFields();
        }

        private void firmenfreigabeBn_Click(object sender, EventArgs e)
        {
            using (var editForm = new FirmenfreigabeEditForm(Laufwerk, mandant))
            {
                editForm.ShowDialog();
            }
        }

        private void gesellKontoUebersichtBn_Click(object sender, EventArgs e)
        {
            // The account overview needs the current fiscal year and its chart of accounts; each
            // missing piece is reported and the dialog is not opened.
            if (mandant.AktuellesWirtschaftsjahr == null)
            {
                MessageBox.Show(this, "Für den aktuellen Mandant existiert kein aktuelles Wirtschaftsjahr. Legen Sie ein aktuelles Wirtschaftsjahr an.", "Fehlendes aktuelles Wirtschaftsjahr", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            if (mandant.AktuellesWirtschaftsjahr.Kontenplan == null)
            {
                MessageBox.Show(this, "Dem aktuellen Wirtschaftsjahr ist kein Kontenplan zugeordnet. Ordnen Sie dem aktuellen Wirtschaftsjahr einen Kontenplan zu.", "Fehlender Kontenplan", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            using (var editForm = new GesellschafterKontouebersichtForm(Laufwerk, mandant.Id, bindListGesellschafter, mandant.AktuellesWirtschaftsjahr.Kontenplan.Nummer))
            {
                editForm.ShowDialog(this);
            }
        }

        private void rechtsformBn_Click(object sender, EventArgs e)
        {
            if (mandant == null)
            {
                return;
            }

            // Holds whether the client already had legal forms before the dialog, despite its
            // name.
            bool listIsEmpty = mandant.Rechtsformen.Count > 0;

            using (var dlg = new MandantRechtsformDialog(Laufwerk, mandant))
            {
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    this.Changed = true;
                    // Defaults are copied only when the client had no legal form before and has
                    // one now. Example: a first legal form is assigned, so every non-deleted
                    // fiscal year with Undefiniert profit determination or profit and loss scheme
                    // takes the value from that legal form; values already set are kept.
                    if (!listIsEmpty && mandant.Rechtsform != null)
                    {
                        foreach (var w in mandant.Wirtschaftsjahre)
                        {
                            if (!w.Geloescht)
                            {
                                if (w.Gewinnermittlung == RechtsformGewinnermittlung.Undefiniert)
                                {
                                    w.Gewinnermittlung = mandant.Rechtsform.Rechtsform.Gewinnermittlung;
                                }
                                if (w.GewinnVerlustRechnung == RechtsformGewinnVerlustRechnung.Undefiniert)
                                {
                                    w.GewinnVerlustRechnung = mandant.Rechtsform.Rechtsform.GewinnVerlustRechnung;
                                }
                            }
                        }
                    }
                    // After the legal form changes, the current binding item is refreshed and then
                    // the info fields, buttons, read-only state and both legal-form checks are
                    // rerun.
                    bindingSource.ResetCurrentItem();
                    ShowInfoFields();
                    CheckButtonsAndCaptions();
                    CheckReadOnlyControls();
                    RechtsformCheck();
                    editGesellschafterControl.RechtsformCheck();
                }
            }
        }

        private void fibuBn_Click(object sender, EventArgs e)
        {
            if (mandant == null)
            {
                return;
            }

            using (var dlg = new MandantFibuDialog(mandant, Laufwerk, 0, hotlinemodusAktiv))
            {
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    // The client is only marked as changed when the dialog ends with OK, but the
                    // info fields are refreshed either way.
                    Changed = true;
                    CheckButtonsAndCaptions();
                }
            }
            ShowInfoFields();
        }

        private void abschlussBn_Click(object sender, EventArgs e)
        {
            if (mandant == null)
            {
                return;
            }

            using (var dlg = new MandantAbschlussDialog(mandant, Laufwerk, 0))
            {
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    // Same pattern as the accounting dialog: OK marks the client changed, and the
                    // refresh runs regardless of the result.
                    Changed = true;
                    CheckButtonsAndCaptions();
                }
            }
            ShowInfoFields();
        }

        private void aufsichtsratPersonSelectBn_Click(object sender, EventArgs e)
        {
            if (this.SelectedAufsichtsratmitglied == null)
            {
                return;
            }

            Person person = this.SelectedAufsichtsratmitglied.Person;

            // The selector is limited to natural persons.
            if (Selector.ShowDialogPersonen(this, Laufwerk, PersonExtendedTypes.NatuerlichePerson, false, false, ref person))
            {
                // The as cast yields null if the returned person is not a natural person.
                this.SelectedAufsichtsratmitglied.Person = person as NatuerlichePerson;
            }
        }

        private void aufsichtsratPersonBn_Click(object sender, EventArgs e)
        {
            if (this.SelectedAufsichtsratmitglied == null)
            {
                return;
            }

            Person person = this.SelectedAufsichtsratmitglied.Person;

            // Edits the board member's person on the "Allgemein" page and restores the member's
            // Changed flag afterwards, like the client person handler.
            if (PersonEditor.Edit(this, Laufwerk, ref person, "Allgemein", null))
            {
                bool oldChanged = this.SelectedAufsichtsratmitglied.Changed;

                this.SelectedAufsichtsratmitglied.Person = person as NatuerlichePerson;

                this.SelectedAufsichtsratmitglied.Changed = oldChanged;
            }
        }

        private void steuerNrBn_Click(object sender, System.EventArgs e)
        {
            Person person = mandant.Person;
            // Opens the person editor directly on the "Steuerpflichten" page; the client's Changed
            // flag is kept as it was.
            if (PersonEditor.Edit(this, Laufwerk, ref person, "Steuerpflichten", null))
            {
                bool oldChanged = mandant.Changed;
                mandant.Person = person;
                mandant.Changed = oldChanged;
            }
            ShowInfoFields();
        }

        private void fstwerteBn_Click(object sender, EventArgs e)
        {
            using (MandantWerteFstForm dialog = new MandantWerteFstForm(mandant, Laufwerk))
            {
                dialog.ShowDialog(this);
            }
        }

        private void importMandantBn_Click(object sender, EventArgs e)
        {
            // The number is cast to uint for the selection call and back to int for storage.
            mandant.AbwVBMandantNr = (int)MandantAuswahl.GetMandantNrWithNoneSelection((uint)mandant.AbwVBMandantNr);
        }

        private void anlagBn_Click(object sender, EventArgs e)
        {
            using (MandantAfAKontenForm dialog = new MandantAfAKontenForm(Laufwerk, mandant))
            {
                dialog.ShowDialog(this);
                // Refreshes the info fields while the dialog object is still in scope, after it
                // has been closed.
                ShowInfoFields();
            }
        }

        private void beraterdateBn_Click(object sender, EventArgs e)
        {
            BeraterdatenBase berater = mandant.Berater;

            // The client's adviser is only replaced when the selector returns true.
            if (Selector.ShowDialogBeraterdaten(this, Laufwerk, true, ref berater))
            {
                mandant.Berater = berater;
                ShowInfoFields();
            }
        }

        private void importinformationButton_Click(object sender, EventArgs e)
        {
            bool saved;
            using (var dlg = new EditImportForm(Laufwerk, 0, mandant.Id))
            {
                dlg.ShowDialog(this);
                // Saved is read before the dialog is disposed at the end of the using block.
                saved = dlg.Saved;
            }
            
            if(saved)
            {
                try
                {
                    using (ManagerPool pool = new ManagerPool(Laufwerk))
                    {
                        // Only a client that is already stored (Id > 0) is reloaded; the local
                        // variable shadows the field, so the id is read through this.mandant.
                        if (mandant?.Id > 0)
                        {
                            Mandant mandant = pool.GetManager<MandantManager>().LoadFull<Mandant>(this.mandant.Id);
                            // Loads the full client again from storage and rebinds the control to
                            // it with the pool's connection.
                            SetMandant(mandant, pool.Connection);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any load or rebind error is shown to the user instead of being thrown
                    // further.
                    ExceptionHandler.Show(this, ex);
                }
            }
        }

        private void addBetriebsstaetteToolStripButton_Click(object sender, System.EventArgs e)
        {
            // AddNew appends a new site to the client's list, which then has to be located in the
            // binding list.
            var tmp = mandant.Betriebsstaetten.AddNew();

            var currentmgr = betriebsstaettenBindingSource.CurrencyManager;
            // Searches the currency manager by reference so the new site becomes the current row;
            // if it is not found, the position stays where it was.
            for (int i = 0; i < currentmgr.Count; i++)
            {
                if (currentmgr.List[i] == tmp)
                {
                    currentmgr.Position = i;
                    break;
                }
            }
            // Moves input focus to the valid-from field of the site editor.
            editBetriebsstaetteControl.FocusOnGueltigAb();
        }

        private void removeBetriebsstaetteToolStripButton_Click(object sender, System.EventArgs e)
        {
            mandant.Betriebsstaetten.Remove(this.SelectedBetriebsstaetteEx);
            // Passing null clears the site editor after the selected site is removed.
            editBetriebsstaetteControl.Edit(Laufwerk, null);
        }

        /// <summary>
        /// Keeps the site editor in step with the current row, including when the add handler moves
        /// the position.
        /// </summary>
        private void betriebsstaettenBindingSource_CurrentChanged(object sender, System.EventArgs e)
        {
            editBetriebsstaetteControl.Edit(Laufwerk, this.SelectedBetriebsstaetteEx);
        }

        private void bindingDate_Format(object sender, ConvertEventArgs e)
        {
            if (e.Value is DateTime)
            {
                DateTime now = ((DateTime)e.Value).Date;
                // The maximum date stands for an open end and is shown as an empty field; the time
                // part is dropped before the comparison.
                if (now == DateTime.MaxValue.Date)
                {
                    e.Value = null;
                }
            }
        }

        private void bindingInt_Format(object sender, ConvertEventArgs e)
        {
            // Zero is shown as an empty field; Convert.ToInt32 also turns null into 0, so null
            // ends up as null as well.
            if (Convert.ToInt32(e.Value) == 0)
                e.Value = null;
        }

        private void bindingWjKonto_Format(object sender, ConvertEventArgs e)
        {
            // Without a selected fiscal year the value is passed through unchanged.
            if (this.SelectedWirtschaftsjahr == null)
            {
                return;
            }

            Sachkonto konto = e.Value as Sachkonto;
            if (konto != null)
            {
                // The account number depends on the fiscal year's chart of accounts; without a
                // chart, or with an empty result, the internal number is shown in brackets.
                // Example: an internal number 1200 with no chart number gives "(1200) - " followed
                // by BezeichnungFibu.
                string nummer = (this.SelectedWirtschaftsjahr.Kontenplan != null) ? konto.GetKontonummer(this.SelectedWirtschaftsjahr.Kontenplan.Nummer) : string.Empty;
                nummer = (String.IsNullOrEmpty(nummer) ? "(" + konto.Nummer + ")" : nummer);
                e.Value = nummer + " - " + konto.BezeichnungFibu;
            }
        }

        private void bindingWjSts_Format(object sender, ConvertEventArgs e)
        {
            if (this.SelectedWirtschaftsjahr == null)
            {
                return;
            }

            Vallalia.Rechnungswesen.Steuerschluessel schluessel = e.Value as Vallalia.Rechnungswesen.Steuerschluessel;
            if (schluessel != null)
            {
                // Shows only the tax key number, converted to text by concatenation.
                e.Value = schluessel.Nummer+ "";
            }
        }
        #endregion

        #region Hilfsroutinen

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Releases the lock and the data bindings only on an explicit dispose, before the
                // designer components and the base class are disposed.
                RemoveLock();
                RemoveBindings();
            }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
    }
}
