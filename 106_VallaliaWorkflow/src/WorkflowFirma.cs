/*
 * Immutable record of a Firma, holding its id, number, name and whether it is the standard one,
 * all fixed by the constructor.
 */
#nullable disable
using System;
using System.Diagnostics;

namespace Vallalia.Workflow
{
    [Serializable]
    [DebuggerDisplay("{Nummer} - {Name,nq} {(IsStandard ? \"*\" : \"\"),nq}")]
    [System.ComponentModel.ImmutableObject(true)]
    public class WorkflowFirma
    {
        public WorkflowFirma(long id, int nummer, string name, bool isStandard)
        {
            this.Id = id;
            this.Nummer = nummer;
            this.Name = name;
            this.IsStandard = isStandard;
        }

        public long Id { get; }

        public int Nummer { get; }

        public string Name { get; }

        /// <summary>
        /// Shown with a trailing asterisk in the debugger display.
        /// </summary>
        public bool IsStandard { get; }
    }
}
