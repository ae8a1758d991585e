using System;

namespace Vallalia.Common.OsTools.Attributes
{
    /// <summary>
    /// Whether the check box column of a bool? property shows the third (null) state; without the attribute it does.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class IsThreeStateAttribute : Attribute
    {
        public IsThreeStateAttribute(bool isThreeState)
        {
            IsThreeState = isThreeState;
        }

        public bool IsThreeState { get; }
    }
}
