// The project's own interface over the text control; 071 (InternalFrameBase) implements it.
using System.Collections.Generic;
using System.Collections;
using System.Drawing;
using System;

namespace Vallalia.Kanzlei.Text
{
	public interface ITxFrameBase
	{
		string Name { get; set; }
		Point Location { get; set; }
		bool Moveable { get; set; }
		Size Size { get; set; }
		bool Sizeable { get; set; }
		int TextPosition { get; }
	}
}
