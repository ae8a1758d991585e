namespace Vallalia.Rechnungswesen
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.ComponentModel;
	using Vallalia.ComponentModel;
	using Vallalia.Stamm;

	/// <summary>
	/// Auflistung der Konten, die aus dem Vadiumbestand nicht zugeordnet werden können 
	/// (kein Kontoart oder Kontoklasse) oder bei denen ein Verstoß gegen Konsolidierungsbedingungen besteht.</summary>
	public sealed class MissingZugeordnetCollection : IEnumerable<MissingZugeordnet>
	{
		#region private fields
		private readonly BindingListView<MissingZugeordnet> list;
		private readonly MissingProtokollList protokollListe;

		/// <summary>Die IndexNr als Schlüssel bezieht sich auf die (im Cache) aktuell vorhandenen Listeneinträge.</summary>
		private Dictionary<string, MissingZugeordnet> indexNrDictCache;
		/// <summary>Die KontoNr als Schlüssel bezieht sich auf die (im Cache) aktuell vorhandenen Listeneinträge.</summary>
		private Dictionary<long, MissingZugeordnet> kontoNrDictCache;

		/// <summary>Im Fall eines Mandanten ist der Wert immer größer als 0.</summary>
		private readonly long mandantId;
		/// <summary>Im Fall eines Mandanten ist der Wert immer Vallalia.ArchivKennzeichnen. gleich 0 (null).</summary>
		private readonly ArchivKennzeichnen archiv;
		private readonly Kontenplan kontenplan;
		private readonly Sachkonten sachkonten;
		private readonly ReadOnlyCollection<Vallalia.Stamm.Konto> vbKonten;

		private readonly SortedDictionary<int, Steuerschluessel> steuerschluessel;
		private readonly Dictionary<int, DavonPositionen> davonPositionen;

		/// <summary>Falls durch eine Modifizierung der VB Konten Sachkonten geändert wurden, sind sie hier in der Auflistung.</summary>
		private Dictionary<Sachkonto, DisconnectedSachkontoProperties> assignedChangedList;
		/// <summary>Falls VB Konten ohne zugeordnetes Sachkonto zugeordnet werden, sind sie hier in der Auflistung.</summary>
		private Dictionary<Sachkonto, MissingZugeordnet> assignedCreatedList;
		#endregion

		#region constructors/destructors

		/// <summary>
		/// Initializes a new instance of the <see cref="MissingZugeordnetCollection"/> class for internal use only.
		/// </summary>
		/// <param name="sachkonten">Die PG Sachkonten für einen Mandanten oder ein Archiv.</param>
		/// <exception cref="ArgumentNullException"><paramref name="sachkonten"/> is <b>null</b>.</exception>
		private MissingZugeordnetCollection(Sachkonten sachkonten)
		{
			if (sachkonten == null)
			{
				throw new ArgumentNullException("sachkonten");
			}

			this.list = new BindingListView<MissingZugeordnet>();
			// Every change to the list invalidates both lookup dictionaries, so lookups never see
			// removed or stale entries.
			this.list.ListChanged += new ListChangedEventHandler(this.list_ListChanged);
			this.protokollListe = new MissingProtokollList();

			this.sachkonten = sachkonten;
			// Changes to sachkonten also clear the caches, even though the caches are built only
			// from the list.
			this.sachkonten.ListChanged += new ListChangedEventHandler(this.sachkonten_ListChanged);
		}

		/// <summary>Das Cache muss gelöscht werden.</summary>
		private void sachkonten_ListChanged(object sender, ListChangedEventArgs e)
		{
			this.ClearCacheDictionaries();
		}

		/// <summary>Das Cache muss gelöscht werden.</summary>
		private void list_ListChanged(object sender, ListChangedEventArgs e)
		{
			this.ClearCacheDictionaries();
		}
		#endregion

		#region public constructors/destructors

		/// <summary>
		/// Initializes a new instance of the <see cref="MissingZugeordnetCollection"/> class.
		/// </summary>
		/// <param name="mandantId">Mandant.Id (muss angegeben werden, wenn kein Mandant, dann 0).</param>
		/// <param name="archiv">Archiv.Ordner (muss angegeben werden, wenn kein Archiv, dann <see cref="ArchivKennzeichnen.None"/>).</param>
		/// <param name="kontenplan">Der bestehende Kontenplan für die unten angegebenen PG Sachkonten.</param>
		/// <param name="sachkonten">Die PG Sachkonten für einen Mandanten oder ein Archiv.</param>
		/// <param name="vbKonten">Eine Liste von Konten aus dem VADIUM Bestand.</param>
		/// <param name="steuerschluessel">Die aktuellen Steuerschlüssel nach der Nummer sortiert.</param>
		/// <param name="davonPositionen">Die aktuellen Davonpositionen als Dictionary mit der Nummer als Key.</param>
		/// <exception cref="ArgumentException"><para>Beide (<paramref name="mandantId"/> und <paramref name="archiv"/>) angegeben.</para>
		/// <para>- oder -</para>
		/// <para>Kein (<paramref name="mandantId"/> und <paramref name="archiv"/>) angegeben.</para></exception>
		/// <exception cref="ArgumentNullException"><para><paramref name="sachkonten"/> is <b>null</b>.</para>
		/// <para>- oder -</para>
		/// <para><paramref name="vbKonten"/> is <b>null</b>.</para></exception>
		internal MissingZugeordnetCollection(long mandantId, ArchivKennzeichnen archiv, Kontenplan kontenplan, Sachkonten sachkonten, List<Vallalia.Stamm.Konto> vbKonten, SortedDictionary<int, Steuerschluessel> steuerschluessel, Dictionary<int, DavonPositionen> davonPositionen)
			: this(sachkonten)
		{
			// Exactly one of the two must be given: a mandant id other than 0, or an archive other
			// than Keines.
			if (mandantId == 0L && archiv == ArchivKennzeichnen.None)
			{
				throw new ArgumentException("Weder Mandant noch Archiv angegeben.");
			}
			if (mandantId != 0L && archiv != ArchivKennzeichnen.None)
			{
				throw new ArgumentException("Mandant und Archiv angegeben, es geht nur eines von beidem.");
			}
			if (kontenplan == null)
			{
				throw new ArgumentNullException("kontenplan");
			}
			if (vbKonten == null)
			{
				throw new ArgumentNullException("vbKonten");
			}

			this.mandantId = mandantId;
			this.archiv = archiv;
			this.kontenplan = kontenplan;
			// A read-only wrapper around the caller's list. Later changes the caller makes to that
			// list are still visible through it.
			this.vbKonten = vbKonten.AsReadOnly();
			this.steuerschluessel = steuerschluessel;
			this.davonPositionen = davonPositionen;
		}
		#endregion

		#region public properties

		/// <summary>
		/// Gets the number of items.
		/// </summary>
		public int Count
		{
			get { return this.list.Count; }
		}

		/// <summary>Gets the number of items for the rest automatic type.</summary>
		public int CountAutoBezeichnung
		{
			get
			{
				int count = 0;
				foreach (MissingZugeordnet mz in this)
				{
					if (mz.AutoType == MissingAutoTypes.Bezeichnung)
					{
						count += 1;
					}
				}
				return count;
			}
		}

		/// <summary>Gets the number of items for the plan automatic type.</summary>
		public int CountAutoKontenplan
		{
			get
			{
				int count = 0;
				foreach (MissingZugeordnet mz in this)
				{
					if (mz.AutoType == MissingAutoTypes.PlanAehnlich)
					{
						count += 1;
					}
				}
				return count;
			}
		}

		/// <summary>Gets the number of items for the numbers automatic type.</summary>
		public int CountAutoNummern
		{
			get
			{
				int count = 0;
				foreach (MissingZugeordnet mz in this)
				{
					// Both number-based types are counted together.
					if (mz.AutoType == MissingAutoTypes.HauptUnterkonto ||
						mz.AutoType == MissingAutoTypes.MehrStellen)
					{
						count += 1;
					}
				}
				return count;
			}
		}

		/// <summary>Gets the Kontenplan.</summary>
		public Kontenplan Kontenplan
		{
			get { return this.kontenplan; }
		}

		/// <summary>Gets the Mandant.Id.</summary>
		/// <remarks>Points to the mandant if greater than 0, otherwise Vallalia.ArchivKennzeichnen. gives the archiv.</remarks>
		public long MandantId
		{
			get { return this.mandantId; }
		}

		/// <summary>Gets the Archiv.Ordner.</summary>
		/// <remarks>Points to the archiv if the mandant is equal to 0, otherwise it is Vallalia.ArchivKennzeichnen. equal to Keines.</remarks>
		public ArchivKennzeichnen Archiv
		{
			get { return this.archiv; }
		}

		/// <summary>Gets the postgreSql sAchkonten.</summary>
		public Sachkonten Sachkonten
		{
			get { return this.sachkonten; }
		}

		/// <summary>Gets the backup sachkonten.</summary>
		public ReadOnlyCollection<Vallalia.Stamm.Konto> VbKonten
		{
			get { return this.vbKonten; }
		}

		/// <summary>Gets the backup sachkonten, where VbKonten.VbKonten is not in this collection.</summary>
		/// <returns>A sorted <see cref="List&lt;Konto&gt;"/>.</returns>
		public List<Vallalia.Stamm.Konto> VbKontenUnassigned
		{
			get
			{
				List<Vallalia.Stamm.Konto> list = new List<Vallalia.Stamm.Konto>();
				foreach (Vallalia.Stamm.Konto vbKonto in this.VbKonten)
				{
					// This is a linear search per legacy account, so it takes time proportional to
					// the number of legacy accounts times the number of entries.
					if (this.FindMissingVbKonto(vbKonto) == null)
					{
						list.Add(vbKonto);
					}
				}
				// Sorting uses the default comparison of Konto.
				list.Sort();
				return list;
			}
		}

		/// <summary>
		/// Gets the item inside collection at the given index.
		/// </summary>
		/// <returns>Item inside collection at the given index.</returns>
		public MissingZugeordnet this[int index]
		{
			get { return this.list[index]; }
		}

		/// <summary>Gets the protokoll auflistung of automatic handling with account numbers and names.</summary>
		public MissingProtokollList ProtokollListe
		{
			get { return this.protokollListe; }
		}
		#endregion

		#region internal methods

		/// <summary>
		/// Adds an item to the collection or does nothing if already present.
		/// </summary>
		/// <exception cref="ArgumentNullException"><paramref name="item"/> is <b>null</b>.</exception>
		/// <exception cref="ArgumentException">If index number already in list.</exception>
		internal void Add(MissingZugeordnet item)
		{
			if (item == null)
			{
				throw new ArgumentNullException("item");
			}
			// Duplicate index numbers are rejected, so each index number in the cache maps to
			// exactly one entry.
			if (this.FindMissingIndexNr(item.IndexNr) != null)
			{
				throw new ArgumentException("Ein Element mit der Indexnummer " + item.IndexNr + " befindet sich bereits in der Auflistung.");
			}

			this.list.Add(item);
		}

		/// <summary>Findet ein MissingZugeordnet-Element anhand der Indexnummer.</summary>
		/// <param name="indexNr">Indexnummer für ein nicht zugeordnetes Konto (Toleranzindex); kann nicht <b>null</b> sein.</param>
		/// <returns>Ein existierendes MissingZugeordnet-Element bzw. <b>null</b>, wenn nicht gefunden.</returns>
		internal MissingZugeordnet FindMissingIndexNr(string indexNr)
		{
			this.CheckCacheDictionaries();
			MissingZugeordnet retval;
			// TryGetValue throws when indexNr is null.
			this.indexNrDictCache.TryGetValue(indexNr, out retval);
			return retval;
		}

		/// <summary>Findet ein MissingZugeordnet-Element anhand der Kontonummer (Vadium Bestand).</summary>
		/// <returns>Ein existierendes MissingZugeordnet-Element bzw. <b>null</b>, wenn nicht gefunden.</returns>
		internal MissingZugeordnet FindMissingKontoNr(long kontoNr)
		{
			this.CheckCacheDictionaries();
			MissingZugeordnet retval;
			this.kontoNrDictCache.TryGetValue(kontoNr, out retval);
			return retval;
		}

		/// <summary>Findet die zugehörige Indexnummer.</summary>
		/// <param name="kontoNr">Kontonummer im OHNE Fall VbKonto, muss vorhanden sein in der Auflistung.</param>
		/// <returns>Indexnummer (Soll-/Kontonummer im neuen Mandanten).</returns>
		internal string FindIndexNr(long kontoNr)
		{
			// An account already in the chart takes precedence over a pending entry. String.Empty
			// means that neither was found.
			Sachkonto konto = this.sachkonten.FindKontoByPlan(this.kontenplan.Nummer, kontoNr.ToString());
			if (konto != null)
			{
				return konto.Nummer;
			}

			MissingZugeordnet missing = this.FindMissingKontoNr(kontoNr);
			if (missing != null)
			{
				return missing.IndexNr;
			}

			return string.Empty;
		}
		#endregion

		#region public methods

		/// <summary>Eine existierende Sachkonten-Element-Instanz anhand des VadiumBestand.Konto-Elementes holen.</summary>
		/// <returns>Ein existierendes MissingZugeordnet-Element bzw. <b>null</b>, wenn nicht gefunden.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="konto"/> is <b>null</b>.</exception>
		public MissingZugeordnet FindMissingPgKonto(Sachkonto konto)
		{
			if (konto == null)
			{
				throw new ArgumentNullException("konto");
			}

			return this.list.Find(
				delegate(MissingZugeordnet item)
				{
					// Compares by reference with ==, which may be overloaded.
					return item.ExistingKonto == konto;
				});
		}

		/// <summary>Eine existierende Sachkonten-Element-Instanz anhand des VadiumBestand.Konto-Elementes holen.</summary>
		/// <returns>Ein existierendes MissingZugeordnet-Element bzw. <b>null</b>, wenn nicht gefunden.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="konto"/> is <b>null</b>.</exception>
		public MissingZugeordnet FindMissingVbKonto(Vallalia.Stamm.Konto konto)
		{
			if (konto == null)
			{
				throw new ArgumentNullException("konto");
			}

			return this.list.Find(
				delegate(MissingZugeordnet item)
				{
					return item.VbKonto == konto;
				});
		}

		/// <summary>Determines whether this collection contains the specified item.</summary>
		/// <param name="item">Item to search for.</param>
		/// <returns><b>true</b> if item was found; otherwise, <b>false</b>.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="item"/> is <b>null</b>.</exception>
		public bool Contains(MissingZugeordnet item)
		{
			if (item == null)
			{
				throw new ArgumentNullException("item");
			}

			return this.list.Contains(item);
		}

		/// <summary>Prüft, ob eine Indexnummer existiert.</summary>
		/// <param name="indexNr">Indexnummer für ein nicht zugeordnetes Konto (Toleranzindex); kann nicht <b>null</b> sein.</param>
		/// <returns><b>true</b>, wenn eine Indexnummer existiert anhand des Indexnummer-Elements, sonst <b>false</b>.</returns>
		public bool ExistsIndexNr(string indexNr)
		{
			// Existiert in der Datenbank.
			if (this.sachkonten.FindKontoByIdxNr(indexNr) != null)
			{
				return true;
			}

			// Existiert noch nicht in der Datenbank.
			return this.FindMissingIndexNr(indexNr) != null;
		}
		#endregion

		#region private methods

		/// <summary>The PgKonto is changed, 
		/// the VbKonto is now assigned to the PgKonto,
		/// the affected Postgre Konto must be saved.</summary>
		/// <param name="indexNr">PostgreSQL Konto Indexnummer (von VbKonto.KontoNr). Kann neu oder existierend sein.</param>
		/// <param name="missingKonto">Ein VadiumBestand.Konto, muss existieren in dieser Auflistung. Darauf ist die Aktion.</param>
		/// <exception cref="ArgumentNullException"><paramref name="missingKonto"/> is <b>null</b>.</exception>
		/// <exception cref="ArgumentException"><para>Indexnummer must be a valid number greater 0.</para>
		/// <para>- oder -</para>
		/// <para>Ein VB Konto wurde angegeben, welches nicht zur Auflistung gehört.</para></exception>
		/// <remarks>Die Sachkonten List is not reset.</remarks>
		public void Assign(string indexNr, Vallalia.Stamm.Konto missingKonto)
		{
			// "0" and empty strings are rejected before the format check. The regular expression
			// returned by the check is not used.
			if (string.IsNullOrEmpty(indexNr) || indexNr == "0"
				|| !SachkontoFormatNummer.CheckFormatIndexnummer(null, indexNr, out string regularExpression))
			{
				throw new ArgumentException("Keine oder ungültige Indexnummer angegeben.", "indexNr");
			}
			if (missingKonto == null)
			{
				throw new ArgumentNullException("missingKonto");
			}
			// Only accounts from the legacy list given to the constructor can be assigned; the
			// check uses the list's Contains.
			if (!this.VbKonten.Contains(missingKonto))
			{
				throw new ArgumentException("Das angegebene VB Konto befindet sich nicht in der Auflistung der VB Konten.", "missingKonto");
			}

			// Falls bereits ein anderes Element diesem VbKonto zugeordnet war (falsche IndexNr eingegeben),
			// entziehe dem die Zuordnung.
			MissingZugeordnet mzAlt = this.FindMissingVbKonto(missingKonto);
			if (mzAlt != null)
			{
				this.RemoveAssigned(mzAlt);
			}

			// This lookup runs after RemoveAssigned has changed the list; the list change clears
			// the caches, so the lookup rebuilds them from the current entries.
			MissingZugeordnet mz = this.FindMissingIndexNr(indexNr);
			if (mz != null)
			{
				// MissingZugeordnet mit der angegebenen Indexnummer (entspricht Konto.Nummer im PostgreSql) gefunden.
				// Es wurde bereits (siehe Insert) eine Zuordnung für einen MissingZugeordnet eingegeben.

				if (mz.ExistingKonto != null)
				{
					// Die Zuordnung des zukünftigen Sachkontos muss reseted werden. Das Konto wird bei Wiederzuordnung
					// wieder nach den angegebenen Bedingungen geändert.
					this.RestoreAssigned(mz.ExistingKonto);
				}
				// The entry is reused with the same IndexNr and now points at the other legacy
				// account.
				mz.VbKonto = missingKonto;
			}
			else
			{
				// MissingZugeordnet mit der angegebenen Indexnummer ist noch im StammDb vorhanden.
				// Oder MissingZugeordnet mit der angegebenen Indexnummer (entspricht Konto.Nummer im PostgreSql)
				// ist nicht vorhanden.

				Sachkonto konto = this.sachkonten.FindKontoByIdxNr(indexNr);
				if (konto != null)
				{
					mz = new MissingZugeordnet(konto, missingKonto, MissingAutoTypes.Nutzer);
				}
				else
				{
					mz = new MissingZugeordnet(indexNr, missingKonto, MissingAutoTypes.Nutzer);
				}
				// Add throws if the index number is already in the list; the lookup above has just
				// shown that it is not.
				this.Add(mz);
			}

			// At this point mz is in the list and carries the new VbKonto, so Assign(mz) either
			// renumbers its existing account or creates a new one.
			this.Assign(mz);
			// Only this one account is linked here. It is passed even when it was not newly
			// created; AssignReferencedKonten skips any account that is not in
			// assignedCreatedList.
			this.AssignReferencedKonten(new Sachkonto[] { mz.ExistingKonto });
		}

		/// <summary>Konto setzen in MissingZugeordnet-Objekt, ggf. neu erstellen.</summary>
		/// <param name="mz"><see cref="MissingZugeordnet"/></param>
		/// <exception cref="ArgumentNullException"><paramref name="mz"/> is <b>null</b>.</exception>
		private void Assign(MissingZugeordnet mz)
		{
			if (mz == null)
			{
				throw new ArgumentNullException("mz");
			}

			if (this.assignedChangedList == null)
			{
				this.assignedChangedList = new Dictionary<Sachkonto, DisconnectedSachkontoProperties>();
			}
			if (this.assignedCreatedList == null)
			{
				this.assignedCreatedList = new Dictionary<Sachkonto, MissingZugeordnet>();
			}

			if (mz.ExistingKonto != null)
			{
				// Das Konto existiert bereits, es wird geändert.

				// Setzen KontoNr.
				mz.ExistingKonto.SetKontonummer(this.kontenplan, mz.VbKonto.Nummer.ToString());

				// Kopie der ursprünglichen Eigenschaften zur Rückgängigmachung bei nicht Zuordnung.
				this.assignedChangedList.Add(mz.ExistingKonto, mz.ExistingKonto.DisconnectedProperties);

				// Falls im Archiv (gibt es dort Konten, die geändert werden?)
				if (mz.ExistingKonto.ArchivKontoId > 0L)
				{
					// In neue Datenbank speichern.
					mz.ExistingKonto.DisconnectedProperties |= DisconnectedSachkontoProperties.Konto;
				}
			}
			else if (mz.ExistingKonto == null)
			{
				// Das Konto gibt es nicht, es muss neu erstellt werden.

				// Sachkonten initialisieren.
				Sachkonto konto = new Sachkonto();

				// Unbedingt als erste Handlung durchführen, damit die Validierung funktioniert.
				// An dieser Stelle Kontoinstanz im Kontenplan anmelden.
				konto.SetKontonummer(this.kontenplan, mz.VbKonto.Nummer.ToString());

				konto.MandantId = this.mandantId;
				konto.ArchivKz = this.archiv;
				konto.Nummer = mz.IndexNr;
				// The fachbereich comes from the first two digits of the second part of the index
				// number, and only if that part has more than two characters. For example, a part
				// "4711" gives 47; a part "47" is too short, and the fachbereich stays unchanged.
				if (SachkontoFormatNummer.GetIndexnummerNummern(konto.Nummer, out _, out string mcStr)
					&& mcStr?.Length > 2
					&& int.TryParse(mcStr.Substring(0, 2), out int mc)
					&& SachkontoFormatNummer.TryGetFachbereich(mc, out Kontenfachbereiche fb))
				{
					konto.Fachbereich = fb;
				}

				// AddDaten creates the data set that CurrentDaten uses below; every CurrentDaten
				// assignment depends on it.
				konto.AddDaten(DateTime.MinValue);
				konto.BeginnKonto = mz.VbKonto.BeginnKonto;
				konto.EndeKonto = mz.VbKonto.EndeKonto;
				konto.Buchungssperre = mz.VbKonto.Buchungssperre;
				konto.AnzeigeOpos = mz.VbKonto.OposFreigabe;
				konto.Konteninfo = mz.VbKonto.Konteninfo;
				konto.Kontenklasse = mz.VbKonto.Kontenklasse;
				konto.Gegenstandswerte43 = mz.VbKonto.Gegenstandswert43;
				konto.GegenstandswerteBilanz = mz.VbKonto.Gegenstandswert;
				konto.Kontenart = mz.VbKonto.KontoArt.PgKontenart;
				konto.Funktion = mz.VbKonto.KontoArt.PgFunktion;

				konto.CurrentDaten.BezeichnungFibu = BalanceIndex.ConvertBezeichnung(mz.VbKonto.BezeichnungFibu);
				konto.CurrentDaten.BezeichnungJAB = BalanceIndex.ConvertBezeichnung(mz.VbKonto.BezeichnungBilanz);
				konto.CurrentDaten.BezeichnungFremd = BalanceIndex.ConvertBezeichnung(mz.VbKonto.FremdBezeichnungFibu);
				konto.CurrentDaten.BezeichnungFremdJAB = BalanceIndex.ConvertBezeichnung(mz.VbKonto.FremdBezeichnungBilanz);
				// With no legacy assignment, the value is Kontenzuordnung.Undefiniert. Otherwise the
				// legacy value is cast directly to the enum.
				konto.CurrentDaten.BilanzGuv = mz.VbKonto.KontoZuordnungOrg != null ? (Kontenzuordnung)mz.VbKonto.KontoZuordnungOrg.ZuordnungPg : Kontenzuordnung.Undefiniert;
				konto.CurrentDaten.BilanzGuv43 = mz.VbKonto.KontoZuordnungOrg43 != null ? (Kontenzuordnung)mz.VbKonto.KontoZuordnungOrg43.ZuordnungPg : Kontenzuordnung.Undefiniert;
				konto.CurrentDaten.Jahreswechsel = mz.VbKonto.Jahreswechsel;
				konto.CurrentDaten.Privatkonto = mz.VbKonto.Privatkonto;
				konto.CurrentDaten.Steuerbereich = mz.VbKonto.Steuerbereich;
				konto.CurrentDaten.Abstimmen = mz.VbKonto.Abstimmen;
				konto.CurrentDaten.Selektion = mz.VbKonto.Selektion;
				konto.CurrentDaten.UmbKontoProzent = mz.VbKonto.UmbKontoProzent;
				konto.CurrentDaten.UmbKontoTyp = mz.VbKonto.UmbKontoTyp;

				// Tax key 0 means none. A number with no matching key in the dictionary is
				// skipped, and the account then has no tax key.
				if (mz.VbKonto.StSchlNrOrg > 0U && this.steuerschluessel.ContainsKey((int)mz.VbKonto.StSchlNrOrg))
				{
					konto.CurrentDaten.SteuerschluesselId = this.steuerschluessel[(int)mz.VbKonto.StSchlNrOrg].Id;
				}

				// The legacy field holds numbers separated by semicolons. The extra ";" still lets
				// a single number or an empty field be split. Empty parts, parts that are not
				// numbers and numbers that are not known are skipped, so "3; 7;;x" adds only
				// positions 3 and 7 if both exist.
				foreach (string strNr in (mz.VbKonto.DavonPositionen + ";").Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries))
				{
					if (int.TryParse(strNr.Trim(), out int dpNr) && this.davonPositionen.TryGetValue(dpNr, out DavonPositionen dp))
					{
						konto.CurrentDaten.AddDavonPosition(dp);
					}
				}

				// This is set before the account is added and recorded, so RestoreAssigned can
				// later find the entry through assignedCreatedList and set ExistingKonto back to
				// null.
				mz.ExistingKonto = konto;

				// Adding to sachkonten raises ListChanged, and that clears the lookup caches.
				this.sachkonten.Add(konto);
				this.assignedCreatedList.Add(konto, mz);
			}
		}

		/// <summary>Konteneinträge der Sachkonten aufsuchen (im STK oder vorher erstellt) und setzen, ggf. neue Konten erstellen.</summary>
		/// <exception cref="ArgumentNullException"><paramref name="sachkonten"/> is <b>null</b>.</exception>
		private void AssignReferencedKonten(IEnumerable<Sachkonto> kontenList)
		{
			// This guard can never fire, because the private constructor already rejects a null
			// sachkonten.
			if (this.sachkonten == null)
			{
				throw new ArgumentNullException("sachkonten");
			}

			foreach (Sachkonto konto in kontenList)
			{
				// Only accounts created in this run get links. Each linked account is looked up in
				// the chart by its legacy number. A number of 0 or less, or one that is not found,
				// leaves that link unchanged.
				if (this.assignedCreatedList.TryGetValue(konto, out MissingZugeordnet mz))
				{
					// Only in case of assigned.
					Sachkonto referenced;

					if (mz.VbKonto.UnterkontoVon > 0)
					{
						referenced = this.sachkonten.FindKontoByPlan(this.kontenplan.Nummer, mz.VbKonto.UnterkontoVon.ToString());
						if (referenced != null)
						{
							konto.CurrentDaten.HauptKonto = referenced;
						}
					}

					if (mz.VbKonto.KonsoKonto > 0)
					{
						referenced = this.sachkonten.FindKontoByPlan(this.kontenplan.Nummer, mz.VbKonto.KonsoKonto.ToString());
						if (referenced != null)
						{
							konto.CurrentDaten.KonsoKonto = referenced;
						}
					}

					if (mz.VbKonto.EbKonto > 0)
					{
						referenced = this.sachkonten.FindKontoByPlan(this.kontenplan.Nummer, mz.VbKonto.EbKonto.ToString());
						if (referenced != null)
						{
							konto.CurrentDaten.EbKonto = referenced;
						}
					}

					if (mz.VbKonto.KontoAutoUmb > 0)
					{
						referenced = this.sachkonten.FindKontoByPlan(this.kontenplan.Nummer, mz.VbKonto.KontoAutoUmb.ToString());
						if (referenced != null)
						{
							konto.CurrentDaten.KontoAutoUmb = referenced;
						}
					}

					if (mz.VbKonto.KontolfdAfa > 0)
					{
						referenced = this.sachkonten.FindKontoByPlan(this.kontenplan.Nummer, mz.VbKonto.KontolfdAfa.ToString());
						if (referenced != null)
						{
							konto.CurrentDaten.KontoLfdAfA = referenced;
						}
					}

					if (mz.VbKonto.KontoSonderAfa > 0)
					{
						referenced = this.sachkonten.FindKontoByPlan(this.kontenplan.Nummer, mz.VbKonto.KontoSonderAfa.ToString());
						if (referenced != null)
						{
							konto.CurrentDaten.KontoSonderAfA = referenced;
						}
					}

					if (mz.VbKonto.KontoFoerdermittel > 0)
					{
						referenced = this.sachkonten.FindKontoByPlan(this.kontenplan.Nummer, mz.VbKonto.KontoFoerdermittel.ToString());
						if (referenced != null)
						{
							konto.CurrentDaten.KontoFoerdermittel = referenced;
						}
					}

					if (mz.VbKonto.Interimskonto > 0)
					{
						referenced = this.sachkonten.FindKontoByPlan(this.kontenplan.Nummer, mz.VbKonto.Interimskonto.ToString());
						if (referenced != null)
						{
							konto.CurrentDaten.Interimskonto = referenced;
						}
					}

					if (mz.VbKonto.UmbKonto > 0)
					{
						referenced = this.sachkonten.FindKontoByPlan(this.kontenplan.Nummer, mz.VbKonto.UmbKonto.ToString());
						if (referenced != null)
						{
							konto.CurrentDaten.UmbKonto = referenced;
						}
					}
				}
			}
		}

		/// <summary>Assign all missing konten.</summary>
		public void AssignMissing()
		{
			// rückgängig machen aller Änderungen.
			this.RestoreAssigned();

			// Kopie der ursprünglichen Eigenschaften zur Rückgängigmachung bei nicht Zuordnung.
			this.assignedChangedList = new Dictionary<Sachkonto, DisconnectedSachkontoProperties>();
			// Both dictionaries must exist before the loop, because Assign(item) adds to one of
			// them for every item; they start empty so that only this run's changes can be undone.
			this.assignedCreatedList = new Dictionary<Sachkonto, MissingZugeordnet>();

			foreach (MissingZugeordnet item in this)
			{
				this.Assign(item);
			}

			// Linked accounts are resolved only after every item has been assigned, so that a new
			// account can reference another account created in the same run. Only newly created
			// accounts are passed; changed existing accounts keep their links.
			this.AssignReferencedKonten(this.assignedCreatedList.Keys);
		}

		/// <summary>Die Zuordnung rückängig mach, ohne die Daten zu verändern.</summary>
		/// <exception cref="ArgumentNullException"><paramref name="missing"/> is <b>null</b>.</exception>
		/// <returns><b>true</b> wenn das Element vorher vorhanden war und entfernt werden konnte, sonst <b>false</b>.</returns>
		/// <remarks>Die Sachkonten List is not reset.</remarks>
		public bool RemoveAssigned(MissingZugeordnet missing)
		{
			if (missing == null)
			{
				throw new ArgumentNullException("missing");
			}

			// The account is restored only if the entry was really in the list. A false return
			// means nothing was changed.
			if (this.list.Remove(missing))
			{
				if (missing.ExistingKonto != null)
				{
					// For a newly created account this also removes it from sachkonten and sets
					// the entry's ExistingKonto to null.
					this.RestoreAssigned(missing.ExistingKonto);
				}
				return true;
			}
			return false;
		}

		/// <summary>Die Zuordnung rückängig mach, ohne die Daten zu verändern.</summary>
		/// <exception cref="ArgumentNullException"><paramref name="konto"/> is <b>null</b>.</exception>
		/// <remarks>Die Sachkonten List is not reset.</remarks>
		private void RestoreAssigned(Sachkonto konto)
		{
			if (konto == null)
			{
				throw new ArgumentNullException("konto");
			}

			// Aktion Sachkonto ändern.
			// Rückgängig machen aller Änderungen, falls das Konto geändert wurde.
			if (this.assignedChangedList != null && this.assignedChangedList.ContainsKey(konto))
			{
				// Wichtig mit Parameter String.Empty, da null die validierung verhindert.
				konto.SetKontonummer(this.kontenplan, string.Empty);
				konto.DisconnectedProperties = this.assignedChangedList[konto];

				this.assignedChangedList.Remove(konto);
			}

			// Aktion Sachkonto neu erstellen.
			// Rückgängig machen aller Änderungen, falls das Konto neu erstellt wurde.
			if (this.assignedCreatedList != null && this.assignedCreatedList.ContainsKey(konto))
			{
				// The entry is cut off first so it can be created again. Removing the account from
				// sachkonten also clears the caches.
				this.assignedCreatedList[konto].ExistingKonto = null;

				this.sachkonten.Remove(konto);
				this.assignedCreatedList.Remove(konto);
			}
		}

		/// <summary>Alle Zuordnungen werden rückgängig gemacht.</summary>
		/// <remarks>Die Sachkonten List is not reset.</remarks>
		public void RestoreAssigned()
		{
			// Falls in einem vorigen Durchlauf automatisch zugeordnet wurde,
			// wird die Zuordnung rückgängig gemacht.
			if (this.assignedChangedList != null)
			{
				// The keys are copied into a new list first, because RestoreAssigned(konto)
				// removes each key from the dictionary, and enumerating a dictionary while
				// removing from it throws.
				foreach (Sachkonto konto in new List<Sachkonto>(this.assignedChangedList.Keys))
				{
					this.RestoreAssigned(konto);
				}
				this.assignedChangedList = null;
			}

			// Falls in einem vorigen Durchlauf Konten erstellt wurden,
			// wird die Zuordnung rückgängig gemacht.
			if (this.assignedCreatedList != null)
			{
				// Copied for the same reason as above: each call removes its key from
				// assignedCreatedList.
				foreach (Sachkonto konto in new List<Sachkonto>(this.assignedCreatedList.Keys))
				{
					this.RestoreAssigned(konto);
				}
				this.assignedCreatedList = null;
			}
		}
		#endregion

		#region cache methods

		/// <summary>
		/// Checks the cache dictionaries and refills if needed.
		/// </summary>
		private void CheckCacheDictionaries()
		{
			// The caches are rebuilt lazily. Any change to the list or to sachkonten sets them to
			// null through the ListChanged handlers.
			if (this.indexNrDictCache != null && this.kontoNrDictCache != null)
			{
				return;
			}

			this.indexNrDictCache = new Dictionary<string, MissingZugeordnet>(this.Count);
			this.kontoNrDictCache = new Dictionary<long, MissingZugeordnet>(this.Count);

			foreach (MissingZugeordnet item in this)
			{
				// Add throws on a duplicate IndexNr or KontoNr. The Add method prevents duplicate
				// index numbers, but it does not check KontoNr.
				this.indexNrDictCache.Add(item.IndexNr, item);
				this.kontoNrDictCache.Add(item.KontoNr, item);
			}
		}

		/// <summary>
		/// Clears the cache dictionaries.
		/// </summary>
		private void ClearCacheDictionaries()
		{
			this.indexNrDictCache = null;
			this.kontoNrDictCache = null;
		}
		#endregion

		#region IEnumerable<MissingZugeordnet> Members

		/// <summary>
		/// Gets the enumerator.
		/// </summary>
		/// <returns>A <see cref="IEnumerator{T}"/>.</returns>
		public IEnumerator<MissingZugeordnet> GetEnumerator()
		{
			return this.list.GetEnumerator();
		}
		#endregion

		#region IEnumerable Members

		/// <summary>
		/// Gets the enumerator.
		/// </summary>
		/// <returns>A <see cref="IEnumerator"/>.</returns>
		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.list.GetEnumerator();
		}
		#endregion
	}

	/// <summary>Die Auflistung einer Historie der Änderung der nicht zugeordneten Konten.</summary>
	public sealed class MissingProtokollList
	{
		/// <summary>VB Key(KontoNr), Dictionary(PG Konto.Id). Sortierter Verlauf (VB-Nr) der Konteneinträge.</summary>
		private readonly SortedDictionary<ulong, Dictionary<long, MissingProtokoll>> list;

		/// <summary>
		/// Initializes a new instance of the <see cref="MissingProtokollList"/> class.
		/// </summary>
		internal MissingProtokollList()
		{
			this.list = new SortedDictionary<ulong, Dictionary<long, MissingProtokoll>>();
		}

		/// <summary>Gets all protokoll entries available for the account.</summary>
		/// <param name="vbKtoNr">VB Kontonummer als Key.</param>
		/// <returns>Die Protokolleinträge zum VB Konto.</returns>
		public IEnumerable<MissingProtokoll> this[ulong vbKtoNr]
		{
			get
			{
				if (this.list.TryGetValue(vbKtoNr, out Dictionary<long, MissingProtokoll> pgDikt))
				{
					return pgDikt.Values;
				}
				// An unknown legacy number gives an empty sequence rather than null.
				return Array.Empty<MissingProtokoll>();
			}
		}

		/// <summary>Gets the specified protokoll entry for the account.</summary>
		/// <param name="vbKtoNr">VB Kontonummer als Key.</param>
		/// <param name="pgKtoId">PG Konto.Id als Key.</param>
		/// <returns>MissingProtokoll.</returns>
		public MissingProtokoll this[ulong vbKtoNr, long pgKtoId]
		{
			get
			{
				MissingProtokoll protokoll = null;
				if (this.list.TryGetValue(vbKtoNr, out Dictionary<long, MissingProtokoll> pgDikt))
				{
					pgDikt.TryGetValue(pgKtoId, out protokoll);
				}
				return protokoll;
			}
		}

		/// <summary>
		/// Create a new instance of the <see cref="MissingProtokoll"/> class. Add to auflistung.
		/// </summary>
		/// <exception cref="ArgumentNullException"><paramref name="vbKonto"/> is <b>null</b>.</exception>
		/// <exception cref="ArgumentNullException"><paramref name="pgKonto"/> is <b>null</b>.</exception>
		/// <exception cref="InvalidOperationException">Für das angegebene Postgre Konto zum angegebenem VB Konto existiert bereits ein Protokolleintrag.</exception>
		/// <returns>Eine neue, in der Auflistung enthaltene <see cref="MissingProtokoll"/> Instanz.</returns>
		public MissingProtokoll CreateProtokoll(Vallalia.Stamm.Konto vbKonto, Sachkonto pgKonto)
		{
			if (vbKonto == null)
			{
				throw new ArgumentNullException("vbKonto");
			}
			if (pgKonto == null)
			{
				throw new ArgumentNullException("pgKonto");
			}

			// Log entries are grouped by legacy number, with at most one entry per current account
			// Id; a second entry for the same pair throws.
			if (!this.list.TryGetValue(vbKonto.Nummer, out Dictionary<long, MissingProtokoll> pgDikt))
			{
				pgDikt = new Dictionary<long, MissingProtokoll>();
				this.list.Add(vbKonto.Nummer, pgDikt);
			}

			if (pgDikt.ContainsKey(pgKonto.Id))
			{
				throw new InvalidOperationException("Für das angegebene Postgre Konto zum angegebenem VB Konto existiert bereits ein Protokolleintrag.");
			}

			MissingProtokoll protokoll = new MissingProtokoll(pgKonto);
			pgDikt.Add(pgKonto.Id, protokoll);
			return protokoll;
		}

		/// <summary>Remove all items for key from auflistung.</summary>
		/// <param name="vbKtoNr">Hauptkonto.Nummer.</param>
		/// <returns><b>true</b> if succesfull remove, otherwise <b>false</b>.</returns>
		public bool ClearProtokoll(ulong vbKtoNr)
		{
			// Removes every entry for this legacy number; returns false if there were none.
			return this.list.Remove(vbKtoNr);
		}
	}

	/// <summary>Die Histrie der Änderung der nicht zugeordneten Konten.</summary>
	public sealed class MissingProtokoll
	{
		private readonly Sachkonto sachkonto;
		private MissingAutoTypes autoTypes;
		private string text;

		/// <summary>
		/// Initializes a new instance of the <see cref="MissingProtokoll"/> class.
		/// </summary>
		/// <exception cref="ArgumentNullException"><paramref name="sachkonto"/> is <b>null</b>.</exception>
		internal MissingProtokoll(Sachkonto sachkonto)
		{
			if (sachkonto == null)
			{
				throw new ArgumentNullException("sachkonto");
			}

			this.sachkonto = sachkonto;
		}

		/// <summary>Gets the postgreSql sachkonto. Read only.</summary>
		public Sachkonto Sachkonto
		{
			get { return this.sachkonto; }
		}

		/// <summary>Gets or sets the AutoTypes.</summary>
		public MissingAutoTypes AutoTypes
		{
			get { return this.autoTypes; }
			set { this.autoTypes = value; }
		}

		/// <summary>Gets or sets the Text.</summary>
		public string Text
		{
			get { return this.text; }
			set { this.text = value; }
		}
	}
}
