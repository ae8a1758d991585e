/*
 * Shows a selection dialog that loads persons for the given laufwerk in the background, lists them
 * in a flex grid and lets the user flag any number of them. OnShown clears the grid and starts
 * LoadPersonenAsync. Each LoadedPersonen batch goes into asyncPersonen and starts a 400 ms timer,
 * whose ticks move buffered persons into bindList through Display. Completed flushes what is left
 * and hides the status panel. Display and SetFilter both keep the current grid selection across
 * list changes, and asyncSelId carries a selection that could not be applied while loading.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using Vallalia.Common;
using Vallalia.BusinessObjects;
using Vallalia.ComponentModel;
using Vallalia.Common.Modules;
using System.ComponentModel;
using System.Drawing;
using C1.Win.C1FlexGrid;
using Vallalia.Common.Controls;
using Vallalia.DALC;

namespace DrariRia.Design
{
    internal class PersonenSelectionForm : PositionedForm
    {
        /// <summary>
        /// Passed unchanged to LoadPersonenAsync; the constructor rejects null or empty values.
        /// </summary>
        private readonly string laufwerk = null;
        private readonly PersonExtendedTypes personenTypen;

        /// <summary>
        /// Buffer filled by extendedAsyncDbManager_LoadedPersonen and drained by asyncTimer_Tick,
        /// so rows are added in batches rather than per event.
        /// </summary>
        private readonly List<PersonExtended> asyncPersonen = null;
        /// <summary>
        /// Grid data source holding every person displayed so far; the search filter is applied on
        /// this list, not on the grid.
        /// </summary>
        private readonly Vallalia.ComponentModel.BindingListView<PersonExtended> bindList = null;
        private readonly ListFilter listFilter = null;

        /// <summary>
        /// Ids whose persons are flagged Selected as they arrive in Display; set to null on
        /// completion, so later Display calls no longer re-flag them.
        /// </summary>
        private List<long> selectIds = null;
        private readonly bool allowNone = false;
        private bool displayList = false;
        /// <summary>
        /// Person id that could not be selected because its row was not loaded yet; Display prefers
        /// it over the current selection so it is applied once the row exists.
        /// </summary>
        private long asyncSelId = 0;
                
        /// <summary>
        /// Column indices resolved by name in the constructor and compared in
        /// personenGrid_GetUnboundValue.
        /// </summary>
        private readonly int colStrasseUnbound = 0;
        private readonly int colOrtUnbound = 0;
        private readonly int colPLZUnbound = 0;
        private readonly int colTypUnbound = 0;

        private System.ComponentModel.IContainer components = null;

        private ProfessionalFlexGrid personenGrid = null;
        private System.Windows.Forms.Button cancelButton = null;
        private System.Windows.Forms.Button okButton = null;
        private System.Windows.Forms.Panel statusPanel = null;
        private System.Windows.Forms.Label statusLabel = null;
        private System.Windows.Forms.ProgressBar progressBar = null;
        private DrariRia.Controls.ExtendedAsyncDbManager extendedAsyncDbManager = null;
        private System.Windows.Forms.Timer asyncTimer = null;
        private System.Windows.Forms.Panel searchPanel = null;
        private System.Windows.Forms.TextBox searchTextBox = null;
        private System.Windows.Forms.Label searchLabel = null;
        private SelectionContextMenuStrip selectionContextMenuStrip = null;

        internal PersonenSelectionForm(string laufwerk, PersonExtendedTypes personenTypen)
            : this(laufwerk, personenTypen, false, null)
        {
        }

        /// <summary>
        /// InitializeComponent must run first because the column lookups below need the grid's
        /// columns. An empty laufwerk is rejected with ArgumentNullException as well, not only
        /// null.
        /// </summary>
        internal PersonenSelectionForm(string laufwerk, PersonExtendedTypes personenTypen, bool allowNone,
            IEnumerable<long> selectIds)
        {
            this.InitializeComponent();
            this.Font = SystemFonts.MessageBoxFont;

            if (string.IsNullOrEmpty(laufwerk))
            {
                throw new ArgumentNullException("laufwerk", "Kein Laufwerk angegeben.");
            }

            this.colTypUnbound = personenGrid.Cols["TypUnbound"].Index;
            this.colPLZUnbound = personenGrid.Cols["PLZUnbound"].Index;
            this.colOrtUnbound = personenGrid.Cols["OrtUnbound"].Index;
            this.colStrasseUnbound = personenGrid.Cols["StrasseUnbound"].Index;
            this.laufwerk = laufwerk;
            // Copied into a new list, so later changes to the caller's sequence do not affect
            // which persons get pre-flagged.
            this.selectIds = selectIds == null ? null : new List<long>(selectIds);
            this.allowNone = allowNone;

            this.personenTypen = personenTypen;

            this.asyncPersonen = new List<PersonExtended>();
            this.bindList = new Vallalia.ComponentModel.BindingListView<PersonExtended>();
            this.listFilter = new ListFilter();
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        private long SelectedPersonId
        {
            get
            {
                return this.SelectedPerson == null ? 0 : this.SelectedPerson.PersonId;
            }
            // Scans the grid rows for a bound person with this id and selects that row. For zero,
            // negative or not-yet-loaded ids the selection is cleared; if the loader is still busy
            // the id is kept in asyncSelId. Example: value 42 while loading, no row yet, so
            // asyncSelId becomes 42 and the next Display retries with 42.
            set
            {
                Boolean bSelected = false;
                // Reset first, so a successful selection or an idle loader drops any pending id.
                this.asyncSelId = 0;

                if (value > 0)
                {
                    foreach (Row row in this.personenGrid.Rows)
                    {
                        PersonExtended person = row.DataSource as PersonExtended;

                        if (person?.PersonId == value)
                        {
                            this.personenGrid.Select(row.Index, this.personenGrid.Col, true);
                            bSelected = true;
                            break;
                        }
                    }
                }

                if (!bSelected)
                {
                    this.personenGrid.Select(-1, -1);
                    if (this.extendedAsyncDbManager.IsBusy)
                    {
                        this.asyncSelId = value;
                    }
                }
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        private PersonExtended SelectedPerson
        {
            // Returns null when no row is current or the current row is not bound to a
            // PersonExtended.
            get
            {
                if (this.personenGrid.Row > -1)
                {
                    return this.personenGrid.Rows[this.personenGrid.Row].DataSource as PersonExtended;
                }

                return null;
            }
        }

        /// <summary>
        /// Lazily yields the wrapped Person of every flagged entry in bindList; okButton_Click
        /// calls RemoveFilter before enumerating this.
        /// </summary>
        public IEnumerable<Person> SelectedPersonen
        {
            get
            {
                foreach (PersonExtended person in this.bindList)
                {
                    if (person.Selected)
                    {
                        yield return person.Person;
                    }
                }
            }
        }

        /// <summary>
        /// Loading starts only once the form is shown; Refresh paints the empty form before the
        /// busy wait and the load call.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);

            this.Refresh();

            if (string.IsNullOrEmpty(laufwerk))
            {
                throw new ArgumentException("Kein Laufwerk angegeben.", "laufwerk");
            }
            // Laden der Personendaten
            if (this.extendedAsyncDbManager.IsBusy)
            {
                this.extendedAsyncDbManager.CancelAsync();
                Application.DoEvents();
                // Pumps messages until the earlier load stops, so its batches cannot mix into the
                // new list.
                while (this.extendedAsyncDbManager.IsBusy)
                {
                    Application.DoEvents();
                }
            }
            // An empty array with removeOldPersonen true clears bindList before new data arrives.
            this.Display(new PersonExtended[] { }, true, false);
            // Percentage -1 updates only the status text and leaves the progress bar untouched.
            this.StatusChanged(new StatusChangedEventArgs("Personen werden eingelesen...", -1));
            this.extendedAsyncDbManager.LoadPersonenAsync(laufwerk, personenTypen, DateTime.MinValue);            
        }

        private void Display()
        {
        }
      
        /// <summary>
        /// Appends or replaces persons while grid redraw and list-change events are off, then
        /// restores both flags to their previous values. Scroll position is restored only when
        /// appending, and the previous selection is always reapplied. The filter is removed first
        /// and put back only when setFilter is true, so OnShown's call leaves the list unfiltered.
        /// </summary>
        private void Display(IEnumerable<PersonExtended> personen, Boolean removeOldPersonen, Boolean setFilter)
        {
            if (personen == null)
            {
                throw new ArgumentNullException("personen");
            }


            Stopwatch sw = Stopwatch.StartNew();

            Point currentScrollPosition = this.personenGrid.ScrollPosition;
            // A pending asynchronous selection wins over the current row.
            long currentPersonID = this.asyncSelId > 0 ? this.asyncSelId : this.SelectedPersonId;
            Boolean displayListOldValue = this.displayList;
            Boolean oldRedraw = this.personenGrid.Redraw;
            Boolean oldRaiseListChanged = this.bindList.RaiseListChangedEvents;

            this.personenGrid.Redraw = false;
            displayList = true;
            this.bindList.RaiseListChangedEvents = false;
            this.bindList.RemoveFilter();

            // Selected vom Selection-Dialog aus lesen
            if (this.selectIds != null)
            {
                // Flags pre-selected persons before they enter the list, so they show as selected
                // on first paint.
                foreach (PersonExtended pE in personen)
                {
                    if (selectIds.Contains(pE.PersonId))
                    {
                        pE.Selected = true;
                    }
                }
            }

            if (removeOldPersonen)
            {
                this.bindList.Clear();
            }
            this.bindList.AddRange(personen);
            this.personenGrid.DataSource = this.bindList;
            
            if (setFilter)
            {
                this.SetFilter();
            }

            // When events were enabled before, ResetBindings makes the grid refresh once for all
            // changes made above.
            this.bindList.RaiseListChangedEvents = oldRaiseListChanged;
            if (this.bindList.RaiseListChangedEvents)
            {
                this.bindList.ResetBindings();
            }
            this.displayList = displayListOldValue;
            this.personenGrid.AutoSizeCols();
            this.personenGrid.Redraw = oldRedraw;
            // After a clear the old scroll position no longer matches the rows, so it is kept only
            // when appending.
            if (!removeOldPersonen)
            {
                this.personenGrid.ScrollPosition = currentScrollPosition;
            }
            // Goes through the SelectedPersonId setter, which also sets asyncSelId again if the
            // row is still missing and loading continues.
            this.SelectedPersonId = currentPersonID;
        }

        /// <summary>
        /// Reapplies listFilter from scratch and restores the selected person; it stays unselected
        /// if the filter hides it.
        /// </summary>
        internal void SetFilter()
        {
            long currentPersonID = this.SelectedPersonId;
            bool displayListOldValue = this.displayList;
            displayList = true;

            this.bindList.RemoveFilter();
            if (this.listFilter != null)
            {
                this.bindList.ApplyCustomFilter(this.listFilter);
            }
            this.SelectedPersonId = currentPersonID;
            displayList = displayListOldValue;
        }

        /// <summary>
        /// PercentComplete -2 hides the whole status panel, -1 changes nothing on the bar, any
        /// other value sets the bar and shows it. A null StatusText keeps the current label text.
        /// Example: a batch reported at 35 sets the bar to 35 and makes it visible.
        /// </summary>
        private void StatusChanged(StatusChangedEventArgs e)
        {
            if (e != null)
            {
                if (e.StatusText != null)
                {
                    this.statusLabel.Text = e.StatusText;
                }

                switch (e.PercentComplete)
                {
                    case -2:
                        this.statusPanel.Visible = false;
                        break;
                    case -1:
                        break;
                    default:
                        // ProgressBar.Value throws ArgumentOutOfRangeException for values outside
                        // Minimum..Maximum, which default to 0..100.
                        this.progressBar.Value = e.PercentComplete;
                        if (!this.progressBar.Visible)
                        {
                            this.progressBar.Visible = true;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Works on a snapshot of the buffer and stops the timer once the buffer is empty; only the
        /// snapshot entries are removed afterwards, so persons buffered during Display stay for the
        /// next tick.
        /// </summary>
        private void asyncTimer_Tick(object sender, EventArgs e)
        {
            if (!this.IsDisposed)
            {
                List<PersonExtended> personen = new List<PersonExtended>(this.asyncPersonen);
                if (personen.Count == 0)
                {
                    this.asyncTimer.Stop();
                    return;
                }

                this.Display(personen, false, true);

                for(Int32 i = 0; i < personen.Count; i++)
                {
                    this.asyncPersonen.Remove(personen[i]);
                }
            }
        }

        /// <summary>
        /// Shows any load error, then flushes the remaining buffer at once instead of waiting for
        /// the timer, clears selectIds and hides the status panel with -2.
        /// </summary>
        private void extendedAsyncDbManager_Completed(object sender, AsyncCompletedEventArgs e)
        {
            if (!this.IsDisposed)
            {
                if (e.Error != null)
                {
                    ExceptionHandler.Show(e.Error);
                }

                this.asyncTimer_Tick(this.asyncTimer, EventArgs.Empty);
                this.selectIds = null;
                this.StatusChanged(new StatusChangedEventArgs(string.Empty, -2));
                GC.Collect();
            }
        }

        /// <summary>
        /// Starts the timer, buffers the batch and updates only the progress value, since the
        /// status text is null.
        /// </summary>
        private void extendedAsyncDbManager_LoadedPersonen(object sender, DrariRia.Controls.ExtendedAsyncDbManager.AsyncLoadedPersonenEventArgs e)
        {
            if (!this.IsDisposed)
            {
                this.asyncTimer.Start();
                this.asyncPersonen.AddRange(e.Personen);
                this.StatusChanged(new StatusChangedEventArgs(null, e.Percentage));
            }
        }

        /// <summary>
        /// Supplies the four unbound columns from the bound person: PLZ, Ort and street come from
        /// Anschrift and stay empty without one. The type column shows N or J, and stays empty for
        /// any other PersonenTyp.
        /// </summary>
        private void personenGrid_GetUnboundValue(object sender, UnboundValueEventArgs e)
        {
            if (e.Row < 0 || e.Col < 0)
            {
                return;
            }

            if (e.Col == this.colPLZUnbound || e.Col == this.colOrtUnbound || e.Col == this.colStrasseUnbound || e.Col == this.colTypUnbound)
            {
                PersonExtended person = this.personenGrid.Rows[e.Row].DataSource as PersonExtended;
                
                if (person == null)
                {
                    return;
                }
                else if (e.Col == this.colPLZUnbound && person.Anschrift != null)
                {
                    e.Value = person.Anschrift.PLZ;
                }
                else if (e.Col == this.colOrtUnbound && person.Anschrift != null)
                {
                    e.Value = person.Anschrift.Ort;
                }
                else if (e.Col == this.colStrasseUnbound && person.Anschrift != null)
                {
                    e.Value = person.Anschrift.StrassePostfach;
                }
                else if(e.Col == this.colTypUnbound)
                {
                    switch(person.PersonenTyp)
                    {
                        case PersonExtendedTypes.NatuerlichePersonen:
                            e.Value = "N";
                            break;
                        case PersonExtendedTypes.JuristischePersonen:
                            e.Value = "J";
                            break;

                    }
                }
            }

        }

        /// <summary>
        /// The filter is removed before reading, so flagged persons hidden by a search still count.
        /// If none are flagged and allowNone is false, a message is shown, the filter is restored
        /// and the dialog stays open; otherwise DialogResult OK is set.
        /// </summary>
        private void okButton_Click(object sender, EventArgs e)
        {
            this.bindList.RemoveFilter();
            List<Person> selPersonen = new List<Person>(this.SelectedPersonen);
            if (selPersonen.Count == 0 && !this.allowNone)
            {
                MessageBox.Show("Bitte wählen Sie zuerst mindestens eine Person aus.", "Keine Person ausgewählt", System.Windows.Forms.MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                this.SetFilter();
                return;
            }

            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Enter applies the search box text as the filter; other keys do nothing, so typing alone
        /// does not filter.
        /// </summary>
        private void searchTextBox_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                this.listFilter.SearchText = searchTextBox.Text;
                this.SetFilter();
            }
        }

        /// <summary>
        /// Marks Enter as handled and suppresses it, so the key press is not processed further by
        /// the text box or form.
        /// </summary>
        private void searchTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                e.Handled = e.SuppressKeyPress = true;
            }
        }

        /// <summary>
        /// Double-click toggles the current person's Selected flag; Invalidate repaints the
        /// owner-drawn grid to show the change.
        /// </summary>
        private void personenGrid_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            PersonExtended person = this.SelectedPerson;
            if (person != null)
            {
                person.Selected = !person.Selected;
                this.personenGrid.Invalidate();
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Cancels a running load so its events stop arriving after the form is gone.
            if (disposing && this.extendedAsyncDbManager != null && this.extendedAsyncDbManager.IsBusy)
            {
                this.extendedAsyncDbManager.CancelAsync();
            }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows-Form-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PersonenSelectionForm));
            this.personenGrid = new Vallalia.Common.Controls.ProfessionalFlexGrid();
            this.cancelButton = new System.Windows.Forms.Button();
            this.okButton = new System.Windows.Forms.Button();
            this.statusPanel = new System.Windows.Forms.Panel();
            this.statusLabel = new System.Windows.Forms.Label();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.extendedAsyncDbManager = new DrariRia.Controls.ExtendedAsyncDbManager();
            this.asyncTimer = new System.Windows.Forms.Timer(this.components);
            this.searchPanel = new System.Windows.Forms.Panel();
            this.searchTextBox = new System.Windows.Forms.TextBox();
            this.searchLabel = new System.Windows.Forms.Label();
            this.selectionContextMenuStrip = new Vallalia.Common.Controls.SelectionContextMenuStrip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.personenGrid)).BeginInit();
            this.statusPanel.SuspendLayout();
            this.searchPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // personenGrid
            // 
            this.personenGrid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.personenGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.personenGrid.AutoGenerateColumns = false;
            this.personenGrid.AutoResize = false;
            this.personenGrid.AutoSearch = C1.Win.C1FlexGrid.AutoSearchEnum.FromCursor;
            this.personenGrid.ColumnInfo = resources.GetString("personenGrid.ColumnInfo");
            this.personenGrid.ContextMenuStrip = this.selectionContextMenuStrip;
            this.personenGrid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.personenGrid.ExtendLastCol = true;
            this.personenGrid.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.None;
            this.personenGrid.Location = new System.Drawing.Point(12, 12);
            this.personenGrid.Name = "personenGrid";
            this.personenGrid.Rows.Count = 1;
            this.personenGrid.Rows.DefaultSize = 17;
            this.personenGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.ListBox;
            this.personenGrid.Size = new System.Drawing.Size(633, 355);
            this.personenGrid.StyleInfo = resources.GetString("personenGrid.StyleInfo");
            this.personenGrid.TabIndex = 1;
            this.personenGrid.GetUnboundValue += new C1.Win.C1FlexGrid.UnboundValueEventHandler(this.personenGrid_GetUnboundValue);
            this.personenGrid.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.personenGrid_MouseDoubleClick);
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(570, 405);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 2;
            this.cancelButton.Text = "Abbrechen";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // okButton
            // 
            this.okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.okButton.AutoSize = true;
            this.okButton.Location = new System.Drawing.Point(489, 405);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(78, 23);
            this.okButton.TabIndex = 2;
            this.okButton.Text = "Übernehmen";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // statusPanel
            // 
            this.statusPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.statusPanel.Controls.Add(this.statusLabel);
            this.statusPanel.Controls.Add(this.progressBar);
            this.statusPanel.Location = new System.Drawing.Point(12, 405);
            this.statusPanel.Name = "statusPanel";
            this.statusPanel.Size = new System.Drawing.Size(471, 23);
            this.statusPanel.TabIndex = 3;
            // 
            // statusLabel
            // 
            this.statusLabel.AutoSize = true;
            this.statusLabel.Location = new System.Drawing.Point(106, 5);
            this.statusLabel.Name = "statusLabel";
            this.statusLabel.Size = new System.Drawing.Size(16, 13);
            this.statusLabel.TabIndex = 5;
            this.statusLabel.Text = "...";
            // 
            // progressBar
            // 
            this.progressBar.Location = new System.Drawing.Point(0, 0);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(100, 23);
            this.progressBar.TabIndex = 4;
            // 
            // extendedAsyncDbManager
            // 
            this.extendedAsyncDbManager.LoadedPersonen += new System.EventHandler<DrariRia.Controls.ExtendedAsyncDbManager.AsyncLoadedPersonenEventArgs>(this.extendedAsyncDbManager_LoadedPersonen);
            this.extendedAsyncDbManager.Completed += new System.ComponentModel.AsyncCompletedEventHandler(this.extendedAsyncDbManager_Completed);
            // 
            // asyncTimer
            // 
            this.asyncTimer.Interval = 400;
            this.asyncTimer.Tick += new System.EventHandler(this.asyncTimer_Tick);
            // 
            // searchPanel
            // 
            this.searchPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.searchPanel.Controls.Add(this.searchTextBox);
            this.searchPanel.Controls.Add(this.searchLabel);
            this.searchPanel.Location = new System.Drawing.Point(12, 373);
            this.searchPanel.Name = "searchPanel";
            this.searchPanel.Size = new System.Drawing.Size(633, 26);
            this.searchPanel.TabIndex = 4;
            // 
            // searchTextBox
            // 
            this.searchTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.searchTextBox.Location = new System.Drawing.Point(63, 2);
            this.searchTextBox.Name = "searchTextBox";
            this.searchTextBox.Size = new System.Drawing.Size(570, 20);
            this.searchTextBox.TabIndex = 1;
            this.searchTextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.searchTextBox_KeyDown);
            this.searchTextBox.KeyUp += new System.Windows.Forms.KeyEventHandler(this.searchTextBox_KeyUp);
            // 
            // searchLabel
            // 
            this.searchLabel.AutoSize = true;
            this.searchLabel.Location = new System.Drawing.Point(0, 5);
            this.searchLabel.Name = "searchLabel";
            this.searchLabel.Size = new System.Drawing.Size(38, 13);
            this.searchLabel.TabIndex = 0;
            this.searchLabel.Text = "Suche";
            // 
            // selectionContextMenuStrip
            // 
            this.selectionContextMenuStrip.Name = "selectionContextMenuStrip";
            this.selectionContextMenuStrip.Size = new System.Drawing.Size(258, 98);
            // 
            // PersonenSelectionForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(657, 440);
            this.Controls.Add(this.searchPanel);
            this.Controls.Add(this.statusPanel);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.personenGrid);
            this.MinimumSize = new System.Drawing.Size(355, 280);
            this.Name = "PersonenSelectionForm";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Personen Auswahl";
            ((System.ComponentModel.ISupportInitialize)(this.personenGrid)).EndInit();
            this.statusPanel.ResumeLayout(false);
            this.statusPanel.PerformLayout();
            this.searchPanel.ResumeLayout(false);
            this.searchPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }




        #endregion Windows-Form-Designer generierter Code

        #region ListFilter

        /// <summary>
        /// A person is shown only if not marked deleted, and then either the search text is empty
        /// or it occurs, ignoring case, in the person's ToString, PLZOrt or StrassePostfach.
        /// </summary>
        private class ListFilter : Vallalia.ComponentModel.BindingListView<PersonExtended>.ICustomFilter
        {
            private string searchText = null;
            private Boolean emptySearchText = false;

            internal ListFilter()
            {
                this.emptySearchText = true;
            }

            public String SearchText
            {
                get { return this.searchText; }
                set { 
                    // Stored trimmed, but emptiness is judged on the raw value: "  " gives
                    // searchText "" with emptySearchText false, and IndexOf("") returns 0, so
                    // every non-deleted person still matches.
                    this.searchText = value?.Trim() ?? string.Empty;
                    this.emptySearchText = string.IsNullOrEmpty(value);
                }
            }

            public string Description
            {
                get { return string.Empty; }
            }

            public bool Include(PersonExtended item)
            {
                // Deleted persons are excluded even when the search text is empty.
                if (item.Person.Geloescht)
                {
                    return false;
                }
                else if (this.emptySearchText)
                {
                    return true;
                }

                string s = this.searchText;
                if (item.Person.ToString().IndexOf(s, StringComparison.OrdinalIgnoreCase) > -1)
                {
                    return true;
                }

                if (item.Anschrift != null && item.Anschrift.PLZOrt.IndexOf(s, StringComparison.OrdinalIgnoreCase) > -1)
                {
                    return true;
                }

                if (item.Anschrift != null && item.Anschrift.StrassePostfach.IndexOf(s, StringComparison.OrdinalIgnoreCase) > -1)
                {
                    return true;
                }

                return false;
            }
        }

        #endregion ListFilter
    }
}
