using System.ComponentModel;

namespace Vallalia
{
    [TypeConverter(typeof(ComponentModel.DescriptiveEnumConverter))]
    public enum RgVersandart
    {
        [Description("undefiniert")]
        Unknown = 0,
        Post,
        /// <summary>
        /// Display texts differ from member names here; NetArchiv is shown as vallalia.e-rechnung.
        /// </summary>
        [Description("edbilling")]
        EDBilling,
        [Description("eRechnung")]
        ERechnung,
        [Description("vallalia.e-rechnung")]
        NetArchiv,
        Mail,
        Internet,
        Papyrus,
        Fax
    }
}
