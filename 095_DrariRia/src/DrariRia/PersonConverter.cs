using System;
using Vallalia;
using Vallalia.Data;

namespace DrariRia
{
    /// <summary>
    /// Wandelt eine Person in die andere Art um (PersonListForm: "Person umwandeln"). Die Art einer Zeile der Tabelle
    /// <c>person</c> zeigt die Spalte <c>einkunftsarten</c> (nur natürliche Personen haben dort einen Wert); die Daten der
    /// bisherigen Art werden als gelöscht markiert, die neue Art erhält Daten mit den Namen der bisherigen, für denselben
    /// Zeitraum. Alles in einer Transaktion.
    /// </summary>
    public static class PersonConverter
    {
        /// <summary>Macht aus der natürlichen Person eine juristische; <c>false</c>, wenn es keine natürliche Person mit der Id gibt.</summary>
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

        /// <summary>Macht aus der juristischen Person eine natürliche; <c>false</c>, wenn es keine juristische Person mit der Id gibt.</summary>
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
