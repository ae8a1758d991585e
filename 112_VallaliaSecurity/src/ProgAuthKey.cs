using System;

namespace Vallalia.Security
{
	/// <summary>
	/// Zugangsschlüssel des Passwortsystems für einen Programmteil (aus den Aufrufern
	/// <see cref="AuthAgent"/>, <see cref="InternalAuth"/> und <see cref="CentralAuthKey"/> geschrieben).
	/// </summary>
	public abstract class ProgAuthKey
	{
		/// <summary>
		/// Kennwortarten des zentralen Passwortsystems; der Wert wird als Zahl an die
		/// Kennwortprüfung übergeben.
		/// </summary>
		/// <remarks>guess: die Nummern zeigt der Code nicht; fortlaufend ab 1 vergeben.</remarks>
		public enum PasswordKeys
		{
			ZentraleStammdaten = 1,
			Programmupdate = 2,
			Datenuebernahme = 3,
			ErstellenArchiv = 4,
			Zeitkonto = 5,
			InfoSystem = 6,
			Kontenausschlussliste = 7,
			FibuDokLoeschen = 8,
			Rechnungsmodul = 9
		}

		private readonly PasswordKeys key;
		private readonly string programName;

		/// <param name="key">Die Kennwortart.</param>
		/// <param name="programName">Der Name des Programmteils.</param>
		protected internal ProgAuthKey(PasswordKeys key, string programName)
		{
			this.key = key;
			this.programName = programName;
		}

		/// <summary>Die Kennwortart.</summary>
		public PasswordKeys Key
		{
			get { return key; }
		}

		/// <summary>Der Name des Programmteils.</summary>
		public string ProgramName
		{
			get { return programName; }
		}

		/// <summary>
		/// Die Berechtigung, die anstelle des Kennworts den Zugang erteilt, oder null
		/// (dann entscheidet immer das Kennwort).
		/// </summary>
		public virtual Privilege Privilege
		{
			get { return null; }
		}

		/// <summary>
		/// Gibt an, ob die Art der Authentifizierung einen Bereich benötigt.
		/// </summary>
		public abstract bool NeedsBereich { get; }

		/// <summary>Liefert den Namen des Programmteils.</summary>
		public override string ToString()
		{
			return programName;
		}
	}
}
