/*
 * How many buttons a dialog shows, from none to four.
 */
namespace Vallalia.Core.UI.Dialogs
{
	public enum VallaliaDialogButtons
	{
		NoButton,
		Button1, 
		Button1And2,
		Button1And2And3,
		Button1And2And3And4
	}
}
