// The project's own interface over the text control; 071 (InternalPage) implements it.
using System.Collections.Generic;
using System.Collections;
using System.Drawing;
using System;

namespace Vallalia.Kanzlei.Text
{
	public interface ITxPage
	{
		int Length { get; }
		int Number { get; }
		int NumberInSection { get; }
		int Section { get; }
		int Start { get; }
		Rectangle TextBounds { get; }
		void Select();
	}
}
