// The project's own interface over the text control; 071 (InternalButtonBar) implements it.
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System;

namespace Vallalia.Kanzlei.Text
{
	public interface ITxButtonBar : IDisposable
	{
		bool IsDisposed { get; }
	}
}
