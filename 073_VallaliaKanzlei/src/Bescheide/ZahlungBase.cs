/*
 * Base of the payments attached to a Bescheid: it stores the owning Bescheid, the due date and
 * three tax amounts, and exposes them to COM through IComZahlung. Subclasses set Zahlungstyp and
 * may extend SummeSteuer or FaelligAm.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.InteropServices;

#nullable disable
namespace Vallalia.Kanzlei.Bescheide
{
    [Serializable]
    [ComVisible(true)]
    [Guid("EEAC99FD-A371-3164-AC52-981A1B65B17A")]
    [ClassInterface(ClassInterfaceType.None)]
    [DebuggerDisplay("{SummeSteuer} am {FaelligAm}")]
    public abstract class ZahlungBase : IComZahlung
    {
        private readonly BescheidBase bescheid;
        private DateTime faelligAm;
        private decimal steuer;
        private decimal kiSteuer;
        private decimal soliZuschlag;

        protected ZahlungBase(BescheidBase bescheid)
        {
            // A payment cannot exist without its Bescheid; null throws here.
            this.bescheid = bescheid ?? throw new ArgumentNullException("bescheid");
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public abstract Zahlungstypen Zahlungstyp { get; }
        public virtual DateTime FaelligAm { get => faelligAm;
            // Any value not after NullDate.Value collapses to DateTime.MinValue, which the
            // deadline code treats as no date.
            set => faelligAm = value > NullDate.Value ? value : DateTime.MinValue; }

        public decimal SoliZuschlag { get => soliZuschlag;
            set => soliZuschlag = value; }

        public decimal KiSteuer { get => kiSteuer;
            set => kiSteuer = value; }

        public decimal Steuer { get => steuer;
            set => steuer = value; }

        public BescheidBase Bescheid => bescheid;

        public virtual decimal SummeSteuer
        {
            get
            {
                // Example: Steuer 1000, KiSteuer 80 and SoliZuschlag 55 give 1135.
                return Steuer + KiSteuer + SoliZuschlag;
            }
        }

        IComBescheid IComZahlung.Bescheid => Bescheid;

        Zahlungstypen IComZahlung.Zahlungstyp => Zahlungstyp;
    }
}
