using System;

namespace Vallalia.Kanzlei
{
	/// <summary>
	/// The stored rights of one clerk or group on a process: the permission bits and the address
	/// that receives reports by mail. The <see cref="ProzPermissionCollection"/> keeps one per
	/// clerk and group id and serializes them with it.
	/// </summary>
	[Serializable]
	public class ProzPermissionData : ICloneable
	{
		private ProzPermission _permission;

		private string _mailReportAddress;

		public ProzPermissionData()
		{
		}

		/// <summary>
		/// The granted rights; None for a new entry.
		/// </summary>
		public ProzPermission Permission
		{
			get { return _permission; }
			set { _permission = value; }
		}

		/// <summary>
		/// The mail address reports go to; null when none is set.
		/// </summary>
		public string MailReportAddress
		{
			get { return _mailReportAddress; }
			set { _mailReportAddress = value; }
		}

		/// <summary>
		/// Returns an independent copy, so a cloned permission item can be changed on its own.
		/// </summary>
		public object Clone()
		{
			return MemberwiseClone();
		}
	}
}
