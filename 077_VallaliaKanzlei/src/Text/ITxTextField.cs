// The project's own interface over the text control; 071 (InternalTextField) implements it.
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System;
using TXTextControl;

namespace Vallalia.Kanzlei.Text
{
	public interface ITxTextField
	{
		string Name { get; set; }
		string Text { get; set; }
		int Start { get; }
		int Length { get; }
		Rectangle Bounds { get; }
		bool ScrollTo();
	}
}
