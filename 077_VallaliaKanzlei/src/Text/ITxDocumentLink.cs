// The project's own interface over the text control; 071 (InternalDocumentLink) implements it.
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System;
using TXTextControl;

namespace Vallalia.Kanzlei.Text
{
	public interface ITxDocumentLink : ITxTextField
	{
		ITxDocumentTarget DocumentTarget { get; set; }
	}
}
