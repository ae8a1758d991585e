/*
 * Modal dialog shown when a booking's amount changes an UStVA period that has already been
 * reported: it lists the year's filings month by month and asks whether the correction goes into
 * the next month to be filed or into the original month. The static ShowDialog builds the form,
 * which fills its grid and labels only once it is shown. On Weiter it turns the chosen option and
 * the booking's deleted flag into an UStVAKorrektur; on cancel the result is Keine.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using Vallalia.Common.Controls;

namespace Vallalia.Rechnungswesen
{
  internal class UStVAKorrekturDialog : Form
  {
    // ==========================================================================
    // Konstruktor

    private BuchungBilanzBase buchung;
    /// <summary>
    /// Read in order: entry i is shown as month i counted from January of the booking's year.
    /// </summary>
    private List<UStVAAbgabe> abgabeliste;

    private IContainer components;
    private Label label1;
    private ProfessionalFlexGrid abgabeGrid;
    private GroupBox groupBox1;
    private Button weiterButton;
    private Button abbruchButton;
    private PictureBox pictureBox1;
    private Label label2;
    private Label label3;
    private Label label4;
    private RadioButton radioButton2;
    private RadioButton radioButton1;

    private UStVAKorrekturDialog(BuchungBilanzBase buchung, List<UStVAAbgabe> abgabeliste)
    {
      InitializeComponent();
      this.Font = SystemFonts.MessageBoxFont;

      this.buchung = buchung;
      this.abgabeliste = abgabeliste;
    }


    /// <summary>
    /// The form is painted first, then filled.
    /// </summary>
    protected override void OnShown(EventArgs e)
    {
      base.OnShown(e);
      this.Refresh();

      BelegenDaten();
    }


    protected override void OnKeyDown(KeyEventArgs e)
    {
      base.OnKeyDown(e);

      // KeyPreview is set, so Escape reaches the form even while a child control has focus.
      if (e.KeyCode == Keys.Escape)
      {
        abbruchButton.PerformClick();
      }
    }


    /// <summary>
    /// Setting DialogResult closes the modal form and makes ShowDialog return OK.
    /// </summary>
    private void weiterButton_Click(object sender, EventArgs e)
    {
      this.DialogResult = DialogResult.OK;
    }


    private void abbruchButton_Click(object sender, EventArgs e)
    {
      // Close leaves the result at Cancel, so ShowDialog returns false and Keine.
      Close();
    }


    /// <summary>
    /// Both radio buttons share this handler, so Enter on either one confirms.
    /// </summary>
    private void radioButton_KeyDown(object sender, KeyEventArgs e)
    {
      if (e.KeyCode == Keys.Return)
      {
        weiterButton.PerformClick();
      }
    }


    public static bool ShowDialog(IWin32Window owner, BuchungBilanzBase buchung, List<UStVAAbgabe> abgabeliste, out UStVAKorrektur korrektur)
    {
      using (UStVAKorrekturDialog dlg = new UStVAKorrekturDialog(buchung, abgabeliste))
      {
        if (dlg.ShowDialog(owner) == DialogResult.OK)
        {
          korrektur = dlg.GetKorrektur();
          return true;
        }
        korrektur = UStVAKorrektur.Keine;
        return false;
      }
    }


    private void BelegenDaten()
    {
      // currentRow ends on the last filing that is not Undefiniert, then moves one row down to
      // mark the next month. Example: January to March filed gives row 3, so April (row 4) is
      // selected; row 12 is the cap.
      int currentRow = 0;
      DateTime date = new DateTime(buchung.Belegdatum.Year, 1, 1);
      // Row 0 is the header, which stays.
      abgabeGrid.Rows.Count = 1;

      foreach (UStVAAbgabe abgabe in abgabeliste)
      {
        abgabeGrid.AddItem(new object[] { date.ToString("MMMM yyyy"), abgabe.Abgabeart.ToString() });
        if (abgabe.Abgabeart != UStVAAbgabeart.Undefiniert)
        {
          currentRow = abgabeGrid.Rows.Count - 1;
        }
        date = date.AddMonths(1);
      }

      // Pads to header plus twelve months.
      while (abgabeGrid.Rows.Count < 13)
      {
        abgabeGrid.AddItem(new object[] { date.ToString("MMMM yyyy"), "Keine Abgabe" });
        date = date.AddMonths(1);
      }

      if (currentRow < 12) currentRow++;
      abgabeGrid.Row = currentRow;
      abgabeGrid.AutoSizeCol(10);

      // Zero means not yet reported, so the month is taken from Periodendatum, or from Belegdatum
      // if that is unset.
      if (buchung.UStVAZeitraum == 0)
      {
        if (buchung.Periodendatum != DateTime.MinValue)
        {
          date = buchung.Periodendatum;
        }
        else
        {
          date = buchung.Belegdatum;
        }
        label3.Text = "Der Betrag dieser Buchung wurde noch nicht gemeldet.";
      }
      else
      {
        // The value is read as yyyymm with the sign ignored: -201209 gives 2012 and 9, so
        // September 2012.
        int period = buchung.UStVAZeitraum;
        if (period < 0) period = -period;
        date = new DateTime(period / 100, period % 100, 1);
        label3.Text = string.Format("Der Betrag dieser Buchung wurde im {0} gemeldet.", date.ToString("MMMM yyyy"));
      }
      radioButton2.Text = string.Format("im original Monat ({0})", date.ToString("MMMM yyyy"));
    }

    /// <summary>
    /// A deleted booking maps to the storno variant of the chosen month. With neither option
    /// checked the result is OriginalMonat.
    /// </summary>
    private UStVAKorrektur GetKorrektur()
    {
      if (radioButton1.Checked)
      {
        if (buchung.Geloescht)
        {
          return UStVAKorrektur.GeloeschtNaechsterMonat;
        }

        return UStVAKorrektur.NaechsterMonat;
      }

      if (buchung.Geloescht)
      {
        return UStVAKorrektur.GeloeschtOriginalMonat;
      }
      return UStVAKorrektur.OriginalMonat;
    }


    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }


    /// <summary>
    /// radioButton2.Text and label3.Text set here are replaced in BelegenDaten.
    /// </summary>
    private void InitializeComponent()
    {
      ComponentResourceManager resources = new ComponentResourceManager(typeof(UStVAKorrekturDialog));
      this.label1 = new Label();
      this.abgabeGrid = new ProfessionalFlexGrid();
      this.groupBox1 = new GroupBox();
      this.label4 = new Label();
      this.radioButton2 = new RadioButton();
      this.radioButton1 = new RadioButton();
      this.weiterButton = new Button();
      this.abbruchButton = new Button();
      this.label2 = new Label();
      this.label3 = new Label();
      this.pictureBox1 = new PictureBox();
      ((ISupportInitialize)this.abgabeGrid).BeginInit();
      this.groupBox1.SuspendLayout();
      ((ISupportInitialize)this.pictureBox1).BeginInit();
      this.SuspendLayout();
      //
      // label1
      //
      this.label1.AutoSize = true;
      this.label1.Location = new Point(12, 9);
      this.label1.Name = "label1";
      this.label1.Size = new Size(139, 13);
      this.label1.TabIndex = 0;
      this.label1.Text = "Abgegebene Anmeldungen:";
      //
      // abgabeGrid
      //
      this.abgabeGrid.AllowDragging = AllowDraggingEnum.None;
      this.abgabeGrid.AllowEditing = false;
      this.abgabeGrid.AllowSorting = AllowSortingEnum.None;
      this.abgabeGrid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
      this.abgabeGrid.AutoGenerateColumns = false;
      this.abgabeGrid.AutoResize = false;
      this.abgabeGrid.ColumnInfo = resources.GetString("abgabeGrid.ColumnInfo");
      this.abgabeGrid.DrawMode = DrawModeEnum.OwnerDraw;
      this.abgabeGrid.ExtendLastCol = true;
      this.abgabeGrid.KeyActionEnter = KeyActionEnum.None;
      this.abgabeGrid.Location = new Point(12, 25);
      this.abgabeGrid.Name = "abgabeGrid";
      this.abgabeGrid.Rows.Count = 13;
      this.abgabeGrid.Rows.DefaultSize = 17;
      this.abgabeGrid.SelectionMode = SelectionModeEnum.Row;
      this.abgabeGrid.Size = new Size(183, 236);
      this.abgabeGrid.StyleInfo = resources.GetString("abgabeGrid.StyleInfo");
      this.abgabeGrid.TabIndex = 1;
      this.abgabeGrid.TabStop = false;
      //
      // groupBox1
      //
      this.groupBox1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      this.groupBox1.Controls.Add(this.label4);
      this.groupBox1.Controls.Add(this.radioButton2);
      this.groupBox1.Controls.Add(this.radioButton1);
      this.groupBox1.Location = new Point(201, 119);
      this.groupBox1.Name = "groupBox1";
      this.groupBox1.Size = new Size(224, 112);
      this.groupBox1.TabIndex = 4;
      this.groupBox1.TabStop = false;
      this.groupBox1.Text = "Berücksichtigung der Korrektur";
      //
      // label4
      //
      this.label4.AutoSize = true;
      this.label4.ForeColor = Color.Red;
      this.label4.Location = new Point(6, 62);
      this.label4.Name = "label4";
      this.label4.Size = new Size(168, 13);
      this.label4.TabIndex = 2;
      this.label4.Text = "(Erzwingt eine berichtigte Abgabe)";
      //
      // radioButton2
      //
      this.radioButton2.CheckAlign = ContentAlignment.MiddleRight;
      this.radioButton2.Location = new Point(6, 42);
      this.radioButton2.Name = "radioButton2";
      this.radioButton2.Size = new Size(212, 17);
      this.radioButton2.TabIndex = 1;
      this.radioButton2.TabStop = true;
      this.radioButton2.Text = "im original Monat (September 2012)";
      this.radioButton2.UseVisualStyleBackColor = true;
      this.radioButton2.KeyDown += new KeyEventHandler(this.radioButton_KeyDown);
      //
      // radioButton1
      //
      this.radioButton1.CheckAlign = ContentAlignment.MiddleRight;
      this.radioButton1.Location = new Point(6, 19);
      this.radioButton1.Name = "radioButton1";
      this.radioButton1.Size = new Size(212, 21);
      this.radioButton1.TabIndex = 0;
      this.radioButton1.TabStop = true;
      this.radioButton1.Text = "im nächsten abzugebenden Monat";
      this.radioButton1.UseVisualStyleBackColor = true;
      this.radioButton1.KeyDown += new KeyEventHandler(this.radioButton_KeyDown);
      //
      // weiterButton
      //
      this.weiterButton.Location = new Point(201, 237);
      this.weiterButton.Name = "weiterButton";
      this.weiterButton.Size = new Size(83, 24);
      this.weiterButton.TabIndex = 5;
      this.weiterButton.Text = "&Weiter";
      this.weiterButton.UseVisualStyleBackColor = true;
      this.weiterButton.Click += new EventHandler(this.weiterButton_Click);
      //
      // abbruchButton
      //
      this.abbruchButton.Location = new Point(342, 237);
      this.abbruchButton.Name = "abbruchButton";
      this.abbruchButton.Size = new Size(83, 24);
      this.abbruchButton.TabIndex = 6;
      this.abbruchButton.Text = "&Abbrechen";
      this.abbruchButton.UseVisualStyleBackColor = true;
      this.abbruchButton.Click += new EventHandler(this.abbruchButton_Click);
      //
      // label2
      //
      this.label2.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      this.label2.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
      this.label2.ForeColor = Color.Red;
      this.label2.Location = new Point(239, 25);
      this.label2.Name = "label2";
      this.label2.Size = new Size(191, 45);
      this.label2.TabIndex = 2;
      this.label2.Text = "Der Betrag der aktuellen Buchung verändert die Summe eines bereits gemeldeten UStVA-Zeitraums!";
      //
      // label3
      //
      this.label3.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      this.label3.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
      this.label3.ForeColor = SystemColors.ControlText;
      this.label3.Location = new Point(207, 82);
      this.label3.Name = "label3";
      this.label3.Size = new Size(218, 34);
      this.label3.TabIndex = 3;
      this.label3.Text = "Der Betrag dieser Buchung wurde im Januar 2012 gemeldet.";
      //
      // pictureBox1
      //
      this.pictureBox1.Image = Images.Achtung32;
      this.pictureBox1.Location = new Point(201, 25);
      this.pictureBox1.Name = "pictureBox1";
      this.pictureBox1.Size = new Size(32, 32);
      this.pictureBox1.SizeMode = PictureBoxSizeMode.StretchImage;
      this.pictureBox1.TabIndex = 10;
      this.pictureBox1.TabStop = false;
      //
      // UStVAKorrekturDialog
      //
      this.AutoScaleDimensions = new SizeF(6F, 13F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.ClientSize = new Size(437, 273);
      this.Controls.Add(this.label3);
      this.Controls.Add(this.label2);
      this.Controls.Add(this.pictureBox1);
      this.Controls.Add(this.abbruchButton);
      this.Controls.Add(this.weiterButton);
      this.Controls.Add(this.groupBox1);
      this.Controls.Add(this.abgabeGrid);
      this.Controls.Add(this.label1);
      this.FormBorderStyle = FormBorderStyle.FixedDialog;
      this.KeyPreview = true;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "UStVAKorrekturDialog";
      this.StartPosition = FormStartPosition.CenterParent;
      this.Text = "Korrektur der UStVA";
      ((ISupportInitialize)this.abgabeGrid).EndInit();
      this.groupBox1.ResumeLayout(false);
      this.groupBox1.PerformLayout();
      ((ISupportInitialize)this.pictureBox1).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();
    }
  }
}
