/*
 * Results a file dialog can report, None being 0.
 */
namespace Vallalia.Core.UI.Dialogs
{
	public enum VallaliaFileDialogResult
	{
		None = 0,
		OK,
		Cancel,
		Abort,
		Retry,
		Ignore,
		Yes,
		No
	}
}
