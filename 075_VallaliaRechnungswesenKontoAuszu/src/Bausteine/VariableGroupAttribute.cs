/*
 * Marks a class, possibly several times, as a variable group with an optional parent group id and
 * a type string.
 */
using Vallalia.Common.OsTools.Annotations;

namespace Vallalia.Rechnungswesen.KontoAuszugManager.Data.Bausteine
{
    [System.AttributeUsage(System.AttributeTargets.Class, AllowMultiple = true)]
    public sealed class VariableGroupAttribute : VariableAttribute
    {
        public int ParentId { get; private set; }

        public string Typ { get; private set; }

        /// <summary>
        /// If the optional arguments are left out, the group is not global, ParentId is 0 and Typ
        /// is null.
        /// </summary>
        public VariableGroupAttribute(int id, string name, string description,
            BausteineVerwendung verwendung, bool isGlobal = false, int parentId = 0, string typ = null)
        : base(id, name, description, verwendung, isGlobal)
        {
            ParentId = parentId;
            Typ = typ;
        }
    }
}
