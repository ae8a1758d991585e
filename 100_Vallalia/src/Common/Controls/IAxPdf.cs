/*
 * Lists the managed calls common to the viewer wrappers: loading through LoadFile or src, page
 * navigation and the back/forward stack, printing all pages or a page range, and layout, view,
 * zoom, scrollbar and toolbar settings. Its members have the same names and signatures as
 * IPdfOcx4's members with dispatch ids 1 to 25, so each call maps one to one onto that interface.
 */
namespace Vallalia.Common.Controls
{
	internal interface IAxPdf
	{
		void goBackwardStack();
		void goForwardStack();
		void gotoFirstPage();
		void gotoLastPage();
		void gotoNextPage();
		void gotoPreviousPage();
		bool LoadFile(string fileName);
		void Print();
		void printAll();
		void printAllFit(bool shrinkToFit);
		void printPages(int from, int to);
		void printPagesFit(int from, int to, bool shrinkToFit);
		void printWithDialog();
		void setCurrentPage(int n);
		void setLayoutMode(string layoutMode);
		void setNamedDest(string namedDest);
		void setPageMode(string pageMode);
		void setShowScrollbars(bool on);
		void setShowToolbar(bool on);
		void setView(string viewMode);
		void setViewRect(float left, float top, float width, float height);
		void setViewScroll(string viewMode, float offset);
		void setZoom(float percent);
		void setZoomScroll(float percent, float left, float top);
		string src { get; set; }
	}
}
