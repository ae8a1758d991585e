using System;
using Vallalia.Rechnungswesen;

namespace Vallalia.Rechnungswesen.KontoAuszugManager.Lib.Models
{
    /// <summary>
    /// A command of the bank statement manager to its host window, with the booking it concerns.
    /// The host answers through Success and, for InquireKamWindowPos, the window bounds.
    /// </summary>
    public class KamEventArgs : EventArgs
    {
        public KamEventArgs(Vallalia.Global.FibuCommands command)
            : this(command, null)
        {
        }

        public KamEventArgs(Vallalia.Global.FibuCommands command, BuchungBilanz bilanzBuchung)
        {
            this.Command = command;
            this.BilanzBuchung = bilanzBuchung;
        }

        public Vallalia.Global.FibuCommands Command { get; }

        public BuchungBilanz BilanzBuchung { get; }

        public bool Success { get; set; }

        public double Left { get; set; }

        public double Top { get; set; }

        public double Width { get; set; }

        public double Height { get; set; }
    }
}
