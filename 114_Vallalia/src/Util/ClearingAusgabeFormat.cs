/*
 * Lists clearing output formats, numbered implicitly from None = 0 to SEPA = 4.
 */
using System;
using Vallalia;
using Vallalia.Stamm;

namespace Vallalia.Util
{
	[Serializable]
	public enum ClearingAusgabeFormat : int
	{
		None = 0,
		DTA,
		EDIFACT,
		RABO,
		SEPA,
	}
} // end namespace
