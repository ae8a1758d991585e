/*
 * Opens an edit dialog for a single Sachkonto (account index entry) inside an
 * EditKontenindexControl. The account is either passed in directly, loaded by id, or created new
 * for exactly one of a Mandant or an archive; this is resolved in OnShown inside a ManagerPool
 * that also supplies the control's connection. Edits to Bezeichnung properties update the window
 * title through an event subscription held from OnShown until the form really closes. Save
 * validates and stores the account, and stores its Mandant as well when needed. Closing with
 * unsaved data changes asks whether to save, except after "Abbrechen" (Abort) or a successful save
 * (OK).
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Vallalia;
using Vallalia.Common;
using Vallalia.Rechnungswesen;
using DrariRia.Controls;
using DrariRia.Controls.Edit;

namespace DrariRia.Design
{
  internal class KontenindexForm : PositionedForm
  {
    private readonly string laufwerk;
    private Sachkonto currentKonto;
    /// <summary>
    /// When greater than zero this id takes precedence in OnShown: the account is loaded from it
    /// instead of using or creating currentKonto.
    /// </summary>
    private readonly long sachkontoId;
    private readonly string propertyNameSelect;
    private readonly ArchivKennzeichnen archivKz;
    private readonly long mandantId;
    /// <summary>
    /// Set only by a successful Save, whether that came from the Speichern button or the closing
    /// prompt.
    /// </summary>
    private bool saved;
    private IContainer components;
    private EditKontenindexControl editKontenindexControl;
    private Button abbrBn;
    private Panel panel1;
    private Button speichernBn;

    /// <summary>
    /// Every other constructor chains here, so an empty drive path is always rejected before any
    /// field is set.
    /// </summary>
    private KontenindexForm(string laufwerk)
    {
      if (string.IsNullOrEmpty(laufwerk))
      {
        throw new ArgumentException("Kein Zentrallaufwerk angegeben.", nameof(laufwerk));
      }

      this.InitializeComponent();
      this.Font = System.Drawing.SystemFonts.MessageBoxFont;
      this.CancelButton = this.abbrBn;
      this.laufwerk = laufwerk;
    }

    internal KontenindexForm(string laufwerk, Sachkonto sachkonto, string propertyNameSelect, bool editableNummer)
      : this(laufwerk)
    {
      if (sachkonto is null)
      {
        throw new ArgumentNullException(nameof(sachkonto));
      }

      this.editKontenindexControl.EditableNummer = editableNummer;
      this.currentKonto = sachkonto;
      this.propertyNameSelect = propertyNameSelect;
    }

    internal KontenindexForm(string laufwerk, long sachkontoId, string propertyNameSelect, bool editableNummer)
      : this(laufwerk)
    {
      if (sachkontoId <= 0)
      {
        throw new ArgumentException("Keine oder ungültige Sachkonten Id übergeben.", nameof(sachkontoId));
      }

      this.editKontenindexControl.EditableNummer = editableNummer;
      this.sachkontoId = sachkontoId;
      this.propertyNameSelect = propertyNameSelect;
    }

    internal KontenindexForm(string laufwerk, ArchivKennzeichnen archivKz, long mandantId, string propertyNameSelect)
      : this(laufwerk)
    {
      // Exactly one target is allowed: an archive flag with mandantId 0, or a positive mandantId
      // with ArchivKennzeichnen.None; CreateSachkonto repeats the same check.
      if (archivKz == ArchivKennzeichnen.None && mandantId <= 0)
      {
        throw new ArgumentException("Weder Mandant noch Archiv angegeben.");
      }
      if (archivKz != ArchivKennzeichnen.None && mandantId > 0)
      {
        throw new ArgumentException("Es wurde Mandant und Archiv angegeben.");
      }

      this.archivKz = archivKz;
      this.mandantId = mandantId;
      this.propertyNameSelect = propertyNameSelect;
    }

    internal Sachkonto Sachkonto
    {
      get { return this.editKontenindexControl.Sachkonto; }
    }

    public bool Saved
    {
      get { return this.saved; }
    }

    /// <summary>
    /// Builds an unsaved account for one owner, for example mandantId 7 with None gives MandantId
    /// 7, and Kanzlei with 0 gives ArchivKz Kanzlei, while passing both throws. It then calls
    /// AddDaten with DateTime.MinValue before returning the account.
    /// </summary>
    internal static Sachkonto CreateSachkonto(ArchivKennzeichnen archivKz, long mandantId)
    {
      if (archivKz == ArchivKennzeichnen.None && mandantId <= 0)
      {
        throw new ArgumentException("Weder Mandant noch Archiv angegeben.");
      }
      if (archivKz != ArchivKennzeichnen.None && mandantId > 0)
      {
        throw new ArgumentException("Es wurde Mandant und Archiv angegeben.");
      }

      var sachkonto = new Sachkonto();
      if (mandantId > 0)
      {
        sachkonto.MandantId = mandantId;
      }
      else if (archivKz != ArchivKennzeichnen.None)
      {
        sachkonto.ArchivKz = archivKz;
      }
      sachkonto.AddDaten(DateTime.MinValue);

      return sachkonto;
    }

    protected override void OnShown(EventArgs e)
    {
      base.OnShown(e);

      this.Refresh();
      try
      {
        using (var poolManager = new ManagerPool(this.laufwerk))
        {
          SachkontenManager sachkontenManager = poolManager.GetManager<SachkontenManager>();
          // The control is initialised before SetSachkonto and both use the pool's connection,
          // which is only valid inside this using block.
          this.editKontenindexControl.Init(this.laufwerk, null, poolManager.Connection);

          if (this.sachkontoId > 0)
          {
            this.currentKonto = sachkontenManager.LoadSachkonto(this.sachkontoId);
          }
          else if (this.currentKonto is null)
          {
            this.currentKonto = CreateSachkonto(this.archivKz, this.mandantId);
          }
          // The Mandant object is loaded only when the account references a Mandant that is not
          // attached yet; if the lookup finds no entry, the account stays without one.
          if (this.currentKonto.MandantId > 0 && this.currentKonto.Mandant is null)
          {
            MandantManager mandantManager = poolManager.GetManager<MandantManager>();
            if (mandantManager.LoadList(new long[] { this.currentKonto.MandantId }).TryGetValue(this.currentKonto.MandantId, out Mandant mandant))
            {
              // Saves and restores Changed so that attaching the Mandant is not counted as a user
              // change.
              bool changed = this.currentKonto.Changed;
              this.currentKonto.Mandant = mandant;
              this.currentKonto.Changed = changed;
            }
          }

          this.SetWindowTitle();
          this.editKontenindexControl.SetSachkonto(this.currentKonto, poolManager.Connection);
          if (!string.IsNullOrEmpty(this.propertyNameSelect))
          {
            this.Refresh();
            this.editKontenindexControl.SelectBindingField(this.currentKonto, propertyNameSelect);
          }
        }
        // Subscribes only after setup succeeded; OnFormClosing removes the handler again.
        this.currentKonto.CurrentDatenPropertyChanged += this.currentKonto_CurrentDatenPropertyChanged;
      }
      catch (Exception ex)
      {
        ExceptionHandler.Show(this, ex);
        this.Close();
      }
    }

    protected override void OnFormClosing(FormClosingEventArgs e)
    {
      base.OnFormClosing(e);

      // The prompt appears only when no earlier handler cancelled the close, the close did not
      // come from Abbrechen (Abort) or a save (OK), and the control's account has changed data;
      // closing with the window button therefore asks. Cancel keeps the form open, Yes keeps it
      // open if saving fails, and No closes without saving.
      if (!e.Cancel && this.DialogResult != DialogResult.Abort && this.DialogResult != DialogResult.OK && this.Sachkonto != null && this.Sachkonto.ChangedDatas)
      {
        DialogResult result = System.Windows.Forms.MessageBox.Show(this, "Sie haben Änderungen am Konto vorgenommen.\r\nMöchten Sie diese speichern?", "Änderungen speichern?", System.Windows.Forms.MessageBoxButtons.YesNoCancel, System.Windows.Forms.MessageBoxIcon.Question);
        if (result == System.Windows.Forms.DialogResult.Cancel)
        {
          e.Cancel = true;
        }
        else if (result == System.Windows.Forms.DialogResult.Yes)
        {
          e.Cancel = !this.Save();
        }
      }

      // Unhooks only when the close actually goes ahead, so a cancelled close keeps live title
      // updates.
      if (!e.Cancel && this.currentKonto != null)
      {
        this.currentKonto.CurrentDatenPropertyChanged -= this.currentKonto_CurrentDatenPropertyChanged;
      }
    }

    private void currentKonto_CurrentDatenPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      // The case-insensitive prefix match lets any property whose name starts with Bezeichnung
      // refresh the title.
      if (e.PropertyName.StartsWith("Bezeichnung", StringComparison.OrdinalIgnoreCase))
      {
        this.SetWindowTitle();
      }
    }

    private void SetWindowTitle()
    {
      if (this.currentKonto is null)
      {
        this.Text = "Sachkonto bearbeiten";
      }
      else
      {
        // Id 0 marks an account not yet stored; for example Nummer 1200, BezeichnungFibu "Bank"
        // and Mandant 5 give "Kontenindex bearbeiten: 1200 - Bank (Mandant 5)". An archive suffix
        // is chosen before a Mandant suffix.
        this.Text = this.currentKonto.Id == 0 ?
          $"Neuen Kontenindex anlegen" :
          $"Kontenindex bearbeiten: {this.currentKonto.Nummer} - {((Kontodaten)this.currentKonto.CurrentDaten).BezeichnungFibu}";
        if (this.currentKonto.ArchivKz == ArchivKennzeichnen.Vallalia)
        {
          this.Text += " (vallalia-Archiv)";
        }
        else if (this.currentKonto.ArchivKz == ArchivKennzeichnen.Kanzlei)
        {
          this.Text += " (Kanzlei-Archiv)";
        }
        else if (this.currentKonto.Mandant != null)
        {
          this.Text += $" (Mandant {this.currentKonto.Mandant.Nummer})";
        }
      }
    }

    private bool Save()
    {
      try
      {
        using (var poolManager = new ManagerPool(this.laufwerk))
        {
          // Validation failure shows a message and returns false before anything is written.
          if (!this.editKontenindexControl.ValidData(poolManager))
          {
            System.Windows.Forms.MessageBox.Show(this, "Bitte überprüfen Sie die Angaben.", "Fehlerhafte Angaben", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
            return false;
          }
          var sachkontenManager = poolManager.GetManager<SachkontenManager>();
          sachkontenManager.SaveSachkonto(this.Sachkonto);

          // The Mandant is saved as well only if its KAM settings changed or KAMAutoDebitoren is
          // set.
          if (this.Sachkonto.Mandant != null)
          {
            if ((this.Sachkonto.Mandant.KAMMandantSettings != null && this.Sachkonto.Mandant.KAMMandantSettings.Changed) ||
                this.Sachkonto.Mandant.KAMAutoDebitoren != null)
            {
              MandantManager mandantMgr = poolManager.GetManager<MandantManager>();
              mandantMgr.SaveMandant(this.Sachkonto.Mandant);
            }
          }
        }
        // Reached only after every save succeeded; any exception is reported and returns false, so
        // the calling button or closing prompt keeps the form open.
        this.saved = true;
        return true;
      }
      catch (Exception ex)
      {
        ExceptionHandler.Show(this, ex);
        return false;
      }
    }

    private void abbrBn_Click(object sender, EventArgs e)
    {
      // Abort makes OnFormClosing skip the save prompt, so changes are discarded without asking.
      this.DialogResult = System.Windows.Forms.DialogResult.Abort;
      this.Close();
    }

    private void speichernBn_Click(object sender, EventArgs e)
    {
      if (this.Save())
      {
        // OK is set only after a successful save, which also keeps OnFormClosing from prompting
        // again.
        this.DialogResult = DialogResult.OK;
        this.Close();
      }
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && this.components != null)
      {
        this.components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.abbrBn = new Button();
      this.panel1 = new Panel();
      this.speichernBn = new Button();
      this.editKontenindexControl = new EditKontenindexControl();
      this.panel1.SuspendLayout();
      this.SuspendLayout();
      //
      // abbrBn
      //
      this.abbrBn.Anchor = AnchorStyles.Top | AnchorStyles.Right;
      this.abbrBn.Location = new System.Drawing.Point(577, 3);
      this.abbrBn.Name = "abbrBn";
      this.abbrBn.Size = new System.Drawing.Size(75, 23);
      this.abbrBn.TabIndex = 1;
      this.abbrBn.Text = "Abbrechen";
      this.abbrBn.UseVisualStyleBackColor = true;
      this.abbrBn.Click += new EventHandler(this.abbrBn_Click);
      //
      // panel1
      //
      this.panel1.Controls.Add(this.speichernBn);
      this.panel1.Controls.Add(this.abbrBn);
      this.panel1.Dock = DockStyle.Bottom;
      this.panel1.Location = new System.Drawing.Point(0, 563);
      this.panel1.Name = "panel1";
      this.panel1.Size = new System.Drawing.Size(664, 39);
      this.panel1.TabIndex = 0;
      //
      // speichernBn
      //
      this.speichernBn.Anchor = AnchorStyles.Top | AnchorStyles.Right;
      this.speichernBn.Location = new System.Drawing.Point(496, 3);
      this.speichernBn.Name = "speichernBn";
      this.speichernBn.Size = new System.Drawing.Size(75, 23);
      this.speichernBn.TabIndex = 0;
      this.speichernBn.Text = "Speichern";
      this.speichernBn.UseVisualStyleBackColor = true;
      this.speichernBn.Click += new EventHandler(this.speichernBn_Click);
      //
      // editKontenindexControl
      //
      this.editKontenindexControl.Dock = DockStyle.Fill;
      this.editKontenindexControl.Headline = false;
      this.editKontenindexControl.Location = new System.Drawing.Point(0, 0);
      this.editKontenindexControl.Name = "editKontenindexControl";
      this.editKontenindexControl.Size = new System.Drawing.Size(664, 563);
      this.editKontenindexControl.TabIndex = 1;
      this.editKontenindexControl.Text = "editKontenindexControl1";
      //
      // KontenindexForm
      //
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(664, 602);
      this.Controls.Add(this.editKontenindexControl);
      this.Controls.Add(this.panel1);
      this.MinimumSize = new System.Drawing.Size(680, 640);
      this.Name = "KontenindexForm";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.Text = "Sachkonto bearbeiten";
      this.panel1.ResumeLayout(false);
      this.ResumeLayout(false);
    }
  }
}
