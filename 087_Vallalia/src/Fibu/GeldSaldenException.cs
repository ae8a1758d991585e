/*
 * Defines an exception that only code in this assembly can create, with a message and optionally a
 * wrapped cause.
 */
using System;
using System.Security.Permissions;

namespace Vallalia.Fibu
{
	[Serializable]
	public class GeldSaldenException : Exception
	{
		internal GeldSaldenException(string message) : base(message)
		{
		}

		internal GeldSaldenException(string message, Exception innerException) : base(message, innerException)
		{
		}
	}
}
