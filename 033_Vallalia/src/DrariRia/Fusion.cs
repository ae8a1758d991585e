using System;
using Vallalia;

namespace DrariRia
{
	/// <summary>
	/// Business object Fusion of type BaseObject.
	/// </summary>
	[Serializable]
	public class Fusion : BaseObject
	{
		
		private DrariRia.Mandant _mandant;
		private DrariRia.JuristischePerson _fusionMit;
		private DateTime _fusionsdatum;

		// loading IDs
		private bool _mandantLoaded;
		private long _mandantId;
		private bool _fusionMitLoaded;
		private long _fusionMitId;


		public Fusion()
		{
		}



		
		/// <summary>
		/// Gets or sets the Mandant attribute value.
		/// </summary>
		[Vallalia.ComponentModel.Required(true)]
		[Vallalia.ComponentModel.OnReferredDeleted(Vallalia.ComponentModel.DeleteReferrerAction.Cascade)]
		[System.ComponentModel.DefaultValue(null)]
		public virtual DrariRia.Mandant Mandant 
		{ 
			get { return _mandant; } 
			set 
			{ 
				// Reference comparison: assigning a different instance that has the same Id still
				// counts as a change.
				if (! object.ReferenceEquals(_mandant, value))
				{
					_mandant = value; 
					Changed = true;
					// Keeps the cached id in step with the object. Clearing the reference stores
					// 0, so 0 stands for "no Mandant".
					MandantId = value != null ? value.Id : 0; 
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Mandant"));
				}
			}
		}



		/// <summary>
		/// Gets or sets the FusionMit attribute value.
		/// </summary>
		[Vallalia.ComponentModel.Required(true)]
		[Vallalia.ComponentModel.OnReferredDeleted(Vallalia.ComponentModel.DeleteReferrerAction.Cascade)]
		[System.ComponentModel.DefaultValue(null)]
		public virtual DrariRia.JuristischePerson FusionMit 
		{ 
			get { return _fusionMit; } 
			set 
			{ 
				if (! object.ReferenceEquals(_fusionMit, value))
				{
					_fusionMit = value; 
					Changed = true;
					FusionMitId = value != null ? value.Id : 0; 
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("FusionMit"));
				}
			}
		}



		/// <summary>
		/// Gets or sets the Fusionsdatum attribute value.
		/// </summary>
		[Vallalia.ComponentModel.DisplayFormat("dd.MM.yyyy")]
		[System.ComponentModel.TypeConverter(typeof(Vallalia.ComponentModel.DateConverter))]
		public virtual DateTime Fusionsdatum 
		{ 
			get { return _fusionsdatum; } 
			set 
			{ 
				if (_fusionsdatum != value)
				{
					_fusionsdatum = value; 
					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Fusionsdatum"));
				}
			}
		}

		#region Management properties

		[System.ComponentModel.Browsable(false)]
		public bool MandantLoaded
		{
			get { return _mandantLoaded; }
			set { _mandantLoaded = value; }
		}
		
		/// <summary>
		/// Gets or sets the Mandant id.
		/// </summary>
		/// <value>The Mandant id.</value>
		public virtual long MandantId
		{
			// A loaded object wins over the cached id, so the id always reflects the current
			// Mandant.Id even if that id changed after assignment.
			get { return Mandant != null ? Mandant.Id : _mandantId; }
			set
			{
				// Compares against the cached field, not the getter, so setting the id the loaded
				// object already has is still a no-op only if the cache matches.
				if (_mandantId != value)
				{
					_mandantId = value;
					OnPropertyChanged("MandantId");
					Changed = true;
					// An id that no longer matches the loaded object drops the reference and marks
					// it unloaded so it gets fetched again. Mandant = null resets the cache to 0
					// through this setter, so the id is written back and the event is raised
					// again.
					if (_mandant != null && _mandant.Id != value)
					{
						Mandant = null;
						_mandantLoaded = false;
						_mandantId = value;
						OnPropertyChanged("MandantId");
					}
				}
			}
		}

		/// <summary>
		/// Used by lists to set the Mandant object without setting Changed.
		/// PropertyChanged is raised only if requested.
		/// </summary>
		/// <param name="value">The Mandant object.</param>
		/// <param name="raisePropertyChanged">Whether PropertyChanged is raised.</param>
		protected internal void SetMandant(Mandant value, bool raisePropertyChanged)
		{
			// Assigns the fields directly, bypassing Changed and the id setter, so loading from a
			// list does not mark the object dirty.
			_mandant = value;
			if (value == null)
			{
				_mandantId = 0;
			}
			else
			{
				_mandantId = value.Id;
			}
			if (raisePropertyChanged) OnPropertyChanged("Mandant");
		}
		

		[System.ComponentModel.Browsable(false)]
		public bool FusionMitLoaded
		{
			get { return _fusionMitLoaded; }
			set { _fusionMitLoaded = value; }
		}
		
		/// <summary>
		/// Gets or sets the FusionMit id.
		/// </summary>
		/// <value>The FusionMit id.</value>
		public virtual long FusionMitId
		{
			get { return FusionMit != null ? FusionMit.Id : _fusionMitId; }
			set
			{
				if (_fusionMitId != value)
				{
					_fusionMitId = value;
					OnPropertyChanged("FusionMitId");
					Changed = true;
					if (_fusionMit != null && _fusionMit.Id != value)
					{
						FusionMit = null;
						_fusionMitLoaded = false;
						_fusionMitId = value;
						OnPropertyChanged("FusionMitId");
					}
				}
			}
		}

		/// <summary>
		/// Used by lists to set the FusionMit object without setting Changed.
		/// PropertyChanged is raised only if requested.
		/// </summary>
		/// <param name="value">The FusionMit object.</param>
		/// <param name="raisePropertyChanged">Whether PropertyChanged is raised.</param>
		protected internal void SetFusionMit(JuristischePerson value, bool raisePropertyChanged)
		{
			_fusionMit = value;
			if (value == null)
			{
				_fusionMitId = 0;
			}
			else
			{
				_fusionMitId = value.Id;
			}
			if (raisePropertyChanged) OnPropertyChanged("FusionMit");
		}
		#endregion

		#region Object comparison method

		/// <summary>
		/// Compares two objects, treating null and empty arrays as equal and ignoring no property.
		/// </summary>
		/// <param name="x">First object. May be null.</param>
		/// <param name="y">Second object. May be null.</param>
		/// <returns>Boolean value that states whether or not the properties of the two objects are equal</returns>
		public static bool BaseObjectEquals(Fusion x, Fusion y)
		{
			return BaseObjectEquals(x, y, true, null);
		}

		/// <summary>
		/// Performs a field-by-field comparison of the properties of two objects.
		/// Key properties are not compared.
		/// </summary>
		/// <param name="x">First object. May be null.</param>
		/// <param name="y">Second object. May be null.</param>
		/// <param name="treatNullAndEmptyArrayAsEqual">if set to <c>true</c> [treat null and empty array as equal].</param>
		/// <param name="ignoreProperty">Predicate that returns true if the current property should be ignored. May be null.</param>
		/// <returns>Boolean value that states whether or not the properties of the two objects are equal</returns>
		public static bool BaseObjectEquals(Fusion x, Fusion y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			if (object.ReferenceEquals(x, y)) return true;
			if (x == null || y == null) return false;
			// Compares ids rather than references, so two Fusion objects with unloaded but equal
			// ids are equal. The nesting stops at the first difference.
			if ((ignoreProperty != null && ignoreProperty("MandantId")) || x.MandantId == y.MandantId)
			{
				if ((ignoreProperty != null && ignoreProperty("FusionMitId")) || x.FusionMitId == y.FusionMitId)
				{
					if ((ignoreProperty != null && ignoreProperty("Fusionsdatum")) || x.Fusionsdatum == y.Fusionsdatum)
					{
						return true;
					}
				}
			}
			return false;
		}
		
		#endregion
	

	}

}
