/*
 * Abstract base for the Mahnung functions of one Mandant: it holds that Mandant, opens
 * MahnungenMainForm with itself as the data source, and leaves all licence checks, persistence,
 * loading, letter calculation, document access and help to subclasses. The form reaches these
 * through the protected internal abstract members, so a subclass decides where selections,
 * configuration, parameters and Mahnungsdrucke are stored. Dispose only drops the Mandant
 * reference.
 */
using Vallalia.Rechnungswesen.Opos;
using DrariRia;
using System;
using System.Windows.Forms;

namespace Vallalia.Rechnungswesen.Mahnwesen
{
    public abstract class MahnungBaseManagement : IDisposable
    {
        /// <summary>
        /// Set once by the constructor and never null until Dispose; afterwards the Mandant
        /// property returns null.
        /// </summary>
        private Mandant mandant;

        public Mandant Mandant
        {
            get { return mandant; }
        }

        public MahnungBaseManagement(Mandant mandant)
        {
            // Rejecting null here lets every other member rely on a Mandant being present until
            // disposal.
            if (mandant == null)
            {
                throw new ArgumentNullException("mandant");
            }
            this.mandant = mandant;
        }

        public void ShowDialog(IWin32Window owner)
        {
            // The form receives this instance so it can call the abstract members; the using block
            // disposes the form once the modal dialog closes, whatever result it returned.
            using (var frm = new MahnungenMainForm(this))
            {
                frm.ShowDialog(owner);
            }
        }

        /// <summary>
        /// The base class never reads these values itself; they exist for the form and are supplied
        /// by each subclass.
        /// </summary>
        public abstract bool HasPrivileg { get; }
        public abstract bool HasLizenz { get; }
        protected internal abstract bool HasVallaliaLizenz { get; }
        public abstract bool IsAspMode { get; }
        protected internal abstract bool IsEditorBriefeActivated { get; }
        protected internal abstract bool CanShowHelp { get; }
        public abstract DateTime Stichtag { get; }
        public abstract bool IsFibuMaskeAktiv { get; }

        /// <summary>
        /// The isSaldoBestaetigung flag is passed to the subclass unchanged; this class adds no
        /// logic to saving or loading the selection.
        /// </summary>
        protected internal abstract void SaveMahnungSelection(System.Collections.Generic.List<long> oposBelegId, bool isSaldoBestaetigung);
        protected internal abstract System.Collections.Generic.List<long> LoadMahnungSelection(bool isSaldoBestaetigung);
        protected internal abstract void SaveMahnungConfig(string abschnitt, string schluessel, string value);
        protected internal abstract string LoadMahnungConfig(string abschnitt, string schluessel, string defaultValue);
        protected internal abstract MahnParameter LoadMahnParameter();
        protected internal abstract void SaveMahnParameter(MahnParameter parameter);
        protected internal abstract System.Collections.Generic.Dictionary<long, MahnungKonto> LoadMahnungenByKontenIds(MahnParameter parameter, System.Collections.Generic.Dictionary<long, System.Collections.Generic.List<string>> ktoIdsWithBelege, string kontoVon, string kontoBis, string kontoSelektion);
        protected internal abstract System.Collections.Generic.Dictionary<long, OposKontoSum> LoadOposeByKontenIds(KontenTypen? kontentyp, DateTime stichtag, System.Collections.Generic.Dictionary<long, System.Collections.Generic.List<string>> ktoIdsWithBelege, bool onlyOffen);
        protected internal abstract System.Collections.Generic.Dictionary<long, MahnungsdruckSimple> LoadMahnungsdrucke(System.Collections.Generic.IEnumerable<long> kontenIds, string kontoVon, string kontoBis, string kontoSelektion);
        /// <summary>
        /// With a plain Dictionary, byte[] keys compare by reference, so two arrays with equal
        /// contents count as separate keys unless a comparer was supplied.
        /// </summary>
        protected internal abstract void SaveMahnungsdrucke(System.Collections.Generic.Dictionary<byte[], System.Collections.Generic.List<MahnungBeleg>> belege);
        protected internal abstract void ResetMahnungsdrucke(System.Collections.Generic.IEnumerable<MahnungsdruckSimple> drucke);
        protected internal abstract System.Collections.Generic.Dictionary<long, ReweVorlagen> LoadMahnbriefVorlagenMandant();
        protected internal abstract string GetErstelltDurch();
        protected internal abstract void CalculateMahnbrief(MahnParameter mahnParameter, MahnungKonto konto, Kanzlei.Text.ITxServerTextControl textControl, DateTime beruecksichtigtBis, DateTime zahlbarBis, long vorlageId, int? mahnstufe);
        protected internal abstract void CalculateSaldenbrief(MahnParameter mahnParameter, OposKontoSum konto, DateTime stichtag, Kanzlei.Text.ITxServerTextControl textControl, long vorlageId);
        protected internal abstract void LoadDokument(long dokumentId, string fileName);
        protected internal abstract void BeginWriteKz();
        protected internal abstract void WriteKzPostbuch(IWin32Window owner, MahnungKonto konto, byte[] pdf);
        protected internal abstract void EndWriteKz();
        protected internal abstract bool ShowDialogEditorBriefe(IWin32Window owner);
        protected internal abstract bool ShowDialogEditorBriefe(IWin32Window owner, Vallalia.ArchivKennzeichnen archiv);
        protected internal abstract void ShowHelp();

        public void Dispose()
        {
            Dispose(true);
            // No finalizer is declared here; suppressing finalization only has an effect if a
            // subclass adds one.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Subclasses that override should call this base method; it only clears the reference and
        /// does not dispose the Mandant, so calling it again simply sets null once more.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                mandant = null;
            }
        }
    }
}
