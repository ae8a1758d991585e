/*
 * Marks a property, possibly several times, as a field of the variable group given by GroupId; the
 * base name and description are always fixed to "Placeholder".
 */
using Vallalia.Common.OsTools.Annotations;

namespace Vallalia.Rechnungswesen.KontoAuszugManager.Data.Bausteine
{
    [System.AttributeUsage(System.AttributeTargets.Property, AllowMultiple = true)]
    public sealed class GroupFieldAttribute : VariableAttribute
    {
        public int GroupId { get; }

        public GroupFieldAttribute(int groupId, int id, BausteineVerwendung verwendung, bool isGlobal = false)
            : base(id, "Placeholder", "Placeholder", verwendung, isGlobal)
        {
            GroupId = groupId;
        }
    }
}
