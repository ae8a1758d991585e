// The project's own interface over the text control; 071 (InternalInputPosition) implements it.
using System.Collections.Generic;
using System.Collections;
using System.Drawing;
using System;

namespace Vallalia.Kanzlei.Text
{
	public interface ITxInputPosition
	{
		int Line { get; }
		Point Location { get; }
		int Page { get; }
		int PageInSection { get; }
		int Section { get; }
		int TextPosition { get; }
	}
}
