/*
 * Ties one DrariRia.SbBase to one KalArbeitsgruppe, holding each side both as an object reference
 * and as a long Id that stands alone when no object is attached. The object setters push the new
 * object's Id through the Id setters. An Id setter that disagrees with the attached object drops
 * that object and clears its Loaded flag. The Set methods attach objects without setting Changed,
 * and BaseObjectEquals compares only the two Ids.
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
	public class KalArbeitsgruppeSachbearbeiter : BaseObject
	{
		private DrariRia.SbBase _sachbearbeiter;
		private KalArbeitsgruppe _arbeitsgruppe;
		private bool _sachbearbeiterLoaded;
		private long _sachbearbeiterId;
		private bool _arbeitsgruppeLoaded;
		private long _arbeitsgruppeId;
	
		public KalArbeitsgruppeSachbearbeiter()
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
				if ((_sachbearbeiter != value))
				{
					_sachbearbeiter = value;
					Changed = true;
					// The field is assigned first, so the Id setter finds an object whose Id
					// already matches and keeps it; a null object maps to Id 0.
					SachbearbeiterId = (value == null) ? 0 : ((DrariRia.SbBase)value).Id;
					OnPropertyChanged(new PropertyChangedEventArgs("Sachbearbeiter"));
				}
			}
		}
		
		[Required(true)]
		[DefaultValue(null)]
		public virtual KalArbeitsgruppe Arbeitsgruppe
		{
			get
			{
				return _arbeitsgruppe;
			}
			set
			{
				if ((_arbeitsgruppe != value))
				{
					_arbeitsgruppe = value;
					Changed = true;
					ArbeitsgruppeId = (value == null) ? 0 : ((KalArbeitsgruppe)value).Id;
					OnPropertyChanged(new PropertyChangedEventArgs("Arbeitsgruppe"));
				}
			}
		}
		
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
				// With no object attached the stored Id is returned; otherwise the attached
				// object's own Id wins over _sachbearbeiterId.
				if (Sachbearbeiter == null)
				return _sachbearbeiterId;
				else
				return Sachbearbeiter.Id;
			}
			set
			{
				if ((_sachbearbeiterId != value))
				{
					_sachbearbeiterId = value;
					Changed = true;
					// Example: an object with Id 5 is attached and the value is 7. The field
					// becomes 7 and 5 != 7, so the object is dropped, which re-enters this setter
					// with 0; the last assignment then writes 7 back.
					if (_sachbearbeiter != null && _sachbearbeiter.Id != value)
					{
						Sachbearbeiter = null;
						SachbearbeiterLoaded = false;
						_sachbearbeiterId = value;
					}
				}
			}
		}
			
		/// <summary>
		/// Writes the field and the Id directly instead of going through the property setters, so
		/// Changed is not set and SachbearbeiterLoaded keeps its value.
		/// </summary>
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
		public bool ArbeitsgruppeLoaded
		{
			get
			{
				return _arbeitsgruppeLoaded;
			}
			protected internal set
			{
				_arbeitsgruppeLoaded = value;
			}
		}
		
		public long ArbeitsgruppeId
		{
			get
			{
				if (Arbeitsgruppe == null)
				return _arbeitsgruppeId;
				else
				return Arbeitsgruppe.Id;
			}
			set
			{
				if ((_arbeitsgruppeId != value))
				{
					_arbeitsgruppeId = value;
					Changed = true;
					if (_arbeitsgruppe != null && _arbeitsgruppe.Id != value)
					{
						Arbeitsgruppe = null;
						ArbeitsgruppeLoaded = false;
						_arbeitsgruppeId = value;
					}
				}
			}
		}
			
		protected internal void SetArbeitsgruppe(KalArbeitsgruppe value, bool raisePropertyChanged)
		{
			_arbeitsgruppe = value;
			if (value == null)
			_arbeitsgruppeId = 0;
			else
			_arbeitsgruppeId = value.Id;
			if (raisePropertyChanged)
			OnPropertyChanged(new PropertyChangedEventArgs("Arbeitsgruppe"));
		}
			
		public static bool BaseObjectEquals(KalArbeitsgruppeSachbearbeiter x, KalArbeitsgruppeSachbearbeiter y)
		{
			// Throws ArgumentNullException for either null argument; equality rests on the two Id
			// getters, so the Ids of attached objects take precedence over stored ones.
			if (x == null)
			throw new ArgumentNullException("x");
			if (y == null)
			throw new ArgumentNullException("y");
			return x.SachbearbeiterId == y.SachbearbeiterId && x.ArbeitsgruppeId == y.ArbeitsgruppeId;
		}
	}
}
