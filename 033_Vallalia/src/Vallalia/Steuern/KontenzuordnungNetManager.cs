using System;
using System.Collections.Generic;
using System.Linq;
using Vallalia.Data;
using Vallalia.Rechnungswesen;

namespace Vallalia.Steuern
{
    /// <summary>
    /// Kontenzuordnungen (Tabelle kontenzuordnungnet) mit ihren Konten (<see cref="KontenzuordnungKontoManager"/>).
    /// </summary>
    /// <remarks>
    /// Aus den Aufrufern abgeleitet (098 UStVA-Archivkonten). Archivzuordnungen haben MandantId 0 und ihr
    /// Archivkennzeichen.
    /// </remarks>
    public class KontenzuordnungNetManager : ManagerBase<KontenzuordnungNet>
    {
        public KontenzuordnungNetManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public KontenzuordnungNetManager(ManagerPool pool)
            : base(pool)
        {
        }

        /// <summary>
        /// Die Archivzuordnungen der Programme im Archiv, samt ihren Konten-Zeilen; gelöschte eingeschlossen (die Aufrufer
        /// filtern sie). Eine leere Liste <paramref name="jahre"/> heißt: alle Jahre.
        /// </summary>
        public IEnumerable<KontenzuordnungNet> LoadArchivKontenzuordnungen(int[] jahre, KontenzuordnungProgram[] programme, ArchivKennzeichnen archivKz)
        {
            if (programme == null) throw new ArgumentNullException(nameof(programme));
            if (programme.Length == 0)
                return new List<KontenzuordnungNet>();
            var values = new List<object> { (int)archivKz };
            values.AddRange(programme.Select(p => (object)(int)p));
            string condition = "mandantid = 0 AND archivkz = @a AND program IN (" + SachkontenManager.Placeholders("p", programme.Length) + ")";
            if (jahre != null && jahre.Length > 0)
            {
                condition += " AND jahr IN (" + SachkontenManager.Placeholders("j", jahre.Length) + ")";
                values.AddRange(jahre.Select(j => (object)j));
            }
            List<KontenzuordnungNet> result = LoadWhere<KontenzuordnungNet>(true, condition, values.ToArray()).Values.ToList();
            GetManager<KontenzuordnungKontoManager>().LoadKonten(result);
            return result;
        }

        /// <summary>
        /// Die UStVA-Kontenzuordnungen des Mandanten für das Jahr: Kennziffer (<see cref="KontenzuordnungNet.Kennung"/>) auf
        /// ihre Konten mit "Ja" (guess: the tables hold no "Nein" column, so every assigned account stands "Ja"). Je Kennziffer
        /// gilt die Zuordnung mit dem jüngsten Jahr, das nicht nach <paramref name="jahr"/> liegt.
        /// </summary>
        /// <remarks>Aus den Aufrufern abgeleitet (088 UStVASecondWerteManager, UStVASecondMigrationManager).
        /// Die Konten sind Ids der Sachkonten und stehen in jedem Kontenplan; <paramref name="kontenplanId"/> schränkt nicht ein.</remarks>
        public Dictionary<long, Dictionary<long, bool>> LoadUStVAKontenzuordnungenMandant(long mandantId, int jahr, long kontenplanId)
        {
            List<KontenzuordnungNet> zuordnungen = LoadWhere("mandantid = @MandantId AND program = @Program AND jahr <= @Jahr",
                mandantId, (int)KontenzuordnungProgram.UmsatzsteuerVoranmeldung, jahr).Values
                .GroupBy(z => z.Kennung).Select(g => g.OrderBy(z => z.Jahr).ThenBy(z => z.Id).Last()).ToList();
            GetManager<KontenzuordnungKontoManager>().LoadKonten(zuordnungen);
            var result = new Dictionary<long, Dictionary<long, bool>>();
            foreach (KontenzuordnungNet zuordnung in zuordnungen)
                result[zuordnung.Kennung] = zuordnung.Konten.EnumerateValid.Select(k => k.KontoId).Distinct().ToDictionary(id => id, id => true);
            return result;
        }

        /// <summary>Speichert die Zuordnung und ihre Konten-Zeilen.</summary>
        public override void Save(KontenzuordnungNet obj)
        {
            if (obj == null)
                throw new ArgumentNullException(nameof(obj));
            base.Save(obj);
            var kontoManager = GetManager<KontenzuordnungKontoManager>();
            foreach (KontenzuordnungKonto kzKonto in obj.Konten.Enumerate.ToList())
            {
                kzKonto.KontenzuordnungId = obj.Id;
                kontoManager.Save(kzKonto);
            }
        }
    }
}
