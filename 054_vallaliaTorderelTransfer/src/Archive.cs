/*
 * Builds and parses an archive XML document with a header and a content section. The header holds
 * the creation time, a description, consultant and client numbers, and an optional numbered
 * repository path. The content section holds one document element per Document, with its
 * extensions. CreateContent writes both sections under a given root. Reading is a forward-only
 * walk with XmlTextReader: ReadContent must start on the archive element and hands the reader to
 * ReadXmlHeader and ReadXmlContent, each of which consumes nodes up to and including its own end
 * tag. ReadXmlContent keeps the document being read in local variables and turns them into a
 * Document at each closing document tag, while most nodes read are echoed to the console.
 */
namespace vallalia.TorderelTransfer
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;
    using System.Xml;
    using C1.C1Zip;

    /// <summary>
    /// Holds one archive: header values, an ordered repository path and the documents. Instances
    /// come from the public constructor or from ReadContent.
    /// </summary>
    [Serializable]
    public sealed class Archive : TorderelXmlFileBase
    {
        public const string XmlFileName = "document.xml";

        /// <summary>
        /// _genInfo and _genSystem are set only by ReadContent, from the archive element's
        /// generatorInfo and generatingSystem attributes, and back GeneratorInfo and
        /// GeneratingSystem. On a constructed archive both stay null.
        /// </summary>
        private string _genInfo;
        private string _genSystem;
        /// <summary>
        /// Documents in insertion order, filled by the constructor, AddDocument and ReadXmlContent,
        /// and written in that order by CreateArchiveContent.
        /// </summary>
        private readonly List<Document> _documents;

        /// <summary>
        /// Only the consultant number is range-checked, inclusive at both ends: 1000 and 9999999
        /// pass, while 999 throws ArgumentException. The client number is stored unchecked.
        /// </summary>
        public Archive(int beraternummer, int mandantennummer, Collection<string> ablageort, IEnumerable<Document> dokumente, string bezeichnung = "DTS-Dokumente")
        {
            if (beraternummer < 1000 || beraternummer > 9999999)
            {
                throw new ArgumentException("Die TORDEREL-Beraternummer liegt nicht in einem Bereich von 1000 bis 9999999.", "beraternummer");
            }

            Beraternummer = beraternummer;
            Mandantennummer = mandantennummer;
            // The repository collection is kept by reference, so later changes by the caller
            // appear in the header written afterwards.
            Ablageort = ablageort;

            ErstelltAm = DateTime.Now;
            Bezeichnung = bezeichnung;

            // The documents are copied into a new list, so the caller's sequence is enumerated
            // once here and later changes to it are not seen. A null sequence makes the List
            // constructor throw ArgumentNullException.
            _documents = new List<Document>(dokumente);
        }

        private Archive()
        {
        }

        /// <summary>
        /// Written as the header date. ReadXmlHeader replaces it with the parsed date, otherwise it
        /// is the local time at construction.
        /// </summary>
        public DateTime ErstelltAm { get; set; }
        public string Bezeichnung { get; set; }
        /// <summary>
        /// Filled only by ReadXmlHeader from a clientName element; CreateArchiveHeader does not
        /// write it.
        /// </summary>
        public string ClientName { get; set; }
        public int Beraternummer { get; set; }
        public int Mandantennummer { get; set; }

        public override string GeneratorInfo => _genInfo;

        public override string GeneratingSystem => _genSystem;

        /// <summary>
        /// Ordered level names; the entry at index i is written as level id i + 1 by
        /// CreateArchiveRepository.
        /// </summary>
        private Collection<string> Ablageort { get; }
        /// <summary>
        /// Yields the live list through an iterator, so callers cannot cast the result back to a
        /// List and add entries. Because List enumerators detect changes, adding a document while
        /// this sequence is being enumerated throws InvalidOperationException.
        /// </summary>
        public IEnumerable<Document> Dokumente
        {
            get
            {
                foreach (var item in _documents)
                {
                    yield return item;
                }
            }
        }

        /// <summary>
        /// ReadContent checks for this same name, compared in lower case.
        /// </summary>
        public override string XmlRootName => "archive";

        public override string XmlNamespace => "http://xml.torderel.de/bedi/tps/document/v04.0";

        public override string SchemaLocation => "http://xml.torderel.de/bedi/tps/document/v04.0 Document_v040.xsd";

        public override string Version => "4.0";

        /// <summary>
        /// ReadContent matches these same two attribute names when reading the archive element.
        /// </summary>
        public override string GeneratingSystemAttribute => "generatingSystem";

        public override string GeneratorInfoAttribute => "generatorInfo";

        /// <summary>
        /// The header is appended before the content, so the root's children come out in that
        /// order.
        /// </summary>
        public override void CreateContent(XmlDocument doc, XmlElement rootXmlElement)
        {
            CreateArchiveHeader(rootXmlElement, doc);
            CreateArchiveContent(rootXmlElement, doc);
        }

        public byte[] DataBytes { get; set; }

        /// <summary>
        /// Requires the reader to be on an archive element, matched without regard to case, and
        /// throws InvalidOperationException otherwise. The result starts with consultant number
        /// 1000, the lowest value the constructor accepts, client number 1, no repository and no
        /// documents. Neither number is read from the XML, so those values stay. Returns at the
        /// closing archive tag, or after the last node if the input ends first.
        /// </summary>
        public static TorderelXmlFileBase ReadContent(XmlTextReader mReader)
        {
            var result = new Archive(1000, 1, new Collection<string>(), new List<Document>());
            if (mReader.NodeType != XmlNodeType.Element || mReader.Name.ToLower() != "archive")
            {
                throw new InvalidOperationException("Es wird ein aktiver XML-Text-Reader mit aktuellem Zeiger auf das richtige Element erwartet!");
            }

            // Counts opened child elements. The child readers consume the end tags of header and
            // content themselves, so the count is never lowered for those two; the check on the
            // archive end tag is what ends the method.
            var deepth = 0;

            //1.XmlAttribute
            if (mReader.HasAttributes)
            {
                // generatorInfo and generatingSystem are kept, schema and namespace attributes are
                // skipped, and any other attribute is only printed.
                while (mReader.MoveToNextAttribute())
                {
                    switch (mReader.Name)
                    {
                        case "generatorInfo":
                            result._genInfo = mReader.Value;
                            break;

                        case "generatingSystem":
                            result._genSystem = mReader.Value;
                            break;

                        case "version":
                            break;

                        case "xmlns":
                            break;

                        case "xmlns:xsi":
                            break;

                        case "xsi:schemaLocation":
                            break;

                        default:
                            Console.WriteLine(mReader.Name + "=" + mReader.Value);
                            break;
                    }
                }
            }

            // Example: for <archive><header>…</header><content>…</content></archive>, depth rises
            // to 1 at header and to 2 at content. Each child reader returns on its own end tag,
            // and the archive end tag then sets depth to 0 and returns.
            while (mReader.Read())
            {
                switch (mReader.NodeType)
                {
                    case XmlNodeType.Element:
                        Console.Write("</{0}>", mReader.Name);
                        deepth++;

                        // Elements other than header and content are only printed; their text is
                        // printed by the Text case.
                        switch (mReader.Name)
                        {
                            case "header":
                                result.ReadXmlHeader(mReader);
                                break;

                            case "content":
                                result.ReadXmlContent(mReader);
                                break;

                            default:
                                Console.WriteLine(mReader.Name + "=" + mReader.Value);
                                break;
                        }

                        // Steps through the remaining attributes without using them. After a child
                        // reader returns, the reader is on that child's end tag, which has no
                        // attributes.
                        if (mReader.HasAttributes)
                        {
                            while (mReader.MoveToNextAttribute())
                            {
                            }
                        }

                        break;

                    case XmlNodeType.Text:

                        Console.WriteLine(mReader.Value);
                        break;

                    case XmlNodeType.CDATA:
                        Console.WriteLine("<![CDATA[{0}]]>", mReader.Value);
                        break;

                    case XmlNodeType.ProcessingInstruction:
                        Console.WriteLine("<?{0} {1}?>", mReader.Name, mReader.Value);
                        break;

                    case XmlNodeType.Comment:
                        Console.WriteLine("<!--{0}-->", mReader.Value);
                        break;

                    case XmlNodeType.XmlDeclaration:
                        Console.WriteLine(mReader.Value);
                        break;

                    case XmlNodeType.Document:
                        Console.WriteLine(mReader.Name);
                        break;

                    case XmlNodeType.DocumentType:
                        Console.WriteLine("<!DOCTYPE {0} [{1}]", mReader.Name, mReader.Value);
                        break;

                    case XmlNodeType.EntityReference:
                        Console.WriteLine(mReader.Name);
                        break;

                    // Insignificant whitespace between tags is skipped silently.
                    case XmlNodeType.Whitespace:
                        break;

                    // Any end tag other than archive lowers depth by one, and an end tag reached
                    // while depth is already 0 also ends the method.
                    case XmlNodeType.EndElement:
                        Console.Write("</{0}>", mReader.Name);
                        if (mReader.Name == "archive")
                        {
                            deepth = 0;
                        }
                        if (deepth < 1)
                        {
                            return result;
                        }

                        deepth--;
                        break;
                    // Node types without a case, such as SignificantWhitespace, stop reading with
                    // NotImplementedException.
                    default:
                        throw new NotImplementedException(mReader.NodeType.ToString());
                }
            }
            // Reached only when the reader runs out of nodes before the closing archive tag;
            // whatever was read so far is returned.
            return result;
        }

        /// <summary>
        /// Reads date into ErstelltAm, description into Bezeichnung and clientName into ClientName.
        /// consultantNumber, clientNumber and repository are only printed, so a read archive keeps
        /// the numbers and repository it was created with. Must be called with the reader on the
        /// header element, and returns after consuming the header end tag.
        /// </summary>
        private void ReadXmlHeader(XmlTextReader mReader)
        {
            if (mReader.NodeType != XmlNodeType.Element || mReader.Name.ToLower() != "header")
            {
                throw new InvalidOperationException("Es wird ein aktiver XML-Text-Reader mit aktuellem Zeiger auf das richtige Element erwartet!");
            }

            var deepth = 0;
            //1.XmlAttribute
            if (mReader.HasAttributes)
            {
                while (mReader.MoveToNextAttribute()) ;
            }

            while (mReader.Read())
            {
                switch (mReader.NodeType)
                {
                    case XmlNodeType.Element:
                        Console.Write("</{0}>", mReader.Name);
                        deepth++;

                        switch (mReader.Name)
                        {
                            // An element node's Value is empty, so the date is taken from the next
                            // node, which must be Text. An empty date element therefore throws
                            // NotImplementedException. DateTime.Parse uses the current culture and
                            // throws FormatException on text it cannot parse.
                            case "date":
                                if (string.IsNullOrEmpty(mReader.Value))
                                {
                                    mReader.Read();
                                    if (mReader.NodeType != XmlNodeType.Text)
                                    {
                                        throw new NotImplementedException("Die Reihenfolge der Elemente stimmt nicht!");
                                    }
                                }
                                ErstelltAm = DateTime.Parse(mReader.Value);
                                break;

                            // Same rule as date: the following text node supplies the value. An
                            // empty description element throws NotImplementedException and leaves
                            // Bezeichnung unchanged.
                            case "description":
                                if (!string.IsNullOrEmpty(mReader.Value))
                                {
                                    Bezeichnung = mReader.Value;
                                    break;
                                }
                                mReader.Read();
                                if (mReader.NodeType != XmlNodeType.Text)
                                {
                                    throw new NotImplementedException("Die Reihenfolge der Elemente stimmt nicht!");
                                }
                                Bezeichnung = mReader.Value;
                                break;

                            // Same text-node rule as description.
                            case "clientName":
                                if (!string.IsNullOrEmpty(mReader.Value))
                                {
                                    ClientName = mReader.Value;
                                    break;
                                }
                                mReader.Read();
                                if (mReader.NodeType != XmlNodeType.Text)
                                {
                                    throw new NotImplementedException("Die Reihenfolge der Elemente stimmt nicht!");
                                }
                                ClientName = mReader.Value;
                                break;

                            default:
                                Console.WriteLine(mReader.Name + "=" + mReader.Value);
                                break;
                        }

                        if (mReader.HasAttributes)
                        {
                            while (mReader.MoveToNextAttribute()) ;
                        }

                        break;

                    case XmlNodeType.Text:

                        Console.WriteLine(mReader.Value);
                        break;

                    case XmlNodeType.CDATA:
                        Console.WriteLine("<![CDATA[{0}]]>", mReader.Value);
                        break;

                    case XmlNodeType.ProcessingInstruction:
                        Console.WriteLine("<?{0} {1}?>", mReader.Name, mReader.Value);
                        break;

                    case XmlNodeType.Comment:
                        Console.WriteLine("<!--{0}-->", mReader.Value);
                        break;

                    case XmlNodeType.XmlDeclaration:
                        Console.WriteLine(mReader.Value);
                        break;

                    case XmlNodeType.Document:
                        Console.WriteLine(mReader.Name);
                        break;

                    case XmlNodeType.DocumentType:
                        Console.WriteLine("<!DOCTYPE {0} [{1}]", mReader.Name, mReader.Value);
                        break;

                    case XmlNodeType.EntityReference:
                        Console.WriteLine(mReader.Name);
                        break;

                    case XmlNodeType.Whitespace:
                        break;

                    // Nested end tags such as date lower depth, and the header end tag always
                    // returns. Example: for <header><date>…</date><repository><level
                    // …/></repository></header>, depth is still 1 after the repository end tag
                    // because level has no end tag, and the header check returns anyway.
                    case XmlNodeType.EndElement:
                        Console.Write("</{0}>", mReader.Name);

                        if (mReader.Name == "header")
                        {
                            deepth = 0;
                        }
                        if (deepth < 1)
                        {
                            return;
                        }

                        deepth--;
                        break;
                    default:
                        throw new NotImplementedException(mReader.NodeType.ToString());
                }
            }
        }

        /// <summary>
        /// Turns the content section into Document objects. Locals hold the document being read:
        /// text fields, the extension list, the pending extension path, type and property pair, the
        /// property dictionary, the repository pairs and the guid. Each closing document tag builds
        /// a Document from them, adds it to _documents and resets most of them. Must start on the
        /// content element, and returns after the content end tag.
        /// </summary>
        private void ReadXmlContent(XmlTextReader mReader)
        {
            if (mReader.NodeType != XmlNodeType.Element || mReader.Name.ToLower() != "content")
            {
                throw new InvalidOperationException("Es wird ein aktiver XML-Text-Reader mit aktuellem Zeiger auf das richtige Element erwartet!");
            }

            var deepth = 0;
            var elem = "";
            var isNextCompCodePossible = true;
            var additionalInfo = string.Empty;
            var description = string.Empty;
            var keyWords = string.Empty;
            // extList and props start null and are created on first use or at the document end.
            // reps is created only at the first repository or filingLocation element, so a first
            // document without one gets null Repositories.
            List<Extension> extList = null;
            string extensionPath = null;
            string extensionType = null;
            Dictionary<string, string> props = null;
            Dictionary<string, string> reps = null;
            // propKey and propValue hold one property pair until a property, extension or document
            // end tag adds it to props.
            string propKey = null;
            string propValue = null;
            // Guid of the document being read, taken from a guid attribute; Guid.Empty when there
            // is none.
            var currPropGuid = Guid.Empty;
            // filingLocKey and filingLocation hold one repository key and its location name until
            // they are added to reps.
            string filingLocKey = null;
            string filingLocation = null;

            // Attributes of the content element are only printed.
            if (mReader.HasAttributes)
            {
                while (mReader.MoveToNextAttribute())
                {
                    Console.WriteLine(mReader.Name + " mit Wert " + mReader.Value + " gefunden");
                }
            }

            while (mReader.Read())
            {
                switch (mReader.NodeType)
                {
                    case XmlNodeType.Element:
                        Console.Write("</{0}>", mReader.Name);
                        deepth++;
                        if (isNextCompCodePossible)
                        {
                            // elem records the name of the latest started element, including names
                            // without a case below. The Text case and the name, id and level
                            // attribute cases use it to decide where a value belongs.
                            elem = mReader.Name;
                            switch (mReader.Name)
                            {
                                case "document":
                                    elem = mReader.Name;
                                    break;

                                // Element nodes have an empty Value, so these three cases clear
                                // their field; the real text arrives in the Text case.
                                case "additionalInfo":
                                    additionalInfo = mReader.Value;
                                    elem = mReader.Name;
                                    break;

                                case "description":
                                    description = mReader.Value;
                                    elem = mReader.Name;
                                    break;

                                case "keywords":
                                    keyWords = mReader.Value;
                                    elem = mReader.Name;
                                    break;

                                case "extension":
                                    if (extList == null)
                                    {
                                        extList = new List<Extension>();
                                    }
                                    // An empty extension element has no end element, so its pending
                                    // path is stored with its own type before the next one is read.
                                    if (!string.IsNullOrWhiteSpace(extensionPath))
                                    {
                                        var pendingTyp = GetExtensionType(string.IsNullOrWhiteSpace(extensionType) ? "File" : extensionType);
                                        extList.Add(new Extension(extensionPath, pendingTyp, props ?? new Dictionary<string, string>()));
                                        extensionPath = null;
                                        extensionType = null;
                                        props = new Dictionary<string, string>();
                                    }
                                    elem = mReader.Name;
                                    break;

                                // Property elements are written without end tags, so no EndElement
                                // node lowers depth for them; the increment is undone here to keep
                                // depth balanced.
                                case "property":
                                    deepth--;
                                    if (props == null)
                                    {
                                        props = new Dictionary<string, string>();
                                    }
                                    elem = mReader.Name;
                                    break;

                                // Same depth correction as for property, and reps is created on
                                // the first such element.
                                case "repository":
                                case "filingLocation":
                                    deepth--;
                                    if (reps == null)
                                    {
                                        reps = new Dictionary<string, string>();
                                    }
                                    elem = mReader.Name;
                                    break;

                                // Other elements, such as level, are only printed. elem still
                                // names them, so their attributes match none of the elem-dependent
                                // cases below.
                                default:
                                    Console.WriteLine(mReader.Name + "=" + mReader.Value);
                                    break;
                            }

                            if (mReader.HasAttributes)
                            {
                                // When this loop ends, the reader rests on the element's last
                                // attribute; the filingLocation check after the loop relies on
                                // that.
                                while (mReader.MoveToNextAttribute())
                                {
                                    switch (mReader.Name)
                                    {
                                        case "guid":
                                            // A missing guid leaves Guid.Empty, which is set again
                                            // when the previous document ends.
                                            Guid.TryParse(mReader.Value, out currPropGuid);

                                            break;

                                        case "xsi:type":
                                            // Type text such as File or Invoice, mapped later by
                                            // GetExtensionType.
                                            extensionType = mReader.Value;
                                            break;

                                        // On extension or file elements, name is a file path. If a
                                        // path from datafile or an earlier element is still
                                        // pending, that one is first stored as an Extension,
                                        // together with the current props and pending pair. On
                                        // repository or filingLocation elements, name is the
                                        // location name.
                                        case "name":
                                            switch (elem.ToLower())
                                            {
                                                case "extension":
                                                case "file":
                                                    if (!string.IsNullOrWhiteSpace(extensionPath))
                                                    {
                                                        var extTyp = GetExtensionType(extensionType);
                                                        if (!string.IsNullOrWhiteSpace(propKey) &&
                                                            !string.IsNullOrWhiteSpace(propValue))
                                                        {
                                                            props.Add(propKey, propValue);
                                                            propKey = null;
                                                            propValue = null;
                                                        }
                                                        if (props == null)
                                                        {
                                                            props = new Dictionary<string, string>();
                                                        }
                                                        var ext = new Extension(extensionPath, extTyp, props);
                                                        extList.Add(ext);
                                                        extensionType = null;
                                                        props = new Dictionary<string, string>();
                                                    }

                                                    extensionPath = mReader.Value;
                                                    break;

                                                case "repository":
                                                case "filinglocation":
                                                    filingLocation = mReader.Value;
                                                    break;
                                            }
                                            break;

                                        case "key":
                                            propKey = mReader.Value;
                                            break;

                                        case "value":
                                            propValue = mReader.Value;
                                            break;

                                        // datafile carries the file path of invoice and ledger
                                        // extensions, as CreateArchiveContent writes them.
                                        case "datafile":
                                            extensionPath = mReader.Value;
                                            break;

                                        // On repository or filingLocation, id or level gives the
                                        // key. A key and location already pending are stored
                                        // first. A repeated key makes Dictionary.Add throw
                                        // ArgumentException.
                                        case "id":
                                        case "level":
                                            switch (elem.ToLower())
                                            {
                                                case "repository":
                                                case "filinglocation":
                                                    if (!string.IsNullOrWhiteSpace(filingLocKey) &&
                                                        !string.IsNullOrWhiteSpace(filingLocation))
                                                    {
                                                        reps.Add(filingLocKey, filingLocation);
                                                        filingLocation = null;
                                                    }
                                                    filingLocKey = mReader.Value;
                                                    break;
                                            }
                                            break;
                                    }
                                }

                                // The reader is still on the last attribute, so for a
                                // filingLocation with no location yet, that value becomes the
                                // location unless it equals the key. Example: for <filingLocation
                                // level="2" title="Eingang">, the key becomes 2, and with no name
                                // attribute Eingang becomes the location.
                                if (elem == "filingLocation" && string.IsNullOrWhiteSpace(filingLocation) && !string.IsNullOrWhiteSpace(mReader.Value) && mReader.Value != filingLocKey)
                                {
                                    filingLocation = mReader.Value;
                                }
                            }
                        }
                        break;

                    case XmlNodeType.Text:
                        Console.WriteLine(mReader.Value);
                        // Text goes to the most recently started element, so text that follows a
                        // child element's end tag is credited to that child. filingLocation text
                        // equal to the key is ignored.
                        switch (elem.ToLower())
                        {
                            case "filinglocation":
                                if (!string.IsNullOrWhiteSpace(mReader.Value) && mReader.Value != filingLocKey)
                                {
                                    filingLocation = mReader.Value;
                                }
                                break;

                            case "additionalinfo":
                                additionalInfo = mReader.Value;
                                break;

                            case "description":
                                description = mReader.Value;
                                break;

                            case "keywords":
                                keyWords = mReader.Value;
                                break;
                        }
                        break;

                    case XmlNodeType.CDATA:
                        Console.WriteLine("<![CDATA[{0}]]>", mReader.Value);
                        break;

                    case XmlNodeType.ProcessingInstruction:
                        Console.WriteLine("<?{0} {1}?>", mReader.Name, mReader.Value);
                        break;

                    case XmlNodeType.Comment:
                        Console.WriteLine("<!--{0}-->", mReader.Value);
                        break;

                    case XmlNodeType.XmlDeclaration:
                        Console.WriteLine(mReader.Value);
                        break;

                    case XmlNodeType.Document:
                        Console.WriteLine(mReader.Name);
                        break;

                    case XmlNodeType.DocumentType:
                        Console.WriteLine("<!DOCTYPE {0} [{1}]", mReader.Name, mReader.Value);
                        break;

                    case XmlNodeType.EntityReference:
                        Console.WriteLine(mReader.Name);
                        break;

                    case XmlNodeType.Whitespace:
                        break;

                    case XmlNodeType.EndElement:
                        Console.Write("</{0}>", mReader.Name);
                        switch (mReader.Name)
                        {
                            // Closes one document. A path still pending from an empty extension
                            // element is stored, typed File when no type was seen, together with
                            // any pending property pair.
                            case "document":
                                if (extList == null)
                                {
                                    extList = new List<Extension>();
                                }
                                if (props == null)
                                {
                                    props = new Dictionary<string, string>();
                                }
                                if (string.IsNullOrWhiteSpace(extensionType) && !string.IsNullOrWhiteSpace(extensionPath))
                                {
                                    extensionType = "File";
                                }
                                if (!string.IsNullOrWhiteSpace(extensionType) && !string.IsNullOrWhiteSpace(extensionPath))
                                {
                                    var extTyp = GetExtensionType(extensionType);
                                    if (!string.IsNullOrWhiteSpace(propKey) && !string.IsNullOrWhiteSpace(propValue))
                                    {
                                        props.Add(propKey, propValue);
                                        propKey = null;
                                        propValue = null;
                                    }
                                    var ext = new Extension(extensionPath, extTyp, props);
                                    extList.Add(ext);
                                }
                                extensionPath = null;
                                // Every read document gets DocumentType.OhneBelegtyp and
                                // Process.Festzuschreiben; type and processID attributes in the
                                // XML are not read. The new Collection wraps extList rather than
                                // copying it.
                                var doc = new Document(DocumentType.OhneBelegtyp, Process.Festzuschreiben, currPropGuid, new Collection<Extension>(extList))
                                {
                                    Description = description,
                                    Repositories = reps,
                                    AdditionalInfo = additionalInfo,
                                    KeyWords = keyWords
                                };

                                _documents.Add(doc);

                                // Fresh collections for the next document, so entries do not leak
                                // from one document into another. props are not reset here.
                                reps = new Dictionary<string, string>();
                                currPropGuid = Guid.Empty;

                                additionalInfo = string.Empty;
                                description = string.Empty;
                                keyWords = string.Empty;
                                // Because the stored Collection wraps the old list, extList is
                                // replaced rather than cleared, which leaves the added document's
                                // extensions intact.
                                extList = new List<Extension>();
                                // Setting depth to 1 lets the shared decrement below bring it to
                                // 0. Each document therefore starts counting from zero, however
                                // many empty extension elements it contained.
                                deepth = 1;

                                break;

                            // An extension with child elements ends here: its path, type and
                            // pending property pair become one Extension, and the pending state is
                            // cleared for the next one. A null or unsupported type makes
                            // GetExtensionType throw.
                            case "extension":
                                var extTyp1 = GetExtensionType(extensionType);
                                if (!string.IsNullOrWhiteSpace(propKey) && !string.IsNullOrWhiteSpace(propValue))
                                {
                                    props.Add(propKey, propValue);
                                    propKey = null;
                                    propValue = null;
                                }
                                var ext1 = new Extension(extensionPath, extTyp1, props);
                                extList.Add(ext1);
                                extensionPath = null;
                                extensionType = null;
                                props = new Dictionary<string, string>();
                                break;

                            // Reached only for a property element with a separate end tag; an
                            // empty property element produces no end node. Dictionary.Add throws
                            // ArgumentException on a repeated key.
                            case "property":
                                props.Add(propKey, propValue);
                                propKey = null;
                                propValue = null;
                                break;

                            case "repository":
                            case "filingLocation":
                            case "filing":
                                // Stores the pending pair when both parts are set. The key is
                                // cleared but the location is kept.
                                if (!string.IsNullOrWhiteSpace(filingLocKey) && !string.IsNullOrWhiteSpace(filingLocation))
                                {
                                    reps.Add(filingLocKey, filingLocation);
                                    filingLocKey = null;
                                }
                                break;

                            case "content":
                                // The content end tag forces depth to 0, so the method returns
                                // whatever the count was.
                                deepth = 0;
                                break;
                        }
                        if (deepth < 1)
                        {
                            return;
                        }

                        deepth--;
                        break;

                    default:
                        throw new NotImplementedException(mReader.NodeType.ToString());
                }
            }
        }

        /// <summary>
        /// Builds a document the same way ReadXmlContent does, with the fixed type and process, and
        /// also uses the description as the keywords. The Collection wraps the caller's extList, so
        /// later changes to that list show in the document, and a null list throws
        /// ArgumentNullException. List.Add raises the count by one, so the result is true whenever
        /// the method returns.
        /// </summary>
        public bool AddDocument(Guid currPropGuid, List<Extension> extList, string description, Dictionary<string, string> repositories, string additional)
        {
            var cnt = _documents.Count;
            var doc = new Document(DocumentType.OhneBelegtyp, Process.Festzuschreiben, currPropGuid, new Collection<Extension>(extList))
            {
                Description = description,
                Repositories = repositories,
                AdditionalInfo = additional,
                KeyWords = description
            };

            _documents.Add(doc);
            return cnt < _documents.Count;
        }

        /// <summary>
        /// Maps type text without regard to case, so "cashLedger" and "CashLedger" both give
        /// CashLedger. Unknown text throws NotImplementedException, and null throws
        /// NullReferenceException from ToLower.
        /// </summary>
        private ExtensionType GetExtensionType(string extTypText)
        {
            switch (extTypText.ToLower())
            {
                case "file":
                    return ExtensionType.File;

                case "invoice":
                    return ExtensionType.Invoice;

                case "sepafile":
                    return ExtensionType.SepaFile;

                case "accountspayableledger":
                    return ExtensionType.AccountsPayableLedger;

                case "accountsreceivableledger":
                    return ExtensionType.AccountsReceivableLedger;

                case "cashledger":
                    return ExtensionType.CashLedger;

                default:
                    throw new NotImplementedException(extTypText + " ist nicht unterstützt!");
            }
        }

        /// <summary>
        /// The date uses the sortable pattern yyyy-MM-ddTHH:mm:ss with no offset. The repository
        /// comes last and is left out when there are no levels.
        /// </summary>
        private void CreateArchiveHeader(XmlElement rootXmlElement, XmlDocument doc)
        {
            var header = doc.CreateElement("header");
            rootXmlElement.AppendChild(header);

            var date = doc.CreateElement("date");
            date.InnerText = ErstelltAm.ToString("s");
            header.AppendChild(date);

            var description = doc.CreateElement("description");
            description.InnerText = Bezeichnung;
            header.AppendChild(description);

            var consultantNumber = doc.CreateElement("consultantNumber");
            consultantNumber.InnerText = Beraternummer.ToString();
            header.AppendChild(consultantNumber);

            var clientNumber = doc.CreateElement("clientNumber");
            clientNumber.InnerText = Mandantennummer.ToString();
            header.AppendChild(clientNumber);

            CreateArchiveRepository(header, doc);
        }

        /// <summary>
        /// Writes one document element per entry of Dokumente. guid and type are omitted for any
        /// document with an Invoice extension. Otherwise guid is written unless it is empty, and
        /// type is written as its numeric value unless it is OhneBelegtyp. processID is always
        /// written as the numeric value of Process.
        /// </summary>
        private void CreateArchiveContent(XmlElement rootXmlElement, XmlDocument doc)
        {
            var cnt = doc.CreateElement("content");
            rootXmlElement.AppendChild(cnt);

            foreach (var item in Dokumente)
            {
                var docElement = doc.CreateElement("document");
                cnt.AppendChild(docElement);

                if (!item.Extension.Any(x => x.Typ == ExtensionType.Invoice))
                {
                    if (item.Guid != Guid.Empty)
                    {
                        docElement.SetAttribute("guid", item.Guid.ToString());
                    }

                    if (item.Typ != DocumentType.OhneBelegtyp)
                    {
                        docElement.SetAttribute("type", $"{(int)item.Typ}");
                    }
                }

                docElement.SetAttribute("processID", $"{(int)item.Process}");

                foreach (var ext in item.Extension)
                {
                    var extElement = doc.CreateElement("extension");
                    docElement.AppendChild(extElement);

                    // File extensions carry the type and then the path in name. Invoice and ledger
                    // extensions carry the path in datafile, then the type, and one property child
                    // per entry. A SepaFile extension becomes an empty element with no attributes,
                    // and any other value throws.
                    switch (ext.Typ)
                    {
                        case ExtensionType.File:
                            extElement.SetAttributeNode(GetExtensionType(ext.Typ, doc));
                            extElement.SetAttribute("name", ext.Dateiname);
                            break;

                        case ExtensionType.Invoice:
                        case ExtensionType.CashLedger:
                        case ExtensionType.AccountsPayableLedger:
                        case ExtensionType.AccountsReceivableLedger:
                            extElement.SetAttribute("datafile", ext.Dateiname);
                            extElement.SetAttributeNode(GetExtensionType(ext.Typ, doc));

                            foreach (var prop in ext.Properties)
                            {
                                var propElement = doc.CreateElement("property");
                                propElement.SetAttribute("key", prop.Key);
                                propElement.SetAttribute("value", prop.Value);
                                extElement.AppendChild(propElement);
                            }
                            break;

                        case ExtensionType.SepaFile:
                            break;

                        default:
                            throw new ArgumentOutOfRangeException();
                    }
                }
            }
        }

        /// <summary>
        /// Writes the levels in collection order with ids starting at 1: ["Belege", "Eingang"]
        /// gives level id 1 name Belege and level id 2 name Eingang. Nothing is written for a null
        /// or empty collection.
        /// </summary>
        private void CreateArchiveRepository(XmlElement rootXmlElement, XmlDocument doc)
        {
            if (Ablageort == null || Ablageort.Count == 0)
            {
                return;
            }
            var repositoryElement = doc.CreateElement("repository");
            rootXmlElement.AppendChild(repositoryElement);
            for (var i = 1; i <= Ablageort.Count; i++)
            {
                var levelElement = doc.CreateElement("level");
                levelElement.SetAttribute("id", i.ToString());
                levelElement.SetAttribute("name", Ablageort[i - 1]);
                repositoryElement.AppendChild(levelElement);
            }
        }

        /// <summary>
        /// Builds the xsi:type attribute in the XML Schema instance namespace. File and Invoice are
        /// capitalized while the ledger names start in lower case, and the case-insensitive string
        /// overload reads both back. SepaFile has no case here and would throw
        /// ArgumentOutOfRangeException, but CreateArchiveContent does not call this for SepaFile.
        /// </summary>
        private static XmlAttribute GetExtensionType(ExtensionType typ, XmlDocument doc)
        {
            var typattr = doc.CreateAttribute("xsi", "type", "http://www.w3.org/2001/XMLSchema-instance");
            switch (typ)
            {
                case ExtensionType.File:
                    typattr.Value = "File";
                    break;

                case ExtensionType.AccountsPayableLedger:
                    typattr.Value = "accountsPayableLedger";
                    break;

                case ExtensionType.AccountsReceivableLedger:
                    typattr.Value = "accountsReceivableLedger";
                    break;

                case ExtensionType.Invoice:
                    typattr.Value = "Invoice";
                    break;

                case ExtensionType.CashLedger:
                    typattr.Value = "cashLedger";
                    break;

                default:
                    throw new ArgumentOutOfRangeException(nameof(typ), typ, null);
            }
            return typattr;
        }
    }
}
