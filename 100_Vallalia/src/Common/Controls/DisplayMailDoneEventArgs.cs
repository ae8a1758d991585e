/*
 * Read-only event arguments that carry a file name, an exception and a cancel flag. All three are
 * set once in the constructor and exposed only through getters.
 */
using System;

namespace Vallalia.Common.Controls
{
	[Serializable]
	public class DisplayMailDoneEventArgs : EventArgs
	{
		readonly Exception error;
		readonly bool canceled;
		readonly String fileName;

		public DisplayMailDoneEventArgs(String fileName, Exception error, bool canceled)
		{
			this.fileName = fileName;
			this.error = error;
			this.canceled = canceled;
		}

		public String FileName { get { return fileName; } }

		public bool Cancelled
		{
			get { return canceled; }
		}

		public Exception Error
		{
			get { return error; }
		}
	}
}
