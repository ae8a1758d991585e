/*
 * Exception type for TWAIN errors, with the usual constructors plus the serialization one its
 * Serializable attribute needs.
 */
using System;
using System.Runtime.Serialization;

namespace Vallalia.Kanzlei.Scan.Twain
{
	[Serializable]
	class TwainException : Exception
	{
		public TwainException()
		{
		}

		public TwainException(string message) : base(message)
		{
		}

		public TwainException(string message, Exception inner) : base(message, inner)
		{
		}

		protected TwainException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
	}
}
