/*
 * Holds process permissions per Sachbearbeiter and per user group. Two id-keyed dictionaries hold
 * the ProzPermissionData and are what gets binary-serialized, while the non-serialized list holds
 * ProzPermissionItem wrappers that pair each data object with its Sachbearbeiter or group. Adding
 * and removing keep the dictionaries and list in step and set a changed flag, and SyncPermissions
 * copies entries from another collection. A Sachbearbeiter's rights come from a direct entry or
 * from the groups containing him; with no non-empty entry, everything is allowed. Serialize drops
 * empty entries before writing bytes, while Deserialize maps legacy type names, converts the old
 * per-id format and rebuilds the list against current accounts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace Vallalia.Kanzlei
	{
	[Serializable]
	public class ProzPermissionCollection : IList<ProzPermissionItem>, ICloneable
		{
		/// <summary>
		/// AddPermission stores the same data instance that its item wraps, so edits made through
		/// the item change what is serialized.
		/// </summary>
		private readonly Dictionary<long, ProzPermissionData> groupPermissions;
		private readonly Dictionary<long, ProzPermissionData> sbPermissions;

		/// <summary>
		/// Not serialized; Deserialize rebuilds it from the two dictionaries.
		/// </summary>
		[NonSerialized]
		private List<ProzPermissionItem> permissions;

		[NonSerialized]
		private bool changed;

		public ProzPermissionCollection()
			{
			this.groupPermissions = new Dictionary<long, ProzPermissionData>();
			this.sbPermissions = new Dictionary<long, ProzPermissionData>();
			this.permissions = new List<ProzPermissionItem>();
			}

		/// <summary>
		/// BinaryFormatter runs neither constructors nor field initializers, so the list would
		/// otherwise stay null.
		/// </summary>
		[OnDeserialized]
		private void OnDeserialized(StreamingContext context)
			{
			if (permissions == null)
				permissions = new List<ProzPermissionItem>();
			}

		public ProzPermissionItem AddPermission(Stammdaten.Sachbearbeiter sb)
			{
			if (sb == null)
				throw new ArgumentNullException(nameof(sb));

			// Adding an existing id returns the existing item and leaves the changed flag
			// untouched.
			if (sbPermissions.ContainsKey(sb.Id))
				return permissions.Find(pi => (pi.Sb != null && pi.Sb.Id == sb.Id));

			var data = new ProzPermissionData();
			var perm = new ProzPermissionItem(sb, data);

			sbPermissions.Add(sb.Id, data);
			permissions.Add(perm);

			changed = true;
			return perm;
			}

		public ProzPermissionItem AddPermission(Vallalia.Security.UserGroup group)
			{
			if (group == null)
				throw new ArgumentNullException(nameof(group));

			if (groupPermissions.ContainsKey(group.Id))
				return permissions.Find(pi => (pi.Gruppe != null && pi.Gruppe.Id == group.Id));

			var data = new ProzPermissionData();
			var perm = new ProzPermissionItem(group, data);

			groupPermissions.Add(group.Id, data);
			permissions.Add(perm);

			changed = true;
			return perm;
			}

		/// <summary>
		/// Does nothing for an item not in the list; the Sachbearbeiter id is tried before the
		/// group id.
		/// </summary>
		public void RemovePermission(ProzPermissionItem permission)
			{
			if (permissions.Remove(permission))
				{
				if (permission.Sb != null)
					sbPermissions.Remove(permission.Sb.Id);
				else if (permission.Gruppe != null)
					groupPermissions.Remove(permission.Gruppe.Id);

				changed = true;
				}
			}

		public void SyncPermissions(ProzPermissionCollection source, bool update, bool create, bool delete)
			{
			if (source == null)
				throw new ArgumentNullException(nameof(source));

			// Source entries missing here are cloned only when create is set and the entry is
			// non-empty. Existing entries get their permission and report mail overwritten only
			// when update is set.
			if (update | create)
				{
				foreach (var pi in source)
					{
					if (pi.Sb != null)
						{
						if (!sbPermissions.TryGetValue(pi.Sb.Id, out var data))
							{
							if (create && !pi.IsEmpty)
								{
								// The clone's Data is what gets registered, so the two collections
								// do not share the item.
								var npi = (ProzPermissionItem)pi.Clone();
								sbPermissions.Add(pi.Sb.Id, npi.Data);
								permissions.Add(npi);
								changed = true;
								}
							}
						else if (update)
							{
							if (data.Permission != pi.Data.Permission)
								{
								data.Permission = pi.Data.Permission;
								changed = true;
								}
							if (data.MailReportAddress != pi.ReportMail)
								{
								data.MailReportAddress = pi.ReportMail;
								changed = true;
								}
							}
						}
					else if (pi.Gruppe != null)
						{
						if (!groupPermissions.TryGetValue(pi.Gruppe.Id, out var data))
							{
							if (create && !pi.IsEmpty)
								{
								var npi = (ProzPermissionItem)pi.Clone();
								groupPermissions.Add(pi.Gruppe.Id, npi.Data);
								permissions.Add(npi);
								changed = true;
								}
							}
						else if (update)
							{
							if (data.Permission != pi.Data.Permission)
								{
								data.Permission = pi.Data.Permission;
								changed = true;
								}
							if (data.MailReportAddress != pi.ReportMail)
								{
								data.MailReportAddress = pi.ReportMail;
								changed = true;
								}
							}
						}
					}
				}

			if (delete)
				{
				// The loop runs backwards because RemovePermission shrinks the list. It removes
				// empty entries and entries whose id the source lacks.
				for (int i = Count - 1; i >= 0; i--)
					{
					var pi = permissions[i];
					if (pi.IsEmpty)
						{
						RemovePermission(pi); continue;
						}

					if (pi.Sb != null)
						{
						if (!source.sbPermissions.ContainsKey(pi.Sb.Id))
							RemovePermission(pi);
						}
					else if (pi.Gruppe != null)
						{
						if (!source.groupPermissions.ContainsKey(pi.Gruppe.Id))
							RemovePermission(pi);
						}
					}
				}
			}

		public bool HasPermission(Stammdaten.Sachbearbeiter sb, ProzPermission permission)
			{
			if (sb == null)
				throw new ArgumentNullException(nameof(sb));

			// With no non-empty entry defined, every request is granted.
			if (!PermissionDefined)
				return true;

			// A direct entry wins over groups even when it grants less, and every requested flag
			// must be set. With direct Read only, a request for Read|Write fails.
			if (sbPermissions.TryGetValue(sb.Id, out var data))
				return ((data.Permission & permission) == permission);

			// Otherwise one single group entry must hold all the requested flags by itself.
			foreach (var pi in permissions)
				{
				if (pi.Gruppe != null
					&& GroupContainsSachbearbeiter(pi.Gruppe, sb.Id)
					&& groupPermissions.TryGetValue(pi.Gruppe.Id, out data)
					&& ((data.Permission & permission) == permission))
					{
					return true;
					}
				}

			return false;
			}

		public ProzPermission GetSbPermissions(Stammdaten.Sachbearbeiter sb)
			{
			if (sb == null)
				throw new ArgumentNullException(nameof(sb));

			if (!PermissionDefined)
				return ProzPermission.Read | ProzPermission.Write | ProzPermission.Create | ProzPermission.Delete | ProzPermission.DeleteDocuments;

			if (sbPermissions.TryGetValue(sb.Id, out var data))
				return data.Permission;

			// Unlike HasPermission, group rights are OR-ed across groups: group A Read and group B
			// Write give Read|Write, though HasPermission(Read|Write) is false.
			ProzPermission p = ProzPermission.None;
			foreach (var pi in permissions)
				{
				if (pi.Gruppe != null
					&& GroupContainsSachbearbeiter(pi.Gruppe, sb.Id)
					&& groupPermissions.TryGetValue(pi.Gruppe.Id, out data))
					{
					p |= data.Permission;
					}
				}
			return p;
			}

		public bool ContainsSachbearbeiter(Stammdaten.Sachbearbeiter sb)
			{
			if (sb == null)
				throw new ArgumentNullException(nameof(sb));

			// Empty entries do not count as membership.
			foreach (var pi in permissions)
				{
				if (pi.Sb != null && pi.Sb.Id == sb.Id && !pi.IsEmpty)
					return true;

				if (pi.Gruppe != null && GroupContainsSachbearbeiter(pi.Gruppe, sb.Id) && !pi.IsEmpty)
					return true;
				}

			return false;
			}

		public bool PermissionDefined
			{
			get
				{
				foreach (var pi in permissions)
					{
					if (!pi.IsEmpty)
						return true;
					}

				return false;
				}
			}

		public bool Changed
			{
			get
				{
				if (changed)
					return true;

				// Changes made on individual items also count, not just additions and removals.
				foreach (var pi in permissions)
					{
					if (pi.Changed)
						return true;
					}

				return false;
				}
			}

		public void ResetChanges()
			{
			changed = false;
			foreach (var pi in permissions)
				pi.Changed = false;
			}

		/// <summary>
		/// Serialisierte Berechtigung zum Speichern in der Datenbank
		/// </summary>
		public byte[] Serialize()
			{
			// Empty entries are removed from this collection itself. If none remain, null is
			// returned, which Deserialize treats as an empty collection.
			for (int i = permissions.Count - 1; i >= 0; i--)
				{
				if (permissions[i].IsEmpty)
					RemovePermission(permissions[i]);
				}

			if (permissions.Count == 0)
				return null;

			using var m = new MemoryStream();
			var f = new BinaryFormatter();
			f.Serialize(m, this);
			return m.ToArray();
			}

		public static ProzPermissionCollection Deserialize(
			byte[] data, Vallalia.Security.UserAccounts accounts, long firmaId)
			{
			if (accounts == null)
				throw new ArgumentNullException(nameof(accounts));

			var result = new ProzPermissionCollection();
			// Null or empty input yields a fresh empty collection.
			if (data == null || data.Length == 0)
				return result;

			object obj;
			using (var m = new MemoryStream(data))
				{
				var f = new BinaryFormatter();
				f.Binder = new DeserializationBinder();

				obj = f.Deserialize(m);
				}

			// In the old format each uint id is looked up in the firm's accounts. Unknown ids and
			// entries with None are dropped.
			if (obj is OldProzPermissionCollection oldCol)
				{
				if (oldCol.Count > 0)
					{
					foreach (uint sbId in oldCol)
						{
						var sb = accounts.FindSachbearbeiter(firmaId, (int)sbId, false);

						var p = (sb != null) ? oldCol[sbId] : null;
						if (p != null && p.Permission != ProzPermission.None)
							{
							var item = new ProzPermissionItem(sb, p);
							result.sbPermissions.Add(sb.Id, p);
							result.permissions.Add(item);
							}
						}
					}
				}
			else if (obj is ProzPermissionCollection col)
				{
				result = col;

				// check for deleted SB or groups
				List<long> toRemove = null;
				// The list is rebuilt from the dictionaries, with Sachbearbeiter items first and
				// then groups. Ids no longer present in accounts are collected and removed after
				// the loop, because a dictionary cannot be changed while it is enumerated.
				foreach (var data2 in result.sbPermissions)
					{
					Stammdaten.Sachbearbeiter sb = null;
					foreach (var sb2 in accounts.Sachbearbeiter)
						{
						if (sb2.Id == data2.Key)
							{
							sb = sb2; break;
							}
						}
					if (sb == null)
						{
						if (toRemove == null) toRemove = new List<long>();
						toRemove.Add(data2.Key);
						}
					else
						{
						result.permissions.Add(new ProzPermissionItem(sb, data2.Value));
						}
					}
				if (toRemove != null)
					{
					foreach (var id in toRemove)
						result.sbPermissions.Remove(id);

					// The list is cleared so it can be reused for the group ids.
					toRemove.Clear();
					}

				foreach (var data2 in result.groupPermissions)
					{
					Vallalia.Security.UserGroup sb = null;
					foreach (var sb2 in accounts.Groups)
						{
						if (sb2.Id == data2.Key)
							{
							sb = sb2; break;
							}
						}
					if (sb == null)
						{
						if (toRemove == null) toRemove = new List<long>();
						toRemove.Add(data2.Key);
						}
					else
						{
						result.permissions.Add(new ProzPermissionItem(sb, data2.Value));
						}
					}
				if (toRemove != null)
					{
					foreach (var id in toRemove)
						result.groupPermissions.Remove(id);
					}
				}

			return result;
			}

		/// <summary>
		/// Stellt fest, ob der Sachbearbeiter Mitglied der Gruppe ist
		/// </summary>
		public static bool GroupContainsSachbearbeiter(Vallalia.Security.UserGroup group, long sbId)
			{
			if (group == null)
				throw new ArgumentNullException(nameof(group));

			// The built-in SharedMailboxes group counts every Sachbearbeiter as a member.
			if (group.BuiltInId == Vallalia.Security.BuiltInGroupId.SharedMailboxes)
				return true;

			return group.ContainsSachbearbeiter(sbId);
			}

		#region Interface: IList

		/// <summary>
		/// Through IList the collection is read-only: IsReadOnly is true and every mutating member
		/// throws. Changes go through AddPermission and RemovePermission.
		/// </summary>
		int IList<ProzPermissionItem>.IndexOf(ProzPermissionItem item)
			=> this.permissions.IndexOf(item);

		void IList<ProzPermissionItem>.Insert(int index, ProzPermissionItem item)
			=> throw new NotImplementedException();

		void IList<ProzPermissionItem>.RemoveAt(int index)
			=> throw new NotImplementedException();

		ProzPermissionItem IList<ProzPermissionItem>.this[int index]
			{
			get => this.permissions[index];
			set => throw new NotImplementedException();
			}

		void ICollection<ProzPermissionItem>.Add(ProzPermissionItem item)
			=> throw new NotImplementedException();

		void ICollection<ProzPermissionItem>.Clear()
			=> throw new NotImplementedException();

		bool ICollection<ProzPermissionItem>.Contains(ProzPermissionItem item)
			=> this.permissions.Contains(item);

		void ICollection<ProzPermissionItem>.CopyTo(ProzPermissionItem[] array, int arrayIndex)
			=> this.permissions.CopyTo(array, arrayIndex);

		public int Count => this.permissions.Count;

		public bool IsReadOnly => true;

		bool ICollection<ProzPermissionItem>.Remove(ProzPermissionItem item)
			=> throw new NotImplementedException();

		public IEnumerator<ProzPermissionItem> GetEnumerator()
			=> this.permissions.GetEnumerator();

		IEnumerator IEnumerable.GetEnumerator()
			=> GetEnumerator();

		#endregion Interface: IList

		#region binary formatter migration

		/// <summary>
		/// Each item is cloned and registered under its Sachbearbeiter or group id. Items with
		/// neither are left out.
		/// </summary>
		public object Clone()
			{
			var retVal = new ProzPermissionCollection();

			foreach (var pi0 in this.permissions)
				{
				var pi = (ProzPermissionItem)pi0.Clone();

				if (pi.Sb != null)
					retVal.sbPermissions.Add(pi.Sb.Id, pi.Data);
				else if (pi.Gruppe != null)
					retVal.groupPermissions.Add(pi.Gruppe.Id, pi.Data);
				else
					continue;

				retVal.permissions.Add(pi);
				}

			return retVal;
			}

		private sealed class DeserializationBinder : SerializationBinder
			{
			private readonly string CurrentAssembly;
			private readonly string ReplaceAssembly = "Vallalia.ProzessManagerLib, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null";
			private readonly Tuple<string, string>[] ReplaceTypes =
				{
				new Tuple<string, string>("Vallalia.ProzessManagerLib.AccessControl.PermissionCollection", "Vallalia.Kanzlei.ProzPermissionCollection"),
				new Tuple<string, string>("Vallalia.ProzessManagerLib.AccessControl.SBPermCollection", "Vallalia.Kanzlei.OldProzPermissionCollection"),
				new Tuple<string, string>("Vallalia.ProzessManagerLib.AccessControl.SBData", "Vallalia.Kanzlei.ProzPermissionData"),
				new Tuple<string, string>("Vallalia.ProzessManagerLib.AccessControl.SBPerm", "Vallalia.Kanzlei.ProzPermission")
				};

			public DeserializationBinder()
				{
				CurrentAssembly = Assembly.GetExecutingAssembly().FullName;
				}

			/// <summary>
			/// For each legacy type name contained in typeName, the legacy assembly is replaced by
			/// the executing one, both in assemblyName and inside typeName (which covers
			/// assembly-qualified generic arguments), and then the type name is swapped. Order
			/// matters: SBPerm is a prefix of SBPermCollection, so the longer name must be replaced
			/// first. Names that do not match pass through unchanged.
			/// </summary>
			public override Type BindToType(string assemblyName, string typeName)
				{
				foreach (var pair in ReplaceTypes)
					{
					if (typeName.IndexOf(pair.Item1) >= 0)
						{
						if (assemblyName == ReplaceAssembly)
							assemblyName = CurrentAssembly;

						typeName = typeName.Replace(ReplaceAssembly, CurrentAssembly);
						typeName = typeName.Replace(pair.Item1, pair.Item2);
						}
					}

				return Type.GetType(Assembly.CreateQualifiedName(assemblyName, typeName));
				}
			}

		#endregion binary formatter migration
		}
	}
