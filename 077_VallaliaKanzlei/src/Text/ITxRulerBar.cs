// The project's own interface over the text control; 071 (InternalRulerBar) implements it.
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System;
using TxRuler = TXTextControl.RulerBar;

namespace Vallalia.Kanzlei.Text
{
	public interface ITxRulerBar : IDisposable
	{
		System.Windows.Forms.DockStyle Dock { get; set; }
		bool IsDisposed { get; }
		bool RulerAlignmentLeft { get; set; }
	}
}
