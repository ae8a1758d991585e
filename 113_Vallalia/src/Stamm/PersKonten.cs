/*
 * Keeps PersKonto objects in a dictionary keyed by their Nummer, so each number appears at most
 * once. Adding an account whose number is already stored replaces the old entry. Lookups return
 * null or false for unknown numbers instead of throwing. Enumeration walks the stored values, and
 * ToString uses it to join the numbers with commas.
 */
using System;
using System.Text;
using System.Collections.Generic;

namespace Vallalia.Stamm
{
    [Serializable]
    public class PersKonten: IEnumerable<PersKonto>
    {
        #region Data
        private readonly Dictionary<ulong, PersKonto> table;
        #endregion

        #region Ctor
        public PersKonten()
        {
            this.table = new Dictionary<ulong, PersKonto>();
        }
        #endregion

        #region Methoden
        public void AddPersKonto(PersKonto PersKonto)
        {
            // A null account is ignored without error.
            if (PersKonto != null)
            {
                // Removing first lets Add take a duplicate number without throwing, so the last
                // account added wins.
                if (this.table.ContainsKey(PersKonto.Nummer))
                {
                    this.table.Remove(PersKonto.Nummer);
                }
                this.table.Add(PersKonto.Nummer, PersKonto);
            }
        }

        [CLSCompliant(false)]
        public PersKonto GetPersKonto(UInt64 PersNummer)
        {
            // An unknown number gives null here rather than a KeyNotFoundException.
            if (!this.table.ContainsKey(PersNummer))
            {
                return null;
            }
            return this.table[PersNummer];
        }
        [CLSCompliant(false)]
        public Boolean ExistPersKonto(UInt64 PersNummer)
        {
            return this.table.ContainsKey(PersNummer);
        }
        public Boolean ExistKonto(PersKonto PersKto)
        {
            return PersKto != null && this.table.ContainsKey(PersKto.Nummer);
        }
        public Int32 Count { get { return this.table.Count; } }
        #endregion
        #region Base Methods
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            if (this.Count > 0)
            {
                foreach (var pk in this)
                {
                    sb.Append(pk.Nummer.ToString());
                    sb.Append(",");
                }
                // Drops the trailing comma; the Count check keeps this off an empty builder.
                // Accounts 5 and 7 give "5,7".
                sb.Remove(sb.Length - 1, 1);
            }
            return sb.ToString();
        }
        #endregion

        #region IEnumerable<PersKonto> Members

        /// <summary>
        /// Both enumerators return table.Values, so the order is the dictionary's, not sorted by
        /// number.
        /// </summary>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.table.Values.GetEnumerator();
        }

        public IEnumerator<PersKonto> GetEnumerator()
        {
            return this.table.Values.GetEnumerator();
        }

        #endregion
    }
}
