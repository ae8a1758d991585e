using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Vallalia.Rechnungswesen.Maske;
using Vallalia.Rechnungswesen.Wpf.ViewModels;
using IWin32Window = System.Windows.Forms.IWin32Window;

namespace Vallalia.Rechnungswesen.Wpf.Views
{
    /// <summary>
    /// Dialog for deleting and renumbering the bookings of a type (BuchungUtils.ShowDialogBuchungenLoeschenSortieren).
    /// The first commit holds no service member that lists, deletes or renumbers bookings for it
    /// (IBuchungBaseManagement offers none), so the dialog only tells the user so; it deletes or
    /// changes nothing and hands back no booking to edit.
    /// </summary>
    public sealed class BuchungenLoeschenSortierenWindow : Window
    {
        public BuchungenLoeschenSortierenWindow(IBuchungBaseManagement management, BuchungBilanzTypen typ, IEnumerable<BuchungswertKennzeichen> betragTypen,
            Func<IWin32Window, BuchungenListBuchungModel, BuchungenLoeschenSortierenDoOutsideActionTypes, bool, bool, bool?> doOutsideAction)
        {
            if (management == null)
                throw new ArgumentNullException(nameof(management));

            Title = "Buchungen löschen / sortieren";
            Width = 420;
            SizeToContent = SizeToContent.Height;
            ResizeMode = ResizeMode.NoResize;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;

            var panel = new StackPanel { Margin = new Thickness(12) };
            panel.Children.Add(new TextBlock
            {
                Text = string.Format("Löschen und Sortieren der Buchungen ({0}) von Mandant {1} ist hier nicht verfügbar.", typ, management.Mandant?.Nummer),
                TextWrapping = TextWrapping.Wrap,
            });
            var close = new Button { Content = "Schließen", IsCancel = true, IsDefault = true, Width = 90, Margin = new Thickness(0, 12, 0, 0), HorizontalAlignment = HorizontalAlignment.Right };
            close.Click += (s, e) => Close();
            panel.Children.Add(close);
            Content = panel;
        }

        /// <summary>The booking the user chose to edit in the mask; null if none.</summary>
        public BuchungBilanzBase EditBuchung { get; private set; }

        /// <summary>True once bookings were deleted or renumbered.</summary>
        public bool IsBuchungenDeletedOrChanged { get; private set; }
    }
}
