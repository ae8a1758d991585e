/*
 * Hosts a button bar whose type is resolved at runtime, filling this control with it. If no type
 * is found, or the instance is not a Control implementing ITxButtonBar, a centered label is shown
 * instead. Dispose releases the hosted bar after the base dispose.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;

namespace Vallalia.Kanzlei.Text20
{
	/// <summary>
	/// Wrapper-Klasse zur Anbindung der ITxButtonBar in einen .NET-WindowsForm.
	/// </summary>
	[DesignerCategory ("code")]
	[Description ("Die ButtonBar für den Report")]
	public class ButtonBar20 : Control
	{
		private Kanzlei.Text.ITxButtonBar internalControl;

		/// <summary>
		/// Initialisiert eine neue ButtonBar20.
		/// </summary>
		public ButtonBar20 ()
		{
			bool loaded = false;
			try
			{
				Type type = Kanzlei.Txt.RuntimeLoader.GetTypeButtonBar ();
				if (type == null)
					return;
				// Passing true lets a non-public parameterless constructor be used.
				Control control = Activator.CreateInstance (type, true) as Control;
				this.internalControl = control as Kanzlei.Text.ITxButtonBar;
				if (this.internalControl == null)
					return;
				this.Controls.Add (control);
				control.Dock = DockStyle.Fill;
				loaded = true;
			}
			finally
			{
				// The label is added even when an exception leaves the try block, but that
				// exception still propagates.
				if (!loaded)
				{
					Label label = new Label ();
					label.Text = "ButtonBar konnte nicht geladen werden.";
					label.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
					label.Dock = DockStyle.Fill;
					this.Controls.Add (label);
				}
			}
		}

		internal Kanzlei.Text.ITxButtonBar InternalControl
		{
			get { return this.internalControl; }
		}

		protected override void Dispose (bool disposing)
		{
			base.Dispose (disposing);
			// base.Dispose also disposes child controls, so the hosted bar may already be disposed
			// here, and the IsDisposed check then skips a second Dispose.
			if (disposing && (this.internalControl != null) && !this.internalControl.IsDisposed)
			{
				this.internalControl.Dispose ();
				this.internalControl = null;
			}
		}
	}
}
