/*
 * Wraps a KontoModel as an auto-complete entry: its Nummer is the key, its Bezeichnung the name,
 * and the model itself the item.
 */
using Vallalia.Common.Ui.Interfaces;
using Vallalia.Workflow;

namespace vallalia.workflow3.ui.Models
{
    internal sealed class AutoCompleteSachkonto : IAutoCompleteItem
    {
        public AutoCompleteSachkonto(KontoModel konto)
        {
            _konto = konto;
        }

        public string Key => _konto.Nummer;
        public string Name => _konto.Bezeichnung;
        public object Item => _konto;

        private readonly KontoModel _konto;
    }
}
