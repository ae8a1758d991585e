/*
 * Model that exposes a settable FocusField name and announces changes through
 * INotifyPropertyChanged.
 */
using System.ComponentModel;

namespace Vallalia.Common.Ui.Utils
{
    public interface IFocusHandlerFocusModel: INotifyPropertyChanged
    {
        string FocusField { get; set; }

    }
}
