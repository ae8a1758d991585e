using System;

namespace Vallalia.ComponentModel
{
	[Serializable]
	[AttributeUsage(AttributeTargets.Class, Inherited=false)]
	public sealed class UseCategoriesAttribute : Attribute
	{
		/// <summary>
		/// Default is the same instance as No, so categories are off unless the attribute says
		/// otherwise.
		/// </summary>
		public static readonly UseCategoriesAttribute Default;
		public static readonly UseCategoriesAttribute Yes;
		public static readonly UseCategoriesAttribute No;
		private readonly bool useCategories;

		static UseCategoriesAttribute()
		{
			Yes = new UseCategoriesAttribute(true);
			No = new UseCategoriesAttribute(false);
			Default = No;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="UseCategoriesAttribute"/> class.
		/// </summary>
		/// <param name="use"><c>true</c> if categories should be used; otherwise, <c>false</c>.</param>
		public UseCategoriesAttribute(bool use)
		{
			useCategories = use;
		}

		/// <summary>
		/// Gets a value indicating whether categories should be used.
		/// </summary>
		/// <value>
		/// <c>true</c> if categories should be used; otherwise, <c>false</c>.
		/// </value>
		public bool UseCategories
		{
			get { return useCategories; }
		}
		/// <summary>
		/// Equality is by flag value alone, so a new instance built with false equals No and
		/// Default.
		/// </summary>
		public override bool Equals(object obj)
		{
			var other = obj as UseCategoriesAttribute;
			if (other == null)
				return false;
			return useCategories == other.useCategories;
		}
		public override int GetHashCode()
		{
			return useCategories.GetHashCode();
		}


	}
}
