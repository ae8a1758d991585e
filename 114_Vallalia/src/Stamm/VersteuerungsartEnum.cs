/*
 * Explicit int values; SollIst is 99, so the values are not contiguous.
 */
using System;
using Vallalia;

namespace Vallalia.Stamm
{
	[Serializable]
	public enum VersteuerungsartEnum : int
	{
		Unbekannt = 0,
		Ist = 1,
		Soll = 2,
		SollIst = 99,
	}
} // end namespace
