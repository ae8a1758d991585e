using System;

namespace Vallalia.ComponentModel
{

	/// <summary>
	/// Specifies whether a member should be browsable in a property browser.
	/// </summary>
	[Serializable]
	[AttributeUsage(AttributeTargets.Property, Inherited=true)]
	public class ListBrowsableAttribute : Attribute
	{
		
		/// <summary>
		/// Specifies that a member is browsable. This static field is read-only.
		/// </summary>
		public static readonly ListBrowsableAttribute Default;
		
		/// <summary>
		/// Specifies that a member is browsable. This static field is read-only.
		/// </summary>
		public static readonly ListBrowsableAttribute Yes = new ListBrowsableAttribute(true);

		/// <summary>
		/// Specifies that a member is not browsable. This static field is read-only.
		/// </summary>
		public static readonly ListBrowsableAttribute No = new ListBrowsableAttribute(false);

		/// <summary>
		/// Default is set in the static constructor so that Yes already exists when it is assigned.
		/// </summary>
		static ListBrowsableAttribute()
		{
			// Intializes the default value.
			Default = Yes;
		}
		
		readonly bool browsable;
		
		/// <summary>
		/// Initializes a new instance of the <see cref="ListBrowsableAttribute"/> class. 
		/// </summary>
		public ListBrowsableAttribute(bool browsable)
		{
			this.browsable = browsable;
		}
		
		/// <summary>
		/// Marks if this property is browsable. If true this object is browsable.
		/// </summary>
		public bool Browsable {
			get {
				return browsable;
			}
		}
		
		/// <summary>
		/// Checks to see if the value of this property is the same as the specified value.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (obj == this) {
				return true;
			}

			ListBrowsableAttribute attr = obj as ListBrowsableAttribute;
			if (attr == null) {
				return false;
			}

			// Equality depends only on the flag, so any instance created with true counts as equal
			// to Yes.
			return attr.browsable == browsable;
		}

		/// <summary>
		/// Generates a hashcode for this object
		/// </summary>
		public override int GetHashCode()
		{
			return browsable.GetHashCode();
		}
		
		/// <summary>
		/// Checks to see if the value of this property is the same as the specified value.
		/// </summary>
		public override bool IsDefaultAttribute()
		{
			// An attribute that says browsable counts as the default, which lets designers ignore
			// it.
			return Default.Equals(this);
		}
	}
}
