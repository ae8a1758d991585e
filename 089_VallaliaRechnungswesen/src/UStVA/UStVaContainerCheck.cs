/*
 * Bundles the lookup tables a check works from: filing lists, pool and sent flags keyed by int
 * pairs, original booking dates and Int16 values by guid, last filing dates, last corrections, and
 * rhythm lists. Every constructor argument is required and throws ArgumentNullException when null.
 * All tables except Ustvadialoge are exposed only through read-only wrappers, and the properties
 * are get-only.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Vallalia.Rechnungswesen.UStVA
{
    [Serializable]
    public sealed class UStVaContainerCheck : UStVaContainerBase
    {
        public UStVaContainerCheck(Dictionary<Guid, UStVABuchungsZusatz> ustvadialoge,
                                   IDictionary<int, List<UStVAAbgabe>> ustvaAbgabeliste,
                                   IDictionary<int, List<UStVAAbgabe>> zmAbgabeliste,
                                   IDictionary<(int, int), bool> isInPool,
                                   IDictionary<(int, int), bool> isVASent,
                                   IDictionary<Guid, DateTime?> datumBuchungOriginal,
                                   IDictionary<Guid, Int16> original13Bs,
                                   Dictionary<int, DateTime> letzteUStVAAbgabe,
                                   IDictionary<Guid, UStVAKorrekturen> letzteBuchungskorrektur,
                                   IDictionary<int, SortedDictionary<int, UStVARhythmus>> uStVARhytmusliste)
        {
            // Ustvadialoge is kept as the caller's own mutable dictionary, so anyone holding this
            // object can add or remove entries through it.
            this.Ustvadialoge = ustvadialoge ?? throw new ArgumentNullException(nameof(ustvadialoge));
            // ReadOnlyDictionary wraps the passed dictionary rather than copying it, so later
            // changes the caller makes to the source stay visible here; the List values also
            // remain mutable.
            this.UStVAAbgabeliste = new ReadOnlyDictionary<int, List<UStVAAbgabe>>(ustvaAbgabeliste ?? throw new ArgumentNullException(nameof(ustvaAbgabeliste)));
            this.ZMAbgabeliste = new ReadOnlyDictionary<int, List<UStVAAbgabe>>(zmAbgabeliste ?? throw new ArgumentNullException(nameof(zmAbgabeliste)));
            this.IsInPool = new ReadOnlyDictionary<(int, int), bool>(isInPool ?? throw new ArgumentNullException(nameof(isInPool)));
            this.IsVASent = new ReadOnlyDictionary<(int, int), bool>(isVASent ?? throw new ArgumentNullException(nameof(isVASent)));
            this.DatumBuchungOriginal = new ReadOnlyDictionary<Guid, DateTime?>(datumBuchungOriginal ?? throw new ArgumentNullException(nameof(datumBuchungOriginal)));
            this.Original13Bs = new ReadOnlyDictionary<Guid, Int16>(original13Bs ?? throw new ArgumentNullException(nameof(original13Bs)));
            this.LetzteUStVAAbgabe = new ReadOnlyDictionary<int, DateTime>(letzteUStVAAbgabe ?? throw new ArgumentNullException(nameof(letzteUStVAAbgabe)));
            this.LetzteBuchungskorrektur = new ReadOnlyDictionary<Guid, UStVAKorrekturen>(letzteBuchungskorrektur ?? throw new ArgumentNullException(nameof(letzteBuchungskorrektur)));
            // Each inner SortedDictionary has the shape GetUStVAZeitraum takes, with keys as
            // year*100+month from which a rhythm applies.
            this.UStVARhytmusliste = new ReadOnlyDictionary<int, SortedDictionary<int, UStVARhythmus>>(uStVARhytmusliste ?? throw new ArgumentNullException(nameof(uStVARhytmusliste)));
        }

        public Dictionary<Guid, UStVABuchungsZusatz> Ustvadialoge { get; }
        public ReadOnlyDictionary<int, List<UStVAAbgabe>> UStVAAbgabeliste { get; }
        public ReadOnlyDictionary<int, List<UStVAAbgabe>> ZMAbgabeliste { get; }
        /// <summary>
        /// Reading an absent int pair through the indexer throws KeyNotFoundException; TryGetValue
        /// avoids that.
        /// </summary>
        public ReadOnlyDictionary<(int, int), bool> IsInPool { get; }
        public ReadOnlyDictionary<(int, int), bool> IsVASent { get; }
        public ReadOnlyDictionary<Guid, DateTime?> DatumBuchungOriginal { get; }
        public ReadOnlyDictionary<Guid, Int16> Original13Bs { get; }
        public ReadOnlyDictionary<int, DateTime> LetzteUStVAAbgabe { get; }
        public ReadOnlyDictionary<Guid, UStVAKorrekturen> LetzteBuchungskorrektur { get; }
        public ReadOnlyDictionary<int, SortedDictionary<int, UStVARhythmus>> UStVARhytmusliste { get; }

    } // class
} // ns
