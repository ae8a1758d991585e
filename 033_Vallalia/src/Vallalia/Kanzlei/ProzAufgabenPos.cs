/*
 * Holds one task position as a change-tracked record derived from BaseObject. Its property setters
 * store a value only when it differs, then set Changed and raise PropertyChanged. The two object
 * references, Aufgabe and ArchivPosition, each have a long id property that is kept in step in
 * both directions. Assigning an object copies its Id into the id property. Assigning a different
 * id drops the loaded object but keeps the new id. BaseObjectEquals compares two positions field
 * by field, using those ids instead of the referenced objects, and can skip named properties
 * through a predicate.
 */
using System;
using System.ComponentModel;
using System.Dynamic;
using Vallalia;
using Vallalia.Common;
using Vallalia.ComponentModel;

namespace Vallalia.Kanzlei {
	[Serializable]
	public class ProzAufgabenPos : BaseObject {

		public ProzAufgabenPos() {}

		private Guid _aufgabenGuid;

			[Required(true)]
			public virtual Guid AufgabenGuid {
				get {
					return _aufgabenGuid;
				}
				set {
					// Because of this equality guard, assigning the current value again leaves
					// Changed as it is and raises no notification; the other plain setters in this
					// class follow the same pattern.
					if (_aufgabenGuid != value) {
						_aufgabenGuid = value;
						Changed = true;
						OnPropertyChanged(new PropertyChangedEventArgs("AufgabenGuid"));
					}
				}
			}

		private Guid _aufgabenPositionGuid;

			[Required(true)]
			public virtual Guid AufgabenPositionGuid {
				get {
					return _aufgabenPositionGuid;
				}
				set {
					if (_aufgabenPositionGuid != value) {
						_aufgabenPositionGuid = value;
						Changed = true;
						OnPropertyChanged(new PropertyChangedEventArgs("AufgabenPositionGuid"));
					}
				}
			}

		private Guid _aufgabenPositionParentGuid;

			[Required(true)]
			public virtual Guid AufgabenPositionParentGuid {
				get {
					return _aufgabenPositionParentGuid;
				}
				set {
					if (_aufgabenPositionParentGuid != value) {
						_aufgabenPositionParentGuid = value;
						Changed = true;
						OnPropertyChanged(new PropertyChangedEventArgs("AufgabenPositionParentGuid"));
					}
				}
			}

		#region Link/Reference properties (1:1)

		/// <summary>
		/// Backing field for the owning list; its Id is mirrored in _aufgabeId, and AufgabeId reads
		/// from this field whenever it is set.
		/// </summary>
		private ProzAufgabenList _aufgabe;

		/// <summary>
		/// Eigentümer/Creator: Aufgabe-ProzAufgabenPos
		/// </summary>
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[System.ComponentModel.DefaultValue(null)]
		public virtual ProzAufgabenList Aufgabe {
			get {
				return _aufgabe;
			}
			set {
				if (_aufgabe != value) {
					_aufgabe = value;
					Changed = true;
					// Routes through the AufgabeId setter so the id follows the object: null gives
					// 0, and a list with Id 42 gives 42. Since _aufgabe already holds value at
					// this point, that setter's reset branch does not fire, and its "AufgabeId"
					// notification comes before the "Aufgabe" one raised below.
					AufgabeId = (value == null ? 0 : value.Id);
					OnPropertyChanged(new PropertyChangedEventArgs("Aufgabe"));
				}
			}
		}

		/// <summary>
		/// Points to another instance of this same class, so positions can reference each other.
		/// The id is tracked in _archivPositionId just as Aufgabe's is.
		/// </summary>
		private ProzAufgabenPos _archivPosition;

		/// <summary>
		/// Eigentümer/Creator: ArchivPosition-Kinder
		/// </summary>
		[OnReferredDeleted(DeleteReferrerAction.SetNull)]
		[System.ComponentModel.DefaultValue(null)]
		public virtual ProzAufgabenPos ArchivPosition {
			get {
				return _archivPosition;
			}
			set {
				if (_archivPosition != value) {
					_archivPosition = value;
					Changed = true;
					// Same id mirroring as in Aufgabe: null stores 0, otherwise the referenced
					// position's Id.
					ArchivPositionId = (value == null ? 0 : value.Id);
					OnPropertyChanged(new PropertyChangedEventArgs("ArchivPosition"));
				}
			}
		}
		#endregion


		private int _sortOrder;

			[Required(true)]

			[DisplayFormat("0.")]
			public virtual int SortOrder {
				get {
					return _sortOrder;
				}
				set {
					if (_sortOrder != value) {
						_sortOrder = value;
						Changed = true;
						OnPropertyChanged(new PropertyChangedEventArgs("SortOrder"));
					}
				}
			}

		private short _checkStatus;
		/// <summary>
		/// Die Datenbankstruktur erfordert hier eine int-Zahl. Zwecks besserer Handhabung wird hier aber auf short zurückgegriffen.
		/// Nach dem Datenbankzugriff wird von short nach int konvertiert, beim Schreiben umgekehrt.
		/// </summary>
			[Required(true)]

			[DisplayFormat("0.")]
			public virtual short CheckStatus {
				get {
					return _checkStatus;
				}
				set {
					if (_checkStatus != value) {
						_checkStatus = value;
						Changed = true;
						OnPropertyChanged(new PropertyChangedEventArgs("CheckStatus"));
					}
				}
			}

		private string _bezeichnung;

			[Required(true)]
			public virtual string Bezeichnung {
				get {
					return _bezeichnung;
				}
				set {
					if (_bezeichnung != value) {
						_bezeichnung = value;
						Changed = true;
						OnPropertyChanged(new PropertyChangedEventArgs("Bezeichnung"));
					}
				}
			}

		private string _bezeichnungUrl;

			public virtual string BezeichnungUrl {
				get {
					return _bezeichnungUrl;
				}
				set {
					if (_bezeichnungUrl != value) {
						_bezeichnungUrl = value;
						Changed = true;
						OnPropertyChanged(new PropertyChangedEventArgs("BezeichnungUrl"));
					}
				}
			}

		private string _beschreibung;

			public virtual string Beschreibung {
				get {
					return _beschreibung;
				}
				set {
					if (_beschreibung != value) {
						_beschreibung = value;
						Changed = true;
						OnPropertyChanged(new PropertyChangedEventArgs("Beschreibung"));
					}
				}
			}

		private bool _printBold;

			[TypeConverter(typeof(JaNeinConverter))]
			public virtual bool PrintBold {
				get {
					return _printBold;
				}
				set {
					if (_printBold != value) {
						_printBold = value;
						Changed = true;
						OnPropertyChanged(new PropertyChangedEventArgs("PrintBold"));
					}
				}
			}

		private short _bearbeitungsStatus;

			[DisplayFormat("0.")]
			public virtual short BearbeitungsStatus {
				get {
					return _bearbeitungsStatus;
				}
				set {
					if (_bearbeitungsStatus != value) {
						_bearbeitungsStatus = value;
						Changed = true;
						OnPropertyChanged(new PropertyChangedEventArgs("BearbeitungsStatus"));
					}
				}
			}

		private int _printForeColor;

			[DisplayFormat("0.")]
			public virtual int PrintForeColor {
				get {
					return _printForeColor;
				}
				set {
					if (_printForeColor != value) {
						_printForeColor = value;
						Changed = true;
						OnPropertyChanged(new PropertyChangedEventArgs("PrintForeColor"));
					}
				}
			}

		private DateTime _lastChanges;

			public virtual DateTime LastChanges {
				get {
					return _lastChanges;
				}
				set {
					if (_lastChanges != value) {
						_lastChanges = value;
						Changed = true;
						OnPropertyChanged(new PropertyChangedEventArgs("LastChanges"));
					}
				}
			}

		private int _sbNr;

			[DisplayFormat("0.")]
			public virtual int SbNr {
				get {
					return _sbNr;
				}
				set {
					if (_sbNr != value) {
						_sbNr = value;
						Changed = true;
						OnPropertyChanged(new PropertyChangedEventArgs("SbNr"));
					}
				}
			}

		private DateTime _sbDatum;

			[TypeConverter(typeof(DateConverter))]
			[DisplayFormat("dd.MM.yyyy")]
			public virtual DateTime SbDatum {
				get {
					return _sbDatum;
				}
				set {
					if (_sbDatum != value) {
						_sbDatum = value;
						Changed = true;
						OnPropertyChanged(new PropertyChangedEventArgs("SbDatum"));
					}
				}
			}

		private byte[] _werteDefinition;

			public virtual byte[] WerteDefinition {
				get {
					return _werteDefinition;
				}
				set {
					// For byte arrays, != compares references only. A new array with identical
					// contents still counts as a change, but editing bytes in the existing array
					// triggers neither Changed nor a notification.
					if (_werteDefinition != value) {
						_werteDefinition = value;
						Changed = true;
						OnPropertyChanged(new PropertyChangedEventArgs("WerteDefinition"));
					}
				}
			}

		private ProzStandardFunktionen _standardFunktionen;
		/// <summary>
		/// Die Datenbankstruktur erfordert hier eine int-Zahl. Zwecks besserer Handhabung wird hier aber auf ProzStandardFunktionen zurückgegriffen.
		/// Nach dem Datenbankzugriff wird von int nach ProzStandardFunktionen konvertiert, beim Schreiben umgekehrt.
		/// </summary>
			public virtual ProzStandardFunktionen StandardFunktionen {
				get {
					return _standardFunktionen;
				}
				set {
					if (_standardFunktionen != value) {
						_standardFunktionen = value;
						Changed = true;
						OnPropertyChanged(new PropertyChangedEventArgs("StandardFunktionen"));
					}
				}
			}

		/// <summary>
		/// First half of a pair of 64-bit values; AllAuswertungstypen reads and writes it together
		/// with Auswertungstypen2.
		/// </summary>
		private long _auswertungstypen;
		[DisplayFormat("0.")]
		public virtual long Auswertungstypen {
			get {
				return _auswertungstypen;
			}
			set {
				if (_auswertungstypen != value) {
					_auswertungstypen = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Auswertungstypen"));
				}
			}
	}

		private long _auswertungstypen2;
		[DisplayFormat("0.")]
		public virtual long Auswertungstypen2 {
			get {
				return _auswertungstypen2;
			}
			set {
				if (_auswertungstypen2 != value) {
					_auswertungstypen2 = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Auswertungstypen2"));
				}
			}
	}

	/// <summary>
	/// Returns or sets ALL auswertungstypen at once, Auswertungstypen and Auswertungstypen2.
	/// </summary>
	public (Int64 AllAuswertungstypen, Int64 AllAuswertungstypen2) AllAuswertungstypen {
		get {
			// Packs both halves into a named tuple, so callers can read or swap the complete pair
			// in one step.
			return (Auswertungstypen, Auswertungstypen2);
		}
		set {
			// Each half goes through its own property setter, so only a half that actually differs
			// raises its notification, and no "AllAuswertungstypen" event is raised. For example,
			// writing (5, 7) over (5, 0) changes only Auswertungstypen2.
			Auswertungstypen = value.AllAuswertungstypen;
			Auswertungstypen2 = value.AllAuswertungstypen2;
		}
	}

		private bool _disableArchivSync;
		/// <summary>
		/// Bei true wird dieser Auftrag nicht archiviert.
		/// </summary>
			[TypeConverter(typeof(JaNeinConverter))]
			public virtual bool DisableArchivSync {
				get {
					return _disableArchivSync;
				}
				set {
					if (_disableArchivSync != value) {
						_disableArchivSync = value;
						Changed = true;
						OnPropertyChanged(new PropertyChangedEventArgs("DisableArchivSync"));
					}
				}
			}

		private DateTime _netArchivDokDatum;

			[TypeConverter(typeof(DateConverter))]
			[DisplayFormat("dd.MM.yyyy")]
			public virtual DateTime NetArchivDokDatum {
				get {
					return _netArchivDokDatum;
				}
				set {
					if (_netArchivDokDatum != value) {
						_netArchivDokDatum = value;
						Changed = true;
						OnPropertyChanged(new PropertyChangedEventArgs("NetArchivDokDatum"));
					}
				}
			}

		private bool _netArchivDisableSync;
		/// <summary>
		/// Bei true wird dieser Auftrag nicht im Network-Archiv archiviert.
		/// </summary>
			[TypeConverter(typeof(JaNeinConverter))]
			public virtual bool NetArchivDisableSync {
				get {
					return _netArchivDisableSync;
				}
				set {
					if (_netArchivDisableSync != value) {
						_netArchivDisableSync = value;
						Changed = true;
						OnPropertyChanged(new PropertyChangedEventArgs("NetArchivDisableSync"));
					}
				}
			}

		private DateTime _stichtagFibu;

			[TypeConverter(typeof(DateConverter))]
			[DisplayFormat("dd.MM.yyyy")]
			public virtual DateTime StichtagFibu {
				get {
					return _stichtagFibu;
				}
				set {
					if (_stichtagFibu != value) {
						_stichtagFibu = value;
						Changed = true;
						OnPropertyChanged(new PropertyChangedEventArgs("StichtagFibu"));
					}
				}
			}

		private DateTime _stichtagBilanz;

			[TypeConverter(typeof(DateConverter))]
			[DisplayFormat("dd.MM.yyyy")]
			public virtual DateTime StichtagBilanz {
				get {
					return _stichtagBilanz;
				}
				set {
					if (_stichtagBilanz != value) {
						_stichtagBilanz = value;
						Changed = true;
						OnPropertyChanged(new PropertyChangedEventArgs("StichtagBilanz"));
					}
				}
			}

		//---------------------- additional generated code -----------------------		
		private bool _aufgabeLoaded;
		/// <summary>
		/// Flag with a plain setter that neither marks the object changed nor raises an event. The
		/// AufgabeId setter clears it when it discards a mismatched Aufgabe object.
		/// </summary>
		[Browsable(false)]
		public bool AufgabeLoaded { get { return _aufgabeLoaded; } set { _aufgabeLoaded = value; } }


		private long _aufgabeId;
		public virtual long AufgabeId {
			get {
				// Prefers the Id of the loaded object and falls back to the stored id when no
				// object is set. The two can therefore differ, and the object wins.
				return (Aufgabe == null ? _aufgabeId : Aufgabe.Id);
			}
			set {
				// The comparison uses the raw field, not the getter. The field can hold a
				// different value from what the getter returns while an object is loaded.
				if (_aufgabeId != value) {
					_aufgabeId = value;
					OnPropertyChanged("AufgabeId");
					Changed = true;
					
					// An id that disagrees with the loaded object discards that object. Example:
					// with Aufgabe.Id 42, setting 7 stores 7, then Aufgabe = null calls back into
					// this setter with 0. That call overwrites the field to 0 and raises a
					// notification. The next lines therefore restore 7 and notify again.
					if ((_aufgabe != null) && (_aufgabe.Id != value)) {
						Aufgabe = null;
						_aufgabeLoaded = false;
						// Needed because the nested Aufgabe = null call just reset _aufgabeId to
						// 0. Without this line, the requested id would be lost.
						_aufgabeId = value;
						OnPropertyChanged("AufgabeId");
					}
				}
			}
		}

		/// <summary>
		/// Sets object and id directly, bypassing both property setters. As a result it does not
		/// set Changed, does not touch _aufgabeLoaded, and raises only "Aufgabe", and only when
		/// raisePropertyChanged is true. A null value stores id 0.
		/// </summary>
		protected internal void SetAufgabe(ProzAufgabenList value, bool raisePropertyChanged) {
			_aufgabe = value;
			if (value == null) {
				_aufgabeId = 0;
			} else {
				_aufgabeId = value.Id;
			}
			if (raisePropertyChanged)
				OnPropertyChanged("Aufgabe");
		}

		private bool _archivPositionLoaded;
		[Browsable(false)]
		public bool ArchivPositionLoaded { get { return _archivPositionLoaded; } set { _archivPositionLoaded = value; } }


		private long _archivPositionId;
		public virtual long ArchivPositionId {
			get {
				// Same object-first rule as AufgabeId: the loaded position's Id wins over the
				// stored field.
				return (ArchivPosition == null ? _archivPositionId : ArchivPosition.Id);
			}
			set {
				if (_archivPositionId != value) {
					_archivPositionId = value;
					OnPropertyChanged("ArchivPositionId");
					Changed = true;
					
					// Mirrors the AufgabeId logic: a mismatched ArchivPosition is dropped. Its
					// setter resets the id to 0 on the way, so the field is then restored to value
					// and notified again.
					if ((_archivPosition != null) && (_archivPosition.Id != value)) {
						ArchivPosition = null;
						_archivPositionLoaded = false;
						_archivPositionId = value;
						OnPropertyChanged("ArchivPositionId");
					}
				}
			}
		}

		/// <summary>
		/// Direct assignment without Changed or the ArchivPositionLoaded flag, counterpart to
		/// SetAufgabe; only "ArchivPosition" is raised, on request.
		/// </summary>
		protected internal void SetArchivPosition(ProzAufgabenPos value, bool raisePropertyChanged) {
			_archivPosition = value;
			if (value == null) {
				_archivPositionId = 0;
			} else {
				_archivPositionId = value.Id;
			}
			if (raisePropertyChanged)
				OnPropertyChanged("ArchivPosition");
		}

		#region object value comparison

		/// <summary>
		/// Shorthand that passes true for treatNullAndEmptyArrayAsEqual and ignores no property.
		/// </summary>
		public static bool BaseObjectEquals(ProzAufgabenPos x, ProzAufgabenPos y) {
			return BaseObjectEquals(x, y, true, null);
		}

		public static bool BaseObjectEquals(ProzAufgabenPos x, ProzAufgabenPos y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null) {
			// Returns early when x == y holds; after that, a single null argument makes the pair
			// unequal.
			if (x == y) return true;
			else if (x == null || y == null) return false;

			// Each level passes when the predicate names the property or the values match. The
			// first failing level falls through to return false. References are compared by
			// AufgabeId and ArchivPositionId, so different loaded instances with the same Id count
			// as equal. Strings use value equality, and DateTime == compares ticks.
			if ((ignoreProperty != null && ignoreProperty("AufgabenGuid")) || x.AufgabenGuid == y.AufgabenGuid) {
				if ((ignoreProperty != null && ignoreProperty("AufgabenPositionGuid")) || x.AufgabenPositionGuid == y.AufgabenPositionGuid) {
					if ((ignoreProperty != null && ignoreProperty("AufgabenPositionParentGuid")) || x.AufgabenPositionParentGuid == y.AufgabenPositionParentGuid) {
						if ((ignoreProperty != null && ignoreProperty("AufgabeId")) || x.AufgabeId == y.AufgabeId) {
							if ((ignoreProperty != null && ignoreProperty("ArchivPositionId")) || x.ArchivPositionId == y.ArchivPositionId) {
								if ((ignoreProperty != null && ignoreProperty("SortOrder")) || x.SortOrder == y.SortOrder) {
									if ((ignoreProperty != null && ignoreProperty("CheckStatus")) || x.CheckStatus == y.CheckStatus) {
										if ((ignoreProperty != null && ignoreProperty("Bezeichnung")) || x.Bezeichnung == y.Bezeichnung) {
											if ((ignoreProperty != null && ignoreProperty("BezeichnungUrl")) || x.BezeichnungUrl == y.BezeichnungUrl) {
												if ((ignoreProperty != null && ignoreProperty("Beschreibung")) || x.Beschreibung == y.Beschreibung) {
													if ((ignoreProperty != null && ignoreProperty("PrintBold")) || x.PrintBold == y.PrintBold) {
														if ((ignoreProperty != null && ignoreProperty("BearbeitungsStatus")) || x.BearbeitungsStatus == y.BearbeitungsStatus) {
															if ((ignoreProperty != null && ignoreProperty("PrintForeColor")) || x.PrintForeColor == y.PrintForeColor) {
																if ((ignoreProperty != null && ignoreProperty("LastChanges")) || x.LastChanges == y.LastChanges) {
																	if ((ignoreProperty != null && ignoreProperty("SbNr")) || x.SbNr == y.SbNr) {
																		if ((ignoreProperty != null && ignoreProperty("SbDatum")) || x.SbDatum == y.SbDatum) {
																			// The only array comparison;
																			// treatNullAndEmptyArrayAsEqual is handed to
																			// ArrayHelper.Equals here and used nowhere else.
																			if ((ignoreProperty != null && ignoreProperty("WerteDefinition")) || ArrayHelper.Equals(x.WerteDefinition, y.WerteDefinition, treatNullAndEmptyArrayAsEqual)) {
																				if ((ignoreProperty != null && ignoreProperty("StandardFunktionen")) || x.StandardFunktionen == y.StandardFunktionen) {
																					if ((ignoreProperty != null && ignoreProperty("Auswertungstypen")) || x.Auswertungstypen == y.Auswertungstypen) {
																						if ((ignoreProperty != null && ignoreProperty("Auswertungstypen2")) || x.Auswertungstypen2 == y.Auswertungstypen2) {
																							if ((ignoreProperty != null && ignoreProperty("DisableArchivSync")) || x.DisableArchivSync == y.DisableArchivSync) {
																								if ((ignoreProperty != null && ignoreProperty("NetArchivDokDatum")) || x.NetArchivDokDatum == y.NetArchivDokDatum) {
																									if ((ignoreProperty != null && ignoreProperty("NetArchivDisableSync")) || x.NetArchivDisableSync == y.NetArchivDisableSync) {
																										if ((ignoreProperty != null && ignoreProperty("StichtagFibu")) || x.StichtagFibu == y.StichtagFibu) {
																											if ((ignoreProperty != null && ignoreProperty("StichtagBilanz")) || x.StichtagBilanz == y.StichtagBilanz) {
																												return true;
																											}
																										}
																									}
																								}
																							}
																						}
																					}
																				}
																			}
																		}
																	}
																}
															}
														}
													}
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
			// Reached as soon as any property that is not ignored differs.
			return false;
		}

		#endregion
		//--------------------------------------
	}
}
