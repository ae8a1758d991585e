/*
 * Pairs a name with a format definition string, both set in the constructor; the debugger shows
 * the definition.
 */
using System.Diagnostics;

namespace vallalia.workflow3.ui.Models.Bausteine
{
    [DebuggerDisplay("{Definition}")]
    internal sealed class FormatDef
    {
        public FormatDef(string name, string definition)
        {
            Name = name;
            Definition = definition;
        }

        public string Name { get; }

        public string Definition { get; private set; }

    }
}
