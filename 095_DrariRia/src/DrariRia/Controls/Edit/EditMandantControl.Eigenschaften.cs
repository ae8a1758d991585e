/*
 * Holds the state and loading logic of the client editor (Mandant), which is split across several
 * partial files. Init must run first: it reads the licence flags, removes tabs and panels that do
 * not apply, and initialises the child editors against one shared connection. SetMandant then
 * swaps in the client to edit. It checks access, runs the period and shareholder import checks,
 * migrates old capital shares and rebinds every control. Last, it takes the edit lock. Changed and
 * ReadOnly share the mandant field with SetMandant, and ReadOnly also takes or releases that same
 * lock.
 */
using Vallalia;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Vallalia.Common.Controls;
using Vallalia.Data;
using Vallalia.Rechnungswesen;
using Vallalia.Security;
using Vallalia.Stamm;
using DrariRia.Controls.Edit.DataModels;
using DrariRia.Import;
using DrariRia.Controls.Edit;
using Vallalia.Common;
using DrariRia.Export;
using DrariRia.Dialoge;
using DrariRia.Aktionen;
using Olap;

namespace DrariRia.Controls.Edit {
    public partial class EditMandantControl : EditBaseControl {

        /// <summary>
        /// True when the drive has a Solbelor office licence; Init sets it, and it keeps the stock
        /// tab visible even without the stock licence itself.
        /// </summary>
        private bool lizenzSolbelor;

        #region Changed
        /// <summary>
        /// The getter stops at the first pending change it finds. It checks the base flag, then the
        /// client itself, its branches, its import data, every nested assignment collection and the
        /// bank and stock child editors. The setter only touches the base flag, so setting false
        /// does not clear dirty nested objects, and the getter can still return true afterwards.
        /// </summary>
        public override bool Changed
        {
            get
            {
                if (base.Changed)
                    return true;
                if (mandant != null) {
                    if (mandant.Changed)
                        return true;
                    if (mandant.Betriebsstaetten.Changed)
                        return true;
                    if (mandant.ImportInformation != null && mandant.ImportInformation.Changed)
                        return true;
                    foreach (StichtagZuordnung<GeschaeftsfuehrerBase> mf in mandant.Geschaeftsfuehrer) {
                        // An Id of 0 marks an assignment or person not yet saved, so newly added
                        // managers count as a change even if their own Changed flag is false.
                        if (mf.Id == 0 || mf.Changed || mf.Eigenschaft.Id == 0 || mf.Eigenschaft.Changed)
                            return true;
                        // This cast requires every assigned Eigenschaft to be a Geschaeftsfuehrer;
                        // ChangedDatas covers data the plain Changed flag does not.
                        if (((Geschaeftsfuehrer)mf.Eigenschaft).ChangedDatas)
                            return true;
                    }
                    foreach (StichtagZuordnung<GesellschafterBase> mg in mandant.Gesellschafter) {
                        if (mg.Id == 0 || mg.Changed || mg.Eigenschaft.Id == 0 || mg.Eigenschaft.Changed)
                            return true;
                        if (((Gesellschafter)mg.Eigenschaft).ChangedDatas)
                            return true;
                    }
                    foreach(MandantSatzung beschlussDatum in mandant.Satzungen) {
                        if (beschlussDatum.Changed)
                            return true;
                    }
                    // A financial year counts as changed if it changed itself or if any of its
                    // account assignments changed.
                    foreach (var mw in mandant.Wirtschaftsjahre) {
                        if (mw.Changed)
                            return true;
                        // Comparing with true makes a null assignment list count as unchanged
                        // instead of throwing.
                        if (mw.MandantKontenzuordnungen?.Any(x => x.Changed) == true)
                            return true;
                    }
                    foreach (MandantCheckEintrag eintrag in mandant.MandantCheckListe.Values) {
                        if (eintrag.Changed)
                            return true;
                    }
                    // Aufsichtsratsmitglieder
                    foreach (var mfa in mandant.Aufsichtsratsmitglieder)
                    {
                        if (mfa.Changed)
                            return true;
                    }
                    if (mandant.OSSNiederlWarenl.Any(x => x.Changed))
                        return true;
                    if (fusion != null && fusion.Changed)
                        return true;
                    // The child editors are only consulted while a client is set; with no client
                    // the getter falls through to false.
                    if (editPersonBankverbindungenControl.Changed)
                        return true;
                    if (editBestandControl.Changed) 
                        return true;
                }
                return false;
            }
            set
            {
                // Only the base flag is written; nested objects keep their own Changed state.
                base.Changed = value;
            }
        }

        #endregion

        #region ReadOnly
        /// <summary>
        /// The Lock ist set by the caller as the Dialog lifetime is more than single method call.
        /// So even ReadOnly set in each method call, before closing the Dialog at the end remove the lock by ReadOnly = true.
        /// </summary>
        public override bool ReadOnly
        {
            get
            {
                return base.ReadOnly;
            }
            set
            {
                // Acts only on a real change, so setting the same value twice never takes or
                // releases the lock again. Without a drive (Laufwerk) the flag changes but no lock
                // is touched.
                if (base.ReadOnly != value) {
                    base.ReadOnly = value;
                    if (!string.IsNullOrEmpty(this.Laufwerk)) {
                        if (value)
                            RemoveLock(); // only after ReadOnly == false is set
                        else {
                            // A short-lived pool is opened just to take the lock and is disposed
                            // right after.
                            using (var setPool = new ManagerPool(Laufwerk)) {
                                this.CheckSetLock(setPool);
                            }
                        }
                    }
                }
            }
        }
        #endregion
        #region DesignerControls


        #endregion

        #region IsSaved
        /// <summary>
        /// SetMandant resets this to false after each load; only this class can set it.
        /// </summary>
        public bool IsSaved
        {
            get { return isSaved; }
            private set { isSaved = value; }
        }
        #endregion

        #region SelectedBetriebsstaette
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        private Betriebsstaette SelectedBetriebsstaetteEx
        {
            // Yields null when the list has no current item.
            get { return betriebsstaettenBindingSource.Current as Betriebsstaette; }
            set
            {
                if (betriebsstaettenBindingSource != null) {
                    // IndexOf returns -1 for an item not in the list, so the position follows
                    // whatever the binding source does with -1.
                    betriebsstaettenBindingSource.Position = betriebsstaettenBindingSource.IndexOf(value);
                }
            }
        }
        #endregion

        #region SelectedGesellschafter
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        private Gesellschafter SelectedGesellschafter
        {
            get { return gesellschafterBindingSource.Current as Gesellschafter; }
            set { gesellschafterBindingSource.Position = gesellschafterBindingSource.IndexOf(value); }
        }
        #endregion

        #region SelectedAufsichtsrat
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        private Aufsichtsratsmitglied SelectedAufsichtsratmitglied {
            get { return aufsichtsratBindingSource.Current as Aufsichtsratsmitglied; }
            set { aufsichtsratBindingSource.Position = aufsichtsratBindingSource.IndexOf(value); }
        }
        #endregion

        #region SelectedGeschaeftsfuehrer
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        private Geschaeftsfuehrer SelectedGeschaeftsfuehrer
        {
            get { return geschaeftsfuehrerBindingSource.Current as Geschaeftsfuehrer; }
            set { geschaeftsfuehrerBindingSource.Position = geschaeftsfuehrerBindingSource.IndexOf(value); }
        }
        #endregion

        #region SelectedWirtschaftsjahr
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        private Wirtschaftsjahr SelectedWirtschaftsjahr
        {
            get { return wirtschaftsjahreBindingSource.Current as Wirtschaftsjahr; }
            set { wirtschaftsjahreBindingSource.Position = wirtschaftsjahreBindingSource.IndexOf(value); }
        }
        #endregion

        #region Panel
        #endregion
        #region rewePanel
        #endregion

        #region Panel_MiviveProCheck
        #endregion

        #region Panel_MandantenbezeichnungErweitert
        #endregion

        #region skyMasterPanel
        #endregion

        #region IsNatuerlich
        [Browsable(false)]
        private bool IsNatuerlich
        {
            get
            {
                // False when no client is set or the client's person is not a natural person.
                return mandant?.Person is NatuerlichePerson;
            }
        }
        #endregion

        #region IsJuristisch
        [Browsable(false)]
        private bool IsJuristisch
        {
            get
            {
                return mandant?.Person is JuristischePerson;
            }
        }
        #endregion

        #region Text
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override string Text
        {
            get
            {
                // This string appears as the title while no client is loaded; otherwise the title
                // is number and name, for example "1001, Muster GmbH".
                if (mandant == null)
                    return "Keinen Mandanten zum Bearbeiten gesetzt";
                return mandant.Nummer + ", " + mandant.Bezeichnung;
            }
            // Assignments are ignored, so the title always comes from the client's number and
            // name.
            set
            {
                // Beim Anlegen eines neuen Mandanten den Titelnamen über Nummer und Bezeichnung bestimmen
            }
        }
        #endregion

        #region Mandant
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Mandant Mandant { get { return mandant; } }
        #endregion

        #region Init
        /// <summary>
        /// The base class must be initialised first, since Laufwerk and the user agent below depend
        /// on it.
        /// </summary>
        public override void Init(string laufwerk, DateTime? stichtag, VallaliaDbConnection connection) {
            base.Init(laufwerk, stichtag, connection);

            _userAgent = UserAgent.GetAgent(laufwerk);
            //Prüfung
            _isEtlLizenz = Vallalia.Common.VallaliaLizenz.IstETLLizenz();
            // The two licence branches remove different pages: with the ETL licence, the
            // supervisory board and consolidation tabs and several panels go; otherwise the
            // registration tab goes.
            if (_isEtlLizenz) {
                tabControl.TabPages.Remove(this.aufsichtsratTabPage);
                tabControl.TabPages.Remove(this.konsolidierungTabPage);
                this.mandantenbezeichnungerweitertPanel.Visible = false;
                this.importMandantPanel.Visible = false;
                this.rewePanel.Visible = false;
                this.glaeubigeridPanel.Visible = false;
                this.fstwertePanel.Visible = false;
            } else {
                tabControl.TabPages.Remove(this.registrierungTabPage);
            }
            this.lizenzVallalia = VallaliaLizenz.IstVallaliaLizenz(this.Laufwerk);
            this.lizenzSolbelor = VallaliaLizenz.IsSolbelorKanzleiLizenz(laufwerk);
            this.lizenzSonderbilanz = VallaliaLizenz.HasKanzleiLizenz(laufwerk, VallaliaLizenzKey.AbschlussSonderbilanzen);
            this.lizenzErgaenzungsbilanz = VallaliaLizenz.HasKanzleiLizenz(laufwerk, VallaliaLizenzKey.AbschlussErgaenzungsbilanzen);
            this.lizenzPortal = VallaliaLizenz.HasKanzleiLizenz(laufwerk, VallaliaLizenzKey.Portal);
            this.lizenzSkyMaster = VallaliaLizenz.HasKanzleiLizenz(laufwerk, VallaliaLizenzKey.Belegmaster);
            // True only when maintenance has run out for all six product keys; one key with valid
            // maintenance makes it false.
            this.lizenz_Pflegeabgelaufen = !VallaliaLizenz.CheckPflege(laufwerk, VallaliaLizenzKey.ABSCHLUSSpro) && !VallaliaLizenz.CheckPflege(laufwerk, VallaliaLizenzKey.Fibu3) && !VallaliaLizenz.CheckPflege(laufwerk, VallaliaLizenzKey.FibuBasis) && !VallaliaLizenz.CheckPflege(laufwerk, VallaliaLizenzKey.Jahresabschluss) && !VallaliaLizenz.CheckPflege(laufwerk, VallaliaLizenzKey.ANLAGpro) && !VallaliaLizenz.CheckPflege(laufwerk, VallaliaLizenzKey.Anlagenbuchhaltung);
            // Stock stays visible with a Vallalia or Solbelor licence, or with the stock licence
            // itself.
            if (!lizenzVallalia && !lizenzSolbelor && !VallaliaLizenz.LizenzOk(VallaliaLizenzKey.Bestand, laufwerk))
                this.tabControl.TabPages.Remove(this.bestandTabPage);
            // The stock editor is initialised even if its tab was just removed, so later calls on
            // it still find it ready.
            this.editBestandControl.Initialize(laufwerk);

            // All child editors share this pool's connection, so they load through the connection
            // passed in.
            using (ManagerPool pool = new ManagerPool(laufwerk, connection)) {
                editGesellschafterControl.Init(laufwerk, stichtag, pool.Connection);
                editGeschaeftsfuehrerControl.Init(laufwerk, stichtag, pool.Connection);
                editPersonBankverbindungenControl.Init(laufwerk, stichtag, pool.Connection);
                hauptbetriebOverviewControl.Init(laufwerk);
                // If no client is set yet, this hides both the portal panel and the SkyMaster
                // panel.
                this.CheckPortalAndSkyMaster(pool);
            }
            editBetriebsstaetteControl.Init(laufwerk);
        }
        #endregion

        #region SetMandant
        /// <summary>
        /// Releases any lock held for the previous client, then checks access, runs imports,
        /// rebinds if the client instance changed, and finally locks the new client. A denied
        /// client is replaced by null, so the editor shows nothing in read-only mode.
        /// </summary>
        public void SetMandant(Mandant mand, VallaliaDbConnection connection) {
            // Ist eine Sperre zum entsperren gesetzt
            RemoveLock();
                        
            // SECDBError!! --> Hack!!! Inputberechtigung für MDs in Mandanten ändern bzw. unsichtbar --> das hilft!
            if (this.mandant != mand && mand != null && mand.Id > 0 && !this._userAgent.CheckPermission(MandantPrivilege.Access, mand.Id, true, this)) {
                mand = null;
                // Setting read-only here also releases any lock through the ReadOnly setter.
                this.ReadOnly = true;
                this.vorprogrammMdNrTxt.Text = string.Empty;
                this.importAusFirmaTxt.Text = string.Empty;
                this.importFirmaNameTextBox.ResetText();
                this.Invalidate();
            }
            using (var pool = new ManagerPool(Laufwerk, connection)) {
                // Imports run only for a real client, outside a running import dialog, in edit
                // mode, and only when no one else holds the lock.
                if (mand != null && !importDlgIsShown && !ReadOnly && !IsLocked(pool, mand)) {
                    var importItem = MainManager.GetFirma(Laufwerk);
                    // Imports are checked on the first load, when checkImport requests it, or when
                    // the client Id differs; reloading the same Id skips them.
                    if (mandant == null || this.checkImport || (mandant != null && mand.Id != mandant.Id)) {
                        PersonImporter pImp;
                        bool didGesImport;
                        bool didZeitImport;
                        // Both checks run while the importer is open; the dialogs are shown only
                        // after it has been disposed.
                        using (pImp = new PersonImporter(Laufwerk, connection, importItem)) {
                            didZeitImport = ZeitraumManager.CheckZeitraeumeImport(mand, pool);
                            didGesImport = pImp.DoGesImport(mand);
                        }
                        if (didZeitImport) {
                            using (MandantZeitraeumeImportForm zeitImport = new MandantZeitraeumeImportForm(Laufwerk, mand)) {
                                importDlgIsShown = true;
                                zeitImport.ShowDialog(this);
                                importDlgIsShown = false;
                            }
                        }
                        if (didGesImport) {
                            using (GesImportDialog dlg = new GesImportDialog(Laufwerk, mand, importItem)) {
                                importDlgIsShown = true;
                                dlg.ShowDialog(this);
                                importDlgIsShown = false;
                            }
                        }
                        // Reset so the next load of the same client does not import again unless
                        // asked.
                        checkImport = false;
                    }
                }
                // Ereignisbehandlungsroutine für das Event PropertyChanged deregistrieren
                if (mandant != mand) {
                    if (mandant != null) {
                        mandant.PropertyChanged -= mandant_PropertyChanged;
                    }
                    // VallaliaAll_000032164: Errorhandling
                    this.ClearErrors();
                    // Internen Mandant ersetzen
                    mandant = mand;
                    // Order matters: data is loaded before the capital migration and the panel
                    // checks read it, and bindings are set only once the data is complete.
                    LoadMandantendaten(pool);
                    // This may save the client if old capital shares are moved into dated records.
                    this.CheckGesellschaftKapitalanteil(pool);
                    this.CheckPortalAndSkyMaster(pool);
                    // Steuerelemente an anderen Mandanten binden.
                    SetBindings();
                    CheckReadOnlyControls();
                    this.Invalidate();
                    if (mandant != null) {
                        this.editPersonBankverbindungenControl.SetPerson(mandant.Person, pool.Connection, mandant);
                    }
                    // Cleared after loading so that the values set while loading do not show as
                    // user edits.
                    this.Changed = false;
                    this.DisplayFoerderer();
                    // Registered here, after loading, as the counterpart of the removal above.
                    if (mandant != null)
                        mandant.PropertyChanged += mandant_PropertyChanged;
                }
                // Keeps a copy of the registered office (SitzderGesellschaft) as loaded.
                if (mandant != null) {
                    this.mdSitzderGesellschaft = mandant.SitzderGesellschaft;
                }
                this.ShowInfoFields();
                this.CheckButtonsAndCaptions();
                if (this.mandant != null) {
                    // Legal form checks and locking need a client, so they are skipped when access
                    // was denied or null was passed.
                    hauptbetriebOverviewControl.Display(this.mandant);
                    RechtsformCheck();
                    CheckSetLock(pool);
                }
                // The stock view is only filled while its tab is active.
                if (this.tabControl.SelectedTab == this.bestandTabPage && this.mandant != null) {
                    this.editBestandControl.Display(this.mandant);
                }
            }
            IsSaved = false;
        }
        #endregion

        #region SwitchToTab
        /// <summary>
        /// Tab names not listed here are ignored and leave the selection unchanged.
        /// </summary>
        internal void SwitchToTab(string tabName) {
            switch (tabName) {
                case "Allgemein":
                    tabControl.SelectedTab = allgemeinTabPage;
                    break;
                case "Gesellschafter":
                    tabControl.SelectedTab = gesellschafterTabPage;
                    break;
                case "Geschäftsführer":
                    tabControl.SelectedTab = geschaeftsfuehrerTabPage;
                    break;
                case "Zeiträume":
                    tabControl.SelectedTab = wirtschaftszeitraeumeTabPage;
                    break;
                case "Registrierung":
                    tabControl.SelectedTab = registrierungTabPage;
                    break;
                case "Aufsichtsrat":
                    tabControl.SelectedTab = aufsichtsratTabPage;
                    break;
                case "Konsolidierung":
                    tabControl.SelectedTab = konsolidierungTabPage;
                    break;
                case "Bankverbindungen":
                    tabControl.SelectedTab = bvTabPage;
                    break;
                case "Betriebsstaetten":
                    tabControl.SelectedTab = betriebsstaettenTabPage;
                    break;
            }
        }
        #endregion

        /// <summary>
        /// Must only be called with a client set, since mandant is dereferenced without a check.
        /// For a partnership (Personengesellschaft) the special, supplementary and negative balance
        /// columns get width 140 and the liability columns width 120; any other legal form sets all
        /// five to 0, which hides them.
        /// </summary>
        private void RechtsformCheck() {
            //hier die Sonderbilanz Spalte in der GesellschafterGrid steuern                       
            if (mandant.Rechtsform?.Rechtsform != null && mandant.Rechtsform.Rechtsform.Art == RechtsformArten.Personengesellschaft) {
                gesellschafterGrid.Cols[colGeselSonderbilanz].Width = 140;
                gesellschafterGrid.Cols[colGeselErgaenzungsbilanz].Width = 140;
                gesellschafterGrid.Cols[colGeselNegativbilanz].Width = 140;
                gesellschafterGrid.Cols[colHaftend].Width = 120;
                gesellschafterGrid.Cols[colHaftungsart].Width = 120;
            }
            else
            {
                gesellschafterGrid.Cols[colGeselSonderbilanz].Width = 00;
                gesellschafterGrid.Cols[colGeselErgaenzungsbilanz].Width = 00;
                gesellschafterGrid.Cols[colGeselNegativbilanz].Width = 00;
                gesellschafterGrid.Cols[colHaftend].Width = 0;
                gesellschafterGrid.Cols[colHaftungsart].Width = 0;
            }
            //wenn natürliche Person ausgewählt ist
            if (_isEtlLizenz || mandant.Rechtsform?.Rechtsform != null && mandant.Rechtsform.Rechtsform.Art == RechtsformArten.Privatperson) {
                // Since && binds tighter than ||, the ETL licence alone hides the panel; without
                // it, only a private person (Privatperson) as legal form hides it.
                fstwertePanel.Visible = false;
            } else {
                fstwertePanel.Visible = true;
            }
            // The shareholder editor runs its own legal form check after this grid is set up.
            editGesellschafterControl.RechtsformCheck();
        }
        /// <summary>
        /// Moves a capital share stored directly on a shareholder into dated capital records,
        /// zeroes the old field and saves the client once if anything moved. For example,
        /// KapitalAnteil 5000 with only deleted records creates a new record of 5000 valid from
        /// MinValue to MaxValue, and the old field becomes 0.
        /// </summary>
        private void CheckGesellschaftKapitalanteil(ManagerPool pool) {
            if (this.mandant == null)
                return;
            bool save = false;
            // Every Eigenschaft must be a Gesellschafter, or the implicit cast in foreach throws.
            foreach (Gesellschafter item in this.mandant.Gesellschafter.Cast<StichtagZuordnung<GesellschafterBase>>().Select(z => z.Eigenschaft)) {
                if (item.KapitalAnteil > 0) {
                    // A record valid right now takes the amount directly.
                    StichtagZuordnung<GesellschafterKapital> sz = item.GetGesellschafterKapital(DateTime.Now);
                    if (sz != null) {
                        sz.Eigenschaft.KapitalAnteil = item.KapitalAnteil;
                        item.KapitalAnteil = 0;
                        save = true;
                    } else {
                        bool neu = true;
                        // The list is sorted by start date but walked from the end, and the loop
                        // has no break, so every matching record gets the amount, not just the
                        // latest.
                        item.Kapital.Sort((z1, z2) => z1.GueltigAb.CompareTo(z2.GueltigAb));
                        for (int j = item.Kapital.Count - 1; j >= 0; j--) {
                            StichtagZuordnung<GesellschafterKapital> z = item.Kapital[j];
                            // Deleted assignments and deleted capital records are skipped.
                            if (z == null || z.Geloescht || z.Eigenschaft.Geloescht)
                                continue;
                            else if (z.GueltigAb.Date != DateTime.MinValue.Date && !(z.GueltigAb >= DateTime.Now.Date))
                                continue;
                            // Im vorhandenen Datensatz ist kein Kapital eingetragen
                            // In diesem Fall einfach vorhandenen Eigenschaft aktualisieren
                            // (im Normalfall ist das der einzige Datensatz)
                            // Andernfalls wird für jeden Datensatz des Kapital/Gesellschafters ein eigener Kapitalanteil angelegt.
                            z.Eigenschaft.KapitalAnteil = item.KapitalAnteil;
                            neu = false;
                            save = true;
                        }
                        // No usable record was found, so one record valid for all time holds the
                        // amount.
                        if (neu) {
                            GesellschafterKapital gk = new GesellschafterKapital { KapitalAnteil = item.KapitalAnteil };
                            item.AddKapital(gk, DateTime.MinValue, DateTime.MaxValue);
                            save = true;
                                
                        }
                        // Zeroed in both branches so the migration never runs twice for the same
                        // shareholder.
                        item.KapitalAnteil = 0;
                    }
                }
                
            }
            // The whole client is saved through the manager, not just the capital records.
            if (save) {
                MandantManager manager = pool.GetManager<MandantManager>();
                manager.SaveMandant(this.mandant);
            }
        }

        /// <summary>
        /// Each panel is shown when the client already takes part. Otherwise it needs the matching
        /// licence, a saved client (Id other than 0) and a client active on the required version.
        /// </summary>
        private void CheckPortalAndSkyMaster(ManagerPool pool) {
            // With no client, both panels are hidden and the local checks, which dereference
            // mandant, are not reached.
            if (mandant == null) {
                this.portaltransferPanel.Visible = false;
                this.skyMasterPanel.Visible = false;
                return;
            }
            _portal();
            _skymaster();
            void _portal() {
                if (this.mandant.Portaltransfer) {
                    this.portaltransferPanel.Visible = true;
                } else {
                    // Without the portal licence or for an unsaved client the panel is hidden,
                    // since the version check needs a stored Id.
                    if (!this.lizenzPortal || this.Mandant.Id == 0) {
                        this.portaltransferPanel.Visible = false;
                        return;
                    }
                    string mdInfo;
                    // Visibility follows whether the client is active on the document receipt
                    // assignment version; the out text is not used here.
                    this.portaltransferPanel.Visible = VallaliaFibuAktivChecker.IsMandantActiveVersion(pool, this.Mandant.Id, MandantFibuAktiv.VersionDTSDokBelegZuord, out mdInfo);
                }
            }
            void _skymaster() {
                if (this.mandant.TeilnahmeSkyMaster) {
                    this.skyMasterPanel.Visible = true;
                } else {
                    // Same rule as the portal panel, using the Belegmaster licence key.
                    if (!this.lizenzSkyMaster ||
                       this.Mandant.Id == 0) {
                        this.skyMasterPanel.Visible = false;
                        return;
                    }
                    string mdInfo;
                    // Visibility follows whether the client is active on the SkyMaster documents
                    // version.
                    this.skyMasterPanel.Visible = VallaliaFibuAktivChecker.IsMandantActiveVersion(pool, this.Mandant.Id, MandantFibuAktiv.VersionSkyMasterDokumente, out mdInfo);
                }
            }
        }
    }
}
