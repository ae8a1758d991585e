/*
 * Holds the string names of Windows token privileges, named after the SE_..._NAME constants of the
 * Windows SDK, in the form that Windows privilege functions such as LookupPrivilegeValue accept.
 * Each value must be the exact system name, because a misspelt name matches no privilege and the
 * lookup fails.
 */
namespace Vallalia.Interop {
  /// <summary>
  ///   The names of the privileges.
  /// </summary>
  internal static class PrivilegeName {
    /// <summary>
    /// The fields are static readonly rather than const, so using code reads the value at run time
    /// instead of copying it into its own assembly.
    /// </summary>
    internal static readonly string SE_CREATE_TOKEN_NAME = "SeCreateTokenPrivilege";
    internal static readonly string SE_ASSIGNPRIMARYTOKEN_NAME = "SeAssignPrimaryTokenPrivilege";
    internal static readonly string SE_LOCK_MEMORY_NAME = "SeLockMemoryPrivilege";
    internal static readonly string SE_INCREASE_QUOTA_NAME = "SeIncreaseQuotaPrivilege";
    internal static readonly string SE_UNSOLICITED_INPUT_NAME = "SeUnsolicitedInputPrivilege";
    internal static readonly string SE_MACHINE_ACCOUNT_NAME = "SeMachineAccountPrivilege";
    internal static readonly string SE_TCB_NAME = "SeTcbPrivilege";
    internal static readonly string SE_SECURITY_NAME = "SeSecurityPrivilege";
    internal static readonly string SE_TAKE_OWNERSHIP_NAME = "SeTakeOwnershipPrivilege";
    internal static readonly string SE_LOAD_DRIVER_NAME = "SeLoadDriverPrivilege";
    internal static readonly string SE_SYSTEM_PROFILE_NAME = "SeSystemProfilePrivilege";
    internal static readonly string SE_SYSTEMTIME_NAME = "SeSystemtimePrivilege";
    internal static readonly string SE_PROF_SINGLE_PROCESS_NAME = "SeProfileSingleProcessPrivilege";
    internal static readonly string SE_INC_BASE_PRIORITY_NAME = "SeIncreaseBasePriorityPrivilege";
    internal static readonly string SE_CREATE_PAGEFILE_NAME = "SeCreatePagefilePrivilege";
    internal static readonly string SE_CREATE_PERMANENT_NAME = "SeCreatePermanentPrivilege";
    internal static readonly string SE_BACKUP_NAME = "SeBackupPrivilege";
    internal static readonly string SE_RESTORE_NAME = "SeRestorePrivilege";
    internal static readonly string SE_SHUTDOWN_NAME = "SeShutdownPrivilege";
    /// <summary>
    /// SeDebugPrivilege lets a process open other processes regardless of their security
    /// descriptors.
    /// </summary>
    internal static readonly string SE_DEBUG_NAME = "SeDebugPrivilege";
    internal static readonly string SE_AUDIT_NAME = "SeAuditPrivilege";
    internal static readonly string SE_SYSTEM_ENVIRONMENT_NAME = "SeSystemEnvironmentPrivilege";
    /// <summary>
    /// SeChangeNotifyPrivilege is the bypass-traverse-checking right, which most accounts hold by
    /// default.
    /// </summary>
    internal static readonly string SE_CHANGE_NOTIFY_NAME = "SeChangeNotifyPrivilege";
    internal static readonly string SE_REMOTE_SHUTDOWN_NAME = "SeRemoteShutdownPrivilege";
    internal static readonly string SE_UNDOCK_NAME = "SeUndockPrivilege";
    internal static readonly string SE_SYNC_AGENT_NAME = "SeSyncAgentPrivilege";
    internal static readonly string SE_ENABLE_DELEGATION_NAME = "SeEnableDelegationPrivilege";
    internal static readonly string SE_MANAGE_VOLUME_NAME = "SeManageVolumePrivilege";
    /// <summary>
    /// SeImpersonatePrivilege allows a process to impersonate a client after authentication.
    /// </summary>
    internal static readonly string SE_IMPERSONATE_NAME = "SeImpersonatePrivilege";
    internal static readonly string SE_CREATE_GLOBAL_NAME = "SeCreateGlobalPrivilege";
    internal static readonly string SE_TRUSTED_CREDMAN_ACCESS_NAME = "SeTrustedCredManAccessPrivilege";
    internal static readonly string SE_RELABEL_NAME = "SeRelabelPrivilege";
    internal static readonly string SE_INC_WORKING_SET_NAME = "SeIncreaseWorkingSetPrivilege";
    internal static readonly string SE_TIME_ZONE_NAME = "SeTimeZonePrivilege";
    /// <summary>
    /// SeCreateSymbolicLinkPrivilege is required to create symbolic links.
    /// </summary>
    internal static readonly string SE_CREATE_SYMBOLIC_LINK_NAME = "SeCreateSymbolicLinkPrivilege";
  }
}
