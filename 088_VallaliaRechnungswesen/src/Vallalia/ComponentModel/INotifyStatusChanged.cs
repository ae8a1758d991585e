/*
 * Declares one callback through which implementers receive status-change event data.
 */
namespace Vallalia.ComponentModel
{
    public interface INotifyStatusChanged
    {
        void OnStatusChanged(StatusEventArgs e);
    }
}
