using System;
using System.Collections;
using System.Collections.Generic;

namespace Vallalia.Beratung.Objects
{
	/// <summary>
	/// All municipalities for letter templates, found by number (written from its
	/// callers).
	/// </summary>
	public sealed class BausteinGemeinden : IEnumerable<BausteinGemeinde>
	{
		private readonly List<BausteinGemeinde> gemeinden = new List<BausteinGemeinde>();

		internal BausteinGemeinden(IEnumerable<GemeindeVb> vbGemeinden)
		{
			if (vbGemeinden == null)
				throw new ArgumentNullException("vbGemeinden");
			foreach (GemeindeVb g in vbGemeinden)
				gemeinden.Add(new BausteinGemeinde(g));
		}

		internal BausteinGemeinden(IEnumerable<DrariRia.Gemeinde> pgGemeinden)
		{
			if (pgGemeinden == null)
				throw new ArgumentNullException("pgGemeinden");
			foreach (DrariRia.Gemeinde g in pgGemeinden)
				gemeinden.Add(new BausteinGemeinde(g));
		}

		/// <summary>
		/// The municipality with this number, or null.
		/// </summary>
		public BausteinGemeinde this[int nummer]
		{
			get { return gemeinden.Find(g => g.Nummer == nummer); }
		}

		public int Count
		{
			get { return gemeinden.Count; }
		}

		public IEnumerator<BausteinGemeinde> GetEnumerator()
		{
			return gemeinden.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
