/*
 * Writes the UStVA booking accounts from an update file into the database within one transaction.
 * For each entry, Import builds a new UStVAKonten record for the Echt archive, resolves the four
 * account numbers through TryGetKonto and inserts the record. It inserts a Test copy only if no
 * Test record exists yet. Afterwards the previous Echt record, if there was one, is removed.
 */
using Vallalia;
using Vallalia.Data;
using Vallalia.Rechnungswesen;
using DrariRia;
using System;
using System.ComponentModel;

namespace DrariRia.Update.UStVAVerbuchung
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class UStVAVerbuchungImporter : UStVAKontenManager
    {
        public UStVAVerbuchungImporter(ManagerPool pool)
            : base(pool)
        {

        }

        public void Import(UStVAVerbuchung fileKontoverbuchung)
        {
            if (fileKontoverbuchung == null) throw new ArgumentNullException(nameof(fileKontoverbuchung));

            using (var tran = base.Pool.Connection.StartTransaction())
            {
                // Both records are loaded before any insert; an Id of 0 means no record exists for
                // that archive.
                var currentErstattung = Pool.GetManager<UStVAWerteManager>().LoadArchivVerbuchung(ArchivKennzeichnen.Echt);
                var currentBerfreiung = Pool.GetManager<UStVAWerteManager>().LoadArchivVerbuchung(ArchivKennzeichnen.Test);

                Konto konto;
                foreach (var data in fileKontoverbuchung.GetZuordnungen())
                {
                    var uva = new UStVAKonten();
                    uva.ArchivKz = ArchivKennzeichnen.Echt;

                    if (TryGetKonto(data.KontoForderung, out konto))
                    {
                        uva.KontoForderung = konto;
                    }
                    if (TryGetKonto(data.KontoVerbindlichkeit, out konto))
                    {
                        uva.KontoVerbindlichkeit = konto;
                    }
                    if (TryGetKonto(data.GegenkontoUStVA, out konto))
                    {
                        // The cast throws InvalidCastException if the found Konto is not a
                        // Sachkonto. An account number that is not found leaves the property
                        // unset.
                        uva.Gegenkonto = (Sachkonto)konto;
                    }
                    if (TryGetKonto(data.GegenkontoSVZ, out konto))
                    {
                        uva.GegenkontoSVZ = (Sachkonto)konto;
                    }
                    InsertNew(uva);

                    // Falls es bislang keine Archivdaten gibt, müssen diese angelegt werden
                    if (currentBerfreiung.Id == 0)
                    {
                        // Id is reset to 0 so that the same object is inserted again as a separate
                        // Test record.
                        uva.Id = 0;

                        uva.ArchivKz = ArchivKennzeichnen.Test;
                        InsertNew(uva);
                    }
                }

                // The previous Echt record is removed only after the new one was inserted, and
                // only if it existed; an existing Test record is left as it is.
                if (currentErstattung.Id > 0)
                {
                    RemoveExisting(currentErstattung);
                }

                tran.Commit();
            }
        }

        private bool TryGetKonto(string nummer, out Konto konto)
        {
            konto = null;

            // Same lookup as in the account-assignment importer, but it matches archivkz 2.
            var sql = $"SELECT id FROM konto WHERE nummer = '{nummer?.Replace("'", "''")}' AND archivkz = {2} and geloescht = false";
            var id = Pool.Connection.ExecuteScalarLong(sql);
            if (id == 0) return false;

            var mgr = Pool.GetManager<SachkontenManager>();
            konto = mgr.LoadList(new[] { id })[id];
            return konto != null;
        }
    }
}
