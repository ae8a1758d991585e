namespace Vallalia.Core.UI.ViewModels
{
    /// <summary>
    /// Represents a generic navigation ViewModel that can be navigated with the <see cref="IViewModelNavigationService"/>.
    /// </summary>
    public interface INavigationViewModel : IViewModel
    {
        /// <summary>
        /// Perfoms the actual navigation on the <see cref="IViewModelNavigationService"/> and perfoms e.g. the API requests.
        /// </summary>
        void Initialize();
        /// <summary>
        /// Gets if the ViewModel was initialized.
        /// </summary>
        bool IsInitialized { get; }
        /// <summary>
        /// Sets the given parameters to the ViewModel and initializes it.
        /// </summary>
        /// <typeparam name="T">the type of the object</typeparam>
        /// <param name="entity">the object to be edited</param>
        void SetEntity<T>(T entity);
    }
}
