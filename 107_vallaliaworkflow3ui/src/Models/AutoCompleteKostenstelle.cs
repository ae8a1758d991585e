/*
 * Wraps a Kostenstelle as an autocomplete entry, exposing its number as the key, its Bezeichnung
 * as the name and the wrapped object as the item.
 */
namespace vallalia.workflow3.ui.Models
{
    internal sealed class AutoCompleteKostenstelle : Vallalia.Common.Ui.Interfaces.IAutoCompleteItem
    {
        #region Private Fields

        private readonly Vallalia.Rechnungswesen.Kostenstelle _kostenstelle;

        #endregion Private Fields

        #region Public Constructors

        public AutoCompleteKostenstelle(Vallalia.Rechnungswesen.Kostenstelle kostenstelle)
        {
            _kostenstelle = kostenstelle;
        }

        #endregion Public Constructors

        #region Public Properties

        public string Key
        {
            // The number is turned into text because the providers match Key with string equality,
            // StartsWith and Contains; for example, number 4711 becomes "4711", so typing "47"
            // finds it by prefix.
            get { return _kostenstelle.Nummer.ToString(); }
        }

        public string Name
        {
            get { return _kostenstelle.Bezeichnung; }
        }

        public object Item
        {
            get { return _kostenstelle; }
        }

        #endregion Public Properties
    }
}
