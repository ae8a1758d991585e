using System;

namespace Vallalia.Rewe.TORDERELFormat
{
    /// <summary>
    /// Pflichtfeld des Austauschformats.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public sealed class RequiredAttribute : Attribute
    {
        public RequiredAttribute(bool value)
        {
            Required = value;
        }

        public bool Required { get; }
    }
}
