/*
 * Shows a dialog from which the user picks one holding of a client. When the form is shown, a
 * BackgroundWorker loads the records through a ManagerPool for the given drive and binds the
 * combined list to the grid. A null kind filter loads both kinds. After binding, any preselected
 * record is reselected by Id. The OK button stays disabled while loading and closes the dialog
 * with DialogResult.OK only when a row is selected.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using Vallalia;


namespace DrariRia.Design
{
	/// <summary>
	/// Auswahldialog für einen Mandantenbestand.
	/// </summary>
	internal class MdBestandSelectionForm : Vallalia.Common.PositionedForm
	{
		// CTor.
		public MdBestandSelectionForm(string laufwerk, long mandantId, MdBestandBase preSelBestand,
			List<Vallalia.MdBestandart> loadBestaende)
		{
			this.InitializeComponent();
			this.Font = System.Drawing.SystemFonts.MessageBoxFont;
		
			// Both checks run before any field is assigned, so an empty drive or a zero client id
			// fails before the form holds any state.
			if (string.IsNullOrEmpty(laufwerk)) 
				throw new ArgumentNullException("laufwerk");

			if (mandantId == 0)
				throw new ArgumentNullException("mandantId");

			this.laufwerk = laufwerk;
			this.mandantId = mandantId;
			this.loadBestaende = loadBestaende;
			this.preSelBestand = preSelBestand;
			// The index is cached so GetUnboundValue can compare column numbers. The column named
			// here must exist in the grid layout set up in InitializeComponent.
			this.colBestandUnbound = this.bestandGrid.Cols["BestandUnbound"].Index;
			this.descConv = new Vallalia.ComponentModel.DescriptiveEnumConverter(typeof(Vallalia.MdBestandart));
		}


		#region Eigenschaften

		/// <summary>
		/// Der ausgewählte Mandantenbestand.
		/// </summary>
		public MdBestandBase SelectedBestand
		{
			get
			{
				// -1 means no current row. A row whose data item is not an MdBestandBase also
				// yields null.
				if (this.bestandGrid.Row > -1)
					return this.bestandGrid.Rows[this.bestandGrid.Row].DataSource as MdBestandBase;
				else
					return null;
			} 
			set
			{ 
				// Records with Id 0 are never searched for. Matching is by Id rather than by
				// reference, so a preselected instance from elsewhere still finds its freshly
				// loaded row. Only the first match is selected.
				if (value.Id == 0)
					return;

				foreach (C1.Win.C1FlexGrid.Row row in this.bestandGrid.Rows)
				{
					MdBestandBase bestand = row.DataSource as MdBestandBase;
					if (bestand != null && bestand.Id == value.Id)
					{
						this.bestandGrid.Select(row.Index, 0, true);
						break;
					}
				}
			}
		}

		#endregion


		#region Überschriebene Ereignisbehandlungsroutinen

		/// <summary>
		/// Loading starts only once the form is visible, so the progress bar can appear over an
		/// already painted dialog.
		/// </summary>
		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);
			this.Refresh();					// Damit Listenansicht nach Aktivierung des Formulars auf alle Fälle geupdatet wird
			this.LoadData();	// Daten laden
		}

		#endregion


		private void LoadData()
		{
			// Returning early avoids starting the worker twice, which RunWorkerAsync rejects with
			// an InvalidOperationException.
			if (this.loadBackgroundWorker.IsBusy)
				return;

            this.okButton.Enabled = false;
			this.loadBackgroundWorker.RunWorkerAsync();
		}


		private void loadBackgroundWorker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
		{
			// A non-null state shows the progress bar, and the null report at the end hides it
			// again.
			this.loadBackgroundWorker.ReportProgress(0, "Lade Mandantenbestände...");

			List<MdBestandBase> bestaende = new List<MdBestandBase>();
			using (ManagerPool mPool = new ManagerPool(this.laufwerk))
			{
				// Land records are added before loan records, so the grid lists them in that
				// order.
				if (this.loadBestaende == null || this.loadBestaende.Contains(MdBestandart.Grundstueck))
				{
					foreach (MdBestandGrundstueck bestand in mPool.GetManager<MdBestandGrundstueckManager>()
							 .Load(this.mandantId))
						bestaende.Add(bestand);
				}
				if (this.loadBestaende == null || this.loadBestaende.Contains(MdBestandart.Darlehen))
				{
					foreach (MdBestandDarlehen bestand in mPool.GetManager<MdBestandDarlehenManager>().Load(this.mandantId))
						bestaende.Add(bestand);
				}
            }

			e.Result = bestaende;
			this.loadBackgroundWorker.ReportProgress(0, null);
		}

		private void loadBackgroundWorker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
		{
			// On error the grid keeps its previous data. The OK button is re-enabled in every
			// case.
			if (e.Error != null)
				Vallalia.Common.ExceptionHandler.Show(this, e.Error);
			else if (e.Result != null)
            {
                this.bestandGrid.DataSource = e.Result as List<MdBestandBase>;
                // The preselection must come after binding because the setter searches the bound
                // rows.
                if (this.preSelBestand != null)
                    this.SelectedBestand = this.preSelBestand;
            }

            this.okButton.Enabled = true;
		}

		private void loadBackgroundWorker_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
		{
			this.progressBar.Visible = e.UserState != null;
		}


		private void bestandGrid_GetUnboundValue(object sender, UnboundValueEventArgs e)
		{
			// The kind column is filled from the record's runtime type. Other subclasses leave the
			// cell empty.
			if (e.Row > -1 && e.Col == this.colBestandUnbound)
			{
				MdBestandBase bestand = this.bestandGrid.Rows[e.Row].DataSource as MdBestandBase;
				if (bestand != null)
				{
					if (bestand is MdBestandGrundstueck)
						e.Value = descConv.ConvertToString(MdBestandart.Grundstueck);
					else if (bestand is MdBestandDarlehen)
						e.Value = descConv.ConvertToString(MdBestandart.Darlehen);
				}
			}
		}

		private void bestandGrid_MouseDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Double-click and Return both confirm the dialog only after loading finished, so the
			// OK checks run against loaded data.
			if (!this.loadBackgroundWorker.IsBusy)
				this.okButton.PerformClick();
		}

		private void bestandGrid_KeyDown(object sender,  System.Windows.Forms.KeyEventArgs e)
		{
			if (!this.loadBackgroundWorker.IsBusy && e.KeyCode == Keys.Return)
				this.okButton.PerformClick();
		}

		private void okButton_Click(object sender, EventArgs e)
		{
			// Without a selection the dialog stays open and DialogResult is left unset.
			if (this.SelectedBestand == null)
			{
				System.Windows.Forms.MessageBox.Show(this, "Sie müssen zuerst einen Mandantenbestand auswählen.",
					"Kein Mandantenbestand ausgewählt.", MessageBoxButtons.OK, MessageBoxIcon.Information);
			
				return;
			}

			this.DialogResult = DialogResult.OK;
		}


		protected override void Dispose(bool disposing)
		{
			if( disposing )
			{
				if ( components != null )
					components.Dispose();
			}

			base.Dispose(disposing);
		}

		#region Vom Windows Form-Designer generierter Code
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private readonly string laufwerk;
		private readonly long mandantId;
		private readonly List<Vallalia.MdBestandart> loadBestaende;
		private readonly int colBestandUnbound;
		private readonly Vallalia.ComponentModel.DescriptiveEnumConverter descConv;
		private readonly MdBestandBase preSelBestand;
		private Vallalia.Common.Controls.ProfessionalFlexGrid bestandGrid;
		private System.Windows.Forms.Button cancelButton;
		private System.Windows.Forms.Button okButton;
		private System.ComponentModel.BackgroundWorker loadBackgroundWorker;
		private System.Windows.Forms.ProgressBar progressBar;

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
		    System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MdBestandSelectionForm));
		    this.bestandGrid = new Vallalia.Common.Controls.ProfessionalFlexGrid();
		    this.cancelButton = new System.Windows.Forms.Button();
		    this.okButton = new System.Windows.Forms.Button();
		    this.loadBackgroundWorker = new System.ComponentModel.BackgroundWorker();
		    this.progressBar = new System.Windows.Forms.ProgressBar();
		    ((System.ComponentModel.ISupportInitialize)(this.bestandGrid)).BeginInit();
		    this.SuspendLayout();
		    // 
		    // bestandGrid
		    // 
		    this.bestandGrid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
		    this.bestandGrid.AllowEditing = false;
		    this.bestandGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
		    this.bestandGrid.AutoGenerateColumns = false;
		    this.bestandGrid.AutoResize = false;
		    this.bestandGrid.ColumnInfo = resources.GetString("bestandGrid.ColumnInfo");
		    this.bestandGrid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
		    this.bestandGrid.ExtendLastCol = true;
		    this.bestandGrid.FocusRect = C1.Win.C1FlexGrid.FocusRectEnum.None;
		    this.bestandGrid.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.Edit;
		    this.bestandGrid.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.Edit;
		    this.bestandGrid.Location = new System.Drawing.Point(12, 12);
		    this.bestandGrid.Name = "bestandGrid";
		    this.bestandGrid.Rows.Count = 1;
		    this.bestandGrid.Rows.DefaultSize = 17;
		    this.bestandGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
		    this.bestandGrid.ShowButtons = C1.Win.C1FlexGrid.ShowButtonsEnum.CheckBox;
		    this.bestandGrid.ShowErrors = true;
		    this.bestandGrid.Size = new System.Drawing.Size(284, 204);
		    this.bestandGrid.StyleInfo = resources.GetString("bestandGrid.StyleInfo");
		    this.bestandGrid.TabIndex = 3;
		    this.bestandGrid.GetUnboundValue += new C1.Win.C1FlexGrid.UnboundValueEventHandler(this.bestandGrid_GetUnboundValue);
		    this.bestandGrid.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.bestandGrid_MouseDoubleClick);
		    this.bestandGrid.KeyDown += new KeyEventHandler(this.bestandGrid_KeyDown);
		    // 
		    // cancelButton
		    // 
		    this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
		    this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		    this.cancelButton.Location = new System.Drawing.Point(221, 222);
		    this.cancelButton.Name = "cancelButton";
		    this.cancelButton.Size = new System.Drawing.Size(75, 23);
		    this.cancelButton.TabIndex = 4;
		    this.cancelButton.Text = "Abbrechen";
		    this.cancelButton.UseVisualStyleBackColor = true;
		    // 
		    // okButton
		    // 
		    this.okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
		    this.okButton.AutoSize = true;
		    this.okButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
		    this.okButton.Location = new System.Drawing.Point(137, 222);
		    this.okButton.Name = "okButton";
		    this.okButton.Size = new System.Drawing.Size(78, 23);
		    this.okButton.TabIndex = 4;
		    this.okButton.Text = "Übernehmen";
		    this.okButton.UseVisualStyleBackColor = true;
		    this.okButton.Click += new System.EventHandler(this.okButton_Click);
		    // 
		    // loadBackgroundWorker
		    // 
		    this.loadBackgroundWorker.WorkerReportsProgress = true;
		    this.loadBackgroundWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.loadBackgroundWorker_DoWork);
		    this.loadBackgroundWorker.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.loadBackgroundWorker_ProgressChanged);
		    this.loadBackgroundWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.loadBackgroundWorker_RunWorkerCompleted);
		    // 
		    // progressBar
		    // 
		    this.progressBar.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
		    this.progressBar.Location = new System.Drawing.Point(12, 222);
		    this.progressBar.Name = "progressBar";
		    this.progressBar.Size = new System.Drawing.Size(100, 23);
		    this.progressBar.TabIndex = 5;
		    // 
		    // MdBestandSelectionForm
		    // 
		    this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
		    this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		    this.CancelButton = this.cancelButton;
		    this.ClientSize = new System.Drawing.Size(308, 257);
		    this.Controls.Add(this.progressBar);
		    this.Controls.Add(this.okButton);
		    this.Controls.Add(this.cancelButton);
		    this.Controls.Add(this.bestandGrid);
		    this.MinimumSize = new System.Drawing.Size(300, 240);
		    this.Name = "MdBestandSelectionForm";
		    this.ShowIcon = false;
		    this.ShowInTaskbar = false;
		    this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
		    this.Text = "Bestandsauswahl";
		    ((System.ComponentModel.ISupportInitialize)(this.bestandGrid)).EndInit();
		    this.ResumeLayout(false);
		    this.PerformLayout();

		}
		#endregion
	}
}
