/*
 * Holds the stored inputs of one SchuldzinsenBase record: the Mandant and optional Gesellschafter
 * it belongs to, a Jahr, a set of decimal amounts, two yes/no switches and four Sachkonto
 * references. Every property follows the same setter pattern: ignore an assignment equal to the
 * current value, otherwise store it, set the inherited Changed flag and raise PropertyChanged with
 * the property's name. The six reference setters also push the new object's Id, or 0 for null,
 * into the matching ...Id property declared in SchuldzinsenBase.cs, which keeps object and id in
 * step. Nothing is computed here; the class only records values and reports changes.
 */
using System;
using System.ComponentModel;

using Vallalia.ComponentModel;


namespace Vallalia.Steuern
{
	[Serializable]
	public partial class SchuldzinsenBase : BaseObject
	{
		/// <summary>
		/// Reference fields start null and hold the loaded object. The numeric id kept alongside
		/// each one (_mandantId and so on) is declared in SchuldzinsenBase.cs, and the Id getters
		/// fall back to it while these fields are null.
		/// </summary>
		DrariRia.Mandant _mandant = null;
		DrariRia.GesellschafterBase _gesellschafter = null;
		/// <summary>
		/// Jahr starts at 0 and is the one plain value whose property is marked Required.
		/// </summary>
		int _jahr = default(int);
		/// <summary>
		/// Amounts are decimal, so sums and comparisons are exact in base ten. Every amount starts
		/// at 0m and stays there until a setter assigns something else.
		/// </summary>
		decimal _gewinnVerlust = default(decimal);
		decimal _nichtAbziehbareBetriebsausgaben = default(decimal);
		decimal _bildungIab = default(decimal);
		decimal _aufloesungIab = default(decimal);
		decimal _steuerfreieGewinne = default(decimal);
		decimal _gewinnVerlustanteileAusMitunternehmerschaften = default(decimal);
		decimal _veraeusserungsAufgabengewinnVerlust = default(decimal);
		decimal _entnahmen = default(decimal);
		decimal _einlagen = default(decimal);
		decimal _schuldzinsen = default(decimal);
		decimal _davonSchuldzinsenFuerAnlagevermoegen = default(decimal);
		/// <summary>
		/// Both bool switches start false.
		/// </summary>
		bool _manuelleErmittlungDerUeberUnterentnahme = false;
		/// <summary>
		/// The five ...VgWje amounts are plain stored inputs like the rest; nothing in this class
		/// derives them from the other fields.
		/// </summary>
		decimal _ueberentnahmeVgWje = default(decimal);
		decimal _unterentnahmeVgWje = default(decimal);
		decimal _entnahmenVgWje = default(decimal);
		decimal _einlagenVgWje = default(decimal);
		decimal _verlustVgWje = default(decimal);
		decimal _gesGeVeErgaenzung = default(decimal);
		decimal _gesGeVeSonder = default(decimal);
		decimal _gesSchuldzinsenSonder = default(decimal);
		decimal _veraeusserungsGewinnVerlust = default(decimal);
		decimal _beteiligungAnVermoegensverwaltendePersGEuer = default(decimal);
		decimal _veraeusserungsGewinnVerlustEuer = default(decimal);
		/// <summary>
		/// The four account references start null and are all optional; none is marked Required.
		/// </summary>
		Vallalia.Rechnungswesen.Sachkonto _kontoSchuldzinsen = null;
		Vallalia.Rechnungswesen.Sachkonto _gegenkontoSchuldzinsen = null;
		Vallalia.Rechnungswesen.Sachkonto _kontoSchuldzinsenStatistisch = null;
		Vallalia.Rechnungswesen.Sachkonto _gegenkontoSchuldzinsenStatistisch = null;
		bool _isManuellGesGeVeAnteilGesamthand = false;
		decimal _manuellerWertGesGeVeAnteilGesamthand = default(decimal);
		
		/// <summary>
		/// Leaves every field at its initializer default. Because no setter runs, Changed is not
		/// set and no PropertyChanged event fires during construction.
		/// </summary>
		public SchuldzinsenBase()
		{
		}
		
		/// <summary>
		/// Mandant is the only reference marked both Required and Cascade. Gesellschafter shares
		/// Cascade but not Required, and the four Sachkonto references use SetNull instead.
		/// </summary>
		[ComponentModel.Required(true)]
		[ComponentModel.OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue(default(DrariRia.Mandant))]
		public virtual DrariRia.Mandant Mandant
		{
			get
			{
				return _mandant;
			}
			set
			{
				// Assigning the object already held returns at once, so re-setting a value neither
				// marks the record changed nor fires an event.
				if (_mandant != value)
				{
					// The field is written before MandantId because the MandantId setter inspects
					// _mandant. With the new object already in place, its Id matches: for example,
					// value.Id = 7 makes MandantId store 7 and skip the branch that would drop the
					// reference.
					_mandant = value;
					Changed = true;
					// Null maps to id 0, so clearing the reference also clears the stored id
					// through the MandantId setter.
					MandantId = value == null? default(long) : value.Id;
					// Raised after the id is synced, so a handler that reads MandantId already
					// sees the new id.
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(nameof(Mandant)));
				}
			}
		}
		
		/// <summary>
		/// Not Required, so null is an accepted state; the id then becomes 0.
		/// </summary>
		[ComponentModel.OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue(default(DrariRia.GesellschafterBase))]
		public virtual DrariRia.GesellschafterBase Gesellschafter
		{
			get
			{
				return _gesellschafter;
			}
			set
			{
				if (_gesellschafter != value)
				{
					_gesellschafter = value;
					Changed = true;
					// Same ordering as in Mandant: _gesellschafter is already replaced, so the
					// GesellschafterId setter finds a matching Id and keeps the object.
					GesellschafterId = value == null? default(long) : value.Id;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(nameof(Gesellschafter)));
				}
			}
		}
		
		[ComponentModel.Required(true)]
		[DisplayFormat("0.")]
		public virtual int Jahr
		{
			get
			{
				return _jahr;
			}
			set
			{
				if (_jahr != value)
				{
					_jahr = value;
					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(nameof(Jahr)));
				}
			}
		}
		
		/// <summary>
		/// DisplayFormat("0.") is repeated on every amount and on Jahr. The setters never round, so
		/// an amount such as 12.345m is stored with all its digits, whatever the display shows.
		/// </summary>
		[DisplayFormat("0.")]
		public virtual decimal GewinnVerlust
		{
			get
			{
				return _gewinnVerlust;
			}
			set
			{
				// decimal equality compares numeric value, not scale. Changing 100m to 100.00m
				// counts as equal, so Changed stays as it was and no event fires.
				if (_gewinnVerlust != value)
				{
					_gewinnVerlust = value;
					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(nameof(GewinnVerlust)));
				}
			}
		}
		
		[DisplayFormat("0.")]
		public virtual decimal NichtAbziehbareBetriebsausgaben
		{
			get
			{
				return _nichtAbziehbareBetriebsausgaben;
			}
			set
			{
				if (_nichtAbziehbareBetriebsausgaben != value)
				{
					_nichtAbziehbareBetriebsausgaben = value;
					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(nameof(NichtAbziehbareBetriebsausgaben)));
				}
			}
		}
		
		[DisplayFormat("0.")]
		public virtual decimal BildungIab
		{
			get
			{
				return _bildungIab;
			}
			set
			{
				if (_bildungIab != value)
				{
					_bildungIab = value;
					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(nameof(BildungIab)));
				}
			}
		}
		
		[DisplayFormat("0.")]
		public virtual decimal AufloesungIab
		{
			get
			{
				return _aufloesungIab;
			}
			set
			{
				if (_aufloesungIab != value)
				{
					_aufloesungIab = value;
					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(nameof(AufloesungIab)));
				}
			}
		}
		
		[DisplayFormat("0.")]
		public virtual decimal SteuerfreieGewinne
		{
			get
			{
				return _steuerfreieGewinne;
			}
			set
			{
				if (_steuerfreieGewinne != value)
				{
					_steuerfreieGewinne = value;
					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(nameof(SteuerfreieGewinne)));
				}
			}
		}
		
		[DisplayFormat("0.")]
		public virtual decimal GewinnVerlustanteileAusMitunternehmerschaften
		{
			get
			{
				return _gewinnVerlustanteileAusMitunternehmerschaften;
			}
			set
			{
				if (_gewinnVerlustanteileAusMitunternehmerschaften != value)
				{
					_gewinnVerlustanteileAusMitunternehmerschaften = value;
					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(nameof(GewinnVerlustanteileAusMitunternehmerschaften)));
				}
			}
		}
		
		[DisplayFormat("0.")]
		public virtual decimal VeraeusserungsAufgabengewinnVerlust
		{
			get
			{
				return _veraeusserungsAufgabengewinnVerlust;
			}
			set
			{
				if (_veraeusserungsAufgabengewinnVerlust != value)
				{
					_veraeusserungsAufgabengewinnVerlust = value;
					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(nameof(VeraeusserungsAufgabengewinnVerlust)));
				}
			}
		}
		
		[DisplayFormat("0.")]
		public virtual decimal Entnahmen
		{
			get
			{
				return _entnahmen;
			}
			set
			{
				if (_entnahmen != value)
				{
					_entnahmen = value;
					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(nameof(Entnahmen)));
				}
			}
		}
		
		[DisplayFormat("0.")]
		public virtual decimal Einlagen
		{
			get
			{
				return _einlagen;
			}
			set
			{
				if (_einlagen != value)
				{
					_einlagen = value;
					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(nameof(Einlagen)));
				}
			}
		}
		
		[DisplayFormat("0.")]
		public virtual decimal Schuldzinsen
		{
			get
			{
				return _schuldzinsen;
			}
			set
			{
				if (_schuldzinsen != value)
				{
					_schuldzinsen = value;
					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(nameof(Schuldzinsen)));
				}
			}
		}
		
		[DisplayFormat("0.")]
		public virtual decimal DavonSchuldzinsenFuerAnlagevermoegen
		{
			get
			{
				return _davonSchuldzinsenFuerAnlagevermoegen;
			}
			set
			{
				if (_davonSchuldzinsenFuerAnlagevermoegen != value)
				{
					_davonSchuldzinsenFuerAnlagevermoegen = value;
					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(nameof(DavonSchuldzinsenFuerAnlagevermoegen)));
				}
			}
		}
		
		/// <summary>
		/// The TypeConverter attribute names the converter that System.ComponentModel uses for this
		/// bool; the setter itself stores and compares a plain bool.
		/// </summary>
		[TypeConverter(typeof(Vallalia.ComponentModel.JaNeinConverter))]
		public virtual bool ManuelleErmittlungDerUeberUnterentnahme
		{
			get
			{
				return _manuelleErmittlungDerUeberUnterentnahme;
			}
			set
			{
				if (_manuelleErmittlungDerUeberUnterentnahme != value)
				{
					_manuelleErmittlungDerUeberUnterentnahme = value;
					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(nameof(ManuelleErmittlungDerUeberUnterentnahme)));
				}
			}
		}
		
		[DisplayFormat("0.")]
		public virtual decimal UeberentnahmeVgWje
		{
			get
			{
				return _ueberentnahmeVgWje;
			}
			set
			{
				if (_ueberentnahmeVgWje != value)
				{
					_ueberentnahmeVgWje = value;
					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(nameof(UeberentnahmeVgWje)));
				}
			}
		}
		
		[DisplayFormat("0.")]
		public virtual decimal UnterentnahmeVgWje
		{
			get
			{
				return _unterentnahmeVgWje;
			}
			set
			{
				if (_unterentnahmeVgWje != value)
				{
					_unterentnahmeVgWje = value;
					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(nameof(UnterentnahmeVgWje)));
				}
			}
		}
		
		[DisplayFormat("0.")]
		public virtual decimal EntnahmenVgWje
		{
			get
			{
				return _entnahmenVgWje;
			}
			set
			{
				if (_entnahmenVgWje != value)
				{
					_entnahmenVgWje = value;
					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(nameof(EntnahmenVgWje)));
				}
			}
		}
		
		[DisplayFormat("0.")]
		public virtual decimal EinlagenVgWje
		{
			get
			{
				return _einlagenVgWje;
			}
			set
			{
				if (_einlagenVgWje != value)
				{
					_einlagenVgWje = value;
					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(nameof(EinlagenVgWje)));
				}
			}
		}
		
		[DisplayFormat("0.")]
		public virtual decimal VerlustVgWje
		{
			get
			{
				return _verlustVgWje;
			}
			set
			{
				if (_verlustVgWje != value)
				{
					_verlustVgWje = value;
					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(nameof(VerlustVgWje)));
				}
			}
		}
		
		[DisplayFormat("0.")]
		public virtual decimal GesGeVeErgaenzung
		{
			get
			{
				return _gesGeVeErgaenzung;
			}
			set
			{
				if (_gesGeVeErgaenzung != value)
				{
					_gesGeVeErgaenzung = value;
					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(nameof(GesGeVeErgaenzung)));
				}
			}
		}
		
		[DisplayFormat("0.")]
		public virtual decimal GesGeVeSonder
		{
			get
			{
				return _gesGeVeSonder;
			}
			set
			{
				if (_gesGeVeSonder != value)
				{
					_gesGeVeSonder = value;
					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(nameof(GesGeVeSonder)));
				}
			}
		}
		
		[DisplayFormat("0.")]
		public virtual decimal GesSchuldzinsenSonder
		{
			get
			{
				return _gesSchuldzinsenSonder;
			}
			set
			{
				if (_gesSchuldzinsenSonder != value)
				{
					_gesSchuldzinsenSonder = value;
					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(nameof(GesSchuldzinsenSonder)));
				}
			}
		}
		
		[DisplayFormat("0.")]
		public virtual decimal VeraeusserungsGewinnVerlust
		{
			get
			{
				return _veraeusserungsGewinnVerlust;
			}
			set
			{
				if (_veraeusserungsGewinnVerlust != value)
				{
					_veraeusserungsGewinnVerlust = value;
					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(nameof(VeraeusserungsGewinnVerlust)));
				}
			}
		}
		
		[DisplayFormat("0.")]
		public virtual decimal BeteiligungAnVermoegensverwaltendePersGEuer
		{
			get
			{
				return _beteiligungAnVermoegensverwaltendePersGEuer;
			}
			set
			{
				if (_beteiligungAnVermoegensverwaltendePersGEuer != value)
				{
					_beteiligungAnVermoegensverwaltendePersGEuer = value;
					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(nameof(BeteiligungAnVermoegensverwaltendePersGEuer)));
				}
			}
		}
		
		[DisplayFormat("0.")]
		public virtual decimal VeraeusserungsGewinnVerlustEuer
		{
			get
			{
				return _veraeusserungsGewinnVerlustEuer;
			}
			set
			{
				if (_veraeusserungsGewinnVerlustEuer != value)
				{
					_veraeusserungsGewinnVerlustEuer = value;
					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(nameof(VeraeusserungsGewinnVerlustEuer)));
				}
			}
		}
		
		/// <summary>
		/// The four Sachkonto references are declared with SetNull rather than Cascade. Each setter
		/// follows the Mandant pattern: it syncs its own ...Id property, and null gives id 0.
		/// </summary>
		[ComponentModel.OnReferredDeleted(DeleteReferrerAction.SetNull)]
		[DefaultValue(default(Vallalia.Rechnungswesen.Sachkonto))]
		public virtual Vallalia.Rechnungswesen.Sachkonto KontoSchuldzinsen
		{
			get
			{
				return _kontoSchuldzinsen;
			}
			set
			{
				if (_kontoSchuldzinsen != value)
				{
					_kontoSchuldzinsen = value;
					Changed = true;
					// Runs the KontoSchuldzinsenId setter, which finds _kontoSchuldzinsen already
					// replaced and so keeps the new reference.
					KontoSchuldzinsenId = value == null? default(long) : value.Id;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(nameof(KontoSchuldzinsen)));
				}
			}
		}
		
		[ComponentModel.OnReferredDeleted(DeleteReferrerAction.SetNull)]
		[DefaultValue(default(Vallalia.Rechnungswesen.Sachkonto))]
		public virtual Vallalia.Rechnungswesen.Sachkonto GegenkontoSchuldzinsen
		{
			get
			{
				return _gegenkontoSchuldzinsen;
			}
			set
			{
				if (_gegenkontoSchuldzinsen != value)
				{
					_gegenkontoSchuldzinsen = value;
					Changed = true;
					// Same sync as for KontoSchuldzinsen, here against GegenkontoSchuldzinsenId.
					GegenkontoSchuldzinsenId = value == null? default(long) : value.Id;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(nameof(GegenkontoSchuldzinsen)));
				}
			}
		}
		
		[ComponentModel.OnReferredDeleted(DeleteReferrerAction.SetNull)]
		[DefaultValue(default(Vallalia.Rechnungswesen.Sachkonto))]
		public virtual Vallalia.Rechnungswesen.Sachkonto KontoSchuldzinsenStatistisch
		{
			get
			{
				return _kontoSchuldzinsenStatistisch;
			}
			set
			{
				if (_kontoSchuldzinsenStatistisch != value)
				{
					_kontoSchuldzinsenStatistisch = value;
					Changed = true;
					// Same sync, for the statistical account reference and its id.
					KontoSchuldzinsenStatistischId = value == null? default(long) : value.Id;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(nameof(KontoSchuldzinsenStatistisch)));
				}
			}
		}
		
		[ComponentModel.OnReferredDeleted(DeleteReferrerAction.SetNull)]
		[DefaultValue(default(Vallalia.Rechnungswesen.Sachkonto))]
		public virtual Vallalia.Rechnungswesen.Sachkonto GegenkontoSchuldzinsenStatistisch
		{
			get
			{
				return _gegenkontoSchuldzinsenStatistisch;
			}
			set
			{
				if (_gegenkontoSchuldzinsenStatistisch != value)
				{
					_gegenkontoSchuldzinsenStatistisch = value;
					Changed = true;
					// Same sync, for the statistical counter-account reference and its id.
					GegenkontoSchuldzinsenStatistischId = value == null? default(long) : value.Id;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(nameof(GegenkontoSchuldzinsenStatistisch)));
				}
			}
		}
		
		/// <summary>
		/// Second bool switch. Like ManuelleErmittlungDerUeberUnterentnahme, it is stored without
		/// touching any other property.
		/// </summary>
		[TypeConverter(typeof(Vallalia.ComponentModel.JaNeinConverter))]
		public virtual bool IsManuellGesGeVeAnteilGesamthand
		{
			get
			{
				return _isManuellGesGeVeAnteilGesamthand;
			}
			set
			{
				if (_isManuellGesGeVeAnteilGesamthand != value)
				{
					_isManuellGesGeVeAnteilGesamthand = value;
					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(nameof(IsManuellGesGeVeAnteilGesamthand)));
				}
			}
		}
		
		/// <summary>
		/// Last property of the record. It is set like the other amounts, and BaseObjectEquals
		/// compares it last.
		/// </summary>
		[DisplayFormat("0.")]
		public virtual decimal ManuellerWertGesGeVeAnteilGesamthand
		{
			get
			{
				return _manuellerWertGesGeVeAnteilGesamthand;
			}
			set
			{
				if (_manuellerWertGesGeVeAnteilGesamthand != value)
				{
					_manuellerWertGesGeVeAnteilGesamthand = value;
					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(nameof(ManuellerWertGesGeVeAnteilGesamthand)));
				}
			}
		}
	}
}
