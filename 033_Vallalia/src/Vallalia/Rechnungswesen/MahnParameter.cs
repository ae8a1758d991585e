/*
 * Holds one record of Mahn settings tied to a Mandant. For each Mahnstufe key 1, 2, 3, 4 and 99,
 * plus an Alle variant, it keeps a selection flag, a ReweVorlagen letter, a fee flag and amount,
 * and an interest flag and rate; keys 1 to 4 also get an interval, and there are a few
 * Saldenbestaetigung options and a minimum amount. Each value setter writes only when the value
 * differs, then sets the inherited Changed flag and raises PropertyChanged. Each object reference
 * is paired with a long Id property and a Loaded flag: assigning the reference copies its Id,
 * assigning a different Id drops the loaded reference, and the Set methods fill both without
 * touching Changed. The Get methods map a nullable Mahnstufe key to the matching setting,
 * BaseObjectEquals compares two records property by property with optional exclusions, and
 * IsCalcReasonableProperty sorts property names against a fixed list.
 */
using System;

using System.ComponentModel;

using Vallalia.ComponentModel;
using DrariRia;

namespace Vallalia.Rechnungswesen
{
	#region Class MahnParameter
	/// <summary>
	/// None of the instance fields declared below carries a NonSerialized mark, so binary
	/// serialization takes the cached references and the Loaded flags along with the Ids and the
	/// plain values.
	/// </summary>
	[Serializable]
	public class MahnParameter : BaseObject
	{
		#region Constructors

		/// <summary>
		/// Leaves every field at its default: all flags false, all amounts, rates and intervals 0,
		/// all references null and all Ids 0. A new record therefore answers false or 0 from every
		/// Get method until values are assigned.
		/// </summary>
		public MahnParameter()
			: base()
		{
		}
		#endregion Constructors

		#region Attributes

		/// <summary>
		/// Cached owner object. _mandantId further down keeps its key, so the owner can still be
		/// identified while this reference is null.
		/// </summary>
		private Mandant _mandant;

		/// <summary>
		/// Five numbered flags plus an Alle flag. The numbers are the keys that GetAusgewaehlt
		/// accepts (1, 2, 3, 4, 99), and the Alle field answers a null key; the fee, interest and
		/// letter families below follow the same layout.
		/// </summary>
		private bool _mahnstufe1;

		private bool _mahnstufe2;

		private bool _mahnstufe3;

		private bool _mahnstufe4;

		private bool _mahnstufe99;

		private bool _mahnstufeAlle;

		/// <summary>
		/// Letter references per key. Each has a matching Id field and Loaded flag further down,
		/// and the setters keep the reference and the Id in step.
		/// </summary>
		private ReweVorlagen _mahnbrief1;

		private ReweVorlagen _mahnbrief2;

		private ReweVorlagen _mahnbrief3;

		private ReweVorlagen _mahnbrief4;

		private ReweVorlagen _mahnbrief99;

		private ReweVorlagen _mahnbriefAlle;

		/// <summary>
		/// Fee amounts per key, returned by GetGebuehr. Nothing in this class restricts their sign
		/// or size.
		/// </summary>
		private decimal _mahngebuehrBetrag1;

		private decimal _mahngebuehrBetrag2;

		private decimal _mahngebuehrBetrag3;

		private decimal _mahngebuehrBetrag4;

		private decimal _mahngebuehrBetrag99;

		private decimal _mahngebuehrBetragAlle;

		/// <summary>
		/// Fee flags per key, returned by GetMitGebuehr. They are stored independently of the
		/// amounts, so an amount can be kept while its flag is false.
		/// </summary>
		private bool _mitMahngebuehr1;

		private bool _mitMahngebuehr2;

		private bool _mitMahngebuehr3;

		private bool _mitMahngebuehr4;

		private bool _mitMahngebuehr99;

		private bool _mitMahngebuehrAlle;

		/// <summary>
		/// Interest flags per key, returned by GetMitZinsen. They are independent of the rates
		/// below.
		/// </summary>
		private bool _zinsen1;

		private bool _zinsen2;

		private bool _zinsen3;

		private bool _zinsen4;

		private bool _zinsen99;

		private bool _zinsenAlle;

		/// <summary>
		/// Rates per key, returned by GetZinssatz. They are stored exactly as given, with no range
		/// check.
		/// </summary>
		private decimal _zinssatz1;

		private decimal _zinssatz2;

		private decimal _zinssatz3;

		private decimal _zinssatz4;

		private decimal _zinssatz99;

		private decimal _zinssatzAlle;

		/// <summary>
		/// A single letter reference that is not tied to any Mahnstufe key. It has its own Id and
		/// Loaded pair but no Get method.
		/// </summary>
		private ReweVorlagen _saldenbestaetigungBrief;

		/// <summary>
		/// Intervals exist only for keys 1 to 4. There is no 99 or Alle slot for them and no Get
		/// method maps a key to them.
		/// </summary>
		private int _mahnintervall1;

		private int _mahnintervall2;

		private int _mahnintervall3;

		private int _mahnintervall4;

		/// <summary>
		/// Standalone options with no per-key variants. Two of them also appear in the
		/// IsCalcReasonableProperty list.
		/// </summary>
		private bool _mahnbriefHoechsterStufe;

		private bool _rechnungsempfaengerVerwenden;

		private bool _saldenbestaetigungKreditoren;

		private bool _saldenbestaetigungMit0;

		private bool _saldenbestaetigungRechnungsanschrift;

		/// <summary>
		/// Plain decimal threshold with no validation. It is the last property checked by
		/// BaseObjectEquals.
		/// </summary>
		private decimal _mahnungMindestbetrag;

		/// <summary>
		/// Loaded flags are plain fields. In this class only the Id setters change them, and only
		/// by clearing them.
		/// </summary>
		private bool _mandantLoaded;

		/// <summary>
		/// Stored key. MandantId's getter uses it only while _mandant is null, because a loaded
		/// reference's own Id takes precedence.
		/// </summary>
		private long _mandantId;

		private bool _mahnbrief1Loaded;

		private long _mahnbrief1Id;

		private bool _mahnbrief2Loaded;

		private long _mahnbrief2Id;

		private bool _mahnbrief3Loaded;

		private long _mahnbrief3Id;

		private bool _mahnbrief4Loaded;

		private long _mahnbrief4Id;

		private bool _mahnbrief99Loaded;

		private long _mahnbrief99Id;

		private bool _mahnbriefAlleLoaded;

		private long _mahnbriefAlleId;

		private bool _saldenbestaetigungBriefLoaded;

		private long _saldenbestaetigungBriefId;

		#endregion Attributes

		#region Properties
		/// <summary>
		/// Unlike the letter references, which are marked SetNull under OnReferredDeleted, the
		/// owner reference is marked Required with Cascade.
		/// </summary>
		[Required(true), OnReferredDeleted( DeleteReferrerAction.Cascade )]
		[DefaultValue((string)null)]
		public virtual Mandant Mandant
		{
			get
			{
				return _mandant;
			}
			set
			{
				if (_mandant != value)
				{
					// The field must be written before MandantId is assigned. The Id setter
					// discards the reference when its Id differs from the new key, and at this
					// point _mandant already is the new object, so that check passes and the
					// reference stays.
					_mandant = value;
					Changed = true;
					// Null maps to key 0. Example: assigning a Mandant with Id 12 when _mandantId
					// was 0 stores 12, raises MandantId, and then this setter raises Mandant. If
					// _mandantId was already 12, only the Mandant event fires.
					MandantId = (value != null) ? value.Id : 0L;
					OnPropertyChanged(new PropertyChangedEventArgs("Mandant"));
				}
			}
		}

		[TypeConverter( typeof( JaNeinConverter ) )]
		public virtual bool Mahnstufe1
		{
			get
			{
				return _mahnstufe1;
			}
			set
			{
				// Pattern for every value property in this class: an equal value is ignored, so
				// reassigning the same value neither sets Changed nor raises an event.
				if (_mahnstufe1 != value)
				{
					_mahnstufe1 = value;
					// Changed is set before the event fires, so handlers already see the record as
					// modified.
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Mahnstufe1"));
				}
			}
		}

		[TypeConverter( typeof( JaNeinConverter ) )]
		public virtual bool Mahnstufe2
		{
			get
			{
				return _mahnstufe2;
			}
			set
			{
				if (_mahnstufe2 != value)
				{
					_mahnstufe2 = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Mahnstufe2"));
				}
			}
		}

		[TypeConverter( typeof( JaNeinConverter ) )]
		public virtual bool Mahnstufe3
		{
			get
			{
				return _mahnstufe3;
			}
			set
			{
				if (_mahnstufe3 != value)
				{
					_mahnstufe3 = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Mahnstufe3"));
				}
			}
		}

		[TypeConverter( typeof( JaNeinConverter ) )]
		public virtual bool Mahnstufe4
		{
			get
			{
				return _mahnstufe4;
			}
			set
			{
				if (_mahnstufe4 != value)
				{
					_mahnstufe4 = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Mahnstufe4"));
				}
			}
		}

		/// <summary>
		/// The 99 slot is separate, not an upper bound. GetAusgewaehlt(99) reads it, while keys 5
		/// to 98 fall through to false.
		/// </summary>
		[TypeConverter( typeof( JaNeinConverter ) )]
		public virtual bool Mahnstufe99
		{
			get
			{
				return _mahnstufe99;
			}
			set
			{
				if (_mahnstufe99 != value)
				{
					_mahnstufe99 = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Mahnstufe99"));
				}
			}
		}

		/// <summary>
		/// GetAusgewaehlt reads this value when the key is null.
		/// </summary>
		[TypeConverter( typeof( JaNeinConverter ) )]
		public virtual bool MahnstufeAlle
		{
			get
			{
				return _mahnstufeAlle;
			}
			set
			{
				if (_mahnstufeAlle != value)
				{
					_mahnstufeAlle = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("MahnstufeAlle"));
				}
			}
		}

		[OnReferredDeleted( DeleteReferrerAction.SetNull )]
		[DefaultValue((string)null)]
		public virtual ReweVorlagen Mahnbrief1
		{
			get
			{
				return _mahnbrief1;
			}
			set
			{
				if (_mahnbrief1 != value)
				{
					_mahnbrief1 = value;
					Changed = true;
					// Goes through Mahnbrief1Id's setter, so Changed and the Id event are handled
					// there too. The field above is already updated, so that setter keeps the new
					// reference.
					Mahnbrief1Id = (value != null) ? value.Id : 0L;
					OnPropertyChanged(new PropertyChangedEventArgs("Mahnbrief1"));
				}
			}
		}

		[OnReferredDeleted( DeleteReferrerAction.SetNull )]
		[DefaultValue((string)null)]
		public virtual ReweVorlagen Mahnbrief2
		{
			get
			{
				return _mahnbrief2;
			}
			set
			{
				if (_mahnbrief2 != value)
				{
					_mahnbrief2 = value;
					Changed = true;
					// Clearing the reference writes 0 into the Id, so for BaseObjectEquals a null
					// letter and a letter with key 0 are the same state.
					Mahnbrief2Id = (value != null) ? value.Id : 0L;
					OnPropertyChanged(new PropertyChangedEventArgs("Mahnbrief2"));
				}
			}
		}

		[OnReferredDeleted( DeleteReferrerAction.SetNull )]
		[DefaultValue((string)null)]
		public virtual ReweVorlagen Mahnbrief3
		{
			get
			{
				return _mahnbrief3;
			}
			set
			{
				if (_mahnbrief3 != value)
				{
					_mahnbrief3 = value;
					Changed = true;
					Mahnbrief3Id = (value != null) ? value.Id : 0L;
					OnPropertyChanged(new PropertyChangedEventArgs("Mahnbrief3"));
				}
			}
		}

		[OnReferredDeleted( DeleteReferrerAction.SetNull )]
		[DefaultValue((string)null)]
		public virtual ReweVorlagen Mahnbrief4
		{
			get
			{
				return _mahnbrief4;
			}
			set
			{
				if (_mahnbrief4 != value)
				{
					_mahnbrief4 = value;
					Changed = true;
					Mahnbrief4Id = (value != null) ? value.Id : 0L;
					OnPropertyChanged(new PropertyChangedEventArgs("Mahnbrief4"));
				}
			}
		}

		[OnReferredDeleted( DeleteReferrerAction.SetNull )]
		[DefaultValue((string)null)]
		public virtual ReweVorlagen Mahnbrief99
		{
			get
			{
				return _mahnbrief99;
			}
			set
			{
				if (_mahnbrief99 != value)
				{
					_mahnbrief99 = value;
					Changed = true;
					// Same Id synchronisation as the numbered letters. GetMahnbriefId(99) reads
					// the result.
					Mahnbrief99Id = (value != null) ? value.Id : 0L;
					OnPropertyChanged(new PropertyChangedEventArgs("Mahnbrief99"));
				}
			}
		}

		[OnReferredDeleted( DeleteReferrerAction.SetNull )]
		[DefaultValue((string)null)]
		public virtual ReweVorlagen MahnbriefAlle
		{
			get
			{
				return _mahnbriefAlle;
			}
			set
			{
				if (_mahnbriefAlle != value)
				{
					_mahnbriefAlle = value;
					Changed = true;
					// GetMahnbriefId(null) reads the Id kept here.
					MahnbriefAlleId = (value != null) ? value.Id : 0L;
					OnPropertyChanged(new PropertyChangedEventArgs("MahnbriefAlle"));
				}
			}
		}

		/// <summary>
		/// DisplayFormat "0." only affects display; the stored decimal keeps its fraction. The
		/// guard compares by value, so assigning 5.00m over 5.0m counts as no change and the old
		/// scale stays.
		/// </summary>
		[DisplayFormat( "0." )]
		public virtual decimal MahngebuehrBetrag1
		{
			get
			{
				return _mahngebuehrBetrag1;
			}
			set
			{
				if (_mahngebuehrBetrag1 != value)
				{
					_mahngebuehrBetrag1 = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("MahngebuehrBetrag1"));
				}
			}
		}

		[DisplayFormat( "0." )]
		public virtual decimal MahngebuehrBetrag2
		{
			get
			{
				return _mahngebuehrBetrag2;
			}
			set
			{
				if (_mahngebuehrBetrag2 != value)
				{
					_mahngebuehrBetrag2 = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("MahngebuehrBetrag2"));
				}
			}
		}

		[DisplayFormat( "0." )]
		public virtual decimal MahngebuehrBetrag3
		{
			get
			{
				return _mahngebuehrBetrag3;
			}
			set
			{
				if (_mahngebuehrBetrag3 != value)
				{
					_mahngebuehrBetrag3 = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("MahngebuehrBetrag3"));
				}
			}
		}

		[DisplayFormat( "0." )]
		public virtual decimal MahngebuehrBetrag4
		{
			get
			{
				return _mahngebuehrBetrag4;
			}
			set
			{
				if (_mahngebuehrBetrag4 != value)
				{
					_mahngebuehrBetrag4 = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("MahngebuehrBetrag4"));
				}
			}
		}

		[DisplayFormat( "0." )]
		public virtual decimal MahngebuehrBetrag99
		{
			get
			{
				return _mahngebuehrBetrag99;
			}
			set
			{
				if (_mahngebuehrBetrag99 != value)
				{
					_mahngebuehrBetrag99 = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("MahngebuehrBetrag99"));
				}
			}
		}

		[DisplayFormat( "0." )]
		public virtual decimal MahngebuehrBetragAlle
		{
			get
			{
				return _mahngebuehrBetragAlle;
			}
			set
			{
				if (_mahngebuehrBetragAlle != value)
				{
					_mahngebuehrBetragAlle = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("MahngebuehrBetragAlle"));
				}
			}
		}

		/// <summary>
		/// Independent of MahngebuehrBetrag1. GetMitGebuehr(1) returns this flag and GetGebuehr(1)
		/// returns the amount, whichever way the flag is set.
		/// </summary>
		[TypeConverter( typeof( JaNeinConverter ) )]
		public virtual bool MitMahngebuehr1
		{
			get
			{
				return _mitMahngebuehr1;
			}
			set
			{
				if (_mitMahngebuehr1 != value)
				{
					_mitMahngebuehr1 = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("MitMahngebuehr1"));
				}
			}
		}

		[TypeConverter( typeof( JaNeinConverter ) )]
		public virtual bool MitMahngebuehr2
		{
			get
			{
				return _mitMahngebuehr2;
			}
			set
			{
				if (_mitMahngebuehr2 != value)
				{
					_mitMahngebuehr2 = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("MitMahngebuehr2"));
				}
			}
		}

		[TypeConverter( typeof( JaNeinConverter ) )]
		public virtual bool MitMahngebuehr3
		{
			get
			{
				return _mitMahngebuehr3;
			}
			set
			{
				if (_mitMahngebuehr3 != value)
				{
					_mitMahngebuehr3 = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("MitMahngebuehr3"));
				}
			}
		}

		[TypeConverter( typeof( JaNeinConverter ) )]
		public virtual bool MitMahngebuehr4
		{
			get
			{
				return _mitMahngebuehr4;
			}
			set
			{
				if (_mitMahngebuehr4 != value)
				{
					_mitMahngebuehr4 = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("MitMahngebuehr4"));
				}
			}
		}

		[TypeConverter( typeof( JaNeinConverter ) )]
		public virtual bool MitMahngebuehr99
		{
			get
			{
				return _mitMahngebuehr99;
			}
			set
			{
				if (_mitMahngebuehr99 != value)
				{
					_mitMahngebuehr99 = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("MitMahngebuehr99"));
				}
			}
		}

		[TypeConverter( typeof( JaNeinConverter ) )]
		public virtual bool MitMahngebuehrAlle
		{
			get
			{
				return _mitMahngebuehrAlle;
			}
			set
			{
				if (_mitMahngebuehrAlle != value)
				{
					_mitMahngebuehrAlle = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("MitMahngebuehrAlle"));
				}
			}
		}

		/// <summary>
		/// Read by GetMitZinsen(1). It does not gate Zinssatz1, which GetZinssatz returns
		/// regardless.
		/// </summary>
		[TypeConverter( typeof( JaNeinConverter ) )]
		public virtual bool Zinsen1
		{
			get
			{
				return _zinsen1;
			}
			set
			{
				if (_zinsen1 != value)
				{
					_zinsen1 = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Zinsen1"));
				}
			}
		}

		[TypeConverter( typeof( JaNeinConverter ) )]
		public virtual bool Zinsen2
		{
			get
			{
				return _zinsen2;
			}
			set
			{
				if (_zinsen2 != value)
				{
					_zinsen2 = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Zinsen2"));
				}
			}
		}

		[TypeConverter( typeof( JaNeinConverter ) )]
		public virtual bool Zinsen3
		{
			get
			{
				return _zinsen3;
			}
			set
			{
				if (_zinsen3 != value)
				{
					_zinsen3 = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Zinsen3"));
				}
			}
		}

		[TypeConverter( typeof( JaNeinConverter ) )]
		public virtual bool Zinsen4
		{
			get
			{
				return _zinsen4;
			}
			set
			{
				if (_zinsen4 != value)
				{
					_zinsen4 = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Zinsen4"));
				}
			}
		}

		[TypeConverter( typeof( JaNeinConverter ) )]
		public virtual bool Zinsen99
		{
			get
			{
				return _zinsen99;
			}
			set
			{
				if (_zinsen99 != value)
				{
					_zinsen99 = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Zinsen99"));
				}
			}
		}

		[TypeConverter( typeof( JaNeinConverter ) )]
		public virtual bool ZinsenAlle
		{
			get
			{
				return _zinsenAlle;
			}
			set
			{
				if (_zinsenAlle != value)
				{
					_zinsenAlle = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("ZinsenAlle"));
				}
			}
		}

		/// <summary>
		/// Stored without conversion or bounds. For example, 8.5 stays 8.5 even though the display
		/// format shows no decimals.
		/// </summary>
		[DisplayFormat( "0." )]
		public virtual decimal Zinssatz1
		{
			get
			{
				return _zinssatz1;
			}
			set
			{
				if (_zinssatz1 != value)
				{
					_zinssatz1 = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Zinssatz1"));
				}
			}
		}

		[DisplayFormat( "0." )]
		public virtual decimal Zinssatz2
		{
			get
			{
				return _zinssatz2;
			}
			set
			{
				if (_zinssatz2 != value)
				{
					_zinssatz2 = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Zinssatz2"));
				}
			}
		}

		[DisplayFormat( "0." )]
		public virtual decimal Zinssatz3
		{
			get
			{
				return _zinssatz3;
			}
			set
			{
				if (_zinssatz3 != value)
				{
					_zinssatz3 = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Zinssatz3"));
				}
			}
		}

		[DisplayFormat( "0." )]
		public virtual decimal Zinssatz4
		{
			get
			{
				return _zinssatz4;
			}
			set
			{
				if (_zinssatz4 != value)
				{
					_zinssatz4 = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Zinssatz4"));
				}
			}
		}

		[DisplayFormat( "0." )]
		public virtual decimal Zinssatz99
		{
			get
			{
				return _zinssatz99;
			}
			set
			{
				if (_zinssatz99 != value)
				{
					_zinssatz99 = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Zinssatz99"));
				}
			}
		}

		[DisplayFormat( "0." )]
		public virtual decimal ZinssatzAlle
		{
			get
			{
				return _zinssatzAlle;
			}
			set
			{
				if (_zinssatzAlle != value)
				{
					_zinssatzAlle = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("ZinssatzAlle"));
				}
			}
		}

		[OnReferredDeleted( DeleteReferrerAction.SetNull )]
		[DefaultValue((string)null)]
		public virtual ReweVorlagen SaldenbestaetigungBrief
		{
			get
			{
				return _saldenbestaetigungBrief;
			}
			set
			{
				if (_saldenbestaetigungBrief != value)
				{
					_saldenbestaetigungBrief = value;
					Changed = true;
					// Same synchronisation as the Mahnbrief properties. Clearing the letter writes
					// key 0 through SaldenbestaetigungBriefId.
					SaldenbestaetigungBriefId = (value != null) ? value.Id : 0L;
					OnPropertyChanged(new PropertyChangedEventArgs("SaldenbestaetigungBrief"));
				}
			}
		}

		/// <summary>
		/// An int with no lower bound: 0 and negative values are accepted and tracked like any
		/// other change.
		/// </summary>
		[DisplayFormat( "0." )]
		public virtual int Mahnintervall1
		{
			get
			{
				return _mahnintervall1;
			}
			set
			{
				if (_mahnintervall1 != value)
				{
					_mahnintervall1 = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Mahnintervall1"));
				}
			}
		}

		[DisplayFormat( "0." )]
		public virtual int Mahnintervall2
		{
			get
			{
				return _mahnintervall2;
			}
			set
			{
				if (_mahnintervall2 != value)
				{
					_mahnintervall2 = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Mahnintervall2"));
				}
			}
		}

		[DisplayFormat( "0." )]
		public virtual int Mahnintervall3
		{
			get
			{
				return _mahnintervall3;
			}
			set
			{
				if (_mahnintervall3 != value)
				{
					_mahnintervall3 = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Mahnintervall3"));
				}
			}
		}

		[DisplayFormat( "0." )]
		public virtual int Mahnintervall4
		{
			get
			{
				return _mahnintervall4;
			}
			set
			{
				if (_mahnintervall4 != value)
				{
					_mahnintervall4 = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Mahnintervall4"));
				}
			}
		}

		/// <summary>
		/// Listed in IsCalcReasonableProperty, so that method returns false for this name, unlike
		/// most other flags here.
		/// </summary>
		[TypeConverter( typeof( JaNeinConverter ) )]
		public virtual bool MahnbriefHoechsterStufe
		{
			get
			{
				return _mahnbriefHoechsterStufe;
			}
			set
			{
				if (_mahnbriefHoechsterStufe != value)
				{
					_mahnbriefHoechsterStufe = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("MahnbriefHoechsterStufe"));
				}
			}
		}

		[TypeConverter( typeof( JaNeinConverter ) )]
		public virtual bool RechnungsempfaengerVerwenden
		{
			get
			{
				return _rechnungsempfaengerVerwenden;
			}
			set
			{
				if (_rechnungsempfaengerVerwenden != value)
				{
					_rechnungsempfaengerVerwenden = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("RechnungsempfaengerVerwenden"));
				}
			}
		}

		[TypeConverter( typeof( JaNeinConverter ) )]
		public virtual bool SaldenbestaetigungKreditoren
		{
			get
			{
				return _saldenbestaetigungKreditoren;
			}
			set
			{
				if (_saldenbestaetigungKreditoren != value)
				{
					_saldenbestaetigungKreditoren = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("SaldenbestaetigungKreditoren"));
				}
			}
		}

		[TypeConverter( typeof( JaNeinConverter ) )]
		public virtual bool SaldenbestaetigungMit0
		{
			get
			{
				return _saldenbestaetigungMit0;
			}
			set
			{
				if (_saldenbestaetigungMit0 != value)
				{
					_saldenbestaetigungMit0 = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("SaldenbestaetigungMit0"));
				}
			}
		}

		[TypeConverter( typeof( JaNeinConverter ) )]
		public virtual bool SaldenbestaetigungRechnungsanschrift
		{
			get
			{
				return _saldenbestaetigungRechnungsanschrift;
			}
			set
			{
				if (_saldenbestaetigungRechnungsanschrift != value)
				{
					_saldenbestaetigungRechnungsanschrift = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("SaldenbestaetigungRechnungsanschrift"));
				}
			}
		}

		/// <summary>
		/// Shares the DisplayFormat of the amounts. Fractions are kept in the field and compared
		/// exactly in BaseObjectEquals.
		/// </summary>
		[DisplayFormat( "0." )]
		public virtual decimal MahnungMindestbetrag
		{
			get
			{
				return _mahnungMindestbetrag;
			}
			set
			{
				if (_mahnungMindestbetrag != value)
				{
					_mahnungMindestbetrag = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("MahnungMindestbetrag"));
				}
			}
		}

		/// <summary>
		/// Plain flag with no change tracking and no event. In this class it is only cleared, by
		/// the MandantId setter; nothing here sets it to true.
		/// </summary>
		[Browsable(false)]
		public bool MandantLoaded
		{
			get { return _mandantLoaded; }
			set { _mandantLoaded = value; }
		}

		public virtual long MandantId
		{
			get
			{
				// A loaded reference takes precedence over the stored key. With a Mandant of Id 5
				// loaded and _mandantId at 0 this returns 5; with no reference it returns
				// _mandantId.
				return Mandant?.Id ?? _mandantId;
			}
			set
			{
				// The guard compares the stored field, not the getter's result.
				if (_mandantId != value)
				{
					_mandantId = value;
					// Here the event is raised before Changed is set, the reverse of the order
					// used by the value setters.
					OnPropertyChanged("MandantId");
					Changed = true;
					// Only a reference whose Id differs from the new key is discarded. When this
					// setter is reached from the Mandant setter, the reference already carries
					// this key and survives.
					if (_mandant != null && _mandant.Id != value)
					{
						// Assigning null goes through the Mandant setter, which calls back into
						// this setter with 0 and overwrites _mandantId. Example: with a Mandant of
						// Id 5 loaded and value 7, _mandantId goes 7, then 0, then back to 7 two
						// lines down, raising MandantId three times and Mandant once.
						Mandant = null;
						// The key now refers to an object that is not held here, so the reference
						// is marked as not loaded.
						_mandantLoaded = false;
						// This reassignment is needed because the nested reset above left
						// _mandantId at 0.
						_mandantId = value;
						OnPropertyChanged("MandantId");
					}
				}
			}
		}

		/// <summary>
		/// Fills the reference and its key without going through the setters. Changed is left
		/// untouched, no MandantId event fires, the Loaded flag keeps its value, and a Mandant
		/// event is raised only when raisePropertyChanged is true. A null value stores key 0.
		/// </summary>
		protected internal void SetMandant(Mandant value, bool raisePropertyChanged)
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
			if (raisePropertyChanged)
			{
				OnPropertyChanged("Mandant");
			}
		}
		/// <summary>
		/// Same contract as MandantLoaded, applied to Mahnbrief1.
		/// </summary>
		[Browsable(false)]
		public bool Mahnbrief1Loaded
		{
			get { return _mahnbrief1Loaded; }
			set { _mahnbrief1Loaded = value; }
		}

		public virtual long Mahnbrief1Id
		{
			get
			{
				// GetMahnbriefId(1) ends up here, so it reports the loaded letter's Id when one is
				// present and the stored key otherwise.
				return Mahnbrief1?.Id ?? _mahnbrief1Id;
			}
			set
			{
				if (_mahnbrief1Id != value)
				{
					_mahnbrief1Id = value;
					OnPropertyChanged("Mahnbrief1Id");
					Changed = true;
					// Same discard-and-restore sequence as MandantId: a loaded letter with another
					// Id is nulled, which briefly zeroes _mahnbrief1Id before the next lines
					// restore it.
					if (_mahnbrief1 != null && _mahnbrief1.Id != value)
					{
						Mahnbrief1 = null;
						_mahnbrief1Loaded = false;
						_mahnbrief1Id = value;
						OnPropertyChanged("Mahnbrief1Id");
					}
				}
			}
		}

		/// <summary>
		/// Same as SetMandant, applied to Mahnbrief1. The reference and key are written directly
		/// and only the Mahnbrief1 event is optional.
		/// </summary>
		protected internal void SetMahnbrief1(ReweVorlagen value, bool raisePropertyChanged)
		{
			_mahnbrief1 = value;
    		if (value == null)
    		{
    			_mahnbrief1Id = 0;
    		}
    		else
    		{
        		_mahnbrief1Id = value.Id;
        	}
			if (raisePropertyChanged)
			{
				OnPropertyChanged("Mahnbrief1");
			}
		}
		[Browsable(false)]
		public bool Mahnbrief2Loaded
		{
			get { return _mahnbrief2Loaded; }
			set { _mahnbrief2Loaded = value; }
		}

		public virtual long Mahnbrief2Id
		{
			get
			{
				// The reference wins over the stored key here as well, which is what
				// BaseObjectEquals compares as Mahnbrief2Id.
				return Mahnbrief2?.Id ?? _mahnbrief2Id;
			}
			set
			{
				if (_mahnbrief2Id != value)
				{
					_mahnbrief2Id = value;
					OnPropertyChanged("Mahnbrief2Id");
					Changed = true;
					if (_mahnbrief2 != null && _mahnbrief2.Id != value)
					{
						Mahnbrief2 = null;
						_mahnbrief2Loaded = false;
						_mahnbrief2Id = value;
						OnPropertyChanged("Mahnbrief2Id");
					}
				}
			}
		}

		protected internal void SetMahnbrief2(ReweVorlagen value, bool raisePropertyChanged)
		{
			_mahnbrief2 = value;
    		if (value == null)
    		{
    			_mahnbrief2Id = 0;
    		}
    		else
    		{
        		_mahnbrief2Id = value.Id;
        	}
			if (raisePropertyChanged)
			{
				OnPropertyChanged("Mahnbrief2");
			}
		}
		[Browsable(false)]
		public bool Mahnbrief3Loaded
		{
			get { return _mahnbrief3Loaded; }
			set { _mahnbrief3Loaded = value; }
		}

		public virtual long Mahnbrief3Id
		{
			get
			{
				return Mahnbrief3?.Id ?? _mahnbrief3Id;
			}
			set
			{
				if (_mahnbrief3Id != value)
				{
					_mahnbrief3Id = value;
					OnPropertyChanged("Mahnbrief3Id");
					Changed = true;
					if (_mahnbrief3 != null && _mahnbrief3.Id != value)
					{
						// Routes through the Mahnbrief3 setter, whose nested call to this setter
						// with 0 is why _mahnbrief3Id is written again below.
						Mahnbrief3 = null;
						_mahnbrief3Loaded = false;
						_mahnbrief3Id = value;
						OnPropertyChanged("Mahnbrief3Id");
					}
				}
			}
		}

		protected internal void SetMahnbrief3(ReweVorlagen value, bool raisePropertyChanged)
		{
			_mahnbrief3 = value;
    		if (value == null)
    		{
    			_mahnbrief3Id = 0;
    		}
    		else
    		{
        		_mahnbrief3Id = value.Id;
        	}
			if (raisePropertyChanged)
			{
				OnPropertyChanged("Mahnbrief3");
			}
		}
		[Browsable(false)]
		public bool Mahnbrief4Loaded
		{
			get { return _mahnbrief4Loaded; }
			set { _mahnbrief4Loaded = value; }
		}

		public virtual long Mahnbrief4Id
		{
			get
			{
				return Mahnbrief4?.Id ?? _mahnbrief4Id;
			}
			set
			{
				if (_mahnbrief4Id != value)
				{
					_mahnbrief4Id = value;
					OnPropertyChanged("Mahnbrief4Id");
					Changed = true;
					if (_mahnbrief4 != null && _mahnbrief4.Id != value)
					{
						// Here too the reference is cleared before the Loaded flag, so the flag is
						// still true while the Mahnbrief4 setter and its nested Id update run.
						Mahnbrief4 = null;
						_mahnbrief4Loaded = false;
						_mahnbrief4Id = value;
						OnPropertyChanged("Mahnbrief4Id");
					}
				}
			}
		}

		protected internal void SetMahnbrief4(ReweVorlagen value, bool raisePropertyChanged)
		{
			_mahnbrief4 = value;
    		if (value == null)
    		{
    			_mahnbrief4Id = 0;
    		}
    		else
    		{
        		_mahnbrief4Id = value.Id;
        	}
			if (raisePropertyChanged)
			{
				OnPropertyChanged("Mahnbrief4");
			}
		}
		[Browsable(false)]
		public bool Mahnbrief99Loaded
		{
			get { return _mahnbrief99Loaded; }
			set { _mahnbrief99Loaded = value; }
		}

		public virtual long Mahnbrief99Id
		{
			get
			{
				return Mahnbrief99?.Id ?? _mahnbrief99Id;
			}
			set
			{
				if (_mahnbrief99Id != value)
				{
					_mahnbrief99Id = value;
					OnPropertyChanged("Mahnbrief99Id");
					Changed = true;
					if (_mahnbrief99 != null && _mahnbrief99.Id != value)
					{
						Mahnbrief99 = null;
						_mahnbrief99Loaded = false;
						_mahnbrief99Id = value;
						OnPropertyChanged("Mahnbrief99Id");
					}
				}
			}
		}

		/// <summary>
		/// Same direct fill as the other Set methods. With raisePropertyChanged false, a caller can
		/// load the 99 letter without any event or change mark.
		/// </summary>
		protected internal void SetMahnbrief99(ReweVorlagen value, bool raisePropertyChanged)
		{
			_mahnbrief99 = value;
    		if (value == null)
    		{
    			_mahnbrief99Id = 0;
    		}
    		else
    		{
        		_mahnbrief99Id = value.Id;
        	}
			if (raisePropertyChanged)
			{
				OnPropertyChanged("Mahnbrief99");
			}
		}
		[Browsable(false)]
		public bool MahnbriefAlleLoaded
		{
			get { return _mahnbriefAlleLoaded; }
			set { _mahnbriefAlleLoaded = value; }
		}

		public virtual long MahnbriefAlleId
		{
			get
			{
				return MahnbriefAlle?.Id ?? _mahnbriefAlleId;
			}
			set
			{
				if (_mahnbriefAlleId != value)
				{
					_mahnbriefAlleId = value;
					OnPropertyChanged("MahnbriefAlleId");
					Changed = true;
					// Same discard rule for the Alle letter: only a loaded reference with a
					// different Id is dropped.
					if (_mahnbriefAlle != null && _mahnbriefAlle.Id != value)
					{
						MahnbriefAlle = null;
						_mahnbriefAlleLoaded = false;
						_mahnbriefAlleId = value;
						OnPropertyChanged("MahnbriefAlleId");
					}
				}
			}
		}

		protected internal void SetMahnbriefAlle(ReweVorlagen value, bool raisePropertyChanged)
		{
			_mahnbriefAlle = value;
    		if (value == null)
    		{
    			_mahnbriefAlleId = 0;
    		}
    		else
    		{
        		_mahnbriefAlleId = value.Id;
        	}
			if (raisePropertyChanged)
			{
				OnPropertyChanged("MahnbriefAlle");
			}
		}
		[Browsable(false)]
		public bool SaldenbestaetigungBriefLoaded
		{
			get { return _saldenbestaetigungBriefLoaded; }
			set { _saldenbestaetigungBriefLoaded = value; }
		}

		public virtual long SaldenbestaetigungBriefId
		{
			get
			{
				// This key is not in the IsCalcReasonableProperty list, unlike the Mahnbrief Ids.
				return SaldenbestaetigungBrief?.Id ?? _saldenbestaetigungBriefId;
			}
			set
			{
				if (_saldenbestaetigungBriefId != value)
				{
					_saldenbestaetigungBriefId = value;
					OnPropertyChanged("SaldenbestaetigungBriefId");
					Changed = true;
					if (_saldenbestaetigungBrief != null && _saldenbestaetigungBrief.Id != value)
					{
						SaldenbestaetigungBrief = null;
						_saldenbestaetigungBriefLoaded = false;
						_saldenbestaetigungBriefId = value;
						OnPropertyChanged("SaldenbestaetigungBriefId");
					}
				}
			}
		}

		/// <summary>
		/// Same direct fill as SetMandant, applied to the SaldenbestaetigungBrief reference.
		/// </summary>
		protected internal void SetSaldenbestaetigungBrief(ReweVorlagen value, bool raisePropertyChanged)
		{
			_saldenbestaetigungBrief = value;
    		if (value == null)
    		{
    			_saldenbestaetigungBriefId = 0;
    		}
    		else
    		{
        		_saldenbestaetigungBriefId = value.Id;
        	}
			if (raisePropertyChanged)
			{
				OnPropertyChanged("SaldenbestaetigungBrief");
			}
		}
		#endregion Properties

		#region Methods
		/// <summary>
		/// Shorthand for the full overload with true and no exclusions, so every property in the
		/// chain must match.
		/// </summary>
		public static bool BaseObjectEquals(MahnParameter x, MahnParameter y)
		{
			return BaseObjectEquals(x, y, true, null);
		}

		/// <summary>
		/// Returns true for the same instance and false when exactly one argument is null.
		/// Otherwise it returns true only if each property in the chain is equal or excluded by
		/// ignoreProperty; each if guards the next, so the first mismatch falls through to return
		/// false.
		/// </summary>
		public static bool BaseObjectEquals(MahnParameter x, MahnParameter y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			if (object.ReferenceEquals(x, y)) return true;
			if (x == null || y == null) return false;
			// References are compared through their Id properties. Two records holding different
			// Mandant instances with the same Id are equal, and so are a loaded reference and a
			// bare key of the same value. Example: ignoreProperty = n => n == "Zinssatz1" lets
			// records that differ only in Zinssatz1 compare equal.
			if ((ignoreProperty != null && ignoreProperty("MandantId"))
				|| (x.MandantId == y.MandantId) )
				if ((ignoreProperty != null && ignoreProperty("Mahnstufe1"))
				|| (x.Mahnstufe1 == y.Mahnstufe1) )
				if ((ignoreProperty != null && ignoreProperty("Mahnstufe2"))
				|| (x.Mahnstufe2 == y.Mahnstufe2) )
				if ((ignoreProperty != null && ignoreProperty("Mahnstufe3"))
				|| (x.Mahnstufe3 == y.Mahnstufe3) )
				if ((ignoreProperty != null && ignoreProperty("Mahnstufe4"))
				|| (x.Mahnstufe4 == y.Mahnstufe4) )
				if ((ignoreProperty != null && ignoreProperty("Mahnstufe99"))
				|| (x.Mahnstufe99 == y.Mahnstufe99) )
				if ((ignoreProperty != null && ignoreProperty("MahnstufeAlle"))
				|| (x.MahnstufeAlle == y.MahnstufeAlle) )
				if ((ignoreProperty != null && ignoreProperty("Mahnbrief1Id"))
				|| (x.Mahnbrief1Id == y.Mahnbrief1Id) )
				if ((ignoreProperty != null && ignoreProperty("Mahnbrief2Id"))
				|| (x.Mahnbrief2Id == y.Mahnbrief2Id) )
				if ((ignoreProperty != null && ignoreProperty("Mahnbrief3Id"))
				|| (x.Mahnbrief3Id == y.Mahnbrief3Id) )
				if ((ignoreProperty != null && ignoreProperty("Mahnbrief4Id"))
				|| (x.Mahnbrief4Id == y.Mahnbrief4Id) )
				if ((ignoreProperty != null && ignoreProperty("Mahnbrief99Id"))
				|| (x.Mahnbrief99Id == y.Mahnbrief99Id) )
				if ((ignoreProperty != null && ignoreProperty("MahnbriefAlleId"))
				|| (x.MahnbriefAlleId == y.MahnbriefAlleId) )
				if ((ignoreProperty != null && ignoreProperty("MahngebuehrBetrag1"))
				|| (x.MahngebuehrBetrag1 == y.MahngebuehrBetrag1) )
				if ((ignoreProperty != null && ignoreProperty("MahngebuehrBetrag2"))
				|| (x.MahngebuehrBetrag2 == y.MahngebuehrBetrag2) )
				if ((ignoreProperty != null && ignoreProperty("MahngebuehrBetrag3"))
				|| (x.MahngebuehrBetrag3 == y.MahngebuehrBetrag3) )
				if ((ignoreProperty != null && ignoreProperty("MahngebuehrBetrag4"))
				|| (x.MahngebuehrBetrag4 == y.MahngebuehrBetrag4) )
				if ((ignoreProperty != null && ignoreProperty("MahngebuehrBetrag99"))
				|| (x.MahngebuehrBetrag99 == y.MahngebuehrBetrag99) )
				if ((ignoreProperty != null && ignoreProperty("MahngebuehrBetragAlle"))
				|| (x.MahngebuehrBetragAlle == y.MahngebuehrBetragAlle) )
				if ((ignoreProperty != null && ignoreProperty("MitMahngebuehr1"))
				|| (x.MitMahngebuehr1 == y.MitMahngebuehr1) )
				if ((ignoreProperty != null && ignoreProperty("MitMahngebuehr2"))
				|| (x.MitMahngebuehr2 == y.MitMahngebuehr2) )
				if ((ignoreProperty != null && ignoreProperty("MitMahngebuehr3"))
				|| (x.MitMahngebuehr3 == y.MitMahngebuehr3) )
				if ((ignoreProperty != null && ignoreProperty("MitMahngebuehr4"))
				|| (x.MitMahngebuehr4 == y.MitMahngebuehr4) )
				if ((ignoreProperty != null && ignoreProperty("MitMahngebuehr99"))
				|| (x.MitMahngebuehr99 == y.MitMahngebuehr99) )
				if ((ignoreProperty != null && ignoreProperty("MitMahngebuehrAlle"))
				|| (x.MitMahngebuehrAlle == y.MitMahngebuehrAlle) )
				if ((ignoreProperty != null && ignoreProperty("Zinsen1"))
				|| (x.Zinsen1 == y.Zinsen1) )
				if ((ignoreProperty != null && ignoreProperty("Zinsen2"))
				|| (x.Zinsen2 == y.Zinsen2) )
				if ((ignoreProperty != null && ignoreProperty("Zinsen3"))
				|| (x.Zinsen3 == y.Zinsen3) )
				if ((ignoreProperty != null && ignoreProperty("Zinsen4"))
				|| (x.Zinsen4 == y.Zinsen4) )
				if ((ignoreProperty != null && ignoreProperty("Zinsen99"))
				|| (x.Zinsen99 == y.Zinsen99) )
				if ((ignoreProperty != null && ignoreProperty("ZinsenAlle"))
				|| (x.ZinsenAlle == y.ZinsenAlle) )
				if ((ignoreProperty != null && ignoreProperty("Zinssatz1"))
				|| (x.Zinssatz1 == y.Zinssatz1) )
				if ((ignoreProperty != null && ignoreProperty("Zinssatz2"))
				|| (x.Zinssatz2 == y.Zinssatz2) )
				if ((ignoreProperty != null && ignoreProperty("Zinssatz3"))
				|| (x.Zinssatz3 == y.Zinssatz3) )
				if ((ignoreProperty != null && ignoreProperty("Zinssatz4"))
				|| (x.Zinssatz4 == y.Zinssatz4) )
				if ((ignoreProperty != null && ignoreProperty("Zinssatz99"))
				|| (x.Zinssatz99 == y.Zinssatz99) )
				if ((ignoreProperty != null && ignoreProperty("ZinssatzAlle"))
				|| (x.ZinssatzAlle == y.ZinssatzAlle) )
				if ((ignoreProperty != null && ignoreProperty("SaldenbestaetigungBriefId"))
				|| (x.SaldenbestaetigungBriefId == y.SaldenbestaetigungBriefId) )
				if ((ignoreProperty != null && ignoreProperty("Mahnintervall1"))
				|| (x.Mahnintervall1 == y.Mahnintervall1) )
				if ((ignoreProperty != null && ignoreProperty("Mahnintervall2"))
				|| (x.Mahnintervall2 == y.Mahnintervall2) )
				if ((ignoreProperty != null && ignoreProperty("Mahnintervall3"))
				|| (x.Mahnintervall3 == y.Mahnintervall3) )
				if ((ignoreProperty != null && ignoreProperty("Mahnintervall4"))
				|| (x.Mahnintervall4 == y.Mahnintervall4) )
				if ((ignoreProperty != null && ignoreProperty("MahnbriefHoechsterStufe"))
				|| (x.MahnbriefHoechsterStufe == y.MahnbriefHoechsterStufe) )
				if ((ignoreProperty != null && ignoreProperty("RechnungsempfaengerVerwenden"))
				|| (x.RechnungsempfaengerVerwenden == y.RechnungsempfaengerVerwenden) )
				if ((ignoreProperty != null && ignoreProperty("SaldenbestaetigungKreditoren"))
				|| (x.SaldenbestaetigungKreditoren == y.SaldenbestaetigungKreditoren) )
				if ((ignoreProperty != null && ignoreProperty("SaldenbestaetigungMit0"))
				|| (x.SaldenbestaetigungMit0 == y.SaldenbestaetigungMit0) )
				if ((ignoreProperty != null && ignoreProperty("SaldenbestaetigungRechnungsanschrift"))
				|| (x.SaldenbestaetigungRechnungsanschrift == y.SaldenbestaetigungRechnungsanschrift) )
				if ((ignoreProperty != null && ignoreProperty("MahnungMindestbetrag"))
				|| (x.MahnungMindestbetrag == y.MahnungMindestbetrag) )
				{
					// Reached only when the whole chain passed. Loaded flags and Changed are not
					// part of the comparison.
					return true;
				}
			return false;
		}


		/// <summary>
		/// Returns true for a null or empty name and for every name not in the list below. The list
		/// holds Geloescht, IsInvalid, Changed, the six Mahnbrief references and their Ids,
		/// MahnbriefHoechsterStufe and RechnungsempfaengerVerwenden.
		/// </summary>
		public static bool IsCalcReasonableProperty(string propertyName)
		{
			if (string.IsNullOrEmpty(propertyName))
			{
				return true;
			}
			// Exact, case-sensitive comparison: "Mahnbrief1" returns false but "mahnbrief1"
			// returns true. Names not declared in this class, such as Geloescht, are matched the
			// same way, and "Zinssatz1" or "SaldenbestaetigungBriefId" return true.
			if (propertyName == "Geloescht" || 
				propertyName == "IsInvalid" || 
				propertyName == "Changed" || 
				propertyName == "Mahnbrief1Id" || 
				propertyName == "Mahnbrief2Id" || 
				propertyName == "Mahnbrief3Id" || 
				propertyName == "Mahnbrief4Id" || 
				propertyName == "Mahnbrief99Id" || 
				propertyName == "MahnbriefAlleId" || 
				propertyName == "Mahnbrief1" || 
				propertyName == "Mahnbrief2" || 
				propertyName == "Mahnbrief3" || 
				propertyName == "Mahnbrief4" || 
				propertyName == "Mahnbrief99" || 
				propertyName == "MahnbriefAlle" || 
				propertyName == "MahnbriefHoechsterStufe" || 
				propertyName == "RechnungsempfaengerVerwenden")
			{
				return false;
			}
			return true;
		}

/// <summary>
/// Maps a key to a letter Id: null gives MahnbriefAlleId, and 1 to 4 and 99 give the matching Id.
/// Any other key, such as 0 or 5, gives 0, the same value an unassigned letter yields.
/// </summary>
public long GetMahnbriefId(int? mahnstufe)
{
// Null is answered before the switch, so the case labels below only ever see a present value.
if (mahnstufe == null)
{
return MahnbriefAlleId;
}

switch(mahnstufe)
{
case 1:
return Mahnbrief1Id;
case 2:
return Mahnbrief2Id;
case 3:
return Mahnbrief3Id;
case 4:
return Mahnbrief4Id;
case 99:
return Mahnbrief99Id;
// Unknown keys give 0 rather than throwing.
default:
return 0;
}
}

/// <summary>
/// Same key mapping applied to the selection flags. Example: with Mahnstufe99 set,
/// GetAusgewaehlt(99) is true, while GetAusgewaehlt(5) is always false.
/// </summary>
public bool GetAusgewaehlt(int? mahnstufe)
{
if (mahnstufe == null)
{
return MahnstufeAlle;
}

switch(mahnstufe)
{
case 1:
return Mahnstufe1;
case 2:
return Mahnstufe2;
case 3:
return Mahnstufe3;
case 4:
return Mahnstufe4;
case 99:
return Mahnstufe99;
// An unknown key reads as not selected.
default:
return false;
}
}

/// <summary>
/// Maps the key to the fee flag, with null reading MitMahngebuehrAlle and unknown keys giving
/// false. The amount comes separately from GetGebuehr.
/// </summary>
public bool GetMitGebuehr(int? mahnstufe)
{
if (mahnstufe == null)
{
return MitMahngebuehrAlle;
}

switch(mahnstufe)
{
case 1:
return MitMahngebuehr1;
case 2:
return MitMahngebuehr2;
case 3:
return MitMahngebuehr3;
case 4:
return MitMahngebuehr4;
case 99:
return MitMahngebuehr99;
default:
return false;
}
}

/// <summary>
/// Returns the stored amount whether or not the matching fee flag is set. Example: with
/// MahngebuehrBetrag2 = 5 and MitMahngebuehr2 false, GetGebuehr(2) still returns 5, and
/// GetGebuehr(7) returns 0.
/// </summary>
public decimal GetGebuehr(int? mahnstufe)
{
if (mahnstufe == null)
{
return MahngebuehrBetragAlle;
}

switch(mahnstufe)
{
case 1:
return MahngebuehrBetrag1;
case 2:
return MahngebuehrBetrag2;
case 3:
return MahngebuehrBetrag3;
case 4:
return MahngebuehrBetrag4;
case 99:
return MahngebuehrBetrag99;
default:
return 0;
}
}

/// <summary>
/// Maps the key to the interest flag, with null reading ZinsenAlle and unknown keys giving false.
/// </summary>
public bool GetMitZinsen(int? mahnstufe)
{
if (mahnstufe == null)
{
return ZinsenAlle;
}

switch(mahnstufe)
{
case 1:
return Zinsen1;
case 2:
return Zinsen2;
case 3:
return Zinsen3;
case 4:
return Zinsen4;
case 99:
return Zinsen99;
default:
return false;
}
}

/// <summary>
/// Returns the stored rate for the key, independent of the interest flag. Null reads ZinssatzAlle
/// and unknown keys give 0.
/// </summary>
public decimal GetZinssatz(int? mahnstufe)
{
if (mahnstufe == null)
{
return ZinssatzAlle;
}

switch(mahnstufe)
{
case 1:
return Zinssatz1;
case 2:
return Zinssatz2;
case 3:
return Zinssatz3;
case 4:
return Zinssatz4;
case 99:
return Zinssatz99;
default:
return 0;
}
}
		#endregion Methods
	}
	#endregion Class
}
