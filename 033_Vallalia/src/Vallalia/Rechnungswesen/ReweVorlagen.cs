using System;
using DrariRia;
using Vallalia.Kanzlei;

namespace Vallalia.Rechnungswesen
{
	/// <summary>
	/// Base class for one ReweVorlagen.
	/// </summary>
	/// <remarks>
	/// Base on the BO class ReweVorlagen.
	/// </remarks> 
	[Vallalia.ComponentModel.PurgeHook("Vallalia.Rechnungswesen.ReweVorlagenPurgeHook, Vallalia.DALC, Version=1.0.0.0, Culture=neutral, PublicKeyToken=3d2226e8d0d9d6a8")]
	[Serializable]
	public partial class ReweVorlagen : BaseObject 
	{

		/// <summary>
		/// Creates a new instance of <see cref="ReweVorlagen" />.
		/// </summary>
		public ReweVorlagen()
		{
		}



		/// <summary>
		/// Gets or sets the value of <see cref="VorlagenGuid" />.
		/// Required.
		/// </summary>
		[Vallalia.ComponentModel.Required(true)]
		public virtual System.Guid VorlagenGuid
		{
			get{ return _vorlagenGuid; }
			set
			{
				// Equal Guids raise no event and leave Changed untouched.
				if (_vorlagenGuid != value) 
				{
					_vorlagenGuid = value; Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("VorlagenGuid"));
				}
			}
		}

		/// <summary>
		/// Gets or sets the value of <see cref="Archiv" />.
		/// </summary>
		public virtual ArchivKennzeichnen Archiv
		{
			get{ return _archiv; }
			set
			{
				if (_archiv != value) 
				{
					_archiv = value; Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Archiv"));
				}
			}
		}

		/// <summary>
		/// Gets or sets the value of <see cref="Mandant" />.
		/// </summary>
		[Vallalia.ComponentModel.OnReferredDeleted(Vallalia.ComponentModel.DeleteReferrerAction.Cascade)]
		[System.ComponentModel.DefaultValue(null)]
		public virtual DrariRia.Mandant Mandant
		{
			get{ return _mandant; }
			set
			{
				// References are compared, so a different instance carrying the same Id still
				// counts as a change.
				if (_mandant != value) 
				{
					_mandant = value; Changed = true;
					// Null maps to an id of 0. The MandantId setter sees the new _mandant already
					// stored, so it keeps that reference.
					MandantId = value != null ? value.Id : 0;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Mandant"));
				}
			}
		}

		/// <summary>
		/// Gets or sets the value of <see cref="Vorlage" />.
		/// Required. A value where <see cref="Vallalia.ComponentModel.FullDisplayNameAttribute.DisplayName" />
		/// equals 'Rewe Vorlage'.
		/// </summary>
		[Vallalia.ComponentModel.FullDisplayName("Rewe Vorlage")]
		[Vallalia.ComponentModel.Required(true)]
		[Vallalia.ComponentModel.OnReferredDeleted(Vallalia.ComponentModel.DeleteReferrerAction.Cascade)]
		[Vallalia.ComponentModel.OnReferrerDeleted(Vallalia.ComponentModel.DeleteReferredAction.CascadeOrphaned)]
		[System.ComponentModel.DefaultValue(null)]
		public virtual Vallalia.Kanzlei.DokBase Vorlage
		{
			get{ return _vorlage; }
			set
			{
				// Same pattern as Mandant: the field is stored first, then VorlageId is synced,
				// which keeps the new reference and sets the id to its Id, or to 0 when null.
				if (_vorlage != value) 
				{
					_vorlage = value; Changed = true;
					// Setting Vorlage to null also sets VorlageId to 0, so the id no longer points
					// at the removed template.
					VorlageId = value != null ? value.Id : 0;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Vorlage"));
				}
			}
		}

		/// <summary>
		/// Gets or sets the value of <see cref="Typ" />.
		/// Required.
		/// </summary>
		[Vallalia.ComponentModel.Required(true)]
		public virtual ReweVorlagenTypen Typ
		{
			get{ return _typ; }
			set
			{
				if (_typ != value) 
				{
					_typ = value; Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Typ"));
				}
			}
		}

		/// <summary>
		/// Gets or sets the value of <see cref="Bezeichnung" />.
		/// Required.
		/// </summary>
		[Vallalia.ComponentModel.Required(true)]
		public virtual string Bezeichnung
		{
			get{ return _bezeichnung; }
			set
			{
				if (_bezeichnung != value) 
				{
					_bezeichnung = value; Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Bezeichnung"));
				}
			}
		}

		/// <summary>
		/// Gets or sets the value of <see cref="Beschreibung" />.
		/// </summary>
		public virtual string Beschreibung
		{
			get{ return _beschreibung; }
			set
			{
				if (_beschreibung != value) 
				{
					_beschreibung = value; Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Beschreibung"));
				}
			}
		}

		/// <summary>
		/// Gets or sets the value of <see cref="AenderungsKommentar" />.
		/// </summary>
		public virtual string AenderungsKommentar
		{
			get{ return _aenderungsKommentar; }
			set
			{
				if (_aenderungsKommentar != value) 
				{
					_aenderungsKommentar = value; Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("AenderungsKommentar"));
				}
			}
		}





		/// <summary>
		/// Gets or sets the value of <see cref="MandantLoaded" />.
		/// The flag indicates if <see cref="Mandant" /> is already loaded.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public bool MandantLoaded
		{
			get { return _mandantLoaded; }
			set { _mandantLoaded = value; }
		}

		/// <summary>
		/// Gets or sets the value of <see cref="MandantId" />.
		/// </summary>
		/// <value>
		/// If <see cref="Mandant" /> is null this property returns if is set the value
		/// of the intern member variable <see cref="_mandantId"/>.
		/// A remote client instance sets this value to pass the id of the referred object.
		/// </value>
		public virtual long MandantId
		{
			// A loaded Mandant always wins; the stored id is only returned while no Mandant is
			// set.
			get{return Mandant != null ? Mandant.Id : _mandantId; }
			set
			{
				if (_mandantId == value)
					return;
				
				_mandantId = value;
				OnPropertyChanged("MandantId");
				Changed = true;

				// A differing id drops the loaded Mandant; the Mandant setter resets _mandantId to
				// 0, so the next line writes the id again and MandantLoaded turns false.
				if(_mandant != null && _mandant.Id != value)
				{
					Mandant = null;
					_mandantLoaded = false;
					_mandantId = value;
					OnPropertyChanged("MandantId");
				}
			}
		}

		/// <summary>
		/// Sets the <see cref="Mandant"/> property and its id without marking
		/// the object as changed.
		/// </summary>
		/// <param name="value">The value to set.</param>
		/// <param name="raisePropertyChanged">If true the "PropertyChanged" event will raise.</param>
        protected internal void SetMandant(DrariRia.Mandant value, bool raisePropertyChanged)
        {
		    // No Changed flag is set here; this is meant for loading, not for user edits.
		    // MandantLoaded stays as it was.
		    _mandant = value;

			if (value == null)
				_mandantId = 0;
			else
				_mandantId = value.Id;
				if (raisePropertyChanged)
					OnPropertyChanged("Mandant");
		}
		/// <summary>
		/// Gets or sets the value of <see cref="VorlageLoaded" />.
		/// The flag indicates if <see cref="Vorlage" /> is already loaded.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public bool VorlageLoaded
		{
			get { return _vorlageLoaded; }
			set { _vorlageLoaded = value; }
		}

		/// <summary>
		/// Gets or sets the value of <see cref="VorlageId" />.
		/// </summary>
		/// <value>
		/// If <see cref="Vorlage" /> is null this property returns if is set the value
		/// of the intern member variable <see cref="_vorlageId"/>.
		/// A remote client instance sets this value to pass the id of the referred object.
		/// </value>
		public virtual long VorlageId
		{
			// A loaded Vorlage always wins; _vorlageId is only returned while no Vorlage is set.
			get{return Vorlage != null ? Vorlage.Id : _vorlageId; }
			set
			{
				// Compares with the stored field, so setting the Id of the loaded Vorlage can
				// still count as a change if _vorlageId was different.
				if (_vorlageId == value)
					return;
				
				_vorlageId = value;
				OnPropertyChanged("VorlageId");
				Changed = true;

				// Clearing Vorlage through its setter zeroes _vorlageId and raises events, so the
				// id is written again afterwards and VorlageLoaded is reset so the template gets
				// loaded for the new id.
				if(_vorlage != null && _vorlage.Id != value)
				{
					Vorlage = null;
					_vorlageLoaded = false;
					_vorlageId = value;
					OnPropertyChanged("VorlageId");
				}
			}
		}

		/// <summary>
		/// Sets the <see cref="Vorlage"/> property and its id without marking
		/// the object as changed.
		/// </summary>
		/// <param name="value">The value to set.</param>
		/// <param name="raisePropertyChanged">If true the "PropertyChanged" event will raise.</param>
        protected internal void SetVorlage(Vallalia.Kanzlei.DokBase value, bool raisePropertyChanged)
        {
		    // Bypasses the setters, so Changed stays as it is and VorlageLoaded is not touched.
		    _vorlage = value;

			if (value == null)
				_vorlageId = 0;
			else
				_vorlageId = value.Id;
				if (raisePropertyChanged)
					OnPropertyChanged("Vorlage");
		}




		/// <summary>
		/// Compares the public properties of two instances of the class
		/// <see cref="ReweVorlagen" />.
		/// </summary>
		/// <param name="x">The first object to compare.</param>
		/// <param name="y">The second object to compare.</param>
		/// <returns>Returns true if all public properties share the same value, otherwise
		/// it returns false.</returns>
		public static bool BaseObjectEquals(ReweVorlagen x, ReweVorlagen y)
		{
			// The array flag is passed but has no effect, as no property here is an array.
			return BaseObjectEquals(x, y, true, null);
		}


		/// <summary>
        /// Compares the public properties of two instances of the class
		/// <see cref="ReweVorlagen" />.
		/// </summary>
		/// <param name="x">The first object to compare.</param>
		/// <param name="y">The second object to compare.</param>
		/// <param name="treatNullAndEmptyArrayAsEqual">If the value is true and a value of an
		/// array is null or empty it will treat them as equal.</param>
		/// <returns>Returns true if all public properties share the same value, otherwise
		/// it returns false.</returns>
		public static bool BaseObjectEquals(ReweVorlagen x, ReweVorlagen y, bool treatNullAndEmptyArrayAsEqual, System.Predicate<string> ignoreProperty = null)
		{
			if(object.ReferenceEquals(x, y)) return true;
			if(x == null || y == null) return false;
			// All eight checks must pass, or be skipped by ignoreProperty, for true. Mandant and
			// Vorlage are compared only by id, so two instances loaded differently but pointing at
			// the same ids are equal.
			if((ignoreProperty != null && ignoreProperty("VorlagenGuid")) || x.VorlagenGuid == y.VorlagenGuid)
			if((ignoreProperty != null && ignoreProperty("Archiv")) || x.Archiv == y.Archiv)
			if((ignoreProperty != null && ignoreProperty("MandantId")) || x.MandantId == y.MandantId)
			if((ignoreProperty != null && ignoreProperty("VorlageId")) || x.VorlageId == y.VorlageId)
			if((ignoreProperty != null && ignoreProperty("Typ")) || x.Typ == y.Typ)
			if((ignoreProperty != null && ignoreProperty("Bezeichnung")) || x.Bezeichnung == y.Bezeichnung)
			if((ignoreProperty != null && ignoreProperty("Beschreibung")) || x.Beschreibung == y.Beschreibung)
			if((ignoreProperty != null && ignoreProperty("AenderungsKommentar")) || x.AenderungsKommentar == y.AenderungsKommentar)
			    return true;
			return false;
		}
		System.Guid _vorlagenGuid;
		ArchivKennzeichnen _archiv;
		DrariRia.Mandant _mandant;
		Vallalia.Kanzlei.DokBase _vorlage;
		ReweVorlagenTypen _typ;
		string _bezeichnung;
		string _beschreibung;
		string _aenderungsKommentar;
		bool _mandantLoaded;
		long _mandantId;
		bool _vorlageLoaded;
		long _vorlageId;
	}
	
}
