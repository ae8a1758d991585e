// The project's own interface over the text control; 071 (InternalTextFrame) implements it.
using System.Collections.Generic;
using System.Collections;
using System.Drawing;
using System;

namespace Vallalia.Kanzlei.Text
{
	public interface ITxTextFrame : ITxFrameBase
	{
		int BorderWidth { get; set; }
		ITxLineCollection Lines { get; }
		ITxSelection Selection { get; }
		ITxTableCollection Tables { get; }
		ITxTextCharCollection TextChars { get; }
		ITxTextFieldCollection TextFields { get; }
		ITxImageCollection Images { get; }
		bool Activate();
	}
}
