/*
 * Stores one record that links a Mandant, a Wirtschaftsgut and a Person (as Foerderer) with an
 * amount, a percentage, a remark and a date. Each of the three links is held twice, as an object
 * and as a numeric id, and the setters keep the two in step. Setting an object copies its Id (0
 * for null). Setting an id that differs from the loaded object's Id drops the object and clears
 * its Loaded flag. Any setter that changes a value sets Changed and raises PropertyChanged. The
 * protected internal SetX methods assign object and id without touching Changed, and a static
 * BaseObjectEquals compares two instances property by property.
 */
namespace Vallalia.Rechnungswesen
{
	using System;
	using System.ComponentModel;
	using DrariRia;
	using Vallalia.ComponentModel;

	[Serializable]
	public class WgFoerdermittel : BaseObject
	{
		#region Constructors
		#endregion

		#region Properties
		[Required(true)][OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue((string)null)]
		public virtual Mandant Mandant
		{
			 get { return _mandant; }
			 set
			 {
			 // Does nothing when the value is unchanged, so no event fires and Changed is not set.
			 if (_mandant != value)
			 { 
			 	_mandant = value;
			 	Changed = true;
				// This goes through the MandantId setter after _mandant already holds the new
				// object, so that setter's mismatch check sees equal ids and keeps the object. For
				// example, assigning a Mandant with Id 5 leaves _mandantId at 5.
				MandantId = (value != null) ? value.Id : 0;
			 	OnPropertyChanged(new PropertyChangedEventArgs("Mandant"));
			}
			}
		}
		[Required(true)][OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue((string)null)]
		public virtual Wirtschaftsgut Wirtschaftsgut
		{
			 get { return _wirtschaftsgut; }
			 set
			 {
			 if (_wirtschaftsgut != value)
			 { 
			 	_wirtschaftsgut = value;
			 	Changed = true;
				WirtschaftsgutId = (value != null) ? value.Id : 0;
			 	OnPropertyChanged(new PropertyChangedEventArgs("Wirtschaftsgut"));
			}
			}
		}
		[Required(true)][OnReferredDeleted(DeleteReferrerAction.Cascade)][OnReferrerDeleted(DeleteReferredAction.CascadeOrphaned)]
		[DefaultValue((string)null)]
		public virtual Person Foerderer
		{
			 get { return _foerderer; }
			 set
			 {
			 if (_foerderer != value)
			 { 
			 	_foerderer = value;
			 	Changed = true;
				FoerdererId = (value != null) ? value.Id : 0;
			 	OnPropertyChanged(new PropertyChangedEventArgs("Foerderer"));
			}
			}
		}
		/// <summary>
		/// Betrag and Prozent are stored independently. Nothing here derives one from the other.
		/// </summary>
		[DisplayFormat("0.00")]
		public virtual decimal Betrag
		{
			 get { return _betrag; }
			 set
			 {
			 if (_betrag != value)
			 { 
			 	_betrag = value;
			 	Changed = true;
			 	OnPropertyChanged(new PropertyChangedEventArgs("Betrag"));
			}
			}
		}
		[DisplayFormat("0.00")]
		public virtual decimal Prozent
		{
			 get { return _prozent; }
			 set
			 {
			 if (_prozent != value)
			 { 
			 	_prozent = value;
			 	Changed = true;
			 	OnPropertyChanged(new PropertyChangedEventArgs("Prozent"));
			}
			}
		}
		public virtual string Bemerkung
		{
			 get { return _bemerkung; }
			 set
			 {
			 if (_bemerkung != value)
			 { 
			 	_bemerkung = value;
			 	Changed = true;
			 	OnPropertyChanged(new PropertyChangedEventArgs("Bemerkung"));
			}
			}
		}
		/// <summary>
		/// When never set, this holds default(DateTime), which is also what BaseObjectEquals
		/// compares.
		/// </summary>
		[TypeConverter(typeof(DateConverter))]
		[DisplayFormat("dd.MM.yyyy")]
		public virtual DateTime Veraeusserungssperre
		{
			 get { return _veraeusserungssperre; }
			 set
			 {
			 if (_veraeusserungssperre != value)
			 { 
			 	_veraeusserungssperre = value;
			 	Changed = true;
			 	OnPropertyChanged(new PropertyChangedEventArgs("Veraeusserungssperre"));
			}
			}
		}

		// ----------------------------------------------------------------
		// Mandant 
		// ----------------------------------------------------------------
		[Browsable(false)]
		public bool MandantLoaded
		{
			 get { return _mandantLoaded; }
			 set { _mandantLoaded = value; }
		}
		public virtual long MandantId
		{
			 // A loaded object's Id takes precedence over the stored field, so _mandantId may lag
			 // while an object is present.
			 get { return Mandant == null ? _mandantId : Mandant.Id; }
			 set
			 {
				 if (_mandantId == value) return;
				 _mandantId = value;
				 OnPropertyChanged("MandantId");
				 Changed = true;
				 if(_mandant != null && _mandant.Id != value) {
				 	Mandant = null;
				 	MandantLoaded=false;
					_mandantId = value;
				 	OnPropertyChanged("MandantId");

				}
			 }
		}

		/// <summary>
		/// Unlike the Mandant setter, this neither sets Changed nor leaves MandantLoaded different
		/// from before. The event is raised only on request, and null maps the id to 0.
		/// </summary>
		protected internal void SetMandant(Mandant value, bool raisePropertyChanged)
		{
		    _mandant = value;
			if(value == null){
			    _mandantId = 0;
			}else{
			    _mandantId = value.Id;
			}
			if (raisePropertyChanged) OnPropertyChanged("Mandant");
		}

		// ----------------------------------------------------------------
		// Wirtschaftsgut 
		// ----------------------------------------------------------------
		[Browsable(false)]
		public bool WirtschaftsgutLoaded
		{
			 get { return _wirtschaftsgutLoaded; }
			 set { _wirtschaftsgutLoaded = value; }
		}
		public virtual long WirtschaftsgutId
		{
			 get { return Wirtschaftsgut == null ? _wirtschaftsgutId : Wirtschaftsgut.Id; }
			 set
			 {
				 if (_wirtschaftsgutId == value) return;
				 _wirtschaftsgutId = value;
				 OnPropertyChanged("WirtschaftsgutId");
				 Changed = true;
				 if(_wirtschaftsgut != null && _wirtschaftsgut.Id != value) {
				 	Wirtschaftsgut = null;
				 	WirtschaftsgutLoaded=false;
					_wirtschaftsgutId = value;
				 	OnPropertyChanged("WirtschaftsgutId");

				}
			 }
		}

		/// <summary>
		/// Assigns object and id directly without marking Changed.
		/// </summary>
		protected internal void SetWirtschaftsgut(Wirtschaftsgut value, bool raisePropertyChanged)
		{
		    _wirtschaftsgut = value;
			if(value == null){
			    _wirtschaftsgutId = 0;
			}else{
			    _wirtschaftsgutId = value.Id;
			}
			if (raisePropertyChanged) OnPropertyChanged("Wirtschaftsgut");
		}

		// ----------------------------------------------------------------
		// Foerderer 
		// ----------------------------------------------------------------
		[Browsable(false)]
		public bool FoerdererLoaded
		{
			 get { return _foerdererLoaded; }
			 set { _foerdererLoaded = value; }
		}
		public virtual long FoerdererId
		{
			 get { return Foerderer == null ? _foerdererId : Foerderer.Id; }
			 set
			 {
				 if (_foerdererId == value) return;
				 _foerdererId = value;
				 OnPropertyChanged("FoerdererId");
				 Changed = true;
				 // Same drop-and-restore sequence as for Mandant, applied to the Foerderer
				 // reference.
				 if(_foerderer != null && _foerderer.Id != value) {
				 	Foerderer = null;
				 	FoerdererLoaded=false;
					_foerdererId = value;
				 	OnPropertyChanged("FoerdererId");

				}
			 }
		}

		/// <summary>
		/// Assigns the Person and its id without marking Changed. A null value stores id 0.
		/// </summary>
		protected internal void SetFoerderer(Person value, bool raisePropertyChanged)
		{
		    _foerderer = value;
			if(value == null){
			    _foerdererId = 0;
			}else{
			    _foerdererId = value.Id;
			}
			if (raisePropertyChanged) OnPropertyChanged("Foerderer");
		}
		#endregion

		#region Base Methods
		#endregion

		#region Implits
		#endregion

		#region Shared
		/// <summary>
		/// Delegates with treatNullAndEmptyArrayAsEqual set to true and no ignored properties.
		/// </summary>
		public static bool BaseObjectEquals(WgFoerdermittel x, WgFoerdermittel y)
		{
			return BaseObjectEquals(x, y, true);
		}

		public static bool BaseObjectEquals(WgFoerdermittel x, WgFoerdermittel y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			// The same instance, or two nulls, count as equal. Exactly one null counts as unequal.
			if (System.Object.ReferenceEquals(x, y)) return true;
			if ((x == null) || (y == null)) return false;

			// The nested ifs require every property to be either excluded by ignoreProperty or
			// equal. The first mismatch falls through to false. References are compared by their
			// ids through the getters, not by object, and Bemerkung uses string value equality.
			if ((ignoreProperty != null && ignoreProperty("MandantId")) || (x.MandantId == y.MandantId))
			if ((ignoreProperty != null && ignoreProperty("WirtschaftsgutId")) || (x.WirtschaftsgutId == y.WirtschaftsgutId))
			if ((ignoreProperty != null && ignoreProperty("FoerdererId")) || (x.FoerdererId == y.FoerdererId))
			if ((ignoreProperty != null && ignoreProperty("Betrag")) || (x.Betrag == y.Betrag))
			if ((ignoreProperty != null && ignoreProperty("Prozent")) || (x.Prozent == y.Prozent))
			if ((ignoreProperty != null && ignoreProperty("Bemerkung")) || (x.Bemerkung == y.Bemerkung))
			if ((ignoreProperty != null && ignoreProperty("Veraeusserungssperre")) || (x.Veraeusserungssperre == y.Veraeusserungssperre))
				return true;

			return false;
		}
		#endregion

		#region Fields
		private Mandant _mandant;
		private Wirtschaftsgut _wirtschaftsgut;
		private Person _foerderer;
		private decimal _betrag;
		private decimal _prozent;
		private string _bemerkung;
		private DateTime _veraeusserungssperre;
		/// <summary>
		/// The Loaded flags are only cleared here, inside the id setters. Nothing in this class
		/// sets them to true.
		/// </summary>
		private bool _mandantLoaded;
		/// <summary>
		/// Holds the id while no Mandant object is attached. A value of 0 means no reference.
		/// </summary>
		private long _mandantId;
		private bool _wirtschaftsgutLoaded;
		private long _wirtschaftsgutId;
		private bool _foerdererLoaded;
		private long _foerdererId;
		#endregion
	}
}
