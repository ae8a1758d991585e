/*
 * Holds a customer master record with its licences and extra licence holders, exposes it through
 * IKunde and raises PropertyChanged for most edits. The factories NewKunde and NewMandant check
 * the address input and build the display and licence-holder strings from it. They then call the
 * full constructor, which clears Modified so a freshly built object starts unmodified. Most
 * setters compare before writing, notify and then set Modified. MaxAPCount caches the highest
 * workstation count over licences and sub-licences, and the HasLizenz overloads answer program and
 * sub-program queries over the same list. Lizenznehmer is a small named entry with its own change
 * notification.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.Serialization;

namespace Vallalia.Lizenzen
{
	/// <summary>
	/// Kundenstamm
	/// </summary>
	[Serializable(), DataContract(IsReference = true), DebuggerDisplay("{kundennummer} Lizenzen:{lizenzen.Count}")]
	public class Kunde : Vallalia.Intern.Lizenzen.IKunde, INotifyPropertyChanged
	{
		[DataMember]
		private readonly List<Lizenznehmer> additionalLizenznehmer;
		[DataMember]
		private readonly List<Lizenz> lizenzen;
		[DataMember]
		private string bezeichnung;
		[DataMember]
		private Guid kennung;
		[DataMember]
		private string kundennummer;
		[DataMember]
		private string lizenznehmer;
		[DataMember]
		private uint mandantenNummer;
		[DataMember]
		private Guid mandantvon;
		[DataMember()]
		private Lizenzart art;
		[DataMember()]
		private LizenzPauschale onlinePauschale;
		[DataMember()]
		private bool autoOnlineBetrag;
		[DataMember()]
		private readonly KundeFeaturePriceCollection onlinePreise;

		[field: NonSerialized()]
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Not marked DataMember, unlike the stored fields above, so the flag is not part of the
		/// data contract.
		/// </summary>
		private bool modified;

		public Kunde()
		{
			this.additionalLizenznehmer = new List<Lizenznehmer>();
			// -1 marks the MaxAPCount cache as not yet computed; 0 is a valid computed result when
			// no licence has workstations.
			this.maxAPCount = -1;
			this.lizenzen = new List<Lizenz>();
			// The price collection receives this customer as its owner.
			this.onlinePreise = new KundeFeaturePriceCollection(this);
		}

		[CLSCompliant(false)]
		public Kunde(string kundennummer, string bezeichnung, Guid kennung, string lizenznehmer, Guid mandantvon, Lizenzart art, uint mandantennummer) : this()
		{
			// Bezeichnung and Lizenznehmer go through their setters, which enforce the
			// 255-character limit and set Modified; Kundennummer's setter is a plain assignment
			// and the remaining values are written straight to the fields.
			Kundennummer = kundennummer;
			Bezeichnung = bezeichnung;
			this.kennung = kennung;
			Lizenznehmer = lizenznehmer;
			this.mandantvon = mandantvon;
			this.art = art;
			this.mandantenNummer = mandantennummer;
			// Clears the flag raised by the setters above without firing a notification, so a new
			// object reports itself unmodified.
			modified = false;
		}

		public static Kunde NewKunde(string kundennummer, string vorname, string name, string strasse, string plz, string ort)
		{
			try
			{
				// Each part goes to ArgChecker with its own limit, 15 for the number and postcode
				// and 50 for the rest; an ArgumentException from it is rethrown to the caller.
				ArgChecker.CheckNotEmpty(kundennummer, "Kundennummer", 15);
				ArgChecker.CheckNotEmpty(vorname, "Vorname", 50);
				ArgChecker.CheckNotEmpty(name, "Name", 50);
				ArgChecker.CheckNotEmpty(strasse, "Straße", 50);
				ArgChecker.CheckNotEmpty(plz, "Postleitzahl", 15);
				ArgChecker.CheckNotEmpty(ort, "Ort", 50);
			}
			catch (ArgumentException e)
			{
				throw e;
			}

			// Bezeichnung is first and last name, and Lizenznehmer is the whole address joined by
			// spaces and trimmed, e.g. "Vorname", "Name", "Weg 1", "12345", "Ort" gives "Vorname
			// Name Weg 1 12345 Ort". The object initializer runs after the constructor and only
			// touches fields that leave Modified alone, so the result stays unmodified.
			return new Kunde(kundennummer, (vorname + " " + name).Trim(), Guid.Empty, (vorname + " " + name + " " + strasse + " " + plz + " " + ort).Trim(), Guid.Empty, Lizenzart.vallalia, 0) { vorname = vorname, name = name, Strasse = strasse, Postleitzahl = plz, Ort = ort };
		}

		public static Kunde NewMandant(string kundennummer, string vorname, string name, string strasse, string plz, string ort, Guid mandantvon, int mandantennummer)
		{
			try
			{
				ArgChecker.CheckNotEmpty(kundennummer, "Kundennummer", 15);
				ArgChecker.CheckNotEmpty(vorname, "Vorname", 50);
				ArgChecker.CheckNotEmpty(name, "Name", 50);
				ArgChecker.CheckNotEmpty(strasse, "Straße", 50);
				ArgChecker.CheckNotEmpty(plz, "Postleitzahl", 15);
				ArgChecker.CheckNotEmpty(ort, "Ort", 50);
			}
			catch (ArgumentException e)
			{
				throw e;
			}

			// Unlike NewKunde, a Mandant needs a non-empty owning customer id and a number above
			// zero; the positive check also makes the later cast to uint lossless.
			if (mandantvon == Guid.Empty)
			{
				throw new ArgumentException("mandantvon darf nicht leer sein", nameof(mandantvon));
			}

			if (mandantennummer <= 0)
			{
				throw new ArgumentException("mandantennummer muß größer Null sein", nameof(mandantennummer));
			}

			return new Kunde(kundennummer, (vorname + " " + name).Trim(), Guid.Empty, (vorname + " " + name + " " + strasse + " " + plz + " " + ort).Trim(), mandantvon, Lizenzart.Mandant, (uint)mandantennummer) { vorname = vorname, name = name, Strasse = strasse, Postleitzahl = plz, Ort = ort };
		}

		public string Bezeichnung
		{
			get => bezeichnung;
			set
			{
				if (bezeichnung != value)
				{
					// Length is validated only when the value actually changes; Modified is set
					// after the notification and raises its own notification if it flips.
					ArgChecker.CheckMaxLength(value, nameof(Bezeichnung), 255);
					bezeichnung = value;
					OnPropertyChanged(nameof(Bezeichnung));
					Modified = true;
				}
			}
		}

		public Guid Kennung
		{
			get => kennung;
			set
			{
				if (kennung != value)
				{
					kennung = value;
					OnPropertyChanged(nameof(Kennung));
					Modified = true;
				}
			}
		}

		public string Kundennummer
		{
			get => kundennummer;
			// Plain setter: no length check, no notification, and Modified is left unchanged.
			set => kundennummer = value;
		}

		public List<Lizenz> Lizenzen => lizenzen;

		/// <summary>
		/// Replaces the contents rather than the list, so references obtained from Lizenzen stay
		/// valid; null leaves it empty. Resetting maxAPCount makes MaxAPCount recompute on its next
		/// read.
		/// </summary>
		public void SetLizenzen(IEnumerable<Lizenz> lizenzen)
		{
			this.lizenzen.Clear();
			maxAPCount = -1;

			if (lizenzen != null)
			{
				this.lizenzen.AddRange(lizenzen);
			}
		}

		public string Lizenznehmer
		{
			get => lizenznehmer;
			set
			{
				if (lizenznehmer != value)
				{
					ArgChecker.CheckMaxLength(value, nameof(Lizenznehmer), 255);
					lizenznehmer = value;
					Modified = true;
					OnPropertyChanged(nameof(Lizenznehmer));
				}
			}
		}

		public Guid MandantVon
		{
			get => mandantvon;
			set
			{
				if (mandantvon != value)
				{
					mandantvon = value;
					OnPropertyChanged(nameof(MandantVon));
					Modified = true;
				}
			}
		}

		[CLSCompliant(false)]
		public uint MandantenNummer
		{
			get => mandantenNummer;
			set
			{
				if (mandantenNummer != value)
				{
					mandantenNummer = value;
					OnPropertyChanged(nameof(MandantenNummer));
					Modified = true;
				}
			}
		}

		public bool Modified
		{
			get => modified;
			set
			{
				// Notifies only when the flag flips, so repeated Modified = true from several
				// setters raises one notification.
				if (modified != value)
				{
					modified = value;
					OnPropertyChanged(nameof(Modified));
				}
			}
		}

		/// <summary>
		/// These address parts are hidden from property grids and are plain field wrappers that
		/// neither notify nor set Modified.
		/// </summary>
		[Browsable(false)]
		public string Name
		{
			get => name;
			set => name = value;
		}

		[Browsable(false)]
		public string Ort
		{
			get => ort;
			set => ort = value;
		}

		[Browsable(false)]
		public string Postleitzahl
		{
			get => plz;
			set => plz = value;
		}

		[Browsable(false)]
		public string Strasse
		{
			get => strasse;
			set => strasse = value;
		}

		[Browsable(false)]
		public string Vorname
		{
			get => vorname;
			set => vorname = value;
		}

		public List<Lizenznehmer> ZusaetzlicheLizenznehmer => additionalLizenznehmer;

		[TypeConverter(typeof(Vallalia.ComponentModel.DateConverter))]
		public DateTime GesperrtAb
		{
			get => gesperrtAb;
			set
			{
				// Only the date part is stored, so 14:30 on a day is kept as midnight of that day.
				// The empty property name signals that all properties may have changed, which
				// covers IsDisabled and IsEnabled too.
				if (gesperrtAb != value)
				{
					gesperrtAb = value.Date;
					Modified = true;
					OnPropertyChanged(string.Empty);
				}
			}
		}

		/// <summary>
		/// DateTime.MinValue means not blocked; any other date, even one in the future, counts as
		/// disabled.
		/// </summary>
		public bool IsDisabled => GesperrtAb > DateTime.MinValue;

		public bool IsEnabled => GesperrtAb == DateTime.MinValue;

		private string name;
		private string ort;
		private string plz;
		private string strasse;
		private string vorname;
		private DateTime gesperrtAb;
		private int maxAPCount;
		private int onlinePauschaleId;

		public int MaxAPCount
		{
			get
			{
				// Computed once and cached: licences with 3 and 5 workstations plus a sub-licence
				// with 8 give 8, and an empty list gives 0. Only the constructor and SetLizenzen
				// reset the cache, so edits made through Lizenzen are not picked up until then.
				if (maxAPCount == -1)
				{
					int c = 0;
					foreach (Lizenz l in lizenzen)
					{
						if (l.Arbeitsplaetze > c) { c = l.Arbeitsplaetze; }

						foreach (Lizenz sl in l.UnterLizenzen)
						{
							if (sl.Arbeitsplaetze > c) { c = sl.Arbeitsplaetze; }
						}
					}

					maxAPCount = c;
				}

				return maxAPCount;
			}
		}

		public Lizenzart Art
		{
			get => art;
			set
			{
				if (art != value)
				{
					art = value;
					OnPropertyChanged(nameof(Art));
					Modified = true;
				}
			}
		}

		[Obsolete("Lizenzart verwenden.")]
		public bool IsReadOnlyLizenz
		{
			get
			{
				// True only for numbers longer than two characters that start with "gl" in any
				// case and have the digit 3 as third character: "GL3x" gives true, "gl2x" and "gl"
				// give false.
				string line = this.Kundennummer;

				if (string.IsNullOrEmpty(line))
					return false;

				int ro;
				return
					line.Length > 2 &&
					line.StartsWith("gl", StringComparison.OrdinalIgnoreCase) &&
					int.TryParse(line.Substring(2, 1), out ro) &&
					ro == 3;
			}
		}

		#region online konto

		/// <summary>
		/// Gebühren für die Pauschale
		/// </summary>
		public LizenzPauschale OnlinePauschale
		{
			get => onlinePauschale;
			set => onlinePauschale = value;
		}

		public int OnlinePauschaleId
		{
			// An attached OnlinePauschale takes precedence; the stored id is returned only when
			// none is set.
			get => OnlinePauschale != null ? OnlinePauschale.ID : onlinePauschaleId;
			// Marks the customer modified even when the same id is written, and raises no
			// notification.
			set { onlinePauschaleId = value; Modified = true; }
		}

		/// <summary>
		/// Soll der Preis für upgrades automatisch über die Pauschale verbucht werden
		/// </summary>
		public bool AutoOnlineBetrag
		{
			get => autoOnlineBetrag;
			set
			{
				// Sets Modified on change but raises no PropertyChanged for this property.
				if (autoOnlineBetrag != value)
				{
					autoOnlineBetrag = value;
					Modified = true;
				}
			}
		}

		/// <summary>
		/// Liste mit Gebühren
		/// </summary>
		public KundeFeaturePriceCollection OnlinePreise => onlinePreise;

		#endregion

		/// <summary>
		/// Explicit interface view of the same licence list.
		/// </summary>
		IEnumerable<Vallalia.Intern.Lizenzen.ILizenz> Vallalia.Intern.Lizenzen.IKunde.Lizenzen => Lizenzen;

		/// <summary>
		/// ermittelt, ob der Kunde das Programm mit allen Unterprogrammen lizensiert ist
		/// </summary>
		/// <param name="programmnummer"></param>
		/// <returns></returns>
		public bool HasLizenz(int programmnummer)
		{
			// True when any licence has the given program number, whatever its sub-licences.
			return
				lizenzen.Exists(delegate (Lizenz hp)
				{
					return hp.Programm == programmnummer;
				});
		}

		/// <summary>
		/// ermittelt, ob der Kunde das Programm bzw. das Unterprogramm lizensiert ist
		/// </summary>
		/// <param name="programmnummer"></param>
		/// <param name="unterprogramm"></param>
		/// <returns></returns>
		public bool HasLizenz(int programmnummer, int unterprogramm)
		{
			foreach (Lizenz hp in lizenzen)
			{
				// The first licence with a matching program decides and later licences for the
				// same program are never looked at.
				if (hp.Programm == programmnummer)
				{
					// With sub-licences and a sub-program above zero, only a matching sub-licence
					// counts. Otherwise the result is true only for sub-program 0, so asking for 4
					// on a licence without sub-licences gives false, and asking for 0 on one with
					// sub-licences gives true.
					if (hp.HasUnterlizenzen && unterprogramm > 0)
					{
						foreach (Lizenz l in hp.UnterLizenzen)
						{
							if (l.Unterprogramm == unterprogramm)
								return true;
						}
						return false; // wenn _keine_ Lizenz genommen wird, dann wird ein nicht vorhandendes Unterprogramm angenommen sonst wird in der obigen Schleife bereits ein true zurückgegeben
					}
					else
						return unterprogramm == 0;
				}
			}
			return false;
		}

		protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
		{
			PropertyChanged?.Invoke(this, e);
		}

		protected void OnPropertyChanged(string propertyName)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}
	}

	[Serializable(), DebuggerDisplay("{Bezeichnung}")]
	public class Lizenznehmer : INotifyPropertyChanged
	{
		/// <summary>
		/// Goes through the Bezeichnung setter, so the 255-character limit applies and a non-null
		/// name leaves the new entry with Modified set.
		/// </summary>
		public Lizenznehmer(string bezeichnung, int id)
		{
			Bezeichnung = bezeichnung;
			this.id = id;
		}

		[field: NonSerialized()]
		public event PropertyChangedEventHandler PropertyChanged;

		private string bezeichnung;
		private int id;
		private bool modified;

		public string Bezeichnung
		{
			get => bezeichnung;
			set
			{
				if (bezeichnung != value)
				{
					ArgChecker.CheckMaxLength(value, nameof(Bezeichnung), 255);

					bezeichnung = value;
					OnPropertyChanged(nameof(Bezeichnung));
					Modified = true;
				}
			}
		}

		public int Id { get => id; set => id = value; }

		/// <summary>
		/// Plain flag without notification, unlike Kunde.Modified.
		/// </summary>
		public bool Modified { get => modified; set => modified = value; }

		protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
		{
			PropertyChanged?.Invoke(this, e);
		}

		protected void OnPropertyChanged(string propertyName)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}
	}
}
