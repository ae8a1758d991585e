/*
 * Provides a Windows Forms editor window for one note, kept as RTF or HTML in a text control, with
 * save, page setup, print and a side button that opens a calculator dialog. The constructor checks
 * its arguments and picks the format and background colour. Each edit rebuilds the title through
 * SetTitle. Save writes the whole control content into documentStream, which the first save opens
 * and which stays open until closing or disposal. OnFormClosing asks about unsaved changes, then
 * releases the stream and reports the saved flag and current path through closeCallback.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using Vallalia.Common;
using Vallalia.Connector;
using Vallalia.IO;
using Vallalia.Kanzlei.Bausteine;
using Vallalia.Kanzlei.Text;
using Vallalia.Kanzlei.Text.Dialogs;

namespace Vallalia.Kanzlei.Text20
{
  public partial class StickyNoteForm : PositionedForm
  {
    private readonly string laufwerk;
    private readonly bool htmlFormat;
    private readonly Color stickyBackColor;

    private string documentPath;
    private bool documentReadonly;
    /// <summary>
    /// Null until the first successful Save. It is then held open with FileShare.Read, so other
    /// readers can open the file but no one else can write to it.
    /// </summary>
    private FileStream documentStream;
    /// <summary>
    /// Set by Save and passed to closeCallback when the form closes.
    /// </summary>
    private bool isDocumentSaved;
    /// <summary>
    /// When true, closing skips the unsaved-changes prompt entirely.
    /// </summary>
    private bool exceptionOpening;

    private readonly EditorClosedCallback closeCallback;
    private readonly object userState;

    /// <summary>
    /// Delegates with htmlFormat false, so the note is handled as RTF.
    /// </summary>
    public StickyNoteForm(string laufwerk, string documentPath, bool documentReadonly, EditorClosedCallback closeCallback, object userState) :
     this(laufwerk, documentPath, false, documentReadonly, closeCallback, userState)
    {
    }

    public StickyNoteForm(string laufwerk, string documentPath, bool htmlFormat, bool documentReadonly, EditorClosedCallback closeCallback, object userState)
    {
      // Both checks run before InitializeComponent, so bad arguments throw before any controls are
      // built.
      if (string.IsNullOrEmpty(documentPath))
        throw new ArgumentException("Keine Pfad übergeben.", nameof(documentPath));
      if (string.IsNullOrEmpty(laufwerk))
        throw new ArgumentException("Kein Zentrallaufwerk übergeben.", nameof(laufwerk));

      InitializeComponent();

      this.Font = SystemFonts.MessageBoxFont;
      this.Icon = Properties.Resources.Pinned_Note;

      this.vallaliaTextControl20.Text = string.Empty;

      // A read-only note cannot use the calculator button.
      this.rechenmaschineButton.Enabled = !documentReadonly;

      this.laufwerk = laufwerk;
      this.documentPath = documentPath;
      this.htmlFormat = htmlFormat;
      this.documentReadonly = documentReadonly;

      this.closeCallback = closeCallback;
      this.userState = userState;

      // HTML notes get a light green colour and RTF notes a light yellow one. Callers read it
      // through StickyBackColor.
      if (htmlFormat)
        this.stickyBackColor = Color.FromArgb(202, 255, 202);
      else
        this.stickyBackColor = Color.FromArgb(255, 255, 180);
    }

    [Category("Data")]
    [Description("Das Ereignis wird ausgelöst wenn das Dokument gespeichert wurde.")]
    public event EventHandler DocumentSaved;

    protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
    {
      // Ctrl+S is routed through the menu item's PerformClick so that the same handler as the menu
      // runs. Returning true stops further handling of the key.
      if (keyData == (Keys.S | Keys.Control))
      {
        this.speichernMenuItem.PerformClick();
        return true;
      }

      return base.ProcessCmdKey(ref msg, keyData);
    }

    protected override void OnFormClosing(FormClosingEventArgs e)
    {
      // The base call runs first, so if any other handler cancels the close, no prompt appears and
      // nothing is released.
      base.OnFormClosing(e);
      if (e.Cancel)
        return;

      // CanUndo acts as the unsaved-changes flag. Both a successful Save and the No answer clear
      // it.
      if (!this.exceptionOpening)
        if (!this.documentReadonly && this.vallaliaTextControl20.CanUndo)
        {
          this.RestoreState(true, true, false);
          DialogResult result = MessageBox.Show(
            this,
            "Es wurden Änderungen vorgenommen, die noch nicht gespeichert sind. Möchten Sie diese Änderungen jetzt speichern?",
            "Dokument speichern?",
            MessageBoxButtons.YesNoCancel,
            MessageBoxIcon.Question);
          switch (result)
          {
            case DialogResult.Yes:
              // A failed save keeps the form open so the edits are not lost.
              if (!this.Save())
                e.Cancel = true;
              break;
            case DialogResult.No:
              // Clearing the undo history means the edits no longer count as pending, and the form
              // closes without saving.
              this.vallaliaTextControl20.ClearUndo();
              break;
            // Cancel, or any other result, keeps the form open.
            default:
              e.Cancel = true;
              break;
          }
        }

      if (!e.Cancel)
      {
        this.CloseStream();

        // The path passed here is the one Save may have replaced with a temp file name.
        this.closeCallback?.Invoke(this.isDocumentSaved, null, this.documentPath, this.userState);
      }
    }

    public string DocumentPath { get { return this.documentPath; } }

    public bool IsDocumentSaved { get { return this.isDocumentSaved; } }

    public Color StickyBackColor { get { return this.stickyBackColor; } }

    protected virtual void OnDocumentSaved(EventArgs e)
    {
      this.DocumentSaved?.Invoke(this, e);
    }

    /// <summary>
    /// Can be called more than once: both closing and Dispose call it, and the second call finds
    /// null.
    /// </summary>
    private void CloseStream()
    {
      if (this.documentStream != null)
        this.documentStream.Dispose();

      this.documentStream = null;
    }

    private bool Save()
    {
      // A read-only note returns false without any message.
      if (this.documentReadonly)
        return false;

      string backupFile = null;

      try
      {
        if (this.documentStream == null)
        {
          // On the first save, the original name is filtered and stripped of its extension. A temp
          // file based on it replaces documentPath, and FileMode.Open requires that this file
          // already exists.
          string fileName = Vallalia.IO.Path.FilterFileName(this.documentPath);
          fileName = System.IO.Path.GetFileNameWithoutExtension(fileName);

          this.documentPath = Vallalia.IO.Path.CreateTempFileName(System.IO.Path.GetTempPath(), fileName, null);
          this.documentStream = new FileStream(this.documentPath, FileMode.Open, FileAccess.ReadWrite, FileShare.Read);
        }
        else // Änderungen in eine Backupdatei schreiben.
        {
          // On later saves, the current file is copied to a backup before the stream is truncated,
          // so the old content can be restored if writing fails.
          backupFile = Vallalia.IO.Path.CreateTempFileName(System.IO.Path.GetTempPath(), "VallaliaTextverarbeitungBackup", null);
          File.Copy(this.documentPath, backupFile, true);
        }

        // Truncating first keeps a shorter new document from leaving trailing bytes of the
        // previous save.
        this.documentStream.SetLength(0);

        if (this.htmlFormat)
          ((ITxServerTextControl)this.vallaliaTextControl20.InternalControl).SaveToStreamHtml(this.documentStream, string.Empty, false);
        else
          this.vallaliaTextControl20.SaveToStreamRtf(this.documentStream);

        // With the undo history cleared, SetTitle drops the " (*)" marker and closing no longer
        // prompts.
        this.vallaliaTextControl20.ClearUndo();
        this.isDocumentSaved = true;
        this.OnDocumentSaved(EventArgs.Empty);
        SetTitle();
        return true;
      }
      catch (Exception ex)
      {
        ExceptionHandler.Show(this, ex, "Unbekannter Fehler beim Speichern der Datei.", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);

        // A backup exists only when the stream was already open before this call. Its bytes are
        // written back and then reloaded into the control.
        if (backupFile != null) // Änderungen aus der Backup-Datei holen.
        {
          this.documentStream.SetLength(0);

          using (EnhancedBinaryWriter writer = new EnhancedBinaryWriter(this.documentStream))
            writer.Write(File.ReadAllBytes(backupFile));

          this.documentStream.Position = 0;
          this.vallaliaTextControl20.LoadFromStreamRtf(this.documentStream);
        }
        return false;
      }
      finally
      {
        // The backup is deleted whether the save succeeded or failed.
        if (backupFile != null)
          Vallalia.IO.Path.TryDeleteFile(backupFile);
      }
    }

    private void SetTitle()
    {
      // For example, a writable RTF note at "Akte.rtf" with pending edits gets the title "Akte (*)
      // - Klebezettel".
      this.Text =
       System.IO.Path.GetFileNameWithoutExtension(this.documentPath) +
       (this.vallaliaTextControl20.CanUndo ? " (*)" : string.Empty) +
       (this.documentReadonly ? " (Schreibgeschützt)" : string.Empty) +
       (this.htmlFormat ? " - HTML Notiz" : " - Klebezettel");
    }

    private void vallaliaTextControl20_Changed(object sender, EventArgs e)
    {
      SetTitle();
    }

    private void speichernMenuItem_Click(object sender, EventArgs e)
    {
      Save();
    }

    private void seiteEinrichtenMenuItem_Click(object sender, EventArgs e)
    {
      this.vallaliaTextControl20.SectionFormatDialog(0);
    }

    private void rechenmaschineButton_Click(object sender, EventArgs e)
    {
      // The side button opens the calculator beside the note.
      using (RechenmaschineDialog dlg = new RechenmaschineDialog(this.laufwerk))
      {
        dlg.ShowDialog(this);
      }
    }

    private void druckenMenuItem_Click(object sender, EventArgs e)
    {
      // The print job is named after the file name without its extension.
      this.vallaliaTextControl20.PrintEx(System.IO.Path.GetFileNameWithoutExtension(this.documentPath));
    }

    private void beendenMenuItem_Click(object sender, EventArgs e)
    {
      this.Close();
    }

    #region Code für das Form-Designer (Werkzeug)
    /// <summary>
    /// Verwendete Ressourcen bereinigen.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      // Also releases the stream if the form is disposed without going through OnFormClosing.
      if (disposing)
        this.CloseStream();

      if (disposing && (components != null))
        components.Dispose();
      base.Dispose(disposing);
    }

    /// <summary>
    /// Erforderliche Methode für die Designerunterstützung.
    /// Der Inhalt der Methode darf nicht mit dem Code-Editor 
    /// geändert werden.
    /// </summary>
    private void InitializeComponent()
    {
      this.menuStrip = new Vallalia.Common.Controls.MenuStripEx();
      this.dateiMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.speichernMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
      this.seiteEinrichtenMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.druckenMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
      this.beendenMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.vallaliaTextControl20 = new Vallalia.Kanzlei.Text20.VallaliaTextControl20();
      this.buttonBar20 = new Vallalia.Kanzlei.Text20.ButtonBar20();
      this.rulerBar20 = new Vallalia.Kanzlei.Text20.RulerBar20();
      this.statusBar20 = new Vallalia.Kanzlei.Text20.StatusBar20();
      this.verticalRulerBar20 = new Vallalia.Kanzlei.Text20.RulerBar20();
      this.mainMenu20 = new Vallalia.Kanzlei.Text20.MainMenu20();
      this.rechenmaschineButton = new StickyNoteForm.VerticalButton();
      this.menuStrip.SuspendLayout();
      this.SuspendLayout();
      // 
      // menuStrip
      // 
      this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.dateiMenuItem});
      this.menuStrip.Location = new System.Drawing.Point(0, 0);
      this.menuStrip.Name = "menuStrip";
      this.menuStrip.Size = new System.Drawing.Size(534, 24);
      this.menuStrip.TabIndex = 0;
      this.menuStrip.Text = "menuStripEx1";
      // 
      // dateiMenuItem
      // 
      this.dateiMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.speichernMenuItem,
            this.toolStripSeparator1,
            this.seiteEinrichtenMenuItem,
            this.druckenMenuItem,
            this.toolStripSeparator2,
            this.beendenMenuItem});
      this.dateiMenuItem.Name = "dateiMenuItem";
      this.dateiMenuItem.Size = new System.Drawing.Size(46, 20);
      this.dateiMenuItem.Text = "Datei";
      // 
      // speichernMenuItem
      // 
      this.speichernMenuItem.Image = global::Vallalia.Kanzlei.Properties.Resources.saveHS;
      this.speichernMenuItem.Name = "speichernMenuItem";
      this.speichernMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S)));
      this.speichernMenuItem.Size = new System.Drawing.Size(166, 22);
      this.speichernMenuItem.Text = "Speichern";
      this.speichernMenuItem.Click += new System.EventHandler(this.speichernMenuItem_Click);
      // 
      // toolStripSeparator1
      // 
      this.toolStripSeparator1.Name = "toolStripSeparator1";
      this.toolStripSeparator1.Size = new System.Drawing.Size(163, 6);
      // 
      // seiteEinrichtenMenuItem
      // 
      this.seiteEinrichtenMenuItem.Name = "seiteEinrichtenMenuItem";
      this.seiteEinrichtenMenuItem.Size = new System.Drawing.Size(166, 22);
      this.seiteEinrichtenMenuItem.Text = "Seite einrichten...";
      this.seiteEinrichtenMenuItem.Click += new System.EventHandler(this.seiteEinrichtenMenuItem_Click);
      // 
      // druckenMenuItem
      // 
      this.druckenMenuItem.Name = "druckenMenuItem";
      this.druckenMenuItem.Size = new System.Drawing.Size(166, 22);
      this.druckenMenuItem.Text = "Drucken...";
      this.druckenMenuItem.Click += new System.EventHandler(this.druckenMenuItem_Click);
      // 
      // toolStripSeparator2
      // 
      this.toolStripSeparator2.Name = "toolStripSeparator2";
      this.toolStripSeparator2.Size = new System.Drawing.Size(163, 6);
      // 
      // beendenMenuItem
      // 
      this.beendenMenuItem.Name = "beendenMenuItem";
      this.beendenMenuItem.Size = new System.Drawing.Size(166, 22);
      this.beendenMenuItem.Text = "Beenden";
      this.beendenMenuItem.Click += new System.EventHandler(this.beendenMenuItem_Click);
      // 
      // vallaliaTextControl20
      // 
      this.vallaliaTextControl20.ButtonBar = this.buttonBar20;
      this.vallaliaTextControl20.Dock = System.Windows.Forms.DockStyle.Fill;
      this.vallaliaTextControl20.Location = new System.Drawing.Point(23, 99);
      this.vallaliaTextControl20.Name = "vallaliaTextControl20";
      this.vallaliaTextControl20.RulerBar = this.rulerBar20;
      this.vallaliaTextControl20.Size = new System.Drawing.Size(491, 291);
      this.vallaliaTextControl20.SpellCheckerEnabled = true;
      this.vallaliaTextControl20.StatusBar = this.statusBar20;
      this.vallaliaTextControl20.TabIndex = 5;
      this.vallaliaTextControl20.Text = null;
      this.vallaliaTextControl20.TextFieldsDeleteable = false;
      this.vallaliaTextControl20.VerticalRulerBar = this.verticalRulerBar20;
      this.vallaliaTextControl20.Changed += new System.EventHandler(this.vallaliaTextControl20_Changed);
      // 
      // buttonBar20
      // 
      this.buttonBar20.Dock = System.Windows.Forms.DockStyle.Top;
      this.buttonBar20.Location = new System.Drawing.Point(0, 48);
      this.buttonBar20.Name = "buttonBar20";
      this.buttonBar20.Size = new System.Drawing.Size(534, 28);
      this.buttonBar20.TabIndex = 2;
      // 
      // rulerBar20
      // 
      this.rulerBar20.Dock = System.Windows.Forms.DockStyle.Top;
      this.rulerBar20.Location = new System.Drawing.Point(0, 76);
      this.rulerBar20.Name = "rulerBar20";
      this.rulerBar20.Size = new System.Drawing.Size(534, 23);
      this.rulerBar20.TabIndex = 3;
      // 
      // statusBar20
      // 
      this.statusBar20.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.statusBar20.Location = new System.Drawing.Point(0, 390);
      this.statusBar20.Name = "statusBar20";
      this.statusBar20.Size = new System.Drawing.Size(534, 22);
      this.statusBar20.TabIndex = 6;
      // 
      // verticalRulerBar20
      // 
      this.verticalRulerBar20.Dock = System.Windows.Forms.DockStyle.Left;
      this.verticalRulerBar20.Location = new System.Drawing.Point(0, 99);
      this.verticalRulerBar20.Name = "verticalRulerBar20";
      this.verticalRulerBar20.Size = new System.Drawing.Size(23, 291);
      this.verticalRulerBar20.TabIndex = 4;
      // 
      // mainMenu20
      // 
      this.mainMenu20.Dock = System.Windows.Forms.DockStyle.Top;
      this.mainMenu20.Location = new System.Drawing.Point(0, 24);
      this.mainMenu20.Name = "mainMenu20";
      this.mainMenu20.Size = new System.Drawing.Size(534, 24);
      this.mainMenu20.TabIndex = 1;
      this.mainMenu20.Text = "mainMenu20";
      this.mainMenu20.TextControl = this.vallaliaTextControl20;
      // 
      // rechenmaschineButton
      // 
      this.rechenmaschineButton.Dock = System.Windows.Forms.DockStyle.Right;
      this.rechenmaschineButton.Location = new System.Drawing.Point(514, 99);
      this.rechenmaschineButton.Name = "rechenmaschineButton";
      this.rechenmaschineButton.Size = new System.Drawing.Size(20, 291);
      this.rechenmaschineButton.TabIndex = 7;
      this.rechenmaschineButton.UseVisualStyleBackColor = true;
      this.rechenmaschineButton.VerticalText = "Rechenmaschine";
      this.rechenmaschineButton.Click += new System.EventHandler(this.rechenmaschineButton_Click);
      // 
      // StickyNoteForm
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(534, 412);
      this.Controls.Add(this.vallaliaTextControl20);
      this.Controls.Add(this.rechenmaschineButton);
      this.Controls.Add(this.verticalRulerBar20);
      this.Controls.Add(this.statusBar20);
      this.Controls.Add(this.rulerBar20);
      this.Controls.Add(this.buttonBar20);
      this.Controls.Add(this.mainMenu20);
      this.Controls.Add(this.menuStrip);
      this.KeyPreview = true;
      this.MainMenuStrip = this.menuStrip;
      this.MinimumSize = new System.Drawing.Size(550, 450);
      this.Name = "StickyNoteForm";
      this.Text = "Klebezettel";
      this.menuStrip.ResumeLayout(false);
      this.menuStrip.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    private System.ComponentModel.IContainer components;
    private VallaliaTextControl20 vallaliaTextControl20;
    private RulerBar20 rulerBar20;
    private ButtonBar20 buttonBar20;
    private Vallalia.Common.Controls.MenuStripEx menuStrip;
    private MainMenu20 mainMenu20;
    private System.Windows.Forms.ToolStripMenuItem dateiMenuItem;
    private System.Windows.Forms.ToolStripMenuItem speichernMenuItem;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
    private System.Windows.Forms.ToolStripMenuItem seiteEinrichtenMenuItem;
    private System.Windows.Forms.ToolStripMenuItem druckenMenuItem;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
    private System.Windows.Forms.ToolStripMenuItem beendenMenuItem;
    private StatusBar20 statusBar20;
    private RulerBar20 verticalRulerBar20;
    private StickyNoteForm.VerticalButton rechenmaschineButton;

    /// <summary>
    /// A button that draws VerticalText turned on its side, used for the narrow calculator strip
    /// docked on the right.
    /// </summary>
    private class VerticalButton : Button
    {
      private string verticalText;

      [DefaultValue("")]
      public string VerticalText
      {
        get { return verticalText; }
        set
        {
          // Invalidate runs only on a real change, so setting the same text again causes no
          // repaint.
          if (verticalText != value)
          {
            verticalText = value;
            this.Invalidate();
          }
        }
      }

      protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
      {
        base.OnPaint(e);

        // The normal button is painted first and the text is drawn on top of it. Nothing extra is
        // drawn when the text is null or empty.
        if (!string.IsNullOrEmpty(this.verticalText))
          using (SolidBrush brush = new SolidBrush(this.ForeColor))
            using (StringFormat format = new StringFormat())
            {
              // With vertical direction, Center alignment centres the text along the button's
              // height.
              format.FormatFlags = StringFormatFlags.DirectionVertical;
              format.Alignment = StringAlignment.Center;

              // The text is drawn vertically and inset by 2 pixels on each side of the
              // button.
              e.Graphics.DrawString(this.verticalText, this.Font, brush, new Rectangle(
               this.ClientRectangle.Left + 2, this.ClientRectangle.Top + 2,
               this.ClientRectangle.Width - 4, this.ClientRectangle.Height - 4), format);
            }
      }
    }
    #endregion
  }
}
