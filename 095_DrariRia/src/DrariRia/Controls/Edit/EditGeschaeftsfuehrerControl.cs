/*
 * A WinForms control for editing one Geschaeftsfuehrer object. Two text boxes for the entry and
 * exit dates and one label for the Person are bound through datenBindingSource. Three buttons open
 * dialogs to edit or select the person, the compensation and the signing authority.
 * SetGeschaeftsfuehrer swaps the edited object into the binding source; before that, the source
 * holds only the type, so the bindings exist but show no data. The constructor must build the
 * controls before the bindings, because the bindings attach to the created text boxes and label.
 */
using System;
using System.ComponentModel;
using System.Linq;
using Vallalia;
using Vallalia.BusinessObjects;
using System.Windows.Forms;
using Vallalia.Rechnungswesen;
using Vallalia.Anlag.Lib;
using DrariRia.Logic;
using Vallalia.ComponentModel;
using Vallalia.Constants;
using Vallalia.Rechnungswesen.Designs;
using DrariRia.Design;
using Vallalia.Data;
using Vallalia.Exceptions;
using Vallalia.Rechnungswesen.BO;
using Vallalia.Util;
using System.Drawing;
using System.Collections.Generic;

namespace DrariRia.Controls.Edit
{
  [DesignerCategory("UserControl")]
  class EditGeschaeftsfuehrerControl : EditBaseControl
  {
    public EditGeschaeftsfuehrerControl()
    {
      InitializeComponent();
      CreateBindings();
    }

    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public override string Text
    {
      // With no object set, a fixed message is returned. Otherwise string.Concat gives the
      // Person's string form, or an empty string when Person is null. Assignments to Text are
      // ignored.
      get { return geschaeftsfuehrer == null ? "Keinen Geschäftsführer zum Bearbeiten gesetzt" : string.Concat(geschaeftsfuehrer.Person); }
      set { }
    }

    public override bool Changed
    {
      get
      {
        // False whenever no object is set. Otherwise true if the object is flagged changed, or is
        // unsaved (Id 0), or any compensation entry is unsaved, flagged changed or has a changed
        // Eigenschaft.
        return geschaeftsfuehrer != null
               && (geschaeftsfuehrer.Changed
                   || geschaeftsfuehrer.Id == 0
                   || geschaeftsfuehrer.Verguetung.Cast<StichtagZuordnung<GeschaeftsfuhrerVerguetung>>().Any(
                     x => x.Id == 0 || x.Changed || x.Eigenschaft.Changed));
      }
      set { }
    }


    public Geschaeftsfuehrer Geschaeftsfuehrer
    {
      get { return geschaeftsfuehrer; }
    }

    private void CreateBindings()
    {
      // Using the type as the data source lets the bindings below resolve Geschaeftsfuehrer's
      // properties before any object is supplied.
      datenBindingSource.DataSource = typeof(Geschaeftsfuehrer);
      datenBindingSource.BeginInit();
      // The person label refreshes on every property change. The dates write back only when the
      // text box validates, and their Format handler hides the end-of-calendar sentinel.
      personInfoLabel.DataBindings.Add("Text", datenBindingSource, "Person", true, DataSourceUpdateMode.OnPropertyChanged);

      datenEintrittsdatumTxt.DataBindings.Add("Text", datenBindingSource, "Eintrittsdatum", true, DataSourceUpdateMode.OnValidation).Format += bindingGueltig_Format;
      datenAustrittsdatumTxt.DataBindings.Add("Text", datenBindingSource, "Austrittsdatum", true, DataSourceUpdateMode.OnValidation).Format +=
        bindingGueltig_Format;
      datenBindingSource.EndInit();
    }

    public override void Init(string laufwerk, DateTime? stichtag, VallaliaDbConnection connection)
    {
      base.Init(laufwerk, stichtag, connection);
    }

    public void SetGeschaeftsfuehrer(Geschaeftsfuehrer gesch, VallaliaDbConnection connection, bool nurEinGeschaeftsfuehrer)
    {
      // Detaches the handler from the previously edited object before it is replaced.
      if (geschaeftsfuehrer != null)
      {
        geschaeftsfuehrer.PropertyChanged -= geschaeftsfuehrer_PropertyChanged;
      }
      geschaeftsfuehrer = gesch;
      // A null argument puts the type back as the data source, so the bindings stay valid and the
      // fields show nothing.
      datenBindingSource.DataSource = geschaeftsfuehrer ?? (object)typeof(Geschaeftsfuehrer);
      // Kept only to hand on to the signing-authority dialog.
      this.nurEinGeschaeftsfuehrer = nurEinGeschaeftsfuehrer;
      Invalidate();
    }

    /// <summary>
    /// Collects every non-deleted manager of the same entity the current object belongs to. This
    /// needs geschaeftsfuehrer to be non-null.
    /// </summary>
    private void FillBindinglistGeschaeftsfuehrer()
    {
      bindinglistGeschaeftsfuehrer.Clear();
      foreach (var ges in geschaeftsfuehrer.GeschaeftsfuehrerBei.Geschaeftsfuehrer)
        if (!ges.Geloescht)
          bindinglistGeschaeftsfuehrer.Add(ges);
    }

    protected override void OnReadOnlyChanged(EventArgs e)
    {
      base.OnReadOnlyChanged(e);
    }

    private Geschaeftsfuehrer geschaeftsfuehrer;
    private readonly BindingListView<StichtagZuordnung<GeschaeftsfuehrerBase>> bindinglistGeschaeftsfuehrer = new BindingListView<StichtagZuordnung<GeschaeftsfuehrerBase>>();
    private bool nurEinGeschaeftsfuehrer;

    private void zeichnungsbeBn_Click(object sender, EventArgs e)
    {
      // The dialog gets this control's Stichtag, and the using block disposes it after the modal
      // dialog closes.
      using (ZeichnungsberechtigungEditForm frm = new ZeichnungsberechtigungEditForm(this.Stichtag))
      {
        frm.Init(geschaeftsfuehrer, nurEinGeschaeftsfuehrer);
        frm.ShowDialog();
      }
    }

    private void verguetungBn_Click(object sender, EventArgs e)
    {
      using (VerguetungEditForm frm = new VerguetungEditForm())
      {
        frm.Init(geschaeftsfuehrer);
        frm.ShowDialog();
      }
    }

    private void personBn_Click(object sender, EventArgs e)
    {
      if (geschaeftsfuehrer == null) return;
      Person pers = geschaeftsfuehrer.Person;
      if (PersonEditor.Edit(this, Laufwerk, ref pers, "Allgemein", null))
      {
        // Saving and restoring the Changed flag keeps the assignment of the edited person from
        // marking the manager as changed. The select button, by contrast, keeps whatever flag the
        // assignment leaves.
        var changed = geschaeftsfuehrer.Changed;
        geschaeftsfuehrer.Person = pers;
        geschaeftsfuehrer.Changed = changed;
      }
    }

    private void personSelectBn_Click(object sender, EventArgs e)
    {
      if (geschaeftsfuehrer == null) return;
      Person pers = geschaeftsfuehrer.Person;
      if (Selector.ShowDialogPersonen(this, Laufwerk, PersonExtendedTypes.NatuerlichePersonen, false, false, ref pers))
      { geschaeftsfuehrer.Person = pers; }
    }

    private void geschaeftsfuehrer_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
    }

    /// <summary>
    /// Keeps only list entries whose Id is in the given collection, and has an empty description.
    /// </summary>
    private class IncludeFilter : BindingListView<StichtagZuordnung<GeschaeftsfuehrerBase>>.ICustomFilter
    {
      private readonly ICollection<long> ids;

      public IncludeFilter(ICollection<long> idsInclude)
      {
        ids = idsInclude;
      }

      public bool Include(StichtagZuordnung<GeschaeftsfuehrerBase> item)
      {
        if (ids.Contains(item.Id)) return true;
        return false;
      }

      public string Description
      {
        get { return ""; }
      }
    }

    private void bindingGueltig_Format(object sender, ConvertEventArgs e)
    {
      // Any value on the last representable calendar day is shown as an empty field, so an
      // open-ended date displays blank.
      if (e.Value is DateTime && ((DateTime)e.Value).Date == DateTime.MaxValue.Date) e.Value = null;
    }

    protected override void Dispose(bool disposing)
    {
      // components owns the binding source, the error provider and the tooltip created in
      // InitializeComponent.
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private IContainer components;
    private EditBaseControl editDatenControl;
    private TextBox datenEintrittsdatumTxt;
    private Label datenAustrittsdatumLb;
    private TextBox datenAustrittsdatumTxt;
    private Label datenEintrittsdatumLb;
    private BindingSource datenBindingSource;
    private ErrorProvider errorProvider;
    private Vallalia.Common.Controls.ToolStripEx miniToolStrip;
    private Button zeichnungsbeBn;
    private Label zeichnungsberechtigungLb;
    private Button verguetungBn;
    private Label verguetungLb;
    private Button personBn;
    private Label personLb;
    private Button personSelectBn;
    private ToolTip toolTip1;
    private Label personInfoLabel;

    private void InitializeComponent()
    {
      components = new Container();
      datenBindingSource = new BindingSource(components);
      editDatenControl = new EditBaseControl();
      personInfoLabel = new Label();
      personSelectBn = new Button();
      personBn = new Button();
      personLb = new Label();
      verguetungBn = new Button();
      verguetungLb = new Label();
      zeichnungsbeBn = new Button();
      zeichnungsberechtigungLb = new Label();
      datenAustrittsdatumLb = new Label();
      datenAustrittsdatumTxt = new TextBox();
      datenEintrittsdatumLb = new Label();
      datenEintrittsdatumTxt = new TextBox();
      errorProvider = new ErrorProvider(components);
      miniToolStrip = new Vallalia.Common.Controls.ToolStripEx();
      toolTip1 = new ToolTip(components);
      ((ISupportInitialize)datenBindingSource).BeginInit();
      editDatenControl.SuspendLayout();
      ((ISupportInitialize)errorProvider).BeginInit();
      SuspendLayout();
      // 
      // datenBindingSource
      // 
      datenBindingSource.DataSource = typeof(Geschaeftsfuehrer);
      // 
      // editDatenControl
      // 
      editDatenControl.Controls.Add(personInfoLabel);
      editDatenControl.Controls.Add(personSelectBn);
      editDatenControl.Controls.Add(personBn);
      editDatenControl.Controls.Add(personLb);
      editDatenControl.Controls.Add(verguetungBn);
      editDatenControl.Controls.Add(verguetungLb);
      editDatenControl.Controls.Add(zeichnungsbeBn);
      editDatenControl.Controls.Add(zeichnungsberechtigungLb);
      editDatenControl.Controls.Add(datenAustrittsdatumLb);
      editDatenControl.Controls.Add(datenAustrittsdatumTxt);
      editDatenControl.Controls.Add(datenEintrittsdatumLb);
      editDatenControl.Controls.Add(datenEintrittsdatumTxt);
      editDatenControl.Dock = DockStyle.Top;
      editDatenControl.Headline = false;
      editDatenControl.Location = new Point(0, 0);
      editDatenControl.Name = "editDatenControl";
      editDatenControl.Size = new Size(537, 154);
      editDatenControl.TabIndex = 0;
      editDatenControl.Text = "editBaseControl1";
      // 
      // personInfoLabel
      // 
      personInfoLabel.AutoSize = true;
      personInfoLabel.Location = new Point(272, 9);
      personInfoLabel.Name = "personInfoLabel";
      personInfoLabel.Size = new Size(0, 13);
      personInfoLabel.TabIndex = 1;
      // 
      // personSelectBn
      // 
      personSelectBn.Location = new Point(200, 4);
      personSelectBn.Name = "personSelectBn";
      personSelectBn.Size = new Size(30, 23);
      personSelectBn.TabIndex = 2;
      personSelectBn.Text = "...";
      toolTip1.SetToolTip(personSelectBn, "Auswahl Kontakt / Person");
      personSelectBn.UseVisualStyleBackColor = true;
      personSelectBn.Click += personSelectBn_Click;
      // 
      // personBn
      // 
      personBn.Location = new Point(236, 4);
      personBn.Name = "personBn";
      personBn.Size = new Size(30, 23);
      personBn.TabIndex = 3;
      personBn.Text = "...";
      toolTip1.SetToolTip(personBn, "Anzeige des ausgewählten Kontakt / Person");
      personBn.UseVisualStyleBackColor = true;
      personBn.Click += personBn_Click;
      // 
      // personLb
      // 
      personLb.AutoSize = true;
      personLb.Location = new Point(3, 8);
      personLb.Name = "personLb";
      personLb.Size = new Size(88, 13);
      personLb.TabIndex = 0;
      personLb.Text = "Kontakt / Person";
      // 
      // verguetungBn
      // 
      verguetungBn.Location = new Point(200, 84);
      verguetungBn.Name = "verguetungBn";
      verguetungBn.Size = new Size(30, 23);
      verguetungBn.TabIndex = 9;
      verguetungBn.Text = "...";
      verguetungBn.UseVisualStyleBackColor = true;
      verguetungBn.Click += verguetungBn_Click;
      // 
      // verguetungLb
      // 
      verguetungLb.AutoSize = true;
      verguetungLb.Location = new Point(3, 89);
      verguetungLb.Name = "verguetungLb";
      verguetungLb.Size = new Size(56, 13);
      verguetungLb.TabIndex = 8;
      verguetungLb.Text = "Vergütung";
      // 
      // zeichnungsbeBn
      // 
      zeichnungsbeBn.Location = new Point(200, 113);
      zeichnungsbeBn.Name = "zeichnungsbeBn";
      zeichnungsbeBn.Size = new Size(30, 23);
      zeichnungsbeBn.TabIndex = 11;
      zeichnungsbeBn.Text = "...";
      zeichnungsbeBn.UseVisualStyleBackColor = true;
      zeichnungsbeBn.Click += zeichnungsbeBn_Click;
      // 
      // zeichnungsberechtigungLb
      // 
      zeichnungsberechtigungLb.AutoSize = true;
      zeichnungsberechtigungLb.Location = new Point(3, 118);
      zeichnungsberechtigungLb.Name = "zeichnungsberechtigungLb";
      zeichnungsberechtigungLb.Size = new Size(125, 13);
      zeichnungsberechtigungLb.TabIndex = 10;
      zeichnungsberechtigungLb.Text = "Zeichnungsberechtigung";
      // 
      // datenAustrittsdatumLb
      // 
      datenAustrittsdatumLb.AutoSize = true;
      datenAustrittsdatumLb.Location = new Point(3, 61);
      datenAustrittsdatumLb.Name = "datenAustrittsdatumLb";
      datenAustrittsdatumLb.Size = new Size(73, 13);
      datenAustrittsdatumLb.TabIndex = 6;
      datenAustrittsdatumLb.Text = "Austrittsdatum";
      // 
      // datenAustrittsdatumTxt
      // 
      errorProvider.SetIconAlignment(datenAustrittsdatumTxt, ErrorIconAlignment.MiddleLeft);
      datenAustrittsdatumTxt.Location = new Point(200, 58);
      datenAustrittsdatumTxt.Name = "datenAustrittsdatumTxt";
      datenAustrittsdatumTxt.Size = new Size(148, 20);
      datenAustrittsdatumTxt.TabIndex = 7;
      // 
      // datenEintrittsdatumLb
      // 
      datenEintrittsdatumLb.AutoSize = true;
      datenEintrittsdatumLb.Location = new Point(3, 35);
      datenEintrittsdatumLb.Name = "datenEintrittsdatumLb";
      datenEintrittsdatumLb.Size = new Size(70, 13);
      datenEintrittsdatumLb.TabIndex = 4;
      datenEintrittsdatumLb.Text = "Eintrittsdatum";
      // 
      // datenEintrittsdatumTxt
      // 
      errorProvider.SetIconAlignment(datenEintrittsdatumTxt, ErrorIconAlignment.MiddleLeft);
      datenEintrittsdatumTxt.Location = new Point(200, 32);
      datenEintrittsdatumTxt.Name = "datenEintrittsdatumTxt";
      datenEintrittsdatumTxt.Size = new Size(148, 20);
      datenEintrittsdatumTxt.TabIndex = 5;
      // 
      // errorProvider
      // 
      errorProvider.ContainerControl = this;
      // 
      // miniToolStrip
      // 
      miniToolStrip.AutoSize = false;
      miniToolStrip.CanOverflow = false;
      miniToolStrip.Dock = DockStyle.None;
      miniToolStrip.GripStyle = ToolStripGripStyle.Hidden;
      miniToolStrip.Location = new Point(46, 3);
      miniToolStrip.Name = "miniToolStrip";
      miniToolStrip.Size = new Size(523, 25);
      miniToolStrip.TabIndex = 0;
      // 
      // EditGeschaeftsfuehrerControl
      // 
      AutoScaleDimensions = new SizeF(6F, 13F);
      AutoScaleMode = AutoScaleMode.Font;
      Controls.Add(editDatenControl);
      Headline = false;
      Name = "EditGeschaeftsfuehrerControl";
      Size = new Size(537, 185);
      ((ISupportInitialize)datenBindingSource).EndInit();
      editDatenControl.ResumeLayout(false);
      editDatenControl.PerformLayout();
      ((ISupportInitialize)errorProvider).EndInit();
      ResumeLayout(false);
    }
  }
}
