// Stand-in for PdfSharp.Xps (the XPS-to-PDF converter that came with PDFsharp 1.x): the XPS model the callers
// use (XpsDocument.Open, Documents, PageCount, Pages, Width/Height, Close). Written from its callers; it reads
// the XPS package with System.IO.Packaging.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Packaging;
using System.Linq;
using System.Xml.Linq;

namespace PdfSharp.Xps.XpsModel
{
    public class XpsDocument
    {
        const string FixedRepresentation = "http://schemas.microsoft.com/xps/2005/06/fixedrepresentation";
        readonly Package _package;

        XpsDocument(Package package)
        {
            _package = package;
            var start = package.GetRelationshipsByType(FixedRepresentation).FirstOrDefault()
                        ?? throw new InvalidDataException("No XPS fixed document sequence in the package.");
            var seqUri = PackUriHelper.ResolvePartUri(new Uri("/", UriKind.Relative), start.TargetUri);
            var seq = Load(seqUri);
            var docs = new List<FixedDocument>();
            if (seq.Root.Name.LocalName == "FixedDocument")
                docs.Add(new FixedDocument(this, seqUri, seq));
            else
                foreach (var reference in seq.Root.Elements().Where(e => e.Name.LocalName == "DocumentReference"))
                {
                    var docUri = PackUriHelper.ResolvePartUri(seqUri, new Uri((string)reference.Attribute("Source"), UriKind.Relative));
                    docs.Add(new FixedDocument(this, docUri, Load(docUri)));
                }
            Documents = docs;
        }

        public static XpsDocument Open(string path)
        {
            return new XpsDocument(Package.Open(path, FileMode.Open, FileAccess.Read, FileShare.Read));
        }

        public IEnumerable<FixedDocument> Documents { get; }

        public void Close()
        {
            _package.Close();
        }

        internal XDocument Load(Uri partUri)
        {
            using (var stream = _package.GetPart(partUri).GetStream(FileMode.Open, FileAccess.Read))
                return XDocument.Load(stream);
        }

        internal byte[] ReadBytes(Uri partUri)
        {
            using (var stream = _package.GetPart(partUri).GetStream(FileMode.Open, FileAccess.Read))
            using (var memory = new MemoryStream())
            {
                stream.CopyTo(memory);
                return memory.ToArray();
            }
        }
    }

    public class FixedDocument
    {
        internal FixedDocument(XpsDocument owner, Uri uri, XDocument xml)
        {
            Pages = xml.Root.Elements().Where(e => e.Name.LocalName == "PageContent")
                .Select(pc => new FixedPage(owner, PackUriHelper.ResolvePartUri(uri, new Uri((string)pc.Attribute("Source"), UriKind.Relative))))
                .ToList();
        }

        public int PageCount => Pages.Count;

        public IList<FixedPage> Pages { get; }
    }

    public class FixedPage
    {
        XElement _content;

        internal FixedPage(XpsDocument owner, Uri uri)
        {
            Owner = owner;
            Uri = uri;
        }

        internal XpsDocument Owner { get; }
        internal Uri Uri { get; }

        /// <summary>The page's root element, read on first use.</summary>
        internal XElement Content => _content ?? (_content = Owner.Load(Uri).Root);

        /// <summary>Width in XPS units (1/96 inch).</summary>
        public double Width => double.Parse((string)Content.Attribute("Width"), CultureInfo.InvariantCulture);

        /// <summary>Height in XPS units (1/96 inch).</summary>
        public double Height => double.Parse((string)Content.Attribute("Height"), CultureInfo.InvariantCulture);
    }
}
