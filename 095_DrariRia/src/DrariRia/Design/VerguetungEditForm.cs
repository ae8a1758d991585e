/*
 * Edits the dated compensation entries of one Geschaeftsfuehrer in a grid and a detail panel below
 * it. Init clones the current entries as a backup, wraps each entry in a DisplayVerguetung and
 * loads the wrappers into the grid's list. Selecting a row points verguetungBindingSource at that
 * wrapper, so the text boxes write straight into the underlying entry. The OK button only closes
 * the dialog, while Abbrechen replaces the entries with the backup clones. Call Init after
 * construction and before showing the form.
 */
using Vallalia;
namespace DrariRia.Design
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Globalization;
    using System.Windows.Forms;

    using C1.Win.C1FlexGrid;

    using Vallalia.BusinessObjects;
    using Vallalia.Common;
    using Vallalia.Common.Controls;
    using Vallalia.ComponentModel;
    using DrariRia.Controls.Edit;

    /// <summary>
    /// Modal dialog whose edits land in the Geschaeftsfuehrer passed to Init; cancelling restores
    /// the state that Init captured.
    /// </summary>
    internal class VerguetungEditForm : Form
    {
        /// <summary>
        /// Set by Init; CheckEditable and abbrechenBn_Click dereference it without a null check,
        /// and Init reads gf.Verguetung before storing it, so Init needs a non-null argument.
        /// </summary>
        internal Geschaeftsfuehrer geschaeftsfuehrer;
        /// <summary>
        /// Data source of verguetungGrid, holding one wrapper per entry; VerguetungDisplay
        /// re-applies DeletedFilter to it after every add, remove or selection change.
        /// </summary>
        private readonly Vallalia.ComponentModel.BindingListView<DisplayVerguetung> bindListVerguetung;
        /// <summary>
        /// Grid index of the "GueltigAb" column; OfInterest uses it to limit the date handling in
        /// the grid events to that column.
        /// </summary>
        private readonly int colVerguetungGueltigAb;
        /// <summary>
        /// Deep copies taken in Init, so that edits made through the wrappers (which change the
        /// live entries) can be undone on cancel.
        /// </summary>
        private StichtagZuordnungCollection<GeschaeftsfuhrerVerguetung> backupVerguetung;
        private IContainer components;
        private EditBaseControl editBaseControl1;
        private SplitContainer datenSplitContainer;
        private ProfessionalFlexGrid verguetungGrid;
        private ToolStripEx verguetungToolStrip;
        private ToolStripButton verguetungAddStripn;
        private ToolStripButton verguetungRemoveStripBn;
        private EditBaseControl editVerguetungControl;
        private Label label5;
        private TextBox tantiemenProzentTxt;
        private Label label6;
        private Label tantiemenLb;
        private TextBox tantiemenTxt;
        private Label label4;
        private TextBox ausschuettungProzentTxt;
        private Label label3;
        private Label ausschuettungLb;
        private TextBox ausschuettungTxt;
        private Label kapitalGueltigAbLb;
        private TextBox verguetungGueltigAbTxt;
        private BindingSource verguetungBindingSource;
        private BindingSource datenBindingSource;
        private Button okBn;
        private Button abbrechenBn;

        public VerguetungEditForm()
        {
            this.InitializeComponent();

            this.BackColor = VallaliaColorTable.StammBackColor;

            // Must run after InitializeComponent, because the bindings attach to text boxes and
            // binding sources created there.
            this.CreateBindings();

            // Read only after InitializeComponent, because the column layout comes from the
            // ColumnInfo resource loaded there; a missing "GueltigAb" column would make this
            // lookup fail.
            this.colVerguetungGueltigAb = this.verguetungGrid.Cols["GueltigAb"].Index;

            this.bindListVerguetung = new Vallalia.ComponentModel.BindingListView<DisplayVerguetung>();
            this.verguetungGrid.DataSource = this.bindListVerguetung;
        }

        /// <summary>
        /// Wrapper behind the grid's current row, or null when no row is current (Row is -1).
        /// </summary>
        private DisplayVerguetung SelectedVerguetung
        {
            get
            {
                return this.verguetungGrid.Row > -1
                           ? this.verguetungGrid.Rows[this.verguetungGrid.Row].DataSource as DisplayVerguetung
                           : null;
            }

            // Finds the row whose DataSource is the same wrapper reference and selects it while
            // keeping the current column; if no row matches, the selection stays unchanged.
            set
            {
                foreach (Row row in this.verguetungGrid.Rows)
                {
                    if (row.DataSource == value)
                    {
                        this.verguetungGrid.Select(row.Index, this.verguetungGrid.Col, true);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Resets the dialog to a Geschaeftsfuehrer: it backs up the entries, binds the header
        /// data, rebuilds the grid list and then sets whether the detail panel is enabled.
        /// </summary>
        public void Init(Geschaeftsfuehrer gf)
        {
            this.backupVerguetung = new StichtagZuordnungCollection<GeschaeftsfuhrerVerguetung>();

            foreach (StichtagZuordnung<GeschaeftsfuhrerVerguetung> szu in gf.Verguetung)
            {
                // Clones are stored, not references, because the wrappers below edit the original
                // entries in place.
                this.backupVerguetung.Add((StichtagZuordnung<GeschaeftsfuhrerVerguetung>)szu.Clone());
            }

            this.geschaeftsfuehrer = gf;
            // The typeof fallback keeps the binding source's property schema when there is no
            // object to bind.
            this.datenBindingSource.DataSource = this.geschaeftsfuehrer ?? (object)typeof(Geschaeftsfuehrer);

            this.bindListVerguetung.Clear();

            if (this.geschaeftsfuehrer != null)
            {
                // List-change events are off during the bulk add and sort, so the grid refreshes
                // once through ResetBindings instead of once per entry.
                this.bindListVerguetung.RaiseListChangedEvents = false;
                foreach (StichtagZuordnung<GeschaeftsfuhrerVerguetung> tw in this.geschaeftsfuehrer.Verguetung)
                {
                    this.bindListVerguetung.Add(new DisplayVerguetung(this.geschaeftsfuehrer, tw));
                }

                this.bindListVerguetung.Sort();

                this.bindListVerguetung.RaiseListChangedEvents = true;
                this.bindListVerguetung.ResetBindings();
            }

            this.CheckEditable();

            this.Invalidate();
        }

        /// <summary>
        /// Binds the detail text boxes to the current wrapper. All bindings use OnValidation, so a
        /// value is written back only when its box validates. The amount fields show N2 and parse
        /// with bindingBetrag_Parse. The percentage fields use bindingProzent_Format and
        /// bindingProzent_Parse to convert between the stored fraction and the displayed percent.
        /// </summary>
        private void CreateBindings()
        {
            var intBindings2 = new List<Binding>();
            var intBindings = new List<Binding>();

            this.datenBindingSource.DataSource = typeof(Geschaeftsfuehrer);
            this.verguetungBindingSource.DataSource = typeof(DisplayVerguetung);

            // BeginInit and EndInit wrap the setup of both sources so that they leave
            // initialisation together once every binding exists.
            this.datenBindingSource.BeginInit();
            this.verguetungBindingSource.BeginInit();

            Binding bnd = this.verguetungGueltigAbTxt.DataBindings.Add(
                "Text", this.verguetungBindingSource,
                "GueltigAb", true, DataSourceUpdateMode.OnValidation);
            // bindingGueltig_Format shows the MinValue placeholder of a new entry and an
            // open-ended MaxValue as an empty box.
            bnd.Format += this.bindingGueltig_Format;

            intBindings.Add(
                this.tantiemenTxt.DataBindings.Add(
                    "Text", this.verguetungBindingSource, "Tantiemen", true,
                    DataSourceUpdateMode.OnValidation, null, "N2"));
            intBindings2.Add(
                this.tantiemenProzentTxt.DataBindings.Add(
                    "Text", this.verguetungBindingSource, "TantiemenProzent", true,
                    DataSourceUpdateMode.OnValidation));

            intBindings.Add(
                this.ausschuettungTxt.DataBindings.Add(
                    "Text", this.verguetungBindingSource, "Ausschuettung", true,
                    DataSourceUpdateMode.OnValidation, null, "N2"));
            intBindings2.Add(
                this.ausschuettungProzentTxt.DataBindings.Add(
                    "Text", this.verguetungBindingSource, "AusschuettungProzent", true,
                    DataSourceUpdateMode.OnValidation));

            foreach (Binding item in intBindings2)
            {
                item.Format += this.bindingProzent_Format;
                item.Parse += this.bindingProzent_Parse;
            }

            foreach (Binding item in intBindings)
            {
                item.Parse += this.bindingBetrag_Parse;
            }

            this.datenBindingSource.EndInit();
            this.verguetungBindingSource.EndInit();
        }

        /// <summary>
        /// Enables the detail panel only if at least one entry in the Geschaeftsfuehrer's list is
        /// not flagged Geloescht. Removing the last visible entry therefore disables it, whether
        /// that entry was flagged or taken out of the list.
        /// </summary>
        private void CheckEditable()
        {
            if (this.geschaeftsfuehrer.Verguetung.FindAll(
                    gv => { return !gv.Geloescht; }).Count < 1)
            {
                this.editVerguetungControl.Enabled = false;
            }
            else
            {
                this.editVerguetungControl.Enabled = true;
            }
        }

        /// <summary>
        /// Clears the live entry list and refills it with the Init clones through AddVerguetungen,
        /// with each clone's Changed flag reset first. Setting DialogResult then closes the modal
        /// dialog.
        /// </summary>
        private void abbrechenBn_Click(object sender, EventArgs e)
        {
            this.geschaeftsfuehrer.Verguetung.Clear();
            foreach (StichtagZuordnung<GeschaeftsfuhrerVerguetung> item in this.backupVerguetung)
            {
                item.Changed = false;
                this.geschaeftsfuehrer.AddVerguetungen(item);
            }

            this.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Redraws the grid so that its row shows values just typed into the detail boxes, such as
        /// the derived display columns.
        /// </summary>
        private void verguetungBindingSource_CurrentItemChanged(object sender, EventArgs e)
        {
            this.verguetungGrid.Invalidate();
        }

        /// <summary>
        /// Refreshes the grid filter and then rebinds the detail boxes to the selected wrapper.
        /// When nothing is selected it falls back to the type, which leaves the boxes empty but
        /// bound.
        /// </summary>
        private void VerguetungDisplay()
        {
            this.bindListVerguetung.ApplyCustomFilter(new DeletedFilter<DisplayVerguetung>());
            this.verguetungBindingSource.DataSource = this.SelectedVerguetung
                                                      ?? (object)typeof(DisplayVerguetung);
        }

        /// <summary>
        /// Creates an entry running from DateTime.MinValue to DateTime.MaxValue. The MinValue start
        /// acts as "not yet set": the grid draws it blank and its editor opens on today's date. The
        /// new wrapper is then selected, so the detail boxes edit it at once.
        /// </summary>
        private void VerguetungAdd()
        {
            if (this.geschaeftsfuehrer != null)
            {
                StichtagZuordnung<GeschaeftsfuhrerVerguetung> szu =
                    this.geschaeftsfuehrer.AddVerguetung(
                        new GeschaeftsfuhrerVerguetung(), DateTime.MinValue, DateTime.MaxValue);

                var dispVerguetung = new DisplayVerguetung(this.geschaeftsfuehrer, szu);
                this.bindListVerguetung.Add(dispVerguetung);
                this.SelectedVerguetung = dispVerguetung;
                this.VerguetungDisplay();
            }
        }

        /// <summary>
        /// Deletes the selected entry through RemoveVerguetung, which either flags it or removes it
        /// outright, and then drops its wrapper from the grid list.
        /// </summary>
        private void VerguetungRemove()
        {
            // only if existing
            if (this.geschaeftsfuehrer != null)
            {
                DisplayVerguetung szu = this.SelectedVerguetung;
                if (szu != null)
                {
                    szu.RemoveVerguetung();
                    this.bindListVerguetung.Remove(szu);
                    this.VerguetungDisplay();
                }
            }
        }

        /// <summary>
        /// CheckEditable runs after the add, because the first entry is what enables the detail
        /// panel.
        /// </summary>
        private void verguetungAddStripn_Click(object sender, EventArgs e)
        {
            this.VerguetungAdd();
            this.CheckEditable();
        }

        /// <summary>
        /// CheckEditable runs after the remove, because removing the last visible entry disables
        /// the detail panel.
        /// </summary>
        private void verguetungRemoveStripBn_Click(object sender, EventArgs e)
        {
            this.VerguetungRemove();
            this.CheckEditable();
        }

        private void verguetungGrid_AfterSelChange(object sender, RangeEventArgs e)
        {
            this.VerguetungDisplay();
        }

        /// <summary>
        /// Only takes effect because the grid's DrawMode is OwnerDraw. It blanks GueltigAb cells
        /// whose text parses to the MinValue placeholder date; non-empty text is parsed with the
        /// current culture.
        /// </summary>
        private void grid_OwnerDrawCell(object sender, OwnerDrawCellEventArgs e)
        {
            var flexi = (ProfessionalFlexGrid)sender;

            if (!this.OfInterest(flexi, e.Row, e.Col))
            {
                return;
            }

            if (e.Text != string.Empty)
            {
                var date = DateTime.Parse(e.Text);
                if (date.Date == DateTime.MinValue.Date)
                {
                    e.Text = string.Empty;
                }
            }
        }

        /// <summary>
        /// When editing of a GueltigAb cell starts, a placeholder date in the editor is replaced
        /// with today's date in dd.MM.yyyy form. For example, the first edit of a newly added row
        /// opens with today's date.
        /// </summary>
        private void grid_SetupEditor(object sender, RowColEventArgs e)
        {
            var flexi = (ProfessionalFlexGrid)sender;

            if (!this.OfInterest(flexi, e.Row, e.Col))
            {
                return;
            }

            var date = DateTime.Parse(flexi.Editor.Text);
            if (date.Date == DateTime.MinValue.Date)
            {
                date = DateTime.Now;
            }

            flexi.Editor.Text = date.ToString("dd.MM.yyyy");
        }

        private void grid_ValidateEdit(object sender, ValidateEditEventArgs e)
        {
            DateTime date;
            var flexi = (ProfessionalFlexGrid)sender;

            if (!this.OfInterest(flexi, e.Row, e.Col))
            {
                return;
            }

            DateTime.TryParseExact(
                flexi.Editor.Text, new[] { "ddMMyy", "ddMMyyyy", "dd.MM.yy", "dd.MM.yyyy" }, null,
                DateTimeStyles.None, out date);
        }

        /// <summary>
        /// After a grid cell edit, focus moves to the Tantiemen amount box in the detail panel.
        /// </summary>
        private void verguetungGrid_AfterEdit(object sender, RowColEventArgs e)
        {
            this.tantiemenTxt.Focus();
        }

        /// <summary>
        /// True only for data rows in the GueltigAb column: the row index is not negative and the
        /// row has a DataSource wrapper.
        /// </summary>
        private bool OfInterest(ProfessionalFlexGrid flexi, int row, int col)
        {
            if (row < 0 || col != this.colVerguetungGueltigAb)
            {
                return false;
            }

            if (flexi.Rows[row].DataSource == null)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// A date of DateTime.MaxValue or the DateTime.MinValue placeholder is shown as an empty field.
        /// </summary>
        private void bindingGueltig_Format(object sender, ConvertEventArgs e)
        {
            if (e.Value is DateTime time)
            {
                if (time.Date == DateTime.MaxValue.Date || time.Date == DateTime.MinValue.Date)
                {
                    e.Value = null;
                }
            }
        }

        /// <summary>
        /// Text without a comma is divided by 100, for example "512" becomes 5.12. Text with a
        /// comma is left for the binding's default parsing. Empty text is left unchanged, and text
        /// that fails TryParse becomes 0.
        /// </summary>
        private void bindingBetrag_Parse(object sender, ConvertEventArgs e)
        {
            // Von der Oberfläche wird immer nur der Wert ohne Nachkommastellen gegeben.
            // Z.B.: Eingabe 5,12 - Wert von Oberfläche ist 512
            var strVal = e.Value as string;

            if (!String.IsNullOrEmpty(strVal)
                && strVal.IndexOf(",", StringComparison.OrdinalIgnoreCase) < 0)
            {
                decimal.TryParse(strVal, out decimal val);
                e.Value = val / 100;
            }
        }

        /// <summary>
        /// Percentages are stored as fractions, so 0.15 is shown as 15 with four decimals in the
        /// current culture's number format.
        /// </summary>
        private void bindingProzent_Format(object sender, ConvertEventArgs e)
        {
            if (e.Value is decimal)
            {
                // Anzeige mit 4 Nachkommastellen
                e.Value = (((decimal)e.Value) * 100).ToString("N4");
            }
        }

        /// <summary>
        /// Every path divides by 100 once more to turn the shown percent into the stored fraction.
        /// "1500" becomes 15 and then 0.15; "15,00" in a culture that uses a comma as decimal
        /// separator parses to 15 and also ends as 0.15. Text that fails TryParse becomes 0.
        /// </summary>
        private void bindingProzent_Parse(object sender, ConvertEventArgs e)
        {
            // Von der Oberfläche wird immer nur der Wert ohne Nachkommastellen gegeben.
            // Z.B.: Eingabe 15,00 - Wert von Oberfläche ist 0,15
            string strVal = e.Value as string;
            if (!String.IsNullOrEmpty(strVal))
            {
                decimal val = 0;

                if (strVal.IndexOf(",", StringComparison.OrdinalIgnoreCase) < 0)
                {
                    decimal.TryParse(strVal, out val);
                    val = val / 100;
                }
                else
                {
                    decimal.TryParse(strVal, out val);
                }

                e.Value = val / 100;
            }
        }

        /// <summary>
        /// Disposes the designer container, which also owns the two binding sources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-generated layout and event wiring. The grid's columns and styles come from
        /// resources, and okBn closes the dialog through its DialogResult alone, with no handler.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources =
                new System.ComponentModel.ComponentResourceManager(typeof(VerguetungEditForm));
            this.verguetungBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.datenBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.okBn = new System.Windows.Forms.Button();
            this.abbrechenBn = new System.Windows.Forms.Button();
            this.editBaseControl1 = new DrariRia.Controls.Edit.EditBaseControl();
            this.datenSplitContainer = new System.Windows.Forms.SplitContainer();
            this.verguetungGrid = new Vallalia.Common.Controls.ProfessionalFlexGrid();
            this.verguetungToolStrip = new Vallalia.Common.Controls.ToolStripEx();
            this.verguetungAddStripn = new System.Windows.Forms.ToolStripButton();
            this.verguetungRemoveStripBn = new System.Windows.Forms.ToolStripButton();
            this.editVerguetungControl = new DrariRia.Controls.Edit.EditBaseControl();
            this.label5 = new System.Windows.Forms.Label();
            this.tantiemenProzentTxt = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.tantiemenLb = new System.Windows.Forms.Label();
            this.tantiemenTxt = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.ausschuettungProzentTxt = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.ausschuettungLb = new System.Windows.Forms.Label();
            this.ausschuettungTxt = new System.Windows.Forms.TextBox();
            this.kapitalGueltigAbLb = new System.Windows.Forms.Label();
            this.verguetungGueltigAbTxt = new System.Windows.Forms.TextBox();
            ((System.ComponentModel.ISupportInitialize)(this.verguetungBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.datenBindingSource)).BeginInit();
            this.editBaseControl1.SuspendLayout();
            this.datenSplitContainer.Panel1.SuspendLayout();
            this.datenSplitContainer.Panel2.SuspendLayout();
            this.datenSplitContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.verguetungGrid)).BeginInit();
            this.verguetungToolStrip.SuspendLayout();
            this.editVerguetungControl.SuspendLayout();
            this.SuspendLayout();
            // 
            // verguetungBindingSource
            // 
            this.verguetungBindingSource.DataSource = typeof(DrariRia.Design.VerguetungEditForm.DisplayVerguetung);
            this.verguetungBindingSource.CurrentItemChanged += new System.EventHandler(this.verguetungBindingSource_CurrentItemChanged);
            // 
            // datenBindingSource
            // 
            this.datenBindingSource.DataSource = typeof(DrariRia.Geschaeftsfuehrer);
            // 
            // okBn
            // 
            this.okBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.okBn.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okBn.Location = new System.Drawing.Point(296, 227);
            this.okBn.Name = "okBn";
            this.okBn.Size = new System.Drawing.Size(80, 23);
            this.okBn.TabIndex = 3;
            this.okBn.Text = "Übernehmen";
            this.okBn.UseVisualStyleBackColor = true;
            // 
            // abbrechenBn
            // 
            this.abbrechenBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.abbrechenBn.Location = new System.Drawing.Point(382, 227);
            this.abbrechenBn.Name = "abbrechenBn";
            this.abbrechenBn.Size = new System.Drawing.Size(80, 23);
            this.abbrechenBn.TabIndex = 4;
            this.abbrechenBn.Text = "Abbrechen";
            this.abbrechenBn.UseVisualStyleBackColor = true;
            this.abbrechenBn.Click += new System.EventHandler(this.abbrechenBn_Click);
            // 
            // editBaseControl1
            // 
            this.editBaseControl1.Controls.Add(this.datenSplitContainer);
            this.editBaseControl1.Dock = System.Windows.Forms.DockStyle.Top;
            this.editBaseControl1.KeyActionEnterLikeTab = true;
            this.editBaseControl1.Location = new System.Drawing.Point(0, 0);
            this.editBaseControl1.Name = "editBaseControl1";
            this.editBaseControl1.Size = new System.Drawing.Size(474, 224);
            this.editBaseControl1.TabIndex = 2;
            this.editBaseControl1.Text = "Vergütung";
            // 
            // datenSplitContainer
            // 
            this.datenSplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.datenSplitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.datenSplitContainer.Location = new System.Drawing.Point(0, 19);
            this.datenSplitContainer.Name = "datenSplitContainer";
            this.datenSplitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // datenSplitContainer.Panel1
            // 
            this.datenSplitContainer.Panel1.Controls.Add(this.verguetungGrid);
            this.datenSplitContainer.Panel1.Controls.Add(this.verguetungToolStrip);
            // 
            // datenSplitContainer.Panel2
            // 
            this.datenSplitContainer.Panel2.Controls.Add(this.editVerguetungControl);
            this.datenSplitContainer.Size = new System.Drawing.Size(474, 205);
            this.datenSplitContainer.SplitterDistance = 120;
            this.datenSplitContainer.TabIndex = 1;
            // 
            // verguetungGrid
            // 
            this.verguetungGrid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.verguetungGrid.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.verguetungGrid.AutoGenerateColumns = false;
            this.verguetungGrid.AutoResize = false;
            this.verguetungGrid.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.FixedSingle;
            this.verguetungGrid.ColumnInfo = resources.GetString("verguetungGrid.ColumnInfo");
            this.verguetungGrid.Cursor = System.Windows.Forms.Cursors.Default;
            this.verguetungGrid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.verguetungGrid.ExtendLastCol = true;
            this.verguetungGrid.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.MoveDown;
            this.verguetungGrid.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveDown;
            this.verguetungGrid.Location = new System.Drawing.Point(0, 28);
            this.verguetungGrid.Name = "verguetungGrid";
            this.verguetungGrid.Rows.Count = 1;
            this.verguetungGrid.Rows.DefaultSize = 17;
            this.verguetungGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
            this.verguetungGrid.Size = new System.Drawing.Size(474, 69);
            this.verguetungGrid.StyleInfo = resources.GetString("verguetungGrid.StyleInfo");
            this.verguetungGrid.TabIndex = 0;
            this.verguetungGrid.AfterSelChange += new C1.Win.C1FlexGrid.RangeEventHandler(this.verguetungGrid_AfterSelChange);
            this.verguetungGrid.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.verguetungGrid_AfterEdit);
            this.verguetungGrid.SetupEditor += new C1.Win.C1FlexGrid.RowColEventHandler(this.grid_SetupEditor);
            this.verguetungGrid.OwnerDrawCell += new C1.Win.C1FlexGrid.OwnerDrawCellEventHandler(this.grid_OwnerDrawCell);
            // 
            // verguetungToolStrip
            // 
            this.verguetungToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.verguetungToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.verguetungAddStripn,
            this.verguetungRemoveStripBn});
            this.verguetungToolStrip.Location = new System.Drawing.Point(0, 0);
            this.verguetungToolStrip.Name = "verguetungToolStrip";
            this.verguetungToolStrip.Size = new System.Drawing.Size(474, 25);
            this.verguetungToolStrip.TabIndex = 0;
            this.verguetungToolStrip.Text = "toolStrip1";
            // 
            // verguetungAddStripn
            // 
            this.verguetungAddStripn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.verguetungAddStripn.Image = global::Vallalia.Properties.Resources.NewDocument;
            this.verguetungAddStripn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.verguetungAddStripn.Name = "verguetungAddStripn";
            this.verguetungAddStripn.Size = new System.Drawing.Size(23, 22);
            this.verguetungAddStripn.Text = "Neue Vergütung aufnehmen";
            this.verguetungAddStripn.Click += new System.EventHandler(this.verguetungAddStripn_Click);
            // 
            // verguetungRemoveStripBn
            // 
            this.verguetungRemoveStripBn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.verguetungRemoveStripBn.Image = global::Vallalia.Properties.Resources.Delete;
            this.verguetungRemoveStripBn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.verguetungRemoveStripBn.Name = "verguetungRemoveStripBn";
            this.verguetungRemoveStripBn.Size = new System.Drawing.Size(23, 22);
            this.verguetungRemoveStripBn.Text = "Vergütung entfernen";
            this.verguetungRemoveStripBn.Click += new System.EventHandler(this.verguetungRemoveStripBn_Click);
            // 
            // editVerguetungControl
            // 
            this.editVerguetungControl.AutoScroll = true;
            this.editVerguetungControl.Controls.Add(this.label5);
            this.editVerguetungControl.Controls.Add(this.tantiemenProzentTxt);
            this.editVerguetungControl.Controls.Add(this.label6);
            this.editVerguetungControl.Controls.Add(this.tantiemenLb);
            this.editVerguetungControl.Controls.Add(this.tantiemenTxt);
            this.editVerguetungControl.Controls.Add(this.label4);
            this.editVerguetungControl.Controls.Add(this.ausschuettungProzentTxt);
            this.editVerguetungControl.Controls.Add(this.label3);
            this.editVerguetungControl.Controls.Add(this.ausschuettungLb);
            this.editVerguetungControl.Controls.Add(this.ausschuettungTxt);
            this.editVerguetungControl.Controls.Add(this.kapitalGueltigAbLb);
            this.editVerguetungControl.Controls.Add(this.verguetungGueltigAbTxt);
            this.editVerguetungControl.Headline = false;
            this.editVerguetungControl.Location = new System.Drawing.Point(0, 0);
            this.editVerguetungControl.Name = "editVerguetungControl";
            this.editVerguetungControl.Size = new System.Drawing.Size(474, 72);
            this.editVerguetungControl.TabIndex = 0;
            this.editVerguetungControl.Text = "editBaseControl2";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(437, 55);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(15, 13);
            this.label5.TabIndex = 6;
            this.label5.Text = "%";
            // 
            // tantiemenProzentTxt
            // 
            this.tantiemenProzentTxt.Location = new System.Drawing.Point(329, 26);
            this.tantiemenProzentTxt.Name = "tantiemenProzentTxt";
            this.tantiemenProzentTxt.Size = new System.Drawing.Size(102, 20);
            this.tantiemenProzentTxt.TabIndex = 5;
            this.tantiemenProzentTxt.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(275, 29);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(30, 13);
            this.label6.TabIndex = 4;
            this.label6.Text = "EUR";
            // 
            // tantiemenLb
            // 
            this.tantiemenLb.AutoSize = true;
            this.tantiemenLb.Location = new System.Drawing.Point(3, 29);
            this.tantiemenLb.Name = "tantiemenLb";
            this.tantiemenLb.Size = new System.Drawing.Size(57, 13);
            this.tantiemenLb.TabIndex = 2;
            this.tantiemenLb.Text = "Tantiemen";
            // 
            // tantiemenTxt
            // 
            this.tantiemenTxt.Location = new System.Drawing.Point(167, 26);
            this.tantiemenTxt.Name = "tantiemenTxt";
            this.tantiemenTxt.Size = new System.Drawing.Size(102, 20);
            this.tantiemenTxt.TabIndex = 3;
            this.tantiemenTxt.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(437, 29);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(15, 13);
            this.label4.TabIndex = 11;
            this.label4.Text = "%";
            // 
            // ausschuettungProzentTxt
            // 
            this.ausschuettungProzentTxt.Location = new System.Drawing.Point(329, 52);
            this.ausschuettungProzentTxt.Name = "ausschuettungProzentTxt";
            this.ausschuettungProzentTxt.Size = new System.Drawing.Size(102, 20);
            this.ausschuettungProzentTxt.TabIndex = 10;
            this.ausschuettungProzentTxt.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(275, 55);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(30, 13);
            this.label3.TabIndex = 9;
            this.label3.Text = "EUR";
            // 
            // ausschuettungLb
            // 
            this.ausschuettungLb.AutoSize = true;
            this.ausschuettungLb.Location = new System.Drawing.Point(3, 55);
            this.ausschuettungLb.Name = "ausschuettungLb";
            this.ausschuettungLb.Size = new System.Drawing.Size(72, 13);
            this.ausschuettungLb.TabIndex = 7;
            this.ausschuettungLb.Text = "Ausschüttung";
            // 
            // ausschuettungTxt
            // 
            this.ausschuettungTxt.Location = new System.Drawing.Point(167, 52);
            this.ausschuettungTxt.Name = "ausschuettungTxt";
            this.ausschuettungTxt.Size = new System.Drawing.Size(102, 20);
            this.ausschuettungTxt.TabIndex = 8;
            this.ausschuettungTxt.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // kapitalGueltigAbLb
            // 
            this.kapitalGueltigAbLb.AutoSize = true;
            this.kapitalGueltigAbLb.Location = new System.Drawing.Point(3, 3);
            this.kapitalGueltigAbLb.Name = "kapitalGueltigAbLb";
            this.kapitalGueltigAbLb.Size = new System.Drawing.Size(49, 13);
            this.kapitalGueltigAbLb.TabIndex = 0;
            this.kapitalGueltigAbLb.Text = "Gültig ab";
            // 
            // verguetungGueltigAbTxt
            // 
            this.verguetungGueltigAbTxt.Location = new System.Drawing.Point(167, 0);
            this.verguetungGueltigAbTxt.Name = "verguetungGueltigAbTxt";
            this.verguetungGueltigAbTxt.Size = new System.Drawing.Size(102, 20);
            this.verguetungGueltigAbTxt.TabIndex = 1;
            // 
            // VerguetungEditForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(474, 262);
            this.Controls.Add(this.abbrechenBn);
            this.Controls.Add(this.okBn);
            this.Controls.Add(this.editBaseControl1);
            this.MinimumSize = new System.Drawing.Size(490, 300);
            this.Name = "VerguetungEditForm";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Vergütung";
            ((System.ComponentModel.ISupportInitialize)(this.verguetungBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.datenBindingSource)).EndInit();
            this.editBaseControl1.ResumeLayout(false);
            this.datenSplitContainer.Panel1.ResumeLayout(false);
            this.datenSplitContainer.Panel1.PerformLayout();
            this.datenSplitContainer.Panel2.ResumeLayout(false);
            this.datenSplitContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.verguetungGrid)).EndInit();
            this.verguetungToolStrip.ResumeLayout(false);
            this.verguetungToolStrip.PerformLayout();
            this.editVerguetungControl.ResumeLayout(false);
            this.editVerguetungControl.PerformLayout();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Grid and binding view of one dated entry. Every property reads and writes the wrapped
        /// entry or its Eigenschaft directly. It keeps the Geschaeftsfuehrer so that date changes
        /// can recompute the end dates of all sibling entries.
        /// </summary>
        private sealed class DisplayVerguetung : BaseObject, INotifyPropertyChanged,
                                                 IComparable<DisplayVerguetung>
        {
            private readonly Geschaeftsfuehrer geschaeftsfuehrer;
            private readonly StichtagZuordnung<GeschaeftsfuhrerVerguetung> verguetung;

            internal DisplayVerguetung(
                Geschaeftsfuehrer geschaeftsfuehrer,
                StichtagZuordnung<GeschaeftsfuhrerVerguetung> verguetung)
            {
                this.geschaeftsfuehrer = geschaeftsfuehrer;
                this.verguetung = verguetung;
            }

            /// <summary>
            /// A changed start date triggers AssignGueltigkeiten before the notification, so each
            /// entry's end date is already recomputed when the grid redraws.
            /// </summary>
            [TypeConverter(typeof(DateConverter))]
            public DateTime GueltigAb
            {
                get => this.verguetung.GueltigAb;

                set
                {
                    if (this.verguetung.GueltigAb != value)
                    {
                        this.verguetung.GueltigAb = value;
                        this.AssignGueltigkeiten();
                        this.OnPropertyChanged("GueltigAb");
                    }
                }
            }

            /// <summary>
            /// After storing the value, AssignGueltigkeiten recomputes the end dates of all
            /// non-deleted entries from the sorted start dates.
            /// </summary>
            [TypeConverter(typeof(DateConverter))]
            public DateTime GueltigBis
            {
                get => this.verguetung.GueltigBis;

                set
                {
                    if (this.verguetung.GueltigBis != value)
                    {
                        this.verguetung.GueltigBis = value;
                        this.AssignGueltigkeiten();
                        this.OnPropertyChanged("GueltigBis");
                    }
                }
            }

            /// <summary>
            /// Passes the deleted flag straight through to the wrapped entry, and is what the
            /// grid's deleted filter reads.
            /// </summary>
            public override bool Geloescht
            {
                get => this.verguetung.Geloescht;

                set => this.verguetung.Geloescht = value;
            }

            /// <summary>
            /// An amount and a percentage are exclusive. A non-zero amount resets the percentage to
            /// 0, and because that reset writes 0, it does not clear the amount in turn. For
            /// example, setting 500 while 0.1 percent is stored leaves 500 and 0.
            /// </summary>
            public decimal Tantiemen
            {
                get => this.verguetung.Eigenschaft.Tantiemen;

                set
                {
                    if (this.verguetung.Eigenschaft.Tantiemen != value)
                    {
                        this.verguetung.Eigenschaft.Tantiemen = value;
                        if (value != 0)
                        {
                            this.TantiemenProzent = 0;
                        }

                        this.OnPropertyChanged("Tantiemen");
                        this.OnPropertyChanged("TantiemenDisplay");
                    }
                }
            }

            /// <summary>
            /// Mirror of Tantiemen: a non-zero fraction resets the amount to 0, and
            /// TantiemenDisplay is notified as well.
            /// </summary>
            public decimal TantiemenProzent
            {
                get => this.verguetung.Eigenschaft.TantiemenProzent;

                set
                {
                    if (this.verguetung.Eigenschaft.TantiemenProzent != value)
                    {
                        this.verguetung.Eigenschaft.TantiemenProzent = value;
                        if (value != 0)
                        {
                            this.Tantiemen = 0;
                        }

                        this.OnPropertyChanged("TantiemenProzent");
                        this.OnPropertyChanged("TantiemenDisplay");
                    }
                }
            }

            /// <summary>
            /// Prefers the amount, then the percentage, else empty. For example, an amount of 0
            /// with a fraction of 0.025 gives 2.5000 followed by " %" in the current culture's
            /// format.
            /// </summary>
            public string TantiemenDisplay
            {
                get
                {
                    if (this.Tantiemen != 0)
                    {
                        return this.Tantiemen.ToString("N2") + " EUR";
                    }

                    if (this.TantiemenProzent != 0)
                    {
                        return (this.TantiemenProzent * 100).ToString("N4") + " %";
                    }

                    return string.Empty;
                }
            }

            /// <summary>
            /// Same exclusivity rule as Tantiemen, applied to the Ausschuettung amount and its
            /// percentage.
            /// </summary>
            public decimal Ausschuettung
            {
                get => this.verguetung.Eigenschaft.Ausschuettung;

                set
                {
                    if (this.verguetung.Eigenschaft.Ausschuettung != value)
                    {
                        this.verguetung.Eigenschaft.Ausschuettung = value;
                        if (value != 0)
                        {
                            this.AusschuettungProzent = 0;
                        }

                        this.OnPropertyChanged("Ausschuettung");
                        this.OnPropertyChanged("AusschuettungDisplay");
                    }
                }
            }

            public decimal AusschuettungProzent
            {
                get => this.verguetung.Eigenschaft.AusschuettungProzent;

                set
                {
                    if (this.verguetung.Eigenschaft.AusschuettungProzent != value)
                    {
                        this.verguetung.Eigenschaft.AusschuettungProzent = value;
                        if (value != 0)
                        {
                            this.Ausschuettung = 0;
                        }

                        this.OnPropertyChanged("AusschuettungProzent");
                        this.OnPropertyChanged("AusschuettungDisplay");
                    }
                }
            }

            /// <summary>
            /// Same rule as TantiemenDisplay: the amount with EUR if non-zero, else the fraction
            /// times 100 with four decimals and %, else empty.
            /// </summary>
            public string AusschuettungDisplay
            {
                get
                {
                    if (this.Ausschuettung != 0)
                    {
                        return this.Ausschuettung.ToString("N2") + " EUR";
                    }

                    if (this.AusschuettungProzent != 0)
                    {
                        return (this.AusschuettungProzent * 100).ToString("N4") + " %";
                    }

                    return string.Empty;
                }
            }

            /// <summary>
            /// An entry with a positive Id stays in the collection, flagged Geloescht and Changed.
            /// Any other entry is removed from the Geschaeftsfuehrer's list.
            /// </summary>
            internal void RemoveVerguetung()
            {
                // only delete, if existing
                // else remove from list
                if (this.verguetung.Id > 0)
                {
                    this.verguetung.Geloescht = true;
                    this.verguetung.Changed = true;
                }
                else
                {
                    this.geschaeftsfuehrer.Verguetung.Remove(this.verguetung);
                }
            }

            /// <summary>
            /// Keeps only entries that neither the assignment nor its Eigenschaft flags as deleted,
            /// sorted ascending by start date.
            /// </summary>
            private List<StichtagZuordnung<GeschaeftsfuhrerVerguetung>> GetSortedVerguetungen()
            {
                var szus = this.geschaeftsfuehrer.Verguetung.FindAll(
                    item => { return !item.Geloescht && !item.Eigenschaft.Geloescht; });
                szus.Sort(
                    delegate(StichtagZuordnung<GeschaeftsfuhrerVerguetung> x,
                        StichtagZuordnung<GeschaeftsfuhrerVerguetung> y)
                    {
                        return x.GueltigAb.CompareTo(y.GueltigAb);
                    });

                return szus;
            }

            /// <summary>
            /// Chains the validity ranges of the sorted entries: each one ends the day before the
            /// next one starts, and the last stays open until DateTime.MaxValue. For example, if
            /// the next entry starts on day D, the current one ends on D minus one day.
            /// </summary>
            private void AssignGueltigkeiten()
            {
                var szus = this.GetSortedVerguetungen();

                for (int i = 0; i < szus.Count; i++)
                {
                    if (i + 1 < szus.Count)
                    {
                        szus[i].GueltigBis = szus[i + 1].GueltigAb.AddDays(-1);
                    }
                    else
                    {
                        szus[i].GueltigBis = DateTime.MaxValue;
                    }
                }
            }

            /// <summary>
            /// Orders by start date and breaks ties by end date.
            /// </summary>
            public int CompareTo(DisplayVerguetung other)
            {
                var rslt = this.GueltigAb.CompareTo(other.GueltigAb);
                if (rslt == 0)
                {
                    rslt = this.GueltigBis.CompareTo(other.GueltigBis);
                }

                return rslt;
            }
        }
    }
}
