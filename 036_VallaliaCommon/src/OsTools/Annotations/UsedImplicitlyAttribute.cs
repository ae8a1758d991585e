using System;

namespace Vallalia.Common.OsTools.Annotations
{
    /// <summary>
    /// Marks a member that is only used through reflection, binding or serialization.
    /// </summary>
    [AttributeUsage(AttributeTargets.All, Inherited = false)]
    public sealed class UsedImplicitlyAttribute : Attribute
    {
    }
}
