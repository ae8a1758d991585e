/*
 * Edits the signing authority of one Geschaeftsfuehrer: the Zeichnungsberechtigt flag, the
 * co-signers kept in ZeichnungsBerZugeordneteGeschaeftsfuehrer, and a list of dated limits. The
 * constructor builds controls and bindings, and Init must be called next to load the object,
 * snapshot its values and wire its events. Limits flow from geschaeftsfuehrer.Limits into
 * DisplayLimit wrappers in bindListLimit and are shown in limitGrid. The selected row is bound
 * through limitBindingSource to the two text boxes. Co-signer candidates are filled from the same
 * company's managers, minus deleted and departed ones, then narrowed to the assigned ids. Cancel
 * writes the Init snapshot back, while OK keeps edits in place.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using Vallalia;
using Vallalia.Common;
using Vallalia.Common.Controls;
using Vallalia.ComponentModel;

namespace DrariRia.Design
{
    internal class ZeichnungsberechtigungEditForm : Form
    {
        /// <summary>
        /// The object being edited, set by Init; every handler below dereferences it, so none may
        /// run before Init.
        /// </summary>
        private Geschaeftsfuehrer geschaeftsfuehrer;
        /// <summary>
        /// Candidates shown in gemeinsameZeichnBerechGeschaeftsfLb; each refill clears it, and
        /// IncludeFilter then limits the view to assigned ids.
        /// </summary>
        private readonly Vallalia.ComponentModel.BindingListView<Vallalia.StichtagZuordnung<GeschaeftsfuehrerBase>> bindinglistGeschaeftsfuehrer = new Vallalia.ComponentModel.BindingListView<Vallalia.StichtagZuordnung<GeschaeftsfuehrerBase>>();
        private readonly Vallalia.ComponentModel.BindingListView<DisplayLimit> bindListLimit;
        /// <summary>
        /// Snapshot taken by Init and written back by abbrechenBn_Click.
        /// </summary>
        private bool backupZeichnB;
        private IDictionary<long, long> backupListZeichnB;
        private List<GeschaeftsfuehrerLimit> backupLimits;
        /// <summary>
        /// Parallel to backupLimits by index: entry i holds GueltigAb, LimitBerechtigung and
        /// Geloescht of backupLimits[i] as they were at Init, because the limit objects themselves
        /// are edited in place.
        /// </summary>
        private List<Tuple<DateTime, decimal, bool>> backupLimitWerte;
        /// <summary>
        /// Cached column index that OfInterest compares against, so the grid handlers only touch
        /// the GueltigAb column.
        /// </summary>
        private readonly int colLimitGueltigAb;
        /// <summary>
        /// Key date used to drop departed managers and passed to the selector dialog.
        /// </summary>
        private readonly DateTime stichTag;
        /// <summary>
        /// When true the allein/gemeinsam combo stays disabled whatever the flag says.
        /// </summary>
        private bool nurEinGeschaeftsfuehrer;

        /// <summary>
        /// InitializeComponent must run first: the bindings and the GueltigAb column lookup need
        /// the controls, and the grid columns come from the ColumnInfo resource. Init must still be
        /// called before the form is shown.
        /// </summary>
        public ZeichnungsberechtigungEditForm(DateTime stichTag)
        {
            InitializeComponent();
            // Hintergrundfarbe richtig setzen 
            BackColor = VallaliaColorTable.StammBackColor;

            CreateBindings();

            // Grid Spalten
            colLimitGueltigAb = limitGrid.Cols["GueltigAb"].Index;

            bindListLimit = new Vallalia.ComponentModel.BindingListView<DisplayLimit>();
            limitGrid.DataSource = bindListLimit;

            this.stichTag = stichTag;
        }

        /// <summary>
        /// The limit values are copied into tuples because DisplayLimit writes straight into the
        /// GeschaeftsfuehrerLimit objects, so a list of references alone could not restore them.
        /// </summary>
        public void Init(Geschaeftsfuehrer gf, bool nurEinGeschaeftsfuehrer)
        {
            // backups erstellen zur Sicherheit
            backupZeichnB = gf.Zeichnungsberechtigt;
            backupListZeichnB = gf.ZeichnungsBerZugeordneteGeschaeftsfuehrer;
            this.nurEinGeschaeftsfuehrer = nurEinGeschaeftsfuehrer;

            zeichnungsberechtigungCb.Enabled = true;
            backupLimits =new List<GeschaeftsfuehrerLimit>();
            backupLimitWerte = new List<Tuple<DateTime, decimal, bool>>();
            foreach (GeschaeftsfuehrerLimit limit in gf.Limits)
            {
                backupLimits.Add(limit);
                backupLimitWerte.Add(Tuple.Create(limit.GueltigAb, limit.LimitBerechtigung, limit.Geloescht));
            }

            geschaeftsfuehrer = gf;

            // Limit Bindings
            bindListLimit.Clear();
            // List events are held back during fill and sort so the grid gets one reset at the end
            // instead of one event per limit.
            bindListLimit.RaiseListChangedEvents = false;
            foreach (GeschaeftsfuehrerLimit limit in geschaeftsfuehrer.Limits)
            {
                bindListLimit.Add(new DisplayLimit(geschaeftsfuehrer, limit));
            }
            bindListLimit.Sort();
            bindListLimit.RaiseListChangedEvents = true;
            bindListLimit.ResetBindings();

            // With no object the binding source gets the type, so bound controls keep their schema
            // but show no item.
            datenBindingSource.DataSource = (object)geschaeftsfuehrer ?? typeof(Geschaeftsfuehrer);
            if (geschaeftsfuehrer != null)
            {
                geschaeftsfuehrer.PropertyChanged += geschaeftsfuehrer_PropertyChanged;
                bindinglistGeschaeftsfuehrer.ListChanged += bindinglistGeschaeftsfuehrer_ListChanged;
                // The candidate list is filled before it becomes the listbox DataSource, and its
                // ListChanged handler is already attached, so the combo and buttons are set from
                // the first fill.
                SetZugeordneteZeichnBerechGeschfLbListe();
                gemeinsameZeichnBerechGeschaeftsfLb.DataSource = bindinglistGeschaeftsfuehrer;
                limitBindingSource.ListChanged += limitBindingSource_ListChanged;

                // Repeats the rule kept by CheckZeichnungsBerechtigungsControls, which runs again
                // on every list change.
                if (this.nurEinGeschaeftsfuehrer)
                {
                    zeichnungsberechtigungCb.Enabled = false;
                }
            }
            // Hides deleted limits and binds the text boxes to the selected row, if any.
            LimitDisplay();
        }

        /// <summary>
        /// The checkbox writes to the object on every property change, while the two text boxes
        /// write only on validation. The Parse handlers adjust the value before it reaches the
        /// object.
        /// </summary>
        private void CreateBindings()
        {
            datenBindingSource.DataSource = typeof(Geschaeftsfuehrer);
            limitBindingSource.DataSource = typeof(DisplayLimit);

            datenBindingSource.BeginInit();
            limitBindingSource.BeginInit();

            // Parse runs before the value is stored, so unchecking replaces the co-signer
            // dictionary before Zeichnungsberechtigt becomes false.
            zeichnungsberechtigtChk.DataBindings.Add("Checked", datenBindingSource, "Zeichnungsberechtigt", false, DataSourceUpdateMode.OnPropertyChanged).Parse += bindingZeichBer_Parse;
            // Format shows a GueltigAb of DateTime.MaxValue as empty text.
            limitGueltigAbTxt.DataBindings.Add("Text", limitBindingSource, "GueltigAb", true, DataSourceUpdateMode.OnValidation).Format += bindingGueltig_Format;

            var bindList = new List<Binding>();
            // Limit is shown with format N2. bindingBetrag_Parse treats input without a comma as
            // cents.
            bindList.Add(limitTxt.DataBindings.Add("Text", limitBindingSource, "Limit", true, DataSourceUpdateMode.OnValidation, null, "N2"));
            foreach (Binding bindItem in bindList)
            {
                bindItem.Parse += bindingBetrag_Parse;
            }       

            datenBindingSource.EndInit();
            limitBindingSource.EndInit();
        }

        /// <summary>
        /// The selector gets every manager of the same company, the current assignment by ref, a
        /// list holding only this manager's PersonId, and the key date. The edited dictionary is
        /// stored only when the dialog returns true.
        /// </summary>
        private void SelectGeschaeftsfuehrer(DateTime stichTag)
        {
            IDictionary<long, long> zugeordneteZeichnungsBerechtigte = geschaeftsfuehrer.ZeichnungsBerZugeordneteGeschaeftsfuehrer;
            
            if (Selector.ShowDialogGeschaeftsfuehrerSelect(FindForm(), geschaeftsfuehrer.GeschaeftsfuehrerBei.Geschaeftsfuehrer,
                ref zugeordneteZeichnungsBerechtigte, new List<long> { geschaeftsfuehrer.PersonId }, stichTag))
            {
                SetZugeordneteZeichnBerechGeschf(zugeordneteZeichnungsBerechtigte);
            }
        }

        /// <summary>
        /// null means no co-signers, as chosen by combo index 0. Any call marks the object changed
        /// and refreshes the listbox.
        /// </summary>
        private void SetZugeordneteZeichnBerechGeschf(IDictionary<long, long> zugeordneteZeichnungsBerechtigte)
        {
            geschaeftsfuehrer.ZeichnungsBerZugeordneteGeschaeftsfuehrer = zugeordneteZeichnungsBerechtigte;
            geschaeftsfuehrer.Changed = true;
            SetZugeordneteZeichnBerechGeschfLbListe();
        }

        /// <summary>
        /// A null dictionary empties the candidate list. Otherwise the list is rebuilt and filtered
        /// to entries whose Eigenschaft.Id is a key of the dictionary.
        /// </summary>
        private void SetZugeordneteZeichnBerechGeschfLbListe()
        {
            if (geschaeftsfuehrer.ZeichnungsBerZugeordneteGeschaeftsfuehrer != null)
            {
                FillBindinglistGeschaeftsfuehrer(stichTag);
                bindinglistGeschaeftsfuehrer.ApplyCustomFilter(
                    new IncludeFilter(geschaeftsfuehrer.ZeichnungsBerZugeordneteGeschaeftsfuehrer.Keys));
            }
            else
            {
                bindinglistGeschaeftsfuehrer.Clear();
            }
        }

        /// <summary>
        /// MinValue and MaxValue dates both mean no date. With a real stichTag, a real exit date
        /// before it counts as departed: exit 31.03 with stichTag 01.04 gives true, and exit 01.04
        /// gives false. Without a real stichTag, any real exit date counts as departed.
        /// </summary>
        private bool Ausgeschieden(DateTime austrittsDatum, DateTime stichTag)
        {
            if ((stichTag.Date != DateTime.MinValue.Date) && (stichTag.Date != DateTime.MaxValue.Date))
            {
                if ((austrittsDatum.Date != DateTime.MaxValue.Date)
                    && (austrittsDatum.Date != DateTime.MinValue.Date) && (austrittsDatum.Date < stichTag.Date))
                {
                    return true;
                }
            }
            else
            {
                if ((austrittsDatum.Date != DateTime.MaxValue.Date) && (austrittsDatum.Date != DateTime.MinValue.Date))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// The limit panel is re-checked only while the flag is set. Otherwise editLimitControl,
        /// which contains the panel, is disabled as a whole.
        /// </summary>
        private void CheckEditable()
        {
            CheckZeichnungsBerechtigungsControls(geschaeftsfuehrer.Zeichnungsberechtigt);
            if (geschaeftsfuehrer.Zeichnungsberechtigt)
            {
                CheckLimitControl();
            }
        }

        private void CheckZeichnungsBerechtigungsControls(bool enable)
        {            
            editLimitControl.Enabled = enable; 
            zeichnungsberechtigungCb.Enabled = enable;
            if (nurEinGeschaeftsfuehrer)
            {
                zeichnungsberechtigungCb.Enabled = false;
            }
            geschaeftsfuehrerBn.Enabled = enable;
        }

        /// <summary>
        /// Only limits not flagged Geloescht count. For example, two limits that are both deleted
        /// leave the panel disabled.
        /// </summary>
        private void CheckLimitControl()
        {
            int countSichtbar = 0;
            foreach (GeschaeftsfuehrerLimit limit in geschaeftsfuehrer.Limits)
            {
                if (!limit.Geloescht) countSichtbar++;
            }
            if (countSichtbar < 1)
            {
                limitsEditPanel.Enabled = false;
            }
            else
            {
                limitsEditPanel.Enabled = true;
            }
        }

        #region Event handling

        private void geschaeftsfuehrerBn_Click(object sender, EventArgs e)
        {
            SelectGeschaeftsfuehrer(stichTag);
        }

        /// <summary>
        /// The property name is compared case-insensitively. Clearing the list raises ListChanged,
        /// which updates the combo and buttons.
        /// </summary>
        private void geschaeftsfuehrer_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (string.Equals(e.PropertyName, "zeichnungsberechtigt", StringComparison.OrdinalIgnoreCase))
            {
                if (!geschaeftsfuehrer.Zeichnungsberechtigt)
                {
                    bindinglistGeschaeftsfuehrer.Clear();
                }
                else
                {
                    SetZugeordneteZeichnBerechGeschfLbListe();
                }
            }
        }

        /// <summary>
        /// An unchecked box removes every limit shown in the grid before the dialog closes with OK.
        /// </summary>
        private void okBn_Click(object sender, EventArgs e)
        {
            if(!zeichnungsberechtigtChk.Checked)
            {
                LimitCompleteRemove();
            }
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Limits is rebuilt from the snapshot using the same objects with their Init values
        /// written back, in snapshot order. Limits added during editing are not in the snapshot and
        /// are dropped, and limits removed during editing are added again.
        /// </summary>
        private void abbrechenBn_Click(object sender, EventArgs e)
        {
            //  wenn Cancel gedrückt wird
            geschaeftsfuehrer.Zeichnungsberechtigt = backupZeichnB;
            geschaeftsfuehrer.ZeichnungsBerZugeordneteGeschaeftsfuehrer = backupListZeichnB;
            geschaeftsfuehrer.Limits.Clear();
            for (int i = 0; i < backupLimits.Count; i++)
            {
                GeschaeftsfuehrerLimit limit = backupLimits[i];
                limit.GueltigAb = backupLimitWerte[i].Item1;
                limit.LimitBerechtigung = backupLimitWerte[i].Item2;
                limit.Geloescht = backupLimitWerte[i].Item3;
                geschaeftsfuehrer.AddLimit(limit);
            }
            DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// SelectionChangeCommitted fires only on user choice, not on the SelectedIndex assignments
        /// in bindinglistGeschaeftsfuehrer_ListChanged, so those assignments do not reopen the
        /// selector.
        /// </summary>
        private void zeichnungsberechtigungCb_SelectionChangeCommitted(object sender, EventArgs e)
        {
            var combo = (ComboBox)sender;
            switch (combo.SelectedIndex)
            {
                case 0:
                    SetZugeordneteZeichnBerechGeschf(null);
                    break;
                case 1:
                    SelectGeschaeftsfuehrer(stichTag);
                    break;
            }
        }

        private void bindingGueltig_Format(object sender, ConvertEventArgs e)
        {
            if (e.Value is DateTime)
            {
                if (((DateTime)e.Value).Date == DateTime.MaxValue.Date) { e.Value = null; }
            }
        }

        /// <summary>
        /// Input without a comma is read as cents: "12345" becomes 12345 / 100 = 123.45. A failed
        /// parse yields 0. Input with a comma is left for the binding's own conversion.
        /// </summary>
        private void bindingBetrag_Parse(object sender, ConvertEventArgs e)
        {
            string value = e.Value as string;
            if (!string.IsNullOrEmpty(value) && value.IndexOf(",", StringComparison.OrdinalIgnoreCase) < 0)
            {
                Decimal.TryParse(value, out decimal betrag);
                e.Value = betrag / 100;
            }
        }

        /// <summary>
        /// A stored fraction is shown as a percentage with four decimals: 0.125 becomes 12.5
        /// formatted with N4.
        /// </summary>
        private void bindingProzent_Format(object sender, ConvertEventArgs e)
        {
            if (e.Value is decimal)
            {
                e.Value = ((decimal)e.Value * 100).ToString("N4");
            }
        }

        /// <summary>
        /// The result is a fraction. Without a comma the input is divided by 100 twice: "1250"
        /// gives 12.50, then 0.125. With a comma it is divided once: "12,5" under a comma-decimal
        /// culture gives 12.5, then 0.125.
        /// </summary>
        private void bindingProzent_Parse(object sender, ConvertEventArgs e)
        {
            string value = e.Value as string;
            if (!string.IsNullOrEmpty(value))
            {
                decimal prozent = 0;
                if (value.IndexOf(",", StringComparison.OrdinalIgnoreCase) < 0)
                {
                    // Benutzer hat nur ganze Zahle eingeben, code abgleichen                    
                    decimal.TryParse(value, out prozent);
                    prozent = prozent /100;
                }
                else
                {
                    decimal.TryParse(value, out prozent);
                }
                e.Value = prozent / 100;
            }
        }

        private void bindingZeichBer_Parse(object sender, ConvertEventArgs e)
        {
            if (!(bool)e.Value)
            {
                geschaeftsfuehrer.ZeichnungsBerZugeordneteGeschaeftsfuehrer = new Dictionary<long, long>();
            }
        }
        /// <summary>
        /// Repaints the grid so edits made in the text boxes appear in its rows.
        /// </summary>
        private void limitBindingSource_CurrentItemChanged(object sender, EventArgs e)
        {
            limitGrid.Invalidate();
        }

        /// <summary>
        /// Any change through the limit binding source marks the manager as changed.
        /// </summary>
        private void limitBindingSource_ListChanged(object sender, ListChangedEventArgs e)
        {
            geschaeftsfuehrer.Changed = true;
        }

        private void limitGrid_AfterSelChange(object sender, RangeEventArgs e)
        {
            LimitDisplay();
        }

        /// <summary>
        /// In the GueltigAb column a MinValue date is drawn as an empty cell.
        /// </summary>
        private void grid_OwnerDrawCell(object sender, OwnerDrawCellEventArgs e)
        {
            var grid = (ProfessionalFlexGrid)sender;
            if (!OfInterest(grid, e.Row, e.Col)) return;

            if (e.Text != string.Empty && DateTime.Parse(e.Text).Date == DateTime.MinValue.Date)
            {
                e.Text = string.Empty;
            }
        }

        /// <summary>
        /// An editor opened on a MinValue date starts at today's date. The editor text is always
        /// rewritten as dd.MM.yyyy.
        /// </summary>
        private void grid_SetupEditor(object sender, RowColEventArgs e)
        {
            var grid = (ProfessionalFlexGrid)sender;
            if (!OfInterest(grid, e.Row, e.Col)) return;

            DateTime edit = DateTime.Parse(grid.Editor.Text);
            if (edit.Date == DateTime.MinValue.Date)
            {
                edit = DateTime.Now;
            }
            grid.Editor.Text = edit.ToString("dd.MM.yyyy");
        }

        private void grid_ValidateEdit(object sender, ValidateEditEventArgs e)
        {
            DateTime dateValue;
            var grid = (ProfessionalFlexGrid)sender;
            if (!OfInterest(grid, e.Row, e.Col)) return;
            
            // Accepts day, month and year with or without dots, with two- or four-digit years.
            DateTime.TryParseExact(grid.Editor.Text,
                                 new[] { "ddMMyy", "ddMMyyyy", "dd.MM.yy", "dd.MM.yyyy" }, null,
                                 DateTimeStyles.None, out dateValue);
        }

        /// <summary>
        /// Only data rows count: the row index must be non-negative and the row must be bound,
        /// which rules out rows with no DataSource. The column must be GueltigAb.
        /// </summary>
        private bool OfInterest(ProfessionalFlexGrid flexi, int row, int col)
        {
            if (row < 0 || col != colLimitGueltigAb) return false;
            if (flexi.Rows[row].DataSource == null) return false;
            return true;
        }
        #endregion

        #region Zeichnungsberechtigung

        /// <summary>
        /// CheckEditable runs first and may enable the list button. An empty list for an authorized
        /// manager then means allein, and the button is disabled again. An empty list without
        /// authority clears the combo. Any entries mean gemeinsam.
        /// </summary>
        private void bindinglistGeschaeftsfuehrer_ListChanged(object sender, ListChangedEventArgs e)
        {
            CheckEditable();

            if (((ICollection)sender).Count == 0)
            {
                if (geschaeftsfuehrer.Zeichnungsberechtigt)
                {
                    zeichnungsberechtigungCb.SelectedIndex = 0;
                    geschaeftsfuehrerBn.Enabled = false; 
                    return;
                }

                zeichnungsberechtigungCb.SelectedIndex = -1;
                return;
            }

            zeichnungsberechtigungCb.SelectedIndex = 1;
        }

        /// <summary>
        /// Füllt die bindinglistGeschaeftsfuehrer mit nicht ausgetretene GF.
        /// </summary>
        private void FillBindinglistGeschaeftsfuehrer(DateTime stichTag)
        {
            // Rebuilt from scratch on each call. The cast at the exit-date check requires every
            // entry's Eigenschaft to be a Geschaeftsfuehrer.
            bindinglistGeschaeftsfuehrer.Clear();
            foreach (StichtagZuordnung<GeschaeftsfuehrerBase> gfRow in geschaeftsfuehrer.GeschaeftsfuehrerBei.Geschaeftsfuehrer)
            {
                if (!gfRow.Geloescht)
                {
                    if (!Ausgeschieden(((Geschaeftsfuehrer)gfRow.Eigenschaft).Austrittsdatum.Date, stichTag))
                    {
                        bindinglistGeschaeftsfuehrer.Add(gfRow);
                    }
                }
            }
        }      
        #endregion

        #region Limits

        /// <summary>
        /// CheckEditable follows so the edit panel is enabled once a visible limit exists.
        /// </summary>
        private void limitAddStripn_Click(object sender, EventArgs e)
        {
            LimitAdd();
            CheckEditable();
        }

        /// <summary>
        /// CheckEditable follows so the edit panel is disabled when no visible limit remains.
        /// </summary>
        private void limitRemoveStripBn_Click(object sender, EventArgs e)
        {
            LimitRemove();
            CheckEditable();
        }

        /// <summary>
        /// The filter is re-applied so rows now flagged Geloescht drop out. The text boxes then
        /// bind to the selected row's DisplayLimit, or to the type when no row is selected.
        /// </summary>
        private void LimitDisplay()
        {
            bindListLimit.ApplyCustomFilter(new DeletedFilter<DisplayLimit>());
            limitBindingSource.DataSource = (object)SelectedLimit ?? typeof(DisplayLimit);
        }

        /// <summary>
        /// The model is changed first, then the wrapper leaves the grid list, and the display is
        /// refreshed so the text boxes rebind to the new selection.
        /// </summary>
        private void LimitRemove()
        {
            if (geschaeftsfuehrer != null)
            {
                DisplayLimit displayLimit = SelectedLimit;

                if (displayLimit != null)
                {
                    displayLimit.RemoveLimit();
                    bindListLimit.Remove(displayLimit);
                    LimitDisplay();
                    geschaeftsfuehrer.Changed = true;
                }
            }
        }

        /// <summary>
        /// Walks the grid rows and skips any row without a DisplayLimit. Only limits currently
        /// shown in the grid are removed this way.
        /// </summary>
        private void LimitCompleteRemove()
        {
            if (geschaeftsfuehrer != null)
            {
                foreach (Row row in limitGrid.Rows)
                {
                    DisplayLimit displayLimit = row.DataSource as DisplayLimit;
                    if (displayLimit != null)
                    {
                        displayLimit.RemoveLimit();
                    }
                }
            }
        }

        /// <summary>
        /// A blank limit is added to the model and the grid, then selected so the text boxes bind
        /// to it at once.
        /// </summary>
        private void LimitAdd()
        {
            if (geschaeftsfuehrer != null)
            {
                var limit = new GeschaeftsfuehrerLimit();
                geschaeftsfuehrer.AddLimit(limit);

                var displayLimit = new DisplayLimit(geschaeftsfuehrer, limit);
                bindListLimit.Add(displayLimit);

                SelectedLimit = displayLimit;
                LimitDisplay();
                geschaeftsfuehrer.Changed = true;
            }
        }

        /// <summary>
        /// The getter returns null when no row is selected (Row is -1). The setter selects the
        /// first row bound to the same object by reference, and with no match the selection is left
        /// unchanged.
        /// </summary>
        private DisplayLimit SelectedLimit
        {
            get
            {
                return limitGrid.Row > -1 ? limitGrid.Rows[limitGrid.Row].DataSource as DisplayLimit : null;
            }
            set
            {
                foreach (Row row in limitGrid.Rows)
                {
                    if (row.DataSource == value)
                    {
                        limitGrid.Select(row.Index, limitGrid.Col, true);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Forwards reads and writes to one GeschaeftsfuehrerLimit and raises PropertyChanged only
        /// when a value actually differs.
        /// </summary>
        [Serializable]
        private sealed class DisplayLimit : BaseObject, INotifyPropertyChanged, IComparable<DisplayLimit>
        {
            private readonly Geschaeftsfuehrer geschaeftsfuehrer;
            private readonly GeschaeftsfuehrerLimit limit;

            internal DisplayLimit(Geschaeftsfuehrer geschaeftsfuehrer, GeschaeftsfuehrerLimit limit)
            {
                this.geschaeftsfuehrer = geschaeftsfuehrer;
                this.limit = limit;
            }

            [TypeConverter(typeof(Vallalia.ComponentModel.DateConverter))]
            public DateTime GueltigAb
            {
                get { return limit.GueltigAb; }
                set
                {
                    if (limit.GueltigAb != value)
                    {
                        limit.GueltigAb = value;
                        OnPropertyChanged("GueltigAb");
                    }
                }
            }

            public decimal Limit
            {
                get { return limit.LimitBerechtigung; }
                set
                {
                    if (limit.LimitBerechtigung != value)
                    {
                        limit.LimitBerechtigung = value;
                        OnPropertyChanged("Limit");
                    }
                }
            }

            /// <summary>
            /// A limit with a positive Id is only flagged Geloescht and Changed. Any other limit is
            /// removed from the manager's Limits outright, so it also vanishes from the list used
            /// by Cancel.
            /// </summary>
            internal void RemoveLimit()
            {
                if(limit.Id > 0)
                {
                    limit.Geloescht = true;
                    limit.Changed = true;
                }
                else
                {
                    geschaeftsfuehrer.Limits.Remove(limit);
                }
                              
            }

            /// <summary>
            /// Sorts geschaeftsfuehrer.Limits itself in place, ascending by GueltigAb. The cast
            /// through object throws InvalidCastException unless Limits is in fact a List.
            /// </summary>
            private List<GeschaeftsfuehrerLimit> GetSortedLimits()
            {
                var sortedLimit = (List<GeschaeftsfuehrerLimit>) (object) (geschaeftsfuehrer.Limits);
                sortedLimit.Sort((x, y) => x.GueltigAb.CompareTo(y.GueltigAb));
                return sortedLimit;
            }

            /// <summary>
            /// Forwards to the limit's own flag, which is what DeletedFilter and CheckLimitControl
            /// read.
            /// </summary>
            public override bool Geloescht
            {
                get { return limit.Geloescht; }
                set { limit.Geloescht = value; }
            }

            /// <summary>
            /// Orders wrappers ascending by GueltigAb.
            /// </summary>
            public int CompareTo(DisplayLimit otherLimit)
            {
                return GueltigAb.CompareTo(otherLimit.GueltigAb);
            }
        }
        #endregion

        #region window designer code

        private IContainer components;

        private Button okBn;
        private Button abbrechenBn;
        private BindingSource datenBindingSource;
        private BindingSource limitBindingSource;
        private ToolStripEx miniToolStrip;
        private ListBox gemeinsameZeichnBerechGeschaeftsfLb;
        private Label mitLb;
        private CheckBox zeichnungsberechtigtChk;
        private Label zeichnungsberechtigtLb;
        private ComboBox zeichnungsberechtigungCb;
        private Button geschaeftsfuehrerBn;
        private Controls.Edit.EditBaseControl editZeichnungsBerechtigungControl;
        private ToolStripEx limitsToolStrip;
        private ToolStripButton limitAddStripn;
        private ToolStripButton limitRemoveStripBn;
        private ProfessionalFlexGrid limitGrid;
        private Panel limitsEditPanel;
        private TextBox limitGueltigAbTxt;
        private Label limitGueltigAbLb;
        private Label EurLb;
        private TextBox limitTxt;
        private Label limitLb;
        private Controls.Edit.EditBaseControl editLimitControl;

        /// <summary>
        /// Detaching PropertyChanged removes the reference the Geschaeftsfuehrer holds to this form
        /// through the handler.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            if (disposing && geschaeftsfuehrer != null)
            {
                geschaeftsfuehrer.PropertyChanged -= geschaeftsfuehrer_PropertyChanged;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The designer layout also wires the click, selection and grid events. The grid's
        /// ColumnInfo resource defines the GueltigAb column looked up in the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ZeichnungsberechtigungEditForm));
            this.okBn = new System.Windows.Forms.Button();
            this.abbrechenBn = new System.Windows.Forms.Button();
            this.datenBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.limitBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.miniToolStrip = new Vallalia.Common.Controls.ToolStripEx();
            this.gemeinsameZeichnBerechGeschaeftsfLb = new System.Windows.Forms.ListBox();
            this.mitLb = new System.Windows.Forms.Label();
            this.zeichnungsberechtigtChk = new System.Windows.Forms.CheckBox();
            this.zeichnungsberechtigtLb = new System.Windows.Forms.Label();
            this.zeichnungsberechtigungCb = new System.Windows.Forms.ComboBox();
            this.geschaeftsfuehrerBn = new System.Windows.Forms.Button();
            this.editZeichnungsBerechtigungControl = new DrariRia.Controls.Edit.EditBaseControl();
            this.limitsToolStrip = new Vallalia.Common.Controls.ToolStripEx();
            this.limitAddStripn = new System.Windows.Forms.ToolStripButton();
            this.limitRemoveStripBn = new System.Windows.Forms.ToolStripButton();
            this.limitGrid = new Vallalia.Common.Controls.ProfessionalFlexGrid();
            this.limitsEditPanel = new System.Windows.Forms.Panel();
            this.limitGueltigAbTxt = new System.Windows.Forms.TextBox();
            this.limitGueltigAbLb = new System.Windows.Forms.Label();
            this.EurLb = new System.Windows.Forms.Label();
            this.limitTxt = new System.Windows.Forms.TextBox();
            this.limitLb = new System.Windows.Forms.Label();
            this.editLimitControl = new DrariRia.Controls.Edit.EditBaseControl();
            ((System.ComponentModel.ISupportInitialize)(this.datenBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.limitBindingSource)).BeginInit();
            this.editZeichnungsBerechtigungControl.SuspendLayout();
            this.limitsToolStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.limitGrid)).BeginInit();
            this.limitsEditPanel.SuspendLayout();
            this.editLimitControl.SuspendLayout();
            this.SuspendLayout();
            // 
            // okBn
            // 
            this.okBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.okBn.Location = new System.Drawing.Point(177, 311);
            this.okBn.Name = "okBn";
            this.okBn.Size = new System.Drawing.Size(77, 23);
            this.okBn.TabIndex = 25;
            this.okBn.Text = "Übernehmen";
            this.okBn.UseVisualStyleBackColor = true;
            this.okBn.Click += new System.EventHandler(this.okBn_Click);
            // 
            // abbrechenBn
            // 
            this.abbrechenBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.abbrechenBn.Location = new System.Drawing.Point(260, 311);
            this.abbrechenBn.Name = "abbrechenBn";
            this.abbrechenBn.Size = new System.Drawing.Size(75, 23);
            this.abbrechenBn.TabIndex = 26;
            this.abbrechenBn.Text = "Abbrechen";
            this.abbrechenBn.UseVisualStyleBackColor = true;
            this.abbrechenBn.Click += new System.EventHandler(this.abbrechenBn_Click);
            // 
            // limitBindingSource
            // 
            this.limitBindingSource.DataSource = typeof(DrariRia.Design.ZeichnungsberechtigungEditForm.DisplayLimit);
            this.limitBindingSource.CurrentChanged += new System.EventHandler(this.limitBindingSource_CurrentItemChanged);
            // 
            // miniToolStrip
            // 
            this.miniToolStrip.AutoSize = false;
            this.miniToolStrip.CanOverflow = false;
            this.miniToolStrip.Dock = System.Windows.Forms.DockStyle.None;
            this.miniToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.miniToolStrip.Location = new System.Drawing.Point(0, 0);
            this.miniToolStrip.Name = "miniToolStrip";
            this.miniToolStrip.Size = new System.Drawing.Size(524, 25);
            this.miniToolStrip.TabIndex = 20;
            // 
            // gemeinsameZeichnBerechGeschaeftsfLb
            // 
            this.gemeinsameZeichnBerechGeschaeftsfLb.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gemeinsameZeichnBerechGeschaeftsfLb.BackColor = System.Drawing.SystemColors.Control;
            this.gemeinsameZeichnBerechGeschaeftsfLb.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.gemeinsameZeichnBerechGeschaeftsfLb.FormattingEnabled = true;
            this.gemeinsameZeichnBerechGeschaeftsfLb.Location = new System.Drawing.Point(167, 56);
            this.gemeinsameZeichnBerechGeschaeftsfLb.MultiColumn = true;
            this.gemeinsameZeichnBerechGeschaeftsfLb.Name = "gemeinsameZeichnBerechGeschaeftsfLb";
            this.gemeinsameZeichnBerechGeschaeftsfLb.SelectionMode = System.Windows.Forms.SelectionMode.None;
            this.gemeinsameZeichnBerechGeschaeftsfLb.Size = new System.Drawing.Size(168, 52);
            this.gemeinsameZeichnBerechGeschaeftsfLb.TabIndex = 10;
            // 
            // mitLb
            // 
            this.mitLb.AutoSize = true;
            this.mitLb.Location = new System.Drawing.Point(275, 33);
            this.mitLb.Name = "mitLb";
            this.mitLb.Size = new System.Drawing.Size(20, 13);
            this.mitLb.TabIndex = 11;
            this.mitLb.Text = "mit";
            // 
            // zeichnungsberechtigtChk
            // 
            this.zeichnungsberechtigtChk.AutoSize = true;
            this.zeichnungsberechtigtChk.Location = new System.Drawing.Point(6, 32);
            this.zeichnungsberechtigtChk.Name = "zeichnungsberechtigtChk";
            this.zeichnungsberechtigtChk.Size = new System.Drawing.Size(15, 14);
            this.zeichnungsberechtigtChk.TabIndex = 14;
            this.zeichnungsberechtigtChk.UseVisualStyleBackColor = true;
            // 
            // zeichnungsberechtigtLb
            // 
            this.zeichnungsberechtigtLb.AutoSize = true;
            this.zeichnungsberechtigtLb.Location = new System.Drawing.Point(27, 32);
            this.zeichnungsberechtigtLb.Name = "zeichnungsberechtigtLb";
            this.zeichnungsberechtigtLb.Size = new System.Drawing.Size(108, 13);
            this.zeichnungsberechtigtLb.TabIndex = 15;
            this.zeichnungsberechtigtLb.Text = "zeichnungsberechtigt";
            // 
            // zeichnungsberechtigungCb
            // 
            this.zeichnungsberechtigungCb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.zeichnungsberechtigungCb.FormattingEnabled = true;
            this.zeichnungsberechtigungCb.Items.AddRange(new object[] {
            "allein",
            "gemeinsam"});
            this.zeichnungsberechtigungCb.Location = new System.Drawing.Point(167, 29);
            this.zeichnungsberechtigungCb.Name = "zeichnungsberechtigungCb";
            this.zeichnungsberechtigungCb.Size = new System.Drawing.Size(95, 21);
            this.zeichnungsberechtigungCb.TabIndex = 16;
            this.zeichnungsberechtigungCb.SelectionChangeCommitted += new System.EventHandler(this.zeichnungsberechtigungCb_SelectionChangeCommitted);
            // 
            // geschaeftsfuehrerBn
            // 
            this.geschaeftsfuehrerBn.Location = new System.Drawing.Point(58, 84);
            this.geschaeftsfuehrerBn.Name = "geschaeftsfuehrerBn";
            this.geschaeftsfuehrerBn.Size = new System.Drawing.Size(103, 24);
            this.geschaeftsfuehrerBn.TabIndex = 18;
            this.geschaeftsfuehrerBn.Text = "Liste bearbeiten ...";
            this.geschaeftsfuehrerBn.UseVisualStyleBackColor = true;
            this.geschaeftsfuehrerBn.Click += new System.EventHandler(this.geschaeftsfuehrerBn_Click);
            // 
            // editZeichnungsBerechtigungControl
            // 
            this.editZeichnungsBerechtigungControl.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.editZeichnungsBerechtigungControl.Controls.Add(this.geschaeftsfuehrerBn);
            this.editZeichnungsBerechtigungControl.Controls.Add(this.zeichnungsberechtigungCb);
            this.editZeichnungsBerechtigungControl.Controls.Add(this.zeichnungsberechtigtLb);
            this.editZeichnungsBerechtigungControl.Controls.Add(this.zeichnungsberechtigtChk);
            this.editZeichnungsBerechtigungControl.Controls.Add(this.mitLb);
            this.editZeichnungsBerechtigungControl.Controls.Add(this.gemeinsameZeichnBerechGeschaeftsfLb);
            this.editZeichnungsBerechtigungControl.Dock = System.Windows.Forms.DockStyle.Top;
            this.editZeichnungsBerechtigungControl.Location = new System.Drawing.Point(0, 0);
            this.editZeichnungsBerechtigungControl.Name = "editZeichnungsBerechtigungControl";
            this.editZeichnungsBerechtigungControl.Size = new System.Drawing.Size(345, 121);
            this.editZeichnungsBerechtigungControl.TabIndex = 27;
            this.editZeichnungsBerechtigungControl.Text = "Zeichnungsberechtigung";
            // 
            // limitsToolStrip
            // 
            this.limitsToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.limitsToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.limitAddStripn,
            this.limitRemoveStripBn});
            this.limitsToolStrip.Location = new System.Drawing.Point(0, 19);
            this.limitsToolStrip.Name = "limitsToolStrip";
            this.limitsToolStrip.Size = new System.Drawing.Size(345, 25);
            this.limitsToolStrip.TabIndex = 20;
            this.limitsToolStrip.Text = "toolStrip1";
            // 
            // limitAddStripn
            // 
            this.limitAddStripn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.limitAddStripn.Image = global::Vallalia.Properties.Resources.NewDocument;
            this.limitAddStripn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.limitAddStripn.Name = "limitAddStripn";
            this.limitAddStripn.Size = new System.Drawing.Size(23, 22);
            this.limitAddStripn.Text = "Neue Vergütung aufnehmen";
            this.limitAddStripn.ToolTipText = "Neues Limit aufnehmen";
            this.limitAddStripn.Click += new System.EventHandler(this.limitAddStripn_Click);
            // 
            // limitRemoveStripBn
            // 
            this.limitRemoveStripBn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.limitRemoveStripBn.Image = global::Vallalia.Properties.Resources.Delete;
            this.limitRemoveStripBn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.limitRemoveStripBn.Name = "limitRemoveStripBn";
            this.limitRemoveStripBn.Size = new System.Drawing.Size(23, 22);
            this.limitRemoveStripBn.Text = "Vergütung entfernen";
            this.limitRemoveStripBn.ToolTipText = "Limit entfernen";
            this.limitRemoveStripBn.Click += new System.EventHandler(this.limitRemoveStripBn_Click);
            // 
            // limitGrid
            // 
            this.limitGrid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.limitGrid.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.limitGrid.AutoGenerateColumns = false;
            this.limitGrid.AutoResize = false;
            this.limitGrid.ColumnInfo = resources.GetString("limitGrid.ColumnInfo");
            this.limitGrid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.limitGrid.ExtendLastCol = true;
            this.limitGrid.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
            this.limitGrid.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
            this.limitGrid.Location = new System.Drawing.Point(0, 47);
            this.limitGrid.Name = "limitGrid";
            this.limitGrid.Rows.Count = 1;
            this.limitGrid.Rows.DefaultSize = 17;
            this.limitGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
            this.limitGrid.Size = new System.Drawing.Size(345, 59);
            this.limitGrid.StyleInfo = resources.GetString("limitGrid.StyleInfo");
            this.limitGrid.TabIndex = 13;
            this.limitGrid.AfterSelChange += new C1.Win.C1FlexGrid.RangeEventHandler(this.limitGrid_AfterSelChange);
            this.limitGrid.SetupEditor += new C1.Win.C1FlexGrid.RowColEventHandler(this.grid_SetupEditor);
            this.limitGrid.OwnerDrawCell += new C1.Win.C1FlexGrid.OwnerDrawCellEventHandler(this.grid_OwnerDrawCell);
            // 
            // limitsEditPanel
            // 
            this.limitsEditPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.limitsEditPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.limitsEditPanel.Controls.Add(this.limitGueltigAbTxt);
            this.limitsEditPanel.Controls.Add(this.limitGueltigAbLb);
            this.limitsEditPanel.Controls.Add(this.EurLb);
            this.limitsEditPanel.Controls.Add(this.limitTxt);
            this.limitsEditPanel.Controls.Add(this.limitLb);
            this.limitsEditPanel.Location = new System.Drawing.Point(0, 112);
            this.limitsEditPanel.Name = "limitsEditPanel";
            this.limitsEditPanel.Size = new System.Drawing.Size(345, 63);
            this.limitsEditPanel.TabIndex = 21;
            // 
            // limitGueltigAbTxt
            // 
            this.limitGueltigAbTxt.Location = new System.Drawing.Point(167, 7);
            this.limitGueltigAbTxt.Name = "limitGueltigAbTxt";
            this.limitGueltigAbTxt.Size = new System.Drawing.Size(102, 20);
            this.limitGueltigAbTxt.TabIndex = 16;
            // 
            // limitGueltigAbLb
            // 
            this.limitGueltigAbLb.AutoSize = true;
            this.limitGueltigAbLb.Location = new System.Drawing.Point(3, 10);
            this.limitGueltigAbLb.Name = "limitGueltigAbLb";
            this.limitGueltigAbLb.Size = new System.Drawing.Size(49, 13);
            this.limitGueltigAbLb.TabIndex = 15;
            this.limitGueltigAbLb.Text = "Gültig ab";
            // 
            // EurLb
            // 
            this.EurLb.AutoSize = true;
            this.EurLb.Location = new System.Drawing.Point(275, 36);
            this.EurLb.Name = "EurLb";
            this.EurLb.Size = new System.Drawing.Size(30, 13);
            this.EurLb.TabIndex = 19;
            this.EurLb.Text = "EUR";
            // 
            // limitTxt
            // 
            this.limitTxt.Location = new System.Drawing.Point(167, 33);
            this.limitTxt.Name = "limitTxt";
            this.limitTxt.Size = new System.Drawing.Size(102, 20);
            this.limitTxt.TabIndex = 18;
            this.limitTxt.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // limitLb
            // 
            this.limitLb.AutoSize = true;
            this.limitLb.Location = new System.Drawing.Point(3, 36);
            this.limitLb.Name = "limitLb";
            this.limitLb.Size = new System.Drawing.Size(28, 13);
            this.limitLb.TabIndex = 17;
            this.limitLb.Text = "Limit";
            // 
            // editLimitControl
            // 
            this.editLimitControl.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.editLimitControl.Controls.Add(this.limitsEditPanel);
            this.editLimitControl.Controls.Add(this.limitGrid);
            this.editLimitControl.Controls.Add(this.limitsToolStrip);
            this.editLimitControl.Dock = System.Windows.Forms.DockStyle.Top;
            this.editLimitControl.KeyActionEnterLikeTab = true;
            this.editLimitControl.Location = new System.Drawing.Point(0, 121);
            this.editLimitControl.Name = "editLimitControl";
            this.editLimitControl.Size = new System.Drawing.Size(345, 182);
            this.editLimitControl.TabIndex = 28;
            this.editLimitControl.Text = "Limits";
            // 
            // ZeichnungsberechtigungEditForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(345, 346);
            this.Controls.Add(this.editLimitControl);
            this.Controls.Add(this.editZeichnungsBerechtigungControl);
            this.Controls.Add(this.abbrechenBn);
            this.Controls.Add(this.okBn);
            this.MinimumSize = new System.Drawing.Size(353, 380);
            this.Name = "ZeichnungsberechtigungEditForm";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Zeichnungsberechtigung";
            ((System.ComponentModel.ISupportInitialize)(this.datenBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.limitBindingSource)).EndInit();
            this.editZeichnungsBerechtigungControl.ResumeLayout(false);
            this.editZeichnungsBerechtigungControl.PerformLayout();
            this.limitsToolStrip.ResumeLayout(false);
            this.limitsToolStrip.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.limitGrid)).EndInit();
            this.limitsEditPanel.ResumeLayout(false);
            this.limitsEditPanel.PerformLayout();
            this.editLimitControl.ResumeLayout(false);
            this.editLimitControl.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        #region Filter

        /// <summary>
        /// Keeps only candidates whose Eigenschaft.Id is in the given collection. It holds the
        /// collection passed in, here the dictionary's Keys.
        /// </summary>
        private class IncludeFilter : Vallalia.ComponentModel.BindingListView<Vallalia.StichtagZuordnung<GeschaeftsfuehrerBase>>.ICustomFilter
        {
            private readonly ICollection<long> ids;

            public IncludeFilter(ICollection<long> idsInclude)
            {
                ids = idsInclude;
            }

            /// <summary>
            /// With ids {5, 7}, an item with Id 7 is included and an item with Id 6 is not.
            /// </summary>
            public bool Include(StichtagZuordnung<GeschaeftsfuehrerBase> item)
            {
                if (ids.Contains(item.Eigenschaft.Id))
                {
                    return true;
                }

                return false;
            }

            public string Description
            {
                get { return ""; }
            }
        }
        #endregion
    }
}
