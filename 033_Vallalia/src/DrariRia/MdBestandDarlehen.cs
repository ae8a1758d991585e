using System;
using System.ComponentModel;
using System.Text;
using Vallalia;
using Vallalia.ComponentModel;

namespace DrariRia {
	/// <summary>
	/// Ein Darlehen im Bestand eines Mandanten: Art (Annuitäten- oder Tilgungsdarlehen), Summe, Beginn, Laufzeit, Rate,
	/// die Konten der Buchhaltung (aus dem Kontenplan oder als Kontonummern der Buchhaltung, „Vp“), die Zinsintervalle,
	/// Sondertilgungen, Sicherheiten, Erfassungskorrekturen und Kostenstellen.
	/// </summary>
	[Serializable]
	public class MdBestandDarlehen : MdBestandBase {
		private string _nummer;
		private MdBestandDarlehenart _art;
		private DateTime _beginndatum;
		private decimal _darlehensumme;
		private decimal _auszahlungsbetrag;
		private decimal _disagio;
		private decimal _ratenbetrag;
		private decimal _tilgungsprozentsatz;
		private int _laufzeit;
		private MdBestandLaufzeitart _laufzeitart;
		private MdBestandZahlungsintervall _zahlungsintervall;
		private bool _sondertilgungMoeglich;
		private decimal _maxSumSondertilgung;
		private bool _kontenbezugAusVp;
		private long _darlehenskontoVp;
		private long _zinskontoVp;
		private long _darlehenskontoId;
		private bool _darlehenskontoLoaded;
		private Vallalia.Rechnungswesen.Sachkonto _darlehenskonto;
		private long _zinskontoId;
		private bool _zinskontoLoaded;
		private Vallalia.Rechnungswesen.Sachkonto _zinskonto;
		private long _zustaendigId;
		private bool _zustaendigLoaded;
		private Sachbearbeiter _zustaendig;
		private long _kostenstelleId;
		private bool _kostenstelleLoaded;
		private Vallalia.Rechnungswesen.Kostenstelle _kostenstelle;
		private readonly MdBestandZinsintervallCollection _zinsintervall;
		private readonly MdBestandSondertilgungCollection _sondertilgung;
		private readonly MdBestandSicherheitCollection _sicherheiten;
		private readonly MdBestandErfassungskorrekturCollection _erfassungskorrekturen;
		private readonly MdBestandKostenstelleCollection _kostenstellen;

		public MdBestandDarlehen() {
			_zinsintervall = new MdBestandZinsintervallCollection(this);
			_sondertilgung = new MdBestandSondertilgungCollection(this);
			_sicherheiten = new MdBestandSicherheitCollection(this);
			_erfassungskorrekturen = new MdBestandErfassungskorrekturCollection(this);
			_kostenstellen = new MdBestandKostenstelleCollection(this);
		}

		public virtual string Nummer {
			get {
				return _nummer;
			}
			set {
				if (_nummer != value) {
					_nummer = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Nummer"));
				}
			}
		}

		public virtual MdBestandDarlehenart Art {
			get {
				return _art;
			}
			set {
				if (_art != value) {
					_art = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Art"));
				}
			}
		}

		[TypeConverter(typeof(Vallalia.ComponentModel.DateConverter))]
		[Vallalia.ComponentModel.DisplayFormat("dd.MM.yyyy")]
		public virtual DateTime Beginndatum {
			get {
				return _beginndatum;
			}
			set {
				if (_beginndatum != value) {
					_beginndatum = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Beginndatum"));
				}
			}
		}

		[Vallalia.ComponentModel.DisplayFormat("N2")]
		public virtual decimal Darlehensumme {
			get {
				return _darlehensumme;
			}
			set {
				if (_darlehensumme != value) {
					_darlehensumme = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Darlehensumme"));
				}
			}
		}

		[Vallalia.ComponentModel.DisplayFormat("N2")]
		public virtual decimal Auszahlungsbetrag {
			get {
				return _auszahlungsbetrag;
			}
			set {
				if (_auszahlungsbetrag != value) {
					_auszahlungsbetrag = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Auszahlungsbetrag"));
				}
			}
		}

		[Vallalia.ComponentModel.DisplayFormat("N2")]
		public virtual decimal Disagio {
			get {
				return _disagio;
			}
			set {
				if (_disagio != value) {
					_disagio = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Disagio"));
				}
			}
		}

		[Vallalia.ComponentModel.DisplayFormat("N2")]
		public virtual decimal Ratenbetrag {
			get {
				return _ratenbetrag;
			}
			set {
				if (_ratenbetrag != value) {
					_ratenbetrag = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Ratenbetrag"));
				}
			}
		}

		[Vallalia.ComponentModel.DisplayFormat("N2")]
		public virtual decimal Tilgungsprozentsatz {
			get {
				return _tilgungsprozentsatz;
			}
			set {
				if (_tilgungsprozentsatz != value) {
					_tilgungsprozentsatz = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Tilgungsprozentsatz"));
				}
			}
		}

		public virtual int Laufzeit {
			get {
				return _laufzeit;
			}
			set {
				if (_laufzeit != value) {
					_laufzeit = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Laufzeit"));
				}
			}
		}

		public virtual MdBestandLaufzeitart Laufzeitart {
			get {
				return _laufzeitart;
			}
			set {
				if (_laufzeitart != value) {
					_laufzeitart = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Laufzeitart"));
				}
			}
		}

		public virtual MdBestandZahlungsintervall Zahlungsintervall {
			get {
				return _zahlungsintervall;
			}
			set {
				if (_zahlungsintervall != value) {
					_zahlungsintervall = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Zahlungsintervall"));
				}
			}
		}

		[TypeConverter(typeof(JaNeinConverter))]
		public virtual bool SondertilgungMoeglich {
			get {
				return _sondertilgungMoeglich;
			}
			set {
				if (_sondertilgungMoeglich != value) {
					_sondertilgungMoeglich = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("SondertilgungMoeglich"));
				}
			}
		}

		[Vallalia.ComponentModel.DisplayFormat("N2")]
		public virtual decimal MaxSumSondertilgung {
			get {
				return _maxSumSondertilgung;
			}
			set {
				if (_maxSumSondertilgung != value) {
					_maxSumSondertilgung = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("MaxSumSondertilgung"));
				}
			}
		}

		[TypeConverter(typeof(JaNeinConverter))]
		public virtual bool KontenbezugAusVp {
			get {
				return _kontenbezugAusVp;
			}
			set {
				if (_kontenbezugAusVp != value) {
					_kontenbezugAusVp = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("KontenbezugAusVp"));
				}
			}
		}

		public virtual long DarlehenskontoVp {
			get {
				return _darlehenskontoVp;
			}
			set {
				if (_darlehenskontoVp != value) {
					_darlehenskontoVp = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("DarlehenskontoVp"));
				}
			}
		}

		public virtual long ZinskontoVp {
			get {
				return _zinskontoVp;
			}
			set {
				if (_zinskontoVp != value) {
					_zinskontoVp = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("ZinskontoVp"));
				}
			}
		}

		[OnReferredDeleted(DeleteReferrerAction.SetNull)]
		[DefaultValue(null)]
		public virtual Vallalia.Rechnungswesen.Sachkonto Darlehenskonto {
			get {
				return _darlehenskonto;
			}
			set {
				if (_darlehenskonto != value) {
					_darlehenskonto = value;
					Changed = true;
					DarlehenskontoId = value != null ? value.Id : 0;
					OnPropertyChanged(new PropertyChangedEventArgs("Darlehenskonto"));
				}
			}
		}

		[Browsable(false)]
		public bool DarlehenskontoLoaded {
			get {
				return _darlehenskontoLoaded;
			}
			set {
				_darlehenskontoLoaded = value;
			}
		}

		[Browsable(false)]
		public virtual long DarlehenskontoId {
			get => Darlehenskonto?.Id ?? _darlehenskontoId;
			set {
				if (_darlehenskontoId == value)
					return;
				_darlehenskontoId = value;
				OnPropertyChanged(nameof(DarlehenskontoId));
				Changed = true;
				// release referred object if requested Id doesn't match it
				if (_darlehenskonto != null && _darlehenskonto.Id != value) {
					Darlehenskonto = null;
					_darlehenskontoLoaded = false;
					_darlehenskontoId = value;
					OnPropertyChanged(nameof(DarlehenskontoId));
				}
			}
		}

		/// <summary>
		/// Sets the referred object. To be used by ORM mapper only.
		/// Prevents PropertyChanged event from being raised.
		/// </summary>
		internal protected void SetDarlehenskonto(Vallalia.Rechnungswesen.Sachkonto value, bool raisePropertyChanged) {
			_darlehenskonto = value;
			_darlehenskontoId = value == null ? 0 : value.Id;
			if (raisePropertyChanged)
				OnPropertyChanged(nameof(Darlehenskonto));
		}

		[OnReferredDeleted(DeleteReferrerAction.SetNull)]
		[DefaultValue(null)]
		public virtual Vallalia.Rechnungswesen.Sachkonto Zinskonto {
			get {
				return _zinskonto;
			}
			set {
				if (_zinskonto != value) {
					_zinskonto = value;
					Changed = true;
					ZinskontoId = value != null ? value.Id : 0;
					OnPropertyChanged(new PropertyChangedEventArgs("Zinskonto"));
				}
			}
		}

		[Browsable(false)]
		public bool ZinskontoLoaded {
			get {
				return _zinskontoLoaded;
			}
			set {
				_zinskontoLoaded = value;
			}
		}

		[Browsable(false)]
		public virtual long ZinskontoId {
			get => Zinskonto?.Id ?? _zinskontoId;
			set {
				if (_zinskontoId == value)
					return;
				_zinskontoId = value;
				OnPropertyChanged(nameof(ZinskontoId));
				Changed = true;
				// release referred object if requested Id doesn't match it
				if (_zinskonto != null && _zinskonto.Id != value) {
					Zinskonto = null;
					_zinskontoLoaded = false;
					_zinskontoId = value;
					OnPropertyChanged(nameof(ZinskontoId));
				}
			}
		}

		/// <summary>
		/// Sets the referred object. To be used by ORM mapper only.
		/// Prevents PropertyChanged event from being raised.
		/// </summary>
		internal protected void SetZinskonto(Vallalia.Rechnungswesen.Sachkonto value, bool raisePropertyChanged) {
			_zinskonto = value;
			_zinskontoId = value == null ? 0 : value.Id;
			if (raisePropertyChanged)
				OnPropertyChanged(nameof(Zinskonto));
		}

		[OnReferredDeleted(DeleteReferrerAction.SetNull)]
		[DefaultValue(null)]
		public virtual Sachbearbeiter Zustaendig {
			get {
				return _zustaendig;
			}
			set {
				if (_zustaendig != value) {
					_zustaendig = value;
					Changed = true;
					ZustaendigId = value != null ? value.Id : 0;
					OnPropertyChanged(new PropertyChangedEventArgs("Zustaendig"));
				}
			}
		}

		[Browsable(false)]
		public bool ZustaendigLoaded {
			get {
				return _zustaendigLoaded;
			}
			set {
				_zustaendigLoaded = value;
			}
		}

		[Browsable(false)]
		public virtual long ZustaendigId {
			get => Zustaendig?.Id ?? _zustaendigId;
			set {
				if (_zustaendigId == value)
					return;
				_zustaendigId = value;
				OnPropertyChanged(nameof(ZustaendigId));
				Changed = true;
				// release referred object if requested Id doesn't match it
				if (_zustaendig != null && _zustaendig.Id != value) {
					Zustaendig = null;
					_zustaendigLoaded = false;
					_zustaendigId = value;
					OnPropertyChanged(nameof(ZustaendigId));
				}
			}
		}

		/// <summary>
		/// Sets the referred object. To be used by ORM mapper only.
		/// Prevents PropertyChanged event from being raised.
		/// </summary>
		internal protected void SetZustaendig(Sachbearbeiter value, bool raisePropertyChanged) {
			_zustaendig = value;
			_zustaendigId = value == null ? 0 : value.Id;
			if (raisePropertyChanged)
				OnPropertyChanged(nameof(Zustaendig));
		}

		[OnReferredDeleted(DeleteReferrerAction.SetNull)]
		[DefaultValue(null)]
		public virtual Vallalia.Rechnungswesen.Kostenstelle Kostenstelle {
			get {
				return _kostenstelle;
			}
			set {
				if (_kostenstelle != value) {
					_kostenstelle = value;
					Changed = true;
					KostenstelleId = value != null ? value.Id : 0;
					OnPropertyChanged(new PropertyChangedEventArgs("Kostenstelle"));
				}
			}
		}

		[Browsable(false)]
		public bool KostenstelleLoaded {
			get {
				return _kostenstelleLoaded;
			}
			set {
				_kostenstelleLoaded = value;
			}
		}

		[Browsable(false)]
		public virtual long KostenstelleId {
			get => Kostenstelle?.Id ?? _kostenstelleId;
			set {
				if (_kostenstelleId == value)
					return;
				_kostenstelleId = value;
				OnPropertyChanged(nameof(KostenstelleId));
				Changed = true;
				// release referred object if requested Id doesn't match it
				if (_kostenstelle != null && _kostenstelle.Id != value) {
					Kostenstelle = null;
					_kostenstelleLoaded = false;
					_kostenstelleId = value;
					OnPropertyChanged(nameof(KostenstelleId));
				}
			}
		}

		/// <summary>
		/// Sets the referred object. To be used by ORM mapper only.
		/// Prevents PropertyChanged event from being raised.
		/// </summary>
		internal protected void SetKostenstelle(Vallalia.Rechnungswesen.Kostenstelle value, bool raisePropertyChanged) {
			_kostenstelle = value;
			_kostenstelleId = value == null ? 0 : value.Id;
			if (raisePropertyChanged)
				OnPropertyChanged(nameof(Kostenstelle));
		}

		/// <summary>
		/// Die Zinssätze des Darlehens je Zeitraum.
		/// </summary>
		[Browsable(false)]
		public MdBestandZinsintervallCollection Zinsintervall {
			get {
				return _zinsintervall;
			}
		}

		[Browsable(false)]
		public bool ZinsintervallLoaded { get; set; }

		/// <summary>
		/// Die Sondertilgungen des Darlehens.
		/// </summary>
		[Browsable(false)]
		public MdBestandSondertilgungCollection Sondertilgung {
			get {
				return _sondertilgung;
			}
		}

		[Browsable(false)]
		public bool SondertilgungLoaded { get; set; }

		/// <summary>
		/// Die Sicherheiten des Darlehens.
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
		/// Die Korrekturen einzelner Erfassungen der Buchhaltung.
		/// </summary>
		[Browsable(false)]
		public MdBestandErfassungskorrekturCollection Erfassungskorrekturen {
			get {
				return _erfassungskorrekturen;
			}
		}

		[Browsable(false)]
		public bool ErfassungskorrekturenLoaded { get; set; }

		/// <summary>
		/// Die Kostenstellen des Darlehens.
		/// </summary>
		[Browsable(false)]
		public MdBestandKostenstelleCollection Kostenstellen {
			get {
				return _kostenstellen;
			}
		}

		[Browsable(false)]
		public bool KostenstellenLoaded { get; set; }

		/// <summary>
		/// Die Fehler des Darlehens selbst, ohne die seiner Listen.
		/// </summary>
		[Browsable(false)]
		public string ErrorWithoutCollections {
			get {
				return base.Error;
			}
		}

		/// <summary>
		/// Die Fehler des Darlehens und seiner Listen, einer je Zeile.
		/// </summary>
		[Browsable(false)]
		public override string Error {
			get {
				var sb = new StringBuilder();
				foreach (string error in new[] { ErrorWithoutCollections, Zinsintervall.Error, Sondertilgung.Error, Sicherheiten.Error, Erfassungskorrekturen.Error, Kostenstellen.Error }) {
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
						return "Die Bezeichnung des Darlehens muss angegeben werden.";
					break;
				case nameof(MandantId):
					if (MandantId == 0)
						return "Das Darlehen muss einem Mandanten zugeordnet sein.";
					break;
			}
			return base.GetColumnError(columnName);
		}

		public override string ToString() {
			return Bezeichnung ?? string.Empty;
		}
	}
}
