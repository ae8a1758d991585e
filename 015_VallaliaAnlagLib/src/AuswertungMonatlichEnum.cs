using System.ComponentModel;

namespace Vallalia.Anlag.Lib
{
    /// <summary>
    /// How postings are condensed for an evaluation period (GetVerdichteteBuchung and its callers):
    /// NichtMonatlich (0) sums the whole period, the other values select monthly or partial views.
    /// </summary>
    [TypeConverter(typeof(Vallalia.ComponentModel.DescriptiveEnumConverter))]
    public enum AuswertungMonatlichEnum
    {
        NichtMonatlich = 0,
        Monatlich,
        Monatsweise,
        MitMonatlicherAnteilLinear,
        Bis,
        Fuer,
        Wirtschaftsjahr,
        Bestand,
        Fortfuehrungswert,
        Eroeffnungsbilanz,
        NoEoeb,
        Jahresbuchungen,
        NachBewegungsArt,
        Normal
    }
}
