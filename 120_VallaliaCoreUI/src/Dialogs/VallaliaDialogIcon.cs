/*
 * Dialog icon kinds; aliases such as Hand, Stop and Error share one value and therefore compare
 * equal.
 */
namespace Vallalia.Core.UI.Dialogs
{
	public enum VallaliaDialogIcon
	{
		None = 0,
		Hand = 0x00000010,
		Stop = 0x00000010,
		Error = 0x00000010,
		Question = 0x00000020,
		Exclamation = 0x00000030,
		Warning = 0x00000030,
		Asterisk = 0x00000040,
		Information = 0x00000040,
	}
}
