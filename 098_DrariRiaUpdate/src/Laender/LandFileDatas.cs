/*
 * Root object of a LandListe file: all exported countries in one dictionary keyed by ISO2 code,
 * created empty by its internal constructor and filled by LaenderExporter.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace DrariRia.Update.Laender
{
	[Serializable, EditorBrowsable(EditorBrowsableState.Never), System.Diagnostics.DebuggerDisplay("{Laender.Count} Land/Laender")]
	public class LandFileDatas
	{
		private readonly Dictionary<string, LandFileData> laender;

		internal LandFileDatas()
		{
			this.laender = new Dictionary<string, LandFileData>();
		}

		public Dictionary<string, LandFileData> Laender	{ get { return this.laender; } }
	}
}
