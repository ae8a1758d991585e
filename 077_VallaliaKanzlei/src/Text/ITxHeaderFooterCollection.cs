// The project's own interface over the text control; 071 (InternalHeaderFooterCollection) implements it.
using System.Collections.Generic;
using System.Collections;
using System.Drawing;
using System;

namespace Vallalia.Kanzlei.Text
{
	public interface ITxHeaderFooterCollection : IEnumerable<ITxHeaderFooter>
	{
		int Count { get; }
		bool Add(bool isHeader, bool isFirstPage, bool isEven);
		ITxHeaderFooter GetItem(bool isHeader, bool isFirstPage, bool isEven);
		bool Remove(bool isHeader, bool isFirstPage, bool isEven);
		bool RemoveAll();
	}
}
