/*
 * Provides a total item count and lists of items starting at an index.
 */
using System.Collections.Generic;

namespace vallalia.common.ui.pdfviewer.MoonPdf.Virtualizing
{
	internal interface IItemsProvider<T>
	{
		int FetchCount();

		IList<T> FetchRange(int startIndex, int count);
	}
}
