using System;
using Vallalia.Common.OsTools.Annotations;
using Vallalia.Common.OsTools.Text;

namespace Vallalia.Common.OsTools.Reflection
{
	[PublicAPI]
	public static class EnumExtensions
	{
		/// <summary>
		/// The text of the member's DescriptionAttribute; without one, the member's name (see <see cref="StringExtensions.GetEnumDescription(Enum)"/>).
		/// </summary>
		public static string Description(this Enum value) => value.GetEnumDescription();
	}
}
