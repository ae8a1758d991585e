/*
 * Shows, for each Gesellschafter of the Mandant not marked Geloescht, the Stammkapital share, the
 * amount paid in and the amount still open at a Stichtag, in a read-only grid whose rows can be
 * hidden by payment state. OnShown gathers and sorts the Gesellschafter once, then Display wraps
 * each one in a GesellschafterKapital snapshot for today and binds that list to the grid. The
 * radio button handlers only change the heights of rows that are already bound, so a filter acts
 * on whatever Display last produced.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using C1.Win.C1FlexGrid;
using Vallalia.Common;
using Vallalia.Common.Controls;
using Vallalia.ComponentModel;
using Vallalia;

namespace DrariRia.Design
{
	internal class GesellschafterOffenesKapitalForm : PositionedForm
	{
		#region GesellschafterKapital
		/// <summary>
		/// Snapshot of one Gesellschafter at one Stichtag: the three amounts are computed once in
		/// the constructor and stay fixed until Display builds new objects, while Nummer and Name
		/// are read from the Gesellschafter on every access.
		/// </summary>
		private class GesellschafterKapital
		{
			private readonly Gesellschafter gesellschafter;
			private readonly DateTime stichtag;
			private readonly decimal kapitalanteil;
			private readonly decimal bezahlt;
			private readonly decimal offen;

			internal GesellschafterKapital(Gesellschafter gesellschafter, DateTime stichtag)
			{
				this.gesellschafter = gesellschafter;
				this.stichtag = stichtag;
				kapitalanteil = gesellschafter.GetStammkapitalBetrag(stichtag);
				bezahlt = gesellschafter.GetEingezahltesKapitalBetrag(stichtag);
				offen = gesellschafter.GetOffenesKapital(stichtag);
			}

			public DateTime Stichtag { get { return stichtag; } }
			public decimal Kapitalanteil { get { return kapitalanteil; } }
			public decimal Bezahlt { get { return bezahlt; } }
			public decimal Offen { get { return offen; } }

			public int Nummer { get { return gesellschafter.Nummer; } }
			public string Name { get { return gesellschafter.Person.ToString(); } }
		}
		#endregion


		#region Membervariablen
		private readonly Mandant mandant;
		private readonly List<Gesellschafter> gesellschafterList;
		/// <summary>
		/// The grid's DataSource; Display clears and refills this same instance rather than
		/// creating a new one.
		/// </summary>
		private readonly Vallalia.ComponentModel.BindingListView<GesellschafterOffenesKapitalForm.GesellschafterKapital> gesellschafterKapitalList;
		#endregion

		#region Designer
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label stichtagTextLb;
		private ProfessionalFlexGrid gesKapitalGrid;
		private System.Windows.Forms.Button stichtagButton;
		private System.Windows.Forms.Label zeitraumLb;
		private System.Windows.Forms.Panel stichtagPanel;
		private System.Windows.Forms.Panel contentPanel;
		private System.Windows.Forms.Panel selectionPanel;
		private System.Windows.Forms.RadioButton offenRadioButton;
		private System.Windows.Forms.RadioButton bezahltRadioButton;
		private System.Windows.Forms.RadioButton alleRadioButton;
		#endregion

		#region Konstruktoren
		internal GesellschafterOffenesKapitalForm(Mandant mandant)
		{
			InitializeComponent();
			BackColor = VallaliaColorTable.StammBackColor;
			Font = SystemFonts.MessageBoxFont;
			this.mandant = mandant;
			gesellschafterList = new List<Gesellschafter>();
			gesellschafterKapitalList = new Vallalia.ComponentModel.BindingListView<GesellschafterKapital>();
		}
		#endregion

		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);
			foreach(StichtagZuordnung<GesellschafterBase> zuordnung in mandant.Gesellschafter)
			{
				Gesellschafter tmpGesellschafter = (Gesellschafter)zuordnung.Eigenschaft;
				if (tmpGesellschafter.Geloescht == false)
				{
					gesellschafterList.Add(tmpGesellschafter);
				}
			}
			// Sorting by Nummer fixes the row order the user sees, because sorting is switched off
			// on the grid itself.
			gesellschafterList.Sort((x, y) => x.Nummer.CompareTo(y.Nummer));

			// Date drops the time part, so a time of 14:30 becomes midnight of the same day before
			// the amounts are computed.
			Display(DateTime.Now.Date);
		}

		private void Display(DateTime stichtag)
		{
			// Clearing first means a later call for another Stichtag replaces the rows instead of
			// appending a second set.
			gesellschafterKapitalList.Clear();
			foreach (Gesellschafter gesellschafter in gesellschafterList)
			{
				gesellschafterKapitalList.Add(new GesellschafterKapital(gesellschafter, stichtag));
			}
			gesKapitalGrid.DataSource = gesellschafterKapitalList;
		}

		/// <summary>
		/// CheckedChanged fires on the button being unchecked as well as checked; the Checked test
		/// makes only the newly selected button apply its filter.
		/// </summary>
		private void alleRadioButton_CheckedChanged(object sender, EventArgs e)
		{
			if (alleRadioButton.Checked)
			{
				ShowAndHide(View.alle);
			}
		}

		private void bezahltRadioButton_CheckedChanged(object sender, EventArgs e)
		{
			if (bezahltRadioButton.Checked)
			{
				ShowAndHide(View.bezahlte);
			}
		}

		private void offenRadioButton_CheckedChanged(object sender, EventArgs e)
		{
			if (offenRadioButton.Checked)
			{
				ShowAndHide(View.offen);
			}
		}

		/// <summary>
		/// Filters by row height, where 0 hides a row and -1 gives it the grid's default height
		/// back. Under bezahlte a row with Offen 0 stays visible and one with Offen 150 is hidden;
		/// under offen it is the reverse, and any non-zero Offen, negative included, counts as
		/// open. Rows without a GesellschafterKapital behind them keep their height.
		/// </summary>
		private void ShowAndHide(View view)
		{
			foreach(Row row in gesKapitalGrid.Rows)
			{
				GesellschafterKapital gk = row.DataSource as GesellschafterKapital;
				if (gk != null)
				{
					if (view == View.bezahlte)
					{
						if (gk.Offen == 0)
						{
							row.Height = -1;
						}
						else
						{
							row.Height = 0;
						}
					}

					if (view == View.offen)
					{
						if (gk.Offen != 0)
						{
							row.Height = -1;
						}
						else
						{
							row.Height = 0;
						}
					}

					if (view == View.alle)
					{
						row.Height = -1;
					}
				}
			}
		}

		/// <summary>
		/// The three filters the radio buttons choose; alle makes every data row visible again.
		/// </summary>
		private enum View
		{
			alle,
			bezahlte,
			offen
		}

		#region Dispose

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}

			base.Dispose(disposing);
		}

		#endregion

		#region Windows Form-Designer generierter Code

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GesellschafterOffenesKapitalForm));
			this.stichtagTextLb = new System.Windows.Forms.Label();
			this.gesKapitalGrid = new ProfessionalFlexGrid();
			this.stichtagButton = new System.Windows.Forms.Button();
			this.zeitraumLb = new System.Windows.Forms.Label();
			this.stichtagPanel = new System.Windows.Forms.Panel();
			this.contentPanel = new System.Windows.Forms.Panel();
			this.selectionPanel = new System.Windows.Forms.Panel();
			this.offenRadioButton = new System.Windows.Forms.RadioButton();
			this.bezahltRadioButton = new System.Windows.Forms.RadioButton();
			this.alleRadioButton = new System.Windows.Forms.RadioButton();
			((System.ComponentModel.ISupportInitialize)(this.gesKapitalGrid)).BeginInit();
			this.stichtagPanel.SuspendLayout();
			this.contentPanel.SuspendLayout();
			this.selectionPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// stichtagTextLb
			// 
			this.stichtagTextLb.AutoSize = true;
			this.stichtagTextLb.Location = new System.Drawing.Point(91, 9);
			this.stichtagTextLb.Name = "stichtagTextLb";
			this.stichtagTextLb.Size = new System.Drawing.Size(159, 13);
			this.stichtagTextLb.TabIndex = 2;
			this.stichtagTextLb.Text = "Aktuell ist kein Zeitraum definiert";
			// 
			// gesKapitalGrid
			// 
			this.gesKapitalGrid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
			this.gesKapitalGrid.AllowEditing = false;
			this.gesKapitalGrid.AllowMerging = C1.Win.C1FlexGrid.AllowMergingEnum.FixedOnly;
			this.gesKapitalGrid.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
			this.gesKapitalGrid.AutoGenerateColumns = false;
			this.gesKapitalGrid.AutoResize = false;
			this.gesKapitalGrid.ColumnInfo = resources.GetString("gesKapitalGrid.ColumnInfo");
			this.gesKapitalGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gesKapitalGrid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
			this.gesKapitalGrid.ExtendLastCol = true;
			this.gesKapitalGrid.Location = new System.Drawing.Point(10, 0);
			this.gesKapitalGrid.Name = "gesKapitalGrid";
			this.gesKapitalGrid.Rows.Count = 1;
			this.gesKapitalGrid.Rows.DefaultSize = 17;
			this.gesKapitalGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
			this.gesKapitalGrid.Size = new System.Drawing.Size(630, 331);
			this.gesKapitalGrid.StyleInfo = resources.GetString("gesKapitalGrid.StyleInfo");
			this.gesKapitalGrid.TabIndex = 5;
			this.gesKapitalGrid.Tree.Column = 0;
			this.gesKapitalGrid.Tree.Style = C1.Win.C1FlexGrid.TreeStyleFlags.CompleteLeaf;
			// 
			// stichtagButton
			// 
			this.stichtagButton.Location = new System.Drawing.Point(59, 4);
			this.stichtagButton.Name = "stichtagButton";
			this.stichtagButton.Size = new System.Drawing.Size(26, 23);
			this.stichtagButton.TabIndex = 1;
			this.stichtagButton.Text = "...";
			this.stichtagButton.UseVisualStyleBackColor = true;
			// 
			// zeitraumLb
			// 
			this.zeitraumLb.AutoSize = true;
			this.zeitraumLb.Location = new System.Drawing.Point(7, 9);
			this.zeitraumLb.Name = "zeitraumLb";
			this.zeitraumLb.Size = new System.Drawing.Size(48, 13);
			this.zeitraumLb.TabIndex = 0;
			this.zeitraumLb.Text = "Zeitraum";
			// 
			// stichtagPanel
			// 
			this.stichtagPanel.Controls.Add(this.stichtagTextLb);
			this.stichtagPanel.Controls.Add(this.stichtagButton);
			this.stichtagPanel.Controls.Add(this.zeitraumLb);
			this.stichtagPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.stichtagPanel.Location = new System.Drawing.Point(0, 0);
			this.stichtagPanel.Name = "stichtagPanel";
			this.stichtagPanel.Size = new System.Drawing.Size(650, 30);
			this.stichtagPanel.TabIndex = 6;
			this.stichtagPanel.Visible=false;
			// 
			// contentPanel
			// 
			this.contentPanel.Controls.Add(this.gesKapitalGrid);
			this.contentPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.contentPanel.Location = new System.Drawing.Point(0, 60);
			this.contentPanel.Name = "contentPanel";
			this.contentPanel.Padding = new System.Windows.Forms.Padding(10, 0, 10, 10);
			this.contentPanel.Size = new System.Drawing.Size(650, 341);
			this.contentPanel.TabIndex = 4;
			// 
			// selectionPanel
			// 
			this.selectionPanel.Controls.Add(this.offenRadioButton);
			this.selectionPanel.Controls.Add(this.bezahltRadioButton);
			this.selectionPanel.Controls.Add(this.alleRadioButton);
			this.selectionPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.selectionPanel.Location = new System.Drawing.Point(0, 30);
			this.selectionPanel.Name = "selectionPanel";
			this.selectionPanel.Size = new System.Drawing.Size(650, 30);
			this.selectionPanel.TabIndex = 3;
			// 
			// offenRadioButton
			//
			this.offenRadioButton.AutoSize = true;
			this.offenRadioButton.Location = new System.Drawing.Point(124, 7);
			this.offenRadioButton.Name = "offenRadioButton";
			this.offenRadioButton.Size = new System.Drawing.Size(51, 17);
			this.offenRadioButton.TabIndex = 2;
			this.offenRadioButton.TabStop = true;
			this.offenRadioButton.Text = "Offen";
			this.offenRadioButton.UseVisualStyleBackColor = true;
			this.offenRadioButton.CheckedChanged += new System.EventHandler(this.offenRadioButton_CheckedChanged);
			// 
			// bezahltRadioButton
			// 
			this.bezahltRadioButton.AutoSize = true;
			this.bezahltRadioButton.Location = new System.Drawing.Point(58, 7);
			this.bezahltRadioButton.Name = "bezahltRadioButton";
			this.bezahltRadioButton.Size = new System.Drawing.Size(60, 17);
			this.bezahltRadioButton.TabIndex = 1;
			this.bezahltRadioButton.TabStop = true;
			this.bezahltRadioButton.Text = "Bezahlt";
			this.bezahltRadioButton.UseVisualStyleBackColor = true;
			this.bezahltRadioButton.CheckedChanged += new System.EventHandler(this.bezahltRadioButton_CheckedChanged);
			// 
			// alleRadioButton
			// 
			this.alleRadioButton.AutoSize = true;
			this.alleRadioButton.Location = new System.Drawing.Point(10, 7);
			this.alleRadioButton.Name = "alleRadioButton";
			this.alleRadioButton.Size = new System.Drawing.Size(42, 17);
			this.alleRadioButton.TabIndex = 0;
			this.alleRadioButton.TabStop = true;
			this.alleRadioButton.Text = "Alle";
			this.alleRadioButton.UseVisualStyleBackColor = true;
			this.alleRadioButton.CheckedChanged += new System.EventHandler(this.alleRadioButton_CheckedChanged);
			// 
			// GesellschafterOffenesKapitalForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(650, 401);
			this.Controls.Add(this.contentPanel);
			this.Controls.Add(this.selectionPanel);
			this.Controls.Add(this.stichtagPanel);
			this.Name = "GesellschafterOffenesKapitalForm";
			this.ShowIcon = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Gesellschafter Einzahlungsübersicht";
			((System.ComponentModel.ISupportInitialize)(this.gesKapitalGrid)).EndInit();
			this.stichtagPanel.ResumeLayout(false);
			this.stichtagPanel.PerformLayout();
			this.contentPanel.ResumeLayout(false);
			this.selectionPanel.ResumeLayout(false);
			this.selectionPanel.PerformLayout();
			this.ResumeLayout(false);
		}

		#endregion
	}
}
