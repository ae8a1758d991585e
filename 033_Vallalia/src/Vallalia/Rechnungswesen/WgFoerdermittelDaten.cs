/*
 * Holds one funding record: the funder's name as text, an optional funder Person, an amount, a
 * percentage and a date until which resale is blocked. Setters write only on change, set Changed
 * and raise PropertyChanged. The funder is held both as an object reference and as an id that are
 * kept in step: setting Foerderer updates FoerdererId, while setting an id that differs from the
 * held Person drops the reference, so the id can stand alone until the Person is loaded.
 * SetFoerderer assigns both without marking the record changed.
 */
using System;
using Vallalia.ComponentModel;
using System.ComponentModel;
using DrariRia;

namespace Vallalia.Rechnungswesen
{
	/// <summary>
	/// Business-Objekt, das die Daten eines Förderers enthält.
	/// </summary>
	[Serializable()]
	public class WgFoerdermittelDaten : BaseObject
	{
		private string _foerdererTxt;
		private Person _foerderer;
		private decimal _foerderBetrag;
		private decimal _foerderProzent;
		private DateTime _veraeusserungsSperre;
		
		/// <summary>
		/// Only the FoerdererId setter resets this flag, when it drops a mismatching Person;
		/// neither Foerderer nor SetFoerderer sets it.
		/// </summary>
		private bool _foerdererLoaded;
		private long _foerdererId;
		
		
		/// <summary>
		/// Konstruktor.
		/// </summary>
		public WgFoerdermittelDaten()
		{
		}
			
		
		


		/// <summary>
		/// Gibt die Bezeichnung des Förderers an.
		/// </summary>
		public virtual string FoerdererTxt
		{
			get { return _foerdererTxt; }
			set
			{
				if (_foerdererTxt != value)
				{
					_foerdererTxt = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("FoerdererTxt"));
				}
			}
		}
		
		
		/// <summary>
		/// Referenz auf den Förderer
		/// </summary>
		[OnReferredDeleted(DeleteReferrerAction.SetNull)]
		[DefaultValue(null)]
		public virtual Person Foerderer
		{
			get { return _foerderer; }
			set
			{
				if (_foerderer != value)
				{
					_foerderer = value;
					Changed = true;
					// Assigning Person 42 sets the id to 42; the id setter then finds matching ids
					// and keeps the reference. Assigning null sets the id to 0.
					FoerdererId = value != null ? value.Id : 0;
					OnPropertyChanged(new PropertyChangedEventArgs("Foerderer"));
				}
			}
		}


		
		/// <summary>
		/// Gibt den Förderbetrag zu dem Wirtschaftsgut an.
		/// </summary>
		[DisplayFormat("N0")]
		public virtual decimal FoerderBetrag
		{
			get { return _foerderBetrag; }
			set
			{
				if (_foerderBetrag != value)
				{
					_foerderBetrag = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("FoerderBetrag"));
				}
			}
		}
		
		
		/// <summary>
		/// Gibt eine prozentuale Zurechnung zu dem Wirtschaftsgut an.
		/// </summary>
		[DisplayFormat("0.")]
		public virtual decimal FoerderProzent
		{
			get { return _foerderProzent; }
			set
			{
				if (_foerderProzent != value)
				{
					_foerderProzent = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("FoerderProzent"));
				}
			}
		}
		
		
		/// <summary>
		/// Gibt an, bis zu welchem Zeitpunkt das Wirtschaftsgut nicht veräußert werden darf.
		/// </summary>
		[TypeConverter(typeof(DateConverter))]
		[DisplayFormat("dd.MM.yyyy")]
		public virtual DateTime VeraeusserungsSperre
		{
			get { return _veraeusserungsSperre; }
			set
			{
				if (_veraeusserungsSperre != value)
				{
					_veraeusserungsSperre = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("VeraeusserungsSperre"));
				}
			}
		}
		
		
		/// <summary>
		/// Wahr, wenn Foerderer geladen ist.
		/// </summary>
		[Browsable(false)]
		public bool FoerdererLoaded
		{
			get {
				return _foerdererLoaded;
			}
			set {
				_foerdererLoaded = value;
			}
		}
		
		
		/// <summary>
		/// Id des Förderers
		/// </summary>
		public virtual long FoerdererId
		{
			get
			{
				// A held Person takes precedence, so its current Id is returned even if the stored
				// id differs.
				return (Foerderer == null) ? _foerdererId : Foerderer.Id;
			}
			set
			{
				if (_foerdererId != value)
				{
					_foerdererId = value;
					OnPropertyChanged("FoerdererId");
					Changed = true;
					
					if (_foerderer != null)
					{
						if (_foerderer.Id != value)
						{
							// Clearing the reference runs the Foerderer setter, which sets the id
							// to 0 through this setter.
							Foerderer = null;
							_foerdererLoaded = false;
							// Restores the requested id after the nested reset to 0; for example,
							// holding Person 42 and setting 7 ends with no reference and an id of
							// 7.
							_foerdererId = value;
							OnPropertyChanged("FoerdererId");
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Zuweisung des Förderers ohne Datenänderung auszulösen.
		/// </summary>
		protected internal void SetFoerderer(Person value, bool raisePropertyChanged)
		{
			// Changed is not set here, so the record's modified state stays as it was.
			_foerderer = value;
			if (value == null)
				_foerdererId = 0;
			else
				_foerdererId = value.Id;
			if (raisePropertyChanged)
				OnPropertyChanged("Foerderer");
		}
		

		
		public static bool BaseObjectEquals(WgFoerdermittelDaten x, WgFoerdermittelDaten y)
		{
			return WgFoerdermittelDaten.BaseObjectEquals(x, y, true);
		}
		
		public static bool BaseObjectEquals(WgFoerdermittelDaten x, WgFoerdermittelDaten y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			if ((object) x == (object) y)
				return true;
			if (x == null || y == null)
				return false;
			
			// Jede Eigenschaft prüfen
			if ((ignoreProperty == null || ignoreProperty("FoerdererTxt") == false) && x.FoerdererTxt != y.FoerdererTxt) return false;
			// The funder is compared by id, so a held Person and a bare id with the same value
			// count as equal.
			if ((ignoreProperty == null || ignoreProperty("FoerdererId") == false) && x.FoerdererId != y.FoerdererId) return false;
			if ((ignoreProperty == null || ignoreProperty("FoerderBetrag") == false) && x.FoerderBetrag != y.FoerderBetrag) return false;
			if ((ignoreProperty == null || ignoreProperty("FoerderProzent") == false) && x.FoerderProzent != y.FoerderProzent) return false;
			if ((ignoreProperty == null || ignoreProperty("VeraeusserungsSperre") == false) && x.VeraeusserungsSperre != y.VeraeusserungsSperre) return false;
			
			return true;
		}
		
		
	}
}
