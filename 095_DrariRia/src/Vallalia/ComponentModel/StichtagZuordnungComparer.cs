using System;
using System.Collections.Generic;

namespace Vallalia.ComponentModel
{
	/// <summary>
	/// Vergleicht Zuordnungen zum Stichtag, z.B. für die Liste des <see cref="Design.StichtagZuordnungEditorForm"/>.
	/// </summary>
	public abstract class StichtagZuordnungComparer : IComparer<IStichtagZuordnung>
	{
		/// <summary>Nach Beginn, dann Ende der Gültigkeit, dann Id (gespeicherte vor neuen mit derselben Gültigkeit).</summary>
		public static readonly StichtagZuordnungComparer Gueltigkeit = new GueltigkeitComparer();

		public abstract int Compare(IStichtagZuordnung x, IStichtagZuordnung y);

		private sealed class GueltigkeitComparer : StichtagZuordnungComparer
		{
			public override int Compare(IStichtagZuordnung x, IStichtagZuordnung y)
			{
				if (ReferenceEquals(x, y)) return 0;
				if (x == null) return -1;
				if (y == null) return 1;
				int result = x.GueltigAb.CompareTo(y.GueltigAb);
				if (result == 0)
					result = x.GueltigBis.CompareTo(y.GueltigBis);
				if (result == 0)
					result = (x.Id == 0 ? long.MaxValue : x.Id).CompareTo(y.Id == 0 ? long.MaxValue : y.Id);
				return result;
			}
		}
	}
}
