using System;
using System.ComponentModel;
using Vallalia;
using Vallalia.Security;

namespace Vallalia.Web
{
	/// <summary>
	/// Ein Benutzer des Web-Portals. Er kann Mitglied von Benutzergruppen sein und trägt eigene
	/// Berechtigungen, die in <see cref="WebUserBase.RightsBlob"/> gespeichert werden.
	/// </summary>
	[Serializable]
	public class WebUser : WebUserBase, IDbUser, IEntity, IPrivilegeHolder, IEditableObject
	{
		#region Felder

		/// <summary>
		/// Not serialized. Only the blob held in the base travels with a serialized copy.
		/// </summary>
		[NonSerialized]
		private PrivilegeCollection privileges;

		/// <summary>
		/// The rights as they were at BeginEdit; null while no edit is open.
		/// </summary>
		[NonSerialized]
		private byte[][] editRights;

		#endregion Felder

		#region Konstruktoren

		public WebUser()
		{
		}

		#endregion Konstruktoren

		#region Properties

		/// <summary>
		/// Name des Benutzers für die Anzeige. Entspricht immer <see cref="WebUserBase.DisplayName"/>.
		/// </summary>
		public string Name
		{
			get { return this.DisplayName; }
		}

		#endregion Properties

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
				if (this.privileges == null)
					return base.RightsBlob;
				return PrivilegeSerializer.Serialize(this.privileges);
			}
			set
			{
				base.RightsBlob = value;
				this.privileges = PrivilegeSerializer.Deserialize(value, out bool changed);
			}
		}

		/// <summary>
		/// Gibt die Privilegienliste des Benutzers zurück. Beim Ändern der Liste muss der Aufrufer
		/// <see cref="BaseObject.Changed"/> auf <c>true</c> setzen.
		/// </summary>
		public PrivilegeCollection Privileges
		{
			get
			{
				if (this.privileges == null)
					this.privileges = new PrivilegeCollection();
				return this.privileges;
			}
		}

		/// <summary>
		/// Ein Web-Benutzer, der nicht als gelöscht markiert ist, hat eine Rolle.
		/// </summary>
		bool IPrivilegeHolder.HasRole
		{
			get { return !Geloescht; }
		}

		/// <summary>
		/// Liest ein Einzelprivileg. Existiert das Privileg nicht, wird <see cref="AccessState.Empty"/> zurückgegeben.
		/// </summary>
		public AccessState GetPrivilege(PrivilegeKey key)
		{
			if (key == null)
				throw new ArgumentNullException("key");
			return this.Privileges[key];
		}

		#endregion Berechtigungen

		#region IEntity-Mitglieder

		AccountType IEntity.EntityType
		{
			get { return AccountType.WebUser; }
		}

		string IEntity.TypeName
		{
			get { return "Web-Benutzer"; }
		}

		bool IEntity.IsGroup
		{
			get { return false; }
		}

		/// <summary>
		/// The number of a web user is its numeric id within the portal, 0 when it has none.
		/// </summary>
		long IEntity.Nummer
		{
			get { return long.TryParse(PortalUserId, out long nummer) ? nummer : 0; }
		}

		void IEntity.SetPrivilege(PrivilegeId privilege, long firmaId, AccessState mask)
		{
			((IEntity)this).SetPrivilegeValue(privilege, firmaId, 0, 0, mask);
		}

		void IEntity.SetPrivilegeValue(PrivilegeId privilege, long firmaId, int bereich, long objectId, AccessState mask)
		{
			var key = Privilege.BuildKey(Privilege.GetKnownPrivilege(privilege), firmaId, objectId, bereich);
			// Only a real change is written. Changed is set only outside initialization.
			if (this.Privileges[key] != mask)
			{
				this.Privileges[key] = mask;
				if (!this.Initializing)
					Changed = true;
			}
		}

		#endregion IEntity-Mitglieder

		#region IDbUser-Mitglieder

		string IDbUser.CreatedByToken
		{
			// Example: Id 42 gives "web42", the form UserAccounts.GetNameForUserId reads back.
			get { return String.Concat("web", this.Id); }
		}

		#endregion IDbUser-Mitglieder

		#region IEditableObject-Mitglieder

		void IEditableObject.BeginEdit()
		{
			// Nested BeginEdit calls keep the first snapshot. The blob is serialized now, so later
			// changes to Privileges do not reach it.
			if (this.editRights == null)
				this.editRights = new[] { RightsBlob };
		}

		void IEditableObject.CancelEdit()
		{
			if (this.editRights == null)
				return;

			// Only the rights are rolled back, and only when Changed is set.
			if (this.Changed)
			{
				RightsBlob = this.editRights[0];
			}
			this.editRights = null;
		}

		void IEditableObject.EndEdit()
		{
			this.editRights = null;
		}

		#endregion IEditableObject-Mitglieder
	}
}
