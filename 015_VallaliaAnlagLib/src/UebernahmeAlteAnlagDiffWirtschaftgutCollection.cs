//snippet4sharp ignore
using System;
using System.Collections;
using System.Collections.Generic;
//#endignore 
namespace Vallalia.Anlag.Lib
{
    /// <summary>
    /// <para>
    /// Liste für Uebernahme AAV-Wirtschtaftsgüter
    /// </para>
    /// </summary>
    [Serializable]
    public class UebernahmeAlteAnlagDiffWirtschaftgutCollection : IEnumerable<UebernahmeAlteAnlagDiffWirtschaftsgut>
    {
        #region Members
        /// <summary>
        /// Created lazily by the first Add, so it stays null until then. Every member below treats
        /// null as an empty list.
        /// </summary>
        private List<UebernahmeAlteAnlagDiffWirtschaftsgut> list;
        private AfaMandant afamand;
        #endregion

        #region Konstruktoren

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="afaMandant"></param>
        public UebernahmeAlteAnlagDiffWirtschaftgutCollection(AfaMandant afaMandant)            
        {
            // All items added later are bound to this client.
            afamand = afaMandant;
        }

        #endregion

        #region Properties
        
        /// <summary>
        /// Returns null while nothing has been added yet.
        /// </summary>
        public List<UebernahmeAlteAnlagDiffWirtschaftsgut> List
        {
            get
            {
                return this.list;
            }
        }


        /// <summary>
        /// Anzahl Elemente
        /// </summary>
        public Int64 Count
        {
            get
            {
                // Reports 0 while no item has been added.
                if (list == null)
                {
                    return 0;
                }
                return list.Count;
            }
        }
        #endregion

        #region Enumeratoren
        /// <summary>
        /// The non-generic enumerator delegates to the generic one, so both enumerate the same
        /// items.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Enumerator
        /// </summary>
        /// <returns></returns>
        public IEnumerator<UebernahmeAlteAnlagDiffWirtschaftsgut> GetEnumerator()
        {
            // Enumerating before the first Add yields no items instead of failing.
            if (list != null)
            {
                foreach (UebernahmeAlteAnlagDiffWirtschaftsgut wg in this.list)
                {
                    yield return wg;
                }
            }
           
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// <para>
        /// Liste leeren
        /// </para>
        /// </summary>
        public void Clear()
        {
            // Clear keeps the list instance, so List stays non-null once it has been created.
            if (list != null)
            {
                list.Clear();
            }
        }

        /// <summary>
        /// <para>
        /// Hinzufügen einer Position
        /// </para>
        /// </summary>
        /// <param name="diffWg">Position die hinzugefügt wird</param>
        public void Add(UebernahmeAlteAnlagDiffWirtschaftsgut diffWg)
        {
            if (list == null)
            {
                list = new List<UebernahmeAlteAnlagDiffWirtschaftsgut>();

            }
            // Items whose number is already present are dropped without notice. In that case the
            // client fields below are not set on them.
            if (!this.Exists(diffWg))
            {
                // The client and the access client are set only on items that actually go into the
                // list.
                diffWg.UebernahmeWg.StammMandant = afamand;
                diffWg.UebernahmeWg.AccessMandant = afamand.AfaAccessMandant;
                list.Add(diffWg);
            }
        }

        /// <summary>
        /// <para>
        /// Prüfen ob der Eintrag in der Liste existiert
        /// </para>
        /// </summary>
        /// <param name="diffWg">zu prüfendes Element</param>
        /// <returns>true wenn es existiert, sonst false</returns>
        public bool Exists(UebernahmeAlteAnlagDiffWirtschaftsgut diffWg)
        {
            if (this.list == null)
            {
                return false;
            }
            foreach (UebernahmeAlteAnlagDiffWirtschaftsgut wg in this.list)
            {
                // The stored take-over asset numbers are compared against the take-over asset
                // number of the candidate.
                if (wg.UebernahmeWg.Nummer == diffWg.UebernahmeWg.Nummer)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// <para>
        /// Suchen nach der WG-Nummer
        /// </para>
        /// </summary>
        /// <param name="wgNummer">einer WG-Nummer</param>
        /// <returns>UebernahmeAlteAnlagDiffWirtschaftsgut oder null</returns>
        public UebernahmeAlteAnlagDiffWirtschaftsgut Find(long wgNummer)
        {
            if (this.list == null)
            {
                return null;
            }
            foreach (UebernahmeAlteAnlagDiffWirtschaftsgut wg in this.list)
            {
                // Returns the first item with the given take-over asset number.
                if (wg.UebernahmeWg.Nummer == wgNummer)
                {
                    return wg;
                }
            }
            return null;
        }

        #endregion


        }
}
//ignore-snippet
