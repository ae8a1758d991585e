namespace Vallalia.Core.UI.ViewModels
{
    /// <summary>
    /// Represents a ViewModel that will be used within a VallaliaDialog.
    /// It supports a edit mode and a create mode.
    /// </summary>
    public interface IEditViewModel : IWindowViewModel, ISaveable
    {
        /// <summary>
        /// Gets if the VallaliaDialog opened this ViewModel in edit mode (editing an existing item).
        /// </summary>
        bool IsEditMode { get; }
        /// <summary>
        /// Gets if the VallaliaDialog opened this ViewModel in create mode (creating a new item).
        /// </summary>
        bool IsCreateMode { get; }
        /// <summary>
        /// Gets if the VallaliaDialog enables/disables editting functionalities of this ViewModel.
        /// </summary>
        bool IsEditable { get; }
    }
}
