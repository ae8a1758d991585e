using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;

namespace Vallalia.Common
{
	/// <summary>
	///   Represents a single button inside taskbar's thumbnail toolbar (AKA ThumbBar)
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Advanced)]
	public sealed class ThumbBarButton : MarshalByRefObject
	{
		private bool enabled;
		private bool visible;

		private String toolTipText;
		private Icon icon;
		private bool dismissOnClick;

		/// <summary>
		/// Collection has to be set first, because the property setters below call
		/// Collection.Update.
		/// </summary>
		internal ThumbBarButton(ThumbBarButtonCollection collection, uint id, String toolTipText, Icon icon, EventHandler onClick)
		{
			this.Collection = collection;
			this.ToolTipText = toolTipText;
			this.Id = id;
			this.Icon = icon;

			// Setting Enabled and Visible here pushes an update even while the button is being
			// created. Update does nothing until the taskbar button exists.
			this.Enabled = true;
			this.Visible = true;

			if (onClick != null)
				this.Click += onClick;
		}

		/// <summary>
		///   Occurs when the user clicks the toolbar button in the taskbar thumbnail preview.
		/// </summary>
		public event EventHandler Click;

		internal uint Id { get; private set; }
		
		/// <summary>
		///   Gets or sets the image for the button displayed in the thumbnail toolbar.
		/// </summary>
		public Icon Icon
		{
			get
			{
				return this.icon;
			}
			set
			{
				// The icon is compared by reference, so assigning a new but equal icon still
				// triggers a taskbar update.
				if (!ReferenceEquals(this.icon, value))
				{
					this.icon = value;
					this.Collection.Update(false);
				}
			}
		}

		/// <summary>
		///   Gets or sets the text to be displayed for a toolbar button as a ToolTip.
		/// </summary>
		public String ToolTipText
		{
			get
			{
				return this.toolTipText;
			}
			set
			{
				if (value != this.toolTipText)
				{
					this.toolTipText = value;
					this.Collection.Update(false);
				}
			}
		}

		/// <summary>
		///   Gets or sets the value whether or not to have the button initially enabled.
		/// </summary>
		[System.ComponentModel.DefaultValue(true)]
		public bool Enabled
		{
			get
			{
				return this.enabled;
			}
			set
			{
				if (this.enabled != value)
				{
					this.enabled = value;
					this.Collection.Update(false);
				}
			}
		}

		/// <summary>
		///   Gets or sets the value whether or not to have the button initially visible.
		/// </summary>
		[System.ComponentModel.DefaultValue(true)]
		public bool Visible
		{
			get
			{
				return this.visible;
			}
			set
			{
				if (this.visible != value)
				{
					this.visible = value;
					this.Collection.Update(false);
				}
			}
		}

		/// <summary>
		///   Indicates if the button is to be dismissed when clicked.
		/// </summary>
		[System.ComponentModel.DefaultValue(false)]
		public bool DismissOnClick
		{
			get
			{
				return this.dismissOnClick;
			}
			set
			{
				if (this.dismissOnClick != value)
				{
					this.dismissOnClick = value;
					this.Collection.Update(false);
				}
			}
		}

		internal ThumbBarButtonCollection Collection
		{
			get;
			private set;
		}

		internal void OnClick()
		{
			// With no handler attached, a click does nothing.
			if (this.Click != null)
			{
				this.Click(this, EventArgs.Empty);
			}
		}
	}
}
