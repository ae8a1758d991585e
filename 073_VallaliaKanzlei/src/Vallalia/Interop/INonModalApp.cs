namespace Vallalia.Interop
{
	/// <summary>
	/// A program module that is opened without a modal dialog (checklist, letters, invoices, ...)
	/// and may still be open when its owner form wants to close.
	/// </summary>
	public interface INonModalApp
	{
		/// <summary>
		/// True while the module still has a window open.
		/// </summary>
		// guess: the running state is the only thing the manager needs to ask for
		bool IsRunning { get; }
	}
}
