/*
 * Holds a sum outside change tracking: setting it neither sets Changed nor raises PropertyChanged.
 */
namespace Vallalia.Rechnungswesen
{
    using Vallalia.DataAccess;

    public partial class ClearingTransaction : BaseObject
    {
        public decimal TransactionSum { get; set; }
    }
}
