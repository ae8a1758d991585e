/*
 * Ties one DrariRia.SbBase to one KalEreignisBase, keeping each side as an optional object plus a
 * long Id. Object setters route the Id through the Id setters. Id setters discard an attached
 * object whose Id disagrees and reset its Loaded flag. The Set methods attach objects quietly, and
 * equality is decided by the two Ids alone.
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
	public class KalSachbearbeiterEreignisBase : BaseObject
	{
		private DrariRia.SbBase _sachbearbeiter;
		private KalEreignisBase _kalEreignisBase;
		private bool _sachbearbeiterLoaded;
		private long _sachbearbeiterId;
		private bool _kalEreignisBaseLoaded;
		private long _kalEreignisBaseId;
	
		public KalSachbearbeiterEreignisBase()
		{
		}
		
		[Required(true)]
		[DefaultValue(null)]
		public virtual DrariRia.SbBase Sachbearbeiter
		{
			get
			{
				return _sachbearbeiter;
			}
			set
			{
				// Reference comparison: reassigning the same instance leaves Changed untouched and
				// raises no event.
				if ((_sachbearbeiter != value))
				{
					_sachbearbeiter = value;
					Changed = true;
					SachbearbeiterId = (value == null) ? 0 : ((DrariRia.SbBase)value).Id;
					OnPropertyChanged(new PropertyChangedEventArgs("Sachbearbeiter"));
				}
			}
		}
		
		[Required(true)]
		[DefaultValue(null)]
		public virtual KalEreignisBase KalEreignisBase
		{
			get
			{
				return _kalEreignisBase;
			}
			set
			{
				if ((_kalEreignisBase != value))
				{
					_kalEreignisBase = value;
					Changed = true;
					// Runs after the field holds the new object, so KalEreignisBaseId detects no
					// mismatch and keeps it.
					KalEreignisBaseId = (value == null) ? 0 : ((KalEreignisBase)value).Id;
					OnPropertyChanged(new PropertyChangedEventArgs("KalEreignisBase"));
				}
			}
		}
		
		/// <summary>
		/// Only reset to false here, by the Id setter when it drops a mismatching object; setting
		/// it true is left to code with protected internal access.
		/// </summary>
		[Browsable(false)]
		public bool SachbearbeiterLoaded
		{
			get
			{
				return _sachbearbeiterLoaded;
			}
			protected internal set
			{
				_sachbearbeiterLoaded = value;
			}
		}
		
		public long SachbearbeiterId
		{
			get
			{
				if (Sachbearbeiter == null)
				return _sachbearbeiterId;
				else
				return Sachbearbeiter.Id;
			}
			set
			{
				// No PropertyChanged is raised for the Id itself; an event fires only through the
				// object setter when a mismatch clears the object.
				if ((_sachbearbeiterId != value))
				{
					_sachbearbeiterId = value;
					Changed = true;
					if (_sachbearbeiter != null && _sachbearbeiter.Id != value)
					{
						Sachbearbeiter = null;
						SachbearbeiterLoaded = false;
						_sachbearbeiterId = value;
					}
				}
			}
		}
			
		protected internal void SetSachbearbeiter(DrariRia.SbBase value, bool raisePropertyChanged)
		{
			_sachbearbeiter = value;
			if (value == null)
			_sachbearbeiterId = 0;
			else
			_sachbearbeiterId = value.Id;
			if (raisePropertyChanged)
			OnPropertyChanged(new PropertyChangedEventArgs("Sachbearbeiter"));
		}
			
		[Browsable(false)]
		public bool KalEreignisBaseLoaded
		{
			get
			{
				return _kalEreignisBaseLoaded;
			}
			protected internal set
			{
				_kalEreignisBaseLoaded = value;
			}
		}
		
		public long KalEreignisBaseId
		{
			get
			{
				if (KalEreignisBase == null)
				return _kalEreignisBaseId;
				else
				return KalEreignisBase.Id;
			}
			set
			{
				if ((_kalEreignisBaseId != value))
				{
					_kalEreignisBaseId = value;
					Changed = true;
					// Example: an event object with Id 3 is attached and the value is 8. The
					// object is cleared, its setter passes 0 back through here, and the following
					// assignment puts 8 back.
					if (_kalEreignisBase != null && _kalEreignisBase.Id != value)
					{
						KalEreignisBase = null;
						KalEreignisBaseLoaded = false;
						_kalEreignisBaseId = value;
					}
				}
			}
		}
			
		/// <summary>
		/// Attaches without marking Changed; a null value resets the stored Id to 0.
		/// </summary>
		protected internal void SetKalEreignisBase(KalEreignisBase value, bool raisePropertyChanged)
		{
			_kalEreignisBase = value;
			if (value == null)
			_kalEreignisBaseId = 0;
			else
			_kalEreignisBaseId = value.Id;
			if (raisePropertyChanged)
			OnPropertyChanged(new PropertyChangedEventArgs("KalEreignisBase"));
		}
			
		public static bool BaseObjectEquals(KalSachbearbeiterEreignisBase x, KalSachbearbeiterEreignisBase y)
		{
			// Null arguments throw; compares the Sachbearbeiter and KalEreignisBase Ids through
			// their getters.
			if (x == null)
			throw new ArgumentNullException("x");
			if (y == null)
			throw new ArgumentNullException("y");
			return x.SachbearbeiterId == y.SachbearbeiterId && x.KalEreignisBaseId == y.KalEreignisBaseId;
		}
	}
}
