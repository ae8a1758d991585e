// Stand-in for Vallalia.Interop.Auswertungen.BilanzBerechnung, the balance sheet calculation of the older native
// accounting program (columns of a stored balance outline for a client and date), which is not in the tree and not
// served anywhere. That program is not installed here, so creating a calculation throws DllNotFoundException, as on a
// machine without it. Only the members the callers use are declared.
using System;

namespace Vallalia.Interop.Auswertungen
{
    public sealed class BilanzBerechnung : IDisposable
    {
        internal const string NichtInstalliert = "Die Bilanzberechnung des älteren Rechnungswesens ist auf diesem Rechner nicht installiert.";

        public BilanzBerechnung(string vallaliaLw, uint mandantNr, uint auswertung, DateTime stichtag)
        {
            throw new DllNotFoundException(NichtInstalliert);
        }

        public BilanzBerechnung(string vallaliaLw, uint mandantNr, uint auswertung, DateTime stichtag, int option)
            : this(vallaliaLw, mandantNr, auswertung, stichtag)
        {
        }

        public int AddSpalte(DateTime stichtag) { throw new InvalidOperationException(NichtInstalliert); }

        public int AddSpalteNurEB(DateTime stichtag, bool nurEB) { throw new InvalidOperationException(NichtInstalliert); }

        public int AddSteuerbilanzSpalte(DateTime stichtag) { throw new InvalidOperationException(NichtInstalliert); }

        public int AddSteuerBilanzSpalteNurEB(DateTime stichtag, bool nurEB) { throw new InvalidOperationException(NichtInstalliert); }

        public int AddFibuSpalte(DateTime beginn, DateTime ende) { throw new InvalidOperationException(NichtInstalliert); }

        public string GetNummerierung(int spalte, int position) { throw new InvalidOperationException(NichtInstalliert); }

        public decimal GetWert(int spalte, int position) { throw new InvalidOperationException(NichtInstalliert); }

        public string GetKontenFuerPosition(int spalte, int position) { throw new InvalidOperationException(NichtInstalliert); }

        public decimal GetWertForKonto(int spalte, int position, decimal konto) { throw new InvalidOperationException(NichtInstalliert); }

        public void Dispose()
        {
        }
    }
}
