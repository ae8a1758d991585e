// Stand-in for the Xenocode obfuscator's marker attributes (Xenocode.Client.Attributes), which the Galvira FinTS
// library puts on its classes. They carry no behaviour at run time.
using System;

namespace Xenocode.Client.Attributes
{
    [AttributeUsage(AttributeTargets.All, Inherited = false)]
    public sealed class RenameSymbolAttribute : Attribute
    {
        public RenameSymbolAttribute(bool fRename) { Rename = fRename; }
        public bool Rename { get; }
    }

    [AttributeUsage(AttributeTargets.All, Inherited = false)]
    public sealed class EntryPointAttribute : Attribute
    {
    }
}
