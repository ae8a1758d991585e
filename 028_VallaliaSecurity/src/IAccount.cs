using System.Collections;
using System.Collections.Generic;
using System.Security.Principal;

namespace Vallalia.Security {
  /// <summary>Account within the Vallalia authorization system.</summary>
  public interface IAccount : System.IEquatable<IAccount>, IPrivilegeHolder {
    /// <summary>Accounts unique number. This is the VallaliaSachbearbeiter as config in Central</summary> 
    int SBNummer { get; }

    /// <summary>Currently active firma.</summary>
    long ActiveFirmaId { get; set; }

    /// <summary>Returns the FIRMA entity object of active firma</summary>
    object ActiveFirma { get; }

    /// <summary>
    /// Firmen the account may work in, untyped; GetAllowedFirmen returns the same set cast to the
    /// entity type the caller supplies.
    /// </summary>
    IEnumerable AllowedFirmen { get; }
    List<T> GetAllowedFirmen<T>();
    /// <summary>
    /// Role flags are read-only here; how they widen CheckPermission is left to the implementing
    /// account.
    /// </summary>
    bool IsSuperAdmin { get; }
    bool IsKanzleiInhaber { get; }
    bool IsTeamLeiter { get; }

    /// <summary>True, when account is bound to a windows user. Must be checked by login process. Can override the auto login process delivered by windows</summary>
    bool IsBoundToWindowsUser { get; }

    /// <summary>true, wenn SB ausgeschieden ist und der Benutzeraccount nicht mehr zum Einloggen benutzt werden kann</summary>
    bool IsAusgeschieden { get; }

    /// <summary>Returns all gruops, the user is a member of</summary>
    IEnumerable<IGroup> Groups { get; }


    /// <summary>
    /// Returns true when user has privilege for current work.
    /// </summary>
    /// <param name="privilege">Access bits</param>
    /// <param name="firmaId">Current firma</param>
    /// <param name="objectId">Current data object</param>
    /// <param name="bereichNr">Current protection zone. 0 to 7 (zero based)</param>
    /// <returns>true when user has privilege</returns>
    bool CheckPermission(Privilege privilege, long firmaId, long objectId, int bereichNr);

    /// <summary>Status of the last login</summary>
    PSQLStatus LoginStatus { get; }

    /// <summary>True, when account has a windows sid bound that windows sid will be checked at login process. That is useful for autologin processes</summary>
    SecurityIdentifier BoundToSid { get; }

    /// <summary>All known propertys can be fetched with Value(name) e.g. Sbname</summary>
    object ASPUser { get; }

    /// <summary>
    /// Untyped entity object for the employee behind this account, matching SBNummer.
    /// </summary>
    object Sachbearbeiter { get; }

    /// <summary>
    /// Shorthand for IsAdminOfFirma with ActiveFirmaId, so it changes whenever the active firma is
    /// switched.
    /// </summary>
    bool IsAdminOfActiveFirma { get; }
    /// <summary>
    /// Admin rights are held per firma, so an account can be admin in one firma and an ordinary
    /// user in another.
    /// </summary>
    bool IsAdminOfFirma(long FirmaId);
  }
}
