namespace Vallalia.Security
{
	/// <summary>
	/// Stripped Sachbearbeiter information.
	/// </summary>
	public interface IAccessSachbearbeiter
	{
		/// <summary>
		/// Gets the Sb number.
		/// </summary>
		int Nummer { get; }

		/// <summary>
		/// Gets the Sb account's friendly name.
		/// </summary>
		string Name { get; }

		/// <summary>
		/// Gets a string <c>sid\tname</c>.
		/// </summary>
		string NummerName { get; }
	}
}
