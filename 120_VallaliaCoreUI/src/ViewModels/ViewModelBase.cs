using System.Collections.Generic;
using System.Linq;
using Vallalia.Core.UI.Commands;
using Vallalia.Core.UI.Validations.Entities;

namespace Vallalia.Core.UI.ViewModels
{
    /// <summary>
    /// Base of the view models: validation and change tracking from <see cref="ValidationBindable"/>,
    /// an updating flag, and the commands whose CanExecute must be asked again after a change.
    /// </summary>
    public abstract class ViewModelBase : ValidationBindable, IViewModelBase
    {
        private bool _isUpdating;

        /// <summary>
        /// True while the view model is being filled, for instance from its entity.
        /// </summary>
        public bool IsUpdating
        {
            get => _isUpdating;
            set => SetProperty(ref _isUpdating, value);
        }

        /// <summary>
        /// The commands <see cref="NotifyCanExecuteChanged"/> asks again; none here.
        /// </summary>
        public virtual IEnumerable<IDelegateCommand> GetNotifyRequiredCommands() => Enumerable.Empty<IDelegateCommand>();

        /// <summary>
        /// Makes the bound controls ask every command of <see cref="GetNotifyRequiredCommands"/> again
        /// whether it can execute.
        /// </summary>
        public void NotifyCanExecuteChanged()
        {
            foreach (var command in GetNotifyRequiredCommands().Where(x => x != null))
            {
                command.RaiseCanExecuteChanged();
            }
        }
    }
}
