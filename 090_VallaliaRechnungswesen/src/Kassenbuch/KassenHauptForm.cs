/*
 * Runs the main MDI window of the cash book. The constructor links the window to the shared
 * KasseBaseManagement and listens for its status text. OnShown loads the user's privilege, checks
 * the start right and the license, and then asks the user to pick a cash account. Picking an
 * account loads that account's data and opens either the settings dialog or a maximized entry
 * child form, which is a cash book form or a cash report form depending on the settings. Menu
 * items open modal dialogs and reload the manager's cached master data when a dialog reports
 * changes.
 */
using Vallalia.Common;
using Vallalia.Lizenzen;
using Vallalia.Rechnungswesen.Properties;
using Vallalia.Security;
using System;
using System.ServiceModel;
using System.Windows.Forms;

namespace Vallalia.Rechnungswesen.Kassenbuch
{
  public class KassenHauptForm : PositionedForm
  {
    /// <summary>
    /// Shared state for every dialog and child form opened here. It is non-null from the
    /// constructor until Dispose clears it.
    /// </summary>
    private KasseBaseManagement management;

    /// <summary>
    /// Holds the open cash book entry form. Its FormClosed handler sets this field back to null, so
    /// a non-null value means a form was opened and has not yet closed.
    /// </summary>
    private ErfassenKassenbuchForm erfassenKassenbuchForm;

    /// <summary>
    /// Holds the open cash report entry form, tracked the same way as the cash book form.
    /// </summary>
    private ErfassenKassenberichtForm erfassenKassenberichtForm;

    /// <summary>
    /// Flag set of the user's rights, loaded in OnShown. Until then it keeps its default value.
    /// </summary>
    private KassePrivilegeEnum privilege;

    private System.ComponentModel.IContainer components;

    private StatusStrip statusStrip1;

    private MenuStrip menuStrip1;

    private ToolStripMenuItem dateiToolStripMenuItem;

    private ToolStripMenuItem beendenToolStripMenuItem;

    private ToolStripMenuItem stammdatenToolStripMenuItem;

    private ToolStripSeparator toolStripSeparator1;

    private ToolStripStatusLabel toolStripStatusLabel1;

    private ToolStripMenuItem hilfeToolStripMenuItem;

    private ToolStripMenuItem überToolStripMenuItem;

    private ToolStripMenuItem auswertenToolStripMenuItem;

    private ToolStripMenuItem erfassungsübersichtToolStripMenuItem;

    private ToolStripMenuItem kassenberichtübersichtToolStripMenuItem;

    private ToolStripMenuItem umsatzübersichtToolStripMenuItem;

    private ToolStripMenuItem sachkontenToolStripMenuItem;

    private ToolStripMenuItem einstellungenMenuItem;

    private ToolStripMenuItem oeffnenMenuItem;

    private ToolStripMenuItem hilfethemenToolStripMenuItem;

    private ToolStripSeparator toolStripSeparator2;

    private ToolStripMenuItem dokumenteToolStripMenuItem;

    private ToolStripMenuItem personenkontenToolStripMenuItem;

    private ToolStripSeparator importSeparator;

    private ToolStripMenuItem importDebKredMenuItem;

    private ToolStripMenuItem importSolmerexKtrMenuItem;

    /// <summary>
    /// Throws ArgumentNullException for a null manager, and registers this form as the manager's
    /// main window.
    /// </summary>
    public KassenHauptForm(KasseBaseManagement management)
    {
      this.InitializeComponent();
      Font = System.Drawing.SystemFonts.MessageBoxFont;
      Icon = Vallalia.Rechnungswesen.Images.vallaliaIcon;

      this.management = management ?? throw new ArgumentNullException(nameof(management));

      management.HauptForm = this;
      management.StatusChanged += Management_StatusChanged;
      bool visible;
      // The chained assignment gives both import items and the separator the same visibility, so
      // they show only when the cash register is not the online one.
      importDebKredMenuItem.Visible = visible = importSolmerexKtrMenuItem.Visible = !management.OnlineKasse;
      importSeparator.Visible = visible;
    }

    /// <summary>
    /// Refresh repaints the strip at once, so the text appears even while the UI thread stays busy
    /// with the work that raised the event.
    /// </summary>
    private void Management_StatusChanged(string text)
    {
      toolStripStatusLabel1.Text = text;
      statusStrip1.Refresh();
    }

    protected override void OnShown(EventArgs e)
    {
      base.OnShown(e);

      Text = string.Format("vallalia.kasse - {0} {1}", management.Mandant.Nummer, management.Mandant.Bezeichnung);

      // Repaints before the privilege call so the window is drawn while the wait cursor shows.
      Refresh();
      Cursor = Cursors.WaitCursor;
      privilege = management.GetKassePrivilegeInt();
      Cursor = Cursors.Default;

      // Only the StartKasse bit is tested here; any other flags in the value do not affect this
      // check.
      if ((privilege & KassePrivilegeEnum.StartKasse) != KassePrivilegeEnum.StartKasse)
      {
        AccessDeniedDialog.ShowDialog(this, "Sie haben keine Berechtigung die Kasse zu starten.");
        Close();
        return;
      }

      // Passing false means that reaching the licensed number of cash accounts does not count as a
      // failure at startup.
      if (CheckLizenz(false))
      {
        StartKassenauswahl();
      }
      else
      {
        Close();
      }

      // This statistics call runs after either license branch, including the one that has just
      // called Close.
      if (!management.OnlineKasse && !string.IsNullOrEmpty(management.OfflineLaufwerk))
      {
        AppStatWriter.Collect(management.OfflineLaufwerk, 12501, 0, 1);
      }
    }

    /// <summary>
    /// Unsubscribes from the manager so a closed form gets no more status updates. It then closes
    /// any entry child form that has not been disposed.
    /// </summary>
    protected override void OnClosed(EventArgs e)
    {
      base.OnClosed(e);
      management.HauptForm = null;
      management.StatusChanged -= Management_StatusChanged;

      if (erfassenKassenbuchForm != null && !erfassenKassenbuchForm.IsDisposed)
      {
        erfassenKassenbuchForm.Close();
      }

      if (erfassenKassenberichtForm != null && !erfassenKassenberichtForm.IsDisposed)
      {
        erfassenKassenberichtForm.Close();
      }
    }

    /// <summary>
    /// Sets the label each time the menu opens, so a change to the Kassenbericht setting shows
    /// without a restart.
    /// </summary>
    private void auswertenToolStripMenuItem_DropDownOpened(object sender, EventArgs e)
    {
      if (!management.Einstellungen.Kassenbericht)
      {
        kassenberichtübersichtToolStripMenuItem.Text = "&Zählprotokollübersicht";
      }
      else
      {
        kassenberichtübersichtToolStripMenuItem.Text = "&Kassenberichtübersicht";
      }
    }

    private void beendenToolStripMenuItem_Click(object sender, EventArgs e)
    {
      Close();
    }

    private void einstellungenMenuItem_Click(object sender, EventArgs e)
    {
      StartEinstellungen(false);
    }

    /// <summary>
    /// Opens the import dialog in mode false. On OK, debtors and creditors are reloaded only when
    /// MitKonten is set. Cost centres are reloaded only when MitKostenstellen is set and the fiscal
    /// year uses cost centres or cost objects.
    /// </summary>
    private void importDebKredMenuItem_Click(object sender, EventArgs e)
    {
      bool hasChanges;
      using (var dlg = new UebernahmeVorprogrammDialog(management, false))
      {
        hasChanges = dlg.ShowDialog(this) == DialogResult.OK;
      }
      if (hasChanges)
      {
        if (management.Einstellungen.MitKonten)
        {
          management.ReloadDebitoren();
          management.ReloadKreditoren();
        }
        if (management.Einstellungen.MitKostenstellen)
        {
          if (management.Wirtschaftsjahr.Kostenstellen || management.Wirtschaftsjahr.Kostentraeger)
          {
            management.ReloadKostenstellenTraegerNrBez();
          }
        }
      }
    }

    /// <summary>
    /// Opens the same import dialog in mode true. Only cost centre data is reloaded afterwards,
    /// under the same conditions as above.
    /// </summary>
    private void importSolmerexKtrMenuItem_Click(object sender, EventArgs e)
    {
      bool hasChanges;
      using (var dlg = new UebernahmeVorprogrammDialog(management, true))
      {
        hasChanges = dlg.ShowDialog(this) == DialogResult.OK;
      }
      if (hasChanges && management.Einstellungen.MitKostenstellen)
      {
        if (management.Wirtschaftsjahr.Kostenstellen || management.Wirtschaftsjahr.Kostentraeger)
        {
          management.ReloadKostenstellenTraegerNrBez();
        }
      }
    }

    private void dokumenteToolStripMenuItem_Click(object sender, EventArgs e)
    {
      using (var dlg = new KasseDokumenteDialog(management))
      {
        dlg.ShowDialog(this);
      }
    }

    /// <summary>
    /// Reloads accounts only when the dialog reports a change.
    /// </summary>
    private void sachkontenToolStripMenuItem_Click(object sender, EventArgs e)
    {
      if (management.ShowMandantSachkontenDialog())
      {
        management.ReloadSachkonten();
      }
    }

    private void personenkontenToolStripMenuItem_Click(object sender, EventArgs e)
    {
      if (management.ShowMandantPersonenkontenDialog())
      {
        management.ReloadDebitoren();
        management.ReloadKreditoren();
      }
    }

    private void erfassenToolStripMenuItem_Click(object sender, EventArgs e)
    {
      StartErfassen();
    }

    private void erfassungsübersichtToolStripMenuItem_Click(object sender, EventArgs e)
    {
      using (var dlg = new ErfassungsUebersichtForm(management))
      {
        dlg.ShowDialog(this);
      }
    }

    /// <summary>
    /// On OK, the manager is told that bookings changed as of the date of the latest cash report.
    /// </summary>
    private void kassenberichtübersichtToolStripMenuItem_Click(object sender, EventArgs e)
    {
      using (var dlg = new KassenberichtUebersichtForm(management))
      {
        if (dlg.ShowDialog(this) == DialogResult.OK)
        {
          management.OnBuchungenChanged(management.GetLetztenKassenbericht().Datum);
        }
      }
    }

    private void umsatzübersichtToolStripMenuItem_Click(object sender, EventArgs e)
    {
      using (var dlg = new UmsatzUebersichtForm(management))
      {
        dlg.ShowDialog(this);
      }
    }

    private void überToolStripMenuItem_Click(object sender, EventArgs e)
    {
      AboutBox.Show(
        this,
        management.OfflineLaufwerk,
        management.OnlineKasse ? "vallalia.onlinekasse" : "vallalia.kasse",
        Application.ProductVersion,
        true,
        true);
    }

    /// <summary>
    /// Picks the help topic: one topic before the settings are initialized, another in cash report
    /// mode, and a third otherwise.
    /// </summary>
    private void hilfethemenToolStripMenuItem_Click(object sender, EventArgs e)
    {
      if (!management.EinstellungenInitialized)
      {
        management.ShowHelp(this, HelpNavigator.TopicId, "1011");
      }
      else if (management.Einstellungen.Kassenbericht)
      {
        management.ShowHelp(this, HelpNavigator.TopicId, "1015");
      }
      else
      {
        management.ShowHelp(this, HelpNavigator.TopicId, "1003");
      }
    }

    /// <summary>
    /// AuswahlKassenkonto returns 0 when no account is chosen. A chosen id found in Sachkonten
    /// closes the open entry forms, loads the account's booking data, and then opens the settings
    /// if they are uninitialized or the entry form if not. An id missing from Sachkonten opens
    /// nothing but still enables the menus. If the user cancels while an account with Id 7 is
    /// already active, kassenkontoId becomes 7 and the menus stay enabled. If the user cancels with
    /// no active account, the menus are disabled.
    /// </summary>
    private void StartKassenauswahl()
    {
      long kassenkontoId = management.AuswahlKassenkonto(this);
      if (kassenkontoId != 0)
      {
        if (management.Sachkonten.TryGetValue(kassenkontoId, out var sachkonto))
        {
          BeendenErfassen();
          Cursor = Cursors.WaitCursor;
          management.BelegenBuchungsgrundlagenKassenkonto(sachkonto);
          Cursor = Cursors.Default;

          if (!management.EinstellungenInitialized)
          {
            StartEinstellungen(true);
          }
          else
          {
            StartErfassen();
          }
        }
      }
      else if (management.Kassenkonto.Id > 0)
      {
        kassenkontoId = management.Kassenkonto.Id;
      }

      // One chained assignment switches the three account-dependent menus together.
      einstellungenMenuItem.Enabled =
        dokumenteToolStripMenuItem.Enabled =
        auswertenToolStripMenuItem.Enabled =
                                                 kassenkontoId != 0;
    }

    /// <summary>
    /// Denies access only when the privilege equals Kassenkonto exactly. A value that combines
    /// Kassenkonto with other flags passes this check. With checkLizenz true, the license check
    /// treats reaching the account limit as a failure. On OK, any visible entry form is closed and
    /// a new one opens in the mode that the settings now select.
    /// </summary>
    private void StartEinstellungen(bool checkLizenz)
    {
      if (privilege == KassePrivilegeEnum.Kassenkonto)
      {
        AccessDeniedDialog.ShowDialog(this, "Sie haben keine Berechtigung die Einstellungen zu bearbeiten.");
        return;
      }

      if (checkLizenz && !CheckLizenz(true))
      {
        return;
      }

      using (var dlg = new EinstellungenDialog(management, privilege))
      {
        if (dlg.ShowDialog(this) == DialogResult.OK)
        {
          if (IstErfassenAktiv())
          {
            BeendenErfassen();
          }
          StartErfassen();
        }
      }
    }

    /// <summary>
    /// Does not close an existing entry form itself; callers do that first. Both form types send
    /// their account and settings events to the same two handlers. Each form opens maximized inside
    /// this MDI window with no control box.
    /// </summary>
    private void StartErfassen()
    {
      if (!management.Einstellungen.Kassenbericht)
      {
        erfassenKassenbuchForm = new ErfassenKassenbuchForm(management);
        erfassenKassenbuchForm.KassenkontoAuswahlClick += erfassenKassenbuchForm_KassenkontoAuswahlClick;
        erfassenKassenbuchForm.KassenkontoEinstellungenClick += erfassenKassenbuchForm_KassenkontoEinstellungenClick;
        erfassenKassenbuchForm.FormClosed += erfassenKassenbuchForm_FormClosed;
        erfassenKassenbuchForm.MdiParent = this;
        erfassenKassenbuchForm.WindowState = FormWindowState.Maximized;
        erfassenKassenbuchForm.ControlBox = false;
        erfassenKassenbuchForm.Show();
      }
      else
      {
        erfassenKassenberichtForm = new ErfassenKassenberichtForm(management);
        erfassenKassenberichtForm.KassenkontoAuswahlClick += erfassenKassenbuchForm_KassenkontoAuswahlClick;
        erfassenKassenberichtForm.KassenkontoEinstellungenClick += erfassenKassenbuchForm_KassenkontoEinstellungenClick;
        erfassenKassenberichtForm.FormClosed += ErfassenKassenberichtForm_FormClosed;
        erfassenKassenberichtForm.MdiParent = this;
        erfassenKassenberichtForm.WindowState = FormWindowState.Maximized;
        erfassenKassenberichtForm.ControlBox = false;
        erfassenKassenberichtForm.Show();
      }
    }

    /// <summary>
    /// Unsubscribing and clearing the field lets IstErfassenAktiv and BeendenErfassen see that no
    /// cash report form is open.
    /// </summary>
    private void ErfassenKassenberichtForm_FormClosed(object sender, FormClosedEventArgs e)
    {
      if (erfassenKassenberichtForm != null)
      {
        erfassenKassenberichtForm.KassenkontoAuswahlClick -= erfassenKassenbuchForm_KassenkontoAuswahlClick;
        erfassenKassenberichtForm.KassenkontoEinstellungenClick -= erfassenKassenbuchForm_KassenkontoEinstellungenClick;
        erfassenKassenberichtForm.FormClosed -= ErfassenKassenberichtForm_FormClosed;
        erfassenKassenberichtForm = null;
      }
    }

    /// <summary>
    /// Unsubscribing and clearing the field lets IstErfassenAktiv and BeendenErfassen see that no
    /// cash book form is open.
    /// </summary>
    private void erfassenKassenbuchForm_FormClosed(object sender, FormClosedEventArgs e)
    {
      if (erfassenKassenbuchForm != null)
      {
        erfassenKassenbuchForm.KassenkontoAuswahlClick -= erfassenKassenbuchForm_KassenkontoAuswahlClick;
        erfassenKassenbuchForm.KassenkontoEinstellungenClick -= erfassenKassenbuchForm_KassenkontoEinstellungenClick;
        erfassenKassenbuchForm.FormClosed -= erfassenKassenbuchForm_FormClosed;
        erfassenKassenbuchForm = null;
      }
    }

    private void erfassenKassenbuchForm_KassenkontoEinstellungenClick(object sender, EventArgs e)
    {
      StartEinstellungen(false);
    }

    private void erfassenKassenbuchForm_KassenkontoAuswahlClick(object sender, EventArgs e)
    {
      StartKassenauswahl();
    }

    private void oeffnenMenuItem_Click(object sender, EventArgs e)
    {
      StartKassenauswahl();
    }

    /// <summary>
    /// Closes only entry forms that are currently visible.
    /// </summary>
    private void BeendenErfassen()
    {
      if (erfassenKassenbuchForm != null && erfassenKassenbuchForm.Visible)
      {
        erfassenKassenbuchForm.Close();
      }
      if (erfassenKassenberichtForm != null && erfassenKassenberichtForm.Visible)
      {
        erfassenKassenberichtForm.Close();
      }
    }

    private bool IstErfassenAktiv()
    {
      if ((erfassenKassenbuchForm != null && erfassenKassenbuchForm.Visible)
        || (erfassenKassenberichtForm != null && erfassenKassenberichtForm.Visible))
      {
        return true;
      }
      return false;
    }

    /// <summary>
    /// Checks the license for the current client. A failure with a known reason shows a message
    /// matched to that reason. A failure with a null reason shows the general cash book license
    /// message. WebKasseMaxReached turns into success with no message when pruefenKontenanzahl is
    /// false; when it is true, the limit message is shown and the result stays false. Unlisted
    /// reasons return false with no message.
    /// </summary>
    private bool CheckLizenz(bool pruefenKontenanzahl)
    {
      bool result;
      LicenseCheckResult? errorResult = null;
      result = management.CheckLicenceNewKassenkontoInt(
        management.Mandant.Id, out errorResult);

      if (!result)
      {
        if (errorResult != null)
        {
          switch (errorResult)
          {
            case LicenseCheckResult.None:
            case LicenseCheckResult.LicenseItemNotFound:
            case LicenseCheckResult.LicenseWebKasseNotFound:
            case LicenseCheckResult.WebUserNotAvailable:
              MessageBox.Show(this, "Für vallalia.onlinekasse liegt keine Lizenz vor.", "Web-Benutzer Lizenzabwesenheit", MessageBoxButtons.OK,
                        MessageBoxIcon.Asterisk);
              break;
            case LicenseCheckResult.WebKasseInvalid:
              MessageBox.Show(this, "Für vallalia.onlinekasse liegt keine gültige Lizenz vor.", "Web-Benutzer Lizenzmangel", MessageBoxButtons.OK,
                        MessageBoxIcon.Asterisk);
              break;
            case LicenseCheckResult.Expired:
              MessageBox.Show(this, "Für diesen Mandanten liegt keine gültige Lizenz vor.", "Web-Benutzer Lizenzmangel", MessageBoxButtons.OK,
                        MessageBoxIcon.Asterisk);
              break;
            case LicenseCheckResult.WebKasseMaxReached:
              if (pruefenKontenanzahl)
              {
                MessageBox.Show(this, "Die lizenzierte Anzahl Kassenkonten sind bei diesen Mandanten erreicht.", "Web-Benutzer Lizenzgrenze", MessageBoxButtons.OK,
                        MessageBoxIcon.Asterisk);
              }
              else
              {
                result = true;
              }
              break;
            case LicenseCheckResult.WebKasseDependencyLost:
              MessageBox.Show(this, "Für diesen Mandanten liegt keine gültige Lizenz mehr vor.", "Web-Benutzer Lizenzmangel", MessageBoxButtons.OK,
                        MessageBoxIcon.Asterisk);
              break;
            default:
              break;
          }
        }
        else
        {
          MessageBox.Show(this, "Für das Kassenbuch liegt keine Lizenz vor.", "Kassenbuch Lizenz", MessageBoxButtons.OK,
                                      MessageBoxIcon.Asterisk);
        }
      }

      return result;
    }

    /// <summary>
    /// Clears the manager reference and disposes the designer components.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        this.management = null;
      }

      if (disposing && (this.components != null))
      {
        this.components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Designer layout. IsMdiContainer lets the entry forms use this window as their MdiParent, and
    /// the shortcut keys Alt+F4 and F1 are bound to Beenden and Hilfethemen.
    /// </summary>
    private void InitializeComponent()
    {
      this.statusStrip1 = new System.Windows.Forms.StatusStrip();
      this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
      this.menuStrip1 = new System.Windows.Forms.MenuStrip();
      this.dateiToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.oeffnenMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.einstellungenMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
      this.beendenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.stammdatenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.sachkontenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.personenkontenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.importSeparator = new System.Windows.Forms.ToolStripSeparator();
      this.importDebKredMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.importSolmerexKtrMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.auswertenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.erfassungsübersichtToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.kassenberichtübersichtToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.umsatzübersichtToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.dokumenteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.hilfeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.hilfethemenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
      this.überToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.statusStrip1.SuspendLayout();
      this.menuStrip1.SuspendLayout();
      this.SuspendLayout();
      // 
      // statusStrip1
      // 
      this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel1});
      this.statusStrip1.Location = new System.Drawing.Point(0, 340);
      this.statusStrip1.Name = "statusStrip1";
      this.statusStrip1.Size = new System.Drawing.Size(934, 22);
      this.statusStrip1.TabIndex = 1;
      this.statusStrip1.Text = "statusStrip1";
      // 
      // toolStripStatusLabel1
      // 
      this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
      this.toolStripStatusLabel1.Size = new System.Drawing.Size(0, 17);
      // 
      // menuStrip1
      // 
      this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.dateiToolStripMenuItem,
            this.stammdatenToolStripMenuItem,
            this.auswertenToolStripMenuItem,
            this.dokumenteToolStripMenuItem,
            this.hilfeToolStripMenuItem});
      this.menuStrip1.Location = new System.Drawing.Point(0, 0);
      this.menuStrip1.Name = "menuStrip1";
      this.menuStrip1.Size = new System.Drawing.Size(934, 24);
      this.menuStrip1.TabIndex = 0;
      this.menuStrip1.Text = "menuStrip1";
      // 
      // dateiToolStripMenuItem
      // 
      this.dateiToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.oeffnenMenuItem,
            this.einstellungenMenuItem,
            this.toolStripSeparator1,
            this.beendenToolStripMenuItem});
      this.dateiToolStripMenuItem.Name = "dateiToolStripMenuItem";
      this.dateiToolStripMenuItem.Size = new System.Drawing.Size(46, 20);
      this.dateiToolStripMenuItem.Text = "&Datei";
      // 
      // oeffnenMenuItem
      // 
      this.oeffnenMenuItem.Image = global::Vallalia.Rechnungswesen.Images.openfolderHS;
      this.oeffnenMenuItem.Name = "oeffnenMenuItem";
      this.oeffnenMenuItem.Size = new System.Drawing.Size(179, 22);
      this.oeffnenMenuItem.Text = "Kassenkonto öffnen";
      this.oeffnenMenuItem.Click += new System.EventHandler(this.oeffnenMenuItem_Click);
      // 
      // einstellungenMenuItem
      // 
      this.einstellungenMenuItem.Image = global::Vallalia.Rechnungswesen.Images.Properties;
      this.einstellungenMenuItem.Name = "einstellungenMenuItem";
      this.einstellungenMenuItem.Size = new System.Drawing.Size(179, 22);
      this.einstellungenMenuItem.Text = "Einstellungen";
      this.einstellungenMenuItem.Click += new System.EventHandler(this.einstellungenMenuItem_Click);
      // 
      // toolStripSeparator1
      // 
      this.toolStripSeparator1.Name = "toolStripSeparator1";
      this.toolStripSeparator1.Size = new System.Drawing.Size(176, 6);
      // 
      // beendenToolStripMenuItem
      // 
      this.beendenToolStripMenuItem.Name = "beendenToolStripMenuItem";
      this.beendenToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.F4 | System.Windows.Forms.Keys.Alt)));
      this.beendenToolStripMenuItem.Size = new System.Drawing.Size(179, 22);
      this.beendenToolStripMenuItem.Text = "&Beenden";
      this.beendenToolStripMenuItem.Click += new System.EventHandler(this.beendenToolStripMenuItem_Click);
      // 
      // stammdatenToolStripMenuItem
      // 
      this.stammdatenToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.sachkontenToolStripMenuItem,
            this.personenkontenToolStripMenuItem,
            this.importSeparator,
            this.importDebKredMenuItem,
            this.importSolmerexKtrMenuItem});
      this.stammdatenToolStripMenuItem.Name = "stammdatenToolStripMenuItem";
      this.stammdatenToolStripMenuItem.Size = new System.Drawing.Size(87, 20);
      this.stammdatenToolStripMenuItem.Text = "&Stammdaten";
      // 
      // sachkontenToolStripMenuItem
      // 
      this.sachkontenToolStripMenuItem.Name = "sachkontenToolStripMenuItem";
      this.sachkontenToolStripMenuItem.Size = new System.Drawing.Size(379, 22);
      this.sachkontenToolStripMenuItem.Text = "&Sachkonten";
      this.sachkontenToolStripMenuItem.Click += new System.EventHandler(this.sachkontenToolStripMenuItem_Click);
      // 
      // personenkontenToolStripMenuItem
      // 
      this.personenkontenToolStripMenuItem.Name = "personenkontenToolStripMenuItem";
      this.personenkontenToolStripMenuItem.Size = new System.Drawing.Size(379, 22);
      this.personenkontenToolStripMenuItem.Text = "Debitoren / Kreditoren";
      this.personenkontenToolStripMenuItem.Click += new System.EventHandler(this.personenkontenToolStripMenuItem_Click);
      // 
      // importSeparator
      // 
      this.importSeparator.Name = "importSeparator";
      this.importSeparator.Size = new System.Drawing.Size(376, 6);
      // 
      // importDebKredMenuItem
      // 
      this.importDebKredMenuItem.Image = global::Vallalia.Rechnungswesen.Images.ArrowCurve_Blue;
      this.importDebKredMenuItem.Name = "importDebKredMenuItem";
      this.importDebKredMenuItem.Size = new System.Drawing.Size(379, 22);
      this.importDebKredMenuItem.Text = "Übernahme Debitoren/Kreditoren aus Vorprogramm";
      this.importDebKredMenuItem.Click += new System.EventHandler(this.importDebKredMenuItem_Click);
      // 
      // importSolmerexKtrMenuItem
      // 
      this.importSolmerexKtrMenuItem.Image = global::Vallalia.Rechnungswesen.Images.ArrowCurve_Blue;
      this.importSolmerexKtrMenuItem.Name = "importSolmerexKtrMenuItem";
      this.importSolmerexKtrMenuItem.Size = new System.Drawing.Size(379, 22);
      this.importSolmerexKtrMenuItem.Text = "Übernahme Kostenstellen/Kostenträger aus Vorprogramm";
      this.importSolmerexKtrMenuItem.Click += new System.EventHandler(this.importSolmerexKtrMenuItem_Click);
      // 
      // auswertenToolStripMenuItem
      // 
      this.auswertenToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.erfassungsübersichtToolStripMenuItem,
            this.kassenberichtübersichtToolStripMenuItem,
            this.umsatzübersichtToolStripMenuItem});
      this.auswertenToolStripMenuItem.Name = "auswertenToolStripMenuItem";
      this.auswertenToolStripMenuItem.Size = new System.Drawing.Size(75, 20);
      this.auswertenToolStripMenuItem.Text = "&Auswerten";
      this.auswertenToolStripMenuItem.DropDownOpened += new System.EventHandler(this.auswertenToolStripMenuItem_DropDownOpened);
      // 
      // erfassungsübersichtToolStripMenuItem
      // 
      this.erfassungsübersichtToolStripMenuItem.Name = "erfassungsübersichtToolStripMenuItem";
      this.erfassungsübersichtToolStripMenuItem.Size = new System.Drawing.Size(196, 22);
      this.erfassungsübersichtToolStripMenuItem.Text = "&Erfassungsübersicht";
      this.erfassungsübersichtToolStripMenuItem.Click += new System.EventHandler(this.erfassungsübersichtToolStripMenuItem_Click);
      // 
      // kassenberichtübersichtToolStripMenuItem
      // 
      this.kassenberichtübersichtToolStripMenuItem.Name = "kassenberichtübersichtToolStripMenuItem";
      this.kassenberichtübersichtToolStripMenuItem.Size = new System.Drawing.Size(196, 22);
      this.kassenberichtübersichtToolStripMenuItem.Text = "Kassenberichtübersicht";
      this.kassenberichtübersichtToolStripMenuItem.Click += new System.EventHandler(this.kassenberichtübersichtToolStripMenuItem_Click);
      // 
      // umsatzübersichtToolStripMenuItem
      // 
      this.umsatzübersichtToolStripMenuItem.Name = "umsatzübersichtToolStripMenuItem";
      this.umsatzübersichtToolStripMenuItem.Size = new System.Drawing.Size(196, 22);
      this.umsatzübersichtToolStripMenuItem.Text = "B&uchungsübericht";
      this.umsatzübersichtToolStripMenuItem.Click += new System.EventHandler(this.umsatzübersichtToolStripMenuItem_Click);
      // 
      // dokumenteToolStripMenuItem
      // 
      this.dokumenteToolStripMenuItem.Name = "dokumenteToolStripMenuItem";
      this.dokumenteToolStripMenuItem.Size = new System.Drawing.Size(81, 20);
      this.dokumenteToolStripMenuItem.Text = "Dokumente";
      this.dokumenteToolStripMenuItem.Click += new System.EventHandler(this.dokumenteToolStripMenuItem_Click);
      // 
      // hilfeToolStripMenuItem
      // 
      this.hilfeToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.hilfethemenToolStripMenuItem,
            this.toolStripSeparator2,
            this.überToolStripMenuItem});
      this.hilfeToolStripMenuItem.Name = "hilfeToolStripMenuItem";
      this.hilfeToolStripMenuItem.Size = new System.Drawing.Size(44, 20);
      this.hilfeToolStripMenuItem.Text = "&Hilfe";
      // 
      // hilfethemenToolStripMenuItem
      // 
      this.hilfethemenToolStripMenuItem.Image = global::Vallalia.Rechnungswesen.Images.Help;
      this.hilfethemenToolStripMenuItem.Name = "hilfethemenToolStripMenuItem";
      this.hilfethemenToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F1;
      this.hilfethemenToolStripMenuItem.Size = new System.Drawing.Size(181, 22);
      this.hilfethemenToolStripMenuItem.Text = "Hilfethemen...";
      this.hilfethemenToolStripMenuItem.Click += new System.EventHandler(this.hilfethemenToolStripMenuItem_Click);
      // 
      // toolStripSeparator2
      // 
      this.toolStripSeparator2.Name = "toolStripSeparator2";
      this.toolStripSeparator2.Size = new System.Drawing.Size(178, 6);
      // 
      // überToolStripMenuItem
      // 
      this.überToolStripMenuItem.Name = "überToolStripMenuItem";
      this.überToolStripMenuItem.Size = new System.Drawing.Size(181, 22);
      this.überToolStripMenuItem.Text = "&Info über vallalia.kasse";
      this.überToolStripMenuItem.Click += new System.EventHandler(this.überToolStripMenuItem_Click);
      // 
      // KassenHauptForm
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(934, 362);
      this.Controls.Add(this.statusStrip1);
      this.Controls.Add(this.menuStrip1);
      this.IsMdiContainer = true;
      this.KeyPreview = true;
      this.MainMenuStrip = this.menuStrip1;
      this.MinimumSize = new System.Drawing.Size(950, 400);
      this.Name = "KassenHauptForm";
      this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
      this.Text = "vallalia.kasse";
      this.statusStrip1.ResumeLayout(false);
      this.statusStrip1.PerformLayout();
      this.menuStrip1.ResumeLayout(false);
      this.menuStrip1.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();
    }
  }
}
