/*
 * Describes one row of a Wertespeicher form by its owning form, its position and its height, with
 * each effective change setting Changed and raising OnPropertyChanged. The form link exists as an
 * object and as an id. The Formular setter writes the object's Id through FormularId, and
 * FormularId drops a loaded object whose Id no longer matches. SetFormular bypasses change
 * tracking, and BaseObjectEquals compares rows by their field values.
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
	public class WertespeicherFormZeileBase: BaseObject
	{
		#region Member

		#region Backvariables

		private WertespeicherFormularBase _formular;

		private int _reihenfolge;

		private int _height;

		private bool _formularLoaded = false;

		private long _formularId = 0;

		#endregion

		#endregion

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="WertespeicherFormZeileBase"/> class.
		/// </summary>
		public WertespeicherFormZeileBase()
		{
			
		}

		#endregion

		#region Properties

		#region Public Properties

		[RequiredAttribute(true)]
		[DefaultValue(null)]
		public virtual WertespeicherFormularBase Formular
		{
			get
			{
				return _formular;
			}
			set
			{				
				// Compares references, not Ids, so even an instance with an equal Id replaces the
				// stored one and sets Changed.
				if(!object.ReferenceEquals(this._formular,value))
				{					
					// This must come before the FormularId assignment; otherwise that setter would
					// compare against the old object and could null the link it is meant to keep.
					this._formular = value;
					Changed = true;
					this.FormularId = value != null ? value.Id : 0;
					OnPropertyChanged(new PropertyChangedEventArgs("Formular"));
				}				
			}
		}
		
		[DisplayFormat("0.")]
		public virtual int Reihenfolge
		{
			get
			{
				return _reihenfolge;
			}
			set
			{
				if(_reihenfolge != value)
				{
					_reihenfolge = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Reihenfolge"));
				}				
			}
		}

		/// <summary>
		/// Zeilenhöhe
		/// </summary>
		[DisplayName("Höhe")]
		[Description("Zeilenhöhe")]
		[DisplayFormat("0.")]
		public virtual int Height
		{
			get
			{
				return _height;
			}
			set
			{
				if(_height != value)
				{
					_height = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Height"));
				}				
			}
		}

		[Browsable(false)]
		public bool FormularLoaded
		{
			get
			{
				return _formularLoaded;
			}
			set
			{
				this._formularLoaded = value;
			}
		}
		
		public virtual long FormularId
		{
			get
			{
				// Returns the loaded form's Id when there is one, otherwise the stored id, which
				// is 0 if it was never set.
				return Formular?.Id ?? _formularId;
			}
			set
			{
				if (_formularId == value) return;
				
				_formularId = value;
				OnPropertyChanged("FormularId");
				Changed = true;
				
				if (_formular == null) return;
				
				// Formular = null re-enters this setter with 0 and wipes _formularId, which is why
				// the value is written back afterwards. For example, with form 5 loaded and a new
				// id of 9, the row ends with no object, FormularLoaded false and FormularId 9.
				if (_formular.Id != value) {
				    Formular = null;
				    _formularLoaded = false;
				    _formularId = value;
				    OnPropertyChanged("FormularId");
				}
			}
		}
		

		/// <summary>
		/// Sets object and id directly, without Changed and without a FormularId event. Passing
		/// null resets the id to 0.
		/// </summary>
		protected internal void SetFormular(WertespeicherFormularBase value, bool raisePropertyChanged)
		{
			_formular = value;
			if (value == null) _formularId = 0;
			else _formularId = value.Id;
			if (raisePropertyChanged) OnPropertyChanged("Formular");
		}
		
		#endregion

		#endregion

		#region methods

		public override string ToString()
		{
			// Reihenfolge 2 gives "Zeile 2".
			return "Zeile " + Reihenfolge;		
		}
        public static bool BaseObjectEquals(WertespeicherFormZeileBase x, WertespeicherFormZeileBase y)
        {
            return WertespeicherFormZeileBase.BaseObjectEquals(x, y, true, null);
        }
        /// <summary>
        /// True for the same instance or two nulls, false if only one is null. The fields are
        /// checked in the order FormularId, Reihenfolge, Height. A name for which ignoreProperty
        /// returns true is not compared, and no further predicate calls happen after the first
        /// mismatch.
        /// </summary>
        public static bool BaseObjectEquals(WertespeicherFormZeileBase x, WertespeicherFormZeileBase y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
        {
            if (object.ReferenceEquals(x, y))
            {
                return true;
            }
            if (x == null || y == null)
            {
                return false;
            }
            if ((ignoreProperty?.Invoke("FormularId") ?? false) || (x.FormularId == y.FormularId))
            {
                if ((ignoreProperty?.Invoke("Reihenfolge") ?? false) || (x.Reihenfolge == y.Reihenfolge))
                {
                    if ((ignoreProperty?.Invoke("Height") ?? false) || (x.Height == y.Height))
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
