/*
 * Holds person search criteria as a serializable set of settable properties. Most criteria are
 * nullable or strings, so a value can be left unset, and there is a count of rows to skip.
 */
using System;
using Vallalia;

namespace DrariRia
{
    [Serializable]
    public class PersonSearchParameters
    {
        public DateTime? Stichtag { get; set; }
        public bool IgnoreNatuerliche { get; set; }
        public bool IgnoreJuristische { get; set; }
        public long? Id { get; set; }
        public long? MandantId { get; set; }
        public PersonArt? Art { get; set; }
        public string Name { get; set; }
        public string Vorname { get; set; }
        public string Postleitzahl { get; set; }
        public string Ort { get; set; }
        public int? Kundennummer { get; set; }
        public int SkipRows { get; set; }
      

    }
}
