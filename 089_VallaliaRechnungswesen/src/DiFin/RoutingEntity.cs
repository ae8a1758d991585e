using System;
using System.Collections.Generic;
using System.Linq;

namespace Vallalia.Rechnungswesen.DiFin
{
    /// <summary>
    /// Beschreibt eine Routing Eintragung eines Empfängers.
    /// </summary>
    [Serializable]
    public sealed class RoutingEntity
    {
        /// <summary>
        /// Initialisiert eine neue Instanz der RoutingEntity Klasse.
        /// </summary>
        public RoutingEntity()
        {
            // Starts as an empty list; Versions has no setter, so callers fill this list rather
            // than replace it.
            Versions = new List<RoutingEntityVersion>();
        }
        
        /// <summary>
        /// Holt oder setzt, ob ein Testrouting angefordert wird.
        /// </summary>
        public bool IsTest { get; set; }

        /// <summary>
        /// Holt oder setzt das Gültige ab Datum.
        /// </summary>
        public DateTime GueltigAb { get; set; }

        /// <summary>
        /// Holt oder setzt das Gültige bis Datum.
        /// </summary>
        public DateTime GueltigBis { get; set; }

        /// <summary>
        /// Holt oder setzt den BLZ.
        /// </summary>
        public string BLZ { get; set; }

        /// <summary>
        /// Holt oder setzt der BIC.
        /// </summary>
        public string BIC { get; set; }

        /// <summary>
        /// Holt oder setzt die Kontakt Mail.
        /// </summary>
        public string KontaktMail { get; set; }

        /// <summary>
        /// Holt oder setzt die Kontakt Telefonnummer.
        /// </summary>
        public string KontaktTelefon { get; set; }

        /// <summary>
        /// Holt oder setzt die IFPId.
        /// </summary>
        public string IFPId { get; set; }

        /// <summary>
        /// Holt die Routingversionen.
        /// </summary>
        public List<RoutingEntityVersion> Versions { get; }

        /// <summary>
        /// Sucht die für das Unternehmen Version Informationen zur Taxonomie heraus, welche auch mit den Routingvorgaben übereinstimmen.
        /// </summary>
        /// <param name="stichtag">Der Stichtag auf den geprüft wird.</param>
        /// <param name="isEUER">True, wenn EUR, False immer AV/GV.</param>
        /// <param name="version">Die Versionsnummer der internen Vallalia Taxonomie.</param>
        public RoutingEntityVersionTaxo SearchTaxo(DateTime stichtag, bool isEUER,
            EBilanzVersionen version)
        {
            // Stichtag checks stay active on this overload.
            return SearchTaxo(stichtag, isEUER, version, false);
        }

        /// <summary>
        /// Sucht die für das Unternehmen Version Informationen zur Taxonomie heraus, welche auch mit den Routingvorgaben übereinstimmen.
        /// </summary>
        /// <param name="stichtag">Der Stichtag auf den geprüft wird.</param>
        /// <param name="isEUER">True, wenn EUR, False immer AV/GV.</param>
        /// <param name="version">Die Versionsnummer der internen Vallalia Taxonomie.</param>
        /// <param name="ignoreStichtag">Ignoriert Stichtagsprüfungen.</param>
        public RoutingEntityVersionTaxo SearchTaxo(DateTime stichtag, bool isEUER,
            EBilanzVersionen version, bool ignoreStichtag)
        {
            // The recipient must be valid on the Stichtag; GueltigBis equal to DateTime.MinValue
            // means open-ended. For example GueltigAb 01.01.2020 with no end date matches any
            // Stichtag from that day on.
            if (ignoreStichtag || (GueltigAb <= stichtag
                && (GueltigBis == DateTime.MinValue || GueltigBis >= stichtag)))
            {
                // Flattens the taxonomies of all versions and returns the first match in list
                // order, so the order of Versions and Taxonomien decides between overlapping
                // entries.
                return Versions.Select(x => x.Taxonomien)
                    .SelectMany(x => x).FirstOrDefault(x => x.InternVersionIsEUER == isEUER
                                                       && x.InternVersion == version
                                                       && (ignoreStichtag || (x.GueltigAb <= stichtag
                                                           && (x.GueltigBis == DateTime.MinValue || x.GueltigBis >= stichtag))));
            }

            // Also returned when the entity is valid but no taxonomy matches, because
            // FirstOrDefault yields null.
            return null;
        }
    }
}
