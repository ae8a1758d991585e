/*
 * Defines a serializable data object with change tracking: plain values such as dates, counts,
 * amounts, text and flags, plus references to other objects of this program. Every setter acts
 * only when the new value differs, then sets the inherited Changed flag and raises a
 * property-changed notification. Each reference is kept twice, as the object and as a long key,
 * and the setters keep the two in step, so the key can be set on its own before the object is
 * present. The protected Set methods attach a reference without marking a change. A static
 * comparison checks two instances property by property, with an optional per-name skip.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using Vallalia.AuthLib;
using Vallalia.ApplicationServices;
using Vallalia.Interfaces;
using Vallalia.ComponentModel;
using DrariRia;

namespace Vallalia.Rechnungswesen
{
	/// <summary>
	/// Besides the constructor, the class has no logic of its own beyond property setters and
	/// comparison. Every value starts at its type default: keys at 0, dates at DateTime.MinValue,
	/// enumerations at their zero member, strings and references at null.
	/// </summary>
	[Serializable]
	public class Rechnungsabgrenzung : BaseObject
	{
		/// <summary>
		/// Erstellt eine neue Instanz der Klasse <see cref="Rechnungsabgrenzung"/>.
		/// </summary>
		public Rechnungsabgrenzung()
		{
		}

		#region Eigenschaft 'Mandant'
		/// <summary>
		/// Holds the object for the Mandant reference. Only the Mandant setter, SetMandant and the
		/// MandantId setter (when the key no longer matches) write it.
		/// </summary>
		private Mandant _mandant;

		[Required(true)]
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		public virtual Mandant Mandant
		{
			get
			{
				return _mandant;
			}
			set
			{
				// Equal values are a no-op, so setting the same instance twice neither sets
				// Changed nor raises events.
				if (_mandant != value)
				{
					// The field has to be assigned before MandantId is written. The key setter
					// drops a loaded object whose Id differs from the new key, and here the
					// just-stored object always matches, so that branch does not fire. With the
					// steps swapped, the old object would be nulled partway through.
					_mandant = value;
					Changed = true;
					// Goes through the key property, not the field, so listeners get a "MandantId"
					// notification before the "Mandant" one. A null object gives key 0; an object
					// with Id 12 gives key 12.
					MandantId = value != null ? value.Id : 0L;
					OnPropertyChanged(new PropertyChangedEventArgs("Mandant"));
				}
			}
		}

		#region Eigenschaftsreferenz Mandant
		/// <summary>
		/// Nothing in this class sets this flag to true. The key setter clears it when it drops a
		/// loaded object whose Id no longer matches.
		/// </summary>
		private bool _mandantLoaded;

		[Browsable(false)]
		public bool MandantLoaded
		{
			get { return _mandantLoaded; }
			set { _mandantLoaded = value; }
		}

		/// <summary>
		/// Key used only while no Mandant object is held. The getter prefers the object's Id.
		/// </summary>
		private long _mandantId;

		/// <summary>
		/// Der Primärschlüsselwert der referenzierten Instanz von <see cref="Mandant"/>.
		/// </summary>
		public virtual long MandantId
		{
			// While an object is held, its Id wins over the stored key. Example: object Id 5 and
			// _mandantId 9 give 5. After the object is dropped, the stored key is returned.
			get { return Mandant != null ? Mandant.Id : _mandantId; }
			set
			{
				// Compares against the stored key, not the getter. A new key equal to the stored
				// one does nothing, even if a held object carries another Id.
				if (_mandantId != value)
				{
					_mandantId = value;
					OnPropertyChanged("MandantId");
					Changed = true;

					// Runs when a held object carries a different Id than the new key. Example:
					// object Id 5 is held and MandantId is set to 7. At the first "MandantId"
					// notification above, a listener reading MandantId still gets 5, because the
					// object is still held.
					if (_mandant != null && _mandant.Id != value)
					{
						// The nested call goes through the Mandant setter. It nulls the field and
						// sets the key to 0 (another "MandantId" notification), then raises
						// "Mandant". In the example, _mandantId is briefly 0 at this point.
						Mandant = null;
						_mandantLoaded = false;
						// Puts back the requested key that the nested Mandant = null call
						// overwrote with 0. In the example, the end state is no object, key 7,
						// loaded flag false.
						_mandantId = value;

						// Notifies again because the key went 7 → 0 → 7 during the nested call.
						// "MandantId" is raised three times in total on this path.
						OnPropertyChanged("MandantId");
					}
				}
			}
		}
		#endregion
		#region Referenzteile
		/// <summary>
		/// Weist die Referenz der Eigenschaft <see cref="Mandant"/> zu.
		/// </summary>
		/// <param name="value">Die neue Instanz, die dieser Eigenschaft zugewiesen werden soll.</param>
		/// <param name="raisePropertyChanged">True, wenn das Ereignis für die geänderte 
		/// Eigenschaft feuern soll.</param>
		internal protected void SetMandant(
			Mandant value,
			bool raisePropertyChanged)
		{
			// Writes the object and key fields directly. It skips the property setters, so Changed
			// is left alone, no "MandantId" notification is raised and the loaded flag is
			// untouched. A null value resets the key to 0.
			this._mandant = value;
			if (value == null)
				this._mandantId = 0L;
			else
				this._mandantId = value.Id;
			// Only the reference's own name is announced, and only when asked for. With false, the
			// assignment is silent.
			if (raisePropertyChanged)
				OnPropertyChanged("Mandant");
		}
		#endregion
		#endregion
		#region Eigenschaft 'Wirtschaftsjahr'
		/// <summary>
		/// Holds the object for the Wirtschaftsjahr reference. It follows the same object/key
		/// protocol as Mandant, including the assign-field-before-key order in the setter and the
		/// cascade and required marks.
		/// </summary>
		private Wirtschaftsjahr _wirtschaftsjahr;

		[Required(true)]
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		public virtual Wirtschaftsjahr Wirtschaftsjahr
		{
			get
			{
				return _wirtschaftsjahr;
			}
			set
			{
				if (_wirtschaftsjahr != value)
				{
					_wirtschaftsjahr = value;
					Changed = true;
					// The key changes before the "Wirtschaftsjahr" notification, as with Mandant.
					// A null object writes key 0.
					WirtschaftsjahrId = value != null ? value.Id : 0L;
					OnPropertyChanged(new PropertyChangedEventArgs("Wirtschaftsjahr"));
				}
			}
		}

		#region Eigenschaftsreferenz Wirtschaftsjahr
		private bool _wirtschaftsjahrLoaded;

		[Browsable(false)]
		public bool WirtschaftsjahrLoaded
		{
			get { return _wirtschaftsjahrLoaded; }
			set { _wirtschaftsjahrLoaded = value; }
		}

		private long _wirtschaftsjahrId;

		public virtual long WirtschaftsjahrId
		{
			get { return Wirtschaftsjahr != null ? Wirtschaftsjahr.Id : _wirtschaftsjahrId; }
			set
			{
				if (_wirtschaftsjahrId != value)
				{
					_wirtschaftsjahrId = value;
					OnPropertyChanged("WirtschaftsjahrId");
					Changed = true;

					// A held object whose Id differs from the new key is dropped through the
					// property setter. The field is then restored to the requested key, because
					// the nested call wrote 0 into it.
					if (_wirtschaftsjahr != null && _wirtschaftsjahr.Id != value)
					{
						Wirtschaftsjahr = null;
						_wirtschaftsjahrLoaded = false;
						_wirtschaftsjahrId = value;

						OnPropertyChanged("WirtschaftsjahrId");
					}
				}
			}
		}
		#endregion
		#region Referenzteile
		/// <summary>
		/// Weist die Referenz der Eigenschaft <see cref="Wirtschaftsjahr"/> zu.
		/// </summary>
		/// <param name="value">Die neue Instanz, die dieser Eigenschaft zugewiesen werden soll.</param>
		/// <param name="raisePropertyChanged">True, wenn das Ereignis für die geänderte 
		/// Eigenschaft feuern soll.</param>
		internal protected void SetWirtschaftsjahr(
			Wirtschaftsjahr value,
			bool raisePropertyChanged)
		{
			// Writes the field and key silently, without Changed or a key notification, so the
			// object and key agree without the object counting as edited.
			this._wirtschaftsjahr = value;
			if (value == null)
				this._wirtschaftsjahrId = 0L;
			else
				this._wirtschaftsjahrId = value.Id;
			if (raisePropertyChanged)
				OnPropertyChanged("Wirtschaftsjahr");
		}
		#endregion
		#endregion
		#region Eigenschaft 'Ursprungsbuchung'
		/// <summary>
		/// Optional reference: unlike Mandant it carries no Required mark and no delete behaviour.
		/// Null keeps the key at 0.
		/// </summary>
		private BuchungBilanzBase _ursprungsbuchung;

		[DefaultValue(null)]
		public virtual BuchungBilanzBase Ursprungsbuchung
		{
			get
			{
				return _ursprungsbuchung;
			}
			set
			{
				if (_ursprungsbuchung != value)
				{
					_ursprungsbuchung = value;
					Changed = true;
					UrsprungsbuchungId = value != null ? value.Id : 0L;
					OnPropertyChanged(new PropertyChangedEventArgs("Ursprungsbuchung"));
				}
			}
		}

		#region Eigenschaftsreferenz Ursprungsbuchung
		private bool _ursprungsbuchungLoaded;

		[Browsable(false)]
		public bool UrsprungsbuchungLoaded
		{
			get { return _ursprungsbuchungLoaded; }
			set { _ursprungsbuchungLoaded = value; }
		}

		private long _ursprungsbuchungId;

		public virtual long UrsprungsbuchungId
		{
			get { return Ursprungsbuchung != null ? Ursprungsbuchung.Id : _ursprungsbuchungId; }
			set
			{
				if (_ursprungsbuchungId != value)
				{
					_ursprungsbuchungId = value;
					OnPropertyChanged("UrsprungsbuchungId");
					Changed = true;

					// The same mismatch handling as the other keys: drop the held object, clear
					// the loaded flag, restore the requested key and notify again.
					if (_ursprungsbuchung != null && _ursprungsbuchung.Id != value)
					{
						Ursprungsbuchung = null;
						_ursprungsbuchungLoaded = false;
						_ursprungsbuchungId = value;

						OnPropertyChanged("UrsprungsbuchungId");
					}
				}
			}
		}
		#endregion
		#region Referenzteile
		/// <summary>
		/// Weist die Referenz der Eigenschaft <see cref="Ursprungsbuchung"/> zu.
		/// </summary>
		/// <param name="value">Die neue Instanz, die dieser Eigenschaft zugewiesen werden soll.</param>
		/// <param name="raisePropertyChanged">True, wenn das Ereignis für die geänderte 
		/// Eigenschaft feuern soll.</param>
		internal protected void SetUrsprungsbuchung(
			BuchungBilanzBase value,
			bool raisePropertyChanged)
		{
			// Silent attach for Ursprungsbuchung. Key 0 for null, otherwise the object's Id.
			this._ursprungsbuchung = value;
			if (value == null)
				this._ursprungsbuchungId = 0L;
			else
				this._ursprungsbuchungId = value.Id;
			if (raisePropertyChanged)
				OnPropertyChanged("Ursprungsbuchung");
		}
		#endregion
		#endregion
		#region Eigenschaft 'Anfangsbuchung'
		private BuchungBilanzBase _anfangsbuchung;

		/// <summary>
		/// Unlike the other references, this one is marked with OnReferrerDeleted and a
		/// DeleteReferredAction, not OnReferredDeleted. The attribute names the opposite direction
		/// of the relationship.
		/// </summary>
		[OnReferrerDeleted(DeleteReferredAction.Cascade)]
		[DefaultValue(null)]
		public virtual BuchungBilanzBase Anfangsbuchung
		{
			get
			{
				return _anfangsbuchung;
			}
			set
			{
				if (_anfangsbuchung != value)
				{
					_anfangsbuchung = value;
					Changed = true;
					AnfangsbuchungId = value != null ? value.Id : 0L;
					OnPropertyChanged(new PropertyChangedEventArgs("Anfangsbuchung"));
				}
			}
		}

		#region Eigenschaftsreferenz Anfangsbuchung
		private bool _anfangsbuchungLoaded;

		[Browsable(false)]
		public bool AnfangsbuchungLoaded
		{
			get { return _anfangsbuchungLoaded; }
			set { _anfangsbuchungLoaded = value; }
		}

		private long _anfangsbuchungId;

		public virtual long AnfangsbuchungId
		{
			get { return Anfangsbuchung != null ? Anfangsbuchung.Id : _anfangsbuchungId; }
			set
			{
				if (_anfangsbuchungId != value)
				{
					_anfangsbuchungId = value;
					OnPropertyChanged("AnfangsbuchungId");
					Changed = true;

					if (_anfangsbuchung != null && _anfangsbuchung.Id != value)
					{
						// Drops the held Anfangsbuchung when the key is moved to another Id. The
						// field then gets the requested key back after the nested reset to 0.
						Anfangsbuchung = null;
						_anfangsbuchungLoaded = false;
						_anfangsbuchungId = value;

						OnPropertyChanged("AnfangsbuchungId");
					}
				}
			}
		}
		#endregion
		#region Referenzteile
		/// <summary>
		/// Weist die Referenz der Eigenschaft <see cref="Anfangsbuchung"/> zu.
		/// </summary>
		/// <param name="value">Die neue Instanz, die dieser Eigenschaft zugewiesen werden soll.</param>
		/// <param name="raisePropertyChanged">True, wenn das Ereignis für die geänderte 
		/// Eigenschaft feuern soll.</param>
		internal protected void SetAnfangsbuchung(
			BuchungBilanzBase value,
			bool raisePropertyChanged)
		{
			// Silent attach for Anfangsbuchung. It leaves AnfangsbuchungLoaded unchanged, like the
			// other Set methods.
			this._anfangsbuchung = value;
			if (value == null)
				this._anfangsbuchungId = 0L;
			else
				this._anfangsbuchungId = value.Id;
			if (raisePropertyChanged)
				OnPropertyChanged("Anfangsbuchung");
		}
		#endregion
		#endregion
		#region Eigenschaft 'Nummer'
		/// <summary>
		/// Plain long value, marked required, shown with format "0.". Its default is 0.
		/// </summary>
		private long _nummer;

		[Required(true)]
		[DisplayFormat("0.")]
		public virtual long Nummer
		{
			get
			{
				return _nummer;
			}
			set
			{
				// Only a real change of the number sets Changed and notifies.
				if (_nummer != value)
				{
					_nummer = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Nummer"));
				}
			}
		}

		#endregion
		#region Eigenschaft 'Beginn'
		/// <summary>
		/// Start date, marked required and shown as day.month.year. A fresh instance holds
		/// DateTime.MinValue until set.
		/// </summary>
		private DateTime _beginn;

		[Required(true)]
		[TypeConverter(typeof(DateConverter))]
		[DisplayFormat("dd.MM.yyyy")]
		public virtual DateTime Beginn
		{
			get
			{
				return _beginn;
			}
			set
			{
				// DateTime comparison looks at ticks only. Assigning the same moment with another
				// DateTimeKind is not a change and raises nothing.
				if (_beginn != value)
				{
					_beginn = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Beginn"));
				}
			}
		}

		#endregion
		#region Eigenschaft 'Ende'
		/// <summary>
		/// End date without the required mark, so it may stay at DateTime.MinValue.
		/// </summary>
		private DateTime _ende;

		[TypeConverter(typeof(DateConverter))]
		[DisplayFormat("dd.MM.yyyy")]
		public virtual DateTime Ende
		{
			get
			{
				return _ende;
			}
			set
			{
				if (_ende != value)
				{
					_ende = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Ende"));
				}
			}
		}

		#endregion
		#region Eigenschaft 'Intervall'
		/// <summary>
		/// Enumeration value, marked required. A fresh instance holds the enumeration's zero value.
		/// </summary>
		private DauerbuchungIntervall _intervall;

		[Required(true)]
		public virtual DauerbuchungIntervall Intervall
		{
			get
			{
				return _intervall;
			}
			set
			{
				if (_intervall != value)
				{
					_intervall = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Intervall"));
				}
			}
		}

		#endregion
		#region Eigenschaft 'IntervallWirtschaftsjahr'
		/// <summary>
		/// Yes/no flag shown through JaNeinConverter. Its default is false.
		/// </summary>
		private bool _intervallWirtschaftsjahr;

		[TypeConverter(typeof(Vallalia.ComponentModel.JaNeinConverter))]
		public virtual bool IntervallWirtschaftsjahr
		{
			get
			{
				return _intervallWirtschaftsjahr;
			}
			set
			{
				if (_intervallWirtschaftsjahr != value)
				{
					_intervallWirtschaftsjahr = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("IntervallWirtschaftsjahr"));
				}
			}
		}

		#endregion
		#region Eigenschaft 'Ausfuehrungstag'
		/// <summary>
		/// Enumeration value, marked required, with the same change check as the other plain
		/// values.
		/// </summary>
		private DauerbuchungAusfuehrungstag _ausfuehrungstag;

		[Required(true)]
		public virtual DauerbuchungAusfuehrungstag Ausfuehrungstag
		{
			get
			{
				return _ausfuehrungstag;
			}
			set
			{
				if (_ausfuehrungstag != value)
				{
					_ausfuehrungstag = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Ausfuehrungstag"));
				}
			}
		}

		#endregion
		#region Eigenschaft 'AusfuehrungstagManuell'
		/// <summary>
		/// Nullable decimal. Null means no value was entered.
		/// </summary>
		private decimal? _ausfuehrungstagManuell;

		[DisplayFormat("0.")]
		public virtual decimal? AusfuehrungstagManuell
		{
			get
			{
				return _ausfuehrungstagManuell;
			}
			set
			{
				// Lifted comparison: null to null is no change, null to 0 is a change. 3 to 3.0 is
				// no change, because decimal equality ignores scale.
				if (_ausfuehrungstagManuell != value)
				{
					_ausfuehrungstagManuell = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("AusfuehrungstagManuell"));
				}
			}
		}

		#endregion
		#region Eigenschaft 'Gruppe'
		/// <summary>
		/// Free text. A fresh instance holds null, not an empty string.
		/// </summary>
		private string _gruppe;

		public virtual string Gruppe
		{
			get
			{
				return _gruppe;
			}
			set
			{
				// String != compares contents ordinally, so null to "" counts as a change, while
				// assigning an equal copy does not.
				if (_gruppe != value)
				{
					_gruppe = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Gruppe"));
				}
			}
		}

		#endregion
		#region Eigenschaft 'AnzahlGesamt'
		/// <summary>
		/// short, so the count is limited to −32768..32767. Required, shown as "0.".
		/// </summary>
		private short _anzahlGesamt;

		[Required(true)]
		[DisplayFormat("0.")]
		public virtual short AnzahlGesamt
		{
			get
			{
				return _anzahlGesamt;
			}
			set
			{
				if (_anzahlGesamt != value)
				{
					_anzahlGesamt = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("AnzahlGesamt"));
				}
			}
		}

		#endregion
		#region Eigenschaft 'AnzahlBeginn'
		/// <summary>
		/// Second required short count, with the same limits and change handling as AnzahlGesamt.
		/// </summary>
		private short _anzahlBeginn;

		[Required(true)]
		[DisplayFormat("0.")]
		public virtual short AnzahlBeginn
		{
			get
			{
				return _anzahlBeginn;
			}
			set
			{
				if (_anzahlBeginn != value)
				{
					_anzahlBeginn = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("AnzahlBeginn"));
				}
			}
		}

		#endregion
		#region Eigenschaft 'Rundung'
		/// <summary>
		/// Enumeration value without a required mark. It uses the same change check as the others.
		/// </summary>
		private RechnungsabgrenzungRundung _rundung;

		public virtual RechnungsabgrenzungRundung Rundung
		{
			get
			{
				return _rundung;
			}
			set
			{
				if (_rundung != value)
				{
					_rundung = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Rundung"));
				}
			}
		}

		#endregion
		#region Eigenschaft 'Konto'
		/// <summary>
		/// Required account reference. It follows the Mandant object/key protocol but carries no
		/// delete behaviour.
		/// </summary>
		private Konto _konto;

		[Required(true)]
		[DefaultValue(null)]
		public virtual Konto Konto
		{
			get
			{
				return _konto;
			}
			set
			{
				if (_konto != value)
				{
					_konto = value;
					Changed = true;
					// Key first, then the "Konto" notification. Example: assigning an account with
					// Id 40 sets KontoId to 40 without dropping anything, because the field
					// already holds that object.
					KontoId = value != null ? value.Id : 0L;
					OnPropertyChanged(new PropertyChangedEventArgs("Konto"));
				}
			}
		}

		#region Eigenschaftsreferenz Konto
		private bool _kontoLoaded;

		[Browsable(false)]
		public bool KontoLoaded
		{
			get { return _kontoLoaded; }
			set { _kontoLoaded = value; }
		}

		private long _kontoId;

		public virtual long KontoId
		{
			get { return Konto != null ? Konto.Id : _kontoId; }
			set
			{
				if (_kontoId != value)
				{
					_kontoId = value;
					OnPropertyChanged("KontoId");
					Changed = true;

					// Moving KontoId away from the held account's Id drops that object. The key
					// setter then restores the requested Id.
					if (_konto != null && _konto.Id != value)
					{
						Konto = null;
						_kontoLoaded = false;
						_kontoId = value;

						OnPropertyChanged("KontoId");
					}
				}
			}
		}
		#endregion
		#region Referenzteile
		/// <summary>
		/// Weist die Referenz der Eigenschaft <see cref="Konto"/> zu.
		/// </summary>
		/// <param name="value">Die neue Instanz, die dieser Eigenschaft zugewiesen werden soll.</param>
		/// <param name="raisePropertyChanged">True, wenn das Ereignis für die geänderte 
		/// Eigenschaft feuern soll.</param>
		internal protected void SetKonto(
			Konto value,
			bool raisePropertyChanged)
		{
			this._konto = value;
			if (value == null)
				this._kontoId = 0L;
			else
				this._kontoId = value.Id;
			if (raisePropertyChanged)
				OnPropertyChanged("Konto");
		}
		#endregion
		#endregion
		#region Eigenschaft 'GKonto'
		/// <summary>
		/// Second required account reference. It keeps its own object, key and loaded flag,
		/// independent of Konto.
		/// </summary>
		private Konto _gKonto;

		[Required(true)]
		[DefaultValue(null)]
		public virtual Konto GKonto
		{
			get
			{
				return _gKonto;
			}
			set
			{
				if (_gKonto != value)
				{
					_gKonto = value;
					Changed = true;
					// The same key-after-field order as in the Konto setter, for the same reason.
					GKontoId = value != null ? value.Id : 0L;
					OnPropertyChanged(new PropertyChangedEventArgs("GKonto"));
				}
			}
		}

		#region Eigenschaftsreferenz GKonto
		private bool _gKontoLoaded;

		[Browsable(false)]
		public bool GKontoLoaded
		{
			get { return _gKontoLoaded; }
			set { _gKontoLoaded = value; }
		}

		private long _gKontoId;

		public virtual long GKontoId
		{
			get { return GKonto != null ? GKonto.Id : _gKontoId; }
			set
			{
				if (_gKontoId != value)
				{
					_gKontoId = value;
					OnPropertyChanged("GKontoId");
					Changed = true;

					// A mismatch drops the held GKonto. Konto is not touched.
					if (_gKonto != null && _gKonto.Id != value)
					{
						GKonto = null;
						_gKontoLoaded = false;
						_gKontoId = value;

						OnPropertyChanged("GKontoId");
					}
				}
			}
		}
		#endregion
		#region Referenzteile
		/// <summary>
		/// Weist die Referenz der Eigenschaft <see cref="GKonto"/> zu.
		/// </summary>
		/// <param name="value">Die neue Instanz, die dieser Eigenschaft zugewiesen werden soll.</param>
		/// <param name="raisePropertyChanged">True, wenn das Ereignis für die geänderte 
		/// Eigenschaft feuern soll.</param>
		internal protected void SetGKonto(
			Konto value,
			bool raisePropertyChanged)
		{
			this._gKonto = value;
			if (value == null)
				this._gKontoId = 0L;
			else
				this._gKontoId = value.Id;
			if (raisePropertyChanged)
				OnPropertyChanged("GKonto");
		}
		#endregion
		#endregion
		#region Eigenschaft 'RAKonto'
		/// <summary>
		/// Optional account reference (no required mark). Its key stays 0 while unset.
		/// </summary>
		private Konto _rAKonto;

		[DefaultValue(null)]
		public virtual Konto RAKonto
		{
			get
			{
				return _rAKonto;
			}
			set
			{
				if (_rAKonto != value)
				{
					_rAKonto = value;
					Changed = true;
					RAKontoId = value != null ? value.Id : 0L;
					OnPropertyChanged(new PropertyChangedEventArgs("RAKonto"));
				}
			}
		}

		#region Eigenschaftsreferenz RAKonto
		private bool _rAKontoLoaded;

		[Browsable(false)]
		public bool RAKontoLoaded
		{
			get { return _rAKontoLoaded; }
			set { _rAKontoLoaded = value; }
		}

		private long _rAKontoId;

		public virtual long RAKontoId
		{
			get { return RAKonto != null ? RAKonto.Id : _rAKontoId; }
			set
			{
				if (_rAKontoId != value)
				{
					_rAKontoId = value;
					OnPropertyChanged("RAKontoId");
					Changed = true;

					// The same drop-and-restore sequence as the other keys, for RAKonto.
					if (_rAKonto != null && _rAKonto.Id != value)
					{
						RAKonto = null;
						_rAKontoLoaded = false;
						_rAKontoId = value;

						OnPropertyChanged("RAKontoId");
					}
				}
			}
		}
		#endregion
		#region Referenzteile
		/// <summary>
		/// Weist die Referenz der Eigenschaft <see cref="RAKonto"/> zu.
		/// </summary>
		/// <param name="value">Die neue Instanz, die dieser Eigenschaft zugewiesen werden soll.</param>
		/// <param name="raisePropertyChanged">True, wenn das Ereignis für die geänderte 
		/// Eigenschaft feuern soll.</param>
		internal protected void SetRAKonto(
			Konto value,
			bool raisePropertyChanged)
		{
			this._rAKonto = value;
			if (value == null)
				this._rAKontoId = 0L;
			else
				this._rAKontoId = value.Id;
			if (raisePropertyChanged)
				OnPropertyChanged("RAKonto");
		}
		#endregion
		#endregion
		#region Eigenschaft 'Steuerschluessel'
		/// <summary>
		/// Optional reference to a Steuerschluessel object, with the usual object/key pairing.
		/// </summary>
		private Steuerschluessel _steuerschluessel;

		[DefaultValue(null)]
		public virtual Steuerschluessel Steuerschluessel
		{
			get
			{
				return _steuerschluessel;
			}
			set
			{
				if (_steuerschluessel != value)
				{
					_steuerschluessel = value;
					Changed = true;
					SteuerschluesselId = value != null ? value.Id : 0L;
					OnPropertyChanged(new PropertyChangedEventArgs("Steuerschluessel"));
				}
			}
		}

		#region Eigenschaftsreferenz Steuerschluessel
		private bool _steuerschluesselLoaded;

		[Browsable(false)]
		public bool SteuerschluesselLoaded
		{
			get { return _steuerschluesselLoaded; }
			set { _steuerschluesselLoaded = value; }
		}

		private long _steuerschluesselId;

		public virtual long SteuerschluesselId
		{
			get { return Steuerschluessel != null ? Steuerschluessel.Id : _steuerschluesselId; }
			set
			{
				if (_steuerschluesselId != value)
				{
					_steuerschluesselId = value;
					OnPropertyChanged("SteuerschluesselId");
					Changed = true;

					// A mismatch between the held object and the new key drops the object and
					// keeps the requested key.
					if (_steuerschluessel != null && _steuerschluessel.Id != value)
					{
						Steuerschluessel = null;
						_steuerschluesselLoaded = false;
						_steuerschluesselId = value;

						OnPropertyChanged("SteuerschluesselId");
					}
				}
			}
		}
		#endregion
		#region Referenzteile
		/// <summary>
		/// Weist die Referenz der Eigenschaft <see cref="Steuerschluessel"/> zu.
		/// </summary>
		/// <param name="value">Die neue Instanz, die dieser Eigenschaft zugewiesen werden soll.</param>
		/// <param name="raisePropertyChanged">True, wenn das Ereignis für die geänderte 
		/// Eigenschaft feuern soll.</param>
		internal protected void SetSteuerschluessel(
			Steuerschluessel value,
			bool raisePropertyChanged)
		{
			this._steuerschluessel = value;
			if (value == null)
				this._steuerschluesselId = 0L;
			else
				this._steuerschluesselId = value.Id;
			if (raisePropertyChanged)
				OnPropertyChanged("Steuerschluessel");
		}
		#endregion
		#endregion
		#region Eigenschaft 'Kostenstelle'
		/// <summary>
		/// Optional reference, typed Kostenstelle.
		/// </summary>
		private Kostenstelle _kostenstelle;

		[DefaultValue(null)]
		public virtual Kostenstelle Kostenstelle
		{
			get
			{
				return _kostenstelle;
			}
			set
			{
				if (_kostenstelle != value)
				{
					_kostenstelle = value;
					Changed = true;
					KostenstelleId = value != null ? value.Id : 0L;
					OnPropertyChanged(new PropertyChangedEventArgs("Kostenstelle"));
				}
			}
		}

		#region Eigenschaftsreferenz Kostenstelle
		private bool _kostenstelleLoaded;

		[Browsable(false)]
		public bool KostenstelleLoaded
		{
			get { return _kostenstelleLoaded; }
			set { _kostenstelleLoaded = value; }
		}

		private long _kostenstelleId;

		public virtual long KostenstelleId
		{
			get { return Kostenstelle != null ? Kostenstelle.Id : _kostenstelleId; }
			set
			{
				if (_kostenstelleId != value)
				{
					_kostenstelleId = value;
					OnPropertyChanged("KostenstelleId");
					Changed = true;

					// The usual mismatch handling for KostenstelleId.
					if (_kostenstelle != null && _kostenstelle.Id != value)
					{
						Kostenstelle = null;
						_kostenstelleLoaded = false;
						_kostenstelleId = value;

						OnPropertyChanged("KostenstelleId");
					}
				}
			}
		}
		#endregion
		#region Referenzteile
		/// <summary>
		/// Weist die Referenz der Eigenschaft <see cref="Kostenstelle"/> zu.
		/// </summary>
		/// <param name="value">Die neue Instanz, die dieser Eigenschaft zugewiesen werden soll.</param>
		/// <param name="raisePropertyChanged">True, wenn das Ereignis für die geänderte 
		/// Eigenschaft feuern soll.</param>
		internal protected void SetKostenstelle(
			Kostenstelle value,
			bool raisePropertyChanged)
		{
			this._kostenstelle = value;
			if (value == null)
				this._kostenstelleId = 0L;
			else
				this._kostenstelleId = value.Id;
			if (raisePropertyChanged)
				OnPropertyChanged("Kostenstelle");
		}
		#endregion
		#endregion
		#region Eigenschaft 'Kostentraeger'
		/// <summary>
		/// Also typed Kostenstelle, but with its own field, key and flag, so it can point at a
		/// different instance than Kostenstelle.
		/// </summary>
		private Kostenstelle _kostentraeger;

		[DefaultValue(null)]
		public virtual Kostenstelle Kostentraeger
		{
			get
			{
				return _kostentraeger;
			}
			set
			{
				if (_kostentraeger != value)
				{
					_kostentraeger = value;
					Changed = true;
					KostentraegerId = value != null ? value.Id : 0L;
					OnPropertyChanged(new PropertyChangedEventArgs("Kostentraeger"));
				}
			}
		}

		#region Eigenschaftsreferenz Kostentraeger
		private bool _kostentraegerLoaded;

		[Browsable(false)]
		public bool KostentraegerLoaded
		{
			get { return _kostentraegerLoaded; }
			set { _kostentraegerLoaded = value; }
		}

		private long _kostentraegerId;

		public virtual long KostentraegerId
		{
			get { return Kostentraeger != null ? Kostentraeger.Id : _kostentraegerId; }
			set
			{
				if (_kostentraegerId != value)
				{
					_kostentraegerId = value;
					OnPropertyChanged("KostentraegerId");
					Changed = true;

					if (_kostentraeger != null && _kostentraeger.Id != value)
					{
						// Drops only the held Kostentraeger. Kostenstelle keeps its own object.
						Kostentraeger = null;
						_kostentraegerLoaded = false;
						_kostentraegerId = value;

						OnPropertyChanged("KostentraegerId");
					}
				}
			}
		}
		#endregion
		#region Referenzteile
		/// <summary>
		/// Weist die Referenz der Eigenschaft <see cref="Kostentraeger"/> zu.
		/// </summary>
		/// <param name="value">Die neue Instanz, die dieser Eigenschaft zugewiesen werden soll.</param>
		/// <param name="raisePropertyChanged">True, wenn das Ereignis für die geänderte 
		/// Eigenschaft feuern soll.</param>
		internal protected void SetKostentraeger(
			Kostenstelle value,
			bool raisePropertyChanged)
		{
			this._kostentraeger = value;
			if (value == null)
				this._kostentraegerId = 0L;
			else
				this._kostentraegerId = value.Id;
			if (raisePropertyChanged)
				OnPropertyChanged("Kostentraeger");
		}
		#endregion
		#endregion
		#region Eigenschaft 'Belegnummer'
		/// <summary>
		/// Free text. Null and empty count as different values, both here and in BaseObjectEquals.
		/// </summary>
		private string _belegnummer;

		public virtual string Belegnummer
		{
			get
			{
				return _belegnummer;
			}
			set
			{
				if (_belegnummer != value)
				{
					_belegnummer = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Belegnummer"));
				}
			}
		}

		#endregion
		#region Eigenschaft 'Belegnummer2'
		/// <summary>
		/// Second free-text field, with the same ordinal change check.
		/// </summary>
		private string _belegnummer2;

		public virtual string Belegnummer2
		{
			get
			{
				return _belegnummer2;
			}
			set
			{
				if (_belegnummer2 != value)
				{
					_belegnummer2 = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Belegnummer2"));
				}
			}
		}

		#endregion
		#region Eigenschaft 'Betrag'
		/// <summary>
		/// Amount, shown with two decimals. The stored value keeps whatever scale it was given.
		/// </summary>
		private decimal _betrag;

		[DisplayFormat("0.00")]
		public virtual decimal Betrag
		{
			get
			{
				return _betrag;
			}
			set
			{
				// Decimal equality ignores trailing zeros. Changing 10.0m to 10.00m is no change
				// and sets nothing.
				if (_betrag != value)
				{
					_betrag = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Betrag"));
				}
			}
		}

		#endregion
		#region Eigenschaft 'SollHaben'
		/// <summary>
		/// Enumeration value, marked required.
		/// </summary>
		private SollHabenKennzeichen _sollHaben;

		[Required(true)]
		public virtual SollHabenKennzeichen SollHaben
		{
			get
			{
				return _sollHaben;
			}
			set
			{
				if (_sollHaben != value)
				{
					_sollHaben = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("SollHaben"));
				}
			}
		}

		#endregion
		#region Eigenschaft 'Zusatztext'
		/// <summary>
		/// Free text, with the same null-versus-empty behaviour as the other strings.
		/// </summary>
		private string _zusatztext;

		public virtual string Zusatztext
		{
			get
			{
				return _zusatztext;
			}
			set
			{
				if (_zusatztext != value)
				{
					_zusatztext = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Zusatztext"));
				}
			}
		}

		#endregion
		#region Eigenschaft 'Textbaustein'
		private BuchungTextbaustein _textbaustein;

		/// <summary>
		/// Reference marked SetNull on deletion, where Mandant and Wirtschaftsjahr are marked
		/// Cascade.
		/// </summary>
		[OnReferredDeleted(DeleteReferrerAction.SetNull)]
		[DefaultValue(null)]
		public virtual BuchungTextbaustein Textbaustein
		{
			get
			{
				return _textbaustein;
			}
			set
			{
				if (_textbaustein != value)
				{
					_textbaustein = value;
					Changed = true;
					TextbausteinId = value != null ? value.Id : 0L;
					OnPropertyChanged(new PropertyChangedEventArgs("Textbaustein"));
				}
			}
		}

		#region Eigenschaftsreferenz Textbaustein
		private bool _textbausteinLoaded;

		[Browsable(false)]
		public bool TextbausteinLoaded
		{
			get { return _textbausteinLoaded; }
			set { _textbausteinLoaded = value; }
		}

		private long _textbausteinId;

		public virtual long TextbausteinId
		{
			get { return Textbaustein != null ? Textbaustein.Id : _textbausteinId; }
			set
			{
				if (_textbausteinId != value)
				{
					_textbausteinId = value;
					OnPropertyChanged("TextbausteinId");
					Changed = true;

					if (_textbaustein != null && _textbaustein.Id != value)
					{
						// Drops the held Textbaustein when its key is moved elsewhere. The
						// requested key is kept.
						Textbaustein = null;
						_textbausteinLoaded = false;
						_textbausteinId = value;

						OnPropertyChanged("TextbausteinId");
					}
				}
			}
		}
		#endregion
		#region Referenzteile
		/// <summary>
		/// Weist die Referenz der Eigenschaft <see cref="Textbaustein"/> zu.
		/// </summary>
		/// <param name="value">Die neue Instanz, die dieser Eigenschaft zugewiesen werden soll.</param>
		/// <param name="raisePropertyChanged">True, wenn das Ereignis für die geänderte 
		/// Eigenschaft feuern soll.</param>
		internal protected void SetTextbaustein(
			BuchungTextbaustein value,
			bool raisePropertyChanged)
		{
			// Silent attach for Textbaustein. Key 0 for null.
			this._textbaustein = value;
			if (value == null)
				this._textbausteinId = 0L;
			else
				this._textbausteinId = value.Id;
			if (raisePropertyChanged)
				OnPropertyChanged("Textbaustein");
		}
		#endregion
		#endregion
		#region Eigenschaft 'Menge'
		/// <summary>
		/// Quantity, shown with four decimals. Like Betrag, changes of scale alone are ignored.
		/// </summary>
		private decimal _menge;

		[DisplayFormat("0.0000")]
		public virtual decimal Menge
		{
			get
			{
				return _menge;
			}
			set
			{
				if (_menge != value)
				{
					_menge = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Menge"));
				}
			}
		}

		#endregion
		#region Eigenschaft 'KeinSbExport'
		/// <summary>
		/// Yes/no flag shown through JaNeinConverter. Its default is false.
		/// </summary>
		private bool _keinSbExport;

		[TypeConverter(typeof(Vallalia.ComponentModel.JaNeinConverter))]
		public virtual bool KeinSbExport
		{
			get
			{
				return _keinSbExport;
			}
			set
			{
				if (_keinSbExport != value)
				{
					_keinSbExport = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("KeinSbExport"));
				}
			}
		}

		#endregion

		/// <summary>
		/// Vergleicht zwei <see cref="Rechnungsabgrenzung"/>-Instanzen feldweise und 
		/// liefert true, wenn sie inhaltsmäßig übereinstimmen.
		/// </summary>
		public static bool BaseObjectEquals(Rechnungsabgrenzung x, Rechnungsabgrenzung y)
		{
			// Shortcut that compares every listed property with no skip predicate.
			return BaseObjectEquals(x, y, true, null);
		}

		/// <summary>
		/// Vergleicht zwei <see cref="Rechnungsabgrenzung"/>-Instanzen feldweise und 
		/// liefert true, wenn sie inhaltsmäßig übereinstimmen.
		/// </summary>
		public static bool BaseObjectEquals(Rechnungsabgrenzung x, Rechnungsabgrenzung y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			// The same instance, or two nulls, is equal without looking at any property.
			if (ReferenceEquals(x, y))
				return true;
			// Exactly one side null is unequal.
			if ((x == null) || (y == null))
				return false;
			// The predicate gets the property name and can exclude it. It is called only until the
			// first mismatch, so later names may never be asked about. References are compared
			// through their keys, and the getter prefers a held object's Id.
			if (!(ignoreProperty != null && ignoreProperty("MandantId")) && x.MandantId != y.MandantId)
				return false;
			if (!(ignoreProperty != null && ignoreProperty("WirtschaftsjahrId")) && x.WirtschaftsjahrId != y.WirtschaftsjahrId)
				return false;
			if (!(ignoreProperty != null && ignoreProperty("UrsprungsbuchungId")) && x.UrsprungsbuchungId != y.UrsprungsbuchungId)
				return false;
			if (!(ignoreProperty != null && ignoreProperty("AnfangsbuchungId")) && x.AnfangsbuchungId != y.AnfangsbuchungId)
				return false;
			if (!(ignoreProperty != null && ignoreProperty("Nummer")) && x.Nummer != y.Nummer)
				return false;
			// DateTime comparison by ticks. Kind differences do not make two instances unequal.
			if (!(ignoreProperty != null && ignoreProperty("Beginn")) && x.Beginn != y.Beginn)
				return false;
			if (!(ignoreProperty != null && ignoreProperty("Ende")) && x.Ende != y.Ende)
				return false;
			if (!(ignoreProperty != null && ignoreProperty("Intervall")) && x.Intervall != y.Intervall)
				return false;
			if (!(ignoreProperty != null && ignoreProperty("IntervallWirtschaftsjahr")) && x.IntervallWirtschaftsjahr != y.IntervallWirtschaftsjahr)
				return false;
			if (!(ignoreProperty != null && ignoreProperty("Ausfuehrungstag")) && x.Ausfuehrungstag != y.Ausfuehrungstag)
				return false;
			// Lifted nullable comparison: null equals null, and null differs from 0.
			if (!(ignoreProperty != null && ignoreProperty("AusfuehrungstagManuell")) && x.AusfuehrungstagManuell != y.AusfuehrungstagManuell)
				return false;
			// Ordinal string comparison. Null differs from "".
			if (!(ignoreProperty != null && ignoreProperty("Gruppe")) && x.Gruppe != y.Gruppe)
				return false;
			if (!(ignoreProperty != null && ignoreProperty("AnzahlGesamt")) && x.AnzahlGesamt != y.AnzahlGesamt)
				return false;
			if (!(ignoreProperty != null && ignoreProperty("AnzahlBeginn")) && x.AnzahlBeginn != y.AnzahlBeginn)
				return false;
			if (!(ignoreProperty != null && ignoreProperty("Rundung")) && x.Rundung != y.Rundung)
				return false;
			// Keys only. Two instances with different Konto objects that share Id 40 compare
			// equal.
			if (!(ignoreProperty != null && ignoreProperty("KontoId")) && x.KontoId != y.KontoId)
				return false;
			if (!(ignoreProperty != null && ignoreProperty("GKontoId")) && x.GKontoId != y.GKontoId)
				return false;
			if (!(ignoreProperty != null && ignoreProperty("RAKontoId")) && x.RAKontoId != y.RAKontoId)
				return false;
			if (!(ignoreProperty != null && ignoreProperty("SteuerschluesselId")) && x.SteuerschluesselId != y.SteuerschluesselId)
				return false;
			if (!(ignoreProperty != null && ignoreProperty("KostenstelleId")) && x.KostenstelleId != y.KostenstelleId)
				return false;
			if (!(ignoreProperty != null && ignoreProperty("KostentraegerId")) && x.KostentraegerId != y.KostentraegerId)
				return false;
			if (!(ignoreProperty != null && ignoreProperty("Belegnummer")) && x.Belegnummer != y.Belegnummer)
				return false;
			if (!(ignoreProperty != null && ignoreProperty("Belegnummer2")) && x.Belegnummer2 != y.Belegnummer2)
				return false;
			// 10.0m and 10.00m compare equal. With a predicate that skips "Betrag", 10 and 20
			// would also pass.
			if (!(ignoreProperty != null && ignoreProperty("Betrag")) && x.Betrag != y.Betrag)
				return false;
			if (!(ignoreProperty != null && ignoreProperty("SollHaben")) && x.SollHaben != y.SollHaben)
				return false;
			if (!(ignoreProperty != null && ignoreProperty("Zusatztext")) && x.Zusatztext != y.Zusatztext)
				return false;
			if (!(ignoreProperty != null && ignoreProperty("TextbausteinId")) && x.TextbausteinId != y.TextbausteinId)
				return false;
			if (!(ignoreProperty != null && ignoreProperty("Menge")) && x.Menge != y.Menge)
				return false;
			if (!(ignoreProperty != null && ignoreProperty("KeinSbExport")) && x.KeinSbExport != y.KeinSbExport)
				return false;

			// Reached only when no listed property differs. The object's own Id and the loaded
			// flags are not among the checked properties.
			return true;
		}
	}
}
