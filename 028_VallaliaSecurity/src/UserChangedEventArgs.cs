using System;

namespace Vallalia.Security
{
	/// <summary>
	/// Der angemeldete Benutzer eines Installationslaufwerks hat gewechselt; <see cref="Account"/> ist null nach dem Abmelden.
	/// </summary>
	[Serializable]
	public class UserChangedEventArgs : EventArgs
	{
		public UserChangedEventArgs(string laufwerk, long standardFirmaId, IAccount account)
		{
			Laufwerk = laufwerk;
			StandardFirmaId = standardFirmaId;
			Account = account;
		}

		public string Laufwerk { get; private set; }

		public long StandardFirmaId { get; private set; }

		public IAccount Account { get; private set; }
	}
}
