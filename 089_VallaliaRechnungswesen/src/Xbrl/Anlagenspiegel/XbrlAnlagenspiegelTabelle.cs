using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Vallalia.Rechnungswesen.Xbrl.Anlagenspiegel
{
    /// <summary>
    /// Stellt eine Tabelle im Kontext eines Anlagenspiegels bereit: die Positionen (Zeilen) mit ihren
    /// Wirtschaftsgütern und die Wertentwicklungen (Spalten).
    /// </summary>
    /// <remarks>
    /// Geschrieben nach den Aufrufern (XbrlAnlagenspiegelTabelleBrutto/-BankImma, XbrlAnlagenspiegelPosition,
    /// XbrlAnlagenspiegelPositionWg, vallalia.anlag). Die Querrechnung folgt den Aggregationsregeln der Taxonomie.
    /// </remarks>
    [Serializable]
    public abstract class XbrlAnlagenspiegelTabelle
    {
        private readonly List<XbrlAnlagenspiegelPosition> positionen = new List<XbrlAnlagenspiegelPosition>();
        private readonly ReadOnlyCollection<XbrlAnlagenspiegelEntwicklung> entwicklungen;

        /// <summary>
        /// Initialisiert eine neue Tabelle.
        /// </summary>
        /// <param name="keyList">Die Namensliste (Taxonomie).</param>
        /// <param name="keyTabelleNameOriginal">NameOriginal des Hypercubes der Tabelle.</param>
        /// <param name="category">Die Kategorie der Bilanz.</param>
        /// <param name="buchungstyp">Der Buchungstyp (StB, HB1, HB2, MicroBil).</param>
        /// <param name="buchungstypText">Ggf. Text zum Buchungstyp.</param>
        protected XbrlAnlagenspiegelTabelle(XBRLNames keyList, string keyTabelleNameOriginal, XBRLCategoryTypes category,
                                            BuchungBilanzTypen buchungstyp, string buchungstypText)
        {
            if (keyList == null)
                throw new ArgumentNullException(nameof(keyList));

            this.KeyList = keyList;
            this.Category = category;
            this.Buchungstyp = buchungstyp;
            this.BuchungstypText = buchungstypText;
            this.KeyTabelle = FindKey(keyList, keyTabelleNameOriginal, category);
            this.KeyPositionen = FindKey(keyList, this.KeyPositionenNameOriginal, category);
            this.KeyWertentwicklung = FindKey(keyList, this.KeyWertentwicklungNameOriginal, category);
            this.ColumnViewTypeManual = new List<XbrlAnlagenspiegelEntwicklung>();

            List<XbrlAnlagenspiegelEntwicklung> entw = this.KeyWertentwicklung != null
                ? this.InitializeCreateEntwicklungen()
                : new List<XbrlAnlagenspiegelEntwicklung>();
            this.entwicklungen = entw.AsReadOnly();
        }

        /// <summary>
        /// Erstellt die Tabelle des Anlagenspiegels für die Kategorie: Banken (FI) die Tabelle der Sach- und
        /// immateriellen Anlagen, sonst die Bruttotabelle. Null, wenn die Taxonomie die Tabelle nicht kennt.
        /// </summary>
        public static XbrlAnlagenspiegelTabelle CreateAnlagenspiegel(XBRLNames names, XBRLCategoryTypes category,
                                                                     BuchungBilanzTypen buchungstyp, string buchungstypText)
        {
            if (names == null)
                throw new ArgumentNullException(nameof(names));

            XbrlAnlagenspiegelTabelle tabelle;
            if (category == XBRLCategoryTypes.FI)
                tabelle = new XbrlAnlagenspiegelTabelleBankImma(names, category, buchungstyp, buchungstypText);
            else
                tabelle = new XbrlAnlagenspiegelTabelleBrutto(names, category, buchungstyp, buchungstypText);

            if (tabelle.KeyTabelle == null || tabelle.KeyPositionen == null || tabelle.KeyWertentwicklung == null)
                return null;
            return tabelle;
        }

        /// <summary>Gibt den NameOriginal-Wert des Keys an, über den die Positionen der Tabelle identifiziert werden.</summary>
        protected abstract string KeyPositionenNameOriginal { get; }

        /// <summary>Gibt den NameOriginal-Wert des Keys des Bezeichners der Wertentwicklung der Tabelle an.</summary>
        protected abstract string KeyWertentwicklungNameOriginal { get; }

        /// <summary>Erstellt die Spalten (Wertentwicklungen) in Anzeigereihenfolge; nur aus dem Konstruktor.</summary>
        protected abstract List<XbrlAnlagenspiegelEntwicklung> InitializeCreateEntwicklungen();

        /// <summary>Die Namensliste (Taxonomie).</summary>
        public XBRLNames KeyList { get; }

        /// <summary>Die Kategorie der Bilanz.</summary>
        public XBRLCategoryTypes Category { get; }

        /// <summary>Der Buchungstyp.</summary>
        public BuchungBilanzTypen Buchungstyp { get; }

        /// <summary>Ggf. Text zum Buchungstyp.</summary>
        public string BuchungstypText { get; }

        /// <summary>Der Hypercube der Tabelle.</summary>
        public XBRLName KeyTabelle { get; }

        /// <summary>Der Knoten, unter dem die Positionen stehen.</summary>
        public XBRLName KeyPositionen { get; }

        /// <summary>Der Knoten, unter dem die Wertentwicklungen stehen.</summary>
        public XBRLName KeyWertentwicklung { get; }

        /// <summary>
        /// Der Wert der Dimension, unter der die Werte in den XML-Kontext geschrieben werden. Die Taxonomie-Namen
        /// dafür stehen nicht im ersten Commit: bis dahin der Knoten der Wertentwicklung.
        /// </summary>
        public XBRLName KeyWertSteuerbilanz => this.KeyWertentwicklung;

        /// <summary>
        /// Die Dimension, unter der <see cref="KeyWertSteuerbilanz"/> in den XML-Kontext geschrieben wird. Der
        /// Taxonomie-Name steht nicht im ersten Commit: bis dahin wie dort der Knoten der Wertentwicklung.
        /// </summary>
        public XBRLName KeyWert => this.KeyWertentwicklung;

        /// <summary>AK/HK zum Anfang der Periode.</summary>
        public XbrlAnlagenspiegelEntwicklung EntwAKHKAnfang { get; protected set; }

        /// <summary>kum. AfA zum Anfang der Periode.</summary>
        public XbrlAnlagenspiegelEntwicklung EntwKumAfaAnfang { get; protected set; }

        /// <summary>Buchwert zum Ende der Vorperiode.</summary>
        public XbrlAnlagenspiegelEntwicklung EntwBuchwertEndeVj { get; protected set; }

        /// <summary>Die Wertentwicklungen (Spalten) in Anzeigereihenfolge.</summary>
        public ReadOnlyCollection<XbrlAnlagenspiegelEntwicklung> Entwicklungen => this.entwicklungen;

        /// <summary>Die Positionen (Zeilen); erst nach <see cref="Initialize"/> gefüllt.</summary>
        public ReadOnlyCollection<XbrlAnlagenspiegelPosition> Positionen => this.positionen.AsReadOnly();

        /// <summary>Wahr, wenn die Positionen erstellt sind.</summary>
        public bool IsInitialize { get; private set; }

        /// <summary>Wahr, wenn sich Werte seit dem Laden geändert haben.</summary>
        public bool ChangedDatas { get; set; }

        /// <summary>Berechnung durch vallalia.anlag oder manuelle Eingaben.</summary>
        public XbrlAnlagenspiegelCalculationTypes CalculationType { get; set; }

        /// <summary>Die angezeigten Spalten.</summary>
        public XbrlAnlagenspiegelColumnViewTypes ColumnViewType { get; set; }

        /// <summary>Die selbst gewählten Spalten (bei <see cref="XbrlAnlagenspiegelColumnViewTypes.Manual"/>).</summary>
        public List<XbrlAnlagenspiegelEntwicklung> ColumnViewTypeManual { get; }

        /// <summary>Die angezeigten Zeilen.</summary>
        public XbrlAnlagenspiegelRowViewTypes RowViewType { get; set; }

        /// <summary>
        /// Erstellt die Positionen: je Kind des Positionen-Knotens eine. Die Bilanzposition einer Position ist der
        /// gleichnamige Knoten außerhalb der Tabelle, sonst der Knoten selbst (Vermutung).
        /// </summary>
        public void Initialize()
        {
            this.positionen.Clear();
            if (this.KeyPositionen != null)
            {
                foreach (XBRLName keyAnlagenspiegel in this.KeyPositionen.GetFlatChilds())
                {
                    XBRLName keyBilanz = this.KeyList.FirstOrDefault(x => x != keyAnlagenspiegel
                                                                          && x.NameOriginal == keyAnlagenspiegel.NameOriginal
                                                                          && (x.IsBereichBilanz || x.IsBereichGuv))
                                         ?? keyAnlagenspiegel;
                    this.positionen.Add(new XbrlAnlagenspiegelPosition(this, keyBilanz, keyAnlagenspiegel));
                }
            }
            this.IsInitialize = true;
        }

        /// <summary>Sucht die Spalte zum XBRL-Knoten (gleicher NameOriginal); null, wenn es keine gibt.</summary>
        public XbrlAnlagenspiegelEntwicklung FindEntwicklung(XBRLName key)
        {
            if (key == null)
                return null;
            return this.entwicklungen.FirstOrDefault(x => x.Key == key)
                   ?? this.entwicklungen.FirstOrDefault(x => x.Key.NameOriginal == key.NameOriginal);
        }

        /// <summary>
        /// Querrechnung: für jede Spalte, die in der Taxonomie Ziel einer Aggregation ist, die Summe ihrer
        /// Quellspalten (Plus addiert, Minus zieht ab) je Wirtschaftsgut. Ohne einen Wert in den Quellen bleibt
        /// die Querrechnung leer.
        /// </summary>
        public void Calculation()
        {
            foreach (XbrlAnlagenspiegelPosition pos in this.positionen)
            {
                foreach (XbrlAnlagenspiegelPositionWg wg in pos.Wirtschaftsgueter)
                {
                    foreach (XbrlAnlagenspiegelEntwicklung ziel in this.entwicklungen)
                    {
                        if (ziel.IsText)
                            continue;

                        decimal? summe = null;
                        foreach (XBRLName quelle in ziel.Key.AggregationSources)
                        {
                            XbrlAnlagenspiegelEntwicklung entwQuelle = this.FindEntwicklung(quelle);
                            decimal? wert = entwQuelle != null ? wg.GetValue(entwQuelle) : null;
                            if (!wert.HasValue)
                                continue;
                            summe = (summe ?? 0m) + (quelle.AggregationRule == XBRLAggregationRules.Minus ? -wert.Value : wert.Value);
                        }
                        wg.SetValueCalculation(ziel, summe);
                    }
                }
            }
            this.ChangedDatas = true;
        }

        /// <summary>Wahr, wenn ein Wirtschaftsgut der Tabelle in der Spalte einen Wert hat.</summary>
        public bool HasEntwicklungValues(XbrlAnlagenspiegelEntwicklung entwicklung)
        {
            return this.positionen.SelectMany(x => x.Wirtschaftsgueter).Any(x => x.GetValue(entwicklung).HasValue);
        }

        /// <summary>Nimmt bei allen Werten die Markierung "vom Anwender eingegeben" zurück; die Werte bleiben.</summary>
        public void ClearUserEdits()
        {
            foreach (XbrlAnlagenspiegelPositionWg wg in this.positionen.SelectMany(x => x.Wirtschaftsgueter))
            {
                foreach (XbrlAnlagenspiegelEntwicklung entw in this.entwicklungen)
                {
                    if (wg.GetUserEdit(entw))
                        wg.SetValueInternal(entw, wg.GetValue(entw), false, false);
                }
            }
        }

        /// <summary>
        /// Die Positionen, die in den XML-Export gehen; mit <paramref name="onlyWithValues"/> nur die, in denen ein
        /// Wirtschaftsgut in einer Spalte einen Wert hat.
        /// </summary>
        public List<XbrlAnlagenspiegelPosition> GetXmlValuePositions(bool onlyWithValues)
        {
            return this.positionen.Where(p => !onlyWithValues
                                              || this.entwicklungen.Any(e => p.Wirtschaftsgueter.Any(w => w.GetValue(e).HasValue))).ToList();
        }

        /// <summary>
        /// Die Zellen des XML-Exports: je Position aus <see cref="GetXmlValuePositions"/> und Spalte die Summe der Werte
        /// ihrer Wirtschaftsgüter (leer, wenn keines einen Wert hat oder die Zelle immer leer ausgegeben wird).
        /// <paramref name="writeUnknown"/>: leere Zahlenzellen als 0 schreiben, wenn vallalia.anlag rechnet (Vermutung).
        /// </summary>
        public List<XmlValue> GetXmlValueValues(bool onlyWithValues, out bool writeUnknown)
        {
            writeUnknown = this.CalculationType == XbrlAnlagenspiegelCalculationTypes.Calculation;
            var result = new List<XmlValue>();
            foreach (XbrlAnlagenspiegelPosition position in this.GetXmlValuePositions(onlyWithValues))
            {
                foreach (XbrlAnlagenspiegelEntwicklung entwicklung in this.entwicklungen)
                {
                    decimal? summe = null;
                    if (!position.AlwaysNil(entwicklung))
                    {
                        foreach (XbrlAnlagenspiegelPositionWg wg in position.Wirtschaftsgueter)
                        {
                            decimal? wert = wg.GetValue(entwicklung);
                            if (wert.HasValue)
                                summe = (summe ?? 0m) + wert.Value;
                        }
                    }
                    result.Add(new XmlValue(position, entwicklung, summe, null));
                }
            }
            return result;
        }

        /// <summary>Eine Zelle des XML-Exports.</summary>
        public sealed class XmlValue
        {
            internal XmlValue(XbrlAnlagenspiegelPosition position, XbrlAnlagenspiegelEntwicklung entwicklung, decimal? valueNum, string valueText)
            {
                this.Position = position;
                this.Entwicklung = entwicklung;
                this.ValueNum = valueNum;
                this.ValueText = valueText;
            }

            public XbrlAnlagenspiegelPosition Position { get; }
            public XbrlAnlagenspiegelEntwicklung Entwicklung { get; }
            public decimal? ValueNum { get; }
            public string ValueText { get; }
        }

        /// <summary>Sucht einen Knoten über seinen NameOriginal, bevorzugt in der Kategorie.</summary>
        private static XBRLName FindKey(XBRLNames keyList, string nameOriginal, XBRLCategoryTypes category)
        {
            if (string.IsNullOrEmpty(nameOriginal))
                return null;
            return keyList.FirstOrDefault(x => x.NameOriginal == nameOriginal && x.CategoryType == category)
                   ?? keyList.FirstOrDefault(x => x.NameOriginal == nameOriginal);
        }
    }
}
