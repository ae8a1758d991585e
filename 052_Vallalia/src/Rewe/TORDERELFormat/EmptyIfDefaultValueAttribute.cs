using System;

namespace Vallalia.Rewe.TORDERELFormat
{
    /// <summary>
    /// The column stays empty when the property holds its type's default value.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public sealed class EmptyIfDefaultValueAttribute : Attribute
    {
    }
}
