namespace Vallalia.Core.UI.ViewModels
{
    /// <summary>
    /// Represents an interface for ViewModels that will be displayed in an List with NextButton/PreviousButton.
    /// </summary>
    public interface IWizardItem : IViewModel
    {
        /// <summary>
        /// Gets the order index in order of how many buttons you press next (next => index++).
        /// </summary>
        int SortIndex { get; }
        /// <summary>
        /// Gets a static text that is displayed on every instance that implements IWizardItem as an explanation of the wizard.
        /// </summary>
        string Explanation { get; }
        /// <summary>
        /// Gets the path to the root icon resource (eg: /Vallalia.Template;component/resources/...).
        /// </summary>
        string HeaderIcon { get; }
        /// <summary>
        /// Gets the header text that should be displayed on the Tab-Item.
        /// </summary>
        string HeaderText { get; }
        /// <summary>
        /// Gets/sets if this wizard item was visited.
        /// </summary>
        bool IsVisited { get; set; }
        /// <summary>
        /// Gets/sets if this wizard item is selected (that means the NextButton/NextButton is clicked).
        /// </summary>
        bool IsSelected { get; set; }
        /// <summary>
        /// Gets if this wizard item can be navigated to the next item (e.g. if there is a next item to navigate to).
        /// </summary>
        bool CanGoToNextItem { get; }
        /// <summary>
        /// Gets if this wizard item can be navigated to the previous item (e.g. if thre is a last item to navigate to).
        /// </summary>
        bool CanGoToPreviousItem { get; }
        /// <summary>
        /// Gets the last IWizardItem that was in selected state (IsSelected == true) whose <see cref="OnWizardItemNavigated"/> method was called.
        /// </summary>
        IWizardItem LastVisitedWizardItem { get; }

        /// <summary>
        /// This method is called when a next/previous button is clicked.
        /// </summary>
        /// <param name="lastVisitedItem">the item that was selected last</param>
        void OnWizardItemNavigated(IWizardItem lastVisitedItem);
        /// <summary>
        /// Resets the properties such as IsVisited/IsSelected/CanGoToNextItem etc.
        /// Usually called when the wizard is opened.
        /// </summary>
        void Reset();
    }
}
