using System;
using System.Collections.Generic;

namespace Vallalia.Security
{
	/// <summary>
	/// Bringt eine <see cref="PrivilegeCollection"/> in die Binärform der Spalte RightsBlob und zurück:
	/// je Eintrag die 16 Bytes des <see cref="PrivilegeKey"/> und zwei Bytes <see cref="AccessState"/>.
	/// </summary>
	public static class PrivilegeSerializer
	{
		private const int EntrySize = 18;

		public static byte[] Serialize(PrivilegeCollection privileges)
		{
			if (privileges == null) throw new ArgumentNullException(nameof(privileges));
			var data = new byte[privileges.Count * EntrySize];
			int offset = 0;
			foreach (KeyValuePair<PrivilegeKey, AccessState> entry in privileges)
			{
				entry.Key.CopyTo(data, offset);
				BitConverter.GetBytes((short)entry.Value).CopyTo(data, offset + 16);
				offset += EntrySize;
			}
			return data;
		}

		/// <summary>
		/// Liest die Binärform. <paramref name="changed"/> ist <c>true</c>, wenn Einträge unbekannter
		/// Berechtigungen oder ein unvollständiger Rest verworfen wurden.
		/// </summary>
		public static PrivilegeCollection Deserialize(byte[] data, out bool changed)
		{
			var privileges = new PrivilegeCollection();
			changed = false;
			if (data == null) return privileges;
			int offset = 0;
			for (; offset + EntrySize <= data.Length; offset += EntrySize)
			{
				privileges.Add(PrivilegeKey.Deserialize(data, offset), (AccessState)BitConverter.ToInt16(data, offset + 16));
			}
			int read = privileges.Count;
			privileges.RemoveUnknown();
			changed = offset != data.Length || privileges.Count != read;
			return privileges;
		}
	}
}
