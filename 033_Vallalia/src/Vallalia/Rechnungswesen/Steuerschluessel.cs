using System;
using Vallalia.ComponentModel;
using Vallalia.Data;
using DrariRia;
using System.ComponentModel;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Vallalia.Rechnungswesen
{
	/// <summary>
	/// Business-Objekt, das einen Steuerschlüssel abbildet.
	/// </summary>
	[Serializable()]
	[PropertyDisplayOrderAttribute("Kontenplan|Nummer|Bezeichnung|Steuerbereich|Steuersatz|SteuersatzRed|KontoFaellig|KontoNichtFaellig|KontoVST|KontoUST|KontoSkonti")]
	[UseCategories(true)]
	[ArchivStammsatz()]
	public class Steuerschluessel : BaseObject, ISearchResult
	{
		/// <summary>
		/// Holds the number, archive marker, user-change flag and the archive predecessor, each
		/// with change tracking; the validity-dated data is held in datenAll.
		/// </summary>
		private int _nummer;
		private ArchivKennzeichnen _archivKz;
		private bool _userChanged;

		private Steuerschluessel _archivSts;
		private bool _archivStsLoaded;
		private long _archivStsId;

		private bool datenLoaded;

		/// <summary>
		/// Konstruktor.
		/// </summary>
		public Steuerschluessel()
		{
		}



		/// <summary>
		/// Gibt die Nummer des Steuerschlüssels an.
		/// </summary>
		[Category("Art")]
		[DisplayName("Nummer")]
		[Description("Nummer dieses Steuerschlüssels")]
		[Required(true)]
		[DisplayFormat("0.")]
		public virtual int Nummer
		{
			get { return _nummer; }
			set
			{
				if (_nummer != value)
				{
					_nummer = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Nummer"));
				}
			}
		}
		
		/// <summary>
		/// Zentrale Archivkennzeichnung
		/// </summary>
		[Required(true)]
		public virtual ArchivKennzeichnen ArchivKz
		{
			get { return _archivKz; }
			set
			{
				if (_archivKz != value)
				{
					_archivKz = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("ArchivKz"));
				}
			}
		}
		
		/// <summary>
		/// Gibt an, ob der Benutzer den Steuerschluessel datenmäßig geändert hat.
		/// </summary>
		[TypeConverter(typeof(JaNeinConverter))]
		public virtual bool UserChanged
		{
			get { return _userChanged; }
			set
			{
				if (_userChanged != value)
				{
					_userChanged = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("UserChanged"));
				}
			}
		}

		/// <summary>
		/// Archiviervorgänger
		/// </summary>
		[OnReferredDeleted(DeleteReferrerAction.SetNull)]
		[DefaultValue(null)]
		public virtual Steuerschluessel ArchivSts
		{
			get { return _archivSts; }
			set
			{
				if (_archivSts != value)
				{
					_archivSts = value;
					Changed = true;
					ArchivStsId = value != null ? value.Id : 0;
					OnPropertyChanged(new PropertyChangedEventArgs("ArchivSts"));
				}
			}
		}

		/// <summary>
		/// Wahr, wenn ArchivSts geladen ist.
		/// </summary>
		[Browsable(false)]
		public bool ArchivStsLoaded
		{
			get {
				return _archivStsLoaded;
			}
			set {
				_archivStsLoaded = value;
			}
		}

		/// <summary>
		/// Id des Archiviervorgängers
		/// </summary>
		public virtual long ArchivStsId
		{
			get
			{
				// The loaded object's Id wins over the stored Id, so the two cannot disagree while
				// a predecessor is attached.
				return (ArchivSts == null) ? _archivStsId : ArchivSts.Id;
			}
			set
			{
				if (_archivStsId != value)
				{
					_archivStsId = value;
					OnPropertyChanged("ArchivStsId");
					Changed = true;
					
					// An Id that differs from the attached object's Id detaches it. Setting
					// ArchivSts to null writes 0 through this setter, so the requested Id has to
					// be stored again afterwards.
					if (_archivSts != null)
					{
						if (_archivSts.Id != value)
						{
							ArchivSts = null;
							_archivStsLoaded = false;
							_archivStsId = value;
							OnPropertyChanged("ArchivStsId");
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Zuweisung des Archiviervorgängers ohne Datenänderung auszulösen.
		/// </summary>
		protected internal void SetArchivSts(Steuerschluessel value, bool raisePropertyChanged)
		{
			// Unlike the ArchivSts setter, this never sets Changed, so assignments made while
			// loading do not mark the object dirty.
			_archivSts = value;
			if (value == null)
				_archivStsId = 0;
			else
				_archivStsId = value.Id;
			if (raisePropertyChanged)
				OnPropertyChanged("ArchivSts");
		}


		/// <summary>
		/// Gibt die Nummer des Steuerschlüssels als Zeichenfolge zurück.
		/// </summary>
		public override string ToString()
		{
			return Nummer.ToString();
		}
		
		public static bool BaseObjectEquals(Steuerschluessel x, Steuerschluessel y)
		{
			return Steuerschluessel.BaseObjectEquals(x, y, true);
		}
		
		/// <summary>
		/// Compares the predecessor only by ArchivStsId, never by the referenced object. The Daten
		/// collection is not part of the comparison.
		/// </summary>
		public static bool BaseObjectEquals(Steuerschluessel x, Steuerschluessel y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			if ((object) x == (object) y)
				return true;
			if (x == null || y == null)
				return false;
			
			// Jede Eigenschaft prüfen
			if ((ignoreProperty == null || ignoreProperty("Nummer") == false) && x.Nummer != y.Nummer) return false;
			if ((ignoreProperty == null || ignoreProperty("ArchivKz") == false) && x.ArchivKz != y.ArchivKz) return false;
			if ((ignoreProperty == null || ignoreProperty("UserChanged") == false) && x.UserChanged != y.UserChanged) return false;
			if ((ignoreProperty == null || ignoreProperty("ArchivStsId") == false) && x.ArchivStsId != y.ArchivStsId) return false;
			
			return true;
		}


		/// <summary>
		/// Gibt an, ob die Daten geändert wurden.
		/// </summary>
		[Browsable(false)]
		public bool ChangedDatas
		{
			get
			{
				// An unsaved key (Id 0), or any unsaved, changed or deleted period entry, counts as a
				// pending change.
				if (Changed || Id == 0)
					return true;
				foreach (Steuerschluesseldaten dat in datenAll)
					if (dat.Id == 0 || dat.Geloescht || dat.Changed || dat.ChangedDatas)
						return true;
				return false;
			}
		}


		/// <summary>
		/// Gibt an, ob bereits die Daten des Steuerschlüssels geladen wurden.
		/// </summary>
		[Browsable(false)]
		[ReadOnly(true)]
		public bool DatenLoaded
		{
			get { return datenLoaded; }
			set { datenLoaded = value; }
		}


		/// <summary>
		/// The cache is not serialized and is rebuilt from datenAll on first access. Every mutation
		/// of datenAll must reset it to null, or readers see stale data.
		/// </summary>
		[NonSerialized()]
		private ReadOnlyCollection<Steuerschluesseldaten> daten;
		private readonly List<Steuerschluesseldaten> datenAll = new List<Steuerschluesseldaten>();

		/// <summary>
		/// Gibt die Daten des Steuerschlüssels Schlüssels zurück.
		/// </summary>
		public ReadOnlyCollection<Steuerschluesseldaten> Daten
		{
			get
			{
				if (daten == null)
				{
					// Entries marked Geloescht stay in datenAll until saving but are hidden here.
					// The result is ordered by ascending GueltigAb.
					List<Steuerschluesseldaten> temp = datenAll.FindAll(delegate(Steuerschluesseldaten item) {
						return !item.Geloescht;
					});
					temp.Sort(delegate(Steuerschluesseldaten x, Steuerschluesseldaten y) {
						return x.GueltigAb.CompareTo(y.GueltigAb);
					});
					daten = temp.AsReadOnly();
				}
				return daten;
			}
		}
		
		/// <summary>
		/// Gibt die zum angebenen Datum eingestellten Daten des Steuerschlüssels zurück.
		/// </summary>
		/// <param name="dt">Das abzufragende Datum</param>
		[Obsolete("FindDatenWithPlanId verwenden")]
		public Steuerschluesseldaten FindDaten(DateTime dt)
		{
			// Unsaved keys (Id 0) may be queried without loaded data; saved keys must have their
			// period data loaded first.
			if (Id > 0 && DatenLoaded == false)
				throw new InvalidOperationException("Die Zeitraumsdaten des Steuerschlüssels sind nicht geladen.");
			Steuerschluesseldaten res = null;
			foreach (Steuerschluesseldaten dat in Daten) {
				// Picks the entry with the latest GueltigAb not after dt. With entries from
				// 01.01.2020 and 01.07.2021, a query for 15.03.2021 yields the 2020 entry. A dt
				// before the first entry yields null.
				if (dat.GueltigAb <= dt) {
					if (res == null || res.GueltigAb < dat.GueltigAb) {
						res = dat;
					}
				}
			}
			return res;
		}

		/// <summary>
		/// Gibt basierend auf einem Datum und einem Kontenplan die Steuerschlüsseldaten zurück.
		/// </summary>
		/// <param name="dt">Das betreffende Datum</param>
		/// <param name="kontenplanId">Id des Kontenplans</param>
		/// <returns>Gibt die Steuerschlüsseldaten zurück.</returns>
		public ISteuerschluesseldaten FindDatenWithPlanId(DateTime dt, long kontenplanId)
		{
			return this.FindDatenWithPlanIdOrPlanNr(dt, kontenplanId, null);
		}
		
		/// <summary>
		/// Gibt basierend auf einem Datum und einem Kontenplan die Steuerschlüsseldaten zurück.
		/// </summary>
		/// <param name="dt">Das betreffende Datum</param>
		/// <param name="kontenplanNr">Kontenplan Nummer</param>
		/// <returns>Gibt die Steuerschlüsseldaten zurück.</returns>
		public ISteuerschluesseldaten FindDatenWithPlanNr(DateTime dt, long kontenplanNr)
		{
			return this.FindDatenWithPlanIdOrPlanNr(dt, null, kontenplanNr);
		}
		
		/// <summary>
		/// Gibt basierend auf einem Datum und einem Kontenplan die Steuerschlüsseldaten zurück.
		/// </summary>
		/// <param name="dt">Das betreffende Datum</param>
		/// <param name="kontenplanId">Id des Kontenplans</param>
		/// <param name="kontenplanNr">Nr des Kontenplans</param>
		/// <exception cref="ArgumentException">Es wurde sowohl Kontenplan-Id als auch Kontenplan-Nr angegeben.</exception>
		private ISteuerschluesseldaten FindDatenWithPlanIdOrPlanNr(DateTime dt, long? kontenplanId, long? kontenplanNr)
		{
			// Exactly one of the two must be given; both or neither throws.
			if (kontenplanId.HasValue == kontenplanNr.HasValue)
			{
				throw new ArgumentException("Es darf nur Kontenplan-Id oder nur Kontenplan-Nr angegeben werden, nicht beides zusammen, aber mindestens eines der beiden.");
			}

			var data = FindDaten(dt);
			if (data == null)
			{
				return null;
			}
			else if ((kontenplanId ?? kontenplanNr ?? 0) == 0)
			{
				return data;
			}
			else
			{
				var plan = kontenplanId.HasValue ? data.FindPlanById(kontenplanId.Value) : data.FindPlanByNr(kontenplanNr.Value);
				if (plan != null)
				{
					return plan;
				}

				// Without a plan-specific entry for that chart, the base data serves as fallback.
				return data;
			}
		}
		
		/// <summary>
		/// Gibt die vor dem angebenen Datum eingestellten Daten des Steuerschlüssels zurück.
		/// </summary>
		/// <param name="dt">Das abzufragende Datum</param>
		private Steuerschluesseldaten FindDatenPrevious(DateTime dt)
		{
			if (Id > 0 && DatenLoaded == false)
				throw new InvalidOperationException("Die Zeitraumsdaten des Steuerschlüssels sind nicht geladen.");
			Steuerschluesseldaten res = null;
			foreach (Steuerschluesseldaten dat in Daten) {
				// Strictly before dt, so an entry starting on dt itself is excluded. AddDaten
				// relies on this to find the entry to copy from.
				if (dat.GueltigAb < dt) {
					if (res == null || res.GueltigAb < dat.GueltigAb) {
						res = dat;
					}
				}
			}
			return res;
		}

		/// <summary>
		/// Gibt eine Liste der genutzten Konten zurück.
		/// </summary>
		/// <returns>Liste der genutzten Konten.</returns>
		public List<Konto> GetReferencedKonten()
		{
			// Each account appears once, in the order it is first found: the base data first, then
			// its plans, period by period. Deleted periods are skipped because Daten omits them.
			List<Konto> res = new List<Konto>();

			// Alle SteuerschluesseldatenPlan und Steuerschluesseldaten, die vorhanden sind, in eine Liste...
			var steuerschluesselDatas = new List<ISteuerschluesseldaten>();
			foreach (Steuerschluesseldaten steuerschluesselData in Daten)
			{
				steuerschluesselDatas.Add(steuerschluesselData);
				foreach (SteuerschluesseldatenPlan steuerschluesselPlanData in steuerschluesselData.Plaene)
				{
					steuerschluesselDatas.Add(steuerschluesselPlanData);
				}
			}

			// ... iterieren.
			foreach (ISteuerschluesseldaten steuerschluesselData in steuerschluesselDatas)
			{
				if (steuerschluesselData.KontoFaellig != null)
				{
					if (res.Contains(steuerschluesselData.KontoFaellig) == false)
						res.Add(steuerschluesselData.KontoFaellig);
				}
				if (steuerschluesselData.KontoNichtFaellig != null)
				{
					if (res.Contains(steuerschluesselData.KontoNichtFaellig) == false)
						res.Add(steuerschluesselData.KontoNichtFaellig);
				}
				if (steuerschluesselData.KontoVST != null)
				{
					if (res.Contains(steuerschluesselData.KontoVST) == false)
						res.Add(steuerschluesselData.KontoVST);
				}
				if (steuerschluesselData.KontoUST != null)
				{
					if (res.Contains(steuerschluesselData.KontoUST) == false)
						res.Add(steuerschluesselData.KontoUST);
				}
				if (steuerschluesselData.KontoSkonti != null)
				{
					if (res.Contains(steuerschluesselData.KontoSkonti) == false)
						res.Add(steuerschluesselData.KontoSkonti);
				}				
			}

			return res;
		}
		
		
		
		/// <summary>
		/// Gibt an, ob ein Steuerbereich Vorsteuern meint.
		/// </summary>
		/// <param name="bereich">Der zu prüfende Steuerbereich</param>
		/// <returns>Wahr, wenn es sich um einen Vorsteuer-Bereich handelt.</returns>
		public static bool IsSteuerbereichVorsteuer(Steuerbereiche bereich)
		{
			switch (bereich)
			{
				case Steuerbereiche.VST:
				case Steuerbereiche.VorsteuerNormal:
				case Steuerbereiche.VorsteuerRed:
				case Steuerbereiche.VorsteuerUSt1:
				case Steuerbereiche.VorsteuerUSt2:
				case Steuerbereiche.VorsteuerUSt3:
				case Steuerbereiche.VorsteuerUSt4:
					return true;
				default:
					return false;
			}
		}
		
		
		/// <summary>
		/// Gibt den für die Sperre relevanten Steuerschlüssel zurück.
		/// </summary>
		/// <param name="steuerschluessel">Die zu verwendenden Steuerschlüssel.</param>
		/// <param name="kontenplanId">Der Kontenplan des Kontostamms.</param>
		/// <param name="stichtag">Der Stichtag, für den die Steuerdaten benötigt werden.</param>
		/// <returns>Gibt den nach Prüfung für die Steuersperre aktuellen Steuerschlüssel zurück.</returns>
		public static Steuerschluessel FindSteuersperre(IEnumerable<Steuerschluessel> steuerschluessel, long kontenplanId, DateTime stichtag)
		{
			// Every key must have its period data loaded, because FindDatenWithPlanId would
			// otherwise throw partway through the search.
			if (steuerschluessel == null)
			{
				throw new ArgumentNullException("steuerschluessel");
			}
			if (steuerschluessel.Any(x => x.DatenLoaded == false))
			{
				throw new ArgumentException("Mindestens die Zeitraumsdaten eines Steuerschlüssels sind nicht geladen.", "steuerschluessel");
			}
			if (stichtag == DateTime.MinValue)
			{
				throw new ArgumentException("Es wurde kein Stichtag angegeben.", "stichtag");
			}

			// Search order: key number 99 first; then keys that have a plan entry for this chart;
			// then any key. In each case the key is taken only when its data valid on stichtag has
			// the range Steuersperre.
			Steuerschluessel resultat = steuerschluessel.FirstOrDefault(x => x.Nummer == 99);
			if (resultat != null && resultat.FindDatenWithPlanId(stichtag, kontenplanId)?.Steuerbereich == Steuerbereiche.Steuersperre)
			{
				return resultat;
			}

			return steuerschluessel.Where(x => x.Daten.Any(y => y.Plaene.Any(z => z.KontenplanId == kontenplanId)) ).FirstOrDefault(x => x.FindDatenWithPlanId(stichtag, kontenplanId)?.Steuerbereich == Steuerbereiche.Steuersperre)
				?? steuerschluessel.FirstOrDefault(x => x.FindDatenWithPlanId(stichtag, kontenplanId)?.Steuerbereich == Steuerbereiche.Steuersperre);
		}
		
		
		/// <summary>
		/// Setzt die Steurerschlüsseldaten ohne Datenänderung auszulösen.
		/// </summary>
		/// <param name="collection">Die neue Collection</param>
		[Obsolete("Nur für interne Verwendung")]
		internal void SetDaten(IEnumerable<Steuerschluesseldaten> collection)
		{
			// Replaces the data without setting Changed, for loading. The cache is reset so Daten
			// is rebuilt.
			if (collection == null)
			{
				throw new ArgumentNullException("collection");
			}

			datenAll.Clear();
			datenAll.AddRange(collection);
			daten = null;
		}
		
		/// <summary>
		/// Fügt ein Objekt mit Zeitraumsdaten hinzu.
		/// </summary>
		/// <param name="gueltigAb">Datum ab dem die Daten gelten</param>
		/// <exception cref="ArgumentException">Für das angegebene Datum existieren schon Daten.</exception>
		public Steuerschluesseldaten AddDaten(DateTime gueltigAb)
		{
			// Dates are compared by day only, and deleted entries do not count, so a deleted day
			// can be added again.
			if (ExistsDaten(gueltigAb))
				throw new ArgumentException("Für das angegebene Datum existieren bereits Daten.", "gueltigAb");
				
			Steuerschluesseldaten prev = FindDatenPrevious(gueltigAb);
			Steuerschluesseldaten item = new Steuerschluesseldaten();
			// The new period starts as a copy of the one in force just before it, so its values
			// carry over. Without a predecessor it starts empty.
			if (prev != null)
				item = (Steuerschluesseldaten) prev.Clone();
			// A reset Id makes the copy count as a new entry rather than a second reference to the
			// predecessor.
			item.Id = 0; // Kopie, daher hier die Id zurück auf Null setzen
			item.Steuerschluessel = this;
			item.GueltigAb = gueltigAb;
			datenAll.Add(item);
			
			// List.Sort without a comparer requires Steuerschluesseldaten to be comparable;
			// otherwise it throws.
			datenAll.Sort();
			daten = null;
			
			return item;
		}
		
		/// <summary>
		/// Stellt fest, ob Daten für ein angegebenes Datum existieren.
		/// </summary>
		/// <param name="gueltigAb">Datum ab dem die Daten gelten</param>
		public bool ExistsDaten(DateTime gueltigAb)
		{
			return datenAll.Exists(delegate(Steuerschluesseldaten item)
			{
				return item.GueltigAb.Date == gueltigAb.Date && item.Geloescht == false;
			});
		}
		
		/// <summary>
		/// Gibt die Daten zu dem angegebenen Datum zurück oder null, wenn solche Daten nicht existieren
		/// </summary>
		/// <param name="gueltigAb">Datum ab dem die Daten gelten</param>
		public Steuerschluesseldaten GetDaten(DateTime gueltigAb)
		{
			return datenAll.Find(delegate(Steuerschluesseldaten item)
			{
				return item.GueltigAb.Date == gueltigAb.Date && item.Geloescht == false;
			});
		}
		
		/// <summary>
		/// Entfernt das angegebene Zeitraumsdaten.
		/// </summary>
		/// <param name="dat">Das zu entfernende Datenobjekt</param>
		/// <returns>Gibt true zurück, wenn das Objekt gelöscht wurde, sonst false.</returns>
		/// <exception cref="ArgumentNullException">dat ist null.</exception>
		public bool RemoveDaten(Steuerschluesseldaten dat)
		{
			if (dat == null)
			{
				throw new ArgumentNullException("dat");
			}

			// The last remaining visible period can never be removed.
			if (Daten.Count <= 1)
			{
				return false;
			}

			if (datenAll.Contains(dat) == false)
			{
				return false;
			}

			// An unsaved entry is dropped outright. A saved one is only marked Geloescht so that
			// the deletion can still be persisted.
			if (dat.Id == 0)
				datenAll.Remove(dat);
			else
				dat.Geloescht = true;
			
			datenAll.Sort();
			daten = null;
			
			return true;
		}

		long ISearchResult.Id
		{
			get { return Id; }
		}

		string ISearchResult.Number
		{
			get { return Nummer.ToString(); }
		}

		string ISearchResult.Name
		{
			// Uses today's data. For a saved key whose period data is not loaded, FindDaten throws
			// here.
			get { return FindDaten(DateTime.Now)?.Bezeichnung; }
		}
	}
}
