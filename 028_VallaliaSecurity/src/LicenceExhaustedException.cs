using System;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace Vallalia.Security
{
	/// <summary>
	/// Fehlermeldung, falls ein dauerhaftes Limit für die Lizenzierung im Authentifizierungssystem erreicht wurde (Bankenversion).
	/// </summary>
	[Serializable]
	public class LicenceExhaustedException : System.ApplicationException
	{
		/// <summary>
		/// Initialisiert eine neue Instanz dieser Exception mit einer angegebenen Fehlermeldung. Der Standardinhalt der InnerException ist = null.
		/// </summary>
		/// <param name="message">Die Fehlermeldung, die den Grund für die Exception angibt.</param>
		public LicenceExhaustedException( string message ) : base ( message ) { }

		/// <summary>Serialisierungskonstruktor.</summary>
		/// <param name="info">Daten für ein Objekt, das beim Laden eines vorher gespeicherten Objekts sowie zum Übertragen von 
		/// Objekten benötigt werden.</param>
		/// <param name="context">
		/// Die Quelle und das Ziel des gespeicherten Streams. Dieses Objekt enthält außerdem einen benutzerdefinierten Kontext.
		/// </param>
		protected LicenceExhaustedException( SerializationInfo info, StreamingContext context ) : base ( info, context ) { }
	}
}
