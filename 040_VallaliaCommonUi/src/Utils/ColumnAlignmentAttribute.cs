using System;
using System.Windows;

namespace Vallalia.Common.Ui.Utils
{
    /// <summary>
    /// The horizontal alignment of a property's data grid column (DataGridBehavior.UseColumnAlignment).
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class ColumnAlignmentAttribute : Attribute
    {
        public ColumnAlignmentAttribute(HorizontalAlignment alignment)
        {
            Alignment = alignment;
        }

        public HorizontalAlignment Alignment { get; }
    }
}
