/*
 * Optional initiating party of the group header, carrying only a name. A blank name produces no
 * InitgPty element at all. A long name is cut to 70 characters on output and reported only as
 * information.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using Vallalia.Common.OsTools.Text;
using Vallalia.Common.Sepa.Utilities;

namespace Vallalia.Common.Sepa.Specification
{
    public class SepaInitiatingParty : ISepaValidator
    {
        internal SepaInitiatingParty()
        {
        }

        public string Name { get; set; }

        public XElement ToXml(XNamespace none)
        {
            if (string.IsNullOrWhiteSpace(Name))
            {
                return null;
            }

            return
                new XElement(none + "InitgPty",
                    new XElement(none + "Nm", Name.AsRestrictedText().AsMaxLength(70)));
        }

        public IEnumerable<SepaValidationMessage> GetValidationMessages()
        {
            // This is information level, so an 80-character name still lets the document be built,
            // and the written name is trimmed by AsMaxLength(70).
            if (string.IsNullOrWhiteSpace(Name) == false && Name.Length > 70)
            {
                yield return
                    SepaValidationMessage.CreateInformation(
                        $"Der Name für den Auftraggeber der Lastschrift ist zu lang und wird nach 70 Zeichen abgeschnitten: {Name}");
            }
        }
    }
}
