/*
 * Shows a modal window for the second UStVA step over the given bookings and copies the user's
 * choices back through the ref and out parameters. It first checks the generator, the bookings and
 * the generator's DataFactory. An empty booking list returns true with an empty deletion list and
 * shows no window. Outside the OwewinJop scenario, the DataFactory is registered when no registrar
 * is current. On confirm the results are copied back; on cancel the deletion list is null and the
 * method returns false.
 */
namespace Vallalia.Rechnungswesen.UStVA;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms.Integration;
using System.Windows.Interop;
using Vallalia.Applications;
using Vallalia.Data;
using Vallalia.Rechnungswesen.UStVA.Views;

public static class UStVASecond_Handler
{
    public static bool ShowDialog(System.Windows.Forms.IWin32Window owner, UStVAGenerator generator, IEnumerable<(BuchungBilanzBase buchung, bool buchungIsReserved, UStVABuchungsZusatz buchungsZusatz)> buchungen, long kontenplanId, ref int vorbelegung13b, ref bool vorbelegungKorrekturNaechsteZeitraum, out IEnumerable<(UStVASecondMeldung neu, UStVASecondMeldung vgl)> loeschenMeldungenImPool)
    {
        if (generator == null)
        {
            throw new ArgumentNullException(nameof(generator));
        }

        if (buchungen == null)
        {
            throw new ArgumentNullException(nameof(buchungen));
        }

        if (generator.DataFactory == null)
        {
            throw new ArgumentException("DataFactory des Generators ist nicht gesetzt.", nameof(generator));
        }

        if (buchungen == null || !buchungen.Any())
        {
            loeschenMeldungenImPool = new List<(UStVASecondMeldung neu, UStVASecondMeldung vgl)>();
            return true;
        }

        if (generator.DataFactory.ApplicationModel.ApplicationScenario != ApplicationScenario.OwewinJop
            && DataFactoryRegistrar.Current == null)
        {
            DataFactoryRegistrar.Register(generator.DataFactory);
        }

        using (var s = new UStVASecond_ContainerWindow(generator, buchungen, kontenplanId, vorbelegung13b, vorbelegungKorrekturNaechsteZeitraum))
        {
            if (owner != null)
            {
                // Makes the WinForms owner's Win32 handle the owner of the WPF window, so the
                // dialog stays above that window.
                new WindowInteropHelper(s).Owner = owner.Handle;
            }
            // Lets keyboard input reach the WPF window when it is shown from a WinForms message
            // loop.
            ElementHost.EnableModelessKeyboardInterop(s);
            var d = s.ShowDialog();

            if (d == true)
            {
                // A zero from the window keeps the caller's value: if the caller passed 5 and the
                // window reports 0, vorbelegung13b stays 5.
                if (s.Vorbelegung13b != 0)
                {
                    vorbelegung13b = s.Vorbelegung13b;
                }

                vorbelegungKorrekturNaechsteZeitraum = s.VorbelegungKorrekturNaechsteZeitraum;
                loeschenMeldungenImPool = s.LoeschenMeldungenImPool;
                return true;
            }
            else
            {
                // On cancel the list is null rather than empty, so callers can tell a cancel apart
                // from a confirm with nothing to delete.
                loeschenMeldungenImPool = null;
                return false;
            }
        }
    }
}
