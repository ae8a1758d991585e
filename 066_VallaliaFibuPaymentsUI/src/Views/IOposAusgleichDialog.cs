namespace Vallalia.Fibu.Payments.UI.Views
{
    /// <summary>
    /// What the OPOS settlement view model asks of its dialog: put the focus into the grid after a
    /// load or on the selected row after a move. Written from OposAusgleichDialog,
    /// which implements it.
    /// </summary>
    internal interface IOposAusgleichDialog
    {
        void ValidateDataGridFocus(int count);

        void FocusDataGridSelectedItem();
    }
}
