using System;
using System.Linq;
using Vallalia;
using Vallalia.Data;

namespace DrariRia
{
    /// <summary>
    /// Verwaltet die Zähler (<see cref="ObjectCounter"/>), aus denen fortlaufende Nummern vergeben werden.
    /// </summary>
    /// <remarks>Aus den Aufrufern abgeleitet (BuchungBilanzManager).</remarks>
    public class ObjectCounterManager : ManagerBase<ObjectCounter>
    {
        public ObjectCounterManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public ObjectCounterManager(ManagerPool pool)
            : base(pool)
        {
        }

        public ObjectCounterManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }

        /// <summary>
        /// Setzt den aktuellen Stand des Zählers mit der Id auf die zuletzt vergebene Nummer.
        /// </summary>
        /// <param name="modul">Die Art des Zählers; sie muss zu dem gespeicherten Zähler passen.</param>
        /// <param name="counterId">Die Id des Zählers.</param>
        /// <param name="nummer">Die zuletzt vergebene Nummer.</param>
        public void SetCurrentValue(ObjectCounterType modul, long counterId, long nummer)
        {
            ObjectCounter counter;
            if (!LoadList(new[] { counterId }).TryGetValue(counterId, out counter) || counter.Geloescht)
                throw new ArgumentException("Der Zähler " + counterId + " ist nicht vorhanden.", nameof(counterId));
            if (counter.Modul != modul)
                throw new ArgumentException("Der Zähler " + counterId + " gehört nicht zu " + modul + ".", nameof(modul));
            if (counter.Nummer != nummer)
            {
                counter.Nummer = nummer;
                UpdateExisting(counter);
            }
        }

        /// <summary>
        /// Der (nicht gelöschte) Zähler der Art <paramref name="modul"/> zum Schlüssel <paramref name="key1"/>, oder <c>null</c>.
        /// </summary>
        public ObjectCounter LoadCounter(ObjectCounterType modul, long key1)
        {
            return LoadWhere("modul = @Modul AND key1 = @Key1", modul, key1).Values.OrderBy(x => x.Id).FirstOrDefault();
        }
    }
}
