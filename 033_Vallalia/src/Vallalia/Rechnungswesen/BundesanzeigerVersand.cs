/*
 * Holds a change-tracked record that links a DrariRia.Mandant, a Bundesanzeiger and a DokBase
 * receipt, together with two text fields and eleven boolean flags. Each of the three references is
 * stored both as an object and as a long id. The object setter writes the field first and then
 * sets the id, and the id setter drops a held object whose Id differs. SetX helpers assign both
 * fields without setting Changed. Plain setters set Changed and raise PropertyChanged only on a
 * real change. BaseObjectEquals compares every property, with references compared by id.
 */
using System;
using System.ComponentModel;
using Vallalia.ComponentModel;

namespace Vallalia.Rechnungswesen {

	/// <summary>
	/// Because of [Serializable], every instance field forms the serialized state: the flags, the
	/// texts, the reference objects, their ids and the loaded flags.
	/// </summary>
	[Serializable()]
	public class BundesanzeigerVersand: BaseObject
	{
		#region class members

		/// <summary>
		/// Each of the three reference fields has a matching long id field and a loaded flag in the
		/// reference properties region; the id getter uses the object whenever it is non-null.
		/// </summary>
		private DrariRia.Mandant _mandant;
		private Bundesanzeiger _bundesanzeiger;
		private string _resultInhalt;
		private string _versandInhalt;
		private bool _handelsregistereintragOk;
		private bool _vorbehaltVerlagOk;
		private bool _postalischerRechnungsversand;
		private bool _bestaetigungGeschaeftsbedingungen;
		private bool _bestaetigungBerechtigungVeroeffentlichung;
		private bool _bestaetigungWiderrufsbelehrung;
		private bool _benachrichtigungEmail;
		private bool _auftragsbestaetigungPerEmail;
		private bool _bestaetigungKleinstfirma;
		private bool _isHinterlegung;
		private bool _bestaetigungVallaliaKosten;
		private Vallalia.Kanzlei.DokBase _versandReceipt;
		#endregion
		#region constructor(s)

		/// <summary>
		/// No initialisation is done here, so all flags start false, both texts null, all
		/// references null and all ids 0, and Bundesanzeiger is unset although it is marked
		/// required.
		/// </summary>
		public BundesanzeigerVersand()
		{
		}

		#endregion
		#region public properties

		/// <summary>
		/// Mandant declares Cascade on deletion of the referred object but, unlike Bundesanzeiger,
		/// is not marked required.
		/// </summary>
		[OnReferredDeletedAttribute(DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		public virtual DrariRia.Mandant Mandant
		{
			get { return _mandant;} 
			set
			{
				if (_mandant != value)
				{
					// The field is set before MandantId, so MandantId's setter sees a matching Id
					// and keeps the object. A null Mandant turns into MandantId 0.
					_mandant= value;
					Changed = true;
					this.MandantId = value != null ? value.Id : 0;
					this.OnPropertyChanged(new PropertyChangedEventArgs("Mandant"));
				}
			}
		}

		/// <summary>
		/// Bundesanzeiger is the only reference marked required; like Mandant it declares Cascade.
		/// </summary>
		[RequiredAttribute(true)]
		[OnReferredDeletedAttribute(DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		public virtual Bundesanzeiger Bundesanzeiger
		{
			get { return _bundesanzeiger;} 
			set
			{
				if (_bundesanzeiger != value)
				{
					_bundesanzeiger= value;
					Changed = true;
					this.BundesanzeigerId = value != null ? value.Id : 0;
					this.OnPropertyChanged(new PropertyChangedEventArgs("Bundesanzeiger"));
				}
			}
		}
		
		public virtual string ResultInhalt
		{
			get { return _resultInhalt;} 
			set
			{
				// The comparison is by string content, so assigning identical text leaves Changed
				// alone, while switching between null and an empty string counts as a change.
				if (_resultInhalt != value)
				{
					_resultInhalt = value;
					Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("ResultInhalt"));
				}
			}
		}
		
		public virtual string VersandInhalt
		{
			get { return _versandInhalt;} 
			set
			{
				// Follows the same rule as ResultInhalt: only a different string sets Changed and
				// raises "VersandInhalt".
				if (_versandInhalt != value)
				{
					_versandInhalt = value;
					Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("VersandInhalt"));
				}
			}
		}

		/// <summary>
		/// The TypeConverter attribute lets TypeDescriptor-based consumers such as property grids
		/// and data binding convert the value to and from text through JaNeinConverter; the stored
		/// value stays a plain bool.
		/// </summary>
		[TypeConverter(typeof(JaNeinConverter))]
		public virtual bool HandelsregistereintragOk
		{
			get { return _handelsregistereintragOk;} 
			set
			{
				// Every flag setter ignores an unchanged value, so re-applying the same form state
				// marks nothing as changed.
				if (_handelsregistereintragOk != value)
				{
					_handelsregistereintragOk = value;
					Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("HandelsregistereintragOk"));
				}
			}
		}

		[TypeConverter(typeof(JaNeinConverter))]
		public virtual bool VorbehaltVerlagOk
		{
			get { return _vorbehaltVerlagOk;} 
			set
			{
				if (_vorbehaltVerlagOk != value)
				{
					_vorbehaltVerlagOk = value;
					Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("VorbehaltVerlagOk"));
				}
			}
		}

		[TypeConverter(typeof(JaNeinConverter))]
		public virtual bool PostalischerRechnungsversand
		{
			get { return _postalischerRechnungsversand;} 
			set
			{
				if (_postalischerRechnungsversand != value)
				{
					_postalischerRechnungsversand = value;
					Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("PostalischerRechnungsversand"));
				}
			}
		}

		[TypeConverter(typeof(JaNeinConverter))]
		public virtual bool BestaetigungGeschaeftsbedingungen
		{
			get { return _bestaetigungGeschaeftsbedingungen;} 
			set
			{
				if (_bestaetigungGeschaeftsbedingungen != value)
				{
					_bestaetigungGeschaeftsbedingungen = value;
					Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("BestaetigungGeschaeftsbedingungen"));
				}
			}
		}

		[TypeConverter(typeof(JaNeinConverter))]
		public virtual bool BestaetigungBerechtigungVeroeffentlichung
		{
			get { return _bestaetigungBerechtigungVeroeffentlichung;} 
			set
			{
				if (_bestaetigungBerechtigungVeroeffentlichung != value)
				{
					_bestaetigungBerechtigungVeroeffentlichung = value;
					Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("BestaetigungBerechtigungVeroeffentlichung"));
				}
			}
		}

		[TypeConverter(typeof(JaNeinConverter))]
		public virtual bool BestaetigungWiderrufsbelehrung
		{
			get { return _bestaetigungWiderrufsbelehrung;} 
			set
			{
				if (_bestaetigungWiderrufsbelehrung != value)
				{
					_bestaetigungWiderrufsbelehrung = value;
					Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("BestaetigungWiderrufsbelehrung"));
				}
			}
		}

		[TypeConverter(typeof(JaNeinConverter))]
		public virtual bool BenachrichtigungEmail
		{
			get { return _benachrichtigungEmail;} 
			set
			{
				if (_benachrichtigungEmail != value)
				{
					_benachrichtigungEmail = value;
					Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("BenachrichtigungEmail"));
				}
			}
		}

		[TypeConverter(typeof(JaNeinConverter))]
		public virtual bool AuftragsbestaetigungPerEmail
		{
			get { return _auftragsbestaetigungPerEmail;} 
			set
			{
				if (_auftragsbestaetigungPerEmail != value)
				{
					_auftragsbestaetigungPerEmail = value;
					Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("AuftragsbestaetigungPerEmail"));
				}
			}
		}

		[TypeConverter(typeof(JaNeinConverter))]
		public virtual bool BestaetigungKleinstfirma
		{
			get { return _bestaetigungKleinstfirma;} 
			set
			{
				if (_bestaetigungKleinstfirma != value)
				{
					_bestaetigungKleinstfirma = value;
					Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("BestaetigungKleinstfirma"));
				}
			}
		}

		/// <summary>
		/// IsHinterlegung is stored like the other flags; no other property in this class reads or
		/// derives from it.
		/// </summary>
		[TypeConverter(typeof(JaNeinConverter))]
		public virtual bool IsHinterlegung
		{
			get { return _isHinterlegung;} 
			set
			{
				if (_isHinterlegung != value)
				{
					_isHinterlegung = value;
					Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("IsHinterlegung"));
				}
			}
		}

		[TypeConverter(typeof(JaNeinConverter))]
		public virtual bool BestaetigungVallaliaKosten
		{
			get { return _bestaetigungVallaliaKosten;} 
			set
			{
				if (_bestaetigungVallaliaKosten != value)
				{
					_bestaetigungVallaliaKosten = value;
					Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("BestaetigungVallaliaKosten"));
				}
			}
		}

		/// <summary>
		/// VersandReceipt is the only reference here with attributes for both directions: SetNull
		/// when the referred DokBase is deleted and Cascade declared for the referred object when
		/// this record is deleted. It also carries a display name.
		/// </summary>
		[FullDisplayNameAttribute("Bundesanzeiger Versandbeleg")]
		[OnReferredDeletedAttribute(DeleteReferrerAction.SetNull)]
		[OnReferrerDeletedAttribute(DeleteReferredAction.Cascade)]
		[DefaultValue(null)]
		public virtual Vallalia.Kanzlei.DokBase VersandReceipt
		{
			get { return _versandReceipt;} 
			set
			{
				if (_versandReceipt != value)
				{
					_versandReceipt= value;
					Changed = true;
					this.VersandReceiptId = value != null ? value.Id : 0;
					this.OnPropertyChanged(new PropertyChangedEventArgs("VersandReceipt"));
				}
			}
		}

		#endregion
		#region reference properties

		/// <summary>
		/// The loaded flag is written only by its own setter and cleared by MandantId's setter;
		/// SetMandant does not touch it.
		/// </summary>
		private bool _mandantLoaded;

		[Browsable(false)]
		public bool MandantLoaded
		{
			get { return _mandantLoaded; }
			set { _mandantLoaded = value; }
		}

		private long _mandantId;

		public virtual long MandantId
		{
			// Returns the held Mandant's Id, falling back to _mandantId only while no Mandant is
			// held.
			get { return this.Mandant != null ? this.Mandant.Id : _mandantId; }
			set
			{
				if (_mandantId == value) return;
				
				_mandantId = value;
				this.OnPropertyChanged("MandantId");
				this.Changed = true;
				// A held Mandant with a different Id is dropped. Example: with Mandant Id 3 held,
				// MandantId = 8 stores 8. Mandant = null then sets MandantId to 0, and the
				// assignment below restores 8, so "MandantId" is raised for 8, 0 and 8.
				if (_mandant != null)
				{
					if (_mandant.Id != value)
					{
						this.Mandant = null;
						this._mandantLoaded = false;
						
						_mandantId = value;
						this.OnPropertyChanged("MandantId");
					}
				}
			}
		}

		/// <summary>
		/// Assigns the object and id without equality checks or Changed, and optionally raises only
		/// "Mandant", not "MandantId".
		/// </summary>
		protected internal void SetMandant(DrariRia.Mandant value, bool raisePropertyChanged)
		{
			_mandant = value;
			if (value == null)
			{
				_mandantId = 0;
			}
			else
			{
				_mandantId = value.Id;
			}
			if (raisePropertyChanged) this.OnPropertyChanged("Mandant");
		}

		private bool _bundesanzeigerLoaded;

		[Browsable(false)]
		public bool BundesanzeigerLoaded
		{
			get { return _bundesanzeigerLoaded; }
			set { _bundesanzeigerLoaded = value; }
		}

		private long _bundesanzeigerId;

		public virtual long BundesanzeigerId
		{
			// Same fallback rule: the held Bundesanzeiger's Id wins over _bundesanzeigerId.
			get { return this.Bundesanzeiger != null ? this.Bundesanzeiger.Id : _bundesanzeigerId; }
			set
			{
				if (_bundesanzeigerId == value) return;
				
				_bundesanzeigerId = value;
				this.OnPropertyChanged("BundesanzeigerId");
				this.Changed = true;
				if (_bundesanzeiger != null)
				{
					// Setting BundesanzeigerId to 0 while a Bundesanzeiger with a non-zero Id is
					// held also clears the object. The nested BundesanzeigerId = 0 call returns
					// early because 0 is already stored, so the required reference ends up empty.
					if (_bundesanzeiger.Id != value)
					{
						this.Bundesanzeiger = null;
						this._bundesanzeigerLoaded = false;
						
						_bundesanzeigerId = value;
						this.OnPropertyChanged("BundesanzeigerId");
					}
				}
			}
		}

		/// <summary>
		/// Leaves Changed and BundesanzeigerLoaded unchanged; only the two fields are written.
		/// </summary>
		protected internal void SetBundesanzeiger(Bundesanzeiger value, bool raisePropertyChanged)
		{
			_bundesanzeiger = value;
			if (value == null)
			{
				_bundesanzeigerId = 0;
			}
			else
			{
				_bundesanzeigerId = value.Id;
			}
			if (raisePropertyChanged) this.OnPropertyChanged("Bundesanzeiger");
		}

		private bool _versandReceiptLoaded;

		[Browsable(false)]
		public bool VersandReceiptLoaded
		{
			get { return _versandReceiptLoaded; }
			set { _versandReceiptLoaded = value; }
		}

		private long _versandReceiptId;

		public virtual long VersandReceiptId
		{
			// The receipt's Id comes from the held DokBase when present, otherwise from
			// _versandReceiptId.
			get { return this.VersandReceipt != null ? this.VersandReceipt.Id : _versandReceiptId; }
			set
			{
				if (_versandReceiptId == value) return;
				
				_versandReceiptId = value;
				this.OnPropertyChanged("VersandReceiptId");
				this.Changed = true;
				if (_versandReceipt != null)
				{
					// A mismatching receipt is dropped through the VersandReceipt setter, which
					// briefly sets the id to 0, before the new id is written back and raised
					// again.
					if (_versandReceipt.Id != value)
					{
						this.VersandReceipt = null;
						this._versandReceiptLoaded = false;
						
						_versandReceiptId = value;
						this.OnPropertyChanged("VersandReceiptId");
					}
				}
			}
		}

		/// <summary>
		/// SetVersandReceipt(null, false) clears the receipt and makes its id 0 without setting
		/// Changed or raising any event.
		/// </summary>
		protected internal void SetVersandReceipt(Vallalia.Kanzlei.DokBase value, bool raisePropertyChanged)
		{
			_versandReceipt = value;
			if (value == null)
			{
				_versandReceiptId = 0;
			}
			else
			{
				_versandReceiptId = value.Id;
			}
			if (raisePropertyChanged) this.OnPropertyChanged("VersandReceipt");
		}

		#endregion
		#region BaseObjectEquals

		/// <summary>
		/// Uses the full overload with no ignored properties.
		/// </summary>
		public static bool BaseObjectEquals(BundesanzeigerVersand x, BundesanzeigerVersand y)
		{
			return BaseObjectEquals(x, y, true);
		}

		public static bool BaseObjectEquals(BundesanzeigerVersand x, BundesanzeigerVersand y, bool treatNullAndEmptyArrayAsEqual, global::System.Predicate<string> ignoreProperty = null)
		{
			// The same instance, or two nulls, compare equal; a single null compares unequal.
			if (object.ReferenceEquals(x, y)) return true;
			if (x == null || y == null) return false;
			// References compare through MandantId, BundesanzeigerId and VersandReceiptId, so
			// distinct objects with the same Id count as equal. Both texts compare by content.
			// ignoreProperty is asked for these id names, and evaluation stops at the first
			// differing property.
			return (
				 ((ignoreProperty != null && ignoreProperty("MandantId")) || x.MandantId == y.MandantId)
				 &&
				 ((ignoreProperty != null && ignoreProperty("BundesanzeigerId")) || x.BundesanzeigerId == y.BundesanzeigerId)
				 &&
				 ((ignoreProperty != null && ignoreProperty("ResultInhalt")) || x.ResultInhalt == y.ResultInhalt)
				 &&
				 ((ignoreProperty != null && ignoreProperty("VersandInhalt")) || x.VersandInhalt == y.VersandInhalt)
				 &&
				 ((ignoreProperty != null && ignoreProperty("HandelsregistereintragOk")) || x.HandelsregistereintragOk == y.HandelsregistereintragOk)
				 &&
				 ((ignoreProperty != null && ignoreProperty("VorbehaltVerlagOk")) || x.VorbehaltVerlagOk == y.VorbehaltVerlagOk)
				 &&
				 ((ignoreProperty != null && ignoreProperty("PostalischerRechnungsversand")) || x.PostalischerRechnungsversand == y.PostalischerRechnungsversand)
				 &&
				 ((ignoreProperty != null && ignoreProperty("BestaetigungGeschaeftsbedingungen")) || x.BestaetigungGeschaeftsbedingungen == y.BestaetigungGeschaeftsbedingungen)
				 &&
				 ((ignoreProperty != null && ignoreProperty("BestaetigungBerechtigungVeroeffentlichung")) || x.BestaetigungBerechtigungVeroeffentlichung == y.BestaetigungBerechtigungVeroeffentlichung)
				 &&
				 ((ignoreProperty != null && ignoreProperty("BestaetigungWiderrufsbelehrung")) || x.BestaetigungWiderrufsbelehrung == y.BestaetigungWiderrufsbelehrung)
				 &&
				 ((ignoreProperty != null && ignoreProperty("BenachrichtigungEmail")) || x.BenachrichtigungEmail == y.BenachrichtigungEmail)
				 &&
				 ((ignoreProperty != null && ignoreProperty("AuftragsbestaetigungPerEmail")) || x.AuftragsbestaetigungPerEmail == y.AuftragsbestaetigungPerEmail)
				 &&
				 ((ignoreProperty != null && ignoreProperty("BestaetigungKleinstfirma")) || x.BestaetigungKleinstfirma == y.BestaetigungKleinstfirma)
				 &&
				 ((ignoreProperty != null && ignoreProperty("IsHinterlegung")) || x.IsHinterlegung == y.IsHinterlegung)
				 &&
				 ((ignoreProperty != null && ignoreProperty("BestaetigungVallaliaKosten")) || x.BestaetigungVallaliaKosten == y.BestaetigungVallaliaKosten)
				 &&
				 ((ignoreProperty != null && ignoreProperty("VersandReceiptId")) || x.VersandReceiptId == y.VersandReceiptId)
				);
		}
		#endregion		
	}
}
