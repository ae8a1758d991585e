/*
 * Contract for a Personenkonto edit dialog that applies its current Bankverbindung.
 */
namespace DrariRia.UI.Views
{
    public interface IPersonenkontoEditDialog
    {
        void ApplyingCurrentBankverbindung();
    }
}
