/*
 * Shows the old ledger accounts that a MissingZugeordnetCollection still lists as unassigned, as a
 * two-level tree grid: one bold, checkable row per account and, under it, one row per protocol
 * entry. The user can assign an index number by hand, rerun automatic matching on the checked
 * accounts, reset assignments the host reports as selected, or drop an assignment back onto the
 * list. Each of these changes the shared collection and then calls DisplayKonten, which rebuilds
 * the grid while keeping check and expand state. Saving, navigation and the choice of assignments
 * to reset are left to the host through the Save, GoTo and GetSelectedZuordnungen events.
 */
using Vallalia;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using C1.Win.C1FlexGrid;
using Vallalia.Common;
using Vallalia.Rechnungswesen;
using Vallalia.Stamm;
using Konto = Vallalia.Stamm.Konto;

namespace DrariRia.Design
{
	/// <summary>
	/// Annzeigen der alten, noch nicht zugeordneten Sachkonten.
	/// </summary>
	internal class KontenindexUnassignedForm : Vallalia.Common.PositionedForm
	{
		#region -- Private Members --

	    /// <summary>
	    /// Passed to ManagerPool for the title lookup and to MissingIndexeManager.AutoZuordnung.
	    /// </summary>
	    private readonly string laufwerk;
	    /// <summary>
	    /// Held by reference and shared with the host: DisplayKonten reads it, and Assign,
	    /// RemoveAssigned and AssignMissing change it in place.
	    /// </summary>
	    private readonly MissingZugeordnetCollection missingZugeordnete;

		#endregion
		#region -- Windows Form Designer Members --

		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Its column fields stay null until its EndInit runs, so nothing may touch ColSelected and
		/// the others before InitializeComponent has finished.
		/// </summary>
		private KontenindexUnassignedForm.VbGrid kontenGrid;
		private Vallalia.ComponentModel.DragDropManager dragDropManager;
		private System.Windows.Forms.Button autoBn;
		private System.Windows.Forms.Button newBn;
		private System.Windows.Forms.ToolTip toolTip;
		private System.Windows.Forms.TextBox searchTxt;
		private System.Windows.Forms.Label searchLb;
		private Vallalia.Common.Controls.SelectionContextMenuStrip selectionContextMenuStrip;
		private Label label1;
		private Button speichernBn;
		private Button abbrBn;
		private Button remZuordnungBn;
		private CheckBox dragDropAlwaysNewChk;
		private CheckBox nurBezeichnungCheckChk;

		#endregion
		#region -- Constructor --

        /// <summary>
        /// Only stores the arguments; the grid stays empty until OnShown calls DisplayKonten.
        /// </summary>
        public KontenindexUnassignedForm(string laufwerk, MissingZugeordnetCollection missingZugeordnete)
            : base()
        {
            this.InitializeComponent();

			//Schriftart des Systems setzen
            this.Font = SystemFonts.MessageBoxFont;

            this.laufwerk = laufwerk;
            this.missingZugeordnete = missingZugeordnete;
        }

        #endregion
		#region -- Dispose --

		/// <summary>
		/// Wird aufgerufen, wenn vom System Arbeitspeicher freigegeben wird.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion
		#region -- Windows Form Designer generated code --

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(KontenindexUnassignedForm));
			Vallalia.ComponentModel.DragDropManager.DragCtrl dragCtrl1 = new Vallalia.ComponentModel.DragDropManager.DragCtrl();
			Vallalia.ComponentModel.DragDropManager.DropCtrl dropCtrl1 = new Vallalia.ComponentModel.DragDropManager.DropCtrl();
			this.kontenGrid = new KontenindexUnassignedForm.VbGrid();
			this.selectionContextMenuStrip = new Vallalia.Common.Controls.SelectionContextMenuStrip(this.components);
			this.dragDropManager = new Vallalia.ComponentModel.DragDropManager(this.components);
			this.autoBn = new System.Windows.Forms.Button();
			this.newBn = new System.Windows.Forms.Button();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.searchLb = new System.Windows.Forms.Label();
			this.searchTxt = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.abbrBn = new System.Windows.Forms.Button();
			this.speichernBn = new System.Windows.Forms.Button();
			this.remZuordnungBn = new System.Windows.Forms.Button();
			this.dragDropAlwaysNewChk = new System.Windows.Forms.CheckBox();
			this.nurBezeichnungCheckChk = new System.Windows.Forms.CheckBox();
			((System.ComponentModel.ISupportInitialize)(this.kontenGrid)).BeginInit();
			this.SuspendLayout();
			// 
			// kontenGrid
			// 
			this.kontenGrid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
			this.kontenGrid.AllowMerging = C1.Win.C1FlexGrid.AllowMergingEnum.Free;
			this.kontenGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.kontenGrid.AutoGenerateColumns = false;
			this.kontenGrid.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.XpThemes;
			this.kontenGrid.ColumnInfo = resources.GetString("kontenGrid.ColumnInfo");
			this.kontenGrid.ContextMenuStrip = this.selectionContextMenuStrip;
			this.kontenGrid.Cursor = System.Windows.Forms.Cursors.Default;
			this.kontenGrid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
			this.kontenGrid.ExtendLastCol = true;
			this.kontenGrid.Location = new System.Drawing.Point(12, 57);
			this.kontenGrid.Name = "kontenGrid";
			this.kontenGrid.Rows.Count = 1;
			this.kontenGrid.Rows.DefaultSize = 17;
			this.kontenGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.ListBox;
			this.kontenGrid.Size = new System.Drawing.Size(659, 277);
			this.kontenGrid.StyleInfo = resources.GetString("kontenGrid.StyleInfo");
			this.kontenGrid.TabIndex = 1;
			this.kontenGrid.Tree.Column = 0;
			this.kontenGrid.Tree.Style = C1.Win.C1FlexGrid.TreeStyleFlags.CompleteLeaf;
			this.kontenGrid.DoubleClick += new System.EventHandler(this.kontenGrid_DoubleClick);
			// 
			// selectionContextMenuStrip
			// 
			this.selectionContextMenuStrip.Name = "selectionContextMenuStrip";
			this.selectionContextMenuStrip.Size = new System.Drawing.Size(258, 98);
			// 
			// dragDropManager
			// 
			dragCtrl1.Control = this.kontenGrid;
			this.dragDropManager.DragControls.Add(dragCtrl1);
			dropCtrl1.Control = this.kontenGrid;
			this.dragDropManager.DropControls.Add(dropCtrl1);
			this.dragDropManager.ParentControl = this;
			this.dragDropManager.StartDragDrop += new System.EventHandler<Vallalia.ComponentModel.DragDropManager.StartDragDropEventArgs>(this.dragDropManager_StartDragDrop);
			this.dragDropManager.DropControlDragOver += new System.EventHandler<Vallalia.ComponentModel.DragDropManager.DropControlDragEventArgs>(this.dragDropManager_DropControlDragOver);
			this.dragDropManager.DropControlDragDrop += new System.EventHandler<Vallalia.ComponentModel.DragDropManager.DropControlDragEventArgs>(this.dragDropManager_DropControlDragDrop);
			this.dragDropManager.DragDropCompleted += new System.EventHandler<Vallalia.ComponentModel.DragDropManager.DragDropCompletedEventArgs>(this.dragDropManager_DragDropCompleted);
			// 
			// autoBn
			// 
			this.autoBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.autoBn.Location = new System.Drawing.Point(327, 441);
			this.autoBn.Name = "autoBn";
			this.autoBn.Size = new System.Drawing.Size(100, 23);
			this.autoBn.TabIndex = 8;
			this.autoBn.Text = "auto. Prüfung";
			this.toolTip.SetToolTip(this.autoBn, "Die automatische Prüfung erneut starten mit den verbliebenen Konten.");
			this.autoBn.UseVisualStyleBackColor = true;
			this.autoBn.Click += new System.EventHandler(this.autoBn_Click);
			// 
			// newBn
			// 
			this.newBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.newBn.Location = new System.Drawing.Point(221, 441);
			this.newBn.Name = "newBn";
			this.newBn.Size = new System.Drawing.Size(100, 23);
			this.newBn.TabIndex = 7;
			this.newBn.Text = "Neu anlegen";
			this.toolTip.SetToolTip(this.newBn, "Das akt. ausgewählte alte Konto als neues Konto anlegen.");
			this.newBn.UseVisualStyleBackColor = true;
			this.newBn.Click += new System.EventHandler(this.newBn_Click);
			// 
			// searchLb
			// 
			this.searchLb.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.searchLb.AutoSize = true;
			this.searchLb.Location = new System.Drawing.Point(12, 343);
			this.searchLb.Name = "searchLb";
			this.searchLb.Size = new System.Drawing.Size(38, 13);
			this.searchLb.TabIndex = 2;
			this.searchLb.Text = "Suche";
			// 
			// searchTxt
			// 
			this.searchTxt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.searchTxt.Location = new System.Drawing.Point(56, 340);
			this.searchTxt.Name = "searchTxt";
			this.searchTxt.Size = new System.Drawing.Size(615, 20);
			this.searchTxt.TabIndex = 3;
			this.searchTxt.KeyUp += new System.Windows.Forms.KeyEventHandler(this.searchTxt_KeyUp);
			// 
			// label1
			// 
			this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.label1.Location = new System.Drawing.Point(12, 9);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(659, 45);
			this.label1.TabIndex = 0;
			this.label1.Text = "Folgende Sachkonten existieren in den alten Sachkontenstammdaten und wurden in den neuen Sachkonten noch nicht zugeordnet/angelegt.";
			// 
			// abbrBn
			// 
			this.abbrBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.abbrBn.Location = new System.Drawing.Point(571, 441);
			this.abbrBn.Name = "abbrBn";
			this.abbrBn.Size = new System.Drawing.Size(100, 23);
			this.abbrBn.TabIndex = 10;
			this.abbrBn.Text = "Abbrechen";
			this.abbrBn.UseVisualStyleBackColor = true;
			this.abbrBn.Click += new System.EventHandler(this.abbrBn_Click);
			// 
			// speichernBn
			// 
			this.speichernBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.speichernBn.Location = new System.Drawing.Point(465, 441);
			this.speichernBn.Name = "speichernBn";
			this.speichernBn.Size = new System.Drawing.Size(100, 23);
			this.speichernBn.TabIndex = 9;
			this.speichernBn.Text = "Speichern";
			this.speichernBn.UseVisualStyleBackColor = true;
			this.speichernBn.Click += new System.EventHandler(this.speichernBn_Click);
			// 
			// remZuordnungBn
			// 
			this.remZuordnungBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.remZuordnungBn.Location = new System.Drawing.Point(56, 366);
			this.remZuordnungBn.Name = "remZuordnungBn";
			this.remZuordnungBn.Size = new System.Drawing.Size(155, 23);
			this.remZuordnungBn.TabIndex = 4;
			this.remZuordnungBn.Text = "Zuordnung zurücksetzen";
			this.remZuordnungBn.UseVisualStyleBackColor = true;
			this.remZuordnungBn.Click += new System.EventHandler(this.remZuordnungBn_Click);
			// 
			// dragDropAlwaysNewChk
			// 
			this.dragDropAlwaysNewChk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.dragDropAlwaysNewChk.AutoSize = true;
			this.dragDropAlwaysNewChk.Location = new System.Drawing.Point(56, 395);
			this.dragDropAlwaysNewChk.Name = "dragDropAlwaysNewChk";
			this.dragDropAlwaysNewChk.Size = new System.Drawing.Size(269, 17);
			this.dragDropAlwaysNewChk.TabIndex = 5;
			this.dragDropAlwaysNewChk.Text = "Bei Drag && Drop immer neuen Kontenindex erstellen";
			this.dragDropAlwaysNewChk.UseVisualStyleBackColor = true;
			// 
			// nurBezeichnungCheckChk
			// 
			this.nurBezeichnungCheckChk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.nurBezeichnungCheckChk.AutoSize = true;
			this.nurBezeichnungCheckChk.Location = new System.Drawing.Point(56, 418);
			this.nurBezeichnungCheckChk.Name = "nurBezeichnungCheckChk";
			this.nurBezeichnungCheckChk.Size = new System.Drawing.Size(225, 17);
			this.nurBezeichnungCheckChk.TabIndex = 6;
			this.nurBezeichnungCheckChk.Text = "Nur Bezeichnung bei auto. Prüfung prüfen";
			this.nurBezeichnungCheckChk.UseVisualStyleBackColor = true;
			// 
			// KontenindexUnassignedForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(683, 476);
			this.Controls.Add(this.nurBezeichnungCheckChk);
			this.Controls.Add(this.speichernBn);
			this.Controls.Add(this.remZuordnungBn);
			this.Controls.Add(this.dragDropAlwaysNewChk);
			this.Controls.Add(this.abbrBn);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.searchTxt);
			this.Controls.Add(this.searchLb);
			this.Controls.Add(this.newBn);
			this.Controls.Add(this.autoBn);
			this.Controls.Add(this.kontenGrid);
			this.MinimumSize = new System.Drawing.Size(680, 510);
			this.Name = "KontenindexUnassignedForm";
			this.ShowIcon = false;
			this.Text = "Zuordnung alter Sachkonten";
			((System.ComponentModel.ISupportInitialize)(this.kontenGrid)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
		#region -- Properties --

        private Konto SelectedKontoVb
        {
            get
            {
	            // Row is -1 when there is no current row. Protocol rows carry a MissingProtokoll,
	            // so this also returns null when such a row is current.
	            return this.kontenGrid.Row < 0 ? null : this.kontenGrid.Rows[this.kontenGrid.Row].UserData as Konto;
            }
        }

		private MissingProtokoll SelectedProtokoll
		{
			get
			{
				// Counterpart of SelectedKontoVb: null unless the current row is a protocol row.
				return this.kontenGrid.Row < 0 ? null : this.kontenGrid.Rows[this.kontenGrid.Row].UserData as MissingProtokoll;
			}
		}

	    /// <summary>
	    /// Only exposed for the host; nothing in this form reads the checkbox.
	    /// </summary>
	    internal bool DragDropAlwaysNew
	    {
	        get { return this.dragDropAlwaysNewChk.Checked; }
	    }

		#endregion
		#region  -- Events --

		public event EventHandler ZuordnungChanged;

	    /// <summary>
	    /// Sets the title from the archive kind or, if neither archive applies, from the client
	    /// looked up by MandantId. DisplayKonten runs after the catch, so the grid is filled even
	    /// when the lookup throws. With selectAll true, every account starts checked.
	    /// </summary>
	    protected override void OnShown(EventArgs e)
	    {
	        base.OnShown(e);

			try
			{
                // The pool is only needed for the client lookup and is disposed when the title is
                // set.
                using (ManagerPool managerPool = new ManagerPool(this.laufwerk))
                {
                    if (this.missingZugeordnete.Archiv == ArchivKennzeichnen.Vallalia)
					{
						this.Text = "Zuordnung alter Sachkonten (vallalia) laut Kontenplan " + this.missingZugeordnete.Kontenplan;
				    }
                    else if (this.missingZugeordnete.Archiv == ArchivKennzeichnen.Kanzlei)
					{
						this.Text = "Zuordnung alter Sachkonten (Kanzlei) laut Kontenplan " + this.missingZugeordnete.Kontenplan;
				    }
				    else if (this.missingZugeordnete.MandantId > 0)
				    {
					    // LoadList is given one id and its result is indexed by that same id to
					    // get the single client.
					    var mandant = managerPool.GetManager<MandantManager>()
						    .LoadList(new[] { this.missingZugeordnete.MandantId })[this.missingZugeordnete.MandantId];
						this.Text = "Zuordnung alter Sachkonten (M: " + mandant.Nummer + ", " + mandant.Bezeichnung + ")";
				    }
			    }
			}
			catch (Exception ex)
			{
				ExceptionHandler.Show(this, ex);
			}

			this.DisplayKonten(true);
		}

        /// <summary>
        /// Records which account rows are checked and expanded, clears the grid and rebuilds it
        /// from the collection, then restores that state by Konto identity. Example: if account
        /// 4711 was checked and expanded and is still unassigned, it comes back checked and
        /// expanded; an account assigned in the meantime simply vanishes.
        /// </summary>
        internal void DisplayKonten(bool selectAll)
        {
            var expandedKonten = new List<object>();
            var selectedKonten = new List<Konto>();
            foreach (Row row in this.kontenGrid.Rows)
            {
                var vbKonto = row.UserData as Konto;
                if (vbKonto != null)
                {
                    if (this.kontenGrid.GetCellCheck(row.Index, this.kontenGrid.ColSelected.Index) == CheckEnum.Checked)
                        selectedKonten.Add(vbKonto);
                    // Only account rows are recorded; protocol rows have no children to expand.
                    if (row.IsNode && row.Node.Expanded)
                        expandedKonten.Add(vbKonto);
                }
            }

	        // Painting is suspended during the rebuild and resumed at the end.
	        this.kontenGrid.Redraw = false;
            // Dropping back to the fixed row count removes every data row but keeps the header.
            this.kontenGrid.Rows.Count = this.kontenGrid.Rows.Fixed;

	        foreach (var vbKonto in this.missingZugeordnete.VbKontenUnassigned)
	        {
		        var rowKonto = this.kontenGrid.Rows.Add();
		        rowKonto.IsNode = true;
                rowKonto.AllowEditing = true;
                rowKonto.Node.Level = 0;
                rowKonto.AllowMerging = true;
                rowKonto.Style = this.kontenGrid.StyleKonto;
        		rowKonto.UserData = vbKonto;
                // With selectAll set, every account is checked whatever its earlier state.
                rowKonto[this.kontenGrid.ColSelected.Index] = (selectAll || selectedKonten.Contains(vbKonto));
                rowKonto[this.kontenGrid.ColNummer.Index] = vbKonto.Nummer;
                rowKonto[this.kontenGrid.ColBezeichnungFibu.Index] = vbKonto.BezeichnungFibu;

				// The account number keys its protocol entries; each becomes a read-only level-1
				// child with no checkbox value.
				foreach (var missingProtokoll in this.missingZugeordnete.ProtokollListe[vbKonto.Nummer])
				{
			        var rowProtokoll = this.kontenGrid.Rows.Add();
			        rowProtokoll.IsNode = true;
                    rowProtokoll.AllowEditing = false;
                    rowProtokoll.Node.Level = 1;
                    rowProtokoll.AllowMerging = false;
			        rowProtokoll.UserData = missingProtokoll;
                    rowProtokoll[this.kontenGrid.ColSelected.Index] = null;
                    rowProtokoll[this.kontenGrid.ColNummer.Index] = missingProtokoll.Sachkonto.Nummer;
                    rowProtokoll[this.kontenGrid.ColBezeichnungFibu.Index] = missingProtokoll.Sachkonto.CurrentDaten.BezeichnungFibu;
					rowProtokoll[this.kontenGrid.ColProtokoll.Index] = missingProtokoll.Text;
				}
	        }

            //Zeilen (Sachkonten) wieder aufklappen.
            foreach (Row row in this.kontenGrid.Rows)
                if (row.IsNode)
                    row.Node.Expanded = expandedKonten.Contains(row.UserData);

	        this.kontenGrid.Redraw = true;
            // Row heights are fitted after the rebuild so that multi-line protocol text is fully
            // visible.
            this.kontenGrid.AutoSizeRows();
        }

        /// <summary>
        /// Asks for an index number in an input box whose validator rejects empty text, a malformed
        /// number and one the collection already uses, showing a message for each. On OK it assigns
        /// the number, rebuilds the grid, raises ZuordnungChanged and then GoTo with the new
        /// number.
        /// </summary>
        internal void AddNew(Konto konto, string idxVorschlag)
        {
            if (konto == null)
                throw new ArgumentNullException("konto");

	        using (var frm = new InputBoxForm(delegate(string text)
		        {
					if (string.IsNullOrEmpty(text))
					{
		                MessageBox.Show("Keine Indexnummer angegeben.", "Keine Indexnummer angegeben.");
						return false;
					}

					string strError;
					if (!SachkontoFormatNummer.CheckFormatIndexnummer(null, text, out strError))
		            {
						MessageBox.Show(strError, "Ungültige Indexnummer angegeben.");
		                return false;
		            }

					if (this.missingZugeordnete.ExistsIndexNr(text))
					{
						MessageBox.Show("Die angegebene Indexnummer ist bereits vergeben.", "Indexnummer bereits vergeben.");
						return false;
					}

					return true;
		        }, null, 0))
	        {
				frm.Text = "Indexnummer für das alte Sachkonto " + konto.Nummer;
				// Prefills the box; newBn_Click passes an empty suggestion.
				frm.TextBoxText = idxVorschlag;
		        if (frm.ShowDialog(this) == DialogResult.OK)
		        {
					var indexNr = frm.TextBoxText;
                    //Indexnummer zuordnen
                    this.missingZugeordnete.Assign(indexNr, konto);
                    this.DisplayKonten(false);
					this.OnZuordnungChanged(EventArgs.Empty);

	                // GoTo comes after the rebuild and the change event, so the host navigates
	                // with the assignment already in place.
	                this.OnGoTo(new GotoEventArgs(indexNr));
		        }
	        }
        }

		#endregion
		#region -- Events: Controls --

        /// <summary>
        /// Reacts only to Enter. Starting below the current row, it finds the next account row
        /// whose description contains the text, ignoring case, or whose number equals the text read
        /// as a number. If none is found, it searches again from the top.
        /// </summary>
        private void searchTxt_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Return)
                return;

            var strSearch = searchTxt.Text.Trim();
            if (string.IsNullOrEmpty(strSearch))
                return;

            ulong ulSearch;
            // If the text is not numeric, ulSearch stays 0 and only the description test applies.
            ulong.TryParse(strSearch, out ulSearch);

            // With no current row, Row is -1 and the search starts at row 0.
            var zeile = this.kontenGrid.Row + 1;
	        for (var durchlauf = 1; durchlauf <= 2; durchlauf++)
	        {
		        for (var i = zeile; i < kontenGrid.Rows.Count; i++)
		        {
			        if (i < 0)
						continue;

			        var vbKonto = kontenGrid.Rows[i].UserData as Konto;
			        if (vbKonto == null)
				        continue;

			        var found = false;
			        if (vbKonto.BezeichnungFibu.IndexOf(strSearch, StringComparison.OrdinalIgnoreCase) > -1)
			        {
				        found = true;
			        }
			        else if (ulSearch != 0 && vbKonto.Nummer == ulSearch)
					{
				        found = true;
			        }

			        if (!found)
				        continue;

			        // Selects the match and keeps the current column; nothing changes if no row
			        // matches.
			        this.kontenGrid.Select(i, this.kontenGrid.Col, true);
			        return;
		        }

				// Second pass from the top. Example: current row 5, so rows 6 to the end are tried
				// first, then the whole list from 0.
				zeile = 0;
	        }
        }

        /// <summary>
        /// Needs an account row; a protocol row or no row gets the same message.
        /// </summary>
        private void newBn_Click(object sender, EventArgs e)
        {
            var curKonto = SelectedKontoVb;
            if (curKonto == null)
            {
                MessageBox.Show(this, "Sie haben kein Konto ausgewählt.", "Kein Konto ausgewählt", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            AddNew(curKonto, string.Empty);
        }

        /// <summary>
        /// Gathers the checked and all account rows and confirms with both counts, e.g. "3 von 10".
        /// Then it runs automatic matching on the checked accounts only, honouring the
        /// description-only checkbox.
        /// </summary>
        private void autoBn_Click(object sender, EventArgs e)
        {
            var lstSelected = new List<Konto>();
            var lstAll = new List<Konto>();
            foreach (Row row in this.kontenGrid.Rows)
            {
                var vbKonto = row.UserData as Konto;
                if (vbKonto != null)
                {
                    if (this.kontenGrid.GetCellCheck(row.Index, this.kontenGrid.ColSelected.Index) == CheckEnum.Checked)
                        lstSelected.Add(vbKonto);
					lstAll.Add(vbKonto);
                }
            }
			// Nothing is checked, so it stops before asking.
			if (lstSelected.Count == 0)
			{
				MessageBox.Show(this, "Keine Konten für die automatische Zuordnung markiert.", "Automatische Zuordnung", MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}
			if (MessageBox.Show(this, "Möchte Sie die markierten Konten (" + lstSelected.Count + " von " + lstAll.Count + ") erneut automatisch zuordnen lassen?", 
					"Automatische Zuordnung?", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
				return;

			try
            {
                this.Cursor = Cursors.WaitCursor;

	            var countMatched = MissingIndexeManager.AutoZuordnung(this.laufwerk, this.missingZugeordnete, lstSelected, this.nurBezeichnungCheckChk.Checked);
	            if (countMatched > 0)
	                MessageBox.Show(this, countMatched + " Konten konnten automatisch zugeordnet werden.",
						"Konto auto. Zuordnung", MessageBoxButtons.OK, MessageBoxIcon.Information);
	            else
					MessageBox.Show(this, "Es konnten keine Konten automatisch zugeordnet werden.",
						"Konto auto. Zuordnung", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                ExceptionHandler.Show(this, ex);
            }
			finally
			{
                // Runs after success, zero matches or an exception alike, so the grid and the host
                // always see the collection's state after the run. Answering No returns earlier
                // and skips this.
                this.missingZugeordnete.AssignMissing();
				this.DisplayKonten(false);
				this.OnZuordnungChanged(EventArgs.Empty);
                this.Cursor = Cursors.Default;
			}
        }

		/// <summary>
		/// Closes without raising Save.
		/// </summary>
		private void abbrBn_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		private void speichernBn_Click(object sender, EventArgs e)
		{
			// The form stays open; the host decides what saving means.
			this.OnSave(EventArgs.Empty);
		}

		/// <summary>
		/// Ausgewählte Zuordnungen zurücksetzen.
		/// </summary>
		private void remZuordnungBn_Click(object sender, EventArgs e)
		{
			var args = new GetSelectedZuordnungenEventArgs();
			this.OnGetSelectedZuordnungen(args);

			if (args.Selected.Count > 0)
			{
				foreach (var item in args.Selected)
				{
					this.missingZugeordnete.RemoveAssigned(item);
				}

				this.DisplayKonten(false);
				this.OnZuordnungChanged(EventArgs.Empty);
			}
		}

		private void kontenGrid_DoubleClick(object sender, EventArgs e)
		{
			if (this.SelectedProtokoll == null)
				return;

			// Double-clicking a protocol row asks the host to go to the account it refers to;
			// account rows are ignored.
			this.OnGoTo(new GotoEventArgs(this.SelectedProtokoll.Sachkonto.Nummer));
		}

		#region -- Drag Drop --

		public event EventHandler<GotoEventArgs> GoTo;

		private void dragDropManager_StartDragDrop(object sender, Vallalia.ComponentModel.DragDropManager.StartDragDropEventArgs e)
		{
			// Cancelled by default, so a drag started with no account row current is aborted; it
			// is only re-enabled once the payload is set.
			e.Cancel = true;
			var vbKonto = this.SelectedKontoVb;
			if (vbKonto == null)
				return;

			e.DisplayText = vbKonto.Nummer + " - " + vbKonto.BezeichnungFibu;
			// The payload is the old account itself.
			e.DragDropObject = vbKonto;
			e.Effect = DragDropEffects.Move;
			e.Cancel = false;
		}

		private void dragDropManager_DropControlDragOver(object sender, Vallalia.ComponentModel.DragDropManager.DropControlDragEventArgs e)
		{
			// Rejects everything except a MissingZugeordnet held by this collection, so a drag
			// that starts in this grid with a Konto can never be dropped back here.
			e.Effect = DragDropEffects.None;

			if (e.Data.GetDataPresent(typeof(MissingZugeordnet)))
			{
				var missingZugeordnet = (MissingZugeordnet)e.Data.GetData(typeof(MissingZugeordnet));

				//GetData() ist ein Clone des Dragdropobjektes
				//-> in der MissingZugeordnetCollection muss nach dem selben Objekt (selben Reference)
				//gesucht werden.
				if (this.missingZugeordnete.Contains(missingZugeordnet))
				{
					e.Effect = e.AllowedEffect;
				}
			}
		}

		private void dragDropManager_DropControlDragDrop(object sender, Vallalia.ComponentModel.DragDropManager.DropControlDragEventArgs e)
		{
			if (!e.Data.GetDataPresent(typeof(MissingZugeordnet)))
				return;

			var missingZugeordnet = (MissingZugeordnet)e.Data.GetData(typeof(MissingZugeordnet));

			//GetData() ist ein Clone des Dragdropobjektes
			//-> in der MissingZugeordnetCollection muss nach dem selben Objekt (selben Reference)
			//gesucht werden.
			if (!this.missingZugeordnete.Contains(missingZugeordnet))
				return;

			// Dropping an assignment here removes it and rebuilds the grid. Unlike the button
			// paths, this does not raise ZuordnungChanged.
			this.missingZugeordnete.RemoveAssigned(missingZugeordnet);
			this.DisplayKonten(false);
		}

		/// <summary>
		/// Anzeigen 
		/// </summary>
		private void dragDropManager_DragDropCompleted(object sender, Vallalia.ComponentModel.DragDropManager.DragDropCompletedEventArgs e)
		{
			// A drag started here that ended with an effect triggers a rebuild from the
			// collection; a cancelled or rejected drag (None) leaves the grid alone.
			if (e.Effect != DragDropEffects.None)
				this.DisplayKonten(false);
		}

		#endregion
		#region -- Events: Protected --

		/// <summary>
		/// Löst das ZuordnungChanged Ereignis aus.
		/// </summary>
		/// <param name="e">Die Ereignisdaten.</param>
		protected virtual void OnZuordnungChanged(EventArgs e)
		{
			// Copying to a local keeps the null check and the call on the same delegate.
			var handler = this.ZuordnungChanged;
			if (handler != null)
			{
				handler(this, e);
			}
		}

		/// <summary>
		/// GoTo auslösen.
		/// </summary>
		protected virtual void OnGoTo(GotoEventArgs e)
		{
			var handler = this.GoTo;
			if (handler != null)
				handler(this, e);
		}

		/// <summary>
		/// Das Ereignis Save auslösen.
		/// </summary>
		/// <param name="e">Die Ereignisparameter.</param>
		protected virtual void OnSave(EventArgs e)
		{
			var handler = this.Save;
			if (handler != null)
				handler(this, e);
		}

		public event EventHandler Save;

		/// <summary>
		/// The host fills the args' list with the assignments to reset.
		/// </summary>
		public event EventHandler<GetSelectedZuordnungenEventArgs> GetSelectedZuordnungen;

		/// <summary>
		/// Löst das GetSelectedZuordnungen Ereignis aus.
		/// </summary>
		/// <param name="e">Eine GetSelectedZuordnungenEventArgs-Objekt, das die Ereignisdaten enthält.</param>
		protected virtual void OnGetSelectedZuordnungen(GetSelectedZuordnungenEventArgs e)
		{
			var handler = this.GetSelectedZuordnungen;
			if (handler != null)
			{
				handler(this, e);
			}
		}

		/// <summary>
		/// The list is created empty, and handlers add to it; the property hands out that same
		/// list.
		/// </summary>
		internal class GetSelectedZuordnungenEventArgs : EventArgs
		{
			private readonly List<MissingZugeordnet> selected;

			public GetSelectedZuordnungenEventArgs()
			{
		        this.selected = new List<MissingZugeordnet>();
			}

			public List<MissingZugeordnet> Selected
			{
		        get { return this.selected; }
			}
		}

		#endregion
		#endregion

		/// <summary>
		/// Carries a new index number from AddNew or, on double-click, the number of a protocol
		/// row's account.
		/// </summary>
		internal class GotoEventArgs : EventArgs
		{
			private readonly string indexNr;

		    public GotoEventArgs(string indexNr)
		    {
		        this.indexNr = indexNr;
		    }

			/// <summary>
			/// Indexnummer des Konten
			/// </summary>
			public string IndexNr
			{
				get { return this.indexNr; }
			}
		}

		/// <summary>
		/// Looks up its columns by name once the column layout from resources is loaded, and adds a
		/// bold copy of the normal style for account rows. Merging widens an account's description
		/// cell.
		/// </summary>
		private sealed class VbGrid : C1FlexGrid
		{
	        private Column colTree;
	        private Column colSelected;
	        private Column colNummer;
	        private Column colBezeichnungFibu;
	        private Column colProtokoll;
	        private CellStyle styleKonto;

			public Column ColTree
			{
		        get { return this.colTree; }
			}

	        public Column ColSelected
	        {
		        get { return this.colSelected; }
	        }

	        public Column ColNummer
	        {
		        get { return this.colNummer; }
	        }

	        public Column ColBezeichnungFibu
	        {
		        get { return this.colBezeichnungFibu; }
	        }

			public Column ColProtokoll
			{
		        get { return this.colProtokoll; }
			}

	        public CellStyle StyleKonto
			{
	            get { return this.styleKonto; }
			}

	        public override void EndInit()
	        {
				base.EndInit();

				// These names must match the column names in the designer resource
				// "kontenGrid.ColumnInfo"; a missing name leaves the field unset.
				this.colTree = Cols["Tree"];
				this.colSelected = Cols["Selected"];
				this.colNummer = Cols["Nummer"];
				this.colBezeichnungFibu = Cols["BezeichnungFibu"];
				this.colProtokoll = Cols["Protokoll"];
				this.styleKonto = Styles.Add("StyleKonto", Styles.Normal);
				this.styleKonto.Font = new Font(Styles.Normal.Font, FontStyle.Bold);
	        }

	        protected override void OnFontChanged(EventArgs e)
	        {
		        base.OnFontChanged(e);

				// styleKonto is still null before EndInit, so font changes during initialisation
				// are skipped. Later changes rebuild the bold font from the normal style's font.
				if (this.styleKonto != null)
			        this.styleKonto.Font = new Font(Styles.Normal.Font, FontStyle.Bold);
	        }

            /// <summary>
            /// For account rows, a cell in the description or protocol column returns a range from
            /// the description column to the protocol column, so the account name can span the
            /// empty protocol cell. Protocol rows and other columns keep their own single cell.
            /// </summary>
            public override CellRange GetMergedRange(int row, int col, bool clip)
            {
                var result = base.GetCellRange(row, col);
                if (result.IsValid == false)
                    return result;
                if (col != this.ColBezeichnungFibu.Index && col != this.ColProtokoll.Index)
                    return result;
				if (this.Rows[row].UserData as Konto != null)
				{
					result.c1 = this.ColBezeichnungFibu.Index;
					result.c2 = this.ColProtokoll.Index;
				}

                return result;
            }
        }
    }
}
