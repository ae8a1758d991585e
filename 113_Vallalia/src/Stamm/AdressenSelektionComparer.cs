using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Vallalia.Stamm
{
    /// <summary>
    /// Stellt Methoden für den Vergleich von <see cref="AdressenSelektion"/>-Objekten bereit.
    /// </summary>
    [CLSCompliant(false)]
    public class AdressenSelektionComparer : IComparer<AdressenSelektion>
    {
        /// <summary>
        /// Selects which property Compare orders by. The constructor is private, so only the two
        /// static instances Nummer and Bezeichnung exist.
        /// </summary>
        private enum Mode
        {
            None,
            Nummer,
            Bezeichnung
        }

        /// <summary>
        /// Dieser Vergleicher steuert den Vergleich der <see cref="AdressenSelektion.Nummer"/>-Eigenschaft.
        /// </summary>
        public static AdressenSelektionComparer Nummer = new AdressenSelektionComparer(Mode.Nummer);

        /// <summary>
        /// Dieser Vergleicher steuert den Vergleich der <see cref="AdressenSelektion.Bezeichnung"/>-Eigenschaft.
        /// </summary>
        public static AdressenSelektionComparer Bezeichnung = new AdressenSelektionComparer(Mode.Bezeichnung);

        readonly Mode mode;

        private AdressenSelektionComparer(Mode mode)
        {
            this.mode = mode;
        }

        /// <summary>
        /// Vergleicht zwei <see cref="AdressenSelektion"/>-Objekte und gibt einen Wert zurück,
        /// der angibt, ob das erste Objekt kleiner, gleich oder größer als das zweite Objekt
        /// ist.
        /// </summary>
        /// <param name="x">Das erste zu vergleichende Objekt.</param>
        /// <param name="y">Das zweite zu vergleichende Objekt.</param>
        /// <returns>Der Rückgabewert hat folgende Bedeutung: 
        /// <list type="table">
        /// <listheader><term>Wert</term><description>Bedeutung</description></listheader>
        /// <item><term>Kleiner als null</term><description><paramref name="x"/> ist kleiner als <paramref name="y"/>.</description></item>
        /// <item><term>Null</term><description><paramref name="x"/> entspricht <paramref name="y"/>.</description></item>
        /// <item><term>Größer als null</term><description><paramref name="x"/> ist größer als <paramref name="y"/>.</description></item>
        /// </list></returns>
        /// <exception cref="InvalidOperationException">
        ///   Es wurde kein Vergleich von Selektionen ausgewählt.
        /// </exception>
        public int Compare(AdressenSelektion x, AdressenSelektion y)
        {
            // The same reference, including two nulls, counts as equal before any property is
            // read.
            if (object.ReferenceEquals(x, y))
                return 0;
            // A null entry sorts before any non-null one, so lists that contain nulls can still be
            // sorted.
            if (x == null)
                return -1;
            if (y == null)
                return 1;
            switch (mode)
            {
                // Neither shared instance uses None. The throw stops a comparer that has no
                // property to compare.
                case Mode.None:
                    throw new InvalidOperationException();
                case Mode.Nummer:
                    return x.Nummer.CompareTo(y.Nummer);
                case Mode.Bezeichnung:
                    // This uses the thread's current culture and ignores case, so "müller" and
                    // "Müller" compare as equal.
                    return StringComparer.CurrentCultureIgnoreCase.Compare(x.Bezeichnung, y.Bezeichnung);
                default:
                    throw new InvalidOperationException();
            }
        }
    }
}
