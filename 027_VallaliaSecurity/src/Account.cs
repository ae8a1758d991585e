/*
 * Account represents a logged-on user by pairing a required AccessSachbearbeiter with an optional
 * psql Sachbearbeiter, from which the database password, groups, allowed firms, admin flags and
 * privileges are taken. Most members prefer the psql Sachbearbeiter and fall back to the
 * AccessSachbearbeiter or to a neutral value when it is null. Selecting a firm through
 * ActiveFirmaId checks it against the lazily built AllowedFirmen and caches the Firma object and
 * its admin flag. Custom ISerializable code writes only the base fields, so OnDeserialized
 * reapplies ActiveFirmaId to rebuild the cached firm state. Permission checks hand this account
 * and its Groups to Privilege.GetEffectiveRights.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.Serialization;
using System.Security;
using System.Security.Principal;
using Vallalia.Common;
using Vallalia.Security;
using DrariRia;
using JetBrains.Annotations;

namespace Vallalia.Security
{
	/// <summary>
	/// Ein Benutzer der sich mit der Datenbank am Server verbunden hat. Instanzen dieser Klasse werden von der Klasse <see cref="LogonManager"/> erzeugt.
	/// </summary>
	[Serializable]
	public sealed class Account: IAccount, IEquatable<IAccount>, IPrivilegeHolder, IInternalAccount, ISerializable, ISupportMandantProtection
	{
		private readonly AccessSachbearbeiter accessSb;         //nicht null;
		private readonly Sachbearbeiter psqlSb;
		private readonly SecureString dbPassword;   //Das Passwort für die Datenbank
		private long activeFirmaId;
		/// <summary>
		/// Only assigned when a psql Sachbearbeiter exists; otherwise stays null and Groups yields
		/// nothing.
		/// </summary>
		private readonly InternalUserGroup[] groups;	//entspricht <see cref="Sachbearbeiter.Gruppen"/> (das DAL-Objekt)
		/// <summary>
		/// May be null; serialization and Equals both keep null distinct from an empty dictionary.
		/// </summary>
		private readonly SortedDictionary<long, IProtectedMandant> protectedMandanten;

		/// <summary>
		/// activeFirma, allowedFirmen and isAdminOfActiveFirma are not written by GetObjectData, so
		/// the setter runs again to rebuild them. A stored positive id that is no longer an active
		/// allowed firm throws AccessDeniedException here.
		/// </summary>
		[OnDeserialized]
		private void OnDeserialized(StreamingContext context)
		{
			ActiveFirmaId = activeFirmaId;
		}

		/// <summary>
		/// The groups argument is kept only together with a non-null psqlSb; without one,
		/// dbPassword, groups and psqlSb all remain null.
		/// </summary>
		internal Account([NotNull] AccessSachbearbeiter accessSb, Sachbearbeiter psqlSb, InternalUserGroup[] groups, SortedDictionary<long, IProtectedMandant> protectedMandanten)
		{
			if (accessSb == null) throw new ArgumentNullException("accessSb");

			this.accessSb = accessSb;
			this.protectedMandanten = protectedMandanten;

			if (psqlSb != null)
			{
				this.dbPassword = PsqlUserManager.GetSbPw(psqlSb.Kennung).ToSecureString();
				this.groups = groups;
				this.psqlSb = psqlSb;
			}
			
		}

		#region Non-public constructor for Serialization

		/// <summary>
		/// Keys must match those written in GetObjectData. The pmand array is turned back into a
		/// dictionary keyed by Id; a null array leaves protectedMandanten null, and a repeated Id
		/// makes SortedDictionary.Add throw.
		/// </summary>
		private Account(SerializationInfo info, StreamingContext context)
		{
			this.accessSb = (AccessSachbearbeiter)info.GetValue("accessSb", typeof(AccessSachbearbeiter));
			this.psqlSb = (Sachbearbeiter)info.GetValue("psqlSb", typeof(Sachbearbeiter));
			this.dbPassword = ((string)info.GetValue("pass", typeof(string))).ToSecureString();
			this.loginStatus = (PSQLStatus)info.GetValue("loginStatus", typeof(PSQLStatus));
			this.activeFirmaId = (long)info.GetValue("firma", typeof(long));
			this.groups = (InternalUserGroup[])info.GetValue("groups", typeof(InternalUserGroup[]));

			var p = (ProtectedMandant[])info.GetValue("pmand", typeof(ProtectedMandant[]));
			
			if (p != null)
			{
				this.protectedMandanten = new SortedDictionary<long, IProtectedMandant>();
				for (int i=0; i<p.Length; i++)
				{
					this.protectedMandanten.Add(p[i].Id, p[i]);
				}
			}			              
		}
		#endregion

		#region Serialization

		/// <summary>
		/// The SecureString password is written as a plain string so that the deserialization
		/// constructor can rebuild it from that string.
		/// </summary>
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			if (info == null) throw new ArgumentNullException("info");
			info.AddValue("accessSb", this.accessSb);
			info.AddValue("psqlSb", this.psqlSb);
			info.AddValue("pass", this.dbPassword.SecureStringToString());		//beim Serialsieren das Passwort auf String übertragen. Damit der Serialisierungsmechanismus (übergebene String) auch das einsetzen kann
			info.AddValue("loginStatus", this.loginStatus);
			info.AddValue("firma", this.activeFirmaId);
			info.AddValue("groups", this.groups);

			ProtectedMandant[] p;
			
			if (this.protectedMandanten == null) p = null;
			else
			{
				// The dictionary values are copied into a ProtectedMandant array, so each stored
				// value must actually be a ProtectedMandant or the copy throws
				// ArrayTypeMismatchException.
				p = new ProtectedMandant[this.protectedMandanten.Count];
				this.protectedMandanten.Values.CopyTo(p, 0);
			}
								
			info.AddValue("pmand", p);
		}
		#endregion

		

		public int SBNummer
		{
			get { return this.accessSb.Nummer; }
		}

		[ReadOnly(true)]
		public string Name
		{
			// Name is read-only in practice: the psql name wins when present, and the setter
			// always throws.
			get { return this.psqlSb != null ? psqlSb.NameVorname : accessSb.Name; }
			set { throw new NotSupportedException(); }
		}

		public override string ToString()
		{
			return this.Name;
		}
		
		/// <summary>
		/// Der Grund warum wir es noch akzeptieren Postgres Struktur direkt in der API zu verwenden: Damit man feststellen kann in welcher DB initialisiert wurde.
		/// </summary>
		private PSQLStatus loginStatus;
		public PSQLStatus LoginStatus
		{
			get { return loginStatus; }
			internal set { this.loginStatus = value; }
		}

		/// <summary>
		/// A positive id is accepted only if AllowedFirmen contains it; an id of zero or below
		/// clears the selection. Example: setting 0 sets activeFirma to null and the admin flag to
		/// false, while setting an id missing from AllowedFirmen throws and leaves all three fields
		/// unchanged.
		/// </summary>
		public long ActiveFirmaId
		{
			get { return activeFirmaId; }
			set
			{
				if (value > 0)
				{
					SBFirmen firma;
					
					if (this.AllowedFirmen != null && this.AllowedFirmen.TryGetValue(value, out firma))
					{
						this.activeFirmaId = value;
						this.activeFirma = firma.Firma;
						this.isAdminOfActiveFirma = firma.IsAdmin;
					}
					else throw new AccessDeniedException("Zugriff auf die Firma mit der Id " + value + " verweigert.");
				}
				else
				{
					this.activeFirmaId = value;
					this.activeFirma = null;
					this.isAdminOfActiveFirma = false;
				}
			}
		}

		[NonSerialized]
		private Firma activeFirma;
		public Firma ActiveFirma
		{
			get { return activeFirma; }
		}

		/// <summary>
		/// Checks run from cheap to costly: type, active firm, access number, then psql identity,
		/// rights blob bytes, groups by Id and privileges, and finally the protected mandants by
		/// key and PassHash. When both accounts share the same psqlSb reference, including both
		/// null, the result is true without comparing groups or mandants.
		/// </summary>
		public bool Equals(IAccount other)
		{
			if (other == null) return false;
			if (ReferenceEquals(this, other)) return true;

			Account myType = other as Account;
			if (myType == null) return false;
			if (this.ActiveFirmaId != other.ActiveFirmaId) return false;
			if (this.accessSb.Nummer != myType.accessSb.Nummer) return false;
			if (this.psqlSb == myType.psqlSb) return true;
			if (this.psqlSb == null || myType.psqlSb == null) return false;
			if (this.psqlSb.Id != myType.psqlSb.Id) return false;

			byte[] blob = this.psqlSb.RightsBlob;
			byte[] otherBlob = myType.psqlSb.RightsBlob;
			if (blob == otherBlob) return true;
			if (blob == null || otherBlob == null || blob.Length != otherBlob.Length) return false;
			for (int i = 0; i < blob.Length; i++)
			{
				if (blob[i] != otherBlob[i]) return false;
			}

			var myGroups = new List<IGroup>(this.Groups);
			var otherGroups = new List<IGroup>(other.Groups);
			if (myGroups.Count != otherGroups.Count) return false;
			foreach (IGroup myGroup in myGroups)
			{
				// Groups are matched by Id rather than by position, so the same groups in a
				// different order still count as equal.
				IGroup otherGroup = otherGroups.Find(x => x.Id == myGroup.Id);
				if (otherGroup == null || !GroupComparer.IdAndPrivileges.Equals(myGroup, otherGroup)) return false;
			}

			SortedDictionary<long, IProtectedMandant> myMandanten = ((ISupportMandantProtection)this).ProtectedMandanten;
			SortedDictionary<long, IProtectedMandant> otherMandanten = ((ISupportMandantProtection)other).ProtectedMandanten;
			// Equal only if both dictionaries are null; one null and one present means different.
			if (myMandanten == null || otherMandanten == null) return myMandanten == otherMandanten;
			if (myMandanten.Count != otherMandanten.Count) return false;
			foreach (KeyValuePair<long, IProtectedMandant> pair in myMandanten)
			{
				IProtectedMandant otherMandant;
				if (!otherMandanten.TryGetValue(pair.Key, out otherMandant)) return false;
				if (!ArrayHelper.Equals(pair.Value.PassHash, otherMandant.PassHash)) return false;
			}
			return true;
		}
		
		
		/// <summary>
		/// Gibt den <see cref="Sachbearbeiter"/> des aktuellen <see cref="Account"/> zurück.
		/// </summary>
		/// <seealso cref="IUser"/>
		internal Sachbearbeiter PsqlSachbearbeiter
		{
			get { return psqlSb; }
		}

		[NonSerialized]
		private FirmaDatenCollection<SBFirmen> allowedFirmen;
		/// <summary>
		/// Nur die Firmen, die der Sachbearbeiter sehen darf. Und nur die Aktiven.
		/// </summary>
		public FirmaDatenCollection<SBFirmen> AllowedFirmen
		{
			// Built once and cached. The psql firm list is sorted by firm number in place before
			// its active entries are copied. Without a psql Sachbearbeiter the collection is
			// empty, so any positive ActiveFirmaId is rejected.
			get
			{
				if (allowedFirmen == null)
				{
					if (psqlSb == null) allowedFirmen = new FirmaDatenCollection<SBFirmen>();
					else
					{
						
						psqlSb.Firmen.SortByFirmenNr();
						allowedFirmen = new FirmaDatenCollection<SBFirmen>(psqlSb.Firmen.Aktive);
					}
				}
				
				return allowedFirmen;
			}
		}

		/// <summary>
		/// Gibt das <see cref="AccessSachbearbeiter"/>-Objekt des aktueller <see cref="Account"/> zurück.
		/// </summary>
		/// <seealso cref="IUser"/>
		internal AccessSachbearbeiter AccessSachbearbeiter
		{
			get { return accessSb; }
		}

		/// <summary>
		/// Über diese Methode kann ein neues Passworth gesetzt werden.(verwendet bei ChangePassword)
		/// Die Speicherung des Hashs in der Datenbank muss außer halb von der Klasse Account mit der Speicherung des gesamten Objekts 
		/// auf die Datenbank geschehen (<see cref="LogonManager.SaveChanges"/>.
		/// </summary>
		internal void SetPasswordhash(string newHash)
		{
			// Changes only the in-memory AccessSachbearbeiter; persisting it is left to the
			// caller.
			this.accessSb.PasswordHash = newHash;
		}

		internal string PasswordHash
		{
			get { return accessSb.PasswordHash; }
			set { accessSb.PasswordHash = value; }
		}

		object IAccount.ActiveFirma
		{
			get { return this.activeFirma; }
		}

		public bool IsAusgeschieden
		{
			// Retired if the access record says so or the psql record is marked deleted.
			get { return this.accessSb.IsAusgeschieden || (this.psqlSb != null && this.psqlSb.Geloescht); }
		}

		public bool IsKanzleiInhaber
		{
			get { return this.accessSb.IsKanzleiInhaber; }
		}

		public bool IsTeamLeiter
		{
			get { return this.accessSb.IsTeamLeiter; }
		}

		[NonSerialized]
		private bool isAdminOfActiveFirma;
		public bool IsAdminOfActiveFirma
		{
			// A super admin counts as admin of the active firm even when no firm is selected.
			get { return this.isAdminOfActiveFirma || this.IsSuperAdmin; }
		}

		public bool IsAdminOfFirma(long firmaId)
		{
			if (this.psqlSb == null) return false;
			return this.psqlSb.IsAdminOfFirma(firmaId);
		}

		public SecurityIdentifier BoundToSid
		{
			get { return psqlSb == null ? null : psqlSb.BoundToSID; }
		}

		bool IAccount.IsBoundToWindowsUser
		{
			get { return this.BoundToSid != null; }
		}

		System.Collections.IEnumerable IAccount.AllowedFirmen
		{
			get { return this.AllowedFirmen; }
		}

		/// <summary>
		/// Each SBFirmen is cast through object, so T must be SBFirmen or a type it converts to by
		/// reference; any other T throws InvalidCastException on the first element.
		/// </summary>
		List<T> IAccount.GetAllowedFirmen<T>()
		{
			var res = new List<T>();
			if (this.AllowedFirmen != null)
			{
				foreach (SBFirmen firma in this.AllowedFirmen)
				{
					res.Add((T)(object)firma);
				}
			}
			return res;
		}

		/// <summary>
		/// Prüft ob der Sachbearbeiter ein SuperAdmin ist.
		/// </summary>
		public bool IsSuperAdmin
		{
			get { return this.psqlSb != null && psqlSb.IsAdmin; }
		}

		[Browsable(false)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public IEnumerable<IGroup> Groups
		{
			// Lazy iterator over the array stored at construction; yields nothing when groups is
			// null.
			get
			{
				if (groups != null)
				{
					foreach (var g in groups)
					{
						yield return g;
					}
				}
			}
		}

		/// <summary>
		/// firmaId, objectId and bereichNr are passed unchanged to Privilege.GetEffectiveRights,
		/// which returns the decision and the reason that is traced.
		/// </summary>
		public bool CheckPermission(Privilege privilege, long firmaId, long objectId, int bereichNr)
		{
			if (privilege == null) throw new ArgumentNullException("privilege");
		
			string reason;
			// Allowed and Read both count as granted; any other state denies. Each decision is
			// traced together with its reason.
			switch (Privilege.GetEffectiveRights(this, this.Groups, privilege, firmaId, objectId, bereichNr, out reason))
			{
				case AccessState.Allowed:
				case AccessState.Read:
			    	Trace.TraceInformation("Berechtigung {0} für {1} erteilt: {2}",privilege.FullName,this,reason);
			    	return true;
				default:
					Trace.TraceInformation("Berechtigung {0} für {1} verweigert: {2}", privilege.FullName, this, reason);
					return false;
			}
		}

		/// <summary>
		/// Diese Eigenschaft gibt immer <b>null</b> zurück, da dieser Typ nicht ASP unterstützt.
		/// </summary>
		object IAccount.ASPUser
		{
			get { return null; }
		}

		object IAccount.Sachbearbeiter
		{
			get { return this.psqlSb; }
		}

		string IInternalAccount.DbUserName
		{
			// Returns null without a psql Sachbearbeiter or with an empty Kennung; otherwise the
			// fixed prefix is followed by the Kennung in lowercase hyphenated "D" form, which is
			// 36 characters in an 8-4-4-4-12 grouping.
			get { return this.psqlSb == null ? null : this.psqlSb.Kennung == Guid.Empty ? null : "hmdma" + this.psqlSb.Kennung.ToString("D").ToLower(); }
		}

		string IInternalAccount.PasswordHash
		{
			get { return this.PasswordHash; }
		}

		SecureString IInternalAccount.DbPassword
		{
			get { return this.dbPassword; }
		}

		bool IPrivilegeHolder.HasRole
		{
			// A role counts only while the psql Sachbearbeiter exists, has a role and is not
			// deleted.
			get { return this.psqlSb != null && this.psqlSb.HasRole && !this.psqlSb.Geloescht; }
		}

		AccessState IPrivilegeHolder.GetPrivilege(PrivilegeKey key)
		{
			// Without a psqlSb, every privilege key yields Allowed.
			return this.psqlSb == null ? AccessState.Allowed : this.psqlSb.GetPrivilege(key);
		}

		PrivilegeCollection IPrivilegeHolder.Privileges
		{
			// Null rather than an empty collection when no psql Sachbearbeiter exists.
			get { return this.psqlSb == null ? null : this.psqlSb.Privileges; }
		}

		#region Mandant ProtectedMandant

		SortedDictionary<long, IProtectedMandant> ISupportMandantProtection.ProtectedMandanten
		{
			// Exposes the stored dictionary itself, so changes made by a caller change this
			// account's state and its Equals result.
			get { return protectedMandanten; }
		}

		#endregion Mandant ProtectedMandant
	}
}
