// Aus den Aufrufern (UnknownPerson.AddGemeinde) geschrieben.
using System;
using Vallalia.Stamm;

namespace Vallalia.Kanzlei
{
	[Serializable]
	public class GemeindePerson : WeiterePerson
	{
		/// <summary>
		/// Das Kassenzeichen ist Pflicht.
		/// </summary>
		public GemeindePerson(UnknownPerson parent, BereichAdresse adresse, MandantenKassenzeichen kassenzeichen)
			: base(parent, adresse)
		{
			if (kassenzeichen == null)
				throw new ArgumentNullException("kassenzeichen");

			this.Kassenzeichen = kassenzeichen;
		}

		public MandantenKassenzeichen Kassenzeichen
		{
			get; private set;
		}

		public override string Art
		{
			get
			{
				return "Gemeinde";
			}
		}
	}
}
