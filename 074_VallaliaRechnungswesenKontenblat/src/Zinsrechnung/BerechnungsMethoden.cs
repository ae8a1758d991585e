/*
 * Interest calculation methods; only Kumuliert has a Description, so Kollektiv has no display
 * text.
 */
using System.ComponentModel;
using Vallalia.Common.OsTools.Annotations;

namespace Vallalia.Rechnungswesen.Kontenblatt.Lib.Zinsrechnung

{
    [PublicAPI]
    public enum BerechnungsMethoden
    {
        [Description("Kumuliert")]
        Kumuliert = 0,
        Kollektiv = 1, // guess: appended for 074 ZinsSatz
    }
}
