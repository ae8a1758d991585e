/*
 * Names the three tabs of a CSV import page. Two tabs carry two-line captions, split with \r\n.
 */
using System.ComponentModel;

namespace Vallalia.Rechnungswesen.KontoAuszugManager.Lib.Models
{
    public enum CsvImportTabPage
    {
        [Description("Einstellungen\r\nverwalten")]
        Einstellungen,

        [Description("Umsätze\r\nimportieren")]
        Import,

        Protokoll
    }
}
