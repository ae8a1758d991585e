/*
 * Save states of a statement booking, each with a description, an icon character and a brush name
 * for display.
 */
using System.ComponentModel;
using Vallalia.Common.OsTools.Attributes;

namespace Vallalia.Rechnungswesen.KontoAuszugManager.Data
{
    public enum SaveInfoType
    {
        [Description("Keine Speicherprobleme")]
        [IconChar("\uF00C"), Brush("Green")]
        None,
        [Description("Beim Speichern wird noch eine OPOS Eingabe notwendig")]
        [IconChar("\uF28E"), Brush("DarkOrange")]
        NeedsOpos,
        [Description("Fehler verhindern das Speichern")]
        [IconChar("\uF071"),Brush("Red")]
        Error,
        /// <summary>
        /// Gebucht uses the same icon character and brush as None, so only the description tells
        /// the two apart.
        /// </summary>
        [Description("Kontoauszugbuchung ist schon verbucht")]
        [IconChar("\uF00C"), Brush("Green")]
        Gebucht,
        [Description("Kontoauszugbuchung ist noch nicht verbucht")]
        [IconChar("\uF006"), Brush("Orange")]
        Ungebucht
    }
}
