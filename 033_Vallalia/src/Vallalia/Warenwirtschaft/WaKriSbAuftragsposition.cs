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

	using DrariRia;

	/// <summary>
	/// Assigns a clerk to an order line; deleting either side deletes the assignment.
	/// </summary>
	[Serializable]
	public class WaKriSbAuftragsposition : Vallalia.BaseObject
	{
		private WaKriAuftrDaten _auftragsposition;
		private DrariRia.SbBase _sachbearbeiter;
		public WaKriSbAuftragsposition()
		{
		}

		#region Properties

		[System.ComponentModel.DefaultValue(null)]
		[Required(true)]
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		public virtual WaKriAuftrDaten Auftragsposition
		{
			get { return _auftragsposition; }
			set
			{
				if (_auftragsposition != value)
				{
					_auftragsposition = value;
					Changed = true;
					this.AuftragspositionId = value != null ? value.Id : 0;
					this.OnPropertyChanged(new PropertyChangedEventArgs("Auftragsposition"));	
				}
			}
		}

		[System.ComponentModel.DefaultValue(null)]
		[Required(true)]
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		public virtual DrariRia.SbBase Sachbearbeiter
		{
			get { return _sachbearbeiter; }
			set
			{
				if (_sachbearbeiter != value)
				{
					_sachbearbeiter = value;
					Changed = true;
					this.SachbearbeiterId = value != null ? value.Id : 0;
					this.OnPropertyChanged(new PropertyChangedEventArgs("Sachbearbeiter"));	
				}
			}
		}
        #region Auftragsposition

		private bool _auftragspositionLoaded;

		[Browsable(false)]
		public bool AuftragspositionLoaded
		{
			get { return _auftragspositionLoaded; }
			set { _auftragspositionLoaded = value; }
		}

		private long _auftragspositionId;

		public virtual long AuftragspositionId
		{
			// A loaded order line supplies its own Id; otherwise the stored id is returned.
			get { return Auftragsposition != null ? Auftragsposition.Id : _auftragspositionId; }
			set
			{
					if (_auftragspositionId == value)
					{
						return;
					}
					_auftragspositionId = value;
					this.OnPropertyChanged("AuftragspositionId");
					Changed = true;
					
					// A mismatching id unloads the order line; the id is then rewritten because
					// clearing the reference had set it to 0.
					if (_auftragsposition != null && _auftragsposition.Id != value)
					{
						this.Auftragsposition = null;
						this.AuftragspositionLoaded = false;
						_auftragspositionId = value;
						this.OnPropertyChanged("AuftragspositionId");
					}
			}
		}

		/// <summary>
		/// Set the referred WaKriAuftrDaten.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <param name="raisePropertyChanged">if set to <c>true</c>, raises PropertyChanged event for the referred property.</param>
		protected internal void SetAuftragsposition(WaKriAuftrDaten value, bool raisePropertyChanged)
		{
			// Silent assignment of the order line without marking the record changed.
			_auftragsposition = value;
			if (value == null)
			{
				_auftragspositionId = 0;
			}
			else
			{
				_auftragspositionId = value.Id;
			}
			
			if (raisePropertyChanged)
			{
				this.OnPropertyChanged("Auftragsposition");
			}
		}
		#endregion
        #region Sachbearbeiter

		private bool _sachbearbeiterLoaded;

		[Browsable(false)]
		public bool SachbearbeiterLoaded
		{
			get { return _sachbearbeiterLoaded; }
			set { _sachbearbeiterLoaded = value; }
		}

		private long _sachbearbeiterId;

		public virtual long SachbearbeiterId
		{
			get { return Sachbearbeiter != null ? Sachbearbeiter.Id : _sachbearbeiterId; }
			set
			{
					if (_sachbearbeiterId == value)
					{
						return;
					}
					_sachbearbeiterId = value;
					this.OnPropertyChanged("SachbearbeiterId");
					Changed = true;
					
					// Same unload-and-restore step for the clerk.
					if (_sachbearbeiter != null && _sachbearbeiter.Id != value)
					{
						this.Sachbearbeiter = null;
						this.SachbearbeiterLoaded = false;
						_sachbearbeiterId = value;
						this.OnPropertyChanged("SachbearbeiterId");
					}
			}
		}

		/// <summary>
		/// Set the referred DrariRia.SbBase.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <param name="raisePropertyChanged">if set to <c>true</c>, raises PropertyChanged event for the referred property.</param>
		protected internal void SetSachbearbeiter(DrariRia.SbBase value, bool raisePropertyChanged)
		{
			_sachbearbeiter = value;
			if (value == null)
			{
				_sachbearbeiterId = 0;
			}
			else
			{
				_sachbearbeiterId = value.Id;
			}
			
			if (raisePropertyChanged)
			{
				this.OnPropertyChanged("Sachbearbeiter");
			}
		}
		#endregion

		#endregion

		#region BaseObjectEquals
		/// <summary>
		/// Checks the equality of all properties of the provided <see cref="WaKriSbAuftragsposition"/> values.
		/// </summary>
		/// <param name="x">Comparee.</param>
		/// <param name="y">Other.</param>
		/// <returns><c>true</c> if all properties are the same; <c>false</c>, otherwise.</returns>
		public static bool BaseObjectEquals(WaKriSbAuftragsposition x, WaKriSbAuftragsposition y)
		{
			return BaseObjectEquals(x, y, true, null);
		}

		/// <summary>
		/// Checks the equality of all properties of the provided <see cref="WaKriSbAuftragsposition"/> values.
		/// </summary>
		/// <param name="x">Comparee.</param>
		/// <param name="y">Other.</param>
		/// <param name="treatNullAndEmptyArrayAsEqual">If <c>true</c>, <c>null</c> and empty arrays are treated as equal.</param>
		/// <param name="ignoreProperty">Selects the properties to ignore; <c>null</c>, to check all properties.</param>
		/// <returns><c>true</c> if all properties are the same; <c>false</c>, otherwise.</returns>
		public static bool BaseObjectEquals(WaKriSbAuftragsposition x, WaKriSbAuftragsposition y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			if (object.ReferenceEquals(x, y))
			{
				return true;
			}
			if (x == null || y == null)
			{
				return false;
			}
			// Equal only when both the order line id and the clerk id match, so duplicate
			// assignments of one clerk to one line compare equal.
			return ((ignoreProperty != null && ignoreProperty("AuftragspositionId")) || x.AuftragspositionId == y.AuftragspositionId) && ((ignoreProperty != null && ignoreProperty("SachbearbeiterId")) || x.SachbearbeiterId == y.SachbearbeiterId);
		
		}
		#endregion
	}
}
