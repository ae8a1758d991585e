using System;

namespace Vallalia.Stamm.Kanzlei
{
	/// <summary>
	/// Wird ausgelöst, wenn ein Mandantenauftrag (Adresscode, Auftragscode, Veranlagungszeitraum) in der Vorgangsdatenbank fehlt.
	/// </summary>
	[Serializable]
	public class MandantenAuftragNotFoundException : Exception
	{
		public MandantenAuftragNotFoundException(string adresscode, string auftragscode, MonatJahr vzr)
			: base(string.Format("Der Mandantenauftrag {0}/{1} für {2} wurde nicht gefunden.", auftragscode, vzr, adresscode))
		{
			Adresscode = adresscode;
			Auftragscode = auftragscode;
			VZR = vzr;
		}

		public string Adresscode { get; }

		public string Auftragscode { get; }

		public MonatJahr VZR { get; }
	}
}
