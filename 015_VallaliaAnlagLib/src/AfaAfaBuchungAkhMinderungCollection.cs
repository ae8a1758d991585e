using System;
using System.Collections.Generic;
using Vallalia.Data;
using Vallalia.Rechnungswesen;

namespace Vallalia.Anlag.Lib
{
    /// <summary>
    /// Collection of cost reductions for one asset. The backing list is created lazily, so every
    /// member treats a null list as empty.
    /// </summary>
    [Serializable]
    public class AfaAfaBuchungAkhMinderungCollection : IEnumerable<AfaAfaBuchungAkhMinderung>
    {
        #region -- Members --

        private List<AfaAfaBuchungAkhMinderung> list;

        #endregion

        #region -- Constructors/Init --

        public AfaAfaBuchungAkhMinderungCollection()
        {
        }

        #endregion

        #region -- Properties --

        /// <summary>
        /// überprüft ob in der Liste eine Minderung der HB existiert
        /// </summary>
        public bool ExistsHb
        {
            get
            {
                if (list == null) return false;
                foreach (AfaAfaBuchungAkhMinderung mind in list)
                {
                    // Only positive ids count. An entry whose commercial booking is not yet saved
                    // (id 0) does not make this true.
                    if (mind.BuchungHbId > 0)
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// überprüft ob in der Liste eine Minderung der SB existiert
        /// </summary>
        public bool ExistsSb
        {
            get
            {
                // analog SB
                if (list == null) return false;
                foreach (AfaAfaBuchungAkhMinderung mind in list)
                {
                    //überprüfung ob eine steuerliche Buchung vorhanden ist
                    if (mind.BuchungSbId > 0)
                        return true;
                }
                return false;
            }
        }

        #endregion

        #region -- Methods --

        /// <summary>
        /// Entries with a positive id are added only once, matched by Id alone. New entries (id 0
        /// or below) are always appended, so several unsaved ones can coexist.
        /// </summary>
        public void Add(AfaAfaBuchungAkhMinderung mind)
        {
            if (list == null) list = new List<AfaAfaBuchungAkhMinderung>();

            // wenns schon eine Id gibt die Liste aber einmal durchgehen ob diese nicht eh schon enthalten ist.
            if (mind.Id > 0)
            {
                if (!Exist(mind))
                    list.Add(mind);
            }

            else
                list.Add(mind);
        }

        /// <summary>
        /// Überprüft ob das Objekt als Eintrag in der Liste schon existiert einzig überprüft wird die Id
        /// </summary>
        public bool Exist(AfaAfaBuchungAkhMinderung mind)
        {
            if (list == null || list.Count == 0) return false;
            // The comparison uses Id only. Two different objects with the same id count as one
            // entry.
            return list.Exists(delegate(AfaAfaBuchungAkhMinderung f) { return f.Id == mind.Id; });
        }

        /// <summary>
        /// sucht den Eintrag der types mind aus der Collection
        /// </summary>
        public AfaAfaBuchungAkhMinderung Find(AfaGrundAhkAbzug grund)
        {
            // Returns the first entry whose GrundAhkAbzug equals the argument by reference. Null
            // is returned when none matches, including when grund is null and no entry has a null
            // reason.
            foreach (AfaAfaBuchungAkhMinderung afaMind in this)
            {
                if (grund == afaMind.GrundAhkAbzug)
                {
                    return afaMind;
                }
            }
            return null;
        }

        /// <summary>
        /// Drops every entry with Id 0, that is the ones never saved. Negative ids are kept.
        /// </summary>
        public void RemoveNeue()
        {
            if (list == null) return;
            list.RemoveAll(delegate(AfaAfaBuchungAkhMinderung mindToRemove) { return mindToRemove.Id == 0; });
        }

        #endregion

        #region -- Properties --

        public int Count { get { if (list == null) return 0; return list.Count; } }

        //Eigenschaft, die mir alle zusätzlichen AHK Abzüge der handelsrechtlichen AfA zurückgibt
        public IEnumerable<AfaAfaBuchungAkhMinderung> AhkMinderungenHb
        {
            get
            {
                if (list == null) yield break;
                foreach (AfaAfaBuchungAkhMinderung afaAhk in list)
                {
                    // Selects on the loaded BuchungHb object, not on BuchungHbId as ExistsHb does.
                    // An entry with an id but no loaded booking is skipped here.
                    if (afaAhk.BuchungHb != null)
                        yield return afaAhk;
                }
            }
        }

        public decimal SummeZusaetzlicheAhkMinderungenBetragHb
        {
            get
            {
                decimal summe = 0;
                foreach (AfaAfaBuchungAkhMinderung afaAhk in AhkMinderungenHb)
                {
                    // Entries flagged as deleted stay in the list but add nothing. With no entries
                    // the sum is 0.
                    if (!afaAhk.Geloescht)
                        summe += afaAhk.Betrag;
                }
                return summe;
            }
        }

        public decimal SummeZusaetzlicheAhkMinderungenBetragSb
        {
            get
            {
                decimal summe = 0;
                foreach (AfaAfaBuchungAkhMinderung afaAhk in AhkMinderungenSb)
                {
                    if (!afaAhk.Geloescht)
                        summe += afaAhk.Betrag;
                }
                return summe;
            }
        }

        /// <summary>
        /// Eigenschaft om mir alle zuröcksätzlichen AHK Abzüge der Steuerlichen AfA zurückzugeben
        /// </summary>
        public IEnumerable<AfaAfaBuchungAkhMinderung> AhkMinderungenSb
        {
            get
            {
                if (list == null) yield break;
                foreach (AfaAfaBuchungAkhMinderung afaAhk in list)
                {
                    // Selects on the loaded BuchungSb object, so entries whose tax booking was not
                    // loaded are left out.
                    if (afaAhk.BuchungSb != null)
                        yield return afaAhk;
                }
            }
        }

        #endregion

        #region IEnumerable<AfaAfaBuchungAkhMinderung> Members

        public IEnumerator<AfaAfaBuchungAkhMinderung> GetEnumerator()
        {
            if (list == null) yield break;
            foreach (AfaAfaBuchungAkhMinderung minderung in list)
            {
                yield return minderung;
            }
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        #endregion
    }
}
