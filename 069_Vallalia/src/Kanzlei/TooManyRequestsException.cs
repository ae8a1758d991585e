using System;

namespace Vallalia.Kanzlei {
	/// <summary>
	/// Der Dokument-Indizierungsdienst lehnt eine Anfrage ab, weil er ausgelastet ist; der Aufrufer kann es später
	/// erneut versuchen. Aus dem Aufrufer abgeleitet (073 IndexingServiceComClient.ProcessFile).
	/// </summary>
	[Serializable]
	public class TooManyRequestsException : Exception {
		public TooManyRequestsException(string message, Exception innerException)
			: base(message, innerException) {
		}
	}
}
