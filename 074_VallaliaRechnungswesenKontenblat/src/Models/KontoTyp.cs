/*
 * Account kinds for display, each tagged with an icon character, a brush colour and German text;
 * None carries no attributes.
 */
using System.ComponentModel;
using System.Xml.Serialization;
using Vallalia.Common.OsTools.Attributes;

namespace Vallalia.Rechnungswesen.Kontenblatt.Lib.Models
{
    public enum KontoTyp
    {
        None = 0,

        [IconChar("\uF1B3")]
        [Brush("Black")]
        [Description("Sachkonto")]
        Sachkonten = 1,

        /// <summary>
        /// Kreditoren and Debitoren share the same icon character and differ only by brush colour.
        /// </summary>
        [IconChar("\uF007")]
        [Brush("CornflowerBlue")]
        [Description("Kreditor")]
        Kreditoren = 2,

        [IconChar("\uF007")]
        [Brush("MediumSeaGreen")]
        [Description("Debitor")]
        Debitoren = 3,
    }
}
