/*
 * Kinds of register an entity is entered in; Unbekannt is 0 and HRA through PR take implicit
 * values 1–5 in declaration order, so reordering changes their numbers.
 */
using System.ComponentModel;

namespace Vallalia
{
    [TypeConverter(typeof(ComponentModel.DescriptiveEnumConverter))]
    public enum Registerart
    {
        Unbekannt = 0,
        [Description("Register für Personenunternehmen (HRA)")]
        HRA,
        [Description("Register für Kapitalgesellschaften (HRB)")]
        HRB,
        [Description("Genossenschaftsregister")]
        GenR,
        [Description("Vereinsregister")]
        VR,
        [Description("Partnerschaftsregister")]
        PR
    }
}
