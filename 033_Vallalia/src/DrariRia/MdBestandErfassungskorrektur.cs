using System;
using System.ComponentModel;
using System.Text;
using Vallalia;
using Vallalia.ComponentModel;

namespace DrariRia {
	/// <summary>
	/// Die Korrektur einer Erfassung der Buchhaltung (Zeitraum und Erfassungsnummer) zu einem Darlehen: der Betrag, mit dem die Erfassung im Darlehensverlauf steht.
	/// </summary>
	[Serializable]
	public class MdBestandErfassungskorrektur : BaseObject {
		private long _bestandBaseId;
		private bool _bestandBaseLoaded;
		private MdBestandBase _bestandBase;
		private short _zeitraumsnummerVp;
		private int _erfassungsnummerVp;
		private decimal _korrekturbetrag;

		public MdBestandErfassungskorrektur() {
		}

		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		[Required(true)]
		public virtual MdBestandBase BestandBase {
			get {
				return _bestandBase;
			}
			set {
				if (_bestandBase != value) {
					_bestandBase = value;
					Changed = true;
					BestandBaseId = value != null ? value.Id : 0;
					OnPropertyChanged(new PropertyChangedEventArgs("BestandBase"));
				}
			}
		}

		[Browsable(false)]
		public bool BestandBaseLoaded {
			get {
				return _bestandBaseLoaded;
			}
			set {
				_bestandBaseLoaded = value;
			}
		}

		[Browsable(false)]
		public virtual long BestandBaseId {
			get => BestandBase?.Id ?? _bestandBaseId;
			set {
				if (_bestandBaseId == value)
					return;
				_bestandBaseId = value;
				OnPropertyChanged(nameof(BestandBaseId));
				Changed = true;
				// release referred object if requested Id doesn't match it
				if (_bestandBase != null && _bestandBase.Id != value) {
					BestandBase = null;
					_bestandBaseLoaded = false;
					_bestandBaseId = value;
					OnPropertyChanged(nameof(BestandBaseId));
				}
			}
		}

		/// <summary>
		/// Sets the referred object. To be used by ORM mapper only.
		/// Prevents PropertyChanged event from being raised.
		/// </summary>
		internal protected void SetBestandBase(MdBestandBase value, bool raisePropertyChanged) {
			_bestandBase = value;
			_bestandBaseId = value == null ? 0 : value.Id;
			if (raisePropertyChanged)
				OnPropertyChanged(nameof(BestandBase));
		}

		public virtual short ZeitraumsnummerVp {
			get {
				return _zeitraumsnummerVp;
			}
			set {
				if (_zeitraumsnummerVp != value) {
					_zeitraumsnummerVp = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("ZeitraumsnummerVp"));
				}
			}
		}

		public virtual int ErfassungsnummerVp {
			get {
				return _erfassungsnummerVp;
			}
			set {
				if (_erfassungsnummerVp != value) {
					_erfassungsnummerVp = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("ErfassungsnummerVp"));
				}
			}
		}

		[Vallalia.ComponentModel.DisplayFormat("N2")]
		public virtual decimal Korrekturbetrag {
			get {
				return _korrekturbetrag;
			}
			set {
				if (_korrekturbetrag != value) {
					_korrekturbetrag = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Korrekturbetrag"));
				}
			}
		}

		protected override string GetColumnError(string columnName) {
			return base.GetColumnError(columnName);
		}
	}
}
