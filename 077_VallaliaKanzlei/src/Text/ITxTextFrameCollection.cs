// The project's own interface over the text control; 071 (InternalTextFrameCollection) implements it.
using System.Collections.Generic;
using System.Collections;
using System.Drawing;
using System;

namespace Vallalia.Kanzlei.Text
{
	public interface ITxTextFrameCollection
	{
		void Clear();
		ITxTextFrame GetItem();
		bool Remove(ITxTextFrame textFrame);
	}
}
