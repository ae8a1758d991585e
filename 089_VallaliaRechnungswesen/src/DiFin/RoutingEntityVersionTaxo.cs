using System;

namespace Vallalia.Rechnungswesen.DiFin
{
    /// <summary>
    /// Beschreibt die Taxonomie Informationen für ein Empfänger.
    /// </summary>
    [Serializable]
    public sealed class RoutingEntityVersionTaxo
    {        
        /// <summary>
        /// Initialisiert eine neue Instanz der RoutingEntityVersionTaxo Klasse.
        /// </summary>
        /// <param name="entityVersion">Das übergeordnete Element.</param>
        public RoutingEntityVersionTaxo(RoutingEntityVersion entityVersion)
        {
            // A null parent is rejected, so EntityVersion is never null.
            EntityVersion = entityVersion ?? throw new ArgumentNullException(nameof(entityVersion));
        }

        /// <summary>
        /// Holt oder setzt die GültigAb Datum.
        /// </summary>
        public DateTime GueltigAb { get; set; }

        /// <summary>
        /// Holt oder setzt die GültigBis Datum.
        /// </summary>
        public DateTime GueltigBis { get; set; }

        /// <summary>
        /// Holt oder setzt den Taxonomiedateinamen.
        /// </summary>
        public string TaxoName { get; set; }

        /// <summary>
        /// Holt oder setzt den internen Versionsnummer.
        /// </summary>
        public EBilanzVersionen InternVersion { get; set; }

        /// <summary>
        /// Holt oder setzt, ob die Interne Taxonomie eine GCD für eine EÜR ist.
        /// </summary>
        public bool InternVersionIsEUER { get; set; }

        /// <summary>
        /// Holt das übergeordnete Element.
        /// </summary>
        public RoutingEntityVersion EntityVersion { get; }
    }
}
