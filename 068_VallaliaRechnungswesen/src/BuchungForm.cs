/*
 * Hosts the booking window for one Mandant. It combines an entry mask for one booking, the list of
 * the fiscal year's bookings, balances for the mask's Konto and Gegenkonto, and a result block,
 * with toolbar entry points to the Kontoauszugsmanager (KAM) window, open-item offsetting, master
 * data dialogs and reports. OnShown checks privileges and the licence, picks the fiscal year and
 * creates the shared BuchungManagement, and then InitBuchungControls and Reload fill the controls
 * from it. In this form, a booking enters the mask only through DisplayEditBuchung, and
 * DisplayNewBuchung also goes through it. Saving, deleting and cancelling come back through the
 * mask's events. Server queries for account values, the result block, the KAM state and the
 * offsetting count run on background tasks, each guarded by a busy/reload flag pair and checked
 * again on the UI thread against the current year, period end and booking.
 */
using C1.Win.C1FlexGrid;
using Vallalia.BusinessObjects.Common;
using Vallalia.Common;
using Vallalia.Common.Controls;
using Vallalia.ComponentModel;
using Vallalia.Computing;
using Vallalia.Data;
using Vallalia.Data.Online;
using Vallalia.Data.Online.WebDocument;
using Vallalia.Fibu.Payments.UI.Views.Starters;
using Vallalia.Interfaces;
using Vallalia.Interfaces.Common;
using Vallalia.Interfaces.Fibu;
using Vallalia.Interfaces.Fibu.Common;
using Vallalia.Kanzlei;
using Vallalia.Korrespondenz.Web.Controls;
using Vallalia.Lizenzen;
using Vallalia.Rechnungswesen.KontoAuszugManager.Data;
using Vallalia.Rechnungswesen.KontoAuszugManager.Lib;
using Vallalia.Rechnungswesen.KontoAuszugManager.Lib.Models;
using Vallalia.Rechnungswesen.Kontoauszugsmanager;
using Vallalia.Rechnungswesen.Maske;
using Vallalia.Rechnungswesen.NewWizard;
using Vallalia.Rechnungswesen.Opos;
using Vallalia.Rechnungswesen.Sc;
using Vallalia.Rechnungswesen.UI;
using Vallalia.Rechnungswesen.UStVA;
using Vallalia.Rechnungswesen.Wpf.ViewModels;
using Vallalia.Security;
using DrariRia;
// using DrariRia.Common.UI; (declared nowhere; declaring it would hide Common in the DrariRia code)
using DrariRia.Online;
using DrariRia.UI.Models;
using DrariRia.UI.Views.Starters;
using Vallalia.WebClientLib;
using vallalia.WebClientLib.Services;
using Newtonsoft.Json;
using FibuCommands = Vallalia.Global.FibuCommands; // the KAM event's commands (076 Models has an enum of the same name)
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using DateTimeExtensions = Vallalia.Common.OsTools.Math.DateTimeExtensions;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Form that owns the mask, list, value and result controls declared at the end of the class.
    /// It also serves as the owner window passed to dialogs, message boxes and the
    /// BuchungMaskeManagement instances it creates.
    /// </summary>
    internal class BuchungForm : PositionedForm, System.Windows.Interop.IWin32Window
    {
        #region ctor

        /// <summary>
        /// Service clients handed in by the constructors. OnShown passes them to BuchungManagement,
        /// and Dispose sets them to null, so nothing may use them after disposal.
        /// </summary>
        FibuClientService fibuService;
        OposClientService oposService;
        DocumentClient documentServiceClient;
        FibuWindowManager fibuWindowManager;

        /// <summary>
        /// Mandant key used for the privilege checks in OnShown and KAMShow. The Mandant object
        /// itself is loaded later by LoadMandantAndWirtschaftsjahre.
        /// </summary>
        readonly long mandantId;
        /// <summary>
        /// Optional start hints for the fiscal year choice in OnShown. startWjId wins when it is
        /// above zero; otherwise startStichtag is used when it is not DateTime.MinValue. The public
        /// constructor that is not used leaves its field at the default value, which OnShown treats
        /// as unset.
        /// </summary>
        readonly long startWjId;
        readonly DateTime startStichtag;

        /// <summary>
        /// Created in OnShown only after the privilege and Mandant checks pass, so it is null
        /// before that and after Dispose. The async loaders and most handlers test it before use.
        /// </summary>
        BuchungManagement management;
        /// <summary>
        /// Set in the constructor and not reassigned in this class, so every comparison with
        /// Finanzbuchhaltung here takes the Finanzbuchhaltung path.
        /// </summary>
        BuchungBilanzTypen buchungstyp;
        /// <summary>
        /// Value kinds summed by the result block query and passed to the delete/sort dialog.
        /// </summary>
        IEnumerable<BuchungswertKennzeichen> buchungsarten;
        /// <summary>
        /// Kind given to each booking this form creates through management.CreateNew. It also
        /// filters the booking list, the number lookup and the result block.
        /// </summary>
        BuchungswertKennzeichen buchungsartForCreate;
        /// <summary>
        /// Modeless settings window kept in a field, so a second click brings the open window to
        /// the front instead of opening another one.
        /// </summary>
        BuchungMaskeSettingsForm settingsForm;
        /// <summary>
        /// The KAM window while it is open, otherwise null. KAMShow creates it, and KamForm_Closed
        /// and KAMClose reset it to null.
        /// </summary>
        KontoAuszugManager.Lib.MainWindow kamForm;

        /// <summary>
        /// Busy/reload flag pairs, one pair per background load. Busy is set while a task runs, and
        /// a call that arrives meanwhile only sets Reload. The completion callback runs on the UI
        /// thread, clears Busy, and starts exactly one new load if Reload was set. Three requests
        /// during one run therefore cause one follow-up load, not three.
        /// </summary>
        bool asyncErgebnisIsBusy;
        bool asyncErgebnisReload;
        bool asyncKtoWerteIsBusy;
        bool asyncKtoWerteReload;
        bool asyncKamBusy;
        bool asyncKamReload;
        bool asyncOposVerrechnungBusy;
        bool asyncOposVerrechnungReload;

        /// <summary>
        /// Shared setup for both public constructors. It runs before they store their start hint.
        /// </summary>
        private BuchungForm(FibuClientService fibuService, OposClientService oposService, DocumentClient documentServiceClient, FibuWindowManager fibuWindowManager, Mandant mandant)
        {
            InitializeComponent();
            // Replaces the designer font. Setting Font raises OnFontChanged when the new font
            // differs, and that handler renames the font family of the styled child controls.
            Font = SystemFonts.MessageBoxFont;
            Icon = Properties.Resources.vallalia_fibuclient;

            this.fibuService = fibuService;
            this.oposService = oposService;
            this.documentServiceClient = documentServiceClient;
            this.fibuWindowManager = fibuWindowManager;
            this.mandantId = mandant.Id;

            // This window always works in Buchhaltung mode with Plan and JVZ, and new bookings are
            // JVZ.
            buchungstyp = BuchungBilanzTypen.Finanzbuchhaltung;
            buchungsarten = new[]
            {
                BuchungswertKennzeichen.Plan, BuchungswertKennzeichen.JVZ
            };
            buchungsartForCreate = BuchungswertKennzeichen.JVZ;

            DescriptiveEnumConverter bilanzTypConverter = new DescriptiveEnumConverter(typeof(BuchungBilanzTypen));
            // The window title shows the Mandant's number and name.
            Text = String.Format("vallalia.onlinefibu: {1} - {2}", bilanzTypConverter.ConvertToString(buchungstyp), mandant.Nummer, mandant.Bezeichnung);

            // SkontodatenVorgeben als externes Control zum Konto-Feld der Maske hinzufügen:
            buchungMaskeControl.ControlsManagement.AddOutsideControl(buchungMaskeControl.ControlsManagement.GetEditControl(BuchungMaskeControlFields.Konto), skontodatenVorgebenControl);

            // These mask events drive the list filter (EntryLeave) and the KAM comment key
            // (EntryKeyPress). They are wired here, outside the designer code.
            buchungMaskeControl.ControlsManagement.EntryLeave += buchungMaskeControl_ControlsManagement_EntryLeave;
            buchungMaskeControl.ControlsManagement.EntryKeyPress += buchungMaskeControl_ControlsManagement_EntryKeyPress;
            // Runs before management exists, so it takes the showErgebnis path: the result block
            // starts visible and the skonto control starts hidden.
            VisibilitySkontodatenVorbelegen();
        }

        /// <summary>
        /// Opens on a given fiscal year id. OnShown falls back to the default year choice when that
        /// id matches no undeleted year.
        /// </summary>
        public BuchungForm(FibuClientService fibuService, OposClientService oposService, DocumentClient documentServiceClient, FibuWindowManager fibuWindowManager, Mandant mandant, long startWjId)
            : this(fibuService, oposService, documentServiceClient, fibuWindowManager, mandant)
        {
            this.startWjId = startWjId;
        }

        /// <summary>
        /// Opens on the fiscal year that contains startStichtag, with the same fallback in OnShown
        /// when no undeleted year contains it.
        /// </summary>
        public BuchungForm(FibuClientService fibuService, OposClientService oposService, DocumentClient documentServiceClient, FibuWindowManager fibuWindowManager, Mandant mandant, DateTime startStichtag) : this(fibuService, oposService, documentServiceClient, fibuWindowManager, mandant)
        {
            this.startStichtag = startStichtag;
        }

        #endregion

        #region properties

        /// <summary>
        /// Company selected in the toolbar combo, or null when the list is empty.
        /// firmaStripCb_SelectedIndexChanged copies its id into management.ActiveFirmaId.
        /// </summary>
        internal Firma ActiveFirma
        {
            get
            {
                return firmaStripCb.SelectedItem as Firma;
            }
        }

        /// <summary>
        /// Maps the booking type to the kind of account values to load. Any type other than the
        /// three listed gives None, for which loadBuchungKontenwerteTimer_Tick loads nothing. With
        /// the type set in the constructor this yields Fibu.
        /// </summary>
        KontenwertArt KontenwertArt
        {
            get
            {
                switch (buchungstyp)
                {
                    case BuchungBilanzTypen.Handelsbilanz:
                        return KontenwertArt.Bilanz;
                    case BuchungBilanzTypen.Steuerbilanz:
                        return KontenwertArt.BilanzST;
                    case BuchungBilanzTypen.Finanzbuchhaltung:
                        return KontenwertArt.Fibu;
                }
                return KontenwertArt.None;
            }
        }

        #endregion

        #region OnShown
        /// <summary>
        /// Initialises the form once it is visible, so message boxes have an owner. The steps run
        /// in order: privilege check, Mandant and year load, BuchungManagement, company list,
        /// licence check, control init and the first Reload. Each failed check shows a message and
        /// closes the form. An exception does the same through ClientExceptionHelper.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);

            //Cursor lästiges flackern entfernen
            Cursor cursor = this.Cursor;
            if (cursor != Cursors.WaitCursor) Cursor = cursor;

            try
            {
                this.SetStatus("Buchungsmaske wird initialisiert...");

                // StartFibu gates the whole window. The other two flags only enable the Kontoblatt
                // and Auswertungen buttons, and ProcessCmdKey checks Enabled before it triggers
                // them.
                var privs = fibuService.LoadMandantPrivileges(mandantId);
                if (!privs.StartFibu)
                {
                    MessageBox.Show(this, "Für diesen Mandanten wurde keine Berechtigung für die Finanzbuchhaltung erteilt.", "Keine Berechtigung für die Finanzbuchhaltung", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    this.Close();
                    return;
                }

                kontoblattStripBn.Enabled = privs.StartKontoblatt;
                auswertungenStripBn.Enabled = privs.StartAuswertungen;

                Mandant mand;
                List<Wirtschaftsjahr> wjs;
                if (!fibuService.LoadMandantAndWirtschaftsjahre(mandantId, out mand, out wjs))
                {
                    MessageBox.Show(this, "Mandant konnte nicht geladen werden.", "Konnte nicht geladen werden", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    this.Close();
                    return;
                }

                Wirtschaftsjahr wj = null;
                // Year choice starts with an exact id match, then the undeleted year containing
                // the start date. Deleted years are never taken.
                if (startWjId > 0)
                {
                    wj = wjs.Find(x => !x.Geloescht && x.Id == startWjId);
                }
                else if (startStichtag != DateTime.MinValue)
                {
                    wj = wjs.Find(x => !x.Geloescht && x.Beginndatum <= startStichtag && x.Endedatum >= startStichtag);
                }
                // Fallback: the first undeleted year, unless an undeleted year with status Aktuell
                // follows, in which case that year wins. Example: with A deleted, B open and C
                // Aktuell, the loop takes B first and then C at the break.
                if (wj == null)
                {
                    foreach (Wirtschaftsjahr item in wjs)
                    {
                        if (!item.Geloescht)
                        {
                            if (wj == null) wj = item;
                            if (item.StatusFiBu == WirtschaftsjahrStatus.Aktuell)
                            {
                                wj = item;
                                break;
                            }
                        }
                    }
                }
                // Only reached when no undeleted year exists.
                if (wj == null)
                {
                    MessageBox.Show(this, "Beim angegebenem Mandanten sind keine Wirtschaftsjahre vorhanden.", "Keine Wirtschaftsjahre vorhanden", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    this.Close();
                    return;
                }
                wjStripBn.Text = String.Format("{0:dd.MM.yyyy} - {1:dd.MM.yyyy}", wj.Beginndatum, wj.Endedatum);

                // BuchungManagement gets KAMInform as a callback. The two event subscriptions
                // below are removed again in Dispose.
                management = new BuchungManagement(fibuService, oposService, documentServiceClient, mand, wj, KAMInform);
                management.ZeitraumBisChanged += new EventHandler(management_ZeitraumBisChanged);
                management.MaskeSettingsPropertyChanged += management_MaskeSettingsPropertyChanged;

                List<Firma> firmens = fibuService.LoadAllowedFirmen();
                firmaStripCb.Items.Clear();
                firmaStripCb.Items.AddRange(firmens.ToArray());
                // Selecting index 0 raises SelectedIndexChanged. Because management already exists
                // at this point, the company id is stored at once.
                if (firmaStripCb.Items.Count > 0)
                {
                    firmaStripCb.SelectedIndex = 0;
                }

                // Check Lizenz
                if (!this.CheckLizenz(DateTime.Today, true, false))
                {
                    Close();
                    return;
                }

                // InitBuchungControls binds the controls to management and sets ZeitraumBis. The
                // result block then starts empty until Reload fills it through LoadErgebnisblock.
                InitBuchungControls();
                buchungErgebnisblockControl.Display(management.Wirtschaftsjahr, new BuchungBilanzTypen[] { }, new Dictionary<BuchungBilanzTypen, decimal>(), new Dictionary<BuchungBilanzTypen, decimal>(), buchungsartForCreate);

                // Paints the form before the synchronous Reload blocks the UI thread with server
                // calls.
                Refresh();
                Reload();
            }
            catch (Exception ex)
            {
                ClientExceptionHelper.ShowError(this, ex);
                Close();
            }
            finally
            {
                if (Cursor != cursor) Cursor = cursor;
            }

            SetStatus(string.Empty);
        }
        #endregion

        #region OnFormClosing
        /// <summary>
        /// Closes the KAM window and saves the mask settings only when no handler cancelled the
        /// closing. A failed save is shown but does not keep the form open.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);

            if (!e.Cancel)
            {
                try
                {
                    KAMClose(string.Empty);

                    if (management?.MaskeSettings != null)
                    {
                        management.FibuService.SaveMaskeSettings(management.MaskeSettings);
                    }
                }
                catch (Exception ex)
                {
                    ClientExceptionHelper.ShowError(this, ex);
                }
            }
        }
        #endregion

        #region OnMessage
        /// <summary>
        /// Window-wide shortcuts, active only once management has a fiscal year. Returning true
        /// consumes the key. Cases that break go on to base, so the focused control still gets the
        /// key, for example Ctrl+B outside the mask.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (management?.Wirtschaftsjahr == null || buchungstyp == BuchungBilanzTypen.Undefiniert)
                return base.ProcessCmdKey(ref msg, keyData);

            // Selects the Finanzbuchhaltung variant of the per-mode mask settings that are toggled
            // below.
            bool laufway = this.buchungstyp == BuchungBilanzTypen.Finanzbuchhaltung;

            switch (keyData)
            {
                // Toggles IncreaseBeleg2 from anywhere in the window. Ctrl+B below toggles
                // IncreaseBeleg1, but only while the mask has focus.
                case (Keys.Control | Keys.Shift | Keys.B):
                    if (management.MaskeSettings != null)
                    {
                        management.MaskeSettings.SetIncreaseBeleg2(laufway, !management.MaskeSettings.GetIncreaseBeleg2(laufway));
                        return true;
                    }
                    break;
                case (Keys.Control | Keys.Alt | Keys.K):
                    kamStripSplitBn.PerformButtonClick();
                    return true;
                case (Keys.Control | Keys.Alt | Keys.O):
                    oposVerrechnungToolStripButton.PerformClick();
                    return true;
                case (Keys.Control | Keys.Alt | Keys.Z):
                    zeitraumBisControl.Focus();
                    return true;
                case (Keys.Control | Keys.Alt | Keys.X):
                    settingsStripBn.PerformClick();
                    return true;
                case (Keys.Control | Keys.Alt | Keys.W):
                    wjStripBn.PerformClick();
                    return true;
                case (Keys.Control | Keys.Alt | Keys.R):
                    if (auswertungenStripBn.Enabled)
                    {
                        auswertungenStripBn.PerformClick();
                        return true;
                    }
                    break;
                // Opens the Kontoblatt only when the privilege enabled the button and the mask has
                // focus. Elsewhere the key passes on.
                case (Keys.Control | Keys.K):
                    if (kontoblattStripBn.Enabled && buchungMaskeControl.ContainsFocus)
                    {
                        kontoblattStripBn.PerformClick();
                        return true;
                    }
                    break;
                case (Keys.Control | Keys.F):
                    buchungenListControl.FocusBuchungsliste(true);
                    return true;
                case (Keys.Control | Keys.B):
                    if (management.MaskeSettings != null && buchungMaskeControl.ContainsFocus)
                    {
                        management.MaskeSettings.SetIncreaseBeleg1(laufway, !management.MaskeSettings.GetIncreaseBeleg1(laufway));
                        return true;
                    }
                    break;
                case (Keys.Control | Keys.T):
                    if (management.MaskeSettings != null && buchungMaskeControl.ContainsFocus)
                    {
                        management.MaskeSettings.SetRemoveText(laufway, !management.MaskeSettings.GetRemoveText(laufway));
                        return true;
                    }
                    break;
                case (Keys.Control | Keys.E):
                    buchungMaskeControl.FocusFirstNonReadonly();
                    return true;
                case (Keys.Control | Keys.P):
                    buchungenListControl.FocusBuchungsliste(false);
                    return true;
                // Reloads everything unless the mask has focus; there the key goes on to the mask.
                case (Keys.F5):
                    if (!buchungMaskeControl.ContainsFocus)
                    {
                        Reload();
                        return true;
                    }
                    break;
                // Shift+F1 opens one help topic by id, while plain F1 is the shortcut of the
                // Hilfethemen menu item.
                case (Keys.F1 | Keys.Shift):
                    ShowHelp(HelpNavigator.TopicId, "1029");
                    return true;
                default:
                    break;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }
        #endregion

        #region WirtschaftsjahrEnde
        /// <summary>
        /// End date of the current fiscal year, or DateTime.MinValue when there is none. Setting a
        /// date switches to the undeleted year that contains it. Setting DateTime.MinValue switches
        /// to the undeleted year with status Aktuell. If no year matches or the match is already
        /// current, nothing changes; otherwise the controls are initialised again and everything is
        /// reloaded.
        /// </summary>
        internal DateTime WirtschaftsjahrEnde
        {
            get
            {
                if (management == null || management.Wirtschaftsjahr == null)
                    return DateTime.MinValue;

                return management.Wirtschaftsjahr.Endedatum;
            }
            set
            {
                // Comparing with the current end date first means that assigning the same value
                // makes no server call.
                if (this.WirtschaftsjahrEnde != value)
                {
                    if (management == null || management.Mandant == null)
                        return;

                    List<Wirtschaftsjahr> wjs = management.FibuService.LoadMandantWirtschaftsjahre(management.Mandant.Id);
                    Wirtschaftsjahr wj = null;
                    if (value == DateTime.MinValue)
                    {
                        wj = wjs.Find(item => !item.Geloescht && item.StatusFiBu == WirtschaftsjahrStatus.Aktuell);
                    }
                    else
                    {
                        wj = wjs.Find(item => !item.Geloescht && item.Beginndatum <= value && item.Endedatum >= value);
                    }
                    if (wj != null)
                    {
                        if (management.Wirtschaftsjahr == null || management.Wirtschaftsjahr.Id != wj.Id)
                        {
                            management.Wirtschaftsjahr = wj;
                            wjStripBn.Text = String.Format("{0:dd.MM.yyyy} - {1:dd.MM.yyyy}", management.Wirtschaftsjahr.Beginndatum, management.Wirtschaftsjahr.Endedatum);

                            InitBuchungControls();
                            Reload();
                        }
                    }
                }
            }
        }

        #endregion

        #region CopySelectedBuchung
        /// <summary>
        /// Copies the booking selected in the list, including its Teilbuchungen, into a new unsaved
        /// booking shown in the mask. Yes copies with an origin note in Zusatztext, No copies
        /// without it, and Cancel aborts. Returns true only when the copy is displayed. A deleted
        /// or missing selection, a read-only mask and exceptions give false.
        /// </summary>
        bool CopySelectedBuchung()
        {
            try
            {
                BuchungBilanz orgBuchung = buchungenListControl.SelectedBuchung;
                if (orgBuchung == null || orgBuchung.Geloescht || buchungMaskeControl.CurrentMaskeManagement.ReadOnly())
                {
                    return false;
                }

                DialogResult dlgResult = MessageBox.Show(this, "Soll die markierte Buchung mit Ursprungsverweis kopiert werden ?", "Kopieren Buchung", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                if (dlgResult == DialogResult.Cancel)
                    return false;

                // Ids of the main and partial bookings that carry a SondermeldungOSS with a known
                // Umsatzart. Only these are queried, and with none the server call is skipped and
                // the empty dictionary stays.
                List<long> soffiBuchungIds = 
                    new IBuchung[] { orgBuchung }.Union<IBuchung>(orgBuchung.Teilbuchungen)
                    .OfType<IBuchung>()
                    .Where(x => x.SondermeldungOSS != null && x.SondermeldungOSS.Umsatzart != SondermeldungOSSUmsatzArten.Unknown)
                    .Select(x => x.Id)
                    .ToList();
                var soId2soffi = new Dictionary<long, BuchungSondermeldungOSS>();
                if (soffiBuchungIds.Count > 0)
                {
                    soId2soffi = management.FibuService.LoadLastSondermeldungOSS(soffiBuchungIds);
                }

                // The original is passed to CreateNew, and the fields below are then copied
                // explicitly.
                BuchungBilanz copeedBuchung = management.CreateNew(buchungstyp, buchungsartForCreate, orgBuchung, false, true);

                copeedBuchung.SteuerschluesselId = orgBuchung.SteuerschluesselId;
                copeedBuchung.Betrag = orgBuchung.Betrag;
                copeedBuchung.SollHaben = orgBuchung.SollHaben;
                copeedBuchung.SbExport = orgBuchung.SbExport;
                copeedBuchung.Ueberleitungsart = orgBuchung.Ueberleitungsart;
                copeedBuchung.Belegdatum = orgBuchung.Belegdatum;
                copeedBuchung.Leistungsdatum = orgBuchung.Leistungsdatum;
                copeedBuchung.Rechnungseingang = orgBuchung.Rechnungseingang;
                copeedBuchung.KostenstelleId = orgBuchung.KostenstelleId;
                copeedBuchung.KostentraegerId = orgBuchung.KostentraegerId;
                BuchungBilanzZusatzBetr zusBetr;
                // Of the extra amounts, only Steuerpflicht13b is carried over, with its amount,
                // tax key and account.
                if (((zusBetr = orgBuchung.ZusatzBetraege[BuchungBilZusatzBetraege.Steuerpflicht13b]) != null))
                {
                    var nZusBetr = copeedBuchung.ZusatzBetraege.CreateZusatz(BuchungBilZusatzBetraege.Steuerpflicht13b);
                    nZusBetr.Betrag = zusBetr.Betrag;
                    nZusBetr.SteuerschluesselId = zusBetr.SteuerschluesselId;
                    nZusBetr.KontoId = zusBetr.KontoId;
                }

                if (dlgResult == DialogResult.Yes)
                {
                    // Example: original number 17 gives Ursprüngliche Buchung: 17, followed by the
                    // original Zusatztext as returned by PrependText.
                    copeedBuchung.Zusatztext = String.Concat("Ursprüngliche Buchung: ", orgBuchung.Nummer, orgBuchung.Zusatztext.PrependText("\r\n"));
                }

                BuchungSondermeldungOSS soffi;
                // The OSS data comes from the last stored report loaded above, not from the
                // original booking object.
                if (soId2soffi.TryGetValue(orgBuchung.Id, out soffi) && soffi.Umsatzart != SondermeldungOSSUmsatzArten.Unknown)
                {
                    copeedBuchung.ZusatzInfo.SondermeldungOSS = BuchungZusatzInfoSondermeldungOSS.CreateFrom(soffi);
                }

                foreach (BuchungBilanzTeil item in orgBuchung.Teilbuchungen)
                {
                    BuchungBilanzTeil newTeilbuchung = copeedBuchung.CreateTeilbuchung();

                    newTeilbuchung.KontoId = item.KontoId;
                    newTeilbuchung.GKontoId = item.GKontoId;
                    newTeilbuchung.SteuerschluesselId = item.SteuerschluesselId;
                    newTeilbuchung.Betrag = item.Betrag;
                    newTeilbuchung.SollHaben = item.SollHaben;
                    newTeilbuchung.SbExport = item.SbExport;
                    newTeilbuchung.Ueberleitungsart = item.Ueberleitungsart;
                    newTeilbuchung.Belegdatum = item.Belegdatum;
                    newTeilbuchung.Leistungsdatum = item.Leistungsdatum;
                    newTeilbuchung.Rechnungseingang = item.Rechnungseingang;
                    newTeilbuchung.KostenstelleId = item.KostenstelleId;
                    newTeilbuchung.KostentraegerId = item.KostentraegerId;
                    if ((zusBetr = item.ZusatzBetraege[BuchungBilZusatzBetraege.Steuerpflicht13b]) != null)
                    {
                        var nZusBetr = newTeilbuchung.ZusatzBetraege.CreateZusatz(BuchungBilZusatzBetraege.Steuerpflicht13b);
                        nZusBetr.Betrag = zusBetr.Betrag;
                        nZusBetr.SteuerschluesselId = zusBetr.SteuerschluesselId;
                        nZusBetr.KontoId = zusBetr.KontoId;
                    }

                    if (dlgResult == DialogResult.Yes)
                    {
                        // Partial bookings name both the main and the partial number, for example
                        // 17/2 for partial 2 of booking 17.
                        newTeilbuchung.Zusatztext = String.Format("Ursprüngliche Buchung: {0}/{1} {2}", orgBuchung.Nummer, item.Nummer, item.Zusatztext.PrependText("\r\n"));
                    }

                    if (soId2soffi.TryGetValue(item.Id, out soffi) && soffi.Umsatzart != SondermeldungOSSUmsatzArten.Unknown)
                    {
                        newTeilbuchung.ZusatzInfo.SondermeldungOSS = BuchungZusatzInfoSondermeldungOSS.CreateFrom(soffi);
                    }

                    // Changed is cleared after each partial booking is filled, and below after the
                    // main booking.
                    newTeilbuchung.Changed = false;
                }

                copeedBuchung.Changed = false;
                // The copy has Id 0, so DisplayEditBuchung skips its checks for saved bookings.
                DisplayEditBuchung(copeedBuchung);

                return true;
            }
            catch (Exception ex)
            {
                ClientExceptionHelper.ShowError(this, ex);
            }
            return false;
        }
        #endregion

        #region OnFontChanged
        /// <summary>
        /// For every nested control whose font style is not Regular, sets a font with the form's
        /// family name and the control's own size and style. Regular controls are left unchanged.
        /// </summary>
        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);

            string fontName = this.Font.Name;
            // recursively call all controls which have a fixed font and change the name

            foreach (Control ctrl in GetFlatControls(this))
            {
                if (ctrl.Font != null && ctrl.Font.Style != FontStyle.Regular)
                {
                    ctrl.Font = new Font(fontName, ctrl.Font.Size, ctrl.Font.Style);
                }
            }
        }

        #endregion

        #region Init/Reload
        /// <summary>
        /// Binds every management-dependent control to the current fiscal year. It is called on
        /// first show and after each year switch, each time followed by Reload. It also starts the
        /// KAM and offsetting background checks.
        /// </summary>
        void InitBuchungControls()
        {
            InitZeitraumBis();
            buchungenListControl.Init(management);
            buchungMaskeControl.Init(management, buchungstyp);
            buchungMaskeKontenwerteControl.Init(management, buchungstyp, null);
            // The Kostenstelle/-träger display follows the year's Kostenstellen flag, and with no
            // year it is hidden.
            buchungMaskeKontenwerteControl.VisibleKostenstelleTraeger = management.Wirtschaftsjahr != null ? management.Wirtschaftsjahr.Kostenstellen : false;
            skontodatenVorgebenControl.Init(new BuchungMaskeKeys(), buchungstyp);

            LoadKamAsync();
            LoadOposVerrechnungAsync();
        }

        /// <summary>
        /// Restores the saved period end for this year and type before the control binds to it.
        /// Without settings or a year, DateTime.MinValue is used.
        /// </summary>
        void InitZeitraumBis()
        {
            if (management.MaskeSettings != null && management.Wirtschaftsjahr != null)
            {
                management.ZeitraumBis = management.MaskeSettings.GetZeitraumBis(management.Wirtschaftsjahr.Id, buchungstyp);
            }
            else
            {
                management.ZeitraumBis = DateTime.MinValue;
            }

            zeitraumBisControl.Init(management);

            // The label reads Periode: only for a Periodenbuchhaltung year in Finanzbuchhaltung.
            zeitraumBisLb.Text = (management.Wirtschaftsjahr != null && management.Wirtschaftsjahr.Periodenbuchhaltung && buchungstyp == BuchungBilanzTypen.Finanzbuchhaltung ? "Periode:" : "Zeitraum bis:");
        }

        /// <summary>
        /// Reloads the cache parts selected by the ReloadType flags, then always initialises
        /// management again, shows a new empty booking and reloads the list and result block.
        /// Unselected parts reuse management's current caches. Example: ReloadType.Sachkonten
        /// reuses the tax keys and cost centres, reloads only the Sachkonto accounts and skips
        /// Wirtschaftsgüter. ReloadType.None returns at once.
        /// </summary>
        void Reload(ReloadType type = ReloadType.All)
        {
            if (type == ReloadType.None)
                return;

            Dictionary<long, Steuerschluessel> steuerschluessels = management.SteuerschluesselById;
            Dictionary<long, KeyValuePair<long, string>> kostenstellenCache = management.KostenstelleNrBez;
            Dictionary<long, KeyValuePair<long, string>> kostentraegerCache = management.KostentraegerNrBez;

            if ((type & ReloadType.Steuerschluessel) == ReloadType.Steuerschluessel)
            {
                SetStatus("Steuerschlüssel werden geladen...");
                steuerschluessels = management.FibuService.GetSteuerschluessels(ArchivKennzeichnen.Vallalia).ToDictionary(x => x.Id, x => x);
            }

            if ((type & ReloadType.Kostenstellen) == ReloadType.Kostenstellen)
            {
                SetStatus("Kostenstellen/-träger werden geladen...");
                management.FibuService.LoadMandantKostenstellenTraegerNrBez(management.Mandant.Id, out kostenstellenCache, out kostentraegerCache);
            }

            // Queried on every reload, whatever the flags.
            bool hasVerrechnungskonten = management.FibuService.HasVerrechnungskontenzuordnung(management.Mandant.Id);

            // Konten laden
            var ktoTypes = new List<KontenTypen>();
            if ((type & ReloadType.Sachkonten) == ReloadType.Sachkonten)
                ktoTypes.Add(KontenTypen.Sachkonto);
            if ((type & ReloadType.Debitoren) == ReloadType.Debitoren)
                ktoTypes.Add(KontenTypen.Debitor);
            if ((type & ReloadType.Kreditoren) == ReloadType.Kreditoren)
                ktoTypes.Add(KontenTypen.Kreditor);

            // management.Init has to run before ReloadKonten and ReloadWirtschaftsgueter,
            // receiving the caches either reloaded or reused above.
            management.Init(steuerschluessels, kostenstellenCache, kostentraegerCache, hasVerrechnungskonten);
            if (ktoTypes.Count > 0)
            {
                SetStatus("Konten werden geladen...");
                management.ReloadKonten(ktoTypes);
            }

            if ((type & ReloadType.Wirtschaftsgueter) == ReloadType.Wirtschaftsgueter)
            {
                SetStatus("Wirtschaftsgüter werden geladen...");
                management.ReloadWirtschaftsgueter();
            }

            // Neue Buchung
            DisplayNewBuchung(false, false);
            ReloadBuchungenAndErgebnisblock();

            SetStatus(string.Empty);
        }

        /// <summary>
        /// Depth-first, pre-order walk: each control is yielded before its children, at any depth.
        /// </summary>
        IEnumerable<Control> GetFlatControls(Control startCtrl)
        {
            foreach (Control ctrl in startCtrl.Controls)
            {
                yield return ctrl;
                foreach (Control item in GetFlatControls(ctrl))
                {
                    yield return item;
                }
            }
        }
        #endregion

        #region DisplayBuchung
        /// <summary>
        /// Creates a new booking and shows it. With copyFromOldBuch, the booking currently in the
        /// mask serves as the template, but only if it belongs to the current fiscal year.
        /// copyFromOldBuchNotGKonto is passed through to CreateNew. Returns what DisplayEditBuchung
        /// returns.
        /// </summary>
        BuchungMaskeManagement DisplayNewBuchung(bool copyFromOldBuch, bool copyFromOldBuchNotGKonto)
        {
            BuchungBilanz oldBuchung = buchungMaskeControl.CurrentMaskeManagement != null ? buchungMaskeControl.CurrentMaskeManagement.BuchungHaupt : null;
            if (!copyFromOldBuch || (oldBuchung != null && oldBuchung.WirtschaftsjahrId != management.Wirtschaftsjahr.Id))
            {
                oldBuchung = null;
            }

            BuchungBilanz newBuchung = management.CreateNew(buchungstyp, buchungsartForCreate, oldBuchung, copyFromOldBuchNotGKonto, false);
            // Marks the booking as entered in this online dialog.
            newBuchung.Quelle = Buchungsquellen.DialogerfassungOnline;

            return DisplayEditBuchung(newBuchung);
        }

        /// <summary>
        /// Ids of zero or less are ignored.
        /// </summary>
        internal void GoToBuchung(long buchungId)
        {
            if (buchungId <= 0)
                return;

            buchungenListControl.GoToBuchung(buchungId);
        }

        /// <summary>
        /// A saved booking (Id above zero) is refused with a message if it is deleted, belongs to
        /// another Mandant or to another year; a new booking is shown instead. Returns the new
        /// BuchungMaskeManagement, or null while management lacks a Mandant or year. A null booking
        /// throws.
        /// </summary>
        internal BuchungMaskeManagement DisplayEditBuchung(BuchungBilanz buchung)
        {
            if (buchung == null)
                throw new ArgumentNullException("buchung");

            if (management == null || management.Mandant == null || management.Wirtschaftsjahr == null)
                return null;

            if (buchung.Id > 0)
            {
                if (buchung.Geloescht)
                {
                    MessageBox.Show(this, String.Format("Die Buchung {0} wurde mittlerweile gelöscht, eine Korrektur ist nicht mehr möglich.", buchung.Nummer), "Buchung wurde gelöscht", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return DisplayNewBuchung(false, false);
                }
                else
                {
                    if (buchung.MandantId != management.Mandant.Id)
                    {
                        MessageBox.Show(this, "Die Buchung stammt von einem anderen Mandanten und kann nur bei diesem bearbeitet werden.", "Buchung von anderem Mandanten", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return DisplayNewBuchung(false, false);
                    }
                    else if (buchung.WirtschaftsjahrId != management.Wirtschaftsjahr.Id)
                    {
                        MessageBox.Show(this, "Die Buchung stammt aus einem anderen Wirtschaftsjahr und kann nur in diesem bearbeitet werden.", "Buchung aus anderem Wirtschaftsjahr", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return DisplayNewBuchung(false, false);
                    }
                    else
                    {
                        // Repeats the Mandant and year test and adds the type. True means the
                        // booking is not edited, and a new one is shown instead.
                        bool buchUsableForInsert = (buchung.MandantId != management.Mandant.Id || buchung.WirtschaftsjahrId != management.Wirtschaftsjahr.Id || buchung.Typ != buchungstyp);
                        if (!buchUsableForInsert)
                        {
                            // A Minderung booking is edited only when the create kind is the same
                            // Minderung kind. With JVZ as the create kind it is replaced by a new
                            // booking.
                            if (buchung.BetragTyp == BuchungswertKennzeichen.IstMinderung || buchung.BetragTyp == BuchungswertKennzeichen.PlanMinderung)
                            {
                                if (buchung.BetragTyp != buchungsartForCreate)
                                {
                                    buchUsableForInsert = true;
                                }
                            }
                            // A Plan or JVZ booking is only edited while buchungsartForCreate is
                            // Plan or JVZ.
                            if (buchung.BetragTyp == BuchungswertKennzeichen.Plan || buchung.BetragTyp == BuchungswertKennzeichen.JVZ)
                            {
                                if (buchungsartForCreate != BuchungswertKennzeichen.Plan && buchungsartForCreate != BuchungswertKennzeichen.JVZ)
                                {
                                    buchUsableForInsert = true;
                                }
                            }
                        }

                        if (buchUsableForInsert)
                        {
                            return DisplayNewBuchung(false, false);
                        }
                    }
                }
            }
            // Detaches the form from the previous mask management so that its SetData no longer
            // reaches this form. The handler is attached to the new one further down.
            if (buchungMaskeControl.CurrentMaskeManagement != null)
            {
                buchungMaskeControl.CurrentMaskeManagement.SetData -= new EventHandler<BuchungMaskeSetEventArgs>(inputManagement_SetData);
            }

            // The new mask management receives this form as owner and KAMInform as its callback.
            var inputManagement = new BuchungMaskeManagement(this, new BuchungMaskeKeys(), management, buchung, KAMInform);
            buchungMaskeControl.DisplayBuchung(inputManagement);

            // In Periodenbuchhaltung the period follows the booking. A saved booking with a
            // Periodendatum sets ZeitraumBis to that date, and a new one restores the saved
            // setting. management_ZeitraumBisChanged avoids writing the booking's period back into
            // the settings.
            if (management.MaskeSettings != null && management.Wirtschaftsjahr != null && buchungstyp == BuchungBilanzTypen.Finanzbuchhaltung && management.Wirtschaftsjahr.Periodenbuchhaltung)
            {
                if (buchung.Id == 0 || buchung.Periodendatum == DateTime.MinValue)
                {
                    management.ZeitraumBis = management.MaskeSettings.GetZeitraumBis(management.Wirtschaftsjahr.Id, buchungstyp);
                }
                else
                {
                    management.ZeitraumBis = buchung.Periodendatum;
                }
            }

            // Schedules the account value load through the timer, then updates the skonto/result
            // area for the booking now shown.
            LoadBuchungKontenwerte();
            VisibilitySkontodatenVorbelegen();

            inputManagement.SetData += new EventHandler<BuchungMaskeSetEventArgs>(inputManagement_SetData);

            // Saved bookings pass two more checks after display: the UStVA Minderung check and the
            // split-group check. False from the first, or True or False from the second, replaces
            // the booking with a new one. When data changed, the list and result block reload
            // first. Any other split result keeps the booking in the mask.
            if (buchung.Id > 0)
            {
                if (!UStVAMinderungHandler.CheckShowDialogUStVAMinderung(this, management, buchung, false, out bool anyChanges))
                {
                    if(anyChanges) ReloadBuchungenAndErgebnisblock();
                    return DisplayNewBuchung(false, false);
                }
                switch (BuchungMaskeManagement.IsSplittVerbund(this, inputManagement, buchung, false))
                {
                    case BooleanDefaultable.True:
                        ReloadBuchungenAndErgebnisblock();
                        return DisplayNewBuchung(false, false);
                    case BooleanDefaultable.False:
                        return DisplayNewBuchung(false, false);
                }
            }
            else if (management.MaskeSettings?.ShowInListeBuchungKonto == BooleanDefaultable.True)
            {
                buchungenListControl.SetFilterDirectKontoGKonto(buchung.KontoId);
            }
            else if (management.MaskeSettings?.ShowInListeBuchungKonto == BooleanDefaultable.False)
            {
                buchungenListControl.SetFilterDirectKontoGKonto(buchung.GKontoId);
            }

            return inputManagement;
        }

        /// <summary>
        /// Refreshes the KAM split button in the background with two results: whether open KAM
        /// bookings exist and which unprocessed DTS statements exist. It runs only for
        /// Finanzbuchhaltung with an active Fibu mask and a loaded Mandant and year; otherwise the
        /// button is grey and disabled.
        /// </summary>
        private void LoadKamAsync()
        {
            void setVisibilityKam(bool kamEx, List<KeyValuePair<TransferDokument, string>> kamDts, bool enabled)
            {
                // Icon precedence: unprocessed DTS statements, then open KAM bookings (blue), else
                // grey. The DTS list is kept in the menu item's Tag for
                // kamInvalidDtsStripMenuItem_Click.
                kamStripSplitBn.Image = (kamDts != null ? Properties.Resources.kontoauszugmanager_16 : (kamEx ? Properties.Resources.k_blue : Properties.Resources.k_gray));
                kamStripSplitBn.Enabled = enabled;
                kamDtsToolStripMenuItem.Image = (kamDts != null ? Properties.Resources.WarningHS : null);
                kamDtsToolStripMenuItem.Enabled = (kamDts != null);
                kamDtsToolStripMenuItem.Tag = kamDts;

                // Also closes an open KAM window once the form has no year or no Finanzbuchhaltung
                // type.
                if (KAMMustClosed()) KAMClose(string.Empty);
            };

            // BeginInvoke below needs a window handle. Before the handle exists nothing is loaded,
            // and the call from InitBuchungControls in OnShown comes after handle creation.
            if (!IsHandleCreated)
                return;

            Mandant ms = management?.Mandant;
            Wirtschaftsjahr wj = management?.Wirtschaftsjahr;
            if (ms == null || wj == null)
            {
                setVisibilityKam(false, null, false);
                return;
            }
            if (buchungstyp != BuchungBilanzTypen.Finanzbuchhaltung || !management.IsFibuMaskeAktiv)
            {
                setVisibilityKam(false, null, false);
                return;
            }

            if (asyncKamBusy)
            {
                asyncKamReload = true;
                return;
            }
            asyncKamBusy = true;

            // Snapshot of the inputs. The completion compares it with the current state.
            DateTime zb = management.ZeitraumBis;
            Exception ex = null;
            bool kamEx = false;
            List<KeyValuePair<TransferDokument, string>> kamDts = null;

            Task.Factory.StartNew(() =>
            {
                try
                {
                    var ps = management.FibuService.LoadMandantPrivileges(ms.Id);
                    // Without this privilege the task returns inside try, so finally still posts
                    // the completion. The button then becomes grey but enabled.
                    if (!ps.StartKontoauszugmanagerInFibu)
                    {
                        return;
                    }

                    using (var kontoauszugsmanagerDataModel = new KontoauszugsmanagerDataModel(management.FibuService, ms, wj, zb))
                    {
                        // kamEx is true when at least one open KAM booking exists, and kamDts
                        // receives the DTS statements.
                        kamEx = kontoauszugsmanagerDataModel.OffeneKamBuchungen(wj, false, out kamDts) > 0L;
                    }
                }
                catch (Exception exp)
                {
                    ex = exp;
                }
                finally
                {
                    // Marshals the completion to the UI thread. A form that is being or has been
                    // disposed is ignored, which also leaves asyncKamBusy set.
                    BeginInvoke(new MethodInvoker(() =>
                    {
                        if (this.Disposing || this.IsDisposed) return;

                        asyncKamBusy = false;

                        if (asyncKamReload)
                        {
                            asyncKamReload = false;
                            LoadKamAsync();
                        }
                        else
                        {
                            // Keine änderung der übergebenen Parameter (weil ntl. Daten geändert und injiziert wurde):
                            if (this.management == null || ((wj?.Id ?? 0) != (this.management.Wirtschaftsjahr?.Id ?? 0) || buchungstyp != BuchungBilanzTypen.Finanzbuchhaltung || zb != this.management.ZeitraumBis))
                            {
                                // The inputs changed while loading (another year, period end or
                                // type, or no management). The result is discarded and a fresh
                                // load starts.
                                LoadKamAsync();
                            }
                            else
                            {
                                // An error is shown and leaves the button grey and disabled.
                                if (ex != null)
                                {
                                    ExceptionHandler.Show(this, ex);
                                    setVisibilityKam(false, null, false);
                                }
                                else
                                {
                                    setVisibilityKam(kamEx, kamDts, true);
                                }
                            }
                        }
                    }));
                }
            });
        }

        /// <summary>
        /// Wird einfach immer beim zeitraumBis setzen ausgeführt :-)
        /// </summary>
        private void LoadOposVerrechnungAsync()
        {
            // Counts possible OPOS offsettings up to ZeitraumBis in the background, with the same
            // busy/reload and stale check as LoadKamAsync. Without a handle, Mandant, year,
            // Finanzbuchhaltung type or active Fibu mask, it only shows the grey icon.
            if (!IsHandleCreated)
                return;

            Mandant ms = management?.Mandant;
            Wirtschaftsjahr wj = management?.Wirtschaftsjahr;
            if (ms == null || wj == null)
            {
                oposVerrechnungToolStripButton.Image = Properties.Resources.o_gray;
                oposVerrechnungToolStripButton.ToolTipText = "Keine Oposbelege zum verrechnen gefunden";
                return;
            }
            if (buchungstyp != BuchungBilanzTypen.Finanzbuchhaltung || !management.IsFibuMaskeAktiv)
            {
                oposVerrechnungToolStripButton.Image = Properties.Resources.o_gray;
                oposVerrechnungToolStripButton.ToolTipText = "Keine Oposbelege zum verrechnen gefunden";
                return;
            }

            if (asyncOposVerrechnungBusy)
            {
                asyncOposVerrechnungReload = true;
                return;
            }
            asyncOposVerrechnungBusy = true;

            // Plain values captured for the task and the stale check. Of these, only the year id
            // and ZeitraumBis are compared later.
            long mandId = ms.Id;
            long kontenplanId = wj.KontenplanId;
            long wjId = wj.Id;
            DateTime zb = management.ZeitraumBis;
            Exception ex = null;
            int oposCount = 0;

            Task.Factory.StartNew(() =>
            {
                try
                {
                    // Flattens the groups and counts their elements. Groups of 3 and 2 give 5,
                    // shown as Es können 5 Oposbelege verrechnet werden with the blue icon.
                    oposCount = management.FibuService.FindPossibleOposBalances(mandId, kontenplanId, zb).SelectMany(i => i).Count();
                }
                catch (Exception exp)
                {
                    ex = exp;
                }
                finally
                {
                    BeginInvoke(new MethodInvoker(() =>
                    {
                        if (this.Disposing || this.IsDisposed) return;

                        asyncOposVerrechnungBusy = false;

                        if (asyncOposVerrechnungReload)
                        {
                            asyncOposVerrechnungReload = false;
                            LoadOposVerrechnungAsync();
                        }
                        else
                        {
                            // Keine änderung der übergebenen Parameter (weil ntl. Daten geändert und injiziert wurde):
                            if (this.management == null || ((wjId) != (this.management.Wirtschaftsjahr?.Id ?? 0) || buchungstyp != BuchungBilanzTypen.Finanzbuchhaltung || zb != this.management.ZeitraumBis))
                            {
                                LoadOposVerrechnungAsync();
                            }
                            else
                            {
                                if (ex != null)
                                {
                                    ExceptionHandler.Show(this, ex);
                                    oposVerrechnungToolStripButton.Image = Properties.Resources.o_gray;
                                    oposVerrechnungToolStripButton.ToolTipText = "Keine Oposbelege zum verrechnen gefunden";
                                }
                                else
                                {
                                    oposVerrechnungToolStripButton.Image = (oposCount > 0 ? Properties.Resources.o_blue : Properties.Resources.o_gray);
                                    oposVerrechnungToolStripButton.ToolTipText = (oposCount > 0 ? String.Format("Es können {0} Oposbelege verrechnet werden", oposCount) : "Keine Oposbelege zum verrechnen gefunden");
                                }
                            }
                        }
                    }));
                }
            });
        }

        /// <summary>
        /// Opens the automatic offsetting dialog for the current year up to ZeitraumBis, and
        /// recounts when the dialog reports a change.
        /// </summary>
        private void oposVerrechnungToolStripButton_Click(object sender, EventArgs e)
        {
            var wj = this.management?.Wirtschaftsjahr;
            if (wj == null) return;
            var zb = this.management.ZeitraumBis;

            bool hasChanged = OposBelegStarter.ShowAutoVerrechnungDialog(this, wj, zb);
            if (hasChanged)
            {
                LoadOposVerrechnungAsync();
            }
        }

        /// <summary>
        /// Reloads the result block and, asynchronously, the booking list for the current type and
        /// create kind. Does nothing once the form is disposed.
        /// </summary>
        void ReloadBuchungenAndErgebnisblock()
        {
            if (IsDisposed) return;

            LoadErgebnisblock();
            buchungenListControl.LoadAndDisplayAsync(buchungstyp, buchungsartForCreate);
        }

        /// <summary>
        /// The type set starts with the form's type; outside Finanzbuchhaltung, the year's closing
        /// balance types are added. Without a Handels- or Steuerbilanz type, an empty block is
        /// shown and no query runs. That is always the case with the type fixed in the constructor.
        /// </summary>
        private void LoadErgebnisblock()
        {
            if (management == null || management.Wirtschaftsjahr == null)
            {
                return;
            }
            var blockTyps = new List<BuchungBilanzTypen> { buchungstyp } ;
            if (buchungstyp != BuchungBilanzTypen.Finanzbuchhaltung)
            {
                foreach (var item in management.Wirtschaftsjahr.AbschlussBilanz)
                {
                    if (item == BuchungBilanzTypen.Undefiniert || blockTyps.Contains(item)) continue;
                    blockTyps.Add(item);
                }
            }

            if (!blockTyps.Contains(BuchungBilanzTypen.Handelsbilanz) && !blockTyps.Contains(BuchungBilanzTypen.Steuerbilanz))
            {
                buchungErgebnisblockControl.Display(management.Wirtschaftsjahr, new BuchungBilanzTypen[] { }, new Dictionary<BuchungBilanzTypen, decimal>(), new Dictionary<BuchungBilanzTypen, decimal>(), buchungsartForCreate);
                return;
            }

            if (asyncErgebnisIsBusy)
            {
                asyncErgebnisReload = true;
                return;
            }
            // Shows the loading state before the task starts. The results arrive through Post.
            buchungErgebnisblockControl.DisplayLoading();
            asyncErgebnisIsBusy = true;

            // AsyncOperation captures the UI synchronization context here, so Post below runs the
            // callback on the UI thread.
            AsyncOperation _ao = AsyncOperationManager.CreateOperation(null);

            long mandId = management.Mandant.Id;
            long wjId = management.Wirtschaftsjahr.Id;
            BuchungBilanzTypen buchTyp = buchungstyp;
            BuchungswertKennzeichen buchArt = buchungsartForCreate;

            FibuClientService fibuService = management.FibuService;

            Task.Factory.StartNew(() =>
            {
                Dictionary<BuchungBilanzTypen, decimal> ergebnisErgebnisse = new Dictionary<BuchungBilanzTypen, decimal>();
                Dictionary<BuchungBilanzTypen, decimal> ergebnisSummen = new Dictionary<BuchungBilanzTypen, decimal>();

                // On error only a trace entry is written. The block is still displayed with
                // whatever dictionaries were assigned, which are empty if the first call failed.
                try
                {
                    ergebnisErgebnisse = fibuService.LoadSummeErgebnis(mandId, wjId, blockTyps);
                    ergebnisSummen = fibuService.LoadSummeBuchungsart(mandId, wjId, blockTyps, buchungsarten);
                }
                catch (Exception exp)
                {
                    Trace.TraceError(exp.Message);
                }

                _ao.Post(delegate (object oo)
                {
                    if (this.IsDisposed) return;

                    asyncErgebnisIsBusy = false;

                    if (asyncErgebnisReload)
                    {
                        asyncErgebnisReload = false;
                        LoadErgebnisblock();
                    }
                    else
                    {
                        if (management == null)
                            return;

                        //Reload Data
                        if (mandId != management.Mandant.Id || wjId != management.Wirtschaftsjahr.Id)
                        {
                            // The Mandant or year switched during the load, so the result is
                            // discarded and loaded again. A change of type or create kind below
                            // does the same.
                            LoadErgebnisblock();
                            return;
                        }
                        else if (buchTyp != buchungstyp || buchArt != buchungsartForCreate)
                        {
                            LoadErgebnisblock();
                            return;
                        }

                        buchungErgebnisblockControl.Display(management.Wirtschaftsjahr, blockTyps.ToArray(), ergebnisSummen, ergebnisErgebnisse, buchArt);
                    }
                }, null);
            });
        }

        /// <summary>
        /// Shows the skonto control instead of the result block when all of these hold: the mask
        /// holds a booking with Konto and Gegenkonto, skonto presets are switched on, the Fibu mask
        /// is active, and GetKontenZuweisung picks a side. Returns true when the skonto control is
        /// shown. On every path that returns false, finally shows the result block and clears the
        /// skonto control.
        /// </summary>
        bool VisibilitySkontodatenVorbelegen()
        {
            bool showErgebnis = false;
            try
            {
                if (
                    management?.MaskeSettings == null ||
                    !management.MaskeSettings.SkontodatenVorgeben ||
                    !management.IsFibuMaskeAktiv ||
                    buchungMaskeControl?.CurrentMaskeManagement.BuchungHaupt == null ||
                    buchungMaskeControl.CurrentMaskeManagement.Buchung.KontoId == 0 ||
                    buchungMaskeControl.CurrentMaskeManagement.Buchung.GKontoId == 0
                    )
                {
                    showErgebnis = true;
                    return false;
                }

                Konto konto = buchungMaskeControl.CurrentMaskeManagement.Buchung.Konto;
                // Falls back to the management's account cache when the booking holds only the id.
                if (konto == null)
                    management.CheckLoadKonten(new[] { buchungMaskeControl.CurrentMaskeManagement.Buchung.KontoId }).TryGetValue(buchungMaskeControl.CurrentMaskeManagement.Buchung.KontoId, out konto);
                Konto gkonto = buchungMaskeControl.CurrentMaskeManagement.Buchung.GKonto;
                if (gkonto == null)
                    management.CheckLoadKonten(new[] { buchungMaskeControl.CurrentMaskeManagement.Buchung.GKontoId }).TryGetValue(buchungMaskeControl.CurrentMaskeManagement.Buchung.GKontoId, out gkonto);

                // Neither side is a Personenkonto, so no presets apply.
                if (!(konto is Personenkonto) && !(gkonto is Personenkonto))
                {
                    // --> Keine Skontodaten vorgeben ausblenden
                    showErgebnis = true;
                    return false;
                }

                // Konto takes precedence over Gegenkonto when both flags are set.
                var firstKbigOnly = management.GetKontenZuweisung(buchungMaskeControl.CurrentMaskeManagement.Buchung, false, true);

                if (firstKbigOnly.HasFlag(BuchungKontenzuweisungen.Konto))
                {
                    this.buchungErgebnisblockControl.Visible = false;
                    // The cast gives null if the chosen side is not a Personenkonto.
                    this.skontodatenVorgebenControl.Konto = konto as Personenkonto;
                    this.skontodatenVorgebenControl.Buchung = buchungMaskeControl.CurrentMaskeManagement.BuchungHaupt;
                    this.skontodatenVorgebenControl.Visible = true;
                    return true;
                }
                else if (firstKbigOnly.HasFlag(BuchungKontenzuweisungen.Gegenkonto))
                {
                    this.buchungErgebnisblockControl.Visible = false;
                    this.skontodatenVorgebenControl.Konto = gkonto as Personenkonto;
                    this.skontodatenVorgebenControl.Buchung = buchungMaskeControl.CurrentMaskeManagement.BuchungHaupt;
                    this.skontodatenVorgebenControl.Visible = true;
                    return true;
                }
                else
                {
                    showErgebnis = true;
                    return false;
                }
            }
            finally
            {
                if (showErgebnis)
                {
                    this.buchungErgebnisblockControl.Visible = true;
                    this.skontodatenVorgebenControl.Konto = null;
                    this.skontodatenVorgebenControl.Buchung = null;
                    this.skontodatenVorgebenControl.Visible = false;
                }
            }
        }
        #endregion

        #region LoadKontenwerte
        /// <summary>
        /// Debounces the account value load. Stopping and restarting the 200 ms timer means that
        /// several calls within 200 ms, for example from entering Konto and then Gegenkonto, lead
        /// to a single tick.
        /// </summary>
        void LoadBuchungKontenwerte()
        {
            this.loadBuchungKontenwerteTimer.Stop();
            this.loadBuchungKontenwerteTimer.Start();
        }

        /// <summary>
        /// Loads balances and open-item sums for the mask's Konto and Gegenkonto. Values already
        /// shown for an account are reused, and only other ids are fetched on a background task,
        /// one parallel call per account. The UI thread then checks that the same booking and value
        /// kind are still current before showing the values.
        /// </summary>
        private void loadBuchungKontenwerteTimer_Tick(object sender, EventArgs e)
        {
            this.loadBuchungKontenwerteTimer.Stop();
            if (this.buchungMaskeControl.CurrentMaskeManagement == null || this.buchungMaskeControl.CurrentMaskeManagement.BuchungHaupt == null)
            {
                return;
            }

            // A load is already running, and its completion restarts the timer once.
            if (this.asyncKtoWerteIsBusy)
            {
                this.asyncKtoWerteReload = true;
                return;
            }

            try
            {
                BuchungBilanz buchung = this.buchungMaskeControl.CurrentMaskeManagement.BuchungHaupt;

                // Each account currently displayed keeps its loaded value. Example: Konto id 1200
                // is shown and the Gegenkonto changes to id 8400. werte then holds 1200, only 8400
                // is loaded, and the Gegenkonto display is cleared meanwhile.
                var werte = new Dictionary<long, KeyValuePair<Kontowert, decimal?>>();
                if (this.buchungMaskeKontenwerteControl.Konto != null && !werte.ContainsKey(this.buchungMaskeKontenwerteControl.Konto.KontoId))
                {
                    werte.Add(this.buchungMaskeKontenwerteControl.Konto.KontoId, new KeyValuePair<Kontowert, decimal?>(this.buchungMaskeKontenwerteControl.Konto, this.buchungMaskeKontenwerteControl.OposKonto));
                }
                if (this.buchungMaskeKontenwerteControl.GKonto != null && !werte.ContainsKey(this.buchungMaskeKontenwerteControl.GKonto.KontoId))
                {
                    werte.Add(this.buchungMaskeKontenwerteControl.GKonto.KontoId, new KeyValuePair<Kontowert, decimal?>(this.buchungMaskeKontenwerteControl.GKonto, this.buchungMaskeKontenwerteControl.OposGKonto));
                }

                List<long> loadKtoIds = new List<long>();

                if (buchung.KontoId != 0 && !werte.ContainsKey(buchung.KontoId) && !loadKtoIds.Contains(buchung.KontoId))
                {
                    loadKtoIds.Add(buchung.KontoId);

                    this.buchungMaskeKontenwerteControl.Konto = null;
                    this.buchungMaskeKontenwerteControl.OposKonto = null;
                }
                if (buchung.GKontoId != 0 && !werte.ContainsKey(buchung.GKontoId) && !loadKtoIds.Contains(buchung.GKontoId))
                {
                    loadKtoIds.Add(buchung.GKontoId);

                    this.buchungMaskeKontenwerteControl.GKonto = null;
                    this.buchungMaskeKontenwerteControl.OposGKonto = null;
                }

                loadKtoIds = loadKtoIds.Distinct().Where(x => x != 0).ToList();

                this.asyncKtoWerteIsBusy = true;
                this.buchungMaskeKontenwerteControl.LoadingView = true;

                AsyncOperation ao = AsyncOperationManager.CreateOperation(null);

                // Captured on the UI thread. The completion compares it with the current
                // KontenwertArt.
                KontenwertArt art = this.KontenwertArt;

                bool isFibuMaskeAktiv = management.IsFibuMaskeAktiv;
                FibuClientService fibuService = this.management.FibuService;
                OposClientService oposService = this.management.OposService;

                DateTime zeitraumBeginn = this.management.Wirtschaftsjahr.Beginndatum;
                DateTime zeitraumEnde = this.management.ZeitraumBis;
                // The value window runs from the year's start to ZeitraumBis. A ZeitraumBis
                // outside the year, including DateTime.MinValue, falls back to the year end.
                if (zeitraumEnde < this.management.Wirtschaftsjahr.Beginndatum || zeitraumEnde > this.management.Wirtschaftsjahr.Endedatum)
                {
                    zeitraumEnde = this.management.Wirtschaftsjahr.Endedatum;
                }

                Task.Factory.StartNew(() =>
                {
                    var dictWerteKto = new Dictionary<long, Kontowert>();
                    var dictWerteOp = new Dictionary<long, decimal>();
                    // With KontenwertArt.None nothing is loaded, and the control only gets the
                    // reused entries.
                    if (loadKtoIds.Count > 0 && art != KontenwertArt.None)
                    {
                        try
                        {
                        // Each account is loaded separately. The locks serialise the writes from
                        // the parallel workers into the shared dictionaries.
                        Parallel.ForEach(loadKtoIds, ktoId =>
                        {
                            var wertKtoS = fibuService.LoadKontenwerteStichtag(new[] { ktoId }, buchung.MandantId, zeitraumBeginn, zeitraumEnde, this.buchungstyp);
                            lock (dictWerteKto)
                            {
                                foreach (var item in wertKtoS.Values)
                                {
                                    dictWerteKto[item.KontoId] = item;
                                }
                            }
                            // Open items are loaded only with an active Fibu mask and for accounts
                            // flagged AnzeigeOpos. Their value is the sum of Rest over all
                            // receipts.
                            if (isFibuMaskeAktiv && fibuService.LoadKonten(buchung.MandantId, new[] { ktoId }).TryGetValue(ktoId, out Konto konto) && konto.AnzeigeOpos)
                            {
                                var wertOposS = oposService.LoadOposKontoSumByKontenIds(buchung.MandantId, null, zeitraumEnde, new[] { ktoId }.ToDictionary(x => x, x => new List<string>()), false, 0L).ToDictionary(x => x.Key, x => x.Value.Belege.Sum(y => y.Value.Rest));
                                lock (dictWerteOp)
                                {
                                    foreach (var item in wertOposS)
                                    {
                                        dictWerteOp[item.Key] = item.Value;
                                    }
                                }
                            }
                        });

                        // An account with no returned values still gets an empty Kontowert with
                        // its id, and a null open-item value when none was loaded.
                        foreach (var ktoId in loadKtoIds)
                        {
                            if (!dictWerteKto.TryGetValue(ktoId, out Kontowert ktoWert))
                            {
                                ktoWert = new Kontowert() { KontoId = ktoId };
                            }
                            decimal? opos = null;
                            if (dictWerteOp.TryGetValue(ktoId, out decimal ktoOpos))
                            {
                                opos = ktoOpos;
                            }
                            if (!werte.ContainsKey(ktoId))
                            {
                                werte.Add(ktoId, new KeyValuePair<Kontowert, decimal?>(ktoWert, opos));
                            }
                        }
                        }
                        catch (Exception exp)
                        {
                            // A failed load is only traced, and the completion below still runs.
                            Trace.TraceError(exp.Message);
                        }
                    }

                    ao.Post(new SendOrPostCallback(delegate (object oo)
                    {
                        if (this.IsDisposed)
                        {
                            return;
                        }

                        // Cleared first, so a load requested from here can start.
                        this.asyncKtoWerteIsBusy = false;
                        this.buchungMaskeKontenwerteControl.LoadingView = false;
                        if (this.asyncKtoWerteReload)
                        {
                            this.asyncKtoWerteReload = false;
                            LoadBuchungKontenwerte();
                        }
                        else
                        {
                            // Validate !

                            if (this.buchungMaskeControl.CurrentMaskeManagement == null || this.buchungMaskeControl.CurrentMaskeManagement.BuchungHaupt == null)
                            {
                                return;
                            }
                            // Another booking is now in the mask (different TemporaryGuid), so the
                            // load is rescheduled for it instead of showing these values.
                            if (this.buchungMaskeControl.CurrentMaskeManagement.BuchungHaupt.TemporaryGuid != buchung.TemporaryGuid)
                            {
                                this.LoadBuchungKontenwerte();
                                return;
                            }
                            if (art != this.KontenwertArt)
                            {
                                this.LoadBuchungKontenwerte();
                                return;
                            }

                            this.buchungMaskeKontenwerteControl.Buchung = buchungMaskeControl.CurrentMaskeManagement.BuchungHaupt;

                            KeyValuePair<Kontowert, decimal?> ktoWert = new KeyValuePair<Kontowert, decimal?>();
                            // An id missing from werte yields the default pair, which clears that
                            // side of the display.
                            werte.TryGetValue(buchung.KontoId, out ktoWert);
                            this.buchungMaskeKontenwerteControl.Konto = ktoWert.Key;
                            this.buchungMaskeKontenwerteControl.OposKonto = ktoWert.Value;

                            werte.TryGetValue(buchung.GKontoId, out ktoWert);
                            this.buchungMaskeKontenwerteControl.GKonto = ktoWert.Key;
                            this.buchungMaskeKontenwerteControl.OposGKonto = ktoWert.Value;

                            this.buchungMaskeKontenwerteControl.RefreshView();
                        }
                    }), null);
                });
            }
            catch (Exception exp)
            {
                // Only exceptions thrown while preparing the task reach here. The load's own
                // errors are traced inside the task.
                ExceptionHandler.Show(this, exp);
            }
        }
        #endregion

        #region EventHandler
        /// <summary>
        /// Updates the status text only when it changes. Refresh repaints at once, because the
        /// loads that follow run on the UI thread and would otherwise delay painting.
        /// </summary>
        void SetStatus(string text)
        {
            if (statusStripStatusLlb.Text != text)
            {
                statusStripStatusLlb.Text = text;
                statusStrip.Refresh();
            }
        }

        /// <summary>
        /// Called for each field write in the mask. Only Konto and Gegenkonto changes reload
        /// values; every write refreshes the value display and the skonto area.
        /// </summary>
        private void inputManagement_SetData(object sender, BuchungMaskeSetEventArgs e)
        {
            if (e.Entry == BuchungMaskeControlFields.Konto || e.Entry == BuchungMaskeControlFields.GKonto)
            {
                LoadBuchungKontenwerte();
            }
            buchungMaskeKontenwerteControl.Buchung = buchungMaskeControl.CurrentMaskeManagement?.BuchungHaupt;
            buchungMaskeKontenwerteControl.RefreshView();

            VisibilitySkontodatenVorbelegen();
        }

        /// <summary>
        /// Reacts to a new period end. It stores the end as a setting, resets the displayed account
        /// values, restarts the value, KAM and offsetting loads, and informs an open KAM window.
        /// </summary>
        private void management_ZeitraumBisChanged(object sender, EventArgs e)
        {
            if (management == null || management.Wirtschaftsjahr == null || management.MaskeSettings == null || buchungMaskeControl.CurrentMaskeManagement == null)
            {
                return;
            }
            // Not stored while a saved booking is edited in a Periodenbuchhaltung
            // Finanzbuchhaltung year, because there ZeitraumBis was taken from the booking's
            // Periodendatum.
            if (buchungMaskeControl.CurrentMaskeManagement.BuchungHaupt.Id == 0 || buchungstyp != BuchungBilanzTypen.Finanzbuchhaltung || !buchungMaskeControl.CurrentMaskeManagement.Wirtschaftsjahr.Periodenbuchhaltung)
            {
                management.MaskeSettings.SetZeitraumBis(management.Wirtschaftsjahr.Id, management.ZeitraumBis, buchungstyp);
            }

            // Clearing both forces the value load to fetch them again for the new period instead
            // of reusing the old values.
            this.buchungMaskeKontenwerteControl.Konto = null;
            this.buchungMaskeKontenwerteControl.GKonto = null;
            LoadBuchungKontenwerte();

            LoadKamAsync(); //Zeitraum bis betreffend
            LoadOposVerrechnungAsync(); //Zeitraum bis betreffend

            kamForm?.InformNewZeitraum(management.Wirtschaftsjahr, management.ZeitraumBis);
        }

        private void zeitraumBisControl_KeyReturnPressed(object sender, EventArgs e)
        {
            buchungMaskeControl.Focus();
        }

        /// <summary>
        /// Only the SkontodatenVorgeben switch affects this form directly.
        /// </summary>
        private void management_MaskeSettingsPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(BuchungMaskeSettings.SkontodatenVorgeben))
            {
                VisibilitySkontodatenVorbelegen();
            }
        }

        /// <summary>
        /// The current booking is captured before the dialog, because Reload replaces the mask
        /// content with a new booking. Afterwards the booking is shown again with references to the
        /// reloaded accounts.
        /// </summary>
        private void sachkontenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (management.Mandant == null)
                return;

            BuchungBilanz buchung = GetCurrentBuchung();
            bool needReload = KontoDialogStarter.ShowMandantSachkontenDialog(this, management.Mandant.Id, management.Wirtschaftsjahr, false, true);
            if (needReload)
            {
                Reload(ReloadType.Sachkonten);
                if (buchung != null)
                {
                    SetCurrentBuchung(buchung, true);
                }
            }
        }

        private void debitorenKreditorenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (management.Mandant == null)
                return;

            BuchungBilanz buchung = GetCurrentBuchung();
            bool needReload = KontoDialogStarter.ShowPersonenkontenDialog(this, management.Mandant.Id, management.Wirtschaftsjahr, false, false, true);
            if (needReload)
            {
                Reload(ReloadType.Debitoren | ReloadType.Kreditoren);
                if (buchung != null)
                {
                    SetCurrentBuchung(buchung, true);
                }
            }
        }

        /// <summary>
        /// Decides the account kind by looking the id up in the Sachkonten, Debitoren and
        /// Kreditoren caches. An id found in none opens no dialog.
        /// </summary>
        private void buchungMaskeKontenwerteControl_ShowKontoStamm(object sender, BuchungMaskeKontenwerteControl.ShowKontoEventArgs e)
        {
            bool isSachkonto = management.Sachkonten.Any(x => x.Key == e.KontoId);
            bool isPersonenkonto = management.Debitoren.Any(x => x.Key == e.KontoId) || management.Kreditoren.Any(x => x.Key == e.KontoId);

            bool needReload = false;
            BuchungBilanz buchung = GetCurrentBuchung();
            if (isSachkonto)
            {
                needReload = (KontoDialogStarter.ShowSachkontoEditDialog(this, e.KontoId, management.Mandant.Id, new SachkontoEditOptionsModel()
                {
                    Wirtschaftsjahr = this.management.Wirtschaftsjahr
                })
                == true);
                if (needReload)
                {
                    Reload(ReloadType.Sachkonten);
                    if (buchung != null)
                    {
                        SetCurrentBuchung(buchung, true);
                    }
                }
            }
            else if (isPersonenkonto)
            {
                needReload = KontoDialogStarter.ShowPersonenkontoEditDialog(this, management.Mandant.Id, e.KontoId) == true;
                if (needReload)
                {
                    Reload(ReloadType.Debitoren | ReloadType.Kreditoren);
                    if (buchung != null)
                    {
                        SetCurrentBuchung(buchung, true);
                    }
                }
            }
        }

        /// <summary>
        /// Switches to the year with the given id from the list. An unknown id or the current year
        /// leaves everything as it is.
        /// </summary>
        void DisplayWj(long wjId, List<Wirtschaftsjahr> wjs)
        {
            Wirtschaftsjahr item = wjs.Find(x => x.Id == wjId);
            if (item != null && item.Id != management.Wirtschaftsjahr.Id)
            {
                management.Wirtschaftsjahr = item;
                wjStripBn.Text = string.Format("{0:dd.MM.yyyy} - {1:dd.MM.yyyy}", management.Wirtschaftsjahr.Beginndatum, management.Wirtschaftsjahr.Endedatum);

                InitBuchungControls();
                Reload();
            }
        }

        #region PublicMethods
        /// <summary>
        /// Main booking currently in the mask, or null.
        /// </summary>
        public BuchungBilanz GetCurrentBuchung()
        {
            return buchungMaskeControl.CurrentMaskeManagement?.BuchungHaupt;
        }

        /// <summary>
        /// Shows a booking, optionally pointing its references at management's cached objects
        /// first. Mandant and year are replaced when the ids match; Konto, Gegenkonto and tax key
        /// are replaced when found in the caches. Only references that were already set are
        /// replaced. BeginInit/EndInit bracket each item's changes, also on exceptions.
        /// </summary>
        public void SetCurrentBuchung(BuchungBilanz buchung, bool refreshReferencesWithCurrentCache)
        {
            if (buchung == null)
                throw new ArgumentNullException("buchung");

            if (refreshReferencesWithCurrentCache)
            {
                foreach (var item in new BuchungBilanzBase[] { buchung }.Union(buchung.Teilbuchungen))
                {
                    item.BeginInit();
                    try
                    {
                        if (item.Mandant != null && item.MandantId == management.Mandant.Id)
                        {
                            item.Mandant = management.Mandant;
                        }
                        if (item.Wirtschaftsjahr != null && item.WirtschaftsjahrId == management.Wirtschaftsjahr.Id)
                        {
                            item.Wirtschaftsjahr = management.Wirtschaftsjahr;
                        }

                        if (item.Konto != null && management.CheckLoadKonten(new[] { item.KontoId }).TryGetValue(item.KontoId, out Konto konto))
                        {
                            item.Konto = konto;
                        }
                        if (item.GKonto != null && management.CheckLoadKonten(new[] { item.GKontoId }).TryGetValue(item.GKontoId, out Konto gKonto))
                        {
                            item.GKonto = gKonto;
                        }

                        if (item.Steuerschluessel != null && management.SteuerschluesselById.TryGetValue(item.SteuerschluesselId, out Steuerschluessel ast))
                        {
                            item.Steuerschluessel = ast;
                        }
                    }
                    finally
                    {
                        item.EndInit();
                    }
                }
            }

            DisplayEditBuchung(buchung);
        }

        #endregion

        #endregion

        #region Kontoauszugsmanager

        /// <summary>
        /// True when no year is loaded or the type is not Finanzbuchhaltung.
        /// </summary>
        bool KAMMustClosed()
        {
            if (management == null || management.Wirtschaftsjahr == null)
                return true;
            if (buchungstyp != BuchungBilanzTypen.Finanzbuchhaltung)
                return true;

            return false;
        }

        /// <summary>
        /// Opens the KAM window or brings an open one to the front. It requires a Mandant, a year,
        /// Finanzbuchhaltung and the StartKontoauszugmanagerInFibu privilege. Every path returns
        /// false.
        /// </summary>
        bool KAMShow()
        {
            if (management == null || management.Mandant == null || management.Wirtschaftsjahr == null)
                return false;
            if (buchungstyp != BuchungBilanzTypen.Finanzbuchhaltung)
                return false;

            var privs = management.FibuService.LoadMandantPrivileges(mandantId);
            if (!privs.StartKontoauszugmanagerInFibu)
            {
                AccessDeniedDialog.ShowDialog(this);
                return false;
            }

            if (kamForm == null)
            {
                // Default position: left edge of this form at its vertical middle. Example: a form
                // at X 100, Y 200 with height 600 gives position 100/500, height 300 and the
                // form's width.
                Point parentRelative = new Point(this.Location.X, this.Location.Y + this.Height / 2);
                if (this.Parent != null)
                {
                    parentRelative = this.Parent.PointToScreen(parentRelative);
                }

                kamForm = KontoauszugsmanagerWindowManager.Create(management.FibuService, Handle, management);
                // Lets keyboard input reach the WPF window while it runs modeless next to
                // WinForms.
                System.Windows.Forms.Integration.ElementHost.EnableModelessKeyboardInterop(kamForm);
                kamForm.KamEvent += kamForm_KamEvent;
                kamForm.Closed += KamForm_Closed;

                // Holding Ctrl, or having no saved window settings, applies the default size and
                // position.
                if (System.Windows.Input.Keyboard.IsKeyDown(System.Windows.Input.Key.LeftCtrl) || System.Windows.Input.Keyboard.IsKeyDown(System.Windows.Input.Key.RightCtrl) || !KontoauszugsmanagerWindowManager.LoadWindowSettings(kamForm))
                {
                    kamForm.Width = this.Width;
                    kamForm.Height = this.Height / 2d;
                    kamForm.Show();
                    kamForm.Left = parentRelative.X;
                    kamForm.Top = parentRelative.Y;
                }
            }
            else
            {
                kamForm.BringToFront();
            }
            return false;
        }

        /// <summary>
        /// Detaches the handlers, forgets the window and refreshes the KAM button. It then shows a
        /// new booking using the previous one as template.
        /// </summary>
        private void KamForm_Closed(object sender, EventArgs e)
        {
            kamForm.KamEvent -= kamForm_KamEvent;
            kamForm.Closed -= KamForm_Closed;

            kamForm = null;

            LoadKamAsync();

            if (management?.Wirtschaftsjahr != null)
            {
                DisplayNewBuchung(true, false);
            }
        }

        /// <summary>
        /// Handles requests from the KAM window. An upload change reloads the list and result
        /// block; the other commands need a booking. Load shows it and recalculates once both
        /// accounts are set. Save shows and saves it and reports success. Remove recalculates the
        /// mask's booking. Info writes the KAM fields, and UpdateKommentare refreshes the cached
        /// comments.
        /// </summary>
        void kamForm_KamEvent(object sender, KamEventArgs e)
        {
            if (e.Command == FibuCommands.KAMUploadValuesChanged)
            {
                ReloadBuchungenAndErgebnisblock();
                return;
            }

            if (e.BilanzBuchung == null)
                return;

            switch (e.Command)
            {
                case FibuCommands.KAMLoad:
                    // For an unsaved model booking in the mask, focus moves on to the next control
                    // before the content is replaced.
                    if (buchungMaskeControl.CurrentMaskeManagement.Buchung != null && buchungMaskeControl.CurrentMaskeManagement.Buchung.Id == 0 && buchungMaskeControl.CurrentMaskeManagement.Buchung is BuchungBilanzModel)
                    {
                        buchungMaskeControl.SelectNextControl(buchungMaskeControl, true, true, true, true);
                    }

                    DisplayEditBuchung(e.BilanzBuchung);

                    if (!(e.BilanzBuchung.KontoId == 0 || e.BilanzBuchung.GKontoId == 0))
                    {
                        buchungMaskeControl.CurrentMaskeManagement.CheckBerechnung();
                    }
                    return;
                case FibuCommands.KAMSave:
                    DisplayEditBuchung(e.BilanzBuchung);
                    // e.Success carries the SaveBuchung result back to the KAM window.
                    e.Success = buchungMaskeControl.SaveBuchung(true);
                    return;
                case FibuCommands.KAMRemove:
                    // Same TemporaryGuid but another object: the KAM's copy is displayed first and
                    // then recalculated.
                    if (e.BilanzBuchung.TemporaryGuid == buchungMaskeControl.CurrentMaskeManagement.BuchungHaupt.TemporaryGuid)
                    {
                        if (e.BilanzBuchung == buchungMaskeControl.CurrentMaskeManagement.BuchungHaupt)
                        {
                            buchungMaskeControl.CurrentMaskeManagement.CheckBerechnung();
                            buchungMaskeControl.ControlsManagement.ReadValues(buchungMaskeControl.CurrentMaskeManagement);
                        }
                        else
                        {
                            DisplayEditBuchung(e.BilanzBuchung);

                            buchungMaskeControl.CurrentMaskeManagement.CheckBerechnung();
                        }
                    }
                    break;
                case FibuCommands.KAMInfo:
                    if (e.BilanzBuchung != buchungMaskeControl.CurrentMaskeManagement.Buchung) return;

                    // These are the fields the KAM may fill, and read-only ones are skipped.
                    // guess: the mask has no booking-number field; the second receipt number is read as it
                    var ctrls = new[] { BuchungMaskeControlFields.Zusatztext, BuchungMaskeControlFields.Belegnummer, BuchungMaskeControlFields.Belegnummer2 };
                    foreach (var item in ctrls) { if (!buchungMaskeControl.ControlsManagement.IsReadOnly(item)) buchungMaskeControl.ControlsManagement.WriteValue(buchungMaskeControl.CurrentMaskeManagement, item, true); }

                    return;
                case FibuCommands.KAMUpdateKommentare:
                    if (management?.Wirtschaftsjahr == null) return;
                    management.ClearKommentareCache(management.Wirtschaftsjahr.Id, GliederungKontoKommentar.ReweKommentarZuordnung.Buchung, e.BilanzBuchung.Id);
                    buchungenListControl.RefreshBuchungKommentare(GliederungKontoKommentar.ReweKommentarZuordnung.Buchung, e.BilanzBuchung.Id);
                    break;
            }
        }

        /// <summary>
        /// Shows an optional message, then closes the window. With no window open it does nothing.
        /// </summary>
        void KAMClose(string closingMessage)
        {
            if (kamForm == null) return;
            if (!string.IsNullOrEmpty(closingMessage)) MessageBox.Show(this, closingMessage, "Kontoauszugsmanager", MessageBoxButtons.OK, MessageBoxIcon.Information);
            kamForm.Close();
            kamForm = null;
        }

        private void kamInfosStripBn_Click(object sender, EventArgs e)
        {
            KAMShow();
        }

        /// <summary>
        /// Opens the dialog for unprocessed DTS statements with the list that LoadKamAsync stored
        /// in the Tag. After changes the Tag is cleared, so the old list cannot be reopened, and
        /// the state is reloaded.
        /// </summary>
        private void kamInvalidDtsStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.management?.Mandant == null || this.management?.Wirtschaftsjahr == null)
                return;
            if (!(this.kamDtsToolStripMenuItem.Tag is List<KeyValuePair<TransferDokument, string>> kamDts))
                return;

            using (KontoauszugsmanagerDataModel kontoauszugsmanagerDataModel = new KontoauszugsmanagerDataModel(this.management.FibuService, this.management))
            {
                using (KamInvalidDtsDialog dlg = new KamInvalidDtsDialog(kontoauszugsmanagerDataModel, kamDts))
                {
                    dlg.ShowDialog(this);
                    if (dlg.KontoauszuegeChanged)
                    {
                        kamDtsToolStripMenuItem.Tag = null;
                        LoadKamAsync();
                    }
                }
            }
        }

        /// <summary>
        /// Forwards status changes for model bookings to an open KAM window. Other booking types
        /// and a closed window are ignored; null throws.
        /// </summary>
        public void KAMInform(InformStatusse status, BuchungBilanz buchung)
        {
            if (buchung == null)
                throw new ArgumentNullException("buchung");

            if ((buchung is BuchungBilanzModel) && this.kamForm != null)
                this.kamForm.InformKam(status, buchung);
        }

        #endregion

        #region StartStrip
        /// <summary>
        /// Lets the user choose another year. The current id preselects the dialog, and DisplayWj
        /// applies the choice.
        /// </summary>
        private void wjStripBn_Click(object sender, EventArgs e)
        {
            //Cursor lästiges flackern entfernen
            Cursor cursor = this.Cursor;
            if (cursor != Cursors.WaitCursor) Cursor = cursor;

            try
            {
                long wjId = this.management.Wirtschaftsjahr != null ? this.management.Wirtschaftsjahr.Id : 0;
                List<Wirtschaftsjahr> wjs = this.management.FibuService.LoadMandantWirtschaftsjahre(this.management.Mandant.Id);
                if (WirtschaftsjahrAuswahlForm.ShowDialog(this, wjs, true, ref wjId))
                {
                    DisplayWj(wjId, wjs);
                }
            }
            catch (Exception exp)
            {
                ClientExceptionHelper.ShowError(this, exp);
            }
            finally
            {
                if (Cursor != cursor) Cursor = cursor;
            }
        }

        /// <summary>
        /// Opens the delete/sort dialog. A read-only mask shows its reason. The second check
        /// refuses when the Fibu mask is inactive and the type is neither Handels- nor
        /// Steuerbilanz. The mask is cleared to a new booking first.
        /// </summary>
        private void removeOrderStripBn_Click(object sender, EventArgs e)
        {
            if (buchungMaskeControl.CurrentMaskeManagement.ReadOnly(out string msg))
            {
                MessageBox.Show(this, msg, "Aufruf nicht möglich", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            if (!management.IsFibuMaskeAktiv && buchungstyp != BuchungBilanzTypen.Handelsbilanz && buchungstyp != BuchungBilanzTypen.Steuerbilanz)
            {
                MessageBox.Show(this, "Der Aufruf ist nur in der Handels- oder Steuerbilanz möglich.", "Aufruf nicht möglich", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            using (var buchDokWindow = new BuchungDokumenteWindowManager(management))
            {
                buchDokWindow.EnableContextMenu = false;

                DisplayNewBuchung(false, false);

                BuchungBilanzBase deletedItem;
                // The callback lets the dialog trigger actions of this form. With
                // onlyCheckIsPossible it only reports whether an action is available. With
                // showOnlyIfOpen no Kontoblatt is opened and false is returned. Unknown actions
                // return null.
                if (BuchungUtils.ShowDialogBuchungenLoeschenSortieren(this, management, buchungstyp, buchungsarten, (owner, buchModel, actionTyp, onlyCheckIsPossible, showOnlyIfOpen) =>
                {
                    switch (actionTyp)
                    {
                        case BuchungenLoeschenSortierenDoOutsideActionTypes.ShowKontoblattKonto:
                        case BuchungenLoeschenSortierenDoOutsideActionTypes.ShowKontoblattGegenkonto:
                            var buchung = buchModel?.BuchungBilanz;
                            if (buchung == null) return false;
                            var ktoId = (actionTyp == BuchungenLoeschenSortierenDoOutsideActionTypes.ShowKontoblattKonto ? buchung.KontoId : buchung.GKontoId);
                            if (ktoId == 0) return false;

                            if (onlyCheckIsPossible)
                            {
                                return true;
                            }
                            else if (showOnlyIfOpen)
                            {
                                return false;
                            }
                            ShowKontoblatt(0, ktoId);
                            return true;
                        case BuchungenLoeschenSortierenDoOutsideActionTypes.ShowBuchungsdokumente:
                            if (buchModel?.BuchungBilanz == null) return false;

                            if (onlyCheckIsPossible)
                            {
                                return buchModel?.BuchungBilanz is BuchungBilanz;
                            }
                            buchDokWindow.ShowDokumente(this, buchModel.BuchungBilanz as BuchungBilanz, showOnlyIfOpen);
                            return true;
                        case BuchungenLoeschenSortierenDoOutsideActionTypes.Unknown:
                        default:
                            return default(bool?);
                    }
                }, out deletedItem))
                {
                    // A true result leads to a new booking and a reload of the list and result
                    // block.
                    DisplayNewBuchung(true, false);

                    LoadErgebnisblock();
                    ReloadBuchungenAndErgebnisblock();
                }

                buchDokWindow.CloseDokumente();

                // The dialog may hand back one item to edit. A main booking is loaded and shown; a
                // partial booking shows its main booking with the partition opened at it.
                if (deletedItem is BuchungBilanz depBuchung)
                {
                    var sBuchung = management.LoadBuchung(depBuchung.Id);
                    if (sBuchung != null)
                    {
                        DisplayEditBuchung(sBuchung);
                    }
                }
                else if (deletedItem is BuchungBilanzTeil depBuchungTeil)
                {
                    var sBuchung = management.LoadBuchung(depBuchungTeil.HauptBuchungId);
                    if (sBuchung != null)
                    {
                        DisplayEditBuchung(sBuchung);
                        buchungMaskeControl.ShowBuchungsaufteilung(depBuchungTeil.Id, true, true);
                    }
                }
            }
        }

        private void kontoblattStripBn_Click(object sender, EventArgs e)
        {
            ShowKontoblatt(0, 0);
        }

        /// <summary>
        /// Opens the reports for the current Mandant and year. ProcessCmdKey triggers this only
        /// when the button is enabled.
        /// </summary>
        private void auswertungenStripBn_Click(object sender, EventArgs e)
        {
            fibuWindowManager.ShowAuswertungen(management.Mandant, management.Wirtschaftsjahr.Id);
        }

        private void refreshStripBn_Click(object sender, EventArgs e)
        {
            //Cursor lästiges flackern entfernen
            Cursor cursor = this.Cursor;
            if (cursor != Cursors.WaitCursor) Cursor = cursor;

            try
            {
                Reload();
            }
            catch (Exception exp)
            {
                ClientExceptionHelper.ShowError(this, exp);
            }
            finally
            {
                if (Cursor != cursor) Cursor = cursor;
            }
        }

        /// <summary>
        /// Year change: on success with a following year, that year is set Aktuell and the form
        /// switches to it. Otherwise the form reloads only when the dialog asks for it.
        /// </summary>
        private void jahreswechselFibuStripMenu_Click(object sender, EventArgs e)
        {
            if (buchungstyp != BuchungBilanzTypen.Finanzbuchhaltung)
                return;

            var jwManagement = new FibuJahreswechselManagement(management.FibuService, management.Wirtschaftsjahr.Id);
            if (BuchungUtils.ShowDialogFibuJahreswechsel(this, jwManagement, out bool needReload) && jwManagement.NextWirtschaftsjahrId != 0)
            {
                management.FibuService.SetStatusAktuell(management.Mandant.Id, jwManagement.NextWirtschaftsjahrId, 0);
                List<Wirtschaftsjahr> wjs = management.FibuService.LoadMandantWirtschaftsjahre(management.Mandant.Id);
                DisplayWj(jwManagement.NextWirtschaftsjahrId, wjs);
            }
            else
            {
                if (needReload) Reload();
            }
        }

        private void firmaStripCb_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (management != null && ActiveFirma != null)
            {
                management.ActiveFirmaId = ActiveFirma.Id;
            }
        }
        #endregion

        #region StripMenu
        private void closeStripMenu_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void aboutStripMenu_Click(object sender, EventArgs e)
        {
            AboutBox.Show(this, string.Empty);
        }

        private void hilfethemenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ShowHelp(HelpNavigator.TableOfContents);
        }

        private void shortcutsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ShowHelp(HelpNavigator.TopicId, "1103");
        }

        /// <summary>
        /// Does nothing when the help file is missing from the application folder.
        /// </summary>
        void ShowHelp(HelpNavigator bereich, string themaId = null)
        {
            string helpPath = Path.Combine(Application.StartupPath, "vallalia.onlinefibu.chm");
            if (File.Exists(helpPath))
            {
                System.Windows.Forms.Help.ShowHelp(this, helpPath, bereich, themaId);
            }
        }
        #endregion

        #region ToolstripButton

        private void settingsStripBn_Click(object sender, EventArgs e)
        {
            if (settingsForm == null || settingsForm.IsDisposed)
            {
                settingsForm = new BuchungMaskeSettingsForm(management, buchungstyp);
                settingsForm.Show(this);
            }
            else
            {
                settingsForm.BringToFront();
                settingsForm.Activate();
            }
        }
        #endregion

        #region StammdatenMenu
        /// <summary>
        /// The Kostenstellen menu item is shown only when the year uses Kostenstellen or
        /// Kostenträger.
        /// </summary>
        private void stammdatenToolStripMenuItem_DropDownOpening(object sender, EventArgs e)
        {
            kostenstellenträgerToolStripMenuItem.Visible = management.Wirtschaftsjahr.Kostenstellen || management.Wirtschaftsjahr.Kostentraeger;
        }

        private void kostenstellenträgerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (management.Mandant == null)
                return;

            try
            {
                // Träger are shown only when both are on. The second argument is true when
                // Kostenstellen are off, that is, when only Kostenträger are in use.
                bool showTraeger = management.Wirtschaftsjahr.Kostenstellen && management.Wirtschaftsjahr.Kostentraeger;
                bool needReload = KostenstellenDialogStarter.ShowKostenstellenDialog(this, management.Mandant.Id, (!showTraeger && !management.Wirtschaftsjahr.Kostenstellen), true, showTraeger);
                if (needReload)
                {
                    Reload(ReloadType.Kostenstellen);
                }
            }
            catch (Exception exp)
            {
                ExceptionHandler.Show(this, exp);
            }
        }
        #endregion
        #region buchungenListControl
        private void buchungenListControl_RemoveBuchung(object sender, EventArgs e)
        {
        }

        private void buchungenListControl_CopyBuchung(object sender, EventArgs e)
        {
            if (buchungenListControl.SelectedBuchung != null)
            {
                CopySelectedBuchung();
            }
        }

        /// <summary>
        /// Double click: when the list reports a current account id, the Kontoblatt opens at the
        /// booking. Otherwise the booking is reloaded from the server and opened in the mask. For a
        /// partial booking, its main booking is used.
        /// </summary>
        private void buchungenListControl_DoubleClick(object sender, EventArgs e)
        {
            long ktoId = buchungenListControl.SelectedCurrentKontoId;
            if (buchungenListControl.SelectedBuchung != null)
            {
                if (ktoId > 0)
                {
                    ShowKontoblatt(buchungenListControl.SelectedBuchung.Id, ktoId);
                }
                else
                {
                    var buch = management.LoadBuchung(buchungenListControl.SelectedBuchung.Id);
                    if (buch != null)
                    {
                        DisplayEditBuchung(buch);
                    }
                }
            }
            else if (buchungenListControl.SelectedTeilbuchung != null)
            {
                if (ktoId > 0)
                {
                    ShowKontoblatt(buchungenListControl.SelectedTeilbuchung.HauptBuchungId, ktoId);
                }
                else
                {
                    var buch = management.LoadBuchung(buchungenListControl.SelectedTeilbuchung.HauptBuchungId);
                    if (buch != null)
                    {
                        DisplayEditBuchung(buch);
                        buchungMaskeControl.ShowBuchungsaufteilung(buchungenListControl.SelectedTeilbuchung.Id, true, true);
                    }
                }
            }
        }

        void ShowKontoblatt(long buchungId, long kontoId)
        {
            fibuWindowManager.ShowKontoblatt(management.Mandant, this.buchungstyp, management.Wirtschaftsjahr.Id, kontoId, buchungId);
        }
        #endregion

        #region buchungMaskeKontenwerteControl
        /// <summary>
        /// The Opos dialog gets ZeitraumBis clamped to the year, as the account values do. A change
        /// reloads the values.
        /// </summary>
        private void buchungMaskeKontenwerteControl_ShowKontoOpos(object sender, BuchungMaskeKontenwerteControl.ShowKontoEventArgs e)
        {
            DateTime mbedKtoWertEnde = this.management.ZeitraumBis;
            if (mbedKtoWertEnde < management.Wirtschaftsjahr.Beginndatum || mbedKtoWertEnde > management.Wirtschaftsjahr.Endedatum)
            {
                mbedKtoWertEnde = management.Wirtschaftsjahr.Endedatum;
            }

            if (BuchungUtils.ShowDialogOpos(this, management, e.KontoId, mbedKtoWertEnde))
            {
                LoadBuchungKontenwerte();
            }
        }

        private void buchungMaskeKontenwerteControl_ShowKontoBlatt(object sender, BuchungMaskeKontenwerteControl.ShowKontoEventArgs e)
        {
            ShowKontoblatt(0, e.KontoId);
        }
        #endregion
        #region buchungMaskeControl
        /// <summary>
        /// For a new booking, leaving the Konto field (setting True) or the Gegenkonto field
        /// (setting False) sets the list filter to that account.
        /// </summary>
        private void buchungMaskeControl_ControlsManagement_EntryLeave(object sender, BuchungMaskeControlsEventArgs e)
        {
            if (management?.MaskeSettings != null && management.MaskeSettings.ShowInListeBuchungKonto != BooleanDefaultable.Default)
            {
                if (e.Entry == BuchungMaskeControlFields.Konto || e.Entry == BuchungMaskeControlFields.GKonto)
                {
                    if (buchungMaskeControl.CurrentMaskeManagement.Buchung.Id == 0)
                    {
                        // Ist das Feld leer wird der Filter ebenfalls leer.
                        if (e.Entry == BuchungMaskeControlFields.Konto && management.MaskeSettings.ShowInListeBuchungKonto == BooleanDefaultable.True)
                        {
                            buchungenListControl.SetFilterDirectKontoGKonto(buchungMaskeControl.CurrentMaskeManagement.Buchung.KontoId);
                        }
                        else if (e.Entry == BuchungMaskeControlFields.GKonto && management.MaskeSettings.ShowInListeBuchungKonto == BooleanDefaultable.False)
                        {
                            buchungenListControl.SetFilterDirectKontoGKonto(buchungMaskeControl.CurrentMaskeManagement.Buchung.GKontoId);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The comment key in the Zusatztext field asks the KAM window to delete the booking's
        /// infos and is swallowed. Other keys pass through.
        /// </summary>
        private void buchungMaskeControl_ControlsManagement_EntryKeyPress(object sender, BuchungMaskeControlsKeyPressEventArgs e)
        {
            if (buchungMaskeControl.CurrentMaskeManagement == null || !(buchungMaskeControl.CurrentMaskeManagement.BuchungHaupt is BuchungBilanzModel))
            {
                return;
            }

            if (e.KeyPressEvent.KeyChar == buchungMaskeControl.CurrentMaskeManagement.Keys.KommentareAsChar && e.Entry == BuchungMaskeControlFields.Zusatztext)
            {
                // Kommentar löschen: KAM verantwortlich
                this.kamForm?.InformKam(InformStatusse.InfosLoeschen, buchungMaskeControl.CurrentMaskeManagement.BuchungHaupt);
                e.KeyPressEvent.Handled = true;
                return;
            }
        }

        /// <summary>
        /// Jumps to a booking number typed in the mask. The number is searched in the list first,
        /// else loaded for this year, type and kind. Deleted or mismatching results are ignored; a
        /// hit is reloaded by id and displayed.
        /// </summary>
        private void buchungMaskeControl_EditBuchung(object sender, BuchungMaskeEditBuchungEventArgs e)
        {
            BuchungBilanz foundBuch = null;
            if (buchungenListControl.GoToBuchungWithNr(e.BuchungNr))
            {
                foundBuch = buchungenListControl.SelectedBuchung;
            }
            else // In der aktuellen Buchungsliste nicht gefunden
            {
                foundBuch = management.FibuService.LoadBuchungByNr(management.Mandant.Id, management.Wirtschaftsjahr.Id, e.BuchungNr, this.buchungstyp, this.buchungsartForCreate);
            }

            if (foundBuch == null || foundBuch.Nummer != e.BuchungNr || foundBuch.Geloescht)
            {
                return;
            }

            BuchungBilanz goToBuch = this.management.LoadBuchung(foundBuch.Id);
            if (goToBuch != null)
            {
                DisplayEditBuchung(goToBuch);
            }
        }

        /// <summary>
        /// Cancel shows a new booking copied from the cancelled one, with copyFromOldBuchNotGKonto
        /// true.
        /// </summary>
        private void buchungMaskeControl_BuchungCancelEdit(object sender, EventArgs e)
        {
            DisplayNewBuchung(true, true);
        }

        /// <summary>
        /// Last checks before a save. Each failed check shows a message and sets Cancel. The checks
        /// do not stop at the first failure, so several messages can appear. On success the skonto
        /// presets are copied into the booking's ZusatzInfo.
        /// </summary>
        private void buchungMaskeControl_BeforeBuchungSaved(object sender, CancelEventArgs e)
        {
            BuchungBilanz buchungHaupt = buchungMaskeControl.CurrentMaskeManagement.BuchungHaupt;
            if (buchungHaupt == null)
            {
                MessageBox.Show(this, "Keine Hauptbuchung in der Bearbeitung.", "Keine Hauptbuchung in der Bearbeitung", MessageBoxButtons.OK, MessageBoxIcon.Information);
                e.Cancel = true;
                return;
            }
            var privs = management.FibuService.LoadMandantPrivileges(management.Mandant.Id);
            if (buchungHaupt.Id == 0 && !privs.FibuErfassen)
            {
                MessageBox.Show(this, "Für den Mandanten wurde keine Berechtigungen zum neu erfassen von Buchungen erteilt.", "Keine Berechtigung zum neu erfassen von Buchungen", MessageBoxButtons.OK, MessageBoxIcon.Information);
                e.Cancel = true;
            }
            else if (buchungHaupt.Id != 0 && !privs.FibuKorrigieren)
            {
                MessageBox.Show(this, "Für den Mandanten wurde keine Berechtigungen zum korrigieren von Buchungen erteilt.", "Keine Berechtigung zum korrigieren von Buchungen", MessageBoxButtons.OK, MessageBoxIcon.Information);
                e.Cancel = true;
            }
            else if (!management.IsFibuMaskeAktiv)
            {
                MessageBox.Show(this, "Die Buchhaltung muss noch auf die vallalia.fibu umgestellt werden.", "vallalia.fibu noch nicht aktiv", MessageBoxButtons.OK, MessageBoxIcon.Information);
                e.Cancel = true;
            }

            // && binds tighter than ||, so the licence is checked for a new main booking or when
            // any partial booking is new.
            if (buchungHaupt.Id == 0 || buchungHaupt.Teilbuchungen.Count > 0 && buchungHaupt.Teilbuchungen.Any(x => x.Id == 0))
            {
                if (!CheckLizenz(buchungHaupt.Belegdatum, true, true))
                {
                    e.Cancel = true;
                }
            }

            if (!e.Cancel)
            {
                buchungHaupt.ZusatzInfo.MaxSkontodatum = this.skontodatenVorgebenControl.Skontoziel;
                buchungHaupt.ZusatzInfo.MaxSkontoInProzent = this.skontodatenVorgebenControl.SkontoProzenz;
            }
        }

        /// <summary>
        /// For the listed results, returns false and shows a message when schowDialog is set; other
        /// results pass. MaxAnzahlBelegeError blocks only with checkMaxCountReached. So OnShown,
        /// which passes false, opens past the monthly count, while a save of a new booking, which
        /// passes true, is refused. A missing Mandant passes.
        /// </summary>
        bool CheckLizenz(DateTime belegdatum, bool schowDialog, bool checkMaxCountReached)
        {
            if (this.management?.Mandant == null) return true;

            var checkerr = this.management.FibuService.CheckLicenceNewErfassung(this.management.Mandant.Id, belegdatum);
            switch (checkerr)
            {
                case (LicenseCheckResult.NoLicence):
                case (LicenseCheckResult.NoLicenceMandant):
                case (LicenseCheckResult.LicenceWebNichtGueltig):
                case (LicenseCheckResult.MandantLoeschung):
                    if (schowDialog)
                        MessageBox.Show(this, "Für vallalia.onlinefibu liegt keine Lizenz vor.", "Web-Benutzer Lizenzprüfung", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return false;
                case (LicenseCheckResult.MandantUngueltig):
                    if (schowDialog)
                        MessageBox.Show(this, "Für vallalia.onlinefibu liegt keine gültige Lizenz vor.", "Web-Benutzer Lizenzprüfung", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return false;
                case (LicenseCheckResult.NoLicenceWebBenutzer):
                    if (schowDialog)
                        MessageBox.Show(this, "Für diesen Mandanten liegt keine gültige Lizenz vor.", "Web-Benutzer Lizenzprüfung", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return false;
                case (LicenseCheckResult.MaxAnzahlBelegeError):
                    if (!checkMaxCountReached) return true;

                    // The month is printed from the Belegdatum in MM.yyyy format.
                    if (schowDialog)
                        MessageBox.Show(this, $"Die lizenzierte Anzahl Erfassungen wurde für den Monat {belegdatum:MM.yyyy} überschritten.", "Web-Benutzer Lizenzprüfung", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return false;
                case (LicenseCheckResult.MandantGeloescht):
                    if (schowDialog)
                        MessageBox.Show(this, "Für diesen Mandanten liegt keine gültige Lizenz mehr vor.", "Web-Benutzer Lizenzprüfung", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return false;
                default:
                    return true;
            }
        }

        /// <summary>
        /// Checks before a delete, in order: main booking present, delete privilege, active Fibu
        /// mask, then the split-group check. True from that check reloads and cancels; False
        /// cancels.
        /// </summary>
        private void buchungMaskeControl_BeforeBuchungRemoved(object sender, CancelEventArgs e)
        {
            if (buchungMaskeControl.CurrentMaskeManagement.BuchungHaupt == null)
            {
                MessageBox.Show(this, "Keine Hauptbuchung in der Bearbeitung.", "Keine Hauptbuchung in der Bearbeitung", MessageBoxButtons.OK, MessageBoxIcon.Information);
                e.Cancel = true;
                return;
            }
            if (!management.FibuService.LoadMandantPrivileges(management.Mandant.Id).FibuLoeschen)
            {
                MessageBox.Show(this, "Für den Mandanten wurde keine Berechtigungen zum löschen von Buchungen erteilt.", "Keine Berechtigung zum löschen von Buchungen", MessageBoxButtons.OK, MessageBoxIcon.Information);
                e.Cancel = true;
            }
            else if (!management.IsFibuMaskeAktiv)
            {
                MessageBox.Show(this, "Die Buchhaltung muss noch auf die vallalia.fibu umgestellt werden.", "vallalia.fibu noch nicht aktiv", MessageBoxButtons.OK, MessageBoxIcon.Information);
                e.Cancel = true;
            }

            if (!e.Cancel)
            {
                switch (BuchungMaskeManagement.IsSplittVerbund(this, (BuchungMaskeManagement)buchungMaskeControl.CurrentMaskeManagement, buchungMaskeControl.CurrentMaskeManagement.BuchungHaupt, false))
                {
                    case BooleanDefaultable.True:
                        ReloadBuchungenAndErgebnisblock();
                        e.Cancel = true;
                        break;
                    case BooleanDefaultable.False:
                        e.Cancel = true;
                        break;
                }
            }
        }

        /// <summary>
        /// After a save or delete, the value display is cleared and a new booking is shown. It uses
        /// a template only when a new booking was saved. The list is then patched in place or
        /// reloaded.
        /// </summary>
        private void buchungMaskeControl_BuchungSavedRemoved(object sender, BuchungMaskeSavedRemovedEventArgs e)
        {
            buchungMaskeKontenwerteControl.Konto = null;
            buchungMaskeKontenwerteControl.GKonto = null;
            DisplayNewBuchung(e.NewBuchung && e.SavedBuchungen.Count > 0, false);

            // Patching is skipped on the asset wizard path. If any row cannot be patched the whole
            // list reloads; otherwise only the result block does.
            if (!e.MitAnlagWizard && IsManualReplacedBuchungsliste(e.SavedBuchungen.Union(e.RemovedBuchungen)))
            {
                LoadErgebnisblock();
            }
            else
            {
                ReloadBuchungenAndErgebnisblock();
            }
        }

        private void buchungMaskeControl_BuchungSavedCancelledAnlag(object sender, EventArgs e)
        {
            buchungMaskeKontenwerteControl.Konto = null;
            buchungMaskeKontenwerteControl.GKonto = null;
            DisplayNewBuchung(buchungMaskeControl.CurrentMaskeManagement?.BuchungHaupt?.Id == 0, false);
            LoadErgebnisblock();
            ReloadBuchungenAndErgebnisblock();
        }

        /// <summary>
        /// Tries to apply saved and removed bookings to the list without a reload, in ascending
        /// number order. An existing row is replaced. A deleted booking without a row, or a number
        /// already in the list, forces a reload and stops the loop. Otherwise a row is appended.
        /// Example: 5 and 9 replaced and 12 appended gives true.
        /// </summary>
        bool IsManualReplacedBuchungsliste(IEnumerable<BuchungBilanz> buchungen)
        {
            Dictionary<long, Row> rowBuchungen = null;
            bool needReload = false;
            foreach (var buchung in buchungen.OrderBy(x => x.Nummer))
            {
                if (!buchungenListControl.ReplaceBuchung(buchung))
                {
                    if (buchung.Geloescht)
                    {
                        needReload = true;
                    }
                    else
                    {
                        if (rowBuchungen == null)
                        {
                            // The row map is fetched once, on the first booking that could not be
                            // replaced.
                            rowBuchungen = buchungenListControl.GetBuchungenRowList();
                        }
                        if (rowBuchungen.ContainsKey(buchung.Nummer))
                        {
                            needReload = true;
                        }
                        else
                        {
                            Row newRow = null;
                            if (buchung.Geloescht)
                            {
                                newRow = buchungenListControl.AddBuchungPseudoGeloescht(new BuchungGeloeschtSimple() { Nummer = buchung.Nummer, Id = buchung.Id, HauptBuchungId = buchung.HauptBuchungId, HauptBuchungNummer = buchung.HauptBuchung?.Nummer ?? 0L, WirtschaftsjahrId = buchung.WirtschaftsjahrId }, 1);
                            }
                            else
                            {
                                newRow = buchungenListControl.AddBuchung(buchung, 1);
                            }
                            if (!rowBuchungen.ContainsKey(buchung.Nummer))
                            {
                                rowBuchungen.Add(buchung.Nummer, newRow);
                            }
                        }
                    }
                }
                if (needReload)
                {
                    break;
                }
            }

            return !needReload;
        }

        #endregion

        #region Kontemanagement
        /// <summary>
        /// Releases things in order: the KAM window, the settings window, the list, management's
        /// event handlers, then the references. Code reached afterwards finds management null.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                KAMClose(string.Empty);

                if (settingsForm != null && !settingsForm.IsDisposed)
                {
                    settingsForm.Close();
                }

                buchungenListControl.ClearListe(false);

                if (management != null)
                {
                    management.ZeitraumBisChanged -= new EventHandler(management_ZeitraumBisChanged);
                    management.MaskeSettingsPropertyChanged -= management_MaskeSettingsPropertyChanged;
                    management = null;
                }
                fibuWindowManager = null;
                fibuService = null;
                oposService = null;
                documentServiceClient = null;
            }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region CtrlInitializerComponent
        private System.ComponentModel.IContainer components;
        private Vallalia.Rechnungswesen.UI.BuchungenListExControl buchungenListControl;
        private System.Windows.Forms.StatusStrip statusStrip;
        private System.Windows.Forms.ToolStripStatusLabel statusStripStatusLlb;
        private Vallalia.Rechnungswesen.Maske.BuchungMaskeControl buchungMaskeControl;
        private Vallalia.Rechnungswesen.Maske.BuchungMaskeKontenwerteControl buchungMaskeKontenwerteControl;
        private Vallalia.Rechnungswesen.Maske.BuchungErgebnisblockControl buchungErgebnisblockControl;
        private Vallalia.Common.Controls.ToolStripEx toolStrip;
        private System.Windows.Forms.ToolStripButton wjStripBn;
        private System.Windows.Forms.ToolStripButton refreshStripBn;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton kontoblattStripBn;
        private System.Windows.Forms.ToolStripButton auswertungenStripBn;
        private System.Windows.Forms.ToolStripLabel firmaStripLb;
        private System.Windows.Forms.ToolStripComboBox firmaStripCb;
        private Vallalia.Common.Controls.MenuStripEx menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem fileStripMenu;
        private System.Windows.Forms.ToolStripMenuItem refreshStripMenu;
        private System.Windows.Forms.ToolStripMenuItem closeStripMenu;
        private System.Windows.Forms.ToolStripMenuItem helpStripMenu;
        private System.Windows.Forms.ToolStripMenuItem aboutStripMenu;
        private System.Windows.Forms.ToolStripButton settingsStripBn;
        private System.Windows.Forms.Panel zeitraumBisPanel;
        private Vallalia.Rechnungswesen.Maske.ZeitraumBisControl zeitraumBisControl;
        private System.Windows.Forms.Label zeitraumBisLb;
        private Vallalia.Rechnungswesen.Maske.SkontodatenVorgebenControl skontodatenVorgebenControl;
        private System.Windows.Forms.ToolStripMenuItem stammdatenToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem sachkontenToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem debitorenKreditorenToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem jahreswechselFibuStripMenu;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem kostenstellenträgerToolStripMenuItem;
        private Vallalia.Common.Controls.Divider divider1;
        private Vallalia.Common.Controls.Divider divider2;
        /// <summary>
        /// Debounce timer for the account values, with the 200 ms Interval set in
        /// InitializeComponent.
        /// </summary>
        private System.Windows.Forms.Timer loadBuchungKontenwerteTimer;
        private System.Windows.Forms.ToolStripButton removeOrderStripBn;
        private System.Windows.Forms.FlowLayoutPanel maskeContentContainerFlowLayoutPanel;
        private System.Windows.Forms.ToolStripMenuItem hilfethemenToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripSplitButton kamStripSplitBn;
        private System.Windows.Forms.ToolStripMenuItem kamDtsToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripButton oposVerrechnungToolStripButton;
        private System.Windows.Forms.ToolStripMenuItem shortcutsToolStripMenuItem;

        /// <summary>
        /// Designer layout and event wiring. Docking stacks the menu, toolbar, period panel, mask,
        /// value panel and list. The mask's container holds the result block and the skonto control
        /// right to left, and VisibilitySkontodatenVorbelegen toggles between them.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BuchungForm));
            this.buchungenListControl = new Vallalia.Rechnungswesen.UI.BuchungenListExControl();
            this.buchungMaskeControl = new Vallalia.Rechnungswesen.Maske.BuchungMaskeControl();
            this.maskeContentContainerFlowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.buchungErgebnisblockControl = new Vallalia.Rechnungswesen.Maske.BuchungErgebnisblockControl();
            this.skontodatenVorgebenControl = new Vallalia.Rechnungswesen.Maske.SkontodatenVorgebenControl();
            this.divider2 = new Vallalia.Common.Controls.Divider();
            this.buchungMaskeKontenwerteControl = new Vallalia.Rechnungswesen.Maske.BuchungMaskeKontenwerteControl();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.statusStripStatusLlb = new System.Windows.Forms.ToolStripStatusLabel();
            this.divider1 = new Vallalia.Common.Controls.Divider();
            this.zeitraumBisPanel = new System.Windows.Forms.Panel();
            this.zeitraumBisControl = new Vallalia.Rechnungswesen.Maske.ZeitraumBisControl();
            this.zeitraumBisLb = new System.Windows.Forms.Label();
            this.toolStrip = new Vallalia.Common.Controls.ToolStripEx();
            this.refreshStripBn = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.settingsStripBn = new System.Windows.Forms.ToolStripButton();
            this.wjStripBn = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.removeOrderStripBn = new System.Windows.Forms.ToolStripButton();
            this.kontoblattStripBn = new System.Windows.Forms.ToolStripButton();
            this.auswertungenStripBn = new System.Windows.Forms.ToolStripButton();
            this.firmaStripCb = new System.Windows.Forms.ToolStripComboBox();
            this.firmaStripLb = new System.Windows.Forms.ToolStripLabel();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.kamStripSplitBn = new System.Windows.Forms.ToolStripSplitButton();
            this.kamDtsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.oposVerrechnungToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.menuStrip1 = new Vallalia.Common.Controls.MenuStripEx();
            this.fileStripMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.refreshStripMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.jahreswechselFibuStripMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.closeStripMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.stammdatenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sachkontenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.debitorenKreditorenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.kostenstellenträgerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpStripMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.hilfethemenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.aboutStripMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.loadBuchungKontenwerteTimer = new System.Windows.Forms.Timer(this.components);
            this.shortcutsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.buchungMaskeControl.ContainerPanel.SuspendLayout();
            this.buchungMaskeControl.SuspendLayout();
            this.maskeContentContainerFlowLayoutPanel.SuspendLayout();
            this.statusStrip.SuspendLayout();
            this.zeitraumBisPanel.SuspendLayout();
            this.toolStrip.SuspendLayout();
            this.menuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // buchungenListControl
            // 
            this.buchungenListControl.AllowDrop = true;
            this.buchungenListControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.buchungenListControl.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.buchungenListControl.Location = new System.Drawing.Point(0, 356);
            this.buchungenListControl.Name = "buchungenListControl";
            this.buchungenListControl.SelectionModeListBox = true;
            this.buchungenListControl.ShowBetragBuchungen = true;
            this.buchungenListControl.Size = new System.Drawing.Size(1159, 107);
            this.buchungenListControl.TabIndex = 0;
            this.buchungenListControl.RemoveBuchung += new System.EventHandler(this.buchungenListControl_RemoveBuchung);
            this.buchungenListControl.CopyBuchung += new System.EventHandler(this.buchungenListControl_CopyBuchung);
            this.buchungenListControl.DoubleClick += new System.EventHandler(this.buchungenListControl_DoubleClick);
            // 
            // buchungMaskeControl
            // 
            this.buchungMaskeControl.AutoScroll = true;
            // 
            // buchungMaskeControl.ContainerPanel
            // 
            this.buchungMaskeControl.ContainerPanel.Controls.Add(this.maskeContentContainerFlowLayoutPanel);
            this.buchungMaskeControl.ContainerPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.buchungMaskeControl.ContainerPanel.Location = new System.Drawing.Point(0, 76);
            this.buchungMaskeControl.ContainerPanel.Margin = new System.Windows.Forms.Padding(0);
            this.buchungMaskeControl.ContainerPanel.Name = "ContainerPanel";
            this.buchungMaskeControl.ContainerPanel.Size = new System.Drawing.Size(609, 83);
            this.buchungMaskeControl.ContainerPanel.TabIndex = 1;
            this.buchungMaskeControl.Controls.Add(this.divider2);
            this.buchungMaskeControl.Dock = System.Windows.Forms.DockStyle.Top;
            this.buchungMaskeControl.Location = new System.Drawing.Point(0, 96);
            this.buchungMaskeControl.Name = "buchungMaskeControl";
            this.buchungMaskeControl.Size = new System.Drawing.Size(1159, 172);
            this.buchungMaskeControl.TabIndex = 3;
            this.buchungMaskeControl.EditBuchung += new System.EventHandler<Vallalia.Rechnungswesen.Maske.BuchungMaskeEditBuchungEventArgs>(this.buchungMaskeControl_EditBuchung);
            this.buchungMaskeControl.BeforeBuchungSaved += new System.ComponentModel.CancelEventHandler(this.buchungMaskeControl_BeforeBuchungSaved);
            this.buchungMaskeControl.BuchungSavedRemoved += new System.EventHandler<Vallalia.Rechnungswesen.Maske.BuchungMaskeSavedRemovedEventArgs>(this.buchungMaskeControl_BuchungSavedRemoved);
            this.buchungMaskeControl.BuchungSavedCancelledAnlag += new System.EventHandler(this.buchungMaskeControl_BuchungSavedCancelledAnlag);
            this.buchungMaskeControl.BeforeBuchungRemoved += new System.ComponentModel.CancelEventHandler(this.buchungMaskeControl_BeforeBuchungRemoved);
            this.buchungMaskeControl.BuchungCancelEdit += new System.EventHandler(this.buchungMaskeControl_BuchungCancelEdit);
            // 
            // maskeContentContainerFlowLayoutPanel
            // 
            this.maskeContentContainerFlowLayoutPanel.AutoScroll = true;
            this.maskeContentContainerFlowLayoutPanel.Controls.Add(this.buchungErgebnisblockControl);
            this.maskeContentContainerFlowLayoutPanel.Controls.Add(this.skontodatenVorgebenControl);
            this.maskeContentContainerFlowLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.maskeContentContainerFlowLayoutPanel.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.maskeContentContainerFlowLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this.maskeContentContainerFlowLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
            this.maskeContentContainerFlowLayoutPanel.Name = "maskeContentContainerFlowLayoutPanel";
            this.maskeContentContainerFlowLayoutPanel.Size = new System.Drawing.Size(609, 83);
            this.maskeContentContainerFlowLayoutPanel.TabIndex = 2;
            this.maskeContentContainerFlowLayoutPanel.WrapContents = false;
            // 
            // buchungErgebnisblockControl
            // 
            this.buchungErgebnisblockControl.AutoSize = true;
            this.buchungErgebnisblockControl.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.buchungErgebnisblockControl.Location = new System.Drawing.Point(338, 0);
            this.buchungErgebnisblockControl.Margin = new System.Windows.Forms.Padding(0);
            this.buchungErgebnisblockControl.Name = "buchungErgebnisblockControl";
            this.buchungErgebnisblockControl.Size = new System.Drawing.Size(271, 78);
            this.buchungErgebnisblockControl.TabIndex = 0;
            // 
            // skontodatenVorgebenControl
            // 
            this.skontodatenVorgebenControl.AutoSize = true;
            this.skontodatenVorgebenControl.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.skontodatenVorgebenControl.Buchung = null;
            this.skontodatenVorgebenControl.Konto = null;
            this.skontodatenVorgebenControl.Location = new System.Drawing.Point(21, 0);
            this.skontodatenVorgebenControl.Margin = new System.Windows.Forms.Padding(0);
            this.skontodatenVorgebenControl.Name = "skontodatenVorgebenControl";
            this.skontodatenVorgebenControl.Size = new System.Drawing.Size(317, 39);
            this.skontodatenVorgebenControl.TabIndex = 1;
            // 
            // divider2
            // 
            this.divider2.Location = new System.Drawing.Point(265, 103);
            this.divider2.Name = "divider2";
            this.divider2.Size = new System.Drawing.Size(75, 1);
            this.divider2.TabIndex = 0;
            // 
            // buchungMaskeKontenwerteControl
            // 
            this.buchungMaskeKontenwerteControl.AutoSize = true;
            this.buchungMaskeKontenwerteControl.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.buchungMaskeKontenwerteControl.CanShowKontenblatt = true;
            this.buchungMaskeKontenwerteControl.CanShowKontenstamm = true;
            this.buchungMaskeKontenwerteControl.CanShowOpos = true;
            this.buchungMaskeKontenwerteControl.Dock = System.Windows.Forms.DockStyle.Top;
            this.buchungMaskeKontenwerteControl.Location = new System.Drawing.Point(0, 268);
            this.buchungMaskeKontenwerteControl.Name = "buchungMaskeKontenwerteControl";
            this.buchungMaskeKontenwerteControl.Size = new System.Drawing.Size(1159, 88);
            this.buchungMaskeKontenwerteControl.TabIndex = 4;
            this.buchungMaskeKontenwerteControl.VisibleKostenstelleTraeger = true;
            this.buchungMaskeKontenwerteControl.ShowKontoStamm += new System.EventHandler<Vallalia.Rechnungswesen.Maske.BuchungMaskeKontenwerteControl.ShowKontoEventArgs>(this.buchungMaskeKontenwerteControl_ShowKontoStamm);
            this.buchungMaskeKontenwerteControl.ShowKontoBlatt += new System.EventHandler<Vallalia.Rechnungswesen.Maske.BuchungMaskeKontenwerteControl.ShowKontoEventArgs>(this.buchungMaskeKontenwerteControl_ShowKontoBlatt);
            this.buchungMaskeKontenwerteControl.ShowKontoOpos += new System.EventHandler<Vallalia.Rechnungswesen.Maske.BuchungMaskeKontenwerteControl.ShowKontoEventArgs>(this.buchungMaskeKontenwerteControl_ShowKontoOpos);
            // 
            // statusStrip
            // 
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.statusStripStatusLlb});
            this.statusStrip.Location = new System.Drawing.Point(0, 463);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.Size = new System.Drawing.Size(1159, 22);
            this.statusStrip.TabIndex = 2;
            this.statusStrip.Text = "statusStrip1";
            // 
            // statusStripStatusLlb
            // 
            this.statusStripStatusLlb.Name = "statusStripStatusLlb";
            this.statusStripStatusLlb.Size = new System.Drawing.Size(37, 17);
            this.statusStripStatusLlb.Text = "Fertig";
            // 
            // divider1
            // 
            this.divider1.Dock = System.Windows.Forms.DockStyle.Top;
            this.divider1.Location = new System.Drawing.Point(0, 95);
            this.divider1.Name = "divider1";
            this.divider1.Size = new System.Drawing.Size(1159, 1);
            this.divider1.TabIndex = 0;
            // 
            // zeitraumBisPanel
            // 
            this.zeitraumBisPanel.Controls.Add(this.zeitraumBisControl);
            this.zeitraumBisPanel.Controls.Add(this.zeitraumBisLb);
            this.zeitraumBisPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.zeitraumBisPanel.Location = new System.Drawing.Point(0, 70);
            this.zeitraumBisPanel.Name = "zeitraumBisPanel";
            this.zeitraumBisPanel.Size = new System.Drawing.Size(1159, 25);
            this.zeitraumBisPanel.TabIndex = 12;
            // 
            // zeitraumBisControl
            // 
            this.zeitraumBisControl.Location = new System.Drawing.Point(76, 0);
            this.zeitraumBisControl.Name = "zeitraumBisControl";
            this.zeitraumBisControl.Size = new System.Drawing.Size(110, 24);
            this.zeitraumBisControl.TabIndex = 1;
            this.zeitraumBisControl.KeyReturnPressed += new System.EventHandler(this.zeitraumBisControl_KeyReturnPressed);
            // 
            // zeitraumBisLb
            // 
            this.zeitraumBisLb.AutoSize = true;
            this.zeitraumBisLb.Location = new System.Drawing.Point(3, 5);
            this.zeitraumBisLb.Name = "zeitraumBisLb";
            this.zeitraumBisLb.Size = new System.Drawing.Size(67, 13);
            this.zeitraumBisLb.TabIndex = 0;
            this.zeitraumBisLb.Text = "Zeitraum bis:";
            // 
            // toolStrip
            // 
            this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.refreshStripBn,
            this.toolStripSeparator1,
            this.settingsStripBn,
            this.wjStripBn,
            this.toolStripSeparator2,
            this.removeOrderStripBn,
            this.kontoblattStripBn,
            this.auswertungenStripBn,
            this.firmaStripCb,
            this.firmaStripLb,
            this.toolStripSeparator5,
            this.kamStripSplitBn,
            this.oposVerrechnungToolStripButton});
            this.toolStrip.Location = new System.Drawing.Point(0, 24);
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.Size = new System.Drawing.Size(1159, 46);
            this.toolStrip.TabIndex = 10;
            this.toolStrip.Text = "toolStrip1";
            // 
            // refreshStripBn
            // 
            this.refreshStripBn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.refreshStripBn.Image = global::Vallalia.Rechnungswesen.Properties.Resources.RefreshArrow;
            this.refreshStripBn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.refreshStripBn.Name = "refreshStripBn";
            this.refreshStripBn.Size = new System.Drawing.Size(23, 43);
            this.refreshStripBn.Text = "Aktualisieren";
            this.refreshStripBn.Click += new System.EventHandler(this.refreshStripBn_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 46);
            // 
            // settingsStripBn
            // 
            this.settingsStripBn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.settingsStripBn.Image = global::Vallalia.Rechnungswesen.Properties.Resources.Processing16x16;
            this.settingsStripBn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.settingsStripBn.Name = "settingsStripBn";
            this.settingsStripBn.Size = new System.Drawing.Size(23, 43);
            this.settingsStripBn.Text = "Einstellungen Buchungsmaske";
            this.settingsStripBn.Click += new System.EventHandler(this.settingsStripBn_Click);
            // 
            // wjStripBn
            // 
            this.wjStripBn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.wjStripBn.Image = ((System.Drawing.Image)(resources.GetObject("wjStripBn.Image")));
            this.wjStripBn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.wjStripBn.Name = "wjStripBn";
            this.wjStripBn.Size = new System.Drawing.Size(130, 43);
            this.wjStripBn.Text = "01.01.0001 - 31.12.0001";
            this.wjStripBn.ToolTipText = "Wirtschaftsjahr wechseln";
            this.wjStripBn.Click += new System.EventHandler(this.wjStripBn_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 46);
            // 
            // removeOrderStripBn
            // 
            this.removeOrderStripBn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.removeOrderStripBn.Image = global::Vallalia.Rechnungswesen.Properties.Resources.orderRemove;
            this.removeOrderStripBn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.removeOrderStripBn.Name = "removeOrderStripBn";
            this.removeOrderStripBn.Size = new System.Drawing.Size(23, 43);
            this.removeOrderStripBn.Text = "Löschen von Buchungen";
            this.removeOrderStripBn.Click += new System.EventHandler(this.removeOrderStripBn_Click);
            // 
            // kontoblattStripBn
            // 
            this.kontoblattStripBn.Image = global::Vallalia.Rechnungswesen.Properties.Resources.kontenblatt;
            this.kontoblattStripBn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.kontoblattStripBn.Name = "kontoblattStripBn";
            this.kontoblattStripBn.Size = new System.Drawing.Size(83, 43);
            this.kontoblattStripBn.Text = "Kontoblatt";
            this.kontoblattStripBn.Click += new System.EventHandler(this.kontoblattStripBn_Click);
            // 
            // auswertungenStripBn
            // 
            this.auswertungenStripBn.Image = global::Vallalia.Rechnungswesen.Properties.Resources.auswertungen1;
            this.auswertungenStripBn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.auswertungenStripBn.Name = "auswertungenStripBn";
            this.auswertungenStripBn.Size = new System.Drawing.Size(104, 43);
            this.auswertungenStripBn.Text = "Auswertungen";
            this.auswertungenStripBn.Click += new System.EventHandler(this.auswertungenStripBn_Click);
            // 
            // firmaStripCb
            // 
            this.firmaStripCb.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.firmaStripCb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.firmaStripCb.Name = "firmaStripCb";
            this.firmaStripCb.Size = new System.Drawing.Size(121, 46);
            this.firmaStripCb.SelectedIndexChanged += new System.EventHandler(this.firmaStripCb_SelectedIndexChanged);
            // 
            // firmaStripLb
            // 
            this.firmaStripLb.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.firmaStripLb.Name = "firmaStripLb";
            this.firmaStripLb.Size = new System.Drawing.Size(40, 43);
            this.firmaStripLb.Text = "Firma:";
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(6, 46);
            // 
            // kamStripSplitBn
            // 
            this.kamStripSplitBn.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.kamDtsToolStripMenuItem});
            this.kamStripSplitBn.Image = global::Vallalia.Rechnungswesen.Properties.Resources.k_blue;
            this.kamStripSplitBn.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.kamStripSplitBn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.kamStripSplitBn.Margin = new System.Windows.Forms.Padding(3, 1, 3, 2);
            this.kamStripSplitBn.Name = "kamStripSplitBn";
            this.kamStripSplitBn.Size = new System.Drawing.Size(98, 43);
            this.kamStripSplitBn.Text = "Kontoauszüge";
            this.kamStripSplitBn.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.kamStripSplitBn.ToolTipText = "Kontoauszüge vorhanden";
            this.kamStripSplitBn.ButtonClick += new System.EventHandler(this.kamInfosStripBn_Click);
            // 
            // kamDtsToolStripMenuItem
            // 
            this.kamDtsToolStripMenuItem.Name = "kamDtsToolStripMenuItem";
            this.kamDtsToolStripMenuItem.Size = new System.Drawing.Size(251, 22);
            this.kamDtsToolStripMenuItem.Text = "Unverarbeitete DTS Kontoauszüge";
            this.kamDtsToolStripMenuItem.Click += new System.EventHandler(this.kamInvalidDtsStripMenuItem_Click);
            // 
            // oposVerrechnungToolStripButton
            // 
            this.oposVerrechnungToolStripButton.Image = global::Vallalia.Rechnungswesen.Properties.Resources.o_blue;
            this.oposVerrechnungToolStripButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.oposVerrechnungToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.oposVerrechnungToolStripButton.Margin = new System.Windows.Forms.Padding(3, 1, 3, 2);
            this.oposVerrechnungToolStripButton.Name = "oposVerrechnungToolStripButton";
            this.oposVerrechnungToolStripButton.Size = new System.Drawing.Size(104, 43);
            this.oposVerrechnungToolStripButton.Text = "OPOS verrechnen";
            this.oposVerrechnungToolStripButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.oposVerrechnungToolStripButton.Click += new System.EventHandler(this.oposVerrechnungToolStripButton_Click);
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileStripMenu,
            this.stammdatenToolStripMenuItem,
            this.helpStripMenu});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(1159, 24);
            this.menuStrip1.TabIndex = 11;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // fileStripMenu
            // 
            this.fileStripMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.refreshStripMenu,
            this.jahreswechselFibuStripMenu,
            this.toolStripSeparator3,
            this.closeStripMenu});
            this.fileStripMenu.Name = "fileStripMenu";
            this.fileStripMenu.Size = new System.Drawing.Size(46, 20);
            this.fileStripMenu.Text = "Datei";
            // 
            // refreshStripMenu
            // 
            this.refreshStripMenu.Image = global::Vallalia.Rechnungswesen.Properties.Resources.RefreshArrow;
            this.refreshStripMenu.Name = "refreshStripMenu";
            this.refreshStripMenu.Size = new System.Drawing.Size(148, 22);
            this.refreshStripMenu.Text = "Aktualisieren";
            this.refreshStripMenu.Click += new System.EventHandler(this.refreshStripBn_Click);
            // 
            // jahreswechselFibuStripMenu
            // 
            this.jahreswechselFibuStripMenu.Image = global::Vallalia.Rechnungswesen.Properties.Resources.gruencheck;
            this.jahreswechselFibuStripMenu.Name = "jahreswechselFibuStripMenu";
            this.jahreswechselFibuStripMenu.Size = new System.Drawing.Size(148, 22);
            this.jahreswechselFibuStripMenu.Text = "Jahreswechsel";
            this.jahreswechselFibuStripMenu.Click += new System.EventHandler(this.jahreswechselFibuStripMenu_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(145, 6);
            // 
            // closeStripMenu
            // 
            this.closeStripMenu.Name = "closeStripMenu";
            this.closeStripMenu.Size = new System.Drawing.Size(148, 22);
            this.closeStripMenu.Text = "Beenden";
            this.closeStripMenu.Click += new System.EventHandler(this.closeStripMenu_Click);
            // 
            // stammdatenToolStripMenuItem
            // 
            this.stammdatenToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.sachkontenToolStripMenuItem,
            this.debitorenKreditorenToolStripMenuItem,
            this.kostenstellenträgerToolStripMenuItem});
            this.stammdatenToolStripMenuItem.Name = "stammdatenToolStripMenuItem";
            this.stammdatenToolStripMenuItem.Size = new System.Drawing.Size(87, 20);
            this.stammdatenToolStripMenuItem.Text = "Stammdaten";
            this.stammdatenToolStripMenuItem.DropDownOpening += new System.EventHandler(this.stammdatenToolStripMenuItem_DropDownOpening);
            // 
            // sachkontenToolStripMenuItem
            // 
            this.sachkontenToolStripMenuItem.Name = "sachkontenToolStripMenuItem";
            this.sachkontenToolStripMenuItem.Size = new System.Drawing.Size(192, 22);
            this.sachkontenToolStripMenuItem.Text = "Sachkonten";
            this.sachkontenToolStripMenuItem.Click += new System.EventHandler(this.sachkontenToolStripMenuItem_Click);
            // 
            // debitorenKreditorenToolStripMenuItem
            // 
            this.debitorenKreditorenToolStripMenuItem.Name = "debitorenKreditorenToolStripMenuItem";
            this.debitorenKreditorenToolStripMenuItem.Size = new System.Drawing.Size(192, 22);
            this.debitorenKreditorenToolStripMenuItem.Text = "Debitoren / Kreditoren";
            this.debitorenKreditorenToolStripMenuItem.Click += new System.EventHandler(this.debitorenKreditorenToolStripMenuItem_Click);
            // 
            // kostenstellenträgerToolStripMenuItem
            // 
            this.kostenstellenträgerToolStripMenuItem.Name = "kostenstellenträgerToolStripMenuItem";
            this.kostenstellenträgerToolStripMenuItem.Size = new System.Drawing.Size(192, 22);
            this.kostenstellenträgerToolStripMenuItem.Text = "Kostenstellen / -träger";
            this.kostenstellenträgerToolStripMenuItem.Click += new System.EventHandler(this.kostenstellenträgerToolStripMenuItem_Click);
            // 
            // helpStripMenu
            // 
            this.helpStripMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.hilfethemenToolStripMenuItem,
            this.shortcutsToolStripMenuItem,
            this.toolStripSeparator4,
            this.aboutStripMenu});
            this.helpStripMenu.Name = "helpStripMenu";
            this.helpStripMenu.Size = new System.Drawing.Size(24, 20);
            this.helpStripMenu.Text = "?";
            // 
            // hilfethemenToolStripMenuItem
            // 
            this.hilfethemenToolStripMenuItem.Name = "hilfethemenToolStripMenuItem";
            this.hilfethemenToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F1;
            this.hilfethemenToolStripMenuItem.Size = new System.Drawing.Size(207, 22);
            this.hilfethemenToolStripMenuItem.Text = "Hilfethemen";
            this.hilfethemenToolStripMenuItem.Click += new System.EventHandler(this.hilfethemenToolStripMenuItem_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(204, 6);
            // 
            // aboutStripMenu
            // 
            this.aboutStripMenu.Name = "aboutStripMenu";
            this.aboutStripMenu.Size = new System.Drawing.Size(207, 22);
            this.aboutStripMenu.Text = "Info über vallalia.onlinefibu";
            this.aboutStripMenu.Click += new System.EventHandler(this.aboutStripMenu_Click);
            // 
            // loadBuchungKontenwerteTimer
            // 
            this.loadBuchungKontenwerteTimer.Interval = 200;
            this.loadBuchungKontenwerteTimer.Tick += new System.EventHandler(this.loadBuchungKontenwerteTimer_Tick);
            // 
            // shortcutsToolStripMenuItem
            // 
            this.shortcutsToolStripMenuItem.Name = "shortcutsToolStripMenuItem";
            this.shortcutsToolStripMenuItem.Size = new System.Drawing.Size(207, 22);
            this.shortcutsToolStripMenuItem.Text = "Shortcuts";
            this.shortcutsToolStripMenuItem.Click += new System.EventHandler(this.shortcutsToolStripMenuItem_Click);
            // 
            // BuchungForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1159, 485);
            this.Controls.Add(this.buchungenListControl);
            this.Controls.Add(this.buchungMaskeKontenwerteControl);
            this.Controls.Add(this.buchungMaskeControl);
            this.Controls.Add(this.divider1);
            this.Controls.Add(this.zeitraumBisPanel);
            this.Controls.Add(this.toolStrip);
            this.Controls.Add(this.statusStrip);
            this.Controls.Add(this.menuStrip1);
            this.KeyPreview = true;
            this.MainMenuStrip = this.menuStrip1;
            this.MinimumSize = new System.Drawing.Size(900, 450);
            this.Name = "BuchungForm";
            this.Text = "BuchungForm";
            this.buchungMaskeControl.ContainerPanel.ResumeLayout(false);
            this.buchungMaskeControl.ResumeLayout(false);
            this.buchungMaskeControl.PerformLayout();
            this.maskeContentContainerFlowLayoutPanel.ResumeLayout(false);
            this.maskeContentContainerFlowLayoutPanel.PerformLayout();
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.zeitraumBisPanel.ResumeLayout(false);
            this.zeitraumBisPanel.PerformLayout();
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
