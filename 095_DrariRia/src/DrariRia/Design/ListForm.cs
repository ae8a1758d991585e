/*
 * Modal picker dialog that lists BaseObject instances in one grid, grouped by exact runtime type
 * into one BaseObjectBindingSource per type. With more than one type, each type gets a tab page,
 * and the single grid instance is moved into whichever page is entered and rebound to that page's
 * source. With one type, the grid binds straight to its source. All sources share one
 * deleted-objects filter, which the toolbar button, Ctrl+G and the host's config keep in step.
 * Create and edit go through Editor, and each result is placed in the source of its type; a new
 * type adds a source and rebuilds the tabs. After OK the caller reads Selected.
 */
using Vallalia;
using Vallalia.ComponentModel;
namespace DrariRia.Design
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using C1.Win.C1FlexGrid;
    using Vallalia.ComponentModel;
    using Vallalia.Common;
    using Vallalia.Common.Controls;
    using Vallalia.Properties;

    partial class ListForm : PositionedForm
    {
        /// <summary>
        /// Requested type; it may be abstract, and then CreateNew asks for a concrete type. Its
        /// name also keys the per-type form settings.
        /// </summary>
        private readonly Type objectType;
        /// <summary>
        /// Passed on to the host, Editor and UsageTreeForm; the constructor rejects null or empty
        /// values.
        /// </summary>
        private readonly string laufwerk;
        /// <summary>
        /// One source per exact runtime type from GetType(), never per base type; the tab pages are
        /// built from this dictionary.
        /// </summary>
        private readonly Dictionary<Type, BaseObjectBindingSource> sources;
        /// <summary>
        /// Shared by every source; its IncludeDeleted flag is the only state behind ShowDeleted.
        /// </summary>
        private readonly DeletedFilter filter;
        /// <summary>
        /// Either the caller's host or a new one. It is also assigned as Site, which CreateNew and
        /// EditSelected cast back.
        /// </summary>
        private readonly BaseObjectDesignerHost host;

        /// <summary>
        /// Setup order matters: the arguments are checked before any control exists. The filter
        /// must exist before ShowDeleted is assigned, because the setter reads it. ShowDeleted is
        /// assigned while sources is still null, so FilterSources is skipped and BuildDataSources
        /// applies the filter itself. The tabs must exist before the preselection.
        /// </summary>
        internal ListForm(Type objectType, IList datasource, string laufwerk, string title, string description, BaseObjectDesignerHost host, BaseObject preselect, bool showToolStrip)
        {
            if (objectType == null)
            {
                throw new ArgumentNullException("objectType");
            }
            if (!typeof(BaseObject).IsAssignableFrom(objectType))
            {
                throw new ArgumentException(string.Format("Es können nur Objekte vom Typ {0} verwendet werden.", typeof(BaseObject)));
            }
            if (string.IsNullOrEmpty(laufwerk))
            {
                throw new ArgumentException("Kein Laufwerk angegeben.");
            }

            this.objectType = objectType;
            this.laufwerk = laufwerk;

            InitializeComponent();
            // Overrides the designer font after InitializeComponent has run.
            this.Font = System.Drawing.SystemFonts.MessageBoxFont;
            this.AcceptButton = this.okButton;
            this.CancelButton = this.cancelButton;
            this.boundGridColumnToolTip.AddGrid(this.grid);

            if (!string.IsNullOrEmpty(title))
            {
                this.Text = title;
            }
            if (string.IsNullOrEmpty(description))
            {
                this.descriptionLabel.Visible = false;
            }
            else
            {
                this.descriptionLabel.Text = description;
                this.descriptionLabel.Visible = true;
            }

            if (host != null)
            {
                this.host = host;
            }
            else
            {
                // With no host given, the form builds its own host around itself.
                this.host = new BaseObjectDesignerHost(this, laufwerk, DateTime.MinValue);
            }
            this.Site = this.host;

            this.filter = new DeletedFilter();
            // Loads the stored preference; the setter also sets the toolbar button's check state.
            this.ShowDeleted = this.host.Config.ShowDeleted;

            this.sources = new Dictionary<Type, BaseObjectBindingSource>();
            // A null list throws NullReferenceException in the foreach, and an element that is not
            // a BaseObject throws InvalidCastException.
            this.BuildDataSources(datasource);
            this.CreateTabPages();
            // Runs after CreateTabPages, because selection switches to the object's tab page.
            if (preselect != null)
            {
                this.SelectObject(preselect);
            }

            this.toolStrip.Visible = showToolStrip;
            // Hiding the toolbar moves the panel up and grows it by the toolbar's height, so its
            // bottom edge stays put: with a height of 25, Top goes from 28 to 3 and Height from
            // 359 to 384, and the bottom stays at 387.
            if (!showToolStrip)
            {
                this.panel.Top -= this.toolStrip.Height;
                this.panel.Height += this.toolStrip.Height;
            }
        }

        /// <summary>
        /// Null when the grid is not bound to a BindingSource (the no-objects case binds a Type),
        /// when no row is current (Position -1), or when the current item is not a BaseObject.
        /// </summary>
        public BaseObject Selected
        {
            get
            {
                BindingSource source = this.grid.DataSource as BindingSource;
                if (source == null)
                {
                    return null;
                }
                if (source.Position == -1)
                {
                    return null;
                }
                return source.Current as BaseObject;
            }
        }

        
        #region Form-Events
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);

            // Focuses the grid so arrow keys and Enter act on the list right away.
            this.grid.Focus();
        }

        /// <summary>
        /// Keys the stored form settings by the simple name of the requested type, or by an empty
        /// string without one.
        /// </summary>
        protected internal override string SettingsSubKeyName
        {
            get
            {
                if (this.objectType != null)
                {
                    return this.objectType.Name;
                }
                return string.Empty;
            }
        }
        #endregion Form-Events

        #region Grid-Events
        /// <summary>
        /// Called after a Reset refresh, when the grid has rebuilt its columns. Every column typed
        /// DateTime gets the grid's empty-date style again.
        /// </summary>
        private void ReplaceDateTimeColumns()
        {
            BindingSource source = this.grid.DataSource as BindingSource;
            if (source == null)
            {
                return;
            }

            source.GetItemProperties(null);
            foreach (C1.Win.C1FlexGrid.Column c in this.grid.Cols)
            {
                if (c.DataType == typeof(DateTime))
                {
                    this.grid.AplyEmptyDateTimeStyle(c.Name);
                }
            }
        }
        #endregion Grid-Events

        #region DataSource
        /// <summary>
        /// Groups the items by exact type. lastType saves the dictionary lookup for runs of the
        /// same type, and an interleaved type reuses its existing source: [A1, A2, B1, A3] gives
        /// A:[A1, A2, A3] and B:[B1]. The lists are filled with change events off and binding
        /// suspended. The filter is applied once at the end, then events and binding resume. A null
        /// item throws ArgumentException, and items added before it stay in their sources.
        /// </summary>
        private void BuildDataSources(IList datasource)
        {
            Type lastType = null;
            BaseObjectBindingSource currentSource = null;
            foreach (BaseObject bo in datasource)
            {
                if (bo == null)
                {
                    throw new ArgumentException("Die Liste der anzuzeigenden Objekte darf keine Null-Werte enthalten.");
                }

                Type t = bo.GetType();
                if (t != lastType)
                {
                    if (!this.sources.TryGetValue(t, out currentSource))
                    {
                        Vallalia.ComponentModel.BindingListView<BaseObject> list = new Vallalia.ComponentModel.BindingListView<BaseObject>();
                        list.RaiseListChangedEvents = false;
                        currentSource = new BaseObjectBindingSource(t, list);
                        currentSource.SuspendBinding();
                        this.sources.Add(t, currentSource);
                    }
                    lastType = t;
                }
                currentSource.Add(bo);
            }

            bool showDeleted = this.ShowDeleted;
            foreach (KeyValuePair<Type, BaseObjectBindingSource> pair in this.sources)
            {
                Vallalia.ComponentModel.BindingListView<BaseObject> dataSource = (Vallalia.ComponentModel.BindingListView<BaseObject>)pair.Value.DataSource;
                // When deleted objects are shown, no filter is applied at all.
                if (!showDeleted)
                {
                    dataSource.ApplyCustomFilter(this.filter);
                }
                dataSource.RaiseListChangedEvents = true;
                pair.Value.ResumeBinding();
            }
        }

        /// <summary>
        /// Removes and reapplies the shared filter on every source, so each list is evaluated again
        /// against the current IncludeDeleted value.
        /// </summary>
        private void FilterSources()
        {
            foreach (KeyValuePair<Type, BaseObjectBindingSource> pair in this.sources)
            {
                Vallalia.ComponentModel.BindingListView<BaseObject> dataSource = (Vallalia.ComponentModel.BindingListView<BaseObject>)pair.Value.DataSource;
                dataSource.RemoveFilter();
                dataSource.ApplyCustomFilter(this.filter);
            }
        }
        #endregion DataSource

        /// <summary>
        /// Looks up the source by the object's exact type, then finds the object by reference, or
        /// else by a matching Id, so an equal-Id copy also gets selected. Returns false when the
        /// type has no source or no row matches.
        /// </summary>
        private bool SelectObject(BaseObject preselect)
        {
            if (this.sources == null)
            {
                return false;
            }

            Type t = preselect.GetType();
            BaseObjectBindingSource bindingSource;
            if (!this.sources.TryGetValue(t, out bindingSource))
            {
                return false;
            }

            int index = bindingSource.IndexOf(preselect);
            if (index == -1)
            {
                index = bindingSource.Find("Id", preselect.Id);
            }
            if (index > -1)
            {
                bindingSource.Position = index;
                this.SelectTabPage(t);
                MyTabPage selectedPage = this.tabControl1.SelectedTab as MyTabPage;
                if (selectedPage != null)
                {
                    // Called directly so the grid moves into the selected page and gets rebound
                    // there, without relying on the page's Enter event.
                    this.OnTabPageEnter(selectedPage, EventArgs.Empty);
                }
                return true;
            }
            return false;
        }

        #region TabPages
        /// <summary>
        /// Tab page that carries its type's source and calls back on Enter, so the form can move
        /// the shared grid into it. The attribute opens the class in code view rather than in the
        /// designer.
        /// </summary>
        [System.ComponentModel.DesignerCategory("Code")]
        internal class MyTabPage :TabPage
        {
            private readonly BaseObjectBindingSource bindingSource;
            private readonly EventHandler onEnter;

            internal MyTabPage(string text, BaseObjectBindingSource bindingSource, EventHandler onEnter)
                : base(text)
            {
                this.bindingSource = bindingSource;
                this.onEnter = onEnter;
            }

            public BaseObjectBindingSource BindingSource
            {
                get
                {
                    return this.bindingSource;
                }
            }

            /// <summary>
            /// Item type of the page's source; SelectTabPage matches pages on it.
            /// </summary>
            public Type Type
            {
                get
                {
                    return this.bindingSource.ItemType;
                }
            }

            protected override void OnEnter(EventArgs e)
            {
                base.OnEnter(e);

                this.onEnter(this, e);
            }
        }

        /// <summary>
        /// Three cases. With more than one source, every page is rebuilt and the grid is moved into
        /// the first page explicitly. With exactly one, the tabs are hidden and the grid binds
        /// straight to that source. With none, the grid binds to the BaseObject type itself rather
        /// than a BindingSource, so Selected returns null. CreateNew and EditSelected call this
        /// again when a new type appears, going for example from one source to two.
        /// </summary>
        private void CreateTabPages()
        {
            if (this.sources.Count > 1)
            {
                this.tabControl1.SuspendLayout();
                this.tabControl1.TabPages.Clear();
                foreach (KeyValuePair<Type, BaseObjectBindingSource> pair in this.sources)
                {
                    MyTabPage tabPage = new MyTabPage(BaseObjectConverter.GetDisplayName(pair.Key), pair.Value, this.OnTabPageEnter);
                    this.tabControl1.TabPages.Add(tabPage);
                }
                this.tabControl1.ResumeLayout();
                this.tabControl1.Visible = true;
                this.OnTabPageEnter(this.tabControl1.TabPages[0], EventArgs.Empty);
            }
            else
            {
                this.tabControl1.Visible = false;
                this.tabControl1.TabPages.Clear();
                if (this.sources.Count == 1)
                {
                    foreach (BaseObjectBindingSource source in this.sources.Values)
                    {
                        this.grid.DataSource = source;
                        break;
                    }
                }
                else
                {
                    this.grid.DataSource = typeof(BaseObject);
                }
            }
        }

        /// <summary>
        /// The grid is a single control that is reparented, not copied per page. It is taken out of
        /// its current parent (the panel or another page), added to the entered page and rebound to
        /// that page's source. Nothing happens when the grid is already on that page. The sender is
        /// expected to be a MyTabPage.
        /// </summary>
        private void OnTabPageEnter(object sender, EventArgs e)
        {
            MyTabPage tabPage = sender as MyTabPage;
            if (this.grid.Parent != tabPage)
            {
                this.tabControl1.SuspendLayout();
                this.grid.Parent.Controls.Remove(this.grid);
                tabPage.Controls.Add(this.grid);
                this.grid.DataSource = tabPage.BindingSource;
                this.tabControl1.ResumeLayout();
            }
        }
        #endregion TabPages
        
        #region Toolstrip-Events
        private void newButton_Click(object sender, EventArgs e)
        {
            this.CreateNew();
        }

        private void editButton_Click(object sender, EventArgs e)
        {
            this.EditSelected();
        }

        private void grid_DoubleClick(object sender, EventArgs e)
        {
            // Setting DialogResult closes the modal dialog with OK, but only when a row is
            // current.
            if (this.Selected != null)
            {
                this.DialogResult = DialogResult.OK;
            }
        }

        private void grid_AfterDataRefresh(object sender, System.ComponentModel.ListChangedEventArgs e)
        {
            // Only a Reset regenerates the columns, so other list changes skip the restyling.
            if (e.ListChangedType == System.ComponentModel.ListChangedType.Reset)
            {
                this.ReplaceDateTimeColumns();
            }
        }

        private void showDeletedToolStripButton_Click(object sender, EventArgs e)
        {
            // CheckOnClick has already toggled Checked when Click is raised, so the new state is
            // passed on to ShowDeleted.
            this.ShowDeleted = this.showDeletedToolStripButton.Checked;
        }

        private void relationsToolStripButton_Click(object sender, EventArgs e)
        {
            this.AnalyzeSelected();
        }
        #endregion Toolstrip-Events

        /// <summary>
        /// For an abstract requested type, the user picks a concrete type, with the current tab's
        /// type preselected; a cancelled or still-abstract choice ends here. A null result from
        /// Editor.Create means nothing was created. The source is then chosen by the created
        /// object's actual type, which can differ from the one picked. A type not yet present gets
        /// a new source and a rebuild of the tabs: for example, creating a B while only A is listed
        /// produces two tabs, and then the B tab is selected.
        /// </summary>
        private void CreateNew()
        {
            Type t = this.objectType;
            if (this.objectType.IsAbstract)
            {
                Type preselect = null;
                MyTabPage tabPage = this.tabControl1.SelectedTab as MyTabPage;
                if (tabPage != null)
                {
                    preselect = tabPage.Type;
                }

                using (ObjectTypeForm form = new ObjectTypeForm(t, preselect))
                {
                    if (form.ShowDialog(this) == DialogResult.OK)
                    {
                        t = form.Selected;
                    }
                }

                if (t.IsAbstract)
                {
                    return;
                }
            }

            BaseObject bo = Editor.Create(this, t, this.laufwerk, this.Site as BaseObjectDesignerHost, false);
            if (bo == null)
            {
                return;
            }

            t = bo.GetType();
            BaseObjectBindingSource bindingSource;
            if (!this.sources.TryGetValue(t, out bindingSource))
            {
                Vallalia.ComponentModel.BindingListView<BaseObject> list = new Vallalia.ComponentModel.BindingListView<BaseObject>();
                bindingSource = new BaseObjectBindingSource(t, list);
                this.sources.Add(t, bindingSource);

                this.CreateTabPages();
            }
            this.SelectTabPage(t);
            bindingSource.Add(bo);
            bindingSource.Position = bindingSource.IndexOf(bo);
        }

        /// <summary>
        /// Editor.Edit returns null on cancel, or else the edited object, which may be a different
        /// instance. That object replaces the selected one in the source of the selected object's
        /// type, and the grid then moves to it.
        /// </summary>
        private void EditSelected()
        {
            BaseObject selected = this.Selected;
            if (selected == null)
            {
                return;
            }
            BaseObject edited = Editor.Edit(this, this.laufwerk, selected, null, this.Site as BaseObjectDesignerHost, false);
            if (edited != null)
            {
                Type t = selected.GetType();
                BaseObjectBindingSource bindingSource;
                if (!this.sources.TryGetValue(t, out bindingSource))
                {
                    Vallalia.ComponentModel.BindingListView<BaseObject> list = new Vallalia.ComponentModel.BindingListView<BaseObject>();
                    bindingSource = new BaseObjectBindingSource(t, list);
                    this.sources.Add(t, bindingSource);

                    this.CreateTabPages();
                }
                this.SelectTabPage(t);
                bindingSource.Remove(selected);
                bindingSource.Add(edited);
                bindingSource.Position = bindingSource.IndexOf(edited);
            }
        }

        /// <summary>
        /// Opens the usage tree for the current row as a modal dialog; nothing happens without a
        /// current row.
        /// </summary>
        private void AnalyzeSelected()
        {
            BaseObject selected = this.Selected;
            if (selected == null)
            {
                return;
            }

            using (UsageTreeForm form = new UsageTreeForm(this.laufwerk, selected))
            {
                form.ShowDialog(this);
            }
        }

        /// <summary>
        /// Does nothing when no page has the type, which includes the single-source mode, where the
        /// tab control has no pages.
        /// </summary>
        private void SelectTabPage(Type t)
        {
            foreach (MyTabPage tabPage in this.tabControl1.TabPages)
            {
                if (tabPage.Type == t)
                {
                    this.tabControl1.SelectedTab = tabPage;
                    break;
                }
            }
        }

        /// <summary>
        /// The getter reads the filter. The setter first updates the button's check state (setting
        /// Checked in code does not raise Click, so nothing loops), then refilters and saves to the
        /// host config, but only when the value actually changes.
        /// </summary>
        public bool ShowDeleted
        {
            get
            {
                return this.filter.IncludeDeleted;
            }
            set
            {
                if (value != this.showDeletedToolStripButton.Checked)
                {
                    this.showDeletedToolStripButton.Checked = value;
                }

                if (this.filter.IncludeDeleted != value)
                {
                    this.filter.IncludeDeleted = value;

                    if (this.sources != null)
                    {
                        this.FilterSources();
                    }

                    this.host.Config.ShowDeleted = value;
                }
            }
        }

        /// <summary>
        /// Ctrl+N, Ctrl+E and Ctrl+G run before the focused control gets the keys and work even
        /// when the toolbar is hidden. Returning true marks each of them as handled.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == (Keys.Control | Keys.N))
            {
                this.CreateNew();
                return true;
            }
            if (keyData == (Keys.Control | Keys.E))
            {
                this.EditSelected();
                return true;
            }
            if (keyData == (Keys.Control | Keys.G))
            {
                this.ShowDeleted = !this.ShowDeleted;
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }
    }
}
