/*
 * Loads, shows, checks and saves one person, natural or legal, together with the linked record
 * from the separate Access address store. Init sets up the child controls once and removes the ZIS
 * tab when neither license is present. SetPerson is the entry point when the shown person changes:
 * it resets errors and change tracking, cleans up stichtag redundancy, converts each person id
 * once, loads missing parts through LoadPersonendaten, and then calls Display. Display rebinds the
 * fields through SetBindings, hands the person to each child control and rebuilds the tab list.
 * ValidateData gathers results from the validators and child controls and puts an error image on
 * each faulty tab. SaveInternal writes through one manager pool transaction and then calls
 * SetPerson again so the view shows the stored person.
 */
#region Imports

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using Vallalia;
using Vallalia.Common;
using Vallalia.Steuern;
using Vallalia.Stamm;
using DrariRia.Design;
using Vallalia.ComponentModel;
using DrariRia.Update;
using Vallalia.Properties;
using Vallalia.Data;
using Vallalia.BusinessObjects;

#endregion Imports

namespace DrariRia.Controls.Edit
{
    /// <summary>
    /// Steuerelement für Eingabe der Person in die Stammdaten.
    /// </summary>
    public partial class EditPersonControl : EditBaseControl
    {
        /// <summary>
        /// Erstellt die Bindings an Access-Felder.
        /// </summary>
        private void CreateBindingsAccess()
        {
            // Setting a type rather than an instance gives the source the Adresse property schema,
            // so the bindings below can be created before any address exists; LoadPersonendaten
            // later switches between the loaded instance and this type.
            this.accessBindingSource.DataSource = typeof(Adresse);

            // BeginInit here and EndInit at the end bracket the whole binding setup, so every
            // DataBindings.Add below must stay between the two calls.
            this.accessBindingSource.BeginInit();

            // kanzleigruppe
            this.kanzleigruppeTextBox.DataBindings.Add("Text", this.accessBindingSource, "Kanzleigruppe",
                false, DataSourceUpdateMode.OnPropertyChanged);

            // grussformel
            this.grussformelTextBox.DataBindings.Add("Text", this.accessBindingSource, "GrussFormel",
                false, DataSourceUpdateMode.OnPropertyChanged);

            // agentur
            this.betriebsnummerTextBox.DataBindings.Add("Text", this.accessBindingSource, "NrAgenturFuerArbeit",
                false, DataSourceUpdateMode.OnPropertyChanged);

            // gruendung
            Binding bndGruendung = this.gruendungTextBox.DataBindings.Add("Text", this.accessBindingSource, "Gruendungsdatum",
                true, DataSourceUpdateMode.OnValidation);
            // Date bindings enable formatting (true) and write back only on validation, so a
            // partly typed date is not pushed into the address on each keystroke;
            // BindingDate_Format shapes the text that is shown.
            bndGruendung.Format += new ConvertEventHandler(BindingDate_Format);

            // ustid
            this.ustidTextBox.DataBindings.Add("Text", this.accessBindingSource, "IDNummer",
                false, DataSourceUpdateMode.OnPropertyChanged);

            // zahlungsmethode
            this.zahlungsmethodeComboBox.DataBindings.Add("SelectedItem", this.accessBindingSource, "Zahlungsmethode",
                false, DataSourceUpdateMode.OnPropertyChanged);

            // mandatsreferenz
            this.mandatsreferenzTextBox.DataBindings.Add("Text", this.accessBindingSource, "MandatsReferenz",
                false, DataSourceUpdateMode.OnPropertyChanged);

            // lastschriftdatum
            Binding bndLastschriftDatum = this.lastschriftDatumTextBox.DataBindings.Add("Text", this.accessBindingSource,
                "DatumSignatur", true, DataSourceUpdateMode.OnValidation);
            // Uses the same pattern as Gruendungsdatum: formatting on, write back on validation,
            // and display through BindingDate_Format.
            bndLastschriftDatum.Format += new ConvertEventHandler(BindingDate_Format);

            // nettotage
            this.nettotageTextBox.DataBindings.Add("Text", this.accessBindingSource, "Nettotage",
                false, DataSourceUpdateMode.OnPropertyChanged);

            // steuerbefreiung
            this.steuerbefreiungCheckBox.DataBindings.Add("Checked", this.accessBindingSource, "Steuerbefreiung",
                false, DataSourceUpdateMode.OnPropertyChanged);

            // skonti1Tage
            this.skonti1TageTextBox.DataBindings.Add("Text", this.accessBindingSource, "TageSkonto1",
                false, DataSourceUpdateMode.OnPropertyChanged);

            // skonti2Tage
            this.skonti2TageTextBox.DataBindings.Add("Text", this.accessBindingSource, "TageSkonto2",
                false, DataSourceUpdateMode.OnPropertyChanged);

            // skonti3Tage
            this.skonti3TageTextBox.DataBindings.Add("Text", this.accessBindingSource, "TageSkonto3",
                false, DataSourceUpdateMode.OnPropertyChanged);

            // skonti4Tage
            this.skonti4TageTextBox.DataBindings.Add("Text", this.accessBindingSource, "TageSkonto4",
                false, DataSourceUpdateMode.OnPropertyChanged);

            // skonti1Prozent
            this.skonti1ProzentTextBox.DataBindings.Add("Text", this.accessBindingSource, "ProzentSkonto1",
                false, DataSourceUpdateMode.OnPropertyChanged);

            // skonti2Prozent
            this.skonti2ProzentTextBox.DataBindings.Add("Text", this.accessBindingSource, "ProzentSkonto2",
                false, DataSourceUpdateMode.OnPropertyChanged);

            // skonti3Prozent
            this.skonti3ProzentTextBox.DataBindings.Add("Text", this.accessBindingSource, "ProzentSkonto3",
                false, DataSourceUpdateMode.OnPropertyChanged);

            // skonti4Prozent
            this.skonti4ProzentTextBox.DataBindings.Add("Text", this.accessBindingSource, "ProzentSkonto4",
                false, DataSourceUpdateMode.OnPropertyChanged);

            // rabatt
            this.rabattTextBox.DataBindings.Add("Text", this.accessBindingSource, "Rabatt",
                false, DataSourceUpdateMode.OnPropertyChanged);

            // preisgruppe
            this.preisgruppeComboBox.DataBindings.Add("SelectedValue", this.accessBindingSource, "Preisgruppe",
                false, DataSourceUpdateMode.OnPropertyChanged);

            // email
            this.emailTextBox.DataBindings.Add("Text", this.accessBindingSource, "RechnungEMail",
                false, DataSourceUpdateMode.OnPropertyChanged);

            // faxnummer
            this.faxnummerTextBox.DataBindings.Add("Text", this.accessBindingSource, "RechnungFax",
                false, DataSourceUpdateMode.OnPropertyChanged);

            // versand
            this.versandartComboBox.DataBindings.Add("SelectedItem", this.accessBindingSource, "RechnungVersandart",
                false, DataSourceUpdateMode.OnPropertyChanged);

            // Closes the init block opened above; a binding added after this line would fall
            // outside it.
            this.accessBindingSource.EndInit();
        }

        /// <summary>
        /// Initialisiert die Steuerung.
        /// </summary>
        /// <param name="laufwerk">Zentrallaufwerk.</param>
        /// <param name="stichtag">Stichtag.</param>
        /// <param name="connection">Datenbankverbindung.</param>
        public override void Init(string laufwerk, DateTime? stichtag, VallaliaDbConnection connection)
        {
            // A single pool built on the passed connection serves the base and all seven child
            // Init calls, so they share mgrPool.Connection; the using block disposes the pool
            // before the remaining controls are set up.
            using (ManagerPool mgrPool = new ManagerPool(laufwerk, connection))
            {
                // The base runs before the child controls; the spouse control and the license
                // checks below read the Laufwerk property rather than the parameter.
                base.Init(laufwerk, stichtag, mgrPool.Connection);

                this.personendatenControl.Init(laufwerk, stichtag, mgrPool.Connection);
                this.natEhegattePersonSimpleControl.Init(this.Laufwerk, stichtag, mgrPool.Connection);
                this.personBankverbindungenControl.Init(laufwerk, stichtag, mgrPool.Connection);
                this.personKontakteControl.Init(laufwerk, stichtag, mgrPool.Connection);
                this.personKinderControl.Init(laufwerk, stichtag, mgrPool.Connection);
                this.personAnschriftenControl.Init(laufwerk, stichtag, mgrPool.Connection);
                this.personSteuernControl.Init(laufwerk, stichtag, mgrPool.Connection);
            }

            // These controls take only the drive, and the correspondence control also the
            // stichtag, so they are initialised after the pool has been disposed.
            this.editKundeninfoPersonControl.Init(laufwerk);
            this.editKorrespondenzadressenControl.Init(laufwerk, stichtag);
            // The license result for Betreuungsstammdaten is kept in a field instead of being used
            // in this method.
            this.betreuungsdatenLizenzOk = VallaliaLizenz.KanzleiLizenzOk(Laufwerk, VallaliaLizenzKey.Betreuungsstammdaten);
            this.kundenInfoGruppenPersonControl1.Init(laufwerk);

            // The ZIS tab goes only when both licenses are missing; either ZIS or
            // Vorgangsverwaltung alone keeps it.
            if (!VallaliaLizenz.KanzleiLizenzOk(Laufwerk, VallaliaLizenzKey.ZIS) && !VallaliaLizenz.KanzleiLizenzOk(Laufwerk, VallaliaLizenzKey.Vorgangsverwaltung))
            {
                // Only the tab page is removed from the collection; DisplayTabPages starts from
                // whatever the collection holds at that time.
                this.tabControl.TabPages.Remove(this.zisTabPage);
            }
        }

        /// <summary>
        /// Setzt eine andere Person in das Steuerelement.
        /// </summary>
        /// <param name="pers">Die neue Person.</param>
        /// <param name="connection">Datenbankverbindung.</param>
        public void SetPerson(Person pers, VallaliaDbConnection connection)
        {
            // The id comparison is null safe, and a full reload runs only when the id differs.
            // Example: person 7 to person 9 reloads, 7 to 7 only refreshes the buttons, and null
            // to null does nothing. A new person (Id 0) replacing another new person also skips
            // the reload, which is why SaveInternal clears this.person for newly saved records.
            if (this.person?.Id != pers?.Id)
            {
                // Errors are cleared while this.person still refers to the previous person, so
                // that person's binding errors are removed from the errorProvider.
                this.ClearErrors();

                // The collection of changed persons starts empty for every newly shown person.
                this.changedPersonen.Clear();

                // The flag is reset here and turned into an Advice result in ValidateData when it
                // is set.
                this.unbekanntNachLedig = false;

                this.person = pers;
                // For a known person type exactly one of the two typed references is non-null; a
                // non-null person with both null hits the exception below.
                this.personNatuerlich = this.person as NatuerlichePerson;
                this.personJuristisch = this.person as JuristischePerson;
                // The clone is a snapshot taken before the cleanup, conversion and loading steps
                // below; for legal persons and for null it stays null.
                this.origNatuerlichePerson = null;

                if (this.personNatuerlich != null)
                    this.origNatuerlichePerson = (NatuerlichePerson)this.personNatuerlich.Clone();

                if (this.person == null)
                {
                    // With no person, Display clears the bindings and the child controls; no
                    // connection is needed because nothing is loaded.
                    this.Display(null);
                }
                else
                {
                    // Any Person subtype other than NatuerlichePerson or JuristischePerson is
                    // rejected with its type name in the message.
                    if (this.personNatuerlich == null && this.personJuristisch == null)
                        throw new ArgumentException("Personentyp " + this.person.GetType().Name + " unbekannt.");

                    using (ManagerPool mgrPool = new ManagerPool(Laufwerk, connection))
                    {
                        // Stichtag redundancy cleanup runs on every person switch, before
                        // conversion and loading.
                        mgrPool.GetManager<PersonManager>().CleanupStichtagRedundanz(this.person);

                        // Conversion runs at most once per person Id for the lifetime of this
                        // control; the cache stores only ids.
                        if (!this.allrdyConvertedPersonsCache.Contains(this.person.Id))
                        {
                            if (this.personNatuerlich != null)
                            {
                                // Both branches hand the same object, cast back to Person, to the
                                // same conversion call.
                                this.strConvertMgr.ConvertPerson(mgrPool, (Person)this.personNatuerlich);
                            }
                            else if (this.personJuristisch != null)
                            {
                                this.strConvertMgr.ConvertPerson(mgrPool, (Person)this.personJuristisch);
                            }
                            // The id is recorded after conversion, so a conversion that throws
                            // leaves the id out of the cache and it is retried on the next switch.
                            this.allrdyConvertedPersonsCache.Add(this.person.Id);
                        }

                        // Loading must come before Display, because Display reads accessAdresse
                        // and the sub-data that this step loads.
                        this.LoadPersonendaten(mgrPool.Connection);

                        // Display and the selections share the pool's connection.
                        this.Display(mgrPool.Connection);
                        this.DisplaySelektionen();
                    }
                }

                // Changed is reset only after all display work, so value changes made while
                // loading do not count as user edits.
                this.Changed = false;
                this.StyleDeletedBindingFields();
                this.OnTextChanged(EventArgs.Empty);
                // Validation runs on every switch, so the error panel and the tab images match the
                // new person at once.
                this.ValidateData();
            }

            // The buttons are refreshed even when the person did not change.
            this.CheckButtons();
        }

        /// <summary>
        /// Lädt komplette Daten der Person neu.
        /// </summary>
        /// <param name="connection">Datenbankverbindung.</param>
        private void LoadPersonendaten(VallaliaDbConnection connection)
        {
            // The init flag stays set for the duration of the load and is cleared at the end of
            // the method.
            this.init = true;

            // Access address state and the import fields are reset first, so a person without
            // import information, or a new person, shows nothing from the previous one.
            this.accessAdresse = null;
            this.accessBindingSource.DataSource = typeof(Adresse);
            syncLockCb.Checked = false;
            adresscodeTxt.Text = String.Empty;
            firmaTxt.Text = String.Empty;

            // Null persons and unsaved persons (Id 0) skip all loading and keep the reset values.
            if (this.person != null && this.person.Id > 0)
            {
                using (ManagerPool mgrPool = new ManagerPool(Laufwerk, connection))
                {
                    if (this.IsNatuerlich)
                    {
                        NatuerlichePersonManager mgr = mgrPool.GetManager<NatuerlichePersonManager>();
                        // The residential address is loaded only when it is not yet loaded and
                        // refers to a stored property (EigenschaftId > 0).
                        if (!this.personNatuerlich.AnschriftWohnortLoaded &&
                            this.personNatuerlich.AnschriftWohnort.EigenschaftId > 0)
                        {
                            // With StichtagInit set, the array overload loads at that date;
                            // otherwise the single-person overload is called with false.
                            if (this.StichtagInit != null)
                                mgr.LoadAnschriftWohnort(new NatuerlichePerson[] { this.personNatuerlich }, (DateTime)this.StichtagInit);
                            else
                                mgr.LoadAnschriftWohnort(this.personNatuerlich, false);
                        }
                    }
                    else if (this.IsJuristisch)
                    {
                        JuristischePersonManager mgr = mgrPool.GetManager<JuristischePersonManager>();
                        // Daten are loaded under the same rule: not loaded yet and EigenschaftId >
                        // 0, at StichtagInit when it is set.
                        if (!this.personJuristisch.DatenLoaded &&
                            this.personJuristisch.Daten.EigenschaftId > 0)
                        {
                            if (this.StichtagInit != null)
                                mgr.LoadDaten(new JuristischePerson[] { this.personJuristisch }, (DateTime)this.StichtagInit);
                            else
                                mgr.LoadDaten(this.personJuristisch, false);
                        }
                        // The business address follows the same load rule as Daten.
                        if (!this.personJuristisch.AnschriftUnternLoaded &&
                            this.personJuristisch.AnschriftUntern.EigenschaftId > 0)
                        {
                            if (this.StichtagInit != null)
                                mgr.LoadAnschriftUntern(new JuristischePerson[] { this.personJuristisch }, (DateTime)this.StichtagInit);
                            else
                                mgr.LoadAnschriftUntern(this.personJuristisch, false);
                        }
                    }

                    // Vollmachtsdatenbank data is loaded only on first use for this person object.
                    if (!this.person.VollmachtsdatenbankLoaded)
                    {
                        mgrPool.GetManager<PersonManager>().LoadVollmachtsdatenbank(this.person, false);
                    }

                    if (this.person.Id > 0 && !this.person.ImportInformationLoaded)
                    {
                        // Import information carries the address code and importing firm that the
                        // Access lookup below depends on.
                        mgrPool.GetManager<PersonManager>().LoadImportinformation(this.person, false);
                    }
                    // The fields are cleared again before the import information fills them.
                    adresscodeTxt.Text = String.Empty;
                    firmaTxt.Text = String.Empty;
                    if (this.person.ImportInformation != null)
                    {
                        // The sync lock box mirrors ImportInformation.Geloescht; SaveInternal
                        // writes the box back when the two differ.
                        syncLockCb.Checked = person.ImportInformation.Geloescht;

                        adresscodeTxt.Text = this.person.ImportInformation.Adresscode;
                        // The firm is looked up by ImportFirmaId in the pool's firm collection;
                        // when the lookup gives null, the firm field stays empty.
                        Firma firma = mgrPool.Firmen[this.person.ImportInformation.ImportFirmaId];

                        if (firma != null)
                        {
                            firmaTxt.Text = firma.Nummer.ToString();
                        }

                        // accessAdresse nachladen
                        using (VallaliaConnectionPool accPool = new VallaliaConnectionPool(Laufwerk))
                        {
                            // The address connection for index 0 comes from a pool on the drive;
                            // both end with the using block.
                            VallaliaDbConnection accConn = accPool.GetAdr(0u, true);

                            // The address is loaded by the import address code with all loader
                            // flags.
                            this.accessAdresse = AdressenManager.LoadAdresse<Adresse>(accConn,
                                this.person.ImportInformation.Adresscode, AdressLoaderFlags.All);
                            // When no address is found, the source falls back to the type so the
                            // bound fields are empty; Display then removes the correspondence tab.
                            if (this.accessAdresse == null)
                            {
                                this.accessBindingSource.DataSource = typeof(Adresse);
                            }
                            else
                            {
                                this.accessBindingSource.DataSource = this.accessAdresse;
                            }

                            // The three lookup lists are filled only while empty, so they load for
                            // the first imported person and are reused for every later one.
                            if (this.adressenSelektionen.Count == 0)
                            {
                                this.adressenSelektionen.AddRange(
                                    AdressenSelektionManager.LoadSelektionen<AdressenSelektion>(accConn));
                            }

                            if (this.accessSelektionen.Count == 0)
                            {
                                this.accessSelektionen.AddRange(
                                    SelektionbezeichnungManager.LoadSelektionen<Selektionbezeichnung>(accConn));
                            }

                            if (this.accessPreisgruppen.Count == 0)
                            {
                                // Price groups come from a separate connection (GetVCfg); the
                                // combo box gets its DataSource only on this first fill, and the
                                // Preisgruppe binding uses its SelectedValue.
                                this.accessPreisgruppen.AddRange(PreisgruppenManager.LoadPreisgruppen<Preisgruppe>(accPool.GetVCfg(true)));
                                this.preisgruppeComboBox.DataSource = this.accessPreisgruppen;
                            }
                        }
                    }
                    else
                    {
                        // Without import information there is no Access address and the sync lock
                        // box is unchecked.
                        syncLockCb.Checked = false;
                        this.accessAdresse = null;
                    }
                }
            }

            // The init flag is cleared once all loading is done.
            this.init = false;
        }

        /// <summary>
        /// Setzt abweichende Tabtexte.
        /// <para />
        /// Wird hauptsächlich verwendet, um Objektnamen in den Tabs zu ersetzen.
        /// </summary>
        /// <param name="tabTexte">Neue Tabtexte. Key=TabName, Value=Tabtext.</param>
        public void SetTabText(IDictionary<string, string> tabTexte)
        {
            // A null dictionary leaves all tab texts unchanged.
            if (tabTexte == null)
                return;

            // Keys not matched by the switch are ignored. Example: {"Steuern": "Taxes", "ZIS":
            // "X"} renames only the Steuern tab, because no case handles ZIS or the correspondence
            // tab.
            foreach (string tabName in tabTexte.Keys)
            {
                switch (tabName)
                {
                    case "Allgemein":
                        this.allgemeinTabPage.Text = tabTexte[tabName];
                        break;

                    case "Bankverbindungen":
                        this.bankverbindungTabPage.Text = tabTexte[tabName];
                        break;

                    case "Kontakte":
                        this.kontakteTabPage.Text = tabTexte[tabName];
                        break;

                    case "Anschriften":
                        this.anschriftenTabPage.Text = tabTexte[tabName];
                        break;

                    case "Steuern":
                        this.steuernTabPage.Text = tabTexte[tabName];
                        break;

                    case "Ehegatte":
                        this.natEhegatteTabPage.Text = tabTexte[tabName];
                        break;

                    case "Kinder":
                        this.natKinderTabPage.Text = tabTexte[tabName];
                        break;
                }
            }
        }

        /// <summary>
        /// Setzt die Bindings auf die akt. Person.
        /// </summary>
        private void SetBindings()
        {
            // changingBinding is set for the duration of the rebinding and cleared at the end.
            this.changingBinding = true;

            // All three sources are reset to their types first, so the source for the subtype that
            // does not apply stays empty. Example: for a legal person, bindingSourceNat keeps the
            // NatuerlichePerson type.
            this.bindingSource.DataSource = typeof(Person);
            this.bindingSourceNat.DataSource = typeof(NatuerlichePerson);
            this.bindingSourceJur.DataSource = typeof(JuristischePerson);

            // These text boxes are blanked before rebinding, so no text from the previous person
            // remains where the new source does not overwrite it.
            this.natGeburtsortTxt.Text = String.Empty;
            this.natGeburtsdatumTxt.Text = String.Empty;
            this.natGeburtsnameTxt.Text = String.Empty;
            this.natTodestagTxt.Text = String.Empty;
            this.natSteuerIdTxt.Text = String.Empty;

            this.vollmachtsdatenbankDatumTxt.Text = String.Empty;
            this.uebermittlungsdatumTxt.Text = String.Empty;

            if (this.person != null)
            {
                // The general source always gets the person; only the source matching the subtype
                // gets an instance.
                this.bindingSource.DataSource = this.person;

                if (this.IsNatuerlich)
                    this.bindingSourceNat.DataSource = this.personNatuerlich;
                if (this.IsJuristisch)
                    this.bindingSourceJur.DataSource = this.personJuristisch;

                // Deleted-field styling is applied again after the sources change, because the
                // bound values have changed.
                this.StyleDeletedBindingFields();
            }

            this.changingBinding = false;
        }

        /// <summary>
        /// Zeigt Informationen für die aktuelle Person an.
        /// </summary>
        /// <param name="connection">Datenbankverbindung.</param>
        private void Display(VallaliaDbConnection connection)
        {
            // The natural-person panels are hidden for legal persons and for no person.
            this.natPerControl.Visible = this.IsNatuerlich;
            this.natSteuerIdControl.Visible = this.IsNatuerlich;

            // The tab pages are arranged before the read-only toggle and the bindings.
            this.DisplayTabPages();

            bool oldReadOnly = this.ReadOnly;

            // Schaltet evtl. ReadOnlyControlls auf nicht ReadOnly.
            this.ReadOnly = false;
            // Setzt Lesemodus wieder zurück
            this.ReadOnly = oldReadOnly;

            // Bindings are set after the read-only state has been applied again.
            this.SetBindings();

            if (this.IsNatuerlich)
            {
                // The shared personal data control gets a title by person type and receives that
                // type's Daten.Eigenschaft.
                this.personendatenControl.Text = "Personendaten";
                this.personendatenControl.SetPersonendaten(this.personNatuerlich,
                    this.personNatuerlich.Daten.Eigenschaft, connection);
            }
            else if (this.IsJuristisch)
            {
                this.personendatenControl.Text = "Firmendaten";
                this.personendatenControl.SetPersonendaten(this.personJuristisch,
                    this.personJuristisch.Daten.Eigenschaft, connection);
            }
            else
            {
                // With no person, the control is cleared with three nulls.
                this.personendatenControl.SetPersonendaten(null, null, null);
            }

            // Every child gets the person and the connection; the children control gets
            // personNatuerlich, which is null for legal persons.
            this.personBankverbindungenControl.SetPerson(this.person, connection);
            this.personKontakteControl.SetPerson(this.person, connection);
            this.personAnschriftenControl.SetPerson(this.person, connection);
            this.personSteuernControl.SetPerson(this.person, connection);
            this.personKinderControl.SetPerson(this.personNatuerlich, connection);

            // reloadTabs is false because DisplayTabPages already ran at the top of this method.
            this.DisplayEhegatte(connection, false);

            // ZIS data is shown only for saved persons (see the guard in DisplayZis).
            this.DisplayZis(connection);

            // The correspondence tab exists only while an Access address is loaded; it is added at
            // the end when missing and removed when there is no address.
            if (this.accessAdresse != null)
            {
                if (!this.tabControl.TabPages.Contains(this.korrespondenzadressenTabPage))
                    this.tabControl.TabPages.Add(this.korrespondenzadressenTabPage);

                this.editKorrespondenzadressenControl.Display(this.accessAdresse);
            }
            else
            {
                if (this.tabControl.TabPages.Contains(this.korrespondenzadressenTabPage))
                    this.tabControl.TabPages.Remove(this.korrespondenzadressenTabPage);
            }
        }

        /// <summary>
        /// ZIS-Gruppen und Werte für eine Person anzeigen.
        /// </summary>
        /// <param name="connection">Datenbankverbindung.</param>
        private void DisplayZis(VallaliaDbConnection connection)
        {
            // Returns early for no person or an unsaved person (Id 0).
            if (this.person == null || this.person.Id == 0)
                return;

            using (ManagerPool mgrPool = new ManagerPool(Laufwerk, connection))
            {
                // Groups are reloaded from the database only for positive ids.
                if (this.person.Id > 0)
                {
                    this.zisPersonGroups = mgrPool.GetManager<KundeninfoGruppePersonManager>().LoadPersonId(this.person.Id, false);
                }

                // The group list control and the structure view are filled over the same pool.
                this.kundenInfoGruppenPersonControl1.Display(this.person.Id, this.zisPersonGroups);

                this.DisplayZisStructure(mgrPool);
            }
        }

        /// <summary>
        /// Anzeige der ZIS-Struktur (Gruppen, Werte) für eine Person.
        /// </summary>
        private void DisplayZisStructure()
        {
            // This overload serves the selection-changed handler; it opens its own pool on the
            // drive only, with no passed connection.
            if (this.person != null && this.person.Id > 0)
            {
                using (ManagerPool mgrPool = new ManagerPool(Laufwerk))
                {
                    this.DisplayZisStructure(mgrPool);
                }
            }
        }

        /// <summary>
        /// Anzeige der ZIS-Struktur (Gruppen, Werte) für eine Person.
        /// </summary>
        /// <param name="pool">Manager-Pool.</param>
        private void DisplayZisStructure(ManagerPool pool)
        {
            // Collects the person's non-deleted groups, each fully loaded before it is added.
            List<KundeninfoGruppe> zisGroups = new List<KundeninfoGruppe>();

            KundeninfoGruppeManager mgr = pool.GetManager<KundeninfoGruppeManager>();

            foreach (KundeninfoGruppePerson gp in this.zisPersonGroups)
            {
                if (!gp.Geloescht)
                {
                    mgr.LoadComplete(gp.KundeninfoGruppe);
                    zisGroups.Add(gp.KundeninfoGruppe);
                }
            }

            // When the person has no active group, all main groups are shown instead. Example:
            // three person groups, all marked Geloescht, leave the list empty, so
            // LoadHauptgruppen(true) fills it.
            if (zisGroups.Count == 0)
                zisGroups.AddRange(pool.GetManager<KundeninfoGruppeManager>().LoadHauptgruppen(true));

            // Values and per-person exclusions are kept in fields because SaveInternal saves
            // zisValuesPerson.Values and zisGroupsPersAus.Values.
            this.zisValuesPerson = KundeninfoCalc.LoadPersonValues(pool, this.person.Id);
            this.zisGroupsPersAus = pool.GetManager<KundeninfoGruppePersAusManager>().LoadPersonId(this.person.Id);
            this.editKundeninfoPersonControl.Display(this.person.Id, zisGroups, this.zisValuesPerson, this.zisGroupsPersAus);
        }

        /// <summary>
        /// Redraws the ZIS structure whenever the main group selection changes, using a fresh pool.
        /// </summary>
        private void KundenInfoGruppenPersonControl_SelectionChangedHauptgruppe(object sender, EventArgs e)
        {
            this.DisplayZisStructure();
        }

        /// <summary>
        /// Anzeige/Versteckt der TabPages.
        /// </summary>
        private void DisplayTabPages()
        {

            // With no person the tab list keeps its previous layout.
            if (this.person != null)
            {
                this.Refresh();
                this.tabControl.SuspendLayout();

                // SelectedTab beachten, sonst klappt das anzeigen/verstecken der Tabpages nicht richtig.
                TabPage oldSelected = this.tabControl.SelectedTab;

                // A working copy of the current pages is rearranged and then written back in one
                // step.
                List<TabPage> newTabPages = new List<TabPage>();

                foreach (TabPage page in this.tabControl.TabPages)
                {
                    newTabPages.Add(page);
                }

                // Each TabPages enum value is mapped to a page and a target index: -1 removes the
                // page; otherwise the page is inserted or moved to that index. Example: with [A,
                // B], page C at index 5 is appended to give [A, B, C]; page B at index 0 is
                // removed and inserted to give [B, A].
                foreach (TabPages tpEnum in Enum.GetValues(typeof(TabPages)))
                {
                    // Enum values that map to no page are skipped.
                    TabPage tp = this.GetTabPage(tpEnum);

                    if (tp != null)
                    {
                        int idx = this.GetTabPageIndex(tpEnum);

                        if (idx == -1)
                        {
                            newTabPages.Remove(tp);
                        }
                        else
                        {
                            try
                            {
                                if (!newTabPages.Contains(tp))
                                {
                                    // Insert is used only when the index lies inside the list;
                                    // otherwise the page is appended, so an index past the end
                                    // never reaches Insert.
                                    if (newTabPages.Count == 0 || newTabPages.Count <= idx)
                                        newTabPages.Add(tp);
                                    else
                                        newTabPages.Insert(idx, tp);
                                }
                                else if (newTabPages.IndexOf(tp) != idx)
                                {
                                    // Removing first shifts the later pages, so the insert index
                                    // refers to the list without this page.
                                    newTabPages.Remove(tp);

                                    if (newTabPages.Count == 0 || newTabPages.Count <= idx)
                                        newTabPages.Add(tp);
                                    else
                                        newTabPages.Insert(idx, tp);
                                }
                            }
                            catch (Exception ex)
                            {
                                // A failure for one page is shown to the user and the loop goes on
                                // with the next enum value.
                                ExceptionHandler.Show(this, ex,
                                    String.Format("Fehler bei der Ermittlung von den TabPages {0}" +
                                    "(PersonId: {1}, PersonName: {2}, Idx: {3}, Tps: {4}, Tp: {5})",
                                    Environment.NewLine, this.person?.Id, this.person?.GetFullName(),
                                    idx, tpEnum, tp.Text),
                                    MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                            }
                        }
                    }
                }

                // Clear and AddRange replace the collection while layout is suspended, and then
                // the page that was selected before is restored.
                this.tabControl.TabPages.Clear();
                this.tabControl.TabPages.AddRange(newTabPages.ToArray());
                this.tabControl.SelectedTab = oldSelected;
                this.tabControl.ResumeLayout();

                this.Refresh();
            }
        }

        /// <summary>
        /// Shows the spouse of a natural person in the grid and the simple person control, clears
        /// both for other persons, rebuilds the tabs only when asked, and always checks the
        /// read-only controls again.
        /// </summary>
        private void DisplayEhegatte(VallaliaDbConnection connection, bool reloadTabs)
        {
            if (this.personNatuerlich != null)
            {
                // When the control already holds the same spouse object, it only redraws, with no
                // rebinding.
                if (this.natEhegattePersonSimpleControl.Person == this.personNatuerlich.Ehegatte)
                {
                    this.natEhegattePersonSimpleControl.Display();
                }
                else if (this.personNatuerlich.Ehegatte != null)
                {
                    // The grid gets a new list with one element holding the spouse.
                    this.natEhegatteGrid.DataSource = new List<NatuerlichePerson>(
                        new NatuerlichePerson[] { this.personNatuerlich.Ehegatte });
                    this.natEhegattePersonSimpleControl.SetPerson(this.personNatuerlich.Ehegatte, connection);
                }
                else
                {
                    this.natEhegatteGrid.DataSource = new List<NatuerlichePerson>();
                    // No spouse: the grid is emptied and the control is cleared.
                    this.natEhegattePersonSimpleControl.SetPerson(null, null);
                }
            }
            else
            {
                this.natEhegattePersonSimpleControl.SetPerson(null, null);
            }

            if (reloadTabs)
            {
                this.DisplayTabPages();
            }

            // Read-only state is checked again on every call, whichever branch ran.
            this.CheckReadOnlyControls();
        }

        /// <summary>
        /// Löscht Fehler und Markierungen.
        /// </summary>
        private void ClearErrors()
        {
            // Binding errors can be cleared only for an existing person; the tab images below are
            // reset in every case.
            if (this.person != null)
            {
                this.ClearInvalidBindingErrorsEx(this.errorProvider, this.person);
            }

            // An empty ImageKey removes the Error image that ValidateSettings sets on the eight
            // tabs.
            this.allgemeinTabPage.ImageKey = String.Empty;
            this.natEhegatteTabPage.ImageKey = String.Empty;
            this.bankverbindungTabPage.ImageKey = String.Empty;
            this.kontakteTabPage.ImageKey = String.Empty;
            this.natKinderTabPage.ImageKey = String.Empty;
            this.anschriftenTabPage.ImageKey = String.Empty;
            this.steuernTabPage.ImageKey = String.Empty;
            this.korrespondenzadressenTabPage.ImageKey = String.Empty;
        }

        /// <summary>
        /// Prüft die Einstellungen.
        /// </summary>
        /// <returns>true=OK, false=Fehler gefunden.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Die Methode ValidateData() verwenden.", true)]
        public bool ValidSettings()
        {
            // Marked obsolete with error true, so any call fails to compile; it would run only the
            // validators, without the child-control checks.
            this.InvokeValidators();

            return this.validationResults.Count == 0;
        }

        /// <summary>
        /// Prüft die Einstellungen.
        /// </summary>
        /// <returns>Gefundene Prüfergebnisse.</returns>
        public ValidationResultCollection ValidateData()
        {
            // The result collection is rebuilt on each call, and the same instance is returned.
            this.validationResults.Clear();

            if (this.person != null)
            {
                // Lohnsteuer entries with an empty StNr get a single space before the validators
                // run. Example: "" becomes " "; a null StNr gives a null Length, which is not 0,
                // so it stays null.
                foreach (StichtagZuordnung<Steuerpflicht> sp in this.person.Steuerpflichten)
                {
                    // Leere StNrs bei Lohnsteuerpflicht werden durch ein Leerzeichen ersetzt
                    if (sp.Eigenschaft?.Steuerart == Steuerarten.Lohnsteuer)
                    {
                        if (sp.Eigenschaft?.StNr?.Length == 0)
                        {
                            sp.Eigenschaft.StNr = " ";
                        }
                    }
                }

                // The validators run first; if any child or binding check in ValidateSettings
                // fails, a single general EntryFault is added for the person.
                this.InvokeValidators();

                if (!this.ValidateSettings())
                {
                    this.validationResults.Add(new ValidationResult(this.person, ValidationResult.Results.EntryFault, "Bitte überprüfen Sie die Angaben."));
                }

                // CheckPreviousFamilienstand runs before the unbekanntNachLedig flag is read
                // below.
                if (this.personNatuerlich != null)
                    this.CheckPreviousFamilienstand();

                // This is only an Advice, but it still counts in validationResults, so
                // SaveInternal shows the dialog for it too.
                if (this.unbekanntNachLedig)
                {
                    this.validationResults.Add(
                        new ValidationResult(this.person,
                        ValidationResult.Results.Advice,
                        Vallalia.Properties.Resources.UnbekanntNachLedig));
                }
            }

            // The error grid is refreshed from the collection whether it is empty or not.
            this.errorsBindingSource.ResetBindings(false);

            if (this.validationResults.Count > 0)
            {
                // The error panel opens and sizes its grid when there are results, and collapses
                // when there are none.
                this.splitContainer.Panel2Collapsed = false;

                this.errorGrid.AutoSizeCols();
                this.errorGrid.AutoSizeRows();

                this.OptimizeErrorsHeight();
            }
            else
            {
                this.splitContainer.Panel2Collapsed = true;
            }

            return this.validationResults;
        }

        /// <summary>
        /// Prüft die Einstellungen.
        /// </summary>
        /// <returns>true=OK, false=Fehler gefunden.</returns>
        private bool ValidateSettings()
        {
            // Errors from an earlier run are cleared first, so only current failures keep their
            // tab images.
            this.ClearErrors();

            // No person counts as valid.
            if (this.person == null)
                return true;

            // Every check runs before the results are combined, so each faulty tab gets its image
            // even after an earlier check has failed.
            bool allgemein = this.personendatenControl.ValidSettings();
            // Holds the negated InvalidBindingFieldsEx result; together with allgemein it decides
            // the image on the Allgemein tab.
            bool errors = !this.InvalidBindingFieldsEx(this.errorProvider, this.person, true);
            bool bankverbindungen = this.personBankverbindungenControl.ValidSettings();
            bool kontakte = this.personKontakteControl.ValidData();
            bool anschriften = this.personAnschriftenControl.ValidSettings();
            bool steuern = this.personSteuernControl.ValidSettings();
            bool vollmacht = true;

            // These checks stay true for legal persons; for natural persons the spouse is checked
            // only when one is set.
            bool kinder = true;
            bool ehegatte = true;
            bool steuerId = true;
            if (this.IsNatuerlich)
            {
                kinder = this.personKinderControl.ValidSettings();

                if (this.personNatuerlich.Ehegatte != null)
                {
                    ehegatte = this.natEhegattePersonSimpleControl.ValidSettings();
                }

                // The Steuer-Id passes when natErrorProvider holds no message for its text box; a
                // failure marks the Steuern tab.
                steuerId = String.IsNullOrEmpty(this.natErrorProvider.GetError(this.natSteuerIdTxt));
            }

            bool korrespondenzadresse = true;
            // The correspondence address is checked only while an Access address is loaded.
            if (this.accessAdresse != null)
            {
                korrespondenzadresse = this.editKorrespondenzadressenControl.IsContentValid();
            }

            if (!(allgemein && errors))
            {
                this.allgemeinTabPage.ImageKey = "Error";
            }
            if (!ehegatte)
            {
                this.natEhegatteTabPage.ImageKey = "Error";
            }
            if (!bankverbindungen)
            {
                this.bankverbindungTabPage.ImageKey = "Error";
            }
            if (!kontakte)
            {
                this.kontakteTabPage.ImageKey = "Error";
            }
            if (!kinder)
            {
                this.natKinderTabPage.ImageKey = "Error";
            }
            if (!anschriften)
            {
                this.anschriftenTabPage.ImageKey = "Error";
            }
            if (!steuern)
            {
                this.steuernTabPage.ImageKey = "Error";
            }
            // Both the tax control and the Steuer-Id set the image on the same Steuern tab.
            if (!steuerId)
            {
                this.steuernTabPage.ImageKey = "Error";
            }
            if (!korrespondenzadresse)
            {
                this.korrespondenzadressenTabPage.ImageKey = "Error";
            }

            // All flags must be true for the person to pass.
            return allgemein && errors && ehegatte &&
                bankverbindungen && kontakte && kinder && anschriften && steuern
                && steuerId && vollmacht && korrespondenzadresse;
        }

        /// <summary>
        /// Speichert die Person.
        /// </summary>
        /// <returns>true wenn gespeichert wurde, false wenn keine Änderungen vorgenommen wurden.</returns>
        public bool Save()
        {
            // The null connection goes to the overload, which calls SaveInternal with syncToOld
            // set to true.
            return this.Save((VallaliaDbConnection)null);
        }

        /// <summary>
        /// Speichert die Person.
        /// </summary>
        /// <param name="syncToOld">True, wenn Änderungen in Altanwendung übergeleitet werden sollen.</param>
        /// <returns>true wenn gespeichert wurde, false wenn vorher keine Änderungen eingegangen wurden.</returns>
        [ReadWriteDbAccess]
        private bool SaveInternal(bool syncToOld)
        {
            // The preconditions throw before any focus change, validation or write.
            if (String.IsNullOrEmpty(this.Laufwerk))
                throw new InvalidOperationException("Zentrallaufwerk unbekannt.");

            if (this.person == null)
                throw new InvalidOperationException("Keine Person angegeben.");

            if (this.ReadOnly)
                throw new InvalidOperationException("Im Lesemodus darf nicht gespeichert werden.");

            // Focus moves first so that pending edits reach their sources before validation reads
            // them.
            this.FocusCheck();
            this.ValidateData();

            // Any result, error or advice, opens the dialog; only Ignore goes on to save, and
            // every other answer returns false with nothing written.
            if (this.validationResults.Count > 0)
            {
                using (ValidationErrorsDialog diag = new ValidationErrorsDialog(this.validationResults))
                {
                    if (diag.ShowDialog(this) != DialogResult.Ignore)
                    {
                        return false;
                    }
                }
            }

            // The pool opens on the drive, not on a passed connection; all writes through it share
            // the transaction, which is disposed without commit if anything throws before Commit.
            using (ManagerPool mgrPool = new ManagerPool(Laufwerk))
            using (DataLayerService dataLayerService = new DataLayerService(mgrPool))
            using (PersonManager mgrPerson = new PersonManager(mgrPool))
            using (VallaliaDbTransaction trans = mgrPool.StartTransaction())
            {
                // Saving always clears the deleted flag of the person.
                if (person.Geloescht)
                {
                    person.Geloescht = false; // Bestehende Person ist nun doch nicht gelöscht
                }

                // Captured before SavePerson, because the check depends on Id still being 0.
                bool wasNew = this.person.Id == 0;
                mgrPerson.SavePerson(this.person);

                // The child controls save their parts on the same connection after the person
                // itself.
                this.personBankverbindungenControl.Save(mgrPool.Connection);
                this.personKontakteControl.Save(mgrPool.Connection);
                this.personSteuernControl.Save(mgrPool.Connection);

                dataLayerService.Save(person);

                // Import information is written only when the sync lock box differs from its
                // stored Geloescht value.
                if (this.person.ImportInformation != null &&
                    this.person.ImportInformation.Geloescht != this.syncLockCb.Checked)
                {
                    person.ImportInformation.Geloescht = this.syncLockCb.Checked;
                    mgrPool.GetManager<PersonManager>().SaveImportinformation(person);
                }

                // Firm assignments are saved only when the collection exists.
                if (this.person.Firmen != null)
                {
                    mgrPool.GetManager<PersonFirmenManager>().Save(person);
                }

                // Groups, values and exclusions are the ZIS data loaded by DisplayZisStructure.
                mgrPool.GetManager<KundeninfoGruppePersonManager>().Save(this.zisPersonGroups);
                mgrPool.GetManager<KundeninfoWertPersonManager>().Save(zisValuesPerson.Values);

                // The ZIS sync runs with no firm (null) over the same pool.
                using (KundeninfoSyncManager syncMgr = new KundeninfoSyncManager(this.Laufwerk, mgrPool, (Firma)null))
                {
                    syncMgr.UpdateKundeninfo(this.zisValuesPerson.Values);
                }

                mgrPool.GetManager<KundeninfoGruppePersAusManager>().Save(this.zisGroupsPersAus.Values);

                // The Access address is saved over its own new connection, which is not part of
                // the pool's transaction.
                if (this.accessAdresse != null)
                {
                    using (VallaliaDbConnection newConnAccess = new VallaliaDbConnection(Laufwerk, VallaliaDbTypEnum.Access, false))
                    {
                        AdressenManager.SaveAdresse(this.accessAdresse, newConnAccess, false, true);
                    }
                }

                // syncToOld is true on every path through the public Save overloads.
                if (syncToOld)
                {
                    using (PersonSyncManager syncMgr = new PersonSyncManager(mgrPool))
                    {
                        syncMgr.UpdateAdresse(this.person, false, out Adresse a);
                    }
                }

                // Commit comes after all writes; the null-conditional call allows a pool that
                // returns no transaction.
                trans?.Commit();

                // For a new person, this.person is cleared so that SetPerson's id check sees a
                // change. Example: the object had Id 0 and now has 42; without clearing, 42 is
                // compared with 42 on the same object and the reload is skipped. For existing
                // persons the reload is skipped and only the buttons refresh.
                Person savedPerson = this.person;
                if (wasNew)
                    this.person = null;
                this.SetPerson(savedPerson, mgrPool.Connection);
                // Changed is reset after the reload.
                this.Changed = false;
            }

            // Spouse sync runs only for natural persons and after the transaction block has ended.
            if (this.personNatuerlich != null)
            {
                this.SynchronizeEhegatten();
            }

            // Errors and tab images are cleared after a successful save.
            this.ClearErrors();
            return true;
        }

        /// <summary>
        /// Speichert die Person.
        /// </summary>
        /// <param name="connection">Datenbankverbindung.</param>
        /// <returns>true wenn gespeichert wurde, false wenn keine Änderungen vorgenommen wurden.</returns>
        [ReadWriteDbAccess]
        public bool Save(VallaliaDbConnection connection)
        {
            // Always saves with syncToOld set to true.
            return this.SaveInternal(true);
        }

        /// <summary>
        /// Makes three separate focus checks: the Steuer-Id box, the selected REWE tab, and the
        /// transmission date box.
        /// </summary>
        internal void FocusCheck()
        {
            // Aktives Control verlassen, damit laufende Eingaben vor dem Speichern übernommen werden.
            if (this.natSteuerIdTxt.Focused)
                this.personSteuernControl.Focus();
            // Whenever the REWE tab is selected, focus moves to the USt-Id box, whichever control
            // on it is active.
            if (this.tabControl.SelectedTab == this.reweTabPage)
                this.ustidTextBox.Focus();
            if (this.uebermittlungsdatumTxt.Focused)
                this.vollmachtsdatenbankDatumTxt.Focus();
        }

        /// <summary>
        /// Speichert die Person.
        /// </summary>
        /// <param name="connection">Datenbankverbindung.</param>
        /// <param name="createTransaction">Wird nicht mehr verwendet.</param>
        /// <returns>true wenn gespeichert wurde, false wenn keine Änderungen vorgenommen wurden.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Überladung ohne createTransaction verwenden.", true)]
        public bool Save(VallaliaDbConnection connection, bool createTransaction)
        {
            // createTransaction is not passed on; the call goes to the single-parameter overload.
            return this.Save(connection);
        }

        /// <summary>
        /// Without a DataService it traces a warning and returns at once.
        /// </summary>
        private void SynchronizeEhegatten()
        {
            if (this.DataService == null)
            {
                Trace.TraceWarning("DataService nicht verfügbar, Ehegatten können nicht synchronisiert werden.");
                return;
            }
        }
    }
}
