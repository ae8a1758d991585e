/*
 * Builds the positions of one BVV form from the XBRL subtree named "BVV", giving each node a fixed
 * numeric identifier, and keeps the positions' totals consistent. Initialize must run once before
 * there are any positions. Calculation then works bottom-up, summing each node's children by their
 * Plus or Minus rule. It writes the result as the displayed value only where the user has not
 * edited and nothing is mapped, but it always stores the result as the comparison value. Value
 * changes raise ValuesChanged, except while a calculation is running.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Vallalia.Rechnungswesen.Xbrl.BVV {
    [Serializable]
    public sealed class XbrlBVV {
        public XbrlBVV(XBRLNames keyList, BuchungBilanzTypen buchungstyp, string buchungstypText) {
            if(keyList == null) { throw new ArgumentNullException(nameof(keyList)); }
            if((int)keyList.Version < 8 /*VERSION_08*/) { throw new ArgumentException("BVV wird erst mit der Version 6.4 unterstützt.", nameof(keyList)); }

            this.KeyList = keyList;
            this.Buchungstyp = buchungstyp;
            this.BuchungstypText = buchungstypText;

            this.positionen = new List<XbrlBVVPosition>();
            // The read-only wrapper views the same list object, so the positions that Initialize
            // adds later appear here without replacing the property.
            this.Positionen = new ReadOnlyCollection<XbrlBVVPosition>(this.positionen);
            this.nameForPos = new Dictionary<XBRLName, XbrlBVVPosition>();
            // A key list without a "BVV" entry point cannot yield any positions, so construction
            // fails here rather than in Initialize.
            if(!keyList.TryGetXbrl("BVV", out var bvvName)) {
                throw new KeyNotFoundException("Einstiegspunkt der BVV in der Xbrl nicht gefunden wurde: 'BVV'");
            }
            this.KeyBVV = bvvName;

            // Events start enabled. Calculation switches them off only for its own run.
            this.raiseValuesChanged = true;
        }

        private readonly List<XbrlBVVPosition> positionen;
        private readonly Dictionary<XBRLName, XbrlBVVPosition> nameForPos;
        private bool raiseValuesChanged;

        public XBRLNames KeyList { get; }

        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public XBRLName KeyBVV { get; }

        public BuchungBilanzTypen Buchungstyp { get; }
        public string BuchungstypText { get; }

        public ReadOnlyCollection<XbrlBVVPosition> Positionen { get; }

        public bool ChangedValues {
            get { return this.Positionen.Any(x => x.ChangedValue); }
            // Setting true is ignored, because only clearing is meaningful. Setting false resets
            // the changed flag on every position, which resets the getter's Any() result.
            set {
                if(value) { return; }
                foreach(var pos in this.Positionen) {
                    pos.ChangedValue = value;
                }
            }
        }

        public bool IsInitialize { get; private set; }

        public void Initialize() {
            // One-shot: a second call throws. If a call throws partway through, IsInitialize stays
            // false, and the Clear calls below discard the partly built lists on retry.
            if(IsInitialize) { throw new InvalidOperationException("Initialisierung ist schon durchgelaufen."); }

            var kennungen = GetKennungen();

            this.positionen.Clear();
            this.nameForPos.Clear();

            foreach(var key in this.KeyBVV.GetFlatChilds()) {
                // Every node below the entry point must have an identifier in GetKennungen.
                // Dictionary.Add below also throws if two nodes share a key.
                if(!kennungen.TryGetValue(key.NameOriginal, out var lon)) {
                    throw new InvalidOperationException("BVV Key '" + key.NameOriginal + "' noch unbekannt.");
                }

                var bvvPos = new XbrlBVVPosition(this, key, lon);
                this.positionen.Add(bvvPos);
                this.nameForPos.Add(bvvPos.Key, bvvPos);
            }

            // The reverse check: every identifier must still match a node, so the table and the
            // XBRL tree must agree in both directions.
            foreach(var kennungNameOriginal in kennungen.Keys) {
                if(!nameForPos.Any(x => x.Key.NameOriginal == kennungNameOriginal)) {
                    throw new InvalidOperationException("BVV Kennung '" + kennungNameOriginal + "' laut Xbrl nicht mehr bekannt.");
                }
            }

            IsInitialize = true;
        }

        /// <summary>
        /// Returns null for names without a position. Calculation relies on that to skip child
        /// nodes that are not BVV positions.
        /// </summary>
        public XbrlBVVPosition FindPosition(XBRLName name) {
            if(name == null) { throw new ArgumentNullException(nameof(name)); }

            this.nameForPos.TryGetValue(name, out var bvvPos);
            return bvvPos;
        }

        public void Calculation() {
            // The previous flag is saved and restored in finally, so an exception or a nested call
            // inside SetNum leaves event raising as it was before.
            var tmp = raiseValuesChanged;
            raiseValuesChanged = false;
            try {
                //1.Durchlauf - alles was nicht UserEdit und nicht Mapped ein NULL Value
                var cal = new HashSet<XbrlBVVPosition>();
                // Works on a reversed copy, so the traversal starts from the end of the flat child
                // order, and SetNumInternal calls during the pass do not touch the list being
                // enumerated.
                var enumerator = new List<XbrlBVVPosition>(this.Positionen);
                enumerator.Reverse();
                foreach(var pos in enumerator) {
                    Calculation(pos, cal);
                }

                //2.Durchlauf - Calculation
                cal = new HashSet<XbrlBVVPosition>();
                foreach(var pos in enumerator) {
                    Calculation(pos, cal);
                }
            } finally {
                raiseValuesChanged = tmp;
            }
        }

        /// <summary>
        /// Recurses into each child before reading its ValueNum, so child totals are current when
        /// the parent sums them. Children with Plus add and Minus subtract, other rules are
        /// ignored, and the sum stays null if no child has a value. For example, a Plus child of
        /// 100 and a Minus child of 30 give 70.
        /// </summary>
        private void Calculation(XbrlBVVPosition position, HashSet<XbrlBVVPosition> isCalced) {
            decimal? sum = null;
            foreach(var cName in position.Key.Childs) {
                var childPos = FindPosition(cName);
                if(childPos != null) {
                    Calculation(childPos, isCalced);

                    if(childPos.ValueNum.HasValue) {
                        if(childPos.Key.AggregationRule == XBRLAggregationRules.Plus) {
                            sum = (sum ?? 0M) + childPos.ValueNum.Value;
                        } else if(childPos.Key.AggregationRule == XBRLAggregationRules.Minus) {
                            sum = (sum ?? 0M) - childPos.ValueNum.Value;
                        }
                    }
                }
            }

            // User-edited or mapped values are kept. Others are overwritten with the sum, without
            // starting another calculation, and the event call inside is muted by
            // raiseValuesChanged.
            if(!position.UserEdit && !position.IsMapped) {
                position.SetNumInternal(sum, false, false, false);
            }
            // The comparison value is always stored, so ErrorText can show a difference from a
            // kept user or mapped value.
            position.SetNumInternalCalculation(sum);
        }

        /// <summary>
        /// Written as identifier→name and inverted into name→identifier for lookup by node name.
        /// ToDictionary would throw if a name appeared twice.
        /// </summary>
        private static Dictionary<string, long> GetKennungen() {
            return new Dictionary<long, string>() {
                //Gewinnverteilung/-entnahme
                { 101, "BVV.profitLoss" },
                //Vermögensübersicht zum letzten Bilanzstichtag
                { 102, "BVV.profitLoss.assetsCurrentYear" },
                //Vermögensübersicht zum vorletzten Bilanzstichtag
                { 103, "BVV.profitLoss.assetsPreviousYear" },
                //Vermögen (ausgenommen Kapitalkonten)
                { 104, "BVV.profitLoss.assetsPreviousYear.assets" },
                //Kapitalanpassungen
                { 105, "BVV.profitLoss.assetsPreviousYear.capAdjustments" },
                //Entnahmen
                { 106, "BVV.profitLoss.withdrawalDistrib" },
                //Einlagen
                { 107, "BVV.profitLoss.contribution" },
                //Entnahmen nach § 6b EStG
                { 108, "BVV.profitLoss.EStG6b" },
            }.ToDictionary(x => x.Value, x => x.Key);
        }

        public event EventHandler ValuesChanged;

        /// <summary>
        /// Listeners are only notified when raiseValuesChanged is true, so changes made during
        /// Calculation produce no events. The top-level SetNum raises one event after
        /// recalculating.
        /// </summary>
        internal void OnValuesChanged(EventArgs e) {
            if(raiseValuesChanged) {
                this.ValuesChanged?.Invoke(this, e);
            }
        }
    }

    [Serializable]
    public sealed class XbrlBVVPosition {
        internal XbrlBVVPosition(XbrlBVV bVV, XBRLName key, long kennung) {
            // An identifier of zero is rejected, so every position carries a non-zero identifier.
            if(kennung == 0) { throw new ArgumentException("Keine Kennung angegeben", nameof(kennung)); }

            this.BVV = bVV ?? throw new ArgumentNullException(nameof(bVV));
            this.Key = key ?? throw new ArgumentNullException(nameof(key));
            this.Kennung = kennung;
        }

        public XbrlBVV BVV { get; }
        public XBRLName Key { get; }
        public long Kennung { get; }
        /// <summary>
        /// F0 formatting gives the plain integer digits without decimals.
        /// </summary>
        public string KennungAsString { get { return this.Kennung.ToString("F0"); } }

        [Flags]
        [Serializable]
        private enum XBvvValueBooleanProperties : byte {
            None = 0,
            //Das der Wert seit laden nicht benutzt wurde, hier ist es egal ob Benutzer oder Saldinator der Wert geändert hat
            ChangedValue = 1,
            UserEdit = 2,
            //Muss, da Wert nullable sein kann, separater Wert
            IsDefinedValueNum = 4,
            //Muss, da Wert nullable sein kann, separater Wert
            IsDefinedValueNumCalculationPosition = 8,
            IsMapped = 16,
        }

        private XBvvValueBooleanProperties booleanProperty;

        private bool IsDefinedValueNum {
            get { return (this.booleanProperty & XBvvValueBooleanProperties.IsDefinedValueNum) != XBvvValueBooleanProperties.None; }
            set {
                unchecked {
                    if(value) {
                        this.booleanProperty |= XBvvValueBooleanProperties.IsDefinedValueNum;
                    } else {
                        // The flag is cast to byte and complemented (which produces an int), then
                        // cast back, so only this one bit is cleared and the others are kept.
                        this.booleanProperty &= (XBvvValueBooleanProperties)~(byte)(XBvvValueBooleanProperties.IsDefinedValueNum);
                    }
                }
            }
        }

        [Obsolete("Nicht direkt verwenden, über Eigenschaft gehen")]
        private decimal valueNum;
        /// <summary>
        /// Null is represented by a cleared IsDefinedValueNum bit plus a stored 0, so reading back
        /// returns null rather than 0.
        /// </summary>
        public decimal? ValueNum {
            get {
                if(IsDefinedValueNum) {
                    return valueNum;
                }
                return null;
            }
            private set {
                this.IsDefinedValueNum = value.HasValue;
                this.valueNum = value ?? 0.0M;
            }
        }

        private bool IsDefinedValueNumCalculationPosition {
            get { return (this.booleanProperty & XBvvValueBooleanProperties.IsDefinedValueNumCalculationPosition) != XBvvValueBooleanProperties.None; }
            set {
                unchecked {
                    if(value) {
                        this.booleanProperty |= XBvvValueBooleanProperties.IsDefinedValueNumCalculationPosition;
                    } else {
                        this.booleanProperty &= (XBvvValueBooleanProperties)~(byte)(XBvvValueBooleanProperties.IsDefinedValueNumCalculationPosition);
                    }
                }
            }
        }
        [Obsolete("Nicht direkt verwenden, über Eigenschaft gehen")]
        private decimal valueNumCalculationPosition;
        public decimal? ValueNumCalculationPosition {
            get {
                if(IsDefinedValueNumCalculationPosition) {
                    return valueNumCalculationPosition;
                }
                return null;
            }
            private set {
                this.IsDefinedValueNumCalculationPosition = value.HasValue;
                this.valueNumCalculationPosition = value ?? 0.0M;
            }
        }

        public bool ChangedValue {
            get { return (this.booleanProperty & XBvvValueBooleanProperties.ChangedValue) != XBvvValueBooleanProperties.None; }
            internal set {
                unchecked {
                    if(value) {
                        this.booleanProperty |= XBvvValueBooleanProperties.ChangedValue;
                    } else {
                        this.booleanProperty &= (XBvvValueBooleanProperties)~(byte)(XBvvValueBooleanProperties.ChangedValue);
                    }
                }
            }
        }
        public bool UserEdit {
            get { return (this.booleanProperty & XBvvValueBooleanProperties.UserEdit) != XBvvValueBooleanProperties.None; }
            private set {
                unchecked {
                    if(value) {
                        this.booleanProperty |= XBvvValueBooleanProperties.UserEdit;
                    } else {
                        this.booleanProperty &= (XBvvValueBooleanProperties)~(byte)(XBvvValueBooleanProperties.UserEdit);
                    }
                }
            }
        }
        private bool IsSumPosition { get { return this.Key.Required == XBRLRequirements.RequiredSum; } }
        /// <summary>
        /// Sum positions are normally computed and not editable, but they become editable once they
        /// carry a user edit. Mapped positions are never editable.
        /// </summary>
        public bool IsEditable { get { return !this.IsMapped && (this.UserEdit || !IsSumPosition); } }
        public bool IsMappable { get { return !this.IsSumPosition; } }
        public bool IsMapped {
            get { return (this.booleanProperty & XBvvValueBooleanProperties.IsMapped) != XBvvValueBooleanProperties.None; }
            private set {
                unchecked {
                    if(value) {
                        this.booleanProperty |= XBvvValueBooleanProperties.IsMapped;
                    } else {
                        this.booleanProperty &= (XBvvValueBooleanProperties)~(byte)(XBvvValueBooleanProperties.IsMapped);
                    }
                }
            }
        }

        /// <summary>
        /// Returns null unless both values exist and differ. For example, a value of 500 against a
        /// calculated 450 reports a difference of 50.00.
        /// </summary>
        public string ErrorText {
            get {
                if(this.ValueNum.HasValue) {
                    if(this.ValueNumCalculationPosition.HasValue) {
                        if((this.ValueNum ?? 0M) != (this.ValueNumCalculationPosition ?? 0M)) {
                            return string.Format("Der Summenwert der Position '{0:N2}' weicht vom errechneten Wert '{1:N2}' ab.\r\nDifferenz: {2:N2} ",
                                this.ValueNum ?? 0M
                                , this.ValueNumCalculationPosition ?? 0M
                                , (this.ValueNum ?? 0M) - (this.ValueNumCalculationPosition ?? 0M));
                        }
                    }
                }
                return null;
            }
        }

        public void SetNum(decimal? value) {
            // A non-null value counts as a user edit and protects the position from recalculation.
            // Setting null clears the edit flag, so the next Calculation fills in the sum again.
            SetNumInternal(value, value.HasValue, false, true);
        }

        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void SetNumInternal(decimal? value, bool userEdit, bool isMapped, bool startCalculation) {
            // Nothing happens when the value is unchanged. In that case the flags are left as they
            // are, no calculation runs and no event is raised.
            if(value != ValueNum) {
                UserEdit = userEdit;
                IsMapped = isMapped;
                ValueNum = value;
                ChangedValue = true;
                // Recalculation happens before the event, so listeners see totals that already
                // include the new value.
                if(startCalculation) {
                    this.BVV.Calculation();
                }
                this.BVV.OnValuesChanged(EventArgs.Empty);
            }
        }

        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal void SetNumInternalCalculation(decimal? valuePosition) {
            ValueNumCalculationPosition = valuePosition;
        }
    }
}
