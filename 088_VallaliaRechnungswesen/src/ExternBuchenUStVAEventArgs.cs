/*
 * Two event argument types pass a fiscal year and its bookings, grouped in lists under
 * ExternBuchungArgs keys, to handlers. A handler calls SetSachverhalt or SetKorrekturstatus to
 * write one value onto every booking in every list and mark the event Handled. Handled can also be
 * set directly.
 */
using System;
using System.Collections.Generic;
using DrariRia;

namespace Vallalia.Rechnungswesen;

public sealed class ExternBuchungUStVA13BSachverhaltEventArgs : EventArgs
{
    public ExternBuchungUStVA13BSachverhaltEventArgs(Wirtschaftsjahr wirtschaftsjahr,
        Dictionary<ExternBuchungArgs, List<BuchungBilanzBase>> buchungen)
    {
        Wirtschaftsjahr = wirtschaftsjahr ?? throw new ArgumentNullException(nameof(wirtschaftsjahr));
        // Buchungen keeps the caller's dictionary itself, so the set methods change the very
        // booking objects the caller holds.
        Buchungen = buchungen ?? throw new ArgumentNullException(nameof(buchungen));
    }

    public bool Handled { get; set; }

    public Wirtschaftsjahr Wirtschaftsjahr { get; }

    public Dictionary<ExternBuchungArgs, List<BuchungBilanzBase>> Buchungen { get; }

    public void SetSachverhalt(UStVA13BSachverhalt sachverhalt)
    {
        if (sachverhalt is null)
        {
            throw new ArgumentNullException(nameof(sachverhalt));
        }
        foreach (var buchungenProZeile in Buchungen.Values)
        {
            foreach (var buchung in buchungenProZeile)
            {
                // Only NummerPg is stored. With no bookings nothing changes, yet Handled still
                // becomes true.
                buchung.UStVA13B = sachverhalt.NummerPg;
            }
        }
        Handled = true;
    }
}

public sealed class ExternBuchungUStVAKorrekturenEventArgs : EventArgs
{
    public ExternBuchungUStVAKorrekturenEventArgs(Wirtschaftsjahr wirtschaftsjahr,
        Dictionary<ExternBuchungArgs, List<BuchungBilanzBase>> buchungen)
    {
        Wirtschaftsjahr = wirtschaftsjahr ?? throw new ArgumentNullException(nameof(wirtschaftsjahr));
        Buchungen = buchungen ?? throw new ArgumentNullException(nameof(buchungen));
    }

    public bool Handled { get; set; }

    public Wirtschaftsjahr Wirtschaftsjahr { get; }

    public Dictionary<ExternBuchungArgs, List<BuchungBilanzBase>> Buchungen { get; }

    public void SetKorrekturstatus(UStVAKorrektur korrektur)
    {
        foreach (var buchungenProZeile in Buchungen.Values)
        {
            foreach (var buchung in buchungenProZeile)
            {
                // Every booking gets the same korrektur. As in SetSachverhalt, Handled is set even
                // if no list holds a booking.
                buchung.UStVAKorrekturStatus = korrektur;
            }
        }
        Handled = true;
    }
}
