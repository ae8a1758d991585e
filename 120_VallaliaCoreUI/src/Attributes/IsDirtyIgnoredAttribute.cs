using System;

namespace Vallalia.Core.UI.Attributes
{
    /// <summary>
    /// Property-Attribut, um eine Property von der IsDirty-Prüfung auszunehmen!
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public sealed class IsDirtyIgnoredAttribute : Attribute
    {
        /// <summary>
        /// Gibt an, ob die Vererbungshierarchie des Codes nach links berücksichtigt werden soll.
        /// </summary>
        public bool InheritAttributes { get; set; }
    }
}
