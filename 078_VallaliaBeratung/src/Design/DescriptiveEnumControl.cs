using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Vallalia.Beratung.Design
{
	/// <summary>
	/// Drop-down list of <see cref="DescriptiveEnumUITypeEditor"/>: shows the values offered with
	/// their Description (else their name), marks the current value, and closes the drop-down on a
	/// click or Enter. <see cref="SelectedValue"/> stays the value passed in until one is chosen.
	/// </summary>
	internal class DescriptiveEnumControl : UserControl
	{
		private readonly ListBox listBox;
		private readonly IWindowsFormsEditorService editorService;
		private Enum selectedValue;

		public DescriptiveEnumControl(Enum value, List<Enum> values, IWindowsFormsEditorService editorService)
		{
			this.selectedValue = value;
			this.editorService = editorService;

			this.listBox = new ListBox();
			this.listBox.Dock = DockStyle.Fill;
			this.listBox.BorderStyle = BorderStyle.None;
			this.listBox.IntegralHeight = false;
			this.listBox.DisplayMember = "Bezeichnung";

			TypeConverter converter = value != null ? TypeDescriptor.GetConverter(value.GetType()) : null;
			foreach (Enum enumValue in values)
			{
				string text = converter != null && converter.CanConvertTo(typeof(string))
					? converter.ConvertToString(enumValue)
					: enumValue.ToString();
				int index = this.listBox.Items.Add(new EnumDescriptionValuePair(enumValue, text));
				if (enumValue.Equals(value))
					this.listBox.SelectedIndex = index;
			}

			this.listBox.Click += delegate { this.Choose(); };
			this.listBox.KeyDown += delegate(object sender, KeyEventArgs e)
			{
				if (e.KeyCode == Keys.Enter)
					this.Choose();
			};

			this.Controls.Add(this.listBox);
			this.Height = Math.Min(values.Count, 12) * this.listBox.ItemHeight + 4;
		}

		/// <summary>
		/// The value chosen, or the value passed in when the drop-down closed without a choice.
		/// </summary>
		public Enum SelectedValue
		{
			get { return this.selectedValue; }
		}

		private void Choose()
		{
			if (this.listBox.SelectedItem is EnumDescriptionValuePair)
				this.selectedValue = ((EnumDescriptionValuePair)this.listBox.SelectedItem).EnumValue;
			if (this.editorService != null)
				this.editorService.CloseDropDown();
		}
	}
}
