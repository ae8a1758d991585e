/*
 * Links a form group object and a form object and gives the pair an order number. Each link is
 * held as an object and as a bare id. The object setter writes the id through the id property, and
 * the id setter drops a loaded object whose Id no longer matches and marks it not loaded. The Set
 * methods fill both without setting Changed, and BaseObjectEquals compares the two ids and the
 * position.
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
	public class WertespeicherFormZuordBase: BaseObject
	{
		#region Member

		#region Backvariables

		private WertespeicherGruppenFormularBase _formularGruppe;

		private WertespeicherFormularBase _formular;

		private int _reihenfolge;

		private bool _formularGruppeLoaded = false;

		private long _formularGruppeId = 0;

		private bool _formularLoaded = false;

		private long _formularId = 0;

		#endregion

		#endregion

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="WertespeicherFormZuordBase"/> class.
		/// </summary>
		public WertespeicherFormZuordBase()
		{
			
		}

		#endregion

		#region Properties

		#region Public Properties

		[RequiredAttribute(true)]
		[DefaultValue(null)]
		public virtual WertespeicherGruppenFormularBase FormularGruppe
		{
			get
			{
				return _formularGruppe;
			}
			set
			{				
				// Reference test: another instance with the same Id still replaces the stored
				// group and sets Changed.
				if(!object.ReferenceEquals(this._formularGruppe,value))
				{					
					// Assigned before FormularGruppeId so that setter sees a matching Id and keeps
					// the new group.
					this._formularGruppe = value;
					Changed = true;
					this.FormularGruppeId = value != null ? value.Id : 0;
					OnPropertyChanged(new PropertyChangedEventArgs("FormularGruppe"));
				}				
			}
		}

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
				// As with the group, the field is stored before FormularId is written, so the id
				// setter keeps the new form.
				if(!object.ReferenceEquals(this._formular,value))
				{					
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

		[Browsable(false)]
		public bool FormularGruppeLoaded
		{
			get
			{
				return _formularGruppeLoaded;
			}
			set
			{
				this._formularGruppeLoaded = value;
			}
		}
		
		public virtual long FormularGruppeId
		{
			get
			{
				// The loaded group's Id wins over the stored id.
				return FormularGruppe?.Id ?? _formularGruppeId;
			}
			set
			{
				if (_formularGruppeId == value) return;
				
				_formularGruppeId = value;
				OnPropertyChanged("FormularGruppeId");
				Changed = true;
				
				if (_formularGruppe == null) return;
				
				// Example: group 3 is loaded and the id is set to 8. FormularGruppe = null
				// re-enters this setter with 0, which overwrites the field, so 8 is written back
				// and the group is marked not loaded.
				if (_formularGruppe.Id != value) {
				    FormularGruppe = null;
				    _formularGruppeLoaded = false;
				    _formularGruppeId = value;
				    OnPropertyChanged("FormularGruppeId");
				}
			}
		}
		

		/// <summary>
		/// Skips Changed and the FormularGruppeId event, and leaves FormularGruppeLoaded as it was.
		/// Null resets the id to 0.
		/// </summary>
		protected internal void SetFormularGruppe(WertespeicherGruppenFormularBase value, bool raisePropertyChanged)
		{
			_formularGruppe = value;
			if (value == null) _formularGruppeId = 0;
			else _formularGruppeId = value.Id;
			if (raisePropertyChanged) OnPropertyChanged("FormularGruppe");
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
				// The loaded form's Id wins over the stored id.
				return Formular?.Id ?? _formularId;
			}
			set
			{
				if (_formularId == value) return;
				
				_formularId = value;
				OnPropertyChanged("FormularId");
				Changed = true;
				
				if (_formular == null) return;
				
				// This is the same recovery as for the group: the nested Formular = null zeroes
				// _formularId before it is restored to value.
				if (_formular.Id != value) {
				    Formular = null;
				    _formularLoaded = false;
				    _formularId = value;
				    OnPropertyChanged("FormularId");
				}
			}
		}
		

		/// <summary>
		/// Assigns form and id without marking the record changed or raising FormularId.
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

		public static bool BaseObjectEquals(WertespeicherFormZuordBase x, WertespeicherFormZuordBase y)
        {
            return WertespeicherFormZuordBase.BaseObjectEquals(x, y, true, null);
        }
        /// <summary>
        /// The same instance or two nulls yield true, and one null yields false. FormularGruppeId,
        /// FormularId and Reihenfolge are compared in that order, each skipped when ignoreProperty
        /// returns true for its name. The ids come from the getters, so a loaded object matches a
        /// bare id of equal value.
        /// </summary>
        public static bool BaseObjectEquals(WertespeicherFormZuordBase x, WertespeicherFormZuordBase y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
        {
            if (object.ReferenceEquals(x, y))
            {
                return true;
            }
            if (x == null || y == null)
            {
                return false;
            }
            if ((ignoreProperty?.Invoke("FormularGruppeId") ?? false) || (x.FormularGruppeId == y.FormularGruppeId))
            {
                if ((ignoreProperty?.Invoke("FormularId") ?? false) || (x.FormularId == y.FormularId))
                {
                    if ((ignoreProperty?.Invoke("Reihenfolge") ?? false) || (x.Reihenfolge == y.Reihenfolge))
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
