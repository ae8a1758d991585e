/*
 * Lets a view model receive a reference to a WindowBase window through SetWindow.
 */
namespace Vallalia.Common.Ui
{
    public interface IWindowBaseViewModel
    {
        void SetWindow(WindowBase window);
    }
}
