/*
 * A single IsStatic flag shared by every sortable item, including IMasterItem.
 */
namespace Vallalia.Common.Ui.Interfaces
{
    public interface ISortableItem
    {
        bool IsStatic { get; }
    }
}
