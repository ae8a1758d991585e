using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace Vallalia.Rechnungswesen.Maske.Dokumente
{
    /// <summary>
    /// Paginator to change the view of a printed page
    /// </summary>
    internal class TransferDocumentPaginator : DocumentPaginator, IDisposable
    {
        /// <summary>
        /// Page size
        /// </summary>
        private Size m_PageSize;

        /// <summary>
        /// Margin of each page
        /// </summary>
        private Size m_Margin;

        /// <summary>
        /// Wrapped DocumentPaginator providing the original pages
        /// </summary>
        private DocumentPaginator m_Paginator;

        /// <summary>
        /// Typeface of the page header text
        /// </summary>
        private Typeface m_Typeface;

        private DrariRia.Mandant m_Mandant;

        #region Public Methods

        /// <summary>
        /// Creates the paginator for the page header.
        /// </summary>
        public TransferDocumentPaginator(DrariRia.Mandant mandant, DocumentPaginator paginator, Size pageSize, Size margin)
        {
            // The page header is built from the client's number and name, so mandant must not be
            // null.
            m_Mandant = mandant;
            m_PageSize = pageSize;
            m_Margin = margin;
            m_Paginator = paginator;
            // The wrapped paginator lays out into the page minus the margin, e.g. 816x1056 with
            // margin 48x48 gives 768x1008.
            m_Paginator.PageSize = new Size(m_PageSize.Width - margin.Width, m_PageSize.Height - margin.Height);
        }

        #endregion

        #region Private Methods
        /// <summary>
        /// Shifts a box by the margin to match the page translated in GetPage; an empty Rect is
        /// returned unchanged because its offsets are not valid numbers.
        /// </summary>
        private Rect Move(Rect rect)
        {
            if (rect.IsEmpty)
            {
                return rect;
            }
            else
            {
                return new Rect(
                rect.Left + m_Margin.Width,
                rect.Top + m_Margin.Height,
                rect.Width, rect.Height);
            }
        }
        #endregion

        #region Overrides
        /// <summary>
        /// Gets the desired page.
        /// </summary>
        /// <param name="pageNumber">The zero-based page number of the document page that is needed.</param>
        public override DocumentPage GetPage(int pageNumber)
        {
            DocumentPage page = m_Paginator.GetPage(pageNumber);

            ContainerVisual newpage = new ContainerVisual();
            DrawingVisual title = new DrawingVisual();
            using (DrawingContext ctx = title.RenderOpen())
            {
                //--------------------------------------------------
                // Draw Page Header
                //--------------------------------------------------

                if (m_Typeface == null)
                    m_Typeface = new Typeface("Arial");

                string leftHeaderTitle = "vallalia.fibu-Dokumentenpool - gelöschte unverarbeitete Dokumente";
                string leftHeaderSubTitle = string.Format("Mandant: {0}-{1}", m_Mandant.Nummer, m_Mandant.Bezeichnung);
                // The date is the time of printing, not of deletion.
                string leftHeaderImportCompany = string.Format("Datum: {0:dd.MM.yyyy}", DateTime.Now);

                string rightHeaderReportPage = string.Format("Seite: {0}", pageNumber + 1);

                FormattedText text = new FormattedText(
                    leftHeaderTitle + System.Environment.NewLine + leftHeaderSubTitle + Environment.NewLine + leftHeaderImportCompany,
                    CultureInfo.CurrentCulture,
                    FlowDirection.LeftToRight,
                    m_Typeface,
                    9.0,
                    Brushes.Black,
                    VisualTreeHelper.GetDpi(title).PixelsPerDip
                    );

                // Only the title line is made bold at size 10; the two lines below keep size 9.
                text.SetFontSize(10.0, 0, leftHeaderTitle.Length);
                text.SetFontWeight(FontWeights.Bold, 0, leftHeaderTitle.Length);

                ctx.DrawText(text, new Point(m_Margin.Width + 5, 0));

                text = new FormattedText(
                    rightHeaderReportPage,
                    CultureInfo.CurrentCulture,
                    FlowDirection.LeftToRight,
                    m_Typeface,
                    9.0,
                    Brushes.Black,
                    VisualTreeHelper.GetDpi(title).PixelsPerDip
                    );
                // The page number sits 60 units left of the right edge less twice the margin, 25
                // units below the top.
                ctx.DrawText(text, new Point(m_PageSize.Width - (m_Margin.Width * 2) - 60, 25));
                ctx.DrawLine(
                    new Pen(Brushes.Black, 1),
                    new Point(m_Margin.Width + 5, m_Margin.Height + 7),
                    new Point(m_PageSize.Width - (m_Margin.Width * 2) - 20, m_Margin.Height + 7)
                );
            }

            // Scale the printed page a little bit smaller
            ContainerVisual cv = new ContainerVisual();
            cv.Children.Add(page.Visual);
            // Scales the content to 95% and offsets it by 2.5% of the content box on each axis,
            // e.g. 768 wide gives 19.2, centring the smaller page.
            cv.Transform = new MatrixTransform(0.95, 0, 0, 0.95, .025 * page.ContentBox.Width, .025 * page.ContentBox.Height);

            // Append Page Header and Printed Page
            newpage.Children.Add(cv);
            // Added after the content, so the header is drawn on top of it.
            newpage.Children.Add(title);
            // The whole page, header included, is moved in by the margin.
            newpage.Transform = new TranslateTransform(m_Margin.Width, m_Margin.Height);

            // initialize the new page
            return new DocumentPage(newpage, m_PageSize, Move(page.BleedBox), Move(page.ContentBox));
        }

        /// <summary>
        /// Is the page count valid
        /// </summary>
        public override bool IsPageCountValid
        {
            get { return m_Paginator.IsPageCountValid; }
        }

        /// <summary>
        /// Gets the page count.
        /// </summary>
        public override int PageCount
        {
            get { return m_Paginator.PageCount; }
        }

        /// <summary>
        /// The size of the document page
        /// </summary>
        public override Size PageSize
        {
            get
            {
                return m_Paginator.PageSize;
            }
            set
            {
                m_Paginator.PageSize = value;
            }
        }

        /// <summary>
        /// The content that is being paginated.
        /// </summary>
        public override IDocumentPaginatorSource Source
        {
            get { return m_Paginator.Source; }
        }

        /// <summary>
        /// Dispose silent
        /// </summary>
        public void Dispose()
        {
            if (m_Paginator != null)
            {
                m_Paginator = null;
            }
        }

        #endregion
    }
}
