/*
 * A dialog that shows a bank connection's details read-only and lets the user attach one
 * declaration document to the DiFinTeilnahme passed in. The document can come from a scan, a file
 * dialog or a drag and drop, and is previewed. The dialog edits the object in place. On confirm,
 * it either saves through a manager pool or just returns OK, depending on the constructor flag. On
 * any other close, the snapshot taken in the constructor is written back. A nested tab control,
 * whose page area fills the whole control, sits alongside.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Vallalia.Common;
using Vallalia.Common.Controls;
using Vallalia.IO;
using Vallalia.Kanzlei;
using Vallalia.Kanzlei.Scan;
using Vallalia.Rechnungswesen;
using Vallalia.Security;
using DrariRia.Client;
using DrariRia.Update;
using Vallalia.Win32;
using Vallalia.Properties;

namespace DrariRia.Design
{
  public class DiFinTeilnahmeErklaerungForm : Form
  {
    #region constructor / destructor
    /// <summary>
    /// When saveDirect is false, the Übernehmen button only copies the checkbox onto the object and
    /// returns OK, so persisting is left to the caller.
    /// </summary>
    public DiFinTeilnahmeErklaerungForm(string laufwerk, DiFinTeilnahme teilnahme, bool saveDirect)
    {
      InitializeComponent();
      this.Font = SystemFonts.MessageBoxFont;
      BackColor = VallaliaColorTable.StammBackColor;
      // With this set, Escape runs SaveAbbrBn_Click, which restores the snapshot and sets
      // DialogResult.Cancel.
      CancelButton = saveAbbrBn;

      this.laufwerk = laufwerk;
      this.teilnahme = teilnahme;
      this.saveDirect = saveDirect;

      saveSpeichernBn.Text = saveDirect ? "Speichern" : "Übernehmen";

      // Snapshot of the fields this dialog can change. ResetOldValues writes exactly these five
      // back, so a new edited field must be added here and there.
      oldNimmtTeil = teilnahme.NimmtTeil;
      oldTemporaryDbSaveFile = teilnahme.TemporaryDbSaveFile;
      oldTemporaryDocumentName = teilnahme.TemporaryDocumentName;
      oldTemporaryDbRemoveFile = teilnahme.TemporaryDbRemoveFile;
      oldChanged = teilnahme.Changed;
    }
    #endregion

    /// <summary>
    /// Drive or location key handed to every ManagerPool, to authentication and to the scanner.
    /// </summary>
    private readonly string laufwerk;
    /// <summary>
    /// Not readonly because Dispose nulls it. The caller's instance is mutated directly, not a
    /// copy.
    /// </summary>
    private DiFinTeilnahme teilnahme;
    private readonly bool saveDirect;
    private readonly bool oldNimmtTeil;
    private readonly string oldTemporaryDbSaveFile;
    private readonly string oldTemporaryDocumentName;
    private readonly bool oldTemporaryDbRemoveFile;
    private readonly bool oldChanged;
    private IContainer components;
    
    /// <summary>
    /// The remove button's Enabled state follows whether a document or a missing-file path is
    /// currently set.
    /// </summary>
    private bool DokumentEntfernenEnabled
    {
      get { return dokRemoveBn.Enabled; }
      set { dokRemoveBn.Enabled = value; }
    }

    /// <summary>
    /// Loading runs after the first Refresh so the window is painted before any database work
    /// starts.
    /// </summary>
    protected override void OnShown(EventArgs e)
    {
      base.OnShown(e);
      Refresh();

      try
      {
        DokumentEntfernenEnabled = false;
        using (var pool = new Vallalia.ManagerPool(laufwerk))
        {
          // Lazy loading happens only for persisted records (Id > 0). First the bank connection is
          // loaded, then its bank, because the second check reads the first's result.
          if (this.teilnahme.Id > 0)
          {
            if (this.teilnahme.BankverbindungId > 0 &&
                this.teilnahme.Bankverbindung == null)
              pool.GetManager<DiFinTeilnahmeManager>().LoadBankverbindung(this.teilnahme, true);

            if (this.teilnahme.Bankverbindung != null &&
                this.teilnahme.Bankverbindung.BankId > 0 && 
                this.teilnahme.Bankverbindung.Bank == null)
              pool.GetManager<BankverbindungManager>().LoadBank(this.teilnahme.Bankverbindung, true);
          }

          // With no bank connection, the null-conditional leaves all three boxes empty.
          bankBlzTxt.Text = teilnahme.Bankverbindung?.BankBLZ;
          bankKontonummerTxt.Text = teilnahme.Bankverbindung?.BankKontonummer;
          bankKundennummerTxt.Text = teilnahme.Bankverbindung?.Kundennummer;

          bankKundennummerPanel.Visible = !string.IsNullOrEmpty(bankKundennummerTxt.Text);

          nimmtTeilChk.Checked = this.teilnahme.NimmtTeil;

          // A pending temp file wins. A removal flag or no stored document shows the empty hint.
          // Passing false keeps the checkbox at the stored NimmtTeil value.
          if (!String.IsNullOrEmpty(this.teilnahme.TemporaryDbSaveFile))
          {
            SetSaveFile(this.teilnahme.TemporaryDbSaveFile, null, false);
          }
          else if (this.teilnahme.DokumentTeilnahmeId == 0 || this.teilnahme.TemporaryDbRemoveFile)
          {
            SetSaveFile(String.Empty, null, false);
          }
          else
          {
            // The stored document is only exported for preview. TemporaryDbSaveFile stays empty,
            // so confirming does not treat it as a newly chosen file.
            var dokumentTmpFile = pool.GetManager<DokumentManager>().SaveToTempFile(this.teilnahme.DokumentTeilnahmeId);
            TempFileManager.AddTempFile(dokumentTmpFile, false);
            savePreview.ShowPreview(dokumentTmpFile);
            DokumentEntfernenEnabled = true;
          }
        }
      }
      catch (Exception ex)
      {
        // After a load error the dialog closes without OK, so OnFormClosed restores the snapshot.
        ExceptionHandler.Show(this, ex);

        Close();
      }
    }

    /// <summary>
    /// Restoring here also covers closing via the title bar. On the Cancel button path the snapshot
    /// is written twice, with identical values.
    /// </summary>
    protected override void OnFormClosed(FormClosedEventArgs e)
    {
      base.OnFormClosed(e);

      if(DialogResult != DialogResult.OK)
        ResetOldValues();

      savePreview.Clear(" ");
    }

    /// <summary>
    /// Without an authenticated account, or if the scan reports failure, nothing changes. The scan
    /// is a multipage colour PDF at 300 DPI for the account's active firm.
    /// </summary>
    private void SaveScanBn_Click(object sender, EventArgs e)
    {
      var account = AuthContext.GetAuthenticatedUser(laufwerk, true);

      if (account == null)
        return;

      string file, name;

      var result = VallaliaStapelScan.ScanMultipage(laufwerk, account.ActiveFirmaId, this, out file, out name,
                   ColorFormat.Farbig, CommonResolution.Farbig_Scan_300_DPI, FileFormat.PDF);
      if (!result)
        return;

      TempFileManager.AddTempFile(file, false);

      // The scanner's name is passed on, so it is used instead of the temp file's own name.
      SetSaveFile(file, name, true);
    }

    /// <summary>
    /// A file picked here is not registered with TempFileManager, unlike scanned or dropped files.
    /// </summary>
    private void SaveLocalDocBn_Click(object sender, EventArgs e)
    {
      using (var dialog = new OpenFileDialog())
      {
        dialog.Multiselect = false;
        dialog.Title = "Teilnahme- und Verbindlichkeitserklärung des Mandanten für die Bankverbindung.";
        dialog.Filter = "*.pdf;*.tif;*.tiff|*.tif;*.tiff;*.pdf|PDF (*.pdf)|*.pdf|TIFF (*.tif;*.tiff)|*.tif;*.tiff";

        if (dialog.ShowDialog(this) == DialogResult.OK)
        {
          SetSaveFile(dialog.FileName, null, true);
        }
      }
    }

    /// <summary>
    /// Legt die zu speichernde Datei fest.
    /// </summary>
    /// <param name="file"></param>
    /// <param name="name"></param>
    /// <param name="changeTeilnahmeHaken"></param>
    private void SetSaveFile(String file, String name, bool changeTeilnahmeHaken)
    {
      // The path is stored before any check, so a missing file still stays the pending file. Save
      // then refuses it with a message.
      teilnahme.TemporaryDbSaveFile = file;

      if (String.IsNullOrEmpty(teilnahme.TemporaryDbSaveFile))
      {
        // In the empty case TemporaryDocumentName is left as it was.
        savePreview.Clear("Bitte das Dokument für die Teilnahme- und Verbindlichkeitserklärung des Mandanten mit der Bank hinterlegen.");
        DokumentEntfernenEnabled = false;

        if (changeTeilnahmeHaken)
          nimmtTeilChk.Checked = false;
      }
      else
      {
        if (!File.Exists(teilnahme.TemporaryDbSaveFile))
        {
          savePreview.Clear("Dokument nicht vorhanden.");
          // The button stays enabled so the user can clear a path whose file is gone.
          DokumentEntfernenEnabled = true;
        }
        else
        {
          // For example, file "C:\a\erkl.pdf" with name null gives "erkl.pdf".
          teilnahme.TemporaryDocumentName = name ?? System.IO.Path.GetFileName(file);
          savePreview.ShowPreview(teilnahme.TemporaryDbSaveFile);
          DokumentEntfernenEnabled = true;

          if (changeTeilnahmeHaken)
            nimmtTeilChk.Checked = true;
        }
      }
    }

    /// <summary>
    /// Zum Ablegen der Erklärung.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void Save_DragOver(object sender, DragEventArgs e)
    {
      // Accepts Explorer file drops and virtual files from a file descriptor. Copy is offered only
      // if the source allows it.
      if (teilnahme == null)
      {
        e.Effect = DragDropEffects.None;
        return;
      }

      if (e.Data.GetDataPresent(ClipboardHelper.CFSTR_FILEDESCRIPTOR) || e.Data.GetDataPresent(DataFormats.FileDrop))
      {
        e.Effect = e.AllowedEffect & DragDropEffects.Copy;
      }
      else
      {
        e.Effect = DragDropEffects.None;
      }
    }

    /// <summary>
    /// Zum Ablegen der Erklärung.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void Save_DragDrop(object sender, DragEventArgs e)
    {
      // Effect stays None unless a file is actually taken.
      e.Effect = DragDropEffects.None;

      if (teilnahme == null)
        return;

      if (e.Data.GetDataPresent(DataFormats.FileDrop))
      {
        string[] files = e.Data.GetData(DataFormats.FileDrop) as String[];

        if (files != null && files.Length > 0)
        {
          // With several dropped files, only the first becomes the document.
          SetSaveFile(files[0], null, true);
          e.Effect = DragDropEffects.Copy;
        }
        return;
      }

      var iDataObject = e.Data as System.Runtime.InteropServices.ComTypes.IDataObject;

      if (iDataObject == null)
        return;

      try
      {
        // Virtual files are written to disk first. Every saved file is registered as temporary,
        // but only the first key, in the list's sort order, is used.
        SortedList<string, string> fileList = ClipboardHelper.SaveFilesWithUI(null, iDataObject, FindForm());

        if (fileList != null && fileList.Count > 0)
        {
          var first = true;
          foreach (var fileName in fileList.Keys)
          {
            TempFileManager.AddTempFile(fileName, false);

            if (first)
              SetSaveFile(fileName, null, true);

            first = false;
          }

          e.Effect = DragDropEffects.Copy;
        }
      }
      catch (Exception ex)
      {
        ExceptionHandler.Show(this, ex);
      }
    }

    private void SaveAbbrBn_Click(object sender, EventArgs e)
    {
      ResetOldValues();

      DialogResult = DialogResult.Cancel;
      Close();
    }

    private void ResetOldValues()
    {
      teilnahme.NimmtTeil = oldNimmtTeil;
      teilnahme.TemporaryDbSaveFile = oldTemporaryDbSaveFile;
      teilnahme.TemporaryDocumentName = oldTemporaryDocumentName;
      teilnahme.TemporaryDbRemoveFile = oldTemporaryDbRemoveFile;
      teilnahme.Changed = oldChanged;
    }

    /// <summary>
    /// An empty path passes this check, so confirming without a document is allowed.
    /// </summary>
    private void SaveSpeichernBn_Click(object sender, EventArgs e)
    {
      if (!String.IsNullOrEmpty(teilnahme.TemporaryDbSaveFile) && 
          !File.Exists(teilnahme.TemporaryDbSaveFile))
      {
        MessageBox.Show(this, "Teilnahme- und Verbindlichkeitserklärung wurde nicht gefunden.",
                        "Dokument nicht gefunden", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        return;
      }

      try
      {
        // NimmtTeil is copied from the checkbox only here. Every other path keeps or restores it.
        teilnahme.NimmtTeil = nimmtTeilChk.Checked;

        if (saveDirect)
        {
          using (var pool = new Vallalia.ManagerPool(laufwerk))
          {
            // New records (Id 0) are always saved. Existing ones are saved only when Changed is
            // set.
            if (teilnahme.Id == 0 || teilnahme.Changed)
            {
              pool.GetManager<DiFinTeilnahmeManager>().SaveTeilnahme(teilnahme);
            }
          }
        }

        DialogResult = DialogResult.OK;
        Close();
      }
      catch (Exception ex)
      {
        ExceptionHandler.Show(this, ex);
      }
    }

    private void DokRemoveBn_Click(object sender, EventArgs e)
    {
      // The flag is set before clearing, and it also unchecks the box. On a reopen, OnShown sees
      // the flag and skips loading the stored document.
      teilnahme.TemporaryDbRemoveFile = true;
      SetSaveFile(String.Empty, null, true);
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
        teilnahme = null;

      if (disposing && components != null)
        components.Dispose();

      base.Dispose(disposing);
    }

    /// <summary>
    /// Every control except visualStylePanel1 allows drops and uses the same two handlers, so a
    /// document can be dropped almost anywhere. Controls dock in reverse order of adding: bankPanel
    /// on top, the button panel at the bottom, visualStylePanel1 below bankPanel, and the preview
    /// fills the rest.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this.savePreview = new Vallalia.Common.Controls.PreviewBox(this.components);
      this.saveDocPanel = new System.Windows.Forms.Panel();
      this.dokRemoveBn = new System.Windows.Forms.Button();
      this.saveScanBn = new System.Windows.Forms.Button();
      this.saveLocalDocBn = new System.Windows.Forms.Button();
      this.saveButtonPanel = new System.Windows.Forms.Panel();
      this.nimmtTeilChk = new System.Windows.Forms.CheckBox();
      this.saveSpeichernBn = new System.Windows.Forms.Button();
      this.saveAbbrBn = new System.Windows.Forms.Button();
      this.saveInfoLb = new System.Windows.Forms.Label();
      this.bankPanel = new Vallalia.Common.Controls.VisualStylePanel();
      this.bankKundennummerPanel = new System.Windows.Forms.Panel();
      this.bankKundennummerTxt = new System.Windows.Forms.TextBox();
      this.bankKundennummerLb = new System.Windows.Forms.Label();
      this.panel1 = new System.Windows.Forms.Panel();
      this.bankBlzTxt = new System.Windows.Forms.TextBox();
      this.bankKontonummerLb = new System.Windows.Forms.Label();
      this.bankKontonummerTxt = new System.Windows.Forms.TextBox();
      this.bankBlzLb = new System.Windows.Forms.Label();
      this.visualStylePanel1 = new Vallalia.Common.Controls.VisualStylePanel();
      this.saveInfoPanel = new System.Windows.Forms.Panel();
      this.saveDocPanel.SuspendLayout();
      this.saveButtonPanel.SuspendLayout();
      this.bankPanel.SuspendLayout();
      this.bankKundennummerPanel.SuspendLayout();
      this.panel1.SuspendLayout();
      this.visualStylePanel1.SuspendLayout();
      this.saveInfoPanel.SuspendLayout();
      this.SuspendLayout();
      // 
      // savePreview
      // 
      this.savePreview.AllowDrop = true;
      this.savePreview.Dock = System.Windows.Forms.DockStyle.Fill;
      this.savePreview.Font = new System.Drawing.Font("Segoe UI", 9F);
      this.savePreview.Location = new System.Drawing.Point(0, 163);
      this.savePreview.Name = "savePreview";
      this.savePreview.Size = new System.Drawing.Size(664, 207);
      this.savePreview.TabIndex = 3;
      this.savePreview.Text = "previewBox1";
      this.savePreview.DragDrop += new System.Windows.Forms.DragEventHandler(this.Save_DragDrop);
      this.savePreview.DragOver += new System.Windows.Forms.DragEventHandler(this.Save_DragOver);
      // 
      // saveDocPanel
      // 
      this.saveDocPanel.AllowDrop = true;
      this.saveDocPanel.Controls.Add(this.dokRemoveBn);
      this.saveDocPanel.Controls.Add(this.saveScanBn);
      this.saveDocPanel.Controls.Add(this.saveLocalDocBn);
      this.saveDocPanel.Dock = System.Windows.Forms.DockStyle.Top;
      this.saveDocPanel.Location = new System.Drawing.Point(1, 36);
      this.saveDocPanel.Name = "saveDocPanel";
      this.saveDocPanel.Size = new System.Drawing.Size(662, 36);
      this.saveDocPanel.TabIndex = 2;
      this.saveDocPanel.DragDrop += new System.Windows.Forms.DragEventHandler(this.Save_DragDrop);
      this.saveDocPanel.DragOver += new System.Windows.Forms.DragEventHandler(this.Save_DragOver);
      // 
      // dokRemoveBn
      // 
      this.dokRemoveBn.AllowDrop = true;
      this.dokRemoveBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.dokRemoveBn.Image = global::Vallalia.Properties.Resources.Delete;
      this.dokRemoveBn.Location = new System.Drawing.Point(511, 6);
      this.dokRemoveBn.Name = "dokRemoveBn";
      this.dokRemoveBn.Size = new System.Drawing.Size(140, 23);
      this.dokRemoveBn.TabIndex = 2;
      this.dokRemoveBn.Text = "Dokument entfernen";
      this.dokRemoveBn.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
      this.dokRemoveBn.UseVisualStyleBackColor = true;
      this.dokRemoveBn.Click += new System.EventHandler(this.DokRemoveBn_Click);
      this.dokRemoveBn.DragDrop += new System.Windows.Forms.DragEventHandler(this.Save_DragDrop);
      this.dokRemoveBn.DragOver += new System.Windows.Forms.DragEventHandler(this.Save_DragOver);
      // 
      // saveScanBn
      // 
      this.saveScanBn.AllowDrop = true;
      this.saveScanBn.Image = global::Vallalia.Properties.Resources.Scanner_16;
      this.saveScanBn.Location = new System.Drawing.Point(157, 6);
      this.saveScanBn.Name = "saveScanBn";
      this.saveScanBn.Size = new System.Drawing.Size(140, 23);
      this.saveScanBn.TabIndex = 1;
      this.saveScanBn.Text = "Dokument scannen";
      this.saveScanBn.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
      this.saveScanBn.UseVisualStyleBackColor = true;
      this.saveScanBn.Click += new System.EventHandler(this.SaveScanBn_Click);
      this.saveScanBn.DragDrop += new System.Windows.Forms.DragEventHandler(this.Save_DragDrop);
      this.saveScanBn.DragOver += new System.Windows.Forms.DragEventHandler(this.Save_DragOver);
      // 
      // saveLocalDocBn
      // 
      this.saveLocalDocBn.AllowDrop = true;
      this.saveLocalDocBn.Image = global::Vallalia.Properties.Resources.Open;
      this.saveLocalDocBn.Location = new System.Drawing.Point(11, 6);
      this.saveLocalDocBn.Name = "saveLocalDocBn";
      this.saveLocalDocBn.Size = new System.Drawing.Size(140, 23);
      this.saveLocalDocBn.TabIndex = 0;
      this.saveLocalDocBn.Text = "Dokument hinzufügen";
      this.saveLocalDocBn.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
      this.saveLocalDocBn.UseVisualStyleBackColor = true;
      this.saveLocalDocBn.Click += new System.EventHandler(this.SaveLocalDocBn_Click);
      this.saveLocalDocBn.DragDrop += new System.Windows.Forms.DragEventHandler(this.Save_DragDrop);
      this.saveLocalDocBn.DragOver += new System.Windows.Forms.DragEventHandler(this.Save_DragOver);
      // 
      // saveButtonPanel
      // 
      this.saveButtonPanel.AllowDrop = true;
      this.saveButtonPanel.Controls.Add(this.nimmtTeilChk);
      this.saveButtonPanel.Controls.Add(this.saveSpeichernBn);
      this.saveButtonPanel.Controls.Add(this.saveAbbrBn);
      this.saveButtonPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.saveButtonPanel.Location = new System.Drawing.Point(0, 370);
      this.saveButtonPanel.Name = "saveButtonPanel";
      this.saveButtonPanel.Size = new System.Drawing.Size(664, 42);
      this.saveButtonPanel.TabIndex = 1;
      this.saveButtonPanel.DragDrop += new System.Windows.Forms.DragEventHandler(this.Save_DragDrop);
      this.saveButtonPanel.DragOver += new System.Windows.Forms.DragEventHandler(this.Save_DragOver);
      // 
      // nimmtTeilChk
      // 
      this.nimmtTeilChk.AllowDrop = true;
      this.nimmtTeilChk.AutoSize = true;
      this.nimmtTeilChk.Location = new System.Drawing.Point(15, 10);
      this.nimmtTeilChk.Name = "nimmtTeilChk";
      this.nimmtTeilChk.Size = new System.Drawing.Size(357, 17);
      this.nimmtTeilChk.TabIndex = 2;
      this.nimmtTeilChk.Text = "Teilnahme- und Verbindlichkeitserklärung mit dem Kreditinstitut besteht";
      this.nimmtTeilChk.UseVisualStyleBackColor = true;
      this.nimmtTeilChk.DragDrop += new System.Windows.Forms.DragEventHandler(this.Save_DragDrop);
      this.nimmtTeilChk.DragOver += new System.Windows.Forms.DragEventHandler(this.Save_DragOver);
      // 
      // saveSpeichernBn
      // 
      this.saveSpeichernBn.AllowDrop = true;
      this.saveSpeichernBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.saveSpeichernBn.Location = new System.Drawing.Point(496, 6);
      this.saveSpeichernBn.Name = "saveSpeichernBn";
      this.saveSpeichernBn.Size = new System.Drawing.Size(75, 23);
      this.saveSpeichernBn.TabIndex = 1;
      this.saveSpeichernBn.Text = "Speichern";
      this.saveSpeichernBn.UseVisualStyleBackColor = true;
      this.saveSpeichernBn.Click += new System.EventHandler(this.SaveSpeichernBn_Click);
      this.saveSpeichernBn.DragDrop += new System.Windows.Forms.DragEventHandler(this.Save_DragDrop);
      this.saveSpeichernBn.DragOver += new System.Windows.Forms.DragEventHandler(this.Save_DragOver);
      // 
      // saveAbbrBn
      // 
      this.saveAbbrBn.AllowDrop = true;
      this.saveAbbrBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.saveAbbrBn.Location = new System.Drawing.Point(577, 6);
      this.saveAbbrBn.Name = "saveAbbrBn";
      this.saveAbbrBn.Size = new System.Drawing.Size(75, 23);
      this.saveAbbrBn.TabIndex = 0;
      this.saveAbbrBn.Text = "Abbrechen";
      this.saveAbbrBn.UseVisualStyleBackColor = true;
      this.saveAbbrBn.Click += new System.EventHandler(this.SaveAbbrBn_Click);
      this.saveAbbrBn.DragDrop += new System.Windows.Forms.DragEventHandler(this.Save_DragDrop);
      this.saveAbbrBn.DragOver += new System.Windows.Forms.DragEventHandler(this.Save_DragOver);
      // 
      // saveInfoLb
      // 
      this.saveInfoLb.AllowDrop = true;
      this.saveInfoLb.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.saveInfoLb.Location = new System.Drawing.Point(11, 0);
      this.saveInfoLb.Name = "saveInfoLb";
      this.saveInfoLb.Size = new System.Drawing.Size(640, 36);
      this.saveInfoLb.TabIndex = 0;
      this.saveInfoLb.Text = "Hinterlegen Sie hier bitte die Teilnahme- und Verbindlichkeitserklärung, die der " +
    "Mandant mit seinem Kreditinstitut getroffen hat.";
      this.saveInfoLb.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      this.saveInfoLb.DragDrop += new System.Windows.Forms.DragEventHandler(this.Save_DragDrop);
      this.saveInfoLb.DragOver += new System.Windows.Forms.DragEventHandler(this.Save_DragOver);
      // 
      // bankPanel
      // 
      this.bankPanel.AllowDrop = true;
      this.bankPanel.AutoSize = true;
      this.bankPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.bankPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.bankPanel.Controls.Add(this.bankKundennummerPanel);
      this.bankPanel.Controls.Add(this.panel1);
      this.bankPanel.Dock = System.Windows.Forms.DockStyle.Top;
      this.bankPanel.Location = new System.Drawing.Point(0, 0);
      this.bankPanel.Name = "bankPanel";
      this.bankPanel.Size = new System.Drawing.Size(664, 90);
      this.bankPanel.TabIndex = 1;
      this.bankPanel.DragDrop += new System.Windows.Forms.DragEventHandler(this.Save_DragDrop);
      this.bankPanel.DragOver += new System.Windows.Forms.DragEventHandler(this.Save_DragOver);
      // 
      // bankKundennummerPanel
      // 
      this.bankKundennummerPanel.AllowDrop = true;
      this.bankKundennummerPanel.Controls.Add(this.bankKundennummerTxt);
      this.bankKundennummerPanel.Controls.Add(this.bankKundennummerLb);
      this.bankKundennummerPanel.Dock = System.Windows.Forms.DockStyle.Top;
      this.bankKundennummerPanel.Location = new System.Drawing.Point(1, 61);
      this.bankKundennummerPanel.Name = "bankKundennummerPanel";
      this.bankKundennummerPanel.Size = new System.Drawing.Size(662, 28);
      this.bankKundennummerPanel.TabIndex = 16;
      this.bankKundennummerPanel.DragDrop += new System.Windows.Forms.DragEventHandler(this.Save_DragDrop);
      this.bankKundennummerPanel.DragOver += new System.Windows.Forms.DragEventHandler(this.Save_DragOver);
      // 
      // bankKundennummerTxt
      // 
      this.bankKundennummerTxt.AllowDrop = true;
      this.bankKundennummerTxt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.bankKundennummerTxt.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.bankKundennummerTxt.Location = new System.Drawing.Point(124, 3);
      this.bankKundennummerTxt.Name = "bankKundennummerTxt";
      this.bankKundennummerTxt.ReadOnly = true;
      this.bankKundennummerTxt.Size = new System.Drawing.Size(140, 20);
      this.bankKundennummerTxt.TabIndex = 14;
      this.bankKundennummerTxt.TabStop = false;
      this.bankKundennummerTxt.DragDrop += new System.Windows.Forms.DragEventHandler(this.Save_DragDrop);
      this.bankKundennummerTxt.DragOver += new System.Windows.Forms.DragEventHandler(this.Save_DragOver);
      // 
      // bankKundennummerLb
      // 
      this.bankKundennummerLb.AllowDrop = true;
      this.bankKundennummerLb.AutoSize = true;
      this.bankKundennummerLb.Location = new System.Drawing.Point(11, 5);
      this.bankKundennummerLb.Name = "bankKundennummerLb";
      this.bankKundennummerLb.Size = new System.Drawing.Size(107, 13);
      this.bankKundennummerLb.TabIndex = 13;
      this.bankKundennummerLb.Text = "abw. Kundennummer";
      this.bankKundennummerLb.DragDrop += new System.Windows.Forms.DragEventHandler(this.Save_DragDrop);
      this.bankKundennummerLb.DragOver += new System.Windows.Forms.DragEventHandler(this.Save_DragOver);
      // 
      // panel1
      // 
      this.panel1.AllowDrop = true;
      this.panel1.Controls.Add(this.bankBlzTxt);
      this.panel1.Controls.Add(this.bankKontonummerLb);
      this.panel1.Controls.Add(this.bankKontonummerTxt);
      this.panel1.Controls.Add(this.bankBlzLb);
      this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
      this.panel1.Location = new System.Drawing.Point(1, 1);
      this.panel1.Name = "panel1";
      this.panel1.Size = new System.Drawing.Size(662, 60);
      this.panel1.TabIndex = 15;
      this.panel1.DragDrop += new System.Windows.Forms.DragEventHandler(this.Save_DragDrop);
      this.panel1.DragOver += new System.Windows.Forms.DragEventHandler(this.Save_DragOver);
      // 
      // bankBlzTxt
      // 
      this.bankBlzTxt.AllowDrop = true;
      this.bankBlzTxt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.bankBlzTxt.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.bankBlzTxt.Location = new System.Drawing.Point(124, 11);
      this.bankBlzTxt.Name = "bankBlzTxt";
      this.bankBlzTxt.ReadOnly = true;
      this.bankBlzTxt.Size = new System.Drawing.Size(140, 20);
      this.bankBlzTxt.TabIndex = 10;
      this.bankBlzTxt.TabStop = false;
      this.bankBlzTxt.DragDrop += new System.Windows.Forms.DragEventHandler(this.Save_DragDrop);
      this.bankBlzTxt.DragOver += new System.Windows.Forms.DragEventHandler(this.Save_DragOver);
      // 
      // bankKontonummerLb
      // 
      this.bankKontonummerLb.AllowDrop = true;
      this.bankKontonummerLb.AutoSize = true;
      this.bankKontonummerLb.Location = new System.Drawing.Point(11, 39);
      this.bankKontonummerLb.Name = "bankKontonummerLb";
      this.bankKontonummerLb.Size = new System.Drawing.Size(72, 13);
      this.bankKontonummerLb.TabIndex = 11;
      this.bankKontonummerLb.Text = "Kontonummer";
      this.bankKontonummerLb.DragDrop += new System.Windows.Forms.DragEventHandler(this.Save_DragDrop);
      this.bankKontonummerLb.DragOver += new System.Windows.Forms.DragEventHandler(this.Save_DragOver);
      // 
      // bankKontonummerTxt
      // 
      this.bankKontonummerTxt.AllowDrop = true;
      this.bankKontonummerTxt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.bankKontonummerTxt.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.bankKontonummerTxt.Location = new System.Drawing.Point(124, 37);
      this.bankKontonummerTxt.Name = "bankKontonummerTxt";
      this.bankKontonummerTxt.ReadOnly = true;
      this.bankKontonummerTxt.Size = new System.Drawing.Size(140, 20);
      this.bankKontonummerTxt.TabIndex = 12;
      this.bankKontonummerTxt.TabStop = false;
      this.bankKontonummerTxt.DragDrop += new System.Windows.Forms.DragEventHandler(this.Save_DragDrop);
      this.bankKontonummerTxt.DragOver += new System.Windows.Forms.DragEventHandler(this.Save_DragOver);
      // 
      // bankBlzLb
      // 
      this.bankBlzLb.AllowDrop = true;
      this.bankBlzLb.AutoSize = true;
      this.bankBlzLb.Location = new System.Drawing.Point(11, 13);
      this.bankBlzLb.Name = "bankBlzLb";
      this.bankBlzLb.Size = new System.Drawing.Size(64, 13);
      this.bankBlzLb.TabIndex = 9;
      this.bankBlzLb.Text = "Bankleitzahl";
      this.bankBlzLb.DragDrop += new System.Windows.Forms.DragEventHandler(this.Save_DragDrop);
      this.bankBlzLb.DragOver += new System.Windows.Forms.DragEventHandler(this.Save_DragOver);
      // 
      // visualStylePanel1
      // 
      this.visualStylePanel1.AutoSize = true;
      this.visualStylePanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.visualStylePanel1.BorderSides = ((System.Windows.Forms.ToolStripStatusLabelBorderSides)(((System.Windows.Forms.ToolStripStatusLabelBorderSides.Bottom | System.Windows.Forms.ToolStripStatusLabelBorderSides.Left) 
            | System.Windows.Forms.ToolStripStatusLabelBorderSides.Right)));
      this.visualStylePanel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.visualStylePanel1.Controls.Add(this.saveDocPanel);
      this.visualStylePanel1.Controls.Add(this.saveInfoPanel);
      this.visualStylePanel1.Dock = System.Windows.Forms.DockStyle.Top;
      this.visualStylePanel1.Location = new System.Drawing.Point(0, 90);
      this.visualStylePanel1.Name = "visualStylePanel1";
      this.visualStylePanel1.Size = new System.Drawing.Size(664, 73);
      this.visualStylePanel1.TabIndex = 4;
      // 
      // saveInfoPanel
      // 
      this.saveInfoPanel.AllowDrop = true;
      this.saveInfoPanel.AutoSize = true;
      this.saveInfoPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.saveInfoPanel.Controls.Add(this.saveInfoLb);
      this.saveInfoPanel.Dock = System.Windows.Forms.DockStyle.Top;
      this.saveInfoPanel.Location = new System.Drawing.Point(1, 0);
      this.saveInfoPanel.Name = "saveInfoPanel";
      this.saveInfoPanel.Size = new System.Drawing.Size(662, 36);
      this.saveInfoPanel.TabIndex = 3;
      this.saveInfoPanel.DragDrop += new System.Windows.Forms.DragEventHandler(this.Save_DragDrop);
      this.saveInfoPanel.DragOver += new System.Windows.Forms.DragEventHandler(this.Save_DragOver);
      // 
      // DiFinTeilnahmeErklaerungForm
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(664, 412);
      this.Controls.Add(this.savePreview);
      this.Controls.Add(this.visualStylePanel1);
      this.Controls.Add(this.saveButtonPanel);
      this.Controls.Add(this.bankPanel);
      this.MinimumSize = new System.Drawing.Size(680, 450);
      this.Name = "DiFinTeilnahmeErklaerungForm";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "Teilnahme- und Verbindlichkeitserklärung des Mandanten mit dem Kreditinstitut";
      this.saveDocPanel.ResumeLayout(false);
      this.saveButtonPanel.ResumeLayout(false);
      this.saveButtonPanel.PerformLayout();
      this.bankPanel.ResumeLayout(false);
      this.bankKundennummerPanel.ResumeLayout(false);
      this.bankKundennummerPanel.PerformLayout();
      this.panel1.ResumeLayout(false);
      this.panel1.PerformLayout();
      this.visualStylePanel1.ResumeLayout(false);
      this.visualStylePanel1.PerformLayout();
      this.saveInfoPanel.ResumeLayout(false);
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    private Button saveScanBn;
    private Button saveLocalDocBn;
    private Button saveSpeichernBn;
    private Button saveAbbrBn;
    private Panel saveDocPanel;
    private Panel saveButtonPanel;
    private PreviewBox savePreview;
    private Label saveInfoLb;
    private Label bankBlzLb;
    private TextBox bankBlzTxt;
    private TextBox bankKontonummerTxt;
    private Label bankKontonummerLb;
    private VisualStylePanel bankPanel;
    private CheckBox nimmtTeilChk;
    private VisualStylePanel visualStylePanel1;
    private Button dokRemoveBn;
    private Panel saveInfoPanel;
    private TextBox bankKundennummerTxt;
    private Label bankKundennummerLb;
    private Panel panel1;
    private Panel bankKundennummerPanel;

    /// <summary>
    /// A tab control whose pages fill the whole control outside the designer, and which intercepts
    /// its scroll arrows.
    /// </summary>
    private sealed class TabControlWithoutTabs : TabControl
    {
      public TabControlWithoutTabs()
      {
        this.Multiline = false;
      }

      /// <summary>
      /// Returning the full bounds removes the space normally kept for the tab strip. The designer
      /// still gets the base rectangle so pages remain editable.
      /// </summary>
      public override Rectangle DisplayRectangle
      {
        get
        {
          if (DesignMode)
            return base.DisplayRectangle;

          else
            return new Rectangle(0, 0, Width, Height);
        }
      }

      protected override bool ProcessDialogKey(Keys keyData)
      {
        // Control plus the Back and LButton bits together make up Ctrl+Tab, so Ctrl+Tab and
        // Ctrl+Shift+Tab are consumed and never switch pages.
        if ((keyData & (Keys.Back | Keys.Control | Keys.LButton)) == (Keys.Back | Keys.Control | Keys.LButton))
          return true;

        else
          return base.ProcessDialogKey(keyData);
      }

      protected override void Dispose(bool disposing)
      {
        // Detaches the subclassed up-down window so no handle stays assigned after disposal.
        if (disposing)
          DisposeNativeUpdDown();
        base.Dispose(disposing);
      }


      [DllImport("User32", EntryPoint = "RealGetWindowClass")]
      private static extern int RealGetWindowClass(IntPtr hwnd, [Out] System.Text.StringBuilder pszType, uint cchType);
      private NativeUpDown UpDown;

      private void DisposeNativeUpdDown()
      {
        if (UpDown != null)
        {
          UpDown.ReleaseHandle();
          UpDown = null;
        }
      }

      private const int WM_Create = 1;
      private const int WM_PARENTNOTIFY = 528;

      /// <summary>
      /// WM_PARENTNOTIFY with WM_CREATE in the low word of wParam carries the new child's handle in
      /// lParam. That is how the built-in up-down arrows are caught.
      /// </summary>
      protected override void WndProc(ref Message m)
      {
        if (!DesignMode && m.Msg == WM_PARENTNOTIFY)
        {
          if ((m.WParam.ToInt32() & 65535) == WM_Create)
          {
            System.Text.StringBuilder sb = new System.Text.StringBuilder(16);
            RealGetWindowClass(m.LParam, sb, 16);
            // A second up-down replaces the first, which is released beforehand.
            if (sb.ToString() == "msctls_updown32")
            {
              this.DisposeNativeUpdDown();
              UpDown = new NativeUpDown();
              UpDown.AssignHandle(m.LParam);
            }
          }
        }
        base.WndProc(ref m);
      }

      /// <summary>
      /// Subclasses the tab scroll arrows and releases itself when the native window is destroyed.
      /// </summary>
      private sealed class NativeUpDown : NativeWindow
      {
        const int WM_DESTROY = 2;
        const int WM_NCDESTROY = 130;
        const int WM_WINDOWPOSCHANGING = 70;

        public NativeUpDown()
        {
        }

        internal Rectangle Bounds { get { return _bounds; } }

        protected override void WndProc(ref Message m)
        {
          if (m.Msg == WM_DESTROY || m.Msg == WM_NCDESTROY)
          {
            ReleaseHandle();
          }

          else if (m.Msg == WM_WINDOWPOSCHANGING)
          {
            // Each position change is rewritten to move the arrows right by their own width, e.g.
            // x 500 with cx 40 becomes x 540. The result is marshalled back into lParam before
            // default handling runs.
            var windowPos = (WINDOWPOS)m.GetLParam(typeof(WINDOWPOS));
            windowPos.x += windowPos.cx;
            Marshal.StructureToPtr(windowPos, m.LParam, true);
            // Records the adjusted position and size last applied to the arrows.
            _bounds = new Rectangle(windowPos.x, windowPos.y,
                                    windowPos.cx, windowPos.cy);
          }
          base.WndProc(ref m);
        }

        private Rectangle _bounds;

        /// <summary>
        /// Sequential layout mirrors the native WINDOWPOS record that lParam points to, so field
        /// order must not change.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct WINDOWPOS
        {
          public IntPtr hwnd;
          public IntPtr hwndInsertAfter;
          public int x;
          public int y;
          public int cx;
          public int cy;
          public int flags;
        }
      }
    }
  }
}
