/*
 * Links a Mandant to a Firma and stores the Mandant's company-specific number, MdNrFirma, with
 * change tracking per property. Each reference is held as object and id, which the object and id
 * setters keep in step. SetMandant and SetFirma fill both without marking Changed. The class
 * serves as IFirmaDaten, mapping Nummer to MdNrFirma and FirmaId to its own id. It also serves as
 * IDeletableObject, taking its deleted state from the referenced Firma. Aktiv is stored alongside
 * the other properties but is left out of BaseObjectEquals.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using Vallalia;
using Vallalia.ComponentModel;  
using Vallalia.Reflection;
using Vallalia.AuthLib;
using Vallalia.ApplicationServices;
using Vallalia.Serialization;

namespace DrariRia
{
	/// <summary>
	/// Relation Mandanten undd Firmen
	/// </summary>
	[Serializable]  

	public class MandantFirmen : BaseObject, IFirmaDaten, IDeletableObject 
	{
		#region fields

		private Mandant _mandant;
		private Firma _firma;
		private int _mdNrFirma;
		private bool _mandantLoaded;
		private long _mandantId;
		private bool _firmaLoaded;
		private long _firmaId;
		/// <summary>
		/// Not part of BaseObjectEquals, so two links that differ only here compare equal.
		/// </summary>
		private bool aktiv;

		#endregion
		#region constructors

		public MandantFirmen() : base()
		{
		}

		#endregion

		#region public Properties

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
					// _mandant is written before MandantId, so the id setter finds a matching Id
					// and keeps the new object instead of clearing it.
					_mandant = value;
					Changed = true; 
					this.MandantId = value == null ? 0L : value.Id;
					OnPropertyChanged(new PropertyChangedEventArgs("Mandant"));
				}
			}
		}

		/// <summary>
		/// Für welche Firma werden Benutzer zugelassen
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
					_firma = value;
					Changed = true; 
					this.FirmaId = value == null ? 0L : value.Id;
					OnPropertyChanged(new PropertyChangedEventArgs("Firma"));
				}
			}
		}

		/// <summary>
		/// Die firmenspzifische Nummer des Mandanten (falls abweichend)
		/// </summary>
		[Vallalia.ComponentModel.DisplayFormat("0."), Description("Die firmenspzifische Nummer des Mandanten (falls abweichend)")]
		public virtual int MdNrFirma
		{
		    get
			{
				return _mdNrFirma;
			}
			set
			{
				if (_mdNrFirma != value)
				{
					_mdNrFirma = value;
					Changed = true; 
					OnPropertyChanged(new PropertyChangedEventArgs("MdNrFirma"));
				}
			}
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
				// Prefers the live Id of a held Mandant. _mandantId is read only when no object is
				// held.
				return this.Mandant != null ? this.Mandant.Id : _mandantId;
			}
			set
			{
				if (_mandantId != value)
				{
					_mandantId = value;
					OnPropertyChanged("MandantId");
					Changed = true;

					// When a held Mandant disagrees with the new id, clearing it through the
					// setter zeroes _mandantId. The value is therefore written again afterwards,
					// and MandantId is reported once more.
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

					// As for Mandant: dropping the Firma first writes id 0, then the new id is
					// restored and FirmaLoaded reset.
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
		protected internal void SetFirma(Firma value, bool raisePropertyChanged)
		{
			_firma = value;
			if( value == null)
				_firmaId = 0;
			else
				_firmaId = value.Id;
			if( raisePropertyChanged ) OnPropertyChanged("Firma");
		}



		#endregion



		#region GetObjectData / OBJECT EQUALITY
		/// <summary>
		/// Feldvergleich
		/// </summary>
		/// <param name="x">Objekt X</param>
		/// <param name="y">Objekt Y</param>
		/// <returns>true wenn identisch</returns>
		public static bool BaseObjectEquals(MandantFirmen x, MandantFirmen y)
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
		public static bool BaseObjectEquals(MandantFirmen x, MandantFirmen y, bool treatNullAndEmptyArrayAsEqual, Predicate<String> ignoreProperty = null)
		{
			if (Object.ReferenceEquals(x, y))
				return true;
			if (x == null || y == null)
				return false;
			// Compares MandantId, FirmaId and MdNrFirma. Each check passes when ignoreProperty
			// names that property or the two values match. Ids stand in for the objects, so
			// different instances with equal Ids count as the same.
			if (ignoreProperty != null && ignoreProperty(nameof(MandantId)) ||x.MandantId == y.MandantId)
				if(ignoreProperty != null && ignoreProperty(nameof(FirmaId)) ||x.FirmaId == y.FirmaId)
					if(ignoreProperty != null && ignoreProperty(nameof(MdNrFirma)) ||x.MdNrFirma == y.MdNrFirma)
						return true;
			return false;
		}
		#endregion

		long IFirmaDaten.FirmaId => this.FirmaId;

		/// <summary>
		/// Firmennummer
		/// </summary>
		public short FirmenNr
		{
			// Returns 0 when no Firma object is held, even if FirmaId is set.
			get{ return this.Firma == null ? (short)0 : this.Firma.Nummer; }
		}
		/// <summary>
		/// Firmenname
		/// </summary>
		public string FirmenName
		{
			// Returns null without a held Firma object, even if FirmaId is set.
			get{ return this.Firma == null ? null : this.Firma.Bezeichnung; }
		}

		public bool Aktiv
		{
			get
			{
				return this.aktiv;
			}
			set
			{
				if( this.aktiv != value )
				{
					this.aktiv = value;
					// While Initializing, the new value is stored without an event, and Changed
					// keeps its current value.
					if (!this.Initializing)
					{
						OnPropertyChanged("Aktiv");
						Changed = true;
					}
				}                                        
			}
		}
		/// <summary>
		/// Routes the interface number through MdNrFirma, so writes through IFirmaDaten get its
		/// change check, Changed flag and event.
		/// </summary>
		int IFirmaDaten.Nummer
		{
			get { return MdNrFirma; }
			set { MdNrFirma = value; }
		}

		/// <summary>
		/// Returns false whenever no Firma object is held, even if FirmaId points to a deleted
		/// Firma.
		/// </summary>
		bool IDeletableObject.Geloescht => this.Firma != null && this.Firma.Geloescht;

	}

}
