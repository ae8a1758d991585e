using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing.Design;
using System.Linq;
using System.Text.RegularExpressions;
using Vallalia.ComponentModel;
using Vallalia.ComponentModel.Design;
using Vallalia.Interfaces;
using Vallalia.Interfaces.KonzernAbschluss;
using Vallalia.Kernel;

namespace Vallalia.Rechnungswesen
{
	/// <summary>
	/// Dieser Typ repräsentiert ein Kanzleisachkonto
	/// </summary>
	[Serializable]
	[PurgeHook("Vallalia.Rechnungswesen.SachkontoPurgeHook, Vallalia.DALC, Version=1.0.0.0, Culture=neutral, PublicKeyToken=3d2226e8d0d9d6a8")]
	[PropertyDisplayOrder("Mandant|Nummer|BezeichnungFibu|BezeichnungJAB|BezeichnungFremd|Solmerex|Ktr|Steuerbereich|Steuerschluessel|" +
	                      "Kontenart|Kontenplan|BilanzGuv|Kontenklasse|BeginnKonto|EndeKonto|Buchungssperre|AnzeigeOpos|Privatkonto|Jahreswechsel|" +
	                      "EbKonto|NummerKonso|NummerHauptkonto")]
	[UseCategories(true)]
	public class Sachkonto : Konto
	{
		private DisconnectedSachkontoProperties _disconnectedProperties;

		private Kontenklassen _kontenklasse;
		private Kontenfunktionen _funktion;
		private bool _dokZwang;
		private KontenGegenstandswerte _gegenstandswerte43;
		private KontenGegenstandswerte _gegenstandswerteBilanz;
		private Kontenfachbereiche _fachbereich;
		private bool _belegOnline;
		private KKEEntwicklungsarten _kKEEntwZuord;
		private bool _fakturarelevanz;
		private bool _isWorkflowVisible;

		[Flags, Serializable]
		private enum SachBooleanProperties : byte
		{
			None = 0,
			ChangedKontenzuordnungen = 0x1,
			KontenzuordnungLoaded = 0x2,
			DatenLoaded = 0x4,
			KamSachkontoLoaded = 0x8
		}
		
		/// <summary>
		/// The load and change flags are packed into one byte and serialized with the account,
		/// while the cached collections are not.
		/// </summary>
		private SachBooleanProperties booleanProperty = 0;
		[NonSerialized]
		private ReadOnlyCollection<Zuordnung> kontenzuordnungReadOnly;
		
		private DateTime auswertungsdatum;
		[NonSerialized]
		private ReadOnlyCollection<Sachkontodaten> daten;
		[NonSerialized]
		private Sachkontodaten currentDaten;

		[NonSerialized]
		private DateTime currentDatenAuswDate = DateTime.MinValue;


		private readonly Dictionary<long, Zuordnung> kontenzuordnung = new Dictionary<long, Zuordnung>();
		private readonly List<Sachkontodaten> datenAll = new List<Sachkontodaten>();


		/// <summary>
		/// Dies ist der spezielle Wert für ein ungültiges Sachkonto.
		/// </summary>
		/// <remarks>
		/// Wenn ein Sachkonto die Nummer "0" zugewiesen bekommt, dann wird dies als ungültiges Sachkonto interpretiert.
		/// </remarks>
		public const string NummerInvalid = "0";

		/// <summary>
		/// Initialisiert eine neue Instanz der Sachkonto-Klasse.
		/// </summary>
		public Sachkonto()
		{
		}


		/// <summary>
		/// Gibt die disconnected-Eigenschaften zurück oder legt diese fest.
		/// </summary>
		/// <value>
		/// Ein bitweise verknüpfbarer Wert.
		/// </value>
		/// <remarks>
		/// <para>
		/// Diese Eigenschaft wird von der Komponente genutzt, um Änderungen von Eigenschaften zu verfolgen, die sich nicht direkt
		/// auf die Datenbankspeicherung beziehen, sondern spezielle Kanzlei-Einstellungen betreffen.
		/// </para>
		/// </remarks>
		public virtual DisconnectedSachkontoProperties DisconnectedProperties
		{
			get { return _disconnectedProperties; }
			set
			{
				// Each setter assigns, sets Changed, and raises PropertyChanged only on a real
				// change. Assigning the same value leaves the account unchanged.
				if (_disconnectedProperties != value)
				{
					_disconnectedProperties = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs(nameof(DisconnectedProperties)));
				}
			}
		}


		/// <summary>
		/// Gets or sets the account class.
		/// </summary>
		/// <value>
		/// Ein Wert der Aufzählung <see cref="Kontenklassen">Kontenklassen</see>.
		/// </value>
		[Category("Art")]
		[Description("Dieses Konto gehört zu dieser Kontenklasse")]
		[ListBrowsable(false)]
		public virtual Kontenklassen Kontenklasse
		{
			get { return _kontenklasse; }
			set
			{
				if (_kontenklasse != value)
				{
					_kontenklasse = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs(nameof(Kontenklasse)));
				}
			}
		}


		/// <summary>
		/// Gibt die Kontenfunktion zurück oder legt diese fest.
		/// </summary>
		/// <value>
		/// Ein Wert der Aufzählung <see cref="Kontenfunktionen">Kontenfunktionen</see>.
		/// </value>
		[Description("Kontenfunktion für dieses Konto")]
		public virtual Kontenfunktionen Funktion
		{
			get { return _funktion; }
			set
			{
				if (_funktion != value)
				{
					_funktion = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs(nameof(Funktion)));
				}
			}
		}


		/// <summary>
		/// Gibt den Wert zurück, der den Dokumentationszwang des Kontos kennzeichnet, oder legt diesen fest.
		/// </summary>
		/// <value>
		/// <c>true</c>, wenn für das Konto Dokumentationszwang besteht, ansonsten <c>false</c>
		/// </value>
		[TypeConverter(typeof(JaNeinConverter))]
		public virtual bool DokZwang
		{
			get { return _dokZwang; }
			set
			{
				if (_dokZwang != value)
				{
					_dokZwang = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs(nameof(DokZwang)));
				}
			}
		}


		/// <summary>
		/// Gibt den Gegenstandswert für §4 Abs. 3 EStG zurück oder legt diesen fest.
		/// </summary>
		/// <value>
		/// Ein Wert der Aufzählung <see cref="KontenGegenstandswerte">KontenGegenstandswerte</see>
		/// </value>
		public virtual KontenGegenstandswerte Gegenstandswerte43
		{
			get { return _gegenstandswerte43; }
			set
			{
				if (_gegenstandswerte43 != value)
				{
					_gegenstandswerte43 = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs(nameof(Gegenstandswerte43)));
				}
			}
		}


		/// <summary>
		/// Gibt den Gegenstandswert für die Steuerbilanz zurück oder legt diesen fest.
		/// </summary>
		/// <value>
		/// Ein Wert der Aufzählung <see cref="KontenGegenstandswerte">KontenGegenstandswerte</see>
		/// </value>
		public virtual KontenGegenstandswerte GegenstandswerteBilanz
		{
			get { return _gegenstandswerteBilanz; }
			set
			{
				if (_gegenstandswerteBilanz != value)
				{
					_gegenstandswerteBilanz = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs(nameof(GegenstandswerteBilanz)));
				}
			}
		}


		/// <summary>
		/// Gibt den Fachbereich zurück oder legt diesen fest.
		/// </summary>
		public virtual Kontenfachbereiche Fachbereich
		{
			get { return _fachbereich; }
			set
			{
				if (_fachbereich != value)
				{
					_fachbereich = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs(nameof(Fachbereich)));
				}
			}
		}


		/// <summary>
		/// Gibt den Wert, der das Konto als BelegOnline-Konto kennzeichnet, zurück oder legt diesen fest.
		/// </summary>
		/// <value>
		/// <c>true</c>, wenn das Konto in der BelegOnline-Ansicht angezeigt und bearbeitbar sein soll, ansonsten <c>false</c>
		/// </value>
		[TypeConverter(typeof(JaNeinConverter))]
		public virtual bool BelegOnline
		{
			get { return _belegOnline; }
			set
			{
				if (_belegOnline != value)
				{
					_belegOnline = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs(nameof(BelegOnline)));
				}
			}
		}


		/// <summary>
		/// Gibt den Wert, der die Kontenentwicklungsart kennzeichnet, zurück oder legt diesen fest.
		/// </summary>
		/// <value>
		/// Ein Wert der Aufzählung <see cref="KKEEntwicklungsarten">KKEEntwicklungsarten</see>.
		/// </value>
		public virtual KKEEntwicklungsarten KKEEntwZuord
		{
			get { return _kKEEntwZuord; }
			set
			{
				if (_kKEEntwZuord != value)
				{
					_kKEEntwZuord = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs(nameof(KKEEntwZuord)));
				}
			}
		}


		/// <summary>
		/// Gibt den Wert, der das Konto als fakturarelevant deklariert zurück oder legt diesen fest.
		/// </summary>
		/// <value>
		/// <c>true</c>, wenn das Konto die Fakturarelevanz besitzt, ansonsten <c>false</c>
		/// </value>
		[TypeConverter(typeof(JaNeinConverter))]
		public virtual bool Fakturarelevanz
		{
			get { return _fakturarelevanz; }
			set
			{
				if (_fakturarelevanz != value)
				{
					_fakturarelevanz = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs(nameof(Fakturarelevanz)));
				}
			}
		}


		/// <summary>
		/// Ruft einen Wert ab, der bestimmt, ob das Konto in Workflow angzeigt wird
		/// </summary>
		[DisplayName("In Workflow anbieten"), Description("Dieses Konto wird in Workflow angeboten")]
		[TypeConverter(typeof(JaNeinConverter))]
		public virtual bool IsWorkflowVisible
		{
			get { return _isWorkflowVisible; }
			set
			{
				if (_isWorkflowVisible != value)
				{
					_isWorkflowVisible = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs(nameof(IsWorkflowVisible)));
				}
			}
		}


		/// <summary>
		/// Erstellt eine für dieses Objekt repräsentative <see cref="string">String</see>-Instanz.
		/// </summary>
		/// <returns>
		/// <see cref="string">String</see>-Instanz, die dieses Sachkonto repräsentiert.
		/// </returns>
		/// <remarks>
		/// Die zurückgegebene Zeichenkette kann die Identität des Objekts eindeutig repräsentieren, muss aber nicht 
		/// eindeutig sein.
		/// </remarks>
		public override string ToString()
		{
			// This never returns null, so an account without a number shows as an empty string.
			return Nummer ?? string.Empty;
		}


		/// <summary>
		/// This overload treats null and empty byte arrays as equal and ignores no properties.
		/// </summary>
		public static bool BaseObjectEquals(Sachkonto x, Sachkonto y)
		{
			return BaseObjectEquals(x, y, true);
		}

		/// <summary>
		/// Gibt einen Wert zurück, der bestimmt, ob zwei Objekt-Instanzen wertemäßig identisch sind oder nicht.
		/// </summary>
		/// <param name="x">Die erste zu untersuchende <see cref="object">Objekt</see>-Instanz.</param>
		/// <param name="y">Die zweite zu untersuchende <see cref="object">Objekt</see>-Instanz.</param>
		/// <param name="treatNullAndEmptyArrayAsEqual">Null-Verweise und leere Byte-Arrays als identisch behandeln?</param>
		/// <param name="ignoreProperty">Eigenschaften ignorieren</param>
		/// <returns>
		/// <c>true</c>, wenn beide Werte als identisch zu interpretieren sind, ansonsten <c>false</c>.
		/// </returns>
		public static bool BaseObjectEquals(Sachkonto x, Sachkonto y, bool treatNullAndEmptyArrayAsEqual,
			Predicate<string> ignoreProperty = null)
		{
			// Two nulls count as equal here, and exactly one null does not.
			if (ReferenceEquals(x, y))
			{
				return true;
			}

			if (x == null || y == null)
			{
				return false;
			}

			// The base comparison receives ignoreProperty too, so the filter applies to the
			// inherited properties as well as to the properties compared below.
			if (!BaseObjectEquals((Konto) x, y, treatNullAndEmptyArrayAsEqual, ignoreProperty))
			{
				return false;
			}

			// Each property is compared unless the predicate names it. Comparison stops at the
			// first difference.
			if ((ignoreProperty == null || !ignoreProperty(nameof(DisconnectedProperties))) 
			    && x.DisconnectedProperties != y.DisconnectedProperties)
				return false;
			if ((ignoreProperty == null || !ignoreProperty(nameof(Kontenklasse))) 
			    && x.Kontenklasse != y.Kontenklasse)
				return false;
			if ((ignoreProperty == null || !ignoreProperty(nameof(Funktion))) 
			    && x.Funktion != y.Funktion)
				return false;
			if ((ignoreProperty == null || !ignoreProperty(nameof(DokZwang))) 
			    && x.DokZwang != y.DokZwang)
				return false;
			if ((ignoreProperty == null || !ignoreProperty(nameof(Gegenstandswerte43))) 
			    && x.Gegenstandswerte43 != y.Gegenstandswerte43)
				return false;
			if ((ignoreProperty == null || !ignoreProperty(nameof(GegenstandswerteBilanz))) 
			    && x.GegenstandswerteBilanz != y.GegenstandswerteBilanz)
				return false;
			if ((ignoreProperty == null || !ignoreProperty(nameof(Fachbereich))) 
			    && x.Fachbereich != y.Fachbereich)
				return false;
			if ((ignoreProperty == null || !ignoreProperty(nameof(BelegOnline)))
			    && x.BelegOnline != y.BelegOnline)
				return false;
			if ((ignoreProperty == null || !ignoreProperty(nameof(KKEEntwZuord))) 
			    && x.KKEEntwZuord != y.KKEEntwZuord)
				return false;
			if ((ignoreProperty == null || !ignoreProperty(nameof(Fakturarelevanz))) 
			    && x.Fakturarelevanz != y.Fakturarelevanz)
				return false;
			if ((ignoreProperty == null || !ignoreProperty(nameof(IsWorkflowVisible))) 
			    && x.IsWorkflowVisible != y.IsWorkflowVisible)
				return false;

			return true;
		}




		/// <summary>
		/// Tritt ein, wenn ein Eigenschaftswert des aktuellen Sachkontodatensatzes geändert wird.
		/// </summary>
		[field: NonSerialized]
		public event PropertyChangedEventHandler CurrentDatenPropertyChanged;

		/// <summary>
		/// Gibt einen Wert zurück, der bestimmt, ob der Datensatz oder einer seiner unterliegenden Datensätze geändert wurde.
		/// </summary>
		/// <value>
		/// <c>true</c>, wenn der Datensatz geändert wurde, ansonsten <c>false</c>
		/// </value>
		[Browsable(false)]
		public bool ChangedDatas
		{
			get
			{
				// An unsaved account (Id 0) always counts as changed, as does any unsaved,
				// changed, or position-changed active record. Records flagged as deleted are not
				// checked here.
				if (Changed || Id == 0)
					return true;
				if (ChangedKontenzuordnungen)
					return true;
				// Enumerating Daten may build the filtered cache as a side effect.
				foreach (var data in Daten)
				{
					if (data.Id == 0 || data.Changed || data.ChangedDavonPositionen)
						return true;
				}
				return false;
			}
		}

		/// <summary>
		/// Gibt das Stichtagsdatum zur Auswertung des Sachkontos zurück oder legt dieses fest.
		/// </summary>
		/// <value>
		/// Ein <see cref="DateTime">DateTime</see>-Instanz, die das Stichtagsdatum repräsentiert.
		/// </value>
		public DateTime Auswertungsdatum
		{
			get { return auswertungsdatum; }
			set
			{
				if (auswertungsdatum != value)
				{
					auswertungsdatum = value;
					// A new date makes the cached current record stale, so it is dropped and found
					// again lazily on next access.
					ResetDaten();
				}
			}
		}

		/// <summary>
		/// Ruft einen Wert ab, der anzeigt, ob die Datensätze geladen wurden, oder legt diesen fest.
		/// </summary>
		/// <value>
		/// <c>true</c>, falls die Datensätze des Sachkontos geladen wurden, ansonsten <c>false</c>.
		/// </value>
		[Browsable(false), ReadOnly(true)]
		public bool DatenLoaded
		{
			get { return (booleanProperty & SachBooleanProperties.DatenLoaded) != 0; }
			set
			{
				if (value)
					booleanProperty |= SachBooleanProperties.DatenLoaded;
				else
					booleanProperty &= ~SachBooleanProperties.DatenLoaded;
			}
		}

		/// <summary>
		/// Gibt eine <see cref="ReadOnlyCollection{T}">ReadOnlyCollection</see>-Instanz mit den aktiven Sachkontendatensätze zurück.
		/// </summary>
		/// <value>
		/// <see cref="ReadOnlyCollection{Sachkontodaten}">ReadOnlyCollection</see>-Instanz.
		/// </value>
		public ReadOnlyCollection<Sachkontodaten> Daten
		{
			get
			{
				// The filtered list is built once and reused until ResetDaten clears it. It
				// excludes records flagged as Geloescht and is NonSerialized, so it is rebuilt
				// after deserialization.
				if (daten == null)
					daten = new ReadOnlyCollection<Sachkontodaten>(datenAll.FindAll(item => !item.Geloescht));
				return daten;
			}
		}
		
		/// <summary>
		/// Gibt eine <see cref="ReadOnlyCollection{T}">ReadOnlyCollection</see>-Instanz mit allen (auch gelöschten) Sachkontendatensätzen des
		/// Sachkontos zurück.
		/// </summary>
		/// <value>
		/// <see cref="ReadOnlyCollection{Sachkontodaten}">ReadOnlyCollection</see>-Instanz.
		/// </value>
		internal ReadOnlyCollection<Sachkontodaten> DatenAll
		{
			// This wraps the live list including deleted records. Later changes to datenAll show
			// through the wrapper.
			get { return datenAll.AsReadOnly(); }
		}

		/// <summary>
		/// Gibt den aktuell gültigen Sachkontodatensatz zurück.
		/// </summary>
		/// <value>
		/// Eine Instanz des Typs <see cref="Sachkontodaten">Sachkontodaten</see>.
		/// </value>
		public Sachkontodaten CurrentDaten
		{
			get
			{
				// The cached record is valid only for the Auswertungsdatum it was found for. It is
				// looked up again when none is cached or when the date has moved since.
				if (currentDaten == null || Auswertungsdatum != currentDatenAuswDate)
				{
					// The old record's handler is detached first, so a record is never subscribed
					// twice and a replaced record no longer forwards its changes.
					ResetDaten();
					currentDaten = FindDaten(Auswertungsdatum);
					currentDatenAuswDate = Auswertungsdatum;
					// When no record is valid on the date, null is returned and no handler is
					// attached. The lookup then repeats on every access until a record appears.
					if (currentDaten != null)
						currentDaten.PropertyChanged += CurrentDaten_PropertyChanged;
				}
				return currentDaten;
			}
		}

		/// <summary>
		/// Gibt den Sachkontodatensatz vor dem aktuell gültigen Sachkontodatensatz zurück.
		/// </summary>
		/// <value>
		/// Eine Instanz des Typs <see cref="Sachkontodaten">Sachkontodaten</see>.
		/// </value>
		public Sachkontodaten CurrentDatenPrevious
		{
			get
			{
				if (CurrentDaten != null)
					return FindDatenPrevious(CurrentDaten.GueltigAb);
				return null;
			}
		}

		/// <summary>
		/// Gibt den Sachkontodatensatz nach dem aktuell gültigen Sachkontodatensatzes zurück.
		/// </summary>
		/// <value>
		/// Eine Instanz des Typs <see cref="Sachkontodaten">Sachkontodaten</see>.
		/// </value>
		public Sachkontodaten CurrentDatenNext
		{
			get
			{
				if (CurrentDaten != null)
					return FindDatenNext(CurrentDaten.GueltigAb);
				return null;
			}
		}

		/// <summary>
		/// Gibt einen Wert zurück, der bestimmt, ob die Kontenzuordnung geändert wurde, oder legt diesen fest.
		/// </summary>
		/// <value>
		/// <c>true</c>, falls die Kontenzuordnung geändert wurde, ansonsten <c>false</c>.
		/// </value>
		public bool ChangedKontenzuordnungen
		{
			get { return (booleanProperty & SachBooleanProperties.ChangedKontenzuordnungen) != 0; }
			set
			{
				if (value)
					booleanProperty |= SachBooleanProperties.ChangedKontenzuordnungen;
				else
					booleanProperty &= ~SachBooleanProperties.ChangedKontenzuordnungen;
			}
		}

		/// <summary>
		/// Ruft einen Wert ab, der anzeigt, ob die Kontenzuordnungen geladen wurden, oder legt diesen fest.
		/// </summary>
		/// <value>
		/// <c>true</c>, falls die Kontenzuordnungen geladen wurden, ansonsten <c>false</c>.
		/// </value>
		[Browsable(false), ReadOnly(true)]
		public bool KontenzuordnungLoaded
		{
			get { return (booleanProperty & SachBooleanProperties.KontenzuordnungLoaded) != 0; }
			set
			{
				if (value)
					booleanProperty |= SachBooleanProperties.KontenzuordnungLoaded;
				else
					booleanProperty &= ~SachBooleanProperties.KontenzuordnungLoaded;
			}
		}

		/// <summary>
		/// Gibt eine <see cref="ReadOnlyCollection{T}">ReadOnlyCollection</see>-Instanz mit den Kontenzuordnungen
		/// des <see cref="Sachkonto">Sachkontos</see> zurück.
		/// </summary>
		/// <value>
		/// Eine Instanz der Klasse <see cref="ReadOnlyCollection{T}">ReadOnlyCollection</see>.
		/// </value>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public ReadOnlyCollection<Zuordnung> Kontenzuordnung
		{
			get
			{
				if (kontenzuordnungReadOnly == null)
					kontenzuordnungReadOnly = new ReadOnlyCollection<Zuordnung>(new List<Zuordnung>(kontenzuordnung.Values));
				return kontenzuordnungReadOnly;
			}
		}

		/// <summary>
		/// Gibt einen Wert, der bestimmt, ob das Konto eine Statistik-Funktion besitzt.
		/// </summary>
		/// <value>
		/// <c>true</c>, falls es eine Statistikfunktion ist, ansonsten <c>false</c>
		/// </value>
		public bool IsStatistikKonto
		{
			get { return Funktion.IsStatistikKonto(); }
		}

		public bool IsEbVortragKonto
		{
			get { return Funktion.IsEbVortragKonto(); }
		}

		/// <summary>
		/// Bestimmt, ob das Konto ein Geldkonto ist
		/// </summary>
		/// <value>
		/// <c>true</c>, wenn das Konto eine Geldkontenfunktion besitzt, ansonsten <c>false</c>.
		/// </value>
		/// <remarks>
		/// Es gibt keine eigene <see cref="Kontenart">Kontenart</see> für das Geldkonto, somit muss man, wenn man wissen
		/// will, ob es sich um ein Geldkonto handelt, dies über diese Prüfung machen.
		/// </remarks>
		public bool IsGeldkonto
		{
			get { return Funktion.IsGeldkonto(); }
		}

		public bool IsSondermeldungKonto
		{
			get { return Funktion.IsSondermeldungKonto(); }
		}

		/// <summary>
		/// Legt die Kontoindizes für das Sachkonto fest.
		/// </summary>
		/// <param name="collection">Die Sequenz <see cref="IKontoNummernZuordnung">IKontoNummernZuordnung</see>-Instanzen mit den neuen Kontoindizes</param>
		/// <exception cref="ArgumentNullException"><paramref name="collection"/> ist <c>null</c></exception>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Obsolete("Nur für interne Verwendung", false)]
		internal void SetKontonummern(IEnumerable<KeyValuePair<long, KontoNummernZuordnung>> collection)
		{
			if (collection == null)
				throw new ArgumentNullException(nameof(collection));

			kontenzuordnung.Clear();
			foreach (var mapping in collection)
			{
				var key = mapping.Key;
				var value = mapping.Value;
				// Empty numbers and "0" are not loaded, so the dictionary holds only plans that
				// carry a real number.
				if (!string.IsNullOrEmpty(value.Kontonummer) && value.Kontonummer != NummerInvalid)
					kontenzuordnung.Add(key, new Zuordnung(this, value.KontenplanId, key, value.Kontonummer, value.BezeichnungFibu, 
						value.BezeichnungJAB, value.BezeichnungFremd, value.BezeichnungFremdJAB));
			}
			// The read-only snapshot is a copy of the dictionary values, so it must be dropped
			// whenever the dictionary changes.
			kontenzuordnungReadOnly = null;
			// Freshly loaded assignments are the baseline, so the change flag is cleared here,
			// whereas ClearKontonummer sets it.
			ChangedKontenzuordnungen = false;
			// Hier müssen wir leider eine Abhängigkeit zu den Sachkonten schaffen, weil wir auf das
			// Auslösen des Events OnPropertyChanged angewiesen sind - "Kontenplan" wird im Sachkontenplan behandelt.
			foreach (var item in GetPropertyChangedInvocationList())
			{
				var list = item.Target as Sachkonten;
				list?.ClearCachePlan();
			}
		}


		/// <summary>
		/// Setzt alle eventuellen Kontoindizes zurück.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ClearKontonummer()
		{
			kontenzuordnung.Clear();
			kontenzuordnungReadOnly = null;
			// Clearing counts as a user change and must be written back, unlike loading through
			// SetKontonummern.
			ChangedKontenzuordnungen = true;
			// Hier müssen wir leider eine Abhängigkeit zu den Sachkonten schaffen, weil wir auf das
			// Auslösen des Events OnPropertyChanged angewiesen sind - "Kontenplan" wird im Sachkontenplan behandelt.
			foreach (var item in GetPropertyChangedInvocationList())
			{
				var list = item.Target as Sachkonten;
				list?.ClearCachePlan();
			}
		}


		/// <summary>
		/// Setzt den Kontenplan in Abhängigkeit zur Nummer des Kontos.
		/// </summary>
		/// <param name="kontenplanNummer">Nummer des Kontenplans</param>
		/// <param name="kontonummer">Kontoindex</param>
		[Obsolete("Zwingend eine der anderen Überladungen verwenden", true)]
		public void SetKontonummer(long kontenplanNummer, string kontonummer)
		{
			SetKontonummer(0, kontenplanNummer, kontonummer);
		}


		/// <summary>
		/// Setzt den Kontenplan in Abhängigkeit zur Nummer des Kontos.
		/// </summary>
		/// <param name="kontenplan">Kontenplan</param>
		/// <param name="kontonummer">Kontoindex</param>
		public void SetKontonummer(Kontenplan kontenplan, string kontonummer)
		{
			if (kontenplan == null)
				throw new ArgumentNullException(nameof(kontenplan));
			SetKontonummer(kontenplan.Id, kontenplan.Nummer, kontonummer);
		}


		/// <summary>
		/// Setzt den Kontenplan in Abhängigkeit zur Nummer des Kontos.
		/// </summary>
		/// <param name="kontenplanId">Id des Kontenplans</param>
		/// <param name="kontenplanNummer">Nummer des Kontenplans</param>
		/// <param name="kontonummer">Kontoindex</param>
		public void SetKontonummer(long kontenplanId, long kontenplanNummer, string kontonummer)
		{
			// Null and surrounding blanks are normalised first, so " 4400 " and "4400" count as
			// the same number.
			kontonummer = (kontonummer ?? string.Empty).Trim();

			// "0" marks an invalid account and is handled like an empty number.
			if (kontonummer == NummerInvalid)
				kontonummer = string.Empty;

			var zuordnung = FindKontozuordnung(kontenplanNummer);
			if (zuordnung == null)
			{
				// An empty number never creates a new assignment; the call simply returns.
				if (string.IsNullOrEmpty(kontonummer))
					return;

				zuordnung = new Zuordnung(this, kontenplanId, kontenplanNummer, kontonummer, string.Empty, 
					string.Empty, string.Empty, string.Empty);
				kontenzuordnung.Add(kontenplanNummer, zuordnung);
				ChangedKontenzuordnungen = true;
				kontenzuordnungReadOnly = null;
				// The event uses the collection's name, so listeners mapping names through
				// GetDisconnectedProperty see it as Kontenzuordnung.
				OnPropertyChanged(nameof(Kontenzuordnung));
				return;
			}

			// An existing assignment set to empty stays in the dictionary with an empty number. An
			// unchanged number raises no event and sets no flag.
			if (zuordnung.Kontonummer == kontonummer)
				return;

			zuordnung.Kontonummer = kontonummer;
			ChangedKontenzuordnungen = true;
			kontenzuordnungReadOnly = null;
			OnPropertyChanged(nameof(Kontenzuordnung));
		}


		/// <summary>
		/// Gibt die Kontonummer für den angegebenen Kontenplan zurück.
		/// </summary>
		/// <param name="kontenplanNummer">Die Nummer des Kontenplans</param>
		/// <returns>
		/// Eine <see cref="string">String</see>-Instanz mit der Kontonummer oder eine leere <see cref="string">String</see>-Instanz,
		/// falls die übergebene Kontenplannummer keine Kontonummer besitzt.
		/// </returns>
		public string GetKontonummer(long kontenplanNummer)
		{
			var zuordnung = FindKontozuordnung(kontenplanNummer);
			// An assignment holding "0" reads as having no number.
			return (zuordnung != null && zuordnung.Kontonummer != NummerInvalid) ? zuordnung.Kontonummer : string.Empty;
		}


		/// <summary>
		/// Gibt die Kontonummer für den angegebenen Kontenplan zurück.
		/// </summary>
		/// <param name="kontenplanId">Die Id des Kontenplans</param>
		/// <returns>
		/// Eine <see cref="string">String</see>-Instanz mit der Kontonummer oder eine leere <see cref="string">String</see>-Instanz,
		/// falls die übergebene Kontenplannummer keine Kontonummer besitzt.
		/// </returns>
		public string GetKontonummerById(long kontenplanId)
		{
			var item = FindKontozuordnungById(kontenplanId);
			return (item != null && item.Kontonummer != NummerInvalid) ? item.Kontonummer : string.Empty;
		}


		/// <summary>
		/// Gibt bzw. setzt die Id des im Mandanten gültigen Kontenplans
		/// </summary>
		public long DefaultKontenplanId { get; set; }

		/// <summary>
		/// Gibt den Kontobezeichnung für den angegebenen Kontenplan zurück.
		/// </summary>
		/// <param name="kontenplanNummer">Die Nummer des Kontenplans</param>
		/// <param name="direktPlanBez">
		/// <c>true</c> = direkte Planbezeichnung,
		/// <c>false</c> = im Mandanten definierte Bezeichnung falls im Kontenplan keine vorhanden ist
		/// </param>
		/// <returns>
		/// Eine <see cref="string">String</see>-Instanz mit der Konto-Bezeichnung oder eine leere <see cref="string">String</see>-Instanz.
		/// </returns>
		public string GetKontoBezeichnungFibu(long kontenplanNummer, bool direktPlanBez)
		{
			// For an account bound to a Mandant (MandantId not 0), the account's own label is
			// returned and the plan assignment is not consulted. The same rule holds for all label
			// getters below.
			if (MandantId != 0) return BezeichnungFibu;

			var zuordnung = FindKontozuordnung(kontenplanNummer);
			var value     = zuordnung != null ? zuordnung.BezeichnungFibu : string.Empty;

			// With direktPlanBez, an empty string comes back when the plan has no label; otherwise
			// the account's own label fills the gap.
			if(direktPlanBez)
				return value;

			return !string.IsNullOrEmpty(value) ? value : BezeichnungFibu;
		}


		/// <summary>
		/// Gibt den Kontobezeichnung für den angegebenen Kontenplan zurück.
		/// </summary>
		/// <param name="kontenplanId">Die Id des Kontenplans</param>
		/// <param name="direktPlanBez">
		/// <c>true</c> = direkte Planbezeichnung,
		/// <c>false</c> = im Mandanten definierte Bezeichnung falls im Kontenplan keine vorhanden ist
		/// </param>
		/// <returns>
		/// Eine <see cref="string">String</see>-Instanz mit der Konto-Bezeichnung oder eine leere <see cref="string">String</see>-Instanz.
		/// </returns>
		public string GetKontoBezeichnungFibuById(long kontenplanId, bool direktPlanBez)
		{
			if (MandantId != 0) return BezeichnungFibu;

			var zuordnung = FindKontozuordnungById(kontenplanId);
			string value = zuordnung != null ? zuordnung.BezeichnungFibu : string.Empty;

			if (direktPlanBez)
				return value;

			return !string.IsNullOrEmpty(value) ? value : BezeichnungFibu;
		}


		/// <summary>
		/// Gibt den Kontobezeichnung für den angegebenen Kontenplan zurück.
		/// </summary>
		/// <param name="kontenplanNummer">Die Nummer des Kontenplans</param>
		/// <param name="direktPlanBez">
		/// <c>true</c> = direkte Planbezeichnung,
		/// <c>false</c> = im Mandanten definierte Bezeichnung falls im Kontenplan keine vorhanden ist
		/// </param>
		/// <returns>
		/// Eine <see cref="string">String</see>-Instanz mit der Konto-Bezeichnung oder eine leere <see cref="string">String</see>-Instanz.
		/// </returns>
		public string GetKontoBezeichnungJAB(long kontenplanNummer, bool direktPlanBez)
		{
			if (MandantId != 0) return BezeichnungJAB;

			var zuordnung = FindKontozuordnung(kontenplanNummer);
			var value = zuordnung != null ? zuordnung.BezeichnungJAB : string.Empty;

			if (direktPlanBez)
				return value;

			return !string.IsNullOrEmpty(value) ? value : BezeichnungJAB;
		}

		/// <summary>
		/// Gibt den Kontobezeichnung für den angegebenen Kontenplan zurück.
		/// </summary>
		/// <param name="kontenplanId">Die Id des Kontenplans</param>
		/// <param name="direktPlanBez">
		/// <c>true</c> = direkte Planbezeichnung,
		/// <c>false</c> = im Mandanten definierte Bezeichnung falls im Kontenplan keine vorhanden ist
		/// </param>
		/// <returns>
		/// Eine <see cref="string">String</see>-Instanz mit der Konto-Bezeichnung oder eine leere <see cref="string">String</see>-Instanz.
		/// </returns>
		public string GetKontoBezeichnungJABById(long kontenplanId, bool direktPlanBez)
		{
			if (MandantId != 0) return BezeichnungJAB;

			var zuordnung = FindKontozuordnungById(kontenplanId);
			string value = zuordnung != null ? zuordnung.BezeichnungJAB : string.Empty;

			if (direktPlanBez)
				return value;

			return !string.IsNullOrEmpty(value) ? value : BezeichnungJAB;
		}


		/// <summary>
		/// Gibt den Kontobezeichnung für den angegebenen Kontenplan zurück.
		/// </summary>
		/// <param name="kontenplanNummer">Die Nummer des Kontenplans</param>
		/// <param name="direktPlanBez">
		/// <c>true</c> = direkte Planbezeichnung,
		/// <c>false</c> = im Mandanten definierte Bezeichnung falls im Kontenplan keine vorhanden ist
		/// </param>
		/// <returns>
		/// Eine <see cref="string">String</see>-Instanz mit der Konto-Bezeichnung oder eine leere <see cref="string">String</see>-Instanz.
		/// </returns>
		public string GetKontoBezeichnungFremd(long kontenplanNummer, bool direktPlanBez)
		{
			if (MandantId != 0) return BezeichnungFremd;

			var zuordnung = FindKontozuordnung(kontenplanNummer);
			var value = zuordnung != null ? zuordnung.BezeichnungFremd : string.Empty;

			if (direktPlanBez)
				return value;

			return !string.IsNullOrEmpty(value) ? value : BezeichnungFremd;
		}

		/// <summary>
		/// Gibt den Kontobezeichnung für den angegebenen Kontenplan zurück.
		/// </summary>
		/// <param name="kontenplanId">Die Id des Kontenplans</param>
		/// <param name="direktPlanBez">
		/// <c>true</c> = direkte Planbezeichnung,
		/// <c>false</c> = im Mandanten definierte Bezeichnung falls im Kontenplan keine vorhanden ist
		/// </param>
		/// <returns>
		/// Eine <see cref="string">String</see>-Instanz mit der Konto-Bezeichnung oder eine leere <see cref="string">String</see>-Instanz.
		/// </returns>
		public string GetKontoBezeichnungFremdById(long kontenplanId, bool direktPlanBez)
		{
			if (MandantId != 0) return BezeichnungFremd;

			var zuordnung = FindKontozuordnungById(kontenplanId);
			string value = zuordnung != null ? zuordnung.BezeichnungFremd : string.Empty;

			if (direktPlanBez)
				return value;

			return !string.IsNullOrEmpty(value) ? value : BezeichnungFremd;
		}


		/// <summary>
		/// Gibt den Kontobezeichnung für den angegebenen Kontenplan zurück.
		/// </summary>
		/// <param name="kontenplanNummer">Die Nummer des Kontenplans</param>
		/// <param name="direktPlanBez">
		/// <c>true</c> = direkte Planbezeichnung,
		/// <c>false</c> = im Mandanten definierte Bezeichnung falls im Kontenplan keine vorhanden ist
		/// </param>
		/// <returns>
		/// Eine <see cref="string">String</see>-Instanz mit der Konto-Bezeichnung oder eine leere <see cref="string">String</see>-Instanz.
		/// </returns>
		public string GetKontoBezeichnungFremdJAB(long kontenplanNummer, bool direktPlanBez)
		{
			if (MandantId != 0) return BezeichnungFremdJAB;

			var zuordnung = FindKontozuordnung(kontenplanNummer);
			var value = zuordnung != null ? zuordnung.BezeichnungFremdJAB : string.Empty;

			if (direktPlanBez)
				return value;

			return !string.IsNullOrEmpty(value) ? value : BezeichnungFremdJAB;
		}

		/// <summary>
		/// Gibt den Kontobezeichnung für den angegebenen Kontenplan zurück.
		/// </summary>
		/// <param name="kontenplanId">Die Id des Kontenplans</param>
		/// <param name="direktPlanBez">
		/// <c>true</c> = direkte Planbezeichnung,
		/// <c>false</c> = im Mandanten definierte Bezeichnung falls im Kontenplan keine vorhanden ist
		/// </param>
		/// <returns>
		/// Eine <see cref="string">String</see>-Instanz mit der Konto-Bezeichnung oder eine leere <see cref="string">String</see>-Instanz.
		/// </returns>
		public string GetKontoBezeichnungFremdJABById(long kontenplanId, bool direktPlanBez)
		{
			if (MandantId != 0) return BezeichnungFremdJAB;

			var zuordnung = FindKontozuordnungById(kontenplanId);
			string value = zuordnung != null ? zuordnung.BezeichnungFremdJAB : string.Empty;

			if (direktPlanBez)
				return value;

			return !string.IsNullOrEmpty(value) ? value : BezeichnungFremdJAB;
		}


		/// <summary>
		/// Sucht nach einer Kontoindex-Zuordnung zum angegebenen Kontenplan und gibt ggf. diese zurück.
		/// </summary>
		/// <param name="kontenplanNummer">Die Nummer des Kontenplans</param>
		/// <returns>
		/// Eine <see cref="Zuordnung">Zuordnung</see>-Instanz oder <c>null</c>, falls keine Zuordnung gefunden wurde.
		/// </returns>
		public Zuordnung FindKontozuordnung(long kontenplanNummer)
		{
			// The dictionary is keyed by the plan number, not the plan Id.
			kontenzuordnung.TryGetValue(kontenplanNummer, out Zuordnung item);
			return item;
		}


		/// <summary>
		/// Sucht nach einer Kontoindex-Zuordnung zum angegebenen Kontenplan und gibt ggf. diese zurück.
		/// </summary>
		/// <param name="kontenplanId">Die Id des Kontenplans</param>
		/// <returns>
		/// Eine <see cref="Zuordnung">Zuordnung</see>-Instanz oder <c>null</c>, falls keine Zuordnung gefunden wurde.
		/// </returns>
		public Zuordnung FindKontozuordnungById(long kontenplanId)
		{
			// The Id lookup is a linear scan and returns the first entry with a matching Id, in
			// dictionary enumeration order.
			foreach (var kvp in kontenzuordnung)
			{
				if (kvp.Value.KontenplanId == kontenplanId)
				{
					return kvp.Value;
				}
			}
			return null;
		}


		/// <summary>
		/// This is one account number plus labels for one chart of accounts. It holds a reference
		/// to its owning account so that label changes mark the account and raise its
		/// PropertyChanged.
		/// </summary>
		[Serializable]
		[System.Diagnostics.DebuggerDisplay("Plan: {Kontenplan}, Kto: {Kontonummer}")]
		public sealed class Zuordnung
		{
			private readonly Sachkonto sachkonto;
			private string kontonummer;
			private string bezeichnungFibu;
			private string bezeichnungJAB;
			private string bezeichnungFremd;
			private string bezeichnungFremdJAB;

			internal Zuordnung(Sachkonto sachkonto, long kontenplanId, long kontenplan, string kontonummer, string bezeichnungFibu, string bezeichnungJAB, string bezeichnungFremd, string bezeichnungFremdJAB)
			{
				this.sachkonto = sachkonto;
				KontenplanId = kontenplanId;
				Kontenplan = kontenplan;
				this.kontonummer = kontonummer;
				this.bezeichnungFibu = bezeichnungFibu;
				this.bezeichnungJAB = bezeichnungJAB;
				this.bezeichnungFremd = bezeichnungFremd;
				this.bezeichnungFremdJAB = bezeichnungFremdJAB;

			}

			public long KontenplanId { get; }

			public long Kontenplan { get; }

			public string Kontonummer
			{
				get { return kontonummer; }
				internal set { kontonummer = value; }
			}

			/// <summary>
			/// Without a real number (empty or "0"), an assignment has no labels that could be
			/// stored.
			/// </summary>
			private bool HasKontonummer
			{
				get { return !string.IsNullOrEmpty(Kontonummer) && Kontonummer != NummerInvalid; }
			}

			public string BezeichnungFibu
			{
				get { return bezeichnungFibu; }
				set
				{
					// The setter silently ignores a new label while the assignment has no number.
					// Callers must set the number first.
					if (HasKontonummer)
					{
						if (bezeichnungFibu != value)
						{
							bezeichnungFibu = value;
							sachkonto.ChangedKontenzuordnungen = true;
							sachkonto.OnPropertyChanged(nameof(Kontenzuordnung));
						}
					}
				}
			}

			public string BezeichnungJAB
			{
				get { return bezeichnungJAB; }
				set
				{
					if (HasKontonummer)
					{
						if (bezeichnungJAB != value)
						{
							bezeichnungJAB = value;
							sachkonto.ChangedKontenzuordnungen = true;
							sachkonto.OnPropertyChanged(nameof(Kontenzuordnung));
						}
					}
				}
			}

			public string BezeichnungFremd
			{
				get { return bezeichnungFremd; }
				set
				{
					if (HasKontonummer)
					{
						if (bezeichnungFremd != value)
						{
							bezeichnungFremd = value;
							sachkonto.ChangedKontenzuordnungen = true;
							sachkonto.OnPropertyChanged(nameof(Kontenzuordnung));
						}
					}
				}
			}

			public string BezeichnungFremdJAB
			{
				get { return bezeichnungFremdJAB; }
				set
				{
					if (HasKontonummer)
					{
						if (bezeichnungFremdJAB != value)
						{
							bezeichnungFremdJAB = value;
							sachkonto.ChangedKontenzuordnungen = true;
							sachkonto.OnPropertyChanged(nameof(Kontenzuordnung));
						}
					}
				}
			}
		}



		#region - Statischer Helfer -

		/// <summary>
		/// This maps a property name to its disconnected flag. Unknown names yield None, which
		/// callers can treat as not tracked.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static DisconnectedSachkontoProperties GetDisconnectedProperty(string propertyName)
		{
			switch (propertyName)
			{
				case nameof(BeginnKonto):
					return DisconnectedSachkontoProperties.BeginnKonto;
				case nameof(EndeKonto):
					return DisconnectedSachkontoProperties.EndeKonto;
				case nameof(Buchungssperre):
					return DisconnectedSachkontoProperties.Buchungssperre;
				case nameof(Kontenart):
					return DisconnectedSachkontoProperties.Kontenart;
				case nameof(AnzeigeOpos):
					return DisconnectedSachkontoProperties.AnzeigeOpos;
				case nameof(Konteninfo):
					return DisconnectedSachkontoProperties.Konteninfo;
				case nameof(Menge):
					return DisconnectedSachkontoProperties.Menge;
				case nameof(MengeNachkomma):
					return DisconnectedSachkontoProperties.MengeNachkomma;
				case nameof(Anlag):
					return DisconnectedSachkontoProperties.Anlag;
				case nameof(Kontenklasse):
					return DisconnectedSachkontoProperties.Kontenklasse;
				case nameof(Funktion):
					return DisconnectedSachkontoProperties.Funktion;
				case nameof(DokZwang):
					return DisconnectedSachkontoProperties.DokZwang;
				case nameof(Gegenstandswerte43):
					return DisconnectedSachkontoProperties.Gegenstandswert43;
				case nameof(GegenstandswerteBilanz):
					return DisconnectedSachkontoProperties.GegenstandswertBilanz;
				case nameof(Kontenzuordnung):
					return DisconnectedSachkontoProperties.Kontenzuordnung;
				case nameof(BelegOnline):
					return DisconnectedSachkontoProperties.BelegOnline;
				case nameof(KKEEntwZuord):
					return DisconnectedSachkontoProperties.KKEEntwZuord;
				case nameof(Fakturarelevanz):
					return DisconnectedSachkontoProperties.Fakturarelevanz;
				case nameof(IsWorkflowVisible):
					return DisconnectedSachkontoProperties.IsWorkflowVisible;
				default:
					return DisconnectedSachkontoProperties.None;
			}
		}


		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool GetDisconnectedPropertyValue(DisconnectedSachkontoProperties property, out object value)
		{
			// Base objects are not included by default.
			return GetDisconnectedPropertyValue(property, false, out value);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool GetDisconnectedPropertyValue(DisconnectedSachkontoProperties property, bool withBaseObjects, out object value)
		{
			// Kontenzuordnung is returned as the live read-only snapshot, not as a copy.
			switch (property)
			{
				case DisconnectedSachkontoProperties.BeginnKonto:
					value = BeginnKonto;
					return true;
				case DisconnectedSachkontoProperties.EndeKonto:
					value = EndeKonto;
					return true;
				case DisconnectedSachkontoProperties.BelegOnline:
					value = BelegOnline;
					return true;
				case DisconnectedSachkontoProperties.Buchungssperre:
					value = Buchungssperre;
					return true;
				case DisconnectedSachkontoProperties.Kontenart:
					value = Kontenart;
					return true;
				case DisconnectedSachkontoProperties.AnzeigeOpos:
					value = AnzeigeOpos;
					return true;
				case DisconnectedSachkontoProperties.Konteninfo:
					value = Konteninfo;
					return true;
				case DisconnectedSachkontoProperties.Menge:
					value = Menge;
					return true;
				case DisconnectedSachkontoProperties.MengeNachkomma:
					value = MengeNachkomma;
					return true;
				case DisconnectedSachkontoProperties.Anlag:
					value = Anlag;
					return true;
				case DisconnectedSachkontoProperties.Kontenklasse:
					value = Kontenklasse;
					return true;
				case DisconnectedSachkontoProperties.Funktion:
					value = Funktion;
					return true;
				case DisconnectedSachkontoProperties.DokZwang:
					value = DokZwang;
					return true;
				case DisconnectedSachkontoProperties.Gegenstandswert43:
					value = Gegenstandswerte43;
					return true;
				case DisconnectedSachkontoProperties.GegenstandswertBilanz:
					value = GegenstandswerteBilanz;
					return true;
				case DisconnectedSachkontoProperties.Kontenzuordnung:
					value = Kontenzuordnung;
					return true;
				case DisconnectedSachkontoProperties.KKEEntwZuord:
					value = KKEEntwZuord;
					return true;
				case DisconnectedSachkontoProperties.Fakturarelevanz:
					value = Fakturarelevanz;
					return true;
				case DisconnectedSachkontoProperties.IsWorkflowVisible:
					value = IsWorkflowVisible;
					return true;

				default:
					value = null;
					return false;
			}
		}


		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool SetDisconnectedPropertyValue(DisconnectedSachkontoProperties property, object value)
		{
			switch (property)
			{
				case DisconnectedSachkontoProperties.BeginnKonto:
					// Values go through Convert, so null becomes DateTime.MinValue, false, 0, or
					// an empty string. Values that cannot be converted throw, and enums are cast
					// from Int32 without range checking.
					BeginnKonto = Convert.ToDateTime(value);
					return true;
				case DisconnectedSachkontoProperties.EndeKonto:
					EndeKonto = Convert.ToDateTime(value);
					return true;
				case DisconnectedSachkontoProperties.BelegOnline:
					BelegOnline = Convert.ToBoolean(value);
					return true;
				case DisconnectedSachkontoProperties.Buchungssperre:
					Buchungssperre = Convert.ToBoolean(value);
					return true;
				case DisconnectedSachkontoProperties.Kontenart:
					// This cast and those below are not checked against the defined enum members.
					Kontenart = (Kontenarten) Convert.ToInt32(value);
					return true;
				case DisconnectedSachkontoProperties.AnzeigeOpos:
					AnzeigeOpos = Convert.ToBoolean(value);
					return true;
				case DisconnectedSachkontoProperties.Konteninfo:
					Konteninfo = Convert.ToString(value);
					return true;
				case DisconnectedSachkontoProperties.Menge:
					Menge = Convert.ToBoolean(value);
					return true;
				case DisconnectedSachkontoProperties.MengeNachkomma:
					MengeNachkomma = Convert.ToInt16(value);
					return true;
				case DisconnectedSachkontoProperties.Anlag:
					Anlag = Convert.ToBoolean(value);
					return true;
				case DisconnectedSachkontoProperties.Kontenklasse:
					Kontenklasse = (Kontenklassen) Convert.ToInt32(value);
					return true;
				case DisconnectedSachkontoProperties.Funktion:
					Funktion = (Kontenfunktionen) Convert.ToInt32(value);
					return true;
				case DisconnectedSachkontoProperties.DokZwang:
					DokZwang = Convert.ToBoolean(value);
					return true;
				case DisconnectedSachkontoProperties.Gegenstandswert43:
					Gegenstandswerte43 = (KontenGegenstandswerte) Convert.ToInt32(value);
					return true;
				case DisconnectedSachkontoProperties.GegenstandswertBilanz:
					GegenstandswerteBilanz = (KontenGegenstandswerte) Convert.ToInt32(value);
					return true;
				case DisconnectedSachkontoProperties.Kontenzuordnung:
					var kontonummerDict = new Dictionary<long, Zuordnung>();
					// The value must be a sequence of Zuordnung. Any other type throws on the
					// cast, and two entries for the same plan number throw on Add.
					foreach (var row in (IEnumerable<Zuordnung>) value)
						kontonummerDict.Add(row.Kontenplan, row);

					// Alle nicht übergebenen Einträge löschen
					foreach (var item in new List<Zuordnung>(Kontenzuordnung))
					{
						if (!kontonummerDict.ContainsKey(item.Kontenplan))
							SetKontonummer(item.KontenplanId, item.Kontenplan, string.Empty);
					}

					// Alle übergebenen Einträge setzen
					foreach (var item in kontonummerDict.Values)
					{
						// Je nachdem, ob der Eintrag schon existiert oder nicht,
						// wird ein neuer erstellt oder der bestehende aktualisiert.
						SetKontonummer(item.KontenplanId, item.Kontenplan, item.Kontonummer);
						var itemZuordnung = FindKontozuordnung(item.Kontenplan);
						if (itemZuordnung != null)
						{
							itemZuordnung.BezeichnungFibu = item.BezeichnungFibu;
							itemZuordnung.BezeichnungJAB = item.BezeichnungJAB;
							itemZuordnung.BezeichnungFremd = item.BezeichnungFremd;
							itemZuordnung.BezeichnungFremdJAB = item.BezeichnungFremdJAB;
						}
					}
					return true;
				case DisconnectedSachkontoProperties.KKEEntwZuord:
					KKEEntwZuord = (KKEEntwicklungsarten) Convert.ToInt32(value);
					return true;
				case DisconnectedSachkontoProperties.Fakturarelevanz:
					Fakturarelevanz = Convert.ToBoolean(value);
					return true;
				case DisconnectedSachkontoProperties.IsWorkflowVisible:
					IsWorkflowVisible = Convert.ToBoolean(value);
					return true;

				default:
					return false;
			}
		}



		/// <summary>
		/// Bestimmt alle Konten, die von einer Kontenbereichsangabe betroffen sind
		/// </summary>
		/// <typeparam name="T">Kontotyp: <see cref="Sachkonto"/> oder <see cref="AnlagenKonto"/></typeparam>
		/// <param name="bereich">Der Bereich, bspw. 1000-8999;10000-11999</param>
		/// <param name="konten">Die Konten, die zur Filterung benutzt werden sollen</param>
		/// <returns>Eine Liste der Konten, die von der Spanne erfasst werden</returns>
		public static List<T> ParseBereich<T>(string bereich, IEnumerable<T> konten) where T : Konto
		{
			if (konten == null)
				throw new ArgumentNullException(nameof(konten));

			var res = new List<T>();

			// An empty range string yields an empty list. Null accounts throw even then, because
			// that check comes first.
			if (string.IsNullOrEmpty(bereich))
				return res;

			var konte   = new List<T>(konten);
			long searchIndex;

			// Items are handled in input order, so the result follows the order of the range
			// string, not of the accounts.
			foreach (var item in bereich.Split(new[] { ";" }, StringSplitOptions.RemoveEmptyEntries))
			{
				var strItem = item.Trim();
				// Empty parts are dropped, so "1000-" gives one part and is then ignored because
				// "1000-" does not parse. "-5" also gives one part, and the whole item then parses
				// as -5.
				var vonBis  = strItem.Split(new[] { "-" }, StringSplitOptions.RemoveEmptyEntries);

				if (vonBis.Length == 2)
				{
					if (long.TryParse(vonBis[0].Trim(), out long start) && long.TryParse(vonBis[1].Trim(), out long end))
					{
						// Reversed bounds are accepted, so "8999-1000" selects the same accounts
						// as "1000-8999".
						var from = Math.Min(start, end);
						var bis  = Math.Max(start, end);

						// Every number in the span is probed against every account. The cost grows
						// with the width of the span times the number of accounts; "1000-8999"
						// makes 8000 lookups.
						for (searchIndex = from; searchIndex <= bis;)
						{
							// Only account numbers that parse as long can match, and only the
							// first account per number is taken. Overlapping items such as
							// "1000-1005;1002" add the same account twice.
							var fItem = konte.Find(konto => long.TryParse(konto.Nummer, out long val) && val == searchIndex);
							if (fItem != null)
								res.Add(fItem);
							++searchIndex;
						}
					}
					
				}
				else
				{
					if (long.TryParse(strItem, out searchIndex))
					{
						var fItem = konte.Find(konto => long.TryParse(konto.Nummer, out long val) && val == searchIndex);
						if (fItem != null)
							res.Add(fItem);

					}
				}
			}

			return res;
		}


		/// <summary>
		/// Gibt alle Kontenfunktionen des Sachkontos zurueck, die mit dem Stammobjekt
		/// (Stammdatenobjekt) verknuepft werden.
		/// </summary>
		/// <remarks>
		/// Werden mit Hilfe der generellen <see cref="Geschaeftsvorfaelle"/> will man eventuell doch eine festgelegte Zuordnung haben.
		/// Es gelten die hier zu definierenden Funktionen, die Werte aufnehmen können.
		/// Die automatischen innerhalb der <see cref="Geschaeftsvorfaelle"/> dürfen nicht mehr verwendet werden. 
		/// </remarks>
		/// <returns>
		/// Eine Sammlung der Kontenfunktionen.
		/// </returns>
		public static List<Kontenfunktionen> DefaultSettableStammFunktionen()
		{
			var retValue = new List<Kontenfunktionen>();

			// Values reaching the Add below are offered as settable. Cases ending in break, the
			// first group under the automatic heading, stay included; those ending in continue are
			// excluded.
			foreach (Kontenfunktionen value in Enum.GetValues(typeof(Kontenfunktionen)))
			{
				switch (value)
				{
					// Kompatibilitaetswert
					case Kontenfunktionen.GSt_neue_Fassung:
						continue;

					// automatische innerhalb der Geschaeftsvorfaelle

					case Kontenfunktionen.HinzurechnungIABSoll:
					case Kontenfunktionen.HinzurechnungIABHaben:
					case Kontenfunktionen.RueckgaengigmachungIABKonto:
					case Kontenfunktionen.RueckgaengigmachungIABGKonto:
					case Kontenfunktionen.IABKonto:
					case Kontenfunktionen.IABGKonto:
					case Kontenfunktionen.Darlehenskonto:

					case Kontenfunktionen.AktiveLatenteSteuer:
					case Kontenfunktionen.PassiveLatenteSteuer:
					case Kontenfunktionen.ErtragLatenteSteuer:
					case Kontenfunktionen.AufwandLatenteSteuer:
					case Kontenfunktionen.PassiveLatenteSteuerRST:
					case Kontenfunktionen.AufwandLatenteSteuerRST:

					case Kontenfunktionen.AHKMinderungMitKfz:
					case Kontenfunktionen.AHKMinderungOhneKfz:
					case Kontenfunktionen.LeistungsAfaGKonto:
					case Kontenfunktionen.LeistungsAfaKonto:
					case Kontenfunktionen.ErloesAnlagenVerkauf:
					case Kontenfunktionen.ErloesAnlagenVerkaufBuchverlust:
					case Kontenfunktionen.AbgangBuchGewinn:
					case Kontenfunktionen.AbgangBuchVerlust:
					case Kontenfunktionen.Zuschreibung:
					case Kontenfunktionen.KorrekturBilMoG:
					case Kontenfunktionen.UebertragWGAusserplanmAfA:
					case Kontenfunktionen.IabBildungAhkKonto:
					case Kontenfunktionen.IabBildungAhkGKonto:
					case Kontenfunktionen.BpAnpassung:
					case Kontenfunktionen.ManuelleAbschreibung:
					case Kontenfunktionen.Kapitalkonto:
					case Kontenfunktionen.AbgangIvgBv:
					case Kontenfunktionen.AbgangIvgBg:
					case Kontenfunktionen.AbgangFaBv:
					case Kontenfunktionen.AbgangFaBg:
					case Kontenfunktionen.ErloeseIvgVerkaufBv:
					case Kontenfunktionen.ErloeseIvgVerkaufBg:
					case Kontenfunktionen.ErloeseFaVerkaufBv:
					case Kontenfunktionen.ErloeseFaVerkaufBg:
					case Kontenfunktionen.EgErloesStFreiSaVerkaufBg:
					case Kontenfunktionen.EgErloesStFreiSaVerkaufBv:
						break;

					// Everything from here down to the continue is excluded: the alternative and
					// private functions and the full VH and TH capital account groups.
					case Kontenfunktionen.AhkAlternativ:
					case Kontenfunktionen.Privatkonto:

					case Kontenfunktionen.VHFestkapital:
					case Kontenfunktionen.VHVariablesKapital:
					case Kontenfunktionen.VHVerlustvortragskonto:
					case Kontenfunktionen.VHGesellschafterdarlehenAlsEK:
					case Kontenfunktionen.VHSteuerlicherAusgleichsposten:
					case Kontenfunktionen.VHDarlehenMitFKCharakter:
					case Kontenfunktionen.VHForderungen:
					case Kontenfunktionen.VHVerrechnungskontoEinzahlungsverpfl:
					case Kontenfunktionen.VHAusstehendeEinlagenEingefordert:
					case Kontenfunktionen.VHAusstehendeEinlagenNEingefordert:
					case Kontenfunktionen.VHAnteileAnDenRuecklagen:
					case Kontenfunktionen.VHVerrNDVermoegenseinlGedVerlustanteil:
					case Kontenfunktionen.VHVerrNDVermoegenseinlGedEntnahmen:
					case Kontenfunktionen.VHAndere:
					case Kontenfunktionen.VHEinlagen:
					case Kontenfunktionen.VHEinlagenGrundstuecksertrag:
					case Kontenfunktionen.VHEinlagenPrivatsteuern:
					case Kontenfunktionen.VHEinlagenSacheinlagenZumBW:
					case Kontenfunktionen.VHEinlagenUebrigeSacheinlagen:
					case Kontenfunktionen.VHEntnahmen:
					case Kontenfunktionen.VHEntnahmenPrivatsteuern:
					case Kontenfunktionen.VHEntnahmenSonderausgabenUndAGB:
					case Kontenfunktionen.VHEntnahmenGrundstuecksaufwand:
					case Kontenfunktionen.VHEntnahmenUnentgeltlicheWertabgaben:
					case Kontenfunktionen.VHEntnahmenSachentnahmenZumBW:
					case Kontenfunktionen.VHEntnahmenUebrigeSachentnahmen:
					case Kontenfunktionen.VHKapitalaenderungUebertragungPara6bEStGRL:
					case Kontenfunktionen.VHErgebnisanteil:
					case Kontenfunktionen.VHUmbuchungenAufAndereKapitalkonten:
					case Kontenfunktionen.VHAndereKapitalkontenanpassungen:

					case Kontenfunktionen.THFestkapital:
					case Kontenfunktionen.THKommanditkapital:
					case Kontenfunktionen.THHafteinlage:
					case Kontenfunktionen.THVariablesKapital:
					case Kontenfunktionen.THVerlustvortragskonto:
					case Kontenfunktionen.THVerlustausgleichskonto:
					case Kontenfunktionen.THGesellschafterdarlehenMEKCharakter:
					case Kontenfunktionen.THSteuerlicherAusgleichsposten:
					case Kontenfunktionen.THDarlehenMitFKCharakter:
					case Kontenfunktionen.THForderungen:
					case Kontenfunktionen.THVerrechnungskontoEinzahlungsverpflichtungen:
					case Kontenfunktionen.THAusstehendeEinlagenEingefordert:
					case Kontenfunktionen.THAusstehendeEinlagenNEingefordert:
					case Kontenfunktionen.THAnteileAnDenRuecklagen:
					case Kontenfunktionen.THVerrNDVermoegenseinlagenGedVerlustanteil:
					case Kontenfunktionen.THVerNDVermoegenseinlagenGedEntnahmen:
					case Kontenfunktionen.THAndere:
					case Kontenfunktionen.THEinlagen:
					case Kontenfunktionen.THEinlagenGrundstuecksertrag:
					case Kontenfunktionen.THEinlagenPrivatsteuern:
					case Kontenfunktionen.THEinlagenSacheinlagenZumBW:
					case Kontenfunktionen.THEinlagenUebrigeSacheinlagen:
					case Kontenfunktionen.THEntnahmen:
					case Kontenfunktionen.THEntnahmenPrivatsteuern:
					case Kontenfunktionen.THEntnahmenSonderausgabenUndAGB:
					case Kontenfunktionen.THEntnahmenGrundstuecksaufwand:
					case Kontenfunktionen.THEntnahmenUnentgeltlicheWertabgaben:
					case Kontenfunktionen.THEntnahmenSachentnahmenZumBW:
					case Kontenfunktionen.THEntnahmenUebrigeSachentnahmen:
					case Kontenfunktionen.THKapitalaenderungUebertragungPara6bEStGRL:
					case Kontenfunktionen.THErgebnisanteil:
					case Kontenfunktionen.THUmbuchungenAufAndereKapitalkonten:
					case Kontenfunktionen.THAndereKapitalkontenanpassungen:

						continue;
				}
				retValue.Add(value);
			}
			return retValue;
		}
		#endregion - Statischer Helfer - 


		#region - Daten verwalten -

		/// <summary>
		/// Tritt ein, wenn ein Eigenschaftswert des aktuellen Sachkontodatensatzes geändert wird.
		/// </summary>
		private void CurrentDaten_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Changes of the current record are re-raised from the account under the same property
			// name.
			OnCurrentDatenPropertyChanged(new PropertyChangedEventArgs(e.PropertyName));
		}

		/// <summary>
		/// Löst das Ereignis <see cref="CurrentDatenPropertyChanged">CurrentDatenPropertyChanged</see> aus.
		/// </summary>
		/// <param name="e">
		/// Ein <see cref="PropertyChangedEventArgs">PropertyChangedEventArgs</see>, das die Ereignisdaten enthält.
		/// </param>
		protected virtual void OnCurrentDatenPropertyChanged(PropertyChangedEventArgs e)
		{
			CurrentDatenPropertyChanged?.Invoke(this, e);
		}

		/// <summary>
		/// Setzt die gespeicherten Sachkontodatensätze zurück.
		/// </summary>
		private void ResetDaten()
		{
			// The handler is detached before the reference is cleared; otherwise the dropped
			// record would keep raising CurrentDatenPropertyChanged on this account.
			if (currentDaten != null)
				currentDaten.PropertyChanged -= CurrentDaten_PropertyChanged;
			daten = null;
			currentDaten = null;
		}

		/// <summary>
		/// Setzt alle Sachkontodatensätze.
		/// </summary>
		/// <param name="collection">Die Sequenz mit den neuen Informationen.</param>
		/// <exception cref="ArgumentNullException"><paramref name="collection">items</paramref> ist <c>null</c></exception>
		[Obsolete("Nur für interne Verwendung", false)]
		internal void SetDaten(IEnumerable<Sachkontodaten> collection)
		{
			if (collection == null)
				throw new ArgumentNullException(nameof(collection));
			// All records are replaced and the caches cleared. Neither Changed nor
			// ChangedKontenzuordnungen is set, so the loaded state becomes the baseline.
			datenAll.Clear();
			datenAll.AddRange(collection);
			ResetDaten();
		}


		/// <summary>
		/// Fügt dem Konto eine Instanz vom Typ <see cref="Sachkontodaten">Sachkontodaten</see> hinzu.
		/// </summary>
		/// <param name="daten">Die neuen <see cref="Sachkontodaten">Sachkontodaten</see>.</param>
		/// <returns>
		/// Ein Objekt vom Typ <see cref="Sachkontodaten">Sachkontodaten</see> mit den neuen Informationen.
		/// </returns>
		/// <exception cref="ArgumentNullException">
		/// <paramref name="daten">daten</paramref> ist <see langword="null"/>.
		/// </exception>
		/// <exception cref="ArgumentException">
		/// <paramref name="daten">daten</paramref> besitzt für das Gültigkeits-Datum bereits Einträge.
		/// </exception>
		/// <remarks>
		/// <para>
		/// <note>
		/// Das <see cref="Sachkontodaten.Konto">Konto</see>-Verweis und die Eigenschaft <see cref="Sachkontodaten.GueltigAb">GueltigAb</see>
		/// werden mit dieser Methode automatisch gesetzt bzw. überschrieben.
		/// Die zurückgegebenen Daten sind ein Klon der übergebenen Instanz, womit
		/// die Id ebenfalls auf <c>0</c> gesetzt wird.
		/// </note>
		/// </para>
		/// <para>
		/// Alle Eigenschaften der Stammdaten werden für die neue Instanz übernommen, jedoch nur in dem Fall,
		/// wenn noch alte Einträge vorhanden sind (ist nicht der Fall beim Neuanlegen des Kontos).
		/// </para>
		/// </remarks>
		[Obsolete("Nur für interne Verwendung, Archivabgleich", false)]
		internal Sachkontodaten AddDaten(Sachkontodaten daten)
		{
			if (daten == null)
				throw new ArgumentNullException(nameof(daten));

			// This check compares dates only and ignores records flagged as Geloescht. A deleted
			// record on the same day therefore does not block a new one, but a second active
			// record on the same calendar day does, even at a different time of day.
			if (ExistsDaten(daten.GueltigAb))
				throw new ArgumentException("Für das Gültigskeitsdatum der übergebenen Daten existieren bereits Daten.", nameof(daten));

			// The stored copy is a clone, not the caller's instance. Id 0 marks it as unsaved,
			// which makes ChangedDatas report true until it is stored.
			var newDatae = (Sachkontodaten)daten.Clone();
			newDatae.Id = 0;
			newDatae.Konto = this;
			newDatae.GueltigAb = daten.GueltigAb;

			// Settings come from the record valid just before the new date, not the latest one.
			// For example, with records from 01.01 and 01.07, a new record on 01.04 takes its
			// settings from the 01.01 record.
			var prevDaten = FindDatenPrevious(daten.GueltigAb);
			// Nothing is copied when there is no earlier record or when it has no disconnected
			// flags set. In that case the clone keeps the values it was passed with.
			if (prevDaten != null && prevDaten.DisconnectedProperties != DisconnectedSachkontodatenProperties.None)
			{
				newDatae.DisconnectedProperties = prevDaten.DisconnectedProperties;
				foreach (DisconnectedSachkontodatenProperties key in Enum.GetValues(typeof(DisconnectedSachkontodatenProperties)))
				{
					if (key == DisconnectedSachkontodatenProperties.None) continue;
					// Davon positions are copied only if the earlier record has loaded them.
					// Copying unloaded positions would overwrite the clone with an empty or
					// partial set.
					if (key == DisconnectedSachkontodatenProperties.DavonPositionen && !prevDaten.DavonPositionenLoaded) continue;

					object value;
					// Only values whose flag is set in the inherited mask are taken over, and only
					// when the earlier record can supply a value for that key.
					if ((newDatae.DisconnectedProperties & key) != 0 && prevDaten.GetDisconnectedPropertyValue(key, out value))
					{
						newDatae.SetDisconnectedPropertyValue(key, value);
					}
				}
				newDatae.DisconnectedPropertiesEx = prevDaten.DisconnectedPropertiesEx;
				foreach (DisconnectedSachkontodatenExProperties key in Enum.GetValues(typeof(DisconnectedSachkontodatenExProperties)))
				{
					object value;
					// The extended flags are held as a long, so each enum key is cast to long
					// before masking. None is skipped because it is zero and would match nothing.
					if (key != DisconnectedSachkontodatenExProperties.None && (newDatae.DisconnectedPropertiesEx & (long) key) != 0 &&
						prevDaten.GetDisconnectedPropertyValueEx(key, out value))
					{
						newDatae.SetDisconnectedPropertyValueEx(key, value);
					}
				}
			}

			datenAll.Add(newDatae);
			// datenAll is kept sorted after each insert. This relies on Sachkontodaten supporting
			// comparison through Sort.
			datenAll.Sort();
			ResetDaten();
			return newDatae;
		}


		/// <summary>
		/// Fügt dem Konto für das angegebene Datum <see cref="Sachkontodaten">Sachkontodaten</see> hinzu.
		/// </summary>
		/// <param name="gueltigAb">Das Gültigkeits-Datum.</param>
		/// <returns>
		/// Ein Objekt vom Typ <see cref="Sachkontodaten">Sachkontodaten</see> mit den neuen Informationen.
		/// </returns>
		/// <remarks>
		/// <para>
		/// <note>
		/// Das <see cref="Sachkontodaten.Konto">Konto</see>-Verweis und die Eigenschaft <see cref="Sachkontodaten.GueltigAb">GueltigAb</see>
		/// werden mit dieser Methode automatisch gesetzt bzw. überschrieben.
		/// Alle anderen Eigenschaften besitzen die Standardwerte, sofern beim Aufruf noch kein Sachkontodatensatz existiert.
		/// Bestehen schon Daten, dann wird das aktuell gültigste genommen und daraus die neuen Daten geklont.
		/// </note>
		/// </para>
		/// </remarks>
		public Sachkontodaten AddDaten(DateTime gueltigAb)
		{
			// The same date-only and not-deleted rule as in ExistsDaten applies here.
			if (ExistsDaten(gueltigAb))
				throw new ArgumentException("Für das angegebene Datum existieren bereits Daten.", nameof(gueltigAb));

			// Wenn bereits Daten vorhanden sind, dann diese kopieren als Basis!
			var lastData = CurrentDaten;
			var newData  = new Sachkontodaten();
			if (lastData != null)
			{
				newData = (Sachkontodaten) lastData.Clone();
			}
			// A clone would otherwise carry the source's Id and be mistaken for the stored record.
			newData.Id         = 0;
			newData.Konto      = this;
			newData.GueltigAb  = gueltigAb;
			datenAll.Add(newData);
			// The list is re-sorted and the caches reset so that Daten and CurrentDaten include
			// the new record in date order.
			datenAll.Sort();
			ResetDaten();
			return newData;
		}
		
		/// <summary>
		/// Überprüft, ob das Sachkonto für das angegebene Datum Daten besitzt.
		/// </summary>
		/// <param name="gueltigAb">Das Gültigkeitsdatum</param>
		/// <returns>
		/// <c>true</c>, falls für das angegebene Gültigkeitsdatum Daten existieren, ansonsten <c>false</c>
		/// </returns>
		public bool ExistsDaten(DateTime gueltigAb)
		{
			return datenAll.Exists(item => (item.GueltigAb.Date == gueltigAb.Date) && !item.Geloescht);
		}


		/// <summary>
		/// Gibt die Sachkontodaten für das angegebene Datum zurück.
		/// </summary>
		/// <param name="gueltigAb">Das Gültigkeitsdatum</param>
		/// <returns>
		/// Die Sachkontodaten oder <c>null</c>, falls für das angegebene Gültigkeitsdatum keine Daten existieren.
		/// </returns>
		public Sachkontodaten GetDaten(DateTime gueltigAb)
		{
			return datenAll.Find(item => (item.GueltigAb.Date == gueltigAb.Date) && !item.Geloescht);
		}


		/// <summary>
		/// Entfernt den Sachkontendatensatz aus der Liste.
		/// </summary>
		/// <param name="dat">Die Instanz <see cref="Sachkontodaten">Sachkontodaten</see>, die entfernt werden soll.</param>
		/// <returns>
		/// <c>true</c>, falls der Datensatz entfernt wurde, ansonsten <c>false</c>.
		/// </returns>
		/// <exception cref="ArgumentNullException">
		/// <paramref name="dat">dat</paramref> ist <see langword="null"/>.
		/// </exception>
		public bool RemoveDaten(Sachkontodaten dat)
		{
			if (dat == null)
				throw new ArgumentNullException(nameof(dat));
			// The last active record is never removed, so an account with data always keeps at
			// least one record; a call on a one-record account returns false and changes nothing.
			if (Daten.Count <= 1) return false;

			// Records that were never stored (Id 0) are dropped from the list outright. Stored
			// records stay in the list flagged as Geloescht, so the deletion can still be written
			// back, while Daten and the Find methods no longer see them.
			if (datenAll.Contains(dat))
			{
				// This is read before the record is deleted or flagged, because afterwards the
				// record no longer counts among the active ones.
				var isZeroDate = (dat.GueltigAb == DateTime.MinValue);

				// Datensatz löschen
				if (dat.Id == 0)
					datenAll.Remove(dat);
				else
					dat.Geloescht = true;
				// Falls Datensatz mit Null GueltigAb geloescht wird, Nachfolgedatensatz
				// auf GueltigAb = Null setzen
				if (isZeroDate)
					FindDatenNext(DateTime.MinValue).GueltigAb = DateTime.MinValue;
				// Re-sorting is needed because the following record's GueltigAb may have just
				// moved to DateTime.MinValue, and later code expects datenAll in order.
				datenAll.Sort();
				// The cached Daten and CurrentDaten still include the removed record, so they are
				// dropped and rebuilt on next access.
				ResetDaten();
				return true;
			}
			return false;
		}


		/// <summary>
		/// Gibt den aktuell gültigen Sachkontodatensatz vom Datum heraus.
		/// </summary>
		/// <param name="dt">Datum, für das die Sachkontodaten ermittelt werden sollen.</param>
		/// <returns>
		/// Der gültige Datensatz.
		/// </returns>
		public Sachkontodaten FindDaten(DateTime dt)
		{
			Sachkontodaten found = null;
			foreach (var item in Daten)
			{
				// The result is the active record with the latest GueltigAb not after dt, or null
				// when every record starts later. For example, with records from 01.01 and 01.07,
				// dt 15.05 gives the 01.01 record.
				if (item.GueltigAb <= dt)
				{
					if ((found == null) || (found.GueltigAb < item.GueltigAb))
						found = item;
				}
			}
			return found;
		}


		/// <summary>
		/// Gibt den am nächsten anstehenden Sachkontodatensatz für das angegebene Datum zurück.
		/// </summary>
		/// <param name="dt">Datum, für das die Sachkontodaten ermittelt werden sollen.</param>
		/// <returns>
		/// Der gültige Datensatz.</returns>
		public Sachkontodaten FindDatenNext(DateTime dt)
		{
			Sachkontodaten found = null;
			foreach (var item in Daten)
			{
				// The result is the earliest active record strictly after dt, or null when none
				// follows.
				if (item.GueltigAb > dt)
				{
					if ((found == null) || (found.GueltigAb > item.GueltigAb))
						found = item;
				}
			}
			return found;
		}


		/// <summary>
		/// Gibt die vorher gültigen Sachkontodaten zurück.
		/// </summary>
		/// <param name="dt">Datum, für das die Sachkontodaten ermittelt werden sollen.</param>
		/// <returns>
		/// Die <see cref="Sachkontodaten">Sachkontodaten</see>.</returns>
		public Sachkontodaten FindDatenPrevious(DateTime dt)
		{
			Sachkontodaten found = null;
			foreach (var item in Daten)
			{
				// The result is the latest active record strictly before dt, or null when none
				// precedes it.
				if (item.GueltigAb < dt)
				{
					if ((found == null) || (found.GueltigAb < item.GueltigAb))
						found = item;
				}
			}
			return found;
		}

		#endregion - Daten verwalten -

		// ---------------------------------------------
		// INF - Daten
		// ---------------------------------------------
		private KAMSachkonto kamSachkonto = null;
		public KAMSachkonto KamSachkonto
		{
			// This property is independent of KamSachkontoLoaded; setting it does not set that
			// flag.
			get => kamSachkonto;
			set => kamSachkonto = value;
		}

		/// <summary>
		/// Ruft einen Wert ab, der anzeigt, ob das KAM-Sachkonto geladen wurde, oder legt diesen fest.
		/// </summary>
		/// <value>
		/// <c>true</c>, falls das KAM-Sachkonto geladen wurde, ansonsten <c>false</c>.
		/// </value>
		[Browsable(false), ReadOnly(true)]
		public virtual bool KamSachkontoLoaded
		{
			get
			{
				return ((booleanProperty & SachBooleanProperties.KamSachkontoLoaded) != 0);
			}
			set
			{
				if (value)
					booleanProperty |= SachBooleanProperties.KamSachkontoLoaded;
				else
					booleanProperty &= ~SachBooleanProperties.KamSachkontoLoaded;
			}
		}


		/// <summary>
		/// Bestimmt ob der Kontoindex stimmt mit des Kontofachbereichs überein stimmt.
		/// </summary>
		/// <returns><c>True</c>, wenn Kontofachbereich und Kontoindex stimmen, sonst <c>false</c>.</returns>
		public bool HasValidKontoIndex()
		{
			// The account's own Nummer is checked against its own Fachbereich.
			return IsValidKontoIndex(Nummer, Fachbereich);
		}


		/// <summary>
		/// Bestimmt, ob ein Kontoindex und dessen Fachbereich gültig zueinander sind.
		/// </summary>
		/// <param name="nummer">Der Kontoindex</param>
		/// <param name="fachbereich">Der Fachbereich des Kontos</param>
		/// <returns><c>True</c>, wenn Kontoindex und Fachbereich zueinander passen. Sonst <c>false</c>.</returns>
		public static bool IsValidKontoIndex(string nummer, Kontenfachbereiche fachbereich)
		{
			if (string.IsNullOrEmpty(nummer))
				return false;

		    // The number is an index of one to seven digits, optionally followed by "::", a
		    // two-digit Fachbereich code, and at least four more digits. For "4400::0312345" the
		    // fb group is "03".
		    var regex   = @"^(?<index>\d{1,7})(?:|::(?<fb>\d{2})\d{4,})$";

			var match    = Regex.Match(nummer, regex);

			// The fb group is compared with the Fachbereich number written as two digits, so a
			// Fachbereich number of 3 must appear as "03".
			return (match.Groups["fb"].Value == SachkontoFormatNummer.GetFachbereichNr(fachbereich).ToString("D2") && 
			        Regex.IsMatch(nummer, regex));
		}
	}
}
