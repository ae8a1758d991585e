using System.Collections.Generic;
using System.ComponentModel;
using Vallalia.Core.UI.Commands;
using Vallalia.Core.UI.Validations.Entities;

namespace Vallalia.Core.UI.ViewModels
{
    /// <summary>
    /// Represents the base of the IViewModelBase interface (a BaseViewModelBase should implement it).
    /// </summary>
    public interface IViewModelBase : IValidationBindable, INotifyDataErrorInfo, IBindable
    {
        /// <summary>
        /// Gets/sets if the ViewModel is currently updating a value. It is used to do all youre property updates at once and then escape this state to reset the MainControl.
        /// </summary>
        bool IsUpdating { get; set; }
        /// <summary>
        /// Gets all commands that are in youre ViewModel and are of type <see cref="IDelegateCommand"/>
        /// </summary>
        IEnumerable<IDelegateCommand> GetNotifyRequiredCommands();
    }
}
