using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.DirectoryServices;
using System.Linq;
using System.Security.Principal;
using Vallalia.ComponentModel;
using Vallalia.Security;
using Vallalia;

namespace DrariRia
{
	/// <summary>
	/// Repräsentiert einen Benutzer des Web-Frontends (ASP)
	/// </summary>
	[Serializable()]
	public class ASPUser : ASPUserBase, IDbUser, IEntity, IPrivilegeHolder, System.ComponentModel.IEditableObject
	{
		#region Felder
		/// <summary>
		/// While set, Benutzername and SID come from this identity instead of the stored base
		/// values.
		/// </summary>
		WindowsIdentity windowsUser;
		List<ASPUserMand> mandanten;

		/// <summary>
		/// Not serialized. Only the blob held in the base travels with a serialized copy.
		/// </summary>
		[NonSerialized()]
		PrivilegeCollection privileges;

		[NonSerialized()]
		ASPUser editCopy;
		#endregion Felder

		#region Konstruktoren
		/// <summary>
		/// Erstellt einen leeren ASP-Benutzer mit einer neu erzeugten <see cref="Kennung"/>.
		/// </summary>
		public ASPUser()
			: base()
		{
			((ISupportInitialize)this).BeginInit();
			// Assigned inside an init bracket. Objects from this constructor therefore never have
			// Guid.Empty, and UserName is never null for them.
			Kennung = Guid.NewGuid();
			((ISupportInitialize)this).EndInit();
		}

		/// <summary>
		/// Erstellt einen ASP-Benutzer basierend auf einem Windows-Benutzer
		/// </summary>
		/// <param name="user"></param>
		public ASPUser(WindowsIdentity user)
			: this()
		{
			// Checked before any directory access.
			if (user == null)
				 throw new ArgumentNullException("user");
			this.windowsUser = user;

			Benutzername = user.Name;

			// Alle Benutzerdaten aus Active Directory lesen
			string ldapPath = "LDAP://<SID=" + user.User + ">";
			// The user is still created when the directory query fails. The names then fall back
			// to values taken from the Windows identity.
			DirectoryEntry de = null;
			try
			{
				de = new DirectoryEntry(ldapPath);
				// The DirectoryEntry constructor does not contact the directory. RefreshCache
				// forces the read here so that failures end up in the catch block rather than at
				// the later property access.
				de.RefreshCache();
			}
			catch (Exception x)
			{
				Trace.TraceWarning("Der Benutzer {0} konnte nicht aus Active Directory abgefragt werden: {1}",
				   user.Name, x.Message);
				if (de != null)
					de.Dispose();
				de = null;
			}

			string displayname; //Anzeigename displayName
			string intials; //Initialen   initials


			if (de == null)
			{
				displayname = user.Name;
				int backslash = displayname.LastIndexOf('\\');
				if (backslash > -1)
					displayname = displayname.Substring(backslash + 1);
				intials = null;
			}
			else
			{
				// Fallback order is displayName, then sn, then the full Windows name including the
				// domain.
				displayname = de.Properties["displayName"].Value as string;
				if (string.IsNullOrEmpty(displayname))
				{
					Trace.TraceWarning("Benutzer {0} hat in Active Directory keinen Anzeigenamen.", user.Name);
					displayname = de.Properties["sn"].Value as string;
				}
				if (string.IsNullOrEmpty(displayname))
				{
					displayname = user.Name;
				}

				intials = de.Properties["initials"].Value as string;
				de.Dispose();
			}

			// Display names are capped at 250 characters.
			if (displayname.Length > 250)
			{
				displayname = displayname.Substring(0, 250);
				Trace.TraceWarning("Anzeigename des Benutzers {0} wurde auf '{1}' gekürzt.", user.Name, displayname);
			}

			Anzeigename = displayname;

			if (string.IsNullOrEmpty(intials))
			{
				intials = string.Empty;
				// wenn nicht angegeben die Initialen der Worte im Namen verwenden
				string[] names = displayname.Split(new char[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
				for (int i = 0; i < names.Length; ++i)
					intials += names[i].Substring(0, 1).ToUpper();

			}
			else if (intials.Length > 3)
			{
				intials = intials.Substring(0, 3);
				Trace.TraceWarning("Initialen des Benutzers {0} wurden auf '{1}' gekürzt.", displayname, intials);
			}
			Initialen = intials;
		}
		#endregion Konstruktoren

		#region Properties

		/// <summary>
		/// Windows-Benutzername; kann nicht direkt geändert werden. Wird aus <see cref="ASPUser.Kennung"/> berechnet.
		/// Für Berechtigungsprofile.
		/// </summary>
		public string UserName
		{
			// 6 prefix characters plus the 36-character "D" form of the Guid give 42 characters.
			// The result is null only while Kennung is Guid.Empty.
			get { return Kennung == Guid.Empty ? null : "hmdasp" + Kennung.ToString("D").ToLower(); }
		}

		/// <summary>
		/// Bezeichner im Active Directory-Benutzerkonto. Kann leer sein (leerer String)
		/// </summary>
		public override string SID
		{
			get
			{
				// A loaded identity with a SID overrides the stored value.
				if (this.windowsUser != null && this.windowsUser.User != null)
					return this.windowsUser.User.ToString();
				return base.SID;
			}
			set
			{
				// Compared against the stored value, not against the getter. A different value
				// drops the Windows identity unless it matches the identity's SID, ignoring case,
				// so the getter then returns the new stored value.
				if (value == base.SID)
					return;

				base.SID = value;

				if (this.windowsUser != null)
				{
					if (this.windowsUser.User == null
						|| !StringComparer.OrdinalIgnoreCase.Equals(value, this.windowsUser.User.ToString()))
					{
						this.windowsUser = null;
					}
				}
			}
		}

		/// <summary>
		/// Windows-Benutzeranmeldename
		/// </summary>
		public override string Benutzername
		{
			get
			{
				if (this.windowsUser != null)
					return this.windowsUser.Name;
				return base.Benutzername;
			}
			set { base.Benutzername = value; }
		}

		/// <summary>
		/// Name des Benutzers für die Anzeige. Entspricht immer <see cref="Anzeigename"/>.
		/// </summary>
		public string Name
		{
			get { return this.Anzeigename; }
		}

		/// <summary>
		/// Ruft den Windows-Benutzer aus Active Directory ab, falls dieser geladen ist. Wird der AD-Benutzer gesetzt,
		/// werden <see cref="ASPUser.Benutzername"/> und <see cref="ASPUser.SID"/> gesetzt.
		/// </summary>
		[Browsable(false)]
		internal WindowsIdentity WindowsUser
		{
			get { return this.windowsUser; }
			set
			{
				if (this.windowsUser != value)
				{
					this.windowsUser = value;
					if (this.windowsUser != null)
					{
						// The base members are written directly so that the SID setter does not
						// compare and discard the identity just assigned.
						base.SID = this.windowsUser.User.ToString();
						base.Benutzername = this.windowsUser.Name;
					}
					else
					{
						base.SID = null;
						base.Benutzername = null;
					}
					if (!Initializing)
						OnPropertyChanged(string.Empty);
				}
			}
		}
		#endregion Properties

		/// <summary>
		/// Die String-Repräsentation
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			return Anzeigename + " (" + SID + ")";
		}

		#region Mandanten
		/// <summary>
		/// Überprüft, ob der Benutzer einen Zugriff auf einen Mandanten hat
		/// </summary>
		/// <param name="mdId"></param>
		/// <returns></returns>
		public bool MayAccessMandant(long mdId)
		{
			// No list means no client has been assigned, so access is denied.
			if (mandanten == null)
				return false;

			foreach (ASPUserMand a in mandanten)
			{
				if (a.MandantId == mdId)
					return true;
			}

			return false;
		}

		/// <summary>
		/// Erzeugt einen Array von Mandanten-IDs, auf die der Benutzer zugreifen darf, aus der Liste der Berechtigungen.
		/// Mandanten, die einer reinen Nummer zugeordnet sind, werden übergangen.
		/// </summary>
		/// <returns></returns>
		public long[] GetAllowedMandantenIds()
		{
			// Returns null rather than an empty array, both when no list exists and when no entry
			// has a positive id. Entries known only by number carry id 0 and are skipped.
			if (mandanten == null)
				return null;

			var list = new List<long>(mandanten.Count);

			foreach (var m in mandanten)
			{
				if (m.MandantId > 0)
					list.Add(m.MandantId);
			}

			if (list.Count > 0)
				return list.ToArray();
			else
				return null;
		}

		/// <summary>
		/// Einträge für die Liste der Mandanten-Berechtigungen
		/// </summary>
		/// <param name="items"></param>
		public void SetAllowedMandanten(IEnumerable<ASPUserMand> items)
		{
			// items is enumerated twice, once for the copy and once for the grants below, so it
			// must yield the same entries each time.
			if (this.mandanten == null)
				this.mandanten = new List<ASPUserMand>(items);
			else
			{
				// Replaces the list only. Access privileges granted earlier are left in place, and
				// Changed is not set here.
				this.mandanten.Clear();
				this.mandanten.AddRange(items);
			}

			// Für alle Einträge mit gültiger Mandanten-ID wird die Zugriffsberechtigung auf den Mandanten gesetzt
			foreach (var item in items)
				if (item.MandantId > 0)
					this.Privileges[new PrivilegeKey(item.MandantId, PrivilegeId.AccessMandant)] = AccessState.Granted;
		}

		/// <summary>
		/// The first entry with a matching number decides. No match returns false.
		/// </summary>
		public bool MaySearchAllReweDocs(int mandantenNummer)
		{
			if (mandanten == null)
				return false;

			foreach (ASPUserMand mand in mandanten)
			{
				if (mand.Nummer == mandantenNummer)
					return mand.MaySearchAllReweDocs;
			}
			return false;
		}
		#endregion

		#region Berechtigungen
		/// <summary>
		/// Die serialisierten Berechtigungen des Benutzers
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public override byte[] RightsBlob
		{
			get
			{
				// Until the collection is first built, the stored blob is returned as it is.
				// Afterwards it is serialized from the collection, so changes made through
				// Privileges show up here.
				if (this.privileges == null)
					return base.RightsBlob;
				return PrivilegeSerializer.Serialize(privileges);
			}
			set
			{
				base.RightsBlob = value;
				// Replaces the current collection with the deserialized one.
				privileges = PrivilegeSerializer.Deserialize(value, out bool changed);
			}
		}

		/// <summary>
		/// Gibt die Privilegienliste des Benutzers zurück. Wird der Wert von <see cref="RightsBlob"/> geändert, wird diese Liste aktualisiert.
		/// Beim Ändern der Privilegienliste muss der Aufrufer die Eigenschaft <see cref="Changed"/> auf <c>true</c> setzen.
		/// </summary>
		public PrivilegeCollection Privileges
		{
			get
			{
				// Created on first access from the stored blob. An empty collection is used when no blob was set.
				if (this.privileges == null)
					this.privileges = base.RightsBlob == null
						? new PrivilegeCollection()
						: PrivilegeSerializer.Deserialize(base.RightsBlob, out bool changed);
				return this.privileges;
			}
		}

		/// <summary>
		/// Gibt an, ob der Benutzer nicht als gelöscht markiert ist
		/// </summary>
		bool IPrivilegeHolder.HasRole
		{
			// Any user not marked as deleted holds a role.
			get { return !Geloescht; }
		}

		/// <summary>
		/// Liest ein Einzelprivileg aus der Privilegienliste des Benutzers. Existiert das Privileg nicht, wird <see cref="AccessState.Empty"/> zurückgegeben.
		/// Beim Prüfen, ob der Zugriff erlaubt ist sollte statt diesem <see cref="PrivilegeId.CheckAccessGranted(AccessState)"/> und ähnliche verwendet werden.
		/// </summary>
		/// <param name="privilege">Berechtigung, deren Wert gelesen werden soll.</param>
		/// <param name="firmaId">Wert für die Firmenbeziehung.</param>
		/// <param name="bereichNr">Wert für den Dokumentbereich.</param>
		/// <returns>Den Datenbankwert, der dem Privileg zugeordnet ist.</returns>
		public AccessState GetPrivilege(PrivilegeId privilege, long firmaId, int bereichNr)
		{
			return GetPrivilege(new PrivilegeKey(privilege, firmaId, bereichNr));
		}

		/// <summary>
		/// Liest ein Einzelprivileg aus der Privilegienliste des Benutzers. Existiert das Privileg nicht, wird <see cref="AccessState.Empty"/> zurückgegeben.
		/// Der Indexer von <see cref="Privileges"/> hat das gleiche Verhalten. Beim Prüfen, ob der Zugriff erlaubt ist sollte statt diesem
		/// <see cref="PrivilegeId.CheckAccessGranted(AccessState)"/> und ähnliche verwendet werden.
		/// </summary>
		/// <param name="key"></param>
		/// <returns>Den Datenbankwert, der dem Privileg zugeordnet ist.</returns>
		public AccessState GetPrivilege(PrivilegeKey key)
		{
			if (key == null)
				throw new ArgumentNullException("key");
			return this.Privileges[key];
		}
		#endregion

		#region IEntity-Mitglieder
		AccountType IEntity.EntityType
		{
			get { return AccountType.AspUser; }
		}

		string IEntity.TypeName
		{
			get { return "ASP-Benutzer"; }
		}

		bool IEntity.IsGroup
		{
			get { return false; }
		}

		void IEntity.SetPrivilege(PrivilegeId privilege, long firmaId, AccessState mask)
		{
			((IEntity)this).SetPrivilegeValue(privilege, firmaId, 0, 0, mask);
		}

		void IEntity.SetPrivilegeValue(PrivilegeId privilege, long firmaId, int bereich, long objectId, AccessState mask)
		{
			// BuildKey takes objectId before bereich, the reverse of this method's parameter
			// order.
			var key = Privilege.BuildKey(privilege, firmaId, objectId, bereich);
			// Only a real change is written. Changed is set only outside initialization.
			if (this.Privileges[key] != mask)
			{
				this.Privileges[key] = mask;
				if (!this.Initializing)
					Changed = true;
			}
		}

		long IEntity.Nummer
		{
			get { return 0; }
		}
		#endregion

		#region IDbUser-Mitglieder
		string IDbUser.DisplayName
		{
			get { return this.Anzeigename; }
		}

		string IDbUser.CreatedByToken
		{
			// Example: Id 42 gives "asp42".
			get { return String.Concat("asp", this.Id); }
		}
		#endregion

		#region IEditableObject-Mitglieder
		void IEditableObject.BeginEdit()
		{
			// Nested BeginEdit calls keep the first snapshot. MemberwiseClone is a shallow copy,
			// so reference fields are shared with this object.
			if (this.editCopy == null)
			{
				this.editCopy = (ASPUser)MemberwiseClone();
				if (this.privileges != null)
					this.editCopy.privileges = PrivilegeSerializer.Deserialize(PrivilegeSerializer.Serialize(this.privileges), out bool changed);
			}
		}

		void IEditableObject.CancelEdit()
		{
			if (this.editCopy == null)
				return;

			// Only the rights are rolled back, and only when Changed is set. Other edited
			// properties keep their current values.
			if (this.Changed)
			{
				RightsBlob = this.editCopy.RightsBlob;
				this.privileges = null;
			}
			this.editCopy = null;
		}

		void IEditableObject.EndEdit()
		{
			this.editCopy = null;
		}
		#endregion
	}

	/// <summary>
	/// Collection mit allen ASP-Benutzern, die in der Datenbank enthalten sind, mit Zugriff über die ID.
	/// Die leere Instanz <see cref="Empty"/> kann nicht verändert werden.
	/// </summary>
	[Serializable]
	public class ASPUserCollection : BindingListView<ASPUser>
	{
		/// <summary>
		/// This is the dictionary passed in, not a copy. The indexer looks only here, and list
		/// inserts and removals do not update it.
		/// </summary>
		readonly Dictionary<long, ASPUser> idDict;

		/// <summary>
		/// Erstellt die Collection der ASP-Benutzer aus einem Dictionary, der Schlüssel ist die ID
		/// </summary>
		/// <param name="items"></param>
		internal ASPUserCollection(Dictionary<long, ASPUser> items)
			: base(new List<ASPUser>(items.Values))
		{
			this.idDict = items;
		}

		internal ASPUserCollection()
		{
			this.idDict = new Dictionary<long, ASPUser>();
		}

		#region base.ReadOnly etc
		/// <summary>
		/// Gibt an, ob diese Liste nur gelesen werden kann (nur bei <see cref="Empty"/>)
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public override bool ReadOnly
		{
			// Only the shared Empty instance is read-only, identified by reference.
			get { return this == Empty; }
		}

		/// <summary>
		/// Gibt den Benutzer mit der angegebenen ID zurück, oder null, falls keiner vorhanden ist.
		/// </summary>
		public ASPUser this[long userId]
		{
			get
			{
				ASPUser u;
				if (this.idDict.TryGetValue(userId, out u))
					return u;
				return null;
			}
		}

		/// <summary>
		/// Fügt ein Element ein, sofern die Liste veränderbar ist.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override void InsertItem(int index, ASPUser item)
		{
			CheckReadOnly();
			base.InsertItem(index, item);
		}

		/// <summary>
		/// Setzt ein Element, sofern die Liste veränderbar ist.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override void SetItem(int index, ASPUser item)
		{
			CheckReadOnly();
			base.SetItem(index, item);
		}

		/// <summary>
		/// Löscht alle Elemente, sofern die Liste veränderbar ist.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override void ClearItems()
		{
			CheckReadOnly();
			base.ClearItems();
		}

		/// <summary>
		/// Entfernt ein einzelnes Objekt, sofern die Liste veränderbar ist.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override void RemoveItem(int index)
		{
			CheckReadOnly();
			base.RemoveItem(index);
		}

		/// <summary>
		/// Wendet einen Filter auf die Liste an, sofern die Liste veränderbar ist.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override void ApplyFilter(string filter)
		{
			// Guarded like the other modifiers even though SupportsFiltering reports false.
			CheckReadOnly();
			base.ApplyFilter(filter);
		}

		/// <summary>
		/// Setzt die angegebene Sortierung für die Liste, sofern die Liste veränderbar ist.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override void ApplySortCore(PropertyDescriptor prop, ListSortDirection direction)
		{
			CheckReadOnly();
			base.ApplySortCore(prop, direction);
		}

		/// <summary>
		/// Filtern wird nicht unterstützt.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override bool SupportsFiltering
		{
			get { return false; }
		}

		private void CheckReadOnly()
		{
			if (ReadOnly)
				throw new InvalidOperationException("Die Liste der ASP-Benutzer kann nicht verändert werden.");
		}
		#endregion

		/// <summary>
		/// Leere Collection
		/// </summary>
		public static readonly ASPUserCollection Empty = new ASPUserCollection();
	}


	/// <summary>
	/// Repräsentiert einen Eintrag für die Mandantenberechtigung des ASP-Benutzers
	/// </summary>
	[Serializable, DebuggerDisplay("Nummer {Nummer}, Id {MandantId}")]
	public class ASPUserMand
	{
		/// <summary>
		/// Erstellt ein neues Element für die Liste von Mandanten(-Nr) im ASP-Benutzer
		/// </summary>
		/// <param name="nummer">Mandanten-Nummer</param>
		/// <param name="mandantId">Mandanten-Id</param>
		/// <param name="mayDeleteAtt">Rechte zum Löschen von Anhängen</param>
		/// <param name="maySearchAllReweDocs">Berechtigung, in allen ReweDoc-Datensätzen zu suchen</param>
		internal ASPUserMand(int nummer, long mandantId, bool mayDeleteAtt, bool maySearchAllReweDocs)
		{
			// Used when the client id is known. The public constructor below leaves MandantId at
			// 0.
			this.Nummer = nummer;
			this.MayDeleteAttachments = mayDeleteAtt;
			this.MandantId = mandantId;
			this.MaySearchAllReweDocs = maySearchAllReweDocs;
		}

		/// <summary>
		/// Number-only entry with MandantId 0. It is skipped by GetAllowedMandantenIds and by the
		/// grants in SetAllowedMandanten, and it never matches a positive id in MayAccessMandant.
		/// </summary>
		public ASPUserMand(int nummer, bool mayDeleteAtt, bool maySearchAllReweDocs)
		{
			this.Nummer = nummer;
			this.MayDeleteAttachments = mayDeleteAtt;
			this.MaySearchAllReweDocs = maySearchAllReweDocs;
		}

		/// <summary>
		/// Mandantennummer
		/// </summary>
		public int Nummer
		{
			get;
			private set;
		}

		/// <summary>
		/// Ob Anhänge gelöscht werden dürfen
		/// </summary>
		public bool MayDeleteAttachments
		{
			get;
			private set;
		}

		/// <summary>
		/// Mandanten-Id
		/// </summary>
		public long MandantId
		{
			get;
			// Settable from outside so that a number-only entry can receive its id later.
			set;
		}

		/// <summary>
		/// Alt: ob direktes Buchen erlaubt ist - hat keine Auswirkung mehr
		/// </summary>
		[Obsolete("Ersatzlos gestrichen.", true), Browsable(false)]
		public bool DirektesBuchenErlaubt
		{
			get
			{
				// The error flag on Obsolete turns every use into a compile error, so this value
				// is never read by compiled callers.
				return true;
			}
		}

		/// <summary>
		/// Ob der Nutzer auf alle ReweDoc-Datensätze zugreifen darf
		/// </summary>
		[DefaultValue(true)]
		public bool MaySearchAllReweDocs
		{
			// DefaultValue only describes a default to designers and serializers. The actual value
			// always comes from the constructor argument.
			get;
			private set;
		}
	}
}
