/*
 * Bundles caller-supplied lookup tables into one serializable object, keyed by Guid, by int or by
 * pairs of ints. Every argument is required, and a null one throws ArgumentNullException. Each
 * table except Ustvadialoge is wrapped in a ReadOnlyDictionary. The wrapper blocks adding or
 * removing entries through these properties, but it still shows later changes made to the caller's
 * dictionaries. The List and SortedDictionary values inside the wrappers stay mutable.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Vallalia.Rechnungswesen.UStVA
{
    [Serializable()]
    public sealed class UStVAFirst_ContainerCheck : UStVAFirst_ContainerBase

    {
        public UStVAFirst_ContainerCheck(Dictionary<Guid, UStVABuchungsZusatz> ustvadialoge, IDictionary<int, List<UStVAAbgabe>> ustvaAbgabeliste, IDictionary<int, List<UStVAAbgabe>> zmAbgabeliste,
            IDictionary<ValueTuple<int, int>, bool> isInPool, IDictionary<ValueTuple<int, int>, bool> isVASent, IDictionary<Guid, DateTime?> datumBuchungOriginal, IDictionary<Guid, Int16> original13Bs,
            Dictionary<int, DateTime> letzteUStVAAbgabe, IDictionary<Guid, UStVAKorrekturen> letzteBuchungskorrektur, IDictionary<int, SortedDictionary<int, UStVARhythmus>> uStVARhytmusliste)
        {
            // Ustvadialoge keeps the caller's own dictionary without a wrapper, so entries can be
            // added or removed through this property.
            this.Ustvadialoge = ustvadialoge ?? throw new ArgumentNullException(nameof(ustvadialoge));
            this.UStVAAbgabeliste = new ReadOnlyDictionary<int, List<UStVAAbgabe>>(ustvaAbgabeliste ?? throw new ArgumentNullException(nameof(ustvaAbgabeliste)));
            this.ZMAbgabeliste = new ReadOnlyDictionary<int, List<UStVAAbgabe>>(zmAbgabeliste ?? throw new ArgumentNullException(nameof(zmAbgabeliste)));
            // ValueTuple keys compare by value, so a lookup needs an equal (int, int) pair, not
            // the same instance.
            this.IsInPool = new ReadOnlyDictionary<ValueTuple<int, int>, bool>(isInPool ?? throw new ArgumentNullException(nameof(isInPool)));
            this.IsVASent = new ReadOnlyDictionary<ValueTuple<int, int>, bool>(isVASent ?? throw new ArgumentNullException(nameof(isVASent)));
            this.DatumBuchungOriginal = new ReadOnlyDictionary<Guid, DateTime?>(datumBuchungOriginal ?? throw new ArgumentNullException(nameof(datumBuchungOriginal)));
            this.Original13Bs = new ReadOnlyDictionary<Guid, short>(original13Bs ?? throw new ArgumentNullException(nameof(original13Bs)));
            this.LetzteUStVAAbgabe = new ReadOnlyDictionary<int, DateTime>(letzteUStVAAbgabe ?? throw new ArgumentNullException(nameof(letzteUStVAAbgabe)));
            this.LetzteBuchungskorrektur = new ReadOnlyDictionary<Guid, UStVAKorrekturen>(letzteBuchungskorrektur ?? throw new ArgumentNullException(nameof(letzteBuchungskorrektur)));
            // Each inner SortedDictionary has the same type as the rhythm-list parameter of
            // GetUStVAZeitraum in the base class.
            this.UStVARhytmusliste = new ReadOnlyDictionary<int, SortedDictionary<int, UStVARhythmus>>(uStVARhytmusliste ?? throw new ArgumentNullException(nameof(uStVARhytmusliste)));
        }

        public Dictionary<Guid, UStVABuchungsZusatz> Ustvadialoge { get; }

        public ReadOnlyDictionary<int, List<UStVAAbgabe>> UStVAAbgabeliste { get; }

        public ReadOnlyDictionary<int, List<UStVAAbgabe>> ZMAbgabeliste { get; }

        public ReadOnlyDictionary<ValueTuple<int, int>, bool> IsInPool { get; }

        public ReadOnlyDictionary<ValueTuple<int, int>, bool> IsVASent { get; }

        public ReadOnlyDictionary<Guid, DateTime?> DatumBuchungOriginal { get; }

        public ReadOnlyDictionary<Guid, Int16> Original13Bs { get; }

        public ReadOnlyDictionary<int, DateTime> LetzteUStVAAbgabe { get; }

        public ReadOnlyDictionary<Guid, UStVAKorrekturen> LetzteBuchungskorrektur { get; }

        public ReadOnlyDictionary<int, SortedDictionary<int, UStVARhythmus>> UStVARhytmusliste { get; }
    }
}
