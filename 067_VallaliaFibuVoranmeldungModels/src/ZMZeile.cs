using System;
using System.Collections.Generic;
using System.Linq;

namespace Vallalia.Fibu.Voranmeldung.Models
{
    /// <summary>
    /// One described form line with its tax codes. ParentZeile 0 is used for top level lines in the
    /// shown years.
    /// </summary>
    [Serializable]
    [System.Diagnostics.DebuggerDisplay("Parent: {ParentZeile}, Zeile: {Zeile}")]
    public class ZMZeile
    {
        public ZMZeile(int parentZeile, int zeile, string beschreibung, IEnumerable<ZMKennziffer> kennziffern, bool isSumme = false)
        {
            ParentZeile = parentZeile;
            Zeile = zeile;
            Beschreibung = beschreibung;
            // A null kennziffern becomes an empty list, so Kennziffern is never null.
            Kennziffern = kennziffern?.ToList() ?? new List<ZMKennziffer>();
            IsSumme = isSumme;
        }
        /// <summary>
        /// gibt an ob es sich für die anschluss arbeit um eine Summenzeile handelt, sprich das diese Zeile
        /// die Summe ihrer Vorcontainer ist
        /// </summary>
        public bool IsSumme { get; }
        public List<ZMKennziffer> Kennziffern { get; }
        public int ParentZeile { get; }
        public int Zeile { get; }
        public string Beschreibung { get; }

        /// <summary>
        /// Set by ZMZeilen.Add when the line is registered.
        /// </summary>
        public ZMZeilen Container { get; internal set; }
    }
}
