using System;
using System.Collections.Generic;
using System.Linq;
using Vallalia.Data;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Die Kontonummern der Konten je Kontenplan (Tabelle kontonummernzuordnung), für <see cref="SachkontenManager"/>
    /// und <see cref="KontenplanManager"/>.
    /// </summary>
    public class KontoNummernZuordnungManager : ManagerBase<KontoNummernZuordnung>
    {
        public KontoNummernZuordnungManager(ManagerPool pool)
            : base(pool)
        {
        }

        /// <summary>Die Zuordnungen eines Kontenplans.</summary>
        internal List<KontoNummernZuordnung> LoadByKontenplan(long kontenplanId)
        {
            return LoadWhere("kontenplanid = @KontenplanId", kontenplanId).Values.ToList();
        }

        /// <summary>Die Zuordnungen der Konten, nach Konto.</summary>
        internal Dictionary<long, List<KontoNummernZuordnung>> LoadByKonten(IEnumerable<long> kontoIds)
        {
            var result = new Dictionary<long, List<KontoNummernZuordnung>>();
            long[] ids = kontoIds.Distinct().ToArray();
            if (ids.Length == 0)
                return result;
            foreach (KontoNummernZuordnung z in LoadWhere("kontoid IN (" + SachkontenManager.Placeholders("k", ids.Length) + ")", ids.Cast<object>().ToArray()).Values)
            {
                if (!result.TryGetValue(z.KontoId, out List<KontoNummernZuordnung> list))
                    result.Add(z.KontoId, list = new List<KontoNummernZuordnung>());
                list.Add(z);
            }
            return result;
        }

        /// <summary>Legt die Zuordnungen des Kontos so an, wie das Konto sie trägt; fehlende werden gelöscht.</summary>
        internal void SaveKonto(Sachkonto konto)
        {
            var stored = LoadByKonten(new[] { konto.Id });
            var existing = stored.TryGetValue(konto.Id, out List<KontoNummernZuordnung> list) ? list : new List<KontoNummernZuordnung>();
            var saved = new List<KontoNummernZuordnung>();
            foreach (Sachkonto.Zuordnung zuordnung in konto.Kontenzuordnung)
            {
                // Ohne Id (SetKontonummer(0, Kontenplannummer, ...), wie der Konten-Import sie setzt) gilt der Plan mit der Nummer.
                long kontenplanId = zuordnung.KontenplanId != 0 ? zuordnung.KontenplanId
                    : GetManager<KontenplanManager>().CheckLoadKontenplaeneById(false).Values.Where(p => p.Nummer == zuordnung.Kontenplan).Select(p => p.Id).FirstOrDefault();
                KontoNummernZuordnung row = existing.FirstOrDefault(z => z.KontenplanId == kontenplanId);
                if (row == null)
                {
                    row = new KontoNummernZuordnung { KontoId = konto.Id, KontenplanId = kontenplanId };
                    existing.Add(row);
                }
                saved.Add(row);
                row.Kontonummer = zuordnung.Kontonummer;
                row.BezeichnungFibu = zuordnung.BezeichnungFibu;
                row.BezeichnungJAB = zuordnung.BezeichnungJAB;
                row.BezeichnungFremd = zuordnung.BezeichnungFremd;
                row.BezeichnungFremdJAB = zuordnung.BezeichnungFremdJAB;
                Save(row);
            }
            foreach (KontoNummernZuordnung row in existing.Where(z => z.Id != 0 && !saved.Contains(z)))
                RemoveExisting(row);
        }
    }
}
