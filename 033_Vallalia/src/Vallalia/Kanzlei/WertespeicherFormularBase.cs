/*
 * Describes a Wertespeicher form by a Guid, a label and an optional link to a Wertespeicher in
 * WertespeicherSumme, reporting each effective change through Changed and OnPropertyChanged. The
 * link is kept as an object and as a bare id, which the WertespeicherSumme and
 * WertespeicherSummeId setters keep in step. SetWertespeicherSumme fills both without change
 * tracking. BaseObjectEquals compares the Guid, the label and the linked id.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Design;
using System.Security.Principal;
using System.Xml.Serialization;
using BaseObject = Vallalia.BaseObject;
using Vallalia.Kanzlei.BusinessObjects;
using Vallalia.Utility;
using Vallalia.ComponentModel;

namespace Vallalia.Kanzlei
{
	[Serializable()]
	public class WertespeicherFormularBase: BaseObject
	{
		#region Member

		#region Backvariables

		private Guid _formularGuid;

		private string _bezeichnung;

		private WertespeicherBase _wertespeicherSumme;

		private bool _wertespeicherSummeLoaded = false;

		private long _wertespeicherSummeId = 0;

		#endregion

		#endregion

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="WertespeicherFormularBase"/> class.
		/// </summary>
		public WertespeicherFormularBase()
		{
			
		}

		#endregion

		#region Properties

		#region Public Properties

		public virtual Guid FormularGuid
		{
			get
			{
				return _formularGuid;
			}
			set
			{
				if(_formularGuid != value)
				{
					_formularGuid = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("FormularGuid"));
				}				
			}
		}
		
		public virtual string Bezeichnung
		{
			get
			{
				return _bezeichnung;
			}
			set
			{
				// Strings are compared by value, and null and an empty string differ, so switching
				// between them marks the form changed.
				if(_bezeichnung != value)
				{
					_bezeichnung = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Bezeichnung"));
				}				
			}
		}

		[DefaultValue(null)]
		public virtual WertespeicherBase WertespeicherSumme
		{
			get
			{
				return _wertespeicherSumme;
			}
			set
			{				
				if(!object.ReferenceEquals(this._wertespeicherSumme,value))
				{					
					this._wertespeicherSumme = value;
					Changed = true;
					// Runs after the field is set, so the id setter finds a matching Id and keeps
					// the new object. Assigning null over a loaded object clears the id to 0.
					this.WertespeicherSummeId = value != null ? value.Id : 0;
					OnPropertyChanged(new PropertyChangedEventArgs("WertespeicherSumme"));
				}				
			}
		}

		[Browsable(false)]
		public bool WertespeicherSummeLoaded
		{
			get
			{
				return _wertespeicherSummeLoaded;
			}
			set
			{
				this._wertespeicherSummeLoaded = value;
			}
		}
		
		public virtual long WertespeicherSummeId
		{
			get
			{
				// A loaded object's Id takes precedence over the stored id.
				return WertespeicherSumme?.Id ?? _wertespeicherSummeId;
			}
			set
			{
				if (_wertespeicherSummeId == value) return;
				
				_wertespeicherSummeId = value;
				OnPropertyChanged("WertespeicherSummeId");
				Changed = true;
				
				if (_wertespeicherSumme == null) return;
				
				// The nested WertespeicherSumme = null calls this setter with 0 and zeroes the
				// field, so value is stored again afterwards. For example, with 2 loaded and a new
				// id of 5, the form ends with no object, id 5 and the loaded flag false.
				if (_wertespeicherSumme.Id != value) {
				    WertespeicherSumme = null;
				    _wertespeicherSummeLoaded = false;
				    _wertespeicherSummeId = value;
				    OnPropertyChanged("WertespeicherSummeId");
				}
			}
		}
		

		/// <summary>
		/// Assigns object and id without setting Changed or raising WertespeicherSummeId. Null
		/// resets the id to 0.
		/// </summary>
		protected internal void SetWertespeicherSumme(WertespeicherBase value, bool raisePropertyChanged)
		{
			_wertespeicherSumme = value;
			if (value == null) _wertespeicherSummeId = 0;
			else _wertespeicherSummeId = value.Id;
			if (raisePropertyChanged) OnPropertyChanged("WertespeicherSumme");
		}
		
		#endregion

		#endregion

		#region methods

		public override string ToString()
		{
            // A null Bezeichnung yields an empty string rather than null.
            return this.Bezeichnung ?? string.Empty;		
		}
        public static bool BaseObjectEquals(WertespeicherFormularBase x, WertespeicherFormularBase y)
        {
            return WertespeicherFormularBase.BaseObjectEquals(x, y, true, null);
        }
        /// <summary>
        /// The same instance or two nulls give true, and one null gives false. Bezeichnung is
        /// compared ordinally by value, and each field is skipped when ignoreProperty returns true
        /// for its name.
        /// </summary>
        public static bool BaseObjectEquals(WertespeicherFormularBase x, WertespeicherFormularBase y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
        {
            if (object.ReferenceEquals(x, y))
            {
                return true;
            }
            if (x == null || y == null)
            {
                return false;
            }
            if ((ignoreProperty?.Invoke("FormularGuid") ?? false) || (x.FormularGuid == y.FormularGuid))
            {
                if ((ignoreProperty?.Invoke("Bezeichnung") ?? false) || (x.Bezeichnung == y.Bezeichnung))
                {
                    if ((ignoreProperty?.Invoke("WertespeicherSummeId") ?? false) || (x.WertespeicherSummeId == y.WertespeicherSummeId))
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
