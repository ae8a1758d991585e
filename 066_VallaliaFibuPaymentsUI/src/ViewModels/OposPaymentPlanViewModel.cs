/*
 * Window view model whose overridden column-name indexer returns null for every name.
 */
using Vallalia.Core.UI.Framework;

namespace Vallalia.Fibu.Payments.UI.ViewModels
{
    internal class OposPaymentPlanViewModel : WindowViewModelBase
    {
        public override string this[string columnName] => null;
    }
}
