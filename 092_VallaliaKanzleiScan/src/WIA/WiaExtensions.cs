using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using Vallalia.Interop.Wia;

namespace Vallalia.Kanzlei.Scan.WIA
{
	/// <summary>
	/// Reads and writes WIA device and item properties. Device properties are keyed by their id
	/// number, item properties by name or id number.
	/// </summary>
	internal static partial class WiaExtensions
	{
		internal static T GetPropertyValue<T>(this IDevice device, DevicePropertyId id, T defaultValue)
			=> GetValue(device.Properties, Key((int)id), defaultValue);

		internal static T GetPropertyValue<T>(this IItem item, string name, T defaultValue)
			=> GetValue(item.Properties, name, defaultValue);

		/// <summary>
		/// apply false leaves the property as the device has it.
		/// </summary>
		internal static void SetPropertyValue(this IDevice device, DevicePropertyId id, object value, bool apply)
		{
			if (apply)
				device.Properties[Key((int)id)] = value;
		}

		/// <summary>
		/// apply false leaves the property as the device has it; tolerant true traces a failing
		/// write (a value the device does not take) instead of throwing.
		/// </summary>
		internal static void SetItemProperty(this IItem item, WiaProperty id, object value, bool apply, bool tolerant = false)
		{
			// guess: the meaning of the two flags; the callers pass AutoDeskew as the first and
			// true as the second for extent and brightness, which devices may not take
			if (!apply)
				return;
			try
			{
				item.Properties[Key((int)id)] = value;
			}
			catch (Exception ex) when (tolerant)
			{
				Trace.TraceWarning("WIA-Eigenschaft {0} nicht gesetzt: {1}", id, ex.Message);
			}
		}

		private static string Key(int id) => id.ToString(CultureInfo.InvariantCulture);

		private static T GetValue<T>(IDictionary<string, object> properties, string key, T defaultValue)
		{
			object value;
			if (!properties.TryGetValue(key, out value) || value == null)
				return defaultValue;
			if (value is T)
				return (T)value;
			if (typeof(T).IsEnum)
				return (T)Enum.ToObject(typeof(T), Convert.ToInt32(value, CultureInfo.InvariantCulture));
			return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
		}
	}
}
