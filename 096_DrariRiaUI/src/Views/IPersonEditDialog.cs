/*
 * Contract for a person edit dialog to apply its changes, returning a bool.
 */
namespace DrariRia.UI.Views
{
    public interface IPersonEditDialog
    {
        bool ApplyChanges();
    }
}
