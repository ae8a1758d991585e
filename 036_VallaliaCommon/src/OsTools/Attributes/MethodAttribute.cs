using System;

namespace Vallalia.Common.OsTools.Attributes
{
    /// <summary>
    /// The name of the method that computes an enum value's convention.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class MethodAttribute : Attribute
    {
        public MethodAttribute(string methodName)
        {
            MethodName = methodName;
        }

        public string MethodName { get; }
    }
}
