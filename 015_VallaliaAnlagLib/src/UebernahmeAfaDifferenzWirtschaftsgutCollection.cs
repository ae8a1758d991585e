/*
 * Gathers difference items, keeps at most one item per non-zero asset number, and gives each
 * stored item this collection's mandant references. The list is created on the first Add, so
 * Count, Find, Exists and enumeration treat a collection that was never filled as empty.
 */
using System;
using System.Collections.Generic;

namespace Vallalia.Anlag.Lib
{
    [Serializable()]
    public class UebernahmeAfaDifferenzWirtschaftsgutCollection : IEnumerable<UebernahmeAfaDifferenzWirtschaftsgut>
    {
        #region Fields

        private List<UebernahmeAfaDifferenzWirtschaftsgut> list;
        private AfaAccessMandant accessMandant;
        private AfaMandant afamand;

        #endregion

        #region Constructors

        public UebernahmeAfaDifferenzWirtschaftsgutCollection(AfaAccessMandant accessMandant)
        {
            this.accessMandant = accessMandant;
        }

        /// <summary>
        /// Reads afaMandant.AfaAccessMandant first, so afaMandant must not be null. The other
        /// constructor leaves afamand null, and items added then get a null StammMandant.
        /// </summary>
        public UebernahmeAfaDifferenzWirtschaftsgutCollection(AfaMandant afaMandant)
            : this(afaMandant.AfaAccessMandant)
        {
            this.afamand = afaMandant;
        }

        #endregion

        #region Methods

        public void Add(UebernahmeAfaDifferenzWirtschaftsgut diffWg)
        {
            if (this.list == null)
                this.list = new List<UebernahmeAfaDifferenzWirtschaftsgut>();

            // Darf Eintrag nur einmal geben
            if (diffWg.Nummer == 0 || !Exists(diffWg))
            {
                // Only an item that is actually stored gets the mandant references; a rejected
                // duplicate keeps whatever references it had.
                diffWg.StammMandant = this.afamand;
                diffWg.AccessMandant = this.accessMandant;
                this.list.Add(diffWg);
            }
        }

        /// <summary>
        /// Items are matched by Nummer alone. Every item not in the asset module reports 0, so Add
        /// keeps such items without this check.
        /// </summary>
        public bool Exists(UebernahmeAfaDifferenzWirtschaftsgut diffWg)
        {
            if(this.list == null)
                return false;

            foreach (UebernahmeAfaDifferenzWirtschaftsgut diffWgtemp in this.list)
            {
                if(diffWgtemp.Nummer == diffWg.Nummer)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Returns the first item with that number. Find(0) returns the first item without an
        /// asset-module counterpart, because all such items report 0.
        /// </summary>
        public UebernahmeAfaDifferenzWirtschaftsgut Find(Int64 wgNummer)
        {
            if (this.list == null)
                return null;

            foreach (UebernahmeAfaDifferenzWirtschaftsgut diffWgtemp in this.list)
            {
                if (diffWgtemp.Nummer == wgNummer)
                    return diffWgtemp;
            }

            return null;
        }

        public Int64 Count
        {
            get 
            {
                if (this.list == null)
                    return (long)0;

                return this.list.Count;
            }
        }

        #endregion

        #region IEnumerable<UebernahmeAfaDifferenzWirtschaftsgut> Members

		/// <summary>
		/// Iterates the live list, so an Add during enumeration makes List&lt;T&gt; throw on the
		/// next step.
		/// </summary>
		public IEnumerator<UebernahmeAfaDifferenzWirtschaftsgut> GetEnumerator()
        {
            if (this.list == null)
                yield break;

            foreach (UebernahmeAfaDifferenzWirtschaftsgut diffWgtemp in this.list)
            {
                yield return diffWgtemp;
            }
        }

        #endregion

        #region IEnumerable Members

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion
    }
}
