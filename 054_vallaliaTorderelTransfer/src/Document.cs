using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace vallalia.TorderelTransfer
{
    /// <summary>
    /// A document of a transfer archive: its type, the process it is meant for, its guid and the files
    /// (extensions) that make it up, with description, repository levels, additional information and key words.
    /// </summary>
    public sealed class Document
    {
        public Document(DocumentType typ, Process process, Guid guid, Collection<Extension> extension)
        {
            Typ = typ;
            Process = process;
            Guid = guid;
            Extension = extension ?? new Collection<Extension>();
        }

        public DocumentType Typ { get; }
        public Process Process { get; }
        public Guid Guid { get; }
        public Collection<Extension> Extension { get; }
        public string Description { get; set; }
        public Dictionary<string, string> Repositories { get; set; }
        public string AdditionalInfo { get; set; }
        public string KeyWords { get; set; }
    }
}
