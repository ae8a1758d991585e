using System.Collections.Generic;

namespace vallalia.TorderelTransfer
{
    /// <summary>
    /// A file of a transfer document: its name in the archive, its kind and the key/value properties written with
    /// it.
    /// </summary>
    public sealed class Extension
    {
        public Extension(string dateiname, ExtensionType typ, Dictionary<string, string> properties)
        {
            Dateiname = dateiname;
            Typ = typ;
            Properties = properties ?? new Dictionary<string, string>();
        }

        public Extension(string dateiname, ExtensionType typ) : this(dateiname, typ, null)
        {
        }

        public string Dateiname { get; }
        public ExtensionType Typ { get; }
        public Dictionary<string, string> Properties { get; }
    }
}
