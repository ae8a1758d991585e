/*
 * Internal contract for a Sachkonto edit dialog: applying a Bankverbindung and focusing the
 * NeueKontonummer textbox.
 */
namespace DrariRia.UI.Views
{
    internal interface ISachkontoEditDialog
    {
        bool ApplyingBankverbindung();
        void FocusNeueKontonummerTextbox();
    }
}
