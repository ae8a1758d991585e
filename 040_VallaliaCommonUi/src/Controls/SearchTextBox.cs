namespace Vallalia.Common.Ui.Controls
{
    /// <summary>
    ///     Eingabefeld für Suchbegriffe (Schnellfilter) mit dem Hinweistext der TextBoxExt.
    /// </summary>
    public class SearchTextBox : TextBoxExt
    {
    }
}
