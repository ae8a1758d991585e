/*
 * Wraps an ASPUser so it can serve as an account in the security layer. The constructor takes the
 * user and its groups and fetches the database password by the user's Kennung, keeping it as a
 * SecureString. Name, SID, privileges and database user name come from the wrapped user, while
 * most other account queries return fixed values: no SB number, never admin, no allowed Firmen,
 * login status Ok. Permission checks pass this account and its groups to
 * Privilege.GetEffectiveRights, and a Granted or Conditional result counts as allowed.
 * Serialization writes and reads the same three keys: aspUser, pass and groups.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security;
using System.Security.Principal;
using Vallalia.Common;
using Vallalia.Photosatz.UI.Media;
using Vallalia.Security.ASP;
using DrariRia;

namespace Vallalia.Security
{
  sealed class AspAccount
    : IAccount
    , IEquatable<IAccount>
    , IPrivilegeHolder, IInternalAccount
  {
    readonly ASPUser aspUser;
    readonly SecureString dbPassword;

    /// <summary>
    /// Stays null when no groups are given, and Groups then yields nothing.
    /// </summary>
    List<UserGroup> groups;

    internal AspAccount(ASPUser user, IEnumerable<IGroup> groups)
    {
      if (user == null)
        throw new ArgumentNullException("user");

      this.aspUser = user;

      // The password is looked up once, here, and kept for the object's lifetime, since the field
      // is readonly.
      dbPassword = PsqlUserManager.GetAspPw(user.Kennung).ToSecureString();

      if (groups != null) {
        this.groups = new List<UserGroup>();
        // The foreach casts each IGroup to UserGroup, so an element of any other type throws
        // InvalidCastException.
        foreach (UserGroup grp in groups)
          this.groups.Add(grp);
      }
    }

    /// <summary>
    /// Used for deserialization; the key names must match those written in GetObjectData.
    /// </summary>
    AspAccount(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
    {
      aspUser = (ASPUser)info.GetValue("aspUser", typeof(ASPUser));
      dbPassword = ((string)info.GetValue("pass", typeof(string))).ToSecureString();

      UserGroup[] ugs = (UserGroup[])info.GetValue("groups", typeof(UserGroup[]));
      // A null array restores groups as null, the same state as constructing with null groups.
      if (ugs != null)
        groups = new List<UserGroup>(ugs);
    }

    public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
    {
      if (info == null)
        throw new ArgumentNullException("info");

      info.AddValue("aspUser", aspUser);
      info.AddValue("pass", dbPassword.SecureStringToString());
      // Null groups are stored as null rather than an empty array, so a round trip keeps that
      // state.
      info.AddValue("groups", groups == null ? null : groups.ToArray());
    }

    #region IAccount
    public int SBNummer
    {
      get { return 0; }
    }
    [System.ComponentModel.ReadOnly(true)]
    public string Name
    {
      get
      {
        return aspUser.Anzeigename;
      }
      set
      {
        throw new NotSupportedException();
      }
    }
    public override string ToString()
    {
      return Name;
    }
    public PSQLStatus LoginStatus { get { return PSQLStatus.Ok; } }

    Firma activeFirma;
    public Firma ActiveFirma { get { return activeFirma; } internal set { activeFirma = value; } }
    long IAccount.ActiveFirmaId
    {
      get
      {
        // Returns 0 while no Firma has been set through the internal setter.
        return activeFirma == null ? 0 : activeFirma.Id;
      }
      set
      {
        throw new NotSupportedException("Ein ASP-Benutzer kann nicht die aktuelle Firma wechseln.");
      }
    }
    object IAccount.ActiveFirma { get { return activeFirma; } }

    public bool Equals(IAccount other)
    {
      if (other == null) return false;

      if (ReferenceEquals(this, other))
        return true;

      // Only another AspAccount can be equal; for example, two instances wrapping users with Id 7
      // compare equal.
      var _other = other as AspAccount;
      if (_other == null) return false;

      if (aspUser != null && _other.aspUser != null) {
        return aspUser.Id == _other.aspUser.Id;
      }
      return false;
    }

    [Obsolete("Wo wird das gebraucht?", false)]
    public bool CheckPermission(Privilege privilege, PrivilegeKey key)
    {
      string restrictionInfo;

      var mut = Privilege.GetEffectiveRights(this, Groups, privilege,
        key.FirmaId, key.ObjectId, key.Vorgangsbereich,
        out restrictionInfo);

      // Conditional access counts as permitted here, and restrictionInfo is discarded.
      switch (mut) {
        case AccessState.Granted:
        case AccessState.Conditional:
          return true;
        default:
          return false;
      }
    }

    public PrivilegeCollection Privileges { get { return aspUser.Privileges; } }

    public bool IsAusgeschieden { get { return false; } }

    public bool IsKanzleiInhaber { get { return false; } }
    public bool IsTeamLeiter { get { return false; } }
    public bool IsAdminOfActiveFirma { get { return false; } }
    bool IAccount.IsAdminOfFirma(long FirmaId) { return false; }

    public SecurityIdentifier BoundToSid { get { return new SecurityIdentifier(aspUser.SID); } }

    bool IAccount.IsBoundToWindowsUser { get { return true; } }

    IEnumerable IAccount.AllowedFirmen
    {
      get
      {
        // yield break makes the sequence empty on every enumeration.
        yield
        break;

      }
    }
    List<T> IAccount.GetAllowedFirmen<T>()
    {
      return new List<T>();
    }

    public bool IsSuperAdmin { get { return false; } }
    public IEnumerable<IGroup> Groups
    {
      get
      {
        // The iterator runs lazily, so it reads the groups list as it is when enumerated, not when
        // the property is read.
        if (groups != null)
          foreach (UserGroup group in groups)
            yield return group;
      }
    }

    public bool CheckPermission(Privilege privilege, long firmaId, long objectId, int bereichNr)
    {
      string restrictionInfo;

      var mut = Privilege.GetEffectiveRights(this, Groups, privilege,
        firmaId, objectId, bereichNr, out restrictionInfo);

      switch (mut) {
        case AccessState.Granted:
        case AccessState.Conditional:
          return true;
        default:
          return false;
      }
    }
    object IAccount.ASPUser { get { return aspUser; } }
    object IAccount.Sachbearbeiter { get { return null; } }

    string IInternalAccount.DbUserName
    {
      get
      {
        Guid guid = aspUser.Kennung;
        // An empty Kennung yields no database user name at all.
        if (guid == Guid.Empty) return null;

        // The "D" format gives the 36-character hyphenated form, lowercased and appended to the
        // fixed prefix.
        return "hmdasp" + guid.ToString("D").ToLower();
      }
    }
    string IInternalAccount.PasswordHash
    {
      get { return null; }
    }
    SecureString IInternalAccount.DbPassword
    {
      get { return dbPassword; }
    }

    #endregion

    #region IPrivilegeHolder member
    bool IPrivilegeHolder.HasRole
    {
      get
      {
        return true;
      }
    }
    /// <summary>
    /// Privilege lookup is delegated entirely to the wrapped user.
    /// </summary>
    AccessState IPrivilegeHolder.GetPrivilege(PrivilegeKey key)
    {
      return aspUser.GetPrivilege(key);
    }
    #endregion
  }
}
