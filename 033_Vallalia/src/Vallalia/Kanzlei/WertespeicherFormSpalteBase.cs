/*
 * Describes one column of a Wertespeicher form by its owning form, its position and its width, and
 * reports each effective change through Changed and OnPropertyChanged. The owning form is held
 * both as a loaded object and as a bare id. The Formular and FormularId setters keep the two in
 * step, and SetFormular fills both without marking the column changed. BaseObjectEquals compares
 * two columns field by field instead of by reference.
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
	public class WertespeicherFormSpalteBase: BaseObject
	{
		#region Member

		#region Backvariables

		private WertespeicherFormularBase _formular;

		private int _reihenfolge;

		private int _width;

		private bool _formularLoaded = false;

		private long _formularId = 0;

		#endregion

		#endregion

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="WertespeicherFormSpalteBase"/> class.
		/// </summary>
		public WertespeicherFormSpalteBase()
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
				// This is a reference test, so assigning a different instance with the same Id
				// still counts as a change and sets Changed.
				if(!object.ReferenceEquals(this._formular,value))
				{					
					// Storing the object before setting FormularId lets that setter find a
					// matching Id and keep the new object instead of nulling it.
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
		/// Spaltenbreite
		/// </summary>
		[DisplayName("Breite")]
		[Description("Spaltenbreite")]
		[DisplayFormat("0.")]
		public virtual int Width
		{
			get
			{
				return _width;
			}
			set
			{
				if(_width != value)
				{
					_width = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Width"));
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
				// A loaded form takes precedence over the stored id. The stored id is 0 until
				// something sets it.
				return Formular?.Id ?? _formularId;
			}
			set
			{
				if (_formularId == value) return;
				
				_formularId = value;
				OnPropertyChanged("FormularId");
				Changed = true;
				
				if (_formular == null) return;
				
				// Example: form 5 is loaded and FormularId is set to 7. Formular = null runs a
				// nested FormularId = 0 that zeroes _formularId, so the next lines write 7 back
				// and mark the form as not loaded, leaving only the bare id.
				if (_formular.Id != value) {
				    Formular = null;
				    _formularLoaded = false;
				    _formularId = value;
				    OnPropertyChanged("FormularId");
				}
			}
		}
		

		/// <summary>
		/// Unlike the setter, this neither sets Changed nor raises FormularId, and it leaves
		/// FormularLoaded as it was; null clears the id to 0.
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
			return "Spalte " + this.Reihenfolge;		
		}
        public static bool BaseObjectEquals(WertespeicherFormSpalteBase x, WertespeicherFormSpalteBase y)
        {
            return WertespeicherFormSpalteBase.BaseObjectEquals(x, y, true, null);
        }
        /// <summary>
        /// The same instance or two nulls give true, and a single null gives false. A field is
        /// skipped when ignoreProperty returns true for its name. FormularId is read through its
        /// getter, so a loaded form and a bare id of equal value match.
        /// </summary>
        public static bool BaseObjectEquals(WertespeicherFormSpalteBase x, WertespeicherFormSpalteBase y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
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
                    if ((ignoreProperty?.Invoke("Width") ?? false) || (x.Width == y.Width))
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
