// The project's own interface over the text control; 071 (InternalLine) implements it.
using System.Collections.Generic;
using System.Collections;
using System.Drawing;
using System;

namespace Vallalia.Kanzlei.Text
{
	public interface ITxLine
	{
		int Length { get; }
		int Number { get; }
		int Page { get; }
		int Start { get; }
		string Text { get; }
		Rectangle TextBounds { get; }
		void SaveToString(out string stringData, bool asRtf);
		void SaveToBinaryInternFormat(bool unicode, out byte[] bytes);
	}
}
