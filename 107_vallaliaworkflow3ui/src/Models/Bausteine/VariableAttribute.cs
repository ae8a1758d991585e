/*
 * Serves as the base attribute for the variable metadata that is attached to code, carrying an id,
 * name, description and global flag; IsGlobal is kept out of JSON.
 */
using System;
using Newtonsoft.Json;

namespace vallalia.workflow3.ui.Models.Bausteine
{
    internal abstract class VariableAttribute : Attribute
    {
        protected VariableAttribute(int id, string name, string description, bool isGlobal)
        {
            Id = id;
            Name = name;
            Description = description;
            IsGlobal = isGlobal;
        }

        public int Id { get; }
        public string Name  { get; }
        public string Description { get; }
        [JsonIgnore]
        public bool IsGlobal { get; }
    }
}
