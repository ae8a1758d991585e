using System;

namespace Vallalia.Diagnostics
{
	/// <summary>
	/// Schweregrad eines Protokolleintrags.
	/// </summary>
	[Serializable]
	public enum LogEntryType
	{
		/// <summary>
		/// Explicit values equal those of LogEntryTypes, so a cast between the two keeps its
		/// meaning.
		/// </summary>
		Info = 0,
		Information = Info,
		Warning = 1,
		Error = 2,
	}
}
