// Aus den Aufrufern (UnknownPerson, BankPerson, FinanzamtPerson) geschrieben.
using System;
using Vallalia.Stamm;

namespace Vallalia.Kanzlei
{
	/// <summary>
	/// Eine weitere, einer beteiligten Person zugeordnete Adresse (Bank, Finanzamt, Gemeinde,
	/// verknüpfte Person).
	/// </summary>
	[Serializable]
	public abstract class WeiterePerson : UnknownPerson
	{
		/// <summary>
		/// Die Adresse wird mit einer eigenen Adresszuordnung im Bereich der Adresse geführt.
		/// </summary>
		protected WeiterePerson(UnknownPerson parent, BereichAdresse adresse)
			: base(adresse, new NotizAdresse { BereichNr = adresse == null ? 0 : adresse.BereichNr, Adresscode = adresse == null ? null : adresse.Adresscode })
		{
			if (parent == null)
				throw new ArgumentNullException(nameof(parent));

			this.Parent = parent;
		}

		/// <summary>
		/// Die Person, der diese Adresse zugeordnet ist.
		/// </summary>
		public UnknownPerson Parent { get; private set; }

		/// <summary>
		/// Art der Zuordnung zur Anzeige.
		/// </summary>
		public abstract string Art { get; }
	}
}
