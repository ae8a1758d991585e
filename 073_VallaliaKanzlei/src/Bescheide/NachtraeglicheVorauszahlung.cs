/*
 * Represents a subsequent advance payment set by a Bescheid; it adds only a year to the
 * ZahlungBase amounts and due date and reports itself as Zahlungstypen.NachtrVorauszahlung.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

#nullable disable
namespace Vallalia.Kanzlei.Bescheide
{
    [Serializable]
    [ComVisible(true)]
    [Guid("B4FBC43D-522D-39E0-9A38-D4B63390A567")]
    [ClassInterface(ClassInterfaceType.None)]
    [DebuggerDisplay("{SummeSteuer} für {Jahr} am {FaelligAm}")]
    public class NachtraeglicheVorauszahlung : ZahlungBase
    {
        private int jahr;

        protected internal NachtraeglicheVorauszahlung(BescheidBase bescheid) : base(bescheid) { }

        public int Jahr { get => jahr;
            set => jahr = value; }

        public override Zahlungstypen Zahlungstyp
        {
            get { return Zahlungstypen.NachtrVorauszahlung; }
        }
    }
}
