/*
 * Contract for a window that is closed down through a single ShutDown call.
 */
namespace Vallalia.Common.Ui.Controls
{
    public interface IBreakoutWindow
    {
        void ShutDown();
    }
}
