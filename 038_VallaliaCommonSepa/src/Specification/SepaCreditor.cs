/*
 * Writes the payee as a Cdtr element with name and postal address, and reports a missing name plus
 * any address messages.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using Vallalia.Common.OsTools.Text;
using Vallalia.Common.Sepa.Utilities;

namespace Vallalia.Common.Sepa.Specification
{
	public class SepaCreditor : ISepaValidator
	{
		public SepaCreditor()
		{
			PostalAddress = new SepaPostalAddress();
		}

		public string Name { get; set; }

		public SepaPostalAddress PostalAddress { get; }

		public XElement ToXml(XNamespace none)
		{
			// A null Name yields an empty Nm rather than an exception, because AsRestrictedText
			// returns an empty string for null; only validation flags it.
			return new XElement(none + "Cdtr",
				new XElement(none + "Nm", Name.AsRestrictedText().AsMaxLength(70)),
				PostalAddress.GetXml(none)
			);
		}

		public IEnumerable<SepaValidationMessage> GetValidationMessages()
		{
			if (string.IsNullOrWhiteSpace(Name))
				yield return SepaValidationMessage.CreateError("Es muss zwingend ein Name für den Zahlungsempfänger angegeben werden.");

			foreach (var validationMessage in PostalAddress.GetValidationMessages())
				yield return validationMessage;
		}
	}
}
