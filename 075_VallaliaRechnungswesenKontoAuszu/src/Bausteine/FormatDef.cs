// ReSharper disable UnusedMember.Global

using System.Diagnostics;

namespace Vallalia.Rechnungswesen.KontoAuszugManager.Data.Bausteine
{
    /// <summary>
    /// Immutable pair of a format name and its definition string; the debugger display shows only
    /// the definition. Neither argument is checked.
    /// </summary>
    [DebuggerDisplay("{Definition}")]
    public sealed class FormatDef
    {
        public string Name { get; }
        public string Definition { get; }

        public FormatDef(string name, string definition)
        {
            Name = name;
            Definition = definition;
        }
    }
}
