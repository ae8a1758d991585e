using System;
using System.Threading.Tasks;
using Vallalia.Core.UI.Dialogs;
using Vallalia.Core.UI.Validations.Services;

namespace Vallalia.Core.UI.ViewModels
{
    /// <summary>
    /// Represents the base of the IViewModel interface (a BaseViewModel should implement it).
    /// </summary>
    public interface IViewModel : IViewModelBase, IBusy
    {
        /// <summary>
        /// Gets/sets the parent of this ViewModel. Value will be set within the VallaliaMainWindow's constructor.
        /// </summary>
        IViewModel Parent { get; set; }

        /// <summary>
        /// Gets/sets the dialogId to be able to find the according instance in the Vallalia.Core.UI.Services.DialogService's cache.
        /// </summary>
        Guid DialogId { get; set; }
        /// <summary>
        /// Gets the direct dialog owners id
        /// </summary>
        Guid OwnerId { get; }

        /// <summary>
        /// This method needs to be called manually by the to setup the ViewModel (eg. setting up api requests).
        /// </summary>
        Task InitializeAsync();
        /// <summary>
        /// This method is called when a user control gets the GotFocus event (also called the UiLoaded event).
        /// It will only initialize the ViewModel if there was no initialize BEFORE (for example if the view is opend as a modal dialog).
        /// </summary>
        Task OnUiLoaded();
        /// <summary>
        /// This method is called when a user control gets the LostFocus event (also callled the UiUnloaded event).
        /// </summary>
        void OnUiUnloaded();
        /// <summary>
        /// This method is used to validate if the ViewModel can be disposed. If there are any data validation errors the Dispose method elsewhere will not be called.
        /// </summary>
        /// <returns>if the view model can be disposed</returns>
        bool OnUiUnloading();

        /// <summary>
        /// Gets the validation service for model validation support.
        /// </summary>
        IValidationService ValidationService { get; }
        /// <summary>
        /// Gets the VallaliaDialog service for handling dialogs.
        /// </summary>
        IVallaliaDialogService DialogService { get; }

        /// <summary>
        /// Calls manually the SetDialogId() method for all its child IViewModel instances (e.g. if they were created dynamically).
        /// </summary>
        void SetDialogIdToChildren();

        /// <summary>
        /// Calls RaiseDataErrorsChanged() on the <see cref="Parent"/> instance eg. if a child rised a HasErrorsChanged event.
        /// </summary>
        void NotifyHasErrorsChangedWithParent();
    }
}
