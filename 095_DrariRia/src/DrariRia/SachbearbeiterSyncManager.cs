using System;
using System.Collections.Generic;
using System.Linq;
using Vallalia;
using Vallalia.Data;
using AlterSachbearbeiter = Vallalia.Stamm.Sachbearbeiter.Sachbearbeiter;

namespace DrariRia
{
    /// <summary>
    /// Übernimmt die Sachbearbeiter der Kanzleiorganisation (Tabelle Sachbearbeiter der zentralen Datenbank, gelesen über
    /// 113 Vallalia.Stamm.Sachbearbeiter.SachbearbeiterManager) in die Sachbearbeiter der Standardfirma und merkt sich den
    /// Zeitpunkt jeder Übernahme. Geschrieben nach den Aufrufern EditFirmaControl (GetLastImportDate) und ImportSBDialog.
    /// </summary>
    public class SachbearbeiterSyncManager
    {
        // guess: no file names the table of the import runs; its plainest form
        private const string ImportTable = "sachbearbeiterimport";

        private readonly ManagerPool pool;

        public SachbearbeiterSyncManager(ManagerPool pool)
        {
            this.pool = pool ?? throw new ArgumentNullException(nameof(pool));
        }

        /// <summary>Der Zeitpunkt der letzten Übernahme; <see cref="DateTime.MinValue"/>, wenn noch keine war.</summary>
        public DateTime GetLastImportDate()
        {
            EnsureTable();
            object value = VallaliaDataConnector.ExecuteScalar(pool.Connection, "SELECT MAX(importdatum) FROM " + ImportTable);
            return value == null || value is DBNull ? DateTime.MinValue : Convert.ToDateTime(value);
        }

        /// <summary>
        /// Übernimmt die Sachbearbeiter in die Standardfirma: wer dort schon mit seiner Nummer steht, bleibt unverändert;
        /// wer keine übernommene Person hat (Adresscode ohne Eintrag in AdresseToPerson der Standardfirma), wird
        /// übersprungen. Gibt die Nummern der angelegten Sachbearbeiter zurück und trägt die Übernahme mit ihrem Zeitpunkt ein.
        /// </summary>
        public List<uint> Import(IEnumerable<AlterSachbearbeiter> alte, out List<AlterSachbearbeiter> ohnePerson)
        {
            if (alte == null)
                throw new ArgumentNullException(nameof(alte));
            EnsureTable();
            long firmaId = pool.StandardFirmaId;
            HashSet<int> vorhanden = LoadNummern(firmaId);
            var angelegt = new List<uint>();
            ohnePerson = new List<AlterSachbearbeiter>();
            using (VallaliaDbTransaction transaction = pool.StartTransaction())
            {
                foreach (AlterSachbearbeiter alt in alte)
                {
                    if (vorhanden.Contains((int)alt.Nummer))
                        continue;
                    AdresseToPerson adrToPers = string.IsNullOrEmpty(alt.Adresscode) ? null
                        : pool.GetManager<AdresseToPersonManager>().Load(alt.Adresscode, firmaId);
                    if (adrToPers == null || adrToPers.PersonId == 0)
                    {
                        ohnePerson.Add(alt);
                        continue;
                    }
                    // No firm list: the standard firm's entry is saved on its own below.
                    var sb = new Sachbearbeiter(new FirmaCollection(new Firma[0]), firmaId)
                    {
                        PersonId = adrToPers.PersonId,
                        SBNummer = (int)alt.Nummer,
                        Initialen = alt.Kurzbezeichnung,
                        Nebenstelle = alt.Nebenstelle,
                        MailIntern = alt.MailAdresse,
                        EurodataBenutzerkennung = alt.EurodataBenutzerkennung
                    };
                    if (alt.Eintrittsdatum != DateTime.MinValue)
                        sb.Beginn = alt.Eintrittsdatum;
                    if (alt.Austrittsdatum != DateTime.MinValue)
                        sb.Ende = alt.Austrittsdatum;
                    pool.GetManager<SachbearbeiterManager>().Save(sb);
                    pool.GetManager<SBFirmenManager>().Save(new SBFirmen
                    {
                        SachbearbeiterId = sb.Id,
                        FirmaId = firmaId,
                        SbNrFirma = (int)alt.Nummer,
                        StdSatzIntern = alt.StdSatzIntern,
                        StdSatzExtern = alt.StdSatzExtern
                    });
                    vorhanden.Add((int)alt.Nummer);
                    angelegt.Add(alt.Nummer);
                }
                VallaliaDataConnector.ExecuteNonQuery(pool.Connection, "INSERT INTO " + ImportTable + " (importdatum, anzahl) VALUES (@importdatum, @anzahl)",
                    DateTime.Now, angelegt.Count);
                transaction.Commit();
            }
            return angelegt;
        }

        /// <summary>Die Nummern der nicht gelöschten Sachbearbeiter der Firma.</summary>
        private HashSet<int> LoadNummern(long firmaId)
        {
            return new HashSet<int>(pool.GetManager<SBFirmenManager>().LoadForFirma(firmaId).Select(f => f.SbNrFirma));
        }

        private void EnsureTable()
        {
            if (pool.Connection.ServerType != ServerTypes.PostgreSQL)
                return;
            VallaliaDataConnector.ExecuteNonQuery(pool.Connection, "CREATE TABLE IF NOT EXISTS " + ImportTable
                + " (id bigserial PRIMARY KEY, importdatum timestamp NOT NULL, anzahl integer NOT NULL DEFAULT 0)");
        }
    }
}
