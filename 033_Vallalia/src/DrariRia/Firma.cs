/*
 * Holds a company's master data: number, name, import key, data path, kind, accounting settings
 * and invoice defaults. Three references, FibuMandant, RgVorlageStd and RgVorlageAbwEmpf, are each
 * kept as an object, a long id and a Loaded flag. Each object setter writes the id, and an id
 * setter that disagrees with a loaded object drops that object but keeps the new id. The data
 * property setters compare first and set Changed and raise PropertyChanged only on a real change.
 * BaseObjectEquals compares these fields, using the ids for the references.
 */
using System;
using System.ComponentModel;
using Vallalia.ComponentModel;
using System.Diagnostics;
using Vallalia;
using Kanzlei = Vallalia.Kanzlei;

namespace DrariRia
{
	[Serializable]
	[PropertyDisplayOrderAttribute("Bezeichnung|Inhaber|Anschrift|Beginn|Ende|MinDebitorenNr|MaxDebitorenNr|MinKreditorenNr|MaxKreditorenNr|Abteilungen|Artikelgruppen")]
	[UseCategories(true)]
	[ArchivStammsatz]
	[DebuggerDisplay("{Nummer} {Bezeichnung}")]
	public partial class Firma : BaseObject, IFirmaDaten
	{
		#region Private Fields
		private short _nummer;
		private string _bezeichnung;
		private Guid _importKennung;
		private String _accessPfad;
		private FirmenArt _art;
		private Mandant _fibuMandant;
		private short _rgTageStdFaelligkeit;
		private Kanzlei.OrgaRgVorlage _rgVorlageStd;
		private Kanzlei.OrgaRgVorlage _rgVorlageAbwEmpf;
		private bool _bruttoPreise;
		private string _rgMailVorlageStd;
		private string _rgMailSubject;
		private string _rgPdfName;
		private FibuTyp _fibuTyp;
		private AuslagenPauschaleArt _auslagenPauschaleArt;
		private RgStCalcArt _rgStCalcArt;
		#endregion

		
		[DisplayFormat("0.")]
		public virtual short Nummer
		{
			get
			{
				return _nummer;
			}
			set
			{
				if (_nummer != value)
				{
					_nummer = value;
					this.Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("Nummer"));
				}
			}
		}

		[DisplayName("Bezeichnung")]
		[Required(true)]
		public virtual string Bezeichnung
		{
			get
			{
				return _bezeichnung;
			}
			set
			{
				// Strings compare by value, so assigning equal text again raises no event. Null
				// and "" still count as different.
				if (_bezeichnung != value)
				{
					_bezeichnung = value;
					this.Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("Bezeichnung"));
				}
			}
		}

		public virtual Guid ImportKennung
		{
			get
			{
				return _importKennung;
			}
			set
			{
				if (_importKennung != value)
				{
					_importKennung = value;
					this.Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("ImportKennung"));
				}
			}
		}

		public virtual String AccessPfad
		{
			get
			{
				return _accessPfad;
			}
			set
			{
				if (_accessPfad != value)
				{
					_accessPfad = value;
					this.Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("AccessPfad"));
				}
			}
		}

		public virtual FirmenArt Art
		{
			get
			{
				return _art;
			}
			set
			{
				if (_art != value)
				{
					_art = value;
					this.Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("Art"));
				}
			}
		}

		[DisplayName("Fibu-Mandant")]
		[Description("Der Mandant für die firmeneigene Buchhaltung")]
		[OnReferredDeleted(DeleteReferrerAction.SetNull)]
		[DefaultValue(null)]
		public virtual Mandant FibuMandant
		{
			get
			{
				return _fibuMandant;
			}
			set
			{
				// The comparison is by reference, and the field is assigned before FibuMandantId
				// so that the id setter's mismatch check keeps the new object. Assigning null
				// writes id 0.
				if (!object.ReferenceEquals(_fibuMandant, value))
				{
					_fibuMandant = value;
					this.Changed = true;
					this.FibuMandantId = (value != null) ? value.Id : 0L;
					this.OnPropertyChanged(new PropertyChangedEventArgs("FibuMandant"));
				}
			}
		}

		[DisplayName("Tage Standardfälligkeit")]
		[DisplayFormat("0.")]
		public virtual short RgTageStdFaelligkeit
		{
			get
			{
				return _rgTageStdFaelligkeit;
			}
			set
			{
				if (_rgTageStdFaelligkeit != value)
				{
					_rgTageStdFaelligkeit = value;
					this.Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("RgTageStdFaelligkeit"));
				}
			}
		}

		[OnReferredDeleted(DeleteReferrerAction.SetNull)]
		[DefaultValue(null)]
		public virtual Kanzlei.OrgaRgVorlage RgVorlageStd
		{
			get
			{
				return _rgVorlageStd;
			}
			set
			{
				if (!object.ReferenceEquals(_rgVorlageStd, value))
				{
					_rgVorlageStd = value;
					this.Changed = true;
					this.RgVorlageStdId = (value != null) ? value.Id : 0L;
					this.OnPropertyChanged(new PropertyChangedEventArgs("RgVorlageStd"));
				}
			}
		}

		[OnReferredDeleted(DeleteReferrerAction.SetNull)]
		[DefaultValue(null)]
		public virtual Kanzlei.OrgaRgVorlage RgVorlageAbwEmpf
		{
			get
			{
				return _rgVorlageAbwEmpf;
			}
			set
			{
				if (!object.ReferenceEquals(_rgVorlageAbwEmpf, value))
				{
					_rgVorlageAbwEmpf = value;
					this.Changed = true;
					this.RgVorlageAbwEmpfId = (value != null) ? value.Id : 0L;
					this.OnPropertyChanged(new PropertyChangedEventArgs("RgVorlageAbwEmpf"));
				}
			}
		}

		[TypeConverter(typeof(JaNeinConverter))]
		public virtual bool BruttoPreise
		{
			get
			{
				return _bruttoPreise;
			}
			set
			{
				if (_bruttoPreise != value)
				{
					_bruttoPreise = value;
					this.Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("BruttoPreise"));
				}
			}
		}

		public virtual string RgMailVorlageStd
		{
			get
			{
				return _rgMailVorlageStd;
			}
			set
			{
				if (_rgMailVorlageStd != value)
				{
					_rgMailVorlageStd = value;
					this.Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("RgMailVorlageStd"));
				}
			}
		}

		[DisplayName("Betreff der Mails")]
		public virtual string RgMailSubject
		{
			get
			{
				return _rgMailSubject;
			}
			set
			{
				if (_rgMailSubject != value)
				{
					_rgMailSubject = value;
					this.Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("RgMailSubject"));
				}
			}
		}

		[DisplayName("Name der PDF-Anhänge")]
		public virtual string RgPdfName
		{
			get
			{
				return _rgPdfName;
			}
			set
			{
				if (_rgPdfName != value)
				{
					_rgPdfName = value;
					this.Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("RgPdfName"));
				}
			}
		}

		public virtual FibuTyp FibuTyp
		{
			get
			{
				return _fibuTyp;
			}
			set
			{
				if (_fibuTyp != value)
				{
					_fibuTyp = value;
					this.Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("FibuTyp"));
				}
			}
		}

		public virtual AuslagenPauschaleArt AuslagenPauschaleArt
		{
			get
			{
				return _auslagenPauschaleArt;
			}
			set
			{
				if (_auslagenPauschaleArt != value)
				{
					_auslagenPauschaleArt = value;
					this.Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("AuslagenPauschaleArt"));
				}
			}
		}

		public virtual RgStCalcArt RgStCalcArt
		{
			get
			{
				return _rgStCalcArt;
			}
			set
			{
				if (_rgStCalcArt != value)
				{
					_rgStCalcArt = value;
					this.Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("RgStCalcArt"));
				}
			}
		}
		
		private bool _fibuMandantLoaded;

		[Browsable(false)]
		public bool FibuMandantLoaded
		{
			get
			{
				return _fibuMandantLoaded;
			}
			set
			{
				_fibuMandantLoaded = value;
			}
		}

		/// <summary>
		/// Holds the id while no FibuMandant object is present; 0 stands for no client, as
		/// SetFibuMandant(null) and the object setter both write it.
		/// </summary>
		private long _fibuMandantId;

		public virtual long FibuMandantId
		{
			get
			{
				// A loaded FibuMandant takes precedence over _fibuMandantId.
				if (FibuMandant != null)
					return FibuMandant.Id;
					
				return _fibuMandantId;
			}
			set
			{
				if (_fibuMandantId == value)
					return;

				_fibuMandantId = value;
				OnPropertyChanged("FibuMandantId");
                Changed = true;

				// Clearing FibuMandant through its setter calls this setter with 0 and overwrites
				// the field. The following lines mark the client as not loaded and restore the
				// requested id. Example: the loaded client has Id 3 and the id is set to 8. The
				// field goes 8, then 0, then 8, and FibuMandantId is raised three times.
				if (_fibuMandant != null && _fibuMandant.Id != value)
				{
					this.FibuMandant = null;
					_fibuMandantLoaded = false;
					_fibuMandantId = value;
					OnPropertyChanged("FibuMandantId");
				}
			}
		}

		/// <summary>
		/// Fills object and id together without running the id setter. Changed and
		/// FibuMandantLoaded stay untouched, and the FibuMandant event is raised only when
		/// raisePropertyChanged is true.
		/// </summary>
		protected internal void SetFibuMandant(Mandant value, bool raisePropertyChanged)
		{
			_fibuMandant = value;
			if (value != null)
				_fibuMandantId = value.Id;
			else
				_fibuMandantId = 0;

			if (raisePropertyChanged)
				OnPropertyChanged("FibuMandant");
		}
		
		private bool _rgVorlageStdLoaded;

		[Browsable(false)]
		public bool RgVorlageStdLoaded
		{
			get
			{
				return _rgVorlageStdLoaded;
			}
			set
			{
				_rgVorlageStdLoaded = value;
			}
		}

		private long _rgVorlageStdId;

		public virtual long RgVorlageStdId
		{
			get
			{
				// A loaded RgVorlageStd supplies the id; otherwise the stored field does.
				if (RgVorlageStd != null)
					return RgVorlageStd.Id;
					
				return _rgVorlageStdId;
			}
			set
			{
				if (_rgVorlageStdId == value)
					return;

				_rgVorlageStdId = value;
				OnPropertyChanged("RgVorlageStdId");
                Changed = true;

				// Same restore sequence as FibuMandantId: nulling RgVorlageStd resets the id to 0
				// before it is put back.
				if (_rgVorlageStd != null && _rgVorlageStd.Id != value)
				{
					this.RgVorlageStd = null;
					_rgVorlageStdLoaded = false;
					_rgVorlageStdId = value;
					OnPropertyChanged("RgVorlageStdId");
				}
			}
		}

		/// <summary>
		/// Works like SetFibuMandant, for RgVorlageStd.
		/// </summary>
		protected internal void SetRgVorlageStd(Kanzlei.OrgaRgVorlage value, bool raisePropertyChanged)
		{
			_rgVorlageStd = value;
			if (value != null)
				_rgVorlageStdId = value.Id;
			else
				_rgVorlageStdId = 0;

			if (raisePropertyChanged)
				OnPropertyChanged("RgVorlageStd");
		}
		
		private bool _rgVorlageAbwEmpfLoaded;

		[Browsable(false)]
		public bool RgVorlageAbwEmpfLoaded
		{
			get
			{
				return _rgVorlageAbwEmpfLoaded;
			}
			set
			{
				_rgVorlageAbwEmpfLoaded = value;
			}
		}

		private long _rgVorlageAbwEmpfId;

		public virtual long RgVorlageAbwEmpfId
		{
			get
			{
				if (RgVorlageAbwEmpf != null)
					return RgVorlageAbwEmpf.Id;
					
				return _rgVorlageAbwEmpfId;
			}
			set
			{
				if (_rgVorlageAbwEmpfId == value)
					return;

				_rgVorlageAbwEmpfId = value;
				OnPropertyChanged("RgVorlageAbwEmpfId");
                Changed = true;

				// Same restore sequence for RgVorlageAbwEmpf: its setter writes id 0, so the
				// requested id is stored again.
				if (_rgVorlageAbwEmpf != null && _rgVorlageAbwEmpf.Id != value)
				{
					this.RgVorlageAbwEmpf = null;
					_rgVorlageAbwEmpfLoaded = false;
					_rgVorlageAbwEmpfId = value;
					OnPropertyChanged("RgVorlageAbwEmpfId");
				}
			}
		}

		/// <summary>
		/// Works like SetFibuMandant, for RgVorlageAbwEmpf.
		/// </summary>
		protected internal void SetRgVorlageAbwEmpf(Kanzlei.OrgaRgVorlage value, bool raisePropertyChanged)
		{
			_rgVorlageAbwEmpf = value;
			if (value != null)
				_rgVorlageAbwEmpfId = value.Id;
			else
				_rgVorlageAbwEmpfId = 0;

			if (raisePropertyChanged)
				OnPropertyChanged("RgVorlageAbwEmpf");
		}
		 
		public override string ToString()
		{
			// Returns an empty string, never null, when Bezeichnung is unset.
			return Bezeichnung ?? String.Empty;
		}

		public static bool BaseObjectEquals(Firma x, Firma y)
		{
			return BaseObjectEquals(x, y, true, null);
		}
		
		/// <summary>
		/// Firma derives from BaseObject, so no base comparison runs; the result is true only if
		/// every listed property is equal or ignored. References are compared by id and strings by
		/// value. Bezeichnung null against "" therefore gives false unless "Bezeichnung" is
		/// ignored.
		/// </summary>
		public static bool BaseObjectEquals(Firma x, Firma y, Boolean treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			if (ReferenceEquals(x, y))
				return true;
			else if (x == null || y == null)
				return false;
 
			// Each nested if guards the next, and the predicate is called only when it is not
			// null. The first failing property falls through to return false.
			if (ignoreProperty != null && ignoreProperty("Nummer") || x.Nummer == y.Nummer)
			if (ignoreProperty != null && ignoreProperty("Bezeichnung") || x.Bezeichnung == y.Bezeichnung)
			if (ignoreProperty != null && ignoreProperty("ImportKennung") || x.ImportKennung == y.ImportKennung)
			if (ignoreProperty != null && ignoreProperty("AccessPfad") || x.AccessPfad == y.AccessPfad)
			if (ignoreProperty != null && ignoreProperty("Art") || x.Art == y.Art)
			if (ignoreProperty != null && ignoreProperty("FibuMandantId") || x.FibuMandantId == y.FibuMandantId)
			if (ignoreProperty != null && ignoreProperty("RgTageStdFaelligkeit") || x.RgTageStdFaelligkeit == y.RgTageStdFaelligkeit)
			if (ignoreProperty != null && ignoreProperty("RgVorlageStdId") || x.RgVorlageStdId == y.RgVorlageStdId)
			if (ignoreProperty != null && ignoreProperty("RgVorlageAbwEmpfId") || x.RgVorlageAbwEmpfId == y.RgVorlageAbwEmpfId)
			if (ignoreProperty != null && ignoreProperty("BruttoPreise") || x.BruttoPreise == y.BruttoPreise)
			if (ignoreProperty != null && ignoreProperty("RgMailVorlageStd") || x.RgMailVorlageStd == y.RgMailVorlageStd)
			if (ignoreProperty != null && ignoreProperty("RgMailSubject") || x.RgMailSubject == y.RgMailSubject)
			if (ignoreProperty != null && ignoreProperty("RgPdfName") || x.RgPdfName == y.RgPdfName)
			if (ignoreProperty != null && ignoreProperty("FibuTyp") || x.FibuTyp == y.FibuTyp)
			if (ignoreProperty != null && ignoreProperty("AuslagenPauschaleArt") || x.AuslagenPauschaleArt == y.AuslagenPauschaleArt)
			if (ignoreProperty != null && ignoreProperty("RgStCalcArt") || x.RgStCalcArt == y.RgStCalcArt)
				return true;

			return false;
		}	
	}
}
