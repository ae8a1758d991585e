/*
 * Industry sectors as byte values numbered from 0 in declaration order. Each keeps its display
 * text in a Description attribute, and no type converter is attached here.
 */
using System;
using System.ComponentModel;

namespace Vallalia.Stamm
{
    [Serializable()]
    public enum MandantBranche : byte
    {
        [Description("nicht definiert")]
        Undefiniert = 0,
        [Description("Herstellung von Backwaren")]
        Herstellung_von_Backwaren,
        [Description("Gastgewerbe")]
        Gastgewerbe,
        [Description("Handel")]
        Handel,
        [Description("Baugewerbe")]
        Baugewerbe,
        [Description("Land- und Forstwirtschaft")]
        Land_und_Forstwirtschaft,
        [Description("Fischerei und Fischzucht")]
        Fischerei_und_Fischzucht,
        [Description("Verarbeitendes Gewerbe")]
        Verarbeitendes_Gewerbe,
        /// <summary>
        /// The last member, with value 8. Adding new sectors after it leaves the numbers of earlier
        /// members unchanged.
        /// </summary>
        [Description("Kredit- und Versicherungsgewerbe")]
        Kredit_und_Versicherungsgewerbe
    }
}
