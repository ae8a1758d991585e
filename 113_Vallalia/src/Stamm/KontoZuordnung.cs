/*
 * Models the two account assignments, balance sheet and profit-and-loss, as a fixed set of shared
 * instances, each with a short code, a display name and a Kontenzuordnung value. The static
 * constructor creates both instances once and keeps them in a private array. Every
 * TryGetKontoZuordnung overload scans that array in order, so callers compare against Bilanz and
 * GuV instead of building their own objects. FromKuerzel maps a stored code back to one of them,
 * or to a separate instance marked Unbekannt. The public constructors and the enum-based helpers
 * are marked obsolete with the error flag set, so any new use fails to compile.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

namespace Vallalia.Stamm
{
    [Serializable()]
    public class KontoZuordnung
    {
        public static readonly KontoZuordnung Bilanz;
        public static readonly KontoZuordnung GuV;
        /// <summary>
        /// Lookup table scanned by all three TryGetKontoZuordnung overloads; it holds exactly the
        /// two shared instances.
        /// </summary>
        private static readonly KontoZuordnung[] zuordnungArray;

        private readonly string kuerzel = null;
        private readonly string name = null;
        private readonly Kontenzuordnung zuordnungPg;

        /// <summary>
        /// Each line fills an array slot and the matching public field in one assignment, so
        /// lookups return the very objects exposed as Bilanz and GuV.
        /// </summary>
        static KontoZuordnung()
        {
            zuordnungArray = new KontoZuordnung[2];
            Bilanz = zuordnungArray[0] = new KontoZuordnung(Kontenzuordnung.Bilanz, "b", "Bilanz-Konto");
            GuV = zuordnungArray[1] = new KontoZuordnung(Kontenzuordnung.GuV, "g", "GuV-Konto");
        }

        /// <summary>
        /// Private, so outside code cannot add assignments; only the static constructor and
        /// FromKuerzel create instances.
        /// </summary>
        private KontoZuordnung(Kontenzuordnung art, string kuerzel, string name)
        {
            this.kuerzel = kuerzel;
            this.name = name;
            zuordnungPg = art;
        }

        /// <summary>
        /// Copies the fields of the matching shared instance into a new object, which is never the
        /// same reference as Bilanz or GuV. When nothing matches, kuerzel and name stay null and
        /// zuordnungPg keeps its default value.
        /// </summary>
        [Obsolete("Die statischen Member Bilanz oder GuV verwenden.", true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public KontoZuordnung(KontoZuordnungEnum Zuordnung)
        {
            KontoZuordnung kz;
            if (TryGetKontoZuordnung(Zuordnung, out kz))
            {
                this.zuordnungPg = kz.zuordnungPg;
                this.name = kz.name;
                this.kuerzel = kz.kuerzel;
            }
        }

        [Obsolete("Die statischen Member Bilanz oder GuV verwenden.", true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public KontoZuordnung(string Kuerzel)
        {
            KontoZuordnung kz;
            if (TryGetKontoZuordnung(Kuerzel, out kz))
            {
                this.name = kz.name;
                this.kuerzel = kz.kuerzel;
                this.zuordnungPg = kz.zuordnungPg;
            }
        }

        /// <summary>
        /// Casts ZuordnungPg through byte to the older enum, so the result is the older value with
        /// the same underlying number.
        /// </summary>
        [Obsolete("Eigenschaft ZuordnungPg verwenden.", true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public KontoZuordnungEnum Enum
        {
            get
            {
                return (KontoZuordnungEnum)(byte)this.ZuordnungPg;
            }
        }

        public string Kuerzel
        {
            get
            {
                return this.kuerzel;
            }
        }

        public string Name
        {
            get
            {
                return this.name;
            }
        }

        public Kontenzuordnung ZuordnungPg
        {
            get
            {
                return this.zuordnungPg;
            }
        }

        [Obsolete("Die statischen Member Bilanz oder GuV verwenden.", true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static KontoZuordnung GetKontozuordnungFromEnum(KontoZuordnungEnum Zuordnung)
        {
            return new KontoZuordnung(Zuordnung);
        }

        /// <summary>
        /// Returns the same codes the static constructor assigns; any value other than the two
        /// listed throws ArgumentException.
        /// </summary>
        [Obsolete("Die statischen Member Bilanz oder GuV verwenden.", true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static string GetKuerzel(KontoZuordnungEnum Zuordnung)
        {
            String retVal = null;
            switch (Zuordnung)
            {
                #region Bilanz
                case KontoZuordnungEnum.Bilanz_Konto:
                    retVal = "b";
                    break;
                #endregion

                #region GuV
                case KontoZuordnungEnum.GuV_Konto:
                    retVal = "g";
                    break;
                #endregion

                default:
                    throw new ArgumentException("Keine gültige Kontenzuordnung: " + Zuordnung);
            }
            return retVal;
        }

        [Obsolete("Die statischen Member Bilanz oder GuV verwenden.", true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static string GetName(KontoZuordnungEnum Zuordnung)
        {
            String retVal = null;
            switch (Zuordnung)
            {
                #region Bilanz
                case KontoZuordnungEnum.Bilanz_Konto:
                    retVal = "Bilanz-Konto";
                    break;
                #endregion

                #region GuV
                case KontoZuordnungEnum.GuV_Konto:
                    retVal = "GuV-Konto";
                    break;
                #endregion

                default:
                    throw new ArgumentException("Keine gültige Kontenzuordnung: " + Zuordnung);
            }
            return retVal;
        }


        /// <summary>
        /// Compares ordinally and ignoring case, so "B" finds Bilanz; null or an unknown code gives
        /// false with item set to null.
        /// </summary>
        public static bool TryGetKontoZuordnung(string kuerzel, out KontoZuordnung item)
        {
            foreach (KontoZuordnung zuordnung in zuordnungArray)
            {
                if (String.Equals(zuordnung.kuerzel, kuerzel, StringComparison.OrdinalIgnoreCase))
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
                if (zuordnung.Enum == art)
                {
                    item = zuordnung;
                    return true;
                }
            }
            item = null;
            return false;
        }

        /// <summary>
        /// Matches on the Kontenzuordnung value; asking for Unbekannt finds nothing because neither
        /// shared instance carries it.
        /// </summary>
        public static bool TryGetKontoZuordnung(Kontenzuordnung art, out KontoZuordnung item)
        {
            foreach (KontoZuordnung zuordnung in zuordnungArray)
            {
                if (zuordnung.zuordnungPg == art)
                {
                    item = zuordnung;
                    return true;
                }
            }
            item = null;
            return false;
        }

        /// <summary>
        /// Never returns null: an unknown code such as "x" gives a new instance with art Unbekannt,
        /// Kuerzel "x" and a null Name. Each such call creates a fresh object, so two results for
        /// the same unknown code are not equal by reference.
        /// </summary>
        internal static KontoZuordnung FromKuerzel(string kuerzel)
        {
            KontoZuordnung retval;
            if(TryGetKontoZuordnung(kuerzel, out retval))
            {
                return retval;
            }
            return new KontoZuordnung(Kontenzuordnung.Unbekannt, kuerzel, null);
        }
    }
}
