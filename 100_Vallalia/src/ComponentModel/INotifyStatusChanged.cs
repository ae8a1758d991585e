namespace Vallalia.ComponentModel
{
	/// <summary>
	/// Base of ISupportCancel, so every cancellable operation also raises StatusChanged.
	/// </summary>
	public interface INotifyStatusChanged
	{
		/// <summary>
		/// Occurs when the Status of the background task is changed.
		/// </summary>
		event StatusChangedEventHandler StatusChanged;
	}
}
