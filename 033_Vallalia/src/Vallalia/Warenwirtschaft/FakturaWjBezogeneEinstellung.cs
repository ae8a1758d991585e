namespace Vallalia.Warenwirtschaft
{
	using System;
	using System.ComponentModel;
	
	using Vallalia;
	using Vallalia.ComponentModel;
	using Vallalia.Data;
	using Vallalia.AddIn;
	using Vallalia.Security;
	using Vallalia.Security.AddIn;

	/// <summary>
	/// Per fiscal year settings holding the starting numbers for final and preliminary invoice
	/// numbers.
	/// </summary>
	[Serializable]
	public class FakturaWjBezogeneEinstellung : Vallalia.BaseObject
	{
		private DrariRia.Wirtschaftsjahr _wirtschaftsjahr;
		private long _beginnRechnungsnummer;
		private long _beginnVorlaeufigeRechnungsnummer;
		public FakturaWjBezogeneEinstellung()
		{
		}

		#region Properties

		/// <summary>
		/// Deleting the fiscal year deletes its settings record.
		/// </summary>
		[System.ComponentModel.DefaultValue(null)]
		[Required(true)]
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		public virtual DrariRia.Wirtschaftsjahr Wirtschaftsjahr
		{
			get { return _wirtschaftsjahr; }
			set
			{
				if (_wirtschaftsjahr != value)
				{
					_wirtschaftsjahr = value;
					Changed = true;
					this.WirtschaftsjahrId = value != null ? value.Id : 0;
					this.OnPropertyChanged(new PropertyChangedEventArgs("Wirtschaftsjahr"));	
				}
			}
		}

		/// <summary>
		/// Both starting numbers are stored as given; nothing here checks their range or that they
		/// differ.
		/// </summary>
		[DisplayFormat("0.")]
		public virtual long BeginnRechnungsnummer
		{
			get { return _beginnRechnungsnummer; }
			set
			{
				if (_beginnRechnungsnummer != value)
				{
					_beginnRechnungsnummer = value;
					Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("BeginnRechnungsnummer"));
				}
			}
		}

		[DisplayFormat("0.")]
		public virtual long BeginnVorlaeufigeRechnungsnummer
		{
			get { return _beginnVorlaeufigeRechnungsnummer; }
			set
			{
				if (_beginnVorlaeufigeRechnungsnummer != value)
				{
					_beginnVorlaeufigeRechnungsnummer = value;
					Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("BeginnVorlaeufigeRechnungsnummer"));
				}
			}
		}
        #region Wirtschaftsjahr

		private bool _wirtschaftsjahrLoaded;

		[Browsable(false)]
		public bool WirtschaftsjahrLoaded
		{
			get { return _wirtschaftsjahrLoaded; }
			set { _wirtschaftsjahrLoaded = value; }
		}

		private long _wirtschaftsjahrId;

		public virtual long WirtschaftsjahrId
		{
			// Reads the loaded fiscal year's Id first, falling back to the stored id.
			get { return Wirtschaftsjahr != null ? Wirtschaftsjahr.Id : _wirtschaftsjahrId; }
			set
			{
					if (_wirtschaftsjahrId == value)
					{
						return;
					}
					_wirtschaftsjahrId = value;
					this.OnPropertyChanged("WirtschaftsjahrId");
					Changed = true;
					
					// Writing an id that belongs to another fiscal year drops the loaded one; the
					// second write undoes the 0 set by that null assignment.
					if (_wirtschaftsjahr != null && _wirtschaftsjahr.Id != value)
					{
						this.Wirtschaftsjahr = null;
						this.WirtschaftsjahrLoaded = false;
						_wirtschaftsjahrId = value;
						this.OnPropertyChanged("WirtschaftsjahrId");
					}
			}
		}

		/// <summary>
		/// Set the referred DrariRia.Wirtschaftsjahr.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <param name="raisePropertyChanged">if set to <c>true</c>, raises PropertyChanged event for the referred property.</param>
		protected internal void SetWirtschaftsjahr(DrariRia.Wirtschaftsjahr value, bool raisePropertyChanged)
		{
			// Bypasses Changed and the id event, for setting a fiscal year without registering an
			// edit.
			_wirtschaftsjahr = value;
			if (value == null)
			{
				_wirtschaftsjahrId = 0;
			}
			else
			{
				_wirtschaftsjahrId = value.Id;
			}
			
			if (raisePropertyChanged)
			{
				this.OnPropertyChanged("Wirtschaftsjahr");
			}
		}
		#endregion

		#endregion

		#region BaseObjectEquals
		/// <summary>
		/// Checks the equality of all properties of the provided <see cref="FakturaWjBezogeneEinstellung"/> values.
		/// </summary>
		/// <param name="x">Comparee.</param>
		/// <param name="y">Other.</param>
		/// <returns><c>true</c> if all properties are the same; <c>false</c>, otherwise.</returns>
		public static bool BaseObjectEquals(FakturaWjBezogeneEinstellung x, FakturaWjBezogeneEinstellung y)
		{
			return BaseObjectEquals(x, y, true, null);
		}

		/// <summary>
		/// Checks the equality of all properties of the provided <see cref="FakturaWjBezogeneEinstellung"/> values.
		/// </summary>
		/// <param name="x">Comparee.</param>
		/// <param name="y">Other.</param>
		/// <param name="treatNullAndEmptyArrayAsEqual">If <c>true</c>, <c>null</c> and empty arrays are treated as equal.</param>
		/// <param name="ignoreProperty">Selects the properties to ignore; <c>null</c>, to check all properties.</param>
		/// <returns><c>true</c> if all properties are the same; <c>false</c>, otherwise.</returns>
		public static bool BaseObjectEquals(FakturaWjBezogeneEinstellung x, FakturaWjBezogeneEinstellung y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			if (object.ReferenceEquals(x, y))
			{
				return true;
			}
			if (x == null || y == null)
			{
				return false;
			}
			// The fiscal year is compared by id, so two settings for the same year with equal
			// numbers compare equal.
			return ((ignoreProperty != null && ignoreProperty("WirtschaftsjahrId")) || x.WirtschaftsjahrId == y.WirtschaftsjahrId) && ((ignoreProperty != null && ignoreProperty("BeginnRechnungsnummer")) || x.BeginnRechnungsnummer == y.BeginnRechnungsnummer) && ((ignoreProperty != null && ignoreProperty("BeginnVorlaeufigeRechnungsnummer")) || x.BeginnVorlaeufigeRechnungsnummer == y.BeginnVorlaeufigeRechnungsnummer);
		
		}
		#endregion
	}
}
