using System;

namespace vallalia.workflow3.ui.Models
{
    /// <summary>
    /// Marks a capture field that is shown but not entered; read by <c>AttribUtil.IsReadOnlyFeld</c>.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class ReadOnlyFeldAttribute : Attribute
    {
        public ReadOnlyFeldAttribute(bool isReadOnly = true)
        {
            IsReadOnly = isReadOnly;
        }

        public bool IsReadOnly { get; }
    }
}
