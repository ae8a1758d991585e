using System;
using System.Drawing;
using System.Windows.Forms;

namespace Vallalia.Rechnungswesen.Anlag {
	/// <summary>
	/// Lets the user pick one of the AfA types that the container's classification allows
	/// (MoeglicheAfaArten). OK is enabled only while a row is selected; a double click confirms.
	/// </summary>
	internal class AfaGliederungsAfaArtSelectorForm : Form {
		#region Fields

		private readonly AfaBuchungBilanzContainer container;

		private ListView afaArtenListView;
		private Button okButton;
		private Button abbrechenButton;

		#endregion Fields

		#region Constructors

		internal AfaGliederungsAfaArtSelectorForm(AfaBuchungBilanzContainer container) {
			this.container = container ?? throw new ArgumentNullException("container");
			InitializeComponent();
			Font = SystemFonts.MessageBoxFont;
			foreach (AfaWebGesetzAfaArt art in container.MoeglicheAfaArten) {
				var item = new ListViewItem(new[] { art.AfaArtBezeichnung, art.GesetzBezeichnung, art.MonateHb.ToString(), art.MonateSb.ToString() }) { Tag = art };
				afaArtenListView.Items.Add(item);
			}
			okButton.Enabled = false;
		}

		#endregion Constructors

		#region Properties

		/// <summary>
		/// The AfA type of the selected row, null while none is selected.
		/// </summary>
		internal AfaWebGesetzAfaArt SelectedObject =>
			afaArtenListView.SelectedItems.Count == 0 ? null : (AfaWebGesetzAfaArt)afaArtenListView.SelectedItems[0].Tag;

		#endregion Properties

		#region Event Handling

		private void afaArtenListView_SelectedIndexChanged(object sender, EventArgs e) {
			okButton.Enabled = SelectedObject != null;
		}

		private void afaArtenListView_DoubleClick(object sender, EventArgs e) {
			if (SelectedObject != null) {
				DialogResult = DialogResult.OK;
			}
		}

		#endregion Event Handling

		#region Designer

		private void InitializeComponent() {
			this.afaArtenListView = new ListView();
			this.okButton = new Button();
			this.abbrechenButton = new Button();
			this.SuspendLayout();
			// 
			// afaArtenListView
			// 
			this.afaArtenListView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.afaArtenListView.Columns.Add("AfA-Art", 200);
			this.afaArtenListView.Columns.Add("Gesetz", 120);
			this.afaArtenListView.Columns.Add("Monate HB", 70);
			this.afaArtenListView.Columns.Add("Monate SB", 70);
			this.afaArtenListView.FullRowSelect = true;
			this.afaArtenListView.HideSelection = false;
			this.afaArtenListView.Location = new Point(12, 12);
			this.afaArtenListView.MultiSelect = false;
			this.afaArtenListView.Name = "afaArtenListView";
			this.afaArtenListView.Size = new Size(480, 260);
			this.afaArtenListView.TabIndex = 0;
			this.afaArtenListView.View = System.Windows.Forms.View.Details;
			this.afaArtenListView.SelectedIndexChanged += new EventHandler(this.afaArtenListView_SelectedIndexChanged);
			this.afaArtenListView.DoubleClick += new EventHandler(this.afaArtenListView_DoubleClick);
			// 
			// okButton
			// 
			this.okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.okButton.DialogResult = DialogResult.OK;
			this.okButton.Location = new Point(336, 282);
			this.okButton.Name = "okButton";
			this.okButton.Size = new Size(75, 23);
			this.okButton.TabIndex = 1;
			this.okButton.Text = "OK";
			this.okButton.UseVisualStyleBackColor = true;
			// 
			// abbrechenButton
			// 
			this.abbrechenButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.abbrechenButton.DialogResult = DialogResult.Cancel;
			this.abbrechenButton.Location = new Point(417, 282);
			this.abbrechenButton.Name = "abbrechenButton";
			this.abbrechenButton.Size = new Size(75, 23);
			this.abbrechenButton.TabIndex = 2;
			this.abbrechenButton.Text = "Abbrechen";
			this.abbrechenButton.UseVisualStyleBackColor = true;
			// 
			// AfaGliederungsAfaArtSelectorForm
			// 
			this.AcceptButton = this.okButton;
			this.CancelButton = this.abbrechenButton;
			this.ClientSize = new Size(504, 317);
			this.Controls.Add(this.afaArtenListView);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.abbrechenButton);
			this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
			this.Name = "AfaGliederungsAfaArtSelectorForm";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "AfA-Art auswählen";
			this.ResumeLayout(false);
		}

		#endregion Designer
	}
}
