/*
 * Serializable record of one property change: its name, display name, and old and new values as
 * strings.
 */
#region

using System;

#endregion

namespace Vallalia.Core.Validity
{
    [Serializable]
    public struct ChangedPropertyWithValues
    {
        public string PropertyName { get; set; }

        public string DisplayName { get; set; }

        public string NewValue { get; set; }

        public string OldValue { get; set; }
    }
}
