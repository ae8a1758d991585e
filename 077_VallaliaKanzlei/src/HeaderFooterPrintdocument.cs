/*
 * Fills page numbers and the total page count into rich-text page headers and footers of a print
 * document. For each page, OnPageConfigure picks a layout: the base result, else the new-page
 * layout change of the last fragment on the nearest earlier page that has one, else the document
 * layout if it has a header or footer. CheckTagChilds then walks that header and footer, replaces
 * the page-number tag and records whether the page-count tag occurs. When a generation finishes
 * with an unknown count and such a tag was seen, OnBusyStateChanged stores the page count and
 * generates again, so the second pass can substitute it.
 */
using System;
using C1.C1Preview;
using System.Linq;

namespace Vallalia.Kanzlei
{
    [System.ComponentModel.DesignerCategory("code")]
    public class HeaderFooterPrintdocument : C1PrintDocument
    {
        /// <summary>
        /// -1 means unknown; it is set to the real count only between the first finished pass and
        /// the regeneration.
        /// </summary>
        private int pageCount = -1; // Gesamtanzahl der Seiten
        // Merkerflags für die Einbindung von #PageCount# in Kopf- bzw. Fußzeile 
        private bool? hasHeaderPageCountFlag;
        private bool? hasFooterPageCountFlag;
        // Flag: das Dokument wird zum Zweck der Ermittlung der Gesamtseitenanzahl
        // erneut generiert. (Kopf/Fußzeile!)
        private bool isGeneratingForPageCount;

        /// <summary>
        /// 0 and 1 both leave numbering at page.PageNo; higher values shift it, e.g. 5 gives page 1
        /// the number 5 and page 3 the number 7.
        /// </summary>
        private UInt32 startSeitennummerierung=0;
        public UInt32 StartSeitennummerierung
        {
            get { return startSeitennummerierung; }
            set { startSeitennummerierung = value; }
        }

        public HeaderFooterPrintdocument()
        {
        }


        protected override PageLayout OnPageConfigure(Page page)
        {

            PageLayout res = base.OnPageConfigure(page);

            if (res == null)
            {
                // durchsucht die Seiten rückwärts nach einen RenderFragment (Gesamttext)
                // mit einem definierten RenderChangePage.PageLayout ...
                for (int i = Pages.Count - 1; i >= 0; i--)
                {
                    if (Pages[i].HasFragments)
                    {
                        // Only the last fragment of a page is examined; a layout change after the
                        // object is preferred over one before it.
                        RenderFragment frag = Pages[i].Fragments[Pages[i].Fragments.Count - 1];

                        var lcnp = frag.RenderObject.LayoutChangeAfter as C1.C1Preview.LayoutChangeNewPage;
                        if (lcnp == null)
                            lcnp = frag.RenderObject.LayoutChangeBefore as C1.C1Preview.LayoutChangeNewPage;

                        if (lcnp != null && lcnp.PageLayout != null)
                        {
                            res = lcnp.PageLayout.Clone();
                            break;
                        }
                    }
                }
            }

            // The document-wide layout is used only if it actually defines a header or footer.
            if (res == null && PageLayout != null)
                if (PageLayout.PageHeader != null || PageLayout.PageFooter != null)
                    res = PageLayout.Clone();

            // Hat das PageLayout eine Kopf- und/oder Fußzeile? 
            // => durchlaufe sie und ersetze die Tags
            if (res != null && (res.PageHeader != null || res.PageFooter != null))
            {
                if (res.PageHeader != null)
                    CheckTagChilds(page, res.PageHeader, false);
                if (res.PageFooter != null)
                    CheckTagChilds(page, res.PageFooter, true);
            }
            else
            {
                // Only undecided flags become false, so a true found on an earlier page is kept.
                if (!hasHeaderPageCountFlag.HasValue)
                    hasHeaderPageCountFlag = false;
                if (!hasFooterPageCountFlag.HasValue)
                    hasFooterPageCountFlag = false;
            }

            return res;
        }

        protected override void OnDocumentStarting()
        {
            // Falls die letzte Generierung nicht nur der Bestimmung der Seitenanzahl diente, 
            // die Infos über Kopf-/Fußzeile wegwerfen und
            // bei der nächsten Generierung wieder suchen!
            if (!isGeneratingForPageCount)
            {
                pageCount = -1;
                hasHeaderPageCountFlag = null;
                hasFooterPageCountFlag = null;
            }

            base.OnDocumentStarting();
        }

        protected override void OnBusyStateChanged()
        {
            base.OnBusyStateChanged();

            // wir warten auf das Fertigstellen der Seitengenerierung ...
            if (BusyState == C1.C1Preview.BusyStateEnum.Ready && pageCount == -1)
            {
                // falls wir die Seitenanzahl brauchen ...
                if ((hasHeaderPageCountFlag == true) || (hasFooterPageCountFlag == true))
                {
                    // ... wird neu generiert ...
                    isGeneratingForPageCount = true;
                    // The count must be set before Generate so CheckTagChilds can substitute it in
                    // the second pass.
                    pageCount = Pages.Count;
                    Generate();
                    isGeneratingForPageCount = false;
                }
            }
        }

        // prüft die Childs auf RenderRichTexte und ersetzt gegebenenfalls die Tags 
        private bool CheckTagChilds(Page page, RenderObject ro, bool isFooter)
        {
            if (ro == null)
                return false;

            if (ro is RenderRichText)
            {
                RenderRichText rtt = (RenderRichText)ro;
                // ersetze #PageNo# ...
                int seitenNr = page.PageNo;
                // Example: StartSeitennummerierung 10, PageNo 2 gives 2 + 10 - 1 = 11.
                if (StartSeitennummerierung > 1)
                    seitenNr = page.PageNo + (int)StartSeitennummerierung - 1;
                rtt.Rtf = rtt.Rtf.Replace(HeaderFooterManagement.GetC1TagPageNo(this), seitenNr.ToString());

                // und merke sich gleichzeitig, ob #PageCount# vorkommt ...
                if (!isFooter && (hasHeaderPageCountFlag == null || hasHeaderPageCountFlag.Value == false))
                    hasHeaderPageCountFlag = rtt.Rtf.Contains(HeaderFooterManagement.GetC1TagPageCount(this));
                if (isFooter && (hasFooterPageCountFlag == null || hasFooterPageCountFlag.Value == false))
                    hasFooterPageCountFlag = rtt.Rtf.Contains(HeaderFooterManagement.GetC1TagPageCount(this));

                // und ersetze #PageCount# gegebenenfalls ...
                if (pageCount != -1)
                    rtt.Rtf = rtt.Rtf.Replace(HeaderFooterManagement.GetC1TagPageCount(this), pageCount.ToString());

                return true;
            }
            else if (ro is RenderArea)
            {
                bool ret = false;
                foreach (RenderObject ro1 in ((RenderArea)ro).Children)
                    ret |= this.CheckTagChilds(page, ro1, isFooter);
                return ret;
            }
            else if (ro is RenderTable)
            {
                bool ret = false;
                // Table cells are searched the same way through each cell's render object.
                foreach (C1.C1Preview.TableCell tc in ((RenderTable)ro).Cells)
                    ret |= this.CheckTagChilds(page, tc.RenderObject, isFooter);
                return ret;
            }
            else
                return false;
        }
    }
}
