using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DrariRia;
using Vallalia.Data;
using Vallalia.Kanzlei;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Verwaltet die DiFin-Teilnahmeerklärungen der Mandanten (eine je Bankverbindung) mit ihrem Dokument.
    /// Aus den Aufrufern abgeleitet (EditPersonBankverbindungenControl, DiFinTeilnahmeErklaerungForm,
    /// DokumentReflector).
    /// </summary>
    public class DiFinTeilnahmeManager : ManagerBase<DiFinTeilnahme>
    {
        public DiFinTeilnahmeManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public DiFinTeilnahmeManager(ManagerPool pool)
            : base(pool)
        {
        }

        public DiFinTeilnahmeManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }

        /// <summary>
        /// Die Teilnahmeerklärungen des Mandanten.
        /// </summary>
        /// <param name="ids">Nur die Erklärungen mit diesen Ids; leer: alle des Mandanten (guess: the callers pass only an empty array).</param>
        /// <param name="includeDeleted">Auch gelöschte (guess: the callers pass only false).</param>
        public List<DiFinTeilnahme> LoadTeilnahmen(long mandantId, long[] ids, bool includeDeleted)
        {
            var values = new List<object> { mandantId };
            string condition = "mandantid = @MandantId";
            if (ids != null && ids.Length > 0)
            {
                condition += " AND id IN (" + string.Join(", ", ids.Select((id, i) => "@id" + i)) + ")";
                values.AddRange(ids.Cast<object>());
            }
            return LoadWhere<DiFinTeilnahme>(includeDeleted, condition, values.ToArray()).Values.OrderBy(t => t.Id).ToList();
        }

        /// <summary>
        /// Lädt die Bankverbindung der Erklärung; eine schon geladene nur mit <paramref name="reload"/>. Der Änderungsstand bleibt.
        /// </summary>
        public void LoadBankverbindung(DiFinTeilnahme teilnahme, bool reload)
        {
            if (teilnahme == null)
                throw new ArgumentNullException(nameof(teilnahme));
            if ((teilnahme.Bankverbindung != null && !reload) || teilnahme.BankverbindungId <= 0)
                return;
            GetManager<BankverbindungManager>().LoadList(new[] { teilnahme.BankverbindungId }).TryGetValue(teilnahme.BankverbindungId, out Bankverbindung bankverbindung);
            if (bankverbindung == null)
                return;
            bool changed = teilnahme.Changed;
            teilnahme.Bankverbindung = bankverbindung;
            teilnahme.Changed = changed;
        }

        /// <summary>
        /// Lädt den Mandanten der Erklärung; einen schon geladenen nur mit <paramref name="reload"/>. Der Änderungsstand bleibt.
        /// </summary>
        public void LoadMandant(DiFinTeilnahme teilnahme, bool reload)
        {
            if (teilnahme == null)
                throw new ArgumentNullException(nameof(teilnahme));
            if ((teilnahme.Mandant != null && !reload) || teilnahme.MandantId <= 0)
                return;
            GetManager<MandantManager>().LoadList(new[] { teilnahme.MandantId }).TryGetValue(teilnahme.MandantId, out Mandant mandant);
            if (mandant == null)
                return;
            bool changed = teilnahme.Changed;
            teilnahme.Mandant = mandant;
            teilnahme.Changed = changed;
        }

        /// <summary>
        /// Speichert die Erklärung mit ihrem vorgemerkten Dokument: <see cref="DiFinTeilnahme.TemporaryDbRemoveFile"/> löscht das
        /// gespeicherte, <see cref="DiFinTeilnahme.TemporaryDbSaveFile"/> legt die Datei als neues Dokument des Mandanten an und
        /// ersetzt das bisherige. Danach sind die Vormerkungen leer.
        /// </summary>
        public void SaveTeilnahme(DiFinTeilnahme teilnahme)
        {
            if (teilnahme == null)
                throw new ArgumentNullException(nameof(teilnahme));
            DokumentManager dokumentManager = GetManager<DokumentManager>();
            long bisher = teilnahme.DokumentTeilnahmeId;
            bool replace = !string.IsNullOrEmpty(teilnahme.TemporaryDbSaveFile);
            if (replace)
            {
                Dokument dokument = dokumentManager.CreateDokument(teilnahme.TemporaryDbSaveFile, File.GetLastWriteTime(teilnahme.TemporaryDbSaveFile), DokumentHerkunft.Pc);
                dokument.MandantId = teilnahme.MandantId;
                if (!string.IsNullOrEmpty(teilnahme.TemporaryDocumentName))
                    dokument.Dateibezeichnung = teilnahme.TemporaryDocumentName;
                dokumentManager.UpdateExisting(dokument);
                teilnahme.DokumentTeilnahme = dokument;
            }
            else if (teilnahme.TemporaryDbRemoveFile)
                teilnahme.DokumentTeilnahmeId = 0;
            if (bisher > 0 && (replace || teilnahme.TemporaryDbRemoveFile))
                dokumentManager.RemoveExisting(bisher);
            // the pending values are working values of the dialog, not data of the declaration
            teilnahme.TemporaryDbSaveFile = null;
            teilnahme.TemporaryDbRemoveFile = false;
            teilnahme.TemporaryDocumentName = null;
            if (teilnahme.IsNew)
                InsertNew(teilnahme);
            else
                UpdateExisting(teilnahme);
        }
    }
}
