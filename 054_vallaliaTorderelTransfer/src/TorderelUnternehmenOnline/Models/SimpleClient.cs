/*
 * Plain mutable client record implementing ISimpleClient: a string id, the integers Consultant and
 * Number, and a name, with no JSON key mapping.
 */
using vallalia.TorderelTransfer.TorderelUnternehmenOnline.Interfaces;

namespace vallalia.TorderelTransfer.TorderelUnternehmenOnline.Models
{
    [System.Serializable]
    public class SimpleClient : ISimpleClient
    {
        public string Id { get; set; }
        public int Consultant { get; set; }
        public int Number { get; set; }
        public string Name { get; set; }
    }
}
