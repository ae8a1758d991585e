using System;
using System.Collections.Generic;
using System.Reflection;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using Vallalia.Common.OsTools.Text;

namespace Vallalia.Common.Sepa
{
    /// <summary>
    /// Hilfsklasse für die SEPA-Zahlungen
    /// </summary>
    public static class SepaHelper
    {
        /// <summary>
        /// Erzeugt ein XML-Element aus dem angegeben String wenn der String einen Wert enthält.
        /// </summary>
        /// <param name="text">Der zu prüfende String</param>
        /// <param name="name">Der Name des Elementes</param>
        /// <returns>Gibt null zurück wenn der String leer oder nur Leerzeichen enthält, sonst das erzeugte XElement.</returns>
        public static XElement AsNoneEmptyXElement(this String text, XName name)
        {
            // Returning null lets callers pass the result into an XElement constructor, where LINQ
            // to XML skips null content, so empty values produce no element.
            return String.IsNullOrWhiteSpace(text) ? null : new XElement(name, text);
        }

        /// <summary>
        /// Prüft den gegebenen XML-Text gegen die SEPA-XML-Struktur und liefert alle entsprechenden Meldungen zurück.
        /// </summary>
        /// <param name="xml">Der XML-Text der zu prüfen ist</param>
        /// <param name="type">Zahlunsform der Sepa:Lastschrift oder Überweisung</param>
        /// <returns>Alle Meldungen (Warnungen und Fehler) die sich aus der Validierung ergeben</returns>
        public static IEnumerable<SepaValidationMessage> ValidateSepaXml(this String xml, SepaType type)
        {
            if (xml == null)
            {
                throw new ArgumentNullException(nameof(xml));
            }

            // Malformed XML throws an XmlException here rather than giving a validation message.
            XDocument document = XDocument.Parse(xml);

            return document.ValidateSepaXml(type);
        }

        /// <summary>
        /// Prüft das gegebene XML-Dokument gegen die SEPA-XML-Struktur und liefert alle entsprechenden Meldungen zurück.
        /// </summary>
        /// <param name="document">Das zu prüfende XML-Dokument</param>
        /// <param name="type">Zahlunsform der Sepa-Datei Lastschrift oder Überweisung</param>
        /// <returns>Alle Meldungen (Warnungen und Fehler) die sich aus der Validierung ergeben</returns>
        public static IEnumerable<SepaValidationMessage> ValidateSepaXml(this XDocument document, SepaType type)
        {
            if (document == null)
            {
                throw new ArgumentNullException(nameof(document));
            }

            // Only the schema for the requested payment type is loaded, so each document is
            // checked against one schema only.
            XmlSchemaSet schemas = new XmlSchemaSet();

            SepaValidationMessage msg = null;
            switch (type)
            {
                case SepaType.Lastschrift:
                    try
                    {
                        Assembly assembly = Assembly.GetExecutingAssembly();
                        const String schemaName = "Vallalia.Common.Sepa.Resources.pain.008.001.02.xsd";

                        using (XmlTextReader reader = new XmlTextReader(assembly.GetManifestResourceStream(schemaName)))
                        {
                            schemas.Add("urn:iso:std:iso:20022:tech:xsd:pain.008.001.02", reader);
                        }
                    }
                    catch (NullReferenceException)
                    {
                        // A schema that fails to load becomes one error message instead of an
                        // exception. Validation still runs afterwards against whatever schemas
                        // were added.
                        msg = SepaValidationMessage.CreateError(
                            "Die XSD-Datei zur Prüfung des XML-Dokumentes konnte nicht geladen werden.");
                    }
                    catch (Exception ex)
                    {
                        msg = SepaValidationMessage.CreateError(ex.Message);
                    }

                    break;

                case SepaType.Ueberweisung:
                    try
                    {
                        Assembly assembly = Assembly.GetExecutingAssembly();
                        const String schemaName = "Vallalia.Common.Sepa.Resources.pain.001.001.03.xsd";

                        using (XmlTextReader reader = new XmlTextReader(assembly.GetManifestResourceStream(schemaName)))
                        {
                            schemas.Add("urn:iso:std:iso:20022:tech:xsd:pain.001.001.03", reader);
                        }
                    }
                    catch (Exception ex)
                    {
                        msg = SepaValidationMessage.CreateError(ex.Message);
                    }

                    break;

                default:
                    // An unknown payment type gives one error and skips validation completely.
                    yield return SepaValidationMessage.CreateError(
                        "Validierung wurde mit einer ungültigen SEPA-Zahlungsform aufgerufen.");
                    yield break;
            }

            if (msg != null)
            {
                yield return msg;
            }

            // Messages are collected in a list because yield cannot be used inside the callback.
            // The whole document is validated before the first message is returned.
            List<SepaValidationMessage> validations = new List<SepaValidationMessage>();

            document.Validate(schemas, (o, e) =>
            {
                if (e.Severity == XmlSeverityType.Warning)
                {
                    validations.Add(SepaValidationMessage.CreateWarning(e.Message));
                }
                else
                {
                    validations.Add(SepaValidationMessage.CreateError(e.Message));
                }
            });

            foreach (SepaValidationMessage message in validations)
            {
                yield return message;
            }
        }

        /// <summary>
        /// Prüft ob die gegebene IBAN ein BIC erfordert.
        /// Eine IBAN mit den ersten beiden Zeichen "DE" braucht keine BIC. 
        /// </summary>
        /// <param name="iban">Zu prüfende IBAN</param>
        /// <returns>True wenn die IBAN eine BIC erfordert, sonst false</returns>
        public static Boolean IbanRequiresBic(String iban)
        {
            // The IBAN is normalised first, so the checks below see the same form that IsIban
            // accepts.
            var str = iban.AsIban();

            return str.IsIban() && !str.StartsWith("DE");
        }
    }
}
