/*
 * Collects pending company-release changes for persons, clients and staff. Each category has its
 * own two-level dictionary, keyed first by company id and then by record id. The public Add
 * methods route into one private Add. That Add keeps at most one task per company and record,
 * replaces a task when the command changes, and drops a record's company-0 task once a
 * company-specific one arrives. Getters list one record's tasks across companies or flatten a
 * whole category. The two CommitIsPossible checks tell callers which category may be committed,
 * given what else is pending.
 */
namespace DrariRia.Firmenfreigabe
{
    using System.Collections.Generic;
    using Vallalia.Common;

    public class FirmReleaseTasks
    {
        public FirmReleaseTasks()
        {
            this.Personen = new Dictionary<long, Dictionary<long, FirmReleaseTask>>();
            this.Mandanten = new Dictionary<long, Dictionary<long, FirmReleaseTask>>();
            this.Sachbearbeiter = new Dictionary<long, Dictionary<long, FirmReleaseTask>>();
        }

        /// <summary>
        /// Datentstruktur:
        /// Firmnummer
        ///     |- PersonId
        ///     |- PersonId
        ///     +--- PersonId
        /// Firmnummer
        ///     |- PersonId
        ///     |- PersonId
        ///     +--- PersonId
        /// </summary>
        private Dictionary<long, Dictionary<long, FirmReleaseTask>> Personen { get; }

        /// <summary>
        /// Datentstruktur:
        /// Firmnummer
        ///     |- MandantId
        ///     |- MandantId
        ///     +--- MandantId
        /// Firmnummer
        ///     |- MandantId
        ///     |- MandantId
        ///     +--- MandantId
        /// </summary>
        private Dictionary<long, Dictionary<long, FirmReleaseTask>> Mandanten { get; }

        /// <summary>
        /// Datentstruktur:
        /// Firmnummer
        ///     |- Sachbearbeiterid
        ///     |- Sachbearbeiterid
        ///     +--- Sachbearbeiterid
        /// Firmnummer
        ///     |- Sachbearbeiterid
        ///     |- Sachbearbeiterid
        ///     +--- Sachbearbeiterid
        /// </summary>
        private Dictionary<long, Dictionary<long, FirmReleaseTask>> Sachbearbeiter { get; }

        public void AddPerson(long firmaid, long personid, FirmReleaseTaskCommand command)
        {
            this.Add(firmaid, personid,  command, this.Personen);
        }

        public void AddMandant(long firmaid, long mandantid, FirmReleaseTaskCommand command)
        {
            this.Add(firmaid, mandantid,  command, this.Mandanten);
        }

        public void AddSachbearbeiter(long firmaid, long sbid, FirmReleaseTaskCommand command)
        {
            this.Add(firmaid, sbid,  command, this.Sachbearbeiter);
        }

        /// <summary>
        /// Looks up the id in every company bucket, so a record yields one task per company it has
        /// a task in, in dictionary enumeration order.
        /// </summary>
        public IEnumerable<FirmReleaseTask> GetPersonTasksByPersonId(long personId)
        {
            foreach (var kvPersonIdTask in this.Personen)
            {
                if (kvPersonIdTask.Value.TryGetValue(personId, out var task))
                {
                    yield return task;
                }
            }
        }

        public IEnumerable<FirmReleaseTask> GetMandantTasksByMandantId(long mandantId)
        {
            foreach (var kvMandantIdTask in this.Mandanten)
            {
                if (kvMandantIdTask.Value.TryGetValue(mandantId, out var task))
                {
                    yield return task;
                }
            }
        }

        public IEnumerable<FirmReleaseTask> GetSachbearbeiterTasksSachbearbeiterId(long sachbearbeiterId)
        {
            foreach (var kvMandantIdTask in this.Sachbearbeiter)
            {
                if (kvMandantIdTask.Value.TryGetValue(sachbearbeiterId, out var task))
                {
                    yield return task;
                }
            }
        }

        /// <summary>
        /// Prüft, ob eine Firmenzuordnung zur Person möglich ist.
        /// Nicht möglich, wenn Aufgaben für Mandanten oder Sachbearbeiter vorhanden sind oder keine Aufgaben für Personen vorliegen.
        /// </summary>
        /// <returns></returns>
        public bool PersonCommitIsPossible()
        {
            // These counts are of company buckets, not of tasks, so a bucket left empty by the
            // company-0 cleanup in Add still counts. Example: person tasks alone give true; any
            // client or staff bucket gives false.
            if (this.Mandanten.Count > 0)
            {
                return false;
            }

            if (this.Sachbearbeiter.Count > 0)
            {
                return false;
            }

            // Mandanten is already known to be empty here, so this returns false only when there
            // are no person buckets at all.
            if (this.Personen.Count == 0 && this.Mandanten.Count == 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Prüft, ob eine Firmenzuordnung zum Mandanten möglich ist.
        /// Nicht möglich, wenn Aufgaben für Sachbearbeiter vorhanden sind.
        /// </summary>
        /// <returns></returns>
        public bool MandantCommitIsPossible()
        {
            // Pending person or client tasks do not block a client commit; only staff buckets do.
            if (this.Sachbearbeiter.Count > 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Example: an Add for record 5 in company 0, then an Add for 5 in company 3, puts the task
        /// in the company-3 bucket, and record 5 leaves the company-0 bucket. A second Add with the
        /// same command changes nothing; a Remove replaces it.
        /// </summary>
        private void Add(long firmaid, long id, FirmReleaseTaskCommand command, Dictionary<long, Dictionary<long, FirmReleaseTask>> firmsReleaseDictionary)
        {
            if (firmsReleaseDictionary.TryGetValue(firmaid, out var tasks))
            {
                if (tasks.TryGetValue(id, out var existingTask))
                {
                    // Equal commands keep the stored task instance.
                    if (existingTask.Command != command)
                    {
                        tasks.Remove(id);
                        tasks.Add(id, new FirmReleaseTask(firmaid, id, command));
                    }
                }
                else
                {
                    tasks.Add(id, new FirmReleaseTask(firmaid, id, command));
                }
            }
            else
            {
                // The first task for a company creates that company's bucket.
                firmsReleaseDictionary.Add(firmaid, new Dictionary<long, FirmReleaseTask> { { id, new FirmReleaseTask(firmaid, id, command) } });
            }

            // Eine firmenbezogene Aufgabe ersetzt die Aufgabe ohne Firma (0).
            if (firmaid > 0 && firmsReleaseDictionary.TryGetValue(0, out var tasksWithoutFirma))
            {
                // Removing an absent id does nothing; the company-0 bucket itself stays, even if
                // it becomes empty.
                tasksWithoutFirma.Remove(id);
            }
        }

        /// <summary>
        /// Empties all three categories, leaving the state of a new instance.
        /// </summary>
        public void Clear()
        {
            this.Personen.Clear();
            this.Mandanten.Clear();
            this.Sachbearbeiter.Clear();
        }

        /// <summary>
        /// Flattens all person tasks, company by company; the three flatten methods differ only in
        /// the category they read.
        /// </summary>
        public IEnumerable<FirmReleaseTask> GetPersonFirmsReleaseTasks()
        {
            foreach (var kvFirma in this.Personen)
            {
                foreach (var kvTask in kvFirma.Value)
                {
                    yield return kvTask.Value;
                }
            }
        }

        public IEnumerable<FirmReleaseTask> GetMandantFirmsReleaseTasks()
        {
            foreach (var kvFirma in this.Mandanten)
            {
                foreach (var kvTask in kvFirma.Value)
                {
                    yield return kvTask.Value;
                }
            }
        }

        public IEnumerable<FirmReleaseTask> GetSachbearbeiterFirmsReleaseTasks()
        {
            foreach (var kvFirma in this.Sachbearbeiter)
            {
                foreach (var kvTask in kvFirma.Value)
                {
                    yield return kvTask.Value;
                }
            }
        }
    }
}
