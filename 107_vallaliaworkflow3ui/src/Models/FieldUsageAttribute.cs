using System;

namespace vallalia.workflow3.ui.Models
{
    /// <summary>
    /// Marks where a capture field (<see cref="Erfassungsdatenfelder"/>) is entered: in the document header,
    /// in the positions or in both (<see cref="FieldUsages"/>).
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class FieldUsageAttribute : Attribute
    {
        public FieldUsageAttribute(FieldUsages usage)
        {
            Usage = usage;
        }

        public FieldUsages Usage { get; }
    }
}
