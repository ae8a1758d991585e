// Stand-in for ComponentOne C1PrintDocument's export (C1.C1Preview.Export), written from the callers.
// RTF export writes the document's text and tables as RTF paragraphs and table rows; PDF export writes the text of
// each generated page as lines of a plain PDF page (Helvetica). Pictures and exact positions are not reproduced.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace C1.C1Preview.Export
{
    public abstract class Exporter
    {
        public C1PrintDocument Document { get; set; }
        public bool ShowOptions { get; set; }
        public OutputRange Range { get; set; }

        public void Export(string fileName)
        {
            using (var fs = File.Create(fileName)) Export(fs);
        }

        public void Export(Stream stream)
        {
            if (Document == null) throw new InvalidOperationException("No document to export.");
            Write(stream);
        }

        protected abstract void Write(Stream stream);
    }

    public class RtfExporter : Exporter
    {
        public bool FixedPositioning { get; set; }
        public bool OpenXmlDocument { get; set; }

        protected override void Write(Stream stream)
        {
            var sb = new StringBuilder();
            sb.Append("{\\rtf1\\ansi\\ansicpg1252\\deff0{\\fonttbl{\\f0 Arial;}}\n");
            foreach (var ro in Document.Body.Children) WriteObject(sb, ro);
            sb.Append("}");
            var bytes = Encoding.GetEncoding(1252).GetBytes(sb.ToString());
            stream.Write(bytes, 0, bytes.Length);
        }

        static void WriteObject(StringBuilder sb, RenderObject ro)
        {
            if (ro is RenderTable t)
            {
                for (int r = 0; r < t.Rows.Count; r++)
                {
                    sb.Append("\\trowd");
                    for (int c = 0, x = 0; c < t.Cols.Count; c++)
                    {
                        var w = t.Cols[c].Width;
                        x += w.IsAuto || w.IsEmpty || w.UnitType == UnitTypeEnum.Percent ? 1500 : (int)w.ConvertUnit(UnitTypeEnum.Twip);
                        sb.Append("\\cellx").Append(x);
                    }
                    sb.Append('\n');
                    for (int c = 0; c < t.Cols.Count; c++)
                    {
                        var cell = t.cells.TryGetValue((r, c), out var tc) ? tc : null;
                        sb.Append("\\pard\\intbl ");
                        if (cell != null) sb.Append(Escape(cell.ContentText()));
                        sb.Append("\\cell\n");
                    }
                    sb.Append("\\row\n");
                }
                sb.Append("\\pard\\par\n");
            }
            else if (ro is RenderRichText rr && !string.IsNullOrEmpty(rr.Rtf))
            {
                sb.Append("\\pard ").Append(Escape(rr.ContentTextForExport())).Append("\\par\n");
            }
            else if (ro is RenderArea || ro.GetType() == typeof(RenderObject))
            {
                foreach (var c in ro.Children) WriteObject(sb, c);
            }
            else
            {
                var text = ro.ContentTextForExport();
                if (!string.IsNullOrEmpty(text)) sb.Append("\\pard ").Append(Escape(text)).Append("\\par\n");
            }
            if (ro.BreakAfter == BreakEnum.Page || ro.LayoutChangeAfter is LayoutChangeNewPage) sb.Append("\\page\n");
        }

        static string Escape(string s)
        {
            var sb = new StringBuilder();
            foreach (char ch in s ?? "")
            {
                if (ch == '\\' || ch == '{' || ch == '}') sb.Append('\\').Append(ch);
                else if (ch == '\n') sb.Append("\\line ");
                else if (ch == '\r') continue;
                else if (ch == '\t') sb.Append("\\tab ");
                else if (ch > 127) sb.Append("\\u").Append((int)(short)ch).Append('?');
                else sb.Append(ch);
            }
            return sb.ToString();
        }
    }

    public class PdfExporter : Exporter
    {
        protected override void Write(Stream stream)
        {
            if (Document.Pages.Count == 0) Document.Generate();
            var objects = new List<string>();
            var pageIds = new List<int>();
            // 1: catalog, 2: pages, 3: font; pages and their contents follow
            int next = 4;
            var bodies = new List<string>();
            foreach (var page in Document.Pages)
            {
                var content = new StringBuilder("BT /F1 10 Tf 12 TL 56 800 Td\n");
                foreach (var f in page.Fragments)
                    foreach (var line in (f.Text() ?? "").Replace("\r", "").Split('\n'))
                        content.Append('(').Append(PdfEscape(line.Replace('\t', ' '))).Append(") Tj T*\n");
                content.Append("ET");
                pageIds.Add(next);
                bodies.Add(content.ToString());
                next += 2;
            }
            var sb = new StringBuilder("%PDF-1.4\n");
            var offsets = new List<int>();
            void Obj(string body)
            {
                offsets.Add(Encoding.GetEncoding(1252).GetByteCount(sb.ToString()));
                sb.Append(offsets.Count).Append(" 0 obj\n").Append(body).Append("\nendobj\n");
            }
            Obj("<< /Type /Catalog /Pages 2 0 R >>");
            var kids = new StringBuilder();
            foreach (var id in pageIds) kids.Append(id).Append(" 0 R ");
            Obj("<< /Type /Pages /Kids [" + kids + "] /Count " + pageIds.Count + " >>");
            Obj("<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>");
            for (int i = 0; i < pageIds.Count; i++)
            {
                Obj("<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 3 0 R >> >> /Contents " + (pageIds[i] + 1) + " 0 R >>");
                Obj("<< /Length " + Encoding.GetEncoding(1252).GetByteCount(bodies[i]) + " >>\nstream\n" + bodies[i] + "\nendstream");
            }
            int xref = Encoding.GetEncoding(1252).GetByteCount(sb.ToString());
            sb.Append("xref\n0 ").Append(offsets.Count + 1).Append("\n0000000000 65535 f \n");
            foreach (var o in offsets) sb.Append(o.ToString("D10", CultureInfo.InvariantCulture)).Append(" 00000 n \n");
            sb.Append("trailer\n<< /Size ").Append(offsets.Count + 1).Append(" /Root 1 0 R >>\nstartxref\n").Append(xref).Append("\n%%EOF\n");
            var bytes = Encoding.GetEncoding(1252).GetBytes(sb.ToString());
            stream.Write(bytes, 0, bytes.Length);
        }

        static string PdfEscape(string s) => s.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)");
    }

    public class ExportProvider
    {
        readonly Func<Exporter> create;

        internal ExportProvider(string name, string extension, Func<Exporter> create)
        {
            FormatName = name; DefaultExtension = extension; this.create = create;
        }

        public string FormatName { get; }
        public string DefaultExtension { get; }
        public Exporter NewExporter() => create();
    }

    public static class ExportProviders
    {
        public static ExportProvider PdfExportProvider { get; } = new ExportProvider("PDF", "pdf", () => new PdfExporter());
        public static ExportProvider RtfExportProvider { get; } = new ExportProvider("RTF", "rtf", () => new RtfExporter());

        internal static ExportProvider ByExtension(string extension)
        {
            var ext = (extension ?? "").TrimStart('.').ToLowerInvariant();
            if (ext == "rtf") return RtfExportProvider;
            if (ext == "pdf") return PdfExportProvider;
            throw new NotSupportedException("No export provider for '" + extension + "'.");
        }
    }
}

