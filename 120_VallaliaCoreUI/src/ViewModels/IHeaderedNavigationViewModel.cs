using System;

namespace Vallalia.Core.UI.ViewModels
{
    /// <summary>
    /// Represents a ViewModel that should be opened with a <see cref="IViewModelNavigationService"/> with its Header property set.
    /// </summary>
    /// <typeparam name="T">the type of the entity that should be set for editing</typeparam>
    public interface IHeaderedNavigationViewModel<T> : IViewModel
    {
        /// <summary>
        /// Gets/sets the Header text when displayd in a Tab-Header.
        /// </summary>
        string Header { get; set; }

        /// <summary>
        /// Gets if this instance was initialized (will become true, when <see cref="SetEntity(T)"/> was called).
        /// </summary>
        bool IsInitialized { get; }

        /// <summary>
        /// Sets the entity of which properties should be editted by this ViewModel.
        /// </summary>
        /// <param name="entity">the entity to edit</param>
        void SetEntity(T entity);

        /// <summary>
        /// A Function that returns the associated item on which this ViewModel was opended.
        /// The actual object is obtained by <see cref="SetEntity"/> as a method argument. Therefore you need to pass the same object
        /// for both <see cref="SetEntity"/> and <see cref="GetCurrentItemFunction"/> to satisfy this rule.
        /// <remarks>
        /// It is used by the <see cref="IViewModelNavigationService"/> to be able to check if there is already an instance open for the associated item.
        /// </remarks>
        /// </summary>
        Func<object> GetCurrentItemFunction { get; }
    }
}
