/*
 * A WinForms editor window for a single RTF template file in a given directory. The text control
 * loads the file in OnShown, and its undo history serves as the dirty flag, shown as " (*)" in the
 * title. Save rewrites the file through a FileStream that stays open while the window is open. The
 * left panel is initialised with the drive and the abbreviation collection. A context-menu entry
 * turns the current selection into a new Korrespondenz Baustein in a separate non-modal editor
 * window. Closing offers to save pending edits and releases the stream only when the close
 * actually proceeds.
 */
using Vallalia.Beratung;
using Vallalia.Common.Controls;
using Vallalia.Kanzlei;
using Vallalia.Kanzlei.Properties;
using Vallalia.Kanzlei.Text.Controls;
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using TXTextControl;

namespace Vallalia.Kanzlei.Text
{
    internal class KorrespondenzEditForm : Vallalia.Common.PositionedForm
    {
        private string laufwerk = null;
        private string directory = null;
        private string fileName = null;
        /// <summary>
        /// Taken from the file's read-only attribute in OnShown; when set, it disables saving,
        /// opens the stream read-only, locks the text control and adds " (Schreibgeschützt)" to the
        /// title.
        /// </summary>
        private bool vorlageReadOnly = false;
        /// <summary>
        /// Set after the first successful Save and never reset, so SavedFile reports the path even
        /// if later edits were discarded.
        /// </summary>
        private bool saved = false;
        /// <summary>
        /// Set when loading fails in OnShown, so that OnClosing closes without asking to save.
        /// </summary>
        private bool exceptionClosing = false;
        /// <summary>
        /// Opened by OpenStream and kept until CloseStream; null means no file has been opened yet
        /// for this window.
        /// </summary>
        private FileStream fileStream = null;
        private System.ComponentModel.IContainer components;
        private SplitContainer splitContainer;
        private BausteineControl bausteineControl;
        private VallaliaTextControl vallaliaTextControl;
        private VallaliaTextContextMenu vallaliaTextContextMenu;
        private MenuStripEx menuStrip;
        private System.Windows.Forms.ToolStripMenuItem dateiToolStripMenuItem;
        private TxtMainMenu txtMainMenu;
        private TXTextControl.RulerBar horiRulerBar;
        private System.Windows.Forms.ToolStripMenuItem speichernMenu;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem beendenMenu;
        private TXTextControl.ButtonBar buttonBar;
        private System.Windows.Forms.ToolStripMenuItem pageSettingsMenu;
        private System.Windows.Forms.ToolStripMenuItem printMenu;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private TXTextControl.RulerBar vertRulerBar;
        private System.Windows.Forms.ToolStripMenuItem korrespondenzBausteineMenu;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private readonly System.Windows.Forms.ToolStripItem toolItemKorrSelSep;
        private readonly System.Windows.Forms.ToolStripItem toolItemKorrSel;
        private readonly BausteinKuerzelCollection kuerzelCollection;
        /// <summary>
        /// Created on demand by ShowKorrespondenzBaustein; once the user closes it, it is disposed,
        /// so every use checks IsDisposed before reuse.
        /// </summary>
        private KorrespondenzBausteinEditorForm korrespondenzBausteinEditor;

        public KorrespondenzEditForm(string laufwerk, string directory, string fileName, BausteinKuerzelCollection kuerzelCollection)
        {
            InitializeComponent();

            this.Font = System.Drawing.SystemFonts.MessageBoxFont;
            this.Icon = Resources.VallaliaDocIco;

            txtMainMenu.Visible = false;
            // The text control's own menu is hidden, and its items are merged into this form's
            // menu bar so they appear beside "Datei".
            ToolStripManager.Merge(txtMainMenu.MenuStrip, this.menuStrip);

            this.vallaliaTextControl.RulerBar = horiRulerBar;
            this.vallaliaTextControl.VerticalRulerBar = vertRulerBar;
            this.vallaliaTextControl.ButtonBar = buttonBar;
            this.vallaliaTextControl.Text = string.Empty;

            this.laufwerk = laufwerk;
            this.directory = directory;
            this.fileName = fileName;
            this.kuerzelCollection = kuerzelCollection;

            // The context menu entries are added in code and shown only while there is a non-empty
            // selection; see vallaliaTextContextMenu_Opening.
            this.toolItemKorrSelSep = this.vallaliaTextContextMenu.Items.Add("-");
            this.toolItemKorrSel = this.vallaliaTextContextMenu.Items.Add("Korrespondenz Baustein laut Auswahl erstellen...", null, new System.EventHandler(toolItemKorrSel_Click));

            this.SetTitel();
        }

        /// <summary>
        /// Combined path of the template once any save succeeded during this window's life,
        /// otherwise an empty string; useful to callers after the window closes.
        /// </summary>
        public string SavedFile
        {
            get 
            {
                if (this.saved)
                    return Path.Combine(this.directory, this.fileName);
                return string.Empty;
            }
        }
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);

            try
            {
                // The panel is initialised before the template loads, with the drive and
                // abbreviations passed to the constructor.
                this.bausteineControl.Init(this.laufwerk, this.kuerzelCollection);

                if (string.IsNullOrEmpty(this.fileName))
                {
                    this.vallaliaTextControl.Text = string.Empty;
                }
                else
                {
                    this.vorlageReadOnly = new FileInfo(Path.Combine(this.directory, this.fileName)).IsReadOnly;
                    this.speichernMenu.Enabled = !this.vorlageReadOnly;

                    // The stream is opened before Load and left open; FileShare.Read lets other
                    // readers in but blocks other writers while the window is open.
                    this.OpenStream();

                    this.vallaliaTextControl.Load(this.fileStream, StreamType.RichTextFormat);

                    if (this.vorlageReadOnly)
                        this.vallaliaTextControl.EditMode = EditMode.ReadOnly;
                }
                // Clearing undo after loading means the freshly loaded text does not count as a
                // change, since CanUndo drives both the title marker and the save prompt.
                this.vallaliaTextControl.ClearUndo();
                this.SetTitel();
            }
            catch (Exception ex)
            {
                // Set before Close so OnClosing skips the save prompt for a window that never
                // loaded.
                this.exceptionClosing = true;
                Vallalia.Common.ExceptionHandler.Show(this, ex);
                this.Close();
            }
        }
        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);

            if (e.Cancel)
                return;

            // The child editor is closed first; if it is still not disposed afterwards, this
            // window stays open too.
            if (korrespondenzBausteinEditor != null && korrespondenzBausteinEditor.IsDisposed == false)
            {
                korrespondenzBausteinEditor.Close();
                if (korrespondenzBausteinEditor.IsDisposed == false)
                    e.Cancel = true;
            }
            // The prompt appears only for writable templates with undo history; an unnamed new
            // document with edits also qualifies and leads to the file name dialog.
            if (!e.Cancel &&
                this.exceptionClosing == false &&
                this.vallaliaTextControl.CanUndo &&
                this.vorlageReadOnly == false)
            {
                DialogResult result = MessageBox.Show(this, "Möchten Sie die Vorlage speichern?", "Vorlage speichern?", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                if (result == DialogResult.Cancel)
                {
                    e.Cancel = true;
                    return;
                }
                else if (result == DialogResult.Yes)
                {
                    this.Save();
                    // A cancelled or failed save leaves the undo history, so the window stays open.
                    if (this.vallaliaTextControl.CanUndo)
                        e.Cancel = true;
                }
            }

            // The stream is kept when closing is cancelled, so later saves can still write to it.
            if (!e.Cancel)
                this.CloseStream();
        }

        /// <summary>
        /// For example, an unnamed document with edits shows "Unbenannt (*) - " followed by the
        /// product name; a named read-only file shows its name, then " (Schreibgeschützt)".
        /// </summary>
        private void SetTitel()
        {
            if (string.IsNullOrEmpty(this.fileName))
                this.Text = "Unbenannt" + (this.vallaliaTextControl.CanUndo ? " (*)" : string.Empty) + " - " + Resources.ProductName;
            else
                this.Text = this.fileName + (this.vallaliaTextControl.CanUndo ? " (*)" : string.Empty) + (this.vorlageReadOnly ? " (Schreibgeschützt)" : string.Empty) + " - " + Resources.ProductName;
        }

        /// <summary>
        /// KeyPreview is enabled in InitializeComponent, so Ctrl+S reaches the form even while the
        /// text control has focus.
        /// </summary>
        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);
            if (e.Control && e.KeyCode == Keys.S)
                this.Save();
        }
        /// <summary>
        /// Does nothing for read-only templates; errors are shown to the user and never thrown to
        /// the caller.
        /// </summary>
        private void Save()
        {
            if (this.vorlageReadOnly)
                return;

            try
            {
                // On the first save of an unnamed document, the user is asked for a name;
                // Korrespondenz.ExtVorlagen is appended unless the name already ends with it,
                // ignoring case.
                if (string.IsNullOrEmpty(this.fileName))
                {
                    using (FileNameEditorDialog dlg = new FileNameEditorDialog(this.fileName))
                    {
                        if (dlg.ShowDialog(this) == DialogResult.OK)
                        {
                            this.fileName = dlg.FileName;
                            if (string.Equals(Path.GetExtension(this.fileName), Korrespondenz.ExtVorlagen, StringComparison.OrdinalIgnoreCase) == false)
                                this.fileName += Korrespondenz.ExtVorlagen;
                        }
                        else
                            return;
                    }
                    this.SetTitel();
                    // FileMode.OpenOrCreate creates the file under the new name if it does not
                    // exist yet.
                    this.OpenStream();
                }

                // Truncating first means a shorter document leaves no tail of old content in the
                // file.
                this.fileStream.SetLength(0);

                this.vallaliaTextControl.Save(this.fileStream, StreamType.RichTextFormat);

                // Clearing undo marks the document as saved; OnClosing reads CanUndo afterwards to
                // decide whether the save went through.
                this.vallaliaTextControl.ClearUndo();
                this.SetTitel();

                this.saved = true;
            }
            catch (Exception ex)
            {
                // If the stream for a newly named file could not be opened, the name is dropped,
                // so the next save asks again and the title returns to "Unbenannt".
                if (this.fileStream == null)
                {
                    this.fileName = null;
                    this.SetTitel();
                }
                Vallalia.Common.ExceptionHandler.Show(this, ex);
            }
        }
        /// <summary>
        /// Reuses the open editor window or creates a new one; a non-empty RTF string also starts a
        /// new Baustein prefilled with that text.
        /// </summary>
        private void ShowKorrespondenzBaustein(string rtfAsnew)
        {
            if (korrespondenzBausteinEditor == null || korrespondenzBausteinEditor.IsDisposed)
            {
                var editor = new KorrespondenzBausteinEditor(laufwerk, KorrespondenzBausteinEditor.SaveModes.EditAndSave);
                korrespondenzBausteinEditor = new KorrespondenzBausteinEditorForm(editor, kuerzelCollection, Korrespondenz.BausteinTypes.Korrespondenzbaustein, null);
                korrespondenzBausteinEditor.Show(this);
            }
            korrespondenzBausteinEditor.BringToFront();
            if (!string.IsNullOrEmpty(rtfAsnew))
                korrespondenzBausteinEditor.CreateNewBaustein(rtfAsnew);
        }

        private void speichernMenu_Click(object sender, System.EventArgs e)
        {
            this.Save();
        }
        private void korrespondenzBausteineMenu_Click(object sender, System.EventArgs e)
        {
            // An empty string only opens the editor or brings it to the front.
            this.ShowKorrespondenzBaustein(string.Empty);
        }
        private void beendenMenu_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }
        private void OpenStream()
        {
            // Access follows vorlageReadOnly: read-only templates get FileAccess.Read, all others
            // ReadWrite.
            this.fileStream = new FileStream(Path.Combine(this.directory, this.fileName), FileMode.OpenOrCreate, this.vorlageReadOnly ? FileAccess.Read : FileAccess.ReadWrite, FileShare.Read);
        }
        /// <summary>
        /// Can be called repeatedly: OnClosing and Dispose both call it, and the second call finds
        /// null and does nothing.
        /// </summary>
        private void CloseStream()
        {
            if (this.fileStream != null)
                this.fileStream.Dispose();
            this.fileStream = null;
        }
        private void pageSettingsMenu_Click(object sender, System.EventArgs e)
        {
            this.vallaliaTextControl.SectionFormatDialog();
        }
        private void printMenu_Click(object sender, System.EventArgs e)
        {
            // The print job is named after the file without its extension, or "Vorlage" while
            // unnamed.
            this.vallaliaTextControl.Print(string.IsNullOrEmpty(this.fileName) ? "Vorlage" : Path.GetFileNameWithoutExtension(this.fileName));
        }
        private void toolItemKorrSel_Click(object sender, System.EventArgs e)
        {
            // The selection is saved in the internal format and reloaded into a temporary control,
            // whose headers and footers are removed before it is converted to RTF for the new
            // Baustein.
            Selection selection = this.vallaliaTextControl.Selection;
            if (selection != null && selection.Length > 0)
            {
                byte[] rtf;
                string rtfStr = string.Empty;

                selection.Save(out rtf, BinaryStreamType.InternalUnicodeFormat);

                using (var textControl = new VallaliaTextControl())
                {
                    textControl.Load(rtf, BinaryStreamType.InternalUnicodeFormat);

                    textControl.HeadersAndFooters.Remove(HeaderFooterType.All);

                    textControl.Save(out rtfStr, StringStreamType.RichTextFormat);
                }
                this.ShowKorrespondenzBaustein(rtfStr);
            }
        }

        private void vallaliaTextControl_Changed(object sender, System.EventArgs e)
        {
            // Changed fires on edits, so the " (*)" marker in the title follows CanUndo.
            this.SetTitel();
        }

        private void vallaliaTextContextMenu_Opening(object sender, CancelEventArgs e)
        {
            Selection selection = this.vallaliaTextControl.Selection;
            if (selection != null && selection.Length > 0)
            {
                this.toolItemKorrSelSep.Visible = true;
                this.toolItemKorrSel.Visible = true;
            }
            else
            {
                this.toolItemKorrSelSep.Visible = false;
                this.toolItemKorrSel.Visible = false;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Releases the file when the window is disposed without going through a completed
                // close.
                this.CloseStream();
            }

            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout: the menu bar, the merged text menu and the button bar dock at the top, and the
        /// split container fills the rest, with the Baustein panel on a fixed-width left side and
        /// the editor with its rulers on the right.
        /// </summary>
        private void InitializeComponent()
        {
            splitContainer = new SplitContainer();
            bausteineControl = new BausteineControl();
            vallaliaTextControl = new VallaliaTextControl();
            vallaliaTextContextMenu = new VallaliaTextContextMenu();
            vertRulerBar = new RulerBar();
            horiRulerBar = new RulerBar();
            menuStrip = new MenuStripEx();
            dateiToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            speichernMenu = new System.Windows.Forms.ToolStripMenuItem();
            toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            korrespondenzBausteineMenu = new System.Windows.Forms.ToolStripMenuItem();
            toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            pageSettingsMenu = new System.Windows.Forms.ToolStripMenuItem();
            printMenu = new System.Windows.Forms.ToolStripMenuItem();
            toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            beendenMenu = new System.Windows.Forms.ToolStripMenuItem();
            txtMainMenu = new TxtMainMenu();
            buttonBar = new ButtonBar();
            ((System.ComponentModel.ISupportInitialize)splitContainer).BeginInit();
            splitContainer.Panel1.SuspendLayout();
            splitContainer.Panel2.SuspendLayout();
            splitContainer.SuspendLayout();
            menuStrip.SuspendLayout();
            SuspendLayout();
            splitContainer.Dock = DockStyle.Fill;
            splitContainer.FixedPanel = FixedPanel.Panel1;
            splitContainer.Location = new System.Drawing.Point(0, 52);
            splitContainer.Name = "splitContainer";
            splitContainer.Panel1.Controls.Add(this.bausteineControl);
            splitContainer.Panel2.Controls.Add(this.vallaliaTextControl);
            splitContainer.Panel2.Controls.Add(this.vertRulerBar);
            splitContainer.Panel2.Controls.Add(this.horiRulerBar);
            splitContainer.Size = new System.Drawing.Size(750, 380);
            splitContainer.SplitterDistance = 227;
            splitContainer.TabIndex = 0;
            bausteineControl.Dock = DockStyle.Fill;
            bausteineControl.VallaliaTextControl = vallaliaTextControl;
            bausteineControl.Location = new System.Drawing.Point(0, 0);
            bausteineControl.MinimumSize = new System.Drawing.Size(100, 200);
            bausteineControl.Name = "bausteineControl";
            bausteineControl.Size = new System.Drawing.Size(227, 380);
            bausteineControl.TabIndex = 0;
            vallaliaTextControl.AllowDrop = true;
            vallaliaTextControl.ContextMenuStrip = vallaliaTextContextMenu;
            vallaliaTextControl.Dock = DockStyle.Fill;
            vallaliaTextControl.Font = new System.Drawing.Font("Arial", 10F);
            vallaliaTextControl.FullPasteEnabled = true;
            vallaliaTextControl.HeaderFooterActivationStyle = HeaderFooterActivationStyle.GlobalMouseClickOrKeyPress;
            vallaliaTextControl.Location = new System.Drawing.Point(25, 25);
            vallaliaTextControl.Name = "vallaliaTextControl";
            vallaliaTextControl.PageMargins.Bottom = 79;
            vallaliaTextControl.PageMargins.Left = 79;
            vallaliaTextControl.PageMargins.Right = 79;
            vallaliaTextControl.PageMargins.Top = 79;
            vallaliaTextControl.PageSize = new System.Drawing.Size(827, 1169);
            vallaliaTextControl.RulerBarsVisible = false;
            vallaliaTextControl.Size = new System.Drawing.Size(494, 355);
            vallaliaTextControl.SpellCheckerEnabled = true;
            vallaliaTextControl.TabIndex = 0;
            vallaliaTextControl.Text = "vallaliaTextControl1";
            vallaliaTextControl.TextFieldsDeleteable = true;
            vallaliaTextControl.ViewMode = ViewMode.PageView;
            vallaliaTextControl.Changed += new EventHandler(vallaliaTextControl_Changed);
            vallaliaTextContextMenu.VallaliaTextControl = vallaliaTextControl;
            vallaliaTextContextMenu.Name = "vallaliaTextContextMenu";
            vallaliaTextContextMenu.Size = new System.Drawing.Size(290, 292);
            vallaliaTextContextMenu.Opening += new CancelEventHandler(vallaliaTextContextMenu_Opening);
            vertRulerBar.Alignment = RulerBarAlignment.Left;
            vertRulerBar.Dock = DockStyle.Left;
            vertRulerBar.Location = new System.Drawing.Point(0, 25);
            vertRulerBar.Name = "vertRulerBar";
            vertRulerBar.Size = new System.Drawing.Size(25, 355);
            vertRulerBar.TabIndex = 6;
            vertRulerBar.Text = "rulerBar1";
            horiRulerBar.Dock = DockStyle.Top;
            horiRulerBar.Location = new System.Drawing.Point(0, 0);
            horiRulerBar.Name = "horiRulerBar";
            horiRulerBar.Size = new System.Drawing.Size(519, 25);
            horiRulerBar.TabIndex = 4;
            horiRulerBar.Text = "rulerBar1";
            menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { dateiToolStripMenuItem });
            menuStrip.Location = new System.Drawing.Point(0, 0);
            menuStrip.Name = "menuStrip";
            menuStrip.Size = new System.Drawing.Size(750, 24);
            menuStrip.TabIndex = 1;
            menuStrip.Text = "menuStrip1";
            dateiToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { speichernMenu, toolStripSeparator1, korrespondenzBausteineMenu, toolStripSeparator3, pageSettingsMenu, printMenu, toolStripSeparator2, beendenMenu });
            dateiToolStripMenuItem.Name = "dateiToolStripMenuItem";
            dateiToolStripMenuItem.Size = new System.Drawing.Size(46, 20);
            dateiToolStripMenuItem.Text = "Datei";
            speichernMenu.Image = Resources.saveHS;
            speichernMenu.Name = "speichernMenu";
            speichernMenu.ShortcutKeys = Keys.S | Keys.Control;
            speichernMenu.Size = new System.Drawing.Size(207, 22);
            speichernMenu.Text = "Speichern";
            speichernMenu.Click += new System.EventHandler(speichernMenu_Click);
            toolStripSeparator1.Name = "toolStripSeparator1";
            toolStripSeparator1.Size = new System.Drawing.Size(204, 6);
            korrespondenzBausteineMenu.Name = "korrespondenzBausteineMenu";
            korrespondenzBausteineMenu.Size = new System.Drawing.Size(207, 22);
            korrespondenzBausteineMenu.Text = "Korrespondenz Bausteine";
            korrespondenzBausteineMenu.Click += new System.EventHandler(korrespondenzBausteineMenu_Click);
            toolStripSeparator3.Name = "toolStripSeparator3";
            toolStripSeparator3.Size = new System.Drawing.Size(204, 6);
            pageSettingsMenu.Name = "pageSettingsMenu";
            pageSettingsMenu.Size = new System.Drawing.Size(207, 22);
            pageSettingsMenu.Text = "Seite einrichten...";
            pageSettingsMenu.Click += new System.EventHandler(pageSettingsMenu_Click);
            printMenu.Name = "printMenu";
            printMenu.Size = new System.Drawing.Size(207, 22);
            printMenu.Text = "Drucken...";
            printMenu.Click += new System.EventHandler(printMenu_Click);
            toolStripSeparator2.Name = "toolStripSeparator2";
            toolStripSeparator2.Size = new System.Drawing.Size(204, 6);
            beendenMenu.Name = "beendenMenu";
            beendenMenu.Size = new System.Drawing.Size(207, 22);
            beendenMenu.Text = "Beenden";
            beendenMenu.Click += new System.EventHandler(beendenMenu_Click);
            txtMainMenu.AutoSize = true;
            txtMainMenu.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            txtMainMenu.VallaliaTextControl = vallaliaTextControl;
            txtMainMenu.Location = new System.Drawing.Point(214, 0);
            txtMainMenu.MinimumSize = new System.Drawing.Size(500, 0);
            txtMainMenu.Name = "txtMainMenu";
            txtMainMenu.Size = new System.Drawing.Size(500, 24);
            txtMainMenu.TabIndex = 2;
            buttonBar.Dock = DockStyle.Top;
            buttonBar.Location = new System.Drawing.Point(0, 24);
            buttonBar.Name = "buttonBar";
            buttonBar.Size = new System.Drawing.Size(750, 28);
            buttonBar.TabIndex = 5;
            buttonBar.Text = "buttonBar1";
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(750, 432);
            Controls.Add(this.splitContainer);
            Controls.Add(this.buttonBar);
            Controls.Add(this.txtMainMenu);
            Controls.Add(this.menuStrip);
            InitializeSize = true;
            KeyPreview = true;
            MainMenuStrip = this.menuStrip;
            Name = "KorrespondenzEditForm";
            Text = "vallalia.Textverarbeitung";
            splitContainer.Panel1.ResumeLayout(false);
            splitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)splitContainer).EndInit();
            splitContainer.ResumeLayout(false);
            menuStrip.ResumeLayout(false);
            menuStrip.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }


    }
}
