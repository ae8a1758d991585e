/*
 * Holds a numbered, named group that may point to a base group of the same type, kept both as an
 * object reference and as a numeric Id. The BasisGruppe and BasisGruppeId setters keep these in
 * step. Assigning the object copies its Id, and assigning a different Id drops a loaded object
 * whose Id no longer matches. SetBasisGruppe sets both without marking the object changed.
 * Equality compares the base group only by Id.
 */
using System;
using System.ComponentModel;
using Vallalia.Data;
using Vallalia.ComponentModel;
using Vallalia.Persistence;
using Vallalia.Common;
namespace Vallalia.Kanzlei
{
	[Serializable()]
	public class WertespeicherGruppeBase : BaseObject
	{
		#region ----- fields -----
		private int _nummer;
		private string _bezeichnung;
		private WertespeicherGruppeBase _basisGruppe;
		private bool _basisGruppeLoaded;
		private long _basisGruppeId;
		#endregion
		#region ----- constructors and destructors -----
		public WertespeicherGruppeBase() { }
		#endregion
		#region ----- properties -----
		[Required(true)]
		[DisplayFormat("0.")]
		public virtual int Nummer
		{
			get { return _nummer; }
			set
			{
				if (_nummer != value)
				{
					_nummer = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Nummer"));
				}
			}
		}

		[Required(true)]
		public virtual string Bezeichnung
		{
			get { return _bezeichnung; }
			set
			{
				if (_bezeichnung != value)
				{
					_bezeichnung = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Bezeichnung"));
				}
			}
		}

		[DefaultValue(null)]
		public virtual WertespeicherGruppeBase BasisGruppe
		{
			get { return _basisGruppe; }
			set
			{
				if (!ReferenceEquals(_basisGruppe, value))
				{
					_basisGruppe = value;
					Changed = true;
					// The field is assigned before this call so that the Id setter sees a
					// reference whose Id already matches and keeps it. Null maps to Id 0.
					this.BasisGruppeId = value == null ? 0L : value.Id;
					OnPropertyChanged(new PropertyChangedEventArgs("BasisGruppe"));
				}
			}
		}

		[Browsable(false)]
		public bool BasisGruppeLoaded
		{
			get { return _basisGruppeLoaded; }
			set { _basisGruppeLoaded = value; }
		}

		public virtual long BasisGruppeId
		{
			get
			{
				// A loaded reference wins over the stored field, so the result follows the
				// referenced group's current Id rather than the copy taken at assignment.
				return (this.BasisGruppe == null) ? _basisGruppeId : this.BasisGruppe.Id;
			}
			set
			{
				if (_basisGruppeId != value)
				{
					_basisGruppeId = value;
					OnPropertyChanged("BasisGruppeId");
					Changed = true;
				// Example: group 5 is loaded and the Id is set to 7. The field becomes 7, and the
				// mismatched reference is cleared through BasisGruppe = null, whose nested call
				// resets the field to 0. The field is then restored to 7 and the loaded flag
				// cleared.
				if (_basisGruppe != null && _basisGruppe.Id != value)
					{
						BasisGruppe = null;
						_basisGruppeLoaded = false;
						_basisGruppeId = value;
						OnPropertyChanged("BasisGruppeId");
					}
				}
			}
		}
		#endregion
		#region ----- methods -----
		/// <summary>
		/// Sets reference and Id directly, without setting Changed and without raising
		/// BasisGruppeId. It raises BasisGruppe only when asked and leaves BasisGruppeLoaded
		/// untouched.
		/// </summary>
		protected internal void SetBasisGruppe(WertespeicherGruppeBase value, bool raisePropertyChanged)
		{
			_basisGruppe = value;
			if (value == null)
			{
				_basisGruppeId = 0;
			}
			else
			{
				_basisGruppeId = value.Id;
			}
			if (raisePropertyChanged)
			{
				OnPropertyChanged("BasisGruppe");
			}
		}
		public override string ToString()
		{
			return this.Bezeichnung ?? string.Empty;
		}
		public static bool BaseObjectEquals(WertespeicherGruppeBase x, WertespeicherGruppeBase y)
		{
			return BaseObjectEquals(x, y, true, null);
		}
		public static bool BaseObjectEquals(WertespeicherGruppeBase x, WertespeicherGruppeBase y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			if (ReferenceEquals(x, y)) return true;
			if (x == null || y == null) return false;
			bool result = true;
			if ((ignoreProperty == null || !ignoreProperty("Nummer")) && !(result = (x.Nummer == y.Nummer))) return false;
			if ((ignoreProperty == null || !ignoreProperty("Bezeichnung")) && !(result = (x.Bezeichnung == y.Bezeichnung))) return false;
			if ((ignoreProperty == null || !ignoreProperty("BasisGruppeId")) && !(result = (x.BasisGruppeId == y.BasisGruppeId))) return false;
			return result;
		}
		#endregion
	}
}
