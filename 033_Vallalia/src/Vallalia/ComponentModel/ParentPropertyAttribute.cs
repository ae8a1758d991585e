using System;

namespace Vallalia.ComponentModel
{
	/// <summary>
	/// Marks a property that only passes through to a property of the same name on another
	/// object (the parent property named here). Such properties are shown, validated and stored
	/// with their parent, not on their own.
	/// </summary>
	[Serializable]
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
	public sealed class ParentPropertyAttribute : Attribute
	{
		/// <summary>The unmarked state: the property is not a pass-through.</summary>
		public static readonly ParentPropertyAttribute Default = new ParentPropertyAttribute(null);

		public ParentPropertyAttribute(string parentPropertyName)
		{
			ParentPropertyName = parentPropertyName;
		}

		public string ParentPropertyName { get; }

		public override bool Equals(object obj)
		{
			return obj is ParentPropertyAttribute other && other.ParentPropertyName == ParentPropertyName;
		}

		public override int GetHashCode()
		{
			return ParentPropertyName == null ? 0 : ParentPropertyName.GetHashCode();
		}

		public override bool IsDefaultAttribute()
		{
			return ParentPropertyName == null;
		}
	}
}
