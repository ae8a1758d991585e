using System;
using System.ComponentModel;
using System.Text;
using Vallalia;
using Vallalia.ComponentModel;

namespace DrariRia {
	/// <summary>
	/// Eine Kostenstelle der Buchhaltung (Nummer), der ein Darlehen zugeordnet ist.
	/// </summary>
	[Serializable]
	public class MdBestandKostenstelle : BaseObject {
		private long _bestandBaseId;
		private bool _bestandBaseLoaded;
		private MdBestandBase _bestandBase;
		private long _kostenstelleNrVp;
		private decimal _prozentsatz;

		public MdBestandKostenstelle() {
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

		public virtual long KostenstelleNrVp {
			get {
				return _kostenstelleNrVp;
			}
			set {
				if (_kostenstelleNrVp != value) {
					_kostenstelleNrVp = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("KostenstelleNrVp"));
				}
			}
		}

		/// <summary>
		/// Der Anteil des Darlehens in Prozent, der auf diese Kostenstelle verteilt wird.
		/// </summary>
		public virtual decimal Prozentsatz {
			get {
				return _prozentsatz;
			}
			set {
				if (_prozentsatz != value) {
					_prozentsatz = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Prozentsatz"));
				}
			}
		}

		protected override string GetColumnError(string columnName) {
			return base.GetColumnError(columnName);
		}
	}
}
