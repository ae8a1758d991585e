// The project's own interface over the text control; 071 (InternalStatusBar) implements it.
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System;

namespace Vallalia.Kanzlei.Text
{
	public interface ITxStatusBar : IDisposable
	{
		void SetText(string columnText, string lineText, string pageCounterText, string pageText, string sectionCounterText, string sectionText);
		void SetVisibility(bool? showColumn, bool? showKeyStates, bool? showLanguage, bool? showLine, bool? showPage, bool? showSection, bool? showSectionCounter, bool? showZoom, bool? showZoomTrackBar);
		bool IsDisposed { get; }
	}
}
