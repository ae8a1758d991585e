using System;
using System.Collections.Generic;

namespace Vallalia.Rechnungswesen.DiFin
{
    /// <summary>
    /// Beschreibt die Version eines Empfängers.
    /// </summary>
    [Serializable]
    public sealed class RoutingEntityVersion
    {
        /// <summary>
        /// Initialisiert eine neue Instanz der RoutingEntityVersion Klasse.
        /// </summary>
        /// <param name="entity">Das übergeordnete Element.</param>
        public RoutingEntityVersion(RoutingEntity entity)
        {
            // Every version keeps a reference back to its entity, so a null parent is rejected.
            Entity = entity ?? throw new ArgumentNullException(nameof(entity));
            // Starts as an empty list that RoutingEntity.SearchTaxo reads through Versions.
            Taxonomien = new List<RoutingEntityVersionTaxo>();
        }

        /// <summary>
        /// Holt oder setzt den Name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Holt oder setzt die Url des Taxonomie Baums.
        /// </summary>
        public string Url { get; set; }

        /// <summary>
        /// Holt oder setzt die Verarbeitungsart.
        /// </summary>
        public string Verarbeitungsart { get; set; }

        /// <summary>
        /// Holt die Taxonomien, die zu den Einträgen gelten.
        /// </summary>
        public List<RoutingEntityVersionTaxo> Taxonomien { get; }

        /// <summary>
        /// Holt das übergeordnete Element.
        /// </summary>
        public RoutingEntity Entity { get; }
    }
}
