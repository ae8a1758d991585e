using System.Windows;
using System.Windows.Interop;
using Vallalia.BusinessObjects;
using DrariRia.UI.ViewModels;
using Vallalia.Common.Ui.Utils;

namespace DrariRia.UI.Views.Starters
{
    /// <summary>
    /// Hilfsklasse zum Aufruf der Dialoge zu DbBankkonto-Objekten/Instanzen
    /// </summary>
    public static class BankAccountDialogStarter
    {
        #region BankAccountEditDialog

        /// <summary>
        /// Zeigt den Dialog zur Bearbeitung/Neuanlage einer Bankverbindung.
		/// Für die Neuanlage muss die ID auf -1 stehen.
		/// </summary>
		/// <param name="owner"></param>
		/// <param name="id"></param>
		/// <returns></returns>
		public static bool? ShowBankAccountEditDialog(Window owner, long id)
        {
            // Window owners are converted to a Win32 handle so every overload funnels into the
            // same IWin32Window path and the dialog is parented the same way.
            return ShowBankAccountEditDialog(owner.ToWin32Window(), new BankAccountEditViewModel(id));
        }

        /// <summary>
        /// Zeigt den Dialog zur Bearbeitung einer Bankverbindung.
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="item"></param>
        /// <returns>
        ///     bei Bearbeitung: gibt true zurück, wenn Änderungen am anderen Datensatz gespeichert wurde.
        ///     bei Neuanlage: gibt true zurück, wenn auch wirklich etwas angelegt wurde.
        /// </returns>
        public static bool? ShowBankAccountEditDialog(Window owner, Bankverbindung item)
        {
            return ShowBankAccountEditDialog(owner.ToWin32Window(), new BankAccountEditViewModel(item));
        }

        /// <summary>
        /// Zeigt den Dialog zur Bearbeitung/Neuanlage einer Bankverbindung.
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="id"></param>
        /// <returns>
        ///     bei Bearbeitung: gibt true zurück, wenn Änderungen am anderen Datensatz gespeichert wurde.
        ///     bei Neuanlage: gibt true zurück, wenn auch wirklich etwas angelegt wurde.
        /// </returns>
        public static bool? ShowBankAccountEditDialog(IWin32Window owner, long id)
        {
            // An id of -1 opens the dialog for a new record; any other value edits the existing
            // one.
            return ShowBankAccountEditDialog(owner, new BankAccountEditViewModel(id));
        }

        /// <summary>
        /// Zeigt den Dialog zur Bearbeitung/Neuanlage einer Bankverbindung.
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="item"></param>
        /// <returns>
        ///     bei Bearbeitung: gibt true zurück, wenn Änderungen am anderen Datensatz gespeichert wurde.
        ///     bei Neuanlage: gibt true zurück, wenn auch wirklich etwas angelegt wurde.
        /// </returns>
        public static bool? ShowBankAccountEditDialog(IWin32Window owner, Bankverbindung item)
        {
            // The view model is built from the passed object rather than reloaded by id.
            return ShowBankAccountEditDialog(owner, new BankAccountEditViewModel(item));
        }
        /// <summary>
        /// Zeigt den Dialog zur Bearbeitung/Neuanlage einer Bankverbindung.
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="model"></param>
        /// <returns>
        ///     bei Bearbeitung: gibt true zurück, wenn Änderungen am anderen Datensatz gespeichert wurde.
        ///     bei Neuanlage: gibt true zurück, wenn auch wirklich etwas angelegt wurde.
        /// </returns>
        private static bool ShowBankAccountEditDialog(IWin32Window owner, BankAccountEditViewModel model)
        {
            // The dialog's own result is ignored; success is read from the view model, so closing
            // the window after a save still reports true, and a cancelled dialog reports false
            // rather than null.
            var dialog = new BankAccountEditDialog { DataContext = model };
            dialog.ShowDialog(owner);
            // Private overload returns plain bool, which the public bool? overloads widen; callers
            // never receive null here.
            return model.HasSavedChanges;
        }

        #endregion

        #region SepaMandatEditDialog

        /// <summary>
        /// Zeigt den Dialog zur Bearbeitung/Neuanlage einer SepaMandat.
        /// Für die Neuanlage muss die ID auf -1 stehen.
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        public static bool? ShowSepaMandatEditDialog(Window owner, long id)
        {
            // An id of -1 creates a new mandate, as stated in the summary.
            return ShowSepaMandatEditDialog(owner.ToWin32Window(), new SepaMandatEditViewModel(id));
        }

        /// <summary>
        /// Zeigt den Dialog zur Bearbeitung einer SepaMandat.
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="item"></param>
        /// <returns>
        ///     bei Bearbeitung: gibt true zurück, wenn Änderungen am anderen Datensatz gespeichert wurde.
        ///     bei Neuanlage: gibt true zurück, wenn auch wirklich etwas angelegt wurde.
        /// </returns>
        public static bool? ShowSepaMandatEditDialog(Window owner, SepaMandat item)
        {
            return ShowSepaMandatEditDialog(owner.ToWin32Window(), new SepaMandatEditViewModel(item));
        }

        /// <summary>
        /// Zeigt den Dialog zur Bearbeitung/Neuanlage einer SepaMandat.
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="id"></param>
        /// <returns>
        ///     bei Bearbeitung: gibt true zurück, wenn Änderungen am anderen Datensatz gespeichert wurde.
        ///     bei Neuanlage: gibt true zurück, wenn auch wirklich etwas angelegt wurde.
        /// </returns>
        public static bool? ShowSepaMandatEditDialog(IWin32Window owner, long id)
        {
            // Same id rule as the Window overload: -1 means a new mandate.
            return ShowSepaMandatEditDialog(owner, new SepaMandatEditViewModel(id));
        }

        /// <summary>
        /// Zeigt den Dialog zur Bearbeitung/Neuanlage einer SepaMandat.
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="item"></param>
        /// <returns>
        ///     bei Bearbeitung: gibt true zurück, wenn Änderungen am anderen Datensatz gespeichert wurde.
        ///     bei Neuanlage: gibt true zurück, wenn auch wirklich etwas angelegt wurde.
        /// </returns>
        public static bool? ShowSepaMandatEditDialog(IWin32Window owner, SepaMandat item)
        {
            return ShowSepaMandatEditDialog(owner, new SepaMandatEditViewModel(item));
        }
        /// <summary>
        /// Zeigt den Dialog zur Bearbeitung/Neuanlage einer SepaMandat.
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="model"></param>
        /// <returns>
        ///     bei Bearbeitung: gibt true zurück, wenn Änderungen am anderen Datensatz gespeichert wurde.
        ///     bei Neuanlage: gibt true zurück, wenn auch wirklich etwas angelegt wurde.
        /// </returns>
        private static bool ShowSepaMandatEditDialog(IWin32Window owner, SepaMandatEditViewModel model)
        {
            // As with bank accounts, the outcome comes from HasSavedChanges on the view model, not
            // from the dialog result.
            var dialog = new SepaMandatEditDialog { DataContext = model };
            dialog.ShowDialog(owner);
            // Returns false, never null, when nothing was saved.
            return model.HasSavedChanges;
        }

        #endregion
    }
}
