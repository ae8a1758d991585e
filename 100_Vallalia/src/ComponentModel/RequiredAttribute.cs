namespace Vallalia.ComponentModel
{

    using System;

    /// <summary>
    /// Specifies that a property is required.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public sealed class RequiredAttribute : Attribute
    {
        /// <summary>
        /// Designates the property as required.
        /// </summary>
        public static readonly RequiredAttribute Yes = new RequiredAttribute(true);

        /// <summary>
        /// Designates the property as not required.
        /// </summary>
        public static readonly RequiredAttribute No = new RequiredAttribute(false);

        /// <summary>
        /// The default value.
        /// </summary>
        public static readonly RequiredAttribute Default = No;

        /// <summary>
        /// Equals and GetHashCode depend only on this flag, so any two instances with the same flag
        /// are equal.
        /// </summary>
        private readonly bool required;

        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        public RequiredAttribute() : this (true) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="Vallalia.ComponentModel.RequiredAttribute"/> class.
        /// </summary>
        /// <param name="required">Indicates whether the property is required or not.</param>
        public RequiredAttribute(bool required)
        {
            // The parameterless constructor passes true, so a bare [Required] marks the property
            // required, while Default is No.
            this.required = required;
        }

        /// <summary>
        /// Indicates whether the property is required or not.
        /// </summary>
        public bool Required
        {
            get { return required; }
        }

        /// <summary>
        /// Indicates whether the value of this instance is the default value for the derived class.
        /// </summary>
        /// <returns>
        /// true if this instance is the default attribute for the class; otherwise, false.
        /// </returns>
        public override bool IsDefaultAttribute()
        {
            // Compares by value, so any instance created with false counts as default, not just
            // No.
            return Equals(Default);
        }

        /// <summary>
        /// Returns a value indicating whether this instance is equal to a specified object.
        /// </summary>
        /// <param name="obj">A <see cref="T:System.Object"></see> to compare with this instance or null.</param>
        /// <returns>
        /// true if obj equals the type and value of this instance; otherwise, false.
        /// </returns>
        public override bool Equals(object obj)
        {
            if (obj == this)
            {
                return true;
            }

            RequiredAttribute other = obj as RequiredAttribute;
            if (other != null)
            {
                return other.required == required;
            }

            return false;
        }

        /// <summary>
        /// Returns the hash code for this instance.
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="Attribute"></see>.
        /// </returns>
        public override int GetHashCode()
        {
            // Matches Equals: the same flag gives the same hash.
            return required.GetHashCode();
        }
    }

}
