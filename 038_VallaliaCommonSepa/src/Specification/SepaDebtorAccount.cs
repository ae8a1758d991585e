/*
 * Holds the payer's IBAN, reports it when missing or failing IsIban, and writes it as
 * DbtrAcct/Id/IBAN after ReplaceSpaces with an empty replacement.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using Vallalia.Common.OsTools.Text;

namespace Vallalia.Common.Sepa.Specification
{
	public class SepaDebtorAccount : ISepaValidator
	{
		public string IBAN { get; set; }

		public IEnumerable<SepaValidationMessage> GetValidationMessages()
		{
			if (string.IsNullOrWhiteSpace(IBAN))
				yield return SepaValidationMessage.CreateError("Es muss zwingend eine gültige IBAN-Nummer für den Zahlungspflichtigen übergeben werden.");

			// Runs only when an IBAN was given, so a missing IBAN reports once.
			else if (!IBAN.IsIban(false))
				yield return SepaValidationMessage.CreateError("Es wurde keine gültige IBAN-Nummer für den Zahlungspflichtigen übergeben: " + IBAN);
		}
		
		/// <summary>
		/// Serialization performs no check, so an IBAN that failed validation is still written if
		/// ToXml is called directly.
		/// </summary>
		public XElement ToXml(XNamespace none)
		{
			return new XElement(none + "DbtrAcct",
								new XElement(none + "Id",
													new XElement(none + "IBAN", IBAN.ReplaceSpaces(string.Empty))
								)
				);
		}
	}
}
