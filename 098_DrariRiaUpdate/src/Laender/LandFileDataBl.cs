/*
 * Serializable value type describing one Bundesland (number, short code and name) together with
 * the church-tax entries exported for it.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;

namespace DrariRia.Update.Laender
{
	[Serializable, EditorBrowsable(EditorBrowsableState.Never), System.Diagnostics.DebuggerDisplay("{Kuerzel} - {Nummer} / {Name}")]
	struct LandFileDataBl
	{
		private readonly int nummer;
		private readonly string kuerzel;
		private readonly string name;
		/// <summary>
		/// A reference held inside a struct, so every copy of a LandFileDataBl shares this list,
		/// and a default-initialized instance has it null.
		/// </summary>
		private readonly List<LandFileDataKs> kirchensteuer;

		internal LandFileDataBl(int nummer, string kuerzel, string name)
		{
			this.nummer = nummer;
			this.kuerzel = kuerzel;
			this.name = name;
			this.kirchensteuer = new List<LandFileDataKs>();
		}

		public int Nummer									{ get { return this.nummer; } }
		public string Kuerzel								{ get { return this.kuerzel; } }
		public string Name									{ get { return this.name; } }
		public List<LandFileDataKs> Kirchensteuer			{ get { return this.kirchensteuer; } }
	}
}
