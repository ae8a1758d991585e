// The project's own interface over the text control; 071 (InternalTextCharCollection) implements it.
using System.Collections.Generic;
using System.Collections;
using System.Drawing;
using System;
using TXTextControl;

namespace Vallalia.Kanzlei.Text
{
	public interface ITxTextCharCollection : IEnumerable, IEnumerable<ITxTextChar>
	{
		int Count { get; }
		ITxTextChar this[int number] { get; }
		ITxTextChar GetItem(Point location, bool getNearest);
		ITxTextChar GetLastTextChar();
	}
}
