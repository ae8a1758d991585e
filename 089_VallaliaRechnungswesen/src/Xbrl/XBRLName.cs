/*
 * Models one node of an XBRL taxonomy (a Rubrik) together with the metadata passed to its
 * constructor. Nodes are linked into two separate trees: the logical one (Parent, Childs) and the
 * XML one (XmlParent, XmlChilds), both built through the internal Add methods. Path, XmlPath,
 * AggregationSources and Bereich are computed on first read from those links and the owning
 * XBRLNames, then cached, so the trees should be complete before these are read. Boolean options
 * and the presence of the optional occurrence bounds are packed into one flags byte.
 */
namespace Vallalia.Rechnungswesen.Xbrl
{
    using Vallalia.Common;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Diagnostics;
    using System.Globalization;

    /// <summary>
    /// Eine XbrlName ist der Name einer Rubrik.
    /// </summary>
    [Serializable()]
    [DebuggerDisplay("{Name}")]
    public sealed class XBRLName
    {
        #region Private Fields

        /// <summary>
        /// Direct logical children in the order they were added. AddChild keeps this list and
        /// childsDict filled together.
        /// </summary>
        private readonly List<XBRLName> childs;
        /// <summary>
        /// Direct children in the XML tree. AddXmlChild puts each new child at the front, so this
        /// list is in reverse order of insertion.
        /// </summary>
        private readonly List<XBRLName> xmlChilds;
        /// <summary>
        /// Other categories this name also occurs in. AddCategoryToo keeps the node's own category
        /// and duplicates out of it.
        /// </summary>
        private readonly List<XBRLCategoryTypes> categoriesToo;
        /// <summary>
        /// Maps each direct child's NameOriginal to the child. Lookups by TryGetChildByNameOriginal
        /// go through it.
        /// </summary>
        private readonly Dictionary<string, XBRLName> childsDict;
        private readonly XbrlKeyIntern vallaliaIntern;
        /// <summary>
        /// Set only by the parent's AddChild. It stays null for a root node, which ends the upward
        /// walks in Path and Bereich.
        /// </summary>
        private XBRLName parent;
        private XBRLName xmlParent;
        /// <summary>
        /// The owning collection. AggregationSources and Bereich ask it for aggregation targets and
        /// section-start markers.
        /// </summary>
        private readonly XBRLNames namesList;
        private readonly XBRLCategoryTypes categoryType;
        private readonly XBRLSections sectionType;
        private readonly String name;
        private readonly String bezeichnungEnglisch;
        private readonly String bezeichnungDEstandard;
        private readonly int ebene;
        private readonly XBRLRequirements required;
        private readonly XBRLNotPermittedForFlags notPermittedFor;
        private readonly XBRLTypes dataType;
        private readonly XBRLItemTypes itemType;
        private readonly string nameOriginal;
        /// <summary>
        /// The raw value means nothing unless ValueFields.IsDefinedMinOccurences is set; the
        /// MinOccurences property combines both into a nullable.
        /// </summary>
        [Obsolete("Nicht direkt verwenden, über Eigenschaft gehen")]
        private int minOccurences;
        [Obsolete("Nicht direkt verwenden, über Eigenschaft gehen")]
        private int maxOccurences;
        private readonly XBRLAggregationRules aggregationRule;
        private readonly string aggregationTarget;
        private readonly XBRLPeriodTypes periodType;
        private readonly XBRLBalanceTypes balanceType;
        private readonly XBRLTypeOperatingResults typeOperatingResult;
        private readonly XBRLLegalForms legalForms;
        private readonly XBRLKindOfFinancialInstitutions kindOfFinancialInstitutions;
        private readonly XBRLBranchen branchen;
        private readonly DateTime fiscalValidSince;
        private readonly DateTime fiscalValidThrough;

        /// <summary>
        /// Not readonly: the internal Bezeichnung setter can replace it later, while
        /// bezeichnungDEstandard keeps the value it was given at construction.
        /// </summary>
        private String bezeichnung;

        /// <summary>
        /// null means not yet computed. Path fills it on first read and never recomputes it.
        /// </summary>
        private String path;
        private String xmlPath;

        /// <summary>
        /// null until AggregationSources is first read. After that it holds the sources or an empty
        /// list, never null again.
        /// </summary>
        private ReadOnlyCollection<XBRLName> aggregationSources;

        /// <summary>
        /// Basis Flags
        /// </summary>
        [Flags]
        private enum ValueFields : byte
        {
            /// <summary>
            /// Unbekannt
            /// </summary>
            None = 0,

            /// <summary>
            /// Erlaubt NULL
            /// </summary>
            Nillable = 1,

            /// <summary>
            /// Fallback-Position
            /// </summary>
            FallbackPosition = 2,

            /// <summary>
            /// Abstrakt?
            /// </summary>
            IsAbstract = 4,

            /// <summary>
            /// Minimum definiert?
            /// </summary>
            IsDefinedMinOccurences = 8,

            /// <summary>
            /// Maximum definiert?
            /// </summary>
            IsDefinedMaxOccurences = 16,
        }

        /// <summary>
        /// Holds the Nillable, FallbackPosition and IsAbstract flags, and the flags that say
        /// whether the Min and Max occurrence values are defined.
        /// </summary>
        private ValueFields valueFields = ValueFields.None;

        #endregion

        /// <summary>
        /// Copies the taxonomy metadata and turns the bool arguments into bits of valueFields. It
        /// does not link the node: parent, xmlParent and the child lists stay empty until the Add
        /// methods are called on other nodes.
        /// </summary>
        internal XBRLName(XBRLNames namesList, XBRLCategoryTypes categoryType, XBRLSections sectionType, String name,
            String bezeichnung, int ebene, XBRLRequirements required, bool nillable, XBRLNotPermittedForFlags notPermittedFor, bool fallbackPosition, XBRLTypes dataType,
            XBRLItemTypes itemType, String nameOriginal, Int32? minOccurences, Int32? maxOccurences, XBRLAggregationRules aggregationRule,
            XBRLPeriodTypes periodType, XBRLBalanceTypes balanceType, XBRLTypeOperatingResults typeOperatingResult, XBRLLegalForms legalForms,
            XBRLBranchen branchen, DateTime fiscalValidSince, DateTime fiscalValidThrough, XbrlKeyIntern vallaliaIntern, bool isAbstract,
            XBRLKindOfFinancialInstitutions kindOfFinancialInstitutions, String bezeichnungEnglisch, string bezeichnungDEstandard, string aggregationTarget)
        {
            this.childs = new List<XBRLName>();
            this.xmlChilds = new List<XBRLName>();
            this.categoriesToo = new List<XBRLCategoryTypes>();
            this.childsDict = new Dictionary<string, XBRLName>();

            this.namesList = namesList;
            this.categoryType = categoryType;
            this.sectionType = sectionType;
            this.name = name;
            this.bezeichnung = bezeichnung;
            this.ebene = ebene;
            this.required = required;

            if (nillable)
                this.valueFields |= ValueFields.Nillable;

            this.notPermittedFor = notPermittedFor;

            if (fallbackPosition)
                this.valueFields |= ValueFields.FallbackPosition;

            this.dataType = dataType;
            this.itemType = itemType;
            this.nameOriginal = nameOriginal;
            // Goes through the property setter, not the field, so a null bound leaves the defined
            // flag cleared and stores 0. A bound of 0 sets the flag, so MinOccurences later
            // returns 0 rather than null.
            this.MinOccurences = minOccurences;
            this.MaxOccurences = maxOccurences;
            this.aggregationRule = aggregationRule;
            this.periodType = periodType;
            this.balanceType = balanceType;
            this.typeOperatingResult = typeOperatingResult;
            this.legalForms = legalForms;
            this.branchen = branchen;
            this.fiscalValidSince = fiscalValidSince;
            this.fiscalValidThrough = fiscalValidThrough;

            // Vallalia Options pro Rubrik
            this.vallaliaIntern = vallaliaIntern;

            if (isAbstract)
                this.valueFields |= ValueFields.IsAbstract;

            this.kindOfFinancialInstitutions = kindOfFinancialInstitutions;
            this.bezeichnungEnglisch = bezeichnungEnglisch;
            // A null or empty standard label falls back to the Bezeichnung passed to this
            // constructor.
            this.bezeichnungDEstandard = String.IsNullOrEmpty(bezeichnungDEstandard) ? bezeichnung : bezeichnungDEstandard;
            this.aggregationTarget = aggregationTarget;
        }

        #region Public Properties

        /// <summary>
        /// Liste des Namen welche diese referenziert
        /// </summary>
        public XBRLNames NamesList
        {
            get { return this.namesList; }
        }

        /// <summary>
        /// Tatsächlicher Kategorietyp
        /// </summary>
        public XBRLCategoryTypes CategoryType
        {
            get { return this.categoryType; }
        }

        /// <summary>
        /// Part I-III Kategorie
        /// </summary>
        public XBRLSections SectionType
        {
            get { return this.sectionType; }
        }

        /// <summary>
        /// ID des Namen
        /// </summary>
        public String Name
        {
            get { return this.name; }
        }

        /// <summary>
        /// Bezeichnung des Feldes
        /// </summary>
        public String Bezeichnung
        {
            get { return this.bezeichnung; }
            internal set { this.bezeichnung = value; }
        }

        /// <summary>
        /// Englische Bezeichnung
        /// </summary>
        public String BezeichnungEnglisch
        {
            get { return this.bezeichnungEnglisch; }
        }

        /// <summary>
        /// Bezeichnung des Feldes: estandard
        /// </summary>
        public String BezeichnungDEstandard
        {
            get { return this.bezeichnungDEstandard; }
        }

        /// <summary>
        /// Ebene des Objektes
        /// </summary>
        public int Ebene
        {
            get { return this.ebene; }
        }

        /// <summary>
        /// Requirement des Feldes.
        /// </summary>
        public XBRLRequirements Required
        {
            get { return this.required; }
        }

        /// <summary>
        /// Nillable Feld?
        /// </summary>
        public Boolean Nillable
        {
            // Derived from the flags byte, as FallbackPosition and IsAbstract are below.
            get { return (this.valueFields & ValueFields.Nillable) != 0; }
        }

        /// <summary>
        /// Not Permited for
        /// </summary>
        public XBRLNotPermittedForFlags NotPermittedFor
        {
            get { return this.notPermittedFor; }
        }

        /// <summary>
        /// Fallback aktiv?
        /// </summary>
        public Boolean FallbackPosition
        {
            get { return (this.valueFields & ValueFields.FallbackPosition) != 0; }
        }

        /// <summary>
        /// Type des Feldes
        /// </summary>
        public XBRLTypes DataType
        {
            get { return this.dataType; }
        }

        /// <summary>
        /// Item Type des Feldes
        /// </summary>
        public XBRLItemTypes ItemType
        {
            get { return this.itemType; }
        }

        /// <summary>
        /// Übergeordneter Name
        /// </summary>
        public XBRLName Parent
        {
            get { return this.parent; }
        }

        /// <summary>
        /// Übergeordneter Name im XML
        /// </summary>
        public XBRLName XmlParent
        {
            get { return this.xmlParent; }
        }

        /// <summary>
        /// Orginal Name des Feldes
        /// </summary>
        public String NameOriginal
        {
            get { return this.nameOriginal; }
        }

        /// <summary>
        /// Pfad des Feldes, Schrägstrich (/) getrennt
        /// </summary>
        public String Path
        {
            get
            {
                // Computed once and cached. A node moved under a new parent after the first read
                // keeps its old path.
                if (this.path == null)
                {
                    this.path = String.Empty;

                    XBRLName parent = this.Parent;
                    while (parent != null)
                    {
                        this.path = parent.NameOriginal + Strings.PrependText(this.path, "/");
                        parent = parent.Parent;
                    }

                    this.path = Strings.AppendText(this.path, "/") + this.NameOriginal;
                }

                return this.path;
            }
        }

        /// <summary>
        /// Pfad des Feldes im Xml, String
        /// </summary>
        public String XmlPath
        {
            get
            {
                // Same method as Path, but it follows XmlParent, so the result reflects the XML
                // tree and may differ from Path.
                if (this.xmlPath == null)
                {
                    this.xmlPath = String.Empty;

                    XBRLName xmlparent = this.XmlParent;
                    while (xmlparent != null)
                    {
                        this.xmlPath = xmlparent.NameOriginal + Strings.PrependText(this.xmlPath, "/");
                        xmlparent = xmlparent.XmlParent;
                    }

                    this.xmlPath = Strings.AppendText(this.xmlPath, "/") + this.NameOriginal;
                }

                return this.xmlPath;
            }
        }

        /// <summary>
        /// Minimum
        /// </summary>
        public Int32? MinOccurences
        {
            // Returns null when the defined flag is clear, whatever value the field holds.
            get { return GetFieldValue(ValueFields.IsDefinedMinOccurences, this.minOccurences); }
            private set { SetFieldValue(ValueFields.IsDefinedMinOccurences, ref this.minOccurences, value); }
        }

        /// <summary>
        /// Maximum
        /// </summary>
        public Int32? MaxOccurences
        {
            get { return GetFieldValue(ValueFields.IsDefinedMaxOccurences, this.maxOccurences); }
            private set { SetFieldValue(ValueFields.IsDefinedMaxOccurences, ref this.maxOccurences, value); }
        }

        /// <summary>
        /// Aggregations-Regel des Feldes falls vorhanden
        /// </summary>
        public XBRLAggregationRules AggregationRule
        {
            get { return this.aggregationRule; }
        }

        /// <summary>
        /// Aggregationsziel für Summenfelder falls vorhanden.
        /// </summary>
        public string AggregationTarget
        {
            get { return this.aggregationTarget; }
        }

        /// <summary>
        /// Summenfelder, die auf das akutell vorhandene Feld verweisen falls vorhanden
        /// </summary>
        public ReadOnlyCollection<XBRLName> AggregationSources
        {
            get
            {
                if (this.aggregationSources != null)
                    return this.aggregationSources;

                // If the names list reports this NameOriginal as an aggregation target, the method
                // scans every name in the list once. Otherwise it caches an empty list without
                // scanning.
                if (this.NamesList.IsAggregationTarget(this.NameOriginal))
                {
                    List<XBRLName> sources = new List<XBRLName>();
                    foreach (XBRLName name in this.NamesList)
                    {
                        // A source must share this node's section and category, have an
                        // aggregation rule other than None, and name this node's NameOriginal as
                        // its AggregationTarget.
                        if (name.SectionType == this.SectionType &&
                            name.CategoryType == this.CategoryType &&
                            name.AggregationRule != XBRLAggregationRules.None &&
                            !String.IsNullOrEmpty(name.AggregationTarget) &&
                            this.NameOriginal == name.AggregationTarget)
                        {
                            sources.Add(name);
                        }
                    }

                    // Cached, so names whose AggregationTarget points here but are added to
                    // NamesList after this read are not picked up.
                    this.aggregationSources = sources.AsReadOnly();
                }
                else
                    this.aggregationSources = new List<XBRLName>().AsReadOnly();

                return this.aggregationSources;
            }
        }

        /// <summary>
        /// Zeitraum-Bezug des Feldes falls vorhanden
        /// </summary>
        public XBRLPeriodTypes PeriodType
        {
            get { return this.periodType; }
        }

        /// <summary>
        /// Zeitpunkt-Bezug des Feldes falls vorhanden
        /// </summary>
        public XBRLBalanceTypes BalanceType
        {
            get { return this.balanceType; }
        }

        /// <summary>
        /// Ergebnis des Betriebs bzgl des Feldes falls vorhanden
        /// </summary>
        public XBRLTypeOperatingResults TypeOperatingResult
        {
            get { return this.typeOperatingResult; }
        }

        /// <summary>
        /// Bezug auf Unternehmenstyp falls vorhanden
        /// </summary>
        public XBRLLegalForms LegalForms
        {
            get { return this.legalForms; }
        }

        /// <summary>
        /// Art der finanziellen Institution
        /// </summary>
        public XBRLKindOfFinancialInstitutions KindOfFinancialInstitutions
        {
            get { return this.kindOfFinancialInstitutions; }
        }

        /// <summary>
        /// Bezug auf Branchentyp des Feldes falls vorhanden.
        /// </summary>
        public XBRLBranchen Branchen
        {
            get { return this.branchen; }
        }

        /// <summary>
        /// Valide Beginndatum
        /// </summary>
        public DateTime FiscalValidSince
        {
            get { return this.fiscalValidSince; }
        }

        /// <summary>
        /// Valide Endedatum
        /// </summary>
        public DateTime FiscalValidThrough
        {
            get { return this.fiscalValidThrough; }
        }

        /// <summary>
        /// Ist der Name als Wahlrubrik definiert?
        /// </summary>
        public Boolean IsChoice
        {
            // True for single- and multiple-choice data types only.
            get { return this.dataType == XBRLTypes.SingleChoice || this.dataType == XBRLTypes.MultipleChoice; }
        }

        /// <summary>
        /// Teil II Bilanz?
        /// </summary>
        public Boolean IsBereichBilanz
        {
            get { return this.sectionType == XBRLSections.Bilanz || this.sectionType == XBRLSections.BilanzRechKredV; }
        }

        /// <summary>
        /// Teil II GuV?
        /// </summary>
        public Boolean IsBereichGuv
        {
            get { return this.sectionType == XBRLSections.GewinnUndVerlustrechnung || this.sectionType == XBRLSections.GewinnUndVerlustrechnungRechKredV; }
        }

        /// <summary>
        /// Ist der Abschnittstyp für die Steuerlichen Gewinne?
        /// </summary>
        public bool IsBereichSteuerlicheGewinne_OneOf
        {
            get
            {
                return
                    this.sectionType == XBRLSections.SteuerlicheGewinn ||
                    this.sectionType == XBRLSections.SteuerlicheGewinnBesondereFaelle ||
                    this.sectionType == XBRLSections.SteuerlicheGewinnPersonngesellschaften;
            }
        }

        /// <summary>
        /// Direkte Kinder des Feldes
        /// </summary>
        public ReadOnlyCollection<XBRLName> Childs
        {
            // Each call wraps the live list in a new read-only view, so a view obtained earlier
            // still shows children added later.
            get { return this.childs.AsReadOnly(); }
        }

        /// <summary>
        /// Direkte XML Kinder des Feldes
        /// </summary>
        public ReadOnlyCollection<XBRLName> XmlChilds
        {
            get { return this.xmlChilds.AsReadOnly(); }
        }

        /// <summary>
        /// In welchen Kategorien existiert dieser Name auch noch?
        /// </summary>
        public ReadOnlyCollection<XBRLCategoryTypes> CategoriesToo
        {
            get { return this.categoriesToo.AsReadOnly(); }
        }

        /// <summary>
        /// Abschnitt innerhalt XBRL
        /// </summary>
        [NonSerialized]
        private GliederungBereich? bereich;
        /// <summary>
        /// Liefert den aktuellen Bereich der Rubrik
        /// </summary>
        public GliederungBereich Bereich
        {
            get
            {
                // The cache field is NonSerialized, so after deserialization the value is computed
                // again on first read.
                if (this.bereich != null)
                    return this.bereich.Value;

                // Set to None before the search, so a name where no rule matches caches None and
                // is not searched again.
                this.bereich = GliederungBereich.None;

                #region EÜR

                // For EÜR names in the three listed sections, the search walks from this node up
                // through its parents. The first ancestor that the names list marks as a section
                // start decides the result. Each check uses this node's SectionType but asks about
                // the ancestor being tested.
                if (this.CategoryType == XBRLCategoryTypes.EUER)
                {
                    if (this.SectionType == XBRLSections.BetrieblicherGewinnVerlust ||
                        this.SectionType == XBRLSections.SteuerlicheGewinn ||
                        this.SectionType == XBRLSections.ErgaenzendeAngaben)
                    {
                        XBRLName test = this;
                        do
                        {
                            if (this.SectionType == XBRLSections.BetrieblicherGewinnVerlust &&
                                test.NamesList.IsBeginnBetrieblichErtrag(test))
                            {
                                this.bereich = GliederungBereich.EuerBetrieblichErtrag;
                                break;
                            }

                            if (this.SectionType == XBRLSections.BetrieblicherGewinnVerlust &&
                                test.NamesList.IsBeginnBetrieblichAufwand(test))
                            {
                                this.bereich = GliederungBereich.EuerBetrieblichAufwand;
                                break;
                            }

                            if (this.SectionType == XBRLSections.SteuerlicheGewinn &&
                                test.NamesList.IsBeginnSteuerlichKuerzungen(test))
                            {
                                this.bereich = GliederungBereich.EuerSteuerlichKuerzungen;
                                break;
                            }

                            if (this.SectionType == XBRLSections.SteuerlicheGewinn &&
                                test.NamesList.IsBeginnSteuerlichZurechnungen(test))
                            {
                                this.bereich = GliederungBereich.EuerSteuerlichZurechnungen;
                                break;
                            }

                            if (this.SectionType == XBRLSections.ErgaenzendeAngaben &&
                                test.NamesList.IsBeginnErgaenzendeAngaben(test))
                            {
                                this.bereich = GliederungBereich.EuerErgaenzendeAngaben;
                                break;
                            }

                            // Reaching the root without a match leaves None.
                            test = test.Parent;
                        } while (test != null);
                    }
                }

                #endregion

                #region Andere

                else if (IsBereichBilanz || IsBereichGuv)
                {
                    // In contrast to the EÜR branch, these checks use the tested ancestor's own
                    // section. A node in a GuV section matches the GuV check on the first pass,
                    // because a section cannot be both Bilanz and GuV. Bilanz nodes climb until an
                    // Aktiva or Passiva start marker is found.
                    XBRLName test = this;
                    do
                    {
                        if (test.IsBereichBilanz &&
                            test.NamesList.IsBeginnAktiva(test))
                        {
                            this.bereich = GliederungBereich.Aktiva;
                            break;
                        }

                        if (test.IsBereichBilanz &&
                            test.NamesList.IsBeginnPassiva(test))
                        {
                            this.bereich = GliederungBereich.Passiva;
                            break;
                        }

                        if (test.IsBereichGuv)
                        {
                            this.bereich = GliederungBereich.Guv;
                            break;
                        }

                        test = test.Parent;
                    } while (test != null);
                }
                else if (SectionType == XBRLSections.ZusatzinformationKreditwuerdigkeitspruefung)
                {
                    // A name gets the Kreditwuerdigkeitspruefung Bereich only if it, or one of its
                    // ancestors, is marked as the start of that block. Otherwise it stays None.
                    XBRLName test = this;
                    do
                    {
                        if (test.NamesList.IsKreditwuerdigkeitspruefung(test))
                        {
                            this.bereich = GliederungBereich.Kreditwuerdigkeitspruefung;
                            break;
                        }

                        test = test.Parent;
                    } while (test != null);
                }
                else if (SectionType == XBRLSections.SteuerlicheGewinnBesondereFaelle)
                {
                    // Checks Aktiva, then Passiva, then GuV at each level. Unlike the other
                    // branches, the climb stops once an ancestor lies in a different section.
                    XBRLName test = this;
                    do
                    {
                        if (test.NamesList.IsBeginnAktiva(test))
                        {
                            this.bereich = GliederungBereich.Aktiva;
                            break;
                        }

                        if (test.NamesList.IsBeginnPassiva(test))
                        {
                            this.bereich = GliederungBereich.Passiva;
                            break;
                        }

                        if (test.NamesList.IsBeginnGuv(test))
                        {
                            this.bereich = GliederungBereich.Guv;
                            break;
                        }

                        // The loop ends at the root or at the first ancestor outside this node's
                        // section; either way the Bereich stays None if nothing matched.
                        test = test.Parent;
                    } while (test != null && test.SectionType == this.SectionType);
                }

                #endregion

                // Always has a value here, because it was set to None before the search began.
                return this.bereich.Value;
            }
        }

        /// <summary>
        /// Turns the pair of flag bit and stored value into a nullable. The stored value only
        /// counts while its bit is set.
        /// </summary>
        private T? GetFieldValue<T>(ValueFields fieldFlag, T fieldValue)
            where T : struct
        {
            T? result = null;
            if ((this.valueFields & fieldFlag) != 0)
                result = fieldValue;

            return result;
        }

        /// <summary>
        /// A non-null value sets the bit. A null value clears it with a byte mask. For example,
        /// with valueFields at 24 (both bounds defined), clearing IsDefinedMinOccurences (8)
        /// computes 24 &amp; 247 = 16, leaving only the Max flag set.
        /// </summary>
        private void SetFieldValue<T>(ValueFields fieldFlag, ref T fieldValue, T? value)
            where T : struct
        {

            if (value != null)
                this.valueFields |= fieldFlag;
            else
                this.valueFields = (ValueFields)((byte)this.valueFields & ((byte)~((byte)fieldFlag)));


            // On null the field receives default(T), 0 for int. The cleared flag makes the getter
            // ignore it.
            fieldValue = value.GetValueOrDefault();
        }

        /// <summary>
        /// Xbrl Vallalia intern handligs Feld
        /// </summary>
        public XbrlKeyIntern VallaliaIntern
        {
            get { return this.vallaliaIntern; }
        }

        /// <summary>
        /// Ist das Objekt abstrakt?
        /// </summary>
        public Boolean IsAbstract
        {
            get { return (this.valueFields & ValueFields.IsAbstract) != 0; }
        }

        #endregion

        /// <summary>
        /// Liefert die Bezeichnung für die Sprache.
        /// </summary>
        /// <param name="languageCulture"></param>
        /// <returns></returns>
        public string GetBezeichnung(CultureInfo languageCulture)
        {
            return this.GetBezeichnung(languageCulture, false);
        }

        /// <summary>
        /// Liefert die Bezeichnung für die Sprache.
        /// </summary>
        /// <param name="languageCulture">Die Sprache.</param>
        /// <param name="ifEmptySupplyEmpty">Wenn true, wird nicht die deutsche Bezeichnung genommen, falls eine vorhanden ist.</param>
        /// <returns></returns>
        public string GetBezeichnung(CultureInfo languageCulture, bool ifEmptySupplyEmpty)
        {
            // Compares CultureInfo.Name with "en" exactly. A culture such as en-US has the name
            // "en-US", so it takes the German branch, as does a null culture.
            var language = languageCulture == null ? null : languageCulture.Name;
            if (language == null)
                language = string.Empty;

            if (language == "en")
            {
                // With ifEmptySupplyEmpty set, the English label is returned even if it is null or
                // empty. Otherwise an empty English label falls back to Bezeichnung.
                if (ifEmptySupplyEmpty || !string.IsNullOrEmpty(this.BezeichnungEnglisch))
                    return this.BezeichnungEnglisch;

                return this.Bezeichnung;
            }

            return this.Bezeichnung;
        }

        /// <summary>
        /// Searches direct children only, by their NameOriginal, through childsDict.
        /// </summary>
        internal bool TryGetChildByNameOriginal(string nameOriginal, out XBRLName result)
        {
            return this.childsDict.TryGetValue(nameOriginal, out result);
        }

        /// <summary>
        /// Sets the child's parent link and registers it in both the list and the dictionary. A
        /// second child with the same NameOriginal under this node makes Dictionary.Add throw
        /// ArgumentException, and a null NameOriginal makes it throw ArgumentNullException.
        /// </summary>
        internal void AddChild(XBRLName child)
        {
            if (child == null)
                throw new ArgumentNullException("child");

            child.parent = this;
            this.childs.Add(child);
            this.childsDict.Add(child.NameOriginal, child);
        }

        internal void AddXmlChild(XBRLName xmlChild)
        {
            if (xmlChild == null)
                throw new ArgumentNullException("xmlChild");

            xmlChild.xmlParent = this;
            // Both paths end with the newest child at index 0. Adding A, then B, then C gives C,
            // B, A.
            if (this.xmlChilds.Count == 0)
            {
                this.xmlChilds.Add(xmlChild);
                return;
            }

            this.xmlChilds.Insert(0, xmlChild);
        }

        /// <summary>
        /// Ignores the node's own category and categories already recorded; the duplicate check is
        /// a linear Contains.
        /// </summary>
        internal void AddCategoryToo(XBRLCategoryTypes category)
        {
            if (category != this.CategoryType)
                if (!this.categoriesToo.Contains(category))
                    this.categoriesToo.Add(category);
        }

        /// <summary>
        /// Alle Kinder-Objekte (nicht nur direkte) flach darstellen
        /// </summary>
        /// <returns>Alle Kinder-Objekte (nicht nur direkte)</returns>
        public IEnumerable<XBRLName> GetFlatChilds()
        {
            // Lazy depth-first pre-order walk. For children A (with child A1) and B, it yields A,
            // A1, B. Children added while a walk is running change the underlying list, which a
            // running List enumeration does not allow.
            foreach (XBRLName xn in this.Childs)
            {
                yield return xn;

                foreach (XBRLName childXn in xn.GetFlatChilds())
                    yield return childXn;
            }
        }

        /// <summary>
        /// Alle XML Kinder-Objekte (nicht nur direkte) flach darstellen
        /// </summary>
        /// <returns>Alle XML Kinder-Objekte (nicht nur direkte)</returns>
        public IEnumerable<XBRLName> GetFlatXmlChilds()
        {
            // The same pre-order walk over the XML tree, which follows the reversed order of
            // XmlChilds.
            foreach (XBRLName xn in this.XmlChilds)
            {
                yield return xn;

                foreach (XBRLName childXn in xn.GetFlatXmlChilds())
                    yield return childXn;
            }
        }

        /// <summary>
        /// String-Darstellungs des Objektes
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Shows the current Bezeichnung, which the internal setter may have changed. The
            // debugger display shows Name instead.
            return this.Bezeichnung;
        }
    }
}
