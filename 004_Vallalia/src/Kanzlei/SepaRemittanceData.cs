namespace Vallalia.Kanzlei
{
	/// <summary>
	/// Daten einer SEPA-Überweisung, die ein Aufrufer dem Überweisungsdialog übergibt; der Dialog schreibt die
	/// vom Benutzer bestätigten Werte zurück.
	/// </summary>
	public class SepaRemittanceData
	{
		/// <summary>Name des Zahlungsempfängers.</summary>
		public string PayeeName { get; set; }

		/// <summary>IBAN des Zahlungsempfängers.</summary>
		public string IBAN { get; set; }

		/// <summary>BIC der Bank des Zahlungsempfängers (innerhalb Deutschlands entbehrlich).</summary>
		public string BIC { get; set; }

		/// <summary>Betrag in Euro.</summary>
		public decimal Amount { get; set; }

		/// <summary>Verwendungszweck (höchstens 140 Zeichen).</summary>
		public string PaymtPurpose { get; set; }
	}
}
