/*
 * Obsolete with error set to true, so any use fails to compile. Its values equal LogEntryType's.
 */
using System;
using System.ComponentModel;

namespace Vallalia.Diagnostics
{
	[Serializable]
	[Obsolete("LogEntryType verwenden.", true)]
	[EditorBrowsable(EditorBrowsableState.Never)]
	public enum LogEntryTypes
	{
		Info = 0,
		Warning = 1,
		Error = 2,
	}
}
