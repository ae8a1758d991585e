using System.Collections.Generic;

namespace Vallalia.Security
{
	/// <summary>
	/// Vergleicht Gruppen (aus dem Aufrufer <see cref="Account"/> geschrieben).
	/// </summary>
	internal sealed class GroupComparer : IEqualityComparer<IGroup>
	{
		/// <summary>Gleich sind Gruppen mit derselben Id und denselben Berechtigungen.</summary>
		public static readonly GroupComparer IdAndPrivileges = new GroupComparer();

		private GroupComparer()
		{
		}

		public bool Equals(IGroup x, IGroup y)
		{
			if (ReferenceEquals(x, y)) return true;
			if (x == null || y == null || x.Id != y.Id) return false;
			PrivilegeCollection px = x.Privileges, py = y.Privileges;
			if (px == null || py == null) return px == py;
			if (px.Count != py.Count) return false;
			foreach (KeyValuePair<PrivilegeKey, AccessState> pair in px)
				if (py[pair.Key] != pair.Value) return false;
			return true;
		}

		public int GetHashCode(IGroup obj)
		{
			return obj == null ? 0 : obj.Id.GetHashCode();
		}
	}
}
