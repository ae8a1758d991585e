using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Security.Principal;
using DrariRia;

namespace Vallalia.Security
{
	[Serializable]
	[DebuggerDisplay("Count: {Count}")]
	public class UserAccounts
	{
		private readonly SachbearbeiterCollection sachbearbeiter;
		private readonly ASPUserCollection aspUsers;
		private readonly Dictionary<long, Web.WebUser> webUsers;
		private readonly List<UserGroup> groups;
		private SortedDictionary<long, IProtectedMandant> protectedMandanten;

		public UserAccounts()
		{
			this.sachbearbeiter = new SachbearbeiterCollection();
			this.aspUsers = new ASPUserCollection();
			this.webUsers = new Dictionary<long, Web.WebUser>();
			this.groups = new List<UserGroup>();
		}

		#region Properties

		
		public int Count
		{
			get
			{
				return this.groups.Count + this.sachbearbeiter.Count + this.aspUsers.Count + this.webUsers.Count;
			}
		}
		
		/// <summary>
		/// Gets a read-only copy of all user groups.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		[Browsable(false)]
		public IEnumerable<UserGroup> Groups
		{
			get
			{
				foreach (UserGroup group in this.groups)
				{
					yield return group;
				}
			}
		}
		
		/// <summary>
		/// Gets a copy of all sachbearbeiter
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		[Browsable(false)]
		public IEnumerable<DrariRia.Sachbearbeiter> Sachbearbeiter
		{
			get
			{
				foreach (var item in this.sachbearbeiter)
				{
					yield return item;
				}
			}
		}
		
		public int SachbearbeiterCount
		{
			get { return this.sachbearbeiter.Count; }
		}
		
		/// <summary>
		/// Liefert eine Kopie aller gespeicherten ASP Benutzer.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		[Browsable(false)]
		public IEnumerable<DrariRia.ASPUser> ASPUsers
		{
			get
			{
				foreach (DrariRia.ASPUser item in this.aspUsers)
				{
					yield return item;
				}
			}
		}

		/// <summary>
		/// Liefert eine Kopie aller gespeicherten Web-Benutzer.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		[Browsable(false)]
		public IEnumerable<Vallalia.Web.WebUser> WebUsers
		{
			get
			{
				foreach (Vallalia.Web.WebUser item in this.webUsers.Values)
				{
					yield return item;
				}
			}
		}

		/// <summary>
		/// Liefert einen IEnumerable der alle Konten und auch Gruppen enthält.
		/// </summary>
		[Browsable(false)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public IEnumerable<IEntity> AllEntities
		{
			get
			{
				foreach (UserGroup user in this.groups)
				{
					yield return user;
				}
				foreach (IEntity account in this.AllAccounts)
				{
					yield return account;
				}
			}
		}

		/// <summary>
		/// Liefert einen IEnumerable der auf alle gespeicherten Konten verweist. Gruppen sind nicht enthalten.
		/// </summary>
		[Browsable(false)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public IEnumerable<IEntity> AllAccounts
		{
			get
			{
				foreach (Stammdaten.Sachbearbeiter user in this.sachbearbeiter)
				{
					yield return user;
				}
				foreach (Stammdaten.ASPUser user in this.aspUsers)
				{
					yield return user;
				}
				foreach (Web.WebUser user in this.webUsers.Values)
				{
					yield return user;
				}
			}
		}

		#endregion

		#region PublicMethods

		public UserGroup GetBuiltInGroup(BuiltInGroupId id)
		{
			return this.groups.Find(x => x.BuiltInId == id);
		}

		/// <summary>
		/// Ermittelt die wirksamen Rechte des Benutzers. Ermittelt <see cref="IEntity"/> ist ein <see cref="DrariRia.Sachbearbeiter"/> oder ein
		/// <see cref="DrariRia.ASPUser"/>, so sind alle Gruppenrechte der Gruppen zu berücksichtigen, in denen <see cref="IEntity"/> Mitglied ist.
		/// Sofern die Privilegien sich nur auf einen Sachbearbeiter oder ASP User beziehen muss dieser <b>nicht</b> in der Liste
		/// der vorhandenen Accounts enthalten sein.
		/// Die Rechte Verwehrung geht vor Erlaubnis.
		/// Ist <paramref name="user"/> der Super User, so wird immer Vollzugriff zurückgeliefert.
		/// Falls für das angeforderte Privileg keine Rechte vorliegen wird <see cref="AccessState.Denied"/> zurückgeliefert.
		/// </summary>
		/// <exception cref="ArgumentNullException">Falls <paramref name="user"/> null ist.</exception>
		public AccessState GetEffectiveRights(IEntity user, Privilege privilege, long firmaId, int bereichNr, int mandantNr)
		{
			string detail;

			return this.GetEffectiveRights(user, privilege, firmaId, bereichNr, mandantNr, out detail);
		}

		/// <summary>
		/// Ermittelt die wirksamen Rechte des Benutzers. Ermittelt <see cref="IEntity"/> ist ein <see cref="DrariRia.Sachbearbeiter"/> oder ein
		/// <see cref="DrariRia.ASPUser"/>, so sind alle Gruppenrechte der Gruppen zu berücksichtigen, in denen <see cref="IEntity"/> Mitglied ist.
		/// Sofern die Privilegien sich nur auf einen Sachbearbeiter oder ASP User beziehen muss dieser <b>nicht</b> in der Liste
		/// der vorhandenen Accounts enthalten sein.
		/// Die Rechte Verwehrung geht vor Erlaubnis.
		/// Ist <paramref name="user"/> der Super User, so wird immer Vollzugriff zurückgeliefert.
		/// Falls für das angeforderte Privileg kein Rechteobjekt vorliegt wird <see cref="AccessState.Denied"/> zurückgeliefert.
		/// </summary>
		/// <exception cref="ArgumentNullException">Falls <paramref name="user"/> null ist.</exception>
		public AccessState GetEffectiveRights(IEntity user, Privilege privilege, long firmaId, int bereichNr, out string explanation)
		{
			return Privilege.GetEffectiveRights((IPrivilegeHolder)user, this.GetGroupsOf(user), this.protectedMandanten, privilege, firmaId, 0, bereichNr, out explanation);
		}

		/// <summary>
		/// Ermittelt die wirksamen Rechte des Benutzers. Ermittelt <see cref="IEntity"/> ist ein <see cref="DrariRia.Sachbearbeiter"/> oder ein
		/// <see cref="DrariRia.ASPUser"/>, so sind alle Gruppenrechte der Gruppen zu berücksichtigen, in denen <see cref="IEntity"/> Mitglied ist.
		/// Sofern die Privilegien sich nur auf einen Sachbearbeiter oder ASP User beziehen muss dieser <b>nicht</b> in der Liste
		/// der vorhandenen Accounts enthalten sein.
		/// Die Rechte Verwehrung geht vor Erlaubnis.
		/// Ist <paramref name="user"/> der Super User, so wird immer Vollzugriff zurückgeliefert.
		/// Falls für das angeforderte Privileg kein Rechteobjekt vorliegt wird <see cref="AccessState.Denied"/> zurückgeliefert.
		/// </summary>
		/// <exception cref="ArgumentNullException">Falls <paramref name="user"/> null ist.</exception>
		public AccessState GetEffectiveRights(IEntity user, Privilege privilege, long firmaId, int bereichNr, long objectId, out string explanation)
		{
			return Privilege.GetEffectiveRights((IPrivilegeHolder)user, this.GetGroupsOf(user), this.protectedMandanten, privilege, firmaId, objectId, bereichNr, out explanation);
		}

		/// <summary>
		/// Gibt alle Gruppen zurück, in denen der Benutzer Mitglied ist.
		/// </summary>
		/// <param name="user">Der Benutzer</param>
		/// <returns>Gibt alle Gruppen zurück, in denen der Benutzer Mitglied ist.</returns>
		public IEnumerable<IGroup> GetGroupsOf(IEntity user)
		{
			foreach (IGroup group in this.groups)
			{
				if (group.Contains(user))
				{
					yield return group;
				}
			}
		}
		

		public DrariRia.Sachbearbeiter FindSachbearbeiter(long firmaId, int sbNummer, bool includeDeleted)
		{
			var item = this.sachbearbeiter.FindWithFirmaNummer(firmaId, sbNummer, includeDeleted);
			if (item == null || (item.Geloescht && !includeDeleted))
			{
				item = this.sachbearbeiter.FindWithNummer(sbNummer, includeDeleted);
			}

			return item;
		}

		public bool TryGetSachbearbeiter(long id, out DrariRia.Sachbearbeiter item)
		{
			item = this.sachbearbeiter.FindById(id);
			return item != null;
		}

		/// <summary>
		/// Gibt das ASP-Konto zurück auf welches der SID verweist.
		/// </summary>
		/// <param name="sid">Relative oder absolute ID</param>
		/// <returns>Das gesuchte ASP-Konto. Das Ergebnis ist <b>null</b>, falls die SID keinem ASP-Konto entspricht.</returns>
		/// <exception cref="System.ArgumentNullException"><paramref name="sid"/> ist <b>null</b>.</exception>
		public Stammdaten.ASPUser FindAspUser(SecurityIdentifier sid)
		{
			if (sid == null)
			{
				throw new ArgumentNullException("identity");
			}

			string sidString = sid.ToString();
			foreach (DrariRia.ASPUser aspUser in this.ASPUsers)
			{
				if (string.Equals(sidString, aspUser.SID, StringComparison.OrdinalIgnoreCase))
				{
					return aspUser;
				}
			}

			return null;
		}
		
		public string GetNameForUserId(string userId)
		{
			if (string.IsNullOrEmpty(userId))
			{
				return string.Empty;
			}

			if ((userId.Length > 2) && userId.StartsWith("sb", StringComparison.OrdinalIgnoreCase))
			{
				int sbid;
				if (int.TryParse(userId.Substring(2), out sbid))
				{
					var sb = this.sachbearbeiter.FindById(sbid);
					if (sb == null)
					{
						return "Unbekannt";
					}

					return sb.NameVorname;
				}
			}

			if ((userId.Length > 3) && userId.StartsWith("asp", StringComparison.OrdinalIgnoreCase))
			{
				int aspId;
				if (int.TryParse(userId.Substring(3), out aspId))
				{
					var asp = this.aspUsers[aspId];
					if (asp == null)
					{
						return "Unbekannter ASP Benutzer";
					}

					return asp.Name;
				}
			}

			if ((userId.Length > 3) && userId.StartsWith("web", StringComparison.OrdinalIgnoreCase))
			{
				int id;
				if (int.TryParse(userId.Substring(3), out id))
				{
					Web.WebUser webUser;
					if (!this.webUsers.TryGetValue(id, out webUser))
					{
						return "Unbekannter Web-Benutzer";
					}

					return webUser.DisplayName;
				}
			}

			if (string.Equals(userId, "hmdalternate", StringComparison.OrdinalIgnoreCase))
			{
				return "Administrativer Benutzer";
			}

			if (string.Equals(userId, "hmdroot", StringComparison.OrdinalIgnoreCase))
			{
				return "Superuser";
			}

			if ((userId.Length > 5) && userId.StartsWith("hmdsb", StringComparison.OrdinalIgnoreCase))
			{
				int sbNr;
				if (int.TryParse(userId.Substring(5), out sbNr))
				{
					var sb = this.sachbearbeiter.FindWithNummer(sbNr, false);
					if (sb == null)
					{
						sb = this.sachbearbeiter.FindWithNummer(sbNr, true);
					}

					if (sb == null)
					{
						return "Unbekannter Sachbearbeiter";
					}

					return sb.NameVorname;
				}
			}

			return userId;
		}

		#endregion

		#region InternalMethods

		internal void AddSachbearbeiter(IEnumerable<DrariRia.Sachbearbeiter> items)
		{
			this.sachbearbeiter.AddRange(items);
		}

		internal void AddASPUser(DrariRia.ASPUser user)
		{
			this.aspUsers.Add(user);
		}

		public void AddWebUser(Vallalia.Web.WebUser user)
		{
			if (user == null)
			{
				throw new ArgumentNullException("user");
			}

			this.webUsers.Add(user.Id, user);
		}

		public bool AddGroup(UserGroup group)
		{
			if (group == null)
			{
				throw new ArgumentNullException("group");
			}

			if (this.groups.Contains(group))
			{
				return false;
			}

			this.groups.Add(group);
			return true;
		}

		public void RemoveUser(IEntity user)
		{
			this.sachbearbeiter.Remove(user as DrariRia.Sachbearbeiter);
			this.aspUsers.Remove(user as DrariRia.ASPUser);
			var webUser = user as Vallalia.Web.WebUser;
			if (webUser != null)
			{
				this.webUsers.Remove(webUser.Id);
			}

			foreach (var group in this.groups)
			{
				(group as UserGroup).RemoveMember(user);
			}
		}

		public bool TryGetWebUser(long id, out Vallalia.Web.WebUser user)
		{
			return this.webUsers.TryGetValue(id, out user);
		}

		/// <summary>
		/// Gibt die Sortierte Liste der sensitiven Mandanten zurück. Das Ergebnis ist <see langword="null"/> falls keine sensitiven Mandanten
		/// vorhanden sind.
		/// </summary>
		public SortedDictionary<long, IProtectedMandant> ProtectedMandanten
		{
			get
			{
				return this.protectedMandanten;
			}

			internal set
			{
				this.protectedMandanten = value;
			}
		}

		#endregion
	}
}
