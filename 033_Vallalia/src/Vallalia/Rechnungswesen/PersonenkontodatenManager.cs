using System;
using System.Collections.Generic;
using System.Linq;
using Vallalia.Data;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Die datierten Daten der Personenkonten (Tabelle kontodaten), für <see cref="PersonenkontenManager"/>.
    /// Für diesen Build aus den Aufrufern geschrieben (BuchungBilanzManager).
    /// </summary>
    public class PersonenkontodatenManager : ManagerBase<Personenkontodaten>
    {
        public PersonenkontodatenManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public PersonenkontodatenManager(ManagerPool pool)
            : base(pool)
        {
        }

        public PersonenkontodatenManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }

        /// <summary>Die Daten der Konten, nach Konto.</summary>
        internal Dictionary<long, List<Personenkontodaten>> LoadByKonten(IEnumerable<long> kontoIds)
        {
            var result = new Dictionary<long, List<Personenkontodaten>>();
            long[] ids = kontoIds.Distinct().ToArray();
            if (ids.Length == 0)
                return result;
            foreach (Personenkontodaten daten in LoadWhere("kontoid IN (" + SachkontenManager.Placeholders("k", ids.Length) + ")", ids.Cast<object>().ToArray()).Values)
            {
                if (!result.TryGetValue(daten.KontoId, out List<Personenkontodaten> list))
                    result.Add(daten.KontoId, list = new List<Personenkontodaten>());
                list.Add(daten);
            }
            return result;
        }

        /// <summary>
        /// Lädt die Person der Daten mit ihrer Anschrift (Wohnort der natürlichen, Unternehmen der juristischen
        /// Person); eine schon geladene Person nur mit <paramref name="reload"/> neu. Aufrufer: 025 ReportDataManager.FibuOpos.
        /// </summary>
        public void LoadPersonEx(Personenkontodaten daten, bool reload)
        {
            if (daten == null)
                throw new ArgumentNullException(nameof(daten));
            if (daten.PersonLoaded && !reload)
                return;
            bool changed = daten.Changed;
            DrariRia.Person person = daten.PersonId == 0 ? null : GetManager<DrariRia.PersonManager>().LoadPerson(daten.PersonId);
            if (person is DrariRia.NatuerlichePerson np)
                GetManager<DrariRia.NatuerlichePersonManager>().LoadAnschriftWohnort(np, reload);
            else if (person is DrariRia.JuristischePerson jp)
                GetManager<DrariRia.JuristischePersonManager>().LoadAnschriftUntern(jp, reload);
            daten.Person = person;
            daten.PersonLoaded = true;
            daten.Changed = changed;
        }

        /// <summary>
        /// Lädt das Land der Daten; ein schon geladenes Land nur mit <paramref name="reload"/> neu.
        /// </summary>
        public void LoadLand(Personenkontodaten daten, bool reload = false)
        {
            if (daten == null)
                throw new ArgumentNullException(nameof(daten));
            if (daten.LandLoaded && !reload)
                return;
            daten.SetLand(daten.LandId == 0 ? null : GetManager<DrariRia.LandManager>().LoadLand(daten.LandId), false);
            daten.LandLoaded = true;
        }
    }
}
