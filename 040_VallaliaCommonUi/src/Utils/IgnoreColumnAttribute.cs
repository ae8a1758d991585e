/*
 * Marks a property with a flag; the parameterless form sets Ignore to true.
 */
using System;

namespace Vallalia.Common.Ui.Utils
{
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class IgnoreColumnAttribute  : Attribute
    {
        public IgnoreColumnAttribute(bool ignore = true)
        {
            Ignore = ignore;
        }

        public bool Ignore { get; }
    }
}
