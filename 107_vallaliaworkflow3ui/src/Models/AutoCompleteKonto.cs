/*
 * Wraps a KontoModel as an autocomplete entry: its Nummer is the key, its Bezeichnung the name,
 * and the model itself is the item that Fetch compares against.
 */
namespace vallalia.workflow3.ui.Models
{
    internal sealed class AutoCompleteKonto : Vallalia.Common.Ui.Interfaces.IAutoCompleteItem
    {
        #region Private Fields

        private readonly Vallalia.Workflow.KontoModel _konto;

        #endregion Private Fields

        #region Public Constructors

        public AutoCompleteKonto(Vallalia.Workflow.KontoModel konto)
        {
            _konto = konto;
        }

        #endregion Public Constructors

        #region Public Properties

        public string Key
        {
            // The raw Nummer string is used, so exact, prefix and substring key matching all work
            // on it directly.
            get { return _konto.Nummer; }
        }

        public string Name
        {
            get { return _konto.Bezeichnung; }
        }

        public object Item
        {
            get { return _konto; }
        }

        #endregion Public Properties
    }
}
