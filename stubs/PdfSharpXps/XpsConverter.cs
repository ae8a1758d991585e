// Stand-in for PdfSharp.Xps.XpsConverter (PDFsharp 1.x): renders the text (Glyphs) of an XPS fixed page onto a
// PDF page with PDFsharp 6, using the fonts the XPS package embeds. Paths, images and brushes other than solid
// colours are not drawn. Written from its callers.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Packaging;
using System.Linq;
using System.Xml.Linq;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using PdfSharp.Pdf;
using PdfSharp.Xps.XpsModel;

namespace PdfSharp.Xps
{
    public class XpsConverter
    {
        readonly PdfDocument _pdf;
        readonly XpsModel.XpsDocument _xps;

        public XpsConverter(PdfDocument pdf, XpsModel.XpsDocument xps)
        {
            _pdf = pdf ?? throw new ArgumentNullException(nameof(pdf));
            _xps = xps ?? throw new ArgumentNullException(nameof(xps));
        }

        /// <summary>Renders the page with index xpsPageIndex, counted over all documents of the XPS file.</summary>
        public void RenderPage(PdfPage page, int xpsPageIndex)
        {
            var fixedPage = _xps.Documents.SelectMany(d => d.Pages).ElementAt(xpsPageIndex);
            page.Width = XUnit.FromPoint(fixedPage.Width * 0.75);
            page.Height = XUnit.FromPoint(fixedPage.Height * 0.75);
            using (var gfx = XGraphics.FromPdfPage(page))
            {
                gfx.ScaleTransform(0.75);
                RenderChildren(gfx, fixedPage, fixedPage.Content);
            }
        }

        void RenderChildren(XGraphics gfx, FixedPage page, XElement parent)
        {
            foreach (var element in parent.Elements())
            {
                var state = gfx.Save();
                var transform = (string)element.Attribute("RenderTransform");
                if (!string.IsNullOrEmpty(transform))
                {
                    var m = Numbers(transform);
                    gfx.MultiplyTransform(new XMatrix(m[0], m[1], m[2], m[3], m[4], m[5]));
                }
                switch (element.Name.LocalName)
                {
                    case "Canvas":
                        RenderChildren(gfx, page, element);
                        break;
                    case "Glyphs":
                        RenderGlyphs(gfx, page, element);
                        break;
                }
                gfx.Restore(state);
            }
        }

        void RenderGlyphs(XGraphics gfx, FixedPage page, XElement glyphs)
        {
            var text = (string)glyphs.Attribute("UnicodeString");
            if (string.IsNullOrEmpty(text))
                return;
            if (text.StartsWith("{}", StringComparison.Ordinal))
                text = text.Substring(2);
            var fontUri = PackUriHelper.ResolvePartUri(page.Uri, new Uri((string)glyphs.Attribute("FontUri"), UriKind.Relative));
            var family = XpsFontResolver.Register(fontUri, () => page.Owner.ReadBytes(fontUri));
            var size = Number((string)glyphs.Attribute("FontRenderingEmSize"));
            var font = new XFont(family, size);
            gfx.DrawString(text, font, Brush((string)glyphs.Attribute("Fill")), Number((string)glyphs.Attribute("OriginX")),
                Number((string)glyphs.Attribute("OriginY")), XStringFormats.BaseLineLeft);
        }

        static XBrush Brush(string fill)
        {
            if (string.IsNullOrEmpty(fill) || fill[0] != '#')
                return XBrushes.Black;
            var argb = uint.Parse(fill.Substring(1), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            if (fill.Length == 7)
                argb |= 0xFF000000;
            return new XSolidBrush(XColor.FromArgb((int)argb));
        }

        static double Number(string value)
        {
            return string.IsNullOrEmpty(value) ? 0 : double.Parse(value, CultureInfo.InvariantCulture);
        }

        static double[] Numbers(string value)
        {
            return value.Split(new[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(Number).ToArray();
        }
    }

    /// <summary>Serves the fonts embedded in XPS packages to PDFsharp; obfuscated fonts (.odttf) are restored first.</summary>
    internal sealed class XpsFontResolver : IFontResolver
    {
        static readonly Dictionary<string, byte[]> Fonts = new Dictionary<string, byte[]>();
        static readonly XpsFontResolver Instance = new XpsFontResolver();

        internal static string Register(Uri fontUri, Func<byte[]> read)
        {
            lock (Fonts)
            {
                if (GlobalFontSettings.FontResolver == null)
                    GlobalFontSettings.FontResolver = Instance;
                var name = "xps" + fontUri.OriginalString;
                if (!Fonts.ContainsKey(name))
                {
                    var bytes = read();
                    if (fontUri.OriginalString.EndsWith(".odttf", StringComparison.OrdinalIgnoreCase))
                        Deobfuscate(bytes, Path.GetFileNameWithoutExtension(fontUri.OriginalString));
                    Fonts.Add(name, bytes);
                }
                return name;
            }
        }

        /// <summary>The first 32 bytes are XOR-ed with the GUID of the part name, its hex pairs read backwards.</summary>
        static void Deobfuscate(byte[] font, string guid)
        {
            var hex = guid.Replace("-", string.Empty);
            var key = new byte[16];
            for (int i = 0; i < 16; i++)
                key[i] = Convert.ToByte(hex.Substring(i * 2, 2), 16);
            for (int i = 0; i < 32 && i < font.Length; i++)
                font[i] ^= key[15 - (i % 16)];
        }

        public FontResolverInfo ResolveTypeface(string familyName, bool isBold, bool isItalic)
        {
            lock (Fonts)
                return Fonts.ContainsKey(familyName) ? new FontResolverInfo(familyName) : null;
        }

        public byte[] GetFont(string faceName)
        {
            lock (Fonts)
                return Fonts.TryGetValue(faceName, out var bytes) ? bytes : null;
        }
    }
}
