/*
 * Common base for the building-block attributes, holding id, name, description, allowed usage and
 * the global flag; each value is set once in the constructor and is only readable afterwards.
 */
using Vallalia.Common.OsTools.Annotations;
using Newtonsoft.Json;

namespace Vallalia.Rechnungswesen.KontoAuszugManager.Data.Bausteine
{
    public abstract class VariableAttribute : System.Attribute
    {
        public int Id { get; private set; }
        public string Name { get; private set; }
        public string Description { get; private set; }

        /// <summary>
        /// <para>Die Applikationsglobalen Bausteine dürfen nicht verändert werden</para>
        /// 
        /// </summary>
        [JsonIgnore]
        public bool IsGlobal { get; private set; }

        /// <summary>
        /// Verwendung and IsGlobal are both left out when Json.NET serializes the attribute.
        /// </summary>
        [JsonIgnore]
        public BausteineVerwendung Verwendung { get; }

        protected VariableAttribute(int id, string name, string description, BausteineVerwendung verwendung, bool isGlobal)
        {
            Id = id;
            Name = name;
            Description = description;
            Verwendung = verwendung;
            IsGlobal = isGlobal;
        }
    }
}
