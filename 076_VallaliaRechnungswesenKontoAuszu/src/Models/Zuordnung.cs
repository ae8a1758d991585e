/*
 * Lists the assignment states of a booking, from none to manual. Each state carries an icon
 * character, a brush, a caption and a help text, which display code can read through reflection.
 */
using Vallalia.Common.OsTools.Attributes;
using System.ComponentModel;
using System.Windows.Media;
using Vallalia.Common.OsTools.Annotations;
using Vallalia.Common.Ui.Converters;
using Vallalia.Common.Ui.ModelBase;

namespace Vallalia.Rechnungswesen.KontoAuszugManager.Lib.Models
{
    [PublicAPI]
    public enum Zuordnung
    {
        /// <summary>
        /// Nicht is 0, so an uninitialised Zuordnung means unassigned. It alone has an empty icon
        /// and a two-argument Brush.
        /// </summary>
        [IconChar("")]

        [Brush("White", "Black")]
        [Description("Nicht zugeordnet")]
        [ShortHelp("Diese Buchung wurde noch nicht zugeordnet")]
        Nicht,

        [IconChar("\uF128")]
        [Brush("Orange")]
        [Description("Automatisch unsicher zugeordnet")]
        [ShortHelp("Diese Buchung wurde automatisch zugeordnet, der Computer möchte die Korrektheit aber nicht garantieren.")]
        AutomatischUnsicher,

        [IconChar("\uF2DB")]
        [Brush("LightGreen")]
        [Description("Automatisch sicher zugeordnet")]
        [ShortHelp("Diese Buchung wurde automatisch zugeordnet, der Computer ist sich seiner Sache ziemlich sicher.")]
        AutomatischSicher,

        [IconChar("\uF144")]
        [Brush("Green")]
        [Description("Automatisch verbucht")]
        [ShortHelp("Diese Buchung wurde automatisch zugeordnet und wird auch gleich verbucht.")]
        AutomatischBuchen,

        /// <summary>
        /// Manuell shares LightGreen with AutomatischSicher, so only the icon tells these two
        /// apart.
        /// </summary>
        [IconChar("\uF256")]
        [Brush("LightGreen")]
        [Description("Manuell zugeordnet")]
        [ShortHelp("Diese Buchung wurde manuell zugeordnet.")]
        Manuell,
    }
}
