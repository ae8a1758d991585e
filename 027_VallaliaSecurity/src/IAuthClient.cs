namespace Vallalia.Security
{
	/// <summary>
	/// Represents a an authentication client.
	/// </summary>
	public interface IAuthClient
	{
		/// <summary>
		/// Gets the client's process ID.
		/// </summary>
		int ProcessId { get; }

		/// <summary>
		/// Gets the client's session ID.
		/// </summary>
		int SessionId { get; }

		/// <summary>
		/// Friendly name of the clienst.
		/// </summary>
		string Name { get; }

		/// <summary>
		/// Keeps the session alive.
		/// </summary>
		void Ping();

		/// <summary>
		/// Signalize user change.
		/// </summary>
		void OnLoggedInUserChanged(UserChangedEventArgs e);

		/// <summary>
		/// Asks the client to terminate gracefully.
		/// </summary>
		[System.Runtime.Remoting.Messaging.OneWay()]
		void RequestQuit();

		/// <summary>
		/// Signalize imminent server closing.
		/// </summary>
		[System.Runtime.Remoting.Messaging.OneWay()]
		void OnServerClosing();

		/// <summary>
		/// Gets the name of the client's executable.
		/// </summary>
		string ExecutableName { get; }
	}
}
