/*
 * Holds an immutable snapshot of an object lock taken from an IObjectLock, plus a Guid that
 * identifies this snapshot. The DataMember fields travel over the data contract. lockId,
 * ownerUserId and lastKeepAlive are neither DataMember nor covered by [Serializable]
 * serialization, so a deserialized copy holds 0 and DateTime.MinValue in them. LastKeepAlive is
 * the only member that can change after construction.
 */
namespace Vallalia.Web
{
	using System;
	using System.ComponentModel;
	using System.Runtime.Serialization;

	[Serializable]
	[DataContract]
	public sealed class ObjectLockData
	{
		[DataMember]
		private readonly Guid guid;
		[DataMember]
		private readonly ObjectLockType lockType;
		[DataMember]
		private readonly Int64 objectId;
		[DataMember]
		private readonly DateTime erstelltAm;
		[DataMember]
		private readonly Boolean isActive;
		[DataMember]
		private readonly Boolean isOwn;
		[DataMember]
		private readonly String userName;
		[DataMember]
		private readonly String machineName;
		[NonSerialized]
		private readonly Int64 lockId;
		[NonSerialized]
		private readonly Int64 ownerUserId;

		[NonSerialized]
		private DateTime lastKeepAlive;

		private ObjectLockData(Int64 lockId, ObjectLockType lockType, Int64 objectId, DateTime erstelltAm, Boolean isActive, Boolean isOwn, String userName, String machineName, Int64 ownerUserId)
		{
			// A new Guid on every construction, so two snapshots of the same lock have different
			// Guids; OnlineObjectLock refreshes and deletes the lock by this value.
			this.guid = Guid.NewGuid();
			this.lockId = lockId;
			this.lockType = lockType;
			this.objectId = objectId;
			this.lastKeepAlive = this.erstelltAm = erstelltAm;
			this.isActive = isActive;
			this.isOwn = isOwn;
			this.userName = userName;
			this.machineName = machineName;
			this.ownerUserId = ownerUserId;
		}

		/// <summary>
		/// Throws on a null source; ownerUserId comes from the caller, not from source.
		/// </summary>
		public static ObjectLockData FromObjectLock(IObjectLock source, Int64 ownerUserId)
		{
			return source == null ? throw new ArgumentNullException(nameof(source)) : new ObjectLockData(
				source.Id,
				source.LockType,
				source.ObjectId,
				source.ErstelltAm,
				source.IsActive,
				source.IsOwn,
				source.UserName,
				source.MachineName,
				ownerUserId);
		}

		public Guid Guid => this.guid;

		public ObjectLockType LockType => this.lockType;
		public Int64 ObjectId => this.objectId;
		public DateTime ErstelltAm => this.erstelltAm;
		public Boolean IsActive => this.isActive;
		public Boolean IsOwn => this.isOwn;
		public String UserName => this.userName;
		public String MachineName => this.machineName;

		[Browsable(false)]
		public Int64 LockId => this.lockId;

		[Browsable(false)]
		public Int64 OwnerUserId => this.ownerUserId;

		[Browsable(false)]
		public DateTime LastKeepAlive
		{
			get => this.lastKeepAlive;
			set => this.lastKeepAlive = value;
		}
	}
}
