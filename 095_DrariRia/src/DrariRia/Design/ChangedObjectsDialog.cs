namespace DrariRia.Design
{
	using System;
	using System.Collections.Generic;
	using System.Windows.Forms;
	using Vallalia.ComponentModel;

	/// <summary>
	/// Fragt, ob die geänderten Objekte gespeichert werden sollen, und listet sie auf: Ja (<see cref="DialogResult.Yes"/>),
	/// Nein (<see cref="DialogResult.No"/>) oder Abbrechen (<see cref="DialogResult.Cancel"/>). Aus dem
	/// Aufrufer (<see cref="InstanceEditorForm"/>) geschrieben, in einfachster Form.
	/// </summary>
	internal class ChangedObjectsDialog : Form
	{
		internal ChangedObjectsDialog(List<IChangedBaseObject> changedObjects)
		{
			if (changedObjects == null)
				throw new ArgumentNullException("changedObjects");

			var label = new Label { Dock = DockStyle.Top, Height = 32, Text = "Folgende Daten wurden geändert. Sollen die Änderungen gespeichert werden?" };
			var list = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false };
			foreach (IChangedBaseObject changed in changedObjects)
			{
				string text = changed.ParentDescriptor == null
					? Convert.ToString(changed.Value)
					: changed.ParentDescriptor.DisplayName + ": " + Convert.ToString(changed.Value);
				list.Items.Add(text);
			}

			var yesButton = new Button { Text = "&Ja", DialogResult = DialogResult.Yes, Width = 80 };
			var noButton = new Button { Text = "&Nein", DialogResult = DialogResult.No, Width = 80 };
			var cancelButton = new Button { Text = "Abbrechen", DialogResult = DialogResult.Cancel, Width = 80 };
			var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
			buttons.Controls.Add(cancelButton);
			buttons.Controls.Add(noButton);
			buttons.Controls.Add(yesButton);

			this.Controls.Add(list);
			this.Controls.Add(label);
			this.Controls.Add(buttons);
			this.AcceptButton = yesButton;
			this.CancelButton = cancelButton;
			this.Text = "Geänderte Daten";
			this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Width = 420;
			this.Height = 300;
		}
	}
}
