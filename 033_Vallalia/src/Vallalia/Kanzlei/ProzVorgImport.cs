namespace Vallalia.Kanzlei
{
	using System;
	using System.Xml.Serialization;
	
	/// <summary>
	/// Defines properties of the 'PROZ_Vorg_Import' business object.<br></br>
	/// </summary>
	[Serializable]
	public class ProzVorgImport : Vallalia.BaseObject
	{
	
		#region Fields
	
			private System.Int32 _bereichsNr;
			private System.String _adressCode;
			private System.Byte[] _vorgaennge;
		#endregion
		
		#region Construction and Initializing methods
		
		/// <summary>
        /// Initializes a new instance of the <see cref="ProzVorgImport"/> class.
        /// </summary>
        public ProzVorgImport()
        {
        }

		#endregion
		
		#region Public Properties
		
		/// <summary>
		/// Setting a value equal to the current one raises no notice and leaves Changed as it was;
		/// the same holds for every setter below.
		/// </summary>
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
	
		public virtual System.String AdressCode
		{
			get { return _adressCode; }
			set
			{
				if (_adressCode != value)
				{
					_adressCode = value;
					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("AdressCode"));
				}
			}
		}
	
		/// <summary>
		/// The setter compares array references only, so assigning a different array with the same
		/// bytes still sets Changed and raises a notice, while changing bytes inside the held array
		/// does neither.
		/// </summary>
		public virtual System.Byte[] Vorgaennge
		{
			get { return _vorgaennge; }
			set
			{
				if (_vorgaennge != value)
				{
					_vorgaennge = value;
					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Vorgaennge"));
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
		public static bool BaseObjectEquals(ProzVorgImport x, ProzVorgImport y)
		{
			// Defaults to treating a null Vorgaennge and an empty one as equal.
			return BaseObjectEquals(x, y, true);
		}
		/// <summary>
		/// Compares ALL PROPERTIES of 2 objects.<br></br>
		/// First, Both vars are null or are -equal to each other-<br></br>
		/// Then, if both are not null: Compare properties.<br></br>
		/// </summary>
		public static bool BaseObjectEquals(ProzVorgImport x, ProzVorgImport y, bool treatNullAndEmptyArrayAsEqual, System.Predicate<string> ignoreProperty = null)
		{
			// Covers both arguments being null as well as the same instance passed twice.
			if (Object.ReferenceEquals(x, y)) return true;
			if ((x == null) || (y == null)) return false;
			
			// Properties are checked in declaration order and the first mismatch returns false; a
			// property for which ignoreProperty returns true counts as matching. Strings compare
			// ordinally, so null and "" differ.
			if (((ignoreProperty != null) && ignoreProperty("BereichsNr")) || (x.BereichsNr == y.BereichsNr))
						if (((ignoreProperty != null) && ignoreProperty("AdressCode")) || (x.AdressCode == y.AdressCode))
							if (((ignoreProperty != null) && ignoreProperty("Vorgaennge")) || (Vallalia.Common.ArrayHelper.Equals(x.Vorgaennge, y.Vorgaennge, treatNullAndEmptyArrayAsEqual)))
							{}
							else
								return false;
						else
							return false;
			else
				return false;
			return true;
		}
		#endregion
	}
}
