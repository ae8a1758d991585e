using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Vallalia.Common;

namespace Vallalia.Help {
	/// <summary>
	/// Die Klasse verwaltet die Kurzfilme.<br/>
	/// Der Datei-PFad ist immer zentral.
	/// </summary>
	public class HelpMovieManager:MarshalByRefObject {
		/// <summary>
		/// Verweis auf einen Film für Vallalia-Lern-CD 276.
		/// </summary>
		public static readonly Guid ESTproId = new Guid("68B1E40D-80B1-4675-9242-0FB25AD23182");
		private const string dirName = "Winhmd\\SKYMovie";

		/// <summary>
		/// Der Name der INI-Datei im Unterverzeichnis <see cref="dirName"/>.
		/// </summary>
		private const string iniName = "index.ini";

		private static readonly Guid CLSID = new Guid("D27CDB6E-AE6D-11cf-96B8-444553540000");

		private readonly string baseDir;
		private readonly string indexFileName;
		private bool axChecked;
		private bool axAvailable;
		private List<HelpMovie> movies;

		/// <summary>
		/// Das letzte mal wurde der Index geladen.
		/// </summary>
		private DateTime timeStamp;

		/// <summary>
		/// Konstruktor
		/// </summary>
		/// <param name="laufwerk">Der Laufwerksbuchstabe (z.B. "T:" oder "T:\"</param>
		public HelpMovieManager(string laufwerk) {
			if (string.IsNullOrEmpty(laufwerk)) {
				throw new ArgumentException("Kein Laufwerk angegeben.", "laufwerk");
			}
			Laufwerk = laufwerk;
			baseDir = Path.Combine(laufwerk, dirName);
			indexFileName = Path.Combine(baseDir, iniName);
		}

		#region public props
		/// <summary>
		/// Der Laufwerksbuchstabe des zentralen Speicherorts für die Filme.
		/// </summary>
		public string Laufwerk {
			get;
			private set;
		}

		/// <summary>
		/// Überprüft, ob Flash oder ein flashfähiger Browser installiert ist.
		/// </summary>
		public bool FlashAxAvailable {
			get {
				// The registry lookup is done once per instance; a later install or removal is not
				// seen.
				if (!axChecked) {
					Type type = Type.GetTypeFromCLSID(CLSID);
					axAvailable = type != null;
					axChecked = true;
				}
				return axAvailable;
			}
		}

		/// <summary>
		/// Zeigt an, dass der Index am zentralen Speicherort gefunden wurde.
		/// </summary>
		public bool IndexFound {
			get {
				return File.Exists(indexFileName);
			}
		}

		/// <summary>
		/// Gibt die Filme zurück, die verfügbar sind.
		/// </summary>
		public IEnumerable<HelpMovie> AvailableMovies {
			get {
				// Loading happens lazily on the first enumeration and again whenever the index
				// file's write time changes.
				if (movies == null || OutOfDate) {
					LoadMovies();
				}
				// Stays null only when the index has never existed; the caller then gets an empty
				// sequence.
				if (movies == null) {
					yield break;
				}
				foreach (HelpMovie movie in movies) {
					yield return movie;
				}
			}
		}

		/// <summary>
		/// Ermittelt, ob der Index sich geändert hat.
		/// </summary>
		public bool OutOfDate {
			get {
				FileInfo indexInfo = new FileInfo(indexFileName);
				// A missing index always counts as out of date, so each access checks the drive
				// again.
				if (!indexInfo.Exists) {
					return true;
				}
				// Any change, even to an earlier time, triggers a reload.
				return indexInfo.LastWriteTime != timeStamp;
			}
		}
		#endregion

		/// <summary>
		/// Übergibt zu einem Film Informationen anhand der ID.
		/// </summary>
		/// <param name="id">Die ID des Films.</param>
		/// <returns>Das Objekt oder NULL.</returns>
		public HelpMovie GetMovie(Guid id) {
			if (movies == null || OutOfDate) {
				LoadMovies();
			}
			if (movies == null) {
				return null;
			}
			return movies.Find(delegate(HelpMovie movie)
									{ return movie.Id == id; });
		}

		/// <summary>
		/// Spielt den Film ab.
		/// </summary>
		/// <param name="errorDlgOwner">Das übergeordnete Fenster für die Fehleranzeige.</param>
		/// <param name="id">Die ID des Films.</param>
		public void PlayMovie(IWin32Window errorDlgOwner, Guid id) {
			try {
				HelpMovie movie = GetMovie(id);
				if (movie == null) {
					MessageBox.Show(errorDlgOwner, "Der Schulungsfilm wurde nicht gefunden. Die zentrale Installation ist unvollständig.",
						"Film nicht gefunden", MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}
				Process.Start(movie.HtmlName);
			} catch(Exception ex) {
				ExceptionHandler.Show(errorDlgOwner, ex);
			}
		}

		/// <summary>
		/// Spielt den Film ab.
		/// </summary>
		/// <param name="errorDlgOwner">Das übergeordnete Fenster für die Fehleranzeige.</param>
		/// <param name="movie">Der Film.</param>
		public void PlayMovie(IWin32Window errorDlgOwner, HelpMovie movie) {
			// A null movie is a caller error and is thrown, not shown in a dialog like the other
			// failures.
			if (movie == null) {
				throw new ArgumentNullException("movie");
			}
			try {
				// Completeness is checked again here because the files may have been removed since
				// the index was loaded.
				if (!movie.IsComplete) {
					MessageBox.Show(errorDlgOwner, "Der Schulungsfilm wurde nicht gefunden. Die zentrale Installation ist unvollständig.",
						"Film nicht gefunden", MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}
				Process.Start(movie.HtmlName);
			} catch(Exception ex) {
				ExceptionHandler.Show(errorDlgOwner, ex);
			}
		}

		private FileInfo GetIndexInfo() {
			return new FileInfo(indexFileName);
		}

		private void LoadMovies() {
			FileInfo indexInfo = GetIndexInfo();
			if (!indexInfo.Exists) {
				if (movies != null) {
					movies.Clear();
				}
				return;
			}
			// Every line is read in the system ANSI code page, so the index must be saved in that
			// encoding or umlauts in titles will be garbled.
			string[] lines = File.ReadAllLines(indexFileName, Encoding.Default);
			// The timestamp is taken before parsing, so a parse error still counts as loaded and
			// OutOfDate stays false until the file is written again.
			timeStamp = indexInfo.LastWriteTime;
			if (movies == null) {
				// Each entry takes about five lines (title, html, swf, mp4, id), so a file of 50
				// lines gets a capacity of 10.
				movies = new List<HelpMovie>((lines.Length / 5));
			} else {
				movies.Clear();
			}
			HelpMovie current = null;
			int lineNumber = 0;
			foreach (string line in lines) {
				lineNumber++;
				if (string.IsNullOrEmpty(line)) {
					continue;
				}
				// Das erste [] gibt den Titel an
				if (line.StartsWith("[") && line.EndsWith("]")) {
					// An entry can only be judged once the next title begins, because its keys may
					// come in any order.
					if (current != null && !current.IsComplete) {
						Trace.TraceWarning("Unvollständiger Eintrag {0} wurde ignoriert.", current.Title);
						movies.Remove(current);
					}
					// The brackets are stripped, so "[Anmelden]" gives the title "Anmelden"; an
					// empty "[]" gives an empty title.
					movies.Add(current = new HelpMovie(line.Substring(1, line.Length - 2)));
					continue;
				}
				// Key lines before the first title have no entry to belong to and are only traced.
				if (current == null) {
					Trace.TraceWarning("Zeile {0} in der Movie-Index ungülitg: '{1}'", lineNumber, line);
					continue;
				}
				// The prefix test ignores case and does not check the separator; Substring(5)
				// drops "html" plus one character, so "html=a.htm" gives "a.htm".
				if (line.StartsWith("html", StringComparison.OrdinalIgnoreCase)) {
					// A line consisting only of "html" throws ArgumentOutOfRangeException and
					// aborts the whole load.
					current.HtmlName = Path.Combine(baseDir, line.Substring(5));
					continue;
				} 
				if (line.StartsWith("swf", StringComparison.OrdinalIgnoreCase)) {
					current.SwfName = Path.Combine(baseDir, line.Substring(4));
					continue;
				} 
				if (line.StartsWith("mp4", StringComparison.OrdinalIgnoreCase)) {
					current.Mp4Name = Path.Combine(baseDir, line.Substring(4));
					continue;
				} 
				if (line.StartsWith("id", StringComparison.OrdinalIgnoreCase)) {
					// A malformed id throws FormatException, which leaves the list partly filled;
					// PlayMovie catches it and shows it.
					current.Id = new Guid(line.Substring(3));
					continue;
				}
			}
			// Den letzten Eintrag auf Vollständigkeit prüfen.
			if (current != null && !current.IsComplete) {
				Trace.TraceWarning("Unvollständiger Eintrag {0} wurde ignoriert.", current.Title);
				movies.Remove(current);
			}

			// Entries are shown in title order, independent of their order in the file, using the
			// current culture without case.
			movies.Sort(delegate(HelpMovie a, HelpMovie b) {
				return StringComparer.CurrentCultureIgnoreCase.Compare(a.Title, b.Title);
			});
		}
	}
}
