using System;
using System.ComponentModel;
using System.Text;
using Vallalia;
using Vallalia.ComponentModel;

namespace DrariRia {
	/// <summary>
	/// Ein Grundstück im Bestand eines Mandanten: Lage, Kauf (Notar, Urkunde, Kaufpreis), das Wirtschaftsgut der
	/// Anlagenbuchhaltung und die Sicherheiten und Versicherungen, die darauf liegen.
	/// </summary>
	[Serializable]
	public class MdBestandGrundstueck : MdBestandBase {
		private string _strasse;
		private string _hausnummer;
		private string _gemarkung;
		private string _flurnummer;
		private decimal _qM;
		private bool _erschlossen;
		private DateTime _datum;
		private string _urkundennummer;
		private decimal _kaufpreis;
		private bool _auflassungserklaerung;
		private bool _eigentumsuebergang;
		private long _gemeindeId;
		private bool _gemeindeLoaded;
		private Gemeinde _gemeinde;
		private long _notarId;
		private bool _notarLoaded;
		private Person _notar;
		private long _wirtschaftsgutId;
		private bool _wirtschaftsgutLoaded;
		private Vallalia.Rechnungswesen.Wirtschaftsgut _wirtschaftsgut;
		private readonly MdBestandSicherheitCollection _sicherheiten;
		private readonly MdBestandVersicherungCollection _versicherungen;

		public MdBestandGrundstueck() {
			_sicherheiten = new MdBestandSicherheitCollection(this);
			_versicherungen = new MdBestandVersicherungCollection(this);
		}

		public virtual string Strasse {
			get {
				return _strasse;
			}
			set {
				if (_strasse != value) {
					_strasse = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Strasse"));
				}
			}
		}

		public virtual string Hausnummer {
			get {
				return _hausnummer;
			}
			set {
				if (_hausnummer != value) {
					_hausnummer = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Hausnummer"));
				}
			}
		}

		public virtual string Gemarkung {
			get {
				return _gemarkung;
			}
			set {
				if (_gemarkung != value) {
					_gemarkung = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Gemarkung"));
				}
			}
		}

		public virtual string Flurnummer {
			get {
				return _flurnummer;
			}
			set {
				if (_flurnummer != value) {
					_flurnummer = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Flurnummer"));
				}
			}
		}

		[Vallalia.ComponentModel.DisplayFormat("N3")]
		public virtual decimal QM {
			get {
				return _qM;
			}
			set {
				if (_qM != value) {
					_qM = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("QM"));
				}
			}
		}

		[TypeConverter(typeof(JaNeinConverter))]
		public virtual bool Erschlossen {
			get {
				return _erschlossen;
			}
			set {
				if (_erschlossen != value) {
					_erschlossen = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Erschlossen"));
				}
			}
		}

		[TypeConverter(typeof(Vallalia.ComponentModel.DateConverter))]
		[Vallalia.ComponentModel.DisplayFormat("dd.MM.yyyy")]
		public virtual DateTime Datum {
			get {
				return _datum;
			}
			set {
				if (_datum != value) {
					_datum = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Datum"));
				}
			}
		}

		public virtual string Urkundennummer {
			get {
				return _urkundennummer;
			}
			set {
				if (_urkundennummer != value) {
					_urkundennummer = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Urkundennummer"));
				}
			}
		}

		[Vallalia.ComponentModel.DisplayFormat("N2")]
		public virtual decimal Kaufpreis {
			get {
				return _kaufpreis;
			}
			set {
				if (_kaufpreis != value) {
					_kaufpreis = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Kaufpreis"));
				}
			}
		}

		[TypeConverter(typeof(JaNeinConverter))]
		public virtual bool Auflassungserklaerung {
			get {
				return _auflassungserklaerung;
			}
			set {
				if (_auflassungserklaerung != value) {
					_auflassungserklaerung = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Auflassungserklaerung"));
				}
			}
		}

		[TypeConverter(typeof(JaNeinConverter))]
		public virtual bool Eigentumsuebergang {
			get {
				return _eigentumsuebergang;
			}
			set {
				if (_eigentumsuebergang != value) {
					_eigentumsuebergang = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Eigentumsuebergang"));
				}
			}
		}

		[OnReferredDeleted(DeleteReferrerAction.SetNull)]
		[DefaultValue(null)]
		public virtual Gemeinde Gemeinde {
			get {
				return _gemeinde;
			}
			set {
				if (_gemeinde != value) {
					_gemeinde = value;
					Changed = true;
					GemeindeId = value != null ? value.Id : 0;
					OnPropertyChanged(new PropertyChangedEventArgs("Gemeinde"));
				}
			}
		}

		[Browsable(false)]
		public bool GemeindeLoaded {
			get {
				return _gemeindeLoaded;
			}
			set {
				_gemeindeLoaded = value;
			}
		}

		[Browsable(false)]
		public virtual long GemeindeId {
			get => Gemeinde?.Id ?? _gemeindeId;
			set {
				if (_gemeindeId == value)
					return;
				_gemeindeId = value;
				OnPropertyChanged(nameof(GemeindeId));
				Changed = true;
				// release referred object if requested Id doesn't match it
				if (_gemeinde != null && _gemeinde.Id != value) {
					Gemeinde = null;
					_gemeindeLoaded = false;
					_gemeindeId = value;
					OnPropertyChanged(nameof(GemeindeId));
				}
			}
		}

		/// <summary>
		/// Sets the referred object. To be used by ORM mapper only.
		/// Prevents PropertyChanged event from being raised.
		/// </summary>
		internal protected void SetGemeinde(Gemeinde value, bool raisePropertyChanged) {
			_gemeinde = value;
			if (value == null)
				_gemeindeId = 0;
			else
				_gemeindeId = value.Id;
			if (raisePropertyChanged)
				OnPropertyChanged(nameof(Gemeinde));
		}

		[OnReferredDeleted(DeleteReferrerAction.SetNull)]
		[DefaultValue(null)]
		public virtual Person Notar {
			get {
				return _notar;
			}
			set {
				if (_notar != value) {
					_notar = value;
					Changed = true;
					NotarId = value != null ? value.Id : 0;
					OnPropertyChanged(new PropertyChangedEventArgs("Notar"));
				}
			}
		}

		[Browsable(false)]
		public bool NotarLoaded {
			get {
				return _notarLoaded;
			}
			set {
				_notarLoaded = value;
			}
		}

		[Browsable(false)]
		public virtual long NotarId {
			get => Notar?.Id ?? _notarId;
			set {
				if (_notarId == value)
					return;
				_notarId = value;
				OnPropertyChanged(nameof(NotarId));
				Changed = true;
				// release referred object if requested Id doesn't match it
				if (_notar != null && _notar.Id != value) {
					Notar = null;
					_notarLoaded = false;
					_notarId = value;
					OnPropertyChanged(nameof(NotarId));
				}
			}
		}

		/// <summary>
		/// Sets the referred object. To be used by ORM mapper only.
		/// Prevents PropertyChanged event from being raised.
		/// </summary>
		internal protected void SetNotar(Person value, bool raisePropertyChanged) {
			_notar = value;
			if (value == null)
				_notarId = 0;
			else
				_notarId = value.Id;
			if (raisePropertyChanged)
				OnPropertyChanged(nameof(Notar));
		}

		[OnReferredDeleted(DeleteReferrerAction.SetNull)]
		[DefaultValue(null)]
		public virtual Vallalia.Rechnungswesen.Wirtschaftsgut Wirtschaftsgut {
			get {
				return _wirtschaftsgut;
			}
			set {
				if (_wirtschaftsgut != value) {
					_wirtschaftsgut = value;
					Changed = true;
					WirtschaftsgutId = value != null ? value.Id : 0;
					OnPropertyChanged(new PropertyChangedEventArgs("Wirtschaftsgut"));
				}
			}
		}

		[Browsable(false)]
		public bool WirtschaftsgutLoaded {
			get {
				return _wirtschaftsgutLoaded;
			}
			set {
				_wirtschaftsgutLoaded = value;
			}
		}

		[Browsable(false)]
		public virtual long WirtschaftsgutId {
			get => Wirtschaftsgut?.Id ?? _wirtschaftsgutId;
			set {
				if (_wirtschaftsgutId == value)
					return;
				_wirtschaftsgutId = value;
				OnPropertyChanged(nameof(WirtschaftsgutId));
				Changed = true;
				// release referred object if requested Id doesn't match it
				if (_wirtschaftsgut != null && _wirtschaftsgut.Id != value) {
					Wirtschaftsgut = null;
					_wirtschaftsgutLoaded = false;
					_wirtschaftsgutId = value;
					OnPropertyChanged(nameof(WirtschaftsgutId));
				}
			}
		}

		/// <summary>
		/// Sets the referred object. To be used by ORM mapper only.
		/// Prevents PropertyChanged event from being raised.
		/// </summary>
		internal protected void SetWirtschaftsgut(Vallalia.Rechnungswesen.Wirtschaftsgut value, bool raisePropertyChanged) {
			_wirtschaftsgut = value;
			if (value == null)
				_wirtschaftsgutId = 0;
			else
				_wirtschaftsgutId = value.Id;
			if (raisePropertyChanged)
				OnPropertyChanged(nameof(Wirtschaftsgut));
		}

		/// <summary>
		/// Die Sicherheiten, die auf diesem Grundstück liegen. Gespeicherte Sicherheiten werden nicht entfernt,
		/// sondern als gelöscht markiert.
		/// </summary>
		[Browsable(false)]
		public MdBestandSicherheitCollection Sicherheiten {
			get {
				return _sicherheiten;
			}
		}

		[Browsable(false)]
		public bool SicherheitenLoaded { get; set; }

		/// <summary>
		/// Die Versicherungen des Grundstücks.
		/// </summary>
		[Browsable(false)]
		public MdBestandVersicherungCollection Versicherungen {
			get {
				return _versicherungen;
			}
		}

		[Browsable(false)]
		public bool VersicherungenLoaded { get; set; }

		/// <summary>
		/// Die Fehler des Grundstücks selbst, ohne die der Sicherheiten und Versicherungen.
		/// </summary>
		[Browsable(false)]
		public string ErrorWithoutCollections {
			get {
				return base.Error;
			}
		}

		/// <summary>
		/// Die Fehler des Grundstücks, seiner Sicherheiten und seiner Versicherungen, einer je Zeile.
		/// </summary>
		[Browsable(false)]
		public override string Error {
			get {
				var sb = new StringBuilder();
				foreach (string error in new[] { ErrorWithoutCollections, Sicherheiten.Error, Versicherungen.Error }) {
					if (!string.IsNullOrEmpty(error))
						sb.AppendLine(error);
				}
				return sb.ToString().TrimEnd();
			}
		}

		protected override string GetColumnError(string columnName) {
			switch (columnName) {
				case nameof(Bezeichnung):
					if (string.IsNullOrWhiteSpace(Bezeichnung))
						return "Die Bezeichnung des Grundstücks muss angegeben werden.";
					break;
				case nameof(MandantId):
					if (MandantId == 0)
						return "Das Grundstück muss einem Mandanten zugeordnet sein.";
					break;
			}
			return base.GetColumnError(columnName);
		}

		public override string ToString() {
			return Bezeichnung ?? string.Empty;
		}

		public static bool BaseObjectEquals(MdBestandGrundstueck x, MdBestandGrundstueck y) {
			return BaseObjectEquals(x, y, true, null);
		}

		public static bool BaseObjectEquals(MdBestandGrundstueck x, MdBestandGrundstueck y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null) {
			if (x == y)
				return true;
			if (x == null || y == null)
				return false;
			if (!MdBestandBase.BaseObjectEquals(x, y, treatNullAndEmptyArrayAsEqual, ignoreProperty))
				return false;
			if (!(ignoreProperty != null && ignoreProperty(nameof(Strasse)) ||
				x.Strasse == y.Strasse))
				return false;
			if (!(ignoreProperty != null && ignoreProperty(nameof(Hausnummer)) ||
				x.Hausnummer == y.Hausnummer))
				return false;
			if (!(ignoreProperty != null && ignoreProperty(nameof(Gemarkung)) ||
				x.Gemarkung == y.Gemarkung))
				return false;
			if (!(ignoreProperty != null && ignoreProperty(nameof(Flurnummer)) ||
				x.Flurnummer == y.Flurnummer))
				return false;
			if (!(ignoreProperty != null && ignoreProperty(nameof(QM)) ||
				x.QM == y.QM))
				return false;
			if (!(ignoreProperty != null && ignoreProperty(nameof(Erschlossen)) ||
				x.Erschlossen == y.Erschlossen))
				return false;
			if (!(ignoreProperty != null && ignoreProperty(nameof(Datum)) ||
				x.Datum == y.Datum))
				return false;
			if (!(ignoreProperty != null && ignoreProperty(nameof(Urkundennummer)) ||
				x.Urkundennummer == y.Urkundennummer))
				return false;
			if (!(ignoreProperty != null && ignoreProperty(nameof(Kaufpreis)) ||
				x.Kaufpreis == y.Kaufpreis))
				return false;
			if (!(ignoreProperty != null && ignoreProperty(nameof(Auflassungserklaerung)) ||
				x.Auflassungserklaerung == y.Auflassungserklaerung))
				return false;
			if (!(ignoreProperty != null && ignoreProperty(nameof(Eigentumsuebergang)) ||
				x.Eigentumsuebergang == y.Eigentumsuebergang))
				return false;
			if (!(ignoreProperty != null && ignoreProperty(nameof(GemeindeId)) ||
				x.GemeindeId == y.GemeindeId))
				return false;
			if (!(ignoreProperty != null && ignoreProperty(nameof(NotarId)) ||
				x.NotarId == y.NotarId))
				return false;
			if (!(ignoreProperty != null && ignoreProperty(nameof(WirtschaftsgutId)) ||
				x.WirtschaftsgutId == y.WirtschaftsgutId))
				return false;
			return true;
		}
	}
}
