// The project's own interface over the text control; 071 (InternalSectionCollection) implements it.
using System.Collections.Generic;
using System.Collections;
using System.Drawing.Printing;
using System.Windows.Forms;
using System;

namespace Vallalia.Kanzlei.Text
{
	public interface ITxSectionCollection : IEnumerable<ITxSection>
	{
		Int32 Count { get; }
		ITxSection this [Int32 number] { get; }
		bool Add (bool beginAtNewLine);
		bool Add (bool beginAtNewLine, Int32 textPosition);
		ITxSection GetItem ();
	}
}
