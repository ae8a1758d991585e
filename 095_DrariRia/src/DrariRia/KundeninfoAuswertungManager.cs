using System.Collections.Generic;
using System.Linq;
using Vallalia;
using Vallalia.Data;

namespace DrariRia
{
    /// <summary>
    /// Manages the customer info evaluations (<see cref="KundeninfoAuswertung"/>, table <c>kundeninfoauswertung</c>) with
    /// their columns. Written from its caller ZisAuswertungenDesignerForm.
    /// </summary>
    public class KundeninfoAuswertungManager : ManagerBase<KundeninfoAuswertung>
    {
        public KundeninfoAuswertungManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public KundeninfoAuswertungManager(ManagerPool pool)
            : base(pool)
        {
        }

        /// <summary>Loads the evaluations not deleted (without columns), ordered by description.</summary>
        public List<T> LoadAuswertungen<T>() where T : KundeninfoAuswertung, new()
        {
            return LoadWhere<T>(false, "1 = 1").Values.OrderBy(a => a.Bezeichnung).ToList();
        }

        /// <summary>Loads the evaluation's columns, each with its customer info field; the changed state is kept.</summary>
        public void LoadCols(KundeninfoAuswertung auswertung)
        {
            bool changed = auswertung.Changed;
            List<KundeninfoAuswertungSpalte> spalten = GetManager<KundeninfoAuswertungSpalteManager>().LoadForAuswertung(auswertung.Id);
            Dictionary<long, KundeninfoWert> werte = GetManager<KundeninfoWertManager>().LoadList(spalten.Select(s => s.WertId).Distinct().ToList());
            auswertung.Cols.Clear();
            foreach (KundeninfoAuswertungSpalte spalte in spalten)
            {
                // A column whose field is deleted has nothing to show.
                if (!werte.TryGetValue(spalte.WertId, out KundeninfoWert wert))
                    continue;
                spalte.SetAuswertung(auswertung, false);
                spalte.SetWert(wert, false);
                auswertung.Cols.Add(spalte);
                spalte.Changed = false;
            }
            auswertung.ColsLoaded = true;
            auswertung.Changed = changed;
        }

        /// <summary>
        /// Saves the evaluation with its columns; saved columns no longer in <see cref="KundeninfoAuswertung.Cols"/>
        /// are marked as deleted.
        /// </summary>
        public override void Save(KundeninfoAuswertung obj)
        {
            base.Save(obj);
            if (!obj.ColsLoaded && obj.Cols.Count == 0)
                return;
            var spalteManager = GetManager<KundeninfoAuswertungSpalteManager>();
            foreach (KundeninfoAuswertungSpalte spalte in obj.Cols)
            {
                spalte.SetAuswertung(obj, false);
                if (obj.Geloescht)
                    spalte.Geloescht = true;
                spalteManager.Save(spalte);
            }
            if (obj.ColsLoaded && !obj.IsNew)
            {
                HashSet<long> behalten = new HashSet<long>(obj.Cols.Where(s => !s.Geloescht).Select(s => s.Id));
                foreach (KundeninfoAuswertungSpalte alt in spalteManager.LoadForAuswertung(obj.Id))
                {
                    if (!behalten.Contains(alt.Id))
                        spalteManager.RemoveExisting(alt);
                }
            }
        }

        /// <summary>Marks the evaluations with their columns as deleted; new ones never saved are skipped.</summary>
        public void Remove(IEnumerable<KundeninfoAuswertung> auswertungen)
        {
            var spalteManager = GetManager<KundeninfoAuswertungSpalteManager>();
            foreach (KundeninfoAuswertung auswertung in auswertungen.ToList())
            {
                if (auswertung.IsNew)
                    continue;
                foreach (KundeninfoAuswertungSpalte spalte in spalteManager.LoadForAuswertung(auswertung.Id))
                    spalteManager.RemoveExisting(spalte);
                RemoveExisting(auswertung);
            }
        }
    }
}
