/*
 * Contract for a panel that loads a PDF source, optionally with a password, then offers zoom, page
 * navigation, current-page queries per ViewType, and page editors. SetItemsSource takes an
 * EditMode, and callers can react through Loaded and CurrentPageChanged.
 */
using vallalia.common.ui.pdfviewer.MoonPdf.MuPdf;
using System;
using System.Collections.Generic;
using System.Security;
using System.Windows;
using System.Windows.Controls;

namespace vallalia.common.ui.pdfviewer.MoonPdf
{
	internal interface IMoonPdfPanel
	{
		ScrollViewer ScrollViewer { get; }
		UserControl Instance { get; }
		double CurrentZoom { get; }

		/// <summary>
		/// The password defaults to null, so a source can be loaded without one.
		/// </summary>
		void Load(IPdfSource source, SecureString password = null);
		void SetItemsSource(EditMode mode);
		void ZoomTo(double zoomFactor);
		void ZoomIn();
		void ZoomOut();
		void ZoomToWidth();
		void ZoomToHeight();
		void GotoPage(int pageNumber);
		void GotoPreviousPage();
		void GotoNextPage();
		int GetCurrentPageIndex(ViewType viewType);
		IEnumerable<PageEditor> GetPageEditors();

		event RoutedEventHandler Loaded;
		event EventHandler CurrentPageChanged;
	}
}
