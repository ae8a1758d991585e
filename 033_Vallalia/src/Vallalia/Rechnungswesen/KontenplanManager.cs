using System;
using System.Collections.Generic;
using System.Linq;
using Vallalia.Data;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Verwaltet die Kontenpläne (Tabelle kontenplan); die Kontonummern eines Plans stehen in den Kontenzuordnungen
    /// der Sachkonten (Tabelle kontonummernzuordnung).
    /// </summary>
    public class KontenplanManager : ManagerBase<Kontenplan>
    {
        private Dictionary<long, Kontenplan> kontenplaeneById;

        public KontenplanManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public KontenplanManager(ManagerPool pool)
            : base(pool)
        {
        }

        public KontenplanManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }

        /// <summary>Die Kontenpläne nach Id; mit <paramref name="reload"/> neu gelesen, sonst der einmal geladene Stand.</summary>
        public Dictionary<long, Kontenplan> CheckLoadKontenplaeneById(bool reload)
        {
            if (kontenplaeneById == null || reload)
                kontenplaeneById = LoadList(null);
            return kontenplaeneById;
        }

        /// <summary>Der Kontenplan mit der Nummer, <c>null</c>, wenn es ihn nicht gibt.</summary>
        public Kontenplan LoadKontenplanByNr(long nummer)
        {
            return LoadWhere("nummer = @Nummer", nummer).Values.FirstOrDefault();
        }

        /// <summary>Der Kontenplan mit der Id, <c>null</c>, wenn es ihn nicht gibt.</summary>
        public Kontenplan LoadKontenplanById(long id)
        {
            return LoadList(new[] { id }).TryGetValue(id, out Kontenplan plan) && !plan.Geloescht ? plan : null;
        }

        /// <summary>Lädt den ähnlichen Kontenplan des Plans, wenn er nicht geladen ist (oder immer mit <paramref name="reload"/>).</summary>
        public void LoadAehnlichKontenplan(Kontenplan kontenplan, bool reload)
        {
            if (kontenplan == null)
                throw new ArgumentNullException(nameof(kontenplan));
            if (kontenplan.AehnlichKontenplanId == 0 || (kontenplan.AehnlichKontenplanLoaded && !reload))
                return;
            kontenplan.SetAehnlichKontenplan(LoadKontenplanById(kontenplan.AehnlichKontenplanId), false);
            kontenplan.AehnlichKontenplanLoaded = true;
        }

        /// <summary>Die Kontonummern, die Sachkonten im Plan tragen.</summary>
        public string[] LoadKontenplanKontonummern(Kontenplan kontenplan)
        {
            if (kontenplan == null)
                throw new ArgumentNullException(nameof(kontenplan));
            var zuordnungen = GetManager<KontoNummernZuordnungManager>();
            return zuordnungen.LoadByKontenplan(kontenplan.Id).Select(z => z.Kontonummer)
                .Where(n => !string.IsNullOrEmpty(n) && n != Sachkonto.NummerInvalid).Distinct().OrderBy(n => n).ToArray();
        }

        /// <summary>Ob Sachkonten schon Kontonummern im Plan tragen.</summary>
        public bool IsKontenplanZugeordnet(Kontenplan kontenplan)
        {
            return LoadKontenplanKontonummern(kontenplan).Length > 0;
        }

        /// <summary>Ob ein anderer Kontenplan die Nummer des Plans schon trägt.</summary>
        public bool ExistsKontenplanNummer(Kontenplan kontenplan)
        {
            if (kontenplan == null)
                throw new ArgumentNullException(nameof(kontenplan));
            return LoadWhere("nummer = @Nummer AND id <> @Id", kontenplan.Nummer, kontenplan.Id).Count > 0;
        }

        public void SaveKontenplan(Kontenplan kontenplan)
        {
            Save(kontenplan);
            kontenplaeneById = null;
        }

        /// <summary>Markiert den Kontenplan als gelöscht (Caller: KontenplaeneForm).</summary>
        public void RemoveKontenplan(Kontenplan kontenplan)
        {
            RemoveExisting(kontenplan);
            kontenplaeneById = null;
        }

        public void SaveKontenplaene(IEnumerable<Kontenplan> kontenplaene)
        {
            Save(kontenplaene);
            kontenplaeneById = null;
        }
    }
}
