/*
 * Notifies other windows through a registered window message and asks the interop layer whether a
 * Fibu window is open for a client. RefreshErfassungen registers a message string and posts it
 * with the client number in wParam and 0 in lParam, either to all top-level windows or to one
 * given handle. IsFibuRunning and GetRunningFibuHandle turn the posting kind into a
 * Buchungsbereiche value and pass it to Fibu.GetRunningFibu, where a zero handle means no window
 * was found.
 */
using System;
using System.Runtime.InteropServices;
using Vallalia.Interop.Auswertungen;

namespace Vallalia.Anlag.Lib
{
    public static class AccessFibuKommuniktor
    {
        /// <summary>
        /// Handle value that PostMessage treats as every top-level window in the system.
        /// </summary>
        const int HWND_BROADCAST = 0xffff;

        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        static extern uint RegisterWindowMessage(string lpString);

        [DllImport("user32.dll", SetLastError = true)]
        static extern int SendNotifyMessage(IntPtr Handle, uint Msg,
        Int32 wParam, Int32 lParam);

        [DllImport("user32.dll", SetLastError = true)]
        static extern bool PostMessage(IntPtr Handle, uint Msg, Int32 wParam, Int32 lParam);

        public static void RefreshErfassungen(int mandantNr)
        {
            // RegisterWindowMessage gives the same number for the same string in every process, so
            // a receiver only recognises the post if it registers identical text. The result of
            // PostMessage is not checked.
            uint lpString = RegisterWindowMessage("ZVZahlungOK");
            PostMessage((IntPtr)HWND_BROADCAST, lpString, mandantNr, 0);
        }

        public static void RefreshErfassungen(IntPtr handle, int mandantNr)
        {
            uint lpString = RegisterWindowMessage("ZVZahlungOK");
            PostMessage(handle, lpString, mandantNr, 0);
        }

        public static bool IsFibuRunning(uint mandantNr, Buchungsarten buchungsart)
        {
            // Uebergabeprotokoll selects FA, Handelsbilanz selects MAsch, and every other posting
            // kind keeps KmF.
            Interop.Auswertungen.Fibu.Buchungsbereiche bereich = Interop.Auswertungen.Fibu.Buchungsbereiche.KmF;
            if (buchungsart == Buchungsarten.Uebergabeprotokoll)
                bereich = Interop.Auswertungen.Fibu.Buchungsbereiche.FA;
            else if (buchungsart == Buchungsarten.Handelsbilanz)
                bereich = Interop.Auswertungen.Fibu.Buchungsbereiche.MAsch;

            return (Interop.Auswertungen.Fibu.GetRunningFibu(mandantNr, bereich) != IntPtr.Zero);
        }

        /// <summary>
        /// The window that IsFibuRunning finds for the same client and posting kind.
        /// </summary>
        public static IntPtr GetRunningFibuHandle(uint mandantNr, Buchungsarten buchungsart)
        {
            // This mapping has to match IsFibuRunning; if the two drift apart, the check and the
            // returned handle refer to different areas.
            Interop.Auswertungen.Fibu.Buchungsbereiche bereich = Interop.Auswertungen.Fibu.Buchungsbereiche.KmF;
            if (buchungsart == Buchungsarten.Uebergabeprotokoll)
                bereich = Interop.Auswertungen.Fibu.Buchungsbereiche.FA;
            else if (buchungsart == Buchungsarten.Handelsbilanz)
                bereich = Interop.Auswertungen.Fibu.Buchungsbereiche.MAsch;

            return Interop.Auswertungen.Fibu.GetRunningFibu(mandantNr, bereich);
        }

    }
}
