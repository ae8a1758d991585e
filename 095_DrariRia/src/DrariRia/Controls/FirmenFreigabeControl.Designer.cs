using C1.Win.C1FlexGrid;
using Vallalia;
using Vallalia.ComponentModel;
using Vallalia.ComponentModel.Design;
using System.Windows.Forms;

namespace DrariRia.Controls
{
public partial class FirmenFreigabeControl : UserControl
{
	private readonly ViewModel _viewModel;

	private System.ComponentModel.IContainer components;

	private BaseObjectGrid freigabeGrid;

	private System.Windows.Forms.BindingSource firmenBindingSource;

	public FirmenFreigabeControl()
	{
		InitializeComponent();
        _viewModel = new ViewModel();
	}

	public void Display(ManagerPool pool)
	{
		_viewModel.Load(pool);
		firmenBindingSource.DataSource = _viewModel.Firmen;
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	private void InitializeComponent()
	{
		components = new System.ComponentModel.Container();
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DrariRia.Controls.FirmenFreigabeControl));
		this.freigabeGrid = new BaseObjectGrid();
		firmenBindingSource = new System.Windows.Forms.BindingSource(components);
		((System.ComponentModel.ISupportInitialize)freigabeGrid).BeginInit();
		((System.ComponentModel.ISupportInitialize)firmenBindingSource).BeginInit();
		SuspendLayout();
		freigabeGrid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
		freigabeGrid.AutoGenerateColumns = false;
		freigabeGrid.ColumnInfo = resources.GetString("freigabeGrid.ColumnInfo");
		freigabeGrid.DataSource = firmenBindingSource;
		freigabeGrid.Dock = System.Windows.Forms.DockStyle.Fill;
		freigabeGrid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
		freigabeGrid.ExtendLastCol = true;
		freigabeGrid.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.None;
		freigabeGrid.Location = new System.Drawing.Point(0, 0);
		freigabeGrid.Name = "freigabeGrid";
		freigabeGrid.Rows.Count = 1;
		freigabeGrid.Rows.DefaultSize = 17;
		freigabeGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
		freigabeGrid.Size = new System.Drawing.Size(594, 270);
		freigabeGrid.StyleInfo = resources.GetString("freigabeGrid.StyleInfo");
		freigabeGrid.TabIndex = 33;
		freigabeGrid.UsePropertyTypeConverters = true;
		firmenBindingSource.DataSource = typeof(DrariRia.Controls.FirmenFreigabeControl.FirmenSelektionViewModel);
		AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
		AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		Controls.Add(freigabeGrid);
		Name = "FirmenFreigabeControl";
		Size = new System.Drawing.Size(594, 270);
		((System.ComponentModel.ISupportInitialize)freigabeGrid).EndInit();
		((System.ComponentModel.ISupportInitialize)firmenBindingSource).EndInit();
		ResumeLayout(performLayout: false);
	}
}
}
