// The project's own interface over the text control; 071 (InternalLineCollection) implements it.
using System.Collections.Generic;
using System.Collections;
using System.Drawing;
using System;

namespace Vallalia.Kanzlei.Text
{
	public interface ITxLineCollection : IEnumerable<ITxLine>
	{
		int Count { get; }
		ITxLine this[int number] { get; }
		ITxLine GetItem(Point location);
		ITxLine GetItem(int textPosition);
	}
}
