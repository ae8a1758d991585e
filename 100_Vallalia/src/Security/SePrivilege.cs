/*
 * Maps each LSAAccountRights value to the Windows account-right name string for it, such as
 * SeServiceLogonRight. The ten public constants hold those names, a private dictionary pairs each
 * of them with its enum value, and FromRight resolves one value through that dictionary.
 */
namespace Vallalia.Security {
	using System.Collections.Generic;
	using System.Runtime.ConstrainedExecution;
	using System.Security.Permissions;
	using Microsoft.Win32;

	internal sealed class SePrivilege {
		//
		// Summary:
		//     SE_INTERACTIVE_LOGON_NAME
		public static readonly string INTERACTIVE_LOGON = "SeInteractiveLogonRight";

		//
		// Summary:
		//     SE_DENY_INTERACTIVE_LOGON_NAME
		public static readonly string DENY_INTERACTIVE_LOGON = "SeDenyInteractiveLogonRight";

		//
		// Summary:
		//     SE_NETWORK_LOGON_NAME
		public static readonly string NETWORK_LOGON = "SeNetworkLogonRight";

		//
		// Summary:
		//     SE_DENY_NETWORK_LOGON_NAME
		public static readonly string DENY_NETWORK_LOGON = "SeDenyNetworkLogonRight";

		//
		// Summary:
		//     SE_BATCH_LOGON_NAME
		public static readonly string BATCH_LOGON = "SeBatchLogonRight";

		//
		// Summary:
		//     SE_DENY_BATCH_LOGON_NAME
		public static readonly string DENY_BATCH_LOGON = "SeDenyBatchLogonRight";

		//
		// Summary:
		//     SE_SERVICE_LOGON_NAME
		public static readonly string SERVICE_LOGON = "SeServiceLogonRight";

		//
		// Summary:
		//     SE_DENY_SERVICE_LOGON_NAME
		public static readonly string DENY_SERVICE_LOGON = "SeDenyServiceLogonRight";

		//
		// Summary:
		//     SE_REMOTE_INTERACTIVE_LOGON_NAME
		public static readonly string REMOTE_INTERACTIVE_LOGON = "SeRemoteInteractiveLogonRight";

		//
		// Summary:
		//     SE_DENY_REMOTE_INTERACTIVE_LOGON_NAME
		public static readonly string DENY_REMOTE_INTERACTIVE_LOGON = "SeDenyRemoteInteractiveLogonRight";

		/// <summary>
		/// Built once, when the class is first used; each of the ten logon rights is a key exactly
		/// once, and allowed and deny forms are separate keys. Static initializers run in textual
		/// order, so the constants above must stay declared before this field or the table would
		/// pick up null values.
		/// </summary>
		private static readonly Dictionary<LSAAccountRights, string> dict = new Dictionary<LSAAccountRights, string>(10) {
			{ LSAAccountRights.InteractiveLogon, INTERACTIVE_LOGON },
			{ LSAAccountRights.DenyInteractiveLogon, DENY_INTERACTIVE_LOGON },
			{ LSAAccountRights.NetworkLogon, NETWORK_LOGON },
			{ LSAAccountRights.DenyNetworkLogon, DENY_NETWORK_LOGON },
			{ LSAAccountRights.ServiceLogon, SERVICE_LOGON },
			{ LSAAccountRights.DenyServiceLogon, DENY_SERVICE_LOGON },
			{ LSAAccountRights.BatchLogon, BATCH_LOGON },
			{ LSAAccountRights.DenyBatchLogon, DENY_BATCH_LOGON },
			{ LSAAccountRights.RemoteInteractiveLogon, REMOTE_INTERACTIVE_LOGON },
			{ LSAAccountRights.DenyRemoteInteractiveLogon, DENY_REMOTE_INTERACTIVE_LOGON }
		};

		internal static string FromRight(LSAAccountRights right) {
			// Any value that is not one of the ten keys throws KeyNotFoundException. Combined
			// flags are not split into single rights.
			return dict[right];
		}
	}
}
