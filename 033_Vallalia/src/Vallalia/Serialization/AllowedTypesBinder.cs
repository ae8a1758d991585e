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
		/// <summary>
		/// Die Typen, als die der Formatter Delegaten schreibt: jeden als DelegateSerializationHolder mit seiner
		/// Methode als MemberInfoSerializationHolder.
		/// </summary>
		public static readonly Type[] DelegateTypes =
		{
			Type.GetType("System.DelegateSerializationHolder"), Type.GetType("System.DelegateSerializationHolder+DelegateEntry"),
			Type.GetType("System.Reflection.MemberInfoSerializationHolder")
		};

		private readonly Type[] extraTypes;

		/// <param name="extraTypes">Weitere zugelassene Typen, auch offene generische Definitionen; eine Klasse lässt
		/// auch ihre serialisierbaren Ableitungen zu (Exception etwa jeden Fehler).</param>
		public AllowedTypesBinder(params Type[] extraTypes)
		{
			this.extraTypes = extraTypes;
		}

		public override Type BindToType(string assemblyName, string typeName)
		{
			// Mit false kommt für einen unbekannten Typ null statt eines Fehlers, so dass ein nicht
			// auflösbarer Name mit demselben Fehler abgewiesen wird wie ein nicht zugelassener.
			Type type = Type.GetType(typeName + ", " + assemblyName, false);
			if (type == null || !IsAllowedType(type))
				throw new SerializationException("Unerwarteter Typ in den Daten: " + typeName);
			return type;
		}

		private bool IsAllowedType(Type type)
		{
			if (type.IsArray)
				return IsAllowedType(type.GetElementType());

			// Bei einem geschlossenen generischen Typ muss jedes Typargument zugelassen sein; geprüft
			// wird dann unten die offene Definition.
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
				// Ein serialisiertes Dictionary trägt seinen Vergleich mit, also müssen die Vergleichstypen
				// der Kernbibliothek binden.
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
