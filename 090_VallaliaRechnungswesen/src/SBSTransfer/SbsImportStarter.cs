namespace Vallalia.Rechnungswesen.SBSTransfer
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Interop;
    using Vallalia.Common.Ui.Utils;
    using ViewModels;
    using Views;

    /// <summary>
    /// Startet SBS Import
    /// </summary>
    public static class SbsImportStarter
    {
        /// <summary>
        /// Startet den SBS Import Dialog.
        /// </summary>
        /// <param name="owner">Das Parent Fenster</param>
        /// <param name="laufwerkForKanzlei">eine Angabe in welchem Basisverzeichnis gesucht werden darf
        /// z.B. würde ohne dies angabe C:\ Mandanten durcht sucht werden (wo "Mandanten" eine Kanzleispezifische Bezeichnung ist)</param>
        /// <param name="mandant">Der Mandant</param>
        /// <param name="wirtschaftsjahr">Das Wirtschaftsjahr</param>
        /// <returns>true wenn gebucht wurde</returns>
        public static bool StartSbsImportDialog(IWin32Window owner, string laufwerkForKanzlei, Stammdaten.Mandant mandant, Stammdaten.Wirtschaftsjahr wirtschaftsjahr)
        {
            // Both overloads check the client and the fiscal year only; laufwerkForKanzlei is
            // passed on unchecked and may be null.
            if (mandant == null)
            {
                throw new ArgumentNullException(nameof(mandant));
            }

            if (wirtschaftsjahr == null)
            {
                throw new ArgumentNullException(nameof(wirtschaftsjahr));
            }

            var mainWindowViewModel = new SbsMainWindowViewModel(laufwerkForKanzlei, mandant, wirtschaftsjahr);

            var mainWindow = new SbsMainWindow();
            mainWindow.DataContext = mainWindowViewModel;

            // Blocks until the dialog closes, so HasBooked is read only after the user has
            // finished.
            mainWindow.ShowDialog(owner);

            // Reports whether anything was booked, not whether the dialog was confirmed.
            return mainWindowViewModel.HasBooked;
        }

        /// <summary>
        /// Startet den SBS Import Dialog.
        /// </summary>
        /// <param name="owner">Das Parent Fenster</param>
        /// <param name="laufwerkForKanzlei">eine Angabe in welchem Basisverzeichnis gesucht werden darf
        /// z.B. würde ohne dies angabe C:\ Mandanten durcht sucht werden (wo "Mandanten" eine Kanzleispezifische Bezeichnung ist)</param>
        /// <param name="mandant">Der Mandant</param>
        /// <param name="wirtschaftsjahr">Das Wirtschaftsjahr</param>
        /// <param name="filePathToProcess">Der Pfad der Datei die Übertragen werden soll</param>
        /// <returns>true wenn gebucht wurde</returns>
        public static bool StartSbsImportDialog(IWin32Window owner, string laufwerkForKanzlei, Stammdaten.Mandant mandant, Stammdaten.Wirtschaftsjahr wirtschaftsjahr, string filePathToProcess)
        {
            if (mandant == null)
            {
                throw new ArgumentNullException(nameof(mandant));
            }

            if (wirtschaftsjahr == null)
            {
                throw new ArgumentNullException(nameof(wirtschaftsjahr));
            }

            // Same flow as the first overload, except the given file is handed to the view model
            // for processing.
            var mainWindowViewModel = new SbsMainWindowViewModel(laufwerkForKanzlei, mandant, wirtschaftsjahr, filePathToProcess);

            var mainWindow = new SbsMainWindow();
            mainWindow.DataContext = mainWindowViewModel;

            mainWindow.ShowDialog(owner);

            return mainWindowViewModel.HasBooked;
        }
    }
}
