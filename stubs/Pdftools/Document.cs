// Stands in for the outside PDF library the code imports as Vallalia.Pdftools.Tools.Text (Document, Image).
// The document is built with the served package PdfPig and written by its PdfWriter on Close.
using System;
using System.Collections.Generic;
using UglyToad.PdfPig.Writer;
using Vallalia.Pdftools.Tools.Text.Pdf;

namespace Vallalia.Pdftools.Tools.Text
{
    /// <summary>A PDF document under construction: pages are opened with NewPage and filled with Add.</summary>
    public class Document
    {
        private readonly List<List<Image>> pages = new List<List<Image>>();

        internal PdfWriter Writer { get; set; }

        public bool IsOpen { get; private set; }

        public void Open() => IsOpen = true;

        public bool NewPage()
        {
            if (!IsOpen) throw new InvalidOperationException("The document is not open.");
            pages.Add(new List<Image>());
            return true;
        }

        public bool Add(Image element)
        {
            if (!IsOpen) throw new InvalidOperationException("The document is not open.");
            if (pages.Count == 0) pages.Add(new List<Image>());
            pages[pages.Count - 1].Add(element);
            return true;
        }

        /// <summary>Writes every page to the writer's stream. A page holding an imported page becomes a copy of it.</summary>
        public void Close()
        {
            if (!IsOpen) return;
            IsOpen = false;
            if (Writer == null) return;
            using (var builder = new PdfDocumentBuilder())
            {
                foreach (var page in pages)
                {
                    var imported = page.Find(i => i.Template is PdfImportedPage)?.Template as PdfImportedPage;
                    if (imported != null) builder.AddPage(imported.Reader.Document, imported.PageNumber);
                    else builder.AddPage(UglyToad.PdfPig.Content.PageSize.A4);
                }
                if (pages.Count == 0) builder.AddPage(UglyToad.PdfPig.Content.PageSize.A4);
                var bytes = builder.Build();
                Writer.Stream.Write(bytes, 0, bytes.Length);
                Writer.Stream.Flush();
            }
        }
    }

    /// <summary>An element to place on a page.</summary>
    public class Image
    {
        private Image(PdfTemplate template) { Template = template; }

        internal PdfTemplate Template { get; }

        public static Image GetInstance(PdfTemplate template) => new Image(template);
    }
}
