namespace Vallalia.Stamm {
    using System;
    using System.Collections.Generic;
    using System.Data.Common;

    using Vallalia.ComponentModel;
    using Vallalia.Data;
    using Vallalia.DBPersistence;
    using Vallalia.Stamm.Models;

    /// <summary>
    /// Eine Liste der Selektionsarten von Adressen, die häufig benutzt werden.
    /// </summary>
    [Serializable]
    public class AdressenSelektionen : BindingListView<AdressenSelektion> {
        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="AdressenSelektionen"/>-Klasse.
        /// </summary>
        public AdressenSelektionen() : base() {}

        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="AdressenSelektionen"/>-Klasse.
        /// </summary>
        /// <param name="items">Die Selektionsarten.</param>
        public AdressenSelektionen(List<AdressenSelektion> items) : base(items) {}

        /// <summary>
        /// Lädt die Selektionsarten aus der DB.
        /// </summary>
        /// <param name="adr">Die DB-Verbindung die zum Laden der Selektionen verwendet wird.</param>
        [Obsolete("AdressenSelektionManager verwenden.")]
        public AdressenSelektionen(DbConnection adr)
            : this(new List<AdressenSelektion>(AdressenSelektionManager.LoadSelektionen<AdressenSelektion>((VallaliaDbConnection)adr)))
        {
        }

        /// <summary>
        /// Versucht eine Selektionsart aus der Liste zu finden.
        /// </summary>
        /// <param name="nummer">Die Nummer der gesuchten Selektionsart.</param>
        /// <param name="selektion">Die gefundene Selektionsart.</param>
        /// <returns><see langword="true"/>, eine Selektionsart mit der angegebenen Nummer gefunden wird, ansonsten
        /// <see langword="false"/>.</returns>
        [CLSCompliant(false)]
        public bool TryGetSelection(uint nummer, out AdressenSelektion selektion) {
            // A linear search that returns the first match, or null and false when no entry has
            // that number.
            selektion = this.List.Find(sel => sel.Nummer == nummer);
            return selektion != null;
        }
    }
}
