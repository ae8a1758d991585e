using System;
using System.Collections.Generic;
using System.Linq;
using Vallalia.Data;
using Vallalia.Rechnungswesen;

namespace Vallalia.Steuern
{
    /// <summary>
    /// Die Konten einer Kontenzuordnung (Tabelle kontenzuordnungkonto).
    /// </summary>
    /// <remarks>Aus den Aufrufern abgeleitet (098 UStVA-Archivkonten).</remarks>
    public class KontenzuordnungKontoManager : ManagerBase<KontenzuordnungKonto>
    {
        public KontenzuordnungKontoManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public KontenzuordnungKontoManager(ManagerPool pool)
            : base(pool)
        {
        }

        /// <summary>Lädt die Konten-Zeilen (auch gelöschte) in die Zuordnungen.</summary>
        internal void LoadKonten(IList<KontenzuordnungNet> zuordnungen)
        {
            if (zuordnungen.Count == 0)
                return;
            Dictionary<long, KontenzuordnungNet> byId = zuordnungen.ToDictionary(z => z.Id);
            long[] ids = byId.Keys.ToArray();
            foreach (KontenzuordnungKonto kzKonto in LoadWhere<KontenzuordnungKonto>(true, "kontenzuordnungid IN (" + SachkontenManager.Placeholders("z", ids.Length) + ")",
                ids.Cast<object>().ToArray()).Values)
            {
                KontenzuordnungNet zuordnung = byId[kzKonto.KontenzuordnungId];
                bool geloescht = kzKonto.Geloescht;
                kzKonto.Kontenzuordnung = zuordnung;
                zuordnung.Konten.Add(kzKonto, false);
                kzKonto.Geloescht = geloescht;
                kzKonto.Changed = false;
            }
        }

        /// <summary>Lädt zu den Konten-Zeilen ihr Konto (Stand <paramref name="stichtag"/>).</summary>
        public void LoadKonto(IList<KontenzuordnungKonto> kzKonten, DateTime stichtag)
        {
            if (kzKonten == null) throw new ArgumentNullException(nameof(kzKonten));
            long[] kontoIds = kzKonten.Select(k => k.KontoId).Where(id => id != 0).Distinct().ToArray();
            if (kontoIds.Length == 0)
                return;
            Dictionary<long, Sachkonto> konten = GetManager<SachkontenManager>().LoadList<Sachkonto>(kontoIds, stichtag);
            foreach (KontenzuordnungKonto kzKonto in kzKonten)
            {
                if (konten.TryGetValue(kzKonto.KontoId, out Sachkonto konto))
                {
                    bool changed = kzKonto.Changed;
                    kzKonto.Konto = konto;
                    kzKonto.Changed = changed;
                }
            }
        }
    }
}
