/*
 * Holds one comment entry on a WaKriAuftrBasis: the order it belongs to, a creation date, an
 * SbBase as Sachbearbeiter, and the comment text. Each reference is kept twice, as the object and
 * as a long Id. The object setter and the Id setter update each other so the pair stays
 * consistent, while the Set... methods fill a pair without marking the entry as changed. Every
 * setter acts only on a real change, then sets Changed and raises PropertyChanged.
 * BaseObjectEquals compares entries value by value and matches references by Id rather than by
 * instance.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using Vallalia.ComponentModel;
using Vallalia.Interfaces;
using Vallalia.Kanzlei;
using Vallalia.Rechnungswesen;
using Vallalia.Reporting;
using Vallalia.Scripting;
using DrariRia;
using Vallalia.Warenwirtschaft;

namespace Vallalia.Warenwirtschaft {
	#region Kommentartabelle zu WaKriAuftrBasis

	[Serializable]
	public class WaKriAuftrBasisKommentar : BaseObject {

		#region Private Fields

		private WaKriAuftrBasis _auftragBasis;
		private DateTime _erstellungsDatum;
		private SbBase _sachbearbeiter;
		private string _kommentar;

		#endregion Private Fields

		#region Constructor

		public WaKriAuftrBasisKommentar() {
		}
		#endregion
		
		#region Public Properties

		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		public virtual WaKriAuftrBasis AuftragBasis {
			get { return this._auftragBasis; }
			set {
				if(this._auftragBasis != value) {
					this._auftragBasis = value;
					this.Changed = true;
					// Runs after _auftragBasis is assigned, so the AuftragBasisId setter sees an
					// object whose Id matches and keeps it; reversing the order would make that
					// setter drop the new reference. Null stores Id 0.
					this.AuftragBasisId = value == null ? 0 : value.Id;
					this.OnPropertyChanged(new PropertyChangedEventArgs("AuftragBasis"));
				}
			}
		}
		
		public virtual DateTime ErstellungsDatum {
			get { return this._erstellungsDatum; }
			set {
				if(this._erstellungsDatum != value) {
					this._erstellungsDatum = value;
					this.Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("ErstellungsDatum"));
				}
			}
		}
		
		[OnReferredDeleted(DeleteReferrerAction.SetNull)]
		[DefaultValue(null)]
		public virtual SbBase Sachbearbeiter {
			get { return this._sachbearbeiter; }
			set {
				if(this._sachbearbeiter != value) {
					this._sachbearbeiter = value;
					this.Changed = true;
					this.SachbearbeiterId = value == null ? 0 : value.Id;
					this.OnPropertyChanged(new PropertyChangedEventArgs("Sachbearbeiter"));
				}
			}
		}
		
		public virtual string Kommentar {
			get { return this._kommentar; }
			set {
				if(this._kommentar != value) {
					this._kommentar = value;
					this.Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("Kommentar"));
				}
			}
		}
		
		[Browsable(false)]
		public bool AuftragBasisLoaded { get; set; }

		private long _auftragBasisId;
		/// <summary>
		/// Will set the referenced object (and an ID) to null
		/// </summary>
		public virtual long AuftragBasisId {
			// Prefers the loaded object's current Id, so an order whose Id changes after it was
			// assigned is still reported correctly; without an object the stored Id is returned.
			get => this.AuftragBasis?.Id ?? this._auftragBasisId;
			set {
				if(this._auftragBasisId != value) {
					this._auftragBasisId = value;
					this.OnPropertyChanged(nameof(this.AuftragBasisId));
					this.Changed = true;

					// A loaded order with a different Id is dropped and the Id wins. Example:
					// order 5 is loaded and AuftragBasisId is set to 7. Clearing AuftragBasis
					// calls this setter with 0, which resets the field to 0, so the next lines
					// write 7 back and raise the event again.
					if(this._auftragBasis != null && this._auftragBasis.Id != value) {
						this.AuftragBasis = null;
						this.AuftragBasisLoaded = false;
						this._auftragBasisId = value;
						this.OnPropertyChanged(nameof(this.AuftragBasisId));
					}
				}
			}
		}

		/// <summary>
		/// sets the referenced object without marking the object as changed
		/// </summary>
		protected internal void SetAuftragBasis(WaKriAuftrBasis value, bool raisePropertyChanged) {
			// Writes the fields directly and bypasses both setters: no Changed flag, no
			// AuftragBasisId event, and AuftragBasisLoaded is left as it was.
			this._auftragBasis = value;
			if(value == null)
				this._auftragBasisId = 0;
			else
				this._auftragBasisId = value.Id;
			if(raisePropertyChanged)
				this.OnPropertyChanged(nameof(this.AuftragBasis));
		}

		[Browsable(false)]
		public bool SachbearbeiterLoaded { get; set; }

		private long _sachbearbeiterId;
		/// <summary>
		/// Will set the referenced object (and an ID) to null
		/// </summary>
		public virtual long SachbearbeiterId {
			get => this.Sachbearbeiter?.Id ?? this._sachbearbeiterId;
			set {
				if(this._sachbearbeiterId != value) {
					this._sachbearbeiterId = value;
					this.OnPropertyChanged(nameof(this.SachbearbeiterId));
					this.Changed = true;

					if(this._sachbearbeiter != null && this._sachbearbeiter.Id != value) {
						this.Sachbearbeiter = null;
						this.SachbearbeiterLoaded = false;
						this._sachbearbeiterId = value;
						this.OnPropertyChanged(nameof(this.SachbearbeiterId));
					}
				}
			}
		}

		/// <summary>
		/// sets the referenced object without marking the object as changed
		/// </summary>
		protected internal void SetSachbearbeiter(SbBase value, bool raisePropertyChanged) {
			// Same direct write as SetAuftragBasis; only the Sachbearbeiter event can be raised,
			// never SachbearbeiterId.
			this._sachbearbeiter = value;
			if(value == null)
				this._sachbearbeiterId = 0;
			else
				this._sachbearbeiterId = value.Id;
			if(raisePropertyChanged)
				this.OnPropertyChanged(nameof(this.Sachbearbeiter));
		}

		#endregion

		public override string ToString() {
			// A null comment is shown as an empty string.
			return this.Kommentar ?? string.Empty;
		}

		public static bool BaseObjectEquals(WaKriAuftrBasisKommentar x, WaKriAuftrBasisKommentar y) {
			return BaseObjectEquals(x, y, true, null);
		}

		/// <summary>
		/// Returns true for the same instance and false if exactly one side is null. A property is
		/// skipped when ignoreProperty returns true for its name. Strings use ordinal ==, so a null
		/// Kommentar differs from an empty one, and DateTime == compares ticks only, not Kind.
		/// </summary>
		public static bool BaseObjectEquals(WaKriAuftrBasisKommentar x, WaKriAuftrBasisKommentar y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null) {
			if(ReferenceEquals(x, y))
				return true;
			if(x is null || y is null)
				return false;
			return ((ignoreProperty?.Invoke(nameof(WaKriAuftrBasisKommentar.AuftragBasisId)) ?? false) || x.AuftragBasisId == y.AuftragBasisId)
				&& ((ignoreProperty?.Invoke(nameof(WaKriAuftrBasisKommentar.ErstellungsDatum)) ?? false) || x.ErstellungsDatum == y.ErstellungsDatum)
				&& ((ignoreProperty?.Invoke(nameof(WaKriAuftrBasisKommentar.SachbearbeiterId)) ?? false) || x.SachbearbeiterId == y.SachbearbeiterId)
				&& ((ignoreProperty?.Invoke(nameof(WaKriAuftrBasisKommentar.Kommentar)) ?? false) || x.Kommentar == y.Kommentar);
		}

	} // WaKriAuftrBasisKommentar

	#endregion // WaKriAuftrBasisKommentar
    
}
