/*
 * Holds one OSS booking as a serializable record that implements IOssBuchung. It carries the date,
 * sale type, origin and destination countries, net amount, tax rate and amount, discount amounts,
 * reported flag, correction status and counter. Every member is an auto-property with no logic of
 * its own.
 */
using System;
using Vallalia;
using Vallalia.Rechnungswesen;
using DrariRia;

namespace Vallalia.Data.Rechnungswesen.Models.Oss
{
    [Serializable]
    [System.Diagnostics.DebuggerDisplay("{Umsatzart} {NiederlWarenl}")]
    public class OssAccessBuchung : IOssBuchung
    {
        #region IBaseObject

        public long Id { get; set; }

        public DateTime Datum { get; set; }

        public SondermeldungOSSUmsatzArten Umsatzart { get; set; }

        public Land LandUrsprung { get; set; }

        public Land LandBestimmung { get; set; }

        public SonderMeldungOSSFor FuerLand { get; set; }

        public long Nummer { get; set; }

        public decimal UmsatzNetto { get; set; }

        public decimal Steuersatz { get; set; }

        public decimal Steuerbetrag { get; set; }
        public decimal Skontobetrag { get; set; }
        public decimal Skontosteuerbetrag { get; set; }

        public bool IstGemeldet { get; set; }

        public SondermeldungOSSKorrekturstatuse Korrekturstatus { get; set; }
        public int Zaehler { get; set; }

        /// <summary>
        /// NiederlWarenl, NiederWarenlObj and NiederWarenlObjId are set independently, so assigning
        /// one does not update the others.
        /// </summary>
        public string NiederlWarenl { get; set; }
        public OssNiederlWarenl NiederWarenlObj { get; set; }
        public long NiederWarenlObjId { get; set; }

        #endregion
    }
}
