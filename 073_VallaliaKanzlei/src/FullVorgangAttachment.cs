using System;
using Vallalia.ApplicationServices;

namespace Vallalia.Kanzlei
{
	/// <summary>
	/// Ein Vorgangsanhang mit Angaben zum Empfänger.
	/// </summary>
	[Serializable]
	public class FullVorgangAttachment : VorgangAttachment
	{
		/// <summary>Die ID des Postbuchanhangs im <see cref="VorgangAttachment.MdNummer"/></summary>
		public int PostbuchAttId { get; set; }

		/// <summary>Die Adresscode des Empfängers.</summary>
		public string AdresscodeEmpfaenger { get; set; }

		/// <summary>Die Kundennummer des Empfängers.</summary>
		public int KundennummerEmpfaenger { get; set; }

		/// <summary>Die ID des Leistungstyps im <see cref="VorgangAttachment.MdNummer"/>.</summary>
		public int LeistungsTypId { get; set; }

		/// <summary>
		/// Liefert eine textuelle Repräsentation dieser Instanz.
		/// </summary>
		/// <returns>Eine textuelle Repräsentation dieser Instanz.</returns>
		public override String ToString()
		{
			// Example: "Anhang ID 12, Vorgang 4 im Bereich 1, Adresscode: 'A1', KdNr: 1001, Name:
			// 'a.pdf'". A null Adresscode or Name appears as ''.
			return String.Format("Anhang ID {0}, Vorgang {1} im Bereich {2}, Adresscode: '{3}', KdNr: {4}, Name: '{5}'", Id, VorgangId, BereichNr, AdresscodeEmpfaenger, KundennummerEmpfaenger, Name);
		}
	}
}
