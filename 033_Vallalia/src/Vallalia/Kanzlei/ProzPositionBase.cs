/*
 * Holds one persistable position record: a flat set of scalar properties plus three references
 * (Prozess, ParentPosition, Fachbereich), each paired with a long Id and a loaded flag. Each
 * scalar setter returns early on an equal value; otherwise it stores the value, sets the inherited
 * Changed flag and raises PropertyChanged with the property name. The reference setters also write
 * the matching Id property. The Id setters drop a held object whose Id no longer matches, so the
 * object and its Id stay in step. BaseObjectEquals compares two instances field by field, using
 * the Id properties in place of the referenced objects.
 */
using System;
using System.ComponentModel;
using Vallalia.ComponentModel;

namespace Vallalia.Kanzlei {
	/// <summary>
	/// <see cref="Vallalia.Kanzlei.ProzPositionBase"/> ist eine generierte Klasse, deren Instanzen persistiert werden können.
	/// Eine ausführliche Erläuterung zur Verwendung und Datenbankeigenschaften entnehmen Sie der entsprechenden Dokumentation
	/// im Abschnitt "Common Model Library".
	/// 
	/// WARNUNG: Änderungen an dieser Klasse gehen verloren, wenn die Klassen neu generiert werden!
	/// </summary>
	/// <seealso cref="Vallalia.BaseObject" />
	[Serializable]
	public class ProzPositionBase : BaseObject {

		#region fields
		#region fields for properties initialized with default values

		/// <summary>
		/// No initializer, so this stays Guid.Empty until assigned, even though the property is
		/// marked Required.
		/// </summary>
		Guid _positionGuid;
		Int32 _sortOrder 	= 0;
		Int16 _bearbeitungsStatus 	= (Int16)0;
		string _bezeichnung;
		string _bezeichnungUrl;
		string _beschreibung;
		/// <summary>
		/// Starts as Guid.Empty, which is the same as the type's default.
		/// </summary>
		Guid _pluginGuid 	= System.Guid.Empty;
		/// <summary>
		/// Both byte[] fields are compared by reference in their setters but by content in
		/// BaseObjectEquals, through ArrayHelper.
		/// </summary>
		byte[] _pluginSettings;
		Boolean _modalWindow 	= false;
		Boolean _initializeOnStart 	= false;
		/// <summary>
		/// Both Stichtag dates start at DateTime.MinValue. _lastChanges and _netArchivDokDatum have
		/// no initializer but get the same value as default(DateTime).
		/// </summary>
		DateTime _stichtagFibu 	= System.DateTime.MinValue;
		DateTime _stichtagBilanz 	= System.DateTime.MinValue;
		Int16 _zeitraumEst 	= (Int16)0;
		Boolean _printBold 	= false;
		Int32 _printForeColor;
		DateTime _lastChanges;
		byte[] _sbZuord;
		String _auftragKeyInfo;
		Boolean _controllingStop 	= false;
		Boolean _controllingDone 	= false;
		Int32 _leaTypNr;
		Int32 _leaGroupNr;
		Boolean _disableArchivSync 	= false;
		Int32 _bereichsNr;
		Boolean _leaveAufgabenList 	= false;
		/// <summary>
		/// Backing fields for the three lazily loaded references. Their getters return these fields
		/// directly, and the matching Id fields below carry the key whenever no object is held.
		/// </summary>
		Prozess _prozess;
		ProzPositionBase _parentPosition;
		DrariRia.Fachbereiche _fachbereich;
		ProzStandardFunktionen _standardFunktionen;
		/// <summary>
		/// The two 64-bit fields are read and written together through AllAuswertungstypen.
		/// </summary>
		Int64 _auswertungstypen 	= (Int64)0;
		Int64 _auswertungstypen2 	= (Int64)0;
		DateTime _netArchivDokDatum;
		Boolean _netArchivDisableSync 	= false;

		#endregion
		#region Lazy Fields für non-auto properies

		/// <summary>
		/// Each reference has a loaded flag and a stored Id. Inside this class a flag is only ever
		/// cleared, in the Id setter when the held object is dropped. Setting a flag to true
		/// happens only through the public property.
		/// </summary>
		bool _prozessLoaded;
		long _prozessId;
		bool _parentPositionLoaded;
		long _parentPositionId;
		bool _fachbereichLoaded;
		long _fachbereichId;

		/// <summary>
		/// Browsable(false) keeps these bookkeeping flags out of property grids and other designer
		/// views.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public bool ProzessLoaded {
			get { return _prozessLoaded; }
			set { _prozessLoaded = value; }
		}

		[System.ComponentModel.Browsable(false)]
		public bool ParentPositionLoaded {
			get { return _parentPositionLoaded; }
			set { _parentPositionLoaded = value; }
		}

		[System.ComponentModel.Browsable(false)]
		public bool FachbereichLoaded {
			get { return _fachbereichLoaded; }
			set { _fachbereichLoaded = value; }
		}

		#endregion
		#endregion

		#region XrmSchema 1.00.00.00
		#region properties

		[Required(true)]
		public virtual Guid PositionGuid {
			get { return _positionGuid; }
			set {
				// An equal value returns without touching Changed or raising the event, so
				// assigning the current value again leaves the record unchanged.
				if (_positionGuid != value) {
					_positionGuid = value;
					// Changed is set before the event, so PropertyChanged handlers already see the
					// record marked as changed.
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("PositionGuid"));
				}
			}
		}

		[Required(true)]
		[DisplayFormat("0.")]
		public virtual Int32 SortOrder {
			get { return _sortOrder; }
			set {
				if (_sortOrder != value) {
					_sortOrder = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("SortOrder"));
				}
			}
		}

		[System.ComponentModel.DisplayName("Bearbeitungsstatus")]
		[Required(true)]
		[DisplayFormat("0.")]
		public virtual Int16 BearbeitungsStatus {
			get { return _bearbeitungsStatus; }
			set {
				if (_bearbeitungsStatus != value) {
					_bearbeitungsStatus = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("BearbeitungsStatus"));
				}
			}
		}

		[Required(true)]
		public virtual string Bezeichnung {
			get { return _bezeichnung; }
			set {
				// String != compares content ordinally, so replacing null with "" counts as a
				// change and raises the event.
				if (_bezeichnung != value) {
					_bezeichnung = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Bezeichnung"));
				}
			}
		}

		public virtual string BezeichnungUrl {
			get { return _bezeichnungUrl; }
			set {
				if (_bezeichnungUrl != value) {
					_bezeichnungUrl = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("BezeichnungUrl"));
				}
			}
		}

		public virtual string Beschreibung {
			get { return _beschreibung; }
			set {
				if (_beschreibung != value) {
					_beschreibung = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Beschreibung"));
				}
			}
		}

		[Required(true)]
		public virtual Guid PluginGuid {
			get { return _pluginGuid; }
			set {
				if (_pluginGuid != value) {
					_pluginGuid = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("PluginGuid"));
				}
			}
		}

		public virtual byte[] PluginSettings {
			get { return _pluginSettings; }
			set {
				// For arrays != compares references. Assigning a new array with identical bytes
				// marks the record changed. Editing the current array in place sets nothing and
				// raises nothing.
				if (_pluginSettings != value) {
					_pluginSettings = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("PluginSettings"));
				}
			}
		}

		[TypeConverter(typeof(JaNeinConverter))]
		public virtual Boolean ModalWindow {
			get { return _modalWindow; }
			set {
				if (_modalWindow != value) {
					_modalWindow = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("ModalWindow"));
				}
			}
		}

		[TypeConverter(typeof(JaNeinConverter))]
		public virtual Boolean InitializeOnStart {
			get { return _initializeOnStart; }
			set {
				if (_initializeOnStart != value) {
					_initializeOnStart = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("InitializeOnStart"));
				}
			}
		}

		[TypeConverter(typeof(DateConverter))]
		[DisplayFormat("dd.MM.yyyy")]
		public virtual DateTime StichtagFibu {
			get { return _stichtagFibu; }
			set {
				// DateTime equality compares ticks only, so a value that differs from the current
				// one only in Kind is treated as unchanged.
				if (_stichtagFibu != value) {
					_stichtagFibu = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("StichtagFibu"));
				}
			}
		}

		[TypeConverter(typeof(DateConverter))]
		[DisplayFormat("dd.MM.yyyy")]
		public virtual DateTime StichtagBilanz {
			get { return _stichtagBilanz; }
			set {
				if (_stichtagBilanz != value) {
					_stichtagBilanz = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("StichtagBilanz"));
				}
			}
		}

		[DisplayFormat("0.")]
		public virtual Int16 ZeitraumEst {
			get { return _zeitraumEst; }
			set {
				if (_zeitraumEst != value) {
					_zeitraumEst = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("ZeitraumEst"));
				}
			}
		}

		[TypeConverter(typeof(JaNeinConverter))]
		public virtual Boolean PrintBold {
			get { return _printBold; }
			set {
				if (_printBold != value) {
					_printBold = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("PrintBold"));
				}
			}
		}

		[DisplayFormat("0.")]
		public virtual Int32 PrintForeColor {
			get { return _printForeColor; }
			set {
				if (_printForeColor != value) {
					_printForeColor = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("PrintForeColor"));
				}
			}
		}

		public virtual DateTime LastChanges {
			get { return _lastChanges; }
			set {
				if (_lastChanges != value) {
					_lastChanges = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("LastChanges"));
				}
			}
		}

		public virtual byte[] SbZuord {
			get { return _sbZuord; }
			set {
				if (_sbZuord != value) {
					_sbZuord = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("SbZuord"));
				}
			}
		}

		public virtual String AuftragKeyInfo {
			get { return _auftragKeyInfo; }
			set {
				if (_auftragKeyInfo != value) {
					_auftragKeyInfo = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("AuftragKeyInfo"));
				}
			}
		}

		[TypeConverter(typeof(JaNeinConverter))]
		public virtual Boolean ControllingStop {
			get { return _controllingStop; }
			set {
				if (_controllingStop != value) {
					_controllingStop = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("ControllingStop"));
				}
			}
		}

		[TypeConverter(typeof(JaNeinConverter))]
		public virtual Boolean ControllingDone {
			get { return _controllingDone; }
			set {
				if (_controllingDone != value) {
					_controllingDone = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("ControllingDone"));
				}
			}
		}

		[DisplayFormat("0.")]
		public virtual Int32 LeaTypNr {
			get { return _leaTypNr; }
			set {
				if (_leaTypNr != value) {
					_leaTypNr = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("LeaTypNr"));
				}
			}
		}

		[DisplayFormat("0.")]
		public virtual Int32 LeaGroupNr {
			get { return _leaGroupNr; }
			set {
				if (_leaGroupNr != value) {
					_leaGroupNr = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("LeaGroupNr"));
				}
			}
		}

		[TypeConverter(typeof(JaNeinConverter))]
		public virtual Boolean DisableArchivSync {
			get { return _disableArchivSync; }
			set {
				if (_disableArchivSync != value) {
					_disableArchivSync = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("DisableArchivSync"));
				}
			}
		}

		[DisplayFormat("0.")]
		public virtual Int32 BereichsNr {
			get { return _bereichsNr; }
			set {
				if (_bereichsNr != value) {
					_bereichsNr = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("BereichsNr"));
				}
			}
		}

		[TypeConverter(typeof(JaNeinConverter))]
		public virtual Boolean LeaveAufgabenList {
			get { return _leaveAufgabenList; }
			set {
				if (_leaveAufgabenList != value) {
					_leaveAufgabenList = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("LeaveAufgabenList"));
				}
			}
		}

		/// <value>
		/// <see cref="Prozess"/>
		/// </value>
		[Required(true)]
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		public virtual Prozess Prozess {
			//returning field directly to avoid confusion caused by lazy load
			get { return _prozess; }
			// The assignment order matters. _prozess is set first, so the ProzessId setter called
			// below finds a matching object and keeps it. If the Id were written first, that
			// setter would see the old object with a different Id and reset Prozess to null.
			set {
				// The comparison is by reference, so a different instance with the same Id still
				// counts as a change and raises both events.
				if (!Object.ReferenceEquals(_prozess, value)) {
					_prozess = value;
					Changed = true;
					// Example: assigning a Prozess with Id 42 while the stored Id is 7 stores 42
					// and raises "ProzessId" before "Prozess". Assigning null writes 0.
					ProzessId = value != null ? value.Id : 0;
					OnPropertyChanged(new PropertyChangedEventArgs("Prozess"));
				}
			}
		}

		/// <value>
		/// <see cref="Vallalia.Kanzlei.ProzPositionBase"/>
		/// </value>
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		public virtual ProzPositionBase ParentPosition {
			//returning field directly to avoid confusion caused by lazy load
			get { return _parentPosition; }
			set {
				if (!Object.ReferenceEquals(_parentPosition, value)) {
					_parentPosition = value;
					Changed = true;
					// Same pattern as Prozess. The target type is this class itself, so positions
					// can form a parent chain.
					ParentPositionId = value != null ? value.Id : 0;
					OnPropertyChanged(new PropertyChangedEventArgs("ParentPosition"));
				}
			}
		}

		/// <summary>
		/// Verweis auf den Fachbereich dieses Objekts. Wird er gelöscht, 
		/// wird dieser Verweis auf NULL gesetzt.
		/// </summary>
		/// <value>
		/// <see cref="DrariRia.Fachbereiche"/>
		/// </value>
		[OnReferredDeleted(DeleteReferrerAction.SetNull)]
		[DefaultValue(null)]
		public virtual DrariRia.Fachbereiche Fachbereich {
			//returning field directly to avoid confusion caused by lazy load
			get { return _fachbereich; }
			set {
				if (!Object.ReferenceEquals(_fachbereich, value)) {
					_fachbereich = value;
					Changed = true;
					// Same pattern as Prozess. The OnReferredDeleted attribute here uses SetNull
					// instead of Cascade.
					FachbereichId = value != null ? value.Id : 0;
					OnPropertyChanged(new PropertyChangedEventArgs("Fachbereich"));
				}
			}
		}

		/// <summary>
		/// Unlike the three references above, this property has no Id companion, no loaded flag and
		/// no lazy handling.
		/// </summary>
		public virtual ProzStandardFunktionen StandardFunktionen {
			get { return _standardFunktionen; }
			set {
				if (_standardFunktionen != value) {
					_standardFunktionen = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("StandardFunktionen"));
				}
			}
		}

		[DisplayFormat("0.")]
		public virtual Int64 Auswertungstypen {
			get { return _auswertungstypen; }
			set {
				if (_auswertungstypen != value) {
					_auswertungstypen = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Auswertungstypen"));
				}
			}
		}

		[DisplayFormat("0.")]
		public virtual Int64 Auswertungstypen2 {
			get { return _auswertungstypen2; }
			set {
				if (_auswertungstypen2 != value) {
					_auswertungstypen2 = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Auswertungstypen2"));
				}
			}
		}

		[TypeConverter(typeof(DateConverter))]
		[DisplayFormat("dd.MM.yyyy")]
		public virtual DateTime NetArchivDokDatum {
			get { return _netArchivDokDatum; }
			set {
				if (_netArchivDokDatum != value) {
					_netArchivDokDatum = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("NetArchivDokDatum"));
				}
			}
		}

		[TypeConverter(typeof(JaNeinConverter))]
		public virtual Boolean NetArchivDisableSync {
			get { return _netArchivDisableSync; }
			set {
				if (_netArchivDisableSync != value) {
					_netArchivDisableSync = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("NetArchivDisableSync"));
				}
			}
		}

		#endregion
		#region modifiers for properties

		public virtual long ProzessId {
			// The held object's current Id wins over the stored field, so an Id the object
			// receives after assignment shows up here. With no object held, the stored Id is
			// returned.
			get { return this.Prozess?.Id ?? _prozessId; }
			set {
				#region Equals-Check
				// The check compares against the stored field, not the getter result, so it can
				// differ from what ProzessId currently returns when an object is held.
				if (_prozessId == value) {
					return;
				}
				#endregion

				// The new Id is stored and announced first. The held object is reconciled
				// afterwards.
				_prozessId = value;
				OnPropertyChanged("ProzessId");
				Changed = true;

				// Example: the held Prozess has Id 42 and ProzessId is set to 7. The Prozess =
				// null call runs the Prozess setter, which writes ProzessId = 0 and raises
				// "Prozess". The Id is then restored to 7 below. Net result: no object, Id 7,
				// loaded flag false, and "ProzessId" raised three times.
				if (_prozess != null) {
					if (_prozess.Id != value) {
						Prozess = null;
						// Clearing the flag marks that the object for the new Id has not been
						// loaded.
						_prozessLoaded = false;

						// This restore is needed because Prozess = null has just overwritten
						// _prozessId with 0.
						_prozessId = value;
						OnPropertyChanged("ProzessId");
					}
				}
			}
		}

		/// <summary>
		/// Sets the object and its Id together without setting Changed and without raising
		/// "ProzessId". It can raise "Prozess" if asked. The loaded flag is left as it was. A null
		/// value stores Id 0.
		/// </summary>
		internal protected void SetProzess(Prozess value, bool raisePropertyChanged) {
			_prozess = value;
			if (value == null) {
				_prozessId = 0L;
			}
			else {
				_prozessId = value.Id;
			}
			if (raisePropertyChanged) {
				OnPropertyChanged("Prozess");
			}
		}


		/// <summary>
		/// Same logic as ProzessId, applied to the parent position, including the temporary reset
		/// to 0 and the restore.
		/// </summary>
		public virtual long ParentPositionId {
			get { return this.ParentPosition?.Id ?? _parentPositionId; }
			set {
				#region Equals-Check
				if (_parentPositionId == value) {
					return;
				}
				#endregion

				_parentPositionId = value;
				OnPropertyChanged("ParentPositionId");
				Changed = true;

				// A held parent with a different Id is dropped. The loaded flag is cleared and the
				// requested Id is written back.
				if (_parentPosition != null) {
					if (_parentPosition.Id != value) {
						ParentPosition = null;
						_parentPositionLoaded = false;

						_parentPositionId = value;
						OnPropertyChanged("ParentPositionId");
					}
				}
			}
		}

		/// <summary>
		/// Same as SetProzess: it sets the parent and its Id without marking the record changed.
		/// </summary>
		internal protected void SetParentPosition(ProzPositionBase value, bool raisePropertyChanged) {
			_parentPosition = value;
			if (value == null) {
				_parentPositionId = 0L;
			}
			else {
				_parentPositionId = value.Id;
			}
			if (raisePropertyChanged) {
				OnPropertyChanged("ParentPosition");
			}
		}


		/// <summary>
		/// Same logic as ProzessId, applied to the Fachbereich reference.
		/// </summary>
		public virtual long FachbereichId {
			get { return this.Fachbereich?.Id ?? _fachbereichId; }
			set {
				#region Equals-Check
				if (_fachbereichId == value) {
					return;
				}
				#endregion

				_fachbereichId = value;
				OnPropertyChanged("FachbereichId");
				Changed = true;

				// A held Fachbereich with a different Id is dropped. The loaded flag is cleared
				// and the requested Id is written back.
				if (_fachbereich != null) {
					if (_fachbereich.Id != value) {
						Fachbereich = null;
						_fachbereichLoaded = false;

						_fachbereichId = value;
						OnPropertyChanged("FachbereichId");
					}
				}
			}
		}

		/// <summary>
		/// Same as SetProzess: it sets the Fachbereich and its Id without marking the record
		/// changed.
		/// </summary>
		internal protected void SetFachbereich(DrariRia.Fachbereiche value, bool raisePropertyChanged) {
			_fachbereich = value;
			if (value == null) {
				_fachbereichId = 0L;
			}
			else {
				_fachbereichId = value.Id;
			}
			if (raisePropertyChanged) {
				OnPropertyChanged("Fachbereich");
			}
		}

		/// <summary>
		/// Combines both 64-bit values into one tuple. The setter assigns through the two
		/// properties, so each half raises its own event only if it changed. No event is raised
		/// under the combined name.
		/// </summary>
		public (long, long) AllAuswertungstypen
		{
			get { return (Auswertungstypen, Auswertungstypen2); }
			set
			{
				// Example: setting (5, 0) when the current values are (5, 3) changes only
				// Auswertungstypen2, so one event and Changed are raised.
				Auswertungstypen = value.Item1;
				Auswertungstypen2 = value.Item2;
			}
		}
		#endregion

		#region static methods
		/// <summary>
		/// Gibt einen Wert zurück, der anzeigt, ob die angegebenen Objekte identisch sind.
		/// </summary>
		/// <param name="x">Ein Objekt auf Gleichheit enthalten in y.</param>
		/// <param name="y">Ein Objekt auf Gleichheit enthalten in x.</param>
		/// <returns><c>true</c>, wenn beide angegebenen Objekte identisch sind,
		/// andernfalls <c>false</c>.</returns>
		public static bool BaseObjectEquals(ProzPositionBase x, ProzPositionBase y) {
			// Shortcut that treats a null array and an empty array as equal and ignores no
			// properties.
			return BaseObjectEquals(x, y, true, null);
		}
		/// <summary>
		/// Gibt einen Wert zurück, der anzeigt, ob die angegebenen Objekte identisch sind.
		/// </summary>
		/// <param name="x">Ein Objekt auf Gleichheit enthalten in y.</param>
		/// <param name="y">Ein Objekt auf Gleichheit enthalten in x.</param>
		/// <param name="treatNullAndEmptyArrayAsEqual"><c>true</c>, wenn <c>null</c> und <c>new byte[0]</c> als gleich
		/// erkannt werden soll, andernfalls <c>false</c>.</param>
		/// <param name="ignoreProperty">Ein Prädikat, das <c>true</c> zurück gibt, wenn die übergebene Property für die 
		/// Beurteilung der Gleichheit ignoriert werden soll, andernfalls wird
		/// <c>false</c> zurück gegeben.</param>
		/// <returns><c>true</c>, wenn beide angegebenen Objekte identisch sind,
		/// andernfalls <c>false</c>.</returns>
		public static bool BaseObjectEquals(ProzPositionBase x, ProzPositionBase y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null) {
			// This also covers the case where both arguments are null.
			if (Object.ReferenceEquals(x, y)) {
				return true;
			}
			// Exactly one argument is null at this point, so the instances cannot be equal.
			if (x == null ||
				y == null) {
				return false;
			}
			// The && chain stops at the first mismatch, so the predicate is not called for the
			// names after it. References are compared through ProzessId, ParentPositionId and
			// FachbereichId. To skip them, the predicate must accept those Id names, not "Prozess"
			// and the others. Because the Id properties are compared, an unloaded Id matches a
			// loaded object with the same Id. The record's own Id and Changed flag are not in the
			// chain.
			if (((ignoreProperty != null && ignoreProperty("PositionGuid")) ||
				x.PositionGuid == y.PositionGuid) &&
				((ignoreProperty != null && ignoreProperty("SortOrder")) ||
				x.SortOrder == y.SortOrder) &&
				((ignoreProperty != null && ignoreProperty("BearbeitungsStatus")) ||
				x.BearbeitungsStatus == y.BearbeitungsStatus) &&
				((ignoreProperty != null && ignoreProperty("Bezeichnung")) ||
				x.Bezeichnung == y.Bezeichnung) &&
				((ignoreProperty != null && ignoreProperty("BezeichnungUrl")) ||
				x.BezeichnungUrl == y.BezeichnungUrl) &&
				((ignoreProperty != null && ignoreProperty("Beschreibung")) ||
				x.Beschreibung == y.Beschreibung) &&
				((ignoreProperty != null && ignoreProperty("PluginGuid")) ||
				x.PluginGuid == y.PluginGuid) &&
				((ignoreProperty != null && ignoreProperty("PluginSettings")) ||
				Vallalia.Common.ArrayHelper.Equals(x.PluginSettings, y.PluginSettings, treatNullAndEmptyArrayAsEqual)) &&
				((ignoreProperty != null && ignoreProperty("ModalWindow")) ||
				x.ModalWindow == y.ModalWindow) &&
				((ignoreProperty != null && ignoreProperty("InitializeOnStart")) ||
				x.InitializeOnStart == y.InitializeOnStart) &&
				((ignoreProperty != null && ignoreProperty("StichtagFibu")) ||
				x.StichtagFibu == y.StichtagFibu) &&
				((ignoreProperty != null && ignoreProperty("StichtagBilanz")) ||
				x.StichtagBilanz == y.StichtagBilanz) &&
				((ignoreProperty != null && ignoreProperty("ZeitraumEst")) ||
				x.ZeitraumEst == y.ZeitraumEst) &&
				((ignoreProperty != null && ignoreProperty("PrintBold")) ||
				x.PrintBold == y.PrintBold) &&
				((ignoreProperty != null && ignoreProperty("PrintForeColor")) ||
				x.PrintForeColor == y.PrintForeColor) &&
				((ignoreProperty != null && ignoreProperty("LastChanges")) ||
				x.LastChanges == y.LastChanges) &&
				((ignoreProperty != null && ignoreProperty("SbZuord")) ||
				Vallalia.Common.ArrayHelper.Equals(x.SbZuord, y.SbZuord, treatNullAndEmptyArrayAsEqual)) &&
				((ignoreProperty != null && ignoreProperty("AuftragKeyInfo")) ||
				x.AuftragKeyInfo == y.AuftragKeyInfo) &&
				((ignoreProperty != null && ignoreProperty("ControllingStop")) ||
				x.ControllingStop == y.ControllingStop) &&
				((ignoreProperty != null && ignoreProperty("ControllingDone")) ||
				x.ControllingDone == y.ControllingDone) &&
				((ignoreProperty != null && ignoreProperty("LeaTypNr")) ||
				x.LeaTypNr == y.LeaTypNr) &&
				((ignoreProperty != null && ignoreProperty("LeaGroupNr")) ||
				x.LeaGroupNr == y.LeaGroupNr) &&
				((ignoreProperty != null && ignoreProperty("DisableArchivSync")) ||
				x.DisableArchivSync == y.DisableArchivSync) &&
				((ignoreProperty != null && ignoreProperty("BereichsNr")) ||
				x.BereichsNr == y.BereichsNr) &&
				((ignoreProperty != null && ignoreProperty("LeaveAufgabenList")) ||
				x.LeaveAufgabenList == y.LeaveAufgabenList) &&
				((ignoreProperty != null && ignoreProperty("ProzessId")) ||
				x.ProzessId == y.ProzessId) &&
				((ignoreProperty != null && ignoreProperty("ParentPositionId")) ||
				x.ParentPositionId == y.ParentPositionId) &&
				((ignoreProperty != null && ignoreProperty("FachbereichId")) ||
				x.FachbereichId == y.FachbereichId) &&
				((ignoreProperty != null && ignoreProperty("StandardFunktionen")) ||
				x.StandardFunktionen == y.StandardFunktionen) &&
				((ignoreProperty != null && ignoreProperty("Auswertungstypen")) ||
				x.Auswertungstypen == y.Auswertungstypen) &&
				((ignoreProperty != null && ignoreProperty("Auswertungstypen2")) ||
				x.Auswertungstypen2 == y.Auswertungstypen2) &&
				((ignoreProperty != null && ignoreProperty("NetArchivDokDatum")) ||
				x.NetArchivDokDatum == y.NetArchivDokDatum) &&
				((ignoreProperty != null && ignoreProperty("NetArchivDisableSync")) ||
				x.NetArchivDisableSync == y.NetArchivDisableSync)) {
				// Reached only when every property is either equal or skipped by the predicate.
				return true;
			}
			return false;
		}

		#endregion
		#region additional static methods from model


		#endregion
		#endregion
	}
}
