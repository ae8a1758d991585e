/*
 * Holds one link between a Firma, a Mandant and an integer OldNummer, and tracks changes to each.
 * Each reference is kept twice, as the object and as its id. The object setters and the id setters
 * call each other to keep the two in step: setting an object writes its id, and setting an id that
 * differs from the held object's Id drops the object. SetFirma and SetMandant fill both fields
 * without marking Changed. BaseObjectEquals compares the two ids and OldNummer, not the objects.
 */
using System;
using System.ComponentModel;
using Vallalia.ApplicationServices;
using Vallalia;

namespace DrariRia
{
	/// <summary>
	/// Verknüfung
	/// </summary>
	[Serializable]  

	public class MandImport : BaseObject 
	{
		#region fields
		private Firma _firma;
		private int _oldNummer;
		private Mandant _mandant;
		private bool _firmaLoaded;
		/// <summary>
		/// Used only while no Firma object is held. When one is held, the FirmaId getter returns
		/// that object's live Id instead.
		/// </summary>
		private long _firmaId;
		private bool _mandantLoaded;
		private long _mandantId;
		#endregion
		#region constructors

		public MandImport() : base()
		{
		}

		#endregion

		#region public Properties

		/// <summary>
		/// Firma
		/// </summary>
		[Vallalia.ComponentModel.Required(true), 
		Vallalia.ComponentModel.OnReferredDeleted(Vallalia.ComponentModel.DeleteReferrerAction.Cascade), System.ComponentModel.DefaultValue((string)null)]
		public virtual Firma Firma
		{
		    get
			{
				return _firma;
			}
			set
			{
				if (_firma != value)
				{
					// _firma is assigned before FirmaId is written, so the FirmaId setter finds a
					// matching Id and keeps the new object. A null value writes id 0.
					_firma = value;
					Changed = true; 
					this.FirmaId = value == null ? 0L : value.Id;
					OnPropertyChanged(new PropertyChangedEventArgs("Firma"));
				}
			}
		}

		/// <summary>
		/// Nummer alt
		/// </summary>
		[Vallalia.ComponentModel.Required(true), Vallalia.ComponentModel.DisplayFormat("0.")]
		public virtual int OldNummer
		{
		    get
			{
				return _oldNummer;
			}
			set
			{
				if (_oldNummer != value)
				{
					_oldNummer = value;
					Changed = true; 
					OnPropertyChanged(new PropertyChangedEventArgs("OldNummer"));
				}
			}
		}

		/// <summary>
		/// Mandant
		/// </summary>
		[Vallalia.ComponentModel.Required(true), 
		Vallalia.ComponentModel.OnReferredDeleted(Vallalia.ComponentModel.DeleteReferrerAction.Cascade), System.ComponentModel.DefaultValue((string)null)]
		public virtual Mandant Mandant
		{
		    get
			{
				return _mandant;
			}
			set
			{
				if (_mandant != value)
				{
					_mandant = value;
					Changed = true; 
					this.MandantId = value == null ? 0L : value.Id;
					OnPropertyChanged(new PropertyChangedEventArgs("Mandant"));
				}
			}
		}

		[Browsable(false)]
		public bool FirmaLoaded
		{
			get
			{
				return _firmaLoaded;
			}
			set
			{
				_firmaLoaded = value;
			}
		}
		/// <summary>
		/// id. for
		/// </summary>
		public virtual long FirmaId
		{
			get
			{
				return this.Firma != null ? this.Firma.Id : _firmaId;
			}
			set
			{
				if (_firmaId != value)
				{
					_firmaId = value;
					OnPropertyChanged("FirmaId");
					Changed = true;

					// Example: a Firma with Id 5 is held and FirmaId is set to 7. Setting Firma to
					// null runs its setter, which writes FirmaId 0, so _firmaId has to be put back
					// to 7 afterwards. The object is dropped and FirmaLoaded reset, leaving only
					// the id.
					if( (_firma != null && _firma.Id != value) )
					{
						this.Firma = null;
						_firmaLoaded = false;
						_firmaId = value;
						OnPropertyChanged("FirmaId");
					}
				}
			}
		}
		/// <summary>
		/// Sets the object and the id together without marking Changed and without a FirmaId event.
		/// The Firma event is raised only when asked for.
		/// </summary>
		protected internal void SetFirma(Firma value, bool raisePropertyChanged)
		{
			_firma = value;
			if( value == null)
				_firmaId = 0;
			else
				_firmaId = value.Id;
			if( raisePropertyChanged ) OnPropertyChanged("Firma");
		}
		[Browsable(false)]
		public bool MandantLoaded
		{
			get
			{
				return _mandantLoaded;
			}
			set
			{
				_mandantLoaded = value;
			}
		}
		/// <summary>
		/// id. for
		/// </summary>
		public virtual long MandantId
		{
			get
			{
				return this.Mandant != null ? this.Mandant.Id : _mandantId;
			}
			set
			{
				if (_mandantId != value)
				{
					_mandantId = value;
					OnPropertyChanged("MandantId");
					Changed = true;

					// Same resync as for FirmaId: clearing Mandant through its setter zeroes the
					// id, so the new value is restored after it.
					if( (_mandant != null && _mandant.Id != value) )
					{
						this.Mandant = null;
						_mandantLoaded = false;
						_mandantId = value;
						OnPropertyChanged("MandantId");
					}
				}
			}
		}
		protected internal void SetMandant(Mandant value, bool raisePropertyChanged)
		{
			_mandant = value;
			if( value == null)
				_mandantId = 0;
			else
				_mandantId = value.Id;
			if( raisePropertyChanged ) OnPropertyChanged("Mandant");
		}



		#endregion



		#region GetObjectData / OBJECT EQUALITY
		/// <summary>
		/// Feldvergleich
		/// </summary>
		/// <param name="x">Objekt X</param>
		/// <param name="y">Objekt Y</param>
		/// <returns>true wenn identisch</returns>
		public static bool BaseObjectEquals(MandImport x, MandImport y)
		{
			// Passes true for the null/empty flag and ignores no property.
			return BaseObjectEquals(x, y, true);
		}

		/// <summary>
		/// Feldvergleich
		/// </summary>
		/// <param name="x">Objekt X</param>
		/// <param name="y">Objekt Y</param>
		/// <returns>true wenn identisch</returns>
		public static bool BaseObjectEquals(MandImport x, MandImport y, bool treatNullAndEmptyArrayAsEqual, Predicate<String> ignoreProperty = null)
		{
			if (Object.ReferenceEquals(x, y))
				return true;
			if (x == null || y == null)
				return false;
			// && binds tighter than ||, so a property passes when ignoreProperty names it or the
			// two values match. Ids are compared, so two instances holding different Firma objects
			// with the same Id are equal.
			if (ignoreProperty != null && ignoreProperty(nameof(FirmaId)) ||x.FirmaId == y.FirmaId)
				if(ignoreProperty != null && ignoreProperty(nameof(OldNummer)) ||x.OldNummer == y.OldNummer)
					if(ignoreProperty != null && ignoreProperty(nameof(MandantId)) ||x.MandantId == y.MandantId)
						return true;
			return false;
		}
		#endregion

	}

}
