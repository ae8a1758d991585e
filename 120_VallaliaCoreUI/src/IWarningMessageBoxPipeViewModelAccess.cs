/*
 * Internal interface exposing an ISavingEditViewModel through a read-only property.
 */
using Vallalia.Core.UI.ViewModels;

namespace Vallalia.Core.UI
{
    internal interface IWarningMessageBoxPipeViewModelAccess
    {
        ISavingEditViewModel SavingEditViewModel { get; }
    }
}
