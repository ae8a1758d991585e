// Aus den Aufrufern (UnknownPerson.AddVerknuepftePerson) geschrieben.
using System;
using Vallalia.Stamm;

namespace Vallalia.Kanzlei
{
	[Serializable]
	public class VerknuepftePerson : WeiterePerson
	{
		/// <summary>
		/// Die Verknüpfung ist Pflicht.
		/// </summary>
		public VerknuepftePerson(UnknownPerson parent, BereichAdresse adresse, AdressenVerknuepfung verknuepfung)
			: base(parent, adresse)
		{
			if (verknuepfung == null)
				throw new ArgumentNullException("verknuepfung");

			this.Verknuepfung = verknuepfung;
		}

		public AdressenVerknuepfung Verknuepfung
		{
			get; private set;
		}

		/// <summary>
		/// Die Beziehung der Verknüpfung.
		/// </summary>
		public override string Art
		{
			get
			{
				return this.Verknuepfung.Beziehung;
			}
		}
	}
}
