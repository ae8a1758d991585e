/*
 * Shows a modal dialog that lists fiscal years in a grid, newest first, and lets the user pick
 * one. Callers go through the static ShowDialog, which builds the form, shows it and, on OK,
 * writes the chosen id back through its ref parameter. The constructor sorts the list, but it is
 * bound to the grid only in OnShown, which also preselects the requested year. The accept button
 * and a double-click on the grid both run the same check, which rejects a year that has no account
 * plan or only a deleted one.
 */
#region Using directives

using System;
using System.Collections.Generic;
using Vallalia.Common.Controls;
using C1.Win.C1FlexGrid;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using DrariRia;

#endregion

namespace Vallalia.Rechnungswesen
{
	public class WirtschaftsjahrAuswahlForm : Vallalia.Common.PositionedForm
	{
		readonly List<Wirtschaftsjahr> wjList;

		/// <summary>
		/// erste zu betrachtende Geschäftsjahr
		/// </summary>
		readonly long firstSelectedWjId;

		/// <summary>
		/// hier landet das entgültig ausgewählte Geschäftsjahr
		/// </summary>
		Wirtschaftsjahr selected;

		private IContainer components;
		private Vallalia.Common.Controls.ProfessionalFlexGrid wjGrid;
		private Button abbrBn;
		private Button ueberBn;

		/// <summary>
		/// A null sequence becomes an empty list. Only one of the two status columns stays visible,
		/// and it shows icons instead of text.
		/// </summary>
		WirtschaftsjahrAuswahlForm ( IEnumerable<Wirtschaftsjahr> wjs, long selectedWjId, bool showStatusFibu )
		{
			InitializeComponent ();
			Font = SystemFonts.MessageBoxFont;
            AcceptButton = (IButtonControl)ueberBn;
            CancelButton = (IButtonControl)abbrBn;

			wjList = new List<Wirtschaftsjahr> ( wjs ?? new Wirtschaftsjahr[ 0 ] );
			// Comparing y to x gives descending order, so a year beginning in 2024 is listed
			// before one beginning in 2023.
			wjList.Sort ( 
				delegate ( Wirtschaftsjahr x, Wirtschaftsjahr y )
				{
					return y.Beginndatum.CompareTo ( x.Beginndatum );
				} );
			firstSelectedWjId = selectedWjId;

			var statusCol = showStatusFibu ? wjGrid.Cols [ "StatusFiBu" ] : wjGrid.Cols [ "Status" ];
			statusCol.ImageAndText = false;
			// Only Gesperrt and Aktuell get an icon; other status values have no image in the map.
			statusCol.ImageMap = new System.Collections.Generic.Dictionary<WirtschaftsjahrStatus, Image> ();
			statusCol.ImageMap.Add ( WirtschaftsjahrStatus.Gesperrt, Images.Locked );
			statusCol.ImageMap.Add ( WirtschaftsjahrStatus.Aktuell, Images.Checkmark );

			// Verstecke die andere Statusspalte
			var colToHide = showStatusFibu ? wjGrid.Cols [ "Status" ] : wjGrid.Cols [ "StatusFiBu" ];
			colToHide.Visible = false;

		}

		/// <summary>
		/// welches Geschäftsjahr wurde letztlich ausgewählt
		/// </summary>
		public Wirtschaftsjahr Selected
		{
			get { return selected; }
		}

		protected override void OnShown ( EventArgs e )
		{
			base.OnShown ( e );

			wjGrid.DataSource = wjList;
			
			// An id of 0 or less skips preselection; if no row matches, the grid keeps its default
			// selection.
			if ( firstSelectedWjId > 0 )
			{
				foreach ( Row row in wjGrid.Rows )
				{
					var wj = row.DataSource as Wirtschaftsjahr;
					if ( wj != null && wj.Id == firstSelectedWjId )
					{
						wjGrid.Select ( row.Index, wjGrid.Col, true );
						break;
					}
				}
			}
		}

		void abbrBn_Click ( object sender, EventArgs e )
		{
			Close ();
		}

		void ueberBn_Click ( object sender, EventArgs e )
		{
			// A negative row, or a row with no Wirtschaftsjahr bound, leaves selected null.
			selected = wjGrid.Row >= 0 ? wjGrid.Rows [ wjGrid.Row ].DataSource as Wirtschaftsjahr : null;
			if ( selected == null )
			{
				MessageBox.Show ( this, "Kein Wirtschaftsjahr ausgewählt.", "Wirtschaftsjahr auswählen", MessageBoxButtons.OK, MessageBoxIcon.Asterisk );
				return;
			}

#region Kontenplan gefordert
			// Returning here leaves DialogResult unset, so the dialog stays open.
			if( selected.Kontenplan == null || selected.Kontenplan.Geloescht )
			{
   				MessageBox.Show ( this, "Bei dem ausgewähltem Wirtschaftsjahr ist kein Kontenplan hinterlegt.", "Wirtschaftsjahr ohne Kontenplan", MessageBoxButtons.OK, MessageBoxIcon.Asterisk );
				return;
			}
#endregion

			DialogResult = DialogResult.OK;
            Close ();
		}

			void wjGrid_GetUnboundValue(object sender, UnboundValueEventArgs e)
			{
				// Fills the computed KontenplanUnbound column as "Nummer - Bezeichnung"; a missing
				// or deleted plan leaves the cell empty.
				if (e.Row < 0 || e.Col < 0)
					return;

				var wj = wjGrid.Rows [ e.Row ].DataSource as Wirtschaftsjahr;
				if (wj == null)
					return;

				if (e.Col == wjGrid.Cols["KontenplanUnbound"].Index)
				{
					if (wj.Kontenplan != null && !wj.Kontenplan.Geloescht)
						e.Value = wj.Kontenplan.Nummer + " - " + wj.Kontenplan.Bezeichnung;
				}
			}

		public static bool ShowDialog ( IWin32Window owner, IEnumerable<Wirtschaftsjahr> wjs, bool showStatusFibu, ref long selectedWjId )
		{
			using ( var dlg = new WirtschaftsjahrAuswahlForm ( wjs, selectedWjId, showStatusFibu ) )
			{
				if ( dlg.ShowDialog ( owner ) == DialogResult.OK )
				{
					// On cancel this is skipped, selectedWjId keeps its incoming value and false
					// is returned.
					selectedWjId = dlg.Selected != null ? dlg.Selected.Id : 0;
					return true;
				}
			}
			return false;
		}

		protected override void Dispose ( bool disposing )
		{
			if ( disposing )
				wjList.Clear ();
			if ( disposing && ( components != null ) )
				components.Dispose ();
			base.Dispose ( disposing );
		}

		#region Windows-Forms-Designer

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WirtschaftsjahrAuswahlForm));
			this.wjGrid = new Vallalia.Common.Controls.ProfessionalFlexGrid();
			this.abbrBn = new System.Windows.Forms.Button();
			this.ueberBn = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.wjGrid)).BeginInit();
			this.SuspendLayout();
			// 
			// wjGrid
			// 
			this.wjGrid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
			this.wjGrid.AllowEditing = false;
			this.wjGrid.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
			this.wjGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.wjGrid.AutoGenerateColumns = false;
			this.wjGrid.AutoResize = false;
			this.wjGrid.ColumnInfo = ((string)(resources.GetObject("wjGrid.ColumnInfo")));
			this.wjGrid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
			this.wjGrid.ExtendLastCol = true;
			this.wjGrid.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.None;
			this.wjGrid.Location = new System.Drawing.Point(12, 12);
			this.wjGrid.Name = "wjGrid";
			this.wjGrid.Rows.Count = 1;
			this.wjGrid.Rows.DefaultSize = 17;
			this.wjGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
			this.wjGrid.Size = new System.Drawing.Size(428, 213);
			this.wjGrid.StyleInfo = ((string)(resources.GetObject("wjGrid.StyleInfo")));
			this.wjGrid.TabIndex = 0;
			this.wjGrid.GetUnboundValue += new C1.Win.C1FlexGrid.UnboundValueEventHandler(this.wjGrid_GetUnboundValue);
			this.wjGrid.DoubleClick += new System.EventHandler(this.ueberBn_Click);
			// 
			// abbrBn
			// 
			this.abbrBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.abbrBn.Location = new System.Drawing.Point(365, 231);
			this.abbrBn.Name = "abbrBn";
			this.abbrBn.Size = new System.Drawing.Size(75, 23);
			this.abbrBn.TabIndex = 1;
			this.abbrBn.Text = "Abbrechen";
			this.abbrBn.UseVisualStyleBackColor = true;
			this.abbrBn.Click += new System.EventHandler(this.abbrBn_Click);
			// 
			// ueberBn
			// 
			this.ueberBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.ueberBn.Location = new System.Drawing.Point(263, 231);
			this.ueberBn.Name = "ueberBn";
			this.ueberBn.Size = new System.Drawing.Size(96, 23);
			this.ueberBn.TabIndex = 2;
			this.ueberBn.Text = "Übernehmen";
			this.ueberBn.UseVisualStyleBackColor = true;
			this.ueberBn.Click += new System.EventHandler(this.ueberBn_Click);
			// 
			// WirtschaftsjahrAuswahlForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(452, 266);
			this.Controls.Add(this.ueberBn);
			this.Controls.Add(this.abbrBn);
			this.Controls.Add(this.wjGrid);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(460, 300);
			this.Name = "WirtschaftsjahrAuswahlForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Wirtschaftsjahr auswählen";
			((System.ComponentModel.ISupportInitialize)(this.wjGrid)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
