/*
 * Links one KassenBuchung to one DokBase document and holds each link as both an object reference
 * and a long Id. Setting a reference pushes its Id through the matching Id setter. Setting an Id
 * that disagrees with the loaded object drops that object and clears its Loaded flag, so the Id
 * alone can describe a link whose object is not loaded. The Set methods assign both parts without
 * touching Changed, and BaseObjectEquals compares the pair by Id.
 */
using System;
using System.ComponentModel;
using Vallalia.ComponentModel;
using Vallalia.Kanzlei;
using Vallalia.ApplicationServices;


namespace Vallalia.Rechnungswesen
{
    [Serializable]
	public class KassenBuchungDokument
		: BaseObject
	{

		#region Constructors
		/// <summary>
		/// Initializes a new instance of the KassenBuchungDokument class.
		/// </summary>
		public KassenBuchungDokument()
		{
		}
		#endregion
		#region Properties
		private KassenBuchung _buchung;
		[Required(true)]
		[DefaultValue(null)]
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		public virtual KassenBuchung Buchung
		{
			get { return _buchung; }
			set
			{
				// Only a different reference is stored. Passing value.Id, or 0 for null, to
				// BuchungId keeps the Id in step, and because that Id already matches the new
				// object, the mismatch branch there does not fire.
				if (_buchung != value)
				{
					_buchung = value;
					this.Changed = true;
					this.BuchungId = value == null ? 0 : value.Id;
					this.OnPropertyChanged(new PropertyChangedEventArgs("Buchung"));
				}
			}
		}
		private Vallalia.Kanzlei.DokBase _dokument;
		[FullDisplayName("Dokument zur Kassenbuchung")]
		[Required(true)]
		[DefaultValue(null)]
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[OnReferrerDeleted(DeleteReferredAction.CascadeOrphaned)]
		public virtual Vallalia.Kanzlei.DokBase Dokument
		{
			get { return _dokument; }
			set
			{
				if (_dokument != value)
				{
					_dokument = value;
					this.Changed = true;
					this.DokumentId = value == null ? 0 : value.Id;
					this.OnPropertyChanged(new PropertyChangedEventArgs("Dokument"));
				}
			}
		}
		private bool _buchungLoaded;
		[Browsable(false)]
		public bool BuchungLoaded
		{
			get { return _buchungLoaded; }
			set { _buchungLoaded = value; }
		}
		private long _buchungId;
		public virtual long BuchungId
		{
			// The loaded object's Id takes precedence over the stored one, so the result follows
			// that object even if its Id changes after assignment.
			get { return (Buchung == null) ? _buchungId : Buchung.Id; }
			set
			{
				if (_buchungId == value) return;
				_buchungId = value;
				OnPropertyChanged("BuchungId");
				Changed = true;
				// Example: with a Buchung of Id 5 loaded, setting 7 nulls the reference. That
				// setter zeroes _buchungId, so 7 is written again afterwards, and BuchungId is
				// raised three times in all.
				if (_buchung != null)
					if (_buchung.Id != value)
					{
						Buchung = null;
						_buchungLoaded = false;
						_buchungId = value;
						OnPropertyChanged("BuchungId");
					}
			}
		}
		/// <summary>
		/// Assigns the reference and Id directly and leaves Changed, BuchungLoaded and the
		/// BuchungId event untouched; only the Buchung event is optional.
		/// </summary>
		protected internal void SetBuchung(KassenBuchung value, bool raisePropertyChanged)
		{
			_buchung = value;
			if (value == null)
				_buchungId = 0;
			else
				_buchungId = value.Id;
			if (raisePropertyChanged) OnPropertyChanged("Buchung");
		}

		private bool _dokumentLoaded;
		[Browsable(false)]
		public bool DokumentLoaded
		{
			get { return _dokumentLoaded; }
			set { _dokumentLoaded = value; }
		}
		private long _dokumentId;
		public virtual long DokumentId
		{
			get { return (Dokument == null) ? _dokumentId : Dokument.Id; }
			set
			{
				if (_dokumentId == value) return;
				_dokumentId = value;
				OnPropertyChanged("DokumentId");
				Changed = true;
				if (_dokument != null)
					if (_dokument.Id != value)
					{
						Dokument = null;
						_dokumentLoaded = false;
						_dokumentId = value;
						OnPropertyChanged("DokumentId");
					}
			}
		}
		protected internal void SetDokument(Vallalia.Kanzlei.DokBase value, bool raisePropertyChanged)
		{
			_dokument = value;
			if (value == null)
				_dokumentId = 0;
			else
				_dokumentId = value.Id;
			if (raisePropertyChanged) OnPropertyChanged("Dokument");
		}
		#endregion
		#region Equals

		public static bool BaseObjectEquals(KassenBuchungDokument x, KassenBuchungDokument y)
		{
			return BaseObjectEquals(x, y, true, null);
		}

		public static bool BaseObjectEquals(KassenBuchungDokument x, KassenBuchungDokument y,
			bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			if (ReferenceEquals(x, y)) return true;

			if (x == null || y == null) return false;

			// Links are compared by Id, so two instances pointing at different objects with the
			// same Id are equal. ignoreProperty can skip either check by name.
			if ((ignoreProperty == null || !ignoreProperty.Invoke("BuchungId")) && !(x.BuchungId == y.BuchungId)) return false;
			if ((ignoreProperty == null || !ignoreProperty.Invoke("DokumentId")) && !(x.DokumentId == y.DokumentId)) return false;
			return true;
		}
		#endregion
	}
}
