/*
 * Holds one VAT rate period of a country as a serializable immutable struct. GueltigAb marks the
 * start of the period, and the decimal fields carry the standard, reduced and special rates in
 * effect from that date. UmsatzsteuerList in LandFileData keeps a list of these values.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;

namespace DrariRia.Update.Laender
{
    [Serializable]
    [DebuggerDisplay("{GueltigAb} - {Prozentsatz}")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal struct UmsatzsteuerLandFileData
    {
        /// <summary>
        /// Non-nullable, so every period needs a start date; default(UmsatzsteuerLandFileData) gets
        /// DateTime.MinValue and all rates 0.
        /// </summary>
        readonly DateTime gueltigAb;
        readonly decimal prozentsatz;
        readonly decimal prozentsatz2;
        readonly decimal ermaessigterSatz;
        readonly decimal ermaessigterSatz2;
        readonly decimal ermaessigterSatz3;
        readonly decimal sonderSatz;
        readonly decimal sonderSatz2;
        readonly decimal sonderSatz3;
        readonly decimal sonderSatz4;
        readonly decimal sonderSatz5;
        readonly bool steuersatz0;

        public DateTime GueltigAb => gueltigAb;
        public decimal Prozentsatz => prozentsatz;
        public decimal Prozentsatz2 => prozentsatz2;
        public decimal ErmaessigterSatz => ermaessigterSatz;
        public decimal ErmaessigterSatz2 => ermaessigterSatz2;
        public decimal ErmaessigterSatz3 => ermaessigterSatz3;
        public decimal SonderSatz => sonderSatz;
        public decimal SonderSatz2 => sonderSatz2;
        public decimal SonderSatz3 => sonderSatz3;
        public decimal SonderSatz4 => sonderSatz4;
        public decimal SonderSatz5 => sonderSatz5;
        public bool Steuersatz0 => steuersatz0;

        /// <summary>
        /// Stores each argument unchanged, with no checks on range or ordering of the rates.
        /// </summary>
        internal UmsatzsteuerLandFileData(DateTime gueltigAb, decimal prozentsatz, decimal prozentsatz2, decimal ermaessigterSatz, decimal ermaessigterSatz2, decimal ermaessigterSatz3,
            decimal sonderSatz, decimal sonderSatz2, decimal sonderSatz3, decimal sonderSatz4, decimal sonderSatz5, bool steuersatz0)
        {
            this.gueltigAb = gueltigAb;
            this.prozentsatz = prozentsatz;
            this.prozentsatz2 = prozentsatz2;
            this.ermaessigterSatz = ermaessigterSatz;
            this.ermaessigterSatz2 = ermaessigterSatz2;
            this.ermaessigterSatz3 = ermaessigterSatz3;
            this.sonderSatz = sonderSatz;
            this.sonderSatz2 = sonderSatz2;
            this.sonderSatz3 = sonderSatz3;
            this.sonderSatz4 = sonderSatz4;
            this.sonderSatz5 = sonderSatz5;
            this.steuersatz0 = steuersatz0;
        }
    }
}
