/*
 * Connects the dunning base logic to the accounting, open-items and document services for one
 * Mandant. Most members pass Mandant.Id and their arguments straight to OposClientService or
 * FibuClientService. Several capability flags return fixed values, and the Kanzlei postbook and
 * letter-editor hooks do nothing. The open-items service renders letters as an RTF stream, which
 * is buffered in a temporary file and loaded into the supplied text control. Printed letters are
 * stored through DocumentClient as one document per entry, and the printed receipts are then
 * linked to that document's Id.
 */
using System.IO;
using System.Linq;
using Vallalia.Data.Online.WebDocument;
using Vallalia.Kanzlei;
using Vallalia.Kanzlei.Dtos;
using Vallalia.Kanzlei.Text;
using Vallalia.Rechnungswesen.Opos;
using DrariRia;

namespace Vallalia.Rechnungswesen.Mahnwesen
{
    internal sealed class MahnungManagement : MahnungBaseManagement
    {
        private FibuClientService fibuService;
        private OposClientService oposService;
        private DocumentClient documentService;

        /// <summary>
        /// All three services are required; a null one throws ArgumentNullException here rather
        /// than failing on first use.
        /// </summary>
        public MahnungManagement(FibuClientService fibuService, OposClientService oposService, DocumentClient documentService, DrariRia.Mandant mandant)
            : base(mandant)
        {
            this.fibuService = fibuService ?? throw new System.ArgumentNullException(nameof(fibuService));
            this.oposService = oposService ?? throw new System.ArgumentNullException(nameof(oposService));
            this.documentService = documentService ?? throw new System.ArgumentNullException(nameof(documentService));
        }

        /// <summary>
        /// Not cached, so every read asks the accounting service for the Mandant's privileges
        /// again.
        /// </summary>
        public override bool HasPrivileg
        {
            get
            {
                return fibuService.LoadMandantPrivileges(Mandant.Id).StartMahnwesen;
            }
        }

        public override bool HasLizenz
        {
            get
            {
                return true;
            }
        }

        protected internal override bool HasVallaliaLizenz
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Today's date without a time, read anew on every access, so it moves forward at midnight.
        /// IsFibuMaskeAktiv, LoadMahnungenByKontenIds and CalculateMahnbrief all use it.
        /// </summary>
        public override System.DateTime Stichtag
        {
            get
            {
                return System.DateTime.Today;
            }
        }

        public override bool IsAspMode
        {
            get
            {
                return false;
            }
        }

        protected internal override bool IsEditorBriefeActivated
        {
            get
            {
                return false;
            }
        }

        protected internal override bool CanShowHelp
        {
            get
            {
                return false;
            }
        }

        public override bool IsFibuMaskeAktiv
        {
            get
            {
                return fibuService.IsFibuMaskeAktiv2(Mandant.Id, Stichtag);
            }
        }


        protected internal override void SaveMahnungSelection(System.Collections.Generic.List<long> oposBelegId, bool isSaldoBestaetigung)
        {
            oposService.SaveMahnungSelection(Mandant.Id, oposBelegId, isSaldoBestaetigung);
        }

        protected internal override System.Collections.Generic.List<long> LoadMahnungSelection(bool isSaldoBestaetigung)
        {
            return oposService.LoadMahnungSelection(Mandant.Id, isSaldoBestaetigung);
        }

        protected internal override void SaveMahnungConfig(string abschnitt, string schluessel, string value)
        {
            oposService.SaveMahnungConfig(Mandant.Id, abschnitt, schluessel, value);
        }

        protected internal override string LoadMahnungConfig(string abschnitt, string schluessel, string defaultValue)
        {
            return oposService.LoadMahnungConfig(Mandant.Id, abschnitt, schluessel, defaultValue);
        }

        protected internal override MahnParameter LoadMahnParameter()
        {
            return oposService.LoadMahnParameter(Mandant.Id, true);
        }

        protected internal override void SaveMahnParameter(MahnParameter parameter)
        {
            if (parameter == null)
            {
                throw new System.ArgumentNullException(nameof(parameter));
            }

            // Updates the caller's object from the stored copy: it takes the Id the service
            // returned, which gives a new parameter its Id, and is then marked as unchanged.
            MahnParameter savedMahnParam = oposService.SaveMahnParameter(parameter);
            parameter.Id = savedMahnParam.Id;
            parameter.Changed = false;
        }

        protected internal override System.Collections.Generic.Dictionary<long, MahnungKonto> LoadMahnungenByKontenIds(MahnParameter parameter, System.Collections.Generic.Dictionary<long, System.Collections.Generic.List<string>> ktoIdsWithBelege, string kontoVon, string kontoBis, string kontoSelektion)
        {
            return oposService.LoadMahnungenByKontenIds(parameter, this.Stichtag, ktoIdsWithBelege, kontoVon, kontoBis, kontoSelektion);
        }

        protected internal override System.Collections.Generic.Dictionary<long, OposKontoSum> LoadOposeByKontenIds(KontenTypen? kontentyp, System.DateTime stichtag, System.Collections.Generic.Dictionary<long, System.Collections.Generic.List<string>> ktoIdsWithBelege, bool onlyOffen)
        {
            // get the kontenplanId from the current Wirtschaftsjahr
            long kpId = 0;
            // A Kontenplan is looked up only for Sachkonten or when no type is given; other
            // account types pass 0.
            if (!kontentyp.HasValue || kontentyp.Value == KontenTypen.Sachkonto)
            {
                System.Collections.Generic.List<Wirtschaftsjahr> wirtschaftsjahre = fibuService.LoadMandantWirtschaftsjahre(Mandant.Id);
                // Prefers the year whose FiBu status is current and falls back to the general
                // status. SingleOrDefault throws if more than one year matches, and with no match
                // kpId stays 0.
                Wirtschaftsjahr wirtschaftsjahr = wirtschaftsjahre.SingleOrDefault(x => x.StatusFiBu == WirtschaftsjahrStatus.Aktuell) ?? wirtschaftsjahre.SingleOrDefault(x => x.Status == WirtschaftsjahrStatus.Aktuell);
                kpId = wirtschaftsjahr?.KontenplanId ?? 0;
            }

            return oposService.LoadOposKontoSumByKontenIds(Mandant.Id, kontentyp, stichtag, ktoIdsWithBelege, onlyOffen, kpId);
        }

        protected internal override System.Collections.Generic.Dictionary<long, MahnungsdruckSimple> LoadMahnungsdrucke(System.Collections.Generic.IEnumerable<long> kontenIds, string kontoVon, string kontoBis, string kontoSelektion)
        {
            return oposService.LoadMahnungsdrucke(Mandant.Id, kontenIds, kontoVon, kontoBis, kontoSelektion);

        }

        /// <summary>
        /// Each key is the content stored as one document under a .pdf name, and its value lists
        /// the receipts printed in it. Byte arrays compare by reference, so equal contents in
        /// separate arrays stay separate entries.
        /// </summary>
        protected internal override void SaveMahnungsdrucke(System.Collections.Generic.Dictionary<byte[], System.Collections.Generic.List<MahnungBeleg>> belege)
        {
            if (belege == null)
            {
                throw new System.ArgumentNullException(nameof(belege));
            }

            foreach (var kvp in belege)
            {
                // The first receipt supplies the account number, so an empty list throws here. The
                // timestamp has one-second resolution and uses the 24-hour "HH", so two letters
                // for the same account within a second get the same name,
                // for example m12_k10000_Mahnbrief_05032024_020105.
                var dokNamePrefix = $"m{Mandant.Nummer}_k{kvp.Value[0].MahnungKonto.Kontonummer}_Mahnbrief_{System.DateTime.Now.ToString("ddMMyyyy_HHmmss")}";
                // Creates one document per entry, with the file name and title built from the same
                // prefix, and passes the key along as its content.
                var dokument = documentService.CreateDokument(Mandant.Id, $"{dokNamePrefix}.pdf", System.Guid.Empty, System.DateTime.Now, DokumentHerkunft.Created, 0,
                                          Mandant.Id, 0, dokNamePrefix, true, kvp.Key);

                // A receipt listed twice is linked only once, because Dictionary.Add would throw
                // on the repeated key.
                var kvpDrucke = new System.Collections.Generic.Dictionary<MahnungBeleg, long>();
                foreach (var mahnbeleg in kvp.Value)
                {
                    if (!kvpDrucke.ContainsKey(mahnbeleg))
                    {
                        kvpDrucke.Add(mahnbeleg, dokument.Id);
                    }
                }

                // Saved per entry, so if a later entry fails, the documents and links of earlier
                // entries are already stored.
                oposService.SaveMahnungsdrucke(kvpDrucke);
            }
        }

        protected internal override void ResetMahnungsdrucke(System.Collections.Generic.IEnumerable<MahnungsdruckSimple> drucke)
        {
            oposService.ResetMahnungsdrucke(Mandant.Id, drucke);
        }

        protected internal override System.Collections.Generic.Dictionary<long, Vallalia.Rechnungswesen.ReweVorlagen> LoadMahnbriefVorlagenMandant()
        {
            return fibuService.LoadVorlagenMandant(Mandant.Id, ReweVorlagenTypen.Mahnbrief, false);
        }

        protected internal override string GetErstelltDurch()
        {
            return fibuService.GetLizenznehmer(Mandant.Id);
        }

        /// <summary>
        /// Clearing the control first means a null stream from the service leaves it empty rather
        /// than showing the previous letter.
        /// </summary>
        protected internal override void CalculateMahnbrief(MahnParameter mahnParameter, MahnungKonto konto, ITxServerTextControl textControl, System.DateTime beruecksichtigtBis, System.DateTime zahlbarBis, long vorlageId, int? mahnstufe)
        {
            textControl.Text = string.Empty;
            // The temporary file is deleted when this stream is disposed; 128 KB is only its
            // buffer size.
            using (var tempFile = new System.IO.FileStream(System.IO.Path.GetTempFileName(), FileMode.Create, FileAccess.ReadWrite, FileShare.None, 128 * 1024, FileOptions.DeleteOnClose))
            {
                using (var stm = oposService.CalculateMahnbrief(mahnParameter, konto, this.Stichtag, beruecksichtigtBis, zahlbarBis, vorlageId, mahnstufe))
                {
                    if (stm != null)
                    {
                        stm.CopyTo(tempFile);
                        tempFile.Flush();
                        // CopyTo leaves the position at the end, so the stream is rewound for the
                        // control to read the whole letter.
                        tempFile.Seek(0, System.IO.SeekOrigin.Begin);
                        textControl.LoadFromStreamRtf(tempFile);
                    }
                }
            }
        }

        /// <summary>
        /// Works like CalculateMahnbrief, but the caller supplies the key date instead of the
        /// Stichtag property.
        /// </summary>
        protected internal override void CalculateSaldenbrief(Vallalia.Rechnungswesen.MahnParameter mahnParameter, Vallalia.Rechnungswesen.Opos.OposKontoSum konto, System.DateTime stichtag, ITxServerTextControl textControl, long vorlageId)
        {
            textControl.Text = string.Empty;

            using (var tempFile = new System.IO.FileStream(System.IO.Path.GetTempFileName(), FileMode.Create, FileAccess.ReadWrite, FileShare.None, 128 * 1024, FileOptions.DeleteOnClose))
            {
                using (var stm = oposService.CalculateSaldenbrief(mahnParameter, konto, stichtag, vorlageId))
                {
                    if (stm != null)
                    {
                        stm.CopyTo(tempFile);
                        tempFile.Flush();
                        tempFile.Seek(0, System.IO.SeekOrigin.Begin);
                        textControl.LoadFromStreamRtf(tempFile);
                    }
                }
            }
        }

        /// <summary>
        /// File.Create overwrites any file already at fileName. The document stream is copied into
        /// it, and both streams are closed afterwards.
        /// </summary>
        protected internal override void LoadDokument(long dokumentId, string fileName)
        {
            using (var stmDocument = documentService.LoadDokumentContent(Mandant.Id, dokumentId))
            {
                using (var stmFileTarget = System.IO.File.Create(fileName))
                {
                    Vallalia.IO.Path.CopyStream(stmDocument, stmFileTarget);
                }
            }
        }

        /// <summary>
        /// The Kz hooks are empty here, so calls to begin, write and end have no effect in this
        /// class.
        /// </summary>
        protected internal override void BeginWriteKz()
        {
        }

        protected internal override void WriteKzPostbuch(System.Windows.Forms.IWin32Window owner, MahnungKonto konto, byte[] pdf)
        {
        }

        protected internal override void EndWriteKz()
        {
        }

        /// <summary>
        /// Returns false without showing anything, in line with IsEditorBriefeActivated being
        /// false.
        /// </summary>
        protected internal override bool ShowDialogEditorBriefe(System.Windows.Forms.IWin32Window owner)
        {
            return false;
        }

        protected internal override bool ShowDialogEditorBriefe(System.Windows.Forms.IWin32Window owner, ArchivKennzeichnen archiv)
        {
            // An explicit "Kein" archive (None) is rejected even though the dialog is never shown.
            if (archiv == ArchivKennzeichnen.None)
            {
                throw new System.ArgumentException("Kein Archiv angegeben", nameof(archiv));
            }

            return false;
        }

        /// <summary>
        /// Empty, in line with CanShowHelp returning false.
        /// </summary>
        protected internal override void ShowHelp()
        {
        }

        /// <summary>
        /// Once the service references are dropped, any later member that calls a service throws
        /// NullReferenceException.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                fibuService = null;
                oposService = null;
                documentService = null;
            }

            base.Dispose(disposing);
        }
    }
}
