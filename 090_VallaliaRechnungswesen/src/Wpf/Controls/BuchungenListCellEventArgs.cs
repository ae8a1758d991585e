/*
 * Passes a cell's column and booking to event handlers, and both are required.
 */
using System;
using Vallalia.Rechnungswesen.Wpf.ViewModels;
namespace Vallalia.Rechnungswesen.Wpf.Controls
{
    /// <seealso cref="System.EventArgs" />
    public class BuchungenListCellEventArgs : EventArgs
    {
        public BuchungenListCellEventArgs(BuchungenListColumnModel column, BuchungenListBuchungModel buchung)
        {
            // The column is checked first, so a null column throws before the booking is looked
            // at.
            Column = column ?? throw new ArgumentNullException(nameof(column));
            Buchung = buchung ?? throw new ArgumentNullException(nameof(buchung));
        }

        public BuchungenListColumnModel Column { get; }

        public BuchungenListBuchungModel Buchung { get; }
    }
}
