/*
 * Each logon right and its deny counterpart take separate bits, so several can combine in one
 * value; None is zero.
 */
using System;

namespace Vallalia.Security
{
	[Flags]
	public enum LSAAccountRights
	{
		None = 0,
		BatchLogon = 1,
		DenyBatchLogon = 2,
		InteractiveLogon = 4,
		DenyInteractiveLogon = 8,
		NetworkLogon = 16,
		DenyNetworkLogon = 32,
		ServiceLogon = 64,
		DenyServiceLogon = 128,
		RemoteInteractiveLogon = 256,
		DenyRemoteInteractiveLogon = 512
	}
}
