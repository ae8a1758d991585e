/*
 * Stores per-client settings for the second advance VAT return version: whether it is active,
 * whether data migrates from the old version, and the starting year. The client is held both as a
 * loaded Mandant object and as a MandantId, and the two setters keep them consistent. SetMandant
 * assigns both without setting Changed, while the public setters mark the object changed and raise
 * PropertyChanged. Equality compares the id rather than the loaded object.
 */
using Vallalia.ComponentModel;
using System;
using System.ComponentModel;
using System.Linq;

namespace Vallalia.Rechnungswesen
{	
	/// <summary>
    /// Klasse für Tabelle UStVASecond
    /// </summary>
	[Serializable]
	public class UStVASecond : BaseObject
	{
		private Stammdaten.Mandant _mandant;
		private bool _uStVASecondIsActive;
		private bool _migrationFromOld;
		private short _abJahr;
		private bool _mandantLoaded;
		private long _mandantId;
		
		public UStVASecond()
		{
		}

        /// <summary>
		/// identifies the client the UStVA Second is valid for
		/// </summary>
		[Required(true)]
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		public virtual Stammdaten.Mandant Mandant
		{
			get
			{
				return _mandant;
			}
			set
			{
				if(_mandant != value)
				{
					_mandant = value;
					Changed = true;
					// Keeps the id in step with the object, with null giving id 0. This runs
					// through the MandantId setter, so it can raise a second notification.
					MandantId = value != null ? value.Id : 0;
					OnPropertyChanged(new PropertyChangedEventArgs("Mandant"));
				}
			}
		}

        /// <summary>
		/// is the Umsatzsteuer voranmeldung Second active for the client?
		/// </summary>
		[TypeConverter(typeof(JaNeinConverter))]
		public virtual bool UStVASecondIsActive
		{
			get
			{
				return _uStVASecondIsActive;
			}
			set
			{
				if(_uStVASecondIsActive != value)
				{
					_uStVASecondIsActive = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("UStVASecondIsActive"));
				}
			}
		}

        /// <summary>
		/// flag for migration from the old Umsatzsteuervoranmeldung to the Second version.
		/// </summary>
		[TypeConverter(typeof(JaNeinConverter))]
		public virtual bool MigrationFromOld
		{
			get
			{
				return _migrationFromOld;
			}
			set
			{
				if(_migrationFromOld != value)
				{
					_migrationFromOld = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("MigrationFromOld"));
				}
			}
		}

		[DisplayFormat("0.")]
		public virtual short AbJahr
		{
			get
			{
				return _abJahr;
			}
			set
			{
				if(_abJahr != value)
				{
					_abJahr = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("AbJahr"));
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
		public virtual long MandantId
		{
			get
			{
				// A loaded Mandant wins over the stored id, so the two cannot disagree when read.
				return Mandant?.Id ?? _mandantId;
			}
			set
			{
				if(_mandantId == value)
				{
					return;
				}
				_mandantId = value;
				OnPropertyChanged("MandantId");
				Changed = true;
				if(_mandant != null && _mandant.Id != value)
				{
					Mandant = null;
					_mandantLoaded = false;
					// Needed because clearing Mandant above overwrote _mandantId with 0.
					_mandantId = value;
					OnPropertyChanged("MandantId");
				}
			}
		}
		/// <summary>
		/// Assigns the client and its id directly, bypassing both public setters. Changed stays
		/// untouched, and only the Mandant notification is optional.
		/// </summary>
		protected internal void SetMandant(Stammdaten.Mandant value, bool raisePropertyChanged)
		{
			_mandant = value;
			if(value == null)
			{
				_mandantId = 0;
			}
			else
			{
				_mandantId = value.Id;
			}
			if(raisePropertyChanged)
			{
				OnPropertyChanged("Mandant");
			}
		}

        public static readonly int AllowedMinYear = 2021;
		
		public static readonly int MigrationMinYear = 2023;
		public static bool BaseObjectEquals(UStVASecond x, UStVASecond y)
		{
			return BaseObjectEquals(x, y, true);
		}
		public static bool BaseObjectEquals(UStVASecond x, UStVASecond y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			if(object.ReferenceEquals(x, y) == true)
			{
				return true;
			}
			if(x == null || y == null)
			{
				return false;
			}
			// Matches on MandantId, so instances with and without a loaded Mandant compare equal
			// when the ids agree. MandantLoaded is not compared.
			return
				(ignoreProperty != null && ignoreProperty("MandantId") || x.MandantId == y.MandantId)
				&& (ignoreProperty != null && ignoreProperty("UStVASecondIsActive") || x.UStVASecondIsActive == y.UStVASecondIsActive)
				&& (ignoreProperty != null && ignoreProperty("MigrationFromOld") || x.MigrationFromOld == y.MigrationFromOld)
				&& (ignoreProperty != null && ignoreProperty("AbJahr") || x.AbJahr == y.AbJahr)
;

        }
	}
}
