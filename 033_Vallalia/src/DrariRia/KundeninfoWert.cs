/*
 * Stores one configurable field definition with a label, a data type, a format string, a
 * '|'-separated option list, a formula, a sort position and a default value. The default value is
 * spread over text, decimal, date and id fields. Each property setter ignores assignments of an
 * equal value; otherwise it sets Changed and raises PropertyChanged. The data type drives the
 * derived flags and decides how SetDefaultWert parses an input string into the matching default
 * field, which DefaultWert turns back into a display string. The owning group is held both as an
 * object reference and as an id, and MoveValue reorders the value inside that group's Values list
 * while swapping Sortindex.
 */
using Vallalia.ComponentModel;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Text;
using Vallalia;

namespace DrariRia
{
    /// <summary>
    /// Every property setter compares with the stored field first, so assigning the current value
    /// raises no event and leaves Changed untouched.
    /// </summary>
    [Serializable]
    public class KundeninfoWert : BaseObject, IDataErrorInfo
    {
        /// <summary>
        /// Owning group reference; it may be null while only _kundeninfoGruppeId is known, and the
        /// id getter falls back to that field in that case.
        /// </summary>
        private KundeninfoGruppe _kundeninfoGruppe;
        private string _bezeichnung;
        private KundeninfoDatentyp _datentyp;
        private string _format;
        private string _auswahlAngaben;
        private string _formel;
        private int _sortindex;
        private string _defaultWertText;
        private decimal _defaultWertNumerisch;
        private DateTime _defaultWertDatum;
        private long _defaultWertPsqlId;
        private bool _defaultAktiv;
        /// <summary>
        /// Written only through KundeninfoGruppeLoaded and reset to false by the KundeninfoGruppeId
        /// setter when the requested id no longer matches the held group.
        /// </summary>
        private bool _kundeninfoGruppeLoaded;
        /// <summary>
        /// Group id used by the KundeninfoGruppeId getter only while _kundeninfoGruppe is null; 0
        /// stands for no group.
        /// </summary>
        private long _kundeninfoGruppeId;

        public KundeninfoWert()
        {
        }

        #region Properties
        /// <summary>
        /// The attributes mark the group as required and attach the Cascade delete action from
        /// Vallalia.ComponentModel for when the referred group is deleted.
        /// </summary>
        [Required(true), OnReferredDeleted(DeleteReferrerAction.Cascade), DefaultValue((string)null)]
        public virtual KundeninfoGruppe KundeninfoGruppe
        {
            get => _kundeninfoGruppe;
            set
            {
                if (_kundeninfoGruppe != value)
                {
                    _kundeninfoGruppe = value;
                    Changed = true;
                    // Keeps the id in step with the new group, with null giving 0. The id setter
                    // sees _kundeninfoGruppe already equal to value, so its reset branch is not
                    // taken: value.Id equals the id passed, and for null the reference check
                    // fails.
                    KundeninfoGruppeId = value != null ? value.Id : 0;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(KundeninfoGruppe)));
                }
            }
        }

        public virtual string Bezeichnung
        {
            get => _bezeichnung;
            set
            {
                // String != compares by value and ordinally, so null and the empty string count as
                // different and switching between them raises a change.
                if (_bezeichnung != value)
                {
                    _bezeichnung = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(Bezeichnung)));
                }
            }
        }

        [Required(true)]
        public virtual KundeninfoDatentyp Datentyp
        {
            get => _datentyp;
            set
            {
                if (_datentyp != value)
                {
                    _datentyp = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(Datentyp)));
                }
            }
        }

        public virtual string Format
        {
            get => _format;
            set
            {
                if (_format != value)
                {
                    _format = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(Format)));
                }
            }
        }

        public virtual string AuswahlAngaben
        {
            get => _auswahlAngaben;
            set
            {
                if (_auswahlAngaben != value)
                {
                    _auswahlAngaben = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(AuswahlAngaben)));
                }
            }
        }

        public virtual string Formel
        {
            get => _formel;
            set
            {
                if (_formel != value)
                {
                    _formel = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(Formel)));
                }
            }
        }

        [DisplayFormat("0.")]
        public virtual int Sortindex
        {
            get => _sortindex;
            set
            {
                if (_sortindex != value)
                {
                    _sortindex = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(Sortindex)));
                }
            }
        }

        public virtual string DefaultWertText
        {
            get => _defaultWertText;
            set
            {
                if (_defaultWertText != value)
                {
                    _defaultWertText = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(DefaultWertText)));
                }
            }
        }

        [DisplayFormat("0.")]
        public virtual decimal DefaultWertNumerisch
        {
            get => _defaultWertNumerisch;
            set
            {
                if (_defaultWertNumerisch != value)
                {
                    _defaultWertNumerisch = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(DefaultWertNumerisch)));
                }
            }
        }

        public virtual DateTime DefaultWertDatum
        {
            get => _defaultWertDatum;
            set
            {
                // DateTime equality compares ticks only, so a value differing just in Kind is not
                // treated as a change.
                if (_defaultWertDatum != value)
                {
                    _defaultWertDatum = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(DefaultWertDatum)));
                }
            }
        }

        [DisplayFormat("0.")]
        public virtual long DefaultWertPsqlId
        {
            get => _defaultWertPsqlId;
            set
            {
                if (_defaultWertPsqlId != value)
                {
                    _defaultWertPsqlId = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(DefaultWertPsqlId)));
                }
            }
        }

        [TypeConverter(typeof(JaNeinConverter))]
        public virtual bool DefaultAktiv
        {
            get => _defaultAktiv;
            set
            {
                if (_defaultAktiv != value)
                {
                    _defaultAktiv = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(DefaultAktiv)));
                }
            }
        }

        /// <summary>
        /// Hidden from property grids; unlike the other setters it neither sets Changed nor raises
        /// PropertyChanged.
        /// </summary>
        [Browsable(false)]
        public bool KundeninfoGruppeLoaded
        {
            get { return _kundeninfoGruppeLoaded; }
            set { _kundeninfoGruppeLoaded = value; }
        }

        #endregion

        #region Foreign Key
        #region virtual
        public virtual long KundeninfoGruppeId
        {
            // Prefers the loaded group's id and uses the stored field only when no group is held,
            // e.g. a held group with Id 7 and a field of 3 returns 7.
            get => KundeninfoGruppe?.Id ?? _kundeninfoGruppeId;
            set
            {
                // The early return compares against the field, not the getter, so with a loaded
                // group the field may differ from what the getter reports.
                if (_kundeninfoGruppeId == value) return;
                _kundeninfoGruppeId = value;
                OnPropertyChanged("KundeninfoGruppeId");
                Changed = true;
                // A differing id drops the held group so the getter returns the new id. Setting
                // KundeninfoGruppe to null runs its setter, which calls this setter with 0 and
                // overwrites the field. The next lines therefore restore the requested id. Trace:
                // group Id 5, set 9: the field becomes 9, then the group is cleared, then the
                // field becomes 0, then the field is set back to 9.
                if ((_kundeninfoGruppe != null) && (_kundeninfoGruppe.Id != value))
                {
                    KundeninfoGruppe = null;
                    _kundeninfoGruppeLoaded = false;
                    _kundeninfoGruppeId = value;
                    OnPropertyChanged("KundeninfoGruppeId");
                }
            }
        }
        #endregion

        #region internal
        /// <summary>
        /// Setzt die Referenz auf die Gruppe direkt. Diese Methode nicht für die Programmierung verwenden.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="raisePropertyChanged"></param>
        protected internal void SetKundeninfoGruppe(KundeninfoGruppe value, bool raisePropertyChanged)
        {
            // Unlike the property setter, this sets both fields directly: it does not set Changed,
            // raises no id change event and notifies only when raisePropertyChanged is true.
            _kundeninfoGruppe = value;
            if (value == null)
            {
                _kundeninfoGruppeId = 0;
            }
            else
            {
                _kundeninfoGruppeId = value.Id;
            }

            if (raisePropertyChanged)
            {
                OnPropertyChanged("KundeninfoGruppe");
            }
        }
        #endregion
        #endregion

        #region Equals

        /// <summary>
        /// Prüft auf inhaltliche Gleichheit.
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns>True wenn Objekte inhaltlich gleich, False wenn nicht.</returns>
        public static bool BaseObjectEquals(KundeninfoWert x, KundeninfoWert y)
        {
            // Treats null and empty arrays as equal and ignores no property.
            return BaseObjectEquals(x, y, true, null);
        }

        /// <summary>
        /// Prüft auf inhaltliche Gleichheit.
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="ignoreProperty">Ein delegate das für eine bestimmte Eigenschaft ermittelt ob sie ignoriert werden soll. </param>
        /// <param name="treatNullAndEmptyArrayAsEqual"></param>
        /// <returns>True wenn Objekte inhaltlich gleich, False wenn nicht.</returns>
        public static bool BaseObjectEquals(KundeninfoWert x, KundeninfoWert y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
        {
            // The same reference, including both null, is equal; exactly one null is not.
            if (ReferenceEquals(x, y)) return true;
            if ((x == null) || (y == null)) return false;

            // Only the twelve properties named here are compared, each skipped when ignoreProperty
            // returns true for its name. The group takes part only through the KundeninfoGruppeId
            // getter, so a loaded group's Id is what gets compared.
            if ((ignoreProperty != null && ignoreProperty("KundeninfoGruppeId")) || (x.KundeninfoGruppeId == y.KundeninfoGruppeId))
                if ((ignoreProperty != null && ignoreProperty("Bezeichnung")) || (x.Bezeichnung == y.Bezeichnung))
                    if ((ignoreProperty != null && ignoreProperty("Datentyp")) || (x.Datentyp == y.Datentyp))
                        if ((ignoreProperty != null && ignoreProperty("Format")) || (x.Format == y.Format))
                            if ((ignoreProperty != null && ignoreProperty("AuswahlAngaben")) || (x.AuswahlAngaben == y.AuswahlAngaben))
                                if ((ignoreProperty != null && ignoreProperty("Formel")) || (x.Formel == y.Formel))
                                    if ((ignoreProperty != null && ignoreProperty("Sortindex")) || (x.Sortindex == y.Sortindex))
                                        if ((ignoreProperty != null && ignoreProperty("DefaultWertText")) || (x.DefaultWertText == y.DefaultWertText))
                                            if ((ignoreProperty != null && ignoreProperty("DefaultWertNumerisch")) || (x.DefaultWertNumerisch == y.DefaultWertNumerisch))
                                                if ((ignoreProperty != null && ignoreProperty("DefaultWertDatum")) || (x.DefaultWertDatum == y.DefaultWertDatum))
                                                    if ((ignoreProperty != null && ignoreProperty("DefaultWertPsqlId")) || (x.DefaultWertPsqlId == y.DefaultWertPsqlId))
                                                        if ((ignoreProperty != null && ignoreProperty("DefaultAktiv")) || (x.DefaultAktiv == y.DefaultAktiv))
                                                        {
                                                            return true;
                                                        }

            return false;
        }
        #endregion

        #region Eigenschaften und Methoden für EigenePerson-Werte

        /// <summary>
        /// Set only from inside the assembly; DatentypChanged accepts writes only while this is
        /// true.
        /// </summary>
        bool hasPersonValues = false;

        /// <summary>
        /// Zeigt ein Value an ob es Werte vom Typ EigenePerson gibt.
        /// </summary>
        public bool HasPersonValues
        {
            get => hasPersonValues;
            internal set
            {
                if (hasPersonValues == value)
                    return;
                hasPersonValues = value;
                // Raises PropertyChanged but does not set Changed.
                OnPropertyChanged("HasPersonValues");
            }
        }

        #endregion

        #region Validierung
        public override string Error
        {
            get
            {
                // Collects the messages of the listed columns, one per line; Trim drops the
                // trailing line break. With only Bezeichnung listed, the result is either empty or
                // the missing-label message.
                var msg = new StringBuilder();

                foreach (string columnName in new string[] {
                    "Bezeichnung"
                })
                {
                    string error = ((IDataErrorInfo)this)[columnName];
                    if (!string.IsNullOrEmpty(error)) msg.AppendLine(error);
                }

                return msg.ToString().Trim();
            }
        }

        string IDataErrorInfo.this[string columnName]
        {
            get
            {
                // The CalcErrorMsg column reports the calculation message only when a label
                // exists; it is not part of Error. Any other column name yields an empty string.
                switch (columnName)
                {
                    case "Bezeichnung":
                        if (String.IsNullOrEmpty(Bezeichnung))
                        {
                            return "Angabe zur Bezeichnung fehlt";
                        }
                        break;
                    case "CalcErrorMsg":
                        if (!String.IsNullOrEmpty(Bezeichnung))
                        {
                            return CalcErrorMsg;
                        }
                        break;
                }
                return string.Empty;
            }
        }
        #endregion

        #region Spezielle Properties und Methoden

        string calcErrorMsg;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public string CalcErrorMsg
        {
            get { return calcErrorMsg; }
            set
            {
                // Only data types for which IsRuntimeWert is true (Formel, EigenePerson) may set
                // this; all others throw, even for null.
                if (IsRuntimeWert == false)
                    throw new InvalidOperationException("CalcErrorMsg kann nur für Laufzeit berechnete Werte gesetzt werden.");
                // Null and the current value are ignored, so once a message is set this setter
                // cannot turn it back to null.
                if (value != null && value != calcErrorMsg)
                {
                    calcErrorMsg = value;
                }
            }
        }

        /// <summary>
        /// Format unterstützt?
        /// </summary>
        public bool FormatSupported => (Datentyp == KundeninfoDatentyp.Datum) || (Datentyp == KundeninfoDatentyp.Numerisch) || (Datentyp == KundeninfoDatentyp.Formel);

        /// <summary>
        /// Auswahlangaben unterstützt?
        /// </summary>
        public bool AuswahlSupported => Datentyp == KundeninfoDatentyp.EigenePerson;

        /// <summary>
        /// Keyed by exactly the three data types for which FormatSupported is true, so
        /// FormatExamples never looks up a missing key. The strings are .NET custom date and
        /// numeric formats offered as choices. The "%" specifier multiplies by 100 when formatting,
        /// which SetDefaultWert offsets by dividing by 100.
        /// </summary>
        private static readonly Dictionary<KundeninfoDatentyp, string[]> FormatExampleDict = new Dictionary<KundeninfoDatentyp, string[]>(1)
        {
            {
                KundeninfoDatentyp.Datum, new string[] {"dd.MM.yyyy", "d. MMMM yyyy", "d. MMM. yyyy", "MM.yyyy", "yyyy"}
            },
            {
                KundeninfoDatentyp.Numerisch, new string[] {"#0", "#0.0", "#0.00","#0.000","#0.0000","#0.00000","#,#0.00 €", "#0.## %"}
            },
            {
                KundeninfoDatentyp.Formel, new string[] {"#0", "#0.0", "#0.00","#0.000","#0.0000","#0.00000","#,#0.00 €", "#0.## %"}
            }
        };

        /// <summary>
        /// Format Dropdown wird angezeigt, Dropdown mit den verfügbaren Formaten
        /// </summary>
        public string[] FormatExamples => FormatSupported ? FormatExampleDict[Datentyp] : null;

        /// <summary>
        /// Ob aktueller Wert ein Psql-Wert ist
        /// </summary>
        public bool IsPsqlWert
        {
            get
            {
                // Five data types count here; WorkflowPrueferGruppe is included although
                // IsDialogWert does not list it.
                switch (this.Datentyp)
                {
                    case KundeninfoDatentyp.EigenePerson:
                    case KundeninfoDatentyp.SachbearbeiterWKB:
                    case KundeninfoDatentyp.WorkflowWKB:
                    case KundeninfoDatentyp.WorkflowPruefer:
                    case KundeninfoDatentyp.WorkflowPrueferGruppe:
                        {
                            return true;
                        }
                }
                return false;
            }
        }
        /// <summary>
        /// Wert wird anhand eines Dialogs bestimmt (DropDown oder Dialog)
        /// </summary>
        public bool IsDialogWert
        {
            get
            {
                // Eight data types are picked through a dialog or dropdown, including the two
                // Leistungs types and both selection types.
                switch (this.Datentyp)
                {
                    case KundeninfoDatentyp.EigenePerson:
                    case KundeninfoDatentyp.SachbearbeiterWKB:
                    case KundeninfoDatentyp.WorkflowWKB:
                    case KundeninfoDatentyp.WorkflowPruefer:
                    case KundeninfoDatentyp.Leistungstyp:
                    case KundeninfoDatentyp.Leistungsgruppe:
                    case KundeninfoDatentyp.Auswahl:
                    case KundeninfoDatentyp.Mehrfachauswahl:
                        {
                            return true;
                        }
                }
                return false;
            }
        }

        /// <summary>
        /// Datentyp erlaubt DefaultWert
        /// </summary>
        public bool Defaultable
        {
            get
            {
                // Five data types allow a default. SetDefaultWert does not read this flag and
                // accepts input for any type.
                switch (this.Datentyp)
                {
                    case KundeninfoDatentyp.Text:
                    case KundeninfoDatentyp.Numerisch:
                    case KundeninfoDatentyp.Datum:
                    case KundeninfoDatentyp.Leistungstyp:
                    case KundeninfoDatentyp.Leistungsgruppe:
                        {
                            return true;
                        }
                }
                return false;
            }
        }
        /// <summary>
        /// Datentyp ist Numerisch
        /// </summary>
        public bool IsNumerisch
        {
            get
            {
                switch (this.Datentyp)
                {
                    case KundeninfoDatentyp.Numerisch:
                    case KundeninfoDatentyp.Formel:
                        {
                            return true;
                        }
                }
                return false;
            }
        }

        /// <summary>
        /// Wert wird zu Laufzeit berechnet
        /// </summary>
        public bool IsRuntimeWert
        {
            get
            {
                // Gates the CalcErrorMsg setter; the same two types make DefaultWert return an
                // empty string.
                switch (Datentyp)
                {
                    case KundeninfoDatentyp.Formel:
                    case KundeninfoDatentyp.EigenePerson:
                        {
                            return true;
                        }
                }
                return false;
            }
        }

        /// <summary>
        /// DefaultWert wird als EigenesPerson-Enum zurückgegeben
        /// </summary>
        public KundeninfoEigenePerson EigenePersonAuswahl
        {
            get
            {
                // For EigenePerson the Format field holds the chosen enum member as integer text.
                // For example, "2" returns the member whose value is 2 if it is defined;
                // unparsable text or an undefined number yields Name.
                if (this.Datentyp != KundeninfoDatentyp.EigenePerson)
                    throw new NotSupportedException("Datentyp stimmt nicht.");

                int value;
                if (int.TryParse(Format, out value))
                {
                    if (Enum.IsDefined(typeof(KundeninfoEigenePerson), value))
                    {
                        return (KundeninfoEigenePerson)value;
                    }
                }

                return KundeninfoEigenePerson.Name;
            }
            set
            {
                if (this.Datentyp != KundeninfoDatentyp.EigenePerson)
                    throw new NotSupportedException("Datentyp stimmt nicht.");

                // Goes through the Format setter, so Changed is set and a Format change is raised
                // rather than one for this property.
                Format = ((int)value).ToString();
            }
        }

        /// <summary>
        /// String-Darstellung des Default-Wertes
        /// </summary>
        public string DefaultWert
        {
            get
            {
                // With DefaultAktiv off the stored default fields are ignored entirely.
                if (DefaultAktiv == false)
                    return string.Empty;

                switch (Datentyp)
                {
                    case KundeninfoDatentyp.Text:
                    case KundeninfoDatentyp.Auswahl:
                    case KundeninfoDatentyp.Mehrfachauswahl:
                    case KundeninfoDatentyp.Leistungsgruppe:
                    case KundeninfoDatentyp.Leistungstyp:
                        {
                            return DefaultWertText;
                        }
                    case KundeninfoDatentyp.Numerisch:
                        // Format is used as a .NET numeric format in the current culture; a null
                        // Format gives the general format.
                        return DefaultWertNumerisch.ToString(Format);
                    case KundeninfoDatentyp.Datum:
                        // DateTime.MinValue marks "no date"; SetDefaultWert stores it for empty or
                        // unparsable input.
                        return (DefaultWertDatum != DateTime.MinValue) ? DefaultWertDatum.ToString(Format) : string.Empty;
                    case KundeninfoDatentyp.JaNein:
                        // Only exactly 1 gives "Ja"; SetDefaultWert stores 1 or 0 for this type.
                        return (DefaultWertNumerisch == 1) ? "Ja" : "Nein";
                }

                // Any type not handled above, such as Formel or EigenePerson, yields an empty
                // string.
                return string.Empty;
            }
        }

        /// <summary>
        /// Nummer des Leistungstyps.
        /// Entspricht ist ein <see cref="DefaultWert"/> mit Datentyp Leistungstyp vorhanden, entspricht der zweite Wert der Aufteilung (gem. Muster leistbzvarwsteuer;1)
        /// </summary>
        public int Leistungstypnummer
        {
            get
            {
                // Reads DefaultWertText regardless of DefaultAktiv. With "12;3" this returns 3.
                // "12;x" gives 0 because TryParse leaves 0, and "1;2;3" gives 0 because it splits
                // into three parts.
                if (Datentyp != KundeninfoDatentyp.Leistungstyp || string.IsNullOrEmpty(DefaultWertText))
                    return 0;

                string[] parts = DefaultWertText.Split(new[] { ";" }, StringSplitOptions.None);
                if (parts.Length != 2)
                    return 0;

                int.TryParse(parts[1], out int nummer);
                return nummer;
            }
        }

        /// <summary>
        /// Nummer der Leistungsgruppe.
        /// Entspricht ist ein <see cref="DefaultWert"/> mit Datentyp Leistungsgruppe vorhanden, entspricht der zweite Wert der Aufteilung (gem. Muster leistbzvarwsteuer;1)
        /// </summary>
        public int Leistungsgruppennummer
        {
            get
            {
                // Same rules as Leistungstypnummer, but for the Leistungsgruppe type: "4;7"
                // returns 7.
                if (Datentyp != KundeninfoDatentyp.Leistungsgruppe || string.IsNullOrEmpty(DefaultWertText))
                    return 0;

                string[] parts = DefaultWertText.Split(new[] { ";" }, StringSplitOptions.None);
                if (parts.Length != 2)
                    return 0;

                int.TryParse(parts[1], out int nummer);
                return nummer;
            }
        }

        /// <summary>
        /// Nummer des Leistungstypbereichs. 
        /// Entspricht ist ein <see cref="DefaultWert"/> mit Datentyp Leistungstyp vorhanden, entspricht der erste Wert der Aufteilung (gem. Muster leistbzvarwsteuer;1)
        /// </summary>
        public int Leistungstypbereichsnummer
        {
            get
            {
                // Takes the first part of the pair, so "12;3" returns 12; a non-numeric first part
                // gives 0.
                if (Datentyp != KundeninfoDatentyp.Leistungstyp || string.IsNullOrEmpty(DefaultWertText))
                    return 0;

                string[] parts = DefaultWertText.Split(new[] { ";" }, StringSplitOptions.None);
                if (parts.Length != 2)
                    return 0;

                int.TryParse(parts[0], out int nummer);
                return nummer;
            }
        }

        /// <summary>
        /// Nummer des Leistungsgruppebereichs.
        /// Entspricht ist ein <see cref="DefaultWert"/> mit Datentyp Leistungsgruppe vorhanden, entspricht der erste Wert der Aufteilung (gem. Muster leistbzvarwsteuer;1)
        /// </summary>
        public int Leistungsgruppebereichsnummer
        {
            get
            {
                // First part of the pair for the Leistungsgruppe type: "4;7" returns 4.
                if (Datentyp != KundeninfoDatentyp.Leistungsgruppe || string.IsNullOrEmpty(DefaultWertText))
                    return 0;

                string[] parts = DefaultWertText.Split(new[] { ";" }, StringSplitOptions.None);
                if (parts.Length != 2)
                    return 0;

                int.TryParse(parts[0], out int nummer);
                return nummer;
            }
        }

        /// <summary>
        /// Hoch/Runtersortierung in der KundeninfoGruppe
        /// </summary>
        /// <param name="moveUp"></param>
        /// <returns></returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool MoveValue(bool moveUp)
        {
            if (KundeninfoGruppe == null)
                return false;

            if (KundeninfoGruppe.Values.Count == 0)
                return false;

            // A value at the first position cannot move up and one at the last position cannot
            // move down; both cases return false.
            int index = KundeninfoGruppe.Values.IndexOf(this);
            // IndexOf returns -1 if this value is missing from the list; both directions then
            // return false.
            if (moveUp && index > 0)
            {
                // Nach oben verschieben
                var valueh = KundeninfoGruppe.Values[index - 1];
                // List positions are swapped first, then Sortindex is exchanged through the
                // setters, so both objects get Changed and a change event. Example: this value at
                // index 2 with Sortindex 30 and the one at index 1 with 20 end as index 1 with 20
                // and index 2 with 30.
                KundeninfoGruppe.Values[index - 1] = this;
                KundeninfoGruppe.Values[index] = valueh;

                // Sortierfelder vertauschen
                int sorth = valueh.Sortindex;
                valueh.Sortindex = this.Sortindex;
                this.Sortindex = sorth;

                return true;
            }
            else if (!moveUp && index >= 0 && index < KundeninfoGruppe.Values.Count - 1)
            {
                // Nach unten verschieben
                var valueh = KundeninfoGruppe.Values[index + 1];
                // Mirror of the upward case with the following element; if the sort indices
                // ascended with list order before the move, they still do afterwards.
                KundeninfoGruppe.Values[index + 1] = this;
                KundeninfoGruppe.Values[index] = valueh;

                // Sortierfelder vertauschen
                int sorth = valueh.Sortindex;
                valueh.Sortindex = this.Sortindex;
                this.Sortindex = sorth;

                return true;
            }

            return false;
        }

        /// <summary>
        /// Kopie des aktuellen Wertes.
        /// </summary>
        /// <returns>Neues Objekt mit allen wichtigen Eigenschaften</returns>
        public KundeninfoWert Copy()
        {
            // Id, group id and Sortindex are reset to 0 so the copy belongs to no group. The
            // default fields, DefaultAktiv, CalcErrorMsg and the sync data keep their initial
            // values. The initializer runs the setters, so Changed becomes true as soon as a
            // copied value differs from its initial value.
            return new KundeninfoWert()
            {
                Id = 0,
                KundeninfoGruppeId = 0,
                AuswahlAngaben = this.AuswahlAngaben,
                Bezeichnung = this.Bezeichnung,
                Datentyp = this.Datentyp,
                Format = this.Format,
                Formel = this.Formel,
                Sortindex = 0
            };
        }

        public void SetDefaultWert(string input)
        {
            // Empty or null input clears the text, number and date defaults and turns DefaultAktiv
            // off; DefaultWertPsqlId is left as it is.
            if (string.IsNullOrEmpty(input))
            {
                DefaultWertText = string.Empty;
                DefaultWertNumerisch = 0;
                DefaultWertDatum = DateTime.MinValue;
                DefaultAktiv = false;
                return;
            }

            switch (Datentyp)
            {
                case KundeninfoDatentyp.Numerisch:
                    // Parses in the current culture; unparsable text leaves 0. With a percent
                    // format, input "15" is stored as 0.15, which "#0.## %" displays again as "15
                    // %".
                    decimal.TryParse(input, out decimal dummy);
                    if (string.IsNullOrEmpty(Format) == false && Format.Contains("%"))
                        dummy = dummy / 100;

                    DefaultWertNumerisch = dummy;
                    break;
                case KundeninfoDatentyp.Datum:
                    // A general parse in the current culture is tried first; then compact
                    // day-month-year digits in the two exact formats. If both fail, the date is
                    // stored as MinValue.
                    if (DateTime.TryParse(input, out DateTime dummyDate))
                    {
                        DefaultWertDatum = dummyDate;
                    }
                    else if (DateTime.TryParseExact(input, new string[] { "ddMMyy", "ddMMyyyy" }, null, DateTimeStyles.None, out dummyDate))
                    {
                        DefaultWertDatum = dummyDate;
                    }
                    else
                    {
                        DefaultWertDatum = DateTime.MinValue;
                    }
                    break;
                case KundeninfoDatentyp.Leistungsgruppe:
                case KundeninfoDatentyp.Leistungstyp:
                    // Only input that splits into exactly two parts on ';' is kept. For example
                    // "4;7" is stored, while "4" stores null, which the number getters read as 0.
                    string[] parts = input.Split(new[] { ";" }, StringSplitOptions.None);
                    if (parts.Length == 2)
                        DefaultWertText = input;
                    else
                        DefaultWertText = null;
                    break;
                case KundeninfoDatentyp.JaNein:
                    // "true" in any casing or "1" gives 1, anything else gives 0, matching the ==
                    // 1 test in DefaultWert.
                    if (input.ToLower() == "true" || input == "1")
                        DefaultWertNumerisch = 1.0M;
                    else
                        DefaultWertNumerisch = 0.0M;
                    break;
                default:
                    // Text, the selection types and any other type store the raw input.
                    DefaultWertText = input;
                    break;

            }
            // Reached for every non-empty input, even when parsing fell back to 0, MinValue or
            // null.
            DefaultAktiv = true;
        }

        /// <summary>
        /// Ob die Auswahl enthalten ist.
        /// </summary>
        /// <param name="auswahl"></param>
        /// <returns></returns>
        public bool ContainsAuswahl(string auswahl)
        {
            // Any type other than the two selection types throws instead of returning false.
            if (Datentyp != KundeninfoDatentyp.Auswahl && Datentyp != KundeninfoDatentyp.Mehrfachauswahl)
                throw new InvalidOperationException("Der Datentyp ist keine Auswahl/Mehrfachauswahl");

            if (string.IsNullOrEmpty(AuswahlAngaben))
                return false;

            // AuswahlAngaben is a '|'-separated list matched by whole entry, case-sensitive and
            // untrimmed. With "A|B|C", "B" matches but " B" does not, and null never matches.
            string[] values = AuswahlAngaben.Split('|');
            foreach (string item in values)
            {
                if (item == auswahl)
                    return true;
            }
            return false;
        }


        bool datentypChanged;

        /// <summary>
        /// Zeigt an ob der Datentyp geändert wurde
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public bool DatentypChanged
        {
            get { return datentypChanged; }
            set
            {
                // Writes are dropped silently unless HasPersonValues is true; no event is raised
                // and Changed is not set.
                if (HasPersonValues)
                {
                    datentypChanged = value;
                }
            }
        }
        #endregion

        #region Hilfsfunktionen
        /// <summary>
        /// Joins the group's FullName and the label with a backslash, so a group named "X" and the
        /// label "Y" give "X\Y"; without a group only the label is returned.
        /// </summary>
        public string FullName => KundeninfoGruppe == null ? Bezeichnung : (KundeninfoGruppe.FullName + "\\" + Bezeichnung);
        #endregion

        #region SyncInformation
        /// <summary>
        /// Plain auto-properties without change tracking; assigning them neither sets Changed nor
        /// raises events.
        /// </summary>
        public KundeninfoWertSync SyncInformation { get; set; }
        public bool SyncInformationLoaded { get; set; }
        #endregion
    }
}
