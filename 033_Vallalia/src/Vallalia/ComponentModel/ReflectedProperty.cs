using System;
using System.Linq;
using System.Reflection;

namespace Vallalia.ComponentModel
{
	/// <summary>
	/// A backing field ("_name") of a generated entity seen as the property it stores: the type that
	/// declares it and the property's name.
	/// </summary>
	public sealed class ReflectedProperty
	{
		public ReflectedProperty(FieldInfo field)
		{
			if (field == null) throw new ArgumentNullException("field");
			Field = field;
			string name = field.Name.TrimStart('_');
			PropertyInfo property = field.DeclaringType
				.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)
				.FirstOrDefault(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase));
			PropertyName = property != null ? property.Name : name;
		}

		public FieldInfo Field { get; }

		/// <summary>The entity type that declares the field.</summary>
		public Type OwnerType
		{
			get { return Field.DeclaringType; }
		}

		public string PropertyName { get; }
	}
}
