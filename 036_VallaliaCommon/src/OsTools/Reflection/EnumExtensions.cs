using System;
using System.ComponentModel;
using Vallalia.Common.OsTools.Annotations;

namespace Vallalia.Common.OsTools.Reflection
{
	[PublicAPI]
	public static class EnumExtensions
	{
		/// <summary>
		/// The text of the member's <see cref="DescriptionAttribute"/>; without one, the member's name.
		/// </summary>
		public static string Description(this Enum value)
		{
			if (value == null)
			{
				throw new ArgumentNullException(nameof(value));
			}
			var field = value.GetType().GetField(value.ToString());
			if (field == null)
			{
				return value.ToString();
			}
			var attribute = (DescriptionAttribute)Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute));
			return attribute != null ? attribute.Description : value.ToString();
		}
	}
}
