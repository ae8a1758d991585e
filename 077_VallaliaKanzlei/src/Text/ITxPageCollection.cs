// The project's own interface over the text control; 071 (InternalPageCollection) implements it.
using System.Collections.Generic;
using System.Collections;
using System.Drawing;
using System;

namespace Vallalia.Kanzlei.Text
{
	public interface ITxPageCollection : IEnumerable<ITxPage>
	{
		int Count { get; }
		ITxPage this[int number] { get; }
		ITxPage GetItem();
	}
}
