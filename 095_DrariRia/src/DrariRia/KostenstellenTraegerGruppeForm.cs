/*
 * A dialog that loads the cost-center or cost-object groups of one mandant into a grid, lets the
 * user pick one as its result, and in an edit mode lets the user create, edit, save and delete
 * groups. OnShown fills the BindingListView bound to the grid, a grid selection becomes
 * CurrentGruppe, and CurrentGruppe is the BindingSource data that the two text boxes are bound to.
 * A group counts as being edited while editBaseControl.ReadOnly is false, and GruppeSaveCheck runs
 * before any step that would leave or replace that edit. The chosen group is read from
 * SelectedBnGruppe once the dialog closes with DialogResult.OK.
 */
using C1.Win.C1FlexGrid;
using Vallalia;
using Vallalia.Common;
using Vallalia.ComponentModel;
using Vallalia.Rechnungswesen;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Design;

using Properties = global::Vallalia.Properties;
namespace DrariRia
{
    #region Basics
    partial class KostenstellenTraegerGruppeForm : Form
    {
        #region Constructor
        /// <summary>
        /// Loading is deferred to OnShown, so the list is empty when the constructor returns. The
        /// form starts with no group in edit and edit mode off.
        /// </summary>
        public KostenstellenTraegerGruppeForm(
            string laufwerk,
            long mandantId,
            bool forKostentraeger,
            long selectedGruppenId)
            : base()
        {
            this.InitializeComponent();
            // Must follow InitializeComponent, because it uses the bindingSource and text boxes
            // created there.
            this.CreateBindings();

            this.Font = SystemFonts.MessageBoxFont;

            this.laufwerk = laufwerk;
            this.mandantId = mandantId;
            this.forKostentraeger = forKostentraeger;
            this.firstSelectedGruppenId = selectedGruppenId;

            this.gruppen = new Vallalia.ComponentModel.BindingListView<Kostenstellengruppe>();
            this.grid.DataSource = this.gruppen;

            this.editBaseControl.ReadOnly = true;
            // Called directly because the EditMode setter reacts only to a change, and editMode
            // already starts as false. Without this call the toolstrip and edit panel would keep
            // their designer state.
            this.CheckEditModeControls();
        }

        private readonly string laufwerk;
        private readonly long mandantId;
        private readonly bool forKostentraeger;
        private readonly long firstSelectedGruppenId;
        private readonly Vallalia.ComponentModel.BindingListView<Kostenstellengruppe> gruppen;

        /// <summary>
        /// Result of the dialog. Uebernehmen sets it, while abbrBn_Click and keineBn_Click clear
        /// it.
        /// </summary>
        private Kostenstellengruppe selectedBnGruppe;

        #endregion Constructor

        #region Properties

        /// <summary>
        /// gewählte Kostenstellengruppe
        /// </summary>
        internal Kostenstellengruppe SelectedBnGruppe
        {
            get { return this.selectedBnGruppe; }
        }

        /// <summary>
        /// A null value is stored as typeof(Kostenstellengruppe), so the bindings keep their
        /// property list without an item. The getter then returns null, because a Type is not a
        /// Kostenstellengruppe.
        /// </summary>
        private Kostenstellengruppe CurrentGruppe
        {
            get { return this.bindingSource.DataSource as Kostenstellengruppe; }
            set
            {
                this.bindingSource.DataSource = value ?? (object)typeof(Kostenstellengruppe);
                this.CheckReadOnlyControls();
            }
        }

        /// <summary>
        /// Returns null when the grid has no current row (Row -1) or when the current row is not
        /// bound to a group.
        /// </summary>
        private Kostenstellengruppe SelectedGruppe
        {
            get
            {
                if (this.grid.Row < 0)
                {
                    return null;
                }
                return this.grid.Rows[this.grid.Row].DataSource as Kostenstellengruppe;
            }
        }

        /// <summary>
        /// The getter gives 0 when nothing is selected. The setter first clears the selection, then
        /// selects the first row whose group has the given Id. If no row matches, the selection
        /// stays cleared.
        /// </summary>
        private long SelectedGruppeId
        {
            get
            {
                if (this.SelectedGruppe == null)
                {
                    return 0;
                }
                return this.SelectedGruppe.Id;
            }
            set
            {
                this.grid.Select(-1, this.grid.Col, true);
                foreach (Row row in this.grid.Rows)
                {
                    Kostenstellengruppe gruppe = row.DataSource as Kostenstellengruppe;
                    if (gruppe != null && gruppe.Id == value)
                    {
                        this.grid.Select(row.Index, this.grid.Col, true);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// The setter refreshes the dependent controls only when the value really changes.
        /// </summary>
        private bool EditMode
        {
            get { return this.editMode; }
            set
            {
                if (this.editMode != value)
                {
                    this.editMode = value;
                    this.CheckEditModeControls();
                }
            }
        }
        private bool editMode;

        #endregion Properties

        #region private Methods

        /// <summary>
        /// A Type as data source gives the bindings the Nummer and Bezeichnung properties before
        /// any group exists. OnPropertyChanged writes each keystroke into the bound group at once.
        /// </summary>
        private void CreateBindings()
        {
            this.bindingSource.BeginInit();
            this.bindingSource.DataSource = typeof(Kostenstellengruppe);
            this.nummerTxt.DataBindings.Add("Text", this.bindingSource, "Nummer", false, DataSourceUpdateMode.OnPropertyChanged);
            this.bezeichnungTxt.DataBindings.Add("Text", this.bindingSource, "Bezeichnung", false, DataSourceUpdateMode.OnPropertyChanged);
            this.bindingSource.EndInit();
        }

        /// <summary>
        /// Called from Dispose, so the text boxes stop pointing at the bindingSource before the
        /// components are disposed.
        /// </summary>
        private void RemoveBindings()
        {
            this.nummerTxt.DataBindings.Clear();
            this.bezeichnungTxt.DataBindings.Clear();
        }

        #endregion private Methods

        #region Form Event

        /// <summary>
        /// Refresh paints the new title before the load, which can take time. List change events
        /// are turned off during AddRange, so the grid gets one reset instead of one notification
        /// per group. The preselection runs after the load because it needs the rows to exist. Any
        /// error is shown and the form is closed.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            if (this.forKostentraeger)
            {
                this.Text = "Kostenträgergruppen";
            }
            else
            {
                this.Text = "Kostenstellengruppen";
            }
            this.Refresh();
            try
            {
                this.Cursor = Cursors.WaitCursor;
                this.editBaseControl.Init(this.laufwerk);
                using (KostenstelleManager km = new KostenstelleManager(this.laufwerk))
                {
                    this.gruppen.RaiseListChangedEvents = false;
                    if (this.forKostentraeger)
                    {
                        this.gruppen.AddRange(km.LoadKostentraegergruppenMandant(this.mandantId).Values);
                    }
                    else
                    {
                        this.gruppen.AddRange(km.LoadKostenstellengruppenMandant(this.mandantId).Values);
                    }
                    this.gruppen.RaiseListChangedEvents = true;
                    this.gruppen.ResetBindings();
                }
                if (this.firstSelectedGruppenId > 0)
                {
                    this.SelectedGruppeId = this.firstSelectedGruppenId;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.Show(this, ex);
                this.Close();
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }
        
        /// <summary>
        /// In edit mode a close request never closes the form. It first resolves a pending edit:
        /// Cancel in the prompt or invalid data keeps the edit. It then leaves edit mode and
        /// cancels the close, so the user must close a second time.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);
            if (!e.Cancel)
            {
                if (this.EditMode)
                {
                    if (this.GruppeInEdit() != null)
                    {
                        e.Cancel = !this.GruppeSaveCheck(true);
                    }
                    if (!e.Cancel)
                    {
                        this.EditMode = false;
                        e.Cancel = true;
                    }
                }
            }
        }
        #endregion Form Event

        #region Control Event
        
        /// <summary>
        /// The number can be typed only for a group in edit whose Id is not above 0, that is, one
        /// not yet saved. For example, a group with Id 5 keeps nummerTxt read-only even while it is
        /// edited.
        /// </summary>
        private void CheckReadOnlyControls()
        {
            this.nummerTxt.ReadOnly = this.editBaseControl.ReadOnly || this.CurrentGruppe == null || this.CurrentGruppe.Id > 0;
        }

        /// <summary>
        /// Edit mode shows the toolstrip with its items and the edit panel, and hides the result
        /// buttons. The flat style makes editModeBn look pressed while the mode is on.
        /// </summary>
        private void CheckEditModeControls()
        {
            this.toolStrip.Visible = this.EditMode;
            foreach (ToolStripItem item in this.toolStrip.Items)
            {
                item.Visible = this.EditMode;
            }
            this.buttonPanel.Visible = !this.EditMode;
            this.splitContainer.Panel2Collapsed = !this.EditMode;
            this.editModeBn.FlatStyle = this.EditMode ? FlatStyle.Flat : FlatStyle.Standard;
        }

        /// <summary>
        /// Leaving edit mode first resolves the pending edit. If the user cancels the prompt or
        /// validation fails, the form stays in edit mode.
        /// </summary>
        private void editModeBn_Click(object sender, EventArgs e)
        {
            if (this.EditMode)
            {
                if (!this.GruppeSaveCheck(true))
                {
                    return;
                }
                this.GruppeEndEdit();
            }
            this.EditMode = !this.EditMode;
        }

        /// <summary>
        /// Closes without setting DialogResult to OK, so the caller sees no choice.
        /// </summary>
        private void abbrBn_Click(object sender, EventArgs e)
        {
            this.selectedBnGruppe = null;
            this.Close();
        }

        /// <summary>
        /// Ends with OK but no group, which the caller can tell apart from Abbrechen.
        /// </summary>
        private void keineBn_Click(object sender, EventArgs e)
        {
            this.selectedBnGruppe = null;
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void ueberBn_Click(object sender, EventArgs e)
        {
            this.Uebernehmen();
        }

        private void Uebernehmen()
        {
            this.selectedBnGruppe = this.SelectedGruppe;
            if (this.selectedBnGruppe == null)
            {
                MessageBox.Show(this,
                    "Bitte wählen Sie eine Gruppe zum übernehmen aus.",
                    "Keine Gruppe ausgewählt",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Information);
                return;
            }
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// The editing state lives in editBaseControl.ReadOnly: when it is false, the group shown
        /// in the fields is the one being edited.
        /// </summary>
        private Kostenstellengruppe GruppeInEdit()
        {
            if (this.editBaseControl.ReadOnly)
            {
                return null;
            }
            return this.CurrentGruppe;
        }
        
        /// <summary>
        /// A pending edit is resolved first. If the user cancels or the data is invalid, no new
        /// group is started.
        /// </summary>
        private void GruppeAdd()
        {
            if (this.GruppeSaveCheck(true))
            {
                Kostenstellengruppe kg = new Kostenstellengruppe();
                kg.IstKtr = this.forKostentraeger;
                kg.MandantId = this.mandantId;
                this.GruppeStartEdit(kg);
            }
        }
        
        /// <summary>
        /// Returns true when the caller may go on. With no edit or no change, it ends the edit and
        /// returns true. With asktForSave false, as from the save button, it skips the prompt and
        /// saves directly. Yes saves, No discards the edit, and Cancel returns false with the edit
        /// kept.
        /// </summary>
        private bool GruppeSaveCheck(bool asktForSave)
        {
            Kostenstellengruppe kg = this.GruppeInEdit();
            if (kg == null || !kg.Changed)
            {
                this.GruppeEndEdit();
                return true;
            }
            if (asktForSave)
            {
                // Brings the form to the front before the prompt, for example when the check runs
                // from OnClosing.
                this.Activate();
                switch (MessageBox.Show(this,
                    "Möchten Sie die Änderungen speichern?",
                    "Änderungen speichern?",
                    MessageBoxButtons.YesNoCancel,
                    MessageBoxIcon.Question))
                {
                    case DialogResult.Cancel:
                        return false;
                    case DialogResult.No:
                        this.GruppeEndEdit();
                        return true;
                }
            }
            try
            {
                using (ManagerPool pool = new ManagerPool(laufwerk))
                {
                    if (!this.GruppeDataValid(pool))
                    {
                        MessageBox.Show(this,
                            "Bitte Überprüfen Sie die Angaben.",
                            "Fehlerhafte Angaben",
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Information);
                        // Invalid data keeps the edit open, and the error icons set by
                        // GruppeDataValid stay visible.
                        return false;
                    }
                    // Read before SaveGruppe, so the decision rests on the Id the group had while
                    // being edited.
                    Boolean isNew = kg.Id == 0;
                    pool.GetManager<KostenstelleManager>().SaveGruppe(kg);
                    if (isNew)
                    {
                        this.gruppen.Add(kg);
                    }
                    else
                    {
                        // The edited object is a separate copy loaded by GruppeStartEdit, so it
                        // replaces the list entry that has the same Id.
                        Kostenstellengruppe refkg = null;
                        foreach (Kostenstellengruppe g in this.gruppen)
                        {
                            if (g.Id == kg.Id)
                            {
                                refkg = g;
                                break;
                            }
                        }
                        // Inserting before removing keeps the position. For example, if refkg is
                        // at index 2, kg is inserted at 2 and pushes refkg to 3, and removing
                        // refkg leaves kg at 2.
                        Int32 i = this.gruppen.IndexOf(refkg);
                        this.gruppen.Insert(i, kg);
                        this.gruppen.Remove(refkg);
                    }
                    this.SelectedGruppeId = kg.Id;
                    this.GruppeEndEdit();
                    return true;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.Show(this, ex);

                return false;
            }
        }

        /// <summary>
        /// The Id is captured before the save check, because saving can replace list entries and
        /// move the selection. The group is then loaded fresh through LoadGruppe, so edits go to
        /// that copy and a discard leaves the list entry unchanged.
        /// </summary>
        private void GruppeStartEdit()
        {
            if (this.SelectedGruppe != null)
            {
                long id = this.SelectedGruppe.Id;
                if (this.GruppeSaveCheck(true))
                {
                    try
                    {
                        this.SelectedGruppeId = id;
                        Kostenstellengruppe kg = null;
                        using (KostenstelleManager km = new KostenstelleManager(this.laufwerk))
                        {
                            kg = km.LoadGruppe(id);
                        }
                        this.GruppeStartEdit(kg);
                    }
                    catch (Exception ex)
                    {
                        ExceptionHandler.Show(this, ex);
                    }
                }
            }
        }

        /// <summary>
        /// ReadOnly is set before CurrentGruppe because the CurrentGruppe setter reads it through
        /// CheckReadOnlyControls. A null group leaves the form with nothing in edit.
        /// </summary>
        private void GruppeStartEdit(Kostenstellengruppe kg)
        {
            this.editBaseControl.ReadOnly = kg == null;
            this.CurrentGruppe = kg;
        }

        /// <summary>
        /// Errors are cleared while the group still counts as in edit, because GruppeClearErrors
        /// uses GruppeInEdit, which returns null once ReadOnly is true. The fields then go back to
        /// the selected list entry.
        /// </summary>
        private void GruppeEndEdit()
        {
            if (this.GruppeInEdit() != null)
            {
                try
                {
                    this.GruppeClearErrors();
                    this.CurrentGruppe = this.SelectedGruppe;
                    this.editBaseControl.ReadOnly = true;
                }
                catch (Exception ex)
                {
                    ExceptionHandler.Show(this, ex);
                }
            }
        }

        /// <summary>
        /// Deleting is refused while a group is in edit. After confirmation, the group is removed
        /// from the store first and then from the list.
        /// </summary>
        private void GruppeRemove()
        {
            if (this.GruppeInEdit() != null)
            {
                MessageBox.Show(this,
                    "Sie befinden sich zur Zeit in der Bearbeitung.\r\nBitte beenden Sie zuerst die Bearbeitung",
                    "In Bearbeitung",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Information);
                return;
            }
            Kostenstellengruppe kg = this.SelectedGruppe;
            if (kg != null)
            {
                try
                {
                    if (MessageBox.Show(this,
                        String.Format("Möchten Sie '{0}' löschen?", kg.Bezeichnung),
                        "Löschen?",
                        MessageBoxButtons.YesNo,
                        MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        using (KostenstelleManager km = new KostenstelleManager(this.laufwerk))
                        {
                            km.RemoveGruppe(kg.Id);
                        }
                        this.gruppen.Remove(kg);
                        // Reads the Id of the row the grid points at after the removal and selects
                        // that row again, which brings the selection back in line with the list.
                        // If the list is now empty, the Id is 0 and the selection is cleared.
                        this.SelectedGruppeId = this.SelectedGruppeId;
                    }
                }
                catch (Exception ex)
                {
                    ExceptionHandler.Show(this, ex);
                }
            }
        }

        /// <summary>
        /// Clears the binding errors of the edited group and the two field errors, even when no
        /// group is in edit.
        /// </summary>
        private void GruppeClearErrors()
        {
            if (this.GruppeInEdit() != null)
            {
                this.editBaseControl.ClearInvalidBindingErrorsEx(this.errorProvider, this.GruppeInEdit());
            }
            this.errorProvider.SetError(this.nummerTxt, String.Empty);
            this.errorProvider.SetError(this.bezeichnungTxt, String.Empty);
        }

        /// <summary>
        /// Collects every error instead of stopping at the first one. The number must be above 0
        /// and not used by another group of the same kind and mandant. For example, when group 7 is
        /// edited and ExistsGruppe returns 7, the number is its own; if it returns 9, the number is
        /// taken. A Bezeichnung is required.
        /// </summary>
        private bool GruppeDataValid(ManagerPool pool)
        {
            Kostenstellengruppe kg = this.GruppeInEdit();
            if (kg == null)
            {
                return false;
            }
            this.GruppeClearErrors();
            KostenstelleManager km = pool.GetManager<KostenstelleManager>();
            Boolean back = !this.editBaseControl.InvalidBindingFieldsEx(this.errorProvider, kg);
            if (kg.Nummer <= 0)
            {
                this.errorProvider.SetError(this.nummerTxt, "Bitte eine Nummer größer 0 angeben.");
                back = false;
            }
            else
            {
                Int64 exists = km.ExistsGruppe(kg.Nummer, kg.IstKtr, kg.MandantId);
                if (exists > 0 && exists != kg.Id)
                {
                    this.errorProvider.SetError(this.nummerTxt, "Die angegebene Nummer wird bereits verwendet.");
                    back = false;
                }
            }
            if (String.IsNullOrEmpty(kg.Bezeichnung))
            {
                this.errorProvider.SetError(this.bezeichnungTxt, "Bitte eine Bezeichnung angeben.");
                back = false;
            }
            return back;
        }

        /// <summary>
        /// Each toolstrip handler does nothing outside edit mode.
        /// </summary>
        private void newStripBn_Click(object sender, EventArgs e)
        {
            if (!this.EditMode)
            {
                return;
            }
            this.GruppeAdd();
        }

        private void editStripBn_Click(object sender, EventArgs e)
        {
            if (!this.EditMode)
            {
                return;
            }
            this.GruppeStartEdit();
        }

        private void editCancelStripBn_Click(object sender, EventArgs e)
        {
            if (!this.EditMode)
            {
                return;
            }
            this.GruppeEndEdit();
        }

        private void saveStripBn_Click(object sender, EventArgs e)
        {
            if (!this.EditMode)
            {
                return;
            }
            // Saves without asking, and the result is not needed here.
            this.GruppeSaveCheck(false);
        }

        private void deleteStripBn_Click(object sender, EventArgs e)
        {
            if (!this.EditMode)
            {
                return;
            }
            this.GruppeRemove();
        }

        private void editBaseControl_ReadOnlyChanged(object sender, EventArgs e)
        {
            this.CheckReadOnlyControls();
        }

        /// <summary>
        /// While a group is in edit, changing the row does not replace the object shown in the
        /// fields.
        /// </summary>
        private void grid_AfterSelChange(object sender, RangeEventArgs e)
        {
            if (this.grid.Row < 0)
            {
                return;
            }
            if (this.GruppeInEdit() == null)
            {
                this.CurrentGruppe = this.grid.Rows[this.grid.Row].DataSource as Kostenstellengruppe;
            }
        }

        /// <summary>
        /// In edit mode a double-click starts editing the row; otherwise it picks the row as the
        /// result.
        /// </summary>
        private void grid_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (this.EditMode)
            {
                this.GruppeStartEdit();
            }
            else
            {
                this.Uebernehmen();
            }
        }
        #endregion Control Event
    }
    #endregion Basics

    #region Designer
    partial class KostenstellenTraegerGruppeForm
    {
        #region Dispose

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.RemoveBindings();
            }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion Dispose

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(KostenstellenTraegerGruppeForm));
            splitContainer = new SplitContainer();
            grid = new Vallalia.Common.Controls.ProfessionalFlexGrid();
            editBaseControl = new Controls.Edit.EditBaseControl();
            bezeichnungLb = new Label();
            bezeichnungTxt = new TextBox();
            nummerLb = new Label();
            nummerTxt = new TextBox();
            bindingSource = new BindingSource(components);
            errorProvider = new ErrorProvider(components);
            toolStrip = new Vallalia.Common.Controls.ToolStripEx();
            newStripBn = new ToolStripButton();
            editStripBn = new ToolStripButton();
            editCancelStripBn = new ToolStripButton();
            toolStripSeparator1 = new ToolStripSeparator();
            saveStripBn = new ToolStripButton();
            toolStripSeparator2 = new ToolStripSeparator();
            deleteStripBn = new ToolStripButton();
            panel1 = new Panel();
            editModeBn = new Button();
            buttonPanel = new Panel();
            keineBn = new Button();
            ueberBn = new Button();
            abbrBn = new Button();
            splitContainer.Panel1.SuspendLayout();
            splitContainer.Panel2.SuspendLayout();
            splitContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)grid).BeginInit();
            editBaseControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)bindingSource).BeginInit();
            ((System.ComponentModel.ISupportInitialize)errorProvider).BeginInit();
            toolStrip.SuspendLayout();
            panel1.SuspendLayout();
            buttonPanel.SuspendLayout();
            SuspendLayout();
            // 
            // splitContainer
            // 
            splitContainer.Dock = DockStyle.Fill;
            splitContainer.FixedPanel = FixedPanel.Panel1;
            splitContainer.Location = new System.Drawing.Point(0, 25);
            splitContainer.Name = "splitContainer";
            // 
            // splitContainer.Panel1
            // 
            splitContainer.Panel1.Controls.Add(grid);
            // 
            // splitContainer.Panel2
            // 
            splitContainer.Panel2.Controls.Add(editBaseControl);
            splitContainer.Size = new System.Drawing.Size(544, 246);
            splitContainer.SplitterDistance = 202;
            splitContainer.TabIndex = 0;
            // 
            // grid
            // 
            grid.AllowDragging = AllowDraggingEnum.None;
            grid.AllowEditing = false;
            grid.AutoGenerateColumns = false;
            grid.AutoResize = false;
            grid.ColumnInfo = "2,0,0,0,0,85,Columns:0{Name:\"Nummer\";Caption:\"Nummer\";}\t1{Name:\"Bezeichnung\";Caption:\"Bezeichnung\";}\t";
            grid.Dock = DockStyle.Fill;
            grid.DrawMode = DrawModeEnum.OwnerDraw;
            grid.ExtendLastCol = true;
            grid.Location = new System.Drawing.Point(0, 0);
            grid.Name = "grid";
            grid.Rows.Count = 1;
            grid.Rows.DefaultSize = 17;
            grid.SelectionMode = SelectionModeEnum.Row;
            grid.Size = new System.Drawing.Size(202, 246);
            grid.StyleInfo = resources.GetString("grid.StyleInfo");
            grid.TabIndex = 0;
            grid.AfterSelChange += grid_AfterSelChange;
            grid.MouseDoubleClick += grid_MouseDoubleClick;
            // 
            // editBaseControl
            // 
            editBaseControl.Controls.Add(bezeichnungLb);
            editBaseControl.Controls.Add(bezeichnungTxt);
            editBaseControl.Controls.Add(nummerLb);
            editBaseControl.Controls.Add(nummerTxt);
            editBaseControl.Dock = DockStyle.Fill;
            editBaseControl.Headline = false;
            editBaseControl.Location = new System.Drawing.Point(0, 0);
            editBaseControl.Name = "editBaseControl";
            editBaseControl.Size = new System.Drawing.Size(338, 246);
            editBaseControl.TabIndex = 0;
            editBaseControl.Text = "editBaseControl1";
            editBaseControl.ReadOnlyChanged += editBaseControl_ReadOnlyChanged;
            // 
            // bezeichnungLb
            // 
            bezeichnungLb.AutoSize = true;
            bezeichnungLb.Location = new System.Drawing.Point(3, 41);
            bezeichnungLb.Name = "bezeichnungLb";
            bezeichnungLb.Size = new System.Drawing.Size(69, 13);
            bezeichnungLb.TabIndex = 2;
            bezeichnungLb.Text = "Bezeichnung";
            // 
            // bezeichnungTxt
            // 
            bezeichnungTxt.Location = new System.Drawing.Point(106, 38);
            bezeichnungTxt.MaxLength = 50;
            bezeichnungTxt.Name = "bezeichnungTxt";
            bezeichnungTxt.Size = new System.Drawing.Size(169, 20);
            bezeichnungTxt.TabIndex = 3;
            // 
            // nummerLb
            // 
            nummerLb.AutoSize = true;
            nummerLb.Location = new System.Drawing.Point(3, 15);
            nummerLb.Name = "nummerLb";
            nummerLb.Size = new System.Drawing.Size(46, 13);
            nummerLb.TabIndex = 0;
            nummerLb.Text = "Nummer";
            // 
            // nummerTxt
            // 
            nummerTxt.Location = new System.Drawing.Point(106, 12);
            nummerTxt.Name = "nummerTxt";
            nummerTxt.Size = new System.Drawing.Size(169, 20);
            nummerTxt.TabIndex = 1;
            // 
            // errorProvider
            // 
            errorProvider.ContainerControl = this;
            // 
            // toolStrip
            // 
            toolStrip.GripStyle = ToolStripGripStyle.Hidden;
            toolStrip.Items.AddRange(new ToolStripItem[] { newStripBn, editStripBn, editCancelStripBn, toolStripSeparator1, saveStripBn, toolStripSeparator2, deleteStripBn });
            toolStrip.Location = new System.Drawing.Point(0, 0);
            toolStrip.Name = "toolStrip";
            toolStrip.Size = new System.Drawing.Size(544, 25);
            toolStrip.TabIndex = 0;
            toolStrip.Text = "toolStrip1";
            // 
            // newStripBn
            // 
            newStripBn.DisplayStyle = ToolStripItemDisplayStyle.Image;
            newStripBn.Image = Properties.Resources.NewDocument;
            newStripBn.ImageTransparentColor = Color.Magenta;
            newStripBn.Name = "newStripBn";
            newStripBn.Size = new System.Drawing.Size(23, 22);
            newStripBn.Text = "Neu anlegen";
            newStripBn.Click += newStripBn_Click;
            // 
            // editStripBn
            // 
            editStripBn.DisplayStyle = ToolStripItemDisplayStyle.Image;
            editStripBn.Image = Properties.Resources.doc_edit;
            editStripBn.ImageTransparentColor = Color.Magenta;
            editStripBn.Name = "editStripBn";
            editStripBn.Size = new System.Drawing.Size(23, 22);
            editStripBn.Text = "Bearbeiten";
            editStripBn.Click += editStripBn_Click;
            // 
            // editCancelStripBn
            // 
            editCancelStripBn.DisplayStyle = ToolStripItemDisplayStyle.Image;
            editCancelStripBn.Image = Properties.Resources.doc_editCancel;
            editCancelStripBn.ImageTransparentColor = Color.Magenta;
            editCancelStripBn.Name = "editCancelStripBn";
            editCancelStripBn.Size = new System.Drawing.Size(23, 22);
            editCancelStripBn.Text = "Bearbeitung abbrechen";
            editCancelStripBn.Click += editCancelStripBn_Click;
            // 
            // toolStripSeparator1
            // 
            toolStripSeparator1.Name = "toolStripSeparator1";
            toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // saveStripBn
            // 
            saveStripBn.DisplayStyle = ToolStripItemDisplayStyle.Image;
            saveStripBn.Image = Properties.Resources.doc_save;
            saveStripBn.ImageTransparentColor = Color.Magenta;
            saveStripBn.Name = "saveStripBn";
            saveStripBn.Size = new System.Drawing.Size(23, 22);
            saveStripBn.Text = "Speichern";
            saveStripBn.Click += saveStripBn_Click;
            // 
            // toolStripSeparator2
            // 
            toolStripSeparator2.Name = "toolStripSeparator2";
            toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // deleteStripBn
            // 
            deleteStripBn.DisplayStyle = ToolStripItemDisplayStyle.Image;
            deleteStripBn.Image = Properties.Resources.Delete;
            deleteStripBn.ImageTransparentColor = Color.Magenta;
            deleteStripBn.Name = "deleteStripBn";
            deleteStripBn.Size = new System.Drawing.Size(23, 22);
            deleteStripBn.Text = "Löschen";
            deleteStripBn.Click += deleteStripBn_Click;
            // 
            // panel1
            // 
            panel1.Controls.Add(editModeBn);
            panel1.Controls.Add(buttonPanel);
            panel1.Dock = DockStyle.Bottom;
            panel1.Location = new System.Drawing.Point(0, 271);
            panel1.Name = "panel1";
            panel1.Size = new System.Drawing.Size(544, 41);
            panel1.TabIndex = 1;
            // 
            // editModeBn
            // 
            editModeBn.Location = new System.Drawing.Point(12, 6);
            editModeBn.Name = "editModeBn";
            editModeBn.Size = new System.Drawing.Size(127, 23);
            editModeBn.TabIndex = 1;
            editModeBn.Text = "Bearbeitungsmodus";
            editModeBn.UseVisualStyleBackColor = true;
            editModeBn.Click += editModeBn_Click;
            // 
            // buttonPanel
            // 
            buttonPanel.Controls.Add(keineBn);
            buttonPanel.Controls.Add(ueberBn);
            buttonPanel.Controls.Add(abbrBn);
            buttonPanel.Dock = DockStyle.Right;
            buttonPanel.Location = new System.Drawing.Point(206, 0);
            buttonPanel.Name = "buttonPanel";
            buttonPanel.Size = new System.Drawing.Size(338, 41);
            buttonPanel.TabIndex = 0;
            // 
            // keineBn
            // 
            keineBn.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            keineBn.Location = new System.Drawing.Point(26, 6);
            keineBn.Name = "keineBn";
            keineBn.Size = new System.Drawing.Size(75, 23);
            keineBn.TabIndex = 2;
            keineBn.Text = "Keine";
            keineBn.UseVisualStyleBackColor = true;
            keineBn.Click += keineBn_Click;
            // 
            // ueberBn
            // 
            ueberBn.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            ueberBn.Location = new System.Drawing.Point(146, 6);
            ueberBn.Name = "ueberBn";
            ueberBn.Size = new System.Drawing.Size(99, 23);
            ueberBn.TabIndex = 1;
            ueberBn.Text = "Übernehmen";
            ueberBn.UseVisualStyleBackColor = true;
            ueberBn.Click += ueberBn_Click;
            // 
            // abbrBn
            // 
            abbrBn.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            abbrBn.Location = new System.Drawing.Point(251, 6);
            abbrBn.Name = "abbrBn";
            abbrBn.Size = new System.Drawing.Size(75, 23);
            abbrBn.TabIndex = 0;
            abbrBn.Text = "Abbrechen";
            abbrBn.UseVisualStyleBackColor = true;
            abbrBn.Click += abbrBn_Click;
            // 
            // KostenstellenTraegerGruppeForm
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(544, 312);
            Controls.Add(splitContainer);
            Controls.Add(toolStrip);
            Controls.Add(panel1);
            MinimumSize = new System.Drawing.Size(560, 350);
            Name = "KostenstellenTraegerGruppeForm";
            ShowIcon = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "KostenstellenTraegerGruppeForm";
            splitContainer.Panel1.ResumeLayout(false);
            splitContainer.Panel2.ResumeLayout(false);
            splitContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)grid).EndInit();
            editBaseControl.ResumeLayout(false);
            editBaseControl.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)bindingSource).EndInit();
            ((System.ComponentModel.ISupportInitialize)errorProvider).EndInit();
            toolStrip.ResumeLayout(false);
            toolStrip.PerformLayout();
            panel1.ResumeLayout(false);
            buttonPanel.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion Windows Form Designer generated code

        #region Windows Form Designer Controls

        private System.ComponentModel.IContainer components;
        private SplitContainer splitContainer;
        /// <summary>
        /// Its ReadOnly flag holds the editing state that GruppeInEdit reads, and its
        /// ReadOnlyChanged event refreshes nummerTxt.
        /// </summary>
        private Controls.Edit.EditBaseControl editBaseControl;
        private Vallalia.Common.Controls.ProfessionalFlexGrid grid;
        private Label bezeichnungLb;
        private TextBox bezeichnungTxt;
        private Label nummerLb;
        private TextBox nummerTxt;
        /// <summary>
        /// Its data is CurrentGruppe, or the group type when no group is shown.
        /// </summary>
        private BindingSource bindingSource;
        private ErrorProvider errorProvider;
        private Vallalia.Common.Controls.ToolStripEx toolStrip;
        private ToolStripButton newStripBn;
        private ToolStripButton editStripBn;
        private ToolStripButton editCancelStripBn;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton saveStripBn;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripButton deleteStripBn;
        private Panel panel1;
        private Panel buttonPanel;
        private Button abbrBn;
        private Button keineBn;
        private Button ueberBn;
        private Button editModeBn;

        #endregion Windows Form Designer Controls
    }
    #endregion Designer
}
