/*
 * Holds one change-tracked record made of a Program value, a Betrag, a Buchungstext, a SollHaben
 * value and five references: two to Konto, two to Kostenstelle and one to Steuerschluessel. Each
 * reference is stored twice, as the object and as a long id. The object setter, the id setter and
 * the matching SetX helper keep the two in step, and the id getter reports the held object's Id
 * whenever there is one. Public setters set Changed and raise PropertyChanged only when the new
 * value differs; the SetX helpers assign without setting Changed. BaseObjectEquals compares two
 * instances property by property, using the id properties for the references.
 */
using System;
using System.ComponentModel;
using Vallalia.ComponentModel;

namespace Vallalia.Rechnungswesen {

	/// <summary>
	/// [Serializable] puts every instance field of the class into the serialized state, including
	/// the reference objects, their ids and the loaded flags.
	/// </summary>
	[Serializable()]
	public class BuchungVorschlag: BaseObject
	{
		#region class members

		private BuchungVorschlagPrograms _program;
		/// <summary>
		/// Each reference field has a long id field and a loaded flag in the reference properties
		/// region; while the object is non-null, the id getter ignores the stored id.
		/// </summary>
		private Vallalia.Rechnungswesen.Konto _konto;
		private decimal _betrag;
		private string _buchungstext;
		private Vallalia.Rechnungswesen.Konto _gKonto;
		private Vallalia.Rechnungswesen.Kostenstelle _solmeRex;
		private Vallalia.Rechnungswesen.Kostenstelle _kTr;
		private SollHabenKennzeichen _sollHaben;
		private Vallalia.Rechnungswesen.Steuerschluessel _stS;
		#endregion
		#region constructor(s)

		/// <summary>
		/// Nothing is initialised here, so a new instance starts with null references, ids of 0,
		/// Betrag 0, a null Buchungstext and the zero value of both enums, even though Konto is
		/// marked required.
		/// </summary>
		public BuchungVorschlag()
		{
		}

		#endregion
		#region public properties
		public virtual BuchungVorschlagPrograms Program
		{
			get { return _program;} 
			set
			{
				// Writing a value equal to the current one does nothing, so neither Changed nor
				// PropertyChanged fires for a no-op assignment.
				if (_program != value)
				{
					_program = value;
					Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("Program"));
				}
			}
		}

		/// <summary>
		/// Konto is the only reference marked required. Konto and GKonto declare Cascade for
		/// deletion of the referred object, while SolmeRex, KTr and StS declare SetNull.
		/// </summary>
		[RequiredAttribute(true)]
		[OnReferredDeletedAttribute(DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		public virtual Vallalia.Rechnungswesen.Konto Konto
		{
			get { return _konto;} 
			set
			{
				if (_konto != value)
				{
					// The field is written before KontoId is set, so KontoId's setter finds
					// _konto.Id equal to the new id and does not clear the object. For example,
					// replacing a Konto with Id 5 by one with Id 9 only updates the id field to 9.
					_konto= value;
					Changed = true;
					// A null Konto maps to id 0, so 0 is the id meaning no Konto.
					this.KontoId = value != null ? value.Id : 0;
					this.OnPropertyChanged(new PropertyChangedEventArgs("Konto"));
				}
			}
		}
		
		[DisplayFormat("0.00")]
		public virtual decimal Betrag
		{
			get { return _betrag;} 
			set
			{
				// Decimal equality ignores scale: with 12.5m stored, assigning 12.50m counts as
				// equal, so the value keeps scale 1 and nothing is raised.
				if (_betrag != value)
				{
					_betrag = value;
					Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("Betrag"));
				}
			}
		}
		
		public virtual string Buchungstext
		{
			get { return _buchungstext;} 
			set
			{
				// Strings compare by value, so an equal string is a no-op; null and an empty
				// string are unequal and do set Changed.
				if (_buchungstext != value)
				{
					_buchungstext = value;
					Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("Buchungstext"));
				}
			}
		}

		[OnReferredDeletedAttribute(DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		public virtual Vallalia.Rechnungswesen.Konto GKonto
		{
			get { return _gKonto;} 
			set
			{
				if (_gKonto != value)
				{
					_gKonto= value;
					Changed = true;
					this.GKontoId = value != null ? value.Id : 0;
					this.OnPropertyChanged(new PropertyChangedEventArgs("GKonto"));
				}
			}
		}

		[OnReferredDeletedAttribute(DeleteReferrerAction.SetNull)]
		[DefaultValue(null)]
		public virtual Vallalia.Rechnungswesen.Kostenstelle SolmeRex
		{
			get { return _solmeRex;} 
			set
			{
				if (_solmeRex != value)
				{
					_solmeRex= value;
					Changed = true;
					this.SolmeRexId = value != null ? value.Id : 0;
					this.OnPropertyChanged(new PropertyChangedEventArgs("SolmeRex"));
				}
			}
		}

		[OnReferredDeletedAttribute(DeleteReferrerAction.SetNull)]
		[DefaultValue(null)]
		public virtual Vallalia.Rechnungswesen.Kostenstelle KTr
		{
			get { return _kTr;} 
			set
			{
				if (_kTr != value)
				{
					_kTr= value;
					Changed = true;
					this.KTrId = value != null ? value.Id : 0;
					this.OnPropertyChanged(new PropertyChangedEventArgs("KTr"));
				}
			}
		}
		
		public virtual SollHabenKennzeichen SollHaben
		{
			get { return _sollHaben;} 
			set
			{
				if (_sollHaben != value)
				{
					_sollHaben = value;
					Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("SollHaben"));
				}
			}
		}

		[OnReferredDeletedAttribute(DeleteReferrerAction.SetNull)]
		[DefaultValue(null)]
		public virtual Vallalia.Rechnungswesen.Steuerschluessel StS
		{
			get { return _stS;} 
			set
			{
				if (_stS != value)
				{
					_stS= value;
					Changed = true;
					this.StSId = value != null ? value.Id : 0;
					this.OnPropertyChanged(new PropertyChangedEventArgs("StS"));
				}
			}
		}

		#endregion
		#region reference properties

		/// <summary>
		/// The loaded flag is only a stored bool. Outside its own setter, the only place that
		/// writes it is KontoId's setter, which clears it. SetKonto leaves it unchanged.
		/// </summary>
		private bool _kontoLoaded;

		[Browsable(false)]
		public bool KontoLoaded
		{
			get { return _kontoLoaded; }
			set { _kontoLoaded = value; }
		}

		private long _kontoId;

		public virtual long KontoId
		{
			// Prefers the held object's Id, so the result follows that object; _kontoId is
			// returned only while Konto is null.
			get { return this.Konto != null ? this.Konto.Id : _kontoId; }
			set
			{
				if (_kontoId == value) return;
				
				_kontoId = value;
				this.OnPropertyChanged("KontoId");
				this.Changed = true;
				// If the held Konto has a different Id, the object is dropped so that the getter
				// returns the new id. Example: with Konto Id 5 held, KontoId = 7 stores 7, then
				// Konto = null calls KontoId = 0 and stores 0, so the next step restores 7.
				// Subscribers therefore see KontoId raised for 7, then 0, then 7.
				if (_konto != null)
				{
					if (_konto.Id != value)
					{
						this.Konto = null;
						this._kontoLoaded = false;
						
						_kontoId = value;
						this.OnPropertyChanged("KontoId");
					}
				}
			}
		}

		/// <summary>
		/// Writes the object and id fields directly, bypassing the equality check, the setters and
		/// Changed. It raises only "Konto", and only when asked; SetKonto(null, false) silently
		/// makes KontoId 0.
		/// </summary>
		protected internal void SetKonto(Konto value, bool raisePropertyChanged)
		{
			_konto = value;
			if (value == null)
			{
				_kontoId = 0;
			}
			else
			{
				_kontoId = value.Id;
			}
			if (raisePropertyChanged) this.OnPropertyChanged("Konto");
		}

		/// <summary>
		/// GKonto, SolmeRex, KTr and StS repeat the Konto pattern: a loaded flag, an id whose
		/// setter drops a held object whose Id differs, and a Set helper that skips Changed.
		/// </summary>
		private bool _gKontoLoaded;

		[Browsable(false)]
		public bool GKontoLoaded
		{
			get { return _gKontoLoaded; }
			set { _gKontoLoaded = value; }
		}

		private long _gKontoId;

		public virtual long GKontoId
		{
			get { return this.GKonto != null ? this.GKonto.Id : _gKontoId; }
			set
			{
				if (_gKontoId == value) return;
				
				_gKontoId = value;
				this.OnPropertyChanged("GKontoId");
				this.Changed = true;
				if (_gKonto != null)
				{
					if (_gKonto.Id != value)
					{
						this.GKonto = null;
						this._gKontoLoaded = false;
						
						_gKontoId = value;
						this.OnPropertyChanged("GKontoId");
					}
				}
			}
		}

		protected internal void SetGKonto(Konto value, bool raisePropertyChanged)
		{
			_gKonto = value;
			if (value == null)
			{
				_gKontoId = 0;
			}
			else
			{
				_gKontoId = value.Id;
			}
			if (raisePropertyChanged) this.OnPropertyChanged("GKonto");
		}

		private bool _solmeRexLoaded;

		[Browsable(false)]
		public bool SolmeRexLoaded
		{
			get { return _solmeRexLoaded; }
			set { _solmeRexLoaded = value; }
		}

		private long _solmeRexId;

		public virtual long SolmeRexId
		{
			get { return this.SolmeRex != null ? this.SolmeRex.Id : _solmeRexId; }
			set
			{
				if (_solmeRexId == value) return;
				
				_solmeRexId = value;
				this.OnPropertyChanged("SolmeRexId");
				this.Changed = true;
				if (_solmeRex != null)
				{
					if (_solmeRex.Id != value)
					{
						this.SolmeRex = null;
						this._solmeRexLoaded = false;
						
						_solmeRexId = value;
						this.OnPropertyChanged("SolmeRexId");
					}
				}
			}
		}

		protected internal void SetSolmeRex(Kostenstelle value, bool raisePropertyChanged)
		{
			_solmeRex = value;
			if (value == null)
			{
				_solmeRexId = 0;
			}
			else
			{
				_solmeRexId = value.Id;
			}
			if (raisePropertyChanged) this.OnPropertyChanged("SolmeRex");
		}

		private bool _kTrLoaded;

		[Browsable(false)]
		public bool KTrLoaded
		{
			get { return _kTrLoaded; }
			set { _kTrLoaded = value; }
		}

		private long _kTrId;

		public virtual long KTrId
		{
			get { return this.KTr != null ? this.KTr.Id : _kTrId; }
			set
			{
				if (_kTrId == value) return;
				
				_kTrId = value;
				this.OnPropertyChanged("KTrId");
				this.Changed = true;
				if (_kTr != null)
				{
					if (_kTr.Id != value)
					{
						this.KTr = null;
						this._kTrLoaded = false;
						
						_kTrId = value;
						this.OnPropertyChanged("KTrId");
					}
				}
			}
		}

		protected internal void SetKTr(Kostenstelle value, bool raisePropertyChanged)
		{
			_kTr = value;
			if (value == null)
			{
				_kTrId = 0;
			}
			else
			{
				_kTrId = value.Id;
			}
			if (raisePropertyChanged) this.OnPropertyChanged("KTr");
		}

		private bool _stSLoaded;

		[Browsable(false)]
		public bool StSLoaded
		{
			get { return _stSLoaded; }
			set { _stSLoaded = value; }
		}

		private long _stSId;

		public virtual long StSId
		{
			get { return this.StS != null ? this.StS.Id : _stSId; }
			set
			{
				if (_stSId == value) return;
				
				_stSId = value;
				this.OnPropertyChanged("StSId");
				this.Changed = true;
				if (_stS != null)
				{
					if (_stS.Id != value)
					{
						this.StS = null;
						this._stSLoaded = false;
						
						_stSId = value;
						this.OnPropertyChanged("StSId");
					}
				}
			}
		}

		protected internal void SetStS(Steuerschluessel value, bool raisePropertyChanged)
		{
			_stS = value;
			if (value == null)
			{
				_stSId = 0;
			}
			else
			{
				_stSId = value.Id;
			}
			if (raisePropertyChanged) this.OnPropertyChanged("StS");
		}

		#endregion
		#region BaseObjectEquals

		/// <summary>
		/// Delegates to the full overload without ignoring any property.
		/// </summary>
		public static bool BaseObjectEquals(BuchungVorschlag x, BuchungVorschlag y)
		{
			return BaseObjectEquals(x, y, true);
		}

		public static bool BaseObjectEquals(BuchungVorschlag x, BuchungVorschlag y, bool treatNullAndEmptyArrayAsEqual, global::System.Predicate<string> ignoreProperty = null)
		{
			// Reference-equal arguments, including two nulls, are equal; exactly one null makes
			// them unequal.
			if (object.ReferenceEquals(x, y)) return true;
			if (x == null || y == null) return false;
			// References compare by id, so two instances holding different Konto objects with the
			// same Id are equal, and a held object matches a bare id of the same value.
			// ignoreProperty receives the id property name, such as "KontoId" rather than "Konto".
			// A true result skips that term, and && stops at the first mismatch, so later names
			// may never reach the predicate.
			return (
				 ((ignoreProperty != null && ignoreProperty("Program")) || x.Program == y.Program)
				 &&
				 ((ignoreProperty != null && ignoreProperty("KontoId")) || x.KontoId == y.KontoId)
				 &&
				 ((ignoreProperty != null && ignoreProperty("Betrag")) || x.Betrag == y.Betrag)
				 &&
				 ((ignoreProperty != null && ignoreProperty("Buchungstext")) || x.Buchungstext == y.Buchungstext)
				 &&
				 ((ignoreProperty != null && ignoreProperty("GKontoId")) || x.GKontoId == y.GKontoId)
				 &&
				 ((ignoreProperty != null && ignoreProperty("SolmeRexId")) || x.SolmeRexId == y.SolmeRexId)
				 &&
				 ((ignoreProperty != null && ignoreProperty("KTrId")) || x.KTrId == y.KTrId)
				 &&
				 ((ignoreProperty != null && ignoreProperty("SollHaben")) || x.SollHaben == y.SollHaben)
				 &&
				 ((ignoreProperty != null && ignoreProperty("StSId")) || x.StSId == y.StSId)
				);
		}
		#endregion		
	}
}
