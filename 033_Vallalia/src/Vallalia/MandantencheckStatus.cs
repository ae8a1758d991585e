/*
 * Holds the outcome of a client check: Undefiniert (0, the default), Ok, Fehler, or ManuellOK (3),
 * which is an OK set by hand rather than by the check.
 */
using Vallalia.ComponentModel;
using System.ComponentModel;

namespace Vallalia
{
    /// <summary>
    /// Status des Mandantenchecks
    /// </summary>
    [TypeConverter(typeof(DescriptiveEnumConverter))]
    public enum MandantencheckStatus
    {
        Undefiniert = 0,
        Ok,
        Fehler,
        [Description("Manuell auf OK gesetzt")]
        ManuellOK
    }
}
