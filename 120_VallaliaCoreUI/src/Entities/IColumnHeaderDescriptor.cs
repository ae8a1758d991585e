/*
 * Pairs a column's DisplayMember with its FieldName, both as settable strings.
 */
using System.Runtime.CompilerServices;

namespace Vallalia.Core.UI.Entities
{
    public interface IColumnHeaderDescriptor
    {
        string DisplayMember { get; set; }
        string FieldName { get; set; }
    }
}
