/*
 * Marks a property, possibly several times, as a typed variable field inside a group;
 * VariableTemplate's public constructor takes the name, description, field type and id from it.
 */
using Vallalia.Common.OsTools.Annotations;

namespace Vallalia.Rechnungswesen.KontoAuszugManager.Data.Bausteine
{
    [System.AttributeUsage(System.AttributeTargets.Property, AllowMultiple = true)]
    public sealed class VariableFieldAttribute : VariableAttribute
    {
        public int GroupId { get; }
        public VariableFieldTypes FieldType { get;  }

        public VariableFieldAttribute(int groupId, int id, string name, string description,
            VariableFieldTypes fieldType, BausteineVerwendung verwendung, bool isGlobal = false)
            : base(id, name, description, verwendung, isGlobal)
        {
            GroupId = groupId;
            FieldType = fieldType;
        }
    }

}
