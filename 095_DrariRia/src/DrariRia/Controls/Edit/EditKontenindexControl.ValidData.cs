/*
 * Validates and displays a ledger account and its dated data records inside an editing control,
 * and handles the pickers that change the current record. DisplayDaten detaches the archive-link
 * controls, refreshes the bindings, grid, toolstrip and KAM settings, then reattaches them with
 * the current account pair. ValidData clears old errors and checks account fields. It then steps
 * through the data records by moving Auswertungsdatum to each record's GueltigAb, stopping at the
 * first invalid one. It also checks the number and compares this account's chart allocations with
 * those of other accounts, marking failing tabs with the "Error" image key. The methods share
 * sachkonto, archivkonto, ktoZuordnungen, illigaleMultipleAllocation and errorProvider.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

using C1.Win.C1FlexGrid;
using Vallalia;
using Vallalia.BusinessLogic;
using Vallalia.Common;
using Vallalia.Connector;
using Vallalia.DALC;
using Vallalia.Rechnungswesen;
using static Vallalia.Rechnungswesen.Sachkonto;

namespace DrariRia.Controls.Edit
{
    /// <summary>
    /// <c>EditKontenindexControl</c> ist ein Steuerelement zum bearbeiten
    /// eines Sachkontos.
    /// </summary>
    internal partial class EditKontenindexControl : EditBaseControl
    {
        /// <summary>
        /// Hands the same drive, tooltip, account pair and ArchivLinked callback to every
        /// archive-link control; DisplayDaten calls this with nulls first and again with the real
        /// pair afterwards, so each control is detached while bindings are reset.
        /// </summary>
        private void SetArchivLinkControls(Sachkonto sk, Sachkonto archivk)
        {
            skaKtoBeginnKontoControl.SetKonto(Laufwerk, toolTip, sk, archivk, ArchivLinked);
            skaKtoEndeKontoControl.SetKonto(Laufwerk, toolTip, sk, archivk, ArchivLinked);
            skaKtoBuchungssperreControl.SetKonto(Laufwerk, toolTip, sk, archivk, ArchivLinked);
            skaKtoFunktionControl.SetKonto(Laufwerk, toolTip, sk, archivk, ArchivLinked);
            skaKtoKontenklasseControl.SetKonto(Laufwerk, toolTip, sk, archivk, ArchivLinked);
            skaKtoGegenstandswerteBilanzControl.SetKonto(Laufwerk, toolTip, sk, archivk, ArchivLinked);
            skaKtoGegenstandswerte43Control.SetKonto(Laufwerk, toolTip, sk, archivk, ArchivLinked);
            skaKtoAnzeigeOposControl.SetKonto(Laufwerk, toolTip, sk, archivk, ArchivLinked);
            skaKtoAnlagControl.SetKonto(Laufwerk, toolTip, sk, archivk, ArchivLinked);
            skaKtoMengeControl.SetKonto(Laufwerk, toolTip, sk, archivk, ArchivLinked);
            skaKtoMengeNachkommaControl.SetKonto(Laufwerk, toolTip, sk, archivk, ArchivLinked);
            skaKtoDokZwangControl.SetKonto(Laufwerk, toolTip, sk, archivk, ArchivLinked);
            skaKtoKonteninfoControl.SetKonto(Laufwerk, toolTip, sk, archivk, ArchivLinked);
            skaKtoKontenzuordnungControl.SetKonto(Laufwerk, toolTip, sk, archivk, ArchivLinked);
            skaBelegOnlineControl.SetKonto(Laufwerk, toolTip, sk, archivk, ArchivLinked);

            skaKtoKKEEntwZuordControl.SetKonto(Laufwerk, toolTip, sk, archivk, ArchivLinked);
            skaKtoDatBezeichnungFibuControl.SetKonto(Laufwerk, toolTip, sk, archivk, ArchivLinked);
            skaKtoDatBezeichnungJABControl.SetKonto(Laufwerk, toolTip, sk, archivk, ArchivLinked);
            skaKtoDatBezeichnungFremdControl.SetKonto(Laufwerk, toolTip, sk, archivk, ArchivLinked);
            skaKtoDatbezeichnungFremdAbschlussControl.SetKonto(Laufwerk, toolTip, sk, archivk, ArchivLinked);
            skaKtoDatHauptKontoControl.SetKonto(Laufwerk, toolTip, sk, archivk, ArchivLinked);
            skaKtoDatKonsoKontoControl.SetKonto(Laufwerk, toolTip, sk, archivk, ArchivLinked);
            skaKtoDatEbKontoControl.SetKonto(Laufwerk, toolTip, sk, archivk, ArchivLinked);
            skaKtoDatZinsKontoControl.SetKonto(Laufwerk, toolTip, sk, archivk, ArchivLinked);
            skaKtoDatKontoAutoUmbControl.SetKonto(Laufwerk, toolTip, sk, archivk, ArchivLinked);
            skaKtoDatKontoLfdAfaControl.SetKonto(Laufwerk, toolTip, sk, archivk, ArchivLinked);
            skaKtoDatKontoSonderAfaControl.SetKonto(Laufwerk, toolTip, sk, archivk, ArchivLinked);
            skaKtoDatKontoFoerdermittelControl.SetKonto(Laufwerk, toolTip, sk, archivk, ArchivLinked);
            skaKtoDatInterimskontoControl.SetKonto(Laufwerk, toolTip, sk, archivk, ArchivLinked);
            skaKtoDatSolmerexControl.SetKonto(Laufwerk, toolTip, sk, archivk, ArchivLinked);
            skaKtoDatKtrControl.SetKonto(Laufwerk, toolTip, sk, archivk, ArchivLinked);
            skaKtoDatSaldenkontrolleControl.SetKonto(Laufwerk, toolTip, sk, archivk, ArchivLinked);
            skaKtoDatBilanzGuvControl.SetKonto(Laufwerk, toolTip, sk, archivk, ArchivLinked);
            skaKtoDatBilanzGuv43Control.SetKonto(Laufwerk, toolTip, sk, archivk, ArchivLinked);
            skaKtoDatSteuerbereichControl.SetKonto(Laufwerk, toolTip, sk, archivk, ArchivLinked);
            skaKtoDatSteuerschluesselControl.SetKonto(Laufwerk, toolTip, sk, archivk, ArchivLinked);
            skaKtoDatJahreswechselControl.SetKonto(Laufwerk, toolTip, sk, archivk, ArchivLinked);
            skaKtoDatPrivatkontoControl.SetKonto(Laufwerk, toolTip, sk, archivk, ArchivLinked);
            skaKtoDatDavonPositionenControl.SetKonto(Laufwerk, toolTip, sk, archivk, ArchivLinked);
            skaKtoUmbKontoControl.SetKonto(Laufwerk, toolTip, sk, archivk, ArchivLinked);
            skaKontoUmbKontoTypControl.SetKonto(Laufwerk, toolTip, sk, archivk, ArchivLinked);
            skaKtoUmbKontoProzentControl.SetKonto(Laufwerk, toolTip, sk, archivk, ArchivLinked);
            skaKtoDatAbstimmenControl.SetKonto(Laufwerk, toolTip, sk, archivk, ArchivLinked);
            skaKtoDatInterimskontoDebitorControl.SetKonto(Laufwerk, toolTip, sk, archivk, ArchivLinked);
            skaKtoDatInterimskontoKreditorControl.SetKonto(Laufwerk, toolTip, sk, archivk, ArchivLinked);
            skaKtoDatKeineUstVaZuordnungControl.SetKonto(Laufwerk, toolTip, sk, archivk, ArchivLinked);
        }

        /// <summary>
        /// Runs after the base class has stored the new ReadOnly value, so the number field's
        /// editability is recomputed from the updated state.
        /// </summary>
        protected override void OnReadOnlyChanged(EventArgs e)
        {
            base.OnReadOnlyChanged(e);
            CheckReadOnlyControls();
        }

        private void CheckReadOnlyControls()
        {
            // && binds tighter than ||: the number is locked when the control is read-only, when
            // no account is loaded, or when the account is stored (Id > 0) and EditableNummer is
            // false; a new account with Id 0 stays editable.
            nummerTxt.ReadOnly = ReadOnly || sachkonto == null || sachkonto.Id > 0 && !EditableNummer;
            // The subject-area combo box is only enabled while the number may be changed.
            fachbereichCb.Enabled = !nummerTxt.ReadOnly;
        }

        /// <summary>
        /// Sets the date text and the edit, delete and navigation buttons for the data record
        /// currently selected; with no account everything is cleared and disabled.
        /// </summary>
        private void CheckDisplayDatenToolStrip()
        {
            if (sachkonto == null)
            {
                datenGueltigAbStripTxt.Text = string.Empty;
                datenEditStripBn.Enabled = false;
                datenDelStripBn.Enabled = false;
                datenLeftStripBn.Enabled = false;
                datenRightStripBn.Enabled = false;
            }
            else
            {
                // DateTime.MinValue is treated as "no start date" and shown as empty text;
                // otherwise the date is written in day.month.year form.
                datenGueltigAbStripTxt.Text = sachkonto.CurrentDaten.GueltigAb == DateTime.MinValue ? string.Empty : sachkonto.CurrentDaten.GueltigAb.ToString("dd.MM.yyyy");
                datenEditStripBn.Enabled = !ReadOnly && sachkonto.CurrentDaten.GueltigAb != DateTime.MinValue;
                // Deleting needs at least two records, so the last remaining record can never be
                // removed.
                datenDelStripBn.Enabled = !ReadOnly && sachkonto.Daten.Count > 1;
                // The left and right buttons are only usable when a neighbouring record exists in
                // that direction.
                datenLeftStripBn.Enabled = !ReadOnly && sachkonto.CurrentDatenPrevious != null;
                datenRightStripBn.Enabled = !ReadOnly && sachkonto.CurrentDatenNext != null;
            }
        }

        /// <summary>
        /// Reads sachkonto without a null check from the KAM lines on, so callers must have an
        /// account loaded.
        /// </summary>
        private void DisplayDaten()
        {
            // Detaching first keeps the archive-link controls from reacting to the binding resets
            // below.
            SetArchivLinkControls(null, null);

            // ResetBindings(false) re-reads the values only; the list structure is not treated as
            // changed.
            kontoBindingSource.ResetBindings(false);
            zeitraumsdatenBindingSource.ResetBindings(false);
            kamBindingSource.ResetBindings(false);

            zuordnungGrid.Refresh();
            DisplayDavonPositionen();

            CheckDisplayDatenToolStrip();

            SetArchivLinkControls(sachkonto, archivkonto);
            // The bank-connection editor is always shown read-only here; changes go through the
            // toolstrip buttons set up below.
            kamEditBankverbindungControl.ReadOnly = true;

            // Edit and remove are offered only when a bank connection exists, and add only when
            // the KAM account has none; without a KAM account all three are hidden.
            editExistingToolStripButton.Visible = sachkonto.KamSachkonto != null && sachkonto.KamSachkonto.Bankverbindung != null;
            addNewBankverbindungToolStripButton.Visible = sachkonto.KamSachkonto != null && sachkonto.KamSachkonto.Bankverbindung == null;
            removeExistingBankverbindungToolStripButton.Visible = sachkonto.KamSachkonto != null && sachkonto.KamSachkonto.Bankverbindung != null;

            // When there is no KAM account, both date radio buttons end up unchecked.
            kamBuchungsDatumRadioButton.Checked = sachkonto.KamSachkonto != null && sachkonto.KamSachkonto.UseBuchungsdatum;
            kamValutadatumRadioButton.Checked = sachkonto.KamSachkonto != null && !sachkonto.KamSachkonto.UseBuchungsdatum;

            // Both discount radio buttons stay unchecked when the client or its KAM settings are
            // missing.
            kamAutoSkontoBisRadioButton.Checked = sachkonto.Mandant != null && sachkonto.Mandant.KAMMandantSettings != null && sachkonto.Mandant.KAMMandantSettings.UseBisProzentsatz;
            kamAutoSkontoGenauRadioButton.Checked = sachkonto.Mandant != null && sachkonto.Mandant.KAMMandantSettings != null && !sachkonto.Mandant.KAMMandantSettings.UseBisProzentsatz;

            AddRows();
        }

        /// <summary>
        /// Moves focus forward and back to the combo box after a committed selection, so the box is
        /// left and re-entered before the user continues.
        /// </summary>
        private void cbs_SelectionChangeCommitted(object sender, EventArgs e)
        {
            this.ProcessTabKey(true);
            ((Control)sender).Focus();
        }

        /// <summary>
        /// With onlyzeitraumsdat true, only the current data record's binding errors are cleared;
        /// otherwise account errors, the number error, allocation conflicts and tab icons are reset
        /// too.
        /// </summary>
        internal void ClearErrors(bool onlyzeitraumsdat)
        {
            if (sachkonto == null)
                return;

            Sachkontodaten d = sachkonto.CurrentDaten;

            // The current record can be null, in which case only account-level state is cleared.
            if (d != null)
                ClearInvalidBindingErrorsEx(errorProvider, d);

            if (onlyzeitraumsdat)
                return;

            ClearInvalidBindingErrorsEx(errorProvider, sachkonto);

            errorProvider.SetError(nummerTxt, string.Empty);

            illigaleMultipleAllocation.Clear();

            allgemeinTabPage.ImageKey = string.Empty;
            zeitraumTabPage.ImageKey = string.Empty;
            zuordnungTabPage.ImageKey = string.Empty;
            // Redraws the grid so conflict markers from illigaleMultipleAllocation disappear.
            zuordnungGrid.Invalidate();
        }

        /// <summary>
        /// Returns true only when account fields, every data record and all chart allocations pass;
        /// a missing account counts as valid after errors are cleared.
        /// </summary>
        public bool ValidData(ManagerPool managerPool)
        {
            if (managerPool == null)
                throw new ArgumentNullException(nameof(managerPool));

            ClearErrors(false);

            if (sachkonto == null)
                return true;

            // The previous cursor is restored in the finally block, even when a check throws.
            Cursor c = Cursor;
            Cursor = Cursors.WaitCursor;

            try
            {
                SachkontenManager sm = managerPool.GetManager<SachkontenManager>();

                // Checks the account's own bound fields; the number and allocation checks below
                // can still set this to false.
                bool valid = !InvalidBindingFieldsEx(errorProvider, sachkonto);

                // The loop below moves Auswertungsdatum, so the original value is kept here to
                // restore afterwards.
                DateTime d = sachkonto.Auswertungsdatum;
                bool validdaten = true;

                foreach (Sachkontodaten sd in sachkonto.Daten)
                {
                    // Pointing the evaluation date at a record's start lets ValidSachkontodaten,
                    // which reads CurrentDaten, check the record for that date.
                    sachkonto.Auswertungsdatum = sd.GueltigAb;

                    // The assignment inside the condition records the result; on the first failure
                    // the loop stops with Auswertungsdatum left on the failing record.
                    if (!(validdaten = ValidSachkontodaten()))
                        break;
                }

                // Only after all records pass is the original date restored and the display
                // refreshed; on failure the control stays on the faulty record.
                if (validdaten)
                {
                    sachkonto.Auswertungsdatum = d;
                    DisplayDaten();
                }

                // "0" counts as no number, just like an empty string.
                if (string.IsNullOrEmpty(sachkonto.Nummer) || sachkonto.Nummer == "0")
                {
                    errorProvider.SetError(nummerTxt, "Keine Nummer angegeben.");
                    valid = false;
                }
                else if (!SachkontoFormatNummer.CheckFormatIndexnummer(nummerTxt.ReadOnly ? null : sachkonto, sachkonto.Nummer, out string f))
                {
                    // f carries the message produced by the format check; when the number field is
                    // read-only the check receives null instead of the account.
                    errorProvider.SetError(nummerTxt, f);
                    valid = false;
                }
                else if (sm.ExistsSachkontoNummer(sachkonto))
                {
                    // Runs only if the format check passed, so at most one number error is shown.
                    errorProvider.SetError(nummerTxt, "Die angegebene Nummer wird bereits verwendet.");
                    valid = false;
                }

                // Client accounts load the allocations of their client, and archive accounts those
                // of their archive marker; each key is an account id mapped to pairs of chart
                // number and account number.
                Dictionary<long, List<KeyValuePair<long, string>>> zuordnungenMandant = sachkonto.MandantId > 0 ? sm.LoadKontenzuordnungMandant(sachkonto.MandantId) : sm.LoadKontenzuordnungArchiv(sachkonto.ArchivKz);

                foreach (long id in zuordnungenMandant.Keys)
                {
                    // The account's own stored allocations are skipped so it does not conflict
                    // with itself.
                    if (id != sachkonto.Id)
                    {
                        foreach (KtoZuordnung ztemp in ktoZuordnungen)
                        {
                            string konto = ztemp.Kontonummer;

                            // Allocations without a number, or with "0", are never reported as
                            // conflicts.
                            if (!string.IsNullOrEmpty(konto) && konto != "0")
                            {
                                string kto = string.Empty;

                                // Takes the first entry of the other account for the same chart
                                // number; kto stays empty when that account has none.
                                foreach (KeyValuePair<long, string> entry in zuordnungenMandant[id])
                                {
                                    if (entry.Key == ztemp.KontenplanNr)
                                    {
                                        kto = entry.Value;
                                        break;
                                    }
                                }

                                // A conflict is the same number in the same chart, e.g. this
                                // account has "4711" in chart 3 and another account also has (3,
                                // "4711").
                                if (!string.IsNullOrEmpty(kto) && kto != "0" && kto == konto)
                                {
                                    // Messages are collected per allocation, so conflicts with
                                    // several accounts end up as several lines in one tooltip.
                                    if (!illigaleMultipleAllocation.TryGetValue(ztemp, out string tt))
                                        tt = string.Empty;

                                    // Adds the new message to any earlier text for this
                                    // allocation, joined by Strings.AppendText with a line break.
                                    tt = Strings.AppendText(tt, Environment.NewLine) + $"Kontonummer {kto} für den Kontenplan {ztemp.KontenplanNr} wird bereits bei einem anderen Konto verwendet.";

                                    if (!illigaleMultipleAllocation.TryGetValue(ztemp, out _))
                                        illigaleMultipleAllocation.Add(ztemp, tt);
                                    else
                                        illigaleMultipleAllocation[ztemp] = tt;
                                }
                            }
                        }
                    }
                }

                // Any entry in the conflict dictionary makes the allocation tab invalid.
                bool validkz = illigaleMultipleAllocation.Count == 0;

                // Each tab is marked separately, so the user can see which area failed.
                if (!valid)
                    allgemeinTabPage.ImageKey = "Error";

                if (!validdaten)
                    zeitraumTabPage.ImageKey = "Error";

                if (!validkz)
                    zuordnungTabPage.ImageKey = "Error";

                // Redraws the grid so cells listed in illigaleMultipleAllocation show their
                // conflicts.
                zuordnungGrid.Invalidate();

                // All three checks must pass; ValidData runs the number and allocation checks even
                // after a record failed.
                return valid && validdaten && validkz;
            }
            finally
            {
                Cursor = c;
            }
        }

        /// <summary>
        /// Validates whichever record CurrentDaten points to; a missing record counts as valid.
        /// </summary>
        private bool ValidSachkontodaten()
        {
            Sachkontodaten sd = sachkonto.CurrentDaten;

            if (sd == null)
                return true;

            return !InvalidBindingFieldsEx(errorProvider, sd);
        }


        /// <summary>
        /// Opens the tax-key picker for the current record with a chart-of-accounts filter and
        /// reference date, and stores the chosen key only if it differs.
        /// </summary>
        private void steuerschluesselBn_Click(object sender, EventArgs e)
        {
            if (sachkonto == null || sachkonto.CurrentDaten == null)
                return;

            try
            {
                // Client accounts pick tax keys by the client marker; archive accounts use their
                // own archive marker.
                // guess: client accounts take the Vallalia archive's tax keys, as SachkontenManager.CheckLoadSteuerschluessel() does
                ArchivKennzeichnen ak = sachkonto.MandantId > 0 ? ArchivKennzeichnen.Vallalia : sachkonto.ArchivKz;

                // Collects the chart-of-accounts ids passed to the picker; it may stay empty.
                List<long> lks = new List<long>();

                if (sachkonto.MandantId > 0)
                {
                    using (ManagerPool mp = new ManagerPool(Laufwerk))
                    {
                        // Fiscal years are sorted newest first by Beginndatum, so each
                        // FirstOrDefault below picks the latest match.
                        List<Wirtschaftsjahr> wijs = mp.GetManager<WirtschaftsjahrManager>().LoadMandantWirtschaftsjahre(sachkonto.MandantId, false).Values.OrderByDescending(x => x.Beginndatum).ToList();

                        // Prefers a year whose FiBu status is current, then one whose general
                        // status is current, then the newest year with any chart.
                        Wirtschaftsjahr wij = wijs.FirstOrDefault(x => x.StatusFiBu == WirtschaftsjahrStatus.Aktuell);

                        if (wij == null)
                            wij = wijs.FirstOrDefault(x => x.Status == WirtschaftsjahrStatus.Aktuell);

                        if (wij == null)
                            wij = wijs.FirstOrDefault(x => x.KontenplanId != 0);

                        // LKID 0 means no suitable year was found, and no chart id is added.
                        long LKID = wij != null ? wij.KontenplanId : 0;

                        if (LKID > 0)
                            lks.Add(LKID);
                    }
                }
                else
                {
                    // Archive accounts use the distinct chart ids of allocations that carry a real
                    // number.
                    lks = sachkonto.Kontenzuordnung.Where(x => !string.IsNullOrEmpty(x.Kontonummer) && x.Kontonummer != "0").Select(x => x.KontenplanId).Distinct().ToList();

                    if (lks.Count > 0)
                    {
                        Dictionary<long, Kontenplan> kps;

                        using (ManagerPool mp = new ManagerPool(Laufwerk))
                        {
                            kps = mp.GetManager<KontenplanManager>().LoadList(lks);
                        }

                        // Orders the ids by chart number; ids missing from the loaded list sort as
                        // 0, ahead of all others.
                        lks = lks.OrderBy(x => kps.TryGetValue(x, out Kontenplan k) ? k.Nummer : 0).ToList();
                    }
                }

                // The reference date is today, or the day before the next record starts, so the
                // picker works within the current record's period.
                DateTime d = DateTime.Today;
                Sachkontodaten sd = sachkonto.CurrentDatenNext;

                if (sd != null)
                    d = sd.GueltigAb.AddDays(-1).Date;

                Steuerschluessel ss = sachkonto.CurrentDaten.Steuerschluessel;

                // ss is passed by reference and holds the choice when the dialog returns true.
                if (Selector.ShowDialogSteuerschluessel(this, Laufwerk, ak, d, lks, ref ss))
                {
                    // A cleared selection maps to id 0; the key is only assigned when the id
                    // actually changes.
                    long id = ss == null ? 0 : ss.Id;

                    if (sachkonto.CurrentDaten.SteuerschluesselId != id)
                        sachkonto.CurrentDaten.Steuerschluessel = ss;
                }
            }
            catch (Exception ex)
            {
                // Any failure while loading or choosing is shown to the user instead of being
                // thrown.
                ExceptionHandler.Show(this, ex);
            }
        }

        /// <summary>
        /// Picks the conversion account for the current record.
        /// </summary>
        private void vorsteuerUmbKontoBn_Click(object sender, EventArgs e)
        {
            if (sachkonto == null || sachkonto.CurrentDaten == null)
                return;

            Konto k = sachkonto.CurrentDaten.UmbKonto;

            // as Sachkonto assigns null when the picked account is not a Sachkonto.
            if (SelectKonto(ref k))
                sachkonto.CurrentDaten.UmbKonto = k as Sachkonto;
        }

        /// <summary>
        /// Only client accounts (MandantId not 0) have cost centres to choose from.
        /// </summary>
        private void kostenstelleBn_Click(object sender, EventArgs e)
        {
            if (sachkonto == null || sachkonto.CurrentDaten == null || sachkonto.MandantId == 0)
                return;

            SortedDictionary<long, Kostenstelle> kostenstellen = new SortedDictionary<long, Kostenstelle>();

            // The dictionary created above is replaced by the loaded one.
            using (ManagerPool mp = new ManagerPool(Laufwerk))
            {
                kostenstellen = mp.GetManager<KostenstelleManager>().LoadKostenstellenMandant(sachkonto.MandantId);
            }

            Kostenstelle k = sachkonto.CurrentDaten.Solmerex;

            // The dialog gets false here and true in the cost-carrier handler.
            if (Selector.ShowDialogKostenstelleKostentraeger(this, Laufwerk, kostenstellen.Values, false, ref k, null))
            {
                // Clearing sets both the object and its id to 0; a new choice is only assigned
                // when its id differs.
                if (k == null)
                {
                    sachkonto.CurrentDaten.Solmerex = null;
                    sachkonto.CurrentDaten.SolmerexId = 0;
                }
                else if (k.Id != sachkonto.CurrentDaten.SolmerexId)
                    sachkonto.CurrentDaten.Solmerex = k;
            }
        }

        /// <summary>
        /// Same flow as the cost-centre handler but for cost carriers, stored in Ktr and KtrId.
        /// </summary>
        private void kostentraegerBn_Click(object sender, EventArgs e)
        {
            if (sachkonto == null || sachkonto.CurrentDaten == null || sachkonto.MandantId == 0)
                return;

            SortedDictionary<long, Kostenstelle> kostentraegerKostentraeger = new SortedDictionary<long, Kostenstelle>();

            using (ManagerPool mp = new ManagerPool(Laufwerk))
            {
                kostentraegerKostentraeger = mp.GetManager<KostenstelleManager>().LoadKostentraegerMandant(sachkonto.MandantId);
            }

            Kostenstelle k = sachkonto.CurrentDaten.Ktr;

            if (Selector.ShowDialogKostenstelleKostentraeger(this, Laufwerk, kostentraegerKostentraeger.Values, true, ref k, null))
            {
                if (k == null)
                {
                    sachkonto.CurrentDaten.Ktr = null;
                    sachkonto.CurrentDaten.KtrId = 0;
                }
                else if (k.Id != sachkonto.CurrentDaten.KtrId)
                    sachkonto.CurrentDaten.Ktr = k;
            }
        }

        /// <summary>
        /// Shows the panels that belong to the chosen function and clears their linked accounts in
        /// every data record, not only the current one, when the panel is hidden.
        /// </summary>
        private void funktionCb_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (sachkonto == null)
                return;

            // A selection that is not a Kontenfunktionen value is treated as Undefiniert, which
            // hides both panels.
            Kontenfunktionen f = funktionCb.SelectedItem is Kontenfunktionen ? (Kontenfunktionen)funktionCb.SelectedItem : Kontenfunktionen.Undefiniert;

            if (f == Kontenfunktionen.LiquideMittel || f == Kontenfunktionen.InventarAgrDegr)
                funkAnlagevermoegenPanel.Visible = true;
            else
            {
                funkAnlagevermoegenPanel.Visible = false;

                foreach (Sachkontodaten sd in sachkonto.Daten)
                {
                    sd.KontoLfdAfA = null;
                    sd.KontoSonderAfA = null;
                    sd.KontoFoerdermittel = null;
                }
            }

            if (f == Kontenfunktionen.Bank)
                funkBankkontoPanel.Visible = true;
            else
            {
                funkBankkontoPanel.Visible = false;

                foreach (Sachkontodaten sd in sachkonto.Daten)
                    sd.Interimskonto = null;
            }
        }

        /// <summary>
        /// Callback handed to the archive-link controls; any link change redraws the whole display.
        /// </summary>
        private void ArchivLinked(object sender)
        {
            DisplayDaten();
        }

        /// <summary>
        /// Handles names of the form "Kontenzuordnung:&lt;n&gt;", e.g. "Kontenzuordnung:3" selects
        /// the grid row for chart 3; other names go to the base class.
        /// </summary>
        public override bool SelectBindingField(object instance, string propertyName)
        {
            if (string.IsNullOrEmpty(propertyName))
                return false;

            if (propertyName.StartsWith("Kontenzuordnung:"))
            {
                if (long.TryParse(propertyName.Substring("Kontenzuordnung:".Length), out long id))
                {
                    foreach (Row r in zuordnungGrid.Rows)
                    {
                        // The row's Kontonummer cell is selected when that column exists,
                        // otherwise the grid's current column in that row.
                        if (r.DataSource is KtoZuordnung kz && kz.KontenplanNr == id)
                        {
                            Column column = zuordnungGrid.Cols["Kontonummer"];
                            if (column != null)
                                zuordnungGrid.Select(r.Index, column.Index);
                            else
                                zuordnungGrid.Select(r.Index, zuordnungGrid.Col);
                            break;
                        }
                    }
                }

                // The allocation tab is shown and true returned even when the number cannot be
                // parsed or no row matches.
                tabControl.SelectedTab = zuordnungTabPage;
                return true;
            }

            return base.SelectBindingField(instance, propertyName);
        }

        /// <summary>
        /// Converts the stored enum into its DisplayEnum for the combo box; values missing from
        /// kontenfachbereiche pass through unchanged.
        /// </summary>
        private void fachbereichBinding_Format(object sender, ConvertEventArgs e)
        {
            if (e.Value is Kontenfachbereiche f && kontenfachbereiche.TryGetValue(f, out DisplayEnum de))
                e.Value = de;
        }

        /// <summary>
        /// Reverses the format step by casting DisplayEnum.Wert back to Kontenfachbereiche before
        /// the value reaches the account.
        /// </summary>
        private void fachbereichBinding_Parse(object sender, ConvertEventArgs e)
        {
            if (e.Value is DisplayEnum de)
                e.Value = (Kontenfachbereiche)de.Wert;
        }
    }
}
