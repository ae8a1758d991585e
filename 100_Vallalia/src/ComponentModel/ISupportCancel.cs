namespace Vallalia.ComponentModel
{
	public interface ISupportCancel : INotifyStatusChanged
	{
		/// <summary>
		/// Request cancellation of a pending background thread operation.
		/// </summary>
		void Cancel();

 		/// <summary>
 		/// True while an operation is pending, which is what Cancel acts on.
 		/// </summary>
 		bool IsBusy { get; }
	}
}
