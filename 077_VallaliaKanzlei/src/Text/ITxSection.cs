// The project's own interface over the text control; 071 (InternalSection) implements it.
using System.Collections.Generic;
using System.Collections;
using System.Drawing.Printing;
using System.Windows.Forms;
using System;

namespace Vallalia.Kanzlei.Text
{
	public interface ITxSection
	{
		ITxSectionFormat Format { get; }
		ITxHeaderFooterCollection HeadersAndFooters { get; }
		Int32 Length { get; }
		Int32 Number { get; }
		Int32 Start { get; }
		void Select ();
	}
}
