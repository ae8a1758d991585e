using System;
using System.Collections.Generic;
using System.Linq;
using Vallalia;
using Vallalia.Data;

namespace DrariRia
{
    /// <summary>
    /// Verwaltet die Kinder der natürlichen Personen: ein <see cref="Kind"/> (Tabelle <c>kind</c>) verweist über
    /// <see cref="Kind.PersonId"/> auf die Person des Kindes; die Eltern ordnen es sich datiert zu (Tabelle
    /// <c>personkinder</c>, Spalten <c>personid</c> und <c>kinderid</c>, wie die übrigen Zuordnungen der Personen).
    /// </summary>
    public class KindManager : ManagerBase<Kind>
    {
        internal const string KinderTable = "personkinder";
        internal const string KinderColumn = "kinderid";

        public KindManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public KindManager(ManagerPool pool)
            : base(pool)
        {
        }

        /// <summary>
        /// Lädt die Person des Kindes mit ihren Daten; ist sie schon geladen, nur mit <paramref name="reload"/> erneut.
        /// </summary>
        public void LoadPerson(Kind kind, bool reload)
        {
            if (kind == null)
                throw new ArgumentNullException(nameof(kind));
            if (kind.PersonLoaded && !reload)
                return;
            bool changed = kind.Changed;
            if (kind.PersonId != 0)
                kind.Person = GetManager<PersonManager>().LoadPerson(kind.PersonId) as NatuerlichePerson;
            kind.PersonLoaded = true;
            kind.Changed = changed;
        }

        /// <summary>Lädt die nicht gelöschten Kindschaften, in denen die Person das Kind ist, je Id.</summary>
        public Dictionary<long, Kind> LoadKindschaften(long personId)
        {
            return LoadWhere("personid = @personid", personId);
        }

        /// <summary>Lädt die Eltern der Person (die Personen, denen sie als Kind zugeordnet ist), je Id.</summary>
        public Dictionary<long, NatuerlichePerson> LoadEltern(NatuerlichePerson person)
        {
            if (person == null)
                throw new ArgumentNullException(nameof(person));
            return LoadEltern(person.Id);
        }

        /// <inheritdoc cref="LoadEltern(NatuerlichePerson)"/>
        public Dictionary<long, NatuerlichePerson> LoadEltern(long personId)
        {
            var eltern = new Dictionary<long, NatuerlichePerson>();
            long[] kindIds = LoadWhere("personid = @personid", personId).Keys.ToArray();
            if (kindIds.Length == 0)
                return eltern;
            long[] elternIds = PersonManager.LoadBesitzer(Connection, KinderTable, "personid", KinderColumn, kindIds);
            if (elternIds.Length == 0)
                return eltern;
            foreach (KeyValuePair<long, Person> person in GetManager<PersonManager>().LoadPersonen(elternIds, false))
            {
                if (person.Value is NatuerlichePerson natuerlich)
                    eltern.Add(person.Key, natuerlich);
            }
            return eltern;
        }
    }
}
