namespace Vallalia.Core.UI.Dialogs
{
	/// <summary>
	/// Values match VallaliaDialogDefaultButton, Button1 being 0.
	/// </summary>
	public enum VallaliaDialogResult
	{
		Button1 = 0,
		Button2,
		Button3,
		Button4
	}
}
