/*
 * Byte-sized flags for checks to skip during tax calculation: three real bits plus aliases hidden
 * from browsing.
 */
using System;
using Vallalia.ComponentModel;
using System.ComponentModel;

namespace Vallalia.Rechnungswesen {
    [Serializable]
    [TypeConverter(typeof(DescriptiveEnumConverter))]
    [Flags]
    public enum BuchungDontCheckOnSteuerberechnungTypes : byte {
        None = 0,
        DontCheckSteuerschluessel = 0x1,
        DontCheckBuchungKonten = 0x2,
        DontCheckSkontoSameBetraege = 0x4,
        // names of another version used by 090's booking mask
        [Browsable(false)] No = None,
        [Browsable(false)] False = None,
        [Browsable(false)] Sts = DontCheckSteuerschluessel,
        [Browsable(false)] SteuerschluesselKonto = DontCheckSteuerschluessel,
        [Browsable(false)] GegenkontoGesetzt = DontCheckSteuerschluessel,
        [Browsable(false)] Konto = DontCheckBuchungKonten,
        [Browsable(false)] KontoGegenkontoAktiv = DontCheckBuchungKonten,
    }
}
