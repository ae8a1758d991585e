/*
 * Links a Konto to a DokBase document, optionally within a DrariRia.Wirtschaftsjahr, and carries
 * an ImportedId and a GueltigVon/GueltigBis pair. Each of the three links is kept as an object
 * reference plus a long Id. The reference setter writes the Id through the Id setter, and an Id
 * setter given a value that disagrees with the loaded object drops that object and clears its
 * Loaded flag. The Set methods install a reference without marking the object changed, and
 * BaseObjectEquals compares the Ids and the plain values one by one.
 */
using System;
using System.ComponentModel;
using Vallalia.ComponentModel;
using Vallalia.Kanzlei;
using DrariRia;
using Vallalia.ApplicationServices;


namespace Vallalia.Rechnungswesen
{
    [Serializable]
	public class KontoDokument
		: BaseObject
	{

		#region Constructors
		/// <summary>
		/// Initializes a new instance of the KontoDokument class.
		/// </summary>
		public KontoDokument()
		{
		}
		#endregion
		#region Properties
		private Konto _konto;
		[Required(true)]
		[DefaultValue(null)]
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		public virtual Konto Konto
		{
			get { return _konto; }
			set
			{
				// A new Konto, or null, pushes its Id, or 0, into KontoId. That value already
				// matches the new object, so KontoId does not null the reference again.
				if (_konto != value)
				{
					_konto = value;
					this.Changed = true;
					this.KontoId = value == null ? 0 : value.Id;
					this.OnPropertyChanged(new PropertyChangedEventArgs("Konto"));
				}
			}
		}
		private Vallalia.Kanzlei.DokBase _dokument;
		[FullDisplayName("Kontodokument")]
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
		/// <summary>
		/// Unlike Konto and Dokument, this link is not marked Required, and its deletion action is
		/// SetNull rather than Cascade.
		/// </summary>
		private DrariRia.Wirtschaftsjahr _wirtschaftsjahr;
		[DefaultValue(null)]
		[OnReferredDeleted(DeleteReferrerAction.SetNull)]
		public virtual DrariRia.Wirtschaftsjahr Wirtschaftsjahr
		{
			get { return _wirtschaftsjahr; }
			set
			{
				if (_wirtschaftsjahr != value)
				{
					_wirtschaftsjahr = value;
					this.Changed = true;
					this.WirtschaftsjahrId = value == null ? 0 : value.Id;
					this.OnPropertyChanged(new PropertyChangedEventArgs("Wirtschaftsjahr"));
				}
			}
		}
		private long _importedId;
		[DisplayFormat("0.")]
		public virtual long ImportedId
		{
			get { return _importedId; }
			set
			{
				if (!_importedId.Equals(value))
				{
					_importedId = value;
					this.Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("ImportedId"));
				}
			}
		}
		private DateTime _gueltigVon;
		[TypeConverter(typeof(DateConverter))]
		[DisplayFormat("dd.MM.yyyy")]
		public virtual DateTime GueltigVon
		{
			get { return _gueltigVon; }
			set
			{
				// DateTime.Equals compares ticks only, so a value that differs just in Kind counts
				// as unchanged and raises no event.
				if (!_gueltigVon.Equals(value))
				{
					_gueltigVon = value;
					this.Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("GueltigVon"));
				}
			}
		}
		private DateTime _gueltigBis;
		public virtual DateTime GueltigBis
		{
			get { return _gueltigBis; }
			set
			{
				if (!_gueltigBis.Equals(value))
				{
					_gueltigBis = value;
					this.Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("GueltigBis"));
				}
			}
		}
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
			// Reads through to the loaded Konto when one is present; otherwise it returns the Id
			// stored without an object.
			get { return (Konto == null) ? _kontoId : Konto.Id; }
			set
			{
				if (_kontoId == value) return;
				_kontoId = value;
				OnPropertyChanged("KontoId");
				Changed = true;
				// Example: with a Konto of Id 3 loaded, setting KontoId to 8 nulls the reference,
				// and that setter resets _kontoId to 0, so 8 is stored again. KontoLoaded becomes
				// false and the getter now returns 8. Setting 0 instead ends in the early return
				// inside the nested call.
				if (_konto != null)
					if (_konto.Id != value)
					{
						Konto = null;
						_kontoLoaded = false;
						_kontoId = value;
						OnPropertyChanged("KontoId");
					}
			}
		}
		/// <summary>
		/// Sets the field and Id directly, without Changed, without the KontoId event and without
		/// touching KontoLoaded; raisePropertyChanged only controls the Konto event.
		/// </summary>
		protected internal void SetKonto(Konto value, bool raisePropertyChanged)
		{
			_konto = value;
			if (value == null)
				_kontoId = 0;
			else
				_kontoId = value.Id;
			if (raisePropertyChanged) OnPropertyChanged("Konto");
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
			// With no Wirtschaftsjahr set and no Id stored, this returns 0, the same value the
			// setter writes for a null reference.
			get { return (Wirtschaftsjahr == null) ? _wirtschaftsjahrId : Wirtschaftsjahr.Id; }
			set
			{
				if (_wirtschaftsjahrId == value) return;
				_wirtschaftsjahrId = value;
				OnPropertyChanged("WirtschaftsjahrId");
				Changed = true;
				if (_wirtschaftsjahr != null)
					if (_wirtschaftsjahr.Id != value)
					{
						Wirtschaftsjahr = null;
						_wirtschaftsjahrLoaded = false;
						_wirtschaftsjahrId = value;
						OnPropertyChanged("WirtschaftsjahrId");
					}
			}
		}
		protected internal void SetWirtschaftsjahr(DrariRia.Wirtschaftsjahr value, bool raisePropertyChanged)
		{
			_wirtschaftsjahr = value;
			if (value == null)
				_wirtschaftsjahrId = 0;
			else
				_wirtschaftsjahrId = value.Id;
			if (raisePropertyChanged) OnPropertyChanged("Wirtschaftsjahr");
		}
		#endregion
		#region Equals

		public static bool BaseObjectEquals(KontoDokument x, KontoDokument y)
		{
			return BaseObjectEquals(x, y, true, null);
		}

		public static bool BaseObjectEquals(KontoDokument x, KontoDokument y,
			bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			// Returns true for the same instance and false when exactly one side is null.
			// Otherwise it checks each property in turn unless ignoreProperty returns true for its
			// name, and stops at the first difference.
			if (ReferenceEquals(x, y)) return true;

			if (x == null || y == null) return false;

			if ((ignoreProperty == null || !ignoreProperty.Invoke("KontoId")) && !(x.KontoId == y.KontoId)) return false;
			if ((ignoreProperty == null || !ignoreProperty.Invoke("DokumentId")) && !(x.DokumentId == y.DokumentId)) return false;
			if ((ignoreProperty == null || !ignoreProperty.Invoke("WirtschaftsjahrId")) && !(x.WirtschaftsjahrId == y.WirtschaftsjahrId)) return false;
			if ((ignoreProperty == null || !ignoreProperty.Invoke("ImportedId")) && !(x.ImportedId == y.ImportedId)) return false;
			// DateTime == compares ticks, so two dates with equal ticks but a different Kind
			// compare equal.
			if ((ignoreProperty == null || !ignoreProperty.Invoke("GueltigVon")) && !(x.GueltigVon == y.GueltigVon)) return false;
			if ((ignoreProperty == null || !ignoreProperty.Invoke("GueltigBis")) && !(x.GueltigBis == y.GueltigBis)) return false;
			return true;
		}
		#endregion
	}
}
