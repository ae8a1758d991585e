using Vallalia.Lizenzen;

namespace Vallalia.Security
{
	/// <summary>
	/// Web-Lizenzen, die ISecurityRepository.CheckWebLizenz als featureId prüft (abgeleitet aus dem
	/// Aufrufer 066 OposBelegSearchViewModel). CheckWebLizenz castet die Nummer auf <see cref="WebFeatureId"/>, daher die
	/// Nummern von dort. Vermutung: RE = Rechnungswesen (Fibu), KR = die OPOS-Suche.
	/// </summary>
	public enum VallaliaWebLizenzen
	{
		RE = WebFeatureId.Fibu,
		KR = WebFeatureId.OposSuche
	}
}
