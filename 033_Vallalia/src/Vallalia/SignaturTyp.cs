/*
 * Kind of signing medium, explicitly numbered 0–3: undefined, signature card, security stick or
 * certificate file. Every member carries a Description, so each has its own display text.
 */
using System.ComponentModel;
using System.Drawing.Design;
using Vallalia.ApplicationServices;
using Vallalia.ComponentModel.Design;
using vallaliaMasken = Vallalia.ComponentModel.Design;

namespace Vallalia
{
    [TypeConverter(typeof(ComponentModel.DescriptiveEnumConverter))]
    [Description("Art der Signatur")]
    public enum SignaturTyp
    {
        [Description("Undefiniert")]
        Undefiniert = 0,
        [Description("Signaturkarte")]
        Signaturkarte = 1, 
        [Description("Sicherheitsstick")]
        Sicherheitsstick = 2,
        [Description("Zertifikatdatei")] 
        Zertifikatdatei = 3
    }
}
