/*
 * Models the two account assignments, Bilanz and GuV, as a closed set of shared instances that the
 * static constructor builds once and keeps in a private array. Each instance pairs a
 * Kontenzuordnung value with a one-letter Kuerzel and a display name. The TryGetKontoZuordnung
 * overloads scan that array by Kuerzel, by KontoZuordnungEnum or by Kontenzuordnung and hand back
 * the shared instance, and FromKuerzel builds on the Kuerzel lookup. The members marked obsolete
 * with error set to true map KontoZuordnungEnum onto the same instances or onto fixed tables.
 */
namespace Vallalia.Stamm
{
    using System;
    using System.ComponentModel;


    /// <summary>
    /// Stellt die Kontenzuordnung dar.
    /// </summary>
    [Serializable]
    public class KontoZuordnung
    {
        /// <summary>
        /// Bilanz-Konto
        /// </summary>
        public static readonly KontoZuordnung Bilanz;

        /// <summary>
        /// GuV-Konto
        /// </summary>
        public static readonly KontoZuordnung GuV;

        /// <summary>
        /// Holds exactly the Bilanz and GuV instances in that order; every lookup scans it from
        /// index 0, so the first match wins.
        /// </summary>
        private static readonly KontoZuordnung[] zuordnungArray;
        private readonly string kuerzel;
        private readonly string name;
        private readonly Kontenzuordnung zuordnungPg;

        /// <summary>
        /// Fills the array and the public static fields in one step, so Bilanz and
        /// zuordnungArray[0] are the same object, as are GuV and zuordnungArray[1]; lookups
        /// therefore return instances that are reference-equal to these fields.
        /// </summary>
        static KontoZuordnung()
        {
            zuordnungArray = new KontoZuordnung[2];
            Bilanz = zuordnungArray[0] = new KontoZuordnung(Kontenzuordnung.Bilanz, "b", "Bilanz-Konto");
            GuV = zuordnungArray[1] = new KontoZuordnung(Kontenzuordnung.GuV, "g", "GuV-Konto");
        }

        private KontoZuordnung(Kontenzuordnung art, string kuerzel, string name)
        {
            this.kuerzel = kuerzel;
            this.name = name;
            zuordnungPg = art;
        }

        [Obsolete("Die statischen Member Bilanz oder GuV verwenden.", true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public KontoZuordnung(KontoZuordnungEnum Zuordnung)
        {
            // If the lookup fails, the fields keep their defaults: null name and Kuerzel and the
            // default Kontenzuordnung value.
            KontoZuordnung p;
            if (TryGetKontoZuordnung(Zuordnung, out p))
            {
                this.zuordnungPg = p.zuordnungPg;
                this.name = p.name;
                this.kuerzel = p.kuerzel;
            }
        }

        [Obsolete("Die statischen Member Bilanz oder GuV verwenden.", true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public KontoZuordnung(string Kuerzel)
        {
            // As in the enum constructor, a failed lookup leaves name and Kuerzel null and
            // ZuordnungPg at its default.
            KontoZuordnung p;

            if (TryGetKontoZuordnung(Kuerzel, out p))
            {
                this.name = p.name;
                this.kuerzel = p.kuerzel;
                this.zuordnungPg = p.zuordnungPg;
            }
        }

        [Obsolete("Eigenschaft ZuordnungPg verwenden.", true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public KontoZuordnungEnum Enum
        {
            // Converts numerically through byte, so the result is the KontoZuordnungEnum value
            // with the same number as ZuordnungPg, keeping only its low eight bits.
            get { return (KontoZuordnungEnum)(byte)ZuordnungPg; }
        }

        /// <summary>
        /// KontoZuordnung
        /// </summary>
        public string Kuerzel
        {
            get { return kuerzel; }
        }

        /// <summary>
        /// KontoZuordnung-Bezeichnung
        /// </summary>
        public string Name
        {
            get { return name; }
        }

        /// <summary>
        /// KontoZuordnung
        /// </summary>
        public Kontenzuordnung ZuordnungPg
        {
            get { return zuordnungPg; }
        }

        [Obsolete("Die statischen Member Bilanz oder GuV verwenden.", true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static KontoZuordnung GetKontozuordnungFromEnum(KontoZuordnungEnum Zuordnung)
        {
            return new KontoZuordnung(Zuordnung);
        }

        [Obsolete("Die statischen Member Bilanz oder GuV verwenden.", true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static string GetKuerzel(KontoZuordnungEnum Zuordnung)
        {
            string kuerzel = null;
            // Only Bilanz_Konto and GuV_Konto map to a Kuerzel; Keine and any other value throw
            // ArgumentException, so null is never returned.
            switch (Zuordnung)
            {
                case KontoZuordnungEnum.Bilanz_Konto:
                    kuerzel = "b";
                    break;
                case KontoZuordnungEnum.GuV_Konto:
                    kuerzel = "g";
                    break;

                case KontoZuordnungEnum.Keine:
                default:
                    throw new System.ArgumentException("Keine gültige Kontenzuordnung: " + Zuordnung.ToString());
            }
            return kuerzel;
        }

        [Obsolete("Die statischen Member Bilanz oder GuV verwenden.", true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static string GetName(KontoZuordnungEnum Zuordnung)
        {
            string name = null;
            // Same mapping rule as GetKuerzel: any value other than the two account types throws
            // ArgumentException.
            switch (Zuordnung)
            {
                case KontoZuordnungEnum.Bilanz_Konto:
                    name = "Bilanz-Konto";
                    break;
                case KontoZuordnungEnum.GuV_Konto:
                    name = "GuV-Konto";
                    break;

                default:
                    throw new System.ArgumentException("Keine gültige Kontenzuordnung: " + Zuordnung.ToString());
            }

            return name;
        }

        public static bool TryGetKontoZuordnung(string kuerzel, out KontoZuordnung item)
        {
            foreach (KontoZuordnung zuordnung in zuordnungArray)
            {
                // Ordinal case-insensitive match, so "B" and "b" both find Bilanz; a null kuerzel
                // matches nothing because both stored Kuerzel values are non-null.
                if (string.Equals(zuordnung.kuerzel, kuerzel, StringComparison.OrdinalIgnoreCase))
                {
                    item = zuordnung;
                    return true;
                }
            }

            item = null;
            return false;
        }

        [Obsolete("Statische Member Bilanz oder GuV verwenden.", true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static bool TryGetKontoZuordnung(KontoZuordnungEnum art, out KontoZuordnung item)
        {
            foreach (KontoZuordnung zuordnung in zuordnungArray)
            {
                // Compares through the Enum property, that is, the byte-converted ZuordnungPg of
                // each stored instance.
                if (zuordnung.Enum == art)
                {
                    item = zuordnung;
                    return true;
                }
            }

            item = null;
            return false;
        }

        public static bool TryGetKontoZuordnung(Kontenzuordnung art, out KontoZuordnung item)
        {
            foreach (KontoZuordnung zuordnung in zuordnungArray)
            {
                // Any value other than the two stored ones yields false with a null item.
                if (zuordnung.zuordnungPg == art)
                {
                    item = zuordnung;
                    return true;
                }
            }

            item = null;
            return false;
        }

        public static KontoZuordnung FromKuerzel(string kuerzel)
        {
            KontoZuordnung znr;
            if (TryGetKontoZuordnung(kuerzel, out znr))
                return znr;
            // For an unknown Kuerzel a fresh instance is returned rather than null: ZuordnungPg is
            // Undefiniert, Kuerzel keeps the input as given and Name is null. It is not
            // reference-equal to Bilanz or GuV, and each call creates a new object.
            return new KontoZuordnung(Kontenzuordnung.Undefiniert, kuerzel, null);
        }
    }
}
