using System.Runtime.InteropServices;

namespace Vallalia.Security
{
	/// <summary>
	/// COM-Schnittstelle von <see cref="ComAgentManager"/> (aus ihm geschrieben): liefert COM-Programmen den
	/// Benutzer-Agenten eines Laufwerks und meldet die Anmeldung bei <see cref="AuthContext"/> an.
	/// </summary>
	[ComVisible(true)]
	public interface IComAgentManager
	{
		IUserAgentCom GetAgent(string Laufwerk, IUserAgentComClient client);
		void Dispose();
		void RegisterAuthCallback();
	}
}
