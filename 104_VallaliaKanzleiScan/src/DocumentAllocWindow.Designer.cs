using System.Windows.Forms;
namespace Vallalia.Kanzlei.Scan
{
    partial class DocumentAllocWindow
    {
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DocumentAllocWindow));
            this._status = new System.Windows.Forms.StatusStrip();
            this._tssLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this._tssDocPath = new System.Windows.Forms.ToolStripStatusLabel();
            this._tssSpring = new System.Windows.Forms.ToolStripStatusLabel();
            this._tssRefresh = new System.Windows.Forms.ToolStripStatusLabel();
            this._tssStammdatenUpload = new System.Windows.Forms.ToolStripStatusLabel();
            this._menu = new System.Windows.Forms.MenuStrip();
            this._miDatei = new System.Windows.Forms.ToolStripMenuItem();
            this._miWizard = new System.Windows.Forms.ToolStripMenuItem();
            this._miSepWizard = new System.Windows.Forms.ToolStripSeparator();
            this._miScanning = new System.Windows.Forms.ToolStripMenuItem();
            this._miImport = new System.Windows.Forms.ToolStripMenuItem();
            this._miUpload = new System.Windows.Forms.ToolStripMenuItem();
            this._miSep = new System.Windows.Forms.ToolStripSeparator();
            this._miClose = new System.Windows.Forms.ToolStripMenuItem();
            this._miEdit = new System.Windows.Forms.ToolStripMenuItem();
            this._miBelegCreate = new System.Windows.Forms.ToolStripMenuItem();
            this._miBelegCreateDebit = new System.Windows.Forms.ToolStripMenuItem();
            this._miBelegCreateKredit = new System.Windows.Forms.ToolStripMenuItem();
            this._miBelegCreateKosten = new System.Windows.Forms.ToolStripMenuItem();
            this._miBelegCreateKanzlei = new System.Windows.Forms.ToolStripMenuItem();
            this._miSepCreate = new System.Windows.Forms.ToolStripSeparator();
            this._miBelegMove = new System.Windows.Forms.ToolStripMenuItem();
            this._miBelegMoveDebitSingle = new System.Windows.Forms.ToolStripMenuItem();
            this._miBelegMoveDebitMulti = new System.Windows.Forms.ToolStripMenuItem();
            this._miBelegMoveKreditSingle = new System.Windows.Forms.ToolStripMenuItem();
            this._miBelegMoveKreditMulti = new System.Windows.Forms.ToolStripMenuItem();
            this._miBelegMoveKostenSingle = new System.Windows.Forms.ToolStripMenuItem();
            this._miBelegMoveKostenMulti = new System.Windows.Forms.ToolStripMenuItem();
            this._miBelegMoveKanzlei = new System.Windows.Forms.ToolStripMenuItem();
            this._miSepMove = new System.Windows.Forms.ToolStripSeparator();
            this._miMark = new System.Windows.Forms.ToolStripMenuItem();
            this._miMarkDocument = new System.Windows.Forms.ToolStripMenuItem();
            this._miMarkBackside = new System.Windows.Forms.ToolStripMenuItem();
            this._miMarkSeperator = new System.Windows.Forms.ToolStripMenuItem();
            this._miSepMark = new System.Windows.Forms.ToolStripSeparator();
            this._miAutoSelectSeperator = new System.Windows.Forms.ToolStripMenuItem();
            this._miAutoSelectSingleSide = new System.Windows.Forms.ToolStripMenuItem();
            this._miSepRefresh = new System.Windows.Forms.ToolStripSeparator();
            this._miDocRemove = new System.Windows.Forms.ToolStripMenuItem();
            this._miDocDelete = new System.Windows.Forms.ToolStripMenuItem();
            this._miSepRemove = new System.Windows.Forms.ToolStripSeparator();
            this._miRefresh = new System.Windows.Forms.ToolStripMenuItem();
            this._miSepProp = new System.Windows.Forms.ToolStripSeparator();
            this._miProp = new System.Windows.Forms.ToolStripMenuItem();
            this._cmsAlloc = new System.Windows.Forms.ContextMenuStrip(this.components);
            this._cmsBelegCreate = new System.Windows.Forms.ToolStripMenuItem();
            this._cmsBelegCreateDebit = new System.Windows.Forms.ToolStripMenuItem();
            this._cmsBelegCreateKredit = new System.Windows.Forms.ToolStripMenuItem();
            this._cmsBelegCreateKosten = new System.Windows.Forms.ToolStripMenuItem();
            this._cmsBelegCreateKanzlei = new System.Windows.Forms.ToolStripMenuItem();
            this._cmsSepCreate = new System.Windows.Forms.ToolStripSeparator();
            this._cmsBelegMove = new System.Windows.Forms.ToolStripMenuItem();
            this._cmsBelegMoveDebitSingle = new System.Windows.Forms.ToolStripMenuItem();
            this._cmsBelegMoveDebitMulti = new System.Windows.Forms.ToolStripMenuItem();
            this._cmsBelegMoveKreditSingle = new System.Windows.Forms.ToolStripMenuItem();
            this._cmsBelegMoveKreditMulti = new System.Windows.Forms.ToolStripMenuItem();
            this._cmsBelegMoveKostenSingle = new System.Windows.Forms.ToolStripMenuItem();
            this._cmsBelegMoveKostenMulti = new System.Windows.Forms.ToolStripMenuItem();
            this._cmsBelegMoveKanzlei = new System.Windows.Forms.ToolStripMenuItem();
            this._cmsSepMove = new System.Windows.Forms.ToolStripSeparator();
            this._cmsMark = new System.Windows.Forms.ToolStripMenuItem();
            this._cmsMarkDocument = new System.Windows.Forms.ToolStripMenuItem();
            this._cmsMarkBackside = new System.Windows.Forms.ToolStripMenuItem();
            this._cmsMarkSeperator = new System.Windows.Forms.ToolStripMenuItem();
            this._cmsSepMark = new System.Windows.Forms.ToolStripSeparator();
            this._cmsDocRemove = new System.Windows.Forms.ToolStripMenuItem();
            this._cmsDocDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this._cmsDocSplit = new System.Windows.Forms.ToolStripMenuItem();
            this._toolStripContainer = new System.Windows.Forms.ToolStripContainer();
            this._c1TopicBar = new C1.Win.C1Command.C1TopicBar();
            this._scanControl = new Vallalia.Kanzlei.Scan.StapelScanControl();
            this._toolStrip = new System.Windows.Forms.ToolStrip();
            this._tsbScanSingle = new System.Windows.Forms.ToolStripButton();
            this._tsbScanDuplex = new System.Windows.Forms.ToolStripButton();
            this._tsbImport = new System.Windows.Forms.ToolStripButton();
            this._tsbTransfer = new System.Windows.Forms.ToolStripButton();
            this._tsSep1 = new System.Windows.Forms.ToolStripSeparator();
            this._tsbRefresh = new System.Windows.Forms.ToolStripButton();
            this._tsSep2 = new System.Windows.Forms.ToolStripSeparator();
            this._tsbAutoSelectSingleSide = new System.Windows.Forms.ToolStripButton();
            this._tsbAutoSelectSeperator = new System.Windows.Forms.ToolStripButton();
            this._status.SuspendLayout();
            this._menu.SuspendLayout();
            this._cmsAlloc.SuspendLayout();
            this._toolStripContainer.ContentPanel.SuspendLayout();
            this._toolStripContainer.TopToolStripPanel.SuspendLayout();
            this._toolStripContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._c1TopicBar)).BeginInit();
            this._toolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // _status
            // 
            this._status.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._tssLabel1,
            this._tssDocPath,
            this._tssSpring,
            this._tssRefresh,
            this._tssStammdatenUpload});
            this._status.Location = new System.Drawing.Point(0, 451);
            this._status.Name = "_status";
            this._status.Size = new System.Drawing.Size(732, 22);
            this._status.TabIndex = 0;
            this._status.Text = "statusStrip1";
            // 
            // _tssLabel1
            // 
            this._tssLabel1.Image = global::Vallalia.Kanzlei.Scan.Properties.Resources.OpenFolder;
            this._tssLabel1.Name = "_tssLabel1";
            this._tssLabel1.Size = new System.Drawing.Size(156, 17);
            this._tssLabel1.Text = "Dokumentenverzeichnis: ";
            // 
            // _tssDocPath
            // 
            this._tssDocPath.Name = "_tssDocPath";
            this._tssDocPath.Size = new System.Drawing.Size(0, 17);
            // 
            // _tssSpring
            // 
            this._tssSpring.Name = "_tssSpring";
            this._tssSpring.Size = new System.Drawing.Size(544, 17);
            this._tssSpring.Spring = true;
            // 
            // _tssRefresh
            // 
            this._tssRefresh.AutoSize = false;
            this._tssRefresh.Image = global::Vallalia.Kanzlei.Scan.Properties.Resources.Warning;
            this._tssRefresh.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this._tssRefresh.Name = "_tssRefresh";
            this._tssRefresh.Size = new System.Drawing.Size(207, 17);
            this._tssRefresh.Text = "Die Dokumente sind nicht mehr aktuell!";
            this._tssRefresh.Visible = false;
            this._tssRefresh.Click += new System.EventHandler(this._miRefresh_Click);
            // 
            // _tssStammdatenUpload
            // 
            this._tssStammdatenUpload.AutoSize = false;
            this._tssStammdatenUpload.Image = global::Vallalia.Kanzlei.Scan.Properties.Resources.None;
            this._tssStammdatenUpload.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this._tssStammdatenUpload.Name = "_tssStammdatenUpload";
            this._tssStammdatenUpload.Size = new System.Drawing.Size(17, 17);
            this._tssStammdatenUpload.ToolTipText = "Die Stammdaten wurden dem SKYMaster bereitgestellt";
            // 
            // _menu
            // 
            this._menu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._miDatei,
            this._miEdit});
            this._menu.Location = new System.Drawing.Point(0, 0);
            this._menu.Name = "_menu";
            this._menu.Size = new System.Drawing.Size(732, 24);
            this._menu.TabIndex = 1;
            this._menu.Text = "menuStrip1";
            // 
            // _miDatei
            // 
            this._miDatei.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._miWizard,
            this._miSepWizard,
            this._miScanning,
            this._miImport,
            this._miUpload,
            this._miSep,
            this._miClose});
            this._miDatei.Name = "_miDatei";
            this._miDatei.Size = new System.Drawing.Size(46, 20);
            this._miDatei.Text = "Datei";
            this._miDatei.DropDownOpened += new System.EventHandler(this._miDatei_DropDownOpened);
            // 
            // _miWizard
            // 
            this._miWizard.Name = "_miWizard";
            this._miWizard.ShortcutKeyDisplayString = "";
            this._miWizard.ShortcutKeys = ((System.Windows.Forms.Keys)((((System.Windows.Forms.Keys.LButton | System.Windows.Forms.Keys.ShiftKey)
                        | System.Windows.Forms.Keys.Space)
                        | System.Windows.Forms.Keys.Control)));
            this._miWizard.Size = new System.Drawing.Size(173, 22);
            this._miWizard.Text = "Assistent ...";
            this._miWizard.ToolTipText = "Startet das Fenster, um mögliche Aufgaben anzuzeigen";
            this._miWizard.Click += new System.EventHandler(this._miWizard_Click);
            // 
            // _miSepWizard
            // 
            this._miSepWizard.Name = "_miSepWizard";
            this._miSepWizard.Size = new System.Drawing.Size(170, 6);
            // 
            // _miScanning
            // 
            this._miScanning.Image = global::Vallalia.Kanzlei.Scan.Properties.Resources.Scanner_16;
            this._miScanning.Name = "_miScanning";
            this._miScanning.ShortcutKeys = ((System.Windows.Forms.Keys)((((System.Windows.Forms.Keys.RButton | System.Windows.Forms.Keys.ShiftKey)
                        | System.Windows.Forms.Keys.Space)
                        | System.Windows.Forms.Keys.Control)));
            this._miScanning.Size = new System.Drawing.Size(173, 22);
            this._miScanning.Text = "Scannen ...";
            this._miScanning.ToolTipText = "Einscannen von Dokumenten";
            this._miScanning.Click += new System.EventHandler(this._miScanning_Click);
            // 
            // _miImport
            // 
            this._miImport.Image = global::Vallalia.Kanzlei.Scan.Properties.Resources.DocumentImport_16;
            this._miImport.ImageTransparentColor = System.Drawing.Color.White;
            this._miImport.Name = "_miImport";
            this._miImport.ShortcutKeyDisplayString = "";
            this._miImport.ShortcutKeys = ((System.Windows.Forms.Keys)(((((System.Windows.Forms.Keys.LButton | System.Windows.Forms.Keys.RButton)
                        | System.Windows.Forms.Keys.ShiftKey)
                        | System.Windows.Forms.Keys.Space)
                        | System.Windows.Forms.Keys.Control)));
            this._miImport.Size = new System.Drawing.Size(173, 22);
            this._miImport.Text = "Import ...";
            this._miImport.ToolTipText = "Import von Dokumenten aus fremden Verzeichnissen";
            this._miImport.Click += new System.EventHandler(this._miImport_Click);
            // 
            // _miUpload
            // 
            this._miUpload.Image = global::Vallalia.Kanzlei.Scan.Properties.Resources.DocumentTransfer_16;
            this._miUpload.ImageTransparentColor = System.Drawing.Color.White;
            this._miUpload.Name = "_miUpload";
            this._miUpload.ShortcutKeyDisplayString = "";
            this._miUpload.ShortcutKeys = ((System.Windows.Forms.Keys)((((System.Windows.Forms.Keys.MButton | System.Windows.Forms.Keys.ShiftKey)
                        | System.Windows.Forms.Keys.Space)
                        | System.Windows.Forms.Keys.Control)));
            this._miUpload.Size = new System.Drawing.Size(173, 22);
            this._miUpload.Text = "Transfer ...";
            this._miUpload.ToolTipText = "Erstellte Belege ins Portal laden";
            this._miUpload.Click += new System.EventHandler(this._miTransfer_Click);
            // 
            // _miSep
            // 
            this._miSep.Name = "_miSep";
            this._miSep.Size = new System.Drawing.Size(170, 6);
            // 
            // _miClose
            // 
            this._miClose.Name = "_miClose";
            this._miClose.ShortcutKeyDisplayString = "Alt+F4";
            this._miClose.Size = new System.Drawing.Size(173, 22);
            this._miClose.Text = "Beenden";
            this._miClose.ToolTipText = "Beendet das Programm";
            this._miClose.Click += new System.EventHandler(this._miClose_Click);
            // 
            // _miEdit
            // 
            this._miEdit.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._miBelegCreate,
            this._miBelegCreateDebit,
            this._miBelegCreateKredit,
            this._miBelegCreateKosten,
            this._miBelegCreateKanzlei,
            this._miSepCreate,
            this._miBelegMove,
            this._miBelegMoveDebitSingle,
            this._miBelegMoveDebitMulti,
            this._miBelegMoveKreditSingle,
            this._miBelegMoveKreditMulti,
            this._miBelegMoveKostenSingle,
            this._miBelegMoveKostenMulti,
            this._miBelegMoveKanzlei,
            this._miSepMove,
            this._miMark,
            this._miMarkDocument,
            this._miMarkBackside,
            this._miMarkSeperator,
            this._miSepMark,
            this._miAutoSelectSeperator,
            this._miAutoSelectSingleSide,
            this._miSepRefresh,
            this._miDocRemove,
            this._miDocDelete,
            this._miSepRemove,
            this._miRefresh,
            this._miSepProp,
            this._miProp});
            this._miEdit.Name = "_miEdit";
            this._miEdit.Size = new System.Drawing.Size(75, 20);
            this._miEdit.Text = "Bearbeiten";
            this._miEdit.DropDownOpening += new System.EventHandler(this._miEdit_DropDownOpening);
            // 
            // _miBelegCreate
            // 
            this._miBelegCreate.Enabled = false;
            this._miBelegCreate.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this._miBelegCreate.Name = "_miBelegCreate";
            this._miBelegCreate.Size = new System.Drawing.Size(375, 22);
            this._miBelegCreate.Text = "Beleg erstellen für ...";
            // 
            // _miBelegCreateDebit
            // 
            this._miBelegCreateDebit.Name = "_miBelegCreateDebit";
            this._miBelegCreateDebit.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.K | System.Windows.Forms.Keys.Control)));
            this._miBelegCreateDebit.Size = new System.Drawing.Size(375, 22);
            this._miBelegCreateDebit.Text = "... die Finanzbuchhaltung (Kunde)";
            this._miBelegCreateDebit.ToolTipText = "Erstellen eines Debitorbeleges";
            this._miBelegCreateDebit.Click += new System.EventHandler(this._miBelegCreateDebit_Click);
            // 
            // _miBelegCreateKredit
            // 
            this._miBelegCreateKredit.Name = "_miBelegCreateKredit";
            this._miBelegCreateKredit.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.L | System.Windows.Forms.Keys.Control)));
            this._miBelegCreateKredit.Size = new System.Drawing.Size(375, 22);
            this._miBelegCreateKredit.Text = "... die Finanzbuchhaltung (Lieferant)";
            this._miBelegCreateKredit.ToolTipText = "Erstellen eines Kreditorbeleges";
            this._miBelegCreateKredit.Click += new System.EventHandler(this._miBelegCreateKredit_Click);
            // 
            // _miBelegCreateKosten
            // 
            this._miBelegCreateKosten.Name = "_miBelegCreateKosten";
            this._miBelegCreateKosten.ShortcutKeyDisplayString = "";
            this._miBelegCreateKosten.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.F | System.Windows.Forms.Keys.Control)));
            this._miBelegCreateKosten.Size = new System.Drawing.Size(375, 22);
            this._miBelegCreateKosten.Text = "... die Finanzbuchhaltung (Kosten)";
            this._miBelegCreateKosten.ToolTipText = "Erstellen eines Kostenbeleges";
            this._miBelegCreateKosten.Click += new System.EventHandler(this._miBelegCreateKosten_Click);
            // 
            // _miBelegCreateKanzlei
            // 
            this._miBelegCreateKanzlei.Name = "_miBelegCreateKanzlei";
            this._miBelegCreateKanzlei.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.O | System.Windows.Forms.Keys.Control)));
            this._miBelegCreateKanzlei.Size = new System.Drawing.Size(375, 22);
            this._miBelegCreateKanzlei.Text = "... die Kanzleiorganisation";
            this._miBelegCreateKanzlei.ToolTipText = "Erstellt einen Beleg für die Kanzleiorganisation";
            this._miBelegCreateKanzlei.Visible = false;
            this._miBelegCreateKanzlei.Click += new System.EventHandler(this._miBelegCreateKanzlei_Click);
            // 
            // _miSepCreate
            // 
            this._miSepCreate.Name = "_miSepCreate";
            this._miSepCreate.Size = new System.Drawing.Size(372, 6);
            // 
            // _miBelegMove
            // 
            this._miBelegMove.Enabled = false;
            this._miBelegMove.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this._miBelegMove.Name = "_miBelegMove";
            this._miBelegMove.Size = new System.Drawing.Size(375, 22);
            this._miBelegMove.Text = "Dokumente verschieben nach ...";
            // 
            // _miBelegMoveDebitSingle
            // 
            this._miBelegMoveDebitSingle.Name = "_miBelegMoveDebitSingle";
            this._miBelegMoveDebitSingle.Size = new System.Drawing.Size(375, 22);
            this._miBelegMoveDebitSingle.Text = "... Finanzbuchhaltung (Kunde - einseitig)";
            this._miBelegMoveDebitSingle.Click += new System.EventHandler(this._miBelegMoveDebitSingle_Click);
            // 
            // _miBelegMoveDebitMulti
            // 
            this._miBelegMoveDebitMulti.Name = "_miBelegMoveDebitMulti";
            this._miBelegMoveDebitMulti.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.K | System.Windows.Forms.Keys.Control)
                        | System.Windows.Forms.Keys.Alt)));
            this._miBelegMoveDebitMulti.Size = new System.Drawing.Size(375, 22);
            this._miBelegMoveDebitMulti.Text = "... Finanzbuchhaltung (Kunde - mehrseitig)";
            this._miBelegMoveDebitMulti.ToolTipText = "Verschiebt einen Beleg in die Gruppe Debitor";
            this._miBelegMoveDebitMulti.Click += new System.EventHandler(this._miBelegMoveDebitMulti_Click);
            // 
            // _miBelegMoveKreditSingle
            // 
            this._miBelegMoveKreditSingle.Name = "_miBelegMoveKreditSingle";
            this._miBelegMoveKreditSingle.Size = new System.Drawing.Size(375, 22);
            this._miBelegMoveKreditSingle.Text = "... Finanzbuchhaltung (Lieferant - einseitig)";
            this._miBelegMoveKreditSingle.Click += new System.EventHandler(this._miBelegMoveKreditSingle_Click);
            // 
            // _miBelegMoveKreditMulti
            // 
            this._miBelegMoveKreditMulti.Name = "_miBelegMoveKreditMulti";
            this._miBelegMoveKreditMulti.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.L | System.Windows.Forms.Keys.Control)
                        | System.Windows.Forms.Keys.Alt)));
            this._miBelegMoveKreditMulti.Size = new System.Drawing.Size(375, 22);
            this._miBelegMoveKreditMulti.Text = "... Finanzbuchhaltung (Lieferant - mehrseitig)";
            this._miBelegMoveKreditMulti.ToolTipText = "Verschiebt einen Beleg in die Gruppe Kreditor";
            this._miBelegMoveKreditMulti.Click += new System.EventHandler(this._miBelegMoveKreditMulti_Click);
            // 
            // _miBelegMoveKostenSingle
            // 
            this._miBelegMoveKostenSingle.Name = "_miBelegMoveKostenSingle";
            this._miBelegMoveKostenSingle.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.F | System.Windows.Forms.Keys.Control)
                        | System.Windows.Forms.Keys.Alt)));
            this._miBelegMoveKostenSingle.Size = new System.Drawing.Size(375, 22);
            this._miBelegMoveKostenSingle.Text = "... Finanzbuchhaltung (Kosten - einseitig)";
            this._miBelegMoveKostenSingle.ToolTipText = "Verschiebt einen Beleg in die Gruppe Kosten";
            this._miBelegMoveKostenSingle.Click += new System.EventHandler(this._miBelegMoveKostenSingle_Click);
            // 
            // _miBelegMoveKostenMulti
            // 
            this._miBelegMoveKostenMulti.Name = "_miBelegMoveKostenMulti";
            this._miBelegMoveKostenMulti.Size = new System.Drawing.Size(375, 22);
            this._miBelegMoveKostenMulti.Text = "... Finanzbuchhaltung (Kosten - mehrseitig)";
            this._miBelegMoveKostenMulti.Click += new System.EventHandler(this._miBelegMoveKostenMulti_Click);
            // 
            // _miBelegMoveKanzlei
            // 
            this._miBelegMoveKanzlei.Name = "_miBelegMoveKanzlei";
            this._miBelegMoveKanzlei.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.O | System.Windows.Forms.Keys.Control)
                        | System.Windows.Forms.Keys.Alt)));
            this._miBelegMoveKanzlei.Size = new System.Drawing.Size(375, 22);
            this._miBelegMoveKanzlei.Text = "... Kanzleiorganisation";
            this._miBelegMoveKanzlei.ToolTipText = "Verschiebt einen Beleg in die Gruppe Kanzleiorganisation";
            this._miBelegMoveKanzlei.Visible = false;
            // 
            // _miSepMove
            // 
            this._miSepMove.Name = "_miSepMove";
            this._miSepMove.Size = new System.Drawing.Size(372, 6);
            // 
            // _miMark
            // 
            this._miMark.Enabled = false;
            this._miMark.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this._miMark.Name = "_miMark";
            this._miMark.Size = new System.Drawing.Size(375, 22);
            this._miMark.Text = "Ausgewähltes Dokument ...";
            // 
            // _miMarkDocument
            // 
            this._miMarkDocument.Name = "_miMarkDocument";
            this._miMarkDocument.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.D | System.Windows.Forms.Keys.Alt)));
            this._miMarkDocument.Size = new System.Drawing.Size(375, 22);
            this._miMarkDocument.Text = "... als Dokument kennzeichnen";
            this._miMarkDocument.ToolTipText = "Das Dokument wird als zu verarbeitendes Dokument gekennzeichnet";
            this._miMarkDocument.Click += new System.EventHandler(this._miMarkDocument_Click);
            // 
            // _miMarkBackside
            // 
            this._miMarkBackside.Name = "_miMarkBackside";
            this._miMarkBackside.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.B | System.Windows.Forms.Keys.Alt)));
            this._miMarkBackside.Size = new System.Drawing.Size(375, 22);
            this._miMarkBackside.Text = "... als Rückseite kennzeichnen";
            this._miMarkBackside.ToolTipText = "Das Dokument wird als nicht zu verarbeitenden gekennzeichnet, aber ins Portal mit" +
                " transferiert";
            this._miMarkBackside.Click += new System.EventHandler(this._miMarkBackside_Click);
            // 
            // _miMarkSeperator
            // 
            this._miMarkSeperator.Name = "_miMarkSeperator";
            this._miMarkSeperator.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.T | System.Windows.Forms.Keys.Alt)));
            this._miMarkSeperator.Size = new System.Drawing.Size(375, 22);
            this._miMarkSeperator.Text = "... als Trennblatt kennzeichnen";
            this._miMarkSeperator.ToolTipText = "Das Dokument wird als Trennblatt gekennzeichnet und nicht ins Portal übertragen";
            this._miMarkSeperator.Click += new System.EventHandler(this._miMarkSeperator_Click);
            // 
            // _miSepMark
            // 
            this._miSepMark.Name = "_miSepMark";
            this._miSepMark.Size = new System.Drawing.Size(372, 6);
            // 
            // _miAutoSelectSeperator
            // 
            this._miAutoSelectSeperator.Name = "_miAutoSelectSeperator";
            this._miAutoSelectSeperator.Size = new System.Drawing.Size(375, 22);
            this._miAutoSelectSeperator.Text = "Belege mit Trennblatt erstellen";
            this._miAutoSelectSeperator.ToolTipText = "Es werden mehrseitige Belege erstellt, wobei ein Trennblatt zur korrekten Erkennu" +
                "ng verwendet wird";
            this._miAutoSelectSeperator.Click += new System.EventHandler(this._miAutoSelectSeperator_Click);
            // 
            // _miAutoSelectSingleSide
            // 
            this._miAutoSelectSingleSide.Name = "_miAutoSelectSingleSide";
            this._miAutoSelectSingleSide.Size = new System.Drawing.Size(375, 22);
            this._miAutoSelectSingleSide.Text = "Belege einseitig erstellen";
            this._miAutoSelectSingleSide.ToolTipText = "Es werden alle Dokumente als einseitige Belege erstellt";
            this._miAutoSelectSingleSide.Click += new System.EventHandler(this._miAutoSelectSingleSide_Click);
            // 
            // _miSepRefresh
            // 
            this._miSepRefresh.Name = "_miSepRefresh";
            this._miSepRefresh.Size = new System.Drawing.Size(372, 6);
            // 
            // _miDocRemove
            // 
            this._miDocRemove.Name = "_miDocRemove";
            this._miDocRemove.ShortcutKeys = System.Windows.Forms.Keys.Delete;
            this._miDocRemove.Size = new System.Drawing.Size(375, 22);
            this._miDocRemove.Text = "Zuordnung aufheben";
            this._miDocRemove.Visible = false;
            this._miDocRemove.Click += new System.EventHandler(this._miDocRemove_Click);
            // 
            // _miDocDelete
            // 
            this._miDocDelete.Name = "_miDocDelete";
            this._miDocDelete.ShortcutKeys = ((System.Windows.Forms.Keys)(((((System.Windows.Forms.Keys.RButton | System.Windows.Forms.Keys.MButton)
                        | System.Windows.Forms.Keys.Back)
                        | System.Windows.Forms.Keys.Space)
                        | System.Windows.Forms.Keys.Control)));
            this._miDocDelete.Size = new System.Drawing.Size(375, 22);
            this._miDocDelete.Text = "Dokument löschen";
            this._miDocDelete.Visible = false;
            this._miDocDelete.Click += new System.EventHandler(this._miDocDelete_Click);
            // 
            // _miSepRemove
            // 
            this._miSepRemove.Name = "_miSepRemove";
            this._miSepRemove.Size = new System.Drawing.Size(372, 6);
            this._miSepRemove.Visible = false;
            // 
            // _miRefresh
            // 
            this._miRefresh.Image = global::Vallalia.Kanzlei.Scan.Properties.Resources.DocumentRefresh_16;
            this._miRefresh.ImageTransparentColor = System.Drawing.Color.White;
            this._miRefresh.Name = "_miRefresh";
            this._miRefresh.ShortcutKeys = System.Windows.Forms.Keys.F5;
            this._miRefresh.Size = new System.Drawing.Size(375, 22);
            this._miRefresh.Text = "Alle Dokumente neu einlesen";
            this._miRefresh.Click += new System.EventHandler(this._miRefresh_Click);
            // 
            // _miSepProp
            // 
            this._miSepProp.Name = "_miSepProp";
            this._miSepProp.Size = new System.Drawing.Size(372, 6);
            // 
            // _miProp
            // 
            this._miProp.Name = "_miProp";
            this._miProp.Size = new System.Drawing.Size(375, 22);
            this._miProp.Text = "Einstellungen ...";
            this._miProp.Click += new System.EventHandler(this._miProp_Click);
            // 
            // _cmsAlloc
            // 
            this._cmsAlloc.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._cmsBelegCreate,
            this._cmsBelegCreateDebit,
            this._cmsBelegCreateKredit,
            this._cmsBelegCreateKosten,
            this._cmsBelegCreateKanzlei,
            this._cmsSepCreate,
            this._cmsBelegMove,
            this._cmsBelegMoveDebitSingle,
            this._cmsBelegMoveDebitMulti,
            this._cmsBelegMoveKreditSingle,
            this._cmsBelegMoveKreditMulti,
            this._cmsBelegMoveKostenSingle,
            this._cmsBelegMoveKostenMulti,
            this._cmsBelegMoveKanzlei,
            this._cmsSepMove,
            this._cmsMark,
            this._cmsMarkDocument,
            this._cmsMarkBackside,
            this._cmsMarkSeperator,
            this._cmsSepMark,
            this._cmsDocRemove,
            this._cmsDocSplit,
            this._cmsDocDelete});
            this._cmsAlloc.Name = "_cmsAlloc";
            this._cmsAlloc.Size = new System.Drawing.Size(376, 484);
            this._cmsAlloc.Opening += new System.ComponentModel.CancelEventHandler(this._cmsAlloc_Opening);
            // 
            // _cmsBelegCreate
            // 
            this._cmsBelegCreate.Enabled = false;
            this._cmsBelegCreate.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this._cmsBelegCreate.Name = "_cmsBelegCreate";
            this._cmsBelegCreate.Size = new System.Drawing.Size(375, 22);
            this._cmsBelegCreate.Text = "Beleg erstellen für ...";
            // 
            // _cmsBelegCreateDebit
            // 
            this._cmsBelegCreateDebit.Name = "_cmsBelegCreateDebit";
            this._cmsBelegCreateDebit.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.K | System.Windows.Forms.Keys.Control)));
            this._cmsBelegCreateDebit.Size = new System.Drawing.Size(375, 22);
            this._cmsBelegCreateDebit.Text = "... Finanzbuchhaltung (Kunde)";
            this._cmsBelegCreateDebit.Click += new System.EventHandler(this._miBelegCreateDebit_Click);
            // 
            // _cmsBelegCreateKredit
            // 
            this._cmsBelegCreateKredit.Name = "_cmsBelegCreateKredit";
            this._cmsBelegCreateKredit.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.L | System.Windows.Forms.Keys.Control)));
            this._cmsBelegCreateKredit.Size = new System.Drawing.Size(375, 22);
            this._cmsBelegCreateKredit.Text = "... Finanzbuchhaltung (Lieferant)";
            this._cmsBelegCreateKredit.Click += new System.EventHandler(this._miBelegCreateKredit_Click);
            // 
            // _cmsBelegCreateKosten
            // 
            this._cmsBelegCreateKosten.Name = "_cmsBelegCreateKosten";
            this._cmsBelegCreateKosten.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.F | System.Windows.Forms.Keys.Control)));
            this._cmsBelegCreateKosten.Size = new System.Drawing.Size(375, 22);
            this._cmsBelegCreateKosten.Text = "... Finanzbuchhaltung (Kosten)";
            this._cmsBelegCreateKosten.Click += new System.EventHandler(this._miBelegCreateKosten_Click);
            // 
            // _cmsBelegCreateKanzlei
            // 
            this._cmsBelegCreateKanzlei.Name = "_cmsBelegCreateKanzlei";
            this._cmsBelegCreateKanzlei.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.O | System.Windows.Forms.Keys.Control)));
            this._cmsBelegCreateKanzlei.Size = new System.Drawing.Size(375, 22);
            this._cmsBelegCreateKanzlei.Text = "... Kanzleiorganisation";
            this._cmsBelegCreateKanzlei.Visible = false;
            this._cmsBelegCreateKanzlei.Click += new System.EventHandler(this._miBelegCreateKanzlei_Click);
            // 
            // _cmsSepCreate
            // 
            this._cmsSepCreate.Name = "_cmsSepCreate";
            this._cmsSepCreate.Size = new System.Drawing.Size(372, 6);
            // 
            // _cmsBelegMove
            // 
            this._cmsBelegMove.Enabled = false;
            this._cmsBelegMove.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this._cmsBelegMove.Name = "_cmsBelegMove";
            this._cmsBelegMove.Size = new System.Drawing.Size(375, 22);
            this._cmsBelegMove.Text = "Dokumente verschieben nach ...";
            // 
            // _cmsBelegMoveDebitSingle
            // 
            this._cmsBelegMoveDebitSingle.Name = "_cmsBelegMoveDebitSingle";
            this._cmsBelegMoveDebitSingle.Size = new System.Drawing.Size(375, 22);
            this._cmsBelegMoveDebitSingle.Text = "... Finanzbuchhaltung (Kunde - einseitig)";
            this._cmsBelegMoveDebitSingle.Click += new System.EventHandler(this._miBelegMoveDebitSingle_Click);
            // 
            // _cmsBelegMoveDebitMulti
            // 
            this._cmsBelegMoveDebitMulti.Name = "_cmsBelegMoveDebitMulti";
            this._cmsBelegMoveDebitMulti.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.K | System.Windows.Forms.Keys.Control)
                        | System.Windows.Forms.Keys.Alt)));
            this._cmsBelegMoveDebitMulti.Size = new System.Drawing.Size(375, 22);
            this._cmsBelegMoveDebitMulti.Text = "... Finanzbuchhaltung (Kunde - mehrseitig)";
            this._cmsBelegMoveDebitMulti.Click += new System.EventHandler(this._miBelegMoveDebitMulti_Click);
            // 
            // _cmsBelegMoveKreditSingle
            // 
            this._cmsBelegMoveKreditSingle.Name = "_cmsBelegMoveKreditSingle";
            this._cmsBelegMoveKreditSingle.Size = new System.Drawing.Size(375, 22);
            this._cmsBelegMoveKreditSingle.Text = "... Finanzbuchhaltung (Lieferant - einseitig)";
            this._cmsBelegMoveKreditSingle.Click += new System.EventHandler(this._miBelegMoveKreditSingle_Click);
            // 
            // _cmsBelegMoveKreditMulti
            // 
            this._cmsBelegMoveKreditMulti.Name = "_cmsBelegMoveKreditMulti";
            this._cmsBelegMoveKreditMulti.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.L | System.Windows.Forms.Keys.Control)
                        | System.Windows.Forms.Keys.Alt)));
            this._cmsBelegMoveKreditMulti.Size = new System.Drawing.Size(375, 22);
            this._cmsBelegMoveKreditMulti.Text = "... Finanzbuchhaltung (Lieferant - mehrseitig)";
            this._cmsBelegMoveKreditMulti.Click += new System.EventHandler(this._miBelegMoveKreditMulti_Click);
            // 
            // _cmsBelegMoveKostenSingle
            // 
            this._cmsBelegMoveKostenSingle.Name = "_cmsBelegMoveKostenSingle";
            this._cmsBelegMoveKostenSingle.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.F | System.Windows.Forms.Keys.Control)
                        | System.Windows.Forms.Keys.Alt)));
            this._cmsBelegMoveKostenSingle.Size = new System.Drawing.Size(375, 22);
            this._cmsBelegMoveKostenSingle.Text = "... Finanzbuchhaltung (Kosten - einseitig)";
            this._cmsBelegMoveKostenSingle.Click += new System.EventHandler(this._miBelegMoveKostenSingle_Click);
            // 
            // _cmsBelegMoveKostenMulti
            // 
            this._cmsBelegMoveKostenMulti.Name = "_cmsBelegMoveKostenMulti";
            this._cmsBelegMoveKostenMulti.Size = new System.Drawing.Size(375, 22);
            this._cmsBelegMoveKostenMulti.Text = "... Finanzbuchhaltung (Kosten - mehrseitig)";
            this._cmsBelegMoveKostenMulti.Click += new System.EventHandler(this._miBelegMoveKostenMulti_Click);
            // 
            // _cmsBelegMoveKanzlei
            // 
            this._cmsBelegMoveKanzlei.Name = "_cmsBelegMoveKanzlei";
            this._cmsBelegMoveKanzlei.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.O | System.Windows.Forms.Keys.Control)
                        | System.Windows.Forms.Keys.Alt)));
            this._cmsBelegMoveKanzlei.Size = new System.Drawing.Size(375, 22);
            this._cmsBelegMoveKanzlei.Text = "... Kanzleiorganisation";
            this._cmsBelegMoveKanzlei.Visible = false;
            // 
            // _cmsSepMove
            // 
            this._cmsSepMove.Name = "_cmsSepMove";
            this._cmsSepMove.Size = new System.Drawing.Size(372, 6);
            // 
            // _cmsMark
            // 
            this._cmsMark.Enabled = false;
            this._cmsMark.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this._cmsMark.Name = "_cmsMark";
            this._cmsMark.Size = new System.Drawing.Size(375, 22);
            this._cmsMark.Text = "Ausgewähltes Dokument ...";
            // 
            // _cmsMarkDocument
            // 
            this._cmsMarkDocument.Name = "_cmsMarkDocument";
            this._cmsMarkDocument.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.D | System.Windows.Forms.Keys.Alt)));
            this._cmsMarkDocument.Size = new System.Drawing.Size(375, 22);
            this._cmsMarkDocument.Text = "... als Dokument kennzeichnen";
            this._cmsMarkDocument.Click += new System.EventHandler(this._miMarkDocument_Click);
            // 
            // _cmsMarkBackside
            // 
            this._cmsMarkBackside.Name = "_cmsMarkBackside";
            this._cmsMarkBackside.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.B | System.Windows.Forms.Keys.Alt)));
            this._cmsMarkBackside.Size = new System.Drawing.Size(375, 22);
            this._cmsMarkBackside.Text = "... als Rückseite kennzeichnen";
            this._cmsMarkBackside.Click += new System.EventHandler(this._miMarkBackside_Click);
            // 
            // _cmsMarkSeperator
            // 
            this._cmsMarkSeperator.Name = "_cmsMarkSeperator";
            this._cmsMarkSeperator.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.T | System.Windows.Forms.Keys.Alt)));
            this._cmsMarkSeperator.Size = new System.Drawing.Size(375, 22);
            this._cmsMarkSeperator.Text = "... als Trennblatt kennzeichnen";
            this._cmsMarkSeperator.Click += new System.EventHandler(this._miMarkSeperator_Click);
            // 
            // _cmsSepMark
            // 
            this._cmsSepMark.Name = "_cmsSepMark";
            this._cmsSepMark.Size = new System.Drawing.Size(372, 6);
            // 
            // _cmsDocRemove
            // 
            this._cmsDocRemove.Name = "_cmsDocRemove";
            this._cmsDocRemove.ShortcutKeys = System.Windows.Forms.Keys.Delete;
            this._cmsDocRemove.Size = new System.Drawing.Size(375, 22);
            this._cmsDocRemove.Text = "Zuordnung aufheben";
            this._cmsDocRemove.Click += new System.EventHandler(this._miDocRemove_Click);
            // 
            // _cmsDocDelete
            // 
            this._cmsDocDelete.Name = "_cmsDocDelete";
            this._cmsDocDelete.ShortcutKeys = ((System.Windows.Forms.Keys)(((((System.Windows.Forms.Keys.RButton | System.Windows.Forms.Keys.MButton)
                        | System.Windows.Forms.Keys.Back)
                        | System.Windows.Forms.Keys.Space)
                        | System.Windows.Forms.Keys.Control)));
            this._cmsDocDelete.Size = new System.Drawing.Size(375, 22);
            this._cmsDocDelete.Text = "Dokumente löschen";
            this._cmsDocDelete.Click += new System.EventHandler(this._miDocDelete_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // _cmsDocSplit
            // 
            this._cmsDocSplit.Name = "_cmsDocSplit";
            this._cmsDocSplit.Size = new System.Drawing.Size(375, 22);
            this._cmsDocSplit.Text = "Dokument aufteilen";
            this._cmsDocSplit.Click += new System.EventHandler(this._cmsDocSplit_Click);
            // 
            // _toolStripContainer
            // 
            // 
            // _toolStripContainer.ContentPanel
            // 
            this._toolStripContainer.ContentPanel.Controls.Add(this._c1TopicBar);
            this._toolStripContainer.ContentPanel.Controls.Add(this._scanControl);
            this._toolStripContainer.ContentPanel.Size = new System.Drawing.Size(732, 424);
            this._toolStripContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this._toolStripContainer.Location = new System.Drawing.Point(0, 24);
            this._toolStripContainer.Name = "_toolStripContainer";
            this._toolStripContainer.Size = new System.Drawing.Size(732, 449);
            this._toolStripContainer.TabIndex = 2;
            // 
            // _toolStripContainer.TopToolStripPanel
            // 
            this._toolStripContainer.TopToolStripPanel.Controls.Add(this._toolStrip);
            // 
            // _c1TopicBar
            // 
            this._c1TopicBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this._c1TopicBar.AutoScrollMinSize = new System.Drawing.Size(0, 30);
            this._c1TopicBar.ImageList = null;
            this._c1TopicBar.Location = new System.Drawing.Point(3, 3);
            this._c1TopicBar.Name = "_c1TopicBar";
            this._c1TopicBar.PagePadding = new System.Windows.Forms.Padding(10);
            this._c1TopicBar.Size = new System.Drawing.Size(210, 396);
            this._c1TopicBar.VisualStyle = C1.Win.C1Command.VisualStyle.Office2007Silver;
            this._c1TopicBar.VisualStyleBase = C1.Win.C1Command.VisualStyle.Office2007Silver;
            this._c1TopicBar.LinkClick += new C1.Win.C1Command.C1TopicBarClickEventHandler(this._c1TopicBar_LinkClick);
            // 
            // _scanControl
            // 
            this._scanControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._scanControl.ContextMenuStrip = this._cmsAlloc;
            this._scanControl.HeaderInformation = "Bezeichnung";
            this._scanControl.IsAutoSelect = false;
            this._scanControl.Location = new System.Drawing.Point(219, 3);
            this._scanControl.Name = "_scanControl";
            this._scanControl.Properties = null;
            this._scanControl.Size = new System.Drawing.Size(510, 396);
            this._scanControl.TabIndex = 0;
            // 
            // _toolStrip
            // 
            this._toolStrip.Dock = System.Windows.Forms.DockStyle.None;
            this._toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._tsbScanSingle,
            this._tsbScanDuplex,
            this._tsbImport,
            this._tsbTransfer,
            this._tsSep1,
            this._tsbRefresh,
            this._tsSep2,
            this._tsbAutoSelectSingleSide,
            this._tsbAutoSelectSeperator});
            this._toolStrip.Location = new System.Drawing.Point(3, 0);
            this._toolStrip.Name = "_toolStrip";
            this._toolStrip.Size = new System.Drawing.Size(729, 25);
            this._toolStrip.TabIndex = 0;
            // 
            // _tsbScanSingle
            // 
            this._tsbScanSingle.Image = global::Vallalia.Kanzlei.Scan.Properties.Resources.Scanner_16;
            this._tsbScanSingle.ImageTransparentColor = System.Drawing.Color.Magenta;
            this._tsbScanSingle.Name = "_tsbScanSingle";
            this._tsbScanSingle.Size = new System.Drawing.Size(71, 22);
            this._tsbScanSingle.Text = "Einseitig";
            this._tsbScanSingle.ToolTipText = "Dokumente einseitig einscannen";
            this._tsbScanSingle.Click += new System.EventHandler(this._tsbScanSingle_Click);
            // 
            // _tsbScanDuplex
            // 
            this._tsbScanDuplex.Image = global::Vallalia.Kanzlei.Scan.Properties.Resources.Scanner_16;
            this._tsbScanDuplex.ImageTransparentColor = System.Drawing.Color.Magenta;
            this._tsbScanDuplex.Name = "_tsbScanDuplex";
            this._tsbScanDuplex.Size = new System.Drawing.Size(78, 22);
            this._tsbScanDuplex.Text = "Beidseitig";
            this._tsbScanDuplex.ToolTipText = "Vorder- und Rückseite eines Dokumentes einscannen";
            this._tsbScanDuplex.Click += new System.EventHandler(this._tsbScanDuplex_Click);
            // 
            // _tsbImport
            // 
            this._tsbImport.Image = global::Vallalia.Kanzlei.Scan.Properties.Resources.DocumentImport_16;
            this._tsbImport.ImageTransparentColor = System.Drawing.Color.White;
            this._tsbImport.Name = "_tsbImport";
            this._tsbImport.Size = new System.Drawing.Size(63, 22);
            this._tsbImport.Text = "Import";
            this._tsbImport.ToolTipText = "Import von Dokumenten aus fremden Verzeichnissen";
            this._tsbImport.Click += new System.EventHandler(this._miImport_Click);
            // 
            // _tsbTransfer
            // 
            this._tsbTransfer.Image = global::Vallalia.Kanzlei.Scan.Properties.Resources.DocumentTransfer_16;
            this._tsbTransfer.ImageTransparentColor = System.Drawing.Color.White;
            this._tsbTransfer.Name = "_tsbTransfer";
            this._tsbTransfer.Size = new System.Drawing.Size(70, 22);
            this._tsbTransfer.Text = "Transfer";
            this._tsbTransfer.ToolTipText = "Belege ins Portal laden";
            this._tsbTransfer.Click += new System.EventHandler(this._miTransfer_Click);
            // 
            // _tsSep1
            // 
            this._tsSep1.Name = "_tsSep1";
            this._tsSep1.Size = new System.Drawing.Size(6, 25);
            // 
            // _tsbRefresh
            // 
            this._tsbRefresh.Image = global::Vallalia.Kanzlei.Scan.Properties.Resources.DocumentRefresh_16;
            this._tsbRefresh.ImageTransparentColor = System.Drawing.Color.White;
            this._tsbRefresh.Name = "_tsbRefresh";
            this._tsbRefresh.Size = new System.Drawing.Size(95, 22);
            this._tsbRefresh.Text = "Aktualisieren";
            this._tsbRefresh.ToolTipText = "Dokumente neu einlesen";
            this._tsbRefresh.Click += new System.EventHandler(this._miRefresh_Click);
            // 
            // _tsSep2
            // 
            this._tsSep2.Name = "_tsSep2";
            this._tsSep2.Size = new System.Drawing.Size(6, 25);
            // 
            // _tsbAutoSelectSingleSide
            // 
            this._tsbAutoSelectSingleSide.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this._tsbAutoSelectSingleSide.Image = ((System.Drawing.Image)(resources.GetObject("_tsbAutoSelectSingleSide.Image")));
            this._tsbAutoSelectSingleSide.ImageTransparentColor = System.Drawing.Color.Magenta;
            this._tsbAutoSelectSingleSide.Name = "_tsbAutoSelectSingleSide";
            this._tsbAutoSelectSingleSide.Size = new System.Drawing.Size(169, 22);
            this._tsbAutoSelectSingleSide.Text = "Alle Belege einseitig zuordnen";
            this._tsbAutoSelectSingleSide.ToolTipText = "Es werden alle Dokumente als einseitige Belege erstellt";
            this._tsbAutoSelectSingleSide.Click += new System.EventHandler(this._miAutoSelectSingleSide_Click);
            // 
            // _tsbAutoSelectSeperator
            // 
            this._tsbAutoSelectSeperator.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this._tsbAutoSelectSeperator.Image = ((System.Drawing.Image)(resources.GetObject("_tsbAutoSelectSeperator.Image")));
            this._tsbAutoSelectSeperator.ImageTransparentColor = System.Drawing.Color.Magenta;
            this._tsbAutoSelectSeperator.Name = "_tsbAutoSelectSeperator";
            this._tsbAutoSelectSeperator.Size = new System.Drawing.Size(201, 19);
            this._tsbAutoSelectSeperator.Text = "Alle Belege mit Trennblatt zuordnen";
            this._tsbAutoSelectSeperator.ToolTipText = "Es werden mehrseitige Belege erstellt, wobei ein Trennblatt zur korrekten Erkennu" +
                "ng verwendet wird";
            this._tsbAutoSelectSeperator.Click += new System.EventHandler(this._miAutoSelectSeperator_Click);
            // 
            // DocumentAllocWindow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(732, 473);
            this.Controls.Add(this._status);
            this.Controls.Add(this._toolStripContainer);
            this.Controls.Add(this._menu);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this._menu;
            this.MinimumSize = new System.Drawing.Size(740, 500);
            this.Name = "DocumentAllocWindow";
            this.Text = "Zuordnung von Fibu- und Kanzleidokumenten";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.DocumentAllocWindow_FormClosing);
            this._status.ResumeLayout(false);
            this._status.PerformLayout();
            this._menu.ResumeLayout(false);
            this._menu.PerformLayout();
            this._cmsAlloc.ResumeLayout(false);
            this._toolStripContainer.ContentPanel.ResumeLayout(false);
            this._toolStripContainer.TopToolStripPanel.ResumeLayout(false);
            this._toolStripContainer.TopToolStripPanel.PerformLayout();
            this._toolStripContainer.ResumeLayout(false);
            this._toolStripContainer.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._c1TopicBar)).EndInit();
            this._toolStrip.ResumeLayout(false);
            this._toolStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
