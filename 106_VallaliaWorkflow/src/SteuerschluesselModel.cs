using System;
using Vallalia.Common.OsTools.Reflection;
using Vallalia.Common.Ui.Interfaces;
using Vallalia.Rechnungswesen;

namespace Vallalia.Workflow
{
    /// <summary>
    /// Repräsentiert ein <see cref="Steuerschluessel"/>-Objekt für die Verwendung
    /// mit UI-Controls, z. B. in einer DataGrid-Zelle.
    /// </summary>
    public sealed class SteuerschluesselModel : IAutoCompleteItem
    {
        private readonly ISteuerschluesseldaten _daten;
        private string _art;

        public SteuerschluesselModel(long kontenplanId, Steuerschluessel steuerschluessel)
        {
            this.Steuerschluessel = steuerschluessel ?? throw new ArgumentNullException(nameof(steuerschluessel));
            // The tax data is picked once, for the current date and chart of accounts. Rate and
            // name then stay fixed for the life of this object.
            _daten = steuerschluessel.FindDatenWithPlanId(DateTime.Now, kontenplanId);
        }

        /// <summary>
        /// Die Id des Steuerschlüssels
        /// </summary>
        public long Id => this.Steuerschluessel.Id;

        /// <summary>
        /// Enthält das zu Grunde liegende <see cref="Steuerschluessel"/>-Objekt.
        /// </summary>
        public Steuerschluessel Steuerschluessel { get; }

        public decimal Satz
        {
            get => this._daten.Steuersatz;
        }

        /// <summary>
        /// The description is computed on first access and cached, because the tax data never
        /// changes afterwards.
        /// </summary>
        public string Art => this._art ?? (this._art = this._daten.Steuerbereich.Description());

        public string Name => this._daten.Bezeichnung;

        /// <see cref="IAutoCompleteItem.Key"/>
        public string Key => this.Steuerschluessel.Nummer.ToString();

        /// <summary>
        /// The autocomplete item is the model itself.
        /// </summary>
        public object Item => this;
    }
}
