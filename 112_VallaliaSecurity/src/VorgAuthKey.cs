using System;

namespace Vallalia.Security
{
	/// <summary>
	/// Zugangsschlüssel des Passwortsystems für Programmteile eines Vorgangs; sie gelten
	/// je Bereich (aus den Aufrufern <see cref="AuthAgent"/> und AuftragProgrammStarter geschrieben).
	/// </summary>
	public class VorgAuthKey : ProgAuthKey
	{
		internal VorgAuthKey(PasswordKeys key, string programName)
			: base(key, programName)
		{
		}

		/// <summary>
		/// Gibt an, ob die Art der Authentifizierung einen Bereich benötigt.
		/// </summary>
		/// <remarks>
		/// <para>Immer <b>true</b>.</para>
		/// </remarks>
		public override bool NeedsBereich
		{
			get { return true; }
		}

		/// <summary>
		/// Zugangsschlüssel für das Rechnungsmodul.
		/// </summary>
		public static readonly VorgAuthKey Rechnungsmodul =
			new VorgAuthKey(PasswordKeys.Rechnungsmodul, "Rechnungsmodul");
	}
}
