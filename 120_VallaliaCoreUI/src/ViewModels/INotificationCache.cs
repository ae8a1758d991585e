using System.Collections.Generic;

namespace Vallalia.Core.UI.ViewModels
{
    /// <summary>
    /// Represents an interface for notification caching for the IViewModel.
    /// Usually used with the NotifyRequiredCommands property and <see cref="IViewModel.RaiseCanExecuteChanged"/> method to call the 
    /// RaiseCanExecuteChanged on all the commands that are using the property as CanExecuteProperty.
    /// </summary>
    public interface INotificationCache
    {
        /// <summary>
        /// Registers the propertyName (and all it dependent child propertyNames).
        /// Because there is no way to find the child properties because the propertyName is just passed as a string.
        /// Therefore this method needs to be called in the constructor for all views.
        /// </summary>
        /// <param name="propertyNameOfNotifyingProperty">the name of the property that raises a PropertyChanged event</param>
        /// <param name="propertyNameToNotify">the name of the property that is registered to be notifed as well (ususally named dependentChildProperty)</param>
        void AddPropertyNameToNotify(string propertyNameOfNotifyingProperty, string propertyNameToNotify);

        /// <summary>
        /// Returns the collection of associated property names to notify about property changes for the given property name.
        /// </summary>
        /// <param name="propertyName">the name of the property</param>
        IEnumerable<string> GetPropertyNamesToNotify(string propertyName);
    }
}
