/*
 * Modal dialog that lets the user pick one Selectable from a list, with a search box that filters
 * a BindingListView over the list. The grid binds to that view. OnShown preselects the given item,
 * or falls back to a search for it. Search text is matched by SelectableFilter. The buttons end
 * with Selected set to the chosen item (OK), to null with OK (Keine), or to null with Cancel
 * (Abbrechen). The AcceptButton is removed while the search panel has focus, and a flag records
 * whether Return ended the search, so that only then does focus jump to the result grid.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Linq;

using Vallalia.ComponentModel;

namespace Vallalia.Rechnungswesen
{
    public class SelectionSimpleForm : Common.PositionedForm
    {
        /// <summary>
        /// True when the last command key in the search panel was Return. searchPanel_DoSearch then
        /// moves focus to the grid if anything matched.
        /// </summary>
        private bool searchReturnKey;
        private Selectable selectedBn;
        private readonly Selectable firstSelect;
        /// <summary>
        /// Not readonly: OnShown may replace it with the preselected item's number or name.
        /// </summary>
        private string firstFilter;
        private readonly BindingListView<Selectable> bindList;

        private System.ComponentModel.IContainer components;
        private Common.Controls.ProfessionalFlexGrid grid;
        private Button keineBn;
        private Button ueberBn;
        private Button abbrBn;
        private Common.Controls.SearchPanel searchPanel;
        private Common.Controls.VisualStylePanel searchVisualStylePanel;
        private Panel mainPanel;
        private Label hilfeLabel;

        public SelectionSimpleForm(List<Selectable> list, Selectable select, string windowTitle)
            : this(list, select, null, windowTitle, true, null)
        {
        }
        public SelectionSimpleForm(List<Selectable> list, Selectable select, string filter, string windowTitle)
            : this(list, select, filter, windowTitle, true, null)
        {
        }
        /// <summary>
        /// Throws ArgumentNullException when list is null. A null or empty hilfe hides the help
        /// label.
        /// </summary>
        public SelectionSimpleForm(List<Selectable> list, Selectable select, string filter, string windowTitle, bool keinEnabled, string hilfe)
        {
            if (list == null)
            {
                throw new ArgumentNullException("list");
            }

            this.InitializeComponent();
            this.Font = SystemFonts.MessageBoxFont;
            this.Text = windowTitle;

            // Sets the renderer for ToolStripManager globally, so the change affects every tool
            // strip in the application, not just this form.
            ToolStripManager.Renderer = new Common.Controls.VallaliaToolStripRenderer();
            this.bindList = new BindingListView<Selectable>(list);
            this.grid.DataSource = this.bindList;

            // The Nummer column is hidden when no item has a number, for example a list of names
            // only.
            this.grid.Cols["Nummer"].Visible = this.bindList.Any(i => !string.IsNullOrEmpty(i.Nummer));
            this.keineBn.Visible = keinEnabled;
            this.hilfeLabel.Text = hilfe;
            this.hilfeLabel.Visible = !string.IsNullOrEmpty(hilfe);

            this.firstSelect = select;
            this.firstFilter = filter;
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // The grid is refreshed before rows are searched, so they match the bound view.
            this.Refresh();

            if (this.firstSelect != null)
            {
                bool found = false;
                foreach (C1.Win.C1FlexGrid.Row row in this.grid.Rows)
                {
                    // Compares references, because Selectable does not override Equals. The
                    // preselected item must be the same instance as one in the list.
                    if (row.DataSource == this.firstSelect)
                    {
                        this.grid.Select(row.Index, this.grid.Col, true);
                        this.grid.TopRow = row.Index;
                        found = true;
                        break;
                    }
                }

                if (!found && string.IsNullOrEmpty(this.firstFilter))
                {
                    // If the item is not in the list and no filter was given, it is searched for
                    // by number, or by name when the number is empty.
                    this.firstFilter = !string.IsNullOrEmpty(this.firstSelect.Nummer) ? this.firstSelect.Nummer : this.firstSelect.Bezeichnung;
                }
            }

            if (!string.IsNullOrEmpty(this.firstFilter))
            {
                // Set before the text, so that a search started by the text change counts as a
                // Return search and moves focus to the grid when there are matches.
                this.searchReturnKey = true;
                this.searchPanel.Text = this.firstFilter;
            }
        }
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            this.bindList.RemoveFilter();
        }
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Each command key pressed in the search panel resets the flag: Return sets it, any
            // other key clears it.
            if (this.searchPanel.Focused)
            {
                this.searchReturnKey = (keyData == Keys.Return);
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }
        /// <summary>
        /// Immutable list entry. UserData carries the caller's object back unchanged through
        /// Selected.
        /// </summary>
        public sealed class Selectable
        {
            private readonly string nummer;
            private readonly string bezeichnung;
            private readonly object userData;

            public Selectable(string nummer, string bezeichnung, object userData)
            {
                this.nummer = nummer;
                this.bezeichnung = bezeichnung;
                this.userData = userData;
            }

            public string Nummer
            {
                get { return this.nummer; }
            }
            public string Bezeichnung
            {
                get { return this.bezeichnung; }
            }
            public object UserData
            {
                get { return this.userData; }
            }
        }

        public Selectable Selected
        {
            get { return this.selectedBn; }
        }

        private Selectable CurrentGridItem
        {
            get
            {
                // Returns null while the cursor is on a fixed header row, for example when the
                // filter leaves no rows.
                if (this.grid.Row < this.grid.Rows.Fixed)
                {
                    return null;
                }

                return this.grid.Rows[this.grid.Row].DataSource as Selectable;
            }
        }
        private void abbrBn_Click(object sender, EventArgs e)
        {
            this.selectedBn = null;
            this.Close();
        }
        /// <summary>
        /// Also handles a double-click on the grid. Does nothing while focus is inside the search
        /// panel.
        /// </summary>
        private void ueberBn_Click(object sender, EventArgs e)
        {
            if (this.searchPanel.ContainsFocus)
            {
                return;
            }

            this.selectedBn = this.CurrentGridItem;
            if (this.selectedBn == null)
            {
                MessageBox.Show(this, "Sie haben keine Auswahl getroffen.", "Keine Auswahl getroffen", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            this.DialogResult = DialogResult.OK;
            this.Close();
        }
        /// <summary>
        /// Returns OK with a null Selected, which the caller can tell apart from Cancel, where
        /// DialogResult comes from abbrBn.
        /// </summary>
        private void keineBn_Click(object sender, EventArgs e)
        {
            this.selectedBn = null;
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
        private void searchPanel_DoSearch(object sender, EventArgs e)
        {
            // Each search replaces the previous filter, and empty text shows the full list again.
            this.bindList.RemoveFilter();
            if (!string.IsNullOrEmpty(this.searchPanel.Text))
            {
                this.bindList.ApplyCustomFilter(new SelectableFilter(this.searchPanel.Text));

                if (this.searchReturnKey && this.bindList.Count > 0)
                {
                    this.grid.Focus();
                }
            }
        }

        private class SelectableFilter : BindingListView<Selectable>.ICustomFilter
        {
            private readonly string searchText;

            public SelectableFilter(string searchText)
            {
                this.searchText = searchText;
            }

            public string Description
            {
                get { return string.Empty; }
            }

            /// <summary>
            /// The number must match exactly, with case. The name only has to contain the text,
            /// ignoring case. With "ass", Bezeichnung "Kasse" matches, but Nummer "1234" is not
            /// matched by "123".
            /// </summary>
            public bool Include(Selectable item)
            {
                return (string.IsNullOrEmpty(this.searchText) || item.Nummer == this.searchText ||
                    (item.Bezeichnung != null && item.Bezeichnung.IndexOf(this.searchText, StringComparison.OrdinalIgnoreCase) > -1));
            }
        }
        /// <summary>
        /// Without an AcceptButton, Return in the search box runs the search instead of taking the
        /// highlighted row. The Leave handler restores ueberBn.
        /// </summary>
        private void searchPanel_Enter(object sender, EventArgs e)
        {
            this.AcceptButton = null;
        }
        private void searchPanel_Leave(object sender, EventArgs e)
        {
            this.AcceptButton = this.ueberBn;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The grid's KeyActionEnter is None, so Return in the grid falls through to the
        /// AcceptButton, ueberBn.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectionSimpleForm));
            this.grid = new Common.Controls.ProfessionalFlexGrid();
            this.keineBn = new Button();
            this.ueberBn = new Button();
            this.abbrBn = new Button();
            this.searchPanel = new Common.Controls.SearchPanel();
            this.searchVisualStylePanel = new Common.Controls.VisualStylePanel();
            this.mainPanel = new Panel();
            this.hilfeLabel = new Label();
            ((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
            this.searchVisualStylePanel.SuspendLayout();
            this.mainPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // grid
            // 
            this.grid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.grid.AllowEditing = false;
            this.grid.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.grid.AutoGenerateColumns = false;
            this.grid.AutoResize = false;
            this.grid.AutoSearch = C1.Win.C1FlexGrid.AutoSearchEnum.FromCursor;
            this.grid.ColumnInfo = resources.GetString("grid.ColumnInfo");
            this.grid.Dock = DockStyle.Fill;
            this.grid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.grid.ExtendLastCol = true;
            this.grid.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.None;
            this.grid.Location = new Point(0, 52);
            this.grid.Name = "grid";
            this.grid.Rows.Count = 1;
            this.grid.Rows.DefaultSize = 17;
            this.grid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
            this.grid.Size = new Size(441, 293);
            this.grid.StyleInfo = resources.GetString("grid.StyleInfo");
            this.grid.TabIndex = 1;
            this.grid.DoubleClick += new EventHandler(this.ueberBn_Click);
            // 
            // keineBn
            // 
            this.keineBn.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.keineBn.Location = new Point(12, 363);
            this.keineBn.Name = "keineBn";
            this.keineBn.Size = new Size(80, 23);
            this.keineBn.TabIndex = 1;
            this.keineBn.Text = "Keine";
            this.keineBn.UseVisualStyleBackColor = true;
            this.keineBn.Click += new EventHandler(this.keineBn_Click);
            // 
            // ueberBn
            // 
            this.ueberBn.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.ueberBn.Location = new Point(287, 363);
            this.ueberBn.Name = "ueberBn";
            this.ueberBn.Size = new Size(80, 23);
            this.ueberBn.TabIndex = 2;
            this.ueberBn.Text = "Übernehmen";
            this.ueberBn.UseVisualStyleBackColor = true;
            this.ueberBn.Click += new EventHandler(this.ueberBn_Click);
            // 
            // abbrBn
            // 
            this.abbrBn.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.abbrBn.DialogResult = DialogResult.Cancel;
            this.abbrBn.Location = new Point(373, 363);
            this.abbrBn.Name = "abbrBn";
            this.abbrBn.Size = new Size(80, 23);
            this.abbrBn.TabIndex = 3;
            this.abbrBn.Text = "Abbrechen";
            this.abbrBn.UseVisualStyleBackColor = true;
            this.abbrBn.Click += new EventHandler(this.abbrBn_Click);
            // 
            // searchPanel
            // 
            this.searchPanel.BackColor = SystemColors.Window;
            this.searchPanel.BorderColor = SystemColors.Window;
            this.searchPanel.CueBanner = "Suchen";
            this.searchPanel.Dock = DockStyle.Fill;
            this.searchPanel.Location = new Point(1, 1);
            this.searchPanel.Name = "searchPanel";
            this.searchPanel.SelectionStart = 0;
            this.searchPanel.Size = new Size(439, 20);
            this.searchPanel.TabIndex = 0;
            this.searchPanel.DoSearch += new EventHandler(this.searchPanel_DoSearch);
            this.searchPanel.Enter += new EventHandler(this.searchPanel_Enter);
            this.searchPanel.Leave += new EventHandler(this.searchPanel_Leave);
            // 
            // searchVisualStylePanel
            // 
            this.searchVisualStylePanel.BackColor = SystemColors.Window;
            this.searchVisualStylePanel.BorderSides = ToolStripStatusLabelBorderSides.Left | ToolStripStatusLabelBorderSides.Right | ToolStripStatusLabelBorderSides.Top;
            this.searchVisualStylePanel.BorderStyle = BorderStyle.FixedSingle;
            this.searchVisualStylePanel.Controls.Add(this.searchPanel);
            this.searchVisualStylePanel.Dock = DockStyle.Top;
            this.searchVisualStylePanel.Location = new Point(0, 30);
            this.searchVisualStylePanel.Name = "searchVisualStylePanel";
            this.searchVisualStylePanel.Size = new Size(441, 22);
            this.searchVisualStylePanel.TabIndex = 2;
            // 
            // mainPanel
            // 
            this.mainPanel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.mainPanel.Controls.Add(this.grid);
            this.mainPanel.Controls.Add(this.searchVisualStylePanel);
            this.mainPanel.Controls.Add(this.hilfeLabel);
            this.mainPanel.Location = new Point(12, 12);
            this.mainPanel.Name = "mainPanel";
            this.mainPanel.Size = new Size(441, 345);
            this.mainPanel.TabIndex = 0;
            // 
            // hilfeLabel
            // 
            this.hilfeLabel.AutoEllipsis = true;
            this.hilfeLabel.Dock = DockStyle.Top;
            this.hilfeLabel.Location = new Point(0, 0);
            this.hilfeLabel.Name = "hilfeLabel";
            this.hilfeLabel.Size = new Size(441, 30);
            this.hilfeLabel.TabIndex = 0;
            this.hilfeLabel.Text = "Hilfe...";
            // 
            // SelectionSimpleForm
            // 
            this.AcceptButton = this.ueberBn;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.abbrBn;
            this.ClientSize = new Size(465, 398);
            this.Controls.Add(this.mainPanel);
            this.Controls.Add(this.keineBn);
            this.Controls.Add(this.ueberBn);
            this.Controls.Add(this.abbrBn);
            this.MinimumSize = new Size(400, 300);
            this.Name = "SelectionSimpleForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "SelectionSimpleForm";
            ((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
            this.searchVisualStylePanel.ResumeLayout(false);
            this.mainPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
