/*
 * Runs a modal WinForms dialog for entering a new fixed asset (Wirtschaftsgut), with a
 * commercial-law (HB) tab and a tax-law (SB) tab. The caller passes an AfaBuchungBilanzContainer,
 * which holds the asset in NewCreatedWg and the company and fiscal-year context; it must be set up
 * before construction. The constructor builds the controls, declares bindings against types, sets
 * the title and drops the HB tab when it does not apply. OnShown then creates the two acquisition
 * bookings, binds everything to the live objects and sets the focus. OK runs ValidateWg; a failed
 * check sets DialogResult.Abort, which OnClosing refuses, so the dialog stays open.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Vallalia.Rechnungswesen.Properties;
using Vallalia.WebClientLib;
using Vallalia.Rechnungswesen.StammdDialoge.WebController;

namespace Vallalia.Rechnungswesen.Anlag
{
    /// <summary>
    /// Both tabs edit the same Wirtschaftsgut object. Shared fields such as Bezeichnung or Nummer
    /// are bound on both pages, while HB variants use their own properties, such as
    /// ErinnerungswertHGB, ErstesJahrHGB and AfaMonateHGB. Cancel closes through abbrechenButton's
    /// DialogResult.Cancel, and OK closes only when validation passes.
    /// </summary>
    public class AfaWebWirtschaftsgutDialog : Form
    {
        #region member fields

        /// <summary>
        /// Shared with the caller: the dialog reads NewCreatedWg, Wirtschaftsjahr and the company
        /// data from it, and writes SaveNewWg = true on a successful OK.
        /// </summary>
        private AfaBuchungBilanzContainer container;
        /// <summary>
        /// HB acquisition booking. It is created fresh in OnShown and bound to
        /// anschaffungBuchungBindingSource; before OnShown runs it is null.
        /// </summary>
        private AfaBuchung anschaffungsbuchung;
        /// <summary>
        /// SB acquisition booking, created in OnShown together with anschaffungsbuchung and given
        /// the same AHK amount.
        /// </summary>
        private AfaBuchungEStG anschaffungsbuchungSB;
        private System.ComponentModel.IContainer components;
        private Panel wgStammdatenPanel;
        private TabControl wgTabControl;
        private TabPage hbTabPage;
        private TabPage sbTabPage;
        private Panel firmenuebergabeInfoHrPanel;
        private TextBox firmenuebergabeMandantHrTextBox;
        private Label firmenuebergabeMandantHrLabel;
        private Panel uebernahmeHerkunftHrPanel;
        private TextBox uebernahmeHerkunftHrTextBox;
        private Label uebernahmeHerkunftHrLabel;
        private Panel solmerexKtrPanel;
        private Button allgHbKtrDelButton;
        private Button allgHbSolmerexDelButton;
        private Label allgHGKostentraegerLabel;
        private TextBox allgHBKostentraegerTextBox;
        private Button allgHBKostentraegerButton;
        private Button allgHBKostenstelleButton;
        private TextBox allgHBKostenstelleTextBox;
        private Label allgHBKostenstelleLabel;
        private Panel abweichendesAbgangskontoVerlustHrPanel;
        private Button abweichendesAbgangsKontoVerlustHrDelButton;
        private Button abweichendesAbgangsKontoVerlustHrButton;
        private TextBox abweichendesAbgangskontoVerlustHrTextBox;
        private Label abweichendesAbgangskontoVerlustHrLabel;
        private Panel abweichendesAbgangskontoGewinnHrPanel;
        private Button abweichendesAbgangsKontoGewinnHrDelButton;
        private Button abweichendesAbgangsKontoGewinnHrButton;
        private TextBox abweichendesAbgangskontoGewinnHrTextBox;
        private Label abweichendesAbgangskontoGewinnHrLabel;
        private Panel histAhkVorbesitzerHrPanel;
        private TextBox allgHBAhkHistVorbesitzerTextBox;
        private Label allgHBAhkHistVorbesitzerLabel;
        private Panel bermerkungPanel;
        private Label allgHBBemerkungLabel;
        private TextBox allgHBBemerkungTextBox;
        private Panel manuellerRestbuchwertPanel;
        private Label allgHbManuellerRestbuchwertLabel;
        private TextBox allgHbManuelleRestbuchwertTextBox;
        private Panel bottomPanel1;
        private Button allgHbAfaMonateButton;
        private ComboBox allgHBZustandComboBox;
        private Label allgHBErinnerungswertLabel;
        private ComboBox allgHBErinnerungswertComboBox;
        private Label allgHBAfaMonateLabel;
        private TextBox allgHBAfaMonateTextBox;
        private Label allgHBZustandLabel;
        private TextBox allgHBAbschreibungsbeginnTextBox;
        private Label allgHBAbschreibungsbeginnLabel;
        private Label allgHBErstesJahrLabel;
        private TextBox allgHBErstesJahrTextBox;
        private Panel gesamtleistungPanel;
        private TextBox allgHbGesamtleistungTextBox;
        private Label allgHbGesamtleistungLabel;
        private Panel hrJvzWertePanel;
        private TextBox hrJvzBuchungstextTextBox;
        private Label hrJvzBuchungstextLabel;
        private TextBox hrJvzBetragTextBox;
        private Label hrJvzBetragLabel;
        private Panel topPanel;
        private TextBox allgHbStandortTextBox;
        private Label allgHbStandortLabel;
        private TextBox allgHBSuchnameTextBox;
        private Label allgHbSuchnameLabel;
        private TextBox allgHBNummerTextBox;
        private Label allgHBNummerLabel;
        private Label allgHBAfaArtLabel;
        private Button afaArtHgbEntfernenButton;
        private TextBox allgHBBezeichnungTextBox;
        private Label allgHBBezeichnungLabel;
        private TextBox allgHBAnschaffungsdatumTextBox;
        private Button allgHBAfaArtButton;
        private TextBox allgHBAfaArtTextBox;
        private Label allgHBAnschaffungsdatumLabel;
        private TextBox allgHBSeriennummerTextBox;
        private Label allgHBSeriennummerLabel;
        private Label allgHBBeweglichkeitLabel;
        private ComboBox allgHBBeweglichkeitComboBox;
        private Label allgHbAhkLabel;
        private TextBox allgHbAhkTextBox;
        private Panel firmenuebergabeInfoSrPanel;
        private TextBox firmenuebergabeMandantSrTextBox;
        private Label firmenuebergabeMandantSrLabel;
        private Panel uebernahmeHerkunftPanel;
        private TextBox uebernahmeHerkunftSrTextBox;
        private Label uebernahmeHerkunftSrLabel;
        private Panel srStammSolmerexKzPanel;
        private Button srStammKtrDelButton;
        private Button srStammSolmerexDelButton;
        private Label allgKostentraegerLabel;
        private TextBox allgKostenstelleTextBox;
        private Button allgKostenstelleButton;
        private TextBox allgKostentraegerTextBox;
        private Label allgKostenstelleLabel;
        private Button allgKostentraegerButton;
        private Panel abweichendesAbgangsKontoVerlustSrPanel;
        private Button abweichendesAbgangsKontoVerlustSrButton;
        private Button abweichendesAbgangsKontoDelVerlustSrButton;
        private TextBox abweichendesAbgangsKontoVerlustSrTextBox;
        private Label abweichendesAbgangsKontoVerlustSrLabel;
        private Panel abweichendesAbgangsKontoGewinnSrPanel;
        private Button abweichendesAbgangsKontoGewinnSrButton;
        private Button abweichendesAbgangsKontoDelGewinnSrButton;
        private TextBox abweichendesAbgangsKontoGewinnSrTextBox;
        private Label abweichendesAbgangsKontoGweinnSrLabel;
        private Panel histAhkVorbesitzerSrPanel;
        private TextBox allgSBAhkHistVorbesitzerTextBox;
        private Label allgSBAhkHistVorbesitzerLabel;
        private Panel allgBemerkungPanel;
        private Label allgBemerkungLabel;
        private TextBox allgBemerkungTextBox;
        private TextBox sonderAfaArtTextBox;
        private Button sonderAfaArtButton;
        private Button sAfaEntfernenButton;
        private Label sonderAfaArtLabel;
        private Panel allgManuellerRestbuchwertPanel;
        private Label allgManuellerRestbuchwertLabel;
        private TextBox allgManuellerRestbuchwertTextBox;
        private Panel srStammBottomPanel1;
        private Button allgAfaMontaeButton;
        private ComboBox allgZustandComboBox;
        private Label allgBeginnAbschreibung;
        private TextBox txtBeginnAbschreibung;
        private TextBox erstesJahrTextBox;
        private Label allgErstesJahrlabel;
        private Label allgZustandLabel;
        private TextBox allgAfaMonateTextBox;
        private Label allgErinnerungsWertLabel;
        private Label allgAfaMonateLabel;
        private ComboBox allgErinnerungsWertComboBox;
        private Panel srStammLeistungPanel;
        private TextBox allgSbGesamtleistungTextBox;
        private Label allgSbGesamtleistungLabel;
        private Panel srJvzWertePanel;
        private TextBox srJvzBuchungstextTextBox;
        private Label srJvzBuchungstestLabel;
        private TextBox srJvzBetragTextBox;
        private Label srJvzBetragLabel;
        private Panel einkommensteuerPanel;
        private TextBox buchungstextTextBox;
        private Label buchungstextLabel;
        private TextBox txtBeruflicherAnteilEstTextBox;
        private Label anteilLabel;
        private TextBox txtAhkBetragTextBox;
        private Label betragLabel;
        private Panel srStammTopPanel;
        private TextBox txtStandortTextBox;
        private Label allgStandortLabel;
        private TextBox txtSuchname;
        private Label allgSuchname;
        private Button afaArtButton;
        private TextBox txtSeriennummer;
        private Label allgNummer;
        private Label allgBezeichnung;
        private TextBox txtNummer;
        private Button afaArtSbEntfernenButton;
        private TextBox txtBezeichnung;
        private Label allgAnschaffungsdatum;
        private TextBox txtAnschaffungsdatum;
        private Label allgSeriennummer;
        private TextBox allgSbAhkTextBox;
        private ComboBox allgBeweglichkeitComboBox;
        private Label allgSbAhkLabel;
        private Label allgBeweglichkeitLabel;
        private TextBox allgAfaArtTextBox;
        private Label allgAfaArtLabel;
        /// <summary>
        /// Binding source for the asset. It holds the type Wirtschaftsgut until SetBindings swaps
        /// in container.NewCreatedWg, so bindings can be declared before an object exists.
        /// </summary>
        private BindingSource wgBindingSource;
        /// <summary>
        /// Carries the HB booking's AHK, Gesamtleistung and Buchungstext fields.
        /// </summary>
        private BindingSource anschaffungBuchungBindingSource;
        private BindingSource anschaffungBuchungSBBindingSource;
        private Button abbrechenButton;
        private Button okButton;
        /// <summary>
        /// Marks the fields that fail ValidateWg. It is cleared at the start of each validation
        /// run.
        /// </summary>
        private ErrorProvider errorProvider;

        #endregion

        /// <summary>
        /// Throws ArgumentNullException for a null container. The steps run in a fixed order: the
        /// designer controls must exist before the combo lists, bindings, title and tab setup touch
        /// them.
        /// </summary>
        public AfaWebWirtschaftsgutDialog(AfaBuchungBilanzContainer container)
        {
            if (container == null)
            {
                throw new ArgumentNullException("container");
            }

            InitializeComponent();

            // Assigning Font raises OnFontChanged, which re-bolds the caption labels using this
            // same system font.
            Font = SystemFonts.MessageBoxFont;

            Icon = Vallalia.Rechnungswesen.Properties.Resources.vallalia_fibuclient;

            this.container = container;

            // Each combo lists the enum's values, so its SelectedItem is an enum value that can be
            // bound directly to the enum-typed property.
            allgBeweglichkeitComboBox.DataSource = Enum.GetValues(typeof(Vallalia.AfaWgBeweglichkeit));
            allgErinnerungsWertComboBox.DataSource = Enum.GetValues(typeof(Vallalia.AfaErinnerungswert));
            allgZustandComboBox.DataSource = Enum.GetValues(typeof(Vallalia.AfaWgZustand));
            allgHBBeweglichkeitComboBox.DataSource = Enum.GetValues(typeof(Vallalia.AfaWgBeweglichkeit));
            allgHBErinnerungswertComboBox.DataSource = Enum.GetValues(typeof(Vallalia.AfaErinnerungswert));
            allgHBZustandComboBox.DataSource = Enum.GetValues(typeof(Vallalia.AfaWgZustand));
            
            // Must run after the combo DataSources are set, because the SelectedItem bindings need
            // the enum items to be present.
            CreateBindings();

            SetText();

            // The HB tab's presence depends only on container.NewCreatedWg and container.IsBilmog.
            // When NewCreatedWg is still null here, both tabs stay.
            SetTabPagesVisibility(false, false, false, false, false, false);
        }

        /// <summary>
        /// A close is cancelled only while DialogResult is Abort. okButton_Click and the AfA-art
        /// handlers set Abort to keep the dialog open after a failed check or a cancelled
        /// selection.
        /// </summary>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            e.Cancel = false;
            if (this.DialogResult == DialogResult.Abort)
            {
                e.Cancel = true;
            }

            base.OnClosing(e);
        }

        /// <summary>
        /// Runs once the form is visible. The live data objects are attached here, not in the
        /// constructor.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);

            // The first input field gets focus: the HB number box in BilMoG mode, otherwise the SB
            // number box.
            if (this.container.IsBilmog)
            {
                this.allgHBNummerTextBox.Focus();
            }
            else
            {
                txtNummer.Focus();
            }

            // On displays with 8 bits per pixel or fewer, the HB page's designer background is
            // replaced with a different fixed color.
            if (Screen.PrimaryScreen.BitsPerPixel <= 8)
            {
                hbTabPage.BackColor = Color.FromArgb(200, 255, 255);
            }


            // New booking objects are built each time OnShown runs, so nothing entered in an
            // earlier showing carries over.
            anschaffungsbuchungSB = new AfaBuchungEStG();
            anschaffungsbuchung = new AfaBuchung();

            if (container.AfaBuchungBilanz != null)
            {
                // Both bookings start with the same AHK, the net amount of the container's balance
                // booking. Without a balance booking, AHK keeps the value the booking's
                // constructor gives it.
                anschaffungsbuchungSB.AHK = container.AfaBuchungBilanz.GetNettobetrag();
                anschaffungsbuchung.AHK = anschaffungsbuchungSB.AHK;
                // Switches to the SB tab only when the HB tab is the one selected and the booking
                // target is SchlussbilanzalsAnlagegueter. If the HB tab was removed, it cannot be
                // selected, so nothing changes.
                if (wgTabControl.SelectedTab == hbTabPage && container.AfaBuchungBilanz.AfaBuchungsziel == AfaBuchungsZiel.SchlussbilanzalsAnlagegueter)
                {
                    wgTabControl.SelectedTab = this.sbTabPage;
                }
            }

            // Replaces the type-only DataSource set in CreateBindings, so the HB and SB booking
            // fields now read and write these two objects.
            anschaffungBuchungBindingSource.DataSource = anschaffungsbuchung;
            anschaffungBuchungSBBindingSource.DataSource = anschaffungsbuchungSB;

            // The asset binding is attached last, after the booking sources are live.
            SetBindings();
        }

        /// <summary>
        /// The designer gives these caption labels a fixed Tahoma bold font. Each time the form
        /// font changes, they are reset to a bold version of the system message box font so they
        /// match the rest of the dialog.
        /// </summary>
        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);

            var font = new Font(SystemFonts.MessageBoxFont, FontStyle.Bold);

            allgAfaMonateLabel.Font = font;
            allgSbGesamtleistungLabel.Font = font;
            allgNummer.Font = font;
            allgBezeichnung.Font = font;
            allgAnschaffungsdatum.Font = font;
            allgAfaArtLabel.Font = font;
            allgHBAfaMonateLabel.Font = font;
            allgHbGesamtleistungLabel.Font = font;
            allgHBNummerLabel.Font = font;
            allgHBAfaArtLabel.Font = font;
            allgHBBezeichnungLabel.Font = font;
            allgHBAnschaffungsdatumLabel.Font = font;
        }

        #region private methods

        // Die folgenden Methoden sind für die
        // Anzeige der Kontrollelemente notwendig,
        // abhängig von in-/exlusiven Kontrollelementen
        // die dargestellt werden dürfen
        private void CreateBindings()
        {
            // Type-only data sources give each binding its property metadata while no object is
            // attached yet. The live objects arrive in OnShown and SetBindings.
            this.wgBindingSource.DataSource = typeof(Wirtschaftsgut);
            this.anschaffungBuchungBindingSource.DataSource = typeof(AfaBuchung);
            this.anschaffungBuchungSBBindingSource.DataSource = typeof(AfaBuchungEStG);

            ((System.ComponentModel.ISupportInitialize)(this.wgBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.anschaffungBuchungBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.anschaffungBuchungSBBindingSource)).BeginInit();

            // OnPropertyChanged bindings write to the object on every text change. Bindings
            // declared with OnValidation write only when the control validates, for example when
            // focus leaves the box.
            txtBezeichnung.DataBindings.Add("Text", this.wgBindingSource, "Bezeichnung", false, DataSourceUpdateMode.OnPropertyChanged);
            txtSuchname.DataBindings.Add("Text", this.wgBindingSource, "Suchname", false, DataSourceUpdateMode.OnPropertyChanged);
            // formattingEnabled is true with String.Empty as null value and format. The Format
            // handler then turns an Int64 zero into an empty box.
            txtNummer.DataBindings.Add("Text", this.wgBindingSource, "Nummer", true, DataSourceUpdateMode.OnPropertyChanged, String.Empty, String.Empty).Format += txtIntegerNummerFormat_Format;
            // Dates are converted with DatumFormatProvider.Instance and written on validation, so
            // a half-typed date is not pushed to AnschaffungsDatum while the user is still typing.
            txtAnschaffungsdatum.DataBindings.Add("Text", this.wgBindingSource, "AnschaffungsDatum", true, DataSourceUpdateMode.OnValidation, null, null, DatumFormatProvider.Instance);
            txtBeginnAbschreibung.DataBindings.Add("Text", this.wgBindingSource, "BeginnAbschreibung", true, DataSourceUpdateMode.OnPropertyChanged, null, null, DatumFormatProvider.Instance);
            txtSeriennummer.DataBindings.Add("Text", this.wgBindingSource, "Seriennummer", false, DataSourceUpdateMode.OnPropertyChanged);
            txtStandortTextBox.DataBindings.Add("Text", this.wgBindingSource, "StandortTxt", false, DataSourceUpdateMode.OnPropertyChanged);
            allgBeweglichkeitComboBox.DataBindings.Add("SelectedItem", this.wgBindingSource, "WgBeweglichkeit", false, DataSourceUpdateMode.OnPropertyChanged);
            allgErinnerungsWertComboBox.DataBindings.Add("SelectedItem", this.wgBindingSource, "Erinnerungswert", false, DataSourceUpdateMode.OnPropertyChanged);
            // The "N2" format shows two decimal places with the current culture's separators:
            // 1234.5 shows as "1,234.50" under en-US and "1.234,50" under de-DE.
            allgManuellerRestbuchwertTextBox.DataBindings.Add("Text", this.wgBindingSource, "ManuellerRestbuchwertSB", true, DataSourceUpdateMode.OnPropertyChanged, null, "N2");
            erstesJahrTextBox.DataBindings.Add("Text", this.wgBindingSource, "ErstesJahr", false, DataSourceUpdateMode.OnPropertyChanged);
            allgZustandComboBox.DataBindings.Add("SelectedItem", this.wgBindingSource, "Zustand", false, DataSourceUpdateMode.OnPropertyChanged);
            allgBemerkungTextBox.DataBindings.Add("Text", this.wgBindingSource, "WgBemerkung", false, DataSourceUpdateMode.OnPropertyChanged);
            // The SB box shows AhkVorbesitzerSb. Its HB counterpart below binds AhkVorbesitzerHb,
            // so the two tabs keep separate values.
            allgSBAhkHistVorbesitzerTextBox.DataBindings.Add("Text", this.wgBindingSource, "AhkVorbesitzerSb", true, DataSourceUpdateMode.OnValidation, null, "N2");
            // The AfA months are written on validation, but allgAfaMonateTextBox_TextChanged also
            // writes AfaMonate straight to NewCreatedWg on every parseable change.
            allgAfaMonateTextBox.DataBindings.Add("Text", this.wgBindingSource, "AfaMonate", true, DataSourceUpdateMode.OnValidation, String.Empty, String.Empty).Format += txtIntegerNummerFormat_Format;

            // WG Steuerrecht
            txtAhkBetragTextBox.DataBindings.Add("Text", this.wgBindingSource, "EstBetrag", true, DataSourceUpdateMode.OnPropertyChanged, null, "N2");
            // Both Est fields are bound with "N2" and update on every change.
            txtBeruflicherAnteilEstTextBox.DataBindings.Add("Text", this.wgBindingSource, "EstAnteil", true, DataSourceUpdateMode.OnPropertyChanged, null, "N2");
            firmenuebergabeMandantSrTextBox.DataBindings.Add("Text", this.wgBindingSource, "UebergabeQuellmandant", false, DataSourceUpdateMode.OnPropertyChanged);

            // handelsrechtl. Wirtschaftsgutmaske
            allgHBBezeichnungTextBox.DataBindings.Add("Text", this.wgBindingSource, "Bezeichnung", false, DataSourceUpdateMode.OnPropertyChanged);
            // The HB fields from here on reuse the SB properties where the value is common to both
            // views, so Bezeichnung, Suchname, Nummer, dates, Seriennummer, Standort, Zustand and
            // Bemerkung are one value shown twice.
            allgHBSuchnameTextBox.DataBindings.Add("Text", this.wgBindingSource, "Suchname", false, DataSourceUpdateMode.OnPropertyChanged);
            allgHBNummerTextBox.DataBindings.Add("Text", this.wgBindingSource, "Nummer", true, DataSourceUpdateMode.OnPropertyChanged, String.Empty, String.Empty).Format += this.txtIntegerNummerFormat_Format;
            allgHBAnschaffungsdatumTextBox.DataBindings.Add("Text", this.wgBindingSource, "AnschaffungsDatum", true, DataSourceUpdateMode.OnValidation, null, null, DatumFormatProvider.Instance);
            allgHBAbschreibungsbeginnTextBox.DataBindings.Add("Text", this.wgBindingSource, "BeginnAbschreibung", true, DataSourceUpdateMode.OnPropertyChanged, null, null, DatumFormatProvider.Instance);
            allgHBSeriennummerTextBox.DataBindings.Add("Text", this.wgBindingSource, "Seriennummer", false, DataSourceUpdateMode.OnPropertyChanged);
            allgHbStandortTextBox.DataBindings.Add("Text", this.wgBindingSource, "StandortTxt", false, DataSourceUpdateMode.OnPropertyChanged);
            allgHBBeweglichkeitComboBox.DataBindings.Add("SelectedItem", this.wgBindingSource, "WgBeweglichkeit", false, DataSourceUpdateMode.OnPropertyChanged);
            // HB uses ErinnerungswertHGB here, while the SB combo binds Erinnerungswert.
            allgHBErinnerungswertComboBox.DataBindings.Add("SelectedItem", this.wgBindingSource, "ErinnerungswertHGB", false, DataSourceUpdateMode.OnPropertyChanged);
            allgHbManuelleRestbuchwertTextBox.DataBindings.Add("Text", this.wgBindingSource, "ManuellerRestbuchwertHB", true, DataSourceUpdateMode.OnPropertyChanged, null, "N2");
            allgHBErstesJahrTextBox.DataBindings.Add("Text", this.wgBindingSource, "ErstesJahrHGB", false, DataSourceUpdateMode.OnPropertyChanged);
            allgHBZustandComboBox.DataBindings.Add("SelectedItem", this.wgBindingSource, "Zustand", false, DataSourceUpdateMode.OnPropertyChanged);
            allgHBBemerkungTextBox.DataBindings.Add("Text", this.wgBindingSource, "WgBemerkung", false, DataSourceUpdateMode.OnPropertyChanged);
            allgHBAhkHistVorbesitzerTextBox.DataBindings.Add("Text", this.wgBindingSource, "AhkVorbesitzerHb", true, DataSourceUpdateMode.OnValidation, null, "N2");
            // This binds AfaMonateHGB, the HB months that allgHBAfaMonateTextBox_TextChanged also
            // sets directly.
            allgHBAfaMonateTextBox.DataBindings.Add("Text", this.wgBindingSource, "AfaMonateHGB", true, DataSourceUpdateMode.OnValidation, String.Empty, String.Empty).Format += txtIntegerNummerFormat_Format;
           
            // The source company for a company transfer appears read-only on both tabs.
            firmenuebergabeMandantHrTextBox.DataBindings.Add("Text", this.wgBindingSource, "UebergabeQuellmandant", false, DataSourceUpdateMode.OnPropertyChanged);

           
            // WG Anschauffungsbuchung handelsrechtlich
            hrJvzBetragTextBox.DataBindings.Add("Text", this.anschaffungBuchungBindingSource, "AHK", true, DataSourceUpdateMode.OnPropertyChanged, null, "N2");
            // WG Anschauffungsbuchung steuerrechtlich
            srJvzBetragTextBox.DataBindings.Add("Text", this.anschaffungBuchungSBBindingSource, "AHK", true, DataSourceUpdateMode.OnPropertyChanged, null, "N2");


            // Gesamtleistung and Buchungstext come from the two booking objects, not from the
            // asset.
            allgHbGesamtleistungTextBox.DataBindings.Add("Text", this.anschaffungBuchungBindingSource, "Gesamtleistung", true, DataSourceUpdateMode.OnPropertyChanged, null, "N2");
            allgSbGesamtleistungTextBox.DataBindings.Add("Text", this.anschaffungBuchungSBBindingSource, "Gesamtleistung", true, DataSourceUpdateMode.OnPropertyChanged, null, "N2");
            hrJvzBuchungstextTextBox.DataBindings.Add("Text", this.anschaffungBuchungBindingSource, "Buchungstext", false, DataSourceUpdateMode.OnPropertyChanged);
            srJvzBuchungstextTextBox.DataBindings.Add("Text", this.anschaffungBuchungSBBindingSource, "Buchungstext", false, DataSourceUpdateMode.OnPropertyChanged);

            //WG Afa-Art steuerrechtlich
            this.sonderAfaArtTextBox.DataBindings.Add("Text", this.wgBindingSource, "AfaArtSonder", false, DataSourceUpdateMode.OnPropertyChanged);

            // Abgangskontengewinn handelsrechtlich
            this.abweichendesAbgangskontoGewinnHrTextBox.DataBindings.Add("Text", this.wgBindingSource, "AbweichendesAbgangsKontoGewinnDisplay", false, DataSourceUpdateMode.OnPropertyChanged);
            // Abgangskontengewinn steuerrechtlich
            this.abweichendesAbgangsKontoGewinnSrTextBox.DataBindings.Add("Text", this.wgBindingSource, "AbweichendesAbgangsKontoGewinnDisplay", false, DataSourceUpdateMode.OnPropertyChanged);
            // Abgangskontenverlust handelsrechtlich
            this.abweichendesAbgangskontoVerlustHrTextBox.DataBindings.Add("Text", this.wgBindingSource, "AbweichendesAbgangsKontoVerlustDisplay", false, DataSourceUpdateMode.OnPropertyChanged);
            // Abgangskontenverlust steuerrechtlich
            this.abweichendesAbgangsKontoVerlustSrTextBox.DataBindings.Add("Text", this.wgBindingSource, "AbweichendesAbgangsKontoVerlustDisplay", false, DataSourceUpdateMode.OnPropertyChanged);

            ((System.ComponentModel.ISupportInitialize)(this.wgBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.anschaffungBuchungBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.anschaffungBuchungSBBindingSource)).EndInit();
        }

        /// <summary>
        /// Removes the HB tab when the asset is an income-tax asset, or when it is not and the
        /// container is not in BilMoG mode. Otherwise it puts the tab back if it is missing. The
        /// boolean parameters are not read.
        /// </summary>
        private void SetTabPagesVisibility(bool geb, bool gr, bool kfz, bool sonderafa, bool iab, bool foerdermittel)
        {
            if (container.NewCreatedWg != null)
            {
                // This reduces to IsEinkommensteuer || !IsBilmog. For example, IsEinkommensteuer
                // false with IsBilmog true keeps the HB tab, and every other combination removes
                // it.
                if (container.NewCreatedWg.IsEinkommensteuer || (!container.NewCreatedWg.IsEinkommensteuer && !container.IsBilmog))
                {
                    wgTabControl.TabPages.Remove(hbTabPage);
                }
                else
                {
                    // The contains check stops the tab from being inserted twice on a repeated
                    // call.
                    if (!wgTabControl.Contains(hbTabPage))
                    {
                        wgTabControl.TabPages.Insert(GetIndexToInsert(hbTabPage), hbTabPage);
                    }				
                }
            }
        }

        /// <summary>
        /// Returns the insert position that keeps HB before SB. hbTabPage gives 0. sbTabPage gives
        /// 1 when HB is present, otherwise 0. Any other page gives 0.
        /// </summary>
        private int GetIndexToInsert(TabPage tabPage)
        {
            int index = 0;
            if (tabPage == hbTabPage)
            {
                index = 0;
            }
            if (tabPage == sbTabPage && wgTabControl.TabPages.Contains(hbTabPage))
            {
                index++;
            }
            return index;
        }

                           

        /// <summary>
        /// Format handler on the integer bindings. Only an Int64 zero is replaced, with null, so an
        /// unset number shows as an empty box instead of "0". Other values and other numeric types
        /// pass through unchanged.
        /// </summary>
        private void txtIntegerNummerFormat_Format(object sender, ConvertEventArgs e)
        {
            if (e.Value is Int64 && ((Int64)e.Value) == 0)
            {
                e.Value = null;
            }
        }

        /// <summary>
        /// Handles Enter as a command key so that it moves focus like Tab. A focused button is
        /// clicked first. Every other key goes to the base handling.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == System.Windows.Forms.Keys.Return)
            {
                Control control = this.ActiveControl;
                if (control != null)
                {
                    // Descends through nested container controls, such as the tab control and its
                    // panels, to the innermost focused control. This is needed because
                    // ActiveControl on the form only reports the outermost container.
                    while (control is ContainerControl)
                    {
                        // Stops if a container reports itself as its own active control, which
                        // would otherwise loop forever.
                        if (control == ((ContainerControl)control).ActiveControl)
                        {
                            break;
                        }
                        control = ((ContainerControl)control).ActiveControl;
                    }
                    // If the chain ends in null, Enter falls through to the default handling.
                    if (control != null && ProcessKeyActionEnter(control))
                    {
                        return this.SelectNextControl(control, true, true, true, true);
                    }

                }
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// A hook for subclasses. Here it clicks a focused Button, then always returns true, so
        /// focus moves on in every case.
        /// </summary>
        protected virtual bool ProcessKeyActionEnter(Control control)
        {
            if (control is Button)
            {
                ((Button)control).PerformClick();
            }
            return true;
        }


        /// <summary>
        /// Clears the text boxes and reattaches the asset binding source to the live NewCreatedWg.
        /// If the container has no asset yet, the source keeps the type and the boxes stay empty.
        /// </summary>
        private void SetBindings()
        {
            // Setting the type first detaches any object bound earlier before the texts are reset.
            this.wgBindingSource.DataSource = typeof(Wirtschaftsgut);
            ResetTextBoxen();

            if (this.container.NewCreatedWg != null)
            {
                this.wgBindingSource.DataSource = container.NewCreatedWg;
            }
        }

        /// <summary>
        /// Only the number, date and serial boxes, plus the HB remark, are cleared. Other bound
        /// boxes get their text from the new data source.
        /// </summary>
        private void ResetTextBoxen()
        {
            txtBezeichnung.ResetText();
            txtNummer.ResetText();
            txtAnschaffungsdatum.ResetText();
            txtBeginnAbschreibung.ResetText();
            txtSeriennummer.ResetText();


            allgHBNummerTextBox.ResetText();
            allgHBBemerkungTextBox.ResetText();
            allgHBAnschaffungsdatumTextBox.ResetText();
            allgHBAbschreibungsbeginnTextBox.ResetText();
            allgHBSeriennummerTextBox.ResetText();
        }

        /// <summary>
        /// Title pattern: "vallalia.anlag &lt;MandNr&gt; &lt;MandBez&gt; &lt;Beginn&gt; -
        /// &lt;Ende&gt;". The fiscal-year range is added only when one exists, with dates in the
        /// current culture's short format.
        /// </summary>
        private void SetText()
        {
            // The company number always appears, followed by the company name.
            string text = "vallalia.anlag ";
            text += this.container.MandNr.ToString() + " " + container.MandBez;

            if (this.container.Wirtschaftsjahr != null)
            {
                text += " " + container.Wirtschaftsjahr.Beginndatum.ToShortDateString() + " - " + container.Wirtschaftsjahr.Endedatum.ToShortDateString();
            }
            // Trim removes any leading or trailing space left when a part is empty.
            text = text.Trim();
            this.Text = text;
        }

        /// <summary>
        /// Returns false without any checks when there is no asset. Otherwise it runs every rule,
        /// collects each error on the matching text box and returns true only if all rules pass.
        /// </summary>
        private bool ValidateWg()
        {
            if (container.NewCreatedWg == null)
                return false;

            // Markers from the previous OK click are removed so that only the current failures are
            // shown.
            errorProvider.Clear();
            bool validated = true;

            // One AfA type, HB or SB, is enough. The error appears only when both ids are 0.
            if (container.NewCreatedWg.AfaArtId == 0 && container.NewCreatedWg.AfaArtHGBId == 0)
            {
                errorProvider.SetError(allgAfaArtTextBox, "Bitte geben Sie eine Afa-Art an");
                errorProvider.SetError(allgHBAfaArtTextBox, "Bitte geben Sie eine Afa-Art an");
                validated = false;
            }

            // Either lookup may return null for an unknown id, and a null result skips the months
            // rules below.
            var hbGesetz = this.container.FindAfaWebGesetz(container.NewCreatedWg.AfaArtHGBId);
            var sbGesetz = this.container.FindAfaWebGesetz(container.NewCreatedWg.AfaArtId);

            // AfA months are required unless the law's follow-up-year method is Degressiv or
            // Linear. For example, with HB months 0 and a third method, the HB months box is
            // marked.
            if (hbGesetz != null && hbGesetz.FolgejahrHb != ArtenAfa.Degressiv && hbGesetz.FolgejahrHb != ArtenAfa.Linear && container.NewCreatedWg.AfaMonateHGB == 0)
            {
                errorProvider.SetError(allgHBAfaMonateTextBox, "Bitte geben Sie die AfA-Monate an");
                validated = false;
            }
            if (sbGesetz != null && sbGesetz.FolgejahrHb != ArtenAfa.Degressiv && sbGesetz.FolgejahrHb != ArtenAfa.Linear && container.NewCreatedWg.AfaMonate == 0)
            {
                errorProvider.SetError(allgAfaMonateTextBox, "Bitte geben Sie die AfA-Monate an");
                validated = false;
            }
            // DateTime.MinValue is used as "no date entered".
            if (container.NewCreatedWg.Anschaffungsdatum == DateTime.MinValue)
            {
                errorProvider.SetError(allgHBAnschaffungsdatumTextBox, "Bitte das Anschaffungsdatum angeben");
                errorProvider.SetError(txtAnschaffungsdatum, "Bitte das Anschaffungsdatum angeben");
                validated = false;
            }

            // Assets flagged AusVorprogramm skip the start-versus-acquisition rule.
            if (!container.NewCreatedWg.AusVorprogramm)
            {
                // The start may fall anywhere from the first day of the acquisition month onward.
                // For an acquisition on 15 March, 1 March passes and 28 February fails.
                if (container.NewCreatedWg.BeginnAbschreibung < new DateTime(container.NewCreatedWg.Anschaffungsdatum.Year, container.NewCreatedWg.Anschaffungsdatum.Month, 1))
                {
                    errorProvider.SetError(allgHBAbschreibungsbeginnTextBox, "Der Abschreibungsbeginn darf nicht vor der Anschaffung liegen");
                    errorProvider.SetError(txtBeginnAbschreibung, "Der Abschreibungsbeginn darf nicht vor der Anschaffung liegen");
                    validated = false;
                }
            }

            // A missing start date is marked only on the SB box.
            if (container.NewCreatedWg.BeginnAbschreibung == DateTime.MinValue)
            {
                errorProvider.SetError(txtBeginnAbschreibung, "Bitte den Beginn der Abschreibung angeben");
                validated = false;
            }

            // Any HB booking for this asset between DateTime.MinValue and the acquisition date
            // makes the acquisition date invalid. The SB check below does the same for SB
            // bookings.
            if (container.ExistBuchungHbImZeitraum(container.NewCreatedWg.Id, DateTime.MinValue, container.NewCreatedWg.Anschaffungsdatum))
            {
                errorProvider.SetError(allgHBAnschaffungsdatumTextBox, "Das Anschaffungsdatum darf nicht nach der ersten Buchung des Wirtschaftsgutes liegen");
                validated = false;
            }

            if (container.ExistBuchungSbImZeitraum(container.NewCreatedWg.Id, DateTime.MinValue, container.NewCreatedWg.Anschaffungsdatum))
            {
                errorProvider.SetError(txtAnschaffungsdatum, "Das Anschaffungsdatum darf nicht nach der ersten Buchung des Wirtschaftsgutes liegen");
                validated = false;
            }

            // The tab icons are set here, so they reflect only the checks above. The fiscal-year
            // and GWG checks further down can still make the result false without changing the
            // icons.
            if (!validated)
            {
                hbTabPage.ImageIndex = 0;
                sbTabPage.ImageIndex = 0;
            }
            else
            {
                hbTabPage.ImageIndex = -1;
                sbTabPage.ImageIndex = -1;
            }

            // Id 0 marks an asset that has not been saved yet. Such an asset must be acquired
            // inside the current fiscal year, when there is one, with both bounds inclusive.
            if (container.NewCreatedWg.Id == 0 && container.Wirtschaftsjahr != null)
            {
                if (container.NewCreatedWg.Anschaffungsdatum < container.Wirtschaftsjahr.Beginndatum || container.NewCreatedWg.Anschaffungsdatum > container.Wirtschaftsjahr.Endedatum)
                {
                    errorProvider.SetError(allgHBAnschaffungsdatumTextBox, "Das Anschaffungsdatum darf nicht ausserhalb des aktuellen Wirtschaftsjahres liegen");
                    errorProvider.SetError(txtAnschaffungsdatum, "Das Anschaffungsdatum darf nicht ausserhalb des aktuellem Wirtschaftsjahres liegen");
                    validated = false;
                }
            }

            // The GWG rule applies when either the HB or the SB law is marked IsGwg. The start
            // date must then pass container.IsDatuminZeitraum.
            if ((hbGesetz != null && hbGesetz.IsGwg) || (sbGesetz != null && sbGesetz.IsGwg))
            {
                if (!container.IsDatuminZeitraum(container.NewCreatedWg.BeginnAbschreibung))
                {
                    errorProvider.SetError(allgHBAbschreibungsbeginnTextBox, "Der Abschreibungsbeginn darf bei GWG's nur im Anschaffungszeitraum liegen");
                    errorProvider.SetError(txtBeginnAbschreibung, "Der Abschreibungsbeginn darf bei GWG's nur im Anschaffungszeitraum liegen");
                    validated = false;
                }
            }

            return validated;
        }

        #endregion

        #region private events




        /// <summary>
        /// Opens the AfA-type selector for HB. On OK it stores the id, name and HB months. If no SB
        /// type is set yet (id 0), the SB side gets the same type with the selector's MonateSb.
        /// Cancelling the selector sets Abort, which OnClosing refuses.
        /// </summary>
        private void allgHBAfaArtButton_Click(object sender, EventArgs e)
        {
            using (var selector = new AfaGliederungsAfaArtSelectorForm(this.container))
            {
                if (selector.ShowDialog(this) == DialogResult.OK)
                {
                    // The HB text box is filled by hand because the AfA-type boxes have no data
                    // binding.
                    container.NewCreatedWg.AfaArtHGBId = selector.SelectedObject.AfaartId;
                    allgHBAfaArtTextBox.Text = selector.SelectedObject.AfaArtBezeichnung;
                    container.NewCreatedWg.AfaMonateHGB = selector.SelectedObject.MonateHb;
                    // An SB type that is already set is never overwritten from the HB side.
                    if (container.NewCreatedWg.AfaArtId == 0)
                    {
                        container.NewCreatedWg.AfaArtId = selector.SelectedObject.AfaartId;
                        container.NewCreatedWg.AfaMonate = selector.SelectedObject.MonateSb;
                        allgAfaArtTextBox.Text = selector.SelectedObject.AfaArtBezeichnung;

                    }
                }
                else
                {
                    this.DialogResult = DialogResult.Abort;
                }
            }
        }

        private void afaArtHgbEntfernenButton_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The SB counterpart of allgHBAfaArtButton_Click. When it mirrors into an empty HB type,
        /// the HB months are also taken from MonateSb.
        /// </summary>
        private void afaArtButton_Click(object sender, EventArgs e)
        {
            using (var selector = new AfaGliederungsAfaArtSelectorForm(this.container))
            {
                if (selector.ShowDialog(this) == DialogResult.OK)
                {
                    container.NewCreatedWg.AfaArtId = selector.SelectedObject.AfaartId;
                    container.NewCreatedWg.AfaMonate = selector.SelectedObject.MonateSb;
                    allgAfaArtTextBox.Text = selector.SelectedObject.AfaArtBezeichnung;
                    if (container.NewCreatedWg.AfaArtHGBId == 0)
                    {
                        container.NewCreatedWg.AfaArtHGBId = selector.SelectedObject.AfaartId;
                        allgHBAfaArtTextBox.Text = selector.SelectedObject.AfaArtBezeichnung;
                        container.NewCreatedWg.AfaMonateHGB = selector.SelectedObject.MonateSb;
                    }

                }
                else
                {
                    this.DialogResult = DialogResult.Abort;
                }
            }
            return;
        }

        private void afaArtSbEntfernenButton_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// On success it sets SaveNewWg for the caller and closes with OK. On failure it sets
        /// Abort, OnClosing cancels the close, and the error markers stay visible.
        /// </summary>
        private void okButton_Click(object sender, EventArgs e)
        {
            if (ValidateWg())
            {
                container.SaveNewWg = true;
                this.DialogResult = DialogResult.OK;
            }
            else
            {
                this.DialogResult = DialogResult.Abort;
            }
        }

        /// <summary>
        /// Keeps HB and SB months in step. A parseable HB value is stored in AfaMonateHGB, and it
        /// is also copied into AfaMonate while the SB box is empty or parses to 0.
        /// </summary>
        private void allgHBAfaMonateTextBox_TextChanged(object sender, EventArgs e)
        {
            if (container.NewCreatedWg == null)
            {
                return;
            }

            Int32 monateHb = 0;
            Int32 monateSb = 0;
            if (Int32.TryParse(allgHBAfaMonateTextBox.Text, out monateHb))
            {
                container.NewCreatedWg.AfaMonateHGB = monateHb;
                // TryParse leaves monateSb at 0 on failure, so an empty SB box passes through the
                // IsNullOrEmpty branch. Non-numeric SB text such as "abc" blocks the copy.
                // Example: HB "60" with SB "" sets both to 60; with SB "48", only HB becomes 60.
                if ((Int32.TryParse(allgAfaMonateTextBox.Text, out monateSb) || String.IsNullOrEmpty(allgAfaMonateTextBox.Text)) && monateSb == 0)
                {
                    container.NewCreatedWg.AfaMonate = monateHb;
                }
            }
        }

        /// <summary>
        /// The mirror image of the HB handler. A parseable SB value sets AfaMonate and is copied
        /// into AfaMonateHGB while the HB box is empty or 0.
        /// </summary>
        private void allgAfaMonateTextBox_TextChanged(object sender, EventArgs e)
        {
            if (container.NewCreatedWg == null)
            {
                return;
            }

            Int32 monateHb = 0;
            Int32 monateSb = 0;
            if (Int32.TryParse(allgAfaMonateTextBox.Text, out monateSb))
            {
                container.NewCreatedWg.AfaMonate = monateSb;
                // Same rule as the HB handler: empty or zero HB text lets the SB months fill
                // AfaMonateHGB.
                if ((Int32.TryParse(allgHBAfaMonateTextBox.Text, out monateHb) || String.IsNullOrEmpty(allgHBAfaMonateTextBox.Text)) && monateHb == 0)
                {
                    container.NewCreatedWg.AfaMonateHGB = monateSb;
                }
            }
        }

        /// <summary>
        /// #F4 multipliziert den Monatseintrag mit 12 => Jahre 
        /// Fibu 1.1, BR-1215, Enter
        /// </summary>
        private void allgHBAfaMonateTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Wired to the KeyDown event of both months boxes, so the sender decides which box is
            // changed.
            TextBox currentTextBox = sender as TextBox;

            if (currentTextBox != null)
            {
                if (e.KeyCode == Keys.F4)
                {
                    Int32 monate = 0;

                    // F4 turns years into months: "5" becomes "60". Setting Text raises the box's
                    // TextChanged handler, which stores the new value on the asset. Text that does
                    // not parse is left as it is.
                    if (Int32.TryParse(currentTextBox.Text, out monate))
                    {
                        monate = monate * 12;
                        currentTextBox.Text = monate.ToString();
                    }
                }

                // Return moves focus to the next control in tab order.
                if (e.KeyCode == Keys.Return)
                {
                    SelectNextControl((Control)sender, true, true, true, true);
                }
            }
        }


        #endregion

        #region Component Designer generated code

        /// <summary> 
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            // Frees the designer components, including the binding sources and the error provider,
            // before the base form disposes itself.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Windows Form-Designer generierter Code



        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AfaWebWirtschaftsgutDialog));
            this.wgStammdatenPanel = new System.Windows.Forms.Panel();
            this.wgTabControl = new System.Windows.Forms.TabControl();
            this.hbTabPage = new System.Windows.Forms.TabPage();
            this.firmenuebergabeInfoHrPanel = new System.Windows.Forms.Panel();
            this.firmenuebergabeMandantHrTextBox = new System.Windows.Forms.TextBox();
            this.firmenuebergabeMandantHrLabel = new System.Windows.Forms.Label();
            this.uebernahmeHerkunftHrPanel = new System.Windows.Forms.Panel();
            this.uebernahmeHerkunftHrTextBox = new System.Windows.Forms.TextBox();
            this.uebernahmeHerkunftHrLabel = new System.Windows.Forms.Label();
            this.solmerexKtrPanel = new System.Windows.Forms.Panel();
            this.allgHbKtrDelButton = new System.Windows.Forms.Button();
            this.allgHbSolmerexDelButton = new System.Windows.Forms.Button();
            this.allgHGKostentraegerLabel = new System.Windows.Forms.Label();
            this.allgHBKostentraegerTextBox = new System.Windows.Forms.TextBox();
            this.allgHBKostentraegerButton = new System.Windows.Forms.Button();
            this.allgHBKostenstelleButton = new System.Windows.Forms.Button();
            this.allgHBKostenstelleTextBox = new System.Windows.Forms.TextBox();
            this.allgHBKostenstelleLabel = new System.Windows.Forms.Label();
            this.abweichendesAbgangskontoVerlustHrPanel = new System.Windows.Forms.Panel();
            this.abweichendesAbgangsKontoVerlustHrDelButton = new System.Windows.Forms.Button();
            this.abweichendesAbgangsKontoVerlustHrButton = new System.Windows.Forms.Button();
            this.abweichendesAbgangskontoVerlustHrTextBox = new System.Windows.Forms.TextBox();
            this.abweichendesAbgangskontoVerlustHrLabel = new System.Windows.Forms.Label();
            this.abweichendesAbgangskontoGewinnHrPanel = new System.Windows.Forms.Panel();
            this.abweichendesAbgangsKontoGewinnHrDelButton = new System.Windows.Forms.Button();
            this.abweichendesAbgangsKontoGewinnHrButton = new System.Windows.Forms.Button();
            this.abweichendesAbgangskontoGewinnHrTextBox = new System.Windows.Forms.TextBox();
            this.abweichendesAbgangskontoGewinnHrLabel = new System.Windows.Forms.Label();
            this.histAhkVorbesitzerHrPanel = new System.Windows.Forms.Panel();
            this.allgHBAhkHistVorbesitzerTextBox = new System.Windows.Forms.TextBox();
            this.allgHBAhkHistVorbesitzerLabel = new System.Windows.Forms.Label();
            this.bermerkungPanel = new System.Windows.Forms.Panel();
            this.allgHBBemerkungLabel = new System.Windows.Forms.Label();
            this.allgHBBemerkungTextBox = new System.Windows.Forms.TextBox();
            this.manuellerRestbuchwertPanel = new System.Windows.Forms.Panel();
            this.allgHbManuellerRestbuchwertLabel = new System.Windows.Forms.Label();
            this.allgHbManuelleRestbuchwertTextBox = new System.Windows.Forms.TextBox();
            this.bottomPanel1 = new System.Windows.Forms.Panel();
            this.allgHbAfaMonateButton = new System.Windows.Forms.Button();
            this.allgHBZustandComboBox = new System.Windows.Forms.ComboBox();
            this.allgHBErinnerungswertLabel = new System.Windows.Forms.Label();
            this.allgHBErinnerungswertComboBox = new System.Windows.Forms.ComboBox();
            this.allgHBAfaMonateLabel = new System.Windows.Forms.Label();
            this.allgHBAfaMonateTextBox = new System.Windows.Forms.TextBox();
            this.allgHBZustandLabel = new System.Windows.Forms.Label();
            this.allgHBAbschreibungsbeginnTextBox = new System.Windows.Forms.TextBox();
            this.allgHBAbschreibungsbeginnLabel = new System.Windows.Forms.Label();
            this.allgHBErstesJahrLabel = new System.Windows.Forms.Label();
            this.allgHBErstesJahrTextBox = new System.Windows.Forms.TextBox();
            this.gesamtleistungPanel = new System.Windows.Forms.Panel();
            this.allgHbGesamtleistungTextBox = new System.Windows.Forms.TextBox();
            this.allgHbGesamtleistungLabel = new System.Windows.Forms.Label();
            this.hrJvzWertePanel = new System.Windows.Forms.Panel();
            this.hrJvzBuchungstextTextBox = new System.Windows.Forms.TextBox();
            this.hrJvzBuchungstextLabel = new System.Windows.Forms.Label();
            this.hrJvzBetragTextBox = new System.Windows.Forms.TextBox();
            this.hrJvzBetragLabel = new System.Windows.Forms.Label();
            this.topPanel = new System.Windows.Forms.Panel();
            this.allgHbStandortTextBox = new System.Windows.Forms.TextBox();
            this.allgHbStandortLabel = new System.Windows.Forms.Label();
            this.allgHBSuchnameTextBox = new System.Windows.Forms.TextBox();
            this.allgHbSuchnameLabel = new System.Windows.Forms.Label();
            this.allgHBNummerTextBox = new System.Windows.Forms.TextBox();
            this.allgHBNummerLabel = new System.Windows.Forms.Label();
            this.allgHBAfaArtLabel = new System.Windows.Forms.Label();
            this.afaArtHgbEntfernenButton = new System.Windows.Forms.Button();
            this.allgHBBezeichnungTextBox = new System.Windows.Forms.TextBox();
            this.allgHBBezeichnungLabel = new System.Windows.Forms.Label();
            this.allgHBAnschaffungsdatumTextBox = new System.Windows.Forms.TextBox();
            this.allgHBAfaArtButton = new System.Windows.Forms.Button();
            this.allgHBAfaArtTextBox = new System.Windows.Forms.TextBox();
            this.allgHBAnschaffungsdatumLabel = new System.Windows.Forms.Label();
            this.allgHBSeriennummerTextBox = new System.Windows.Forms.TextBox();
            this.allgHBSeriennummerLabel = new System.Windows.Forms.Label();
            this.allgHBBeweglichkeitLabel = new System.Windows.Forms.Label();
            this.allgHBBeweglichkeitComboBox = new System.Windows.Forms.ComboBox();
            this.allgHbAhkLabel = new System.Windows.Forms.Label();
            this.allgHbAhkTextBox = new System.Windows.Forms.TextBox();
            this.sbTabPage = new System.Windows.Forms.TabPage();
            this.firmenuebergabeInfoSrPanel = new System.Windows.Forms.Panel();
            this.firmenuebergabeMandantSrTextBox = new System.Windows.Forms.TextBox();
            this.firmenuebergabeMandantSrLabel = new System.Windows.Forms.Label();
            this.uebernahmeHerkunftPanel = new System.Windows.Forms.Panel();
            this.uebernahmeHerkunftSrTextBox = new System.Windows.Forms.TextBox();
            this.uebernahmeHerkunftSrLabel = new System.Windows.Forms.Label();
            this.srStammSolmerexKzPanel = new System.Windows.Forms.Panel();
            this.srStammKtrDelButton = new System.Windows.Forms.Button();
            this.srStammSolmerexDelButton = new System.Windows.Forms.Button();
            this.allgKostentraegerLabel = new System.Windows.Forms.Label();
            this.allgKostenstelleTextBox = new System.Windows.Forms.TextBox();
            this.allgKostenstelleButton = new System.Windows.Forms.Button();
            this.allgKostentraegerTextBox = new System.Windows.Forms.TextBox();
            this.allgKostenstelleLabel = new System.Windows.Forms.Label();
            this.allgKostentraegerButton = new System.Windows.Forms.Button();
            this.abweichendesAbgangsKontoVerlustSrPanel = new System.Windows.Forms.Panel();
            this.abweichendesAbgangsKontoVerlustSrButton = new System.Windows.Forms.Button();
            this.abweichendesAbgangsKontoDelVerlustSrButton = new System.Windows.Forms.Button();
            this.abweichendesAbgangsKontoVerlustSrTextBox = new System.Windows.Forms.TextBox();
            this.abweichendesAbgangsKontoVerlustSrLabel = new System.Windows.Forms.Label();
            this.abweichendesAbgangsKontoGewinnSrPanel = new System.Windows.Forms.Panel();
            this.abweichendesAbgangsKontoGewinnSrButton = new System.Windows.Forms.Button();
            this.abweichendesAbgangsKontoDelGewinnSrButton = new System.Windows.Forms.Button();
            this.abweichendesAbgangsKontoGewinnSrTextBox = new System.Windows.Forms.TextBox();
            this.abweichendesAbgangsKontoGweinnSrLabel = new System.Windows.Forms.Label();
            this.histAhkVorbesitzerSrPanel = new System.Windows.Forms.Panel();
            this.allgSBAhkHistVorbesitzerTextBox = new System.Windows.Forms.TextBox();
            this.allgSBAhkHistVorbesitzerLabel = new System.Windows.Forms.Label();
            this.allgBemerkungPanel = new System.Windows.Forms.Panel();
            this.allgBemerkungLabel = new System.Windows.Forms.Label();
            this.allgBemerkungTextBox = new System.Windows.Forms.TextBox();
            this.sonderAfaArtTextBox = new System.Windows.Forms.TextBox();
            this.sonderAfaArtButton = new System.Windows.Forms.Button();
            this.sAfaEntfernenButton = new System.Windows.Forms.Button();
            this.sonderAfaArtLabel = new System.Windows.Forms.Label();
            this.allgManuellerRestbuchwertPanel = new System.Windows.Forms.Panel();
            this.allgManuellerRestbuchwertLabel = new System.Windows.Forms.Label();
            this.allgManuellerRestbuchwertTextBox = new System.Windows.Forms.TextBox();
            this.srStammBottomPanel1 = new System.Windows.Forms.Panel();
            this.allgAfaMontaeButton = new System.Windows.Forms.Button();
            this.allgZustandComboBox = new System.Windows.Forms.ComboBox();
            this.allgBeginnAbschreibung = new System.Windows.Forms.Label();
            this.txtBeginnAbschreibung = new System.Windows.Forms.TextBox();
            this.erstesJahrTextBox = new System.Windows.Forms.TextBox();
            this.allgErstesJahrlabel = new System.Windows.Forms.Label();
            this.allgZustandLabel = new System.Windows.Forms.Label();
            this.allgAfaMonateTextBox = new System.Windows.Forms.TextBox();
            this.allgErinnerungsWertLabel = new System.Windows.Forms.Label();
            this.allgAfaMonateLabel = new System.Windows.Forms.Label();
            this.allgErinnerungsWertComboBox = new System.Windows.Forms.ComboBox();
            this.srStammLeistungPanel = new System.Windows.Forms.Panel();
            this.allgSbGesamtleistungTextBox = new System.Windows.Forms.TextBox();
            this.allgSbGesamtleistungLabel = new System.Windows.Forms.Label();
            this.srJvzWertePanel = new System.Windows.Forms.Panel();
            this.srJvzBuchungstextTextBox = new System.Windows.Forms.TextBox();
            this.srJvzBuchungstestLabel = new System.Windows.Forms.Label();
            this.srJvzBetragTextBox = new System.Windows.Forms.TextBox();
            this.srJvzBetragLabel = new System.Windows.Forms.Label();
            this.einkommensteuerPanel = new System.Windows.Forms.Panel();
            this.buchungstextTextBox = new System.Windows.Forms.TextBox();
            this.buchungstextLabel = new System.Windows.Forms.Label();
            this.txtBeruflicherAnteilEstTextBox = new System.Windows.Forms.TextBox();
            this.anteilLabel = new System.Windows.Forms.Label();
            this.txtAhkBetragTextBox = new System.Windows.Forms.TextBox();
            this.betragLabel = new System.Windows.Forms.Label();
            this.srStammTopPanel = new System.Windows.Forms.Panel();
            this.txtStandortTextBox = new System.Windows.Forms.TextBox();
            this.allgStandortLabel = new System.Windows.Forms.Label();
            this.txtSuchname = new System.Windows.Forms.TextBox();
            this.allgSuchname = new System.Windows.Forms.Label();
            this.afaArtButton = new System.Windows.Forms.Button();
            this.txtSeriennummer = new System.Windows.Forms.TextBox();
            this.allgNummer = new System.Windows.Forms.Label();
            this.allgBezeichnung = new System.Windows.Forms.Label();
            this.txtNummer = new System.Windows.Forms.TextBox();
            this.afaArtSbEntfernenButton = new System.Windows.Forms.Button();
            this.txtBezeichnung = new System.Windows.Forms.TextBox();
            this.allgAnschaffungsdatum = new System.Windows.Forms.Label();
            this.txtAnschaffungsdatum = new System.Windows.Forms.TextBox();
            this.allgSeriennummer = new System.Windows.Forms.Label();
            this.allgSbAhkTextBox = new System.Windows.Forms.TextBox();
            this.allgBeweglichkeitComboBox = new System.Windows.Forms.ComboBox();
            this.allgSbAhkLabel = new System.Windows.Forms.Label();
            this.allgBeweglichkeitLabel = new System.Windows.Forms.Label();
            this.allgAfaArtTextBox = new System.Windows.Forms.TextBox();
            this.allgAfaArtLabel = new System.Windows.Forms.Label();
            this.wgBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.anschaffungBuchungBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.anschaffungBuchungSBBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.abbrechenButton = new System.Windows.Forms.Button();
            this.okButton = new System.Windows.Forms.Button();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.wgStammdatenPanel.SuspendLayout();
            this.wgTabControl.SuspendLayout();
            this.hbTabPage.SuspendLayout();
            this.firmenuebergabeInfoHrPanel.SuspendLayout();
            this.uebernahmeHerkunftHrPanel.SuspendLayout();
            this.solmerexKtrPanel.SuspendLayout();
            this.abweichendesAbgangskontoVerlustHrPanel.SuspendLayout();
            this.abweichendesAbgangskontoGewinnHrPanel.SuspendLayout();
            this.histAhkVorbesitzerHrPanel.SuspendLayout();
            this.bermerkungPanel.SuspendLayout();
            this.manuellerRestbuchwertPanel.SuspendLayout();
            this.bottomPanel1.SuspendLayout();
            this.gesamtleistungPanel.SuspendLayout();
            this.hrJvzWertePanel.SuspendLayout();
            this.topPanel.SuspendLayout();
            this.sbTabPage.SuspendLayout();
            this.firmenuebergabeInfoSrPanel.SuspendLayout();
            this.uebernahmeHerkunftPanel.SuspendLayout();
            this.srStammSolmerexKzPanel.SuspendLayout();
            this.abweichendesAbgangsKontoVerlustSrPanel.SuspendLayout();
            this.abweichendesAbgangsKontoGewinnSrPanel.SuspendLayout();
            this.histAhkVorbesitzerSrPanel.SuspendLayout();
            this.allgBemerkungPanel.SuspendLayout();
            this.allgManuellerRestbuchwertPanel.SuspendLayout();
            this.srStammBottomPanel1.SuspendLayout();
            this.srStammLeistungPanel.SuspendLayout();
            this.srJvzWertePanel.SuspendLayout();
            this.einkommensteuerPanel.SuspendLayout();
            this.srStammTopPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.wgBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.anschaffungBuchungBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.anschaffungBuchungSBBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // wgStammdatenPanel
            // 
            this.wgStammdatenPanel.AutoScroll = true;
            this.wgStammdatenPanel.Controls.Add(this.wgTabControl);
            this.wgStammdatenPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.wgStammdatenPanel.Location = new System.Drawing.Point(0, 0);
            this.wgStammdatenPanel.Name = "wgStammdatenPanel";
            this.wgStammdatenPanel.Size = new System.Drawing.Size(901, 653);
            this.wgStammdatenPanel.TabIndex = 0;
            // 
            // wgTabControl
            // 
            this.wgTabControl.Controls.Add(this.hbTabPage);
            this.wgTabControl.Controls.Add(this.sbTabPage);
            this.wgTabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wgTabControl.Location = new System.Drawing.Point(0, 0);
            this.wgTabControl.Name = "wgTabControl";
            this.wgTabControl.SelectedIndex = 0;
            this.wgTabControl.Size = new System.Drawing.Size(901, 653);
            this.wgTabControl.TabIndex = 0;
            // 
            // hbTabPage
            // 
            this.hbTabPage.AutoScroll = true;
            this.hbTabPage.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(204)))));
            this.hbTabPage.Controls.Add(this.firmenuebergabeInfoHrPanel);
            this.hbTabPage.Controls.Add(this.uebernahmeHerkunftHrPanel);
            this.hbTabPage.Controls.Add(this.solmerexKtrPanel);
            this.hbTabPage.Controls.Add(this.abweichendesAbgangskontoVerlustHrPanel);
            this.hbTabPage.Controls.Add(this.abweichendesAbgangskontoGewinnHrPanel);
            this.hbTabPage.Controls.Add(this.histAhkVorbesitzerHrPanel);
            this.hbTabPage.Controls.Add(this.bermerkungPanel);
            this.hbTabPage.Controls.Add(this.manuellerRestbuchwertPanel);
            this.hbTabPage.Controls.Add(this.bottomPanel1);
            this.hbTabPage.Controls.Add(this.gesamtleistungPanel);
            this.hbTabPage.Controls.Add(this.hrJvzWertePanel);
            this.hbTabPage.Controls.Add(this.topPanel);
            this.hbTabPage.Location = new System.Drawing.Point(4, 22);
            this.hbTabPage.Name = "hbTabPage";
            this.hbTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.hbTabPage.Size = new System.Drawing.Size(893, 627);
            this.hbTabPage.TabIndex = 0;
            this.hbTabPage.Text = "WG handelsrechtlich";
            // 
            // firmenuebergabeInfoHrPanel
            // 
            this.firmenuebergabeInfoHrPanel.Controls.Add(this.firmenuebergabeMandantHrTextBox);
            this.firmenuebergabeInfoHrPanel.Controls.Add(this.firmenuebergabeMandantHrLabel);
            this.firmenuebergabeInfoHrPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.firmenuebergabeInfoHrPanel.Location = new System.Drawing.Point(3, 729);
            this.firmenuebergabeInfoHrPanel.Name = "firmenuebergabeInfoHrPanel";
            this.firmenuebergabeInfoHrPanel.Size = new System.Drawing.Size(870, 32);
            this.firmenuebergabeInfoHrPanel.TabIndex = 11;
            this.firmenuebergabeInfoHrPanel.Visible = false;
            // 
            // firmenuebergabeMandantHrTextBox
            // 
            this.firmenuebergabeMandantHrTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.firmenuebergabeMandantHrTextBox.Location = new System.Drawing.Point(200, 6);
            this.firmenuebergabeMandantHrTextBox.Name = "firmenuebergabeMandantHrTextBox";
            this.firmenuebergabeMandantHrTextBox.ReadOnly = true;
            this.firmenuebergabeMandantHrTextBox.Size = new System.Drawing.Size(667, 20);
            this.firmenuebergabeMandantHrTextBox.TabIndex = 0;
            // 
            // firmenuebergabeMandantHrLabel
            // 
            this.firmenuebergabeMandantHrLabel.AutoSize = true;
            this.firmenuebergabeMandantHrLabel.Location = new System.Drawing.Point(3, 9);
            this.firmenuebergabeMandantHrLabel.Name = "firmenuebergabeMandantHrLabel";
            this.firmenuebergabeMandantHrLabel.Size = new System.Drawing.Size(125, 13);
            this.firmenuebergabeMandantHrLabel.TabIndex = 15;
            this.firmenuebergabeMandantHrLabel.Text = "Übergeben aus Mandant";
            // 
            // uebernahmeHerkunftHrPanel
            // 
            this.uebernahmeHerkunftHrPanel.Controls.Add(this.uebernahmeHerkunftHrTextBox);
            this.uebernahmeHerkunftHrPanel.Controls.Add(this.uebernahmeHerkunftHrLabel);
            this.uebernahmeHerkunftHrPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.uebernahmeHerkunftHrPanel.Location = new System.Drawing.Point(3, 697);
            this.uebernahmeHerkunftHrPanel.Name = "uebernahmeHerkunftHrPanel";
            this.uebernahmeHerkunftHrPanel.Size = new System.Drawing.Size(870, 32);
            this.uebernahmeHerkunftHrPanel.TabIndex = 10;
            this.uebernahmeHerkunftHrPanel.Visible = false;
            // 
            // uebernahmeHerkunftHrTextBox
            // 
            this.uebernahmeHerkunftHrTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.uebernahmeHerkunftHrTextBox.Location = new System.Drawing.Point(200, 6);
            this.uebernahmeHerkunftHrTextBox.Name = "uebernahmeHerkunftHrTextBox";
            this.uebernahmeHerkunftHrTextBox.ReadOnly = true;
            this.uebernahmeHerkunftHrTextBox.Size = new System.Drawing.Size(667, 20);
            this.uebernahmeHerkunftHrTextBox.TabIndex = 0;
            // 
            // uebernahmeHerkunftHrLabel
            // 
            this.uebernahmeHerkunftHrLabel.AutoSize = true;
            this.uebernahmeHerkunftHrLabel.Location = new System.Drawing.Point(3, 9);
            this.uebernahmeHerkunftHrLabel.Name = "uebernahmeHerkunftHrLabel";
            this.uebernahmeHerkunftHrLabel.Size = new System.Drawing.Size(93, 13);
            this.uebernahmeHerkunftHrLabel.TabIndex = 15;
            this.uebernahmeHerkunftHrLabel.Text = "Ubernommen aus:";
            // 
            // solmerexKtrPanel
            // 
            this.solmerexKtrPanel.Controls.Add(this.allgHbKtrDelButton);
            this.solmerexKtrPanel.Controls.Add(this.allgHbSolmerexDelButton);
            this.solmerexKtrPanel.Controls.Add(this.allgHGKostentraegerLabel);
            this.solmerexKtrPanel.Controls.Add(this.allgHBKostentraegerTextBox);
            this.solmerexKtrPanel.Controls.Add(this.allgHBKostentraegerButton);
            this.solmerexKtrPanel.Controls.Add(this.allgHBKostenstelleButton);
            this.solmerexKtrPanel.Controls.Add(this.allgHBKostenstelleTextBox);
            this.solmerexKtrPanel.Controls.Add(this.allgHBKostenstelleLabel);
            this.solmerexKtrPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.solmerexKtrPanel.Location = new System.Drawing.Point(3, 637);
            this.solmerexKtrPanel.Name = "solmerexKtrPanel";
            this.solmerexKtrPanel.Size = new System.Drawing.Size(870, 60);
            this.solmerexKtrPanel.TabIndex = 9;
            this.solmerexKtrPanel.Visible = false;
            // 
            // allgHbKtrDelButton
            // 
            this.allgHbKtrDelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.allgHbKtrDelButton.AutoSize = true;
            this.allgHbKtrDelButton.Image = global::Vallalia.Rechnungswesen.Properties.Resources.doc_delete;
            this.allgHbKtrDelButton.Location = new System.Drawing.Point(837, 30);
            this.allgHbKtrDelButton.Name = "allgHbKtrDelButton";
            this.allgHbKtrDelButton.Size = new System.Drawing.Size(30, 23);
            this.allgHbKtrDelButton.TabIndex = 40;
            this.allgHbKtrDelButton.TabStop = false;
            this.allgHbKtrDelButton.UseVisualStyleBackColor = true;
            // 
            // allgHbSolmerexDelButton
            // 
            this.allgHbSolmerexDelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.allgHbSolmerexDelButton.AutoSize = true;
            this.allgHbSolmerexDelButton.Image = global::Vallalia.Rechnungswesen.Properties.Resources.doc_delete;
            this.allgHbSolmerexDelButton.Location = new System.Drawing.Point(837, 4);
            this.allgHbSolmerexDelButton.Name = "allgHbSolmerexDelButton";
            this.allgHbSolmerexDelButton.Size = new System.Drawing.Size(30, 23);
            this.allgHbSolmerexDelButton.TabIndex = 39;
            this.allgHbSolmerexDelButton.TabStop = false;
            this.allgHbSolmerexDelButton.UseVisualStyleBackColor = true;
            // 
            // allgHGKostentraegerLabel
            // 
            this.allgHGKostentraegerLabel.AutoSize = true;
            this.allgHGKostentraegerLabel.Location = new System.Drawing.Point(3, 29);
            this.allgHGKostentraegerLabel.Name = "allgHGKostentraegerLabel";
            this.allgHGKostentraegerLabel.Size = new System.Drawing.Size(67, 13);
            this.allgHGKostentraegerLabel.TabIndex = 38;
            this.allgHGKostentraegerLabel.Text = "Kostenträger";
            // 
            // allgHBKostentraegerTextBox
            // 
            this.allgHBKostentraegerTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.allgHBKostentraegerTextBox.Location = new System.Drawing.Point(200, 32);
            this.allgHBKostentraegerTextBox.Name = "allgHBKostentraegerTextBox";
            this.allgHBKostentraegerTextBox.ReadOnly = true;
            this.allgHBKostentraegerTextBox.Size = new System.Drawing.Size(595, 20);
            this.allgHBKostentraegerTextBox.TabIndex = 1;
            this.allgHBKostentraegerTextBox.TabStop = false;
            // 
            // allgHBKostentraegerButton
            // 
            this.allgHBKostentraegerButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.allgHBKostentraegerButton.AutoSize = true;
            this.allgHBKostentraegerButton.Location = new System.Drawing.Point(801, 30);
            this.allgHBKostentraegerButton.Name = "allgHBKostentraegerButton";
            this.allgHBKostentraegerButton.Size = new System.Drawing.Size(30, 23);
            this.allgHBKostentraegerButton.TabIndex = 1;
            this.allgHBKostentraegerButton.Text = "...";
            this.allgHBKostentraegerButton.UseVisualStyleBackColor = true;
            // 
            // allgHBKostenstelleButton
            // 
            this.allgHBKostenstelleButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.allgHBKostenstelleButton.AutoSize = true;
            this.allgHBKostenstelleButton.Location = new System.Drawing.Point(801, 4);
            this.allgHBKostenstelleButton.Name = "allgHBKostenstelleButton";
            this.allgHBKostenstelleButton.Size = new System.Drawing.Size(30, 23);
            this.allgHBKostenstelleButton.TabIndex = 0;
            this.allgHBKostenstelleButton.Text = "...";
            this.allgHBKostenstelleButton.UseVisualStyleBackColor = true;
            // 
            // allgHBKostenstelleTextBox
            // 
            this.allgHBKostenstelleTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.allgHBKostenstelleTextBox.Location = new System.Drawing.Point(200, 6);
            this.allgHBKostenstelleTextBox.Name = "allgHBKostenstelleTextBox";
            this.allgHBKostenstelleTextBox.ReadOnly = true;
            this.allgHBKostenstelleTextBox.Size = new System.Drawing.Size(595, 20);
            this.allgHBKostenstelleTextBox.TabIndex = 0;
            this.allgHBKostenstelleTextBox.TabStop = false;
            // 
            // allgHBKostenstelleLabel
            // 
            this.allgHBKostenstelleLabel.AutoSize = true;
            this.allgHBKostenstelleLabel.Location = new System.Drawing.Point(3, 9);
            this.allgHBKostenstelleLabel.Name = "allgHBKostenstelleLabel";
            this.allgHBKostenstelleLabel.Size = new System.Drawing.Size(64, 13);
            this.allgHBKostenstelleLabel.TabIndex = 34;
            this.allgHBKostenstelleLabel.Text = "Kostenstelle";
            // 
            // abweichendesAbgangskontoVerlustHrPanel
            // 
            this.abweichendesAbgangskontoVerlustHrPanel.Controls.Add(this.abweichendesAbgangsKontoVerlustHrDelButton);
            this.abweichendesAbgangskontoVerlustHrPanel.Controls.Add(this.abweichendesAbgangsKontoVerlustHrButton);
            this.abweichendesAbgangskontoVerlustHrPanel.Controls.Add(this.abweichendesAbgangskontoVerlustHrTextBox);
            this.abweichendesAbgangskontoVerlustHrPanel.Controls.Add(this.abweichendesAbgangskontoVerlustHrLabel);
            this.abweichendesAbgangskontoVerlustHrPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.abweichendesAbgangskontoVerlustHrPanel.Location = new System.Drawing.Point(3, 605);
            this.abweichendesAbgangskontoVerlustHrPanel.Name = "abweichendesAbgangskontoVerlustHrPanel";
            this.abweichendesAbgangskontoVerlustHrPanel.Size = new System.Drawing.Size(870, 32);
            this.abweichendesAbgangskontoVerlustHrPanel.TabIndex = 8;
            this.abweichendesAbgangskontoVerlustHrPanel.Visible = false;
            // 
            // abweichendesAbgangsKontoVerlustHrDelButton
            // 
            this.abweichendesAbgangsKontoVerlustHrDelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.abweichendesAbgangsKontoVerlustHrDelButton.AutoSize = true;
            this.abweichendesAbgangsKontoVerlustHrDelButton.Image = global::Vallalia.Rechnungswesen.Properties.Resources.doc_delete;
            this.abweichendesAbgangsKontoVerlustHrDelButton.Location = new System.Drawing.Point(837, 4);
            this.abweichendesAbgangsKontoVerlustHrDelButton.Name = "abweichendesAbgangsKontoVerlustHrDelButton";
            this.abweichendesAbgangsKontoVerlustHrDelButton.Size = new System.Drawing.Size(30, 23);
            this.abweichendesAbgangsKontoVerlustHrDelButton.TabIndex = 42;
            this.abweichendesAbgangsKontoVerlustHrDelButton.TabStop = false;
            this.abweichendesAbgangsKontoVerlustHrDelButton.UseVisualStyleBackColor = true;
            // 
            // abweichendesAbgangsKontoVerlustHrButton
            // 
            this.abweichendesAbgangsKontoVerlustHrButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.abweichendesAbgangsKontoVerlustHrButton.AutoSize = true;
            this.abweichendesAbgangsKontoVerlustHrButton.Location = new System.Drawing.Point(801, 4);
            this.abweichendesAbgangsKontoVerlustHrButton.Name = "abweichendesAbgangsKontoVerlustHrButton";
            this.abweichendesAbgangsKontoVerlustHrButton.Size = new System.Drawing.Size(30, 23);
            this.abweichendesAbgangsKontoVerlustHrButton.TabIndex = 41;
            this.abweichendesAbgangsKontoVerlustHrButton.Text = "...";
            this.abweichendesAbgangsKontoVerlustHrButton.UseVisualStyleBackColor = true;
            // 
            // abweichendesAbgangskontoVerlustHrTextBox
            // 
            this.abweichendesAbgangskontoVerlustHrTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.abweichendesAbgangskontoVerlustHrTextBox.Location = new System.Drawing.Point(200, 6);
            this.abweichendesAbgangskontoVerlustHrTextBox.Name = "abweichendesAbgangskontoVerlustHrTextBox";
            this.abweichendesAbgangskontoVerlustHrTextBox.ReadOnly = true;
            this.abweichendesAbgangskontoVerlustHrTextBox.Size = new System.Drawing.Size(595, 20);
            this.abweichendesAbgangskontoVerlustHrTextBox.TabIndex = 0;
            // 
            // abweichendesAbgangskontoVerlustHrLabel
            // 
            this.abweichendesAbgangskontoVerlustHrLabel.AutoSize = true;
            this.abweichendesAbgangskontoVerlustHrLabel.Location = new System.Drawing.Point(3, 9);
            this.abweichendesAbgangskontoVerlustHrLabel.Name = "abweichendesAbgangskontoVerlustHrLabel";
            this.abweichendesAbgangskontoVerlustHrLabel.Size = new System.Drawing.Size(184, 13);
            this.abweichendesAbgangskontoVerlustHrLabel.TabIndex = 15;
            this.abweichendesAbgangskontoVerlustHrLabel.Text = "Abweichendes Abgangskonto Verlust";
            // 
            // abweichendesAbgangskontoGewinnHrPanel
            // 
            this.abweichendesAbgangskontoGewinnHrPanel.Controls.Add(this.abweichendesAbgangsKontoGewinnHrDelButton);
            this.abweichendesAbgangskontoGewinnHrPanel.Controls.Add(this.abweichendesAbgangsKontoGewinnHrButton);
            this.abweichendesAbgangskontoGewinnHrPanel.Controls.Add(this.abweichendesAbgangskontoGewinnHrTextBox);
            this.abweichendesAbgangskontoGewinnHrPanel.Controls.Add(this.abweichendesAbgangskontoGewinnHrLabel);
            this.abweichendesAbgangskontoGewinnHrPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.abweichendesAbgangskontoGewinnHrPanel.Location = new System.Drawing.Point(3, 573);
            this.abweichendesAbgangskontoGewinnHrPanel.Name = "abweichendesAbgangskontoGewinnHrPanel";
            this.abweichendesAbgangskontoGewinnHrPanel.Size = new System.Drawing.Size(870, 32);
            this.abweichendesAbgangskontoGewinnHrPanel.TabIndex = 7;
            this.abweichendesAbgangskontoGewinnHrPanel.Visible = false;
            // 
            // abweichendesAbgangsKontoGewinnHrDelButton
            // 
            this.abweichendesAbgangsKontoGewinnHrDelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.abweichendesAbgangsKontoGewinnHrDelButton.AutoSize = true;
            this.abweichendesAbgangsKontoGewinnHrDelButton.Image = global::Vallalia.Rechnungswesen.Properties.Resources.doc_delete;
            this.abweichendesAbgangsKontoGewinnHrDelButton.Location = new System.Drawing.Point(837, 4);
            this.abweichendesAbgangsKontoGewinnHrDelButton.Name = "abweichendesAbgangsKontoGewinnHrDelButton";
            this.abweichendesAbgangsKontoGewinnHrDelButton.Size = new System.Drawing.Size(30, 23);
            this.abweichendesAbgangsKontoGewinnHrDelButton.TabIndex = 42;
            this.abweichendesAbgangsKontoGewinnHrDelButton.TabStop = false;
            this.abweichendesAbgangsKontoGewinnHrDelButton.UseVisualStyleBackColor = true;
            // 
            // abweichendesAbgangsKontoGewinnHrButton
            // 
            this.abweichendesAbgangsKontoGewinnHrButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.abweichendesAbgangsKontoGewinnHrButton.AutoSize = true;
            this.abweichendesAbgangsKontoGewinnHrButton.Location = new System.Drawing.Point(801, 4);
            this.abweichendesAbgangsKontoGewinnHrButton.Name = "abweichendesAbgangsKontoGewinnHrButton";
            this.abweichendesAbgangsKontoGewinnHrButton.Size = new System.Drawing.Size(30, 23);
            this.abweichendesAbgangsKontoGewinnHrButton.TabIndex = 41;
            this.abweichendesAbgangsKontoGewinnHrButton.Text = "...";
            this.abweichendesAbgangsKontoGewinnHrButton.UseVisualStyleBackColor = true;
            // 
            // abweichendesAbgangskontoGewinnHrTextBox
            // 
            this.abweichendesAbgangskontoGewinnHrTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.abweichendesAbgangskontoGewinnHrTextBox.Location = new System.Drawing.Point(200, 6);
            this.abweichendesAbgangskontoGewinnHrTextBox.Name = "abweichendesAbgangskontoGewinnHrTextBox";
            this.abweichendesAbgangskontoGewinnHrTextBox.ReadOnly = true;
            this.abweichendesAbgangskontoGewinnHrTextBox.Size = new System.Drawing.Size(595, 20);
            this.abweichendesAbgangskontoGewinnHrTextBox.TabIndex = 0;
            // 
            // abweichendesAbgangskontoGewinnHrLabel
            // 
            this.abweichendesAbgangskontoGewinnHrLabel.AutoSize = true;
            this.abweichendesAbgangskontoGewinnHrLabel.Location = new System.Drawing.Point(3, 9);
            this.abweichendesAbgangskontoGewinnHrLabel.Name = "abweichendesAbgangskontoGewinnHrLabel";
            this.abweichendesAbgangskontoGewinnHrLabel.Size = new System.Drawing.Size(188, 13);
            this.abweichendesAbgangskontoGewinnHrLabel.TabIndex = 15;
            this.abweichendesAbgangskontoGewinnHrLabel.Text = "Abweichendes Abgangskonto Gewinn";
            // 
            // histAhkVorbesitzerHrPanel
            // 
            this.histAhkVorbesitzerHrPanel.Controls.Add(this.allgHBAhkHistVorbesitzerTextBox);
            this.histAhkVorbesitzerHrPanel.Controls.Add(this.allgHBAhkHistVorbesitzerLabel);
            this.histAhkVorbesitzerHrPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.histAhkVorbesitzerHrPanel.Location = new System.Drawing.Point(3, 543);
            this.histAhkVorbesitzerHrPanel.Name = "histAhkVorbesitzerHrPanel";
            this.histAhkVorbesitzerHrPanel.Size = new System.Drawing.Size(870, 30);
            this.histAhkVorbesitzerHrPanel.TabIndex = 6;
            this.histAhkVorbesitzerHrPanel.Visible = false;
            // 
            // allgHBAhkHistVorbesitzerTextBox
            // 
            this.allgHBAhkHistVorbesitzerTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.allgHBAhkHistVorbesitzerTextBox.Location = new System.Drawing.Point(200, 3);
            this.allgHBAhkHistVorbesitzerTextBox.Name = "allgHBAhkHistVorbesitzerTextBox";
            this.allgHBAhkHistVorbesitzerTextBox.Size = new System.Drawing.Size(665, 20);
            this.allgHBAhkHistVorbesitzerTextBox.TabIndex = 0;
            // 
            // allgHBAhkHistVorbesitzerLabel
            // 
            this.allgHBAhkHistVorbesitzerLabel.AutoSize = true;
            this.allgHBAhkHistVorbesitzerLabel.Location = new System.Drawing.Point(3, 6);
            this.allgHBAhkHistVorbesitzerLabel.Name = "allgHBAhkHistVorbesitzerLabel";
            this.allgHBAhkHistVorbesitzerLabel.Size = new System.Drawing.Size(131, 13);
            this.allgHBAhkHistVorbesitzerLabel.TabIndex = 48;
            this.allgHBAhkHistVorbesitzerLabel.Text = "AHK hist. des Vorbesitzers";
            // 
            // bermerkungPanel
            // 
            this.bermerkungPanel.Controls.Add(this.allgHBBemerkungLabel);
            this.bermerkungPanel.Controls.Add(this.allgHBBemerkungTextBox);
            this.bermerkungPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.bermerkungPanel.Location = new System.Drawing.Point(3, 472);
            this.bermerkungPanel.Name = "bermerkungPanel";
            this.bermerkungPanel.Size = new System.Drawing.Size(870, 71);
            this.bermerkungPanel.TabIndex = 5;
            // 
            // allgHBBemerkungLabel
            // 
            this.allgHBBemerkungLabel.AutoSize = true;
            this.allgHBBemerkungLabel.Location = new System.Drawing.Point(3, 6);
            this.allgHBBemerkungLabel.Name = "allgHBBemerkungLabel";
            this.allgHBBemerkungLabel.Size = new System.Drawing.Size(61, 13);
            this.allgHBBemerkungLabel.TabIndex = 45;
            this.allgHBBemerkungLabel.Text = "Bemerkung";
            // 
            // allgHBBemerkungTextBox
            // 
            this.allgHBBemerkungTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.allgHBBemerkungTextBox.Location = new System.Drawing.Point(200, 3);
            this.allgHBBemerkungTextBox.MaxLength = 255;
            this.allgHBBemerkungTextBox.Multiline = true;
            this.allgHBBemerkungTextBox.Name = "allgHBBemerkungTextBox";
            this.allgHBBemerkungTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.allgHBBemerkungTextBox.Size = new System.Drawing.Size(665, 60);
            this.allgHBBemerkungTextBox.TabIndex = 0;
            // 
            // manuellerRestbuchwertPanel
            // 
            this.manuellerRestbuchwertPanel.Controls.Add(this.allgHbManuellerRestbuchwertLabel);
            this.manuellerRestbuchwertPanel.Controls.Add(this.allgHbManuelleRestbuchwertTextBox);
            this.manuellerRestbuchwertPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.manuellerRestbuchwertPanel.Location = new System.Drawing.Point(3, 445);
            this.manuellerRestbuchwertPanel.Name = "manuellerRestbuchwertPanel";
            this.manuellerRestbuchwertPanel.Size = new System.Drawing.Size(870, 27);
            this.manuellerRestbuchwertPanel.TabIndex = 4;
            this.manuellerRestbuchwertPanel.Visible = false;
            // 
            // allgHbManuellerRestbuchwertLabel
            // 
            this.allgHbManuellerRestbuchwertLabel.AutoSize = true;
            this.allgHbManuellerRestbuchwertLabel.Location = new System.Drawing.Point(3, 6);
            this.allgHbManuellerRestbuchwertLabel.Name = "allgHbManuellerRestbuchwertLabel";
            this.allgHbManuellerRestbuchwertLabel.Size = new System.Drawing.Size(123, 13);
            this.allgHbManuellerRestbuchwertLabel.TabIndex = 47;
            this.allgHbManuellerRestbuchwertLabel.Text = "Erinnerungswert Manuell";
            // 
            // allgHbManuelleRestbuchwertTextBox
            // 
            this.allgHbManuelleRestbuchwertTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.allgHbManuelleRestbuchwertTextBox.Location = new System.Drawing.Point(200, 3);
            this.allgHbManuelleRestbuchwertTextBox.Name = "allgHbManuelleRestbuchwertTextBox";
            this.allgHbManuelleRestbuchwertTextBox.Size = new System.Drawing.Size(664, 20);
            this.allgHbManuelleRestbuchwertTextBox.TabIndex = 0;
            // 
            // bottomPanel1
            // 
            this.bottomPanel1.Controls.Add(this.allgHbAfaMonateButton);
            this.bottomPanel1.Controls.Add(this.allgHBZustandComboBox);
            this.bottomPanel1.Controls.Add(this.allgHBErinnerungswertLabel);
            this.bottomPanel1.Controls.Add(this.allgHBErinnerungswertComboBox);
            this.bottomPanel1.Controls.Add(this.allgHBAfaMonateLabel);
            this.bottomPanel1.Controls.Add(this.allgHBAfaMonateTextBox);
            this.bottomPanel1.Controls.Add(this.allgHBZustandLabel);
            this.bottomPanel1.Controls.Add(this.allgHBAbschreibungsbeginnTextBox);
            this.bottomPanel1.Controls.Add(this.allgHBAbschreibungsbeginnLabel);
            this.bottomPanel1.Controls.Add(this.allgHBErstesJahrLabel);
            this.bottomPanel1.Controls.Add(this.allgHBErstesJahrTextBox);
            this.bottomPanel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.bottomPanel1.Location = new System.Drawing.Point(3, 308);
            this.bottomPanel1.Name = "bottomPanel1";
            this.bottomPanel1.Size = new System.Drawing.Size(870, 137);
            this.bottomPanel1.TabIndex = 3;
            // 
            // allgHbAfaMonateButton
            // 
            this.allgHbAfaMonateButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.allgHbAfaMonateButton.AutoSize = true;
            this.allgHbAfaMonateButton.Location = new System.Drawing.Point(837, 57);
            this.allgHbAfaMonateButton.Name = "allgHbAfaMonateButton";
            this.allgHbAfaMonateButton.Size = new System.Drawing.Size(30, 23);
            this.allgHbAfaMonateButton.TabIndex = 3;
            this.allgHbAfaMonateButton.TabStop = false;
            this.allgHbAfaMonateButton.Text = "...";
            this.allgHbAfaMonateButton.UseVisualStyleBackColor = true;
            // 
            // allgHBZustandComboBox
            // 
            this.allgHBZustandComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.allgHBZustandComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.allgHBZustandComboBox.FormattingEnabled = true;
            this.allgHBZustandComboBox.Location = new System.Drawing.Point(200, 30);
            this.allgHBZustandComboBox.Name = "allgHBZustandComboBox";
            this.allgHBZustandComboBox.Size = new System.Drawing.Size(667, 21);
            this.allgHBZustandComboBox.TabIndex = 1;
            // 
            // allgHBErinnerungswertLabel
            // 
            this.allgHBErinnerungswertLabel.AutoSize = true;
            this.allgHBErinnerungswertLabel.Location = new System.Drawing.Point(3, 116);
            this.allgHBErinnerungswertLabel.Name = "allgHBErinnerungswertLabel";
            this.allgHBErinnerungswertLabel.Size = new System.Drawing.Size(83, 13);
            this.allgHBErinnerungswertLabel.TabIndex = 42;
            this.allgHBErinnerungswertLabel.Text = "Erinnerungswert";
            // 
            // allgHBErinnerungswertComboBox
            // 
            this.allgHBErinnerungswertComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.allgHBErinnerungswertComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.allgHBErinnerungswertComboBox.FormattingEnabled = true;
            this.allgHBErinnerungswertComboBox.Location = new System.Drawing.Point(200, 113);
            this.allgHBErinnerungswertComboBox.Name = "allgHBErinnerungswertComboBox";
            this.allgHBErinnerungswertComboBox.Size = new System.Drawing.Size(664, 21);
            this.allgHBErinnerungswertComboBox.TabIndex = 4;
            // 
            // allgHBAfaMonateLabel
            // 
            this.allgHBAfaMonateLabel.AutoSize = true;
            this.allgHBAfaMonateLabel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.allgHBAfaMonateLabel.Location = new System.Drawing.Point(3, 62);
            this.allgHBAfaMonateLabel.Name = "allgHBAfaMonateLabel";
            this.allgHBAfaMonateLabel.Size = new System.Drawing.Size(73, 13);
            this.allgHBAfaMonateLabel.TabIndex = 41;
            this.allgHBAfaMonateLabel.Text = "AfA Monate";
            // 
            // allgHBAfaMonateTextBox
            // 
            this.allgHBAfaMonateTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.allgHBAfaMonateTextBox.Location = new System.Drawing.Point(200, 59);
            this.allgHBAfaMonateTextBox.Name = "allgHBAfaMonateTextBox";
            this.allgHBAfaMonateTextBox.Size = new System.Drawing.Size(631, 20);
            this.allgHBAfaMonateTextBox.TabIndex = 2;
            this.allgHBAfaMonateTextBox.TextChanged += new System.EventHandler(this.allgHBAfaMonateTextBox_TextChanged);
            this.allgHBAfaMonateTextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.allgHBAfaMonateTextBox_KeyDown);
            // 
            // allgHBZustandLabel
            // 
            this.allgHBZustandLabel.AutoSize = true;
            this.allgHBZustandLabel.Location = new System.Drawing.Point(3, 33);
            this.allgHBZustandLabel.Name = "allgHBZustandLabel";
            this.allgHBZustandLabel.Size = new System.Drawing.Size(46, 13);
            this.allgHBZustandLabel.TabIndex = 40;
            this.allgHBZustandLabel.Text = "Zustand";
            // 
            // allgHBAbschreibungsbeginnTextBox
            // 
            this.allgHBAbschreibungsbeginnTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.allgHBAbschreibungsbeginnTextBox.Location = new System.Drawing.Point(200, 86);
            this.allgHBAbschreibungsbeginnTextBox.MaxLength = 255;
            this.allgHBAbschreibungsbeginnTextBox.Name = "allgHBAbschreibungsbeginnTextBox";
            this.allgHBAbschreibungsbeginnTextBox.Size = new System.Drawing.Size(667, 20);
            this.allgHBAbschreibungsbeginnTextBox.TabIndex = 3;
            // 
            // allgHBAbschreibungsbeginnLabel
            // 
            this.allgHBAbschreibungsbeginnLabel.AutoSize = true;
            this.allgHBAbschreibungsbeginnLabel.Location = new System.Drawing.Point(3, 89);
            this.allgHBAbschreibungsbeginnLabel.Name = "allgHBAbschreibungsbeginnLabel";
            this.allgHBAbschreibungsbeginnLabel.Size = new System.Drawing.Size(109, 13);
            this.allgHBAbschreibungsbeginnLabel.TabIndex = 27;
            this.allgHBAbschreibungsbeginnLabel.Text = "Abschreibungsbeginn";
            // 
            // allgHBErstesJahrLabel
            // 
            this.allgHBErstesJahrLabel.AutoSize = true;
            this.allgHBErstesJahrLabel.Location = new System.Drawing.Point(3, 9);
            this.allgHBErstesJahrLabel.Name = "allgHBErstesJahrLabel";
            this.allgHBErstesJahrLabel.Size = new System.Drawing.Size(59, 13);
            this.allgHBErstesJahrLabel.TabIndex = 18;
            this.allgHBErstesJahrLabel.Text = "Erstes Jahr";
            // 
            // allgHBErstesJahrTextBox
            // 
            this.allgHBErstesJahrTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.allgHBErstesJahrTextBox.Location = new System.Drawing.Point(200, 6);
            this.allgHBErstesJahrTextBox.Name = "allgHBErstesJahrTextBox";
            this.allgHBErstesJahrTextBox.ReadOnly = true;
            this.allgHBErstesJahrTextBox.Size = new System.Drawing.Size(667, 20);
            this.allgHBErstesJahrTextBox.TabIndex = 0;
            this.allgHBErstesJahrTextBox.TabStop = false;
            // 
            // gesamtleistungPanel
            // 
            this.gesamtleistungPanel.Controls.Add(this.allgHbGesamtleistungTextBox);
            this.gesamtleistungPanel.Controls.Add(this.allgHbGesamtleistungLabel);
            this.gesamtleistungPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.gesamtleistungPanel.Location = new System.Drawing.Point(3, 280);
            this.gesamtleistungPanel.Name = "gesamtleistungPanel";
            this.gesamtleistungPanel.Size = new System.Drawing.Size(870, 28);
            this.gesamtleistungPanel.TabIndex = 2;
            this.gesamtleistungPanel.Visible = false;
            // 
            // allgHbGesamtleistungTextBox
            // 
            this.allgHbGesamtleistungTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.allgHbGesamtleistungTextBox.Location = new System.Drawing.Point(200, 3);
            this.allgHbGesamtleistungTextBox.MaxLength = 255;
            this.allgHbGesamtleistungTextBox.Name = "allgHbGesamtleistungTextBox";
            this.allgHbGesamtleistungTextBox.Size = new System.Drawing.Size(664, 20);
            this.allgHbGesamtleistungTextBox.TabIndex = 0;
            // 
            // allgHbGesamtleistungLabel
            // 
            this.allgHbGesamtleistungLabel.AutoSize = true;
            this.allgHbGesamtleistungLabel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.allgHbGesamtleistungLabel.Location = new System.Drawing.Point(3, 6);
            this.allgHbGesamtleistungLabel.Name = "allgHbGesamtleistungLabel";
            this.allgHbGesamtleistungLabel.Size = new System.Drawing.Size(96, 13);
            this.allgHbGesamtleistungLabel.TabIndex = 43;
            this.allgHbGesamtleistungLabel.Text = "Gesamtleistung";
            // 
            // hrJvzWertePanel
            // 
            this.hrJvzWertePanel.Controls.Add(this.hrJvzBuchungstextTextBox);
            this.hrJvzWertePanel.Controls.Add(this.hrJvzBuchungstextLabel);
            this.hrJvzWertePanel.Controls.Add(this.hrJvzBetragTextBox);
            this.hrJvzWertePanel.Controls.Add(this.hrJvzBetragLabel);
            this.hrJvzWertePanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.hrJvzWertePanel.Location = new System.Drawing.Point(3, 221);
            this.hrJvzWertePanel.Name = "hrJvzWertePanel";
            this.hrJvzWertePanel.Size = new System.Drawing.Size(870, 59);
            this.hrJvzWertePanel.TabIndex = 1;
            this.hrJvzWertePanel.Visible = false;
            // 
            // hrJvzBuchungstextTextBox
            // 
            this.hrJvzBuchungstextTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.hrJvzBuchungstextTextBox.Location = new System.Drawing.Point(200, 32);
            this.hrJvzBuchungstextTextBox.MaxLength = 255;
            this.hrJvzBuchungstextTextBox.Name = "hrJvzBuchungstextTextBox";
            this.hrJvzBuchungstextTextBox.Size = new System.Drawing.Size(667, 20);
            this.hrJvzBuchungstextTextBox.TabIndex = 1;
            // 
            // hrJvzBuchungstextLabel
            // 
            this.hrJvzBuchungstextLabel.AutoSize = true;
            this.hrJvzBuchungstextLabel.Location = new System.Drawing.Point(3, 35);
            this.hrJvzBuchungstextLabel.Name = "hrJvzBuchungstextLabel";
            this.hrJvzBuchungstextLabel.Size = new System.Drawing.Size(72, 13);
            this.hrJvzBuchungstextLabel.TabIndex = 57;
            this.hrJvzBuchungstextLabel.Text = "Buchungstext";
            // 
            // hrJvzBetragTextBox
            // 
            this.hrJvzBetragTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.hrJvzBetragTextBox.Location = new System.Drawing.Point(200, 6);
            this.hrJvzBetragTextBox.Name = "hrJvzBetragTextBox";
            this.hrJvzBetragTextBox.Size = new System.Drawing.Size(667, 20);
            this.hrJvzBetragTextBox.TabIndex = 0;
            // 
            // hrJvzBetragLabel
            // 
            this.hrJvzBetragLabel.AutoSize = true;
            this.hrJvzBetragLabel.Location = new System.Drawing.Point(3, 9);
            this.hrJvzBetragLabel.Name = "hrJvzBetragLabel";
            this.hrJvzBetragLabel.Size = new System.Drawing.Size(38, 13);
            this.hrJvzBetragLabel.TabIndex = 46;
            this.hrJvzBetragLabel.Text = "Betrag";
            // 
            // topPanel
            // 
            this.topPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(204)))));
            this.topPanel.Controls.Add(this.allgHbStandortTextBox);
            this.topPanel.Controls.Add(this.allgHbStandortLabel);
            this.topPanel.Controls.Add(this.allgHBSuchnameTextBox);
            this.topPanel.Controls.Add(this.allgHbSuchnameLabel);
            this.topPanel.Controls.Add(this.allgHBNummerTextBox);
            this.topPanel.Controls.Add(this.allgHBNummerLabel);
            this.topPanel.Controls.Add(this.allgHBAfaArtLabel);
            this.topPanel.Controls.Add(this.afaArtHgbEntfernenButton);
            this.topPanel.Controls.Add(this.allgHBBezeichnungTextBox);
            this.topPanel.Controls.Add(this.allgHBBezeichnungLabel);
            this.topPanel.Controls.Add(this.allgHBAnschaffungsdatumTextBox);
            this.topPanel.Controls.Add(this.allgHBAfaArtButton);
            this.topPanel.Controls.Add(this.allgHBAfaArtTextBox);
            this.topPanel.Controls.Add(this.allgHBAnschaffungsdatumLabel);
            this.topPanel.Controls.Add(this.allgHBSeriennummerTextBox);
            this.topPanel.Controls.Add(this.allgHBSeriennummerLabel);
            this.topPanel.Controls.Add(this.allgHBBeweglichkeitLabel);
            this.topPanel.Controls.Add(this.allgHBBeweglichkeitComboBox);
            this.topPanel.Controls.Add(this.allgHbAhkLabel);
            this.topPanel.Controls.Add(this.allgHbAhkTextBox);
            this.topPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.topPanel.Location = new System.Drawing.Point(3, 3);
            this.topPanel.Name = "topPanel";
            this.topPanel.Size = new System.Drawing.Size(870, 218);
            this.topPanel.TabIndex = 0;
            // 
            // allgHbStandortTextBox
            // 
            this.allgHbStandortTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.allgHbStandortTextBox.Location = new System.Drawing.Point(200, 138);
            this.allgHbStandortTextBox.MaxLength = 255;
            this.allgHbStandortTextBox.Name = "allgHbStandortTextBox";
            this.allgHbStandortTextBox.Size = new System.Drawing.Size(667, 20);
            this.allgHbStandortTextBox.TabIndex = 5;
            // 
            // allgHbStandortLabel
            // 
            this.allgHbStandortLabel.AutoSize = true;
            this.allgHbStandortLabel.Location = new System.Drawing.Point(3, 141);
            this.allgHbStandortLabel.Name = "allgHbStandortLabel";
            this.allgHbStandortLabel.Size = new System.Drawing.Size(47, 13);
            this.allgHbStandortLabel.TabIndex = 41;
            this.allgHbStandortLabel.Text = "Standort";
            // 
            // allgHBSuchnameTextBox
            // 
            this.allgHBSuchnameTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.allgHBSuchnameTextBox.Location = new System.Drawing.Point(200, 34);
            this.allgHBSuchnameTextBox.MaxLength = 255;
            this.allgHBSuchnameTextBox.Name = "allgHBSuchnameTextBox";
            this.allgHBSuchnameTextBox.Size = new System.Drawing.Size(667, 20);
            this.allgHBSuchnameTextBox.TabIndex = 1;
            // 
            // allgHbSuchnameLabel
            // 
            this.allgHbSuchnameLabel.AutoSize = true;
            this.allgHbSuchnameLabel.Location = new System.Drawing.Point(3, 37);
            this.allgHbSuchnameLabel.Name = "allgHbSuchnameLabel";
            this.allgHbSuchnameLabel.Size = new System.Drawing.Size(58, 13);
            this.allgHbSuchnameLabel.TabIndex = 39;
            this.allgHbSuchnameLabel.Text = "Suchname";
            // 
            // allgHBNummerTextBox
            // 
            this.allgHBNummerTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.allgHBNummerTextBox.Location = new System.Drawing.Point(200, 8);
            this.allgHBNummerTextBox.MaxLength = 18;
            this.allgHBNummerTextBox.Name = "allgHBNummerTextBox";
            this.allgHBNummerTextBox.Size = new System.Drawing.Size(667, 20);
            this.allgHBNummerTextBox.TabIndex = 0;
            // 
            // allgHBNummerLabel
            // 
            this.allgHBNummerLabel.AutoSize = true;
            this.allgHBNummerLabel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.allgHBNummerLabel.Location = new System.Drawing.Point(3, 11);
            this.allgHBNummerLabel.Name = "allgHBNummerLabel";
            this.allgHBNummerLabel.Size = new System.Drawing.Size(55, 13);
            this.allgHBNummerLabel.TabIndex = 0;
            this.allgHBNummerLabel.Text = "Nummer";
            // 
            // allgHBAfaArtLabel
            // 
            this.allgHBAfaArtLabel.AutoSize = true;
            this.allgHBAfaArtLabel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.allgHBAfaArtLabel.Location = new System.Drawing.Point(3, 194);
            this.allgHBAfaArtLabel.Name = "allgHBAfaArtLabel";
            this.allgHBAfaArtLabel.Size = new System.Drawing.Size(50, 13);
            this.allgHBAfaArtLabel.TabIndex = 34;
            this.allgHBAfaArtLabel.Text = "AfA-Art";
            // 
            // afaArtHgbEntfernenButton
            // 
            this.afaArtHgbEntfernenButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.afaArtHgbEntfernenButton.AutoSize = true;
            this.afaArtHgbEntfernenButton.Image = global::Vallalia.Rechnungswesen.Properties.Resources.doc_delete;
            this.afaArtHgbEntfernenButton.Location = new System.Drawing.Point(834, 189);
            this.afaArtHgbEntfernenButton.Name = "afaArtHgbEntfernenButton";
            this.afaArtHgbEntfernenButton.Size = new System.Drawing.Size(30, 23);
            this.afaArtHgbEntfernenButton.TabIndex = 9;
            this.afaArtHgbEntfernenButton.TabStop = false;
            this.afaArtHgbEntfernenButton.UseVisualStyleBackColor = true;
            this.afaArtHgbEntfernenButton.Click += new System.EventHandler(this.afaArtHgbEntfernenButton_Click);
            // 
            // allgHBBezeichnungTextBox
            // 
            this.allgHBBezeichnungTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.allgHBBezeichnungTextBox.Location = new System.Drawing.Point(200, 60);
            this.allgHBBezeichnungTextBox.MaxLength = 255;
            this.allgHBBezeichnungTextBox.Name = "allgHBBezeichnungTextBox";
            this.allgHBBezeichnungTextBox.Size = new System.Drawing.Size(667, 20);
            this.allgHBBezeichnungTextBox.TabIndex = 2;
            // 
            // allgHBBezeichnungLabel
            // 
            this.allgHBBezeichnungLabel.AutoSize = true;
            this.allgHBBezeichnungLabel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.allgHBBezeichnungLabel.Location = new System.Drawing.Point(3, 63);
            this.allgHBBezeichnungLabel.Name = "allgHBBezeichnungLabel";
            this.allgHBBezeichnungLabel.Size = new System.Drawing.Size(78, 13);
            this.allgHBBezeichnungLabel.TabIndex = 1;
            this.allgHBBezeichnungLabel.Text = "Bezeichnung";
            // 
            // allgHBAnschaffungsdatumTextBox
            // 
            this.allgHBAnschaffungsdatumTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.allgHBAnschaffungsdatumTextBox.Location = new System.Drawing.Point(200, 86);
            this.allgHBAnschaffungsdatumTextBox.MaxLength = 255;
            this.allgHBAnschaffungsdatumTextBox.Name = "allgHBAnschaffungsdatumTextBox";
            this.allgHBAnschaffungsdatumTextBox.Size = new System.Drawing.Size(667, 20);
            this.allgHBAnschaffungsdatumTextBox.TabIndex = 3;
            // 
            // allgHBAfaArtButton
            // 
            this.allgHBAfaArtButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.allgHBAfaArtButton.AutoSize = true;
            this.allgHBAfaArtButton.Location = new System.Drawing.Point(801, 189);
            this.allgHBAfaArtButton.Name = "allgHBAfaArtButton";
            this.allgHBAfaArtButton.Size = new System.Drawing.Size(30, 23);
            this.allgHBAfaArtButton.TabIndex = 8;
            this.allgHBAfaArtButton.Text = "...";
            this.allgHBAfaArtButton.UseVisualStyleBackColor = true;
            this.allgHBAfaArtButton.Click += new System.EventHandler(this.allgHBAfaArtButton_Click);
            // 
            // allgHBAfaArtTextBox
            // 
            this.allgHBAfaArtTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.allgHBAfaArtTextBox.Location = new System.Drawing.Point(200, 191);
            this.allgHBAfaArtTextBox.Name = "allgHBAfaArtTextBox";
            this.allgHBAfaArtTextBox.ReadOnly = true;
            this.allgHBAfaArtTextBox.Size = new System.Drawing.Size(595, 20);
            this.allgHBAfaArtTextBox.TabIndex = 7;
            this.allgHBAfaArtTextBox.TabStop = false;
            // 
            // allgHBAnschaffungsdatumLabel
            // 
            this.allgHBAnschaffungsdatumLabel.AutoSize = true;
            this.allgHBAnschaffungsdatumLabel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.allgHBAnschaffungsdatumLabel.Location = new System.Drawing.Point(3, 89);
            this.allgHBAnschaffungsdatumLabel.Name = "allgHBAnschaffungsdatumLabel";
            this.allgHBAnschaffungsdatumLabel.Size = new System.Drawing.Size(120, 13);
            this.allgHBAnschaffungsdatumLabel.TabIndex = 2;
            this.allgHBAnschaffungsdatumLabel.Text = "Anschaffungsdatum";
            // 
            // allgHBSeriennummerTextBox
            // 
            this.allgHBSeriennummerTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.allgHBSeriennummerTextBox.Location = new System.Drawing.Point(200, 112);
            this.allgHBSeriennummerTextBox.MaxLength = 255;
            this.allgHBSeriennummerTextBox.Name = "allgHBSeriennummerTextBox";
            this.allgHBSeriennummerTextBox.Size = new System.Drawing.Size(667, 20);
            this.allgHBSeriennummerTextBox.TabIndex = 4;
            // 
            // allgHBSeriennummerLabel
            // 
            this.allgHBSeriennummerLabel.AutoSize = true;
            this.allgHBSeriennummerLabel.Location = new System.Drawing.Point(3, 115);
            this.allgHBSeriennummerLabel.Name = "allgHBSeriennummerLabel";
            this.allgHBSeriennummerLabel.Size = new System.Drawing.Size(74, 13);
            this.allgHBSeriennummerLabel.TabIndex = 6;
            this.allgHBSeriennummerLabel.Text = "Seriennummer";
            // 
            // allgHBBeweglichkeitLabel
            // 
            this.allgHBBeweglichkeitLabel.AutoSize = true;
            this.allgHBBeweglichkeitLabel.Location = new System.Drawing.Point(3, 167);
            this.allgHBBeweglichkeitLabel.Name = "allgHBBeweglichkeitLabel";
            this.allgHBBeweglichkeitLabel.Size = new System.Drawing.Size(73, 13);
            this.allgHBBeweglichkeitLabel.TabIndex = 29;
            this.allgHBBeweglichkeitLabel.Text = "Beweglichkeit";
            // 
            // allgHBBeweglichkeitComboBox
            // 
            this.allgHBBeweglichkeitComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.allgHBBeweglichkeitComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.allgHBBeweglichkeitComboBox.FormattingEnabled = true;
            this.allgHBBeweglichkeitComboBox.Location = new System.Drawing.Point(200, 164);
            this.allgHBBeweglichkeitComboBox.Name = "allgHBBeweglichkeitComboBox";
            this.allgHBBeweglichkeitComboBox.Size = new System.Drawing.Size(664, 21);
            this.allgHBBeweglichkeitComboBox.TabIndex = 6;
            // 
            // allgHbAhkLabel
            // 
            this.allgHbAhkLabel.AutoSize = true;
            this.allgHbAhkLabel.Location = new System.Drawing.Point(3, 115);
            this.allgHbAhkLabel.Name = "allgHbAhkLabel";
            this.allgHbAhkLabel.Size = new System.Drawing.Size(29, 13);
            this.allgHbAhkLabel.TabIndex = 37;
            this.allgHbAhkLabel.Text = "AHK";
            this.allgHbAhkLabel.Visible = false;
            // 
            // allgHbAhkTextBox
            // 
            this.allgHbAhkTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.allgHbAhkTextBox.Location = new System.Drawing.Point(200, 112);
            this.allgHbAhkTextBox.MaxLength = 255;
            this.allgHbAhkTextBox.Name = "allgHbAhkTextBox";
            this.allgHbAhkTextBox.Size = new System.Drawing.Size(667, 20);
            this.allgHbAhkTextBox.TabIndex = 3;
            this.allgHbAhkTextBox.Visible = false;
            // 
            // sbTabPage
            // 
            this.sbTabPage.AutoScroll = true;
            this.sbTabPage.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(239)))), ((int)(((byte)(248)))));
            this.sbTabPage.Controls.Add(this.firmenuebergabeInfoSrPanel);
            this.sbTabPage.Controls.Add(this.uebernahmeHerkunftPanel);
            this.sbTabPage.Controls.Add(this.srStammSolmerexKzPanel);
            this.sbTabPage.Controls.Add(this.abweichendesAbgangsKontoVerlustSrPanel);
            this.sbTabPage.Controls.Add(this.abweichendesAbgangsKontoGewinnSrPanel);
            this.sbTabPage.Controls.Add(this.histAhkVorbesitzerSrPanel);
            this.sbTabPage.Controls.Add(this.allgBemerkungPanel);
            this.sbTabPage.Controls.Add(this.allgManuellerRestbuchwertPanel);
            this.sbTabPage.Controls.Add(this.srStammBottomPanel1);
            this.sbTabPage.Controls.Add(this.srStammLeistungPanel);
            this.sbTabPage.Controls.Add(this.srJvzWertePanel);
            this.sbTabPage.Controls.Add(this.einkommensteuerPanel);
            this.sbTabPage.Controls.Add(this.srStammTopPanel);
            this.sbTabPage.Location = new System.Drawing.Point(4, 22);
            this.sbTabPage.Name = "sbTabPage";
            this.sbTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.sbTabPage.Size = new System.Drawing.Size(893, 627);
            this.sbTabPage.TabIndex = 1;
            this.sbTabPage.Text = "WG steuerrechtlich";
            // 
            // firmenuebergabeInfoSrPanel
            // 
            this.firmenuebergabeInfoSrPanel.Controls.Add(this.firmenuebergabeMandantSrTextBox);
            this.firmenuebergabeInfoSrPanel.Controls.Add(this.firmenuebergabeMandantSrLabel);
            this.firmenuebergabeInfoSrPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.firmenuebergabeInfoSrPanel.Location = new System.Drawing.Point(3, 845);
            this.firmenuebergabeInfoSrPanel.Name = "firmenuebergabeInfoSrPanel";
            this.firmenuebergabeInfoSrPanel.Size = new System.Drawing.Size(870, 32);
            this.firmenuebergabeInfoSrPanel.TabIndex = 62;
            this.firmenuebergabeInfoSrPanel.Visible = false;
            // 
            // firmenuebergabeMandantSrTextBox
            // 
            this.firmenuebergabeMandantSrTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.firmenuebergabeMandantSrTextBox.Location = new System.Drawing.Point(200, 6);
            this.firmenuebergabeMandantSrTextBox.Name = "firmenuebergabeMandantSrTextBox";
            this.firmenuebergabeMandantSrTextBox.ReadOnly = true;
            this.firmenuebergabeMandantSrTextBox.Size = new System.Drawing.Size(667, 20);
            this.firmenuebergabeMandantSrTextBox.TabIndex = 16;
            // 
            // firmenuebergabeMandantSrLabel
            // 
            this.firmenuebergabeMandantSrLabel.AutoSize = true;
            this.firmenuebergabeMandantSrLabel.Location = new System.Drawing.Point(3, 9);
            this.firmenuebergabeMandantSrLabel.Name = "firmenuebergabeMandantSrLabel";
            this.firmenuebergabeMandantSrLabel.Size = new System.Drawing.Size(125, 13);
            this.firmenuebergabeMandantSrLabel.TabIndex = 15;
            this.firmenuebergabeMandantSrLabel.Text = "Übergeben aus Mandant";
            // 
            // uebernahmeHerkunftPanel
            // 
            this.uebernahmeHerkunftPanel.Controls.Add(this.uebernahmeHerkunftSrTextBox);
            this.uebernahmeHerkunftPanel.Controls.Add(this.uebernahmeHerkunftSrLabel);
            this.uebernahmeHerkunftPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.uebernahmeHerkunftPanel.Location = new System.Drawing.Point(3, 813);
            this.uebernahmeHerkunftPanel.Name = "uebernahmeHerkunftPanel";
            this.uebernahmeHerkunftPanel.Size = new System.Drawing.Size(870, 32);
            this.uebernahmeHerkunftPanel.TabIndex = 60;
            this.uebernahmeHerkunftPanel.Visible = false;
            // 
            // uebernahmeHerkunftSrTextBox
            // 
            this.uebernahmeHerkunftSrTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.uebernahmeHerkunftSrTextBox.Location = new System.Drawing.Point(200, 6);
            this.uebernahmeHerkunftSrTextBox.Name = "uebernahmeHerkunftSrTextBox";
            this.uebernahmeHerkunftSrTextBox.ReadOnly = true;
            this.uebernahmeHerkunftSrTextBox.Size = new System.Drawing.Size(667, 20);
            this.uebernahmeHerkunftSrTextBox.TabIndex = 16;
            // 
            // uebernahmeHerkunftSrLabel
            // 
            this.uebernahmeHerkunftSrLabel.AutoSize = true;
            this.uebernahmeHerkunftSrLabel.Location = new System.Drawing.Point(3, 9);
            this.uebernahmeHerkunftSrLabel.Name = "uebernahmeHerkunftSrLabel";
            this.uebernahmeHerkunftSrLabel.Size = new System.Drawing.Size(93, 13);
            this.uebernahmeHerkunftSrLabel.TabIndex = 15;
            this.uebernahmeHerkunftSrLabel.Text = "Ubernommen aus:";
            // 
            // srStammSolmerexKzPanel
            // 
            this.srStammSolmerexKzPanel.Controls.Add(this.srStammKtrDelButton);
            this.srStammSolmerexKzPanel.Controls.Add(this.srStammSolmerexDelButton);
            this.srStammSolmerexKzPanel.Controls.Add(this.allgKostentraegerLabel);
            this.srStammSolmerexKzPanel.Controls.Add(this.allgKostenstelleTextBox);
            this.srStammSolmerexKzPanel.Controls.Add(this.allgKostenstelleButton);
            this.srStammSolmerexKzPanel.Controls.Add(this.allgKostentraegerTextBox);
            this.srStammSolmerexKzPanel.Controls.Add(this.allgKostenstelleLabel);
            this.srStammSolmerexKzPanel.Controls.Add(this.allgKostentraegerButton);
            this.srStammSolmerexKzPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.srStammSolmerexKzPanel.Location = new System.Drawing.Point(3, 754);
            this.srStammSolmerexKzPanel.Name = "srStammSolmerexKzPanel";
            this.srStammSolmerexKzPanel.Size = new System.Drawing.Size(870, 59);
            this.srStammSolmerexKzPanel.TabIndex = 59;
            this.srStammSolmerexKzPanel.Visible = false;
            // 
            // srStammKtrDelButton
            // 
            this.srStammKtrDelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.srStammKtrDelButton.AutoSize = true;
            this.srStammKtrDelButton.Image = ((System.Drawing.Image)(resources.GetObject("srStammKtrDelButton.Image")));
            this.srStammKtrDelButton.Location = new System.Drawing.Point(837, 30);
            this.srStammKtrDelButton.Name = "srStammKtrDelButton";
            this.srStammKtrDelButton.Size = new System.Drawing.Size(30, 23);
            this.srStammKtrDelButton.TabIndex = 42;
            this.srStammKtrDelButton.TabStop = false;
            this.srStammKtrDelButton.UseVisualStyleBackColor = true;
            // 
            // srStammSolmerexDelButton
            // 
            this.srStammSolmerexDelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.srStammSolmerexDelButton.AutoSize = true;
            this.srStammSolmerexDelButton.Image = ((System.Drawing.Image)(resources.GetObject("srStammSolmerexDelButton.Image")));
            this.srStammSolmerexDelButton.Location = new System.Drawing.Point(837, 4);
            this.srStammSolmerexDelButton.Name = "srStammSolmerexDelButton";
            this.srStammSolmerexDelButton.Size = new System.Drawing.Size(30, 23);
            this.srStammSolmerexDelButton.TabIndex = 41;
            this.srStammSolmerexDelButton.TabStop = false;
            this.srStammSolmerexDelButton.UseVisualStyleBackColor = true;
            // 
            // allgKostentraegerLabel
            // 
            this.allgKostentraegerLabel.AutoSize = true;
            this.allgKostentraegerLabel.Location = new System.Drawing.Point(3, 35);
            this.allgKostentraegerLabel.Name = "allgKostentraegerLabel";
            this.allgKostentraegerLabel.Size = new System.Drawing.Size(67, 13);
            this.allgKostentraegerLabel.TabIndex = 14;
            this.allgKostentraegerLabel.Text = "Kostenträger";
            // 
            // allgKostenstelleTextBox
            // 
            this.allgKostenstelleTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.allgKostenstelleTextBox.Location = new System.Drawing.Point(200, 6);
            this.allgKostenstelleTextBox.Name = "allgKostenstelleTextBox";
            this.allgKostenstelleTextBox.ReadOnly = true;
            this.allgKostenstelleTextBox.Size = new System.Drawing.Size(595, 20);
            this.allgKostenstelleTextBox.TabIndex = 7;
            this.allgKostenstelleTextBox.TabStop = false;
            // 
            // allgKostenstelleButton
            // 
            this.allgKostenstelleButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.allgKostenstelleButton.AutoSize = true;
            this.allgKostenstelleButton.Location = new System.Drawing.Point(801, 4);
            this.allgKostenstelleButton.Name = "allgKostenstelleButton";
            this.allgKostenstelleButton.Size = new System.Drawing.Size(30, 23);
            this.allgKostenstelleButton.TabIndex = 0;
            this.allgKostenstelleButton.Text = "...";
            this.allgKostenstelleButton.UseVisualStyleBackColor = true;
            // 
            // allgKostentraegerTextBox
            // 
            this.allgKostentraegerTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.allgKostentraegerTextBox.Location = new System.Drawing.Point(200, 32);
            this.allgKostentraegerTextBox.Name = "allgKostentraegerTextBox";
            this.allgKostentraegerTextBox.ReadOnly = true;
            this.allgKostentraegerTextBox.Size = new System.Drawing.Size(595, 20);
            this.allgKostentraegerTextBox.TabIndex = 8;
            this.allgKostentraegerTextBox.TabStop = false;
            // 
            // allgKostenstelleLabel
            // 
            this.allgKostenstelleLabel.AutoSize = true;
            this.allgKostenstelleLabel.Location = new System.Drawing.Point(3, 9);
            this.allgKostenstelleLabel.Name = "allgKostenstelleLabel";
            this.allgKostenstelleLabel.Size = new System.Drawing.Size(64, 13);
            this.allgKostenstelleLabel.TabIndex = 10;
            this.allgKostenstelleLabel.Text = "Kostenstelle";
            // 
            // allgKostentraegerButton
            // 
            this.allgKostentraegerButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.allgKostentraegerButton.AutoSize = true;
            this.allgKostentraegerButton.Location = new System.Drawing.Point(801, 30);
            this.allgKostentraegerButton.Name = "allgKostentraegerButton";
            this.allgKostentraegerButton.Size = new System.Drawing.Size(30, 23);
            this.allgKostentraegerButton.TabIndex = 1;
            this.allgKostentraegerButton.Text = "...";
            this.allgKostentraegerButton.UseVisualStyleBackColor = true;
            // 
            // abweichendesAbgangsKontoVerlustSrPanel
            // 
            this.abweichendesAbgangsKontoVerlustSrPanel.Controls.Add(this.abweichendesAbgangsKontoVerlustSrButton);
            this.abweichendesAbgangsKontoVerlustSrPanel.Controls.Add(this.abweichendesAbgangsKontoDelVerlustSrButton);
            this.abweichendesAbgangsKontoVerlustSrPanel.Controls.Add(this.abweichendesAbgangsKontoVerlustSrTextBox);
            this.abweichendesAbgangsKontoVerlustSrPanel.Controls.Add(this.abweichendesAbgangsKontoVerlustSrLabel);
            this.abweichendesAbgangsKontoVerlustSrPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.abweichendesAbgangsKontoVerlustSrPanel.Location = new System.Drawing.Point(3, 722);
            this.abweichendesAbgangsKontoVerlustSrPanel.Name = "abweichendesAbgangsKontoVerlustSrPanel";
            this.abweichendesAbgangsKontoVerlustSrPanel.Size = new System.Drawing.Size(870, 32);
            this.abweichendesAbgangsKontoVerlustSrPanel.TabIndex = 64;
            this.abweichendesAbgangsKontoVerlustSrPanel.Visible = false;
            // 
            // abweichendesAbgangsKontoVerlustSrButton
            // 
            this.abweichendesAbgangsKontoVerlustSrButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.abweichendesAbgangsKontoVerlustSrButton.AutoSize = true;
            this.abweichendesAbgangsKontoVerlustSrButton.Location = new System.Drawing.Point(801, 4);
            this.abweichendesAbgangsKontoVerlustSrButton.Name = "abweichendesAbgangsKontoVerlustSrButton";
            this.abweichendesAbgangsKontoVerlustSrButton.Size = new System.Drawing.Size(30, 23);
            this.abweichendesAbgangsKontoVerlustSrButton.TabIndex = 44;
            this.abweichendesAbgangsKontoVerlustSrButton.TabStop = false;
            this.abweichendesAbgangsKontoVerlustSrButton.Text = "...";
            this.abweichendesAbgangsKontoVerlustSrButton.UseVisualStyleBackColor = true;
            // 
            // abweichendesAbgangsKontoDelVerlustSrButton
            // 
            this.abweichendesAbgangsKontoDelVerlustSrButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.abweichendesAbgangsKontoDelVerlustSrButton.AutoSize = true;
            this.abweichendesAbgangsKontoDelVerlustSrButton.Image = ((System.Drawing.Image)(resources.GetObject("abweichendesAbgangsKontoDelVerlustSrButton.Image")));
            this.abweichendesAbgangsKontoDelVerlustSrButton.Location = new System.Drawing.Point(837, 4);
            this.abweichendesAbgangsKontoDelVerlustSrButton.Name = "abweichendesAbgangsKontoDelVerlustSrButton";
            this.abweichendesAbgangsKontoDelVerlustSrButton.Size = new System.Drawing.Size(30, 23);
            this.abweichendesAbgangsKontoDelVerlustSrButton.TabIndex = 45;
            this.abweichendesAbgangsKontoDelVerlustSrButton.TabStop = false;
            this.abweichendesAbgangsKontoDelVerlustSrButton.UseVisualStyleBackColor = true;
            // 
            // abweichendesAbgangsKontoVerlustSrTextBox
            // 
            this.abweichendesAbgangsKontoVerlustSrTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.abweichendesAbgangsKontoVerlustSrTextBox.Location = new System.Drawing.Point(200, 6);
            this.abweichendesAbgangsKontoVerlustSrTextBox.Name = "abweichendesAbgangsKontoVerlustSrTextBox";
            this.abweichendesAbgangsKontoVerlustSrTextBox.ReadOnly = true;
            this.abweichendesAbgangsKontoVerlustSrTextBox.Size = new System.Drawing.Size(595, 20);
            this.abweichendesAbgangsKontoVerlustSrTextBox.TabIndex = 16;
            // 
            // abweichendesAbgangsKontoVerlustSrLabel
            // 
            this.abweichendesAbgangsKontoVerlustSrLabel.AutoSize = true;
            this.abweichendesAbgangsKontoVerlustSrLabel.Location = new System.Drawing.Point(3, 9);
            this.abweichendesAbgangsKontoVerlustSrLabel.Name = "abweichendesAbgangsKontoVerlustSrLabel";
            this.abweichendesAbgangsKontoVerlustSrLabel.Size = new System.Drawing.Size(184, 13);
            this.abweichendesAbgangsKontoVerlustSrLabel.TabIndex = 15;
            this.abweichendesAbgangsKontoVerlustSrLabel.Text = "Abweichendes Abgangskonto Verlust";
            // 
            // abweichendesAbgangsKontoGewinnSrPanel
            // 
            this.abweichendesAbgangsKontoGewinnSrPanel.Controls.Add(this.abweichendesAbgangsKontoGewinnSrButton);
            this.abweichendesAbgangsKontoGewinnSrPanel.Controls.Add(this.abweichendesAbgangsKontoDelGewinnSrButton);
            this.abweichendesAbgangsKontoGewinnSrPanel.Controls.Add(this.abweichendesAbgangsKontoGewinnSrTextBox);
            this.abweichendesAbgangsKontoGewinnSrPanel.Controls.Add(this.abweichendesAbgangsKontoGweinnSrLabel);
            this.abweichendesAbgangsKontoGewinnSrPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.abweichendesAbgangsKontoGewinnSrPanel.Location = new System.Drawing.Point(3, 690);
            this.abweichendesAbgangsKontoGewinnSrPanel.Name = "abweichendesAbgangsKontoGewinnSrPanel";
            this.abweichendesAbgangsKontoGewinnSrPanel.Size = new System.Drawing.Size(870, 32);
            this.abweichendesAbgangsKontoGewinnSrPanel.TabIndex = 63;
            this.abweichendesAbgangsKontoGewinnSrPanel.Visible = false;
            // 
            // abweichendesAbgangsKontoGewinnSrButton
            // 
            this.abweichendesAbgangsKontoGewinnSrButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.abweichendesAbgangsKontoGewinnSrButton.AutoSize = true;
            this.abweichendesAbgangsKontoGewinnSrButton.Location = new System.Drawing.Point(801, 4);
            this.abweichendesAbgangsKontoGewinnSrButton.Name = "abweichendesAbgangsKontoGewinnSrButton";
            this.abweichendesAbgangsKontoGewinnSrButton.Size = new System.Drawing.Size(30, 23);
            this.abweichendesAbgangsKontoGewinnSrButton.TabIndex = 44;
            this.abweichendesAbgangsKontoGewinnSrButton.TabStop = false;
            this.abweichendesAbgangsKontoGewinnSrButton.Text = "...";
            this.abweichendesAbgangsKontoGewinnSrButton.UseVisualStyleBackColor = true;
            // 
            // abweichendesAbgangsKontoDelGewinnSrButton
            // 
            this.abweichendesAbgangsKontoDelGewinnSrButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.abweichendesAbgangsKontoDelGewinnSrButton.AutoSize = true;
            this.abweichendesAbgangsKontoDelGewinnSrButton.Image = ((System.Drawing.Image)(resources.GetObject("abweichendesAbgangsKontoDelGewinnSrButton.Image")));
            this.abweichendesAbgangsKontoDelGewinnSrButton.Location = new System.Drawing.Point(837, 4);
            this.abweichendesAbgangsKontoDelGewinnSrButton.Name = "abweichendesAbgangsKontoDelGewinnSrButton";
            this.abweichendesAbgangsKontoDelGewinnSrButton.Size = new System.Drawing.Size(30, 23);
            this.abweichendesAbgangsKontoDelGewinnSrButton.TabIndex = 45;
            this.abweichendesAbgangsKontoDelGewinnSrButton.TabStop = false;
            this.abweichendesAbgangsKontoDelGewinnSrButton.UseVisualStyleBackColor = true;
            // 
            // abweichendesAbgangsKontoGewinnSrTextBox
            // 
            this.abweichendesAbgangsKontoGewinnSrTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.abweichendesAbgangsKontoGewinnSrTextBox.Location = new System.Drawing.Point(200, 6);
            this.abweichendesAbgangsKontoGewinnSrTextBox.Name = "abweichendesAbgangsKontoGewinnSrTextBox";
            this.abweichendesAbgangsKontoGewinnSrTextBox.ReadOnly = true;
            this.abweichendesAbgangsKontoGewinnSrTextBox.Size = new System.Drawing.Size(595, 20);
            this.abweichendesAbgangsKontoGewinnSrTextBox.TabIndex = 16;
            // 
            // abweichendesAbgangsKontoGweinnSrLabel
            // 
            this.abweichendesAbgangsKontoGweinnSrLabel.AutoSize = true;
            this.abweichendesAbgangsKontoGweinnSrLabel.Location = new System.Drawing.Point(3, 9);
            this.abweichendesAbgangsKontoGweinnSrLabel.Name = "abweichendesAbgangsKontoGweinnSrLabel";
            this.abweichendesAbgangsKontoGweinnSrLabel.Size = new System.Drawing.Size(188, 13);
            this.abweichendesAbgangsKontoGweinnSrLabel.TabIndex = 15;
            this.abweichendesAbgangsKontoGweinnSrLabel.Text = "Abweichendes Abgangskonto Gewinn";
            // 
            // histAhkVorbesitzerSrPanel
            // 
            this.histAhkVorbesitzerSrPanel.Controls.Add(this.allgSBAhkHistVorbesitzerTextBox);
            this.histAhkVorbesitzerSrPanel.Controls.Add(this.allgSBAhkHistVorbesitzerLabel);
            this.histAhkVorbesitzerSrPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.histAhkVorbesitzerSrPanel.Location = new System.Drawing.Point(3, 659);
            this.histAhkVorbesitzerSrPanel.Name = "histAhkVorbesitzerSrPanel";
            this.histAhkVorbesitzerSrPanel.Size = new System.Drawing.Size(870, 31);
            this.histAhkVorbesitzerSrPanel.TabIndex = 61;
            this.histAhkVorbesitzerSrPanel.Visible = false;
            // 
            // allgSBAhkHistVorbesitzerTextBox
            // 
            this.allgSBAhkHistVorbesitzerTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.allgSBAhkHistVorbesitzerTextBox.Location = new System.Drawing.Point(200, 7);
            this.allgSBAhkHistVorbesitzerTextBox.Name = "allgSBAhkHistVorbesitzerTextBox";
            this.allgSBAhkHistVorbesitzerTextBox.Size = new System.Drawing.Size(667, 20);
            this.allgSBAhkHistVorbesitzerTextBox.TabIndex = 51;
            // 
            // allgSBAhkHistVorbesitzerLabel
            // 
            this.allgSBAhkHistVorbesitzerLabel.AutoSize = true;
            this.allgSBAhkHistVorbesitzerLabel.Location = new System.Drawing.Point(3, 10);
            this.allgSBAhkHistVorbesitzerLabel.Name = "allgSBAhkHistVorbesitzerLabel";
            this.allgSBAhkHistVorbesitzerLabel.Size = new System.Drawing.Size(131, 13);
            this.allgSBAhkHistVorbesitzerLabel.TabIndex = 52;
            this.allgSBAhkHistVorbesitzerLabel.Text = "AHK hist. des Vorbesitzers";
            // 
            // allgBemerkungPanel
            // 
            this.allgBemerkungPanel.Controls.Add(this.allgBemerkungLabel);
            this.allgBemerkungPanel.Controls.Add(this.allgBemerkungTextBox);
            this.allgBemerkungPanel.Controls.Add(this.sonderAfaArtTextBox);
            this.allgBemerkungPanel.Controls.Add(this.sonderAfaArtButton);
            this.allgBemerkungPanel.Controls.Add(this.sAfaEntfernenButton);
            this.allgBemerkungPanel.Controls.Add(this.sonderAfaArtLabel);
            this.allgBemerkungPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.allgBemerkungPanel.Location = new System.Drawing.Point(3, 559);
            this.allgBemerkungPanel.Name = "allgBemerkungPanel";
            this.allgBemerkungPanel.Size = new System.Drawing.Size(870, 100);
            this.allgBemerkungPanel.TabIndex = 58;
            // 
            // allgBemerkungLabel
            // 
            this.allgBemerkungLabel.AutoSize = true;
            this.allgBemerkungLabel.Location = new System.Drawing.Point(3, 34);
            this.allgBemerkungLabel.Name = "allgBemerkungLabel";
            this.allgBemerkungLabel.Size = new System.Drawing.Size(61, 13);
            this.allgBemerkungLabel.TabIndex = 26;
            this.allgBemerkungLabel.Text = "Bemerkung";
            // 
            // allgBemerkungTextBox
            // 
            this.allgBemerkungTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.allgBemerkungTextBox.Location = new System.Drawing.Point(200, 31);
            this.allgBemerkungTextBox.MaxLength = 255;
            this.allgBemerkungTextBox.Multiline = true;
            this.allgBemerkungTextBox.Name = "allgBemerkungTextBox";
            this.allgBemerkungTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.allgBemerkungTextBox.Size = new System.Drawing.Size(667, 60);
            this.allgBemerkungTextBox.TabIndex = 2;
            // 
            // sonderAfaArtTextBox
            // 
            this.sonderAfaArtTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.sonderAfaArtTextBox.Location = new System.Drawing.Point(200, 4);
            this.sonderAfaArtTextBox.Name = "sonderAfaArtTextBox";
            this.sonderAfaArtTextBox.ReadOnly = true;
            this.sonderAfaArtTextBox.Size = new System.Drawing.Size(595, 20);
            this.sonderAfaArtTextBox.TabIndex = 1;
            this.sonderAfaArtTextBox.TabStop = false;
            // 
            // sonderAfaArtButton
            // 
            this.sonderAfaArtButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.sonderAfaArtButton.AutoSize = true;
            this.sonderAfaArtButton.Location = new System.Drawing.Point(801, 2);
            this.sonderAfaArtButton.Name = "sonderAfaArtButton";
            this.sonderAfaArtButton.Size = new System.Drawing.Size(30, 23);
            this.sonderAfaArtButton.TabIndex = 39;
            this.sonderAfaArtButton.TabStop = false;
            this.sonderAfaArtButton.Text = "...";
            this.sonderAfaArtButton.UseVisualStyleBackColor = true;
            // 
            // sAfaEntfernenButton
            // 
            this.sAfaEntfernenButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.sAfaEntfernenButton.AutoSize = true;
            this.sAfaEntfernenButton.Image = ((System.Drawing.Image)(resources.GetObject("sAfaEntfernenButton.Image")));
            this.sAfaEntfernenButton.Location = new System.Drawing.Point(837, 2);
            this.sAfaEntfernenButton.Name = "sAfaEntfernenButton";
            this.sAfaEntfernenButton.Size = new System.Drawing.Size(30, 23);
            this.sAfaEntfernenButton.TabIndex = 43;
            this.sAfaEntfernenButton.TabStop = false;
            this.sAfaEntfernenButton.UseVisualStyleBackColor = true;
            // 
            // sonderAfaArtLabel
            // 
            this.sonderAfaArtLabel.AutoSize = true;
            this.sonderAfaArtLabel.Location = new System.Drawing.Point(3, 7);
            this.sonderAfaArtLabel.Name = "sonderAfaArtLabel";
            this.sonderAfaArtLabel.Size = new System.Drawing.Size(50, 13);
            this.sonderAfaArtLabel.TabIndex = 40;
            this.sonderAfaArtLabel.Text = "S-AfA-Art";
            // 
            // allgManuellerRestbuchwertPanel
            // 
            this.allgManuellerRestbuchwertPanel.Controls.Add(this.allgManuellerRestbuchwertLabel);
            this.allgManuellerRestbuchwertPanel.Controls.Add(this.allgManuellerRestbuchwertTextBox);
            this.allgManuellerRestbuchwertPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.allgManuellerRestbuchwertPanel.Location = new System.Drawing.Point(3, 532);
            this.allgManuellerRestbuchwertPanel.Name = "allgManuellerRestbuchwertPanel";
            this.allgManuellerRestbuchwertPanel.Size = new System.Drawing.Size(870, 27);
            this.allgManuellerRestbuchwertPanel.TabIndex = 57;
            this.allgManuellerRestbuchwertPanel.Visible = false;
            // 
            // allgManuellerRestbuchwertLabel
            // 
            this.allgManuellerRestbuchwertLabel.AutoSize = true;
            this.allgManuellerRestbuchwertLabel.Location = new System.Drawing.Point(3, 6);
            this.allgManuellerRestbuchwertLabel.Name = "allgManuellerRestbuchwertLabel";
            this.allgManuellerRestbuchwertLabel.Size = new System.Drawing.Size(123, 13);
            this.allgManuellerRestbuchwertLabel.TabIndex = 47;
            this.allgManuellerRestbuchwertLabel.Text = "Erinnerungswert Manuell";
            // 
            // allgManuellerRestbuchwertTextBox
            // 
            this.allgManuellerRestbuchwertTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.allgManuellerRestbuchwertTextBox.Location = new System.Drawing.Point(200, 3);
            this.allgManuellerRestbuchwertTextBox.Name = "allgManuellerRestbuchwertTextBox";
            this.allgManuellerRestbuchwertTextBox.Size = new System.Drawing.Size(667, 20);
            this.allgManuellerRestbuchwertTextBox.TabIndex = 46;
            // 
            // srStammBottomPanel1
            // 
            this.srStammBottomPanel1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(239)))), ((int)(((byte)(248)))));
            this.srStammBottomPanel1.Controls.Add(this.allgAfaMontaeButton);
            this.srStammBottomPanel1.Controls.Add(this.allgZustandComboBox);
            this.srStammBottomPanel1.Controls.Add(this.allgBeginnAbschreibung);
            this.srStammBottomPanel1.Controls.Add(this.txtBeginnAbschreibung);
            this.srStammBottomPanel1.Controls.Add(this.erstesJahrTextBox);
            this.srStammBottomPanel1.Controls.Add(this.allgErstesJahrlabel);
            this.srStammBottomPanel1.Controls.Add(this.allgZustandLabel);
            this.srStammBottomPanel1.Controls.Add(this.allgAfaMonateTextBox);
            this.srStammBottomPanel1.Controls.Add(this.allgErinnerungsWertLabel);
            this.srStammBottomPanel1.Controls.Add(this.allgAfaMonateLabel);
            this.srStammBottomPanel1.Controls.Add(this.allgErinnerungsWertComboBox);
            this.srStammBottomPanel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.srStammBottomPanel1.Location = new System.Drawing.Point(3, 396);
            this.srStammBottomPanel1.Name = "srStammBottomPanel1";
            this.srStammBottomPanel1.Size = new System.Drawing.Size(870, 136);
            this.srStammBottomPanel1.TabIndex = 56;
            // 
            // allgAfaMontaeButton
            // 
            this.allgAfaMontaeButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.allgAfaMontaeButton.AutoSize = true;
            this.allgAfaMontaeButton.Location = new System.Drawing.Point(837, 56);
            this.allgAfaMontaeButton.Name = "allgAfaMontaeButton";
            this.allgAfaMontaeButton.Size = new System.Drawing.Size(30, 23);
            this.allgAfaMontaeButton.TabIndex = 1;
            this.allgAfaMontaeButton.TabStop = false;
            this.allgAfaMontaeButton.Text = "...";
            this.allgAfaMontaeButton.UseVisualStyleBackColor = true;
            // 
            // allgZustandComboBox
            // 
            this.allgZustandComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.allgZustandComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.allgZustandComboBox.FormattingEnabled = true;
            this.allgZustandComboBox.Location = new System.Drawing.Point(200, 31);
            this.allgZustandComboBox.Name = "allgZustandComboBox";
            this.allgZustandComboBox.Size = new System.Drawing.Size(667, 21);
            this.allgZustandComboBox.TabIndex = 1;
            // 
            // allgBeginnAbschreibung
            // 
            this.allgBeginnAbschreibung.AutoSize = true;
            this.allgBeginnAbschreibung.Location = new System.Drawing.Point(3, 88);
            this.allgBeginnAbschreibung.Name = "allgBeginnAbschreibung";
            this.allgBeginnAbschreibung.Size = new System.Drawing.Size(109, 13);
            this.allgBeginnAbschreibung.TabIndex = 4;
            this.allgBeginnAbschreibung.Text = "Abschreibungsbeginn";
            // 
            // txtBeginnAbschreibung
            // 
            this.txtBeginnAbschreibung.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtBeginnAbschreibung.Location = new System.Drawing.Point(200, 85);
            this.txtBeginnAbschreibung.MaxLength = 255;
            this.txtBeginnAbschreibung.Name = "txtBeginnAbschreibung";
            this.txtBeginnAbschreibung.Size = new System.Drawing.Size(667, 20);
            this.txtBeginnAbschreibung.TabIndex = 3;
            // 
            // erstesJahrTextBox
            // 
            this.erstesJahrTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.erstesJahrTextBox.Location = new System.Drawing.Point(200, 4);
            this.erstesJahrTextBox.Name = "erstesJahrTextBox";
            this.erstesJahrTextBox.ReadOnly = true;
            this.erstesJahrTextBox.Size = new System.Drawing.Size(667, 20);
            this.erstesJahrTextBox.TabIndex = 0;
            this.erstesJahrTextBox.TabStop = false;
            // 
            // allgErstesJahrlabel
            // 
            this.allgErstesJahrlabel.AutoSize = true;
            this.allgErstesJahrlabel.Location = new System.Drawing.Point(3, 7);
            this.allgErstesJahrlabel.Name = "allgErstesJahrlabel";
            this.allgErstesJahrlabel.Size = new System.Drawing.Size(59, 13);
            this.allgErstesJahrlabel.TabIndex = 18;
            this.allgErstesJahrlabel.Text = "Erstes Jahr";
            // 
            // allgZustandLabel
            // 
            this.allgZustandLabel.AutoSize = true;
            this.allgZustandLabel.Location = new System.Drawing.Point(3, 34);
            this.allgZustandLabel.Name = "allgZustandLabel";
            this.allgZustandLabel.Size = new System.Drawing.Size(46, 13);
            this.allgZustandLabel.TabIndex = 21;
            this.allgZustandLabel.Text = "Zustand";
            // 
            // allgAfaMonateTextBox
            // 
            this.allgAfaMonateTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.allgAfaMonateTextBox.Location = new System.Drawing.Point(200, 58);
            this.allgAfaMonateTextBox.Name = "allgAfaMonateTextBox";
            this.allgAfaMonateTextBox.Size = new System.Drawing.Size(631, 20);
            this.allgAfaMonateTextBox.TabIndex = 2;
            this.allgAfaMonateTextBox.TextChanged += new System.EventHandler(this.allgAfaMonateTextBox_TextChanged);
            this.allgAfaMonateTextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.allgHBAfaMonateTextBox_KeyDown);
            // 
            // allgErinnerungsWertLabel
            // 
            this.allgErinnerungsWertLabel.AutoSize = true;
            this.allgErinnerungsWertLabel.Location = new System.Drawing.Point(3, 115);
            this.allgErinnerungsWertLabel.Name = "allgErinnerungsWertLabel";
            this.allgErinnerungsWertLabel.Size = new System.Drawing.Size(83, 13);
            this.allgErinnerungsWertLabel.TabIndex = 25;
            this.allgErinnerungsWertLabel.Text = "Erinnerungswert";
            // 
            // allgAfaMonateLabel
            // 
            this.allgAfaMonateLabel.AutoSize = true;
            this.allgAfaMonateLabel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.allgAfaMonateLabel.Location = new System.Drawing.Point(3, 61);
            this.allgAfaMonateLabel.Name = "allgAfaMonateLabel";
            this.allgAfaMonateLabel.Size = new System.Drawing.Size(73, 13);
            this.allgAfaMonateLabel.TabIndex = 23;
            this.allgAfaMonateLabel.Text = "AfA Monate";
            // 
            // allgErinnerungsWertComboBox
            // 
            this.allgErinnerungsWertComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.allgErinnerungsWertComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.allgErinnerungsWertComboBox.FormattingEnabled = true;
            this.allgErinnerungsWertComboBox.Location = new System.Drawing.Point(200, 111);
            this.allgErinnerungsWertComboBox.Name = "allgErinnerungsWertComboBox";
            this.allgErinnerungsWertComboBox.Size = new System.Drawing.Size(667, 21);
            this.allgErinnerungsWertComboBox.TabIndex = 4;
            // 
            // srStammLeistungPanel
            // 
            this.srStammLeistungPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(239)))), ((int)(((byte)(248)))));
            this.srStammLeistungPanel.Controls.Add(this.allgSbGesamtleistungTextBox);
            this.srStammLeistungPanel.Controls.Add(this.allgSbGesamtleistungLabel);
            this.srStammLeistungPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.srStammLeistungPanel.Location = new System.Drawing.Point(3, 368);
            this.srStammLeistungPanel.Name = "srStammLeistungPanel";
            this.srStammLeistungPanel.Size = new System.Drawing.Size(870, 28);
            this.srStammLeistungPanel.TabIndex = 55;
            this.srStammLeistungPanel.Visible = false;
            // 
            // allgSbGesamtleistungTextBox
            // 
            this.allgSbGesamtleistungTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.allgSbGesamtleistungTextBox.Location = new System.Drawing.Point(200, 3);
            this.allgSbGesamtleistungTextBox.MaxLength = 255;
            this.allgSbGesamtleistungTextBox.Name = "allgSbGesamtleistungTextBox";
            this.allgSbGesamtleistungTextBox.Size = new System.Drawing.Size(667, 20);
            this.allgSbGesamtleistungTextBox.TabIndex = 0;
            // 
            // allgSbGesamtleistungLabel
            // 
            this.allgSbGesamtleistungLabel.AutoSize = true;
            this.allgSbGesamtleistungLabel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.allgSbGesamtleistungLabel.Location = new System.Drawing.Point(3, 6);
            this.allgSbGesamtleistungLabel.Name = "allgSbGesamtleistungLabel";
            this.allgSbGesamtleistungLabel.Size = new System.Drawing.Size(96, 13);
            this.allgSbGesamtleistungLabel.TabIndex = 45;
            this.allgSbGesamtleistungLabel.Text = "Gesamtleistung";
            // 
            // srJvzWertePanel
            // 
            this.srJvzWertePanel.Controls.Add(this.srJvzBuchungstextTextBox);
            this.srJvzWertePanel.Controls.Add(this.srJvzBuchungstestLabel);
            this.srJvzWertePanel.Controls.Add(this.srJvzBetragTextBox);
            this.srJvzWertePanel.Controls.Add(this.srJvzBetragLabel);
            this.srJvzWertePanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.srJvzWertePanel.Location = new System.Drawing.Point(3, 309);
            this.srJvzWertePanel.Name = "srJvzWertePanel";
            this.srJvzWertePanel.Size = new System.Drawing.Size(870, 59);
            this.srJvzWertePanel.TabIndex = 54;
            this.srJvzWertePanel.Visible = false;
            // 
            // srJvzBuchungstextTextBox
            // 
            this.srJvzBuchungstextTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.srJvzBuchungstextTextBox.Location = new System.Drawing.Point(200, 32);
            this.srJvzBuchungstextTextBox.MaxLength = 255;
            this.srJvzBuchungstextTextBox.Name = "srJvzBuchungstextTextBox";
            this.srJvzBuchungstextTextBox.Size = new System.Drawing.Size(667, 20);
            this.srJvzBuchungstextTextBox.TabIndex = 2;
            // 
            // srJvzBuchungstestLabel
            // 
            this.srJvzBuchungstestLabel.AutoSize = true;
            this.srJvzBuchungstestLabel.Location = new System.Drawing.Point(3, 35);
            this.srJvzBuchungstestLabel.Name = "srJvzBuchungstestLabel";
            this.srJvzBuchungstestLabel.Size = new System.Drawing.Size(72, 13);
            this.srJvzBuchungstestLabel.TabIndex = 57;
            this.srJvzBuchungstestLabel.Text = "Buchungstext";
            // 
            // srJvzBetragTextBox
            // 
            this.srJvzBetragTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.srJvzBetragTextBox.Location = new System.Drawing.Point(200, 6);
            this.srJvzBetragTextBox.Name = "srJvzBetragTextBox";
            this.srJvzBetragTextBox.Size = new System.Drawing.Size(667, 20);
            this.srJvzBetragTextBox.TabIndex = 0;
            // 
            // srJvzBetragLabel
            // 
            this.srJvzBetragLabel.AutoSize = true;
            this.srJvzBetragLabel.Location = new System.Drawing.Point(3, 9);
            this.srJvzBetragLabel.Name = "srJvzBetragLabel";
            this.srJvzBetragLabel.Size = new System.Drawing.Size(38, 13);
            this.srJvzBetragLabel.TabIndex = 46;
            this.srJvzBetragLabel.Text = "Betrag";
            // 
            // einkommensteuerPanel
            // 
            this.einkommensteuerPanel.Controls.Add(this.buchungstextTextBox);
            this.einkommensteuerPanel.Controls.Add(this.buchungstextLabel);
            this.einkommensteuerPanel.Controls.Add(this.txtBeruflicherAnteilEstTextBox);
            this.einkommensteuerPanel.Controls.Add(this.anteilLabel);
            this.einkommensteuerPanel.Controls.Add(this.txtAhkBetragTextBox);
            this.einkommensteuerPanel.Controls.Add(this.betragLabel);
            this.einkommensteuerPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.einkommensteuerPanel.Location = new System.Drawing.Point(3, 221);
            this.einkommensteuerPanel.Name = "einkommensteuerPanel";
            this.einkommensteuerPanel.Size = new System.Drawing.Size(870, 88);
            this.einkommensteuerPanel.TabIndex = 53;
            this.einkommensteuerPanel.Visible = false;
            // 
            // buchungstextTextBox
            // 
            this.buchungstextTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.buchungstextTextBox.Location = new System.Drawing.Point(200, 58);
            this.buchungstextTextBox.MaxLength = 255;
            this.buchungstextTextBox.Name = "buchungstextTextBox";
            this.buchungstextTextBox.Size = new System.Drawing.Size(667, 20);
            this.buchungstextTextBox.TabIndex = 2;
            // 
            // buchungstextLabel
            // 
            this.buchungstextLabel.AutoSize = true;
            this.buchungstextLabel.Location = new System.Drawing.Point(3, 61);
            this.buchungstextLabel.Name = "buchungstextLabel";
            this.buchungstextLabel.Size = new System.Drawing.Size(72, 13);
            this.buchungstextLabel.TabIndex = 57;
            this.buchungstextLabel.Text = "Buchungstext";
            // 
            // txtBeruflicherAnteilEstTextBox
            // 
            this.txtBeruflicherAnteilEstTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtBeruflicherAnteilEstTextBox.Location = new System.Drawing.Point(200, 32);
            this.txtBeruflicherAnteilEstTextBox.Name = "txtBeruflicherAnteilEstTextBox";
            this.txtBeruflicherAnteilEstTextBox.Size = new System.Drawing.Size(667, 20);
            this.txtBeruflicherAnteilEstTextBox.TabIndex = 1;
            // 
            // anteilLabel
            // 
            this.anteilLabel.AutoSize = true;
            this.anteilLabel.Location = new System.Drawing.Point(3, 35);
            this.anteilLabel.Name = "anteilLabel";
            this.anteilLabel.Size = new System.Drawing.Size(149, 13);
            this.anteilLabel.TabIndex = 52;
            this.anteilLabel.Text = "Anteil der beruflichen Nutzung";
            // 
            // txtAhkBetragTextBox
            // 
            this.txtAhkBetragTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtAhkBetragTextBox.Location = new System.Drawing.Point(200, 6);
            this.txtAhkBetragTextBox.Name = "txtAhkBetragTextBox";
            this.txtAhkBetragTextBox.Size = new System.Drawing.Size(667, 20);
            this.txtAhkBetragTextBox.TabIndex = 0;
            // 
            // betragLabel
            // 
            this.betragLabel.AutoSize = true;
            this.betragLabel.Location = new System.Drawing.Point(3, 9);
            this.betragLabel.Name = "betragLabel";
            this.betragLabel.Size = new System.Drawing.Size(38, 13);
            this.betragLabel.TabIndex = 46;
            this.betragLabel.Text = "Betrag";
            // 
            // srStammTopPanel
            // 
            this.srStammTopPanel.Controls.Add(this.txtStandortTextBox);
            this.srStammTopPanel.Controls.Add(this.allgStandortLabel);
            this.srStammTopPanel.Controls.Add(this.txtSuchname);
            this.srStammTopPanel.Controls.Add(this.allgSuchname);
            this.srStammTopPanel.Controls.Add(this.afaArtButton);
            this.srStammTopPanel.Controls.Add(this.txtSeriennummer);
            this.srStammTopPanel.Controls.Add(this.allgNummer);
            this.srStammTopPanel.Controls.Add(this.allgBezeichnung);
            this.srStammTopPanel.Controls.Add(this.txtNummer);
            this.srStammTopPanel.Controls.Add(this.afaArtSbEntfernenButton);
            this.srStammTopPanel.Controls.Add(this.txtBezeichnung);
            this.srStammTopPanel.Controls.Add(this.allgAnschaffungsdatum);
            this.srStammTopPanel.Controls.Add(this.txtAnschaffungsdatum);
            this.srStammTopPanel.Controls.Add(this.allgSeriennummer);
            this.srStammTopPanel.Controls.Add(this.allgSbAhkTextBox);
            this.srStammTopPanel.Controls.Add(this.allgBeweglichkeitComboBox);
            this.srStammTopPanel.Controls.Add(this.allgSbAhkLabel);
            this.srStammTopPanel.Controls.Add(this.allgBeweglichkeitLabel);
            this.srStammTopPanel.Controls.Add(this.allgAfaArtTextBox);
            this.srStammTopPanel.Controls.Add(this.allgAfaArtLabel);
            this.srStammTopPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.srStammTopPanel.Location = new System.Drawing.Point(3, 3);
            this.srStammTopPanel.Name = "srStammTopPanel";
            this.srStammTopPanel.Size = new System.Drawing.Size(870, 218);
            this.srStammTopPanel.TabIndex = 0;
            // 
            // txtStandortTextBox
            // 
            this.txtStandortTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtStandortTextBox.Location = new System.Drawing.Point(200, 138);
            this.txtStandortTextBox.MaxLength = 255;
            this.txtStandortTextBox.Name = "txtStandortTextBox";
            this.txtStandortTextBox.Size = new System.Drawing.Size(667, 20);
            this.txtStandortTextBox.TabIndex = 5;
            // 
            // allgStandortLabel
            // 
            this.allgStandortLabel.AutoSize = true;
            this.allgStandortLabel.Location = new System.Drawing.Point(3, 141);
            this.allgStandortLabel.Name = "allgStandortLabel";
            this.allgStandortLabel.Size = new System.Drawing.Size(47, 13);
            this.allgStandortLabel.TabIndex = 46;
            this.allgStandortLabel.Text = "Standort";
            // 
            // txtSuchname
            // 
            this.txtSuchname.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtSuchname.Location = new System.Drawing.Point(200, 34);
            this.txtSuchname.MaxLength = 255;
            this.txtSuchname.Name = "txtSuchname";
            this.txtSuchname.Size = new System.Drawing.Size(667, 20);
            this.txtSuchname.TabIndex = 1;
            // 
            // allgSuchname
            // 
            this.allgSuchname.AutoSize = true;
            this.allgSuchname.Location = new System.Drawing.Point(3, 37);
            this.allgSuchname.Name = "allgSuchname";
            this.allgSuchname.Size = new System.Drawing.Size(58, 13);
            this.allgSuchname.TabIndex = 44;
            this.allgSuchname.Text = "Suchname";
            // 
            // afaArtButton
            // 
            this.afaArtButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.afaArtButton.AutoSize = true;
            this.afaArtButton.Location = new System.Drawing.Point(801, 189);
            this.afaArtButton.Name = "afaArtButton";
            this.afaArtButton.Size = new System.Drawing.Size(30, 23);
            this.afaArtButton.TabIndex = 8;
            this.afaArtButton.Text = "...";
            this.afaArtButton.UseVisualStyleBackColor = true;
            this.afaArtButton.Click += new System.EventHandler(this.afaArtButton_Click);
            // 
            // txtSeriennummer
            // 
            this.txtSeriennummer.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtSeriennummer.Location = new System.Drawing.Point(200, 112);
            this.txtSeriennummer.MaxLength = 255;
            this.txtSeriennummer.Name = "txtSeriennummer";
            this.txtSeriennummer.Size = new System.Drawing.Size(667, 20);
            this.txtSeriennummer.TabIndex = 4;
            // 
            // allgNummer
            // 
            this.allgNummer.AutoSize = true;
            this.allgNummer.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.allgNummer.Location = new System.Drawing.Point(3, 11);
            this.allgNummer.Name = "allgNummer";
            this.allgNummer.Size = new System.Drawing.Size(55, 13);
            this.allgNummer.TabIndex = 0;
            this.allgNummer.Text = "Nummer";
            // 
            // allgBezeichnung
            // 
            this.allgBezeichnung.AutoSize = true;
            this.allgBezeichnung.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.allgBezeichnung.Location = new System.Drawing.Point(3, 63);
            this.allgBezeichnung.Name = "allgBezeichnung";
            this.allgBezeichnung.Size = new System.Drawing.Size(78, 13);
            this.allgBezeichnung.TabIndex = 1;
            this.allgBezeichnung.Text = "Bezeichnung";
            // 
            // txtNummer
            // 
            this.txtNummer.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtNummer.Location = new System.Drawing.Point(200, 8);
            this.txtNummer.MaxLength = 18;
            this.txtNummer.Name = "txtNummer";
            this.txtNummer.Size = new System.Drawing.Size(667, 20);
            this.txtNummer.TabIndex = 0;
            // 
            // afaArtSbEntfernenButton
            // 
            this.afaArtSbEntfernenButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.afaArtSbEntfernenButton.AutoSize = true;
            this.afaArtSbEntfernenButton.Image = ((System.Drawing.Image)(resources.GetObject("afaArtSbEntfernenButton.Image")));
            this.afaArtSbEntfernenButton.Location = new System.Drawing.Point(837, 189);
            this.afaArtSbEntfernenButton.Name = "afaArtSbEntfernenButton";
            this.afaArtSbEntfernenButton.Size = new System.Drawing.Size(30, 23);
            this.afaArtSbEntfernenButton.TabIndex = 42;
            this.afaArtSbEntfernenButton.TabStop = false;
            this.afaArtSbEntfernenButton.UseVisualStyleBackColor = true;
            this.afaArtSbEntfernenButton.Click += new System.EventHandler(this.afaArtSbEntfernenButton_Click);
            // 
            // txtBezeichnung
            // 
            this.txtBezeichnung.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtBezeichnung.Location = new System.Drawing.Point(200, 60);
            this.txtBezeichnung.MaxLength = 255;
            this.txtBezeichnung.Name = "txtBezeichnung";
            this.txtBezeichnung.Size = new System.Drawing.Size(667, 20);
            this.txtBezeichnung.TabIndex = 2;
            // 
            // allgAnschaffungsdatum
            // 
            this.allgAnschaffungsdatum.AutoSize = true;
            this.allgAnschaffungsdatum.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.allgAnschaffungsdatum.Location = new System.Drawing.Point(3, 89);
            this.allgAnschaffungsdatum.Name = "allgAnschaffungsdatum";
            this.allgAnschaffungsdatum.Size = new System.Drawing.Size(120, 13);
            this.allgAnschaffungsdatum.TabIndex = 2;
            this.allgAnschaffungsdatum.Text = "Anschaffungsdatum";
            // 
            // txtAnschaffungsdatum
            // 
            this.txtAnschaffungsdatum.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtAnschaffungsdatum.Location = new System.Drawing.Point(200, 86);
            this.txtAnschaffungsdatum.MaxLength = 255;
            this.txtAnschaffungsdatum.Name = "txtAnschaffungsdatum";
            this.txtAnschaffungsdatum.Size = new System.Drawing.Size(667, 20);
            this.txtAnschaffungsdatum.TabIndex = 3;
            // 
            // allgSeriennummer
            // 
            this.allgSeriennummer.AutoSize = true;
            this.allgSeriennummer.Location = new System.Drawing.Point(3, 115);
            this.allgSeriennummer.Name = "allgSeriennummer";
            this.allgSeriennummer.Size = new System.Drawing.Size(74, 13);
            this.allgSeriennummer.TabIndex = 6;
            this.allgSeriennummer.Text = "Seriennummer";
            // 
            // allgSbAhkTextBox
            // 
            this.allgSbAhkTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.allgSbAhkTextBox.Location = new System.Drawing.Point(200, 114);
            this.allgSbAhkTextBox.MaxLength = 255;
            this.allgSbAhkTextBox.Name = "allgSbAhkTextBox";
            this.allgSbAhkTextBox.Size = new System.Drawing.Size(667, 20);
            this.allgSbAhkTextBox.TabIndex = 3;
            this.allgSbAhkTextBox.Visible = false;
            // 
            // allgBeweglichkeitComboBox
            // 
            this.allgBeweglichkeitComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.allgBeweglichkeitComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.allgBeweglichkeitComboBox.FormattingEnabled = true;
            this.allgBeweglichkeitComboBox.Location = new System.Drawing.Point(200, 164);
            this.allgBeweglichkeitComboBox.Name = "allgBeweglichkeitComboBox";
            this.allgBeweglichkeitComboBox.Size = new System.Drawing.Size(667, 21);
            this.allgBeweglichkeitComboBox.TabIndex = 6;
            // 
            // allgSbAhkLabel
            // 
            this.allgSbAhkLabel.AutoSize = true;
            this.allgSbAhkLabel.Location = new System.Drawing.Point(3, 117);
            this.allgSbAhkLabel.Name = "allgSbAhkLabel";
            this.allgSbAhkLabel.Size = new System.Drawing.Size(29, 13);
            this.allgSbAhkLabel.TabIndex = 35;
            this.allgSbAhkLabel.Text = "AHK";
            this.allgSbAhkLabel.Visible = false;
            // 
            // allgBeweglichkeitLabel
            // 
            this.allgBeweglichkeitLabel.AutoSize = true;
            this.allgBeweglichkeitLabel.Location = new System.Drawing.Point(3, 167);
            this.allgBeweglichkeitLabel.Name = "allgBeweglichkeitLabel";
            this.allgBeweglichkeitLabel.Size = new System.Drawing.Size(73, 13);
            this.allgBeweglichkeitLabel.TabIndex = 29;
            this.allgBeweglichkeitLabel.Text = "Beweglichkeit";
            // 
            // allgAfaArtTextBox
            // 
            this.allgAfaArtTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.allgAfaArtTextBox.Location = new System.Drawing.Point(200, 191);
            this.allgAfaArtTextBox.Name = "allgAfaArtTextBox";
            this.allgAfaArtTextBox.ReadOnly = true;
            this.allgAfaArtTextBox.Size = new System.Drawing.Size(595, 20);
            this.allgAfaArtTextBox.TabIndex = 7;
            this.allgAfaArtTextBox.TabStop = false;
            // 
            // allgAfaArtLabel
            // 
            this.allgAfaArtLabel.AutoSize = true;
            this.allgAfaArtLabel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.allgAfaArtLabel.Location = new System.Drawing.Point(3, 194);
            this.allgAfaArtLabel.Name = "allgAfaArtLabel";
            this.allgAfaArtLabel.Size = new System.Drawing.Size(50, 13);
            this.allgAfaArtLabel.TabIndex = 34;
            this.allgAfaArtLabel.Text = "AfA-Art";
            // 
            // wgBindingSource
            // 
            this.wgBindingSource.DataSource = typeof(Wirtschaftsgut);
            // 
            // anschaffungBuchungBindingSource
            // 
            this.anschaffungBuchungBindingSource.DataSource = typeof(AfaBuchung);
            // 
            // anschaffungBuchungSBBindingSource
            // 
            this.anschaffungBuchungSBBindingSource.DataSource = typeof(AfaBuchungEStG);
            // 
            // abbrechenButton
            // 
            this.abbrechenButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.abbrechenButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.abbrechenButton.Location = new System.Drawing.Point(814, 660);
            this.abbrechenButton.Name = "abbrechenButton";
            this.abbrechenButton.Size = new System.Drawing.Size(75, 23);
            this.abbrechenButton.TabIndex = 0;
            this.abbrechenButton.Text = "Abbrechen";
            this.abbrechenButton.UseVisualStyleBackColor = true;
            // 
            // okButton
            // 
            this.okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.okButton.Location = new System.Drawing.Point(733, 660);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 1;
            this.okButton.Text = "Ok";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            this.errorProvider.RightToLeft = true;
            // 
            // AfaWebWirtschaftsgutDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.abbrechenButton;
            this.ClientSize = new System.Drawing.Size(901, 691);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.abbrechenButton);
            this.Controls.Add(this.wgStammdatenPanel);
            this.Name = "AfaWebWirtschaftsgutDialog";
            this.Text = "AfaAddWirtschaftsgutDialog";
            this.wgStammdatenPanel.ResumeLayout(false);
            this.wgTabControl.ResumeLayout(false);
            this.hbTabPage.ResumeLayout(false);
            this.firmenuebergabeInfoHrPanel.ResumeLayout(false);
            this.firmenuebergabeInfoHrPanel.PerformLayout();
            this.uebernahmeHerkunftHrPanel.ResumeLayout(false);
            this.uebernahmeHerkunftHrPanel.PerformLayout();
            this.solmerexKtrPanel.ResumeLayout(false);
            this.solmerexKtrPanel.PerformLayout();
            this.abweichendesAbgangskontoVerlustHrPanel.ResumeLayout(false);
            this.abweichendesAbgangskontoVerlustHrPanel.PerformLayout();
            this.abweichendesAbgangskontoGewinnHrPanel.ResumeLayout(false);
            this.abweichendesAbgangskontoGewinnHrPanel.PerformLayout();
            this.histAhkVorbesitzerHrPanel.ResumeLayout(false);
            this.histAhkVorbesitzerHrPanel.PerformLayout();
            this.bermerkungPanel.ResumeLayout(false);
            this.bermerkungPanel.PerformLayout();
            this.manuellerRestbuchwertPanel.ResumeLayout(false);
            this.manuellerRestbuchwertPanel.PerformLayout();
            this.bottomPanel1.ResumeLayout(false);
            this.bottomPanel1.PerformLayout();
            this.gesamtleistungPanel.ResumeLayout(false);
            this.gesamtleistungPanel.PerformLayout();
            this.hrJvzWertePanel.ResumeLayout(false);
            this.hrJvzWertePanel.PerformLayout();
            this.topPanel.ResumeLayout(false);
            this.topPanel.PerformLayout();
            this.sbTabPage.ResumeLayout(false);
            this.firmenuebergabeInfoSrPanel.ResumeLayout(false);
            this.firmenuebergabeInfoSrPanel.PerformLayout();
            this.uebernahmeHerkunftPanel.ResumeLayout(false);
            this.uebernahmeHerkunftPanel.PerformLayout();
            this.srStammSolmerexKzPanel.ResumeLayout(false);
            this.srStammSolmerexKzPanel.PerformLayout();
            this.abweichendesAbgangsKontoVerlustSrPanel.ResumeLayout(false);
            this.abweichendesAbgangsKontoVerlustSrPanel.PerformLayout();
            this.abweichendesAbgangsKontoGewinnSrPanel.ResumeLayout(false);
            this.abweichendesAbgangsKontoGewinnSrPanel.PerformLayout();
            this.histAhkVorbesitzerSrPanel.ResumeLayout(false);
            this.histAhkVorbesitzerSrPanel.PerformLayout();
            this.allgBemerkungPanel.ResumeLayout(false);
            this.allgBemerkungPanel.PerformLayout();
            this.allgManuellerRestbuchwertPanel.ResumeLayout(false);
            this.allgManuellerRestbuchwertPanel.PerformLayout();
            this.srStammBottomPanel1.ResumeLayout(false);
            this.srStammBottomPanel1.PerformLayout();
            this.srStammLeistungPanel.ResumeLayout(false);
            this.srStammLeistungPanel.PerformLayout();
            this.srJvzWertePanel.ResumeLayout(false);
            this.srJvzWertePanel.PerformLayout();
            this.einkommensteuerPanel.ResumeLayout(false);
            this.einkommensteuerPanel.PerformLayout();
            this.srStammTopPanel.ResumeLayout(false);
            this.srStammTopPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.wgBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.anschaffungBuchungBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.anschaffungBuchungSBBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        #endregion
    }
}
