using System;
using System.Linq;
using DrariRia.Firmenfreigabe;
using Vallalia;

namespace DrariRia
{
    /// <summary>
    /// Führt die Aufgaben einer Firmenfreigabe aus (<see cref="Relation.DetermineFirmsRelease(long[])"/>): Hinzufügen setzt die
    /// Freigabe der Person bzw. des Mandanten für die Firma aktiv (legt sie an, wo sie fehlt), Entfernen setzt sie inaktiv.
    /// Aufgaben ohne Firma (0) ändern nichts; Aufgaben für Sachbearbeiter erzeugt die Firmenfreigabe nicht.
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
