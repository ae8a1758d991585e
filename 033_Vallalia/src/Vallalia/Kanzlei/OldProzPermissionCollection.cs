using System;
using System.Collections;
using System.Collections.Generic;

namespace Vallalia.Kanzlei
{
	/// <summary>
	/// The former form of the process rights, still read from stored data: the rights keyed by
	/// clerk number. <see cref="ProzPermissionCollection.Deserialize"/> turns it into the current
	/// form, looking the clerks up by number. Enumerating it yields the clerk numbers.
	/// </summary>
	[Serializable]
	public class OldProzPermissionCollection : IEnumerable
	{
		private readonly Dictionary<uint, ProzPermissionData> permissions;

		public OldProzPermissionCollection()
		{
			this.permissions = new Dictionary<uint, ProzPermissionData>();
		}

		/// <summary>
		/// The rights of the clerk with the given number; null when the clerk has none.
		/// </summary>
		public ProzPermissionData this[uint sbNummer]
		{
			get
			{
				ProzPermissionData data;
				return this.permissions.TryGetValue(sbNummer, out data) ? data : null;
			}
		}

		public int Count
		{
			get { return this.permissions.Count; }
		}

		public IEnumerator GetEnumerator()
		{
			return this.permissions.Keys.GetEnumerator();
		}
	}
}
