/*
 * Which of the four dialog buttons is default, Button1 being 0.
 */
namespace Vallalia.Core.UI.Dialogs
{
	public enum VallaliaDialogDefaultButton
	{
		Button1=0,
		Button2,
		Button3,
		Button4,
	}
}
