/*
 * A class-level attribute holds a '|'-separated list of property names and exposes it lazily as a
 * read-only list. Equality and hashing use the raw string, and an instance with null names is the
 * default.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Security.Permissions;

namespace Vallalia.ComponentModel
{
    /// <summary>
    /// Determines the order in which properties are displayed.
    /// </summary>
    [Serializable]
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class PropertyDisplayOrderAttribute : Attribute
    {
        /// <summary>
        /// Only an instance built with null names equals this one; an empty string is not equal to
        /// null, so new PropertyDisplayOrderAttribute("") is not the default even though its list
        /// is also empty.
        /// </summary>
        public static readonly PropertyDisplayOrderAttribute Default = new PropertyDisplayOrderAttribute(null);
        private readonly string propertyNames;
        private ReadOnlyCollection<string> propertyList;

        public PropertyDisplayOrderAttribute(string propertyNames)
        {
            this.propertyNames = propertyNames;
        }

        public ReadOnlyCollection<string> PropertyNames
        {
            get
            {
                // The list is built on the first read and reused afterwards.
                if (propertyList == null)
                {
                    if (String.IsNullOrEmpty(propertyNames))
                    {
                        propertyList = new List<string>().AsReadOnly();
                    }
                    else
                    {
                        // "Name||Ort|" gives ["Name", "Ort"]; entries are not trimmed, so "Name|
                        // Ort" keeps " Ort".
                        string[] names = propertyNames.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                        propertyList = new List<string>(names).AsReadOnly();
                    }
                }
                return propertyList;
            }
        }

        public override bool IsDefaultAttribute()
        {
            return Equals(Default);
        }

        public override bool Equals(object obj)
        {
            if (obj == this)
            {
                return true;
            }

            PropertyDisplayOrderAttribute pg = obj as PropertyDisplayOrderAttribute;
            // The raw strings are compared, so "A|B" and "A||B" are unequal although they yield
            // the same names.
            return (pg != null && Object.Equals(propertyNames, pg.propertyNames));
        }

        public override int GetHashCode()
        {
            // An ordinal hash agrees with the ordinal string comparison that Object.Equals uses
            // here.
            return propertyNames == null ? 0 : StringComparer.Ordinal.GetHashCode(propertyNames);
        }

    }
}
