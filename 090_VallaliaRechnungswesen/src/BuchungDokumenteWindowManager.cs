/*
 * Keeps at most one documents window per manager instance and fills it with the documents of a
 * chosen booking. ShowDokumente reuses the current form unless none exists or it has been
 * disposed; in that case it creates a new one and shows it owned by the given window, unless
 * onlyIfOpen asks only to refresh a window already open. CloseDokumente closes the form and drops
 * the reference, and Dispose calls it. The nested interface is the data source passed to each form
 * created.
 */
using Vallalia.Kanzlei;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Manages the display of the dokumente belonging to a Buchung. 
    /// Only one instance of the BuchungDokumenteForm is opened globally
    /// managed by this class.
    /// This class helps to abstract the knowledge of the Dokumente to the BuchungenUI class.
    /// </summary>
    public sealed class BuchungDokumenteWindowManager : IDisposable
    {
        /// <summary>
        /// Checked for null at construction and passed to every new form; cleared when disposing.
        /// </summary>
        private IBuchungDokumente buchungdoks;
        /// <summary>
        /// Null until first shown and after CloseDokumente; it may also point to a form the user
        /// has closed, which IsDisposed detects.
        /// </summary>
        private BuchungDokumenteForm dokumenteForm;

        public BuchungDokumenteWindowManager(IBuchungDokumente buchungdoks)
        {
            if (buchungdoks == null)
            {
                throw new ArgumentNullException(nameof(buchungdoks));
            }

            this.buchungdoks = buchungdoks;
        }

        /// <summary>
        /// Read on each ShowDokumente call, so a change applies from the next display on.
        /// </summary>
        public bool EnableContextMenu { get; set; }

        public void ShowDokumente(IWin32Window owner, BuchungBilanz buch, bool onlyIfOpen)
        {
            if ((dokumenteForm == null) || dokumenteForm.IsDisposed)
            {
                // With onlyIfOpen true, a closed or never-opened window stays closed and nothing
                // is displayed.
                if (onlyIfOpen)
                {
                    return;
                }

                this.dokumenteForm = new BuchungDokumenteForm(this.buchungdoks);
                this.dokumenteForm.Show(owner);
            }

            // Runs for both a new and a reused form, replacing what it showed before.
            this.dokumenteForm.DisplayDokumente(buch, EnableContextMenu);
        }

        /// <summary>
        /// Same flow as the BuchungBilanz overload; only the booking type handed to
        /// DisplayDokumente differs.
        /// </summary>
        public void ShowDokumente(IWin32Window owner, BuchungBilanzSeperated buch, bool onlyIfOpen)
        {
            if ((dokumenteForm == null) || dokumenteForm.IsDisposed)
            {
                if (onlyIfOpen)
                {
                    return;
                }

                this.dokumenteForm = new BuchungDokumenteForm(this.buchungdoks);
                this.dokumenteForm.Show(owner);
            }

            this.dokumenteForm.DisplayDokumente(buch, EnableContextMenu);
        }

        public void CloseDokumente()
        {
            if ((this.dokumenteForm != null) && !this.dokumenteForm.IsDisposed)
            {
                this.dokumenteForm.Close();
            }

            // Cleared even when the form was already disposed, so the next ShowDokumente builds a
            // fresh one.
            this.dokumenteForm = null;
        }

        #region IDisposable Implementation (not reall needed)

        /// <summary>
        /// see http://msdn.microsoft.com/en-us/library/b1yfkh5e.aspx
        /// or http://msdn.microsoft.com/de-de/library/b1yfkh5e%28v=vs.100%29.aspx
        /// </summary>   
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// see http://msdn.microsoft.com/en-us/library/b1yfkh5e.aspx
        /// or http://msdn.microsoft.com/de-de/library/b1yfkh5e%28v=vs.100%29.aspx
        /// </summary>  
        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                CloseDokumente();
                this.buchungdoks = null;
            }
        }
        #endregion

        public interface IBuchungDokumente
        {
            Dictionary<long, Dokument> LoadBuchungDokumente(long buchungId);

            void AsyncLoadDokumentContent(long dokumentId, ReadFromStream readFromStream,
                object readFromStreamUserState);

            void RemoveBuchungBilanzDokument(long buchungBilanzId, long dokBaseId, string deleteComment);

            bool HasDokumentFibuPrivileg(long mandantId, bool checkDelete);

            bool HasDokumentAbschlussPrivileg(long mandantId, bool checkDelete);
        }
    }
}
