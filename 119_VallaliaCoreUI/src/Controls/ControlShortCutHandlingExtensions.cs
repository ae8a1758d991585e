namespace Vallalia.Core.UI.Controls
{
    using System.Windows.Controls;
    using System.Windows.Input;



    /// <summary>Diese Klasse enthält u. a. Routinen zur Tastatursteuerung für das Ausfüllen von Formularfeldern
    ///   ,die mit einer Eingabemaske mittels "Formatted String" vom Typ "Betrag", "Menge", "Date", "Time" oder "Konto" ausgestattet sind.
    /// </summary>
    internal static partial class ControlShortCutHandlingExtensions
    {


        internal static void KeyHandlingControl(this Control control, System.Windows.Input.KeyEventArgs e)
        {
            // Editing, caret-movement and Escape keys never reach the field handlers, so deleting,
            // navigating and cancelling keep their default behavior.
            if ((e.Key != Key.Delete && e.Key != Key.Back && e.Key != Key.Left && e.Key != Key.Right && e.Key != Key.Home && e.Key != Key.End)
                && (e.Key != Key.Escape))
            {
                // Only fields whose format type is one of the five listed get shortcut handling;
                // any other type is ignored.
                FormatType formatType = control.GetFormatType();
                if (formatType == FormatType.Menge)
                {
                    control.KeyHandlingMenge(e);
                }
                else if (formatType == FormatType.Betrag)
                {
                    control.KeyHandlingBetrag(e);
                }
                else if (formatType == FormatType.Konto)
                {
                    control.KeyHandlingKonto(e);
                }
                else if (formatType == FormatType.Date)
                {
                    control.KeyHandlingDate(e);
                }
                else if (formatType == FormatType.Time)
                {
                    control.KeyHandlingTime(e);
                }
            }
        }

    }
}
