// Aus dem Code-Behind (FindAdresseDialog<T>, FindAdressenForm) geschrieben:
// die nicht generische Grundform des Adressen-Suchdialogs mit den Elementen, die diese verwenden.
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Vallalia.Common;

namespace Vallalia.Stamm
{
	/// <summary>
	/// Grundform des Dialogs zum Finden von Adressen: Suchfeld, Trefferliste und Statuszeile.
	/// </summary>
	[DesignerCategory("code")]
	internal class FindAdresseDialog : Form
	{
		protected SearchAdrControl searchAdrControl;
		protected BindingSource trefferBindingSource;
		protected DataGridView trefferGrid;
		protected ToolStripStatusLabel statusLabel;
		private StatusStrip statusStrip;
		private FlowLayoutPanel buttonPanel;
		protected Button okButton;
		protected Button keineButton;
		protected Button cancelButton;

		internal FindAdresseDialog()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			searchAdrControl = new SearchAdrControl { Dock = DockStyle.Top, TicketsVisible = false };
			trefferBindingSource = new BindingSource();
			trefferGrid = new DataGridView
			{
				Dock = DockStyle.Fill,
				AutoGenerateColumns = false,
				ReadOnly = true,
				AllowUserToAddRows = false,
				AllowUserToDeleteRows = false,
				SelectionMode = DataGridViewSelectionMode.FullRowSelect,
				DataSource = trefferBindingSource
			};
			trefferGrid.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = "Adresscode", HeaderText = "Adresscode", Width = 100 });
			trefferGrid.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = "Name", HeaderText = "Name", AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill });
			trefferGrid.CellDoubleClick += trefferGrid_CellDoubleClick;

			statusLabel = new ToolStripStatusLabel();
			statusStrip = new StatusStrip();
			statusStrip.Items.Add(statusLabel);

			okButton = new Button { Text = "OK", DialogResult = DialogResult.OK };
			keineButton = new Button { Text = "Keine", DialogResult = DialogResult.No };
			cancelButton = new Button { Text = "Abbrechen", DialogResult = DialogResult.Cancel };
			buttonPanel = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
			buttonPanel.Controls.Add(cancelButton);
			buttonPanel.Controls.Add(keineButton);
			buttonPanel.Controls.Add(okButton);

			Controls.Add(trefferGrid);
			Controls.Add(searchAdrControl);
			Controls.Add(buttonPanel);
			Controls.Add(statusStrip);
			AcceptButton = okButton;
			CancelButton = cancelButton;
			Text = "Adresse suchen";
			Width = 600;
			Height = 400;
			StartPosition = FormStartPosition.CenterParent;
		}

		private void trefferGrid_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
		{
			if (e.RowIndex >= 0)
			{
				DialogResult = DialogResult.OK;
			}
		}

		/// <summary>
		/// Gibt einen Worker-Status mit Wartecursor und dem Text in der Statuszeile zurück.
		/// </summary>
		protected WorkerStatus GetWorkerStatus(string statusText)
		{
			return new WorkerStatus(statusLabel, this, null)
			{
				Text = statusText,
				Cursor = Cursors.WaitCursor
			};
		}
	}
}
