/*
 * Reads the non-deleted account assignments of the UStVA program for one archive marker from the
 * database at a drive path. It turns them into UStVAArchivKontoZuordnungen that carry only account
 * numbers. Export opens its own ManagerPool and filters out deleted entries. LoadKonten then fills
 * the account objects in one batch, so their Nummer can be read when the output entries are built.
 */
using Vallalia;
using Vallalia.IO;
using Vallalia.Rechnungswesen;
using Vallalia.Steuern;
using DrariRia;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;

namespace DrariRia.Update.UStVAKontenzuordnungen
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public sealed class UStVAArchivKontenExporter
    {
        public UStVAArchivKontenExporter(string laufwerk, ArchivKennzeichnen kz)
        {
            this.Laufwerk = laufwerk;
            this.ArchivKz = kz;
        }

        public string Laufwerk { get; }

        public ArchivKennzeichnen ArchivKz { get; }

        public UStVAArchivKontoZuordnungen Export()
        {
            using (var pool = new ManagerPool(this.Laufwerk))
            {
                var outKontozuordnungen = new UStVAArchivKontoZuordnungen();

                var vallaliaKontozuordnungen = pool.GetManager<KontenzuordnungNetManager>()
                                                    .LoadArchivKontenzuordnungen(new int[0], new[] { KontenzuordnungProgram.UmsatzsteuerVoranmeldung }, this.ArchivKz)
                                                    .ToList();
                // Deleted assignments are dropped before the account load, so their accounts are
                // neither fetched nor written to the output.
                vallaliaKontozuordnungen.RemoveAll(zo => zo.Geloescht);

                // Must run before the loop: it fills kz.Konto for every valid entry, and the loop
                // reads Nummer from it.
                LoadKonten(pool, vallaliaKontozuordnungen);
                foreach (var vallaliaKontozuordnung in vallaliaKontozuordnungen)
                {
                    var outKontozuordnung = new UStVAArchivKontenZuordnungData(vallaliaKontozuordnung.ArchivKz,
                                                                                    vallaliaKontozuordnung.Jahr,
                                                                                    vallaliaKontozuordnung.Program,
                                                                                    vallaliaKontozuordnung.Kennung);
                    foreach (var kz in vallaliaKontozuordnung.Konten.EnumerateValid)
                    {
                        outKontozuordnung.AddKonto(kz.Konto.Nummer);
                    }
                    outKontozuordnungen.Add(outKontozuordnung);
                }

                return outKontozuordnungen;
            }
        }

        private static void LoadKonten(ManagerPool pool, IEnumerable<KontenzuordnungNet> zuordnungen)
        {
            // Collects the valid account links of all assignments into one list and loads their
            // accounts in a single call, passing the current time as the date argument.
            pool.GetManager<KontenzuordnungKontoManager>().LoadKonto(zuordnungen.SelectMany(kontenzuordnungNet => kontenzuordnungNet.Konten.EnumerateValid).ToList(), DateTime.Now);
        }
    }
}
