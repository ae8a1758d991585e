// Aus dem Aufrufer (NotizManager) geschrieben.
using System;
using System.Windows.Forms;
using Vallalia.Messaging;

namespace Vallalia.Kanzlei
{
	/// <summary>
	/// Teilt den Clients eines Laufwerks mit, dass ein Vorgang angelegt oder geändert wurde.
	/// </summary>
	public static class VorgangMessageBroadcaster
	{
		/// <param name="sender">Das Fenster, das die Nachricht auslöst (kann null sein; die Nachricht geht an alle Clients).</param>
		public static void PostCreatedMessage(IWin32Window sender, string laufwerk, Notiz vorgang, object userState)
		{
			if (vorgang == null)
				throw new ArgumentNullException(nameof(vorgang));
			MessageBroadcaster.BroadcastMessage(laufwerk, new VorgangMessage(vorgang.Id, true, string.Empty, userState));
		}

		/// <param name="sender">Das Fenster, das die Nachricht auslöst (kann null sein; die Nachricht geht an alle Clients).</param>
		/// <param name="propertyName">Die geänderte Eigenschaft; leer, wenn der ganze Vorgang gespeichert wurde.</param>
		public static void PostChangedMessage(IWin32Window sender, string laufwerk, Notiz vorgang, string propertyName)
		{
			if (vorgang == null)
				throw new ArgumentNullException(nameof(vorgang));
			MessageBroadcaster.BroadcastMessage(laufwerk, new VorgangMessage(vorgang.Id, false, propertyName, null));
		}
	}
}
