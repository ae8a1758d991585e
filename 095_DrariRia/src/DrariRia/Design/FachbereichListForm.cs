/*
 * Builds the dialog's controls: a toolbar, a split view with the Stichtag box and list on one side
 * and the edit control on the other, and a bottom panel with the selection buttons, each wired to
 * its handler in the other part of the class.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Vallalia.Common.Controls;
using DrariRia.Controls;
using DrariRia.Controls.Edit;

namespace DrariRia.Design;

internal partial class FachbereichListForm
{
    private IContainer components;
    private Panel auswButtonPanel;
    private Button abbrBn;
    private Button uebernehmenBn;
    private Button Keine;
    private ToolStripEx toolStrip;
    private ToolStripButton addFachbereichStripBn;
    private ToolStripSeparator toolStripSeparator1;
    private ToolStripButton saveFachbereichStripBn;
    private ToolStripButton removeFachbereichStripBn;
    private Panel stichtagPanel;
    private TextBox stichtagTxt;
    private Label label1;
    private SplitContainer splitContainer;
    private FachbereicheControl fachbereicheControl;
    private EditFachbereichControl editFachbereichControl;
    private ContextMenuStrip contextMenuStrip;
    private ToolStripMenuItem neuenFachbereichAnlegenToolStripMenuItem;
    private ToolStripMenuItem fachbereichBearbeiteToolStripMenuItem;
    private ToolStripSeparator toolStripSeparator3;
    private ToolStripMenuItem fachbereichEntfernenToolStripMenuItem;
    private ToolStripSeparator toolStripSeparator4;
    private ToolStripButton dokumentVorlagenStripBn;
    private ToolStripButton editFachbereichStripBn;
    private ToolStripButton editCancelFachbereichStripBn;
    private ToolStripDropDownButton hotlineStripBn;
    private ToolStripMenuItem hotlineExportStripMenu;
    private ToolStripMenuItem hotlineImportStripMenu;

    /// <summary>
    /// Disposes the components container, which holds the context menu.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// The context menu reuses the toolbar handlers for add, edit and remove; KeyPreview lets
    /// OnKeyDown see Ctrl+Alt+H before child controls do.
    /// </summary>
    private void InitializeComponent()
    {
        components = new Container();
        ComponentResourceManager resources = new ComponentResourceManager(typeof(FachbereichListForm));
        auswButtonPanel = new Panel();
        abbrBn = new Button();
        uebernehmenBn = new Button();
        Keine = new Button();
        toolStrip = new ToolStripEx();
        addFachbereichStripBn = new ToolStripButton();
        editFachbereichStripBn = new ToolStripButton();
        editCancelFachbereichStripBn = new ToolStripButton();
        toolStripSeparator1 = new ToolStripSeparator();
        saveFachbereichStripBn = new ToolStripButton();
        removeFachbereichStripBn = new ToolStripButton();
        toolStripSeparator4 = new ToolStripSeparator();
        dokumentVorlagenStripBn = new ToolStripButton();
        hotlineStripBn = new ToolStripDropDownButton();
        stichtagPanel = new Panel();
        stichtagTxt = new TextBox();
        label1 = new Label();
        splitContainer = new SplitContainer();
        fachbereicheControl = new FachbereicheControl();
        contextMenuStrip = new ContextMenuStrip(components);
        neuenFachbereichAnlegenToolStripMenuItem = new ToolStripMenuItem();
        fachbereichBearbeiteToolStripMenuItem = new ToolStripMenuItem();
        toolStripSeparator3 = new ToolStripSeparator();
        fachbereichEntfernenToolStripMenuItem = new ToolStripMenuItem();
        editFachbereichControl = new EditFachbereichControl();
        hotlineExportStripMenu = new ToolStripMenuItem();
        hotlineImportStripMenu = new ToolStripMenuItem();
        auswButtonPanel.SuspendLayout();
        toolStrip.SuspendLayout();
        stichtagPanel.SuspendLayout();
        splitContainer.Panel1.SuspendLayout();
        splitContainer.Panel2.SuspendLayout();
        splitContainer.SuspendLayout();
        contextMenuStrip.SuspendLayout();
        SuspendLayout();
        auswButtonPanel.Controls.Add(abbrBn);
        auswButtonPanel.Controls.Add(uebernehmenBn);
        auswButtonPanel.Controls.Add(Keine);
        auswButtonPanel.Dock = DockStyle.Bottom;
        auswButtonPanel.Location = new Point(0, 371);
        auswButtonPanel.Name = "auswButtonPanel";
        auswButtonPanel.Size = new Size(840, 40);
        auswButtonPanel.TabIndex = 8;
        abbrBn.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        abbrBn.Location = new Point(753, 5);
        abbrBn.Name = "abbrBn";
        abbrBn.Size = new Size(75, 23);
        abbrBn.TabIndex = 1;
        abbrBn.Text = "Abbrechen";
        abbrBn.UseVisualStyleBackColor = true;
        abbrBn.Click += new EventHandler(AbbrBn_Click);
        uebernehmenBn.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        uebernehmenBn.Location = new Point(639, 5);
        uebernehmenBn.Name = "uebernehmenBn";
        uebernehmenBn.Size = new Size(91, 23);
        uebernehmenBn.TabIndex = 0;
        uebernehmenBn.Text = "Übernehmen";
        uebernehmenBn.UseVisualStyleBackColor = true;
        uebernehmenBn.Click += new EventHandler(UebernehmenBn_Click);
        Keine.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        Keine.Location = new Point(558, 5);
        Keine.Name = "Keine";
        Keine.Size = new Size(75, 23);
        Keine.TabIndex = 2;
        Keine.Text = "Keine";
        Keine.UseVisualStyleBackColor = true;
        Keine.Click += new EventHandler(Keine_Click);
        toolStrip.GripStyle = ToolStripGripStyle.Hidden;
        toolStrip.Items.AddRange(new ToolStripItem[9]
        {
            addFachbereichStripBn,
            editFachbereichStripBn,
            editCancelFachbereichStripBn,
            toolStripSeparator1,
            saveFachbereichStripBn,
            removeFachbereichStripBn,
            toolStripSeparator4,
            dokumentVorlagenStripBn,
            hotlineStripBn
        });
        toolStrip.Location = new Point(0, 0);
        toolStrip.Name = "toolStrip";
        toolStrip.Size = new Size(840, 25);
        toolStrip.TabIndex = 9;
        toolStrip.Text = "toolStrip1";
        addFachbereichStripBn.DisplayStyle = ToolStripItemDisplayStyle.Image;
        addFachbereichStripBn.Image = Vallalia.Properties.Resources.NewDocument;
        addFachbereichStripBn.ImageTransparentColor = Color.Magenta;
        addFachbereichStripBn.Name = "addFachbereichStripBn";
        addFachbereichStripBn.Size = new System.Drawing.Size(23, 22);
        addFachbereichStripBn.Text = "Neuen Fachbereich anlegen";
        addFachbereichStripBn.Click += new EventHandler(AddFachbereichStripBn_Click);
        editFachbereichStripBn.DisplayStyle = ToolStripItemDisplayStyle.Image;
        editFachbereichStripBn.Image = Vallalia.Properties.Resources.doc_edit;
        editFachbereichStripBn.ImageTransparentColor = Color.Magenta;
        editFachbereichStripBn.Name = "editFachbereichStripBn";
        editFachbereichStripBn.Size = new System.Drawing.Size(23, 22);
        editFachbereichStripBn.Text = "Fachbereich bearbeiten";
        editFachbereichStripBn.Click += new EventHandler(EditFachbereichStripBn_Click);
        editCancelFachbereichStripBn.DisplayStyle = ToolStripItemDisplayStyle.Image;
        editCancelFachbereichStripBn.Image = Vallalia.Properties.Resources.doc_editCancel;
        editCancelFachbereichStripBn.ImageTransparentColor = Color.Magenta;
        editCancelFachbereichStripBn.Name = "editCancelFachbereichStripBn";
        editCancelFachbereichStripBn.Size = new System.Drawing.Size(23, 22);
        editCancelFachbereichStripBn.Text = "Bearbeitung abbrechen";
        editCancelFachbereichStripBn.Click += new EventHandler(EditCancelFachbereichStripBn_Click);
        toolStripSeparator1.Name = "toolStripSeparator1";
        toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
        saveFachbereichStripBn.DisplayStyle = ToolStripItemDisplayStyle.Image;
        saveFachbereichStripBn.Image = Vallalia.Properties.Resources.doc_save;
        saveFachbereichStripBn.ImageTransparentColor = Color.Magenta;
        saveFachbereichStripBn.Name = "saveFachbereichStripBn";
        saveFachbereichStripBn.Size = new System.Drawing.Size(23, 22);
        saveFachbereichStripBn.Text = "Änderungen speichern";
        saveFachbereichStripBn.Click += new EventHandler(SaveFachbereichStripBn_Click);
        removeFachbereichStripBn.DisplayStyle = ToolStripItemDisplayStyle.Image;
        removeFachbereichStripBn.Image = Vallalia.Properties.Resources.Delete;
        removeFachbereichStripBn.ImageTransparentColor = Color.Magenta;
        removeFachbereichStripBn.Name = "removeFachbereichStripBn";
        removeFachbereichStripBn.Size = new System.Drawing.Size(23, 22);
        removeFachbereichStripBn.Text = "Ausgewählten Fachbereich löschen";
        removeFachbereichStripBn.Click += new EventHandler(RemoveFachbereichStripBn_Click);
        toolStripSeparator4.Name = "toolStripSeparator4";
        toolStripSeparator4.Size = new System.Drawing.Size(6, 25);
        dokumentVorlagenStripBn.DisplayStyle = ToolStripItemDisplayStyle.Image;
        dokumentVorlagenStripBn.Image = Vallalia.Properties.Resources.schrank;
        dokumentVorlagenStripBn.ImageTransparentColor = Color.Magenta;
        dokumentVorlagenStripBn.Name = "dokumentVorlagenStripBn";
        dokumentVorlagenStripBn.Size = new Size(23, 22);
        dokumentVorlagenStripBn.Text = "Dokumentenvorlagen zuordnen";
        dokumentVorlagenStripBn.Click += new EventHandler(DokumentVorlagenStripBn_Click);
        hotlineStripBn.DisplayStyle = ToolStripItemDisplayStyle.Text;
        hotlineStripBn.DropDownItems.AddRange(new ToolStripItem[2]
        {
            hotlineExportStripMenu,
            hotlineImportStripMenu
        });
        hotlineStripBn.Image = (Image)resources.GetObject("hotlineStripBn.Image");
        hotlineStripBn.ImageTransparentColor = Color.Magenta;
        hotlineStripBn.Name = "hotlineStripBn";
        hotlineStripBn.Size = new Size(59, 22);
        hotlineStripBn.Text = "Hotline";
        stichtagPanel.Controls.Add(stichtagTxt);
        stichtagPanel.Controls.Add(label1);
        stichtagPanel.Dock = DockStyle.Top;
        stichtagPanel.Location = new Point(0, 0);
        stichtagPanel.Name = "stichtagPanel";
        stichtagPanel.Size = new Size(489, 26);
        stichtagPanel.TabIndex = 1;
        stichtagTxt.Location = new Point(64, 3);
        stichtagTxt.Name = "stichtagTxt";
        stichtagTxt.Size = new Size(112, 20);
        stichtagTxt.TabIndex = 0;
        stichtagTxt.KeyUp += new KeyEventHandler(StichtagTxt_KeyUp);
        stichtagTxt.Validated += new EventHandler(StichtagTxt_Validated);
        label1.AutoSize = true;
        label1.Location = new Point(12, 6);
        label1.Name = "label1";
        label1.Size = new Size(46, 13);
        label1.TabIndex = 0;
        label1.Text = "Stichtag";
        splitContainer.Dock = DockStyle.Fill;
        splitContainer.FixedPanel = FixedPanel.Panel1;
        splitContainer.Location = new Point(0, 25);
        splitContainer.Name = "splitContainer";
        splitContainer.Panel1.Controls.Add(fachbereicheControl);
        splitContainer.Panel1.Controls.Add(stichtagPanel);
        splitContainer.Panel2.Controls.Add(editFachbereichControl);
        splitContainer.Size = new Size(840, 346);
        splitContainer.SplitterDistance = 489;
        splitContainer.TabIndex = 10;
        fachbereicheControl.ContextMenuStrip = contextMenuStrip;
        fachbereicheControl.Dock = DockStyle.Fill;
        fachbereicheControl.Location = new Point(0, 26);
        fachbereicheControl.Name = "fachbereicheControl";
        fachbereicheControl.SelectedFachbereichGuid = new Guid("00000000-0000-0000-0000-000000000000");
        fachbereicheControl.SelectedFachbereichId = 0L;
        fachbereicheControl.Size = new Size(489, 320);
        fachbereicheControl.TabIndex = 0;
        fachbereicheControl.SelectionChanged += new EventHandler(FachbereicheControl_SelectionChanged);
        fachbereicheControl.MouseDoubleClick += new MouseEventHandler(FachbereicheControl_MouseDoubleClick);
        contextMenuStrip.Items.AddRange(new ToolStripItem[4]
        {
            neuenFachbereichAnlegenToolStripMenuItem,
            fachbereichBearbeiteToolStripMenuItem,
            toolStripSeparator3,
            fachbereichEntfernenToolStripMenuItem
        });
        contextMenuStrip.Name = "contextMenuStrip";
        contextMenuStrip.Size = new Size(222, 98);
        neuenFachbereichAnlegenToolStripMenuItem.Image = Vallalia.Properties.Resources.NewDocument;
        neuenFachbereichAnlegenToolStripMenuItem.Name = "neuenFachbereichAnlegenToolStripMenuItem";
        neuenFachbereichAnlegenToolStripMenuItem.Size = new Size(221, 22);
        neuenFachbereichAnlegenToolStripMenuItem.Text = "Neuen Fachbereich anlegen";
        neuenFachbereichAnlegenToolStripMenuItem.Click += new EventHandler(AddFachbereichStripBn_Click);
        fachbereichBearbeiteToolStripMenuItem.Image = Vallalia.Properties.Resources.doc_edit;
        fachbereichBearbeiteToolStripMenuItem.Name = "fachbereichBearbeiteToolStripMenuItem";
        fachbereichBearbeiteToolStripMenuItem.Size = new Size(221, 22);
        fachbereichBearbeiteToolStripMenuItem.Text = "Fachbereich bearbeiten";
        fachbereichBearbeiteToolStripMenuItem.Click += new EventHandler(EditFachbereichStripBn_Click);
        toolStripSeparator3.Name = "toolStripSeparator3";
        toolStripSeparator3.Size = new Size(218, 6);
        fachbereichEntfernenToolStripMenuItem.Image = Vallalia.Properties.Resources.Delete;
        fachbereichEntfernenToolStripMenuItem.Name = "fachbereichEntfernenToolStripMenuItem";
        fachbereichEntfernenToolStripMenuItem.Size = new Size(221, 22);
        fachbereichEntfernenToolStripMenuItem.Text = "Fachbereich entfernen";
        fachbereichEntfernenToolStripMenuItem.Click += new EventHandler(RemoveFachbereichStripBn_Click);
        editFachbereichControl.AutoScroll = true;
        editFachbereichControl.AutoSize = true;
        editFachbereichControl.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        editFachbereichControl.Dock = DockStyle.Fill;
        editFachbereichControl.KeyActionEnterLikeTab = true;
        editFachbereichControl.Location = new Point(0, 0);
        editFachbereichControl.MinimumSize = new Size(254, 0);
        editFachbereichControl.Name = "editFachbereichControl";
        editFachbereichControl.Size = new Size(347, 346);
        editFachbereichControl.TabIndex = 0;
        hotlineExportStripMenu.Name = "hotlineExportStripMenu";
        hotlineExportStripMenu.Size = new Size(209, 22);
        hotlineExportStripMenu.Text = "Fachbereiche exportieren";
        hotlineExportStripMenu.Click += new EventHandler(HotlineExportStripMenu_Click);
        hotlineImportStripMenu.Name = "hotlineImportStripMenu";
        hotlineImportStripMenu.Size = new Size(209, 22);
        hotlineImportStripMenu.Text = "Fachbereiche importieren";
        hotlineImportStripMenu.Click += new EventHandler(HotlineImportStripMenu_Click);
        AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
        AutoScaleMode = AutoScaleMode.Font;
        ClientSize = new Size(840, 411);
        Controls.Add(splitContainer);
        Controls.Add(toolStrip);
        Controls.Add(auswButtonPanel);
        KeyPreview = true;
        Name = "FachbereichListForm";
        ShowIcon = false;
        ShowInTaskbar = false;
        Text = "Fachbereiche";
        auswButtonPanel.ResumeLayout(false);
        toolStrip.ResumeLayout(false);
        toolStrip.PerformLayout();
        stichtagPanel.ResumeLayout(false);
        stichtagPanel.PerformLayout();
        splitContainer.Panel1.ResumeLayout(false);
        splitContainer.Panel2.ResumeLayout(false);
        splitContainer.Panel2.PerformLayout();
        splitContainer.ResumeLayout(false);
        contextMenuStrip.ResumeLayout(false);
        ResumeLayout(false);
        PerformLayout();
    }
}
