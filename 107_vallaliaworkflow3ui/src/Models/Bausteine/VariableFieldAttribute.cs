/*
 * Marks a property as a variable field, and several markers may sit on one property. It adds the
 * id of the owning group and the field type, which VariableTemplate's attribute constructor
 * copies.
 */
using System;

namespace vallalia.workflow3.ui.Models.Bausteine
{
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = true)]
    internal sealed class VariableFieldAttribute : VariableAttribute
    {
        public VariableFieldAttribute(int groupId, int id, string name, string description, VariableFieldTypes fieldType, bool isGlobal = false) : base(id, name, description, isGlobal)
        {
            GroupId = groupId;
            FieldType = fieldType;
        }
        public int GroupId { get; }
        public VariableFieldTypes FieldType { get; }
    }
}
