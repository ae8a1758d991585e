namespace DrariRia {
	using System;
	using System.ComponentModel;
	using System.Xml.Serialization;
	using Vallalia.Fachlich;
	using Vallalia.ComponentModel;
	using Vallalia.Utils;
	using Vallalia.Common.OsTools.Annotations;
	using Vallalia;

	/// <summary>
	/// Klasse für Kundeninfos, die per Synchronisation ausgetauscht wurden (Web-Handy)
	/// </summary>
	[Serializable]
	public class KundeninfoWertSync : BaseObject  {
		private Firma _firma;
		/// <summary>
		/// Kept as a bare id. Unlike Firma and KundeninfoWert, it has no navigation object or
		/// Loaded flag, so nothing resets it when other relations change.
		/// </summary>
		private long _kundeninfoTypId;
		private KundeninfoWert _kundeninfoWert;

		public KundeninfoWertSync() {
		}
		/// <summary>
		/// Beziehung zu Firma
		/// </summary>
		[Required(true)]
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		public virtual Firma Firma {
			get { return _firma; }
			set {
				if (_firma != value) {
					_firma = value;
					Changed = true;
					// Assigning the object first means the FirmaId setter finds matching ids and
					// does not drop the company again. Clearing Firma sets FirmaId to 0.
					FirmaId = value != null ? value.Id : 0;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(nameof(Firma)));
				}
			}
		}

		/// <summary>
		/// ID vom Kundeninfotyp
		/// </summary>
		[Required(true)]
		[DisplayFormat("0.")]
		public virtual long KundeninfoTypId {
			get { return _kundeninfoTypId; }
			set {
				if (_kundeninfoTypId != value) {
					_kundeninfoTypId = value;
					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(nameof(KundeninfoTypId)));
				}
			}
		}

		/// <summary>
		/// Beziehung zu (Eltern-) Kundeninfowert
		/// </summary>
		[Required(true)]
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		public virtual KundeninfoWert KundeninfoWert {
			get { return _kundeninfoWert; }
			set {
				if (_kundeninfoWert != value) {
					_kundeninfoWert = value;
					Changed = true;
					KundeninfoWertId = value != null ? value.Id : 0;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(nameof(KundeninfoWert)));
				}
			}
		}


		private bool _firmaLoaded;
		/// <summary>
		/// Die Eigenschaft gibt an, ob die Beziehungen zu "Firma" geladen ist oder nicht.
		/// <para>true: Beziehung "Firma" ist schon geladen oder ist NULL</para>
		/// <para>false: Beziehung "Firma" kann nachgeladen werden, falls noch nicht geschehen.</para>
		/// </summary>
		[Browsable(false)]
		public bool FirmaLoaded {
			get { return _firmaLoaded; }
			set { _firmaLoaded = value; }
		}

		private long _firmaId;
		/// <summary>
		/// ID des mit ihr in Beziehung stehenden Objektes
		/// <para>Achtung: Hat nur dann einen Wert, wenn das entsprechende referenzierte Objekt nicht geladen wurde.</para>
		/// </summary>
		public virtual long FirmaId {
			// A loaded company wins over the stored id, so this follows the company's current Id.
			get { return (null != Firma) ? Firma.Id : _firmaId; }
			set {
				if (_firmaId != value) {
					_firmaId = value;
					OnPropertyChanged("FirmaId");
					Changed = true;

					// A company whose Id differs from the new value is discarded. Clearing Firma
					// runs its setter, which sets _firmaId to 0, so the value is restored
					// afterwards. Example: company 12 loaded, FirmaId set to 30: _firmaId goes 30,
					// 0, 30, and FirmaLoaded turns false so company 30 can be fetched.
					bool loadbar = (null != _firma) && (_firma.Id != value);
					if (loadbar) {
						Firma = null;
						_firmaLoaded = false;
						_firmaId = value;
						OnPropertyChanged("FirmaId");
					}
				}
			}
		}
		/// <summary>
		/// Setzt die Beziehung auf das übergebene Objekt ohne die Beziehung als geändert anzusehen
		/// </summary>
		/// <param name="value">das neue Objekt</param>
		protected internal void SetFirma(Firma value, bool raisePropertyChanged) {
			// Used when filling from storage. Changed is not set, the Loaded flag is left as it
			// is, and FirmaId gets no event.
			_firma = value;
			if (value == null)
				_firmaId = 0;
			else
				_firmaId = value.Id;

			if (raisePropertyChanged)
				OnPropertyChanged("Firma");
		}


		private bool _kundeninfoWertLoaded;
		/// <summary>
		/// Die Eigenschaft gibt an, ob die Beziehungen zu "KundeninfoWert" geladen ist oder nicht.
		/// <para>true: Beziehung "KundeninfoWert" ist schon geladen oder ist NULL</para>
		/// <para>false: Beziehung "KundeninfoWert" kann nachgeladen werden, falls noch nicht geschehen.</para>
		/// </summary>
		[Browsable(false)]
		public bool KundeninfoWertLoaded {
			get { return _kundeninfoWertLoaded; }
			set { _kundeninfoWertLoaded = value; }
		}

		private long _kundeninfoWertId;
		/// <summary>
		/// ID des mit ihr in Beziehung stehenden Objektes
		/// <para>Achtung: Hat nur dann einen Wert, wenn das entsprechende referenzierte Objekt nicht geladen wurde.</para>
		/// </summary>
		public virtual long KundeninfoWertId {
			get { return (null != KundeninfoWert) ? KundeninfoWert.Id : _kundeninfoWertId; }
			set {
				if (_kundeninfoWertId != value) {
					_kundeninfoWertId = value;
					OnPropertyChanged("KundeninfoWertId");
					Changed = true;

					// Same order as for FirmaId: the nested clear resets the id to 0 before it is
					// written back.
					bool loadbar = (null != _kundeninfoWert) && (_kundeninfoWert.Id != value);
					if (loadbar) {
						KundeninfoWert = null;
						_kundeninfoWertLoaded = false;
						_kundeninfoWertId = value;
						OnPropertyChanged("KundeninfoWertId");
					}
				}
			}
		}
		/// <summary>
		/// Setzt die Beziehung auf das übergebene Objekt ohne die Beziehung als geändert anzusehen
		/// </summary>
		/// <param name="value">das neue Objekt</param>
		protected internal void SetKundeninfoWert(KundeninfoWert value, bool raisePropertyChanged) {
			// Unlike the property setter, this does not mark the record changed and raises only
			// the KundeninfoWert event.
			_kundeninfoWert = value;
			if (value == null)
				_kundeninfoWertId = 0;
			else
				_kundeninfoWertId = value.Id;

			if (raisePropertyChanged)
				OnPropertyChanged("KundeninfoWert");
		}


		public static bool BaseObjectEquals(KundeninfoWertSync x, KundeninfoWertSync y) {
			return KundeninfoWertSync.BaseObjectEquals(x, y, true, null);
		}

		/// <summary>
		/// Überprüft, ob die Eigenschaften von 2 Objekten den gleichen Inhalt haben
		/// </summary>
		/// <param name="x">Erstes Objekt</param>
		/// <param name="y">Zweites Objekt</param>
		/// <param name="ignoreProperty">Eigenschaften dieser Methode werden zum Vergleich nicht herangezogen</param>
		/// <returns></returns>
		public static bool BaseObjectEquals(KundeninfoWertSync x, KundeninfoWertSync y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null) {
			if (Object.ReferenceEquals(x, y))
				return true;
			else if ((x == null) || (y == null))
				return false;

			// All three values compare as ids. Loaded and unloaded copies are equal as long as
			// their ids match.
			if (!((ignoreProperty != null && ignoreProperty("FirmaId")) || (x.FirmaId == y.FirmaId)))
				return false;

			if (!((ignoreProperty != null && ignoreProperty("KundeninfoTypId")) || (x.KundeninfoTypId == y.KundeninfoTypId)))
				return false;

			if (!((ignoreProperty != null && ignoreProperty("KundeninfoWertId")) || (x.KundeninfoWertId == y.KundeninfoWertId)))
				return false;


			return true;
		}

	}

}
