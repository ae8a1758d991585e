/*
 * Describes one dialog button: the command it runs with its parameter, its text and tooltip, and
 * its style, which is Default unless set.
 */
using System.Windows.Input;

namespace Vallalia.Core.UI.Dialogs
{
	public sealed class VallaliaDialogCommandWrapper
	{
		public ICommand ButtonCommand { get; set; }
		public object ButtonCommandParameter { get; set; }
		public string ButtonText { get; set; }
		public string ButtonTooltip { get; set; }
		public VallaliaDialogButtonStyleType ButtonStyle { get; set; } = VallaliaDialogButtonStyleType.Default;
	}
}
