/*
 * A dialog that lists the main businesses (Mandant entries whose IsHauptbetrieb is set) loaded
 * from the given drive path and lets the user pick one. Each time the form is shown, Display
 * reloads all entries through MandantManager, sorts them by Nummer and applies the shared
 * ListFilter. The search box applies the filter again when Return is released: numeric text is
 * matched against Nummer, and other text against Person and Bezeichnung. SetFilter keeps the
 * current selection across filtering by way of SelectedMandantId. OK needs a selected row, while
 * "Keinen" and "Abbrechen" return No and Cancel through the buttons' DialogResult.
 */
using Vallalia.ComponentModel;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

namespace DrariRia.Design
{
    public class HauptbetriebAuswahlForm : Vallalia.Common.PositionedForm
    {
        private readonly string laufwerk;
        /// <summary>
        /// The data source of bindingSource, so the grid shows this list's sorted and filtered
        /// view.
        /// </summary>
        private readonly BindingListView<Mandant> bindList;
        /// <summary>
        /// A single filter instance is kept for the form's lifetime; the search handler changes its
        /// fields and applies it again.
        /// </summary>
        private readonly ListFilter listFilter;
        private IContainer components;
        private Vallalia.Common.Controls.ProfessionalFlexGrid mandGrid;
        private Button cancelBn;
        private Button okBn;
        private Button noBn;
        private Label searchLabel;
        private TextBox searchTxt;
        private BindingSource bindingSource;

        public HauptbetriebAuswahlForm(string laufwerk)
        {
            // An empty string is rejected the same way as null.
            if (string.IsNullOrEmpty(laufwerk))
            {
                throw new ArgumentNullException("laufwerk", "Kein Laufwerk angegeben.");
            }
            this.InitializeComponent();
            this.Font = System.Drawing.SystemFonts.MessageBoxFont;
            this.BackColor = Vallalia.Common.VallaliaColorTable.StammBackColor;
            this.ForeColor = Vallalia.Common.VallaliaColorTable.StammForeColor;
            this.laufwerk = laufwerk;
            this.bindingSource.DataSource = this.bindList = new BindingListView<Mandant>();
            this.listFilter = new ListFilter();
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Mandant SelectedMandant
        {
            get
            {
                // Row is -1 when nothing is selected; the as-cast gives null for a row that
                // carries no Mandant.
                return this.mandGrid.Row > -1 ? this.mandGrid.Rows[this.mandGrid.Row].DataSource as Mandant : null;
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public long SelectedMandantId
        {
            get
            {
                // 0 stands for no selection.
                return this.SelectedMandant == null ? 0 : this.SelectedMandant.Id;
            }
            set
            {
                // The setter looks for the Id among the grid's rows; a value of 0 or less, or an
                // Id not present (for example one that was filtered out), clears the selection
                // instead.
                bool selected = false;
                if (value > 0)
                {
                    foreach (C1.Win.C1FlexGrid.Row row in this.mandGrid.Rows)
                    {
                        if (row.DataSource is Mandant mandant && mandant.Id == value)
                        {
                            // Keeps the current column and selects the whole row, since
                            // SelectionMode is Row.
                            this.mandGrid.Select(row.Index, this.mandGrid.Col, true);
                            selected = true;
                            break;
                        }
                    }
                }
                if (!selected)
                {
                    this.mandGrid.Select(-1, -1);
                }
            }
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            this.Display();
        }

        public void Display()
        {
            // Removes the filter and the old rows first, so the reload starts from an empty,
            // unfiltered list.
            this.bindList.RemoveFilter();
            this.bindList.Clear();
            this.Refresh();
            // Change events are muted while rows are added one by one, and the single
            // ResetBindings call below refreshes the grid once.
            this.bindList.RaiseListChangedEvents = false;
            using (MandantManager mandMan = new MandantManager(this.laufwerk))
            {
                List<Mandant> mList = mandMan.LoadMandanten<Mandant>();
                if (mList.Count > 0)
                {
                    // Fills in the persons for the loaded entries; ListFilter.Include reads
                    // item.Person when it matches search text.
                    mandMan.LoadPerson(mList, DateTime.MinValue);
                    foreach (Mandant mand in mList)
                    {
                        if (mand.IsHauptbetrieb)
                        {
                            this.bindList.Add(mand);
                        }
                    }
                }
            }
            // Ascending by Nummer, so entries 3, 12 and 7 are listed as 3, 7, 12.
            this.bindList.Sort((x, y) => x.Nummer.CompareTo(y.Nummer));
            // The filter still holds the last search text, so a reload keeps the user's search.
            this.SetFilter();
            this.bindList.RaiseListChangedEvents = true;
            this.bindList.ResetBindings();
            // No row is selected after a reload, so the user must choose one before OK succeeds.
            this.mandGrid.Select(-1, -1);
            this.searchTxt.Focus();
        }

        private void searchTxt_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                // Swallows Return on KeyDown so that the key press goes no further; the search
                // itself runs on KeyUp.
                e.Handled = true;
                e.SuppressKeyPress = true;
            }
        }

        private void searchTxt_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                this.listFilter.SearchText = this.searchTxt.Text;
                // Picks the search mode: "42" parses as a number and searches Nummer, while "Bau"
                // searches Person and Bezeichnung.
                this.listFilter.SearchPerson = this.IsNumeric(this.listFilter.SearchText);
                this.SetFilter();
            }
        }

        private bool IsNumeric(string Expression)
        {
            // NumberStyles.Any with invariant formatting also accepts signs, a decimal point and
            // thousands separators, so "-3.5" and "1,000" count as numeric.
            return double.TryParse(Expression, System.Globalization.NumberStyles.Any, System.Globalization.NumberFormatInfo.InvariantInfo, out _);
        }

        private void okBn_Click(object sender, EventArgs e)
        {
            // Without a selection, a message is shown and DialogResult stays unset, so the dialog
            // stays open.
            if (this.SelectedMandant != null)
            {
                this.DialogResult = DialogResult.OK;
            }
            else
                MessageBox.Show(this, "Wählen Sie zuerst einen Hauptbetrieb aus.", "Auswahl Hauptbetrieb", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        private void SetFilter()
        {
            // Saves the selected Id before filtering and restores it afterwards; if that row is
            // filtered out, the setter clears the selection.
            long selectedId = this.SelectedMandantId;
            this.bindList.RemoveFilter();
            if (this.listFilter != null)
            {
                this.bindList.ApplyCustomFilter(this.listFilter);
            }
            this.SelectedMandantId = selectedId;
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
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(HauptbetriebAuswahlForm));
            this.mandGrid = new Vallalia.Common.Controls.ProfessionalFlexGrid();
            this.bindingSource = new BindingSource(this.components);
            this.cancelBn = new Button();
            this.okBn = new Button();
            this.noBn = new Button();
            this.searchLabel = new Label();
            this.searchTxt = new TextBox();
            ((ISupportInitialize)this.mandGrid).BeginInit();
            ((ISupportInitialize)this.bindingSource).BeginInit();
            this.SuspendLayout();
            // 
            // mandGrid
            // 
            this.mandGrid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.mandGrid.AllowEditing = false;
            this.mandGrid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.mandGrid.AutoGenerateColumns = false;
            this.mandGrid.AutoResize = false;
            this.mandGrid.ColumnInfo = resources.GetString("mandGrid.ColumnInfo");
            this.mandGrid.DataSource = this.bindingSource;
            this.mandGrid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.mandGrid.ExtendLastCol = true;
            this.mandGrid.Location = new System.Drawing.Point(12, 12);
            this.mandGrid.Name = "mandGrid";
            this.mandGrid.ReselectWithRightMouse = true;
            this.mandGrid.Rows.Count = 1;
            this.mandGrid.Rows.DefaultSize = 17;
            this.mandGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
            this.mandGrid.ShowButtons = C1.Win.C1FlexGrid.ShowButtonsEnum.Always;
            this.mandGrid.ShowErrors = true;
            this.mandGrid.Size = new System.Drawing.Size(500, 198);
            this.mandGrid.StyleInfo = resources.GetString("mandGrid.StyleInfo");
            this.mandGrid.TabIndex = 4;
            // 
            // cancelBn
            // 
            this.cancelBn.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.cancelBn.DialogResult = DialogResult.Cancel;
            this.cancelBn.Location = new System.Drawing.Point(437, 247);
            this.cancelBn.Name = "cancelBn";
            this.cancelBn.Size = new System.Drawing.Size(75, 23);
            this.cancelBn.TabIndex = 10;
            this.cancelBn.Text = "Abbrechen";
            this.cancelBn.UseVisualStyleBackColor = true;
            // 
            // okBn
            // 
            this.okBn.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.okBn.Location = new System.Drawing.Point(335, 247);
            this.okBn.Name = "okBn";
            this.okBn.Size = new System.Drawing.Size(81, 23);
            this.okBn.TabIndex = 6;
            this.okBn.Text = "Übernehmen";
            this.okBn.UseVisualStyleBackColor = true;
            this.okBn.Click += new EventHandler(this.okBn_Click);
            // 
            // noBn
            // 
            this.noBn.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.noBn.DialogResult = DialogResult.No;
            this.noBn.Location = new System.Drawing.Point(254, 247);
            this.noBn.Name = "noBn";
            this.noBn.Size = new System.Drawing.Size(75, 23);
            this.noBn.TabIndex = 8;
            this.noBn.Text = "Keinen";
            this.noBn.UseVisualStyleBackColor = true;
            // 
            // searchLabel
            // 
            this.searchLabel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.searchLabel.AutoSize = true;
            this.searchLabel.Location = new System.Drawing.Point(12, 222);
            this.searchLabel.Name = "searchLabel";
            this.searchLabel.Size = new System.Drawing.Size(44, 13);
            this.searchLabel.TabIndex = 8;
            this.searchLabel.Text = "Suchen";
            // 
            // searchTxt
            // 
            this.searchTxt.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.searchTxt.Location = new System.Drawing.Point(62, 219);
            this.searchTxt.Name = "searchTxt";
            this.searchTxt.Size = new System.Drawing.Size(450, 20);
            this.searchTxt.TabIndex = 2;
            this.searchTxt.KeyDown += new KeyEventHandler(this.searchTxt_KeyDown);
            this.searchTxt.KeyUp += new KeyEventHandler(this.searchTxt_KeyUp);
            // 
            // HauptbetriebAuswahlForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(524, 282);
            this.Controls.Add(this.searchTxt);
            this.Controls.Add(this.searchLabel);
            this.Controls.Add(this.noBn);
            this.Controls.Add(this.okBn);
            this.Controls.Add(this.cancelBn);
            this.Controls.Add(this.mandGrid);
            this.MinimumSize = new System.Drawing.Size(540, 320);
            this.Name = "HauptbetriebAuswahlForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Auswahl Hauptbetrieb";
            ((ISupportInitialize)this.mandGrid).EndInit();
            ((ISupportInitialize)this.bindingSource).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Decides for each Mandant whether it appears in the filtered view.
        /// </summary>
        private class ListFilter : BindingListView<Mandant>.ICustomFilter
        {
            private string searchText;
            /// <summary>
            /// Set from the untrimmed value, while searchText holds the trimmed one.
            /// </summary>
            private bool emptySearchText;
            /// <summary>
            /// Exposed as SearchPerson; when true, Include compares against Nummer rather than
            /// Person and Bezeichnung.
            /// </summary>
            private bool searchMandantNummer;
            private bool includeDeleted;

            internal ListFilter()
            {
                this.emptySearchText = true;
            }

            public bool IncludeDeleted
            {
                get
                {
                    return this.includeDeleted;
                }
                set
                {
                    this.includeDeleted = value;
                }
            }

            public string SearchText
            {
                get
                {
                    return this.searchText;
                }
                set
                {
                    // Null becomes an empty string, and surrounding spaces are removed before
                    // matching.
                    this.searchText = value != null ? value.Trim() : string.Empty;
                    this.emptySearchText = string.IsNullOrEmpty(value);
                }
            }

            public bool SearchPerson
            {
                get
                {
                    return this.searchMandantNummer;
                }
                set
                {
                    this.searchMandantNummer = value;
                }
            }

            public string Description
            {
                get
                {
                    return string.Empty;
                }
            }

            /// <summary>
            /// Checks in order: deleted entries are dropped unless IncludeDeleted is set; an empty
            /// search lets everything through; otherwise a case-insensitive substring match
            /// decides. For example, "12" in number mode matches Nummer 112 and 1203.
            /// </summary>
            public bool Include(Mandant item)
            {
                if (!this.includeDeleted && item.Geloescht)
                {
                    return false;
                }
                if (this.emptySearchText)
                {
                    return true;
                }
                if (!this.searchMandantNummer)
                {
                    // The Person text relies on the persons loaded by Display.
                    if (item.Person.ToString().IndexOf(this.searchText, StringComparison.OrdinalIgnoreCase) > -1
                        || item.Bezeichnung.ToString().IndexOf(this.searchText, StringComparison.OrdinalIgnoreCase) > -1)
                    {
                        return true;
                    }
                }
                else if (item.Nummer.ToString().IndexOf(this.searchText, StringComparison.OrdinalIgnoreCase) > -1)
                {
                    return true;
                }
                return false;
            }
        }
    }
}
