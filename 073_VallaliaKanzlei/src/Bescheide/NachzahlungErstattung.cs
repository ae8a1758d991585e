/*
 * Models the settlement payment of a Bescheid, which is an additional payment or a refund
 * depending on its sign. SummeSteuer extends the base sum with allowances, late-filing surcharge
 * and interest, and the sign of that total decides IsErstattung, which in turn changes how
 * FaelligAm is resolved.
 */
using System;
using System.Runtime.InteropServices;

#nullable disable
namespace Vallalia.Kanzlei.Bescheide
{
    [Serializable]
    [ComVisible(true)]
    [Guid("E17AFF8E-79D8-325C-AFC6-20B9EAF68153")]
    [ClassInterface(ClassInterfaceType.None)]
    public class NachzahlungErstattung : ZahlungBase
    {
        private decimal zinsen;
        private decimal verspaetungszuschlag;
        private decimal sparzulage;
        private decimal eigenheimzulage;
        private decimal investitionszulage;

        internal NachzahlungErstattung(BescheidBase bescheid) : base(bescheid) { }

        public decimal Investitionszulage { get => investitionszulage;
            set => investitionszulage = value; }

        public decimal Eigenheimzulage { get => eigenheimzulage;
            set => eigenheimzulage = value; }

        public decimal Sparzulage { get => sparzulage;
            set => sparzulage = value; }

        public decimal Verspaetungszuschlag { get => verspaetungszuschlag;
            set => verspaetungszuschlag = value; }

        public decimal Zinsen { get => zinsen;
            set => zinsen = value; }

        public override decimal SummeSteuer
        {
            get
            {
                // Example: Steuer -300, Zinsen 20 and all else 0 give -280, a refund.
                return base.SummeSteuer + Investitionszulage + Eigenheimzulage + Sparzulage + Verspaetungszuschlag + Zinsen;
            }
        }

        public override Zahlungstypen Zahlungstyp
        {
            get { return Zahlungstypen.NachzahlungErstattung; }
        }

        public override DateTime FaelligAm
        {
            get
            {
                if (IsErstattung)
                {
                    // A refund without its own due date falls back to the Bescheid's deadline;
                    // MinValue marks an unset date because the base setter normalises to it.
                    return base.FaelligAm > DateTime.MinValue ? base.FaelligAm : Bescheid.FristAblauf;
                }

                return base.FaelligAm;
            }
        }

        public bool IsErstattung
        {
            // Zero counts as a refund, so a balanced settlement also uses the deadline fallback.
            get { return SummeSteuer <= 0m; }
        }
    }
}
