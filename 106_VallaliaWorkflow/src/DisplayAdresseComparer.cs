/*
 * Orders DisplayAdresse values by Bezeichnung, then Vorname, then Ort, each compared
 * case-insensitively under the current culture. A null address compares like one whose three
 * strings are null.
 */
using DrariRia;
using StringComparer = System.StringComparer;
using System.Collections.Generic;

namespace Vallalia.Workflow { 
	public class DisplayAdresseComparer : Comparer<DisplayAdresse> {

		private DisplayAdresseComparer() {
		}

		public override int Compare(DisplayAdresse x, DisplayAdresse y) {
			int result = StringComparer.CurrentCultureIgnoreCase.Compare(x?.Bezeichnung, y?.Bezeichnung);
			if (result != 0) {
				return result;
			}
			result = StringComparer.CurrentCultureIgnoreCase.Compare(x?.Vorname, y?.Vorname);
			if (result != 0) {
				return result;
			}
			return StringComparer.CurrentCultureIgnoreCase.Compare(x?.Ort, y?.Ort);
		}

		/// <summary>
		/// Shared instance; the private constructor leaves it as the only one.
		/// </summary>
		public static readonly DisplayAdresseComparer NameVornameOrt = new DisplayAdresseComparer();
	}
}
