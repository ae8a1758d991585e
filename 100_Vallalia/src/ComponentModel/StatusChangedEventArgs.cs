using System;
namespace Vallalia.ComponentModel {
	[Serializable]
	public class StatusChangedEventArgs : EventArgs 
	{
		/// <summary>PercentComplete that leaves the shown progress as it is (095's progress handlers: -1).</summary>
		public const int DontChangeProgess = -1;

		public StatusChangedEventArgs(string statusText, int percentComplete)
		{
			this.StatusText = statusText;
			this.PercentComplete = percentComplete;
		}

		public string StatusText { get; private set; }

		/// <summary>
		/// The value is passed through unchecked. Nothing here limits it to the range 0 to 100.
		/// </summary>
		public int PercentComplete { get; private set; }  
	}
}
