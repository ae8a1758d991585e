/*
 * Holds Sachbearbeiter and groups in two dictionaries keyed by id and works out a Sachbearbeiter's
 * effective right for a privilege. The interop constructor fills groups first, then
 * Sachbearbeiter, then group memberships, because each step looks up entries added by the step
 * before. Group 3 is the group of all Sachbearbeiter; lookups through SachbearbeiterGroup,
 * GetUsersGroups and the constructor throw KeyNotFoundException when it is missing.
 * GetEffectiveRights checks the person's own settings, then the parent privilege, then every
 * group, and returns None when nothing is set. Groups are re-keyed in groupDict through their
 * IdChanged event.
 */
using System;
using System.Collections.Generic;
using d = System.Diagnostics.Debug;
using vallaliaSec = Vallalia.Security.Interop;

namespace Vallalia.Security
{
	public sealed class Accounts
	{
		private readonly Dictionary<int, Sachbearbeiter> sachbearbeiterDict;
		private readonly Dictionary<int, Group> groupDict;

		public Accounts()
		{
			this.sachbearbeiterDict = new Dictionary<int, Sachbearbeiter>();
			this.groupDict = new Dictionary<int, Group>();
		}

		/// <summary>
		/// Order matters: AddSachbearbeiter puts account holders into group 3, so groups must
		/// already be loaded, and AddMember needs both dictionaries filled. A null array skips its
		/// part, and memberships are only read when both arrays are given.
		/// </summary>
		internal Accounts(vallaliaSec.Group[] groups, vallaliaSec.Sachbearbeiter[] sachbearbeiter) : this()
		{
			if (groups != null)
			{
				foreach (var group in groups)
				{
					AddGroup(new Group(group));
				}
			}

			if (sachbearbeiter != null)
			{
				foreach (var sb in sachbearbeiter)
				{
					AddSachbearbeiter(new Sachbearbeiter(sb));
				}
			}

			if (groups != null && sachbearbeiter != null)
			{
				foreach (var group in groups)
				{
					if (group.MemberCount > 0)
					{
						foreach (vallaliaSec.Sachbearbeiter sb in group.GetMembers())
						{
							AddMember(group.ID, sb.Nummer);
						}
					}
				}
			}
		}

		/// <summary>
		/// Only Sachbearbeiter with an account; Sachbearbeiter below yields every entry.
		/// </summary>
		public IEnumerable<Sachbearbeiter> Users
		{
			get
			{
				foreach (var user in sachbearbeiterDict.Values)
				{
					if (user.HasAccount)
					{
						yield return user;
					}
				}
			}
		}

		public IEnumerable<Sachbearbeiter> Sachbearbeiter
		{
			get
			{
				foreach (var sb in sachbearbeiterDict.Values)
				{
					yield return sb;
				}
			}
		}

		public IEnumerable<Group> Groups
		{
			get
			{
				foreach (var group in groupDict.Values)
				{
					yield return group;
				}
			}
		}
		
		/// <summary>
		/// Yields all groups first, then each Sachbearbeiter not marked Ausgetreten, whether or not
		/// they have an account.
		/// </summary>
		public IEnumerable<Account> AllAccounts
		{
			get
			{
				foreach (var group in groupDict.Values)
				{
					yield return group;
				}

				foreach (var user in sachbearbeiterDict.Values)
				{
					if (!user.Ausgetreten)
					{
						yield return user;
					}
				}
			}
		}

		public int GroupCount
		{
			get { return groupDict.Count; }
		}

		/// <summary>
		/// Dictionary.Add throws on a duplicate Id before the group is wired, so a rejected group
		/// gets no event handler.
		/// </summary>
		public void AddGroup(Group group)
		{
			if (group == null)
			{
				throw new ArgumentNullException("group");
			}

			groupDict.Add(group.Id, group);
			WireGroup(group);
		}

		/// <summary>
		/// Unwires before removing so the group's IdChanged no longer changes this dictionary.
		/// </summary>
		public bool Remove(int groupId)
		{
			Group group;
			if (groupDict.TryGetValue(groupId, out group))
			{
				UnWireGroup(group);
				groupDict.Remove(groupId);
				return true;
			}

			return false;
		}

		public List<Sachbearbeiter> GetUserList()
		{
			List<Sachbearbeiter> result = new List<Sachbearbeiter>(Users);
			result.Sort(AccountComparer<Sachbearbeiter>.ByName);

			return result;
		}

		/// <summary>
		/// Precedence: no account denies, Admin allows, then the person's own setting for the
		/// Bereich or Mandant, then their own global (0, 0) setting. Next the parent privilege is
		/// evaluated in full but only remembered. Group settings follow, and the first group that
		/// allows wins at once even after earlier denials. Only then does a group denial, and after
		/// it a parent denial, apply. Example: parent denied, group A denies and group B allows
		/// gives Allowed through B. No entry at all returns None with "Implizit erlaubt".
		/// </summary>
		public RightFlags GetEffectiveRights(Sachbearbeiter user, Privilege privilege, int bereichNr, int mandantNr, out string explanation)
		{
			if (bereichNr != 0 && !privilege.SupportsBereichNr)
			{
				throw new ArgumentException(String.Format(
					"Berechtigung {0} ist nicht bereichsbezogen.", privilege.Bezeichnung));
			}

			if (mandantNr != 0 && !privilege.SupportsMandantNr)
			{
				throw new ArgumentException(String.Format(
					"Berechtigung {0} ist nicht mandantenbezogen.", privilege.Bezeichnung));
			}

			if (!user.HasAccount)
			{
				explanation = String.Format("Implizit verweigert, denn {0} {1} hat kein Benutzerkonto.", user.Id, user.Name);
				return RightFlags.Denied;
			}

			// The Id check stops the Admin lookup from calling itself without end.
			if (privilege.Id != PrivilegeIDs.Admin && GetEffectiveRights(user, GeneralPrivilege.Admin, 0, 0) == RightFlags.Allowed)
			{
				explanation = "Implizit erlaubt durch administrative Berechtigung.";
				return RightFlags.Allowed;
			}

			// 1. Check if we have an explicit, personal permission for this bereich.

			RightFlags result = user.GetPrivilege(privilege.Id, bereichNr, mandantNr);
			switch (result)
			{
				case RightFlags.Allowed:
					explanation = "Explizit erlaubt durch Benutzerkonto.";
					return result;
				case RightFlags.Denied:
					explanation = "Verweigert durch Benutzerkonto.";
					return result;
			}

			// consider global
			if (bereichNr != 0 || mandantNr != 0)
			{
	 			result = user.GetPrivilege(privilege.Id, 0, 0);
				switch (result)
				{
					case RightFlags.Denied:
						if (bereichNr != 0)
						{
							explanation = "Verweigert für alle Bereiche durch Benutzerkonto.";
						}
						else
						{
							explanation = "Verweigert für alle Mandanten durch Benutzerkonto.";
						}
						return result;
					case RightFlags.Allowed:
						if (bereichNr != 0)
						{
							explanation = "Explizit erlaubt für alle Bereiche durch Benutzerkonto.";
						}
						else
						{
							explanation = "Explizit erlaubt für alle Mandanten durch Benutzerkonto.";
						}
						return result;
				}
			}
			
			// 2. explicit parent denied?
			bool explicitParentDenied = false;
			String parentExplanation = null;
			if (privilege.Parent != null)
			{
				// The recursion walks up the Parent chain and runs its own Admin, personal and
				// group checks at each level.
				RightFlags parentResult = GetEffectiveRights(user, privilege.Parent, bereichNr, mandantNr, out parentExplanation);
				
				if (parentResult == RightFlags.Denied)
				{
					explicitParentDenied = true;
				}
			}

			// 3. Consider groups
			bool explicitDenial = false;
			string denialExplanation = "";
			// Denials only collect group names here, so a later group that allows can still
			// override them.
			foreach (Group group in GetUsersGroups(user))
			{
				result = group.GetPrivilege(privilege.Id, bereichNr, mandantNr);
				switch (result)
				{
					case RightFlags.Allowed:
						explanation = "Explizit erlaubt durch Gruppe " + group.Name + ".";
						return result;
					case RightFlags.Denied:
						explicitDenial = true;
						if (String.IsNullOrEmpty(denialExplanation))
						{
							denialExplanation = "Verweigert durch Gruppe " + group.Name;
						}
						else
						{
							denialExplanation = denialExplanation + ", " + group.Name;
						}
						break;
				}

				if (bereichNr != 0 || mandantNr != 0)
				{
					result = group.GetPrivilege(privilege.Id, 0, 0);
					switch (result)
					{
						case RightFlags.Allowed:
							if (bereichNr != 0)
							{
								explanation = "Erlaubt für alle Bereiche durch Gruppe " + group.Name + ".";
							}
							else
							{
								explanation = "Erlaubt für alle Mandanten durch Gruppe " + group.Name + ".";
							}
							return result;
						case RightFlags.Denied:
							explicitDenial = true;
							if (String.IsNullOrEmpty(denialExplanation))
							{
								denialExplanation = "Verweigert durch Gruppe " + group.Name;
							}
							else
							{
								denialExplanation = denialExplanation + ", " + group.Name;
							}
							if (bereichNr != 0)
							{
								denialExplanation += " für alle Bereiche";
							}
							else
							{
								denialExplanation += " für alle Mandanten";
							}
							break;
					}
				}
			}

			// 2b. group denied
			if (explicitDenial)
			{
				explanation = denialExplanation + ".";
				return RightFlags.Denied;
			}
			
			// 2c. explicit parent denied including groups
			if (explicitParentDenied)
			{
				explanation = "Verweigert, weil die übergeordnete Berechtigung "
					+ privilege.Parent.Bezeichnung
					+ " verweigert ist: " + parentExplanation;
				return RightFlags.Denied;
			}
						
			// 3.
			explanation = "Implizit erlaubt.";
			// None, not Allowed, is returned; callers must treat None as permitted.
			return RightFlags.None; // nothing defined, allow right
		}

		public RightFlags GetEffectiveRights(Sachbearbeiter user, Privilege privilege, int bereichNr, int mandantNr)
		{
			string explanation;
			return GetEffectiveRights(user, privilege, bereichNr, mandantNr, out explanation);
		}

		/// <summary>
		/// Throws KeyNotFoundException for an unknown userId.
		/// </summary>
		public List<Group> GetUsersGroupList(int userId)
		{
			var list = new List<Group>(GetUsersGroups(sachbearbeiterDict[userId]));
			list.Sort(AccountComparer<Group>.ByName);
			return list;
		}

		/// <summary>
		/// Account holders always get group 3 first, whether or not its member list holds them,
		/// then each other group listing them. Without an account the sequence is empty.
		/// </summary>
		internal IEnumerable<Group> GetUsersGroups(Sachbearbeiter user)
		{
			if (user.HasAccount)
			{
				Group sachbearbeiterGroup = SachbearbeiterGroup;
				yield return sachbearbeiterGroup;
				foreach (Group g in Groups)
				{
					if (g != sachbearbeiterGroup && g.ContainsMember(user.Id))
					{
						yield return g;
					}
				}
			}
		}

		public void AddMember(int groupId, int userId)
		{
			Group group = groupDict[groupId];
			Sachbearbeiter user = sachbearbeiterDict[userId];

			group.AddMember(user);
		}

		public void RemoveMember(int groupId, int userId)
		{
			Group group = groupDict[groupId];
			group.RemoveMember(userId);
		}

		/// <summary>
		/// For group 3 any account holder counts as a member without checking the list; other ids
		/// must exist or the lookup throws.
		/// </summary>
		public bool IsMemberOf(int groupId, int userId)
		{
			Sachbearbeiter user = sachbearbeiterDict[userId];
			if (!user.HasAccount)
			{
				return false;
			}

			if (groupId == 3) // alle Sachbearbeiter
			{
				return true;
			}

			return groupDict[groupId].ContainsMember(userId);
		}

		internal void AddSachbearbeiter(Sachbearbeiter sachbearbeiter)
		{
			sachbearbeiterDict.Add(sachbearbeiter.Id, sachbearbeiter);
			if (sachbearbeiter.HasAccount)
			{
				SachbearbeiterGroup.AddMember(sachbearbeiter);
			}
		}

		public void MakeUser(int sbNummer)
		{
			Sachbearbeiter sb = sachbearbeiterDict[sbNummer];
			sb.EntityType = AccountTypes.User;
		}

		/// <summary>
		/// Also takes the person out of group 3 and every other group; RemoveMember is called even
		/// on groups that do not list them.
		/// </summary>
		public void RemoveUser(int userId)
		{
			Sachbearbeiter sb = sachbearbeiterDict[userId];
			sb.EntityType = AccountTypes.Sachbearbeiter;

			// remove account from all groups

			foreach (Group g in groupDict.Values)
			{
				g.RemoveMember(userId);
			}
		}

		internal Group SachbearbeiterGroup
		{
			get
			{
				return groupDict[3];
			}
		}

		void UnWireGroup(Group group)
		{
			group.IdChanged -= OnGroupIdChanged;
		}

		/// <summary>
		/// Unsubscribing first keeps a group that is wired twice from having two handlers.
		/// </summary>
		void WireGroup(Group group)
		{
			UnWireGroup(group);
			group.IdChanged += OnGroupIdChanged;
		}

		/// <summary>
		/// Moves the group stored under key 0 to its new Id; Add throws if that Id is already in
		/// use.
		/// </summary>
		void OnGroupIdChanged(object sender, EventArgs e)
		{
			Group g = (Group) sender;
			groupDict.Remove(0);
			groupDict.Add(g.Id, g);
		}
	}
}
