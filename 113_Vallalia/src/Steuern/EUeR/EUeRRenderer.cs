/*
 * Turns the loaded EUeR form set into C1Preview render objects: as the whole form chain, as single
 * selected pages, or as forms per partner. One of the Init overloads must supply EUeRFormulare
 * first, because every render path and the page lookup iterate it. Forms are found by the last two
 * digits of their ID, given A4 zero-margin page settings, and drawn through
 * Formular.RenderFormular, on A3 as half-sheet pages. The public RenderPage overloads first check
 * the client password through the AuthAgent of the drive given to the constructor and move the
 * field columns from the EUeRDefinition.
 */
using C1.C1Preview;
using Vallalia.Security;
using Vallalia.Steuern.Formular;
using VallaliaBasis;
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;

namespace Vallalia.Steuern.EUeR
{
    using Formular = Vallalia.Steuern.Formular.Formular;

    public sealed class EUeRRenderer : IDisposable
    {
        /// <summary>
        /// Seite1 to Seite4 carry the values 1 to 4. On A3, RenderFormular passes the value to
        /// MarginsFromPage as the page number, so odd pages land on the right half of the sheet and
        /// even ones on the left.
        /// </summary>
        public enum EUeRPageEnum
        {
            Seite1=1, 
            Seite2, 
            Seite3, 
            Seite4, 
            Schuldzinsen, 
            Anlageverzeichis, 
            LuF 
        }

        /// <summary>
        /// Set only by Init(uint, int), which loads its own form set; Dispose frees EUeRFormulare
        /// only while this is true, and Init(Formulare) leaves it unchanged.
        /// </summary>
        private bool m_objectOwner;
        private const int BlattAV = 2;
        private readonly string laufwerk;
        private readonly AuthAgent authAgent;
        /// <summary>
        /// The AuthAgent for this drive is fetched once here and used by CheckMdPasswort for every
        /// later password check.
        /// </summary>
        public EUeRRenderer(string laufwerk)
        {
            this.laufwerk = laufwerk;
            this.authAgent = AuthAgent.GetAgent(laufwerk);
        }

        /// <summary>
        /// Null until an Init overload runs, and null again after Dispose.
        /// </summary>
        public Formulare EUeRFormulare
        {
            get;
            private set;
        }

        /// <summary>
        /// Loads the year's EUeR forms and fills their F1Book with the income-tax field values of
        /// client mdnr for that year; jahr is cast to ushort, and this instance becomes owner of
        /// the loaded set.
        /// </summary>
        [CLSCompliant(false)]
        public void Init(uint mdnr, int jahr)
        {
            m_objectOwner = true;
            this.EUeRFormulare = FormularManager.GetEUeRFormulare((ushort)jahr);
            this.EUeRFormulare.F1Book.SetWerte(FeldWerteManager.GetFeldWerte(laufwerk, SteuerArtEnum.Einkommensteuer, mdnr, (ushort)jahr));
        }

        public void Init(Formulare formulare)
        {
            if (formulare == null)
            {
                throw new ArgumentNullException("formulare");
            }

            this.EUeRFormulare = formulare;
        }

        /// <summary>
        /// Renders the whole form chain on portrait A4 without A3 halving, into one RenderArea;
        /// unlike the public RenderPage overloads, no password check or column shift happens here.
        /// </summary>
        public RenderObject Render(IWin32Window owner)
        {
            RenderArea area = new RenderArea();
            // ToArray runs the lazy RenderPage iterator to completion before any child is added.
            RenderObject[] renderObjectArray = RenderPage(false).ToArray<RenderObject>();
            foreach (RenderObject renderObject in renderObjectArray)
            {
                area.Children.Add(renderObject);
            }
            return area;
        }

        /// <summary>
        /// Appends the selected pages to doc's body, each form shifted by offset. A null doc
        /// throws; a null or empty selection returns before the document's default layout is
        /// changed.
        /// </summary>
        public void Render(IWin32Window owner, int offset, List<EUeRPageEnum> printSelectionList, C1PrintDocument doc, bool duplex)
        {
            if (doc == null)
            {
                throw new ArgumentNullException("doc");
            }

            if (printSelectionList == null || printSelectionList.Count == 0)
            {
                return;
            }

            PageLayout pl = new PageLayout(CreatePageSettings());
            doc.PageLayouts.Default = pl;

            // Group keys: the four main pages print as one block, and each of the other three
            // pages forms its own block; duplex padding below is counted per block.
            Dictionary<EUeRPageEnum, string> grouping = new Dictionary<EUeRPageEnum, string>()
            {
                { EUeRPageEnum.Seite1,"a" },
                { EUeRPageEnum.Seite2,"a" },
                { EUeRPageEnum.Seite3,"a" },
                { EUeRPageEnum.Seite4,"a" },
                { EUeRPageEnum.Anlageverzeichis,"b" },
                { EUeRPageEnum.Schuldzinsen,"c" },
                { EUeRPageEnum.LuF,"d" },
            };

            // Pages without a form are dropped before grouping, so they never count toward a
            // block's size. Blocks follow the order of their first page in the list, and pages
            // keep list order within a block: Anlageverzeichis, Seite2, Seite1 gives block b, then
            // block a as Seite2, Seite1.
            IEnumerable<IGrouping<string, EUeRPageEnum>> query = from x in printSelectionList where FormularForPage(x) != null group x by grouping[x] into y select y;

            foreach (var item in query)
            {
                foreach (EUeRPageEnum page in item)
                {
                    Formular f = FormularForPage(page);

                    if (f != null)
                    {
                        f.Offset = offset;
                        RenderObject r = RenderFormular(null, doc, f, false, page, duplex, false);
                        doc.Body.Children.Add(r);
                    }
                }

                // In duplex, a block with an odd page count gets an empty object that starts a new
                // page, so the next block begins on a fresh sheet. Seite1, Seite2, Seite3 plus
                // Schuldzinsen adds one blank after the three main pages and one after
                // Schuldzinsen.
                if (duplex && item.Count() % 2 != 0)
                {
                    RenderObject m1 = new RenderEmpty()
                    {
                        LayoutChangeBefore = new LayoutChangeNewPage()
                    };
                    doc.Body.Children.Add(m1);
                }
            }
        }

        /// <summary>
        /// For each selection in list order, every set flag adds its form, always in the fixed flag
        /// order below. A null doc throws; a null list adds nothing and leaves the layout
        /// unchanged.
        /// </summary>
        public void Render(IEnumerable<EUeRGesellschafterPrintSelection> printSelectionList, C1PrintDocument doc, bool duplex)
        {
            if (doc == null)
            {
                throw new ArgumentNullException("doc");
            }

            if (printSelectionList == null)
            {
                return;
            }

            PageLayout pl = new PageLayout(CreatePageSettings());
            doc.PageLayouts.Default = pl;

            foreach (EUeRGesellschafterPrintSelection ps in printSelectionList)
            {
                if (ps.AnlagSe1)
                {
                    // The partner offset is Nummer minus one, so Nummer 1 renders with offset 0
                    // and Nummer 3 with offset 2.
                    RenderFormular(1, doc, duplex, ps.Nummer - 1);
                }
                if (ps.AnlagSe2)
                {
                    RenderFormular(2, doc, duplex, ps.Nummer - 1);
                }
                if (ps.Er1)
                {
                    RenderFormular(3, doc, duplex, ps.Nummer - 1);
                }
                if (ps.Er2)
                {
                    RenderFormular(4, doc, duplex, ps.Nummer - 1);
                }
                if (ps.Se1)
                {
                    RenderFormular(5, doc, duplex, ps.Nummer - 1);
                }
                if (ps.Se2)
                {
                    RenderFormular(6, doc, duplex, ps.Nummer - 1);
                }
                if (ps.Se3)
                {
                    RenderFormular(7, doc, duplex, ps.Nummer - 1);
                }
                if (ps.Se4)
                {
                    // Se4 selects form number 9.
                    RenderFormular(9, doc, duplex, ps.Nummer - 1);
                }
            }
        }

        /// <summary>
        /// Renders the first form whose ID modulo 100 equals formularId (ID 1203 matches 3) and
        /// adds it to doc's body; if no form matches, nothing is added.
        /// </summary>
        private void RenderFormular(int formularId, C1PrintDocument doc, bool duplex, int gesellschafterOffset)
        {
            foreach (Formular f in EUeRFormulare)
            {
                if (f.ID % 100 == formularId)
                {
                    RenderObject r = RenderFormular(null, doc, f, false, duplex, gesellschafterOffset);
                    doc.Body.Children.Add(r);
                    return;
                }
            }
        }

        /// <summary>
        /// Returns null when the password check fails, and a new empty RenderGraphics when the form
        /// set has no form for the page, so callers can tell the two apart.
        /// </summary>
        public RenderGraphics RenderPage(IWin32Window owner, C1PrintDocument doc, RenderGraphics rg, EUeRDefinition definition, bool a3, bool duplex, EUeRPageEnum page, bool pageBreak)
        {
            if (!CheckMdPasswort(owner, definition))
            {
                return null;
            }

            Formular f = this.FormularForPage(page);
            if (f == null)
            {
                return new RenderGraphics();
            }

            f.Offset = definition.ColEUeR;
            // Columns are assigned, not added, so repeated calls give the same result: with
            // ColEUeR 3, every field goes to column 3 and Anlageverzeichis fields go to column 5.
            foreach (FormularFeld ff in f.Felder)
            {
                if (page == EUeRPageEnum.Anlageverzeichis)
                {
                    ff.Koordinaten.Spalte = (ushort)(definition.ColEUeR + 2);
                }
                else
                {
                    ff.Koordinaten.Spalte = (ushort)(definition.ColEUeR);
                }
            }

            return RenderFormular(rg, doc, f, a3, page, duplex, pageBreak);
        }

        /// <summary>
        /// Draws a page form into rg, or into a new RenderGraphics when rg is null, after a change
        /// to a new A4 page, whose settings CreateLayout marks landscape for Anlageverzeichis.
        /// </summary>
        private RenderGraphics RenderFormular(RenderGraphics rg, C1PrintDocument doc, Formular formular, bool a3, EUeRPageEnum page, bool duplex, bool pageBreak)
        {
            RenderGraphics rgRend = rg ?? new RenderGraphics();
            var printBounds = doc.PageLayout.PageSettings.ToPageSettings().Bounds;

            // On A3, page 1 first gets a blank half-width image over the left half, since
            // MarginsFromPage puts page 1 on the right half.
            if (page == EUeRPageEnum.Seite1 && a3)
            {
                RenderEmpty(printBounds, rgRend);
            }

            LayoutChangeNewPage layout = this.CreateLayout(page) as LayoutChangeNewPage;
            rgRend.LayoutChangeBefore = layout;
            System.Drawing.Rectangle printBorder = layout?.PageLayout.PageSettings.ToPageSettings().Bounds ?? printBounds;

            // On A3 the form gets half the sheet: with width 2000, Seite1 (value 1, odd) gets X
            // 1000 and width 1000, and Seite2 gets X 0 and width 1000.
            printBorder = a3 ? MarginsFromPage(printBorder, (int)page) : printBorder;

            // The third argument is true when the drawing area starts right of the left edge, as a
            // right half does.
            return formular.RenderFormular(printBorder, rgRend, printBorder.X > 0, 0) as RenderGraphics;
        }

        /// <summary>
        /// Draws one partner form for the given partner offset; forms whose ID modulo 100 is 1 to 4
        /// get landscape settings.
        /// </summary>
        private RenderGraphics RenderFormular(RenderGraphics rg, C1PrintDocument doc, Formular formular, bool a3, bool duplex, int gesellschafterOffset)
        {
            RenderGraphics rgRend = rg ?? new RenderGraphics();
            System.Drawing.Rectangle printBounds = doc.PageLayout.PageSettings.ToPageSettings().Bounds;

            if (a3)
            {
                RenderEmpty(printBounds, rgRend);
            }

            var psf = CreatePageSettings();
            LayoutChangeNewPage layout = new LayoutChangeNewPage(new PageLayout(psf));

            if (formular.ID % 100 == 1 || formular.ID % 100 == 2 || formular.ID % 100 == 3 || formular.ID % 100 == 4)
            {
                psf.Landscape = true;
            }

            rgRend.LayoutChangeBefore = layout;

            // In duplex, an empty new-page object is added to doc's body here, before the caller
            // adds the returned form, so an empty new-page object precedes every partner form.
            if (duplex)
            {
                RenderEmpty n = new RenderEmpty()
                {
                    LayoutChangeBefore = new LayoutChangeNewPage()
                };
                doc.Body.Children.Add(n);
            }

            System.Drawing.Rectangle printBorder = layout.PageLayout.PageSettings.ToPageSettings().Bounds;
            return formular.RenderFormular(printBorder, rgRend, printBorder.X > 0, gesellschafterOffset) as RenderGraphics;
        }

        /// <summary>
        /// Applies the definition's column shift to every form, then yields the whole chain. As an
        /// iterator it runs none of this, the password check included, until the caller enumerates
        /// it; a failed check yields nothing.
        /// </summary>
        public IEnumerable<RenderObject> RenderPage(IWin32Window owner, EUeRDefinition def, bool a3)
        {
            if (!CheckMdPasswort(owner, def))
            {
                yield break;
            }

            foreach (Formular item in EUeRFormulare)
            {
                item.Offset = def.ColEUeR;
                foreach (FormularFeld ff in item.Felder)
                {
                    // The shift adds ColEUeR − 2 to the current value, so each enumeration shifts
                    // again: column 2 becomes 5 with ColEUeR 5, and ColEUeR 2 leaves columns as
                    // they are.
                    ff.Koordinaten.Spalte += (ushort)(def.ColEUeR - 2);
                }
            }

            foreach (var item in RenderPage(a3))
            {
                yield return item;
            }
        }

        /// <summary>
        /// Renders the form chain that starts at FirstPage.Euer on the bounds of A4 zero-margin
        /// settings.
        /// </summary>
        private IEnumerable<RenderObject> RenderPage(bool a3)
        {
            int page = 0;
            var psf = this.CreatePageSettings();
            foreach (RenderObject renderObject in Render(EUeRFormulare.FormulareForIds(this.EUeRFormulare.GetFormularChain(FirstPage.Euer)), psf.ToPageSettings().Bounds, a3))
            {
                // On A3 only odd-numbered objects are passed on. The 2nd and 4th forms were handed
                // the same graphicsB and graphicsA as the 3rd and 1st. The counter keeps running
                // after the fourth object, so every even-numbered object is skipped.
                if (a3)
                {
                    int nextPage = page + 1;
                    page = nextPage;
                    if (nextPage % 2 == 0)
                    {
                        continue;
                    }
                }

                yield return renderObject;
            }
        }

        /// <summary>
        /// Yields one render object per form. On A3 the first four forms share two RenderGraphics:
        /// graphicsA gets page 4 on the left half and page 1 on the right, and graphicsB gets page
        /// 2 left and page 3 right.
        /// </summary>
        private IEnumerable<RenderObject> Render(IEnumerable<Formular> formulare, System.Drawing.Rectangle bounds, bool a3)
        {
            int page = 0;
            RenderGraphics graphicsA = a3 ? new RenderGraphics() : null;
            RenderGraphics graphicsB = a3 ? new RenderGraphics() : null;
            RenderGraphics current = null;
            foreach (Formular item in formulare)
            {
                page++;
                if (a3 && page < 5)
                {
                    current = graphicsA;
                    // Page 1 ends its sheet with a page break, gets a blank left half and is drawn
                    // on the right half (MarginsFromPage with 1).
                    if (page == 1)
                    {
                        current.LayoutChangeAfter = new LayoutChangeNewPage();
                        RenderEmpty(bounds, current);
                        yield return item.RenderFormular(MarginsFromPage(bounds, page), current, true, 0);
                    }
                    else
                    {
                        // Pages 2 and 3 go to graphicsB and page 4 back to graphicsA, with no page
                        // break after them; pages 2 and 4 take the left half and page 3 the right.
                        current = page == 2 || page == 3 ? graphicsB : graphicsA;
                        current.LayoutChangeAfter = new LayoutChangeNoBreak();
                        System.Drawing.Rectangle marginBounds = MarginsFromPage(bounds, page);
                        yield return item.RenderFormular(marginBounds, current, marginBounds.X > 0, 0);
                    }
                }
                else 
                {
                    RenderObject r;
                    // Forms ending in 98 get their own RenderGraphics on a new landscape page.
                    if (IsLandscape(item.ID))
                    {
                        current = new RenderGraphics();
                        LayoutChangeNewPage lcln = new LayoutChangeNewPage(new PageLayout(CreatePageSettingsLangscape()));
                        current.LayoutChangeBefore = lcln;
                        // bounds is reassigned, so every later form in this loop also gets the
                        // landscape bounds.
                        bounds = lcln.PageLayout.PageSettings.ToPageSettings().Bounds;
                        r = item.RenderFormular(bounds, current, false, 0);
                    }
                    else
                    {
                        // current is null until page 1 on A3 or a landscape form has set it; after
                        // that it is the last of those graphics.
                        r = item.RenderFormular(bounds, current, false, 0);
                    }

                    yield return r;
                }
            }
        }

        /// <summary>
        /// Always returns a new-page change built on fresh A4 zero-margin settings; Landscape is
        /// set on those settings for Anlageverzeichis.
        /// </summary>
        private LayoutChangeBase CreateLayout(EUeRPageEnum page)
        {
            var psf = this.CreatePageSettings();
            LayoutChangeNewPage layout = new LayoutChangeNewPage(new PageLayout(psf));
            if (page == EUeRPageEnum.Anlageverzeichis)
            {
                psf.Landscape = true;
            }

            return layout;
        }

        /// <summary>
        /// Each call returns a new settings object, so callers can set Landscape without touching
        /// other layouts.
        /// </summary>
        private C1PageSettings CreatePageSettings()
        {
            return new C1PageSettings
            {
                PaperKind = PaperKind.A4,
                LeftMargin = "0mm",
                TopMargin = "0mm",
                BottomMargin = "0mm",
                RightMargin = "0mm",
            };
        }

        public bool HasPage(EUeRPageEnum page)
        {
            return FormularForPage(page) != null;
        }

        /// <summary>
        /// Returns the first form whose ID modulo 100 matches the page: Seite1 96, Seite2 97,
        /// Seite3 94, Seite4 95, Schuldzinsen 92, Anlageverzeichis 98, LuF 8. ID 2398, for example,
        /// is taken for Anlageverzeichis. Returns null when no form matches.
        /// </summary>
        private Formular FormularForPage(EUeRPageEnum page)
        {
            switch (page)
            {
                case EUeRPageEnum.Seite1:
                    foreach (Formular f in EUeRFormulare)
                    {
                        if (f.ID % 100 == 96)
                        {
                            return f;
                        }
                    }
                    break;
                case EUeRPageEnum.Seite2:
                    foreach (Formular f in EUeRFormulare)
                    {
                        if (f.ID % 100 == 97)
                        {
                            return f;
                        }
                    }
                    break;
                case EUeRPageEnum.Seite3:
                    foreach (Formular f in EUeRFormulare)
                    {
                        if (f.ID % 100 == 94)
                        {
                            return f;
                        }
                    }
                    break;
                case EUeRPageEnum.Seite4:
                    foreach (Formular f in EUeRFormulare)
                    {
                        if (f.ID % 100 == 95)
                        {
                            return f;
                        }
                    }
                    break;
                case EUeRPageEnum.Schuldzinsen:
                    foreach (Formular f in EUeRFormulare)
                    {
                        if (f.ID % 100 == 92)
                        {
                            return f;
                        }
                    }
                    break;
                case EUeRPageEnum.Anlageverzeichis:
                    foreach (Formular f in EUeRFormulare)
                    {
                        if (f.ID % 100 == 98)
                        {
                            return f;
                        }
                    }
                    break;
                case EUeRPageEnum.LuF:
                    foreach (Formular f in EUeRFormulare)
                    {
                        if (f.ID % 100 == 8 )
                        {
                            return f;
                        }
                    }
                    break;
            }

            return null;
        }

        private C1PageSettings CreatePageSettingsLangscape()
        {
            C1PageSettings psf = CreatePageSettings();
            psf.Landscape = true;
            return psf;
        }

        /// <summary>
        /// Uses the same ID ending, 98, as Anlageverzeichis in FormularForPage, in line with the
        /// landscape layout that CreateLayout gives that page.
        /// </summary>
        private static bool IsLandscape(int id)
        {
            if (id % 100 == 98)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Draws an empty bitmap of half the bounds' width and full height at the origin, covering
        /// the left half of the sheet.
        /// </summary>
        private static void RenderEmpty(System.Drawing.Rectangle bounds, RenderGraphics rg)
        {
            rg.Graphics.DrawImage(new System.Drawing.Bitmap(bounds.Width / 2, bounds.Height), 0, 0);
        }

        /// <summary>
        /// Even pages get the left half and odd pages the right: with width 2100, page 1 gives X
        /// 1050 and width 1050, and page 2 gives X 0 and width 1050. Integer division drops one
        /// unit of an odd width.
        /// </summary>
        private static System.Drawing.Rectangle MarginsFromPage(System.Drawing.Rectangle bounds, int page)
        {
            if (page % 2 == 0)
            {
                return new System.Drawing.Rectangle(0, 0, bounds.Width / 2, bounds.Height);
            }

            return new System.Drawing.Rectangle(bounds.Width / 2, 0, bounds.Width / 2, bounds.Height);
        }

        /// <summary>
        /// Only clients with FibuMandantNr above zero are checked, against their Bilanz password;
        /// zero or less passes without asking.
        /// </summary>
        private bool CheckMdPasswort(IWin32Window owner, EUeRDefinition def)
        {
            if (def.FibuMandantNr > 0 && !this.authAgent.Authenticate(owner, def.FibuMandantNr, MandantenPasswort.Bilanz))
            {
                return false;
            }

            return true;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Frees the form set only when this instance loaded it, and sets the property to null, so
        /// a second Dispose does nothing and rendering needs a new Init.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposing && m_objectOwner && this.EUeRFormulare != null)
            {
                this.EUeRFormulare.Dispose();
                this.EUeRFormulare = null;
            }
        }
    }
}
