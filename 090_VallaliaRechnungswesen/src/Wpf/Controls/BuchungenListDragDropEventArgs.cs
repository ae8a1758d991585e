/*
 * Pairs a booking with the WPF drag event it came from.
 */
using Vallalia.Rechnungswesen.Wpf.ViewModels;
using System;
using System.Windows;

namespace Vallalia.Rechnungswesen.Wpf.Controls
{
    /// <seealso cref="System.EventArgs" />
    public class BuchungenListDragDropEventArgs : EventArgs
    {
        public BuchungenListDragDropEventArgs(BuchungenListBuchungModel buchung, DragEventArgs dragArgs)
        {
            Buchung = buchung ?? throw new ArgumentNullException(nameof(buchung));
            DragArgs = dragArgs ?? throw new ArgumentNullException(nameof(dragArgs));
        }

        public BuchungenListBuchungModel Buchung { get; }

        public DragEventArgs DragArgs { get; }

        /// <summary>
        /// No flag of its own is kept: this reads and writes Handled on the wrapped DragEventArgs,
        /// so setting it true marks the routed drag event handled.
        /// </summary>
        public bool Handled
        {
            get => DragArgs.Handled;
            set => DragArgs.Handled = value;
        }
    }
}
