using System;

namespace Vallalia.Beratung
{
    /// <summary>
    /// Art der Kontenfindung eines Bausteins (1. Auswahl). Die Erkennung ist der Text, der im
    /// Argument ParaKontenFindung steht; jede Art gibt es genau einmal, verglichen wird sie über
    /// die Referenz.
    /// </summary>
    internal sealed class KontenFindung
    {
        public static readonly KontenFindung Empty = new KontenFindung(KontenFindungTypes.Empty, "Einzelkonten");
        public static readonly KontenFindung Kontenart = new KontenFindung(KontenFindungTypes.Kontenart, "Kontenart");
        public static readonly KontenFindung Kontenbereich = new KontenFindung(KontenFindungTypes.Kontenbereich, "Kontenbereich");
        public static readonly KontenFindung BilanzPositionsbereich = new KontenFindung(KontenFindungTypes.BilanzPositionsbereich, "Bilanzpositionsbereich");
        public static readonly KontenFindung BWATextIdBereich = new KontenFindung(KontenFindungTypes.TextIdBereich, "Text-Id-Bereich");

        internal static readonly KontenFindung[] Alle = { Empty, Kontenart, Kontenbereich, BilanzPositionsbereich, BWATextIdBereich };

        private readonly KontenFindungTypes typ;
        private readonly string erkennung;

        private KontenFindung(KontenFindungTypes typ, string erkennung)
        {
            this.typ = typ;
            this.erkennung = erkennung;
        }

        public KontenFindungTypes Typ
        {
            get { return typ; }
        }

        public string Erkennung
        {
            get { return erkennung; }
        }

        /// <summary>
        /// Die Art zur Erkennung; eine leere oder unbekannte Erkennung ergibt Empty.
        /// </summary>
        public static KontenFindung GetFindungByErkennung(string erkennung)
        {
            foreach (KontenFindung findung in Alle)
            {
                if (string.Equals(findung.Erkennung, erkennung))
                    return findung;
            }
            return Empty;
        }

        public override string ToString()
        {
            return erkennung;
        }
    }
}
