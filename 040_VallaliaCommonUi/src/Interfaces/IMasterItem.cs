/*
 * Sortable list item that adds a selection state, hidden and has-data flags, and a Name.
 */
namespace Vallalia.Common.Ui.Interfaces
{
    public interface IMasterItem: ISortableItem
    {
        bool IsSelected { get; set; }

        bool IsHidden { get; }

        bool HasData { get; }

        string Name { get; }
    }
}
