using System;
using System.Diagnostics;

namespace Vallalia.Beratung
{
    /// <summary>
    /// Group of placeholders, as the placeholder lists show them (a tree node per group with its
    /// <see cref="Bezeichnung"/>). Compared by reference; used as dictionary key.
    /// </summary>
    [Serializable()]
    [DebuggerDisplay("{Bezeichnung}")]
    public sealed class BausteinGruppen
    {
        private readonly string bezeichnung;

        public BausteinGruppen(string bezeichnung)
        {
            this.bezeichnung = bezeichnung;
        }

        public string Bezeichnung
        {
            get { return this.bezeichnung; }
        }

        public override string ToString()
        {
            return this.bezeichnung;
        }

        // The titles are a guess from the member names.
        public static readonly BausteinGruppen Adresse = new BausteinGruppen("Adresse");
        public static readonly BausteinGruppen AfaNet = new BausteinGruppen("Anlagenbuchhaltung");
        public static readonly BausteinGruppen Artikel = new BausteinGruppen("Artikel");
        public static readonly BausteinGruppen Auswertungen = new BausteinGruppen("Auswertungen");
        public static readonly BausteinGruppen BWA = new BausteinGruppen("BWA");
        public static readonly BausteinGruppen Beraterdaten = new BausteinGruppen("Beraterdaten");
        public static readonly BausteinGruppen Bericht = new BausteinGruppen("Bericht");
        public static readonly BausteinGruppen Bescheide = new BausteinGruppen("Bescheide");
        public static readonly BausteinGruppen Finanzaemter = new BausteinGruppen("Finanzämter");
        public static readonly BausteinGruppen Geschaeftsfuehrer = new BausteinGruppen("Geschäftsführer");
        public static readonly BausteinGruppen Gesellschafter = new BausteinGruppen("Gesellschafter");
        public static readonly BausteinGruppen Mandant = new BausteinGruppen("Mandant");
        public static readonly BausteinGruppen MandantBericht = new BausteinGruppen("Mandant Berichtsdaten");
        public static readonly BausteinGruppen OPOS = new BausteinGruppen("Offene Posten");
        public static readonly BausteinGruppen Personenkonten = new BausteinGruppen("Personenkonten");
        public static readonly BausteinGruppen Sachbearbeiter = new BausteinGruppen("Sachbearbeiter");
        public static readonly BausteinGruppen Sonstiges = new BausteinGruppen("Sonstiges");
        public static readonly BausteinGruppen Steuern = new BausteinGruppen("Steuern");
        public static readonly BausteinGruppen Zeitraumsdaten = new BausteinGruppen("Zeitraumsdaten");
    }
}
