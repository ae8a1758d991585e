using System.Collections.Generic;
using System.Xml.Linq;
using Vallalia.Common.OsTools.Text;

namespace Vallalia.Common.Sepa.Specification
{
	/// <summary>
	/// Repräsentiert die Bank des Zahlungspflichtigen.
	/// </summary>
	public class SepaDebtorAgent : ISepaValidator
	{
	    /// <summary>
	    /// Collectors pass true, so the debtor bank block is always written there.
	    /// </summary>
	    private readonly bool _xmlRequired;

	    /// <summary>
	    /// In Validation Message Documentation:
	    ///Payer’s bank BIC. Where the payer’s bank BIC is not available, 
	    ///Payers bank never knew the BIC, payers bank closed their BIC registration, 
	    ///payers bank has gone out of business, payers bank has not yet issued a BIC resulting in “NOTPROVIDED” as the default value.
	    /// </summary>
	    public SepaDebtorAgent(bool xmlRequired)
	    {
	        _xmlRequired = xmlRequired;
	    }

        /// <summary>
	    /// Eindeutige Identifikation.
	    /// </summary>
	    public string BIC { get; set; }

		/// <summary>
		/// Identifikation der Bank, sofern keine BIC angegeben ist.
		/// </summary>
		public string OtherIdentification { get; set; }

		/// <summary>
		/// Exportiert den "DbtrAgt"-Block zur Identifizierung der Bank des Zahlungspflichtigen.
		/// </summary>
		public XElement ToXml(XNamespace none)
		{
		    // With no BIC and not required, null omits the element from the parent.
		    if (string.IsNullOrWhiteSpace(BIC) && !_xmlRequired)
		        return null;

			if (string.IsNullOrWhiteSpace(BIC))
			{
				// Placeholder for an unknown payer bank; the BIC format is not checked in this
				// branch.
				return new XElement(none + "DbtrAgt",
					                new XElement(none + "FinInstnId",
						                             new XElement(none + "Othr", new XElement(none + "Id", "NOTPROVIDED"))
						)
				);
			}

			// The BIC is normalized by AsBic before writing.
			return new XElement(none + "DbtrAgt",
				new XElement(none + "FinInstnId",
					new XElement(none + "BIC", BIC.AsBic())
				)
			);
		}

		/// <summary>
		/// Validiert den SEPA-Datensatz.
		/// </summary>
		/// <returns>Validierungsmeldungen.</returns>
		public IEnumerable<SepaValidationMessage> GetValidationMessages()
		{
			// An empty BIC is valid here because export falls back to the placeholder or omits the
			// block.
			if (!string.IsNullOrWhiteSpace(BIC) && !BIC.IsBic())
				yield return SepaValidationMessage.CreateError("Es muss zwingend eine gültige BIC für die Bank des Zahlungspflichtigen angegeben werden.");

			// Any value is an error, since only BIC or NOTPROVIDED can be exported.
			if (!string.IsNullOrWhiteSpace(OtherIdentification))
				yield return SepaValidationMessage.CreateError("OtherIdentification wird derzeit nicht unterstützt.");
		}
	}
}
