using System;

namespace Vallalia.Common.Controls {
	/// <summary>
	/// Enthält die Ereignisdaten für FileChanged-Ereignisse von <see cref="T:PreviewBox"/>.
	/// </summary>
	[Serializable]
	public class DisplayedFileChangedEventArgs : EventArgs {
		/// <summary>
		/// Initializes a new instance of the <see cref="DisplayedFileChangedEventArgs"/> class.
		/// </summary>
		/// <param name="fileName">Name of the file.</param>
		public DisplayedFileChangedEventArgs( string fileName ) {
			// Null is not rejected here; the path is stored as given.
			FileName = fileName;
		}

		/// <summary>
		/// The full path name to the file displayed in the <see cref="PreviewBox"/>.
		/// </summary>
		public string FileName { get; private set; }
	}
}
