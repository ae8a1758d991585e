/*
 * Serializable root object of a RechtListe file: a list of Rechtsform objects, created empty by
 * its internal constructor and filled by RechtsformenExporter.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;

namespace DrariRia.Update.Rechtsformen
{
	[Serializable, EditorBrowsable(EditorBrowsableState.Never)]
	public class RechtsformDatas
	{
		private readonly List<Rechtsform> rechtsformen;
		internal RechtsformDatas()
		{
			this.rechtsformen = new List<Rechtsform>();
		}
		public List<Rechtsform> Rechtsformen	{ get	{ return this.rechtsformen; }	}
	}
}
