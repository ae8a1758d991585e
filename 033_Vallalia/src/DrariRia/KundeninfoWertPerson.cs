/*
 * Holds one person's value for one customer-info field definition (KundeninfoWert). The value goes
 * into one of several typed slots (text, decimal, date, or a long id in WertPsqlId), chosen by the
 * definition's Datentyp. SetWert parses an input string into the slot that matches the type, and
 * Wert reads that slot back as display text using the definition's format; a deleted record with
 * an active default shows the default instead. Person and KundeninfoWert keep their cached ids in
 * step with the loaded objects. The lookup properties Dokument, Sachbearbeiter, Adresse, Mandant
 * and WorkflowPruefergruppe all write into the one WertPsqlId slot. Wert, IsDefaultWert and
 * SetWert throw unless KundeninfoWert is set.
 */
using Vallalia.ComponentModel;
using Vallalia.Kanzlei;
using Vallalia.Rechnungswesen;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using Vallalia;

namespace DrariRia
{
	/// <summary>
	/// Each setter sets Changed and raises PropertyChanged only when the new value differs, so
	/// assigning the current value again leaves the record unmodified.
	/// </summary>
	[Serializable]
	public class KundeninfoWertPerson : BaseObject
	{
		private Person _person;

		private KundeninfoWert _kundeninfoWert;

		private string _wertText;

		private decimal _wertNumerisch;

		private DateTime _wertDatum;

		/// <summary>
		/// One id slot shared by five lookup properties; setting any of them overwrites the id the
		/// others wrote.
		/// </summary>
		private long _wertPsqlId;

		private string _kommentar;

		private bool _personLoaded;

		private long _personId;

		private bool _kundeninfoWertLoaded;

		private long _kundeninfoWertId;

		/// <summary>
		/// The lookup objects below are kept only in these fields; their ids reach WertPsqlId,
		/// which is what BaseObjectEquals compares.
		/// </summary>
		private DokBase dok;

		private Person psqlPerson;

		private Sachbearbeiter sachbearbeiter;

		private Mandant mandant;

		private WorkflowPrueferGruppe workflowPrueferGruppe;

		[Required(true)]
		[Vallalia.ComponentModel.OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		public virtual Person Person
		{
			get
			{
				return _person;
			}
			set
			{
				if (_person != value)
				{
					_person = value;
					Changed = true;
					// This goes through the PersonId setter, but _person already equals value at
					// this point, so the mismatch branch there does not clear it again. Example:
					// assigning a person with Id 7 stores 7 in _personId and keeps the object.
					PersonId = ((value == null) ? 0 : value.Id);
					OnPropertyChanged(new PropertyChangedEventArgs("Person"));
				}
			}
		}

		[Required(true)]
		[Vallalia.ComponentModel.OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		public virtual KundeninfoWert KundeninfoWert
		{
			get
			{
				return _kundeninfoWert;
			}
			set
			{
				if (_kundeninfoWert != value)
				{
					_kundeninfoWert = value;
					Changed = true;
					KundeninfoWertId = ((value == null) ? 0 : value.Id);
					OnPropertyChanged(new PropertyChangedEventArgs("KundeninfoWert"));
				}
			}
		}

		public virtual string WertText
		{
			get
			{
				return _wertText;
			}
			set
			{
				if (_wertText != value)
				{
					_wertText = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("WertText"));
				}
			}
		}

		[DisplayFormat("0.")]
		public virtual decimal WertNumerisch
		{
			get
			{
				return _wertNumerisch;
			}
			set
			{
				if (_wertNumerisch != value)
				{
					_wertNumerisch = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("WertNumerisch"));
				}
			}
		}

		public virtual DateTime WertDatum
		{
			get
			{
				return _wertDatum;
			}
			set
			{
				if (_wertDatum != value)
				{
					_wertDatum = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("WertDatum"));
				}
			}
		}

		[DisplayFormat("0.")]
		public virtual long WertPsqlId
		{
			get
			{
				return _wertPsqlId;
			}
			set
			{
				if (_wertPsqlId != value)
				{
					_wertPsqlId = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("WertPsqlId"));
				}
			}
		}

		public virtual string Kommentar
		{
			get
			{
				return _kommentar;
			}
			set
			{
				if (_kommentar != value)
				{
					_kommentar = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Kommentar"));
				}
			}
		}

		[Browsable(false)]
		public bool PersonLoaded
		{
			get
			{
				return _personLoaded;
			}
			set
			{
				_personLoaded = value;
			}
		}

		public virtual long PersonId
		{
			get
			{
				// The loaded object's Id wins over the cached id, so with Person null and
				// _personId 12 this returns 12.
				return (long)((Person?.Id).HasValue ? (Person?.Id).GetValueOrDefault() : _personId);
			}
			set
			{
				if (_personId == value)
				{
					return;
				}
				_personId = value;
				OnPropertyChanged("PersonId");
				Changed = true;
				// An id that differs from the loaded person drops the object. The nested Person =
				// null runs PersonId = 0 and zeroes _personId, so the id is written back
				// afterwards. Trace: loaded Id 5, set 9 → _personId 9 → Person = null sets it to 0
				// → restored to 9, with PersonLoaded false.
				if (_person != null && _person.Id != value)
				{
					Person = null;
					PersonLoaded = false;
					_personId = value;
					OnPropertyChanged("PersonId");
				}
			}
		}

		/// <summary>
		/// Unlike the Person setter, this neither compares values nor sets Changed; it only assigns
		/// the object and its id and optionally raises the event.
		/// </summary>
		protected internal void SetPerson(Person value, bool raisePropertyChanged)
		{
			_person = value;
			if (value == null)
			{
				_personId = 0L;
			}
			else
			{
				_personId = value.Id;
			}
			if (raisePropertyChanged)
			{
				OnPropertyChanged("Person");
			}
		}

		[Browsable(false)]
		public bool KundeninfoWertLoaded
		{
			get
			{
				return _kundeninfoWertLoaded;
			}
			set
			{
				_kundeninfoWertLoaded = value;
			}
		}

		public virtual long KundeninfoWertId
		{
			get
			{
				// Same rule as PersonId: the loaded definition's Id wins, otherwise the cached
				// _kundeninfoWertId is returned.
				return (long)((KundeninfoWert?.Id).HasValue ? (KundeninfoWert?.Id).GetValueOrDefault() : _kundeninfoWertId);
			}
			set
			{
				if (_kundeninfoWertId == value)
				{
					return;
				}
				_kundeninfoWertId = value;
				OnPropertyChanged("KundeninfoWertId");
				Changed = true;
				// Same sequence as in PersonId: clearing KundeninfoWert resets the cached id to 0
				// through this setter, so the requested id is stored again.
				if (_kundeninfoWert != null && _kundeninfoWert.Id != value)
				{
					KundeninfoWert = null;
					KundeninfoWertLoaded = false;
					_kundeninfoWertId = value;
					OnPropertyChanged("KundeninfoWertId");
				}
			}
		}

		/// <summary>
		/// Assigns the definition and its id without setting Changed and without the mismatch
		/// handling of KundeninfoWertId.
		/// </summary>
		protected internal void SetKundeninfoWert(KundeninfoWert value, bool raisePropertyChanged)
		{
			_kundeninfoWert = value;
			if (value == null)
			{
				_kundeninfoWertId = 0L;
			}
			else
			{
				_kundeninfoWertId = value.Id;
			}
			if (raisePropertyChanged)
			{
				OnPropertyChanged("KundeninfoWert");
			}
		}

		public KundeninfoWertPerson()
		{
		}

		/// <summary>
		/// Uses no ignore predicate, so every compared property must match.
		/// </summary>
		public static bool BaseObjectEquals(KundeninfoWertPerson x, KundeninfoWertPerson y)
		{
			return BaseObjectEquals(x, y, true, null);
		}

		/// <summary>
		/// Two nulls are equal through ReferenceEquals; one null against a non-null is false.
		/// References are compared by PersonId and KundeninfoWertId, not by instance, and the
		/// lookup objects only through WertPsqlId. For each property where ignoreProperty returns
		/// true, the comparison of that property is skipped.
		/// </summary>
		public static bool BaseObjectEquals(KundeninfoWertPerson x, KundeninfoWertPerson y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			if (object.ReferenceEquals(x, y))
			{
				return true;
			}
			if (x != null && y != null && (((ignoreProperty != null && ignoreProperty("PersonId")) || x.PersonId == y.PersonId) && ((ignoreProperty != null && ignoreProperty("KundeninfoWertId")) || x.KundeninfoWertId == y.KundeninfoWertId) && ((ignoreProperty != null && ignoreProperty("WertText")) || x.WertText == y.WertText) && ((ignoreProperty != null && ignoreProperty("WertNumerisch")) || x.WertNumerisch == y.WertNumerisch) && ((ignoreProperty != null && ignoreProperty("WertDatum")) || x.WertDatum == y.WertDatum) && ((ignoreProperty != null && ignoreProperty("WertPsqlId")) || x.WertPsqlId == y.WertPsqlId)))
			{
				if (ignoreProperty != null && ignoreProperty("Kommentar"))
				{
					return true;
				}
				return x.Kommentar == y.Kommentar;
			}
			return false;
		}

		public string Wert
		{
			get
			{
				if (KundeninfoWert == null)
				{
					throw new InvalidOperationException("KundeninfoWert ist nicht geladen.");
				}
				// A deleted record whose definition has an active default shows the definition's
				// default instead of its own stored value.
				if (base.Geloescht && KundeninfoWert.DefaultAktiv)
				{
					return KundeninfoWert.DefaultWert;
				}
				switch (KundeninfoWert.Datentyp)
				{
				case KundeninfoDatentyp.Text:
					return WertText;
				case KundeninfoDatentyp.Auswahl:
					// A stored choice that is no longer among the definition's options displays as
					// empty, though WertText itself is kept.
					if (KundeninfoWert.ContainsAuswahl(WertText))
					{
						return WertText;
					}
					return string.Empty;
				case KundeninfoDatentyp.Mehrfachauswahl:
					// CleanUpSelection writes the filtered text back through the WertText setter.
					// Reading Wert can therefore set Changed and raise PropertyChanged when
					// options have been removed.
					CleanUpSelection();
					return WertText;
				case KundeninfoDatentyp.Numerisch:
				case KundeninfoDatentyp.Formel:
					// The decimal is formatted with the definition's format. Example: 0.25 with
					// "0%" displays as "25%", which matches the division by 100 in SetWert.
					return WertNumerisch.ToString(KundeninfoWert.Format);
				case KundeninfoDatentyp.Datum:
					// DateTime.MinValue marks "no date"; SetWert stores it when parsing fails.
					if (WertDatum == DateTime.MinValue)
					{
						return string.Empty;
					}
					return WertDatum.ToString(KundeninfoWert.Format);
				case KundeninfoDatentyp.JaNein:
					// Only exactly 1 counts as Ja; any other number, including 2, shows Nein.
					if (WertNumerisch == 1m)
					{
						return "Ja";
					}
					return "Nein";
				case KundeninfoDatentyp.Sachbearbeiter:
					if (Sachbearbeiter == null)
					{
						return string.Empty;
					}
					// Displays as "SBNummer - Initialen"; the same SBNummer is what the
					// Sachbearbeiter setter stores in WertPsqlId.
					return Sachbearbeiter.SBNummer.ToString() + " - " + Sachbearbeiter.Initialen;
				case KundeninfoDatentyp.Adresse:
					if (Adresse == null)
					{
						return string.Empty;
					}
					return Adresse.GetFullName();
				case KundeninfoDatentyp.Mandant:
					if (Mandant == null)
					{
						return string.Empty;
					}
					return Mandant.ToString();
				case KundeninfoDatentyp.Dokument:
					if (Dokument == null)
					{
						return string.Empty;
					}
					return Dokument.Dateiname;
				// Reads an attribute of the record's own Person. A NatuerlichePerson uses its
				// AnschriftWohnort; anything else is tried as JuristischePerson and uses
				// AnschriftUntern. Missing data breaks out of the switch to the empty result at
				// the end.
				case KundeninfoDatentyp.EigenePerson:
					if (Person != null)
					{
						switch (KundeninfoWert.EigenePersonAuswahl)
						{
						case KundeninfoEigenePerson.Land:
							if (Person is NatuerlichePerson)
							{
								NatuerlichePerson natuerlichePerson = Person as NatuerlichePerson;
								if (natuerlichePerson.AnschriftWohnort.Eigenschaft != null && natuerlichePerson.AnschriftWohnort.Eigenschaft.Land != null)
								{
									return natuerlichePerson.AnschriftWohnort.Eigenschaft.Land.ToString();
								}
							}
							else
							{
								JuristischePerson juristischePerson = Person as JuristischePerson;
								if (juristischePerson != null && juristischePerson.AnschriftUntern.Eigenschaft != null && juristischePerson.AnschriftUntern.Eigenschaft.Land != null)
								{
									return juristischePerson.AnschriftUntern.Eigenschaft.Land.ToString();
								}
							}
							// Breaking here, rather than returning, leads to the string.Empty
							// returned after the outer switch.
							break;
						case KundeninfoEigenePerson.Bundesland:
							if (Person is NatuerlichePerson)
							{
								NatuerlichePerson natuerlichePerson2 = Person as NatuerlichePerson;
								if (natuerlichePerson2.AnschriftWohnort.Eigenschaft != null)
								{
									return natuerlichePerson2.AnschriftWohnort.Eigenschaft.Bundesland;
								}
							}
							else
							{
								JuristischePerson juristischePerson2 = Person as JuristischePerson;
								if (juristischePerson2 != null && juristischePerson2.AnschriftUntern.Eigenschaft != null)
								{
									return juristischePerson2.AnschriftUntern.Eigenschaft.Bundesland;
								}
							}
							break;
						case KundeninfoEigenePerson.Gemeinde:
							if (Person is NatuerlichePerson)
							{
								NatuerlichePerson natuerlichePerson3 = Person as NatuerlichePerson;
								if (natuerlichePerson3.AnschriftWohnort.Eigenschaft != null && natuerlichePerson3.AnschriftWohnort.Eigenschaft.Gemeinde != null)
								{
									return natuerlichePerson3.AnschriftWohnort.Eigenschaft.Gemeinde.Name;
								}
							}
							else
							{
								JuristischePerson juristischePerson3 = Person as JuristischePerson;
								if (juristischePerson3 != null && juristischePerson3.AnschriftUntern.Eigenschaft != null && juristischePerson3.AnschriftUntern.Eigenschaft.Gemeinde != null)
								{
									return juristischePerson3.AnschriftUntern.Eigenschaft.Gemeinde.Name;
								}
							}
							break;
						case KundeninfoEigenePerson.Ort:
							if (Person is NatuerlichePerson)
							{
								NatuerlichePerson natuerlichePerson4 = Person as NatuerlichePerson;
								if (natuerlichePerson4.AnschriftWohnort.Eigenschaft != null)
								{
									return natuerlichePerson4.AnschriftWohnort.Eigenschaft.Ort;
								}
							}
							else
							{
								JuristischePerson juristischePerson4 = Person as JuristischePerson;
								if (juristischePerson4 != null && juristischePerson4.AnschriftUntern.Eigenschaft != null)
								{
									return juristischePerson4.AnschriftUntern.Eigenschaft.Ort;
								}
							}
							break;
						case KundeninfoEigenePerson.PLZ:
							if (Person is NatuerlichePerson)
							{
								NatuerlichePerson natuerlichePerson5 = Person as NatuerlichePerson;
								if (natuerlichePerson5.AnschriftWohnort.Eigenschaft != null)
								{
									return natuerlichePerson5.AnschriftWohnort.Eigenschaft.PLZ;
								}
							}
							else
							{
								JuristischePerson juristischePerson5 = Person as JuristischePerson;
								if (juristischePerson5 != null && juristischePerson5.AnschriftUntern.Eigenschaft != null)
								{
									return juristischePerson5.AnschriftUntern.Eigenschaft.PLZ;
								}
							}
							break;
						case KundeninfoEigenePerson.Verbandsgemeinde:
							if (Person is NatuerlichePerson)
							{
								NatuerlichePerson natuerlichePerson6 = Person as NatuerlichePerson;
								if (natuerlichePerson6.AnschriftWohnort.Eigenschaft != null)
								{
									return natuerlichePerson6.AnschriftWohnort.Eigenschaft.Verbandsgemeinde;
								}
							}
							else
							{
								JuristischePerson juristischePerson6 = Person as JuristischePerson;
								if (juristischePerson6 != null && juristischePerson6.AnschriftUntern.Eigenschaft != null)
								{
									return juristischePerson6.AnschriftUntern.Eigenschaft.Verbandsgemeinde;
								}
							}
							break;
						case KundeninfoEigenePerson.Landkreis:
							if (Person is NatuerlichePerson)
							{
								NatuerlichePerson natuerlichePerson7 = Person as NatuerlichePerson;
								if (natuerlichePerson7.AnschriftWohnort.Eigenschaft != null)
								{
									return natuerlichePerson7.AnschriftWohnort.Eigenschaft.Landkreis;
								}
							}
							else
							{
								JuristischePerson juristischePerson7 = Person as JuristischePerson;
								if (juristischePerson7 != null && juristischePerson7.AnschriftUntern.Eigenschaft != null)
								{
									return juristischePerson7.AnschriftUntern.Eigenschaft.Landkreis;
								}
							}
							break;
						case KundeninfoEigenePerson.Regierungsbezirk:
							if (Person is NatuerlichePerson)
							{
								NatuerlichePerson natuerlichePerson8 = Person as NatuerlichePerson;
								if (natuerlichePerson8.AnschriftWohnort.Eigenschaft != null)
								{
									return natuerlichePerson8.AnschriftWohnort.Eigenschaft.Regierungsbezirk;
								}
							}
							else
							{
								JuristischePerson juristischePerson8 = Person as JuristischePerson;
								if (juristischePerson8 != null && juristischePerson8.AnschriftUntern.Eigenschaft != null)
								{
									return juristischePerson8.AnschriftUntern.Eigenschaft.Regierungsbezirk;
								}
							}
							break;
						case KundeninfoEigenePerson.Name:
							// The name comes straight from the person and needs no address.
							return Person.GetFullName();
						default:
							return string.Empty;
						}
					}
					// A missing Person also ends up at the final empty return.
					break;
				case KundeninfoDatentyp.Artikel:
					// Example: WertText "12;A-7" displays as "12 - A-7". Malformed text gives "0 -
					// ", because Artikelbereichsnummer is 0 and a null Artikelnummer concatenates
					// as empty.
					return Artikelbereichsnummer + " - " + Artikelnummer;
				case KundeninfoDatentyp.Leistungstyp:
					// Both parts are parsed as integers, so "3;40" displays as "3 - 40" and a
					// non-numeric part shows as 0.
					return Leistungstypbereichsnummer + " - " + Leistungstypnummer;
				case KundeninfoDatentyp.Leistungsgruppe:
					return Leistungsgruppebereichsnummer + " - " + Leistungsgruppenummer;
				case KundeninfoDatentyp.WorkflowPrueferGruppe:
					if (WorkflowPruefergruppe == null)
					{
						return string.Empty;
					}
					return WorkflowPruefergruppe.Name;
				}
				return string.Empty;
			}
		}

		public bool IsDefaultWert
		{
			// Mirrors the default branch in Wert: true only for a deleted record whose definition
			// has DefaultAktiv set.
			get
			{
				if (KundeninfoWert == null)
				{
					throw new InvalidOperationException("KundeninfoWert ist nicht geladen.");
				}
				if (base.Geloescht)
				{
					return KundeninfoWert.DefaultAktiv;
				}
				return false;
			}
		}

		/// <summary>
		/// Writes input into the slot chosen by the definition's Datentyp. Parse failures store a
		/// neutral value (0, DateTime.MinValue or null) and never throw an exception.
		/// </summary>
		public void SetWert(string input)
		{
			if (KundeninfoWert == null)
			{
				throw new InvalidOperationException("KundeninfoWert ist nicht geladen.");
			}
			switch (KundeninfoWert.Datentyp)
			{
			case KundeninfoDatentyp.Numerisch:
			case KundeninfoDatentyp.Formel:
			{
				// The result is ignored because a failed TryParse leaves the out value at 0, which
				// is then stored. Parsing uses the current culture.
				decimal.TryParse(input, out var result);
				// With a percent format the typed number is scaled down. Example: input "25" with
				// format "0%" stores 0.25, which Wert shows again as "25%".
				if (!string.IsNullOrEmpty(KundeninfoWert.Format) && KundeninfoWert.Format.Contains("%"))
				{
					result /= 100m;
				}
				WertNumerisch = result;
				break;
			}
			case KundeninfoDatentyp.Datum:
			{
				// A general parse in the current culture is tried first. If it fails, compact
				// digit patterns are tried, such as ddMMyyyy, where "01022024" gives 1 February
				// 2024, or yyyy, where "2024" gives 1 January 2024.
				if (DateTime.TryParse(input, out var datum))
				{
					WertDatum = datum;
				}
				else if (DateTime.TryParseExact(input, new string[4] { "ddMMyy", "ddMMyyyy", "MMyyyy", "yyyy" }, null, System.Globalization.DateTimeStyles.None, out datum))
				{
					WertDatum = datum;
				}
				else
				{
					// An unparseable date becomes DateTime.MinValue, which Wert displays as empty.
					WertDatum = DateTime.MinValue;
				}
				break;
			}
			case KundeninfoDatentyp.JaNein:
				// Accepts "true" in any letter case, or "1"; every other input, including "ja",
				// stores 0.
				if (input.ToLower() == "true" || input == "1")
				{
					WertNumerisch = 1m;
				}
				else
				{
					WertNumerisch = 0m;
				}
				break;
			case KundeninfoDatentyp.Artikel:
			{
				// The text must have exactly one semicolon, such as "12;A-7". "12;A;7" splits into
				// three parts and stores null.
				string[] teile = input.Split(new string[1] { ";" }, StringSplitOptions.None);
				WertText = ((teile.Length == 2) ? input : null);
				break;
			}
			case KundeninfoDatentyp.Leistungstyp:
			case KundeninfoDatentyp.Leistungsgruppe:
			{
				// Same two-part rule as Artikel; the parts are parsed as integers only when read
				// back.
				string[] teile = input.Split(new string[1] { ";" }, StringSplitOptions.None);
				WertText = ((teile.Length == 2) ? input : null);
				break;
			}
			default:
				// Text, Auswahl, Mehrfachauswahl and every other type are stored as given; choices
				// are checked against the options only when read through Wert.
				WertText = input;
				break;
			}
		}

		/// <summary>
		/// The object itself does not set Changed or raise events; the WertPsqlId setter does that
		/// once the id changes. Clearing it stores 0.
		/// </summary>
		public DokBase Dokument
		{
			get
			{
				return dok;
			}
			set
			{
				if (dok != value)
				{
					dok = value;
					WertPsqlId = ((value == null) ? 0 : dok.Id);
				}
			}
		}

		public Sachbearbeiter Sachbearbeiter
		{
			get
			{
				return sachbearbeiter;
			}
			set
			{
				if (sachbearbeiter != value)
				{
					sachbearbeiter = value;
					// Stores the SBNummer rather than an Id, unlike the other lookup properties.
					WertPsqlId = ((value == null) ? 0 : sachbearbeiter.SBNummer);
				}
			}
		}

		public Person Adresse
		{
			get
			{
				return psqlPerson;
			}
			set
			{
				if (psqlPerson != value)
				{
					psqlPerson = value;
					// The Adresse object lives in its own field, separate from the Person
					// reference; only its Id goes into the shared slot.
					WertPsqlId = ((value == null) ? 0 : psqlPerson.Id);
				}
			}
		}

		public Mandant Mandant
		{
			get
			{
				return mandant;
			}
			set
			{
				if (mandant != value)
				{
					mandant = value;
					WertPsqlId = ((value == null) ? 0 : mandant.Id);
				}
			}
		}

		/// <summary>
		/// Returns the part after the semicolon as text. It is null when the type is not Artikel,
		/// WertText is empty, or the split does not give exactly two parts.
		/// </summary>
		public string Artikelnummer
		{
			get
			{
				if (KundeninfoWert.Datentyp != KundeninfoDatentyp.Artikel || string.IsNullOrEmpty(WertText))
				{
					return null;
				}
				string[] array = WertText.Split(new string[1] { ";" }, StringSplitOptions.None);
				if (array.Length != 2)
				{
					return null;
				}
				return array[1];
			}
		}

		/// <summary>
		/// Parses the part before the semicolon. A non-numeric part gives 0, because the failed
		/// TryParse leaves its out value at 0.
		/// </summary>
		public int Artikelbereichsnummer
		{
			get
			{
				if (KundeninfoWert.Datentyp != KundeninfoDatentyp.Artikel || string.IsNullOrEmpty(WertText))
				{
					return 0;
				}
				string[] array = WertText.Split(new string[1] { ";" }, StringSplitOptions.None);
				if (array.Length != 2)
				{
					return 0;
				}
				int.TryParse(array[0], out var result);
				return result;
			}
		}

		/// <summary>
		/// Returns the second part, parsed as an integer, for Leistungstyp values; any mismatch or
		/// parse failure gives 0.
		/// </summary>
		public int Leistungstypnummer
		{
			get
			{
				if (KundeninfoWert.Datentyp != KundeninfoDatentyp.Leistungstyp || string.IsNullOrEmpty(WertText))
				{
					return 0;
				}
				string[] array = WertText.Split(new string[1] { ";" }, StringSplitOptions.None);
				if (array.Length != 2)
				{
					return 0;
				}
				int.TryParse(array[1], out var result);
				return result;
			}
		}

		/// <summary>
		/// Returns the first part of a Leistungstyp value; "3;40" gives 3.
		/// </summary>
		public int Leistungstypbereichsnummer
		{
			get
			{
				if (KundeninfoWert.Datentyp != KundeninfoDatentyp.Leistungstyp || string.IsNullOrEmpty(WertText))
				{
					return 0;
				}
				string[] array = WertText.Split(new string[1] { ";" }, StringSplitOptions.None);
				if (array.Length != 2)
				{
					return 0;
				}
				int.TryParse(array[0], out var result);
				return result;
			}
		}

		/// <summary>
		/// Returns the second part for Leistungsgruppe values; "5;17" gives 17.
		/// </summary>
		public int Leistungsgruppenummer
		{
			get
			{
				if (KundeninfoWert.Datentyp != KundeninfoDatentyp.Leistungsgruppe || string.IsNullOrEmpty(WertText))
				{
					return 0;
				}
				string[] array = WertText.Split(new string[1] { ";" }, StringSplitOptions.None);
				if (array.Length != 2)
				{
					return 0;
				}
				int.TryParse(array[1], out var result);
				return result;
			}
		}

		/// <summary>
		/// Returns the first part for Leistungsgruppe values; "5;17" gives 5.
		/// </summary>
		public int Leistungsgruppebereichsnummer
		{
			get
			{
				if (KundeninfoWert.Datentyp != KundeninfoDatentyp.Leistungsgruppe || string.IsNullOrEmpty(WertText))
				{
					return 0;
				}
				string[] array = WertText.Split(new string[1] { ";" }, StringSplitOptions.None);
				if (array.Length != 2)
				{
					return 0;
				}
				int.TryParse(array[0], out var result);
				return result;
			}
		}

		public WorkflowPrueferGruppe WorkflowPruefergruppe
		{
			get
			{
				return workflowPrueferGruppe;
			}
			set
			{
				if (workflowPrueferGruppe != value)
				{
					workflowPrueferGruppe = value;
					// Stores the group's Id in the shared slot, replacing any document, address or
					// other id held there.
					WertPsqlId = ((value == null) ? 0 : workflowPrueferGruppe.Id);
				}
			}
		}

		/// <summary>
		/// Keeps only the pipe-separated entries the definition still offers, in their original
		/// order. Example: "A|X|B" with options A and B becomes "A|B"; if no entry is valid the
		/// text becomes empty.
		/// </summary>
		internal void CleanUpSelection()
		{
			if (KundeninfoWert.Datentyp != KundeninfoDatentyp.Mehrfachauswahl || string.IsNullOrEmpty(WertText))
			{
				return;
			}
			string[] array = WertText.Split(new string[1] { "|" }, StringSplitOptions.None);
			string text = string.Empty;
			foreach (string auswahl in array)
			{
				if (KundeninfoWert.ContainsAuswahl(auswahl))
				{
					text = text + auswahl + "|";
				}
			}
			// Removes the trailing pipe that the loop appends after each kept entry.
			if (!string.IsNullOrEmpty(text) && text.Length > 1)
			{
				text = text.Substring(0, text.Length - 1);
			}
			// Goes through the setter, so Changed is set only when at least one entry was dropped.
			WertText = text;
		}
	}
}
