// The project's own interface over the text control; 071 (ContextMenuEx) implements it.
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System;
using TXSpellControl = TXTextControl.Proofing.TXSpellChecker;
using TXTextControl;

namespace Vallalia.Kanzlei.Text
{
	public interface ITxContextMenu
	{
		ITxTextControl TextControl { get; set; }
		bool IsDisposed { get; }
	}
}
