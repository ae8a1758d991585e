using System;
using System.Runtime.Serialization;

using Vallalia.Data;

namespace Vallalia.Interop
{
	/// <summary>
	/// Exceptions, die beim Zugriff auf TORDEREL auftreten, werden in <b>TorderelInteropException</b>s verpackt.
	/// </summary>
	[Serializable]
	public class TorderelInteropException : Exception
	{
		/// <summary>
		/// Initialisiert eine neue Instanz der <see cref="TorderelInteropException"/> Klasse.
		/// </summary>
		public TorderelInteropException()
		{
		}

		/// <summary>
		/// Initialisiert eine neue Instanz der <see cref="TorderelInteropException"/> Klasse mit einer angegebenen Fehlermeldung.
		/// </summary>
		/// <param name="message">Die Meldung, die die Ausnahme beschreibt.</param>
		public TorderelInteropException(string message) : base(message)
		{
		}

		/// <summary>
		/// Initialisiert eine neue Instanz der <see cref="TorderelInteropException"/> Klasse mit einer angegebenen Fehlermeldung
		/// und einem Verweis auf die innere Ausnahme, die diese Ausnahme ausgelöst hat.
		/// </summary>
		/// <param name="message">Die Fehlermeldung, die den Grund für die Ausnahme erklärt.</param>
		/// <param name="inner">Die Ausnahme, die die aktuelle Ausnahme ausgelöst hat, oder ein Nullverweis (<b>Nothing</b> in Visual Basic), falls keine innere Ausnahme angegeben wird.</param>
		public TorderelInteropException(string message, Exception inner) : base(message, inner)
		{
		}

		/// <summary>
		/// Initialisiert eine neue Instanz der <see cref="TorderelInteropException"/> Klasse mit serialisierten Daten.
		/// </summary>
		/// <param name="info">Das <see cref="SerializationInfo"/>, das die serialisierten Objektdaten enthält, die der Ausnahme zugeordnet sind.</param>
		/// <param name="context">Das <see cref="StreamingContext"/>, das die Kontextinformationen zur Serialisierung enthält.</param>
		protected TorderelInteropException(SerializationInfo info, StreamingContext context) : base (info, context)
		{
		}
	}
}
