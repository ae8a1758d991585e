/*
 * Declares the members of a PDF viewer control as interfaces. IAxPdf holds the src property and
 * the navigation, printing, view and zoom calls. IAxPdf4 adds an about-box call. IAxPdf7 adds
 * error and message events, a message handler property, message posting, version queries and two
 * highlight calls.
 */
using System;

namespace Vallalia.Common.Controls
{
	#region AxPdf Interfaces
	interface IAxPdf
	{
		string src { get; set; }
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
		void setViewRect(Single left, Single top, Single width, Single height);
		void setViewScroll(string viewMode, Single offset);
		void setZoom(Single percent);
		void setZoomScroll(Single percent, Single left, Single top);
	}
	
	interface IAxPdf4: IAxPdf
	{
		void AboutBox();
	}
	
	/// <summary>
	/// Both version interfaces extend IAxPdf, so each one carries the full navigation, print and
	/// view set as well as its own members.
	/// </summary>
	interface IAxPdf7: IAxPdf
	{
		event EventHandler OnError;
		event EventHandler OnMessage;
		object GetVersions();
		object messageHandler { get; set; }
		void postMessage(object strArray);
		void setCurrentHighlight(int a, int b, int c, int d);
		void setCurrentHightlight(int a, int b, int c, int d);
	}
	#endregion
}
