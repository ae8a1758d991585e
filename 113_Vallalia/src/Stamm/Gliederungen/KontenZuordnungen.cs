/*
 * Records which accounts are assigned to which Gliederung line. KontenZuordnung is an immutable
 * value holding the line, the account number, a WechselKonto flag and an Ordnungszahl.
 * KontenZuordnungen groups such values by line in a dictionary of lists. Entries are added only
 * from inside the assembly via Add and are read through TryGetGliederungszeile.
 */
using System;
using System.Collections.Generic;

namespace Vallalia.Stamm.Gliederungen
{
    [Serializable]
    public struct KontenZuordnung
    {
        private readonly UInt32 gliederungszeile;
        private readonly UInt64 kontonummer;
        private readonly Boolean wechselKonto;
        private readonly int ordnungszahl;

        internal KontenZuordnung(UInt32 gliederungszeile, UInt64 kontonummer, bool wechselKonto, int ordnungszahl)
        {
            this.gliederungszeile = gliederungszeile;
            this.kontonummer = kontonummer;
            this.wechselKonto = wechselKonto;
            this.ordnungszahl = ordnungszahl;
        }

        [CLSCompliant(false)]
        public UInt32 Gliederungszeile
        {
            get { return this.gliederungszeile; }
        }

        [CLSCompliant(false)]
        public UInt64 Kontonummer
        {
            get { return this.kontonummer; }
        }

        public Boolean WechselKonto
        {
            get { return this.wechselKonto; }
        }

        public int Ordnungszahl
        {
            get { return this.ordnungszahl; }
        }
    }

    [Serializable]
    [CLSCompliant(false)]
    public class KontenZuordnungen
    {
        private readonly Dictionary<UInt32, List<KontenZuordnung>> zuordnungen;

        internal KontenZuordnungen()
        {
            this.zuordnungen = new Dictionary<uint, List<KontenZuordnung>>();
        }

        /// <summary>
        /// The first entry for a line creates its list; later entries for the same line, including
        /// identical ones, are appended in the order they are added.
        /// </summary>
        internal void Add(KontenZuordnung ktz)
        {
            if (this.zuordnungen.TryGetValue(ktz.Gliederungszeile, out var liste) == false)
            {
                liste = new List<KontenZuordnung>();
                this.zuordnungen.Add(ktz.Gliederungszeile, liste);
            }
            liste.Add(ktz);
        }

        /// <summary>
        /// Hands out the stored list itself, so changes to it alter the collection; for an unknown
        /// line it returns false and liste is null.
        /// </summary>
        public bool TryGetGliederungszeile(UInt32 gliederungszeile, out List<KontenZuordnung> liste)
        {
            return this.zuordnungen.TryGetValue(gliederungszeile, out liste);
        }
    }
}
