/*
 * Holds the values of one record as backing fields behind virtual properties, on top of
 * Vallalia.BaseObject. Each setter stores a value only when it differs from the current one, then
 * sets Changed and raises PropertyChanged with the property's name, so assigning the same value
 * again leaves the object untouched. BaseObjectEquals compares two instances property by property
 * in declaration order and stops at the first difference. A caller can skip properties by name
 * through ignoreProperty.
 */
namespace Vallalia.Kanzlei
{
	using System;
	using System.Xml.Serialization;
	
	/// <summary>
	/// Defines properties of the 'PROZ_Zeit_Erfassung' business object.<br></br>
	/// </summary>
	[Serializable]
	public class ProzZeitErfassung : Vallalia.BaseObject
	{
	
		#region Fields
	
			/// <summary>
			/// Until a setter runs, the fields keep their type defaults: Guid.Empty, 0, null and
			/// DateTime.MinValue.
			/// </summary>
			private System.Guid _prozessGuid;
			private System.Guid _positionGuid;
			private System.Int32 _sachbearbeiterNr;
			private System.String _bezeichnung;
			private System.DateTime _beginn;
			private System.DateTime _ende;
			private System.Int32 _bereichsNr;
			private System.String _auftragsCode;
			private System.Decimal _vZR;
		#endregion
		
		#region Construction and Initializing methods
		
		/// <summary>
        /// Initializes a new instance of the <see cref="ProzZeitErfassung"/> class.
        /// </summary>
        public ProzZeitErfassung()
        {
        }

		#endregion
		
		#region Public Properties
		
		/// <summary>
		/// Required(true) is only attribute metadata here; the setter accepts Guid.Empty like any
		/// other value.
		/// </summary>
		[Vallalia.ComponentModel.Required(true)]
        public virtual System.Guid ProzessGuid
		{
			get { return _prozessGuid; }
			set
			{
				// Guid comparison is by value, so assigning an equal Guid taken from another
				// source raises no event.
				if (_prozessGuid != value)
				{
					_prozessGuid = value;
					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("ProzessGuid"));
				}
			}
		}
	
		[Vallalia.ComponentModel.Required(true)]
        public virtual System.Guid PositionGuid
		{
			get { return _positionGuid; }
			set
			{
				if (_positionGuid != value)
				{
					_positionGuid = value;
					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("PositionGuid"));
				}
			}
		}
	
		[Vallalia.ComponentModel.Required(true)]
		[Vallalia.ComponentModel.DisplayFormat("0.")]
        public virtual System.Int32 SachbearbeiterNr
		{
			get { return _sachbearbeiterNr; }
			set
			{
				if (_sachbearbeiterNr != value)
				{
					_sachbearbeiterNr = value;
					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("SachbearbeiterNr"));
				}
			}
		}
	
		public virtual System.String Bezeichnung
		{
			get { return _bezeichnung; }
			set
			{
				// String != compares content ordinally, so null and an empty string count as
				// different, and switching between them marks the object changed.
				if (_bezeichnung != value)
				{
					_bezeichnung = value;
					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Bezeichnung"));
				}
			}
		}
	
		[Vallalia.ComponentModel.Required(true)]
        public virtual System.DateTime Beginn
		{
			get { return _beginn; }
			set
			{
				// DateTime equality looks only at ticks, so a value that differs from the stored
				// one only in its Kind is treated as unchanged and is not stored.
				if (_beginn != value)
				{
					_beginn = value;
					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Beginn"));
				}
			}
		}
	
		/// <summary>
		/// Ende is not checked against Beginn; an end before the start is stored as given.
		/// </summary>
		[Vallalia.ComponentModel.Required(true)]
        public virtual System.DateTime Ende
		{
			get { return _ende; }
			set
			{
				if (_ende != value)
				{
					_ende = value;
					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Ende"));
				}
			}
		}
	
		[Vallalia.ComponentModel.DisplayFormat("0.")]
        public virtual System.Int32 BereichsNr
		{
			get { return _bereichsNr; }
			set
			{
				if (_bereichsNr != value)
				{
					_bereichsNr = value;
					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("BereichsNr"));
				}
			}
		}
	
		public virtual System.String AuftragsCode
		{
			get { return _auftragsCode; }
			set
			{
				if (_auftragsCode != value)
				{
					_auftragsCode = value;
					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("AuftragsCode"));
				}
			}
		}
	
		[Vallalia.ComponentModel.DisplayFormat("0.00")]
        public virtual System.Decimal VZR
		{
			get { return _vZR; }
			set
			{
				// Decimal equality ignores scale, so replacing 1.5m with 1.50m keeps the old value
				// and raises nothing.
				if (_vZR != value)
				{
					_vZR = value;
					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("VZR"));
				}
			}
		}
		#endregion
		
		#region Public (static) helper methods
		
		
		/// <summary>
		/// Compares ALL PROPERTIES of 2 objects.<br></br>
		/// First, Both vars are null or are -equal to each other-<br></br>
		/// Then, if both are not null: Compare properties.<br></br>
		/// </summary>
		public static bool BaseObjectEquals(ProzZeitErfassung x, ProzZeitErfassung y)
		{
			// Passes true for treatNullAndEmptyArrayAsEqual; this class has no array property, so
			// the flag changes nothing in the comparison.
			return BaseObjectEquals(x, y, true);
		}
		/// <summary>
		/// Compares ALL PROPERTIES of 2 objects.<br></br>
		/// First, Both vars are null or are -equal to each other-<br></br>
		/// Then, if both are not null: Compare properties.<br></br>
		/// </summary>
		public static bool BaseObjectEquals(ProzZeitErfassung x, ProzZeitErfassung y, bool treatNullAndEmptyArrayAsEqual, System.Predicate<string> ignoreProperty = null)
		{
			// Catches the same instance and also two nulls, which both count as equal.
			if (Object.ReferenceEquals(x, y)) return true;
			if ((x == null) || (y == null)) return false;
			
			// Each level asks ignoreProperty first, so an ignored property is never compared. For
			// example, take a predicate that returns true only for "Bezeichnung": two records that
			// differ only in Bezeichnung pass on to Beginn and end up equal.
			if (((ignoreProperty != null) && ignoreProperty("ProzessGuid")) || (x.ProzessGuid == y.ProzessGuid))
						if (((ignoreProperty != null) && ignoreProperty("PositionGuid")) || (x.PositionGuid == y.PositionGuid))
							if (((ignoreProperty != null) && ignoreProperty("SachbearbeiterNr")) || (x.SachbearbeiterNr == y.SachbearbeiterNr))
								if (((ignoreProperty != null) && ignoreProperty("Bezeichnung")) || (x.Bezeichnung == y.Bezeichnung))
									if (((ignoreProperty != null) && ignoreProperty("Beginn")) || (x.Beginn == y.Beginn))
										if (((ignoreProperty != null) && ignoreProperty("Ende")) || (x.Ende == y.Ende))
											if (((ignoreProperty != null) && ignoreProperty("BereichsNr")) || (x.BereichsNr == y.BereichsNr))
												if (((ignoreProperty != null) && ignoreProperty("AuftragsCode")) || (x.AuftragsCode == y.AuftragsCode))
													if (((ignoreProperty != null) && ignoreProperty("VZR")) || (x.VZR == y.VZR))
													{}
													else
														return false;
												else
													return false;
											else
												return false;
										else
											return false;
									else
										return false;
								else
									return false;
							else
								return false;
						else
							return false;
			else
				return false;
			// Reached only when all nine properties matched or were ignored.
			return true;
		}
		#endregion
	}
}
