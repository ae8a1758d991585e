using System;
using System.Reflection;
using DrariRia;

namespace Vallalia.Import.Csv
{
	/// <summary>
	/// Represents the an import property base class.
	/// </summary>
	public abstract class PropertyBase : IComparable<PropertyBase>, IComparable
	{
		/// <summary>
		/// Known values of PropertyKind.
		/// </summary>
		public enum PropertyKind
		{
			Sachkonto = 0,
			Gliederungsposition = 1,
			Umbuchung = 2,
			Gesellschafter = 3,
			Wirtschaftsgut = 4,
            AnlagespiegelimportCsvObject = 5
		}

		/// <summary>
		/// Nummer is the key in the settings file and in the per-kind tables, so it must be unique
		/// within a kind. SortIndex only sets the display order.
		/// </summary>
		private readonly Int32 nummer;
		private readonly Int32 sortIndex;
		private readonly Boolean required;
		private readonly String bezeichnung;
		private readonly String category;
		private readonly PropertyType propertyType;
		private readonly PropertyInfo propertyInfo;

		/// <summary>
		/// Constructs a new instance of <see cref="PropertyBase"/>.
		/// </summary>
		protected PropertyBase(Int32 nummer, Int32 sortIndex, Boolean required, String bezeichnung, String category, PropertyType propertyType, PropertyInfo propertyInfo)
		{
			this.nummer = nummer;
			this.sortIndex = sortIndex;
			this.required = required;
			this.bezeichnung = bezeichnung;
			this.category = category;
			this.propertyType = propertyType;
			this.propertyInfo = propertyInfo;
		}
		
		/// <summary>
		/// Gets the kind.
		/// </summary>
		/// <value>The kind.</value>
		public abstract PropertyKind Kind
		{
			get;
		}

		/// <summary>
		/// Gets a value indicating whether the properties property info is required.
		/// </summary>
		/// <value><c>true</c> if property info is required; otherwise <c>false</c>.</value>
		public abstract bool PropertyInfoRequired
		{
			get;
		}

		/// <summary>
		/// Gets the nummer.
		/// </summary>
		/// <value>The nummer.</value>
		public Int32 Nummer
		{
			get { return nummer; }
		}

		/// <summary>
		/// Gets the sort index.
		/// </summary>
		/// <value>The sort index.</value>
		public Int32 SortIndex
		{
			get { return sortIndex; }
		}

		/// <summary>
		/// Gets a value indicating whether this <see cref="PropertyBase"/> is required.
		/// </summary>
		/// <value><c>true</c> if required; otherwise, <c>false</c>.</value>
		public Boolean Required
		{
			get { return required; }
		}

		/// <summary>
		/// Gets the bezeichnung.
		/// </summary>
		/// <value>The bezeichnung.</value>
		public String Bezeichnung
		{
			get { return bezeichnung; }
		}
		
		/// <summary>
		/// Gets the category.
		/// </summary>
		/// <value>The category.</value>
		public String Category
		{
			get { return category; }
		}
		
		/// <summary>
		/// Gets the type of the property.
		/// </summary>
		/// <value>The type of the property.</value>
		public PropertyType PropertyType
		{
			get { return propertyType; }
		}

		/// <summary>
		/// Gets the info of the property.
		/// </summary>
		/// <value>The info of the property.</value>
		public PropertyInfo PropertyInfo
		{
			get { return propertyInfo; }
		}

        /// <summary>
        /// Gets value indecating whether the Value is special for this property.
        /// </summary>
        /// <param name="value">Value to check.</param>
        /// <returns>Returns <value>true</value> if value is special, otherwise <value>false</value>.</returns>
        public virtual bool IsPropertyValueSpecial(ref object value)
	    {
            return false;
	    }

		/// <summary>
		/// Converts this instance to string.
		/// </summary>
		/// <returns>Returns string.</returns>
		/// <seealso cref="Object.ToString"/>
		public override string ToString()
		{
			return Nummer.ToString() + " - " + Bezeichnung;
		}

		#region IComparable<PropertyBase> Members

		/// <summary>Compares the current instance with another object.</summary>
		/// <param name="other">The other.</param>
		/// <returns>Returns negative value (-1), zero (0), or a positive value (+1) indiciating the relationship.</returns>
		public int CompareTo(PropertyBase other)
		{
			// Orders by SortIndex only, so equal indexes compare as 0 even when the Nummer
			// differs. A null argument throws.
			return this.SortIndex.CompareTo(other.SortIndex);
		}

		#endregion

		#region IComparable Members

		/// <summary>Compares the current instance with another object.</summary>
		/// <param name="obj">The other.</param>
		/// <returns>Returns negative value (-1), zero (0), or a positive value (+1) indiciating the relationship.</returns>
		public int CompareTo(object obj)
		{
			// Throws InvalidCastException for an argument that is not a PropertyBase.
			return this.CompareTo((PropertyBase) obj);
		}

	    #endregion
	}
}
