using System;
using System.IO;
using System.Text;
using System.Xml;

namespace vallalia.TorderelTransfer
{
    /// <summary>
    /// Writes a transfer file: the root element named by the file kind, in its namespace with schema location and
    /// version, the generator attributes, then the content the file kind creates.
    /// </summary>
    public static class XmlWriter
    {
        private const string XsiNamespace = "http://www.w3.org/2001/XMLSchema-instance";

        public static void Write(TorderelXmlFileBase file, string fileName, string generatingSystem, string generatorInfo)
        {
            using (FileStream stream = new FileStream(fileName, FileMode.Create, FileAccess.Write))
            {
                Write(file, stream, generatingSystem, generatorInfo);
            }
        }

        /// <summary>
        /// The stream stays open; its position is behind the written document.
        /// </summary>
        public static void Write(TorderelXmlFileBase file, Stream stream, string generatingSystem, string generatorInfo)
        {
            if (file == null) throw new ArgumentNullException(nameof(file));
            if (stream == null) throw new ArgumentNullException(nameof(stream));

            XmlDocument doc = new XmlDocument();
            doc.AppendChild(doc.CreateXmlDeclaration("1.0", "UTF-8", null));
            XmlElement root = doc.CreateElement(file.XmlRootName, file.XmlNamespace);
            doc.AppendChild(root);
            root.SetAttribute("xmlns:xsi", XsiNamespace);
            root.SetAttribute("schemaLocation", XsiNamespace, file.SchemaLocation);
            root.SetAttribute("version", file.Version);
            SetIfGiven(root, file.GeneratingSystemAttribute, generatingSystem ?? file.GeneratingSystem);
            SetIfGiven(root, file.GeneratorInfoAttribute, generatorInfo ?? file.GeneratorInfo);
            SetIfGiven(root, "description", file.Description);
            SetIfGiven(root, "data", file.Data);

            file.CreateContent(doc, root);
            // The file kinds create their elements without namespace; in the file they belong to the root's.
            foreach (XmlElement child in ChildElements(root))
            {
                root.ReplaceChild(IntoNamespace(doc, child, file.XmlNamespace), child);
            }

            XmlWriterSettings settings = new XmlWriterSettings { Encoding = new UTF8Encoding(false), Indent = true, CloseOutput = false };
            using (System.Xml.XmlWriter writer = System.Xml.XmlWriter.Create(stream, settings))
            {
                doc.Save(writer);
            }
        }

        private static void SetIfGiven(XmlElement element, string name, string value)
        {
            if (!string.IsNullOrEmpty(name) && value != null)
            {
                element.SetAttribute(name, value);
            }
        }

        private static XmlElement[] ChildElements(XmlElement element)
        {
            var list = new System.Collections.Generic.List<XmlElement>();
            foreach (XmlNode node in element.ChildNodes)
            {
                if (node is XmlElement child) list.Add(child);
            }
            return list.ToArray();
        }

        private static XmlElement IntoNamespace(XmlDocument doc, XmlElement element, string ns)
        {
            if (element.NamespaceURI.Length > 0)
            {
                return element;
            }

            XmlElement copy = doc.CreateElement(element.LocalName, ns);
            foreach (XmlAttribute attribute in element.Attributes)
            {
                copy.Attributes.Append((XmlAttribute)attribute.CloneNode(true));
            }
            foreach (XmlNode node in element.ChildNodes)
            {
                copy.AppendChild(node is XmlElement child ? IntoNamespace(doc, child, ns) : node.CloneNode(true));
            }
            return copy;
        }
    }
}
