/*
 * Serializable shipping methods with a custom type converter; values run from 0 to 23 with no
 * gaps, so stored integers stay fixed.
 */
using System;
using System.ComponentModel;

namespace Vallalia.Kanzlei.Postbuch
{
[Serializable]
[TypeConverter(typeof(VersandartenConverter))]
public enum Versandarten
{
    /// <summary>
    /// With None at -1, default(Versandarten) is 0, which is Bote rather than None.
    /// </summary>
    None = -1,

    Bote = 0,

    Brief = 1,

    Einschreiben = 2,

    Fax = 3,

    EMailAtt = 4,

    UPS = 5,

    ZustUrkunde = 6,

    Paekchen = 7,

    Kurierdienst = 8,

    Persoenlich = 9,

    PersVertr = 10,

    EinschrRuecksch = 11,

    EMail = 12,

    JustizBote = 13,

    EmpfBekenntnis = 14,

    Portal = 15,

    REWEDok = 16,

    Elster = 17,

    Abholung = 18,

    Paket = 19,

    EDBilling = 20,

    EGVP = 21,

    NetArchiv = 22,

    DiFin = 23,
}
}
