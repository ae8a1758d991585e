// The project's own interface over the text control; 071 (InternalHeaderFooter) implements it.
using System.Collections.Generic;
using System.Collections;
using System.Drawing;
using System;

namespace Vallalia.Kanzlei.Text
{
	public interface ITxHeaderFooter
	{
		int Distance { get; set; }
		int Section { get; }
		ITxSelection Selection { get; }
		ITxTableCollection Tables { get; }
		ITxTextFieldCollection TextFields { get; }
		ITxPageNumberFieldCollection PageNumberFields { get; }
		ITxImageCollection Images { get; }
		ITxTextCharCollection TextChars { get; }
		ITxTextFrameCollection TextFrames { get; }
		bool IsFirstPage { get; }
		bool IsEven { get; }
		bool Activate();
		bool Deactivate();
		int Find(string text, int start);
		bool InsertTextfield(string text);
		bool ConvertToTextField(IEnumerable<string> searchTexte);
	}
}
