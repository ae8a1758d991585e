/*
 * Order states from 0 to 12 with German display names; the enum itself also carries a Status
 * description.
 */
using System.ComponentModel;
using System.Xml.Serialization;

namespace Vallalia {
    [TypeConverter(typeof(Vallalia.ComponentModel.DescriptiveEnumConverter))]
    [Description("Status")]
    public enum WaKriStatus{
        /// <summary>
        /// None is displayed as "Unbekannt", so the default value reads as unknown.
        /// </summary>
        [Description("Unbekannt")]
        None = 0,
        Abholauftrag = 1,
        [Description("In Abholung")]
        InAbholung = 2,
        [Description("In Arbeit")]
        InArbeit = 3,
        Lieferbereit = 4,
        Geliefert = 5,
        Reklamation = 6,
        Reparatur = 7,
        Extern = 8,
        Intern = 9,
        Offen = 10,
        [Description("Rückfrage")]
        Rueckfrage = 11,
        [Description("Fertig")]
        Fertig = 12,
    }
}
