/*
 * Represents a quarterly advance payment of a Bescheid, adding a quarter and a deferral date to
 * ZahlungBase and exposing year and quarter number to COM through IComVorauszahlung.
 */
using System;
using System.Runtime.InteropServices;
using Vallalia.Stamm.Kanzlei;

#nullable disable
namespace Vallalia.Kanzlei.Bescheide
{
    [Serializable]
    [ComVisible(true)]
    [Guid("9903E4B7-792B-38CD-9737-5271013522B1")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComDefaultInterface(typeof(IComVorauszahlung))]
    public class Vorauszahlung : ZahlungBase, IComVorauszahlung
    {
        private Quartal quartal;
        private DateTime gestundetBis;

        protected internal Vorauszahlung(BescheidBase bescheid) : base(bescheid)
        {
        }

        public DateTime GestundetBis
        {
            get => gestundetBis;
            // Dates not after NullDate.Value are stored as DateTime.MinValue, the same rule the
            // base class applies to FaelligAm.
            set => gestundetBis = value > NullDate.Value ? value : DateTime.MinValue;
        }

        public Quartal Quartal
        {
            get => quartal;
            set => quartal = value;
        }

        public override Zahlungstypen Zahlungstyp
        {
            get { return Zahlungstypen.Vorauszahlung; }
        }

        int IComVorauszahlung.Jahr
        {
            // Both COM members are derived from the stored Quartal rather than kept separately.
            get { return Quartal.Jahr; }
        }

        byte IComVorauszahlung.Quartal
        {
            get { return Quartal.Quartalszahl; }
        }
    }
}
