/*
 * Wraps a Steuerschluessel for autocomplete lists, fixing the tax data that applies when the model
 * is built.
 */
using System;
using Vallalia.Common.OsTools.Reflection;
using Vallalia.Common.Ui.Interfaces;
using Vallalia.Rechnungswesen;

namespace vallalia.workflow3.ui.Models
{
    public sealed class SteuerschluesselModel : IAutoCompleteItem
    {
        private readonly Steuerschluesseldaten _daten;
        private string _art;

        public SteuerschluesselModel(Steuerschluessel steuerschluessel)
        {
            Steuerschluessel = steuerschluessel;
            // FindDaten is called once with DateTime.Now, so Satz and Name reflect construction
            // time, not the time they are read.
            _daten = steuerschluessel.FindDaten(DateTime.Now);
        }

        public long Id => Steuerschluessel.Id;
        public Steuerschluessel Steuerschluessel { get; }
        public decimal Satz => _daten.Steuersatz;
        /// <summary>
        /// Art is computed on first read and then cached in _art.
        /// </summary>
        public string Art => _art ?? (_art = Steuerschluessel.Steuerbereich.Description());
        public string Name => _daten.Bezeichnung;
        /// <summary>
        /// Key is the key's Nummer as text.
        /// </summary>
        public string Key => Steuerschluessel.Nummer.ToString();
        public object Item => this;
    }
}
