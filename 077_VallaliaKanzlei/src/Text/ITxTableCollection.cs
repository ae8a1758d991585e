// The project's own interface over the text control; 071 (InternalTableCollection) implements it.
using System.Collections.Generic;
using System.Collections;
using System;
using TxText = TXTextControl;

namespace Vallalia.Kanzlei.Text
{
	public interface ITxTableCollection : IEnumerable
	{
		int Count { get; }
		bool CanAdd { get; }
		bool GridLines { get; set; }
		bool Add();
		bool Add(int rows, int columns);
		bool Add(int rows, int columns, int id);
		ITxTable GetItem();
		ITxTable GetItem(int id);
		bool Remove();
		bool Remove(int id);
		void Clear();
		IEnumerator GetEnumerator();
	}
}
