/*
 * Handler signature that pairs a sender with StatusChangedEventArgs and is used by
 * INotifyStatusChanged.StatusChanged.
 */
namespace Vallalia.ComponentModel
{
	public delegate void StatusChangedEventHandler(object sender, StatusChangedEventArgs e);
}
