using System.ComponentModel;
using System.Windows.Forms.Design;
using System;
using System.Windows.Forms;

namespace Vallalia.Kanzlei
{
	[DesignerCategory("Code")]
	internal sealed class ToolStripDateTimePicker : ToolStripControlHost
	{
		/// <summary>
		/// Starts unchecked with the check box visible, so the date counts as unset until the user
		/// ticks it; this matches the DefaultValue attributes on Checked and ShowCheckBox.
		/// </summary>
		public ToolStripDateTimePicker() : base(new DateTimePicker())
		{
			this.Picker.Checked = false;
			this.Picker.ShowCheckBox = true;
		}

		/// <summary>
		/// Hidden from the property grid because the hosted control is fixed by the constructor;
		/// the wrapper properties below expose its settings instead.
		/// </summary>
		[Browsable(false)]
		public DateTimePicker Picker
		{
			get
			{
				// Always a DateTimePicker, since the constructor passes one to the base host.
				return (DateTimePicker)this.Control;
			}
		}

		/// <summary>
		/// Gets or sets the format of the date and time displayed in the control.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[Category("Appearance")]
		[Description("Gets or sets the format of the date and time displayed in the control.")]
		public DateTimePickerFormat Format
		{
			get
			{
				return this.Picker.Format;
			}
			set
			{
				this.Picker.Format = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether a check box is
		/// displayed to the left of the selected date.
		/// </summary>
		[Category("Appearance")]
		[DefaultValue(true)]
		[Description("Gets or sets a value indicating whether a check box is displayed " +
			"to the left of the selected date.")]
		public bool ShowCheckBox
		{
			get
			{
				return this.Picker.ShowCheckBox;
			}
			set
			{
				this.Picker.ShowCheckBox = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the <b>Value</b> property
		/// has been set with a valid date/time value and the displayed value is
		/// able to be updated.
		/// </summary>
		[Category("Appearance")]
		[DefaultValue(false)]
		[Description("Gets or sets a value indicating whether the Value property has been " +
			"set with a valid date/time value and the displayed value is able to be updated.")]
		public bool Checked
		{
			get
			{
				return this.Picker.Checked;
			}
			set
			{
				this.Picker.Checked = value;
			}
		}

		/// <summary>
		/// Gets or sets the date/time value assigned to the control.
		/// </summary>
		[Category("Behavior")]
		[Description("Gets or sets the date/time value assigned to the control.")]
		[Bindable(true)]
		public DateTime Value
		{
			get
			{
				return this.Picker.Value;
			}
			set
			{
				this.Picker.Value = value;
			}
		}
	}

}
