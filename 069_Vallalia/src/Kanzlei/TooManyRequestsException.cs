using System;

namespace Vallalia.Kanzlei {
	/// <summary>
	/// The document indexing service refuses a request because it is busy; the caller may retry later. Written for
	/// this build from its caller (073 IndexingServiceComClient.ProcessFile).
	/// </summary>
	[Serializable]
	public class TooManyRequestsException : Exception {
		public TooManyRequestsException(string message, Exception innerException)
			: base(message, innerException) {
		}
	}
}
