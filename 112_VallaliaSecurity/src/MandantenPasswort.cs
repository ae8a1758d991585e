using System;

namespace Vallalia.Security
{
	/// <summary>
	/// Art eines Mandantenkennworts (aus dem Aufrufer <see cref="AuthAgent"/> geschrieben).
	/// <see cref="MandAuth"/> übergibt den Wert als Zahl an Vallalia.Stamm.MandantenPasswort.LoginMandant,
	/// das ihn als MandantPasswortArt liest; die Nummern folgen daher dieser Aufzählung.
	/// </summary>
	public enum MandantenPasswort
	{
		/// <summary>Allgemeines Mandantenkennwort.</summary>
		Allgemein = 0,
		/// <summary>Kennwort für die Finanzbuchhaltung.</summary>
		Fibu = 1,
		/// <summary>Kennwort für die Bilanz.</summary>
		Bilanz = 2,
		/// <summary>Kennwort der Anlagenbuchhaltung (015 AnlagDokumentActivator), geprüft wie das allgemeine.</summary>
		Prophet = Allgemein // guess: no privilege of its own is known
	}
}
