using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Vallalia.Common.Ui;
using Vallalia.Rechnungswesen.Kontenblatt.Lib.Controls;
using Vallalia.Rechnungswesen.Kontenblatt.Lib.Models;

namespace Vallalia.Rechnungswesen.Kontenblatt.Lib
{
    /// <summary>
    /// The account sheet's window (Factory.CreateMainWindow; 068 KontoblattWindowManager shows it). Its
    /// DataContext is the ApplicationModel: the favourites (KontoblattControl) and the open sheets
    /// (KontenControl) show its KontoblattModel, the options panel its OptionsModel, the about box its
    /// InfoModel. The first commit has no such class: written from those callers.
    /// </summary>
    public class MainWindow : WindowBaseExt
    {
        public MainWindow()
        {
            Title = "Kontenblatt";
            Width = 1200;
            Height = 800;

            var favoriten = new KontoblattControl { Width = 250 };
            var konten = new KontenControl();
            favoriten.SetBinding(DataContextProperty, new Binding(nameof(ApplicationModel.KontoblattModel)));
            konten.SetBinding(DataContextProperty, new Binding(nameof(ApplicationModel.KontoblattModel)));
            var panel = new DockPanel();
            DockPanel.SetDock(favoriten, Dock.Left);
            panel.Children.Add(favoriten);
            panel.Children.Add(konten);

            // The base class builds its chrome around Content and wires the options controls in EndInit.
            BeginInit();
            Content = panel;
            OptionsCustomOptionsControl = new OptionsControl();
            OptionsAdvancedOptionsControl = new AdvancedOptionsControl();
            SetBinding(OptionsDataContextProperty, new Binding(nameof(ApplicationModel.OptionsModel)));
            SetBinding(InfoModelProperty, new Binding(nameof(ApplicationModel.InfoModel)));
            EndInit();
        }

        /// <summary>
        /// Keys released anywhere in the window go to the open sheet (key presses reach the model
        /// through KontoblattControl and KontenControl).
        /// </summary>
        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);
            if (!e.Handled && DataContext is ApplicationModel app)
            {
                e.Handled = app.DigestUpCommand(e);
            }
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            // The open sheets may refuse (ApplicationModel.CanClose asks them).
            if (DataContext is ApplicationModel app && !app.CanClose())
            {
                e.Cancel = true;
                return;
            }
            base.OnClosing(e);
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            (DataContext as IDisposable)?.Dispose();
        }
    }
}
