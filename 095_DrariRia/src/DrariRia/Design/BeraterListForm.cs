/*
 * Shows a selection dialog that lists Beraterdaten records in a read-only grid and returns the one
 * the user picks. The records come either from a list handed to the constructor or, when none is
 * given, from a BeraterdatenManager opened on the given drive once the form is shown. After
 * loading, the row whose Id equals the passed id is preselected. "Übernehmen" or a double-click
 * puts the selected record into Berater and closes with OK. "Keine" closes with OK and a null
 * Berater, and "Abbrechen" closes without OK.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Vallalia.ComponentModel;
using Vallalia.Common;

namespace DrariRia.Design
{
  internal class BeraterListForm : PositionedForm
  {
    private readonly string laufwerk;
    private readonly Vallalia.ComponentModel.BindingListView<Beraterdaten> beraterList;
    private readonly long selectedBer;
    private Beraterdaten berater;
    /// <summary>
    /// True when the three-argument constructor ran alone, false when a list was supplied; OnShown
    /// loads from the drive only when it is true.
    /// </summary>
    private readonly bool loadBeraterList;
    private IContainer components;
    private Button Keine;
    private Button abbrBn;
    private Button uebernehmenBn;
    private Vallalia.Common.Controls.ProfessionalFlexGrid beraterGrid;

    public BeraterListForm(string laufwerk, bool allowKeine, long berId)
    {
      this.InitializeComponent();
      this.AcceptButton = this.uebernehmenBn;
      this.CancelButton = this.abbrBn;
      this.Font = System.Drawing.SystemFonts.MessageBoxFont;
      this.laufwerk = laufwerk;
      this.selectedBer = berId;
      this.beraterList = new Vallalia.ComponentModel.BindingListView<Beraterdaten>();
      this.beraterGrid.DataSource = this.beraterList;
      this.Keine.Visible = allowKeine;

      this.loadBeraterList = true;
    }

    /// <summary>
    /// The chained constructor first sets loadBeraterList to true, so the assignment below must
    /// come after it to switch off loading.
    /// </summary>
    public BeraterListForm(string laufwerk, bool allowKeine, long berId, IEnumerable<Beraterdaten> selectableList)
      : this(laufwerk, allowKeine, berId)
    {
      if (selectableList is null)
      {
        throw new ArgumentNullException(nameof(selectableList));
      }

      this.beraterList.AddRange(selectableList);
      this.loadBeraterList = false;
    }

    public Beraterdaten Berater
    {
      get { return this.berater; }
    }

    protected override void OnShown(EventArgs e)
    {
      base.OnShown(e);

      try
      {
        // Repaints the dialog before the load runs, so the form is drawn while the records are
        // still being fetched.
        this.Refresh();
        if (this.loadBeraterList)
        {
          using (BeraterdatenManager manager = new BeraterdatenManager(this.laufwerk))
          {
            List<long> idList;
            if (manager.ValidBeraterdaten(out idList))
            {
              this.beraterList.AddRange(manager.LoadBeraterdaten<Beraterdaten>(idList));
            }
          }
        }
        // An id of zero or less means nothing is preselected; the loop stops at the first matching
        // row and skips rows such as the fixed header, whose DataSource is not a Beraterdaten.
        if (this.selectedBer > 0)
        {
          foreach (C1.Win.C1FlexGrid.Row row in this.beraterGrid.Rows)
          {
            if (row.DataSource is Beraterdaten caller)
            {
              if (caller.Id == this.selectedBer)
              {
                this.beraterGrid.Select(row.Index, this.beraterGrid.Col, true);
                break;
              }
            }
          }
        }
      }
      catch (Exception ex)
      {
        // Any load failure is reported and the dialog closes without OK, so callers get no
        // Berater.
        ExceptionHandler.Show(this, ex);
        this.Close();
      }
    }

    private void abbrBn_Click(object sender, EventArgs e)
    {
      this.Close();
    }

    /// <summary>
    /// Returns OK with a null Berater, so callers can tell an explicit "none" from a cancel.
    /// </summary>
    private void Keine_Click(object sender, EventArgs e)
    {
      this.berater = null;
      this.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.Close();
    }

    private void uebernehmenBn_Click(object sender, EventArgs e)
    {
      this.berater = null;
      // Row is -1 when nothing is selected, and the fixed row yields null through the cast; in
      // both cases the message is shown and the dialog stays open.
      if (this.beraterGrid.Row > -1)
      {
        this.berater = this.beraterGrid.Rows[this.beraterGrid.Row].DataSource as Beraterdaten;
      }
      if (this.berater is null)
      {
        System.Windows.Forms.MessageBox.Show(this, "Sie haben keine Beraterdaten ausgewählt.", this.Text, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
      }
      else
      {
        this.DialogResult = System.Windows.Forms.DialogResult.OK;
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
      ComponentResourceManager resources = new ComponentResourceManager(typeof(BeraterListForm));
      this.Keine = new Button();
      this.abbrBn = new Button();
      this.uebernehmenBn = new Button();
      this.beraterGrid = new Vallalia.Common.Controls.ProfessionalFlexGrid();
      ((ISupportInitialize)this.beraterGrid).BeginInit();
      this.SuspendLayout();
      //
      // Keine
      //
      this.Keine.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
      this.Keine.Location = new System.Drawing.Point(351, 347);
      this.Keine.Name = "Keine";
      this.Keine.Size = new System.Drawing.Size(75, 23);
      this.Keine.TabIndex = 2;
      this.Keine.Text = "Keine";
      this.Keine.UseVisualStyleBackColor = true;
      this.Keine.Click += new EventHandler(this.Keine_Click);
      //
      // abbrBn
      //
      this.abbrBn.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
      this.abbrBn.Location = new System.Drawing.Point(529, 347);
      this.abbrBn.Name = "abbrBn";
      this.abbrBn.Size = new System.Drawing.Size(75, 23);
      this.abbrBn.TabIndex = 3;
      this.abbrBn.Text = "Abbrechen";
      this.abbrBn.UseVisualStyleBackColor = true;
      this.abbrBn.Click += new EventHandler(this.abbrBn_Click);
      //
      // uebernehmenBn
      //
      this.uebernehmenBn.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
      this.uebernehmenBn.Location = new System.Drawing.Point(432, 347);
      this.uebernehmenBn.Name = "uebernehmenBn";
      this.uebernehmenBn.Size = new System.Drawing.Size(91, 23);
      this.uebernehmenBn.TabIndex = 1;
      this.uebernehmenBn.Text = "Übernehmen";
      this.uebernehmenBn.UseVisualStyleBackColor = true;
      this.uebernehmenBn.Click += new EventHandler(this.uebernehmenBn_Click);
      //
      // beraterGrid
      //
      this.beraterGrid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
      this.beraterGrid.AllowEditing = false;
      this.beraterGrid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      this.beraterGrid.AutoGenerateColumns = false;
      this.beraterGrid.AutoResize = false;
      this.beraterGrid.AutoSearch = C1.Win.C1FlexGrid.AutoSearchEnum.FromCursor;
      this.beraterGrid.ColumnInfo = resources.GetString("beraterGrid.ColumnInfo");
      this.beraterGrid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
      this.beraterGrid.ExtendLastCol = true;
      this.beraterGrid.Location = new System.Drawing.Point(12, 12);
      this.beraterGrid.Name = "beraterGrid";
      this.beraterGrid.Rows.Count = 1;
      this.beraterGrid.Rows.DefaultSize = 17;
      this.beraterGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
      this.beraterGrid.Size = new System.Drawing.Size(592, 329);
      this.beraterGrid.StyleInfo = resources.GetString("beraterGrid.StyleInfo");
      this.beraterGrid.TabIndex = 0;
      this.beraterGrid.DoubleClick += new EventHandler(this.uebernehmenBn_Click);
      //
      // BeraterListForm
      //
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(616, 382);
      this.Controls.Add(this.beraterGrid);
      this.Controls.Add(this.Keine);
      this.Controls.Add(this.abbrBn);
      this.Controls.Add(this.uebernehmenBn);
      this.Name = "BeraterListForm";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.Text = "Beraterdaten";
      ((ISupportInitialize)this.beraterGrid).EndInit();
      this.ResumeLayout(false);
    }
  }
}
