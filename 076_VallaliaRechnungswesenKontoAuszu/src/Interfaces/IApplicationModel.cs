/*
 * Defines the application-level model that the window layer talks to. It covers the main window
 * and its dispatcher, settings and close checks, a settable busy indicator, the user's privilege
 * flags, and a KamEvent event. Inform, InformNewZeitraum and UpdateMatchScoreModel pass booking,
 * period and score changes in, and the instance is disposed as a unit.
 */
using System;
using System.Windows;
using System.Windows.Threading;
using Vallalia.Common.Ui;
using Vallalia.Rechnungswesen.KontoAuszugManager.Data;
using Vallalia.Rechnungswesen.KontoAuszugManager.Lib.Models;
using DrariRia;

namespace Vallalia.Rechnungswesen.KontoAuszugManager.Lib.Interfaces
{
    public interface IApplicationModel : IDisposable
    {
        void CollectStatistics(int feature, int count);

        void Activate(Window window = null);

        WindowBaseExt MainWindow { get; }

        void SaveSettings();

        bool CanClose();

        Dispatcher Dispatcher { get; set; }

        OptionsModel OptionsModel { get; }

        bool IsBusy { get; set; }

        bool IsBusyInfinite { get; set; }

        double BusyPercentage { get; set; }

        string BusyText { get; set; }

        bool IsAdmin { get; }

        bool IsMandantAdmin { get; }

        bool HasBankbewegungenLoeschenPrivilege { get; }

        bool HasBankbewegungenBuchenPrivilege { get; }

        bool HasOnlineSettings { get; }

        event EventHandler<KamEventArgs> KamEvent;

        bool Inform(InformStatusse status, BuchungBilanz buchung);

        /// <summary>
        /// stichtag is nullable here, as in IDataModel.DefineZeitraum, while IDataModel.Stichtag is
        /// a plain DateTime.
        /// </summary>
        void InformNewZeitraum(Wirtschaftsjahr wirtschaftsjahr, DateTime? stichtag);

        void UpdateMatchScoreModel(MatchScoreModel matchScoreModel, bool all);

        void ClearMandantScoreSettings();

        void SetArgs(KamProgArgs args);

        GridLength DetailsWidth { get; set; }
    }
}
