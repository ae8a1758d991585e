/*
 * Attaches a property name string to a property, kept unchanged in PropertyName with no check.
 */
using System;

namespace Vallalia.Common.Ui.Utils
{
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class TooltipPropertyAttribute : Attribute
    {
        public TooltipPropertyAttribute(string propertyName)
        {
            PropertyName = propertyName;
        }

        public string PropertyName { get; }
    }
}
