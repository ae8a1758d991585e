/*
 * Represents the payer, written as a Dbtr element with name, postal address and an optional
 * identification. Payment collectors and direct-debit transactions both use it. Only the name and
 * the address are validated.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using Vallalia.Common.OsTools.Text;
using Vallalia.Common.Sepa.Utilities;

namespace Vallalia.Common.Sepa.Specification
{
	/// <summary>
	/// Repräsentiert den Zahlungspflichtigen.
	/// </summary>
	public class SepaDebtor : ISepaValidator
	{
		public SepaDebtor()
		{
			PostalAddress = new SepaPostalAddress();
		}

		/// <summary>
		/// Eindeutige Identifikation.
		/// </summary>
		public string Identification { get; set; }

		/// <summary>
		/// Name des Zahlungspflichtigen.
		/// </summary>
		public string Name { get; set; }
        
		/// <summary>
		/// Postanschrift.
		/// </summary>
		public SepaPostalAddress PostalAddress { get; }
        
		/// <summary>
		/// Exportiert den Debtor-Block -> Identifizierung Zahlungspflichtiger.
		/// </summary>
		public XElement ToXml(XNamespace none)
		{
			// Name is filtered by AsRestrictedText, so null becomes empty. Identification goes to
			// SepaHelper.AsNoneEmptyXElement and is not checked by GetValidationMessages.
			return new XElement(none + "Dbtr",
				new XElement(none + "Nm", Name.AsRestrictedText().AsMaxLength(70)),
				PostalAddress.GetXml(none),
				SepaHelper.AsNoneEmptyXElement(Identification, none + "Id")
			);
		}

		/// <summary>
		/// A missing name is reported before any address messages.
		/// </summary>
		public IEnumerable<SepaValidationMessage> GetValidationMessages()
		{
			if (string.IsNullOrWhiteSpace(Name))
				yield return SepaValidationMessage.CreateError("Es muss zwingend ein Name für den Zahlungspflichtigen angegeben werden.");

			foreach (var validationMessage in PostalAddress.GetValidationMessages())
				yield return validationMessage;
		}
	}
}
