using System.ComponentModel;

namespace Vallalia
{
    [TypeConverter(typeof(ComponentModel.DescriptiveEnumConverter))]
    public enum Registerart
    {
        /// <summary>
        /// Members after Unbekannt are numbered implicitly from 1, so inserting a member in the
        /// middle shifts every later number.
        /// </summary>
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
        PR,
        // Names of other versions of this enum that callers use (appended by the merge; see README).
        [Browsable(false)] Handelsregister_A = HRA,
        [Browsable(false)] Handelsregister_B = HRB,
        [Browsable(false)] Genossenschaftsregister = GenR,
        [Browsable(false)] Vereinsregister = VR,
        [Browsable(false)] Partnerschaftsregister = PR
    }
}
