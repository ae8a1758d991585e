/*
 * Three assignment kinds, each tagged with a brush: OPOS blue, reference yellow, account green.
 */
using Vallalia.Common.OsTools.Attributes;

namespace Vallalia.Rechnungswesen.KontoAuszugManager.Data
{
    public enum ZuordnungsTyp
    {
        [Brush("Blue")] OposZuordnung,
        [Brush("Yellow")] VerweisZuordnung,
        [Brush("Green")] KontoZuordnung
    }
}
