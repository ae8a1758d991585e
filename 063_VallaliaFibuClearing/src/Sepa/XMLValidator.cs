/*
 * Checks a pain XML file against an XSD in the SEPA folder below the given drive path and collects
 * the messages in a list. The constructor reads the whole file into memory and builds the schema
 * path. ValidateXML then validates that in-memory text against the schema, while ValidateALT uses
 * XmlValidatingReader on the file itself. The error list and validity flag are static, so all
 * instances share them, and each new instance replaces the list that GetErrors returns.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Schema;

namespace Vallalia.Fibu.Clearing.Sepa
{
    public class XMLValidator
    {
        private static ArrayList errors = new ArrayList();
        private StringBuilder _builder = new StringBuilder();

        private string xmlFileName;
        private string xmlFile;
        private string xsdFilePath;
        private static bool bValid;

        public XMLValidator(string vallaliaLW, string xmlfileName, string xsdFile)
        {
            xmlFileName = xmlfileName;
            StreamReader readInput = new StreamReader(xmlfileName, Encoding.UTF8);
            xmlFile = readInput.ReadToEnd();

            // A missing extension is added, so "pain.001.003.03" and "pain.001.003.03.xsd" give
            // the same path; with vallaliaLW "C:\" the result is
            // C:\WINHMD\DATEN\fib\SEPA\pain.001.003.03.xsd.
            if (!xsdFile.EndsWith(@".xsd", StringComparison.CurrentCultureIgnoreCase))
            {
                xsdFile += @".xsd";
            }

            xsdFilePath = Path.Combine(Path.Combine(vallaliaLW, @"WINHMD\DATEN\fib\SEPA"), xsdFile);

            errors = new ArrayList();
            bValid = true;

            readInput.Close();
        }

        public ArrayList GetErrors()
        {
            return errors;
        }

        public bool ValidateXML()
        {
            bool bResult = false;

            try
            {
                _builder.Length = 0;
                errors.Clear();
                // Validation reads the text captured by the constructor, so changes made to the
                // file after construction are not seen.
                byte[] byteArray = Encoding.UTF8.GetBytes(xmlFile);
                MemoryStream stream = new MemoryStream(byteArray);

                XmlReader reader = null;
                XmlReaderSettings settings = new XmlReaderSettings();

                // Set the validation settings.
                settings.ValidationEventHandler += new ValidationEventHandler(ValidationEventHandler);
                settings.ConformanceLevel = ConformanceLevel.Document;
                settings.ValidationType = ValidationType.Schema;
                using (XmlReader schemaReader = XmlReader.Create(xsdFilePath))
                {
                    // A null target namespace lets the schema set take it from the XSD's own
                    // targetNamespace.
                    settings.Schemas.Add(null, schemaReader);
                }

                // Create the XmlReader object.
                reader = XmlReader.Create(stream, settings);

                // Parse the file. 
                try
                {
                    while (reader.Read()) ;
                }
                finally
                {
                    reader.Close();
                }

                // The handler appends to _builder for warnings as well as errors, so any warning
                // also yields false. Malformed XML and a missing schema file raise exceptions,
                // which reach the caller.
                if (_builder.ToString() == string.Empty)
                {
                    bResult = true;
                }
                else
                {
                    bResult = false;
                }

            }
            catch (Exception ex)
            {
                throw ex;
            }

            return bResult;
        }

        private void ValidationEventHandler(object sender, ValidationEventArgs args)
        {
            // Show validation messages.
            _builder.Append(" Validation Error:" + args.Message);
            string text = "";
            // The German prefix marks the severity in the list entry, while _builder gets the bare
            // message.
            switch (args.Severity)
            {
                case XmlSeverityType.Error:
                    text += "Fehler: ";
                    break;
                case XmlSeverityType.Warning:
                    text += "Warnung: ";
                    break;
            }
            errors.Add(text + args.Message);
        }

        /// <summary>
        /// Uses the file on disk with the reader's default validation type and no resolver; an
        /// exception is recorded as a message and returns false instead of propagating.
        /// </summary>
        public bool ValidateALT()
        {
            XmlValidatingReader reader = null;
            try
            {
                errors.Clear();
                bValid = true;
                //XmlValidatingReader Legacy is used for Instance Document Validation
                reader = new XmlValidatingReader(new XmlTextReader(xmlFileName) { XmlResolver = null });

                //ValidationCallBack is fired when validation errors are found
                reader.ValidationEventHandler += new ValidationEventHandler(ValidationCallBack);

                while (reader.Read())
                { }
            }
            catch (Exception ex)
            {
                bValid = false;
                errors.Add(ex.Message);

            }
            finally
            {
                reader.Close();
            }
            return bValid;
        }

        private void ValidationCallBack(object sender, ValidationEventArgs args)
        {
            // Any severity, warning included, makes the result false.
            bValid = false;
            errors.Add(args.Message);
        }
    }
}
