using System.Windows.Forms;

namespace Vallalia.Common
{
	/// <summary>
	/// Finds the control that holds the input focus in a form, so a caller can give it the focus
	/// back after work that moves it (loading a letter into a text control, for example).
	/// </summary>
	public static class FocusManager
	{
		/// <summary>
		/// Follows the active control through nested containers down to the innermost one; null
		/// when nothing inside the container is active.
		/// </summary>
		public static Control FindFocusedControl(Control container)
		{
			Control active = null;
			ContainerControl current = container as ContainerControl;
			while (current != null && current.ActiveControl != null)
			{
				active = current.ActiveControl;
				current = active as ContainerControl;
			}
			return active;
		}
	}
}
