using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Vallalia.Common;
using Vallalia.Rechnungswesen;
using C1.Win.C1FlexGrid;

namespace Vallalia.Rechnungswesen.Gew
{
  /// <summary>
  /// Ein Formular zur Darstellung des Saldos der Konten einer Funktions- oder WertenN-
  /// Gewinnverteilung. Wenn das Hinzufügen/Entfernen von Konten freigegeben wird, enthält
  /// diese Form ferner Buttons dafür, diese Operationen durchzuführen.
  /// </summary>
  /// <seealso cref="KontenChanged"/>
  internal class GewinnverteilungKontenForm : PositionedForm
  {
    #region Ereignisse

    /// <summary>
    /// Das Ereignis wird ausgelöst wenn die Kontenzuordnung der angezeigten
    /// Gewinnverteilung geändert wurde
    /// </summary>
    [Description("Das Ereignis wird ausgelöst wenn die Kontenzuordnung der angezeigten Gewinnverteilung geändert wurde")]
    public event EventHandler KontenChanged;

    /// <summary>
    /// Das Ereignis wird ausgelöst wenn der Button zum hinzufügen neuer Konten geklickt
    /// wurde
    /// </summary>
    [Description("Das Ereignis wird ausgelöst wenn der Button zum hinzufügen neuer Konten geklickt wurde")]
    public event EventHandler<AddKontenEventArgs> AddKonten;

    /// <summary>
    /// Das Ereignis wird ausgelöst wenn der Button zum entfernen von Konten geklickt
    /// wurde
    /// </summary>
    [Description("Das Ereignis wird ausgelöst wenn der Button zum entfernen von Konten geklickt wurde")]
    public event EventHandler<RemoveKontenEventArgs> RemoveKonten;

    #endregion

    #region Felder

    /// <summary>
    /// Das Mandant zu dem die angezeigte Gewinnverteilung gehört
    /// </summary>
    private GewMandant mandant;

    /// <summary>
    /// Die Gewinnverteilung, deren Konten in dieser Form angezeigt werden
    /// </summary>
    private GewVerteilung gewinnverteilung;

    /// <summary>
    /// Das Feld der Gewinnverteilung, das im Moment in dieser Form angezeigt wird
    /// </summary>
    private GewinnverteilungFelder feld;

    #endregion

    /// <summary>
    /// Ruft die Sachkonten der Flexgrid-Zeilen ab, die aktuell ausgewählt sind
    /// </summary>
    private IEnumerable<Sachkonto> SelectedKonten
    {
      get
      {
        foreach (Row row in grid.Rows.Selected)
        {
          Sachkonto konto = row.UserData as Sachkonto;
          if (konto != null)
            yield return konto;
        }
      }
    }

    #region Konstruktoren

    /// <summary>
    /// Initialisiert eine neue Instanz von <see cref="GewinnverteilungKontenForm"/>
    /// </summary>
    /// <param name="mandant"></param>
    public GewinnverteilungKontenForm(GewMandant mandant)
    {
      // The font is set after InitializeComponent, so the system message box font replaces the
      // designer font and autoscaling follows it.
      InitializeComponent();

      this.Font = System.Drawing.SystemFonts.MessageBoxFont;
      this.CancelButton = this.beendenBn;

      this.mandant = mandant;
    }

    #endregion

    #region Display

    /// <summary>
    /// Zeigt die Salden der Konten der gegebenen Gewinnverteilung in dieser Form an
    /// </summary>
    /// <param name="bezeichnung">Die Beschriften des Formulars</param>
    /// <param name="gewinnverteilung">Die anzuzeigende Gewinnverteilung</param>
    /// <param name="feld">Das darzustellende Feld der Gewinnverteilung</param>
    public void Display(string bezeichnung, GewVerteilung gewinnverteilung, GewinnverteilungFelder feld)
    {
      if (string.IsNullOrEmpty(bezeichnung))
        throw new ArgumentException("Keine Bezeichnung angegeben.", "bezeichnung");

      if (gewinnverteilung == null)
        throw new ArgumentNullException("gewinnverteilung");

      this.Text = bezeichnung;
      this.gewinnverteilung = gewinnverteilung;
      this.feld = feld;

      // Die Konten nach der Kontonummer sortieren.
      SachkontoComparer skc =
        mandant.Wirtschaftsjahr.Kontenplan != null ?
        new SachkontoComparer(mandant.Wirtschaftsjahr.Kontenplan, false) :
        new SachkontoComparer(false);

      List<KeyValuePair<Sachkonto,Kontowert>> pairs = new List<KeyValuePair<Sachkonto, Kontowert>>(gewinnverteilung.GetKonten(feld));
      // Accounts that have a value sort before those without one; within each group they are
      // ordered by account number, using the chart of accounts when the fiscal year has one.
      pairs.Sort((x, y) =>
      {
        if (x.Value != null && y.Value == null) return -1;
        if (x.Value == null && y.Value != null) return 1;
        return skc.Compare(x.Key, y.Key);
      });

      // Redraw is turned off while rows are rebuilt so the grid does not repaint once per added
      // row. It must be turned back on below, including when the list is empty.
      grid.Redraw = false;
      // Keeps only the fixed header rows, so every call to Display rebuilds the list from scratch
      // instead of appending to the previous rows.
      grid.Rows.Count = grid.Rows.Fixed;

      foreach (KeyValuePair<Sachkonto,Kontowert> pair in pairs)
      {
        Row row = grid.Rows.Add();

        // The account is kept on the row so SelectedKonten can later map selected rows back to
        // accounts; rows with a null account are skipped there.
        row.UserData = pair.Key;

        // An entry can carry a value but no account. It is shown by its KontoId between "!!!"
        // markers so it stays visible, and it has no description.
        if (pair.Key == null)
          row["KtoNr"] = "!!!" + (pair.Value != null ? pair.Value.KontoId.ToString() : string.Empty) + "!!!";
        else
        {
          string number = mandant.Wirtschaftsjahr.Kontenplan != null ? pair.Key.GetKontonummer(mandant.Wirtschaftsjahr.Kontenplan.Nummer) : string.Empty;
          // If the account has no number in the current chart of accounts, or there is no chart,
          // the internal Nummer is shown in parentheses instead.
          row["KtoNr"] = string.IsNullOrEmpty(number) ? "(" + pair.Key.Nummer + ")" : number;
          row["KtoBez"] = !string.IsNullOrEmpty(pair.Key.BezeichnungJAB) ? pair.Key.BezeichnungJAB : pair.Key.BezeichnungFibu;
        }

        if (pair.Value != null)
        {
          row["EB"] = pair.Value.EB;
          row["JvzSoll"] = pair.Value.JvzSoll;
          row["JvzHaben"] = pair.Value.JvzHaben;
          // The adjustment column shows the net adjustment, debit minus credit. For example,
          // UmbSoll 500 and UmbHaben 200 give 300.
          row["UMB"] = (pair.Value.UmbSoll - pair.Value.UmbHaben);
          row["Saldo"] = pair.Value.Saldo;
        }
      }

      grid.Redraw = true;
      // Clears the selection after reloading, so a remove click cannot act on rows picked before
      // the refresh.
      grid.Select(-1, grid.Col);

      // The buttons follow the field on every call, because one form instance can be shown again
      // for a different field.
      if (!GewVerteilung.CanAddRemoveKonten(feld))
      {
        this.addKtoStripBn.Enabled = false;
        this.removeKtoStripBn.Enabled = false;
      }
      else
      {
        this.addKtoStripBn.Enabled = true;
        this.removeKtoStripBn.Enabled = true;
      }
    }

    #endregion

    #region Event Handler

    /// <summary>
    /// Wird bei jedem Klick auf den Button in <see cref="beendenBn"/> ausgelöst
    /// und schließt die Form.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void beendenBn_Click(object sender, EventArgs e)
    {
      this.Close();
    }

    /// <summary>
    /// Wirt bei jedem Klick auf den Button in <see cref="addKtoStripBn"/> ausgelöst und
    /// lässt den Benutzer für das anzuzeigende Feld der aktuell ausgewählten
    /// Gewinnverteilung weitere Konten hinzufügen. Ist die Operation erfolgreich, wird
    /// das Ereignis <see cref="KontenChanged"/> ausgelöst.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void addKtoStripBn_Click(object sender, EventArgs e)
    {
      // This guard repeats the button state check. It protects against a click arriving before
      // Display has set a distribution or after the field has changed.
      if (gewinnverteilung == null || !GewVerteilung.CanAddRemoveKonten(feld))
        return;

      // The flag starts as false. A handler must set Added to report success; with no subscriber,
      // nothing is refreshed or reported.
      AddKontenEventArgs a = new AddKontenEventArgs(mandant, gewinnverteilung, feld, false);
      OnAddKonten(a);

      if (a.Added)
      {
        // The list is reloaded from the distribution so the new accounts appear sorted. The owner
        // is told only after the grid is up to date.
        this.Display(this.Text, gewinnverteilung, feld);
        OnKontenChanged(EventArgs.Empty);
      }
    }

    /// <summary>
    /// Wirt bei jedem Klick auf den Button in <see cref="removeKtoStripBn"/> ausgelöst
    /// und lässt den Benutzer Konten für das anzuzeigende Feld der aktuell ausgewählten
    /// Gewinnverteilung wieder entfernen. Ist die Operation erfolgreich, wird das
    /// Ereignis <see cref="KontenChanged"/> ausgelöst.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void removeKtoStripBn_Click(object sender, EventArgs e)
    {
      if (gewinnverteilung == null || !GewVerteilung.CanAddRemoveKonten(feld))
        return;

      // The selection is copied into a list right away, because SelectedKonten is evaluated lazily
      // and Display below clears the grid rows.
      List<Sachkonto> konten =
        new List<Sachkonto>(this.SelectedKonten);

      // An empty selection, or one made only of rows without an account, ends here without asking
      // the user.
      if (konten.Count == 0)
        return;

      if (MessageBox.Show(this, "Möchten Sie die ausgewählten Konten entfernen?",
        "Konten entfernen?", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
        return;

      // As with adding, Removed stays false unless a handler confirms the removal.
      RemoveKontenEventArgs a = new RemoveKontenEventArgs(mandant,
        gewinnverteilung, feld, konten, false);
      OnRemoveKonten(a);

      if (a.Removed)
      {
        this.Display(this.Text, gewinnverteilung, feld);
        OnKontenChanged(EventArgs.Empty);
      }
    }

    #endregion

    #region Event-trigger

    protected virtual void OnKontenChanged(EventArgs e)
    {
      if (this.KontenChanged != null)
        KontenChanged(this, e);
    }

    protected virtual void OnAddKonten(AddKontenEventArgs e)
    {
      if (this.AddKonten != null)
        this.AddKonten(this, e);
    }

    protected virtual void OnRemoveKonten(RemoveKontenEventArgs e)
    {
      if (this.RemoveKonten != null)
        this.RemoveKonten(this, e);
    }

    #endregion

    #region Disposing

    protected override void
        Dispose (bool disposing)
    {
			if (disposing)
			{
        // The references are released so the form does not keep the client and distribution alive
        // if the owner holds on to it after it is closed.
        mandant = null;
        gewinnverteilung = null;
      }

      if (disposing && components != null)
        components.Dispose ();
      
      base.Dispose (disposing);
		}
    #endregion
    #region Vom Windows Form-Designer generierter Code

    private System.ComponentModel.IContainer components = null;

    [System.Diagnostics.DebuggerStepThrough()]
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GewinnverteilungKontenForm));
      this.grid = new Vallalia.Common.Controls.ProfessionalFlexGrid();
      this.beendenBn = new System.Windows.Forms.Button();
      this.toolStripEx = new Vallalia.Common.Controls.ToolStripEx();
      this.addKtoStripBn = new System.Windows.Forms.ToolStripButton();
      this.removeKtoStripBn = new System.Windows.Forms.ToolStripButton();
      ((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
      this.toolStripEx.SuspendLayout();
      this.SuspendLayout();
      // 
      // grid
      // 
      this.grid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
      this.grid.AllowEditing = false;
      this.grid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.grid.AutoGenerateColumns = false;
      this.grid.AutoResize = false;
      this.grid.ColumnInfo = resources.GetString("grid.ColumnInfo");
      this.grid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
      this.grid.Location = new System.Drawing.Point(12, 28);
      this.grid.Name = "grid";
      this.grid.Rows.Count = 1;
      this.grid.Rows.DefaultSize = 17;
      this.grid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.ListBox;
      this.grid.Size = new System.Drawing.Size(610, 173);
      this.grid.StyleInfo = resources.GetString("grid.StyleInfo");
      this.grid.TabIndex = 0;
      // 
      // beendenBn
      // 
      this.beendenBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.beendenBn.Location = new System.Drawing.Point(547, 207);
      this.beendenBn.Name = "beendenBn";
      this.beendenBn.Size = new System.Drawing.Size(75, 23);
      this.beendenBn.TabIndex = 1;
      this.beendenBn.Text = "Beenden";
      this.beendenBn.UseVisualStyleBackColor = true;
      this.beendenBn.Click += new System.EventHandler(this.beendenBn_Click);
      // 
      // toolStripEx
      // 
      this.toolStripEx.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
      this.toolStripEx.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addKtoStripBn,
            this.removeKtoStripBn});
      this.toolStripEx.Location = new System.Drawing.Point(0, 0);
      this.toolStripEx.Name = "toolStripEx";
      this.toolStripEx.Size = new System.Drawing.Size(634, 25);
      this.toolStripEx.TabIndex = 2;
      this.toolStripEx.Text = "toolStripEx1";
      // 
      // addKtoStripBn
      // 
      this.addKtoStripBn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.addKtoStripBn.Image = global::Vallalia.Rechnungswesen.Images.NewDocumentHS;
      this.addKtoStripBn.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.addKtoStripBn.Name = "addKtoStripBn";
      this.addKtoStripBn.Size = new System.Drawing.Size(23, 22);
      this.addKtoStripBn.Text = "Konto hinzufügen";
      this.addKtoStripBn.Click += new System.EventHandler(this.addKtoStripBn_Click);
      // 
      // removeKtoStripBn
      // 
      this.removeKtoStripBn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.removeKtoStripBn.Image = global::Vallalia.Rechnungswesen.Images.DeleteHS;
      this.removeKtoStripBn.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.removeKtoStripBn.Name = "removeKtoStripBn";
      this.removeKtoStripBn.Size = new System.Drawing.Size(23, 22);
      this.removeKtoStripBn.Text = "Konto entfernen";
      this.removeKtoStripBn.Click += new System.EventHandler(this.removeKtoStripBn_Click);
      // 
      // GewinnverteilungKontenForm
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(634, 242);
      this.Controls.Add(this.toolStripEx);
      this.Controls.Add(this.beendenBn);
      this.Controls.Add(this.grid);
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.MinimumSize = new System.Drawing.Size(650, 280);
      this.Name = "GewinnverteilungKontenForm";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "Wertentwicklung";
      ((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
      this.toolStripEx.ResumeLayout(false);
      this.toolStripEx.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    private Vallalia.Common.Controls.ProfessionalFlexGrid grid;
    private System.Windows.Forms.Button beendenBn;
    private Vallalia.Common.Controls.ToolStripEx toolStripEx;
    private System.Windows.Forms.ToolStripButton addKtoStripBn;
    private System.Windows.Forms.ToolStripButton removeKtoStripBn;
    #endregion
  }
}
