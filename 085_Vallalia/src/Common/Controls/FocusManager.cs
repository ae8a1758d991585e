using System;
using System.Windows.Forms;

namespace Vallalia.Common.Controls
{
	/// <summary>
	/// Keeps the focus while a preview is loaded: preview handlers and the web browser may take activation and focus
	/// when they open a file. Remembers the active form's focused control and gives the focus back on Dispose.
	/// </summary>
	internal sealed class FocusManager : IDisposable
	{
		private readonly Form form;
		private readonly Control focused;
		private readonly bool wasActive;

		public FocusManager(Form form)
		{
			this.form = form;
			if (form != null)
			{
				wasActive = Form.ActiveForm == form;
				Control control = form.ActiveControl;
				ContainerControl container = control as ContainerControl;
				while (container != null && container.ActiveControl != null)
				{
					control = container.ActiveControl;
					container = control as ContainerControl;
				}
				focused = control;
			}
		}

		public void Dispose()
		{
			if (form == null || form.IsDisposed || !wasActive)
			{
				return;
			}
			if (Form.ActiveForm != form)
			{
				form.Activate();
			}
			if (focused != null && !focused.IsDisposed && focused.CanFocus && !focused.Focused)
			{
				focused.Focus();
			}
		}
	}
}
