using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.Serialization;

namespace Vallalia.Serialization
{
	/// <summary>
	/// Lässt beim binären Deserialisieren nur die Typen des Programms, einfache Werte, die üblichen
	/// Auflistungen und die vom Aufrufer genannten Typen zu; jeder andere Typname wird abgewiesen,
	/// bevor ein Objekt von ihm entsteht.
	/// </summary>
	internal sealed class AllowedTypesBinder : SerializationBinder
	{
		private readonly Type[] extraTypes;

		/// <param name="extraTypes">Weitere zugelassene Typen, auch offene generische Definitionen; eine Klasse lässt
		/// auch ihre serialisierbaren Ableitungen zu (Exception etwa jeden Fehler).</param>
		public AllowedTypesBinder(params Type[] extraTypes)
		{
			this.extraTypes = extraTypes;
		}

		public override Type BindToType(string assemblyName, string typeName)
		{
			// false returns null instead of throwing for an unknown type, so an unresolvable
			// name is reported by the same exception as a disallowed one.
			Type type = Type.GetType(typeName + ", " + assemblyName, false);
			if (type == null || !IsAllowedType(type))
				throw new SerializationException("Unerwarteter Typ in den Daten: " + typeName);
			return type;
		}

		private bool IsAllowedType(Type type)
		{
			if (type.IsArray)
				return IsAllowedType(type.GetElementType());

			// For a closed generic type every type argument must be allowed; then the open
			// definition is checked below.
			if (type.IsGenericType && !type.IsGenericTypeDefinition)
			{
				foreach (Type arg in type.GetGenericArguments())
				{
					if (!IsAllowedType(arg))
						return false;
				}
				type = type.GetGenericTypeDefinition();
			}

			if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal)
				|| type == typeof(DateTime) || type == typeof(TimeSpan) || type == typeof(Guid))
				return true;

			if (type.Assembly == typeof(AllowedTypesBinder).Assembly)
				return true;

			if (type.Namespace != null && type.Namespace.StartsWith("Vallalia", StringComparison.Ordinal))
				return true;

			if (type == typeof(Dictionary<,>) || type == typeof(List<>) || type == typeof(KeyValuePair<,>) || type == typeof(Nullable<>))
				return true;

			foreach (Type extraType in extraTypes)
			{
				if (extraType == type || (!extraType.IsGenericTypeDefinition && type.IsSerializable && extraType.IsAssignableFrom(type)))
					return true;
			}

			if (type.Assembly == typeof(object).Assembly)
			{
				// Serialized dictionaries carry their comparer, so the comparer types of the core
				// library have to bind.
				if (typeof(StringComparer).IsAssignableFrom(type) || type == typeof(CompareInfo))
					return true;
				if (type.IsGenericTypeDefinition && type.BaseType != null && type.BaseType.IsGenericType
					&& type.BaseType.GetGenericTypeDefinition() == typeof(EqualityComparer<>))
					return true;
			}

			return false;
		}
	}
}
