using System;
using System.Diagnostics;
using Vallalia.Stamm.Kanzlei;
namespace Vallalia.Kanzlei
{

    /// <summary>
    /// Stark typisierter Schlüssel für einen Auftrag.
    /// </summary>
    [DebuggerDisplay("{BereichNr}/{Adresscode}/{Auftragscode}/{VZR}")]
    [Serializable]
    public class BereichAuftragKey : IBereichAuftrag, IMandantenAuftrag, IEquatable<BereichAuftragKey>, IEquatable<IBereichAuftrag>
    {
        /// <summary>
        /// Eine leere Instanz von BereichAuftragKey.
        /// </summary>
        public static readonly BereichAuftragKey Empty = new BereichAuftragKey();

        /// <summary>
        /// All fields are readonly, so the hash code can be computed once in the constructor.
        /// </summary>
        private readonly string auftragscode;
        private readonly int bereichNr;
        private readonly MonatJahr vzr;
        private readonly string adresscode;
        private readonly int hashcode;

        /// <summary>
        /// Initialisiert eine neue Instanz der BereichAuftragKey Klasse.
        /// </summary>
        /// <param name="auftragscode">Der Auftragscode.</param>
        /// <param name="adresscode">Der Adresscode.</param>
        /// <param name="vzr">Der VZR.</param>
        public BereichAuftragKey(string auftragscode, string adresscode, MonatJahr vzr)
            : this(0, auftragscode, adresscode, vzr)
        {
        }

        /// <summary>
        /// Initialisiert eine neue Instanz der BereichAuftragKey Klasse.
        /// </summary>
        /// <param name="bereichNr">Die Bereich-Nr.</param>
        /// <param name="auftragscode">Der Auftragscode.</param>
        /// <param name="adresscode">Der Adresscode.</param>
        /// <param name="vzr">Der VZR.</param>
        public BereichAuftragKey(int bereichNr, string auftragscode, string adresscode, MonatJahr vzr)
        {
            this.bereichNr = bereichNr;
            // Null codes become empty strings, so Equals and the hash code never see null. Null
            // and "" therefore give equal keys.
            this.auftragscode = auftragscode ?? string.Empty;
            this.adresscode = adresscode ?? string.Empty;
            this.vzr = vzr;
            // Equality ignores case, so both codes are lower-cased before hashing. The tab
            // separator keeps field boundaries apart: "ab"+"c" and "a"+"bc" give different joined
            // strings.
            hashcode = string.Join("\t",
                bereichNr.ToString(),
                this.adresscode.ToLower(), this.auftragscode.ToLower(), vzr.ToString()).GetHashCode();
        }

        /// <summary>
        /// Builds a key for a Bereich from any assignment that only carries client-level fields.
        /// </summary>
        internal BereichAuftragKey(int bereichNr, IMandantenAuftrag auftrag)
            : this(bereichNr, auftrag.Auftragscode, auftrag.Adresscode, auftrag.VZR)
        {
        }

        /// <summary>
        /// Used only for Empty: Bereich 0, empty codes and an empty VZR.
        /// </summary>
        private BereichAuftragKey() : this(0, "", "", MonatJahr.Empty)
        {
        }

        /// <summary>
        /// Der Auftragscode.
        /// </summary>
        public string Auftragscode => auftragscode;

        /// <summary>
        /// Die <see cref="Mandanten"/>-Adresscode.
        /// </summary>
        public string Adresscode => adresscode;

        /// <summary>
        /// Der Abrechnungszeitraum.
        /// </summary>
        public MonatJahr VZR => vzr;

        /// <summary>
        /// Die Bereich-nr.
        /// </summary>
        public int BereichNr => bereichNr;

        /// <summary>
        /// Der Hashcode.
        /// </summary>
        /// <returns>Wert, der für Punkte dieses Typs geeignet ist.</returns>
        public override int GetHashCode() => hashcode;

        /// <summary> Gibt an, ob das Objekt gleich einem anderen Objekt ist.</summary>
        /// <param name="obj">Das Objekt, das mit diesem Objekt verglichen werden soll.</param>
        public override bool Equals(object obj) => Equals(obj as IBereichAuftrag);

        /// <summary> Gibt an, ob das Objekt gleich einem anderen Objekt vom gleichen Typ ist.</summary>
        /// <param name="other">Das Objekt, das mit diesem Objekt verglichen werden soll.</param>
        public bool Equals(BereichAuftragKey other)
        {
            // A null argument falls through to the interface overload, which returns false.
            return Equals((IBereichAuftrag)other);
        }

        /// <summary>
        /// Gibt an, ob das Objekt gleich einem anderen Objekt vom gleichen Typ ist.
        /// </summary>
        /// <param name="other">Das Objekt, das mit diesem Objekt verglichen werden soll.</param>
        /// <returns><c>true</c>, if other is the same as the current instance, otherwise <c>false</c>.</returns>
        public bool Equals(IBereichAuftrag other)
        {
            if (other == null)
            {
                return false;
            }
            // Adresscode and Auftragscode are compared without regard to case. BereichNr and VZR
            // must match exactly.
            return bereichNr == other.BereichNr &&
                   string.Compare(adresscode, other.Adresscode, true) == 0 &&
                   string.Compare(auftragscode, other.Auftragscode, true) == 0 &&
                   vzr == other.VZR;
        }

        /// <summary>
        /// Gibt an, ob das Objekt gleich x und y ist.
        /// </summary>
        /// <param name="x">The first BereichAuftragKey.</param>
        /// <param name="y">The second BereichAuftragKey.</param>
        /// <returns><c>true</c>, if x equals y, otherwise <c>false</c>.</returns>
        public static bool Equals(IBereichAuftrag x, IBereichAuftrag y)
        {
            // Two nulls count as equal, and exactly one null counts as unequal.
            if (x == null && y == null)
            {
                return true;
            }
            if (x != null && y != null)
            {
                return x.BereichNr == y.BereichNr &&
                    string.Equals(x.Adresscode, y.Adresscode, StringComparison.InvariantCultureIgnoreCase) &&
                    string.Equals(x.Auftragscode, y.Auftragscode, StringComparison.InvariantCultureIgnoreCase) &&
                    x.VZR.Equals(y.VZR);
            }
            return false;
        }
    }
}
