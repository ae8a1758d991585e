namespace DrariRia.Controls.Edit
{
	#region using

	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.ComponentModel;

	using Vallalia;
	using Vallalia.ComponentModel;

	#endregion

	/// <summary>
	/// Kapselt eine Person mit dem Bezug der ausgewählten Daten für das Data-Bound-Control
	/// </summary>
	internal sealed class EditablePerson
	{
		#region Fields

		private readonly Person _person;
		private readonly BindingListView<EditableDaten> _datenList;

		#endregion

		bool _isEinzelunternehmen;

		#region Constructors

		/// <summary>
		/// Initialisiert eine neue Instanz der <see cref="EditablePerson"/>-Klasse.
		/// </summary>
		/// <param name="person">Die Person.</param>
		internal EditablePerson(Person person)
		{
			// Initialize settings
			_person = person;
			_datenList = new BindingListView<EditableDaten>();
			_datenList.AddRange(this.GetDatenList());
		}

		#endregion

		#region Eigenschaften

		/// <summary>
		/// Gets die DatenList.
		/// </summary>
		internal BindingListView<EditableDaten> DatenList
		{
			get { return _datenList; }
		}

		/// <summary>
		/// Gets the person.
		/// </summary>
		/// <value>The person.</value>
		internal Person Person
		{
			get { return _person; }
		}

		/// <summary>
		/// Gets die PersonNatuerlich.
		/// </summary>
		internal NatuerlichePerson PersonNatuerlich
		{
			get { return _person as NatuerlichePerson; }
		}

		/// <summary>
		/// Gets die PersonJuristisch.
		/// </summary>
		internal JuristischePerson PersonJuristisch
		{
			get { return _person as JuristischePerson; }
		}


		/// <summary>
		/// Gets die IsEinzelunternehmen.
		/// </summary>
		public Boolean IsEinzelunternehmen 
        { 
			get { return _isEinzelunternehmen; }
            set
			{
				// Only a legal person can be a sole proprietorship; for a natural person the value
				// stays false.
				if (this.PersonJuristisch != null)
				{
					_isEinzelunternehmen = value;
				}
			}
		}

		#endregion

		#region Interne Methoden

		/// <summary>
		/// Verbindet die detaillierte Informationen Liste mit dem PersonDaten
		/// </summary>
		/// <param name="daten">Das gewählte Datensatz</param>
		internal void SetCurrentDaten(IStichtagZuordnung daten)
		{
			if (daten == null) throw new ArgumentNullException("daten");

			// Natural
			NatuerlichePerson personNat = _person as NatuerlichePerson;
			if (personNat != null)
			{
				personNat.SetDaten((StichtagZuordnung<NatPersDaten>)daten);
				
				return;
			}

			// Juristisch
			JuristischePerson personJur = _person as JuristischePerson;
			if (personJur != null)
			{
				personJur.SetDaten((StichtagZuordnung<JurPersDaten>)daten);
			}
		}

		/// <summary>
		/// Holt die Daten Liste
		/// </summary>
		/// <returns>Die gefüllte Liste</returns>
		private List<EditableDaten> GetDatenList()
		{
			List<EditableDaten> retVal = new List<EditableDaten>();

			// Natural
			NatuerlichePerson personNat = _person as NatuerlichePerson;
			if (personNat != null)
			{
				foreach (StichtagZuordnung<NatPersDaten> element in personNat.DatenAll)
				{
					// Records flagged as deleted and records holding deleted data are both hidden.
					if ( !element.Geloescht && !element.Eigenschaft.Geloescht)
					{
						retVal.Add(new EditableDaten(this, element.Eigenschaft, personNat.DatenAll));
					}
				}
			}
			else
			{
				// Juristisch
				JuristischePerson personJur = _person as JuristischePerson;
				if (personJur != null)
				{
					foreach (StichtagZuordnung<JurPersDaten> element in personJur.DatenAll)
					{
						if ( !element.Geloescht && !element.Eigenschaft.Geloescht)
						{
							retVal.Add(new EditableDaten(this, element.Eigenschaft, personJur.DatenAll));
						}
					}
				}
			}

			// Sorting uses CompareTo: by start date, then by end date.
			retVal.Sort();
			return retVal;
		}
		
		internal void CheckDatenList()
		{
			foreach (EditableDaten dd in this.GetDatenList())
			{
				// Adds only records loaded since the list was built, matched by reference of their
				// assignment; records removed meanwhile stay in the list.
				if (!this.DatenList.Exists(item => item.StichtagZuordnung == dd.StichtagZuordnung))
				{
					this.DatenList.Add(dd);
				}
			}
		}
		
		#region Daten

		/// <summary>
		/// Fügt ein neues SzPersonendaten  hinzu
		/// </summary>
		/// <returns>Der neue generierte Datensatz</returns>
		internal EditableDaten DatenAdd()
		{
			NatuerlichePerson personNat = _person as NatuerlichePerson;
			if (personNat != null)
			{
				// Without a given template the current record is copied and starts now.
				return this.DatenAdd(personNat.Daten.Eigenschaft, DateTime.Now);
			}

			JuristischePerson personJur = _person as JuristischePerson;
			if (personJur != null)
			{
				return this.DatenAdd(personJur.Daten.Eigenschaft, DateTime.Now);
			}

			return null;
		}

		/// <summary>
		/// Fügt ein neues SzPersonendaten hinzu
		/// </summary>
		/// <param name="daten">Die neuem Datensatz</param>
		/// <returns>Der neue generierte Datensatz</returns>
		internal EditableDaten DatenAdd(Personendaten daten)
		{
			return this.DatenAdd(daten, DateTime.Now);
		}

		/// <summary>
		/// Fügt ein neues SzPersonendaten hinzu
		/// </summary>
		/// <param name="daten">Die neuem Datensatz</param>
		/// <param name="gueltigAb">Gültig ab</param>
		/// <returns>Der neue generierte Datensatz</returns>
		internal EditableDaten DatenAdd(Personendaten daten, DateTime gueltigAb)
		{
			if (daten == null) throw new ArgumentNullException("daten");

			// edd is not used further; the record is added whether or not daten is already shown.
			EditableDaten edd = this.DatenList.Find(item => item.Daten == daten);

			// Natural
			NatuerlichePerson personNat = _person as NatuerlichePerson;
			if (personNat != null)
			{
				// AddDaten takes the given data as the template for the new record; the start date
				// is set only after creation, which in turn recalculates all periods through the
				// GueltigAb setter.
				StichtagZuordnung<NatPersDaten> neuDaten = personNat.AddDaten((NatPersDaten)daten);
				EditableDaten newDatenNat =  new EditableDaten(this, neuDaten.Eigenschaft, personNat.DatenAll)
				                             {
				                             	GueltigAb = gueltigAb
				                             };
				this.DatenList.Add(newDatenNat);
				this.DatenList.Sort();
				return newDatenNat;
			}
			else
			{
				// Juristisch
				JuristischePerson personJur = _person as JuristischePerson;
				if (personJur != null)
				{
					StichtagZuordnung<JurPersDaten> neuDaten = personJur.AddDaten((JurPersDaten)daten);
					EditableDaten newDatenJur =  new EditableDaten(this, neuDaten.Eigenschaft, personJur.DatenAll)
					                             {
					                             	GueltigAb = gueltigAb
					                             };
					this.DatenList.Add(newDatenJur);
					this.DatenList.Sort();
					return newDatenJur;
				}
			}

			return null;
		}
		

		/// <summary>
		/// Löscht ein SzPersonendaten hinzu. 
		/// Wenn es sich um den letzten Datensatz handelt kann er nicht gelöscht werden.
		/// </summary>
		/// <param name="dd">Der zu löschende Datensatz</param>
		internal Boolean DatenRemove(EditableDaten dd)
		{
			Boolean retValue = false;

			// At least one record must always remain, so the last one cannot be removed; false is
			// returned for null, for the last record and for records not in the list.
			if (this.DatenList.Count > 1 && dd != null)
			{
				retValue = this.DatenList.Remove(dd);

				if (retValue)
				{
					// The record is only flagged; StichtagZuordnung now yields null for this
					// element, so dd must not be used for dates afterwards.
					dd.StichtagZuordnung.Geloescht = true;

					// Die Daten werden nie gelöscht sondern nur als gelöscht markiert,
					// danach werden die restliche Datensätze neu zugeordnet.
					this.DatenList[0].AssignGueltigkeiten();

					this.DatenList.Sort();
				}
			}

			return retValue;
		}
		#endregion
		#region Ehegatte

		/// <summary>
		/// Setzt den neuen Ehegatten und entfernt beim alten Ehegatten den Verweis auf diese Person
		/// </summary>
		/// <param name="ddPerson">Die Daten der Person, die geändert werden</param>
		/// <param name="newEhe">Der neue Ehegatte</param>
		internal void ChangeOldEhegatte(EditableDaten ddPerson, NatuerlichePerson newEhe)
		{
			// The new spouse is set first; only afterwards is the back reference at the old spouse
			// looked up and cleared, and only for a stored old spouse (Id > 0).
			NatuerlichePerson ehegatteAlt = ddPerson.NatEhegatte;
			ddPerson.NatEhegatte = newEhe;
			if (ehegatteAlt != null && ehegatteAlt.Id > 0)
			{
				// Korrespondierende Personendaten holen
				EditableDaten ddEhegatte = this.CheckCreateEhegatteDaten(ehegatteAlt, ddPerson);
				// The back reference is cleared only if the old spouse still points to this
				// person, so a link already changed elsewhere stays untouched.
				if (ddEhegatte != null && ddEhegatte.NatEhegatte != null && ddEhegatte.NatEhegatte.Id == _person.Id)
				{
					ddEhegatte.NatEhegatte = null;
					EditablePerson peEhegatteAlt = new EditablePerson(ehegatteAlt);

					// Gültigkeiten ab weiter prüfen, nicht mehr gültige Einträge entfernen
					foreach (EditableDaten edp in new List<EditableDaten>(peEhegatteAlt.DatenList))
					{
						// Looks for another record of the old spouse whose period contains the end
						// date of the corrected record; only an unsaved one (Id 0) is removed, stored
						// ones are kept. Only the first match is considered.
						if (edp.Daten == ddEhegatte.Daten) continue;
						if ((edp.GueltigAb.Date <= ddEhegatte.GueltigBis.Date) && (edp.GueltigBis.Date >= ddEhegatte.GueltigBis.Date))
						{
							if (edp.Daten.Id != 0)
							{
								break;
							}
							peEhegatteAlt.DatenRemove(edp);

							break;
						}
					}
				}
			}
		}

		/// <summary>
		/// Erstellt die korrespondierende Ehegatte Daten oder holt den gültigen Datensatz.
		/// </summary>
		/// <param name="ehegatte">Der neue Ehegatte</param>
		/// <param name="dd">Die auszugehenden Gültigkeit</param>
		/// <returns>Die korrespondierende Person.EhegatteDaten</returns>
		internal EditableDaten CheckCreateEhegatteDaten(NatuerlichePerson ehegatte, EditableDaten dd)
		{
			// Works on a fresh wrapper around the spouse, so its list is separate from any list
			// the grid shows for that spouse.
			EditablePerson peEhegatte = new EditablePerson(ehegatte);
			// A record of the spouse starting on the same day is reused, so repeated calls create
			// no duplicate start.
			EditableDaten edd = peEhegatte.DatenList.Find(item => item.GueltigAb.Date == dd.GueltigAb.Date);

			if (edd == null)
			{
				// Es macht keinen Sinn, dem Ehegatte einen unendlich großen neuen Stichtag zuzuordnen.
				// Deshalb muss man den Datensatz finden in dem der dd.GueltigAb zugeordnet ist (keine neuen zuordnen).

				edd = peEhegatte.DatenList.Find(item => (item.GueltigAb.Date <= dd.GueltigAb.Date) && (item.GueltigBis.Date >= dd.GueltigAb.Date));

				return peEhegatte.DatenAdd(edd.Daten, dd.GueltigAb);
			}
			
			return edd;
		}

		#endregion
		#endregion

		#region EditableDaten

        internal sealed class EditableDaten : INotifyPropertyChanged, IComparable<EditableDaten>
		{
			#region Fields

			private readonly EditablePerson _person;
			private readonly NatPersDaten _natDaten;
			private readonly JurPersDaten _jurDaten;
			private readonly IEnumerable _datenAll;

			private readonly List<String> _definedProperties;
			private Boolean _basedOnPropertySet;
			private Familienstaende _natFamilienstandOld;
			/// <summary>
			/// Original values are fixed at construction, while the Old values follow each change
			/// and hold only the value before the last one.
			/// </summary>
			private readonly Familienstaende _natFamilienstandOrg;
			private DateTime _natFamilienstandSeitOld;
			private readonly DateTime _natFamilienstandSeitOrg;

			#endregion

			#region Constructors

			/// <summary>
			/// Initialisiert eine neue instance der <see cref="EditablePerson.EditableDaten"/> Klasse.
			/// </summary>
			private EditableDaten()
			{
				_definedProperties = new List<string>(new[] { "CurrentDaten", "GueltigAb", "GueltigBis", "NatFamilienstand", "NatFamilienstandSeit", "NatEhegatte" });
				this.RaisPropertyChanged = true;
				_basedOnPropertySet = false;
			}

			/// <summary>
			/// Initialisiert eine neue instance der <see cref="EditablePerson.EditableDaten"/> Klasse.
			/// </summary>
			/// <param name="person">Die Person</param>
			/// <param name="natDaten">Der gewählte natürliche Person-Datensatz</param>
			/// <param name="datenAll">Die Liste mit StichtagZuordnung Daten</param>
			internal EditableDaten(EditablePerson person, NatPersDaten natDaten, IEnumerable<StichtagZuordnung<NatPersDaten>> datenAll)
				: this()
			{
				_person = person;
				_natDaten = natDaten;
				_datenAll = datenAll;

				// Old value for change
				_natFamilienstandOld = natDaten.Familienstand;
				// DateTime.MinValue counts as "not set" and is not kept as the old value; the old
				// value then stays default(DateTime).
				if (_natDaten.FamilienstandSeit > DateTime.MinValue)
				{
					_natFamilienstandSeitOld = natDaten.FamilienstandSeit;
				}

				// Original values for Undo
				_natFamilienstandOrg = _natFamilienstandOld;
				_natFamilienstandSeitOrg = _natFamilienstandSeitOld;

				// Eventhandling für PersonDaten
				if (natDaten.Id == 0)
				{
					// Only new records (Id 0) listen to the list, so they can take over values
					// from the record that changes; stored records are never overwritten by a
					// neighbour's edit.
					person.DatenList.ListChanged += this.personDatenList_ListChanged;
				}
			}

			/// <summary>
			/// Initialisiert eine neue instance der <see cref="EditablePerson.EditableDaten"/> Klasse.
			/// </summary>
			/// <param name="person">Die Person</param>
			/// <param name="jurDaten">Der gewählte juristische Person-Datensatz</param>
			/// <param name="datenAll">Die Liste mit StichtagZuordnung Daten</param>
			internal EditableDaten(EditablePerson person, JurPersDaten jurDaten, IEnumerable<StichtagZuordnung<JurPersDaten>> datenAll)
				: this()
			{
				_person = person;
				_jurDaten = jurDaten;
				_datenAll = datenAll;

				// Eventhandling für PersonDaten
				if (jurDaten.Id == 0)
				{
					person.DatenList.ListChanged += this.personDatenList_ListChanged;
				}
			}

			#endregion

			#region Binding: Person

			/// <summary>
			/// Das Datum wird von der Person bestimmt, deshalb sind dieser nicht in Ebene Stichtag zugeordnet.
			/// </summary>
			public Boolean CurrentDaten
			{
				get
				{
					NatuerlichePerson nat = _person.Person as NatuerlichePerson;
					if (nat != null)
					{
						return (nat.Daten.Eigenschaft == this.Daten);
					}

					JuristischePerson jur = _person.Person as JuristischePerson;
					return (jur != null && jur.Daten.Eigenschaft == this.Daten);
				}
				set
				{
					// Setting false does nothing; the current record changes only by selecting
					// another one.
					if (value)
					{
						_person.SetCurrentDaten(this.StichtagZuordnung);
						this.OnPropertyChanged("CurrentDaten");
					}
				}
			}

			#endregion

			#region Eigenschaften

			/// <summary>
			/// Gets den gültigen Datensatz für die Daten
			/// </summary>
			internal IStichtagZuordnung StichtagZuordnung
			{
				get
				{
					foreach (IStichtagZuordnung dbdc in _datenAll)
					{
						if (!dbdc.Geloescht && !dbdc.Eigenschaft.Geloescht)
						{
							// Both data fields are compared because only one of them is set; the
							// other is null and never matches, since every assignment carries
							// data.
							if (dbdc.Eigenschaft == _natDaten || dbdc.Eigenschaft == _jurDaten)
							{
								return dbdc;
							}
						}
					}

					// Null once the record is flagged as deleted; GueltigAb, GueltigBis and Daten
					// then throw.
					return null;
				}
			}

			/// <summary>
			/// Gets den gewählten Datensatz
			/// </summary>
			internal Personendaten Daten
			{
				get { return (Personendaten)this.StichtagZuordnung.Eigenschaft; }
			}

			/// <summary>
			/// Gets die gekapselte Person
			/// </summary>
			internal EditablePerson Person
			{
				get { return _person; }
			}

			/// <summary>
			/// Gets or sets ob das NotifyPropertyChanged Event aufgerufen wird.
			/// </summary>
			/// <value><c>true</c> wenn das Property das Event NotifyPropertyChanged aufrufen soll.</value>
			internal Boolean RaisPropertyChanged { get; set; }

			#endregion

			#region Daten

			[TypeConverter(typeof(DateConverter))]
			/// <summary>
			/// Gültig ab
			/// </summary>
			public DateTime GueltigAb
			{
				get { return this.StichtagZuordnung.GueltigAb; }
				set
				{
					if (this.StichtagZuordnung.GueltigAb != value)
					{
						this.StichtagZuordnung.GueltigAb = value;
						// Changing a start shifts every neighbour's end date; the grid needs
						// resorting by the caller because only DatenAdd and DatenRemove sort.
						this.AssignGueltigkeiten();
						this.OnPropertyChanged("GueltigAb");
					}
				}
			}

			[TypeConverter(typeof(DateConverter))]
			/// <summary>
			/// Gültig bis
			/// </summary>
			public DateTime GueltigBis
			{
				get { return this.StichtagZuordnung.GueltigBis; }
				set
				{
					if (this.StichtagZuordnung.GueltigBis != value)
					{
						// No recalculation here: the end date is normally derived from the next
						// start by AssignGueltigkeiten and is overwritten on the next change of
						// any start.
						this.StichtagZuordnung.GueltigBis = value;
						OnPropertyChanged("GueltigBis");
					}
				}
			}

			#endregion

			#region Persönlich: Allgemein

			/// <summary>
			/// Name 1
			/// </summary>
			[Required]
			public String Name1
			{
				get
				{
					if (_natDaten != null) return _natDaten.Name1;
					if (_jurDaten != null) return _jurDaten.Name1;
					throw new InvalidOperationException("Unbekannte Personendaten.");
				}
				set
				{
					this.DefinedProperty("Name1");
					if (this.Name1 != value)
					{
						if (_natDaten != null) _natDaten.Name1 = value;
						else if (_jurDaten != null) _jurDaten.Name1 = value;
						else throw new InvalidOperationException("Unbekannte Personendaten.");

						OnPropertyChanged("Name1"); // Für Boldanzeige im Grid benötigt
					}
				}
			}

			/// <summary>
			/// Name 2
			/// </summary>
			public string Name2
			{
				get
				{
					if (_natDaten != null) return _natDaten.Name2;
					if (_jurDaten != null) return _jurDaten.Name2;
					throw new InvalidOperationException("Unbekannte Personendaten.");
				}
				set
				{
					this.DefinedProperty("Name2");
					if (this.Name2 != value)
					{
						if (_natDaten != null) _natDaten.Name2 = value;
						else if (_jurDaten != null) _jurDaten.Name2 = value;
						else throw new InvalidOperationException("Unbekannte Personendaten.");

						OnPropertyChanged("Name2"); // Für Boldanzeige im Grid benötigt
					}
				}
			}

			#endregion

			#region Private Methoden

			/// <summary>
			/// Holt eine sortierte Liste mit nicht gelöschten Daten.
			/// </summary>
			/// <returns>Nach Gültig ab sortierte Liste</returns>
			private List<IStichtagZuordnung> GetSortedDaten()
			{
				List<IStichtagZuordnung> retVal = new List<IStichtagZuordnung>();

				foreach (IStichtagZuordnung element in _datenAll)
				{
					if ( !element.Geloescht && !element.Eigenschaft.Geloescht)
					{
						retVal.Add(element);
					}
				}

				retVal.Sort((x, y) => x.GueltigAb.CompareTo(y.GueltigAb));

				return retVal;
			}

			/// <summary>
			///	Ordnet die Gültigkeit von <code>DateTime.MinValue</code> bis <code>DateTime.MaxValue</code> zu.
			/// Um Lücken zu vermeiden wird auf dieselben gepaßt.
			/// </summary>
			internal void AssignGueltigkeiten()
			{
				// Only records that are neither flagged as deleted nor hold deleted data take
				// part, so flagging a record and calling this closes its gap.
				List<IStichtagZuordnung> sortedDaten = this.GetSortedDaten();

				// Recalculate GueltigAb and GueltigBis
				for (int i = 0; i < sortedDaten.Count; i++)
				{
					if (i == 0)
					{
						// Initialisiert den gueltigAb zu dem Minimalen Wert
						if (sortedDaten[i].GueltigAb.Date != DateTime.MinValue.Date)
						{
							sortedDaten[i].GueltigAb = DateTime.MinValue;
						}
					}

					// Initialisiert den gueltigBis zu dem Maximalen Wert
					sortedDaten[i].GueltigBis = ((i + 1) < sortedDaten.Count) ? sortedDaten[i + 1].GueltigAb.AddDays(-1) : DateTime.MaxValue;
				}
			}

			#endregion

			#region Evet Handling

			/// <summary>
			/// Handler für die BindingList hinsichtlich eine Änderung der Gültigabkeiten erkennt,
			/// so können an Abhängige Personen auch veränderten Werte geschrieben werden.
			/// </summary>
			/// <param name="sender">Der Auslösende</param>
			/// <param name="e">Die Eventargs</param>
			private void personDatenList_ListChanged(object sender, ListChangedEventArgs e)
			{
				// Only changes to properties this record has never set itself are copied in: the
				// framework's own columns and any property already written through a setter
				// (DefinedProperty) are skipped, so a value once typed is not overwritten by a
				// neighbour's.
				if (e.PropertyDescriptor == null || String.IsNullOrEmpty(e.PropertyDescriptor.Name) || _definedProperties.Contains(e.PropertyDescriptor.Name)) return;

				int newIndex = e.NewIndex;
				int oldIndex = _person.DatenList.IndexOf(this);

				// A wrapper that is no longer part of the list stops listening.
				if (oldIndex < 0)
				{
					_person.DatenList.ListChanged -= this.personDatenList_ListChanged;
					return;
				}

				if (newIndex == oldIndex) return;

				int index = (oldIndex < newIndex) ? -1 : 1;
				EditableDaten source = null;
				// The scan starts at newIndex and its first pass always hits i == newIndex, so
				// source is always the changed row itself; the loop direction and the Id check
				// below never decide anything in the shown code.
				for (int i = newIndex; (index == 1) ? i < _person.DatenList.Count : i >= 0; i += index)
				{
					if (i == newIndex)
					{
						source = _person.DatenList[i];
						break;
					}
					if (_person.DatenList[i].Daten.Id != 0) break;
				}

				if (source == null) return;

				// While copying, DefinedProperty must not record the property, otherwise the first
				// inherited value would block every later copy for that property.
				_basedOnPropertySet = true;
				try
				{
					switch(e.PropertyDescriptor.Name)
					{
						case "Name1": this.Name1 = source.Name1; break;
						case "Name2": this.Name2 = source.Name2; break;
						case "NatGeschlecht": this.NatGeschlecht = source.NatGeschlecht; break;
						case "NatVorname1": this.NatVorname1 = source.NatVorname1; break;
						case "NatVorname2": this.NatVorname2 = source.NatVorname2; break;
						case "NatTitel1": this.NatTitel1 = source.NatTitel1; break;
						case "NatTitel2": this.NatTitel2 = source.NatTitel2; break;
						case "NatTitel3": this.NatTitel3 = source.NatTitel3; break;
						case "NatTitel4": this.NatTitel4 = source.NatTitel4; break;
						case "NatBerufErlernt": this.NatBerufErlernt = source.NatBerufErlernt; break;
						case "NatBerufTaetig": this.NatBerufTaetig = source.NatBerufTaetig; break;
						case "NatFamilienstand": this.NatFamilienstand = source.NatFamilienstand; break;
						case "NatFamilienstandSeit": this.NatFamilienstandSeit = source.NatFamilienstandSeit; break;
						case "NatKonfession": this.NatKonfession = source.NatKonfession; break;
						case "NatEhegatte": this.NatEhegatte = source.NatEhegatte; break;
						case "NatStaatsangehoerig": this.NatStaatsangehoerig = source.NatStaatsangehoerig; break;
						case "JurBranche": this.JurBranche = source.JurBranche; break;
						case "JurFusionsdatum": this.JurFusionsdatum = source.JurFusionsdatum; break;
						case "JurFusionMit": this.JurFusionMit = source.JurFusionMit; break;
						case "JurGeschlecht": this.JurGeschlecht = source.JurGeschlecht; break;
						case "JurTitel1": this.JurTitel1 = source.JurTitel1; break;
						case "JurVorname1": this.JurVorname1 = source.JurVorname1; break;
					}
				}
				finally
				{
					_basedOnPropertySet = false;
				}
			}

			private void DefinedProperty(string propertyName)
			{
				if (!_basedOnPropertySet && !_definedProperties.Contains(propertyName)) _definedProperties.Add(propertyName);
			}

			#endregion

			#region Persönlich: Natürlich

			/// <summary>
			/// Geschlecht
			/// </summary>
			public Geschlechter NatGeschlecht
			{
				get { return (_natDaten != null) ? _natDaten.Geschlecht : 0; }
				set
				{
					this.DefinedProperty("NatGeschlecht");
					if (_natDaten != null && _natDaten.Geschlecht != value)
					{
						_natDaten.Geschlecht = value;
						OnPropertyChanged("NatGeschlecht");
					}
				}
			}

			/// <summary>
			/// Vorname 1
			/// </summary>
			public String NatVorname1
			{
				get { return (_natDaten != null) ? _natDaten.Vorname1 : null; }
				set
				{
					this.DefinedProperty("NatVorname1");
					if (_natDaten != null && _natDaten.Vorname1 != value)
					{
						_natDaten.Vorname1 = value;
						this.OnPropertyChanged("NatVorname1");
					}
				}
			}

			/// <summary>
			/// Vorname 2
			/// </summary>
			public String NatVorname2
			{
				get { return (_natDaten != null) ? _natDaten.Vorname2 : null; }
				set
				{
					this.DefinedProperty("NatVorname2");
					if (_natDaten != null && _natDaten.Vorname2 != value)
					{
						_natDaten.Vorname2 = value;
						this.OnPropertyChanged("NatVorname2");
					}
				}
			}

			/// <summary>
			/// Titel von Namen 1
			/// </summary>
			public String NatTitel1
			{
				get { return (_natDaten != null) ? _natDaten.Titel1 : null; }
				set
				{
					this.DefinedProperty("NatTitel1");
					if (_natDaten != null && _natDaten.Titel1 != value)
					{
						_natDaten.Titel1 = value;
						this.OnPropertyChanged("NatTitel1");
					}
				}
			}

			/// <summary>
			/// Titel von Namen 2
			/// </summary>
			public String NatTitel2
			{
				get { return (_natDaten != null) ? _natDaten.Titel2 : null; }
				set
				{
					this.DefinedProperty("NatTitel2");
					if (_natDaten != null && _natDaten.Titel2 != value)
					{
						_natDaten.Titel2 = value;
						this.OnPropertyChanged("NatTitel2");
					}
				}
			}

			/// <summary>
			/// Akademischen Titel
			/// </summary>
			public String NatTitel3
			{
				get { return (_natDaten != null) ? _natDaten.Titel3 : null; }
				set
				{
					this.DefinedProperty("NatTitel3");
					if (_natDaten != null && _natDaten.Titel3 != value)
					{
						_natDaten.Titel3 = value;
						this.OnPropertyChanged("NatTitel3");
					}
				}
			}

			/// <summary>
			/// Titel 4
			/// </summary>
			public String NatTitel4
			{
				get { return (_natDaten != null) ? _natDaten.Titel4 : null; }
				set
				{
					this.DefinedProperty("NatTitel4");
					if (_natDaten != null && _natDaten.Titel4 != value)
					{
						_natDaten.Titel4 = value;
						this.OnPropertyChanged("NatTitel4");
					}
				}
			}

			/// <summary>
			/// Erlernter Beruf
			/// </summary>
			public String NatBerufErlernt
			{
				get { return (_natDaten != null) ? _natDaten.BerufErlernt : null; }
				set
				{
					this.DefinedProperty("NatBerufErlernt");
					if (_natDaten != null && _natDaten.BerufErlernt != value)
					{
						_natDaten.BerufErlernt = value;
						this.OnPropertyChanged("NatBerufErlernt");
					}
				}
			}

			/// <summary>
			/// Ausgeübte Beruf
			/// </summary>
			public String NatBerufTaetig
			{
				get { return (_natDaten != null) ? _natDaten.BerufTaetig : null; }
				set
				{
					this.DefinedProperty("NatBerufTaetig");
					if (_natDaten != null && _natDaten.BerufTaetig != value)
					{
						_natDaten.BerufTaetig = value;
						this.OnPropertyChanged("NatBerufTaetig");
					}
				}
			}

			/// <summary>
			/// Familienstand
			/// </summary>
			public Familienstaende NatFamilienstand
			{
				get { return (_natDaten != null) ? _natDaten.Familienstand : 0; }
				set
				{
					this.DefinedProperty("NatFamilienstand");
					if (_natDaten != null && _natDaten.Familienstand != value)
					{
						_natFamilienstandOld = _natDaten.Familienstand;
						_natDaten.Familienstand = value;
						this.OnPropertyChanged("NatFamilienstand");
					}
				}
			}


			/// <summary>
			/// Gets den alten Familienstand für Änderungen
			/// </summary>
			internal Familienstaende NatFamilienstandOld
			{
				get { return _natFamilienstandOld; }
			}

			/// <summary>
			/// Gets den originalen Familienstand für Undo
			/// </summary>
			internal Familienstaende NatFamilienstandOrg
			{
				get { return _natFamilienstandOrg; }
			}

			[TypeConverter(typeof(DateConverter))]
			/// <summary>
			/// Datum wann der gültige Familienstand begonnen hat
			/// </summary>
			public DateTime NatFamilienstandSeit
			{
				get { return (_natDaten != null) ? _natDaten.FamilienstandSeit : default(DateTime); }
				set
				{
					this.DefinedProperty("NatFamilienstandSeit");
					if (_natDaten != null && _natDaten.FamilienstandSeit != value)
					{
						if (_natDaten.FamilienstandSeit > DateTime.MinValue)
						{
							_natFamilienstandSeitOld = _natDaten.FamilienstandSeit;
						}
						_natDaten.FamilienstandSeit = value;
						this.OnPropertyChanged("NatFamilienstandSeit");
					}
				}
			}

			/// <summary>
			/// Gets den alten Wert von Familienstand seit für Änderungen
			/// </summary>
			internal DateTime NatFamilienstandSeitOld
			{
				get { return _natFamilienstandSeitOld; }
			}

			/// <summary>
			/// Gets den originalen Wert von Familienstand seit für Undo
			/// </summary>
			internal DateTime NatFamilienstandSeitOrg
			{
				get { return _natFamilienstandSeitOrg; }
			}

			/// <summary>
			/// Konfession
			/// </summary>
			public Konfessionen NatKonfession
			{
				get { return (_natDaten != null) ? _natDaten.Konfession : 0; }
				set
				{
					this.DefinedProperty("NatKonfession");
					if (_natDaten != null && _natDaten.Konfession != value)
					{
						_natDaten.Konfession = value;
						OnPropertyChanged("NatKonfession");
					}
				}
			}

			/// <summary>
			/// Verweist auf die Ehegatte wenn vorhanden.
			/// </summary>
			public NatuerlichePerson NatEhegatte
			{
				get { return (_natDaten != null) ? _natDaten.Ehegatte : null; }
				set
				{
					this.DefinedProperty("NatEhegatte");
					if (_natDaten != null && _natDaten.Ehegatte != value)
					{
						_natDaten.Ehegatte = value;
						this.OnPropertyChanged("NatEhegatte");
					}
				}
			}

			/// <summary>
			/// Staatsangehörigkeit
			/// </summary>
			public Land NatStaatsangehoerig
			{
				get { return (_natDaten != null) ? _natDaten.Staatsangehoerig : null; }
				set
				{
					this.DefinedProperty("NatStaatsangehoerig");
					if (_natDaten != null && _natDaten.Staatsangehoerig != value)
					{
						// A country with Id 0 is stored as null, so an empty selection leaves no
						// link.
						_natDaten.Staatsangehoerig = (value != null && value.Id == 0) ? null : value;
						this.OnPropertyChanged("NatStaatsangehoerig");
					}
				}
			}

			#endregion

			#region Persönlich: Juristisch

			/// <summary>
			/// Branche
			/// </summary>
			public String JurBranche
			{
				get { return (_jurDaten != null) ? _jurDaten.Branche : null; }
				set
				{
					this.DefinedProperty("JurBranche");
					if (_jurDaten != null && _jurDaten.Branche != value)
					{
						_jurDaten.Branche = value;
						OnPropertyChanged("JurBranche");
					}
				}
			}

			[TypeConverter(typeof(DateConverter))]
			/// <summary>
			/// Fusionsdatum
			/// </summary>
			public DateTime JurFusionsdatum
			{
				get { return (_jurDaten != null) ? _jurDaten.Fusionsdatum : default(DateTime); }
				set
				{
					this.DefinedProperty("JurFusionsdatum");
					if (_jurDaten != null && _jurDaten.Fusionsdatum != value)
					{
						_jurDaten.Fusionsdatum = value;
						OnPropertyChanged("JurFusionsdatum");
					}
				}
			}

			/// <summary>
			/// Gets den Person - mit der die aktuelle Person verschmolzen wird
			/// </summary>
			public JuristischePerson JurFusionMit
			{
				get { return (_jurDaten != null) ? _jurDaten.FusionMit : null; }
				set
				{
					this.DefinedProperty("JurFusionMit");
					if (_jurDaten != null && _jurDaten.FusionMit != value)
					{
						_jurDaten.FusionMit = value;
						this.OnPropertyChanged("JurFusionMit");
					}
				}
			}

			/// <summary>
			/// Anrede des Einzelunternehmers
			/// </summary>
			public Geschlechter JurGeschlecht
			{
				get { return (_jurDaten != null) ? _jurDaten.EinzelunternehmenAnrede : 0; }
				set
				{
					this.DefinedProperty("JurGeschlecht");
					if (_jurDaten != null && _jurDaten.EinzelunternehmenAnrede != value)
					{
						_jurDaten.EinzelunternehmenAnrede = value;
						OnPropertyChanged("JurGeschlecht");
					}
				}
			}

			/// <summary>
			/// Titel des Einzelunternehmers
			/// </summary>
			public String JurTitel1
			{
				get { return (_jurDaten != null) ? _jurDaten.EinzelunternehmenTitel1 : null; }
				set
				{
					this.DefinedProperty("JurTitel1");
					if (_jurDaten != null && _jurDaten.EinzelunternehmenTitel1 != value)
					{
						_jurDaten.EinzelunternehmenTitel1 = value;
						OnPropertyChanged("JurTitel1");
					}
				}
			}

			/// <summary>
			/// Vorname des Einzelunternehmers
			/// </summary>
			public String JurVorname1
			{
				get { return (_jurDaten != null) ? _jurDaten.EinzelunternehmenVorname1 : null; }
				set
				{
					this.DefinedProperty("JurVorname1");
					if (_jurDaten != null && _jurDaten.EinzelunternehmenVorname1 != value)
					{
						_jurDaten.EinzelunternehmenVorname1 = value;
						OnPropertyChanged("JurVorname1");
					}
				}
			}

			#endregion

			#region IComparable<EditableDaten> Members

			public int CompareTo(EditableDaten other)
			{
				// Equal starts fall back to the end date so sorting is stable for records without
				// a recalculated period.
				int retVal = this.GueltigAb.CompareTo(other.GueltigAb);
				if (retVal == 0) retVal = this.GueltigBis.CompareTo(other.GueltigBis);

				return retVal;
			}

			#endregion

			#region INotifyPropertyChanged Members

			public event PropertyChangedEventHandler PropertyChanged;

			/// <summary>
			/// Löst das PropertyChanged Event aus, aufgerufen von allen Property Setters
			/// </summary>
			/// <param name="propertyName">Bindungsname muss mit den Property-Name übereinstimmen</param>
			private void OnPropertyChanged(string propertyName)
			{
				// With RaisPropertyChanged off the data still change, but the grid and the copy
				// logic in other records are not notified.
				if (this.RaisPropertyChanged)
				{
					// Check if there are any Subscribers
					if (this.PropertyChanged != null)
					{
						this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
					}
				}
			}
			#endregion
		}
		#endregion
	}
}
