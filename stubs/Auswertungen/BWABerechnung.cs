// Stand-in for Vallalia.Interop.Auswertungen.BWABerechnung, the business analysis (BWA) calculation of the older native
// accounting program, which is not in the tree and not served anywhere. That program is not installed here, so creating
// a calculation throws DllNotFoundException, as on a machine without it. Only the members the callers use are declared.
using System;

namespace Vallalia.Interop.Auswertungen
{
    public sealed class BWABerechnung : IDisposable
    {
        public BWABerechnung(string vallaliaLw, uint mandantNr, uint auswertung, DateTime beginn, DateTime ende)
        {
            throw new DllNotFoundException(BilanzBerechnung.NichtInstalliert);
        }

        public BWABerechnung(string vallaliaLw, uint mandantNr, uint auswertung, DateTime beginn, DateTime ende, bool option)
            : this(vallaliaLw, mandantNr, auswertung, beginn, ende)
        {
        }

        public int AddSpalte(DateTime beginn, DateTime ende, string bezeichnung) { throw new InvalidOperationException(BilanzBerechnung.NichtInstalliert); }

        public decimal GetWert(int spalte, int position) { throw new InvalidOperationException(BilanzBerechnung.NichtInstalliert); }

        public void Dispose()
        {
        }
    }
}
