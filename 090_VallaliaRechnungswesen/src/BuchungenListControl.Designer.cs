namespace Vallalia.Rechnungswesen
{
    public partial class BuchungenListControl : System.Windows.Forms.UserControl
    {
	    private void InitializeComponent()
	    {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BuchungenListControl));
            this.listGrid = new Vallalia.Common.Controls.ProfessionalFlexGrid();
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.infoBriefeStripMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.infoBriefErstellenStripMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.infoBriefeBearbeitenStripMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator10 = new System.Windows.Forms.ToolStripSeparator();
            this.infoBriefeErledigtStripMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.infoBriefeLoeschenStripMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.kommentarStripMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.kommentarErstellenStripMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.kommentareBearebitenStripMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.kommentareLoeschenStripMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.buchungCopyStripSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.buchungCopyStripMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.editStripMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.ustvaMinderungStripMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.buchungDelStripSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.buchungDelStripMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.dokStripMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.dokLocalStripMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.dokScanStripMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.kontoblattKontoStripMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.kontoblattGKontoStripMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.buchungsverlaufStripMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.korrekturverlaufStripMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.detailsStripMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.filterToolStrip = new Vallalia.Common.Controls.ToolStripEx();
            this.filterStripBtn = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripLabel3 = new System.Windows.Forms.ToolStripLabel();
            this.searchTextBox = new System.Windows.Forms.ToolStripTextBox();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.monatComboBox = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.datumVonTextBox = new System.Windows.Forms.ToolStripTextBox();
            this.toolStripLabel2 = new System.Windows.Forms.ToolStripLabel();
            this.datumBisTextBox = new System.Windows.Forms.ToolStripTextBox();
            this.buchungSearchDateStripLb = new System.Windows.Forms.ToolStripLabel();
            this.buchungSearchDateStripCb = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.geloeschtStripBtn = new System.Windows.Forms.ToolStripButton();
            this.korrigiertStripBtn = new System.Windows.Forms.ToolStripButton();
            this.ustvaStripSep = new System.Windows.Forms.ToolStripSeparator();
            this.ustvaStripBn = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripLabel4 = new System.Windows.Forms.ToolStripLabel();
            this.kontonummerTextBox = new System.Windows.Forms.ToolStripTextBox();
            this.kontenDirectKontoGKontoStripBn = new System.Windows.Forms.ToolStripButton();
            this.betragStripLb = new System.Windows.Forms.ToolStripLabel();
            this.betragStripSep = new System.Windows.Forms.ToolStripSeparator();
            this.loadingPanel = new Vallalia.Common.Controls.VisualStylePanel();
            this.loadingLabel = new System.Windows.Forms.Label();
            this.gridPanel = new Vallalia.Common.Controls.VisualStylePanel();
            this.filterExtendedToolStrip = new Vallalia.Common.Controls.ToolStripEx();
            this.emptyStripLabel = new System.Windows.Forms.ToolStripLabel();
            this.toolStripLabel6 = new System.Windows.Forms.ToolStripLabel();
            this.nummerVonTextBox = new System.Windows.Forms.ToolStripTextBox();
            this.toolStripLabel7 = new System.Windows.Forms.ToolStripLabel();
            this.nummerBisTextBox = new System.Windows.Forms.ToolStripTextBox();
            this.toolStripSeparator12 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripLabel10 = new System.Windows.Forms.ToolStripLabel();
            this.belegTextBox = new System.Windows.Forms.ToolStripTextBox();
            this.toolStripLabel8 = new System.Windows.Forms.ToolStripLabel();
            this.stsTextBox = new System.Windows.Forms.ToolStripTextBox();
            this.solmerexStripLabel = new System.Windows.Forms.ToolStripLabel();
            this.solmerexTextBox = new System.Windows.Forms.ToolStripTextBox();
            this.ktrStripLabel = new System.Windows.Forms.ToolStripLabel();
            this.ktrTextBox = new System.Windows.Forms.ToolStripTextBox();
            this.herkunftStripComboBox = new System.Windows.Forms.ToolStripComboBox();
            this.herkunftStripSep = new System.Windows.Forms.ToolStripSeparator();
            this.orderByDescStripComboBox = new System.Windows.Forms.ToolStripComboBox();
            this.orderByStripComboBox = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripLabel11 = new System.Windows.Forms.ToolStripLabel();
            ((System.ComponentModel.ISupportInitialize)(this.listGrid)).BeginInit();
            this.contextMenuStrip.SuspendLayout();
            this.filterToolStrip.SuspendLayout();
            this.loadingPanel.SuspendLayout();
            this.gridPanel.SuspendLayout();
            this.filterExtendedToolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // listGrid
            // 
            this.listGrid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.listGrid.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.listGrid.AutoGenerateColumns = false;
            this.listGrid.AutoResize = false;
            this.listGrid.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.None;
            this.listGrid.ColumnInfo = resources.GetString("listGrid.ColumnInfo");
            this.listGrid.ContextMenuStrip = this.contextMenuStrip;
            this.listGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listGrid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.listGrid.Location = new System.Drawing.Point(1, 1);
            this.listGrid.Name = "listGrid";
            this.listGrid.ReselectWithRightMouse = true;
            this.listGrid.Rows.Count = 1;
            this.listGrid.Rows.DefaultSize = 17;
            this.listGrid.Rows.MinSize = 18;
            this.listGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
            this.listGrid.Size = new System.Drawing.Size(1112, 198);
            this.listGrid.StyleInfo = resources.GetString("listGrid.StyleInfo");
            this.listGrid.TabIndex = 0;
            this.listGrid.Tree.Column = 0;
            this.listGrid.MouseHoverCell += new System.EventHandler(this.listGrid_MouseHoverCell);
            this.listGrid.AfterSelChange += new C1.Win.C1FlexGrid.RangeEventHandler(this.listGrid_AfterSelChange);
            this.listGrid.AfterCollapse += new C1.Win.C1FlexGrid.RowColEventHandler(this.listGrid_AfterCollapse);
            this.listGrid.OwnerDrawCell += new C1.Win.C1FlexGrid.OwnerDrawCellEventHandler(this.listGrid_OwnerDrawCell);
            this.listGrid.SizeChanged += new System.EventHandler(this.listGrid_SizeChanged);
            this.listGrid.Click += new System.EventHandler(this.listGrid_Click);
            this.listGrid.DoubleClick += new System.EventHandler(this.listGrid_DoubleClick);
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.infoBriefeStripMenu,
            this.kommentarStripMenu,
            this.buchungCopyStripSeparator,
            this.buchungCopyStripMenu,
            this.editStripMenu,
            this.ustvaMinderungStripMenu,
            this.buchungDelStripSeparator,
            this.buchungDelStripMenu,
            this.toolStripSeparator2,
            this.dokStripMenu,
            this.dokLocalStripMenu,
            this.dokScanStripMenu,
            this.toolStripSeparator8,
            this.kontoblattKontoStripMenu,
            this.kontoblattGKontoStripMenu,
            this.toolStripSeparator3,
            this.buchungsverlaufStripMenu,
            this.korrekturverlaufStripMenu,
            this.detailsStripMenu});
            this.contextMenuStrip.Name = "contextMenuStrip";
            this.contextMenuStrip.Size = new System.Drawing.Size(264, 364);
            this.contextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip_Opening);
            // 
            // infoBriefeStripMenu
            // 
            this.infoBriefeStripMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.infoBriefErstellenStripMenu,
            this.infoBriefeBearbeitenStripMenu,
            this.toolStripSeparator10,
            this.infoBriefeErledigtStripMenu,
            this.infoBriefeLoeschenStripMenu});
            this.infoBriefeStripMenu.Image = global::Vallalia.Rechnungswesen.Images.infobrief;
            this.infoBriefeStripMenu.Name = "infoBriefeStripMenu";
            this.infoBriefeStripMenu.ShortcutKeyDisplayString = "";
            this.infoBriefeStripMenu.Size = new System.Drawing.Size(263, 22);
            this.infoBriefeStripMenu.Text = "&Info-Brief(e)...";
            // 
            // infoBriefErstellenStripMenu
            // 
            this.infoBriefErstellenStripMenu.Name = "infoBriefErstellenStripMenu";
            this.infoBriefErstellenStripMenu.ShortcutKeyDisplayString = "STRG+#";
            this.infoBriefErstellenStripMenu.ShortcutKeys = System.Windows.Forms.Keys.LButton | System.Windows.Forms.Keys.RButton | System.Windows.Forms.Keys.MButton | System.Windows.Forms.Keys.Back | System.Windows.Forms.Keys.ShiftKey | System.Windows.Forms.Keys.Space | System.Windows.Forms.Keys.F17 | System.Windows.Forms.Keys.Control;
            this.infoBriefErstellenStripMenu.Size = new System.Drawing.Size(176, 22);
            this.infoBriefErstellenStripMenu.Text = "erstellen...";
            this.infoBriefErstellenStripMenu.Click += new System.EventHandler(this.kommentareStripMenu_Click);
            // 
            // infoBriefeBearbeitenStripMenu
            // 
            this.infoBriefeBearbeitenStripMenu.Name = "infoBriefeBearbeitenStripMenu";
            this.infoBriefeBearbeitenStripMenu.Size = new System.Drawing.Size(176, 22);
            this.infoBriefeBearbeitenStripMenu.Text = "bearbeiten...";
            this.infoBriefeBearbeitenStripMenu.Click += new System.EventHandler(this.kommentareStripMenu_Click);
            // 
            // toolStripSeparator10
            // 
            this.toolStripSeparator10.Name = "toolStripSeparator10";
            this.toolStripSeparator10.Size = new System.Drawing.Size(173, 6);
            // 
            // infoBriefeErledigtStripMenu
            // 
            this.infoBriefeErledigtStripMenu.Name = "infoBriefeErledigtStripMenu";
            this.infoBriefeErledigtStripMenu.Size = new System.Drawing.Size(176, 22);
            this.infoBriefeErledigtStripMenu.Text = "erledigt";
            this.infoBriefeErledigtStripMenu.Click += new System.EventHandler(this.infoBriefeErledigtStripMenu_Click);
            // 
            // infoBriefeLoeschenStripMenu
            // 
            this.infoBriefeLoeschenStripMenu.Name = "infoBriefeLoeschenStripMenu";
            this.infoBriefeLoeschenStripMenu.Size = new System.Drawing.Size(176, 22);
            this.infoBriefeLoeschenStripMenu.Text = "löschen";
            this.infoBriefeLoeschenStripMenu.Click += new System.EventHandler(this.kommentareLoeschenStripMenu_Click);
            // 
            // kommentarStripMenu
            // 
            this.kommentarStripMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.kommentarErstellenStripMenu,
            this.kommentareBearebitenStripMenu,
            this.toolStripSeparator1,
            this.kommentareLoeschenStripMenu});
            this.kommentarStripMenu.Image = global::Vallalia.Rechnungswesen.Images.kommentar;
            this.kommentarStripMenu.Name = "kommentarStripMenu";
            this.kommentarStripMenu.ShortcutKeyDisplayString = "";
            this.kommentarStripMenu.Size = new System.Drawing.Size(263, 22);
            this.kommentarStripMenu.Text = "Kommen&tar(e)...";
            // 
            // kommentarErstellenStripMenu
            // 
            this.kommentarErstellenStripMenu.Name = "kommentarErstellenStripMenu";
            this.kommentarErstellenStripMenu.ShortcutKeyDisplayString = "STRG+T";
            this.kommentarErstellenStripMenu.ShortcutKeys = System.Windows.Forms.Keys.T | System.Windows.Forms.Keys.Control;
            this.kommentarErstellenStripMenu.Size = new System.Drawing.Size(175, 22);
            this.kommentarErstellenStripMenu.Text = "erstellen...";
            this.kommentarErstellenStripMenu.Click += new System.EventHandler(this.kommentareStripMenu_Click);
            // 
            // kommentareBearebitenStripMenu
            // 
            this.kommentareBearebitenStripMenu.Name = "kommentareBearebitenStripMenu";
            this.kommentareBearebitenStripMenu.Size = new System.Drawing.Size(175, 22);
            this.kommentareBearebitenStripMenu.Text = "bearbeiten...";
            this.kommentareBearebitenStripMenu.Click += new System.EventHandler(this.kommentareStripMenu_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(172, 6);
            // 
            // kommentareLoeschenStripMenu
            // 
            this.kommentareLoeschenStripMenu.Name = "kommentareLoeschenStripMenu";
            this.kommentareLoeschenStripMenu.Size = new System.Drawing.Size(175, 22);
            this.kommentareLoeschenStripMenu.Text = "löschen";
            this.kommentareLoeschenStripMenu.Click += new System.EventHandler(this.kommentareLoeschenStripMenu_Click);
            // 
            // buchungCopyStripSeparator
            // 
            this.buchungCopyStripSeparator.Name = "buchungCopyStripSeparator";
            this.buchungCopyStripSeparator.Size = new System.Drawing.Size(260, 6);
            // 
            // buchungCopyStripMenu
            // 
            this.buchungCopyStripMenu.Name = "buchungCopyStripMenu";
            this.buchungCopyStripMenu.ShortcutKeyDisplayString = "STRG+C / F3";
            this.buchungCopyStripMenu.ShortcutKeys = System.Windows.Forms.Keys.C | System.Windows.Forms.Keys.Control;
            this.buchungCopyStripMenu.Size = new System.Drawing.Size(263, 22);
            this.buchungCopyStripMenu.Text = "Buchung k&opieren";
            this.buchungCopyStripMenu.Click += new System.EventHandler(this.buchungCopyStripMenu_Click);
            // 
            // editStripMenu
            // 
            this.editStripMenu.Name = "editStripMenu";
            this.editStripMenu.ShortcutKeyDisplayString = "STRG+R / F6";
            this.editStripMenu.ShortcutKeys = System.Windows.Forms.Keys.R | System.Windows.Forms.Keys.Control;
            this.editStripMenu.Size = new System.Drawing.Size(263, 22);
            this.editStripMenu.Text = "Buchung ko&rrigieren";
            this.editStripMenu.Click += new System.EventHandler(this.editStripMenu_Click);
            // 
            // ustvaMinderungStripMenu
            // 
            this.ustvaMinderungStripMenu.Name = "ustvaMinderungStripMenu";
            this.ustvaMinderungStripMenu.Size = new System.Drawing.Size(263, 22);
            this.ustvaMinderungStripMenu.Text = "[UStVA-Minderung Platzhalter]";
            // 
            // buchungDelStripSeparator
            // 
            this.buchungDelStripSeparator.Name = "buchungDelStripSeparator";
            this.buchungDelStripSeparator.Size = new System.Drawing.Size(260, 6);
            // 
            // buchungDelStripMenu
            // 
            this.buchungDelStripMenu.Image = global::Vallalia.Rechnungswesen.Images.DeleteHS;
            this.buchungDelStripMenu.Name = "buchungDelStripMenu";
            this.buchungDelStripMenu.ShortcutKeyDisplayString = "STRG+L";
            this.buchungDelStripMenu.ShortcutKeys = System.Windows.Forms.Keys.L | System.Windows.Forms.Keys.Control;
            this.buchungDelStripMenu.Size = new System.Drawing.Size(263, 22);
            this.buchungDelStripMenu.Text = "Buchung l&öschen";
            this.buchungDelStripMenu.Click += new System.EventHandler(this.buchungDelStripMenu_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(260, 6);
            this.dokStripMenu.Image = global::Vallalia.Rechnungswesen.Images.AttachmentHS;
            // 
            // dokStripMenu
            // 
            this.dokStripMenu.Name = "dokStripMenu";
            this.dokStripMenu.ShortcutKeyDisplayString = "STRG+N";
            this.dokStripMenu.ShortcutKeys = System.Windows.Forms.Keys.N | System.Windows.Forms.Keys.Control;
            this.dokStripMenu.Size = new System.Drawing.Size(263, 22);
            this.dokStripMenu.Text = "Dokumente a&nzeigen";
            this.dokStripMenu.Click += new System.EventHandler(this.dokStripMenu_Click);
            // 
            // dokLocalStripMenu
            // 
            this.dokLocalStripMenu.Image = global::Vallalia.Rechnungswesen.Images.openfolderHS;
            this.dokLocalStripMenu.Name = "dokLocalStripMenu";
            this.dokLocalStripMenu.ShortcutKeyDisplayString = "STRG+D";
            this.dokLocalStripMenu.ShortcutKeys = System.Windows.Forms.Keys.D | System.Windows.Forms.Keys.Control;
            this.dokLocalStripMenu.Size = new System.Drawing.Size(263, 22);
            this.dokLocalStripMenu.Text = "Dokument &hinzufügen";
            this.dokLocalStripMenu.Click += new System.EventHandler(this.dokLocalStripMenu_Click);
            // 
            // dokScanStripMenu
            // 
            this.dokScanStripMenu.Image = global::Vallalia.Rechnungswesen.Images.Scanner;
            this.dokScanStripMenu.Name = "dokScanStripMenu";
            this.dokScanStripMenu.ShortcutKeyDisplayString = "STRG+SHIFT+S";
            this.dokScanStripMenu.ShortcutKeys = System.Windows.Forms.Keys.S | System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.Control;
            this.dokScanStripMenu.Size = new System.Drawing.Size(263, 22);
            this.dokScanStripMenu.Text = "Dokument &scannen";
            this.dokScanStripMenu.Click += new System.EventHandler(this.dokScanStripMenu_Click);
            // 
            // toolStripSeparator8
            // 
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            this.toolStripSeparator8.Size = new System.Drawing.Size(260, 6);
            // 
            // kontoblattKontoStripMenu
            // 
            this.kontoblattKontoStripMenu.Name = "kontoblattKontoStripMenu";
            this.kontoblattKontoStripMenu.ShortcutKeyDisplayString = "STRG+K";
            this.kontoblattKontoStripMenu.ShortcutKeys = System.Windows.Forms.Keys.K | System.Windows.Forms.Keys.Control;
            this.kontoblattKontoStripMenu.Size = new System.Drawing.Size(263, 22);
            this.kontoblattKontoStripMenu.Text = "Kontoblatt (&Konto)";
            this.kontoblattKontoStripMenu.Click += new System.EventHandler(this.kontoblattKontoStripMenu_Click);
            // 
            // kontoblattGKontoStripMenu
            // 
            this.kontoblattGKontoStripMenu.Name = "kontoblattGKontoStripMenu";
            this.kontoblattGKontoStripMenu.ShortcutKeyDisplayString = "STRG+G";
            this.kontoblattGKontoStripMenu.ShortcutKeys = System.Windows.Forms.Keys.G | System.Windows.Forms.Keys.Control;
            this.kontoblattGKontoStripMenu.Size = new System.Drawing.Size(263, 22);
            this.kontoblattGKontoStripMenu.Text = "Kontoblatt (&Gegenkonto)";
            this.kontoblattGKontoStripMenu.Click += new System.EventHandler(this.kontoblattKontoStripMenu_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(260, 6);
            this.buchungsverlaufStripMenu.Image = global::Vallalia.Rechnungswesen.Images.tkonten_buchungsverlauf_ms_expression;
            // 
            // buchungsverlaufStripMenu
            // 
            this.buchungsverlaufStripMenu.Name = "buchungsverlaufStripMenu";
            this.buchungsverlaufStripMenu.ShortcutKeyDisplayString = "STRG+B";
            this.buchungsverlaufStripMenu.ShortcutKeys = System.Windows.Forms.Keys.B | System.Windows.Forms.Keys.Control;
            this.buchungsverlaufStripMenu.Size = new System.Drawing.Size(263, 22);
            this.buchungsverlaufStripMenu.Text = "&Buchungsverlauf";
            this.buchungsverlaufStripMenu.Click += new System.EventHandler(this.buchungsverlaufStripMenu_Click);
            // 
            // korrekturverlaufStripMenu
            // 
            this.korrekturverlaufStripMenu.Image = global::Vallalia.Rechnungswesen.Images.ShowFullHistory_16x;
            this.korrekturverlaufStripMenu.Name = "korrekturverlaufStripMenu";
            this.korrekturverlaufStripMenu.ShortcutKeyDisplayString = "STRG+I";
            this.korrekturverlaufStripMenu.ShortcutKeys = System.Windows.Forms.Keys.I | System.Windows.Forms.Keys.Control;
            this.korrekturverlaufStripMenu.Size = new System.Drawing.Size(263, 22);
            this.korrekturverlaufStripMenu.Text = "Korrekturverlauf";
            this.korrekturverlaufStripMenu.Click += new System.EventHandler(this.korrekturverlaufStripMenu_Click);
            // 
            // detailsStripMenu
            // 
            this.detailsStripMenu.Image = global::Vallalia.Rechnungswesen.Images.Properties;
            this.detailsStripMenu.Name = "detailsStripMenu";
            this.detailsStripMenu.ShortcutKeyDisplayString = "STRG+J";
            this.detailsStripMenu.ShortcutKeys = System.Windows.Forms.Keys.J | System.Windows.Forms.Keys.Control;
            this.detailsStripMenu.Size = new System.Drawing.Size(263, 22);
            this.detailsStripMenu.Text = "Erstell&ungsdetails";
            this.detailsStripMenu.Click += new System.EventHandler(this.detailsStripMenu_Click);
            // 
            // filterToolStrip
            // 
            this.filterToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.filterToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.filterStripBtn,
            this.toolStripSeparator7,
            this.toolStripLabel3,
            this.searchTextBox,
            this.toolStripSeparator4,
            this.monatComboBox,
            this.toolStripLabel1,
            this.datumVonTextBox,
            this.toolStripLabel2,
            this.datumBisTextBox,
            this.buchungSearchDateStripLb,
            this.buchungSearchDateStripCb,
            this.toolStripSeparator5,
            this.geloeschtStripBtn,
            this.korrigiertStripBtn,
            this.ustvaStripSep,
            this.ustvaStripBn,
            this.toolStripSeparator6,
            this.toolStripLabel4,
            this.kontonummerTextBox,
            this.kontenDirectKontoGKontoStripBn,
            this.betragStripLb,
            this.betragStripSep});
            this.filterToolStrip.Location = new System.Drawing.Point(0, 0);
            this.filterToolStrip.Name = "filterToolStrip";
            this.filterToolStrip.Size = new System.Drawing.Size(1114, 25);
            this.filterToolStrip.TabIndex = 4;
            this.filterToolStrip.Text = "toolStripEx1";
            this.filterStripBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.filterStripBtn.Image = global::Vallalia.Rechnungswesen.Images.Filter2HS;
            this.filterStripBtn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.filterStripBtn.Name = "filterStripBtn";
            this.filterStripBtn.Size = new System.Drawing.Size(23, 22);
            this.filterStripBtn.Text = "Filter deaktivieren";
            this.filterStripBtn.Click += new System.EventHandler(this.filterStripBtn_Click);
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            this.toolStripSeparator7.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripLabel3
            // 
            this.toolStripLabel3.Name = "toolStripLabel3";
            this.toolStripLabel3.Size = new System.Drawing.Size(45, 22);
            this.toolStripLabel3.Text = "Suche: ";
            // 
            // searchTextBox
            // 
            this.searchTextBox.Name = "searchTextBox";
            this.searchTextBox.Size = new System.Drawing.Size(162, 25);
            this.searchTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.filterTxt_KeyPress);
            this.searchTextBox.KeyUp += new System.Windows.Forms.KeyEventHandler(this.searchTextBox_KeyUp);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(6, 25);
            // 
            // monatComboBox
            // 
            this.monatComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.monatComboBox.FlatStyle = System.Windows.Forms.FlatStyle.Standard;
            this.monatComboBox.Name = "monatComboBox";
            this.monatComboBox.Size = new System.Drawing.Size(75, 25);
            this.monatComboBox.ToolTipText = "Monat";
            this.monatComboBox.SelectedIndexChanged += new System.EventHandler(this.monatComboBox_SelectedIndexChanged);
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Name = "toolStripLabel1";
            this.toolStripLabel1.Size = new System.Drawing.Size(27, 22);
            this.toolStripLabel1.Text = "von";
            // 
            // datumVonTextBox
            // 
            this.datumVonTextBox.Name = "datumVonTextBox";
            this.datumVonTextBox.Size = new System.Drawing.Size(70, 25);
            this.datumVonTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.filterTxt_KeyPress);
            this.datumVonTextBox.KeyUp += new System.Windows.Forms.KeyEventHandler(this.datumVonBisTextBox_KeyUp);
            // 
            // toolStripLabel2
            // 
            this.toolStripLabel2.Name = "toolStripLabel2";
            this.toolStripLabel2.Size = new System.Drawing.Size(22, 22);
            this.toolStripLabel2.Text = "bis";
            // 
            // datumBisTextBox
            // 
            this.datumBisTextBox.Name = "datumBisTextBox";
            this.datumBisTextBox.Size = new System.Drawing.Size(70, 25);
            this.datumBisTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.filterTxt_KeyPress);
            this.datumBisTextBox.KeyUp += new System.Windows.Forms.KeyEventHandler(this.datumVonBisTextBox_KeyUp);
            // 
            // buchungSearchDateStripLb
            // 
            this.buchungSearchDateStripLb.Name = "buchungSearchDateStripLb";
            this.buchungSearchDateStripLb.Size = new System.Drawing.Size(27, 22);
            this.buchungSearchDateStripLb.Text = "laut";
            // 
            // buchungSearchDateStripCb
            // 
            this.buchungSearchDateStripCb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.buchungSearchDateStripCb.DropDownWidth = 300;
            this.buchungSearchDateStripCb.FlatStyle = System.Windows.Forms.FlatStyle.Standard;
            this.buchungSearchDateStripCb.Name = "buchungSearchDateStripCb";
            this.buchungSearchDateStripCb.Size = new System.Drawing.Size(121, 25);
            this.buchungSearchDateStripCb.SelectedIndexChanged += new System.EventHandler(this.buchungSearchDateStripCb_SelectedIndexChanged);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(6, 25);
            // 
            // geloeschtStripBtn
            // 
            this.geloeschtStripBtn.CheckOnClick = true;
            this.geloeschtStripBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.geloeschtStripBtn.Image = global::Vallalia.Rechnungswesen.Images.geloescht;
            this.geloeschtStripBtn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.geloeschtStripBtn.Name = "geloeschtStripBtn";
            this.geloeschtStripBtn.Size = new System.Drawing.Size(23, 22);
            this.geloeschtStripBtn.Text = "toolStripButton1";
            this.geloeschtStripBtn.ToolTipText = "Nur gelöschte Buchungen anzeigen";
            this.geloeschtStripBtn.CheckedChanged += new System.EventHandler(this.filterStripBtn_CheckedChanged);
            // 
            // korrigiertStripBtn
            // 
            this.korrigiertStripBtn.CheckOnClick = true;
            this.korrigiertStripBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.korrigiertStripBtn.Image = global::Vallalia.Rechnungswesen.Images.korrigiert;
            this.korrigiertStripBtn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.korrigiertStripBtn.Name = "korrigiertStripBtn";
            this.korrigiertStripBtn.Size = new System.Drawing.Size(23, 22);
            this.korrigiertStripBtn.Text = "toolStripButton1";
            this.korrigiertStripBtn.ToolTipText = "Korrigierte Buchungen anzeigen";
            this.korrigiertStripBtn.CheckedChanged += new System.EventHandler(this.filterStripBtn_CheckedChanged);
            // 
            // ustvaStripSep
            // 
            this.ustvaStripSep.Name = "ustvaStripSep";
            this.ustvaStripSep.Size = new System.Drawing.Size(6, 25);
            // 
            // ustvaStripBn
            // 
            this.ustvaStripBn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.ustvaStripBn.Image = ((System.Drawing.Image)(resources.GetObject("ustvaStripBn.Image")));
            this.ustvaStripBn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.ustvaStripBn.Name = "ustvaStripBn";
            this.ustvaStripBn.Size = new System.Drawing.Size(43, 22);
            this.ustvaStripBn.Text = "UStVA";
            this.ustvaStripBn.Click += new System.EventHandler(this.ustvaStripBn_Click);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            this.toolStripSeparator6.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripLabel4
            // 
            this.toolStripLabel4.Name = "toolStripLabel4";
            this.toolStripLabel4.Size = new System.Drawing.Size(60, 22);
            this.toolStripLabel4.Text = "Konto-Nr:";
            // 
            // kontonummerTextBox
            // 
            this.kontonummerTextBox.Name = "kontonummerTextBox";
            this.kontonummerTextBox.Size = new System.Drawing.Size(80, 25);
            this.kontonummerTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.filterTxt_KeyPress);
            this.kontonummerTextBox.KeyUp += new System.Windows.Forms.KeyEventHandler(this.kontonummerTextBox_KeyUp);
            // 
            // kontenDirectKontoGKontoStripBn
            // 
            this.kontenDirectKontoGKontoStripBn.CheckOnClick = true;
            this.kontenDirectKontoGKontoStripBn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.kontenDirectKontoGKontoStripBn.Image = global::Vallalia.Rechnungswesen.Images.directKontoGKonto;
            this.kontenDirectKontoGKontoStripBn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.kontenDirectKontoGKontoStripBn.Name = "kontenDirectKontoGKontoStripBn";
            this.kontenDirectKontoGKontoStripBn.Size = new System.Drawing.Size(23, 22);
            this.kontenDirectKontoGKontoStripBn.Text = "toolStripButton1";
            this.kontenDirectKontoGKontoStripBn.ToolTipText = "Konten nur in Konto und G-Konto suchen.";
            this.kontenDirectKontoGKontoStripBn.CheckedChanged += new System.EventHandler(this.filterStripBtn_CheckedChanged);
            // 
            // betragStripLb
            // 
            this.betragStripLb.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.betragStripLb.Name = "betragStripLb";
            this.betragStripLb.Size = new System.Drawing.Size(52, 22);
            this.betragStripLb.Text = "00000,00";
            // 
            // betragStripSep
            // 
            this.betragStripSep.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.betragStripSep.Name = "betragStripSep";
            this.betragStripSep.Size = new System.Drawing.Size(6, 25);
            // 
            // loadingPanel
            // 
            this.loadingPanel.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.loadingPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.loadingPanel.Controls.Add(this.loadingLabel);
            this.loadingPanel.Location = new System.Drawing.Point(457, 50);
            this.loadingPanel.Name = "loadingPanel";
            this.loadingPanel.Size = new System.Drawing.Size(200, 100);
            this.loadingPanel.TabIndex = 5;
            // 
            // loadingLabel
            // 
            this.loadingLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.loadingLabel.Location = new System.Drawing.Point(1, 1);
            this.loadingLabel.Name = "loadingLabel";
            this.loadingLabel.Size = new System.Drawing.Size(198, 98);
            this.loadingLabel.TabIndex = 1;
            this.loadingLabel.Text = "Info...";
            this.loadingLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // gridPanel
            // 
            this.gridPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.gridPanel.Controls.Add(this.loadingPanel);
            this.gridPanel.Controls.Add(this.listGrid);
            this.gridPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridPanel.Location = new System.Drawing.Point(0, 50);
            this.gridPanel.Name = "gridPanel";
            this.gridPanel.Size = new System.Drawing.Size(1114, 200);
            this.gridPanel.TabIndex = 6;
            // 
            // filterExtendedToolStrip
            // 
            this.filterExtendedToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.filterExtendedToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.emptyStripLabel,
            this.toolStripLabel6,
            this.nummerVonTextBox,
            this.toolStripLabel7,
            this.nummerBisTextBox,
            this.toolStripSeparator12,
            this.toolStripLabel10,
            this.belegTextBox,
            this.toolStripLabel8,
            this.stsTextBox,
            this.solmerexStripLabel,
            this.solmerexTextBox,
            this.ktrStripLabel,
            this.ktrTextBox,
            this.herkunftStripComboBox,
            this.herkunftStripSep,
            this.orderByDescStripComboBox,
            this.orderByStripComboBox,
            this.toolStripLabel11});
            this.filterExtendedToolStrip.Location = new System.Drawing.Point(0, 25);
            this.filterExtendedToolStrip.Name = "filterExtendedToolStrip";
            this.filterExtendedToolStrip.Size = new System.Drawing.Size(1114, 25);
            this.filterExtendedToolStrip.TabIndex = 6;
            this.filterExtendedToolStrip.Text = "toolStripEx1";
            // 
            // emptyStripLabel
            // 
            this.emptyStripLabel.AutoSize = false;
            this.emptyStripLabel.Name = "emptyStripLabel";
            this.emptyStripLabel.Size = new System.Drawing.Size(29, 22);
            this.emptyStripLabel.Text = " ";
            // 
            // toolStripLabel6
            // 
            this.toolStripLabel6.Name = "toolStripLabel6";
            this.toolStripLabel6.Size = new System.Drawing.Size(46, 22);
            this.toolStripLabel6.Text = "Nr. von";
            // 
            // nummerVonTextBox
            // 
            this.nummerVonTextBox.Name = "nummerVonTextBox";
            this.nummerVonTextBox.Size = new System.Drawing.Size(70, 25);
            this.nummerVonTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.filterTxt_KeyPress);
            this.nummerVonTextBox.KeyUp += new System.Windows.Forms.KeyEventHandler(this.nummerVonTextBox_KeyUp);
            // 
            // toolStripLabel7
            // 
            this.toolStripLabel7.Name = "toolStripLabel7";
            this.toolStripLabel7.Size = new System.Drawing.Size(22, 22);
            this.toolStripLabel7.Text = "bis";
            // 
            // nummerBisTextBox
            // 
            this.nummerBisTextBox.Name = "nummerBisTextBox";
            this.nummerBisTextBox.Size = new System.Drawing.Size(70, 25);
            this.nummerBisTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.filterTxt_KeyPress);
            this.nummerBisTextBox.KeyUp += new System.Windows.Forms.KeyEventHandler(this.nummerVonTextBox_KeyUp);
            // 
            // toolStripSeparator12
            // 
            this.toolStripSeparator12.Name = "toolStripSeparator12";
            this.toolStripSeparator12.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripLabel10
            // 
            this.toolStripLabel10.Name = "toolStripLabel10";
            this.toolStripLabel10.Size = new System.Drawing.Size(39, 22);
            this.toolStripLabel10.Text = "Beleg:";
            // 
            // belegTextBox
            // 
            this.belegTextBox.Name = "belegTextBox";
            this.belegTextBox.Size = new System.Drawing.Size(136, 25);
            this.belegTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.filterTxt_KeyPress);
            this.belegTextBox.KeyUp += new System.Windows.Forms.KeyEventHandler(this.belegTextBox_KeyUp);
            // 
            // toolStripLabel8
            // 
            this.toolStripLabel8.Name = "toolStripLabel8";
            this.toolStripLabel8.Size = new System.Drawing.Size(26, 22);
            this.toolStripLabel8.Text = "StS:";
            this.toolStripLabel8.ToolTipText = "Steuerschlüssel";
            // 
            // stsTextBox
            // 
            this.stsTextBox.Name = "stsTextBox";
            this.stsTextBox.Size = new System.Drawing.Size(30, 25);
            this.stsTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.filterTxt_KeyPress);
            this.stsTextBox.KeyUp += new System.Windows.Forms.KeyEventHandler(this.stsTextBox_KeyUp);
            // 
            // solmerexStripLabel
            // 
            this.solmerexStripLabel.Name = "solmerexStripLabel";
            this.solmerexStripLabel.Size = new System.Drawing.Size(26, 22);
            this.solmerexStripLabel.Text = "Solmerex:";
            this.solmerexStripLabel.ToolTipText = "Kostenstelle";
            // 
            // solmerexTextBox
            // 
            this.solmerexTextBox.Name = "solmerexTextBox";
            this.solmerexTextBox.Size = new System.Drawing.Size(40, 25);
            this.solmerexTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.filterTxt_KeyPress);
            this.solmerexTextBox.KeyUp += new System.Windows.Forms.KeyEventHandler(this.solmerexKtrTextBox_KeyUp);
            // 
            // ktrStripLabel
            // 
            this.ktrStripLabel.Name = "ktrStripLabel";
            this.ktrStripLabel.Size = new System.Drawing.Size(25, 22);
            this.ktrStripLabel.Text = "Ktr:";
            this.ktrStripLabel.ToolTipText = "Kostenträger";
            // 
            // ktrTextBox
            // 
            this.ktrTextBox.Name = "ktrTextBox";
            this.ktrTextBox.Size = new System.Drawing.Size(40, 25);
            this.ktrTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.filterTxt_KeyPress);
            this.ktrTextBox.KeyUp += new System.Windows.Forms.KeyEventHandler(this.solmerexKtrTextBox_KeyUp);
            // 
            // herkunftStripComboBox
            // 
            this.herkunftStripComboBox.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.herkunftStripComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.herkunftStripComboBox.FlatStyle = System.Windows.Forms.FlatStyle.Standard;
            this.herkunftStripComboBox.Name = "herkunftStripComboBox";
            this.herkunftStripComboBox.Size = new System.Drawing.Size(160, 25);
            this.herkunftStripComboBox.SelectedIndexChanged += new System.EventHandler(this.herkunftStripComboBox_SelectedIndexChanged);
            // 
            // herkunftStripSep
            // 
            this.herkunftStripSep.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.herkunftStripSep.Name = "herkunftStripSep";
            this.herkunftStripSep.Size = new System.Drawing.Size(6, 25);
            // 
            // orderByDescStripComboBox
            // 
            this.orderByDescStripComboBox.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.orderByDescStripComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.orderByDescStripComboBox.FlatStyle = System.Windows.Forms.FlatStyle.Standard;
            this.orderByDescStripComboBox.Name = "orderByDescStripComboBox";
            this.orderByDescStripComboBox.Size = new System.Drawing.Size(90, 25);
            this.orderByDescStripComboBox.SelectedIndexChanged += new System.EventHandler(this.orderByDescStripComboBox_SelectedIndexChanged);
            // 
            // orderByStripComboBox
            // 
            this.orderByStripComboBox.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.orderByStripComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.orderByStripComboBox.FlatStyle = System.Windows.Forms.FlatStyle.Standard;
            this.orderByStripComboBox.Name = "orderByStripComboBox";
            this.orderByStripComboBox.Size = new System.Drawing.Size(100, 25);
            this.orderByStripComboBox.SelectedIndexChanged += new System.EventHandler(this.orderByStripComboBox_SelectedIndexChanged);
            // 
            // toolStripLabel11
            // 
            this.toolStripLabel11.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripLabel11.Name = "toolStripLabel11";
            this.toolStripLabel11.Size = new System.Drawing.Size(65, 22);
            this.toolStripLabel11.Text = "Sortierung:";
            // 
            // BuchungenListControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gridPanel);
            this.Controls.Add(this.filterExtendedToolStrip);
            this.Controls.Add(this.filterToolStrip);
            this.Name = "BuchungenListControl";
            this.Size = new System.Drawing.Size(1114, 250);
            ((System.ComponentModel.ISupportInitialize)(this.listGrid)).EndInit();
            this.contextMenuStrip.ResumeLayout(false);
            this.filterToolStrip.ResumeLayout(false);
            this.filterToolStrip.PerformLayout();
            this.loadingPanel.ResumeLayout(false);
            this.gridPanel.ResumeLayout(false);
            this.filterExtendedToolStrip.ResumeLayout(false);
            this.filterExtendedToolStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
