using System;
using System.Collections.Generic;
using System.Windows;
using Vallalia.Core.UI.Extensions;

namespace Vallalia.Core.UI.Attributes
{
    /// <summary>
    /// Vallalia-Attribut, um an einer Property die Namen ihrer Quell-Properties zu hinterlegen.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public sealed class PropertySourceAttribute : Attribute
    {
        /// <summary>
        /// Holds the names given to the constructor; an empty list is accepted.
        /// </summary>
        public IEnumerable<string> PropertySources { get; set; }

        /// <summary>
        /// Gibt an, ob die Vererbungshierarchie des Codes nach links berücksichtigt werden soll.
        /// </summary>
        public bool InheritAttributes { get; set; }

        public PropertySourceAttribute(params string[] propertyNames)
        {
            // Null is rejected, but calling with no arguments gives an empty array.
            this.PropertySources = propertyNames ?? throw new ArgumentNullException(nameof(propertyNames));
        }
    }
}
