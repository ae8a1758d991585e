using System.Collections.Generic;
using System.Linq;
using Vallalia;
using Vallalia.Data;

namespace DrariRia
{
    /// <summary>
    /// Manages the persons' releases for the firms (table <c>personfirmen</c>).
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
        /// The person's entries, in the order of their Ids.
        /// </summary>
        internal List<PersonFirmen> LoadByPerson(long personId)
        {
            return LoadWhere("personid = @PersonId", personId).Values.OrderBy(x => x.Id).ToList();
        }

        /// <summary>
        /// Saves the person's releases (<see cref="Person.Firmen"/>): new and changed ones; saved ones no longer
        /// in the list are marked as deleted.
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
