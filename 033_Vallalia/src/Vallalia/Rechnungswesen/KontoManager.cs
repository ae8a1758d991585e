using System.Collections.Generic;
using System.Linq;
using Vallalia.Data;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Lädt Konten gleich welcher Art nach ihrer Id.
    /// </summary>
    /// <remarks>
    /// Aus den Aufrufern abgeleitet (BuchungBilanzManager). Sachkonten kommen über den
    /// <see cref="SachkontenManager"/>, Debitoren und Kreditoren über den <see cref="PersonenkontenManager"/>.
    /// </remarks>
    public class KontoManager : ManagerBase<Konto>
    {
        public KontoManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public KontoManager(ManagerPool pool)
            : base(pool)
        {
        }

        public KontoManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }

        /// <summary>Die Konten mit den Ids und ihren Daten; mit <paramref name="loadSachkontoKtoNrZuord"/> samt den Kontonummern der Sachkonten.</summary>
        public Dictionary<long, Konto> LoadKonten(IEnumerable<long> kontoIds, bool loadSachkontoKtoNrZuord)
        {
            var sachkontenManager = GetManager<SachkontenManager>();
            Dictionary<long, Sachkonto> sachkonten = sachkontenManager.LoadSachkonten(kontoIds.Where(id => id != 0).Distinct())
                .Where(p => p.Value.Typ == KontenTypen.Sachkonto).ToDictionary(p => p.Key, p => p.Value);
            if (loadSachkontoKtoNrZuord && sachkonten.Count > 0)
                sachkontenManager.LoadKontenzuordnungen(sachkonten.Values);
            Dictionary<long, Konto> result = sachkonten.ToDictionary(p => p.Key, p => (Konto)p.Value);
            var personenkontenManager = GetManager<PersonenkontenManager>();
            var personenkonten = personenkontenManager.LoadPersonenkonten<Personenkonten<Personenkonto>, Personenkonto>(kontoIds.Where(id => id != 0 && !result.ContainsKey(id)));
            personenkontenManager.LoadPersonenkontodaten(personenkonten);
            foreach (Personenkonto konto in personenkonten)
                result[konto.Id] = konto;
            return result;
        }

        /// <summary>
        /// Die Konten mit den Ids unter den Konten des Mandanten (oder, für Mandant 0, des Archivs); mit
        /// <paramref name="loadSachkontoKtoNrZuord"/> samt den Kontonummern der Sachkonten.
        /// </summary>
        public Dictionary<long, Konto> LoadKonten(long mandantId, ArchivKennzeichnen archivKz, IEnumerable<long> kontoIds, bool loadSachkontoKtoNrZuord)
        {
            var sachkontenManager = GetManager<SachkontenManager>();
            Dictionary<long, Sachkonto> sachkonten = sachkontenManager.LoadSachkonten(mandantId, archivKz, kontoIds.Where(id => id != 0).Distinct())
                .Where(p => p.Value.Typ == KontenTypen.Sachkonto).ToDictionary(p => p.Key, p => p.Value);
            if (loadSachkontoKtoNrZuord && sachkonten.Count > 0)
                sachkontenManager.LoadKontenzuordnungen(sachkonten.Values);
            Dictionary<long, Konto> result = sachkonten.ToDictionary(p => p.Key, p => (Konto)p.Value);
            foreach (Personenkonto konto in GetManager<PersonenkontenManager>().LoadPersonenkonten<Personenkonten<Personenkonto>, Personenkonto>(mandantId, archivKz, kontoIds.Where(id => id != 0 && !result.ContainsKey(id))))
                result[konto.Id] = konto;
            return result;
        }

        /// <summary>
        /// Die Ids der (nicht gelöschten) Konten des Typs des Mandanten mit den Nummern, nach Nummer; Nummern ohne Konto
        /// fehlen im Ergebnis.
        /// </summary>
        public Dictionary<string, long> GetIdsByNumbers(IEnumerable<string> nummern, long mandantId, KontenTypen typ)
        {
            string[] list = (nummern ?? Enumerable.Empty<string>()).Where(n => !string.IsNullOrEmpty(n)).Distinct().ToArray();
            var result = new Dictionary<string, long>();
            if (list.Length == 0)
                return result;
            var values = new List<object> { mandantId, typ };
            values.AddRange(list);
            using (System.Data.Common.DbDataReader reader = VallaliaDataConnector.ExecuteReader(Connection,
                "SELECT id, nummer FROM konto WHERE geloescht = FALSE AND mandantid = @MandantId AND typ = @Typ AND nummer IN ("
                + SachkontenManager.Placeholders("n", list.Length) + ")", values.ToArray()))
            {
                while (reader.Read())
                    result[System.Convert.ToString(reader.GetValue(1))] = System.Convert.ToInt64(reader.GetValue(0));
            }
            return result;
        }
    }
}
