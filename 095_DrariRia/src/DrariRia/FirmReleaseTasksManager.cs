using System;
using System.Linq;
using DrariRia.Firmenfreigabe;
using Vallalia;

namespace DrariRia
{
    /// <summary>
    /// Carries out the tasks of a firm release (<see cref="Relation.DetermineFirmsRelease(long[])"/>): Add sets the
    /// release of the person or client for the firm active (creating it where it is missing), Remove sets it inactive.
    /// Tasks without a firm (0) change nothing; the firm release creates no tasks for clerks.
    /// </summary>
    public class FirmReleaseTasksManager
    {
        private readonly ManagerPool _pool;

        public FirmReleaseTasksManager(ManagerPool pool)
        {
            _pool = pool ?? throw new ArgumentNullException(nameof(pool));
        }

        public void ExecuteTasks(FirmReleaseTasks tasks)
        {
            if (tasks == null)
                throw new ArgumentNullException(nameof(tasks));

            var personen = _pool.GetManager<PersonFirmenManager>();
            foreach (FirmReleaseTask task in tasks.GetPersonFirmsReleaseTasks().Where(t => t.FirmaId > 0))
            {
                bool aktiv = task.Command == FirmReleaseTaskCommand.Add;
                PersonFirmen freigabe = personen.LoadByPerson(task.Id).FirstOrDefault(f => f.FirmaId == task.FirmaId);
                if (freigabe == null && !aktiv)
                    continue;
                if (freigabe == null)
                    freigabe = new PersonFirmen { PersonId = task.Id, FirmaId = task.FirmaId };
                freigabe.Aktiv = aktiv;
                personen.Save(freigabe);
            }

            var mandanten = _pool.GetManager<MandantFirmenManager>();
            foreach (FirmReleaseTask task in tasks.GetMandantFirmsReleaseTasks().Where(t => t.FirmaId > 0))
            {
                bool aktiv = task.Command == FirmReleaseTaskCommand.Add;
                MandantFirmen freigabe = mandanten.LoadByMandant(task.Id).FirstOrDefault(f => f.FirmaId == task.FirmaId);
                if (freigabe == null && !aktiv)
                    continue;
                if (freigabe == null)
                    freigabe = new MandantFirmen { MandantId = task.Id, FirmaId = task.FirmaId };
                freigabe.Aktiv = aktiv;
                mandanten.Save(freigabe);
            }
        }
    }
}
