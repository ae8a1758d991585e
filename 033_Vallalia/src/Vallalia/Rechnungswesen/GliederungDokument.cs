using System;
using Vallalia.ComponentModel;
using Vallalia.Kanzlei;
using DrariRia;
using System.ComponentModel;
using System.Collections.Generic;

namespace Vallalia.Rechnungswesen
{

	#region GliederungDokument class

    [Serializable]
    [DokumentActivatorAttribute("Vallalia.Jahresabschluss.AbschlussPro.GliederungDokumentActivator, Vallalia.Jahresabschluss, Version=1.0.0.0, " +
		"Culture=neutral, PublicKeyToken=null")]
	public	class GliederungDokument : BaseObject
	{
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the GliederungDokument class.
		/// </summary>
		public GliederungDokument()
		{
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Mandant
		/// </summary>
		/// <value>
		/// The type of this property is <see cref="DrariRia.Mandant"/>.
		/// </value>
		/// <remarks>
		/// This is a reference to the <see cref="DrariRia.Mandant"/> object that is related to this 
		/// object.
		/// In order for this property to be available, the Mandant object must have been explicitly loaded using the 
		/// <see cref="LoadReferences()"/> or its overloads.
		/// 
		/// There are 2 special considerations when handling this property.
        /// 
		/// If this object is new (its <see cref="IsNew"/> property returns true), then the total of the
		/// values contained in the <see cref="MandantId"/> property and the current reference held by this
		/// object must be zero.
		/// In other words: if this object is new (its <see cref="IsNew"/> property returns true), then
		/// one must not assign a value to the <see cref="MandantId"/> property if this property has a value
		/// assigned to it or vice versa.
		/// 
		/// If the Mandant object is to be changed then one must
		/// set this property using the Mandant object or set the <see cref="MandantId"/>
		/// property using the ID-value of the violation object. This way the reference held by
		/// this object and the target of the reference match.
		/// </remarks>
		[Required(true)]
		[OnReferredDeleted( DeleteReferrerAction.Cascade )]
		[DefaultValue( null )]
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
					
					// This runs after _mandant has been replaced, so the MandantId setter finds
					// matching Ids and does not clear the reference again; with a null value the
					// Id becomes 0.
					this.MandantId = (value == null ? 0 : value.Id);

					// Notify that this property is changed
					OnPropertyChanged(new PropertyChangedEventArgs("Mandant"));
				}				
			}			
		}

		/// <summary>
		/// Gliederung
		/// </summary>
		/// <value>
		/// The type of this property is <see cref="Vallalia.Rechnungswesen.GliederungBase"/>.
		/// </value>
		/// <remarks>
		/// This is a reference to the <see cref="Vallalia.Rechnungswesen.GliederungBase"/> object that is related to this 
		/// object.
		/// In order for this property to be available, the Gliederung object must have been explicitly loaded using the 
		/// <see cref="LoadReferences()"/> or its overloads.
		/// 
		/// There are 2 special considerations when handling this property.
        /// 
		/// If this object is new (its <see cref="IsNew"/> property returns true), then the total of the
		/// values contained in the <see cref="GliederungId"/> property and the current reference held by this
		/// object must be zero.
		/// In other words: if this object is new (its <see cref="IsNew"/> property returns true), then
		/// one must not assign a value to the <see cref="GliederungId"/> property if this property has a value
		/// assigned to it or vice versa.
		/// 
		/// If the Gliederung object is to be changed then one must
		/// set this property using the Gliederung object or set the <see cref="GliederungId"/>
		/// property using the ID-value of the violation object. This way the reference held by
		/// this object and the target of the reference match.
		/// </remarks>
		[OnReferredDeleted( DeleteReferrerAction.Cascade )]
		[DefaultValue( null )]
		public virtual GliederungBase Gliederung 
		{
			get 
			{				
				return _gliederung;
			}
			set 
			{
				if (_gliederung != value) 
				{			
					_gliederung = value;
					Changed = true;
					
					// Runs after _gliederung has been replaced, so GliederungId finds matching Ids
					// and keeps the reference; null gives Id 0.
					this.GliederungId = (value == null ? 0 : value.Id);

					// Notify that this property is changed
					OnPropertyChanged(new PropertyChangedEventArgs("Gliederung"));
				}				
			}			
		}

		/// <summary>
		/// Position
		/// </summary>
		/// <value>
		/// The type of this property is <see cref="Vallalia.Rechnungswesen.GliederungPosBase"/>.
		/// </value>
		/// <remarks>
		/// This is a reference to the <see cref="Vallalia.Rechnungswesen.GliederungPosBase"/> object that is related to this 
		/// object.
		/// In order for this property to be available, the Position object must have been explicitly loaded using the 
		/// <see cref="LoadReferences()"/> or its overloads.
		/// 
		/// There are 2 special considerations when handling this property.
        /// 
		/// If this object is new (its <see cref="IsNew"/> property returns true), then the total of the
		/// values contained in the <see cref="PositionId"/> property and the current reference held by this
		/// object must be zero.
		/// In other words: if this object is new (its <see cref="IsNew"/> property returns true), then
		/// one must not assign a value to the <see cref="PositionId"/> property if this property has a value
		/// assigned to it or vice versa.
		/// 
		/// If the Position object is to be changed then one must
		/// set this property using the Position object or set the <see cref="PositionId"/>
		/// property using the ID-value of the violation object. This way the reference held by
		/// this object and the target of the reference match.
		/// </remarks>
		[OnReferredDeleted( DeleteReferrerAction.Cascade )]
		[DefaultValue( null )]
		public virtual GliederungPosBase Position 
		{
			get 
			{				
				return _position;
			}
			set 
			{
				if (_position != value) 
				{			
					_position = value;
					Changed = true;
					
					// Runs after _position has been replaced, so PositionId keeps the reference;
					// null gives Id 0.
					this.PositionId = (value == null ? 0 : value.Id);

					// Notify that this property is changed
					OnPropertyChanged(new PropertyChangedEventArgs("Position"));
				}				
			}			
		}

		/// <summary>
		/// Dokument
		/// </summary>
		/// <value>
		/// The type of this property is <see cref="Vallalia.Kanzlei.DokBase"/>.
		/// </value>
		/// <remarks>
		/// This is a reference to the <see cref="Vallalia.Kanzlei.DokBase"/> object that is related to this 
		/// object.
		/// In order for this property to be available, the Dokument object must have been explicitly loaded using the 
		/// <see cref="LoadReferences()"/> or its overloads.
		/// 
		/// There are 2 special considerations when handling this property.
        /// 
		/// If this object is new (its <see cref="IsNew"/> property returns true), then the total of the
		/// values contained in the <see cref="DokumentId"/> property and the current reference held by this
		/// object must be zero.
		/// In other words: if this object is new (its <see cref="IsNew"/> property returns true), then
		/// one must not assign a value to the <see cref="DokumentId"/> property if this property has a value
		/// assigned to it or vice versa.
		/// 
		/// If the Dokument object is to be changed then one must
		/// set this property using the Dokument object or set the <see cref="DokumentId"/>
		/// property using the ID-value of the violation object. This way the reference held by
		/// this object and the target of the reference match.
		/// </remarks>
		[Required(true)]
		[FullDisplayName( "vallalia.fibu/vallalia.abschluss Gliederungsdokument" )]
		[OnReferredDeleted( DeleteReferrerAction.Cascade )]
		[OnReferrerDeleted( DeleteReferredAction.CascadeOrphaned )]
		[DefaultValue( null )]
		public virtual DokBase Dokument 
		{
			get 
			{				
				return _dokument;
			}
			set 
			{
				if (_dokument != value) 
				{			
					_dokument = value;
					Changed = true;
					
					// Runs after _dokument has been replaced, so DokumentId keeps the reference;
					// null gives Id 0.
					this.DokumentId = (value == null ? 0 : value.Id);

					// Notify that this property is changed
					OnPropertyChanged(new PropertyChangedEventArgs("Dokument"));
				}				
			}			
		}

		/// <summary>
		/// Wirtschaftsjahr
		/// </summary>
		/// <value>
		/// The type of this property is <see cref="DrariRia.Wirtschaftsjahr"/>.
		/// </value>
		/// <remarks>
		/// This is a reference to the <see cref="DrariRia.Wirtschaftsjahr"/> object that is related to this 
		/// object.
		/// In order for this property to be available, the Wirtschaftsjahr object must have been explicitly loaded using the 
		/// <see cref="LoadReferences()"/> or its overloads.
		/// 
		/// There are 2 special considerations when handling this property.
        /// 
		/// If this object is new (its <see cref="IsNew"/> property returns true), then the total of the
		/// values contained in the <see cref="WirtschaftsjahrId"/> property and the current reference held by this
		/// object must be zero.
		/// In other words: if this object is new (its <see cref="IsNew"/> property returns true), then
		/// one must not assign a value to the <see cref="WirtschaftsjahrId"/> property if this property has a value
		/// assigned to it or vice versa.
		/// 
		/// If the Wirtschaftsjahr object is to be changed then one must
		/// set this property using the Wirtschaftsjahr object or set the <see cref="WirtschaftsjahrId"/>
		/// property using the ID-value of the violation object. This way the reference held by
		/// this object and the target of the reference match.
		/// </remarks>
		[Required( true )]
		[OnReferredDeleted( DeleteReferrerAction.Cascade )]
		[DefaultValue( null )]
		public virtual Wirtschaftsjahr Wirtschaftsjahr 
		{
			get 
			{				
				return _wirtschaftsjahr;
			}
			set 
			{
				if (_wirtschaftsjahr != value) 
				{			
					_wirtschaftsjahr = value;
					Changed = true;
					
					// Runs after _wirtschaftsjahr has been replaced, so WirtschaftsjahrId keeps
					// the reference; null gives Id 0.
					this.WirtschaftsjahrId = (value == null ? 0 : value.Id);

					// Notify that this property is changed
					OnPropertyChanged(new PropertyChangedEventArgs("Wirtschaftsjahr"));
				}				
			}			
		}

		/// <summary>
		/// Stichtag
		/// </summary>
		/// <value>
		/// The type of this property is <see cref="DateTime"/>.
		/// </value>
		/// <remarks>
		/// This property gets or sets the value for Stichtag.
		/// </remarks>
		[Required( true )]
		[TypeConverter( typeof( Vallalia.ComponentModel.DateConverter ) )]
		[DisplayFormat( "dd.MM.yyyy" )]
		public virtual DateTime Stichtag 
		{
			get 
			{				
				return _stichtag;
			}
			set 
			{
				if (_stichtag != value) 
				{			
					_stichtag = value;
					Changed = true;
					
					// Notify that this property is changed
					OnPropertyChanged(new PropertyChangedEventArgs("Stichtag"));
				}				
			}			
		}

		/// <summary>
		/// WjUebergreifend
		/// </summary>
		/// <value>
		/// The type of this property is <see cref="bool"/>.
		/// </value>
		/// <remarks>
		/// This property gets or sets the value for WjUebergreifend.
		/// </remarks>
		[TypeConverter( typeof( JaNeinConverter ) )]
		public virtual bool WjUebergreifend 
		{
			get 
			{				
				return _wjUebergreifend;
			}
			set 
			{
				if (_wjUebergreifend != value) 
				{			
					_wjUebergreifend = value;
					Changed = true;
					
					// Notify that this property is changed
					OnPropertyChanged(new PropertyChangedEventArgs("WjUebergreifend"));
				}				
			}			
		}

		/// <summary>
		/// Typ
		/// </summary>
		/// <value>
		/// The type of this property is <see cref="GliederungDokumentTypen"/>.
		/// </value>
		/// <remarks>
		/// This property gets or sets the value for Typ.
		/// </remarks>
		public virtual GliederungDokumentTypen Typ 
		{
			get 
			{				
				return _typ;
			}
			set 
			{
				if (_typ != value) 
				{			
					_typ = value;
					Changed = true;
					
					// Notify that this property is changed
					OnPropertyChanged(new PropertyChangedEventArgs("Typ"));
				}				
			}			
		}

		/// <summary>
		/// InternesRisiko
		/// </summary>
		/// <value>
		/// The type of this property is <see cref="GliederungRisikoStatusTyp"/>.
		/// </value>
		/// <remarks>
		/// This property gets or sets the value for InternesRisiko.
		/// </remarks>
		public virtual GliederungRisikoStatusTyp InternesRisiko 
		{
			get 
			{				
				return _internesRisiko;
			}
			set 
			{
				if (_internesRisiko != value) 
				{			
					_internesRisiko = value;
					Changed = true;
					
					// Notify that this property is changed
					OnPropertyChanged(new PropertyChangedEventArgs("InternesRisiko"));
				}				
			}			
		}

		/// <summary>
		/// ExternesRisiko
		/// </summary>
		/// <value>
		/// The type of this property is <see cref="GliederungRisikoStatusTyp"/>.
		/// </value>
		/// <remarks>
		/// This property gets or sets the value for ExternesRisiko.
		/// </remarks>
		public virtual GliederungRisikoStatusTyp ExternesRisiko 
		{
			get 
			{				
				return _externesRisiko;
			}
			set 
			{
				if (_externesRisiko != value) 
				{			
					_externesRisiko = value;
					Changed = true;
					
					// Notify that this property is changed
					OnPropertyChanged(new PropertyChangedEventArgs("ExternesRisiko"));
				}				
			}			
		}

		/// <summary>
		/// Indicates whether or not the Mandant property has been loaded.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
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
		/// Id of Mandant related to this object.
		/// </summary>
		/// <value>
		/// Represents the DB-Id of <see cref="DrariRia.Mandant"/> object that this Mandant refers to.
		/// </value>
		/// <remarks>
		/// Setting this property will remove the reference held by this object to 
		/// the object that it previously referred to. In order to get that object one must
		/// call the <see cref="Mandant"/> or use the overloads that
		/// load all Mandant objects.
		/// </remarks>
		public virtual long MandantId 
		{
			get 
			{
				// While a Mandant object is held, its Id wins over the stored field, so the getter
				// follows the object even if _mandantId is stale.
				return (this.Mandant == null ? _mandantId : this.Mandant.Id);
			}
			set 
			{
				// The new Id is stored and announced before the loaded object is compared, so
				// listeners already see the new value even when the reference is then dropped.
				if ( _mandantId != value ) 
				{
					_mandantId = value;
					OnPropertyChanged("MandantId");
					Changed = true;
					
					if ( _mandant != null )
					{
						// A loaded Mandant whose Id already equals the new value is kept, which is
						// what happens when the Mandant setter itself calls this property.
						if ( _mandant.Id != value ) 
						{
							// Setting Mandant to null runs its setter, which writes MandantId = 0
							// back through this property and resets _mandantId to 0; the next two
							// lines restore the requested Id and announce it again. Removing them
							// would leave the Id at 0.
							this.Mandant = null;
							_mandantLoaded = false;
							_mandantId = value;
							OnPropertyChanged("MandantId");
						}
					}
				}
			}
		}

		/// <summary>
		/// Sets the Mandant object as well as the referred ID of
		/// this object in a non-dirty way.
		/// </summary>
		/// <param name="value"/>
		/// <param name="raisePropertyChanged"/>
		/// <remarks>
		/// It is not usual to call this method.
		/// The value of the <see cref="Mandant"/> property is
		/// usually set using that property, <see cref="MandantId"/>
		/// or using the various overloads that load Mandant objects.
		/// </remarks>
		protected internal void SetMandant(Mandant value, bool raisePropertyChanged)
		{
			// Unlike the property setter, this neither sets Changed nor goes through MandantId, so
			// loading a reference does not mark the object as modified. The event is raised only
			// on request.
			_mandant = value;
			if ( value == null )
			{
				_mandantId = 0;
			}
			else
			{
				_mandantId = value.Id;
			}
			if ( raisePropertyChanged == true ) 
			{
				OnPropertyChanged("Mandant");
			}
		}


		/// <summary>
		/// Indicates whether or not the Gliederung property has been loaded.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public bool GliederungLoaded
		{
			get
			{
				return _gliederungLoaded;
			}
			set
			{
				_gliederungLoaded = value;
			}
		}


		/// <summary>
		/// Id of Gliederung related to this object.
		/// </summary>
		/// <value>
		/// Represents the DB-Id of <see cref="Vallalia.Rechnungswesen.GliederungBase"/> object that this Gliederung refers to.
		/// </value>
		/// <remarks>
		/// Setting this property will remove the reference held by this object to 
		/// the object that it previously referred to. In order to get that object one must
		/// call the <see cref="Gliederung"/> or use the overloads that
		/// load all Gliederung objects.
		/// </remarks>
		public virtual long GliederungId 
		{
			get 
			{
				return (this.Gliederung == null ? _gliederungId : this.Gliederung.Id);
			}
			set 
			{
				// The same reset sequence as for MandantId: dropping a mismatched Gliederung
				// writes 0 through its setter, so the requested Id is restored afterwards.
				if ( _gliederungId != value ) 
				{
					_gliederungId = value;
					OnPropertyChanged("GliederungId");
					Changed = true;
					
					if ( _gliederung != null )
					{
						if ( _gliederung.Id != value ) 
						{
							// The Gliederung setter writes GliederungId = 0 back through this
							// property; the following lines restore the requested value and raise
							// the event a second time.
							this.Gliederung = null;
							_gliederungLoaded = false;
							_gliederungId = value;
							OnPropertyChanged("GliederungId");
						}
					}
				}
			}
		}

		/// <summary>
		/// Sets the Gliederung object as well as the referred ID of
		/// this object in a non-dirty way.
		/// </summary>
		/// <param name="value"/>
		/// <param name="raisePropertyChanged"/>
		/// <remarks>
		/// It is not usual to call this method.
		/// The value of the <see cref="Gliederung"/> property is
		/// usually set using that property, <see cref="GliederungId"/>
		/// or using the various overloads that load Gliederung objects.
		/// </remarks>
		protected internal void SetGliederung(GliederungBase value, bool raisePropertyChanged)
		{
			// Sets reference and Id together without touching Changed.
			_gliederung = value;
			if ( value == null )
			{
				_gliederungId = 0;
			}
			else
			{
				_gliederungId = value.Id;
			}
			if ( raisePropertyChanged == true ) 
			{
				OnPropertyChanged("Gliederung");
			}
		}


		/// <summary>
		/// Indicates whether or not the Position property has been loaded.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public bool PositionLoaded
		{
			get
			{
				return _positionLoaded;
			}
			set
			{
				_positionLoaded = value;
			}
		}


		/// <summary>
		/// Id of Position related to this object.
		/// </summary>
		/// <value>
		/// Represents the DB-Id of <see cref="Vallalia.Rechnungswesen.GliederungPosBase"/> object that this Position refers to.
		/// </value>
		/// <remarks>
		/// Setting this property will remove the reference held by this object to 
		/// the object that it previously referred to. In order to get that object one must
		/// call the <see cref="Position"/> or use the overloads that
		/// load all Position objects.
		/// </remarks>
		public virtual long PositionId 
		{
			get 
			{
				return (this.Position == null ? _positionId : this.Position.Id);
			}
			set 
			{
				// As for MandantId: when a loaded Position has another Id it is dropped, which
				// first resets the Id to 0, and the requested Id is then written back.
				if ( _positionId != value ) 
				{
					_positionId = value;
					OnPropertyChanged("PositionId");
					Changed = true;
					
					if ( _position != null )
					{
						if ( _position.Id != value ) 
						{
							this.Position = null;
							_positionLoaded = false;
							_positionId = value;
							OnPropertyChanged("PositionId");
						}
					}
				}
			}
		}

		/// <summary>
		/// Sets the Position object as well as the referred ID of
		/// this object in a non-dirty way.
		/// </summary>
		/// <param name="value"/>
		/// <param name="raisePropertyChanged"/>
		/// <remarks>
		/// It is not usual to call this method.
		/// The value of the <see cref="Position"/> property is
		/// usually set using that property, <see cref="PositionId"/>
		/// or using the various overloads that load Position objects.
		/// </remarks>
		protected internal void SetPosition(GliederungPosBase value, bool raisePropertyChanged)
		{
			// Sets reference and Id together without touching Changed.
			_position = value;
			if ( value == null )
			{
				_positionId = 0;
			}
			else
			{
				_positionId = value.Id;
			}
			if ( raisePropertyChanged == true ) 
			{
				OnPropertyChanged("Position");
			}
		}


		/// <summary>
		/// Indicates whether or not the Dokument property has been loaded.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public bool DokumentLoaded
		{
			get
			{
				return _dokumentLoaded;
			}
			set
			{
				_dokumentLoaded = value;
			}
		}


		/// <summary>
		/// Id of Dokument related to this object.
		/// </summary>
		/// <value>
		/// Represents the DB-Id of <see cref="Vallalia.Kanzlei.DokBase"/> object that this Dokument refers to.
		/// </value>
		/// <remarks>
		/// Setting this property will remove the reference held by this object to 
		/// the object that it previously referred to. In order to get that object one must
		/// call the <see cref="Dokument"/> or use the overloads that
		/// load all Dokument objects.
		/// </remarks>
		public virtual long DokumentId 
		{
			get 
			{
				return (this.Dokument == null ? _dokumentId : this.Dokument.Id);
			}
			set 
			{
				// As for MandantId: a mismatched Dokument is dropped, its setter writes 0 through
				// this property, and the requested Id is then restored.
				if ( _dokumentId != value ) 
				{
					_dokumentId = value;
					OnPropertyChanged("DokumentId");
					Changed = true;
					
					if ( _dokument != null )
					{
						if ( _dokument.Id != value ) 
						{
							this.Dokument = null;
							_dokumentLoaded = false;
							_dokumentId = value;
							OnPropertyChanged("DokumentId");
						}
					}
				}
			}
		}

		/// <summary>
		/// Sets the Dokument object as well as the referred ID of
		/// this object in a non-dirty way.
		/// </summary>
		/// <param name="value"/>
		/// <param name="raisePropertyChanged"/>
		/// <remarks>
		/// It is not usual to call this method.
		/// The value of the <see cref="Dokument"/> property is
		/// usually set using that property, <see cref="DokumentId"/>
		/// or using the various overloads that load Dokument objects.
		/// </remarks>
		protected internal void SetDokument(DokBase value, bool raisePropertyChanged)
		{
			// Sets reference and Id together without touching Changed.
			_dokument = value;
			if ( value == null )
			{
				_dokumentId = 0;
			}
			else
			{
				_dokumentId = value.Id;
			}
			if ( raisePropertyChanged == true ) 
			{
				OnPropertyChanged("Dokument");
			}
		}


		/// <summary>
		/// Indicates whether or not the Wirtschaftsjahr property has been loaded.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public bool WirtschaftsjahrLoaded
		{
			get
			{
				return _wirtschaftsjahrLoaded;
			}
			set
			{
				_wirtschaftsjahrLoaded = value;
			}
		}


		/// <summary>
		/// Id of Wirtschaftsjahr related to this object.
		/// </summary>
		/// <value>
		/// Represents the DB-Id of <see cref="DrariRia.Wirtschaftsjahr"/> object that this Wirtschaftsjahr refers to.
		/// </value>
		/// <remarks>
		/// Setting this property will remove the reference held by this object to 
		/// the object that it previously referred to. In order to get that object one must
		/// call the <see cref="Wirtschaftsjahr"/> or use the overloads that
		/// load all Wirtschaftsjahr objects.
		/// </remarks>
		public virtual long WirtschaftsjahrId 
		{
			get 
			{
				return (this.Wirtschaftsjahr == null ? _wirtschaftsjahrId : this.Wirtschaftsjahr.Id);
			}
			set 
			{
				// As for MandantId: a mismatched Wirtschaftsjahr is dropped, which resets the Id
				// to 0, and the requested Id is then restored.
				if ( _wirtschaftsjahrId != value ) 
				{
					_wirtschaftsjahrId = value;
					OnPropertyChanged("WirtschaftsjahrId");
					Changed = true;
					
					if ( _wirtschaftsjahr != null )
					{
						if ( _wirtschaftsjahr.Id != value ) 
						{
							this.Wirtschaftsjahr = null;
							_wirtschaftsjahrLoaded = false;
							_wirtschaftsjahrId = value;
							OnPropertyChanged("WirtschaftsjahrId");
						}
					}
				}
			}
		}

		/// <summary>
		/// Sets the Wirtschaftsjahr object as well as the referred ID of
		/// this object in a non-dirty way.
		/// </summary>
		/// <param name="value"/>
		/// <param name="raisePropertyChanged"/>
		/// <remarks>
		/// It is not usual to call this method.
		/// The value of the <see cref="Wirtschaftsjahr"/> property is
		/// usually set using that property, <see cref="WirtschaftsjahrId"/>
		/// or using the various overloads that load Wirtschaftsjahr objects.
		/// </remarks>
		protected internal void SetWirtschaftsjahr(Wirtschaftsjahr value, bool raisePropertyChanged)
		{
			// Sets reference and Id together without touching Changed.
			_wirtschaftsjahr = value;
			if ( value == null )
			{
				_wirtschaftsjahrId = 0;
			}
			else
			{
				_wirtschaftsjahrId = value.Id;
			}
			if ( raisePropertyChanged == true ) 
			{
				OnPropertyChanged("Wirtschaftsjahr");
			}
		}

		#endregion

		#region BaseObject Members

		/// <summary>
		/// Returns if the two properties of the compared objects are equal.
		/// </summary>
		/// <param name="x"></param>
		/// <param name="y"></param>
		/// <returns></returns>
		public static bool BaseObjectEquals(GliederungDokument x, GliederungDokument y)
		{
			// Compares every property, with none ignored.
			return BaseObjectEquals(x, y, true, null);
		}


		/// <summary>
		/// Returns if the two properties of the compared objects are equal. 
		/// </summary>
		/// <param name="x"></param>
		/// <param name="y"></param>
		/// <param name="treatNullAndEmptyArrayAsEqual"></param>
		/// <returns></returns>
		public static bool BaseObjectEquals(GliederungDokument x, GliederungDokument y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			// The same instance, or two nulls, count as equal.
			if (x == y)
			{
				return true ;
			}

			if (x == null || y == null)
			{
				return false ; 
			}

			// References are compared through their Id properties, so a loaded object and an
			// unloaded one with the same Id count as equal. A property for which ignoreProperty
			// returns true is left out of the comparison.
			if (((ignoreProperty != null && ignoreProperty("MandantId")) || (x.MandantId == y.MandantId)) &&
				((ignoreProperty != null && ignoreProperty("GliederungId")) || (x.GliederungId == y.GliederungId)) &&
				((ignoreProperty != null && ignoreProperty("PositionId")) || (x.PositionId == y.PositionId)) &&
				((ignoreProperty != null && ignoreProperty("DokumentId")) || (x.DokumentId == y.DokumentId)) &&
				((ignoreProperty != null && ignoreProperty("WirtschaftsjahrId")) || (x.WirtschaftsjahrId == y.WirtschaftsjahrId)) &&
				((ignoreProperty != null && ignoreProperty("Stichtag")) || (x.Stichtag == y.Stichtag)) &&
				((ignoreProperty != null && ignoreProperty("WjUebergreifend")) || (x.WjUebergreifend == y.WjUebergreifend)) &&
				((ignoreProperty != null && ignoreProperty("Typ")) || (x.Typ == y.Typ)) &&
				((ignoreProperty != null && ignoreProperty("InternesRisiko")) || (x.InternesRisiko == y.InternesRisiko)) &&
				((ignoreProperty != null && ignoreProperty("ExternesRisiko")) || (x.ExternesRisiko == y.ExternesRisiko)))
			{
				return true;
			}
			return false;
		}


		#endregion

		#region Private Fields

		private Mandant _mandant;
		private GliederungBase _gliederung;
		private GliederungPosBase _position;
		private DokBase _dokument;
		private Wirtschaftsjahr _wirtschaftsjahr;
		private DateTime _stichtag;
		private bool _wjUebergreifend;
		private GliederungDokumentTypen _typ;
		private GliederungRisikoStatusTyp _internesRisiko;
		private GliederungRisikoStatusTyp _externesRisiko;

		private bool _mandantLoaded;
		private long _mandantId;
		private bool _gliederungLoaded;
		private long _gliederungId;
		private bool _positionLoaded;
		private long _positionId;
		private bool _dokumentLoaded;
		private long _dokumentId;
		private bool _wirtschaftsjahrLoaded;
		private long _wirtschaftsjahrId;

		#endregion

	} // End of GliederungDokument class


	#endregion

	#region GliederungKontoKommentar list class

	/// <summary>
	/// Der Container enthält eine Sammlung von Kommentaren unterteilt
	/// nach ihrer Zuordnung zu Objekten im Buchhaltungsprogramm.
	/// </summary>
	[Serializable]
	public class GliederungKontoKommentarCollection
	{
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the GliederungKontoKommentarCollection class.
		/// </summary>
		public GliederungKontoKommentarCollection( 
			long mandantId
			)
		{
			// An Id of zero or less is rejected; this constructor leaves Wirtschaftsjahr null and
			// BuchungSearchDate at its default.
			if ( mandantId <= 0 )
			{
				throw new ArgumentException( "Keine Mandant-Id übergeben.", "mandantId" );
			}
			this.MandantId = mandantId;

			// All six dictionaries are created here and never replaced, so the other methods rely
			// on them not being null.
			this.gliederungspositionKommentare = 
				new Dictionary<long, List<GliederungKontoKommentar>>();
			this.kontoKommentare = 
				new Dictionary<long, List<GliederungKontoKommentar>>();
			this.buchungKommentare = 
				new Dictionary<long, List<GliederungKontoKommentar>>();
			this.dauerbuchungKommentare = 
				new Dictionary<long, List<GliederungKontoKommentar>>();
			this.rechnungsabgrenzungKommentare =
				new Dictionary<long, List<GliederungKontoKommentar>>();
			this.kamBuchungKommentare = 
				new Dictionary<long, List<GliederungKontoKommentar>>();
		}

		/// <summary>
		/// Initializes a new instance of the GliederungKontoKommentarCollection class.
		/// </summary>
		public GliederungKontoKommentarCollection( 
			Wirtschaftsjahr wj,
			BuchungSearchDates buchungSearchDate
			)
		{
			if ( wj == null )
			{
				throw new ArgumentNullException( "wj" );
			}			
			this.Wirtschaftsjahr = wj;
			// The Mandant is taken from the fiscal year; unlike the other constructor, no range
			// check is made.
			this.MandantId = wj.MandantId;
			this.BuchungSearchDate = buchungSearchDate;

			this.gliederungspositionKommentare = 
				new Dictionary<long, List<GliederungKontoKommentar>>();
			this.kontoKommentare = 
				new Dictionary<long, List<GliederungKontoKommentar>>();
			this.buchungKommentare = 
				new Dictionary<long, List<GliederungKontoKommentar>>();
			this.dauerbuchungKommentare = 
				new Dictionary<long, List<GliederungKontoKommentar>>();
			this.rechnungsabgrenzungKommentare = 
				new Dictionary<long, List<GliederungKontoKommentar>>();
			this.kamBuchungKommentare = 
				new Dictionary<long, List<GliederungKontoKommentar>>();
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Gibt die Mandant-Id zurück.
		/// </summary>
		public long MandantId 
		{
			// Set only in the constructors.
			get; private set;
		}

		/// <summary>
		/// Gibt das Wirtschaftsjahr zurück, das beim Bilden der
		/// Komentarsammlung verwendet wird.
		/// </summary>
		public Wirtschaftsjahr Wirtschaftsjahr
		{
			// Null when the collection was built from a Mandant-Id alone.
			get; private set;
		}

		/// <summary>
		/// Gibt die Stichtage zurück, die für die Belegsuche verwendet werden.
		/// </summary>
		public BuchungSearchDates BuchungSearchDate
		{
			get; private set;
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Fügt einen Kommentar zur Sammlung hinzu.
		/// </summary>
		/// <param name="kommentar"></param>
		public void AddKommentar( GliederungKontoKommentar kommentar )
		{
			if ( kommentar == null )
			{
				throw new ArgumentNullException( "kommentar" );
			}

			// With create set to true a list is missing only for an assignment that has no
			// dictionary, such as Undefiniert; that case throws below.
			List<GliederungKontoKommentar> kl = this.GetInternList( 
				kommentar.Zuordnung,
				kommentar.ZuordnungObjektId,
				true
				);
			if ( kl == null )
			{
				throw new InvalidOperationException( "Kommentar hat keine Zuordnung." );
			}

			// The comment is overwritten with this collection's Mandant and Wirtschaftsjahr, so
			// whatever the caller set there is discarded.
			kommentar.MandantId = this.MandantId;
			kommentar.Wirtschaftsjahr = this.Wirtschaftsjahr;

			// Without a Wirtschaftsjahr, which is the case after the Mandant-Id constructor, every
			// added comment gets DateTime.MinValue as its Stichtag.
			if ( this.Wirtschaftsjahr == null )
			{
				kommentar.Stichtag = DateTime.MinValue;
			}
			else if ( 
				kommentar.Stichtag < this.Wirtschaftsjahr.Beginndatum ||
				kommentar.Stichtag > this.Wirtschaftsjahr.Endedatum 
				)
			{
				// A Stichtag outside the fiscal year is moved to the year end. For example, with a
				// year running from 01.01. to 31.12., a comment dated 15.03. of the following year
				// is stored with 31.12.; a date inside the year is kept.
				kommentar.Stichtag = this.Wirtschaftsjahr.Endedatum;
			}
			// Duplicates are not checked, so adding the same comment twice stores it twice.
			kl.Add( kommentar );
		}

		/// <summary>
		/// Ersetzt einen vorhandenen Kommentar. Der Austausch findet statt
		/// wenn der bei aktueller Kommentar in der Sammlung enthalten ist und
		/// im Stichtag übereinstimmt.
		/// </summary>
		/// <param name="kommentar"></param>
		/// <returns>True wenn Ersetzt werden konnte, ansonsten false</returns>
		public bool ReplaceKommentar( GliederungKontoKommentar kommentar )
		{
			if ( kommentar == null )
			{
				throw new ArgumentNullException( "kommentar" );
			}

			// An unsaved comment has Id 0 and could not be matched by Id, so it is rejected here.
			if ( kommentar.Id == 0 )
			{
				throw new ArgumentException( "Kommentar braucht eine gültige DB-Id", "kommentar" );
			}

			List<GliederungKontoKommentar> kl = this.GetInternList( 
				kommentar.Zuordnung,
				kommentar.ZuordnungObjektId,
				false
				);
			// No list exists for this assignment and object, so nothing can be replaced.
			if ( kl == null )
			{
				return false;
			}

			// The match is made by Id and Stichtag within the list of the same assignment and object; the
			// stored entry is replaced by the passed instance.
			int idx = kl.FindIndex( delegate( GliederungKontoKommentar x )
			{
				return x.Id == kommentar.Id && x.Stichtag == kommentar.Stichtag;
			} );
			if ( idx < 0 )
			{
				return false;
			}
			kl[ idx ] = kommentar;
			return true;
		}

		/// <summary>
		/// Entfernt einen Kommentar aus der Sammlung.
		/// </summary>
		/// <param name="kommentar"></param>
		/// <returns></returns>
		public bool RemoveKommentar( GliederungKontoKommentar kommentar )
		{
			if ( kommentar == null )
			{
				throw new ArgumentNullException( "kommentar" );
			}
			List<GliederungKontoKommentar> kl = this.GetInternList(
				kommentar.Zuordnung,
				kommentar.ZuordnungObjektId,
				false
				);
			if ( kl == null ) 
			{
				return false;
			}
			// List.Remove uses the element type's equality, so the comment must be found in the
			// list of its current Zuordnung and ZuordnungObjektId.
			return kl.Remove( kommentar );
		}

		/// <summary>
		/// Leert die Sammlung vollständig.
		/// </summary>
		public void Clear() 
		{
			this.gliederungspositionKommentare.Clear();
			this.kontoKommentare.Clear();
			this.buchungKommentare.Clear();
			this.dauerbuchungKommentare.Clear();
			this.rechnungsabgrenzungKommentare.Clear();
			this.kamBuchungKommentare.Clear();
		}

		/// <summary>
		/// Leert die Sammlung aller Kommentare einer Zuordnung.
		/// </summary>
		/// <param name="zuordnung">Die Zuordnung der Kommentare.</param>
		public void Clear( 
			GliederungKontoKommentar.ReweKommentarZuordnung zuordnung,
			long zuordnungObjektId
			) 
		{
			// An assignment without a dictionary, such as Undefiniert, leaves everything
			// unchanged.
			if ( zuordnung == GliederungKontoKommentar.ReweKommentarZuordnung.Gliederungsposition )
			{
				// Id 0 means every object of this assignment; any other Id removes only that
				// object's list. Removing the list also makes KommentareLoaded return false for
				// that object.
				if ( zuordnungObjektId != 0 )
				{
					this.gliederungspositionKommentare.Remove( zuordnungObjektId );
				}
				else
				{
					this.gliederungspositionKommentare.Clear();
				}
			}
			else if ( zuordnung == GliederungKontoKommentar.ReweKommentarZuordnung.Konto )
			{
				if ( zuordnungObjektId != 0 )
				{
					this.kontoKommentare.Remove( zuordnungObjektId );
				}
				else
				{
					this.kontoKommentare.Clear();
				}
			}
			else if ( zuordnung == GliederungKontoKommentar.ReweKommentarZuordnung.Buchung )
			{
				if ( zuordnungObjektId != 0 )
				{
					this.buchungKommentare.Remove( zuordnungObjektId );
				}
				else
				{
					this.buchungKommentare.Clear();
				}
			}
			else if ( zuordnung == GliederungKontoKommentar.ReweKommentarZuordnung.Dauerbuchung )
			{
				if ( zuordnungObjektId != 0 )
				{
					this.dauerbuchungKommentare.Remove( zuordnungObjektId );
				}
				else
				{
					this.dauerbuchungKommentare.Clear();
				}
			}
			else if ( zuordnung == GliederungKontoKommentar.ReweKommentarZuordnung.Rechnungsabgrenzung )
			{
				if ( zuordnungObjektId != 0 )
				{
					this.rechnungsabgrenzungKommentare.Remove( zuordnungObjektId );
				}
				else
				{
					this.rechnungsabgrenzungKommentare.Clear();
				}
			}
			else if ( zuordnung == GliederungKontoKommentar.ReweKommentarZuordnung.KAMBuchung )
			{
				if ( zuordnungObjektId != 0 )
				{
					this.kamBuchungKommentare.Remove( zuordnungObjektId );
				}
				else
				{
					this.kamBuchungKommentare.Clear();
				}
			}
		}

		/// <summary>
		/// Prüft, ob Kommentare für ein Objekt vorhanden sind.
		/// </summary>
		/// <param name="zuordnung">Die Zuordnung der Kommentare.</param>
		/// <param name="zuordnungObjektId">Angabe des Objekts.</param>
		/// <param name="stichtag">Angabe des Stichtags.</param>
		/// <returns>
		/// Gibt true zurück, wenn mindestens ein Kommentar gefunden wird,
		/// ansonsten false.
		/// </returns>
		public bool ContainsKommentare( 
			GliederungKontoKommentar.ReweKommentarZuordnung zuordnung, 
			long zuordnungObjektId,
			DateTime stichtag 
			)
		{
			// Deleted comments are not counted.
			return this.ContainsKommentare( zuordnung, zuordnungObjektId, stichtag, false );
		}

		/// <summary>
		/// Prüft, ob Kommentare für ein Objekt vorhanden sind.
		/// </summary>
		/// <param name="zuordnung">Die Zuordnung des Kommentars.</param>
		/// <param name="zuordnungObjektId">Angabe des Objekts.</param>
		/// <param name="stichtag">Angabe des Stichtags.</param>
		/// <param name="includeDeleted">
		/// Gibt an, ob auch gelöschte Objekte zurückgegeben werden 
		/// sollen.
		/// </param>
		/// <returns>
		/// Gibt true zurück, wenn mindestens ein Kommentar gefunden wird,
		/// ansonsten false.
		/// </returns>
		public bool ContainsKommentare( 
			GliederungKontoKommentar.ReweKommentarZuordnung zuordnung, 
			long zuordnungObjektId,
			DateTime stichtag,
			bool includeDeleted
			)
		{
			List<GliederungKontoKommentar> kl = this.GetInternList(
				zuordnung, zuordnungObjektId, false
				);

			if ( kl == null )
			{
				return false;
			}

			foreach ( GliederungKontoKommentar kmt in kl )
			{
				// Deleted comments are skipped unless requested.
				if ( !includeDeleted && kmt.Geloescht )
				{
					// Kommentar auslassen
				}
				else
				{
					// DateTime.MinValue disables the date filter; otherwise a comment counts when
					// its Stichtag is on or before the given date, so comments of later reporting
					// dates are invisible.
					if ( 
						stichtag == DateTime.MinValue ||
						kmt.Stichtag <= stichtag 
						)
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Prüft, ob Kommentare markiert als "Anzeige im Info-Brief" für ein Objekt
		/// vorhanden sind.
		/// </summary>
		/// <param name="zuordnung">Die Zuordnung der Kommentare.</param>
		/// <param name="zuordnungObjektId">Angabe des Objekts.</param>
		/// <param name="stichtag">Angabe des Stichtags.</param>
		/// <param name="includeDeleted">Gibt an, ob gelöschte Objekte zurückgegeben werden sollen.</param>
		/// <returns>
		/// Gibt true zurück, wenn mindestens ein Kommentar gefunden wird,
		/// ansonsten false.
		/// </returns>
		public bool ContainsInfoBriefKommentare(
			GliederungKontoKommentar.ReweKommentarZuordnung zuordnung,
			long zuordnungObjektId,
			DateTime stichtag,
			bool includeDeleted
			)
		{
			List<GliederungKontoKommentar> kl = this.GetInternList(
				zuordnung, 
				zuordnungObjektId, 
				false
				);

			if ( kl == null )
			{
				return false;
			}

			foreach ( GliederungKontoKommentar kmt in kl )
			{
				// Only comments flagged for the info letter are considered; the deleted and date
				// rules then match ContainsKommentare.
				if ( kmt.InfoBrief )
				{
					if ( !includeDeleted && kmt.Geloescht )
					{
						// Kommentar auslassen
					}
					else
					{
						if ( 
							stichtag == DateTime.MinValue ||
							kmt.Stichtag <= stichtag 
							)
						{
							return true;
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Ermöglicht das Durchlaufen aller Kommentare für ein Objekt.
		/// </summary>
		/// <param name="zuordnung">Die Zuordnung des Kommentars.</param>
		/// <param name="zuordnungObjektId">Angabe des Objekts.</param>
		/// <param name="stichtag">Angabe des Stichtags.</param>
		/// <returns></returns>
		public IEnumerable<GliederungKontoKommentar> EnumerateKommentare( 
			GliederungKontoKommentar.ReweKommentarZuordnung zuordnung, 
			long zuordnungObjektId,
			DateTime stichtag
			)
		{
			// Deleted comments are left out.
			return this.EnumerateKommentare( zuordnung, zuordnungObjektId, stichtag, false );
		}

		/// <summary>
		/// Ermöglicht das Durchlaufen aller Kommentare für ein Objekt.
		/// </summary>
		/// <param name="zuordnung">Die Zuordnung des Kommentars.</param>
		/// <param name="zuordnungObjektId">Angabe des Objekts.</param>
		/// <param name="stichtag">Angabe des Stichtags.</param>
		/// <param name="includeDeleted">
		/// Gibt an, ob auch gelöschte Objekte zurückgegeben werden 
		/// sollen.
		/// </param>
		/// <returns></returns>
		public IEnumerable<GliederungKontoKommentar> EnumerateKommentare( 
			GliederungKontoKommentar.ReweKommentarZuordnung zuordnung, 
			long zuordnungObjektId,
			DateTime stichtag,
			bool includeDeleted
			)
		{
			List<GliederungKontoKommentar> kl = this.GetInternList(
				zuordnung, zuordnungObjektId, false
				);

			// A missing list yields an empty sequence instead of null.
			if ( kl == null )
			{
				yield break;
			}

			// The stored list itself is sorted newest first by GeaendertOderErstelltAm, so its
			// order changes for every later reader too. As an iterator, this runs only when
			// enumeration starts, not when the method is called.
			kl.Sort( delegate( GliederungKontoKommentar item1, GliederungKontoKommentar item2 )
			{
				return item2.GeaendertOderErstelltAm.CompareTo( item1.GeaendertOderErstelltAm );
			} );

			// The list must not be changed through Add, Remove or Replace while this loop is
			// running, or the enumeration fails.
			foreach ( GliederungKontoKommentar kmt in kl )
			{
				if ( !includeDeleted && kmt.Geloescht )
				{
					continue;
				}
				// MinValue disables the date filter; otherwise only comments dated on or before
				// the reporting date are returned.
				if ( 
					stichtag == DateTime.MinValue ||
					kmt.Stichtag <= stichtag 
					)
				{
					yield return kmt;
				}
			}
		}

		/// <summary>
		/// Ermöglicht das Durchlaufen aller Kommentare einer
		/// Zuordnungsgruppe.
		/// </summary>
		/// <param name="zuordnung">Die Zuordnung</param>
		/// <param name="stichtag">Angabe des Stichtags</param>
		/// <returns></returns>
		public IEnumerable<GliederungKontoKommentar> EnumerateAllKommentare(
			GliederungKontoKommentar.ReweKommentarZuordnung zuordnung,
			DateTime stichtag
			)
		{
			// Undefiniert selects every assignment; the groups are returned in this fixed order
			// and within a group in dictionary order, without sorting. Deleted comments are not
			// filtered out here.
			if ( 
				zuordnung == GliederungKontoKommentar.ReweKommentarZuordnung.Keine ||
				zuordnung == GliederungKontoKommentar.ReweKommentarZuordnung.Gliederungsposition 
				)
			{
				foreach ( List<GliederungKontoKommentar> kl in this.gliederungspositionKommentare.Values )
				{
					foreach ( GliederungKontoKommentar kmt in kl )
					{
						// MinValue disables the date filter; the comparison is inclusive.
						if ( 
							stichtag == DateTime.MinValue ||
							kmt.Stichtag <= stichtag 
							)
						{
							yield return kmt;
						}
					}
				}
			}

			if (
				zuordnung == GliederungKontoKommentar.ReweKommentarZuordnung.Keine ||
				zuordnung == GliederungKontoKommentar.ReweKommentarZuordnung.Konto
				)
			{
				foreach ( List<GliederungKontoKommentar> kl in this.kontoKommentare.Values )
				{
					foreach ( GliederungKontoKommentar kmt in kl )
					{
						if ( 
							stichtag == DateTime.MinValue ||
							kmt.Stichtag <= stichtag 
							)
						{
							yield return kmt;
						}
					}
				}
			}

			if (
				zuordnung == GliederungKontoKommentar.ReweKommentarZuordnung.Keine ||
				zuordnung == GliederungKontoKommentar.ReweKommentarZuordnung.Buchung
				)
			{
				foreach ( List<GliederungKontoKommentar> kl in this.buchungKommentare.Values )
				{
					foreach ( GliederungKontoKommentar kmt in kl )
					{
						if ( 
							stichtag == DateTime.MinValue ||
							kmt.Stichtag <= stichtag 
							)
						{
							yield return kmt;
						}
					}
				}
			}

			if (
				zuordnung == GliederungKontoKommentar.ReweKommentarZuordnung.Keine ||
				zuordnung == GliederungKontoKommentar.ReweKommentarZuordnung.Dauerbuchung
				)
			{
				foreach ( List<GliederungKontoKommentar> kl in this.dauerbuchungKommentare.Values )
				{
					foreach ( GliederungKontoKommentar kmt in kl )
					{
						if ( 
							stichtag == DateTime.MinValue ||
							kmt.Stichtag <= stichtag 
							)
						{
							yield return kmt;
						}
					}
				}
			}

			if (
				zuordnung == GliederungKontoKommentar.ReweKommentarZuordnung.Keine ||
				zuordnung == GliederungKontoKommentar.ReweKommentarZuordnung.Rechnungsabgrenzung
				)
			{
				foreach ( List<GliederungKontoKommentar> kl in this.rechnungsabgrenzungKommentare.Values )
				{
					foreach ( GliederungKontoKommentar kmt in kl )
					{
						if ( 
							stichtag == DateTime.MinValue ||
							kmt.Stichtag <= stichtag 
							)
						{
							yield return kmt;
						}
					}
				}
			}

			if (
				zuordnung == GliederungKontoKommentar.ReweKommentarZuordnung.Keine ||
				zuordnung == GliederungKontoKommentar.ReweKommentarZuordnung.KAMBuchung
				)
			{
				foreach ( List<GliederungKontoKommentar> kl in this.kamBuchungKommentare.Values )
				{
					foreach ( GliederungKontoKommentar kmt in kl )
					{
						if ( 
							stichtag == DateTime.MinValue ||
							kmt.Stichtag <= stichtag 
							)
						{
							yield return kmt;
						}
					}
				}
			}
		}

		/// <summary>
		/// Prüft, ob für ein Objekt alle Kommentare geladen wurden.
		/// </summary>
		/// <returns></returns>
		public bool KommentareLoaded(
			GliederungKontoKommentar.ReweKommentarZuordnung zuordnung,
			long zuordnungObjektId
			)
		{
			// Loaded means only that a list exists, even an empty one; a list created by
			// AddKommentar also counts.
			return this.GetInternList( zuordnung, zuordnungObjektId, false ) != null;
		}

		/// <summary>
		/// Legt fest, dass für das angegebene Objekt die Kommentare komplett
		/// geladen wurden.
		/// </summary>
		/// <param name="zuordnung"></param>
		/// <param name="zuordnungObjektId"></param>
		internal void SetKommentareLoaded(
			GliederungKontoKommentar.ReweKommentarZuordnung zuordnung,
			long zuordnungObjektId
			)
		{
			// Creating the list marks the object as loaded, and clearing it drops comments added
			// beforehand, so loading must happen before adding. An assignment without a dictionary
			// gives null and is ignored.
			List<GliederungKontoKommentar> kl = this.GetInternList( zuordnung, zuordnungObjektId, true );
			if ( kl != null )
			{
				kl.Clear();
			}
		}

		/// <summary>
		/// Ermittelt die Liste für einen speziellen Kommentar.
		/// </summary>
		/// <param name="zuordnung"></param>
		/// <param name="zuordnungObjektId"></param>
		/// <param name="createIfNotExists">
		/// Falls true übergeben wird, wird trotzdem eine Liste zurückgegeben 
		/// wenn diese noch nicht vorhanden ist.
		/// </param>
		/// <returns>
		/// Gibt null zurück falls createIfNotExists false ist und keine Liste 
		/// ermittelt werden kann. Ansonsten wird die gefundene Liste zurückgegeben.
		/// </returns>
		private List<GliederungKontoKommentar> GetInternList(
			GliederungKontoKommentar.ReweKommentarZuordnung zuordnung,
			long zuordnungObjektId,
			bool createIfNotExists
			)
		{
			// Stays null for Undefiniert or any other assignment without a dictionary, whatever
			// createIfNotExists says.
			List<GliederungKontoKommentar> kl = null;
			if ( zuordnung == GliederungKontoKommentar.ReweKommentarZuordnung.Gliederungsposition )
			{
				// Id 0 is a valid key here as well; only the Clear overload treats 0 specially.
				if ( 
					!this.gliederungspositionKommentare.TryGetValue( zuordnungObjektId, out kl ) &&
					createIfNotExists
					)
				{
					kl = new List<GliederungKontoKommentar>();
					this.gliederungspositionKommentare.Add( zuordnungObjektId, kl );
				}
			}
			else if ( zuordnung == GliederungKontoKommentar.ReweKommentarZuordnung.Konto )
			{
				if ( 
					!this.kontoKommentare.TryGetValue( zuordnungObjektId, out kl ) &&
					createIfNotExists
					)
				{
					kl = new List<GliederungKontoKommentar>();
					this.kontoKommentare.Add( zuordnungObjektId, kl );
				}
			}
			else if ( zuordnung == GliederungKontoKommentar.ReweKommentarZuordnung.Buchung )
			{
				if ( 
					!this.buchungKommentare.TryGetValue( zuordnungObjektId, out kl ) &&
					createIfNotExists
					)
				{
					kl = new List<GliederungKontoKommentar>();
					this.buchungKommentare.Add( zuordnungObjektId, kl );
				}
			}
			else if ( zuordnung == GliederungKontoKommentar.ReweKommentarZuordnung.Dauerbuchung )
			{
				if ( 
					!this.dauerbuchungKommentare.TryGetValue( zuordnungObjektId, out kl ) &&
					createIfNotExists
					)
				{
					kl = new List<GliederungKontoKommentar>();
					this.dauerbuchungKommentare.Add( zuordnungObjektId, kl );
				}
			}
			else if ( zuordnung == GliederungKontoKommentar.ReweKommentarZuordnung.Rechnungsabgrenzung )
			{
				if ( 
					!this.rechnungsabgrenzungKommentare.TryGetValue( zuordnungObjektId, out kl ) &&
					createIfNotExists
					)
				{
					kl = new List<GliederungKontoKommentar>();
					this.rechnungsabgrenzungKommentare.Add( zuordnungObjektId, kl );
				}
			}
			else if ( zuordnung == GliederungKontoKommentar.ReweKommentarZuordnung.KAMBuchung )
			{
				if ( 
					!this.kamBuchungKommentare.TryGetValue( zuordnungObjektId, out kl ) &&
					createIfNotExists
					)
				{
					kl = new List<GliederungKontoKommentar>();
					this.kamBuchungKommentare.Add( zuordnungObjektId, kl );
				}
			}
			return kl;
		}

		#endregion

		#region Private Fields

		/// <summary>
		/// Each dictionary maps the Id of an assigned object to its comments; an existing key, even
		/// with an empty list, means the object's comments are loaded.
		/// </summary>
		private readonly Dictionary<long, List<GliederungKontoKommentar>>
			gliederungspositionKommentare;
		private readonly Dictionary<long, List<GliederungKontoKommentar>> 
			kontoKommentare;
		private readonly Dictionary<long, List<GliederungKontoKommentar>> 
			buchungKommentare;
		private readonly Dictionary<long, List<GliederungKontoKommentar>> 
			dauerbuchungKommentare;
		private readonly Dictionary<long, List<GliederungKontoKommentar>> 
			rechnungsabgrenzungKommentare;
		private readonly Dictionary<long, List<GliederungKontoKommentar>> 
			kamBuchungKommentare;

		#endregion
	}

	#endregion
}
