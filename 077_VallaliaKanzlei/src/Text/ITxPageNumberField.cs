// The project's own interface over the text control; 071 (InternalPageNumberField) implements it.
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System;
using TXTextControl;

namespace Vallalia.Kanzlei.Text
{
	public interface ITxPageNumberField : ITxTextField
	{
		int StartNumber { get; set; }
		bool? PageNumberDialog();
	}
}
