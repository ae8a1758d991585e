using System;

namespace Vallalia.ComponentModel
{
	/// <summary>
	/// Marks a business object class as master data of the archive (Kanzleiarchiv), shared by all
	/// clients instead of belonging to one.
	/// </summary>
	[Serializable]
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
	public sealed class ArchivStammsatzAttribute : Attribute
	{
		public static bool IsArchivStammsatz(Type type)
		{
			return type != null && IsDefined(type, typeof(ArchivStammsatzAttribute), true);
		}
	}
}
