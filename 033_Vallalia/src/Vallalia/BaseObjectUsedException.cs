/*
 * Declares an InvalidOperationException subtype that carries a message, with the protected
 * constructor that binary serialization uses to rebuild it.
 */
using System;
using System.Runtime.Serialization;

namespace Vallalia {
	[Serializable]
	public class BaseObjectUsedException : InvalidOperationException {
		public BaseObjectUsedException(string message) : base(message) {
		}
		protected BaseObjectUsedException(SerializationInfo info, StreamingContext context) : base(info, context) {
		}
	}
}
