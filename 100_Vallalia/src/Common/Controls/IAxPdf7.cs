/*
 * Extends IAxPdf with IPdfOcx7's members at ids 26 to 30, plus OnError and OnMessage events named
 * like IPdfEvents7's callbacks.
 */
using System;

namespace Vallalia.Common.Controls
{
	internal interface IAxPdf7 : IAxPdf
	{
		event EventHandler OnError;
		event EventHandler OnMessage;
		object GetVersions();
		object messageHandler { get; set; }
		void postMessage(object strArray);
		void setCurrentHighlight(int a, int b, int c, int d);
		void setCurrentHightlight(int a, int b, int c, int d);
	}
}
