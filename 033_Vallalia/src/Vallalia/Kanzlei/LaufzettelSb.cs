/*
 * Assigns one SbBase Sachbearbeiter to a LaufzettelSbGroup. Both links are kept as object and long
 * Id. The object setters mark Changed, forward the Id (0 for null) and raise PropertyChanged. The
 * Id setters detach an attached object whose Id no longer matches and clear its Loaded flag.
 * SetSbGruppe and SetSachbearbeiter write object and Id without setting Changed, and
 * BaseObjectEquals compares the two Ids.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Design;
using System.Linq.Expressions;
using System.Xml.Serialization;
using Vallalia.ApplicationServices;
using Vallalia.ApplicationServices.Data;
using Vallalia.ComponentModel;
using Vallalia.ComponentModel.Design;
using Vallalia.Data;
using Vallalia.Kanzlei;
using DrariRia;
using DrariRia.Design;

namespace Vallalia.Kanzlei
{
	#region BusinessObject

	#region LaufzettelSb

	[Serializable]
	public class LaufzettelSb : BaseObject
	{

		#region Variablen

		/// <summary>
		/// Each object field pairs with an Id field; the Id getters return the object's Id while it
		/// is non-null.
		/// </summary>
		private LaufzettelSbGroup _sbGruppe;
		private SbBase _sachbearbeiter;
		private bool _sbGruppeLoaded;
		private long _sbGruppeId;
		private bool _sachbearbeiterLoaded;
		private long _sachbearbeiterId;
		#endregion


		#region Konstruktoren

		public LaufzettelSb()
		{
		}
		#endregion


		#region Eigenschaften

		[Required(true)]
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		public virtual LaufzettelSbGroup SbGruppe
		{
			get
			{
				return _sbGruppe;
			}
			// The field is set before SbGruppeId, so the Id setter sees a matching object and
			// keeps it; for null it receives 0.
			set
			{
				if (_sbGruppe != value)
				{
					_sbGruppe = value;
					this.Changed = true;
					this.SbGruppeId = value == null ? 0 : value.Id;
					OnPropertyChanged(new PropertyChangedEventArgs("SbGruppe"));
				}
			}
		}

		[Required(true)]
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		public virtual SbBase Sachbearbeiter
		{
			get
			{
				return _sachbearbeiter;
			}
			set
			{
				if (_sachbearbeiter != value)
				{
					_sachbearbeiter = value;
					this.Changed = true;
					this.SachbearbeiterId = value == null ? 0 : value.Id;
					OnPropertyChanged(new PropertyChangedEventArgs("Sachbearbeiter"));
				}
			}
		}

		[Browsable(false)]
		public bool SbGruppeLoaded
		{
			get
			{
				return _sbGruppeLoaded;
			}
			set
			{
				_sbGruppeLoaded = value;
			}
		}


		public virtual long SbGruppeId
		{
			get
			{
				// Example: with no group attached and _sbGruppeId 6, this returns 6; once a group
				// of Id 2 is attached, it returns 2.
				return SbGruppe != null ? SbGruppe.Id : _sbGruppeId;
			}
			set
			{
				if (_sbGruppeId == value) return;

				_sbGruppeId = value;
				OnPropertyChanged("SbGruppeId");
				Changed = true;

				// Example: with a group of Id 2 attached, setting 6 stores 6. SbGruppe = null then
				// resets the field to 0, and the next lines restore 6 and clear SbGruppeLoaded.
				if (_sbGruppe != null && _sbGruppe.Id != value)
				{
					SbGruppe = null;
					_sbGruppeLoaded = false;
					_sbGruppeId = value;
					OnPropertyChanged("SbGruppeId");
				}
			}
		}

		/// <summary>
		/// Writes object and Id together without Changed or Loaded updates; the SbGruppe event
		/// fires only when requested.
		/// </summary>
		protected internal void SetSbGruppe(LaufzettelSbGroup value, bool raisePropertyChanged)
		{
			_sbGruppe = value;
			if (value == null)
				_sbGruppeId = 0;
			else
				_sbGruppeId = value.Id;
			if (raisePropertyChanged) OnPropertyChanged("SbGruppe");
		}

		[Browsable(false)]
		public bool SachbearbeiterLoaded
		{
			get
			{
				return _sachbearbeiterLoaded;
			}
			set
			{
				_sachbearbeiterLoaded = value;
			}
		}


		public virtual long SachbearbeiterId
		{
			get
			{
				return Sachbearbeiter != null ? Sachbearbeiter.Id : _sachbearbeiterId;
			}
			set
			{
				if (_sachbearbeiterId == value) return;

				_sachbearbeiterId = value;
				OnPropertyChanged("SachbearbeiterId");
				Changed = true;

				// Same detach-and-restore sequence as SbGruppeId, for the Sachbearbeiter link.
				if (_sachbearbeiter != null && _sachbearbeiter.Id != value)
				{
					Sachbearbeiter = null;
					_sachbearbeiterLoaded = false;
					_sachbearbeiterId = value;
					OnPropertyChanged("SachbearbeiterId");
				}
			}
		}

		/// <summary>
		/// Counterpart of SetSbGruppe for the Sachbearbeiter link.
		/// </summary>
		protected internal void SetSachbearbeiter(SbBase value, bool raisePropertyChanged)
		{
			_sachbearbeiter = value;
			if (value == null)
				_sachbearbeiterId = 0;
			else
				_sachbearbeiterId = value.Id;
			if (raisePropertyChanged) OnPropertyChanged("Sachbearbeiter");
		}


		#endregion


		#region Methoden

		public static bool BaseObjectEquals(LaufzettelSb x, LaufzettelSb y)
		{
			return BaseObjectEquals(x, y, true);
		}

		/// <summary>
		/// Returns true for one instance or two nulls and false if only one is null. Otherwise
		/// SbGruppeId and then SachbearbeiterId must match, unless ignoreProperty returns true for
		/// that name. Example: ignoring "SachbearbeiterId", any two entries of the same group are
		/// equal.
		/// </summary>
		public static bool BaseObjectEquals(LaufzettelSb x, LaufzettelSb y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			if (object.ReferenceEquals(x, y)) return true;
			if (x == null || y == null) return false;

			if ((ignoreProperty != null && ignoreProperty("SbGruppeId") || x.SbGruppeId == y.SbGruppeId))
			{
				if ((ignoreProperty != null && ignoreProperty("SachbearbeiterId") || x.SachbearbeiterId == y.SachbearbeiterId))
				{
					return true;
				}
			}

			return false;
		}


		#endregion
	}
	#endregion
	#endregion
}
