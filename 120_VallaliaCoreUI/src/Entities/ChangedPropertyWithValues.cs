/*
 * Serializable value type carrying one property's name, its display label, and its old and new
 * values as strings.
 */
using System;

namespace Vallalia.Core.UI.Entities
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
