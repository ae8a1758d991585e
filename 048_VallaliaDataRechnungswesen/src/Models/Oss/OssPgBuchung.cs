/*
 * Carries one OSS booking as plain auto-properties for the IOssBuchung contract, and adds
 * references to the underlying BuchungBilanzBase and BuchungSondermeldungOSS records. No member is
 * derived from another: Steuerbetrag is not computed from UmsatzNetto and Steuersatz, and the
 * three branch members are not synchronised. Whoever fills an instance must therefore set them
 * consistently. The debugger shows Umsatzart and NiederlWarenl.
 */
using System;
using Vallalia.Rechnungswesen;
using DrariRia;

namespace Vallalia.Data.Rechnungswesen.Models.Oss
{
    [Serializable]
    [System.Diagnostics.DebuggerDisplay("{Umsatzart} {NiederlWarenl}")]
    public class OssPgBuchung : IOssBuchung
    {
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
        public string NiederlWarenl { get; set; }
        public OssNiederlWarenl NiederWarenlObj { get; set; }
        public long NiederWarenlObjId { get; set; }

        public BuchungBilanzBase BuchungBilanzBase { get; set; }
        public BuchungSondermeldungOSS BasisSondermeldungOSS { get; set; }
    }
}
