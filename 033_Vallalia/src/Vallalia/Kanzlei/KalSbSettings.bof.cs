/*
 * Stores a KalSbSettingsTyp entry for a required owner DrariRia.SbBase, optionally pointing at a
 * second, selected SbBase, together with SbPosFarbe and SbPosIndex values. OwnerSb and SelectedSb
 * each pair an object with a long Id. Object setters feed the Id setters, and Id setters drop an
 * attached object whose Id no longer matches and clear its Loaded flag. Scalar setters only record
 * real changes. BaseObjectEquals compares all five values.
 */
using System;
using System.ComponentModel;

using Vallalia;
using Vallalia.BaseObjectAttributes;
using Vallalia.ComponentModel;
using Vallalia.Utility;
using DrariRia;

namespace Vallalia.Kanzlei
{
	[Serializable()]
	public class KalSbSettings : BaseObject
	{
		private KalSbSettingsTyp _settingTyp;
		private DrariRia.SbBase _ownerSb;
		private DrariRia.SbBase _selectedSb;
		private long _sbPosFarbe;
		private int _sbPosIndex;
		private bool _ownerSbLoaded;
		private long _ownerSbId;
		private bool _selectedSbLoaded;
		private long _selectedSbId;
	
		public KalSbSettings()
		{
		}
		
		[Required(true)]
		public virtual KalSbSettingsTyp SettingTyp
		{
			get
			{
				return _settingTyp;
			}
			set
			{
				// Only a real change sets Changed and raises PropertyChanged; assigning the
				// current value is ignored.
				if ((_settingTyp != value))
				{
					_settingTyp = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("SettingTyp"));
				}
			}
		}
		
		[Required(true)]
		[DefaultValue(null)]
		public virtual DrariRia.SbBase OwnerSb
		{
			get
			{
				return _ownerSb;
			}
			set
			{
				if ((_ownerSb != value))
				{
					_ownerSb = value;
					Changed = true;
					// The field is set before the Id, so OwnerSbId sees a matching object and
					// keeps it; clearing to null stores 0.
					OwnerSbId = (value == null) ? 0 : ((DrariRia.SbBase)value).Id;
					OnPropertyChanged(new PropertyChangedEventArgs("OwnerSb"));
				}
			}
		}
		
		/// <summary>
		/// Not marked Required, unlike OwnerSb.
		/// </summary>
		[DefaultValue(null)]
		public virtual DrariRia.SbBase SelectedSb
		{
			get
			{
				return _selectedSb;
			}
			set
			{
				if ((_selectedSb != value))
				{
					_selectedSb = value;
					Changed = true;
					SelectedSbId = (value == null) ? 0 : ((DrariRia.SbBase)value).Id;
					OnPropertyChanged(new PropertyChangedEventArgs("SelectedSb"));
				}
			}
		}
		
		[DisplayFormat("0.")]
		public virtual long SbPosFarbe
		{
			get
			{
				return _sbPosFarbe;
			}
			set
			{
				if ((_sbPosFarbe != value))
				{
					_sbPosFarbe = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("SbPosFarbe"));
				}
			}
		}
		
		[DisplayFormat("0.")]
		public virtual int SbPosIndex
		{
			get
			{
				return _sbPosIndex;
			}
			set
			{
				if ((_sbPosIndex != value))
				{
					_sbPosIndex = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("SbPosIndex"));
				}
			}
		}
		
		[Browsable(false)]
		public bool OwnerSbLoaded
		{
			get
			{
				return _ownerSbLoaded;
			}
			protected internal set
			{
				_ownerSbLoaded = value;
			}
		}
		
		public long OwnerSbId
		{
			get
			{
				// Returns the attached owner's Id when there is one, otherwise the stored
				// _ownerSbId.
				if (OwnerSb == null)
				return _ownerSbId;
				else
				return OwnerSb.Id;
			}
			set
			{
				if ((_ownerSbId != value))
				{
					_ownerSbId = value;
					Changed = true;
					// Example: an owner with Id 4 is attached and the value is 9. The owner is
					// dropped through OwnerSb = null, which passes 0 through here, OwnerSbLoaded
					// becomes false, and 9 is written back.
					if (_ownerSb != null && _ownerSb.Id != value)
					{
						OwnerSb = null;
						OwnerSbLoaded = false;
						_ownerSbId = value;
					}
				}
			}
		}
			
		/// <summary>
		/// Bypasses OwnerSb and OwnerSbId, so Changed is not set and OwnerSbLoaded is left
		/// unchanged.
		/// </summary>
		protected internal void SetOwnerSb(DrariRia.SbBase value, bool raisePropertyChanged)
		{
			_ownerSb = value;
			if (value == null)
			_ownerSbId = 0;
			else
			_ownerSbId = value.Id;
			if (raisePropertyChanged)
			OnPropertyChanged(new PropertyChangedEventArgs("OwnerSb"));
		}
			
		[Browsable(false)]
		public bool SelectedSbLoaded
		{
			get
			{
				return _selectedSbLoaded;
			}
			protected internal set
			{
				_selectedSbLoaded = value;
			}
		}
		
		public long SelectedSbId
		{
			get
			{
				if (SelectedSb == null)
				return _selectedSbId;
				else
				return SelectedSb.Id;
			}
			set
			{
				if ((_selectedSbId != value))
				{
					_selectedSbId = value;
					Changed = true;
					// Same drop-and-restore sequence as OwnerSbId: a mismatching selected object
					// is cleared, re-entry writes 0, and the requested Id is then restored.
					if (_selectedSb != null && _selectedSb.Id != value)
					{
						SelectedSb = null;
						SelectedSbLoaded = false;
						_selectedSbId = value;
					}
				}
			}
		}
			
		protected internal void SetSelectedSb(DrariRia.SbBase value, bool raisePropertyChanged)
		{
			_selectedSb = value;
			if (value == null)
			_selectedSbId = 0;
			else
			_selectedSbId = value.Id;
			if (raisePropertyChanged)
			OnPropertyChanged(new PropertyChangedEventArgs("SelectedSb"));
		}
			
		public static bool BaseObjectEquals(KalSbSettings x, KalSbSettings y)
		{
			if (x == null)
			throw new ArgumentNullException("x");
			if (y == null)
			throw new ArgumentNullException("y");
			// SettingTyp is compared by its int value. Both Ids go through their getters, so
			// attached objects decide, and SbPosFarbe and SbPosIndex must match exactly.
			return ((int)x.SettingTyp == (int)y.SettingTyp) && x.OwnerSbId == y.OwnerSbId && x.SelectedSbId == y.SelectedSbId && x.SbPosFarbe == y.SbPosFarbe && x.SbPosIndex == y.SbPosIndex;
		}
	}
}
