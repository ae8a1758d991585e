/*
 * Holds the payee's IBAN, validates presence and then format, and writes it as CdtrAcct/Id/IBAN
 * after ReplaceSpaces with an empty replacement.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using Vallalia.Common.OsTools.Text;

namespace Vallalia.Common.Sepa.Specification
{
	public class SepaCreditorAccount : ISepaValidator
	{
		public string IBAN { get; set; }

		/// <summary>
		/// ToXml performs no checks; in the credit-transfer export, validation errors stop the
		/// process before this is reached.
		/// </summary>
		public XElement ToXml(XNamespace none)
		{
			return new XElement(none + "CdtrAcct",
								new XElement(none + "Id",
													new XElement(none + "IBAN", IBAN.ReplaceSpaces(string.Empty))
								)
				);
		}

		public IEnumerable<SepaValidationMessage> GetValidationMessages()
		{
			// The format check runs only when an IBAN was given, so an empty IBAN yields one error.
			if (string.IsNullOrWhiteSpace(IBAN))
				yield return SepaValidationMessage.CreateError("Es muss zwingend eine gültige IBAN-Nummer für den Zahlungsempfänger übergeben werden.");

			else if (!IBAN.IsIban(false))
				yield return SepaValidationMessage.CreateError("Es wurde keine gültige IBAN-Nummer für den Zahlungsempfänger übergeben: " + IBAN);
		}
	}
}
