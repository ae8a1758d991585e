using System;
using System.Windows;
using Vallalia.Common.Ui;
using Vallalia.Rechnungswesen.KontoAuszugManager.Lib.Interfaces;
using Vallalia.Rechnungswesen.KontoAuszugManager.Lib.Models;
using DrariRia;

namespace Vallalia.Rechnungswesen.KontoAuszugManager.Lib
{
    /// <summary>
    /// The bank statement manager's window (Factory.CreateMainWindow; 068 KontoauszugsmanagerWindowManager
    /// shows it, BuchungForm keeps it beside the booking mask). Its DataContext is the application model;
    /// the window passes the model's KamEvent on and hands the booking mask's news to the model.
    /// The first commit has no such class: written from those callers.
    /// </summary>
    public class MainWindow : WindowBaseExt
    {
        IApplicationModel model;

        public event EventHandler<KamEventArgs> KamEvent;

        public MainWindow()
        {
            DataContextChanged += MainWindow_DataContextChanged;
        }

        /// <summary>
        /// Position of the splitter between list and details, kept in the settings between sessions.
        /// </summary>
        public double SliderPos { get; set; }

        public bool InformKam(InformStatusse status, BuchungBilanz buchung)
        {
            return model != null && model.Inform(status, buchung);
        }

        public void InformNewZeitraum(Wirtschaftsjahr wirtschaftsjahr, DateTime stichtag)
        {
            model?.InformNewZeitraum(wirtschaftsjahr, stichtag);
        }

        /// <summary>
        /// Brings the window forward, restoring it when minimised.
        /// </summary>
        public void BringToFront()
        {
            if (WindowState == WindowState.Minimized)
                WindowState = WindowState.Normal;
            Activate();
        }

        void MainWindow_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (model != null)
                model.KamEvent -= Model_KamEvent;

            model = e.NewValue as IApplicationModel;

            if (model != null)
                model.KamEvent += Model_KamEvent;
        }

        void Model_KamEvent(object sender, KamEventArgs e)
        {
            KamEvent?.Invoke(this, e);
        }

        protected override void OnClosed(EventArgs e)
        {
            if (model != null)
                model.KamEvent -= Model_KamEvent;
            base.OnClosed(e);
        }
    }
}
