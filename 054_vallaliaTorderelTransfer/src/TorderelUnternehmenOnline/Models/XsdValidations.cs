/*
 * Extension methods that check an XDocument against embedded XSD schema pairs, one pair for
 * documents and one for ledgers, and return the schema errors. Each method loads a main schema and
 * a types schema from assembly resources into a fresh XmlSchemaSet. It then runs
 * XDocument.Validate with a callback that collects only Error-severity events, and afterwards
 * yields the collected list. Because both methods are iterators, nothing runs until enumeration
 * starts, not even the null check. Each new enumeration reloads the schemas and validates again.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;

namespace vallalia.TorderelTransfer.TorderelUnternehmenOnline.Models
{
    public static class XsdValidations
    {
        public static IEnumerable<TorderelXmlSchemaException> ValidateTorderelDocumentXml(this XDocument document)
        {
            if (document == null)
            {
                throw new ArgumentNullException(nameof(document));
            }

            var xmlSchemaSet = new XmlSchemaSet();
            var assembly = Assembly.GetExecutingAssembly();

            var beleg = "vallalia.TorderelTransfer.Resources.Document_v040.xsd";
            // A missing resource gives a null stream, which is turned into an
            // InvalidOperationException before any reader is built.
            using (var belegReader = new XmlTextReader(assembly.GetManifestResourceStream(beleg) ??
                                                throw new InvalidOperationException()))
            {
                // Add reads the schema through the reader right away, so the reader can be
                // disposed as soon as this block ends.
                xmlSchemaSet.Add("http://xml.torderel.de/bedi/tps/document/v04.0", belegReader);
            }

            var datenstatz = "vallalia.TorderelTransfer.Resources.Document_types_v040.xsd";
            using (var datenstatzReader = new XmlTextReader(assembly.GetManifestResourceStream(datenstatz) ??
                                                     throw new InvalidOperationException()))
            {
                xmlSchemaSet.Add("http://xml.torderel.de/DD/DE/bedi/tps/document/v040", datenstatzReader);
            }

            List<TorderelXmlSchemaException> result = new List<TorderelXmlSchemaException>();

            // Passing a handler keeps Validate from throwing on the first problem, so one pass
            // gathers all errors; warnings are dropped.
            document.Validate(xmlSchemaSet, (o, e) =>
            {
                if (e.Severity == XmlSeverityType.Error)
                {
                    // Every error from this method carries the fixed file name document.xml,
                    // whatever the document came from.
                    result.Add(new TorderelXmlSchemaException("document.xml", e.Message, e.Exception));
                }
            });

            // Errors are yielded only once validation has finished, so an empty sequence means the
            // document passed.
            foreach (var error in result)
            {
                yield return error;
            }
        }

        
        /// <summary>
        /// This has the same deferred behaviour as ValidateTorderelDocumentXml. When no filename is
        /// given, each reported error carries a null file name.
        /// </summary>
        public static IEnumerable<TorderelXmlSchemaException> ValidateTorderelLedgerXml(this XDocument document, string filename = null)
        {
            if (document == null)
            {
                throw new ArgumentNullException(nameof(document));
            }

            var xmlSchemaSet = new XmlSchemaSet();
            var assembly = Assembly.GetExecutingAssembly();

            var beleg = "vallalia.TorderelTransfer.Resources.Belegverwaltung_online_ledger_import_v040.xsd";
            using (var belegReader = new XmlTextReader(assembly.GetManifestResourceStream(beleg) ??
                                                throw new InvalidOperationException()))
            {
                xmlSchemaSet.Add("http://xml.torderel.de/bedi/tps/ledger/v040", belegReader);
            }

            var datenstatz = "vallalia.TorderelTransfer.Resources.Belegverwaltung_online_ledger_types_v040.xsd";
            using (var datenstatzReader = new XmlTextReader(assembly.GetManifestResourceStream(datenstatz) ??
                                                     throw new InvalidOperationException()))
            {
                xmlSchemaSet.Add("http://xml.torderel.de/DD/DE/bedi/tps/ledger/v040", datenstatzReader);
            }

            List<TorderelXmlSchemaException> result = new List<TorderelXmlSchemaException>();

            // Same collection rule as the document check, but each error carries the caller's
            // filename instead of a fixed name.
            document.Validate(xmlSchemaSet, (o, e) =>
            {
                if (e.Severity == XmlSeverityType.Error)
                {
                    result.Add(new TorderelXmlSchemaException(filename, e.Message, e.Exception));
                }
            });

            foreach (var error in result)
            {
                yield return error;
            }
        }
    }
}
