namespace DrariRia.Design
{
	using System;
	using System.ComponentModel;
	using System.Windows.Forms;

	/// <summary>
	/// Zeigt das Objekt eines Eigenschaftenfensters mit allen Eigenschaften, auch den nicht sichtbaren (Doppelklick im
	/// <see cref="InstanceEditorForm"/>). Aus dem Aufrufer abgeleitet, in einfachster Form.
	/// </summary>
	internal class DebugForm : Form
	{
		private readonly System.Windows.Forms.PropertyGrid source;
		private readonly System.Windows.Forms.PropertyGrid debugGrid;

		internal DebugForm(System.Windows.Forms.PropertyGrid source, string title)
		{
			if (source == null)
				throw new ArgumentNullException("source");
			this.source = source;

			this.debugGrid = new System.Windows.Forms.PropertyGrid();
			this.debugGrid.Dock = DockStyle.Fill;
			this.debugGrid.BrowsableAttributes = new AttributeCollection();
			this.debugGrid.SelectedObject = source.SelectedObject;
			this.Controls.Add(this.debugGrid);
			this.Text = "Debug - " + title;
			this.Width = 400;
			this.Height = 600;

			this.source.SelectedObjectsChanged += this.Source_SelectedObjectsChanged;
		}

		private void Source_SelectedObjectsChanged(object sender, EventArgs e)
		{
			this.debugGrid.SelectedObject = this.source.SelectedObject;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				this.source.SelectedObjectsChanged -= this.Source_SelectedObjectsChanged;
			base.Dispose(disposing);
		}
	}
}
