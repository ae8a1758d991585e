/*
 * Binds the editor controls of a ledger account (Sachkonto) to four BindingSources and loads the
 * account with its dependent data. CreateBindings connects text boxes, check boxes and combo boxes
 * to the account, to its period data, to the KAM record and to the client's KAM settings.
 * RemoveBindings detaches most of these controls again. Init loads the chart-of-accounts plans
 * once into kontenplaene. SetSachkonto relies on that data: it swaps the bound account, loads
 * detail records through a ManagerPool, rebuilds ktoZuordnungen with one entry per plan, and then
 * refreshes the display.
 */
using Vallalia;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Vallalia.Rechnungswesen;
using Vallalia.ComponentModel;

using Data = global::Vallalia.Data;
namespace DrariRia.Controls.Edit
{
    partial class EditKontenindexControl : EditBaseControl
    {
        /// <summary>
        /// Properties => Bindings
        /// </summary>
        private void CreateBindings()
        {
            // Every BeginInit here is matched by an EndInit at the end of the method, so each
            // source stays in its initializing state while all bindings are added.
            this.kontoBindingSource.BeginInit();
            this.zeitraumsdatenBindingSource.BeginInit();
            this.kamBindingSource.BeginInit();
            this.kamMandantSettingsBindingSource.BeginInit();

            // The three-argument overload leaves formatting off and uses the default OnValidation
            // update mode, so the number is written back only when the box validates.
            this.nummerTxt.DataBindings.Add("Text", this.kontoBindingSource, "Nummer");

            // The Parse and Format handlers convert between the combo's item and the Fachbereich
            // property value. OnPropertyChanged pushes a new selection to the account immediately.
            Binding fbBinding = this.fachbereichCb.DataBindings.Add("SelectedItem", this.kontoBindingSource, "Fachbereich", true, DataSourceUpdateMode.OnPropertyChanged);

            fbBinding.Parse += new ConvertEventHandler(this.fachbereichBinding_Parse);
            fbBinding.Format += new ConvertEventHandler(this.fachbereichBinding_Format);

            // Date and number boxes use formatting with OnValidation, so typed text is parsed once
            // when the box validates and not on every keystroke while the value is still
            // incomplete.
            this.beginnKontoTxt.DataBindings.Add("Text", this.kontoBindingSource, "BeginnKonto", true, DataSourceUpdateMode.OnValidation);
            this.endeKontoTxt.DataBindings.Add("Text", this.kontoBindingSource, "EndeKonto", true, DataSourceUpdateMode.OnValidation);
            // Check boxes write through at once with OnPropertyChanged, so the account reflects
            // each click without needing focus to leave the control.
            this.buchungssperreChk.DataBindings.Add("Checked", this.kontoBindingSource, "Buchungssperre", false, DataSourceUpdateMode.OnPropertyChanged);
            this.anzeigeOPOSChk.DataBindings.Add("Checked", this.kontoBindingSource, "AnzeigeOpos", false, DataSourceUpdateMode.OnPropertyChanged);
            this.konteninfoTxt.DataBindings.Add("Text", this.kontoBindingSource, "Konteninfo", false, DataSourceUpdateMode.OnPropertyChanged);
            this.mengeChk.DataBindings.Add("Checked", this.kontoBindingSource, "Menge", false, DataSourceUpdateMode.OnPropertyChanged);
            this.mengeNachkommaTxt.DataBindings.Add("Text", this.kontoBindingSource, "MengeNachkomma", true, DataSourceUpdateMode.OnValidation);
            this.anlagChk.DataBindings.Add("Checked", this.kontoBindingSource, "Anlag", false, DataSourceUpdateMode.OnPropertyChanged);
            this.kontenklasseCb.DataBindings.Add("SelectedItem", this.kontoBindingSource, "Kontenklasse", true, DataSourceUpdateMode.OnPropertyChanged);
            this.funktionCb.DataBindings.Add("SelectedItem", this.kontoBindingSource, "Funktion", true, DataSourceUpdateMode.OnPropertyChanged);
            this.dokZwangChk.DataBindings.Add("Checked", this.kontoBindingSource, "DokZwang", false, DataSourceUpdateMode.OnPropertyChanged);
            this.gegenstandswerteBilanzCb.DataBindings.Add("SelectedItem", this.kontoBindingSource, "GegenstandswerteBilanz", true, DataSourceUpdateMode.OnPropertyChanged);
            this.gegenstandswerte43Cb.DataBindings.Add("SelectedItem", this.kontoBindingSource, "Gegenstandswerte43", true, DataSourceUpdateMode.OnPropertyChanged);
            this.belegOnlineChk.DataBindings.Add("Checked", this.kontoBindingSource, "BelegOnline", false, DataSourceUpdateMode.OnPropertyChanged);
            this.kKEEntwZuordCb.DataBindings.Add("SelectedItem", this.kontoBindingSource, "KKEEntwZuord", true, DataSourceUpdateMode.OnPropertyChanged);

            // From here on, controls bind to zeitraumsdatenBindingSource, which holds the period
            // data of the account rather than the account itself.
            this.bezeichnungFibuTxt.DataBindings.Add("Text", this.zeitraumsdatenBindingSource, "BezeichnungFibu", false, DataSourceUpdateMode.OnPropertyChanged);
            this.bezeichnungJABTxt.DataBindings.Add("Text", this.zeitraumsdatenBindingSource, "BezeichnungJAB", false, DataSourceUpdateMode.OnPropertyChanged);
            this.bezeichnungFremdTxt.DataBindings.Add("Text", this.zeitraumsdatenBindingSource, "BezeichnungFremd", false, DataSourceUpdateMode.OnPropertyChanged);
            this.bezeichnungFremdAbschlussTxt.DataBindings.Add("Text", this.zeitraumsdatenBindingSource, "BezeichnungFremdJAB", false, DataSourceUpdateMode.OnPropertyChanged);
            this.hauptKontoTxt.DataBindings.Add("Text", this.zeitraumsdatenBindingSource, "HauptKonto", false, DataSourceUpdateMode.OnPropertyChanged);
            this.konsoKontoTxt.DataBindings.Add("Text", this.zeitraumsdatenBindingSource, "KonsoKonto", false, DataSourceUpdateMode.OnPropertyChanged);
            // The property names differ from the control names. Kostenstelle shows Solmerex and
            // Kostentraeger shows Ktr. SetSachkonto preloads these references for the period data
            // rows.
            this.kostenstelleTxt.DataBindings.Add("Text", this.zeitraumsdatenBindingSource, "Solmerex", false, DataSourceUpdateMode.OnPropertyChanged);
            this.kostentraegerTxt.DataBindings.Add("Text", this.zeitraumsdatenBindingSource, "Ktr", false, DataSourceUpdateMode.OnPropertyChanged);
            // Like the date boxes, Saldenkontrolle is parsed with formatting only on validation.
            this.saldenkontrolleTxt.DataBindings.Add("Text", this.zeitraumsdatenBindingSource, "Saldenkontrolle", true, DataSourceUpdateMode.OnValidation);
            this.bilanzGuvCb.DataBindings.Add("SelectedItem", this.zeitraumsdatenBindingSource, "BilanzGuv", true, DataSourceUpdateMode.OnPropertyChanged);
            this.bilanzGuv43Cb.DataBindings.Add("SelectedItem", this.zeitraumsdatenBindingSource, "BilanzGuv43", true, DataSourceUpdateMode.OnPropertyChanged);
            this.jahreswechselChk.DataBindings.Add("Checked", this.zeitraumsdatenBindingSource, "Jahreswechsel", false, DataSourceUpdateMode.OnPropertyChanged);
            this.ebKontoTxt.DataBindings.Add("Text", this.zeitraumsdatenBindingSource, "EbKonto", false, DataSourceUpdateMode.OnPropertyChanged);

            this.zinsKontoTxt.DataBindings.Add("Text", this.zeitraumsdatenBindingSource, "ZinsKonto", false, DataSourceUpdateMode.OnPropertyChanged);
            this.kontoAutoUmbTxt.DataBindings.Add("Text", this.zeitraumsdatenBindingSource, "KontoAutoUmb", false, DataSourceUpdateMode.OnPropertyChanged);
            this.kontoLfdAfATxt.DataBindings.Add("Text", this.zeitraumsdatenBindingSource, "KontoLfdAfA", false, DataSourceUpdateMode.OnPropertyChanged);
            this.kontoSonderAfaTxt.DataBindings.Add("Text", this.zeitraumsdatenBindingSource, "KontoSonderAfA", false, DataSourceUpdateMode.OnPropertyChanged);
            this.kontoFoerdermittelTxt.DataBindings.Add("Text", this.zeitraumsdatenBindingSource, "KontoFoerdermittel", false, DataSourceUpdateMode.OnPropertyChanged);
            this.interimskontoTxt.DataBindings.Add("Text", this.zeitraumsdatenBindingSource, "Interimskonto", false, DataSourceUpdateMode.OnPropertyChanged);
            this.interimskontoDebitorTxt.DataBindings.Add("Text", this.zeitraumsdatenBindingSource, "InterimskontoDebitor", false, DataSourceUpdateMode.OnPropertyChanged);
            this.interimskontoKreditorTxt.DataBindings.Add("Text", this.zeitraumsdatenBindingSource, "InterimskontoKreditor", false, DataSourceUpdateMode.OnPropertyChanged);
            this.privatkontoChk.DataBindings.Add("Checked", this.zeitraumsdatenBindingSource, "Privatkonto", false, DataSourceUpdateMode.OnPropertyChanged);
            this.steuerbereichCb.DataBindings.Add("SelectedItem", this.zeitraumsdatenBindingSource, "Steuerbereich", true, DataSourceUpdateMode.OnPropertyChanged);
            this.steuerschluesselTxt.DataBindings.Add("Text", this.zeitraumsdatenBindingSource, "Steuerschluessel", false, DataSourceUpdateMode.OnPropertyChanged);
            this.abstimmenChk.DataBindings.Add("Checked", this.zeitraumsdatenBindingSource, "Abstimmen", false, DataSourceUpdateMode.OnPropertyChanged);
            this.selektionTxt.DataBindings.Add("Text", this.zeitraumsdatenBindingSource, "Selektion", false, DataSourceUpdateMode.OnPropertyChanged);
            this.keineUstVaZuordnungChk.DataBindings.Add("Checked", this.zeitraumsdatenBindingSource, "KeineUstVaZuordnung", false, DataSourceUpdateMode.OnPropertyChanged);
            this.umbKontoTxt.DataBindings.Add("Text", this.zeitraumsdatenBindingSource, "UmbKonto", false, DataSourceUpdateMode.OnPropertyChanged);
            // Unlike the other combo boxes, this SelectedItem binding is added with formatting
            // turned off.
            this.umbKontoTypCB.DataBindings.Add("SelectedItem", this.zeitraumsdatenBindingSource, "UmbKontoTyp", false, DataSourceUpdateMode.OnPropertyChanged);
            this.umbKontoProzentTxt.DataBindings.Add("Text", this.zeitraumsdatenBindingSource, "UmbKontoProzent", false, DataSourceUpdateMode.OnPropertyChanged, null, "N9");



            // The two export paths come from kamBindingSource. That source's DataSource is not
            // assigned anywhere in SetSachkonto.
            this.txLsExportPath.DataBindings.Add("Text", this.kamBindingSource, "PfadLastschrift", false, DataSourceUpdateMode.OnPropertyChanged, null);
            this.txUeExportPath.DataBindings.Add("Text", this.kamBindingSource, "PfadUeberweisung", false, DataSourceUpdateMode.OnPropertyChanged, null);
            
            // The Format handler is attached directly to the returned Binding. It lets a
            // DateTime.MinValue date appear as an empty box instead of a formatted placeholder
            // date.
            this.kamkontoauszuegeAbTextBox.DataBindings.Add("Text", this.kamBindingSource, "KontoauszuegeAb", true, DataSourceUpdateMode.OnPropertyChanged, string.Empty, "dd.MM.yyyy").Format += new ConvertEventHandler(this.kamDate_Format);
            // These two boxes bind to the client's KAM settings, which SetSachkonto assigns only
            // for accounts with a MandantId above 0.
            this.kamAutoSkontiSatzTextBox.DataBindings.Add("Text", this.kamMandantSettingsBindingSource, "Skontosatz", false, DataSourceUpdateMode.OnPropertyChanged, null, "N9");
            this.kamMusterBelegsucheTextBox.DataBindings.Add("Text", this.kamMandantSettingsBindingSource, "BelegNummernMuster", false, DataSourceUpdateMode.OnPropertyChanged);
            
            // EndInit runs in the same order as BeginInit, once every binding above exists.
            this.kontoBindingSource.EndInit();
            this.zeitraumsdatenBindingSource.EndInit();
            this.kamBindingSource.EndInit();
            this.kamMandantSettingsBindingSource.EndInit();
        }

        /// <summary>
        /// Only a boxed DateTime equal to DateTime.MinValue is replaced with an empty string. Any
        /// other date, as well as null or non-DateTime values, passes through unchanged to the
        /// normal dd.MM.yyyy formatting.
        /// </summary>
        private void kamDate_Format(object sender, ConvertEventArgs e)
        {
            if (e.Value is DateTime && (DateTime)e.Value == DateTime.MinValue)
                e.Value = string.Empty;
        }

        /// <summary>
        /// Clears every binding on each listed control. WinForms refuses a second binding to the
        /// same control property, so a property can be bound again only after its control's
        /// collection has been cleared.
        /// </summary>
        private void RemoveBindings()
        {
            this.nummerTxt.DataBindings.Clear();
            this.fachbereichCb.DataBindings.Clear();
            this.beginnKontoTxt.DataBindings.Clear();
            this.endeKontoTxt.DataBindings.Clear();
            this.buchungssperreChk.DataBindings.Clear();
            this.anzeigeOPOSChk.DataBindings.Clear();
            this.konteninfoTxt.DataBindings.Clear();
            this.mengeChk.DataBindings.Clear();
            this.mengeNachkommaTxt.DataBindings.Clear();
            this.anlagChk.DataBindings.Clear();
            this.kontenklasseCb.DataBindings.Clear();
            this.funktionCb.DataBindings.Clear();
            this.gegenstandswerteBilanzCb.DataBindings.Clear();
            this.gegenstandswerte43Cb.DataBindings.Clear();
            this.belegOnlineChk.DataBindings.Clear();
            this.kKEEntwZuordCb.DataBindings.Clear();
            this.bezeichnungFibuTxt.DataBindings.Clear();
            this.bezeichnungJABTxt.DataBindings.Clear();
            this.bezeichnungFremdTxt.DataBindings.Clear();
            this.bezeichnungFremdAbschlussTxt.DataBindings.Clear();
            this.hauptKontoTxt.DataBindings.Clear();
            this.konsoKontoTxt.DataBindings.Clear();
            this.kostenstelleTxt.DataBindings.Clear();
            this.kostentraegerTxt.DataBindings.Clear();
            this.saldenkontrolleTxt.DataBindings.Clear();
            this.bilanzGuvCb.DataBindings.Clear();
            this.bilanzGuv43Cb.DataBindings.Clear();
            this.jahreswechselChk.DataBindings.Clear();
            this.ebKontoTxt.DataBindings.Clear();
            this.zinsKontoTxt.DataBindings.Clear();
            this.kontoAutoUmbTxt.DataBindings.Clear();
            this.kontoLfdAfATxt.DataBindings.Clear();
            this.kontoSonderAfaTxt.DataBindings.Clear();
            this.kontoFoerdermittelTxt.DataBindings.Clear();
            this.interimskontoTxt.DataBindings.Clear();
            this.interimskontoDebitorTxt.DataBindings.Clear();
            this.interimskontoKreditorTxt.DataBindings.Clear();
            this.privatkontoChk.DataBindings.Clear();
            this.steuerbereichCb.DataBindings.Clear();
            this.steuerschluesselTxt.DataBindings.Clear();
            this.umbKontoTxt.DataBindings.Clear();
            this.abstimmenChk.DataBindings.Clear();
            this.selektionTxt.DataBindings.Clear();
            this.keineUstVaZuordnungChk.DataBindings.Clear();
        }

        /// <summary>
        /// Initialisiert das Steuerelement anhand der angegebenen Parameter.
        /// </summary>
        public override void Init(string laufwerk, DateTime? stichtag, Data.VallaliaDbConnection connection)
        {
            // The base call runs first. The pool below is built from this.Laufwerk rather than
            // from the laufwerk argument.
            base.Init(laufwerk, stichtag, connection);
            // The pool lives only for this load and is disposed afterwards. SetSachkonto opens its
            // own pool on each call.
            using (var pool = new ManagerPool(this.Laufwerk, connection))
            {
                SachkontenManager mgr = pool.GetManager<SachkontenManager>();
                // SetSachkonto later enumerates kontenplaene.Values to build one KtoZuordnung per
                // plan, so Init must run before it.
                this.kontenplaene = mgr.LoadKontenplaene();
            }
        }

        /// <summary>
        /// Setzt das angezeigte Sachkonto.
        /// </summary>
        /// <param name="kont">neues Sachkonto</param>
        public void SetSachkonto(Sachkonto kont, Data.VallaliaDbConnection connection)
        {
            // archivkonto is reset so that the archive of a previously shown account is not kept.
            // It is loaded again further down only when ArchivKontoId > 0.
            this.sachkonto = kont;
            this.archivkonto = null;
            // With the source pointed at the type, the bindings keep the Sachkonto schema but have
            // no item. Replacing funktionCb's list below therefore cannot write a selection into
            // the previously shown account.
            this.kontoBindingSource.DataSource = typeof(Sachkonto);
            
            // The list starts from the default settable functions. If the account's own function
            // is not among them, it is appended, so the combo can still display the current value
            // of an account with a non-default function.
            List<Kontenfunktionen> funktionen = Sachkonto.DefaultSettableStammFunktionen();
            if (sachkonto != null)
            {
                if (!funktionen.Contains(sachkonto.Funktion))
                {
                    funktionen.Add(sachkonto.Funktion);
                }
            }
            DescriptiveEnumConverter decKtoFun = new DescriptiveEnumConverter(typeof(Kontenfunktionen));
            // Entries are sorted by the descriptive text from DescriptiveEnumConverter, which
            // matches what the user reads, not by numeric enum value.
            funktionen = funktionen.OrderBy(x => decKtoFun.ConvertToString(x)).ToList();
            funktionCb.DataSource = funktionen;

            // A null account binds the source to the Sachkonto type, leaving the controls empty
            // but keeping their bindings valid.
            this.kontoBindingSource.DataSource = kont ?? (object)typeof(Vallalia.Rechnungswesen.Sachkonto);
            // The list is cleared even for a null account. A null account therefore leaves the
            // assignment grid empty, because the refill below is skipped.
            ktoZuordnungen.Clear();

            SetArchivLinkControls(null, null);

            if (sachkonto != null)
            {
                // Prüfen auf Nullwerte
                if (sachkonto.BeginnKonto != DateTime.MinValue && sachkonto.BeginnKonto <= DateTime.FromOADate(0))
                    sachkonto.BeginnKonto = DateTime.MinValue;

                if (sachkonto.EndeKonto != DateTime.MinValue && sachkonto.EndeKonto <= DateTime.FromOADate(0))
                    sachkonto.EndeKonto = DateTime.MinValue;

                // The four designation columns of the assignment grid are shown only for accounts
                // with MandantId 0.
                this.zuordnungGrid.Cols[this.colZuordnungBezeichnungFibu].Visible = sachkonto.MandantId == 0;
                this.zuordnungGrid.Cols[this.colZuordnungBezeichnungJAB].Visible = sachkonto.MandantId == 0;
                this.zuordnungGrid.Cols[this.colZuordnungBezeichnungFremd].Visible = sachkonto.MandantId == 0;
                this.zuordnungGrid.Cols[this.colZuordnungBezeichnungFremdJAB].Visible = sachkonto.MandantId == 0;

                // The KAM tab exists only for client accounts (MandantId > 0). Checking Contains
                // before adding or removing the tab keeps it from being added twice or removed
                // when it is absent.
                if (sachkonto.MandantId > 0)
                {
                    if (!this.tabControl.Contains(this.kamTabPage))
                        this.tabControl.TabPages.Add(this.kamTabPage);
                }
                else
                {
                    if (this.tabControl.Contains(this.kamTabPage))
                        this.tabControl.TabPages.Remove(this.kamTabPage);
                }

                // Detail data is loaded from the database only for accounts with a positive Id.
                // Others skip every load in this block.
                if (sachkonto.Id > 0)
                {
                    using (var pool = new ManagerPool(this.Laufwerk, connection))
                    {
                        SachkontenManager sachkontenMgr = pool.GetManager<SachkontenManager>();

                        sachkontenMgr.LoadSachkontodatenDavonPositionen(new Sachkonto[]{sachkonto});
                        sachkontenMgr.LoadSachkontodatenReferencedKonten(new Sachkonto[] { sachkonto });
                        sachkontenMgr.LoadSachkontodatenSteuerschluessel(new Sachkonto[]{sachkonto});

                        // For client accounts, the KAM settings and automatic debtors of the
                        // Mandant are loaded, followed by the account's KAM record.
                        if (sachkonto.MandantId > 0)
                        {
                            MandantManager mandantMgr = pool.GetManager<MandantManager>();
                            KAMSachkontoManager kamMgr = pool.GetManager<KAMSachkontoManager>();
                            mandantMgr.LoadKAMMandantSettings(sachkonto.Mandant);
                            mandantMgr.LoadKAMAutoDebitorn(sachkonto.Mandant);

                            sachkontenMgr.LoadKAMSachkonto(sachkonto);
                            // When no KAM record exists, a new one linked back to this account is
                            // created. sachkonto.KamSachkonto is therefore non-null when its
                            // Bankverbindung is read below.
                            if (sachkonto.KamSachkonto != null)
                                kamMgr.LoadBankverbindung(sachkonto.KamSachkonto, true);
                            else {
                                sachkonto.KamSachkonto = new KAMSachkonto();
                                sachkonto.KamSachkonto.Sachkonto = sachkonto;
                            }

                            // Default settings are created with Changed set to false, so a blank
                            // settings object made only for display does not count as a
                            // modification.
                            if (sachkonto.Mandant.KAMMandantSettings == null) {
                                sachkonto.Mandant.KAMMandantSettings = new KAMMandantSettings();
                                sachkonto.Mandant.KAMMandantSettings.Mandant = sachkonto.Mandant;
                                sachkonto.Mandant.KAMMandantSettings.Changed = false;
                            }

                            this.kamMandantSettingsBindingSource.DataSource = sachkonto.Mandant.KAMMandantSettings ?? (object)typeof(KAMMandantSettings);
                            
                            this.kamEditBankverbindungControl.Init(this.Laufwerk);
                            // The bank account editor is initialized with the drive before it
                            // receives the Bankverbindung, which can be null for a newly created
                            // KAM record.
                            this.kamEditBankverbindungControl.SetBankverbindung(sachkonto.KamSachkonto.Bankverbindung, null);
                        }



                        // Account assignments are loaded only if they have not been loaded
                        // already, so an account whose assignments are in memory keeps them.
                        if (!sachkonto.KontenzuordnungLoaded)
                            sachkontenMgr.LoadKontenzuordnungen(new Sachkonto[] { sachkonto });

                        // An archive account gets the same detail loads as the main account. Its
                        // assignments are loaded without checking a loaded flag.
                        if (sachkonto.ArchivKontoId > 0)
                        {
                            archivkonto = sachkontenMgr.LoadSachkonto(sachkonto.ArchivKontoId);
                            sachkontenMgr.LoadSachkontodatenDavonPositionen(new Sachkonto[]{archivkonto});
                            sachkontenMgr.LoadSachkontodatenReferencedKonten(new Sachkonto[] { archivkonto });
                            sachkontenMgr.LoadSachkontodatenSteuerschluessel(new Sachkonto[] { archivkonto });
                            sachkontenMgr.LoadKontenzuordnungen(new Sachkonto[] { archivkonto });
                        }

                        // Collects the period data rows whose Solmerex or Ktr reference has an Id
                        // but is not yet loaded. Because of the else-if, a row with both
                        // references unloaded is added only once.
                        List<Kontodaten> ktoDaten = new List<Kontodaten>();
                        foreach (Kontodaten daten in sachkonto.Daten)
                        {
                            if (daten.SolmerexId > 0 && !daten.SolmerexLoaded)
                                ktoDaten.Add(daten);
                            else if (daten.KtrId > 0 && !daten.KtrLoaded)
                                ktoDaten.Add(daten);
                        }
                        // Both loaders run on the same list in one batch, and only when at least
                        // one row needs them.
                        if (ktoDaten.Count > 0)
                        {
                            SachkontodatenManager mgr = pool.GetManager<SachkontodatenManager>();
                            // Both the Solmerex and the Ktr loader are called with Kostenstelle as
                            // their type argument.
                            mgr.LoadSolmerex<Kostenstelle>(ktoDaten);
                            mgr.LoadKtr<Kostenstelle>(ktoDaten);
                        }
                    }
                }

                // ListChanged events are switched off while one entry per plan is added and the
                // list is sorted, then the previous setting is restored. A bound grid thus sees a
                // single ResetBindings instead of one event per Add, and no reset at all if events
                // were already off.
                bool raiseEvents = this.ktoZuordnungen.RaiseListChangedEvents;
                this.ktoZuordnungen.RaiseListChangedEvents = false;
                foreach (Kontenplan kp in this.kontenplaene.Values)
                {
                    ktoZuordnungen.Add(new KtoZuordnung(sachkonto, kp));
                }

                this.ktoZuordnungen.Sort();
                this.ktoZuordnungen.RaiseListChangedEvents = raiseEvents;
                if (this.ktoZuordnungen.RaiseListChangedEvents)
                    this.ktoZuordnungen.ResetBindings();
            }

            // These three refresh calls also run for a null account, so the toolbar, the read-only
            // state and the displayed data always match the newly set account.
            CheckDisplayDatenToolStrip();
            CheckReadOnlyControls();
            DisplayDaten();
        }
    }
}
