/*
 * Common base for SEPA payment documents. It owns the group header, leaves building the XDocument
 * to subclasses, and writes that document to a file. Its validation yields the header's messages,
 * and subclasses extend this by overriding.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Linq;

namespace Vallalia.Common.Sepa.Specification
{
    public abstract class SepaPaymentTypeBase : ISepaValidator
    {
        protected SepaPaymentTypeBase()
        {
            GroupHeader = new SepaGroupHeader();
        }

        public SepaGroupHeader GroupHeader { get; }

        public abstract XDocument GetXmlDocument();

        public void SaveXmlToFile(string fileName, bool allowOverwrite)
        {
            if (fileName == null) throw new ArgumentNullException("fileName");
            try
            {
                // The document is built before the file is touched, so a validation failure leaves
                // any existing file in place.
                var document = GetXmlDocument();

                // Without allowOverwrite, an existing file makes FileMode.CreateNew throw an
                // IOException, which is wrapped below as a SepaException.
                if (allowOverwrite && File.Exists(fileName))
                {
                    File.Delete(fileName);
                }

                // Output is UTF-8 without a byte order mark, indented, with CRLF line breaks.
                // CheckCharacters rejects characters that XML does not allow.
                var settings = new XmlWriterSettings
                {
                    CheckCharacters = true,
                    CloseOutput = true,
                    ConformanceLevel = ConformanceLevel.Document,
                    Encoding = new UTF8Encoding(false),
                    Indent = true,
                    NewLineChars = "\r\n",
                    NewLineHandling = NewLineHandling.Replace
                };

                using (var stream = new FileStream(fileName, FileMode.CreateNew))
                {
                    using (var writer = XmlWriter.Create(stream, settings))
                    {
                        document.Save(writer);
                    }
                }
            }
            catch (SepaException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new SepaException("Es ist ein Fehler beim Speichern der SEPA-Datei aufgetreten: " + fileName, ex);
            }
        }

        public virtual IEnumerable<SepaValidationMessage> GetValidationMessages()
        {
            foreach (var validationMessage in GroupHeader.GetValidationMessages())
            {
                yield return validationMessage;
            }
        }
    }
}
