using System;
using System.Collections.Generic;

namespace Vallalia.Security
{
	/// <summary>
	/// Die Gruppe eines angemeldeten Kontos (<see cref="Account"/>): reicht alle Aufrufe an die geladene Gruppe weiter
	/// und wird mit dem Konto serialisiert.
	/// </summary>
	[Serializable]
	internal sealed class InternalUserGroup : IGroup
	{
		private readonly IGroup group;

		internal InternalUserGroup(IGroup group)
		{
			if (group == null) throw new ArgumentNullException("group");
			this.group = group;
		}

		public long Id { get { return group.Id; } }
		public long Nummer { get { return group.Nummer; } }
		public string Name { get { return group.Name; } }
		public string Description { get { return group.Description; } set { group.Description = value; } }
		public bool IsBuiltIn { get { return group.IsBuiltIn; } }
		public bool IsGroup { get { return group.IsGroup; } }
		public AccountType EntityType { get { return group.EntityType; } }
		public string TypeName { get { return group.TypeName; } }
		public bool HasRole { get { return group.HasRole; } }
		public PrivilegeCollection Privileges { get { return group.Privileges; } }
		public IEnumerable<IEntity> Members { get { return group.Members; } }

		public bool Contains(IEntity account) { return group.Contains(account); }
		public bool AddMember(IEntity user) { return group.AddMember(user); }
		public bool RemoveMember(IEntity user) { return group.RemoveMember(user); }
		public AccessState GetPrivilege(PrivilegeKey key) { return group.GetPrivilege(key); }
		public void SetPrivilege(PrivilegeId privilege, long firmaId, AccessState mask) { group.SetPrivilege(privilege, firmaId, mask); }
		public void SetPrivilegeValue(PrivilegeId privilege, long firmaId, int bereich, long objectId, AccessState mask) { group.SetPrivilegeValue(privilege, firmaId, bereich, objectId, mask); }
		public void BeginEdit() { group.BeginEdit(); }
		public void EndEdit() { group.EndEdit(); }
		public void CancelEdit() { group.CancelEdit(); }
		public override string ToString() { return group.ToString(); }
	}
}
