/*
 * Splits a semicolon-separated pattern string into trimmed entries and builds a label with the
 * untrimmed pattern string in parentheses.
 */
using System;
using System.Collections.Generic;

namespace Vallalia.DirectCopy
{
	class FileDialogFilter
	{
		List<String> filter;
		String bezeichnung;

		public FileDialogFilter(String filter, String bezeichnung)
		{
			this.filter = new List<string>();
			// For "*.jpg; *.png" the list holds "*.jpg" and "*.png"; an empty string yields one
			// empty entry.
			foreach (string f in filter.Split(';'))
				this.filter.Add(f.Trim());
			this.bezeichnung = String.Format("{0} ({1})", bezeichnung, filter);
		}

		public List<String> Filter { get { return filter; } }
		public String Bezeichnung { get { return bezeichnung; } }
	}
}
