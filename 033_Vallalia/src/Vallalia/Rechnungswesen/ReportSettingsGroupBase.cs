using System;
using DrariRia;

namespace Vallalia.Rechnungswesen
{
	/// <summary>
	/// Base class for one ReportSettingGroupBase.
	/// </summary>
	/// <remarks>
	/// Base on the BO class ReportSettingGroupBase.
	/// </remarks> 
	[Vallalia.ComponentModel.PurgeHook("Vallalia.Rechnungswesen.ReportSettingsGroupBasePurgeHook, Vallalia.DALC, Version=1.0.0.0, Culture=neutral, PublicKeyToken=3d2226e8d0d9d6a8")]
	[Serializable]
	public partial class ReportSettingsGroupBase : BaseObject 
	{

		/// <summary>
		/// Creates a new instance of <see cref="ReportSettingsGroupBase" />.
		/// </summary>
		public ReportSettingsGroupBase()
		{
		}



		/// <summary>
		/// Gets or sets the value of <see cref="ArchivKz" />.
		/// </summary>
		public virtual ArchivKennzeichnen ArchivKz
		{
			get{ return _archivKz; }
			set
			{
				// Equal values raise no event and leave Changed untouched, so Changed only goes to
				// true on a real change.
				if (_archivKz != value) 
				{
					_archivKz = value; Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("ArchivKz"));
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
					// Keeps the id in sync; null maps to 0. By the time the MandantId setter runs,
					// _mandant is already the new value, so its Id check sees no mismatch and
					// keeps the reference.
					MandantId = value != null ? value.Id : 0;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Mandant"));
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
		/// Gets or sets the value of <see cref="FuerESt" />.
		/// </summary>
		[System.ComponentModel.TypeConverter(typeof(Vallalia.ComponentModel.JaNeinConverter))]
		public virtual bool FuerESt
		{
			get{ return _fuerESt; }
			set
			{
				if (_fuerESt != value) 
				{
					_fuerESt = value; Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("FuerESt"));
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
			// A loaded Mandant always wins over the stored id; _mandantId is only read when no
			// Mandant is set.
			get{return Mandant != null ? Mandant.Id : _mandantId; }
			set
			{
				// Compares with the stored field, not with the getter, so a value equal to the
				// loaded Mandant's Id can still differ from _mandantId and fire an event.
				if (_mandantId == value)
					return;
				
				_mandantId = value;
				OnPropertyChanged("MandantId");
				Changed = true;

				// An id that points elsewhere drops the loaded reference, so the getter then
				// returns the new id. Clearing Mandant routes through its setter, which sets
				// _mandantId to 0, so the id is written again and the event is raised again after
				// that.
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
		    // Bypasses the setters, so Changed is left as it is and MandantLoaded is not touched.
		    _mandant = value;

			if (value == null)
				_mandantId = 0;
			else
				_mandantId = value.Id;
				if (raisePropertyChanged)
					OnPropertyChanged("Mandant");
		}





		/// <summary>
		/// Compares the public properties of two instances of the class
		/// <see cref="ReportSettingsGroupBase" />.
		/// </summary>
		/// <param name="x">The first object to compare.</param>
		/// <param name="y">The second object to compare.</param>
		/// <returns>Returns true if all public properties share the same value, otherwise
		/// it returns false.</returns>
		public static bool BaseObjectEquals(ReportSettingsGroupBase x, ReportSettingsGroupBase y)
		{
			// Passes true for the array flag, which this class does not read because it has no
			// array properties.
			return BaseObjectEquals(x, y, true, null);
		}


		/// <summary>
        /// Compares the public properties of two instances of the class
		/// <see cref="ReportSettingsGroupBase" />.
		/// </summary>
		/// <param name="x">The first object to compare.</param>
		/// <param name="y">The second object to compare.</param>
		/// <param name="treatNullAndEmptyArrayAsEqual">If the value is true and a value of an
		/// array is null or empty it will treat them as equal.</param>
		/// <returns>Returns true if all public properties share the same value, otherwise
		/// it returns false.</returns>
		public static bool BaseObjectEquals(ReportSettingsGroupBase x, ReportSettingsGroupBase y, bool treatNullAndEmptyArrayAsEqual, System.Predicate<string> ignoreProperty = null)
		{
			// Two nulls, or the same instance, count as equal; one null alone does not.
			if(object.ReferenceEquals(x, y)) return true;
			if(x == null || y == null) return false;
			// The nested ifs act as one chain of AND conditions: each property must match or be
			// skipped by ignoreProperty. Mandant is compared only through MandantId, and strings
			// are compared by value with ordinal rules, so null and empty differ.
			if((ignoreProperty != null && ignoreProperty("ArchivKz")) || x.ArchivKz == y.ArchivKz)
			if((ignoreProperty != null && ignoreProperty("MandantId")) || x.MandantId == y.MandantId)
			if((ignoreProperty != null && ignoreProperty("Bezeichnung")) || x.Bezeichnung == y.Bezeichnung)
			if((ignoreProperty != null && ignoreProperty("FuerESt")) || x.FuerESt == y.FuerESt)
			if((ignoreProperty != null && ignoreProperty("Beschreibung")) || x.Beschreibung == y.Beschreibung)
			    return true;
			return false;
		}
		ArchivKennzeichnen _archivKz;
		DrariRia.Mandant _mandant;
		string _bezeichnung;
		bool _fuerESt;
		string _beschreibung;
		bool _mandantLoaded;
		long _mandantId;
	}
	
}
