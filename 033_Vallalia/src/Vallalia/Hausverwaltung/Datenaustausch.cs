namespace Vallalia.Hausverwaltung;

using Vallalia.BusinessObjects;
using Vallalia.ComponentModel;
using System;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel;
using System.Linq.Expressions;

/// <summary>
/// Defines business object Datenaustausch
/// </summary>
[Serializable()]
public class Datenaustausch : BaseObject
{
	private Objekt                                  _objekt                                       ;
	private short                                   _abrechnungsfirma                             ;
	private int                                     _kundennummer                                 ;
	private int                                     _liegenschaftnummer                           ;
	private string                                  _name                                         ;
	private string                                  _strasseHausnummer                            ;
	private string                                  _pLZ                                          ;
	private string                                  _ort                                          ;
	private short                                   _kennzeichenMwSt                              ;
	private short                                   _ausweisLohnanteil                            ;
	private short                                   _umlageAusfallwagnis                          ;
	private decimal                                 _satzUmlageAusfallwagnis                      ;
	private short                                   _umlageNutzerwechselgebuehr                   ;
	private bool                                    _kostenverdichtung                            ;
	private bool                                    _brennstoffvorratsbewertung                   ;
	private bool                                    _aSatzAnforderung                             ;
	private string                                  _emailASatz                                   ;
	private short                                   _datenaustauschPer                            ;
	private string                                  _datentraeger                                 ;
	private string                                  _eMail                                        ;
	private string                                  _internet                                     ;


	/// <summary>
	/// Initializes a new instance of the <see cref="Datenaustausch" /> class.
	/// </summary>
	public Datenaustausch()
	{
	}

	/// <summary>
	/// Gets or sets the Objekt
	/// </summary>
	/// <value>The Objekt</value>
	[System.ComponentModel.DefaultValue(null)]
	[Vallalia.ComponentModel.OnReferredDeleted(DeleteReferrerAction.Cascade)]
	[Vallalia.ComponentModel.Required(true)]
	public virtual Objekt                           Objekt
	{
		// The reference test means assigning a different instance with the same Id still counts as
		// a change and raises Objekt and, if the Id differs, ObjektId.
		get { return _objekt; }
		set
		{
			if (!ReferenceEquals(_objekt, value))
			{
				// _objekt must be stored before ObjektId is set below. The ObjektId setter drops
				// the reference when the loaded Objekt's Id differs, so setting the Id first would
				// clear the Objekt just assigned.
				_objekt = value;
				Changed = true;
				// A null Objekt resets the key to 0. This goes through the ObjektId setter, so an
				// Id change also raises ObjektId and sets Changed.
				ObjektId = value?.Id ?? 0;
				OnPropertyChanged(new PropertyChangedEventArgs(nameof(Objekt)));
			}
		}
	}

	/// <summary>
	/// Gets or sets the Abrechnungsfirma
	/// </summary>
	[Vallalia.ComponentModel.DisplayFormat("0.")]
	public virtual short                            Abrechnungsfirma
	{
		get { return _abrechnungsfirma; }
		set
		{
			if (_abrechnungsfirma != value)
			{
				_abrechnungsfirma = value;
				// Changed is set before the notification, so PropertyChanged handlers already see
				// the record as modified. The same order holds for every setter of this record
				// except ObjektId.
				Changed = true;
				OnPropertyChanged(new PropertyChangedEventArgs(nameof(Abrechnungsfirma)));
			}
		}
	}

	/// <summary>
	/// Gets or sets the Kundennummer
	/// </summary>
	/// <value>Kostenträger</value>
	[Vallalia.ComponentModel.DisplayFormat("0.")]
	public virtual int                              Kundennummer
	{
		get { return _kundennummer; }
		set
		{
			if (_kundennummer != value)
			{
				_kundennummer = value;
				Changed = true;
				OnPropertyChanged(new PropertyChangedEventArgs(nameof(Kundennummer)));
			}
		}
	}

	/// <summary>
	/// Gets or sets the Liegenschaftnummer
	/// </summary>
	/// <value>OrtId+DepartmentId:0</value>
	[Vallalia.ComponentModel.DisplayFormat("0.")]
	public virtual int                              Liegenschaftnummer
	{
		get { return _liegenschaftnummer; }
		set
		{
			if (_liegenschaftnummer != value)
			{
				_liegenschaftnummer = value;
				Changed = true;
				OnPropertyChanged(new PropertyChangedEventArgs(nameof(Liegenschaftnummer)));
			}
		}
	}

	/// <summary>
	/// Gets or sets the Name
	/// </summary>
	/// <value>Objektbeschreibung</value>
	public virtual string                           Name
	{
		get { return _name; }
		set
		{
			// Strings compare by value, so assigning an equal string leaves Changed untouched.
			// null and an empty string count as different and do mark the record changed.
			if (_name != value)
			{
				_name = value;
				Changed = true;
				OnPropertyChanged(new PropertyChangedEventArgs(nameof(Name)));
			}
		}
	}

	/// <summary>
	/// Gets or sets the StrasseHausnummer
	/// </summary>
	/// <value>Anschrift des Objekts</value>
	public virtual string                           StrasseHausnummer
	{
		get { return _strasseHausnummer; }
		set
		{
			if (_strasseHausnummer != value)
			{
				_strasseHausnummer = value;
				Changed = true;
				OnPropertyChanged(new PropertyChangedEventArgs(nameof(StrasseHausnummer)));
			}
		}
	}

	/// <summary>
	/// Gets or sets the PLZ
	/// </summary>
	/// <value>Anschrift des Objekts</value>
	public virtual string                           PLZ
	{
		get { return _pLZ; }
		set
		{
			if (_pLZ != value)
			{
				_pLZ = value;
				Changed = true;
				OnPropertyChanged(new PropertyChangedEventArgs(nameof(PLZ)));
			}
		}
	}

	/// <summary>
	/// Gets or sets the Ort
	/// </summary>
	/// <value>Anschrift des Objekts</value>
	public virtual string                           Ort
	{
		get { return _ort; }
		set
		{
			if (_ort != value)
			{
				_ort = value;
				Changed = true;
				OnPropertyChanged(new PropertyChangedEventArgs(nameof(Ort)));
			}
		}
	}

	/// <summary>
	/// Gets or sets the KennzeichenMwSt
	/// </summary>
	/// <value>0 - keine MwSt. 1 - volle MwSt. 2 - halbe MwSt.</value>
	[Vallalia.ComponentModel.DisplayFormat("0.")]
	public virtual short                            KennzeichenMwSt
	{
		get { return _kennzeichenMwSt; }
		set
		{
			if (_kennzeichenMwSt != value)
			{
				_kennzeichenMwSt = value;
				Changed = true;
				OnPropertyChanged(new PropertyChangedEventArgs(nameof(KennzeichenMwSt)));
			}
		}
	}

	/// <summary>
	/// Gets or sets the AusweisLohnanteil
	/// </summary>
	/// <value>0 - Regeln der Betriebskostenverordnung (BetrKV) 1 - Ausweis des Lohnanteils bei Sachkostenpositionen nach § 2 Abs. 16 Nr. 3 Sätze 6 und 7 des Zweiten Berechnungsgesetzes (II. BV) als Addition von Lohnanteil und Sachkostenanteil</value>
	[Vallalia.ComponentModel.DisplayFormat("0.")]
	public virtual short                            AusweisLohnanteil
	{
		get { return _ausweisLohnanteil; }
		set
		{
			if (_ausweisLohnanteil != value)
			{
				_ausweisLohnanteil = value;
				Changed = true;
				OnPropertyChanged(new PropertyChangedEventArgs(nameof(AusweisLohnanteil)));
			}
		}
	}

	/// <summary>
	/// Gets or sets the UmlageAusfallwagnis
	/// </summary>
	/// <value>0 - keine 1 - auf Nutzer read/write pro Nutzungseinheit 2 - im Bescheid read/write in Bescheidkopfdaten</value>
	[Vallalia.ComponentModel.DisplayFormat("0.")]
	public virtual short                            UmlageAusfallwagnis
	{
		get { return _umlageAusfallwagnis; }
		set
		{
			if (_umlageAusfallwagnis != value)
			{
				_umlageAusfallwagnis = value;
				Changed = true;
				OnPropertyChanged(new PropertyChangedEventArgs(nameof(UmlageAusfallwagnis)));
			}
		}
	}

	/// <summary>
	/// Gets or sets the SatzUmlageAusfallwagnis
	/// </summary>
	[Vallalia.ComponentModel.DisplayFormat("0.")]
	public virtual decimal                          SatzUmlageAusfallwagnis
	{
		get { return _satzUmlageAusfallwagnis; }
		set
		{
			// Decimal equality ignores scale, so 1.0 and 1.00 count as the same rate and raise no
			// change.
			if (_satzUmlageAusfallwagnis != value)
			{
				_satzUmlageAusfallwagnis = value;
				Changed = true;
				OnPropertyChanged(new PropertyChangedEventArgs(nameof(SatzUmlageAusfallwagnis)));
			}
		}
	}

	/// <summary>
	/// Gets or sets the UmlageNutzerwechselgebuehr
	/// </summary>
	/// <value>0 - keine 1 - auf Nutzer read/write pro Nutzungseinheit 2 - im Bescheid read/write in Bescheidkopfdaten</value>
	[Vallalia.ComponentModel.DisplayFormat("0.")]
	public virtual short                            UmlageNutzerwechselgebuehr
	{
		get { return _umlageNutzerwechselgebuehr; }
		set
		{
			if (_umlageNutzerwechselgebuehr != value)
			{
				_umlageNutzerwechselgebuehr = value;
				Changed = true;
				OnPropertyChanged(new PropertyChangedEventArgs(nameof(UmlageNutzerwechselgebuehr)));
			}
		}
	}

	/// <summary>
	/// Gets or sets the Kostenverdichtung
	/// </summary>
	/// <value>nach § 1 ODV. 0 - Nein 1 - Ja</value>
	[System.ComponentModel.TypeConverter(typeof(Vallalia.ComponentModel.JaNeinConverter))]
	public virtual bool                             Kostenverdichtung
	{
		get { return _kostenverdichtung; }
		set
		{
			if (_kostenverdichtung != value)
			{
				_kostenverdichtung = value;
				Changed = true;
				OnPropertyChanged(new PropertyChangedEventArgs(nameof(Kostenverdichtung)));
			}
		}
	}

	/// <summary>
	/// Gets or sets the Brennstoffvorratsbewertung
	/// </summary>
	/// <value>0 - Nein 1 - Ja Nach § 9a ODV (Ist) Nach § 8 AbrV</value>
	[System.ComponentModel.TypeConverter(typeof(Vallalia.ComponentModel.JaNeinConverter))]
	public virtual bool                             Brennstoffvorratsbewertung
	{
		get { return _brennstoffvorratsbewertung; }
		set
		{
			if (_brennstoffvorratsbewertung != value)
			{
				_brennstoffvorratsbewertung = value;
				Changed = true;
				OnPropertyChanged(new PropertyChangedEventArgs(nameof(Brennstoffvorratsbewertung)));
			}
		}
	}

	/// <summary>
	/// Gets or sets the ASatzAnforderung
	/// </summary>
	/// <value>0 - Nein 1 - Ja</value>
	[System.ComponentModel.TypeConverter(typeof(Vallalia.ComponentModel.JaNeinConverter))]
	public virtual bool                             ASatzAnforderung
	{
		get { return _aSatzAnforderung; }
		set
		{
			if (_aSatzAnforderung != value)
			{
				_aSatzAnforderung = value;
				Changed = true;
				OnPropertyChanged(new PropertyChangedEventArgs(nameof(ASatzAnforderung)));
			}
		}
	}

	/// <summary>
	/// Gets or sets the EmailASatz
	/// </summary>
	/// <value>Ansprechpartner für die Anforderung eines A-Satzes</value>
	public virtual string                           EmailASatz
	{
		get { return _emailASatz; }
		set
		{
			if (_emailASatz != value)
			{
				_emailASatz = value;
				Changed = true;
				OnPropertyChanged(new PropertyChangedEventArgs(nameof(EmailASatz)));
			}
		}
	}

	/// <summary>
	/// Gets or sets the DatenaustauschPer
	/// </summary>
	/// <value>0 - Kein Datenaustausch 1 - E-Mail 2 - File-Export 3 - Export auf einen Datenträger 4 - Im Besitz des Auftraggebers befindliches Programm</value>
	[Vallalia.ComponentModel.DisplayFormat("0.")]
	public virtual short                            DatenaustauschPer
	{
		get { return _datenaustauschPer; }
		set
		{
			if (_datenaustauschPer != value)
			{
				_datenaustauschPer = value;
				Changed = true;
				OnPropertyChanged(new PropertyChangedEventArgs(nameof(DatenaustauschPer)));
			}
		}
	}

	/// <summary>
	/// Gets or sets the Datentraeger
	/// </summary>
	/// <value>Name des Datenträgers</value>
	public virtual string                           Datentraeger
	{
		get { return _datentraeger; }
		set
		{
			if (_datentraeger != value)
			{
				_datentraeger = value;
				Changed = true;
				OnPropertyChanged(new PropertyChangedEventArgs(nameof(Datentraeger)));
			}
		}
	}

	/// <summary>
	/// Gets or sets the EMail
	/// </summary>
	/// <value>Empfänger der E-Mail</value>
	public virtual string                           EMail
	{
		get { return _eMail; }
		set
		{
			if (_eMail != value)
			{
				_eMail = value;
				Changed = true;
				OnPropertyChanged(new PropertyChangedEventArgs(nameof(EMail)));
			}
		}
	}

	/// <summary>
	/// Gets or sets the Internet
	/// </summary>
	/// <value>FTP-Adresse für die Datenübernahme</value>
	public virtual string                           Internet
	{
		get { return _internet; }
		set
		{
			if (_internet != value)
			{
				_internet = value;
				Changed = true;
				OnPropertyChanged(new PropertyChangedEventArgs(nameof(Internet)));
			}
		}
	}

		/// <summary>
		/// This is hidden from property grids. It is only cleared by the ObjektId setter when the
		/// key stops matching the attached Objekt.
		/// </summary>
		[Browsable(false)]
		public bool ObjektLoaded  { get => _objektLoaded; set => _objektLoaded = value; }
		
	private bool _objektLoaded;
	
		private long _objektId;
		/// <summary>
		/// Gets or sets the property value
		/// </summary>
		/// <value>The Id.</value>
		/// <exclude/>
		public virtual long ObjektId
		{
			// A loaded Objekt takes precedence, so the stored key is only reported while no Objekt
			// is attached.
			get { return Objekt?.Id ?? _objektId; }
			set
			{
		// This compares with the stored key, not the getter. If a loaded Objekt carries a
		// different Id than _objektId, an assignment can still pass this check.
		if (_objektId == value) {
			return;
		}
				_objektId = value;
				OnPropertyChanged("ObjektId");
				Changed = true;
				
		// A key that no longer matches the attached Objekt detaches it, so Objekt and ObjektId
		// never disagree afterwards. ObjektLoaded is reset so the reference can be loaded again
		// later.
		if (_objekt != null && _objekt.Id != value) {
			// Setting Objekt to null runs the Objekt setter, which in turn sets ObjektId to 0 and
			// overwrites _objektId. For example, with Objekt.Id 5 and value 7, _objektId is
			// briefly 7, then 0.
			Objekt = null;
			_objektLoaded = false;
			// This restores the requested key after the nested reset above, e.g. back to 7. It
			// raises ObjektId again because listeners last saw 0.
			_objektId = value;
			OnPropertyChanged("ObjektId");
		}
			}
		}

	

		/// <exclude />
		protected internal void SetObjekt(Objekt value, bool raisePropertyChanged)
		{

		_objekt = value;
		if (value == null) {
			_objektId = 0;
		} else {
			_objektId = value.Id;
		}
		// With raisePropertyChanged false nothing is raised at all, so bound views keep showing
		// the previous Objekt until refreshed.
		if (raisePropertyChanged) {
			OnPropertyChanged("Objekt");
		}
	}


		/// <summary>
		/// Can be used for simple checking to see if two Datenaustausch objects are equal.
		/// </summary>
		/// <param name="x">The p x.</param>
		/// <param name="y">The p y.</param>
		/// <returns><c>true</c> if both objects are in the simple sense equal, <c>false</c> otherwise.</returns>
		public static bool BaseObjectEquals(Datenaustausch x, Datenaustausch y)
		{
			// This compares every property, with none ignored.
			return BaseObjectEquals(x, y, true, null);
		}

		/// <summary>
		/// Can be used for simple checking to see if two Datenaustausch objects are equal.
		/// </summary>
		/// <param name="x">The p x.</param>
		/// <param name="y">The p y.</param>
		/// <param name="treatNullAndEmptyArrayAsEqual">If set to <c>true</c> properties having a null value will be considered equal to
		/// array properties that are empty.</param>
		/// <param name="ignoreProperty">A function that can be use to ignore properties. If the function returns true for the 
		/// property, the property won't take part in the comparison.</param>
		/// <returns><c>true</c> if both objects are in the simple sense equal, <c>false</c> otherwise.</returns>
		public static bool BaseObjectEquals(Datenaustausch x, Datenaustausch y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			// The same instance, or two null arguments, count as equal. Exactly one null argument
			// makes the pair unequal.
			if (ReferenceEquals(x, y)) return true;
			if (x == null || y == null) return false;
			// The Objekt is compared only through its key, so two records pointing at different
			// instances with the same Id are equal. One with only a stored key and one with a
			// loaded Objekt of that Id are also equal.
			if ((ignoreProperty != null && ignoreProperty(nameof(ObjektId))) || x.ObjektId == y.ObjektId)
			{
				if ((ignoreProperty != null && ignoreProperty(nameof(Abrechnungsfirma))) || x.Abrechnungsfirma == y.Abrechnungsfirma)
				{
					if ((ignoreProperty != null && ignoreProperty(nameof(Kundennummer))) || x.Kundennummer == y.Kundennummer)
					{
						if ((ignoreProperty != null && ignoreProperty(nameof(Liegenschaftnummer))) || x.Liegenschaftnummer == y.Liegenschaftnummer)
						{
							// Strings compare ordinally and case-sensitively here. null and an
							// empty string are unequal, as are address values differing only in
							// case or trailing spaces.
							if ((ignoreProperty != null && ignoreProperty(nameof(Name))) || x.Name == y.Name)
							{
								if ((ignoreProperty != null && ignoreProperty(nameof(StrasseHausnummer))) || x.StrasseHausnummer == y.StrasseHausnummer)
								{
									if ((ignoreProperty != null && ignoreProperty(nameof(PLZ))) || x.PLZ == y.PLZ)
									{
										if ((ignoreProperty != null && ignoreProperty(nameof(Ort))) || x.Ort == y.Ort)
										{
											if ((ignoreProperty != null && ignoreProperty(nameof(KennzeichenMwSt))) || x.KennzeichenMwSt == y.KennzeichenMwSt)
											{
												if ((ignoreProperty != null && ignoreProperty(nameof(AusweisLohnanteil))) || x.AusweisLohnanteil == y.AusweisLohnanteil)
												{
													if ((ignoreProperty != null && ignoreProperty(nameof(UmlageAusfallwagnis))) || x.UmlageAusfallwagnis == y.UmlageAusfallwagnis)
													{
														// The rate uses decimal equality, so values
														// differing only in scale, such as 2.5 and 2.50, are
														// equal.
														if ((ignoreProperty != null && ignoreProperty(nameof(SatzUmlageAusfallwagnis))) || x.SatzUmlageAusfallwagnis == y.SatzUmlageAusfallwagnis)
														{
															if ((ignoreProperty != null && ignoreProperty(nameof(UmlageNutzerwechselgebuehr))) || x.UmlageNutzerwechselgebuehr == y.UmlageNutzerwechselgebuehr)
															{
																if ((ignoreProperty != null && ignoreProperty(nameof(Kostenverdichtung))) || x.Kostenverdichtung == y.Kostenverdichtung)
																{
																	if ((ignoreProperty != null && ignoreProperty(nameof(Brennstoffvorratsbewertung))) || x.Brennstoffvorratsbewertung == y.Brennstoffvorratsbewertung)
																	{
																		if ((ignoreProperty != null && ignoreProperty(nameof(ASatzAnforderung))) || x.ASatzAnforderung == y.ASatzAnforderung)
																		{
																			if ((ignoreProperty != null && ignoreProperty(nameof(EmailASatz))) || x.EmailASatz == y.EmailASatz)
																			{
																				if ((ignoreProperty != null && ignoreProperty(nameof(DatenaustauschPer))) || x.DatenaustauschPer == y.DatenaustauschPer)
																				{
																					if ((ignoreProperty != null && ignoreProperty(nameof(Datentraeger))) || x.Datentraeger == y.Datentraeger)
																					{
																						if ((ignoreProperty != null && ignoreProperty(nameof(EMail))) || x.EMail == y.EMail)
																						{
																							if ((ignoreProperty != null && ignoreProperty(nameof(Internet))) || x.Internet == y.Internet)
																							{
																								// This is reached only when every property not
																								// ignored matched.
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
			return false;
		}
}
