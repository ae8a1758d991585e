// Stand-in for the QuestPDF document model (QuestPDF.Infrastructure / QuestPDF.Drawing / QuestPDF.Helpers), which no
// registry here serves. Written from the callers in 074 (Drucken/KontoDocument, AbstimmungDocument, ReportUtilities):
// only the types and members they use. The layout is simple: elements are stacked top to bottom, tables and columns
// break between their rows (table headers repeat on each page), header and footer are drawn on every page.
// Document.GeneratePdf (Fluent.cs) hands the drawing on to PDFsharp.
using System;

namespace QuestPDF.Infrastructure
{
    /// <summary>A document: composes its pages into the container and gives its metadata.</summary>
    public interface IDocument
    {
        void Compose(IDocumentContainer container);

        QuestPDF.Drawing.DocumentMetadata GetMetadata();
    }

    public interface IDocumentContainer
    {
    }

    /// <summary>A slot that takes one element; the fluent calls (QuestPDF.Fluent) fill it.</summary>
    public interface IContainer
    {
    }

    /// <summary>Font family, size and weight of text; each call returns a changed copy.</summary>
    public sealed class TextStyle
    {
        public static TextStyle Default { get; } = new TextStyle();

        internal string Family { get; private set; }
        internal float? Size { get; private set; }
        internal bool? Bold { get; private set; }

        internal TextStyle With(string family = null, float? size = null, bool? bold = null)
        {
            return new TextStyle { Family = family ?? Family, Size = size ?? Size, Bold = bold ?? Bold };
        }

        /// <summary>This style where it sets a value, else the given parent style.</summary>
        internal TextStyle Over(TextStyle parent)
        {
            return parent == null ? this : new TextStyle { Family = Family ?? parent.Family, Size = Size ?? parent.Size, Bold = Bold ?? parent.Bold };
        }
    }
}

namespace QuestPDF.Drawing
{
    public sealed class DocumentMetadata
    {
        public static DocumentMetadata Default => new DocumentMetadata();

        /// <summary>Pages after which layout gives up (a document that keeps growing is an error).</summary>
        public int DocumentLayoutExceptionThreshold { get; set; } = 250;
    }
}

namespace QuestPDF.Helpers
{
    /// <summary>Page size in points.</summary>
    public sealed class PageSize
    {
        public PageSize(float width, float height)
        {
            Width = width;
            Height = height;
        }

        public float Width { get; }
        public float Height { get; }

        public PageSize Portrait() => new PageSize(Math.Min(Width, Height), Math.Max(Width, Height));

        public PageSize Landscape() => new PageSize(Math.Max(Width, Height), Math.Min(Width, Height));
    }

    public static class PageSizes
    {
        /// <summary>210 x 297 mm.</summary>
        public static PageSize A4 => new PageSize(595.4f, 842f);
    }
}
