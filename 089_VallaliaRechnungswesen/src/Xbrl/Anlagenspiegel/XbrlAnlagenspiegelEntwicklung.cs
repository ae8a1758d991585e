using System;
using System.Globalization;

namespace Vallalia.Rechnungswesen.Xbrl.Anlagenspiegel
{
    /// <summary>
    /// Eine Wertentwicklung (Spalte) einer Anlagenspiegel-Tabelle, z.B. "AK/HK Zugang".
    /// </summary>
    /// <remarks>
    /// Geschrieben nach den Aufrufern (XbrlAnlagenspiegelTabelleBrutto/-BankImma, XbrlAnlagenspiegelPositionWg,
    /// vallalia.anlag). Bedeutung der drei Schalter des Konstruktors (Vermutung aus den Aufrufern):
    /// berechnete Summenspalte (nur lesen), Querrechnung prüfen, Mussfeld.
    /// </remarks>
    [Serializable]
    public sealed class XbrlAnlagenspiegelEntwicklung
    {
        /// <summary>
        /// Initialisiert eine neue Wertentwicklung.
        /// </summary>
        /// <param name="tabelle">Die Tabelle, zu der die Spalte gehört.</param>
        /// <param name="key">Der XBRL-Knoten der Wertentwicklung.</param>
        /// <param name="caption">Die Spaltenüberschrift.</param>
        /// <param name="readOnly">Wahr bei berechneten Summenspalten (Buchwert, Summe AfA).</param>
        /// <param name="checkCalculationErrors">Wahr, wenn Abweichungen zur Querrechnung gemeldet werden.</param>
        /// <param name="isRequired">Wahr bei Mussfeldern.</param>
        internal XbrlAnlagenspiegelEntwicklung(XbrlAnlagenspiegelTabelle tabelle, XBRLName key, string caption,
                                               bool readOnly, bool checkCalculationErrors, bool isRequired)
        {
            if (tabelle == null)
                throw new ArgumentNullException(nameof(tabelle));
            if (key == null)
                throw new ArgumentNullException(nameof(key));

            this.Tabelle = tabelle;
            this.Key = key;
            this.Caption = caption;
            this.ReadOnly = readOnly;
            this.CheckCalculationErrors = checkCalculationErrors;
            this.IsRequired = isRequired;
        }

        /// <summary>Die Tabelle, zu der die Spalte gehört.</summary>
        public XbrlAnlagenspiegelTabelle Tabelle { get; }

        /// <summary>Der XBRL-Knoten der Wertentwicklung.</summary>
        public XBRLName Key { get; }

        /// <summary>Die Spaltenüberschrift.</summary>
        public string Caption { get; }

        /// <summary>Wahr bei berechneten Summenspalten.</summary>
        public bool ReadOnly { get; }

        /// <summary>Wahr, wenn Abweichungen zwischen Eingabe und Querrechnung gemeldet werden.</summary>
        public bool CheckCalculationErrors { get; }

        /// <summary>Wahr bei Mussfeldern.</summary>
        public bool IsRequired { get; }

        /// <summary>Die Gruppe (Block) der Spalte in der Anzeige; 0 = noch keiner Gruppe zugeordnet.</summary>
        public ushort InternalGroup { get; set; }

        /// <summary>Die Aggregationsregel des XBRL-Knotens.</summary>
        public XBRLAggregationRules AggregationRule => this.Key.AggregationRule;

        /// <summary>Wahr bei Textspalten (Erläuterungen, Begründungen).</summary>
        public bool IsText => this.Key.DataType == XBRLTypes.String;

        /// <summary>Die Spaltenüberschrift in der Sprache; ohne eigene Überschrift die Bezeichnung des Knotens.</summary>
        public string GetCaption(CultureInfo languageCulture)
        {
            if (!string.IsNullOrEmpty(this.Caption))
                return this.Caption;
            return this.Key.GetBezeichnung(languageCulture);
        }

        public override string ToString()
        {
            return this.Caption ?? this.Key.NameOriginal;
        }
    }
}
