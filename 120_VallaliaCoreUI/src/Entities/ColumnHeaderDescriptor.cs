/*
 * Pairs a field name with a display member; both stay settable after construction.
 */
namespace Vallalia.Core.UI.Entities
{
    public class ColumnHeaderDescriptor : IColumnHeaderDescriptor
    {
        public string DisplayMember { get; set; }
        public string FieldName { get; set; }
        public ColumnHeaderDescriptor(string fieldName, string displayMember)
        {
            FieldName = fieldName;
            DisplayMember = displayMember;
        }

        /// <summary>
        /// With one argument the field name doubles as display member, so "Price" gives "Price" for
        /// both.
        /// </summary>
        public ColumnHeaderDescriptor(string fieldName)
        {
            FieldName = fieldName;
            DisplayMember = fieldName;
        }
    }
}
