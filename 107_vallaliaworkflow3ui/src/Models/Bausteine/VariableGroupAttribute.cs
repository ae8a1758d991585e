/*
 * Marks a class as a variable group, and several markers may sit on one class. It carries an
 * optional parent group id, 0 by default, and an optional type string.
 */
using System;

namespace vallalia.workflow3.ui.Models.Bausteine
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    internal sealed class VariableGroupAttribute : VariableAttribute
    {
        public VariableGroupAttribute(int id, string name, string description, bool isGlobal = false, int parentId = 0, string typ = null) : base(id, name, description, isGlobal)
        {
            ParentId = parentId;
            Typ = typ;
        }
        public int ParentId { get; }

        public string Typ { get; }
    }
}
