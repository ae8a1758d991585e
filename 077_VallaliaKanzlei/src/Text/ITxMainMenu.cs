// The project's own interface of the loaded text-editor menu; MainMenu20 hands the editor on to it.
using System;
using System.Windows.Forms;

namespace Vallalia.Kanzlei.Text
{
	public interface ITxMainMenu : IDisposable
	{
		ITxTextControl TextControl { get; set; }
		MenuStrip MenuStrip { get; }
		bool IsDisposed { get; }
	}
}
