using System;
using Vallalia;
using Vallalia.Data;

namespace DrariRia
{
    /// <summary>
    /// Converts a person into the other kind (PersonListForm: "Person umwandeln"). The kind of a row of the table
    /// <c>person</c> is shown by the column <c>einkunftsarten</c> (only natural persons have a value there); the data of the
    /// previous kind are marked as deleted, the new kind gets data with the names of the previous one, for the same
    /// period. All in one transaction.
    /// </summary>
    public static class PersonConverter
    {
        /// <summary>Turns the natural person into a legal one; <c>false</c> if there is no natural person with the Id.</summary>
        public static bool NatuerlichToJuristisch(string laufwerk, long personId)
        {
            using (var pool = new ManagerPool(laufwerk))
            using (VallaliaDbTransaction txn = pool.StartTransaction())
            {
                var manager = pool.GetManager<NatuerlichePersonManager>();
                if (!(manager.LoadPerson(personId) is NatuerlichePerson person))
                    return false;
                manager.LoadDaten(person, false);
                NatPersDaten alt = person.Daten.Eigenschaft;
                var neu = new JurPersDaten
                {
                    Name1 = alt?.Name1,
                    Name2 = alt?.Name2,
                    EinzelunternehmenVorname1 = alt?.Vorname1,
                    EinzelunternehmenTitel1 = alt?.Titel1,
                };
                Umwandeln(pool, personId, neu, pool.GetManager<JurPersDatenManager>().Save, "juristischepersondaten", "juristischepersonid",
                    "natuerlichepersondaten", "natuerlichepersonid", null, person.Daten);
                txn?.Commit();
                return true;
            }
        }

        /// <summary>Turns the legal person into a natural one; <c>false</c> if there is no legal person with the Id.</summary>
        public static bool JuristischToNatuerlich(string laufwerk, long personId)
        {
            using (var pool = new ManagerPool(laufwerk))
            using (VallaliaDbTransaction txn = pool.StartTransaction())
            {
                var manager = pool.GetManager<JuristischePersonManager>();
                if (!(manager.LoadPerson(personId) is JuristischePerson person))
                    return false;
                manager.LoadDaten(person, false);
                JurPersDaten alt = person.Daten.Eigenschaft;
                var neu = new NatPersDaten
                {
                    Name1 = alt?.Name1,
                    Name2 = alt?.Name2,
                    Vorname1 = alt?.EinzelunternehmenVorname1,
                    Titel1 = alt?.EinzelunternehmenTitel1,
                };
                Umwandeln(pool, personId, neu, pool.GetManager<NatPersDatenManager>().Save, "natuerlichepersondaten", "natuerlichepersonid",
                    "juristischepersondaten", "juristischepersonid", (int)Einkunftsarten.Keine, person.Daten);
                txn?.Commit();
                return true;
            }
        }

        private static void Umwandeln<TDaten>(ManagerPool pool, long personId, TDaten neu, Action<TDaten> save, string neueTabelle, string neueSpalte,
            string alteTabelle, string alteSpalte, object einkunftsarten, IStichtagZuordnung alteDaten) where TDaten : Personendaten
        {
            save(neu);
            PersonManager.SaveZuordnung(pool.Connection, neueTabelle, neueSpalte, new PersonManager.DatenZuordnung
            {
                PersonId = personId,
                DatenId = neu.Id,
                GueltigAb = alteDaten.EigenschaftId == 0 ? DateTime.MinValue : alteDaten.GueltigAb,
                GueltigBis = alteDaten.EigenschaftId == 0 ? DateTime.MaxValue : alteDaten.GueltigBis,
            });
            VallaliaDataConnector.ExecuteNonQuery(pool.Connection, "UPDATE " + alteTabelle + " SET geloescht = TRUE WHERE " + alteSpalte + " = @PersonId", personId);
            VallaliaDataConnector.ExecuteNonQuery(pool.Connection, "UPDATE person SET einkunftsarten = @Einkunftsarten WHERE id = @Id", einkunftsarten, personId);
        }
    }
}
