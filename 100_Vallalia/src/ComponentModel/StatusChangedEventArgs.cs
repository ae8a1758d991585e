using System;
namespace Vallalia.ComponentModel {
	[Serializable]
	public class StatusChangedEventArgs : EventArgs 
	{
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
