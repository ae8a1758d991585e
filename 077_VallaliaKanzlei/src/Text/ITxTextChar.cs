// The project's own interface over the text control; 071 (InternalTextChar) implements it.
using System.Collections.Generic;
using System.Collections;
using System.Drawing;
using System;
using TxText = TXTextControl;

namespace Vallalia.Kanzlei.Text
{
	public interface ITxTextChar
	{
		Rectangle Bounds { get; }
		Char Char { get; }
		int Number { get; }
	}
}
