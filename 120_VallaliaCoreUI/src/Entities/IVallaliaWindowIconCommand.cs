/*
 * Pairs an ICommand with an Icon string and a Tooltip, all of them settable.
 */
using System.Runtime.CompilerServices;
using System.Windows.Input;

namespace Vallalia.Core.UI.Entities
{
    public interface IVallaliaWindowIconCommand
    {
        ICommand IconCommand { get; set; }
        string Icon { get; set; }
        string Tooltip { get; set; }
    }
}
