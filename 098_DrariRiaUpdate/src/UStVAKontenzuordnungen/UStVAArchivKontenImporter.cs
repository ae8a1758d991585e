/*
 * Replaces all UStVA account assignments of the Echt and Test archives with those read from an
 * update file, inside one database transaction. Import first loads the current non-deleted
 * assignments of both archives. It then writes each file entry twice, as an Echt assignment and as
 * a Test assignment linked to it, and only afterwards removes the entries loaded at the start.
 * Account numbers are resolved through TryGetKonto, and numbers it cannot find are skipped without
 * error.
 */
using Vallalia;
using Vallalia.Data;
using Vallalia.Rechnungswesen;
using Vallalia.Steuern;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace DrariRia.Update.UStVAKontenzuordnungen
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class UStVAArchivKontenImporter : KontenzuordnungNetManager
    {
        public UStVAArchivKontenImporter(ManagerPool pool)
            : base(pool)
        {

        }

        public void Import(UStVAArchivKontoZuordnungen fileKontozuordnungen)
        {
            if (fileKontozuordnungen == null) throw new ArgumentNullException(nameof(fileKontozuordnungen));

            using (var tran = base.Pool.Connection.StartTransaction())
            {
                // Loaded before any insert, so these lists hold only the old entries and the new
                // ones written below are not removed again.
                var currentErstattung = LoadArchivKontenzuordnungen(new int[0], new[] { KontenzuordnungProgram.UmsatzsteuerVoranmeldung }, ArchivKennzeichnen.Echt).ToList();
                currentErstattung.RemoveAll(zo => zo.Geloescht);

                var currentBerfreiung = LoadArchivKontenzuordnungen(new int[0], new[] { KontenzuordnungProgram.UmsatzsteuerVoranmeldung }, ArchivKennzeichnen.Test).ToList();
                currentBerfreiung.RemoveAll(zo => zo.Geloescht);

                foreach (var kontenzuordnung in fileKontozuordnungen.GetZuordnungen())
                {
                    // The Echt entry is created first so that the Test entry can point to it
                    // through ArchivKontenzuordnung.
                    var erstattung = CreateKontenZuordnung(kontenzuordnung, ArchivKennzeichnen.Echt, null);
                    CreateKontenZuordnung(kontenzuordnung, ArchivKennzeichnen.Test, erstattung);
                }

                foreach (var kontenzuordnung in currentErstattung)
                {
                    RemoveExisting(kontenzuordnung);
                }
                foreach (var kontenzuordnung in currentBerfreiung)
                {
                    RemoveExisting(kontenzuordnung);
                }

                tran.Commit();
            }
        }

        private KontenzuordnungNet CreateKontenZuordnung(UStVAArchivKontenZuordnungData data, ArchivKennzeichnen kz, KontenzuordnungNet archivZuordnung)
        {
            var kzVallalia = new KontenzuordnungNet
            {
                Kennung = data.Kennziffer,
                ArchivKz = kz,
                Jahr = data.GueltigAbJahr,
                Program = data.Program,
                ArchivKontenzuordnung = archivZuordnung
            };

            // KontenIndexe holds account numbers, each looked up with TryGetKonto; an unknown
            // number adds no account link.
            foreach (var kontoNummer in data.KontenIndexe)
            {
                Konto konto;
                if (TryGetKonto(kontoNummer, out konto))
                {
                    kzVallalia.Konten.Add(new KontenzuordnungKonto { Konto = konto });
                }
            }

            Save(kzVallalia);

            return kzVallalia;
        }

        /// <summary>
        /// Brings an existing assignment in line with a file entry: linked accounts that the file
        /// still lists are kept, missing ones are added, and the links left in the working list are
        /// removed before saving. For example, existing links 1000 and 1200 with file numbers 1200
        /// and 1400 keep 1200, add 1400 and remove 1000.
        /// </summary>
        private void UpdateKontenZuordnung(KontenzuordnungNet existingKzVallalia, UStVAArchivKontenZuordnungData data)
        {
            var existingKontenzuordnungen = existingKzVallalia.Konten.EnumerateValid.ToList();
            foreach (var kontoNummer in data.KontenIndexe)
            {
                Konto konto;
                if (TryGetKonto(kontoNummer, out konto))
                {
                    var existing = existingKontenzuordnungen.Find(o => o.KontoId == konto.Id);
                    if (existing != null)
                    {
                        // Taking a matched link out of the working list marks it as kept; whatever
                        // remains after the loop is removed.
                        existingKontenzuordnungen.Remove(existing);
                    }
                    else
                    {
                        existingKzVallalia.Konten.Add(new Vallalia.Steuern.KontenzuordnungKonto { Konto = konto });
                    }
                }
            }

            foreach (var item in existingKontenzuordnungen)
            {
                existingKzVallalia.Konten.Remove(item.KontoId);
            }

            Save(existingKzVallalia);
        }

        private bool TryGetKonto(string nummer, out Konto konto)
        {
            konto = null;

            // Single quotes in the number are doubled for the SQL literal, so 12'A becomes
            // '12''A'. The query matches only rows with archivkz 1 that are not deleted.
            var sql = $"SELECT id FROM konto WHERE nummer = '{nummer?.Replace("'", "''")}' AND archivkz = {1} and geloescht = false";
            var id = Pool.Connection.ExecuteScalarLong(sql);
            // An id of 0 means no row matched.
            if (id == 0) return false;

            var mgr = Pool.GetManager<SachkontenManager>();
            konto = mgr.LoadList(new[] { id })[id];
            return konto != null;
        }
    }
}
