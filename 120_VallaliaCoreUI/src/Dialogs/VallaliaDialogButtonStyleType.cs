/*
 * Visual styles a dialog button can take, Default being 0.
 */
namespace Vallalia.Core.UI.Dialogs
{
	public enum VallaliaDialogButtonStyleType
	{
		Default = 0,
		PrimaryButton,
		SecondaryButton,
		TertiaryButton
	}
}
