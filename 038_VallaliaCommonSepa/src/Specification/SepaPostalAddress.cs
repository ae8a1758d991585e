/*
 * Postal address with a country code and free address lines, written as PstlAdr. Nothing is
 * written when all lines are blank and no country is set. Otherwise the country is cut to two
 * characters and upper-cased, and at most two non-blank lines are written, each cut to 70
 * characters.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Vallalia.Common.OsTools.Text;
using Vallalia.Common.Sepa.Utilities;

namespace Vallalia.Common.Sepa.Specification
{
    public class SepaPostalAddress : ISepaValidator
    {
        public SepaPostalAddress()
        {
            AdressLines = new List<string>(2);
        }

        public List<string> AdressLines { get; }

        public string CountryCode { get; set; }

        public XElement GetXml(XNamespace none)
        {
            // For example, lines {"", " "} with a null CountryCode return null, so an enclosing
            // XElement leaves PstlAdr out.
            if ((AdressLines.Count(x => string.IsNullOrWhiteSpace(x) == false) == 0) && string.IsNullOrWhiteSpace(CountryCode))
            {
                return null;
            }

            return new XElement(none + "PstlAdr",
                SepaHelper.AsNoneEmptyXElement(CountryCode?.AsMaxLength(2).ToUpper(), none + "Ctry"),
                AdressLines.Where(x => string.IsNullOrWhiteSpace(x) == false).Take(2)
                    .Select(x => new XElement(none + "AdrLine", x.AsRestrictedText().AsMaxLength(70)))
                );
        }

        public IEnumerable<SepaValidationMessage> GetValidationMessages()
        {
            // There are no checks, so the address never produces messages.
            yield break;
        }
    }
}
