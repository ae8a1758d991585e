/*
 * A settings dialog that mirrors the booking-mask options held in management.MaskeSettings as
 * checkboxes and writes user changes back to that store. OnShown calls Init, which loads every box
 * and sets which boxes are visible; every checkbox then reports to one CheckedChanged handler that
 * writes the matching setting. The form also listens to the store's PropertyChanged and reloads
 * through Init, so changes made elsewhere show up here. Two flags stop loops: isInitializing mutes
 * the checkbox handler while code sets Checked, and setByControl makes Init skip while the handler
 * is writing. Keyboard shortcuts toggle three settings directly in the store.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Vallalia.Common;

namespace Vallalia.Rechnungswesen.Maske
{
    public class BuchungMaskeSettingsForm : PositionedForm
    {
        /// <summary>
        /// Source of all settings and of the visibility flags; null is rejected in the constructor
        /// and the field is set to null in Dispose, so no member may use it after disposal.
        /// </summary>
        private IBuchungBaseManagement management;
        /// <summary>
        /// Chooses which variant of the per-type settings (the Get/Set pairs taking FibuSettings)
        /// is read and written; Init replaces it unless Init returns early.
        /// </summary>
        private BuchungBilanzTypen buchungstyp;

        /// <summary>
        /// True while this form sets Checked itself, so settingsChks_CheckedChanged returns early
        /// and does not write those programmatic values back to the store.
        /// </summary>
        private bool isInitializing;
        /// <summary>
        /// True while settingsChks_CheckedChanged is writing to the store; if that write raises
        /// PropertyChanged, Init sees this flag and skips the reload in the middle of the handler.
        /// </summary>
        private bool setByControl;

        /// <summary>
        /// The bool passed to every Get/Set pair; only Finanzbuchhaltung yields true, and every
        /// other booking type shares the false variant.
        /// </summary>
        private bool FibuSettings
        {
            get { return buchungstyp == BuchungBilanzTypen.Finanzbuchhaltung; }
        }
    
        #region Konstruktor
        
        /// <summary>
        /// InitializeComponent runs first so the checkboxes exist; the null check throws before
        /// anything subscribes to the store.
        /// </summary>
        public BuchungMaskeSettingsForm(IBuchungBaseManagement management, BuchungBilanzTypen buchungstyp)
        {
            InitializeComponent();

            if (management == null)
            {
                throw new ArgumentNullException("management");
            }

            Font = SystemFonts.MessageBoxFont;

            this.management = management;
            // The subscription lasts until Dispose removes it; until then the store keeps a
            // reference to this form through the handler.
            this.management.MaskeSettings.PropertyChanged += management_MaskeSettings_PropertyChanged;
            this.buchungstyp = buchungstyp;
        }

        #endregion

        #region eventhandling
        
        /// <summary>
        /// Values are loaded when the form is first shown, not in the constructor, so the boxes
        /// show the store as it is at display time.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);

            Init(buchungstyp);
        }
        
        /// <summary>
        /// KeyPreview is set in InitializeComponent, so the form sees these keys before the focused
        /// control. Each toggle reads the current stored value and writes its negation; the boxes
        /// are not touched here and only follow through PropertyChanged and Init.
        /// </summary>
        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);

            // A key already handled by a control or a base handler is left alone and toggles
            // nothing.
            if (e.Handled)
                return;

            if (e.KeyCode == Keys.Escape)
            {
                Close();
                return;
            }

            // The !e.Shift test keeps Ctrl+B apart from Ctrl+Shift+B, which goes to the second
            // counter; Ctrl+T below matches with or without Shift.
            if (e.Control && !e.Shift && e.KeyCode == Keys.B)
            {
                if (management.MaskeSettings != null)
                {
                    management.MaskeSettings.SetIncreaseBeleg1(FibuSettings, !management.MaskeSettings.GetIncreaseBeleg1(FibuSettings));
                }

                return;
            }

            if (e.Control && e.Shift && e.KeyCode == Keys.B)
            {
                if (management.MaskeSettings != null)
                {
                    management.MaskeSettings.SetIncreaseBeleg2(FibuSettings, !management.MaskeSettings.GetIncreaseBeleg2(FibuSettings));
                }

                return;
            }

            if (e.Control && e.KeyCode == Keys.T)
            {
                if (management.MaskeSettings != null)
                {
                    management.MaskeSettings.SetRemoveText(FibuSettings, !management.MaskeSettings.GetRemoveText(FibuSettings));
                }

                return;
            }
        }

        #endregion

        #region methods

        /// <summary>
        /// Public so callers can reload for another booking type. While setByControl is set it
        /// returns at once, and then buchungstyp is not updated either. The loads are wrapped in
        /// isInitializing so setting Checked does not write back through the handler.
        /// </summary>
        public void Init(BuchungBilanzTypen buchungstyp)
        {
            if (setByControl)
                return;

            this.buchungstyp = buchungstyp;

            isInitializing = true;

            settingsIncreaseBeleg1Chk.Checked           = management.MaskeSettings.GetIncreaseBeleg1(FibuSettings);
            settingsIncreaseBeleg2Chk.Checked           = management.MaskeSettings.GetIncreaseBeleg2(FibuSettings);
            settingsIgnoreBeleg2Chk.Checked             = management.MaskeSettings.GetIgnoreBeleg2(FibuSettings);
            // True shows the first OPOS box checked and Default the second; False leaves both
            // unchecked, so at most one is checked after loading.
            settingsCheckOposBelegnummerDiffDatesChk.Checked    
                                                        = (management.MaskeSettings.CheckOposBelegnummer == BooleanDefaultable.True);
            settingsCheckOposBelegnummerChk.Checked     = (management.MaskeSettings.CheckOposBelegnummer == BooleanDefaultable.Default);
            settingsCheckFaelligkeitsdatumGutschriftChk.Checked 
                                                        = management.MaskeSettings.CheckFaelligkeitsdatumGutschrift;
            settingsIgnoreKostenstelleEmptyChk.Checked  = management.MaskeSettings.IgnoreKostenstelleEmpty;
            settingsIgnoreErlKredOrAufwDebChk.Checked   = management.MaskeSettings.IgnoreErlKredOrAufwDeb;
            settingsRemoveKostenstelleChk.Checked       = management.MaskeSettings.GetRemoveKostenstelle(FibuSettings);
            settingsRemoveTextChk.Checked               = management.MaskeSettings.GetRemoveText(FibuSettings);
            settingsRemoveBeleg2Chk.Checked             = management.MaskeSettings.GetRemoveBeleg2(FibuSettings);
            settingsSkontodatenVorgebenChk.Checked      = management.MaskeSettings.SkontodatenVorgeben;
            hideKorrekturspalteChk.Checked              = management.MaskeSettings.HideKorrekturspalte;
            hideKommentarspalteChk.Checked              = management.MaskeSettings.HideKommentarspalte;
            pruefenAuslUStIdChk.Checked                 = management.MaskeSettings.PruefenAuslUStId;
            // Tri-state mapping for the list pair: True checks only the Konto box, False checks
            // only the Gegenkonto box, and Default leaves both unchecked.
            showInListKontoKontoChk.Checked             = management.MaskeSettings.ShowInListeBuchungKonto == BooleanDefaultable.True;
            showInListKontoGegenkontoChk.Checked        = management.MaskeSettings.ShowInListeBuchungKonto == BooleanDefaultable.False;
            pruefenMonatlicheAfaBuchungChk.Checked      = management.MaskeSettings.PruefenMonatlicheAfaBuchung;
            skyMasterVorschlagKeinBuchungstextChk.Checked
                                                        = management.MaskeSettings.SkyMasterVorschlagKeinBuchungstext;
            hideSondermeldungOSSSpalteChk.Checked       = management.MaskeSettings.HideSondermeldungOSSSpalte;
            hideUStVAKorrekturspalteChk.Checked         = management.MaskeSettings.HideUStVAKorrekturspalte;
            hideUStVAMinderungspalteChk.Checked         = management.MaskeSettings.HideUStVAMinderungspalte;
            hideUStVA13BSpalteChk.Checked               = management.MaskeSettings.HideUStVA13BSpalte;
            hideUStIdNummerspalteChk.Checked            = management.MaskeSettings.HideUStIdNummerspalte;
            hideLeistungsdatumspalteChk.Checked         = management.MaskeSettings.HideLeistungsdatumspalte;
            hideRechnungseingangspalteChk.Checked       = management.MaskeSettings.HideRechnungseingangspalte;

            // Visibility rules: the two OPOS boxes and Skontodaten depend only on
            // IsFibuMaskeAktiv; most column boxes also need Finanzbuchhaltung; the 13b box needs
            // only Finanzbuchhaltung; Leistungsdatum and Rechnungseingang also need
            // Mandant.LeistungsdatumAktiv; SkyMaster also needs IsSkyMasterInUse. Boxes not named
            // here keep the visibility set in InitializeComponent, and hidden boxes still hold the
            // values just loaded.
            bool isFibuMaskeAktiv                       = management.IsFibuMaskeAktiv;

            settingsCheckOposBelegnummerDiffDatesChk.Visible   = isFibuMaskeAktiv;
            settingsCheckOposBelegnummerChk.Visible            = isFibuMaskeAktiv;
            settingsSkontodatenVorgebenChk.Visible             = isFibuMaskeAktiv;
            hideKorrekturspalteChk.Visible              = isFibuMaskeAktiv && buchungstyp == BuchungBilanzTypen.Finanzbuchhaltung;
            hideSondermeldungOSSSpalteChk.Visible       = isFibuMaskeAktiv && buchungstyp == BuchungBilanzTypen.Finanzbuchhaltung;
            hideUStVAKorrekturspalteChk.Visible         = isFibuMaskeAktiv && buchungstyp == BuchungBilanzTypen.Finanzbuchhaltung;
            hideUStVAMinderungspalteChk.Visible         = isFibuMaskeAktiv && buchungstyp == BuchungBilanzTypen.Finanzbuchhaltung;
            hideUStIdNummerspalteChk.Visible            = isFibuMaskeAktiv && buchungstyp == BuchungBilanzTypen.Finanzbuchhaltung;
            hideUStVA13BSpalteChk.Visible               = buchungstyp == BuchungBilanzTypen.Finanzbuchhaltung;
            hideLeistungsdatumspalteChk.Visible         = isFibuMaskeAktiv && buchungstyp == BuchungBilanzTypen.Finanzbuchhaltung && management.Mandant.LeistungsdatumAktiv;
            hideRechnungseingangspalteChk.Visible       = isFibuMaskeAktiv && buchungstyp == BuchungBilanzTypen.Finanzbuchhaltung && management.Mandant.LeistungsdatumAktiv;
            pruefenMonatlicheAfaBuchungChk.Visible      = isFibuMaskeAktiv && buchungstyp == BuchungBilanzTypen.Finanzbuchhaltung;
            skyMasterVorschlagKeinBuchungstextChk.Visible = isFibuMaskeAktiv && buchungstyp == BuchungBilanzTypen.Finanzbuchhaltung &&
                                                            management.IsSkyMasterInUse;

            // From here on, user clicks are written to the store again.
            isInitializing = false;
        }

        #endregion

        #region eventhandling
        
        /// <summary>
        /// Every property change triggers a full reload, whatever property e names.
        /// </summary>
        private void management_MaskeSettings_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            Init(buchungstyp);
        }
        
        /// <summary>
        /// Shared handler for every checkbox wired in InitializeComponent; the sender is compared
        /// by reference to pick the setting. Panels, labels and dividers never raise it.
        /// </summary>
        private void settingsChks_CheckedChanged(object sender, EventArgs e)
        {
            if (isInitializing)
                return;

            // Brackets the store write so that a PropertyChanged raised by it does not reload the
            // boxes through Init while this handler is still running.
            setByControl = true;

            if (sender == settingsIncreaseBeleg1Chk)
            {
                management.MaskeSettings.SetIncreaseBeleg1(FibuSettings, settingsIncreaseBeleg1Chk.Checked);
            }
            else if (sender == settingsIncreaseBeleg2Chk)
            {
                management.MaskeSettings.SetIncreaseBeleg2(FibuSettings, settingsIncreaseBeleg2Chk.Checked);
            }
            else if (sender == settingsIgnoreBeleg2Chk)
            {
                management.MaskeSettings.SetIgnoreBeleg2(FibuSettings, settingsIgnoreBeleg2Chk.Checked);
            }
            else if (sender == settingsCheckOposBelegnummerDiffDatesChk)
            {
                // Both OPOS checkboxes share one tri-state setting: this box alone maps to True,
                // the other to Default, and unchecking either stores False. Checking one clears
                // the other without writing again.
                management.MaskeSettings.CheckOposBelegnummer
                        = settingsCheckOposBelegnummerDiffDatesChk.Checked ? BooleanDefaultable.True : BooleanDefaultable.False;
                // With isInitializing true, clearing the partner box raises a CheckedChanged that
                // returns early, so the stored True is not overwritten with False. Example:
                // checking this box writes True, then the partner becomes Checked & false, which
                // is false, silently. Unchecking this box writes False, and &= true leaves the
                // partner as it was.
                isInitializing = true;
                settingsCheckOposBelegnummerChk.Checked &= !settingsCheckOposBelegnummerDiffDatesChk.Checked;
                isInitializing = false;
            }
            else if (sender == settingsCheckOposBelegnummerChk)
            {
                // Mirror of the branch above: checking writes Default and silently clears the
                // DiffDates box; unchecking writes False.
                management.MaskeSettings.CheckOposBelegnummer
                        = settingsCheckOposBelegnummerChk.Checked ? BooleanDefaultable.Default : BooleanDefaultable.False;
                isInitializing = true;
                settingsCheckOposBelegnummerDiffDatesChk.Checked &= !settingsCheckOposBelegnummerChk.Checked;
                isInitializing = false;
            }
            else if (sender == settingsCheckFaelligkeitsdatumGutschriftChk)
            {
                management.MaskeSettings.CheckFaelligkeitsdatumGutschrift = settingsCheckFaelligkeitsdatumGutschriftChk.Checked;
            }
            else if (sender == settingsIgnoreKostenstelleEmptyChk)
            {
                management.MaskeSettings.IgnoreKostenstelleEmpty = settingsIgnoreKostenstelleEmptyChk.Checked;
            }
            else if (sender == settingsIgnoreErlKredOrAufwDebChk)
            {
                management.MaskeSettings.IgnoreErlKredOrAufwDeb = settingsIgnoreErlKredOrAufwDebChk.Checked;
            }
            else if (sender == settingsRemoveKostenstelleChk)
            {
                management.MaskeSettings.SetRemoveKostenstelle(FibuSettings, settingsRemoveKostenstelleChk.Checked);
            }
            else if (sender == settingsRemoveTextChk)
            {
                management.MaskeSettings.SetRemoveText(FibuSettings, settingsRemoveTextChk.Checked);
            }
            else if (sender == settingsRemoveBeleg2Chk)
            {
                management.MaskeSettings.SetRemoveBeleg2(FibuSettings, settingsRemoveBeleg2Chk.Checked);
            }
            else if (sender == settingsSkontodatenVorgebenChk)
            {
                management.MaskeSettings.SkontodatenVorgeben = settingsSkontodatenVorgebenChk.Checked;
            }
            else if (sender == hideKorrekturspalteChk)
            {
                management.MaskeSettings.HideKorrekturspalte = hideKorrekturspalteChk.Checked;
            }
            else if (sender == hideKommentarspalteChk)
            {
                management.MaskeSettings.HideKommentarspalte = hideKommentarspalteChk.Checked;
            }
            else if (sender == pruefenAuslUStIdChk)
            {
                management.MaskeSettings.PruefenAuslUStId = pruefenAuslUStIdChk.Checked;
            }
            else if (sender == pruefenMonatlicheAfaBuchungChk)
            {
                management.MaskeSettings.PruefenMonatlicheAfaBuchung = pruefenMonatlicheAfaBuchungChk.Checked;
            }
            else if (sender == skyMasterVorschlagKeinBuchungstextChk)
            {
                management.MaskeSettings.SkyMasterVorschlagKeinBuchungstext = skyMasterVorschlagKeinBuchungstextChk.Checked;
            }
            else if (sender == showInListKontoKontoChk || sender == showInListKontoGegenkontoChk)
            {
                // The two list options share one tri-state setting and act like a radio pair that
                // may also be fully off: True means Konto, False means Gegenkonto, Default
                // means neither.
                bool oldIsInitializing  = isInitializing;

                // Unchecking the partner box below raises CheckedChanged again; the guard keeps
                // that nested call from resetting the setting to Default.
                isInitializing          = true;

                try
                {
                    // Example: with Konto checked, the user checks Gegenkonto. The second branch
                    // stores False and clears Konto, and the nested event from that clear returns
                    // early. If the user instead unchecks Konto, no branch condition holds and the
                    // else stores Default.
                    if (sender == showInListKontoKontoChk && showInListKontoKontoChk.Checked)
                    {
                        management.MaskeSettings.ShowInListeBuchungKonto   = BooleanDefaultable.True;

                        showInListKontoGegenkontoChk.Checked               = false;
                    }
                    else if (sender == showInListKontoGegenkontoChk && showInListKontoGegenkontoChk.Checked)
                    {
                        management.MaskeSettings.ShowInListeBuchungKonto   = BooleanDefaultable.False;

                        showInListKontoKontoChk.Checked                    = false;
                    }
                    else
                    {
                        // Reached when either box is unchecked; both boxes are cleared so the UI
                        // matches Default.
                        management.MaskeSettings.ShowInListeBuchungKonto   = BooleanDefaultable.Default;

                        showInListKontoKontoChk.Checked                    = false;
                        showInListKontoGegenkontoChk.Checked               = false;
                    }
                }
                finally
                {
                    // The previous value is restored rather than set to false; this branch runs
                    // only when the flag was false on entry, so it ends false.
                    isInitializing      = oldIsInitializing;
                }
            }
            else if (sender == hideUStVAKorrekturspalteChk)
            {
                management.MaskeSettings.HideUStVAKorrekturspalte = hideUStVAKorrekturspalteChk.Checked;
            }
            else if (sender == hideUStVAMinderungspalteChk)
            {
                management.MaskeSettings.HideUStVAMinderungspalte = hideUStVAMinderungspalteChk.Checked;
            }
            else if (sender == hideUStVA13BSpalteChk)
            {
                management.MaskeSettings.HideUStVA13BSpalte = hideUStVA13BSpalteChk.Checked;
            }
            else if (sender == hideSondermeldungOSSSpalteChk)
            {
                management.MaskeSettings.HideSondermeldungOSSSpalte = hideSondermeldungOSSSpalteChk.Checked;
            }
            else if (sender == hideUStIdNummerspalteChk)
            {
                management.MaskeSettings.HideUStIdNummerspalte = hideUStIdNummerspalteChk.Checked;
            }
            else if (sender == hideRechnungseingangspalteChk)
            {
                management.MaskeSettings.HideRechnungseingangspalte = hideRechnungseingangspalteChk.Checked;
            }
            else if (sender == hideLeistungsdatumspalteChk)
            {
                management.MaskeSettings.HideLeistungsdatumspalte = hideLeistungsdatumspalteChk.Checked;
            }

            // From here on, PropertyChanged from the store triggers Init again.
            setByControl = false;
        }

        #endregion

        /// <summary>
        /// The handler is removed before the field is set to null, so the store no longer holds
        /// this form and cannot call Init on a disposed form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                management.MaskeSettings.PropertyChanged -= management_MaskeSettings_PropertyChanged;
                management = null;
            }

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region InitializeComponent

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        private CheckBox settingsIncreaseBeleg1Chk;
        private CheckBox settingsIncreaseBeleg2Chk;
        private CheckBox settingsIgnoreBeleg2Chk;
        private Common.Controls.Divider divider1;
        private CheckBox settingsCheckOposBelegnummerDiffDatesChk;
        private CheckBox settingsCheckOposBelegnummerChk;
        private CheckBox settingsCheckFaelligkeitsdatumGutschriftChk;
        private CheckBox settingsIgnoreKostenstelleEmptyChk;
        private CheckBox settingsIgnoreErlKredOrAufwDebChk;
        private Common.Controls.Divider divider2;
        private CheckBox settingsRemoveKostenstelleChk;
        private CheckBox settingsRemoveTextChk;
        private CheckBox settingsRemoveBeleg2Chk;
        /// <summary>
        /// Each of the three panels pairs a checkbox with a right-docked label naming the shortcut
        /// that OnKeyUp handles for the same setting.
        /// </summary>
        private Panel settingsIncreaseBeleg1Panel;
        private Label settingsIncreaseBeleg1ShortcutLb;
        private Panel settingsIncreaseBeleg2Panel;
        private Label settingsIncreaseBeleg2ShortcutLb;
        private Panel settingsRemoveTextPanel;
        private Label settingsRemoveTextShortcutLb;
        private ToolTip toolTip;
        private Common.Controls.Divider divider3;
        private CheckBox settingsSkontodatenVorgebenChk;
        private CheckBox hideKorrekturspalteChk;
        private CheckBox hideKommentarspalteChk;
        private Common.Controls.Divider divider4;
        private CheckBox pruefenAuslUStIdChk;
        private CheckBox showInListKontoKontoChk;
        private CheckBox showInListKontoGegenkontoChk;
        private Common.Controls.Divider divider5;
        private CheckBox pruefenMonatlicheAfaBuchungChk;
        private CheckBox skyMasterVorschlagKeinBuchungstextChk;
        private CheckBox hideUStVAKorrekturspalteChk;
        private CheckBox hideUStIdNummerspalteChk;
        private CheckBox hideLeistungsdatumspalteChk;
        private CheckBox hideRechnungseingangspalteChk;
        private CheckBox hideUStVA13BSpalteChk;
        private CheckBox hideUStVAMinderungspalteChk;
        private CheckBox hideSondermeldungOSSSpalteChk;

        /// <summary>
        /// All rows dock to the top; WinForms docks the last added control first, so adding them in
        /// reverse order puts settingsIncreaseBeleg1Panel at the top and
        /// skyMasterVorschlagKeinBuchungstextChk at the bottom. Every checkbox's CheckedChanged
        /// goes to settingsChks_CheckedChanged, and KeyPreview enables the shortcuts in OnKeyUp.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.settingsIncreaseBeleg1Chk = new System.Windows.Forms.CheckBox();
            this.settingsIncreaseBeleg2Chk = new System.Windows.Forms.CheckBox();
            this.settingsIgnoreBeleg2Chk = new System.Windows.Forms.CheckBox();
            this.divider1 = new Common.Controls.Divider();
            this.settingsCheckOposBelegnummerDiffDatesChk = new System.Windows.Forms.CheckBox();
            this.settingsCheckOposBelegnummerChk = new System.Windows.Forms.CheckBox();
            this.settingsCheckFaelligkeitsdatumGutschriftChk = new System.Windows.Forms.CheckBox();
            this.settingsIgnoreKostenstelleEmptyChk = new System.Windows.Forms.CheckBox();
            this.settingsIgnoreErlKredOrAufwDebChk = new System.Windows.Forms.CheckBox();
            this.divider2 = new Common.Controls.Divider();
            this.settingsRemoveKostenstelleChk = new System.Windows.Forms.CheckBox();
            this.settingsRemoveTextChk = new System.Windows.Forms.CheckBox();
            this.settingsRemoveBeleg2Chk = new System.Windows.Forms.CheckBox();
            this.settingsIncreaseBeleg1Panel = new System.Windows.Forms.Panel();
            this.settingsIncreaseBeleg1ShortcutLb = new System.Windows.Forms.Label();
            this.settingsIncreaseBeleg2Panel = new System.Windows.Forms.Panel();
            this.settingsIncreaseBeleg2ShortcutLb = new System.Windows.Forms.Label();
            this.settingsRemoveTextPanel = new System.Windows.Forms.Panel();
            this.settingsRemoveTextShortcutLb = new System.Windows.Forms.Label();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.divider3 = new Common.Controls.Divider();
            this.settingsSkontodatenVorgebenChk = new System.Windows.Forms.CheckBox();
            this.hideKorrekturspalteChk = new System.Windows.Forms.CheckBox();
            this.hideKommentarspalteChk = new System.Windows.Forms.CheckBox();
            this.divider4 = new Common.Controls.Divider();
            this.pruefenAuslUStIdChk = new System.Windows.Forms.CheckBox();
            this.showInListKontoKontoChk = new System.Windows.Forms.CheckBox();
            this.showInListKontoGegenkontoChk = new System.Windows.Forms.CheckBox();
            this.divider5 = new Common.Controls.Divider();
            this.pruefenMonatlicheAfaBuchungChk = new System.Windows.Forms.CheckBox();
            this.skyMasterVorschlagKeinBuchungstextChk = new System.Windows.Forms.CheckBox();
            this.hideUStVAKorrekturspalteChk = new System.Windows.Forms.CheckBox();
            this.hideUStIdNummerspalteChk = new System.Windows.Forms.CheckBox();
            this.hideLeistungsdatumspalteChk = new System.Windows.Forms.CheckBox();
            this.hideRechnungseingangspalteChk = new System.Windows.Forms.CheckBox();
            this.hideUStVA13BSpalteChk = new System.Windows.Forms.CheckBox();
            this.hideUStVAMinderungspalteChk = new System.Windows.Forms.CheckBox();
            this.hideSondermeldungOSSSpalteChk = new System.Windows.Forms.CheckBox();
            this.settingsIncreaseBeleg1Panel.SuspendLayout();
            this.settingsIncreaseBeleg2Panel.SuspendLayout();
            this.settingsRemoveTextPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // settingsIncreaseBeleg1Chk
            // 
            this.settingsIncreaseBeleg1Chk.AutoSize = true;
            this.settingsIncreaseBeleg1Chk.Dock = System.Windows.Forms.DockStyle.Top;
            this.settingsIncreaseBeleg1Chk.Location = new System.Drawing.Point(0, 0);
            this.settingsIncreaseBeleg1Chk.Name = "settingsIncreaseBeleg1Chk";
            this.settingsIncreaseBeleg1Chk.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.settingsIncreaseBeleg1Chk.Size = new System.Drawing.Size(371, 21);
            this.settingsIncreaseBeleg1Chk.TabIndex = 0;
            this.settingsIncreaseBeleg1Chk.Text = "Belegzähler 1 erhöhen";
            this.settingsIncreaseBeleg1Chk.UseVisualStyleBackColor = true;
            this.settingsIncreaseBeleg1Chk.CheckedChanged += new System.EventHandler(this.settingsChks_CheckedChanged);
            // 
            // settingsIncreaseBeleg2Chk
            // 
            this.settingsIncreaseBeleg2Chk.AutoSize = true;
            this.settingsIncreaseBeleg2Chk.Dock = System.Windows.Forms.DockStyle.Top;
            this.settingsIncreaseBeleg2Chk.Location = new System.Drawing.Point(0, 0);
            this.settingsIncreaseBeleg2Chk.Name = "settingsIncreaseBeleg2Chk";
            this.settingsIncreaseBeleg2Chk.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.settingsIncreaseBeleg2Chk.Size = new System.Drawing.Size(368, 21);
            this.settingsIncreaseBeleg2Chk.TabIndex = 1;
            this.settingsIncreaseBeleg2Chk.Text = "Belegzähler 2 erhöhen";
            this.settingsIncreaseBeleg2Chk.UseVisualStyleBackColor = true;
            this.settingsIncreaseBeleg2Chk.CheckedChanged += new System.EventHandler(this.settingsChks_CheckedChanged);
            // 
            // settingsIgnoreBeleg2Chk
            // 
            this.settingsIgnoreBeleg2Chk.AutoSize = true;
            this.settingsIgnoreBeleg2Chk.Dock = System.Windows.Forms.DockStyle.Top;
            this.settingsIgnoreBeleg2Chk.Location = new System.Drawing.Point(10, 52);
            this.settingsIgnoreBeleg2Chk.Name = "settingsIgnoreBeleg2Chk";
            this.settingsIgnoreBeleg2Chk.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.settingsIgnoreBeleg2Chk.Size = new System.Drawing.Size(457, 21);
            this.settingsIgnoreBeleg2Chk.TabIndex = 2;
            this.settingsIgnoreBeleg2Chk.Text = "Belegfelder 2 übergehen";
            this.settingsIgnoreBeleg2Chk.UseVisualStyleBackColor = true;
            this.settingsIgnoreBeleg2Chk.CheckedChanged += new System.EventHandler(this.settingsChks_CheckedChanged);
            // 
            // divider1
            // 
            this.divider1.Dock = System.Windows.Forms.DockStyle.Top;
            this.divider1.Location = new System.Drawing.Point(10, 73);
            this.divider1.Name = "divider1";
            this.divider1.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.divider1.Size = new System.Drawing.Size(457, 1);
            this.divider1.TabIndex = 0;
            // 
            // settingsCheckOposBelegnummerDiffDatesChk
            // 
            this.settingsCheckOposBelegnummerDiffDatesChk.AutoSize = true;
            this.settingsCheckOposBelegnummerDiffDatesChk.Dock = System.Windows.Forms.DockStyle.Top;
            this.settingsCheckOposBelegnummerDiffDatesChk.Location = new System.Drawing.Point(10, 74);
            this.settingsCheckOposBelegnummerDiffDatesChk.Name = "settingsCheckOposBelegnummerDiffDatesChk";
            this.settingsCheckOposBelegnummerDiffDatesChk.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.settingsCheckOposBelegnummerDiffDatesChk.Size = new System.Drawing.Size(457, 21);
            this.settingsCheckOposBelegnummerDiffDatesChk.TabIndex = 3;
            this.settingsCheckOposBelegnummerDiffDatesChk.Text = "Hinweis beim Erfassen einer gleichen Belegnummer an unterschiedlichen Tagen";
            this.settingsCheckOposBelegnummerDiffDatesChk.UseVisualStyleBackColor = true;
            this.settingsCheckOposBelegnummerDiffDatesChk.CheckedChanged += new System.EventHandler(this.settingsChks_CheckedChanged);
            // 
            // settingsCheckOposBelegnummerChk
            // 
            this.settingsCheckOposBelegnummerChk.AutoSize = true;
            this.settingsCheckOposBelegnummerChk.Dock = System.Windows.Forms.DockStyle.Top;
            this.settingsCheckOposBelegnummerChk.Location = new System.Drawing.Point(10, 95);
            this.settingsCheckOposBelegnummerChk.Name = "settingsCheckOposBelegnummerChk";
            this.settingsCheckOposBelegnummerChk.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.settingsCheckOposBelegnummerChk.Size = new System.Drawing.Size(457, 21);
            this.settingsCheckOposBelegnummerChk.TabIndex = 4;
            this.settingsCheckOposBelegnummerChk.Text = "Hinweis beim Erfassen einer gleichen Belegnummer an gleichen und unterschiedlichen" +
    " Tagen";
            this.settingsCheckOposBelegnummerChk.UseVisualStyleBackColor = true;
            this.settingsCheckOposBelegnummerChk.CheckedChanged += new System.EventHandler(this.settingsChks_CheckedChanged);
            // 
            // settingsCheckFaelligkeitsdatumGutschriftChk
            // 
            this.settingsCheckFaelligkeitsdatumGutschriftChk.AutoSize = true;
            this.settingsCheckFaelligkeitsdatumGutschriftChk.Dock = System.Windows.Forms.DockStyle.Top;
            this.settingsCheckFaelligkeitsdatumGutschriftChk.Location = new System.Drawing.Point(10, 116);
            this.settingsCheckFaelligkeitsdatumGutschriftChk.Name = "settingsCheckFaelligkeitsdatumGutschriftChk";
            this.settingsCheckFaelligkeitsdatumGutschriftChk.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.settingsCheckFaelligkeitsdatumGutschriftChk.Size = new System.Drawing.Size(457, 21);
            this.settingsCheckFaelligkeitsdatumGutschriftChk.TabIndex = 5;
            this.settingsCheckFaelligkeitsdatumGutschriftChk.Text = "Hinweis auf Fälligkeitsdatum bei Gutschriften";
            this.settingsCheckFaelligkeitsdatumGutschriftChk.UseVisualStyleBackColor = true;
            this.settingsCheckFaelligkeitsdatumGutschriftChk.CheckedChanged += new System.EventHandler(this.settingsChks_CheckedChanged);
            // 
            // settingsIgnoreKostenstelleEmptyChk
            // 
            this.settingsIgnoreKostenstelleEmptyChk.AutoSize = true;
            this.settingsIgnoreKostenstelleEmptyChk.Dock = System.Windows.Forms.DockStyle.Top;
            this.settingsIgnoreKostenstelleEmptyChk.Location = new System.Drawing.Point(10, 137);
            this.settingsIgnoreKostenstelleEmptyChk.Name = "settingsIgnoreKostenstelleEmptyChk";
            this.settingsIgnoreKostenstelleEmptyChk.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.settingsIgnoreKostenstelleEmptyChk.Size = new System.Drawing.Size(457, 21);
            this.settingsIgnoreKostenstelleEmptyChk.TabIndex = 6;
            this.settingsIgnoreKostenstelleEmptyChk.Text = "Hinweis auf fehlende Kostenstelle übergehen";
            this.settingsIgnoreKostenstelleEmptyChk.UseVisualStyleBackColor = true;
            this.settingsIgnoreKostenstelleEmptyChk.CheckedChanged += new System.EventHandler(this.settingsChks_CheckedChanged);
            // 
            // settingsIgnoreErlKredOrAufwDebChk
            // 
            this.settingsIgnoreErlKredOrAufwDebChk.AutoSize = true;
            this.settingsIgnoreErlKredOrAufwDebChk.Dock = System.Windows.Forms.DockStyle.Top;
            this.settingsIgnoreErlKredOrAufwDebChk.Location = new System.Drawing.Point(10, 158);
            this.settingsIgnoreErlKredOrAufwDebChk.Name = "settingsIgnoreErlKredOrAufwDebChk";
            this.settingsIgnoreErlKredOrAufwDebChk.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.settingsIgnoreErlKredOrAufwDebChk.Size = new System.Drawing.Size(457, 21);
            this.settingsIgnoreErlKredOrAufwDebChk.TabIndex = 7;
            this.settingsIgnoreErlKredOrAufwDebChk.Text = "Hinweis beim Erfassen Erlöskonten/Kreditoren und Aufwandskonten/Debitoren übergehe" +
    "n";
            this.settingsIgnoreErlKredOrAufwDebChk.UseVisualStyleBackColor = true;
            this.settingsIgnoreErlKredOrAufwDebChk.CheckedChanged += new System.EventHandler(this.settingsChks_CheckedChanged);
            // 
            // divider2
            // 
            this.divider2.Dock = System.Windows.Forms.DockStyle.Top;
            this.divider2.Location = new System.Drawing.Point(10, 179);
            this.divider2.Name = "divider2";
            this.divider2.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.divider2.Size = new System.Drawing.Size(457, 1);
            this.divider2.TabIndex = 0;
            // 
            // settingsRemoveKostenstelleChk
            // 
            this.settingsRemoveKostenstelleChk.AutoSize = true;
            this.settingsRemoveKostenstelleChk.Dock = System.Windows.Forms.DockStyle.Top;
            this.settingsRemoveKostenstelleChk.Location = new System.Drawing.Point(10, 180);
            this.settingsRemoveKostenstelleChk.Name = "settingsRemoveKostenstelleChk";
            this.settingsRemoveKostenstelleChk.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.settingsRemoveKostenstelleChk.Size = new System.Drawing.Size(457, 21);
            this.settingsRemoveKostenstelleChk.TabIndex = 8;
            this.settingsRemoveKostenstelleChk.Text = "Kostenstelle vorlöschen";
            this.settingsRemoveKostenstelleChk.UseVisualStyleBackColor = true;
            this.settingsRemoveKostenstelleChk.CheckedChanged += new System.EventHandler(this.settingsChks_CheckedChanged);
            // 
            // settingsRemoveTextChk
            // 
            this.settingsRemoveTextChk.AutoSize = true;
            this.settingsRemoveTextChk.Dock = System.Windows.Forms.DockStyle.Top;
            this.settingsRemoveTextChk.Location = new System.Drawing.Point(0, 0);
            this.settingsRemoveTextChk.Name = "settingsRemoveTextChk";
            this.settingsRemoveTextChk.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.settingsRemoveTextChk.Size = new System.Drawing.Size(374, 21);
            this.settingsRemoveTextChk.TabIndex = 9;
            this.settingsRemoveTextChk.Text = "Buchungstext vorlöschen";
            this.settingsRemoveTextChk.UseVisualStyleBackColor = true;
            this.settingsRemoveTextChk.CheckedChanged += new System.EventHandler(this.settingsChks_CheckedChanged);
            // 
            // settingsRemoveBeleg2Chk
            // 
            this.settingsRemoveBeleg2Chk.AutoSize = true;
            this.settingsRemoveBeleg2Chk.Dock = System.Windows.Forms.DockStyle.Top;
            this.settingsRemoveBeleg2Chk.Location = new System.Drawing.Point(10, 222);
            this.settingsRemoveBeleg2Chk.Name = "settingsRemoveBeleg2Chk";
            this.settingsRemoveBeleg2Chk.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.settingsRemoveBeleg2Chk.Size = new System.Drawing.Size(457, 21);
            this.settingsRemoveBeleg2Chk.TabIndex = 10;
            this.settingsRemoveBeleg2Chk.Text = "Beleg Nr 2 vorlöschen";
            this.settingsRemoveBeleg2Chk.UseVisualStyleBackColor = true;
            this.settingsRemoveBeleg2Chk.CheckedChanged += new System.EventHandler(this.settingsChks_CheckedChanged);
            // 
            // settingsIncreaseBeleg1Panel
            // 
            this.settingsIncreaseBeleg1Panel.AutoSize = true;
            this.settingsIncreaseBeleg1Panel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.settingsIncreaseBeleg1Panel.Controls.Add(this.settingsIncreaseBeleg1Chk);
            this.settingsIncreaseBeleg1Panel.Controls.Add(this.settingsIncreaseBeleg1ShortcutLb);
            this.settingsIncreaseBeleg1Panel.Dock = System.Windows.Forms.DockStyle.Top;
            this.settingsIncreaseBeleg1Panel.Location = new System.Drawing.Point(10, 10);
            this.settingsIncreaseBeleg1Panel.Name = "settingsIncreaseBeleg1Panel";
            this.settingsIncreaseBeleg1Panel.Size = new System.Drawing.Size(457, 21);
            this.settingsIncreaseBeleg1Panel.TabIndex = 0;
            // 
            // settingsIncreaseBeleg1ShortcutLb
            // 
            this.settingsIncreaseBeleg1ShortcutLb.Dock = System.Windows.Forms.DockStyle.Right;
            this.settingsIncreaseBeleg1ShortcutLb.Location = new System.Drawing.Point(371, 0);
            this.settingsIncreaseBeleg1ShortcutLb.Name = "settingsIncreaseBeleg1ShortcutLb";
            this.settingsIncreaseBeleg1ShortcutLb.Size = new System.Drawing.Size(86, 21);
            this.settingsIncreaseBeleg1ShortcutLb.TabIndex = 1;
            this.settingsIncreaseBeleg1ShortcutLb.Text = "Strg + B";
            this.settingsIncreaseBeleg1ShortcutLb.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // settingsIncreaseBeleg2Panel
            // 
            this.settingsIncreaseBeleg2Panel.AutoSize = true;
            this.settingsIncreaseBeleg2Panel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.settingsIncreaseBeleg2Panel.Controls.Add(this.settingsIncreaseBeleg2Chk);
            this.settingsIncreaseBeleg2Panel.Controls.Add(this.settingsIncreaseBeleg2ShortcutLb);
            this.settingsIncreaseBeleg2Panel.Dock = System.Windows.Forms.DockStyle.Top;
            this.settingsIncreaseBeleg2Panel.Location = new System.Drawing.Point(10, 31);
            this.settingsIncreaseBeleg2Panel.Name = "settingsIncreaseBeleg2Panel";
            this.settingsIncreaseBeleg2Panel.Size = new System.Drawing.Size(457, 21);
            this.settingsIncreaseBeleg2Panel.TabIndex = 1;
            // 
            // settingsIncreaseBeleg2ShortcutLb
            // 
            this.settingsIncreaseBeleg2ShortcutLb.Dock = System.Windows.Forms.DockStyle.Right;
            this.settingsIncreaseBeleg2ShortcutLb.Location = new System.Drawing.Point(368, 0);
            this.settingsIncreaseBeleg2ShortcutLb.Name = "settingsIncreaseBeleg2ShortcutLb";
            this.settingsIncreaseBeleg2ShortcutLb.Size = new System.Drawing.Size(89, 21);
            this.settingsIncreaseBeleg2ShortcutLb.TabIndex = 1;
            this.settingsIncreaseBeleg2ShortcutLb.Text = "Strg + Shift + B";
            this.settingsIncreaseBeleg2ShortcutLb.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // settingsRemoveTextPanel
            // 
            this.settingsRemoveTextPanel.AutoSize = true;
            this.settingsRemoveTextPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.settingsRemoveTextPanel.Controls.Add(this.settingsRemoveTextChk);
            this.settingsRemoveTextPanel.Controls.Add(this.settingsRemoveTextShortcutLb);
            this.settingsRemoveTextPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.settingsRemoveTextPanel.Location = new System.Drawing.Point(10, 201);
            this.settingsRemoveTextPanel.Name = "settingsRemoveTextPanel";
            this.settingsRemoveTextPanel.Size = new System.Drawing.Size(457, 21);
            this.settingsRemoveTextPanel.TabIndex = 9;
            // 
            // settingsRemoveTextShortcutLb
            // 
            this.settingsRemoveTextShortcutLb.Dock = System.Windows.Forms.DockStyle.Right;
            this.settingsRemoveTextShortcutLb.Location = new System.Drawing.Point(374, 0);
            this.settingsRemoveTextShortcutLb.Name = "settingsRemoveTextShortcutLb";
            this.settingsRemoveTextShortcutLb.Size = new System.Drawing.Size(83, 21);
            this.settingsRemoveTextShortcutLb.TabIndex = 1;
            this.settingsRemoveTextShortcutLb.Text = "Strg + T";
            this.settingsRemoveTextShortcutLb.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // divider3
            // 
            this.divider3.Dock = System.Windows.Forms.DockStyle.Top;
            this.divider3.Location = new System.Drawing.Point(10, 243);
            this.divider3.Name = "divider3";
            this.divider3.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.divider3.Size = new System.Drawing.Size(457, 1);
            this.divider3.TabIndex = 0;
            // 
            // settingsSkontodatenVorgebenChk
            // 
            this.settingsSkontodatenVorgebenChk.AutoSize = true;
            this.settingsSkontodatenVorgebenChk.Dock = System.Windows.Forms.DockStyle.Top;
            this.settingsSkontodatenVorgebenChk.Location = new System.Drawing.Point(10, 244);
            this.settingsSkontodatenVorgebenChk.Name = "settingsSkontodatenVorgebenChk";
            this.settingsSkontodatenVorgebenChk.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.settingsSkontodatenVorgebenChk.Size = new System.Drawing.Size(457, 21);
            this.settingsSkontodatenVorgebenChk.TabIndex = 11;
            this.settingsSkontodatenVorgebenChk.Text = "Skontodaten vorgeben";
            this.settingsSkontodatenVorgebenChk.UseVisualStyleBackColor = true;
            this.settingsSkontodatenVorgebenChk.CheckedChanged += new System.EventHandler(this.settingsChks_CheckedChanged);
            // 
            // hideKorrekturspalteChk
            // 
            this.hideKorrekturspalteChk.AutoSize = true;
            this.hideKorrekturspalteChk.Dock = System.Windows.Forms.DockStyle.Top;
            this.hideKorrekturspalteChk.Location = new System.Drawing.Point(10, 265);
            this.hideKorrekturspalteChk.Name = "hideKorrekturspalteChk";
            this.hideKorrekturspalteChk.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.hideKorrekturspalteChk.Size = new System.Drawing.Size(457, 21);
            this.hideKorrekturspalteChk.TabIndex = 12;
            this.hideKorrekturspalteChk.Text = "Anzeige der Korrekturspalte unterdrücken";
            this.hideKorrekturspalteChk.UseVisualStyleBackColor = true;
            this.hideKorrekturspalteChk.CheckedChanged += new System.EventHandler(this.settingsChks_CheckedChanged);
            // 
            // hideKommentarspalteChk
            // 
            this.hideKommentarspalteChk.AutoSize = true;
            this.hideKommentarspalteChk.Dock = System.Windows.Forms.DockStyle.Top;
            this.hideKommentarspalteChk.Location = new System.Drawing.Point(10, 286);
            this.hideKommentarspalteChk.Name = "hideKommentarspalteChk";
            this.hideKommentarspalteChk.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.hideKommentarspalteChk.Size = new System.Drawing.Size(457, 21);
            this.hideKommentarspalteChk.TabIndex = 13;
            this.hideKommentarspalteChk.Text = "Anzeige der Kommentarspalte unterdrücken";
            this.hideKommentarspalteChk.UseVisualStyleBackColor = true;
            this.hideKommentarspalteChk.CheckedChanged += new System.EventHandler(this.settingsChks_CheckedChanged);
            // 
            // divider4
            // 
            this.divider4.Dock = System.Windows.Forms.DockStyle.Top;
            this.divider4.Location = new System.Drawing.Point(10, 454);
            this.divider4.Name = "divider4";
            this.divider4.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.divider4.Size = new System.Drawing.Size(457, 1);
            this.divider4.TabIndex = 0;
            // 
            // pruefenAuslUStIdChk
            // 
            this.pruefenAuslUStIdChk.AutoSize = true;
            this.pruefenAuslUStIdChk.Dock = System.Windows.Forms.DockStyle.Top;
            this.pruefenAuslUStIdChk.Location = new System.Drawing.Point(10, 498);
            this.pruefenAuslUStIdChk.Name = "pruefenAuslUStIdChk";
            this.pruefenAuslUStIdChk.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.pruefenAuslUStIdChk.Size = new System.Drawing.Size(457, 21);
            this.pruefenAuslUStIdChk.TabIndex = 20;
            this.pruefenAuslUStIdChk.Text = "Prüfen ausländische UStId-Nummern";
            this.pruefenAuslUStIdChk.UseVisualStyleBackColor = true;
            this.pruefenAuslUStIdChk.CheckedChanged += new System.EventHandler(this.settingsChks_CheckedChanged);
            // 
            // showInListKontoKontoChk
            // 
            this.showInListKontoKontoChk.AutoSize = true;
            this.showInListKontoKontoChk.Dock = System.Windows.Forms.DockStyle.Top;
            this.showInListKontoKontoChk.Location = new System.Drawing.Point(10, 455);
            this.showInListKontoKontoChk.Name = "showInListKontoKontoChk";
            this.showInListKontoKontoChk.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.showInListKontoKontoChk.Size = new System.Drawing.Size(457, 21);
            this.showInListKontoKontoChk.TabIndex = 18;
            this.showInListKontoKontoChk.Text = "Anzeigen Buchungen zu Konto";
            this.showInListKontoKontoChk.UseVisualStyleBackColor = true;
            this.showInListKontoKontoChk.CheckedChanged += new System.EventHandler(this.settingsChks_CheckedChanged);
            // 
            // showInListKontoGegenkontoChk
            // 
            this.showInListKontoGegenkontoChk.AutoSize = true;
            this.showInListKontoGegenkontoChk.Dock = System.Windows.Forms.DockStyle.Top;
            this.showInListKontoGegenkontoChk.Location = new System.Drawing.Point(10, 476);
            this.showInListKontoGegenkontoChk.Name = "showInListKontoGegenkontoChk";
            this.showInListKontoGegenkontoChk.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.showInListKontoGegenkontoChk.Size = new System.Drawing.Size(457, 21);
            this.showInListKontoGegenkontoChk.TabIndex = 19;
            this.showInListKontoGegenkontoChk.Text = "Anzeigen Buchungen zu Gegenkonto";
            this.showInListKontoGegenkontoChk.UseVisualStyleBackColor = true;
            this.showInListKontoGegenkontoChk.CheckedChanged += new System.EventHandler(this.settingsChks_CheckedChanged);
            // 
            // divider5
            // 
            this.divider5.Dock = System.Windows.Forms.DockStyle.Top;
            this.divider5.Location = new System.Drawing.Point(10, 497);
            this.divider5.Name = "divider5";
            this.divider5.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.divider5.Size = new System.Drawing.Size(457, 1);
            this.divider5.TabIndex = 0;
            // 
            // pruefenMonatlicheAfaBuchungChk
            // 
            this.pruefenMonatlicheAfaBuchungChk.AutoSize = true;
            this.pruefenMonatlicheAfaBuchungChk.Dock = System.Windows.Forms.DockStyle.Top;
            this.pruefenMonatlicheAfaBuchungChk.Location = new System.Drawing.Point(10, 519);
            this.pruefenMonatlicheAfaBuchungChk.Name = "pruefenMonatlicheAfaBuchungChk";
            this.pruefenMonatlicheAfaBuchungChk.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.pruefenMonatlicheAfaBuchungChk.Size = new System.Drawing.Size(457, 21);
            this.pruefenMonatlicheAfaBuchungChk.TabIndex = 21;
            this.pruefenMonatlicheAfaBuchungChk.Text = "Prüfen auf monatliche AfA Buchungen";
            this.pruefenMonatlicheAfaBuchungChk.UseVisualStyleBackColor = true;
            this.pruefenMonatlicheAfaBuchungChk.CheckedChanged += new System.EventHandler(this.settingsChks_CheckedChanged);
            // 
            // skyMasterVorschlagKeinBuchungstextChk
            // 
            this.skyMasterVorschlagKeinBuchungstextChk.AutoSize = true;
            this.skyMasterVorschlagKeinBuchungstextChk.Dock = System.Windows.Forms.DockStyle.Top;
            this.skyMasterVorschlagKeinBuchungstextChk.Location = new System.Drawing.Point(10, 540);
            this.skyMasterVorschlagKeinBuchungstextChk.Name = "skyMasterVorschlagKeinBuchungstextChk";
            this.skyMasterVorschlagKeinBuchungstextChk.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.skyMasterVorschlagKeinBuchungstextChk.Size = new System.Drawing.Size(457, 21);
            this.skyMasterVorschlagKeinBuchungstextChk.TabIndex = 22;
            this.skyMasterVorschlagKeinBuchungstextChk.Text = "SkyMaster Buchungsvorschlag ohne Buchungstext";
            this.skyMasterVorschlagKeinBuchungstextChk.UseVisualStyleBackColor = true;
            this.skyMasterVorschlagKeinBuchungstextChk.CheckedChanged += new System.EventHandler(this.settingsChks_CheckedChanged);
            // 
            // hideUStVAKorrekturspalteChk
            // 
            this.hideUStVAKorrekturspalteChk.AutoSize = true;
            this.hideUStVAKorrekturspalteChk.Dock = System.Windows.Forms.DockStyle.Top;
            this.hideUStVAKorrekturspalteChk.Location = new System.Drawing.Point(10, 328);
            this.hideUStVAKorrekturspalteChk.Name = "hideUStVAKorrekturspalteChk";
            this.hideUStVAKorrekturspalteChk.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.hideUStVAKorrekturspalteChk.Size = new System.Drawing.Size(457, 21);
            this.hideUStVAKorrekturspalteChk.TabIndex = 14;
            this.hideUStVAKorrekturspalteChk.Text = "Anzeige UStVA Korrekturspalte unterdrücken";
            this.hideUStVAKorrekturspalteChk.UseVisualStyleBackColor = true;
            this.hideUStVAKorrekturspalteChk.CheckedChanged += new System.EventHandler(this.settingsChks_CheckedChanged);
            // 
            // hideUStIdNummerspalteChk
            // 
            this.hideUStIdNummerspalteChk.AutoSize = true;
            this.hideUStIdNummerspalteChk.Dock = System.Windows.Forms.DockStyle.Top;
            this.hideUStIdNummerspalteChk.Location = new System.Drawing.Point(10, 391);
            this.hideUStIdNummerspalteChk.Name = "hideUStIdNummerspalteChk";
            this.hideUStIdNummerspalteChk.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.hideUStIdNummerspalteChk.Size = new System.Drawing.Size(457, 21);
            this.hideUStIdNummerspalteChk.TabIndex = 15;
            this.hideUStIdNummerspalteChk.Text = "Anzeige USt-ID Nummernspalte unterdrücken";
            this.hideUStIdNummerspalteChk.UseVisualStyleBackColor = true;
            this.hideUStIdNummerspalteChk.CheckedChanged += new System.EventHandler(this.settingsChks_CheckedChanged);
            // 
            // hideLeistungsdatumspalteChk
            // 
            this.hideLeistungsdatumspalteChk.AutoSize = true;
            this.hideLeistungsdatumspalteChk.Dock = System.Windows.Forms.DockStyle.Top;
            this.hideLeistungsdatumspalteChk.Location = new System.Drawing.Point(10, 412);
            this.hideLeistungsdatumspalteChk.Name = "hideLeistungsdatumspalteChk";
            this.hideLeistungsdatumspalteChk.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.hideLeistungsdatumspalteChk.Size = new System.Drawing.Size(457, 21);
            this.hideLeistungsdatumspalteChk.TabIndex = 17;
            this.hideLeistungsdatumspalteChk.Text = "Anzeige Leistungsdatumspalte unterdrücken";
            this.hideLeistungsdatumspalteChk.UseVisualStyleBackColor = true;
            this.hideLeistungsdatumspalteChk.CheckedChanged += new System.EventHandler(this.settingsChks_CheckedChanged);
            // 
            // hideRechnungseingangspalteChk
            // 
            this.hideRechnungseingangspalteChk.AutoSize = true;
            this.hideRechnungseingangspalteChk.Dock = System.Windows.Forms.DockStyle.Top;
            this.hideRechnungseingangspalteChk.Location = new System.Drawing.Point(10, 433);
            this.hideRechnungseingangspalteChk.Name = "hideRechnungseingangspalteChk";
            this.hideRechnungseingangspalteChk.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.hideRechnungseingangspalteChk.Size = new System.Drawing.Size(457, 21);
            this.hideRechnungseingangspalteChk.TabIndex = 17;
            this.hideRechnungseingangspalteChk.Text = "Anzeige Rechnungseingangspalte unterdrücken";
            this.hideRechnungseingangspalteChk.UseVisualStyleBackColor = true;
            this.hideRechnungseingangspalteChk.CheckedChanged += new System.EventHandler(this.settingsChks_CheckedChanged);
            // 
            // hideUStVA13BSpalteChk
            // 
            this.hideUStVA13BSpalteChk.AutoSize = true;
            this.hideUStVA13BSpalteChk.Dock = System.Windows.Forms.DockStyle.Top;
            this.hideUStVA13BSpalteChk.Location = new System.Drawing.Point(10, 370);
            this.hideUStVA13BSpalteChk.Name = "hideUStVA13BSpalteChk";
            this.hideUStVA13BSpalteChk.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.hideUStVA13BSpalteChk.Size = new System.Drawing.Size(457, 21);
            this.hideUStVA13BSpalteChk.TabIndex = 28;
            this.hideUStVA13BSpalteChk.Text = "Anzeige §13b UStG Spalte unterdrücken";
            this.hideUStVA13BSpalteChk.UseVisualStyleBackColor = true;
            this.hideUStVA13BSpalteChk.CheckedChanged += new System.EventHandler(this.settingsChks_CheckedChanged);
            // 
            // hideUStVAMinderungspalteChk
            // 
            this.hideUStVAMinderungspalteChk.AutoSize = true;
            this.hideUStVAMinderungspalteChk.Dock = System.Windows.Forms.DockStyle.Top;
            this.hideUStVAMinderungspalteChk.Location = new System.Drawing.Point(10, 349);
            this.hideUStVAMinderungspalteChk.Name = "hideUStVAMinderungspalteChk";
            this.hideUStVAMinderungspalteChk.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.hideUStVAMinderungspalteChk.Size = new System.Drawing.Size(457, 21);
            this.hideUStVAMinderungspalteChk.TabIndex = 32;
            this.hideUStVAMinderungspalteChk.Text = "Anzeige UStVA-Minderungspalte unterdrücken";
            this.hideUStVAMinderungspalteChk.UseVisualStyleBackColor = true;
            this.hideUStVAMinderungspalteChk.CheckedChanged += new System.EventHandler(this.settingsChks_CheckedChanged);
            // 
            // hideSondermeldungOSSSpalteChk
            // 
            this.hideSondermeldungOSSSpalteChk.AutoSize = true;
            this.hideSondermeldungOSSSpalteChk.Dock = System.Windows.Forms.DockStyle.Top;
            this.hideSondermeldungOSSSpalteChk.Location = new System.Drawing.Point(10, 307);
            this.hideSondermeldungOSSSpalteChk.Name = "hideSondermeldungOSSSpalteChk";
            this.hideSondermeldungOSSSpalteChk.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.hideSondermeldungOSSSpalteChk.Size = new System.Drawing.Size(457, 21);
            this.hideSondermeldungOSSSpalteChk.TabIndex = 36;
            this.hideSondermeldungOSSSpalteChk.Text = "Anzeige OSS (One-Stop-Shop) Spalte unterdrücken";
            this.hideSondermeldungOSSSpalteChk.UseVisualStyleBackColor = true;
            this.hideSondermeldungOSSSpalteChk.CheckedChanged += new System.EventHandler(this.settingsChks_CheckedChanged);
            // 
            // BuchungMaskeSettingsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(494, 548);
            this.Controls.Add(this.skyMasterVorschlagKeinBuchungstextChk);
            this.Controls.Add(this.pruefenMonatlicheAfaBuchungChk);
            this.Controls.Add(this.pruefenAuslUStIdChk);
            this.Controls.Add(this.divider5);
            this.Controls.Add(this.showInListKontoGegenkontoChk);
            this.Controls.Add(this.showInListKontoKontoChk);
            this.Controls.Add(this.divider4);
            this.Controls.Add(this.hideRechnungseingangspalteChk);
            this.Controls.Add(this.hideLeistungsdatumspalteChk);
            this.Controls.Add(this.hideUStIdNummerspalteChk);
            this.Controls.Add(this.hideUStVA13BSpalteChk);
            this.Controls.Add(this.hideUStVAMinderungspalteChk);
            this.Controls.Add(this.hideUStVAKorrekturspalteChk);
            this.Controls.Add(this.hideSondermeldungOSSSpalteChk);
            this.Controls.Add(this.hideKommentarspalteChk);
            this.Controls.Add(this.hideKorrekturspalteChk);
            this.Controls.Add(this.settingsSkontodatenVorgebenChk);
            this.Controls.Add(this.divider3);
            this.Controls.Add(this.settingsRemoveBeleg2Chk);
            this.Controls.Add(this.settingsRemoveTextPanel);
            this.Controls.Add(this.settingsRemoveKostenstelleChk);
            this.Controls.Add(this.divider2);
            this.Controls.Add(this.settingsIgnoreErlKredOrAufwDebChk);
            this.Controls.Add(this.settingsIgnoreKostenstelleEmptyChk);
            this.Controls.Add(this.settingsCheckFaelligkeitsdatumGutschriftChk);
            this.Controls.Add(this.settingsCheckOposBelegnummerChk);
            this.Controls.Add(this.settingsCheckOposBelegnummerDiffDatesChk);
            this.Controls.Add(this.divider1);
            this.Controls.Add(this.settingsIgnoreBeleg2Chk);
            this.Controls.Add(this.settingsIncreaseBeleg2Panel);
            this.Controls.Add(this.settingsIncreaseBeleg1Panel);
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(510, 400);
            this.Name = "BuchungMaskeSettingsForm";
            this.Padding = new System.Windows.Forms.Padding(10);
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Einstellungen Buchungsmaske";
            this.settingsIncreaseBeleg1Panel.ResumeLayout(false);
            this.settingsIncreaseBeleg1Panel.PerformLayout();
            this.settingsIncreaseBeleg2Panel.ResumeLayout(false);
            this.settingsIncreaseBeleg2Panel.PerformLayout();
            this.settingsRemoveTextPanel.ResumeLayout(false);
            this.settingsRemoveTextPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
