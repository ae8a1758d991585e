/*
 * Describes the payee's bank and writes it as CdtrAgt, passing a set BIC through AsBic. The flag
 * given at construction decides what happens when the BIC is missing: the element is dropped, or
 * written with an Othr/Id of NOTPROVIDED.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using Vallalia.Common.OsTools.Text;

namespace Vallalia.Common.Sepa.Specification
{
	public class SepaCreditorAgent : ISepaValidator
	{
		private readonly bool _xmlRequired;

		public SepaCreditorAgent(bool xmlRequired)
		{
			_xmlRequired = xmlRequired;
		}

		public string BIC { get; set; }

		public string OtherIdentification { get; set; }

		public XElement ToXml(XNamespace none)
		{
			// With the flag false and a blank BIC, this returns null and the parent XElement
			// leaves CdtrAgt out.
			if (string.IsNullOrWhiteSpace(BIC) && !_xmlRequired)
				return null;

			if (string.IsNullOrWhiteSpace(BIC))
			{
				return new XElement(none + "CdtrAgt",
					                new XElement(none + "FinInstnId",
						                             new XElement(none + "Othr", new XElement(none + "Id", "NOTPROVIDED"))
						)
				);
			}

			return new XElement(none + "CdtrAgt",
				new XElement(none + "FinInstnId",
					new XElement(none + "BIC", BIC.AsBic())
				)
			);
		}

		public IEnumerable<SepaValidationMessage> GetValidationMessages()
		{
			// A blank BIC passes; only a non-blank value failing IsBic is reported.
			if (!string.IsNullOrWhiteSpace(BIC) && !BIC.IsBic())
				yield return SepaValidationMessage.CreateError("Es muss zwingend eine BIC für die Bank des Zahlungsempfängers angegeben werden.");

			// ToXml never writes OtherIdentification, so any value is reported as an error rather
			// than being dropped.
			if (!string.IsNullOrWhiteSpace(OtherIdentification))
				yield return SepaValidationMessage.CreateError("OtherIdentification wird derzeit nicht unterstützt.");
		}
	}
}
