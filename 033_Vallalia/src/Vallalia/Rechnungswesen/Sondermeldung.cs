using System;
using System.ComponentModel;
using Vallalia.Collections;
using Vallalia.ComponentModel;
using Vallalia.Utility;
using DrariRia;
using Vallalia.Kanzlei;

using System.ComponentModel.Design;
using System.Linq.Expressions;

namespace Vallalia.Rechnungswesen
{
	/// <summary>
	/// Sondermeldung UStVA
	/// </summary>
	[Serializable]
	public class Sondermeldung : BaseObject
	{
		#region Constructors
		/// <summary>
		/// Sondermeldung UStVA
		/// </summary>
		public Sondermeldung() : base()
		{
		}
		#endregion Constructors
		#region Properties
		#region Mandant
		/// <summary>
		/// Mandant (Reference to the Client)
		/// </summary>
		private Mandant _mandant;
		/// <summary>
		/// Gets or sets <b>Mandant</b>(Reference to the Client).
		/// <para>Property must be set. Insert before saving.</para>
		/// </summary>
		[Required(true)]
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		public virtual Mandant Mandant
		{
			get { return _mandant; }
			set
			{
				// Compares by reference, not by value, so assigning an equal but distinct instance
				// still counts as a change.
				if (!ReferenceEquals(_mandant, value))
				{
					_mandant = value;
					Changed = true;
					// Keeps the foreign-key id in step with the reference; clearing the reference
					// sets the id to 0. This runs through the MandantId setter, which raises its
					// own change event before the Mandant event below.
					MandantId = value != null ? value.Id : 0;
					OnPropertyChanged(new PropertyChangedEventArgs(nameof(Mandant)));
				}
			}
		}
		#endregion Mandant
		#region Dokument
		/// <summary>
		/// Dokument (reference to the source document)
		/// </summary>
		private DokBase _dokument;
		/// <summary>
		/// Gets or sets <b>Dokument</b>(reference to the source document).
		/// </summary>
		[FullDisplayName("Sondermeldung")]
		[OnReferredDeleted(DeleteReferrerAction.SetNull)]
		[OnReferrerDeleted(DeleteReferredAction.CascadeOrphaned)]
		[DefaultValue(null)]
		public virtual DokBase Dokument
		{
			get { return _dokument; }
			set
			{
				if (!ReferenceEquals(_dokument, value))
				{
					_dokument = value;
					Changed = true;
					DokumentId = value != null ? value.Id : 0;
					OnPropertyChanged(new PropertyChangedEventArgs(nameof(Dokument)));
				}
			}
		}
		#endregion Dokument
		#region MeldeZeitraum
		/// <summary>
		/// MeldeZeitraum
		/// </summary>
		private int _meldeZeitraum;
		/// <summary>
		/// Gets or sets <b>MeldeZeitraum</b>.
		/// <para>Property must be set. Insert before saving.</para>
		/// </summary>
		[Required(true)]
		[DisplayFormat("0.")]
		public virtual int MeldeZeitraum
		{
			get { return _meldeZeitraum; }
			set
			{
				if (_meldeZeitraum != value)
				{
					_meldeZeitraum = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs(nameof(MeldeZeitraum)));
				}
			}
		}
		#endregion MeldeZeitraum
		#region GemeldetAm
		/// <summary>
		/// GemeldetAm
		/// </summary>
		private DateTime _gemeldetAm;
		/// <summary>
		/// Gets or sets <b>GemeldetAm</b>.
		/// </summary>
		public virtual DateTime GemeldetAm
		{
			get { return _gemeldetAm; }
			set
			{
				if (_gemeldetAm != value)
				{
					_gemeldetAm = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs(nameof(GemeldetAm)));
				}
			}
		}
		#endregion GemeldetAm
		#region Rechnungsbetraege
		/// <summary>
		/// Rechnungsbetraege
		/// </summary>
		private decimal _rechnungsbetraege;
		/// <summary>
		/// Gets or sets <b>Rechnungsbetraege</b>.
		/// </summary>
		[DisplayFormat("0.")]
		public virtual decimal Rechnungsbetraege
		{
			get { return _rechnungsbetraege; }
			set
			{
				if (_rechnungsbetraege != value)
				{
					_rechnungsbetraege = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs(nameof(Rechnungsbetraege)));
				}
			}
		}
		#endregion Rechnungsbetraege
		#region Steuerbetraege
		/// <summary>
		/// Steuerbetraege
		/// </summary>
		private decimal _steuerbetraege;
		/// <summary>
		/// Gets or sets <b>Steuerbetraege</b>.
		/// </summary>
		[DisplayFormat("0.")]
		public virtual decimal Steuerbetraege
		{
			get { return _steuerbetraege; }
			set
			{
				if (_steuerbetraege != value)
				{
					_steuerbetraege = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs(nameof(Steuerbetraege)));
				}
			}
		}
		#endregion Steuerbetraege
		#region KorrekturNummer
		/// <summary>
		/// KorrekturNummer
		/// </summary>
		private short _korrekturNummer;
		/// <summary>
		/// Gets or sets <b>KorrekturNummer</b>.
		/// <para>Property must be set. Insert before saving.</para>
		/// </summary>
		[Required(true)]
		[DisplayFormat("0.")]
		public virtual short KorrekturNummer
		{
			get { return _korrekturNummer; }
			set
			{
				if (_korrekturNummer != value)
				{
					_korrekturNummer = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs(nameof(KorrekturNummer)));
				}
			}
		}
		#endregion KorrekturNummer
		#region MeldeSachbearbeiter
		/// <summary>
		/// MeldeSachbearbeiter
		/// </summary>
		private SbBase _meldeSachbearbeiter;
		/// <summary>
		/// Gets or sets <b>MeldeSachbearbeiter</b>.
		/// </summary>
		[OnReferredDeleted(DeleteReferrerAction.SetNull)]
		[DefaultValue(null)]
		public virtual SbBase MeldeSachbearbeiter
		{
			get { return _meldeSachbearbeiter; }
			set
			{
				if (!ReferenceEquals(_meldeSachbearbeiter, value))
				{
					_meldeSachbearbeiter = value;
					Changed = true;
					MeldeSachbearbeiterId = value != null ? value.Id : 0;
					OnPropertyChanged(new PropertyChangedEventArgs(nameof(MeldeSachbearbeiter)));
				}
			}
		}
		#endregion MeldeSachbearbeiter
		#region PostausgangId
		/// <summary>
		/// PostausgangId
		/// </summary>
		private int _postausgangId;
		/// <summary>
		/// Gets or sets <b>PostausgangId</b>.
		/// </summary>
		[DisplayFormat("0.")]
		public virtual int PostausgangId
		{
			get { return _postausgangId; }
			set
			{
				if (_postausgangId != value)
				{
					_postausgangId = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs(nameof(PostausgangId)));
				}
			}
		}
		#endregion PostausgangId

		#endregion Properties
		#region LoadState
		/// <summary>
		/// see ReferentialIntegration comment -> Denormalized
		/// </summary>
		private bool _mandantLoaded = false;
		/// <summary>
		/// see ReferentialIntegration comment -> Denormalized
		/// </summary>
		private long _mandantId = 0;
		/// <summary>
		/// Gets or sets <b>MandantLoaded</b> (Load State of referred Mandant).
		/// </summary>
		[Browsable(false)]
		public bool MandantLoaded
		{
			get { return _mandantLoaded; }
			set { _mandantLoaded = value; }
		}
		/// <summary>
		/// Gets or sets <b>MandantId</b>.
		/// Referenced Mandant should not be propagated with null value.
		/// The FK-id may only be changed when the referenced ref-instance is not loaded.
		/// (That is the case when the id of the ref-instance is different to the FK-id.)
		/// </summary>
		public virtual long MandantId
		{
			// A loaded reference wins over the stored id, so the getter can differ from _mandantId
			// until the two are synced.
			get => Mandant?.Id ?? _mandantId;
			set
			{
				// Compares against the stored field, not the getter, so setting an id equal to the
				// loaded Mandant's id can still pass this check when _mandantId lags behind.
				if (_mandantId == value)
				{
					return;
				}
				_mandantId = value;
				OnPropertyChanged("MandantId");
				Changed = true;
				// When no Mandant is loaded, or the loaded one already has this id, the reference
				// stays and only the stored id changes.
				if (_mandant == null || _mandant.Id == value)
				{
					return;
				}
				// The loaded Mandant has a different id, so it is dropped. The Mandant setter
				// writes 0 back into the id, which is why the id is assigned again afterwards.
				Mandant = null;
				// Marks the reference as not loaded, so that whatever reads this flag can fetch
				// the Mandant for the new id.
				_mandantLoaded = false;
				// Restores the id that the Mandant setter just overwrote with 0; without this the
				// new id would be lost.
				_mandantId = value;
				OnPropertyChanged("MandantId");
			}
		}
		/// <summary>
		/// Protected method [auto generated]
		/// </summary>
		/// <param name="value">Typed instance of <see cref="Mandant"/></param>
		/// <param name="raisePropertyChanged">If true property changed will be raised, otherwise not.</param>
		internal protected void SetMandant(Mandant value, bool raisePropertyChanged)
		{
			_mandant = value;
			if (value == null)
				_mandantId = 0;
			else
				_mandantId = value.Id;
			if (raisePropertyChanged)
				OnPropertyChanged("Mandant");
		}
		/// <summary>
		/// see ReferentialIntegration comment -> Denormalized
		/// </summary>
		private bool _dokumentLoaded = false;
		/// <summary>
		/// see ReferentialIntegration comment -> Denormalized
		/// </summary>
		private long _dokumentId = 0;
		/// <summary>
		/// Gets or sets <b>DokumentLoaded</b> (Load State of referred Dokument).
		/// </summary>
		[Browsable(false)]
		public bool DokumentLoaded
		{
			get { return _dokumentLoaded; }
			set { _dokumentLoaded = value; }
		}
		/// <summary>
		/// Gets or sets <b>DokumentId</b>.
		/// Referenced Dokument can be propagated with null value. 
		/// The FK-id may only be changed when the referenced ref-instance is not loaded.
		/// (That is the case when the id of the ref-instance is different to the FK-id.)
		/// </summary>
		public virtual long DokumentId
		{
			// A loaded Dokument wins over the stored id.
			get => Dokument?.Id ?? _dokumentId;
			set
			{
				if (_dokumentId == value)
				{
					return;
				}
				_dokumentId = value;
				OnPropertyChanged("DokumentId");
				Changed = true;
				// The reference stays when none is loaded or when its id already matches; only the
				// stored id changes.
				if (_dokument == null || _dokument.Id == value)
				{
					return;
				}
				// The Dokument setter writes 0 into the id, so the next lines restore the
				// requested id and clear the load flag.
				Dokument = null;
				_dokumentLoaded = false;
				_dokumentId = value;
				OnPropertyChanged("DokumentId");
			}
		}
		/// <summary>
		/// Protected method [auto generated]
		/// </summary>
		/// <param name="value">Typed instance of <see cref="DokBase"/></param>
		/// <param name="raisePropertyChanged">If true property changed will be raised, otherwise not.</param>
		internal protected void SetDokument(DokBase value, bool raisePropertyChanged)
		{
			_dokument = value;
			if (value == null)
				_dokumentId = 0;
			else
				_dokumentId = value.Id;
			if (raisePropertyChanged)
				OnPropertyChanged("Dokument");
		}
		/// <summary>
		/// see ReferentialIntegration comment -> Denormalized
		/// </summary>
		private bool _meldeSachbearbeiterLoaded = false;
		/// <summary>
		/// see ReferentialIntegration comment -> Denormalized
		/// </summary>
		private long _meldeSachbearbeiterId = 0;
		/// <summary>
		/// Gets or sets <b>MeldeSachbearbeiterLoaded</b> (Load State of referred MeldeSachbearbeiter).
		/// </summary>
		[Browsable(false)]
		public bool MeldeSachbearbeiterLoaded
		{
			get { return _meldeSachbearbeiterLoaded; }
			set { _meldeSachbearbeiterLoaded = value; }
		}
		/// <summary>
		/// Gets or sets <b>MeldeSachbearbeiterId</b>.
		/// Referenced MeldeSachbearbeiter can be propagated with null value. 
		/// The FK-id may only be changed when the referenced ref-instance is not loaded.
		/// (That is the case when the id of the ref-instance is different to the FK-id.)
		/// </summary>
		public virtual long MeldeSachbearbeiterId
		{
			// A loaded MeldeSachbearbeiter wins over the stored id.
			get => MeldeSachbearbeiter?.Id ?? _meldeSachbearbeiterId;
			set
			{
				if (_meldeSachbearbeiterId == value)
				{
					return;
				}
				_meldeSachbearbeiterId = value;
				OnPropertyChanged("MeldeSachbearbeiterId");
				Changed = true;
				// Only a loaded clerk with a different id is dropped; otherwise just the stored id
				// changes.
				if (_meldeSachbearbeiter == null || _meldeSachbearbeiter.Id == value)
				{
					return;
				}
				// Dropping the clerk resets the id to 0 through its setter, so the requested id is
				// written again below.
				MeldeSachbearbeiter = null;
				_meldeSachbearbeiterLoaded = false;
				_meldeSachbearbeiterId = value;
				OnPropertyChanged("MeldeSachbearbeiterId");
			}
		}
		/// <summary>
		/// Protected method [auto generated]
		/// </summary>
		/// <param name="value">Typed instance of <see cref="SbBase"/></param>
		/// <param name="raisePropertyChanged">If true property changed will be raised, otherwise not.</param>
		internal protected void SetMeldeSachbearbeiter(SbBase value, bool raisePropertyChanged)
		{
			_meldeSachbearbeiter = value;
			if (value == null)
				_meldeSachbearbeiterId = 0;
			else
				_meldeSachbearbeiterId = value.Id;
			if (raisePropertyChanged)
				OnPropertyChanged("MeldeSachbearbeiter");
		}
		#endregion LoadState

		#region BaseObjectEquals
		/// <summary>
		/// Determines if the instance values are equal.
		/// </summary>
		/// <param name="x">first instance of Sondermeldung</param>
		/// <param name="y">second instance of Sondermeldung</param>
		/// <returns>true if values are equal, otherwise false</returns>
		public static bool BaseObjectEquals(Sondermeldung x, Sondermeldung y)
		{
			return BaseObjectEquals(x, y, true, null);
		}
		/// <summary>
		/// Determines if the instance values are equal.
		/// </summary>
		/// <param name="x">first instance of Sondermeldung</param>
		/// <param name="y">second instance of Sondermeldung</param>
		/// <param name="treatNullAndEmptyArrayAsEqual">if <i>true</i> [null] or empty array is treated as equal, otherwise not</param>
		/// <param name="ignoreProperty">ignore the given property, if true</param>
		/// <returns></returns>
		public static bool BaseObjectEquals(Sondermeldung x, Sondermeldung y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			// Two nulls, or the same instance, are equal; exactly one null is not.
			if (ReferenceEquals(x, y))
				return true;
			if (x == null || y == null)
				return false;
			// Stops at the first field that is neither ignored nor equal. The ids come from the
			// getters, so a loaded reference's id is compared rather than the stored field.
			if ((ignoreProperty != null && ignoreProperty.Invoke(nameof(MandantId))) || (x.MandantId == y.MandantId))
				if ((ignoreProperty != null && ignoreProperty.Invoke(nameof(DokumentId))) || (x.DokumentId == y.DokumentId))
					if ((ignoreProperty != null && ignoreProperty.Invoke(nameof(MeldeZeitraum))) || (x.MeldeZeitraum == y.MeldeZeitraum))
						if ((ignoreProperty != null && ignoreProperty.Invoke(nameof(GemeldetAm))) || (x.GemeldetAm == y.GemeldetAm))
							if ((ignoreProperty != null && ignoreProperty.Invoke(nameof(Rechnungsbetraege))) || (x.Rechnungsbetraege == y.Rechnungsbetraege))
								if ((ignoreProperty != null && ignoreProperty.Invoke(nameof(Steuerbetraege))) || (x.Steuerbetraege == y.Steuerbetraege))
									if ((ignoreProperty != null && ignoreProperty.Invoke(nameof(KorrekturNummer))) || (x.KorrekturNummer == y.KorrekturNummer))
										if ((ignoreProperty != null && ignoreProperty.Invoke(nameof(MeldeSachbearbeiterId))) || (x.MeldeSachbearbeiterId == y.MeldeSachbearbeiterId))
											if ((ignoreProperty != null && ignoreProperty.Invoke(nameof(PostausgangId))) || (x.PostausgangId == y.PostausgangId))
												return true;
			return false;
		}
		#endregion BaseObjectEquals
	}
}
