using System;
using System.IO;

namespace Vallalia.Help {
	/// <summary>
	/// Ein Film für die Hilfe.
	/// </summary>
	[Serializable]
	public class HelpMovie {
		/// <summary>
		/// Erzeugt einen Film für den Index.
		/// </summary>
		/// <param name="title">Der Titel des Films</param>
		public HelpMovie(string title) {
			Title = title;
		}

		/// <summary>
		/// Der Titel des Films.
		/// </summary>
		public string Title {
			get;
			private set;
		}

		/// <summary>
		/// Der Name der SWF-Datei.
		/// </summary>
		public string SwfName {
			get;
			internal set;
		}

		/// <summary>
		/// Der Name der HTML-Datei.
		/// </summary>
		public string HtmlName {
			get;
			internal set;
		}

		/// <summary>
		/// Der Name der MP4-Datei.
		/// </summary>
		public string Mp4Name {
			get;
			internal set;
		}

		/// <summary>
		/// Die ID des Films.
		/// </summary>
		public Guid Id {
			get;
			internal set;
		}

		/// <summary>
		/// Überprüft, ob der Film nach Laden der Information vollständig ist.
		/// </summary>
		internal bool IsComplete {
			get {
				// All three files must exist on disk, not just be named, so this touches the
				// network drive on every call.
				if (string.IsNullOrEmpty(SwfName) || !File.Exists(SwfName)) {
					return false;
				}
				if (string.IsNullOrEmpty(HtmlName) || !File.Exists(HtmlName)) {
					return false;
				}
				if (string.IsNullOrEmpty(Mp4Name) || !File.Exists(Mp4Name)) {
					return false;
				}
				// An entry without an "id" line keeps Guid.Empty and is treated as incomplete, so
				// Empty can never be looked up.
				if (Id == Guid.Empty) {
					return false;
				}
				return true;
			}
		}
	}
}
