using System;
using Vallalia.Data;
using Vallalia.Stamm.Verteiltabellen;
using System.Windows.Forms;
using System.ComponentModel;
using System.Diagnostics;
using System.Collections;
using System.Collections.Generic;

namespace Vallalia.Stamm
{
    /// <summary>
    /// Implimentation der Mandantenklasse.
    /// </summary>
    [Serializable]
    [DebuggerDisplay("{Nummer} {Name}")]
    public class Mandant : MandantBase, IComparable<Mandant>
    {
        /// <summary>
        /// Credit limits, income tax and trade tax are created on first access by their getters;
        /// income and trade tax are not serialized and are rebuilt after deserialization.
        /// </summary>
        private MandKreditlimit kreditlimits;
        [NonSerialized]
        private MandantenEST einkommensteuer;
        [NonSerialized]
        private MandantenGST gewerbesteuer;
        private MandantenFinanzaemter finanzaemter;
        private Adresse adresse;
        private readonly MandantAfa anlagenbuchhaltung;
        /// <summary>
        /// The drive is not serialized, so after deserialization it is null and the Adresse getter
        /// falls back to the central drive from the configuration.
        /// </summary>
        [NonSerialized]
        private readonly string vallaliaLw;

        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="Mandant"/> Klasse.
        /// </summary>
        public Mandant()
        {
            // Every constructor path runs this one, so Anlagenbuchhaltung is never null and the
            // drive defaults to the central drive from the configuration.
            anlagenbuchhaltung = new MandantAfa(this);
            vallaliaLw = Config.Winmenue.ZentralesLaufwerk;
        }

        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="Mandant"/> Klasse.
        /// </summary>
        /// <param name="mdtNr">Der <see cref="Mandant.Nummer">MandantenNummer</see>.</param>
        [CLSCompliant(false)]
        public Mandant(uint mdtNr)
            : this(Config.Winmenue.ZentralesLaufwerk, mdtNr)
        { }

        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="Mandant"/> Klasse.
        /// </summary>
        /// <param name="laufwerk">Das Datenlaufwerk.</param>
        /// <param name="mdtNr">Der <see cref="Mandant.Nummer">MandantenNummer</see>.</param>
        [CLSCompliant(false)]
        public Mandant(string laufwerk, uint mdtNr)
            : this()
        {
            // Overwrites the default drive set by this(), so an explicit drive wins over the
            // configured one.
            this.Nummer = mdtNr;
            vallaliaLw = laufwerk;
        }

        /// <summary>Mandanten-Einkommensteuer</summary>
        public MandantenEST Einkommensteuer
        {
            get
            {
                if (einkommensteuer == null)
                    this.einkommensteuer = new MandantenEST(this);
                return einkommensteuer;
            }
        }

        /// <summary>Mandant Kreditlimite</summary>
        public MandKreditlimit Kreditlimits
        {
            get
            {
                if (kreditlimits == null)
                    kreditlimits = new MandKreditlimit(this);
                return kreditlimits;
            }
        }

        /// <summary>Mandanten-Gewerbesteuer</summary>
        public MandantenGST Gewerbesteuer
        {
            get
            {
                if (gewerbesteuer == null)
                    this.gewerbesteuer = new MandantenGST(this);
                return gewerbesteuer;
            }
        }

        /// <summary>
        /// Eingabe der Finanzaemter zum Mandanten.
        /// </summary>
        /// <remarks>Sollte nicht mehr verwendet werden, man sollte mit
        /// <see cref="SteuernummerManager.LoadSteuernummerMandant"/> full
        /// von der Datenbank laden.</remarks>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("SteuernummerManager verwenden.", true)]
        public MandantenFinanzaemter Finanzaemter
        {
            get
            {
                if (finanzaemter == null)
                    this.finanzaemter = new MandantenFinanzaemter(Config.Winmenue.ZentralesLaufwerk, this);
                return this.finanzaemter;
            }
        }

        /// <summary>
        /// Zugriffstatz für Einstellungen der Anlagenbuchhaltung.
        /// </summary>
        public MandantAfa Anlagenbuchhaltung { get { return anlagenbuchhaltung; } }

        /// <summary>
        /// Adressstammdaten.
        /// </summary>
        public Adresse Adresse
        {
            get
            {
                if (adresse == null)
                {
                    // With no Adresscode no lookup is made and the property stays null; a failed
                    // lookup also stays null and is retried on the next access.
                    if (!string.IsNullOrEmpty(Adresscode))
                    {
                        using (var con = new VallaliaDbConnection(vallaliaLw ?? Config.Winmenue.ZentralesLaufwerk, VallaliaDbTypEnum.Org, 0))
                        {
                            var adressen = new Adressen(con);
                            this.adresse = adressen.TryGetAdresse(Adresscode);
                        }
                    }
                }
                return this.adresse;
            }
        }

        #region IComparable Member

        public int CompareTo(Mandant other)
        {
            // Sorts descending by number and puts null before every client; note this is the
            // reverse of SortByNumber, which sorts ascending.
            if (other == null || other.Nummer < this.Nummer)
                return -1;
            else if (other.Nummer == this.Nummer)
                return 0;
            else
                return 1;
        }

        #endregion

        /// <summary>
        /// Liefert den Sortierer nach Mandantennummer.
        /// </summary>
        /// <value>The sort by number.</value>
        public static IComparer SortByNumber
        {
            // Returns a new comparer on every call; it is stateless, so caching it would be
            // equivalent.
            get { return new SortByNumberClass(); }
        }

        /// <summary>
        /// Sortiert nach Mandantennummer aufsteigend.
        /// </summary>
        private class SortByNumberClass : IComparer<Mandant>, IComparer
        {
            /// <summary>
            /// Sortiert nach Mandantennummer aufsteigend.
            /// </summary>
            /// <param name="x">Mandant in der Sortierung weiter vorne</param>
            /// <param name="y">Mandant in der Sortierung weiter hinten</param>
            /// <returns></returns>
            public int Compare(Mandant x, Mandant y)
            {
                // Nulls sort first; two nulls are equal. The final branches assume both are
                // non-null.
                if (x == null && y != null)
                    return -1;
                else if (x == null && y == null)
                    return 0;
                else if (x != null && y == null)
                    return 1;
                else if (x.Nummer < y.Nummer)
                    return -1;
                else if (x.Nummer == y.Nummer)
                    return 0;
                else
                    return 1;
            }

            /// <summary>
            /// Sortiert nach Mandantennummer aufsteigend.
            /// </summary>
            /// <param name="x">Mandant in der Sortierung weiter vorne</param>
            /// <param name="y">Mandant in der Sortierung weiter hinten</param>
            /// <returns></returns>
            public int Compare(object x, object y)
            {
                // An object that is not a Mandant becomes null and therefore sorts as a null entry
                // instead of throwing.
                return Compare(x as Mandant, y as Mandant);
            }
        }

        /// <summary>Passwort Prüfung</summary>
        /// <param name="art">Art der Prüfung.</param>
        /// <returns></returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Überladung mit Laufwerk verwwenden.", true)]
        public bool HasPasswortByArt(MandantPasswortArt art)
        {
            return HasPasswortByArt(Config.Winmenue.ZentralesLaufwerk, art);
        }

        /// <summary>Passwort Prüfung</summary>
        /// <param name="owner">Eigentümer.</param>
        /// <param name="art">Art der Prüfung.</param>
        /// <returns></returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Überladung mit Laufwerk verwenden.", true)]
        public bool CheckPasswortByArt(IWin32Window owner, MandantPasswortArt art)
        {
            return CheckPasswortByArt(Config.Winmenue.ZentralesLaufwerk, owner, art);
        }
    }
}
