/*
 * Dialog for editing a collection of custom order-field definitions: a grid bound through the
 * BindingSource lists them, and the property grid edits the current one. The collection is
 * attached only once the form is shown. Deleting only sets a flag, and the show-deleted button
 * hides or shows flagged rows. Save checks the collection for errors, then in one transaction
 * gives new definitions the active firm and writes all of them, closing the dialog with OK on
 * success.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using Vallalia.Common;
using Vallalia.Data;
using Vallalia.Security;
using Vallalia.Common.Controls;

using Vallalia.Properties;

#endregion

namespace Vallalia.Kanzlei
{
	/// <summary>
	/// Dialog zum Anlegen und Bearbeiten benutzerdefinierter Eingabefelder für Aufträge.
	/// </summary>
	public class AuftragFieldDefDialog : PositionedForm
	{
		private readonly string laufwerk;
		private readonly AuftragFieldDefCollection fieldCol;
		private IContainer components;
		private SplitContainer splitContainer1;
		private ToolStripEx toolStrip;
		private BindingSource bindingSource;
		private ProfessionalFlexGrid grid;
		private Vallalia.Common.Controls.PropertyGrid propertyGrid;
		private ToolStripButton newToolStripButton;
		private StatusStrip statusStrip;
		private ToolStripButton deleteToolStripButton;
		private ToolStripButton saveToolStripButton;
		private ToolStripSeparator toolStripSeparator1;
		private ToolStripButton showDeletedToolStripButton;
		private ToolStripSeparator toolStripSeparator2;
		private BoundGridColumnToolTip gridToolTip;
		private ToolStripStatusLabel statusLabel;

		/// <summary>
		/// The public constructor chains here, so all controls exist before the fields are
		/// assigned.
		/// </summary>
		private AuftragFieldDefDialog()
		{
			InitializeComponent();

			Font = SystemFonts.MessageBoxFont;
			Icon = Resources.RenameIcon;

			// Puts an image in the fixed top-left cell; the grid is configured to allow dragging
			// rows.
			grid.SetCellImage(0, 0, Resources.MoveUpDown);

			gridToolTip.AddGrid(grid);
		}

		public AuftragFieldDefDialog(string laufwerk, AuftragFieldDefCollection fieldCol)
			: this()
		{
			this.laufwerk = laufwerk;
			this.fieldCol = fieldCol;
		}

		#region Events
		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);
			// The designer bound only the type; setting the collection fires CurrentChanged, which
			// fills the property grid with the first entry.
			bindingSource.DataSource = fieldCol;
		}
		#endregion

		#region Properties
		private AuftragFieldDef CurrentField
		{
			get
			{
				// Position is -1 when the list is empty, so this yields null.
				if (bindingSource.Position <= -1)
					return null;

				return bindingSource.Current as AuftragFieldDef;
			}
		}
		#endregion

		#region Event-Handler
		private void bindingSource_CurrentChanged(object sender, EventArgs e)
		{
			propertyGrid.SelectedObject = bindingSource.Current;
		}

		private void newToolStripButton_Click(object sender, EventArgs e)
		{
			var record = new AuftragFieldDef();
			fieldCol.Add(record);
			// Makes the grid reload the list after the record was added directly to the
			// collection, so IndexOf can find it and selecting it shows it in the property grid.
			bindingSource.ResetBindings(false);
			bindingSource.Position = bindingSource.IndexOf(record);
		}

		private void deleteToolStripButton_Click(object sender, EventArgs e)
		{
			var record = CurrentField;
			if (record != null)
				record.Geloescht = true;
		}

		private void showDeletedToolStripButton_Click(object sender, EventArgs e)
		{
			// CheckOnClick has already toggled Checked when Click fires; rows without an
			// AuftragFieldDef are skipped.
			var bShow = showDeletedToolStripButton.Checked;
			foreach (C1.Win.C1FlexGrid.Row row in grid.Rows)
			{
				var kat = row.DataSource as AuftragFieldDef;
				if (kat != null)
					row.Visible = bShow || !kat.Geloescht;
			}
		}

		private void saveToolStripButton_Click(object sender, EventArgs e)
		{
			if (Save())
				DialogResult = DialogResult.OK;
		}
		#endregion

		#region Methods
		private bool Save()
		{
			var errorText = fieldCol.GetErrors();
			if (!String.IsNullOrEmpty(errorText))
			{
				MessageBox.Show(this, errorText, "Speichern nicht möglich", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return false;
			}

			try
			{
				using (GetWorkerStatus("Eingabefelder werden gespeichert..."))
				{
					using (var pool = new ManagerPool(laufwerk))
					{
						using (var tw = pool.StartTransaction())
						{
							var acc = AuthContext.GetAuthenticatedUser(laufwerk, true);
							// Without a user the method returns before SaveFieldDefs and Commit.
							if (acc == null)
								return false;

							foreach (var def in fieldCol)
							{
								// -1 marks a definition with no firm yet; deleted ones are left
								// unchanged.
								if (def.Changed && !def.Geloescht && def.ErstelltVonFirmaId == -1)
									def.SetFirmaId(acc.ActiveFirmaId);
							}

							var mgr = pool.GetManager<AuftragFieldManager>();
							mgr.SaveFieldDefs(fieldCol);

							tw.Commit();
						}
					}
				}
				return true;
			}
			catch (Exception ex)
			{
				// Any failure is shown and returns false, so the dialog stays open with its edits.
				ExceptionHandler.Show(this, ex);
				return false;
			}
		}

		private WorkerStatus GetWorkerStatus(string text)
		{
			return new WorkerStatus(statusLabel, this, null) { Cursor = Cursors.WaitCursor, Text = text };
		}
		#endregion

		#region Vom Windows Form-Designer generierter Code

		/// <summary> 
		/// Verwendete Ressourcen bereinigen.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung.
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AuftragFieldDefDialog));
			splitContainer1 = new System.Windows.Forms.SplitContainer();
			grid = new Vallalia.Common.Controls.ProfessionalFlexGrid();
			propertyGrid = new Vallalia.Common.Controls.PropertyGrid();
			toolStrip = new Vallalia.Common.Controls.ToolStripEx();
			newToolStripButton = new System.Windows.Forms.ToolStripButton();
			deleteToolStripButton = new System.Windows.Forms.ToolStripButton();
			toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			showDeletedToolStripButton = new System.Windows.Forms.ToolStripButton();
			toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			saveToolStripButton = new System.Windows.Forms.ToolStripButton();
			statusStrip = new System.Windows.Forms.StatusStrip();
			gridToolTip = new Vallalia.Common.Controls.BoundGridColumnToolTip(components);
			statusLabel = new System.Windows.Forms.ToolStripStatusLabel();
			bindingSource = new System.Windows.Forms.BindingSource(components);
			((System.ComponentModel.ISupportInitialize)(splitContainer1)).BeginInit();
			splitContainer1.Panel1.SuspendLayout();
			splitContainer1.Panel2.SuspendLayout();
			splitContainer1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(grid)).BeginInit();
			toolStrip.SuspendLayout();
			statusStrip.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(bindingSource)).BeginInit();
			SuspendLayout();
			// 
			// splitContainer1
			// 
			splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
			splitContainer1.Location = new System.Drawing.Point(0, 25);
			splitContainer1.Name = "splitContainer1";
			// 
			// splitContainer1.Panel1
			// 
			splitContainer1.Panel1.Controls.Add(grid);
			// 
			// splitContainer1.Panel2
			// 
			splitContainer1.Panel2.Controls.Add(propertyGrid);
			splitContainer1.Size = new System.Drawing.Size(667, 385);
			splitContainer1.SplitterDistance = 332;
			splitContainer1.TabIndex = 0;
			// 
			// grid
			// 
			grid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.Rows;
			grid.AllowEditing = false;
			grid.AllowResizing = C1.Win.C1FlexGrid.AllowResizingEnum.None;
			grid.AutoClipboard = true;
			grid.AutoGenerateColumns = false;
			grid.AutoResize = false;
			grid.ColumnInfo = resources.GetString("grid.ColumnInfo");
			grid.DataSource = bindingSource;
			grid.Dock = System.Windows.Forms.DockStyle.Fill;
			grid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
			grid.ExtendLastCol = true;
			grid.Location = new System.Drawing.Point(0, 0);
			grid.Name = "grid";
			grid.Rows.Count = 1;
			grid.Rows.DefaultSize = 17;
			grid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
			grid.ShowErrors = true;
			grid.Size = new System.Drawing.Size(332, 385);
			grid.StyleInfo = resources.GetString("grid.StyleInfo");
			grid.TabIndex = 0;
			// 
			// propertyGrid
			// 
			propertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			propertyGrid.LineColor = System.Drawing.SystemColors.ControlDark;
			propertyGrid.Location = new System.Drawing.Point(0, 0);
			propertyGrid.Name = "propertyGrid";
			propertyGrid.PropertySort = System.Windows.Forms.PropertySort.Categorized;
			propertyGrid.Size = new System.Drawing.Size(331, 385);
			propertyGrid.TabIndex = 1;
			propertyGrid.ToolbarVisible = false;
			// 
			// toolStrip
			// 
			toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            newToolStripButton,
            deleteToolStripButton,
            toolStripSeparator1,
            showDeletedToolStripButton,
            toolStripSeparator2,
            saveToolStripButton});
			toolStrip.Location = new System.Drawing.Point(0, 0);
			toolStrip.Name = "toolStrip";
			toolStrip.Size = new System.Drawing.Size(667, 25);
			toolStrip.TabIndex = 0;
			toolStrip.Text = "toolStripEx1";
			// 
			// newToolStripButton
			// 
			newToolStripButton.Image = global::Vallalia.Properties.Resources.NewDocument;
			newToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			newToolStripButton.Name = "newToolStripButton";
			newToolStripButton.Size = new System.Drawing.Size(49, 22);
			newToolStripButton.Text = "Neu";
			newToolStripButton.Click += new System.EventHandler(newToolStripButton_Click);
			// 
			// deleteToolStripButton
			// 
			deleteToolStripButton.Image = global::Vallalia.Properties.Resources.Delete;
			deleteToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			deleteToolStripButton.Name = "deleteToolStripButton";
			deleteToolStripButton.Size = new System.Drawing.Size(71, 22);
			deleteToolStripButton.Text = "Löschen";
			deleteToolStripButton.Click += new System.EventHandler(deleteToolStripButton_Click);
			// 
			// toolStripSeparator1
			// 
			toolStripSeparator1.Name = "toolStripSeparator1";
			toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
			// 
			// showDeletedToolStripButton
			// 
			showDeletedToolStripButton.CheckOnClick = true;
			showDeletedToolStripButton.Image = global::Vallalia.Properties.Resources.ShowDeleted;
			showDeletedToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			showDeletedToolStripButton.Name = "showDeletedToolStripButton";
			showDeletedToolStripButton.Size = new System.Drawing.Size(129, 22);
			showDeletedToolStripButton.Text = "Gelöschte anzeigen";
			showDeletedToolStripButton.Click += new System.EventHandler(showDeletedToolStripButton_Click);
			// 
			// toolStripSeparator2
			// 
			toolStripSeparator2.Name = "toolStripSeparator2";
			toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
			// 
			// saveToolStripButton
			// 
			saveToolStripButton.Image = global::Vallalia.Properties.Resources.Save;
			saveToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			saveToolStripButton.Name = "saveToolStripButton";
			saveToolStripButton.Size = new System.Drawing.Size(79, 22);
			saveToolStripButton.Text = "Speichern";
			saveToolStripButton.Click += new System.EventHandler(saveToolStripButton_Click);
			// 
			// statusStrip
			// 
			statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            statusLabel});
			statusStrip.Location = new System.Drawing.Point(0, 410);
			statusStrip.Name = "statusStrip";
			statusStrip.Size = new System.Drawing.Size(667, 22);
			statusStrip.TabIndex = 1;
			statusStrip.Text = "statusStrip1";
			// 
			// statusLabel
			// 
			statusLabel.Name = "statusLabel";
			statusLabel.Size = new System.Drawing.Size(652, 17);
			statusLabel.Spring = true;
			statusLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// bindingSource
			// 
			bindingSource.DataSource = typeof(AuftragFieldDefBase);
			bindingSource.CurrentChanged += new System.EventHandler(bindingSource_CurrentChanged);
			// 
			// AuftragFieldDefDialog
			// 
			AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			ClientSize = new System.Drawing.Size(667, 432);
			Controls.Add(splitContainer1);
			Controls.Add(toolStrip);
			Controls.Add(statusStrip);
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "AuftragFieldDefDialog";
			ShowInTaskbar = false;
			StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			Text = "Benutzerdefinierte Eingabefelder für Aufträge";
			splitContainer1.Panel1.ResumeLayout(false);
			splitContainer1.Panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(splitContainer1)).EndInit();
			splitContainer1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(grid)).EndInit();
			toolStrip.ResumeLayout(false);
			toolStrip.PerformLayout();
			statusStrip.ResumeLayout(false);
			statusStrip.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(bindingSource)).EndInit();
			ResumeLayout(false);
			PerformLayout();

		}
		#endregion
	}
}
