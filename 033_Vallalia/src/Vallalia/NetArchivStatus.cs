/*
 * Marks a document's sync state in the NetArchiv: Kein (0, the default), Geplant, Synchronisiert,
 * or Angebot for a document that is an offer to customers.
 */
using Vallalia.ComponentModel;
using System.ComponentModel;

namespace Vallalia
{
    /// <summary>
    /// Synchronisationsstatus eines Dokuments im NetArchiv
    /// </summary>
    [TypeConverter(typeof(DescriptiveEnumConverter))]
    public enum NetArchivStatus
    {
        Kein,
        Geplant,
        Synchronisiert,
        [Description("Dokument welches ein Angebot für Kunden im NetArchiv darstellt")]
        Angebot
    }
}
