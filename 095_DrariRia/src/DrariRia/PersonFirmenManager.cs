using System.Collections.Generic;
using System.Linq;
using Vallalia;
using Vallalia.Data;

namespace DrariRia
{
    /// <summary>
    /// Verwaltet die Freigaben der Personen für die Firmen (Tabelle <c>personfirmen</c>).
    /// </summary>
    public class PersonFirmenManager : ManagerBase<PersonFirmen>
    {
        public PersonFirmenManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public PersonFirmenManager(ManagerPool pool)
            : base(pool)
        {
        }

        public PersonFirmenManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }

        /// <summary>
        /// Die Einträge der Person, in der Reihenfolge ihrer Ids.
        /// </summary>
        internal List<PersonFirmen> LoadByPerson(long personId)
        {
            return LoadWhere("personid = @PersonId", personId).Values.OrderBy(x => x.Id).ToList();
        }

        /// <summary>
        /// Speichert die Freigaben der Person (<see cref="Person.Firmen"/>): neue und geänderte; gespeicherte, die nicht mehr
        /// in der Liste stehen, werden als gelöscht markiert.
        /// </summary>
        public void Save(Person person)
        {
            var ids = new HashSet<long>();
            foreach (PersonFirmen freigabe in person.Firmen)
            {
                if (freigabe.PersonId != person.Id)
                    freigabe.PersonId = person.Id;
                if (freigabe.Id == 0 || freigabe.Changed)
                    Save(freigabe);
                ids.Add(freigabe.Id);
            }
            foreach (PersonFirmen gespeichert in LoadByPerson(person.Id).Where(x => !ids.Contains(x.Id)))
                RemoveExisting(gespeichert);
        }
    }
}
