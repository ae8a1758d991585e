/*
 * Supports the dialog that edits a Mandant: it checks member dates against the Mandant's founding
 * and liquidation dates, shows or hides tabs and locks editors, fills the info fields and the tax
 * number grid, and adds, removes, undeletes and marks Gesellschafter and Geschäftsführer rows.
 * Most methods read the shared mandant field, and the add and remove methods also change the bind
 * lists and the current selection. Each add, remove or undelete method ends by calling its Display
 * method. Display passes the selection to the member editor and then calls CheckReadOnlyControls,
 * so locks and tabs follow every change. The Mark methods run over the grid rows and set style and
 * height: a height of 0 hides a row, and -1 brings back the default height. MarkGeschaeftsfuehrer
 * also sets nurEinGeschaeftsfuehrer, which GeschaeftsfuehrerDisplay passes on to the editor.
 */
#define VBHMD_KRITERIEN

using C1.Win.C1FlexGrid;
using Vallalia;
using Vallalia.VallaliaDALC;
using DrariRia.Design;
using Vallalia.Steuern;
using Vallalia.Wirtschaftsjahre;
using VallaliaDALC;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Vallalia.StandardZuordnung;
using Vallalia.EfA.Client;
using Vallalia.Korrespondenz;
using Vallalia.Efa;
using ShellLib;

namespace DrariRia.Controls.Edit
{
    public partial class EditMandantControl : EditBaseControl
    {
        #region Gültigkeitsprüfungen

        /// <summary>
        /// Überprüft, ob die Eintritts- oder Austrittsdaten nicht die Grenzen des Mandanten überschreiten
        /// </summary>
        /// <param name="err">String in den ein Fehlertext eingetragen werden kann</param>
        /// <param name="eintrittsDatum">Eintrittsdatum des Gesellschafters</param>
        /// <param name="austrittsDatum">Austrittsdatum des Gesellschafters</param>
        private void ValidateDates(ref string err, DateTime eintrittsDatum, DateTime austrittsDatum)
        {
            // A date counts only when it is neither DateTime.MinValue nor DateTime.MaxValue, and
            // the Mandant's founding and liquidation dates are tested the same way. Only the day
            // is compared, so a date equal to a limit passes. Each failure appends a message that
            // starts with a space, and err is never cleared here. For example, an entry one day
            // before founding and an exit one day after liquidation leave both messages in err.
            // The method reads mandant without a null check, so a Mandant must be loaded.
            if (eintrittsDatum.Date != DateTime.MinValue.Date && eintrittsDatum.Date != DateTime.MaxValue.Date)
            {
                if (mandant.Gruendungsdatum.Date != DateTime.MaxValue.Date && mandant.Gruendungsdatum.Date != DateTime.MinValue.Date)
                {
                    if (eintrittsDatum.Date < mandant.Gruendungsdatum.Date)
                        err = err + " Eintrittsdatum liegt vor Gründungsdatum.";
                }

                if (mandant.Liquidationsdatum.Date != DateTime.MaxValue.Date && mandant.Liquidationsdatum.Date != DateTime.MinValue.Date)
                {
                    if (eintrittsDatum.Date > mandant.Liquidationsdatum.Date)
                        err = err + " Eintrittsdatum liegt nach Liquidationssdatum.";
                }
            }

            // The exit date is checked against the same two limits on its own, whatever the entry
            // date is.
            if (austrittsDatum.Date != DateTime.MinValue.Date && austrittsDatum.Date != DateTime.MaxValue.Date)
            {
                if (mandant.Gruendungsdatum.Date != DateTime.MaxValue.Date && mandant.Gruendungsdatum.Date != DateTime.MinValue.Date)
                {
                    if (austrittsDatum.Date < mandant.Gruendungsdatum.Date)
                        err = err + " Austrittsdatum liegt vor Gründungsdatum.";
                }


                if (mandant.Liquidationsdatum.Date != DateTime.MaxValue.Date && mandant.Liquidationsdatum.Date != DateTime.MinValue.Date)
                {
                    if (austrittsDatum.Date > mandant.Liquidationsdatum.Date)
                        err = err + " Austrittsdatum liegt nach Liquidationssdatum.";
                }
            }
        }

        #endregion

        #region Steuerung der Steuerelemente

        /// <summary>
        /// Is set only when CheckReadOnlyControls itself removed the Bestand tab for a confirmed
        /// person-type Mandant, and is kept between calls so that the else branch re-inserts that
        /// tab exactly once.
        /// </summary>
        private bool bestandTabPageHiddenForPerson;

        /// <summary>
        /// Recomputes the editor locks and the set of visible tabs, and is called after every
        /// Display method. Layout is suspended so that the removes and inserts do not lay the tab
        /// control out one at a time, and finally resumes layout even if a step throws.
        /// </summary>
        private void CheckReadOnlyControls()
        {
            tabControl.SuspendLayout();
            SuspendLayout();

            try
            {
                // A member editor is read-only when the whole control is, when nothing is
                // selected, or when the selected member is flagged deleted, so a deleted
                // Gesellschafter can be viewed but not edited until it is undeleted.
                editGesellschafterControl.ReadOnly = (ReadOnly || (editGesellschafterControl.Gesellschafter == null) || editGesellschafterControl.Gesellschafter.Geloescht);
                gesellschafterToolStrip.Enabled = !ReadOnly;

                editGeschaeftsfuehrerControl.ReadOnly = (ReadOnly || (editGeschaeftsfuehrerControl.Geschaeftsfuehrer == null) || editGeschaeftsfuehrerControl.Geschaeftsfuehrer.Geloescht);
                geschaeftsfuehrerToolStripEx.Enabled = !ReadOnly;

                editWjControl.ReadOnly = (ReadOnly || (SelectedWirtschaftsjahr == null));
                editAufsichtsratControl.ReadOnly = (ReadOnly || (SelectedAufsichtsratmitglied == null));

                hauptbetriebOverviewControl.ReadOnly = ReadOnly;

                // With no selection the button stays enabled; GesellschafterRemove then returns
                // early. Only an already deleted Gesellschafter disables it.
                gesellschafterRemoveStripBn.Enabled = (editGesellschafterControl.Gesellschafter == null || !editGesellschafterControl.Gesellschafter.Geloescht);
                // The null-conditional chain turns a missing Mandant, Person or import information
                // into false, so the checkbox can be used only when the control is editable and
                // import data exists.
                syncLockCb.Enabled = !ReadOnly && mandant?.Person?.ImportInformation != null;

                // All three member tabs are first put back at their default indices and then
                // removed again below as needed. The SortedDictionary is enumerated in ascending
                // key order, so lower tabs are in place before higher ones are inserted. Add
                // throws on a duplicate key, so the three default indices must differ.
                var tabPageDictionary = new SortedDictionary<int, TabPage>();
                tabPageDictionary.Add(defaultPageIndexGeschaeftsfuehrer, geschaeftsfuehrerTabPage);
                tabPageDictionary.Add(defaultPageIndexGesellschafter, gesellschafterTabPage);
                tabPageDictionary.Add(defaultPageIndexAufsichtsrat, aufsichtsratTabPage);

                foreach (int index in tabPageDictionary.Keys)
                {
                    if (!tabControl.TabPages.Contains(tabPageDictionary[index]))
                    {
                        tabControl.TabPages.Insert(index, tabPageDictionary[index]);
                    }
                }

                // Person-type hiding applies only once the type is confirmed; an unconfirmed
                // person-type Mandant keeps all tabs.
                bool esPersonHidden = mandant != null && mandant.TypBestaetigt && mandant.Typ == MandantTyp.Person;
                // A member tab goes when there is no Mandant, when the legal form has no such
                // role, or for a confirmed person. When no legal form is set, Rechtsform is null
                // and the tab stays.
                if (mandant == null || (mandant.Rechtsform != null && !mandant.Rechtsform.Rechtsform.HatGeschaeftsfuehrer) || esPersonHidden)
                {
                    tabControl.TabPages.Remove(geschaeftsfuehrerTabPage);
                }
                if (mandant == null || (mandant.Rechtsform != null && !mandant.Rechtsform.Rechtsform.HatGesellschafter) || esPersonHidden)
                {
                    tabControl.TabPages.Remove(gesellschafterTabPage);
                }
                if (mandant == null || (mandant.Rechtsform != null && !mandant.Rechtsform.Rechtsform.HatAufsichtsrat) || esPersonHidden)
                {
                    tabControl.TabPages.Remove(aufsichtsratTabPage);
                }

                if (esPersonHidden)
                {
                    tabControl.TabPages.Remove(betriebsstaettenTabPage);
                    // Init may already have removed the inventory tab for want of a licence; only
                    // a tab removed here is put back later.
                    if (tabControl.TabPages.Contains(bestandTabPage))
                    {
                        tabControl.TabPages.Remove(bestandTabPage);
                        bestandTabPageHiddenForPerson = true;
                    }
                }
                else
                {
                    // The Betriebsstätten tab goes back right after the Wirtschaftszeiträume tab.
                    // IndexOf returns -1 when that tab is absent, so the insert then lands at
                    // index 0.
                    if (!tabControl.TabPages.Contains(betriebsstaettenTabPage))
                        tabControl.TabPages.Insert(tabControl.TabPages.IndexOf(wirtschaftszeitraeumeTabPage) + 1, betriebsstaettenTabPage);
                    if (bestandTabPageHiddenForPerson)
                    {
                        // The Bestand tab is re-inserted after the bv tab, and the flag is reset
                        // so that a later call does not insert it twice.
                        tabControl.TabPages.Insert(tabControl.TabPages.IndexOf(bvTabPage) + 1, bestandTabPage);
                        bestandTabPageHiddenForPerson = false;
                    }
                }
            }
            finally
            {
                tabControl.ResumeLayout();
                ResumeLayout();
            }
        }

        /// <summary>
        /// Also runs with no Mandant: the panels are then left unchanged, and the captions fall
        /// back to the default role labels.
        /// </summary>
        private void CheckButtonsAndCaptions()
        {
            gotoPersonBn.Enabled = mandant?.Person != null;

            if (mandant != null)
            {
                // If the Mandant is neither natural nor juristic, the tax id panel keeps its
                // previous visibility.
                if (IsNatuerlich)
                {
                    allgSteuerIdNrPanel.Visible = true;
                }
                else if (IsJuristisch)
                {
                    allgSteuerIdNrPanel.Visible = false;
                }

                // The pool is opened only to read the logged-in Sachbearbeiter and is disposed
                // right after. The import button shows in hotline mode or for admins.
                using (ManagerPool pool = new ManagerPool(this.Laufwerk))
                {
                    importinformationButton.Visible = this.hotlinemodusAktiv || pool.LoggedInSachbearbeiter.IsAdmin; 
                }

                
                // The ESt-Person panel is shown only for Einzelunternehmen; every other type hides
                // it.
                estPersonPanel.Visible = mandant?.Typ == MandantTyp.Einzelunternehmen;
            }

            // Reitername Geschäftsführer;
            string bezGeschaeftsfuehrer = BezeichnungGeschaeftsfuehrer();
            // The same resource format strings are filled with the role label, so a legal form's
            // alternative label renames the tab, tooltips and menu items together.
            geschaeftsfuehrerTabPage.Text = string.Format(Vallalia.Properties.Resources.GeschGesellBezeichnung, bezGeschaeftsfuehrer);
            geschaeftsfuehrerAddStripDDBn.ToolTipText = string.Format(Vallalia.Properties.Resources.GeschGesellHinzu, bezGeschaeftsfuehrer);
            geschaeftsfuehrerAddNewStripMenu.Text = string.Format(Vallalia.Properties.Resources.GeschGesellNeu, bezGeschaeftsfuehrer);
            geschaeftsfuehrerAddExistingStripMenu.Text = string.Format(Vallalia.Properties.Resources.GeschGesellNeuBestehend, bezGeschaeftsfuehrer);
            geschaeftsfuehrerRemoveStripBn.ToolTipText = string.Format(Vallalia.Properties.Resources.GeschGesellEntf, bezGeschaeftsfuehrer);

            // Reitername Gesellschafter;
            string bezGesellschafter = BezeichnungGesellschafter();
            gesellschafterTabPage.Text = string.Format(Vallalia.Properties.Resources.GeschGesellBezeichnung, bezGesellschafter);
            gesellschafterAddStripDDBn.ToolTipText = string.Format(Vallalia.Properties.Resources.GeschGesellHinzu, bezGesellschafter);
            gesellschafterAddNewStripMen.Text = string.Format(Vallalia.Properties.Resources.GeschGesellNeu, bezGesellschafter);
            gesellschafterAddExistingStripMenu.Text = string.Format(Vallalia.Properties.Resources.GeschGesellNeuBestehend, bezGesellschafter);
            gesellschafterRemoveStripBn.ToolTipText = string.Format(Vallalia.Properties.Resources.GeschGesellEntf, bezGesellschafter);

            // Reitername Aufsichtsrat;
            string bezAufsichtsrat = BezeichnungAufsichtsrat();
            aufsichtsratTabPage.Text = string.Format(Vallalia.Properties.Resources.GeschGesellBezeichnung, bezAufsichtsrat);
            aufsichtsratAddStripDDBn.ToolTipText = string.Format(Vallalia.Properties.Resources.GeschGesellHinzu, bezAufsichtsrat);
            aufsichtsratAddNewStripMenu.Text = string.Format(Vallalia.Properties.Resources.GeschGesellNeu, bezAufsichtsrat);
            aufsichtsratAddExistingStripMenu.Text = string.Format(Vallalia.Properties.Resources.GeschGesellNeuBestehend, bezAufsichtsrat);
            aufsichtsratRemoveStripBn.ToolTipText = string.Format(Vallalia.Properties.Resources.GeschGesellEntf, bezAufsichtsrat);

            // Ausgeschiedene Gesellschafter
            showHideDelGesTsb.Tag = true;
            // Each call resets the toggle to unchecked, so MarkGesellschafter hides deleted and
            // departed rows until the user switches it on again.
            showHideDelGesTsb.Checked = false;
            showHideDelGesTsb.Text = "Ausgeschiedene Gesellschafter einblenden";
        }

        /// <summary>
        /// Returns the default label unless the current legal form supplies a non-empty
        /// alternative; a null Rechtsform gives "Geschäftsführer". When Rechtsform is set, its
        /// inner Rechtsform is read without a null check. The two methods below follow the same
        /// pattern.
        /// </summary>
        private string BezeichnungGeschaeftsfuehrer()
        {
            string bezeichnung = "Geschäftsführer";

            if (mandant != null && mandant.Rechtsform != null && !string.IsNullOrEmpty(mandant.Rechtsform.Rechtsform.AlternativBezGeschaeftsfuehrer))
            {
                bezeichnung = mandant.Rechtsform.Rechtsform.AlternativBezGeschaeftsfuehrer;
            }

            return bezeichnung;
        }

        private string BezeichnungGesellschafter()
        {
            string bezeichnung = "Gesellschafter";

            if (mandant != null && mandant.Rechtsform != null && !string.IsNullOrEmpty(mandant.Rechtsform.Rechtsform.AlternativBezGesellschafter))
            {
                bezeichnung = mandant.Rechtsform.Rechtsform.AlternativBezGesellschafter;
            }

            return bezeichnung;
        }

        private string BezeichnungAufsichtsrat()
        {
            string bezeichnung = "Aufsichtsrat";

            if (mandant != null && mandant.Rechtsform != null && !string.IsNullOrEmpty(mandant.Rechtsform.Rechtsform.AlternativBezAufsichtsrat))
            {
                bezeichnung = mandant.Rechtsform.Rechtsform.AlternativBezAufsichtsrat;
            }

            return bezeichnung;
        }

        /// <summary>
        /// Does nothing without a Mandant, so the info fields keep their previous texts in that
        /// case.
        /// </summary>
        private void ShowInfoFields()
        {
            // Sitz der Gesellschaft 
            if (this.mandant != null)
            {
                if (this.mandant.SitzderGesellschaft != null)
                {
                    this.sitzDerGesellschaftInfoTxt.Text = this.mandant.SitzderGesellschaft.PLZOrt;
                }
                else
                {
                    this.sitzDerGesellschaftInfoTxt.Text = String.Empty;
                }

                // Abschluss
                if (this.mandant.AktuellesWirtschaftsjahr != null)
                {
                    // The converter turns the Gewinnermittlung of the current Wirtschaftsjahr into
                    // its display text for the enum.
                    Vallalia.ComponentModel.DescriptiveEnumConverter dec = new Vallalia.ComponentModel.DescriptiveEnumConverter(typeof(Vallalia.RechtsformGewinnermittlung));
                    this.abschlussInfoTxt.Text = dec.ConvertToString(this.mandant.AktuellesWirtschaftsjahr.Gewinnermittlung);
                }
                else
                {
                    this.abschlussInfoTxt.Text = String.Empty;
                }

                // Gegenstand des Unternehmens
                this.gegenstandDesUnternehmensInfoTxt.Text = StringCutter(this.mandant.GegenstandDesUnternehmens, 40);

                // Zusatzinformation
                this.zusatzinformationInfoTxt.Text = StringCutter(this.mandant.Zusatztext, 40);

                // Berater
                if (this.mandant.Berater != null)
                {
                    // A new Font is built only when the strikeout state differs from the current
                    // one, so repeated refreshes do not create fonts; deleted Berater are shown
                    // struck out.
                    FontStyle newStyle = this.mandant.Berater.Geloescht ? FontStyle.Strikeout : FontStyle.Regular;

                    if (this.beraterInfoTxt.Font.Style != newStyle)
                    {
                        this.beraterInfoTxt.Font = new Font(this.beraterInfoTxt.Font, newStyle);
                    }

                    this.beraterInfoTxt.Text = (this.mandant.Nummer + " - " + this.mandant.Berater.Name + " " + this.mandant.Berater.Vorname);
                }
                else
                {
                    this.beraterInfoTxt.Text = String.Empty;
                }

                // Stammkapital
                this.KapitalbetragTsl.Text = this.mandant.GetStammkapital(DateTime.Now.Date).ToString("N2");


                // Sonstige Informationen
                bool hasAnlageaccounts = this.mandant.KZLaufendeAfAId > 0 ||
                                         this.mandant.KZAfAGwGId > 0 ||
                                         this.mandant.KZSonderafaId > 0 ||
                                         this.mandant.KZFoerdermittelId > 0 ||
                                         this.mandant.KZKalkulatorischeAfAId > 0 ||
                                         this.mandant.KZGegenkontoAnlagevermoegenId > 0 ||
                                         this.mandant.KZSonstigeBetrieblicheErtraegeId > 0 ||
                                         this.mandant.KZAhkMinderungOhneKfzId > 0 ||
                                         this.mandant.KZAhkMinderungFuerKfzId > 0;

                // AfA access with all ids at 0, for example, gives "AfA-Zugriff / keine Konten
                // hinterlegt".
                this.anlagInfoTxt.Text = (this.mandant.AfAZugriff ? "AfA-Zugriff" : "kein AfA-Zugriff") + " / " + (hasAnlageaccounts ? "Konten hinterlegt" : "keine Konten hinterlegt");

                ShowSteuerpflichtenMandant();

                this.estPersonTextBox.Text = this.mandant?.EstPerson != null ? this.mandant?.EstPerson?.Eigenschaft?.ToString() : string.Empty;
            }
        }


        /// <summary>
        /// Null or empty input gives an empty string. Text of at most abschnittNach characters is
        /// returned unchanged; longer text is cut and "..." is added. With 40, a 45-character text
        /// becomes 40 characters plus "...", 43 in all, and a text of exactly 40 characters stays
        /// as it is.
        /// </summary>
        private string StringCutter(string kompletterString, int abschnittNach)
        {
            if (string.IsNullOrEmpty(kompletterString))
            {
                return string.Empty;
            }

            if (kompletterString.Length < abschnittNach || kompletterString.Length == abschnittNach)
            {
                return kompletterString;
            }

            return string.Format("{0}...", kompletterString.Substring(0, abschnittNach));
        }

        /// <summary>
        /// Runs only when the Mandant and its Person are loaded. It takes the tax obligations valid
        /// today, calls LoadFA on each one, filters them, binds them to the grid and then fits the
        /// grid and panel heights to the rows.
        /// </summary>
        private void ShowSteuerpflichtenMandant()
        {
            if (mandant != null && mandant.PersonLoaded)
            {
                List<Steuerpflicht> steuerpflichten = mandant.GetSteuerpflichten(DateTime.Now.Date);

                using (SteuerpflichtManager stm = new SteuerpflichtManager(Laufwerk))
                {
                    foreach (Steuerpflicht sp in steuerpflichten)
                    {
                        // LoadFA runs on every entry through one manager, before the list is
                        // bound, so the grid receives entries that are already loaded.
                        stm.LoadFA(sp, true);
                    }
                }

                // Ist eine ESt-Person definiert, so darf keine ESt-Nummer mehr angezeigt werden
                if (mandant.Typ != MandantTyp.Person)
                {
                    // Einkommensteuer entries are kept only for Mandanten of type Person.
                    steuerpflichten.RemoveAll(x => x.Steuerart == Steuerarten.Einkommensteuer);
                }

                steuerNrGrid.DataSource = steuerpflichten;

                // The grid height is the sum of the displayed heights of all rows, and fixed rows
                // are included. Rows add 6 to the grid height. The panel gets the sum raised to a
                // floor of 30, or the sum plus 10, and then 4 more. A sum of 60 gives a grid of 66
                // and a panel of 74; 25 gives 31 and 34; an empty grid gives 0 and 34.
                int windowHeight = 0;

                foreach (Row row in steuerNrGrid.Rows)
                {
                    windowHeight += row.HeightDisplay;
                }

                steuerNrGrid.Height = windowHeight;

                if (windowHeight < 30)
                {
                    windowHeight = 30;
                }
                else
                {
                    windowHeight += 10;
                }

                if (steuerNrGrid.Rows.Count > 0)
                {
                    steuerNrGrid.Height += 6;
                }

                steuerNrPanel.Height = windowHeight + 4;
            }
        }
        #endregion

        #region Aufbereitungsmethoden Gesellschafter

        private void GesellschafterDisplay()
        {
            // The editor gets the Mandant first and then the selection. CheckReadOnlyControls
            // follows because the locks depend on the selected member's deleted flag.
            editGesellschafterControl.SetHauptmandant(Mandant);
            editGesellschafterControl.SetGesellschafter(SelectedGesellschafter);

            CheckReadOnlyControls();
        }

        /// <summary>
        /// Returns false only when no Mandant is loaded. Otherwise the manager creates the
        /// Gesellschafter, which is added to the bind list, selected, shown and marked as changed.
        /// </summary>
        private bool GesellschafterAdd()
        {
            if (mandant == null)
            {
                return false;
            }

            using (GesellschafterManager GesMan = new GesellschafterManager(Laufwerk))
            {
                var gesellschafter = GesMan.CreateNewGesellschafter(mandant);

                bindListGesellschafter.Add(gesellschafter);
                SelectedGesellschafter = gesellschafter;

                GesellschafterDisplay();
                Changed = true;
            }

            return true;
        }

        private void GesellschafterRemove()
        {
            if (mandant == null)
                return;

            if (SelectedGesellschafter == null)
                return;

            Gesellschafter gesell = SelectedGesellschafter;
            // The link entry is found by reference to the selected Gesellschafter object, not by
            // an id or number.
            var x = mandant.Gesellschafter.Find(item => ReferenceEquals(item.Eigenschaft, gesell));
            if (x != null)
            {
                string frageStr = "Möchten Sie den " + BezeichnungGesellschafter() + " '" + gesell.Person.ToString() + "' wirklich entfernen?" + Environment.NewLine + "Mit dem Löschen des Gesellschafters wird auch die entsprechende Gesellschafternummer gelöscht. Diese Gesellschafternummer kann danach wieder verwendet werden.";

                // For a Kapitalgesellschaft the question leaves out the note about the number
                // becoming free again.
                if (mandant.Rechtsform?.Rechtsform?.Art == RechtsformArten.Kapitalgesellschaft)
                {
                    frageStr = $"Möchten Sie den {BezeichnungGesellschafter()} '{gesell.Person}' wirklich entfernen?";
                }

                if (MessageBox.Show(this, frageStr, BezeichnungGesellschafter() + " entfernen?",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                {
                    // An entry that was never saved (Id 0) is removed from the Mandant and the
                    // bind list. A saved one only gets its Gesellschafter flagged deleted and
                    // stays in the grid, and MarkGesellschafter then restyles it and hides it as
                    // the filters require.
                    if (x.Id == 0)
                    {
                        mandant.Gesellschafter.Remove(x);
                        bindListGesellschafter.Remove(gesell);
                    }
                    else
                    {
                        x.Eigenschaft.Geloescht = true;
                        // Mark
                        MarkGesellschafter();
                    }
                }
            }

            // Display and Changed run after the dialog whatever the answer, and also when no link
            // entry was found.
            GesellschafterDisplay();
            Changed = true;
        }

        private void GesellschafterUndelete()
        {
            if (mandant == null)
                return;

            if (SelectedGesellschafter == null)
                return;

            Gesellschafter gesell = SelectedGesellschafter;
            var x = mandant.Gesellschafter.Find(item => ReferenceEquals(item.Eigenschaft, gesell));
            // Returns unless a link entry exists and its Gesellschafter is flagged deleted, so
            // undeleting an active member changes nothing.
            if (x == null || !x.Eigenschaft?.Geloescht == true)
            {
                return;
            }

            if (x.Eigenschaft != null)
            {
                // Both the link entry and the Gesellschafter lose their deleted flag.
                x.Geloescht = false;
                x.Eigenschaft.Geloescht = false;
            }

            // Anzeige aktualisieren
            GesellschafterDisplay();
            Changed = true;
        }

        private void MarkGesellschafter()
        {
            // Rows count as departed against StichtagInit, or today when it is not set; the open
            // capital below is always taken as of today.
            DateTime stichtag = StichtagInit.GetValueOrDefault(DateTime.Today).Date;

            // Alle Zeilen durchlaufen
            foreach (Row row in gesellschafterGrid.Rows)
            {
                // Rows without a Gesellschafter behind them, such as fixed header rows, are
                // skipped.
                Gesellschafter gesell = (row.DataSource as Gesellschafter);
                if (gesell != null)
                {
                    var offeneSumme = gesell.GetOffenesKapital(DateTime.Now.Date);

                    // Deleted and departed rows are hidden unless the show toggle is checked;
                    // after that, as for active rows, "bezahlt" hides rows with open capital and
                    // "offen" hides rows with none. With both checked every row is hidden, because
                    // each row fails one of the two tests. A departed row with 500 open and
                    // "bezahlt" checked is hidden.
                    if (gesell.Geloescht)
                    {
                        row.Style = styleGesellGeloescht;
                        if (!showHideDelGesTsb.Checked)
                        {
                            row.Height = 0;
                        }
                        else if (bezahltTsb.Checked && offeneSumme != 0)
                        {
                            row.Height = 0;
                        }
                        else if (offenTsb.Checked && offeneSumme == 0)
                        {
                            row.Height = 0;
                        }
                        else
                        {
                            row.Height = -1;
                        }
                    }
                    else if (gesell.Austrittsdatum.Date < stichtag)
                    {
                        row.Style = styleGesellAusgeschieden;
                        if (!showHideDelGesTsb.Checked)
                        {
                            row.Height = 0;
                        }
                        else if (bezahltTsb.Checked && offeneSumme != 0)
                        {
                            row.Height = 0;
                        }
                        else if (offenTsb.Checked && offeneSumme == 0)
                        {
                            row.Height = 0;
                        }
                        else
                        {
                            row.Height = -1;
                        }
                    }
                    else
                    {
                        if (bezahltTsb.Checked && offeneSumme != 0)
                        {
                            row.Height = 0;
                        }
                        else if (offenTsb.Checked && offeneSumme == 0)
                        {
                            row.Height = 0;
                        }
                        else
                        {
                            row.Height = -1;
                        }
                        row.Style = gesellschafterGrid.Styles.Normal;
                    }
                }
            }
        }

        private void kapitalBn_Click(object sender, EventArgs e)
        {
            if (mandant == null) return;

            // The capital dialog is modal and owned by the form; nothing is read back from it
            // here.
            using (var dlg = new MandantGesellschafterKapitalDialog(mandant, null))
            {
                dlg.ShowDialog(FindForm());
            }
        }

        /// <summary>
        /// Der Funktion wird der Gesellschafter übergeben, der als Kapitalgeber auftritt
        /// Es wird der gesamte Geschäftsjahreszeitraum ohne Geschäftsvorfälle angelegt
        /// </summary>
        /// <param name="gesellschafter">Der Gesellschafter der als Kapitalgeber auftritt</param>
        private void CreateNewGesellschafterMandant(Gesellschafter gesellschafter, Bilanzart bilanz)
        {
            // Passes the Bilanzart, the current Mandant and the Gesellschafter straight on to the
            // manager, which is disposed afterwards.
            using (var GesMan = new GesellschafterManager(Laufwerk))
            {
                GesMan.CreateNewBilanzMandant(bilanz, mandant, gesellschafter);
            }
        }

        internal void SelectGesellschafternummer(int gesellschafternummer)
        {
            // Selects the first row whose Gesellschafter has the given number and scrolls to it;
            // with no match the selection stays as it was.
            foreach (Row row in gesellschafterGrid.Rows)
            {
                Gesellschafter gesell = (row.DataSource as Gesellschafter);

                if (gesell != null && gesell.Nummer == gesellschafternummer)
                {
                    gesellschafterGrid.Select(row.Index, 0, true);
                    return;
                }
            }
        }

        internal void SelectBankverbindung(long bankverbindungId)
        {
            // Passes the id on to the bank account editor, which does the selection.
            editPersonBankverbindungenControl.SelectedBankverbindungId = bankverbindungId;
        }
        #endregion

        #region Aufbereitungsmethoden Geschäftsführer

        private void GeschaeftsfuehrerDisplay()
        {
            // nurEinGeschaeftsfuehrer is set by MarkGeschaeftsfuehrer, so that method must run
            // first for the editor to get the current value.
            editGeschaeftsfuehrerControl.SetGeschaeftsfuehrer(SelectedGeschaeftsfuehrer, null, nurEinGeschaeftsfuehrer);

            CheckReadOnlyControls();
        }

        /// <summary>
        /// Works like GesellschafterAdd: returns false without a Mandant, otherwise creates, binds,
        /// selects, shows and marks as changed.
        /// </summary>
        private bool GeschaeftsfuehrerAdd()
        {
            if (mandant == null)
            {
                return false;
            }

            using (GeschaeftsfuehrerManager GfMan = new GeschaeftsfuehrerManager(Laufwerk))
            {
                var gf = GfMan.CreateNewGeschaeftsfuehrer(mandant);
                bindListGeschaeftsfuehrer.Add(gf);
                SelectedGeschaeftsfuehrer = gf;

                GeschaeftsfuehrerDisplay();
                Changed = true;
            }

            return true;
        }

        private void GeschaeftsfuehrerRemove()
        {
            if (mandant == null)
                return;

            if (SelectedGeschaeftsfuehrer == null)
                return;

            Geschaeftsfuehrer gesch = SelectedGeschaeftsfuehrer;
            // No default button is given, so Yes is the default here, unlike the Gesellschafter
            // dialog, where No is.
            if (MessageBox.Show(this, "Möchten Sie den " + BezeichnungGeschaeftsfuehrer() + " '" + gesch.Person.ToString() + "' wirklich entfernen?",
                BezeichnungGeschaeftsfuehrer() + " entfernen?", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                // On Yes the entry always leaves the bind list. An unsaved link entry is removed
                // from the Mandant; a saved one gets its own deleted flag, not the
                // Geschäftsführer's.
                bindListGeschaeftsfuehrer.Remove(gesch);
                var x = mandant.Geschaeftsfuehrer.Find(item => ReferenceEquals(item.Eigenschaft, gesch));
                if (x != null)
                {
                    if (x.Id == 0)
                    {
                        mandant.Geschaeftsfuehrer.Remove(x);
                    }
                    else
                    {
                        x.Geloescht = true;
                    }
                }
            }

            GeschaeftsfuehrerDisplay();
            Changed = true;
        }

        /// <summary>
        /// Counts the Geschäftsführer whose exit date is not before the key date and remembers the
        /// first of them; departed rows get the departed style. An exit on the key date itself
        /// still counts as active.
        /// </summary>
        private void MarkGeschaeftsfuehrer()
        {
            nurEinGeschaeftsfuehrer = false;
            int aktiv = 0;
            Geschaeftsfuehrer gesch = null;
            DateTime stichtag = StichtagInit.GetValueOrDefault(DateTime.Today).Date;

            // Alle Zeilen durchlaufen
            foreach (Row row in geschaeftsfuehrerGrid.Rows)
            {
                Geschaeftsfuehrer gf = (row.DataSource as Geschaeftsfuehrer);
                row.Style = geschaeftsfuehrerGrid.Styles.Normal;
                if (gf != null)
                {
                    if (gf.Austrittsdatum.Date < stichtag)
                    {
                        row.Style = styleGesellAusgeschieden;
                    }
                    else
                    {
                        aktiv++;
                        if (aktiv == 1)
                        {
                            gesch = gf;
                        }
                    }
                }
            }

            // Wenn es nur einen aktiven Geschäftsführer gibt, dann soll es sich um einen Einzelvertretungsberechtigten
            // Geschäftsführer handeln
            if (aktiv == 1)
            {
                if (!gesch.Zeichnungsberechtigt)
                {
                    gesch.Zeichnungsberechtigt = true;
                }

                gesch.ZeichnungsBerZugeordneteGeschaeftsfuehrer = null;
                nurEinGeschaeftsfuehrer = true;
            }
        }

        #endregion

        #region Sonstige Aufbereitungsmethoden

        private void wirtschaftsjahreBindingSource_CurrentItemChanged(object sender, EventArgs e)
        {
            Wirtschaftsjahr wj = (wirtschaftsjahreBindingSource.Current as Wirtschaftsjahr);

            // The legal form valid at the year's end date is used when a year is current;
            // otherwise the Mandant's current legal form is used.
            MandantRechtsform mr = wj != null ? mandant?.FindRechtsform(wj.Endedatum) : mandant?.Rechtsform;

            wjSteuerbefreitPanel.Visible = wj != null && wj.Versteuerungsart == Versteuerungsart.frei;
            wjTantiemePanel.Visible = mr != null && (mr.Rechtsform.Art == RechtsformArten.Kapitalgesellschaft ||
                                       mr.Rechtsform.Art == RechtsformArten.Kapitalgesellschaft ||
                                       mr.Rechtsform.Art == RechtsformArten.Kapitalgesellschaft);
            bool hatBuchungen = false;
            // Only a saved year is looked up in the cache of years with booked open items.
            // TryGetValue leaves false when the id is missing, so unsaved years keep the three
            // checkboxes enabled.
            if (wj != null && wj.Id != 0)
                hasWjOposBuchungen.TryGetValue(wj.Id, out hatBuchungen);

            this.wjOposDebitorenChk.Enabled = !hatBuchungen;
            this.wjOposKreditorenChk.Enabled = !hatBuchungen;
            this.wjOposSachkontenChk.Enabled = !hatBuchungen;
            // The E-Bilanz version is adjusted only for an unsaved year that has an end date.
            if (wj == null || wj.Id != 0 || wj.Endedatum == DateTime.MinValue)
                return;

            DateTime dtVon;
            DateTime dtBis;
            Wirtschaftsjahr.GetEBilanzVersionZeitraum(wj.EBilanzVersion, out dtVon, out dtBis);
            // The current version is kept when its period covers the year's end or start date.
            // Otherwise the version for the end date is set, then the one for the start date; if
            // neither exists the version is left unchanged.
            if (dtVon <= wj.Endedatum && dtBis >= wj.Endedatum)
                return;
            if (dtVon <= wj.Beginndatum && dtBis >= wj.Beginndatum)
                return;

            EBilanzVersionen eBilanzVersion;
            if (Wirtschaftsjahr.GetEBilanzVersion(wj.Endedatum, out eBilanzVersion))
            {
                wj.EBilanzVersion = eBilanzVersion;
                return;
            }
            if (Wirtschaftsjahr.GetEBilanzVersion(wj.Beginndatum, out eBilanzVersion))
            {
                wj.EBilanzVersion = eBilanzVersion;
                return;
            }
        }
        #endregion
    }
}
