/*
 * Builds the C1 tag strings for page number and page count, and a print document that generates a
 * second time when a header or footer needs the total page count. OnPageConfigure picks each
 * page's layout and passes its header and footer to CheckTagChilds. OnDocumentStarting clears the
 * stored count and flags except during that second run. OnBusyStateChanged stores Pages.Count and
 * regenerates once, after a first run in which either flag became true.
 */
using System;
using System.Drawing.Printing;
using C1.C1Preview;

namespace Vallalia.Kanzlei
{
	public static class HeaderFooterManagement
    {
		/// <summary>
		/// The result is the document's own open tag delimiter, then PageNo, then its close
		/// delimiter; a null document throws.
		/// </summary>
		internal static string GetC1TagPageNo(C1PrintDocument doc)
		{
			if (doc == null)
			{
				throw new ArgumentNullException("doc");
			}
			return doc.TagOpenParen + "PageNo" + doc.TagCloseParen;
		}
				
		internal static string GetC1TagPageCount(C1PrintDocument doc)
		{
			if (doc == null)
			{
				throw new ArgumentNullException("doc");
			}
			return doc.TagOpenParen + "PageCount" + doc.TagCloseParen;
		}
			
	}


	[System.ComponentModel.DesignerCategory("code")]
	public partial class HeaderFooterPrintdocument : C1.C1Preview.C1PrintDocument
    {
		private bool? hasHeaderPageCountFlag = null;
		private bool? hasFooterPageCountFlag = null;
		
		/// <summary>
		/// -1 means no count has been taken in this generation cycle, and it is what allows the
		/// second run.
		/// </summary>
		private int pageCount = -1;
		
		/// <summary>
		/// True only while the second Generate runs, so OnDocumentStarting keeps the stored count
		/// and flags.
		/// </summary>
		private bool isGeneratingForPageCount = false;
		
		private UInt32 startSeitennummerierung = 0;
		public UInt32 StartSeitennummerierung
		{
			get { return startSeitennummerierung; }
			set { startSeitennummerierung = value; }
		}

		public HeaderFooterPrintdocument()
			: base()
        {
        }

		protected override C1.C1Preview.PageLayout OnPageConfigure(C1.C1Preview.Page page)
        {
			C1.C1Preview.PageLayout result = base.OnPageConfigure(page);
			if (result == null)
			{
				// Walks back to the newest page with fragments and takes its last fragment's
				// new-page layout, checking the change after it before the change before it.
				for (int n = this.Pages.Count - 1;n >= 0;n--)
				{
					if (this.Pages[n].HasFragments)
					{
						RenderFragment rf = this.Pages[n].Fragments[this.Pages[n].Fragments.Count - 1];
						LayoutChangeNewPage ls = rf.RenderObject.LayoutChangeAfter as LayoutChangeNewPage;
						if (ls == null)
						{
							ls = rf.RenderObject.LayoutChangeBefore as LayoutChangeNewPage;
						}
						if (ls != null && ls.PageLayout != null)
						{
							result = ls.PageLayout.Clone();
							break;
						}
					}
				}
			}
			// The document layout is used only when it has a header or footer.
			if (result == null && this.PageLayout != null)
			{
				if (this.PageLayout.PageHeader != null || this.PageLayout.PageFooter != null)
				{
					result = this.PageLayout.Clone();
				}
			}
			if (result != null && (result.PageHeader != null || result.PageFooter != null))
			{
				if (result.PageHeader != null)
				{
					this.CheckTagChilds(page, result.PageHeader, false);
				}
				if (result.PageFooter != null)
				{
					this.CheckTagChilds(page, result.PageFooter, true);
				}
			}
			else
			{
				// With no header or footer, flags still null become false.
				if (hasHeaderPageCountFlag == null)
				{
					hasHeaderPageCountFlag = false;
				}
				if (hasFooterPageCountFlag == null)
				{
					hasFooterPageCountFlag = false;
				}
			}
			return result;
        }

		protected override void OnDocumentStarting()
        {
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
			// pageCount is set before Generate, so the end of the second run sees a value other
			// than -1 and does not regenerate again.
			if (this.BusyState == BusyStateEnum.None && pageCount == -1)
			{
				if ((hasHeaderPageCountFlag == true) || (hasFooterPageCountFlag == true))
				{
					isGeneratingForPageCount = true;
					pageCount = this.Pages.Count;
					this.Generate();
					isGeneratingForPageCount = false;
				}
			}
        }
    }
	
}
