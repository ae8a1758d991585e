namespace Vallalia.Security
{
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.ComponentModel;
	using System.Diagnostics;
	using Data;
	using Stammdaten;
	using Web;

	/// <summary>
	/// Diese Klasse repräsentiert eine Benutzergruppe, der Privilegien zugeteilt werden können. Benutzergruppen können
	/// Mitglieder vom Typ <see cref="Sachbearbeiter"/>, <see cref="ASPUser"/> oder <see cref="WebUser"/> enthalten.
	/// </summary>
	[Serializable]
	[DebuggerDisplay("{(BuiltInGroupId)Id} {Name}, Member: {sachbearbeiter.Count + aspUsers.Count + webUsers.Count}")]
	public class UserGroup : UserGroupBase, IGroup, IEntity, IPrivilegeHolder, IEditableObject
	{
		private readonly List<Sachbearbeiter> sachbearbeiter;
		private readonly List<ASPUser> aspUsers;
		private readonly List<WebUser> webUsers;
		private long dbId, dbIdtc; // Id fuer DB-Zugriff

        [NonSerialized]
		private ReadOnlyCollection<Sachbearbeiter> roSB;
		[NonSerialized]
		private ReadOnlyCollection<ASPUser> roASP;
		[NonSerialized]
		private ReadOnlyCollection<WebUser> roWeb;
		private PrivilegeCollection privileges;
		[NonSerialized]
		private long[] sbIds = null;
		[NonSerialized]
		private long[] aspMandIds = null;
		[NonSerialized]
		private long[] webUserIds = null;
		[NonSerialized]
		private UserGroup editCopy;
		[NonSerialized]
		private List<Sachbearbeiter> editSachbearbeiter;
		[NonSerialized]
		private List<ASPUser> editAspUsers;
		[NonSerialized]
		private List<WebUser> editWebUsers;
		private PrivilegeId[] disabedPrivileges;

		/// <summary>
		/// Initialisiert eine neue Instanz der <see cref="UserGroup"/>-Klasse.
		/// </summary>
		public UserGroup()
		{
			this.sachbearbeiter = new List<Sachbearbeiter>();
			this.aspUsers = new List<ASPUser>();
			this.webUsers = new List<WebUser>();
		}

		/// <summary>
		/// Gibt die vordefinierte Benutzergruppe <paramref name="id"/> zurück.
		/// </summary>
		/// <param name="id">Ein Mitglied der Aufzählung <see cref="BuiltInGroupId"/>.</param>
		/// <returns>Eine neue <see cref="UserGroup"/>-Instanz.</returns>
		/// <exception cref="ArgumentException"><paramref name="id"/> ist keine vordefinierte Gruppe.</exception>
		public static UserGroup CreateBuiltInGroup(BuiltInGroupId id)
		{
			// Relies on the enum values being consecutive from Administratoren to WebUser.
			// IsBuiltIn assumes the same range, 1 to 4.
			if (id < BuiltInGroupId.Administratoren || id > BuiltInGroupId.WebUser)
			{
				throw new ArgumentException(String.Format("Vordefinierte Gruppe {0} unbekannt.", id), "id");
			}

			UserGroup group = new UserGroup();
			((ISupportInitialize)group).BeginInit();
			group.BuiltInId = id;
			((ISupportInitialize)group).EndInit();
			// Reset after init because the Id setter copied the built-in id into dbId. Without
			// this reset, IsInDatabase would report true for a group with no record.
			group.dbId = 0; // keine Datenbasis
			return group;
		}

		/// <summary>
		/// Ruft die eindeutige Id dieser Gruppe ab oder legt sie fest.
		/// </summary>
		/// <value>Liegt <paramref name="value"/> im Bereich <see cref="BuiltInGroupId"/>, wird eine vordefinierte Gruppe
		/// erstellt.</value>
		/// <exception cref="InvalidOperationException">Bei dem Versuch, die Id einer vordefinierten Gruppe außerhalb
		/// der Initialisierung zu ändern.</exception>
		public override long Id
		{
			get { return base.Id; }
			set
			{
				if (value != base.Id)
				{
				    // Built-in ids can be assigned only between BeginInit and EndInit;
				    // CreateBuiltInGroup relies on this.
				    if (this.IsBuiltIn && !Initializing)
					{
						throw new InvalidOperationException("Die Id der vordefinierten Gruppen kann nicht geändert werden.");
					}

				    base.Id = value;
				}

				// dbId is set even when the id is unchanged, so assigning a loaded id always marks
				// the group as stored once it is above 0.
				this.dbId = value;
			}
		}

		/// <summary>
		/// Ruft einen Wert ab, der angibt, ob diese Gruppe eine vordefinierte Gruppe ist.
		/// </summary>
		/// <value><c>true</c>, wenn diese Gruppe vord efiniert ist, andernfalls <c>false</c>.</value>
		public bool IsBuiltIn
		{
			get { return this.Id >= 1 && this.Id <= 4; }
		}

		/// <summary>
		/// Ruft die eindeutige Id der vordefinierten Gruppe ab oder legt sie fest.
		/// </summary>
		/// <value>Ein Mitglied der Aufzählung <see cref="BuiltInGroupId"/>.</value>
		public BuiltInGroupId BuiltInId
		{
			get
			{
                // The range check comes before the cast and IsDefined, so large stored ids never
                // map to a built-in value. Ids outside the range yield None.
                if (this.Id >= 0 && this.Id <= ushort.MaxValue && Enum.IsDefined(typeof(BuiltInGroupId), (BuiltInGroupId)this.Id))
                {
                    return (BuiltInGroupId)this.Id;
                }
			    return BuiltInGroupId.None;
            }
			private set
			{
				this.Id = (int)value;
			}
		}

		/// <summary>
		/// Bestimmt, ob ein Privileg für diese Gruppe deaktiviert wurde.
		/// </summary>
		/// <param name="privilege">Ein Privileg.</param>
		/// <returns><c>true</c>, wenn das Privileg deaktiviert ist, andernfalls <c>false</c>.</returns>
		/// <remarks>
		/// Die vordefinierten Gruppen besitzen fest einstellbare Privilegien, die in den administrativen Programmen nicht
		/// bearbeitbar sind.
		/// </remarks>
		public bool IsPrivilegeDisabled(PrivilegeId privilege)
		{
			if (this.disabedPrivileges == null)
			{
				return false;
			}

			// BinarySearch returns a negative value when the item is missing. This only works
			// because EndInitialize sorted the array.
			return Array.BinarySearch<PrivilegeId>(this.disabedPrivileges, privilege) > -1;
		}

		/// <summary>
		/// Ruft einen Wert ab, der angibt, ob diese Gruppe aus der Datenbank geladen wurde.
		/// </summary>
		/// <value><c>true</c>, wenn der dieser Gruppe zugewiesene Datenbankeintrag gültig ist, andernfalls <c>false</c>.</value>
		/// <remarks>
		/// Für die vordefinierten Gruppen ist diese Eigenschaft immer <c>false</c>.
		/// </remarks>
		public bool IsInDatabase
		{
			get { return this.dbId > 0; }
		}

		/// <summary>
		/// Ruft die Bezeichnung dieser Benutzergruppe ab oder legt sie fest.
		/// </summary>
		/// <value>Die Bezeichnung wird selbst nicht validiert.</value>
		/// <exception cref="InvalidOperationException">Bei dem Versuch, die Bezeichnung einer vordefinierten Gruppe
		/// außerhalb der Initialisierung zu ändern.</exception>
		public override string Name
		{
			get
			{
				string result;

				switch (this.BuiltInId)
				{
					case BuiltInGroupId.Administratoren:
						result = "Firmenübergreifende Administratoren";
						break;
					case BuiltInGroupId.ASPMandanten:
						result = "ASP-Mandanten";
						break;
					case BuiltInGroupId.WebUser:
						result = "Web-Benutzer";
						break;
					case BuiltInGroupId.Jeder:
						result = "Jeder";
						break;
					default:
						result = base.Name;
						break;
				}

				return result;
			}
			set
			{
				if (base.Name != value)
				{
					if (!Initializing && this.IsBuiltIn)
					{
						throw new InvalidOperationException("Die Bezeichnung der vordefinierten Gruppen kann nicht geändert werden.");
					}

					base.Name = value;
				}
			}
		}

		/// <summary>
		/// Ruft die Folge von Ids für die Mitglieder dieser Gruppe bzw. die gespeicherte Mitgliederliste ab oder legt sie fest.
		/// </summary>
		/// <remarks>
		/// Während der Initialisierung wird die gespeicherte Mitgliederliste zurückgegeben, andernfalls die Ids der mit
		/// <see cref="AddASPUser"/> zugewiesenen Mitglieder.
		/// </remarks>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override byte[] ASPMandIDs
		{
			get
			{
				// During loading, the stored blob is returned unchanged because the member lists
				// may not be filled yet. Otherwise the blob is rebuilt from the current lists.
				if (Initializing)
				{
					return base.ASPMandIDs;
				}

				return this.GetIDBlob(aspUsers);
			}
			set
			{
				if (base.ASPMandIDs != value)
				{
					base.ASPMandIDs = value;
					// Clears the sorted lookup cache so the next membership check decodes the new
					// blob.
					aspMandIds = null;
				}
			}
		}

		/// <summary>
		/// Ruft die Folge von Ids für die Mitglieder dieser Gruppe bzw. die gespeicherte Mitgliederliste ab oder legt sie fest.
		/// </summary>
		/// <remarks>
		/// Während der Initialisierung wird die gespeicherte Mitgliederliste zurückgegeben, andernfalls die Ids der mit
		/// <see cref="AddSachbearbeiter"/> zugewiesenen Mitglieder.
		/// </remarks>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override byte[] SBIDs
		{
			get
			{
				if (Initializing)
				{
					return base.SBIDs;
				}

				return this.GetIDBlob(sachbearbeiter);
			}
			set
			{
				if (base.SBIDs != value)
				{
					base.SBIDs = value;
					// Clears the sorted lookup cache so the next membership check decodes the new
					// blob.
					sbIds = null;
				}
			}
		}

		/// <summary>
		/// Ruft die Folge von Ids für die Mitglieder dieser Gruppe bzw. die gespeicherte Mitgliederliste ab oder legt sie fest.
		/// </summary>
		/// <remarks>
		/// Während der Initialisierung wird die gespeicherte Mitgliederliste zurückgegeben, andernfalls die Ids der mit
		/// <see cref="AddWebUser"/> zugewiesenen Mitglieder.
		/// </remarks>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override byte[] WebUserIDs
		{
			get
			{
				if (Initializing)
				{
					return base.WebUserIDs;
				}

				return this.GetIDBlob(webUsers);
			}
			set
			{
				if (base.WebUserIDs != value)
				{
					base.WebUserIDs = value;
					// Clears the sorted lookup cache so the next membership check decodes the new
					// blob.
					webUserIds = null;
				}
			}
		}

		/// <summary>
		/// Ruft die Privilegien dieser Gruppe ab oder legt sie fest.
		/// </summary>
		/// <value>
		/// Die serialisierten Privilegien. Jedes Privileg besteht mindestens aus den Elementen
		/// <see cref="PrivilegeKey"/> und <see cref="AccessState"/>.
		/// </value>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override byte[] RightsBlob
		{
			get
			{
				byte[] blob;
				// Once the privileges have been deserialized, they are the source of truth, and
				// later edits are serialized again on read.
				if (this.privileges != null)
				{
					blob = PrivilegeSerializer.Serialize(this.Privileges);
				}
				else
				{
					blob = base.RightsBlob;
				}

				return blob;
			}
			set
			{
				if (value != base.RightsBlob)
				{
					base.RightsBlob = value;
					// Drops the decoded collection so the next access to Privileges reads the new
					// blob.
					this.privileges = null;
					this.OnPropertyChanged("Privileges");
				}
			}
		}

		/// <summary>
		/// Ruft die optionale Beschreibung dieser Gruppe ab oder legt sie fest.
		/// </summary>
		/// <value>Die Beschreibung.</value>
		/// <remarks>
		/// Für vordefinierte Gruppen wird statt der gespeicherten Beschreibung eine vordefinierte Beschreibung
		/// zurückgegeben.
		/// </remarks>
		public override string Description
		{
			get
			{
				switch (this.BuiltInId)
				{
					case BuiltInGroupId.Administratoren:
						return "Enthält die firmenübergreifende Administratoren. Die Mitglieder haben vollständigen Zugriff auf das gesamte System.";

					case BuiltInGroupId.Jeder:
						return "Enthält jeden Sachbearbeiter, ASP-Benutzer und Web-Benutzer.";

					case BuiltInGroupId.ASPMandanten:
						return "Enthält jeden ASP-Benutzer.";

					case BuiltInGroupId.WebUser:
						return "Enthält jeden Web-Benutzer.";

					default:
						return base.Description;
				}
			}
			set
			{
				base.Description = value;
			}
		}

		/// <summary>
		/// Ruft eine Liste mit den ASP-Benutzern ab.
		/// </summary>
		/// <value>Eine schreibgeschützte Liste.</value>
		public ReadOnlyCollection<ASPUser> ASPUsers
		{
			get
			{
				if (this.roASP == null)
				{
					this.roASP = this.aspUsers.AsReadOnly();
				}

				return this.roASP;
			}
		}

		/// <summary>
		/// Ruft eine Liste mit den Sachbearbeitern ab.
		/// </summary>
		/// <value>Eine schreibgeschützte Liste.</value>
		public ReadOnlyCollection<Sachbearbeiter> Sachbearbeiter
		{
			get
			{
				if (this.roSB == null)
				{
					this.roSB = this.sachbearbeiter.AsReadOnly();
				}

				return this.roSB;
			}
		}

		/// <summary>
		/// Ruft eine Liste mit den Webbenutzern ab.
		/// </summary>
		/// <value>Eine schreibgeschützte Liste.</value>
		public ReadOnlyCollection<WebUser> WebUsers
		{
			get
			{
				if (this.roWeb == null)
				{
					this.roWeb = this.webUsers.AsReadOnly();
				}

				return this.roWeb;
			}
		}

		/// <summary>
		/// Fügt der Benutzergruppe einen ASP-Benutzer hinzu.
		/// </summary>
		/// <param name="user">Der ASP-Benutzer.</param>
		/// <returns><c>true</c>, wenn der ASP-Benutzer erfolgreich hinzugefügt wurde, andernfalls <c>false</c>.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="user"/> ist <c>null</c>.</exception>
		public bool AddASPUser(ASPUser user)
		{
			if (user == null)
			{
				throw new ArgumentNullException("user");
			}

			// Duplicates are rejected by list equality, so the same member is never stored twice.
			if (this.aspUsers.Contains(user))
			{
				return false;
			}

			this.aspUsers.Add(user);

			// Changes made while loading or restoring are not counted as user edits.
			if (!this.Initializing)
			{
				Changed = true;
			}

			return true;
		}

		/// <summary>
		/// Fügt der Benutzergruppe einen Sachbearbeiter hinzu.
		/// </summary>
		/// <param name="sachbearbeiter">Der Sachbearbeiter.</param>
		/// <returns><c>true</c>, wenn der Sachbearbeiter erfolgreich hinzugefügt wurde, andernfalls <c>false</c>.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="sachbearbeiter"/> ist <c>null</c>.</exception>
		public bool AddSachbearbeiter(Sachbearbeiter sachbearbeiter)
		{
			if (sachbearbeiter == null)
			{
				throw new ArgumentNullException("sachbearbeiter");
			}

			if (this.sachbearbeiter.Contains(sachbearbeiter))
			{
				return false;
			}

			this.sachbearbeiter.Add(sachbearbeiter);

			if (!this.Initializing)
			{
				Changed = true;
			}

			return true;
		}

		/// <summary>
		/// Fügt der Benutzergruppe einen Web-Benutzer hinzu.
		/// </summary>
		/// <param name="user">Der Web-Benutzer.</param>
		/// <returns><c>true</c>, wenn der Web-Benutzer erfolgreich hinzugefügt wurde, andernfalls <c>false</c>.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="user"/> ist <c>null</c>.</exception>
		public bool AddWebUser(WebUser user)
		{
			if (user == null)
			{
				throw new ArgumentNullException("user");
			}

			if (this.webUsers.Contains(user))
			{
				return false;
			}

			this.webUsers.Add(user);

			if (!this.Initializing)
			{
				Changed = true;
			}

			return true;
		}

		/// <summary>
		/// Entfernt den Benutzer aus der Benutzergruppe.
		/// </summary>
		/// <param name="user">Der zu entfernende Benutzer.</param>
		/// <returns><c>true</c>, wenn der Benutzer erfolgreich entfernt wurde, andernfalls <c>false</c>.</returns>
		public bool RemoveMember(IEntity user)
		{
			if (user == null)
			{
				return false;
			}

			// The as cast yields null for other types, and List.Remove of null returns false here
			// because members are never null, so the check falls through to the next list.
			if (this.sachbearbeiter.Remove(user as Sachbearbeiter))
			{
				// Changes made while loading or restoring are not counted as user edits.
				if (!this.Initializing)
				{
					Changed = true;
				}

				return true;
			}

			if (this.aspUsers.Remove(user as ASPUser))
			{
				if (!this.Initializing)
				{
					Changed = true;
				}

				return true;
			}

			if (this.webUsers.Remove(user as WebUser))
			{
				if (!this.Initializing)
				{
					Changed = true;
				}

				return true;
			}

			return false;
		}

		/// <summary>
		/// Bestimmt, ob sich innerhalb dieser Benutzergruppe ein Sachbearbeiter befindet, der Zugriff auf eine der
		/// angegebenen Firmen besitzt.
		/// </summary>
		/// <param name="firmen">Die zu durchsuchenden Firmen.</param>
		/// <returns><c>true</c>, wenn mindestens ein Sachbearbeiter einer der Firmen zugeordnet ist,
		/// andernfalls <c>false</c>.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="firmen"/> ist <c>null</c>.</exception>
		public bool ContainsSachbearbeiterWithAnyFirma(IEnumerable<long> firmen)
		{
			if (firmen == null)
			{
				throw new ArgumentNullException("firmen");
			}

			// The result is true as soon as one pair matches. An empty firm list gives false.
			foreach (Sachbearbeiter sachb in this.Sachbearbeiter)
			{
			    foreach (long firmaId in firmen)
			    {
			        if (sachb.Firmen.Contains(firmaId))
			        {
			            return true;
			        }
			    }
			}

			return false;
		}

		/// <summary>
		/// Bestimmt, ob sich unter den ASP-Benutzern mindestens ein Mitglied befindet, der Zugriff auf eine der angegebenen
		/// Firmen besitzt.
		/// </summary>
		/// <param name="firmen">Die zu durchsuchenden Firmen.</param>
		/// <returns><c>true</c>, wenn mindestens ein ASP-Benutzer Zugriff auf eine der Firmen besitzt,
		/// andernfalls <c>false</c>.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="firmen"/> ist <c>null</c>.</exception>
		public bool ContainsASPUserUserWithFirmaAccess(IEnumerable<long> firmen)
		{
			if (firmen == null)
			{
				throw new ArgumentNullException("firmen");
			}

		    foreach (long firmaId in firmen)
		    {
		        // The key is built once per firm and checked against every member.
		        PrivilegeKey key = new PrivilegeKey(PrivilegeId.FirmaAnzeigen, firmaId);
		        foreach (ASPUser user in this.ASPUsers)
		        {
		            if (user.Privileges[key] == AccessState.Allowed)
		            {
		                return true;
		            }
		        }
		    }

			return false;
		}

		/// <summary>
		/// Bestimmt, ob sich unter den Web-Benutzern mindestens ein Mitglied befindet, der Zugriff auf eine der angegebenen
		/// Firmen besitzt.
		/// </summary>
		/// <param name="firmen">Die zu durchsuchenden Firmen.</param>
		/// <returns><c>true</c>, wenn mindestens ein Web-Benutzer Zugriff auf eine der Firmen besitzt,
		/// andernfalls <c>false</c>.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="firmen"/> ist <c>null</c>.</exception>
		public bool ContainsWebUserUserWithFirmaAccess(IEnumerable<long> firmen)
		{
			if (firmen == null)
			{
				throw new ArgumentNullException("firmen");
			}

		    foreach (long firmaId in firmen)
		    {
                PrivilegeKey key = new PrivilegeKey(PrivilegeId.FirmaAnzeigen, firmaId);
		        foreach (WebUser user in this.WebUsers)
		        {
		            if (user.Privileges[key] == AccessState.Allowed)
		            {
		                return true;
		            }
		        }
		    }

			return false;
		}

		/// <summary>
		/// Bestimmt, ob diese Gruppe Zugriff auf mindestens eine der angegebenen Firmen erhält.
		/// </summary>
		/// <param name="firmen">Die zu durchsuchenden Firmen.</param>
		/// <returns><c>true</c>, wenn die Gruppe Zugriff auf eine der Firmen erhält, andernfalls <c>false</c>.</returns>
		public bool MayAccessAnyFirma(IEnumerable<long> firmen)
		{
			// Passing null here throws a NullReferenceException, not an ArgumentNullException.
			foreach (long firmaId in firmen)
			{
                PrivilegeKey key = new PrivilegeKey(PrivilegeId.FirmaAnzeigen, firmaId);
				if (this.Privileges[key] == AccessState.Allowed)
				{
					return true;
				}
			}

			return false;
		}

        /// <summary>
        /// Bestimmt, ob ein Sachbearbeiter über seine Mitgliedschaft in dieser Benutzergruppe verfügt.
        /// </summary>
        /// <param name="sbId">Eine Sachbearbeiter-Id.</param>
        /// <returns><c>true</c>, wenn der Sachbearbeiter Mitglied dieser Benutzergruppe ist, andernfalls <c>false</c>.</returns>
        public bool ContainsSachbearbeiter(long sbId)
        {
            // Membership here is checked against the stored id blob, not the live member list.
            // Additions made since the last set of SBIDs are therefore not visible.
            if (SortedSbIds == null)
            {
                return false;
            }

            return Array.BinarySearch(this.SortedSbIds, sbId) > -1;
        }

        /// <summary>
        /// Bestimmt, ob ein ASP-Benutzer über seine Mitgliedschaft in dieser Benutzergruppe verfügt.
        /// </summary>
        /// <param name="id">Eine ASPUser-Id.</param>
        /// <returns><c>true</c>, wenn der ASP-Benutzer Mitglied dieser Benutzergruppe ist, andernfalls <c>false</c>.</returns>
        internal bool ContainsAspUser(long id)
        {
            if (SortedAspIds == null)
            {
                return false;
            }

            return Array.BinarySearch(this.SortedAspIds, id) > -1;
        }

        /// <summary>
        /// Bestimmt, ob ein Webuser über seine Mitgliedschaft in dieser Benutzergruppe verfügt.
        /// </summary>
        /// <param name="id">Eine Webuser-Id.</param>
        /// <returns><c>true</c>, wenn der Web-Benutzer Mitglied dieser Benutzergruppe ist, andernfalls <c>false</c>.</returns>
        public bool ContainsWebUser(long id)
        {
            // The groups Jeder and WebUser contain every web user implicitly, whatever ids are
            // stored.
            switch (this.BuiltInId)
            {
                case BuiltInGroupId.Jeder:
                case BuiltInGroupId.WebUser:
                    return true;
            }

            if (SortedWebIds == null)
            {
                return false;
            }

            return Array.BinarySearch(this.SortedWebIds, id) > -1;
        }

        private long[] SortedSbIds
        {
            get
            {
                if (sbIds == null)
                {
                    // Decoded once and sorted for binary search. A null blob leaves the cache
                    // null, so the blob is decoded again on every call.
                    sbIds = BlobHelper.LongArrayFromBlob(base.SBIDs);

                    if (sbIds != null)
                    {
                        Array.Sort(sbIds);
                    }
                }

                return sbIds;
            }
        }

        private long[] SortedAspIds
        {
            get
            {
                if (aspMandIds == null)
                {
                    // Decoded once and sorted for binary search. A null blob leaves the cache
                    // null, so the blob is decoded again on every call.
                    aspMandIds = BlobHelper.LongArrayFromBlob(base.ASPMandIDs);

                    if (aspMandIds != null)
                    {
                        Array.Sort(aspMandIds);
                    }
                }

                return aspMandIds;
            }
        }

        private long[] SortedWebIds
        {
            get
            {
                if (webUserIds == null)
                {
                    // Decoded once and sorted for binary search. A null blob leaves the cache
                    // null, so the blob is decoded again on every call.
                    webUserIds = BlobHelper.LongArrayFromBlob(base.WebUserIDs);

                    if (webUserIds != null)
                    {
                        Array.Sort(webUserIds);
                    }
                }

                return webUserIds;
            }
        }

        /// <summary>
		/// Ruft die Privilegien dieser Gruppe ab.
		/// </summary>
		/// <value>
		/// Die Privilegien.
		/// </value>
		public PrivilegeCollection Privileges
		{
			get
			{
				if (this.privileges == null)
				{
					bool first;
					// Uses RightsBlob while privileges is null, so the stored blob is read. The
					// first flag is not used.
					this.privileges = PrivilegeSerializer.Deserialize(this.RightsBlob, out first);
				}

				return this.privileges;
			}
		}

		/// <summary>
		/// Gibt einen String zurück, der diese Benutzergruppe beschreibt.
		/// </summary>
		/// <returns>Eine für die Kommunikation mit zugreifende Anwendungen lesbare Beschreibung.</returns>
		public override string ToString()
		{
			return ((IEntity)this).TypeName + " " + this.Name;
		}

		/// <summary>
		/// Aktualisiert exklusiv die vordefinierten Privilegien nach der Datenbereitstellung.
		/// </summary>
		protected override void EndInitialize()
		{
			IEntity ent = this;
			bool builtIn = true;
			switch (this.BuiltInId)
			{
				case BuiltInGroupId.Administratoren:
					ent.SetPrivilege(PrivilegeId.AdministrationErlaubt, 0, AccessState.Allowed);
					break;

				case BuiltInGroupId.Jeder:
					// The array size must match the number of listed items, or the compiler
					// rejects the initializer.
					this.disabedPrivileges = new PrivilegeId[21]
					{
						PrivilegeId.AdministrationErlaubt,
						PrivilegeId.AutomaticLogout,
						PrivilegeId.BestellungenAnzeigen,
						PrivilegeId.KundenumfragenAnzeigen,
						PrivilegeId.PasswortAendern,
						PrivilegeId.ASPUserAnzeigen,
						PrivilegeId.DatenCDExportieren,
						PrivilegeId.DatenCDErstellen,
						PrivilegeId.NachrichtenAnzeigen,
						PrivilegeId.StatistikenAnzeigen,
						PrivilegeId.DatenCDImportieren,
						PrivilegeId.KundenumfrageEintragen,
						PrivilegeId.RechnungenAnzeigen,
						PrivilegeId.AnsprechpartnerKommunizieren,
						PrivilegeId.ManuelleAktenAnzeigen,
						PrivilegeId.AutomatischAktenAnzeigen,
						PrivilegeId.DokumenteAnzeigen,
						PrivilegeId.AuswertungenAnzeigen,
						PrivilegeId.TermineAnzeigen,
						PrivilegeId.Anmelden,
						PrivilegeId.ProfilBearbeiten
					};
					break;

				case BuiltInGroupId.ASPMandanten:
					this.disabedPrivileges = new PrivilegeId[8]
					{
						PrivilegeId.AdministrationErlaubt,
						PrivilegeId.FirmaAnzeigen,
						PrivilegeId.BankVerdichtungBeiAuswertungen,
						PrivilegeId.KassenBlockDaily_KassekuerzelVerdichten,
						PrivilegeId.ASPGruppenRechteZuweisen,
						PrivilegeId.PasswortAendern,
						PrivilegeId.ASPUserAnzeigen,
						PrivilegeId.DatenCDExportieren
					};
					break;

				case BuiltInGroupId.WebUser:
					this.disabedPrivileges = new PrivilegeId[11]
					{
						PrivilegeId.AdministrationErlaubt,
						PrivilegeId.FirmaAnzeigen,
						PrivilegeId.BankVerdichtungBeiAuswertungen,
						PrivilegeId.KassenBlockDaily_KassekuerzelVerdichten,
						PrivilegeId.KundenumfrageBewerten,
						PrivilegeId.ASPGruppenRechteZuweisen,
						PrivilegeId.PasswortAendern,
						PrivilegeId.ASPUserAnzeigen,
						PrivilegeId.DatenCDExportieren,
						PrivilegeId.UmfragenAnzeigen,
						PrivilegeId.AnsprechpartnerAnzeigen
					};
					break;

				default:
					builtIn = false;
					break;
			}

			// The disabled list is sorted before use because IsPrivilegeDisabled relies on binary
			// search. Each disabled privilege is stored with firm 0 as Consecutive.
			if (this.disabedPrivileges != null)
			{
				Array.Sort(this.disabedPrivileges);
				for (int i = 0; i < this.disabedPrivileges.Length; ++i)
				{
					ent.SetPrivilege(this.disabedPrivileges[i], 0, AccessState.Consecutive);
				}
			}

			// The base init end runs after the fixed privileges are written, while Initializing is
			// still true, so SetPrivilegeValue does not mark the group changed.
			base.EndInitialize();

			// For built-in groups, Changed is forced to false because their fixed rights come from
			// code, not from user edits.
			if (builtIn)
			{
				Changed = false;
			}
		}

		bool IGroup.AddMember(IEntity user)
		{
			if (user == null)
			{
				throw new ArgumentNullException("user");
			}

			Sachbearbeiter sachb = user as Sachbearbeiter;
			if (sachb != null)
			{
				return this.AddSachbearbeiter(sachb);
			}

			ASPUser aspy = user as ASPUser;
			if (aspy != null)
			{
				return this.AddASPUser(aspy);
			}

			WebUser webu = user as WebUser;
			if (webu != null)
			{
				return this.AddWebUser(webu);
			}

			// Only the three member types are accepted. Any other entity throws instead of
			// returning false.
			throw new NotSupportedException(user.TypeName + " kann kein Mitglied in einer Benutzergruppe werden.");
		}

		bool IGroup.Contains(IEntity account)
		{
			if (account == null)
			{
				throw new ArgumentNullException("account");
			}

			Sachbearbeiter sachb = account as Sachbearbeiter;
			if (sachb != null)
			{
				return this.sachbearbeiter.Contains(sachb);
			}

			ASPUser aspy = account as ASPUser;
			if (aspy != null)
			{
				return this.aspUsers.Contains(aspy);
			}

			WebUser webu = account as WebUser;
			// Other entity types are never members, so the result is false rather than an
			// exception.
			return webu != null && this.webUsers.Contains(webu);
		}

		/// <summary>
		/// Members are listed in a fixed order: staff first, then ASP users, then web users.
		/// </summary>
		IEnumerable<IEntity> IGroup.Members
		{
			get
			{
				foreach (Sachbearbeiter sb in this.sachbearbeiter)
				{
					yield return sb;
				}

				foreach (ASPUser asp in this.aspUsers)
				{
					yield return asp;
				}

				foreach (WebUser web in this.webUsers)
				{
					yield return web;
				}
			}
		}

		bool IPrivilegeHolder.HasRole
		{
			get { return false; }
		}

		/// <summary>
		/// Gibt den Zustand eines Privilegs zurück.
		/// </summary>
		/// <param name="privilege">Die ID der Prozedur.</param>
		/// <param name="firmaId">Die Id der Firma, auf die sich der Zustand beziehen soll.</param>
		/// <param name="bereichNr">Die Bereichsnummer.</param>
		/// <returns>Eine Kombination von <see cref="AccessState"/>-Werten.</returns>
		public AccessState GetPrivilege(PrivilegeId privilege, long firmaId, int bereichNr)
		{
			return this.GetPrivilege(new PrivilegeKey(privilege, firmaId, bereichNr));
		}

		/// <summary>
		/// Gibt den Zustand eines Privilegs zurück.
		/// </summary>
		/// <param name="key">Ein <see cref="PrivilegeKey"/>-Wert.</param>
		/// <returns>Eine Kombination von <see cref="AccessState"/>-Werten.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="key"/> ist null.</exception>
		public AccessState GetPrivilege(PrivilegeKey key)
		{
			if (key == null)
			{
				throw new ArgumentNullException("key");
			}

			return this.Privileges[key];
		}

		AccountType IEntity.EntityType
		{
			// Built-in groups are reported as system accounts.
			get { return !this.IsBuiltIn ? AccountType.CustomGroup : AccountType.BuiltInGroup; }
		}

		string IEntity.TypeName
		{
			get { return "Gruppe"; }
		}

		bool IEntity.IsGroup
		{
			get { return true; }
		}

		void IEntity.SetPrivilege(PrivilegeId privilege, long firmaId, AccessState mask)
		{
			((IEntity)this).SetPrivilegeValue(privilege, firmaId, 0, 0, mask);
		}

		void IEntity.SetPrivilegeValue(PrivilegeId privilege, long firmaId, int bereich, long objectId, AccessState mask)
		{
			// The argument order for BuildKey differs from this method's parameter list: object id
			// comes before bereich.
			PrivilegeKey key = Privilege.BuildKey(privilege, firmaId, objectId, bereich);
			// Writes only on a real change, so setting the same state again does not mark the
			// group changed.
			if (this.Privileges[key] != mask)
			{
				this.Privileges[key] = mask;

				if (!Initializing)
				{
					Changed = true;
				}
			}
		}

		long IEntity.Nummer
		{
			get { return 0; }
		}

		void IEditableObject.BeginEdit()
		{
			if (this.editCopy == null)
			{
				// Shallow copy keeps the name, description and Changed flag as they stood when the
				// edit began. The member lists are copied separately because the clone would share
				// the same list instances. A nested BeginEdit keeps the first snapshot.
				this.editCopy = (UserGroup)MemberwiseClone();
				this.editAspUsers = new List<ASPUser>(this.aspUsers);
				this.editSachbearbeiter = new List<Sachbearbeiter>(this.sachbearbeiter);
				this.editWebUsers = new List<WebUser>(this.webUsers);
			}
		}

		void IEditableObject.CancelEdit()
		{
			if (this.editCopy != null)
			{
				// Nothing is restored when Changed is false, so member edits that did not set
				// Changed are not undone here.
				if (Changed)
				{
					((ISupportInitialize)this).BeginInit();
					Name = this.editCopy.Name;
					this.sachbearbeiter.Clear();
					this.sachbearbeiter.AddRange(this.editSachbearbeiter);
					this.aspUsers.Clear();
					this.aspUsers.AddRange(this.editAspUsers);
					this.webUsers.Clear();
					this.webUsers.AddRange(this.editWebUsers);
					// Changed is taken back to its value at BeginEdit rather than cleared, so a
					// group that was already dirty stays dirty after a cancel.
					Changed = this.editCopy.Changed;
					((ISupportInitialize)this).EndInit();
					// An empty property name tells bound views that every property may have
					// changed.
					OnPropertyChanged(String.Empty);
				}

				this.editCopy = null;
			}
		}

		void IEditableObject.EndEdit()
		{
			this.editCopy = null;
		}

		/// <summary>
		/// Führt aktionsspezifische Tasks vor Beginn einer <see cref="Persible"/>-Aktion aus.
		/// </summary>
		protected override void BeginTransaction()
		{
			base.BeginTransaction();
			// The database id is saved before the persist action so that a failed save can reset
			// IsInDatabase. For example, an insert that assigned id 57 and then failed goes back
			// to 0.
			this.dbIdtc = this.dbId;
		}

		/// <summary>
		/// Führt aktionsspezifische Tasks nach erfolgreichem Abschluss einer <see cref="Persible"/>-Aktion aus.
		/// </summary>
		protected override void CommitTranscation()
		{
			base.CommitTranscation();
			// After a successful save, the snapshot is updated to the committed id.
			this.dbIdtc = this.dbId;
		}

		/// <summary>
		/// Führt aktionsspezifische Tasks nach fehlgeschlagenem Abschluss einer <see cref="Persible"/>-Aktion aus.
		/// </summary>
		protected override void RollbackTransaction()
		{
			base.RollbackTransaction();
			// Restores the id saved in BeginTransaction, so a group that was never stored does not
			// look stored after a failed insert.
			this.dbId = this.dbIdtc;
		}

		private byte[] GetIDBlob(System.Collections.ICollection items)
		{
			// Eight bytes per member in list order. For example, 3 members give a 24-byte blob. An
			// empty list gives an empty array, not null.
			byte[] result = new byte[items.Count * sizeof(long)];
			int index = 0;
			foreach (BaseObject item in items)
			{
				// BitConverter uses the machine byte order, so the blob layout follows the
				// platform's endianness.
				BitConverter.GetBytes(item.Id).CopyTo(result, index);
				index += sizeof(long);
			}

			return result;
		}

	}
}
