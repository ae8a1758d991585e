/*
 * Defines exception types for install-drive and access errors, two built-in accounts that grant
 * every permission, an entity comparer, a protected Mandant record, and AuthContext. AuthContext
 * is a process-wide, lock-guarded store that records which account is logged in for each
 * installation drive, plus a thread-static account for web mode. Authentication modules whose
 * assembly passes AssemblyAuthorizer register callbacks and store accounts through
 * SetAuthenticatedUser. GetAuthenticatedUser looks the drive up and, when asked to log in, runs
 * those callbacks and then repeats the lookup, so a callback must store the account for it to be
 * found. CheckPermission resolves the account this way and then evaluates rights through
 * Privilege.GetEffectiveRights.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using System.Security.Principal;
using Vallalia.Security;
using Vallalia.Security.Diagnostics;
using Vallalia.Security.Properties;

//################################################                                      Installation                                 ####################################################

namespace Vallalia
{
/// <summary>
/// Thrown when programs from two drives share one data directory. The two-drive constructor builds
/// a fixed German message that names both drives and the directory.
/// </summary>
[Serializable]
public class DuplicateInstallDriveException : InvalidOperationException
{
public DuplicateInstallDriveException(string drive1, string drive2, string dataDir)
: base(String.Format("Es wurden vallalia-Programme vom Laufwerk {0} und {1} gestartet. Auf beiden Laufwerken ist als Datenverzeichnis {2} angegeben.\r\n", drive1, drive2, dataDir)
+ "Diese Konstellation wird nicht unterstützt. Überprüfen Sie bitte die beiden Installationen.")
{ }

public DuplicateInstallDriveException(string message)
: base(message)
{ }

protected DuplicateInstallDriveException(SerializationInfo info, StreamingContext context)
: base(info, context)
{ }
}

[Serializable]
public class InvalidInstallDriveException : ArgumentException
{
public InvalidInstallDriveException(string message, string paramName)
: base(message, paramName)
{ }

protected InvalidInstallDriveException(SerializationInfo info, StreamingContext context)
: base(info, context)
{ }
}

}//namespace Vallalia

//################################################                               Authorization                        ####################################################

namespace Vallalia.Security
{
/// <summary>
/// The parameterless constructor supplies a fixed German "access denied" message. CheckPermission
/// and the credential lookups throw this type.
/// </summary>
[Serializable]
public class AccessDeniedException : ApplicationException
{
public AccessDeniedException()
: base("Zugriff verweigert.")
{ }

public AccessDeniedException(string message):base(message)
{ }

protected AccessDeniedException(SerializationInfo info, StreamingContext context)
: base(info, context)
{ }
}
}//namespace Vallalia.Security

//################################################  Context  ###################################################

namespace Vallalia.Security
{

/// <summary>
/// Privately constructed singleton, reachable only through Alternate. Every admin flag and
/// CheckPermission return true, but SBNummer, ActiveFirma, the IPrivilegeHolder members other than
/// Privileges, and the ActiveFirmaId setter throw NotSupportedException. Code that reads identity
/// data from this account therefore fails.
/// </summary>
[Serializable]
[System.ComponentModel.ImmutableObject(true)]
public class AdminAccount : IAccount, IEquatable<IAccount>, IPrivilegeHolder
{
public static readonly AdminAccount Alternate = new AdminAccount();

private AdminAccount()
{ }

#region public IAccount Member

int IAccount.SBNummer
{
get { throw new NotSupportedException(); }
}

/// <summary>
/// Reading gives 0; assigning throws.
/// </summary>
long IAccount.ActiveFirmaId
{
get
{
return 0;
}
set
{
throw new NotSupportedException();
}
}

object IAccount.ActiveFirma
{
get { throw new NotSupportedException(); }
}

System.Collections.IEnumerable IAccount.AllowedFirmen
{
get
{
yield break;
}
}

List<T> IAccount.GetAllowedFirmen<T>()
{
return new List<T>();
}

bool IAccount.IsSuperAdmin
{
get { return true; }
}

bool IAccount.IsKanzleiInhaber
{
get { return true; }
}

bool IAccount.IsTeamLeiter
{
get { return true; }
}

bool IAccount.IsAdminOfActiveFirma
{
get { return true; }
}

bool IAccount.IsAdminOfFirma(long FirmaId)
{
return true;
}

SecurityIdentifier IAccount.BoundToSid
{
get { return null; }
}

bool IAccount.IsBoundToWindowsUser
{
get { return false; }
}

bool IAccount.IsAusgeschieden
{
get { return false; }
}

IEnumerable<IGroup> IAccount.Groups
{
get { yield break; }
}

bool IAccount.CheckPermission(Privilege privilege, long firmaId, long objectId, int bereichNr)
{
return true;
}

PSQLStatus IAccount.LoginStatus
{
get { return PSQLStatus.Ok; }
}

object IAccount.Sachbearbeiter
{
get { return null; }
}

object IAccount.ASPUser
{
get { return null; }
}
#endregion

#region IEquatable<IAccount>
/// <summary>
/// Reference comparison, so only the Alternate instance equals itself.
/// </summary>
bool IEquatable<IAccount>.Equals(IAccount other)
{
return (object)this == (object)other;
}
#endregion

#region public IPrivilegeHolder Member
string IPrivilegeHolder.Name
{
get { throw new NotSupportedException(); }
}

bool IPrivilegeHolder.HasRole
{
get { throw new NotSupportedException(); }
}

AccessState IPrivilegeHolder.GetPrivilege(PrivilegeKey key)
{
throw new NotSupportedException();
}

PrivilegeCollection IPrivilegeHolder.Privileges
{
get { return null; }
}
#endregion
}
}

//#########################################            Account Comparer            #######################################

namespace Vallalia.Security
{
/// <summary>
/// Sorts entities either by name alone or by a fixed type rank and then by name. Both modes compare
/// names with the current culture. The class is used only through the two shared instances.
/// </summary>
public class EntityComparer : IComparer<IEntity>
{
public static readonly EntityComparer ByName = new EntityComparer(CompareModes.Name);
public static readonly EntityComparer ByTypeAndName = new EntityComparer(CompareModes.TypeAndName);

/// <summary>
/// An entity's index in this array is its sort rank, so groups come before Sachbearbeiter, and
/// Sachbearbeiter come before web and ASP users.
/// </summary>
private static readonly AccountType[] TypeOrder = new AccountType[] { AccountType.BuiltInGroup, AccountType.CustomGroup, AccountType.Sachbearbeiter, AccountType.DisabledSachbearbeiter, AccountType.WebUser, AccountType.AspUser, AccountType.None };

EntityComparer.CompareModes mode;

private EntityComparer(CompareModes mode)
{
this.mode = mode;
}

/// <summary>
/// Both arguments are dereferenced for Name, so neither may be null.
/// </summary>
public int Compare(IEntity x, IEntity y)
{
switch(mode)
{
case CompareModes.Name:
return String.Compare(x.Name,y.Name,StringComparison.CurrentCulture);

case CompareModes.TypeAndName:
// Example: CustomGroup has rank 1 and Sachbearbeiter has rank 2, so the result is -1 and the group
// sorts first whatever the names are.
int diff = GetOrdinal(x.EntityType).CompareTo(GetOrdinal(y.EntityType));

if(diff != 0)
return diff;

return String.Compare(x.Name,y.Name,StringComparison.CurrentCulture);

default:
throw new NotSupportedException();
}
}

/// <summary>
/// Types missing from TypeOrder get -1 and therefore sort ahead of BuiltInGroup.
/// </summary>
private static int GetOrdinal(AccountType type)
{
for(int i = 0; i < TypeOrder.Length; i++)
if(TypeOrder[i] == type)
return i;

return -1;
}

/// <summary>
/// Numbering starts at 2, so the default value 0 is not a member and would reach the throwing
/// default branch in Compare.
/// </summary>
enum CompareModes
{
Name = 2,
TypeAndName
}
}
}

//################################################               InternalProtectedMandant                  ####################################################

namespace Vallalia.Security
{
/// <summary>
/// Holds a Mandant's id, number, name and password hash, all fixed at construction. The hash array
/// is stored as passed. FirmaIds is assigned afterwards from inside the assembly and is null until
/// then.
/// </summary>
[Serializable]
[System.Diagnostics.DebuggerDisplay("Id {Id}, {Nummer} {Name}")]
class ProtectedMandant : IProtectedMandant
{

public ProtectedMandant(long id, int nummer, string name, Byte[] hash)
{
Id = id;
Nummer = nummer;
Name = name;
PassHash = hash;
}

public long Id
{
get;
private set;
}

public int Nummer
{
get;
private set;
}

public string Name
{
get;
private set;
}

public byte[] PassHash
{
get;
private set;
}

public long[] FirmaIds
{
get;
internal set;
}
}
}//namespace

namespace Vallalia.Security
{
/// <summary>
/// Singleton fallback account, reachable only through Default, with SBNummer 1. It allows every
/// privilege, and its LoginStatus is Unconfigured. As a result, AuthContext.CheckPermission grants
/// access without evaluating rights, and GetDbCred throws InvalidOperationException. Unlike
/// AdminAccount, IsAdminOfFirma returns false.
/// </summary>
[Serializable]
[System.ComponentModel.ImmutableObject(true)]
[System.Diagnostics.DebuggerDisplay("{Name}")]
public sealed class StandardSachbearbeiter : IAccount, IEquatable<IAccount>, IPrivilegeHolder, IInternalAccount
{
private StandardSachbearbeiter() //singleton
{ }

public int SBNummer
{ get { return 1; } }

public string Name
{ get { return "Standardsachbearbeiter"; } }


/// <summary>
/// ActiveFirmaId always reads -1, and the setter silently ignores any value.
/// </summary>
long IAccount.ActiveFirmaId
{ get { return -1; } set { } }

object IAccount.ActiveFirma
{ get { return null; } }

System.Collections.IEnumerable IAccount.AllowedFirmen
{
get
{
yield break;
}
}

List<T> IAccount.GetAllowedFirmen<T>()
{
return new List<T>();
}

public bool IsSuperAdmin
{ get { return true; } }

public bool IsKanzleiInhaber
{ get { return true; } }

public bool IsTeamLeiter
{ get { return true; } }

public bool IsAdminOfActiveFirma
{ get { return true; } }

bool IAccount.IsAdminOfFirma(long FirmaId)
{ return false; }

SecurityIdentifier IAccount.BoundToSid
{ get { return null; } }

bool IAccount.IsBoundToWindowsUser
{ get { return false; } }

bool IAccount.IsAusgeschieden
{ get { return false; } }

IEnumerable<IGroup> IAccount.Groups
{
get { yield break; }
}

bool IAccount.CheckPermission(Privilege privilege, long firmaId, long objectId, int bereichNr)
{
return true;
}

PSQLStatus IAccount.LoginStatus
{ get { return PSQLStatus.Unconfigured; } }

object IAccount.ASPUser
{ get { return null; } }

object IAccount.Sachbearbeiter
{ get { return null; } }

#region IEquatable<IAccount>
/// <summary>
/// Equality is by type, which matches identity here because the private constructor leaves Default
/// as the only instance.
/// </summary>
bool IEquatable<IAccount>.Equals(IAccount other)
{
return other is StandardSachbearbeiter;
}
#endregion

bool IPrivilegeHolder.HasRole
{ get { return true; } }

AccessState IPrivilegeHolder.GetPrivilege(PrivilegeKey key)
{
return AccessState.Allowed;
}

PrivilegeCollection IPrivilegeHolder.Privileges
{ get { return null; } }

string IInternalAccount.PasswordHash
{ get { return string.Empty; } }

string IInternalAccount.DbUserName
{ get { return "hmdalternate"; } }

/// <summary>
/// Reading DbPassword throws, so any credential lookup that reaches this account's password fails.
/// </summary>
System.Security.SecureString IInternalAccount.DbPassword
{ get { throw new NotSupportedException(); } }

public static readonly StandardSachbearbeiter Default = new StandardSachbearbeiter();
}
}

//################################################              Authentication                       ####################################################

namespace  Vallalia.Security
{

/// <summary>
/// Only one AuthContext instance exists, in the static field. It carries the fixed authentication
/// mode and the per-drive account table. Every other member is static.
/// </summary>
public class AuthContext
{
private readonly AuthenticationMode mode;
/// <summary>
/// Maps a drive to a two-element array: [0] is the import/standard firma id as a long, and [1] is
/// the IAccount. The dictionary is created on first store, and its keys ignore case.
/// </summary>
Dictionary<string,object[]> users;
/// <summary>
/// Multicast delegate holding the registered login callbacks. It is null when none are registered.
/// </summary>
static AuthenticationCallback callbacks;
static AuthContext instance;

/// <summary>
/// Each thread sees its own web user, and the value is null on threads that never set it.
/// </summary>
[ThreadStatic]
static IAccount webUser;

private AuthContext(AuthenticationMode mode)
{
this.mode = mode;
}

/// <summary>
/// Returns null when nothing has been stored yet or the drive is unknown.
/// </summary>
private IAccount GetAuthenticatedAccount(string laufwerk)
{
if(users == null)
return null;

object[] pair;
if(users.TryGetValue(laufwerk,out pair))
return (IAccount)pair[1];

return null;
}

private long GetImportFirmaId(string laufwerk)
{
if(users == null)
return 0;

object[] pair;
if(users.TryGetValue(laufwerk,out pair))
return (long)pair[0];

return 0;
}

/// <summary>
/// A negative importFirmaId keeps the id already stored for the drive. For example, if "C:" holds 5
/// and this is called with -1, the entry keeps 5 and only the account changes. A new table or an
/// unknown drive stores the negative value as is.
/// </summary>
private void SetAuthenticatedAccount(string laufwerk, long importFirmaId, IAccount account)
{
if(users == null)
users = new Dictionary<string,object[]>(StringComparer.OrdinalIgnoreCase);
else if(importFirmaId < 0)
{
object[] pair;
if(users.TryGetValue(laufwerk,out pair))
importFirmaId = (long)pair[0];
}

users[laufwerk] = new object[2] { importFirmaId, account };
}

/// <summary>
/// Reading does not create the instance and reports ClassicSachbearbeiter until one exists. The
/// first assignment fixes the mode; assigning the same value again does nothing, and assigning a
/// different value throws.
/// </summary>
public static AuthenticationMode Mode
{
get
{
lock(syncRoot){

if(instance == null)
return AuthenticationMode.ClassicSachbearbeiter;

return instance.mode;
}
}

set
{
lock(syncRoot){

if(instance == null)
instance = new AuthContext(value);

else if(instance.mode != value)
throw new InvalidOperationException("Authentifizierungsmodus wurde bereits festgelegt und kann nicht geändert werden.");
}
}
}

/// <summary>
/// Only the two classic modes are served; any other mode throws. When no instance exists, login
/// callbacks run with ClassicSachbearbeiter only if doLogin is set. If the drive still has no
/// account, callbacks run again with the current Mode and the table is read once more. This means
/// one call can invoke the callbacks twice.
/// </summary>
public static IAccount GetAuthenticatedUser(string laufwerk, bool doLogin)
{
CheckLaufwerk(laufwerk);

lock(syncRoot){

if(instance == null)
if(doLogin){

if(!RunLoginCallbacks(laufwerk,AuthenticationMode.ClassicSachbearbeiter))
return null;

}else
return null;

AuthenticationMode mode = instance.mode;

switch(mode)
{
case AuthenticationMode.ClassicSachbearbeiter:
case AuthenticationMode.ClassicFileFallback:
{
IAccount account = instance.GetAuthenticatedAccount(laufwerk);

if(account != null)
return account;
}
break;

default: throw new InvalidOperationException(Properties.Strings.WrongAuthenticationMode);
}
}

//After authentication...
//...from external or built-in source...
if(doLogin)
if(RunLoginCallbacks(laufwerk,Mode))
lock(syncRoot)
return instance.GetAuthenticatedAccount(laufwerk);

// Reached when doLogin is false or no callback reported success.
return null;
}

/// <summary>
/// Valid only in web mode. Returns the account stored by the current thread.
/// </summary>
public static IAccount GetAuthenticatedUser()
{
if(Mode != AuthenticationMode.WebUser)
throw new InvalidOperationException("Falscher Authentifizierungsmodus.");

return webUser;
}

/// <summary>
/// Passes doLogin as false, so this check never triggers login callbacks.
/// </summary>
public static bool IsSuperAdminLoggedIn(string laufwerk)
{
IAccount account = GetAuthenticatedUser(laufwerk,false);
return account != null && account.IsSuperAdmin;
}

/// <summary>
/// Returns 0 when no instance exists or the drive has no entry.
/// </summary>
public static long GetStandardFirmaId(string laufwerk)
{
CheckLaufwerk(laufwerk);

lock(syncRoot){

if(instance == null)
return 0;

switch(instance.mode)
{
case AuthenticationMode.ClassicSachbearbeiter:
case AuthenticationMode.ClassicFileFallback:
return instance.GetImportFirmaId(laufwerk);

default: throw new InvalidOperationException(Properties.Strings.WrongAuthenticationMode);
}
}
}

/// <summary>
/// The mode is validated before the lock is taken, and the calling assembly must pass
/// AssemblyAuthorizer. If the stored mode differs, a fresh instance replaces the old one, dropping
/// the accounts of every drive. Unlike the Mode setter, this path changes the mode without
/// throwing.
/// </summary>
public static void SetAuthenticatedUser(AuthenticationMode mode, string laufwerk, long standardFirmaId, IAccount account)
{
CheckLaufwerk(laufwerk);

switch(mode)
{
case AuthenticationMode.ClassicSachbearbeiter:
case AuthenticationMode.ClassicFileFallback:
break;
default: throw new ArgumentException("Falscher Benutzerauthentifizierungsmodus.","mode");
}

lock(syncRoot){

// GetCallingAssembly identifies the assembly of the immediate caller. That assembly is the one
// checked.
Assembly assembly = Assembly.GetCallingAssembly();

if(!AssemblyAuthorizer.MaySetIdentity(assembly))
throw new UnauthorizedAccessException(String.Format("Nicht identifiziertes Authentifizierungsmodul {0}.",assembly));

if(instance == null || instance.mode != mode)
instance = new AuthContext(mode);

instance.SetAuthenticatedAccount(laufwerk,standardFirmaId,account);
}
}

/// <summary>
/// Allowed only in web mode and only for authorized calling assemblies. The account is stored for
/// the current thread alone.
/// </summary>
public static void SetAuthenticatedUser(IAccount webUser)
{
if(Mode != AuthenticationMode.WebUser)
throw new InvalidOperationException("Falscher Authentifizierungsmodus.");

Assembly assembly = Assembly.GetCallingAssembly();

if(!AssemblyAuthorizer.MaySetIdentity(assembly))
throw new UnauthorizedAccessException(String.Format("Nicht identifiziertes Authentifizierungsmodul {0}.",assembly));

AuthContext.webUser = webUser;
}

/// <summary>
/// After the caller is checked, a login is attempted if needed. The credentials then come from
/// GetDbCred, which decides based on the account's LoginStatus.
/// </summary>
public static void GetDbCredentials(string laufwerk, out string userName, out string password)
{
CheckLaufwerk(laufwerk);

Assembly assembly = Assembly.GetCallingAssembly();

if(!AssemblyAuthorizer.MayReadDbCredentials(assembly))
throw new UnauthorizedAccessException(String.Format("Zugriff auf die Datenbankzugangsdaten aus {0} verweigert.",assembly));

lock(syncRoot){

IAccount current = GetAuthenticatedUser(laufwerk,true);

if(current == null)
throw new AccessDeniedException(Properties.Strings.NotLoggedIn);

// The lookup returned a non-null account, which it can only find through instance, so instance is
// set here.
switch(instance.mode)
{
case AuthenticationMode.ClassicSachbearbeiter:
case AuthenticationMode.ClassicFileFallback:
GetDbCred(current,out userName,out password);
break;

default: throw new InvalidOperationException("Falscher Authentifizierungsmodus.");
}
}
}

/// <summary>
/// Web-mode variant. It skips the LoginStatus checks and reads the user name and password of the
/// thread's account directly.
/// </summary>
public static void GetDbCredentials(out string userName, out string password)
{
if(!AssemblyAuthorizer.MayReadDbCredentials(Assembly.GetCallingAssembly()))
throw new UnauthorizedAccessException(String.Format("Zugriff auf die Datenbankzugangsdaten aus {0} verweigert.",Assembly.GetCallingAssembly()));

IInternalAccount current = GetAuthenticatedUser() as IInternalAccount;

if(current == null)
throw new AccessDeniedException(Properties.Strings.NotLoggedIn);

userName = current.DbUserName;
password = Vallalia.Common.Strings.SecureStringToString(current.DbPassword);
}

/// <summary>
/// Authorization checks the assembly that declares the callback method, not the caller. Removing
/// before adding keeps a single entry, so registering the same delegate twice still invokes it
/// once.
/// </summary>
public static void RegisterAuthCallback(AuthenticationCallback callback)
{
if(callback == null)
throw new ArgumentNullException("callback");

Assembly assembly = callback.Method.DeclaringType.Assembly;

if(!AssemblyAuthorizer.MaySetIdentity(assembly))
throw new UnauthorizedAccessException(String.Format("Nicht identifiziertes Authentifizierungsmodul {0}.",assembly));

lock(syncRoot){

//don't add twice
callbacks -= callback;

//add
callbacks += callback;

Debug.Print("Authentication callback {0} in {1} registered. Mode: {2}",callback.Method.Name,callback.Method.DeclaringType,Mode);
}
}

/// <summary>
/// The convenience overloads pass 0 for the unused area number or object id.
/// </summary>
public static bool CheckPermission(string laufwerk, MandantPrivilege privilege, long mandantId)
{
return CheckPermission(laufwerk, privilege, 0, mandantId);
}

public static bool CheckPermission(string laufwerk, MandantPrivilege privilege, long mandantId, bool throwOnDenied)
{
return CheckPermission(laufwerk, privilege, 0, mandantId, throwOnDenied);
}

public static bool CheckPermission(string laufwerk, KanzleiPrivilege privilege, int bereichNr, bool throwOnDenied)
{
return CheckPermission(laufwerk, privilege, bereichNr, 0, throwOnDenied);
}

public static bool CheckPermission(string laufwerk, CentralPrivilege privilege, bool throwOnDenied)
{
return CheckPermission(laufwerk, privilege, 0, 0, throwOnDenied);
}

public static bool CheckPermission(string laufwerk, GeneralPrivilege privilege, bool throwOnDenied)
{
return CheckPermission(laufwerk, privilege, 0, 0, throwOnDenied);
}

/// <summary>
/// Same as the four-argument check, but a denial can throw AccessDeniedException with the
/// privilege's message instead of returning false.
/// </summary>
public static bool CheckPermission(string laufwerk, Privilege privilege, int bereichNr, long objectId, bool throwOnDenied)
{
if(CheckPermission(laufwerk, privilege, bereichNr, objectId))
return true;

if(throwOnDenied)
throw new AccessDeniedException(privilege.GetAccessDeniedMessage(bereichNr));

return false;
}

/// <summary>
/// The account comes from the thread in web mode and from the drive table, with login, otherwise.
/// Without an account, access is denied. The KeineFirmen, KeineSachbearbeiter and Unconfigured
/// login statuses grant everything because permissions are inactive. Otherwise GetEffectiveRights
/// decides, and the account must implement IPrivilegeHolder for the cast to succeed.
/// </summary>
public static bool CheckPermission(string laufwerk, Privilege privilege, int bereichNr, long objectId)
{
IAccount acc = Mode == AuthenticationMode.WebUser ? GetAuthenticatedUser() : GetAuthenticatedUser(laufwerk,true);

if(acc == null)
return false;

long firmaId = acc.ActiveFirmaId;

switch(acc.LoginStatus)
{
case PSQLStatus.KeineFirmen:
case PSQLStatus.KeineSachbearbeiter:
case PSQLStatus.Unconfigured:
Tracer.TraceInformation("Berechtigung {0}, Bereich {1}, Firma {2}, Objekt {3}, für {4} - {5} erteilt, denn das Berechtigungssystem ist inaktiv ({6}).",privilege.FullName,bereichNr,firmaId,objectId,acc.SBNummer,acc.Name,acc.LoginStatus);
return true;

default:
break;
}

string reason;

switch(Privilege.GetEffectiveRights((IPrivilegeHolder)acc,acc.Groups,privilege,firmaId,objectId,bereichNr,out reason))
{
// No explicit rule (None) is treated as allowed, so only the remaining states deny.
case AccessState.None:
case AccessState.Allowed:
Tracer.TraceInformation("Berechtigung {0}, Bereich {1}, Firma {2}, Objekt {3}, für {4} - {5} erteilt. {6}",privilege.FullName,bereichNr,firmaId,objectId,acc.SBNummer,acc.Name,reason);
return true;

default:
Tracer.TraceInformation("Berechtigung {0}, Bereich {1}, Firma {2}, Objekt {3}, für {4} - {5} verweigert. {6}",privilege.FullName,bereichNr,firmaId,objectId,acc.SBNummer,acc.Name,reason);
return false;
}
}

/// <summary>
/// Rejects null or empty drive names before any lookup.
/// </summary>
static void CheckLaufwerk(string laufwerk)
{
if(String.IsNullOrEmpty(laufwerk))
throw new ArgumentException("Kein Installationslaufwerk angegeben.","laufwerk");
}

/// <summary>
/// Invokes callbacks in registration order and stops at the first that returns true. Exceptions
/// from a callback propagate. Returns false when none are registered.
/// </summary>
static bool RunLoginCallbacks(string laufwerk, AuthenticationMode mode)
{
if(callbacks == null)
return false;

Delegate[] del = callbacks.GetInvocationList();

foreach(Delegate d in del)
if(((AuthenticationCallback)d)(laufwerk,mode))
return true;

return false;
}

/// <summary>
/// Maps the account's LoginStatus to credentials or to a specific exception. Only Ok yields
/// credentials, and an account that is not an IInternalAccount is treated as not logged in.
/// </summary>
static void GetDbCred(IAccount acc, out string userName, out string password)
{
IInternalAccount sb = acc as IInternalAccount;

if(sb == null)
throw new AccessDeniedException(Properties.Strings.NotLoggedIn);

switch(acc.LoginStatus)
{
case PSQLStatus.Ok:
userName = sb.DbUserName;
password = Vallalia.Common.Strings.SecureStringToString(sb.DbPassword);
break;

case PSQLStatus.KeineFirmen:
case PSQLStatus.KeineSachbearbeiter:
throw new AccessDeniedException(Properties.Strings.MissingBasiseinrichtung);

case PSQLStatus.FirmaUnbekannt:
throw new AccessDeniedException(Properties.Strings.UnknownInstallDrive);

case PSQLStatus.DoppelteSbNummer:
throw new InvalidOperationException(Properties.Strings.DuplicateSbNum);

case PSQLStatus.SbNummerUnbekannt:
throw new AccessDeniedException(Properties.Strings.NoDbAccount);

case PSQLStatus.Unconfigured:
throw new InvalidOperationException("Es ist keine PostgreSQL Datenbank konfiguriert.");

default: throw new AccessDeniedException(Properties.Strings.GenericAccessDenied);
}
}

/// <summary>
/// Guards instance, its account table and callbacks. The thread-static web user needs no lock.
/// </summary>
static readonly object syncRoot = new object();
}

}//namespace Vallalia.Security
