/*
 * Holds one serializable person hit with address parts and flags. It also has read-only properties
 * that join the parts into display strings, trimming so that missing parts leave no stray spaces
 * or commas.
 */
using System;

using Vallalia.Data;
using Vallalia;

namespace DrariRia
{
    [Serializable]
    public class PersonSearchResult : ISearchResult
    {
        public long Id { get; set; }
        public string Number { get; set; }
        public string Titel { get; set; }
        public string Vorname { get; set; }
        public string Name { get; set; }
        public string Strasse { get; set; }
        public string Postleitzahl { get; set; }
        public string Ort { get; set; }
        public string PersonName
        {
            // Trims after each join. For example, Titel "Dr", Vorname null and Name "Muster" give
            // "Dr Muster". With no title or first name, the inner part trims to "" and the result
            // is just "Muster".
            get { return ((Titel + " " + Vorname).Trim() + " " + Name).Trim(); }
        }
        public string Adresse
        {
            get
            {
                // && binds tighter than ||, so the test is "PLZ and Ort both empty, or Strasse
                // empty". Then no comma is used. "12345", "Ort", null gives "12345 Ort"; all three
                // set give "12345 Ort, Hauptstr. 1".
                if (string.IsNullOrEmpty(Postleitzahl) && string.IsNullOrEmpty(Ort) || string.IsNullOrEmpty(Strasse))
                    return ((Postleitzahl + " " + Ort).Trim() + Strasse).Trim();
                else
                    return ((Postleitzahl + " " + Ort).Trim() + ", " + Strasse).Trim();
            }
        }
        public string FullName
        {
            get
            {
                // Both getters return trimmed concatenations, never null. The comma appears only
                // when name and address are both non-empty.
                if (string.IsNullOrEmpty(PersonName) || string.IsNullOrEmpty(Adresse))
                    return (PersonName + Adresse).Trim();
                else
                    return (PersonName + ", " + Adresse).Trim();
            }
        }
        public string FirmaNrClip { get; set; }
        public string Adresscode { get; set; }
        public bool SynchronisationsSperre { get; set; }
        public virtual AdressePersonSynchroRichtung Synchronisationsart { get; set; }
        public bool IsJuristisch
        {
            // Derived from IsNatuerlich, so it cannot be set on its own.
            get { return !IsNatuerlich; }
        }
        public bool IsNatuerlich { get; set; }
        public bool IsEinzelunternehmen { get; set; }
    }
}
