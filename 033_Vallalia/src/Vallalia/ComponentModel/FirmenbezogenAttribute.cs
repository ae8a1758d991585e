using System;

namespace Vallalia.ComponentModel
{
	/// <summary>
	/// Marks a business object class whose objects belong to the firm that created them
	/// (erstelltvonfirmaid) and are seen only by that firm.
	/// </summary>
	[Serializable]
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
	public sealed class FirmenbezogenAttribute : Attribute
	{
		public static bool IsFirmenbezogen(Type type)
		{
			return type != null && IsDefined(type, typeof(FirmenbezogenAttribute), true);
		}
	}
}
