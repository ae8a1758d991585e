using System;
using System.Collections.Generic;

namespace Vallalia.Stamm
{
    /// <summary>
    /// A collections of <see cref="MandantenFinanzamt"/> objects
    /// </summary>
    [Serializable]
    public class SteuernummerCollection : IEnumerable<MandantenFinanzamt>
    {
        /// <summary>
        /// Serializable on the class requires this list and its elements to be serializable too.
        /// </summary>
        private readonly List<MandantenFinanzamt> steuernummer;

        /// <summary>
        /// Copies the sequence, so later changes to the source do not reach this collection.
        /// </summary>
        internal SteuernummerCollection(IEnumerable<MandantenFinanzamt> collection)
        {
            steuernummer = new List<MandantenFinanzamt>(collection);
        }
        /// <summary>
        /// Keeps the given list itself, not a copy, so the caller must not change it afterwards.
        /// </summary>
        internal SteuernummerCollection(List<MandantenFinanzamt> collection)
        {
            steuernummer = collection;
        }

        /// <summary>
        /// Looks for all steuernummers of the corresponding kind
        /// </summary>
        /// <param name="steuerart">The kind of steuernummer to search</param>
        /// <returns>A list of <see cref="MandantenFinanzamt"/> including all requested kinds</returns>
        public List<MandantenFinanzamt> FindAll(MandantFinanzamtSteuerArt steuerart)
        {
            Predicate<MandantenFinanzamt> p = mfa => mfa.SteuerArt == steuerart;
            return steuernummer.FindAll(p);
        }

        /// <summary>
        /// Looks for all steuernummers with the corresponding kinds
        /// </summary>
        /// <param name="steuerarten">The kinds os steuernummer to search</param>
        /// <returns>A list of <see cref="MandantenFinanzamt"/> including all requested kinds</returns>
        public List<MandantenFinanzamt> FindAll(IEnumerable<MandantFinanzamtSteuerArt> steuerarten)
        {
            if (steuerarten == null)
            {
                throw new ArgumentNullException(nameof(steuerarten));
            }

            // The kinds are enumerated once per stored entry; an empty sequence gives an empty
            // result.
            Predicate<MandantenFinanzamt> p = mfa => 
            {
                foreach (var sa in steuerarten)
                {
                    if (mfa.SteuerArt == sa)
                    {
                        return true;
                    }
                }
                return false;
            };
            return steuernummer.FindAll(p);
        }

        /// <summary>
        /// Looks for a steuernummer of the corresponding kind
        /// </summary>
        /// <returns>A <see cref="MandantenFinanzamt"/> with the found steuernummer and null if no steuernummer has been found</returns>
        public MandantenFinanzamt FindUStVAStNummer()
        {
            // A kind counts only when exactly one entry has it. Two or more UmsatzsteuerVA entries
            // fall through to Umsatzsteuer, and two or more of both give null.
            var liste = this.FindAll(MandantFinanzamtSteuerArt.UmsatzsteuerVA);
            if (liste.Count == 1)
            {
                return liste[0];
            }

            liste = this.FindAll(MandantFinanzamtSteuerArt.Umsatzsteuer);
            if (liste.Count == 1)
            {
                return liste[0];
            }

            return null;    
        }

        /// <summary>
        /// Returns an enumerator that iterates through the collection.
        /// </summary>
        /// <returns>A enumerator for the collection</returns>
        public IEnumerator<MandantenFinanzamt> GetEnumerator()
        {
            return steuernummer.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
