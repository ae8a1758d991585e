using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace Vallalia.Security
{
	/// <summary>
	/// Zusammensetzung aus dem Berechtigung-Code, mit dem eine Privilege-Objekt abgelegt wird, ihrer
	/// Firma eine Ihrer verschiedenen Objekt-Ids.
	/// </summary>
	[Serializable]
	[StructLayout(LayoutKind.Explicit, Pack = 16, Size = 16)]
	[DebuggerDisplay("{Privilege} Firma: {FirmaId} Bereich|ObjectId: {ObjectId}")]
	[ImmutableObject(true)]
	public class PrivilegeKey : IEquatable<PrivilegeKey>
	{
		/// <summary>
		/// Data 1 und Data 2 bilden in Summe eine Keylangen 128-Bit Zahl.
		/// </summary>
		[NonSerialized]
		[FieldOffset(0)]
		private readonly UInt32 privFirma;

		#region Data 1

		/// <summary>
		/// Enthält eine Bit-codierung des Zielgerätes einer Berechtigung.
		/// </summary>
		[NonSerialized]
		[FieldOffset(0)]
		private readonly UInt16 privilege;

		/// <summary>
		/// Contains the identifier of the owning firma - used for every Key
		/// </summary>
		[NonSerialized]
		[FieldOffset(2)]
		private readonly UInt16 firma;
		#endregion

		/// <summary>
		/// Shares bytes 4-7 with ObjectId, so a key holds either a work area or an object id.
		/// </summary>
		[NonSerialized]
		[FieldOffset(4)]
		public readonly int Vorgangsbereich;

		/// <summary>
		/// Enthält ggf. den Schlüssel auf den die Berechtigung Zugreift, fall verwendbar.
		/// </summary>
		[NonSerialized]
		[FieldOffset(4)]

		public readonly Int64 ObjectId;

		[NonSerialized]
		[FieldOffset(4)]
		private readonly Int64 Parameter1;

		[NonSerialized]
		[FieldOffset(12)]
		private readonly Int32 Parameter2;

		[FieldOffset(0)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly UInt64 blob1;

		[FieldOffset(8)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly UInt64 blob2;

		public PrivilegeKey(PrivilegeId privilege)
			: this(privilege, 0)
		{ }

		public PrivilegeKey(PrivilegeId privilege, long firmaId, int bereichNr)
			: this(privilege, firmaId)
		{
			// This runs after the chained constructor and fills bytes 4-7, the low half of
			// ObjectId.
			this.Vorgangsbereich = bereichNr;
		}

		public PrivilegeKey(PrivilegeId privilege, long firmaId)
		{
			if (firmaId < 0 || firmaId > ushort.MaxValue)
				throw new ArgumentOutOfRangeException("Die Id einer Firma muss zwischen 0 und " + ushort.MaxValue + " liegen.");

			if ((int)privilege > ushort.MaxValue)
				throw new ArgumentOutOfRangeException("privilege", privilege, "Die größte erlaubte Berechtigung-Id ist " + ushort.MaxValue + ".");

			this.privilege = (ushort)privilege;
			this.firma = (ushort)firmaId;
		}

		/// <summary>
		/// Enthält ggf. den Schlüssel auf den die Berechtigung Zugreift, falls verwendbar.
		/// </summary>
		public PrivilegeKey(long objectId, PrivilegeId privilege)
		{
			this.privilege = (ushort)privilege;
			// These 8 bytes cover 4-11. Firma stays 0, so such keys carry no firm.
			this.ObjectId = objectId;
		}

		/// <remarks>
		/// blob1 und blob2 bilden in Summe eine Keylangen 128-Bit Zahl
		/// </remarks>
		private PrivilegeKey(ulong blob1, ulong blob2)
		{
			this.blob1 = blob1;
			this.blob2 = blob2;
		}

		public PrivilegeId Privilege => (PrivilegeId)privilege;

		public int FirmaId => firma;

		/// <summary>
		/// Implementation of a simple hash 
		/// </summary>
		public override int GetHashCode()
		{
			// Only the firm id's low 4 bits reach bits 28-31. Privilege keeps 10 bits and the
			// parameters 18. Firm 3 with privilege 1 gives 0x30040000 before the parameter bits.
			return (this.FirmaId << 28) | (((int)this.Privilege & 0x3ff) << 18) | ((this.Parameter1.GetHashCode() | this.Parameter2.GetHashCode()) & 0x3ffff);
		}

		public bool Equals(PrivilegeKey other)
		{
			if ((object)this == (object)other)
				return true;

			if ((object)other == null)
				return false;

			// Comparing both blobs compares all 16 bytes, so work area and object id are not told
			// apart: area 5 under firm 0 equals object id 5 with the same privilege.
			return blob1 == other.blob1 && blob2 == other.blob2;
		}

		public override bool Equals(object obj)
		{
			return Equals(obj as PrivilegeKey);
		}

		public override string ToString()
		{
			return this.Privilege + " Firma: " + FirmaId + " Bereich|ObjectId: " + ObjectId;
		}

		/// <summary>
		/// Kopiert die BinaryForm des Schlüssels in das übergebene Array ab Position offset
		/// </summary>
		public void CopyTo(byte[] data, int offset)
		{
			try
			{
				// Writes 16 bytes in machine byte order. Deserialize reads them back the same way.
				BitConverter.GetBytes(blob1).CopyTo(data, offset);
				BitConverter.GetBytes(blob2).CopyTo(data, offset + 8);
			}
			catch (Exception exc)
			{
				throw exc;
			}
		}

		public static PrivilegeKey Deserialize(byte[] data, int offset)
		{ 
			var b1 = BitConverter.ToUInt64(data, offset);
			var b2 = BitConverter.ToUInt64(data, offset + 8);
			return new PrivilegeKey(b1, b2);
		}
	}
}
