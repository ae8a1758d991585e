/*
 * Provides a fixed catalogue of industry branches, each pairing a Nummer string with a display
 * Bezeichnung and an XBRLBranchen value. The constructor is private, so outside code gets
 * instances only through the two public static fields or through GetXbrlBranchen and
 * GetXbrlBranche, which look the entries up by Nummer.
 */
namespace Vallalia.Rechnungswesen.Xbrl
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Die XBRL Branche ist eine vereinfachte Darstellung einer XBRL Branche.
    /// </summary>
    [Serializable()]
    public sealed class XBRLBranche
    {
        /// <summary>
        /// Null Branche
        /// </summary>
        public static readonly XBRLBranche NullBranche = new XBRLBranche(string.Empty, string.Empty, XBRLBranchen.Undefiniert);

        /// <summary>
        /// Kerntaxonomie
        /// </summary>
        public static readonly XBRLBranche Kerntaxonomie = new XBRLBranche("10", "Kerntaxonomie", XBRLBranchen.Kerntaxonomie);

        /// <summary>
        /// These entries are reachable from outside only through the lookup methods. Kreditinstitut
        /// and Leasingunternehmen both carry XBRLBranchen.RKV, so Branche does not tell entries
        /// apart; the Nummer does.
        /// </summary>
        private static readonly XBRLBranche Kreditinstitut = new XBRLBranche("20", "Kreditinstitut", XBRLBranchen.RKV);
        private static readonly XBRLBranche Leasingunternehmen = new XBRLBranche("21", "Leasingunternehmen", XBRLBranchen.RKV);
        private static readonly XBRLBranche Versicherungsunternehmen = new XBRLBranche("30", "Versicherungsunternehmen", XBRLBranchen.RVV);
        private static readonly XBRLBranche Pflegeeinrichtung = new XBRLBranche("40", "Pflegeeinrichtung", XBRLBranchen.PBV);
        private static readonly XBRLBranche Krankenhaus = new XBRLBranche("50", "Krankenhaus", XBRLBranchen.KHBV);
        private static readonly XBRLBranche KommunalerEigenbetrieb = new XBRLBranche("60", "Kommunaler Eigenbetrieb", XBRLBranchen.EBV);
        private static readonly XBRLBranche Wohnungswirtschaft = new XBRLBranche("70", "Wohnungswirtschaft", XBRLBranchen.WUV);
        private static readonly XBRLBranche Verkehrsunternehmen = new XBRLBranche("80", "Verkehrsunternehmen", XBRLBranchen.VUV);
        private static readonly XBRLBranche LandUndForstwirtschaft = new XBRLBranche("90", "Land- und Forstwirtschaft", XBRLBranchen.LUF);

        private readonly string nummer;
        private readonly string bezeichnung;
        private readonly XBRLBranchen branche;

        /// <summary>
        /// Stores the values as given, without checks; it is called only by the static initializers
        /// of this class.
        /// </summary>
        private XBRLBranche(string nummer, string bezeichnung, XBRLBranchen branche)
        {
            this.nummer = nummer;
            this.bezeichnung = bezeichnung;
            this.branche = branche;
        }

        /// <summary>
        /// Nummer der Branche
        /// </summary>
        public string Nummer { get { return this.nummer; } }

        /// <summary>
        /// Bezeichnung
        /// </summary>
        public string Bezeichnung { get { return this.bezeichnung; } }

        /// <summary>
        /// Branche
        /// </summary>
        public XBRLBranchen Branche { get { return this.branche; } }

        /// <summary>
        /// String-Darstellungs des Objektes
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Text output shows the label, not the Nummer.
            return this.Bezeichnung;
        }

        /// <summary>
        /// Liefert alle XBRL Branchen
        /// </summary>
        /// <returns></returns>
        public static Dictionary<string, XBRLBranche> GetXbrlBranchen()
        {
            // Builds a new dictionary on every call, keyed by Nummer, so a caller may add or
            // remove entries without affecting other callers. It holds Kerntaxonomie and the nine
            // private branches. NullBranche is not included, so a lookup never returns it. Static
            // readonly fields are initialised in declaration order before any static method runs,
            // so no value here is null.
            return new Dictionary<string, XBRLBranche>()
            {
                {XBRLBranche.Kerntaxonomie.Nummer, XBRLBranche.Kerntaxonomie},
                {XBRLBranche.Kreditinstitut.Nummer, XBRLBranche.Kreditinstitut},
                {XBRLBranche.Leasingunternehmen.Nummer, XBRLBranche.Leasingunternehmen},
                {XBRLBranche.Versicherungsunternehmen.Nummer, XBRLBranche.Versicherungsunternehmen},
                {XBRLBranche.Pflegeeinrichtung.Nummer, XBRLBranche.Pflegeeinrichtung},
                {XBRLBranche.Krankenhaus.Nummer, XBRLBranche.Krankenhaus},
                {XBRLBranche.KommunalerEigenbetrieb.Nummer, XBRLBranche.KommunalerEigenbetrieb},
                {XBRLBranche.Wohnungswirtschaft.Nummer, XBRLBranche.Wohnungswirtschaft},
                {XBRLBranche.Verkehrsunternehmen.Nummer, XBRLBranche.Verkehrsunternehmen},
                {XBRLBranche.LandUndForstwirtschaft.Nummer, XBRLBranche.LandUndForstwirtschaft},
            };
        }

        /// <summary>
        /// Liefert eine Branche für die Nummer oder null
        /// </summary>
        /// <param name="nummer">Nummer</param>
        /// <returns></returns>
        public static XBRLBranche GetXbrlBranche(string nummer)
        {
            // result stays null when the Nummer is not in the table, and the method returns that
            // null.
            XBRLBranche result;
            // The whole dictionary is rebuilt on each lookup. A null nummer makes
            // Dictionary.TryGetValue throw ArgumentNullException rather than return null.
            XBRLBranche.GetXbrlBranchen().TryGetValue(nummer, out result);
            return result;
        }
    }
}
