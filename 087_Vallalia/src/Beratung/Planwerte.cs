/*
 * Collects the PlanKonto accounts of one plan and sums their target values per year or per month.
 * The inherited MitSolmeRex flag picks the path. Without it, each account's plain sum is added up.
 * With it, the call goes to the Kostenstellen variants, which throw when the flag is off. Accounts
 * are created through Add, which passes this plan to each new PlanKonto, and are looked up by
 * Nummer.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;

namespace Vallalia.Beratung
{
    /// <summary>
    /// Plan
    /// </summary>
    [Serializable()]
    public class Planwerte : PlanBase, IEnumerable
    {

        /// <summary>
        /// Accounts stay in insertion order. If two share a Nummer, GetKonto and Exists only ever
        /// see the first.
        /// </summary>
        private readonly List<PlanKonto> list = new List<PlanKonto>();

        public Planwerte(uint planNummer, string bezeichnung)
            : base(planNummer, bezeichnung)
        {

        }

        public int Count
        {
            get { return this.list.Count; }
        }

        public PlanKonto this[int index]
        {
            get { return this.list[index]; }
        }

        #region Methoden

        public decimal GetSollwert(ushort Jahr)
        {
            if (!this.MitSolmeRex)
            {
                decimal sollwert = 0m;
                // Each account contributes its own yearly sum, so a plan without accounts yields
                // 0.
                for (int i = 0; i < this.Count; i++)
                {
                    var konto = this[i];
                    sollwert += konto.GetSollwert(Jahr);
                }

                return sollwert;
            }
            // When MitSolmeRex is set, an empty Kostenstellen sequence is passed on. What that
            // selects is decided inside PlanKonto.GetSollwertKostenstellen.
            return this.GetSollwertKostenstellen(Jahr, Array.Empty<int>());
        }

        public decimal GetSollwertKostenstellen(ushort Jahr,IEnumerable<int> kostenstellen)
        {
            if (kostenstellen == null)
                throw new ArgumentNullException(nameof(kostenstellen));

            // GetSollwert only gets here with the flag set, so this check throws only for direct
            // callers on a plan without MitSolmeRex.
            if (!this.MitSolmeRex)
                throw new InvalidOperationException("Planwert ist nicht als Kostenstellenplanung deklariert");

            decimal sollwert = 0m;
            for (int i = 0; i < this.Count; i++)
            {
                var konto = this[i];
                sollwert += konto.GetSollwertKostenstellen(Jahr, kostenstellen);
            }

            return sollwert;
        }

        /// <summary>
        /// Monthly counterpart of the yearly sum, with the same switch on MitSolmeRex.
        /// </summary>
        public decimal GetSollwert(ushort Jahr, ushort Monat)
        {
            if (!this.MitSolmeRex)
            {
                decimal sollwert = 0m;
                for (int i = 0; i < this.Count; i++)
                {
                    var konto = this[i];
                    sollwert += konto.GetSollwert(Jahr, Monat);
                }

                return sollwert;
            }
            return this.GetSollwertKostenstellen(Jahr, Monat, Array.Empty<int>());
        }

        public decimal GetSollwertKostenstellen(ushort Jahr, ushort Monat, IEnumerable<int> kostenstellen)
        {
            if (kostenstellen == null)
                throw new ArgumentNullException(nameof(kostenstellen));

            if (!this.MitSolmeRex)
                throw new InvalidOperationException("Planwert ist nicht als Kostenstellenplanung deklariert");

            decimal sollwert = 0m;
            for (int i = 0; i < this.Count; i++)
            {
                var konto = this[i];
                sollwert += konto.GetSollwertKostenstellen(Jahr, Monat, kostenstellen);
            }

            return sollwert;
        }


        public PlanKonto Add(ulong nummer, PlanKontoTypEnum typ)
        {
            var plan = new PlanKonto(this, nummer, typ);
            this.list.Add(plan);
            return plan;
        }

        /// <summary>
        /// The error-level Obsolete attribute makes any call to this overload fail to compile.
        /// </summary>
        [Obsolete("Überladung mit Nummer und Typ verwenden",true)]
        public void Add(PlanKonto Plan)
        {
            this.list.Add(Plan);
        }

        public bool Exists(ulong nummer)
        {
            return this.GetKonto(nummer) != null;
        }

        /// <summary>
        /// This is a linear search by Nummer that returns null when nothing matches, which Exists
        /// relies on.
        /// </summary>
        public PlanKonto GetKonto(ulong nummer)
        {
            return this.list.Find(item => item.Nummer == nummer);
        }

        public override string ToString()
        {
            return this.Bezeichnung;
        }

        /// <summary>
        /// Gathers each year used by any account, both directly and in its Kostenstellen entries,
        /// without duplicates and sorted ascending. For example, account years 24 and 22 plus a
        /// Kostenstelle year 24 give 22, 24.
        /// </summary>
        public override List<ushort> GetJahre()
        {
            
            var jahre = new List<ushort>();
            
            foreach (PlanKonto konto in this.list)
            {
                foreach (var pk in konto.Jahre)
                {
                    if (!jahre.Contains(pk.Jahr))
                    {
                        jahre.Add(pk.Jahr);
                    }
                }

                foreach (var psk in konto.Kostenstellen)
                {
                    foreach (var pk in psk.Jahre)
                    {
                        if (!jahre.Contains(pk.Jahr))
                        {
                            jahre.Add(pk.Jahr);
                        }
                    }
                }
            }

            jahre.Sort();

            return jahre;
          
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IEnumerable<PlanKonto> GetForeachSorted()
        {
            // A copy is sorted, so the stored order and indexer positions stay unchanged. Because
            // this is an iterator, the copy and sort only run on the first enumeration step.
            List<PlanKonto> sortList = new List<PlanKonto>(this.list);
            sortList.Sort(
                delegate(PlanKonto pk1, PlanKonto pk2)
                {
                    return pk1.Nummer.CompareTo(pk2.Nummer);
                }
                );

            foreach (PlanKonto pk in sortList)
            {
                yield return pk;
            }
        }


        #endregion



        #region IEnumerable Member

        /// <summary>
        /// Non-generic enumeration yields accounts in insertion order, unlike GetForeachSorted.
        /// Calling Add during such a foreach makes the List enumerator throw on its next step.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.list.GetEnumerator();
        }

        #endregion
    }
}
