using System;
using System.Collections.Generic;
using System.Linq;
using DrariRia;
using Vallalia.Data;

namespace Vallalia.Kanzlei
{
    /// <summary>
    /// Verwaltet die Prüffelder (Tabelle prueffeldbase) und ihre Sachbearbeiter (Tabelle prueffeldsachbearbeiter).
    /// Written from its caller PrueffelderForm.
    /// </summary>
    public class PrueffeldManager : ManagerBase<Prueffeld>
    {
        public PrueffeldManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public PrueffeldManager(ManagerPool pool)
            : base(pool)
        {
        }

        /// <summary>Alle nicht gelöschten Prüffelder nach Id (ohne Sachbearbeiter).</summary>
        public Dictionary<long, Prueffeld> LoadPrueffelder()
        {
            return LoadList(new long[0]);
        }

        /// <summary>Das Prüffeld mit der Id; <c>null</c>, wenn es keins (mehr) gibt.</summary>
        public Prueffeld LoadPrueffeld(long id)
        {
            return LoadList(new[] { id }).TryGetValue(id, out Prueffeld prueffeld) && !prueffeld.Geloescht ? prueffeld : null;
        }

        /// <summary>Füllt die Sachbearbeiter-Listen der Prüffelder aus den Zuordnungen.</summary>
        public void LoadPrueffeldSachbearbeiter(IEnumerable<Prueffeld> prueffelder)
        {
            List<Prueffeld> list = prueffelder.Where(p => p != null).ToList();
            if (list.Count == 0)
                return;
            using (var links = new LinkManager(this))
            {
                List<PrueffeldSachbearbeiter> zuordnungen = links.LoadByPrueffelder(list.Select(p => p.Id).ToArray());
                long[] sbIds = zuordnungen.Select(z => z.SachbearbeiterId).Distinct().ToArray();
                Dictionary<long, Sachbearbeiter> sachbearbeiter = sbIds.Length == 0
                    ? new Dictionary<long, Sachbearbeiter>()
                    : GetManager<SachbearbeiterManager>().LoadList(sbIds);
                foreach (Prueffeld prueffeld in list)
                {
                    prueffeld.Sachbearbeiter.RaiseListChangedEvents = false;
                    prueffeld.Sachbearbeiter.Clear();
                    foreach (PrueffeldSachbearbeiter z in zuordnungen.Where(z => z.PrueffeldId == prueffeld.Id))
                    {
                        if (sachbearbeiter.TryGetValue(z.SachbearbeiterId, out Sachbearbeiter sb) && !sb.Geloescht)
                            prueffeld.Sachbearbeiter.Add(sb);
                    }
                    prueffeld.Sachbearbeiter.RaiseListChangedEvents = true;
                    prueffeld.Sachbearbeiter.ResetBindings();
                    prueffeld.SachbearbeiterLoaded = true;
                    // Loading is no change.
                    prueffeld.ChangedSachbearbeiter = false;
                }
            }
        }

        /// <summary>Speichert das Prüffeld und, wenn sie geändert ist, seine Sachbearbeiter-Liste.</summary>
        public void SavePrueffeld(Prueffeld prueffeld)
        {
            if (prueffeld == null)
                throw new ArgumentNullException(nameof(prueffeld));
            bool sbChanged = prueffeld.ChangedSachbearbeiter;
            // ChangedSachbearbeiter is a stored column too; it is kept false in the table.
            prueffeld.ChangedSachbearbeiter = false;
            Save(prueffeld);
            if (sbChanged && prueffeld.SachbearbeiterLoaded)
            {
                using (var links = new LinkManager(this))
                {
                    links.Replace(prueffeld.Id, prueffeld.Sachbearbeiter.Select(s => s.Id).Distinct().ToList());
                }
            }
        }

        /// <summary>
        /// Ob das Prüffeld gelöscht werden darf: keine Gliederungsposition verweist darauf.
        /// </summary>
        public bool IsDeletable(long id)
        {
            // guess: the positions of the outlines keep the check field in column prueffeldid of their data table
            // gliederungposdatenbase (GliederungPosDatenBase.PrueffeldId); a table that does not exist yet holds none.
            object table = VallaliaDataConnector.ExecuteScalar(Connection, "SELECT to_regclass(@Name)::text", "gliederungposdatenbase");
            if (table == null || table == DBNull.Value)
                return true;
            return VallaliaDataConnector.ExecuteScalarLong(Connection,
                "SELECT count(*) FROM gliederungposdatenbase WHERE prueffeldid = @Id AND geloescht = FALSE", id) == 0;
        }

        /// <summary>Markiert das Prüffeld und seine Zuordnungen als gelöscht.</summary>
        public void RemovePrueffeld(Prueffeld prueffeld)
        {
            if (prueffeld == null)
                throw new ArgumentNullException(nameof(prueffeld));
            RemoveExisting(prueffeld);
            using (var links = new LinkManager(this))
            {
                links.Replace(prueffeld.Id, new List<long>());
            }
        }

        /// <summary>Die Id des nicht gelöschten Prüffelds mit der Nummer, 0, wenn es keins gibt.</summary>
        public long ExistsNummer(int nummer)
        {
            return LoadWhere("nummer = @Nummer", nummer).Keys.DefaultIfEmpty(0L).Min();
        }

        /// <summary>The assignments of clerks to check fields, on the connection of the owning manager.</summary>
        private sealed class LinkManager : ManagerBase<PrueffeldSachbearbeiter>
        {
            public LinkManager(PrueffeldManager owner)
                : base(owner.Pool)
            {
            }

            public List<PrueffeldSachbearbeiter> LoadByPrueffelder(long[] prueffeldIds)
            {
                // The connector hands an array on as one parameter per element (@id0, @id1, ...).
                string liste = string.Join(", ", prueffeldIds.Select((id, i) => "@id" + i));
                return LoadWhere("prueffeldid IN (" + liste + ")", (object)prueffeldIds).Values.ToList();
            }

            /// <summary>Makes the stored assignments of the check field equal to the clerk ids.</summary>
            public void Replace(long prueffeldId, List<long> sachbearbeiterIds)
            {
                List<PrueffeldSachbearbeiter> vorhanden = LoadByPrueffelder(new[] { prueffeldId });
                foreach (PrueffeldSachbearbeiter z in vorhanden.Where(z => !sachbearbeiterIds.Contains(z.SachbearbeiterId)))
                    RemoveExisting(z);
                foreach (long sbId in sachbearbeiterIds.Where(id => !vorhanden.Any(z => z.SachbearbeiterId == id)))
                {
                    var z = new PrueffeldSachbearbeiter();
                    z.PrueffeldId = prueffeldId;
                    z.SachbearbeiterId = sbId;
                    InsertNew(z);
                }
            }
        }
    }
}
