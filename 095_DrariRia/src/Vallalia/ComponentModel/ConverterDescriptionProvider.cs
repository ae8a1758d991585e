using System;
using System.ComponentModel;
using System.Reflection;

namespace Vallalia.ComponentModel
{
	/// <summary>
	/// Gibt für die Typen, für die er registriert ist (<see cref="TypeDescriptor.AddProvider(TypeDescriptionProvider, Type)"/>),
	/// die gemeinsame Instanz im statischen Feld oder in der statischen Eigenschaft <c>Default</c> des Typs heraus, statt eine
	/// neue zu erstellen (z.B. <see cref="Design.StichtagZuordnungEditor.Default"/>). Typen ohne <c>Default</c> und Aufrufe mit
	/// Argumenten erstellt der übergeordnete Anbieter.
	/// </summary>
	// guess: written from its one caller (StichtagZuordnungEditor's static constructor); the name suggests converters and
	// editors that keep one shared instance
	internal sealed class ConverterDescriptionProvider : TypeDescriptionProvider
	{
		public static readonly ConverterDescriptionProvider Default = new ConverterDescriptionProvider();

		private ConverterDescriptionProvider()
			: base(TypeDescriptor.GetProvider(typeof(object)))
		{
		}

		public override object CreateInstance(IServiceProvider provider, Type objectType, Type[] argTypes, object[] args)
		{
			if (objectType != null && (args == null || args.Length == 0))
			{
				const BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static;
				object instance = null;
				FieldInfo field = objectType.GetField("Default", flags);
				if (field != null && objectType.IsAssignableFrom(field.FieldType))
					instance = field.GetValue(null);
				else
				{
					PropertyInfo property = objectType.GetProperty("Default", flags, null, objectType, Type.EmptyTypes, null);
					if (property != null)
						instance = property.GetValue(null, null);
				}
				if (instance != null)
					return instance;
			}
			return base.CreateInstance(provider, objectType, argTypes, args);
		}
	}
}
