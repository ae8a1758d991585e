/*
 * Shows a fixed dialog with detected Office components in a read-only grid, bound through a
 * BindingSource, and one name in a label below it.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Vallalia.Common {
	internal class OfficeVersionsForm : Form {
		private IContainer components;
		private GroupBox groupBox1;
		private GroupBox groupBox2;
		private Label ooLabel;
		private Button okButton;
		private DataGridView msDataGridView;
		private BindingSource officeComponentBindingSource;
		private DataGridViewImageColumn iconDataGridViewImageColumn;
		private DataGridViewTextBoxColumn nameDataGridViewTextBoxColumn;
		private DataGridViewTextBoxColumn Version;
		private DataGridViewTextBoxColumn InstallRoot;

		public OfficeVersionsForm(ReadOnlyCollection<OfficeComponent> officeProducts, string openOfficeName) {
			InitializeComponent();
			// Set after InitializeComponent so the system message font replaces the designer's
			// Tahoma.
			Font = SystemFonts.MessageBoxFont;
			AcceptButton = okButton;
			// Enter and Escape both press the same button, so the dialog always closes with OK.
			CancelButton = okButton;
			// Replaces the design-time type source. The columns bind to the properties Icon, Name,
			// Version and InstallRoot.
			officeComponentBindingSource.DataSource = officeProducts;
			ooLabel.Text = openOfficeName;
		}
		protected override void Dispose(bool disposing) {
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			components = new Container();
			groupBox1 = new GroupBox();
			msDataGridView = new DataGridView();
			iconDataGridViewImageColumn = new DataGridViewImageColumn();
			nameDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
			Version = new DataGridViewTextBoxColumn();
			InstallRoot = new DataGridViewTextBoxColumn();
			officeComponentBindingSource = new BindingSource(components);
			groupBox2 = new GroupBox();
			ooLabel = new Label();
			okButton = new Button();
			groupBox1.SuspendLayout();
			((ISupportInitialize)msDataGridView).BeginInit();
			((ISupportInitialize)officeComponentBindingSource).BeginInit();
			groupBox2.SuspendLayout();
			SuspendLayout();
			// 
			// groupBox1
			// 
			groupBox1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			groupBox1.Controls.Add(msDataGridView);
			groupBox1.Location = new Point(12, 12);
			groupBox1.Name = "groupBox1";
			groupBox1.Size = new Size(533, 257);
			groupBox1.TabIndex = 0;
			groupBox1.TabStop = false;
			groupBox1.Text = "Microsoft Excel und Word";
			// 
			// msDataGridView
			// 
			msDataGridView.AllowUserToAddRows = false;
			msDataGridView.AllowUserToDeleteRows = false;
			msDataGridView.AllowUserToResizeColumns = false;
			msDataGridView.AllowUserToResizeRows = false;
			msDataGridView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			msDataGridView.AutoGenerateColumns = false;
			msDataGridView.BackgroundColor = SystemColors.Window;
			msDataGridView.BorderStyle = BorderStyle.Fixed3D;
			msDataGridView.CellBorderStyle = DataGridViewCellBorderStyle.None;
			msDataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			msDataGridView.ColumnHeadersVisible = false;
			msDataGridView.Columns.AddRange(new DataGridViewColumn[] { iconDataGridViewImageColumn, nameDataGridViewTextBoxColumn, Version, InstallRoot });
			msDataGridView.DataSource = officeComponentBindingSource;
			msDataGridView.GridColor = SystemColors.Control;
			msDataGridView.Location = new Point(9, 20);
			msDataGridView.MultiSelect = false;
			msDataGridView.Name = "msDataGridView";
			msDataGridView.ReadOnly = true;
			msDataGridView.RowHeadersVisible = false;
			msDataGridView.ScrollBars = ScrollBars.Vertical;
			msDataGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			msDataGridView.ShowCellErrors = false;
			msDataGridView.ShowEditingIcon = false;
			msDataGridView.ShowRowErrors = false;
			msDataGridView.Size = new Size(518, 231);
			msDataGridView.TabIndex = 2;
			// 
			// iconDataGridViewImageColumn
			// 
			iconDataGridViewImageColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCellsExceptHeader;
			iconDataGridViewImageColumn.DataPropertyName = "Icon";
			iconDataGridViewImageColumn.HeaderText = "";
			iconDataGridViewImageColumn.Name = "iconDataGridViewImageColumn";
			iconDataGridViewImageColumn.ReadOnly = true;
			iconDataGridViewImageColumn.Width = 5;
			// 
			// nameDataGridViewTextBoxColumn
			// 
			nameDataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCellsExceptHeader;
			nameDataGridViewTextBoxColumn.DataPropertyName = "Name";
			nameDataGridViewTextBoxColumn.HeaderText = "Name";
			nameDataGridViewTextBoxColumn.Name = "nameDataGridViewTextBoxColumn";
			nameDataGridViewTextBoxColumn.ReadOnly = true;
			nameDataGridViewTextBoxColumn.Width = 5;
			// 
			// Version
			// 
			Version.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCellsExceptHeader;
			Version.DataPropertyName = "Version";
			Version.HeaderText = "Version";
			Version.Name = "Version";
			Version.ReadOnly = true;
			Version.Width = 5;
			// 
			// InstallRoot
			// 
			InstallRoot.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
			InstallRoot.DataPropertyName = "InstallRoot";
			InstallRoot.HeaderText = "InstallRoot";
			InstallRoot.Name = "InstallRoot";
			InstallRoot.ReadOnly = true;
			// 
			// officeComponentBindingSource
			// 
			officeComponentBindingSource.DataSource = typeof(OfficeComponent);
			// 
			// groupBox2
			// 
			groupBox2.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			groupBox2.Controls.Add(ooLabel);
			groupBox2.Location = new Point(12, 275);
			groupBox2.Name = "groupBox2";
			groupBox2.Size = new Size(533, 44);
			groupBox2.TabIndex = 0;
			groupBox2.TabStop = false;
			groupBox2.Text = "OpenOffice / LibreOffice";
			// 
			// ooLabel
			// 
			ooLabel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			ooLabel.AutoSize = true;
			ooLabel.Location = new Point(6, 16);
			ooLabel.Name = "ooLabel";
			ooLabel.Size = new Size(79, 13);
			ooLabel.TabIndex = 0;
			ooLabel.Text = "nicht gefunden";
			// 
			// okButton
			// 
			okButton.Anchor = AnchorStyles.Bottom;
			okButton.DialogResult = DialogResult.OK;
			okButton.Location = new Point(241, 325);
			okButton.Name = "okButton";
			okButton.Size = new Size(75, 23);
			okButton.TabIndex = 1;
			okButton.Text = "O&k";
			okButton.UseVisualStyleBackColor = true;
			// 
			// OfficeVersionsForm
			// 
			AutoScaleDimensions = new SizeF(6F, 13F);
			AutoScaleMode = AutoScaleMode.Font;
			ClientSize = new Size(557, 360);
			Controls.Add(okButton);
			Controls.Add(groupBox2);
			Controls.Add(groupBox1);
			Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "OfficeVersionsForm";
			ShowIcon = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "Gefundene Office-Komponenten";
			groupBox1.ResumeLayout(false);
			((ISupportInitialize)msDataGridView).EndInit();
			((ISupportInitialize)officeComponentBindingSource).EndInit();
			groupBox2.ResumeLayout(false);
			groupBox2.PerformLayout();
			ResumeLayout(false);
		}
	}
}
