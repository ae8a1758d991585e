namespace Vallalia.Security
{
	using System.Windows.Forms;

	public static class AccessDeniedDialog
	{
		/// <summary>
		/// Shows the access-denied form modally over owner with the given message.
		/// </summary>
		public static void ShowDialog(IWin32Window owner, string message)
		{
			AccessDeniedForm.ShowDialog(owner, message);
		}
	}
}
