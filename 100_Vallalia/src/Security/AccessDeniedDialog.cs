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

		/// <summary>
		/// Shows the form with the general text (068's booking window calls it without one; the text is ours).
		/// </summary>
		public static void ShowDialog(IWin32Window owner)
		{
			ShowDialog(owner, "Sie haben keine Berechtigung für diese Funktion.");
		}
	}
}
