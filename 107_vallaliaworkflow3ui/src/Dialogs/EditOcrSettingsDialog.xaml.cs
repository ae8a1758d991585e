/*
 * Edits the OCR settings of an OcrManagerModel. The dialog closes with a positive result only once
 * every regex list entry passes its editor's test and the model saves; Escape cancels and Return
 * confirms.
 */
using System.Linq;
using System.Windows;
using System.Windows.Input;
using vallalia.workflow3.ui.Controls;
using vallalia.workflow3.ui.Ocr;
using Vallalia.Common.Ui;

namespace vallalia.workflow3.ui.Dialogs;

///<summary>   Interaktionslogik für EditOcrSettingsDialog.xaml. </summary>
internal sealed partial class EditOcrSettingsDialog
{
    ///<summary>   Der Konstruktor. </summary>
    /// <param name="ocrManagerModel">   Modell des Ocr Managers. </param>
    public EditOcrSettingsDialog(OcrManagerModel ocrManagerModel)
    {
        InitializeComponent();
        Title = "Automatische Texterkennung Einstellungen";
        DataContext = ocrManagerModel;
    }

    protected override void OnPreviewKeyDown(KeyEventArgs e)
    {
        if (e.Key == Key.Return || e.Key == Key.Return)
        {
            e.Handled = true;
            Ok_Click(null, null);
        }
        else if (e.Key == Key.Escape)
        {
            e.Handled = true;
            Cancel_Click(null, null);
        }
        else
        {
            base.OnPreviewKeyDown(e);
        }
    }

    private void Cancel_Click(object sender, RoutedEventArgs e)
    {
        DialogResult = false;
        Close();
    }

    private void Ok_Click(object sender, RoutedEventArgs e)
    {
        // Alle editierten Listboxinhalte validieren.
        var validated = true;
        foreach (var editorControl in Regexes.Children.OfType<StringListEditorControl>())
        {
            foreach (var s in editorControl.Items)
            {
                // Test runs before the && so every entry is checked and can report its own error,
                // even after an earlier one has failed.
                validated = editorControl.Test(s) && validated;
            }
        }

        if (!validated)
        {
            // A single failed entry keeps the dialog open.
            return;
        }

        // Speichern
        if (DataContext is OcrManagerModel oem && !oem.Save())
        {
            // A failed Save returns here and leaves the dialog open; a data context that is not an
            // OcrManagerModel skips saving, and the dialog still closes with true.
            return;
        }

        // Dialog schließen
        DialogResult = true;
        Close();
    }
}
