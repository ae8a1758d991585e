using System;
using Vallalia.ComponentModel;

namespace DrariRia
{
    /// <summary>
    /// Die Spalten einer <see cref="KundeninfoAuswertung"/> in ihrer Anzeigereihenfolge. Jede Spalte gehört der
    /// Auswertung dieser Liste; ihr <see cref="KundeninfoAuswertungSpalte.Sortindex"/> ist ihre Position in der Liste.
    /// </summary>
    [Serializable]
    public class KundeninfoAuswertungColsCollection : BindingListView<KundeninfoAuswertungSpalte>
    {
        private readonly KundeninfoAuswertung auswertung;

        /// <summary>
        /// Eine Spaltenliste gehört immer zu genau einer Auswertung.
        /// </summary>
        public KundeninfoAuswertungColsCollection(KundeninfoAuswertung auswertung)
        {
            this.auswertung = auswertung ?? throw new ArgumentNullException(nameof(auswertung));
        }

        public KundeninfoAuswertung Auswertung => auswertung;

        /// <summary>
        /// Hängt eine neue Spalte für den Wert <paramref name="wert"/> an das Ende der Auswertung an.
        /// </summary>
        public KundeninfoAuswertungSpalte AddNew(KundeninfoWert wert)
        {
            if (wert == null) throw new ArgumentNullException(nameof(wert));

            var spalte = new KundeninfoAuswertungSpalte { Wert = wert };
            Add(spalte);
            return spalte;
        }

        /// <summary>
        /// Schiebt die Spalte eine Position nach vorn.
        /// </summary>
        /// <returns><c>false</c>, wenn die Spalte nicht in der Liste oder schon die erste ist.</returns>
        public bool ItemMoveUp(KundeninfoAuswertungSpalte item)
        {
            int index = IndexOf(item);
            if (index <= 0)
                return false;
            Swap(index - 1, index);
            return true;
        }

        /// <summary>
        /// Schiebt die Spalte eine Position nach hinten.
        /// </summary>
        /// <returns><c>false</c>, wenn die Spalte nicht in der Liste oder schon die letzte ist.</returns>
        public bool ItemMoveDown(KundeninfoAuswertungSpalte item)
        {
            int index = IndexOf(item);
            if (index < 0 || index >= Count - 1)
                return false;
            Swap(index, index + 1);
            return true;
        }

        protected override void InsertItem(int index, KundeninfoAuswertungSpalte item)
        {
            if (item == null) throw new ArgumentNullException(nameof(item));

            if (item.Auswertung != auswertung)
                item.Auswertung = auswertung;
            base.InsertItem(index, item);
            Renumber(index);
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            Renumber(index);
        }

        private void Swap(int first, int second)
        {
            var item = this[first];
            bool raise = RaiseListChangedEvents;
            RaiseListChangedEvents = false;
            try
            {
                base.RemoveItem(first);
                base.InsertItem(second, item);
            }
            finally
            {
                RaiseListChangedEvents = raise;
            }
            Renumber(first);
            ResetBindings();
        }

        /// <summary>
        /// Gleicht den Sortindex ab <paramref name="start"/> an die Position an; beim Laden (Initializing) bleibt
        /// der gespeicherte Sortindex stehen.
        /// </summary>
        private void Renumber(int start)
        {
            for (int i = Math.Max(start, 0); i < Count; i++)
            {
                var spalte = this[i];
                if (!spalte.Initializing && spalte.Sortindex != i)
                    spalte.Sortindex = i;
            }
        }
    }
}
